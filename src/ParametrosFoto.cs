/*
 * Holds one company's photo and video settings as a CSLA editable business object, plus a search
 * object that builds the SQL filter text used to find them. The static Instance property loads the
 * settings lazily: it filters by the current user's company, lists matching rows, and then either
 * fetches the first row by Id or creates a new unsaved object. Setters raise change notification
 * only when a value really changes. Validation rules run after create and after fetch. Persistence
 * goes through the DataPortal to stored procedures, and the Try* methods turn failures into a
 * Mensagem instead of an exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;
using OtimizaCoreSF;
using SIVPP.Library.Security;
using SIVPP.Library.ParametrosFotos;

namespace SIVPP.Library
{
    namespace ParametrosFotos
    {
        /// <summary>
        /// Editable settings object with one row per company. Instance and RenovarInstancia pick
        /// the row whose Principal_EmpresaId matches the logged-in user's company. Get, New and
        /// Delete route through the DataPortal to the DataPortal_* methods below, and Save chooses
        /// insert or update.
        /// </summary>
        [Serializable()]
        public class ParametrosFoto : PrincipalLibrary.Historicos.HistoricoBusinessBase<ParametrosFoto>
        {
            #region Business Methods

            /// <summary>
            /// Process-wide cache shared by every caller, filled by the Instance getter and
            /// replaced by RenovarInstancia or the setter. It is not keyed by company, so once
            /// filled it keeps returning the same object even if the current user's
            /// PrincipalEmpresaId changes, until it is replaced.
            /// </summary>
            private static ParametrosFoto _instance = null;
            private Guid _id = Guid.NewGuid();
            private Guid _principal_EmpresaId = Guid.Empty;
            private string _fotoPadraoCIV = string.Empty;
            /// <summary>
            /// New objects start with video validation on; a fetched row overwrites this in
            /// FetchObject.
            /// </summary>
            private bool _validarVideos = true;
            private string _pastaCopiaVideos = string.Empty;
            /// <summary>
            /// Defaults to 0 and has no validation rule, so any int, including negatives, is
            /// accepted.
            /// </summary>
            private int _tamanhoMinimoVideo;
            private string _pastaFotos = string.Empty;
            /// <summary>
            /// New objects start with photo validation on, like _validarVideos.
            /// </summary>
            private bool _validarFotos = true;
            /// <summary>
            /// Minutes before opening; must be at least 0, and together with _minutosAposAbertura
            /// must not exceed 2880 (see MinutosAntesAposRule).
            /// </summary>
            private int _minutosAntesAbertura;
            private int _minutosAposAbertura;
            private bool _copiarApenasVideosVinculados;
            /// <summary>
            /// Defaults to 0; the IntegerMinValue rule rejects negatives.
            /// </summary>
            private int _diasNotificacaoGravacao = 0;
            /// <summary>
            /// Defaults to 0; the IntegerMinValue rule rejects negatives.
            /// </summary>
            private int _tempoMaximoExecucao = 0;
            private bool _excluirSomenteVideosCopiados;
            private bool _monitorarPastasGravacao;
            private bool _estimarDiasEspacoGravacao;
            private bool _copiarVideosAoValidar;


            /// <summary>
            /// Returns the cached settings for the current user's company and loads them on first
            /// use. The result may be a new, unsaved object when the company has no row yet.
            /// </summary>
            public static ParametrosFoto Instance
            {
                get
                {
                    // A cached object is returned as is, without checking whether it still belongs
                    // to the current user's company.
                    if (_instance != null)
                    {
                        return _instance;
                    }
                    else
                    {
                        // Filters only by company. With PrincipalEmpresaId set to g, GetFilter
                        // yields "Principal_EmpresaId = 'g'" after its trailing " AND " is
                        // trimmed. If the Id is Guid.Empty, no condition is added and the filter
                        // is an empty string.
                        ParametrosFotosPesquisa filterParametros = ParametrosFotosPesquisa.New();
                        filterParametros.Principal_EmpresaId = SivppPrincipal.UserIdentity.PrincipalEmpresaId;
                        ParametrosFotosViewListInfo parametrosFotos = ParametrosFotosViewListInfo.Get(filterParametros.GetFilter());

                        // If several rows match, only the first is used. With none, New builds an
                        // object in memory with the company Id set, and it stays cached unsaved
                        // until someone saves it.
                        if (parametrosFotos.Count > 0)
                        {
                            _instance = Get(parametrosFotos[0].Id);
                        }
                        else
                        {
                            _instance = New(SivppPrincipal.UserIdentity.PrincipalEmpresaId);
                        }

                        return _instance;
                    }
                }

                // Lets callers replace the cached object, for example with the instance returned
                // by a save. Assigning null makes the next get repeat the database lookup.
                set
                {
                    _instance = value;
                }
            }

            /// <summary>
            /// Runs the same lookup as the Instance getter but ignores the cache, so the cached
            /// object is always reloaded from the database or recreated for the current user's
            /// company.
            /// </summary>
            public static void RenovarInstancia()
            {
                ParametrosFotosPesquisa filterParametros = ParametrosFotosPesquisa.New();
                filterParametros.Principal_EmpresaId = SivppPrincipal.UserIdentity.PrincipalEmpresaId;
                ParametrosFotosViewListInfo parametrosFotos = ParametrosFotosViewListInfo.Get(filterParametros.GetFilter());

                if (parametrosFotos.Count > 0)
                {
                    _instance = Get(parametrosFotos[0].Id);
                }
                else
                {
                    _instance = New(SivppPrincipal.UserIdentity.PrincipalEmpresaId);
                }
            }

            /// <summary>
            /// Recupera o Id do objeto, utilizado para exclusões
            /// </summary>
            [NotNotifyPropertyChange]
            [System.ComponentModel.DataObjectField(true, false)]
            public Guid Id
            {
                // Read-only because the key is set only at construction or by FetchObject. The
                // DataObjectField attribute marks it as the primary key for data binding.
                get { return _id; }
            }

            /// <summary>
            /// Recupera e altera a Principal_EmpresaId do objeto
            /// </summary>
            [NotNotifyPropertyChange()]
            public Guid Principal_EmpresaId
            {
                // Each setter in this class compares first and calls PropertyHasChanged only on a
                // real change, so the object becomes dirty and the rules for the property rerun
                // only when the value differs.
                get { return _principal_EmpresaId; }
                set
                {
                    if (!_principal_EmpresaId.Equals(value))
                    {
                        _principal_EmpresaId = value;
                        PropertyHasChanged("Principal_EmpresaId");
                    }
                }
            }

            /// <summary>
            /// Recupera e altera a FotoPadraoCIV do objeto
            /// </summary>
            public string FotoPadraoCIV
            {
                get { return _fotoPadraoCIV; }
                set
                {
                    // Null becomes empty and the value is trimmed before comparing. Setting " ab "
                    // after "ab" is therefore no change, and a whitespace-only value ends up
                    // empty, so StringRequired reports it.
                    if (value == null) value = string.Empty;
                    value = value.Trim();
                    if (!_fotoPadraoCIV.Equals(value))
                    {
                        _fotoPadraoCIV = value;
                        PropertyHasChanged("FotoPadraoCIV");
                    }
                }
            }

            /// <summary>
            /// Recupera e altera a ValidarVideos do objeto
            /// </summary>
            public bool ValidarVideos
            {
                // Plain flag; changing it marks the object dirty and is sent as @ValidarVideos on
                // save.
                get { return _validarVideos; }
                set
                {
                    if (!_validarVideos.Equals(value))
                    {
                        _validarVideos = value;
                        PropertyHasChanged("ValidarVideos");
                    }
                }
            }

            /// <summary>
            /// Recupera e altera a PastaCopiaVideos do objeto
            /// </summary>
            public string PastaCopiaVideos
            {
                get { return _pastaCopiaVideos; }
                set
                {
                    // Same null and trim handling as FotoPadraoCIV; the rules require a non-empty
                    // value of at most 255 characters.
                    if (value == null) value = string.Empty;
                    value = value.Trim();
                    if (!_pastaCopiaVideos.Equals(value))
                    {
                        _pastaCopiaVideos = value;
                        PropertyHasChanged("PastaCopiaVideos");
                    }
                }
            }

            /// <summary>
            /// Recupera e altera a TamanhoMinimoVideo do objeto
            /// </summary>
            public int TamanhoMinimoVideo
            {
                // Stored as given; unlike the other int settings, it has no minimum rule.
                get { return _tamanhoMinimoVideo; }
                set
                {
                    if (!_tamanhoMinimoVideo.Equals(value))
                    {
                        _tamanhoMinimoVideo = value;
                        PropertyHasChanged("TamanhoMinimoVideo");
                    }
                }
            }

            /// <summary>
            /// Recupera e altera a PastaFotos do objeto
            /// </summary>
            public string PastaFotos
            {
                get { return _pastaFotos; }
                set
                {
                    // Same null and trim handling as FotoPadraoCIV; the rules require a non-empty
                    // value of at most 255 characters.
                    if (value == null) value = string.Empty;
                    value = value.Trim();
                    if (!_pastaFotos.Equals(value))
                    {
                        _pastaFotos = value;
                        PropertyHasChanged("PastaFotos");
                    }
                }
            }

            /// <summary>
            /// Recupera e altera a ValidarFotos do objeto
            /// </summary>
            public bool ValidarFotos
            {
                get { return _validarFotos; }
                set
                {
                    if (!_validarFotos.Equals(value))
                    {
                        _validarFotos = value;
                        PropertyHasChanged("ValidarFotos");
                    }
                }
            }

            /// <summary>
            /// Recupera e altera a MinutosAntesAbertura do objeto
            /// </summary>
            public int MinutosAntesAbertura
            {
                get { return _minutosAntesAbertura; }
                set
                {
                    // Setting this reruns the rules of MinutosAposAbertura as well (bidirectional
                    // dependency), so the 48-hour sum check updates from either side.
                    if (!_minutosAntesAbertura.Equals(value))
                    {
                        _minutosAntesAbertura = value;
                        PropertyHasChanged("MinutosAntesAbertura");
                    }
                }
            }

            /// <summary>
            /// Recupera e altera a MinutosAposAbertura do objeto
            /// </summary>
            public int MinutosAposAbertura
            {
                get { return _minutosAposAbertura; }
                set
                {
                    // Setting this reruns the 48-hour sum rule, which is registered on this
                    // property.
                    if (!_minutosAposAbertura.Equals(value))
                    {
                        _minutosAposAbertura = value;
                        PropertyHasChanged("MinutosAposAbertura");
                    }
                }
            }

            public bool CopiarApenasVideosVinculados
            {
                get { return _copiarApenasVideosVinculados; }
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
            /// Recupera e altera DiasNotificacaoGravacao do objeto
            /// </summary>
            public int DiasNotificacaoGravacao
            {
                get { return _diasNotificacaoGravacao; }
                set
                {
                    // Negative values are stored but break the IntegerMinValue rule, so TrySave
                    // refuses the object.
                    if (!_diasNotificacaoGravacao.Equals(value))
                    {
                        _diasNotificacaoGravacao = value;
                        PropertyHasChanged("DiasNotificacaoGravacao");
                    }
                }
            }

            /// <summary>
            /// Recupera e altera TempoMaximoExecucao do objeto
            /// </summary>
            public int TempoMaximoExecucao
            {
                get { return _tempoMaximoExecucao; }
                set
                {
                    // Negative values are stored but break the IntegerMinValue rule, so TrySave
                    // refuses the object.
                    if (!_tempoMaximoExecucao.Equals(value))
                    {
                        _tempoMaximoExecucao = value;
                        PropertyHasChanged("TempoMaximoExecucao");
                    }
                }
            }

            public bool ExcluirSomenteVideosCopiados
            {
                get { return _excluirSomenteVideosCopiados; }
                set
                {
                    if (!_excluirSomenteVideosCopiados.Equals(value))
                    {
                        _excluirSomenteVideosCopiados = value;
                        PropertyHasChanged("ExcluirSomenteVideosCopiados");
                    }
                }
            }

            public bool MonitorarPastasGravacao
            {
                get { return _monitorarPastasGravacao; }
                set
                {
                    if (!_monitorarPastasGravacao.Equals(value))
                    {
                        _monitorarPastasGravacao = value;
                        // Turning monitoring off also clears EstimarDiasEspacoGravacao through its
                        // setter, so that property raises its own change first. For example, with
                        // both true, setting this to false leaves both false. Turning it on leaves
                        // the estimate flag unchanged.
                        if (!_monitorarPastasGravacao)
                            this.EstimarDiasEspacoGravacao = false;
                        PropertyHasChanged("MonitorarPastasGravacao");
                    }
                }
            }

            /// <summary>
            /// Can be set to true while monitoring is off, because only the MonitorarPastasGravacao
            /// setter ties the two together, and only when monitoring is switched off.
            /// </summary>
            public bool EstimarDiasEspacoGravacao
            {
                get { return _estimarDiasEspacoGravacao; }
                set
                {
                    if (!_estimarDiasEspacoGravacao.Equals(value))
                    {
                        _estimarDiasEspacoGravacao = value;
                        PropertyHasChanged("EstimarDiasEspacoGravacao");
                    }
                }
            }

            public bool CopiarVideosAoValidar
            {
                get { return _copiarVideosAoValidar; }
                set
                {
                    if (!_copiarVideosAoValidar.Equals(value))
                    {
                        _copiarVideosAoValidar = value;
                        PropertyHasChanged("CopiarVideosAoValidar");
                    }
                }
            }

            /// <summary>
            /// CSLA uses this value for object identity, so two instances with the same _id count
            /// as the same object.
            /// </summary>
            protected override object GetIdValue()
            {
                return _id;
            }

            #endregion

            #region Validação

            /// <summary>
            /// Adiciona regras de validação de objeto
            /// </summary>
            private void AddCustomRules()
            {
            }

            /// <summary>
            /// Adiciona regras de validação de objeto
            /// </summary>
            private void AddCommonRules()
            {
                // Campos obrigatorios
                ValidationRules.AddRule(CommonRules.StringRequired, "FotoPadraoCIV");

                // lenght
                ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("FotoPadraoCIV", 3));
                // PastaCopiaVideos must be non-empty and at most 255 characters, the same limits
                // as PastaFotos below.
                ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("PastaCopiaVideos", 255));
                ValidationRules.AddRule(CommonRules.StringRequired, "PastaCopiaVideos");
                ValidationRules.AddRule(CommonRules.StringRequired, "PastaFotos");
                ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("PastaFotos", 255));

                // Both counters must be 0 or more; 0 itself is valid.
                ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("DiasNotificacaoGravacao", 0));
                ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("TempoMaximoExecucao", 0));

                //Validacao de uso cruzado entre propriedades
                ValidationRules.AddDependantProperty("MonitorarPastasGravacao", "EstimarDiasEspacoGravacao");

                // Each window on its own must be 0 or more; their combined limit is enforced by
                // MinutosAntesAposRule.
                ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("MinutosAntesAbertura", 0));
                ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("MinutosAposAbertura", 0));
                // The true flag makes the dependency two-way: a change to either property rechecks
                // the rules of both. This matters because the sum rule is attached only to
                // MinutosAposAbertura but reads both fields.
                ValidationRules.AddDependantProperty("MinutosAntesAbertura", "MinutosAposAbertura", true);
            }

            /// <summary>
            /// Registered as an instance rule because MinutosAntesAposRule reads this object's
            /// fields directly. Any broken-rule message appears on MinutosAposAbertura.
            /// </summary>
            protected override void AddInstanceBusinessRules()
            {
                base.AddInstanceBusinessRules();
                ValidationRules.AddInstanceRule(MinutosAntesAposRule, "MinutosAposAbertura");
            }

            /// <summary>
            /// Passes while the sum is at most 2880 minutes, which is the 48 hours in the message.
            /// For example, 1440 + 1440 = 2880 passes, while 1440 + 1441 = 2881 fails with that
            /// description.
            /// </summary>
            private bool MinutosAntesAposRule(object target, RuleArgs e)
            {
                if ((this._minutosAntesAbertura + this._minutosAposAbertura) > 2880)
                {
                    e.Description = "O intervalo máximo permitido para seleção automática de vídeos é de 48 horas.";
                    return false;
                }
                return true;
            }

            #endregion

            #region Authorization Rules

            /// <summary>
            /// Adiciona regras de validação para o objeto
            /// </summary>
            protected override void AddBusinessRules()
            {
                // Invoked by CSLA when the object is set up, so every rule above is in place
                // before DataPortal_Create or FetchObject calls CheckRules.
                AddCommonRules();
                AddCustomRules();
            }

            /// <summary>
            /// Verifica se o usuário possui permissão para obter o objeto
            /// </summary>
			/// <returns>Returns a value indicating whether the user is allowed to obtain the object.</returns>
            public static bool CanGetObject()
            {
                // Each Can* check asks the current CSLA principal for a fixed role name; the names
                // must match the roles the security layer assigns.
                return Csla.ApplicationContext.User.IsInRole("ParametrosFotoGet");
            }

            /// <summary>
            /// Verifica se o usuário possui permissão para incluir o objeto
            /// </summary>
			/// <returns>Returns a value indicating whether the user is allowed to add the object.</returns>
            public static bool CanAddObject()
            {
                return Csla.ApplicationContext.User.IsInRole("ParametrosFotoAdd");
            }

            /// <summary>
            /// Verifica se o usuário possui permissão para atualizar o objeto
            /// </summary>
			/// <returns>Returns a value indicating whether the user is allowed to update the object.</returns>
            public static bool CanUpdateObject()
            {
                return Csla.ApplicationContext.User.IsInRole("ParametrosFotoUpdate");
            }

            /// <summary>
            /// Verifica se o usuário possui permissão para excluir o objeto
            /// </summary>
			/// <returns>Returns a value indicating whether the user is allowed to delete the object.</returns>
            public static bool CanDeleteObject()
            {
                return Csla.ApplicationContext.User.IsInRole("ParametrosFotoDelete");
            }
            #endregion

            /// <summary>
            /// Construtor de criação de objetos
            /// </summary>
            protected ParametrosFoto()
            {
            }

            #region Factory Methods
            /// <summary>
            /// Carries the company Id from New to DataPortal_Create. It is serializable so it can
            /// travel through the data portal.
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
            /// Cria um novo objeto ParametrosFoto.
            /// </summary>
            /// <returns>Nova Instância de ParametrosFoto</returns>
            public static ParametrosFoto New(Guid empresaId)
            {
                // Criando uma nova instância do objeto ParametrosFoto
                return DataPortal.Create<ParametrosFoto>(new CreateCriteria(empresaId));
            }

            /// <summary>
            /// Carries the row Id for both fetch and delete; DataPortal_DeleteSelf builds one from
            /// _id.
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

            /// <summary>
            /// Busca um objeto existente na base de dados para o ID especifico.
            /// </summary>
            /// <param name="id">Id para busca</param>
            /// <returns>Instância de ParametrosFoto com os dados preenchidos da base de dados.</returns>
            public static ParametrosFoto Get(Guid id)
            {
                // Obtendo uma nova instância do objeto ParametrosFoto
                return DataPortal.Fetch<ParametrosFoto>(new Criteria(id));
            }

            /// <summary>
            /// Exclui o objeto da base de dados.
            /// </summary>
            /// <param name="id">ID do objeto a excluir</param>
            public static void Delete(Guid id)
            {
                // Delete a instância do objeto ParametrosFoto
                DataPortal.Delete(new Criteria(id));
            }

            /// <summary>
            /// RunLocal keeps creation on the calling side, since it only sets fields in memory and
            /// touches no database.
            /// </summary>
            [RunLocal()]
            protected void DataPortal_Create(CreateCriteria criteria)
            {
                // incializando valores iniciais das propriedades
                _principal_EmpresaId = criteria.EmpresaId;

                // After setting the company, rules are checked at once. With the three required
                // strings still empty, StringRequired breaks for FotoPadraoCIV, PastaCopiaVideos
                // and PastaFotos, so IsValid is false until they are filled.
                ApplyEdit();
                ValidationRules.CheckRules();
            }

            /// <summary>
            /// Opens its own connection. An open failure is rethrown as
            /// DatabaseConnectionException, and the using block closes the connection once
            /// ExecuteFetch finishes or throws.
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
                    // Reads the settings row with the given Id through a stored procedure.
                    cm.CommandText = "SIVPP_ParametrosFotos_Get";
                    cm.Parameters.AddWithValue("@Id", criteria.Id);

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // When no row is read, no exception is raised: Get returns an object that
                        // keeps its default fields, including its fresh random _id, with its rules
                        // checked.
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
            /// Copies every column by name into the backing fields, bypassing the setters so
            /// nothing is marked changed. A missing column or a type mismatch surfaces as
            /// DataReaderException.
            /// </summary>
            private void FetchObject(SafeDataReader dr)
            {
                // carregando as propriedades
                try
                {
                    // Columns are read through SafeDataReader, which yields default values for
                    // database nulls, such as an empty string for a null text column.
                    _id = dr.GetGuid("Id");
                    _principal_EmpresaId = dr.GetGuid("Principal_EmpresaId");
                    _fotoPadraoCIV = dr.GetString("FotoPadraoCIV");
                    _validarVideos = dr.GetBoolean("ValidarVideos");
                    _pastaCopiaVideos = dr.GetString("PastaCopiaVideos");
                    _tamanhoMinimoVideo = dr.GetInt32("TamanhoMinimoVideo");
                    _pastaFotos = dr.GetString("PastaFotos");
                    _validarFotos = dr.GetBoolean("ValidarFotos");
                    _minutosAntesAbertura = dr.GetInt32("MinutosAntesAbertura");
                    _minutosAposAbertura = dr.GetInt32("MinutosAposAbertura");
                    _diasNotificacaoGravacao = dr.GetInt32("DiasNotificacaoGravacao");
                    _tempoMaximoExecucao = dr.GetInt32("TempoMaximoExecucao");
                    _excluirSomenteVideosCopiados = dr.GetBoolean("ExcluirSomenteVideosCopiados");
                    _copiarApenasVideosVinculados = dr.GetBoolean("CopiarApenasVideosVinculados");
                    _monitorarPastasGravacao = dr.GetBoolean("MonitorarPastasGravacao");
                    _estimarDiasEspacoGravacao = dr.GetBoolean("EstimarDiasEspacoGravacao");
                    _copiarVideosAoValidar = dr.GetBoolean("CopiarVideosAoValidar");
                }
                catch (Exception ex)
                {
                    throw new DataReaderException(ex);
                }
                // Rules are checked again because fields assigned directly never triggered them. A
                // stored row with an empty PastaFotos therefore loads as invalid.
                ValidationRules.CheckRules();
            }

            private void FetchChildren(SafeDataReader dr)
            {
            }

            /// <summary>
            /// Reached through Save when the object is new. It opens a connection the same way as
            /// fetch, then inserts this object and its children over that one connection.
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
                    // Insert runs through a stored procedure whose parameters are supplied by
                    // AddInsertParameters.
                    cm.CommandText = "SIVPP_ParametrosFotos_Add";
                    AddInsertParameters(cm);

                    try
                    {
                        cm.ExecuteNonQuery();
                    }
                    catch (SqlException ex)
                    {
                        // CheckDataBaseRules always throws, so a failed insert never passes
                        // silently; only the exception type may change.
                        CheckDataBaseRules(ex);
                    }
                }
            }

            /// <summary>
            /// Parameter names must match the stored procedure, and the list mirrors FetchObject's
            /// columns. When adding a setting, update the insert, the update and the fetch
            /// together.
            /// </summary>
            private void AddInsertParameters(SqlCommand cm)
            {
                // passando os parametros para criação do objeto;
                cm.Parameters.AddWithValue("@Id", _id);
                cm.Parameters.AddWithValue("@Principal_EmpresaId", _principal_EmpresaId);
                cm.Parameters.AddWithValue("@FotoPadraoCIV", _fotoPadraoCIV);
                cm.Parameters.AddWithValue("@ValidarVideos", _validarVideos);
                cm.Parameters.AddWithValue("@PastaCopiaVideos", _pastaCopiaVideos);
                cm.Parameters.AddWithValue("@TamanhoMinimoVideo", _tamanhoMinimoVideo);
                cm.Parameters.AddWithValue("@PastaFotos", _pastaFotos);
                cm.Parameters.AddWithValue("@ValidarFotos", _validarFotos);
                cm.Parameters.AddWithValue("@MinutosAntesAbertura", _minutosAntesAbertura);
                cm.Parameters.AddWithValue("@MinutosAposAbertura", _minutosAposAbertura);
                cm.Parameters.AddWithValue("@CopiarApenasVideosVinculados", _copiarApenasVideosVinculados);
                cm.Parameters.AddWithValue("@DiasNotificacaoGravacao", _diasNotificacaoGravacao);
                cm.Parameters.AddWithValue("@TempoMaximoExecucao", _tempoMaximoExecucao);
                cm.Parameters.AddWithValue("@ExcluirSomenteVideosCopiados", _excluirSomenteVideosCopiados);
                cm.Parameters.AddWithValue("@MonitorarPastasGravacao", _monitorarPastasGravacao);
                cm.Parameters.AddWithValue("@EstimarDiasEspacoGravacao", _estimarDiasEspacoGravacao);
                cm.Parameters.AddWithValue("@CopiarVideosAoValidar", _copiarVideosAoValidar);
            }

            /// <summary>
            /// Reached through Save for existing objects. The row is written only when IsDirty, so
            /// an unchanged object sends no update command.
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

                    if (this.IsDirty)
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
                    // Update runs through a stored procedure with the same parameter set as the
                    // insert.
                    cm.CommandText = "SIVPP_ParametrosFotos_Update";
                    AddUpdateParameters(cm);

                    try
                    {
                        cm.ExecuteNonQuery();
                    }
                    catch (SqlException ex)
                    {
                        // Same error routing as the insert: a server validation error becomes
                        // DatabaseValidationException, and anything else is rethrown.
                        CheckDataBaseRules(ex);
                    }
                }
            }

            private void AddUpdateParameters(SqlCommand cm)
            {
                // passando parametros para atualizar o objeto.

                cm.Parameters.AddWithValue("@Id", _id);
                cm.Parameters.AddWithValue("@Principal_EmpresaId", _principal_EmpresaId);
                cm.Parameters.AddWithValue("@FotoPadraoCIV", _fotoPadraoCIV);
                cm.Parameters.AddWithValue("@ValidarVideos", _validarVideos);
                cm.Parameters.AddWithValue("@PastaCopiaVideos", _pastaCopiaVideos);
                cm.Parameters.AddWithValue("@TamanhoMinimoVideo", _tamanhoMinimoVideo);
                cm.Parameters.AddWithValue("@PastaFotos", _pastaFotos);
                cm.Parameters.AddWithValue("@ValidarFotos", _validarFotos);
                cm.Parameters.AddWithValue("@MinutosAntesAbertura", _minutosAntesAbertura);
                cm.Parameters.AddWithValue("@MinutosAposAbertura", _minutosAposAbertura);
                cm.Parameters.AddWithValue("@CopiarApenasVideosVinculados", _copiarApenasVideosVinculados);
                cm.Parameters.AddWithValue("@DiasNotificacaoGravacao", _diasNotificacaoGravacao);
                cm.Parameters.AddWithValue("@TempoMaximoExecucao", _tempoMaximoExecucao);
                cm.Parameters.AddWithValue("@ExcluirSomenteVideosCopiados", _excluirSomenteVideosCopiados);
                cm.Parameters.AddWithValue("@MonitorarPastasGravacao", _monitorarPastasGravacao);
                cm.Parameters.AddWithValue("@EstimarDiasEspacoGravacao", _estimarDiasEspacoGravacao);
                cm.Parameters.AddWithValue("@CopiarVideosAoValidar", _copiarVideosAoValidar);
            }

            private void UpdateChildren(SqlConnection cn)
            {
            }

            /// <summary>
            /// Deleting an object that was loaded or saved reuses the criteria-based delete with
            /// this object's own Id.
            /// </summary>
            protected override void DataPortal_DeleteSelf()
            {
                DataPortal_Delete(new Criteria(_id));
            }

            /// <summary>
            /// Also the target of the static Delete(id) through the DataPortal; it opens its own
            /// connection and reports open failures like fetch does.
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
                // excluindo o objeto
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SIVPP_ParametrosFotos_Delete";
                    // Deletes the row by Id through a stored procedure.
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
            /// Defers to the CSLA save, which picks insert, update or delete from IsNew and
            /// IsDeleted. Callers must use the returned object.
            /// </summary>
            public override ParametrosFoto Save()
            {
                return base.Save();
            }

            /// <summary>
            /// Error number 50000 is what SQL Server reports for errors raised with a message
            /// string. Such errors become DatabaseValidationException carrying the server's text,
            /// so the stored procedures can report business-rule failures; any other SqlException
            /// is rethrown.
            /// </summary>
            private void CheckDataBaseRules(SqlException ex)
            {
                if (ex.Number == 50000)
                {
                    throw new DatabaseValidationException(ex.Message);
                }
                else
                {
                    throw ex;
                }
            }
            #endregion

            #region Métodos de Segurança

            /// <summary>
            /// Tenta obter um objeto
            /// </summary>
            /// <param name="id">Id para ser obtido</param>
            /// <param name="businessObject">objeto recuperado. Null caso operação não tenha sucesso</param>
			/// <returns>Mensagem de erros gerados na execução da operação</returns>
            public static Mensagem TryGet(Guid id, out ParametrosFoto businessObject)
            {
                // The out parameter is nulled first, so any failure leaves the caller with null
                // and a filled Mensagem.
                Mensagem mensagem = new Mensagem();
                businessObject = null;

                try
                {
                    businessObject = ParametrosFoto.Get(id);
                }
                catch (Exception Ex)
                {
                    // Each Try* method hands the exception to the matching ExceptionHandlerBlock
                    // method, which writes into the Mensagem by ref instead of letting the
                    // exception escape.
                    ExceptionHandlerBlock.CatchGetBlock(Ex, ref mensagem);
                }

                return mensagem;
            }

            /// <summary>
            /// Tenta criar um novo objeto
            /// </summary>
            /// <param name="businessObject">Objeto criado. Null em caso de falha</param>
			/// <returns>Mensagem de erros gerados na execução da operação</returns>
            public static Mensagem TryNew(Guid empresaId, out ParametrosFoto businessObject)
            {
                // On failure, businessObject stays null and the Mensagem carries the error from
                // CatchNewBlock.
                Mensagem mensagem = new Mensagem();

                businessObject = null;

                try
                {
                    businessObject = ParametrosFoto.New(empresaId);
                }
                catch (Exception Ex)
                {
                    ExceptionHandlerBlock.CatchNewBlock(Ex, ref mensagem);
                }

                return mensagem;
            }

            /// <summary>
            /// Tenta excluir um objeto
            /// </summary>
            /// <param name="id">Id do objeto a ser excluido</param>
			/// <returns>Mensagem de erros gerados na execução da operação</returns>
            public static Mensagem TryDelete(Guid id)
            {
                // A failed delete is reported only through the returned Mensagem; nothing is
                // thrown to the caller.
                Mensagem mensagem = new Mensagem();
                try
                {
                    Delete(id);
                }
                catch (Exception ex)
                {
                    ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
                }
                return mensagem;
            }

            /// <summary>
            /// Tenta salvar o objeto especificado
            /// </summary>
            /// <param name="businessObject">Objeto a ser salvo</param>
			/// <returns>Mensagem de erros gerados na execução da operação</returns>
            public static Mensagem TrySave(ref ParametrosFoto businessObject)
            {
                // A null argument is thrown and caught at once, so the ArgumentoNulo message can
                // carry the stack trace; nothing is saved.
                Mensagem mensagem = new Mensagem();

                try
                {
                    if (businessObject == null)
                        throw new ArgumentNullException("businessObject");
                }
                catch (Exception ex)
                {
                    mensagem = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                    return mensagem;
                }

                try
                {
                    // An invalid object is not saved. The message lists its broken rules, and the
                    // caller's reference is left unchanged.
                    if (!businessObject.IsValid)
                    {
                        mensagem = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                        return mensagem;
                    }

                    // Pending edits are committed before saving. The saved object returned by Save
                    // replaces the caller's reference through ref; if Save throws, the reference
                    // keeps the previous object.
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
        }

        /// <summary>
        /// Search criteria for the settings. Properties set to non-empty values are turned by
        /// GetFilter into a SQL filter string, which ParametrosFotosViewListInfo.Get consumes.
        /// </summary>
        [Serializable()]
        public class ParametrosFotosPesquisa : Csla.Core.BusinessBase, OtimizaCsla.ISearchBase
        {
            #region Variáveis

            /// <summary>
            /// Holds the last filter built; only GetFilter assigns it, so Filter returns empty
            /// until GetFilter has run.
            /// </summary>
            private string _filter = string.Empty;
            /// <summary>
            /// Guid.Empty means "no Id condition" when the filter is built.
            /// </summary>
            private Guid _id = Guid.Empty;
            private Guid _principal_EmpresaId = Guid.Empty;
            private string _fotoPadraoCIV = string.Empty;
            /// <summary>
            /// Free-text term matched against FotoPadraoCIV inside a parenthesized group; an empty
            /// value adds no group.
            /// </summary>
            private string _genericFilter = string.Empty;

            #endregion

            #region Get and Set do Filter

            /// <summary>
            /// Recupera o Filter
            /// </summary>
            public string Filter
            {
                get { return _filter; }
            }

            /// <summary>
            /// Recupera e configura o Id
            /// </summary>
            [System.ComponentModel.DataObjectField(true, false)]
            public Guid Id
            {
                get { return _id; }
                set
                {
                    // Changes go through PropertyHasChanged like in the settings object.
                    if (!_id.Equals(value))
                    {
                        _id = value;
                        PropertyHasChanged("Id");
                    }
                }
            }

            /// <summary>
            /// Recupera e configura a Principal_EmpresaId
            /// </summary>
            public Guid Principal_EmpresaId
            {
                get { return _principal_EmpresaId; }
                set
                {
                    if (!_principal_EmpresaId.Equals(value))
                    {
                        _principal_EmpresaId = value;
                        PropertyHasChanged("Principal_EmpresaId");
                    }
                }
            }

            /// <summary>
            /// Recupera e configura a FotoPadraoCIV
            /// </summary>
            public string FotoPadraoCIV
            {
                get { return _fotoPadraoCIV; }
                set
                {
                    // Null becomes empty, but unlike the settings object the value is not trimmed,
                    // so surrounding spaces end up inside the LIKE pattern.
                    if (value == null) value = string.Empty;
                    if (!_fotoPadraoCIV.Equals(value))
                    {
                        _fotoPadraoCIV = value;
                        PropertyHasChanged("FotoPadraoCIV");
                    }
                }
            }

            /// <summary>
            /// Recupera e configura o GenericFilter
            /// </summary>
            public string GenericFilter
            {
                get { return _genericFilter; }
                set
                {
                    // Null becomes empty, so GetFilter's comparison with string.Empty covers both
                    // cases.
                    if (value == null) value = string.Empty;
                    if (!_genericFilter.Equals(value))
                    {
                        _genericFilter = value;
                        PropertyHasChanged("GenericFilter");
                    }
                }
            }

            #endregion

            #region Metodos

            /// <summary>
            /// Construtor
            /// </summary>
            private ParametrosFotosPesquisa()
            {
            }

            /// <summary>
            /// Método que gera o BO
            /// </summary>            
            public static ParametrosFotosPesquisa New()
            {
                // The constructor is private, so this is the only way to get a search object.
                return new ParametrosFotosPesquisa();
            }

            /// <summary>
            /// Método que gera o filtro da procedure
            /// </summary>            
            public string GetFilter()
            {
                System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US");
                System.Text.StringBuilder builderFilter = new System.Text.StringBuilder();

                // Each condition is appended with a trailing " AND ", which is trimmed at the end.
                // Guid.Empty adds nothing.
                if (_id != Guid.Empty)
                {
                    // The Guid is formatted in its default hyphenated 36-character form inside
                    // quotes.
                    builderFilter.Append(String.Format("Id = '{0}' AND ", _id));
                }

                if (_principal_EmpresaId != Guid.Empty)
                {
                    builderFilter.Append(String.Format("Principal_EmpresaId = '{0}' AND ", _principal_EmpresaId));
                }

                if (!String.IsNullOrEmpty(_fotoPadraoCIV))
                {
                    // The value passes through FilterParser.Parse before being embedded, and it
                    // matches anywhere in the column because of the surrounding % signs.
                    builderFilter.Append(String.Format("FotoPadraoCIV LIKE '%{0}%' AND ", FilterParser.Parse(_fotoPadraoCIV)));
                }
                
                // The group is appended after any AND conditions. With company g and generic term
                // p, the text is "Principal_EmpresaId = 'g' AND (FotoPadraoCIV LIKE '%p%' OR )",
                // and the " OR )" step below then yields "... LIKE '%p%')".
                if (_genericFilter != string.Empty)
                {
                    // The parsed form is kept in a local, so the field keeps the text as entered.
                    string genericFilter = OtimizaCsla.FilterParser.Parse(_genericFilter);

                    builderFilter.Append("(");

                    builderFilter.Append(String.Format("FotoPadraoCIV LIKE '%{0}%' OR ", genericFilter));
                    
                    builderFilter.Append(")");
                }


                // Every fragment appended above is longer than five characters, so the Substring
                // checks below never run past the start of the string.
                String outFilter = builderFilter.ToString();

                // removendo OR ou AND sobrando no final da string
                if (outFilter != string.Empty && outFilter.Substring(outFilter.Length - 5, 5) == " AND ")
                {
                    // Trims a trailing " AND " left by the last condition; for example, "Id = 'x'
                    // AND " becomes "Id = 'x'".
                    outFilter = outFilter.Remove(outFilter.Length - 5, 5);
                }
                if (outFilter != string.Empty && outFilter.Substring(outFilter.Length - 5, 5) == " OR )")
                {
                    // Removes four characters starting at " OR )", namely " OR ", and keeps the
                    // closing parenthesis, so "'%p%' OR )" becomes "'%p%')".
                    outFilter = outFilter.Remove(outFilter.Length - 5, 4);
                }

                // Stored so the Filter property returns the same text as this call.
                _filter = outFilter;
                return _filter;
            }

            #endregion
        }
    }
}
