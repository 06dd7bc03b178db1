/*
 * Builds a fixed list of month name/value pairs for combo boxes. The first entry has an empty key
 * and the caller's initial text, or an empty text. Then come keys "1" to "12" with the month names
 * in order. Every static helper builds a new list and maps between MesesEnum values and list
 * positions. The result is read-only once loaded.
 */
using System;
using Csla;

namespace SIVPP.Library.Equipamento
{
    [Serializable]
    public class ListaMeses : NameValueListBase<string, string>
    {
        #region Construtor
        private ListaMeses(string valorInicial)
        {
            AddItems(valorInicial);
        }
        #endregion EndConstrutor

        #region Metodos Static
        public static ListaMeses Get()
        {
            return new ListaMeses(string.Empty);
        }

        public static ListaMeses Get(string valorInicial)
        {
            return new ListaMeses(valorInicial);
        }
        #endregion EndMetodos Static

        #region Carregando combo
        private void AddItems(string valorInicial)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            // Adiciona o valor inicial, pode ser -- SELECIONE --  ou vazio
            if (valorInicial != string.Empty)
            {
                // Position 0 always holds an empty key, so month keys sit at positions 1 to 12.
                Add(new NameValuePair(string.Empty, valorInicial));
            }
            else
            {
                Add(new NameValuePair(string.Empty, ""));
            }
            Add(new NameValuePair("1", "JANEIRO"));
            Add(new NameValuePair("2", "FEVEREIRO"));
            Add(new NameValuePair("3", "MARÇO"));
            Add(new NameValuePair("4", "ABRIL"));
            Add(new NameValuePair("5", "MAIO"));
            Add(new NameValuePair("6", "JUNHO"));
            Add(new NameValuePair("7", "JULHO"));
            Add(new NameValuePair("8", "AGOSTO"));
            Add(new NameValuePair("9", "SETEMBRO"));
            Add(new NameValuePair("10", "OUTUBRO"));
            Add(new NameValuePair("11", "NOVEMBRO"));
            Add(new NameValuePair("12", "DEZEMBRO"));

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }
        #endregion EndCarregando Combo
        #region Retorno de valores específicos.

        /// <summary>
        /// Não usem o enum que acompanha a lista. Se querem apenas o que esta na lista, utilizem esse método.
        /// </summary>
        public static string GetCodigo(MesesEnum tipo)
        {
            // The enum value, cast to int, is used as a position in a new list, so value 3 yields
            // the pair at position 3, key "3". A value outside 0 to 12 falls outside the list.
            return Get()[(int)tipo].Key;
        }

        public static string GetValor(MesesEnum tipo)
        {
            return Get()[(int)tipo].Value;
        }

        public static MesesEnum GetEnum(string codigo)
        {
            // Compares keys exactly, so "01" does not match "1". An empty code matches position 0,
            // and no match returns MesesEnum.ND.
            var list = Get();
            for (var i = 0; i < list.Count; i++)
            {
                if (list[i].Key == codigo)
                {
                    return (MesesEnum)i;
                }
            }
            return MesesEnum.ND;
        }

        #endregion
    }
}
