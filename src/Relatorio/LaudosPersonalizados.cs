/*
 * Builds a flat, read-only snapshot of one service order for custom reports. The private
 * constructor, reached through GetLaudosPersonalizados, takes the order and then loads, in a fixed
 * order, its contracting party, driver and owner contacts, its CIPP and CIV records, its first
 * vehicle, its first equipment and its first financial entry. It copies each of these into private
 * fields that getter-only properties expose. Text values pass through ValidateIsEmpty, so an empty
 * string is stored as "ND". The load stops after the vehicle step when the order has no vehicle.
 * GetDataSetRepresentation and SaveXmlSchema then give the finished object to an adapter that
 * turns it into a DataSet, and can write that set's XML schema to a file.
 */
using System;
using System.Collections.Generic;
using SIVPP.Library.Listas;

namespace SIVPP.Library.Relatorio
{
    /// <summary>
    /// Marked serializable so the object can be serialized like other CSLA business objects.
    /// Because it derives from CSLA's read-only base and declares only getters, every value is
    /// fixed once the constructor returns. Callers can read the snapshot but cannot change it.
    /// </summary>
    [Serializable()]
    public class LaudosPersonalizados : Csla.ReadOnlyBase<LaudosPersonalizados>
    {
        #region Membros da Classe

        #region OS
        /// <summary>
        /// The OS fields are copied from the order in the constructor, either the caller's instance
        /// or a freshly fetched copy. When the factory receives a null order, the Guid ids stay
        /// Guid.Empty and the strings stay empty.
        /// </summary>
        private Guid _osId = Guid.Empty;
        private string _osNumero = String.Empty;
        private string _osPlaca = String.Empty;
        private string _osChassi = String.Empty;
        private Guid _osUsuarioId = Guid.Empty;
        private Guid _osContratanteId = Guid.Empty;
        private Guid _osIndicacaoId = Guid.Empty;
        private Guid _osProprietarioId = Guid.Empty;
        private Guid _osCondutorId = Guid.Empty;
        /// <summary>
        /// Holds only the date part of the opening moment, because the constructor stores
        /// DataAbertura.Date. An order opened at 14:30 is kept as midnight of that same day. The
        /// return and due dates below keep whatever time part the order had.
        /// </summary>
        private DateTime _osDataAbertura;
        private DateTime _osDataRetorno;
        private DateTime _osDataVencimento;
        private string _osObservacao = String.Empty;
        /// <summary>
        /// Stays at the enum's zero value when the constructor gets a null order, since no
        /// initializer sets it.
        /// </summary>
        private StatusOrdemServicoEnum _osSituacao;

        private String _osContratante = String.Empty;
        private String _osProprietario = String.Empty;
        private String _osCondutor = String.Empty;
        private String _osIndicacaoNome = String.Empty;

        #endregion

        #region Ordem Serviço Item
        private int _ordemServicoItemId;
        private int _ordemServicoItemOsId;
        private String _ordemServicoItemNumero = String.Empty;
        private int _osItemTipoServicoId;
        private int _osItemServicoId;
        private int _osItemValidadeDias;
        private int _osItemValidadeMes;
        private DateTime _osItemDataVencimento = DateTime.MinValue;
        private DateTime _osItemDataAbertura = DateTime.MinValue;
        private decimal _osItemValor;
        private decimal _osItemDesconto;
        private decimal _osItemValorLiquido;
        private String _osItemSituacao = String.Empty;

        #endregion

        #region Contratante
        private int _contratanteId;
        /// <summary>
        /// In this group the constructor maps the name, address and phone fields through
        /// ValidateIsEmpty, so an empty value on the contact reads "ND" here. Fields it does not
        /// map keep the empty-string initializer shown on their declaration.
        /// </summary>
        private String _contrantanteCpfCnpj = String.Empty;
        private String _contratanteNomeRazaosocial = String.Empty;
        private String _contratanteRgInscricaoestadual = String.Empty;
        private String _contratanteInscricaoMunicipal = String.Empty;
        private String _contratanteCep = String.Empty;
        private String _contratanteLogradouro = String.Empty;
        private String _contratanteNumero = String.Empty;
        private String _contratanteComplemento = String.Empty;
        /// <summary>
        /// Unlike the single address fields, this one is built from the contact's raw values, not
        /// the "ND"-substituted ones. An empty street with number "10" and neighbourhood "Centro"
        /// therefore becomes ", 10 - Centro".
        /// </summary>
        private String _contratanteEnderecoCompleto = String.Empty;
        private String _contratanteBairro = String.Empty;
        private String _contratanteMunicipio = String.Empty;
        private String _contratanteUf = String.Empty;
        private String _contratanteTelefoneDDD = String.Empty;
        private String _contratanteTelefone = String.Empty;
        private String _contratanteCelularDDD = String.Empty;
        private String _contratanteCelular = String.Empty;
        private String _contratanteEmail = String.Empty;
        private String _contratanteSite = String.Empty;
        private String _contratanteObservacao = String.Empty;
        private bool _contratanteSituacao;
        private bool _contratanteLeasing;
        #endregion

        #region Proprietário
        private int _proprietarioId;
        /// <summary>
        /// Filled the same way as the contracting-party fields. The source is the owner contact
        /// fetched by the order's owner id, or a new owner contact when that id is Guid.Empty.
        /// </summary>
        private String _proprietarioCpfCnpj = String.Empty;
        private String _proprietarioNomeRazaosocial = String.Empty;
        private String _proprietarioRgInscricaoestadual = String.Empty;
        private String _proprietarioInscricaoMunicipal = String.Empty;
        private String _proprietarioCep = String.Empty;
        private String _proprietarioLogradouro = String.Empty;
        private String _proprietarioNumero = String.Empty;
        private String _proprietarioComplemento = String.Empty;
        /// <summary>
        /// Built like the contracting-party full address, from the owner contact's raw street,
        /// number, complement and neighbourhood values.
        /// </summary>
        private String _proprietarioEnderecoCompleto = String.Empty;
        private String _proprietarioBairro = String.Empty;
        private String _proprietarioMunicipio = String.Empty;
        private String _proprietarioUf = String.Empty;
        private String _proprietarioTelefoneDDD = String.Empty;
        private String _proprietarioTelefone = String.Empty;
        private String _proprietarioCelularDDD = String.Empty;
        private String _proprietarioCelular = String.Empty;
        private String _proprietarioEmail = String.Empty;
        private String _proprietarioSite = String.Empty;
        private String _proprietarioObservacao = String.Empty;
        private bool _proprietarioSituacao;
        private bool _proprietarioLeasing;
        #endregion

        #region Condutor
        private int _condutorId;
        /// <summary>
        /// Filled the same way as the contracting-party fields. The source is the driver contact
        /// fetched by the order's driver id, or a new driver contact when that id is Guid.Empty.
        /// </summary>
        private String _condutorCpfCnpj = String.Empty;
        private String _condutorNomeRazaosocial = String.Empty;
        private String _condutorRgInscricaoestadual = String.Empty;
        private String _condutorInscricaoMunicipal = String.Empty;
        private String _condutorCep = String.Empty;
        private String _condutorLogradouro = String.Empty;
        private String _condutorNumero = String.Empty;
        private String _condutorComplemento = String.Empty;
        /// <summary>
        /// Built like the contracting-party full address, from the driver contact's raw street,
        /// number, complement and neighbourhood values.
        /// </summary>
        private String _condutorEnderecoCompleto = String.Empty;
        private String _condutorBairro = String.Empty;
        private String _condutorMunicipio = String.Empty;
        private String _condutorUf = String.Empty;
        private String _condutorTelefoneDDD = String.Empty;
        private String _condutorTelefone = String.Empty;
        private String _condutorCelularDDD = String.Empty;
        private String _condutorCelular = String.Empty;
        private String _condutorEmail = String.Empty;
        private String _condutorSite = String.Empty;
        private String _condutorObservacao = String.Empty;
        private bool _condutorSituacao;
        private bool _condutorLeasing;
        #endregion

        #region Veículo
        /// <summary>
        /// Vehicle fields are set only when the order has at least one vehicle, and only from the
        /// first one found. If the order has none, every field in this group keeps its initializer.
        /// </summary>
        private Guid _veiculoEspecieTipoVeiculoCodigo = Guid.Empty;
        private String _veiculoEspecieVeiculo = String.Empty;
        private int _veiculoTipoVeiculoCodigo;
        private String _veiculoTipoVeiculo = String.Empty;
        private int _veiculoCarrocariaCodigo;
        private String _veiculoCarrocaria = String.Empty;
        private String _veiculoRenavam = String.Empty;
        private String _veiculoMarcaModeloVersao = String.Empty;
        /// <summary>
        /// Potency and displacement start as the text "0" rather than empty, so a snapshot without
        /// a vehicle reports zero for both. When a vehicle exists, its own strings replace these
        /// directly, without the "ND" substitution.
        /// </summary>
        private String _veiculoPotencia = "0";
        private String _veiculoCilindradas = "0";
        private int _veiculoCorCodigo;
        private String _veiculoCor = String.Empty;
        private int _veiculoCombustivelCodigo;
        private String _veiculoCombustivel = String.Empty;
        private String _veiculoPlaca = String.Empty;
        private String _veiculoNotaFiscalVeiculoNumero = String.Empty;
        private String _veiculoChassi = String.Empty;
        private String _veiculoUf = String.Empty;
        private int _veiculoAnoFabricacao;
        private int _veiculoAnoModelo;
        /// <summary>
        /// The capacity, tare and weight figures are copied straight from the vehicle view. They
        /// stay 0 when there is no vehicle, because the early return skips the copy.
        /// </summary>
        private double _veiculoCapacidadePassageiro;
        private double _veiculoCapacidadeCarga;
        private double _veiculoTara;
        private double _veiculoPbt;
        private double _veiculoCmt;
        private int _veiculoChassiTipoRemarcacao;
        private String _veiculoTipoMontagem = String.Empty;
        private int _veiculoNumeroEixos;
        private String _veiculoNumeroEixosAuxiliar = String.Empty;
        private Guid _veiculoProprietarioId = Guid.Empty;
        #endregion

