/*
 * Defines the CIPP control record as a CSLA business object: its fields, validation rules, role
 * checks, and data-portal methods that load and save it through the SIVPP_ControlesCIPP_Get, _Add,
 * _Update and _Delete stored procedures. Callers go through the static factories New, Get, Delete
 * and IncluirSequencia, and DataPortal dispatches to the matching DataPortal_* method. Insert and
 * update each open a connection, run one procedure, then call UpdateChildren on the same
 * connection. Constraint violations reported by SQL Server are turned into
 * DatabaseValidationException by matching constraint names in the message. A nested command
 * inserts a whole range of numbers in one connection, calling the add procedure once per number.
 */
using System;
using System.ComponentModel;
using Csla;
using OtimizaCsla;
using Csla.Data;
using System.Data.SqlClient;
using Otimiza;
using PrincipalLibrary.Historicos;
using SIVPP_Mensagens.ResourcesFile;

namespace SIVPP.Library.Controle.ControleCIPP
{
    
    #region Classe

    /// <summary>
    /// Serializable so DataPortal can move the object between client and server; the protected
    /// constructor makes the static factories the only way to obtain an instance.
    /// </summary>
    [Serializable()]
    public class ControleCIPP : HistoricoBusinessBase<ControleCIPP>
    {
    
        #region Atributos

        /// <summary>
        /// Generated on construction, so a new record already has its key before the first insert;
        /// FetchObject overwrites it with the stored value.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private Guid _principal_EmpresasId = Guid.Empty;
        private string _numero = string.Empty;
        /// <summary>
        /// Defaults to the current time from InternalDateTime, so a new record starts with today's
        /// entry date and passes the required-date rule.
        /// </summary>
        private SmartDate _dataEntrada = new SmartDate(InternalDateTime.Now);
        /// <summary>
        /// Starts at 0, which fails the minimum-value rule of 1 until a number is assigned.
        /// </summary>
        private int _numeroSequencial;
        /// <summary>
        /// Starts at the enum's default member; the database stores it as the one-character code
        /// from StatusControleListValue.
        /// </summary>
        private StatusControleEnum _estado; 
        private string _motivo = string.Empty;
        private Guid _sIVPP_ResponsaveisInspecaoId = Guid.Empty;

        #endregion

        #region Propriedades
        
        #region Código de Controle

        
    [DataObjectField(true, false)]
        [NotNotifyPropertyChange]
        public Guid Id
        {
            get { return _id; }
        }

        #endregion

        #region Empresa
        
    [NotNotifyPropertyChange]
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        #endregion

        #region Número

        
    /// <summary>
    /// Holds the formatted number as text, left-padded with zeros to at least six characters on
    /// every set.
    /// </summary>
    public string Numero
        {
            get
            {
                return _numero;
            }

            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                // The comparison uses the unpadded input, so setting "12" when "000012" is stored
                // still counts as a change and raises PropertyHasChanged again.
                if (!_numero.Equals(value))
                {
                    // Values longer than six characters are kept whole; PadLeft never truncates.
                    _numero = value.ToString().PadLeft(6,'0');
                    PropertyHasChanged("Numero");
                }
            }
        }

        #endregion

        #region Número sequencial

        /// <summary>
        /// Setting this also rewrites Numero, so the two stay in step when changed through this
        /// property; FetchObject loads both fields directly and keeps whatever the database
        /// returned.
        /// </summary>
        public int NumeroSequencial
        {
            get { return _numeroSequencial; }
            set
            {
                if (!_numeroSequencial.Equals(value))
                {
                    _numeroSequencial = value;
                    // Example: 42 becomes "000042", and the Numero setter raises its own change
                    // notification before this property's one.
                    Numero = value.ToString().PadLeft(6,'0');
                    PropertyHasChanged("NumeroSequencial");

                }
            }
        }
        #endregion

        #region DataEntrada
        
