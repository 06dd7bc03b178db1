/*
 * Read-only snapshot of one database row that carries the Id, ServicoId, AreaId and Ordem values
 * plus area name, folder and file-naming fields. It is filled entirely from a SafeDataReader. The
 * internal Get factory passes the reader to the private constructor, which calls Fetch.
 * FetchObject copies eleven columns into fields, and the properties only expose them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;

namespace SIVPP.Library.Servico
{
    [Serializable()]
    public class ServicoAreaViewChildInfo : ReadOnlyBase<ServicoAreaViewChildInfo>
    {

        #region Business Methods

        /// <summary>
        /// These defaults hold only until FetchObject runs, which happens inside the constructor.
        /// </summary>
        private System.Guid _id = System.Guid.Empty;
        private System.Guid _servicoId = System.Guid.Empty;
        private System.Guid _areaId = System.Guid.Empty;
        private string _nomeArea = string.Empty;
        private string _pastaVideos = string.Empty;
        private bool _ativo = false;
        private bool _subPastaEspecifica = false;
        private string _descricaoSubPasta = string.Empty;
        private bool _nomeArquivoEspecifico = false;
        private string _descricaoNomeArquivo = string.Empty;
        private int _ordem = 0;

        [DataObjectField(true, false)]
        public System.Guid Id
        {
            get
            {
                return _id;
            }
        }

        public System.Guid ServicoId
        {
            get
            {
                return _servicoId;
            }
        }

        public System.Guid AreaId
        {
            get
            {
                return _areaId;
            }
        }

        public int Ordem
        {
            get
            {
                return _ordem;
            }
        }

        public string NomeArea
        {
            get
            {
                return _nomeArea;
            }
        }

        public string PastaVideos
        {
            get
            {
                return _pastaVideos;
            }
        }

        public bool Ativo
        {
            get
            {
                return _ativo;
            }
        }

        public bool SubPastaEspecifica
        {
            get
            {
                return _subPastaEspecifica;
            }
        }

        public string DescricaoSubPasta
        {
            get
            {
                return _descricaoSubPasta;
            }
        }

        public bool NomeArquivoEspecifico
        {
            get
            {
                return _nomeArquivoEspecifico;
            }
        }

        public string DescricaoNomeArquivo
        {
            get
            {
                return _descricaoNomeArquivo;
            }
        }

        /// <summary>
        /// The Id column value serves as the object's identity for CSLA.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// The reader must already be positioned on a row. The caller keeps ownership of the reader
        /// and advances it between calls.
        /// </summary>
        internal static ServicoAreaViewChildInfo Get(SafeDataReader dr)
        {
            return new ServicoAreaViewChildInfo(dr);
        }

        private ServicoAreaViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion
        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// All eleven columns must be present with matching types. Any read error, such as a
        /// missing column, is rethrown as DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _servicoId = dr.GetGuid("ServicoId");
                _areaId = dr.GetGuid("AreaId");
                _ordem = dr.GetInt32("Ordem");
                _nomeArea = dr.GetString("NomeArea");
                _pastaVideos = dr.GetString("PastaVideos");
                _ativo = dr.GetBoolean("Ativo");
                _subPastaEspecifica = dr.GetBoolean("SubPastaEspecifica");
                _descricaoSubPasta = dr.GetString("DescricaoSubPasta");
                _nomeArquivoEspecifico = dr.GetBoolean("NomeArquivoEspecifico");
                _descricaoNomeArquivo = dr.GetString("DescricaoNomeArquivo");
            }
            catch (Exception e)
            {
                throw new DataReaderException(e);
            }
        }

        /// <summary>
        /// Has no body, so nothing beyond the single row is loaded.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        { }
        #endregion
    }
}
