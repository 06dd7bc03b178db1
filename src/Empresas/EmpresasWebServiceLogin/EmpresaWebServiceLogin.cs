/*
 * Holds and persists the web-service login and password of one company, keyed by the company id.
 * The static factories go through the CSLA DataPortal: New builds an object locally without
 * touching the database, Get loads it, Delete removes it, and Save dispatches to insert, update or
 * self-delete. Each data-access path opens its own SqlConnection, runs one stored procedure and
 * sends any SqlException through CheckDataBaseRules. The password is passed through
 * Otimiza.Cryptography.EncodePassword only when the Senha setter has run, so a value loaded from
 * the database goes back unchanged.
 */
using System;
using System.Data.SqlClient;

using Csla;
using Csla.Data;
using Csla.Validation;
using PrincipalLibrary.Historicos;
using SIVPP_Mensagens;

namespace SIVPP.Library.Empresas.EmpresasWebServiceLogin
{
    /// <summary>
    /// Login de web service da empresa.
    /// </summary>
    [Serializable()]
    public class EmpresaWebServiceLogin : HistoricoBusinessBase<EmpresaWebServiceLogin>
    {
        #region Attributes

        /// <summary>
        /// Set by the Senha setter; the insert and update parameter builders read it to choose
        /// between encoding the password and sending it as it is.
        /// </summary>
        private bool _senhaWebServiceAlterada;
        /// <summary>
        /// Starts as a fresh Guid but is replaced by the company id in DataPortal_Create or by the
        /// stored value in FetchObject.
        /// </summary>
        private Guid _principal_EmpresaId = Guid.NewGuid();
        private string _login = string.Empty;
        private string _senha = string.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Principal Empresa ID value.
        /// </summary>
        /// <value>The Principal Empresa ID.</value>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Principal_EmpresaId
        {
            get { return _principal_EmpresaId; }
        }
                
