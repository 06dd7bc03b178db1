/*
 * Builds the flat data object behind the CIV report for one service order and exposes it as a
 * DataSet. GetCiv runs the private constructor, which queries in a fixed sequence: the garage data
 * of the signed-in user's company, the order, its items and their services, the order's vehicle,
 * and the latest inspection of the order's CIV item. It then loads that inspection's photos, the
 * CIV record, the owner contact and the two responsible persons. Each stage that finds nothing
 * returns early, so every later field keeps its initializer value. GetDataSetRepresentation turns
 * this object into a "Laudo" table and the inspection photos into a "FotosCIV" table, and
 * ObtemNumeroNotaFiscal chooses between the order's invoice number and an Nfse number.
 */
using System;
using System.Collections.Generic;
using Csla;
using SIVPP.Library.Security;
using System.Data;
using SIVPP.Library.DocumentoInspecao;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.Listas;
using SIVPP.Library.Inspecoes;
using SIVPP.Library.Empresas.EmpresasDadosGarraria;
using PrincipalLibrary.Contatos;
using SIVPP.Library.Veiculo;
using PrincipalLibrary;
using FinanceiroLibrary.ResponsaveisInspecao;
using Otimiza;
using SIVPP.Library.ParametrosFotos;
using OtimizaCsla.Data;
using SIVPP.Library.Fotos;
using FiscalLibrary.NotaFiscal;
using FinanceiroLibrary.Lancamentos;
using FinanceiroLibrary.LancamentosNfse;
using SIVPP.Library.CIV;
using SIVPP.Library.Servico;
using SIVPP.Library.OrdemServico;
using SIVPP.Library.Parametros;
using SIVPP.Library.ProcessoFotografico;
namespace SIVPP.Library.Reports
{
    [Serializable()]
    public class Civ : IDataReport
    {
        /// <summary>
        /// Description of the first CIV inspection document, set only for an item whose own
        /// TipoServico is "CIV" and whose service row exists.
        /// </summary>
        string _osServicoCIV = string.Empty;
        public string OsServicoCIV { get { return _osServicoCIV; } }
        /// <summary>
        /// Joins that description and the service procedures, e.g. "DOC" and "P1" give "DOC - P1";
        /// when several items qualify, the last one in list order wins.
        /// </summary>
        string _osServicoCIVProcedimento = string.Empty;
        public string OsServicoCIVProcedimento { get { return _osServicoCIVProcedimento; } }
        /// <summary>
        /// Order plate, or "AGD-PLACA" when the plate is empty after mask removal and trimming; set
        /// only once an owner contact is found.
        /// </summary>
        string _servicoPlacaNotaFiscalVeiculo = string.Empty;
        public string ServicoPlacaNotaFiscalVeiculo { get { return _servicoPlacaNotaFiscalVeiculo; } }
        /// <summary>
        /// Starts as InternalDateTime.Now and keeps that value unless a CIV record and owner
        /// contact are found; the due and issue date fields below behave the same way.
        /// </summary>
        DateTime _inspecaoAberturaDataHora = InternalDateTime.Now;
        public DateTime InspecaoAberturaDataHora { get { return _inspecaoAberturaDataHora; } }
        string _inspecaoAberturaDataHoraString = string.Empty;
        public string InspecaoAberturaDataHoraString { get { return _inspecaoAberturaDataHoraString; } }
        string _inspecaoVencimentoDataHoraString = string.Empty;
        public string InspecaoVencimentoDataHoraString { get { return _inspecaoVencimentoDataHoraString; } }
        DateTime _inspecaoVencimentoDataHora = InternalDateTime.Now;
        public DateTime InspecaoVencimentoDataHora { get { return _inspecaoVencimentoDataHora; } }

