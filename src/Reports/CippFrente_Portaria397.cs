/*
 * Assembles the data for the front of a CIPP certificate report from an order of service id. It
 * reads the logged-in company's Garraria data, the order and its items, the order's first vehicle,
 * the latest valid inspection of the first CIPP item, and that inspection's CIPP record. It then
 * reads the equipment, owner contact, inspector, technical responsible and each item's service,
 * and flattens all of it into string, number and image fields. All loading happens in the private
 * constructor reached through GetCippFrente(Guid); the parameterless factory skips every lookup.
 * The constructor returns early when several lookups find nothing, so later fields keep their
 * initial values. GetDataSetRepresentation turns the public properties into one "Cipp" row and the
 * Garraria photo list into a "FotosCipp" table, and SaveXmlSchema writes that DataSet's schema.
 */
using System;
using Csla;
using System.Data;
using OtimizaCsla.Data;
using PrincipalLibrary.Contatos;
using SIVPP.Library.Parametros;
using SIVPP.Library.Security;
using Otimiza;
using SIVPP.Library.Servico;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.Listas;
using FinanceiroLibrary.ResponsaveisInspecao;
using SIVPP.Library.Empresas.EmpresasDadosGarraria;
using SIVPP.Library.Veiculo;
using SIVPP.Library.Equipamento;
using SIVPP.Library.OrdemServico;
using SIVPP.Library.Inspecoes;
using SIVPP.Library.CIPP;
using SIVPP.Library.ProcessoFotografico;
using System.Xml.Serialization;
using SIVPP.Library.Fotos;
using SIVPP.Library.DocumentoInspecao;
using OtimizaCsla;

namespace SIVPP.Library.Reports
{
    /// <summary>
    /// Every value the report prints is exposed as a public property, because
    /// GetDataSetRepresentation hands this whole object to ObjectAdapter to build the single "Cipp"
    /// row.
    /// </summary>
    [Serializable]
    public class CippFrente_Portaria397 : IDataReport
    {
        #region Business Ported Properties

