using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using Talberia;
using TalberiaCsla;
using SIVPP_Mensagens;
using SIVPP_Mensagens.ResourcesFile;
using CommonRules = Csla.Validation.CommonRules;
using PrincipalLibrary;
using PrincipalLibrary.Historicos;

namespace SIVPP.Library.Controle.ControleFilme
{
	/// <summary>
    /// ControleFilme<br />
	/// This is a generated <see cref="ControleFilme"/> business object. This class is 
	/// implemented as a smart <b>CSLA .NEt</b> business object.
	/// </summary>
	/// <remarks>
	/// You can use the links below to quickly access other pieces of
	/// the generated code for this business object.<br/>
	/// <list type="bullet">
	/// <item>
	/// <term>Code structure</term>
	/// <description>Describes the organization and structure of the code.</description>
	/// </item>
	/// <item>
	/// <term>Properties and methods</term>
	/// <description>Lists the properties and methods defined by this class.</description>
	/// </item>
	/// <item>
	/// <term>Criteria class</term>
	/// <description>If applicable, lists the criteria properties used to retrieve this type.</description>
	/// </item>
	/// <item>
	/// <term>Authorization rules</term>
	/// <description>Describes the roles required and roles database to use when performing authorization.</description>
	/// </item>
	/// </list>
	/// </remarks>
	[Serializable]    
	public class ControleFilme : HistoricoBusinessBase<ControleFilme>
	{
	    #region Attributes

        /// <summary>
        /// The identifier is generated on construction, so a new object already has its key before
        /// insert; fetch overwrites it with the stored value.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private Guid _principal_EmpresasId = Guid.Empty;
        private string _numero = string.Empty;
        /// <summary>
        /// New records default to the current time from InternalDateTime; a fetch replaces this
        /// from the row.
        /// </summary>
        private SmartDate _dataEntrada = new SmartDate(InternalDateTime.Now);
        private int _numeroPoses;
        private StatusControleEnum _estado;
        private Guid _sIVPP_ResponsaveisInspecaoId = Guid.Empty;
        private string _motivo = string.Empty;
        private bool _informarMotivo;

	    #endregion
		#region Properties

		[System.ComponentModel.DataObjectField(true, false)]
		[NotNotifyPropertyChange]
		public Guid Id
		{
			get { return _id; }
		}

        [NotNotifyPropertyChange]
        public Guid Principal_EmpresasId
		{
            get { return _principal_EmpresasId; }
            set
            {
                if (!_principal_EmpresasId.Equals(value))
                {
                    _principal_EmpresasId = value;
                    PropertyHasChanged("Principal_EmpresasId");
                }
            }
		}

		public string Numero
		{
            get { return _numero; }
            set
            {
                // Null is stored as empty and surrounding spaces are dropped, so the
                // StringRequired and 20-character rules see the trimmed text.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_numero.Equals(value))
                {
                    _numero = value;
                    PropertyHasChanged("Numero");
                }
            }
		}

		public DateTime DataEntrada
		{
            get { return _dataEntrada.Date; }
            set
            {
                if (!_dataEntrada.Date.Equals(value))
                {
                    _dataEntrada = new SmartDate(value);
                    PropertyHasChanged("DataEntrada");
                }
            }
		}

        
        /// <summary>
        /// Text view of DataEntrada used for validation: an unparsable or empty entry is held by
        /// SmartDate and caught by the StringRequired rule on this name.
        /// </summary>
        public string DataEntradaString 
        {
            get { return _dataEntrada.Text; }
            set
            {
                if(value == null) value = string.Empty;
                // Comparison goes through SmartDate's object Equals with the string, so setting
                // the same text again raises no change.
                if (!_dataEntrada.Equals((object)value))
                {
                    _dataEntrada.Text = value;
                    PropertyHasChanged("DataEntradaString");
                }
            }
        }

