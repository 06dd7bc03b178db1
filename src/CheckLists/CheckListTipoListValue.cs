/*
 * Loads a read-only list of check lists for one company, pairing each Guid Id with its Nome, for
 * example to fill a selection control. Get builds a FilterCriteria, and DataPortal_Fetch runs the
 * SIVPP_CheckList_GetList_Value stored procedure with the company Id and adds one pair for each
 * row returned.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.CheckLists
{
    [Serializable()]
    public class CheckListTipoListValue : NameValueListBase<Guid, string>
    {
        private CheckListTipoListValue() { }

        public static CheckListTipoListValue Get(Guid empresaId)
        {
            return DataPortal.Fetch<CheckListTipoListValue>(new FilterCriteria(empresaId));
        }

        public static CheckListTipoListValue Get(string initialValue, Guid empresaId)
        {
            return DataPortal.Fetch<CheckListTipoListValue>(new FilterCriteria(initialValue, empresaId));
        }

        [Serializable()]
        private class FilterCriteria
        {
            public bool InitialValueEnabled = false;
            public string InitialValue = string.Empty;
            public Guid PrincipalEmpresaId = Guid.Empty;
            /// <summary>
            /// This overload also turns on the leading placeholder entry. The single-argument
            /// overload leaves it off.
            /// </summary>
            public FilterCriteria(string initialValue, Guid empresaId)
            {
                this.InitialValue = initialValue;
                this.InitialValueEnabled = true;
                this.PrincipalEmpresaId = empresaId;
            }

            public FilterCriteria(Guid empresaId)
            {
                PrincipalEmpresaId = empresaId;
            }

            public Guid gruposGerenciaisId { get; set; }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-change events stay off while rows are added and are turned back on after the
            // load finishes.
            this.RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "SIVPP_CheckList_GetList_Value";

                    cm.Parameters.AddWithValue("@Principal_EmpresaId", criteria.PrincipalEmpresaId);
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // The list is read-only after loading, so it is unlocked only for the Add
                        // calls and locked again once the reader is exhausted.
                        IsReadOnly = false;
                        if (criteria.InitialValueEnabled)
                        {
                            // The placeholder goes first with key Guid.Empty, so callers can tell
                            // 'nothing chosen' apart from every real check-list Id.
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
    }
}
