/*
 * Loads manufacturer Id/Nome pairs for combo boxes and lookups from the stored procedure
 * SIVPP_Fabricantes_GetList_Value into a read-only name/value list. Each public Get builds a
 * FilterCriteria and passes it to DataPortal.Fetch, which runs DataPortal_Fetch with that
 * criteria. The overload that takes a string also puts a placeholder pair ahead of the database
 * rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.Text;

namespace SIVPP.Library.Fabricante {
    /// <summary>
    /// Lista de pares de dados do Value utilizado em combo box, lookup, etc
    /// </summary>
    [Serializable()]
    public class FabricanteListValue : NameValueListBase<System.Guid, string> {

        #region Factory Methods

        private FabricanteListValue() {
        }

        public static FabricanteListValue Get() {
            // No placeholder pair is added, so the list holds only the rows the procedure returns.
            return DataPortal.Fetch<FabricanteListValue>(new FilterCriteria());
        }

        public static FabricanteListValue Get(string initialValue) {
            return DataPortal.Fetch<FabricanteListValue>(new FilterCriteria(initialValue));
        }

        #endregion

        #region Data Access

        [Serializable]
        private class FilterCriteria {

            public bool InitialValueEnabled = false;
            public string InitialValue = string.Empty;
            public System.Guid GruposGerenciaisId = default(System.Guid);

            public FilterCriteria() {
            }

            public FilterCriteria(string initialValue) {
                InitialValue = initialValue;
                InitialValueEnabled = true;
            }
        }

        #region Fetch

        private void DataPortal_Fetch(FilterCriteria criteria) {

            // Change notifications stay off while pairs are added, so bound controls are not told
            // about each pair one by one; they are turned back on after the load.
            RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.SivppConnection)) {
                using (SqlCommand cmd = cn.CreateCommand()) {
                    cn.Open();
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "SIVPP_Fabricantes_GetList_Value";

                    cmd.Parameters.AddWithValue("@Principal_GruposGerenciaisId", criteria.GruposGerenciaisId);

                    using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader())) {
                        // The list is read-only outside this load, so it is unlocked for the Add
                        // calls and locked again after the last row.
                        this.IsReadOnly = false;

                        // Cria elemento com valor vazio
                        if (criteria.InitialValueEnabled) {
                            this.Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
                        }

                        // Cria lista de elementos
                        while (dr.Read()) {
                            this.Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Nome")));
                        }

                        this.IsReadOnly = true;
                    }

                }
            }

            RaiseListChangedEvents = true;
        }


        #endregion

        #endregion

    }
}