		public int NumeroPoses
		{
            get { return _numeroPoses; }
            set
            {
                if (!_numeroPoses.Equals(value))
                {
                    _numeroPoses = value;
                    PropertyHasChanged("NumeroPoses");
                }
            }
		}

        public StatusControleEnum Estado
        {
            get { return _estado; }
            set
            {
                if (!_estado.Equals(value))
                {
                    _estado = value;
                    PropertyHasChanged("Estado");
                }
            }
        }

        /// <summary>
        /// Single-character code form of Estado; the getter and setter both go through
        /// StatusControleListValue, so the enum stays the only stored value.
        /// </summary>
        public string EstadoCodigo
        {
            get { return StatusControleListValue.GetCodigo(_estado); }
            set
            {
                var estado = StatusControleListValue.GetEnum(value);
                if (!_estado.Equals(estado))
                {
                    // The enum is looked up a second time here; the earlier lookup already holds
                    // the same result.
                    _estado = StatusControleListValue.GetEnum(value);
                    PropertyHasChanged("EstadoCodigo");
                }
            }
        }

        public string EstadoValor
        {
            get { return StatusControleListValue.GetValor(_estado); }
        }
        
        [NotNotifyPropertyChange]
        public Guid SIVPP_ResponsaveisInspecaoId
		{
            get { return _sIVPP_ResponsaveisInspecaoId; }
            set
            {
                if (!_sIVPP_ResponsaveisInspecaoId.Equals(value))
                {
                    _sIVPP_ResponsaveisInspecaoId = value;
                    PropertyHasChanged("SIVPP_ResponsaveisInspecaoId");
                }
            }
		}

		/// <summary>
		/// Trimmed like Numero so a reason of only spaces counts as empty for MotivoRules.
		/// </summary>
		public string Motivo
		{
            get { return _motivo; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_motivo.Equals(value))
                {
                    _motivo = value;
                    PropertyHasChanged("Motivo");
                }
            }
		}

        public bool InformarMotivo
        {
            get { return _informarMotivo; }
            set
            {
                if (!_informarMotivo.Equals(value))
                {
                    _informarMotivo = value;
                    PropertyHasChanged("InformarMotivo");
                }
            }
        }

		protected override object GetIdValue()
		{
			return _id;
		}