    public DateTime DataEntrada
        {
            get
            {
                return _dataEntrada.Date;
            }

            set
            {
                if (!_dataEntrada.Date.Equals(value))
                {
                    _dataEntrada = new SmartDate(value);
                    PropertyHasChanged("DataEntrada");
                }
            }
        }

        #region DataEntradaString
        
    /// <summary>
    /// Text view of the same SmartDate as DataEntrada; both names are linked by a
    /// dependant-property rule so editing either re-runs the other's rules.
    /// </summary>
    public string DataEntradaString
        {
            get
            {
                return _dataEntrada.Text;
            }

            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                if (!_dataEntrada.Equals(value))
                {
                    // Assigns through SmartDate's Text, so an empty string gives an empty date
                    // rather than an exception, and the required rule on this property then
                    // reports it.
                    _dataEntrada.Text = value;
                    PropertyHasChanged("DataEntradaString");
                }
            }
        }

        #endregion

        #endregion

        #region Estado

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

        #region EstadoCodigo
        
    /// <summary>
    /// Exposes the state as its stored code; the setter converts the code back to the enum, so
    /// Estado and EstadoCodigo always share the single _estado field.
    /// </summary>
    public string EstadoCodigo
        {
            get
            {
                return StatusControleListValue.GetCodigo(_estado);
            }

            set
            {
                // GetEnum runs twice on the same value, once to compare and once to assign.
                if (!_estado.Equals(StatusControleListValue.GetEnum(value)))
                {
                    _estado = StatusControleListValue.GetEnum(value);
                    PropertyHasChanged("EstadoCodigo");
                }
            }
        }

        #endregion

        #region EstadoValor

        /// <summary>
        /// Read-only display text for the current state, derived from the same field as the code.
        /// </summary>
        public string EstadoValor
        {
            get
            {
                return StatusControleListValue.GetValor(_estado);
            }
        }
        #endregion
        #endregion

        #region Motivo
        
    public string Motivo
        {
            get
            {
                return _motivo;
            }

            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                // Trimmed before comparing, so surrounding spaces alone never mark the object
                // dirty, and the 255-character rule applies to the trimmed text.
                value = value.Trim();

                if (!_motivo.Equals(value))
                {
                    _motivo = value;
                    PropertyHasChanged("Motivo");
                }
            }
        }

        #endregion

        #region SIVPP_ResponsaveisInspecaoId
        
    [NotNotifyPropertyChange]
        public Guid SIVPP_ResponsaveisInspecaoId
        {
            get
            {
                return _sIVPP_ResponsaveisInspecaoId;
            }

            // Guid.Empty means no inspector; the insert and update parameter methods send that as
            // a database NULL.
            set
            {
                if (!_sIVPP_ResponsaveisInspecaoId.Equals(value))
                {
                    _sIVPP_ResponsaveisInspecaoId = value;
                    PropertyHasChanged("SIVPP_ResponsaveisInspecaoId");
                }
            }
        }

        #endregion

        #endregion

        #region Métodos auxiliares

        /// <summary>
        /// CSLA uses this value for equality and identity of the business object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Validação

        #region Métodos Auxiliares

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // Rejects 0 and negatives, so a freshly created record is invalid until
            // NumeroSequencial is set to 1 or more.
            ValidationRules.AddRule(Csla.Validation.CommonRules.IntegerMinValue,
                new Csla.Validation.CommonRules.IntegerMinValueRuleArgs("NumeroSequencial", 1, "Informe o número para cadastro de CIPP"));
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "DataEntradaString");
            // The true flag makes the dependency run both ways, so a change to either date
            // property re-checks the rules of both.
            ValidationRules.AddDependantProperty("DataEntrada", "DataEntradaString", true);
            ValidationRules.AddDependantProperty("Estado", "EstadoCodigo", true);
            // Because EstadoCodigo is derived from the enum, this rule fails only when GetCodigo
            // returns an empty code for the current state.
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "EstadoCodigo", "O campo 'Estado' é obrigatório");
            // The state code stored in the database is at most one character.
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength,
                new Csla.Validation.CommonRules.MaxLengthRuleArgs("EstadoCodigo", 1));
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength,
                new Csla.Validation.CommonRules.MaxLengthRuleArgs("Motivo", 255));
        }

        #endregion

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Autorização

        /// <summary>
        /// Each Can* method checks one fixed role name against the current CSLA principal; none of
        /// them is called by the shown data-access code.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ControleCIPPViewGroup");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ControleCIPPAddGroup");
        }

        public static bool CanEditObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ControleCIPPEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ControleCIPPDeleteGroup");
        }

        public static bool CanExecuteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ControleCIPPExecuteGroup");
        }

        #endregion

        #region Construtores

        protected ControleCIPP() { /* Force use of Factory Methods */ }

        #endregion

        #region Métodos de Fábrica

        /// <summary>
        /// RunLocal on DataPortal_Create means this is built on the caller's side without a trip to
        /// the server.
        /// </summary>
        public static ControleCIPP New(Guid empresaId)
        {
            return DataPortal.Create<ControleCIPP>(new CreateCriteria(empresaId));
        }

        public static ControleCIPP Get(Guid id)
        {
                return DataPortal.Fetch<ControleCIPP>(new Criteria(id));
        }

        /// <summary>
        /// Loads the record first so CSLA has a fetched, non-new object, marks it deleted, commits
        /// pending edits, then Save routes to DataPortal_DeleteSelf.
        /// </summary>
        public static void Delete(Guid id)
        {
            ControleCIPP obj = ControleCIPP.Get(id);
            obj.Delete();
            obj.ApplyEdit();
            obj.Save();
        }
        #endregion

        #region Métodos de Criação

        #region CreateCriteria

        [Serializable()]
        protected class CreateCriteria
        {
            public Guid EmpresaId;
            

            public CreateCriteria(Guid empresaId)
            {
                EmpresaId = empresaId;
                
            }
        }
        #endregion
        
    /// <summary>
    /// Runs on the client side of the data portal; nothing here touches the database.
    /// </summary>
    [RunLocal()]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            _principal_EmpresasId = criteria.EmpresaId;
            
            // Commits the initial field values as the current edit level before the object is
            // handed to the caller.
            ApplyEdit();

            // Runs all rules at once so a new object reports its broken rules immediately, such as
            // the NumeroSequencial minimum.
            ValidationRules.CheckRules();
        }

        #endregion

        #region Métodos de Acesso a Dados

        #region Fetch (Recuperar)
        
        #region Criteria
        [Serializable()]
        protected class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }
        }
        #endregion

        /// <summary>
        /// Invoked by DataPortal.Fetch with the Criteria built in Get; the connection is disposed
        /// when the using block ends, after the reader is done.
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
                    // Wraps any open failure so callers get a connection-specific exception with
                    // the connection attached.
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
                cm.CommandText = "SIVPP_ControlesCIPP_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                

                // SafeDataReader turns database NULLs into default values, so a NULL inspector
                // column is read as Guid.Empty rather than failing.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    
                    // Fields are loaded directly, bypassing the setters, so rules must be checked
                    // explicitly for the broken-rules list to match the loaded data.
                    ValidationRules.CheckRules();

                    FetchChildren(dr);
                }
            }
        }


        /// <summary>
        /// Reads only the first row; a missing row becomes RowNotFoundException, and any column or
        /// conversion error becomes DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            if (!dr.Read())
            {
                throw new RowNotFoundException();
            }


            try
            {
                    _id = dr.GetGuid("Id");
                    _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                    _numero = dr.GetString("Numero");
                    _numeroSequencial = dr.GetInt32("NumeroSequencial");
                    // The stored date is read as local time, and an empty value keeps the
                    // EmptyIsMin setting of the current default date.
                    _dataEntrada = dr.GetSmartDate("DataEntrada", _dataEntrada.EmptyIsMin, DateTimeKind.Local);
                     _estado = StatusControleListValue.GetEnum(dr.GetString("Estado"));
                    _motivo = dr.GetString("Motivo");
                    _sIVPP_ResponsaveisInspecaoId = dr.GetGuid("SIVPP_ResponsaveisInspecaoId");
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

        #region Insert (Criar)

        /// <summary>
        /// Called by Save for a new object; the insert and the empty UpdateChildren hook share one
        /// open connection.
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ControlesCIPP_Add";
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so any SQL error from the procedure still
                    // ends the save, just with a mapped exception type where possible.
                    CheckDataBaseRules(ex);
                }
            }
        }


        /// <summary>
        /// Sends every persisted field, including the client-generated Id, so the procedure does
        /// not create the key itself.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@Numero", _numero);
            cm.Parameters.AddWithValue("@NumeroSequencial", _numeroSequencial);
            // DBValue gives DBNull for an empty SmartDate, so a blank date is stored as NULL.
            cm.Parameters.AddWithValue("@DataEntrada", _dataEntrada.DBValue);
            // The state goes to the database as its code text, not the enum's integer value.
            cm.Parameters.AddWithValue("@Estado", EstadoCodigo);
            cm.Parameters.AddWithValue("@Motivo", _motivo);
            if (_sIVPP_ResponsaveisInspecaoId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoId", _sIVPP_ResponsaveisInspecaoId);
            }
            else
            {
                // Declared with an explicit UniqueIdentifier type because AddWithValue cannot
                // infer a SQL type from DBNull; Guid.Empty is therefore never written as a real
                // key.
                cm.Parameters.Add("@SIVPP_ResponsaveisInspecaoId", System.Data.SqlDbType.UniqueIdentifier, -1).Value = System.DBNull.Value;
            }
        }
        #endregion

        #region Update (Atualizar)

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

                // A clean object skips the update procedure but still reaches UpdateChildren.
                if (IsDirty)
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ControlesCIPP_Update";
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
            cm.Parameters.AddWithValue("@Numero", _numero);
            cm.Parameters.AddWithValue("@NumeroSequencial", _numeroSequencial);
            cm.Parameters.AddWithValue("@DataEntrada", _dataEntrada.DBValue);
            cm.Parameters.AddWithValue("@Estado", EstadoCodigo);
            cm.Parameters.AddWithValue("@Motivo", _motivo);
            if (_sIVPP_ResponsaveisInspecaoId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoId", _sIVPP_ResponsaveisInspecaoId);
            }
            else
            {
                cm.Parameters.Add("@SIVPP_ResponsaveisInspecaoId", System.Data.SqlDbType.UniqueIdentifier, -1).Value = System.DBNull.Value;
            }
        }
		
        private void UpdateChildren(SqlConnection cn)
        {
        }
		
        #endregion

        #region Self Deletion
        
    /// <summary>
    /// Reached through Save when the object was marked deleted; it reuses the criteria-based delete
    /// with this record's own Id.
    /// </summary>
    protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        #endregion

        #region Delete (Excluir)

        /// <summary>
        /// Private, so it is only reached from DataPortal_DeleteSelf, as the static Delete goes
        /// through Get and Save.
        /// </summary>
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ControlesCIPP_Delete";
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

        #region Save (Salvar)

        /// <summary>
        /// Returns the object DataPortal hands back, which may be a new instance; callers must use
        /// the returned reference.
        /// </summary>
        public override ControleCIPP Save()
        {
            return base.Save();
        }

        #endregion

        #region CheckDataBaseRules

        /// <summary>
        /// Maps known constraint names found in the SQL error text to DatabaseValidationException
        /// with localized messages; anything unmatched is rethrown, so this method never returns
        /// normally.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {

            if (ex.Message.Contains("IX_SIVPP_ControlesCIPP_Numero"))
            {
                // The duplicate-number message is formatted with the number being saved, for
                // example "000042".
                throw new DatabaseValidationException(
                  string.Format(MensagemRestricao.IX_SIVPP_ControlesCIPP_Numero,
                  _numero));
            }

            else if (ex.Message.Contains("FK_SIVPP_ControlesCIPP_SIVPP_ResponsaveisInspecao"))
            {
                throw new DatabaseValidationException(
                  string.Format(MensagemRestricao.FK_SIVPP_ControlesCIPP_SIVPP_ResponsaveisInspecao_Cadastro
                  ));
            }
            else if (ex.Message.Contains("FK_SIVPP_ControlesCIPP_Principal_UnidadesOrganizacionais"))
            {
                // A violation of the organizational-units foreign key is reported with the
                // company-registration message.
                throw new DatabaseValidationException(
                  string.Format(MensagemRestricao.FK_SIVPP_ControlesCIPP_Principal_Empresas_Cadastro
                  ));
            }
            else if (ex.Number == 50000)/*raiserror*/
            {
                // Error number 50000 is what SQL Server gives messages raised with RAISERROR and a
                // text, so the procedure's own text is passed through unchanged.
                throw new DatabaseValidationException(ex.Message);
            }

            throw ex;
        }
        #endregion

        #endregion

        #region Commands

        #region IncluirSequencia
        /// <summary>
        /// Server-side command that adds one record per number in a range; the counters below are
        /// advanced during execution, and the instance returned by DataPortal carries the final
        /// Retorno.
        /// </summary>
        [Serializable()]
        private class IncluirSequenciaCommand : CommandBase
        {
            #region Atributos
            private int _numeroSequencial;
            private int _cippInicial;
            public int _cippFinal;
            private Guid _principal_EmpresasId;
            /// <summary>
            /// Set true after each successful insert; it stays false if the range is empty, since
            /// the loop body never runs.
            /// </summary>
            private bool _retorno;
            private string _prefixo;
            public int _quantCaracter;
            #endregion

            #region Propriedades
            public int NumeroSequencial
            {
                get { return _numeroSequencial; }
            }

            public int CippInicial
            {
                get { return _cippInicial; }
            }

            public int CippFinal
            {
                get { return _cippFinal; }
            }

            public Guid Principal_EmpresasId
            {
                get { return _principal_EmpresasId; }
            }

            public bool Retorno
            {
                get { return _retorno; }
            }

            public string Prefixo
            {
                get { return _prefixo; }
            }

            /// <summary>
            /// Prefix plus the current number padded to six digits, for example "AB" and 15 give
            /// "AB000015".
            /// </summary>
            private string NumeroCompleto
            {
                get { return _prefixo + _cippInicial.ToString().PadLeft(6,'0'); }
            }
            #endregion

            #region Construtor
            public IncluirSequenciaCommand(int cippInicial, int cippFinal, Guid empresaId, string prefixo, int sequencia, int quantCaracter)
            {
                _cippInicial = cippInicial;
                _cippFinal = cippFinal;
                _principal_EmpresasId = empresaId;
                _prefixo = prefixo;
                _numeroSequencial = sequencia;
                _quantCaracter = quantCaracter;
            }
            #endregion

            #region Métodos do servidor
            /// <summary>
            /// Builds parameters for the row numbered by the current _cippInicial and
            /// _numeroSequencial, so it must be called after both are positioned for that row.
            /// </summary>
            private void AddInsertParametersComand(SqlCommand cm)
            {
                // Each row gets its own new key, unlike the business object, whose key is created
                // with the instance.
                cm.Parameters.AddWithValue("@Id", Guid.NewGuid());
                cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
                // Above six characters the number is padded so prefix plus digits reach the
                // requested total; example: prefix "AB", length 9 and number 15 give "AB0000015".
                // At six or fewer, six-digit padding is used.
                if (_quantCaracter > 6)
                {
                    cm.Parameters.AddWithValue("@Numero", _prefixo + _cippInicial.ToString().PadLeft(_quantCaracter - _prefixo.Length,'0'));
                }
                else
                {
                    cm.Parameters.AddWithValue("@Numero", NumeroCompleto);
                }
                cm.Parameters.AddWithValue("@NumeroSequencial", _numeroSequencial);
                // Every row in the range gets the time of insertion, the available state, an empty
                // reason and no inspector.
                cm.Parameters.AddWithValue("@DataEntrada", InternalDateTime.Now);
                cm.Parameters.AddWithValue("@Estado", StatusControleListValue.GetCodigo(StatusControleEnum.Disponivel));
                cm.Parameters.AddWithValue("@Motivo", string.Empty);
                cm.Parameters.Add("@SIVPP_ResponsaveisInspecaoId", System.Data.SqlDbType.UniqueIdentifier, -1).Value = System.DBNull.Value;
                
            }

            /// <summary>
            /// Runs on the server side of the data portal and uses one connection for the whole
            /// range.
            /// </summary>
            protected override void DataPortal_Execute()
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

                    // Inclusive range: 100 to 105 adds six rows; i only counts iterations, while
                    // _cippInicial supplies the number written.
                    for (int i = _cippInicial; i <= _cippFinal; i++)
                    {
                        using (SqlCommand cm = cn.CreateCommand())
                        {
                            // Incremented before the insert, so the first row gets the passed
                            // sequence plus one; example: sequence 41 gives rows 42, 43 and so on.
                            _numeroSequencial++;
                            cm.CommandType = System.Data.CommandType.StoredProcedure;
                            cm.CommandText = "SIVPP_ControlesCIPP_Add";
                            AddInsertParametersComand(cm);

                            try
                            {
                                // ExecuteScalar is used but its result is ignored; only success or
                                // an exception matters here.
                                cm.ExecuteScalar();
                                _retorno = true;
                                // Advances only after a successful insert, so the next row uses
                                // the next number and any error message shows the number that
                                // failed.
                                _cippInicial++;
                            }catch (SqlException ex)
                            {
                                _retorno = false;
                                // Always throws, so the first failure stops the loop with Retorno
                                // false, and the rows already added remain.
                                this.CheckDataBaseRules(ex);
                            }
                        }

                    }
                }
            }
            #endregion

            #region Métodos Auxiliares
            /// <summary>
            /// Same mapping as the outer class, but the duplicate message uses the current
            /// NumeroCompleto instead of a record field.
            /// </summary>
            private void CheckDataBaseRules(SqlException ex)
           {

               if (ex.Message.Contains("IX_SIVPP_ControlesCIPP_Numero"))
               {
                   throw new DatabaseValidationException(
                     string.Format(MensagemRestricao.IX_SIVPP_ControlesCIPP_Numero,
                     NumeroCompleto));
               }

               else if (ex.Message.Contains("FK_SIVPP_ControlesCIPP_SIVPP_ResponsaveisInspecao"))
               {
                   throw new DatabaseValidationException(
                     string.Format(MensagemRestricao.FK_SIVPP_ControlesCIPP_SIVPP_ResponsaveisInspecao_Cadastro
                     ));
               }
               else if (ex.Message.Contains("FK_SIVPP_ControlesCIPP_Principal_UnidadesOrganizacionais"))
               {
                   throw new DatabaseValidationException(
                     string.Format(MensagemRestricao.FK_SIVPP_ControlesCIPP_Principal_Empresas_Cadastro
                     ));
               }
               else if (ex.Number == 50000)/*raiserror*/
               {
                   throw new DatabaseValidationException(ex.Message);
               }

               throw ex;
           }
            #endregion
            #region Metodo para uso externo

        }

        /// <summary>
        /// Entry point for range insertion; returns true when at least the last row of the range
        /// was added, since any failure throws instead of returning.
        /// </summary>
        public static bool IncluirSequencia(int cippInicial, int cippFinal, Guid empresaId, string prefixo, int sequencia, int quantCaracter)
        {
            IncluirSequenciaCommand command = new IncluirSequenciaCommand(cippInicial, cippFinal, empresaId, prefixo, sequencia, quantCaracter);
            // DataPortal.Execute may return a different instance from the one passed in, so
            // Retorno is read from the returned command.
            command = DataPortal.Execute<IncluirSequenciaCommand>(command);
            return command.Retorno;
        } 

        #endregion

        #endregion
    #endregion
    }

    #endregion
}
