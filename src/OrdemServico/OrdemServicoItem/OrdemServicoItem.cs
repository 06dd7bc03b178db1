/*
 * Represents one service line of a service order as a CSLA business object. It holds the service,
 * its price, a percentage discount and a cash discount with their caps, the net value, the status,
 * and the validity and conclusion data. The factory methods go through DataPortal to the
 * DataPortal_* handlers, and each handler opens its own SqlConnection and runs one stored
 * procedure. The price and discount setters keep ValorLiquido recalculated, and saving turns a
 * cash discount into a percentage. SQL errors are mapped by constraint name to
 * DatabaseValidationException, and AtualizarDadosServico loads prices, caps and the due date from
 * a contract or the service catalog.
 */
using System;
using System.Data.SqlClient;
using SIVPP.Library.Listas;
using SIVPP_Mensagens.ResourcesFile;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;
using SIVPP.Library.Servico;
using SIVPP.Library.Contato.ContatosServicos;

namespace SIVPP.Library.OrdemServico.OrdemServicoItem
{
    [Serializable]
    public class OrdemServicoItem : PrincipalLibrary.Historicos.HistoricoBusinessBase<OrdemServicoItem>
    {
        #region Atributos

        /// <summary>
        /// Starts as a fresh Guid so a new item has its key before it is inserted. FetchObject
        /// overwrites it with the stored key, and GetIdValue returns it as the CSLA identity.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        [NotNotifyPropertyChange]
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Has no setter and is assigned only by DataPortal_Create and FetchObject.
        /// AtualizarDadosServico uses it to look up the order's opening date.
        /// </summary>
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;
        [NotNotifyPropertyChange]
        public Guid SIVPP_OrdensServicoId
        {
            get
            {
                return _sIVPP_OrdensServicoId;
            }
        }

        /// <summary>
        /// Like the order id, this is filled only from the create criteria or the reader.
        /// AddCommonRules requires it to be non-empty and at most 20 characters.
        /// </summary>
        private string _sIVPP_OrdensServicoNumero = string.Empty;
        public string SIVPP_OrdensServicoNumero
        {
            get
            {
                return this._sIVPP_OrdensServicoNumero;
            }
        }

        private string _tipoServico = string.Empty;
        public string TipoServico
        {
            get
            {
                return this._tipoServico;
            }
            set
            {
                // Null becomes empty and padding is trimmed before the comparison, so "  " becomes
                // "" and fails the required rule. Re-entering the same text with padding does not
                // mark the object dirty.
                value = value ?? string.Empty;
                value = value.Trim();

                if (!this._tipoServico.Equals(value))
                {
                    this._tipoServico = value;
                    this.PropertyHasChanged("TipoServico");
                }
            }
        }

        public string TipoServicoString
        {
            get
            {
                // Display text derived from the stored code through the list-value mapping; it is
                // not persisted.
                return TipoServicoGarrariaListValue.GetValor(TipoServicoGarrariaListValue.GetEnum(_tipoServico));
            }
        }

        private Guid _sIVPP_ServicosId = Guid.Empty;
        [NotNotifyPropertyChange]
        public Guid SIVPP_ServicosId
        {
            get
            {
                return this._sIVPP_ServicosId;
            }
            set
            {
                // Changing the service here does not reload price, caps or validity;
                // AtualizarDadosServico does that, and it reads this field to choose what to load.
                if (!this._sIVPP_ServicosId.Equals(value))
                {
                    this._sIVPP_ServicosId = value;
                    this.PropertyHasChanged("SIVPP_ServicosId");
                }
            }
        }

