/*
 * Loads a read-only list of integer keys and description strings from the stored procedure
 * SIVPP_MarcasModelos_GetList_Value through the CSLA data portal. Both Get overloads build a
 * FilterCriteria and pass it to DataPortal.Fetch, which runs DataPortal_Fetch. The overload that
 * takes a string also puts that string first under key 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.MarcaModelo
{
    [Serializable()]
    public class MarcaModeloTipoListValue : NameValueListBase<int, string>
    {
        #region Constructor

        private MarcaModeloTipoListValue() { /* require use of factory method */ }

        public static MarcaModeloTipoListValue Get()
        {
            return DataPortal.Fetch<MarcaModeloTipoListValue>(new FilterCriteria());
        }

        public static MarcaModeloTipoListValue Get(string initialValue)
        {
            return DataPortal.Fetch<MarcaModeloTipoListValue>(new FilterCriteria(initialValue));
        }

        [Serializable()]
        private class FilterCriteria
        {
            public string InitialValue = string.Empty;
            /// <summary>
            /// Only the one-argument constructor sets this to true. The parameterless constructor
            /// leaves it false, so no leading item is added.
            /// </summary>
            public bool InitialValueEnabled = false;
            public FilterCriteria(string initialValue)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
            }
            public FilterCriteria()
            {
            }
        }

        #endregion

        #region Data Access

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change notifications are off while the list fills and come back on at the end, so
            // bound controls see one refresh instead of one per row.
            this.RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SIVPP_MarcasModelos_GetList_Value";
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // Add works only while the list is writable, so the list is opened here
                        // and closed again before the reader is disposed.
                        this.IsReadOnly = false;
                        if (criteria.InitialValueEnabled)
                        {
                            // The leading item always gets key 0. For example, Get("--") yields
                            // (0, "--") and then one pair per returned row.
                            this.Add(new NameValuePair(0, criteria.InitialValue));
                        }
                        while (dr.Read())
                        {
                            // Each row must supply an integer Id column and a string Descricao
                            // column.
                            this.Add(new NameValuePair(dr.GetInt32("Id"), dr.GetString("Descricao")));
                        }
                        this.IsReadOnly = true;
                    }
                }
            }
            this.RaiseListChangedEvents = true;
        }

        #endregion
    }
}