        #region Equipamento
        /// <summary>
        /// Equipment fields come from the first equipment listed for the order. That step runs only
        /// after a vehicle was found, because the constructor returns before reaching it when the
        /// order has no vehicle.
        /// </summary>
        private int _equipamentoId;
        private String _equipamentoPlaca = String.Empty;
        private String _equipamentoChassi = String.Empty;
        private String _equipamentoRenavam = String.Empty;
        private String _equipamentoNumeroEquipamento = String.Empty;
        private String _equipamentoFabricante = String.Empty;
        /// <summary>
        /// Initialised from Otimiza.InternalDateTime.Now when the object is created. That value
        /// stays whenever the equipment step is skipped or finds no equipment, so the date alone
        /// does not show whether equipment was loaded.
        /// </summary>
        private Csla.SmartDate _equipamentoDataConstrucao = new Csla.SmartDate(Otimiza.InternalDateTime.Now);
        private int _equipamentoTipoEquipamentoCodigo;
        private int _equipamentoAplicadorRevestimentoId;
        private int _equipamentoRevestimentoId;
        private String _equipamentoTipoEquipamentoNome = String.Empty;
        private String _equipamentoAplicadorRevestimentoNome = String.Empty;
        private String _equipamentoRevestimentoNome = String.Empty;
        #endregion

        #region CIV
        /// <summary>
        /// CIV fields are taken from the first CIV stored for the order. When none is stored, they
        /// come from a new, unsaved CIV created for the order id and owner contact id.
        /// </summary>
        private int _civId;
        private int _civOrdemServicoId;
        private int _civOrdemServicoItemId;
        private String _civNumerioCIV = String.Empty;
        private int _civProprietarioId;
        private string _civFrotaNumero = String.Empty;
        private int _civVeiculoId;
        /// <summary>
        /// All three CIV dates start from Otimiza.InternalDateTime.Now. For a non-null order, the
        /// CIV step always replaces them with the loaded or new CIV's values.
        /// </summary>
        private Csla.SmartDate _civDataVencimento = new Csla.SmartDate(Otimiza.InternalDateTime.Now);
        private Csla.SmartDate _civDataInspecao = new Csla.SmartDate(Otimiza.InternalDateTime.Now);
        private Csla.SmartDate _civDataEmissao = new Csla.SmartDate(Otimiza.InternalDateTime.Now);
        private String _civDocumentoReferenciaNome = String.Empty;
        private int _civInspetorCodigo;
        private int _civResponsavelTecnicoCodigo;
        private String _civObservacao = String.Empty;
        #endregion

        #region CIPP
        /// <summary>
        /// CIPP fields are taken from the first CIPP stored for the order. When none is stored,
        /// they come from a new, unsaved CIPP built with the company id, the order id and the owner
        /// contact id.
        /// </summary>
        private int _cippId;
        private int _cippOrdemServicoId;
        private int _cippOrdemServicoItemId;
        private int _cippProprietarioId;
        private String _cippNumeroCIPP = String.Empty;
        private String _cippNumeroCIPPAnterior = String.Empty;
        private int _cippEquipamentoId;
        private String _cippEquipamentoNumero = String.Empty;
        private int _cippEquipamentoAnteriorId;
        private String _cippEquipamentoNumeroAnterior = String.Empty;
        private int _cippLocalInspecaoCodigo;
        private int _cippResponsavelTecnicoCodigo;
        private int _cippInspetorCodigo;
        /// <summary>
        /// Both inspection dates start from Otimiza.InternalDateTime.Now, and the CIPP step
        /// replaces them for a non-null order. The next-inspection date is rebuilt there with the
        /// empty-is-maximum rule.
        /// </summary>
        private Csla.SmartDate _cippDataInspecao = new Csla.SmartDate(Otimiza.InternalDateTime.Now);
        private Csla.SmartDate _cippDataProximaInspecao = new Csla.SmartDate(Otimiza.InternalDateTime.Now);
        private String _cippNumeroRNC = String.Empty;
        private String _cippNumeroLacre = String.Empty;
        /// <summary>
        /// Holds the CIPP's FrotaNumero value under this spelling. The matching property,
        /// CippFortaNumero, keeps the same name.
        /// </summary>
        private String _cippFortaNumero = String.Empty;
        private String _cippCertificadoDescontaminacaoNumero = String.Empty;
        /// <summary>
        /// The decontamination certificate date starts from Otimiza.InternalDateTime.Now and is
        /// replaced by the CIPP's value in the constructor.
        /// </summary>
        private Csla.SmartDate _cippCertificadoDescontaminacaoDataEmissao = new Csla.SmartDate(Otimiza.InternalDateTime.Now);
        private String _cippNumeroCIV = String.Empty;
        private String _cippObservacao = String.Empty;
        #endregion

        #region DadosRNCCIPP
        private int _dadosRncCippId;
        private int _dadosRncCippOrdemServicoId;
        private int _dadosRncCippOrdemServicoItemId;
        private Csla.SmartDate _dadosRncCippDataEmissao = new Csla.SmartDate(Otimiza.InternalDateTime.Now);
        private String _dadosRncCippNumero = String.Empty;
        private String _dadosRncCippCippNumero = String.Empty;
        private String _dadosRncCippVeiculoPlaca = String.Empty;
        private bool _dadosRncCippVeiculoPlacaAguardando;
        private String _dadosRncCippEspessuraMinimaLocalizacao = String.Empty;
        private bool _dadosRncCippLocalMedidasNoRelatorio;
        private String _dadosRncCippCarimboResponsavelTecnico = String.Empty;
        private String _dadosRncCippCarimboInspetor = String.Empty;
        private String _dadosRncCippInspecaoRepresentanteNome = String.Empty;
        private int _dadosRncCippInspecaoLocalId;
        private String _dadosRncCippInspecaoLocalidadeData = String.Empty;
        private String _dadosRncCippReinspecaoRepresentanteNome = String.Empty;
        private int _dadosRncCippReinspecaoLocalId;
        private String _dadosRncCippReinspecaoLocalidadeData = String.Empty;
        private String _dadosRncCippObservacao = String.Empty;
        #endregion

        #region DadosRncCiv
        private int _dadosRncCivId;
        private int _dadosRncCivOrdemServicoId;
        private int _dadosRncCivOrdemServicoItemId;
        private String _dadosRncCivGrupoCodigo = String.Empty;
        private String _dadosRncCivGrupoDescricao = String.Empty;
        private String _dadosRncCivElementoCodigo = String.Empty;
        private String _dadosRncCivElementoDescricao = String.Empty;
        private String _dadosRncCivNaoConformidadeCodigo = String.Empty;
        private String _dadosRncCivNaoConformidadeDescricao = String.Empty;
        private String _dadosRncCivDescricaoAdicional = String.Empty;
        #endregion

        #region Recebimento
        private int _recebimentoId;
        private int _recebimentoOrdemServicoId;
        private String _recebimentoSituacao = String.Empty;
        private decimal _recebimentoValor;
        private decimal _recebimentoValorDinheiro;
        private decimal _recebimentoTotalEmDinheiro;
        private decimal _recebimentoValorEmDinheiroInicial;
        private decimal _recebimentoTotalAPrazo;
        private decimal _recebimentoPagamentoTotal;
        private bool _recebimentoVerificaPagamento = true;
        #endregion

        #region RecebimentoItens
        /// <summary>
        /// The payment fields that are mapped come from the first financial entry found for the
        /// order number and company under the SIVPP system. When no entry is found, they come from
        /// a new entry.
        /// </summary>
        private Guid _recebimentoItensId = Guid.Empty;
        private Guid _recebimentoItensRecebimentoId = Guid.Empty;
        private Csla.SmartDate _recebimentoItensDataVencimento = new Csla.SmartDate(Otimiza.InternalDateTime.Now);
        private String _recebimentoItensNumeroDocumento = String.Empty;
        private Guid _recebimentoItensFormasPagamentoId = Guid.Empty;
        private String _recebimentoItensBancoCodigo = String.Empty;
        private String _recebimentoItensAgencia = String.Empty;
        private String _recebimentoItensConta = String.Empty;
        private String _recebimentoItensNumeroCheque = String.Empty;
        /// <summary>
        /// Built with emptyIsMin set to false, so until the constructor replaces them these are
        /// empty SmartDates that CSLA treats as the maximum date, not the minimum.
        /// </summary>
        private Csla.SmartDate _recebimentoItensDataLancamento = new Csla.SmartDate(false);
        private Csla.SmartDate _recebimentoItensDataRecebimento = new Csla.SmartDate(false);
        private decimal _recebimentoItensValor;
        private int _recebimentoItensParcela;
        private String _recebimentoItensSituacao = "A";
        private String _recebimentoItensObservacao = String.Empty;
        #endregion

        #region Indicação
        private int _indicacaoId;
        private int _indicacaoTipoIndicacaoId;
        private String _indicacaoCpfCnpj = String.Empty;
        private String _indicacaoNomeRazaosocial = String.Empty;
        private String _indicacaoCep = String.Empty;
        private String _indicacaoLogradouro = String.Empty;
        private String _indicacaoNumero = String.Empty;
        private String _indicacaoComplemento = String.Empty;
        private String _indicacaoBairro = String.Empty;
        private String _indicacaoMunicipio = String.Empty;
        private String _indicacaoUf = String.Empty;
        private String _indicacaoTelefoneDDD = String.Empty;
        private String _indicacaoTelefone = String.Empty;
        private String _indicacaoCelularDDD = String.Empty;
        private String _indicacaoCelular = String.Empty;
        private String _indicacaoRadioDDD = String.Empty;
        private String _indicacaoRadio = String.Empty;
        private String _indicacaoEmail = String.Empty;
        private String _indicacaoObservacao = String.Empty;
        private decimal _indicacaoComissaoPorc;
        private decimal _indicacaoComissaoValor;
        private bool _indicacaoPagamentoFatura;
        private bool _indicacaoSituacao;
        #endregion

        #region TipoIndicação

