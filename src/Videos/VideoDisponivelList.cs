/*
 * Describes one video file by its area, start and end times, size, folder and subfolder paths, and
 * an area-prefixed name. VideoDisponivelChild prefixes the file name with the first segment of the
 * area GUID, which Video.ArquivoCaminhoOrigem strips off again, and it derives a duration and a
 * size check from those values. VideoDisponivelList's factory only returns an empty list that
 * exposes a separate Itens collection.
 */
using System;
using System.Collections.Generic;

using Csla;
using SIVPP.Library.ParametrosFotos;
using TalberiaCoreSF;
using Talberia;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace SIVPP.Library.Videos
{
    [Serializable]
    public class VideoDisponivelChild : ReadOnlyBase<VideoDisponivelChild>
    {
        private Guid _areaId = Guid.Empty;
        private DateTime _horaInicio = DateTime.MinValue;
        private DateTime _horaFim = DateTime.MinValue;
        private string _nomeArquivo = string.Empty;
        private string _area = string.Empty;
        private string _caminhoPasta = string.Empty;
        private string _caminhoSubPasta = string.Empty;
        private string _nomeArquivoOriginal = string.Empty;
        private long _tamanhoArquivo = 0;

        private VideoDisponivelChild(DateTime horaInicio, DateTime horaFim, string nomeArquivo, string area, string pastaCompleta, string subPasta, long tamanhoArquivo, Guid areaId)
        {
            _areaId = areaId;
            _horaFim = horaFim;
            _horaInicio = horaInicio;
            _nomeArquivoOriginal = nomeArquivo;
            // The first segment of the area GUID is prefixed to the name, so equal names in
            // different areas stay distinct; area "1a2b3c4d-…" and "cam01.mp4" give
            // "1a2b3c4dcam01.mp4".
            _nomeArquivo = string.Format("{0}{1}", areaId.ToString().Split('-')[0], nomeArquivo);
            _area = area;
            _caminhoPasta = pastaCompleta;
            _caminhoSubPasta = subPasta;
            _tamanhoArquivo = tamanhoArquivo;
        }

        public Guid AreaId { get { return _areaId; } }

        public DateTime HoraInicio
        {
            get { return _horaInicio; }
        }

        public string HoraInicioString
        {
            get { return _horaInicio.ToString("HH:mm"); }
        }

        public DateTime HoraFim
        {
            get { return _horaFim; }
        }

        public string HoraFimString
        {
            get { return _horaFim.ToString("HH:mm"); }
        }

        public string NomeArquivo
        {
            get { return _nomeArquivo; }
        }

        public string CaminhoArquivoOrigem
        {
            // Uses the unprefixed original name, so the path matches the file as it sits in the
            // folder.
            get { return string.Format("{0}\\{1}", _caminhoPasta, _nomeArquivoOriginal); }
        }

        public string Area { get { return _area; } }

        public string CaminhoPastaCompleta { get { return _caminhoPasta; } }

        public string CaminhoSubPasta { get { return _caminhoSubPasta; } }

        public long TamanhoArquivo { get { return _tamanhoArquivo; } }

        public string NomeArquivoOriginal { get { return _nomeArquivoOriginal; } }

        /// <summary>
        /// True only when the size is strictly greater than TamanhoMinimoVideo times 1024; with a
        /// parameter of 500 the file must exceed 512000.
        /// </summary>
        public bool ArquivoValido { get { return _tamanhoArquivo > ParametrosFoto.Instance.TamanhoMinimoVideo * 1024; } }

        public TimeSpan Duracao
        {
            get
            {
                // Subtracting the tick counts equals HoraFim minus HoraInicio; an end earlier than
                // the start gives a negative span.
                TimeSpan dateInicio = new TimeSpan(_horaInicio.Ticks);
                TimeSpan dateFinal = new TimeSpan(_horaFim.Ticks); ;

                return dateFinal.Subtract(dateInicio);
            }
        }

        public string DuracaoFormatada
        {
            get
            {
                TimeSpan duracao = this.Duracao;

                // Only the Minutes and Seconds components are shown, so hours are dropped: 1 h 2
                // min 5 s prints as "02:05".
                return string.Format("{0}:{1}", duracao.Minutes.ToString().PadLeft(2, '0'), duracao.Seconds.ToString().PadLeft(2, '0'));
            }
        }

        protected override object GetIdValue()
        {
            // Identity is the prefixed name, so two children with the same area prefix and file
            // name count as the same item.
            return _nomeArquivo;
        }

        public static VideoDisponivelChild New(DateTime horaInicio, DateTime horaFim, string nomeArquivo, string area, string pastaCompleta, string subPasta, long tamanhoArquivo, Guid areaId)
        {
            return new VideoDisponivelChild(horaInicio, horaFim, nomeArquivo, area, pastaCompleta, subPasta, tamanhoArquivo, areaId);
        }
    }

    [Serializable]
    public class VideoDisponivelList : ReadOnlyListBase<VideoDisponivelList, VideoDisponivelChild>
    {

        /// <summary>
        /// Itens is a separate List and not the ReadOnlyListBase contents, so it can be filled
        /// while the base list stays read-only.
        /// </summary>
        public List<VideoDisponivelChild> Itens { get { return _itens; } }

        private List<VideoDisponivelChild> _itens = new List<VideoDisponivelChild>();

        private VideoDisponivelList()
        { /* require use of factory methods */ }

        /// <summary>
        /// Returns an empty list; Itens starts empty as well.
        /// </summary>
        public static VideoDisponivelList NewVideoDisponivelList()
        {
            return new VideoDisponivelList();
        }

    }
}
