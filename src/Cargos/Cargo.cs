/*
 * Holds an editable record with a name, an active flag and a management-group id, and persists it
 * through the Principal_Cargos stored procedures. Callers get instances only from the static
 * factories: New runs DataPortal_Create locally, Get runs DataPortal_Fetch, and Save goes to
 * DataPortal_Insert, DataPortal_Update or DataPortal_DeleteSelf depending on whether the object is
 * new, dirty or marked deleted. Fetch, insert, update and delete each open their own SqlConnection
 * and wrap open failures in DatabaseConnectionException. Insert, update and delete also pass any
 * SqlException to CheckDataBaseRules, which turns known constraint violations into
 * DatabaseValidationException. The Try* methods wrap the factories and Save, turning exceptions
 * into a Mensagem and a false return.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using PrincipalLibrary.Historicos;
using Csla.Data;
using Csla.Validation;
using TalberiaCsla;


namespace SIVPP.Library.Cargos
{
    [Serializable()]
    public class Cargo : HistoricoBusinessBase<Cargo>
    {
        #region Propriedades de atributos

        /// <summary>
        /// A new Guid is assigned at construction, so a created object has its key before insert;
        /// FetchObject overwrites it with the stored value, and InsereIdWebService can replace it.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private Guid _principal_GruposGerenciaisId = Guid.Empty;
        private string _nome = string.Empty;

        /// <summary>
        /// Read-only to callers: the id changes only through fetch or InsereIdWebService, and
        /// neither marks the object dirty.
        /// </summary>
        [NotNotifyPropertyChange()]
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public Guid Principal_GruposGerenciaisId
        {
            get { return _principal_GruposGerenciaisId; }
            set
            {
                // Assigning an equal value does nothing, so the object is not marked dirty and no
                // change notification is raised; the other setters follow the same rule.
                if (!_principal_GruposGerenciaisId.Equals(value))
                {
                    _principal_GruposGerenciaisId = value;
                    PropertyHasChanged("Principal_GruposGerenciaisId");
                }
            }
        }

        public String Nome
        {
            get { return _nome; }
            set
            {
                // Null becomes empty and the text is trimmed before the comparison, so setting "
                // Abc " stores "Abc", and a later assignment of "Abc " changes nothing.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        private bool _ativo;
        public bool Ativo
        {
            get { return _ativo; }
            set
            {
                if (!_ativo.Equals(value))
                {
                    _ativo = value;
                    PropertyHasChanged("Ativo");
                }
            }
        }

        #endregion

        #region Rules e validação

        /// <summary>
        /// Gives CSLA the key it uses to identify this object, which is the Guid field.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Metodo que contém todas as regras de negócio personalizada
        /// </summary>
        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Metodo que contém a lista das validações de campos
        /// </summary>
        private void AddCommonRules()
        {
            // Nome must be non-empty and at most 255 characters; because the setter trims, a name
            // made only of spaces breaks the required rule.
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome"                                   , "O campo 'Nome' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength,new CommonRules.MaxLengthRuleArgs("Nome"                                  ,255)); 
        }

        /// <summary>
        /// Registers the common field rules first, then AddCustomRules, which registers none.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion
  
        #region Registro de autorização

        /// <summary>
        /// Each Can* method tests the current user from ApplicationContext.User against a fixed
        /// role name. The factories and data portal methods here never call them, so a caller that
        /// needs the check must make it itself.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("CargoViewGroup");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("CargoAddGroup");
        }

        public static bool CanEditObject()
        {
            return ApplicationContext.User.IsInRole("CargoEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("CargoDeleteGroup");
        }


        #endregion

        #region  Construtores de objeto

        /// <summary>
        /// Protected so instances come from the factories; CSLA's data portal can still create the
        /// object through this non-public constructor.
        /// </summary>
        protected Cargo() 
        { 
            // Force use of factory methods
        }
        #endregion

        #region Comportamento Factory

        /// <summary>
        /// Creation goes through DataPortal_Create, which stores the group id and checks the rules,
        /// so the returned object is new and, with an empty Nome, not yet valid.
        /// </summary>
        public static Cargo New(Guid grupoGerencialId)
        {
            return DataPortal.Create<Cargo>(new CreateCriteria(grupoGerencialId));
        }


        public static Cargo Get(Guid id)
        {
            return DataPortal.Fetch<Cargo>(new Criteria(id));
        }

        /// <summary>
        /// Loads the row first and then deletes through the normal save path: Delete marks the
        /// object for deletion, ApplyEdit commits any open edit level, and Save then reaches
        /// DataPortal_DeleteSelf. A missing id fails in Get with RowNotFoundException before any
        /// delete is attempted.
        /// </summary>
        public static void Delete(Guid id)
        {
            Cargo objeto = Cargo.Get(id);
            objeto.Delete();
            objeto.ApplyEdit();
            objeto.Save();
        }
        
        #endregion

        #region Database Portal

        /// <summary>
        /// Classe de filtro utilizada na chamada do metodo que carrega dados do esquema
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            public Guid GrupoGerencialId;

            public CreateCriteria(Guid grupoGerencialId)
            {
                GrupoGerencialId = grupoGerencialId;
            }

        }


        /// <summary>
        /// RunLocal keeps creation on the client side of the data portal; no database access is
        /// needed because only the group id is set.
        /// </summary>
        [RunLocal()]
        protected void DataPortal_Create(CreateCriteria createCriteria)
        {
            _principal_GruposGerenciaisId = createCriteria.GrupoGerencialId;

            
            // ApplyEdit closes any edit level before CheckRules evaluates every rule, so broken
            // rules such as the required Nome show on the new object at once.
            ApplyEdit();
            ValidationRules.CheckRules();


        }
        
        [Serializable()]
        protected class Criteria
        {
            public Guid Id;
            public Criteria(Guid id)
            {
                Id = id;
            }
        }
        
        /// <summary>
        /// An open failure is rethrown as DatabaseConnectionException carrying the connection; the
        /// using block disposes the connection in every case.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }
        
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "Principal_Cargos_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    // Rules are checked after the fields load, so a stored row that breaks the
                    // current rules, for example a Nome over 255 characters, is invalid right
                    // after Get.
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }
        
        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read. An empty result raises RowNotFoundException, and a read
            // or cast failure on any column is wrapped in DataReaderException.
            if (dr.Read())
            {
                try
                {
                    _id = dr.GetGuid("Id");
                    _principal_GruposGerenciaisId = dr.GetGuid("Principal_GruposGerenciaisId");
                    _nome = dr.GetString("Nome");
                    _ativo = dr.GetBoolean("Ativo");
                }
                catch (Exception ex)
                {
                    throw new DataReaderException(ex);
                }
            }
            else
            {
                throw new RowNotFoundException();
            }
        }
        
        private void FetchChildren(SafeDataReader dr)
        {
        }
        
        /// <summary>
        /// A new object is always inserted; then UpdateChildren, which does nothing, runs on the
        /// same open connection.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }
        
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "Principal_Cargos_Add";
                AddInsertParameters(cm);
                
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on every path, so a failed insert never returns
                    // normally.
                    CheckDataBaseRules(ex);                    
                }

                
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {                 
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_GruposGerenciaisId", _principal_GruposGerenciaisId);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
        }
        
        protected override void DataPortal_Update()
        {   
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                // Skips the UPDATE when nothing changed, so saving an unchanged fetched object
                // issues no command; UpdateChildren still runs.
                if (base.IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }
        
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "Principal_Cargos_Update";
                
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
            cm.Parameters.AddWithValue("@Principal_GruposGerenciaisId", _principal_GruposGerenciaisId);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
        }
        
        private void UpdateChildren(SqlConnection cn)
        {
        }
        
        /// <summary>
        /// Deletes by the object's current id through the same routine used for deletes by
        /// criteria.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }
        
        /// <summary>
        /// Método para excluir um objeto
        /// </summary>
        /// <param name="criteria"></param>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }               
                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "Principal_Cargos_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {

                    // Delete failures get the same translation, so a delete blocked by the
                    // FK_Principal_Usuarios_Principal_Cargos constraint becomes a validation
                    // message that names this record.
                    CheckDataBaseRules(ex);
 
                }               

            }
        }

        #endregion

        #region Metodos

        public override Cargo Save()
        {
            return base.Save();
        }

        /// <summary>
        /// Translates a SqlException by searching its message for known constraint names. The
        /// unique-name index and the foreign key each produce a resource message formatted with the
        /// current Nome. Error number 50000, which SQL Server uses for RAISERROR with ad-hoc text,
        /// passes its own message through. Any other exception is rethrown, so this method never
        /// returns normally.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {

            if (ex.Message.Contains("IX_Principal_Cargos_Nome"))
                throw new DatabaseValidationException(String.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_Principal_Cargos_Nome,_nome));

            if (ex.Message.Contains("FK_Principal_Usuarios_Principal_Cargos"))
                throw new DatabaseValidationException(String.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_Principal_Usuarios_Principal_Cargos, _nome));

            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);

            throw ex;
        }

        #endregion

        #region Comportamento Específico Webservice

        /// <summary>
        /// Replaces the generated key without marking the object dirty. It must be called before
        /// Save on a new object if the insert is to use the supplied id.
        /// </summary>
        public void InsereIdWebService(Guid cargoId)
        {
            _id = cargoId;
        }

        #endregion

        #region TryMetodos

        /// <summary>
        /// Exceptions from Get, including RowNotFoundException, go to CatchGetBlock to fill
        /// mensagem; businessObject stays null on failure.
        /// </summary>
        public static bool TryGet(Guid id, out Cargo businessObject, out TalberiaCoreSF.Mensagem mensagem)
        {
            businessObject = null;
            mensagem = null;
            try
            {
                businessObject = Cargo.Get(id);
                return true;
            }
            catch (Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return false;
            }
        }

        public static bool TryNew(Guid grupoGerencialId, out Cargo businessObject, out TalberiaCoreSF.Mensagem mensagem)
        {
            businessObject = null;
            mensagem = null;
            try
            {
                businessObject = Cargo.New(grupoGerencialId);
                return true;
            }
            catch (Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
                return false;
            }
        }

        public static bool TryDelete(Guid id, out TalberiaCoreSF.Mensagem mensagem)
        {
            mensagem = null;
            try
            {
                Cargo.Delete(id);
                return true;
            }
            catch (Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
                return false;
            }
        }

        /// <summary>
        /// A null argument is reported through mensagem, formatted with the exception's stack
        /// trace, instead of being thrown to the caller.
        /// </summary>
        public static bool TrySave(ref Cargo businessObject, out TalberiaCoreSF.Mensagem mensagem)
        {
            mensagem = null;

            try
            {
                if (businessObject == null) throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                mensagem = new TalberiaCoreSF.Mensagem(string.Format(TalberiaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return false;
            }

            try
            {
                // An invalid object is rejected before any database call, and its broken rules are
                // formatted into the message.
                if (!businessObject.IsValid)
                {
                    mensagem = new TalberiaCoreSF.Mensagem(string.Format(TalberiaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection));
                    return false;
                }
                
                // Saving a clone leaves the caller's instance untouched if Save fails. On success
                // the ref argument is replaced by the object Save returns, which carries the state
                // after saving.
                Cargo cloneObj = businessObject.Clone();
                cloneObj.ApplyEdit();
                businessObject = cloneObj.Save();
     
                return true;
            }
            catch (Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
                return false;
            }
        }

        #endregion

    }
}