        private decimal _valor;
        public decimal Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                if (!this._valor.Equals(value))
                {
                    this._valor = value;
                    this.PropertyHasChanged("Valor");
                    // Keeps the net value in step with the price, e.g. Valor 200 with Desconto 10
                    // gives ValorLiquido 180.
                    RecalcularValorLiquido();
                }
            }
        }

        private decimal _desconto;
        public decimal Desconto
        {
            get
            {
                return this._desconto;
            }
            set
            {
                if (!this._desconto.Equals(value))
                {
                    this._desconto = value;
                    this.PropertyHasChanged("Desconto");
                    // Desconto is a percentage, and DescontoMaximoRule is registered on this
                    // property, so it is checked against DescontoMaximo when the value changes.
                    RecalcularValorLiquido();
                }
            }
        }

        /// <summary>
        /// Percentage cap read by DescontoMaximoRule. That rule is bound to "Desconto", so changing
        /// only the cap does not re-evaluate it.
        /// </summary>
        private decimal _descontoMaximo;
        public decimal DescontoMaximo
        {
            get
            {
                return this._descontoMaximo;
            }
            set
            {
                if (!this._descontoMaximo.Equals(value))
                {
                    this._descontoMaximo = value;
                    this.PropertyHasChanged("DescontoMaximo");
                }
            }
        }

        /// <summary>
        /// Discount in currency. It does not recalculate ValorLiquido and is not read by
        /// FetchObject, so it is 0 after Get. Only the save parameter builders turn it into a
        /// percentage.
        /// </summary>
        private decimal _descontoReais;
        public decimal DescontoReais
        {
            get
            {
                return this._descontoReais;
            }
            set
            {
                if (!this._descontoReais.Equals(value))
                {
                    this._descontoReais = value;
                    this.PropertyHasChanged("DescontoReais");
                }
            }
        }

        /// <summary>
        /// Cash cap checked by DescontoReaisRule. It is never sent to the database and is filled
        /// only by AtualizarDadosServico or AtualizarDescontosMaximo.
        /// </summary>
        private decimal _descontoMaximoReais;
        public decimal DescontoMaximoReais
        {
            get
            {
                return this._descontoMaximoReais;
            }
            set
            {
                if (!this._descontoMaximoReais.Equals(value))
                {
                    this._descontoMaximoReais = value;
                    this.PropertyHasChanged("DescontoMaximoReais");
                }
            }
        }

        /// <summary>
        /// Also written by RecalcularValorLiquido and, without notification, by the save parameter
        /// builders when a cash discount applies.
        /// </summary>
        private decimal _valorLiquido;
        public decimal ValorLiquido
        {
            get
            {
                return this._valorLiquido;
            }
            set
            {
                if (!this._valorLiquido.Equals(value))
                {
                    this._valorLiquido = value;
                    this.PropertyHasChanged("ValorLiquido");
                }
            }
        }

        /// <summary>
        /// New items start Aberta, and the value is stored as its code through SituacaoCodigo.
        /// </summary>
        private StatusOrdemServicoItemEnum _situacao = StatusOrdemServicoItemEnum.Aberta;
        [NotNotifyPropertyChange]
        public StatusOrdemServicoItemEnum Situacao
        {
            get
            {
                return this._situacao;
            }
            set
            {
                if (!this._situacao.Equals(value))
                {
                    this._situacao = value;
                    this.PropertyHasChanged("Situacao");
                }
            }
        }

        /// <summary>
        /// Shares _situacao with Situacao. The setter turns the code into the enum, and the change
        /// is raised under "SituacaoCodigo" so its required rule runs.
        /// </summary>
        [NotNotifyPropertyChange]
        public string SituacaoCodigo
        {
            get
            {
                return StatusOrdemServicoItemListValue.GetCodigo(_situacao);
            }
            set
            {
                // The code is turned into the enum before the comparison, so a code that maps to
                // the current status makes no change.
                StatusOrdemServicoItemEnum tipoValue = StatusOrdemServicoItemListValue.GetEnum(value);

                if (!_situacao.Equals(tipoValue))
                {
                    _situacao = tipoValue;
                    PropertyHasChanged("SituacaoCodigo");
                }
            }
        }

        public string SituacaoValor
        {
            get
            {
                return StatusOrdemServicoItemListValue.GetValor(this._situacao);
            }
        }

        /// <summary>
        /// Validity in days, set only by AtualizarDadosServico from the service catalog. It is
        /// neither loaded nor saved here.
        /// </summary>
        private int _validadeDias = 0;
        public int ValidadeDias
        {
            get
            {
                return this._validadeDias;
            }
            protected set
            {
                if (!this._validadeDias.Equals(value))
                {
                    this._validadeDias = value;
                    this.PropertyHasChanged("ValidadeDias");
                }
            }
        }

        /// <summary>
        /// Validity in months, also taken from the catalog by AtualizarDadosServico and used with
        /// ValidadeDias to compute DataVencimento.
        /// </summary>
        private int _validadeMes = 0;
        public int ValidadeMes
        {
            get
            {
                return this._validadeMes;
            }
            protected set
            {
                if (!this._validadeMes.Equals(value))
                {
                    this._validadeMes = value;
                    this.PropertyHasChanged("ValidadeMes");
                }
            }
        }

        /// <summary>
        /// Computed only in AtualizarDadosServico and not persisted. The getter drops any time of
        /// day.
        /// </summary>
        private DateTime _dataVencimento = DateTime.MinValue;
        public DateTime DataVencimento
        {
            get
            {
                return this._dataVencimento.Date;
            }
            protected set
            {
                if (!this._dataVencimento.Equals(value))
                {
                    this._dataVencimento = value;
                    this.PropertyHasChanged("DataVencimento");
                }
            }
        }

        /// <summary>
        /// Defaults to true for new items; it is loaded and saved as is.
        /// </summary>
        private bool _inspecao = true;
        public bool Inspecao
        {
            get
            {
                return this._inspecao;
            }
            set
            {
                if (!this._inspecao.Equals(value))
                {
                    this._inspecao = value;
                    this.PropertyHasChanged("Inspecao");
                }
            }
        }

        private bool _emitiuSegundaVia = false;
        public bool EmitiuSegundaVia
        {
            get
            {
                return this._emitiuSegundaVia;
            }
            set
            {
                if (!this._emitiuSegundaVia.Equals(value))
                {
                    this._emitiuSegundaVia = value;
                    this.PropertyHasChanged("EmitiuSegundaVia");
                }
            }
        }

        /// <summary>
        /// DateTime.MinValue means not concluded. It is saved as DBNull, and SafeDataReader gives
        /// MinValue back for a null column, so the round trip keeps the meaning.
        /// </summary>
        private DateTime _dataConclusao = DateTime.MinValue;
        [NotNotifyPropertyChange]
        public DateTime DataConclusao
        {
            get
            {
                return this._dataConclusao;
            }
            set
            {
                if (!this._dataConclusao.Equals(value))
                {
                    this._dataConclusao = value;
                    this.PropertyHasChanged("DataConclusao");
                }
            }
        }

        public string DataConclusaoString
        {
            get
            {
                // An item with no conclusion date shows an empty string instead of a formatted
                // minimum date.
                if (this._dataConclusao == DateTime.MinValue)
                    return string.Empty;

                // The "s" pattern gives the sortable form yyyy-MM-ddTHH:mm:ss, which does not
                // depend on the culture.
                return _dataConclusao.ToString(@"s");
            }
        }

        bool _documentoImpresso;
        public bool DocumentoImpresso
        {
            get
            {
                return this._documentoImpresso;
            }
            set
            {
                if (!this._documentoImpresso.Equals(value))
                {
                    this._documentoImpresso = value;
                    this.PropertyHasChanged("DocumentoImpresso");
                }
            }
        }

        /// <summary>
        /// Lets CSLA compare and track instances by the item key.
        /// </summary>
        protected override object GetIdValue()
        {
            return this._id;
        }
        #endregion

        #region BusinessRules
        /// <summary>
        /// These rules read instance fields, so they are registered per instance. Each is tied to
        /// the property the user edits, not to its cap.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            ValidationRules.AddInstanceRule(DescontoMaximoRule, "Desconto");
            ValidationRules.AddInstanceRule(DescontoReaisRule, "DescontoReais");
        }

        private bool DescontoMaximoRule(Object target, RuleArgs e)
        {
            // Only a value above the cap breaks the rule, so a discount equal to it passes. With a
            // cap of 10, 10 is valid and 10.5 is broken.
            if (_desconto > _descontoMaximo)
            {
                e.Description = string.Format("O desconto deve ser menor que o valor máximo permitido de {0:0.00}%", _descontoMaximo);
                return false;
            }

            return true;
        }

        private bool DescontoReaisRule(Object target, RuleArgs e)
        {
            // Also passes on equality. When no cash cap was loaded, DescontoMaximoReais stays 0,
            // so any positive cash discount breaks the rule.
            if (DescontoReais > DescontoMaximoReais)
            {
                e.Description = string.Format("O desconto deve ser menor que o valor máximo permitido de R$ {0:0.00}", DescontoMaximoReais);
                return false;
            }

            return true;
        }

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // The order number is checked here, but only the create criteria or the reader can set
            // it.
            ValidationRules.AddRule(CommonRules.StringRequired, "SIVPP_OrdensServicoNumero");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("SIVPP_OrdensServicoNumero", 20));

            ValidationRules.AddRule(CommonRules.StringRequired, "TipoServico", "Selecione um Tipo de Serviço");

            ValidationRules.AddRule(CommonRules.StringRequired, "SituacaoCodigo");

            // GuidRequired fails on Guid.Empty, which is also the initial value, so a new item
            // stays invalid until a service is chosen.
            ValidationRules.AddRule(CommonRules.GuidRequired, "SIVPP_ServicosId", "Selecione um Serviço");
        }

        /// <summary>
        /// Runs the shared rules first; AddCustomRules currently adds nothing.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Authorization

        /// <summary>
        /// Each of these static checks asks whether the current CSLA principal has one named role,
        /// so callers can test access to a report without an instance.
        /// </summary>
        public static bool CanGetRelatorioInspecaoGetObject()
        {
            return ApplicationContext.User.IsInRole("RelatorioInspecaoExecutar");
        }

        public static bool CanRelatorioRTQ5GetObject()
        {
            return ApplicationContext.User.IsInRole("RelatorioRTQ5Executar");
        }

        public static bool CanRelatorioInspecaoEscopoGetObject()
        {
            return ApplicationContext.User.IsInRole("RelatorioInspecaoEscopoExecutar");
        }

        public static bool CanRelatorioInspecaoVencerGetObject()
        {
            return ApplicationContext.User.IsInRole("RelatorioInspecaoVencerExecutar");
        }

        public static bool CanRelatorioOSEmitidasGetObject()
        {
            return ApplicationContext.User.IsInRole("RelatorioOSEmitidasExecutar");
        }

        public static bool CanRelatorioOSIndicacaoGetObject()
        {
            return ApplicationContext.User.IsInRole("RelatorioOSIndicacaoExecutar");
        }

        public static bool CanRelatorioServicosRealizadosGetObject()
        {
            return ApplicationContext.User.IsInRole("RelatorioServicosRealizadosExecutar");
        }
        #endregion

        #region Construtores

        /// <summary>
        /// Construtor
        /// </summary>
        protected OrdemServicoItem() { /* Force Use of Factory Methods */ }
        #endregion

        #region Factory Methods

        /// <summary>
        /// DataPortal_Create is marked RunLocal, so the new item is built in the calling process
        /// with the parent order's id and number.
        /// </summary>
        public static OrdemServicoItem New(Guid ordemServicoId, string numeroOs)
        {
            return DataPortal.Create<OrdemServicoItem>(new CreateCriteria(ordemServicoId, numeroOs));
        }

        /// <summary>
        /// Goes through DataPortal_Fetch; if no row matches, FetchObject throws
        /// RowNotFoundException.
        /// </summary>
        public static OrdemServicoItem Get(Guid id)
        {
            return DataPortal.Fetch<OrdemServicoItem>(new Criteria(id));
        }

        public static void Delete(Guid id)
        {
            // The item is loaded first because deletion goes through a saved instance. Delete
            // marks it deleted, ApplyEdit commits the edit level, and Save then runs
            // DataPortal_DeleteSelf.
            OrdemServicoItem ce = OrdemServicoItem.Get(id);

            ce.Delete();
            ce.ApplyEdit();
            ce.Save();
        }
        #endregion

        #region Data Access

        [Serializable()]
        protected class CreateCriteria
        {
            public Guid OrdemServicoId;
            public string NumeroOs;

            public CreateCriteria(Guid ordemServicoId, string numeroOs)
            {
                this.OrdemServicoId = ordemServicoId;
                this.NumeroOs = numeroOs;
            }
        }

        [RunLocal()]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            // Written to the fields because these properties have no setters.
            _sIVPP_OrdensServicoId = criteria.OrdemServicoId;
            _sIVPP_OrdensServicoNumero = criteria.NumeroOs;

            // Rules are checked right after, so a new item reports the missing service and service
            // type at once.
            ApplyEdit();
            ValidationRules.CheckRules();
        }

        [Serializable()]
        protected class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                this.Id = id;
            }
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // A failure to open the connection is wrapped in DatabaseConnectionException together
            // with the connection. Insert, update and delete use the same pattern.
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

                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = @"SIVPP_OrdensServicoItens_Get";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // The row must be read first, because the next step looks up the catalog by
                    // the service id it loads.
                    FetchObject(dr);

                    FetchChildren(dr);

                    // Rules are checked right after loading so that broken rules from stored data
                    // show up at once. The discount rules check against the limits refreshed in
                    // the previous step.
                    ValidationRules.CheckRules();
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read, and an empty result counts as "not found".
            if (!dr.Read())
                throw new RowNotFoundException();

            // Fields are set directly, so no change notification, dirty marking or net-value
            // recalculation happens, and ValorLiquido keeps its stored value. Any read error, such
            // as a missing column, is wrapped in DataReaderException.
            try
            {
                // Carrega as propriedades de leitura
                _id = dr.GetGuid("Id");
                _sIVPP_OrdensServicoId = dr.GetGuid("SIVPP_OrdensServicoId");
                _sIVPP_OrdensServicoNumero = dr.GetString("SIVPP_OrdensServicoNumero");
                _tipoServico = dr.GetString("TipoServico");
                _sIVPP_ServicosId = dr.GetGuid("SIVPP_ServicosId");
                _valor = dr.GetDecimal("Valor");
                _desconto = dr.GetDecimal("Desconto");
                _descontoMaximo = dr.GetDecimal("DescontoMaximo");
                _valorLiquido = dr.GetDecimal("ValorLiquido");
                // Situacao is stored as its code, and the same mapping that SituacaoCodigo uses
                // turns it back into the enum.
                _situacao = StatusOrdemServicoItemListValue.GetEnum(dr.GetString("Situacao"));
                _inspecao = dr.GetBoolean("Inspecao");
                _emitiuSegundaVia = dr.GetBoolean("EmitiuSegundaVia");
                _dataConclusao = dr.GetDateTime("DataConclusao");
                _documentoImpresso = dr.GetBoolean("DocumentoImpresso");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// There are no child collections. This only refreshes the discount caps from the service
        /// catalog, because DescontoMaximoReais is never stored and the rule checks need a cap.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
            AtualizarDescontosMaximo();
        }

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

                // UpdateChildren does nothing, so only the insert reaches the database.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_OrdensServicoItens_Add";

                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on every path, so a SqlException is never
                    // swallowed here.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoNumero", _sIVPP_OrdensServicoNumero);
            cm.Parameters.AddWithValue("@TipoServico", _tipoServico);
            cm.Parameters.AddWithValue("@SIVPP_ServicosId", _sIVPP_ServicosId);
            cm.Parameters.AddWithValue("@Valor", _valor);
            // Only a positive cash discount on a nonzero price triggers the conversion. Otherwise
            // the stored Desconto percentage and the current net value are saved as they are.
            if (DescontoReais > 0 && Valor != 0)
            {
                // Example: Valor 250 with DescontoReais 25 gives desconto 10 and ValorLiquido
                // 225.00. With Valor 300 and 100 off, desconto is 33.33… and ValorLiquido rounds
                // to 200.00. Only the parameter gets this percentage; _desconto is left as it was.
                decimal desconto = (_descontoReais * 100) / Valor;
                _valorLiquido = Math.Round((_valor * (1 - ((desconto) / 100))), 2);
                cm.Parameters.AddWithValue("@Desconto", desconto);
            }
            else
                cm.Parameters.AddWithValue("@Desconto", _desconto);
            cm.Parameters.AddWithValue("@DescontoMaximo", _descontoMaximo);
            // This must come after the branch above, because that branch may overwrite
            // _valorLiquido.
            cm.Parameters.AddWithValue("@ValorLiquido", _valorLiquido);
            // The status is saved as its code, the same form FetchObject reads back.
            cm.Parameters.AddWithValue("@Situacao", SituacaoCodigo);
            cm.Parameters.AddWithValue("@Inspecao", _inspecao);
            cm.Parameters.AddWithValue("@EmitiuSegundaVia", _emitiuSegundaVia);
            // The MinValue "no conclusion" marker becomes SQL NULL.
            if (_dataConclusao == DateTime.MinValue)
                cm.Parameters.AddWithValue("@DataConclusao", DBNull.Value);
            else
                cm.Parameters.AddWithValue("@DataConclusao", _dataConclusao);
            cm.Parameters.AddWithValue("@DocumentoImpresso", _documentoImpresso);
        }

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

                // A clean object skips the UPDATE, but UpdateChildren still runs.
                if (base.IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_OrdensServicoItens_Update";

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
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoNumero", _sIVPP_OrdensServicoNumero);
            cm.Parameters.AddWithValue("@TipoServico", _tipoServico);
            cm.Parameters.AddWithValue("@SIVPP_ServicosId", _sIVPP_ServicosId);
            cm.Parameters.AddWithValue("@Valor", _valor);
            // This is the same cash-to-percentage conversion as in AddInsertParameters; both must
            // change together, or insert and update would store different net values.
            if (DescontoReais > 0 && Valor != 0)
            {
                decimal desconto = (_descontoReais * 100) / Valor;
                _valorLiquido = Math.Round((_valor * (1 - ((desconto) / 100))), 2);
                cm.Parameters.AddWithValue("@Desconto", desconto);
            }
            else
                cm.Parameters.AddWithValue("@Desconto", _desconto);
            cm.Parameters.AddWithValue("@DescontoMaximo", _descontoMaximo);
            cm.Parameters.AddWithValue("@ValorLiquido", _valorLiquido);
            cm.Parameters.AddWithValue("@Situacao", SituacaoCodigo);
            cm.Parameters.AddWithValue("@Inspecao", _inspecao);
            cm.Parameters.AddWithValue("@EmitiuSegundaVia", _emitiuSegundaVia);
            if (_dataConclusao == DateTime.MinValue)
                cm.Parameters.AddWithValue("@DataConclusao", DBNull.Value);
            else
                cm.Parameters.AddWithValue("@DataConclusao", _dataConclusao);
            cm.Parameters.AddWithValue("@DocumentoImpresso", _documentoImpresso);

        }

        /// <summary>
        /// Called after insert and update but has no work to do, since the item has no children.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Deletes by the item's own key through the same path as a criteria delete.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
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

                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = @"SIVPP_OrdensServicoItens_Delete";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Foreign-key errors from dependent records come through here and are turned
                    // into readable messages.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Only forwards to base.Save. As with any CSLA Save, callers must keep the returned
        /// object.
        /// </summary>
        public override OrdemServicoItem Save()
        {
            return base.Save();
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // The checks match constraint names in the message text, and the first match wins, so
            // the order of these branches matters.
            if (ex.Message.Contains("IX_SIVPP_OrdensServicoItens_Servico"))
            {
                throw new DatabaseValidationException(
                    string.Format(MensagemRestricao.IX_SIVPP_OrdensServicoItens_Servico)
                    );
            }
            else if (ex.Message.Contains("IX_SIVPP_OrdensServicoItens_SIVPP_OrdensServicoId_SIVPP_ServicosId"))
            {
                throw new DatabaseValidationException(
                    string.Format(MensagemRestricao.IX_SIVPP_OrdensServicoItens_Servico)
                    );
            }
            else if (ex.Message.Contains("FK_SIVPP_OrdensServicoItens_SIVPP_OrdensServico"))
            {
                throw new DatabaseValidationException(
                    string.Format(MensagemRestricao.FK_SIVPP_OrdensServicoItens_SIVPP_OrdensServico_Cadastro)
                    );
            }
            else if (ex.Message.Contains("FK_SIVPP_CIPP_SIVPP_OrdensServicoItens"))
            {
                // The service id is formatted into the message so the user can see which service
                // has dependent records.
                throw new DatabaseValidationException(
                    string.Format(MensagemRestricao.FK_SIVPP_CIPP_SIVPP_OrdensServicoItens_Exclusao, this._sIVPP_ServicosId)
                    );
            }
            else if (ex.Message.Contains("FK_SIVPP_CIV_SIVPP_OrdensServicoItens"))
            {
                throw new DatabaseValidationException(
                    string.Format(MensagemRestricao.FK_SIVPP_CIV_SIVPP_OrdensServicoItens_Exclusao, this._sIVPP_ServicosId)
                    );
            }
            else if (ex.Message.Contains("FK_SIVPP_DadosRNCCIPP_SIVPP_OrdensServicoItens"))
            {
                throw new DatabaseValidationException(
                    MensagemRestricao.FK_SIVPP_DadosRNCCIPP_SIVPP_OrdensServicoItens_Exclusao
                    );
            }
            else if (ex.Message.Contains("FK_SIVPP_DadosRNCCIV_SIVPP_OrdensServicoItens"))
            {
                throw new DatabaseValidationException(
                    MensagemRestricao.FK_SIVPP_DadosRNCCIV_SIVPP_OrdensServicoItens_Exclusao
                    );
            }
            else if (ex.Message.Contains("FK_SIVPP_OrdensServicoItens_SIVPP_Servicos"))
            {
                throw new DatabaseValidationException(
                    string.Format(MensagemRestricao.FK_SIVPP_OrdensServicoItens_SIVPP_Servicos_Cadastro)
                    );
            }
            else if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            else
            {
                throw ex;
            }
        }

        #endregion

        #region Metodos Temporarios

        public void AtualizarDadosServico(Guid contratanteId)
        {
            // The order is looked up first; its first entry supplies the opening date used at the
            // end.
            OrdemServicoViewListInfo ov = OrdemServicoViewListInfo.GetById(this._sIVPP_OrdensServicoId);

            // With no service chosen, the price and both discounts are zeroed. The caps, validity
            // and due date keep their earlier values.
            if (this._sIVPP_ServicosId == Guid.Empty)
            {
                Valor = 0;
                Desconto = 0;
                DescontoReais = 0;
                return;
            }

            bool recuperouPrecoEAliquotaIsencaoContrato = false;

            // A contract price for this contractor and service takes priority over the catalog.
            if (contratanteId != Guid.Empty)
            {
                ContatoServicosViewListInfo cs = ContatoServicosViewListInfo.GetByContatoIdServicoId(contratanteId, _sIVPP_ServicosId);

                if (cs.Count > 0)
                {
                    ContatoServicosViewChildInfo csv = cs[0];
                    Valor = csv.Valor;
                    // Setting Valor then Desconto to 0 leaves ValorLiquido equal to the price.
                    Desconto = 0;
                    DescontoMaximo = csv.DescontoMaximo;
                    DescontoReais = 0;
                    DescontoMaximoReais = csv.DescontoReais;
                    recuperouPrecoEAliquotaIsencaoContrato = true;
                }
            }

            ServicoViewListInfo svl = ServicoViewListInfo.GetById(this._sIVPP_ServicosId);

            // Even when a contract price was found, a service missing from the catalog zeroes the
            // price and stops before the validity is set.
            if (svl.Count == 0)
            {
                Valor = 0;
                Desconto = 0;
                DescontoReais = 0;
                return;
            }

            ServicoViewChildInfo sv = svl[0];

            // The catalog price and caps are used only when no contract price was found; validity
            // always comes from the catalog.
            if (!recuperouPrecoEAliquotaIsencaoContrato)
            {
                Valor = sv.Valor;
                Desconto = 0;
                DescontoMaximo = sv.DescontoMaximo;
                DescontoReais = 0;
                DescontoMaximoReais = sv.DescontoReais;
            }
            ValidadeDias = sv.ValidadeDia;
            ValidadeMes = sv.ValidadeMes;

            // Days are added before months. Because AddMonths clamps to the end of a month, doing
            // them in the other order can give a different due date.
            DateTime data = ov[0].DataAbertura;
            data = data.AddDays(this._validadeDias);
            DataVencimento = data.AddMonths(this._validadeMes);
        }

        protected void RecalcularValorLiquido()
        {
            // No rounding is done here, so Valor 99.99 with Desconto 15 gives 84.9915. Only the
            // cash-discount branch at save rounds to 2 places.
            ValorLiquido = this._valor * (1 - (this._desconto / 100));
        }

        private void AtualizarDescontosMaximo()
        {
            // Writes the fields directly, so loading does not mark the object dirty. If the
            // service is not in the catalog, the stored DescontoMaximo stays and
            // DescontoMaximoReais stays 0.
            ServicoViewListInfo lista = ServicoViewListInfo.GetById(_sIVPP_ServicosId);

            if (lista.Count > 0)
            {
                _descontoMaximo = lista[0].DescontoMaximo;
                _descontoMaximoReais = lista[0].DescontoReais;
            }
        }
        #endregion
    }
}
