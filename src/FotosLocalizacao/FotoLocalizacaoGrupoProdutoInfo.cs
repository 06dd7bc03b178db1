/*
 * Read-only record linking a photo location code to a product group, with a required flag. The
 * View attribute names the database view, and GetConnector supplies Database.SIVPP for it. The
 * class declares only data, the connector and the identity; its constructor is protected and every
 * setter is private.
 */
using System;
using CoreLibrary.Connector;
using CoreLibrary.Business;
using OtimizaCsla;
using Csla.Data;

namespace SIVPP.Library.FotosLocalizacao
{
    [Serializable()]    
    [View("SIVPP_FotosLocalizacoesGruposProdutos_View")]
    public class FotoLocalizacaoGrupoProdutoInfo : OtmReadOnlyBase<FotoLocalizacaoGrupoProdutoInfo>
    {
        #region OtmFactory
        public override OtmSqlConnector GetConnector()
        {
            return Database.SIVPP;
        }
        #endregion

        #region Propriedades de Negócio

        public Guid Id { get; private set; }

        public string FotoCodigo { get; private set; } = string.Empty;

        public string Grupo { get; private set; } = string.Empty;

        public Boolean Obrigatoria { get; private set; } = false;
        
        public Guid GrupoProdutoId { get; private set; }

        #endregion

        #region ID do Objeto

        protected override object GetIdValue()
        {
           // The row Id is this object's CSLA identity.
           return Id;
        }

        #endregion

        #region Construtor

        protected FotoLocalizacaoGrupoProdutoInfo() { }

        #endregion
    }
}
