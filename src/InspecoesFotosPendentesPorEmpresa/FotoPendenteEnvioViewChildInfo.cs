using System;
using Csla;
using Csla.Data;
using SIVPP.Library;

namespace SIVPP.Library.InspecoesFotosPendentesPorEmpresa
{
    [Serializable]
    public class FotoPendenteEnvioViewChildInfo : ReadOnlyBase<FotoPendenteEnvioViewChildInfo>
    {
        [System.ComponentModel.DataObjectField(true, false)]
        public DateTime FalhaEnvioDataHora
        {
            get { return _falhaEnvioDataHora.Date; }
        }

        /// <summary>
        /// Data e hora em que ocorreu da falha.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public string FalhaEnvioDataHoraString
        {
            get { return _falhaEnvioDataHora.Text; }
        }
        private string _mensagemEmissaoFotoWS = string.Empty;
        public string MensagemEmissaoFotoWS
        {
            get { return _mensagemEmissaoFotoWS; }
        }

        private Guid _empresaId = Guid.Empty;
        public Guid EmpresaId
        {
            get { return _empresaId; }
        }

        protected override object GetIdValue()
        {
            return _falhaEnvioDataHora;
        }

        /// <summary>
        /// Recupera o valor da propriedade IncluidoDataHora
        /// </summary>
        public DateTime IncluidoDataHora
        {
            get { return _incluidoDataHora.Date; }
        }

        internal static FotoPendenteEnvioViewChildInfo Get(SafeDataReader dr)
        {
            return new FotoPendenteEnvioViewChildInfo(dr);
        }
        #region Fields

        private Csla.SmartDate _falhaEnvioDataHora = new Csla.SmartDate(true);
        private Csla.SmartDate _incluidoDataHora = new Csla.SmartDate(true);

        #endregion
        #region Constructors

        /// <summary>
        /// Cria uma instância de FotoPendenteEnvioViewChildInfo a partir
        /// do dr justando os valores das propriedades do objeto 
        /// com os valores passados 
        /// </summary>
        /// <param name="dr">dr contendo os dados que serão atribuídos às propriedades do objeto </param>
        private FotoPendenteEnvioViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion
        #region Data Access Portal

        /// <summary>
        /// Atribui os valores das propriedades das colunas do objeto retornado do banco de dados
        /// a propriedade do objeto para retorno
        /// </summary>
        /// <param name="dr">Objeto SafeDataReader com o qual as propriedades serão setadas</param>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            this.FetchChildren(dr);
        }

        #region Fetch Object

        /// <summary>
        /// Atribui os valores das propriedades das colunas do objeto retornado do banco de dados
        /// </summary>
        /// <param name="dr">Objeto com o qual os dados serão populados</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _falhaEnvioDataHora = dr.GetSmartDate("FalhaEnvioDataHora", _falhaEnvioDataHora.EmptyIsMin, System.DateTimeKind.Local);
                _mensagemEmissaoFotoWS = dr.GetString("MensagemEmissaoFotoWS");
                _empresaId = dr.GetGuid("EmpresaId");
                _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, System.DateTimeKind.Local);
            }
            catch (Exception e)
            {
                throw new Csla.DataReaderException(e);
            }

        }
        #endregion
        #region Fetch Children
        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion
        #endregion
    }
}
