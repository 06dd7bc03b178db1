/*
 * Holds one history record as a CSLA editable root: an object name, an identifier, a timestamp, an
 * operation, a user, a property and field name with their previous and current values, and an
 * application version. It is stored through stored procedures on the history connection. New goes
 * through DataPortal.Create to DataPortal_Create, which runs locally, sets the owning group id and
 * checks rules. Get fetches by Id and Delete removes by Id. Save, inherited from BusinessBase,
 * reaches DataPortal_Insert for a new object and DataPortal_DeleteSelf for one marked deleted.
 * Every setter reports through PropertyHasChanged, so CSLA marks the object dirty and re-runs the
 * rules registered in AddCommonRules.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using Otimiza;
using OtimizaCsla.HistoryLogging;

namespace SIVPP.Library.Historicos
{
    /// <summary>
    /// Historico
    /// </summary>
     [Serializable]
    public class Historico : BusinessBase<Historico>
     {
#region Business Methods

         /// <summary>
         /// Generated when the object is constructed, so a new record has its key before it is
         /// inserted. ExecuteFetch overwrites it with the stored value, and GetIdValue hands it to
         /// CSLA as the object's identity.
         /// </summary>
         private Guid _id = Guid.NewGuid();

		/// <summary>
		/// Id.
		/// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get{ return _id; }
		}

         /// <summary>
         /// Owning group id. Besides its initial value it is assigned only in DataPortal_Create
         /// (from CreateCriteria) and in ExecuteFetch. Guid.Empty here is written to the database
         /// as NULL by AddInsertParameters.
         /// </summary>
         private Guid _principal_GruposGerenciais_Id = Guid.Empty;

         public Guid Principal_GruposGerenciais_Id
         {
             get { return _principal_GruposGerenciais_Id; }
         }

         private string _objeto = string.Empty;

         public string Objeto
         {
             get { return _objeto; }
             set
             {
                 // Null becomes empty and surrounding whitespace is dropped, so "  abc " is stored
                 // as "abc". A new value that differs from the current one only in padding raises
                 // no change.
                 if (value == null) value = string.Empty;
                 value = value.Trim();
                 if (!_objeto.Equals(value))
                 {
                     _objeto = value;
                     // PropertyHasChanged marks the object dirty and re-runs the rules for Objeto,
                     // so clearing it breaks StringRequired at once instead of only at save time.
                     PropertyHasChanged("Objeto");
                 }
             }
         }

         private Guid _identificador = Guid.Empty;

        public Guid Identificador
        {
            get { return _identificador; }
            set
            {
                if (!_identificador.Equals(value))
                {
                    _identificador = value;
                    PropertyHasChanged("Identificador");
                }
            }
        }

         /// <summary>
         /// Starts as InternalDateTime.Now at construction. RegistroDataHora and
         /// RegistroDataHoraString both read and write this one SmartDate, so setting either
         /// changes what the other returns.
         /// </summary>
         private SmartDate _registroDataHora = new SmartDate(InternalDateTime.Now);

         public DateTime RegistroDataHora
         {
             get { return _registroDataHora.Date; }
             set
             {
                 if (!_registroDataHora.Date.Equals(value))
                 {
                     _registroDataHora = new SmartDate(value);
                     PropertyHasChanged("RegistroDataHora");
                 }
             }
         }

         /// <summary>
         /// Text view of the same SmartDate. A value set here goes through SmartDate.Text for
         /// parsing instead of being stored as a plain string.
         /// </summary>
         public string RegistroDataHoraString
         {
             get { return _registroDataHora.Text; }
             set
             {
                 if (value == null) value = string.Empty;
                 if (!_registroDataHora.Equals(value))
                 {
                     _registroDataHora.Text = value;
                     PropertyHasChanged("RegistroDataHoraString");
                 }
             }
         }

         /// <summary>
         /// Kept as the enum. OperacaoCodigo and OperacaoValor are views onto this same field,
         /// obtained through OperationTypeListValue.
         /// </summary>
         private OperationTypes _operacao;

         public OperationTypes Operacao
         {
             get { return _operacao; }
             set
             {
                 if (!_operacao.Equals(value))
                 {
                     _operacao = value;
                     PropertyHasChanged("Operacao");
                 }
             }
         }

         public string OperacaoCodigo
         {
             get
             {
                 return OperationTypeListValue.GetKey(_operacao);
             }
             set
             {
                 // The key is converted first so that the change check compares enums. A key that
                 // maps to the current operation raises no change.
                 var enuOperacao = OperationTypeListValue.GetEnum(value);
                 if (!_operacao.Equals(enuOperacao))
                 {
                     _operacao = OperationTypeListValue.GetEnum(value);
                     PropertyHasChanged("OperacaoCodigo");
                 }
             }
         }

         /// <summary>
         /// Read-only display text for the current operation, looked up by
         /// OperationTypeListValue.GetValue; it has no setter.
         /// </summary>
         public string OperacaoValor
         {
             get
             {
                 return OperationTypeListValue.GetValue(_operacao);
             }
         }
         
         private string _usuario = string.Empty;

         public string Usuario
         {
             get { return _usuario; }
             set
             {
                 if (value == null) value = string.Empty;
                 value = value.Trim();
                 if (!_usuario.Equals(value))
                 {
                     _usuario = value;
                     PropertyHasChanged("Usuario");
                 }
             }
         }

         private string _propriedadeNome = string.Empty;

         public string PropriedadeNome
         {
             get { return _propriedadeNome; }
             set
             {
                 if (value == null) value = string.Empty;
                 value = value.Trim();
                 if (!_propriedadeNome.Equals(value))
                 {
                     _propriedadeNome = value;
                     PropertyHasChanged("PropriedadeNome");
                 }
             }
         }

         private string _campoNome = string.Empty;

         public string CampoNome
         {
             get { return _campoNome; }
             set
             {
                 if (value == null) value = string.Empty;
                 value = value.Trim();
                 if (!_campoNome.Equals(value))
                 {
                     _campoNome = value;
                     PropertyHasChanged("CampoNome");
                 }
             }
         }

         /// <summary>
         /// Previous value of the changed field. It is trimmed like the other strings and capped at
         /// 4000 characters by AddCommonRules.
         /// </summary>
         private string _valorAnterior = string.Empty;

         public string ValorAnterior
         {
             get { return _valorAnterior; }
             set
             {
                 if (value == null) value = string.Empty;
                 value = value.Trim();
                 if (!_valorAnterior.Equals(value))
                 {
                     _valorAnterior = value;
                     PropertyHasChanged("ValorAnterior");
                 }
             }
         }

         private string _valorAtual = string.Empty;

         public string ValorAtual
         {
             get { return _valorAtual; }
             set
             {
                 if (value == null) value = string.Empty;
                 value = value.Trim();
                 if (!_valorAtual.Equals(value))
                 {
                     _valorAtual = value;
                     PropertyHasChanged("ValorAtual");
                 }
             }
         }

         /// <summary>
         /// Capped at 15 characters by AddCommonRules. A longer version string is kept as given but
         /// leaves the object invalid.
         /// </summary>
         private string _versaoAplicacao = string.Empty;

         public string VersaoAplicacao
         {
             get { return _versaoAplicacao; }
             set
             {
                 if (value == null) value = string.Empty;
                 value = value.Trim();
                 if (!_versaoAplicacao.Equals(value))
                 {
                     _versaoAplicacao = value;
                     PropertyHasChanged("VersaoAplicacao");
                 }
             }
         }

		/// <summary>
		/// Returns a Id string.
		/// </summary>
		protected override object GetIdValue()
		{
			// CSLA uses this value for the object's identity in Equals and GetHashCode, so two
			// instances with the same _id compare as equal.
			return _id;
		}

#endregion

#region Validation Rules

        /// <summary>
        /// Called by CSLA to register validation rules. AddCustomRules registers nothing, so every
        /// active rule comes from AddCommonRules.
        /// </summary>
        protected override void AddBusinessRules()
         {
             // Common Rules
             AddCommonRules();
             // Custom Rules
             AddCustomRules();
         }

        private void AddCustomRules()
        {
        }

         /// <summary>
         /// Add Common Rules
         /// </summary>
         private void AddCommonRules()
         {
             // Objeto is the only required field. Objeto, Usuario, PropriedadeNome and CampoNome
             // are each capped at 255 characters.
             ValidationRules.AddRule(CommonRules.StringRequired, "Objeto");
             ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Objeto", 255));
             ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Usuario", 255));
             ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("PropriedadeNome", 255));
             ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CampoNome", 255));
             // The two value fields allow 4000 characters. A 4001-character ValorAtual makes
             // IsValid false, and Save then refuses the object.
             ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ValorAnterior", 4000));
             ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ValorAtual", 4000));
             ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("VersaoAplicacao", 15));
         }

         #endregion

#region Factory Methods

        /// <summary>
        /// Factory Method
        /// </summary>
        public static Historico New(Guid grupoGerencialId)
        {
            // Runs DataPortal_Create with the group id and returns a new, unsaved object whose
            // rules have already been checked.
            return DataPortal.Create<Historico>(new CreateCriteria(grupoGerencialId));
        }

        /// <summary>
        /// Factory Method
        /// </summary>
        public static Historico Get(Guid id)
        {
            // Loads by Id through DataPortal_Fetch. When no row exists, ExecuteFetch throws
            // RowNotFoundException.
            return DataPortal.Fetch<Historico>(new Criteria(id));
        }

        /// <summary>
        /// Factory Method
        /// </summary>
        public static void Delete(Guid id)
        {
            // Deletes straight away by Id through DataPortal_Delete, without loading the object
            // first.
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// The data portal creates instances through this non-public constructor.
        /// </summary>
        protected Historico() { /* require use of factory methods */ }

        /// <summary>
        /// Serializable so it can travel through the data portal. It carries only the key used by
        /// fetch and delete.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public Guid Id;
            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        [Serializable()]
        protected class CreateCriteria
        {
            public Guid GrupoGerencialId;
            public CreateCriteria(Guid grupoGerencialId)
            {
                GrupoGerencialId = grupoGerencialId;
            }
        }

        #endregion