        /// <summary>
        /// The four OS CIPP fields are filled only in the service loop, and only for items of type
        /// CIPP whose service norms match a registered inspection document; otherwise they stay
        /// empty.
        /// </summary>
        private string _osServicoCIPP = string.Empty;
        private string _osServicoCIPPProcedimento = string.Empty;
        private string _osCIPPProcedimentos = string.Empty;
        private string _osCIPPInstrucoesTrabalho = string.Empty;
        private string _orgaoCarimbo = string.Empty;
        /// <summary>
        /// Filled with the plain ToString of the CIPP expiry value, unlike the inspection dates,
        /// which use explicit uppercased formats.
        /// </summary>
        private string _dataVencimento = string.Empty;
        private string _razaoSocial = string.Empty;
        private string _chassi = string.Empty;
        private string _placa = string.Empty;
        private string _renavam = string.Empty;
        private string _fabricanteEquipamento = string.Empty;
        private string _dataConstrucao = string.Empty;
        private string _numeroEquipamento = string.Empty;
        private string _dataInspecao = string.Empty;
        private string _dataProximaInspecao = string.Empty;
        private string _numeroRelatorioInspecao = string.Empty;
        private string _numeroRNC = string.Empty;
        private string _aplicadorRevestimento = string.Empty;
        private string _documentosInspecao = string.Empty;
        /// <summary>
        /// Stays empty when the CIPP has no norms, and is later right-padded with '/' to 82
        /// characters, so an empty value becomes 82 slashes.
        /// </summary>
        private string _gruposProdutos = string.Empty;
        private string _numeroLacre = string.Empty;
        private string _tipoEquipamento = string.Empty;
        private string _numeroCompartimentos = string.Empty;
        private string _numeroCippAnterior = string.Empty;
        private string _localInspecao = string.Empty;
        private string _numeroCtpp = string.Empty;
        private string _organismoCertificacaoProdutosCtpp = string.Empty;
        private string _dataVencimentoCtpp = string.Empty;
        private string _numeroEquipamentoCtpp = string.Empty;
        private string _familiaCtpp = string.Empty;
        private string _equipamentoGruposProdutos = string.Empty;
        private string _inspetor = string.Empty;
        private string _responsavelTecnico = string.Empty;
        private string _observacoes = string.Empty;
        private string _especieTipo = string.Empty;
        private string _marcaModeloVersao = string.Empty;
        private string _anoFabricacaoModelo = string.Empty;
        /// <summary>
        /// Built only by appending lines that each start with Environment.NewLine, so once filled
        /// its text always begins with a line break.
        /// </summary>
        private string _descricaoObservacoes = string.Empty;
        private string _numeroCipp = string.Empty;
        private string _osCippFrotaNumero = string.Empty;
        private string _osCippNumeroFilme = string.Empty;
        private string _osCippPoses = string.Empty;
        private string _osCippCertificadoDescontaminacaoNumero = string.Empty;
        private string _osCippCertificadoDescontaminacaoDataEmissao = string.Empty;
        private string _osCippDescontaminador = string.Empty;
        private string _osProcedimentosServico = string.Empty;
        private string _osInstrucoesTrabalhoServico = string.Empty;
        private string _cippInstrucoesTrabalho = string.Empty;
        private string _cippProcedimentos = string.Empty;
        private string _ordemServicoNumero = string.Empty;
        private string _cippServicoDescricao = string.Empty;
        /// <summary>
        /// The six photo buffers are filled by RecuperarFotos from the manual photo list in list
        /// order, and any slot beyond the photo count stays null.
        /// </summary>
        byte[] _foto1;
        byte[] _foto2;
        byte[] _foto3;
        byte[] _foto4;
        byte[] _foto5;
        byte[] _foto6;
        /// <summary>
        /// Excluded from XML serialization; its images still reach the report through the Foto1 to
        /// Foto6 byte arrays.
        /// </summary>
        [XmlIgnore]
        FotoManualList _listaFotosManualCipp;
        /// <summary>
        /// Set either to photos whose SIVPP_InspecaoId is null, when no order is found, or to the
        /// photos of the chosen inspection; it stays null if the constructor returns before either
        /// assignment.
        /// </summary>
        FotoViewListInfo _fotosGarrariaList;
        /// <summary>
        /// Filled only when the CIPP item has EmitiuSegundaVia set and a second-copy record exists
        /// for it.
        /// </summary>
        string _numeroCIPPAntigo = string.Empty;
        bool _emitiuSegundaVia;
        string _osItemTipoServico = string.Empty;
        string _osItemNomeServico = string.Empty;
        string _osVeiculoEspecieTipoCarrocariaVeiculo = string.Empty;
        string _osVeiculoTipoVeiculo = string.Empty;
        string _osVeiculoCarrocaria = string.Empty;
        string _osVeiculoRenavam = string.Empty;
        string _osVeiculoMarcaModeloVersao = string.Empty;
        /// <summary>
        /// Potency and cylinder capacity start as the text "0" rather than empty, so they show zero
        /// when no vehicle is found.
        /// </summary>
        string _osVeiculoPotencia = "0";
        string _osVeiculoCilindradas = "0";
        string _osVeiculoCor = string.Empty;
        string _osVeiculoCombustivel = string.Empty;
        string _osVeiculoCpfCnpj = string.Empty;
        string _osVeiculoPlaca = string.Empty;
        string _osVeiculoNotaFiscalVeiculoNumero = string.Empty;
        string _osVeiculoChassi = string.Empty;
        string _osVeiculoMunicipio = string.Empty;
        string _osVeiculoTipoEspecie = string.Empty;
        string _osVeiculoUF = string.Empty;
        /// <summary>
        /// The numeric vehicle fields default to zero when the order has no vehicle.
        /// </summary>
        int _osVeiculoAnoFabricacao;
        int _osVeiculoAnoModelo;
        /// <summary>
        /// Formatted as fabrication year, slash, model year; for example, 2015 and 2016 give
        /// "2015/2016".
        /// </summary>
        string _osVeiculoAnoModeloEFabricacao = string.Empty;
        double _osVeiculoCapacidadePassageiro;
        double _osVeiculoCapacidadeCarga;
        double _osVeiculoTara;
        double _osVeiculoPbt;
        double _osVeiculoCmt;
        int _osVeiculoChassiTipoRemarcacao;
        string _osVeiculoTipoMontagem = string.Empty;
        int _osVeiculoNumeroEixos;
        string _osVeiculoNumeroEixosAuxiliar = string.Empty;
        string _osVeiculoCronotacografo = string.Empty;
        string _osVeiculoProprietario = string.Empty;
        string _osVeiculoProprietarioReferencia = string.Empty;
        string _osVeiculoNomeIdentificacaoRapida = string.Empty;
        string _osVeiculoRazaoSocial = string.Empty;
        string _osVeiculoOsNumero = string.Empty;

        public string OsServicoCIPP
        {
            get
            {
                return _osServicoCIPP;
            }
        }

        public string OsServicoCIPPProcedimento
        {
            get
            {
                return _osServicoCIPPProcedimento;
            }
        }

        public string OsCIPPProcedimentos
        {
            get
            {
                return _osCIPPProcedimentos;
            }
        }

        public string OsCIPPInstrucoesTrabalho
        {
            get
            {
                return _osCIPPInstrucoesTrabalho;
            }
        }

        /// <summary>
        /// The properties from OrgaoCarimbo through Observacoes have setters, so a caller can
        /// override those values after loading; the other properties are read-only.
        /// </summary>
        public string OrgaoCarimbo
        {
            get { return _orgaoCarimbo; }
            set { _orgaoCarimbo = value; }
        }

        public string DataVencimento
        {
            get { return _dataVencimento; }
            set { _dataVencimento = value; }
        }

        public string RazaoSocial
        {
            get { return _razaoSocial; }
            set { _razaoSocial = value; }
        }

        public string Chassi
        {
            get { return _chassi; }
            set { _chassi = value; }
        }

        public string Placa
        {
            get { return _placa; }
            set { _placa = value; }
        }

        public string Renavam
        {
            get { return _renavam; }
            set { _renavam = value; }
        }

        public string FabricanteEquipamento
        {
            get { return _fabricanteEquipamento; }
            set { _fabricanteEquipamento = value; }
        }

        public string DataConstrucao
        {
            get { return _dataConstrucao; }
            set { _dataConstrucao = value; }
        }

        public string NumeroEquipamento
        {
            get { return _numeroEquipamento; }
            set { _numeroEquipamento = value; }
        }

        public string DataInspecao
        {
            get { return _dataInspecao; }
            set { _dataInspecao = value; }
        }

        public string DataProximaInspecao
        {
            get { return _dataProximaInspecao; }
            set { _dataProximaInspecao = value; }
        }