        DateTime _inspecaoEmissaoDataHora = InternalDateTime.Now;
        public DateTime InspecaoEmissaoDataHora { get { return _inspecaoEmissaoDataHora; } }
        string _inspecaoEmissaoDataHoraString = string.Empty;
        public string InspecaoEmissaoDataHoraString { get { return _inspecaoEmissaoDataHoraString; } }
        /// <summary>
        /// The CRLV and Atual fields come from the vehicle of the CIV record's order, not from the
        /// order loaded by osId, and are filled only after the owner contact lookup succeeds.
        /// </summary>
        string _caracteristicaChassiCRLV = string.Empty;
        public string CaracteristicaChassiCRLV { get { return _caracteristicaChassiCRLV; } }
        string _caracteristicaEspecieCRLV = string.Empty;
        public string CaracteristicaEspecieCRLV { get { return _caracteristicaEspecieCRLV; } }
        string _caracteristicaTipoVeiculoCRLV = string.Empty;
        public string CaracteristicaTipoVeiculoCRLV { get { return _caracteristicaTipoVeiculoCRLV; } }
        string _caracteristicaEspecieTipoCRLV = string.Empty;
        public string CaracteristicaEspecieTipoCRLV { get { return _caracteristicaEspecieTipoCRLV; } }
        string _caracteristicaCarrocariaCRLV = string.Empty;
        public string CaracteristicaCarrocariaCRLV { get { return _caracteristicaCarrocariaCRLV; } }
        string _caracteristicaMarcaModeloCRLV = string.Empty;
        public string CaracteristicaMarcaModeloCRLV { get { return _caracteristicaMarcaModeloCRLV; } }
        string _caracteristicaCorCRLV = string.Empty;
        public string CaracteristicaCorCRLV { get { return _caracteristicaCorCRLV; } }
        string _caracteristicaAnoFabricacaoStringCRLV = string.Empty;
        public string CaracteristicaAnoFabricacaoStringCRLV { get { return _caracteristicaAnoFabricacaoStringCRLV; } }
        string _caracteristicaAnoModeloCRLVString = string.Empty;
        public string CaracteristicaAnoModeloCRLVString { get { return _caracteristicaAnoModeloCRLVString; } }
        string _caracteristicaCombustivelCRLV = string.Empty;
        public string CaracteristicaCombustivelCRLV { get { return _caracteristicaCombustivelCRLV; } }
        string _caracteristicaPotenciaCRLVString = string.Empty;
        public string CaracteristicaPotenciaCRLVString { get { return _caracteristicaPotenciaCRLVString; } }
        string _caracteristicaCilindradasCRLVString = string.Empty;
        public string CaracteristicaCilindradasCRLVString { get { return _caracteristicaCilindradasCRLVString; } }
        /// <summary>
        /// Weight and capacity values are written with the "N" format, which follows the current
        /// culture, e.g. a Tara of 1500 becomes "1,500.00" under en-US.
        /// </summary>
        string _caracteristicaTaraAtualString = string.Empty;
        public string CaracteristicaTaraAtualString { get { return _caracteristicaTaraAtualString; } }
        string _caracteristicaPbtAtualString = string.Empty;
        public string CaracteristicaPbtAtualString { get { return _caracteristicaPbtAtualString; } }
        /// <summary>
        /// This field and the String variant below receive the same "N" formatted Cmt text.
        /// </summary>
        string _caracteristicaCmtAtual = string.Empty;
        public string CaracteristicaCmtAtual { get { return _caracteristicaCmtAtual; } }
        string _caracteristicaCmtAtualString = string.Empty;
        public string CaracteristicaCmtAtualString { get { return _caracteristicaCmtAtualString; } }
        string _caracteristicaCapacidadePassageirosAtualString = string.Empty;
        public string CaracteristicaCapacidadePassageirosAtualString { get { return _caracteristicaCapacidadePassageirosAtualString; } }
        string _caracteristicaCapacidadeCargaAtualString = string.Empty;
        public string CaracteristicaCapacidadeCargaAtualString { get { return _caracteristicaCapacidadeCargaAtualString; } }
        /// <summary>
        /// Stamp text and garage number are copied from the first garage data row found at the
        /// start of the constructor.
        /// </summary>
        string _orgaoCarimbo = string.Empty;
        public string OrgaoCarimbo { get { return _orgaoCarimbo; } }
        string _osCivFrotaNumero = string.Empty;
        public string OsCivFrotaNumero { get { return _osCivFrotaNumero; } }
        /// <summary>
        /// NotaFiscalNumero and NotaFiscalNumeroString hold the same string returned by
        /// ObtemNumeroNotaFiscal.
        /// </summary>
        string _notaFiscalNumero = string.Empty;
        public string NotaFiscalNumero { get { return _notaFiscalNumero; } }
        string _orgaoCodigoGarraria = string.Empty;
        public string OrgaoCodigoGarraria { get { return _orgaoCodigoGarraria; } }
        string _proprietarioCpfCnpj = string.Empty;
        public string ProprietarioCpfCnpj { get { return _proprietarioCpfCnpj; } }
        /// <summary>
        /// Owner name, or the order's Arrendatario for a leasing contact, with a fleet suffix
        /// appended when the CIV record has a fleet number.
        /// </summary>
        string _proprietarioNomeRazaosocial = string.Empty;
        public string ProprietarioNomeRazaosocial { get { return _proprietarioNomeRazaosocial; } }
        string _proprietarioCep = string.Empty;
        public string ProprietarioCep { get { return _proprietarioCep; } }
        string _proprietarioMunicipio = string.Empty;
        public string ProprietarioMunicipio { get { return _proprietarioMunicipio; } }
        string _proprietarioEnderecoCompleto = string.Empty;
        public string ProprietarioEnderecoCompleto { get { return _proprietarioEnderecoCompleto; } }
        string _proprietarioUf = string.Empty;
        public string ProprietarioUf { get { return _proprietarioUf; } }
        string _proprietarioTelefoneCompleto = string.Empty;
        public string ProprietarioTelefoneCompleto { get { return _proprietarioTelefoneCompleto; } }
        /// <summary>
        /// Comma-separated type and name of every order item in list order, including items whose
        /// service lookup returns no row.
        /// </summary>
        string _osItemTipoServico = string.Empty;
        public string OsItemTipoServico { get { return _osItemTipoServico; } }
        string _osItemNomeServico = string.Empty;
        public string OsItemNomeServico { get { return _osItemNomeServico; } }
        string _notaFiscalNumeroString = string.Empty;
        public string NotaFiscalNumeroString { get { return _notaFiscalNumeroString; } }
        /// <summary>
        /// Foto1 to Foto6 take the first six manual CIV photos; Foto1 can then be replaced by the
        /// inspection photo at the standard CIV location.
        /// </summary>
        byte[] _foto1;
        public byte[] Foto1 { get { return _foto1; } }
        byte[] _foto2;
        public byte[] Foto2 { get { return _foto2; } }
        byte[] _foto3;
        public byte[] Foto3 { get { return _foto3; } }
        byte[] _foto4;
        public byte[] Foto4 { get { return _foto4; } }
        byte[] _foto5;
        public byte[] Foto5 { get { return _foto5; } }
        byte[] _foto6;
        public byte[] Foto6 { get { return _foto6; } }
        string _civInspetorCarimbo = string.Empty;
        public string CivInspetorCarimbo { get { return _civInspetorCarimbo; } }
        string _civResponsavelTecnicoCarimbo = string.Empty;
        public string CivResponsavelTecnicoCarimbo { get { return _civResponsavelTecnicoCarimbo; } }
        string _civObservacao = string.Empty;
        public string CivObservacao { get { return _civObservacao; } }

