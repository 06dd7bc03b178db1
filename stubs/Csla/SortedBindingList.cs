// Stands in for CSLA .NET 3.x Csla.SortedBindingList<T>: a sorted view over a list. src only makes
// one (the lists' GetSortedList) and hands it out; nothing here sorts or reads it.
using System.Collections.Generic;

namespace Csla
{
    public class SortedBindingList<T>
    {
        public SortedBindingList(IList<T> list)
        {
        }
    }
}