        private int _tipoIndicacaoId;
        private String _tipoIndicacaoNome = String.Empty;
        private bool _tipoIndicacaoSituacao;
        #endregion

        #region TipoServiço

        private int _tipoServicoId;
        private String _tipoServicoDescricao = String.Empty;
        private bool _tipoServicoSituacao;
        #endregion

        #region Serviço
        private int _servicoId;
        private int _servicoTipoServicoId;
        private int _servicoRelatorioId;
        private String _servicoDescricao = String.Empty;
        private int _servicoValidadeMes;
        private int _servicoValidadeDia;
        private decimal _servicoValor;
        private decimal _servicoDescontoMaximo;
        private bool _servicoSituacao = false;
        #endregion

        #region Órgão Principal
        private int _orgaoId;
        private int _orgaoOrgaoId;
        private String _orgaoCpfCnpj = String.Empty;
        private Csla.SmartDate _orgaoDataCriacao = new Csla.SmartDate(Otimiza.InternalDateTime.Now);
        private String _orgaoNomeRazaoSocial = String.Empty;
        private String _orgaoInscricaoEstadual = String.Empty;
        private String _orgaoInscricaoMunicipal = String.Empty;
        private bool _orgaoOiapp;
        private String _orgaoCodigoGarrariaOIAPP = String.Empty;
        private bool _orgaoOiva;
        private String _orgaoCodigoGarrariaOIVA = String.Empty;
        private bool _orgaoLi;
        private String _orgaoCodigoGarrariaLI = String.Empty;
        private String _orgaoCep = String.Empty;
        private String _orgaoLogradouro = String.Empty;
        private String _orgaoNumero = String.Empty;
        private String _orgaoBairro = String.Empty;
        private String _orgaoMunicipio = String.Empty;
        private String _orgaoUf = String.Empty;
        private String _orgaoTelefoneDDD = String.Empty;
        private String _orgaoTelefone = String.Empty;
        private String _orgaoFaxDDD = String.Empty;
        private String _orgaoFax = String.Empty;
        private String _orgaoCarimbo = String.Empty;
        private bool _orgaoSituacao;
        private String _orgaoEmail = String.Empty;
        private String _orgaoDescricaoOrganismo = String.Empty;
        #endregion

        #region Usuario
        private String _usuarioNome = String.Empty;
        private String _usuarioLogin = String.Empty;
        private bool _usuarioSituacao;
        #endregion

        #region ProcessosFotograficos

        private int _processoFotograficoId;
        private int _processoFotograficoOrdemServicoId;
        private String _processoFotograficoNumeroCIV = String.Empty;
        private int _processoFotograficoVeiculoId;
        private String _processoFotograficoDescricaoFoto = String.Empty;
        private String _processoFotograficoPosicaoImagem = String.Empty;
        private String _processoFotograficoImagemFormato = String.Empty;
        private String _processoFotograficoSubPasta = String.Empty;
        private int _processoFotograficoLargura;
        private int _processoFotograficoAltura;
        private Csla.SmartDate _processoFotograficoDataEntrada = new Csla.SmartDate(Otimiza.InternalDateTime.Now);
        private bool _processoFotograficoSituacao = false;

        #endregion
        #endregion

        #region Properties
        #region OS
        /// <summary>
        /// Every property here only returns its field, so the values are whatever the constructor
        /// left behind. None of the getters computes or reloads anything.
        /// </summary>
        public Guid OsId
        {
            get { return _osId; }
        }
        /// <summary>
        /// Exposes the order number, which GetIdValue also returns as this object's identity.
        /// </summary>
        public string NumeroOs
        {
            get { return _osNumero; }
        }
        public string OsPlaca
        {
            get { return _osPlaca; }
        }
        public string OsChassi
        {
            get { return _osChassi; }
        }
        public Guid OsUsuarioId
        {
            get { return _osUsuarioId; }
        }
        public Guid OsContratanteId
        {
            get { return _osContratanteId; }
        }
        public Guid OsIndicacaoId
        {
            get { return _osIndicacaoId; }
        }
        public Guid OsProprietarioId
        {
            get { return _osProprietarioId; }
        }
        public Guid OsCondutorId
        {
            get { return _osCondutorId; }
        }

        /// <summary>
        /// Returns the opening date already truncated to midnight by the constructor.
        /// </summary>
        public DateTime OsDataAbertura
        {
            get { return _osDataAbertura; }
        }
        public DateTime OsDataRetorno
        {
            get { return _osDataRetorno; }
        }
        public DateTime OsDataVencimento
        {
            get { return _osDataVencimento; }
        }
        public string OsObservacao
        {
            get { return _osObservacao; }
        }
        public StatusOrdemServicoEnum OsSituacao
        {
            get { return _osSituacao; }
        }

        public string OsContratante
        {
            get { return _osContratante; }
        }
        public string OsProprietario
        {
            get { return _osProprietario; }
        }
        public string OsCondutor
        {
            get { return _osCondutor; }
        }
        public string OsIndicacaoNome
        {
            get { return _osIndicacaoNome; }
        }

        #endregion
        #region Ordem Serviço Item


        public Int32 OrdemServicoItemId
        {
            get { return _ordemServicoItemId; }
        }
        public Int32 OrdemServicoItemOsId
        {
            get { return _ordemServicoItemOsId; }
        }
        public String OrdemServicoItemNumero
        {
            get { return _ordemServicoItemNumero; }
        }
        public Int32 OsItemTipoServicoId
        {
            get { return _osItemTipoServicoId; }
        }
        public Int32 OsItemServicoId
        {
            get { return _osItemServicoId; }
        }
        public Int32 OsItemValidadeDias
        {
            get { return _osItemValidadeDias; }
        }
        public Int32 OsItemValidadeMes
        {
            get { return _osItemValidadeMes; }
        }
        public DateTime OsItemDataVencimento
        {
            get { return _osItemDataVencimento; }
        }
        public DateTime OsItemDataAberturaOsItem
        {
            get { return _osItemDataAbertura; }
        }
        public Decimal OsItemValorOsItem
        {
            get { return _osItemValor; }
        }
        public Decimal OsItemDesconto
        {
            get { return _osItemDesconto; }
        }
        public Decimal OsItemValorLiquido
        {
            get { return _osItemValorLiquido; }
        }
        public String OsItemSituacao
        {
            get { return _osItemSituacao; }
        }

        #endregion
        #region Contratante
        /// <summary>
        /// The contracting-party properties return values where an empty source string has become
        /// "ND". The exception is ContratanteEnderecoCompleto, which is composed from raw values.
        /// </summary>
        public int ContratanteId
        {
            get { return _contratanteId; }
        }
        public string ContrantanteCpfCnpj
        {
            get { return _contrantanteCpfCnpj; }
        }
        public string ContratanteNomeRazaosocial
        {
            get { return _contratanteNomeRazaosocial; }
        }
        public string ContratanteRgInscricaoestadual
        {
            get { return _contratanteRgInscricaoestadual; }
        }
        public string ContratanteInscricaoMunicipal
        {
            get { return _contratanteInscricaoMunicipal; }
        }
        public string ContratanteCep
        {
            get { return _contratanteCep; }
        }
        public string ContratanteLogradouro
        {
            get { return _contratanteLogradouro; }
        }
        public string ContratanteNumero
        {
            get { return _contratanteNumero; }
        }
        public string ContratanteComplemento
        {
            get { return _contratanteComplemento; }
        }
        /// <summary>
        /// Returns the composed address "street, number - complement - neighbourhood". When the
        /// contact's complement is an empty string, the complement part is left out.
        /// </summary>
        public string ContratanteEnderecoCompleto
        {
            get { return _contratanteEnderecoCompleto; }
        }
        public string ContratanteBairro
        {
            get { return _contratanteBairro; }
        }
        public string ContratanteMunicipio
        {
            get { return _contratanteMunicipio; }
        }
        public string ContratanteUf
        {
            get { return _contratanteUf; }
        }
        public string ContratanteTelefoneDDD
        {
            get { return _contratanteTelefoneDDD; }
        }
        public string ContratanteTelefone
        {
            get { return _contratanteTelefone; }
        }
        public string ContratanteCelularDDD
        {
            get { return _contratanteCelularDDD; }
        }
        public string ContratanteCelular
        {
            get { return _contratanteCelular; }
        }
        public string ContratanteEmail
        {
            get { return _contratanteEmail; }
        }
        public string ContratanteSite
        {
            get { return _contratanteSite; }
        }
        public string ContratanteObservacao
        {
            get { return _contratanteObservacao; }
        }
        public bool ContratanteSituacao
        {
            get { return _contratanteSituacao; }
        }
        public bool ContratanteLeasing
        {
            get { return _contratanteLeasing; }
        }
        #endregion
        #region Proprietário
        /// <summary>
        /// The owner properties follow the same rules as the contracting-party ones, with "ND" for
        /// empty mapped text and a composed full address.
        /// </summary>
        public int ProprietarioId
        {
            get { return _proprietarioId; }
        }
        public string ProprietarioCpfCnpj
        {
            get { return _proprietarioCpfCnpj; }
        }
        public string ProprietarioNomeRazaosocial
        {
            get { return _proprietarioNomeRazaosocial; }
        }
        public string ProprietarioRgInscricaoestadual
        {
            get { return _proprietarioRgInscricaoestadual; }
        }
        public string ProprietarioInscricaoMunicipal
        {
            get { return _proprietarioInscricaoMunicipal; }
        }
        public string ProprietarioCep
        {
            get { return _proprietarioCep; }
        }
        public string ProprietarioLogradouro
        {
            get { return _proprietarioLogradouro; }
        }
        public string ProprietarioNumero
        {
            get { return _proprietarioNumero; }
        }
        public string ProprietarioComplemento
        {
            get { return _proprietarioComplemento; }
        }
        public string ProprietarioEnderecoCompleto
        {
            get { return _proprietarioEnderecoCompleto; }
        }
        public string ProprietarioBairro
        {
            get { return _proprietarioBairro; }
        }
        public string ProprietarioMunicipio
        {
            get { return _proprietarioMunicipio; }
        }
        public string ProprietarioUf
        {
            get { return _proprietarioUf; }
        }
        public string ProprietarioTelefoneDDD
        {
            get { return _proprietarioTelefoneDDD; }
        }
        public string ProprietarioTelefone
        {
            get { return _proprietarioTelefone; }
        }
        public string ProprietarioCelularDDD
        {
            get { return _proprietarioCelularDDD; }
        }
        public string ProprietarioCelular
        {
            get { return _proprietarioCelular; }
        }
        public string ProprietarioEmail
        {
            get { return _proprietarioEmail; }
        }
        public string ProprietarioSite
        {
            get { return _proprietarioSite; }
        }
        public string ProprietarioObservacao
        {
            get { return _proprietarioObservacao; }
        }
        public bool ProprietarioSituacao
        {
            get { return _proprietarioSituacao; }
        }
        public bool ProprietarioLeasing
        {
            get { return _proprietarioLeasing; }
        }
        #endregion
        #region Condutor
        /// <summary>
        /// The driver properties follow the same rules as the contracting-party ones, with "ND" for
        /// empty mapped text and a composed full address.
        /// </summary>
        public int CondutorId
        {
            get { return _condutorId; }
        }
        public string CondutorCpfCnpj
        {
            get { return _condutorCpfCnpj; }
        }
        public string CondutorNomeRazaosocial
        {
            get { return _condutorNomeRazaosocial; }
        }
        public string CondutorRgInscricaoestadual
        {
            get { return _condutorRgInscricaoestadual; }
        }
        public string CondutorInscricaoMunicipal
        {
            get { return _condutorInscricaoMunicipal; }
        }
        public string CondutorCep
        {
            get { return _condutorCep; }
        }
        public string CondutorLogradouro
        {
            get { return _condutorLogradouro; }
        }
        public string CondutorNumero
        {
            get { return _condutorNumero; }
        }
        public string CondutorComplemento
        {
            get { return _condutorComplemento; }
        }
        public string CondutorEnderecoCompleto
        {
            get { return _condutorEnderecoCompleto; }
        }
        public string CondutorBairro
        {
            get { return _condutorBairro; }
        }
        public string CondutorMunicipio
        {
            get { return _condutorMunicipio; }
        }
        public string CondutorUf
        {
            get { return _condutorUf; }
        }
        public string CondutorTelefoneDDD
        {
            get { return _condutorTelefoneDDD; }
        }
        public string CondutorTelefone
        {
            get { return _condutorTelefone; }
        }
        public string CondutorCelularDDD
        {
            get { return _condutorCelularDDD; }
        }
        public string CondutorCelular
        {
            get { return _condutorCelular; }
        }
        public string CondutorEmail
        {
            get { return _condutorEmail; }
        }
        public string CondutorSite
        {
            get { return _condutorSite; }
        }
        public string CondutorObservacao
        {
            get { return _condutorObservacao; }
        }
        public bool CondutorSituacao
        {
            get { return _condutorSituacao; }
        }
        public bool CondutorLeasing
        {
            get { return _condutorLeasing; }
        }

