/*
 * Loads a read-only list of Guid/description pairs for vehicle-type species from a stored
 * procedure. Get() returns only the database rows. Get(initialValue) puts one extra pair in front
 * of them, with the key Guid.Empty and the given text. The list is filled once in DataPortal_Fetch
 * and then locked with IsReadOnly.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using Csla;
using Csla.Validation;
using OtimizaCsla;

namespace SIVPP.Library.EspeciesTiposVeiculo
{
    [Serializable()]
    public class EspecieTipoVeiculoTipoListValue : NameValueListBase<Guid, string>
    {

        #region [ Factory Methods ]

        private EspecieTipoVeiculoTipoListValue() : base() { /* require use of factory methods */ }

        public static EspecieTipoVeiculoTipoListValue Get()
        {
            return DataPortal.Fetch<EspecieTipoVeiculoTipoListValue>(new FilterCriteria());
        }

        public static EspecieTipoVeiculoTipoListValue Get(string initialValue)
        {
            return DataPortal.Fetch<EspecieTipoVeiculoTipoListValue>(new FilterCriteria(initialValue));
        }
        #endregion

        #region [ Data Access Portal ]

        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Records which overload was used, so even an empty initial text still adds the
            /// leading pair.
            /// </summary>
            public Boolean InitialValueEnabled = false;
            public String InitialValue = string.Empty;

            public FilterCriteria(string initialValue)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
            }
            public FilterCriteria() { }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events are off during the fill so bound controls are not notified once
            // per item. IsReadOnly is lifted only around the adds, because the list rejects
            // changes while it is read-only.
            this.RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SIVPP_EspeciesTiposVeiculo_GetList_Value";

                    using (Csla.Data.SafeDataReader dr = new Csla.Data.SafeDataReader(cm.ExecuteReader()))
                    {
                        this.IsReadOnly = false;

                        // Added before any row is read, so the extra pair is always first.
                        if (criteria.InitialValueEnabled)
                            this.Add(new NameValuePair(Guid.Empty, criteria.InitialValue));

                        while (dr.Read())
                            this.Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Descricao")));

                        this.IsReadOnly = true;
                    }
                }
            }
            this.RaiseListChangedEvents = true;
        }
        #endregion
    }
}
