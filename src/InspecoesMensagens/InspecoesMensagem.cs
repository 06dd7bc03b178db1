using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Security.Principal;

using Csla;
using Csla.Data;
using Csla.Validation;
using Otimiza;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIVPP.Library.InspecoesMensagens
{
    /// <summary>
    /// InspecoesMensaNGemEmissao (type: Class)<br />
    /// </summary>
    [Serializable()]
    public class InspecoesMensagem : BusinessBase<InspecoesMensagem>
    {
        #region Private variables 

        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Stays Guid.Empty until DataPortal_Create copies the inspection id from CreateCriteria;
        /// it has no public setter.
        /// </summary>
        private Guid _sivpp_InspecaoId = Guid.Empty;
        private int _codigo;
        private string _descricao = string.Empty;
        private string _exception = string.Empty;
        private string _mensagemTipo = string.Empty;
        private string _resourceValue = string.Empty;
        private int _severidade;
        private string _stackTrace = string.Empty;
        private bool _sucesso;
        /// <summary>
        /// Defaults to the creation moment, so a new message carries a timestamp even if the caller
        /// never sets one.
        /// </summary>
        private SmartDate _registroDataHora = new SmartDate(InternalDateTime.Now);

        #endregion Private variables 

        #region Public properties 

        /// <summary>
        /// Campo Id here.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }	
        }

        /// <summary>
        /// Campo SIVPP_InspecaoId here.
        /// </summary>
        public Guid SIVPP_InspecaoId
        {
            get
            {
                return _sivpp_InspecaoId;
            }	
        }

        /// <summary>
        /// Campo Codigo here.
        /// </summary>
        public int Codigo
        {
            get
            {
                return _codigo;
            }
            set
            {
                // Equal values are ignored, so assigning the same code does not mark the object
                // dirty.
                if (! _codigo.Equals(value))
                {
                    _codigo = value;
                    PropertyHasChanged("Codigo");
                }
            }
        }

        /// <summary>
        /// Campo Descricao here.
        /// </summary>
        public string Descricao
        {
            get
            {
                return _descricao;
            }
            set
            {
                // Null is stored as an empty string, and the value is trimmed before comparing, so
                // "  x " and "x" count as the same value and do not dirty the object.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (! _descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }

        /// <summary>
        /// Campo Exception here.
        /// </summary>
        public string Exception
        {
            get
            {
                return _exception;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (! _exception.Equals(value))
                {
                    _exception = value;
                    PropertyHasChanged("Exception");
                }
            }
        }

        /// <summary>
        /// Campo MensagemTipo here.
        /// </summary>
        public string MensagemTipo
        {
            get
            {
                return _mensagemTipo;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (! _mensagemTipo.Equals(value))
                {
                    _mensagemTipo = value;
                    PropertyHasChanged("MensagemTipo");
                }
            }
        }

        /// <summary>
        /// Campo ResourceValue here.
        /// </summary>
        public string ResourceValue
        {
            get
            {
                return _resourceValue;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (! _resourceValue.Equals(value))
                {
                    _resourceValue = value;
                    PropertyHasChanged("ResourceValue");
                }
            }
        }

        /// <summary>
        /// Campo Severidade here.
        /// </summary>
        public int Severidade
        {
            get
            {
                return _severidade;
            }
            set
            {
                if (! _severidade.Equals(value))
                {
                    _severidade = value;
                    PropertyHasChanged("Severidade");
                }
            }
        }

        /// <summary>
        /// Campo StackTrace here.
        /// </summary>
        public string StackTrace
        {
            get
            {
                return _stackTrace;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (! _stackTrace.Equals(value))
                {
                    _stackTrace = value;
                    PropertyHasChanged("StackTrace");
                }
            }
        }

        /// <summary>
        /// Campo Sucesso here.
        /// </summary>
        public bool Sucesso
        {
            get
            {
                return _sucesso;
            }
            set
            {
                if (! _sucesso.Equals(value))
                {
                    _sucesso = value;
                    PropertyHasChanged("Sucesso");
                }
            }
        }

        /// <summary>
        /// Campo RegistroDataHora here.
        /// </summary>
        public DateTime RegistroDataHora
        {
            get
            {
                return _registroDataHora.Date;
            }
            set
            {
                // The SmartDate is replaced only when the date differs; the string view of the
                // same field is revalidated through the dependant-property link in AddCommonRules.
                if (! _registroDataHora.Date.Equals(value))
                {
                    _registroDataHora = new SmartDate(value);
                    PropertyHasChanged("RegistroDataHora");
                }
            }
        }

        /// <summary>
        /// Campo RegistroDataHoraString here.
        /// </summary>
        public string RegistroDataHoraString
        {
            get
            {
                return _registroDataHora.Text;
            }
            set
            {
                if (value == null) value = string.Empty;
                // This compares the SmartDate with the raw text, not with its parsed date, so even
                // an unchanged text may be treated as a change. Setting the text to an empty
                // string produces an empty date, which the StringRequired rule on this property
                // then reports.
                if (! _registroDataHora.Equals(value))
                {
                    _registroDataHora.Text = value;
                    PropertyHasChanged("RegistroDataHoraString");
                }
            }
        }

        #endregion Public properties 

        /// <summary>
        /// CSLA uses this value for object identity and equality, so two instances with the same Id
        /// compare as the same message.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        private void AddCustomRules()
        {
        }

        #region Private Methods

        private void AddCommonRules()
        {
            // Campo Id
            // Campo SIVPP_InspecaoId
            // Campo Codigo
            // Campo Descricao
            ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
            // Campo Exception
            // Campo MensagemTipo
            ValidationRules.AddRule(CommonRules.StringRequired, "MensagemTipo");
            // MensagemTipo holds at most 10 characters. A longer value breaks this rule and
            // TrySave refuses to save.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("MensagemTipo", 10));
            // Campo ResourceValue
            ValidationRules.AddRule(CommonRules.StringRequired, "ResourceValue");
            // Campo Severidade
            // Campo StackTrace
            // Campo Sucesso
            // Campo RegistroDataHora
            ValidationRules.AddRule(CommonRules.StringRequired, "RegistroDataHoraString");
            // Any change to RegistroDataHora also reruns the rules on RegistroDataHoraString, so
            // the required-date rule is checked whichever property was set.
            ValidationRules.AddDependantProperty("RegistroDataHora", "RegistroDataHoraString", true);
        }

        #endregion Private Methods

        /// <summary>
        /// Add business rules here.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Common rules are registered before custom ones; CSLA calls this once per type.
            AddCommonRules();
            AddCustomRules();
        }

        #region Authorization Rules

        /// <summary>
        /// Checks if the current user can retrieve an existing
        /// <see cref="InspecoesMensagem"/> business object.
        /// </summary>
        /// <returns>A value indicating if the current user has sufficient privileges.</returns>
        /// <remarks>
        /// Developer code contained in protected method can be safely moved to very edge
        /// of system exposed to users, like for example click event of the save button.
        /// </remarks>
        public static bool CanGetObject()
        {
            // Each operation is allowed by its own role, checked against the CSLA
            // ApplicationContext user, so a caller may be able to read without being able to
            // delete.
            return ApplicationContext.User.IsInRole("InspecoesMensagemGet");
        }

        /// <summary>
        /// Checks if the current user can create new
        /// <see cref="InspecoesMensagem"/> business object.
        /// </summary>
        /// <returns>A value indicating if the current user has sufficient privileges.</returns>
        /// <remarks>
        /// Developer code contained in protected method can be safely moved to very edge
        /// of system exposed to users, like for example click event of the save button.
        /// </remarks>
        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("InspecoesMensagemAdd");
        }

        /// <summary>
        /// Checks if the current user can modify existing
        /// <see cref="InspecoesMensagem"/> business object.
        /// </summary>
        /// <returns>A value indicating if the current user has sufficient privileges.</returns>
        /// <remarks>
        /// Developer code contained in protected method can be safely moved to very edge
        /// of system exposed to users, like for example click event of the save button.
        /// </remarks>
        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("InspecoesMensagemUpdate");
        }

        /// <summary>
        /// Checks if the current user can delete existing
        /// <see cref="InspecoesMensagem"/> business object.
        /// </summary>
        /// <returns>A value indicating if the current user has sufficient privileges.</returns>
        /// <remarks>
        /// Developer code contained in protected method can be safely moved to very edge
        /// of system exposed to users, like for example click event of the save button.
        /// </remarks>
        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("InspecoesMensagemDelete");
        }

        #endregion Authorization Rules

        #region Factory Methods

        /// <summary>
        /// Creates a new <see cref="InspecoesMensagem"/> object.
        /// </summary>
        protected InspecoesMensagem()
        {
        }

        /// <summary>
        /// Factory method. Creates a new <see cref="InspecoesMensagem"/> object, initializes it
        /// with default values and marks it as a new object.
        /// </summary>
        /// <returns>A reference to the created <see cref="InspecoesMensagem"/> object.</returns>
        public static InspecoesMensagem New(Guid inspecaoId)
        {
            // The inspection id travels in CreateCriteria because DataPortal_Create takes its only
            // input from the criteria object.
            return DataPortal.Create<InspecoesMensagem>(new CreateCriteria(inspecaoId));
        }

        /// <summary>
        /// Factory method. Loads an <see cref="InspecoesMensagem"/> object, based on given criteria.
        /// </summary>
        /// <param name="id">The Id parameter of the InspecoesMensagem to fetch.</param>
        /// <returns>A reference to the fetched <see cref="InspecoesMensagem"/> object.</returns>
        public static InspecoesMensagem Get(Guid id)
        {
            return DataPortal.Fetch<InspecoesMensagem>(new Criteria(id));
        }

        /// <summary>
        /// Factory method. Deletes a <see cref="InspecoesMensagem"/> object, based on given criteria.
        /// </summary>
        /// <param name="id">The Id of the InspecoesMensagem to delete.</param>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        #endregion Factory Methods

        #region Root Data Access

        [Serializable]
        protected class CreateCriteria
        {
            public Guid InspecaoId;

            public CreateCriteria(Guid inspecaoId)
            {
                InspecaoId = inspecaoId;
            }
        }

        /// <summary>
        /// RunLocal keeps creation on the client; no database is touched until the object is saved.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            _sivpp_InspecaoId = criteria.InspecaoId;
            // Rules run right after creation, so a new message starts invalid until Descricao,
            // MensagemTipo and ResourceValue are filled.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Criteria identifying an <see cref="InspecoesMensagem"/> object by its Id.
        /// </summary>
		[Serializable]
		protected class Criteria
		{
            public Guid Id;

			public Criteria(Guid id)
			{
                Id = id;
			}
		}

        /// <summary>
        /// Loads a <see cref="InspecoesMensagem"/> object from the database, based on given criteria.
        /// </summary>
        /// <param name="criteria">The Id parameter of the InspecoesMensagem to fetch.</param>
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
                    // The connection failure is wrapped together with the connection, so callers
                    // see a DatabaseConnectionException and not the raw provider error.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// Executes fetching data from the database using a stored procedure.
        /// </summary>
        /// <param name="cn">A reference to an open <see cref="SqlConnection"/> object</param>
        /// <param name="criteria">The Id parameter of the InspecoesMensagem to fetch.</param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_InspecoesMensagemEmissao_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // If no row matches the Id, the object keeps its constructor defaults,
                    // including a newly generated Id and the current time, and only its rules are
                    // rerun; no exception is raised.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Loads all <see cref="InspecoesMensagem"/> object properties.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Column names must match what the stored procedure returns. Any read failure is
                // rethrown as a DataReaderException that wraps the original error.
                _id = dr.GetGuid("Id");
                _sivpp_InspecaoId = dr.GetGuid("SIVPP_InspecaoId");
                _codigo = dr.GetInt32("Codigo");
                _descricao = dr.GetString("Descricao");
                _exception = dr.GetString("Exception");
                _mensagemTipo = dr.GetString("MensagemTipo");
                _resourceValue = dr.GetString("ResourceValue");
                _severidade = dr.GetInt32("Severidade");
                _stackTrace = dr.GetString("StackTrace");
                _sucesso = dr.GetBoolean("Sucesso");
                // Passing the current EmptyIsMin setting keeps the empty-date behaviour the same
                // after loading.
                _registroDataHora = dr.GetSmartDate("RegistroDataHora", _registroDataHora.EmptyIsMin, DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            // Rules are rerun after loading, so stored rows that break today's rules show up as
            // invalid.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Loads data from the database, based on given criteria.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Saving self. Override this method if this object has a different way of saving then executing insert or update stored procedure.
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

        /// <summary>
        /// Executes inserting data into the database using a stored procedure.
        /// </summary>
        /// <param name="cn">A reference to an open <see cref="SqlConnection"/> object</param>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_InspecoesMensagemEmissao_Add";
                AddInsertParameters(cm);
                try
                {
          	    	cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Only SQL error number 50000, the number used by a RAISERROR message with no
                    // explicit id, becomes a validation exception; every other SqlException is
                    // rethrown.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Adds insert specific parameters
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@SIVPP_InspecaoId", _sivpp_InspecaoId);
			cm.Parameters.AddWithValue("@Codigo", _codigo);
			cm.Parameters.AddWithValue("@Descricao", _descricao);
			cm.Parameters.AddWithValue("@Exception", _exception);
			cm.Parameters.AddWithValue("@MensagemTipo", _mensagemTipo);
			cm.Parameters.AddWithValue("@ResourceValue", _resourceValue);
			cm.Parameters.AddWithValue("@Severidade", _severidade);
			cm.Parameters.AddWithValue("@StackTrace", _stackTrace);
			cm.Parameters.AddWithValue("@Sucesso", _sucesso);
			// DBValue passes the date as the database value; an empty SmartDate is converted to a
			// database value rather than sent as a minimum DateTime.
			cm.Parameters.AddWithValue("@RegistroDataHora", _registroDataHora.DBValue);
        }

        /// <summary>
        /// Saving self. Override this method if this object has a different way of saving then executing insert or update stored procedure.
        /// </summary>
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
                // A clean object skips the update statement, but the (empty) child step still
                // runs.
                if (IsDirty)
                    ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Executes updating data in the database using a stored procedure.
        /// </summary>
        /// <param name="cn">A reference to an open <see cref="SqlConnection"/> object</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_InspecoesMensagemEmissao_Update";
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

        /// <summary>
        /// Adds update specific parameters
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@SIVPP_InspecaoId", _sivpp_InspecaoId);
			cm.Parameters.AddWithValue("@Codigo", _codigo);
			cm.Parameters.AddWithValue("@Descricao", _descricao);
			cm.Parameters.AddWithValue("@Exception", _exception);
			cm.Parameters.AddWithValue("@MensagemTipo", _mensagemTipo);
			cm.Parameters.AddWithValue("@ResourceValue", _resourceValue);
			cm.Parameters.AddWithValue("@Severidade", _severidade);
			cm.Parameters.AddWithValue("@StackTrace", _stackTrace);
			cm.Parameters.AddWithValue("@Sucesso", _sucesso);
			cm.Parameters.AddWithValue("@RegistroDataHora", _registroDataHora.DBValue);
        }

        /// <summary>
        /// Updates/deletes all child objects.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Self deletes the <see cref="InspecoesMensagem"/> object from database.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Deleting itself reuses the by-Id delete path with the object's own key.
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Deletes the <see cref="InspecoesMensagem"/> object from database.
        /// </summary>
        /// <param name="criteria">The Id parameter of the InspecoesMensagem to delete.</param>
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

        /// <summary>
        /// Executes deleting data from the database using a stored procedure.
        /// </summary>
        /// <param name="cn">A reference to an open <see cref="SqlConnection"/> object</param>
        /// <param name="criteria">The Id parameter of the InspecoesMensagem to delete.</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_InspecoesMensagemEmissao_Delete";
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

        /// <summary>
        /// The child factory goes through the root DataPortal create, so a child is created exactly
        /// like a root.
        /// </summary>
        internal static InspecoesMensagem NewChild(Guid inspecaoId)
        {
            return InspecoesMensagem.New(inspecaoId);
        }

        internal static InspecoesMensagem GetChild(SafeDataReader dr)
        {
            InspecoesMensagem child = new InspecoesMensagem();
            child.FetchObject(dr);
            // MarkOld flags the loaded child as existing and clean, so its next save runs an
            // update, not an insert.
            child.MarkOld();
            return child;
        }

        internal void InsertChild(SqlConnection cn)
        {
            ExecuteInsert(cn);
            MarkOld();
        }

        internal void UpdateChild(SqlConnection cn)
        {
            ExecuteUpdate(cn);
            MarkOld();
        }

        internal void DeleteChild(SqlConnection cn)
        {
            // A child that is clean or was never saved is skipped without touching the database.
            // After a delete it is marked new, so a later save would insert it again.
            if (! IsDirty) return;
            if (IsNew) return;
            ExecuteDelete(cn, new Criteria(_id));
            MarkNew();
        }

        #endregion Root Data Access

        #region Saving

        /// <summary>
        /// Saves the <see cref="InspecoesMensagem"/> object to the database.
        /// </summary>
        public override InspecoesMensagem Save()
        {
            return base.Save();
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // Error number 50000 is treated as a business-rule message from the database and
            // surfaced through its text.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            // Uses "throw ex", so the rethrown exception's stack trace starts here.
            throw ex;
        }

        #endregion Saving

        #region 	Procedimentos Try

        #region	Object get try

        /// <summary>
        /// Try* methods never throw: failures are turned into a Mensagem by ExceptionHandlerBlock,
        /// and the out object is left null.
        /// </summary>
        public static Mensagem TryGet(Guid id, out InspecoesMensagem businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = InspecoesMensagem.Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion

        #region	Object new try

        public static Mensagem TryNew(Guid inspecaoId, out InspecoesMensagem businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = InspecoesMensagem.New(inspecaoId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion

        #region	Object delete try

        public static Mensagem TryDelete(Guid id)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                InspecoesMensagem.Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion

        #region	Object save try

        public static Mensagem TrySave(ref InspecoesMensagem businessObject)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (ArgumentNullException ex)
            {
                // A null object is reported through the ArgumentoNulo message with the stack
                // trace, instead of escaping as an exception.
                mensagem = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                // Invalid objects are rejected before any database call, and the message lists the
                // broken rules.
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection));
                    return mensagem;
                }

                // ApplyEdit commits any open edit level, so pending edits are included in the
                // save. The reference is then replaced by the object Save returns, which is why it
                // is passed by ref.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion

        #endregion

        #region Métodos de Log das Mensagens de emissão do inspeções

        /// <summary>
        /// Returns the oldest RegistroDataHora in the log table, read under NOLOCK. With an empty
        /// table the date comes from a default SmartDate.
        /// </summary>
        public static DateTime ObterDataParaExclusao()
        {
            SmartDate data = new SmartDate();

            using (SqlConnection connection = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(connection, ex);
                }

                using (SqlCommand cm = connection.CreateCommand())
                {
                    cm.CommandType = CommandType.Text;
                    cm.CommandText = @"SELECT TOP(1) RegistroDataHora FROM SIVPP_InspecoesMensagemEmissao With (NOLOCK) ORDER BY RegistroDataHora ASC";
                    // This runs the query once with the result thrown away, before it runs again
                    // for the reader.
                    cm.ExecuteNonQuery();

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // TOP(1) gives at most one row, so the loop keeps at most one value.
                        while (dr.Read())
                        {
                            data = dr.GetSmartDate("RegistroDataHora", data.EmptyIsMin, DateTimeKind.Local);
                        }
                    }
                }
            }

            return data.Date;
        }

        /// <summary>
        /// Purges log messages through the stored procedure, using the given date as the cut-off.
        /// </summary>
        public static void MensagensExclusao(DateTime dataHora)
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

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SIVPP_InspecoesMensagemEmissao_Log_Delete";
                    // The date is sent as sortable ISO text ("s"), e.g. 2010-03-05T14:30:00, so
                    // its meaning does not depend on the server's date format.
                    cm.Parameters.AddWithValue("@DataHora", dataHora.ToString("s"));
                    cm.ExecuteNonQuery();
                }
            }
        }

        #endregion
    }
}
