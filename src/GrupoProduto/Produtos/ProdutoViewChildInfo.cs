/*
 * Holds one product row as a read-only item of ProdutoViewListInfo, filled from whichever row the
 * given SafeDataReader is on. The list calls Get after each successful Read, and this class never
 * advances the reader itself.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Data;

namespace SIVPP.Library.GrupoProduto.Produtos
{
    /// <summary>
    /// Representa as informações gerais de uma entidade Produto
    /// </summary>
    [Serializable]
    public class ProdutoViewChildInfo : ReadOnlyBase<ProdutoViewChildInfo>
    {
        private Guid _id = Guid.Empty;
        private Guid _sIVPP_GruposProdutosPerigososId = Guid.Empty;
        private string _nome = string.Empty;
        private bool _situacao;

        /// <summary>
        /// Id Chave primária
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public Guid SIVPP_GruposProdutosPerigososId
        {
            get { return _sIVPP_GruposProdutosPerigososId; }
        }

        /// <summary>
        /// Nome
        /// </summary>
        public string Nome
        {
            get { return _nome; }
        }
       
        /// <summary>
        /// Situacao
        /// </summary>
        public bool Situacao
        {
            get { return _situacao; }
        }
       
        /// <summary>
        /// Retorna uma chave primária
        /// </summary>
        /// <returns>Chave primária</returns>
        protected override object GetIdValue()
        {
            // The base class uses this key for identity comparisons between items.
            return _id;
        }

        internal static ProdutoViewChildInfo Get(SafeDataReader dr)
        {
            return new ProdutoViewChildInfo(dr);
        }

        private ProdutoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Any failure reading the four columns, such as a missing column or a wrong type, is
        /// wrapped in DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _sIVPP_GruposProdutosPerigososId = dr.GetGuid("SIVPP_GruposProdutosPerigososId");
                _nome = dr.GetString("Nome");
                _situacao = dr.GetBoolean("Situacao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
    }
}
