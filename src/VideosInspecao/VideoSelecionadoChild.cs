/*
 * Holds one video file offered for selection: its source and destination folders, file name,
 * timestamps, camera id, and its selected and copied flags. VideoSelecionadoList creates each one
 * with its list position as NumeroArquivo, and reads VideoSelecionado and Duracao to keep its
 * totals. The path properties derive the full source and destination paths, with the destination
 * name prefixed by the first group of the camera Guid. MoverArquivoParaDestino copies the file
 * from source to destination and reports the outcome as a Mensagem.
 */
using System;
using System.IO;
using Csla;
using OtimizaCoreSF;

namespace SIVPP.Library.VideosInspecao
{
    public class VideoSelecionadoChild : Csla.Core.BusinessBase
    {
        #region "Attributes"

        private Guid _videoInspecaoId = Guid.Empty;
        private int _numeroArquivo;
        private bool _videoSelecionado;
        private bool _arquivoCopiado;
        private string _caminhoArquivoDestino = string.Empty;
        private string _caminhoArquivoOrigem = string.Empty;
        private string _nomeArquivo = string.Empty;
        /// <summary>
        /// Duracao and HoraCriacaoFormatada treat the creation time as the video's start and the
        /// modification time as its end.
        /// </summary>
        private DateTime _arquivoCriadoDataHora = DateTime.MinValue;
        private DateTime _arquivoModificadoDataHora = DateTime.MinValue;
        private Guid _cameraId = Guid.Empty;
        private double _tamanhoArquivo;

        #endregion

        #region "Properties"

        public Guid VideoInspecaoId
        {
            get
            {
                return _videoInspecaoId;
            }
        }

        public int NumeroArquivo
        {
            get
            {
                return _numeroArquivo;
            }
        }

        public bool VideoSelecionado
        {
            set
            {
                _videoSelecionado = value;
                // Raises the CSLA property-changed notification. Changing this flag does not
                // update the VideoSelecionadoList totals; they are rebuilt by that list's
                // AtualizarTotalizadores.
                PropertyHasChanged("VideoSelecionado");
            }
            get
            {
                return _videoSelecionado;
            }
        }

        public bool ArquivoCopiado
        {
            set
            {
                _arquivoCopiado = value;
                PropertyHasChanged("ArquivoCopiado");
            }
            get
            {
                return _arquivoCopiado;
            }
        }

        public String CaminhoArquivoDestino
        {
            set
            {
                _caminhoArquivoDestino = value;
                PropertyHasChanged("CaminhoArquivoDestino");
            }
            get
            {
                return _caminhoArquivoDestino;
            }
        }

        public String CaminhoArquivoOrigem
        {
            set
            {
                _caminhoArquivoOrigem = value;
                PropertyHasChanged("CaminhoArquivoOrigem");
            }
            get
            {
                return _caminhoArquivoOrigem;
            }
        }

        public String NomeArquivo
        {
            set
            {
                _nomeArquivo = value;
                PropertyHasChanged("NomeArquivo");
            }
            get
            {
                return _nomeArquivo;
            }
        }

        public DateTime ArquivoCriadoDataHora
        {
            set
            {
                _arquivoCriadoDataHora = value;
                PropertyHasChanged("ArquivoCriadoDataHora");
            }
            get
            {
                return _arquivoCriadoDataHora;
            }
        }

        public DateTime ArquivoModificadoDataHora
        {
            set
            {
                _arquivoModificadoDataHora = value;
                PropertyHasChanged("ArquivoModificadoDataHora");
            }
            get
            {
                return _arquivoModificadoDataHora;
            }
        }

        public double TamanhoArquivo
        {
            set
            {
                // Unlike the other setters, this one raises no property change.
                _tamanhoArquivo = value;
            }
            get
            {
                return _tamanhoArquivo;
            }
        }

        public string HoraCriacaoFormatada
        {
            get
            {
                // Turning the DateTime ticks into a TimeSpan puts whole days into Days, so Hours,
                // Minutes and Seconds give the time of day; for example, 14:05:09 on any date
                // gives "14:05:09".
                TimeSpan tempo = new TimeSpan(_arquivoCriadoDataHora.Ticks);
                return string.Format("{0}:{1}:{2}", tempo.Hours.ToString().PadLeft(2, '0'), tempo.Minutes.ToString().PadLeft(2, '0'), tempo.Seconds.ToString().PadLeft(2, '0'));
            }
        }

        public string DuracaoFormatada
        {
            get
            {
                TimeSpan tempo = Duracao;
                // Only the Minutes and Seconds components are printed, so hours do not appear; a
                // duration of 1:02:03 prints "02:03".
                return string.Format("{0}:{1}", tempo.Minutes.ToString().PadLeft(2, '0'), tempo.Seconds.ToString().PadLeft(2, '0'));
            }
        }

