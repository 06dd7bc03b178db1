/*
 * Holds one read-only row of pending-photo data: the photo itself, its inspection and status
 * flags, the owning company's details, and the parts of its file path. Instances are built only by
 * the internal Get, which runs Fetch on the current row of a SafeDataReader;
 * FotosNaoEmitidasListInfo calls it once for each row of its stored procedure. FetchObject assigns
 * every field from named columns and rethrows any reader error as DataReaderException.
 * CaminhoArquivoCompleto derives the full path from three of the fetched columns.
 */
using System;
using Csla;
using Csla.Data;
using System.ComponentModel;
using OtimizaCsla;
using CoreLibrary;
using OtimizaCoreSF;

namespace SIVPP.Library.Fotos.NaoEmitidas
{
    /// <summary>
    /// Esta classe é utilizada somente para buscar as fotos que estão pendentes de emissão independente da inspeção.
    /// </summary>
    [Serializable()]
    public class FotosNaoEmitidasChildInfo : ReadOnlyBase<FotosNaoEmitidasChildInfo>
    {
        #region Propriedades de Negócio

        private Guid _id = Guid.Empty;

        /// <summary>
        /// Marks Id as a primary key that is not an identity column, for data-binding designers;
        /// GetIdValue returns the same field.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        private Guid _sivpp_InspecaoId = Guid.Empty;
        public Guid SIVPP_InspecaoId
        {
            get
            {
                return _sivpp_InspecaoId;
            }
        }

        private Guid _sivpp_IncluidoUsuarioId = Guid.Empty;
        public Guid SIVPP_IncluidoUsuarioId
        {
            get
            {
                return _sivpp_IncluidoUsuarioId;
            }
        }

        private string _localizacaoCodigo = string.Empty;
        public string LocalizacaoCodigo
        {
            get
            {
                return _localizacaoCodigo;
            }
        }

        private string _imagemNome = string.Empty;
        public string ImagemNome
        {
            get
            {
                return _imagemNome;
            }
        }

        private string _hash = string.Empty;
        public string Hash
        {
            get
            {
                return _hash;
            }
        }

        /// <summary>
        /// SmartDate(true) treats an empty date as DateTime.MinValue, and FetchObject reuses that
        /// setting when it reads the column.
        /// </summary>
        private SmartDate _incluidoDataHora = new SmartDate(true);
        public DateTime IncluidoDataHora
        {
            get
            {
                return _incluidoDataHora.Date;
            }
        }

        /// <summary>
        /// Text form of the same SmartDate, so an empty date reads as an empty string rather than
        /// the minimum date.
        /// </summary>
        public string IncluidoDataHoraString
        {
            get
            {
                return _incluidoDataHora.Text; ;
            }
        }

        /// <summary>
        /// Stays null until FetchObject reads the Imagem column; the getter returns this same
        /// array, not a copy.
        /// </summary>
        private byte[] _imagem = null;
        public byte[] Imagem
        {
            get
            {
                return _imagem;
            }
        }

        private bool _corrigida = false;
        public bool Corrigida
        {
            get
            {
                return _corrigida;
            }
        }

        private bool _enviada = false;
        public bool Enviada
        {
            get
            {
                return _enviada;
            }
        }

        private Guid _principal_EmpresasId = Guid.Empty;
        public Guid Principal_EmpresasId
        {
            get
            {
                return _principal_EmpresasId;
            }
        }

        private string _situacao = string.Empty;
        public string Situacao
        {
            get
            {
                return _situacao;
            }
        }

        private bool _documentoEmitidoWS = false;
        public bool DocumentoEmitidoWS 
        {
            get 
            {
                return _documentoEmitidoWS;
            }
        }

        private string _empresaCnpj = string.Empty;
        public string EmpresaCnpj 
        {
            get
            {
                return _empresaCnpj;
            }
        }

        private string _empresaNomeRazaoSocial = string.Empty;
        public string EmpresaNomeRazaoSocial
        {
            get
            {
                return _empresaNomeRazaoSocial;
            }
        }

        private string _empresaLogin = string.Empty;
        public string EmpresaLogin
        {
            get
            {
                return _empresaLogin;
            }
        }

        private string _empresaSenha = string.Empty; 
        public string EmpresaSenha
        {
            get
            {
                return _empresaSenha;
            }
        }

        private string _empresaNomeIdentificacaoRapida = string.Empty;
        public string EmpresaNomeIdentificacaoRapida
        {
            get
            {
                return _empresaNomeIdentificacaoRapida;
            }
        }

        private string _numeroOs = string.Empty;
        public string NumeroOs
        {
            get
            {
                return _numeroOs;
            }
        }

