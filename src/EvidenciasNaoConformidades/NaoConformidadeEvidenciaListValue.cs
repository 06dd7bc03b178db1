using System;

using System.Text;
using Csla;
using Csla.Data;

#if(!SILVERLIGHT)
using System.Data.SqlClient;
using System.Data;

#endif

namespace SIVPP.Library.EvidenciasNaoConformidades
{
    /// <summary>
    /// This is a generated <see cref="NaoConformidadeEvidenciaListValue"/> business object.
    /// This class is read only.
    /// </summary>
    /// <remarks>
    /// This class has no child classes.<br/>
    /// </remarks>
    [Serializable()]
    public class NaoConformidadeEvidenciaListValue : NameValueListBase<Guid, string>
    {
        #region Constructor
        /// <summary>
        /// Initialize the list with default values.
        /// </summary>
        private NaoConformidadeEvidenciaListValue()
        {
        }

        #endregion

        #region Factory Methods

        public static NaoConformidadeEvidenciaListValue Get()
        {
            return DataPortal.Fetch<NaoConformidadeEvidenciaListValue>(new FilterCriteria());
        }

        public static NaoConformidadeEvidenciaListValue Get(string initialValue)
        {
            return DataPortal.Fetch<NaoConformidadeEvidenciaListValue>(new FilterCriteria(initialValue));
        }

        #endregion

        #region Data Access portal

        /// <summary>
        /// Loads a <see cref="NaoConformidadeEvidenciaListValue"/> collection from the database.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                using (var cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = CommandType.StoredProcedure;
					cm.CommandText = "SIVPP_NaoConformidadesEvidencias_GetList_Value";
                
                    using (var dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        IsReadOnly = false;

                        // Caso exista o valor inicial...
                        if (criteria.InitialValueEnabled)
                        {
                            Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
                        }
						while (dr.Read())
						{
							Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Evidencia")));
						}
                        IsReadOnly = true;
                    }
                }
            }
            RaiseListChangedEvents = true;
        }
        #endregion

        [Serializable]
        class FilterCriteria
        {
            public bool InitialValueEnabled;

            public string InitialValue = string.Empty;

            public FilterCriteria(string initialValue)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
            }

            public FilterCriteria()
            { }
        }
    }
}
