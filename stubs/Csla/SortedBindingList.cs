// Stands in for CSLA .NET 3.x Csla.SortedBindingList<T>: a view over a list's items. src only makes
// one (the lists' GetSortedList) and hands it to the caller, who binds to it; nothing sorts it.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Csla
{
    public class SortedBindingList<T> : Collection<T>
    {
        public SortedBindingList(IList<T> list)
            : base(list)
        {
        }
    }
}
