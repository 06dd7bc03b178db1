/*
 * Read-only list of (Id, Descricao) pairs taken from the SIVPP_FinalidadeDescontaminacao_GetList
 * procedure, for lookups keyed by Guid. The overload that takes initialValue puts one extra pair,
 * keyed Guid.Empty and carrying that text, ahead of the database rows.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using CoreLibrary;

namespace SIVPP.Library.FinalidadesDescontaminacao
{
    /// <summary>
    /// FinalidadeDescontaminacaoTipoListValue (read only list).
    /// </summary>
    [Serializable()]
    public class FinalidadeDescontaminacaoTipoListValue : NameValueListBase<Guid, string>
    {
        #region Factory Methods

        private FinalidadeDescontaminacaoTipoListValue()
        { /* require use of factory method */ }

        public static FinalidadeDescontaminacaoTipoListValue Get()
        {
            return DataPortal.Fetch<FinalidadeDescontaminacaoTipoListValue>(new FilterCriteria());
        }

        public static FinalidadeDescontaminacaoTipoListValue Get(string initialValue)
        {
            return DataPortal.Fetch<FinalidadeDescontaminacaoTipoListValue>(new FilterCriteria(initialValue));
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-change events are off while the list loads and are switched back on at the end,
            // so bound controls are not notified once per row.
            this.RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "SIVPP_FinalidadeDescontaminacao_GetList";

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // The list is writable only while it is being filled and is then locked
                        // read-only again. The initial pair is added first, so it is item zero.
                        IsReadOnly = false;
                        if (criteria.InitialValueEnabled)
                        {
                            this.Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
                        }

                        while (dr.Read())
                        {
                            this.Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Descricao")));
                        }
                        IsReadOnly = true;
                    }
                }
            }
            this.RaiseListChangedEvents = true;
        }

        #endregion

        #region Filter class

        [Serializable()]
        private class FilterCriteria
        {
            public bool InitialValueEnabled = false;
            public string InitialValue = string.Empty;

            /// <summary>
            /// Passing any value, even null or empty, turns the extra pair on; the parameterless
            /// constructor leaves it off.
            /// </summary>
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
