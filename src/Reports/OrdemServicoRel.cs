/*
 * Gathers everything a single service order needs for its printed reports into one flat object,
 * then hands that object to the report engine as a DataSet. The private constructor reads, in
 * turn, the company, its parameters, the order with its items and invoice or NFSe, the owner,
 * contracting party, driver and referral contacts, the vehicle, the equipment, the CIPP and CIV
 * records with their RNC data, and finally the inspector and technical lead. Each value is copied
 * into a private field that a read-only property exposes. Callers must go through the static
 * GetOrdemServico overloads, because they set the shared static inspection id that decides which
 * CIPP, CIV and RNC rows are read. GetDataSetRepresentation then turns this object and its child
 * lists into named tables.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using OtimizaCsla;
using OtimizaCsla.Data;

using Csla.Data;

using PrincipalLibrary.Contatos;

using FiscalLibrary.ContatosDadosFiscais;
using FiscalLibrary.NotaFiscal;

using FinanceiroLibrary.Lancamentos;
using FinanceiroLibrary.LancamentosNfse;
using FinanceiroLibrary.ResponsaveisInspecao;

using SIVPP.Library.CIPP;
using SIVPP.Library.DocumentoInspecao;
using SIVPP.Library.Empresas;
using SIVPP.Library.Empresas.EmpresasDadosGarraria;
using SIVPP.Library.Equipamento;
using SIVPP.Library.Fotos;
using SIVPP.Library.Indicacao;
using SIVPP.Library.OrdemServico;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.Parametros;
using SIVPP.Library.Security;
using SIVPP.Library.Servico;
using SIVPP.Library.Usuario;
using SIVPP.Library.Veiculo;

using SIVPP.Library.DadoRNC.DadoRncCipp;
using SIVPP.Library.DadoRNC.DadoRncCiv;

using SIVPP.Library.Listas;
using SIVPP.Library.ProcessoFotografico;
using SIVPP.Library.NotaFiscal;

using SIVPP.Library.CIV;




namespace SIVPP.Library.Reports
{
    /// <summary>
    /// Report model for one order, built through IDataReport. Nearly every field is written once in
    /// the constructor and only read afterwards, so a report shows the database as it was when the
    /// object was built. When a source record is not found, its fields keep their starting values:
    /// strings stay empty, numbers stay zero, dates stay DateTime.MinValue and byte arrays stay
    /// null. A report bound to a section with no data therefore sees blanks and zeros rather than
    /// an exception.
    /// </summary>
    [Serializable]
    public class OrdemServicoRel : IDataReport
    {
        #region ItemDadosRncChild

        /// <summary>
        /// One row of the CIPP non-conformity table. Rows come only from
        /// PreencherListaItemNaoConformidade. A row is either copied from a recorded non-conformity
        /// or filled with placeholder text for a single inspection document. Every property starts
        /// as an empty string, so a row holds null only if null is assigned to it explicitly.
        /// </summary>
        [Serializable]
        public class ItemDadosRncCipp
        {
            /// <summary>
            /// Describes the non-conformity. In a placeholder row it holds the placeholder text
            /// instead.
            /// </summary>
            private string _descricao = string.Empty;
            public string Descricao
            {
                get { return _descricao; }
                set { _descricao = value; }
            }

            /// <summary>
            /// Receives the recorded additional description. Its being empty is also what makes the
            /// row's Disposicao fall back to the placeholder text.
            /// </summary>
            private string _campoAdicional = string.Empty;
            public string CampoAdicional
            {
                get { return _campoAdicional; }
                set { _campoAdicional = value; }
            }

            /// <summary>
            /// Label that goes with the additional field, taken from DescricaoDescricaoAdicional of
            /// the source item.
            /// </summary>
            private string _descricaoCampoAdicional = string.Empty;
            public string DescricaoCampoAdicional
            {
                get { return _descricaoCampoAdicional; }
                set { _descricaoCampoAdicional = value; }
            }

            /// <summary>
            /// Item reference of the non-conformity. In a placeholder row it holds the placeholder
            /// text.
            /// </summary>
            private string _item = string.Empty;
            public string Item
            {
                get { return _item; }
                set { _item = value; }
            }

            /// <summary>
            /// In a placeholder row this is the only field carrying real data. It holds one norm
            /// name obtained by splitting cipp.Normas on '/'.
            /// </summary>
            private string _documentoInspecao = string.Empty;
            public string DocumentoInspecao
            {
                get { return _documentoInspecao; }
                set { _documentoInspecao = value; }
            }

            /// <summary>
            /// Copied from the source item only when that item has an additional description.
            /// Otherwise it holds the placeholder text.
            /// </summary>
            private string _disposicao = string.Empty;
            public string Disposicao
            {
                get { return _disposicao; }
                set { _disposicao = value; }
            }

        }

        #endregion

        /// <summary>
        /// CIV photos, looked up with a text filter on the CIV's inspection id, and fed to the
        /// FotosCiv table. When the order itself is not found, this field and _fotosCipp point to
        /// the same list, fetched with the filter "Id is null".
        /// </summary>
        private FotoViewListInfo _fotosCiv;
        /// <summary>
        /// CIPP photos for the FotosCipp table, found through the CIPP record's inspection id. When
        /// the order exists but has no CIPP, they are fetched with a filter on the empty id
        /// instead.
        /// </summary>
        private FotoViewListInfo _fotosCipp;
        /// <summary>
        /// Built from the same order id at the very start of construction. It supplies both the
        /// Descontaminacao table and its FotosDescontaminacao table.
        /// </summary>
        private DescontaminacaoRel _descontaminacao;
        /// <summary>
        /// Copied from the order's Prisma. It stays 0 when the order is not found.
        /// </summary>
        private int _osPrisma = 0;
        /// <summary>
        /// Cancellation flag of the order. The reason and the author are kept in the string fields
        /// beside it.
        /// </summary>
        private bool _osCancelado = false;
        /// <summary>
        /// The order's own flag. It is separate from the company-wide parameter held in
        /// _osParametrosEmitirNotaFiscalLaudos.
        /// </summary>
        private bool _osEmitirNotaFiscal = false;
        /// <summary>
        /// Receives the order's NumeroSequencialOs, a sequence number, not an inspection id.
        /// </summary>
        private int _osInspecao = 0;
        private int _osPose = 0;
        /// <summary>
        /// Items of the order. The list is loaded first thing, because the company section reads
        /// the item types to choose a stamp before the order section runs. The order section loads
        /// it again.
        /// </summary>
        private OrdemServicoItemViewListInfo _osItemList;
        /// <summary>
        /// Item count of the order, set from the reloaded list. It stays 0 when the order is not
        /// found.
        /// </summary>
        private int _totalRegistros = 0;
        /// <summary>
        /// All three totals come from the item list's Totalizador and are not summed here. The
        /// written-out text of each total is rebuilt from these values whenever it is read.
        /// </summary>
        private decimal _valorTotal = 0;
        private string _valorTotalExtenso = string.Empty;
        private decimal _valorTotalLiquido = 0;
        private string _valorTotalLiquidoExtenso = string.Empty;
        private decimal _valorTotalDesconto = 0;
        private string _valorTotalDescontoExtenso = string.Empty;
        /// <summary>
        /// Set to true by the item loop as soon as one item of the matching type is seen. Items
        /// that are neither CIPP nor CIV set _osPossuiOutros instead.
        /// </summary>
        private bool _osPossuiCIV = false;
        private bool _osPossuiCIPP = false;
        private bool _osPossuiOutros = false;
        /// <summary>
        /// Each reinspection flag is the negation of the Inspecao flag of the last item of that
        /// type in the list. An Inspecao value of false marks the item as a reinspection.
        /// </summary>
        private bool _osItemCIPPReinspecao = false;
        private bool _osItemCIVReinspecao = false;
        private bool _osItemOutrosReinspecao = false;
        /// <summary>
        /// IBGE municipality codes, copied as integers from the contact records.
        /// </summary>
        private int _osProprietarioMunicipioCodigo = 0;
        private bool _osProprietarioAtivo = false;
        private bool _osProprietarioMatrizFilial = false;
        private bool _osProprietarioLeasing = false;
        private int _osContratanteMunicipioCodigo = 0;
        /// <summary>
        /// Retention flags of the contracting party, copied as stored. Nothing in this class
        /// computes taxes from them.
        /// </summary>
        private bool _osContratanteRetemIR = false;
        private bool _osContratanteRetemPCC = false;
        private bool _osContratanteRetemISS = false;
        private bool _osContratanteAtivo = false;
        private bool _osContratanteMatrizFilial = false;
        private bool _osContratanteLeasing = false;
        private int _osCondutorMunicipioCodigo = 0;
        private bool _osCondutorAtivo = false;
        private bool _osCondutorMatrizFilial = false;
        private bool _osCondutorLeasing = false;
        private int _osIndicacaoTelefoneTipo1 = 0;
        private int _osIndicacaoTelefoneTipo2 = 0;
        private int _osIndicacaoTelefoneTipo3 = 0;
        private decimal _osIndicacaoComissaoPorc = 0;
        private decimal _osIndicacaoComissaoValor = 0;
        private bool _osIndicacaoPagamentoFatura = false;
        /// <summary>
        /// Equipment counters and flags are taken from the first equipment row linked to the order.
        /// </summary>
        private int _osEquipamentoQtdInspecao = 0;
        private bool _osEquipamentoLocalizarMedidasEspessura = false;
        private int _osEquipamentoChassiTipoRemarcacao = 0;
        private bool _osEquipamentoChassiRemarcado = false;
        private bool _osEquipamentoVerificaCarro0 = false;
        /// <summary>
        /// Vehicle years, capacities and weights stay 0 when no vehicle row is linked to the order.
        /// </summary>
        private int _osVeiculoAnoFabricacao = 0;
        private int _osVeiculoAnoModelo = 0;
        private double _osVeiculoCapacidadePassageiro = 0;
        private double _osVeiculoCapacidadeCarga = 0;
        private double _osVeiculoTara = 0;
        private double _osVeiculoPbt = 0;
        private double _osVeiculoCmt = 0;
        private int _osVeiculoChassiTipoRemarcacao = 0;
        private int _osVeiculoNumeroEixos = 0;
        private int _osEmpresaMunicipioCodigo = 0;
        private bool _osEmpresaAtivo = false;
        private int _osEmpresaTelefone1Tipo = 0;
        private int _osEmpresaTelefone2Tipo = 0;
        private int _osEmpresaTelefone3Tipo = 0;
        private bool _osEmpresaExcluido = false;
        private bool _osEmpresaOiapp = false;
        private bool _osEmpresaOiva = false;
        private bool _osEmpresaLi = false;
        private int _osCippPoses = 0;
        /// <summary>
        /// Six fixed slots for CIPP photos, filled in list order by RecuperarFotosCipp. Slots
        /// beyond the number of photos stay null.
        /// </summary>
        private byte[] _osCippFoto1 = null;
        private byte[] _osCippFoto2 = null;
        private byte[] _osCippFoto3 = null;
        private byte[] _osCippFoto4 = null;
        private byte[] _osCippFoto5 = null;
        private byte[] _osCippFoto6 = null;
        /// <summary>
        /// Manual photo list of the CIPP record. Its Count decides how many of the six slots get
        /// filled.
        /// </summary>
        private FotoManualList _listaFotosCipp;
        /// <summary>
        /// Copied from EmitiuSegundaVia of a CIPP item whose service norm matched an inspection
        /// document. When several items match, the last match wins.
        /// </summary>
        private bool _emitiuSegundaViaCIPP = false;
        /// <summary>
        /// Six fixed slots for CIV photos. RecuperarFotosCiv fills them in order from
        /// _listaFotosCiv.
        /// </summary>
        private byte[] _osCivFoto1 = null;
        private byte[] _osCivFoto2 = null;
        private byte[] _osCivFoto3 = null;
        private byte[] _osCivFoto4 = null;
        private byte[] _osCivFoto5 = null;
        private byte[] _osCivFoto6 = null;
        /// <summary>
        /// Source list for the CIV photo slots. It is read only by RecuperarFotosCiv.
        /// </summary>
        private FotoManualList _listaFotosCiv;
        /// <summary>
        /// Copied from EmitiuSegundaVia of the last non-CIPP item whose service norm matched an
        /// inspection document.
        /// </summary>
        private bool _emitiuSegundaViaCIV = false;
        /// <summary>
        /// Invoice number as an int. On the NFSe path it is the parsed result of ObtemNumeroNFSe,
        /// and it becomes 0 when that text is not a whole number.
        /// </summary>
        private int _osNotaFiscalNumero = 0;
        /// <summary>
        /// The invoice amounts are filled either from the classic invoice or from the NFSe,
        /// depending on which path the order section takes.
        /// </summary>
        private decimal _osNotaFiscalValorServicos = 0;
        private bool _osNotaFiscalISSRetido = false;
        private decimal _osNotaFiscalValorISS = 0;
        private decimal _osNotaFiscalRetencaoIR = 0;
        private decimal _osNotaFiscalRetencaoPIS = 0;
        private decimal _osNotaFiscalRetencaoCOFINS = 0;
        private decimal _osNotaFiscalRetencaoCS = 0;
        /// <summary>
        /// Only the classic invoice path sets this flag. The NFSe path leaves it false.
        /// </summary>
        private bool _osNotaFiscalRetencaoConforme459 = false;
        private decimal _osNotaFiscalValorTotal = 0;
        private bool _osNotaFiscalImprimirDadosBancario = false;
        private bool _osNotaFiscalNotaFiscalImpressa = false;
        private bool _osNotaFiscalNotaFiscalCancelada = false;
        /// <summary>
        /// The RNC flags come either from the stored CIPP RNC record or, on the fallback path, from
        /// the equipment row.
        /// </summary>
        private bool _osDadosRncCippVeiculoPlacaAguardando = false;
        private bool _osDadosRncCippLocalMedidasNoRelatorio = false;
        /// <summary>
        /// Rows of the CIPP non-conformity table. The list is created empty at construction start,
        /// so it exists even when no CIPP record is found.
        /// </summary>
        private List<ItemDadosRncCipp> _osDadosRncCippListItens;
        /// <summary>
        /// CIV RNC rows. The first row also fills the scalar _osDadosRncCiv fields.
        /// </summary>
        private DadoRncCivViewListInfo _osDadosRncCivNaoConformidades;
        /// <summary>
        /// These parameter flags and the logo are copied from the first parameter row of the
        /// logged-in user's company.
        /// </summary>
        private bool _osParametrosEmitirNotaFiscalLaudos = false;
        private bool _osParametrosEmitirDeclaracaoRecebimento = false;
        /// <summary>
        /// Logo bytes from the parameter row. They stay null when the company has no parameter row.
        /// </summary>
        private byte[] _osParametrosLogomarca = null;
        private bool _osParametrosImprimirDuasViasRecibo = false;
        private int _osInspetorTelefoneTipo1 = 0;
        private int _osInspetorTelefoneTipo2 = 0;
        private bool _osInspetorSituacao = false;
        private int _osResponsavelTecnicoTelefoneTipo1 = 0;
        private int _osResponsavelTecnicoTelefoneTipo2 = 0;
        private bool _osResponsavelTecnicoSituacao = false;
        /// <summary>
        /// Holds the result of ObtemNumeroNFSe. That is the NFSe number once the note is emitted,
        /// the RPS number while it is pending, and otherwise the number stored on the order.
        /// </summary>
        private string _osFiscal_NfseNumero = string.Empty;
        /// <summary>
        /// Exposes the NFSe or RPS number text, or the number stored on the order, as described on
        /// the field above.
        /// </summary>
        public string OsFiscal_NfseNumero
        {
            get
            {
                return _osFiscal_NfseNumero;
            }
        }

        private string _osNumero = string.Empty;
        public string OsNumero
        {
            get { return _osNumero; }
        }

        private string _osPlaca = string.Empty;
        public string OsPlaca
        {
            get { return _osPlaca; }
        }

        private string _osChassi = string.Empty;
        public string OsChassi
        {
            get { return _osChassi; }
        }

        private string _osContratanteReferencia = string.Empty;
        public string OsContratanteReferencia
        {
            get { return _osContratanteReferencia; }
        }

        public int OsPrisma
        {
            get { return _osPrisma; }
        }

        /// <summary>
        /// DateTime.MinValue here means the order was not found. The matching String property
        /// carries the text exactly as the order view formats it.
        /// </summary>
        private DateTime _osDataAbertura = DateTime.MinValue;
        public DateTime OsDataAbertura
        {
            get { return _osDataAbertura; }
        }

        private string _osDataAberturaString = string.Empty;
        public string OsDataAberturaString
        {
            get { return _osDataAberturaString; }
        }

        private DateTime _osDataRetorno = DateTime.MinValue;
        public DateTime OsDataRetorno
        {
            get { return _osDataRetorno; }
        }

        private string _osDataRetornoString = string.Empty;
        public string OsDataRetornoString
        {
            get { return _osDataRetornoString; }
        }

        private DateTime _osDataVencimento = DateTime.MinValue;
        public DateTime OsDataVencimento
        {
            get { return _osDataVencimento; }
        }

        private string _osDataVencimentoString = string.Empty;
        public string OsDataVencimentoString
        {
            get { return _osDataVencimentoString; }
        }

        private string _osObservacao = string.Empty;
        public string OsObservacao
        {
            get { return _osObservacao; }
        }

        /// <summary>
        /// The order's RecebimentoValor rendered with ToString, so its format follows the current
        /// culture.
        /// </summary>
        private string _osRecebimentoValor = string.Empty;
        public string OsRecebimentoValor
        {
            get { return _osRecebimentoValor; }
        }

        /// <summary>
        /// Holds SituacaoValor from the order view, not a value computed here.
        /// </summary>
        private string _osSituacao = string.Empty;
        public string OsSituacao
        {
            get { return _osSituacao; }
        }

        /// <summary>
        /// Copied straight from the order, whatever the state of its invoice.
        /// </summary>
        public bool OsCancelado
        {
            get { return _osCancelado; }
        }

        private string _osCanceladoMotivo = string.Empty;
        public string OsCanceladoMotivo
        {
            get { return _osCanceladoMotivo; }
        }

        private string _osCanceladoPor = string.Empty;
        public string OsCanceladoPor
        {
            get { return _osCanceladoPor; }
        }

        public bool OsEmitirNotaFiscal
        {
            get { return _osEmitirNotaFiscal; }
        }

        /// <summary>
        /// Returns the order's sequence number, which comes from NumeroSequencialOs.
        /// </summary>
        public int OsInspecao
        {
            get { return _osInspecao; }
        }

        private string _osNumeroCipp = string.Empty;
        public string OsNumeroCipp
        {
            get { return _osNumeroCipp; }
        }

        private string _osNumeroFilme = string.Empty;
        public string OsNumeroFilme
        {
            get { return _osNumeroFilme; }
        }

        private string _osNumeroCiv = string.Empty;
        public string OsNumeroCiv
        {
            get { return _osNumeroCiv; }
        }

        public int OsPose
        {
            get { return _osPose; }
        }

        /// <summary>
        /// The same reloaded list that GetDataSetRepresentation writes out as the OrdemServicoItem
        /// table.
        /// </summary>
        public OrdemServicoItemViewListInfo OsItemList
        {
            get { return _osItemList; }
        }

        /// <summary>
        /// Number of items on the order, taken when the item list is reloaded.
        /// </summary>
        public int TotalRegistros
        {
            get { return _totalRegistros; }
        }

        /// <summary>
        /// Total of the item list as its Totalizador reports it.
        /// </summary>
        public decimal ValorTotal
        {
            get { return _valorTotal; }
        }

        /// <summary>
        /// Rebuilt on every read by NumeroPorExtenso from the current total. The cached field is
        /// overwritten each time, so it only ever holds the text of the last read.
        /// </summary>
        public string ValorTotalExtenso
        {
            get
            {
                NumeroPorExtenso extenso = new NumeroPorExtenso(_valorTotal);
                _valorTotalExtenso = extenso.ToString();
                return _valorTotalExtenso;
            }
        }

        public decimal ValorTotalLiquido
        {
            get { return _valorTotalLiquido; }
        }

        /// <summary>
        /// Same pattern as ValorTotalExtenso, applied to the net total.
        /// </summary>
        public string ValorTotalLiquidoExtenso
        {
            get
            {
                NumeroPorExtenso extenso = new NumeroPorExtenso(_valorTotalLiquido);
                _valorTotalLiquidoExtenso = extenso.ToString();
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
                NumeroPorExtenso extenso = new NumeroPorExtenso(_valorTotalDesconto);
                _valorTotalDescontoExtenso = extenso.ToString();
                return _valorTotalDescontoExtenso;
            }
        }

        /// <summary>
        /// Starts as true and stays true when the order has no CIPP item. Otherwise it is true only
        /// if the last CIPP item is Aprovada. The setter lets a caller change it after
        /// construction.
        /// </summary>
        private bool _osItemCIPPSituacao = true;
        public bool OsItemCIPPSituacao
        {
            get { return _osItemCIPPSituacao; }
            set { _osItemCIPPSituacao = value; }
        }

        /// <summary>
        /// Same rule as the CIPP situation, applied to the last CIV item.
        /// </summary>
        private bool _osItemCIVSituacao = true;
        public bool OsItemCIVSituacao
        {
            get { return _osItemCIVSituacao; }
            set { _osItemCIVSituacao = value; }
        }

        /// <summary>
        /// Same rule, applied to the last item that is neither CIPP nor CIV.
        /// </summary>
        private bool _osItemOutrosSituacao = true;
        public bool OsItemOutrosSituacao
        {
            get { return _osItemOutrosSituacao; }
            set { _osItemOutrosSituacao = value; }
        }

        /// <summary>
        /// True once any item has the CIV type. The setter lets a caller override it after
        /// construction.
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

        /// <summary>
        /// True when the last CIPP item has Inspecao set to false.
        /// </summary>
        public bool OsItemCIPPReinspecao
        {
            get { return _osItemCIPPReinspecao; }
            set { _osItemCIPPReinspecao = value; }
        }

        /// <summary>
        /// The CIPP item values are rendered with ToString and come from the last CIPP item when
        /// there are several. They stay empty when the order has no CIPP item.
        /// </summary>
        private string _osItemCIPPValidadeDias = string.Empty;
        public string OsItemCIPPValidadeDias
        {
            get { return _osItemCIPPValidadeDias; }
        }

        private string _osItemCIPPValidadeMes = string.Empty;
        public string OsItemCIPPValidadeMes
        {
            get { return _osItemCIPPValidadeMes; }
        }

        private string _osItemCIPPValor = string.Empty;
        public string OsItemCIPPValor
        {
            get { return _osItemCIPPValor; }
        }

        private string _osItemCIPPValorLiquido = string.Empty;
        public string OsItemCIPPValorLiquido
        {
            get { return _osItemCIPPValorLiquido; }
        }

        /// <summary>
        /// True when the last CIV item has Inspecao set to false.
        /// </summary>
        public bool OsItemCIVReinspecao
        {
            get { return _osItemCIVReinspecao; }
            set { _osItemCIVReinspecao = value; }
        }

        /// <summary>
        /// The CIV validity and value strings follow the same rule as the CIPP ones, using the last
        /// CIV item.
        /// </summary>
        private string _osItemCIVValidadeDias = string.Empty;
        public string OsItemCIVValidadeDias
        {
            get { return _osItemCIVValidadeDias; }
        }

        private string _osItemCIVValidadeMes = string.Empty;
        public string OsItemCIVValidadeMes
        {
            get { return _osItemCIVValidadeMes; }
        }

        private string _osItemCIVValor = string.Empty;
        public string OsItemCIVValor
        {
            get { return _osItemCIVValor; }
        }

        private string _osItemCIVValorLiquido = string.Empty;
        public string OsItemCIVValorLiquido
        {
            get { return _osItemCIVValorLiquido; }
        }

        /// <summary>
        /// Items of any other type never fill validity or value fields. Only their situation and
        /// reinspection flags are kept.
        /// </summary>
        public bool OsItemOutrosReinspecao
        {
            get { return _osItemOutrosReinspecao; }
            set { _osItemOutrosReinspecao = value; }
        }

        /// <summary>
        /// Types of all items joined with ", " without the trailing separator. For example, items
        /// of types CIPP and CIV first build "CIPP, CIV, ", which the post-processing trims to
        /// "CIPP, CIV".
        /// </summary>
        private string _osItemTipoServico = string.Empty;
        public string OsItemTipoServico
        {
            get { return _osItemTipoServico; }
        }

        /// <summary>
        /// Names of all items, joined and trimmed the same way as OsItemTipoServico. Duplicates are
        /// kept.
        /// </summary>
        private string _osItemNomeServico = string.Empty;
        public string OsItemNomeServico
        {
            get { return _osItemNomeServico; }
        }

        /// <summary>
        /// Descriptions of every inspection document matched by a CIPP item's norms, one per line
        /// in the order they were matched.
        /// </summary>
        private string _osServicoCIPP = string.Empty;
        public string OsServicoCIPP
        {
            get { return _osServicoCIPP; }
        }

        /// <summary>
        /// Raw procedure text of the last CIPP service whose norm matched a document. Later matches
        /// overwrite it.
        /// </summary>
        private string _osCIPPProcedimentos = string.Empty;
        public string OsCIPPProcedimentos
        {
            get { return _osCIPPProcedimentos; }
        }

        /// <summary>
        /// Raw work-instruction text of the last matched CIPP service.
        /// </summary>
        private string _osCIPPInstrucoesTrabalho = string.Empty;
        public string OsCIPPInstrucoesTrabalho
        {
            get { return _osCIPPInstrucoesTrabalho; }
        }

        /// <summary>
        /// One entry per matched CIPP norm, each in the form line break, description, " - ",
        /// procedures. Because every entry starts with a line break, the text begins with one.
        /// </summary>
        private string _osServicoCIPPProcedimento = string.Empty;
        public string OsServicoCIPPProcedimento
        {
            get { return _osServicoCIPPProcedimento; }
        }

        /// <summary>
        /// Description of the last document matched by a non-CIPP item's norms. Earlier matches are
        /// overwritten, not joined.
        /// </summary>
        private string _osServicoCIV = string.Empty;
        public string OsServicoCIV
        {
            get { return _osServicoCIV; }
        }

        private string _osCIVProcedimentos = string.Empty;
        public string OsCIVProcedimentos
        {
            get { return _osCIVProcedimentos; }
        }

        private string _osCIVInstrucoesTrabalho = string.Empty;
        public string OsCIVInstrucoesTrabalho
        {
            get { return _osCIVInstrucoesTrabalho; }
        }

        /// <summary>
        /// The last matched CIV description followed by " - " and that service's procedures.
        /// </summary>
        private string _osServicoCIVProcedimento = string.Empty;
        public string OsServicoCIVProcedimento
        {
            get { return _osServicoCIVProcedimento; }
        }

        /// <summary>
        /// Names of the items whose service could not be loaded, one per line. The item's type
        /// plays no part in this.
        /// </summary>
        private string _osServicoOutros = string.Empty;
        public string OsServicoOutros
        {
            get { return _osServicoOutros; }
        }

        /// <summary>
        /// Name of the user recorded on the order, looked up by SIVPP_UsuariosId. It stays empty if
        /// that user is not found.
        /// </summary>
        private string _osAtendente = string.Empty;
        public string OsAtendente
        {
            get { return _osAtendente; }
        }

        private string _osCPFAtendente = string.Empty;
        public string OsCPFAtendente
        {
            get { return _osCPFAtendente; }
        }

        /// <summary>
        /// Name of the user currently logged in, taken from the principal rather than from the
        /// order. It is set even when the order is not found.
        /// </summary>
        private string _osUsuarioLogado = string.Empty;
        public string OsUsuarioLogado
        {
            get { return _osUsuarioLogado; }
        }

        /// <summary>
        /// Procedures of all loaded services, with duplicates dropped, joined with ", " and without
        /// the trailing separator. For the traced build, see the split loop in the constructor.
        /// </summary>
        private string _osProcedimentosServico = string.Empty;
        public string OsProcedimentosServico
        {
            get { return _osProcedimentosServico; }
        }

        /// <summary>
        /// Work instructions of all loaded services, built with the same duplicate check and
        /// trimming as the procedures.
        /// </summary>
        private string _osInstrucoesTrabalhoServico = string.Empty;
        public string OsInstrucoesTrabalhoServico
        {
            get { return _osInstrucoesTrabalhoServico; }
        }

        /// <summary>
        /// Name of the user who concluded the order, as the order view supplies it.
        /// </summary>
        private string _osConcluidaUsuarioNome = string.Empty;
        public string OsConcluidaUsuarioNome
        {
            get { return _osConcluidaUsuarioNome; }
        }

        /// <summary>
        /// Owner CPF or CNPJ as stored. The Formatado property beside it receives the very same
        /// value.
        /// </summary>
        private string _osProprietarioCpfCnpj = string.Empty;
        public string OsProprietarioCpfCnpj
        {
            get { return _osProprietarioCpfCnpj; }
        }

        private string _osProprietarioCpfCnpjFormatado = string.Empty;
        public string OsProprietarioCpfCnpjFormatado
        {
            get { return _osProprietarioCpfCnpjFormatado; }
        }

        /// <summary>
        /// When the owner contact is flagged Leasing, this holds the order's Arrendatario instead
        /// of the contact's own name.
        /// </summary>
        private string _osProprietarioNomeRazaoSocial = string.Empty;
        public string OsProprietarioNomeRazaoSocial
        {
            get { return _osProprietarioNomeRazaoSocial; }
        }

        private string _osProprietarioNomeFantasia = string.Empty;
        public string OsProprietarioNomeFantasia
        {
            get { return _osProprietarioNomeFantasia; }
        }

        private string _osProprietarioNomeReferencia = string.Empty;
        public string OsProprietarioNomeReferencia
        {
            get { return _osProprietarioNomeReferencia; }
        }

        private string _osProprietarioSituacao = string.Empty;
        public string OsProprietarioSituacao
        {
            get { return _osProprietarioSituacao; }
        }

        /// <summary>
        /// The owner fields stay empty when the order has no owner id or the contact is not found.
        /// </summary>
        private string _osProprietarioDocumentoTipo = string.Empty;
        public string OsProprietarioDocumentoTipo
        {
            get { return _osProprietarioDocumentoTipo; }
        }

        private string _osProprietarioDocumentoNumero = string.Empty;
        public string OsProprietarioDocumentoNumero
        {
            get { return _osProprietarioDocumentoNumero; }
        }

        private string _osProprietarioInscricaoEstadual = string.Empty;
        public string OsProprietarioInscricaoEstadual
        {
            get { return _osProprietarioInscricaoEstadual; }
        }

        private string _osProprietarioInscricaoMunicipal = string.Empty;
        public string OsProprietarioInscricaoMunicipal
        {
            get { return _osProprietarioInscricaoMunicipal; }
        }

        /// <summary>
        /// The CEP and its Formatado twin both receive the raw CEP of the contact.
        /// </summary>
        private string _osProprietarioCEP = string.Empty;
        public string OsProprietarioCEP
        {
            get { return _osProprietarioCEP; }
        }

        private string _osProprietarioCEPFormatado = string.Empty;
        public string OsProprietarioCEPFormatado
        {
            get { return _osProprietarioCEPFormatado; }
        }

        private string _osProprietarioLogradouro = string.Empty;
        public string OsProprietarioLogradouro
        {
            get { return _osProprietarioLogradouro; }
        }

        private string _osProprietarioNumero = string.Empty;
        public string OsProprietarioNumero
        {
            get { return _osProprietarioNumero; }
        }

        private string _osProprietarioComplemento = string.Empty;
        public string OsProprietarioComplemento
        {
            get { return _osProprietarioComplemento; }
        }

        private string _osProprietarioBairro = string.Empty;
        public string OsProprietarioBairro
        {
            get { return _osProprietarioBairro; }
        }

        private string _osProprietarioMunicipio = string.Empty;
        public string OsProprietarioMunicipio
        {
            get { return _osProprietarioMunicipio; }
        }

        public int OsProprietarioMunicipioCodigo
        {
            get { return _osProprietarioMunicipioCodigo; }
        }

        private string _osProprietarioUF = string.Empty;
        public string OsProprietarioUF
        {
            get { return _osProprietarioUF; }
        }

        private string _osProprietarioContatoNome = string.Empty;
        public string OsProprietarioContatoNome
        {
            get { return _osProprietarioContatoNome; }
        }

        private string _osProprietarioCargoContato = string.Empty;
        public string OsProprietarioCargoContato
        {
            get { return _osProprietarioCargoContato; }
        }

        /// <summary>
        /// Each phone number, its DDD and the concatenated form are kept as separate properties.
        /// </summary>
        private string _osProprietarioTelefone1 = string.Empty;
        public string OsProprietarioTelefone1
        {
            get { return _osProprietarioTelefone1; }
        }

        private string _osProprietarioTelefone1DDD = string.Empty;
        public string OsProprietarioTelefone1DDD
        {
            get { return _osProprietarioTelefone1DDD; }
        }

        private Guid _osProprietarioTelefone1Tipo = Guid.Empty;
        public Guid OsProprietarioTelefone1Tipo
        {
            get { return _osProprietarioTelefone1Tipo; }
        }

        /// <summary>
        /// DDD and number joined with no separator, so a DDD of "11" and a number of "40040000"
        /// give "1140040000".
        /// </summary>
        private string _osProprietarioTelefone1Completo = string.Empty;
        public string OsProprietarioTelefone1Completo
        {
            get { return _osProprietarioTelefone1Completo; }
        }

        private string _osProprietarioTelefone2 = string.Empty;
        public string OsProprietarioTelefone2
        {
            get { return _osProprietarioTelefone2; }
        }

        private string _osProprietarioTelefone2DDD = string.Empty;
        public string OsProprietarioTelefone2DDD
        {
            get { return _osProprietarioTelefone2DDD; }
        }

        private Guid _osProprietarioTelefone2Tipo = Guid.Empty;
        public Guid OsProprietarioTelefone2Tipo
        {
            get { return _osProprietarioTelefone2Tipo; }
        }

        private string _osProprietarioTelefone2Completo = string.Empty;
        public string OsProprietarioTelefone2Completo
        {
            get { return _osProprietarioTelefone2Completo; }
        }

        private string _osProprietarioTelefone3 = string.Empty;
        public string OsProprietarioTelefone3
        {
            get { return _osProprietarioTelefone3; }
        }

        private string _osProprietarioTelefone3DDD = string.Empty;
        public string OsProprietarioTelefone3DDD
        {
            get { return _osProprietarioTelefone3DDD; }
        }

        private Guid _osProprietarioTelefone3Tipo = Guid.Empty;
        public Guid OsProprietarioTelefone3Tipo
        {
            get { return _osProprietarioTelefone3Tipo; }
        }

        private string _osProprietarioTelefone3Completo = string.Empty;
        public string OsProprietarioTelefone3Completo
        {
            get { return _osProprietarioTelefone3Completo; }
        }

        private string _osProprietarioRadio = string.Empty;
        public string OsProprietarioRadio
        {
            get { return _osProprietarioRadio; }
        }

        private string _osProprietarioEmail = string.Empty;
        public string OsProprietarioEmail
        {
            get { return _osProprietarioEmail; }
        }

        private string _osProprietarioSite = string.Empty;
        public string OsProprietarioSite
        {
            get { return _osProprietarioSite; }
        }

        /// <summary>
        /// Set to "Sim" when the owner is active and "Não" otherwise. The bool form is exposed by
        /// OsProprietarioAtivo.
        /// </summary>
        private string _osProprietarioAtivoString = string.Empty;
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

        private string _osProprietarioObservacoes = string.Empty;
        public string OsProprietarioObservacoes
        {
            get { return _osProprietarioObservacoes; }
        }

        public bool OsProprietarioLeasing
        {
            get { return _osProprietarioLeasing; }
        }

        /// <summary>
        /// Combined CPF/CNPJ and name text, copied from the contact view as it is.
        /// </summary>
        private string _osProprietarioCpfCnpjRazaoSocial = string.Empty;
        public string OsProprietarioCpfCnpjRazaoSocial
        {
            get { return _osProprietarioCpfCnpjRazaoSocial; }
        }

        /// <summary>
        /// The contracting party is read from the same contact view as the owner, but the Leasing
        /// rule does not apply to its name.
        /// </summary>
        private string _osContratanteCpfCnpj = string.Empty;
        public string OsContratanteCpfCnpj
        {
            get { return _osContratanteCpfCnpj; }
        }

        private string _osContratanteCpfCnpjFormatado = string.Empty;
        public string OsContratanteCpfCnpjFormatado
        {
            get { return _osContratanteCpfCnpjFormatado; }
        }

        private string _osContratanteNomeRazaoSocial = string.Empty;
        public string OsContratanteNomeRazaoSocial
        {
            get { return _osContratanteNomeRazaoSocial; }
        }

        private string _osContratanteNomeFantasia = string.Empty;
        public string OsContratanteNomeFantasia
        {
            get { return _osContratanteNomeFantasia; }
        }

        private string _osContratanteNomeReferencia = string.Empty;
        public string OsContratanteNomeReferencia
        {
            get { return _osContratanteNomeReferencia; }
        }

        private string _osContratanteSituacao = string.Empty;
        public string OsContratanteSituacao
        {
            get { return _osContratanteSituacao; }
        }

        private string _osContratanteDocumentoTipo = string.Empty;
        public string OsContratanteDocumentoTipo
        {
            get { return _osContratanteDocumentoTipo; }
        }

        private string _osContratanteDocumentoNumero = string.Empty;
        public string OsContratanteDocumentoNumero
        {
            get { return _osContratanteDocumentoNumero; }
        }

        private string _osContratanteInscricaoEstadual = string.Empty;
        public string OsContratanteInscricaoEstadual
        {
            get { return _osContratanteInscricaoEstadual; }
        }

        private string _osContratanteInscricaoMunicipal = string.Empty;
        public string OsContratanteInscricaoMunicipal
        {
            get { return _osContratanteInscricaoMunicipal; }
        }

        private string _osContratanteCEP = string.Empty;
        public string OsContratanteCEP
        {
            get { return _osContratanteCEP; }
        }

        private string _osContratanteCEPFormatado = string.Empty;
        public string OsContratanteCEPFormatado
        {
            get { return _osContratanteCEPFormatado; }
        }

        private string _osContratanteLogradouro = string.Empty;
        public string OsContratanteLogradouro
        {
            get { return _osContratanteLogradouro; }
        }

        private string _osContratanteNumero = string.Empty;
        public string OsContratanteNumero
        {
            get { return _osContratanteNumero; }
        }

        private string _osContratanteComplemento = string.Empty;
        public string OsContratanteComplemento
        {
            get { return _osContratanteComplemento; }
        }

        private string _osContratanteBairro = string.Empty;
        public string OsContratanteBairro
        {
            get { return _osContratanteBairro; }
        }

        private string _osContratanteMunicipio = string.Empty;
        public string OsContratanteMunicipio
        {
            get { return _osContratanteMunicipio; }
        }

        public int OsContratanteMunicipioCodigo
        {
            get { return _osContratanteMunicipioCodigo; }
        }

        private string _osContratanteUF = string.Empty;
        public string OsContratanteUF
        {
            get { return _osContratanteUF; }
        }

        private string _osContratanteContatoNome = string.Empty;
        public string OsContratanteContatoNome
        {
            get { return _osContratanteContatoNome; }
        }

        private string _osContratanteCargoContato = string.Empty;
        public string OsContratanteCargoContato
        {
            get { return _osContratanteCargoContato; }
        }

        private string _osContratanteTelefone1 = string.Empty;
        public string OsContratanteTelefone1
        {
            get { return _osContratanteTelefone1; }
        }

        private string _osContratanteTelefone1DDD = string.Empty;
        public string OsContratanteTelefone1DDD
        {
            get { return _osContratanteTelefone1DDD; }
        }

        private Guid _osContratanteTelefone1Tipo = Guid.Empty;
        public Guid OsContratanteTelefone1Tipo
        {
            get { return _osContratanteTelefone1Tipo; }
        }

        private string _osContratanteTelefone1Completo = string.Empty;
        public string OsContratanteTelefone1Completo
        {
            get { return _osContratanteTelefone1Completo; }
        }

        private string _osContratanteTelefone2 = string.Empty;
        public string OsContratanteTelefone2
        {
            get { return _osContratanteTelefone2; }
        }

        private string _osContratanteTelefone2DDD = string.Empty;
        public string OsContratanteTelefone2DDD
        {
            get { return _osContratanteTelefone2DDD; }
        }

        private Guid _osContratanteTelefone2Tipo = Guid.Empty;
        public Guid OsContratanteTelefone2Tipo
        {
            get { return _osContratanteTelefone2Tipo; }
        }

        private string _osContratanteTelefone2Completo = string.Empty;
        public string OsContratanteTelefone2Completo
        {
            get { return _osContratanteTelefone2Completo; }
        }

        private string _osContratanteTelefone3 = string.Empty;
        public string OsContratanteTelefone3
        {
            get { return _osContratanteTelefone3; }
        }

        private string _osContratanteTelefone3DDD = string.Empty;
        public string OsContratanteTelefone3DDD
        {
            get { return _osContratanteTelefone3DDD; }
        }

        private Guid _osContratanteTelefone3Tipo = Guid.Empty;
        public Guid OsContratanteTelefone3Tipo
        {
            get { return _osContratanteTelefone3Tipo; }
        }

        private string _osContratanteTelefone3Completo = string.Empty;
        public string OsContratanteTelefone3Completo
        {
            get { return _osContratanteTelefone3Completo; }
        }

        private string _osContratanteRadio = string.Empty;
        public string OsContratanteRadio
        {
            get { return _osContratanteRadio; }
        }

        private string _osContratanteEmail = string.Empty;
        public string OsContratanteEmail
        {
            get { return _osContratanteEmail; }
        }

        private string _osContratanteSite = string.Empty;
        public string OsContratanteSite
        {
            get { return _osContratanteSite; }
        }

        /// <summary>
        /// Retention flags copied from the contracting contact. They are exposed for the report
        /// only.
        /// </summary>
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

        private string _osContratanteAtivoString = string.Empty;
        public string OsContratanteAtivoString
        {
            get { return _osContratanteAtivoString; }
        }

        public bool OsContratanteMatrizFilial
        {
            get { return _osContratanteMatrizFilial; }
        }

        private string _osContratanteObservacoes = string.Empty;
        public string OsContratanteObservacoes
        {
            get { return _osContratanteObservacoes; }
        }

        /// <summary>
        /// The Cobranca fields hold the contracting party's billing address and contact, which are
        /// copied separately from its main address.
        /// </summary>
        private string _osContratanteCEPCobranca = string.Empty;
        public string OsContratanteCEPCobranca
        {
            get { return _osContratanteCEPCobranca; }
        }

        private string _osContratanteCEPCobrancaFormatado = string.Empty;
        public string OsContratanteCEPCobrancaFormatado
        {
            get { return _osContratanteCEPCobrancaFormatado; }
        }

        private string _osContratanteLogradouroCobranca = string.Empty;
        public string OsContratanteLogradouroCobranca
        {
            get { return _osContratanteLogradouroCobranca; }
        }

        private string _osContratanteNumeroCobranca = string.Empty;
        public string OsContratanteNumeroCobranca
        {
            get { return _osContratanteNumeroCobranca; }
        }

        private string _osContratanteComplementoCobranca = string.Empty;
        public string OsContratanteComplementoCobranca
        {
            get { return _osContratanteComplementoCobranca; }
        }

        private string _osContratanteBairroCobranca = string.Empty;
        public string OsContratanteBairroCobranca
        {
            get { return _osContratanteBairroCobranca; }
        }

        private string _osContratanteMunicipioCobranca = string.Empty;
        public string OsContratanteMunicipioCobranca
        {
            get { return _osContratanteMunicipioCobranca; }
        }

        private string _osContratanteUFCobranca = string.Empty;
        public string OsContratanteUFCobranca
        {
            get { return _osContratanteUFCobranca; }
        }

        private string _osContratanteContatoCobranca = string.Empty;
        public string OsContratanteContatoCobranca
        {
            get { return _osContratanteContatoCobranca; }
        }

        private string _osContratanteCargoContatoCobranca = string.Empty;
        public string OsContratanteCargoContatoCobranca
        {
            get { return _osContratanteCargoContatoCobranca; }
        }

        private string _osContratanteRadioCobranca = string.Empty;
        public string OsContratanteRadioCobranca
        {
            get { return _osContratanteRadioCobranca; }
        }

        private string _osContratanteEmailCobranca = string.Empty;
        public string OsContratanteEmailCobranca
        {
            get { return _osContratanteEmailCobranca; }
        }

        private string _osContratanteTelefone1Cobranca = string.Empty;
        public string OsContratanteTelefone1Cobranca
        {
            get { return _osContratanteTelefone1Cobranca; }
        }

        private string _osContratanteTelefone1DDDCobranca = string.Empty;
        public string OsContratanteTelefone1DDDCobranca
        {
            get { return _osContratanteTelefone1DDDCobranca; }
        }

        private Guid _osContratanteTelefone1TipoCobranca = Guid.Empty;
        public Guid OsContratanteTelefone1TipoCobranca
        {
            get { return _osContratanteTelefone1TipoCobranca; }
        }

        /// <summary>
        /// Built from the billing DDD and billing number, joined with no separator.
        /// </summary>
        private string _osContratanteTelefoneCobranca1Completo = string.Empty;
        public string OsContratanteTelefoneCobranca1Completo
        {
            get { return _osContratanteTelefoneCobranca1Completo; }
        }

        private string _osContratanteTelefone2Cobranca = string.Empty;
        public string OsContratanteTelefone2Cobranca
        {
            get { return _osContratanteTelefone2Cobranca; }
        }

        private string _osContratanteTelefone2DDDCobranca = string.Empty;
        public string OsContratanteTelefone2DDDCobranca
        {
            get { return _osContratanteTelefone2DDDCobranca; }
        }

        private Guid _osContratanteTelefone2TipoCobranca = Guid.Empty;
        public Guid OsContratanteTelefone2TipoCobranca
        {
            get { return _osContratanteTelefone2TipoCobranca; }
        }

        private string _osContratanteTelefoneCobranca2Completo = string.Empty;
        public string OsContratanteTelefoneCobranca2Completo
        {
            get { return _osContratanteTelefoneCobranca2Completo; }
        }

        private string _osContratanteTelefone3Cobranca = string.Empty;
        public string OsContratanteTelefone3Cobranca
        {
            get { return _osContratanteTelefone3Cobranca; }
        }

        private string _osContratanteTelefone3DDDCobranca = string.Empty;
        public string OsContratanteTelefone3DDDCobranca
        {
            get { return _osContratanteTelefone3DDDCobranca; }
        }

        private Guid _osContratanteTelefone3TipoCobranca = Guid.Empty;
        public Guid OsContratanteTelefone3TipoCobranca
        {
            get { return _osContratanteTelefone3TipoCobranca; }
        }

        private string _osContratanteTelefoneCobranca3Completo = string.Empty;
        public string OsContratanteTelefoneCobranca3Completo
        {
            get { return _osContratanteTelefoneCobranca3Completo; }
        }

        public bool OsContratanteLeasing
        {
            get { return _osContratanteLeasing; }
        }

        private string _osContratanteCpfCnpjRazaoSocial = string.Empty;
        public string OsContratanteCpfCnpjRazaoSocial
        {
            get { return _osContratanteCpfCnpjRazaoSocial; }
        }

        /// <summary>
        /// Driver contact. Besides filling these fields, it supplies the representative name in the
        /// fallback CIPP RNC.
        /// </summary>
        private string _osCondutorCpfCnpj = string.Empty;
        public string OsCondutorCpfCnpj
        {
            get { return _osCondutorCpfCnpj; }
        }

        private string _osCondutorCpfCnpjFormatado = string.Empty;
        public string OsCondutorCpfCnpjFormatado
        {
            get { return _osCondutorCpfCnpjFormatado; }
        }

        private string _osCondutorNomeRazaoSocial = string.Empty;
        public string OsCondutorNomeRazaoSocial
        {
            get { return _osCondutorNomeRazaoSocial; }
        }

        private string _osCondutorNomeFantasia = string.Empty;
        public string OsCondutorNomeFantasia
        {
            get { return _osCondutorNomeFantasia; }
        }

        private string _osCondutorNomeReferencia = string.Empty;
        public string OsCondutorNomeReferencia
        {
            get { return _osCondutorNomeReferencia; }
        }

        private string _osCondutorSituacao = string.Empty;
        public string OsCondutorSituacao
        {
            get { return _osCondutorSituacao; }
        }

        private string _osCondutorDocumentoTipo = string.Empty;
        public string OsCondutorDocumentoTipo
        {
            get { return _osCondutorDocumentoTipo; }
        }

        private string _osCondutorDocumentoNumero = string.Empty;
        public string OsCondutorDocumentoNumero
        {
            get { return _osCondutorDocumentoNumero; }
        }

        private string _osCondutorInscricaoEstadual = string.Empty;
        public string OsCondutorInscricaoEstadual
        {
            get { return _osCondutorInscricaoEstadual; }
        }

        private string _osCondutorInscricaoMunicipal = string.Empty;
        public string OsCondutorInscricaoMunicipal
        {
            get { return _osCondutorInscricaoMunicipal; }
        }

        private string _osCondutorCEP = string.Empty;
        public string OsCondutorCEP
        {
            get { return _osCondutorCEP; }
        }

        private string _osCondutorCEPFormatado = string.Empty;
        public string OsCondutorCEPFormatado
        {
            get { return _osCondutorCEPFormatado; }
        }

        private string _osCondutorLogradouro = string.Empty;
        public string OsCondutorLogradouro
        {
            get { return _osCondutorLogradouro; }
        }

        private string _osCondutorNumero = string.Empty;
        public string OsCondutorNumero
        {
            get { return _osCondutorNumero; }
        }

        private string _osCondutorComplemento = string.Empty;
        public string OsCondutorComplemento
        {
            get { return _osCondutorComplemento; }
        }

        private string _osCondutorBairro = string.Empty;
        public string OsCondutorBairro
        {
            get { return _osCondutorBairro; }
        }

        private string _osCondutorMunicipio = string.Empty;
        public string OsCondutorMunicipio
        {
            get { return _osCondutorMunicipio; }
        }

        public int OsCondutorMunicipioCodigo
        {
            get { return _osCondutorMunicipioCodigo; }
        }

        private string _osCondutorUF = string.Empty;
        public string OsCondutorUF
        {
            get { return _osCondutorUF; }
        }

        private string _osCondutorContatoNome = string.Empty;
        public string OsCondutorContatoNome
        {
            get { return _osCondutorContatoNome; }
        }

        private string _osCondutorCargoContato = string.Empty;
        public string OsCondutorCargoContato
        {
            get { return _osCondutorCargoContato; }
        }

        private string _osCondutorTelefone1 = string.Empty;
        public string OsCondutorTelefone1
        {
            get { return _osCondutorTelefone1; }
        }

        private string _osCondutorTelefone1DDD = string.Empty;
        public string OsCondutorTelefone1DDD
        {
            get { return _osCondutorTelefone1DDD; }
        }

        private Guid _osCondutorTelefone1Tipo = Guid.Empty;
        public Guid OsCondutorTelefone1Tipo
        {
            get { return _osCondutorTelefone1Tipo; }
        }

        private string _osCondutorTelefone1Completo = string.Empty;
        public string OsCondutorTelefone1Completo
        {
            get { return _osCondutorTelefone1Completo; }
        }

        private string _osCondutorTelefone2 = string.Empty;
        public string OsCondutorTelefone2
        {
            get { return _osCondutorTelefone2; }
        }

        private string _osCondutorTelefone2DDD = string.Empty;
        public string OsCondutorTelefone2DDD
        {
            get { return _osCondutorTelefone2DDD; }
        }

        private Guid _osCondutorTelefone2Tipo = Guid.Empty;
        public Guid OsCondutorTelefone2Tipo
        {
            get { return _osCondutorTelefone2Tipo; }
        }

        private string _osCondutorTelefone2Completo = string.Empty;
        public string OsCondutorTelefone2Completo
        {
            get { return _osCondutorTelefone2Completo; }
        }

        private string _osCondutorTelefone3 = string.Empty;
        public string OsCondutorTelefone3
        {
            get { return _osCondutorTelefone3; }
        }

        private string _osCondutorTelefone3DDD = string.Empty;
        public string OsCondutorTelefone3DDD
        {
            get { return _osCondutorTelefone3DDD; }
        }

        private Guid _osCondutorTelefone3Tipo = Guid.Empty;
        public Guid OsCondutorTelefone3Tipo
        {
            get { return _osCondutorTelefone3Tipo; }
        }

        private string _osCondutorTelefone3Completo = string.Empty;
        public string OsCondutorTelefone3Completo
        {
            get { return _osCondutorTelefone3Completo; }
        }

        private string _osCondutorRadio = string.Empty;
        public string OsCondutorRadio
        {
            get { return _osCondutorRadio; }
        }

        private string _osCondutorEmail = string.Empty;
        public string OsCondutorEmail
        {
            get { return _osCondutorEmail; }
        }

        private string _osCondutorSite = string.Empty;
        public string OsCondutorSite
        {
            get { return _osCondutorSite; }
        }

        public bool OsCondutorAtivo
        {
            get { return _osCondutorAtivo; }
        }

        private string _osCondutorAtivoString = string.Empty;
        public string OsCondutorAtivoString
        {
            get { return _osCondutorAtivoString; }
        }

        public bool OsCondutorMatrizFilial
        {
            get { return _osCondutorMatrizFilial; }
        }

        private string _osCondutorObservacoes = string.Empty;
        public string OsCondutorObservacoes
        {
            get { return _osCondutorObservacoes; }
        }

        public bool OsCondutorLeasing
        {
            get { return _osCondutorLeasing; }
        }

        private string _osCondutorCpfCnpjRazaoSocial = string.Empty;
        public string OsCondutorCpfCnpjRazaoSocial
        {
            get { return _osCondutorCpfCnpjRazaoSocial; }
        }

        /// <summary>
        /// The referral fields are filled only when the order carries a referral id and that
        /// referral is found.
        /// </summary>
        private string _osIndicacaoTiposIndicacao = string.Empty;
        public string OsIndicacaoTiposIndicacao
        {
            get { return _osIndicacaoTiposIndicacao; }
        }

        private string _osIndicacaoCPFCNPJ = string.Empty;
        public string OsIndicacaoCPFCNPJ
        {
            get { return _osIndicacaoCPFCNPJ; }
        }

        private string _osIndicacaoCPFCNPJFormatado = string.Empty;
        public string OsIndicacaoCPFCNPJFormatado
        {
            get { return _osIndicacaoCPFCNPJFormatado; }
        }

        private string _osIndicacaoNome_RazaoSocial = string.Empty;
        public string OsIndicacaoNome_RazaoSocial
        {
            get { return _osIndicacaoNome_RazaoSocial; }
        }

        private string _osIndicacaoCep = string.Empty;
        public string OsIndicacaoCep
        {
            get { return _osIndicacaoCep; }
        }

        private string _osIndicacaoCepString = string.Empty;
        public string OsIndicacaoCepString
        {
            get { return _osIndicacaoCepString; }
        }

        private string _osIndicacaoLogradouro = string.Empty;
        public string OsIndicacaoLogradouro
        {
            get { return _osIndicacaoLogradouro; }
        }

        private string _osIndicacaoNumero = string.Empty;
        public string OsIndicacaoNumero
        {
            get { return _osIndicacaoNumero; }
        }

        private string _osIndicacaoComplemento = string.Empty;
        public string OsIndicacaoComplemento
        {
            get { return _osIndicacaoComplemento; }
        }

        private string _osIndicacaoBairro = string.Empty;
        public string OsIndicacaoBairro
        {
            get { return _osIndicacaoBairro; }
        }

        private string _osIndicacaoMunicipio = string.Empty;
        public string OsIndicacaoMunicipio
        {
            get { return _osIndicacaoMunicipio; }
        }

        private string _osIndicacaoUF = string.Empty;
        public string OsIndicacaoUF
        {
            get { return _osIndicacaoUF; }
        }

        public int OsIndicacaoTelefoneTipo1
        {
            get { return _osIndicacaoTelefoneTipo1; }
        }

        private string _osIndicacaoTelefone1DDD = string.Empty;
        public string OsIndicacaoTelefone1DDD
        {
            get { return _osIndicacaoTelefone1DDD; }
        }

        private string _osIndicacaoTelefone1 = string.Empty;
        public string OsIndicacaoTelefone1
        {
            get { return _osIndicacaoTelefone1; }
        }

        /// <summary>
        /// Taken as already built from the referral's TipoTelefone1Completo, unlike the contacts,
        /// whose complete phone is joined here.
        /// </summary>
        private string _osIndicacaoTelefone1Completo = string.Empty;
        public string OsIndicacaoTelefone1Completo
        {
            get { return _osIndicacaoTelefone1Completo; }
        }

        public int OsIndicacaoTelefoneTipo2
        {
            get { return _osIndicacaoTelefoneTipo2; }
        }

        private string _osIndicacaoTelefone2DDD = string.Empty;
        public string OsIndicacaoTelefone2DDD
        {
            get { return _osIndicacaoTelefone2DDD; }
        }

        private string _osIndicacaoTelefone2 = string.Empty;
        public string OsIndicacaoTelefone2
        {
            get { return _osIndicacaoTelefone2; }
        }

        private string _osIndicacaoTelefone2Completo = string.Empty;
        public string OsIndicacaoTelefone2Completo
        {
            get { return _osIndicacaoTelefone2Completo; }
        }

        public int OsIndicacaoTelefoneTipo3
        {
            get { return _osIndicacaoTelefoneTipo3; }
        }

        private string _osIndicacaoTelefone3DDD = string.Empty;
        public string OsIndicacaoTelefone3DDD
        {
            get { return _osIndicacaoTelefone3DDD; }
        }

        private string _osIndicacaoTelefone3 = string.Empty;
        public string OsIndicacaoTelefone3
        {
            get { return _osIndicacaoTelefone3; }
        }

        private string _osIndicacaoTelefone3Completo = string.Empty;
        public string OsIndicacaoTelefone3Completo
        {
            get { return _osIndicacaoTelefone3Completo; }
        }

        private string _osIndicacaoEmail = string.Empty;
        public string OsIndicacaoEmail
        {
            get { return _osIndicacaoEmail; }
        }

        private string _osIndicacaoObservacao = string.Empty;
        public string OsIndicacaoObservacao
        {
            get { return _osIndicacaoObservacao; }
        }

        /// <summary>
        /// Commission percentage and value, copied from the referral without any calculation.
        /// </summary>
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

        /// <summary>
        /// Text form of the payment flag, supplied by the referral view.
        /// </summary>
        private string _osIndicacaoPagamentoFaturaString = string.Empty;
        public string OsIndicacaoPagamentoFaturaString
        {
            get { return _osIndicacaoPagamentoFaturaString; }
        }

        /// <summary>
        /// Takes SituacaoString from the referral view.
        /// </summary>
        private string _osIndicacaoSituacao = string.Empty;
        public string OsIndicacaoSituacao
        {
            get { return _osIndicacaoSituacao; }
        }

        /// <summary>
        /// Set to "NA" when the first equipment row has an empty equipment number.
        /// </summary>
        private string _osEquipamentoNumeroEquipamento = string.Empty;
        public string OsEquipamentoNumeroEquipamento
        {
            get { return _osEquipamentoNumeroEquipamento; }
        }

        private string _osEquipamentoFabricante = string.Empty;
        public string OsEquipamentoFabricante
        {
            get { return _osEquipamentoFabricante; }
        }

        /// <summary>
        /// The equipment's construction date, or DateTime.MinValue when no equipment is found.
        /// </summary>
        private DateTime _osEquipamentoDataConstrucao = DateTime.MinValue;
        public DateTime OsEquipamentoDataConstrucao
        {
            get { return _osEquipamentoDataConstrucao; }
        }

        /// <summary>
        /// The construction date formatted as "MMM/yy". The month abbreviation follows the current
        /// culture, so it varies with the machine's language settings.
        /// </summary>
        private string _osEquipamentoDataConstrucaoString = string.Empty;
        public string OsEquipamentoDataConstrucaoString
        {
            get { return _osEquipamentoDataConstrucaoString; }
        }

        /// <summary>
        /// Number of inspections on the equipment row.
        /// </summary>
        public int OsEquipamentoQtdInspecao
        {
            get { return _osEquipamentoQtdInspecao; }
        }

        /// <summary>
        /// Set to "NA" when the equipment marks minimum thickness as not applicable. Otherwise it
        /// holds the EspessuraMinimaString of the equipment.
        /// </summary>
        private string _osEquipamentoEspessuraMinima = string.Empty;
        public string OsEquipamentoEspessuraMinima
        {
            get { return _osEquipamentoEspessuraMinima; }
        }

        public bool OsEquipamentoLocalizarMedidasEspessura
        {
            get { return _osEquipamentoLocalizarMedidasEspessura; }
        }

        /// <summary>
        /// Filled with a fixed sentence pointing to the inspection report grid only when the
        /// equipment asks for thickness locations. Otherwise it stays empty.
        /// </summary>
        private string _osEquipamentoLocalizarMedidasEspessuraString = string.Empty;
        public string OsEquipamentoLocalizarMedidasEspessuraString
        {
            get { return _osEquipamentoLocalizarMedidasEspessuraString; }
        }

        private string _osEquipamentoMes = string.Empty;
        public string OsEquipamentoMes
        {
            get { return _osEquipamentoMes; }
        }

        /// <summary>
        /// Calotas, Costados and QuebraOndas are each the number followed by " mm". A value of 5,
        /// for example, becomes "5 mm".
        /// </summary>
        private string _osEquipamentoCalotas = string.Empty;
        public string OsEquipamentoCalotas
        {
            get { return _osEquipamentoCalotas; }
        }

        private string _osEquipamentoCostados = string.Empty;
        public string OsEquipamentoCostados
        {
            get { return _osEquipamentoCostados; }
        }

        private string _osEquipamentoQuebraOndas = string.Empty;
        public string OsEquipamentoQuebraOndas
        {
            get { return _osEquipamentoQuebraOndas; }
        }

        private string _osEquipamentoOsNumero = string.Empty;
        public string OsEquipamentoOsNumero
        {
            get { return _osEquipamentoOsNumero; }
        }

        private string _osEquipamentoPlaca = string.Empty;
        public string OsEquipamentoPlaca
        {
            get { return _osEquipamentoPlaca; }
        }

        /// <summary>
        /// Chassis as stored on the equipment. Only the vehicle chassis gets a suffix added.
        /// </summary>
        private string _osEquipamentoChassi = string.Empty;
        public string OsEquipamentoChassi
        {
            get { return _osEquipamentoChassi; }
        }

        private string _osEquipamentoCodigoNiev = string.Empty;
        public string OsEquipamentoCodigoNiev
        {
            get { return _osEquipamentoCodigoNiev; }
        }

        /// <summary>
        /// Remark type and remark flag copied from the equipment row.
        /// </summary>
        public int OsEquipamentoChassiTipoRemarcacao
        {
            get { return _osEquipamentoChassiTipoRemarcacao; }
        }

        /// <summary>
        /// Chassis remark flag of the equipment, copied as stored.
        /// </summary>
        public bool OsEquipamentoChassiRemarcado
        {
            get { return _osEquipamentoChassiRemarcado; }
        }

        /// <summary>
        /// The equipment flag that the fallback CIPP RNC also uses as its waiting-for-plate flag.
        /// </summary>
        public bool OsEquipamentoVerificaCarro0
        {
            get { return _osEquipamentoVerificaCarro0; }
        }

        private string _osEquipamentoCronotacografo = string.Empty;
        public string OsEquipamentoCronotacografo
        {
            get { return _osEquipamentoCronotacografo; }
        }

        private string _osEquipamentoTipoEquipamento = string.Empty;
        public string OsEquipamentoTipoEquipamento
        {
            get { return _osEquipamentoTipoEquipamento; }
        }

        private string _osEquipamentoAno = string.Empty;
        public string OsEquipamentoAno
        {
            get { return _osEquipamentoAno; }
        }

        private string _osEquipamentoAplicadorRevestimento = string.Empty;
        public string OsEquipamentoAplicadorRevestimento
        {
            get { return _osEquipamentoAplicadorRevestimento; }
        }

        private string _osEquipamentoRevestimento = string.Empty;
        public string OsEquipamentoRevestimento
        {
            get { return _osEquipamentoRevestimento; }
        }

        private string _osEquipamentoRenavam = string.Empty;
        public string OsEquipamentoRenavam
        {
            get { return _osEquipamentoRenavam; }
        }

        /// <summary>
        /// Set to "NA" when the equipment's EquipamentoInspecao is null or empty.
        /// </summary>
        private string _osEquipamentoInspecoes = string.Empty;
        public string OsEquipamentoInspecoes
        {
            get { return _osEquipamentoInspecoes; }
        }

        /// <summary>
        /// Receives EspecieTipoCarricaria from the vehicle view.
        /// </summary>
        private string _osVeiculoEspecieTipoCarrocariaVeiculo = string.Empty;
        public string OsVeiculoEspecieTipoCarrocariaVeiculo
        {
            get { return _osVeiculoEspecieTipoCarrocariaVeiculo; }
        }

        private string _osVeiculoTipoVeiculo = string.Empty;
        public string OsVeiculoTipoVeiculo
        {
            get { return _osVeiculoTipoVeiculo; }
        }

        private string _osVeiculoCarrocaria = string.Empty;
        public string OsVeiculoCarrocaria
        {
            get { return _osVeiculoCarrocaria; }
        }

        private string _osVeiculoRenavam = string.Empty;
        public string OsVeiculoRenavam
        {
            get { return _osVeiculoRenavam; }
        }

        private string _osVeiculoMarcaModeloVersao = string.Empty;
        public string OsVeiculoMarcaModeloVersao
        {
            get { return _osVeiculoMarcaModeloVersao; }
        }

        /// <summary>
        /// Starts as "0" rather than empty, so a report shows 0 when no vehicle is found.
        /// </summary>
        private string _osVeiculoPotencia = "0";
        public string OsVeiculoPotencia
        {
            get { return _osVeiculoPotencia; }
        }

        /// <summary>
        /// Starts as "0", like the power field above it.
        /// </summary>
        private string _osVeiculoCilindradas = "0";
        public string OsVeiculoCilindradas
        {
            get { return _osVeiculoCilindradas; }
        }

        private string _osVeiculoCor = string.Empty;
        public string OsVeiculoCor
        {
            get { return _osVeiculoCor; }
        }

        private string _osVeiculoCombustivel = string.Empty;
        public string OsVeiculoCombustivel
        {
            get { return _osVeiculoCombustivel; }
        }

        private string _osVeiculoCpfCnpj = string.Empty;
        public string OsVeiculoCpfCnpj
        {
            get { return _osVeiculoCpfCnpj; }
        }

        /// <summary>
        /// Set to "AGD-PLACA" when the vehicle plate, once its mask is stripped, is empty.
        /// </summary>
        private string _osVeiculoPlaca = string.Empty;
        public string OsVeiculoPlaca
        {
            get { return _osVeiculoPlaca; }
        }

        private string _osVeiculoNotaFiscalVeiculoNumero = string.Empty;
        public string OsVeiculoNotaFiscalVeiculoNumero
        {
            get { return _osVeiculoNotaFiscalVeiculoNumero; }
        }

        /// <summary>
        /// A remarked chassis gets "REM" appended, so "ABC123" becomes "ABC123REM".
        /// </summary>
        private string _osVeiculoChassi = string.Empty;
        public string OsVeiculoChassi
        {
            get { return _osVeiculoChassi; }
        }

        private string _osVeiculoMunicipio = string.Empty;
        public string OsVeiculoMunicipio
        {
            get { return _osVeiculoMunicipio; }
        }

        private string _osVeiculoTipoEspecie = string.Empty;
        public string OsVeiculoTipoEspecie
        {
            get { return _osVeiculoTipoEspecie; }
        }

        private string _osVeiculoUF = string.Empty;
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

        /// <summary>
        /// Built as fabrication year, "/", model year. For example 2010 and 2011 give "2010/2011".
        /// </summary>
        private string _osVeiculoAnoModeloEFabricacao = string.Empty;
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

        private string _osVeiculoTipoMontagem = string.Empty;
        public string OsVeiculoTipoMontagem
        {
            get { return _osVeiculoTipoMontagem; }
        }

        public int OsVeiculoNumeroEixos
        {
            get { return _osVeiculoNumeroEixos; }
        }

        /// <summary>
        /// Auxiliary axle count, kept as the string the vehicle view supplies.
        /// </summary>
        private string _osVeiculoNumeroEixosAuxiliar = string.Empty;
        public string OsVeiculoNumeroEixosAuxiliar
        {
            get { return _osVeiculoNumeroEixosAuxiliar; }
        }

        private string _osVeiculoCronotacografo = string.Empty;
        public string OsVeiculoCronotacografo
        {
            get { return _osVeiculoCronotacografo; }
        }

        /// <summary>
        /// Takes the vehicle view's NomeRazaoSocial.
        /// </summary>
        private string _osVeiculoProprietario = string.Empty;
        public string OsVeiculoProprietario
        {
            get { return _osVeiculoProprietario; }
        }

        private string _osVeiculoProprietarioReferencia = string.Empty;
        public string OsVeiculoProprietarioReferencia
        {
            get { return _osVeiculoProprietarioReferencia; }
        }

        /// <summary>
        /// Receives the same NomeRazaoSocial as OsVeiculoProprietario.
        /// </summary>
        private string _osVeiculoNomeIdentificacaoRapida = string.Empty;
        public string OsVeiculoNomeIdentificacaoRapida
        {
            get { return _osVeiculoNomeIdentificacaoRapida; }
        }

        private string _osVeiculoRazaoSocial = string.Empty;
        public string OsVeiculoRazaoSocial
        {
            get { return _osVeiculoRazaoSocial; }
        }

        /// <summary>
        /// A copy of the order number, kept for the vehicle section of the report.
        /// </summary>
        private string _osVeiculoOsNumero = string.Empty;
        public string OsVeiculoOsNumero
        {
            get { return _osVeiculoOsNumero; }
        }

        /// <summary>
        /// The company fields are filled from the first company row of the logged-in user's
        /// company. They stay empty when that company has no row.
        /// </summary>
        private string _osEmpresaBairro = string.Empty;
        public string OsEmpresaBairro
        {
            get { return _osEmpresaBairro; }
        }

        private string _osEmpresaCEP = string.Empty;
        public string OsEmpresaCEP
        {
            get { return _osEmpresaCEP; }
        }

        /// <summary>
        /// Formatado here is the raw CEP, the same value as OsEmpresaCEP.
        /// </summary>
        private string _osEmpresaCEPFormatado = string.Empty;
        public string OsEmpresaCEPFormatado
        {
            get { return _osEmpresaCEPFormatado; }
        }

        private string _osEmpresaComplemento = string.Empty;
        public string OsEmpresaComplemento
        {
            get { return _osEmpresaComplemento; }
        }

        private string _osEmpresaContatoCargo = string.Empty;
        public string OsEmpresaContatoCargo
        {
            get { return _osEmpresaContatoCargo; }
        }

        private string _osEmpresaContatoNome = string.Empty;
        public string OsEmpresaContatoNome
        {
            get { return _osEmpresaContatoNome; }
        }

        /// <summary>
        /// CNPJ taken from the company's CpfCnpj. The Formatado twin gets the same raw value.
        /// </summary>
        private string _osEmpresaCnpj = string.Empty;
        public string OsEmpresaCnpj
        {
            get { return _osEmpresaCnpj; }
        }

        private string _osEmpresaCnpjFormatado = string.Empty;
        public string OsEmpresaCnpjFormatado
        {
            get { return _osEmpresaCnpjFormatado; }
        }

        /// <summary>
        /// Registration date of the company, or DateTime.MinValue when no company row exists.
        /// </summary>
        private DateTime _osEmpresaDataCadastro = DateTime.MinValue;
        public DateTime OsEmpresaDataCadastro
        {
            get { return _osEmpresaDataCadastro; }
        }

        private string _osEmpresaEmail = string.Empty;
        public string OsEmpresaEmail
        {
            get { return _osEmpresaEmail; }
        }

        private string _osEmpresaGrupo = string.Empty;
        public string OsEmpresaGrupo
        {
            get { return _osEmpresaGrupo; }
        }

        private string _osEmpresaInscricaoEstadual = string.Empty;
        public string OsEmpresaInscricaoEstadual
        {
            get { return _osEmpresaInscricaoEstadual; }
        }

        private string _osEmpresaInscricaoMunicipal = string.Empty;
        public string OsEmpresaInscricaoMunicipal
        {
            get { return _osEmpresaInscricaoMunicipal; }
        }

        private string _osEmpresaLogradouro = string.Empty;
        public string OsEmpresaLogradouro
        {
            get { return _osEmpresaLogradouro; }
        }

        private string _osEmpresaMunicipio = string.Empty;
        public string OsEmpresaMunicipio
        {
            get { return _osEmpresaMunicipio; }
        }

        public int OsEmpresaMunicipioCodigo
        {
            get { return _osEmpresaMunicipioCodigo; }
        }

        private string _osEmpresaNomeIdentificacaoRapida = string.Empty;
        public string OsEmpresaNomeIdentificacaoRapida
        {
            get { return _osEmpresaNomeIdentificacaoRapida; }
        }

        private string _osEmpresaNomeFantasia = string.Empty;
        public string OsEmpresaNomeFantasia
        {
            get { return _osEmpresaNomeFantasia; }
        }

        private string _osEmpresaNumero = string.Empty;
        public string OsEmpresaNumero
        {
            get { return _osEmpresaNumero; }
        }

        private string _osEmpresaObservacoes = string.Empty;
        public string OsEmpresaObservacoes
        {
            get { return _osEmpresaObservacoes; }
        }

        private string _osEmpresaRazaoSocial = string.Empty;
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

        private string _osEmpresaTelefone1DDD = string.Empty;
        public string OsEmpresaTelefone1DDD
        {
            get { return _osEmpresaTelefone1DDD; }
        }

        private string _osEmpresaTelefone1 = string.Empty;
        public string OsEmpresaTelefone1
        {
            get { return _osEmpresaTelefone1; }
        }

        /// <summary>
        /// Taken as already built from the company's TipoTelefone1Completo.
        /// </summary>
        private string _osEmpresaTelefone1Completo = string.Empty;
        public string OsEmpresaTelefone1Completo
        {
            get { return _osEmpresaTelefone1Completo; }
        }

        public int OsEmpresaTelefone2Tipo
        {
            get { return _osEmpresaTelefone2Tipo; }
        }

        private string _osEmpresaTelefone2DDD = string.Empty;
        public string OsEmpresaTelefone2DDD
        {
            get { return _osEmpresaTelefone2DDD; }
        }

        private string _osEmpresaTelefone2 = string.Empty;
        public string OsEmpresaTelefone2
        {
            get { return _osEmpresaTelefone2; }
        }

        private string _osEmpresaTelefone2Completo = string.Empty;
        public string OsEmpresaTelefone2Completo
        {
            get { return _osEmpresaTelefone2Completo; }
        }

        public int OsEmpresaTelefone3Tipo
        {
            get { return _osEmpresaTelefone3Tipo; }
        }

        private string _osEmpresaTelefone3DDD = string.Empty;
        public string OsEmpresaTelefone3DDD
        {
            get { return _osEmpresaTelefone3DDD; }
        }

        private string _osEmpresaTelefone3 = string.Empty;
        public string OsEmpresaTelefone3
        {
            get { return _osEmpresaTelefone3; }
        }

        private string _osEmpresaTelefone3Completo = string.Empty;
        public string OsEmpresaTelefone3Completo
        {
            get { return _osEmpresaTelefone3Completo; }
        }

        private string _osEmpresaSite = string.Empty;
        public string OsEmpresaSite
        {
            get { return _osEmpresaSite; }
        }

        private string _osEmpresaUF = string.Empty;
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

        /// <summary>
        /// OIAPP, OIVA and LI numbers of the company, copied beside their bool flags.
        /// </summary>
        private string _osEmpresaNumeroOiapp = string.Empty;
        public string OsEmpresaNumeroOiapp
        {
            get { return _osEmpresaNumeroOiapp; }
        }

        private string _osEmpresaNumeroOiva = string.Empty;
        public string OsEmpresaNumeroOiva
        {
            get { return _osEmpresaNumeroOiva; }
        }

        private string _osEmpresaNumeroLi = string.Empty;
        public string OsEmpresaNumeroLi
        {
            get { return _osEmpresaNumeroLi; }
        }

        /// <summary>
        /// Stamp chosen by the service types on the order: the combined stamp when both CIPP and
        /// CIV are present, the CIPP stamp when only CIPP is present, and the CIV stamp otherwise.
        /// </summary>
        private string _osEmpresaCarimbo = string.Empty;
        public string OsEmpresaCarimbo
        {
            get { return _osEmpresaCarimbo; }
        }

        public string _osEmpresaCarimboCIV = string.Empty;
        public string OsEmpresaCarimboCIV
        {
            get { return _osEmpresaCarimboCIV; }
        }

        /// <summary>
        /// The CIPP stamp of the company, whatever the item types are.
        /// </summary>
        private string _osEmpresaCarimboCIPP = string.Empty;
        public string OsEmpresaCarimboCIPP
        {
            get { return _osEmpresaCarimboCIPP; }
        }

        /// <summary>
        /// The company's phone-type value rendered with ToString.
        /// </summary>
        private string _osEmpresaTipoTelefone1 = string.Empty;
        public string OsEmpresaTipoTelefone1
        {
            get { return _osEmpresaTipoTelefone1; }
        }

        private string _osEmpresaTipoTelefone2 = string.Empty;
        public string OsEmpresaTipoTelefone2
        {
            get { return _osEmpresaTipoTelefone2; }
        }

        private string _osEmpresaTipoTelefone3 = string.Empty;
        public string OsEmpresaTipoTelefone3
        {
            get { return _osEmpresaTipoTelefone3; }
        }

        /// <summary>
        /// Prefix, suffix and digit count used for order numbers, copied from the company row. The
        /// digit count is turned into text.
        /// </summary>
        private string _osEmpresaPrefixoOs = string.Empty;
        public string OsEmpresaPrefixoOs
        {
            get { return _osEmpresaPrefixoOs; }
        }

        private string _osEmpresaSufixoOs = string.Empty;
        public string OsEmpresaSufixoOs
        {
            get { return _osEmpresaSufixoOs; }
        }

        private string _osEmpresaNumeroDigitoOs = string.Empty;
        public string OsEmpresaNumeroDigitoOs
        {
            get { return _osEmpresaNumeroDigitoOs; }
        }

        /// <summary>
        /// The CIPP fields come from the first CIPP row. That row is found by the inspection id
        /// when one was given and by the order otherwise.
        /// </summary>
        private string _osCippNumeroCIPP = string.Empty;
        public string OsCippNumeroCIPP
        {
            get { return _osCippNumeroCIPP; }
        }

        /// <summary>
        /// Previous CIPP number, copied as stored on the CIPP row.
        /// </summary>
        private string _osCippNumeroCIPPAnterior = string.Empty;
        public string OsCippNumeroCIPPAnterior
        {
            get { return _osCippNumeroCIPPAnterior; }
        }

        /// <summary>
        /// Set to "NA" when the equipment number is empty. Otherwise it takes the CIPP row's own
        /// equipment number.
        /// </summary>
        private string _osCippEquipamentoNumero = string.Empty;
        public string OsCippEquipamentoNumero
        {
            get { return _osCippEquipamentoNumero; }
        }

        private DateTime _osCippDataInspecao = DateTime.MinValue;
        public DateTime OsCippDataInspecao
        {
            get { return _osCippDataInspecao; }
        }

        private string _osCippDataInspecaoString = string.Empty;
        public string OsCippDataInspecaoString
        {
            get { return _osCippDataInspecaoString; }
        }

        /// <summary>
        /// Next inspection date and its text, copied from the CIPP row.
        /// </summary>
        private DateTime _osCippDataProximaInspecao = DateTime.MinValue;
        public DateTime OsCippDataProximaInspecao
        {
            get { return _osCippDataProximaInspecao; }
        }

        private string _osCippDataProximaInspecaoString = string.Empty;
        public string OsCippDataProximaInspecaoString
        {
            get { return _osCippDataProximaInspecaoString; }
        }

        private string _osCippNumeroRNC = string.Empty;
        public string OsCippNumeroRNC
        {
            get { return _osCippNumeroRNC; }
        }

        private string _osCippNumeroLacre = string.Empty;
        public string OsCippNumeroLacre
        {
            get { return _osCippNumeroLacre; }
        }

        private string _osCippFrotaNumero = string.Empty;
        public string OsCippFrotaNumero
        {
            get { return _osCippFrotaNumero; }
        }

        private string _osCippNumeroFilme = string.Empty;
        public string OsCippNumeroFilme
        {
            get { return _osCippNumeroFilme; }
        }

        public int OsCippPoses
        {
            get { return _osCippPoses; }
        }

        /// <summary>
        /// Decontamination certificate number and date, as recorded on the CIPP row.
        /// </summary>
        private string _osCippCertificadoDescontaminacaoNumero = string.Empty;
        public string OsCippCertificadoDescontaminacaoNumero
        {
            get { return _osCippCertificadoDescontaminacaoNumero; }
        }

        private DateTime _osCippCertificadoDescontaminacaoDataEmissao = DateTime.MinValue;
        public DateTime OsCippCertificadoDescontaminacaoDataEmissao
        {
            get { return _osCippCertificadoDescontaminacaoDataEmissao; }
        }

        private string _osCippCertificadoDescontaminacaoDataEmissaoString = string.Empty;
        public string OsCippCertificadoDescontaminacaoDataEmissaoString
        {
            get { return _osCippCertificadoDescontaminacaoDataEmissaoString; }
        }

        /// <summary>
        /// CIV number as recorded on the CIPP row, which is separate from the CIV section's own
        /// number.
        /// </summary>
        private string _osCippNumeroCIV = string.Empty;
        public string OsCippNumeroCIV
        {
            get { return _osCippNumeroCIV; }
        }

        private string _osCippObservacao = string.Empty;
        public string OsCippObservacao
        {
            get { return _osCippObservacao; }
        }

        private DateTime _osCippDataVencimento = DateTime.MinValue;
        public DateTime OsCippDataVencimento
        {
            get { return _osCippDataVencimento; }
        }

        private string _osCippDataVencimentoString = string.Empty;
        public string OsCippDataVencimentoString
        {
            get { return _osCippDataVencimentoString; }
        }

        /// <summary>
        /// Name of the decontaminator recorded on the CIPP.
        /// </summary>
        private string _osCippDescontaminadorNome = string.Empty;
        public string OsCippDescontaminadorNome
        {
            get { return _osCippDescontaminadorNome; }
        }

        private string _osCippNormas = string.Empty;
        public string OsCippNormas
        {
            get { return _osCippNormas; }
        }

        private string _osCippGrupos = string.Empty;
        public string OsCippGrupos
        {
            get { return _osCippGrupos; }
        }

        private string _osCippProprietario = string.Empty;
        public string OsCippProprietario
        {
            get { return _osCippProprietario; }
        }

        /// <summary>
        /// Inspector and technical lead data as the CIPP row stores them. These can differ from the
        /// OsInspetor and OsResponsavelTecnico fields, which come from the responsible-person
        /// lookup.
        /// </summary>
        private string _osCippInspetorNome = string.Empty;
        public string OsCippInspetorNome
        {
            get { return _osCippInspetorNome; }
        }

        private string _osCippResponsavelTecnicoNome = string.Empty;
        public string OsCippResponsavelTecnicoNome
        {
            get { return _osCippResponsavelTecnicoNome; }
        }

        /// <summary>
        /// Inspector stamp text stored on the CIPP row.
        /// </summary>
        private string _osCippInspetorCarimbo = string.Empty;
        public string OsCippInspetorCarimbo
        {
            get { return _osCippInspetorCarimbo; }
        }

        private string _osCippResponsavelTecnicoCarimbo = string.Empty;
        public string OsCippResponsavelTecnicoCarimbo
        {
            get { return _osCippResponsavelTecnicoCarimbo; }
        }

        private string _osCippInspetorEmail = string.Empty;
        public string OsCippInspetorEmail
        {
            get { return _osCippInspetorEmail; }
        }

        /// <summary>
        /// Reason for the validity change, as stored on the CIPP.
        /// </summary>
        private string _osCippMotivoTrocaValidade = string.Empty;
        public string OsCippMotivoTrocaValidade
        {
            get { return _osCippMotivoTrocaValidade; }
        }

        private string _osCippResponsavelInspecaoEmail = string.Empty;
        public string OsCippResponsavelInspecaoEmail
        {
            get { return _osCippResponsavelInspecaoEmail; }
        }

        private string _osCippInspetorCPF = string.Empty;
        public string OsCippInspetorCPF
        {
            get { return _osCippInspetorCPF; }
        }

        private string _osCippInspetorCPFFormatado = string.Empty;
        public string OsCippInspetorCPFFormatado
        {
            get { return _osCippInspetorCPFFormatado; }
        }

        private string _osCippInspetorCrea = string.Empty;
        public string OsCippInspetorCrea
        {
            get { return _osCippInspetorCrea; }
        }

        private string _osCippResponsavelTecnicoCPF = string.Empty;
        public string OsCippResponsavelTecnicoCPF
        {
            get { return _osCippResponsavelTecnicoCPF; }
        }

        private string _osCippResponsavelTecnicoCPFFormatado = string.Empty;
        public string OsCippResponsavelTecnicoCPFFormatado
        {
            get { return _osCippResponsavelTecnicoCPFFormatado; }
        }

        private string _osCippResponsavelTecnicoCrea = string.Empty;
        public string OsCippResponsavelTecnicoCrea
        {
            get { return _osCippResponsavelTecnicoCrea; }
        }

        /// <summary>
        /// The first CIPP photo slot. It is null when the CIPP has no manual photos.
        /// </summary>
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
        /// XmlSerializer skips this list. Only the six fixed slots carry CIPP photo bytes as
        /// properties.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public FotoManualList ListaFotosCipp
        {
            get { return _listaFotosCipp; }
        }

        /// <summary>
        /// Second-copy flag of the last matched CIPP item.
        /// </summary>
        public bool EmitiuSegundaViaCIPP
        {
            get { return _emitiuSegundaViaCIPP; }
        }

        /// <summary>
        /// The CIV fields come from the first CIV row, found by the inspection id when one was
        /// given and by the order otherwise.
        /// </summary>
        private string _osCivNumeroCIV = string.Empty;
        public string OsCivNumeroCIV
        {
            get { return _osCivNumeroCIV; }
        }

        private string _osCivFrotaNumero = string.Empty;
        public string OsCivFrotaNumero
        {
            get { return _osCivFrotaNumero; }
        }

        /// <summary>
        /// CIV due date, or DateTime.MinValue when no CIV is found.
        /// </summary>
        private DateTime _osCivDataVencimento = DateTime.MinValue;
        public DateTime OsCivDataVencimento
        {
            get { return _osCivDataVencimento; }
        }

        private string _osCivDataVencimentoString = string.Empty;
        public string OsCivDataVencimentoString
        {
            get { return _osCivDataVencimentoString; }
        }

        private DateTime _osCivDataInspecao = DateTime.MinValue;
        public DateTime OsCivDataInspecao
        {
            get { return _osCivDataInspecao; }
        }

        private string _osCivDataInspecaoString = string.Empty;
        public string OsCivDataInspecaoString
        {
            get { return _osCivDataInspecaoString; }
        }

        private DateTime _osCivDataEmissao = DateTime.MinValue;
        public DateTime OsCivDataEmissao
        {
            get { return _osCivDataEmissao; }
        }

        private string _osCivDataEmissaoString = string.Empty;
        public string OsCivDataEmissaoString
        {
            get { return _osCivDataEmissaoString; }
        }

        private string _osCivDocumentoReferenciaNome = string.Empty;
        public string OsCivDocumentoReferenciaNome
        {
            get { return _osCivDocumentoReferenciaNome; }
        }

        /// <summary>
        /// Inspector and technical lead names as stored on the CIV row.
        /// </summary>
        private string _osCivSIVPP_ResponsaveisInspecaoInsNome = string.Empty;
        public string OsCivSIVPP_ResponsaveisInspecaoInsNome
        {
            get { return _osCivSIVPP_ResponsaveisInspecaoInsNome; }
        }

        private string _osCivSIVPP_ResponsaveisInspecaoRTNome = string.Empty;
        public string OsCivSIVPP_ResponsaveisInspecaoRTNome
        {
            get { return _osCivSIVPP_ResponsaveisInspecaoRTNome; }
        }

        /// <summary>
        /// Observation text of the CIV.
        /// </summary>
        private string _osCivObservacao = string.Empty;
        public string OsCivObservacao
        {
            get { return _osCivObservacao; }
        }

        /// <summary>
        /// CIV photo slot 1. It is filled only by RecuperarFotosCiv.
        /// </summary>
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

        /// <summary>
        /// XmlSerializer skips this list.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public FotoManualList ListaFotosCiv
        {
            get { return _listaFotosCiv; }
        }

        /// <summary>
        /// Second-copy flag of the last non-CIPP item whose norm matched a document.
        /// </summary>
        public bool EmitiuSegundaViaCIV
        {
            get { return _emitiuSegundaViaCIV; }
        }

        /// <summary>
        /// The CIV RNC fields copy the first row of the CIV non-conformity list.
        /// </summary>
        private string _osDadosRncCivNumeroCiv = string.Empty;
        public string OsDadosRncCivNumeroCiv
        {
            get { return _osDadosRncCivNumeroCiv; }
        }

        private DateTime _osDadosRncCivDataEmissao = DateTime.MinValue;
        public DateTime OsDadosRncCivDataEmissao
        {
            get { return _osDadosRncCivDataEmissao; }
        }

        private string _osDadosRncCivDataEmissaoString = string.Empty;
        public string OsDadosRncCivDataEmissaoString
        {
            get { return _osDadosRncCivDataEmissaoString; }
        }

        private string _osDadosRncCivDescricao = string.Empty;
        public string OsDadosRncCivDescricao
        {
            get { return _osDadosRncCivDescricao; }
        }

        private string _osDadosRncCivDescricaoAdicional = string.Empty;
        public string OsDadosRncCivDescricaoAdicional
        {
            get { return _osDadosRncCivDescricaoAdicional; }
        }

        private string _osDadosRncCivDisposicao = string.Empty;
        public string OsDadosRncCivDisposicao
        {
            get { return _osDadosRncCivDisposicao; }
        }

        private string _osDadosRncCivItem = string.Empty;
        public string OsDadosRncCivItem
        {
            get { return _osDadosRncCivItem; }
        }

        /// <summary>
        /// Item disposition of the first CIV non-conformity row.
        /// </summary>
        private string _osDadosRncCivItemDisposicao = string.Empty;
        public string OsDadosRncCivItemDisposicao
        {
            get { return _osDadosRncCivItemDisposicao; }
        }

        private string _osNotaFiscalModelosNotasFiscaisDescricao = string.Empty;
        public string OsNotaFiscalModelosNotasFiscaisDescricao
        {
            get { return _osNotaFiscalModelosNotasFiscaisDescricao; }
        }

        /// <summary>
        /// On the classic path this is the contracting contact's name, found through
        /// RecuperarNomeContratante. On the NFSe path it is the tomador's company name.
        /// </summary>
        private string _osNotaFiscalContratanteNome = string.Empty;
        public string OsNotaFiscalContratanteNome
        {
            get { return _osNotaFiscalContratanteNome; }
        }

        /// <summary>
        /// Series of the classic invoice, or the RPS series on the NFSe path.
        /// </summary>
        private string _osNotaFiscalSerie = string.Empty;
        public string OsNotaFiscalSerie
        {
            get { return _osNotaFiscalSerie; }
        }

        public int OsNotaFiscalNumero
        {
            get { return _osNotaFiscalNumero; }
        }

        /// <summary>
        /// On the NFSe path this is the later of the NFSe and RPS emission dates.
        /// </summary>
        private DateTime _osNotaFiscalDataEmissao = DateTime.MinValue;
        public DateTime OsNotaFiscalDataEmissao
        {
            get { return _osNotaFiscalDataEmissao; }
        }

        /// <summary>
        /// The text that matches the chosen emission date, taken from the same source as the date.
        /// </summary>
        private string _osNotaFiscalDataEmissaoString = string.Empty;
        public string OsNotaFiscalDataEmissaoString
        {
            get { return _osNotaFiscalDataEmissaoString; }
        }

        private DateTime _osNotaFiscalDataVencimento = DateTime.MinValue;
        public DateTime OsNotaFiscalDataVencimento
        {
            get { return _osNotaFiscalDataVencimento; }
        }

        private string _osNotaFiscalDataVencimentoString = string.Empty;
        public string OsNotaFiscalDataVencimentoString
        {
            get { return _osNotaFiscalDataVencimentoString; }
        }

        /// <summary>
        /// Set to empty on the NFSe path, which has no payment terms.
        /// </summary>
        private string _osNotaFiscalCondicoesPagamento = string.Empty;
        public string OsNotaFiscalCondicoesPagamento
        {
            get { return _osNotaFiscalCondicoesPagamento; }
        }

        public decimal OsNotaFiscalValorServicos
        {
            get { return _osNotaFiscalValorServicos; }
        }

        /// <summary>
        /// ISS retention flag of the invoice or of the NFSe.
        /// </summary>
        public bool OsNotaFiscalISSRetido
        {
            get { return _osNotaFiscalISSRetido; }
        }

        public decimal OsNotaFiscalValorISS
        {
            get { return _osNotaFiscalValorISS; }
        }

        /// <summary>
        /// On the NFSe path the retentions map to ValorIr, ValorPis, ValorCofins and ValorCsll.
        /// </summary>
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

        /// <summary>
        /// On the NFSe path this is the NFSe's net value, ValorLiquidoNfse.
        /// </summary>
        public decimal OsNotaFiscalValorTotal
        {
            get { return _osNotaFiscalValorTotal; }
        }

        /// <summary>
        /// Set to false on the NFSe path.
        /// </summary>
        public bool OsNotaFiscalImprimirDadosBancario
        {
            get { return _osNotaFiscalImprimirDadosBancario; }
        }

        /// <summary>
        /// Set to false on the NFSe path.
        /// </summary>
        public bool OsNotaFiscalNotaFiscalImpressa
        {
            get { return _osNotaFiscalNotaFiscalImpressa; }
        }

        /// <summary>
        /// On the NFSe path this is true when the note is cancelled or its cancellation has been
        /// requested.
        /// </summary>
        public bool OsNotaFiscalNotaFiscalCancelada
        {
            get { return _osNotaFiscalNotaFiscalCancelada; }
        }

        /// <summary>
        /// Set to empty on the NFSe path.
        /// </summary>
        private string _osNotaFiscalMotivoCancelamento = string.Empty;
        public string OsNotaFiscalMotivoCancelamento
        {
            get { return _osNotaFiscalMotivoCancelamento; }
        }

        /// <summary>
        /// On the NFSe path this is the tomador's formatted CPF or CNPJ.
        /// </summary>
        private string _osNotaFiscalCpfCnpj = string.Empty;
        public string OsNotaFiscalCpfCnpj
        {
            get { return _osNotaFiscalCpfCnpj; }
        }

        private string _osNotaFiscalNomeRazaoSocial = string.Empty;
        public string OsNotaFiscalNomeRazaoSocial
        {
            get { return _osNotaFiscalNomeRazaoSocial; }
        }

        /// <summary>
        /// On the NFSe path this is the order's own number.
        /// </summary>
        private string _osNotaFiscalNumeroOs = string.Empty;
        public string OsNotaFiscalNumeroOs
        {
            get { return _osNotaFiscalNumeroOs; }
        }


        /// <summary>
        /// Set to empty on the NFSe path.
        /// </summary>
        private string _osNotaFiscalNumeroOsRelacionadas = string.Empty;
        public string OsNotaFiscalNumeroOsRelacionadas
        {
            get { return _osNotaFiscalNumeroOsRelacionadas; }
        }

        /// <summary>
        /// Inspector name from the stored CIPP RNC record. The fallback path does not set it.
        /// </summary>
        private string _osDadosRncCippResponsaveisInspecaoInpNome = string.Empty;
        public string OsDadosRncCippResponsaveisInspecaoInpNome
        {
            get { return _osDadosRncCippResponsaveisInspecaoInpNome; }
        }

        /// <summary>
        /// Technical lead name from the stored CIPP RNC record.
        /// </summary>
        private string _osDadosRncCippResponsaveisInspecaoRTNome = string.Empty;
        public string OsDadosRncCippResponsaveisInspecaoRTNome
        {
            get { return _osDadosRncCippResponsaveisInspecaoRTNome; }
        }

        /// <summary>
        /// Emission date of the CIPP RNC. On the fallback path it is the CIPP's inspection date.
        /// </summary>
        private DateTime _osDadosRncCippDataEmissao = DateTime.MinValue;
        public DateTime OsDadosRncCippDataEmissao
        {
            get { return _osDadosRncCippDataEmissao; }
        }

        private string _osDadosRncCippDataEmissaoString = string.Empty;
        public string OsDadosRncCippDataEmissaoString
        {
            get { return _osDadosRncCippDataEmissaoString; }
        }

        /// <summary>
        /// RNC number. On the fallback path it is the CIPP's NumeroRNC.
        /// </summary>
        private string _osDadosRncCippNumero = string.Empty;
        public string OsDadosRncCippNumero
        {
            get { return _osDadosRncCippNumero; }
        }

        /// <summary>
        /// CIPP number as recorded in the RNC, or the CIPP's own number on the fallback path.
        /// </summary>
        private string _osDadosRncCippCippNumero = string.Empty;
        public string OsDadosRncCippCippNumero
        {
            get { return _osDadosRncCippCippNumero; }
        }

        /// <summary>
        /// CTPP number of the first equipment row. It stays empty when no equipment is found.
        /// </summary>
        private string _osDadosRncCippCtppNumero = string.Empty;
        public string OsDadosRncCippCtppNumero
        {
            get { return _osDadosRncCippCtppNumero; }
        }

        /// <summary>
        /// On the fallback path this is the equipment plate, or "AGD-PLACA" when that plate is
        /// empty.
        /// </summary>
        private string _osDadosRncCippVeiculoPlaca = string.Empty;
        public string OsDadosRncCippVeiculoPlaca
        {
            get { return _osDadosRncCippVeiculoPlaca; }
        }

        /// <summary>
        /// On the fallback path this takes the equipment's VerificaCarro0.
        /// </summary>
        public bool OsDadosRncCippVeiculoPlacaAguardando
        {
            get { return _osDadosRncCippVeiculoPlacaAguardando; }
        }

        /// <summary>
        /// Thickness location text, built either from the stored RNC or from the equipment values
        /// in the fallback path.
        /// </summary>
        private string _osDadosRncCippEspessuraMinimaLocalizacao = string.Empty;
        public string OsDadosRncCippEspessuraMinimaLocalizacao
        {
            get { return _osDadosRncCippEspessuraMinimaLocalizacao; }
        }

        /// <summary>
        /// From the stored RNC record or, on the fallback path, from the equipment's
        /// LocalizarMedidasEspessura.
        /// </summary>
        public bool OsDadosRncCippLocalMedidasNoRelatorio
        {
            get { return _osDadosRncCippLocalMedidasNoRelatorio; }
        }

        private string _osDadosRncCippLocalMedidasNoRelatorioString = string.Empty;
        public string OsDadosRncCippLocalMedidasNoRelatorioString
        {
            get { return _osDadosRncCippLocalMedidasNoRelatorioString; }
        }

        /// <summary>
        /// From the stored RNC record or, on the fallback path, the driver contact's name.
        /// </summary>
        private string _osDadosRncCippInspecaoRepresentanteNome = string.Empty;
        public string OsDadosRncCippInspecaoRepresentanteNome
        {
            get { return _osDadosRncCippInspecaoRepresentanteNome; }
        }

        /// <summary>
        /// Text in three '-'-separated parts: the LI number, municipality/UF, and a date.
        /// </summary>
        private string _osDadosRncCippInspecaoLocalidadeData = string.Empty;
        public string OsDadosRncCippInspecaoLocalidadeData
        {
            get { return _osDadosRncCippInspecaoLocalidadeData; }
        }

        /// <summary>
        /// Reinspection representative and locality, filled only from a stored RNC record.
        /// </summary>
        private string _osDadosRncCippReinspecaoRepresentanteNome = string.Empty;
        public string OsDadosRncCippReinspecaoRepresentanteNome
        {
            get { return _osDadosRncCippReinspecaoRepresentanteNome; }
        }

        private string _osDadosRncCippReinspecaoLocalidadeData = string.Empty;
        public string OsDadosRncCippReinspecaoLocalidadeData
        {
            get { return _osDadosRncCippReinspecaoLocalidadeData; }
        }

        /// <summary>
        /// RNC observation, filled only from a stored RNC record.
        /// </summary>
        private string _osDadosRncCippObservacao = string.Empty;
        public string OsDadosRncCippObservacao
        {
            get { return _osDadosRncCippObservacao; }
        }

        /// <summary>
        /// Inspector data for the RNC. It comes from the stored RNC record or, on the fallback
        /// path, from the CIPP row.
        /// </summary>
        private string _osDadosRncCippInspetorNome = string.Empty;
        public string OsDadosRncCippInspetorNome
        {
            get { return _osDadosRncCippInspetorNome; }
        }

        private string _osDadosRncCippInspetorCrea = string.Empty;
        public string OsDadosRncCippInspetorCrea
        {
            get { return _osDadosRncCippInspetorCrea; }
        }

        private string _osDadosRncCippInspetorCarimbo = string.Empty;
        public string OsDadosRncCippInspetorCarimbo
        {
            get { return _osDadosRncCippInspetorCarimbo; }
        }

        private string _osDadosRncCippInspetorEmail = string.Empty;
        public string OsDadosRncCippInspetorEmail
        {
            get { return _osDadosRncCippInspetorEmail; }
        }

        private string _osDadosRncCippInspetorCpf = string.Empty;
        public string OsDadosRncCippInspetorCpf
        {
            get { return _osDadosRncCippInspetorCpf; }
        }

        private string _osDadosRncCippInspetorCpfFormatado = string.Empty;
        public string OsDadosRncCippInspetorCpfFormatado
        {
            get { return _osDadosRncCippInspetorCpfFormatado; }
        }

        /// <summary>
        /// Technical lead data for the RNC, filled from the stored RNC record. The fallback path
        /// sets only the stamp.
        /// </summary>
        private string _osDadosRncCippResponsavelTecnicoNome = string.Empty;
        public string OsDadosRncCippResponsavelTecnicoNome
        {
            get { return _osDadosRncCippResponsavelTecnicoNome; }
        }

        private string _osDadosRncCippResponsavelTecnicoCpf = string.Empty;
        public string OsDadosRncCippResponsavelTecnicoCpf
        {
            get { return _osDadosRncCippResponsavelTecnicoCpf; }
        }

        private string _osDadosRncCippResponsavelTecnicoCpfFormatado = string.Empty;
        public string OsDadosRncCippResponsavelTecnicoCpfFormatado
        {
            get { return _osDadosRncCippResponsavelTecnicoCpfFormatado; }
        }

        private string _osDadosRncCippResponsavelTecnicoCrea = string.Empty;
        public string OsDadosRncCippResponsavelTecnicoCrea
        {
            get { return _osDadosRncCippResponsavelTecnicoCrea; }
        }

        private string _osDadosRncCippResponsavelTecnicoEmail = string.Empty;
        public string OsDadosRncCippResponsavelTecnicoEmail
        {
            get { return _osDadosRncCippResponsavelTecnicoEmail; }
        }

        private string _osDadosRncCippResponsavelTecnicoCarimbo = string.Empty;
        public string OsDadosRncCippResponsavelTecnicoCarimbo
        {
            get { return _osDadosRncCippResponsavelTecnicoCarimbo; }
        }

        /// <summary>
        /// The company's name, set only on the fallback path.
        /// </summary>
        private string _osDadosRncCippLocalInspecaoNome = string.Empty;
        public string OsDadosRncCippLocalInspecaoNome
        {
            get { return _osDadosRncCippLocalInspecaoNome; }
        }

        /// <summary>
        /// XmlSerializer skips this list. It reaches the report through the
        /// OrdemServicoNaoConformidadeCIPP table.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<ItemDadosRncCipp> OsDadosRncCippListItens
        {
            get { return _osDadosRncCippListItens; }
        }

        /// <summary>
        /// XmlSerializer skips this list. It reaches the report through the
        /// OrdemServicoNaoConformidadeCIV table.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DadoRncCivViewListInfo OsDadosRncCivNaoConformidades
        {
            get { return _osDadosRncCivNaoConformidades; }
        }

        /// <summary>
        /// Contract text and its revision, from the company's parameter row.
        /// </summary>
        private string _osParametrosContratoOrdemServico = string.Empty;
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

        public byte[] OsParametrosLogomarca
        {
            get { return _osParametrosLogomarca; }
        }

        public bool OsParametrosImprimirDuasViasRecibo
        {
            get { return _osParametrosImprimirDuasViasRecibo; }
        }

        /// <summary>
        /// Revision of the contract document, copied from the parameter row.
        /// </summary>
        private string _osParametrosRevisaoDocumentoContrato = string.Empty;
        public string OsParametrosRevisaoDocumentoContrato
        {
            get { return _osParametrosRevisaoDocumentoContrato; }
        }

        /// <summary>
        /// Taken from SIVPPParametros.CaminhoRelatorio rather than from the parameter row, but it
        /// is set only when a parameter row exists.
        /// </summary>
        private string _osParametrosPastaRelatorios = string.Empty;
        public string OsParametrosPastaRelatorios
        {
            get { return _osParametrosPastaRelatorios; }
        }

        /// <summary>
        /// The inspector comes from the CIV's responsible-person id when a CIV exists, and from the
        /// CIPP's otherwise.
        /// </summary>
        private string _osInspetorNome = string.Empty;
        public string OsInspetorNome
        {
            get { return _osInspetorNome; }
        }

        /// <summary>
        /// Raw CPF. The Formatado property beside it takes the view's CPFFormatado.
        /// </summary>
        private string _osInspetorCPF = string.Empty;
        public string OsInspetorCPF
        {
            get { return _osInspetorCPF; }
        }

        private string _osInspetorCPFFormatado = string.Empty;
        public string OsInspetorCPFFormatado
        {
            get { return _osInspetorCPFFormatado; }
        }

        private string _osInspetorRG = string.Empty;
        public string OsInspetorRG
        {
            get { return _osInspetorRG; }
        }

        private string _osInspetorCrea = string.Empty;
        public string OsInspetorCrea
        {
            get { return _osInspetorCrea; }
        }

        /// <summary>
        /// CREA issue date, or DateTime.MinValue when no inspector is found.
        /// </summary>
        private DateTime _osInspetorDataExpedicaoCrea = DateTime.MinValue;
        public DateTime OsInspetorDataExpedicaoCrea
        {
            get { return _osInspetorDataExpedicaoCrea; }
        }

        private string _osInspetorDataExpedicaoCreaString = string.Empty;
        public string OsInspetorDataExpedicaoCreaString
        {
            get { return _osInspetorDataExpedicaoCreaString; }
        }

        private string _osInspetorFuncao = string.Empty;
        public string OsInspetorFuncao
        {
            get { return _osInspetorFuncao; }
        }

        private string _osInspetorCEP = string.Empty;
        public string OsInspetorCEP
        {
            get { return _osInspetorCEP; }
        }

        private string _osInspetorCEPFormatado = string.Empty;
        public string OsInspetorCEPFormatado
        {
            get { return _osInspetorCEPFormatado; }
        }

        private string _osInspetorLogradouro = string.Empty;
        public string OsInspetorLogradouro
        {
            get { return _osInspetorLogradouro; }
        }

        private string _osInspetorNumero = string.Empty;
        public string OsInspetorNumero
        {
            get { return _osInspetorNumero; }
        }

        private string _osInspetorComplemento = string.Empty;
        public string OsInspetorComplemento
        {
            get { return _osInspetorComplemento; }
        }

        private string _osInspetorBairro = string.Empty;
        public string OsInspetorBairro
        {
            get { return _osInspetorBairro; }
        }

        private string _osInspetorMunicipio = string.Empty;
        public string OsInspetorMunicipio
        {
            get { return _osInspetorMunicipio; }
        }

        private string _osInspetorUF = string.Empty;
        public string OsInspetorUF
        {
            get { return _osInspetorUF; }
        }

        public int OsInspetorTelefoneTipo1
        {
            get { return _osInspetorTelefoneTipo1; }
        }

        private string _osInspetorTelefone1DDD = string.Empty;
        public string OsInspetorTelefone1DDD
        {
            get { return _osInspetorTelefone1DDD; }
        }

        private string _osInspetorTelefone1 = string.Empty;
        public string OsInspetorTelefone1
        {
            get { return _osInspetorTelefone1; }
        }

        /// <summary>
        /// Taken as already built from the responsible-person view's TipoTelefone1Completo.
        /// </summary>
        private string _osInspetorTelefone1Completo = string.Empty;
        public string OsInspetorTelefone1Completo
        {
            get { return _osInspetorTelefone1Completo; }
        }

        public int OsInspetorTelefoneTipo2
        {
            get { return _osInspetorTelefoneTipo2; }
        }

        private string _osInspetorTelefone2DDD = string.Empty;
        public string OsInspetorTelefone2DDD
        {
            get { return _osInspetorTelefone2DDD; }
        }

        private string _osInspetorTelefone2 = string.Empty;
        public string OsInspetorTelefone2
        {
            get { return _osInspetorTelefone2; }
        }

        private string _osInspetorTelefone2Completo = string.Empty;
        public string OsInspetorTelefone2Completo
        {
            get { return _osInspetorTelefone2Completo; }
        }

        private string _osInspetorEmail = string.Empty;
        public string OsInspetorEmail
        {
            get { return _osInspetorEmail; }
        }

        private string _osInspetorCarimbo = string.Empty;
        public string OsInspetorCarimbo
        {
            get { return _osInspetorCarimbo; }
        }

        private string _osInspetorSexo = string.Empty;
        public string OsInspetorSexo
        {
            get { return _osInspetorSexo; }
        }

        /// <summary>
        /// The bool situation. Its text form comes from the view's SituacaoString.
        /// </summary>
        public bool OsInspetorSituacao
        {
            get { return _osInspetorSituacao; }
        }

        private string _osInspetorSituacaoString = string.Empty;
        public string OsInspetorSituacaoString
        {
            get { return _osInspetorSituacaoString; }
        }

        private string _osInspetorTipoTelefone1 = string.Empty;
        public string OsInspetorTipoTelefone1
        {
            get { return _osInspetorTipoTelefone1; }
        }

        private string _osInspetorTipoTelefone2 = string.Empty;
        public string OsInspetorTipoTelefone2
        {
            get { return _osInspetorTipoTelefone2; }
        }

        /// <summary>
        /// Text forms of the CIPP and CIV qualification flags, as the view supplies them.
        /// </summary>
        private string _osInspetorHabilitadoCipp = string.Empty;
        public string OsInspetorHabilitadoCipp
        {
            get { return _osInspetorHabilitadoCipp; }
        }

        private string _osInspetorHabilitadoCiv = string.Empty;
        public string OsInspetorHabilitadoCiv
        {
            get { return _osInspetorHabilitadoCiv; }
        }

        /// <summary>
        /// Technical lead, chosen by the same CIV-first rule as the inspector.
        /// </summary>
        private string _osResponsavelTecnicoNome = string.Empty;
        public string OsResponsavelTecnicoNome
        {
            get { return _osResponsavelTecnicoNome; }
        }

        private string _osResponsavelTecnicoCPF = string.Empty;
        public string OsResponsavelTecnicoCPF
        {
            get { return _osResponsavelTecnicoCPF; }
        }

        private string _osResponsavelTecnicoCPFFormatado = string.Empty;
        public string OsResponsavelTecnicoCPFFormatado
        {
            get { return _osResponsavelTecnicoCPFFormatado; }
        }

        private string _osResponsavelTecnicoRG = string.Empty;
        public string OsResponsavelTecnicoRG
        {
            get { return _osResponsavelTecnicoRG; }
        }

        private string _osResponsavelTecnicoCrea = string.Empty;
        public string OsResponsavelTecnicoCrea
        {
            get { return _osResponsavelTecnicoCrea; }
        }

        /// <summary>
        /// CREA issue date of the technical lead, or DateTime.MinValue.
        /// </summary>
        private DateTime _osResponsavelTecnicoDataExpedicaoCrea = DateTime.MinValue;
        public DateTime OsResponsavelTecnicoDataExpedicaoCrea
        {
            get { return _osResponsavelTecnicoDataExpedicaoCrea; }
        }

        private string _osResponsavelTecnicoDataExpedicaoCreaString = string.Empty;
        public string OsResponsavelTecnicoDataExpedicaoCreaString
        {
            get { return _osResponsavelTecnicoDataExpedicaoCreaString; }
        }

        private string _osResponsavelTecnicoFuncao = string.Empty;
        public string OsResponsavelTecnicoFuncao
        {
            get { return _osResponsavelTecnicoFuncao; }
        }

        private string _osResponsavelTecnicoCEP = string.Empty;
        public string OsResponsavelTecnicoCEP
        {
            get { return _osResponsavelTecnicoCEP; }
        }

        private string _osResponsavelTecnicoCEPFormatado = string.Empty;
        public string OsResponsavelTecnicoCEPFormatado
        {
            get { return _osResponsavelTecnicoCEPFormatado; }
        }

        private string _osResponsavelTecnicoLogradouro = string.Empty;
        public string OsResponsavelTecnicoLogradouro
        {
            get { return _osResponsavelTecnicoLogradouro; }
        }

        private string _osResponsavelTecnicoNumero = string.Empty;
        public string OsResponsavelTecnicoNumero
        {
            get { return _osResponsavelTecnicoNumero; }
        }

        private string _osResponsavelTecnicoComplemento = string.Empty;
        public string OsResponsavelTecnicoComplemento
        {
            get { return _osResponsavelTecnicoComplemento; }
        }

        private string _osResponsavelTecnicoBairro = string.Empty;
        public string OsResponsavelTecnicoBairro
        {
            get { return _osResponsavelTecnicoBairro; }
        }

        private string _osResponsavelTecnicoMunicipio = string.Empty;
        public string OsResponsavelTecnicoMunicipio
        {
            get { return _osResponsavelTecnicoMunicipio; }
        }

        private string _osResponsavelTecnicoUF = string.Empty;
        public string OsResponsavelTecnicoUF
        {
            get { return _osResponsavelTecnicoUF; }
        }

        public int OsResponsavelTecnicoTelefoneTipo1
        {
            get { return _osResponsavelTecnicoTelefoneTipo1; }
        }

        private string _osResponsavelTecnicoTelefone1DDD = string.Empty;
        public string OsResponsavelTecnicoTelefone1DDD
        {
            get { return _osResponsavelTecnicoTelefone1DDD; }
        }

        private string _osResponsavelTecnicoTelefone1 = string.Empty;
        public string OsResponsavelTecnicoTelefone1 
        {
            get { return _osResponsavelTecnicoTelefone1; }
        }

        /// <summary>
        /// Taken as already built from the view's TipoTelefone1Completo.
        /// </summary>
        private string _osResponsavelTecnicoTelefone1Completo = string.Empty;
        public string OsResponsavelTecnicoTelefone1Completo
        {
            get { return _osResponsavelTecnicoTelefone1Completo; }
        }

        public int OsResponsavelTecnicoTelefoneTipo2
        {
            get { return _osResponsavelTecnicoTelefoneTipo2; }
        }

        private string _osResponsavelTecnicoTelefone2DDD = string.Empty;
        public string OsResponsavelTecnicoTelefone2DDD
        {
            get { return _osResponsavelTecnicoTelefone2DDD; }
        }

        private string _osResponsavelTecnicoTelefone2 = string.Empty;
        public string OsResponsavelTecnicoTelefone2
        {
            get { return _osResponsavelTecnicoTelefone2; }
        }

        private string _osResponsavelTecnicoTelefone2Completo = string.Empty;
        public string OsResponsavelTecnicoTelefone2Completo
        {
            get { return _osResponsavelTecnicoTelefone2Completo; }
        }

        private string _osResponsavelTecnicoEmail = string.Empty;
        public string OsResponsavelTecnicoEmail
        {
            get { return _osResponsavelTecnicoEmail; }
        }

        private string _osResponsavelTecnicoCarimbo = string.Empty;
        public string OsResponsavelTecnicoCarimbo
        {
            get { return _osResponsavelTecnicoCarimbo; }
        }

        private string _osResponsavelTecnicoSexo = string.Empty;
        public string OsResponsavelTecnicoSexo
        {
            get { return _osResponsavelTecnicoSexo; }
        }

        /// <summary>
        /// The bool situation of the technical lead.
        /// </summary>
        public bool OsResponsavelTecnicoSituacao
        {
            get { return _osResponsavelTecnicoSituacao; }
        }

        private string _osResponsavelTecnicoSituacaoString = string.Empty;
        public string OsResponsavelTecnicoSituacaoString
        {
            get { return _osResponsavelTecnicoSituacaoString; }
        }

        private string _osResponsavelTecnicoTipoTelefone1 = string.Empty;
        public string OsResponsavelTecnicoTipoTelefone1
        {
            get { return _osResponsavelTecnicoTipoTelefone1; }
        }

        private string _osResponsavelTecnicoTipoTelefone2 = string.Empty;
        public string OsResponsavelTecnicoTipoTelefone2
        {
            get { return _osResponsavelTecnicoTipoTelefone2; }
        }

        /// <summary>
        /// Text forms of the technical lead's CIPP and CIV qualifications.
        /// </summary>
        private string _osResponsavelTecnicoHabilitadoCipp = string.Empty;
        public string OsResponsavelTecnicoHabilitadoCipp
        {
            get { return _osResponsavelTecnicoHabilitadoCipp; }
        }

        private string _osResponsavelTecnicoHabilitadoCiv = string.Empty;
        public string OsResponsavelTecnicoHabilitadoCiv
        {
            get { return _osResponsavelTecnicoHabilitadoCiv; }
        }

        /// <summary>
        /// Shared by every instance, because it is static. The GetOrdemServico overloads set it
        /// just before the constructor reads it. When it is not empty, the CIPP, CIV and RNC
        /// lookups go by inspection instead of by order.
        /// </summary>
        private static Guid _inspecaoId = Guid.Empty;
        /// <summary>
        /// Builds the whole report in one pass, in a fixed order. Company and item data come first,
        /// then the order, parties, vehicle and equipment, then CIPP and its RNC, then CIV and its
        /// RNC, and finally inspector and technical lead. Later sections read locals filled by
        /// earlier ones (equipamento, osCondutor, cipp, civ, empresaDadoGarrariaChild), so
        /// reordering the regions changes what they see.
        /// </summary>
        private OrdemServicoRel(Guid osId)
        {
            // The company section below needs the item types before the order section reloads this
            // list.
            _osItemList = OrdemServicoItemViewListInfo.GetByOrdemServicoId(osId);
            // Created empty so that GetDataSetRepresentation has a list to write even when no CIPP
            // RNC rows are added.
            _osDadosRncCippListItens = new List<ItemDadosRncCipp>();
            // Gives the field a starting list, looked up by the empty id. It is replaced only when
            // a CIV is found.
            _osDadosRncCivNaoConformidades = DadoRncCivViewListInfo.GetById(Guid.Empty);
            // Built before anything else, from the order id alone, so the decontamination tables
            // do not depend on the order being found.
            _descontaminacao = new DescontaminacaoRel(osId);

            #region Empresa
            // Company data for the logged-in user's company, not for the company recorded on the
            // order. Only the first row is used.
            EmpresaDadoGarrariaComFinanceiroViewListInfo empresaDadoGarraria = EmpresaDadoGarrariaComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(SivppPrincipal.UserIdentity.PrincipalEmpresaId);
            EmpresaDadoGarrariaComFinanceiroViewChildInfo empresaDadoGarrariaChild = null;
            // When no row exists, every Empresa field keeps its default and
            // empresaDadoGarrariaChild stays null. The fallback CIPP RNC block later reads that
            // local.
            if (empresaDadoGarraria.Count > 0)
            {
                empresaDadoGarrariaChild = empresaDadoGarraria[0];
                _osEmpresaBairro = empresaDadoGarrariaChild.Bairro;
                // The CIV stamp is the default, and it remains in place when the order has no
                // items or none of them is CIPP or CIV.
                _osEmpresaCarimbo = empresaDadoGarrariaChild.CarimboCIV;
                if (_osItemList.Count > 0)
                {
                    bool possuiCIPP = false;
                    bool possuiCIV = false;
                    // Only the presence of each type matters here, so the number of items of each
                    // type does not change the stamp.
                    foreach (var item in _osItemList)
                    {
                        if (item.TipoServico == TipoServicoGarrariaEnum.CIPP.ToString())
                        {
                            possuiCIPP = true;
                        }
                        else if (item.TipoServico == TipoServicoGarrariaEnum.CIV.ToString())
                        {
                            possuiCIV = true;
                        }
                    }
                    // For example, items CIPP and CIV give CarimboCIVCIPP, CIPP alone gives
                    // CarimboCIPP, and CIV alone gives CarimboCIV.
                    if (possuiCIPP && possuiCIV)
                    {
                        _osEmpresaCarimbo = empresaDadoGarrariaChild.CarimboCIVCIPP;
                    }
                    else if (possuiCIPP)
                    {
                        _osEmpresaCarimbo = empresaDadoGarrariaChild.CarimboCIPP;
                    }
                    else if (possuiCIV)
                    {
                        _osEmpresaCarimbo = empresaDadoGarrariaChild.CarimboCIV;
                    }
                }
                // The separate CIV and CIPP stamps are exposed as well, whichever combined stamp
                // was chosen.
                _osEmpresaCarimboCIV = empresaDadoGarrariaChild.CarimboCIV;
                _osEmpresaCarimboCIPP = empresaDadoGarrariaChild.CarimboCIPP;
                _osEmpresaCEP = empresaDadoGarrariaChild.CEP;
                // The Formatado field gets the same raw CEP, and likewise the CNPJ two lines
                // below.
                _osEmpresaCEPFormatado = empresaDadoGarrariaChild.CEP;
                _osEmpresaCnpj = empresaDadoGarrariaChild.CpfCnpj;
                _osEmpresaCnpjFormatado = empresaDadoGarrariaChild.CpfCnpj;
                _osEmpresaComplemento = empresaDadoGarrariaChild.Complemento;
                _osEmpresaContatoCargo = empresaDadoGarrariaChild.ContatoCargo;
                _osEmpresaContatoNome = empresaDadoGarrariaChild.ContatoNome;
                _osEmpresaDataCadastro = empresaDadoGarrariaChild.DataCadastro;
                _osEmpresaEmail = empresaDadoGarrariaChild.Email;
                _osEmpresaGrupo = empresaDadoGarrariaChild.GrupoGerencialNome;
                _osEmpresaInscricaoEstadual = empresaDadoGarrariaChild.InscricaoEstadual;
                _osEmpresaInscricaoMunicipal = empresaDadoGarrariaChild.InscricaoMunicipal;
                _osEmpresaLi = empresaDadoGarrariaChild.Li;
                _osEmpresaLogradouro = empresaDadoGarrariaChild.Logradouro;
                _osEmpresaMunicipio = empresaDadoGarrariaChild.Municipio;
                // The IBGE code of the company's municipality.
                _osEmpresaMunicipioCodigo = empresaDadoGarrariaChild.MunicipioCodigoIBGE;
                _osEmpresaNomeFantasia = empresaDadoGarrariaChild.NomeFantasia;
                _osEmpresaNomeIdentificacaoRapida = empresaDadoGarrariaChild.NomeIdentificacaoRapida;
                _osEmpresaNumero = empresaDadoGarrariaChild.Numero;
                _osEmpresaNumeroLi = empresaDadoGarrariaChild.NumeroLi;
                _osEmpresaNumeroOiapp = empresaDadoGarrariaChild.NumeroOiapp;
                _osEmpresaNumeroOiva = empresaDadoGarrariaChild.NumeroOiva;
                _osEmpresaObservacoes = empresaDadoGarrariaChild.Observacoes;
                _osEmpresaOiapp = empresaDadoGarrariaChild.Oiapp;
                _osEmpresaOiva = empresaDadoGarrariaChild.Oiva;
                _osEmpresaRazaoSocial = empresaDadoGarrariaChild.NomeRazaoSocial;
                _osEmpresaSite = empresaDadoGarrariaChild.Site;
                _osEmpresaAtivo = empresaDadoGarrariaChild.Ativo;
                _osEmpresaTelefone1 = empresaDadoGarrariaChild.Telefone1;
                // The complete phone texts are taken from the company view rather than joined
                // here.
                _osEmpresaTelefone1Completo = empresaDadoGarrariaChild.TipoTelefone1Completo;
                _osEmpresaTelefone1DDD = empresaDadoGarrariaChild.Telefone1DDD;
                _osEmpresaTelefone2 = empresaDadoGarrariaChild.Telefone2;
                _osEmpresaTelefone2Completo = empresaDadoGarrariaChild.TipoTelefone2Completo;
                _osEmpresaTelefone2DDD = empresaDadoGarrariaChild.Telefone2DDD;
                _osEmpresaTelefone3 = empresaDadoGarrariaChild.Telefone3;
                _osEmpresaTelefone3Completo = empresaDadoGarrariaChild.TipoTelefone3Completo;
                _osEmpresaTelefone3DDD = empresaDadoGarrariaChild.Telefone3DDD;
                // The phone-type values are stored as their ToString text.
                _osEmpresaTipoTelefone1 = empresaDadoGarrariaChild.Telefone1Tipo.ToString();
                _osEmpresaTipoTelefone2 = empresaDadoGarrariaChild.Telefone2Tipo.ToString();
                _osEmpresaTipoTelefone3 = empresaDadoGarrariaChild.Telefone3Tipo.ToString();
                _osEmpresaUF = empresaDadoGarrariaChild.UF;
                _osEmpresaSufixoOs = empresaDadoGarrariaChild.SufixoOs;
                _osEmpresaPrefixoOs = empresaDadoGarrariaChild.PrefixoOs;
                // The digit count is turned into text for the report.
                _osEmpresaNumeroDigitoOs = empresaDadoGarrariaChild.NumeroDigitosOs.ToString();
            }
            #endregion

            #region Parametros
            // Parameters of the logged-in user's company. Only the first row is used.
            ParametroViewListInfo parametros = ParametroViewListInfo.GetByEmpresaId(SivppPrincipal.UserIdentity.PrincipalEmpresaId);
            ParametroViewChildInfo parametroChild = null;
            if (parametros.Count > 0)
            {
                parametroChild = parametros[0];
            }
            // With no parameter row, the parameter fields keep their defaults, and so does the
            // report folder.
            if (parametroChild != null)
            {
                _osParametrosContratoOrdemServico = parametroChild.ContratoOrdemServico;
                _osParametrosEmitirDeclaracaoRecebimento = parametroChild.EmitirDeclaracaoRecebimento;
                _osParametrosEmitirNotaFiscalLaudos = parametroChild.EmitirNotaFiscalLaudos;
                _osParametrosImprimirDuasViasRecibo = parametroChild.ImprimirDuasViasRecibo;
                _osParametrosLogomarca = parametroChild.Logomarca;
                // The report folder comes from the application-wide setting, not from the
                // parameter row.
                _osParametrosPastaRelatorios = SIVPPParametros.CaminhoRelatorio;
                _osParametrosRevisaoDocumentoContrato = parametroChild.RevisaoDocumentoContrato;
            }
            #endregion

            #region OrdemServico
            // Set before the order lookup, so it is filled even for an order that is not found.
            _osUsuarioLogado = SivppPrincipal.UserIdentity.NomeUsuario;
            // Only the first row returned for the order id is used.
            OrdemServicoViewListInfo ordemServicos = OrdemServicoViewListInfo.GetById(osId);
            OrdemServicoViewChildInfo ordemServico = null;
            if (ordemServicos.Count > 0)
            {
                ordemServico = ordemServicos[0];
                // The attendant is the user recorded on the order. The name and CPF stay empty if
                // that user is not found.
                UsuarioViewListInfo usuarios = UsuarioViewListInfo.GetById(ordemServico.SIVPP_UsuariosId);
                if (usuarios.Count > 0)
                {
                    _osAtendente = usuarios[0].Nome;
                    _osCPFAtendente = usuarios[0].Cpf;
                }
                _osCancelado = ordemServico.Cancelado;
                _osCanceladoMotivo = ordemServico.CanceladoMotivo;
                _osCanceladoPor = ordemServico.CanceladoPor;
                _osChassi = ordemServico.Chassi;
                _osContratanteReferencia = ordemServico.ContratanteReferencia;

                // This first call supplies the text number. On the NFSe path it is called again
                // later to get the numeric invoice number.
                string nfseNumero = ObtemNumeroNFSe(ordemServico);

                _osFiscal_NfseNumero = nfseNumero;
                _osNumero = ordemServico.Numero;
                _osPlaca = ordemServico.Placa;
                _osPrisma = ordemServico.Prisma;
                _osDataAbertura = ordemServico.DataAbertura;
                _osDataAberturaString = ordemServico.DataAberturaString;
                _osDataRetorno = ordemServico.DataRetorno;
                _osDataRetornoString = ordemServico.DataRetornoString;
                _osDataVencimento = ordemServico.DataVencimento;
                _osDataVencimentoString = ordemServico.DataVencimentoString;
                _osObservacao = ordemServico.Observacao;
                // RecebimentoValor is turned into text using the current culture.
                _osRecebimentoValor = ordemServico.RecebimentoValor.ToString();
                _osSituacao = ordemServico.SituacaoValor;
                _osEmitirNotaFiscal = ordemServico.EmitirNotaFiscal;
                // Sequence number of the order.
                _osInspecao = ordemServico.NumeroSequencialOs;
                _osConcluidaUsuarioNome = ordemServico.OrdemServicoConcluidaUsuarioNome;


                // Reloaded from the database. From here on, the item data comes from this second
                // read.
                _osItemList = OrdemServicoItemViewListInfo.GetByOrdemServicoId(osId);
                #region Recuperando informacoes dos itens da OS
                // Declared outside the loop but reassigned for every item, so each item uses its
                // own service.
                Servico.Servico servico = null;
                // Reused across norms. Each lookup replaces it.
                DocumentoInspecaoListValueViewListInfo documentoInspecaoLista = null;
                foreach (var item in _osItemList)
                {
                    //Recuperando o serviço do item
                    try
                    {
                        // Loads the full service record, which holds the procedures, the work
                        // instructions and the norms.
                        servico = Servico.Servico.Get(item.SIVPP_ServicosId);
                    }
                    catch
                    {
                        // A failed lookup leaves servico null, so the item falls into the
                        // OsServicoOutros branch instead of reusing the previous item's service.
                        servico = null;
                    }
                    #region Iterando o OsItem
                    // Every entry ends with ", ". The separator after the last entry is removed
                    // after the loop.
                    _osItemTipoServico += string.Format("{0}, ", item.TipoServico);
                    _osItemNomeServico += string.Format("{0}, ", item.NomeServico);
                    // A literal comparison. Any type other than "CIPP" or "CIV" counts as Outros.
                    if (item.TipoServico == "CIPP")
                    {
                        _osPossuiCIPP = true;
                        // Each CIPP item overwrites this flag, so the last CIPP item in the list
                        // decides it.
                        if (item.Situacao == StatusOrdemServicoItemEnum.Aprovada)
                        {
                            _osItemCIPPSituacao = true;
                        }
                        else
                        {
                            _osItemCIPPSituacao = false;
                        }
                        // An item with Inspecao set to false is treated as a reinspection.
                        if (item.Inspecao)
                            _osItemCIPPReinspecao = false;
                        else
                            _osItemCIPPReinspecao = true;
                        // The validity and value strings are overwritten by each CIPP item, so the
                        // last one wins.
                        _osItemCIPPValidadeDias = item.ValidadeDias.ToString();
                        _osItemCIPPValidadeMes = item.ValidadeMes.ToString();
                        _osItemCIPPValor = item.Valor.ToString();
                        _osItemCIPPValorLiquido = item.ValorLiquido.ToString();
                    }
                    else if (item.TipoServico == "CIV")
                    {
                        // Mirrors the CIPP branch, for CIV items.
                        _osPossuiCIV = true;
                        if (item.Situacao == StatusOrdemServicoItemEnum.Aprovada)
                        {
                            _osItemCIVSituacao = true;
                        }
                        else
                        {
                            _osItemCIVSituacao = false;
                        }
                        if (item.Inspecao)
                            _osItemCIVReinspecao = false;
                        else
                            _osItemCIVReinspecao = true;
                        _osItemCIVValidadeDias = item.ValidadeDias.ToString();
                        _osItemCIVValidadeMes = item.ValidadeMes.ToString();
                        _osItemCIVValor = item.Valor.ToString();
                        _osItemCIVValorLiquido = item.ValorLiquido.ToString();
                    }
                    else
                    {
                        // For items of any other type only the flags are kept; no values are
                        // copied.
                        _osPossuiOutros = true;
                        if (item.Situacao == StatusOrdemServicoItemEnum.Aprovada)
                        {
                            _osItemOutrosSituacao = true;
                        }
                        else
                        {
                            _osItemOutrosSituacao = false;
                        }
                        if (item.Inspecao)
                            _osItemOutrosReinspecao = false;
                        else
                            _osItemOutrosReinspecao = true;
                    }
                    #endregion

                    // Procedures, instructions and norms are gathered only from services that
                    // loaded.
                    if (servico != null)
                    {
                        #region ITERA PROCEDIMENTOS E INSTRUÇÕES DE TRABALHO
                        // The procedures are split on commas. Each part is appended as it comes
                        // from the split, without trimming, and followed by ", ".
                        foreach (string procedimento in servico.Procedimentos.Split(new char[] { ',' }))
                        {
                            if (procedimento == ",")
                                continue;
                            // Skips a procedure already present. For example, after a service with
                            // "A,B" the text is "A, B, ". A second service with "B,C" then skips
                            // "B", because "A, B," contains "B,", and appends "C", which gives "A,
                            // B, C, ".
                            if ((_osProcedimentosServico.Trim()).Contains(procedimento.Trim()+","))
                                continue;
                            _osProcedimentosServico += string.Format("{0}, ", procedimento);
                        }

                        // Work instructions follow the same split, duplicate check and append rule
                        // as the procedures.
                        foreach (string instrucaoTrabalho in servico.InstrucoesTrabalho.Split(new char[] { ',' }))
                        {
                            if (instrucaoTrabalho == ",")
                                continue;
                            if ((_osInstrucoesTrabalhoServico.Trim()).Contains(instrucaoTrabalho.Trim()+","))
                                continue;
                            _osInstrucoesTrabalhoServico += string.Format("{0}, ", instrucaoTrabalho);

                        }
                        #endregion

                        #region Loop itens do grid normas
                        // Norms are the link to inspection documents. A service with no norms adds
                        // nothing to the CIPP or CIV texts.
                        if (servico.Normas.Count > 0)
                        {
                            foreach (var normaItem in servico.Normas)
                            {
                                // Looks up the inspection document by the norm's name. Only the
                                // first match is used.
                                documentoInspecaoLista = DocumentoInspecaoListValueViewListInfo.GetDocumentoInspecaoByNome(normaItem.Norma);
                                // A norm that matches no document is skipped without a trace.
                                if (documentoInspecaoLista.Count > 0)
                                {
                                    // Any item that is not CIPP takes the else branch. So an item
                                    // of another type whose norms match a document also fills the
                                    // CIV fields.
                                    if (item.TipoServico.Equals(TipoServicoGarrariaEnum.CIPP.ToString()))
                                    {
                                        // The first description goes in as it is, and later ones
                                        // are added on new lines, so no blank first line appears.
                                        if (string.IsNullOrEmpty(_osServicoCIPP))
                                        {
                                            _osServicoCIPP = documentoInspecaoLista[0].Descricao;
                                        }
                                        else
                                        {
                                            _osServicoCIPP = _osServicoCIPP + Environment.NewLine + documentoInspecaoLista[0].Descricao;
                                        }
                                        // Each match adds a line break, the description, " - " and
                                        // the full procedure text of the service.
                                        _osServicoCIPPProcedimento += string.Format("{0} - {1}", Environment.NewLine + documentoInspecaoLista[0].Descricao, servico.Procedimentos);
                                        _osCIPPProcedimentos = servico.Procedimentos;
                                        _osCIPPInstrucoesTrabalho = servico.InstrucoesTrabalho;
                                        // Overwritten on each match, so the last matching CIPP
                                        // item decides the second-copy flag.
                                        _emitiuSegundaViaCIPP = item.EmitiuSegundaVia;
                                    }
                                    else
                                    {
                                        // Overwritten on each match. Only the last matched
                                        // description remains.
                                        _osServicoCIV = documentoInspecaoLista[0].Descricao;

                                        // Built from the description just stored and this
                                        // service's procedures.
                                        _osServicoCIVProcedimento = string.Format("{0} - {1}", _osServicoCIV, servico.Procedimentos);
                                        _osCIVProcedimentos = servico.Procedimentos;
                                        _osCIVInstrucoesTrabalho = servico.InstrucoesTrabalho;
                                        _emitiuSegundaViaCIV = item.EmitiuSegundaVia;
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    else if (string.IsNullOrEmpty(_osServicoOutros))
                    {
                        // Reached only when the item's service could not be loaded, whatever the
                        // item's type. The item's name is used instead.
                        _osServicoOutros = item.NomeServico;
                    }
                    else
                    {
                        // Later names go on new lines.
                        _osServicoOutros = _osServicoOutros + Environment.NewLine + item.NomeServico;
                    }

                }
                // Strips the final ", " that the loop left. For example, "A, B, C, " becomes "A,
                // B, C".
                if (!string.IsNullOrEmpty(_osProcedimentosServico))
                {
                    _osProcedimentosServico = _osProcedimentosServico.Remove((_osProcedimentosServico.Length - 2));
                }
                if (!string.IsNullOrEmpty(_osInstrucoesTrabalhoServico))
                {
                    _osInstrucoesTrabalhoServico = _osInstrucoesTrabalhoServico.Remove((_osInstrucoesTrabalhoServico.Length - 2));
                }
                // Counts every item, whatever its type or situation.
                _totalRegistros = _osItemList.Count;
                // The totals come from the list's own Totalizador.
                _valorTotal = _osItemList.Totalizador.ValorTotal;
                _valorTotalLiquido = _osItemList.Totalizador.ValorLiquido;
                _valorTotalDesconto = _osItemList.Totalizador.ValorDesconto;
                // Trim first removes the trailing space, and Remove then drops the comma. For
                // example, "CIPP, CIV, " becomes "CIPP, CIV," and then "CIPP, CIV".
                if (!string.IsNullOrEmpty(_osItemTipoServico))
                {
                    _osItemTipoServico = _osItemTipoServico.Trim();
                    _osItemTipoServico = _osItemTipoServico.Remove((_osItemTipoServico.Length - 1));
                }
                // Same two-step trim as for the types, applied to the item names.
                if (!string.IsNullOrEmpty(_osItemNomeServico))
                {
                    _osItemNomeServico = _osItemNomeServico.Trim();
                    _osItemNomeServico = _osItemNomeServico.Remove((_osItemNomeServico.Length - 1));
                }
                #endregion

                #region Recuperando informacoes da nota fiscal
                // The classic invoice path is tried first, through the order's
                // SIVPP_NotasFiscaisId.
                NotaFiscalViewListInfo notaFiscaisLista = NotaFiscalViewListInfo.GetById(ordemServico.SIVPP_NotasFiscaisId);
                // Only when no classic invoice is found does the code go on to the financial entry
                // and NFSe lookup.
                if (notaFiscaisLista != null && notaFiscaisLista.Count > 0)
                {
                    NotaFiscalViewChildInfo notaFiscal = notaFiscaisLista[0];
                    _osNotaFiscalCondicoesPagamento = notaFiscal.CondicoesPagamento;
                    // The contracting party's name comes from a contact lookup, not from the
                    // invoice row.
                    _osNotaFiscalContratanteNome = RecuperarNomeContratante(notaFiscal.Principal_ContatosContratanteId);
                    _osNotaFiscalCpfCnpj = notaFiscal.CpfCnpj;
                    _osNotaFiscalDataEmissao = notaFiscal.DataEmissao;
                    _osNotaFiscalDataEmissaoString = notaFiscal.DataEmissaoString;
                    _osNotaFiscalDataVencimento = notaFiscal.DataVencimento;
                    _osNotaFiscalDataVencimentoString = notaFiscal.DataVencimentoString;
                    _osNotaFiscalImprimirDadosBancario = notaFiscal.ImprimirDadosBancario;
                    _osNotaFiscalISSRetido = notaFiscal.ISSRetido;
                    _osNotaFiscalMotivoCancelamento = notaFiscal.MotivoCancelamento;
                    _osNotaFiscalNomeRazaoSocial = notaFiscal.NomeRazaoSocial;
                    _osNotaFiscalNotaFiscalCancelada = notaFiscal.NotaFiscalCancelada;
                    _osNotaFiscalNotaFiscalImpressa = notaFiscal.NotaFiscalImpressa;
                    // On this path the number is the classic invoice's own number.
                    _osNotaFiscalNumero = notaFiscal.Numero;
                    _osNotaFiscalNumeroOs = notaFiscal.NumeroOs;
                    _osNotaFiscalNumeroOsRelacionadas = notaFiscal.NumeroOsRelacionadas;
                    _osNotaFiscalRetencaoCOFINS = notaFiscal.RetencaoCOFINS;
                    _osNotaFiscalRetencaoConforme459 = notaFiscal.RetencaoConforme459;
                    _osNotaFiscalRetencaoCS = notaFiscal.RetencaoCS;
                    _osNotaFiscalRetencaoIR = notaFiscal.RetencaoIR;
                    _osNotaFiscalRetencaoPIS = notaFiscal.RetencaoPIS;
                    _osNotaFiscalSerie = notaFiscal.Serie;
                    _osNotaFiscalValorISS = notaFiscal.ValorISS;
                    _osNotaFiscalValorServicos = notaFiscal.ValorServicos;
                    _osNotaFiscalValorTotal = notaFiscal.ValorTotal;
                }
                else
                {
                    // The entry lookup below has the same shape as the one in ObtemNumeroNFSe.
                    List<Lancamento> lancamentos;
                    // Finds financial entries by order number, the order's company and the SIVPP
                    // system. Only the count of the returned list is read afterwards.
                    Lancamento.TryGetByOsEmpresaSistema(ordemServico.Numero, ordemServico.Principal_EmpresasId, LancamentoSistemasEnum.SIVPP, true, out lancamentos);
                    Guid nfseId = Guid.Empty;

                    LancamentoNfseViewListInfo listaLancNfse = null;
                    // Only the first entry's active NFSe link is used.
                    if (lancamentos.Count > 0)
                    {
                        // Reads the NFSe id only when the call reports success and returns at
                        // least one row.
                        var result = LancamentoNfseViewListInfo.GetByLancamentoIdComNfAtiva(lancamentos[0].Id, true, out listaLancNfse);
                        if (result.Sucesso)
                        {
                            if (listaLancNfse != null && listaLancNfse.Count > 0)
                            {
                                nfseId = listaLancNfse[0].NfseId;
                            }
                        }
                    }
                    // Falls back to the NFSe id stored on the order when no entry yields one.
                    if (nfseId == Guid.Empty)
                    {
                        nfseId = ordemServico.Nfse_NfseId;
                    }

                    Nfse notaFiscalViewListResult;
                    // Unlike ObtemNumeroNFSe, this load runs even when nfseId is still empty. Only
                    // Sucesso decides whether the fields below get filled.
                    var mensagem = Nfse.TryGet(nfseId, out notaFiscalViewListResult);
                    if (mensagem.Sucesso)
                    {
                        Nfse nfse = notaFiscalViewListResult;
                        // Fields that an NFSe does not carry are set to empty or false.
                        _osNotaFiscalCondicoesPagamento = string.Empty;
                        _osNotaFiscalContratanteNome = nfse.TomadorRazaoSocial;
                        _osNotaFiscalCpfCnpj = nfse.TomadorCpfCnpjFormatado;
                        // Takes whichever emission date is later. On a tie, the RPS date wins
                        // because the comparison is strict.
                        _osNotaFiscalDataEmissao = nfse.NfseDataEmissao > nfse.RpsDataEmissao ? nfse.NfseDataEmissao : nfse.RpsDataEmissao;
                        _osNotaFiscalDataEmissaoString = nfse.NfseDataEmissao > nfse.RpsDataEmissao ? nfse.NfseDataEmissaoString : nfse.RpsDataEmissaoString;
                        _osNotaFiscalDataVencimento = nfse.DataVencimento;
                        _osNotaFiscalDataVencimentoString = nfse.DataVencimentoString;
                        // Not set from the NFSe; it is always false on this path.
                        _osNotaFiscalImprimirDadosBancario = false;
                        _osNotaFiscalISSRetido = nfse.IssRetido;
                        _osNotaFiscalMotivoCancelamento = string.Empty;
                        _osNotaFiscalNomeRazaoSocial = nfse.TomadorRazaoSocial;
                        // A note whose cancellation has only been requested also counts as
                        // cancelled.
                        _osNotaFiscalNotaFiscalCancelada = ((nfse.StatusRegistro == NfseStatusRegistro.NotaFiscalCancelada) || (nfse.StatusRegistro == NfseStatusRegistro.NotaFiscalCancelamentoSolicitado));
                        _osNotaFiscalNotaFiscalImpressa = false;
                        int numeroNfse = 0;
                        // TryParse leaves 0 when the text is an RPS or stored number that is not a
                        // whole number, or when it is empty.
                        int.TryParse(ObtemNumeroNFSe(ordemServico), out numeroNfse);
                        _osNotaFiscalNumero = numeroNfse;
                        // The order's number stands in for the NFSe's own order reference.
                        _osNotaFiscalNumeroOs = ordemServico.Numero;
                        _osNotaFiscalNumeroOsRelacionadas = string.Empty;
                        // Maps the NFSe's COFINS, CSLL, IR and PIS amounts onto the retention
                        // fields.
                        _osNotaFiscalRetencaoCOFINS = nfse.ValorCofins;
                        _osNotaFiscalRetencaoCS = nfse.ValorCsll;
                        _osNotaFiscalRetencaoIR = nfse.ValorIr;
                        _osNotaFiscalRetencaoPIS = nfse.ValorPis;
                        _osNotaFiscalSerie = nfse.RpsSerie;
                        _osNotaFiscalValorISS = nfse.ValorIss;
                        _osNotaFiscalValorServicos = nfse.ValorServicos;
                        // The total takes the NFSe's net value.
                        _osNotaFiscalValorTotal = nfse.ValorLiquidoNfse;
                    }
                }
                #endregion
            }
            else
            {
                // Reached only when the order is not found. Both photo fields get one list fetched
                // with "Id is null", so the photo tables still have a source.
                _fotosCiv = _fotosCipp = FotoViewListInfo.Get("Id is null");
            }
            #endregion

            #region DadosFiscaisProprietario
            ContatoDadoFiscalViewChildInfo osProprietario = null;
            // Every later section tests ordemServico for null, because the order may not have been
            // found.
            if (ordemServico != null && ordemServico.Principal_ContatosProprietarioId != Guid.Empty)
            {
                ContatoDadoFiscalViewListInfo Proprietarios = ContatoDadoFiscalViewListInfo.GetById(ordemServico.Principal_ContatosProprietarioId);
                if (Proprietarios.Count > 0)
                {
                    osProprietario = Proprietarios[0];
                    _osProprietarioAtivo = osProprietario.Ativo;
                    // The text form uses "Sim" or "Não".
                    _osProprietarioAtivoString = osProprietario.Ativo ? "Sim" : "Não";
                    _osProprietarioBairro = osProprietario.Bairro;
                    _osProprietarioCargoContato = osProprietario.CargoContato;
                    _osProprietarioCEP = osProprietario.CEP;
                    _osProprietarioCEPFormatado = osProprietario.CEP;
                    _osProprietarioComplemento = osProprietario.Complemento;
                    _osProprietarioContatoNome = osProprietario.ContatoNome;
                    _osProprietarioDocumentoNumero = osProprietario.DocumentoNumero;
                    _osProprietarioDocumentoTipo = osProprietario.DocumentoTipo;
                    _osProprietarioEmail = osProprietario.Email;
                    _osProprietarioInscricaoEstadual = osProprietario.InscricaoEstadual;
                    _osProprietarioInscricaoMunicipal = osProprietario.InscricaoMunicipal;
                    _osProprietarioLeasing = osProprietario.Leasing;
                    _osProprietarioLogradouro = osProprietario.Logradouro;
                    _osProprietarioMatrizFilial = osProprietario.MatrizFilial;
                    _osProprietarioMunicipio = osProprietario.Municipio;
                    _osProprietarioMunicipioCodigo = osProprietario.MunicipioCodigoIBGE;
                    _osProprietarioNomeFantasia = osProprietario.NomeFantasia;
                    // With leasing, the report names the order's lessee instead of the contact.
                    _osProprietarioNomeRazaoSocial = osProprietario.Leasing ? ordemServico.Arrendatario : osProprietario.Nome_RazaoSocial;
                    _osProprietarioCpfCnpj = osProprietario.CPF_CNPJ;
                    _osProprietarioCpfCnpjFormatado = osProprietario.CPF_CNPJ;
                    _osProprietarioNomeReferencia = osProprietario.NomeReferencia;
                    _osProprietarioNumero = osProprietario.Numero;
                    _osProprietarioObservacoes = osProprietario.Observacoes;
                    _osProprietarioRadio = osProprietario.Radio;
                    _osProprietarioSite = osProprietario.Site;
                    _osProprietarioSituacao = osProprietario.Situacao;
                    _osProprietarioTelefone1 = osProprietario.Telefone1;
                    // The complete phone is the DDD followed directly by the number.
                    _osProprietarioTelefone1Completo = osProprietario.Telefone1DDD + osProprietario.Telefone1;
                    _osProprietarioTelefone1DDD = osProprietario.Telefone1DDD;
                    _osProprietarioTelefone2 = osProprietario.Telefone2;
                    _osProprietarioTelefone2Completo = osProprietario.Telefone2DDD + osProprietario.Telefone2;
                    _osProprietarioTelefone2DDD = osProprietario.Telefone2DDD;
                    _osProprietarioTelefone3 = osProprietario.Telefone3;
                    _osProprietarioTelefone3Completo = osProprietario.Telefone3DDD + osProprietario.Telefone3;
                    _osProprietarioTelefone3DDD = osProprietario.Telefone3DDD;
                    _osProprietarioUF = osProprietario.UF;
                    _osProprietarioCpfCnpjRazaoSocial = osProprietario.CpfCnpjNomeRazaoSocial;
                }
            }
            #endregion

            #region DadosFiscaisContratante
            ContatoDadoFiscalViewChildInfo osContratante = null;
            // Contracting party. It uses the same contact view as the owner, plus the billing
            // fields.
            if (ordemServico != null && ordemServico.Principal_ContatosContratanteId != Guid.Empty)
            {
                ContatoDadoFiscalViewListInfo Contratantes = ContatoDadoFiscalViewListInfo.GetById(ordemServico.Principal_ContatosContratanteId);
                if (Contratantes.Count > 0)
                {
                    osContratante = Contratantes[0];
                    _osContratanteAtivo = osContratante.Ativo;
                    _osContratanteAtivoString = osContratante.Ativo ? "Sim" : "Não";
                    _osContratanteBairro = osContratante.Bairro;
                    _osContratanteBairroCobranca = osContratante.BairroCobranca;
                    _osContratanteCargoContato = osContratante.CargoContato;
                    _osContratanteCargoContatoCobranca = osContratante.CargoContatoCobranca;
                    _osContratanteCEP = osContratante.CEP;
                    _osContratanteCEPFormatado = osContratante.CEP;
                    // The billing CEP goes raw into both the plain and the Formatado field.
                    _osContratanteCEPCobranca = osContratante.CEPCobranca;
                    _osContratanteCEPCobrancaFormatado = osContratante.CEPCobranca;
                    _osContratanteComplemento = osContratante.Complemento;
                    _osContratanteComplementoCobranca = osContratante.ComplementoCobranca;
                    _osContratanteContatoCobranca = osContratante.ContatoCobranca;
                    _osContratanteContatoNome = osContratante.ContatoNome;
                    _osContratanteCpfCnpj = osContratante.CPF_CNPJ;
                    _osContratanteCpfCnpjFormatado = osContratante.CPF_CNPJ;
                    _osContratanteCpfCnpjRazaoSocial = osContratante.CpfCnpjNomeRazaoSocial;
                    _osContratanteDocumentoNumero = osContratante.DocumentoNumero;
                    _osContratanteDocumentoTipo = osContratante.DocumentoTipo;
                    _osContratanteEmail = osContratante.Email;
                    _osContratanteEmailCobranca = osContratante.EmailCobranca;
                    _osContratanteInscricaoEstadual = osContratante.InscricaoEstadual;
                    _osContratanteInscricaoMunicipal = osContratante.InscricaoMunicipal;
                    _osContratanteLeasing = osContratante.Leasing;
                    _osContratanteLogradouro = osContratante.Logradouro;
                    _osContratanteLogradouroCobranca = osContratante.LogradouroCobranca;
                    _osContratanteMatrizFilial = osContratante.MatrizFilial;
                    _osContratanteMunicipio = osContratante.Municipio;
                    _osContratanteMunicipioCobranca = osContratante.MunicipioCobranca;
                    _osContratanteMunicipioCodigo = osContratante.MunicipioCodigoIBGE;
                    _osContratanteNomeFantasia = osContratante.NomeFantasia;
                    _osContratanteNomeRazaoSocial = osContratante.Nome_RazaoSocial;
                    _osContratanteNomeReferencia = osContratante.NomeReferencia;
                    _osContratanteNumero = osContratante.Numero;
                    _osContratanteNumeroCobranca = osContratante.NumeroCobranca;
                    _osContratanteObservacoes = osContratante.Observacoes;
                    _osContratanteRadio = osContratante.Radio;
                    _osContratanteRadioCobranca = osContratante.RadioCobranca;
                    // Retention flags of the contracting party.
                    _osContratanteRetemIR = osContratante.RetemIR;
                    _osContratanteRetemISS = osContratante.RetemISS;
                    _osContratanteRetemPCC = osContratante.RetemPCC;
                    _osContratanteSite = osContratante.Site;
                    _osContratanteSituacao = osContratante.Situacao;
                    _osContratanteTelefone1 = osContratante.Telefone1;
                    _osContratanteTelefone1Cobranca = osContratante.Telefone1Cobranca;
                    _osContratanteTelefone1Completo = osContratante.Telefone1DDD + osContratante.Telefone1;
                    _osContratanteTelefone1DDD = osContratante.Telefone1DDD;
                    _osContratanteTelefone1DDDCobranca = osContratante.Telefone1CobrancaDDD;
                    _osContratanteTelefone2 = osContratante.Telefone2;
                    _osContratanteTelefone2Cobranca = osContratante.Telefone2Cobranca;
                    _osContratanteTelefone2Completo = osContratante.Telefone2DDD + osContratante.Telefone2;
                    _osContratanteTelefone2DDD = osContratante.Telefone2DDD;
                    _osContratanteTelefone2DDDCobranca = osContratante.Telefone2CobrancaDDD;
                    _osContratanteTelefone3 = osContratante.Telefone3;
                    _osContratanteTelefone3Cobranca = osContratante.Telefone3Cobranca;
                    _osContratanteTelefone3Completo = osContratante.Telefone3DDD + osContratante.Telefone3;
                    _osContratanteTelefone3DDD = osContratante.Telefone3DDD;
                    _osContratanteTelefone3DDDCobranca = osContratante.Telefone3CobrancaDDD;
                    // The billing phones are joined the same way as the main phones: billing DDD
                    // followed by billing number.
                    _osContratanteTelefoneCobranca1Completo = osContratante.Telefone1CobrancaDDD + osContratante.Telefone1Cobranca;
                    _osContratanteTelefoneCobranca2Completo = osContratante.Telefone2CobrancaDDD + osContratante.Telefone2Cobranca;
                    _osContratanteTelefoneCobranca3Completo = osContratante.Telefone3CobrancaDDD + osContratante.Telefone3Cobranca;
                    _osContratanteUF = osContratante.UF;
                    _osContratanteUFCobranca = osContratante.UFCobranca;
                }

            }
            #endregion

            #region DadosFiscaisCondutor
            ContatoDadoFiscalViewChildInfo osCondutor = null;
            // The driver is kept in the osCondutor local, because the fallback CIPP RNC reads its
            // name.
            if (ordemServico != null && ordemServico.Principal_ContatosCondutorId != Guid.Empty)
            {
                ContatoDadoFiscalViewListInfo condutorLista = ContatoDadoFiscalViewListInfo.GetById(ordemServico.Principal_ContatosCondutorId);
                if (condutorLista.Count > 0)
                {
                    osCondutor = condutorLista[0];
                    _osCondutorAtivo = osCondutor.Ativo;
                    _osCondutorAtivoString = osCondutor.Ativo ? "Sim" : "Não";
                    _osCondutorBairro = osCondutor.Bairro;
                    _osCondutorCargoContato = osCondutor.CargoContato;
                    _osCondutorCEP = osCondutor.CEP;
                    _osCondutorCEPFormatado = osCondutor.CEP;
                    _osCondutorComplemento = osCondutor.Complemento;
                    _osCondutorContatoNome = osCondutor.ContatoNome;
                    _osCondutorCpfCnpj = osCondutor.CPF_CNPJ;
                    _osCondutorCpfCnpjFormatado = osCondutor.CPF_CNPJ;
                    _osCondutorCpfCnpjRazaoSocial = osCondutor.CpfCnpjNomeRazaoSocial;
                    _osCondutorDocumentoNumero = osCondutor.DocumentoNumero;
                    _osCondutorDocumentoTipo = osCondutor.DocumentoTipo;
                    _osCondutorEmail = osCondutor.Email;
                    _osCondutorInscricaoEstadual = osCondutor.InscricaoEstadual;
                    _osCondutorInscricaoMunicipal = osCondutor.InscricaoMunicipal;
                    _osCondutorLeasing = osCondutor.Leasing;
                    _osCondutorLogradouro = osCondutor.Logradouro;
                    _osCondutorMatrizFilial = osCondutor.MatrizFilial;
                    _osCondutorMunicipio = osCondutor.Municipio;
                    _osCondutorMunicipioCodigo = osCondutor.MunicipioCodigoIBGE;
                    _osCondutorNomeFantasia = osCondutor.NomeFantasia;
                    _osCondutorNomeRazaoSocial = osCondutor.Nome_RazaoSocial;
                    _osCondutorNomeReferencia = osCondutor.NomeReferencia;
                    _osCondutorNumero = osCondutor.Numero;
                    _osCondutorObservacoes = osCondutor.Observacoes;
                    _osCondutorRadio = osCondutor.Radio;
                    _osCondutorSite = osCondutor.Site;
                    _osCondutorSituacao = osCondutor.Situacao;
                    _osCondutorTelefone1 = osCondutor.Telefone1;
                    _osCondutorTelefone1Completo = osCondutor.Telefone1DDD + osCondutor.Telefone1;
                    _osCondutorTelefone1DDD = osCondutor.Telefone1DDD;
                    _osCondutorTelefone2 = osCondutor.Telefone2;
                    _osCondutorTelefone2Completo = osCondutor.Telefone2DDD + osCondutor.Telefone2;
                    _osCondutorTelefone2DDD = osCondutor.Telefone2DDD;
                    _osCondutorTelefone3 = osCondutor.Telefone3;
                    _osCondutorTelefone3Completo = osCondutor.Telefone3DDD + osCondutor.Telefone3;
                    _osCondutorTelefone3DDD = osCondutor.Telefone3DDD;
                    _osCondutorUF = osCondutor.UF;
                }

            }
            #endregion

            #region DadosFiscaisIndicador
            // The referral uses its own view, not the contact view.
            if (ordemServico != null && ordemServico.SIVPP_IndicacoesId != Guid.Empty)
            {
                IndicacaoViewListInfo indicacoesLista = IndicacaoViewListInfo.GetById(ordemServico.SIVPP_IndicacoesId);
                IndicacaoViewChildInfo osIndicacao = null;
                if (indicacoesLista.Count > 0)
                {
                    osIndicacao = indicacoesLista[0];
                    _osIndicacaoBairro = osIndicacao.Bairro;
                    _osIndicacaoCep = osIndicacao.Cep;
                    _osIndicacaoCepString = osIndicacao.CepString;
                    _osIndicacaoComissaoPorc = osIndicacao.ComissaoPorc;
                    _osIndicacaoComissaoValor = osIndicacao.ComissaoValor;
                    _osIndicacaoComplemento = osIndicacao.Complemento;
                    _osIndicacaoCPFCNPJ = osIndicacao.CPF_CNPJ;
                    _osIndicacaoCPFCNPJFormatado = osIndicacao.CPF_CNPJFormatado;
                    _osIndicacaoEmail = osIndicacao.Email;
                    _osIndicacaoLogradouro = osIndicacao.Logradouro;
                    _osIndicacaoMunicipio = osIndicacao.Municipio;
                    _osIndicacaoNome_RazaoSocial = osIndicacao.Nome_RazaoSocial;
                    _osIndicacaoNumero = osIndicacao.Numero;
                    _osIndicacaoObservacao = osIndicacao.Observacao;
                    _osIndicacaoPagamentoFatura = osIndicacao.PagamentoFatura;
                    _osIndicacaoPagamentoFaturaString = osIndicacao.PagamentoFaturaString;
                    _osIndicacaoSituacao = osIndicacao.SituacaoString;
                    _osIndicacaoTelefone1 = osIndicacao.Telefone1;
                    // The complete phones are taken from the referral view as already built.
                    _osIndicacaoTelefone1Completo = osIndicacao.TipoTelefone1Completo;
                    _osIndicacaoTelefone1DDD = osIndicacao.Telefone1DDD;
                    _osIndicacaoTelefone2 = osIndicacao.Telefone2;
                    _osIndicacaoTelefone2Completo = osIndicacao.TipoTelefone2Completo;
                    _osIndicacaoTelefone2DDD = osIndicacao.Telefone2DDD;
                    _osIndicacaoTelefone3 = osIndicacao.Telefone3;
                    _osIndicacaoTelefone3DDD = osIndicacao.Telefone3DDD;
                    _osIndicacaoTelefone3Completo = osIndicacao.TipoTelefone3Completo;
                    _osIndicacaoTiposIndicacao = osIndicacao.TipoIndicacao;
                    _osIndicacaoUF = osIndicacao.UF;
                }
            }
            #endregion

            #region DadosDoVeiculo
            // The vehicle is looked up by the order id, and only the first row is used.
            if (ordemServico != null && ordemServico.Id != Guid.Empty)
            {
                VeiculoViewListInfo veiculos = VeiculoViewListInfo.GetByOrdemServicoId(ordemServico.Id);
                VeiculoViewChildInfo veiculo = null;
                if (veiculos.Count > 0)
                {
                    veiculo = veiculos[0];
                    _osVeiculoAnoFabricacao = veiculo.AnoFabricacao;
                    _osVeiculoAnoModelo = veiculo.AnoModelo;
                    // Fabrication year first, then the model year.
                    _osVeiculoAnoModeloEFabricacao = string.Format("{0}/{1}", veiculo.AnoFabricacao, veiculo.AnoModelo);
                    _osVeiculoCapacidadeCarga = veiculo.CapacidadeCarga;
                    _osVeiculoCapacidadePassageiro = veiculo.CapacidadePassageiro;
                    _osVeiculoCarrocaria = veiculo.CarrocariaDescricao;
                    // A remarked chassis is marked by appending "REM".
                    if (!veiculo.ChassiRemarcado)
                    {
                        _osVeiculoChassi = veiculo.Chassi;
                    }
                    else
                    {
                        _osVeiculoChassi = string.Format("{0}{1}", veiculo.Chassi, "REM");
                    }
                    _osVeiculoChassiTipoRemarcacao = veiculo.ChassiTipoRemarcacao;
                    _osVeiculoCilindradas = veiculo.Cilindradas;
                    _osVeiculoCmt = veiculo.Cmt;
                    _osVeiculoCombustivel = veiculo.CombustivelDescricao;
                    _osVeiculoCor = veiculo.CorDescricao;
                    _osVeiculoCpfCnpj = veiculo.CpfCnpj;
                    _osVeiculoCronotacografo = veiculo.Cronotacografo;
                    _osVeiculoEspecieTipoCarrocariaVeiculo = veiculo.EspecieTipoCarricaria;
                    _osVeiculoTipoEspecie = veiculo.EspecieTipoVeiculo;
                    _osVeiculoMarcaModeloVersao = veiculo.MarcaModeloVersao;
                    _osVeiculoMunicipio = veiculo.Municipio;
                    // The quick-identification name and the owner both take NomeRazaoSocial.
                    _osVeiculoNomeIdentificacaoRapida = veiculo.NomeRazaoSocial;
                    _osVeiculoNotaFiscalVeiculoNumero = veiculo.NotaFiscalVeiculoNumero;
                    _osVeiculoNumeroEixos = veiculo.NumeroEixos;
                    _osVeiculoNumeroEixosAuxiliar = veiculo.NumeroEixosAuxiliar;
                    // Copies the order number into the vehicle section.
                    _osVeiculoOsNumero = ordemServico.Numero;
                    _osVeiculoPbt = veiculo.Pbt;
                    // RemoveMask strips the mask before the emptiness test. A plate that is only
                    // mask characters therefore counts as empty and shows as "AGD-PLACA".
                    if (!string.IsNullOrEmpty(Otimiza.MaskedString.RemoveMask(veiculo.Placa)))
                    {
                        _osVeiculoPlaca = veiculo.Placa;
                    }
                    else
                    {
                        //Alterado em 21/09/2012
                        //À pedido do cliente, deve-se acionar a flag atendente aguardando
                        _osVeiculoPlaca = "AGD-PLACA";
                    }
                    // Power and displacement overwrite their "0" defaults with the vehicle's
                    // values.
                    _osVeiculoPotencia = veiculo.Potencia;
                    _osVeiculoProprietario = veiculo.NomeRazaoSocial;
                    _osVeiculoRenavam = veiculo.Renavam;
                    _osVeiculoTara = veiculo.Tara;
                    _osVeiculoTipoMontagem = veiculo.TipoMontagem;
                    _osVeiculoUF = veiculo.UF;
                }
            }
            #endregion

            #region DadosEquipamento
            // Kept in a local. The CIPP section and both RNC paths read it.
            EquipamentoViewChildInfo equipamento = null;
            if (ordemServico != null && ordemServico.Id != Guid.Empty)
            {
                EquipamentoViewListInfo equipamentoLista = EquipamentoViewListInfo.GetByOrdemServicoId(ordemServico.Id);
                if (equipamentoLista.Count > 0)
                {
                    // Only the first equipment row of the order is used.
                    equipamento = equipamentoLista[0];
                    _osEquipamentoAno = equipamento.Ano.ToString();
                    _osEquipamentoAplicadorRevestimento = equipamento.AplicadorRevestimento;
                    // The thickness values are turned into text with " mm" appended.
                    _osEquipamentoCalotas = equipamento.Calotas.ToString() + " mm";
                    _osEquipamentoChassi = equipamento.Chassi;
                    _osEquipamentoChassiRemarcado = equipamento.ChassiRemarcado;
                    _osEquipamentoChassiTipoRemarcacao = equipamento.ChassiTipoRemarcacao;
                    _osEquipamentoCodigoNiev = equipamento.CodigoNiev;
                    _osEquipamentoCostados = equipamento.Costados.ToString() + " mm";
                    _osEquipamentoCronotacografo = equipamento.Cronotacografo;
                    _osEquipamentoDataConstrucao = equipamento.DataConstrucao;
                    // "MMM/yy" depends on the current culture for the month abbreviation.
                    _osEquipamentoDataConstrucaoString = equipamento.DataConstrucao.ToString("MMM/yy");
                    // Shows "NA" when the equipment has no inspection text.
                    if (string.IsNullOrEmpty(equipamento.EquipamentoInspecao))
                    {

                        _osEquipamentoInspecoes = "NA";
                    }
                    else
                    {
                        _osEquipamentoInspecoes = equipamento.EquipamentoInspecao;
                    }
                    // Not-applicable thickness shows "NA" instead of the numeric text.
                    if (equipamento.EspessuraMinimaNaoAplicavel)
                    {
                        _osEquipamentoEspessuraMinima = "NA";
                    }
                    else
                    {
                        _osEquipamentoEspessuraMinima = equipamento.EspessuraMinimaString;
                    }
                    _osEquipamentoFabricante = equipamento.Fabricante;
                    _osEquipamentoLocalizarMedidasEspessura = equipamento.LocalizarMedidasEspessura;
                    // The sentence is set only when the flag is on. Otherwise the field stays
                    // empty.
                    if (equipamento.LocalizarMedidasEspessura)
                    {
                        _osEquipamentoLocalizarMedidasEspessuraString = "As localizações das espessuras mínimas estão descritas na grade do relatório de inspeção";
                    }
                    _osEquipamentoMes = equipamento.Mes;
                    _osEquipamentoNumeroEquipamento = equipamento.NumeroEquipamento;
                    // An empty equipment number is replaced by "NA" after being copied.
                    if (string.IsNullOrEmpty(equipamento.NumeroEquipamento))
                    {
                        _osEquipamentoNumeroEquipamento = "NA";
                    }
                    _osEquipamentoOsNumero = equipamento.NumeroOs;
                    _osEquipamentoPlaca = equipamento.Placa;
                    _osEquipamentoQtdInspecao = equipamento.QtdInspecao;
                    _osEquipamentoQuebraOndas = equipamento.QuebraOndas.ToString() + " mm";
                    _osEquipamentoRenavam = equipamento.Renavam;
                    _osEquipamentoTipoEquipamento = equipamento.TipoEquipamento;
                    _osEquipamentoVerificaCarro0 = equipamento.VerificaCarro0;

                }
            }
            #endregion

            #region DadosCipp
            // Kept in a local. The RNC block, the CIV-less choice of inspector and technical lead,
            // and the photo lookups read it.
            CIPPViewChildInfo cipp = null;
            if (ordemServico != null && ordemServico.Id != Guid.Empty)
            {
                CIPPViewListInfo cippLista = null;
                // With an inspection id, the CIPP is taken from that inspection rather than from
                // the order.
                if (_inspecaoId != Guid.Empty)
                {
                    // Only the output list is used afterwards; the returned status is not read.
                    CIPPViewListInfo.TryGetByInspecaoId(_inspecaoId, out cippLista);
                }
                else
                {
                    cippLista = CIPPViewListInfo.GetByOrdemServicoId(ordemServico.Id);
                }
                // Only the first CIPP row is used.
                if (cippLista.Count > 0)
                {
                    cipp = cippLista[0];
                    _osCippCertificadoDescontaminacaoDataEmissao = cipp.CertificadoDescontaminacaoDataEmissao;
                    _osCippCertificadoDescontaminacaoDataEmissaoString = cipp.CertificadoDescontaminacaoDataEmissaoString;
                    _osCippCertificadoDescontaminacaoNumero = cipp.CertificadoDescontaminacaoNumero;
                    _osCippDataInspecao = cipp.DataInspecao;
                    _osCippDataInspecaoString = cipp.DataInspecaoString;
                    _osCippDataProximaInspecao = cipp.DataProximaInspecao;
                    _osCippDataProximaInspecaoString = cipp.DataProximaInspecaoString;
                    _osCippDataVencimento = cipp.DataVencimento;
                    _osCippDataVencimentoString = cipp.DataVencimentoString;
                    _osCippDescontaminadorNome = cipp.DescontaminadorNome;
                    // Reads equipamento directly, so this line expects the order to have an
                    // equipment row whenever it has a CIPP.
                    if (string.IsNullOrEmpty(equipamento.NumeroEquipamento))
                    {
                        _osCippEquipamentoNumero = "NA";
                    }
                    else
                    {
                        _osCippEquipamentoNumero = cipp.EquipamentoNumero;

                    }
                    _osCippFrotaNumero = cipp.FrotaNumero;
                    _osCippGrupos = cipp.Grupos;
                    _osCippInspetorNome = cipp.InspetorNome;
                    _osCippInspetorCPF = cipp.InspetorCPF;
                    _osCippInspetorCPFFormatado = cipp.InspetorCPFFormatado;
                    _osCippInspetorCrea = cipp.InspetorCrea;
                    _osCippInspetorCarimbo = cipp.InspetorCarimbo;
                    _osCippInspetorEmail = cipp.InspetorEmail;
                    _osCippMotivoTrocaValidade = cipp.MotivoTrocaValidade;
                    _osCippNormas = cipp.Normas;
                    _osCippNumeroCIPP = cipp.NumeroCIPP;
                    _osCippNumeroCIPPAnterior = cipp.NumeroCIPPAnterior;
                    _osCippNumeroCIV = cipp.NumeroCIV;
                    _osCippNumeroFilme = cipp.NumeroFilme;
                    _osCippNumeroLacre = cipp.NumeroLacre;
                    _osCippNumeroRNC = cipp.NumeroRNC;
                    _osCippObservacao = cipp.Observacao;
                    _osCippPoses = cipp.Poses;
                    _osCippProprietario = cipp.Proprietario;
                    _osCippResponsavelInspecaoEmail = cipp.ResponsavelInspecaoEmail;
                    _osCippResponsavelTecnicoCPF = cipp.ResponsavelTecnicoCPF;
                    _osCippResponsavelTecnicoNome = cipp.ResponsavelTecnicoNome;
                    _osCippResponsavelTecnicoCPFFormatado = cipp.ResponsavelTecnicoCPFFormatado;
                    _osCippResponsavelTecnicoCrea = cipp.ResponsavelTecnicoCrea;
                    _osCippResponsavelTecnicoCarimbo = cipp.ResponsavelTecnicoCarimbo;

                    #region Recuperando as fotos
                    // Manual photos of the CIPP, loaded by the CIPP's id.
                    _listaFotosCipp = FotoManualList.Get(cipp.Id, false);
                    // Passes the list's own Count, so every index that the switch reads exists.
                    RecuperarFotosCipp(_listaFotosCipp.Count);
                    // The photos for the data set are found through the CIPP's inspection id. This
                    // is a separate list from the manual photos.
                    _fotosCipp = FotoViewListInfo.Get(string.Format("SIVPP_InspecaoId = '{0}'", cipp.SIVPP_InspecaoId));
                    #endregion
                }
                else
                {
                    // No CIPP means the filter matches the empty id.
                    _fotosCipp = FotoViewListInfo.Get(string.Format("Id = '{0}'", Guid.Empty));
                }
            }
            #endregion

            // The CIPP RNC is built only when a CIPP row was found.
            if (cipp != null)
            {
                #region Dados RNC CIPP
                DadoRncCippViewChildInfo dadoRncCipp = null;
                // Uses the given inspection id when there is one, and the CIPP's own inspection id
                // otherwise.
                DadoRncCippViewListInfo dadosRncCippLista = DadoRncCippViewListInfo.GetByOSItemInspecaoId(cipp.SIVPP_OrdensServicoItensId, (_inspecaoId != Guid.Empty) ? _inspecaoId : cipp.SIVPP_InspecaoId, true);
                if (dadosRncCippLista.Count > 0)
                {

                    // The full record is loaded only for its DadosNaoConforme collection. All
                    // other fields come from the view row.
                    DadoRNC.DadoRncCipp.DadoRncCipp dadosRnc = DadoRNC.DadoRncCipp.DadoRncCipp.Get(dadosRncCippLista[0].Id);

                    dadoRncCipp = dadosRncCippLista[0];
                    _osDadosRncCippCippNumero = dadoRncCipp.CippNumero;
                    _osDadosRncCippDataEmissao = dadoRncCipp.DataEmissao;
                    _osDadosRncCippDataEmissaoString = dadoRncCipp.DataEmissaoString;
                    _osDadosRncCippEspessuraMinimaLocalizacao = dadoRncCipp.EspessuraMinimaLocalizacao;

                    // Splits the stored text on '-'. The CTPP branch reads parts 0 and 2, so that
                    // text must have at least three parts.
                    string[] liArray = dadoRncCipp.InspecaoLocalidadeData.Split(new char[] { '-' });
                    // Reads equipamento directly, so this path expects an equipment row.
                    if (equipamento.PossuiCTPP)
                    {
                        // Keeps the first and third parts and replaces the middle with the CTPP
                        // municipality and UF. For example, "0012-A/SP-D" becomes "0012-B/RJ-D"
                        // when the CTPP municipality is B and its UF is RJ.
                        _osDadosRncCippInspecaoLocalidadeData = string.Format("{0}-{1}-{2}", liArray[0], equipamento.CTPPEquipamentoMunicipio + "/" + equipamento.CTPPEquipamentoUf, liArray[2]);
                    }
                    else
                    {
                        _osDadosRncCippInspecaoLocalidadeData = dadoRncCipp.InspecaoLocalidadeData;
                    }
                    _osDadosRncCippInspecaoRepresentanteNome = dadoRncCipp.InspecaoRepresentanteNome;
                    _osDadosRncCippInspetorCarimbo = dadoRncCipp.InspetorCarimbo;
                    _osDadosRncCippInspetorCpf = dadoRncCipp.InspetorCpf;
                    _osDadosRncCippInspetorCpfFormatado = dadoRncCipp.InspetorCpfFormatado;
                    _osDadosRncCippInspetorCrea = dadoRncCipp.InspetorCrea;
                    _osDadosRncCippInspetorEmail = dadoRncCipp.InspetorEmail;
                    _osDadosRncCippInspetorNome = dadoRncCipp.InspetorNome;
                    _osDadosRncCippLocalMedidasNoRelatorio = dadoRncCipp.LocalMedidasNoRelatorio;
                    // When the RNC says the measurements are in the report, a fixed sentence is
                    // added to the location text.
                    if (dadoRncCipp.LocalMedidasNoRelatorio)
                    {
                        if (!string.IsNullOrEmpty(_osDadosRncCippEspessuraMinimaLocalizacao))
                        {
                            // Adds "/ " before the sentence only when some text is already there.
                            _osDadosRncCippEspessuraMinimaLocalizacao += "/ As localizações das espessuras mínimas estão descritas na grade do relatório de inspeção";
                        }
                        else
                        {
                            _osDadosRncCippEspessuraMinimaLocalizacao += "As localizações das espessuras mínimas estão descritas na grade do relatório de inspeção";
                        }
                    }
                    _osDadosRncCippNumero = dadoRncCipp.Numero;
                    _osDadosRncCippObservacao = dadoRncCipp.Observacao;
                    // Recorded non-conformities give one row each.
                    if (dadosRnc.DadosNaoConforme.Count > 0)
                    {
                        foreach (var item in dadosRnc.DadosNaoConforme)
                        {
                            _osDadosRncCippListItens.Add(PreencherListaItemNaoConformidade(item, string.Empty));
                        }
                    }
                    else
                    {
                        // With none recorded, one placeholder row is added per norm. For example,
                        // "A/B" gives two rows, with DocumentoInspecao set to "A" and to "B".
                        foreach (var item in cipp.Normas.Split(new char[] { '/' }))
                        {
                            _osDadosRncCippListItens.Add(PreencherListaItemNaoConformidade(null, item));
                        }
                    }
                    // Reinspection fields exist only on a stored RNC, so the fallback path leaves
                    // them empty.
                    _osDadosRncCippReinspecaoLocalidadeData = dadoRncCipp.ReinspecaoLocalidadeData;
                    _osDadosRncCippReinspecaoRepresentanteNome = dadoRncCipp.ReinspecaoRepresentanteNome;
                    _osDadosRncCippResponsaveisInspecaoInpNome = dadoRncCipp.InspetorNome;
                    _osDadosRncCippResponsaveisInspecaoRTNome = dadoRncCipp.ResponsavelTecnicoNome;
                    _osDadosRncCippResponsavelTecnicoCarimbo = dadoRncCipp.ResponsavelTecnicoCarimbo;
                    _osDadosRncCippResponsavelTecnicoCpf = dadoRncCipp.ResponsavelTecnicoCpf;
                    _osDadosRncCippResponsavelTecnicoCpfFormatado = dadoRncCipp.ResponsavelTecnicoCpfFormatado;
                    _osDadosRncCippResponsavelTecnicoCrea = dadoRncCipp.ResponsavelTecnicoCrea;
                    _osDadosRncCippResponsavelTecnicoEmail = dadoRncCipp.ResponsavelTecnicoEmail;
                    _osDadosRncCippResponsavelTecnicoNome = dadoRncCipp.ResponsavelTecnicoNome;
                    _osDadosRncCippVeiculoPlaca = dadoRncCipp.VeiculoPlaca;
                    _osDadosRncCippVeiculoPlacaAguardando = dadoRncCipp.VeiculoPlacaAguardando;
                    _osDadosRncCippResponsavelTecnicoCarimbo = dadoRncCipp.ResponsavelTecnicoCarimbo;
                    _osDadosRncCippInspetorCarimbo = dadoRncCipp.InspetorCarimbo;
                    // The CTPP number is copied only when an equipment row exists.
                    if (equipamento != null)
                    {
                        _osDadosRncCippCtppNumero = equipamento.CTPPNumero;
                    }

                }
                else
                {
                    // Fallback when there is no stored RNC. It reads the order's CIPP items, and
                    // only the first one is considered.
                    OrdemServicoItemViewListInfo ordemServicoItemViewLista = OrdemServicoItemViewListInfo.GetByOrdemServicoId(ordemServico.Id, TipoServicoGarrariaEnum.CIPP);
                    OrdemServicoItemViewChildInfo ordemServicoItem = null;
                    if (ordemServicoItemViewLista.Count > 0)
                    {
                        ordemServicoItem = ordemServicoItemViewLista[0];
                    }
                    // Without a CIPP item, no RNC data is built at all.
                    if (ordemServicoItem != null)
                    {
                        // Only an approved CIPP item gets RNC data built from the CIPP row.
                        if (ordemServicoItem.Situacao.Equals(StatusOrdemServicoItemEnum.Aprovada))
                        {
                            ContatoViewListInfo.GetById(ordemServico.Principal_ContatosCondutorId);
                            // The CIPP inspection date serves as the RNC emission date.
                            _osDadosRncCippDataEmissao = cipp.DataInspecao;
                            // In the format string, "/" is the culture's date separator, so the
                            // output follows the current culture.
                            _osDadosRncCippDataEmissaoString = cipp.DataInspecao.ToString("dd/MM/yyyy");
                            _osDadosRncCippNumero = cipp.NumeroRNC;
                            _osDadosRncCippCippNumero = cipp.NumeroCIPP;
                            _osDadosRncCippInspetorCpf = cipp.InspetorCPF;
                            _osDadosRncCippInspetorCpfFormatado = cipp.InspetorCPFFormatado;
                            _osDadosRncCippInspetorCrea = cipp.InspetorCrea;
                            _osDadosRncCippInspetorEmail = cipp.InspetorEmail;
                            _osDadosRncCippInspetorNome = cipp.InspetorNome;



                            // Equipment-based fields are set only when the equipment row is linked
                            // to an order.
                            if (equipamento != null && equipamento.SIVPP_OrdensServicoId != Guid.Empty)
                            {
                                _osDadosRncCippLocalMedidasNoRelatorio = equipamento.LocalizarMedidasEspessura;
                                _osDadosRncCippVeiculoPlaca = equipamento.Placa;
                                // An empty equipment plate shows as "AGD-PLACA".
                                if (string.IsNullOrEmpty(equipamento.Placa))
                                    _osDadosRncCippVeiculoPlaca = "AGD-PLACA";
                                // The equipment's VerificaCarro0 flag is used as the
                                // waiting-for-plate flag.
                                _osDadosRncCippVeiculoPlacaAguardando = equipamento.VerificaCarro0;

                                // Norms containing "RTQ CAR" set the not-applicable text.
                                if (cipp.Normas.Contains("RTQ CAR"))
                                {
                                    _osDadosRncCippEspessuraMinimaLocalizacao = "N.A (Não Aplicável)";
                                }
                                // When the equipment marks thickness as not applicable, the text
                                // is replaced, so the thickness values are not added.
                                if (equipamento.EspessuraMinimaNaoAplicavel)
                                {
                                    _osDadosRncCippEspessuraMinimaLocalizacao = "N.A (Não Aplicável)";
                                }
                                else
                                {
                                    // Only positive values are listed. For example, Calotas 3 and
                                    // Costados 4 give "Calotas: 3 mm, Costados: 4 mm".
                                    if (equipamento.Calotas > 0)
                                    {
                                        _osDadosRncCippEspessuraMinimaLocalizacao += "Calotas: " + equipamento.Calotas.ToString() + " mm, ";
                                    }
                                    if (equipamento.Costados > 0)
                                    {
                                        _osDadosRncCippEspessuraMinimaLocalizacao += "Costados: " + equipamento.Costados.ToString() + " mm";
                                    }
                                    // Adds the fixed sentence, with "/ " before it only when some
                                    // text already exists.
                                    if (equipamento.LocalizarMedidasEspessura && !string.IsNullOrEmpty(_osDadosRncCippEspessuraMinimaLocalizacao))
                                    {
                                        _osDadosRncCippEspessuraMinimaLocalizacao += "/ As localizações das espessuras mínimas estão descritas na grade do relatório de inspeção";
                                    }
                                    else if (equipamento.LocalizarMedidasEspessura)
                                    {
                                        _osDadosRncCippEspessuraMinimaLocalizacao += "As localizações das espessuras mínimas estão descritas na grade do relatório de inspeção";
                                    }
                                }
                                _osDadosRncCippCtppNumero = equipamento.CTPPNumero;

                            }
                            // The stamps come from the CIPP row. They are set even without
                            // equipment.
                            _osDadosRncCippResponsavelTecnicoCarimbo = cipp.ResponsavelTecnicoCarimbo;
                            _osDadosRncCippInspetorCarimbo = cipp.InspetorCarimbo;
                            // The driver's name stands in for the representative when a driver
                            // contact was found.
                            if (osCondutor != null)
                            {
                                _osDadosRncCippInspecaoRepresentanteNome = osCondutor.Nome_RazaoSocial;
                            }
                            // The inspection place is the company itself. This reads the company
                            // local directly.
                            _osDadosRncCippLocalInspecaoNome = empresaDadoGarrariaChild.NomeRazaoSocial;
                            // A CTPP on the equipment replaces the company's municipality and UF
                            // with the CTPP's. Equipamento is read directly here.
                            string municipioNome = equipamento.PossuiCTPP ? equipamento.CTPPEquipamentoMunicipio : empresaDadoGarrariaChild.Municipio;
                            string municipioUf = equipamento.PossuiCTPP ? equipamento.CTPPEquipamentoUf : empresaDadoGarrariaChild.UF;
                            // NumeroLi is padded with zeros to four characters, so "7" becomes
                            // "0007" while longer values are kept whole. The result looks like
                            // "0007-Cidade/UF-" followed by the emission date text.
                            _osDadosRncCippInspecaoLocalidadeData = empresaDadoGarrariaChild.NumeroLi.PadLeft(4, '0') + "-" + municipioNome + "/" + municipioUf + "-" + _osDadosRncCippDataEmissaoString;
                            // With no stored non-conformities, each norm gets one placeholder row.
                            foreach (var item in cipp.Normas.Split(new char[] { '/' }))
                            {
                                _osDadosRncCippListItens.Add(PreencherListaItemNaoConformidade(null, item));
                            }
                        }
                    }
                }
                #endregion
            }

            #region DadosCiv
            // Kept in a local. The CIV RNC and the choice of inspector and technical lead read it.
            CIVViewChildInfo civ = null;
            if (ordemServico != null && ordemServico.Id != Guid.Empty)
            {
                CIVViewListInfo civLista = null;
                // With an inspection id, the CIV is taken from that inspection rather than from
                // the order.
                if (_inspecaoId != Guid.Empty)
                {
                    civLista = CIVViewListInfo.GetByInspecaoId(_inspecaoId);
                }
                else
                {
                    civLista = CIVViewListInfo.GetByOrdemServicoId(ordemServico.Id);
                }
                // Only the first CIV row is used.
                if (civLista.Count > 0)
                {
                    civ = civLista[0];
                    _osCivDataEmissao = civ.DataEmissao;
                    _osCivDataEmissaoString = civ.DataEmissaoString;
                    _osCivDataInspecao = civ.DataInspecao;
                    _osCivDataInspecaoString = civ.DataInspecaoString;
                    _osCivDataVencimento = civ.DataVencimento;
                    _osCivDataVencimentoString = civ.DataVencimentoString;
                    _osCivDocumentoReferenciaNome = civ.DocumentoReferenciaNome;
                    _osCivFrotaNumero = civ.FrotaNumero;
                    _osCivNumeroCIV = civ.NumeroCIV;
                    _osCivObservacao = civ.Observacao;
                    _osCivSIVPP_ResponsaveisInspecaoInsNome = civ.InspetorNome;
                    _osCivSIVPP_ResponsaveisInspecaoRTNome = civ.ResponsavelTecnicoNome;

                    // CIV photos are found through the CIV's inspection id.
                    _fotosCiv = FotoViewListInfo.Get(string.Format("SIVPP_InspecaoId = '{0}'", civ.SIVPP_InspecaoId));
                }
                else
                {
                    // No CIV means the filter matches the empty id.
                    _fotosCiv = FotoViewListInfo.Get(string.Format("Id = '{0}'", Guid.Empty));
                }
            }

            #endregion

            // The CIV RNC list is replaced only when a CIV was found. Otherwise it keeps the list
            // set at the start.
            if (civ != null)
            {
                #region Dados Civ
                // The given inspection id takes precedence over the CIV's own.
                if (_inspecaoId != Guid.Empty)
                {
                    _osDadosRncCivNaoConformidades = DadoRncCivViewListInfo.GetByOSItemInspecaoId(civ.SIVPP_OrdensServicoItensId, _inspecaoId, true);
                }
                else
                {

                    _osDadosRncCivNaoConformidades = DadoRncCivViewListInfo.GetByOSItemInspecaoId(civ.SIVPP_OrdensServicoItensId, civ.SIVPP_InspecaoId, true);
                }
                #endregion
            }

            // The scalar CIV RNC fields copy the first row. The full list still goes to its own
            // table.
            if ((_osDadosRncCivNaoConformidades != null) && (_osDadosRncCivNaoConformidades.Count > 0))
            {
                DadoRncCivViewChildInfo dadosRncCivViewInfo = null;

                // Only the first row's values reach these fields.
                dadosRncCivViewInfo = _osDadosRncCivNaoConformidades[0];
                _osDadosRncCivNumeroCiv = dadosRncCivViewInfo.CivNumero;
                _osDadosRncCivDataEmissao = dadosRncCivViewInfo.DataEmissao;
                _osDadosRncCivDataEmissaoString = dadosRncCivViewInfo.DataEmissaoString;
                _osDadosRncCivDescricao = dadosRncCivViewInfo.Descricao;
                _osDadosRncCivDescricaoAdicional = dadosRncCivViewInfo.DescricaoAdicional;
                _osDadosRncCivDisposicao = dadosRncCivViewInfo.Disposicao;
                _osDadosRncCivItem = dadosRncCivViewInfo.Item;
                _osDadosRncCivItemDisposicao = dadosRncCivViewInfo.ItemDisposicao;
            }

            #region Test Inspetor/RT
            // The inspector and technical lead are looked up by id from the CIV, or from the CIPP
            // when there is no CIV.
            ResponsavelInspecaoViewListInfo atualInspetor = null;
            ResponsavelInspecaoViewChildInfo inspetor = null;
            ResponsavelInspecaoViewListInfo atualRT = null;
            ResponsavelInspecaoViewChildInfo rt = null;
            // A CIV takes precedence, so an order with both uses the CIV's responsible persons.
            if (civ != null)
            {
                if (civ.SIVPP_ResponsaveisInspecaoInsId != Guid.Empty)
                {
                    atualInspetor = ResponsavelInspecaoViewListInfo.GetById(civ.SIVPP_ResponsaveisInspecaoInsId);
                    if (atualInspetor.Count > 0)
                        inspetor = atualInspetor[0];
                }
                if (civ.SIVPP_ResponsaveisInspecaoRTId != Guid.Empty)
                {
                    atualRT = ResponsavelInspecaoViewListInfo.GetById(civ.SIVPP_ResponsaveisInspecaoRTId);
                    if (atualRT.Count > 0)
                        rt = atualRT[0];
                }
            }
            else if (cipp != null)
            {
                // Used only when no CIV was found.
                if (cipp.SIVPP_ResponsaveisInspecaoInsId != Guid.Empty)
                {
                    atualInspetor = ResponsavelInspecaoViewListInfo.GetById(cipp.SIVPP_ResponsaveisInspecaoInsId);
                    if (atualInspetor.Count > 0)
                        inspetor = atualInspetor[0];
                }
                if (cipp.SIVPP_ResponsaveisInspecaoRTId != Guid.Empty)
                {
                    atualRT = ResponsavelInspecaoViewListInfo.GetById(cipp.SIVPP_ResponsaveisInspecaoRTId);
                    if (atualRT.Count > 0)
                        rt = atualRT[0];
                }
            }
            // The inspector fields stay empty when neither record names an inspector or the id is
            // not found.
            if (inspetor != null)
            {
                _osInspetorBairro = inspetor.Bairro;
                _osInspetorCarimbo = inspetor.Carimbo;
                _osInspetorCEP = inspetor.CEP;
                _osInspetorCEPFormatado = inspetor.CEPFormatado;
                _osInspetorComplemento = inspetor.Complemento;
                _osInspetorCPF = inspetor.CPF;
                _osInspetorCPFFormatado = inspetor.CPFFormatado;
                _osInspetorCrea = inspetor.Crea;
                _osInspetorDataExpedicaoCrea = inspetor.DataExpedicaoCrea;
                _osInspetorDataExpedicaoCreaString = inspetor.DataExpedicaoCreaString;
                _osInspetorEmail = inspetor.Email;
                _osInspetorFuncao = inspetor.Funcao;
                // Stores the view's text forms of the CIPP and CIV qualifications.
                _osInspetorHabilitadoCipp = inspetor.InspetorCippString;
                _osInspetorHabilitadoCiv = inspetor.InspetorCivString;
                _osInspetorLogradouro = inspetor.Logradouro;
                _osInspetorMunicipio = inspetor.Municipio;
                _osInspetorNome = inspetor.Nome;
                _osInspetorNumero = inspetor.Numero;
                _osInspetorRG = inspetor.RG;
                _osInspetorSexo = inspetor.Sexo;
                _osInspetorSituacao = inspetor.Situacao;
                _osInspetorSituacaoString = inspetor.SituacaoString;
                _osInspetorTelefone1 = inspetor.Telefone1;
                // The complete phone text is taken from the view as already built.
                _osInspetorTelefone1Completo = inspetor.TipoTelefone1Completo;
                _osInspetorTelefone1DDD = inspetor.Telefone1DDD;
                _osInspetorTelefone2 = inspetor.Telefone2;
                _osInspetorTelefone2Completo = inspetor.TipoTelefone2Completo;
                _osInspetorTelefone2DDD = inspetor.Telefone2DDD;
                _osInspetorTipoTelefone1 = inspetor.TipoTelefone1;
                _osInspetorTipoTelefone2 = inspetor.TipoTelefone2;
                _osInspetorUF = inspetor.UF;
            }
            // The technical lead fields follow the same rule as the inspector's.
            if (rt != null)
            {
                _osResponsavelTecnicoBairro = rt.Bairro;
                _osResponsavelTecnicoCarimbo = rt.Carimbo;
                _osResponsavelTecnicoCEP = rt.CEP;
                _osResponsavelTecnicoCEPFormatado = rt.CEPFormatado;
                _osResponsavelTecnicoComplemento = rt.Complemento;
                _osResponsavelTecnicoCPF = rt.CPF;
                _osResponsavelTecnicoCPFFormatado = rt.CPFFormatado;
                _osResponsavelTecnicoCrea = rt.Crea;
                _osResponsavelTecnicoDataExpedicaoCrea = rt.DataExpedicaoCrea;
                _osResponsavelTecnicoDataExpedicaoCreaString = rt.DataExpedicaoCreaString;
                _osResponsavelTecnicoEmail = rt.Email;
                _osResponsavelTecnicoFuncao = rt.Funcao;
                _osResponsavelTecnicoHabilitadoCipp = rt.InspetorCippString;
                _osResponsavelTecnicoHabilitadoCiv = rt.InspetorCivString;
                _osResponsavelTecnicoLogradouro = rt.Logradouro;
                _osResponsavelTecnicoMunicipio = rt.Municipio;
                _osResponsavelTecnicoNome = rt.Nome;
                _osResponsavelTecnicoNumero = rt.Numero;
                _osResponsavelTecnicoRG = rt.RG;
                _osResponsavelTecnicoSexo = rt.Sexo;
                _osResponsavelTecnicoSituacao = rt.Situacao;
                _osResponsavelTecnicoSituacaoString = rt.SituacaoString;
                _osResponsavelTecnicoTelefone1 = rt.Telefone1;
                _osResponsavelTecnicoTelefone1Completo = rt.TipoTelefone1Completo;
                _osResponsavelTecnicoTelefone1DDD = rt.Telefone1DDD;
                _osResponsavelTecnicoTelefone2 = rt.Telefone2;
                _osResponsavelTecnicoTelefone2Completo = rt.TipoTelefone2Completo;
                _osResponsavelTecnicoTelefone2DDD = rt.Telefone2DDD;
                _osResponsavelTecnicoTipoTelefone1 = rt.TipoTelefone1;
                _osResponsavelTecnicoTipoTelefone2 = rt.TipoTelefone2;
                _osResponsavelTecnicoUF = rt.UF;
            }
            #endregion
        }

        /// <summary>
        /// Builds one row of the CIPP non-conformity table. A non-null item copies the recorded
        /// data. A null item yields a placeholder row carrying only the document name given.
        /// </summary>
        private ItemDadosRncCipp PreencherListaItemNaoConformidade(DadoRNC.DadoRncCipp.DadoRncCippNaoConformidadeChild item, string documentoInspecao)
        {
            ItemDadosRncCipp itemDadosRmc = new ItemDadosRncCipp();
            // A recorded non-conformity is copied.
            if (item != null)
            {
                // Disposicao is copied only when there is an additional description. For example,
                // an empty DescricaoAdicional gives "NADA CONSTA" even if the item has a
                // Disposicao.
                if (!string.IsNullOrEmpty(item.DescricaoAdicional))
                {
                    itemDadosRmc.Disposicao = item.Disposicao;
                }
                else
                {
                    itemDadosRmc.Disposicao = "NADA CONSTA";
                }
                // The remaining fields are copied as they are, whatever the additional description
                // holds.
                itemDadosRmc.CampoAdicional = item.DescricaoAdicional;
                itemDadosRmc.Descricao = item.Descricao;
                itemDadosRmc.DescricaoCampoAdicional = item.DescricaoDescricaoAdicional;
                itemDadosRmc.Item = item.Item;
                itemDadosRmc.DocumentoInspecao = item.DocumentoInspecao;
            }
            else
            {
                // Placeholder row. Every text field reads "NADA CONSTA" except the document name.
                itemDadosRmc.CampoAdicional = "NADA CONSTA";
                itemDadosRmc.Item = "NADA CONSTA";
                itemDadosRmc.Disposicao = "NADA CONSTA";
                itemDadosRmc.Descricao = "NADA CONSTA";
                itemDadosRmc.DescricaoCampoAdicional = "NADA CONSTA";
                // The norm name passed in by the caller.
                itemDadosRmc.DocumentoInspecao = documentoInspecao;
            }
            return itemDadosRmc;
        }

        /// <summary>
        /// Copies the first quantidade images into the fixed photo fields, filling them in order. With quantidade of
        /// 0 or above 6, no field is set, and any photo beyond the sixth is ignored. Each case
        /// reads only indexes below quantidade, so quantidade must not exceed the list's count.
        /// </summary>
        private void RecuperarFotosCiv(int quantidade)
        {
            // Each case repeats the lower ones in full. For example, quantidade 3 sets slots 1 to
            // 3 from indexes 0 to 2 and leaves slots 4 to 6 untouched.
            switch (quantidade)
            {
                case 1:
                    _osCivFoto1 = _listaFotosCiv[0].Imagem;
                    break;
                case 2:
                    _osCivFoto1 = _listaFotosCiv[0].Imagem;
                    _osCivFoto2 = _listaFotosCiv[1].Imagem;
                    break;
                case 3:
                    _osCivFoto1 = _listaFotosCiv[0].Imagem;
                    _osCivFoto2 = _listaFotosCiv[1].Imagem;
                    _osCivFoto3 = _listaFotosCiv[2].Imagem;
                    break;
                case 4:
                    _osCivFoto1 = _listaFotosCiv[0].Imagem;
                    _osCivFoto2 = _listaFotosCiv[1].Imagem;
                    _osCivFoto3 = _listaFotosCiv[2].Imagem;
                    _osCivFoto4 = _listaFotosCiv[3].Imagem;
                    break;
                case 5:
                    _osCivFoto1 = _listaFotosCiv[0].Imagem;
                    _osCivFoto2 = _listaFotosCiv[1].Imagem;
                    _osCivFoto3 = _listaFotosCiv[2].Imagem;
                    _osCivFoto4 = _listaFotosCiv[3].Imagem;
                    _osCivFoto5 = _listaFotosCiv[4].Imagem;
                    break;
                case 6:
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
        /// Same as the CIV version. The count passed in is the list's own Count, so every index
        /// read exists. With more than six photos, the fixed fields take the first six.
        /// </summary>
        private void RecuperarFotosCipp(int quantidade)
        {
            // Capping at 6 keeps a larger count inside the switch. For example, 8 photos become 6,
            // so slots 1 to 6 take indexes 0 to 5. A count of 0 matches no case.
            switch (Math.Min(quantidade, 6))
            {
                case 1:
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    break;
                case 2:
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    _osCippFoto2 = _listaFotosCipp[1].Imagem;
                    break;
                case 3:
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    _osCippFoto2 = _listaFotosCipp[1].Imagem;
                    _osCippFoto3 = _listaFotosCipp[2].Imagem;
                    break;
                case 4:
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    _osCippFoto2 = _listaFotosCipp[1].Imagem;
                    _osCippFoto3 = _listaFotosCipp[2].Imagem;
                    _osCippFoto4 = _listaFotosCipp[3].Imagem;
                    break;
                case 5:
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    _osCippFoto2 = _listaFotosCipp[1].Imagem;
                    _osCippFoto3 = _listaFotosCipp[2].Imagem;
                    _osCippFoto4 = _listaFotosCipp[3].Imagem;
                    _osCippFoto5 = _listaFotosCipp[4].Imagem;
                    break;
                case 6:
                    _osCippFoto1 = _listaFotosCipp[0].Imagem;
                    _osCippFoto2 = _listaFotosCipp[1].Imagem;
                    _osCippFoto3 = _listaFotosCipp[2].Imagem;
                    _osCippFoto4 = _listaFotosCipp[3].Imagem;
                    _osCippFoto5 = _listaFotosCipp[4].Imagem;
                    _osCippFoto6 = _listaFotosCipp[5].Imagem;
                    break;
            }
        }

        /// <summary>
        /// Builds the report for one inspection of the order. Setting the static id before
        /// construction is what makes the CIPP, CIV and RNC lookups go by inspection.
        /// </summary>
        public static OrdemServicoRel GetOrdemServico(Guid osId, Guid inspecaoId)
        {
            // Must come before the constructor call, because the constructor reads the static id
            // during construction.
            _inspecaoId = inspecaoId;
            return new OrdemServicoRel(osId);
        }

        /// <summary>
        /// Builds the report for the whole order, choosing the CIPP and CIV by order.
        /// </summary>
        public static OrdemServicoRel GetOrdemServico(Guid osId)
        {
            // Resetting the id here keeps one left over from an earlier call from steering this
            // build.
            _inspecaoId = Guid.Empty;
            return new OrdemServicoRel(osId);
        }

        /// <summary>
        /// Returns the first contact's NomeRazaoSocial, or an empty string when the id matches no
        /// contact.
        /// </summary>
        private string RecuperarNomeContratante(Guid contratanteId)
        {
            ContatoViewListInfo contratanteLista = ContatoViewListInfo.GetById(contratanteId);
            if (contratanteLista.Count > 0)
            {
                return contratanteLista[0].NomeRazaoSocial;
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds a DataSet with eight tables: the report itself, the items, the CIPP and CIV
        /// non-conformities, the CIPP and CIV photos, and the decontamination data with its photos.
        /// </summary>
        public System.Data.DataSet GetDataSetRepresentation()
        {
            OtimizaCsla.Data.ObjectAdapter objAdpt = new OtimizaCsla.Data.ObjectAdapter();
            System.Data.DataSet ds = new System.Data.DataSet("OrdemServicoRel");
            // This object becomes the single-row table named "OrdemServicoRel".
            objAdpt.Fill(ds, "OrdemServicoRel", this);
            objAdpt.Fill(ds, "OrdemServicoItem", _osItemList);
            objAdpt.Fill(ds, "OrdemServicoNaoConformidadeCIPP", _osDadosRncCippListItens);
            objAdpt.Fill(ds, "OrdemServicoNaoConformidadeCIV", _osDadosRncCivNaoConformidades);
            objAdpt.Fill(ds, "FotosCipp", _fotosCipp);
            objAdpt.Fill(ds, "FotosCiv", _fotosCiv);
            // The decontamination photos and the decontamination object go into their own tables.
            objAdpt.Fill(ds, "FotosDescontaminacao", _descontaminacao.FotosDescontaminacao);
            objAdpt.Fill(ds, "Descontaminacao", _descontaminacao);
            return ds;
        }

        /// <summary>
        /// Writes the schema of a freshly built data set to the given file and returns that data
        /// set.
        /// </summary>
        public System.Data.DataSet SaveXmlSchema(string fileName)
        {
            System.Data.DataSet ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);
            return ds;
        }

        /// <summary>
        /// Finds the text number to show for the order's NFSe. It returns the NFSe number once the
        /// note is emitted, the RPS number while it is in any other state that is not cancelled,
        /// and otherwise the number stored on the order.
        /// </summary>
        private static string ObtemNumeroNFSe(OrdemServicoViewChildInfo os)
        {
            // Start from the number stored on the order. It survives when no NFSe loads or when
            // the NFSe is cancelled.
            string retorno = os.Fiscal_NfseNumero;
            List<Lancamento> lancamentos;
            // Finds the order's financial entries by order number, company and the SIVPP system.
            // Only the first entry's active NFSe link is then used.
            Lancamento.TryGetByOsEmpresaSistema(os.Numero, os.Principal_EmpresasId, LancamentoSistemasEnum.SIVPP, true, out lancamentos);
            Guid nfseId = Guid.Empty;

            LancamentoNfseViewListInfo listaLancNfse = null;
            if (lancamentos.Count > 0)
            {
                var result = LancamentoNfseViewListInfo.GetByLancamentoIdComNfAtiva(lancamentos[0].Id, true, out listaLancNfse);
                if (result.Sucesso)
                {
                    if (listaLancNfse != null && listaLancNfse.Count > 0)
                    {
                        nfseId = listaLancNfse[0].NfseId;
                    }
                }
            }
            // Falls back to the NFSe id stored on the order when no entry yields one.
            if (nfseId == Guid.Empty)
            {
                nfseId = os.Nfse_NfseId;
            }

            Nfse nfse;
            // The note is loaded only for a non-empty id. A failed load keeps the stored number.
            if (nfseId != Guid.Empty && Nfse.TryGet(nfseId, out nfse).Sucesso)
            {
                // An emitted note shows its NFSe number.
                if (nfse.StatusRegistro == NfseStatusRegistro.NotaFiscalEmitida)
                {
                    retorno = nfse.NfseNumero;
                }
                else if ((nfse.StatusRegistro != NfseStatusRegistro.NotaFiscalCancelada) && (nfse.StatusRegistro != NfseStatusRegistro.NotaFiscalCancelamentoSolicitado))
                {
                    // A pending note shows its RPS number as text. A cancelled note, or one whose
                    // cancellation was requested, keeps the stored number.
                    retorno = string.Format("{0}", nfse.RpsNumero.ToString());
                }
            }

            // The caller in the NFSe path parses this text as an int, so a non-numeric result
            // becomes 0 there.
            return retorno;
        }
    }
}
