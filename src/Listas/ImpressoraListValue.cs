/*
 * Lists the printers installed on the machine, read through PrinterSettings.InstalledPrinters, so
 * each Get reflects the printers present at call time. An optional leading entry with an empty key
 * can carry a caller-supplied caption.
 */
using System;
using Csla;
using System.Drawing.Printing;

namespace SIVPP.Library.Listas
{
    [Serializable()]
    public class ImpressoraListValue : NameValueListBase<string, string>
    {
        #region " Métodos Construtor "
        /// <summary>
        /// Constructor.
        /// </summary>
        private ImpressoraListValue(string inicial)
        {
            AddItems(inicial);
        }

        /// <summary>
        /// Obtém uma lista de impressoras.
        /// </summary>
        public static ImpressoraListValue Get()
        {
            return new ImpressoraListValue(String.Empty);
        }

        /// <summary>
        /// Obtém uma lista de impressoras.
        /// </summary>
        public static ImpressoraListValue Get(string inicial)
        {
            return new ImpressoraListValue(inicial);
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

            // When inicial is empty, no placeholder is added. The list then starts directly with
            // printer names, or stays empty if no printer is installed.
            if (inicial != String.Empty)
            {
                this.Add(new NameValuePair(String.Empty, inicial));
            }

            foreach (string impressora in PrinterSettings.InstalledPrinters)
            {
                // The printer name serves as both key and display value.
                this.Add(new NameValuePair(impressora, impressora));
            }

            // Locks the list again before change events are turned back on.
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        } 
        #endregion        
    }
}
