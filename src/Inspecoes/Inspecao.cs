/*
 * Holds one inspection record as a CSLA editable business object: identifiers, dates, status,
 * report number and video-validation data, where each setter reports a change only when the value
 * really differs. Objects enter through the static New, Get and GetOrdemServicoItemId factories,
 * which go through DataPortal to DataPortal_Create or to one of two DataPortal_Fetch overloads,
 * picked by the criteria type. Save sends them back to DataPortal_Insert, DataPortal_Update or
 * DataPortal_DeleteSelf. All database access uses stored procedures on Database.SivppConnection,
 * and SQL errors from writes pass through CheckDataBaseRules, which turns known constraint
 * violations into DatabaseValidationException. The Try methods wrap the factories and Save so
 * callers get an OtimizaCoreSF.Mensagem instead of an exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Validation;
using OtimizaCsla;
using Otimiza;
using Csla.Data;

using SIVPP.Library.Listas;

namespace SIVPP.Library.Inspecoes
{
    /// <summary>
    /// Serializable so the object can travel through the DataPortal; the base class supplies the
    /// ValidationRules, PropertyHasChanged, IsDirty, ApplyEdit and Save members used below.
    /// </summary>
    [Serializable()]
    public class Inspecao : PrincipalLibrary.Historicos.HistoricoBusinessBase<Inspecao>
    {
        #region Propriedades de Negócio

        /// <summary>
        /// Read-only key: the field gets Guid.NewGuid() when the object is constructed and is
        /// replaced only by FetchObject, so a new object already carries the Id that the insert
        /// writes.
        /// </summary>
        [NotNotifyPropertyChange()]
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public Guid SIVPP_OrdemServicoItemId
        {
            get
            {
                return _sivpp_OrdemServicoItemId;
            }
            set
            {
                // Every setter in this region compares first, so PropertyHasChanged, which marks
                // the object dirty, reruns the property's rules and raises the change notice,
                // fires only on a real change.
                if (!this._sivpp_OrdemServicoItemId.Equals(value))
                {
                    this._sivpp_OrdemServicoItemId = value;
                    PropertyHasChanged("SIVPP_OrdemServicoItemId");
                }
            }
        }

        public Guid SIVPP_UsuarioConclusaoId
        {
            get
            {
                return _sivpp_UsuarioConclusaoId;
            }
            set
            {
                if (!this._sivpp_UsuarioConclusaoId.Equals(value))
                {
                    this._sivpp_UsuarioConclusaoId = value;
                    PropertyHasChanged("SIVPP_UsuarioConclusaoId");
                }
            }
        }

        public Guid SIVPP_UsuarioAberturaId
        {
            get
            {
                return _sivpp_UsuarioAberturaId;
            }
            set
            {
                if (!this._sivpp_UsuarioAberturaId.Equals(value))
                {
                    this._sivpp_UsuarioAberturaId = value;
                    PropertyHasChanged("SIVPP_UsuarioAberturaId");
                }
            }
        }

        public DateTime AberturaDataHora
        {
            get
            {
                // Returns only the DateTime inside the SmartDate; because these fields treat empty
                // as the minimum, an empty date reads as DateTime.MinValue rather than null.
                return _aberturaDataHora.Date;
            }
            set
            {
                if (!this._aberturaDataHora.Date.Equals(value))
                {
                    // Replaces the whole SmartDate, so passing DateTime.MinValue leaves the date
                    // empty and its Text becomes an empty string.
                    this._aberturaDataHora = new SmartDate(value);
                    PropertyHasChanged("AberturaDataHora");
                }
            }
        }

        /// <summary>
        /// Text view of the same SmartDate as AberturaDataHora, for text-bound inputs;
        /// AddCommonRules links the validation of the two properties.
        /// </summary>
        public string AberturaDataHoraString
        {
            get
            {
                return _aberturaDataHora.Text;
            }
            set
            {
                // Null becomes empty first; setting Text to an empty string leaves the SmartDate
                // empty, which the StringRequired rule on this property then reports as broken.
                if (value == null) value = string.Empty;
                if (!this._aberturaDataHora.Equals(value))
                {
                    // Assigning Text parses the string into the existing SmartDate in place; text
                    // that is not a valid date makes this assignment throw.
                    this._aberturaDataHora.Text = value;
                    PropertyHasChanged("AberturaDataHoraString");
                }
            }
        }

        public DateTime ConclusaoDataHora
        {
            get
            {
                return _conclusaoDataHora.Date;
            }
            set
            {
                if (!this._conclusaoDataHora.Date.Equals(value))
                {
                    this._conclusaoDataHora = new SmartDate(value);
                    PropertyHasChanged("ConclusaoDataHora");
                }
            }
        }

        public string ConclusaoDataHoraString
        {
            get
            {
                return _conclusaoDataHora.Text;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!this._conclusaoDataHora.Equals(value))
                {
                    this._conclusaoDataHora.Text = value;
                    PropertyHasChanged("ConclusaoDataHoraString");
                }
            }
        }

        /// <summary>
        /// Situacao is the only writable form of the status; SituacaoCodigo and SituacaoString are
        /// computed from the same field.
        /// </summary>
        public SituacaoInspecaoEnum Situacao
        {
            get
            {
                return _situacao;
            }
            set
            {
                if (!this._situacao.Equals(value))
                {
                    this._situacao = value;
                    // Notices go out for the two derived properties as well, since they have no
                    // fields of their own; the SituacaoCodigo notice is what makes its required
                    // and length rules run.
                    PropertyHasChanged("Situacao");
                    PropertyHasChanged("SituacaoString");
                    PropertyHasChanged("SituacaoCodigo");
                }
            }
        }

        public string SituacaoCodigo
        {
            get
            {
                // This code is what the parameter builders send as @Situacao, and FetchObject
                // turns it back into the enum with GetEnum.
                return SituacaoInspecaoListValue.GetCodigo(_situacao);
            }
        }

        public string SituacaoString
        {
            get
            {
                // Display text only; it is neither validated nor persisted.
                return SituacaoInspecaoListValue.GetValor(_situacao);
            }
        }


        public bool Aprovado
        {
            get
            {
                return _aprovado;
            }
            set
            {
                if (!this._aprovado.Equals(value))
                {
                    this._aprovado = value;
                    PropertyHasChanged("Aprovado");
                }
            }
        }

        public bool DocumentoEmitidoWS
        {
            get
            {
                return _documentoEmitidoWS;
            }
            set
            {
                if (!this._documentoEmitidoWS.Equals(value))
                {
                    this._documentoEmitidoWS = value;
                    PropertyHasChanged("DocumentoEmitidoWS");
                }
            }
        }

        public DateTime DocumentoEmitidoDataHora
        {
            get
            {
                return _documentoEmitidoDataHora.Date;
            }
            set
            {
                if (!this._documentoEmitidoDataHora.Date.Equals(value))
                {
                    this._documentoEmitidoDataHora = new SmartDate(value);
                    PropertyHasChanged("DocumentoEmitidoDataHora");
                }
            }
        }

        public string DocumentoEmitidoDataHoraString
        {
            get
            {
                return _documentoEmitidoDataHora.Text;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!this._documentoEmitidoDataHora.Equals(value))
                {
                    this._documentoEmitidoDataHora.Text = value;
                    PropertyHasChanged("DocumentoEmitidoDataHoraString");
                }
            }
        }

        public string LaudoNumero
        {
            get
            {
                return _laudoNumero;
            }
            set
            {
                // Null becomes empty and the value is trimmed before comparing, so assigning "
                // 123 " over a stored "123" raises no change.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._laudoNumero.Equals(value))
                {
                    this._laudoNumero = value;
                    PropertyHasChanged("LaudoNumero");
                }
            }
        }

        public string LaudoDigitoVerificador
        {
            get
            {
                return _laudoDigitoVerificador;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._laudoDigitoVerificador.Equals(value))
                {
                    this._laudoDigitoVerificador = value;
                    PropertyHasChanged("LaudoDigitoVerificador");
                }
            }
        }

        public string MotivoCancelamento
        {
            get
            {
                return _motivoCancelamento;
            }
            set
            {
                if (value == null) value = string.Empty;
                // Trimming matters for MotivoCancelamentoRule: a reason made only of spaces is
                // stored as empty and still breaks the rule while the status is Cancelada.
                value = value.Trim();
                if (!this._motivoCancelamento.Equals(value))
                {
                    this._motivoCancelamento = value;
                    PropertyHasChanged("MotivoCancelamento");
                }
            }
        }

        public bool PendenteCancelamentoWS
        {
            get
            {
                return _pendenteCancelamentoWS;
            }
            set
            {
                if (!this._pendenteCancelamentoWS.Equals(value))
                {
                    this._pendenteCancelamentoWS = value;
                    PropertyHasChanged("PendenteCancelamentoWS");
                }
            }
        }

        public Guid RegistroId
        {
            get
            {
                return _registroId;
            }
            set
            {
                if (!this._registroId.Equals(value))
                {
                    this._registroId = value;
                    PropertyHasChanged("RegistroId");
                }
            }
        }

        public string NomeUsuarioImpressao
        {
            get
            {
                return _nomeUsuarioImpressao;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._nomeUsuarioImpressao.Equals(value))
                {
                    this._nomeUsuarioImpressao = value;
                    PropertyHasChanged("NomeUsuarioImpressao");
                }
            }
        }

        public bool VideosValidados
        {
            get { return _videosValidados; }
            set
            {
                if (!this._videosValidados.Equals(value))
                {
                    this._videosValidados = value;
                    PropertyHasChanged("VideosValidados");
                }
            }
        }

        public DateTime VideosValidadosDataHora
        {
            get { return _videosValidadosDataHora.Date; }
            set
            {
                if (!_videosValidadosDataHora.Date.Equals(value))
                {
                    // Sets Date on the existing SmartDate rather than building a new one, so the
                    // field keeps the empty-is-minimum setting from its initializer or from
                    // FetchObject.
                    this._videosValidadosDataHora.Date = value;
                    PropertyHasChanged("VideosValidadosDataHora");
                }
            }
        }

        [NotNotifyPropertyChange()]
        public Guid VideosValidadosUsuarioId
        {
            get { return _videosValidadoUsuarioId; }
            set
            {
                if (!_videosValidadoUsuarioId.Equals(value))
                {
                    _videosValidadoUsuarioId = value;
                    PropertyHasChanged("VideosValidadosUsuarioId");
                }
            }
        }

        #endregion

        #region BusinessBase (Poderiamos ter chamado de Common Rules)

        /// <summary>
        /// CSLA uses this value for the object's identity in Equals, GetHashCode and ToString, so
        /// two instances loaded from the same row compare as equal.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        protected override void AddInstanceBusinessRules()
        {
            base.AddInstanceBusinessRules();
            // Registered per instance because MotivoCancelamentoRule reads this object's private
            // fields directly instead of the target argument.
            ValidationRules.AddInstanceRule(MotivoCancelamentoRule, "MotivoCancelamento");
        }

        private bool MotivoCancelamentoRule(object target, RuleArgs e)
        {
            // Broken only when both hold. Example: Situacao = Cancelada with MotivoCancelamento ""
            // fails with the message below, while any other status, or any non-empty reason,
            // passes.
            if (_situacao == SituacaoInspecaoEnum.Cancelada && string.IsNullOrEmpty(_motivoCancelamento))
            {
                e.Description = "Favor informar o motivo do cancelamento.";
                return false;
            }
            return true;
        }

        private void AddCustomRules()
        {

        }

        private void AddCommonRules()
        {
            // The required rule sits on the text form because an empty SmartDate still yields a
            // DateTime but has empty Text; the bidirectional dependency reruns it whichever of the
            // two opening-date properties changes.
            ValidationRules.AddRule(CommonRules.StringRequired, "AberturaDataHoraString");
            ValidationRules.AddDependantProperty("AberturaDataHora", "AberturaDataHoraString", true);

            // The code must be non-empty and at most 2 characters, so whatever GetCodigo returns
            // for the current status has to fit both limits.
            ValidationRules.AddRule(CommonRules.StringRequired, "SituacaoCodigo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("SituacaoCodigo", 2));

            // Changing Situacao reruns MotivoCancelamentoRule, so switching to Cancelada flags a
            // missing reason at once instead of waiting for the reason to be edited.
            ValidationRules.AddDependantProperty("Situacao", "MotivoCancelamento", true);
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Authorization Rules

        /// <summary>
        /// Each static check asks ApplicationContext.User for one fixed role name, with one role
        /// per operation: get, add, update and delete.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("InspecaoGet");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("InspecaoAdd");
        }

        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("InspecaoUpdate");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("InspecaoDelete");
        }

        #endregion

        #region Metodos e Construtores

        private Guid _id = Guid.NewGuid();
        private Guid _sivpp_OrdemServicoItemId = Guid.Empty;
        private Guid _sivpp_UsuarioConclusaoId = Guid.Empty;
        private Guid _sivpp_UsuarioAberturaId = Guid.Empty;
        /// <summary>
        /// The opening date starts at InternalDateTime.Now whenever an instance is constructed; on
        /// a fetch, FetchObject then replaces it with the stored value.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(InternalDateTime.Now);
        /// <summary>
        /// DateTime.MinValue makes this SmartDate empty, so an inspection starts with no completion
        /// date and DBValue sends it as DBNull.
        /// </summary>
        private SmartDate _conclusaoDataHora = new SmartDate(DateTime.MinValue);
        private SituacaoInspecaoEnum _situacao;
        private bool _aprovado;
        /// <summary>
        /// Replaced by the criteria in DataPortal_Create; only AddInsertParameters sends it, so the
        /// value is written once at insert and is not fetched or updated.
        /// </summary>
        private string _criadoVersaoPonta = "NI";
        private bool _documentoEmitidoWS;
        /// <summary>
        /// SmartDate(true) starts empty, with empty treated as the minimum date; the same holds for
        /// the video validation date below.
        /// </summary>
        private SmartDate _documentoEmitidoDataHora = new SmartDate(true);
        private string _laudoNumero = string.Empty;
        private string _laudoDigitoVerificador = string.Empty;
        public string _motivoCancelamento = string.Empty;
        private bool _pendenteCancelamentoWS;
        private Guid _registroId = Guid.NewGuid();
        private string _nomeUsuarioImpressao = string.Empty;
        private bool _videosValidados;
        private SmartDate _videosValidadosDataHora = new SmartDate(true);
        private Guid _videosValidadoUsuarioId = Guid.Empty;

        /// <summary>
        /// Protected constructor: callers use the static factories, and the DataPortal builds
        /// instances itself.
        /// </summary>
        protected Inspecao()
        {
        }

        public static Inspecao New(Guid ordemServicoItemId, Guid usuarioAberturaId, string criadoVersaoPonta)
        {
            // DataPortal.Create routes to DataPortal_Create(CreateCriteria), which stays on the
            // client because of RunLocal.
            return DataPortal.Create<Inspecao>(new CreateCriteria(ordemServicoItemId, usuarioAberturaId, criadoVersaoPonta));
        }

        public static Inspecao Get(Guid id)
        {
            return DataPortal.Fetch<Inspecao>(new Criteria(id));
        }

        public static Inspecao GetOrdemServicoItemId(Guid Id)
        {
            // Only the item id is filled in, so DataPortal picks the
            // DataPortal_Fetch(CreateCriteria) overload by the criteria type; that overload never
            // reads the empty user id or the empty version text.
            return DataPortal.Fetch<Inspecao>(new CreateCriteria(Id, Guid.Empty, string.Empty));
        }

        public static void Delete(Guid id)
        {
            // Deletes by id without loading the object first; routes to
            // DataPortal_Delete(Criteria).
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// RunLocal keeps creation on the client, which works because nothing here touches the
        /// database: the criteria values are simply copied into fields.
        /// </summary>
        [RunLocal()]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            _sivpp_UsuarioAberturaId = criteria.SIVPP_UsuarioAberturaId;
            _sivpp_OrdemServicoItemId = criteria.SIVPP_OrdemServicoItemId;
            _criadoVersaoPonta = criteria.CriadoVersaoPonta;


            base.ApplyEdit(); //Isto é necessário para que MobileFormatter replique o _error e _oldError = true
            ValidationRules.CheckRules(); // Isto é necessário para que BindingFormatter realize corretamente o Bind com a property ErrorText

        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // The connection is opened apart from the query, so a connection failure surfaces as
            // DatabaseConnectionException and not as an error from ExecuteFetch.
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
                cm.CommandText = "SIVPP_Inspecoes_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData returns false no field is loaded and the object keeps its
                    // constructor defaults, including a fresh random Id; CheckRules still runs so
                    // the broken rules match those defaults.
                    if (ReadData(dr))
                    {
                        FetchObject(dr);
                        FetchChildren(dr);
                    }
                    else
                    {
                        ValidationRules.CheckRules();
                    }
                }
            }
        }

        private void DataPortal_Fetch(CreateCriteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                // Here a failure in cn.Open propagates as the raw exception instead of being
                // wrapped in DatabaseConnectionException.
                cn.Open();
                ExecuteFetchInspecao(cn, criteria);
            }
        }

        private void ExecuteFetchInspecao(SqlConnection cn, CreateCriteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Inspecoes_Get";
                // The order-service item id is passed in the @Id parameter of the same
                // SIVPP_Inspecoes_Get procedure that the fetch by key uses.
                cm.Parameters.AddWithValue("@Id", criteria.SIVPP_OrdemServicoItemId);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    if (ReadData(dr))
                    {
                        FetchObject(dr);
                        FetchChildren(dr);
                    }
                    else
                    {
                        ValidationRules.CheckRules();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the fields directly and bypasses the setters, so no change notices fire while
        /// loading; column names must match the procedure's result set.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // Atua como administrador, lendo o DataReader, e enviando as informações para o objeto 
            try
            {
                _id = dr.GetGuid("Id");
                _sivpp_OrdemServicoItemId = dr.GetGuid("SIVPP_OrdemServicoItemId");
                _sivpp_UsuarioConclusaoId = dr.GetGuid("SIVPP_UsuarioConclusaoId");
                _sivpp_UsuarioAberturaId = dr.GetGuid("SIVPP_UsuarioAberturaId");
                // Passing each field's own EmptyIsMin keeps the empty convention from its
                // initializer, and DateTimeKind.Local tags the loaded values as local time.
                _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
                _conclusaoDataHora = dr.GetSmartDate("ConclusaoDataHora", _conclusaoDataHora.EmptyIsMin, DateTimeKind.Local);
                // Inverse of the GetCodigo call used when saving: the stored code becomes the enum
                // again.
                _situacao = SituacaoInspecaoListValue.GetEnum(dr.GetString("Situacao"));
                _aprovado = dr.GetBoolean("Aprovado");
                _documentoEmitidoWS = dr.GetBoolean("DocumentoEmitidoWS");
                _documentoEmitidoDataHora = dr.GetSmartDate("DocumentoEmitidoDataHora", _documentoEmitidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _laudoNumero = dr.GetString("LaudoNumero");
                _laudoDigitoVerificador = dr.GetString("LaudoDigitoVerificador");
                _motivoCancelamento = dr.GetString("MotivoCancelamento");
                _pendenteCancelamentoWS = dr.GetBoolean("PendenteCancelamentoWS");
                _nomeUsuarioImpressao = dr.GetString("NomeUsuarioImpressao");
                _videosValidados = dr.GetBoolean("VideosValidados");
                _videosValidadosDataHora = dr.GetSmartDate("VideosValidadosDataHora", _videosValidadosDataHora.EmptyIsMin, DateTimeKind.Local);
                _videosValidadoUsuarioId = dr.GetGuid("VideosValidadosUsuarioId");
            }
            catch (Exception ex)
            {
                // Any read failure, such as a missing column or a type mismatch, is rethrown as
                // DataReaderException wrapping the original error.
                throw new DataReaderException(ex);
            }

            // Rules run only after every field is set, because MotivoCancelamentoRule reads both
            // _situacao and _motivoCancelamento.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Runs when Save is called on a new object; the insert and UpdateChildren share one open
        /// connection.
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
                cm.CommandText = "SIVPP_Inspecoes_Add";
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, either a translated
                    // DatabaseValidationException or the original exception, so a SqlException
                    // never lets this method return normally.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@SIVPP_OrdemServicoItemId", _sivpp_OrdemServicoItemId);
            // An empty Guid means no completion user and is sent as DBNull; the other Guid fields,
            // VideosValidadosUsuarioId included, are sent as they are even when empty.
            if (_sivpp_UsuarioConclusaoId == Guid.Empty)
            {
                cm.Parameters.AddWithValue("@SIVPP_UsuarioConclusaoId", DBNull.Value);
            }
            else
            {
                cm.Parameters.AddWithValue("@SIVPP_UsuarioConclusaoId", _sivpp_UsuarioConclusaoId);
            }
            cm.Parameters.AddWithValue("@SIVPP_UsuarioAberturaId", _sivpp_UsuarioAberturaId);
            // DBValue gives DBNull for an empty SmartDate, so unset dates reach the procedure as
            // NULL.
            cm.Parameters.AddWithValue("@AberturaDataHora", _aberturaDataHora.DBValue);
            cm.Parameters.AddWithValue("@ConclusaoDataHora", _conclusaoDataHora.DBValue);
            cm.Parameters.AddWithValue("@Situacao", SituacaoCodigo);
            cm.Parameters.AddWithValue("@Aprovado", _aprovado);
            // Only the insert parameter list carries @CriadoVersaoPonta.
            cm.Parameters.AddWithValue("@CriadoVersaoPonta", _criadoVersaoPonta);
            cm.Parameters.AddWithValue("@DocumentoEmitidoWS", _documentoEmitidoWS);
            cm.Parameters.AddWithValue("@DocumentoEmitidoDataHora", _documentoEmitidoDataHora.DBValue);
            cm.Parameters.AddWithValue("@LaudoNumero", _laudoNumero);
            cm.Parameters.AddWithValue("@LaudoDigitoVerificador", _laudoDigitoVerificador);
            cm.Parameters.AddWithValue("@MotivoCancelamento", _motivoCancelamento);
            cm.Parameters.AddWithValue("@PendenteCancelamentoWS", _pendenteCancelamentoWS);
            cm.Parameters.AddWithValue("@NomeUsuarioImpressao", _nomeUsuarioImpressao);
            cm.Parameters.AddWithValue("@VideosValidados", _videosValidados);
            cm.Parameters.AddWithValue("@VideosValidadosDataHora", _videosValidadosDataHora.DBValue);
            cm.Parameters.AddWithValue("@VideosValidadosUsuarioId", _videosValidadoUsuarioId);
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

                // The update procedure runs only when the object has unsaved changes, but
                // UpdateChildren is called either way.
                if (base.IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Inspecoes_Update";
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
            cm.Parameters.AddWithValue("@SIVPP_OrdemServicoItemId", _sivpp_OrdemServicoItemId);
            if (_sivpp_UsuarioConclusaoId == Guid.Empty)
            {
                cm.Parameters.AddWithValue("@SIVPP_UsuarioConclusaoId", DBNull.Value);
            }
            else
            {
                cm.Parameters.AddWithValue("@SIVPP_UsuarioConclusaoId", _sivpp_UsuarioConclusaoId);
            }
            cm.Parameters.AddWithValue("@SIVPP_UsuarioAberturaId", _sivpp_UsuarioAberturaId);
            cm.Parameters.AddWithValue("@AberturaDataHora", _aberturaDataHora.DBValue);
            cm.Parameters.AddWithValue("@ConclusaoDataHora", _conclusaoDataHora.DBValue);
            cm.Parameters.AddWithValue("@Situacao", SituacaoCodigo);
            cm.Parameters.AddWithValue("@Aprovado", _aprovado);
            cm.Parameters.AddWithValue("@DocumentoEmitidoWS", _documentoEmitidoWS);
            cm.Parameters.AddWithValue("@DocumentoEmitidoDataHora", _documentoEmitidoDataHora.DBValue);
            cm.Parameters.AddWithValue("@LaudoNumero", _laudoNumero);
            cm.Parameters.AddWithValue("@LaudoDigitoVerificador", _laudoDigitoVerificador);
            cm.Parameters.AddWithValue("@MotivoCancelamento", _motivoCancelamento);
            cm.Parameters.AddWithValue("@PendenteCancelamentoWS", _pendenteCancelamentoWS);
            cm.Parameters.AddWithValue("@NomeUsuarioImpressao", _nomeUsuarioImpressao);
            cm.Parameters.AddWithValue("@VideosValidados", _videosValidados);
            cm.Parameters.AddWithValue("@VideosValidadosDataHora", _videosValidadosDataHora.DBValue);
            cm.Parameters.AddWithValue("@VideosValidadosUsuarioId", _videosValidadoUsuarioId);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        protected override void DataPortal_DeleteSelf()
        {
            // Reached when Save is called on an object marked for deletion; it reuses the criteria
            // path with this object's own _id.
            DataPortal_Delete(new Criteria(_id));
        }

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
                cm.CommandText = "SIVPP_Inspecoes_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // A delete refused because child rows still point at this inspection arrives
                    // here and is turned into one of the foreign key messages.
                    CheckDataBaseRules(ex);
                }
            }
        }

        public override Inspecao Save()
        {
            // Callers must keep the instance Save returns, which is what TrySave does by
            // reassigning its ref parameter.
            return base.Save();
        }

        /// <summary>
        /// Maps a SqlException to a user-facing message by searching its text for known foreign key
        /// names, each tied to a MensagemRestricao resource string.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            // Matching is by substring, and the names do not overlap: FK_SIVPP_CIV_SIVPP_Inspecoes
            // is not contained in FK_SIVPP_CIVSegundasVias_SIVPP_Inspecoes because the character
            // after CIV differs, so each name picks exactly one check.
            if (ex.Message.Contains("FK_SIVPP_CIPP_SIVPP_Inspecoes"))
                throw new DatabaseValidationException(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIPP_SIVPP_Inspecoes);
            if (ex.Message.Contains("FK_SIVPP_CIV_SIVPP_Inspecoes"))
                throw new DatabaseValidationException(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIV_SIVPP_Inspecoes);
            if (ex.Message.Contains("FK_SIVPP_CIVSegundasVias_SIVPP_Inspecoes"))
                throw new DatabaseValidationException(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIVSegundasVias_SIVPP_Inspecoes);
            if (ex.Message.Contains("FK_SIVPP_Fotos_SIVPP_Inspecoes"))
                throw new DatabaseValidationException(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_Fotos_SIVPP_Inspecoes);
            if (ex.Message.Contains("FK_SIVPP_Videos_SIVPP_Inspecoes"))
                throw new DatabaseValidationException(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_Videos_SIVPP_Inspecoes);
            if (ex.Message.Contains("FK_SIVPP_CIPPSegundasVias_SIVPP_Inspecoes"))
                throw new DatabaseValidationException(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIPPSegundasVias_SIVPP_Inspecoes);

            // 50000 is the number SQL Server gives to ad hoc RAISERROR messages, so text raised
            // inside the stored procedures reaches the user unchanged.
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);

            //Em ultimo caso repassa a exception original
            throw ex;
        }

        #endregion

        #region Controlled Operations

        /// <summary>
        /// No exception escapes: on failure businessObject stays null and the returned Mensagem
        /// holds whatever CatchGetBlock put into it.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out Inspecao businessObject)
        {
            OtimizaCoreSF.Mensagem _mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref _mensagem);
            }

            return _mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryNew(Guid ordemServicoItemId, Guid usuarioAberturaId, string criadoVersaoPonta, out Inspecao businessObject)
        {
            OtimizaCoreSF.Mensagem _mensagem = new OtimizaCoreSF.Mensagem();
            // Set to null first so the out parameter is defined even when New throws.
            businessObject = null;

            try
            {
                businessObject = Inspecao.New(ordemServicoItemId, usuarioAberturaId, criadoVersaoPonta);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref _mensagem);
            }

            return _mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryDelete(Guid id)
        {
            // Delete failures, including the translated foreign key messages, come back through
            // CatchDeleteBlock in the Mensagem.
            OtimizaCoreSF.Mensagem _mensagem = new OtimizaCoreSF.Mensagem();

            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref _mensagem);
            }

            return _mensagem;
        }

        public static OtimizaCoreSF.Mensagem TrySave(ref Inspecao businessObject)
        {
            OtimizaCoreSF.Mensagem _mensagem = new OtimizaCoreSF.Mensagem();

            #region Argumentos Nulos

            try
            {
                // The null check throws and catches its own exception so the message can include
                // ex.StackTrace; it returns before any save is attempted.
                if (businessObject == null) throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                _mensagem = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return _mensagem;
            }

            #endregion

            #region Objeto Válido

            try
            {
                // An invalid object is never sent to the database; its BrokenRulesCollection is
                // formatted into the returned message.
                if (!businessObject.IsValid)
                {
                    _mensagem = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection));
                    return _mensagem;
                }

                // ApplyEdit commits any open edit level first, since CSLA refuses to save an
                // object still being edited; if Save throws, the caller keeps the old reference.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref _mensagem);
            }

            #endregion

            return _mensagem;
        }

        #endregion

        #region CriteriaClass

        /// <summary>
        /// Carries the creation inputs to DataPortal_Create and is also used by
        /// GetOrdemServicoItemId to choose the matching fetch overload by type.
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            public Guid SIVPP_OrdemServicoItemId;
            public Guid SIVPP_UsuarioAberturaId;
            public string CriadoVersaoPonta;

            public CreateCriteria(
                Guid sIVPP_OrdemServicoItemId,
                Guid sIVPP_UsuarioAberturaId,
                string criadoVersaoPonta)
            {
                this.SIVPP_OrdemServicoItemId = sIVPP_OrdemServicoItemId;
                this.SIVPP_UsuarioAberturaId = sIVPP_UsuarioAberturaId;
                this.CriadoVersaoPonta = criadoVersaoPonta;
            }
        }

        /// <summary>
        /// Key-only criteria shared by Get, Delete and DataPortal_DeleteSelf; serializable so the
        /// DataPortal can pass it along.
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

    }
}
