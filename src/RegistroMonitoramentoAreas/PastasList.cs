/*
 * Holds folder-size items and finds one by folder name, ignoring letter case.
 */
using System;
using System.Collections.Generic;

namespace SIVPP.Library.RegistroMonitoramentoAreas
{
    public class PastasList : List<TamanhoPastaItem>
    {
        public TamanhoPastaItem ObterPastaPorNome(string pasta)
        {
            foreach (var item in this)
            {
                // Both names are upper-cased before comparing; the first match in list order is
                // returned.
                if (item.NomePasta.ToUpper().Equals(pasta.ToUpper()))
                    return item;
            }

            // Null when no name matches, including on an empty list.
            return null;
        }
    }
}