        /// <summary>
        /// Manual photo list of the CIV record; stays null when no CIV record is found.
        /// </summary>
        FotoManualList _listaFotosCiv;
        public FotoManualList ListaFotosCiv { get { return _listaFotosCiv; } }
        string _ordemServicoNumero = string.Empty;
        public string OrdemServicoNumero { get { return _ordemServicoNumero; } }
            
        /// <summary>
        /// Procedures and work instructions of CIV-type services only, joined with ", "; the Os
        /// variants below join those of every service found.
        /// </summary>
        string _civProcedimentos = string.Empty;
        public string CivProcedimentos { get { return _civProcedimentos; } }
        string _civInstrucoesTrabalho = string.Empty;
        public string CivInstrucoesTrabalho { get { return _civInstrucoesTrabalho; } }
        string _osProcedimentosServico = string.Empty;
        public string OsProcedimentosServico { get { return _osProcedimentosServico; } }
        string _osInstrucoesTrabalhoServico = string.Empty;
        public string OsInstrucoesTrabalhoServico { get { return _osInstrucoesTrabalhoServico; } }
        /// <summary>
        /// Description of the last CIV-type service met in item order.
        /// </summary>
        string _civServicoDescricao = string.Empty;
        public string CivServicoDescricao { get { return _civServicoDescricao; } }

        #region PROPRIEDADES DO modelo

        /// <summary>
        /// The fields in this region come from the first vehicle row of the order loaded by osId
        /// and are filled even when no inspection or CIV record exists.
        /// </summary>
        string _osVeiculoEspecieTipoCarrocariaVeiculo = string.Empty;
        public string OsVeiculoEspecieTipoCarrocariaVeiculo { get { return _osVeiculoEspecieTipoCarrocariaVeiculo; } }
        string _osVeiculoTipoVeiculo = string.Empty;

        public string OsVeiculoTipoVeiculo { get { return _osVeiculoTipoVeiculo; } }
        string _osVeiculoCarrocaria = string.Empty;
        public string OsVeiculoCarrocaria { get { return _osVeiculoCarrocaria; } }
        string _osVeiculoRenavam = string.Empty;
        public string OsVeiculoRenavam { get { return _osVeiculoRenavam; } }
        string _osVeiculoMarcaModeloVersao = string.Empty;
        public string OsVeiculoMarcaModeloVersao { get { return _osVeiculoMarcaModeloVersao; } }
        /// <summary>
        /// Potencia and Cilindradas start as "0" rather than empty, so an order without a vehicle
        /// still shows 0 for them.
        /// </summary>
        string _osVeiculoPotencia = "0";
        public string OsVeiculoPotencia { get { return _osVeiculoPotencia; } }
        string _osVeiculoCilindradas = "0";
        public string OsVeiculoCilindradas { get { return _osVeiculoCilindradas; } }
        string _osVeiculoCor = string.Empty;
        public string OsVeiculoCor { get { return _osVeiculoCor; } }
        string _osVeiculoCombustivel = string.Empty;
        public string OsVeiculoCombustivel { get { return _osVeiculoCombustivel; } }
        string _osVeiculoCpfCnpj = string.Empty;
        public string OsVeiculoCpfCnpj { get { return _osVeiculoCpfCnpj; } }
        string _osVeiculoPlaca = string.Empty;
        public string OsVeiculoPlaca { get { return _osVeiculoPlaca; } }
        string _osVeiculoNotaFiscalVeiculoNumero = string.Empty;
        public string OsVeiculoNotaFiscalVeiculoNumero { get { return _osVeiculoNotaFiscalVeiculoNumero; } }
        /// <summary>
        /// Chassis number with "REM" appended when the vehicle is flagged as remarked, e.g.
        /// "9ABC123" becomes "9ABC123REM".
        /// </summary>
        string _osVeiculoChassi = string.Empty;
        public string OsVeiculoChassi { get { return _osVeiculoChassi; } }
        string _osVeiculoMunicipio = string.Empty;
        public string OsVeiculoMunicipio { get { return _osVeiculoMunicipio; } }
        string _osVeiculoTipoEspecie = string.Empty;
        public string OsVeiculoTipoEspecie { get { return _osVeiculoTipoEspecie; } }

