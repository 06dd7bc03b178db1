/*
 * Holds a file's path, size, name, folder, creation and last-write times, and a selection flag
 * that callers may change. The pattern constructor can replace the creation time with one read
 * from the file name and then pull the end time in to the creation time plus a default length.
 * DataDuracao and Duracao show the two times as a start and a length.
 */
using System;
using System.Linq;
using Otimiza;

namespace SIVPP.Library.Videos
{
    public class ArquivoVideoNovo
    {
        private string _nomeArquivo = string.Empty;
        private string _diretorio = string.Empty;
        private long _tamanhoArquivo;
        private DateTime _dataCriacaoArquivo = DateTime.MinValue;
        private DateTime _dataUltimaModificacaoArquivo = DateTime.MinValue;
        private string _caminhoArquivo = string.Empty;
        private bool _selecionado = false;

        /// <summary>
        /// Tamanho do Arquivo em Bytes
        /// </summary>
        public long TamanhoArquivo
        {
            get { return _tamanhoArquivo; }
        }

        public string NomeArquivo
        {
            get { return _nomeArquivo; }
        }

        public string Diretorio
        {
            get { return _diretorio; }
        }

        public DateTime DataCriacaoArquivo
        {
            get { return _dataCriacaoArquivo; }
        }

        public DateTime DataUltimaModificacaoArquivo
        {
            get { return _dataUltimaModificacaoArquivo; }
        }

        /// <summary>
        /// Armazena o caminho absoluto do video
        /// </summary>
        public string CaminhoArquivo
        {
            // Path.GetFullPath runs on each read, so a relative path given to the constructor is
            // resolved against the current directory at the time of reading.
            get { return System.IO.Path.GetFullPath(this._caminhoArquivo); }
        }

        /// <summary>
        /// Informa se o video está selecionado
        /// </summary>
        public bool Selecionado
        {
            get
            {
                return this._selecionado;
            }
            set
            {
                this._selecionado = value;
            }
        }

        public string DataDuracao
        {
            get
            {
                // For example, created at 15/04/2023 10:30:20 and last written five minutes later
                // gives "15/04/2023 10:30:20 - 05:00".
                return string.Format("{0} - {1}", this._dataCriacaoArquivo.ToString("dd/MM/yyyy HH:mm:ss"), this.Duracao);
            }
        }

        public string Duracao
        {
            get
            {
                TimeSpan tInicio = new TimeSpan(this._dataCriacaoArquivo.Ticks);
                TimeSpan tFim = new TimeSpan(this._dataUltimaModificacaoArquivo.Ticks);

                TimeSpan tempo = tFim.Subtract(tInicio);

                // Only the Minutes and Seconds parts are shown, so hours drop out. A span of 1 h
                // 05 min 30 s shows as "05:30".
                return string.Format("{0}:{1}", tempo.Minutes.ToString().PadLeft(2, '0'), tempo.Seconds.ToString().PadLeft(2, '0'));

            }
        }

        /// <summary>
        /// Keeps the file-system times as they are, with no name parsing and no span correction.
        /// </summary>
        public ArquivoVideoNovo(string caminhoArquivo, bool selecionado)
        {
            System.IO.FileInfo file = new System.IO.FileInfo(caminhoArquivo);
            this._caminhoArquivo = caminhoArquivo;
            this._dataCriacaoArquivo = file.CreationTime;
            this._dataUltimaModificacaoArquivo = file.LastWriteTime;
            this._tamanhoArquivo = file.Length;
            this._nomeArquivo = file.Name;
            this._diretorio = file.DirectoryName;
            this._selecionado = selecionado;
        }


        public ArquivoVideoNovo(string caminhoArquivo, string pattern, DateTime dataFiltroSistema, int duracaoPadraoVideo, bool selecionado)
        {


            System.IO.FileInfo file = new System.IO.FileInfo(caminhoArquivo);
            this._caminhoArquivo = caminhoArquivo;
            this._dataCriacaoArquivo = file.CreationTime;
            this._dataUltimaModificacaoArquivo = file.LastWriteTime;
            this._tamanhoArquivo = file.Length;
            this._nomeArquivo = file.Name;
            this._diretorio = file.DirectoryName;
            this._selecionado = selecionado;


            // Parsing comes before the span check, so the 20-minute test uses the parsed creation
            // time.
            ObterDataCriacao(pattern, dataFiltroSistema, duracaoPadraoVideo);

            if (duracaoPadraoVideo > 0)
            {

                // For example, created at 10:00 and written at 11:00 with duracaoPadraoVideo 15
                // gives an end of 10:15. A duracaoPadraoVideo of zero or less skips this step.
                if (this._dataUltimaModificacaoArquivo < this._dataCriacaoArquivo || this._dataUltimaModificacaoArquivo.Subtract(this._dataCriacaoArquivo).TotalMinutes > 20)
                { //se a data do arquivo for muito diferente
                    this._dataUltimaModificacaoArquivo = this._dataCriacaoArquivo.AddMinutes(duracaoPadraoVideo);
                }
            }

        }