        public string NumeroRelatorioInspecao
        {
            get { return _numeroRelatorioInspecao; }
            set { _numeroRelatorioInspecao = value; }
        }

        public string NumeroRNC
        {
            get { return _numeroRNC; }
            set { _numeroRNC = value; }
        }

        public string AplicadorRevestimento
        {
            get { return _aplicadorRevestimento; }
            set { _aplicadorRevestimento = value; }
        }

        public string DocumentosInspecao
        {
            get { return _documentosInspecao; }
            set { _documentosInspecao = value; }
        }

        public string GruposProdutos
        {
            get { return _gruposProdutos; }
            set { _gruposProdutos = value; }
        }

        public string NumeroLacre
        {
            get { return _numeroLacre; }
            set { _numeroLacre = value; }
        }

        public string TipoEquipamento
        {
            get { return _tipoEquipamento; }
            set { _tipoEquipamento = value; }
        }

        public string NumeroCompartimentos
        {
            get { return _numeroCompartimentos; }
            set { _numeroCompartimentos = value; }
        }

        public string NumeroCippAnterior
        {
            get { return _numeroCippAnterior; }
            set { _numeroCippAnterior = value; }
        }

        public string LocalInspecao
        {
            get { return _localInspecao; }
            set { _localInspecao = value; }
        }

        public string NumeroCtpp
        {
            get { return _numeroCtpp; }
            set { _numeroCtpp = value; }
        }

        public string OrganismoCertificacaoProdutosCtpp
        {
            get { return _organismoCertificacaoProdutosCtpp; }
            set { _organismoCertificacaoProdutosCtpp = value; }
        }

        public string DataVencimentoCtpp
        {
            get { return _dataVencimentoCtpp; }
            set { _dataVencimentoCtpp = value; }
        }

        public string NumeroEquipamentoCtpp
        {
            get { return _numeroEquipamentoCtpp; }
            set { _numeroEquipamentoCtpp = value; }
        }

        public string FamiliaCtpp
        {
            get { return _familiaCtpp; }
            set { _familiaCtpp = value; }
        }

        public string EquipamentoGruposProdutos
        {
            get { return _equipamentoGruposProdutos; }
            set { _equipamentoGruposProdutos = value; }
        }

        public string Inspetor
        {
            get { return _inspetor; }
            set { _inspetor = value; }
        }

        public string ResponsavelTecnico
        {
            get { return _responsavelTecnico; }
            set { _responsavelTecnico = value; }
        }

        public string Observacoes
        {
            get { return _observacoes; }
            set { _observacoes = value; }
        }

        /// <summary>
        /// EspecieTipo, MarcaModeloVersao and AnoFabricacaoModelo become "NA" once equipment is
        /// found for the order, and are empty otherwise.
        /// </summary>
        public string EspecieTipo
        {
            get { return _especieTipo; }
        }

        public string MarcaModeloVersao
        {
            get { return _marcaModeloVersao; }
        }

        public string AnoFabricacaoModelo
        {
            get { return _anoFabricacaoModelo; }
        }

        /// <summary>
        /// Carries the fixed legal lines built at the end of loading: the optional CIV reference,
        /// the "N.A." legend, and either the tractor-truck sentence or the configured retained-CIPP
        /// phrase.
        /// </summary>
        public string DescricaoObservacoes
        {
            get { return _descricaoObservacoes; }
        }

        public string NumeroCipp
        {
            get { return _numeroCipp; }
        }

        public string OsCippFrotaNumero
        {
            get { return _osCippFrotaNumero; }
        }

        public string OsCippNumeroFilme
        {
            get { return _osCippNumeroFilme; }
        }

        public string OsCippPoses
        {
            get { return _osCippPoses; }
        }

        public string OsCippCertificadoDescontaminacaoNumero
        {
            get { return _osCippCertificadoDescontaminacaoNumero; }
        }

        public string OsCippCertificadoDescontaminacaoDataEmissao
        {
            get { return _osCippCertificadoDescontaminacaoDataEmissao; }
        }

        public string OsCippDescontaminador
        {
            get { return _osCippDescontaminador; }
        }

        public string OsProcedimentosServico
        {
            get { return _osProcedimentosServico; }
        }

        public string OsInstrucoesTrabalhoServico
        {
            get { return _osInstrucoesTrabalhoServico; }
        }

        public string CippInstrucoesTrabalho
        {
            get { return _cippInstrucoesTrabalho; }
        }

        public string CippProcedimentos
        {
            get { return _cippProcedimentos; }
        }

        public string OrdemServicoNumero
        {
            get { return _ordemServicoNumero; }
        }

        public string CippServicoDescricao
        {
            get { return _cippServicoDescricao; }
        }

        /// <summary>
        /// Null when the CIPP has fewer manual photos than this slot's position.
        /// </summary>
        public byte[] Foto1
        {
            get { return _foto1; }
        }

        public byte[] Foto2
        {
            get { return _foto2; }
        }

        public byte[] Foto3
        {
            get { return _foto3; }
        }

        public byte[] Foto4
        {
            get { return _foto4; }
        }

        public byte[] Foto5
        {
            get { return _foto5; }
        }

        public byte[] Foto6
        {
            get { return _foto6; }
        }

        [XmlIgnore]
        public FotoManualList ListaFotosCipp
        {
            get { return _listaFotosManualCipp; }
        }

