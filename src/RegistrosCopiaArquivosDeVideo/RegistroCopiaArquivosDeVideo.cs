using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;

using Otimiza;
using OtimizaCoreSF;

namespace SIVPP.Library.RegistrosCopiaArquivosDeVideo
{
    /// <summary>
    /// RegistroCopiaArquivosDeVideo:Classe de negócios de Registros de copia de arquivos de vídeo.
    /// </summary>
    [Serializable()]
    public class RegistroCopiaArquivosDeVideo : BusinessBase<RegistroCopiaArquivosDeVideo>
    {
        #region Business Properties and Methods

        //declare members
        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Every new object starts with the current time from InternalDateTime, so the three dates
        /// are never empty unless a caller clears them.
        /// </summary>
        private SmartDate _registroDataHora = new SmartDate(InternalDateTime.Now);
        private Guid _usuarioId = Guid.Empty;
        private Guid _empresaId = Guid.Empty;
        private string _nomeComputador = string.Empty;
        private SmartDate _dataInicialUltimaCopia = new SmartDate(InternalDateTime.Now);
        private SmartDate _dataFinalUltimaCopia = new SmartDate(InternalDateTime.Now);
        private bool _todosArquivosCopiados = false;
        private bool _copiarApenasVideosVinculados = false;
        private string _horaInicial = string.Empty;
        private string _horaFinal = string.Empty;
        private string _tempoGasto = string.Empty;

        /// <summary>
        /// Propriedade Id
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
        /// Propriedade RegistroDataHora.
        /// </summary>
        /// <value>Uma variável do tipo DateTime</value>
        public DateTime RegistroDataHora
        {
            get
            {
                return _registroDataHora.Date; 
            }
            set 
            {
                // A new SmartDate is only built when the date actually differs, so assigning the
                // same value leaves the object clean.
                if (!_registroDataHora.Date.Equals(value))
                {
                    _registroDataHora = new SmartDate(value);
                    PropertyHasChanged("RegistroDataHora");
                }
            }
        }

        /// <summary>
        /// Propriedade RegistroDataHora em formato texto.
        /// </summary>
        /// <value>Uma variável do tipo String</value>
        public string RegistroDataHoraString
        {
            get 
            {
                return _registroDataHora.Text; 
            }
            set
            {
                // Null is turned into an empty string so that the comparison and the parse below
                // always receive a string.
                if (value == null)
                    value = string.Empty;

                // SmartDate compares against the text here, so setting the same text again does
                // not raise a property change.
                if (!_registroDataHora.Equals(value))
                {
                    // Setting Text parses the string into the date. An empty string makes the date
                    // empty, which the StringRequired rule then reports as broken.
                    _registroDataHora.Text = value;
                    PropertyHasChanged("RegistroDataHoraString");
                }
            }
        }

        /// <summary>
        /// Propriedade UsuarioId.
        /// </summary>
        /// <value>Uma variável do tipo Guid</value>
        public Guid UsuarioId
        {
            get
            {
                return _usuarioId; 
            }
            set
            {
                if (!_usuarioId.Equals(value))
                {
                    _usuarioId = value;
                    PropertyHasChanged("UsuarioId");
                }
            }
        }

        /// <summary>
        /// Propriedade EmpresaId.
        /// </summary>
        /// <value>Uma variável do tipo Guid</value>
        public Guid EmpresaId
        {
            get
            {
                return _empresaId; 
            }
            set
            {
                if (!_empresaId.Equals(value))
                {
                    _empresaId = value;
                    PropertyHasChanged("EmpresaId");
                }
            }
        }

        /// <summary>
        /// Propriedade NomeComputador.
        /// </summary>
        /// <value>Uma variável do tipo String</value>
        public string NomeComputador
        {
            get 
            {
                return _nomeComputador; 
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                // Trimming before the comparison means a value that differs only in surrounding
                // spaces does not mark the object dirty.
                value = value.Trim();

                if (!_nomeComputador.Equals(value))
                {
                    _nomeComputador = value;
                    PropertyHasChanged("NomeComputador");
                }
            }
        }