#region Data Access

        /// <summary>
        /// Create
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria createCriteria)
        {
            // The group id can enter only here or through a fetch, because
            // Principal_GruposGerenciais_Id has no setter.
            _principal_GruposGerenciais_Id = createCriteria.GrupoGerencialId;
            // ApplyEdit commits the current edit level. CheckRules then runs every rule, so a
            // fresh object reports itself invalid while Objeto is still empty.
            ApplyEdit();
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Fetch
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            // Opens its own connection to the history database. A failure to open is rethrown as
            // DatabaseConnectionException carrying the connection; errors from the query itself
            // propagate unchanged.
            using (var cn = new SqlConnection(Database.SivppHistoricoConnection))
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

        /// <summary>
        /// Execute Fetch
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "Historicos_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // No row means the Id does not exist, so the method throws instead of keeping
                    // the default values.
                    if (!dr.Read())
                    {
                        throw new RowNotFoundException();
                    }
                    // SafeDataReader returns empty strings and Guid.Empty for NULL columns. A NULL
                    // group id therefore reads back as Guid.Empty, the same value
                    // AddInsertParameters turns into NULL.
                    _id = dr.GetGuid("Id");
                    _principal_GruposGerenciais_Id = dr.GetGuid("Principal_GruposGerenciais_Id");
                    _objeto = dr.GetString("Objeto");
                    _identificador = dr.GetGuid("Identificador");
                    // Reads the timestamp using the field's current EmptyIsMin setting and marks
                    // it as local time.
                    _registroDataHora = dr.GetSmartDate("RegistroDataHora", _registroDataHora.EmptyIsMin, DateTimeKind.Local);
                    // The stored operation key is turned back into the enum, the reverse of the
                    // OperacaoCodigo getter.
                    _operacao = OperationTypeListValue.GetEnum(dr.GetString("Operacao"));
                    _usuario = dr.GetString("Usuario");
                    _propriedadeNome = dr.GetString("PropriedadeNome");
                    _campoNome = dr.GetString("CampoNome");
                    _valorAnterior = dr.GetString("ValorAnterior");
                    _valorAtual = dr.GetString("ValorAtual");
                    _versaoAplicacao = dr.GetString("VersaoAplicacao");
                }
            }
        }

        /// <summary>
        /// Insert
        /// </summary>
        protected override void DataPortal_Insert()
        {
            // Reached through Save for a new object. It opens the connection in the same way as
            // fetch, and ExecuteInsert runs Historicos_Add on it.
            using (var cn = new SqlConnection(Database.SivppHistoricoConnection))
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
            }
        }

        /// <summary>
        /// Execute Insert
        /// </summary>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "Historicos_Add";
                AddInsertParameters(cm);

                // A SqlException goes to CheckDataBaseRules. Number 50000 becomes a
                // DatabaseValidationException; any other error is rethrown.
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
        /// Add Insert Parameters
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);

            // An empty group id is sent as NULL with an explicit UniqueIdentifier type rather than
            // as the all-zero Guid.
            if (_principal_GruposGerenciais_Id != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@Principal_GruposGerenciais_Id", _principal_GruposGerenciais_Id);
            }
            else
            {
                cm.Parameters.Add("@Principal_GruposGerenciais_Id", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            }
            cm.Parameters.AddWithValue("@Objeto", _objeto);
            cm.Parameters.AddWithValue("@Identificador", _identificador);
            // SmartDate.DBValue supplies the date, or DBNull when the SmartDate is empty.
            cm.Parameters.AddWithValue("@RegistroDataHora", _registroDataHora.DBValue);
            // The operation is sent as its OperationTypeListValue key, not as the enum's numeric
            // value.
            cm.Parameters.AddWithValue("@Operacao", OperacaoCodigo);
            cm.Parameters.AddWithValue("@Usuario", _usuario);
            cm.Parameters.AddWithValue("@PropriedadeNome", _propriedadeNome);
            cm.Parameters.AddWithValue("@CampoNome", _campoNome);
            cm.Parameters.AddWithValue("@ValorAnterior", _valorAnterior);
            cm.Parameters.AddWithValue("@ValorAtual", _valorAtual);
            cm.Parameters.AddWithValue("@VersaoAplicacao", _versaoAplicacao);
        }

        /// <summary>
        /// Delete Self
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Save on an object marked deleted arrives here and reuses the same Id-based delete
            // path as the static Delete.
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Delete
        /// </summary>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (var cn = new SqlConnection(Database.SivppHistoricoConnection))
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
        /// Execute Delete
        /// </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "Historicos_Delete";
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
        /// Passes straight through to BusinessBase.Save. That call chooses the data portal
        /// operation from IsNew and IsDeleted and returns the object that comes back.
        /// </summary>
        public override Historico Save()
        {
            return base.Save();
        }

        /// <summary>
        /// Check SQL Exception
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server gives number 50000 to messages raised by RAISERROR with a text message.
            // Such a stored-procedure error becomes a DatabaseValidationException carrying that
            // message text.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            throw ex;
        }

#endregion

    }
}
