using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;


namespace SIVPP.Library.DocumentosPadroes
{
    [Serializable()]
    public class DocumentoPadraoViewChildInfo : ReadOnlyBase<DocumentoPadraoViewChildInfo>
	{
        #region INSTÂNCIAS
        private Guid _id = Guid.Empty;
        private Guid _principal_GrupoGerencialId = Guid.Empty;
        private string _tipo = string.Empty;
        private string _titulo = string.Empty;
        private bool _possuiVencimento;
        private string _principal_GrupoGerencialNome = string.Empty;
        #endregion // INSTÂNCIAS

        #region PROPRIEDADES

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }
        
        
        public Guid Principal_GrupoGerencialId
        {
            get { return _principal_GrupoGerencialId; }
        }
        
        
        public string Tipo
        {
            get { return _tipo; }
        }
        
        
        public string Titulo
        {
            get { return _titulo; }
        }
        
        public bool PossuiVencimento
        {
            get { return _possuiVencimento; }
        }

        public string PossuiVencimentoString
        {
            get { if (_possuiVencimento) { return "SIM"; } else { return "NÃO"; } }
        }

        public string Principal_GrupoGerencialNome
        {
            get { return _principal_GrupoGerencialNome; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion // PROPRIEDADES

        /// <summary>
        /// Obtém um DocumentoPadraoViewChildInfo carregando os dados gerenciais através do SafeDataReader.
        /// </summary>
        internal static DocumentoPadraoViewChildInfo Get(SafeDataReader dr)
        {
            return new DocumentoPadraoViewChildInfo(dr);
        }
        /// <summary>
        /// Completa as informações deste DocumentoPadraoViewChildInfo instanciado a partir do get de DocumentoPadraoViewListInfo.
        /// </summary>
        private DocumentoPadraoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        /// <summary>
        /// Carrega as informações deste objeto e seus filhos caso exista.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            // Recupera os dados da instância.
            FetchObject(dr);
            // Recupera os dados dos objetos filhos.
            FetchChildren(dr);
        }
        /// <summary>
        /// Preenche o objeto genérico com os dados da entidade referente (lista interna).
        /// </summary>
        /// <param name="dr">Ponteiro do banco de dados.</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Campo Chave Primária.
                _id = dr.GetGuid("Id");
                _principal_GrupoGerencialId = dr.GetGuid("Principal_GrupoGerencialId");
                _tipo = dr.GetString("Tipo");
                _titulo = dr.GetString("Titulo");
                _possuiVencimento = dr.GetBoolean("PossuiVencimento");
                _principal_GrupoGerencialNome = dr.GetString("Principal_GrupoGerencialNome");
            }
            catch (Exception ex)
            {
                throw new Csla.DataReaderException(ex);
            }
        }
        /// <summary>
        /// Preenche os objetos filhos deste objeto genérico caso eles existam (lista interna).
        /// </summary>
        /// <param name="dr">Ponteiro do banco de dados.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }
	}
}