        #endregion
        #region Veículo
        /// <summary>
        /// The vehicle properties reflect only the first vehicle of the order. They return their
        /// initial values when the order has none.
        /// </summary>
        public Guid VeiculoEspecieTipoVeiculoCodigo
        {
            get { return _veiculoEspecieTipoVeiculoCodigo; }
        }
        public string VeiculoEspecieVeiculo
        {
            get { return _veiculoEspecieVeiculo; }
        }
        public int VeiculoTipoVeiculoCodigo
        {
            get { return _veiculoTipoVeiculoCodigo; }
        }
        public string VeiculoTipoVeiculo
        {
            get { return _veiculoTipoVeiculo; }
        }
        public int VeiculoCarrocariaCodigo
        {
            get { return _veiculoCarrocariaCodigo; }
        }
        public string VeiculoCarrocaria
        {
            get { return _veiculoCarrocaria; }
        }
        public string VeiculoRenavam
        {
            get { return _veiculoRenavam; }
        }
        public string VeiculoMarcaModeloVersao
        {
            get { return _veiculoMarcaModeloVersao; }
        }
        /// <summary>
        /// Returns "0" when the order has no vehicle. Otherwise it returns the vehicle's own
        /// potency text unchanged, which may be an empty string.
        /// </summary>
        public string VeiculoPotencia
        {
            get { return _veiculoPotencia; }
        }
        public string VeiculoCilindradas
        {
            get { return _veiculoCilindradas; }
        }
        public int VeiculoCorCodigo
        {
            get { return _veiculoCorCodigo; }
        }
        public string VeiculoCor
        {
            get { return _veiculoCor; }
        }
        public int VeiculoCombustivelCodigo
        {
            get { return _veiculoCombustivelCodigo; }
        }
        public string VeiculoCombustivel
        {
            get { return _veiculoCombustivel; }
        }
        public string VeiculoPlaca
        {
            get { return _veiculoPlaca; }
        }
        public string VeiculoNotaFiscalVeiculoNumero
        {
            get { return _veiculoNotaFiscalVeiculoNumero; }
        }
        public string VeiculoChassi
        {
            get { return _veiculoChassi; }
        }
        public string VeiculoUf
        {
            get { return _veiculoUf; }
        }
        public int VeiculoAnoFabricacao
        {
            get { return _veiculoAnoFabricacao; }
        }
        public int VeiculoAnoModelo
        {
            get { return _veiculoAnoModelo; }
        }
        public double VeiculoCapacidadePassageiro
        {
            get { return _veiculoCapacidadePassageiro; }
        }
        public double VeiculoCapacidadeCarga
        {
            get { return _veiculoCapacidadeCarga; }
        }
        public double VeiculoTara
        {
            get { return _veiculoTara; }
        }
        public double VeiculoPbt
        {
            get { return _veiculoPbt; }
        }
        public double VeiculoCmt
        {
            get { return _veiculoCmt; }
        }
        public int VeiculoChassiTipoRemarcacao
        {
            get { return _veiculoChassiTipoRemarcacao; }
        }
        public string VeiculoTipoMontagem
        {
            get { return _veiculoTipoMontagem; }
        }
        public int VeiculoNumeroEixos
        {
            get { return _veiculoNumeroEixos; }
        }
        public string VeiculoNumeroEixosAuxiliar
        {
            get { return _veiculoNumeroEixosAuxiliar; }
        }
        public Guid VeiculoProprietarioId
        {
            get { return _veiculoProprietarioId; }
        }
        #endregion
        #region Equipamento
        public int EquipamentoId
        {
            get { return _equipamentoId; }
        }
        public string EquipamentoPlaca
        {
            get { return _equipamentoPlaca; }
        }
        public string EquipamentoChassi
        {
            get { return _equipamentoChassi; }
        }
        public string EquipamentoRenavam
        {
            get { return _equipamentoRenavam; }
        }
        public string EquipamentoNumeroEquipamento
        {
            get { return _equipamentoNumeroEquipamento; }
        }
        public string EquipamentoFabricante
        {
            get { return _equipamentoFabricante; }
        }
        /// <summary>
        /// Returns the first equipment's construction date. When no equipment was loaded, it
        /// returns the moment this object was created.
        /// </summary>
        public Csla.SmartDate EquipamentoDataConstrucao
        {
            get { return _equipamentoDataConstrucao; }
        }
        public int EquipamentoTipoEquipamentoCodigo
        {
            get { return _equipamentoTipoEquipamentoCodigo; }
        }
        public int EquipamentoAplicadorRevestimentoId
        {
            get { return _equipamentoAplicadorRevestimentoId; }
        }
        public int EquipamentoRevestimentoId
        {
            get { return _equipamentoRevestimentoId; }
        }
        public string EquipamentoTipoEquipamentoNome
        {
            get { return _equipamentoTipoEquipamentoNome; }
        }
        public string EquipamentoAplicadorRevestimentoNome
        {
            get { return _equipamentoAplicadorRevestimentoNome; }
        }
        public string EquipamentoRevestimentoNome
        {
            get { return _equipamentoRevestimentoNome; }
        }

        #endregion
        #region CIV
        /// <summary>
        /// The CIV properties reflect the first stored CIV of the order, or a new CIV when none is
        /// stored.
        /// </summary>
        public int CivId
        {
            get { return _civId; }
        }
        public int CivOrdemServicoId
        {
            get { return _civOrdemServicoId; }
        }
        public int CivOrdemServicoItemId
        {
            get { return _civOrdemServicoItemId; }
        }
        public int CivProprietarioId
        {
            get { return _civProprietarioId; }
        }
        public string CivNumerioCIV
        {
            get { return _civNumerioCIV; }
        }
        public string CivFrotaNumero
        {
            get { return _civFrotaNumero; }
        }
        public int CivVeiculoId
        {
            get { return _civVeiculoId; }
        }
        public Csla.SmartDate CivDataVencimento
        {
            get { return _civDataVencimento; }
        }
        public Csla.SmartDate CivDataInspecao
        {
            get { return _civDataInspecao; }
        }
        public Csla.SmartDate CivDataEmissao
        {
            get { return _civDataEmissao; }
        }
        public string CivDocumentoReferenciaNome
        {
            get { return _civDocumentoReferenciaNome; }
        }
        public int CivInspetorCodigo
        {
            get { return _civInspetorCodigo; }
        }
        public int CivResponsavelTecnicoCodigo
        {
            get { return _civResponsavelTecnicoCodigo; }
        }
        public string CivObservacao
        {
            get { return _civObservacao; }
        }

