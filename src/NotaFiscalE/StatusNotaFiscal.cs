/*
 * Provides one lazily built list of status code and text pairs. It converts between a
 * StatusNotaFiscalEnum value and its code or text by using the enum's number as a list position.
 */
using System;

using Csla;

namespace SIVPP.Library.NotaFiscalE
{
    [Serializable()]
    public class StatusNotaFiscal : NameValueListBase<string, string>
    {
        /// <summary>
        /// Built on the first Get call and then returned to every later caller.
        /// </summary>
        private static StatusNotaFiscal _instance;

        private StatusNotaFiscal()
        : base()
        {
            // Do not allow direct creation.
            AddItems();
        }

        public static StatusNotaFiscal Get()
        {
            if (_instance == null)
            {
                _instance = new StatusNotaFiscal();
            }
            return _instance;
        }

        private void AddItems()
        {
            // Defining the Enum
            this.RaiseListChangedEvents = false;
            // Add is refused while the list is read-only, so the flag is lifted for loading and
            // restored at the end.
            this.IsReadOnly = false;

            // Setting each item of the Enum
            this.Add(new NameValuePair("", "Todos"));
            
            // Positions matter: 0 is the empty code, then C is 1, V is 2 and E is 3, and all three
            // conversion methods depend on these indexes.
            this.Add(new NameValuePair("C", "Cancelado"));
            this.Add(new NameValuePair("V", "Vencido"));
            this.Add(new NameValuePair("E", "Emitido"));

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        public static string GetCodigo(StatusNotaFiscalEnum tipo)
        {
            // The enum's number is the list position: a value of 2 returns "V", and a number
            // outside 0 to 3 fails on indexing.
            return Get()[((int)tipo)].Key;
        }

        public static string GetValor(StatusNotaFiscalEnum tipo)
        {
            return Get()[((int)tipo)].Value;
        }

        public static StatusNotaFiscalEnum GetEnum(string tipo)
        {
            StatusNotaFiscal lista = Get();

            // Linear search by key: "E" returns position 3 cast to the enum, "" returns position
            // 0, and an unknown or null code falls through to ND.
            for (int i = 0; i < lista.Count; i++)
            {
                if (lista[i].Key == tipo)
                {
                    return (StatusNotaFiscalEnum)i;
                }
            }

            return StatusNotaFiscalEnum.ND;
        }
    }
}
