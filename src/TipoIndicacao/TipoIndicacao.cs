/*
 * Editable CSLA business object for a record holding a company id, a name and an active flag,
 * stored through SQL Server stored procedures. The static New and Get methods go through
 * DataPortal, which runs DataPortal_Create or DataPortal_Fetch. Save lets the CSLA base class
 * choose DataPortal_Insert, DataPortal_Update or DataPortal_DeleteSelf from the object's new,
 * dirty and deleted state. Each data access method opens its own connection, wraps a failed open
 * in DatabaseConnectionException and runs one command. SqlExceptions from insert, update and
 * delete go through CheckDataBaseRules, and the Nome rules registered in AddBusinessRules are
 * checked after both create and fetch.
 */
using System;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.Data.SqlClient;
using System.Data;
using PrincipalLibrary.Historicos;
using PrincipalLibrary;

namespace SIVPP.Library.TipoIndicacao
{
    [Serializable]
    public class TipoIndicacao : HistoricoBusinessBase<TipoIndicacao>
    {
        #region Propriedades do Business Object

        /// <summary>
        /// A fresh id is generated for every instance, so a newly created object already has the
        /// key that AddInsertParameters sends. FetchObject overwrites it with the stored value.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// There is no setter, so only DataPortal_Create (from the criteria) and FetchObject assign
        /// this value.
        /// </summary>
        private Guid _principal_EmpresasId = Guid.Empty;
        private string _nome = string.Empty;
        private bool _situacao = true;

