/*
 * Loads the Id and Nome of every row the stored procedure returns into a read-only name/value
 * list. Get() returns only those rows. Get(initialValue) first adds an entry keyed Guid.Empty that
 * carries the caller's text.
 */
namespace SIVPP.Library.Equipamento.TipoEquipamento {
    using System;
    using System.Data.SqlClient;
    using System.Text;
    using Csla;
    using Csla.Data;

    /// <summary>
    /// TipoEquipamentoTipoListValue (read only list).<br/>
    /// This is a generated <see cref="TipoEquipamentoTipoListValue"/> business object.
    /// </summary>
    [Serializable]
    public class TipoEquipamentoTipoListValue : NameValueListBase<Guid, string> {

        #region Factory Methods

        private TipoEquipamentoTipoListValue() { }

        public static TipoEquipamentoTipoListValue Get() {
            return DataPortal.Fetch<TipoEquipamentoTipoListValue>(new FilterCriteria());
        }

        public static TipoEquipamentoTipoListValue Get(string initialValue) {
            return DataPortal.Fetch<TipoEquipamentoTipoListValue>(new FilterCriteria(initialValue));
        }

        /// <summary>
        /// DataPortal_Fetch execute data access
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria) {
            // List change events are off while loading and turned back on at the end, so bound
            // consumers are not notified once for each added pair.
            RaiseListChangedEvents = false;
            using (var cn = new SqlConnection(Database.SivppConnection)) {
                using (var cm = cn.CreateCommand()) {
                    cn.Open();
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "SIVPP_TiposEquipamento_GetList_Value";

                    using (SafeDataReader reader = new SafeDataReader(cm.ExecuteReader())) {
                        // The list is unlocked only while pairs are added and is locked again
                        // before returning.
                        IsReadOnly = false;
                        // For Get("Select"), the first pair is (Guid.Empty, "Select"), followed by
                        // one pair per returned row in the order the procedure returns them.
                        if (criteria.InitialValueEnabled) {
                            Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
                        }
                        while (reader.Read()) {
                            Add(new NameValuePair(
                                reader.GetGuid("Id"),
                                reader.GetString("Nome")));
                        }
                        IsReadOnly = true;
                    }
                }
            }
            RaiseListChangedEvents = true;
        }

        #endregion

        #region Criteria
        [Serializable]
        class FilterCriteria {
            /// <summary>
            /// The parameterless constructor leaves this flag false, so no leading entry is added.
            /// The string constructor sets it even when the text is empty.
            /// </summary>
            public bool InitialValueEnabled = false;
            public string InitialValue = string.Empty;

            public FilterCriteria(string initialValue) {
                InitialValue = initialValue;
                InitialValueEnabled = true;
            }

            public FilterCriteria() { }
        }
        #endregion
    }
}
