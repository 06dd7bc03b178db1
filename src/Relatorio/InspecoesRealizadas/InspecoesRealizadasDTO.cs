/*
 * Builds a flat, read-only report row for one performed inspection from a service-order item and
 * the records around it. The private constructor takes the item and looks up its service-order
 * header. Only when that header is found does it fetch the inspection documents by item id, and
 * the vehicle, equipment and three contacts (contracting party, owner, driver) with their fiscal
 * records by header ids. Each lookup keeps only the first row returned, or nothing when the list
 * is empty. The constructor then copies values into private fields, and read-only properties
 * expose them. The static New method is the only way to create an instance.
 */
using System;
using Csla;
using System.Data.SqlClient;
using System.Security.Principal;
using Csla.Data;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.OrdemServico;
using SIVPP.Library.Veiculo;
using PrincipalLibrary.Contatos;
using FiscalLibrary.ContatosDadosFiscais;
using SIVPP.Library.Equipamento;
using SIVPP.Library.CIPP;
using SIVPP.Library.CIV;

namespace SIVPP.Library.Relatorio.InspecoesRealizadas
{
    /// <summary>
    /// Serializable, so a whole row can be copied or transported as one unit; every field is a
    /// string, number, bool, Guid or DateTime. Every field starts at an empty or zero default, and
    /// only the constructor assigns fields. A field whose source record is missing keeps that
    /// default rather than becoming null.
    /// </summary>
    [Serializable()]
    public class InspecoesRealizadasDTO
    {
        #region declarações

        //dados do item

        private string _ordemServicoNumeroDto = string.Empty;
        /// <summary>
        /// Opening date of the inspection, copied as text from the item's DataAberturaString
        /// without parsing or reformatting.
        /// </summary>
        private string _aberturaInspecaoDto = string.Empty;
        /// <summary>
        /// Due date of the inspection document as text. It comes from the CIV record when one
        /// exists, otherwise from the CIPP record, and stays empty when the item has neither.
        /// </summary>
        private string _vencimentoInspecaoDto = string.Empty;
        /// <summary>
        /// Document number chosen by the same CIV-then-CIPP rule as the due date, so both values
        /// always come from the same document.
        /// </summary>
        private string _numeroDocumento = string.Empty;
        /// <summary>
        /// Invoice number, taken from the service-order header (NotaFiscal) and not from the item.
        /// It stays 0 when the header lookup finds nothing.
        /// </summary>
        private int _nfNumeroDto = default(int);
        /// <summary>
        /// Gross value and discount are copied from the item as stored; this class does not
        /// recalculate them.
        /// </summary>
        private decimal _valorDto = default(decimal);
        private decimal _descontoDto = default(decimal);
        private string _tipoServicoDto = string.Empty;
        private string _servicoDto = string.Empty;
        private string _situacaoDto = string.Empty;
        /// <summary>
        /// Net value is copied from the item's ValorLiquido. It is not derived here from gross
        /// minus discount, so a report relying on that relation depends on the item keeping them
        /// consistent.
        /// </summary>
        private decimal _valorLiquidoDto = default(decimal);

        //dados do veículo

        private string _placaDto = string.Empty;
        /// <summary>
        /// Vehicle fields are filled from the first vehicle linked to the service order and stay
        /// empty strings when none is linked. The vehicle type comes from EspecieTipoVeiculo.
        /// </summary>
        private string _chassiDto = string.Empty;
        private string _renavamDto = string.Empty;
        private string _marcaModeloVersaoDto = string.Empty;
        private string _tipoVeiculoDto = string.Empty;

        //dados do equipamento

        private string _equipamentoNumeroEquipamento = string.Empty;
        /// <summary>
        /// Equipment fields are filled from the first equipment linked to the service order; with
        /// no equipment they keep their defaults.
        /// </summary>
        private string _equipamentoFabricante = string.Empty;
        /// <summary>
        /// DateTime.MinValue marks "no equipment loaded". The constructor otherwise copies
        /// DataConstrucao unchanged, so code that shows this date should check for MinValue or use
        /// the string form below.
        /// </summary>
        private DateTime _equipamentoDataConstrucao = DateTime.MinValue;
        /// <summary>
        /// Text form of the construction date, taken as-is from the equipment record. It is empty,
        /// not a formatted MinValue, when there is no equipment.
        /// </summary>
        private string _equipamentoDataConstrucaoString = string.Empty;
        /// <summary>
        /// Inspection count copied from the equipment's QtdInspecao; 0 when no equipment is loaded.
        /// </summary>
        private int _equipamentoQtdInspecao = default(int);
        /// <summary>
        /// Holds the literal "NA" when the equipment flags minimum thickness as not applicable.
        /// Otherwise it holds the equipment's own text form of the thickness.
        /// </summary>
        private string _equipamentoEspessuraMinima = string.Empty;
        private bool _equipamentoLocalizarMedidasEspessura = default(bool);
        /// <summary>
        /// Set to a fixed sentence only when LocalizarMedidasEspessura is true. When the flag is
        /// false it stays empty, so a report can print it unconditionally.
        /// </summary>
        private string _equipamentoLocalizarMedidasEspessuraString = string.Empty;
        /// <summary>
        /// Calotas and Costados are stored as the ToString() of the equipment's values. Whatever
        /// numeric or text type the source uses, the report receives text.
        /// </summary>
        private string _equipamentoCalotas = string.Empty;
        private string _equipamentoCostados = string.Empty;
        private string _equipamentoOsNumero = string.Empty;
        /// <summary>
        /// Plate, chassis and RENAVAM under the equipment prefix come from the equipment record.
        /// They are separate from the vehicle's values above and the two sets are not
        /// cross-checked.
        /// </summary>
        private string _equipamentoPlaca = string.Empty;
        private string _equipamentoChassi = string.Empty;
        /// <summary>
        /// Remarking type and remarked flag are copied straight from the equipment record; 0 and
        /// false when there is no equipment.
        /// </summary>
        private int _equipamentoChassiTipoRemarcacao = default(int);
        private bool _equipamentoChassiRemarcado = default(bool);
        private bool _equipamentoVerificaCarro0 = default(bool);
        private string _equipamentoCronotacografo = string.Empty;
        private string _equipamentoTipoEquipamento = string.Empty;
        private string _equipamentoAplicadorRevestimento = string.Empty;
        private string _equipamentoRevestimento = string.Empty;
        private string _equipamentoRenavam = string.Empty;

        //dados do contratante

