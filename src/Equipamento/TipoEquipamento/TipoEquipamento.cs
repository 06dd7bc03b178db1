/*
 * Represents one equipment type (Id, Nome, Ativo) as an editable CSLA business object stored
 * through stored procedures. Callers use the static factories: New runs DataPortal_Create locally,
 * Get fetches one row by Id, and Save routes to DataPortal_Insert, DataPortal_Update or
 * DataPortal_DeleteSelf according to the object's state. Each data method opens its own connection
 * and turns connection, reader and SQL errors into the library's exception types.
 * CheckDataBaseRules maps constraint violations to validation messages.
 */
namespace SIVPP.Library.Equipamento.TipoEquipamento {
    using System;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using System.Text;
    using Csla;
    using Csla.Data;
    using Csla.Validation;
    using SIVPP_Mensagens;
    using Mensagens;

    [Serializable]
    public class TipoEquipamento : PrincipalLibrary.Historicos.HistoricoBusinessBase<TipoEquipamento> {

        #region Business Methods

        private Guid _id = Guid.NewGuid();
        private string _nome = string.Empty;

        [DataObjectField(true, false)]
        public Guid Id {
            get { return _id; }
        }

        private bool _ativo;

        public string Nome {
            get { return _nome; }
            set {
                // Null becomes empty and the value is trimmed before the comparison. So "  abc "
                // and "abc" count as the same value, and assigning it again does not mark the
                // object dirty. A name of only blanks ends up empty and fails the required rule.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_nome.Equals(value)) {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Ativo.
        /// </summary>
        public bool Ativo {
            get { return _ativo; }
            set {
                // Only a real change calls PropertyHasChanged, which marks the object dirty and
                // rechecks the rules for Ativo.
                if (!_ativo.Equals(value)) {
                    _ativo = value;
                    PropertyHasChanged("Ativo");
                }
            }
        }

        #region Common Methods

        /// <summary>
        /// Returns the Id as the identity value CSLA uses for this object.
        /// </summary>
        protected override object GetIdValue() {
            return _id;
        }

        #endregion

        #endregion

        #region Validation Rules

        private void AddCustomRules() {
        }

        private void AddCommonRules() {
            // Nome must be non-empty and at most 50 characters. Because the setter trims, the
            // length is measured on the trimmed text.
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 50));
        }

        protected override void AddBusinessRules() {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Authorization Rules

        /// <summary>
        /// Each Can* method only reports whether the current user is in the matching role. None of
        /// them is called inside this class, so enforcing them is up to the caller.
        /// </summary>
        public static bool CanGetObject() {
            return ApplicationContext.User.IsInRole("TipoEquipamentoViewGroup");
        }

        public static bool CanAddObject() {
            return ApplicationContext.User.IsInRole("TipoEquipamentoAddGroup");
        }

        public static bool CanEditObject() {
            return ApplicationContext.User.IsInRole("TipoEquipamentoEditGroup");
        }

        public static bool CanDeleteObject() {
            return ApplicationContext.User.IsInRole("TipoEquipamentoDeleteGroup");
        }

        #endregion

        #region Factory Methods

        protected TipoEquipamento()
            : base() {
            /* Require use of factory methods */
        }

        public static TipoEquipamento New() {
            return DataPortal.Create<TipoEquipamento>();
        }

        public static TipoEquipamento Get(Guid id) {
            return DataPortal.Fetch<TipoEquipamento>(new Criteria(id));
        }

        /// <summary>
        /// Loads the row, marks it deleted and saves it, and a deleted object's Save goes to
        /// DataPortal_DeleteSelf. An unknown Id therefore fails in Get with RowNotFoundException
        /// before any delete runs.
        /// </summary>
        public static void Delete(Guid id) {
            TipoEquipamento objeto = Get(id);
            objeto.Delete();
            objeto.ApplyEdit();
            objeto.Save();
        }

        #endregion

        #region Data Access

        #region Common Data Access

        /// <summary>
        /// RunLocal keeps creation on the client with no database call. Checking rules here makes a
        /// new object start invalid, because Nome is empty.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create() {
            ValidationRules.CheckRules();
        }

        #endregion

        #region Data Access - Fetch