        /// <summary>
        /// Propriedade DataInicialUltimaCopia.
        /// </summary>
        /// <value>Uma variável do tipo DateTime</value>
        public DateTime DataInicialUltimaCopia
        {
            get
            {
                return _dataInicialUltimaCopia.Date; 
            }
            set 
            {
                if (!_dataInicialUltimaCopia.Date.Equals(value))
                {
                    _dataInicialUltimaCopia = new SmartDate(value);
                    PropertyHasChanged("DataInicialUltimaCopia");
                }
            }
        }

        /// <summary>
        /// Propriedade DataInicialUltimaCopia em formato texto.
        /// </summary>
        /// <value>Uma variável do tipo String</value>
        public string DataInicialUltimaCopiaString
        {
            get 
            {
                return _dataInicialUltimaCopia.Text; 
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                // Compared as text, so re-entering the same date string does not mark the object
                // dirty.
                if (!_dataInicialUltimaCopia.Equals(value))
                {
                    _dataInicialUltimaCopia.Text = value;
                    PropertyHasChanged("DataInicialUltimaCopiaString");
                }
            }
        }

        /// <summary>
        /// Propriedade DataFinalUltimaCopia.
        /// </summary>
        /// <value>Uma variável do tipo DateTime</value>
        public DateTime DataFinalUltimaCopia
        {
            get
            {
                return _dataFinalUltimaCopia.Date; 
            }
            set 
            {
                if (!_dataFinalUltimaCopia.Date.Equals(value))
                {
                    _dataFinalUltimaCopia = new SmartDate(value);
                    PropertyHasChanged("DataFinalUltimaCopia");
                }
            }
        }

        /// <summary>
        /// Propriedade DataFinalUltimaCopia em formato texto.
        /// </summary>
        /// <value>Uma variável do tipo String</value>
        public string DataFinalUltimaCopiaString
        {
            get 
            {
                return _dataFinalUltimaCopia.Text; 
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                // Compared as text, so re-entering the same date string does not mark the object
                // dirty.
                if (!_dataFinalUltimaCopia.Equals(value))
                {
                    _dataFinalUltimaCopia.Text = value;
                    PropertyHasChanged("DataFinalUltimaCopiaString");
                }
            }
        }

        /// <summary>
        /// Propriedade TodosArquivosCopiados.
        /// </summary>
        /// <value>Uma variável do tipo bool</value>
        public bool TodosArquivosCopiados
        {
            get
            {
                return _todosArquivosCopiados; 
            }
            set
            {
                if (!_todosArquivosCopiados.Equals(value))
                {
                    _todosArquivosCopiados = value;
                    PropertyHasChanged("TodosArquivosCopiados");
                }
            }
        }

        /// <summary>
        /// Propriedade CopiarApenasVideosVinculados.
        /// </summary>
        /// <value>Uma variável do tipo bool</value>
        public bool CopiarApenasVideosVinculados
        {
            get
            {
                return _copiarApenasVideosVinculados; 
            }
            set
            {
                if (!_copiarApenasVideosVinculados.Equals(value))
                {
                    _copiarApenasVideosVinculados = value;
                    PropertyHasChanged("CopiarApenasVideosVinculados");
                }
            }
        }

        /// <summary>
        /// Propriedade HoraInicial.
        /// </summary>
        /// <value>Uma variável do tipo String</value>
        public string HoraInicial
        {
            get 
            {
                return _horaInicial; 
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                // Trimmed before the length rule runs, so " 14:30 " is stored as "14:30" and
                // passes the five-character limit.
                value = value.Trim();

                if (!_horaInicial.Equals(value))
                {
                    _horaInicial = value;
                    PropertyHasChanged("HoraInicial");
                }
            }
        }

        /// <summary>
        /// Propriedade HoraFinal.
        /// </summary>
        /// <value>Uma variável do tipo String</value>
        public string HoraFinal
        {
            get 
            {
                return _horaFinal; 
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                // Trimmed before the length rule runs, so surrounding spaces do not count toward
                // the five-character limit.
                value = value.Trim();

                if (!_horaFinal.Equals(value))
                {
                    _horaFinal = value;
                    PropertyHasChanged("HoraFinal");
                }
            }
        }

