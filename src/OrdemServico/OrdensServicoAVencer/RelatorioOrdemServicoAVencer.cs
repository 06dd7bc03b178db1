/*
 * Merges the due-order list into one OrdemServicoAVencerItens per NumeroOs.
 * GetOrdemServicoAVencerItens fetches the list through TryGet with a fixed descending sort. Only
 * on success does it pass the list to the private constructor. ObterItens walks the rows in that
 * order, adding an item for each new NumeroOs and folding later rows into the existing item.
 */
using System.Collections.Generic;
using System.Linq;
using Csla;
using OtimizaCoreSF;

namespace SIVPP.Library.OrdemServico.OrdensServicoAVencer
{
    public class RelatorioOrdemServicoAVencer : Csla.ReadOnlyBase<RelatorioOrdemServicoAVencer>
    {
        List<OrdemServicoAVencerItens> _relatorioItensOrdemServicoAVencer = new List<OrdemServicoAVencerItens>();

        public List<OrdemServicoAVencerItens> RelatorioItensOrdemServicoAVencer
        {
            get { return _relatorioItensOrdemServicoAVencer; }
        }

        protected override object GetIdValue()
        {
            return null;
        }

        private RelatorioOrdemServicoAVencer(OrdemServicoAVencerViewListInfo listInfo)
        {
            ObterItens(listInfo);
        }

        private void ObterItens(OrdemServicoAVencerViewListInfo listInfo)
        {
            foreach (OrdemServicoAVencerViewChildInfo child in listInfo)
            {
                // A linear search over the items built so far, so the merge cost grows with the
                // square of the row count. String Equals makes the match ordinal and
                // case-sensitive.
                IEnumerable<OrdemServicoAVencerItens> result = _relatorioItensOrdemServicoAVencer.Where(item => item.NumeroOs.Equals(child.NumeroOs));

                if (result.Count() > 0)
                {
                    // A later row adds its Valor to the existing item and sets the flag matching
                    // its TipoServico. A type outside the four listed strings adds value but sets
                    // no flag. Example: rows for one order with CIV 100 then CIPP 50 leave one
                    // item whose ValorOs gained 50 from the second row, with PossuiCipp true.
                    result.First().ValorOs += child.Valor;

                    if (child.TipoServico.Equals("CIV"))
                        result.First().PossuiCiv = true;
                    else if (child.TipoServico.Equals("CIPP"))
                        result.First().PossuiCipp = true;
                    else if (child.TipoServico.Equals("OUTROS"))
                        result.First().PossuiOutros = true;
                    else if (child.TipoServico.Equals("Descontaminacao"))
                        result.First().PossuiDescontaminacao = true;
                }
                else
                {
                    _relatorioItensOrdemServicoAVencer.Add(new OrdemServicoAVencerItens(child));
                }
            }
        }

        #region["Pesquisa"]

        public static OtimizaCoreSF.Mensagem GetOrdemServicoAVencerItens(OrdemServicoAVencerPesquisa pesquisa,
            out RelatorioOrdemServicoAVencer relatorio)
        {
            relatorio = null;
            OrdemServicoAVencerViewListInfo listInfo = null;

            // The fixed sort puts items in order of each order's first row, by DataVencimento then
            // NumeroOs, both descending.
            Mensagem mensagem = OrdemServicoAVencerViewListInfo.TryGet(pesquisa.GetFilter(),
                "DataVencimento desc, NumeroOs desc",
                out listInfo);

            // On failure relatorio stays null and the Mensagem from TryGet is returned unchanged.
            if (!mensagem.Sucesso)
                return mensagem;

            relatorio = new RelatorioOrdemServicoAVencer(listInfo);

            return mensagem;
        }
        #endregion

    }

}