        #endregion
        #region CIPP
        /// <summary>
        /// The CIPP properties reflect the first stored CIPP of the order, or a new CIPP when none
        /// is stored.
        /// </summary>
        public int CippId
        {
            get { return _cippId; }
        }
        public int CippOrdemServicoId
        {
            get { return _cippOrdemServicoId; }
        }
        public int CippOrdemServicoItemId
        {
            get { return _cippOrdemServicoItemId; }
        }
        public int CippProprietarioId
        {
            get { return _cippProprietarioId; }
        }
        public string CippNumeroCIPP
        {
            get { return _cippNumeroCIPP; }
        }
        public string CippNumeroCIPPAnterior
        {
            get { return _cippNumeroCIPPAnterior; }
        }
        public int CippEquipamentoId
        {
            get { return _cippEquipamentoId; }
        }
        public string CippEquipamentoNumero
        {
            get { return _cippEquipamentoNumero; }
        }
        public int CippEquipamentoAnteriorId
        {
            get { return _cippEquipamentoAnteriorId; }
        }
        public string CippEquipamentoNumeroAnterior
        {
            get { return _cippEquipamentoNumeroAnterior; }
        }
        public int CippLocalInspecaoCodigo
        {
            get { return _cippLocalInspecaoCodigo; }
        }
        public int CippResponsavelTecnicoCodigo
        {
            get { return _cippResponsavelTecnicoCodigo; }
        }
        public int CippInspetorCodigo
        {
            get { return _cippInspetorCodigo; }
        }
        public Csla.SmartDate CippDataInspecao
        {
            get { return _cippDataInspecao; }
        }
        /// <summary>
        /// Because of the constructor's empty-is-maximum rule, an empty value compares as the
        /// latest possible date, not the earliest.
        /// </summary>
        public Csla.SmartDate CippDataProximaInspecao
        {
            get { return _cippDataProximaInspecao; }
        }
        public string CippNumeroRNC
        {
            get { return _cippNumeroRNC; }
        }
        public string CippNumeroLacre
        {
            get { return _cippNumeroLacre; }
        }
        public string CippFortaNumero
        {
            get { return _cippFortaNumero; }
        }
        public string CippCertificadoDescontaminacaoNumero
        {
            get { return _cippCertificadoDescontaminacaoNumero; }
        }
        public Csla.SmartDate CippCertificadoDescontaminacaoDataEmissao
        {
            get { return _cippCertificadoDescontaminacaoDataEmissao; }
        }
        public string CippNumeroCIV
        {
            get { return _cippNumeroCIV; }
        }
        public string CippObservacao
        {
            get { return _cippObservacao; }
        }
        #endregion
        #region DadosRNCCIPP
        public int DadosRncCippId
        {
            get { return _dadosRncCippId; }
        }
        public int DadosRncCippOrdemServicoId
        {
            get { return _dadosRncCippOrdemServicoId; }
        }
        public int DadosRncCippOrdemServicoItemId
        {
            get { return _dadosRncCippOrdemServicoItemId; }
        }
        public Csla.SmartDate DadosRncCippDataEmissao
        {
            get { return _dadosRncCippDataEmissao; }
        }
        public string DadosRncCippNumero
        {
            get { return _dadosRncCippNumero; }
        }
        public string DadosRncCippCippNumero
        {
            get { return _dadosRncCippCippNumero; }
        }
        public string DadosRncCippVeiculoPlaca
        {
            get { return _dadosRncCippVeiculoPlaca; }
        }
        public bool DadosRncCippVeiculoPlacaAguardando
        {
            get { return _dadosRncCippVeiculoPlacaAguardando; }
        }
        public string DadosRncCippEspessuraMinimaLocalizacao
        {
            get { return _dadosRncCippEspessuraMinimaLocalizacao; }
        }
        public bool DadosRncCippLocalMedidasNoRelatorio
        {
            get { return _dadosRncCippLocalMedidasNoRelatorio; }
        }
        public string DadosRncCippCarimboResponsavelTecnico
        {
            get { return _dadosRncCippCarimboResponsavelTecnico; }
        }
        public string DadosRncCippCarimboInspetor
        {
            get { return _dadosRncCippCarimboInspetor; }
        }
        public string DadosRncCippInspecaoRepresentanteNome
        {
            get { return _dadosRncCippInspecaoRepresentanteNome; }
        }
        public int DadosRncCippInspecaoLocalId
        {
            get { return _dadosRncCippInspecaoLocalId; }
        }
        public string DadosRncCippInspecaoLocalidadeData
        {
            get { return _dadosRncCippInspecaoLocalidadeData; }
        }
        public string DadosRncCippReinspecaoRepresentanteNome
        {
            get { return _dadosRncCippReinspecaoRepresentanteNome; }
        }
        public int DadosRncCippReinspecaoLocalId
        {
            get { return _dadosRncCippReinspecaoLocalId; }
        }
        public string DadosRncCippReinspecaoLocalidadeData
        {
            get { return _dadosRncCippReinspecaoLocalidadeData; }
        }
        public string DadosRncCippObservacao
        {
            get { return _dadosRncCippObservacao; }
        }

        #endregion
        #region DadosRncCiv
        public int DadosRncCivId
        {
            get { return _dadosRncCivId; }
        }
        public int DadosRncCivOrdemServicoId
        {
            get { return _dadosRncCivOrdemServicoId; }
        }
        public int DadosRncCivOrdemServicoItemId
        {
            get { return _dadosRncCivOrdemServicoItemId; }
        }
        public string DadosRncCivGrupoCodigo
        {
            get { return _dadosRncCivGrupoCodigo; }
        }
        public string DadosRncCivGrupoDescricao
        {
            get { return _dadosRncCivGrupoDescricao; }
        }
        public string DadosRncCivElementoCodigo
        {
            get { return _dadosRncCivElementoCodigo; }
        }
        public string DadosRncCivElementoDescricao
        {
            get { return _dadosRncCivElementoDescricao; }
        }
        public string DadosRncCivNaoConformidadeCodigo
        {
            get { return _dadosRncCivNaoConformidadeCodigo; }
        }
        public string DadosRncCivNaoConformidadeDescricao
        {
            get { return _dadosRncCivNaoConformidadeDescricao; }
        }
        public string DadosRncCivDescricaoAdicional
        {
            get { return _dadosRncCivDescricaoAdicional; }
        }
        #endregion
        #region Recebimento
        public int RecebimentoId
        {
            get { return _recebimentoId; }
        }
        public int RecebimentoOrdemServicoId
        {
            get { return _recebimentoOrdemServicoId; }
        }
        public decimal RecebimentoValor
        {
            get { return _recebimentoValor; }
        }
        public decimal RecebimentoValorDinheiro
        {
            get { return _recebimentoValorDinheiro; }
        }
        public string RecebimentoSituacao
        {
            get { return _recebimentoSituacao; }
        }
        public decimal RecebimentoTotalEmDinheiro
        {
            get { return _recebimentoTotalEmDinheiro; }
        }
        public decimal RecebimentoValorEmDinheiroInicial
        {
            get { return _recebimentoValorEmDinheiroInicial; }
        }
        public decimal RecebimentoTotalAPrazo
        {
            get { return _recebimentoTotalAPrazo; }
        }
        public decimal RecebimentoPagamentoTotal
        {
            get { return _recebimentoPagamentoTotal; }
        }
        public bool RecebimentoVerificaPagamento
        {
            get { return _recebimentoVerificaPagamento; }
        }
        #endregion
        #region RecebimentoItens
        /// <summary>
        /// Only part of the payment-item fields has a property. The due date returned here is built
        /// from the same entry date as RecebimentoItensDataRecebimento, so the two always match.
        /// </summary>
        public Csla.SmartDate RecebimentoItensDataVencimento
        {
            get { return _recebimentoItensDataVencimento; }
        }
        /// <summary>
        /// Carries the financial entry's DocumentoTipo value, which the constructor stores as the
        /// payment-form id.
        /// </summary>
        public Guid RecebimentoItensFormasPagamentoId
        {
            get { return _recebimentoItensFormasPagamentoId; }
        }
        public string RecebimentoItensBancoCodigo
        {
            get { return _recebimentoItensBancoCodigo; }
        }
        public string RecebimentoItensAgencia
        {
            get { return _recebimentoItensAgencia; }
        }
        /// <summary>
        /// Wraps the financial entry's EntradaDataHora.
        /// </summary>
        public Csla.SmartDate RecebimentoItensDataLancamento
        {
            get { return _recebimentoItensDataLancamento; }
        }
        public Csla.SmartDate RecebimentoItensDataRecebimento
        {
            get { return _recebimentoItensDataRecebimento; }
        }
        /// <summary>
        /// Returns the value of the single financial entry loaded, not a total over every entry of
        /// the order.
        /// </summary>
        public decimal RecebimentoItensValor
        {
            get { return _recebimentoItensValor; }
        }
        #endregion
        #region Indicação
        public int IndicacaoId
        {
            get { return _indicacaoId; }
        }
        public int IndicacaoTipoIndicacaoId
        {
            get { return _indicacaoTipoIndicacaoId; }
        }
        public string IndicacaoCpfCnpj
        {
            get { return _indicacaoCpfCnpj; }
        }
        public string IndicacaoNomeRazaosocial
        {
            get { return _indicacaoNomeRazaosocial; }
        }
        public string IndicacaoCep
        {
            get { return _indicacaoCep; }
        }
        public string IndicacaoLogradouro
        {
            get { return _indicacaoLogradouro; }
        }
        public string IndicacaoNumero
        {
            get { return _indicacaoNumero; }
        }
        public string IndicacaoComplemento
        {
            get { return _indicacaoComplemento; }
        }
        public string IndicacaoBairro
        {
            get { return _indicacaoBairro; }
        }
        public string IndicacaoMunicipio
        {
            get { return _indicacaoMunicipio; }
        }
        public string IndicacaoUf
        {
            get { return _indicacaoUf; }
        }
        public string IndicacaoTelefoneDDD
        {
            get { return _indicacaoTelefoneDDD; }
        }
        public string IndicacaoTelefone
        {
            get { return _indicacaoTelefone; }
        }
        public string IndicacaoCelularDDD
        {
            get { return _indicacaoCelularDDD; }
        }
        public string IndicacaoCelular
        {
            get { return _indicacaoCelular; }
        }
        public string IndicacaoRadioDDD
        {
            get { return _indicacaoRadioDDD; }
        }
        public string IndicacaoRadio
        {
            get { return _indicacaoRadio; }
        }
        public string IndicacaoEmail
        {
            get { return _indicacaoEmail; }
        }
        public string IndicacaoObservacao
        {
            get { return _indicacaoObservacao; }
        }
        public decimal IndicacaoComissaoPorc
        {
            get { return _indicacaoComissaoPorc; }
        }
        public decimal IndicacaoComissaoValor
        {
            get { return _indicacaoComissaoValor; }
        }
        public bool IndicacaoPagamentoFatura
        {
            get { return _indicacaoPagamentoFatura; }
        }
        public bool IndicacaoSituacao
        {
            get { return _indicacaoSituacao; }
        }
        #endregion
        #region Tipo Indicação
        public int TipoIndicacaoId
        {
            get { return _tipoIndicacaoId; }
        }

