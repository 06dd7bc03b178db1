/*
 * Holds one read-only photo record built from a SafeDataReader row, and also loads that photo's
 * image bytes from disk while the row is read. The parent list calls Get while it walks the
 * reader. Get goes through the private constructor into Fetch, which runs FetchObject to copy the
 * columns into fields, then FetchChildren to load the image. The image path is the configured
 * photo folder, a backslash, SubPasta and NomeArquivo joined in that order. A missing file leaves
 * the image null; ObterImagem repeats the same file read on demand, apart from the fetch.
 */
using System;

using Csla;
using Csla.Data;
using System.IO;
using System.Drawing;
using Talberia.Utils;

using SIVPP.Library.ParametrosFotos;

namespace SIVPP.Library.Fotos
{
    /// <summary>
    /// FotoViewChildInfo (read only child object).<br />
    /// This is a generated <see cref="FotoViewChildInfo"/> business object.
    /// </summary>
    [Serializable]
    public class FotoViewChildInfo : ReadOnlyBase<FotoViewChildInfo>
    {
        #region Business Properties

        /// <summary>
        /// Primary key of the record. GetIdValue returns it, and DataObjectField marks it as the
        /// key for data binding.
        /// </summary>
        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private Guid _sivpp_InspecaoId = Guid.Empty;

        public Guid SIVPP_InspecaoId
        {
            get { return _sivpp_InspecaoId; }
        }

        private Guid _sivpp_IncluidoUsuarioId = Guid.Empty;

        public Guid SIVPP_IncluidoUsuarioId
        {
            get { return _sivpp_IncluidoUsuarioId; }
        }


        private string _localizacaoCodigo = string.Empty;

        public string LocalizacaoCodigo
        {
            get { return _localizacaoCodigo; }
        }

        private string _imagemNome = string.Empty;

        public string ImagemNome
        {
            get { return _imagemNome; }
        }


        private string _hash = string.Empty;

        public string Hash
        {
            get { return _hash; }
        }

        /// <summary>
        /// Created with emptyIsMin true, and FetchObject passes EmptyIsMin back into GetSmartDate,
        /// so a null column becomes an empty date rather than failing. IncluidoDataHoraString then
        /// returns the SmartDate's Text, not a formatted minimum date.
        /// </summary>
        private SmartDate _incluidoDataHora = new SmartDate(true);

        public DateTime IncluidoDataHora
        {
            get { return _incluidoDataHora.Date; }
        }

        public string IncluidoDataHoraString
        {
            get { return _incluidoDataHora.Text; }
        }

        /// <summary>
        /// Filled by FetchChildren when the row is read. It stays null when the file is missing or
        /// its contents cannot be decoded as an image.
        /// </summary>
        private byte[] _imagem;
        public byte[] Imagem
        {
            get { return this._imagem; }
        }

        private bool _corrigida;
        public bool Corrigida
        {
            get { return this._corrigida; }
        }

        private bool _enviada;
        public bool Enviada
        {
            get { return this._enviada; }
        }