        string _osVeiculoUF = string.Empty;
        public string OsVeiculoUF { get { return _osVeiculoUF; } }
        int _osVeiculoAnoFabricacao;
        public int OsVeiculoAnoFabricacao { get { return _osVeiculoAnoFabricacao; } }
        int _osVeiculoAnoModelo;
        public int OsVeiculoAnoModelo { get { return _osVeiculoAnoModelo; } }
        /// <summary>
        /// Fabrication year, then model year, e.g. 2019 and 2020 give "2019/2020".
        /// </summary>
        string _osVeiculoAnoModeloEFabricacao = string.Empty;
        public string OsVeiculoAnoModeloEFabricacao { get { return _osVeiculoAnoModeloEFabricacao; } }
        double _osVeiculoCapacidadePassageiro;
        public double OsVeiculoCapacidadePassageiro { get { return _osVeiculoCapacidadePassageiro; } }
        double _osVeiculoCapacidadeCarga;
        public double OsVeiculoCapacidadeCarga { get { return _osVeiculoCapacidadeCarga; } }
        double _osVeiculoTara;
        public double OsVeiculoTara { get { return _osVeiculoTara; } }
        double _osVeiculoPbt;
        public double OsVeiculoPbt { get { return _osVeiculoPbt; } }
        double _osVeiculoCmt;
        public double OsVeiculoCmt { get { return _osVeiculoCmt; } }
        int _osVeiculoChassiTipoRemarcacao;
        public int OsVeiculoChassiTipoRemarcacao { get { return _osVeiculoChassiTipoRemarcacao; } }
        string _osVeiculoTipoMontagem = string.Empty;
        public string OsVeiculoTipoMontagem { get { return _osVeiculoTipoMontagem; } }
        int _osVeiculoNumeroEixos;
        public int OsVeiculoNumeroEixos { get { return _osVeiculoNumeroEixos; } }
        string _osVeiculoNumeroEixosAuxiliar = string.Empty;
        public string OsVeiculoNumeroEixosAuxiliar { get { return _osVeiculoNumeroEixosAuxiliar; } }
        string _osVeiculoCronotacografo = string.Empty;
        public string OsVeiculoCronotacografo { get { return _osVeiculoCronotacografo; } }
        /// <summary>
        /// OsVeiculoProprietario and OsVeiculoNomeIdentificacaoRapida are both set from the
        /// vehicle's NomeRazaoSocial.
        /// </summary>
        string _osVeiculoProprietario = string.Empty;
        public string OsVeiculoProprietario { get { return _osVeiculoProprietario; } }
        string _osVeiculoProprietarioReferencia = string.Empty;
        public string OsVeiculoProprietarioReferencia { get { return _osVeiculoProprietarioReferencia; } }
        string _osVeiculoNomeIdentificacaoRapida = string.Empty;
        public string OsVeiculoNomeIdentificacaoRapida { get { return _osVeiculoNomeIdentificacaoRapida; } }
        string _osVeiculoRazaoSocial = string.Empty;
        public string OsVeiculoRazaoSocial { get { return _osVeiculoRazaoSocial; } }
        /// <summary>
        /// Copied from the order number, but only when the order has a vehicle row.
        /// </summary>
        string _osVeiculoOsNumero = string.Empty;
        public string OsVeiculoOsNumero { get { return _osVeiculoOsNumero; } }

        #endregion

