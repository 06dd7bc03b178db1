/*
 * Holds the three decimal amounts ValorLiquido, ValorTotal and ValorDesconto. Only code in the
 * same assembly can set them, through the internal setters, and no amount is derived from another
 * here.
 */
using System;

namespace SIVPP.Library.OrdemServico.OrdemServicoItem
{
    [Serializable()]
    public class OrdemServicoItemTotalizador
    {
        #region " Attributes "

        private decimal _valorLiquido;
        private decimal _valorTotal;
        private decimal _valorDesconto;

        #endregion

        #region " Properties "

        public decimal ValorLiquido
        {
            get { return _valorLiquido; }
            internal set { _valorLiquido = value; }
        }

        public decimal ValorTotal
        {
            get { return _valorTotal; }
            internal set { _valorTotal = value; }
        }

        public decimal ValorDesconto
        {
            get { return _valorDesconto; }
            internal set { _valorDesconto = value; }
        }
        #endregion
    }
}
