/*
 * Turns slash-separated numeric dates into text that shows the month as a three-letter
 * abbreviation from _meses, as month/year or as day/month/year, and can cut the year to its last
 * two digits.
 */
using System;

namespace SisPP.Library.Reports.Core
{
    [Serializable]
    public class FormatadorData
    {
        /// <summary>
        /// Month n maps to _meses[n - 1], so a month outside 1 to 12 throws.
        /// </summary>
        private static string[] _meses = new string[] { "JAN", "FEV", "MAR", "ABR", "MAI", "JUN", "JUL", "AGO", "SET", "OUT", "NOV", "DEZ" };

        public static string FormatarDataMesAno(string data, bool ano2Digitos)
        {
            string mes = string.Empty;
            string ano = string.Empty;

            // "15/04/2023 10:00" has three parts and gives "ABR/2023", because the year is the
            // first four characters of the third part. "04/2023" has two parts and gives the same
            // result. Any other count leaves mes and ano empty.
            string[] datas = data.Split('/');
            if (datas.Length == 3)
            {
                mes = datas[1].ToString().PadLeft(2, '0');
                mes = _meses[Convert.ToInt32(datas[1]) - 1];
                ano = datas[2].ToString().Substring(0, 4);
            }
            else if (datas.Length == 2)
            {
                int mesNumerico = Convert.ToInt32(datas[0]) - 1;
                mes = _meses[mesNumerico];
                ano = datas[1];
            }

            if (ano2Digitos)
            {
                ano = ano.Substring(2, 2);
            }
            return string.Format("{0}/{1}", mes, ano);
        }

        public static string FormatarDataDiaMesAno(string data, bool ano2Digitos)
        {
            string[] datas = data.Split('/');

            if (datas.Length != 3)
            {
                throw new Exception(string.Format("Data '{0}' deve conter dia, mês e ano.", data));
            }

            // "05/04/2023" gives "05/ABR/2023". The third part is kept whole here, with no cut to
            // four characters.
            int mesNumerico = Convert.ToInt32(datas[1]) - 1;

            string dia = datas[0];
            string mes = _meses[mesNumerico];
            string ano = datas[2];

            if (ano2Digitos)
            {
                ano = ano.Substring(2, 2);
            }

            return string.Format("{0}/{1}/{2}", dia, mes, ano);
        }
    }
}