        /// <summary>
        /// Copied from the CIPP order item and decides whether the previous CIPP number is looked
        /// up.
        /// </summary>
        public bool EmitiuSegundaVia
        {
            get { return _emitiuSegundaVia; }
        }

        public string NumeroCIPPAntigo
        {
            get { return _numeroCIPPAntigo; }
        }

        public string OsItemTipoServico
        {
            get { return _osItemTipoServico; }
        }

        public string OsItemNomeServico
        {
            get { return _osItemNomeServico; }
        }

        /// <summary>
        /// The OsVeiculo properties come from the order's first vehicle and are filled before any
        /// CIPP lookup, so they are present even when no CIPP or equipment is found.
        /// </summary>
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

        /// <summary>
        /// Both OsVeiculoProprietario and OsVeiculoNomeIdentificacaoRapida are copied from the
        /// vehicle's NomeRazaoSocial.
        /// </summary>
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
        #endregion

        #region Business Methods
        private CippFrente_Portaria397(Guid osId)
        {
            // Reads the Garraria data of the company of the logged-in principal; only the first
            // entry is used, here and in the location code later on.
            EmpresaDadoGarrariaComFinanceiroViewListInfo listaDadosGarraria = EmpresaDadoGarrariaComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(
                Security.SivppPrincipal.UserIdentity.PrincipalEmpresaId);

            EmpresaDadoGarrariaComFinanceiroViewChildInfo empresaDadosGarraria = null;
            if (listaDadosGarraria.Count > 0)
            {
                empresaDadosGarraria = listaDadosGarraria[0];
            }
            // Without company data nothing else loads, and the photo list stays null.
            if (empresaDadosGarraria == null) return;

            // Only the first row returned for the order id is used.
            OrdemServicoViewListInfo lista = OrdemServicoViewListInfo.GetById(osId);

            OrdemServicoViewChildInfo osInfo = null;
            if (lista.Count > 0)
            {
                osInfo = lista[0];
            }

            // When no order is found, the photo list is loaded with a filter for photos whose
            // SIVPP_InspecaoId is null, and every other field keeps its default.
            if (osInfo == null)
            {
                _fotosGarrariaList = FotoViewListInfo.Get("SIVPP_InspecaoId is null");
                return;
            }
            if (osInfo != null)
            {
                // The order's items are loaded once and used twice: here to find the CIPP item,
                // and later to gather every item's service data.
                var ordemDeServicoItem = OrdemServicoItemViewListInfo.GetByOrdemServicoId(osInfo.Id);

                OrdemServicoItemViewChildInfo item = null;
                if (ordemDeServicoItem.Count > 0)
                {
                    // Takes the first item whose TipoServico is exactly "CIPP"; if there is none,
                    // item stays null and the inspection and CIPP lookups below are skipped.
                    foreach (OrdemServicoItemViewChildInfo i in ordemDeServicoItem)
                    {
                        if (i.TipoServico == "CIPP")
                        {
                            item = i;
                            break;
                        }
                    }
                }

                // Vehicle data is loaded only for a non-empty order id, and only the first vehicle
                // of the order is used.
                if (osInfo != null && osInfo.Id != Guid.Empty)
                {
                    VeiculoViewListInfo listaVeiculos = VeiculoViewListInfo.GetByOrdemServicoId(osInfo.Id);

                    VeiculoViewChildInfo veiculo = null;
                    if (listaVeiculos.Count > 0)
                    {
                        veiculo = listaVeiculos[0];

                        _osVeiculoAnoFabricacao = veiculo.AnoFabricacao;
                        _osVeiculoAnoModelo = veiculo.AnoModelo;
                        _osVeiculoAnoModeloEFabricacao = string.Format("{0}/{1}", veiculo.AnoFabricacao, veiculo.AnoModelo);
                        _osVeiculoCapacidadeCarga = veiculo.CapacidadeCarga;
                        _osVeiculoCapacidadePassageiro = veiculo.CapacidadePassageiro;
                        _osVeiculoCarrocaria = veiculo.CarrocariaDescricao;
                        // A remarked chassis gets "REM" appended; for example, chassis "ABC123"
                        // becomes "ABC123REM".
                        if (!veiculo.ChassiRemarcado)
                            _osVeiculoChassi = veiculo.Chassi;
                        else
                            _osVeiculoChassi = string.Format("{0}{1}", veiculo.Chassi, "REM");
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
                        _osVeiculoOsNumero = osInfo.Numero;
                        _osVeiculoPbt = veiculo.Pbt;
                        // The plate's mask is removed only to test for emptiness; if nothing
                        // remains, the fixed text "AGD-PLACA" is shown instead, and otherwise the
                        // plate is kept with its mask.
                        if (!string.IsNullOrEmpty(MaskedString.RemoveMask(veiculo.Placa)))
                            _osVeiculoPlaca = veiculo.Placa;
                        else
                            _osVeiculoPlaca = "AGD-PLACA";
                        _osVeiculoPotencia = veiculo.Potencia;
                        _osVeiculoProprietario = veiculo.NomeRazaoSocial;
                        _osVeiculoRenavam = veiculo.Renavam;
                        _osVeiculoTara = veiculo.Tara;
                        _osVeiculoTipoMontagem = veiculo.TipoMontagem;
                        _osVeiculoUF = veiculo.UF;
                    }
                }

                InspecoesViewListInfo listaInspecoes = null;

                // The out parameter is what the code checks; listaInspecoes stays null when there
                // is no CIPP item, and the null and Count tests below decide whether an inspection
                // was found.
                if (item != null)
                    InspecoesViewListInfo.TryObterUltimaInspecaoValida(item.Id, item.TipoServico, out listaInspecoes);

                CIPPViewListInfo listaCipp = null;
                if (listaInspecoes != null && listaInspecoes.Count > 0)
                {
                    // Uses the first inspection in the list, and only its CIPP records are read.
                    listaCipp = CIPPViewListInfo.GetByInspecaoId(listaInspecoes[0].Id);
                }

                CIPPViewChildInfo cIpp = null;
                if (listaCipp != null && listaCipp.Count > 0)
                {
                    // Everything from here to the end runs only when a CIPP record exists, which
                    // in turn requires a non-null CIPP item.
                    cIpp = listaCipp[0];

                    // Manual photos feed the six fixed image columns. The Garraria photo list feeds
                    // the separate "FotosCipp" table.
                    _listaFotosManualCipp = FotoManualList.Get(cIpp.Id, false);

                    // RecuperarFotos is called only with a positive count.
                    if (_listaFotosManualCipp.Count > 0)
                    {
                        RecuperarFotos(_listaFotosManualCipp.Count);
                    }

                    // The inspection id is formatted into a filter string, so only photos tied to
                    // this inspection go to the "FotosCipp" table.
                    _fotosGarrariaList = FotoViewListInfo.Get(string.Format("SIVPP_InspecaoId = '{0}'", listaInspecoes[0].Id));

                    EquipamentoViewListInfo listaEquipamentos = EquipamentoViewListInfo.GetByOrdemServicoId(osInfo.Id);

                    EquipamentoViewChildInfo equipamento = null;
                    if (listaEquipamentos.Count > 0)
                    {
                        equipamento = listaEquipamentos[0];
                    }
                    // Returning here leaves the photos and vehicle fields filled, but every
                    // certificate field is still empty.
                    if (equipamento == null) return;

                    // The owner is looked up by the contact id stored on the CIPP, not by the
                    // vehicle, and a missing owner is handled after the number, stamp and expiry
                    // are set.
                    ContatoViewListInfo listaContatos = ContatoViewListInfo.GetById(cIpp.Principal_ContatosProprietarioId);

                    PrincipalLibrary.Contatos.Contato proprietario = null;
                    if (listaContatos.Count > 0)
                    {
                        proprietario = listaContatos[0];
                    }

                    // The order's vehicles are read again, and the first one is used only for the
                    // tractor-truck check in the observations.
                    VeiculoViewListInfo listaVeiculosCipp = VeiculoViewListInfo.GetByOrdemServicoId(osInfo.Id);

                    // These three fields receive a fixed "NA" and are not read from the vehicle.
                    _especieTipo = "NA";
                    _marcaModeloVersao = "NA";
                    _anoFabricacaoModelo = "NA";

                    ResponsavelInspecaoViewListInfo listaInspetores = ResponsavelInspecaoViewListInfo.GetById(cIpp.SIVPP_ResponsaveisInspecaoInsId);

                    ResponsavelInspecaoViewChildInfo inspetor = null;
                    if (listaInspetores.Count > 0)
                    {
                        inspetor = listaInspetores[0];
                    }
                    // Without an inspector, loading stops before any CIPP number or date is set.
                    if (inspetor == null) return;

                    ResponsavelInspecaoViewListInfo listaResponsaveisTecnicos = ResponsavelInspecaoViewListInfo.GetById(cIpp.SIVPP_ResponsaveisInspecaoRTId);

                    ResponsavelInspecaoViewChildInfo responsavelTecnico = null;
                    if (listaResponsaveisTecnicos.Count > 0)
                    {
                        responsavelTecnico = listaResponsaveisTecnicos[0];
                    }
                    // Without a technical responsible, loading likewise stops before any
                    // certificate field is filled.
                    if (responsavelTecnico == null) return;

                    // These three values are set before the owner check, so a missing owner still
                    // leaves the CIPP number, stamp and expiry on the report.
                    _numeroCipp = cIpp.NumeroCIPP;
                    _orgaoCarimbo = empresaDadosGarraria.CarimboCIPP;
                    _dataVencimento = cIpp.DataVencimento.ToString();

                    if (proprietario == null) return;

                    // For a leasing owner, the lessee name from the order replaces the owner's
                    // name.
                    _razaoSocial = proprietario.Leasing ? osInfo.Arrendatario : proprietario.NomeRazaoSocial;
                    // A non-empty fleet number is appended after fixed spacing; for example,
                    // "OWNER NAME" with fleet "12" becomes "OWNER NAME          FROTA: 12".
                    if (cIpp.FrotaNumero != string.Empty)
                    {
                        _razaoSocial += string.Format("          FROTA: {0}", cIpp.FrotaNumero);
                    }

                    // The equipment's chassis follows the same "REM" suffix rule as the vehicle's.
                    if (!equipamento.ChassiRemarcado)
                        _chassi = equipamento.Chassi;
                    else
                        _chassi = string.Format("{0}{1}", equipamento.Chassi, "REM");

                    // When VerificaCarro0 is set, plate and RENAVAM are replaced by the fixed
                    // texts "AGD-PLACA" and "AGD-REN".
                    if (!equipamento.VerificaCarro0)
                        _placa = equipamento.Placa;
                    else
                        _placa = "AGD-PLACA";

                    if (!equipamento.VerificaCarro0)
                        _renavam = equipamento.Renavam;
                    else
                        _renavam = "AGD-REN";

                    _fabricanteEquipamento = equipamento.Fabricante;

                    // With CTPP, the construction date shows day, abbreviated month and two-digit
                    // year; without CTPP it shows only month and year. Both are uppercased, and
                    // the month abbreviation follows the current culture.
                    if (equipamento.PossuiCTPP)
                        _dataConstrucao = equipamento.DataConstrucao.ToString("dd/MMM/yy").ToUpper();
                    else
                        _dataConstrucao = equipamento.DataConstrucao.ToString("MMM/yy").ToUpper();

                    _numeroEquipamento = equipamento.EquipamentoInspecao;
                    if (string.IsNullOrEmpty(equipamento.EquipamentoInspecao))
                    {
                        _numeroEquipamento = "NA";
                    }

                    // The inspection date includes the day, while the next-inspection date shows
                    // only the uppercased month and year.
                    _dataInspecao = cIpp.DataInspecao.ToString("dd/MMM/yy").ToUpper();
                    _dataProximaInspecao = cIpp.DataProximaInspecao.ToString("MMM/yy").ToUpper();

                    // The company parameter UsarNumeroOSInspecao chooses whether the report number
                    // ends with the order number or the CIPP number; with no parameters, the CIPP
                    // number is used.
                    ParametroViewListInfo listaParametros = ParametroViewListInfo.GetByEmpresaId(Security.SivppPrincipal.UserIdentity.PrincipalEmpresaId);
                    if (listaParametros.Count > 0)
                    {
                        if (listaParametros[0].UsarNumeroOSInspecao)
                            _numeroRelatorioInspecao = empresaDadosGarraria.NumeroOiapp.ToString().PadLeft(4, '0') + "-" + osInfo.Numero.PadLeft(6, '0');
                        else
                            _numeroRelatorioInspecao = empresaDadosGarraria.NumeroOiapp.ToString().PadLeft(4, '0') + "-" + cIpp.NumeroCIPP.PadLeft(6, '0');
                    }
                    else
                    {
                        _numeroRelatorioInspecao = empresaDadosGarraria.NumeroOiapp.ToString().PadLeft(4, '0') + "-" + cIpp.NumeroCIPP.PadLeft(6, '0');
                    }

                    _numeroRNC = cIpp.NumeroRNC;

                    // With both name and CPF/CNPJ, the combined CNPJ and company-name text is
                    // used; with only a name, the name is used; otherwise the field shows "NA".
                    if (!string.IsNullOrEmpty(equipamento.AplicadorRevestimento) && !string.IsNullOrEmpty(equipamento.AplicadorRevestimentoCpfCnpj))
                        _aplicadorRevestimento = equipamento.AplicadorRevestimentoCnpjRazaoSocial;
                    else if (!string.IsNullOrEmpty(equipamento.AplicadorRevestimento))
                        _aplicadorRevestimento = equipamento.AplicadorRevestimento;
                    else
                        _aplicadorRevestimento = "NA";

                    // Product groups are copied only when norms exist, so "NA" documents always
                    // pair with an empty groups value.
                    if (string.IsNullOrEmpty(cIpp.Normas))
                    {
                        _documentosInspecao = "NA";
                    }
                    else
                    {
                        _documentosInspecao = cIpp.Normas;
                        _gruposProdutos = cIpp.Grupos;
                    }

                    // The lacre number is shown unless it is empty or the documents are exactly
                    // "RTQ CAR"; this comparison must run before the padding below, because
                    // padding changes the text.
                    if (!string.IsNullOrEmpty(cIpp.NumeroLacre) && !_documentosInspecao.Equals("RTQ CAR"))
                        _numeroLacre = cIpp.NumeroLacre;
                    else
                        _numeroLacre = "NA";

                    // Padding fills the printed field with slashes; for example, "NA" becomes "NA"
                    // followed by 20 slashes. Values already 22 characters or longer are
                    // unchanged.
                    _documentosInspecao = _documentosInspecao.PadRight(22, '/');
                    _gruposProdutos = _gruposProdutos.PadRight(82, '/');
                    _tipoEquipamento = equipamento.TipoEquipamento;
                    _numeroCompartimentos = equipamento.QuantidadeCompartimentos.ToString();
                    _numeroCippAnterior = cIpp.NumeroCIPPAnterior;

                    // Leading zeros are stripped before padding to 4, so "00012" becomes "0012"
                    // here, while the report number above would keep "00012".
                    string numeroOiapp = listaDadosGarraria[0].NumeroOiapp.TrimStart('0').PadLeft(4, '0');
                    string municipio = equipamento.PossuiCTPP ? equipamento.CTPPEquipamentoMunicipio : empresaDadosGarraria.Municipio;
                    string uf = equipamento.PossuiCTPP ? equipamento.CTPPEquipamentoUf : empresaDadosGarraria.UF;
                    // With CTPP, the equipment's CTPP municipality and UF are used instead of the
                    // company's; the result reads like "0012-0034-MUNICIPIO/UF", with the LI
                    // number padded to 4 digits.
                    _localInspecao = numeroOiapp + "-" + empresaDadosGarraria.NumeroLi.PadLeft(4, '0') + "-" + municipio + "/" + uf;

                    _numeroCtpp = equipamento.CTPPNumero;
                    _organismoCertificacaoProdutosCtpp = equipamento.CTPPOrganismoCertificadorProduto;
                    _dataVencimentoCtpp = equipamento.CTPPDataVencimentoString;

                    // The CTPP equipment number and product groups are real values only when the
                    // equipment has CTPP; otherwise they show "NA". The groups are padded to 82
                    // characters with '/'.
                    if (equipamento.PossuiCTPP)
                        _numeroEquipamentoCtpp = equipamento.NumeroEquipamento;
                    else
                        _numeroEquipamentoCtpp = "NA";

                    _familiaCtpp = equipamento.CTPPFamilia;

                    if (equipamento.PossuiCTPP)
                        _equipamentoGruposProdutos = equipamento.CTPPGruposListString.PadRight(82, '/');
                    else
                        _equipamentoGruposProdutos = "NA";

                    // The report prints the stamp text (Carimbo) of both people, not their names.
                    _inspetor = inspetor.Carimbo;
                    _responsavelTecnico = responsavelTecnico.Carimbo;
                    _observacoes = cIpp.Observacao;

                    // A NIEV code adds a new line in curly quotes below the CIPP observation.
                    if (!string.IsNullOrEmpty(equipamento.CodigoNiev))
                    {
                        _observacoes = _observacoes + Environment.NewLine + string.Format("“Código Niev: {0}”", equipamento.CodigoNiev);
                    }

                    if (!string.IsNullOrEmpty(cIpp.NumeroCIV))
                    {
                        // The label is padded to 56 characters and the CIV number to 40 before "em
                        // anexo.", which keeps the text in fixed columns.
                        _descricaoObservacoes = _descricaoObservacoes + Environment.NewLine + "Vide Certificado de Inspeção Veícular - CIV".PadRight(56, ' ') + "N.º " + cIpp.NumeroCIV.PadRight(40, ' ') + "em anexo.";
                    }

                    // The "N.A." legend line is always added, so the observation description is
                    // never empty once loading gets this far.
                    _descricaoObservacoes = _descricaoObservacoes + Environment.NewLine + "\"N.A.\" (Não Aplicável)                               ";

                    // If the first vehicle's EspecieTipoVeiculo contains the tractor-truck text,
                    // the CIV replacement sentence is used; in every other case, including no
                    // vehicle, the phrase configured in Parametro.Parametros.FraseCippRetido is
                    // used.
                    if (listaVeiculosCipp.Count > 0 && listaVeiculosCipp[0].EspecieTipoVeiculo.Contains("TRAÇÃO/CAMINHAO TRATOR"))
                    {
                        _descricaoObservacoes = _descricaoObservacoes + Environment.NewLine + "“Quando se tratar de veículo rodoviário espécie (de tração) caminhão trator, este Certificado de Inspeção Veicular (CIV) substitui o Certificado de Inspeção para Transporte de Produtos Perigosos.”";
                    }
                    else
                    {
                        _descricaoObservacoes = _descricaoObservacoes + Environment.NewLine + Parametro.Parametros.FraseCippRetido;
                    }

                    _osCippFrotaNumero = cIpp.FrotaNumero;
                    _osCippNumeroFilme = cIpp.NumeroFilme;
                    _osCippPoses = cIpp.Poses.ToString();
                    _osCippCertificadoDescontaminacaoNumero = cIpp.CertificadoDescontaminacaoNumero;
                    _osCippCertificadoDescontaminacaoDataEmissao = cIpp.CertificadoDescontaminacaoDataEmissaoString;
                    _osCippDescontaminador = cIpp.DescontaminadorNome;
                    // item is non-null here, because a CIPP record can only be found through the
                    // CIPP item's inspection.
                    _emitiuSegundaVia = item.EmitiuSegundaVia;
                    _ordemServicoNumero = osInfo.Numero;

                    Servico.Servico servico;

                    if (item.EmitiuSegundaVia)
                    {
                        // Only the first second-copy record's previous CIPP number is used.
                        CIPPSegundaViaViewListInfo listaSegundaVia = CIPPSegundaViaViewListInfo.ObterPorOrdemServicoItem(item.Id);
                        if (listaSegundaVia.Count > 0)
                        {
                            _numeroCIPPAntigo = listaSegundaVia[0].CIPPNumeroAntigo;
                        }
                    }

                    servico = null;
                    // Every order item is scanned, not only the CIPP one; each service found adds
                    // its procedures and work instructions, and every item adds its type and name.
                    foreach (OrdemServicoItemViewChildInfo itemServico in ordemDeServicoItem)
                    {
                        try
                        {
                            servico = Servico.Servico.Get(itemServico.SIVPP_ServicosId);
                        }
                        catch (Exception)
                        {
                            // A failed service lookup is swallowed, so that item adds no service
                            // text, but its type and name are still appended below.
                            servico = null;
                        }

                        if (servico != null)
                        {
                            // Each value is followed by ", ", and the trailing separator is
                            // trimmed after the loop.
                            _osProcedimentosServico += string.Format("{0}, ", servico.Procedimentos);
                            _osInstrucoesTrabalhoServico += string.Format("{0}, ", servico.InstrucoesTrabalho);

                            // CIPP items also feed the CIPP-only lists; when several CIPP items
                            // exist, the last one's description wins.
                            if (itemServico.TipoServico == "CIPP")
                            {
                                _cippProcedimentos += string.Format("{0}, ", servico.Procedimentos);
                                _cippInstrucoesTrabalho += string.Format("{0}, ", servico.InstrucoesTrabalho);
                                _cippServicoDescricao = servico.Descricao;
                            }

                            if (servico.Normas.Count > 0)
                            {
                                foreach (ServicoDocumentoInspecaoChild norma in servico.Normas)
                                {
                                    // Each service norm is looked up by name, and only norms that
                                    // match an inspection document contribute.
                                    DocumentoInspecaoListValueViewListInfo documentos = DocumentoInspecaoListValueViewListInfo.GetDocumentoInspecaoByNome(norma.Norma);
                                    if (documentos.Count > 0)
                                    {
                                        // This test compares against the enum's text while the one
                                        // above uses the literal "CIPP", so both must stay equal
                                        // for CIPP items to be treated the same way.
                                        if (itemServico.TipoServico.Equals(TipoServicoGarrariaEnum.CIPP.ToString()))
                                        {
                                            // Document descriptions are joined with line breaks,
                                            // and no break is added before the first.
                                            if (string.IsNullOrEmpty(_osServicoCIPP))
                                                _osServicoCIPP = documentos[0].Descricao;
                                            else
                                                _osServicoCIPP = _osServicoCIPP + Environment.NewLine + documentos[0].Descricao;

                                            // Each match adds a line of the form "description -
                                            // procedures", while the two fields below keep only
                                            // the last matching service's values.
                                            _osServicoCIPPProcedimento += string.Format("{0} - {1}", Environment.NewLine + documentos[0].Descricao, servico.Procedimentos);
                                            _osCIPPProcedimentos = servico.Procedimentos;
                                            _osCIPPInstrucoesTrabalho = servico.InstrucoesTrabalho;
                                        }
                                    }
                                }
                            }
                        }

                        _osItemTipoServico += string.Format("{0}, ", itemServico.TipoServico);
                        _osItemNomeServico += string.Format("{0}, ", itemServico.NomeServico);
                    }

                    // Removes the final ", " added after the last value; for example, "A, B, "
                    // becomes "A, B". The empty checks keep Remove from getting a negative index
                    // when nothing was appended.
                    if (!string.IsNullOrEmpty(_osProcedimentosServico))
                        _osProcedimentosServico = _osProcedimentosServico.Remove(_osProcedimentosServico.Length - 2);
                    if (!string.IsNullOrEmpty(_osInstrucoesTrabalhoServico))
                        _osInstrucoesTrabalhoServico = _osInstrucoesTrabalhoServico.Remove(_osInstrucoesTrabalhoServico.Length - 2);
                    if (!string.IsNullOrEmpty(_cippProcedimentos))
                        _cippProcedimentos = _cippProcedimentos.Remove(_cippProcedimentos.Length - 2);
                    if (!string.IsNullOrEmpty(_cippInstrucoesTrabalho))
                        _cippInstrucoesTrabalho = _cippInstrucoesTrabalho.Remove(_cippInstrucoesTrabalho.Length - 2);
                    if (!string.IsNullOrEmpty(_osItemTipoServico))
                        _osItemTipoServico = _osItemTipoServico.Remove(_osItemTipoServico.Length - 2);
                    if (!string.IsNullOrEmpty(_osItemNomeServico))
                        _osItemNomeServico = _osItemNomeServico.Remove(_osItemNomeServico.Length - 2);
                }
            }
        }

