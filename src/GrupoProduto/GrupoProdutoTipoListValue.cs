/*
 * Loads a read-only list of Guid keys and names from the stored procedure
 * GrupoProdutoPerigoso_GetList_Value for use as lookup values. Both Get overloads reach
 * DataPortal_Fetch through the CSLA DataPortal. The overload that takes a string puts an extra
 * entry, with Guid.Empty as its key and that string as its name, ahead of the database rows.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.GrupoProduto
{
    [Serializable]
    public class GrupoProdutoTipoListValue : NameValueListBase<Guid, string>
    {
        #region Factory Methods

        private GrupoProdutoTipoListValue() { }

        public static GrupoProdutoTipoListValue Get()
        {
            return DataPortal.Fetch<GrupoProdutoTipoListValue>(new FilterCriteria());
        }

        public static GrupoProdutoTipoListValue Get(string initialValue)
        {
            return DataPortal.Fetch<GrupoProdutoTipoListValue>(new FilterCriteria(initialValue));
        }

        #endregion

        #region DataPortal Operations
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events stay off while the list fills and are turned back on at the end.
            this.RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cn.Open();

                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "GrupoProdutoPerigoso_GetList_Value";

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // The list is opened for Add only while rows are read and is closed again
                        // before the reader is disposed.
                        IsReadOnly = false;

                        if (criteria.InitialValueEnabled)
                            Add(new NameValuePair(Guid.Empty, criteria.InitialValue));

                        while (dr.Read())
                        { 
                            Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Nome")));
                        }
                        IsReadOnly = true;
                    }
                }
            }
            this.RaiseListChangedEvents = true;
        }

        [Serializable]
        private class FilterCriteria
        {
            public string InitialValue = string.Empty;
            /// <summary>
            /// Marks whether an initial entry was asked for, so Get(string.Empty) still adds a
            /// Guid.Empty entry with an empty name while Get() adds none.
            /// </summary>
            public bool InitialValueEnabled = false;
            public FilterCriteria(string initialValue)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
            }
            public FilterCriteria() { }
        }   
        #endregion
    }
}
