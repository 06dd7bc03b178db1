/*
 * Read-only row describing one stored video, filled from a CSLA SafeDataReader that sits on a
 * record, with members that work out where the video file is on disk. Get runs the private
 * constructor, which calls Fetch to copy each column into a field. The properties expose those
 * fields, and some of them reformat the dates as date or time text. The path members combine the
 * copy folder from ParametrosFoto.Instance, the stored subfolder and file name, and the stored
 * origin path. ObterCaminhoArquivo checks the file system to choose among these candidates.
 */
using System;
using SIVPP.Library.ParametrosFotos;
using System.IO;
using System.Linq;

namespace SIVPP.Library.Videos
{
	/// <summary>
	/// Serializable because CSLA read-only objects are serialized when sent through the data
	/// portal.
	/// </summary>
	[Serializable()]
	public class VideosViewChildInfo : Csla.ReadOnlyBase<VideosViewChildInfo> {

        #region Variaveis

        private Guid _id = Guid.Empty;
        private Guid _sivpp_InspecaoId = Guid.Empty;
        private Guid _sivpp_IncluidoUsuarioId = Guid.Empty;
        private Guid _sivpp_AreaId = Guid.Empty;
        private string _videoNome = string.Empty;
        private string _subPasta = string.Empty;
        private string _hash = string.Empty;
        /// <summary>
        /// SmartDate(true) treats an empty date as DateTime.MinValue, so IncluidoDataHora gives
        /// MinValue and IncluidoDataHoraString gives an empty string when no date was loaded.
        /// </summary>
        private Csla.SmartDate _incluidoDataHora = new Csla.SmartDate(true);
        private string _nomeArea = string.Empty;
        /// <summary>
        /// Remains MinValue only if the row was never fetched. Fetch overwrites it with the column
        /// value.
        /// </summary>
        private DateTime _dataHoraInicio = DateTime.MinValue;
        private DateTime _dataHoraTermino = DateTime.MinValue;
        private string _pastaVideos = string.Empty;
        private string _horaInicio = string.Empty;
        private string _horaTermino = string.Empty;
        private string _numeroOs = string.Empty;
        private string _arquivoCaminhoOrigem = string.Empty;
        private double _segundosGastosCopia = 0;
        private double _tamanhoArquivo = 0;
        private string _arquivoDuracao = string.Empty;
        private DateTime _arquivoCopiadoDataHora = DateTime.MinValue;
        private bool _videosValidados = false;

        #endregion

        #region Propriedades

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        public Guid SIVPP_InspecaoId
        {
            get
            {
                return _sivpp_InspecaoId;
            }
        }

        public Guid SIVPP_IncluidoUsuarioId
        {
            get
            {
                return _sivpp_IncluidoUsuarioId;
            }
        }

        public Guid SIVPP_AreaId
        {
            get
            {
                return _sivpp_AreaId;
            }
        }

        public string VideoNome
        {
            get
            {
                return _videoNome;
            }
        }

        public string SubPasta
        {
            get
            {
                return _subPasta;
            }
        }

        public string Hash
        {
            get
            {
                return _hash;
            }
        }

        public DateTime IncluidoDataHora
        {
            get
            {
                // Gives DateTime.MinValue for an empty date, because the field was created with
                // EmptyIsMin true.
                return _incluidoDataHora.Date;
            }
        }

        public string IncluidoDataHoraString
        {
            get
            {
                // SmartDate.Text is empty for an empty date, unlike the DateTime-based string
                // properties, which always format a value.
                return _incluidoDataHora.Text;
            }
        }
        
        public DateTime DataHoraInicio
        {
            get
            {
                return _dataHoraInicio;
            }
        }
    
        public string DataHoraInicioString
        {
            get
            {
                // "d" is the short date pattern of the current culture, so the text depends on the
                // thread culture.
                return _dataHoraInicio.ToString("d");
            }
        }
        
        public string HoraInicio
        {
            get
            {
                // "HH:mm" is the 24-hour clock with minutes only, and the date part is not shown.
                return _dataHoraInicio.ToString("HH:mm");
            }
        }

        public DateTime DataHoraTermino
        {
            get
            {
                return _dataHoraTermino;
            }
        }

