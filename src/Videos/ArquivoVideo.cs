/*
 * Records one file's size, name, folder and creation and last-write times, read from the file
 * system. The pattern constructor can replace the creation time with one read from fixed character
 * positions in the file name. Both constructors can then replace the last-write time with the
 * creation time plus a default number of minutes when the recorded span looks wrong. After that,
 * the two times can be read as the start and end of a recording.
 */
using System;
using System.Linq;
using Otimiza;

namespace SIVPP.Library.Videos
{
    public class ArquivoVideo
    {
        private string _nomeArquivo = string.Empty;
        private string _diretorio = string.Empty;
        private long _tamanhoArquivo;
        private DateTime _dataCriacaoArquivo = DateTime.MinValue;
        private DateTime _dataUltimaModificacaoArquivo = DateTime.MinValue;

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
        /// Only the span correction below can change the file-system times here. A
        /// duracaoPadraoVideo of zero or less turns that correction off.
        /// </summary>
        public ArquivoVideo(string caminhoArquivo, int duracaoPadraoVideo)
        {
            System.IO.FileInfo file = new System.IO.FileInfo(caminhoArquivo);

            this._dataCriacaoArquivo = file.CreationTime;
            this._dataUltimaModificacaoArquivo = file.LastWriteTime;
            this._tamanhoArquivo = file.Length;
            this._nomeArquivo = file.Name;
            this._diretorio = file.DirectoryName;

            if (duracaoPadraoVideo > 0)
            {
                // A negative span, or one longer than 20 minutes, is replaced. For example,
                // created at 10:00 and modified at 11:00 with duracaoPadraoVideo 15 gives an end
                // of 10:15.
                if (this._dataUltimaModificacaoArquivo < this._dataCriacaoArquivo || this._dataUltimaModificacaoArquivo.Subtract(this._dataCriacaoArquivo).TotalMinutes > 20) //se a data do arquivo for muito diferente
                {
                    this._dataUltimaModificacaoArquivo = this._dataCriacaoArquivo.AddMinutes(duracaoPadraoVideo);
                }
            }

        }


        public ArquivoVideo(string caminhoArquivo, string pattern, DateTime dataFiltroSistema, int duracaoPadraoVideo)
        {



            System.IO.FileInfo file = new System.IO.FileInfo(caminhoArquivo);

            this._dataCriacaoArquivo = file.CreationTime;
            this._dataUltimaModificacaoArquivo = file.LastWriteTime;
            this._tamanhoArquivo = file.Length;
            this._nomeArquivo = file.Name;
            this._diretorio = file.DirectoryName;

            // The name is parsed before the span check, so the check measures from the parsed
            // creation time.
            ObterDataCriacao(pattern, dataFiltroSistema, duracaoPadraoVideo);

            if (duracaoPadraoVideo > 0) {

                if (this._dataUltimaModificacaoArquivo < this._dataCriacaoArquivo || this._dataUltimaModificacaoArquivo.Subtract(this._dataCriacaoArquivo).TotalMinutes > 20) { //se a data do arquivo for muito diferente
                    this._dataUltimaModificacaoArquivo = this._dataCriacaoArquivo.AddMinutes(duracaoPadraoVideo);
                }
            }

        }


        /// <summary>
        /// Reads each field from _nomeArquivo at the character offset where its token sits in
        /// pattern, so pattern must line up with the name from the first character. For example,
        /// pattern "CAM_yyyyMMdd_HHmmss" and name "CAM_20230415_103020.mp4" give 15/04/2023
        /// 10:30:20. An unreadable or out-of-range field returns early and leaves the creation time
        /// unchanged.
        /// </summary>
        private void ObterDataCriacao(string pattern, DateTime dataFiltroSistema, int duracaoPadraoVideo) {



            try
            {
                // Year, month and day fall back to dataFiltroSistema, so a pattern that lacks
                // those tokens still gets a date. Hour, minute and second have no fallback.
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
                    // Two year digits are read only when the pattern has "yy" without "yyyy".
                    // Otherwise four digits are read from the same offset.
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

                    // Take a current year of 2024 from InternalDateTime.Now. Then "23" becomes
                    // 2023 and "98" becomes 1998. A four-digit year stays only if it falls between
                    // 1990 and 2025.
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

                // IndexOf compares case-sensitively here, so "MM" for the month and "mm" for the
                // minute are found apart.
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

                    // The day is checked only against 1 to 31. A day the month lacks, such as 31
                    // in April, makes the DateTime constructor throw, and the catch keeps the
                    // earlier creation time.
                    if (dia < 1 || dia > 31)
                    {
                        return;
                    }
                }

                // Hour, minute and second must be in the pattern. If a token is missing, IndexOf
                // gives -1, Substring throws and the catch leaves the date unchanged. "hh" and
                // "HH" are both read as 0 to 23.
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

                _dataCriacaoArquivo = new DateTime(ano, mes, dia, hora, minuto, segundo);


            }
            catch
            {

            }
        }
    }
}
