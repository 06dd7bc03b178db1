/*
 * Loads a read-only list of Guid keys paired with Nome texts for inspection documents through a
 * stored procedure. The static Get overloads build a FilterCriteria and pass it to
 * DataPortal.Fetch, which runs DataPortal_Fetch. The criteria only decide whether a leading entry,
 * keyed Guid.Empty and holding caller-supplied text, comes before the database rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.Text;
using System.Security.Cryptography;
using OtimizaCsla;

namespace SIVPP.Library.DocumentoInspecao
{
    #region [ Lista NameValue com DocumentoInspecaoTipo ]
	
	[Serializable()]
	public class DocumentoInspecaoTipoListValue : NameValueListBase<Guid, string>
	{
        #region [ Criteria ]

        /// <summary>
        /// Carries only the optional leading entry; the parameterless constructor leaves
        /// InitialValueEnabled false, so no extra entry is added.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public bool InitialValueEnabled = false;
            public string InitialValue = string.Empty;

            public FilterCriteria(string initialValue)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
            }

            public FilterCriteria()
            { /* Allow automatic creation of this object */ }
        }

        #endregion

        #region Construtor

        private DocumentoInspecaoTipoListValue()
		{}

		#endregion
		
		#region Static Methods
		
        public static DocumentoInspecaoTipoListValue Get()
        {
            return DataPortal.Fetch<DocumentoInspecaoTipoListValue>(new FilterCriteria());
        }

        /// <summary>
        /// initialValue becomes the text of the first entry, paired with Guid.Empty.
        /// </summary>
        public static DocumentoInspecaoTipoListValue Get(string initialValue)
        {
            return DataPortal.Fetch<DocumentoInspecaoTipoListValue>(new FilterCriteria(initialValue));
        }
		
		#endregion

		#region Factory Methods
        
		private void DataPortal_Fetch(FilterCriteria criteria)
		{
            // List-changed notifications are off while loading so no event is raised per Add.
            this.RaiseListChangedEvents = false;
			using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
			{
				using(SqlCommand cm = cn.CreateCommand())
				{
					cn.Open();
					cm.CommandType = CommandType.StoredProcedure;
					cm.CommandText = "SIVPP_DocumentosInspecoes_GetList_Value";
					using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
					{
                        // The list is read-only outside loading; it is opened for Add here and
                        // closed again after the last row.
                        this.IsReadOnly = false;
                        if (criteria.InitialValueEnabled)
                            this.Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
						while (dr.Read())
                        {
                            this.Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Nome")));
                        }
                        this.IsReadOnly = true;
					}
				}
			}
            this.RaiseListChangedEvents = true;
		}

		#endregion
	}
	
	#endregion
}
