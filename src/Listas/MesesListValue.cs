/*
 * Builds a read-only list of the twelve months with integer keys, plus a leading entry with key 0.
 * Each Get creates a new list.
 */
using System;
using Csla;

namespace SIVPP.Library.Listas
{
    [Serializable()]
    public class MesesListValue : NameValueListBase<int, string>
    {
        #region " Métodos Construtor "
        /// <summary>
        /// Constructor.
        /// </summary>
        private MesesListValue(string inicial)
        {
            AddItems(inicial);
        }

        /// <summary>
        /// Obtém uma lista dos meses.
        /// </summary>
        public static MesesListValue Get()
        {
            return new MesesListValue(String.Empty);
        }

        /// <summary>
        /// Obtém uma lista dos meses.
        /// </summary>
        public static MesesListValue Get(string inicial)
        {
            return new MesesListValue(inicial);
        }
        #endregion
        
        #region " Métodos Auxiliares "
        /// <summary>
        /// Adiciona os dados para mostrar a lista
        /// </summary>
        private void AddItems(string inicial)
        {
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;

            //Verifica se é diferente de vazio 
            if (inicial != String.Empty)
            {
                // The caller's caption goes under key 0, so it cannot be confused with a real
                // month.
                this.Add(new NameValuePair(0, inicial));
            }
            else
            {
                this.Add(new NameValuePair(0, "(TODOS)"));
            }

            // Each key equals the calendar month number, and because key 0 comes first, the key
            // also equals the list position. For example, Março has key 3 and sits at position 3.
            this.Add(new NameValuePair(1, "Janeiro"));
            this.Add(new NameValuePair(2, "Fevereiro"));
            this.Add(new NameValuePair(3, "Março"));
            this.Add(new NameValuePair(4, "Abril"));
            this.Add(new NameValuePair(5, "Maio"));
            this.Add(new NameValuePair(6, "Junho"));
            this.Add(new NameValuePair(7, "Julho"));
            this.Add(new NameValuePair(8, "Agosto"));
            this.Add(new NameValuePair(9, "Setembro"));
            this.Add(new NameValuePair(10, "Outubro"));
            this.Add(new NameValuePair(11, "Novembro"));
            this.Add(new NameValuePair(12, "Dezembro"));

            // Relocks the list after filling, then re-enables change events.
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
        #endregion
    }
}