        public string TipoIndicacaoNome
        {
            get { return _tipoIndicacaoNome; }
        }

        public bool TipoIndicacaoSituacao
        {
            get { return _tipoIndicacaoSituacao; }
        }
        #endregion
        #region Tipo Serviço
        public int TipoServicoId
        {
            get { return _tipoServicoId; }
        }

        public string TipoServicoDescricao
        {
            get { return _tipoServicoDescricao; }
        }

        public bool TipoServicoSituacao
        {
            get { return _tipoServicoSituacao; }
        }
        #endregion
        #region Serviço
        public int ServicoId
        {
            get { return _servicoId; }
        }
        public int ServicoTipoServicoId
        {
            get { return _servicoTipoServicoId; }
        }
        public int ServicoRelatorioId
        {
            get { return _servicoRelatorioId; }
        }
        public string ServicoDescricao
        {
            get { return _servicoDescricao; }
        }
        public int ServicoValidadeMes
        {
            get { return _servicoValidadeMes; }
        }
        public int ServicoValidadeDia
        {
            get { return _servicoValidadeDia; }
        }
        public decimal ServicoValor
        {
            get { return _servicoValor; }
        }
        public decimal ServicoDescontoMaximo
        {
            get { return _servicoDescontoMaximo; }
        }
        public bool ServicoSituacao
        {
            get { return _servicoSituacao; }
        }
        #endregion
        #region Organismo Principal
        public int OrgaoId
        {
            get { return _orgaoId; }
        }
        public int OrgaoOrgaoId
        {
            get { return _orgaoOrgaoId; }
        }
        public string OrgaoCpfCnpj
        {
            get { return _orgaoCpfCnpj; }
        }
        public Csla.SmartDate OrgaoDataCriacao
        {
            get { return _orgaoDataCriacao; }
        }
        public string OrgaoNomeRazaoSocial
        {
            get { return _orgaoNomeRazaoSocial; }
        }
        public string OrgaoInscricaoEstadual
        {
            get { return _orgaoInscricaoEstadual; }
        }
        public string OrgaoInscricaoMunicipal
        {
            get { return _orgaoInscricaoMunicipal; }
        }
        public Boolean OrgaoOiapp
        {
            get { return _orgaoOiapp; }
        }
        public string OrgaoCodigoGarrariaOIAPP
        {
            get { return _orgaoCodigoGarrariaOIAPP; }
        }
        public Boolean OrgaoOiva
        {
            get { return _orgaoOiva; }
        }
        public string OrgaoCodigoGarrariaOIVA
        {
            get { return _orgaoCodigoGarrariaOIVA; }
        }
        public Boolean OrgaoLi
        {
            get { return _orgaoLi; }
        }
        public string OrgaoCodigoGarrariaLI
        {
            get { return _orgaoCodigoGarrariaLI; }
        }
        public string OrgaoCep
        {
            get { return _orgaoCep; }
        }
        public string OrgaoLogradouro
        {
            get { return _orgaoLogradouro; }
        }
        public string OrgaoNumero
        {
            get { return _orgaoNumero; }
        }
        public string OrgaoBairro
        {
            get { return _orgaoBairro; }
        }
        public string OrgaoMunicipio
        {
            get { return _orgaoMunicipio; }
        }
        public string OrgaoUf
        {
            get { return _orgaoUf; }
        }
        public string OrgaoTelefoneDDD
        {
            get { return _orgaoTelefoneDDD; }
        }
        public string OrgaoTelefone
        {
            get { return _orgaoTelefone; }
        }
        public string OrgaoFaxDDD
        {
            get { return _orgaoFaxDDD; }
        }
        public string OrgaoFax
        {
            get { return _orgaoFax; }
        }
        public string OrgaoCarimbo
        {
            get { return _orgaoCarimbo; }
        }
        public Boolean OrgaoSituacao
        {
            get { return _orgaoSituacao; }
        }
        public string OrgaoEmail
        {
            get { return _orgaoEmail; }
        }
        public string OrgaoDescricaoOrganismo
        {
            get { return _orgaoDescricaoOrganismo; }
        }

        #endregion
        public string UsuarioNome
        {
            get { return _usuarioNome; }
        }
        public string UsuarioLogin
        {
            get { return _usuarioLogin; }
        }
        public bool UsuarioSituacao
        {
            get { return _usuarioSituacao; }
        }

        #region Processo Fotográfico

        public Int32 ProcessoFotograficoId
        {
            get { return _processoFotograficoId; }
        }
        public Int32 ProcessoFotograficoOrdemServicoId
        {
            get { return _processoFotograficoOrdemServicoId; }
        }
        public String ProcessoFotograficoNumeroCIV
        {
            get { return _processoFotograficoNumeroCIV; }
        }
        public Int32 ProcessoFotograficoVeiculoId
        {
            get { return _processoFotograficoVeiculoId; }
        }
        public String ProcessoFotograficoDescricaoFoto
        {
            get { return _processoFotograficoDescricaoFoto; }
        }
        public String ProcessoFotograficoPosicaoImagem
        {
            get { return _processoFotograficoPosicaoImagem; }
        }
        public String ProcessoFotograficoImagemFormato
        {
            get { return _processoFotograficoImagemFormato; }
        }
        public String ProcessoFotograficoSubPasta
        {
            get { return _processoFotograficoSubPasta; }
        }
        public Int32 ProcessoFotograficoLargura
        {
            get { return _processoFotograficoLargura; }
        }
        public Int32 ProcessoFotograficoAltura
        {
            get { return _processoFotograficoAltura; }
        }
        public Csla.SmartDate ProcessoFotograficoDataEntrada
        {
            get { return _processoFotograficoDataEntrada; }
        }
        public Boolean ProcessoFotograficoSituacao
        {
            get { return _processoFotograficoSituacao; }
        }
        #endregion
        #endregion

        #region Método Principal

        /// <summary>
        /// Returns the order number as the identity value CSLA's base class reads. Two snapshots of
        /// the same order number share an identity, and every snapshot built from a null order
        /// shares the empty-string identity.
        /// </summary>
        protected override Object GetIdValue()
        {
            return _osNumero;
        }

        /// <summary>
        /// Each call builds a new snapshot and repeats every lookup; nothing is cached. A null
        /// order is accepted and gives an object that holds only field initializers.
        /// </summary>
        public static LaudosPersonalizados GetLaudosPersonalizados(SIVPP.Library.OrdemServico.OrdemServico os)
        {
            return new LaudosPersonalizados(os);
        }

