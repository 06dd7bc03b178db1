/*
 * Gathers everything known about one service order into a flat object of fields and getters that
 * report code turns into a DataSet. GetOrdemServico calls the private constructor, which loads
 * everything in one pass: company and parameter rows for the logged-in user's company, then the
 * order and its items, the invoice or Nfse, owner, contractor and driver contacts, referral,
 * vehicle, equipment, CIPP with photos and RNC data, CIV with RNC data, inspector and technical
 * responsible, and the last inspection. Each lookup uses the first row it gets and leaves the
 * field initializers in place when it gets none. Some blocks read rows loaded by earlier ones,
 * such as the equipment, driver contact and company rows, so the order of the blocks matters.
 * GetDataSetRepresentation then writes this object, its item list and its two nonconformity lists
 * into four named tables.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using OtimizaCsla;

using SIVPP.Library.ProcessoFotografico;
using SIVPP.Library.OrdemServico;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.Listas;
using SIVPP.Library.Servico;
using SIVPP.Library.DocumentoInspecao;
using SIVPP.Library.DadoRNC.DadoRncCipp;
using SIVPP.Library.DadoRNC.DadoRncCiv;
using SIVPP.Library.CIPP;
using SIVPP.Library.CIV;
using SIVPP.Library.Inspecoes;
using PrincipalLibrary.Contatos;
using FiscalLibrary.ContatosDadosFiscais;
using FinanceiroLibrary.ResponsaveisInspecao;
using SIVPP.Library.Empresas.EmpresasDadosGarraria;
using FinanceiroLibrary.Lancamentos;
using FinanceiroLibrary.LancamentosNfse;
using SIVPP.Library.Equipamento;
using SIVPP.Library.Indicacao;
using SIVPP.Library.NotaFiscal;
using SIVPP.Library.Veiculo;
using SIVPP.Library.Parametros;
using FiscalLibrary.NotaFiscal;
using SIVPP.Library.Usuario;

namespace SIVPP.Library.Reports
{
    /// <summary>
    /// Marked Serializable, so binary serialization carries every field below, including the photo
    /// byte arrays and the loaded lists. Instances come only from GetOrdemServico because the
    /// constructor is private. After construction only the item situation, reinspection and
    /// "possui" flags have setters; everything else is fixed by what the constructor loaded, apart
    /// from the spelled-out value fields, which their getters rewrite.
    /// </summary>
    [Serializable]
    public class OutrosRel : IDataReport
    {
        #region Atributos

        /// <summary>
        /// Fields in this region are written only by the constructor, and each initializer is what
        /// the matching getter returns when the lookup that feeds it finds no row. The order header
        /// fields, such as this one, are copied from the first OrdemServicoViewChildInfo row for
        /// the order id. If that lookup returns nothing, the constructor skips the whole order
        /// section.
        /// </summary>
        private string _osFiscal_NfseNumero = string.Empty;
        private string _osNumero = string.Empty;
        private string _osPlaca = string.Empty;
        private string _osChassi = string.Empty;
        private string _osContratanteReferencia = string.Empty;
        private int _osPrisma;
        /// <summary>
        /// Dates are kept in pairs: the DateTime value and a string copied from the source's own
        /// ...String property. Nothing in this class turns one into the other, so the text is
        /// whatever the source view produced. DateTime.MinValue means no row was loaded.
        /// </summary>
        private DateTime _osDataAbertura = DateTime.MinValue;
        private string _osDataAberturaString = string.Empty;
        private DateTime _osDataRetorno = DateTime.MinValue;
        private string _osDataRetornoString = string.Empty;
        private DateTime _osDataVencimento = DateTime.MinValue;
        private string _osDataVencimentoString = string.Empty;
        private string _osObservacao = string.Empty;
        /// <summary>
        /// Holds the order's RecebimentoValor passed through its parameterless ToString(), so it is
        /// text in whatever form that call produces, not a number the report can add up.
        /// </summary>
        private string _osRecebimentoValor = string.Empty;
        /// <summary>
        /// Filled from the order view's SituacaoValor property.
        /// </summary>
        private string _osSituacao = string.Empty;
        private bool _osCancelado;
        private string _osCanceladoMotivo = string.Empty;
        private string _osCanceladoPor = string.Empty;
        private bool _osEmitirNotaFiscal;
        /// <summary>
        /// Filled from the order's NumeroSequencialOs, not from an inspection record. The data of
        /// the last inspection lives in the _osInspecao* string fields at the end of this region.
        /// </summary>
        private int _osInspecao;
        private string _osNumeroCipp = string.Empty;
        private string _osNumeroFilme = string.Empty;
        private string _osNumeroCiv = string.Empty;
        private int _osPose = 0;
        /// <summary>
        /// The order's item list. The constructor first loads it by order id before the order row
        /// is looked up, and loads it again inside the order section. It feeds the item loop, the
        /// totals and the OrdemServicoItem table of the DataSet.
        /// </summary>
        private OrdemServicoItemViewListInfo _osItemList;

        /// <summary>
        /// These three situation flags start true. The item loop overwrites each one with the state
        /// of the last item of its kind, so an order without any item of a kind reads true for that
        /// kind. Public setters let callers change them afterwards.
        /// </summary>
        private bool _osItemCIPPSituacao = true;
        private bool _osItemCIVSituacao = true;
        private bool _osItemOutrosSituacao = true;

        /// <summary>
        /// Count of _osItemList. It is set only when the order row exists and otherwise stays 0.
        /// </summary>
        private int _totalRegistros;
        /// <summary>
        /// The three value totals come from the Totalizador of the item list; they are not summed
        /// here. Each one has an ...Extenso companion whose getter rebuilds its text on every read.
        /// </summary>
        private decimal _valorTotal;
        private string _valorTotalExtenso;
        private decimal _valorTotalLiquido;
        private string _valorTotalLiquidoExtenso;
        private decimal _valorTotalDesconto;
        private string _valorTotalDescontoExtenso;
        /// <summary>
        /// Set true by the item loop when at least one item of that kind is present. An item whose
        /// type text is neither the CIPP nor the CIV enum name counts as Outros.
        /// </summary>
        private bool _osPossuiCIV;
        private bool _osPossuiCIPP;
        private bool _osPossuiOutros;
        /// <summary>
        /// These per-kind details come from the last item of that kind in the loop. Reinspection is
        /// the negation of the item's Inspecao flag. Validity and values are the item's numbers
        /// turned into text with ToString().
        /// </summary>
        private bool _osItemCIPPReinspecao;
        private string _osItemCIPPValidadeDias = string.Empty;
        private string _osItemCIPPValidadeMes = string.Empty;
        private string _osItemCIPPValor = string.Empty;
        private string _osItemCIPPValorLiquido = string.Empty;
        private bool _osItemCIVReinspecao;
        private string _osItemCIVValidadeDias = string.Empty;
        private string _osItemCIVValidadeMes = string.Empty;
        private string _osItemCIVValor = string.Empty;
        private string _osItemCIVValorLiquido = string.Empty;
        private bool _osItemOutrosReinspecao;
        /// <summary>
        /// Comma-separated type and name of every item, in item order, with duplicates kept. After
        /// the loop the constructor trims the trailing comma.
        /// </summary>
        private string _osItemTipoServico = string.Empty;
        private string _osItemNomeServico = string.Empty;
        /// <summary>
        /// Descriptions of the inspection documents found through each CIPP service's norms, one
        /// per line. The ...Procedimento variant pairs each description with the service's
        /// procedures. The Procedimentos and InstrucoesTrabalho fields hold the raw text of the
        /// last CIPP service that had a matching document.
        /// </summary>
        private string _osServicoCIPP = string.Empty;
        private string _osCIPPProcedimentos = string.Empty;
        private string _osCIPPInstrucoesTrabalho = string.Empty;
        private string _osServicoCIPPProcedimento = string.Empty;
        /// <summary>
        /// Unlike the CIPP fields, these are overwritten rather than joined. They end up holding
        /// the last matching document of any non-CIPP item whose service has norms, whether that
        /// item is a CIV or another kind.
        /// </summary>
        private string _osServicoCIV = string.Empty;
        private string _osCIVProcedimentos = string.Empty;
        private string _osCIVInstrucoesTrabalho = string.Empty;
        private string _osServicoCIVProcedimento = string.Empty;
        /// <summary>
        /// Names of the items whose service lookup threw, one per line. An item whose service loads
        /// is never listed here, whatever its type.
        /// </summary>
        private string _osServicoOutros = string.Empty;
        /// <summary>
        /// Name and CPF of the user recorded on the order through SIVPP_UsuariosId. That user can
        /// differ from _osUsuarioLogado, which is the user building the object.
        /// </summary>
        private string _osAtendente = string.Empty;
        private string _osCPFAtendente = string.Empty;
        /// <summary>
        /// Name of the identity in Security.SivppPrincipal when the object is built. It is filled
        /// even when the order lookup fails.
        /// </summary>
        private string _osUsuarioLogado = string.Empty;
        /// <summary>
        /// Procedures and work instructions merged across all items' services. The text is split on
        /// commas, de-duplicated and rejoined with ", ", and the final separator is removed after
        /// the loop.
        /// </summary>
        private string _osProcedimentosServico = string.Empty;
        private string _osInstrucoesTrabalhoServico = string.Empty;

        /// <summary>
        /// Owner contact fields. They are filled from ContatoDadoFiscalViewListInfo only when the
        /// order holds a non-empty owner id and the lookup returns a row. The contractor and driver
        /// groups below have the same shape and follow the same rules.
        /// </summary>
        private string _osProprietarioCpfCnpj = string.Empty;
        /// <summary>
        /// The constructor copies the raw CPF_CNPJ value here, the same text as the unformatted
        /// field. The same is true of every CEPFormatado and CpfCnpjFormatado in the three contact
        /// groups and in the company group.
        /// </summary>
        private string _osProprietarioCpfCnpjFormatado = string.Empty;
        private string _osProprietarioNomeRazaoSocial = string.Empty;
        private string _osProprietarioNomeFantasia = string.Empty;
        private string _osProprietarioNomeReferencia = string.Empty;
        private string _osProprietarioSituacao = string.Empty;
        private string _osProprietarioDocumentoTipo = string.Empty;
        private string _osProprietarioDocumentoNumero = string.Empty;
        private string _osProprietarioInscricaoEstadual = string.Empty;
        private string _osProprietarioInscricaoMunicipal = string.Empty;
        private string _osProprietarioCEP = string.Empty;
        private string _osProprietarioCEPFormatado = string.Empty;
        private string _osProprietarioLogradouro = string.Empty;
        private string _osProprietarioNumero = string.Empty;
        private string _osProprietarioComplemento = string.Empty;
        private string _osProprietarioBairro = string.Empty;
        private string _osProprietarioMunicipio = string.Empty;
        private int _osProprietarioMunicipioCodigo;
        private string _osProprietarioUF = string.Empty;
        private string _osProprietarioContatoNome = string.Empty;
        private string _osProprietarioCargoContato = string.Empty;
        private string _osProprietarioTelefone1 = string.Empty;
        private string _osProprietarioTelefone1DDD = string.Empty;
        private Guid _osProprietarioTelefone1Tipo = Guid.Empty;
        /// <summary>
        /// DDD and number joined with no separator. For example, DDD "11" and number "33334444"
        /// give "1133334444"; if either part is empty, the other stands alone.
        /// </summary>
        private string _osProprietarioTelefone1Completo = string.Empty;
        private string _osProprietarioTelefone2 = string.Empty;
        private string _osProprietarioTelefone2DDD = string.Empty;
        private Guid _osProprietarioTelefone2Tipo = Guid.Empty;
        private string _osProprietarioTelefone2Completo = string.Empty;
        private string _osProprietarioTelefone3 = string.Empty;
        private string _osProprietarioTelefone3DDD = string.Empty;
        private Guid _osProprietarioTelefone3Tipo = Guid.Empty;
        private string _osProprietarioTelefone3Completo = string.Empty;
        private string _osProprietarioRadio = string.Empty;
        private string _osProprietarioEmail = string.Empty;
        private string _osProprietarioSite = string.Empty;
        private bool _osProprietarioAtivo = false;
        /// <summary>
        /// Holds "Sim" when the contact's Ativo flag is true and "Não" otherwise. It stays empty
        /// when no contact row was loaded.
        /// </summary>
        private string _osProprietarioAtivoString = string.Empty;
        private bool _osProprietarioMatrizFilial = false;
        private string _osProprietarioObservacoes = string.Empty;
        private bool _osProprietarioLeasing = false;
        private string _osProprietarioCpfCnpjRazaoSocial = string.Empty;

        /// <summary>
        /// Contractor contact. Besides the fields it shares with the owner and the driver, it
        /// carries a billing (Cobranca) address and phones and the RetemIR, RetemPCC and RetemISS
        /// flags.
        /// </summary>
        private string _osContratanteCpfCnpj = string.Empty;
        private string _osContratanteCpfCnpjFormatado = string.Empty;
        private string _osContratanteNomeRazaoSocial = string.Empty;
        private string _osContratanteNomeFantasia = string.Empty;
        private string _osContratanteNomeReferencia = string.Empty;
        private string _osContratanteSituacao = string.Empty;
        private string _osContratanteDocumentoTipo = string.Empty;
        private string _osContratanteDocumentoNumero = string.Empty;
        private string _osContratanteInscricaoEstadual = string.Empty;
        private string _osContratanteInscricaoMunicipal = string.Empty;
        private string _osContratanteCEP = string.Empty;
        private string _osContratanteCEPFormatado = string.Empty;
        private string _osContratanteLogradouro = string.Empty;
        private string _osContratanteNumero = string.Empty;
        private string _osContratanteComplemento = string.Empty;
        private string _osContratanteBairro = string.Empty;
        private string _osContratanteMunicipio = string.Empty;
        private int _osContratanteMunicipioCodigo;
        private string _osContratanteUF = string.Empty;
        private string _osContratanteContatoNome = string.Empty;
        private string _osContratanteCargoContato = string.Empty;
        private string _osContratanteTelefone1 = string.Empty;
        private string _osContratanteTelefone1DDD = string.Empty;
        private Guid _osContratanteTelefone1Tipo = Guid.Empty;
        private string _osContratanteTelefone1Completo = string.Empty;
        private string _osContratanteTelefone2 = string.Empty;
        private string _osContratanteTelefone2DDD = string.Empty;
        private Guid _osContratanteTelefone2Tipo = Guid.Empty;
        private string _osContratanteTelefone2Completo = string.Empty;
        private string _osContratanteTelefone3 = string.Empty;
        private string _osContratanteTelefone3DDD = string.Empty;
        private Guid _osContratanteTelefone3Tipo = Guid.Empty;
        private string _osContratanteTelefone3Completo = string.Empty;
        private string _osContratanteRadio = string.Empty;
        private string _osContratanteEmail = string.Empty;
        private string _osContratanteSite = string.Empty;
        /// <summary>
        /// Billing address fields, copied from the contractor's ...Cobranca properties.
        /// CEPCobrancaFormatado receives the same raw text as CEPCobranca.
        /// </summary>
        private string _osContratanteCEPCobranca = string.Empty;
        private string _osContratanteCEPCobrancaFormatado = string.Empty;
        private string _osContratanteLogradouroCobranca = string.Empty;
        private string _osContratanteNumeroCobranca = string.Empty;
        private string _osContratanteComplementoCobranca = string.Empty;
        private string _osContratanteBairroCobranca = string.Empty;
        private string _osContratanteMunicipioCobranca = string.Empty;
        private string _osContratanteUFCobranca = string.Empty;
        private string _osContratanteContatoCobranca = string.Empty;
        private string _osContratanteCargoContatoCobranca = string.Empty;
        private string _osContratanteRadioCobranca = string.Empty;
        private string _osContratanteEmailCobranca = string.Empty;
        /// <summary>
        /// Retention flags copied as they are from the contractor row. They stay false when there
        /// is no contractor.
        /// </summary>
        private bool _osContratanteRetemIR = false;
        private bool _osContratanteRetemPCC = false;
        private bool _osContratanteRetemISS = false;
        private bool _osContratanteAtivo = false;
        private string _osContratanteAtivoString = string.Empty;
        private bool _osContratanteMatrizFilial = false;
        private string _osContratanteObservacoes = string.Empty;
        /// <summary>
        /// Billing phones: the number and DDD come from Telefone1Cobranca and Telefone1CobrancaDDD.
        /// TelefoneCobranca1Completo joins them, DDD first, with no separator, like the other
        /// ...Completo phones.
        /// </summary>
        private string _osContratanteTelefone1Cobranca = string.Empty;
        private string _osContratanteTelefone1DDDCobranca = string.Empty;
        private Guid _osContratanteTelefone1TipoCobranca = Guid.Empty;
        private string _osContratanteTelefoneCobranca1Completo = string.Empty;
        private string _osContratanteTelefone2Cobranca = string.Empty;
        private string _osContratanteTelefone2DDDCobranca = string.Empty;
        private Guid _osContratanteTelefone2TipoCobranca = Guid.Empty;
        private string _osContratanteTelefoneCobranca2Completo = string.Empty;
        private string _osContratanteTelefone3Cobranca = string.Empty;
        private string _osContratanteTelefone3DDDCobranca = string.Empty;
        private Guid _osContratanteTelefone3TipoCobranca = Guid.Empty;
        private string _osContratanteTelefoneCobranca3Completo = string.Empty;
        private bool _osContratanteLeasing = false;
        private string _osContratanteCpfCnpjRazaoSocial = string.Empty;

        /// <summary>
        /// Driver contact. Besides feeding these fields, the loaded row is kept in a local variable
        /// and later supplies the representative name in the RNC rebuild path of the CIPP.
        /// </summary>
        private string _osCondutorCpfCnpj = string.Empty;
        private string _osCondutorCpfCnpjFormatado = string.Empty;
        private string _osCondutorNomeRazaoSocial = string.Empty;
        private string _osCondutorNomeFantasia = string.Empty;
        private string _osCondutorNomeReferencia = string.Empty;
        private string _osCondutorSituacao = string.Empty;
        private string _osCondutorDocumentoTipo = string.Empty;
        private string _osCondutorDocumentoNumero = string.Empty;
        private string _osCondutorInscricaoEstadual = string.Empty;
        private string _osCondutorInscricaoMunicipal = string.Empty;
        private string _osCondutorCEP = string.Empty;
        private string _osCondutorCEPFormatado = string.Empty;
        private string _osCondutorLogradouro = string.Empty;
        private string _osCondutorNumero = string.Empty;
        private string _osCondutorComplemento = string.Empty;
        private string _osCondutorBairro = string.Empty;
        private string _osCondutorMunicipio = string.Empty;
        private int _osCondutorMunicipioCodigo;
        private string _osCondutorUF = string.Empty;
        private string _osCondutorContatoNome = string.Empty;
        private string _osCondutorCargoContato = string.Empty;
        private string _osCondutorTelefone1 = string.Empty;
        private string _osCondutorTelefone1DDD = string.Empty;
        private Guid _osCondutorTelefone1Tipo = Guid.Empty;
        private string _osCondutorTelefone1Completo = string.Empty;
        private string _osCondutorTelefone2 = string.Empty;
        private string _osCondutorTelefone2DDD = string.Empty;
        private Guid _osCondutorTelefone2Tipo = Guid.Empty;
        private string _osCondutorTelefone2Completo = string.Empty;
        private string _osCondutorTelefone3 = string.Empty;
        private string _osCondutorTelefone3DDD = string.Empty;
        private Guid _osCondutorTelefone3Tipo = Guid.Empty;
        private string _osCondutorTelefone3Completo = string.Empty;
        private string _osCondutorRadio = string.Empty;
        private string _osCondutorEmail = string.Empty;
        private string _osCondutorSite = string.Empty;
        private bool _osCondutorAtivo = false;
        private string _osCondutorAtivoString = string.Empty;
        private bool _osCondutorMatrizFilial = false;
        private string _osCondutorObservacoes = string.Empty;
        private bool _osCondutorLeasing = false;
        private string _osCondutorCpfCnpjRazaoSocial = string.Empty;

        /// <summary>
        /// Referral fields from the first IndicacaoViewListInfo row for the order's
        /// SIVPP_IndicacoesId. Unlike the contacts, CPFCNPJFormatado and CepString come from the
        /// source's own formatted properties, and the ...Completo phones come from its
        /// TipoTelefoneNCompleto properties.
        /// </summary>
        private string _osIndicacaoTiposIndicacao = string.Empty;
        private string _osIndicacaoCPFCNPJ = string.Empty;
        private string _osIndicacaoCPFCNPJFormatado = string.Empty;
        private string _osIndicacaoNome_RazaoSocial = string.Empty;
        private string _osIndicacaoCep = string.Empty;
        private string _osIndicacaoCepString = string.Empty;
        private string _osIndicacaoLogradouro = string.Empty;
        private string _osIndicacaoNumero = string.Empty;
        private string _osIndicacaoComplemento = string.Empty;
        private string _osIndicacaoBairro = string.Empty;
        private string _osIndicacaoMunicipio = string.Empty;
        private string _osIndicacaoUF = string.Empty;
        private int _osIndicacaoTelefoneTipo1 = 0;
        private string _osIndicacaoTelefone1DDD = string.Empty;
        private string _osIndicacaoTelefone1 = string.Empty;
        private string _osIndicacaoTelefone1Completo = string.Empty;
        private int _osIndicacaoTelefoneTipo2 = 0;
        private string _osIndicacaoTelefone2DDD = string.Empty;
        private string _osIndicacaoTelefone2 = string.Empty;
        private string _osIndicacaoTelefone2Completo = string.Empty;
        private int _osIndicacaoTelefoneTipo3 = 0;
        private string _osIndicacaoTelefone3DDD = string.Empty;
        private string _osIndicacaoTelefone3 = string.Empty;
        private string _osIndicacaoTelefone3Completo = string.Empty;
        private string _osIndicacaoEmail = string.Empty;
        private string _osIndicacaoObservacao = string.Empty;
        /// <summary>
        /// The commission percentage and the commission value are both copied as stored; nothing
        /// here derives one from the other.
        /// </summary>
        private decimal _osIndicacaoComissaoPorc = 0;
        private decimal _osIndicacaoComissaoValor = 0;
        private bool _osIndicacaoPagamentoFatura;
        private string _osIndicacaoPagamentoFaturaString = string.Empty;
        private string _osIndicacaoSituacao = string.Empty;

        /// <summary>
        /// Equipment fields from the first EquipamentoViewListInfo row for the order id. Several
        /// values change on the way in: thickness values get a " mm" suffix, and empty inspection,
        /// thickness or equipment number fields become "NA".
        /// </summary>
        private string _osEquipamentoNumeroEquipamento = string.Empty;
        private string _osEquipamentoFabricante = string.Empty;
        private DateTime _osEquipamentoDataConstrucao = DateTime.MinValue;
        /// <summary>
        /// Construction date formatted as "MMM/yy": the abbreviated month name of the current
        /// culture, a slash, then a two-digit year.
        /// </summary>
        private string _osEquipamentoDataConstrucaoString = string.Empty;
        private int _osEquipamentoQtdInspecao;
        private string _osEquipamentoEspessuraMinima = string.Empty;
        private bool _osEquipamentoLocalizarMedidasEspessura;
        /// <summary>
        /// Holds a fixed sentence only when LocalizarMedidasEspessura is true; otherwise it stays
        /// empty.
        /// </summary>
        private string _osEquipamentoLocalizarMedidasEspessuraString = string.Empty;
        private string _osEquipamentoMes = string.Empty;
        private string _osEquipamentoCalotas = string.Empty;
        private string _osEquipamentoCostados = string.Empty;
        private string _osEquipamentoQuebraOndas = string.Empty;
        private string _osEquipamentoOsNumero = string.Empty;
        private string _osEquipamentoPlaca = string.Empty;
        private string _osEquipamentoChassi = string.Empty;
        private string _osEquipamentoCodigoNiev = string.Empty;
        private int _osEquipamentoChassiTipoRemarcacao;
        private bool _osEquipamentoChassiRemarcado;
        private bool _osEquipamentoVerificaCarro0;
        private string _osEquipamentoCronotacografo = string.Empty;
        private string _osEquipamentoTipoEquipamento = string.Empty;
        private string _osEquipamentoAno = string.Empty;
        private string _osEquipamentoAplicadorRevestimento = string.Empty;
        private string _osEquipamentoRevestimento = string.Empty;
        private string _osEquipamentoRenavam = string.Empty;
        private string _osEquipamentoInspecoes = string.Empty;

        /// <summary>
        /// Vehicle fields from the first VeiculoViewListInfo row for the order id.
        /// </summary>
        private string _osVeiculoEspecieTipoCarrocariaVeiculo = string.Empty;
        private string _osVeiculoTipoVeiculo = string.Empty;
        private string _osVeiculoCarrocaria = string.Empty;
        private string _osVeiculoRenavam = string.Empty;
        private string _osVeiculoMarcaModeloVersao = string.Empty;
        /// <summary>
        /// Power and displacement start as "0" rather than empty, so they read "0" when no vehicle
        /// row is loaded. When a row is loaded they take its text.
        /// </summary>
        private string _osVeiculoPotencia = "0";
        private string _osVeiculoCilindradas = "0";
        private string _osVeiculoCor = string.Empty;
        private string _osVeiculoCombustivel = string.Empty;
        private string _osVeiculoCpfCnpj = string.Empty;
        /// <summary>
        /// Plate text. It is replaced by the literal "AGD-PLACA" when the plate is empty once its
        /// mask is removed.
        /// </summary>
        private string _osVeiculoPlaca = string.Empty;
        private string _osVeiculoNotaFiscalVeiculoNumero = string.Empty;
        /// <summary>
        /// Chassis text, with "REM" appended when the vehicle is flagged ChassiRemarcado. For
        /// example, "ABC123" becomes "ABC123REM".
        /// </summary>
        private string _osVeiculoChassi = string.Empty;
        private string _osVeiculoMunicipio = string.Empty;
        private string _osVeiculoTipoEspecie = string.Empty;
        private string _osVeiculoUF = string.Empty;
        private int _osVeiculoAnoFabricacao;
        private int _osVeiculoAnoModelo;
        /// <summary>
        /// Built from AnoFabricacao first and AnoModelo second, joined by a slash, even though the
        /// field name lists the model first.
        /// </summary>
        private string _osVeiculoAnoModeloEFabricacao = string.Empty;
        private double _osVeiculoCapacidadePassageiro;
        private double _osVeiculoCapacidadeCarga;
        private double _osVeiculoTara;
        private double _osVeiculoPbt;
        private double _osVeiculoCmt;
        private int _osVeiculoChassiTipoRemarcacao;
        private string _osVeiculoTipoMontagem = string.Empty;
        private int _osVeiculoNumeroEixos;
        private string _osVeiculoNumeroEixosAuxiliar = string.Empty;
        private string _osVeiculoCronotacografo = string.Empty;
        /// <summary>
        /// _osVeiculoProprietario and _osVeiculoNomeIdentificacaoRapida both receive the vehicle's
        /// NomeRazaoSocial.
        /// </summary>
        private string _osVeiculoProprietario = string.Empty;
        private string _osVeiculoProprietarioReferencia = string.Empty;
        private string _osVeiculoNomeIdentificacaoRapida = string.Empty;
        private string _osVeiculoRazaoSocial = string.Empty;
        private string _osVeiculoOsNumero = string.Empty;

        /// <summary>
        /// Company fields from the first EmpresaDadoGarrariaComFinanceiroViewListInfo row for the
        /// logged-in user's PrincipalEmpresaId, not for the order's own company id. They are filled
        /// even when the order itself is not found.
        /// </summary>
        private string _osEmpresaBairro = string.Empty;
        private string _osEmpresaCEP = string.Empty;
        private string _osEmpresaCEPFormatado = string.Empty;
        private string _osEmpresaComplemento = string.Empty;
        private string _osEmpresaContatoCargo = string.Empty;
        private string _osEmpresaContatoNome = string.Empty;
        private string _osEmpresaCnpj = string.Empty;
        private string _osEmpresaCnpjFormatado = string.Empty;
        private DateTime _osEmpresaDataCadastro = DateTime.MinValue;
        private string _osEmpresaEmail = string.Empty;
        private string _osEmpresaGrupo = string.Empty;
        private string _osEmpresaInscricaoEstadual = string.Empty;
        private string _osEmpresaInscricaoMunicipal = string.Empty;
        private string _osEmpresaLogradouro = string.Empty;
        private string _osEmpresaMunicipio = string.Empty;
        private int _osEmpresaMunicipioCodigo;
        private string _osEmpresaNomeIdentificacaoRapida = string.Empty;
        private string _osEmpresaNomeFantasia = string.Empty;
        private string _osEmpresaNumero = string.Empty;
        private string _osEmpresaObservacoes = string.Empty;
        private string _osEmpresaRazaoSocial = string.Empty;
        private bool _osEmpresaAtivo;
        private int _osEmpresaTelefone1Tipo;
        private string _osEmpresaTelefone1DDD = string.Empty;
        private string _osEmpresaTelefone1 = string.Empty;
        /// <summary>
        /// The company's ...Completo phones come from its TipoTelefoneNCompleto properties; they
        /// are not built from DDD and number as for the contacts.
        /// </summary>
        private string _osEmpresaTelefone1Completo = string.Empty;
        private int _osEmpresaTelefone2Tipo;
        private string _osEmpresaTelefone2DDD = string.Empty;
        private string _osEmpresaTelefone2 = string.Empty;
        private string _osEmpresaTelefone2Completo = string.Empty;
        private int _osEmpresaTelefone3Tipo;
        private string _osEmpresaTelefone3DDD = string.Empty;
        private string _osEmpresaTelefone3 = string.Empty;
        private string _osEmpresaTelefone3Completo = string.Empty;
        private string _osEmpresaSite = string.Empty;
        private string _osEmpresaUF = string.Empty;
        private bool _osEmpresaExcluido;
        private bool _osEmpresaOiapp;
        private bool _osEmpresaOiva;
        private bool _osEmpresaLi;
        private string _osEmpresaNumeroOiapp = string.Empty;
        private string _osEmpresaNumeroOiva = string.Empty;
        private string _osEmpresaNumeroLi = string.Empty;
        private string _osEmpresaCarimbo = string.Empty;
        /// <summary>
        /// Text of the company's TelefoneNTipo values through ToString().
        /// </summary>
        private string _osEmpresaTipoTelefone1 = string.Empty;
        private string _osEmpresaTipoTelefone2 = string.Empty;
        private string _osEmpresaTipoTelefone3 = string.Empty;
        /// <summary>
        /// Order number prefix, suffix and digit count as configured for the company. The digit
        /// count arrives as a number and is stored through ToString().
        /// </summary>
        private string _osEmpresaPrefixoOs = string.Empty;
        private string _osEmpresaSufixoOs = string.Empty;
        private string _osEmpresaNumeroDigitoOs = string.Empty;

        /// <summary>
        /// CIPP fields from the first CIPPViewListInfo row for the order id. When no stored RNC
        /// record exists, the RNC block builds its fields from this same row.
        /// </summary>
        private string _osCippNumeroCIPP = string.Empty;
        private string _osCippNumeroCIPPAnterior = string.Empty;
        /// <summary>
        /// Set to "NA" when the loaded equipment row has no NumeroEquipamento, and otherwise to the
        /// CIPP row's own EquipamentoNumero. The equipment block therefore has to run before the
        /// CIPP block.
        /// </summary>
        private string _osCippEquipamentoNumero = string.Empty;
        private DateTime _osCippDataInspecao = DateTime.MinValue;
        private string _osCippDataInspecaoString = string.Empty;
        private DateTime _osCippDataProximaInspecao = DateTime.MinValue;
        private string _osCippDataProximaInspecaoString = string.Empty;
        private string _osCippNumeroRNC = string.Empty;
        private string _osCippNumeroLacre = string.Empty;
        private string _osCippFrotaNumero = string.Empty;
        private string _osCippNumeroFilme = string.Empty;
        /// <summary>
        /// Number of poses as stored on the CIPP row; it stays 0 without one.
        /// </summary>
        private int _osCippPoses = 0;
        private string _osCippCertificadoDescontaminacaoNumero = string.Empty;
        private DateTime _osCippCertificadoDescontaminacaoDataEmissao = DateTime.MinValue;
        private string _osCippCertificadoDescontaminacaoDataEmissaoString = string.Empty;
        private string _osCippNumeroCIV = string.Empty;
        private string _osCippObservacao = string.Empty;
        private DateTime _osCippDataVencimento = DateTime.MinValue;
        private string _osCippDataVencimentoString = string.Empty;
        private string _osCippDescontaminadorNome = string.Empty;
        private string _osCippNormas = string.Empty;
        private string _osCippGrupos = string.Empty;
        private string _osCippProprietario = string.Empty;
        private string _osCippInspetorNome = string.Empty;
        private string _osCippResponsavelTecnicoNome = string.Empty;
        private string _osCippInspetorCarimbo = string.Empty;
        private string _osCippResponsavelTecnicoCarimbo = string.Empty;
        private string _osCippInspetorEmail = string.Empty;
        private string _osCippMotivoTrocaValidade = string.Empty;
        private string _osCippResponsavelInspecaoEmail = string.Empty;
        private string _osCippInspetorCPF = string.Empty;
        private string _osCippInspetorCPFFormatado = string.Empty;
        private string _osCippInspetorCrea = string.Empty;
        private string _osCippResponsavelTecnicoCPF = string.Empty;
        private string _osCippResponsavelTecnicoCPFFormatado = string.Empty;
        private string _osCippResponsavelTecnicoCrea = string.Empty;
        /// <summary>
        /// Six photo slots, filled by RecuperarFotosCipp from the first photos of _listaFotosCipp.
        /// Slots beyond the photo count stay null.
        /// </summary>
        private byte[] _osCippFoto1;
        private byte[] _osCippFoto2;
        private byte[] _osCippFoto3;
        private byte[] _osCippFoto4;
        private byte[] _osCippFoto5;
        private byte[] _osCippFoto6;
        /// <summary>
        /// Photos loaded with FotoManualList.Get for the CIPP row's id. It stays null when the
        /// order has no CIPP row.
        /// </summary>
        private FotoManualList _listaFotosCipp;

        /// <summary>
        /// CIV fields from the first CIVViewListInfo row for the order id.
        /// </summary>
        private string _osCivNumeroCIV = string.Empty;
        private string _osCivFrotaNumero = string.Empty;
        private DateTime _osCivDataVencimento = DateTime.MinValue;
        private string _osCivDataVencimentoString = string.Empty;
        private DateTime _osCivDataInspecao = DateTime.MinValue;
        private string _osCivDataInspecaoString = string.Empty;
        private DateTime _osCivDataEmissao = DateTime.MinValue;
        private string _osCivDataEmissaoString = string.Empty;
        private string _osCivDocumentoReferenciaNome = string.Empty;
        /// <summary>
        /// Names as stored on the CIV row. The full records of the inspector and the technical
        /// responsible are loaded separately into the _osInspetor* and _osResponsavelTecnico*
        /// groups.
        /// </summary>
        private string _osCivSIVPP_ResponsaveisInspecaoInsNome = string.Empty;
        private string _osCivSIVPP_ResponsaveisInspecaoRTNome = string.Empty;
        private string _osCivObservacao = string.Empty;
        private byte[] _osCivFoto1;
        private byte[] _osCivFoto2;
        private byte[] _osCivFoto3;
        private byte[] _osCivFoto4;
        private byte[] _osCivFoto5;
        private byte[] _osCivFoto6;
        private FotoManualList _listaFotosCiv;

        /// <summary>
        /// Scalar copy of the first row of _osDadosRncCivNaoConformidades. The whole list goes to
        /// its own DataSet table.
        /// </summary>
        private string _osDadosRncCivNumeroCiv = string.Empty;
        private DateTime _osDadosRncCivDataEmissao = DateTime.MinValue;
        private string _osDadosRncCivDataEmissaoString = string.Empty;
        private string _osDadosRncCivDescricao = string.Empty;
        private string _osDadosRncCivDescricaoAdicional = string.Empty;
        private string _osDadosRncCivDisposicao = string.Empty;
        private string _osDadosRncCivItem = string.Empty;
        private string _osDadosRncCivItemDisposicao = string.Empty;

        /// <summary>
        /// Invoice fields. They come from the order's NotaFiscal row when there is one, and
        /// otherwise from an Nfse record; the Nfse branch sets the fields the Nfse does not carry
        /// to empty or false.
        /// </summary>
        private string _osNotaFiscalModelosNotasFiscaisDescricao = string.Empty;
        private string _osNotaFiscalContratanteNome = string.Empty;
        private string _osNotaFiscalSerie = string.Empty;
        /// <summary>
        /// In the Nfse branch this is the text from ObtemNumeroNFSe parsed with int.TryParse, so a
        /// non-numeric result leaves 0.
        /// </summary>
        private int _osNotaFiscalNumero = 0;
        private DateTime _osNotaFiscalDataEmissao = DateTime.MinValue;
        private string _osNotaFiscalDataEmissaoString = string.Empty;
        private DateTime _osNotaFiscalDataVencimento = DateTime.MinValue;
        private string _osNotaFiscalDataVencimentoString = string.Empty;
        private string _osNotaFiscalCondicoesPagamento = string.Empty;
        private decimal _osNotaFiscalValorServicos = 0;
        private bool _osNotaFiscalISSRetido = false;
        private decimal _osNotaFiscalValorISS = 0;
        private decimal _osNotaFiscalRetencaoIR = 0;
        private decimal _osNotaFiscalRetencaoPIS = 0;
        private decimal _osNotaFiscalRetencaoCOFINS = 0;
        private decimal _osNotaFiscalRetencaoCS = 0;
        private bool _osNotaFiscalRetencaoConforme459 = false;
        /// <summary>
        /// In the Nfse branch this takes ValorLiquidoNfse, while the services field takes
        /// ValorServicos.
        /// </summary>
        private decimal _osNotaFiscalValorTotal = 0;
        private bool _osNotaFiscalImprimirDadosBancario = false;
        private bool _osNotaFiscalNotaFiscalImpressa = false;
        private bool _osNotaFiscalNotaFiscalCancelada = false;
        private string _osNotaFiscalMotivoCancelamento = string.Empty;
        private string _osNotaFiscalCpfCnpj = string.Empty;
        private string _osNotaFiscalNomeRazaoSocial = string.Empty;
        private string _osNotaFiscalNumeroOs = string.Empty;
        private string _osNotaFiscalNumeroOsRelacionadas = string.Empty;

        /// <summary>
        /// RNC fields for the CIPP. They are filled from a stored RNC record when one exists;
        /// otherwise, if the CIPP item is approved, they are rebuilt from the CIPP, equipment,
        /// driver and company rows.
        /// </summary>
        private string _osDadosRncCippResponsaveisInspecaoInpNome = string.Empty;
        private string _osDadosRncCippResponsaveisInspecaoRTNome = string.Empty;
        private DateTime _osDadosRncCippDataEmissao = DateTime.MinValue;
        private string _osDadosRncCippDataEmissaoString = string.Empty;
        private string _osDadosRncCippNumero = string.Empty;
        private string _osDadosRncCippCippNumero = string.Empty;
        private string _osDadosRncCippVeiculoPlaca = string.Empty;
        private bool _osDadosRncCippVeiculoPlacaAguardando = false;
        /// <summary>
        /// Text describing where the minimum thicknesses are. Both paths can append a fixed
        /// sentence to it.
        /// </summary>
        private string _osDadosRncCippEspessuraMinimaLocalizacao = string.Empty;
        private bool _osDadosRncCippLocalMedidasNoRelatorio = false;
        private string _osDadosRncCippLocalMedidasNoRelatorioString = string.Empty;
        private string _osDadosRncCippInspecaoRepresentanteNome = string.Empty;
        /// <summary>
        /// In the rebuild path this is the company's Li number padded to four digits, then
        /// municipality, state and the RNC date.
        /// </summary>
        private string _osDadosRncCippInspecaoLocalidadeData = string.Empty;
        private string _osDadosRncCippReinspecaoRepresentanteNome = string.Empty;
        private string _osDadosRncCippReinspecaoLocalidadeData = string.Empty;
        private string _osDadosRncCippObservacao = string.Empty;
        private string _osDadosRncCippInspetorNome = string.Empty;
        private string _osDadosRncCippInspetorCrea = string.Empty;
        private string _osDadosRncCippInspetorCarimbo = string.Empty;
        private string _osDadosRncCippInspetorEmail = string.Empty;
        private string _osDadosRncCippInspetorCpf = string.Empty;
        private string _osDadosRncCippInspetorCpfFormatado = string.Empty;
        private string _osDadosRncCippResponsavelTecnicoNome = string.Empty;
        private string _osDadosRncCippResponsavelTecnicoCpf = string.Empty;
        private string _osDadosRncCippResponsavelTecnicoCpfFormatado = string.Empty;
        private string _osDadosRncCippResponsavelTecnicoCrea = string.Empty;
        private string _osDadosRncCippResponsavelTecnicoEmail = string.Empty;
        private string _osDadosRncCippResponsavelTecnicoCarimbo = string.Empty;
        private string _osDadosRncCippLocalInspecaoNome = string.Empty;
        /// <summary>
        /// Rows for the OrdemServicoNaoConformidadeCIPP table: one per stored nonconformity, or one
        /// "NADA CONSTA" row per norm.
        /// </summary>
        private List<ItemDadosRncCipp> _osDadosRncCippListItens;
        /// <summary>
        /// Source of the OrdemServicoNaoConformidadeCIV table. Its first row also fills the
        /// _osDadosRncCiv* scalar fields.
        /// </summary>
        private DadoRncCivViewListInfo _osDadosRncCivNaoConformidades;

        /// <summary>
        /// Parameter fields from the first ParametroViewListInfo row for the logged-in user's
        /// company. All of them, the report folder included, keep their defaults when there is no
        /// row.
        /// </summary>
        private string _osParametrosContratoOrdemServico = string.Empty;
        private bool _osParametrosEmitirNotaFiscalLaudos = false;
        private bool _osParametrosEmitirDeclaracaoRecebimento = false;
        /// <summary>
        /// Logo bytes from the parameter row; null when no row exists.
        /// </summary>
        private byte[] _osParametrosLogomarca;
        private bool _osParametrosImprimirDuasViasRecibo = false;
        private string _osParametrosRevisaoDocumentoContrato = string.Empty;
        /// <summary>
        /// Read from SIVPPParametros.CaminhoRelatorio, not from the parameter row, but assigned
        /// only when a parameter row exists.
        /// </summary>
        private string _osParametrosPastaRelatorios = string.Empty;

        /// <summary>
        /// Inspector details from ResponsavelInspecaoViewListInfo. They come from the CIV's
        /// inspector id when the order has a CIV row, and from the CIPP's inspector id only when it
        /// has none.
        /// </summary>
        private string _osInspetorNome = string.Empty;
        private string _osInspetorCPF = string.Empty;
        private string _osInspetorCPFFormatado = string.Empty;
        private string _osInspetorRG = string.Empty;
        private string _osInspetorCrea = string.Empty;
        private DateTime _osInspetorDataExpedicaoCrea = DateTime.MinValue;
        private string _osInspetorDataExpedicaoCreaString = string.Empty;
        private string _osInspetorFuncao = string.Empty;
        private string _osInspetorCEP = string.Empty;
        private string _osInspetorCEPFormatado = string.Empty;
        private string _osInspetorLogradouro = string.Empty;
        private string _osInspetorNumero = string.Empty;
        private string _osInspetorComplemento = string.Empty;
        private string _osInspetorBairro = string.Empty;
        private string _osInspetorMunicipio = string.Empty;
        private string _osInspetorUF = string.Empty;
        private int _osInspetorTelefoneTipo1 = 0;
        private string _osInspetorTelefone1DDD = string.Empty;
        private string _osInspetorTelefone1 = string.Empty;
        private string _osInspetorTelefone1Completo = string.Empty;
        private int _osInspetorTelefoneTipo2 = 0;
        private string _osInspetorTelefone2DDD = string.Empty;
        private string _osInspetorTelefone2 = string.Empty;
        private string _osInspetorTelefone2Completo = string.Empty;
        private string _osInspetorEmail = string.Empty;
        private string _osInspetorCarimbo = string.Empty;
        private string _osInspetorSexo = string.Empty;
        private bool _osInspetorSituacao = false;
        private string _osInspetorSituacaoString = string.Empty;
        private string _osInspetorTipoTelefone1 = string.Empty;
        private string _osInspetorTipoTelefone2 = string.Empty;
        /// <summary>
        /// Copied from the record's InspetorCippString and InspetorCivString texts.
        /// </summary>
        private string _osInspetorHabilitadoCipp = string.Empty;
        private string _osInspetorHabilitadoCiv = string.Empty;

        /// <summary>
        /// Technical responsible, chosen by the same CIV-first rule as the inspector and loaded
        /// from the same kind of record. Its Habilitado fields also read the record's
        /// InspetorCippString and InspetorCivString.
        /// </summary>
        private string _osResponsavelTecnicoNome = string.Empty;
        private string _osResponsavelTecnicoCPF = string.Empty;
        private string _osResponsavelTecnicoCPFFormatado = string.Empty;
        private string _osResponsavelTecnicoRG = string.Empty;
        private string _osResponsavelTecnicoCrea = string.Empty;
        private DateTime _osResponsavelTecnicoDataExpedicaoCrea = DateTime.MinValue;
        private string _osResponsavelTecnicoDataExpedicaoCreaString = string.Empty;
        private string _osResponsavelTecnicoFuncao = string.Empty;
        private string _osResponsavelTecnicoCEP = string.Empty;
        private string _osResponsavelTecnicoCEPFormatado = string.Empty;
        private string _osResponsavelTecnicoLogradouro = string.Empty;
        private string _osResponsavelTecnicoNumero = string.Empty;
        private string _osResponsavelTecnicoComplemento = string.Empty;
        private string _osResponsavelTecnicoBairro = string.Empty;
        private string _osResponsavelTecnicoMunicipio = string.Empty;
        private string _osResponsavelTecnicoUF = string.Empty;
        private int _osResponsavelTecnicoTelefoneTipo1 = 0;
        private string _osResponsavelTecnicoTelefone1DDD = string.Empty;
        private string _osResponsavelTecnicoTelefone1 = string.Empty;
        private string _osResponsavelTecnicoTelefone1Completo = string.Empty;
        private int _osResponsavelTecnicoTelefoneTipo2 = 0;
        private string _osResponsavelTecnicoTelefone2DDD = string.Empty;
        private string _osResponsavelTecnicoTelefone2 = string.Empty;
        private string _osResponsavelTecnicoTelefone2Completo = string.Empty;
        private string _osResponsavelTecnicoEmail = string.Empty;
        private string _osResponsavelTecnicoCarimbo = string.Empty;
        private string _osResponsavelTecnicoSexo = string.Empty;
        private bool _osResponsavelTecnicoSituacao = false;
        private string _osResponsavelTecnicoSituacaoString = string.Empty;
        private string _osResponsavelTecnicoTipoTelefone1 = string.Empty;
        private string _osResponsavelTecnicoTipoTelefone2 = string.Empty;
        private string _osResponsavelTecnicoHabilitadoCipp = string.Empty;
        private string _osResponsavelTecnicoHabilitadoCiv = string.Empty;

        /// <summary>
        /// Text of the order's last inspection as returned by TryObterUltimaInspecaoByOsId, each
        /// value passed through its parameterless ToString(). All of these stay empty when no
        /// inspection exists.
        /// </summary>
        private string _osInspecaoAberturaDataHora = string.Empty;
        private string _osInspecaoConclusaoDataHora = string.Empty;
        private string _osInspecaoAprovado = string.Empty;
        private string _osInspecaoSituacao = string.Empty;
        private string _osInspecaoCriadoVersaoPonta = string.Empty;
        private string _osInspecaoDocumentoEmitidoWS = string.Empty;
        private string _osInspecaoDocumentoEmitidoDataHora = string.Empty;
        private string _osInspecaoLaudoNumero = string.Empty;
        private string _osInspecaoLaudoDigitoVerificador = string.Empty;
        private string _osInspecaoMotivoCancelamento = string.Empty;
        private string _osInspecaoPendenteCancelamentoWS = string.Empty;

        #endregion

        #region Propriedades

        public string OsFiscal_NfseNumero
        {
            get { return _osFiscal_NfseNumero; }
        }

        public string OsNumero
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

        public string OsContratanteReferencia
        {
            get { return _osContratanteReferencia; }
        }

        public int OsPrisma
        {
            get { return _osPrisma; }
        }

        public DateTime OsDataAbertura
        {
            get { return _osDataAbertura; }
        }

        public string OsDataAberturaString
        {
            get { return _osDataAberturaString; }
        }

        public DateTime OsDataRetorno
        {
            get { return _osDataRetorno; }
        }

        public string OsDataRetornoString
        {
            get { return _osDataRetornoString; }
        }

        public DateTime OsDataVencimento
        {
            get { return _osDataVencimento; }
        }

        public string OsDataVencimentoString
        {
            get { return _osDataVencimentoString; }
        }

        public string OsObservacao
        {
            get { return _osObservacao; }
        }

        public string OsRecebimentoValor
        {
            get { return _osRecebimentoValor; }
        }

        public string OsSituacao
        {
            get { return _osSituacao; }
        }

        public bool OsCancelado
        {
            get { return _osCancelado; }
        }

        public string OsCanceladoMotivo
        {
            get { return _osCanceladoMotivo; }
        }

        public string OsCanceladoPor
        {
            get { return _osCanceladoPor; }
        }

        public bool OsEmitirNotaFiscal
        {
            get { return _osEmitirNotaFiscal; }
        }

        public int OsInspecao
        {
            get { return _osInspecao; }
        }

        public string OsNumeroCipp
        {
            get { return _osNumeroCipp; }
        }

        public string OsNumeroFilme
        {
            get { return _osNumeroFilme; }
        }

        public string OsNumeroCiv
        {
            get { return _osNumeroCiv; }
        }

        public int OsPose
        {
            get { return _osPose; }
        }

        /// <summary>
        /// Exposed so report code can bind to the items directly. The same list also fills the
        /// OrdemServicoItem table of the DataSet.
        /// </summary>
        public OrdemServicoItemViewListInfo OsItemList
        {
            get { return _osItemList; }
        }

        public int TotalRegistros
        {
            get { return _totalRegistros; }
        }

        public decimal ValorTotal
        {
            get { return _valorTotal; }
        }

        /// <summary>
        /// Builds a NumeroPorExtenso from _valorTotal on every read and returns its ToString(). The
        /// backing field only keeps the last result, so the text always matches the current total,
        /// but the conversion runs on each read.
        /// </summary>
        public string ValorTotalExtenso
        {
            get
            {
                NumeroPorExtenso valorTotal = new NumeroPorExtenso(_valorTotal);
                _valorTotalExtenso = valorTotal.ToString();
                return _valorTotalExtenso;
            }
        }

        public decimal ValorTotalLiquido
        {
            get { return _valorTotalLiquido; }
        }

        /// <summary>
        /// Same pattern as ValorTotalExtenso, applied to the net total from the item Totalizador.
        /// </summary>
        public string ValorTotalLiquidoExtenso
        {
            get
            {
                NumeroPorExtenso valorTotalLiquidado = new NumeroPorExtenso(_valorTotalLiquido);
                _valorTotalLiquidoExtenso = valorTotalLiquidado.ToString();
                return _valorTotalLiquidoExtenso;
            }
        }

        public decimal ValorTotalDesconto
        {
            get { return _valorTotalDesconto; }
        }

        /// <summary>
        /// Same pattern as ValorTotalExtenso, applied to the discount total.
        /// </summary>
        public string ValorTotalDescontoExtenso
        {
            get
            {
                NumeroPorExtenso valorTotalDesconto = new NumeroPorExtenso(_valorTotalDesconto);
                _valorTotalDescontoExtenso = valorTotalDesconto.ToString();
                return _valorTotalDescontoExtenso;
            }
        }

        /// <summary>
        /// Settable so a caller can override the value the item loop chose. Nothing in this class
        /// reads the flag back after construction.
        /// </summary>
        public bool OsItemCIPPSituacao
        {
            get { return _osItemCIPPSituacao; }
            set { _osItemCIPPSituacao = value; }
        }

        public bool OsItemCIVSituacao
        {
            get { return _osItemCIVSituacao; }
            set { _osItemCIVSituacao = value; }
        }

        public bool OsItemOutrosSituacao
        {
            get { return _osItemOutrosSituacao; }
            set { _osItemOutrosSituacao = value; }
        }

        /// <summary>
        /// The three "possui" flags start false and are only ever set to true by the item loop. A
        /// setter can still clear them afterwards.
        /// </summary>
        public bool OsPossuiCIV
        {
            get { return _osPossuiCIV; }
            set { _osPossuiCIV = value; }
        }

        public bool OsPossuiCIPP
        {
            get { return _osPossuiCIPP; }
            set { _osPossuiCIPP = value; }
        }

        public bool OsPossuiOutros
        {
            get { return _osPossuiOutros; }
            set { _osPossuiOutros = value; }
        }

        public bool OsItemCIPPReinspecao
        {
            get { return _osItemCIPPReinspecao; }
            set { _osItemCIPPReinspecao = value; }
        }

        /// <summary>
        /// Text, not a number: the last CIPP item's ValidadeDias through ToString(). It is empty
        /// when there is no CIPP item.
        /// </summary>
        public string OsItemCIPPValidadeDias
        {
            get { return _osItemCIPPValidadeDias; }
        }

        public string OsItemCIPPValidadeMes
        {
            get { return _osItemCIPPValidadeMes; }
        }

        /// <summary>
        /// Value of the last CIPP item as text. The order-wide totals are in ValorTotal and
        /// ValorTotalLiquido.
        /// </summary>
        public string OsItemCIPPValor
        {
            get { return _osItemCIPPValor; }
        }

        public string OsItemCIPPValorLiquido
        {
            get { return _osItemCIPPValorLiquido; }
        }

        public bool OsItemCIVReinspecao
        {
            get { return _osItemCIVReinspecao; }
            set { _osItemCIVReinspecao = value; }
        }

        public string OsItemCIVValidadeDias
        {
            get { return _osItemCIVValidadeDias; }
        }

        public string OsItemCIVValidadeMes
        {
            get { return _osItemCIVValidadeMes; }
        }

        public string OsItemCIVValor
        {
            get { return _osItemCIVValor; }
        }

        public string OsItemCIVValorLiquido
        {
            get { return _osItemCIVValorLiquido; }
        }

        public bool OsItemOutrosReinspecao
        {
            get { return _osItemOutrosReinspecao; }
            set { _osItemOutrosReinspecao = value; }
        }

        public string OsItemTipoServico
        {
            get { return _osItemTipoServico; }
        }

        public string OsItemNomeServico
        {
            get { return _osItemNomeServico; }
        }

        public string OsServicoCIPP
        {
            get { return _osServicoCIPP; }
        }

        public string OsCIPPProcedimentos
        {
            get { return _osCIPPProcedimentos; }
        }

        public string OsCIPPInstrucoesTrabalho
        {
            get { return _osCIPPInstrucoesTrabalho; }
        }

        /// <summary>
        /// Each entry begins with a line break, so the text opens with one whenever at least one
        /// document was found.
        /// </summary>
        public string OsServicoCIPPProcedimento
        {
            get { return _osServicoCIPPProcedimento; }
        }

        public string OsServicoCIV
        {
            get { return _osServicoCIV; }
        }

        public string OsCIVProcedimentos
        {
            get { return _osCIVProcedimentos; }
        }

        public string OsCIVInstrucoesTrabalho
        {
            get { return _osCIVInstrucoesTrabalho; }
        }

        /// <summary>
        /// Format is description, " - ", procedures, for example "D1 - P1,P2". Only the last match
        /// is kept.
        /// </summary>
        public string OsServicoCIVProcedimento
        {
            get { return _osServicoCIVProcedimento; }
        }

        /// <summary>
        /// One name per line, with no trailing separator because names are joined only between
        /// entries.
        /// </summary>
        public string OsServicoOutros
        {
            get { return _osServicoOutros; }
        }

        public string OsAtendente
        {
            get { return _osAtendente; }
        }

        public string OsCPFAtendente
        {
            get { return _osCPFAtendente; }
        }

        public string OsUsuarioLogado
        {
            get { return _osUsuarioLogado; }
        }

        /// <summary>
        /// Procedures with duplicates removed across all services. For example, services with
        /// "PA,PB" and "PB,PC" give "PA, PB, PC".
        /// </summary>
        public string OsProcedimentosServico
        {
            get { return _osProcedimentosServico; }
        }

        public string OsInstrucoesTrabalhoServico
        {
            get { return _osInstrucoesTrabalhoServico; }
        }

        public string OsProprietarioCpfCnpj
        {
            get { return _osProprietarioCpfCnpj; }
        }

        public string OsProprietarioCpfCnpjFormatado
        {
            get { return _osProprietarioCpfCnpjFormatado; }
        }

        public string OsProprietarioNomeRazaoSocial
        {
            get { return _osProprietarioNomeRazaoSocial; }
        }

        public string OsProprietarioNomeFantasia
        {
            get { return _osProprietarioNomeFantasia; }
        }

        public string OsProprietarioNomeReferencia
        {
            get { return _osProprietarioNomeReferencia; }
        }

        public string OsProprietarioSituacao
        {
            get { return _osProprietarioSituacao; }
        }

        public string OsProprietarioDocumentoTipo
        {
            get { return _osProprietarioDocumentoTipo; }
        }

        public string OsProprietarioDocumentoNumero
        {
            get { return _osProprietarioDocumentoNumero; }
        }

        public string OsProprietarioInscricaoEstadual
        {
            get { return _osProprietarioInscricaoEstadual; }
        }

        public string OsProprietarioInscricaoMunicipal
        {
            get { return _osProprietarioInscricaoMunicipal; }
        }

        public string OsProprietarioCEP
        {
            get { return _osProprietarioCEP; }
        }

        public string OsProprietarioCEPFormatado
        {
            get { return _osProprietarioCEPFormatado; }
        }

        public string OsProprietarioLogradouro
        {
            get { return _osProprietarioLogradouro; }
        }

        public string OsProprietarioNumero
        {
            get { return _osProprietarioNumero; }
        }

        public string OsProprietarioComplemento
        {
            get { return _osProprietarioComplemento; }
        }

        public string OsProprietarioBairro
        {
            get { return _osProprietarioBairro; }
        }

        public string OsProprietarioMunicipio
        {
            get { return _osProprietarioMunicipio; }
        }

        public int OsProprietarioMunicipioCodigo
        {
            get { return _osProprietarioMunicipioCodigo; }
        }

        public string OsProprietarioUF
        {
            get { return _osProprietarioUF; }
        }

        public string OsProprietarioContatoNome
        {
            get { return _osProprietarioContatoNome; }
        }

        public string OsProprietarioCargoContato
        {
            get { return _osProprietarioCargoContato; }
        }

        public string OsProprietarioTelefone1
        {
            get { return _osProprietarioTelefone1; }
        }

        public string OsProprietarioTelefone1DDD
        {
            get { return _osProprietarioTelefone1DDD; }
        }

        public Guid OsProprietarioTelefone1Tipo
        {
            get { return _osProprietarioTelefone1Tipo; }
        }

        public string OsProprietarioTelefone1Completo
        {
            get { return _osProprietarioTelefone1Completo; }
        }

        public string OsProprietarioTelefone2
        {
            get { return _osProprietarioTelefone2; }
        }

        public string OsProprietarioTelefone2DDD
        {
            get { return _osProprietarioTelefone2DDD; }
        }

        public Guid OsProprietarioTelefone2Tipo
        {
            get { return _osProprietarioTelefone2Tipo; }
        }

        public string OsProprietarioTelefone2Completo
        {
            get { return _osProprietarioTelefone2Completo; }
        }

        public string OsProprietarioTelefone3
        {
            get { return _osProprietarioTelefone3; }
        }

        public string OsProprietarioTelefone3DDD
        {
            get { return _osProprietarioTelefone3DDD; }
        }

        public Guid OsProprietarioTelefone3Tipo
        {
            get { return _osProprietarioTelefone3Tipo; }
        }

        public string OsProprietarioTelefone3Completo
        {
            get { return _osProprietarioTelefone3Completo; }
        }

        public string OsProprietarioRadio
        {
            get { return _osProprietarioRadio; }
        }

        public string OsProprietarioEmail
        {
            get { return _osProprietarioEmail; }
        }

        public string OsProprietarioSite
        {
            get { return _osProprietarioSite; }
        }

        public bool OsProprietarioAtivo
        {
            get { return _osProprietarioAtivo; }
        }

        public string OsProprietarioAtivoString
        {
            get { return _osProprietarioAtivoString; }
        }

        public bool OsProprietarioMatrizFilial
        {
            get { return _osProprietarioMatrizFilial; }
        }

        public string OsProprietarioObservacoes
        {
            get { return _osProprietarioObservacoes; }
        }

        public bool OsProprietarioLeasing
        {
            get { return _osProprietarioLeasing; }
        }

        public string OsProprietarioCpfCnpjRazaoSocial
        {
            get { return _osProprietarioCpfCnpjRazaoSocial; }
        }

        public string OsContratanteCpfCnpj
        {
            get { return _osContratanteCpfCnpj; }
        }

        public string OsContratanteCpfCnpjFormatado
        {
            get { return _osContratanteCpfCnpjFormatado; }
        }

        public string OsContratanteNomeRazaoSocial
        {
            get { return _osContratanteNomeRazaoSocial; }
        }

        public string OsContratanteNomeFantasia
        {
            get { return _osContratanteNomeFantasia; }
        }

        public string OsContratanteNomeReferencia
        {
            get { return _osContratanteNomeReferencia; }
        }

        public string OsContratanteSituacao
        {
            get { return _osContratanteSituacao; }
        }

        public string OsContratanteDocumentoTipo
        {
            get { return _osContratanteDocumentoTipo; }
        }

        public string OsContratanteDocumentoNumero
        {
            get { return _osContratanteDocumentoNumero; }
        }

        public string OsContratanteInscricaoEstadual
        {
            get { return _osContratanteInscricaoEstadual; }
        }

        public string OsContratanteInscricaoMunicipal
        {
            get { return _osContratanteInscricaoMunicipal; }
        }

        public string OsContratanteCEP
        {
            get { return _osContratanteCEP; }
        }

        public string OsContratanteCEPFormatado
        {
            get { return _osContratanteCEPFormatado; }
        }

        public string OsContratanteLogradouro
        {
            get { return _osContratanteLogradouro; }
        }

        public string OsContratanteNumero
        {
            get { return _osContratanteNumero; }
        }

        public string OsContratanteComplemento
        {
            get { return _osContratanteComplemento; }
        }

        public string OsContratanteBairro
        {
            get { return _osContratanteBairro; }
        }

        public string OsContratanteMunicipio
        {
            get { return _osContratanteMunicipio; }
        }

        public int OsContratanteMunicipioCodigo
        {
            get { return _osContratanteMunicipioCodigo; }
        }

        public string OsContratanteUF
        {
            get { return _osContratanteUF; }
        }

        public string OsContratanteContatoNome
        {
            get { return _osContratanteContatoNome; }
        }

        public string OsContratanteCargoContato
        {
            get { return _osContratanteCargoContato; }
        }

        public string OsContratanteTelefone1
        {
            get { return _osContratanteTelefone1; }
        }

        public string OsContratanteTelefone1DDD
        {
            get { return _osContratanteTelefone1DDD; }
        }

        public Guid OsContratanteTelefone1Tipo
        {
            get { return _osContratanteTelefone1Tipo; }
        }

        public string OsContratanteTelefone1Completo
        {
            get { return _osContratanteTelefone1Completo; }
        }

        public string OsContratanteTelefone2
        {
            get { return _osContratanteTelefone2; }
        }

        public string OsContratanteTelefone2DDD
        {
            get { return _osContratanteTelefone2DDD; }
        }

        public Guid OsContratanteTelefone2Tipo
        {
            get { return _osContratanteTelefone2Tipo; }
        }

        public string OsContratanteTelefone2Completo
        {
            get { return _osContratanteTelefone2Completo; }
        }

        public string OsContratanteTelefone3
        {
            get { return _osContratanteTelefone3; }
        }

        public string OsContratanteTelefone3DDD
        {
            get { return _osContratanteTelefone3DDD; }
        }

        public Guid OsContratanteTelefone3Tipo
        {
            get { return _osContratanteTelefone3Tipo; }
        }

        public string OsContratanteTelefone3Completo
        {
            get { return _osContratanteTelefone3Completo; }
        }

        public string OsContratanteRadio
        {
            get { return _osContratanteRadio; }
        }

        public string OsContratanteEmail
        {
            get { return _osContratanteEmail; }
        }

        public string OsContratanteSite
        {
            get { return _osContratanteSite; }
        }

        public string OsContratanteCEPCobranca
        {
            get { return _osContratanteCEPCobranca; }
        }

        public string OsContratanteCEPCobrancaFormatado
        {
            get { return _osContratanteCEPCobrancaFormatado; }
        }

        public string OsContratanteLogradouroCobranca
        {
            get { return _osContratanteLogradouroCobranca; }
        }

        public string OsContratanteNumeroCobranca
        {
            get { return _osContratanteNumeroCobranca; }
        }

        public string OsContratanteComplementoCobranca
        {
            get { return _osContratanteComplementoCobranca; }
        }

        public string OsContratanteBairroCobranca
        {
            get { return _osContratanteBairroCobranca; }
        }

        public string OsContratanteMunicipioCobranca
        {
            get { return _osContratanteMunicipioCobranca; }
        }

        public string OsContratanteUFCobranca
        {
            get { return _osContratanteUFCobranca; }
        }

        public string OsContratanteContatoCobranca
        {
            get { return _osContratanteContatoCobranca; }
        }

        public string OsContratanteCargoContatoCobranca
        {
            get { return _osContratanteCargoContatoCobranca; }
        }

        public string OsContratanteRadioCobranca
        {
            get { return _osContratanteRadioCobranca; }
        }

        public string OsContratanteEmailCobranca
        {
            get { return _osContratanteEmailCobranca; }
        }

        public bool OsContratanteRetemIR
        {
            get { return _osContratanteRetemIR; }
        }

        public bool OsContratanteRetemPCC
        {
            get { return _osContratanteRetemPCC; }
        }

        public bool OsContratanteRetemISS
        {
            get { return _osContratanteRetemISS; }
        }

        public bool OsContratanteAtivo
        {
            get { return _osContratanteAtivo; }
        }

        public string OsContratanteAtivoString
        {
            get { return _osContratanteAtivoString; }
        }

        public bool OsContratanteMatrizFilial
        {
            get { return _osContratanteMatrizFilial; }
        }

        public string OsContratanteObservacoes
        {
            get { return _osContratanteObservacoes; }
        }

        public string OsContratanteTelefone1Cobranca
        {
            get { return _osContratanteTelefone1Cobranca; }
        }

        public string OsContratanteTelefone1DDDCobranca
        {
            get { return _osContratanteTelefone1DDDCobranca; }
        }

        public Guid OsContratanteTelefone1TipoCobranca
        {
            get { return _osContratanteTelefone1TipoCobranca; }
        }

        public string OsContratanteTelefoneCobranca1Completo
        {
            get { return _osContratanteTelefoneCobranca1Completo; }
        }

        public string OsContratanteTelefone2Cobranca
        {
            get { return _osContratanteTelefone2Cobranca; }
        }

        public string OsContratanteTelefone2DDDCobranca
        {
            get { return _osContratanteTelefone2DDDCobranca; }
        }

        public Guid OsContratanteTelefone2TipoCobranca
        {
            get { return _osContratanteTelefone2TipoCobranca; }
        }

        public string OsContratanteTelefoneCobranca2Completo
        {
            get { return _osContratanteTelefoneCobranca2Completo; }
        }

        public string OsContratanteTelefone3Cobranca
        {
            get { return _osContratanteTelefone3Cobranca; }
        }

        public string OsContratanteTelefone3DDDCobranca
        {
            get { return _osContratanteTelefone3DDDCobranca; }
        }

        public Guid OsContratanteTelefone3TipoCobranca
        {
            get { return _osContratanteTelefone3TipoCobranca; }
        }

        public string OsContratanteTelefoneCobranca3Completo
        {
            get { return _osContratanteTelefoneCobranca3Completo; }
        }

        public bool OsContratanteLeasing
        {
            get { return _osContratanteLeasing; }
        }

        public string OsContratanteCpfCnpjRazaoSocial
        {
            get { return _osContratanteCpfCnpjRazaoSocial; }
        }

        public string OsCondutorCpfCnpj
        {
            get { return _osCondutorCpfCnpj; }
        }

        public string OsCondutorCpfCnpjFormatado
        {
            get { return _osCondutorCpfCnpjFormatado; }
        }

        public string OsCondutorNomeRazaoSocial
        {
            get { return _osCondutorNomeRazaoSocial; }
        }

        public string OsCondutorNomeFantasia
        {
            get { return _osCondutorNomeFantasia; }
        }

        public string OsCondutorNomeReferencia
        {
            get { return _osCondutorNomeReferencia; }
        }

        public string OsCondutorSituacao
        {
            get { return _osCondutorSituacao; }
        }

        public string OsCondutorDocumentoTipo
        {
            get { return _osCondutorDocumentoTipo; }
        }

        public string OsCondutorDocumentoNumero
        {
            get { return _osCondutorDocumentoNumero; }
        }

        public string OsCondutorInscricaoEstadual
        {
            get { return _osCondutorInscricaoEstadual; }
        }

        public string OsCondutorInscricaoMunicipal
        {
            get { return _osCondutorInscricaoMunicipal; }
        }

        public string OsCondutorCEP
        {
            get { return _osCondutorCEP; }
        }

        public string OsCondutorCEPFormatado
        {
            get { return _osCondutorCEPFormatado; }
        }

        public string OsCondutorLogradouro
        {
            get { return _osCondutorLogradouro; }
        }

        public string OsCondutorNumero
        {
            get { return _osCondutorNumero; }
        }

        public string OsCondutorComplemento
        {
            get { return _osCondutorComplemento; }
        }

        public string OsCondutorBairro
        {
            get { return _osCondutorBairro; }
        }

        public string OsCondutorMunicipio
        {
            get { return _osCondutorMunicipio; }
        }

        public int OsCondutorMunicipioCodigo
        {
            get { return _osCondutorMunicipioCodigo; }
        }

        public string OsCondutorUF
        {
            get { return _osCondutorUF; }
        }

        public string OsCondutorContatoNome
        {
            get { return _osCondutorContatoNome; }
        }

        public string OsCondutorCargoContato
        {
            get { return _osCondutorCargoContato; }
        }

        public string OsCondutorTelefone1
        {
            get { return _osCondutorTelefone1; }
        }

        public string OsCondutorTelefone1DDD
        {
            get { return _osCondutorTelefone1DDD; }
        }

        public Guid OsCondutorTelefone1Tipo
        {
            get { return _osCondutorTelefone1Tipo; }
        }

        public string OsCondutorTelefone1Completo
        {
            get { return _osCondutorTelefone1Completo; }
        }

        public string OsCondutorTelefone2
        {
            get { return _osCondutorTelefone2; }
        }

        public string OsCondutorTelefone2DDD
        {
            get { return _osCondutorTelefone2DDD; }
        }

        public Guid OsCondutorTelefone2Tipo
        {
            get { return _osCondutorTelefone2Tipo; }
        }

        public string OsCondutorTelefone2Completo
        {
            get { return _osCondutorTelefone2Completo; }
        }

        public string OsCondutorTelefone3
        {
            get { return _osCondutorTelefone3; }
        }

        public string OsCondutorTelefone3DDD
        {
            get { return _osCondutorTelefone3DDD; }
        }

        public Guid OsCondutorTelefone3Tipo
        {
            get { return _osCondutorTelefone3Tipo; }
        }

        public string OsCondutorTelefone3Completo
        {
            get { return _osCondutorTelefone3Completo; }
        }

        public string OsCondutorRadio
        {
            get { return _osCondutorRadio; }
        }

        public string OsCondutorEmail
        {
            get { return _osCondutorEmail; }
        }

        public string OsCondutorSite
        {
            get { return _osCondutorSite; }
        }

        public bool OsCondutorAtivo
        {
            get { return _osCondutorAtivo; }
        }

        public string OsCondutorAtivoString
        {
            get { return _osCondutorAtivoString; }
        }

        public bool OsCondutorMatrizFilial
        {
            get { return _osCondutorMatrizFilial; }
        }

        public string OsCondutorObservacoes
        {
            get { return _osCondutorObservacoes; }
        }

        public bool OsCondutorLeasing
        {
            get { return _osCondutorLeasing; }
        }

        public string OsCondutorCpfCnpjRazaoSocial
        {
            get { return _osCondutorCpfCnpjRazaoSocial; }
        }

        public string OsIndicacaoTiposIndicacao
        {
            get { return _osIndicacaoTiposIndicacao; }
        }

        public string OsIndicacaoCPFCNPJ
        {
            get { return _osIndicacaoCPFCNPJ; }
        }

        public string OsIndicacaoCPFCNPJFormatado
        {
            get { return _osIndicacaoCPFCNPJFormatado; }
        }

        public string OsIndicacaoNome_RazaoSocial
        {
            get { return _osIndicacaoNome_RazaoSocial; }
        }

        public string OsIndicacaoCep
        {
            get { return _osIndicacaoCep; }
        }

        public string OsIndicacaoCepString
        {
            get { return _osIndicacaoCepString; }
        }

        public string OsIndicacaoLogradouro
        {
            get { return _osIndicacaoLogradouro; }
        }

        public string OsIndicacaoNumero
        {
            get { return _osIndicacaoNumero; }
        }

        public string OsIndicacaoComplemento
        {
            get { return _osIndicacaoComplemento; }
        }

        public string OsIndicacaoBairro
        {
            get { return _osIndicacaoBairro; }
        }

        public string OsIndicacaoMunicipio
        {
            get { return _osIndicacaoMunicipio; }
        }

        public string OsIndicacaoUF
        {
            get { return _osIndicacaoUF; }
        }

        public int OsIndicacaoTelefoneTipo1
        {
            get { return _osIndicacaoTelefoneTipo1; }
        }

        public string OsIndicacaoTelefone1DDD
        {
            get { return _osIndicacaoTelefone1DDD; }
        }

        public string OsIndicacaoTelefone1
        {
            get { return _osIndicacaoTelefone1; }
        }

        public string OsIndicacaoTelefone1Completo
        {
            get { return _osIndicacaoTelefone1Completo; }
        }

        public int OsIndicacaoTelefoneTipo2
        {
            get { return _osIndicacaoTelefoneTipo2; }
        }

        public string OsIndicacaoTelefone2DDD
        {
            get { return _osIndicacaoTelefone2DDD; }
        }

        public string OsIndicacaoTelefone2
        {
            get { return _osIndicacaoTelefone2; }
        }

        public string OsIndicacaoTelefone2Completo
        {
            get { return _osIndicacaoTelefone2Completo; }
        }

        public int OsIndicacaoTelefoneTipo3
        {
            get { return _osIndicacaoTelefoneTipo3; }
        }

        public string OsIndicacaoTelefone3DDD
        {
            get { return _osIndicacaoTelefone3DDD; }
        }

        public string OsIndicacaoTelefone3
        {
            get { return _osIndicacaoTelefone3; }
        }

        public string OsIndicacaoTelefone3Completo
        {
            get { return _osIndicacaoTelefone3Completo; }
        }

        public string OsIndicacaoEmail
        {
            get { return _osIndicacaoEmail; }
        }

        public string OsIndicacaoObservacao
        {
            get { return _osIndicacaoObservacao; }
        }

        public decimal OsIndicacaoComissaoPorc
        {
            get { return _osIndicacaoComissaoPorc; }
        }

        public decimal OsIndicacaoComissaoValor
        {
            get { return _osIndicacaoComissaoValor; }
        }

        public bool OsIndicacaoPagamentoFatura
        {
            get { return _osIndicacaoPagamentoFatura; }
        }

        public string OsIndicacaoPagamentoFaturaString
        {
            get { return _osIndicacaoPagamentoFaturaString; }
        }

        public string OsIndicacaoSituacao
        {
            get { return _osIndicacaoSituacao; }
        }

        public string OsEquipamentoNumeroEquipamento
        {
            get { return _osEquipamentoNumeroEquipamento; }
        }

        public string OsEquipamentoFabricante
        {
            get { return _osEquipamentoFabricante; }
        }

        public DateTime OsEquipamentoDataConstrucao
        {
            get { return _osEquipamentoDataConstrucao; }
        }

        public string OsEquipamentoDataConstrucaoString
        {
            get { return _osEquipamentoDataConstrucaoString; }
        }

        public int OsEquipamentoQtdInspecao
        {
            get { return _osEquipamentoQtdInspecao; }
        }

        public string OsEquipamentoEspessuraMinima
        {
            get { return _osEquipamentoEspessuraMinima; }
        }

        public bool OsEquipamentoLocalizarMedidasEspessura
        {
            get { return _osEquipamentoLocalizarMedidasEspessura; }
        }

        public string OsEquipamentoLocalizarMedidasEspessuraString
        {
            get { return _osEquipamentoLocalizarMedidasEspessuraString; }
        }

        public string OsEquipamentoMes
        {
            get { return _osEquipamentoMes; }
        }

        public string OsEquipamentoCalotas
        {
            get { return _osEquipamentoCalotas; }
        }

        public string OsEquipamentoCostados
        {
            get { return _osEquipamentoCostados; }
        }

        public string OsEquipamentoQuebraOndas
        {
            get { return _osEquipamentoQuebraOndas; }
        }

        public string OsEquipamentoOsNumero
        {
            get { return _osEquipamentoOsNumero; }
        }

        public string OsEquipamentoPlaca
        {
            get { return _osEquipamentoPlaca; }
        }

        public string OsEquipamentoChassi
        {
            get { return _osEquipamentoChassi; }
        }

        public string OsEquipamentoCodigoNiev
        {
            get { return _osEquipamentoCodigoNiev; }
        }

        public int OsEquipamentoChassiTipoRemarcacao
        {
            get { return _osEquipamentoChassiTipoRemarcacao; }
        }

        public bool OsEquipamentoChassiRemarcado
        {
            get { return _osEquipamentoChassiRemarcado; }
        }

        public bool OsEquipamentoVerificaCarro0
        {
            get { return _osEquipamentoVerificaCarro0; }
        }

        public string OsEquipamentoCronotacografo
        {
            get { return _osEquipamentoCronotacografo; }
        }

        public string OsEquipamentoTipoEquipamento
        {
            get { return _osEquipamentoTipoEquipamento; }
        }

        public string OsEquipamentoAno
        {
            get { return _osEquipamentoAno; }
        }

        public string OsEquipamentoAplicadorRevestimento
        {
            get { return _osEquipamentoAplicadorRevestimento; }
        }

        public string OsEquipamentoRevestimento
        {
            get { return _osEquipamentoRevestimento; }
        }

        public string OsEquipamentoRenavam
        {
            get { return _osEquipamentoRenavam; }
        }

        public string OsEquipamentoInspecoes
        {
            get { return _osEquipamentoInspecoes; }
        }

        public string OsVeiculoEspecieTipoCarrocariaVeiculo
        {
            get { return _osVeiculoEspecieTipoCarrocariaVeiculo; }
        }

        public string OsVeiculoTipoVeiculo
        {
            get { return _osVeiculoTipoVeiculo; }
        }

        public string OsVeiculoCarrocaria
        {
            get { return _osVeiculoCarrocaria; }
        }

        public string OsVeiculoRenavam
        {
            get { return _osVeiculoRenavam; }
        }

        public string OsVeiculoMarcaModeloVersao
        {
            get { return _osVeiculoMarcaModeloVersao; }
        }

        public string OsVeiculoPotencia
        {
            get { return _osVeiculoPotencia; }
        }

        public string OsVeiculoCilindradas
        {
            get { return _osVeiculoCilindradas; }
        }

        public string OsVeiculoCor
        {
            get { return _osVeiculoCor; }
        }

        public string OsVeiculoCombustivel
        {
            get { return _osVeiculoCombustivel; }
        }

        public string OsVeiculoCpfCnpj
        {
            get { return _osVeiculoCpfCnpj; }
        }

        public string OsVeiculoPlaca
        {
            get { return _osVeiculoPlaca; }
        }

        public string OsVeiculoNotaFiscalVeiculoNumero
        {
            get { return _osVeiculoNotaFiscalVeiculoNumero; }
        }

        public string OsVeiculoChassi
        {
            get { return _osVeiculoChassi; }
        }

        public string OsVeiculoMunicipio
        {
            get { return _osVeiculoMunicipio; }
        }

        public string OsVeiculoTipoEspecie
        {
            get { return _osVeiculoTipoEspecie; }
        }

        public string OsVeiculoUF
        {
            get { return _osVeiculoUF; }
        }

        public int OsVeiculoAnoFabricacao
        {
            get { return _osVeiculoAnoFabricacao; }
        }

        public int OsVeiculoAnoModelo
        {
            get { return _osVeiculoAnoModelo; }
        }

        public string OsVeiculoAnoModeloEFabricacao
        {
            get { return _osVeiculoAnoModeloEFabricacao; }
        }

        public double OsVeiculoCapacidadePassageiro
        {
            get { return _osVeiculoCapacidadePassageiro; }
        }

        public double OsVeiculoCapacidadeCarga
        {
            get { return _osVeiculoCapacidadeCarga; }
        }

        public double OsVeiculoTara
        {
            get { return _osVeiculoTara; }
        }

        public double OsVeiculoPbt
        {
            get { return _osVeiculoPbt; }
        }

        public double OsVeiculoCmt
        {
            get { return _osVeiculoCmt; }
        }

        public int OsVeiculoChassiTipoRemarcacao
        {
            get { return _osVeiculoChassiTipoRemarcacao; }
        }

        public string OsVeiculoTipoMontagem
        {
            get { return _osVeiculoTipoMontagem; }
        }

        public int OsVeiculoNumeroEixos
        {
            get { return _osVeiculoNumeroEixos; }
        }

        public string OsVeiculoNumeroEixosAuxiliar
        {
            get { return _osVeiculoNumeroEixosAuxiliar; }
        }

        public string OsVeiculoCronotacografo
        {
            get { return _osVeiculoCronotacografo; }
        }

        public string OsVeiculoProprietario
        {
            get { return _osVeiculoProprietario; }
        }

        public string OsVeiculoProprietarioReferencia
        {
            get { return _osVeiculoProprietarioReferencia; }
        }

        public string OsVeiculoNomeIdentificacaoRapida
        {
            get { return _osVeiculoNomeIdentificacaoRapida; }
        }

        public string OsVeiculoRazaoSocial
        {
            get { return _osVeiculoRazaoSocial; }
        }

        public string OsVeiculoOsNumero
        {
            get { return _osVeiculoOsNumero; }
        }

        public string OsEmpresaBairro
        {
            get { return _osEmpresaBairro; }
        }

        public string OsEmpresaCEP
        {
            get { return _osEmpresaCEP; }
        }

        public string OsEmpresaCEPFormatado
        {
            get { return _osEmpresaCEPFormatado; }
        }

        public string OsEmpresaComplemento
        {
            get { return _osEmpresaComplemento; }
        }

        public string OsEmpresaContatoCargo
        {
            get { return _osEmpresaContatoCargo; }
        }

        public string OsEmpresaContatoNome
        {
            get { return _osEmpresaContatoNome; }
        }

        public string OsEmpresaCnpj
        {
            get { return _osEmpresaCnpj; }
        }

        public string OsEmpresaCnpjFormatado
        {
            get { return _osEmpresaCnpjFormatado; }
        }

        public DateTime OsEmpresaDataCadastro
        {
            get { return _osEmpresaDataCadastro; }
        }

        public string OsEmpresaEmail
        {
            get { return _osEmpresaEmail; }
        }

        public string OsEmpresaGrupo
        {
            get { return _osEmpresaGrupo; }
        }

        public string OsEmpresaInscricaoEstadual
        {
            get { return _osEmpresaInscricaoEstadual; }
        }

        public string OsEmpresaInscricaoMunicipal
        {
            get { return _osEmpresaInscricaoMunicipal; }
        }

        public string OsEmpresaLogradouro
        {
            get { return _osEmpresaLogradouro; }
        }

        public string OsEmpresaMunicipio
        {
            get { return _osEmpresaMunicipio; }
        }

        public int OsEmpresaMunicipioCodigo
        {
            get { return _osEmpresaMunicipioCodigo; }
        }

        public string OsEmpresaNomeIdentificacaoRapida
        {
            get { return _osEmpresaNomeIdentificacaoRapida; }
        }

        public string OsEmpresaNomeFantasia
        {
            get { return _osEmpresaNomeFantasia; }
        }

        public string OsEmpresaNumero
        {
            get { return _osEmpresaNumero; }
        }

        public string OsEmpresaObservacoes
        {
            get { return _osEmpresaObservacoes; }
        }

        public string OsEmpresaRazaoSocial
        {
            get { return _osEmpresaRazaoSocial; }
        }

        public bool OsEmpresaAtivo
        {
            get { return _osEmpresaAtivo; }
        }

        public int OsEmpresaTelefone1Tipo
        {
            get { return _osEmpresaTelefone1Tipo; }
        }

        public string OsEmpresaTelefone1DDD
        {
            get { return _osEmpresaTelefone1DDD; }
        }

        public string OsEmpresaTelefone1
        {
            get { return _osEmpresaTelefone1; }
        }

        public string OsEmpresaTelefone1Completo
        {
            get { return _osEmpresaTelefone1Completo; }
        }

        public int OsEmpresaTelefone2Tipo
        {
            get { return _osEmpresaTelefone2Tipo; }
        }

        public string OsEmpresaTelefone2DDD
        {
            get { return _osEmpresaTelefone2DDD; }
        }

        public string OsEmpresaTelefone2
        {
            get { return _osEmpresaTelefone2; }
        }

        public string OsEmpresaTelefone2Completo
        {
            get { return _osEmpresaTelefone2Completo; }
        }

        public int OsEmpresaTelefone3Tipo
        {
            get { return _osEmpresaTelefone3Tipo; }
        }

        public string OsEmpresaTelefone3DDD
        {
            get { return _osEmpresaTelefone3DDD; }
        }

        public string OsEmpresaTelefone3
        {
            get { return _osEmpresaTelefone3; }
        }

        public string OsEmpresaTelefone3Completo
        {
            get { return _osEmpresaTelefone3Completo; }
        }

        public string OsEmpresaSite
        {
            get { return _osEmpresaSite; }
        }

        public string OsEmpresaUF
        {
            get { return _osEmpresaUF; }
        }

        public bool OsEmpresaExcluido
        {
            get { return _osEmpresaExcluido; }
        }

        public bool OsEmpresaOiapp
        {
            get { return _osEmpresaOiapp; }
        }

        public bool OsEmpresaOiva
        {
            get { return _osEmpresaOiva; }
        }

        public bool OsEmpresaLi
        {
            get { return _osEmpresaLi; }
        }

        public string OsEmpresaNumeroOiapp
        {
            get { return _osEmpresaNumeroOiapp; }
        }

        public string OsEmpresaNumeroOiva
        {
            get { return _osEmpresaNumeroOiva; }
        }

        public string OsEmpresaNumeroLi
        {
            get { return _osEmpresaNumeroLi; }
        }

        public string OsEmpresaCarimbo
        {
            get { return _osEmpresaCarimbo; }
        }

        public string OsEmpresaTipoTelefone1
        {
            get { return _osEmpresaTipoTelefone1; }
        }

        public string OsEmpresaTipoTelefone2
        {
            get { return _osEmpresaTipoTelefone2; }
        }

        public string OsEmpresaTipoTelefone3
        {
            get { return _osEmpresaTipoTelefone3; }
        }

        public string OsEmpresaPrefixoOs
        {
            get { return _osEmpresaPrefixoOs; }
        }

        public string OsEmpresaSufixoOs
        {
            get { return _osEmpresaSufixoOs; }
        }

        public string OsEmpresaNumeroDigitoOs
        {
            get { return _osEmpresaNumeroDigitoOs; }
        }

        public string OsCippNumeroCIPP
        {
            get { return _osCippNumeroCIPP; }
        }

        public string OsCippNumeroCIPPAnterior
        {
            get { return _osCippNumeroCIPPAnterior; }
        }

        public string OsCippEquipamentoNumero
        {
            get { return _osCippEquipamentoNumero; }
        }

        public DateTime OsCippDataInspecao
        {
            get { return _osCippDataInspecao; }
        }

        public string OsCippDataInspecaoString
        {
            get { return _osCippDataInspecaoString; }
        }

        public DateTime OsCippDataProximaInspecao
        {
            get { return _osCippDataProximaInspecao; }
        }

        public string OsCippDataProximaInspecaoString
        {
            get { return _osCippDataProximaInspecaoString; }
        }

        public string OsCippNumeroRNC
        {
            get { return _osCippNumeroRNC; }
        }

        public string OsCippNumeroLacre
        {
            get { return _osCippNumeroLacre; }
        }

        public string OsCippFrotaNumero
        {
            get { return _osCippFrotaNumero; }
        }

        public string OsCippNumeroFilme
        {
            get { return _osCippNumeroFilme; }
        }

        public int OsCippPoses
        {
            get { return _osCippPoses; }
        }

        public string OsCippCertificadoDescontaminacaoNumero
        {
            get { return _osCippCertificadoDescontaminacaoNumero; }
        }

        public DateTime OsCippCertificadoDescontaminacaoDataEmissao
        {
            get { return _osCippCertificadoDescontaminacaoDataEmissao; }
        }

        public string OsCippCertificadoDescontaminacaoDataEmissaoString
        {
            get { return _osCippCertificadoDescontaminacaoDataEmissaoString; }
        }

        public string OsCippNumeroCIV
        {
            get { return _osCippNumeroCIV; }
        }

        public string OsCippObservacao
        {
            get { return _osCippObservacao; }
        }

        public DateTime OsCippDataVencimento
        {
            get { return _osCippDataVencimento; }
        }

        public string OsCippDataVencimentoString
        {
            get { return _osCippDataVencimentoString; }
        }

        public string OsCippDescontaminadorNome
        {
            get { return _osCippDescontaminadorNome; }
        }

        public string OsCippNormas
        {
            get { return _osCippNormas; }
        }

        public string OsCippGrupos
        {
            get { return _osCippGrupos; }
        }

        public string OsCippProprietario
        {
            get { return _osCippProprietario; }
        }

        public string OsCippInspetorNome
        {
            get { return _osCippInspetorNome; }
        }

        public string OsCippResponsavelTecnicoNome
        {
            get { return _osCippResponsavelTecnicoNome; }
        }

        public string OsCippInspetorCarimbo
        {
            get { return _osCippInspetorCarimbo; }
        }

        public string OsCippResponsavelTecnicoCarimbo
        {
            get { return _osCippResponsavelTecnicoCarimbo; }
        }

        public string OsCippInspetorEmail
        {
            get { return _osCippInspetorEmail; }
        }

        public string OsCippMotivoTrocaValidade
        {
            get { return _osCippMotivoTrocaValidade; }
        }

        public string OsCippResponsavelInspecaoEmail
        {
            get { return _osCippResponsavelInspecaoEmail; }
        }

        public string OsCippInspetorCPF
        {
            get { return _osCippInspetorCPF; }
        }

        public string OsCippInspetorCPFFormatado
        {
            get { return _osCippInspetorCPFFormatado; }
        }

        public string OsCippInspetorCrea
        {
            get { return _osCippInspetorCrea; }
        }

        public string OsCippResponsavelTecnicoCPF
        {
            get { return _osCippResponsavelTecnicoCPF; }
        }

        public string OsCippResponsavelTecnicoCPFFormatado
        {
            get { return _osCippResponsavelTecnicoCPFFormatado; }
        }

        public string OsCippResponsavelTecnicoCrea
        {
            get { return _osCippResponsavelTecnicoCrea; }
        }

        public byte[] OsCippFoto1
        {
            get { return _osCippFoto1; }
        }

        public byte[] OsCippFoto2
        {
            get { return _osCippFoto2; }
        }

        public byte[] OsCippFoto3
        {
            get { return _osCippFoto3; }
        }

        public byte[] OsCippFoto4
        {
            get { return _osCippFoto4; }
        }

        public byte[] OsCippFoto5
        {
            get { return _osCippFoto5; }
        }

        public byte[] OsCippFoto6
        {
            get { return _osCippFoto6; }
        }

        /// <summary>
        /// XmlSerializer skips this property. The photos themselves are also exposed through the
        /// six byte-array properties above.
        /// </summary>
        [XmlIgnore]
        public FotoManualList ListaFotosCipp
        {
            get { return _listaFotosCipp; }
        }

        /// <summary>
        /// Copied from the CIPP item's EmitiuSegundaVia, but only inside the norm loop and only
        /// when a matching inspection document is found. If the CIPP service has no such document,
        /// it reads false.
        /// </summary>
        private bool _emitiuSegundaViaCIPP;

        public bool EmitiuSegundaViaCIPP
        {
            get { return _emitiuSegundaViaCIPP; }
        }

        public string OsCivNumeroCIV
        {
            get { return _osCivNumeroCIV; }
        }

        public string OsCivFrotaNumero
        {
            get { return _osCivFrotaNumero; }
        }

        public DateTime OsCivDataVencimento
        {
            get { return _osCivDataVencimento; }
        }

        public string OsCivDataVencimentoString
        {
            get { return _osCivDataVencimentoString; }
        }

        public DateTime OsCivDataInspecao
        {
            get { return _osCivDataInspecao; }
        }

        public string OsCivDataInspecaoString
        {
            get { return _osCivDataInspecaoString; }
        }

        public DateTime OsCivDataEmissao
        {
            get { return _osCivDataEmissao; }
        }

        public string OsCivDataEmissaoString
        {
            get { return _osCivDataEmissaoString; }
        }

        public string OsCivDocumentoReferenciaNome
        {
            get { return _osCivDocumentoReferenciaNome; }
        }

        public string OsCivSIVPP_ResponsaveisInspecaoInsNome
        {
            get { return _osCivSIVPP_ResponsaveisInspecaoInsNome; }
        }

        public string OsCivSIVPP_ResponsaveisInspecaoRTNome
        {
            get { return _osCivSIVPP_ResponsaveisInspecaoRTNome; }
        }

        public string OsCivObservacao
        {
            get { return _osCivObservacao; }
        }

        public byte[] OsCivFoto1
        {
            get { return _osCivFoto1; }
        }

        public byte[] OsCivFoto2
        {
            get { return _osCivFoto2; }
        }

        public byte[] OsCivFoto3
        {
            get { return _osCivFoto3; }
        }

        public byte[] OsCivFoto4
        {
            get { return _osCivFoto4; }
        }

        public byte[] OsCivFoto5
        {
            get { return _osCivFoto5; }
        }

        public byte[] OsCivFotoCiv6
        {
            get { return _osCivFoto6; }
        }

        [XmlIgnore]
        public FotoManualList ListaFotosCiv
        {
            get { return _listaFotosCiv; }
        }

        /// <summary>
        /// Set by the same norm loop for any non-CIPP item with a matching document, so the last
        /// such item decides its value.
        /// </summary>
        private bool _emitiuSegundaViaCIV;

        public bool EmitiuSegundaViaCIV
        {
            get { return _emitiuSegundaViaCIV; }
        }

        public string OsDadosRncCivNumeroCiv
        {
            get { return _osDadosRncCivNumeroCiv; }
        }

        public DateTime OsDadosRncCivDataEmissao
        {
            get { return _osDadosRncCivDataEmissao; }
        }

        public string OsDadosRncCivDataEmissaoString
        {
            get { return _osDadosRncCivDataEmissaoString; }
        }

        public string OsDadosRncCivDescricao
        {
            get { return _osDadosRncCivDescricao; }
        }

        public string OsDadosRncCivDescricaoAdicional
        {
            get { return _osDadosRncCivDescricaoAdicional; }
        }

        public string OsDadosRncCivDisposicao
        {
            get { return _osDadosRncCivDisposicao; }
        }

        public string OsDadosRncCivItem
        {
            get { return _osDadosRncCivItem; }
        }

        public string OsDadosRncCivItemDisposicao
        {
            get { return _osDadosRncCivItemDisposicao; }
        }

        public string OsNotaFiscalModelosNotasFiscaisDescricao
        {
            get { return _osNotaFiscalModelosNotasFiscaisDescricao; }
        }

        public string OsNotaFiscalContratanteNome
        {
            get { return _osNotaFiscalContratanteNome; }
        }

        public string OsNotaFiscalSerie
        {
            get { return _osNotaFiscalSerie; }
        }

        public int OsNotaFiscalNumero
        {
            get { return _osNotaFiscalNumero; }
        }

        public DateTime OsNotaFiscalDataEmissao
        {
            get { return _osNotaFiscalDataEmissao; }
        }

        public string OsNotaFiscalDataEmissaoString
        {
            get { return _osNotaFiscalDataEmissaoString; }
        }

        public DateTime OsNotaFiscalDataVencimento
        {
            get { return _osNotaFiscalDataVencimento; }
        }

        public string OsNotaFiscalDataVencimentoString
        {
            get { return _osNotaFiscalDataVencimentoString; }
        }

        public string OsNotaFiscalCondicoesPagamento
        {
            get { return _osNotaFiscalCondicoesPagamento; }
        }

        public decimal OsNotaFiscalValorServicos
        {
            get { return _osNotaFiscalValorServicos; }
        }

        public bool OsNotaFiscalISSRetido
        {
            get { return _osNotaFiscalISSRetido; }
        }

        public decimal OsNotaFiscalValorISS
        {
            get { return _osNotaFiscalValorISS; }
        }

        public decimal OsNotaFiscalRetencaoIR
        {
            get { return _osNotaFiscalRetencaoIR; }
        }

        public decimal OsNotaFiscalRetencaoPIS
        {
            get { return _osNotaFiscalRetencaoPIS; }
        }

        public decimal OsNotaFiscalRetencaoCOFINS
        {
            get { return _osNotaFiscalRetencaoCOFINS; }
        }

        public decimal OsNotaFiscalRetencaoCS
        {
            get { return _osNotaFiscalRetencaoCS; }
        }

        public bool OsNotaFiscalRetencaoConforme459
        {
            get { return _osNotaFiscalRetencaoConforme459; }
        }

        public decimal OsNotaFiscalValorTotal
        {
            get { return _osNotaFiscalValorTotal; }
        }

        public bool OsNotaFiscalImprimirDadosBancario
        {
            get { return _osNotaFiscalImprimirDadosBancario; }
        }

        public bool OsNotaFiscalNotaFiscalImpressa
        {
            get { return _osNotaFiscalNotaFiscalImpressa; }
        }

        public bool OsNotaFiscalNotaFiscalCancelada
        {
            get { return _osNotaFiscalNotaFiscalCancelada; }
        }

        public string OsNotaFiscalMotivoCancelamento
        {
            get { return _osNotaFiscalMotivoCancelamento; }
        }

        public string OsNotaFiscalCpfCnpj
        {
            get { return _osNotaFiscalCpfCnpj; }
        }

        public string OsNotaFiscalNomeRazaoSocial
        {
            get { return _osNotaFiscalNomeRazaoSocial; }
        }

        public string OsNotaFiscalNumeroOs
        {
            get { return _osNotaFiscalNumeroOs; }
        }

        public string OsNotaFiscalNumeroOsRelacionadas
        {
            get { return _osNotaFiscalNumeroOsRelacionadas; }
        }

        public string OsDadosRncCippResponsaveisInspecaoInpNome
        {
            get { return _osDadosRncCippResponsaveisInspecaoInpNome; }
        }

        public string OsDadosRncCippResponsaveisInspecaoRTNome
        {
            get { return _osDadosRncCippResponsaveisInspecaoRTNome; }
        }

        public DateTime OsDadosRncCippDataEmissao
        {
            get { return _osDadosRncCippDataEmissao; }
        }

        public string OsDadosRncCippDataEmissaoString
        {
            get { return _osDadosRncCippDataEmissaoString; }
        }

        public string OsDadosRncCippNumero
        {
            get { return _osDadosRncCippNumero; }
        }

        public string OsDadosRncCippCippNumero
        {
            get { return _osDadosRncCippCippNumero; }
        }

        public string OsDadosRncCippVeiculoPlaca
        {
            get { return _osDadosRncCippVeiculoPlaca; }
        }

        public bool OsDadosRncCippVeiculoPlacaAguardando
        {
            get { return _osDadosRncCippVeiculoPlacaAguardando; }
        }

        public string OsDadosRncCippEspessuraMinimaLocalizacao
        {
            get { return _osDadosRncCippEspessuraMinimaLocalizacao; }
        }

        public bool OsDadosRncCippLocalMedidasNoRelatorio
        {
            get { return _osDadosRncCippLocalMedidasNoRelatorio; }
        }

        public string OsDadosRncCippLocalMedidasNoRelatorioString
        {
            get { return _osDadosRncCippLocalMedidasNoRelatorioString; }
        }

        public string OsDadosRncCippInspecaoRepresentanteNome
        {
            get { return _osDadosRncCippInspecaoRepresentanteNome; }
        }

        public string OsDadosRncCippInspecaoLocalidadeData
        {
            get { return _osDadosRncCippInspecaoLocalidadeData; }
        }

        public string OsDadosRncCippReinspecaoRepresentanteNome
        {
            get { return _osDadosRncCippReinspecaoRepresentanteNome; }
        }

        public string OsDadosRncCippReinspecaoLocalidadeData
        {
            get { return _osDadosRncCippReinspecaoLocalidadeData; }
        }

        public string OsDadosRncCippObservacao
        {
            get { return _osDadosRncCippObservacao; }
        }

        public string OsDadosRncCippInspetorNome
        {
            get { return _osDadosRncCippInspetorNome; }
        }

        public string OsDadosRncCippInspetorCrea
        {
            get { return _osDadosRncCippInspetorCrea; }
        }

        public string OsDadosRncCippInspetorCarimbo
        {
            get { return _osDadosRncCippInspetorCarimbo; }
        }

        public string OsDadosRncCippInspetorEmail
        {
            get { return _osDadosRncCippInspetorEmail; }
        }

        public string OsDadosRncCippInspetorCpf
        {
            get { return _osDadosRncCippInspetorCpf; }
        }

        public string OsDadosRncCippInspetorCpfFormatado
        {
            get { return _osDadosRncCippInspetorCpfFormatado; }
        }

        public string OsDadosRncCippResponsavelTecnicoNome
        {
            get { return _osDadosRncCippResponsavelTecnicoNome; }
        }

        public string OsDadosRncCippResponsavelTecnicoCpf
        {
            get { return _osDadosRncCippResponsavelTecnicoCpf; }
        }

        public string OsDadosRncCippResponsavelTecnicoCpfFormatado
        {
            get { return _osDadosRncCippResponsavelTecnicoCpfFormatado; }
        }

        public string OsDadosRncCippResponsavelTecnicoCrea
        {
            get { return _osDadosRncCippResponsavelTecnicoCrea; }
        }

        public string OsDadosRncCippResponsavelTecnicoEmail
        {
            get { return _osDadosRncCippResponsavelTecnicoEmail; }
        }

        public string OsDadosRncCippResponsavelTecnicoCarimbo
        {
            get { return _osDadosRncCippResponsavelTecnicoCarimbo; }
        }

        public string OsDadosRncCippLocalInspecaoNome
        {
            get { return _osDadosRncCippLocalInspecaoNome; }
        }

        /// <summary>
        /// Hidden from XmlSerializer. GetDataSetRepresentation loads this list into its own table
        /// instead.
        /// </summary>
        [XmlIgnore]
        public List<ItemDadosRncCipp> OsDadosRncCippListItens
        {
            get { return _osDadosRncCippListItens; }
        }

        /// <summary>
        /// Hidden from XmlSerializer for the same reason; it fills the
        /// OrdemServicoNaoConformidadeCIV table.
        /// </summary>
        [XmlIgnore]
        public DadoRncCivViewListInfo OsDadosRncCivNaoConformidades
        {
            get { return _osDadosRncCivNaoConformidades; }
        }

        public string OsParametrosContratoOrdemServico
        {
            get { return _osParametrosContratoOrdemServico; }
        }

        public bool OsParametrosEmitirNotaFiscalLaudos
        {
            get { return _osParametrosEmitirNotaFiscalLaudos; }
        }

        public bool OsParametrosEmitirDeclaracaoRecebimento
        {
            get { return _osParametrosEmitirDeclaracaoRecebimento; }
        }

        /// <summary>
        /// Raw logo bytes from the parameter row. They are null when no parameter row exists.
        /// </summary>
        public byte[] OsParametrosLogomarca
        {
            get { return _osParametrosLogomarca; }
        }

        public bool OsParametrosImprimirDuasViasRecibo
        {
            get { return _osParametrosImprimirDuasViasRecibo; }
        }

        public string OsParametrosRevisaoDocumentoContrato
        {
            get { return _osParametrosRevisaoDocumentoContrato; }
        }

        public string OsParametrosPastaRelatorios
        {
            get { return _osParametrosPastaRelatorios; }
        }

        public string OsInspetorNome
        {
            get { return _osInspetorNome; }
        }

        public string OsInspetorCPF
        {
            get { return _osInspetorCPF; }
        }

        public string OsInspetorCPFFormatado
        {
            get { return _osInspetorCPFFormatado; }
        }

        public string OsInspetorRG
        {
            get { return _osInspetorRG; }
        }

        public string OsInspetorCrea
        {
            get { return _osInspetorCrea; }
        }

        public DateTime OsInspetorDataExpedicaoCrea
        {
            get { return _osInspetorDataExpedicaoCrea; }
        }

        public string OsInspetorDataExpedicaoCreaString
        {
            get { return _osInspetorDataExpedicaoCreaString; }
        }

        public string OsInspetorFuncao
        {
            get { return _osInspetorFuncao; }
        }

        public string OsInspetorCEP
        {
            get { return _osInspetorCEP; }
        }

        public string OsInspetorCEPFormatado
        {
            get { return _osInspetorCEPFormatado; }
        }

        public string OsInspetorLogradouro
        {
            get { return _osInspetorLogradouro; }
        }

        public string OsInspetorNumero
        {
            get { return _osInspetorNumero; }
        }

        public string OsInspetorComplemento
        {
            get { return _osInspetorComplemento; }
        }

        public string OsInspetorBairro
        {
            get { return _osInspetorBairro; }
        }

        public string OsInspetorMunicipio
        {
            get { return _osInspetorMunicipio; }
        }

        public string OsInspetorUF
        {
            get { return _osInspetorUF; }
        }

        public int OsInspetorTelefoneTipo1
        {
            get { return _osInspetorTelefoneTipo1; }
        }

        public string OsInspetorTelefone1DDD
        {
            get { return _osInspetorTelefone1DDD; }
        }

        public string OsInspetorTelefone1
        {
            get { return _osInspetorTelefone1; }
        }

        public string OsInspetorTelefone1Completo
        {
            get { return _osInspetorTelefone1Completo; }
        }

        public int OsInspetorTelefoneTipo2
        {
            get { return _osInspetorTelefoneTipo2; }
        }

        public string OsInspetorTelefone2DDD
        {
            get { return _osInspetorTelefone2DDD; }
        }

        public string OsInspetorTelefone2
        {
            get { return _osInspetorTelefone2; }
        }

        public string OsInspetorTelefone2Completo
        {
            get { return _osInspetorTelefone2Completo; }
        }

        public string OsInspetorEmail
        {
            get { return _osInspetorEmail; }
        }

        public string OsInspetorCarimbo
        {
            get { return _osInspetorCarimbo; }
        }

        public string OsInspetorSexo
        {
            get { return _osInspetorSexo; }
        }

        public bool OsInspetorSituacao
        {
            get { return _osInspetorSituacao; }
        }

        public string OsInspetorSituacaoString
        {
            get { return _osInspetorSituacaoString; }
        }

        public string OsInspetorTipoTelefone1
        {
            get { return _osInspetorTipoTelefone1; }
        }

        public string OsInspetorTipoTelefone2
        {
            get { return _osInspetorTipoTelefone2; }
        }

        public string OsInspetorHabilitadoCipp
        {
            get { return _osInspetorHabilitadoCipp; }
        }

        public string OsInspetorHabilitadoCiv
        {
            get { return _osInspetorHabilitadoCiv; }
        }

        public string OsResponsavelTecnicoNome
        {
            get { return _osResponsavelTecnicoNome; }
        }

        public string OsResponsavelTecnicoCPF
        {
            get { return _osResponsavelTecnicoCPF; }
        }

        public string OsResponsavelTecnicoCPFFormatado
        {
            get { return _osResponsavelTecnicoCPFFormatado; }
        }

        public string OsResponsavelTecnicoRG
        {
            get { return _osResponsavelTecnicoRG; }
        }

        public string OsResponsavelTecnicoCrea
        {
            get { return _osResponsavelTecnicoCrea; }
        }

        public DateTime OsResponsavelTecnicoDataExpedicaoCrea
        {
            get { return _osResponsavelTecnicoDataExpedicaoCrea; }
        }

        public string OsResponsavelTecnicoDataExpedicaoCreaString
        {
            get { return _osResponsavelTecnicoDataExpedicaoCreaString; }
        }

        public string OsResponsavelTecnicoFuncao
        {
            get { return _osResponsavelTecnicoFuncao; }
        }

        public string OsResponsavelTecnicoCEP
        {
            get { return _osResponsavelTecnicoCEP; }
        }

        public string OsResponsavelTecnicoCEPFormatado
        {
            get { return _osResponsavelTecnicoCEPFormatado; }
        }

        public string OsResponsavelTecnicoLogradouro
        {
            get { return _osResponsavelTecnicoLogradouro; }
        }

        public string OsResponsavelTecnicoNumero
        {
            get { return _osResponsavelTecnicoNumero; }
        }

        public string OsResponsavelTecnicoComplemento
        {
            get { return _osResponsavelTecnicoComplemento; }
        }

        public string OsResponsavelTecnicoBairro
        {
            get { return _osResponsavelTecnicoBairro; }
        }

        public string OsResponsavelTecnicoMunicipio
        {
            get { return _osResponsavelTecnicoMunicipio; }
        }

        public string OsResponsavelTecnicoUF
        {
            get { return _osResponsavelTecnicoUF; }
        }

        public int OsResponsavelTecnicoTelefoneTipo1
        {
            get { return _osResponsavelTecnicoTelefoneTipo1; }
        }

        public string OsResponsavelTecnicoTelefone1DDD
        {
            get { return _osResponsavelTecnicoTelefone1DDD; }
        }

        public string OsResponsavelTecnicoTelefone1
        {
            get { return _osResponsavelTecnicoTelefone1; }
        }

        public string OsResponsavelTecnicoTelefone1Completo
        {
            get { return _osResponsavelTecnicoTelefone1Completo; }
        }

        public int OsResponsavelTecnicoTelefoneTipo2
        {
            get { return _osResponsavelTecnicoTelefoneTipo2; }
        }

        public string OsResponsavelTecnicoTelefone2DDD
        {
            get { return _osResponsavelTecnicoTelefone2DDD; }
        }

        public string OsResponsavelTecnicoTelefone2
        {
            get { return _osResponsavelTecnicoTelefone2; }
        }

        public string OsResponsavelTecnicoTelefone2Completo
        {
            get { return _osResponsavelTecnicoTelefone2Completo; }
        }

        public string OsResponsavelTecnicoEmail
        {
            get { return _osResponsavelTecnicoEmail; }
        }

        public string OsResponsavelTecnicoCarimbo
        {
            get { return _osResponsavelTecnicoCarimbo; }
        }

        public string OsResponsavelTecnicoSexo
        {
            get { return _osResponsavelTecnicoSexo; }
        }

        public bool OsResponsavelTecnicoSituacao
        {
            get { return _osResponsavelTecnicoSituacao; }
        }

        public string OsResponsavelTecnicoSituacaoString
        {
            get { return _osResponsavelTecnicoSituacaoString; }
        }

        public string OsResponsavelTecnicoTipoTelefone1
        {
            get { return _osResponsavelTecnicoTipoTelefone1; }
        }

        public string OsResponsavelTecnicoTipoTelefone2
        {
            get { return _osResponsavelTecnicoTipoTelefone2; }
        }

        public string OsResponsavelTecnicoHabilitadoCipp
        {
            get { return _osResponsavelTecnicoHabilitadoCipp; }
        }

        public string OsResponsavelTecnicoHabilitadoCiv
        {
            get { return _osResponsavelTecnicoHabilitadoCiv; }
        }

        public string OsInspecaoAberturaDataHora
        {
            get { return _osInspecaoAberturaDataHora; }
        }

        public string OsInspecaoConclusaoDataHora
        {
            get { return _osInspecaoConclusaoDataHora; }
        }

        public string OsInspecaoAprovado
        {
            get { return _osInspecaoAprovado; }
        }

        public string OsInspecaoSituacao
        {
            get { return _osInspecaoSituacao; }
        }

        public string OsInspecaoCriadoVersaoPonta
        {
            get { return _osInspecaoCriadoVersaoPonta; }
        }

        public string OsInspecaoDocumentoEmitidoWS
        {
            get { return _osInspecaoDocumentoEmitidoWS; }
        }

        public string OsInspecaoDocumentoEmitidoDataHora
        {
            get { return _osInspecaoDocumentoEmitidoDataHora; }
        }

        public string OsInspecaoLaudoNumero
        {
            get { return _osInspecaoLaudoNumero; }
        }

        public string OsInspecaoLaudoDigitoVerificador
        {
            get { return _osInspecaoLaudoDigitoVerificador; }
        }

        public string OsInspecaoMotivoCancelamento
        {
            get { return _osInspecaoMotivoCancelamento; }
        }

        public string OsInspecaoPendenteCancelamentoWS
        {
            get { return _osInspecaoPendenteCancelamentoWS; }
        }

        #endregion

        #region Construtor

        /// <summary>
        /// Loads everything for osId in one pass, and later blocks depend on earlier ones. The
        /// equipment row is read again in the CIPP and RNC blocks, and the driver contact and
        /// company row are read in the RNC rebuild path. Lookups that find nothing leave defaults.
        /// Only the service load in the item loop catches exceptions; a failure in any other lookup
        /// propagates to GetOrdemServico's caller.
        /// </summary>
        private OutrosRel(Guid osId)
        {
            // Loaded before the order lookup, so OsItemList and the item table hold this result
            // even when no order row exists.
            _osItemList = OrdemServicoItemViewListInfo.GetByOrdemServicoId(osId);
            // Starts empty; only the CIPP RNC block adds rows. With no CIPP row, the table built
            // from it has no rows.
            _osDadosRncCippListItens = new List<ItemDadosRncCipp>();
            // Assigned before any lookup. The CIV RNC block replaces it only when the order has a
            // CIV row; otherwise this result is what reaches the CIV nonconformity table.
            _osDadosRncCivNaoConformidades = DadoRncCivViewListInfo.GetById(Guid.Empty);

            // The company is chosen by the logged-in user's PrincipalEmpresaId. Building the same
            // order under a user of another company yields that company's data.
            EmpresaDadoGarrariaComFinanceiroViewListInfo empresaList = EmpresaDadoGarrariaComFinanceiroViewListInfo
                .GetByPrincipal_EmpresasId(Security.SivppPrincipal.UserIdentity.PrincipalEmpresaId);

            EmpresaDadoGarrariaComFinanceiroViewChildInfo empresaInfo = null;
            // Only the first row is used. With no row, empresaInfo stays null and every company
            // field keeps its default.
            if (empresaList.Count > 0)
            {
                empresaInfo = empresaList[0];

                _osEmpresaBairro = empresaInfo.Bairro;
                _osEmpresaCarimbo = empresaInfo.CarimboCIV;
                _osEmpresaCEP = empresaInfo.CEP;
                // Formatado fields receive the same raw CEP and CpfCnpj text as their plain
                // counterparts.
                _osEmpresaCEPFormatado = empresaInfo.CEP;
                _osEmpresaCnpj = empresaInfo.CpfCnpj;
                _osEmpresaCnpjFormatado = empresaInfo.CpfCnpj;
                _osEmpresaComplemento = empresaInfo.Complemento;
                _osEmpresaContatoCargo = empresaInfo.ContatoCargo;
                _osEmpresaContatoNome = empresaInfo.ContatoNome;
                _osEmpresaDataCadastro = empresaInfo.DataCadastro;
                _osEmpresaEmail = empresaInfo.Email;
                _osEmpresaGrupo = empresaInfo.GrupoGerencialNome;
                _osEmpresaInscricaoEstadual = empresaInfo.InscricaoEstadual;
                _osEmpresaInscricaoMunicipal = empresaInfo.InscricaoMunicipal;
                _osEmpresaLi = empresaInfo.Li;
                _osEmpresaLogradouro = empresaInfo.Logradouro;
                _osEmpresaMunicipio = empresaInfo.Municipio;
                _osEmpresaMunicipioCodigo = empresaInfo.MunicipioCodigoIBGE;
                _osEmpresaNomeFantasia = empresaInfo.NomeFantasia;
                _osEmpresaNomeIdentificacaoRapida = empresaInfo.NomeIdentificacaoRapida;
                _osEmpresaNumero = empresaInfo.Numero;
                _osEmpresaNumeroLi = empresaInfo.NumeroLi;
                _osEmpresaNumeroOiapp = empresaInfo.NumeroOiapp;
                _osEmpresaNumeroOiva = empresaInfo.NumeroOiva;
                _osEmpresaObservacoes = empresaInfo.Observacoes;
                _osEmpresaOiapp = empresaInfo.Oiapp;
                _osEmpresaOiva = empresaInfo.Oiva;
                _osEmpresaRazaoSocial = empresaInfo.NomeRazaoSocial;
                _osEmpresaSite = empresaInfo.Site;
                _osEmpresaAtivo = empresaInfo.Ativo;
                _osEmpresaTelefone1 = empresaInfo.Telefone1;
                // The ...Completo phones come from the company's TipoTelefoneNCompleto properties.
                _osEmpresaTelefone1Completo = empresaInfo.TipoTelefone1Completo;
                _osEmpresaTelefone1DDD = empresaInfo.Telefone1DDD;
                _osEmpresaTelefone2 = empresaInfo.Telefone2;
                _osEmpresaTelefone2Completo = empresaInfo.TipoTelefone2Completo;
                _osEmpresaTelefone2DDD = empresaInfo.Telefone2DDD;
                _osEmpresaTelefone3 = empresaInfo.Telefone3;
                _osEmpresaTelefone3Completo = empresaInfo.TipoTelefone3Completo;
                _osEmpresaTelefone3DDD = empresaInfo.Telefone3DDD;
                // The numeric phone types are stored as text through ToString().
                _osEmpresaTipoTelefone1 = empresaInfo.Telefone1Tipo.ToString();
                _osEmpresaTipoTelefone2 = empresaInfo.Telefone2Tipo.ToString();
                _osEmpresaTipoTelefone3 = empresaInfo.Telefone3Tipo.ToString();
                _osEmpresaUF = empresaInfo.UF;
                _osEmpresaSufixoOs = empresaInfo.SufixoOs;
                _osEmpresaPrefixoOs = empresaInfo.PrefixoOs;
                _osEmpresaNumeroDigitoOs = empresaInfo.NumeroDigitosOs.ToString();
            }
            
            // Parameters are looked up for the same user company id as the company block, not for
            // the order's company.
            ParametroViewListInfo parList = ParametroViewListInfo.GetByEmpresaId(Security.SivppPrincipal.UserIdentity.PrincipalEmpresaId);
            ParametroViewChildInfo parInfo = null;

            if (parList.Count > 0)
            {
                parInfo = parList[0];
            }

            // Without a parameter row, none of these fields is set, including the report folder
            // path, which is read from SIVPPParametros.
            if (parInfo != null)
            {
                _osParametrosContratoOrdemServico = parInfo.ContratoOrdemServico;
                _osParametrosEmitirDeclaracaoRecebimento = parInfo.EmitirDeclaracaoRecebimento;
                _osParametrosEmitirNotaFiscalLaudos = parInfo.EmitirNotaFiscalLaudos;
                _osParametrosImprimirDuasViasRecibo = parInfo.ImprimirDuasViasRecibo;
                _osParametrosLogomarca = parInfo.Logomarca;
                _osParametrosPastaRelatorios = SIVPPParametros.CaminhoRelatorio;
                _osParametrosRevisaoDocumentoContrato = parInfo.RevisaoDocumentoContrato;
            }

            // Filled from the security principal before the order lookup, so it is present even
            // when the order is not found.
            _osUsuarioLogado = Security.SivppPrincipal.UserIdentity.NomeUsuario;

            // Everything from here to the end of the constructor runs only when this lookup
            // returns at least one row. Otherwise the object keeps the company, parameter, user
            // and item data loaded above, with defaults everywhere else.
            OrdemServicoViewListInfo osList = OrdemServicoViewListInfo.GetById(osId);
            OrdemServicoViewChildInfo osInfo = null;

            if (osList.Count > 0)
            {
                osInfo = osList[0];

                // The attending user is the one recorded on the order. When that user id finds no
                // row, both fields stay empty.
                UsuarioViewListInfo usuarios = UsuarioViewListInfo.GetById(osInfo.SIVPP_UsuariosId);
                if (usuarios.Count > 0)
                {
                    _osAtendente = usuarios[0].Nome;
                    _osCPFAtendente = usuarios[0].Cpf;
                }
                
                _osCancelado = osInfo.Cancelado;
                _osCanceladoMotivo = osInfo.CanceladoMotivo;
                _osCanceladoPor = osInfo.CanceladoPor;
                _osChassi = osInfo.Chassi;
                _osContratanteReferencia = osInfo.ContratanteReferencia;
                _osFiscal_NfseNumero = osInfo.Fiscal_NfseNumero;
                _osNumero = osInfo.Numero;
                _osPlaca = osInfo.Placa;
                _osPrisma = osInfo.Prisma;
                _osDataAbertura = osInfo.DataAbertura;
                _osDataAberturaString =osInfo.DataAberturaString;
                _osDataRetorno = osInfo.DataRetorno;
                _osDataRetornoString = osInfo.DataRetornoString;
                _osDataVencimento = osInfo.DataVencimento;
                _osDataVencimentoString = osInfo.DataVencimentoString;
                _osObservacao = osInfo.Observacao;
                // ToString() of the stored value, kept as text for the report.
                _osRecebimentoValor = osInfo.RecebimentoValor.ToString();
                _osSituacao = osInfo.SituacaoValor;
                _osEmitirNotaFiscal = osInfo.EmitirNotaFiscal;
                // Filled from NumeroSequencialOs, not from any inspection lookup.
                _osInspecao = osInfo.NumeroSequencialOs;
                _osItemList = OrdemServicoItemViewListInfo.GetByOrdemServicoId(osId);

                // Declared outside the loop and reassigned on every pass by the try block below.
                // The document list is reused the same way for each norm.
                Servico.Servico servico = null;
                DocumentoInspecaoListValueViewListInfo documentoInspecaoListValueList = null;

                foreach (OrdemServicoItemViewChildInfo item in _osItemList)
                {
                    // If the service lookup throws, servico is null and the item is handled as an
                    // "outros" service at the bottom of the loop: only its name is appended. servico
                    // is reassigned on every pass, so a failure never reuses the previous item's
                    // service.
                    try
                    {
                        servico = Servico.Servico.Get(item.SIVPP_ServicosId);
                    }
                    catch
                    {
                        servico = null;
                    }

                    // Every item adds "type, " and "name, " whatever its kind, so repeated types
                    // repeat in the list. The trailing separator is cut after the loop.
                    _osItemTipoServico += string.Format("{0}, ", item.TipoServico);
                    _osItemNomeServico += string.Format("{0}, ", item.NomeServico);

                    // The item's type text is compared with the enum member's name, so a type
                    // stored in another spelling or case falls through to the outros branch.
                    if (item.TipoServico == TipoServicoGarrariaEnum.CIPP.ToString())
                    {
                        _osPossuiCIPP = true;
                        // Later items of the same kind overwrite earlier ones. With two CIPP
                        // items, the first Aprovada and the second not, this ends false.
                        _osItemCIPPSituacao = item.Situacao == StatusOrdemServicoItemEnum.Aprovada ? true : false;
                        // Reinspecao is the inverse of the item's Inspecao flag: an item marked
                        // Inspecao reads false here.
                        _osItemCIPPReinspecao = item.Inspecao ? false : true;
                        _osItemCIPPValidadeDias = item.ValidadeDias.ToString();
                        _osItemCIPPValidadeMes = item.ValidadeMes.ToString();
                        _osItemCIPPValor = item.Valor.ToString();
                        _osItemCIPPValorLiquido = item.ValorLiquido.ToString();
                    }
                    else if (item.TipoServico == TipoServicoGarrariaEnum.CIV.ToString())
                    {
                        // Same per-item copy as the CIPP branch. The last CIV item decides
                        // situation, reinspection, validity and values.
                        _osPossuiCIV = true;
                        _osItemCIVSituacao = item.Situacao == StatusOrdemServicoItemEnum.Aprovada ? true : false;
                        _osItemCIVReinspecao = item.Inspecao ? false : true;
                        _osItemCIVValidadeDias = item.ValidadeDias.ToString();
                        _osItemCIVValidadeMes = item.ValidadeMes.ToString();
                        _osItemCIVValor = item.Valor.ToString();
                        _osItemCIVValorLiquido = item.ValorLiquido.ToString();
                    }
                    else
                    {
                        // Any type other than the two enum names lands here. Only its situation
                        // and reinspection flags are kept; there are no validity or value fields
                        // for this kind.
                        _osPossuiOutros = true;
                        _osItemOutrosSituacao = item.Situacao == StatusOrdemServicoItemEnum.Aprovada ? true : false;
                        _osItemOutrosReinspecao = item.Inspecao ? false : true;
                    }

                    // Service data is used only when the lookup succeeded. This test does not
                    // depend on the item type, so a CIPP or CIV item whose service failed to load
                    // is listed under outros below.
                    if (servico != null)
                    {
                        // A piece is skipped when its trimmed text followed by a comma already
                        // occurs in the trimmed accumulated text. The trim keeps the last comma,
                        // so the last entry is matched too. Example: "PA,PB" gives "PA, PB, ". A
                        // second service "PB,PC" skips "PB", because "PB," is found in "PA, PB,",
                        // and appends " PC, ".
                        string[] _proced = servico.Procedimentos.Split(',');
                        foreach (string s in _proced)
                        {
                            if (s != "," && !_osProcedimentosServico.Trim().Contains(s.Trim() + ","))
                                _osProcedimentosServico += string.Format("{0}, ", s);
                        }

                        // Same de-duplication as the procedures, applied to the service's work
                        // instructions.
                        string[] _instrucoesTrabalho = servico.InstrucoesTrabalho.Split(',');
                        foreach (string s in _instrucoesTrabalho)
                        {
                            if (s != "," && !_osInstrucoesTrabalhoServico.Trim().Contains(s.Trim() + ","))
                                _osInstrucoesTrabalhoServico += string.Format("{0}, ", s);
                        }

                        // Norms drive the document-based fields. A service without norms adds only
                        // its procedures and instructions above.
                        if ((servico.Normas).Count > 0)
                        {
                            foreach (ServicoDocumentoInspecaoChild sdi in servico.Normas)
                            {
                                // Looks up the inspection document by the norm's name and uses
                                // only the first row returned. A norm with no matching document
                                // adds nothing.
                                documentoInspecaoListValueList =
                                    DocumentoInspecaoListValueViewListInfo.GetDocumentoInspecaoByNome(sdi.Norma);
                                if (documentoInspecaoListValueList.Count > 0)
                                {
                                    // Only CIPP items join descriptions here. Every other type,
                                    // CIV or otherwise, goes to the else branch.
                                    if (item.TipoServico.Equals(TipoServicoGarrariaEnum.CIPP.ToString()))
                                    {
                                        if (String.IsNullOrEmpty(_osServicoCIPP))
                                        {
                                            _osServicoCIPP = documentoInspecaoListValueList[0].Descricao;
                                        }
                                        else
                                        {
                                            // Further descriptions are added on new lines. Norms
                                            // found as D1 then D2 give "D1", a line break, then
                                            // "D2".
                                            _osServicoCIPP = _osServicoCIPP + Environment.NewLine +
                                                               documentoInspecaoListValueList[0].Descricao;
                                        }

                                        // Appends a line break, the description, " - " and the raw
                                        // procedures for every matching norm. Two norms D1 and D2
                                        // with procedures "P1" give a line break, "D1 - P1",
                                        // another line break, "D2 - P1".
                                        _osServicoCIPPProcedimento += string.Format("{0} - {1}",
                                                                                    (Environment.NewLine +
                                                                                     documentoInspecaoListValueList[0].
                                                                                         Descricao),
                                                                                    servico.Procedimentos);

                                        // Overwritten on each match, so these hold the procedures
                                        // and instructions of the last CIPP service that had a
                                        // matching document.
                                        _osCIPPProcedimentos = servico.Procedimentos;
                                        _osCIPPInstrucoesTrabalho =  servico.InstrucoesTrabalho;
                                        // Copied only here, so it reflects the last CIPP item that
                                        // reached a matching document.
                                        _emitiuSegundaViaCIPP = item.EmitiuSegundaVia;
                                    }
                                    else
                                    {
                                        // Replaced, not joined: the last matching norm of the last
                                        // such item wins, and the procedure line is rebuilt from
                                        // it.
                                        _osServicoCIV = documentoInspecaoListValueList[0].Descricao;
                                        _osServicoCIVProcedimento = string.Format("{0} - {1}", _osServicoCIV,
                                                                                  servico.Procedimentos);
                                        _osCIVProcedimentos = servico.Procedimentos;
                                        _osCIVInstrucoesTrabalho =  servico.InstrucoesTrabalho;
                                        _emitiuSegundaViaCIV = item.EmitiuSegundaVia;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Service lookup failed: the item's name is added on its own line.
                        if (String.IsNullOrEmpty(_osServicoOutros))
                        {
                            _osServicoOutros = item.NomeServico;
                        }
                        else
                        {
                            _osServicoOutros = _osServicoOutros + Environment.NewLine + item.NomeServico;
                        }
                    }
                }

                // Drops the final ", " left by the loop. For example, "PA, PB, " becomes "PA, PB".
                if (!String.IsNullOrEmpty(_osProcedimentosServico))
                {
                    _osProcedimentosServico = _osProcedimentosServico.Remove(_osProcedimentosServico.Length - 2);
                }

                // Same trailing-separator removal for the work instructions.
                if (!String.IsNullOrEmpty(_osInstrucoesTrabalhoServico))
                {
                    _osInstrucoesTrabalhoServico = _osInstrucoesTrabalhoServico.Remove(_osInstrucoesTrabalhoServico.Length - 2);
                }

                // The totals are read from the list's own Totalizador, so this class applies no
                // discount or value logic of its own.
                _totalRegistros = _osItemList.Count;
                _valorTotal = _osItemList.Totalizador.ValorTotal;
                _valorTotalLiquido = _osItemList.Totalizador.ValorLiquido;
                _valorTotalDesconto = _osItemList.Totalizador.ValorDesconto;

                // Trim first drops the trailing space, then Remove drops the last character, the
                // comma. For example, "CIPP, CIV, " becomes "CIPP, CIV," and then "CIPP, CIV".
                if (!String.IsNullOrEmpty(_osItemTipoServico))
                {
                    _osItemTipoServico = _osItemTipoServico.Trim();
                    _osItemTipoServico = _osItemTipoServico.Remove(_osItemTipoServico.Length - 1);
                }

                if (!String.IsNullOrEmpty(_osItemNomeServico))
                {
                    _osItemNomeServico = _osItemNomeServico.Trim();
                    _osItemNomeServico = _osItemNomeServico.Remove(_osItemNomeServico.Length - 1);
                }


               // The order's NotaFiscal row is preferred. A null result or an empty list sends
               // control to the Nfse branch.
               NotaFiscalViewListInfo notaFiscalList = NotaFiscalViewListInfo.GetById(osInfo.SIVPP_NotasFiscaisId);
                if (notaFiscalList != null && notaFiscalList.Count > 0)
                {
                    NotaFiscalViewChildInfo notaFiscalInfo = notaFiscalList[0];

                    _osNotaFiscalCondicoesPagamento = notaFiscalInfo.CondicoesPagamento;
                    // The contractor name comes from the invoice's own contractor id through
                    // RecuperarNomeContratante, not from the contractor contact loaded further
                    // below.
                    _osNotaFiscalContratanteNome = RecuperarNomeContratante(notaFiscalInfo.Principal_ContatosContratanteId);
                    _osNotaFiscalCpfCnpj = notaFiscalInfo.CpfCnpj;
                    _osNotaFiscalDataEmissao = notaFiscalInfo.DataEmissao;
                    _osNotaFiscalDataEmissaoString = notaFiscalInfo.DataEmissaoString;
                    _osNotaFiscalDataVencimento = notaFiscalInfo.DataVencimento;
                    _osNotaFiscalDataVencimentoString = notaFiscalInfo.DataVencimentoString;
                    _osNotaFiscalImprimirDadosBancario = notaFiscalInfo.ImprimirDadosBancario;
                    _osNotaFiscalISSRetido = notaFiscalInfo.ISSRetido;
                    _osNotaFiscalMotivoCancelamento = notaFiscalInfo.MotivoCancelamento;
                    _osNotaFiscalNomeRazaoSocial = notaFiscalInfo.NomeRazaoSocial;
                    _osNotaFiscalNotaFiscalCancelada = notaFiscalInfo.NotaFiscalCancelada;
                    _osNotaFiscalNotaFiscalImpressa = notaFiscalInfo.NotaFiscalImpressa;
                    _osNotaFiscalNumero = notaFiscalInfo.Numero;
                    _osNotaFiscalNumeroOs = notaFiscalInfo.NumeroOs;
                    _osNotaFiscalNumeroOsRelacionadas = notaFiscalInfo.NumeroOsRelacionadas;
                    _osNotaFiscalRetencaoCOFINS = notaFiscalInfo.RetencaoCOFINS;
                    _osNotaFiscalRetencaoConforme459 = notaFiscalInfo.RetencaoConforme459;
                    _osNotaFiscalRetencaoCS = notaFiscalInfo.RetencaoCS;
                    _osNotaFiscalRetencaoIR = notaFiscalInfo.RetencaoIR;
                    _osNotaFiscalRetencaoPIS = notaFiscalInfo.RetencaoPIS;
                    _osNotaFiscalSerie = notaFiscalInfo.Serie;
                    _osNotaFiscalValorISS = notaFiscalInfo.ValorISS;
                    _osNotaFiscalValorServicos = notaFiscalInfo.ValorServicos;
                    _osNotaFiscalValorTotal = notaFiscalInfo.ValorTotal;
                }
                else
                {
                    // Looks for financial entries for this order number and company in the SIVPP
                    // system. Only the first entry is checked for a linked Nfse.
                    List<Lancamento> lanList;
                    Lancamento.TryGetByOsEmpresaSistema(osInfo.Numero, osInfo.Principal_EmpresasId,
                                                        LancamentoSistemasEnum.SIVPP, true, out lanList);

                    Guid nfseId = Guid.Empty;
                    LancamentoNfseViewListInfo lanNfse;
                    // The && chain stops early: the Nfse link is queried only when an entry
                    // exists, and its result is used only when the call succeeds and returns a
                    // non-null, non-empty list.
                    if (lanList.Count > 0 && LancamentoNfseViewListInfo.GetByLancamentoIdComNfAtiva(lanList[0].Id, true, out lanNfse).Sucesso && lanNfse != null && lanNfse.Count > 0)
                    {
                        nfseId = lanNfse[0].NfseId;
                    }

                    // When the financial entry gives no Nfse, the id stored on the order itself is
                    // tried.
                    if (nfseId == Guid.Empty)
                    {
                        nfseId = osInfo.Nfse_NfseId;
                    }

                    Nfse nfse;
                    // If TryGet does not succeed, no invoice field is touched and all of them keep
                    // their defaults.
                    if (Nfse.TryGet(nfseId, out nfse).Sucesso)
                    {
                        // Fields the Nfse does not carry are set explicitly to empty or false.
                        _osNotaFiscalCondicoesPagamento = string.Empty;
                        _osNotaFiscalContratanteNome = nfse.TomadorRazaoSocial;
                        _osNotaFiscalCpfCnpj = nfse.TomadorCpfCnpjFormatado;
                        // Uses the later of the Nfse and Rps emission dates. An Nfse emitted after
                        // its Rps gives the Nfse date; equal dates give the Rps date, because the
                        // test is strictly greater.
                        _osNotaFiscalDataEmissao = nfse.NfseDataEmissao > nfse.RpsDataEmissao ? nfse.NfseDataEmissao : nfse.RpsDataEmissao;
                        // The text uses the same comparison, so it describes the date picked on
                        // the line above.
                        _osNotaFiscalDataEmissaoString = nfse.NfseDataEmissao > nfse.RpsDataEmissao ? nfse.NfseDataEmissaoString : nfse.RpsDataEmissaoString;
                        _osNotaFiscalDataVencimento = nfse.DataVencimento;
                        _osNotaFiscalDataVencimentoString = nfse.DataVencimentoString;
                        _osNotaFiscalImprimirDadosBancario = false;
                        _osNotaFiscalISSRetido = nfse.IssRetido;
                        _osNotaFiscalMotivoCancelamento = string.Empty;
                        _osNotaFiscalNomeRazaoSocial = nfse.TomadorRazaoSocial;
                        // Counts as cancelled when the status is either CancelamentoConfirmado or
                        // NFSeCancelada.
                        _osNotaFiscalNotaFiscalCancelada = nfse.StatusRegistro == NfseStatusRegistro.CancelamentoConfirmado || nfse.StatusRegistro == NfseStatusRegistro.NFSeCancelada;
                        _osNotaFiscalNotaFiscalImpressa = false;
                        // ObtemNumeroNFSe repeats the entry and Nfse lookup to choose between the
                        // Nfse number, the Rps number and the order's own number. A result of
                        // "00123" parses to 123; non-numeric text such as "ABC" leaves 0.
                        int numeroNfse = 0;
                        int.TryParse(ObtemNumeroNFSe(osInfo), out numeroNfse);
                        _osNotaFiscalNumero = numeroNfse;
                        // In this branch the invoice's order number is simply this order's number,
                        // and there are no related orders.
                        _osNotaFiscalNumeroOs = osInfo.Numero;
                        _osNotaFiscalNumeroOsRelacionadas = string.Empty;
                        _osNotaFiscalRetencaoCOFINS = nfse.ValorCofins;
                        _osNotaFiscalRetencaoCS = nfse.ValorCsll;
                        _osNotaFiscalRetencaoIR = nfse.ValorIr;
                        _osNotaFiscalRetencaoPIS = nfse.ValorPis;
                        _osNotaFiscalSerie = nfse.RpsSerie;
                        _osNotaFiscalValorISS = nfse.ValorIss;
                        _osNotaFiscalValorServicos = nfse.ValorServicos;
                        // The total is the Nfse's net value, while ValorServicos holds the gross
                        // service value.
                        _osNotaFiscalValorTotal = nfse.ValorLiquidoNfse;
                    }
                }
                // The owner is loaded only when the order carries a non-empty owner id. A missing
                // row leaves every owner field at its default.
                ContatoDadoFiscalViewChildInfo iContatoProprietario = null;
                if (osInfo != null && osInfo.Principal_ContatosProprietarioId != Guid.Empty)
                {
                    ContatoDadoFiscalViewListInfo iContatoProprietarioList =
                        ContatoDadoFiscalViewListInfo.GetById(osInfo.Principal_ContatosProprietarioId);

                    if (iContatoProprietarioList.Count > 0)
                    {
                        iContatoProprietario = iContatoProprietarioList[0];

                        _osProprietarioAtivo = iContatoProprietario.Ativo;
                        // The flag is kept both as a bool and as "Sim" or "Não" text.
                        _osProprietarioAtivoString = iContatoProprietario.Ativo ? "Sim" : "Não";
                        _osProprietarioBairro = iContatoProprietario.Bairro;
                        _osProprietarioCargoContato = iContatoProprietario.CargoContato;
                        _osProprietarioCEP = iContatoProprietario.CEP;
                        // The Formatado fields receive the raw CEP and CPF_CNPJ values, unchanged.
                        _osProprietarioCEPFormatado = iContatoProprietario.CEP;
                        _osProprietarioComplemento = iContatoProprietario.Complemento;
                        _osProprietarioContatoNome = iContatoProprietario.ContatoNome;
                        _osProprietarioCpfCnpj = iContatoProprietario.CPF_CNPJ;
                        _osProprietarioCpfCnpjFormatado = iContatoProprietario.CPF_CNPJ;
                        _osProprietarioDocumentoNumero = iContatoProprietario.DocumentoNumero;
                        _osProprietarioDocumentoTipo = iContatoProprietario.DocumentoTipo;
                        _osProprietarioEmail = iContatoProprietario.Email;
                        _osProprietarioInscricaoEstadual = iContatoProprietario.InscricaoEstadual;
                        _osProprietarioInscricaoMunicipal = iContatoProprietario.InscricaoMunicipal;
                        _osProprietarioLeasing = iContatoProprietario.Leasing;
                        _osProprietarioLogradouro = iContatoProprietario.Logradouro;
                        _osProprietarioMatrizFilial = iContatoProprietario.MatrizFilial;
                        _osProprietarioMunicipio = iContatoProprietario.Municipio;
                        _osProprietarioMunicipioCodigo = iContatoProprietario.MunicipioCodigoIBGE;
                        _osProprietarioNomeFantasia = iContatoProprietario.NomeFantasia;
                        _osProprietarioNomeRazaoSocial = iContatoProprietario.Nome_RazaoSocial;
                        _osProprietarioNomeReferencia = iContatoProprietario.NomeReferencia;
                        _osProprietarioNumero = iContatoProprietario.Numero;
                        _osProprietarioObservacoes = iContatoProprietario.Observacoes;
                        _osProprietarioRadio = iContatoProprietario.Radio;
                        _osProprietarioSite = iContatoProprietario.Site;
                        _osProprietarioSituacao = iContatoProprietario.Situacao;
                        _osProprietarioTelefone1 = iContatoProprietario.Telefone1;
                        // String concatenation of DDD and number, so "11" and "33334444" give
                        // "1133334444". A null part adds nothing.
                        _osProprietarioTelefone1Completo = iContatoProprietario.Telefone1DDD + iContatoProprietario.Telefone1;
                        _osProprietarioTelefone1DDD = iContatoProprietario.Telefone1DDD;
                        _osProprietarioTelefone2 = iContatoProprietario.Telefone2;
                        _osProprietarioTelefone2Completo = iContatoProprietario.Telefone2DDD + iContatoProprietario.Telefone2;
                        _osProprietarioTelefone2DDD = iContatoProprietario.Telefone2DDD;
                        _osProprietarioTelefone3 = iContatoProprietario.Telefone3;
                        _osProprietarioTelefone3Completo = iContatoProprietario.Telefone3DDD + iContatoProprietario.Telefone3;
                        _osProprietarioTelefone3DDD = iContatoProprietario.Telefone3DDD;
                        _osProprietarioUF = iContatoProprietario.UF;
                        _osProprietarioCpfCnpjRazaoSocial = iContatoProprietario.CpfCnpjNomeRazaoSocial;
                    }
                }

                // The contractor block copies the same fields as the owner block, plus the billing
                // address, billing phones and retention flags.
                ContatoDadoFiscalViewChildInfo iContatoContratante = null;
                if (osInfo != null && osInfo.Principal_ContatosContratanteId != Guid.Empty)
                {
                    ContatoDadoFiscalViewListInfo iContatoContratanteList =
                        ContatoDadoFiscalViewListInfo.GetById(osInfo.Principal_ContatosContratanteId);

                    if (iContatoContratanteList.Count > 0)
                    {
                        iContatoContratante = iContatoContratanteList[0];

                        _osContratanteAtivo = iContatoContratante.Ativo;
                        _osContratanteAtivoString = iContatoContratante.Ativo ? "Sim" : "Não";
                        _osContratanteBairro = iContatoContratante.Bairro;
                        _osContratanteBairroCobranca = iContatoContratante.BairroCobranca;
                        _osContratanteCargoContato = iContatoContratante.CargoContato;
                        _osContratanteCargoContatoCobranca = iContatoContratante.CargoContatoCobranca;
                        _osContratanteCEP = iContatoContratante.CEP;
                        _osContratanteCEPFormatado = iContatoContratante.CEP;
                        _osContratanteCEPCobranca = iContatoContratante.CEPCobranca;
                        _osContratanteCEPCobrancaFormatado = iContatoContratante.CEPCobranca;
                        _osContratanteComplemento = iContatoContratante.Complemento;
                        _osContratanteComplementoCobranca = iContatoContratante.ComplementoCobranca;
                        _osContratanteContatoCobranca = iContatoContratante.ContatoCobranca;
                        _osContratanteContatoNome = iContatoContratante.ContatoNome;
                        _osContratanteCpfCnpj = iContatoContratante.CPF_CNPJ;
                        _osContratanteCpfCnpjFormatado = iContatoContratante.CPF_CNPJ;
                        _osContratanteCpfCnpjRazaoSocial = iContatoContratante.CpfCnpjNomeRazaoSocial;
                        _osContratanteDocumentoNumero = iContatoContratante.DocumentoNumero;
                        _osContratanteDocumentoTipo = iContatoContratante.DocumentoTipo;
                        _osContratanteEmail = iContatoContratante.Email;
                        _osContratanteEmailCobranca = iContatoContratante.EmailCobranca;
                        _osContratanteInscricaoEstadual = iContatoContratante.InscricaoEstadual;
                        _osContratanteInscricaoMunicipal = iContatoContratante.InscricaoMunicipal;
                        _osContratanteLeasing = iContatoContratante.Leasing;
                        _osContratanteLogradouro = iContatoContratante.Logradouro;
                        _osContratanteLogradouroCobranca = iContatoContratante.LogradouroCobranca;
                        _osContratanteMatrizFilial = iContatoContratante.MatrizFilial;
                        _osContratanteMunicipio = iContatoContratante.Municipio;
                        _osContratanteMunicipioCobranca = iContatoContratante.MunicipioCobranca;
                        _osContratanteMunicipioCodigo = iContatoContratante.MunicipioCodigoIBGE;
                        _osContratanteNomeFantasia = iContatoContratante.NomeFantasia;
                        _osContratanteNomeRazaoSocial = iContatoContratante.Nome_RazaoSocial;
                        _osContratanteNomeReferencia = iContatoContratante.NomeReferencia;
                        _osContratanteNumero = iContatoContratante.Numero;
                        _osContratanteNumeroCobranca = iContatoContratante.NumeroCobranca;
                        _osContratanteObservacoes = iContatoContratante.Observacoes;
                        _osContratanteRadio = iContatoContratante.Radio;
                        _osContratanteRadioCobranca = iContatoContratante.RadioCobranca;
                        _osContratanteRetemIR = iContatoContratante.RetemIR;
                        _osContratanteRetemISS = iContatoContratante.RetemISS;
                        _osContratanteRetemPCC = iContatoContratante.RetemPCC;
                        _osContratanteSite = iContatoContratante.Site;
                        _osContratanteSituacao = iContatoContratante.Situacao;
                        _osContratanteTelefone1 = iContatoContratante.Telefone1;
                        _osContratanteTelefone1Cobranca = iContatoContratante.Telefone1Cobranca;
                        _osContratanteTelefone1Completo = iContatoContratante.Telefone1DDD + iContatoContratante.Telefone1;
                        _osContratanteTelefone1DDD = iContatoContratante.Telefone1DDD;
                        _osContratanteTelefone1DDDCobranca = iContatoContratante.Telefone1CobrancaDDD;
                        _osContratanteTelefone2 = iContatoContratante.Telefone2;
                        _osContratanteTelefone2Cobranca = iContatoContratante.Telefone2Cobranca;
                        _osContratanteTelefone2Completo = iContatoContratante.Telefone2DDD + iContatoContratante.Telefone2;
                        _osContratanteTelefone2DDD = iContatoContratante.Telefone2DDD;
                        _osContratanteTelefone2DDDCobranca = iContatoContratante.Telefone2CobrancaDDD;
                        _osContratanteTelefone3 = iContatoContratante.Telefone3;
                        _osContratanteTelefone3Cobranca = iContatoContratante.Telefone3Cobranca;
                        _osContratanteTelefone3Completo = iContatoContratante.Telefone3DDD + iContatoContratante.Telefone3;
                        _osContratanteTelefone3DDD = iContatoContratante.Telefone3DDD;
                        _osContratanteTelefone3DDDCobranca = iContatoContratante.Telefone3CobrancaDDD;
                        // Billing phones are joined the same way, DDD first with no separator,
                        // from the ...CobrancaDDD and ...Cobranca properties.
                        _osContratanteTelefoneCobranca1Completo = iContatoContratante.Telefone1CobrancaDDD + iContatoContratante.Telefone1Cobranca;
                        _osContratanteTelefoneCobranca2Completo = iContatoContratante.Telefone2CobrancaDDD + iContatoContratante.Telefone2Cobranca;
                        _osContratanteTelefoneCobranca3Completo = iContatoContratante.Telefone3CobrancaDDD + iContatoContratante.Telefone3Cobranca;
                        _osContratanteUF = iContatoContratante.UF;
                        _osContratanteUFCobranca = iContatoContratante.UFCobranca;
                    }
                }

                // The driver row stays in this local variable after the block. The RNC rebuild
                // path reads its Nome_RazaoSocial as the inspection representative.
                ContatoDadoFiscalViewChildInfo iContatoCondutor = null;
                if (osInfo != null && osInfo.Principal_ContatosCondutorId != Guid.Empty)
                {
                    ContatoDadoFiscalViewListInfo iContatoCondutorList =
                        ContatoDadoFiscalViewListInfo.GetById(osInfo.Principal_ContatosCondutorId);

                    if (iContatoCondutorList.Count > 0)
                    {
                        iContatoCondutor = iContatoCondutorList[0];

                        _osCondutorAtivo = iContatoCondutor.Ativo;
                        _osCondutorAtivoString = iContatoCondutor.Ativo ? "Sim" : "Não";
                        _osCondutorBairro = iContatoCondutor.Bairro;
                        _osCondutorCargoContato = iContatoCondutor.CargoContato;
                        _osCondutorCEP = iContatoCondutor.CEP;
                        _osCondutorCEPFormatado = iContatoCondutor.CEP;
                        _osCondutorComplemento = iContatoCondutor.Complemento;
                        _osCondutorContatoNome = iContatoCondutor.ContatoNome;
                        _osCondutorCpfCnpj = iContatoCondutor.CPF_CNPJ;
                        _osCondutorCpfCnpjFormatado = iContatoCondutor.CPF_CNPJ;
                        _osCondutorCpfCnpjRazaoSocial = iContatoCondutor.CpfCnpjNomeRazaoSocial;
                        _osCondutorDocumentoNumero = iContatoCondutor.DocumentoNumero;
                        _osCondutorDocumentoTipo = iContatoCondutor.DocumentoTipo;
                        _osCondutorEmail = iContatoCondutor.Email;
                        _osCondutorInscricaoEstadual = iContatoCondutor.InscricaoEstadual;
                        _osCondutorInscricaoMunicipal = iContatoCondutor.InscricaoMunicipal;
                        _osCondutorLeasing = iContatoCondutor.Leasing;
                        _osCondutorLogradouro = iContatoCondutor.Logradouro;
                        _osCondutorMatrizFilial = iContatoCondutor.MatrizFilial;
                        _osCondutorMunicipio = iContatoCondutor.Municipio;
                        _osCondutorMunicipioCodigo = iContatoCondutor.MunicipioCodigoIBGE;
                        _osCondutorNomeFantasia = iContatoCondutor.NomeFantasia;
                        _osCondutorNomeRazaoSocial = iContatoCondutor.Nome_RazaoSocial;
                        _osCondutorNomeReferencia = iContatoCondutor.NomeReferencia;
                        _osCondutorNumero = iContatoCondutor.Numero;
                        _osCondutorObservacoes = iContatoCondutor.Observacoes;
                        _osCondutorRadio = iContatoCondutor.Radio;
                        _osCondutorSite = iContatoCondutor.Site;
                        _osCondutorSituacao = iContatoCondutor.Situacao;
                        _osCondutorTelefone1 = iContatoCondutor.Telefone1;
                        _osCondutorTelefone1Completo = iContatoCondutor.Telefone1DDD + iContatoCondutor.Telefone1;
                        _osCondutorTelefone1DDD = iContatoCondutor.Telefone1DDD;
                        _osCondutorTelefone2 = iContatoCondutor.Telefone2;
                        _osCondutorTelefone2Completo = iContatoCondutor.Telefone2DDD + iContatoCondutor.Telefone2;
                        _osCondutorTelefone2DDD = iContatoCondutor.Telefone2DDD;
                        _osCondutorTelefone3 = iContatoCondutor.Telefone3;
                        _osCondutorTelefone3Completo = iContatoCondutor.Telefone3DDD + iContatoCondutor.Telefone3;
                        _osCondutorTelefone3DDD = iContatoCondutor.Telefone3DDD;
                        _osCondutorUF = iContatoCondutor.UF;
                    }
                }

                // The referral is loaded only when the order carries a non-empty
                // SIVPP_IndicacoesId.
                IndicacaoViewChildInfo indicacaoInfo = null;
                if (osInfo != null && osInfo.SIVPP_IndicacoesId != Guid.Empty)
                {
                    IndicacaoViewListInfo indicacaoList =
                        IndicacaoViewListInfo.GetById(osInfo.SIVPP_IndicacoesId);

                    if (indicacaoList.Count > 0)
                    {
                        indicacaoInfo = indicacaoList[0];

                        _osIndicacaoBairro = indicacaoInfo.Bairro;
                        _osIndicacaoCep = indicacaoInfo.Cep;
                        _osIndicacaoCepString = indicacaoInfo.CepString;
                        _osIndicacaoComissaoPorc = indicacaoInfo.ComissaoPorc;
                        _osIndicacaoComissaoValor = indicacaoInfo.ComissaoValor;
                        _osIndicacaoComplemento = indicacaoInfo.Complemento;
                        _osIndicacaoCPFCNPJ = indicacaoInfo.CPF_CNPJ;
                        _osIndicacaoCPFCNPJFormatado = indicacaoInfo.CPF_CNPJFormatado;
                        _osIndicacaoEmail = indicacaoInfo.Email;
                        _osIndicacaoLogradouro = indicacaoInfo.Logradouro;
                        _osIndicacaoMunicipio = indicacaoInfo.Municipio;
                        _osIndicacaoNome_RazaoSocial = indicacaoInfo.Nome_RazaoSocial;
                        _osIndicacaoNumero = indicacaoInfo.Numero;
                        _osIndicacaoObservacao = indicacaoInfo.Observacao;
                        _osIndicacaoPagamentoFatura = indicacaoInfo.PagamentoFatura;
                        _osIndicacaoPagamentoFaturaString = indicacaoInfo.PagamentoFaturaString;
                        _osIndicacaoSituacao = indicacaoInfo.SituacaoString;
                        _osIndicacaoTelefone1 = indicacaoInfo.Telefone1;
                        _osIndicacaoTelefone1Completo = indicacaoInfo.TipoTelefone1Completo;
                        _osIndicacaoTelefone1DDD = indicacaoInfo.Telefone1DDD;
                        _osIndicacaoTelefone2 = indicacaoInfo.Telefone2;
                        _osIndicacaoTelefone2Completo = indicacaoInfo.TipoTelefone2Completo;
                        _osIndicacaoTelefone2DDD = indicacaoInfo.Telefone2DDD;
                        _osIndicacaoTelefone3 = indicacaoInfo.Telefone3;
                        _osIndicacaoTelefone3DDD = indicacaoInfo.Telefone3DDD;
                        _osIndicacaoTelefone3Completo = indicacaoInfo.TipoTelefone3Completo;
                        _osIndicacaoTiposIndicacao = indicacaoInfo.TipoIndicacao;
                        _osIndicacaoUF = indicacaoInfo.UF;
                    }
                }

                // The vehicle is looked up by order id, not by the plate stored on the order. Only
                // the first row is used.
                VeiculoViewChildInfo veiculoInfo = null;
                if (osInfo != null && osInfo.Id != Guid.Empty)
                {
                    VeiculoViewListInfo veiculoList =
                        VeiculoViewListInfo.GetByOrdemServicoId(osInfo.Id);

                    if (veiculoList.Count > 0)
                    {
                        veiculoInfo = veiculoList[0];

                        _osVeiculoAnoFabricacao = veiculoInfo.AnoFabricacao;
                        _osVeiculoAnoModelo = veiculoInfo.AnoModelo;
                        // Fabrication year, a slash, then model year.
                        _osVeiculoAnoModeloEFabricacao = string.Format("{0}/{1}", veiculoInfo.AnoFabricacao, veiculoInfo.AnoModelo);
                        _osVeiculoCapacidadeCarga = veiculoInfo.CapacidadeCarga;
                        _osVeiculoCapacidadePassageiro = veiculoInfo.CapacidadePassageiro;
                        _osVeiculoCarrocaria = veiculoInfo.CarrocariaDescricao;
                        // A remarked chassis gets the "REM" suffix, so OsVeiculoChassi can differ
                        // from the plain chassis in OsChassi.
                        if(!veiculoInfo.ChassiRemarcado)
                            _osVeiculoChassi = veiculoInfo.Chassi;
                        else
                        {
                            _osVeiculoChassi = string.Format("{0}{1}", veiculoInfo.Chassi, "REM");
                        }
                        
                        _osVeiculoChassiTipoRemarcacao = veiculoInfo.ChassiTipoRemarcacao;
                        _osVeiculoCilindradas = veiculoInfo.Cilindradas;
                        _osVeiculoCmt = veiculoInfo.Cmt;
                        _osVeiculoCombustivel = veiculoInfo.CombustivelDescricao;
                        _osVeiculoCor = veiculoInfo.CorDescricao;
                        _osVeiculoCpfCnpj = veiculoInfo.CpfCnpj;
                        _osVeiculoCronotacografo = veiculoInfo.Cronotacografo;
                        _osVeiculoEspecieTipoCarrocariaVeiculo = veiculoInfo.EspecieTipoCarricaria;
                        _osVeiculoTipoEspecie = veiculoInfo.EspecieTipoVeiculo;
                        _osVeiculoMarcaModeloVersao = veiculoInfo.MarcaModeloVersao;
                        _osVeiculoMunicipio = veiculoInfo.Municipio;
                        // Both this field and _osVeiculoProprietario take NomeRazaoSocial.
                        _osVeiculoNomeIdentificacaoRapida = veiculoInfo.NomeRazaoSocial;
                        _osVeiculoNotaFiscalVeiculoNumero = veiculoInfo.NotaFiscalVeiculoNumero;
                        _osVeiculoNumeroEixos = veiculoInfo.NumeroEixos;
                        _osVeiculoNumeroEixosAuxiliar = veiculoInfo.NumeroEixosAuxiliar;
                        _osVeiculoOsNumero = osInfo.Numero;
                        _osVeiculoPbt = veiculoInfo.Pbt;
                        // The mask is stripped only for the test; the stored plate keeps the
                        // original masked text. A plate with nothing left after unmasking is
                        // replaced by the literal.
                        if(!string.IsNullOrEmpty(Otimiza.MaskedString.RemoveMask(veiculoInfo.Placa)))
                            _osVeiculoPlaca = veiculoInfo.Placa;
                        else
                            _osVeiculoPlaca = "AGD-PLACA";
                        _osVeiculoPotencia = veiculoInfo.Potencia;
                        _osVeiculoProprietario = veiculoInfo.NomeRazaoSocial;
                        _osVeiculoRenavam = veiculoInfo.Renavam;
                        _osVeiculoTara = veiculoInfo.Tara;
                        _osVeiculoTipoMontagem = veiculoInfo.TipoMontagem;
                        _osVeiculoUF = veiculoInfo.UF;
                    }
                }

                // The equipment row stays in this local variable. The CIPP block reads its
                // NumeroEquipamento, and the RNC rebuild path reads its thickness, plate and flag
                // values.
                EquipamentoViewChildInfo equipamentoInfo = null;
                if (osInfo != null && osInfo.Id != Guid.Empty)
                {
                    EquipamentoViewListInfo equipamentoList =
                        EquipamentoViewListInfo.GetByOrdemServicoId(osInfo.Id);

                    if (equipamentoList.Count > 0)
                    {
                        equipamentoInfo = equipamentoList[0];

                        // The year is stored as text through ToString().
                        _osEquipamentoAno = equipamentoInfo.Ano.ToString();
                        _osEquipamentoAplicadorRevestimento = equipamentoInfo.AplicadorRevestimento;
                        // The numeric thickness is concatenated with " mm", so 4 becomes "4 mm",
                        // and 0 becomes "0 mm" rather than being left out.
                        _osEquipamentoCalotas = equipamentoInfo.Calotas + " mm";
                        _osEquipamentoChassi = equipamentoInfo.Chassi;
                        _osEquipamentoChassiRemarcado = equipamentoInfo.ChassiRemarcado;
                        _osEquipamentoChassiTipoRemarcacao = equipamentoInfo.ChassiTipoRemarcacao;
                        _osEquipamentoCodigoNiev = equipamentoInfo.CodigoNiev;
                        _osEquipamentoCostados = equipamentoInfo.Costados + " mm";
                        _osEquipamentoCronotacografo = equipamentoInfo.Cronotacografo;
                        _osEquipamentoDataConstrucao = equipamentoInfo.DataConstrucao;
                        // The "MMM/yy" pattern uses the current culture's abbreviated month name
                        // and a two-digit year.
                        _osEquipamentoDataConstrucaoString = equipamentoInfo.DataConstrucao.ToString("MMM/yy");
                        // An empty inspection text is shown as "NA".
                        if (String.IsNullOrEmpty(equipamentoInfo.EquipamentoInspecao))
                            _osEquipamentoInspecoes = "NA";
                        else
                            _osEquipamentoInspecoes = equipamentoInfo.EquipamentoInspecao;
                        // The non-applicable flag takes priority over the stored thickness text.
                        if (equipamentoInfo.EspessuraMinimaNaoAplicavel)
                            _osEquipamentoEspessuraMinima = "NA";
                        else
                            _osEquipamentoEspessuraMinima = equipamentoInfo.EspessuraMinimaString;
                        _osEquipamentoFabricante = equipamentoInfo.Fabricante;
                        _osEquipamentoLocalizarMedidasEspessura = equipamentoInfo.LocalizarMedidasEspessura;
                        // The sentence is set only when the flag is true; otherwise the string
                        // stays empty.
                        if (equipamentoInfo.LocalizarMedidasEspessura)
                            _osEquipamentoLocalizarMedidasEspessuraString = "As localizações das espessuras mínimas estão descritas na grade do relatório de inspeção";
                        _osEquipamentoMes = equipamentoInfo.Mes;
                        _osEquipamentoNumeroEquipamento = equipamentoInfo.NumeroEquipamento;
                        // Assigned first, then replaced by "NA" when empty.
                        if (String.IsNullOrEmpty(equipamentoInfo.NumeroEquipamento))
                            _osEquipamentoNumeroEquipamento = "NA";
                        _osEquipamentoOsNumero = equipamentoInfo.NumeroOs;
                        _osEquipamentoPlaca = equipamentoInfo.Placa;
                        _osEquipamentoQtdInspecao = equipamentoInfo.QtdInspecao;
                        _osEquipamentoQuebraOndas = equipamentoInfo.QuebraOndas + " mm";
                        _osEquipamentoRenavam = equipamentoInfo.Renavam;
                        _osEquipamentoTipoEquipamento = equipamentoInfo.TipoEquipamento;
                        _osEquipamentoVerificaCarro0 = equipamentoInfo.VerificaCarro0;
                    }
                }

                // The CIPP is looked up by order id, and only the first row is used. Its presence
                // decides whether the RNC block below runs at all.
                CIPPViewChildInfo cippInfo = null;
                if (osInfo != null && osInfo.Id != Guid.Empty)
                {
                    CIPPViewListInfo cippList =
                       CIPPViewListInfo.GetByOrdemServicoId(osInfo.Id);

                    if (cippList.Count > 0)
                    {
                        cippInfo = cippList[0];

                        _osCippCertificadoDescontaminacaoDataEmissao = cippInfo.CertificadoDescontaminacaoDataEmissao;
                        _osCippCertificadoDescontaminacaoDataEmissaoString = cippInfo.CertificadoDescontaminacaoDataEmissaoString;
                        _osCippCertificadoDescontaminacaoNumero = cippInfo.CertificadoDescontaminacaoNumero;
                        _osCippDataInspecao = cippInfo.DataInspecao;
                        _osCippDataInspecaoString = cippInfo.DataInspecaoString;
                        _osCippDataProximaInspecao = cippInfo.DataProximaInspecao;
                        _osCippDataProximaInspecaoString = cippInfo.DataProximaInspecaoString;
                        _osCippDataVencimento = cippInfo.DataVencimento;
                        _osCippDataVencimentoString = cippInfo.DataVencimentoString;
                        _osCippDescontaminadorNome = cippInfo.DescontaminadorNome;
                        // Decided by the equipment row's number, not by the CIPP row's own
                        // EquipamentoNumero, which is copied only when the equipment number is
                        // present.
                        if (String.IsNullOrEmpty(equipamentoInfo.NumeroEquipamento))
                            _osCippEquipamentoNumero = "NA";
                        else
                            _osCippEquipamentoNumero = cippInfo.EquipamentoNumero;
                        _osCippFrotaNumero = cippInfo.FrotaNumero;
                        _osCippGrupos = cippInfo.Grupos;
                        _osCippInspetorNome = cippInfo.InspetorNome;
                        _osCippInspetorCPF = cippInfo.InspetorCPF;
                        _osCippInspetorCPFFormatado = cippInfo.InspetorCPFFormatado;
                        _osCippInspetorCrea = cippInfo.InspetorCrea;
                        _osCippInspetorCarimbo = cippInfo.InspetorCarimbo;
                        _osCippInspetorEmail = cippInfo.InspetorEmail;
                        _osCippMotivoTrocaValidade = cippInfo.MotivoTrocaValidade;
                        _osCippNormas = cippInfo.Normas;
                        _osCippNumeroCIPP = cippInfo.NumeroCIPP;
                        _osCippNumeroCIPPAnterior = cippInfo.NumeroCIPPAnterior;
                        _osCippNumeroCIV = cippInfo.NumeroCIV;
                        _osCippNumeroFilme = cippInfo.NumeroFilme;
                        _osCippNumeroLacre = cippInfo.NumeroLacre;
                        _osCippNumeroRNC = cippInfo.NumeroRNC;
                        _osCippObservacao = cippInfo.Observacao;
                        _osCippPoses = cippInfo.Poses;
                        _osCippProprietario = cippInfo.Proprietario;
                        _osCippResponsavelInspecaoEmail = cippInfo.ResponsavelInspecaoEmail;
                        _osCippResponsavelTecnicoCPF = cippInfo.ResponsavelTecnicoCPF;
                        _osCippResponsavelTecnicoNome = cippInfo.ResponsavelTecnicoNome;
                        _osCippResponsavelTecnicoCPFFormatado = cippInfo.ResponsavelTecnicoCPFFormatado;
                        _osCippResponsavelTecnicoCrea = cippInfo.ResponsavelTecnicoCrea;
                        _osCippResponsavelTecnicoCarimbo = cippInfo.ResponsavelTecnicoCarimbo;

                        // Photos are loaded by the CIPP row's id, and the list's own Count is
                        // handed to RecuperarFotosCipp, so the index range never exceeds the list.
                        _listaFotosCipp = FotoManualList.Get(cippInfo.Id, false);
                        RecuperarFotosCipp(_listaFotosCipp.Count);
                    }
                }

                // Dados RNC da CIPP
                if (cippInfo != null)
                {
                    // Row of the stored RNC record, if one is found.
                    DadoRncCippViewChildInfo dadoRncCippInfo = null;

                    // The search combines the CIPP's order item id with its inspection id.
                    DadosRncCippPesquisa iPesquisa = DadosRncCippPesquisa.New();
                    iPesquisa.SIVPP_OrdensServicoItensId = cippInfo.SIVPP_OrdensServicoItensId;
                    iPesquisa.InspecaoId = cippInfo.SIVPP_InspecaoId;

                    DadoRncCippViewListInfo dadoRncCippInfoList = DadoRncCippViewListInfo.Get(iPesquisa);

                    // When the exact search returns nothing, it runs again with InspecaoId cleared
                    // to Guid.Empty, and whatever that second call returns is used.
                    if (dadoRncCippInfoList.Count <= 0)
                    {
                        iPesquisa.InspecaoId = Guid.Empty;
                        dadoRncCippInfoList = DadoRncCippViewListInfo.Get(iPesquisa);
                    }

                    if (dadoRncCippInfoList.Count > 0)
                    {
                        // The full DadoRncCipp is loaded for its DadosNaoConforme collection. The
                        // scalar fields come from the view row instead.
                        DadoRncCipp dadoRncCipp = DadoRncCipp.Get(dadoRncCippInfoList[0].Id);
                        dadoRncCippInfo = dadoRncCippInfoList[0];

                        _osDadosRncCippNumero = dadoRncCippInfo.Numero;
                        _osDadosRncCippDataEmissao = dadoRncCippInfo.DataEmissao;
                        _osDadosRncCippDataEmissaoString = dadoRncCippInfo.DataEmissaoString;
                        _osDadosRncCippCippNumero = dadoRncCippInfo.CippNumero;
                        _osDadosRncCippVeiculoPlaca = dadoRncCippInfo.VeiculoPlaca;
                        _osDadosRncCippEspessuraMinimaLocalizacao = dadoRncCippInfo.EspessuraMinimaLocalizacao;
                        _osDadosRncCippLocalMedidasNoRelatorio = dadoRncCippInfo.LocalMedidasNoRelatorio;
                        // Appends the fixed sentence after "/ " when text already exists, or on
                        // its own otherwise. For example, "X" becomes "X/ As localizações ...".
                        if (dadoRncCippInfo.LocalMedidasNoRelatorio)
                        {
                            if (!String.IsNullOrEmpty(_osDadosRncCippEspessuraMinimaLocalizacao))
                                _osDadosRncCippEspessuraMinimaLocalizacao += "/ As localizações das espessuras mínimas estão descritas na grade do relatório de inspeção";
                            else
                                _osDadosRncCippEspessuraMinimaLocalizacao += "As localizações das espessuras mínimas estão descritas na grade do relatório de inspeção";
                        }
                            
                        _osDadosRncCippInspecaoRepresentanteNome = dadoRncCippInfo.InspecaoRepresentanteNome;
                        _osDadosRncCippInspecaoLocalidadeData = dadoRncCippInfo.InspecaoLocalidadeData;
                        _osDadosRncCippReinspecaoRepresentanteNome = dadoRncCippInfo.ReinspecaoRepresentanteNome;
                        _osDadosRncCippReinspecaoLocalidadeData = dadoRncCippInfo.ReinspecaoLocalidadeData;
                        _osDadosRncCippObservacao = dadoRncCippInfo.Observacao;
                        _osDadosRncCippInspetorNome = dadoRncCippInfo.InspetorNome;
                        _osDadosRncCippInspetorCrea = dadoRncCippInfo.InspetorCrea;
                        _osDadosRncCippInspetorCarimbo = dadoRncCippInfo.InspetorCarimbo;
                        _osDadosRncCippInspetorEmail = dadoRncCippInfo.InspetorEmail;
                        _osDadosRncCippInspetorCpf = dadoRncCippInfo.InspetorCpf;
                        _osDadosRncCippInspetorCpfFormatado = dadoRncCippInfo.InspetorCpfFormatado;
                        // The ResponsaveisInspecao name fields copy the same inspector and
                        // technical responsible names as the _osDadosRncCippInspetorNome and
                        // ResponsavelTecnicoNome fields.
                        _osDadosRncCippResponsaveisInspecaoInpNome = dadoRncCippInfo.InspetorNome;
                        _osDadosRncCippResponsaveisInspecaoRTNome = dadoRncCippInfo.ResponsavelTecnicoNome;
                        _osDadosRncCippResponsavelTecnicoNome = dadoRncCippInfo.ResponsavelTecnicoNome;
                        _osDadosRncCippResponsavelTecnicoCpf = dadoRncCippInfo.ResponsavelTecnicoCpf;
                        _osDadosRncCippResponsavelTecnicoCpfFormatado = dadoRncCippInfo.ResponsavelTecnicoCpfFormatado;
                        _osDadosRncCippResponsavelTecnicoCrea = dadoRncCippInfo.ResponsavelTecnicoCrea;
                        _osDadosRncCippResponsavelTecnicoEmail = dadoRncCippInfo.ResponsavelTecnicoEmail;
                        _osDadosRncCippResponsavelTecnicoNome = dadoRncCippInfo.ResponsavelTecnicoNome;
                        _osDadosRncCippVeiculoPlaca = dadoRncCippInfo.VeiculoPlaca;
                        _osDadosRncCippVeiculoPlacaAguardando = dadoRncCippInfo.VeiculoPlacaAguardando;
                        _osDadosRncCippResponsavelTecnicoCarimbo = dadoRncCippInfo.ResponsavelTecnicoCarimbo;
                        _osDadosRncCippInspetorCarimbo = dadoRncCippInfo.InspetorCarimbo;

                        // Stored nonconformities take priority. Without any, the norms produce
                        // placeholder rows instead.
                        if (dadoRncCipp.DadosNaoConforme.Count > 0)
                        {
                            foreach (DadoRncCippNaoConformidadeChild item in dadoRncCipp.DadosNaoConforme)
                            {
                                // Each stored nonconformity becomes one row. The empty document
                                // name is ignored because the item supplies its own
                                // DocumentoInspecao.
                                _osDadosRncCippListItens.Add(PreencherListaItemNaoConformidade(item, String.Empty));
                            }
                        }
                        else
                        {
                            // Norms are split on '/'. For example, "N1/N2" yields two "NADA
                            // CONSTA" rows whose DocumentoInspecao reads "N1" and "N2".
                            string[] _normas = cippInfo.Normas.Split('/');

                            foreach (string s in _normas)
                            {
                                _osDadosRncCippListItens.Add(PreencherListaItemNaoConformidade(null, s));
                            }
                        }
                    }
                    else
                    {
                        // No stored RNC: the CIPP items of the order are fetched, and only the
                        // first is checked.
                        OrdemServicoItemViewListInfo osItemList = OrdemServicoItemViewListInfo.GetByOrdemServicoId(osInfo.Id, TipoServicoGarrariaEnum.CIPP);

                        OrdemServicoItemViewChildInfo iViewInfo = null;
                        if (osItemList.Count > 0)
                        {
                            iViewInfo = osItemList[0];
                        }

                        if (iViewInfo != null)
                        {
                            // The RNC is rebuilt only for an approved CIPP item. Otherwise every
                            // RNC field stays at its default and the nonconformity list stays
                            // empty.
                            if (iViewInfo.Situacao.Equals(StatusOrdemServicoItemEnum.Aprovada))
                            {
                                // The RNC date is the CIPP inspection date, and its text is
                                // formatted here as day/month/four-digit year.
                                _osDadosRncCippDataEmissao = cippInfo.DataInspecao;
                                _osDadosRncCippDataEmissaoString = cippInfo.DataInspecao.ToString("dd/MM/yyyy");
                                _osDadosRncCippNumero = cippInfo.NumeroRNC;
                                _osDadosRncCippCippNumero = cippInfo.NumeroCIPP;
                                _osDadosRncCippInspetorCpf = cippInfo.InspetorCPF;
                                _osDadosRncCippInspetorCpfFormatado = cippInfo.InspetorCPFFormatado;
                                _osDadosRncCippInspetorCrea = cippInfo.InspetorCrea;
                                _osDadosRncCippInspetorEmail = cippInfo.InspetorEmail;
                                _osDadosRncCippInspetorNome = cippInfo.InspetorNome;

                                // Equipment-based values are used only when an equipment row
                                // exists and is tied to an order.
                                if (equipamentoInfo != null && equipamentoInfo.SIVPP_OrdensServicoId != Guid.Empty)
                                {
                                    _osDadosRncCippLocalMedidasNoRelatorio = equipamentoInfo.LocalizarMedidasEspessura;
                                    _osDadosRncCippVeiculoPlaca = equipamentoInfo.Placa;
                                    // An empty equipment plate becomes the same "AGD-PLACA"
                                    // literal the vehicle block uses.
                                    if (String.IsNullOrEmpty(equipamentoInfo.Placa))
                                        _osDadosRncCippVeiculoPlaca = "AGD-PLACA";
                                    _osDadosRncCippVeiculoPlacaAguardando = equipamentoInfo.VerificaCarro0;

                                    // A "RTQ CAR" norm sets the non-applicable text first. The
                                    // thickness test below can then replace it or append to it.
                                    if (cippInfo.Normas.Contains("RTQ CAR"))
                                    {
                                        _osDadosRncCippEspessuraMinimaLocalizacao = "N.A (Não Aplicável)";
                                    }

                                    // The non-applicable flag replaces the text outright, while
                                    // the else branch appends to whatever is already there.
                                    if (equipamentoInfo.EspessuraMinimaNaoAplicavel)
                                    {
                                        _osDadosRncCippEspessuraMinimaLocalizacao = "N.A (Não Aplicável)";
                                    }
                                    else
                                    {
                                        // Only positive values are written. Calotas 4 and Costados
                                        // 5 give "Calotas: 4 mm, Costados: 5 mm"; Calotas 4 alone
                                        // gives "Calotas: 4 mm, ".
                                        if (equipamentoInfo.Calotas > 0)
                                            _osDadosRncCippEspessuraMinimaLocalizacao += "Calotas: " + equipamentoInfo.Calotas + " mm, ";
                                        if (equipamentoInfo.Costados > 0)
                                            _osDadosRncCippEspessuraMinimaLocalizacao += "Costados: " + equipamentoInfo.Costados + " mm";
                                        // Same fixed-sentence append as in the stored-record path,
                                        // using "/ " as the separator when text already exists.
                                        if (equipamentoInfo.LocalizarMedidasEspessura)
                                        {
                                            if (!String.IsNullOrEmpty(_osDadosRncCippEspessuraMinimaLocalizacao))
                                                _osDadosRncCippEspessuraMinimaLocalizacao += "/ As localizações das espessuras mínimas estão descritas na grade do relatório de inspeção";
                                            else
                                                _osDadosRncCippEspessuraMinimaLocalizacao += "As localizações das espessuras mínimas estão descritas na grade do relatório de inspeção";
                                        }
                                    }
                                }

                                _osDadosRncCippResponsavelTecnicoCarimbo = cippInfo.ResponsavelTecnicoCarimbo;
                                _osDadosRncCippInspetorCarimbo = cippInfo.InspetorCarimbo;
                                    
                                // The representative is the driver contact loaded earlier. Without
                                // a driver it stays empty.
                                if (iContatoCondutor != null)
                                {
                                    _osDadosRncCippInspecaoRepresentanteNome = iContatoCondutor.Nome_RazaoSocial;
                                }

                                // Uses the company row loaded at the start, so the RNC location is
                                // the user's company.
                                _osDadosRncCippLocalInspecaoNome = empresaInfo.NomeRazaoSocial;
                                // Li number padded on the left to 4 digits, then municipality,
                                // state and issue date. Example: "12", "Campinas", "SP",
                                // "05/03/2015" give "0012-Campinas/SP-05/03/2015".
                                _osDadosRncCippInspecaoLocalidadeData = empresaInfo.NumeroLi.PadLeft(
                                    4, '0') + "-" + empresaInfo.Municipio + "/" + empresaInfo.UF + "-" +
                                                _osDadosRncCippDataEmissaoString;

                                // The rebuilt RNC has no stored nonconformities, so every norm
                                // gets a "NADA CONSTA" row.
                                string[] _normas = cippInfo.Normas.Split('/');

                                foreach (string s in _normas)
                                {
                                    _osDadosRncCippListItens.Add(PreencherListaItemNaoConformidade(null, s));
                                }
                            }
                        }
                    }
                }

                // CIV
                CIVViewChildInfo civInfo = null;
                // The CIV is looked up by order id. Its presence decides the CIV RNC lookups and
                // which record supplies the inspector and technical responsible.
                if (osInfo != null && osInfo.Id != Guid.Empty)
                {
                    CIVViewListInfo civList =
                       CIVViewListInfo.GetByOrdemServicoId(osInfo.Id);

                    if (civList.Count > 0)
                    {
                        civInfo = civList[0];

                        _osCivDataEmissao = civInfo.DataEmissao;
                        _osCivDataEmissaoString = civInfo.DataEmissaoString;
                        _osCivDataInspecao = civInfo.DataInspecao;
                        _osCivDataInspecaoString = civInfo.DataInspecaoString;
                        _osCivDataVencimento = civInfo.DataVencimento;
                        _osCivDataVencimentoString = civInfo.DataVencimentoString;
                        _osCivDocumentoReferenciaNome = civInfo.DocumentoReferenciaNome;
                        _osCivFrotaNumero = civInfo.FrotaNumero;
                        _osCivNumeroCIV = civInfo.NumeroCIV;
                        _osCivObservacao = civInfo.Observacao;
                        _osCivSIVPP_ResponsaveisInspecaoInsNome = civInfo.InspetorNome;
                        _osCivSIVPP_ResponsaveisInspecaoRTNome = civInfo.ResponsavelTecnicoNome;
                    }
                }

                // Dados RNC da CIV
                if (civInfo != null)
                {
                    // Loads the CIV nonconformities for its order item and inspection; this
                    // replaces the initial value assigned at the top of the constructor.
                    _osDadosRncCivNaoConformidades = DadoRncCivViewListInfo.GetByOSItemInspecaoId(
                        civInfo.SIVPP_OrdensServicoItensId
                        , civInfo.SIVPP_InspecaoId
                        , true);
                }

                // An empty result triggers a second query with the inspection id set to
                // Guid.Empty, mirroring the CIPP retry.
                if (civInfo != null && _osDadosRncCivNaoConformidades != null && _osDadosRncCivNaoConformidades.Count <= 0)
                {
                    _osDadosRncCivNaoConformidades = DadoRncCivViewListInfo.GetByOSItemInspecaoId(
                        civInfo.SIVPP_OrdensServicoItensId
                        , Guid.Empty
                        , true);
                }

                // Only the first nonconformity fills the scalar fields; the rest reach the report
                // only through the DataSet table.
                if (_osDadosRncCivNaoConformidades != null && _osDadosRncCivNaoConformidades.Count > 0)
                {
                    DadoRncCivViewChildInfo dadoRncCipInfo = null;
                    dadoRncCipInfo = _osDadosRncCivNaoConformidades[0];

                    _osDadosRncCivNumeroCiv = dadoRncCipInfo.CivNumero;
                    _osDadosRncCivDataEmissao = dadoRncCipInfo.DataEmissao;
                    _osDadosRncCivDataEmissaoString = dadoRncCipInfo.DataEmissaoString;
                    _osDadosRncCivDescricao = dadoRncCipInfo.Descricao;
                    _osDadosRncCivDescricaoAdicional = dadoRncCipInfo.DescricaoAdicional;
                    _osDadosRncCivDisposicao = dadoRncCipInfo.Disposicao;
                    _osDadosRncCivItem = dadoRncCipInfo.Item;
                    _osDadosRncCivItemDisposicao = dadoRncCipInfo.ItemDisposicao;
                }


                // The variable names mention CIV, but with no CIV row they hold the CIPP's
                // inspector and technical responsible.
                ResponsavelInspecaoViewListInfo iResponsavelInspecaoCIVList = null;
                ResponsavelInspecaoViewChildInfo iResponsavelInspecaoCIVInfo = null;

                ResponsavelInspecaoViewListInfo iResponsavelTecnicoCIVList = null;
                ResponsavelInspecaoViewChildInfo iResponsavelTecnicoCIVInfo = null;

                // The CIV wins: the CIPP ids are consulted only when there is no CIV row at all,
                // even if the CIV row has empty ids.
                if (civInfo != null)
                {
                    if (civInfo.SIVPP_ResponsaveisInspecaoInsId != Guid.Empty)
                    {
                        iResponsavelInspecaoCIVList =
                            ResponsavelInspecaoViewListInfo.GetById(
                                civInfo.SIVPP_ResponsaveisInspecaoInsId);

                        if (iResponsavelInspecaoCIVList.Count > 0)
                        {
                            iResponsavelInspecaoCIVInfo =
                                iResponsavelInspecaoCIVList[0];
                        }
                    }

                    if (civInfo.SIVPP_ResponsaveisInspecaoRTId != Guid.Empty)
                    {
                        iResponsavelTecnicoCIVList =
                            ResponsavelInspecaoViewListInfo.GetById(
                                civInfo.SIVPP_ResponsaveisInspecaoRTId);

                        if (iResponsavelTecnicoCIVList.Count > 0)
                        {
                            iResponsavelTecnicoCIVInfo =
                                iResponsavelTecnicoCIVList[0];
                        }
                    }
                }
                else if (cippInfo != null)
                {
                    // Same loading rules as the CIV branch, applied to the CIPP's inspector and
                    // technical responsible ids.
                    if (cippInfo.SIVPP_ResponsaveisInspecaoInsId != Guid.Empty)
                    {
                        iResponsavelInspecaoCIVList =
                            ResponsavelInspecaoViewListInfo.GetById(
                                cippInfo.SIVPP_ResponsaveisInspecaoInsId);

                        if (iResponsavelInspecaoCIVList.Count > 0)
                        {
                            iResponsavelInspecaoCIVInfo = iResponsavelInspecaoCIVList[0];
                        }
                    }

                    if (cippInfo.SIVPP_ResponsaveisInspecaoRTId != Guid.Empty)
                    {
                        iResponsavelTecnicoCIVList =
                            ResponsavelInspecaoViewListInfo.GetById(
                                cippInfo.SIVPP_ResponsaveisInspecaoRTId);

                        if (iResponsavelTecnicoCIVList.Count > 0)
                        {
                            iResponsavelTecnicoCIVInfo = iResponsavelTecnicoCIVList[0];
                        }
                    }
                }
                
                // All inspector fields are copied from one record. Without one, they keep their
                // defaults.
                if (iResponsavelInspecaoCIVInfo != null)
                {
                    _osInspetorBairro = iResponsavelInspecaoCIVInfo.Bairro;
                    _osInspetorCarimbo = iResponsavelInspecaoCIVInfo.Carimbo;
                    _osInspetorCEP = iResponsavelInspecaoCIVInfo.CEP;
                    _osInspetorCEPFormatado = iResponsavelInspecaoCIVInfo.CEPFormatado;
                    _osInspetorComplemento = iResponsavelInspecaoCIVInfo.Complemento;
                    _osInspetorCPF = iResponsavelInspecaoCIVInfo.CPF;
                    _osInspetorCPFFormatado = iResponsavelInspecaoCIVInfo.CPFFormatado;
                    _osInspetorCrea = iResponsavelInspecaoCIVInfo.Crea;
                    _osInspetorDataExpedicaoCrea = iResponsavelInspecaoCIVInfo.DataExpedicaoCrea;
                    _osInspetorDataExpedicaoCreaString = iResponsavelInspecaoCIVInfo.DataExpedicaoCreaString;
                    _osInspetorEmail = iResponsavelInspecaoCIVInfo.Email;
                    _osInspetorFuncao = iResponsavelInspecaoCIVInfo.Funcao;
                    _osInspetorHabilitadoCipp = iResponsavelInspecaoCIVInfo.InspetorCippString;
                    _osInspetorHabilitadoCiv = iResponsavelInspecaoCIVInfo.InspetorCivString;
                    _osInspetorLogradouro = iResponsavelInspecaoCIVInfo.Logradouro;
                    _osInspetorMunicipio = iResponsavelInspecaoCIVInfo.Municipio;
                    _osInspetorNome = iResponsavelInspecaoCIVInfo.Nome;
                    _osInspetorNumero = iResponsavelInspecaoCIVInfo.Numero;
                    _osInspetorRG = iResponsavelInspecaoCIVInfo.RG;
                    _osInspetorSexo = iResponsavelInspecaoCIVInfo.Sexo;
                    _osInspetorSituacao = iResponsavelInspecaoCIVInfo.Situacao;
                    _osInspetorSituacaoString = iResponsavelInspecaoCIVInfo.SituacaoString;
                    _osInspetorTelefone1 = iResponsavelInspecaoCIVInfo.Telefone1;
                    _osInspetorTelefone1Completo = iResponsavelInspecaoCIVInfo.TipoTelefone1Completo;
                    _osInspetorTelefone1DDD = iResponsavelInspecaoCIVInfo.Telefone1DDD;
                    _osInspetorTelefone2 = iResponsavelInspecaoCIVInfo.Telefone2;
                    _osInspetorTelefone2Completo = iResponsavelInspecaoCIVInfo.TipoTelefone2Completo;
                    _osInspetorTelefone2DDD = iResponsavelInspecaoCIVInfo.Telefone2DDD;
                    _osInspetorTipoTelefone1 = iResponsavelInspecaoCIVInfo.TipoTelefone1;
                    _osInspetorTipoTelefone2 = iResponsavelInspecaoCIVInfo.TipoTelefone2;
                    _osInspetorUF = iResponsavelInspecaoCIVInfo.UF;
                }

                // All technical responsible fields are copied from one record, the same way as the
                // inspector fields.
                if (iResponsavelTecnicoCIVInfo != null)
                {
                    _osResponsavelTecnicoBairro = iResponsavelTecnicoCIVInfo.Bairro;
                    _osResponsavelTecnicoCarimbo = iResponsavelTecnicoCIVInfo.Carimbo;
                    _osResponsavelTecnicoCEP = iResponsavelTecnicoCIVInfo.CEP;
                    _osResponsavelTecnicoCEPFormatado = iResponsavelTecnicoCIVInfo.CEPFormatado;
                    _osResponsavelTecnicoComplemento = iResponsavelTecnicoCIVInfo.Complemento;
                    _osResponsavelTecnicoCPF = iResponsavelTecnicoCIVInfo.CPF;
                    _osResponsavelTecnicoCPFFormatado = iResponsavelTecnicoCIVInfo.CPFFormatado;
                    _osResponsavelTecnicoCrea = iResponsavelTecnicoCIVInfo.Crea;
                    _osResponsavelTecnicoDataExpedicaoCrea = iResponsavelTecnicoCIVInfo.DataExpedicaoCrea;
                    _osResponsavelTecnicoDataExpedicaoCreaString = iResponsavelTecnicoCIVInfo.DataExpedicaoCreaString;
                    _osResponsavelTecnicoEmail = iResponsavelTecnicoCIVInfo.Email;
                    _osResponsavelTecnicoFuncao = iResponsavelTecnicoCIVInfo.Funcao;
                    _osResponsavelTecnicoHabilitadoCipp = iResponsavelTecnicoCIVInfo.InspetorCippString;
                    _osResponsavelTecnicoHabilitadoCiv = iResponsavelTecnicoCIVInfo.InspetorCivString;
                    _osResponsavelTecnicoLogradouro = iResponsavelTecnicoCIVInfo.Logradouro;
                    _osResponsavelTecnicoMunicipio = iResponsavelTecnicoCIVInfo.Municipio;
                    _osResponsavelTecnicoNome = iResponsavelTecnicoCIVInfo.Nome;
                    _osResponsavelTecnicoNumero = iResponsavelTecnicoCIVInfo.Numero;
                    _osResponsavelTecnicoRG = iResponsavelTecnicoCIVInfo.RG;
                    _osResponsavelTecnicoSexo = iResponsavelTecnicoCIVInfo.Sexo;
                    _osResponsavelTecnicoSituacao = iResponsavelTecnicoCIVInfo.Situacao;
                    _osResponsavelTecnicoSituacaoString = iResponsavelTecnicoCIVInfo.SituacaoString;
                    _osResponsavelTecnicoTelefone1 = iResponsavelTecnicoCIVInfo.Telefone1;
                    _osResponsavelTecnicoTelefone1Completo = iResponsavelTecnicoCIVInfo.TipoTelefone1Completo;
                    _osResponsavelTecnicoTelefone1DDD = iResponsavelTecnicoCIVInfo.Telefone1DDD;
                    _osResponsavelTecnicoTelefone2 = iResponsavelTecnicoCIVInfo.Telefone2;
                    _osResponsavelTecnicoTelefone2Completo = iResponsavelTecnicoCIVInfo.TipoTelefone2Completo;
                    _osResponsavelTecnicoTelefone2DDD = iResponsavelTecnicoCIVInfo.Telefone2DDD;
                    _osResponsavelTecnicoTipoTelefone1 = iResponsavelTecnicoCIVInfo.TipoTelefone1;
                    _osResponsavelTecnicoTipoTelefone2 = iResponsavelTecnicoCIVInfo.TipoTelefone2;
                    _osResponsavelTecnicoUF = iResponsavelTecnicoCIVInfo.UF;
                }

                //Inspecao
                if (osInfo == null) return;
                // These early returns are the last statements of the constructor, so returning
                // here skips only the inspection fields.
                if (!osInfo.HasData) return;
                InspecoesViewListInfo inspList;
                // Asks only for the latest inspection of the order, and only its first row is
                // read.
                InspecoesViewListInfo.TryObterUltimaInspecaoByOsId(osInfo.Id, out inspList);
                // With no inspection, every _osInspecao* field stays empty.
                if (inspList.Count <= 0) return;
                // Each value is stored through its parameterless ToString(), so date, boolean and
                // number texts follow that method's output.
                _osInspecaoAberturaDataHora = inspList[0].AberturaDataHora.ToString();
                _osInspecaoConclusaoDataHora = inspList[0].ConclusaoDataHora.ToString();
                _osInspecaoAprovado = inspList[0].Aprovado.ToString();
                _osInspecaoSituacao = inspList[0].Situacao.ToString();
                _osInspecaoDocumentoEmitidoWS = inspList[0].DocumentoEmitidoWS.ToString();
                _osInspecaoDocumentoEmitidoDataHora = inspList[0].DocumentoEmitidoDataHora.ToString();
                _osInspecaoLaudoNumero = inspList[0].LaudoNumero.ToString();
                _osInspecaoLaudoDigitoVerificador = inspList[0].LaudoDigitoVerificador.ToString();
                _osInspecaoMotivoCancelamento = inspList[0].MotivoCancelamento.ToString();
                _osInspecaoPendenteCancelamentoWS = inspList[0].PendenteCancelamentoWS.ToString();
            }
        }

        /// <summary>
        /// Builds one nonconformity row. A stored item is copied into it; a null item produces a
        /// placeholder row whose only real value is the document name passed in.
        /// </summary>
        private ItemDadosRncCipp PreencherListaItemNaoConformidade(DadoRncCippNaoConformidadeChild item, string documentoInspecao)
        {
            ItemDadosRncCipp iNaoConformidade = new ItemDadosRncCipp();
            if (item != null)
            {
                // The disposition is kept only when the item has additional description text;
                // otherwise the row reads "NADA CONSTA". The additional text itself is still
                // copied below.
                if(!String.IsNullOrEmpty(item.DescricaoAdicional))
                    iNaoConformidade.Disposicao = item.Disposicao;
                else
                    iNaoConformidade.Disposicao = "NADA CONSTA";
                
                iNaoConformidade.CampoAdicional = item.DescricaoAdicional;
                iNaoConformidade.Descricao = item.Descricao;
                iNaoConformidade.DescricaoCampoAdicional = item.DescricaoDescricaoAdicional;
                iNaoConformidade.Item = item.Item;
                iNaoConformidade.DocumentoInspecao = item.DocumentoInspecao;
            }
            else
            {
                // Placeholder row: every text field reads "NADA CONSTA" except the document name
                // from the split norms.
                iNaoConformidade.CampoAdicional = "NADA CONSTA";
                iNaoConformidade.Item = "NADA CONSTA";
                iNaoConformidade.Disposicao = "NADA CONSTA";
                iNaoConformidade.Descricao = "NADA CONSTA";
                iNaoConformidade.DescricaoCampoAdicional = "NADA CONSTA";
                iNaoConformidade.DocumentoInspecao = documentoInspecao;
            }

            return iNaoConformidade;
        }

        /// <summary>
        /// Copies the first quantidade CIV photos into the six fixed slots. Only counts 1 to 6 match a case,
        /// so a count above 6 fills no slot at all. quantidade must not be larger than the list size.
        /// </summary>
        private void RecuperarFotosCiv(int quantidade)
        {
            switch (quantidade)
            {
                case (0):
                    break;
                case (1):
                    _osCivFoto1 = _listaFotosCiv[0].Imagem;
                    break;
                case (2):
                    _osCivFoto1 = _listaFotosCiv[0].Imagem;
                    _osCivFoto2 = _listaFotosCiv[1].Imagem;
                    break;
                case (3):
                    _osCivFoto1 = _listaFotosCiv[0].Imagem;
                    _osCivFoto2 = _listaFotosCiv[1].Imagem;
                    _osCivFoto3 = _listaFotosCiv[2].Imagem;
                    break;
                case (4):
                    _osCivFoto1 = _listaFotosCiv[0].Imagem;
                    _osCivFoto2 = _listaFotosCiv[1].Imagem;
                    _osCivFoto3 = _listaFotosCiv[2].Imagem;
                    _osCivFoto4 = _listaFotosCiv[3].Imagem;
                    break;
                case (5):
                    _osCivFoto1 = _listaFotosCiv[0].Imagem;
                    _osCivFoto2 = _listaFotosCiv[1].Imagem;
                    _osCivFoto3 = _listaFotosCiv[2].Imagem;
                    _osCivFoto4 = _listaFotosCiv[3].Imagem;
                    _osCivFoto5 = _listaFotosCiv[4].Imagem;
                    break;
                case (6):
                    _osCivFoto1 = _listaFotosCiv[0].Imagem;
                    _osCivFoto2 = _listaFotosCiv[1].Imagem;
                    _osCivFoto3 = _listaFotosCiv[2].Imagem;
                    _osCivFoto4 = _listaFotosCiv[3].Imagem;
                    _osCivFoto5 = _listaFotosCiv[4].Imagem;
                    _osCivFoto6 = _listaFotosCiv[5].Imagem;
                    break;
            }
        }

        /// <summary>
        /// Copies the first quantidade CIPP photos into the six fixed slots. A count above 6 fills the six
        /// slots from the first six photos. quantidade is passed as the list's own Count.
        /// </summary>
        private void RecuperarFotosCipp(int quantidade)
        {
            switch (Math.Min(quantidade, 6))
            {
                // An empty list matches case 0 and leaves all six slots null.
                case(0):
                    break;
                // Each case fills slots 1 through n from list positions 0 through n-1. Higher
                // slots keep their value, which is null on a freshly built object.
                case (1):
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    break;
                case (2):
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    _osCippFoto2 = _listaFotosCipp[1].Imagem;
                    break;
                case (3):
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    _osCippFoto2 = _listaFotosCipp[1].Imagem;
                    _osCippFoto3 = _listaFotosCipp[2].Imagem;
                    break;
                case (4):
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    _osCippFoto2 = _listaFotosCipp[1].Imagem;
                    _osCippFoto3 = _listaFotosCipp[2].Imagem;
                    _osCippFoto4 = _listaFotosCipp[3].Imagem;
                    break;
                case (5):
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    _osCippFoto2 = _listaFotosCipp[1].Imagem;
                    _osCippFoto3 = _listaFotosCipp[2].Imagem;
                    _osCippFoto4 = _listaFotosCipp[3].Imagem;
                    _osCippFoto5 = _listaFotosCipp[4].Imagem;
                    break;
                case (6):
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    _osCippFoto2 = _listaFotosCipp[1].Imagem;
                    _osCippFoto3 = _listaFotosCipp[2].Imagem;
                    _osCippFoto4 = _listaFotosCipp[3].Imagem;
                    _osCippFoto5 = _listaFotosCipp[4].Imagem;
                    _osCippFoto6 = _listaFotosCipp[5].Imagem;
                    break;
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// The only way to create an instance. All loading happens synchronously inside the
        /// constructor call, so errors from the data lookups surface here.
        /// </summary>
        public static OutrosRel GetOrdemServico(Guid osId)
        {
            return new OutrosRel(osId);
        }

        /// <summary>
        /// Returns the NomeRazaoSocial of the first contact found for the id, or an empty string
        /// when none is found.
        /// </summary>
        private string RecuperarNomeContratante(Guid contratanteId)
        {
            ContatoViewListInfo iContatoViewList =
                ContatoViewListInfo.GetById(contratanteId);

            if (iContatoViewList.Count > 0)
            {
                return iContatoViewList[0].NomeRazaoSocial;
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds a new DataSet named "OutrosRel" on every call. ObjectAdapter.Fill adds one table
        /// for this object's own properties and one each for the item list and the two
        /// nonconformity lists.
        /// </summary>
        public System.Data.DataSet GetDataSetRepresentation()
        {
            OtimizaCsla.Data.ObjectAdapter loader = new OtimizaCsla.Data.ObjectAdapter();
            System.Data.DataSet ds = new System.Data.DataSet("OutrosRel");
            // Table names are fixed strings, so report layouts bound to them depend on these exact
            // names.
            loader.Fill(ds, "OrdemServicoRel", this);
            loader.Fill(ds, "OrdemServicoItem", _osItemList);
            loader.Fill(ds, "OrdemServicoNaoConformidadeCIPP", _osDadosRncCippListItens);
            loader.Fill(ds, "OrdemServicoNaoConformidadeCIV", _osDadosRncCivNaoConformidades);
            return ds;
        }

        /// <summary>
        /// Builds the DataSet through GetDataSetRepresentation, writes its XML schema to fileName
        /// with DataSet.WriteXmlSchema, and returns the same DataSet so the caller can also use the
        /// data.
        /// </summary>
        public System.Data.DataSet SaveXmlSchema(string fileName)
        {
            System.Data.DataSet ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);
            return ds;
        }

        /// <summary>
        /// Chooses the number to print for the order's Nfse. It starts from the order's
        /// Fiscal_NfseNumero and replaces it with the Nfse number or the Rps number, depending on
        /// the Nfse status.
        /// </summary>
        private static string ObtemNumeroNFSe(OrdemServicoViewChildInfo os)
        {
            // Kept as the result when no Nfse is found or when the Nfse is cancelled.
            string numeroNfse = os.Fiscal_NfseNumero;

            List<Lancamento> lancamentoList;
            // Same lookup as in the constructor: financial entries for this order number and
            // company in the SIVPP system, with only the first entry used.
            Lancamento.TryGetByOsEmpresaSistema(os.Numero, os.Principal_EmpresasId, LancamentoSistemasEnum.SIVPP, true, out lancamentoList);

            Guid nfseId = Guid.Empty;
            LancamentoNfseViewListInfo lancamentoNfseList;
            // The Nfse link is queried only when an entry exists, and it is used only when the
            // call succeeds and returns rows.
            if (lancamentoList.Count > 0 && LancamentoNfseViewListInfo.GetByLancamentoIdComNfAtiva(lancamentoList[0].Id, true, out lancamentoNfseList).Sucesso &&
                lancamentoNfseList != null &&
                lancamentoNfseList.Count > 0)
            {
                nfseId = lancamentoNfseList[0].NfseId;
            }

            // Falls back to the Nfse id stored on the order.
            if (nfseId == Guid.Empty)
            {
                nfseId = os.Nfse_NfseId;
            }

            Nfse nfse;
            // Unlike the constructor, this method skips TryGet when no id was found at all.
            if (nfseId != Guid.Empty && Nfse.TryGet(nfseId, out nfse).Sucesso)
            {
                // An authorized Nfse reports its own Nfse number.
                if (nfse.StatusRegistro == NfseStatusRegistro.NFSeAutorizada)
                {
                    numeroNfse = nfse.NfseNumero;
                }
                else if (nfse.StatusRegistro != NfseStatusRegistro.CancelamentoConfirmado && nfse.StatusRegistro != NfseStatusRegistro.NFSeCancelada)
                {
                    // Any other status that is not a cancellation reports the Rps number as text.
                    // A cancelled Nfse leaves the order's Fiscal_NfseNumero in place.
                    numeroNfse = string.Format("{0}", nfse.RpsNumero.ToString());
                }
            }

            return numeroNfse;
        }

        #endregion

        #region ItemDadosRncCipp

        /// <summary>
        /// One row of the CIPP nonconformity table. Every property starts empty, and rows are
        /// created only by PreencherListaItemNaoConformidade.
        /// </summary>
        [Serializable]
        public class ItemDadosRncCipp
        {
            #region Atributos e Propriedades

            private string _descricao = string.Empty;

            public string Descricao
            {
                get { return _descricao; }
                set { _descricao = value; }
            }

            private string _campoAdicional = string.Empty;

            public string CampoAdicional
            {
                get { return _campoAdicional; }
                set { _campoAdicional = value; }
            }

            private string _descricaoCampoAdicional = string.Empty;

            public string DescricaoCampoAdicional
            {
                get { return _descricaoCampoAdicional; }
                set { _descricaoCampoAdicional = value; }
            }

            private string _item = string.Empty;

            public string Item
            {
                get { return _item; }
                set { _item = value; }
            }

            /// <summary>
            /// Name of the inspection document. For placeholder rows it is one norm from the CIPP's
            /// '/'-separated Normas text.
            /// </summary>
            private string _documentoInspecao = string.Empty;

            public string DocumentoInspecao
            {
                get { return _documentoInspecao; }
                set { _documentoInspecao = value; }
            }

            /// <summary>
            /// Holds the stored disposition only when the nonconformity has additional description
            /// text; otherwise PreencherListaItemNaoConformidade writes "NADA CONSTA".
            /// </summary>
            private string _disposicao = string.Empty;

            public string Disposicao
            {
                get { return _disposicao; }
                set { _disposicao = value; }
            }
            #endregion
        }

        #endregion
    }

}