        public string HoraTermino
        {
            get
            {
                return _dataHoraTermino.ToString("HH:mm");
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

        public string ArquivoDuracao
        {
            get
            {
                return _arquivoDuracao;
            }
        }

        public double SegundosGastosCopia
        {
            get
            {
                return _segundosGastosCopia;
            }
        }

        public double TamanhoArquivo
        {
            get
            {
                return _tamanhoArquivo;
            }
        }

        public string ArquivoCaminhoOrigem
        {
            get
            {
                // A stored origin path takes priority and is only made absolute. Whether the file
                // exists is not checked.
                if (!string.IsNullOrEmpty(_arquivoCaminhoOrigem))
                {
                    return Path.GetFullPath(_arquivoCaminhoOrigem);
                }
                else
                {
                    try
                    {
                        // Rebuilds a path as PastaVideos\SubPasta\name. The name drops every
                        // occurrence of the area Guid's first group, the text before its first
                        // hyphen. For example, "<group>clip.avi" becomes "clip.avi". Any exception
                        // from GetFullPath or from the string calls gives an empty string.
                        return Path.GetFullPath(string.Format("{0}\\{1}\\{2}", _pastaVideos, _subPasta, _videoNome.Replace(_sivpp_AreaId.ToString().Split('-')[0], string.Empty)));
                    }
                    catch
                    { 
                        return string.Empty; 
                    }
                }
            }
        }

        public string CaminhoVideo
        {
            get
            {
                // Path under the copy folder from ParametrosFoto.Instance, joined with
                // backslashes. The file is not checked to exist, and the name keeps any area
                // prefix.
                return string.Format("{0}\\{1}\\{2}", ParametrosFoto.Instance.PastaCopiaVideos, _subPasta, _videoNome);
            }
        }

        public string CaminhoVideoFormatado
        {
            get
            {
                return Path.GetFullPath(ParametrosFoto.Instance.PastaCopiaVideos + _subPasta + _videoNome);
            }
        }

        protected override object GetIdValue()
        {
            // CSLA uses this value as the object's identity, for example in equality comparisons.
            return _id;
        }

        public string NumeroOs
        {
            get { return _numeroOs; }
        }

        public DateTime ArquivoCopiadoDataHora
        {
            get
            {
                return _arquivoCopiadoDataHora;
            }
        }

        public bool VideosValidados
        {
            get
            {
                return _videosValidados;
            }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Reads the reader's current record only. The caller is responsible for calling Read on
        /// the reader and for its lifetime.
        /// </summary>
        internal static VideosViewChildInfo Get(Csla.Data.SafeDataReader dr)
        {
            return new VideosViewChildInfo(dr);
        }

        #endregion

        #region Construtores
        private VideosViewChildInfo(Csla.Data.SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access Portal

        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            // FetchObject fills every field first. FetchChildren runs afterwards on the same
            // record.
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(Csla.Data.SafeDataReader dr)
        {
            // Valor das variaveis
            try
            {
                _id = dr.GetGuid("Id");
                _sivpp_InspecaoId = dr.GetGuid("SIVPP_InspecaoId");
                _sivpp_IncluidoUsuarioId = dr.GetGuid("SIVPP_IncluidoUsuarioId");
                _sivpp_AreaId = dr.GetGuid("SIVPP_AreaId");
                _videoNome = dr.GetString("VideoNome");
                _subPasta = dr.GetString("SubPasta");
                _hash = dr.GetString("Hash");
                // Passes the field's own EmptyIsMin flag, so the loaded SmartDate keeps the same
                // empty-date rule, and marks the value as local time.
                _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin,
                    DateTimeKind.Local);
                _dataHoraInicio = dr.GetDateTime("DataHoraInicio");
                _dataHoraTermino = dr.GetDateTime("DataHoraTermino");
                _nomeArea = dr.GetString("NomeArea");
                _pastaVideos = dr.GetString("PastaVideos");
                _numeroOs = dr.GetString("NumeroOs");
                _arquivoCaminhoOrigem = dr.GetString("ArquivoCaminhoOrigem");
                _segundosGastosCopia = dr.GetDouble("SegundosGastosCopia");
                _tamanhoArquivo = dr.GetDouble("TamanhoArquivo");
                _arquivoDuracao = dr.GetString("ArquivoDuracao");
                _arquivoCopiadoDataHora = dr.GetDateTime("ArquivoCopiadoDataHora");
                _videosValidados = dr.GetBoolean("VideosValidados");
            }
            catch (Exception ex)
            {
                // Any failure while reading, such as a missing column or a type mismatch, is
                // rethrown as a Csla.DataReaderException built from the original exception.
                throw new Csla.DataReaderException(ex);
            }
        }

        private void FetchChildren(Csla.Data.SafeDataReader dr)
        {

        }

        #endregion

        /// <summary>
        /// Tries up to three paths in order. It returns the first that exists among CaminhoVideo
        /// and CaminhoVideo without the area prefix, and otherwise ArquivoCaminhoOrigem. That last
        /// value is returned without an existence check and can be an empty string.
        /// </summary>
        public string ObterCaminhoArquivo()
        {
            string arquivoPath = CaminhoVideo;

            if (!System.IO.File.Exists(arquivoPath))
            {
                string[] arr = arquivoPath.Split('\\');
                string nomeArquivo = arr[arr.Length - 1];
                // The first group of a Guid in its default hyphenated form has eight hexadecimal
                // characters.
                string idArea = _sivpp_AreaId.ToString().Split('-')[0];

                if (nomeArquivo.Contains(idArea))
                {
                    // Contains matches the prefix anywhere in the name, but Remove(0, length)
                    // always cuts the leading eight characters. This drops the prefix only when
                    // the name starts with it.
                    nomeArquivo = nomeArquivo.Remove(0, idArea.Length);
                    arr[arr.Length - 1] = nomeArquivo;
                }

                // Rebuilds the path with backslashes, with only the file name part changed.
                var newPath = string.Join("\\", arr);

                // If the file is still not found, the result falls back to the origin path or the
                // path rebuilt from PastaVideos.
                if (!System.IO.File.Exists(newPath))
                {
                    arquivoPath = ArquivoCaminhoOrigem;
                }
                else
                {
                    arquivoPath = newPath;
                }
            }

            return arquivoPath;
        }
	}
}
