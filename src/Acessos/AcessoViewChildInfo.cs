/*
 * Holds one read-only access entry filled from the current row of a SafeDataReader. The internal
 * Get factory is the only way to build one. It runs the private constructor, which calls Fetch.
 * Fetch copies each column into its field through FetchObject and then calls the empty
 * FetchChildren hook. Every property only returns a field, except EnderecoFormatado, which joins
 * the protocol and the address. The object's identity for the CSLA base class is the region
 * string, not AcessoId.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Data;
using OtimizaCoreSF;
using Otimiza;

namespace SIVPP.Library.Acessos
{
    [Serializable()]
    public class AcessoViewChildInfo : ReadOnlyBase<AcessoViewChildInfo>
    {
        #region Business Methods

        /// <summary>
        /// Region name. GetIdValue also returns this value, so it serves as the object's identity.
        /// </summary>
        private string _regiao = string.Empty;

        /// <summary>
        /// Marks Regiao as the key column for data-bound designers; the second argument says it is
        /// not a database-generated identity.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public string Regiao
        {
            get { return _regiao; }
        }

        private string _protocolo = string.Empty;

        public string Protocolo
        {
            get { return _protocolo; }
        }

        private string _endereco = string.Empty;

        public string Endereco
        {
            get { return _endereco; }
        }

        public string EnderecoFormatado
        {
            get { return string.Format("{0}://{1}/", _protocolo, _endereco); }
        }

        private string _nome = string.Empty;

        public string Nome
        {
            get { return _nome; }
        }

        private int _prioridade = 0;

        public int Prioridade
        {
            get { return _prioridade; }
        }

        private bool _situacao = false;

        public bool Situacao
        {
            get { return _situacao; }
        }

        private Guid _acessoId = Guid.Empty;

        public Guid AcessoId
        {
            get { return _acessoId; }
        }

        private bool _wsstorage = false;

        public bool WSStorage
        {
            get { return _wsstorage; }
        }

        private bool _sivppwebService = false;

        public bool SIVPPWebService
        {
            get { return _sivppwebService; }
        }

        private bool _acessoSIVPPNews = false;

        public bool AcessoSIVPPNews
        {
            get { return _acessoSIVPPNews; }
        }

        protected override object GetIdValue()
        {
            return _regiao;
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Método executado durante o processo de recuperação do registro, usado para transferir os valores do SafeDataReader para os campos do Objeto de Negócio 
        /// </summary>
        /// <param name="dr">SafeDataReader contendo os dados que serão transferidos</param>
        internal static AcessoViewChildInfo Get(SafeDataReader dr)
        {
            // The caller must already have advanced the reader onto a row; nothing here calls
            // Read.
            return new AcessoViewChildInfo(dr);
        }

        private AcessoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            // Chamada para recuperar os campos da tabela principal
            FetchObject(dr);
            // Chamada para recuperar os campos das tabelas ligadas
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // A missing column or a type mismatch ends the read and is rethrown as
            // DataReaderException, so the constructor fails and no half-filled object is returned.
            try
            {
                _regiao = dr.GetString("Regiao");
                _protocolo = dr.GetString("Protocolo");
                _endereco = dr.GetString("Endereco");
                _nome = dr.GetString("Nome");
                _prioridade = dr.GetInt32("Prioridade");
                _situacao = dr.GetBoolean("Situacao");
                _acessoId = dr.GetGuid("AcessoId");
                _wsstorage = dr.GetBoolean("WSStorage");
                _sivppwebService = dr.GetBoolean("SIVPPWebService");
                _acessoSIVPPNews = dr.GetBoolean("AcessoSIVPPNews");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
            // Chamar chamar método para buscar os filhos, caso algo precise ser feito 
        }

        #endregion
    }
}