        /// <summary>
        /// Propriedade TempoGasto.
        /// </summary>
        /// <value>Uma variável do tipo String</value>
        public string TempoGasto
        {
            get 
            {
                return _tempoGasto; 
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                // Trimmed before the length rule runs, so surrounding spaces do not count toward
                // the eight-character limit.
                value = value.Trim();

                if (!_tempoGasto.Equals(value))
                {
                    _tempoGasto = value;
                    PropertyHasChanged("TempoGasto");
                }
            }
        }

        /// <summary>
        /// Retorna a chave primária desta instância de objeto.
        /// </summary>
        /// <returns>Uma variável do tipo Guid</returns>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Acrescente regras de validação de objeto.
        /// </summary>
        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Chama o método base para acrescentar a verificação de regras comuns de validação de objeto.
        /// </summary>
        private void AddCommonRules()
        {
            // Verifica se um campo é requerido e se extrapola o tamanho máximo
            ValidationRules.AddRule(CommonRules.StringRequired, "RegistroDataHoraString");
            // Changing RegistroDataHora re-runs the StringRequired rule on RegistroDataHoraString,
            // since both properties share one SmartDate field and the rule is attached only to the
            // text form.
            ValidationRules.AddDependantProperty("RegistroDataHora", "RegistroDataHoraString", true);
            ValidationRules.AddRule(CommonRules.StringRequired, "NomeComputador");
            // 255 characters is the maximum accepted length for the computer name. The setter
            // trims first, so surrounding spaces do not count.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeComputador", 255));
            ValidationRules.AddRule(CommonRules.StringRequired, "DataInicialUltimaCopiaString");
            // The DateTime and text properties share one field, so this keeps the required-date
            // rule current when the DateTime form is set.
            ValidationRules.AddDependantProperty("DataInicialUltimaCopia", "DataInicialUltimaCopiaString", true);
            ValidationRules.AddRule(CommonRules.StringRequired, "DataFinalUltimaCopiaString");
            // Same pairing for the final date: the rule lives on the text property and is
            // re-checked when the DateTime property changes.
            ValidationRules.AddDependantProperty("DataFinalUltimaCopia", "DataFinalUltimaCopiaString", true);
            // Five characters allow a time written as hours and minutes, for example "14:30". An
            // empty string is accepted because no StringRequired rule is set here.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("HoraInicial", 5));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("HoraFinal", 5));
            // Eight characters allow a duration written as hours, minutes and seconds, for example
            // "01:25:40". It may also be empty.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TempoGasto", 8));
        }

        /// <summary>
        /// Adiciona regras de negócios.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// Retorna um valor indicando os papéis do usuário na execução do método.
        /// Get.
        /// </summary>
        /// <returns>TRUE se o usuário puder utilizar este método.</returns>
        public static bool CanGetObject()
        {
            // Role names follow the pattern class name plus operation, so they must match the
            // roles granted to the user.
            return Csla.ApplicationContext.User.IsInRole("RegistroCopiaArquivosDeVideoGet");
        }

        /// <summary>
        /// Retorna um valor indicando os papéis do usuário na execução do método.
        /// Add.
        /// </summary>
        /// <returns>TRUE se o usuário puder utilizar este método.</returns>
        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RegistroCopiaArquivosDeVideoAdd");
        }