        /// <summary>
        /// The private constructor forces callers through GetLaudosPersonalizados. The steps below
        /// run in order, and the vehicle step can end the whole load early.
        /// </summary>
        private LaudosPersonalizados(SIVPP.Library.OrdemServico.OrdemServico os)
        {
            // With a null order none of the lookups run, and every field keeps its declared
            // initial value.
            if (os != null)
            {
                // Organisation data is looked up by the order's company id. Every later use reads
                // index 0, so the load needs this list to contain at least one entry. Its company
                // id seeds the new contracting-party, driver and owner contacts and the new CIPP.
                SIVPP.Library.Empresas.EmpresasDadosGarraria.EmpresaDadoGarrariaComFinanceiroViewListInfo listaOrganismo = SIVPP.Library.Empresas.EmpresasDadosGarraria.EmpresaDadoGarrariaComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(os.Principal_EmpresasId);

                SIVPP.Library.OrdemServico.OrdemServico osSistema = os;

                #region Carregar OS
                // A saved order, one with a non-empty Id, is fetched again by that Id, and the
                // fetched copy supplies the OS fields. An order without an Id is read from the
                // caller's own instance. The later CIPP, CIV, vehicle, equipment and payment
                // lookups use the caller's os, not osSistema.
                if (os.Id != Guid.Empty)
                    osSistema = SIVPP.Library.OrdemServico.OrdemServico.Get(os.Id);

                _osChassi = osSistema.Chassi;
                _osCondutorId = osSistema.Principal_ContatosCondutorId;
                _osContratanteId = osSistema.Principal_ContatosContratanteId;
                _osProprietarioId = osSistema.Principal_ContatosProprietarioId;
                // Taking .Date drops the time of day: an order opened at 09:45 is stored as 00:00
                // of the same day. The two dates that follow keep their full value.
                _osDataAbertura = osSistema.DataAbertura.Date;
                _osDataRetorno = osSistema.DataRetorno;
                _osDataVencimento = osSistema.DataVencimento;
                _osId = osSistema.Id;
                _osIndicacaoId = osSistema.SIVPP_IndicacoesId;
                _osPlaca = osSistema.Placa;
                _osNumero = osSistema.Numero;
                _osObservacao = osSistema.Observacao;
                _osSituacao = osSistema.Situacao;
                _osUsuarioId = osSistema.SIVPP_UsuariosId;
                #endregion

                #region Carregar Contratante

                SIVPP.Library.Contato.ContatoSivpp.ContatoSivpp contratante;

                // The contact is fetched only when the order names a contracting party. Otherwise
                // a new contracting-party contact for the first organisation's company is created,
                // so the mapping below always has an object to read.
                if (_osContratanteId != Guid.Empty)
                    contratante = SIVPP.Library.Contato.ContatoSivpp.ContatoSivpp.Get(_osContratanteId, SIVPP.Library.Contato.TipoContato.ContatoTipo.Contratante);
                else
                    contratante = SIVPP.Library.Contato.ContatoSivpp.ContatoSivpp.New(listaOrganismo[0].Principal_EmpresasId,
                                                        SIVPP.Library.Contato.TipoContato.ContatoTipo.Contratante);

                // The name and each address and phone field become "ND" when the contact value is
                // an empty string. A null value is copied through as null.
                ValidateIsEmpty(contratante.NomeRazaoSocial, ref _contratanteNomeRazaosocial);
                ValidateIsEmpty(contratante.Bairro, ref _contratanteBairro);
                ValidateIsEmpty(contratante.Logradouro, ref _contratanteLogradouro);
                ValidateIsEmpty(contratante.Municipio, ref _contratanteMunicipio);
                ValidateIsEmpty(contratante.Numero, ref _contratanteNumero);
                ValidateIsEmpty(contratante.Telefone1, ref _contratanteTelefone);
                ValidateIsEmpty(contratante.Telefone1DDD, ref _contratanteTelefoneDDD);
                ValidateIsEmpty(contratante.Telefone1, ref _contratanteTelefone);
                ValidateIsEmpty(contratante.Uf, ref _contratanteUf);
                ValidateIsEmpty(contratante.Cep, ref _contratanteCep);
                ValidateIsEmpty(contratante.Telefone2, ref _contratanteCelular);
                ValidateIsEmpty(contratante.Telefone2DDD, ref _contratanteCelularDDD);
                ValidateIsEmpty(contratante.Complemento, ref _contratanteComplemento);

                // The composed address reads the raw contact values, so "ND" never appears in it.
                // For example, street "Rua A", number "10", empty complement and neighbourhood
                // "Centro" give "Rua A, 10 - Centro".
                _contratanteEnderecoCompleto = String.Format("{0}, {1}", contratante.Logradouro, contratante.Numero);

                // Only an exact empty string counts as no complement here. For example, complement
                // "Sala 2" turns the address above into "Rua A, 10 - Sala 2 - Centro".
                if (contratante.Complemento == String.Empty)
                    _contratanteEnderecoCompleto += " - " + contratante.Bairro;
                else
                    _contratanteEnderecoCompleto += String.Format(" - {0} - {1}", contratante.Complemento, contratante.Bairro);

                #endregion

                #region Carregar Condutor

                // A new driver contact is always created first and is replaced only when the order
                // names a driver. The effect matches the if/else used for the contracting party.
                SIVPP.Library.Contato.ContatoSivpp.ContatoSivpp condutor = SIVPP.Library.Contato.ContatoSivpp.ContatoSivpp.New(listaOrganismo[0].Principal_EmpresasId,
                                                    SIVPP.Library.Contato.TipoContato.ContatoTipo.Condutor);

                if (_osCondutorId != Guid.Empty)
                    condutor = SIVPP.Library.Contato.ContatoSivpp.ContatoSivpp.Get(_osCondutorId, SIVPP.Library.Contato.TipoContato.ContatoTipo.Condutor);

                ValidateIsEmpty(condutor.NomeRazaoSocial, ref _condutorNomeRazaosocial);
                ValidateIsEmpty(condutor.Bairro, ref _condutorBairro);
                ValidateIsEmpty(condutor.Logradouro, ref _condutorLogradouro);
                ValidateIsEmpty(condutor.Municipio, ref _condutorMunicipio);
                ValidateIsEmpty(condutor.Numero, ref _condutorNumero);
                ValidateIsEmpty(condutor.Telefone1, ref _condutorTelefone);
                ValidateIsEmpty(condutor.Telefone1DDD, ref _condutorTelefoneDDD);
                ValidateIsEmpty(condutor.Uf, ref _condutorUf);
                ValidateIsEmpty(condutor.Cep, ref _condutorCep);
                ValidateIsEmpty(condutor.Telefone2, ref _condutorCelular);
                ValidateIsEmpty(condutor.Telefone2DDD, ref _condutorCelularDDD);
                ValidateIsEmpty(condutor.Complemento, ref _condutorComplemento);

                // Composed from raw driver values exactly as for the contracting party: street and
                // number first, then an optional complement, then the neighbourhood.
                _condutorEnderecoCompleto = String.Format("{0}, {1}", condutor.Logradouro, condutor.Numero);

                if (condutor.Complemento == String.Empty)
                    _condutorEnderecoCompleto += " - " + condutor.Bairro;
                else
                    _condutorEnderecoCompleto += String.Format(" - {0} - {1}", condutor.Complemento, condutor.Bairro);

                #endregion

                #region Carregar Proprietario

                // A new owner contact is always created first and is replaced only when the order
                // names an owner.
                SIVPP.Library.Contato.ContatoSivpp.ContatoSivpp proprietario = SIVPP.Library.Contato.ContatoSivpp.ContatoSivpp.New(listaOrganismo[0].Principal_EmpresasId,
                                                    SIVPP.Library.Contato.TipoContato.ContatoTipo.Proprietario);

                if (_osProprietarioId != Guid.Empty)
                    proprietario = SIVPP.Library.Contato.ContatoSivpp.ContatoSivpp.Get(_osProprietarioId, SIVPP.Library.Contato.TipoContato.ContatoTipo.Proprietario);

                ValidateIsEmpty(proprietario.NomeRazaoSocial, ref _proprietarioNomeRazaosocial);
                ValidateIsEmpty(proprietario.Bairro, ref _proprietarioBairro);
                ValidateIsEmpty(proprietario.Logradouro, ref _proprietarioLogradouro);
                ValidateIsEmpty(proprietario.Municipio, ref _proprietarioMunicipio);
                ValidateIsEmpty(proprietario.Numero, ref _proprietarioNumero);
                ValidateIsEmpty(proprietario.Telefone1, ref _proprietarioTelefone);
                ValidateIsEmpty(proprietario.Telefone1DDD, ref _proprietarioTelefoneDDD);
                ValidateIsEmpty(proprietario.Uf, ref _proprietarioUf);
                ValidateIsEmpty(proprietario.Cep, ref _proprietarioCep);
                ValidateIsEmpty(proprietario.Telefone2, ref _proprietarioCelular);
                ValidateIsEmpty(proprietario.Telefone2DDD, ref _proprietarioCelularDDD);
                ValidateIsEmpty(proprietario.Complemento, ref _proprietarioComplemento);

                // Composed from raw owner values exactly as for the contracting party: street and
                // number first, then an optional complement, then the neighbourhood.
                _proprietarioEnderecoCompleto = String.Format("{0}, {1}", proprietario.Logradouro, proprietario.Numero);

                if (proprietario.Complemento == String.Empty)
                    _proprietarioEnderecoCompleto += " - " + proprietario.Bairro;
                else
                    _proprietarioEnderecoCompleto += String.Format(" - {0} - {1}", proprietario.Complemento, proprietario.Bairro);

                #endregion

                #region Carregar CIPP

                String numeroCipp = listaOrganismo[0].NumeroOiapp.PadLeft(4, '0') + "-" + os.Numero;

                // This new, unsaved CIPP is the fallback when no CIPP is stored for the order. It
                // carries the company id, the order id and the owner contact id taken from the
                // caller's os.
                SIVPP.Library.CIPP.CIPP laudoCipp = SIVPP.Library.CIPP.CIPP.New(listaOrganismo[0].Principal_EmpresasId,
                                Guid.Empty, os.Id, Guid.Empty, os.Principal_ContatosProprietarioId, Guid.Empty, string.Empty);

                // Stored CIPPs are listed by the order id. Only the first entry matters below, and
                // it is fetched in full by its Id before any field is mapped.
                SIVPP.Library.CIPP.CIPPViewListInfo listaLaudoCipp = SIVPP.Library.CIPP.CIPPViewListInfo.GetByOrdemServicoId(os.Id);

                if (listaLaudoCipp.Count > 0)
                    laudoCipp = SIVPP.Library.CIPP.CIPP.Get(listaLaudoCipp[0].Id);

                // The CIPP text fields go through ValidateIsEmpty, so an empty number, seal, RNC
                // or note is stored as "ND".
                ValidateIsEmpty(laudoCipp.NumeroCIPP, ref _cippNumeroCIPP);
                ValidateIsEmpty(laudoCipp.NumeroCIPPAnterior, ref _cippNumeroCIPPAnterior);
                ValidateIsEmpty(laudoCipp.NumeroRNC, ref _cippNumeroRNC);
                ValidateIsEmpty(laudoCipp.NumeroLacre, ref _cippNumeroLacre);
                ValidateIsEmpty(laudoCipp.FrotaNumero, ref _cippFortaNumero);
                ValidateIsEmpty(laudoCipp.CertificadoDescontaminacaoNumero, ref _cippCertificadoDescontaminacaoNumero);
                ValidateIsEmpty(laudoCipp.NumeroCIV, ref _cippNumeroCIV);
                ValidateIsEmpty(laudoCipp.Observacao, ref _cippObservacao);
                // The inspection and certificate dates are wrapped in fresh SmartDates and replace
                // the Now-based initial values.
                _cippDataInspecao = new Csla.SmartDate(laudoCipp.DataInspecao);
                // As in the CIPP, an empty next-inspection date is the maximum date.
                _cippDataProximaInspecao = new Csla.SmartDate(laudoCipp.DataProximaInspecao, false);
                _cippCertificadoDescontaminacaoDataEmissao = new Csla.SmartDate(laudoCipp.CertificadoDescontaminacaoDataEmissao);

                #endregion

                #region Carregar CIV

                // This new CIV is the fallback when the order has no stored CIV, so the CIV fields
                // are always mapped from some object.
                SIVPP.Library.CIV.CIV laudoCiv = SIVPP.Library.CIV.CIV.New(Guid.Empty, Guid.Empty, os.Id, Guid.Empty, os.Principal_ContatosProprietarioId, String.Empty);

                SIVPP.Library.CIV.CIVViewListInfo listaLaudoCiv = SIVPP.Library.CIV.CIVViewListInfo.GetByOrdemServicoId(os.Id);

                // When several CIVs are listed for the order, only the first one is fetched and
                // used.
                if (listaLaudoCiv.Count > 0)
                    laudoCiv = SIVPP.Library.CIV.CIV.Get(listaLaudoCiv[0].Id);

                ValidateIsEmpty(laudoCiv.NumeroCIV, ref _civNumerioCIV);
                ValidateIsEmpty(laudoCiv.FrotaNumero, ref _civFrotaNumero);
                ValidateIsEmpty(laudoCiv.DocumentoReferenciaNome, ref _civDocumentoReferenciaNome);
                ValidateIsEmpty(laudoCiv.Observacao, ref _civObservacao);
                // The three CIV dates replace their Now-based initial values on every non-null
                // load.
                _civDataVencimento = new Csla.SmartDate(laudoCiv.DataVencimento);
                _civDataInspecao = new Csla.SmartDate(laudoCiv.DataInspecao);
                _civDataEmissao = new Csla.SmartDate(laudoCiv.DataEmissao);

                #endregion

                #region Carregar veiculo

                // Vehicles are listed by the order id. Only the first entry is used, and it is
                // read directly from the list view without a separate fetch.
                SIVPP.Library.Veiculo.VeiculoViewListInfo listaVeiculo = SIVPP.Library.Veiculo.VeiculoViewListInfo.GetByOrdemServicoId(os.Id);

                SIVPP.Library.Veiculo.VeiculoViewChildInfo veiculoSistema = null;

                if (listaVeiculo.Count > 0)
                    veiculoSistema = listaVeiculo[0];

                // Returning here ends the whole constructor. An order without a vehicle therefore
                // skips the equipment and payment steps, and their fields keep their initial
                // values.
                if (veiculoSistema == null) return;

                // These numeric and Guid values are copied as they are, since ValidateIsEmpty
                // handles only strings.
                _veiculoAnoFabricacao = veiculoSistema.AnoFabricacao;
                _veiculoCapacidadeCarga = veiculoSistema.CapacidadeCarga;
                _veiculoCapacidadePassageiro = veiculoSistema.CapacidadePassageiro;
                _veiculoAnoModelo = veiculoSistema.AnoModelo;
                _veiculoChassiTipoRemarcacao = veiculoSistema.ChassiTipoRemarcacao;
                // Displacement and potency are strings but are copied directly. An empty value
                // stays empty instead of becoming "ND", and it replaces the "0" default.
                _veiculoCilindradas = veiculoSistema.Cilindradas;
                _veiculoCmt = veiculoSistema.Cmt;
                _veiculoEspecieTipoVeiculoCodigo = veiculoSistema.SIVPP_EspeciesTiposVeiculoId;
                _veiculoNumeroEixos = veiculoSistema.NumeroEixos;
                _veiculoPbt = veiculoSistema.Pbt;
                _veiculoPotencia = veiculoSistema.Potencia;
                _veiculoTara = veiculoSistema.Tara;

                // The remaining vehicle texts become "ND" when empty. This includes the
                // description fields taken from the view's descriptive columns.
                ValidateIsEmpty(veiculoSistema.CarrocariaDescricao, ref _veiculoCarrocaria);
                ValidateIsEmpty(veiculoSistema.Chassi, ref _veiculoChassi);
                ValidateIsEmpty(veiculoSistema.CombustivelDescricao, ref _veiculoCombustivel);
                ValidateIsEmpty(veiculoSistema.CorDescricao, ref _veiculoCor);
                ValidateIsEmpty(veiculoSistema.EspecieTipoVeiculo, ref _veiculoEspecieVeiculo);
                ValidateIsEmpty(veiculoSistema.MarcaModeloVersao, ref _veiculoMarcaModeloVersao);
                ValidateIsEmpty(veiculoSistema.NotaFiscalVeiculoNumero, ref _veiculoNotaFiscalVeiculoNumero);
                ValidateIsEmpty(veiculoSistema.NumeroEixosAuxiliar, ref _veiculoNumeroEixosAuxiliar);
                ValidateIsEmpty(veiculoSistema.Placa, ref _veiculoPlaca);
                ValidateIsEmpty(veiculoSistema.Renavam, ref _veiculoRenavam);
                ValidateIsEmpty(veiculoSistema.TipoMontagem, ref _veiculoTipoMontagem);
                ValidateIsEmpty(veiculoSistema.EspecieTipoVeiculo, ref _veiculoTipoVeiculo);
                ValidateIsEmpty(veiculoSistema.UF, ref _veiculoUf);

                #endregion

                #region Carregar equipamento

                SIVPP.Library.Equipamento.EquipamentoViewListInfo listaEquipamento = null;

                if (Guid.NewGuid() != Guid.Empty)
                    listaEquipamento = SIVPP.Library.Equipamento.EquipamentoViewListInfo.GetByOrdemServicoId(os.Id);

                // Only the first equipment of the order is used.
                if (listaEquipamento.Count > 0)
                {
                    // Mapped from the first equipment in the list, with each empty text becoming
                    // "ND".
                    ValidateIsEmpty(listaEquipamento[0].Placa, ref _equipamentoPlaca);
                    ValidateIsEmpty(listaEquipamento[0].Chassi, ref _equipamentoChassi);
                    ValidateIsEmpty(listaEquipamento[0].Renavam, ref _equipamentoRenavam);
                    ValidateIsEmpty(listaEquipamento[0].NumeroEquipamento, ref _equipamentoNumeroEquipamento);
                    ValidateIsEmpty(listaEquipamento[0].Fabricante, ref _equipamentoFabricante);
                    ValidateIsEmpty(listaEquipamento[0].TipoEquipamento, ref _equipamentoTipoEquipamentoNome);
                    ValidateIsEmpty(listaEquipamento[0].AplicadorRevestimento, ref _equipamentoAplicadorRevestimentoNome);
                    // Replaces the Now-based construction date with the equipment's own date.
                    _equipamentoDataConstrucao = new Csla.SmartDate(listaEquipamento[0].DataConstrucao);
                }

                #endregion

                #region Carregar Recebimento

                // The variable is not initialised here, because the lookup call below assigns it
                // through its out parameter.
                List<FinanceiroLibrary.Lancamentos.Lancamento> listaLancamento;

                // The payment entry is looked up by order number, company and the SIVPP system.
                // The list comes back through the out parameter, and the returned value is not
                // used.
                var mensagem = FinanceiroLibrary.Lancamentos.Lancamento.TryGetByOsEmpresaSistema(os.Numero, os.Principal_EmpresasId, 
                    FinanceiroLibrary.Lancamentos.LancamentoSistemasEnum.SIVPP, true, out listaLancamento);

                // A new financial entry is created first and is kept when the lookup lists
                // nothing. Otherwise the first listed entry is fetched in full by its Id.
                FinanceiroLibrary.Lancamentos.Lancamento recebimento = FinanceiroLibrary.Lancamentos.Lancamento.New();
                // Reading Count depends on the lookup having assigned a list through the out
                // parameter.
                if (listaLancamento.Count > 0)
                    recebimento = FinanceiroLibrary.Lancamentos.Lancamento.Get(listaLancamento[0].Id);

                #region Carregar RecebimentoItens

                // Bank and agency are copied directly without the "ND" substitution, so an empty
                // value stays empty.
                _recebimentoItensAgencia = recebimento.Agencia;
                _recebimentoItensBancoCodigo = recebimento.Banco;
                _recebimentoItensDataLancamento = new Csla.SmartDate(recebimento.EntradaDataHora);
                // The received and due dates are both built from the entry's Data value. Only
                // DataLancamento uses the separate EntradaDataHora timestamp.
                _recebimentoItensDataRecebimento = new Csla.SmartDate(recebimento.Data);
                _recebimentoItensDataVencimento = new Csla.SmartDate(recebimento.Data);
                // The entry's DocumentoTipo is stored as the payment-form id.
                _recebimentoItensFormasPagamentoId = recebimento.DocumentoTipo;
                _recebimentoItensValor = recebimento.Valor;

                #endregion

                #endregion
            }
        }