        private Guid _contratanteId = Guid.Empty;
        /// <summary>
        /// Contracting-party fields come from the contact whose id is the header's
        /// Principal_ContatosContratanteId. Of the three contacts, only this one also carries
        /// billing address, billing phones and tax-withholding flags.
        /// </summary>
        private string _contratanteCpfCnpj = string.Empty;
        private string _contratanteNomeRazaoSocial = string.Empty;
        private string _contratanteNomeFantasia = string.Empty;
        private string _contratanteNomeReferencia = string.Empty;
        private string _contratanteSituacao = string.Empty;
        private string _contratanteDocumentoTipo = string.Empty;
        private string _contratanteDocumentoNumero = string.Empty;
        private string _contratanteInscricaoEstadual = string.Empty;
        private string _contratanteInscricaoMunicipal = string.Empty;
        private string _contratanteCEP = string.Empty;
        private string _contratanteLogradouro = string.Empty;
        private string _contratanteNumero = string.Empty;
        private string _contratanteComplemento = string.Empty;
        private string _contratanteBairro = string.Empty;
        private string _contratanteMunicipio = string.Empty;
        /// <summary>
        /// Municipality code is the only address value read from the fiscal record, not the
        /// contact. It stays 0 when the contact exists but its fiscal record does not.
        /// </summary>
        private int _contratanteMunicipioCodigo = default(int);
        private string _contratanteUF = string.Empty;
        private string _contratanteContatoNome = string.Empty;
        private string _contratanteCargoContato = string.Empty;
        private string _contratanteTelefone1 = string.Empty;
        private string _contratanteTelefone1DDD = string.Empty;
        /// <summary>
        /// Phone type ids are declared for all three phones but the constructor never assigns them,
        /// so they always read Guid.Empty.
        /// </summary>
        private Guid _contratanteTelefone1Tipo = Guid.Empty;
        /// <summary>
        /// Display phone built as "(DDD) - number". For example DDD "11" and number "3333-0000"
        /// give "(11) - 3333-0000". A contact with no phone still yields "() - ", because
        /// string.Format writes null arguments as empty text.
        /// </summary>
        private string _contratanteTelefone1Completo = string.Empty;
        private string _contratanteTelefone2 = string.Empty;
        private string _contratanteTelefone2DDD = string.Empty;
        private Guid _contratanteTelefone2Tipo = Guid.Empty;
        private string _contratanteTelefone2Completo = string.Empty;
        private string _contratanteTelefone3 = string.Empty;
        private string _contratanteTelefone3DDD = string.Empty;
        private Guid _contratanteTelefone3Tipo = Guid.Empty;
        private string _contratanteTelefone3Completo = string.Empty;
        private string _contratanteRadio = string.Empty;
        private string _contratanteEmail = string.Empty;
        private string _contratanteSite = string.Empty;
        /// <summary>
        /// Billing address fields are copied from the contact's *Cobranca properties, one to one,
        /// with no fallback to the main address when they are empty.
        /// </summary>
        private string _contratanteCEPCobranca = string.Empty;
        private string _contratanteLogradouroCobranca = string.Empty;
        private string _contratanteNumeroCobranca = string.Empty;
        private string _contratanteComplementoCobranca = string.Empty;
        private string _contratanteBairroCobranca = string.Empty;
        private string _contratanteMunicipioCobranca = string.Empty;
        private string _contratanteUFCobranca = string.Empty;
        private string _contratanteContatoCobranca = string.Empty;
        private string _contratanteCargoContatoCobranca = string.Empty;
        private string _contratanteRadioCobranca = string.Empty;
        private string _contratanteEmailCobranca = string.Empty;
        /// <summary>
        /// The three withholding flags come from the fiscal record, not from the contact. They stay
        /// false when that record is missing, which cannot be told apart from a real "does not
        /// withhold".
        /// </summary>
        private bool _contratanteRetemIR = default(bool);
        private bool _contratanteRetemPCC = default(bool);
        private bool _contratanteRetemISS = default(bool);
        private bool _contratanteAtivo = default(bool);
        /// <summary>
        /// Yes/No text of the active flag: "Sim" when Ativo is true, "Não" otherwise. It stays
        /// empty when no contact was loaded, which tells "no contact" apart from "inactive".
        /// </summary>
        private string _contratanteAtivoString = string.Empty;
        private bool _contratanteMatrizFilial = default(bool);
        private string _contratanteObservacoes = string.Empty;
        private string _contratanteTelefone1Cobranca = string.Empty;
        private string _contratanteTelefone1DDDCobranca = string.Empty;
        private Guid _contratanteTelefone1TipoCobranca = Guid.Empty;
        /// <summary>
        /// Billing display phones follow the same "(DDD) - number" pattern, built from
        /// Telefone{n}CobrancaDDD and Telefone{n}Cobranca.
        /// </summary>
        private string _contratanteTelefoneCobranca1Completo = string.Empty;
        private string _contratanteTelefone2Cobranca = string.Empty;
        private string _contratanteTelefone2DDDCobranca = string.Empty;
        private Guid _contratanteTelefone2TipoCobranca = Guid.Empty;
        private string _contratanteTelefoneCobranca2Completo = string.Empty;
        private string _contratanteTelefone3Cobranca = string.Empty;
        private string _contratanteTelefone3DDDCobranca = string.Empty;
        private Guid _contratanteTelefone3TipoCobranca = Guid.Empty;
        private string _contratanteTelefoneCobranca3Completo = string.Empty;
        private bool _contratanteLeasing = default(bool);
        /// <summary>
        /// Combined document-and-name text taken directly from the contact's
        /// CpfCnpjNomeRazaoSocial; this class does not build it.
        /// </summary>
        private string _contratanteCpfCnpjRazaoSocial = string.Empty;

        //dados do proprietario

        private Guid _proprietarioId = Guid.Empty;
        /// <summary>
        /// Owner fields come from the contact whose id is Principal_ContatosProprietarioId. They
        /// mirror the contracting party's main fields but have no billing block and no withholding
        /// flags.
        /// </summary>
        private string _proprietarioCpfCnpj = string.Empty;
        private string _proprietarioNomeRazaoSocial = string.Empty;
        private string _proprietarioNomeFantasia = string.Empty;
        private string _proprietarioNomeReferencia = string.Empty;
        private string _proprietarioSituacao = string.Empty;
        private string _proprietarioDocumentoTipo = string.Empty;
        private string _proprietarioDocumentoNumero = string.Empty;
        private string _proprietarioInscricaoEstadual = string.Empty;
        private string _proprietarioInscricaoMunicipal = string.Empty;
        private string _proprietarioCEP = string.Empty;
        private string _proprietarioLogradouro = string.Empty;
        private string _proprietarioNumero = string.Empty;
        private string _proprietarioComplemento = string.Empty;
        private string _proprietarioBairro = string.Empty;
        private string _proprietarioMunicipio = string.Empty;
        /// <summary>
        /// Filled only from the owner's fiscal record; 0 when it is absent.
        /// </summary>
        private int _proprietarioMunicipioCodigo = default(int);
        private string _proprietarioUF = string.Empty;
        private string _proprietarioContatoNome = string.Empty;
        private string _proprietarioCargoContato = string.Empty;
        private string _proprietarioTelefone1 = string.Empty;
        private string _proprietarioTelefone1DDD = string.Empty;
        private Guid _proprietarioTelefone1Tipo = Guid.Empty;
        /// <summary>
        /// Built with the same "(DDD) - number" format as the other display phones.
        /// </summary>
        private string _proprietarioTelefone1Completo = string.Empty;
        private string _proprietarioTelefone2 = string.Empty;
        private string _proprietarioTelefone2DDD = string.Empty;
        private Guid _proprietarioTelefone2Tipo = Guid.Empty;
        private string _proprietarioTelefone2Completo = string.Empty;
        private string _proprietarioTelefone3 = string.Empty;
        private string _proprietarioTelefone3DDD = string.Empty;
        private Guid _proprietarioTelefone3Tipo = Guid.Empty;
        private string _proprietarioTelefone3Completo = string.Empty;
        private string _proprietarioRadio = string.Empty;
        private string _proprietarioEmail = string.Empty;
        private string _proprietarioSite = string.Empty;
        private bool _proprietarioAtivo = default(bool);
        /// <summary>
        /// "Sim"/"Não" for a loaded owner; empty when no owner was found.
        /// </summary>
        private string _proprietarioAtivoString = string.Empty;
        private bool _proprietarioMatrizFilial = default(bool);
        private string _proprietarioObservacoes = string.Empty;
        private bool _proprietarioLeasing = default(bool);
        private string _proprietarioCpfCnpjRazaoSocial = string.Empty;

        //dados do condutor