        /// <summary>
        /// Retorna um valor indicando os papéis do usuário na execução do método.
        /// Update.
        /// </summary>
        /// <returns>TRUE se o usuário puder utilizar este método.</returns>
        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RegistroCopiaArquivosDeVideoUpdate");
        }

        /// <summary>
        /// Retorna um valor indicando os papéis do usuário na execução do método.
        /// Delete.
        /// </summary>
        /// <returns>TRUE se o usuário puder utilizar este método.</returns>
        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RegistroCopiaArquivosDeVideoDelete");
        }
        #endregion

        #region Construtor
        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="RegistroCopiaArquivosDeVideo"/>.
        /// </summary>
        protected RegistroCopiaArquivosDeVideo() 
        { 
            /* Força o uso de métodos Factory */
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory New
        /// Um novo objeto é criado e inicializado com valores padrão.
        /// </summary>
        public static RegistroCopiaArquivosDeVideo New()
        {
            // Creation goes through the data portal, so DataPortal_Create runs and the new object
            // starts with its rules already checked.
            return DataPortal.Create<RegistroCopiaArquivosDeVideo>();
        }

        /// <summary>
        /// Factory Get.
        /// Retorna uma RegistroCopiaArquivosDeVideo a partir do seu Id.
        /// </summary>
        /// <param name="id">O Id da RegistroCopiaArquivosDeVideo.</param>
        public static RegistroCopiaArquivosDeVideo Get(Guid id)
        {
            // The Criteria carries only the Id. It is passed to DataPortal_Fetch, which loads the
            // single row returned by the Get procedure.
            return DataPortal.Fetch<RegistroCopiaArquivosDeVideo>(new Criteria (id));
        }

        /// <summary>
        /// Factory Delete.
        /// Exclui objeto.
        /// </summary>
        /// <param name="id">Id do objeto a ser excluido.</param>
        public static void Delete(Guid id)
        {
            // Deletes by Id without loading the object first.
            DataPortal.Delete(new Criteria(id));
        }
        #endregion

        #region Data Access Portal

        #region Criteria

        /// <summary>
        /// Critério de busca pelo Id.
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
        #endregion

        #region Create Object

        /// <summary>
        /// Cria objeto a partir do portal de dados. 
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            // RunLocal keeps creation on the client. Rules are checked at once so that a new
            // object reports its broken rules, such as an empty computer name, before anything is
            // typed.
            ValidationRules.CheckRules();
        }
        #endregion

        #region Fetch

        /// <summary>
        /// Carrega objeto a partir do portal de dados. 
        /// </summary>
        /// <param name="criteria">Objeto critério.</param>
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
                    // Connection failures are wrapped so callers can tell them apart from errors
                    // raised by the stored procedure.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// Executa Fetch da conexão para stored procedure na base de dados. 
        /// </summary>
        /// <param name="cn">Conexão com a base de dados.</param>
        /// <param name="criteria">Critério do Fetch.</param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_RegistroCopiaArquivosDeVideo_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData returns false, the fields keep the defaults set at
                    // construction: a new Guid, the current time for the three dates, empty
                    // strings and false flags. The rules still run so that broken rules reflect
                    // those defaults.
                    if (!ReadData(dr))
                    {
                        // Rules are checked here because FetchObject, which also checks them, is
                        // skipped on this path.
                        ValidationRules.CheckRules();
                        return;
                    }
                    // FetchObject must run before FetchChildren because it positions nothing
                    // itself and expects the reader on the parent row.
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Método que carrega o objeto. 
        /// </summary>
        /// <param name="dr">SafeDataReader com os dados da base de dados.</param>
        private void FetchObject(SafeDataReader dr)
        {
            // Valores do objeto
            try
            {
                _id = dr.GetGuid("Id");
                // EmptyIsMin is taken from the field's current value so that a null column becomes
                // an empty SmartDate with the same empty convention the field already had.
                // DateTimeKind.Local marks the loaded value as local time.
                _registroDataHora = dr.GetSmartDate("RegistroDataHora", _registroDataHora.EmptyIsMin, DateTimeKind.Local);
                _usuarioId = dr.GetGuid("UsuarioId");
                _empresaId = dr.GetGuid("EmpresaId");
                _nomeComputador = dr.GetString("NomeComputador");
                _dataInicialUltimaCopia = dr.GetSmartDate("DataInicialUltimaCopia", _dataInicialUltimaCopia.EmptyIsMin, DateTimeKind.Local);
                _dataFinalUltimaCopia = dr.GetSmartDate("DataFinalUltimaCopia", _dataFinalUltimaCopia.EmptyIsMin, DateTimeKind.Local);
                _todosArquivosCopiados = dr.GetBoolean("TodosArquivosCopiados");
                _copiarApenasVideosVinculados = dr.GetBoolean("CopiarApenasVideosVinculados");
                _horaInicial = dr.GetString("HoraInicial");
                _horaFinal = dr.GetString("HoraFinal");
                _tempoGasto = dr.GetString("TempoGasto");
             
            }
            catch (Exception ex)
            {
                // Any read failure, such as a missing column or a type mismatch, is wrapped in
                // DataReaderException, so a partly loaded object is never returned.
                throw new DataReaderException(ex);
            }
            // Rules run after loading so that data stored before a rule existed, such as a
            // computer name over 255 characters, shows up as broken rules.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Método que carrega os objetos filhos do objeto. 
        /// </summary>
        /// <param name="dr">SafeDataReader com os dados da base de dados.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion

        #region Insert

        /// <summary>
        /// Persiste os dados na base de dados. 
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
                // The insert runs before UpdateChildren so that the parent row already exists when
                // child rows that refer to it are written.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Executa Insert da conexão para stored procedure na base de dados. 
        /// </summary>
        /// <param name="cn">Conexão com a base de dados.</param>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_RegistroCopiaArquivosDeVideo_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Failures from the insert procedure go through CheckDataBaseRules, which
                    // always throws, so a failed insert never returns normally and the object is
                    // not marked as saved.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Adiciona parâmetros para ExecuteInsert. 
        /// </summary>
        /// <param name="cm">SqlCommand utilizado para execução do Insert.</param>
        private void AddInsertParameters(SqlCommand cm)
        {
            // Adicionar parâmetros para execução do comando insert
            cm.Parameters.AddWithValue("@Id", _id);
            // DBValue sends DBNull when the SmartDate is empty, so a blank date string is stored
            // as NULL rather than as a minimum date.
            cm.Parameters.AddWithValue("@RegistroDataHora", _registroDataHora.DBValue);
            cm.Parameters.AddWithValue("@UsuarioId", _usuarioId);
            cm.Parameters.AddWithValue("@EmpresaId", _empresaId);
            cm.Parameters.AddWithValue("@NomeComputador", _nomeComputador);
            cm.Parameters.AddWithValue("@DataInicialUltimaCopia", _dataInicialUltimaCopia.DBValue);
            cm.Parameters.AddWithValue("@DataFinalUltimaCopia", _dataFinalUltimaCopia.DBValue);
            cm.Parameters.AddWithValue("@TodosArquivosCopiados", _todosArquivosCopiados);
            cm.Parameters.AddWithValue("@CopiarApenasVideosVinculados", _copiarApenasVideosVinculados);
            cm.Parameters.AddWithValue("@HoraInicial", _horaInicial);
            cm.Parameters.AddWithValue("@HoraFinal", _horaFinal);
            cm.Parameters.AddWithValue("@TempoGasto", _tempoGasto);
        }
        #endregion

        #region Update

        /// <summary>
        /// Persiste a atualização dos dados na base de dados. 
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
                // The update procedure runs only when the object is dirty. UpdateChildren still
                // runs so that child changes would be saved even when the parent itself is
                // unchanged.
                if (IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Executa Update da conexão para stored procedure na base de dados. 
        /// </summary>
        /// <param name="cn">Conexão com a base de dados.</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_RegistroCopiaArquivosDeVideo_Update";
                AddUpdateParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Same error mapping as the insert: a rule raised by the update procedure
                    // becomes a DatabaseValidationException, and anything else is rethrown.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Adiciona parâmetros para ExecuteUpdate. 
        /// </summary>
        /// <param name="cm">SqlCommand utilizado para execução do Update.</param>
        private void AddUpdateParameters(SqlCommand cm)
        {
            // Adicionar parâmetros para execução do comando update
            cm.Parameters.AddWithValue("@Id", _id);
            // The update sends every column, not just the changed ones, so the procedure
            // overwrites the whole row identified by @Id.
            cm.Parameters.AddWithValue("@RegistroDataHora", _registroDataHora.DBValue);
            cm.Parameters.AddWithValue("@UsuarioId", _usuarioId);
            cm.Parameters.AddWithValue("@EmpresaId", _empresaId);
            cm.Parameters.AddWithValue("@NomeComputador", _nomeComputador);
            cm.Parameters.AddWithValue("@DataInicialUltimaCopia", _dataInicialUltimaCopia.DBValue);
            cm.Parameters.AddWithValue("@DataFinalUltimaCopia", _dataFinalUltimaCopia.DBValue);
            cm.Parameters.AddWithValue("@TodosArquivosCopiados", _todosArquivosCopiados);
            cm.Parameters.AddWithValue("@CopiarApenasVideosVinculados", _copiarApenasVideosVinculados);
            cm.Parameters.AddWithValue("@HoraInicial", _horaInicial);
            cm.Parameters.AddWithValue("@HoraFinal", _horaFinal);
            cm.Parameters.AddWithValue("@TempoGasto", _tempoGasto);
        }

        /// <summary>
        /// Atualiza os objetos filhos na base de dados.
        /// </summary>
        /// <param name="cn">Conexão com a base de dados.</param>
        private void UpdateChildren(SqlConnection cn)
        {
        }
        #endregion

        #region DeleteSelf

        /// <summary>
        /// Exclui objeto a partir da instância de objeto atual. 
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Deletion goes by the current _id, which is the value loaded from the database for a
            // fetched object.
            DataPortal_Delete(new Criteria(_id));
        }
        #endregion

        #region Delete

        /// <summary>
        /// Exclui objeto a partir do portal de dados. 
        /// </summary>
        /// <param name="criteria">Objeto critério.</param>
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
        /// Executa Delete da conexão para stored procedure na base de dados. 
        /// </summary>
        /// <param name="cn">Conexão com a base de dados.</param>
        /// <param name="criteria">Critério do Delete.</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_RegistroCopiaArquivosDeVideo_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Same error mapping as the insert and update, so a rule that blocks deletion
                    // reaches the caller as a DatabaseValidationException.
                    CheckDataBaseRules(ex);
                }
            }
        }
        #endregion
        #endregion

        #region Métodos Auxiliares

        #region Get Child

        /// <summary>
        /// Retorna objeto filho a partir do SafeDataReader.. 
        /// </summary>
        /// <param name="dr">SafeDataReader com os dados da base de dados.</param>
        internal static RegistroCopiaArquivosDeVideo GetChild(SafeDataReader dr)
        {
            // The protected constructor is used directly here instead of the data portal, because
            // the caller already holds an open reader on the row.
            var obj = new RegistroCopiaArquivosDeVideo();
            obj.FetchObject(dr);
            // MarkOld flags the object as existing and clean, so a later save runs the update
            // procedure rather than the insert.
            obj.MarkOld();
            return obj;
        }
        #endregion

        #region Delete object

        /// <summary>
        /// Exclui objeto filho a partir do SqlConnection.. 
        /// </summary>
        /// <param name="cn">Conexão com a base de dados.</param>
        internal void DeleteChild(SqlConnection cn)
        {
            // A clean child is left untouched, and a new child has no row yet, so nothing is
            // deleted in either case.
            if (!IsDirty) return;
            if (IsNew) return;
            ExecuteDelete(cn, new Criteria(_id));
            // After the row is removed the object is marked new, so saving it again would insert
            // instead of update.
            MarkNew();
        }
        #endregion

        #region Save

        /// <summary>
        /// Salva os dados no portal de dados.
        /// </summary>
        public override RegistroCopiaArquivosDeVideo Save()
        {
            return base.Save();
        }
        #endregion

        #region CheckDataBaseRules

        /// <summary>
        /// Verifica se alguma regras foi violada e lança a mensagem apropriada.
        /// </summary>
        /// <param name="ex">Exceção de banco de dados.</param>
        private void CheckDataBaseRules(SqlException ex)
        {
            /*A regras implementadas utilizando uma ROLLBACK TRANSACTION  lançarão uma exceção de código 50000 de banco de dados.
             * Então, quando esta exceção for gerada, podemos assumir que ela refere-se a uma regra de negócio e não
             * que erro contido dentro do código da Stored Procedure foi gerado.
             */
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);
            // Any other SQL error number is passed on unchanged, so callers see the original
            // SqlException type and number.
            throw ex;
        }
        #endregion

        #region Métodos de chamada de serviço

        /// <summary>
        /// Tenta buscar o RegistroCopiaArquivosDeVideo com o Id passado e retorna a mensagem. 
        /// </summary>
        /// <param name="id">Id.</param>
        /// <param name="businessObject">Business Object RegistroCopiaArquivosDeVideo.</param>
        /// <param name="verificarHasData">verifica se a propriedade HasData é verdadeira</param>
        /// <returns>Mensagem de resultado do TryGet.</returns>
        public static Mensagem TryGet(Guid id, out RegistroCopiaArquivosDeVideo businessObject, bool verificarHasData)
        {
            Mensagem mensagemRetorno = new Mensagem();
            businessObject = null;

            //tenta buscar o objeto pelo id dado
            try
            {
                businessObject = Get(id);
            }

            //trata alguma possível execeção
            catch (Exception ex)
            {
                //trata possível execeção e instancia a mensagem de retorno para a View
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemRetorno);

                // On an exception the out parameter stays null, so callers must check the message
                // before using the object.
                return mensagemRetorno;
            }

            //verifica se a propriedade HasData não foi setada e gera uma mensagem de erro personalizada de acordo com a business class.
            if (verificarHasData && businessObject.HasData == false)
            {
                mensagemRetorno = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagemRetorno;
            }

            return mensagemRetorno;
        }

        /// <summary>
        /// Tenta buscar o RegistroCopiaArquivosDeVideo com o Id passado e retorna a mensagem.
        /// verifica se a propriedade HasData foi setada como verdadeiro caso contrario retorna
        /// uma mensagem informando que não encontrou nenhum registro; 
        /// </summary>
        /// <param name="id">Id.</param>
        /// <param name="businessObject">Business Object RegistroCopiaArquivosDeVideo.</param>
        /// <returns>Mensagem de resultado do TryGet.</returns>
        public static Mensagem TryGet(Guid id, out RegistroCopiaArquivosDeVideo businessObject)
        {
            // This overload always asks for the HasData check, so a missing record yields a "not
            // found" message.
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Tenta criar o business object RegistroCopiaArquivosDeVideo a partir do método New. 
        /// </summary>
        /// <param name="businessObject">Business Object RegistroCopiaArquivosDeVideo.</param>
        /// <returns>Mensagem de resultado do TryNew.</returns>
        public static Mensagem TryNew(out RegistroCopiaArquivosDeVideo businessObject)
        {
            Mensagem mensagemRetorno = new Mensagem();
            businessObject = null;

            try
            {
                //chama o método New()
                businessObject = New();
            }
            catch (Exception ex)
            {
                //trata possível execeção e instancia a mensagem de retorno para a View
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagemRetorno);
            }

            //Retorna mensagem de retorno
            return mensagemRetorno;
        }

        /// <summary>
        /// Tenta deletar o business object RegistroCopiaArquivosDeVideo pelo id. 
        /// </summary>
        /// <returns>Mensagem de resultado do TryDelete.</returns>
        public static Mensagem TryDelete(Guid id)
        {
            Mensagem mensagemRetorno = new Mensagem();
            try
            {
                //chama o método Delete()
                Delete(id);
            }
            catch (Exception ex)
            {
                //trata possível execeção e instancia a mensagem de retorno para a View
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagemRetorno);
            }
            //Retorna mensagem de retorno
            return mensagemRetorno;
        }

        /// <summary>
        /// Tenta salvar o RegistroCopiaArquivosDeVideo. 
        /// </summary>
        /// <param name="businessObject">Business Object RegistroCopiaArquivosDeVideo.</param>
        /// <returns>Mensagem de resultado do RegistroCopiaArquivosDeVideo TrySave.</returns>
        public static Mensagem TrySave(ref RegistroCopiaArquivosDeVideo businessObject)
        {
            Mensagem mensagemRetorno = new Mensagem();
            //verifica se o parametro passado para o método é null
            try
            {
                // A null argument is turned into an error message rather than thrown, so TrySave
                // never throws for this case.
                if (businessObject == null)
                    //gera uma execeção para ser tratado pelo método
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                //trata possível execeção e instancia a mensagem de retorno para a View
                mensagemRetorno = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagemRetorno;
            }
            //verifica as regras de dominio do business object.
            try
            {
                // Broken rules are reported back as a message and nothing is sent to the database.
                if (!businessObject.IsValid)
                {
                    //monta mensagem de erro se o objeto não passar na validação e retorna a mensagem
                    mensagemRetorno = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagemRetorno;
                }

                //aplica edição e salva o objeto
                businessObject.ApplyEdit();
                // Save returns a new instance, which is why the parameter is passed by reference:
                // the caller must keep using the returned object, not the old one.
                businessObject = businessObject.Save();
            }

            //trata possível execeção e instancia a mensagem de retorno para a View
            catch (Exception ex)
            {
                // Any exception from the save, including the DatabaseValidationException raised by
                // CheckDataBaseRules, is turned into a message for the view.
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagemRetorno);
            }

            //retorna mensagem
            return mensagemRetorno;
        }
        #endregion

        #endregion
    }
}