        /// <summary>
        /// Runs every query for the report in order. Each early return leaves all later fields at
        /// their defaults, so the order of the stages below decides which data can appear together.
        /// </summary>
        private Civ(Guid osId)
        {
            EmpresaDadoGarrariaComFinanceiroViewChildInfo empresaDadosGarrariaInfo = null;
            EmpresaDadoGarrariaComFinanceiroViewListInfo empresaDadosGarrariaList;
            // Uses the company of the current SivppPrincipal identity; only the first garage data
            // row is read, and without one the constructor stops before any other query, leaving
            // _fotoList unset.
            empresaDadosGarrariaList = EmpresaDadoGarrariaComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(SivppPrincipal.UserIdentity.PrincipalEmpresaId);

            if (empresaDadosGarrariaList.Count > 0)
            {
                empresaDadosGarrariaInfo = empresaDadosGarrariaList[0];
            }
            else
            {
                return;
            }
            
            OrdemServicoViewChildInfo os;
            SIVPP.Library.OrdemServico.OrdemServicoViewListInfo osList =
                    SIVPP.Library.OrdemServico.OrdemServicoViewListInfo.GetById(osId);
            
            // Only the first row for the id is used; with no order, the photo list is loaded with
            // a filter on a null inspection id and every other field keeps its default.
            if (osList.Count > 0)
            {
                os = osList[0];
            }
            else
            {
                _fotoList = FotoViewListInfo.Get("SIVPP_InspecaoId IS NULL");
                return;
            }
            // Items are read once and walked twice: first to find the CIV item, then to build the
            // joined text fields.
            OrdemServicoItemViewListInfo osItemList =
                OrdemServicoItemViewListInfo.GetByOrdemServicoId(os.Id);
            OrdemServicoItemViewChildInfo osItem =
                null;
            if (osItemList.Count > 0)
            {
                // Picks the first item whose type is exactly "CIV"; later CIV items are ignored.
                // If none matches, osItem stays null and the inspection lookup below is skipped.
                foreach (OrdemServicoItemViewChildInfo item in osItemList)
                {
                    if (item.TipoServico == "CIV")
                    {
                        osItem = item;
                        break;
                    }
                }
            }

            SIVPP.Library.Servico.ServicoViewListInfo servicoInfo;

            // Each item costs one service query and, when a service row exists, one inspection
            // document query.
            if (osItemList.Count > 0)
            {

                foreach (OrdemServicoItemViewChildInfo item in osItemList)
                {
                    // Only the first service row per item is read; an item without one still adds
                    // its own type and name after this block.
                    servicoInfo = SIVPP.Library.Servico.ServicoViewListInfo.GetById(item.SIVPP_ServicosId);
                    if (servicoInfo.Count > 0)
                    {
                        _osProcedimentosServico += string.Format("{0}, ", servicoInfo[0].Procedimentos);
                        _osInstrucoesTrabalhoServico += string.Format("{0}, ", servicoInfo[0].InstrucoesTrabalho);

                        // This test reads the service row's type, so a CIV service reached through
                        // an item with another TipoServico still feeds the CIV-only fields.
                        if (servicoInfo[0].TipoServico == "CIV")
                        {
                            _civProcedimentos += string.Format("{0}, ", servicoInfo[0].Procedimentos);
                            _civInstrucoesTrabalho += string.Format("{0}, ", servicoInfo[0].InstrucoesTrabalho);
                            _civServicoDescricao = servicoInfo[0].Descricao;
                        }

                        // The query does not depend on the item, so it is repeated for every item
                        // that has a service row.
                        DocumentoInspecaoListValueViewListInfo documentoInspecaoInfo = DocumentoInspecaoListValueViewListInfo.GetDocumentoInspecaoByTipoServico("CIV");

                        if (documentoInspecaoInfo.Count > 0)
                        {
                            // Unlike the test above, this one compares the item's own TipoServico
                            // with the enum name, which is "CIV".
                            if (item.TipoServico.Equals(TipoServicoGarrariaEnum.CIV.ToString()))
                            {
                                _osServicoCIV = documentoInspecaoInfo[0].Descricao;
                                _osServicoCIVProcedimento = string.Format("{0} - {1}", _osServicoCIV, servicoInfo[0].Procedimentos);
                            }
                        }

                    }

                    _osItemTipoServico += string.Format("{0}, ", item.TipoServico);
                    _osItemNomeServico += string.Format("{0}, ", item.NomeServico);
                }

                // Each accumulator ends with ", " after its last entry, and removing two
                // characters drops it, e.g. "A, B, " becomes "A, B"; a null value still adds ", ",
                // so a non-empty string always has those two characters to remove.
                if (!string.IsNullOrEmpty(_osProcedimentosServico))
                {
                    _osProcedimentosServico = _osProcedimentosServico.Remove(_osProcedimentosServico.Length - 2);
                }

                if (!string.IsNullOrEmpty(_osInstrucoesTrabalhoServico))
                {
                    _osInstrucoesTrabalhoServico = _osInstrucoesTrabalhoServico.Remove(_osInstrucoesTrabalhoServico.Length - 2);
                }

                if (!string.IsNullOrEmpty(_civProcedimentos))
                {
                    _civProcedimentos = _civProcedimentos.Remove(_civProcedimentos.Length - 2);
                }

                if (!string.IsNullOrEmpty(_civInstrucoesTrabalho))
                {
                    _civInstrucoesTrabalho = _civInstrucoesTrabalho.Remove(_civInstrucoesTrabalho.Length - 2);
                }

                if (!string.IsNullOrEmpty(_osItemTipoServico))
                {
                    _osItemTipoServico = _osItemTipoServico.Remove(_osItemTipoServico.Length - 2);
                }

                if (!string.IsNullOrEmpty(_osItemNomeServico))
                {
                    _osItemNomeServico = _osItemNomeServico.Remove(_osItemNomeServico.Length - 2);
                }
            }

            if (os != null &&
                os.Id != Guid.Empty)
            {
                // Vehicle fields are loaded from the order id and only from the first row; with no
                // vehicle they keep their defaults.
                VeiculoViewListInfo veiculoInfoList =
                    VeiculoViewListInfo.GetByOrdemServicoId(os.Id);

                VeiculoViewChildInfo veiculoInfo = null;

                if (veiculoInfoList.Count > 0)
                {
                    veiculoInfo = veiculoInfoList[0];

                    _osVeiculoAnoFabricacao = veiculoInfo.AnoFabricacao;
                    _osVeiculoAnoModelo = veiculoInfo.AnoModelo;
                    _osVeiculoAnoModeloEFabricacao = string.Format("{0}/{1}", veiculoInfo.AnoFabricacao, veiculoInfo.AnoModelo);
                    _osVeiculoCapacidadeCarga = veiculoInfo.CapacidadeCarga;
                    _osVeiculoCapacidadePassageiro = veiculoInfo.CapacidadePassageiro;
                    _osVeiculoCarrocaria = veiculoInfo.CarrocariaDescricao;
                    // A remarked chassis gets "REM" appended directly, without a separator.
                    if (!veiculoInfo.ChassiRemarcado)
                    {
                        _osVeiculoChassi = veiculoInfo.Chassi;
                    }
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
                    _osVeiculoNomeIdentificacaoRapida = veiculoInfo.NomeRazaoSocial;
                    _osVeiculoNotaFiscalVeiculoNumero = veiculoInfo.NotaFiscalVeiculoNumero;
                    _osVeiculoNumeroEixos = veiculoInfo.NumeroEixos;
                    _osVeiculoNumeroEixosAuxiliar = veiculoInfo.NumeroEixosAuxiliar;
                    _osVeiculoOsNumero = os.Numero;
                    _osVeiculoPbt = veiculoInfo.Pbt;
                    // When MaskedString.RemoveMask returns null or empty, the report shows
                    // "AGD-PLACA"; otherwise the plate is kept with its mask.
                    if (!string.IsNullOrEmpty(MaskedString.RemoveMask(veiculoInfo.Placa)))
                    {
                        _osVeiculoPlaca = veiculoInfo.Placa;
                    }
                    else 
                    {
                        _osVeiculoPlaca = "AGD-PLACA";
                    }
                    _osVeiculoPotencia = veiculoInfo.Potencia;
                    _osVeiculoProprietario = veiculoInfo.NomeRazaoSocial;
                    _osVeiculoRenavam = veiculoInfo.Renavam;
                    _osVeiculoTara = veiculoInfo.Tara;
                    _osVeiculoTipoMontagem = veiculoInfo.TipoMontagem;
                    _osVeiculoUF = veiculoInfo.UF;
                }
            }
            InspecoesViewListInfo inspecaoInfoList = null;
            // The latest valid inspection is tried first for the CIV service item; only when that
            // yields nothing is the latest inspection of any state used. Both lookups key on
            // osItem; an order with no item whose TipoServico is exactly "CIV", or with no
            // inspection, gets an empty photo list.
            if (osItem != null)
            {
                InspecoesViewListInfo.TryObterUltimaInspecaoValida(osItem.Id, osItem.TipoServico, out inspecaoInfoList);
                if (inspecaoInfoList.Count == 0)
                {
                    InspecoesViewListInfo.TryObterUltimaInspecao(osItem.Id, out inspecaoInfoList);
                }
            }
            if (inspecaoInfoList == null || inspecaoInfoList.Count == 0)
            {
                _fotoList = FotoViewListInfo.Get("SIVPP_InspecaoId IS NULL");
                return;
            }
            
            // Photos of the first inspection row only, newest AlteracaoExibicaoRelatorioDataHora
            // first, which lets the standard-location search below pick the most recently changed
            // match.
            _fotoList = FotoViewListInfo.Get(string.Format("SIVPP_InspecaoId = '{0}'", inspecaoInfoList[0].Id),
                                             "AlteracaoExibicaoRelatorioDataHora desc");

            CIVViewListInfo civList;
            CIVViewChildInfo civInfo = null;
            // Only the first CIV record of the inspection is used; without one, the constructor
            // ends with the photo list loaded and every CIV, CRLV and owner field at its default.
            civList = CIVViewListInfo.GetByInspecaoId(inspecaoInfoList[0].Id);
           
            if(civList.Count > 0)
            {
                civInfo = civList[0];
                // Manual photos are keyed by the CIV record id and are separate from the
                // inspection photos in _fotoList.
                _listaFotosCiv = FotoManualList.Get(civInfo.Id, true);
                if (_listaFotosCiv.Count > 0)
                {
                    // Only the first six manual photos reach the report.
                    RecuperarFotos(_listaFotosCiv.Count);
                }
                // The first inspection photo whose location code equals the FotoPadraoCIV
                // parameter overwrites Foto1, replacing any manual photo placed there.
                foreach (FotoViewChildInfo fotoViewInfo in _fotoList)
                {
                    if (fotoViewInfo.LocalizacaoCodigo == ParametrosFoto.Instance.FotoPadraoCIV)
                    {
                        _foto1 = fotoViewInfo.Imagem;
                        break;
                    }
                }

                // Index 0 is read without a count check: FK_SIVPP_CIV_SIVPP_Veiculos gives every
                // CIV record's order a vehicle row.
                VeiculoViewChildInfo veiInfo = VeiculoViewListInfo.GetByOrdemServicoId(civInfo.SIVPP_OrdensServicoId)[0];

                // Owner contact comes from the CIV record, not from the order's vehicle, and only
                // its first row is used.
                ContatoViewListInfo contatoList = ContatoViewListInfo.GetById(civInfo.Principal_ContatosProprietarioId);
                PrincipalLibrary.Contatos.Contato contatoProp = null;

                if(contatoList.Count > 0)
                {
                    contatoProp = contatoList[0];
                }

                // Without an owner contact the constructor returns here, so the photos stay filled
                // while dates, CRLV data, owner data, stamps and the invoice number keep their
                // defaults.
                if(contatoProp == null)
                {
                    return;
                }

                // Inspector and technical responsible are loaded by the two ids on the CIV record;
                // only their Carimbo values are used, at the end of the constructor.
                ResponsavelInspecao responsavelInsp = ResponsavelInspecao.Get(civInfo.SIVPP_ResponsaveisInspecaoInsId);
                ResponsavelInspecao responsavelTec  = ResponsavelInspecao.Get(civInfo.SIVPP_ResponsaveisInspecaoRTId);

                // The plate test trims the text left after mask removal, so an order plate made
                // only of mask characters and spaces also prints "AGD-PLACA".
                _servicoPlacaNotaFiscalVeiculo =
                    MaskedString.RemoveMask(os.Placa).Trim() == string.Empty ? "AGD-PLACA" : os.Placa;
                    _inspecaoAberturaDataHora = civInfo.DataInspecao;
                    _inspecaoAberturaDataHoraString = civInfo.DataInspecao.ToShortDateString();
                    _inspecaoVencimentoDataHoraString = civInfo.DataVencimentoString;
                    _inspecaoVencimentoDataHora = civInfo.DataVencimento;

                    _inspecaoEmissaoDataHora = civInfo.DataEmissao;
                    _inspecaoEmissaoDataHoraString = civInfo.DataEmissaoString;
                    // "ND" replaces only an exactly empty fleet number; a null one passes through
                    // as null and also skips the owner name suffix further down.
                    _osCivFrotaNumero = civInfo.FrotaNumero == string.Empty ? "ND" : civInfo.FrotaNumero;
                    
                    if(!veiInfo.ChassiRemarcado)
                    {
                        _caracteristicaChassiCRLV = veiInfo.Chassi;
                    }
                    else 
                    {
                        _caracteristicaChassiCRLV = string.Format("{0}{1}", veiInfo.Chassi, "REM");   
                    }

                    _civObservacao = civInfo.Observacao;
                    _caracteristicaEspecieTipoCRLV = veiInfo.EspecieTipoVeiculo;
                    _caracteristicaCarrocariaCRLV = veiInfo.CarrocariaDescricao;
                    _caracteristicaMarcaModeloCRLV = veiInfo.MarcaModeloVersao;
                    _caracteristicaCorCRLV = veiInfo.CorDescricao;
                    _caracteristicaAnoFabricacaoStringCRLV = veiInfo.AnoFabricacao.ToString();
                    _caracteristicaAnoModeloCRLVString = veiInfo.AnoModelo.ToString();
                    
                    // Only these two exact spellings count as a semi-trailer and get fuel "NA";
                    // any other casing, such as "Semi-reboque", keeps the fuel description.
                    if(veiInfo.EspecieTipoVeiculo.Equals("Semi-Reboque") || veiInfo.EspecieTipoVeiculo.Equals("SEMI-REBOQUE"))
                    {
                         _caracteristicaCombustivelCRLV = "NA";
                    }
                    else 
                    {
                        _caracteristicaCombustivelCRLV = veiInfo.CombustivelDescricao;
                    }
                    
                    _caracteristicaPotenciaCRLVString = veiInfo.Potencia.ToString();
                    _caracteristicaCilindradasCRLVString = veiInfo.Cilindradas.ToString();
                    _caracteristicaTaraAtualString = veiInfo.Tara.ToString("N");
                    _caracteristicaPbtAtualString = veiInfo.Pbt.ToString("N");
                    _caracteristicaCmtAtual = veiInfo.Cmt.ToString("N");
                    _caracteristicaCmtAtualString = veiInfo.Cmt.ToString("N");
                    _caracteristicaCapacidadePassageirosAtualString = veiInfo.CapacidadePassageiro.ToString("N");
                    _caracteristicaCapacidadeCargaAtualString = veiInfo.CapacidadeCarga.ToString("N");
                    // The garage data row is non-null at this point because the constructor
                    // returns at its start when none is found.
                    _orgaoCarimbo = empresaDadosGarrariaInfo.CarimboCIV;
                    _orgaoCodigoGarraria = empresaDadosGarrariaInfo.NumeroOiva;

                    // The number is resolved once and stored in both invoice fields.
                    string numero = ObtemNumeroNotaFiscal(os);
                    _notaFiscalNumeroString = numero;
                    _notaFiscalNumero = numero;
                    _ordemServicoNumero = os.Numero;
                    _proprietarioCpfCnpj = contatoProp.CpfCnpj;
                    // For a leasing contact the name printed is the order's Arrendatario, while
                    // CPF/CNPJ, address and phone still come from the contact.
                    _proprietarioNomeRazaosocial = contatoProp.Leasing ? os.Arrendatario : contatoProp.NomeRazaoSocial;

                    if (!string.IsNullOrEmpty(civInfo.FrotaNumero))
                    {
                        // Ten spaces separate the name from the fleet number, e.g. "NOME" with
                        // fleet "12" becomes "NOME          FROTA: 12".
                        _proprietarioNomeRazaosocial += string.Format("          FROTA: {0}", civInfo.FrotaNumero);
                    }
                    _proprietarioCep = contatoProp.Cep;
                    _proprietarioMunicipio = contatoProp.Municipio;
                    // Numero and Complemento are joined with a space, so an empty complement
                    // leaves two spaces before the dash, e.g. "Rua A, 10  - Centro".
                    _proprietarioEnderecoCompleto = string.Format("{0}, {1} - {2}", contatoProp.Logradouro, contatoProp.Numero + " " + contatoProp.Complemento, contatoProp.Bairro);
                    _proprietarioUf = contatoProp.UF;
                    // Only the first phone is used, e.g. DDD "11" and number "12345678" give "(11)
                    // - 12345678".
                    _proprietarioTelefoneCompleto = string.Format("({0}) - {1}", contatoProp.Telefone1DDD, contatoProp.Telefone1);
                    
                    _civInspetorCarimbo = responsavelInsp.Carimbo;
                    _civResponsavelTecnicoCarimbo = responsavelTec.Carimbo;

            }
        }