        /// <summary>
        /// Gets or sets the Login value.
        /// </summary>
        /// <value>The Login.</value>
        public string Login
        {
            get { return _login; }
            // Null becomes empty and the value is trimmed, so "  abc " and "abc" are the same
            // login. PropertyHasChanged runs only on a real change, so assigning the current value
            // does not mark the object dirty.
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_login.Equals(value))
                {
                    _login = value;
                    PropertyHasChanged("Login");
                }
            }
        }

        /// <summary>
        /// Get or sets o password value.
        /// </summary>
        /// <value>The Password.</value>
        public string Senha
        {
            get { return _senha; }
            // A new object accepts any value, including empty. An existing object ignores an empty
            // or all-blank value: assigning "  " trims to "" and is skipped, the flag stays unset,
            // and the update resends the loaded password unchanged.
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (IsNew)
                {
                    _senha = value;
                    PropertyHasChanged("Senha");
                    _senhaWebServiceAlterada = true;
                }
                else if (!value.Equals(string.Empty))
                {
                    _senha = value;
                    PropertyHasChanged("Senha");
                    _senhaWebServiceAlterada = true;
                }
            }
        }

        /// <summary>
        /// True when the held password is empty. On a fetched object this reflects the stored
        /// value, not a newly entered one.
        /// </summary>
        public bool NaoExisteSenha
        {
            get { return (_senha == string.Empty); }
        }


        #endregion

        #region  Methods

        /// <summary>
        /// Returns the Principal_EmpresasId value.
        /// </summary>
        override protected object GetIdValue()
        {
            return _principal_EmpresaId;
        }

        #region ValidationRules

        private void AddCustomRules()
        {

        }

        /// <summary>
        /// Both fields are required and limited to 255 characters. The Senha rule checks the
        /// trimmed plain text held in memory, before any encoding.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Login");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Login", 255));

            ValidationRules.AddRule(CommonRules.StringRequired, "Senha");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Senha", 255));
            
        }

        /// <summary>
        /// Adds the business rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Authorization Rules

        /// <summary>
        /// Checks if the current user should be able to view GetObjects method.
        /// </summary>
        public static bool CanGetObject()
        {
            // Each of these checks only role membership of the current principal. The data-access
            // methods in this class do not call them.
            return Csla.ApplicationContext.User.IsInRole("EmpresaWebServiceLoginViewGroup");
        }

        /// <summary>
        /// Checks if the current user should be able to add AddObject method.
        /// </summary>
        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("EmpresaWebServiceLoginAddGroup");
        }

        /// <summary>
        /// Checks if the current user should be able to apply changes to the UpdateObject method.
        /// </summary>
        public static bool CanEditObject()
        {
            return Csla.ApplicationContext.User.IsInRole("EmpresaWebServiceLoginEditGroup");
        }

        /// <summary>
        /// Checks if the current user should be able to remove DeleteObject method.
        /// </summary>
        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("EmpresaWebServiceLoginDeleteGroup");
        }

        #endregion

        #region Constructor

        protected EmpresaWebServiceLogin()
        {
        }

        #endregion

        #region Factory Methods

        public static EmpresaWebServiceLogin New(Guid empresaId)
        {
            // The company id travels in CreateCriteria so that DataPortal_Create can tie the new
            // login to its company.
            return DataPortal.Create<EmpresaWebServiceLogin>(new CreateCriteria(empresaId));
        }

        /// <summary>
        /// Gets a single object
        /// </summary>
        /// <param name="principal_EmpresaId">Empresa ID</param>
        public static EmpresaWebServiceLogin Get(Guid principal_EmpresaId)
        {
            return DataPortal.Fetch<EmpresaWebServiceLogin>(new Criteria(principal_EmpresaId));
        }

        /// <summary>
        /// Deletes object.
        /// </summary>
        /// <param name="principal_EmpresaId">Empresa ID</param>
        public static void Delete(Guid principal_EmpresaId)
        {
            DataPortal.Delete(new Criteria(principal_EmpresaId));
        }

        #endregion

        #region Data Access

        #region Create

        /// <summary>
        /// RunLocal keeps creation on the calling side; no database call is made here.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            _principal_EmpresaId = criteria.EmpresaId; // O objeto master (Empresa, Usuario...) deverá passar o ID para que possamos relacionar corretamente

            ApplyEdit();
            // Running the rules right away marks a new object with empty Login and Senha as
            // invalid until both are filled.
            ValidationRules.CheckRules();
        }

        #endregion

        #region Fetch

        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (System.Exception ex)
                {
                    // A failure to open the connection is wrapped so callers can tell it apart
                    // from query errors. The using block still disposes the connection.
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_EmpresasWebServiceLogin_Get";
                cm.Parameters.AddWithValue("@Principal_EmpresaId", criteria.Principal_EmpresaId);
                
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    // The rules are checked after the fields are loaded so that the broken-rule
                    // state matches the stored values.
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }
                        
        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read. An empty result throws RowNotFoundException instead of
            // leaving default values in place.
            if (!dr.Read())
                throw new RowNotFoundException();
            
            try
            {
                _principal_EmpresaId = dr.GetGuid("Principal_EmpresaId");
                _login = dr.GetString("Login");
                _senha = dr.GetString("Senha");
                               
            }
            catch (Exception ex)
            {
                // Any failure to read a column, such as a missing name or a wrong type, is
                // rethrown as DataReaderException.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion

        #region Insert

        /// <summary>
        /// Insert object.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (System.Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                // Children are updated on the same open connection after the main insert.
                // UpdateChildren has no body here.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_EmpresasWebServiceLogin_Add";
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so a failed insert never returns normally.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Principal_EmpresaId", _principal_EmpresaId);
            cm.Parameters.AddWithValue("@Login", _login);

            // For a new object the Senha setter always sets the flag, so an inserted password is
            // always encoded. This holds as long as Senha was assigned at least once before
            // saving.
            if (_senhaWebServiceAlterada)
                cm.Parameters.AddWithValue("@Senha", Otimiza.Cryptography.EncodePassword(_senha));
            else
                cm.Parameters.AddWithValue("@Senha", _senha);
        }

        #endregion

        #region Update

        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (System.Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                // The UPDATE runs only when a property changed. UpdateChildren is still called
                // either way.
                if (IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_EmpresasWebServiceLogin_Update";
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
            cm.Parameters.AddWithValue("@Principal_EmpresaId", _principal_EmpresaId);
            cm.Parameters.AddWithValue("@Login", _login);

            // Same choice as on insert: a password entered through Senha is encoded, while one
            // loaded by FetchObject is resent exactly as stored.
            if (_senhaWebServiceAlterada)
                cm.Parameters.AddWithValue("@Senha", Otimiza.Cryptography.EncodePassword(_senha));
            else
                cm.Parameters.AddWithValue("@Senha", _senha);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        #endregion

        #region Self Delete

        protected override void DataPortal_DeleteSelf()
        {
            // Reuses the criteria-based delete with this object's own company id.
            DataPortal_Delete(new Criteria(_principal_EmpresaId));
        }

        #endregion

        #region Delete

        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (System.Exception ex)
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_EmpresasWebServiceLogin_Delete";
                cm.Parameters.AddWithValue("@Principal_EmpresaId", criteria.Principal_EmpresaId);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Errors follow the same translation as insert and update.
                    CheckDataBaseRules(ex);
                }
            }
        }

        #endregion
        #region Save
        public override EmpresaWebServiceLogin Save()
        {
            // Only delegates to the base Save, which picks insert, update or delete from the
            // object's state.
            return base.Save();
        }
        #endregion

        #endregion
        #endregion
        #region DataBaseRules

        /// <summary>
        /// Trata os erros gerados no banco de dados.
        /// </summary>
        /// <param name="ex">Erro gerado no banco de dados.</param>
        private void CheckDataBaseRules(SqlException ex)
        {
            // A violation of the unique login index becomes a validation exception whose message
            // is a resource string formatted with the login.
            if (ex.Message.Contains("IX_SIVPP_EmpresasWebService_Login"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_Principal_Empresas_Principal_GruposGerenciais_Cadastro, _login));

            // SQL Server uses error number 50000 for RAISERROR calls with ad hoc message text, so
            // that text is shown to the user. Any other error is rethrown.
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);
            else
                throw ex;
        }
        #endregion

        #region Criteria

        /// <summary>
        /// Marked serializable so it can cross the data portal boundary; it carries only the
        /// company id used in DataPortal_Create.
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            public Guid EmpresaId;

            public CreateCriteria(Guid empresaId)
            {
                EmpresaId = empresaId;
            }
        }

        /// <summary>
        /// The key for fetch and delete. It is serializable for the same reason as CreateCriteria.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public Guid Principal_EmpresaId;

            public Criteria(Guid principal_EmpresaId)
            {
                Principal_EmpresaId = principal_EmpresaId;
            }
        }

        #endregion
    }
}
