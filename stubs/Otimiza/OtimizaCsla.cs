// Stands in for the maker's CSLA extensions, namespace OtimizaCsla (FilterParser, ISearchBase,
// NotNotifyPropertyChangeAttribute, NumeroPorExtenso). Written from the callers in src; the
// TalberiaCsla namespace (TalberiaCsla.cs) reaches these.
using System;
using System.Globalization;
using System.Linq;

namespace OtimizaCsla
{
    // Filters are T-SQL WHERE fragments that the *ViewListInfo classes append after " WHERE ";
    // values go between single quotes in them, as in "Nome LIKE '%{0}%'".
    public static class FilterParser
    {
        // A value ready to stand between single quotes of a filter: each quote doubled.
        public static string Parse(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        // The filter with {0}, {1}... replaced by the values (invariant culture) made safe by Parse;
        // a SmartDate or DateTime as ISO 8601 (yyyy-MM-ddTHH:mm:ss), which SQL Server and MariaDB
        // read the same under every language setting.
        public static string Format(string filter, params object[] parameters)
        {
            object[] valores = parameters
                .Select(p => p is Csla.SmartDate ? ((Csla.SmartDate)p).Date : p)
                .Select(p => (object)Parse(p is DateTime ? ((DateTime)p).ToString("s", CultureInfo.InvariantCulture)
                    : Convert.ToString(p, CultureInfo.InvariantCulture))).ToArray();
            return string.Format(filter, valores);
        }
    }

    // A search object (GetFilter, from TalberiaCsla.ISearchBase).
    public interface ISearchBase : TalberiaCsla.ISearchBase
    {
    }

    // Marks a property whose change is not announced through PropertyChanged.
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NotNotifyPropertyChangeAttribute : Attribute
    {
    }

    // An amount of money in Portuguese words, e.g. 1234.5 -> "mil duzentos e trinta e quatro
    // reais e cinquenta centavos".
    public class NumeroPorExtenso
    {
        private static readonly string[] Unidades = { "zero", "um", "dois", "três", "quatro", "cinco", "seis", "sete", "oito", "nove", "dez",
            "onze", "doze", "treze", "quatorze", "quinze", "dezesseis", "dezessete", "dezoito", "dezenove" };
        private static readonly string[] Dezenas = { "", "", "vinte", "trinta", "quarenta", "cinquenta", "sessenta", "setenta", "oitenta", "noventa" };
        private static readonly string[] Centenas = { "", "cento", "duzentos", "trezentos", "quatrocentos", "quinhentos", "seiscentos", "setecentos", "oitocentos", "novecentos" };
        private static readonly string[] Escalas = { "", "mil", "milhão", "bilhão", "trilhão" };
        private static readonly string[] EscalasPlural = { "", "mil", "milhões", "bilhões", "trilhões" };

        private readonly decimal _valor;

        public NumeroPorExtenso(decimal valor)
        {
            _valor = valor;
        }

        public override string ToString()
        {
            decimal valor = Math.Round(Math.Abs(_valor), 2);
            long reais = (long)Math.Truncate(valor);
            int centavos = (int)((valor - reais) * 100);
            string texto = string.Empty;
            if (reais > 0)
                texto = Extenso(reais) + (reais == 1 ? " real" : reais % 1000000 == 0 ? " de reais" : " reais");
            if (centavos > 0)
                texto += (texto.Length > 0 ? " e " : string.Empty) + Extenso(centavos) + (centavos == 1 ? " centavo" : " centavos");
            if (texto.Length == 0)
                texto = "zero reais";
            return _valor < 0 ? "menos " + texto : texto;
        }

        // Groups of three digits from the highest, e.g. "dois milhões trezentos mil e quinze".
        private static string Extenso(long numero)
        {
            int[] grupos = new int[Escalas.Length];
            for (int i = 0; i < grupos.Length; i++, numero /= 1000)
                grupos[i] = (int)(numero % 1000);
            string texto = string.Empty;
            for (int i = grupos.Length - 1; i >= 0; i--)
            {
                int g = grupos[i];
                if (g == 0)
                    continue;
                string parte = i == 1 && g == 1 ? "mil" : Centena(g) + (i == 0 ? string.Empty : " " + (g == 1 ? Escalas[i] : EscalasPlural[i]));
                bool ultimo = grupos.Take(i).All(x => x == 0);
                if (texto.Length > 0)
                    texto += ultimo && (g < 100 || g % 100 == 0) ? " e " : " ";
                texto += parte;
            }
            return texto;
        }

        private static string Centena(int n)
        {
            if (n == 100)
                return "cem";
            string texto = n >= 100 ? Centenas[n / 100] : string.Empty;
            int resto = n % 100;
            if (resto == 0)
                return texto;
            string dezena = resto < 20 ? Unidades[resto] : Dezenas[resto / 10] + (resto % 10 > 0 ? " e " + Unidades[resto % 10] : string.Empty);
            return texto.Length > 0 ? texto + " e " + dezena : dezena;
        }
    }
}