        public TimeSpan Duracao
        {
            get
            {
                TimeSpan inicio = new TimeSpan(_arquivoCriadoDataHora.Ticks);
                TimeSpan fim = new TimeSpan(_arquivoModificadoDataHora.Ticks);

                // End ticks minus start ticks; the result is negative if the modification time
                // precedes the creation time.
                return fim.Subtract(inicio);
            }
        }

        public string HoraCriacaoDuracaoFormatada
        {
            get
            {
                return string.Format("Inicio: {0} / Duração {1}", HoraCriacaoFormatada, DuracaoFormatada);
            }
        }

        public String CaminhoOrigemCompleto
        {
            get
            {
                return string.Format("{0}\\{1}", _caminhoArquivoOrigem, _nomeArquivo);
            }
        }

        public String CaminhoDestinoCompleto
        {
            get
            {
                // The camera Guid's first dash-separated group goes straight before the file name
                // with no separator. For example, folder D:\dest, id 1a2b3c4d-... and name v.avi
                // give D:\dest\1a2b3c4dv.avi.
                return string.Format("{0}\\{1}{2}", _caminhoArquivoDestino, _cameraId.ToString().Split('-')[0], _nomeArquivo);
            }
        }

        public String CaminhoCompleto
        {
            get
            {
                // Points at the copied file once ArquivoCopiado is set, and otherwise at the
                // original.
                return ArquivoCopiado ? CaminhoDestinoCompleto : CaminhoOrigemCompleto;
            }
        }

        #endregion

        #region "Constructor"

        /// <summary>
        /// numeroArquivo is the item's position in the owning list, as supplied by
        /// VideoSelecionadoList.AddNew; nothing here checks it.
        /// </summary>
        public VideoSelecionadoChild(Guid videoInspecaoId, int numeroArquivo, bool videoSelecionado, bool arquivoCopiado, string caminhoArquivoDestino, string caminhoArquivoOrigem, string nomeArquivo, DateTime dataCriacao, DateTime dataModificacao, Guid cameraId, double tamanhoArquivo)
        {
            _videoInspecaoId = videoInspecaoId;
            _numeroArquivo = numeroArquivo;
            _videoSelecionado = videoSelecionado;
            _arquivoCopiado = arquivoCopiado;
            _caminhoArquivoDestino = caminhoArquivoDestino;
            _caminhoArquivoOrigem = caminhoArquivoOrigem;
            _nomeArquivo = nomeArquivo;
            _arquivoCriadoDataHora = dataCriacao;
            _arquivoModificadoDataHora = dataModificacao;
            _cameraId = cameraId;
            _tamanhoArquivo = tamanhoArquivo;
        }

        #endregion

        #region "Métodos"

        /// <summary>
        /// Copies the file, leaving the source in place, and does not set ArquivoCopiado. The
        /// checks run in order (destination folder, source folder, source file), and each returns a
        /// message on failure. Success returns the empty Mensagem created first.
        /// </summary>
        public Mensagem MoverArquivoParaDestino()
        {
            Mensagem msg = new Mensagem();
            try
            {
                if (!Directory.Exists(_caminhoArquivoDestino))
                {
                    msg = new Mensagem("9999 - (Criar mensagem no resource para diretorio de destino do arquivo não existe)");
                    return msg;
                }
                if (!Directory.Exists(_caminhoArquivoOrigem))
                {
                    msg = new Mensagem("9999 - (Criar mensagem no resource para diretorio de origem do arquivo não existe)");
                    return msg;
                }


                string sourcePath = string.Format("{0}\\{1}", _caminhoArquivoOrigem, _nomeArquivo);
                string destinationFile = CaminhoDestinoCompleto;

                if (!File.Exists(sourcePath))
                {
                    msg = new Mensagem("9999 - (Criar mensagem no resource para arquivo de origem não existe)");
                    return msg;
                }

                // Overwrite is false, so an existing destination file makes File.Copy throw; the
                // catch turns that into a Mensagem carrying the exception.
                File.Copy(sourcePath, destinationFile, false);

                if (!File.Exists(destinationFile))
                {
                    msg = new Mensagem("9999 - (Criar mensagem no resource para falha ao copiar o arquivo para o destino)");
                    return msg;
                }

                


            }
            catch (Exception ex)
            {
                msg = new Mensagem("9999 - (Criar mensagem no resource para falha ao copiar o arquivo para o destino e registrar a exception nos eventos)", ex);
                return msg;
            }


            return msg;
        }

        #endregion "Métodos"
    }
}
