/*
 * Builds the report on service-order items ("inspeções") for the signed-in user's company. The
 * private constructor does all the work and is reached through GetInspecoesRealizadas. It finds
 * the company record, stopping early if there is none, then loads the parameters that carry the
 * logo, a totals list for a date range and the item list. Each item becomes a DTO, and Totalizador
 * sums the counts and values. GetDataSetRepresentation turns the finished object into a
 * three-table DataSet, and SaveXmlSchema writes that DataSet's schema to a file. All state is set
 * once in the constructor and is exposed through read-only properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;

using Csla;

using Otimiza;

using OtimizaCsla;
using OtimizaCsla.Data;

using SIVPP.Library;
using SIVPP.Library.Empresas.EmpresasDadosGarraria;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.Parametros;
using SIVPP.Library.Security;
using SIVPP.Library.Relatorio.InspecoesRealizadas;
using SIVPP.Library.Listas;

namespace SIVPP.Library.Reports
{
    /// <summary>
    /// Read-only report model behind IDataReport. Because the constructor is private, instances
    /// come only from GetInspecoesRealizadas.
    /// </summary>
    [Serializable]
    public class InspecoesRealizadasRel
       : IDataReport
    {
        #region Atributos

        /// <summary>
        /// These fields echo the search filters on the report. The two dates hold either the
        /// opening dates or the due dates, depending on which the search used. _situacao is set
        /// only in the opening-date case and _tipoServico only in the due-date case, so the other
        /// one stays empty.
        /// </summary>
        private string _dataPesquisaDe = string.Empty;
        private string _dataPesquisaAte = string.Empty;
        private string _tipoServico = string.Empty;
        private string _situacao = string.Empty;

        /// <summary>
        /// Counters and sums filled by Totalizador. They start at zero and are only added to, so
        /// totals are correct only if Totalizador runs once.
        /// </summary>
        private int _qtdCipp;
        private int _qtdCiv;
        private int _qtdTotal;
        private decimal _valorCipp;
        private decimal _valorCiv;
        private decimal _valorTotal;

        /// <summary>
        /// Company data copied from the first company record found. Every one of these keeps its
        /// initial value when the constructor returns early because no record exists.
        /// </summary>
        private string _empresaBairro = string.Empty;
        private string _empresaCEP = string.Empty;
        private string _empresaComplemento = string.Empty;
        private string _empresaContatoCargo = string.Empty;
        private string _empresaContatoNome = string.Empty;
        private string _empresaCnpj = string.Empty;
        /// <summary>
        /// Stays DateTime.MinValue when no company record was found.
        /// </summary>
        private DateTime _empresaDataCadastro = DateTime.MinValue;
        private string _empresaEmail = string.Empty;
        private string _empresaInscricaoEstadual = string.Empty;
        private string _empresaInscricaoMunicipal = string.Empty;
        private string _empresaLogradouro = string.Empty;
        private string _empresaMunicipio = string.Empty;
        private int _empresaMunicipioCodigo;
        private string _empresaNomeIdentificacaoRapida = string.Empty;
        private string _empresaNomeFantasia = string.Empty;
        private string _empresaNumero = string.Empty;
        private string _empresaObservacoes = string.Empty;
        private string _empresaRazaoSocial = string.Empty;
        private bool _empresaAtivo;
        private int _empresaTelefone1Tipo;
        private string _empresaTelefone1DDD = string.Empty;
        private string _empresaTelefone1 = string.Empty;
        /// <summary>
        /// Built as "(DDD) - number". For example, DDD "11" and number "5555-0000" give "(11) -
        /// 5555-0000", and an empty DDD gives "() - 5555-0000".
        /// </summary>
        private string _empresaTelefone1Completo = string.Empty;
        private int _empresaTelefone2Tipo;
        private string _empresaTelefone2DDD = string.Empty;
        private string _empresaTelefone2 = string.Empty;
        private string _empresaTelefone2Completo = string.Empty;
        private int _empresaTelefone3Tipo;
        private string _empresaTelefone3DDD = string.Empty;
        private string _empresaTelefone3 = string.Empty;
        private string _empresaTelefone3Completo = string.Empty;
        private string _empresaSite = string.Empty;
        private string _empresaUF = string.Empty;
        private bool _empresaExcluido;
        private bool _empresaOiapp;
        private bool _empresaOiva;
        private bool _empresaLi;
        private string _empresaNumeroOiapp = string.Empty;
        private string _empresaNumeroOiva = string.Empty;
        private string _empresaNumeroLi = string.Empty;
        private string _empresaCarimbo = string.Empty;
        /// <summary>
        /// Text form of dadosEmpresa.Telefone1Tipo, Telefone2Tipo and Telefone3Tipo, produced by
        /// ToString().
        /// </summary>
        private string _empresaTipoTelefone1 = string.Empty;
        private string _empresaTipoTelefone2 = string.Empty;
        private string _empresaTipoTelefone3 = string.Empty;
        /// <summary>
        /// Logo taken from the first parameter record of the company. It stays null when there are
        /// no parameters.
        /// </summary>
        private byte[] _empresaLogoMarca;
        /// <summary>
        /// Raw item rows returned by the query. The report tables are built from the DTO list and
        /// the totals list, not from this one.
        /// </summary>
        private OrdemServicoItemViewListInfo _listaInspecoesRealizadas;
        /// <summary>
        /// One DTO per item, in the same order as _listaInspecoesRealizadas. It is null only when
        /// the constructor returned early.
        /// </summary>
        private List<InspecoesRealizadasDTO> _listaRetorno;
        /// <summary>
        /// Totals for the company over a date range, loaded before the item query.
        /// </summary>
        private OrdemServicoItemTotalViewListInfo _listaItem;

        #endregion

        #region Propriedade

        /// <summary>
        /// Data de pesquisa De
        /// </summary>
        public string DataPesquisaDe
        {
            get { return _dataPesquisaDe; }
        }

        /// <summary>
        /// Data de pesquisa Até
        /// </summary>
        public string DataPesquisaAte
        {
            get { return _dataPesquisaAte; }
        }

        /// <summary>
        /// Tipo de serviço
        /// </summary>
        public string TipoServico
        {
            get { return _tipoServico; }
        }

        /// <summary>
        /// Situação
        /// </summary>
        public string Situacao
        {
            get { return _situacao; }
        }

        /// <summary>
        /// Quantidade de CIPPs
        /// </summary>
        public int QtdCipp
        {
            get { return _qtdCipp; }
        }

        /// <summary>
        /// Quantidade de CIVs
        /// </summary>
        public int QtdCiv
        {
            get { return _qtdCiv; }
        }

        /// <summary>
        /// Quantidade total
        /// </summary>
        public int QtdTotal
        {
            get { return _qtdTotal; }
        }

        /// <summary>
        /// Valor total dos CIPPs
        /// </summary>
        public decimal ValorCipp
        {
            get { return _valorCipp; }
        }

        /// <summary>
        /// Valor total dos CIVs
        /// </summary>
        public decimal ValorCiv
        {
            get { return _valorCiv; }
        }

        /// <summary>
        /// Valor total
        /// </summary>
        public decimal ValorTotal
        {
            get { return _valorTotal; }
        }

        public string EmpresaBairro
        {
            get { return _empresaBairro; }
        }

        public string EmpresaCEP
        {
            get { return _empresaCEP; }
        }

        public string EmpresaComplemento
        {
            get { return _empresaComplemento; }
        }

        public string EmpresaContatoCargo
        {
            get { return _empresaContatoCargo; }
        }

        public string EmpresaContatoNome
        {
            get { return _empresaContatoNome; }
        }

        public string EmpresaCnpj
        {
            get { return _empresaCnpj; }
        }

        public DateTime EmpresaDataCadastro
        {
            get { return _empresaDataCadastro; }
        }

        public string EmpresaEmail
        {
            get { return _empresaEmail; }
        }

        public string EmpresaInscricaoEstadual
        {
            get { return _empresaInscricaoEstadual; }
        }

        public string EmpresaInscricaoMunicipal
        {
            get { return _empresaInscricaoMunicipal; }
        }

        public string EmpresaLogradouro
        {
            get { return _empresaLogradouro; }
        }

        public string EmpresaMunicipio
        {
            get { return _empresaMunicipio; }
        }

        public int EmpresaMunicipioCodigo
        {
            get { return _empresaMunicipioCodigo; }
        }

        public string EmpresaNomeIdentificacaoRapida
        {
            get { return _empresaNomeIdentificacaoRapida; }
        }

        public string EmpresaNomeFantasia
        {
            get { return _empresaNomeFantasia; }
        }

        public string EmpresaNumero
        {
            get { return _empresaNumero; }
        }

        public string EmpresaObservacoes
        {
            get { return _empresaObservacoes; }
        }

        public string EmpresaRazaoSocial
        {
            get { return _empresaRazaoSocial; }
        }

        public bool EmpresaAtivo
        {
            get { return _empresaAtivo; }
        }

        public int EmpresaTelefone1Tipo
        {
            get { return _empresaTelefone1Tipo; }
        }

        public string EmpresaTelefone1DDD
        {
            get { return _empresaTelefone1DDD; }
        }

        public string EmpresaTelefone1
        {
            get { return _empresaTelefone1; }
        }

        public string EmpresaTelefone1Completo
        {
            get { return _empresaTelefone1Completo; }
        }

        public int EmpresaTelefone2Tipo
        {
            get { return _empresaTelefone2Tipo; }
        }

        public string EmpresaTelefone2DDD
        {
            get { return _empresaTelefone2DDD; }
        }

        public string EmpresaTelefone2
        {
            get { return _empresaTelefone2; }
        }

        public string EmpresaTelefone2Completo
        {
            get { return _empresaTelefone2Completo; }
        }

        public int EmpresaTelefone3Tipo
        {
            get { return _empresaTelefone3Tipo; }
        }

        public string EmpresaTelefone3DDD
        {
            get { return _empresaTelefone3DDD; }
        }

        public string EmpresaTelefone3
        {
            get { return _empresaTelefone3; }
        }

        public string EmpresaTelefone3Completo
        {
            get { return _empresaTelefone3Completo; }
        }

        public string EmpresaSite
        {
            get { return _empresaSite; }
        }

        public string EmpresaUF
        {
            get { return _empresaUF; }
        }

        public bool EmpresaExcluido
        {
            get { return _empresaExcluido; }
        }

        public bool EmpresaOiapp
        {
            get { return _empresaOiapp; }
        }

        public bool EmpresaOiva
        {
            get { return _empresaOiva; }
        }

        public bool EmpresaLi
        {
            get { return _empresaLi; }
        }

        public string EmpresaNumeroOiapp
        {
            get { return _empresaNumeroOiapp; }
        }

        public string EmpresaNumeroOiva
        {
            get { return _empresaNumeroOiva; }
        }

        public string EmpresaNumeroLi
        {
            get { return _empresaNumeroLi; }
        }

        public string EmpresaCarimbo
        {
            get { return _empresaCarimbo; }
        }

        public string EmpresaTipoTelefone1
        {
            get { return _empresaTipoTelefone1; }
        }

        public string EmpresaTipoTelefone2
        {
            get { return _empresaTipoTelefone2; }
        }

        public string EmpresaTipoTelefone3
        {
            get { return _empresaTipoTelefone3; }
        }

        public byte[] EmpresaLogoMarca
        {
            get { return _empresaLogoMarca; }
        }

        /// <summary>
        /// Detalhes das inspeções realizadas
        /// </summary>
        [XmlIgnore]
        public OrdemServicoItemViewListInfo ListaInspecoesRealizadas
        {
            // Marked XmlIgnore, so it is left out of XML serialization. GetDataSetRepresentation
            // exports ListaRetorno instead.
            get { return _listaInspecoesRealizadas; }
        }

        public List<InspecoesRealizadasDTO> ListaRetorno
        {
            // Null when no company record was found.
            get { return _listaRetorno; }
        }

        /// <summary>
        /// Lista do totalizador
        /// </summary>
        public OrdemServicoItemTotalViewListInfo ListaItem
        {
            get { return _listaItem; }
        }

        #endregion

        #region Construtor

        /// <summary>
        /// The order matters here. The company lookup has to succeed before anything else, because
        /// its id scopes the parameters, the totals and the item query. The totals are loaded
        /// before the items. Company fields are copied only after Totalizador has run.
        /// </summary>
        private InspecoesRealizadasRel(OrdemServicoItemPesquisa pesquisar)
        {
            // When TryParse fails it leaves the out value at DateTime.MinValue. The start-date
            // test further down relies on that.
            DateTime dataDe, dataAte;
            DateTime.TryParse(pesquisar.DataAberturaDe, out dataDe);
            DateTime.TryParse(pesquisar.DataAberturaAte, out dataAte);

            // Uses the principal company id of the signed-in user. Only the first matching record
            // is used.
            EmpresaDadoGarrariaComFinanceiroViewListInfo dadosLista = EmpresaDadoGarrariaComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(SivppPrincipal.UserIdentity.PrincipalEmpresaId);
            EmpresaDadoGarrariaComFinanceiroViewChildInfo dadosEmpresa = null;

            if (dadosLista.Count > 0) //Encontrado
            { dadosEmpresa = dadosLista[0]; }

            // Returning here leaves every field at its initial value, and all three lists stay
            // null.
            if (dadosEmpresa == null)
            { return; }
            // Writes into the caller's search object, so the item query below runs against this
            // company's id. The caller sees the changed value afterwards.
            pesquisar.Principal_EmpresasId = dadosEmpresa.Principal_EmpresasId;

            // The parameters are read only for the logo.
            ParametroViewListInfo oParam = ParametroViewListInfo.GetByEmpresaId(dadosEmpresa.Principal_EmpresasId);
            ParametroViewChildInfo pParam = null;

            if (oParam.Count > 0)
            { pParam = oParam[0]; }

            // Created after the guard, so an empty list (rather than null) means a company was
            // found but no items matched.
            _listaRetorno = new List<InspecoesRealizadasDTO>();

            // With a start date given, totals cover the two parsed dates. Otherwise they cover
            // today to today. For example, DataAberturaDe "" parses to MinValue, so the second
            // call is made with InternalDateTime.Now for both dates.
            if (dataDe > DateTime.MinValue)
            { _listaItem = OrdemServicoItemTotalViewListInfo.GetBy(dadosEmpresa.Principal_EmpresasId, dataDe, dataAte); }
            else
            { _listaItem = OrdemServicoItemTotalViewListInfo.GetBy(dadosEmpresa.Principal_EmpresasId, InternalDateTime.Now, InternalDateTime.Now); }

            // Searching by opening date calls the three-argument Get with this criterion and 0, 0.
            // Clearing it in the due-date branch switches the call to the single-argument Get.
            string criterio = "DataAbertura";

            if (!string.IsNullOrEmpty(pesquisar.DataAberturaDe))
            {
                if (!pesquisar.Situacao.Equals("T"))
                { _situacao = pesquisar.Situacao; }
                else
                { _situacao = "Todos"; }

                _dataPesquisaDe = pesquisar.DataAberturaDe;
                _dataPesquisaAte = pesquisar.DataAberturaAte;
            }
            else
            {
                _dataPesquisaAte = pesquisar.DataVencimentoAte;
                _dataPesquisaDe = pesquisar.DataVencimentoDe;

                if (string.IsNullOrEmpty(pesquisar.TipoServico))
                { _tipoServico = "Todos"; }
                else
                { _tipoServico = pesquisar.TipoServico; }

                criterio = string.Empty;
            }

            if (!string.IsNullOrEmpty(criterio))
            { _listaInspecoesRealizadas = OrdemServicoItemViewListInfo.Get(pesquisar, criterio, 0, 0); }
            else
            { _listaInspecoesRealizadas = OrdemServicoItemViewListInfo.Get(pesquisar); }

            // Builds the DTO list with one entry per item.
            foreach (OrdemServicoItemViewChildInfo item in _listaInspecoesRealizadas)
            {
                _listaRetorno.Add(InspecoesRealizadasDTO.New(item));
            }

            // Adds onto the counter fields, so it must not be called a second time on the same
            // instance.
            Totalizador(_listaInspecoesRealizadas);

            // Plain copy of the company record into the report fields.
            _empresaBairro = dadosEmpresa.Bairro;
            _empresaCarimbo = dadosEmpresa.CarimboCIV;
            _empresaCEP = dadosEmpresa.CEP;
            _empresaCnpj = dadosEmpresa.CpfCnpj;
            _empresaComplemento = dadosEmpresa.Complemento;
            _empresaContatoCargo = dadosEmpresa.ContatoCargo;
            _empresaContatoNome = dadosEmpresa.ContatoNome;
            _empresaDataCadastro = dadosEmpresa.DataCadastro;
            _empresaEmail = dadosEmpresa.Email;
            _empresaInscricaoEstadual = dadosEmpresa.InscricaoEstadual;
            _empresaInscricaoMunicipal = dadosEmpresa.InscricaoMunicipal;
            _empresaLi = dadosEmpresa.Li;
            _empresaLogradouro = dadosEmpresa.Logradouro;
            _empresaMunicipio = dadosEmpresa.Municipio;
            _empresaMunicipioCodigo = dadosEmpresa.MunicipioCodigoIBGE;
            _empresaNomeFantasia = dadosEmpresa.NomeFantasia;
            _empresaNomeIdentificacaoRapida = dadosEmpresa.NomeIdentificacaoRapida;
            _empresaNumero = dadosEmpresa.Numero;
            _empresaNumeroLi = dadosEmpresa.NumeroLi;
            _empresaNumeroOiapp = dadosEmpresa.NumeroOiapp;
            _empresaNumeroOiva = dadosEmpresa.NumeroOiva;
            _empresaObservacoes = dadosEmpresa.Observacoes;
            _empresaOiapp = dadosEmpresa.Oiapp;
            _empresaOiva = dadosEmpresa.Oiva;
            _empresaRazaoSocial = dadosEmpresa.NomeRazaoSocial;
            _empresaSite = dadosEmpresa.Site;
            _empresaAtivo = dadosEmpresa.Ativo;
            _empresaTelefone1 = dadosEmpresa.Telefone1;
            _empresaTelefone1Completo = string.Format("({0}) - {1}", dadosEmpresa.Telefone1DDD, dadosEmpresa.Telefone1);
            _empresaTelefone1DDD = dadosEmpresa.Telefone1DDD;
            _empresaTelefone2 = dadosEmpresa.Telefone2;
            _empresaTelefone2Completo = string.Format("({0}) - {1}", dadosEmpresa.Telefone2DDD, dadosEmpresa.Telefone2);
            _empresaTelefone2DDD = dadosEmpresa.Telefone2DDD;
            _empresaTelefone3 = dadosEmpresa.Telefone3;
            _empresaTelefone3Completo = string.Format("({0}) - {1}", dadosEmpresa.Telefone3DDD, dadosEmpresa.Telefone3);
            _empresaTelefone3DDD = dadosEmpresa.Telefone3DDD;
            // The phone type values are stored as text through ToString().
            _empresaTipoTelefone1 = dadosEmpresa.Telefone1Tipo.ToString();
            _empresaTipoTelefone2 = dadosEmpresa.Telefone2Tipo.ToString();
            _empresaTipoTelefone3 = dadosEmpresa.Telefone3Tipo.ToString();
            _empresaUF = dadosEmpresa.UF;

            // Without parameters the logo stays null.
            if (pParam != null)
            { _empresaLogoMarca = pParam.Logomarca; }
        }

        /// <summary>
        /// Public entry point. Each call runs every query in the constructor again.
        /// </summary>
        public static InspecoesRealizadasRel GetInspecoesRealizadas(OrdemServicoItemPesquisa pesquisar)
        {
            return new InspecoesRealizadasRel(pesquisar);
        }

        /// <summary>
        /// Retorna o DataSet que representa as informações do objeto.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            // Three tables are filled: "Inspecoes" from this object's properties, "InspecoesItens"
            // from the DTO list and "ItemTotalizador" from the totals list.
            ObjectAdapter _adapter = new ObjectAdapter();
            DataSet _ds = new DataSet("InspecoesRealizadasDataSet");

            _adapter.Fill(_ds, "Inspecoes", this);
            _adapter.Fill(_ds, "InspecoesItens", _listaRetorno);
            _adapter.Fill(_ds, "ItemTotalizador", _listaItem);

            return _ds;
        }

        public DataSet SaveXmlSchema(string fileName)
        {
            // Builds the full DataSet, including its data, before writing the schema. It returns
            // that DataSet as well.
            DataSet ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);
            return ds;
        }

        /// <summary>
        /// Rows whose TipoServico is exactly "CIPP" or "CIV" are counted as such; every row counts in
        /// the totals. Sums use ValorLiquido, so with rows CIPP 100, CIV 50 and OUTROS 20 the totals
        /// are 1/100, 1/50 and 3/170.
        /// </summary>
        private void Totalizador(OrdemServicoItemViewListInfo inspecoes)
        {
            foreach (OrdemServicoItemViewChildInfo item in inspecoes)
            {
                // Exact string match against the enum names. A value such as "cipp" in lowercase
                // falls through both branches and counts only toward the totals.
                if (item.TipoServico.Equals(TipoServicoGarrariaEnum.CIPP.ToString()))
                {
                    _qtdCipp++;
                    _valorCipp += item.ValorLiquido;
                }
                else if (item.TipoServico.Equals(TipoServicoGarrariaEnum.CIV.ToString()))
                {
                    _qtdCiv++;
                    _valorCiv += item.ValorLiquido;
                }

                // Runs for every row, whatever its type, so QtdTotal always equals the number of
                // items.
                _qtdTotal++;
                _valorTotal += item.ValorLiquido;
            }
        }

        #endregion

        #region Classes

        /// <summary>
        /// Serializable holder for a quantity, a service name and a value. All three can be set
        /// freely.
        /// </summary>
        [Serializable]
        public class ItemTotal
        {
            private int _quantidade;
            private string _servico = string.Empty;
            private decimal _valor;

            public int Quantidade
            {
                get { return _quantidade; }
                set { _quantidade = value; }
            }

            public string Servico
            {
                get { return _servico; }
                set { _servico = value; }
            }

            public decimal Valor
            {
                get { return _valor; }
                set { _valor = value; }
            }
        }

        #endregion
    }
}
