using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIVPP.Library.DocumentosPadroes
{
    public partial class DocumentoPadraoViewListInfo
    {
        #region MÉTODOS

        #region CONSTRUTORES

        /// <summary>
        /// Obtém uma lista deste tipo com o filtro informado e trata possíveis erros.
        /// </summary>
        public static bool TryGet(string filter, out DocumentoPadraoViewListInfo businessObject, out Mensagem mensagem)
        {
            mensagem = null;
            businessObject = null;

            try
            {
                businessObject = Get(filter);
                return true;
            }
            catch(Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, out mensagem);
                return false;
            }
        }
        /// <summary>
        /// Obtém uma lista deste tipo com o filtro informado e trata possíveis erros.
        /// </summary>
        public static bool TryGet(string filter, string sortOrder, out DocumentoPadraoViewListInfo businessObject, out Mensagem mensagem)
        {
            mensagem = null;
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder);
                return true;
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, out mensagem);
                return false;
            }
        }
        /// <summary>
        /// Obtém uma lista deste tipo com o filtro informado e trata possíveis erros.
        /// </summary>
        public static bool TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out DocumentoPadraoViewListInfo businessObject, out Mensagem mensagem)
        {
            mensagem = null;
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
                return true;
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, out mensagem);
                return false;
            }
        }
        /// <summary>
        /// Obtém uma lista deste tipo com o filtro informado e trata possíveis erros.
        /// </summary>
        public static bool TryGetById(Guid id, out DocumentoPadraoViewListInfo businessObject, out Mensagem mensagem)
        {
            mensagem = null;
            businessObject = null;

            try
            {
                businessObject = GetById(id);
                return true;
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, out mensagem);
                return false;
            }
        }
        /// <summary>
        /// Obtém a quantidade de itens com o filtro informado e trata possíveis erros.
        /// </summary>
        public static bool TryGetCount(string filter, out int count, out Mensagem mensagem)
        {
            mensagem = null;
            count = 0;

            try
            {
                count = GetCount(filter);
                return true;
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, out mensagem);
                return false;
            }
        }

        #endregion // CONSTRUTORES

        #endregion // MÉTODOS
    }
}
