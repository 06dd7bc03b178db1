/*
 * Read-only list of Guid keys and description strings, filled through the data portal from the
 * SIVPP_TipoDescontaminacao_GetList procedure. Get(initialValue) places an extra first entry,
 * keyed by Guid.Empty and carrying the given text, ahead of the procedure's rows. Get() returns
 * only the procedure's rows.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using System.Data;

namespace SIVPP.Library.TiposDescontaminacao
{
    [Serializable()]
    public class TipoDescontaminacaoTipoListValue : NameValueListBase<Guid, string>
    {
        private TipoDescontaminacaoTipoListValue()
        { }

        /// <summary>
        /// Loads a new instance of TipoDescontaminacaoTipoListValue type.
        /// </summary>
        public static TipoDescontaminacaoTipoListValue Get(string initialValue)
        {
            return DataPortal.Fetch<TipoDescontaminacaoTipoListValue>( new FilterCriteria(initialValue) );
        }

        public static TipoDescontaminacaoTipoListValue Get()
        {
            return DataPortal.Fetch<TipoDescontaminacaoTipoListValue>(new FilterCriteria());
        }

        /// <summary>
        /// Loads a default list of TipoDescontaminacao items with default read only parameters.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events stay off while filling and come back on at the end.
            this.RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    cn.Open();
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "SIVPP_TipoDescontaminacao_GetList";
                    using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                    {
                        // The read-only flag is lifted only while the entries are added.
                        this.IsReadOnly = false;
                        if (criteria.InitialValueEnabled)
                        {
                            // Guid.Empty keeps this entry apart from real ids, and it always comes
                            // first.
                            this.Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
                        }
                        while (dr.Read())
                        {
                            // Pairs are added in the order the procedure returns them.
                            this.Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Descricao")));
                        }
                        this.IsReadOnly = true;
                    }
                }
            }
            this.RaiseListChangedEvents = true;
        }

        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Set only by the constructor that takes a value. The parameterless constructor leaves
            /// it false.
            /// </summary>
            public bool InitialValueEnabled;
            public string InitialValue = string.Empty;

            public FilterCriteria(string initialValue)
            {
                this.InitialValue = initialValue;
                this.InitialValueEnabled = true;
            }

            public FilterCriteria()
            {
                this.InitialValueEnabled = false;
            }
        }
    }
}
