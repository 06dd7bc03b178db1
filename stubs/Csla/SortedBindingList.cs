// Stands in for CSLA .NET 3.x Csla.SortedBindingList<T>: a sorted view over a list, sorted by the
// value of one of the items' properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Csla
{
    public class SortedBindingList<T> : IEnumerable<T>
    {
        private IList<T> _list;
        private List<int> _indices = new List<int>();

        public SortedBindingList(IList<T> list)
        {
            _list = list;
            for (int i = 0; i < list.Count; i++) _indices.Add(i);
        }

        public int Count { get { return _indices.Count; } }

        public T this[int index] { get { return _list[_indices[index]]; } }

        public void ApplySort(string propertyName, ListSortDirection direction)
        {
            PropertyDescriptor prop = TypeDescriptor.GetProperties(typeof(T)).Find(propertyName, false);
            if (prop == null) throw new ArgumentException("Propriedade inexistente: " + propertyName);
            var chaves = new List<object>();
            foreach (T item in _list) chaves.Add(prop.GetValue(item));
            _indices.Clear();
            for (int i = 0; i < _list.Count; i++) _indices.Add(i);
            int sinal = direction == ListSortDirection.Ascending ? 1 : -1;
            _indices.Sort((a, b) =>
            {
                int c = Comparer.Default.Compare(chaves[a], chaves[b]);
                return c != 0 ? sinal * c : a.CompareTo(b);
            });
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (int i in _indices) yield return _list[i];
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
