/*
 * Read-only list of id/name pairs for one company, loaded through the stored procedure
 * SIVPP_TiposIndicacao_GetList_Value. The two Get overloads differ only in whether an extra first
 * entry, with Guid.Empty as key and the caller's text as value, comes before the rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.TipoIndicacao
{
    [Serializable]
    public class TipoIndicacaoTipoListValue : NameValueListBase<Guid, string>
    {
        private TipoIndicacaoTipoListValue() { }

        public static TipoIndicacaoTipoListValue Get(Guid empresaId)
        {
            return DataPortal.Fetch<TipoIndicacaoTipoListValue>(new FilterCriteria(empresaId));
        }


        public static TipoIndicacaoTipoListValue Get(string initialValue, Guid empresaId)
        {
            return DataPortal.Fetch<TipoIndicacaoTipoListValue>(new FilterCriteria(initialValue, empresaId));
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List change events are off while filling, and IsReadOnly is lifted only around the
            // Adds so the finished list is locked.
            this.RaiseListChangedEvents = false;
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                using (var cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SIVPP_TiposIndicacao_GetList_Value";
                    cm.Parameters.AddWithValue("@Principal_EmpresasId", criteria.EmpresaId);

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        IsReadOnly = false;
                        // For example, Get("(none)", id) yields Guid.Empty → "(none)" first, then
                        // the rows in the order the procedure returns them.
                        if (criteria.InitialValueEnabled)
                        {
                            this.Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
                        }
                        while (dr.Read())
                        {
                            this.Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Nome")));
                        }
                        IsReadOnly = true;
                    }
                }
            }
            this.RaiseListChangedEvents = true;
        }

        [Serializable]
        class FilterCriteria
        {
            /// <summary>
            /// Only the two-argument constructor sets this flag, so that overload adds the first
            /// entry even when initialValue is null.
            /// </summary>
            public bool InitialValueEnabled;
            public string InitialValue = string.Empty;
            public Guid EmpresaId;
            public FilterCriteria(string initialValue, Guid empresaId)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
                EmpresaId = empresaId;
            }

            public FilterCriteria(Guid empresaId)
            {
                EmpresaId = empresaId;
            }
        }
    }
}