        private string _laudoNumero = string.Empty;
        public string LaudoNumero
        {
            get
            {
                return _laudoNumero;
            }
        }

        private string _laudoDigitoVerificador = string.Empty;
        public string LaudoDigitoVerificador
        {
            get
            {
                return _laudoDigitoVerificador;
            }
        }

        private string _storageArquivoChave = string.Empty;
        public string StorageArquivoChave
        {
            get
            {
                return _storageArquivoChave;
            }
        }

        private Guid _empresaId = Guid.Empty;
        public Guid EmpresaId
        {
            get
            {
                return _empresaId;
            }
        }

        private string _incluidoUsuarioNome = string.Empty;
        public string IncluidoUsuarioNome
        {
            get
            {
                return _incluidoUsuarioNome;
            }
        }

        private string _pastaFotos = string.Empty;
        public string PastaFotos
        {
            get
            {
                return _pastaFotos;
            }
        }

        private string _subPasta = string.Empty;
        public string SubPasta
        {
            get
            {
                return _subPasta;
            }
        }

        private string _nomeArquivo = string.Empty;
        public string NomeArquivo
        {
            get
            {
                return _nomeArquivo;
            }
        }

        /// <summary>
        /// Joins folder, subfolder and file name with backslashes. For example, D:\fotos, A and
        /// x.jpg give D:\fotos\A\x.jpg, while an empty SubPasta gives D:\fotos\\x.jpg.
        /// </summary>
        public string CaminhoArquivoCompleto
        {
            get 
            {
                return string.Format("{0}\\{1}\\{2}", _pastaFotos, _subPasta, _nomeArquivo);
            }
        }

        #endregion

        #region ID do Objeto

        /// <summary>
        /// CSLA uses the row Id as this object's identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Busca - Construtores e Fetch

        /// <summary>
        /// Busca um elemento de FotosNaoEmitidasChildInfo
        /// </summary>
        internal static FotosNaoEmitidasChildInfo Get(SafeDataReader dr)
        {
            return new FotosNaoEmitidasChildInfo(dr);
        }

        /// <summary>
        /// The constructor reads whatever row the reader is on, so the caller must already have
        /// called Read.
        /// </summary>
        private FotosNaoEmitidasChildInfo (SafeDataReader dr) { Fetch(dr); }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try 
            {
                // The typed SafeDataReader getters give Guid.Empty, string.Empty or false for
                // database nulls instead of throwing.
                _id = dr.GetGuid("Id");

                _sivpp_InspecaoId = dr.GetGuid("SIVPP_InspecaoId");
                _sivpp_IncluidoUsuarioId = dr.GetGuid("SIVPP_IncluidoUsuarioId");
                _localizacaoCodigo = dr.GetString("LocalizacaoCodigo");
                _imagemNome = dr.GetString("ImagemNome");
                _hash = dr.GetString("Hash");
                // Reads the timestamp as local time and keeps the empty-is-min setting from the
                // field's initial value.
                _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
                // Unlike every other column, Imagem is read through the indexer and cast to a byte
                // array.
                _imagem = (byte[])dr["Imagem"];
                _corrigida = dr.GetBoolean("Corrigida");
                _enviada = dr.GetBoolean("Enviada");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _situacao = dr.GetString("Situacao");
                _documentoEmitidoWS = dr.GetBoolean("DocumentoEmitidoWS");

                _empresaCnpj = dr.GetString("EmpresaCnpj");
                _empresaNomeRazaoSocial = dr.GetString("EmpresaNomeRazaoSocial");
                _empresaLogin = dr.GetString("EmpresaLogin");
                _empresaSenha = dr.GetString("EmpresaSenha");
                _empresaNomeIdentificacaoRapida = dr.GetString("EmpresaNomeIdentificacaoRapida");
               
                _numeroOs = dr.GetString("NumeroOs");
                _laudoNumero = dr.GetString("LaudoNumero");
                _laudoDigitoVerificador = dr.GetString("LaudoDigitoVerificador");
                _empresaId = dr.GetGuid("EmpresaId");
                _storageArquivoChave = dr.GetString("StorageArquivoChave");
                _incluidoUsuarioNome = dr.GetString("IncluidoUsuarioNome"); 

                _pastaFotos = dr.GetString("PastaFotos");
                _subPasta = dr.GetString("SubPasta");
                _nomeArquivo = dr.GetString("NomeArquivo");
                
            } 
            catch (Exception ex) 
            {
                // Any failure, such as a missing column, is rethrown as DataReaderException with
                // the original exception passed in.
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Empty, because this row has no child objects; Fetch still calls it after FetchObject.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)    
        {
        }

        #endregion
    }
}
