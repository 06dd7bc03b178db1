/*
 * Read-only record of a service photo location: its code, its name, whether the photo is
 * mandatory, and when it was included and last changed. It is bound to the
 * SIVPP_ServicosFotosLocalizacoes_View view through ViewAttribute, and GetConnector points the
 * OtmReadOnlyBase loading at the SIVPP database.
 */
using System;
using System.Data.SqlClient;
using CoreLibrary.Business;
using CoreLibrary.Connector;
using PrincipalLibrary.Historicos;
using Csla;
using OtimizaCsla;

namespace SIVPP.Library.Servico
{
    [Serializable()]
    [ViewAttribute("SIVPP_ServicosFotosLocalizacoes_View")]
    public class ServicoFotoLocalizacaoInfo : OtmReadOnlyBase<ServicoFotoLocalizacaoInfo>
    {
        #region Business Methods

        #region Propriedades

        public override OtmSqlConnector GetConnector()
        {
            return Database.SIVPP;
        }

        public Guid Id 
        {
            get; 
            private set;
        }

        public Guid SIVPP_ServicoId
        {
            get;
            private set;
        }

        public string FotoCodigo
        {
            get;
            private set;
        }

        public string FotoNome
        {
            get;
            private set;
        }

        /// <summary>
        /// Unlike the other properties, this one has a public setter.
        /// </summary>
        public bool FotoObrigatoria
        {
            get;
            set;
        }

        #region Inclusao/Alteracao

        public DateTime IncluidoDataHora
        {
            get;
            private set;
        }

        public DateTime UltimaAlteracaoDataHora
        {
            get;
            private set;
        }
        #endregion

        #endregion

        #region Construtor

        /// <summary>
        /// The two strings start empty rather than null.
        /// </summary>
        protected ServicoFotoLocalizacaoInfo()
        {
            FotoNome = String.Empty;
            FotoCodigo = String.Empty;
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Id is the identity value that CSLA uses for this object.
        /// </summary>
        protected override Object GetIdValue()
        {
            return this.Id;
        }
        #endregion

        #endregion

    }

}