        /// <summary>
        /// Copies the first quantidade manual photos into Foto1..Foto6 in list order. quantidade must not exceed the
        /// list's count; a quantidade above 6 fills the six slots from the first six, and slots past quantidade stay null.
        /// </summary>
        private void RecuperarFotos(int quantidade)
        {
            // Math.Min caps the count at six, and each case fills slots from the start of the
            // list; zero or a negative count matches no case and leaves every slot unchanged.
            switch (Math.Min(quantidade, 6))
            {
                case 1: _foto1 = _listaFotosCiv[0].Imagem;
                    break;
                case 2: _foto1 = _listaFotosCiv[0].Imagem;
                        _foto2 = _listaFotosCiv[1].Imagem;            
                    break;
                case 3: _foto1 = _listaFotosCiv[0].Imagem;
                        _foto2 = _listaFotosCiv[1].Imagem;
                        _foto3 = _listaFotosCiv[2].Imagem;         
                    break;
                case 4: _foto1 = _listaFotosCiv[0].Imagem;
                        _foto2 = _listaFotosCiv[1].Imagem;
                        _foto3 = _listaFotosCiv[2].Imagem;
                        _foto4 = _listaFotosCiv[3].Imagem;     
                    break;
                case 5: _foto1 = _listaFotosCiv[0].Imagem;
                        _foto2 = _listaFotosCiv[1].Imagem;
                        _foto3 = _listaFotosCiv[2].Imagem;
                        _foto4 = _listaFotosCiv[3].Imagem;
                        _foto5 = _listaFotosCiv[4].Imagem;  
                    break;
                case 6: _foto1 = _listaFotosCiv[0].Imagem;
                        _foto2 = _listaFotosCiv[1].Imagem;
                        _foto3 = _listaFotosCiv[2].Imagem;
                        _foto4 = _listaFotosCiv[3].Imagem;
                        _foto5 = _listaFotosCiv[4].Imagem;
                        _foto6 = _listaFotosCiv[5].Imagem;       
                    break;            
            }
        }