        #endregion

        #region Métodos

        //Validar campo
        private void ValidateIsEmpty(String field, ref String _atribute)
        {
            // Works by ordinal equality with the empty string. "" becomes "ND", while "Centro" and
            // a single space are copied unchanged. The result is written straight into the
            // caller's field through the ref parameter, so nothing is returned.
            if (field == string.Empty)
                _atribute = "ND";
            else
                _atribute = field;
        }
        
        #region Foto

        private Byte[] CarregarFoto(string path)
        {
            Byte[] foto = null;

            try
            {
                System.Drawing.Image bitMap = System.Drawing.Image.FromFile(path);
                
                using (System.Drawing.Bitmap fotoTota = (System.Drawing.Bitmap)bitMap)
                    foto = Otimiza.Utils.ImageUtil.GetArrayFrom(fotoTota);
                
                return foto;
            }
            catch
            {
                return null;
            }
        }

        #endregion
        #endregion

        #region Xml

        /// <summary>
        /// Builds the DataSet through GetDataSetRepresentation and writes only its XML schema, not
        /// the rows, to fileName. It returns the filled set so the caller can use the data as well.
        /// </summary>
        public System.Data.DataSet SaveXmlSchema(string fileName)
        {
            // Converte o tipo da tabela para Dataset
            System.Data.DataSet ds = GetDataSetRepresentation();
            // The schema written here follows the set and table names fixed in
            // GetDataSetRepresentation.
            ds.WriteXmlSchema(fileName);
            return ds;
        }

        /// <summary>
        /// Creates a new DataSet on every call, so filling it again does not add to an earlier
        /// result.
        /// </summary>
        public System.Data.DataSet GetDataSetRepresentation()
        {
            OtimizaCsla.Data.ObjectAdapter adapter = new OtimizaCsla.Data.ObjectAdapter();
            // The set name given here becomes the name of the DataSet in any schema SaveXmlSchema
            // writes.
            System.Data.DataSet ds = new System.Data.DataSet("LaudoPersonalizadoDataSet");
            // The adapter receives this whole object and the table name "OrdemServico". The filled
            // set carries whatever the adapter reads from this snapshot's values.
            adapter.Fill(ds, "OrdemServico", this);
            return ds;
        }

        #endregion
    }
}