        private Guid _condutorId = Guid.Empty;
        /// <summary>
        /// Driver fields come from the contact whose id is Principal_ContatosCondutorId and use the
        /// same layout as the owner's fields.
        /// </summary>
        private string _condutorCpfCnpj = string.Empty;
        private string _condutorNomeRazaoSocial = string.Empty;
        private string _condutorNomeFantasia = string.Empty;
        private string _condutorNomeReferencia = string.Empty;
        private string _condutorSituacao = string.Empty;
        private string _condutorDocumentoTipo = string.Empty;
        private string _condutorDocumentoNumero = string.Empty;
        private string _condutorInscricaoEstadual = string.Empty;
        private string _condutorInscricaoMunicipal = string.Empty;
        private string _condutorCEP = string.Empty;
        private string _condutorLogradouro = string.Empty;
        private string _condutorNumero = string.Empty;
        private string _condutorComplemento = string.Empty;
        private string _condutorBairro = string.Empty;
        private string _condutorMunicipio = string.Empty;
        /// <summary>
        /// Filled only from the driver's fiscal record; 0 when it is absent.
        /// </summary>
        private int _condutorMunicipioCodigo = default(int);
        private string _condutorUF = string.Empty;
        private string _condutorContatoNome = string.Empty;
        private string _condutorCargoContato = string.Empty;
        private string _condutorTelefone1 = string.Empty;
        private string _condutorTelefone1DDD = string.Empty;
        private Guid _condutorTelefone1Tipo = Guid.Empty;
        /// <summary>
        /// Same "(DDD) - number" display format as the owner's phones.
        /// </summary>
        private string _condutorTelefone1Completo = string.Empty;
        private string _condutorTelefone2 = string.Empty;
        private string _condutorTelefone2DDD = string.Empty;
        private Guid _condutorTelefone2Tipo = Guid.Empty;
        private string _condutorTelefone2Completo = string.Empty;
        private string _condutorTelefone3 = string.Empty;
        private string _condutorTelefone3DDD = string.Empty;
        private Guid _condutorTelefone3Tipo = Guid.Empty;
        private string _condutorTelefone3Completo = string.Empty;
        private string _condutorRadio = string.Empty;
        private string _condutorEmail = string.Empty;
        private string _condutorSite = string.Empty;
        private bool _condutorAtivo = default(bool);
        /// <summary>
        /// "Sim"/"Não" for a loaded driver; empty when no driver was found.
        /// </summary>
        private string _condutorAtivoString = string.Empty;
        private bool _condutorMatrizFilial = default(bool);
        private string _condutorObservacoes = string.Empty;
        private bool _condutorLeasing = default(bool);
        private string _condutorCpfCnpjRazaoSocial = string.Empty;

        #endregion

        #region propriedades

        /// <summary>
        /// Every property has only a getter, so the row cannot be changed after construction. Each
        /// returns the matching field and may therefore return the field's empty or zero default.
        /// </summary>
        public string OrdemServicoNumeroDto
        {
            get { return _ordemServicoNumeroDto; }
        }
        public string AberturaInspecaoDto
        {
            get { return _aberturaInspecaoDto; }
        }
        public string VencimentoInspecaoDto
        {
            get { return _vencimentoInspecaoDto; }
        }
        public string NumeroDocumento
        {
            get { return _numeroDocumento; }
        }
        /// <summary>
        /// 0 when no service-order header was found.
        /// </summary>
        public int NfNumeroDto
        {
            get { return _nfNumeroDto; }
        }
        public decimal ValorDto
        {
            get { return _valorDto; }
        }
        public decimal DescontoDto
        {
            get { return _descontoDto; }
        }
        public string TipoServicoDto
        {
            get { return _tipoServicoDto; }
        }
        public string ServicoDto
        {
            get { return _servicoDto; }
        }
        public string SituacaoDto
        {
            get { return _situacaoDto; }
        }
        /// <summary>
        /// Copied from the item, not computed from ValorDto and DescontoDto.
        /// </summary>
        public decimal ValorLiquidoDto
        {
            get { return _valorLiquidoDto; }
        }
        public string PlacaDto
        {
            get { return _placaDto; }
        }
        public string ChassiDto
        {
            get { return _chassiDto; }
        }
        public string RenavamDto
        {
            get { return _renavamDto; }
        }
        public string MarcaModeloVersaoDto
        {
            get { return _marcaModeloVersaoDto; }
        }
        public string TipoVeiculoDto
        {
            get { return _tipoVeiculoDto; }
        }
        /// <summary>
        /// Returns the equipment's EquipamentoInspecao, or "NA" when that is null or empty, because
        /// the constructor overwrites the NumeroEquipamento value it assigned first.
        /// </summary>
        public string EquipamentoNumeroEquipamento
        {
            get { return _equipamentoNumeroEquipamento; }
        }
        public string EquipamentoFabricante
        {
            get { return _equipamentoFabricante; }
        }
        /// <summary>
        /// DateTime.MinValue when no equipment was loaded.
        /// </summary>
        public DateTime EquipamentoDataConstrucao
        {
            get { return _equipamentoDataConstrucao; }
        }

        public string EquipamentoDataConstrucaoString
        {
            get { return _equipamentoDataConstrucaoString; }
        }

        public int EquipamentoQtdInspecao
        {
            get { return _equipamentoQtdInspecao; }
        }
        /// <summary>
        /// Either "NA" or the equipment's own thickness text; see the constructor's branch on
        /// EspessuraMinimaNaoAplicavel.
        /// </summary>
        public string EquipamentoEspessuraMinima
        {
            get { return _equipamentoEspessuraMinima; }
        }
        public bool EquipamentoLocalizarMedidasEspessura
        {
            get { return _equipamentoLocalizarMedidasEspessura; }
        }

        /// <summary>
        /// Non-empty only when EquipamentoLocalizarMedidasEspessura is true.
        /// </summary>
        public string EquipamentoLocalizarMedidasEspessuraString
        {
            get { return _equipamentoLocalizarMedidasEspessuraString; }
        }

