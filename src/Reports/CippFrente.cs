/*
 * Builds the data behind the front page of a CIPP certificate for one service order. The private
 * constructor reads the logged-in company's GARRARIA record, the order, its first order item whose
 * service type is "CIPP", the vehicle, that item's latest inspection, the CIPP record, the
 * equipment, the owner contact and the two inspection responsibles. It formats them into read-only
 * string, number and photo properties. Each lookup keeps only the first row, and several missing
 * pieces end the constructor early, so later properties keep their defaults. The finished values
 * are then copied into a Portaria 397 object, and GetDataSetRepresentation turns this object, that
 * object and the GARRARIA photo list into three report tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;
using OtimizaCsla.Data;
using OtimizaCsla;
using SIVPP.Library.ProcessoFotografico;
using FinanceiroLibrary.ResponsaveisInspecao;
using SIVPP.Library.CIPP;
using SIVPP.Library.DocumentoInspecao;
using SIVPP.Library.Empresas.EmpresasDadosGarraria;
using SIVPP.Library.Equipamento;
using SIVPP.Library.Fotos;
using SIVPP.Library.OrdemServico;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.Listas;
using SIVPP.Library.Parametros;
using PrincipalLibrary.Contatos;
using SIVPP.Library.Servico;
using SIVPP.Library.Security;
using SIVPP.Library.Veiculo;
using Otimiza;
using SIVPP.Library.Inspecoes;

namespace SIVPP.Library.Reports
{
    /// <summary>
    /// Report data object whose state is set only by its constructor. Every property is read-only.
    /// String fields start as String.Empty, except OsVeiculoPotencia and OsVeiculoCilindradas,
    /// which start as "0". A constructor that returns early therefore leaves blank or zero values
    /// for the report to show, rather than nulls, except for the photo byte arrays.
    /// </summary>
    [Serializable()]
    public class CippFrente : IDataReport
    {
        /// <summary>
        /// Newline-separated descriptions of the inspection documents matched by norm name, taken
        /// only from services on CIPP-type order items. The first match is stored bare and each
        /// later one is added after Environment.NewLine.
        /// </summary>
        private String _osServicoCIPP = String.Empty;
        public String OsServicoCIPP
        { get { return _osServicoCIPP; } }

        /// <summary>
        /// Grows by one entry per matched document: a newline, the document description, " - ",
        /// then that service's procedures. The value therefore starts with a line break when it is
        /// not empty.
        /// </summary>
        private String _osServicoCIPPProcedimento = String.Empty;
        public String OsServicoCIPPProcedimento
        { get { return _osServicoCIPPProcedimento; } }

        /// <summary>
        /// Overwritten on every matched document, so it ends up holding the procedures of the last
        /// CIPP service whose norms matched.
        /// </summary>
        private String _osCIPPProcedimentos = String.Empty;
        public String OsCIPPProcedimentos
        { get { return _osCIPPProcedimentos; } }

        private String _osCIPPInstrucoesTrabalho = String.Empty;
        public String OsCIPPInstrucoesTrabalho
        { get { return _osCIPPInstrucoesTrabalho; } }

        /// <summary>
        /// Set from cipp.DataVencimento.ToString() with no format, so its text follows the current
        /// culture's default date and time pattern.
        /// </summary>
        private String _campo01DataVencimento = String.Empty;
        public String Campo01DataVencimento { get { return _campo01DataVencimento; } }

        private String _campo03RazaoSocial = String.Empty;
        public String Campo03RazaoSocial { get { return _campo03RazaoSocial; } }

        /// <summary>
        /// Campo04, Campo05 and Campo09 are set only to "NA", and only once a CIPP record and
        /// equipment are found. Before that point they stay empty.
        /// </summary>
        private String _campo04EspecieTipo = String.Empty;
        public String Campo04EspecieTipo { get { return _campo04EspecieTipo; } }

        private String _campo05MarcaModeloVersao = String.Empty;
        public String Campo05MarcaModeloVersao { get { return _campo05MarcaModeloVersao; } }

        private String _campo06Renavam = String.Empty;
        public String Campo06Renavam { get { return _campo06Renavam; } }

        private String _campo07Chassi = String.Empty;
        public String Campo07Chassi { get { return _campo07Chassi; } }

        private String _campo08Placa = String.Empty;
        public String Campo08Placa { get { return _campo08Placa; } }

        private String _campo09AnoFabricacaoModelo = String.Empty;
        public String Campo09AnoFabricacaoModelo { get { return _campo09AnoFabricacaoModelo; } }

        /// <summary>
        /// Campo10 to Campo14 receive the fixed text "NA" once the owner contact is found. They are
        /// never filled from data.
        /// </summary>
        private String _campo10DocumentosInspecao = String.Empty;
        public String Campo10DocumentosInspecao { get { return _campo10DocumentosInspecao; } }

        private String _campo11DataInspecao = String.Empty;
        public String Campo11DataInspecao { get { return _campo11DataInspecao; } }

        private String _campo12DataProximaInspecao = String.Empty;
        public String Campo12DataProximaInspecao { get { return _campo12DataProximaInspecao; } }

        private String _campo13NumeroRelatorioInspecao = String.Empty;
        public String Campo13NumeroRelatorioInspecao { get { return _campo13NumeroRelatorioInspecao; } }

        private String _campo14NumeroRNC = String.Empty;
        public String Campo14NumeroRNC { get { return _campo14NumeroRNC; } }

        private String _campo15FabricanteEquipamento = String.Empty;
        public String Campo15FabricanteEquipamento { get { return _campo15FabricanteEquipamento; } }

        private String _campo16DataConstrucao = String.Empty;
        public String Campo16DataConstrucao { get { return _campo16DataConstrucao; } }

        private String _campo17NumeroEquipamento = String.Empty;
        public String Campo17NumeroEquipamento { get { return _campo17NumeroEquipamento; } }

        private String _campo18DataInspecao = String.Empty;
        public String Campo18DataInspecao { get { return _campo18DataInspecao; } }

        private String _campo19DataProximaInspecao = String.Empty;
        public String Campo19DataProximaInspecao { get { return _campo19DataProximaInspecao; } }

        private String _campo20NumeroRelatorioInspecao = String.Empty;
        public String Campo20NumeroRelatorioInspecao { get { return _campo20NumeroRelatorioInspecao; } }

        private String _campo21NumeroRNC = String.Empty;
        public String Campo21NumeroRNC { get { return _campo21NumeroRNC; } }

        private String _campo22AplicadorRevestimento = String.Empty;
        public String Campo22AplicadorRevestimento { get { return _campo22AplicadorRevestimento; } }

        private String _campo23DocumentosInspecao = String.Empty;
        public String Campo23DocumentosInspecao { get { return _campo23DocumentosInspecao; } }

        /// <summary>
        /// Filled from cipp.Grupos only when cipp.Normas is not empty. It is padded afterwards in
        /// either case, so an empty value becomes 82 slashes.
        /// </summary>
        private String _campo24GruposProdutos = String.Empty;
        public String Campo24GruposProdutos { get { return _campo24GruposProdutos; } }

        private String _campo25NumeroLacre = String.Empty;
        public String Campo25NumeroLacre { get { return _campo25NumeroLacre; } }

        private String _campo26TipoEquipamento = String.Empty;
        public String Campo26TipoEquipamento { get { return _campo26TipoEquipamento; } }

        private String _campo27LocalInspecao = String.Empty;
        public String Campo27LocalInspecao { get { return _campo27LocalInspecao; } }

        private String _campo28NumeroCippAnterior = String.Empty;
        public String Campo28NumeroCippAnterior { get { return _campo28NumeroCippAnterior; } }

        private String _campo29ResponsavelTecnico = String.Empty;
        public String Campo29ResponsavelTecnico { get { return _campo29ResponsavelTecnico; } }

        private String _campo30Inspetor = String.Empty;
        public String Campo30Inspetor { get { return _campo30Inspetor; } }

        /// <summary>
        /// The CIPP observation text, with a quoted Niev code line appended when the equipment has
        /// one.
        /// </summary>
        private String _campo31Observacoes = String.Empty;
        public String Campo31Observacoes { get { return _campo31Observacoes; } }

        /// <summary>
        /// Assembled only from appended lines, each preceded by Environment.NewLine, so a filled
        /// value starts with a line break. The "N.A." legend line is added whenever this part of
        /// the constructor runs.
        /// </summary>
        private String _campo31DescricaoObservacoes = String.Empty;
        public String Campo31DescricaoObservacoes { get { return _campo31DescricaoObservacoes; } }

        private String _campo32OrgaoCarimbo = String.Empty;
        public String Campo32OrgaoCarimbo { get { return _campo32OrgaoCarimbo; } }

        private String _campo33NumeroCipp = String.Empty;
        public String Campo33NumeroCipp { get { return _campo33NumeroCipp; } }

        /// <summary>
        /// The OsCipp fields from here down copy values straight from the CIPP record, with Poses
        /// converted with ToString().
        /// </summary>
        private String _osCippFrotaNumero = String.Empty;
        public String OsCippFrotaNumero { get { return _osCippFrotaNumero; } }

        private String _osCippNumeroFilme = String.Empty;
        public String OsCippNumeroFilme { get { return _osCippNumeroFilme; } }

        private String _osCippPoses = String.Empty;
        public String OsCippPoses { get { return _osCippPoses; } }

        private String _osCippCertificadoDescontaminacaoNumero = String.Empty;
        public String OsCippCertificadoDescontaminacaoNumero { get { return _osCippCertificadoDescontaminacaoNumero; } }

        private String _osCippCertificadoDescontaminacaoDataEmissao = String.Empty;
        public String OsCippCertificadoDescontaminacaoDataEmissao { get { return _osCippCertificadoDescontaminacaoDataEmissao; } }

        private String _osCippDescontaminador = String.Empty;
        public String OsCippDescontaminador { get { return _osCippDescontaminador; } }

        /// <summary>
        /// Comma-joined procedures of the services of every order item, CIPP or not. The trailing
        /// ", " is removed at the end of the constructor.
        /// </summary>
        private String _osProcedimentosServico = String.Empty;
        public String OsProcedimentosServico
        { get { return _osProcedimentosServico; } }

        private String _osInstrucoesTrabalhoServico = String.Empty;
        public String OsInstrucoesTrabalhoServico
        { get { return _osInstrucoesTrabalhoServico; } }

        /// <summary>
        /// Like OsInstrucoesTrabalhoServico, but built only from CIPP-type order items.
        /// </summary>
        private String _cippInstrucoesTrabalho = String.Empty;
        public String CippInstrucoesTrabalho
        { get { return _cippInstrucoesTrabalho; } }

        private String _cippProcedimentos = String.Empty;
        public String CippProcedimentos
        { get { return _cippProcedimentos; } }

        private String _ordemServicoNumero = String.Empty;
        public String OrdemServicoNumero
        { get { return _ordemServicoNumero; } }

        /// <summary>
        /// Description of the service of the last CIPP-type order item whose service loads.
        /// </summary>
        private String _cippServicoDescricao = String.Empty;
        public String CippServicoDescricao
        { get { return _cippServicoDescricao; } }

        /// <summary>
        /// Foto1 to Foto6 are filled in order by RecuperarFotos from the CIPP's manual photos.
        /// Slots beyond the photo count stay null.
        /// </summary>
        private byte[] _foto1;
        public byte[] Foto1 { get { return _foto1; } }

        private byte[] _foto2;
        public byte[] Foto2 { get { return _foto2; } }

        private byte[] _foto3;
        public byte[] Foto3 { get { return _foto3; } }

        private byte[] _foto4;
        public byte[] Foto4 { get { return _foto4; } }

        private byte[] _foto5;
        public byte[] Foto5 { get { return _foto5; } }

        private byte[] _foto6;
        public byte[] Foto6 { get { return _foto6; } }

        /// <summary>
        /// Manual photo list of the CIPP record. RecuperarFotos indexes into it, and the public
        /// property carries [XmlIgnore], which keeps it out of XML serialization.
        /// </summary>
        [XmlIgnore]
        private FotoManualList _listaFotosManualCipp;
        [XmlIgnore]
        public FotoManualList ListaFotosCipp { get { return _listaFotosManualCipp; } }

        /// <summary>
        /// GARRARIA photos for the inspection. No property exposes this field, so it reaches the
        /// report only as the "FotosCipp" table.
        /// </summary>
        private FotoViewListInfo _fotosGarrariaList;

        /// <summary>
        /// Copied from the CIPP order item. When it is true, NumeroCIPPAntigo may also be filled.
        /// </summary>
        private bool _emitiuSegundaVia;
        public bool EmitiuSegundaVia { get { return _emitiuSegundaVia; } }

        /// <summary>
        /// Set only when a second copy was issued and a second-copy record exists for the order
        /// item. It comes from the first such record.
        /// </summary>
        private String _numeroCIPPAntigo = String.Empty;
        public String NumeroCIPPAntigo { get { return _numeroCIPPAntigo; } }

        /// <summary>
        /// Comma-joined TipoServico of every order item, including items whose service failed to
        /// load.
        /// </summary>
        private String _osItemTipoServico = String.Empty;
        public String OsItemTipoServico
        { get { return _osItemTipoServico; } }

        private String _osItemNomeServico = String.Empty;
        public String OsItemNomeServico
        { get { return _osItemNomeServico; } }

        private String _osVeiculoEspecieTipoCarrocariaVeiculo = String.Empty;
        public String OsVeiculoEspecieTipoCarrocariaVeiculo
        { get { return _osVeiculoEspecieTipoCarrocariaVeiculo; } }

        private String _osVeiculoTipoVeiculo = String.Empty;
        public String OsVeiculoTipoVeiculo
        { get { return _osVeiculoTipoVeiculo; } }

        private String _osVeiculoCarrocaria = String.Empty;
        public String OsVeiculoCarrocaria
        { get { return _osVeiculoCarrocaria; } }

        private String _osVeiculoRenavam = String.Empty;
        public String OsVeiculoRenavam
        { get { return _osVeiculoRenavam; } }

        private String _osVeiculoMarcaModeloVersao = String.Empty;
        public String OsVeiculoMarcaModeloVersao
        { get { return _osVeiculoMarcaModeloVersao; } }

        /// <summary>
        /// Defaults to "0" rather than empty, so a report shows 0 when no vehicle is linked to the
        /// order. The same applies to cilindradas below.
        /// </summary>
        private String _osVeiculoPotencia = "0";
        public String OsVeiculoPotencia
        { get { return _osVeiculoPotencia; } }

        private String _osVeiculoCilindradas = "0";
        public String OsVeiculoCilindradas
        { get { return _osVeiculoCilindradas; } }

        private String _osVeiculoCor = String.Empty;
        public String OsVeiculoCor
        { get { return _osVeiculoCor; } }

        private String _osVeiculoCombustivel = String.Empty;
        public String OsVeiculoCombustivel
        { get { return _osVeiculoCombustivel; } }

        private String _osVeiculoCpfCnpj = String.Empty;
        public String OsVeiculoCpfCnpj
        { get { return _osVeiculoCpfCnpj; } }

        private String _osVeiculoPlaca = String.Empty;
        public String OsVeiculoPlaca
        { get { return _osVeiculoPlaca; } }

        private String _osVeiculoNotaFiscalVeiculoNumero = String.Empty;
        public String OsVeiculoNotaFiscalVeiculoNumero
        { get { return _osVeiculoNotaFiscalVeiculoNumero; } }

        private String _osVeiculoChassi = String.Empty;
        public String OsVeiculoChassi
        { get { return _osVeiculoChassi; } }

        private String _osVeiculoMunicipio = String.Empty;
        public String OsVeiculoMunicipio
        { get { return _osVeiculoMunicipio; } }

        private String _osVeiculoTipoEspecie = String.Empty;
        public String OsVeiculoTipoEspecie
        { get { return _osVeiculoTipoEspecie; } }

        private String _osVeiculoUF = String.Empty;
        public String OsVeiculoUF
        { get { return _osVeiculoUF; } }

        private int _osVeiculoAnoFabricacao = 0;
        public int OsVeiculoAnoFabricacao
        { get { return _osVeiculoAnoFabricacao; } }

        private int _osVeiculoAnoModelo = 0;
        public int OsVeiculoAnoModelo
        { get { return _osVeiculoAnoModelo; } }

        /// <summary>
        /// Built as AnoFabricacao/AnoModelo. For example, a vehicle made in 2015 as a 2016 model
        /// gives "2015/2016".
        /// </summary>
        private String _osVeiculoAnoModeloEFabricacao = String.Empty;
        public String OsVeiculoAnoModeloEFabricacao
        { get { return _osVeiculoAnoModeloEFabricacao; } }

        /// <summary>
        /// The numeric vehicle values below keep 0 when no vehicle row is found.
        /// </summary>
        private double _osVeiculoCapacidadePassageiro = 0;
        public double OsVeiculoCapacidadePassageiro
        { get { return _osVeiculoCapacidadePassageiro; } }

        private double _osVeiculoCapacidadeCarga = 0;
        public double OsVeiculoCapacidadeCarga
        { get { return _osVeiculoCapacidadeCarga; } }

        private double _osVeiculoTara = 0;
        public double OsVeiculoTara
        { get { return _osVeiculoTara; } }

        private double _osVeiculoPbt = 0;
        public double OsVeiculoPbt
        { get { return _osVeiculoPbt; } }

        private double _osVeiculoCmt = 0;
        public double OsVeiculoCmt
        { get { return _osVeiculoCmt; } }

        private int _osVeiculoChassiTipoRemarcacao = 0;
        public int OsVeiculoChassiTipoRemarcacao
        { get { return _osVeiculoChassiTipoRemarcacao; } }

        private String _osVeiculoTipoMontagem = String.Empty;
        public String OsVeiculoTipoMontagem
        { get { return _osVeiculoTipoMontagem; } }

        private int _osVeiculoNumeroEixos = 0;
        public int OsVeiculoNumeroEixos
        { get { return _osVeiculoNumeroEixos; } }

        private String _osVeiculoNumeroEixosAuxiliar = String.Empty;
        public String OsVeiculoNumeroEixosAuxiliar
        { get { return _osVeiculoNumeroEixosAuxiliar; } }

        private String _osVeiculoCronotacografo = String.Empty;
        public String OsVeiculoCronotacografo
        { get { return _osVeiculoCronotacografo; } }

        private String _osVeiculoProprietario = String.Empty;
        public String OsVeiculoProprietario
        { get { return _osVeiculoProprietario; } }

        private String _osVeiculoProprietarioReferencia = String.Empty;
        public String OsVeiculoProprietarioReferencia
        { get { return _osVeiculoProprietarioReferencia; } }

        /// <summary>
        /// Filled from the vehicle's NomeRazaoSocial, the same source as OsVeiculoProprietario.
        /// </summary>
        private String _osVeiculoNomeIdentificacaoRapida = String.Empty;
        public String OsVeiculoNomeIdentificacaoRapida
        { get { return _osVeiculoNomeIdentificacaoRapida; } }

        private String _osVeiculoRazaoSocial = String.Empty;
        public String OsVeiculoRazaoSocial
        { get { return _osVeiculoRazaoSocial; } }
        
        /// <summary>
        /// The order number, set only when a vehicle is found for the order. OrdemServicoNumero
        /// holds the same number but is set only when the full CIPP path completes.
        /// </summary>
        private String _osVeiculoOsNumero = String.Empty;
        public String OsVeiculoOsNumero
        { get { return _osVeiculoOsNumero; } }

        /// <summary>
        /// Portaria 397 view of the certificate. It is a placeholder from GetCippFrente(Guid.Empty)
        /// when no order is found, and a filled object when the constructor reaches
        /// PreencherObjetoCippPortaria397. It stays null after any other early return, and
        /// GetDataSetRepresentation covers that case.
        /// </summary>
        private CippFrente_Portaria397 _cipp_Portaria397;

        /// <summary>
        /// Loading runs in a fixed order and each step keeps only the first row. The vehicle block
        /// can fill the OsVeiculo fields even when a later step returns early. A missing CIPP
        /// record, equipment, inspector, technical responsible or owner contact each stops the
        /// constructor at that point, leaving the later Campo and service fields at their defaults.
        /// </summary>
        private CippFrente(Guid osId)
        {
            // Only the first GARRARIA company record of the logged-in company is used. Without one
            // the object is left with all defaults and nothing else is loaded.
            EmpresaDadoGarrariaComFinanceiroViewListInfo empresaDadosGarrariaList = EmpresaDadoGarrariaComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(SivppPrincipal.UserIdentity.PrincipalEmpresaId);
            EmpresaDadoGarrariaComFinanceiroViewChildInfo empresaDadosGarraria = null;

            if (empresaDadosGarrariaList.Count > 0)
            {
                empresaDadosGarraria = empresaDadosGarrariaList[0];
            }

            if (empresaDadosGarraria == null)
            {
                return;
            }

            // The order is read by id and only its first row is used. No row means the placeholder
            // path below.
            OrdemServicoViewListInfo osList = OrdemServicoViewListInfo.GetById(osId);
            OrdemServicoViewChildInfo os = null;

            if (osList.Count > 0)
            {
                os = osList[0];
            }
            
            // With no order, the photo list and Portaria object receive the same fallbacks that
            // GetDataSetRepresentation would use, so the report still gets all three tables.
            if (os == null)
            {
                _fotosGarrariaList = FotoViewListInfo.Get("SIVPP_InspecaoId is null");
                _cipp_Portaria397 = CippFrente_Portaria397.GetCippFrente(Guid.Empty);
                return;
            }
            
            if (os != null)
            {
                OrdemServicoItemViewListInfo osItemList = OrdemServicoItemViewListInfo.GetByOrdemServicoId(os.Id);
                OrdemServicoItemViewChildInfo osItem = null;

                // Picks the first item whose TipoServico equals "CIPP" exactly, with a
                // case-sensitive comparison. With no such item, osItem stays null, no inspection
                // is looked up, and only the vehicle fields can be filled.
                if (osItemList.Count > 0)
                {
                    foreach (OrdemServicoItemViewChildInfo item in osItemList)
                    {
                        if (item.TipoServico == "CIPP")
                        {
                            osItem = item;
                            break;
                        }
                    }
                }

                if (os != null && os.Id != Guid.Empty)
                {
                    // Vehicle data comes from the first vehicle linked to the order. It is loaded
                    // before the CIPP record, so these fields survive the early returns further
                    // down.
                    VeiculoViewListInfo veiculoList = VeiculoViewListInfo.GetByOrdemServicoId(os.Id);
                    VeiculoViewChildInfo veiculo = null;

                    if (veiculoList.Count > 0)
                    {
                        veiculo = veiculoList[0];

                        _osVeiculoAnoFabricacao = veiculo.AnoFabricacao;
                        _osVeiculoAnoModelo = veiculo.AnoModelo;
                        _osVeiculoAnoModeloEFabricacao = String.Format("{0}/{1}", veiculo.AnoFabricacao, veiculo.AnoModelo);
                        _osVeiculoCapacidadeCarga = veiculo.CapacidadeCarga;
                        _osVeiculoCapacidadePassageiro = veiculo.CapacidadePassageiro;
                        _osVeiculoCarrocaria = veiculo.CarrocariaDescricao;

                        // A remarked chassis gets the suffix "REM" appended. For example, chassis
                        // "ABC123" is shown as "ABC123REM".
                        if (!veiculo.ChassiRemarcado)
                        { _osVeiculoChassi = veiculo.Chassi; }
                        else
                        { _osVeiculoChassi = String.Format("{0}{1}", veiculo.Chassi, "REM"); }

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
                        _osVeiculoNomeIdentificacaoRapida = veiculo.NomeRazaoSocial;
                        _osVeiculoNotaFiscalVeiculoNumero = veiculo.NotaFiscalVeiculoNumero;
                        _osVeiculoNumeroEixos = veiculo.NumeroEixos;
                        _osVeiculoNumeroEixosAuxiliar = veiculo.NumeroEixosAuxiliar;
                        _osVeiculoOsNumero = os.Numero;
                        _osVeiculoPbt = veiculo.Pbt;

                        // The mask is removed only to test for emptiness. The stored plate keeps
                        // its mask, and a plate that is empty once unmasked shows "AGD-PLACA".
                        if (!String.IsNullOrEmpty(Otimiza.MaskedString.RemoveMask(veiculo.Placa)))
                        { _osVeiculoPlaca = veiculo.Placa; }
                        else
                        { _osVeiculoPlaca = "AGD-PLACA"; }
                        
                        _osVeiculoPotencia = veiculo.Potencia;
                        _osVeiculoProprietario = veiculo.NomeRazaoSocial;
                        _osVeiculoRenavam = veiculo.Renavam;
                        _osVeiculoTara = veiculo.Tara;
                        _osVeiculoTipoMontagem = veiculo.TipoMontagem;
                        _osVeiculoUF = veiculo.UF;
                    }
                }

                InspecoesViewListInfo inspecaoList = null;

                if (osItem != null)
                {
                    // Tries the last valid inspection for this item and its service type first. If
                    // that yields no rows, it falls back to the item's last inspection of any
                    // validity.
                    InspecoesViewListInfo.TryObterUltimaInspecaoValida(osItem.Id, osItem.TipoServico, out inspecaoList);

                    if (inspecaoList.Count == 0)
                    { InspecoesViewListInfo.TryObterUltimaInspecao(osItem.Id, out inspecaoList); }
                }

                CIPPViewListInfo cippList = null;
                if (inspecaoList != null && inspecaoList.Count > 0)
                {
                    // Only the first inspection row is used, both for the CIPP record here and for
                    // the photo filter below.
                    cippList = CIPPViewListInfo.GetByInspecaoId(inspecaoList[0].Id);
                }

                CIPPViewChildInfo cipp = null;
                if (cippList != null && cippList.Count > 0)
                {
                    cipp = cippList[0];
                    // The manual photo list is loaded before the equipment check, so Foto1 to
                    // Foto6 can be filled even if the constructor stops right after.
                    _listaFotosManualCipp = FotoManualList.Get(cipp.Id, false);

                    if (_listaFotosManualCipp.Count > 0)
                    { RecuperarFotos(_listaFotosManualCipp.Count); }

                    // Photo rows are selected by a filter string built from the inspection id with
                    // String.Format.
                    _fotosGarrariaList = FotoViewListInfo.Get(String.Format("SIVPP_InspecaoId = '{0}'", inspecaoList[0].Id));

                    // The equipment is the first one linked to the order. Without it the
                    // constructor stops, after photos are loaded but before any Campo field is
                    // set.
                    EquipamentoViewListInfo equipamentoList = EquipamentoViewListInfo.GetByOrdemServicoId(os.Id);
                    EquipamentoViewChildInfo equipamento = null;

                    if (equipamentoList.Count > 0)
                    {
                        equipamento = equipamentoList[0];
                    }
                    
                    if (equipamento == null)
                    {
                        return;
                    }

                    // The owner contact comes from the CIPP record. Its CPF/CNPJ is used only when
                    // the vehicle supplied none.
                    ContatoViewListInfo contatoList = ContatoViewListInfo.GetById(cipp.Principal_ContatosProprietarioId);
                    PrincipalLibrary.Contatos.Contato contato = null;

                    if (contatoList.Count > 0)
                    {
                        contato = contatoList[0];
                        if (String.IsNullOrEmpty(_osVeiculoCpfCnpj))
                        { _osVeiculoCpfCnpj = contato.CpfCnpj; }
                    }

                    // A second vehicle lookup for the same order, read later for the tractor truck
                    // check in the observations.
                    VeiculoViewListInfo veiculoList = VeiculoViewListInfo.GetByOrdemServicoId(os.Id);
                    _campo04EspecieTipo = "NA";
                    _campo05MarcaModeloVersao = "NA";
                    _campo09AnoFabricacaoModelo = "NA";
                    // Inspector and technical responsible are both required. If either lookup
                    // returns no row, the constructor ends with only Campo04, Campo05 and Campo09
                    // set to "NA".
                    ResponsavelInspecaoViewListInfo responsavelInsList = ResponsavelInspecaoViewListInfo.GetById(cipp.SIVPP_ResponsaveisInspecaoInsId);
                    ResponsavelInspecaoViewChildInfo responsavelIns = null;

                    if (responsavelInsList.Count > 0)
                    {
                        responsavelIns = responsavelInsList[0];
                    }
                    
                    if (responsavelIns == null)
                    {
                        return;
                    }
                    
                    ResponsavelInspecaoViewListInfo responsavelRTList = ResponsavelInspecaoViewListInfo.GetById(cipp.SIVPP_ResponsaveisInspecaoRTId);
                    ResponsavelInspecaoViewChildInfo responsavelRT = null;

                    if (responsavelRTList.Count > 0)
                    {
                        responsavelRT = responsavelRTList[0];
                    }
                    
                    if (responsavelRT == null)
                    {
                        return;
                    }

                    // These three values are set before the contact check, so they are kept even
                    // when no owner contact was found.
                    _campo33NumeroCipp = cipp.NumeroCIPP;
                    _campo32OrgaoCarimbo = empresaDadosGarraria.CarimboCIPP;
                    _campo01DataVencimento = cipp.DataVencimento.ToString();

                    if (contato == null)
                    {
                        return;
                    }

                    // For a leasing contact, the order's lessee name (Arrendatario) is shown
                    // instead of the contact's own name.
                    _campo03RazaoSocial = contato.Leasing ? os.Arrendatario : contato.NomeRazaoSocial;

                    // The fleet number is appended after ten spaces. For example, name "X" and
                    // fleet "12" give "X          FROTA: 12".
                    if (cipp.FrotaNumero != String.Empty)
                    {
                        _campo03RazaoSocial += String.Format("          FROTA: {0}", cipp.FrotaNumero);
                    }

                    // When VerificaCarro0 is true, Renavam and plate show the placeholders
                    // "AGD-REN" and "AGD-PLACA". The chassis still follows the remarked-chassis
                    // rule.
                    if (!equipamento.VerificaCarro0)
                    { _campo06Renavam = equipamento.Renavam; }
                    else
                    { _campo06Renavam = "AGD-REN"; }

                    if (!equipamento.ChassiRemarcado)
                    { _campo07Chassi = equipamento.Chassi; }
                    else
                    { _campo07Chassi = String.Format("{0}{1}", equipamento.Chassi, "REM"); }

                    if (!equipamento.VerificaCarro0)
                    { _campo08Placa = equipamento.Placa; }
                    else
                    { _campo08Placa = "AGD-PLACA"; }

                    _campo10DocumentosInspecao = "NA";
                    _campo11DataInspecao = "NA";
                    _campo12DataProximaInspecao = "NA";
                    _campo13NumeroRelatorioInspecao = "NA";
                    _campo14NumeroRNC = "NA";
                    _campo15FabricanteEquipamento = equipamento.Fabricante;

                    // With CTPP the full construction date is shown, otherwise only month and
                    // year. Both are uppercased, so 5 March 2010 under an English culture gives
                    // "05/MAR/10" or "MAR/10". Month names follow the current culture.
                    if (equipamento.PossuiCTPP)
                    { _campo16DataConstrucao = equipamento.DataConstrucao.ToString("dd/MMM/yy").ToUpper(); }
                    else
                    { _campo16DataConstrucao = equipamento.DataConstrucao.ToString("MMM/yy").ToUpper(); }

                    // Falls back to "NA" when the equipment has no inspection number.
                    _campo17NumeroEquipamento = equipamento.EquipamentoInspecao;
                    if (String.IsNullOrEmpty(equipamento.EquipamentoInspecao))
                    { _campo17NumeroEquipamento = "NA"; }

                    // The inspection date has the day, while the next inspection date has only
                    // month and year. Both are uppercased like Campo16.
                    _campo18DataInspecao = cipp.DataInspecao.ToString("dd/MMM/yy").ToUpper();
                    _campo19DataProximaInspecao = cipp.DataProximaInspecao.ToString("MMM/yy").ToUpper();

                    // The report number is the OIAPP number padded to 4 digits, "-", then either
                    // the order number or the CIPP number padded to 6. For example, OIAPP "12"
                    // with order "345" gives "0012-000345". The CIPP number is used when the
                    // parameter is off or the company has no parameter row.
                    ParametroViewListInfo parametroList = ParametroViewListInfo.GetByEmpresaId(SivppPrincipal.UserIdentity.PrincipalEmpresaId);

                    if (parametroList.Count > 0)
                    {
                        if (parametroList[0].UsarNumeroOSInspecao)
                        { _campo20NumeroRelatorioInspecao = empresaDadosGarraria.NumeroOiapp.ToString().PadLeft(4, '0') + "-" + os.Numero.PadLeft(6, '0'); }
                        else
                        { _campo20NumeroRelatorioInspecao = empresaDadosGarraria.NumeroOiapp.ToString().PadLeft(4, '0') + "-" + cipp.NumeroCIPP.PadLeft(6, '0'); }
                    }
                    else
                    { _campo20NumeroRelatorioInspecao = empresaDadosGarraria.NumeroOiapp.ToString().PadLeft(4, '0') + "-" + cipp.NumeroCIPP.PadLeft(6, '0'); }

                    _campo21NumeroRNC = cipp.NumeroRNC;

                    // A name together with a CPF/CNPJ shows the combined CNPJ and company name
                    // property. A name alone shows the name, and with no name the field shows
                    // "NA".
                    if (!String.IsNullOrEmpty(equipamento.AplicadorRevestimento) && !String.IsNullOrEmpty(equipamento.AplicadorRevestimentoCpfCnpj))
                    { _campo22AplicadorRevestimento = equipamento.AplicadorRevestimentoCnpjRazaoSocial; }
                    else if (!String.IsNullOrEmpty(equipamento.AplicadorRevestimento))
                    { _campo22AplicadorRevestimento = equipamento.AplicadorRevestimento; }
                    else
                    { _campo22AplicadorRevestimento = "NA"; }

                    // With no norms, Campo23 becomes "NA" and Campo24 stays empty until it is
                    // padded below.
                    if (String.IsNullOrEmpty(cipp.Normas))
                    {
                        _campo23DocumentosInspecao = "NA";
                    }
                    else
                    {
                        _campo23DocumentosInspecao = cipp.Normas;
                        _campo24GruposProdutos = cipp.Grupos;
                    }

                    // The seal number is shown only when present and when Campo23 is exactly "RTQ
                    // CAR"'s opposite. This test runs before Campo23 is padded, so it compares the
                    // raw norms text.
                    if (!String.IsNullOrEmpty(cipp.NumeroLacre) && !_campo23DocumentosInspecao.Equals("RTQ CAR"))
                    { _campo25NumeroLacre = cipp.NumeroLacre; }
                    else
                    { _campo25NumeroLacre = "NA"; }

                    // Both fields are right-padded with '/' to fixed widths of 22 and 82. For
                    // example, "ABC" becomes "ABC" followed by 19 slashes. PadRight never shortens
                    // a value that is already longer.
                    _campo23DocumentosInspecao = _campo23DocumentosInspecao.PadRight(22, '/');
                    _campo24GruposProdutos = _campo24GruposProdutos.PadRight(82, '/');
                    _campo26TipoEquipamento = equipamento.TipoEquipamento;

                    // Leading zeros are stripped and the value is padded back to 4 digits. For
                    // example, "00012" becomes "12" and then "0012", while "0" becomes "" and then
                    // "0000".
                    string numeroOiapp = empresaDadosGarrariaList[0].NumeroOiapp.TrimStart(new[] { '0' }).PadLeft(4, '0');
                    // With CTPP, the place is the equipment's CTPP municipality and state.
                    // Otherwise it is the company's own.
                    string municipio = equipamento.PossuiCTPP ? equipamento.CTPPEquipamentoMunicipio : empresaDadosGarraria.Municipio;
                    string uf = equipamento.PossuiCTPP ? equipamento.CTPPEquipamentoUf : empresaDadosGarraria.UF;
                    
                    // Results in OIAPP-LI-municipality/state, for example "0012-0034-CITY/SP".
                    _campo27LocalInspecao = numeroOiapp + "-" +
                        empresaDadosGarraria.NumeroLi.PadLeft(4, '0') + "-" + municipio + "/" +
                        uf;

                    _campo28NumeroCippAnterior = cipp.NumeroCIPPAnterior;
                    // The stamps (Carimbo) of the technical responsible and the inspector are
                    // shown, not their names.
                    _campo29ResponsavelTecnico = responsavelRT.Carimbo;
                    _campo30Inspetor = responsavelIns.Carimbo;
                    _campo31Observacoes = cipp.Observacao;

                    // The Niev code is added on a new line, wrapped in typographic quotes.
                    if (!String.IsNullOrEmpty(equipamento.CodigoNiev))
                    {
                        _campo31Observacoes += Environment.NewLine + String.Format("“Código Niev: {0}”", equipamento.CodigoNiev);
                    }

                    // The label is padded to 56 characters and the CIV number to 40, so "em
                    // anexo." starts at a fixed column.
                    if (!String.IsNullOrEmpty(cipp.NumeroCIV))
                    {
                        _campo31DescricaoObservacoes += Environment.NewLine + "Vide Certificado de Inspeção Veícular - CIV".PadRight(56, ' ') +
                            "N.º " + cipp.NumeroCIV.PadRight(40, ' ') + "em anexo.";
                    }
                    
                    _campo31DescricaoObservacoes += Environment.NewLine + "\"N.A.\" (Não Aplicável)                               ";

                    // Tractor trucks are detected by a substring of the second vehicle lookup's
                    // species text. They get the CIV substitution sentence, while all others get
                    // the FraseCippRetido parameter.
                    if (veiculoList.Count > 0 && veiculoList[0].EspecieTipoVeiculo.Contains("TRAÇÃO/CAMINHAO TRATOR"))
                    {
                        _campo31DescricaoObservacoes += Environment.NewLine + "“Quando se tratar de veículo rodoviário espécie (de tração) caminhão trator, este Certificado de Inspeção " +
                        "Veicular (CIV) substitui o Certificado de Inspeção para Transporte de Produtos Perigosos.”";
                    }
                    else
                    { _campo31DescricaoObservacoes += Environment.NewLine + Parametros.Parametro.Parametros.FraseCippRetido; }

                    _osCippFrotaNumero = cipp.FrotaNumero;
                    _osCippNumeroFilme = cipp.NumeroFilme;
                    _osCippPoses = cipp.Poses.ToString();
                    _osCippCertificadoDescontaminacaoNumero = cipp.CertificadoDescontaminacaoNumero;
                    _osCippCertificadoDescontaminacaoDataEmissao = cipp.CertificadoDescontaminacaoDataEmissaoString;
                    _osCippDescontaminador = cipp.DescontaminadorNome;

                    // osItem is non-null here, because inspecaoList, and so cippList, is only
                    // filled when a CIPP order item was found.
                    _emitiuSegundaVia = osItem.EmitiuSegundaVia;

                    _ordemServicoNumero = os.Numero;

                    if (osItem.EmitiuSegundaVia)
                    {
                        // The old CIPP number is taken from the first second-copy record of this
                        // order item, if any.
                        CIPPSegundaViaViewListInfo cippSegundaVia = CIPPSegundaViaViewListInfo.ObterPorOrdemServicoItem(osItem.Id);

                        if (cippSegundaVia.Count > 0)
                        {
                            _numeroCIPPAntigo = cippSegundaVia[0].CIPPNumeroAntigo;
                        }
                    }

                    // Loops over every order item, not just the CIPP one. A failing Servico.Get is
                    // caught and treated as no service, so that item adds nothing except its type
                    // and name below.
                    Servico.Servico servico = null;
                    foreach (OrdemServicoItemViewChildInfo item in osItemList)
                    {
                        try { servico = Servico.Servico.Get(item.SIVPP_ServicosId); } catch (Exception) { servico = null; }

                        if (servico != null)
                        {
                            _osProcedimentosServico += String.Format("{0}, ", servico.Procedimentos);
                            _osInstrucoesTrabalhoServico += String.Format("{0}, ", servico.InstrucoesTrabalho);

                            if (item.TipoServico == "CIPP")
                            {
                                _cippProcedimentos += String.Format("{0}, ", servico.Procedimentos);
                                _cippInstrucoesTrabalho += String.Format("{0}, ", servico.InstrucoesTrabalho);

                                _cippServicoDescricao = servico.Descricao;
                            }

                            if (servico.Normas.Count > 0)
                            {
                                foreach (ServicoDocumentoInspecaoChild normas in servico.Normas)
                                {
                                    // Each norm of the service is looked up by name. Only rows for
                                    // items whose type equals the CIPP enum name are used, and
                                    // only the first matching document row.
                                    DocumentoInspecaoListValueViewListInfo documentoInspecaoList = DocumentoInspecaoListValueViewListInfo.GetDocumentoInspecaoByNome(normas.Norma);

                                    if (documentoInspecaoList.Count > 0)
                                    {
                                        if (item.TipoServico.Equals(TipoServicoGarrariaEnum.CIPP.ToString()))
                                        {
                                            if (String.IsNullOrEmpty(_osServicoCIPP)) { _osServicoCIPP = documentoInspecaoList[0].Descricao; }
                                            else { _osServicoCIPP += Environment.NewLine + documentoInspecaoList[0].Descricao; }

                                            _osServicoCIPPProcedimento += String.Format("{0} - {1}", Environment.NewLine + documentoInspecaoList[0].Descricao, servico.Procedimentos);
                                            // Overwritten on each match, so the last matched
                                            // norm's service wins.
                                            _osCIPPProcedimentos = servico.Procedimentos;
                                            _osCIPPInstrucoesTrabalho = servico.InstrucoesTrabalho;
                                        }
                                    }
                                }
                            }
                        }

                        _osItemTipoServico += String.Format("{0}, ", item.TipoServico);
                        _osItemNomeServico += String.Format("{0}, ", item.NomeServico);
                    }

                    // Runs after every Campo field is final, because the Portaria object copies
                    // their current values.
                    PreencherObjetoCippPortaria397(equipamento);

                    // Each list was built with a ", " after every entry. Removing the last two
                    // characters turns "A, B, " into "A, B".
                    if (!String.IsNullOrEmpty(_osProcedimentosServico))
                    {
                        _osProcedimentosServico = _osProcedimentosServico.Remove(_osProcedimentosServico.Length - 2);
                    }

                    if (!String.IsNullOrEmpty(_osInstrucoesTrabalhoServico))
                    {
                        _osInstrucoesTrabalhoServico = _osInstrucoesTrabalhoServico.Remove(_osInstrucoesTrabalhoServico.Length - 2);
                    }

                    if (!String.IsNullOrEmpty(_cippProcedimentos))
                    {
                        _cippProcedimentos = _cippProcedimentos.Remove(_cippProcedimentos.Length - 2);
                    }

                    if (!String.IsNullOrEmpty(_cippInstrucoesTrabalho))
                    {
                        _cippInstrucoesTrabalho = _cippInstrucoesTrabalho.Remove(_cippInstrucoesTrabalho.Length - 2);
                    }

                    if (!String.IsNullOrEmpty(_osItemTipoServico))
                    {
                        _osItemTipoServico = _osItemTipoServico.Remove(_osItemTipoServico.Length - 2);
                    }

                    if (!String.IsNullOrEmpty(_osItemNomeServico))
                    {
                        _osItemNomeServico = _osItemNomeServico.Remove(_osItemNomeServico.Length - 2);
                    }
                }
            }
        }

        /// <summary>
        /// The only way to build an instance, because the constructor is private. Each call repeats
        /// all the data lookups.
        /// </summary>
        public static CippFrente GetCippFrente(Guid osId)
        { return new CippFrente(osId); }

        /// <summary>
        /// This copies up to the first six manual photos into Foto1 to Foto6 according to the count
        /// given. A count above 6 fills the six slots from the first six photos.
        /// </summary>
        private void RecuperarFotos(int quantidade)
        {
            // The caller passes the list's own count, so every index used by the matching case
            // exists. Counts above six are capped to six by Math.Min.
            switch (Math.Min(quantidade, 6))
            {
                case 0:
                    break;
                case 1:
                    _foto1 = _listaFotosManualCipp[0].Imagem;
                    break;
                case 2:
                    _foto1 = _listaFotosManualCipp[0].Imagem;
                    _foto2 = _listaFotosManualCipp[1].Imagem;
                    break;
                case 3:
                    _foto1 = _listaFotosManualCipp[0].Imagem;
                    _foto2 = _listaFotosManualCipp[1].Imagem;
                    _foto3 = _listaFotosManualCipp[2].Imagem;
                    break;
                case 4:
                    _foto1 = _listaFotosManualCipp[0].Imagem;
                    _foto2 = _listaFotosManualCipp[1].Imagem;
                    _foto3 = _listaFotosManualCipp[2].Imagem;
                    _foto4 = _listaFotosManualCipp[3].Imagem;
                    break;
                case 5:
                    _foto1 = _listaFotosManualCipp[0].Imagem;
                    _foto2 = _listaFotosManualCipp[1].Imagem;
                    _foto3 = _listaFotosManualCipp[2].Imagem;
                    _foto4 = _listaFotosManualCipp[3].Imagem;
                    _foto5 = _listaFotosManualCipp[4].Imagem;
                    break;
                case 6:
                    _foto1 = _listaFotosManualCipp[0].Imagem;
                    _foto2 = _listaFotosManualCipp[1].Imagem;
                    _foto3 = _listaFotosManualCipp[2].Imagem;
                    _foto4 = _listaFotosManualCipp[3].Imagem;
                    _foto5 = _listaFotosManualCipp[4].Imagem;
                    _foto6 = _listaFotosManualCipp[5].Imagem;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies the finished Campo values into a fresh Portaria 397 object and adds equipment
        /// data from CTPP. It assumes the constructor has already set those fields.
        /// </summary>
        private void PreencherObjetoCippPortaria397(EquipamentoViewChildInfo equipamento)
        {
            _cipp_Portaria397 = CippFrente_Portaria397.GetCippFrente();
            _cipp_Portaria397.OrgaoCarimbo = _campo32OrgaoCarimbo;
            _cipp_Portaria397.DataVencimento = _campo01DataVencimento;
            _cipp_Portaria397.RazaoSocial = _campo03RazaoSocial;
            _cipp_Portaria397.Chassi = _campo07Chassi;
            _cipp_Portaria397.Placa = _campo08Placa;
            _cipp_Portaria397.Renavam = _campo06Renavam;

            _cipp_Portaria397.FabricanteEquipamento = _campo15FabricanteEquipamento;
            _cipp_Portaria397.DataConstrucao = _campo16DataConstrucao;
            _cipp_Portaria397.NumeroEquipamento = _campo17NumeroEquipamento;
            _cipp_Portaria397.DataInspecao = _campo18DataInspecao;
            _cipp_Portaria397.DataProximaInspecao = _campo19DataProximaInspecao;
            _cipp_Portaria397.NumeroRelatorioInspecao = _campo20NumeroRelatorioInspecao;
            _cipp_Portaria397.NumeroRNC = _campo21NumeroRNC;
            _cipp_Portaria397.AplicadorRevestimento = _campo22AplicadorRevestimento;
            _cipp_Portaria397.DocumentosInspecao = _campo23DocumentosInspecao;
            _cipp_Portaria397.GruposProdutos = _campo24GruposProdutos;
            _cipp_Portaria397.NumeroLacre = _campo25NumeroLacre;
            _cipp_Portaria397.TipoEquipamento = _campo26TipoEquipamento;
            // The compartment count is the equipment's QuantidadeCompartimentos converted to text.
            _cipp_Portaria397.NumeroCompartimentos = equipamento.QuantidadeCompartimentos.ToString();
            _cipp_Portaria397.NumeroCippAnterior = _campo28NumeroCippAnterior;
            _cipp_Portaria397.LocalInspecao = _campo27LocalInspecao;

            // CTPP number, certifier and due date are copied whether or not the equipment has
            // CTPP.
            _cipp_Portaria397.NumeroCtpp = equipamento.CTPPNumero;
            _cipp_Portaria397.OrganismoCertificacaoProdutosCtpp = equipamento.CTPPOrganismoCertificadorProduto;
            _cipp_Portaria397.DataVencimentoCtpp = equipamento.CTPPDataVencimentoString;

            // Without CTPP, the equipment number and product groups show "NA". With CTPP, the
            // groups are padded to 82 slashes, as Campo24 is.
            if (equipamento.PossuiCTPP)
            {
                _cipp_Portaria397.NumeroEquipamentoCtpp = equipamento.NumeroEquipamento;
                _cipp_Portaria397.EquipamentoGruposProdutos = equipamento.CTPPGruposListString.PadRight(82, '/');
            }
            else
            {
                _cipp_Portaria397.NumeroEquipamentoCtpp = "NA";
                _cipp_Portaria397.EquipamentoGruposProdutos = "NA";
            }

            _cipp_Portaria397.FamiliaCtpp = equipamento.CTPPFamilia;

            _cipp_Portaria397.Inspetor = _campo30Inspetor;
            _cipp_Portaria397.ResponsavelTecnico = _campo29ResponsavelTecnico;
            _cipp_Portaria397.Observacoes = _campo31Observacoes;
        }

        /// <summary>
        /// This produces three tables for the report: this object's public properties as "Cipp",
        /// the Portaria 397 object, and the GARRARIA photos.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            ObjectAdapter oda = new ObjectAdapter();
            DataSet ds = new DataSet("CippDataSet");

            oda.Fill(ds, "Cipp", this);
            // The Portaria and photo fields can be null when the constructor stopped early. The
            // same fallbacks used for a missing order are substituted, so all three tables are
            // always added.
            oda.Fill(ds, "Cipp_Portaria397", _cipp_Portaria397 ?? CippFrente_Portaria397.GetCippFrente(Guid.Empty));
            oda.Fill(ds, "FotosCipp", _fotosGarrariaList ?? FotoViewListInfo.Get("SIVPP_InspecaoId is null"));

            return ds;
        }

        /// <summary>
        /// Builds the DataSet from the current instance, writes its schema to fileName, and returns
        /// the DataSet for further use.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            DataSet ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);
            return ds;
        }
    }
}