        /// <summary>
        /// DataObjectField(true, false) marks Id as the primary key but not an identity column for
        /// data binding.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        [OtimizaCsla.NotNotifyPropertyChangeAttribute]
        public Guid Id
        {
            get { return _id; }
        }
        [OtimizaCsla.NotNotifyPropertyChangeAttribute]
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }
        public string Nome
        {
            get { return _nome; }
            // Null becomes empty and the value is trimmed before the comparison. Assigning "  Abc
            // " over "Abc" is therefore no change, raises no PropertyHasChanged and leaves the
            // object clean.
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }
        public bool Situacao
        {
            get { return _situacao; }
            set
            {
                // Notification and the dirty mark happen only on a real change.
                if (!_situacao.Equals(value))
                {
                    _situacao = value;
                    PropertyHasChanged("Situacao");
                }
            }
        }
        #endregion
        #region Construtores
        /// <summary>
        /// A protected constructor makes callers go through New or Get, so DataPortal builds every
        /// instance.
        /// </summary>
        protected TipoIndicacao() { }
        public static TipoIndicacao New(Guid empresaId)
        {
            return DataPortal.Create<TipoIndicacao>(new CreateCriteria(empresaId));
        }
        #endregion
        #region GetObject
        public static TipoIndicacao Get(Guid id)
        {
            return DataPortal.Fetch<TipoIndicacao>(new Criteria(id));
        }
        #endregion
        #region Delete
        /// <summary>
        /// Deletes by id in four steps: fetch, mark deleted, close the edit level, then Save, which
        /// the base class routes to DataPortal_DeleteSelf. An unknown id already fails in Get with
        /// RowNotFoundException.
        /// </summary>
        public static void Delete(Guid id)
        {
            TipoIndicacao objTipoIndicacao = TipoIndicacao.Get(id);
            objTipoIndicacao.Delete();
            objTipoIndicacao.ApplyEdit();
            objTipoIndicacao.Save();
        }
        #endregion
        #region Data Access - Create
        /// <summary>
        /// RunLocal keeps this on the calling side because it touches no database. It only stamps
        /// the company id and runs the rules, so a new object with an empty Nome starts out with a
        /// broken rule.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            _principal_EmpresasId = criteria.EmpresaId;
            this.ApplyEdit();
            ValidationRules.CheckRules();
        }

        #endregion
        #region Data Access - Fetch
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                this.ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// Rules are checked right after the fields load, so a stored name longer than 50
        /// characters shows as broken on the fetched object. FetchChildren then receives the same
        /// reader.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand()) 
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_TiposIndicacao_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // An empty result means the id does not exist. Only the first row is read; any further
            // rows are ignored.
            if (!dr.Read())
            {
                throw new Csla.RowNotFoundException();
            }
            // Any reader failure, such as a missing column or a wrong type, is rethrown as
            // DataReaderException.
            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _nome = dr.GetString("Nome");
                _situacao = dr.GetBoolean("Situacao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion
        #region Data Acesss - Insert
        /// <summary>
        /// Save runs this for new objects. The row is inserted first, then UpdateChildren gets the
        /// same open connection.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                this.ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }
        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_TiposIndicacao_Add";
                AddInsertParameters(cm);
                // CheckDataBaseRules throws on every path, so a failed insert never reaches
                // UpdateChildren.
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Insert and update send the same four parameters, including the Id generated in memory,
        /// so the stored key matches the object's id.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Situacao", _situacao);
        }
        #endregion 
        #region Data Access - Update
        protected override void DataPortal_Update()
        {
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                // The connection is opened even for a clean object. The update command runs only
                // when IsDirty, while UpdateChildren runs either way.
                if (this.IsDirty)
                    this.ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_TiposIndicacao_Update";
                AddUpdateParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Situacao", _situacao);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }
        #endregion
        #region Data Access - Delete
        /// <summary>
        /// Save on an object marked deleted arrives here. It reuses the criteria-based delete with
        /// the object's own id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            this.DataPortal_Delete(new Criteria(this._id));
        }
        private void DataPortal_Delete(Criteria criteria)
        {
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                this.ExecuteDelete(cn, criteria);
            }
        }
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_TiposIndicacao_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }
        #endregion
        #region Save

        /// <summary>
        /// Returns the instance that comes back from the data portal; callers should continue with
        /// that returned object.
        /// </summary>
        public override TipoIndicacao Save()
        {
            return base.Save();
        }
        #endregion
        #region Métodos
        /// <summary>
        /// Tests the error text for known constraint names in order and throws
        /// DatabaseValidationException with a resource message. For example, a duplicate name
        /// violating IX_SIVPP_TiposIndicacao_Nome gives the unique-name message formatted with the
        /// current _nome. Errors numbered 50000 pass their own text through, and every other error
        /// is rethrown.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("IX_SIVPP_TiposIndicacao_Nome"))
            {
                throw new Csla.DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_TiposIndicacao_Nome, _nome));
            }
            else if (ex.Message.Contains("FK_SIVPP_Indicacoes_SIVPP_TiposIndicacao"))
            {
                throw new Csla.DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_Indicacoes_SIVPP_TiposIndicacao_Exclusao, _nome));
            }
            else if(ex.Message.Contains("FK_SIVPP_TiposIndicacao_Principal_UnidadesOrganizacionais"))
            {
                throw new Csla.DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_TiposIndicacao_Principal_Empresas_Cadastro, _nome));
            }
            else if (ex.Message.Contains("FK_SIVPP_OrdensServico_SIVPP_Indicacoes"))
            {
                throw new Csla.DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_Indicacoes_SIVPP_TiposIndicacao_Exclusao));
            }
            else if (ex.Number == 50000)
            {
                throw new Csla.DatabaseValidationException(ex.Message);
            }
            else
            {
                throw ex;
            }
        }
        #endregion
        #region Regras de Negócio e Validação
        #region AddCustomRules
        private void AddCustomRules()
        {
        }
        #endregion
        #region AddCommonRules
        /// <summary>
        /// Nome must be non-empty and at most 50 characters. Because the setter trims, both checks
        /// apply to the trimmed text.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome", "O campo 'Nome' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 50));
        }
        #endregion
        #region Método para sobrepor regras padrão
        /// <summary>
        /// CSLA calls this to register the rules: common rules first, then custom ones.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion
        #endregion
        #region Níveis de Acesso
        /// <summary>
        /// Each check tests one role name against ApplicationContext.User. Callers consult these
        /// before the matching operation.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("TipoIndicacaoViewGroup");
        }
        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("TipoIndicacaoAddGroup");
        }
        public static bool CanEditObject()
        {
            return ApplicationContext.User.IsInRole("TipoIndicacaoEditGroup");
        }
        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("TipoIndicacaoDeleteGroup");
        }
        #endregion
        #region Definição de Classes internas

        /// <summary>
        /// Supplies the id CSLA uses to identify this object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #region Critérios
        /// <summary>
        /// Criteria are serializable because they travel through the data portal. The criteria type
        /// decides which DataPortal_Create or DataPortal_Fetch overload runs.
        /// </summary>
        [Serializable]
        protected class CreateCriteria
        {
            public Guid EmpresaId;
            public CreateCriteria(Guid empresaId)
            {
                EmpresaId = empresaId;
            }
        }

        [Serializable]
        protected class Criteria
        {
            public Guid Id;
            public Criteria(Guid id)
            {
                Id = id;
            }
        }
        #endregion
        #endregion
    }
}