        /// <summary>
        /// The constructor is private, so this is the only way to get an instance; every call runs
        /// the full query sequence again.
        /// </summary>
        public static Civ GetCiv(Guid osId)
        {
            return new Civ(osId);
        }

        /// <summary>
        /// The DataSet is rebuilt on every call from the values captured when the object was
        /// created.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            ObjectAdapter adapter = new ObjectAdapter();
            DataSet data = new DataSet("LaudoPersonalizadoDataSet");
            // The "Laudo" table is filled from this object, and "FotosCIV" from the inspection
            // photo list loaded in the constructor.
            adapter.Fill(data, "Laudo", this);
            adapter.Fill(data, "FotosCIV", _fotoList);
            return data;
        } 

        /// <summary>
        /// Writes only the schema of a freshly built DataSet to fileName and returns that DataSet
        /// so the caller can reuse its data.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            DataSet data = GetDataSetRepresentation();
            data.WriteXmlSchema(fileName);
            return data;
        }

        /// <summary>
        /// Inspection photos shared with GetDataSetRepresentation; the constructor's early return
        /// for missing garage data comes before any assignment, so in that case it stays null.
        /// </summary>
        FotoViewListInfo _fotoList;

        /// <summary>
        /// Obtém o número da nota fiscal
        /// </summary>
        /// <param name="os">informações da OS</param>
        /// <returns>número o nota fiscal</returns>
        static string ObtemNumeroNotaFiscal(
            OrdemServicoViewChildInfo os)
        {
            // The order's own invoice number as text is the default, used whenever no Nfse number
            // is chosen below.
            string retorno = os.NotaFiscal.ToString();

            // With the EmitirNfse parameter off, no invoice lookup runs.
            if (!Parametro.Parametros.EmitirNfse)
            {
                return retorno;
            }

            List<Lancamento> lancamentos;
            // Looks up financial entries by order number, company and the SIVPP system; only the
            // first entry is used below.
            Lancamento.TryGetByOsEmpresaSistema(
                os.Numero, os.Principal_EmpresasId, 
                LancamentoSistemasEnum.SIVPP, true, 
                out lancamentos);

            Guid nfseId = Guid.Empty;
            LancamentoNfseViewListInfo lancamentosNfse;
            if (lancamentos.Count > 0)
            {
                // Takes the first Nfse linked to that entry when the call reports Sucesso and
                // returns a non-empty list.
                if (LancamentoNfseViewListInfo.GetByLancamentoIdComNfAtiva(
                    lancamentos[0].Id, true, out lancamentosNfse).Sucesso)
                {
                    if ((lancamentosNfse != null) &&
                         (lancamentosNfse.Count > 0))
                    {
                        nfseId = lancamentosNfse[0].NfseId;
                    }
                }
            }
            
            // Faz essa conferencia pelo fato de em outra tela registrar
            // os ids do nfse no campo que estava antigamente destinado
            // ao numero da nota fiscal
            if (nfseId == Guid.Empty)
            {
                nfseId = os.Nfse_NfseId;
            }
            
            Nfse nfse;
            // The Nfse is used only when an id was found and loading it reports Sucesso.
            if ((nfseId != Guid.Empty) &&
                (Nfse.TryGet(nfseId, out nfse).Sucesso))
            {
                if (nfse.StatusRegistro == NfseStatusRegistro.Nota)
                {
                    // An Nfse in the Nota state prints its own NfseNumero.
                    retorno = nfse.NfseNumero;
                }
                else if ((nfse.StatusRegistro != NfseStatusRegistro.Cancelado) &&
                         (nfse.StatusRegistro != NfseStatusRegistro.Email))
                {
                    // Any other state except Cancelado and Email prints the RPS number, e.g.
                    // RpsNumero 123 gives "123(RPS)".
                    retorno = string.Format("{0}(RPS)", nfse.RpsNumero.ToString());
                }
            }

            // For Cancelado or Email states, or when no Nfse loads, the order's invoice number
            // text is returned unchanged.
            return retorno;
        }
    }
}