        private void DataPortal_Fetch(Criteria criteria) {
            using (var cn = new SqlConnection(Database.SivppConnection)) {
                try {
                    cn.Open();
                } catch (Exception ex) {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria) {
            using (var cm = cn.CreateCommand()) {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_TiposEquipamento_Get";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader())) {
                    FetchObject(dr);
                    // Rules are checked after the fields are loaded, so broken rules reflect the
                    // stored values, for example a stored name longer than 50 characters.
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr) {
            // If no row matches the Id, the fetch ends with RowNotFoundException.
            if (!dr.Read()) {
                throw new RowNotFoundException();
            }

            // A missing column or a wrong column type surfaces as DataReaderException.
            try {
                _id = dr.GetGuid("Id");
                // Fields are assigned directly, bypassing the setters, so loading neither marks
                // properties as changed nor trims the stored name.
                _nome = dr.GetString("Nome");
                _ativo = dr.GetBoolean("Ativo");
            } catch (Exception ex) {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr) {
        }

        #endregion

        #region Data Access - Insert

        protected override void DataPortal_Insert() {
            using (var cn = new SqlConnection(Database.SivppConnection)) {
                try {
                    cn.Open();
                } catch (Exception ex) {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn) {
            using (var cm = cn.CreateCommand()) {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_TiposEquipamento_Add";
                AddInsertParameters(cm);
                try {
                    cm.ExecuteNonQuery();
                } catch (SqlException ex) {
                    // CheckDataBaseRules throws on every path, so a failed insert never returns
                    // normally.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm) {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
        }

        #endregion

        #region Data Access - Update

        protected override void DataPortal_Update() {
            using (var cn = new SqlConnection(Database.SivppConnection)) {
                try {
                    cn.Open();
                } catch (Exception ex) {
                    throw new DatabaseConnectionException(cn, ex);
                }
                // An unchanged object skips the update procedure, so saving it costs only opening
                // the connection.
                if (IsDirty) {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn) {
            using (var cm = cn.CreateCommand()) {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_TiposEquipamento_Update";
                AddUpdateParameters(cm);

                try {
                    cm.ExecuteNonQuery();
                } catch (SqlException ex) {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddUpdateParameters(SqlCommand cm) {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
        }

        #endregion

        #region Data Access - Update Children

        private void UpdateChildren(SqlConnection cn) {
        }

        #endregion

        #region Data Access - Delete

        protected override void DataPortal_DeleteSelf() {
            // Deletes through the same path as the criteria delete, keyed by this object's current
            // Id.
            DataPortal_Delete(new Criteria(_id));
        }

        private void DataPortal_Delete(Criteria criteria) {
            using (var cn = new SqlConnection(Database.SivppConnection)) {
                try {
                    cn.Open();
                } catch (Exception ex) {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria) {
            using (var cm = cn.CreateCommand()) {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_TiposEquipamento_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try {
                    cm.ExecuteNonQuery();
                } catch (SqlException ex) {
                    CheckDataBaseRules(ex);
                }
            }
        }

        #endregion

        #region Save
        public override TipoEquipamento Save() {
            return base.Save();
        }

        #endregion

        #region Check DataBase Rules
        private void CheckDataBaseRules(SqlException ex) {
            // Matches constraint names inside the SQL error text. The primary key name reports a
            // duplicate Id, and the name index reports a duplicate Nome through a resource message
            // formatted with _nome.
            if (ex.Message.Contains("PK_TipoEquipamento")) {
                throw new DatabaseValidationException(string.Format(
                    "A chave primária '{0}' já existe no sistema.", _id.ToString()));
            }
            else if (ex.Message.Contains("IX_TiposEquipamento_Nome")) {
                throw new DatabaseValidationException(string.Format(
                    SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_TiposEquipamento_Nome, _nome));
            }
            else if (ex.Number == 50000) {
                throw new DatabaseValidationException(ex.Message);
            }
            throw ex;
        }
        #endregion

        #endregion

        #region Criteria

        /// <summary>
        /// Serializable so it can cross the data portal, which hands it to DataPortal_Fetch or
        /// DataPortal_Delete.
        /// </summary>
        [Serializable]
        protected class Criteria {
            public Guid Id;
            public Criteria(Guid id) {
                Id = id;
            }
        }
        #endregion
    }
}