        /// <summary>
        /// Métodos e regras de validação da instância
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            base.AddInstanceBusinessRules();
            // Instance rules read instance fields, so they are registered per object rather than
            // shared by type.
            ValidationRules.AddInstanceRule(MotivoRules, "Motivo", "O campo 'Motivo' é obrigatório.");
            ValidationRules.AddInstanceRule(InspetorRules, "SIVPP_ResponsaveisInspecaoId", "O campo 'Inspetor' é obrigatório.");
        }

        /// <summary>
        /// Motivo Rule
        /// </summary>
        private bool MotivoRules(object target, RuleArgs e)
        {
            // A reason is required only while InformarMotivo is true; with the flag off any value,
            // including empty, passes.
            if (_informarMotivo && string.IsNullOrEmpty(_motivo))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Inspetor Rule
        /// </summary>
        private bool InspetorRules(object target, RuleArgs e)
        {
            // The inspector is required under the same flag as the reason; Guid.Empty stands for
            // no inspector.
            if (_informarMotivo && _sIVPP_ResponsaveisInspecaoId.Equals(Guid.Empty))
                return false;
            else
                return true;
        }

		/// <summary>
		/// Métodos e regras de validação de negócio customizadas
		/// </summary>
		private void AddCustomRules()
		{
		}

        /// <summary>
        /// Métodos e regras de validação de negócio comuns
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Numero", "O campo 'Número Filme' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Numero", 20, "Número do filme excedeu 20 caracteres"));
            
            // Para a validação de data funcionar corretamente, é necessário adicionar uma propriedade temporária (que é a que devemos validar) como a seguir
            // A propriedade certa (DataEntrada) é atualizada pela propriedade criada (DataEntradaString) e a validação dela é chamada
            ValidationRules.AddRule(CommonRules.StringRequired, "DataEntradaString");
            // Changing DataEntrada reruns the rules on DataEntradaString, so both views of the
            // date are rechecked together.
            ValidationRules.AddDependantProperty("DataEntrada", "DataEntradaString", true);

            // Para a atualização correta da propriedade 'EstadoCodigo'
            ValidationRules.AddDependantProperty("Estado", "EstadoCodigo", true);
            ValidationRules.AddRule(CommonRules.StringRequired, "EstadoCodigo", "O campo 'Estado' é obrigatório");
            // The state code is one character; a code longer than that from
            // StatusControleListValue would break this rule.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("EstadoCodigo", 1));

            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Motivo", 255, "Motivo excedeu 255 caracteres"));
            // At least one pose is required here; no upper bound is set on this object, only on
            // the bulk-inclusion path.
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("NumeroPoses", 1, "Quantidade de poses tem de ser maior que 0"));

            // Campos que dependem da propriedade InformarMotivo
            ValidationRules.AddDependantProperty("Motivo", "InformarMotivo", true);
            // Both dependant properties point at InformarMotivo, so toggling the flag reruns the
            // reason and inspector rules.
            ValidationRules.AddDependantProperty("SIVPP_ResponsaveisInspecaoId", "InformarMotivo", true);
        }

        /// <summary>
        /// Método que preenche os grupos de validação de negócio
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

		#region Authorization Rules

		public static bool CanGetObject()
		{
			return ApplicationContext.User.IsInRole("ControleFilmeViewGroup");
		}

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("ControleFilmeAddGroup");
        }

        public static bool CanEditObject()
        {
            return ApplicationContext.User.IsInRole("ControleFilmeEditGroup");
        }

		public static bool CanDeleteObject()
		{
            return ApplicationContext.User.IsInRole("ControleFilmeDeleteGroup");
		}

        public static bool CanExecuteObject()
        {
            return ApplicationContext.User.IsInRole("ControleFilmeExecuteGroup");
        }
		#endregion

		#endregion
		#region Factory Methods

		/// <summary>
		/// Factory method. Creates a new <see cref="ControleFilme"/> object.
		/// </summary>
		/// <returns>A reference to the created <see cref="ControleFilme"/> object.</returns>
        public static ControleFilme New(Guid empresaId)
		{
            // Create runs locally (RunLocal) and only needs the company id; nothing is written
            // until Save.
            return DataPortal.Create<ControleFilme>(new CreateCriteria(empresaId));
		}

		/// <summary>
		/// Factory method. Loads a <see cref="ControleFilme"/> object, based on given parameters.
		/// </summary>
		/// <param name="id">The Id parameter of the ControleFilme to fetch.</param>
		/// <returns>A reference to the fetched <see cref="ControleFilme"/> object.</returns>
		public static ControleFilme Get(Guid id)
		{
		    return DataPortal.Fetch<ControleFilme>(new Criteria(id));
		}

		/// <summary>
		/// Factory method. Deletes a <see cref="ControleFilme"/> object, based on given parameters.
		/// </summary>
		/// <param name="id">The Id of the ControleFilme to delete.</param>
		public static void Delete(Guid id)
		{
            // Deletion loads the record first so the normal Save path performs the delete, raising
            // RowNotFoundException if the id is absent.
            ControleFilme obj = Get(id);
            obj.Delete();
            // ApplyEdit closes any open edit level before Save, which otherwise refuses to save
            // while an edit is pending.
            obj.ApplyEdit();
            obj.Save();
		}
        

		#endregion
		#region Constructor

		/// <summary>
		/// Creates a new <see cref="ControleFilme"/> object.
		/// </summary>
		/// <remarks>
		/// This constructor is protected, therefore forcing to instantiate this class with Factory Methods
		/// </remarks>
		protected ControleFilme()
		{
		}
        #endregion
        #region Data Access
        /// <summary>
        /// Called when creating a new business object, initializes any instance variables and
        /// defaults.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            _principal_EmpresasId = criteria.EmpresaId;
            ApplyEdit();
            // Rules are checked right after creation so a new object starts with its broken rules,
            // such as empty Numero, already listed.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Called when retrieiving the business object based on its Id property.
        /// </summary>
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
                    // Connection failures are wrapped so callers get one exception type that
                    // carries the connection.
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// Safely execute the select command in the specified connection Object.
        /// </summary>
        /// <param name="cn"></param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ControlesFilme_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    // Rules run after fields load so the broken-rules list reflects stored data;
                    // the stored row may still fail InformarMotivo rules since that flag is not
                    // read from the database and stays false.
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Safely fetch the object attributes.
        /// </summary>
        /// <param name="dr"></param>
        private void FetchObject(SafeDataReader dr)
        {
            // No row for the given id is reported as RowNotFoundException rather than an object
            // with default values.
            if (!dr.Read())
                throw new RowNotFoundException();

            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _numero = dr.GetString("Numero");
                // DateTimeKind.Local marks the stored date as local time; EmptyIsMin is kept from
                // the current field.
                _dataEntrada = dr.GetSmartDate("DataEntrada", _dataEntrada.EmptyIsMin, DateTimeKind.Local);
                _numeroPoses = dr.GetInt32("NumeroPoses");
                _estado = StatusControleListValue.GetEnum(dr.GetString("Estado"));
                // SafeDataReader returns Guid.Empty for a null column, which matches the "no
                // inspector" value used on save.
                _sIVPP_ResponsaveisInspecaoId = dr.GetGuid("SIVPP_ResponsaveisInspecaoId");
                _motivo = dr.GetString("Motivo");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Safely fetch any child attributes (meant to be overridden)
        /// </summary>
        /// <param name="dr"></param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Called when inserting the data source object using values
        /// from the business object.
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

                ExecuteInsert(cn);
                // Children are written on the same open connection after the parent row.
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Safely execute the insert command in the specified connection Object.
        /// </summary>
        /// <param name="cn"></param>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ControlesFilme_Add";
                AddInsertParameters(cm);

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
        /// Sefely adds parameters to insert command
        /// </summary>
        /// <param name="cm">cm - Insert Command</param>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@Numero", _numero);
            cm.Parameters.AddWithValue("@DataEntrada", _dataEntrada.DBValue);
            cm.Parameters.AddWithValue("@NumeroPoses", _numeroPoses);
            // The state is stored as its code from EstadoCodigo, not the enum number.
            cm.Parameters.AddWithValue("@Estado", EstadoCodigo);

            // Guid.Empty means no inspector and is sent as SQL NULL so the foreign key to
            // inspectors is not checked.
            if(_sIVPP_ResponsaveisInspecaoId != Guid.Empty)
                cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoId", _sIVPP_ResponsaveisInspecaoId);
            else
                cm.Parameters.Add("@SIVPP_ResponsaveisInspecaoId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
            
            cm.Parameters.AddWithValue("@Motivo", _motivo);            
        }

        /// <summary>
        /// Called when updating the data source object using values
        /// from the business object.
        /// </summary>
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

                // Update skips the command when nothing changed but still passes through
                // UpdateChildren.
                if (IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Safely execute the update command in the specified connection Object.
        /// </summary>
        /// <param name="cn"></param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ControlesFilme_Update";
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
        /// Sefely adds parameters to update command
        /// </summary>
        /// <param name="cm">cm - Update Command</param>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@Numero", _numero);
            cm.Parameters.AddWithValue("@DataEntrada", _dataEntrada.DBValue);
            cm.Parameters.AddWithValue("@NumeroPoses", _numeroPoses);
            cm.Parameters.AddWithValue("@Estado", EstadoCodigo);

            if (_sIVPP_ResponsaveisInspecaoId != Guid.Empty)
                cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoId", _sIVPP_ResponsaveisInspecaoId);
            else
                cm.Parameters.Add("@SIVPP_ResponsaveisInspecaoId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;

            cm.Parameters.AddWithValue("@Motivo", _motivo);            
        }

        /// <summary>
        /// Safely update any child attributes (meant to be overridden)
        /// </summary>
        /// <param name="cn"></param>
        private void UpdateChildren(SqlConnection cn)
        {
        }
        
        /// <summary>
        /// Called when deleting the data source object using values
        /// from the business object.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Self-delete reuses the criteria path with the current id.
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Called when deleting the data source object based on the
        /// Id property.
        /// </summary>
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

                ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Safely execute the delete command in the specified connection Object.
        /// </summary>
        /// <param name="cn"></param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ControlesFilme_Delete";
                
                // Parameters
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
        /// Save the object to the data repository, immediately performing the proper 
        /// SQL INSERT, UPDATE, or DELETE operation based on its current state.
        /// </summary>
        /// <returns>A reference to the non-editable business object that is a mirror of current,
        /// updated, database state.</returns>
        /// <remarks>
        /// You can override this method to add your own behaviors, such as handling well known exceptions
        /// raised by the data source operations.
        /// </remarks>
        public override ControleFilme Save()
        {
            return base.Save();
        }

        /// <summary>
        /// Verifica as restrições do banco de dados
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            // Fazer a verificação da restrição pelo índice somente, pois o SQL não está retornando
            // corretamente o nome da restrição
            if (ex.Message.Contains("IX_SIVPP_ControlesFilme_Numero"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_SIVPP_ControlesFilme_Numero));
            }

            if (ex.Message.Contains("FK_SIVPP_ControlesFilme_SIVPP_ResponsaveisInspecao"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_ControlesFilme_SIVPP_ResponsaveisInspecao_Cadastro));
            }

            if (ex.Message.Contains("FK_SIVPP_ControlesFilme_SIVPP_ResponsaveisInspecao"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_ControlesFilme_SIVPP_ResponsaveisInspecao_Cadastro));
            }

            // Error number 50000 is what SQL Server gives to RAISERROR with a message text, so
            // that text is passed on as a validation message.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }

            // Anything not recognised is rethrown; "throw ex" resets its stack trace to this
            // method.
            throw ex;
        }

        

        #endregion
        #region Métodos Especiais

        /// <summary>
        /// Returns true only if the last pose in the run was inserted; any database error throws
        /// instead of returning false.
        /// </summary>
        public static bool IncluirSequencia(string numeroFilme, int numeroPose, Guid empresaId, int ultimaPose)
        {
            return DataPortal.Execute<IncluirSequenciaCommand>(new IncluirSequenciaCommand(numeroFilme, numeroPose, empresaId, ultimaPose)).Retorno;
        }

        /// <summary>
        /// Programa a inclusão de uma sequência de negatives/positives disponíveis
        /// </summary>
        [Serializable]
        private class IncluirSequenciaCommand : CommandBase
        {
            /// <summary>
            /// numeroPose is the count of poses to add and ultimaPose the last pose already stored
            /// for this film.
            /// </summary>
            public IncluirSequenciaCommand(string numeroFilme, int numeroPose, Guid empresaId, int ultimaPose)
            {
                _numeroFilme = numeroFilme;
                _poses = numeroPose;
                _principal_EmpresasId = empresaId;
                _ultimaPose = ultimaPose;
            }

            private int _numeroSequencial;
            private string _numeroFilme;
            private int _poses;
            private Guid _principal_EmpresasId;
            private bool _retorno;
            private int _ultimaPose;

            public int NumeroSequencial
            {
                get { return _numeroSequencial; }
            }

            public string NumeroFilme
            {
                get { return _numeroFilme; }
            }

            public int Poses
            {
                get { return _poses; }
            }

            public Guid Principal_EmpresasId
            {
                get { return _principal_EmpresasId; }
            }

            public int UltimaPose
            {
                get { return _ultimaPose; }
            }

            public bool Retorno
            {
                get { return _retorno; }
            }

            private void AddInsertParametersComand(SqlCommand cm)
            {
                cm.Parameters.AddWithValue("@Id", Guid.NewGuid());
                cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
                cm.Parameters.AddWithValue("@Numero", _numeroFilme);
                cm.Parameters.AddWithValue("@DataEntrada", InternalDateTime.Now);
                // Each row's NumeroPoses holds its own pose number in the run, not a total.
                cm.Parameters.AddWithValue("@NumeroPoses", _numeroSequencial);
                // Bulk rows start as Disponivel with no inspector and an empty reason.
                cm.Parameters.AddWithValue("@Estado", StatusControleListValue.GetCodigo(StatusControleEnum.Disponivel));
                cm.Parameters.Add("@SIVPP_ResponsaveisInspecaoId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
                cm.Parameters.AddWithValue("@Motivo", string.Empty);            
            }

            protected override void DataPortal_Execute()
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

                    // Poses run from ultimaPose+1 to ultimaPose+poses; e.g. ultimaPose 10 and
                    // poses 5 gives 11 to 15. Zero poses inserts nothing and leaves Retorno false.
                    for (int i = _ultimaPose + 1; i <= _poses + _ultimaPose; i++)
                    {
                        using (var cm = cn.CreateCommand())
                        {
                            // The current pose number is stored in a field because the parameter
                            // builder reads it from there.
                            _numeroSequencial = i;
                            cm.CommandType = CommandType.StoredProcedure;
                            cm.CommandText = "SIVPP_ControlesFilme_Add";
                            AddInsertParametersComand(cm);

                            // Each pose is its own command with no transaction, so a failure
                            // leaves the earlier poses of the run already stored.
                            try
                            {
                                cm.ExecuteScalar();
                                _retorno = true;
                            }
                            catch (SqlException ex)
                            {
                                _retorno = false;
                                // CheckDataBaseRules always throws, so the break and the false
                                // result are not reached by callers.
                                CheckDataBaseRules(ex);
                                break;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Verifica as restrições do banco de dados
            /// </summary>
            private void CheckDataBaseRules(SqlException ex)
            {
                // Fazer a verificação da restrição pelo índice somente, pois o SQL não está retornando
                // corretamente o nome da restrição
                if (ex.Message.Contains("IX_SIVPP_ControlesFilme_Numero"))
                {
                    throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_SIVPP_ControlesFilme_Numero));
                }

                if (ex.Message.Contains("FK_SIVPP_ControlesFilme_SIVPP_ResponsaveisInspecao"))
                {
                    throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_ControlesFilme_SIVPP_ResponsaveisInspecao_Cadastro));
                }

                if (ex.Message.Contains("FK_SIVPP_ControlesFilme_SIVPP_ResponsaveisInspecao"))
                {
                    throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_ControlesFilme_SIVPP_ResponsaveisInspecao_Cadastro));
                }

                if (ex.Number == 50000)
                {
                    throw new DatabaseValidationException(ex.Message);
                }

                throw ex;
            }
            
        }
        #endregion

        #region Critérios

        /// <summary>
        /// Create Factory Method criteria.
        /// </summary>
        [Serializable]
        protected class CreateCriteria
        {
            /// <summary>
            /// Carries the company the new record belongs to into DataPortal_Create.
            /// </summary>
            public Guid EmpresaId;

            public CreateCriteria(Guid empresaId)
            {
                EmpresaId = empresaId;
            }
        }

        /// <summary>
        /// Factory Method criteria.
        /// </summary>
		[Serializable]
		protected class Criteria
		{
			/// <summary>
			/// Identifies the record for fetch and delete.
			/// </summary>
			public Guid Id;

			public Criteria(Guid id)
			{
				Id = id;
			}
		}
        #endregion
	}
}
