/*
 * Builds the service-order item report for the signed-in user's company, entirely inside a private
 * constructor reached through GetOrdemServico. After finding the company, it loads the items for
 * the search as given, sums their gross, net and discount values, and loads a totals list for a
 * date range. It also copies the company name, CNPJ, stamp, logo and the filter values. If no
 * company is found nothing is loaded and every field keeps its default. GetDataSetRepresentation
 * and SaveXmlSchema export the result as a three-table DataSet.
 */
using System;
using System.Data;
using System.Xml.Serialization;

using Csla;

using OtimizaCsla;
using OtimizaCsla.Data;

using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.Security;
using SIVPP.Library.Empresas.EmpresasDadosGarraria;
using SIVPP.Library.Parametros;

namespace SIVPP.Library.Reports
{
    /// <summary>
    /// Read-only report model behind IDataReport. It can be created only through GetOrdemServico.
    /// </summary>
    [Serializable]
    public class OrdemServicoItemRel : IDataReport
    {
        #region Atributos
        private string _dataAberturaInicial = string.Empty;
        private string _dataAberturaFinal = string.Empty;
        private string _situacao = string.Empty;
        private string _orgaoRazaoSocial = string.Empty;
        private string _orgaoCnpj = string.Empty;
        /// <summary>
        /// Sums over every item of Valor, ValorLiquido and Desconto. They stay zero when no company
        /// is found or no items match.
        /// </summary>
        private decimal _total;
        private decimal _totalLiquido;
        private decimal _totalDesconto;
        /// <summary>
        /// Item rows of the search. Null when no company record exists.
        /// </summary>
        private OrdemServicoItemViewListInfo _ordemServicoList;
        private string _orgaoCarimbo = string.Empty;
        private byte[] _orgaoLogo;
        private OrdemServicoItemTotalViewListInfo _listaItem;
        #endregion

        #region Propriedade
        public decimal Total
        {
            get { return _total; }
        }

        public decimal TotalLiquido
        {
            get { return _totalLiquido; }
        }

        public decimal TotalDesconto
        {
            get { return _totalDesconto; }
        }

        public string DataAberturaInicial
        {
            get { return _dataAberturaInicial; }
        }

        public string DataAberturaFinal
        {
            get { return _dataAberturaFinal; }
        }

        public string Situacao
        {
            get { return _situacao; }
        }

        /// <summary>
        /// Excluded from XML serialization. The items are still exported as a DataSet table.
        /// </summary>
        [XmlIgnore]
        public OrdemServicoItemViewListInfo OrdemServicoList
        {
            get { return _ordemServicoList; }
        }

        public string OrgaoRazaoSocial
        {
            get { return _orgaoRazaoSocial; }
        }

        public string OrgaoCnpj
        {
            get { return _orgaoCnpj; }
        }

        public byte[] OrgaoLogo
        {
            get { return _orgaoLogo; }
        }

        public string OrgaoCarimbo
        {
            get { return _orgaoCarimbo; }
        }

        /// <summary>
        /// Lista de itens
        /// </summary>
        public OrdemServicoItemTotalViewListInfo ListaItem
        {
            get { return _listaItem; }
        }
        #endregion

        #region Construtor
        /// <summary>
        /// Nothing is done unless a company record exists for the user's principal company id.
        /// Unlike the other report, the search object is passed on unchanged.
        /// </summary>
        private OrdemServicoItemRel(OrdemServicoItemPesquisa pesquisar)
        {
            EmpresaDadoGarrariaComFinanceiroViewListInfo dadosLista = EmpresaDadoGarrariaComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(SivppPrincipal.UserIdentity.PrincipalEmpresaId);
            EmpresaDadoGarrariaComFinanceiroViewChildInfo dadosEmpresa = null;

            if (dadosLista.Count > 0) //Encontrado
            { dadosEmpresa = dadosLista[0]; }

            if (dadosEmpresa != null)
            {
                ParametroViewListInfo oParam = ParametroViewListInfo.GetByEmpresaId(dadosEmpresa.Principal_EmpresasId);
                ParametroViewChildInfo pParam = null;

                if (oParam.Count > 0)
                { pParam = oParam[0]; }

                // The search is used exactly as the caller built it.
                _ordemServicoList = OrdemServicoItemViewListInfo.Get(pesquisar);

                // For example, two items of Valor 100, ValorLiquido 90, Desconto 10 and Valor 50,
                // ValorLiquido 50, Desconto 0 give Total 150, TotalLiquido 140 and TotalDesconto
                // 10.
                foreach (OrdemServicoItemViewChildInfo item in _ordemServicoList)
                {
                    _total += item.Valor;
                    _totalLiquido += item.ValorLiquido;
                    _totalDesconto += item.Desconto;
                }

                // The Now defaults are overwritten anyway: TryParse sets the out value to
                // DateTime.MinValue when parsing fails, which is why the check below compares
                // against MinValue. An unparsed end date is set back to the current moment.
                DateTime data = Otimiza.InternalDateTime.Now, dataTe = Otimiza.InternalDateTime.Now;

                DateTime.TryParse(pesquisar.DataAberturaDe, out data);
                if (!DateTime.TryParse(pesquisar.DataAberturaAte, out dataTe))
                { dataTe = Otimiza.InternalDateTime.Now; }

                // Without a parsed start date, the totals cover today only.
                if (data > DateTime.MinValue)
                { _listaItem = OrdemServicoItemTotalViewListInfo.GetBy(dadosEmpresa.Principal_EmpresasId, data, dataTe); }
                else
                { _listaItem = OrdemServicoItemTotalViewListInfo.GetBy(dadosEmpresa.Principal_EmpresasId, Otimiza.InternalDateTime.Now, Otimiza.InternalDateTime.Now); }

                _orgaoRazaoSocial = dadosEmpresa.NomeRazaoSocial;
                _orgaoCnpj = dadosEmpresa.CpfCnpj;

                if (pParam != null)
                { _orgaoLogo = pParam.Logomarca; }

                _orgaoCarimbo = dadosEmpresa.CarimboCIV;
                _dataAberturaInicial = pesquisar.DataAberturaDe;
                _dataAberturaFinal = pesquisar.DataAberturaAte;

                if (!pesquisar.Situacao.Equals("T"))
                { _situacao = pesquisar.Situacao; }
                else
                { _situacao = "Todos"; }
            }
        }

        public static OrdemServicoItemRel GetOrdemServico(OrdemServicoItemPesquisa pesquisar)
        {
            return new OrdemServicoItemRel(pesquisar);
        }

        /// <summary>
        /// Retorna o DataSet que representa as informações do objeto.
        /// </summary>
        public DataSet GetDataSetRepresentation()
        {
            // Fills three tables from this object, the item list and the totals list:
            // "OrdemServicoItemRel", "OrdemServicoListaItemRel" and "ItemTotalizador".
            ObjectAdapter _adapter = new ObjectAdapter();
            DataSet _ds = new DataSet("OrdemServicoItemRel");

            _adapter.Fill(_ds, "OrdemServicoItemRel", this);
            _adapter.Fill(_ds, "OrdemServicoListaItemRel", _ordemServicoList);
            _adapter.Fill(_ds, "ItemTotalizador", _listaItem);

            return _ds;
        }

        public DataSet SaveXmlSchema(string fileName)
        {
            DataSet ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);
            return ds;
        }

        #endregion
    }
}