        /// <summary>
        /// Token offsets in pattern are used as offsets in _nomeArquivo. For example,
        /// "CAM_yyyyMMdd_HHmmss" against "CAM_20230415_103020.mp4" gives 15/04/2023 10:30:20. An
        /// unparsable or out-of-range field returns early and keeps the file-system creation time.
        /// </summary>
        private void ObterDataCriacao(string pattern, DateTime dataFiltroSistema, int duracaoPadraoVideo)
        {



            try
            {
                // The date parts start from dataFiltroSistema and are replaced only when their
                // token is in the pattern.
                int ano = dataFiltroSistema.Year;
                int mes = dataFiltroSistema.Month;
                int dia = dataFiltroSistema.Day;

                int hora = -1;
                int minuto = -1;
                int segundo = -1;

                int indxAno = pattern.IndexOf("yy");

                bool remover2DigitosAno = false;

                if (pattern.Contains("yyyy"))
                {
                    remover2DigitosAno = false;
                }
                else
                {
                    // "yyyy" reads four digits. "yy" on its own reads two digits at the same
                    // offset.
                    remover2DigitosAno = (pattern.IndexOf("yy") >= 0 ? true : false);
                }

                string sTemp = string.Empty;

                if (indxAno > -1)
                {
                    if (remover2DigitosAno)
                    {
                        sTemp = _nomeArquivo.Substring(indxAno, 2);
                    }
                    else
                    {
                        sTemp = _nomeArquivo.Substring(indxAno, 4);
                    }

                    if (!int.TryParse(sTemp, out ano))
                    {
                        return;
                    }

                    // With 2024 as the current year, "23" becomes 2023 and "98" becomes 1998. A
                    // four-digit value outside 1990 to 2025 stops parsing.
                    if (ano <= (InternalDateTime.Now.Year - 2000))
                    {
                        ano += 2000;
                    }
                    else if (ano <= 99)
                    {
                        ano += 1900;
                    }
                    else if (ano < 1990 || ano > (InternalDateTime.Now.Year + 1))
                    {
                        return;
                    }
                }

                // The case-sensitive search keeps "MM" for the month apart from "mm" for the
                // minute.
                int indxMes = pattern.IndexOf("MM");

                if (indxMes > -1)
                {
                    sTemp = _nomeArquivo.Substring(indxMes, 2);
                    if (!int.TryParse(sTemp, out mes))
                    {
                        return;
                    }

                    if (mes < 1 || mes > 12)
                    {
                        return;
                    }
                }

                int indxDia = pattern.IndexOf("dd");
                if (indxDia > -1)
                {
                    sTemp = _nomeArquivo.Substring(indxDia, 2);
                    if (!int.TryParse(sTemp, out dia))
                    {
                        return;
                    }

                    // A day valid in range but not in its month, such as 31 in April, makes the
                    // DateTime constructor throw, and the catch keeps the earlier creation time.
                    if (dia < 1 || dia > 31)
                    {
                        return;
                    }
                }

                // With neither "hh" nor "HH" in the pattern, the offset is -1, Substring throws
                // and the catch keeps the old date. The same happens for missing "mm" or "ss".
                int indxHora = pattern.IndexOf("hh");

                if (indxHora < 0)
                {
                    indxHora = pattern.IndexOf("HH");
                }

                sTemp = _nomeArquivo.Substring(indxHora, 2);
                if (!int.TryParse(sTemp, out hora))
                {
                    return;
                }
                if (hora < 0 || hora > 23)
                {
                    return;
                }

                int indxMinuto = pattern.IndexOf("mm");
                sTemp = _nomeArquivo.Substring(indxMinuto, 2);
                if (!int.TryParse(sTemp, out minuto))
                {
                    return;
                }
                if (minuto < 0 || minuto > 59)
                {
                    return;
                }

                int indxSegundo = pattern.IndexOf("ss");
                sTemp = _nomeArquivo.Substring(indxSegundo, 2);
                if (!int.TryParse(sTemp, out segundo))
                {
                    return;
                }
                if (segundo < 0 || segundo > 59)
                {
                    return;
                }

                // Reached only when every field has passed. This is the only point in the method
                // where the creation time changes.
                _dataCriacaoArquivo = new DateTime(ano, mes, dia, hora, minuto, segundo);


            }
            catch
            {

            }
        }
    }
}