        private string _subPasta = string.Empty;
        public string SubPasta
        {
            get { return _subPasta; }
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
        /// Reads the file again on every call instead of returning _imagem. No separator is
        /// inserted between SubPasta and NomeArquivo, so SubPasta "2020\" and NomeArquivo "a.jpg"
        /// under folder "C:\F" give "C:\F\2020\a.jpg". Unlike ObterBytesImagemEmArquivo, a decode
        /// failure is not caught here and reaches the caller.
        /// </summary>
        public byte[] ObterImagem()
        {
            string pasta = ParametrosFoto.Instance.PastaFotos + "\\" + _subPasta;
            string caminhoArquivo = pasta + _nomeArquivo;
            if (!File.Exists(caminhoArquivo))
                return null;

            // The Bitmap is built over the open stream, so the stream is disposed only after the
            // JPEG bytes have been produced. The file is decoded and then re-encoded as JPEG,
            // whatever format it was stored in.
            using (FileStream fs = new FileStream(caminhoArquivo, FileMode.Open, FileAccess.Read))
            using (Bitmap img = new Bitmap(fs))
            {
                Byte[] imagem = ImageUtil.GetArrayFrom(img, System.Drawing.Imaging.ImageFormat.Jpeg); ;
                return imagem;
            }
        }

        private string _incluidoUsuarioNome = string.Empty;

        public string IncluidoUsuarioNome
        {
            get { return _incluidoUsuarioNome; }
        }


        private string _mensagemEmissaoFotoWS = string.Empty;

        public string MensagemEmissaoFotoWS
        {
            get { return _mensagemEmissaoFotoWS; }
        }

        private string _numeroOs = string.Empty;
        public string NumeroOs
        {
            get { return _numeroOs; }
        }

        public string StorageArquivoChave
        {
            get { return _storageArquivoChave; }
        }

        private string _storageArquivoChave = string.Empty;
        public DateTime StorageEnviadoDataHora
        {
            get { return _storageEnviadoDataHora; }
        }

        /// <summary>
        /// SafeDataReader turns a null StorageEnviadoDataHora into DateTime.MinValue, so MinValue
        /// is what callers see for "not sent".
        /// </summary>
        private DateTime _storageEnviadoDataHora = DateTime.MinValue;

        public int NumeroFoto
        {
            get { return _numeroFoto; }
        }

        private int _numeroFoto;

        #endregion

        #region Factory Methods

        /// <summary>
        /// The reader must already be positioned on a row; this reads only the current row and does
        /// not advance the reader.
        /// </summary>
        internal static FotoViewChildInfo Get(SafeDataReader dr)
        {
            return new FotoViewChildInfo(dr);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FotoViewChildInfo"/> class
        /// from the given <see cref="SafeDataReader"/>.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private FotoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Loads a <see cref="FotoViewChildInfo"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);

            // load child objects
            FetchChildren(dr);

        }

        /// <summary>
        /// Any exception from the reads, such as a missing column name, is rethrown as
        /// DataReaderException with the original as its inner exception.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _sivpp_InspecaoId = dr.GetGuid("SIVPP_InspecaoId");
                _sivpp_IncluidoUsuarioId = dr.GetGuid("SIVPP_IncluidoUsuarioId");
                _localizacaoCodigo = dr.GetString("LocalizacaoCodigo");
                _imagemNome = dr.GetString("ImagemNome");
                _hash = dr.GetString("Hash");
                _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", this._incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _corrigida = dr.GetBoolean("Corrigida");
                _enviada = dr.GetBoolean("Enviada");
                _subPasta = dr.GetString("SubPasta");
                _nomeArquivo = dr.GetString("NomeArquivo");
                _incluidoUsuarioNome = dr.GetString("IncluidoUsuarioNome");
                _mensagemEmissaoFotoWS = dr.GetString("MensagemEmissaoFotoWS");
                _numeroOs = dr.GetString("NumeroOs");
                _storageArquivoChave = dr.GetString("StorageArquivoChave");
                _storageEnviadoDataHora = dr.GetDateTime("StorageEnviadoDataHora");
                _numeroFoto = dr.GetInt32("NumeroFoto");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
            _imagem = ObterBytesImagemEmArquivo(dr);
        }

        /// <summary>
        /// Takes SubPasta and NomeArquivo from the reader again rather than from the fields that
        /// FetchObject just set. An ArgumentException from the Bitmap constructor, which is what an
        /// undecodable file produces, yields null so the row still loads. I/O errors are not caught
        /// and are not wrapped in DataReaderException.
        /// </summary>
        private byte[] ObterBytesImagemEmArquivo(SafeDataReader dr)
        {
            string subPasta = dr.GetString("SubPasta");
            string nomeArquivo = dr.GetString("NomeArquivo");
            string pasta = ParametrosFoto.Instance.PastaFotos + "\\" + subPasta;
            string caminhoArquivo = pasta + nomeArquivo;
            if (!File.Exists(caminhoArquivo))
                return null;

            byte[] imagem = null;
            try
            {
                using (FileStream fs = new FileStream(caminhoArquivo, FileMode.Open, FileAccess.Read))
                using (Bitmap img = new Bitmap(fs))
                {
                    imagem = ImageUtil.GetArrayFrom(img, System.Drawing.Imaging.ImageFormat.Jpeg); ;
                }
            }
            catch (ArgumentException)
            {
                
                return imagem;
            }

            return imagem;
            
        }

        #endregion

        #region IdentityObject Overrides

        /// <summary>
        /// Gets the unique identifier of this object.
        /// </summary>
        /// <value>A string containing the unique identifier.</value>
        protected override object GetIdValue()
        {
            // The CSLA base uses this Guid as the object's identity.
            return _id;
        }


        #endregion
    }
}