        public string EquipamentoCalotas
        {
            get { return _equipamentoCalotas; }
        }
        public string EquipamentoCostados
        {
            get { return _equipamentoCostados; }
        }
        public string EquipamentoOsNumero
        {
            get { return _equipamentoOsNumero; }
        }
        public string EquipamentoPlaca
        {
            get { return _equipamentoPlaca; }
        }
        public string EquipamentoChassi
        {
            get { return _equipamentoChassi; }
        }
        public int EquipamentoChassiTipoRemarcacao
        {
            get { return _equipamentoChassiTipoRemarcacao; }
        }
        public bool EquipamentoChassiRemarcado
        {
            get { return _equipamentoChassiRemarcado; }
        }
        public bool EquipamentoVerificaCarro0
        {
            get { return _equipamentoVerificaCarro0; }
        }
        public string EquipamentoCronotacografo
        {
            get { return _equipamentoCronotacografo; }
        }
        public string EquipamentoTipoEquipamento
        {
            get { return _equipamentoTipoEquipamento; }
        }
        public string EquipamentoAplicadorRevestimento
        {
            get { return _equipamentoAplicadorRevestimento; }
        }
        public string EquipamentoRevestimento
        {
            get { return _equipamentoRevestimento; }
        }
        public string EquipamentoRenavam
        {
            get { return _equipamentoRenavam; }
        }
        /// <summary>
        /// Guid.Empty when the header's contracting-party lookup returned no rows.
        /// </summary>
        public Guid ContratanteId
        {
            get { return _contratanteId; }
        }
        public string ContratanteCpfCnpj
        {
            get { return _contratanteCpfCnpj; }
        }
        public string ContratanteNomeRazaoSocial
        {
            get { return _contratanteNomeRazaoSocial; }
        }
        public string ContratanteNomeFantasia
        {
            get { return _contratanteNomeFantasia; }
        }
        public string ContratanteNomeReferencia
        {
            get { return _contratanteNomeReferencia; }
        }
        public string ContratanteSituacao
        {
            get { return _contratanteSituacao; }
        }
        public string ContratanteDocumentoTipo
        {
            get { return _contratanteDocumentoTipo; }
        }
        public string ContratanteDocumentoNumero
        {
            get { return _contratanteDocumentoNumero; }
        }
        public string ContratanteInscricaoEstadual
        {
            get { return _contratanteInscricaoEstadual; }
        }
        public string ContratanteInscricaoMunicipal
        {
            get { return _contratanteInscricaoMunicipal; }
        }
        public string ContratanteCEP
        {
            get { return _contratanteCEP; }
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
        public string ContratanteBairro
        {
            get { return _contratanteBairro; }
        }
        public string ContratanteMunicipio
        {
            get { return _contratanteMunicipio; }
        }
        /// <summary>
        /// 0 when the fiscal record is missing, even if the contact itself was loaded.
        /// </summary>
        public int ContratanteMunicipioCodigo
        {
            get { return _contratanteMunicipioCodigo; }
        }
        public string ContratanteUF
        {
            get { return _contratanteUF; }
        }
        public string ContratanteContatoNome
        {
            get { return _contratanteContatoNome; }
        }
        public string ContratanteCargoContato
        {
            get { return _contratanteCargoContato; }
        }
        public string ContratanteTelefone1
        {
            get { return _contratanteTelefone1; }
        }
        public string ContratanteTelefone1DDD
        {
            get { return _contratanteTelefone1DDD; }
        }
        public Guid ContratanteTelefone1Tipo
        {
            get { return _contratanteTelefone1Tipo; }
        }
        public string ContratanteTelefone1Completo
        {
            get { return _contratanteTelefone1Completo; }
        }
        public string ContratanteTelefone2
        {
            get { return _contratanteTelefone2; }
        }
        public string ContratanteTelefone2DDD
        {
            get { return _contratanteTelefone2DDD; }
        }
        public Guid ContratanteTelefone2Tipo
        {
            get { return _contratanteTelefone2Tipo; }
        }
        public string ContratanteTelefone2Completo
        {
            get { return _contratanteTelefone2Completo; }
        }
        public string ContratanteTelefone3
        {
            get { return _contratanteTelefone3; }
        }
        public string ContratanteTelefone3DDD
        {
            get { return _contratanteTelefone3DDD; }
        }
        public Guid ContratanteTelefone3Tipo
        {
            get { return _contratanteTelefone3Tipo; }
        }
        public string ContratanteTelefone3Completo
        {
            get { return _contratanteTelefone3Completo; }
        }
        public string ContratanteRadio
        {
            get { return _contratanteRadio; }
        }
        public string ContratanteEmail
        {
            get { return _contratanteEmail; }
        }
        public string ContratanteSite
        {
            get { return _contratanteSite; }
        }
        public string ContratanteCEPCobranca
        {
            get { return _contratanteCEPCobranca; }
        }
        public string ContratanteLogradouroCobranca
        {
            get { return _contratanteLogradouroCobranca; }
        }
        public string ContratanteNumeroCobranca
        {
            get { return _contratanteNumeroCobranca; }
        }
        public string ContratanteComplementoCobranca
        {
            get { return _contratanteComplementoCobranca; }
        }
        public string ContratanteBairroCobranca
        {
            get { return _contratanteBairroCobranca; }
        }
        public string ContratanteMunicipioCobranca
        {
            get { return _contratanteMunicipioCobranca; }
        }
        public string ContratanteUFCobranca
        {
            get { return _contratanteUFCobranca; }
        }
        public string ContratanteContatoCobranca
        {
            get { return _contratanteContatoCobranca; }
        }
        public string ContratanteCargoContatoCobranca
        {
            get { return _contratanteCargoContatoCobranca; }
        }
        public string ContratanteRadioCobranca
        {
            get { return _contratanteRadioCobranca; }
        }
        public string ContratanteEmailCobranca
        {
            get { return _contratanteEmailCobranca; }
        }
        /// <summary>
        /// False both when the fiscal record says so and when no fiscal record was found.
        /// </summary>
        public bool ContratanteRetemIR
        {
            get { return _contratanteRetemIR; }
        }
        public bool ContratanteRetemPCC
        {
            get { return _contratanteRetemPCC; }
        }
        public bool ContratanteRetemISS
        {
            get { return _contratanteRetemISS; }
        }
        public bool ContratanteAtivo
        {
            get { return _contratanteAtivo; }
        }
        public string ContratanteAtivoString
        {
            get { return _contratanteAtivoString; }
        }
        public bool ContratanteMatrizFilial
        {
            get { return _contratanteMatrizFilial; }
        }
        public string ContratanteObservacoes
        {
            get { return _contratanteObservacoes; }
        }
        public string ContratanteTelefone1Cobranca
        {
            get { return _contratanteTelefone1Cobranca; }
        }
        public string ContratanteTelefone1DDDCobranca
        {
            get { return _contratanteTelefone1DDDCobranca; }
        }
        public Guid ContratanteTelefone1TipoCobranca
        {
            get { return _contratanteTelefone1TipoCobranca; }
        }
        /// <summary>
        /// Display text of the first billing phone in "(DDD) - number" form.
        /// </summary>
        public string ContratanteTelefoneCobranca1Completo
        {
            get { return _contratanteTelefoneCobranca1Completo; }
        }
        public string ContratanteTelefone2Cobranca
        {
            get { return _contratanteTelefone2Cobranca; }
        }
        public string ContratanteTelefone2DDDCobranca
        {
            get { return _contratanteTelefone2DDDCobranca; }
        }
        public Guid ContratanteTelefone2TipoCobranca
        {
            get { return _contratanteTelefone2TipoCobranca; }
        }
        public string ContratanteTelefoneCobranca2Completo
        {
            get { return _contratanteTelefoneCobranca2Completo; }
        }
        public string ContratanteTelefone3Cobranca
        {
            get { return _contratanteTelefone3Cobranca; }
        }
        public string ContratanteTelefone3DDDCobranca
        {
            get { return _contratanteTelefone3DDDCobranca; }
        }
        public Guid ContratanteTelefone3TipoCobranca
        {
            get { return _contratanteTelefone3TipoCobranca; }
        }
        public string ContratanteTelefoneCobranca3Completo
        {
            get { return _contratanteTelefoneCobranca3Completo; }
        }
        public bool ContratanteLeasing
        {
            get { return _contratanteLeasing; }
        }
        public string ContratanteCpfCnpjRazaoSocial
        {
            get { return _contratanteCpfCnpjRazaoSocial; }
        }
        /// <summary>
        /// Guid.Empty when no owner contact was found.
        /// </summary>
        public Guid ProprietarioId
        {
            get { return _proprietarioId; }
        }
        public string ProprietarioCpfCnpj
        {
            get { return _proprietarioCpfCnpj; }
        }
        public string ProprietarioNomeRazaoSocial
        {
            get { return _proprietarioNomeRazaoSocial; }
        }
        public string ProprietarioNomeFantasia
        {
            get { return _proprietarioNomeFantasia; }
        }
        public string ProprietarioNomeReferencia
        {
            get { return _proprietarioNomeReferencia; }
        }
        public string ProprietarioSituacao
        {
            get { return _proprietarioSituacao; }
        }
        public string ProprietarioDocumentoTipo
        {
            get { return _proprietarioDocumentoTipo; }
        }
        public string ProprietarioDocumentoNumero
        {
            get { return _proprietarioDocumentoNumero; }
        }
        public string ProprietarioInscricaoEstadual
        {
            get { return _proprietarioInscricaoEstadual; }
        }
        public string ProprietarioInscricaoMunicipal
        {
            get { return _proprietarioInscricaoMunicipal; }
        }
        public string ProprietarioCEP
        {
            get { return _proprietarioCEP; }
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
        public string ProprietarioBairro
        {
            get { return _proprietarioBairro; }
        }
        public string ProprietarioMunicipio
        {
            get { return _proprietarioMunicipio; }
        }
        public int ProprietarioMunicipioCodigo
        {
            get { return _proprietarioMunicipioCodigo; }
        }
        public string ProprietarioUF
        {
            get { return _proprietarioUF; }
        }
        public string ProprietarioContatoNome
        {
            get { return _proprietarioContatoNome; }
        }
        public string ProprietarioCargoContato
        {
            get { return _proprietarioCargoContato; }
        }
        public string ProprietarioTelefone1
        {
            get { return _proprietarioTelefone1; }
        }
        public string ProprietarioTelefone1DDD
        {
            get { return _proprietarioTelefone1DDD; }
        }
        public Guid ProprietarioTelefone1Tipo
        {
            get { return _proprietarioTelefone1Tipo; }
        }
        public string ProprietarioTelefone1Completo
        {
            get { return _proprietarioTelefone1Completo; }
        }
        public string ProprietarioTelefone2
        {
            get { return _proprietarioTelefone2; }
        }
        public string ProprietarioTelefone2DDD
        {
            get { return _proprietarioTelefone2DDD; }
        }
        public Guid ProprietarioTelefone2Tipo
        {
            get { return _proprietarioTelefone2Tipo; }
        }
        public string ProprietarioTelefone2Completo
        {
            get { return _proprietarioTelefone2Completo; }
        }
        public string ProprietarioTelefone3
        {
            get { return _proprietarioTelefone3; }
        }
        public string ProprietarioTelefone3DDD
        {
            get { return _proprietarioTelefone3DDD; }
        }
        public Guid ProprietarioTelefone3Tipo
        {
            get { return _proprietarioTelefone3Tipo; }
        }
        public string ProprietarioTelefone3Completo
        {
            get { return _proprietarioTelefone3Completo; }
        }
        public string ProprietarioRadio
        {
            get { return _proprietarioRadio; }
        }
        public string ProprietarioEmail
        {
            get { return _proprietarioEmail; }
        }
        public string ProprietarioSite
        {
            get { return _proprietarioSite; }
        }
        public bool ProprietarioAtivo
        {
            get { return _proprietarioAtivo; }
        }
        public string ProprietarioAtivoString
        {
            get { return _proprietarioAtivoString; }
        }
        public bool ProprietarioMatrizFilial
        {
            get { return _proprietarioMatrizFilial; }
        }
        public string ProprietarioObservacoes
        {
            get { return _proprietarioObservacoes; }
        }
        public bool ProprietarioLeasing
        {
            get { return _proprietarioLeasing; }
        }
        public string ProprietarioCpfCnpjRazaoSocial
        {
            get { return _proprietarioCpfCnpjRazaoSocial; }
        }
        /// <summary>
        /// Guid.Empty when no driver contact was found.
        /// </summary>
        public Guid CondutorId
        {
            get { return _condutorId; }
        }
        public string CondutorCpfCnpj
        {
            get { return _condutorCpfCnpj; }
        }
        public string CondutorNomeRazaoSocial
        {
            get { return _condutorNomeRazaoSocial; }
        }
        public string CondutorNomeFantasia
        {
            get { return _condutorNomeFantasia; }
        }
        public string CondutorNomeReferencia
        {
            get { return _condutorNomeReferencia; }
        }
        public string CondutorSituacao
        {
            get { return _condutorSituacao; }
        }
        public string CondutorDocumentoTipo
        {
            get { return _condutorDocumentoTipo; }
        }
        public string CondutorDocumentoNumero
        {
            get { return _condutorDocumentoNumero; }
        }
        public string CondutorInscricaoEstadual
        {
            get { return _condutorInscricaoEstadual; }
        }
        public string CondutorInscricaoMunicipal
        {
            get { return _condutorInscricaoMunicipal; }
        }
        public string CondutorCEP
        {
            get { return _condutorCEP; }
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
        public string CondutorBairro
        {
            get { return _condutorBairro; }
        }
        public string CondutorMunicipio
        {
            get { return _condutorMunicipio; }
        }
        public int CondutorMunicipioCodigo
        {
            get { return _condutorMunicipioCodigo; }
        }
        public string CondutorUF
        {
            get { return _condutorUF; }
        }
        public string CondutorContatoNome
        {
            get { return _condutorContatoNome; }
        }
        public string CondutorCargoContato
        {
            get { return _condutorCargoContato; }
        }
        public string CondutorTelefone1
        {
            get { return _condutorTelefone1; }
        }
        public string CondutorTelefone1DDD
        {
            get { return _condutorTelefone1DDD; }
        }
        public Guid CondutorTelefone1Tipo
        {
            get { return _condutorTelefone1Tipo; }
        }
        public string CondutorTelefone1Completo
        {
            get { return _condutorTelefone1Completo; }
        }
        public string CondutorTelefone2
        {
            get { return _condutorTelefone2; }
        }
        public string CondutorTelefone2DDD
        {
            get { return _condutorTelefone2DDD; }
        }
        public Guid CondutorTelefone2Tipo
        {
            get { return _condutorTelefone2Tipo; }
        }
        public string CondutorTelefone2Completo
        {
            get { return _condutorTelefone2Completo; }
        }
        public string CondutorTelefone3
        {
            get { return _condutorTelefone3; }
        }
        public string CondutorTelefone3DDD
        {
            get { return _condutorTelefone3DDD; }
        }
        public Guid CondutorTelefone3Tipo
        {
            get { return _condutorTelefone3Tipo; }
        }
        public string CondutorTelefone3Completo
        {
            get { return _condutorTelefone3Completo; }
        }
        public string CondutorRadio
        {
            get { return _condutorRadio; }
        }
        public string CondutorEmail
        {
            get { return _condutorEmail; }
        }
        public string CondutorSite
        {
            get { return _condutorSite; }
        }
        public bool CondutorAtivo
        {
            get { return _condutorAtivo; }
        }
        public string CondutorAtivoString
        {
            get { return _condutorAtivoString; }
        }
        public bool CondutorMatrizFilial
        {
            get { return _condutorMatrizFilial; }
        }
        public string CondutorObservacoes
        {
            get { return _condutorObservacoes; }
        }
        public bool CondutorLeasing
        {
            get { return _condutorLeasing; }
        }
        public string CondutorCpfCnpjRazaoSocial
        {
            get { return _condutorCpfCnpjRazaoSocial; }
        }

        #endregion

        #region construtor
        /// <summary>
        /// Fills the fields in two stages. First come the lookups, each reduced to its first row or
        /// null. Then the copying, in the order header, item, vehicle, equipment, owner,
        /// contracting party, driver. The item must not be null: its service-order id is read on
        /// the first line, so a null item throws NullReferenceException.
        /// </summary>
        private InspecoesRealizadasDTO(OrdemServicoItemViewChildInfo item)
        {
            // The header is looked up first because every later contact, vehicle and equipment
            // lookup needs its ids.
            OrdemServicoViewListInfo viewOsList = OrdemServicoViewListInfo.GetById(item.SIVPP_OrdensServicoId);
            OrdemServicoViewChildInfo viewOs = null;

            // Only the first row is used. If the lookup returns several rows, the rest are ignored
            // and the list's own order decides which one wins.
            if (viewOsList.Count > 0)
            {
                viewOs = viewOsList[0];
            }

            // Everything below runs only when the header exists. Without it the object is returned
            // with all defaults, including the item's own values such as Valor, even though those
            // do not depend on the header.
            if (viewOs != null)
            {
                // The inspection documents are looked up by the item's id, not the header's, so
                // each item of one service order can have its own document.
                CIPPViewListInfo cippList = CIPPViewListInfo.GetByOrdemServicoItemId(item.Id);
                CIPPViewChildInfo cipp = null;
                if (cippList.Count > 0)
                {
                    cipp = cippList[0];
                }

                // The CIV is fetched even when a CIPP was found, and the later copy prefers the
                // CIV.
                CIVViewListInfo civList = CIVViewListInfo.GetByOrdemServicoItemId(item.Id);
                CIVViewChildInfo civ = null;
                if (civList.Count > 0)
                {
                    civ = civList[0];
                }

                // Each contact is looked up twice: once in the contact list for personal and
                // address data, and once in the fiscal list under the same id for the municipality
                // code and, for the contracting party, the withholding flags.
                PrincipalLibrary.Contatos.ContatoViewListInfo contratanteList =
                    PrincipalLibrary.Contatos.ContatoViewListInfo.GetById(viewOs.Principal_ContatosContratanteId);
                PrincipalLibrary.Contatos.Contato contratante = null;
                if (contratanteList.Count > 0)
                {
                    contratante = contratanteList[0];
                }

                // The fiscal record is looked up by the same id as the contact. The two results
                // are checked separately, so either can be present without the other.
                FiscalLibrary.ContatosDadosFiscais.ContatoDadoFiscalViewListInfo contratanteListDadoFiscal =
                    FiscalLibrary.ContatosDadosFiscais.ContatoDadoFiscalViewListInfo.GetById(viewOs.Principal_ContatosContratanteId);
                FiscalLibrary.ContatosDadosFiscais.ContatoDadoFiscalViewChildInfo contratanteDadoFiscal = null;
                if (contratanteListDadoFiscal.Count > 0)
                {
                    contratanteDadoFiscal = contratanteListDadoFiscal[0];
                }

                // Owner lookup uses the header's Principal_ContatosProprietarioId, following the
                // same first-row-or-null rule.
                PrincipalLibrary.Contatos.ContatoViewListInfo proprietarioList =
                    PrincipalLibrary.Contatos.ContatoViewListInfo.GetById(viewOs.Principal_ContatosProprietarioId);
                PrincipalLibrary.Contatos.Contato proprietario = null;
                if (proprietarioList.Count > 0)
                {
                    proprietario = proprietarioList[0];
                }

                // Owner fiscal record, used later only for the municipality code.
                FiscalLibrary.ContatosDadosFiscais.ContatoDadoFiscalViewListInfo proprietarioListDadoFiscal =
                    FiscalLibrary.ContatosDadosFiscais.ContatoDadoFiscalViewListInfo.GetById(viewOs.Principal_ContatosProprietarioId);
                FiscalLibrary.ContatosDadosFiscais.ContatoDadoFiscalViewChildInfo proprietarioDadoFiscal = null;
                if (proprietarioListDadoFiscal.Count > 0)
                {
                    proprietarioDadoFiscal = proprietarioListDadoFiscal[0];
                }

                // Driver lookup uses the header's Principal_ContatosCondutorId.
                PrincipalLibrary.Contatos.ContatoViewListInfo condutorList =
                    PrincipalLibrary.Contatos.ContatoViewListInfo.GetById(viewOs.Principal_ContatosCondutorId);
                PrincipalLibrary.Contatos.Contato condutor = null;
                if (condutorList.Count > 0)
                {
                    condutor = condutorList[0];
                }

                // Driver fiscal record, used later only for the municipality code.
                FiscalLibrary.ContatosDadosFiscais.ContatoDadoFiscalViewListInfo condutorListDadoFiscal =
                    FiscalLibrary.ContatosDadosFiscais.ContatoDadoFiscalViewListInfo.GetById(viewOs.Principal_ContatosCondutorId);
                FiscalLibrary.ContatosDadosFiscais.ContatoDadoFiscalViewChildInfo condutorDadoFiscal = null;
                if (condutorListDadoFiscal.Count > 0)
                {
                    condutorDadoFiscal = condutorListDadoFiscal[0];
                }

                // The vehicle is found by the header's id, not the item's, so every item of the
                // same service order reports the same vehicle.
                VeiculoViewListInfo veiculoList = VeiculoViewListInfo.GetByOrdemServicoId(viewOs.Id);
                VeiculoViewChildInfo veiculo = null;
                if (veiculoList.Count > 0)
                {
                    veiculo = veiculoList[0];
                }

                // The equipment is also found by the header's id, so items of one order share the
                // same equipment data.
                EquipamentoViewListInfo equipamentoList = EquipamentoViewListInfo.GetByOrdemServicoId(viewOs.Id);
                EquipamentoViewChildInfo equipamento = null;
                if (equipamentoList.Count > 0)
                {
                    equipamento = equipamentoList[0];
                }

                // dados do cabeçalho da os
                this._nfNumeroDto = viewOs.NotaFiscal;

                // dados do item
                this._ordemServicoNumeroDto = item.SIVPP_OrdensServicoNumero;
                // Item data is copied without null checks on the item's properties. The header's
                // NotaFiscal, assigned just above, is the only header value copied directly.
                this._aberturaInspecaoDto = item.DataAberturaString;
                // CIV takes priority. When both documents exist, the CIPP's date and number are
                // ignored; with neither, both fields keep their empty defaults.
                if (civ != null)
                {
                    this._vencimentoInspecaoDto = civ.DataVencimentoString;
                    this._numeroDocumento = civ.NumeroCIV;
                }
                else if (cipp != null)
                {
                    // CIPP is used only when no CIV row was found for this item.
                    this._vencimentoInspecaoDto = cipp.DataVencimentoString;
                    this._numeroDocumento = cipp.NumeroCIPP;
                }
                // Value, discount, service type, service name, status and net value come straight
                // from the item's properties.
                this._valorDto = item.Valor;
                this._descontoDto = item.Desconto;
                this._tipoServicoDto = item.TipoServico;
                this._servicoDto = item.NomeServico;
                this._situacaoDto = item.SituacaoValor;
                this._valorLiquidoDto = item.ValorLiquido;

                // dados do veículo
                if (veiculo != null)
                {
                    // With no vehicle row, these five fields remain empty strings.
                    this._placaDto = veiculo.Placa;
                    this._chassiDto = veiculo.Chassi;
                    this._renavamDto = veiculo.Renavam;
                    this._marcaModeloVersaoDto = veiculo.MarcaModeloVersao;
                    this._tipoVeiculoDto = veiculo.EspecieTipoVeiculo;
                }

                // dados do equipamento
                if (equipamento != null)
                {
                    // Equipment values are copied one by one. Two of them are converted or
                    // replaced below: EspessuraMinima and NumeroEquipamento.
                    this._equipamentoAplicadorRevestimento = equipamento.AplicadorRevestimento;
                    // ToString() turns these two equipment values into text for the report.
                    this._equipamentoCalotas = equipamento.Calotas.ToString();
                    this._equipamentoChassi = equipamento.Chassi;
                    this._equipamentoChassiRemarcado = equipamento.ChassiRemarcado;
                    this._equipamentoChassiTipoRemarcacao = equipamento.ChassiTipoRemarcacao;
                    this._equipamentoCostados = equipamento.Costados.ToString();
                    this._equipamentoCronotacografo = equipamento.Cronotacografo;
                    // Both the raw date and its text form are kept, so the report can use either
                    // one.
                    this._equipamentoDataConstrucao = equipamento.DataConstrucao;
                    this._equipamentoDataConstrucaoString = equipamento.DataConstrucaoString;
                    this._equipamentoFabricante = equipamento.Fabricante;
                    // When minimum thickness is not applicable, the fixed text "NA" replaces the
                    // numeric text, so the report never shows a meaningless value.
                    if (equipamento.EspessuraMinimaNaoAplicavel)
                    {
                        this._equipamentoEspessuraMinima = "NA";
                    }
                    else
                    {
                        this._equipamentoEspessuraMinima = equipamento.EspessuraMinimaString;
                    }

                    this._equipamentoLocalizarMedidasEspessura = equipamento.LocalizarMedidasEspessura;
                    // No else branch: when the flag is false, the string field keeps its empty
                    // default.
                    if (equipamento.LocalizarMedidasEspessura)
                    {
                        this._equipamentoLocalizarMedidasEspessuraString = "As localizações das espessuras mínimas estão descritas na grade do relatório de inspeção";
                    }

                    // This value is replaced below by EquipamentoInspecao or "NA". Whatever
                    // NumeroEquipamento holds never reaches the finished object.
                    this._equipamentoNumeroEquipamento = equipamento.NumeroEquipamento;
                    this._equipamentoOsNumero = equipamento.NumeroOs;
                    this._equipamentoPlaca = equipamento.Placa;
                    this._equipamentoQtdInspecao = equipamento.QtdInspecao;
                    this._equipamentoRenavam = equipamento.Renavam;
                    this._equipamentoTipoEquipamento = equipamento.TipoEquipamento;
                    this._equipamentoVerificaCarro0 = equipamento.VerificaCarro0;

                    // Final source of the equipment number shown in the report. Because this
                    // assignment comes after the one above, moving it earlier would let
                    // NumeroEquipamento win instead.
                    this._equipamentoNumeroEquipamento = equipamento.EquipamentoInspecao;
                    // A null or empty EquipamentoInspecao becomes "NA". For example, an empty
                    // string replaces the just-assigned "" with "NA", so the property is never
                    // left blank when equipment exists.
                    if (string.IsNullOrEmpty(equipamento.EquipamentoInspecao))
                    {
                        this._equipamentoNumeroEquipamento = "NA";
                    }
                }

                // dados do proprietario
                if (proprietario != null)
                {
                    // Owner fields are copied only when the owner contact was found; otherwise
                    // they all keep their defaults.
                    this._proprietarioAtivo = proprietario.Ativo;
                    // Turns the bool into the report's "Sim"/"Não" text while keeping the raw bool
                    // in its own field.
                    this._proprietarioAtivoString = proprietario.Ativo ? "Sim" : "Não";
                    this._proprietarioBairro = proprietario.Bairro;
                    this._proprietarioCargoContato = proprietario.CargoContato;
                    this._proprietarioCEP = proprietario.Cep;
                    this._proprietarioComplemento = proprietario.Complemento;
                    this._proprietarioContatoNome = proprietario.ContatoNome;
                    this._proprietarioCpfCnpj = proprietario.CpfCnpj;
                    this._proprietarioDocumentoNumero = proprietario.DocumentoNumero;
                    this._proprietarioDocumentoTipo = proprietario.DocumentoTipo;
                    this._proprietarioEmail = proprietario.Email;
                    this._proprietarioId = proprietario.Id;
                    this._proprietarioInscricaoEstadual = proprietario.InscricaoEstadual;
                    this._proprietarioInscricaoMunicipal = proprietario.InscricaoMunicipal;
                    this._proprietarioLeasing = proprietario.Leasing;
                    this._proprietarioLogradouro = proprietario.Logradouro;
                    this._proprietarioMatrizFilial = proprietario.MatrizFilial;
                    this._proprietarioMunicipio = proprietario.Municipio;
                    // The IBGE municipality code comes from the fiscal record, not from the
                    // contact. It is read only when that fiscal record was found.
                    if (proprietarioDadoFiscal != null)
                    {
                        this._proprietarioMunicipioCodigo = proprietarioDadoFiscal.MunicipioCodigoIBGE;
                    }
                    this._proprietarioNomeFantasia = proprietario.NomeFantasia;
                    this._proprietarioNomeRazaoSocial = proprietario.NomeRazaoSocial;
                    this._proprietarioNomeReferencia = proprietario.NomeReferencia;
                    this._proprietarioNumero = proprietario.Numero;
                    this._proprietarioObservacoes = proprietario.Observacoes;
                    this._proprietarioRadio = proprietario.Radio;
                    this._proprietarioSite = proprietario.Site;
                    this._proprietarioSituacao = proprietario.Situacao;
                    this._proprietarioTelefone1 = proprietario.Telefone1;
                    // Each display phone pairs the DDD and number, for example "(21) - 2222-0000".
                    // The raw number and DDD are also stored separately.
                    this._proprietarioTelefone1Completo = string.Format("({0}) - {1}", proprietario.Telefone1DDD, proprietario.Telefone1);
                    this._proprietarioTelefone1DDD = proprietario.Telefone1DDD;
                    this._proprietarioTelefone2 = proprietario.Telefone2;
                    this._proprietarioTelefone2Completo = string.Format("({0}) - {1}", proprietario.Telefone2DDD, proprietario.Telefone2);
                    this._proprietarioTelefone2DDD = proprietario.Telefone2DDD;
                    this._proprietarioTelefone3 = proprietario.Telefone3;
                    this._proprietarioTelefone3Completo = string.Format("({0}) - {1}", proprietario.Telefone3DDD, proprietario.Telefone3);
                    this._proprietarioTelefone3DDD = proprietario.Telefone3DDD;
                    this._proprietarioUF = proprietario.UF;

                    // Combined document-and-name text, read from the contact's
                    // CpfCnpjNomeRazaoSocial property.
                    this._proprietarioCpfCnpjRazaoSocial = proprietario.CpfCnpjNomeRazaoSocial;
                }

                // dados do contratante
                if (contratante != null)
                {
                    // The contracting party is copied after the owner, but the two write different
                    // fields, so their order does not change the result.
                    this._contratanteAtivo = contratante.Ativo;
                    this._contratanteAtivoString = contratante.Ativo ? "Sim" : "Não";
                    this._contratanteBairro = contratante.Bairro;
                    this._contratanteBairroCobranca = contratante.BairroCobranca;
                    this._contratanteCargoContato = contratante.CargoContato;
                    this._contratanteCargoContatoCobranca = contratante.CargoContatoCobranca;
                    this._contratanteCEP = contratante.Cep;
                    this._contratanteCEPCobranca = contratante.CEPCobranca;
                    this._contratanteComplemento = contratante.Complemento;
                    this._contratanteComplementoCobranca = contratante.ComplementoCobranca;
                    this._contratanteContatoCobranca = contratante.ContatoCobranca;
                    this._contratanteContatoNome = contratante.ContatoNome;
                    this._contratanteCpfCnpj = contratante.CpfCnpj;
                    this._contratanteDocumentoNumero = contratante.DocumentoNumero;
                    this._contratanteDocumentoTipo = contratante.DocumentoTipo;
                    this._contratanteEmail = contratante.Email;
                    this._contratanteEmailCobranca = contratante.EmailCobranca;
                    this._contratanteId = contratante.Id;
                    this._contratanteInscricaoEstadual = contratante.InscricaoEstadual;
                    this._contratanteInscricaoMunicipal = contratante.InscricaoMunicipal;
                    this._contratanteLeasing = contratante.Leasing;
                    this._contratanteLogradouro = contratante.Logradouro;
                    this._contratanteLogradouroCobranca = contratante.LogradouroCobranca;
                    this._contratanteMatrizFilial = contratante.MatrizFilial;
                    this._contratanteMunicipio = contratante.Municipio;
                    this._contratanteMunicipioCobranca = contratante.MunicipioCobranca;
                    // Same fiscal-record rule as for the owner: the municipality code is read only
                    // when the fiscal row was found.
                    if (contratanteDadoFiscal != null)
                    {
                        this._contratanteMunicipioCodigo = contratanteDadoFiscal.MunicipioCodigoIBGE;
                    }
                    this._contratanteNomeFantasia = contratante.NomeFantasia;
                    this._contratanteNomeRazaoSocial = contratante.NomeRazaoSocial;
                    this._contratanteNomeReferencia = contratante.NomeReferencia;
                    this._contratanteNumero = contratante.Numero;
                    this._contratanteNumeroCobranca = contratante.NumeroCobranca;
                    this._contratanteObservacoes = contratante.Observacoes;
                    this._contratanteRadio = contratante.Radio;
                    this._contratanteRadioCobranca = contratante.RadioCobranca;
                    // The withholding flags come from a second check of the same fiscal record.
                    // With no record, all three stay false.
                    if (contratanteDadoFiscal != null)
                    {
                        this._contratanteRetemIR = contratanteDadoFiscal.RetemIR;
                        this._contratanteRetemISS = contratanteDadoFiscal.RetemISS;
                        this._contratanteRetemPCC = contratanteDadoFiscal.RetemPCC;
                    }
                    this._contratanteSite = contratante.Site;
                    this._contratanteSituacao = contratante.Situacao;
                    this._contratanteTelefone1 = contratante.Telefone1;
                    this._contratanteTelefone1Cobranca = contratante.Telefone1Cobranca;
                    // Main phones use Telefone{n}DDD and Telefone{n}. The billing phones below use
                    // the Telefone{n}CobrancaDDD and Telefone{n}Cobranca properties.
                    this._contratanteTelefone1Completo = string.Format("({0}) - {1}", contratante.Telefone1DDD, contratante.Telefone1);
                    this._contratanteTelefone1DDD = contratante.Telefone1DDD;
                    this._contratanteTelefone1DDDCobranca = contratante.Telefone1CobrancaDDD;
                    this._contratanteTelefone2 = contratante.Telefone2;
                    this._contratanteTelefone2Cobranca = contratante.Telefone2Cobranca;
                    this._contratanteTelefone2Completo = string.Format("({0}) - {1}", contratante.Telefone2DDD, contratante.Telefone2);
                    this._contratanteTelefone2DDD = contratante.Telefone2DDD;
                    this._contratanteTelefone2DDDCobranca = contratante.Telefone2CobrancaDDD;
                    this._contratanteTelefone3 = contratante.Telefone3;
                    this._contratanteTelefone3Cobranca = contratante.Telefone3Cobranca;
                    this._contratanteTelefone3Completo = string.Format("({0}) - {1}", contratante.Telefone3DDD, contratante.Telefone3);
                    this._contratanteTelefone3DDD = contratante.Telefone3DDD;
                    this._contratanteTelefone3DDDCobranca = contratante.Telefone3CobrancaDDD;
                    // Billing display phones, built in the same "(DDD) - number" form from the
                    // billing DDD and number.
                    this._contratanteTelefoneCobranca1Completo = string.Format("({0}) - {1}", contratante.Telefone1CobrancaDDD, contratante.Telefone1Cobranca);
                    this._contratanteTelefoneCobranca2Completo = string.Format("({0}) - {1}", contratante.Telefone2CobrancaDDD, contratante.Telefone2Cobranca);
                    this._contratanteTelefoneCobranca3Completo = string.Format("({0}) - {1}", contratante.Telefone3CobrancaDDD, contratante.Telefone3Cobranca);
                    this._contratanteUF = contratante.UF;
                    this._contratanteUFCobranca = contratante.UFCobranca;

                    // Combined document-and-name text for the contracting party, taken as-is from
                    // the contact.
                    this._contratanteCpfCnpjRazaoSocial = contratante.CpfCnpjNomeRazaoSocial;
                }

                // dados do condutor
                if (condutor != null)
                {
                    // Driver fields are copied last and only when the driver contact was found.
                    // There is no billing or withholding data for this contact.
                    this._condutorAtivo = condutor.Ativo;
                    this._condutorAtivoString = condutor.Ativo ? "Sim" : "Não";
                    this._condutorBairro = condutor.Bairro;
                    this._condutorCargoContato = condutor.CargoContato;
                    this._condutorCEP = condutor.Cep;
                    this._condutorComplemento = condutor.Complemento;
                    this._condutorContatoNome = condutor.ContatoNome;
                    this._condutorCpfCnpj = condutor.CpfCnpj;
                    // Assigned earlier in the block than the other two contacts' equivalent, but
                    // it is the same direct copy of CpfCnpjNomeRazaoSocial.
                    this._condutorCpfCnpjRazaoSocial = condutor.CpfCnpjNomeRazaoSocial;
                    this._condutorDocumentoNumero = condutor.DocumentoNumero;
                    this._condutorDocumentoTipo = condutor.DocumentoTipo;
                    this._condutorEmail = condutor.Email;
                    this._condutorId = condutor.Id;
                    this._condutorInscricaoEstadual = condutor.InscricaoEstadual;
                    this._condutorInscricaoMunicipal = condutor.InscricaoMunicipal;
                    this._condutorLeasing = condutor.Leasing;
                    this._condutorLogradouro = condutor.Logradouro;
                    this._condutorMatrizFilial = condutor.MatrizFilial;
                    this._condutorMunicipio = condutor.Municipio;
                    // Municipality code for the driver, set only when the driver's fiscal record
                    // exists.
                    if (condutorDadoFiscal != null)
                    {
                        this._condutorMunicipioCodigo = condutorDadoFiscal.MunicipioCodigoIBGE;
                    }
                    this._condutorNomeFantasia = condutor.NomeFantasia;
                    this._condutorNomeRazaoSocial = condutor.NomeRazaoSocial;
                    this._condutorNomeReferencia = condutor.NomeReferencia;
                    this._condutorNumero = condutor.Numero;
                    this._condutorObservacoes = condutor.Observacoes;
                    this._condutorRadio = condutor.Radio;
                    this._condutorSite = condutor.Site;
                    this._condutorSituacao = condutor.Situacao;
                    this._condutorTelefone1 = condutor.Telefone1;
                    // Driver display phones use the same "(DDD) - number" format as the other
                    // contacts.
                    this._condutorTelefone1Completo = string.Format("({0}) - {1}", condutor.Telefone1DDD, condutor.Telefone1);
                    this._condutorTelefone1DDD = condutor.Telefone1DDD;
                    this._condutorTelefone2 = condutor.Telefone2;
                    this._condutorTelefone2Completo = string.Format("({0}) - {1}", condutor.Telefone2DDD, condutor.Telefone2);
                    this._condutorTelefone2DDD = condutor.Telefone2DDD;
                    this._condutorTelefone3 = condutor.Telefone3;
                    this._condutorTelefone3Completo = string.Format("({0}) - {1}", condutor.Telefone3DDD, condutor.Telefone3);
                    this._condutorTelefone3DDD = condutor.Telefone3DDD;
                    this._condutorUF = condutor.UF;
                }
            }
        }
        #endregion

        #region new
        /// <summary>
        /// Método público que cria um novo objeto de InspecoesRealizadasDTO
        /// </summary>
        /// <param name="item">Objeto de OrdemServicoItemViewChildInfo com todos objetos relacionados</param>
        public static InspecoesRealizadasDTO New(OrdemServicoItemViewChildInfo item)
        {
            // Only way to build an instance, since the constructor is private. All lookups run
            // during this call, so each call fetches fresh data, and a null item fails here with
            // NullReferenceException.
            return new InspecoesRealizadasDTO(item);
        }

        #endregion
    }
}
