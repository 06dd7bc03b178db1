/*
 * Loads a read-only list that maps Guid ids to names for the records of one management group, from
 * the Principal_Cargos_GetList_Value procedure. The two factories differ only in whether a
 * caller-supplied first entry is put ahead of the database rows.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Csla.Data;
using Csla;

namespace SIVPP.Library.Cargos
{
    [Serializable()]
    public class CargoTipoListValue : NameValueListBase<Guid, string>
    {
       #region Registro de autorização
        #endregion

        #region  Construtores do Objeto

        private CargoTipoListValue()
        { /* require use of factory methods */ }

        #endregion

        #region Comportamento Factory (Data portal)

        public static CargoTipoListValue Get(Guid gruposGerenciaisId)
        {
            return DataPortal.Fetch<CargoTipoListValue>(new
            FilterCriteria(gruposGerenciaisId));
        }

        public static CargoTipoListValue Get(string initialValue, Guid gruposGerenciaisId)
        {
            return DataPortal.Fetch<CargoTipoListValue>(new
            FilterCriteria(initialValue, gruposGerenciaisId));
        }

        #endregion

        #region Database Portal

        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Only the two-argument constructor sets this. When it is true, the fetch inserts
            /// InitialValue with key Guid.Empty before the database rows.
            /// </summary>
            public bool InitialValueEnabled = false;
            public string InitialValue = string.Empty;
            public Guid GruposGerenciaisId = Guid.Empty;
            public FilterCriteria(string initialValue, Guid gruposGerenciaisId)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
                GruposGerenciaisId = gruposGerenciaisId;

            }

            public FilterCriteria(Guid gruposGerenciaisId)
            {
                GruposGerenciaisId = gruposGerenciaisId;
            }


        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events are suppressed while loading and restored at the end, so bound
            // controls see one finished list instead of one event per Add.
            this.RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "Principal_Cargos_GetList_Value";
                    cm.Parameters.AddWithValue("@Principal_GruposGerenciaisId", criteria.GruposGerenciaisId);

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // The list must be writable for Add to succeed, and it is locked again
                        // once all rows are in.
                        IsReadOnly = false;
                        if (criteria.InitialValueEnabled)
                        {
                            // Added before any row is read, so it is always the first item; the
                            // Guid.Empty key lets callers tell this entry from a real row.
                            Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
                        }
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


        #endregion


    }
}