        /// <summary>
        /// Performs no lookups: every field keeps its initializer and the photo list stays null.
        /// </summary>
        private CippFrente_Portaria397()
        { }

        /// <summary>
        /// The only way to load report data; all lookups run inside the constructor.
        /// </summary>
        public static CippFrente_Portaria397 GetCippFrente(Guid osId)
        {
            return new CippFrente_Portaria397(osId);
        }

        /// <summary>
        /// Returns an instance with default values only, whose DataSet has the same table names as
        /// a loaded one.
        /// </summary>
        public static CippFrente_Portaria397 GetCippFrente()
        {
            return new CippFrente_Portaria397();
        }

        /// <summary>
        /// Copies the first quantidade manual photos into the fixed image columns in list order. A count
        /// above six fills the six columns from the first six photos. Counts below six leave the
        /// remaining columns null.
        /// </summary>
        private void RecuperarFotos(int quantidade)
        {
            // Clamping to 6 sends larger counts to the last case, while zero or a negative count
            // matches no case and sets no photo.
            switch (Math.Min(quantidade, 6))
            {
                // C# cases cannot fall through, so each case repeats the assignments of the
                // smaller counts.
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
            }
        }
        #endregion

        #region IDataReport Members

        /// <summary>
        /// Builds "CippDataSet" with one "Cipp" row from this object's public properties and a
        /// "FotosCipp" table from the Garraria photo list. The table names are what the report
        /// layout binds to.
        /// </summary>
        public System.Data.DataSet GetDataSetRepresentation()
        {
            ObjectAdapter adapter = new ObjectAdapter();

            DataSet ds;

            ds = new DataSet("CippDataSet");

            // The "Cipp" table gets its columns from this object's public properties.
            adapter.Fill(ds, "Cipp", this);
            // The photo list is null when loading returned before it was assigned, or when the
            // parameterless factory created this instance.
            adapter.Fill(ds, "FotosCipp", _fotosGarrariaList);
            return ds;
        }

        /// <summary>
        /// Builds the DataSet from the current state, writes only its schema to fileName, and
        /// returns the DataSet so the caller can also use the data.
        /// </summary>
        public DataSet SaveXmlSchema(string fileName)
        {
            DataSet ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);
            return ds;
        }
        #endregion
    }
}
