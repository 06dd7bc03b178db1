// Stands in for CSLA .NET 3.x list bases: Csla.ReadOnlyListBase<T,C>, Csla.BusinessListBase<T,C>
// (deleted list, Save through DataPortal_Update) and Csla.NameValueListBase<K,V>.
// Written from the callers in src.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Csla
{
    [Serializable]
    public abstract class ReadOnlyListBase<T, C> : BindingList<C> where T : ReadOnlyListBase<T, C>
    {
        // The lists set it to false while they fill themselves and back to true afterwards.
        public bool IsReadOnly { get; protected set; }

        protected override void InsertItem(int index, C item)
        {
            if (IsReadOnly) throw new NotSupportedException("Lista somente leitura");
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            if (IsReadOnly) throw new NotSupportedException("Lista somente leitura");
            base.RemoveItem(index);
        }
    }

    [Serializable]
    public abstract class BusinessListBase<T, C> : BindingList<C>
        where T : BusinessListBase<T, C>
        where C : Core.BusinessBase
    {
        private List<C> _deletedList = new List<C>();

        protected List<C> DeletedList { get { return _deletedList; } }
        // Child state is not kept: nothing here or in src reads it.
        protected void MarkAsChild() { }

        public virtual bool IsDirty
        {
            get
            {
                if (_deletedList.Count > 0) return true;
                foreach (C child in this)
                    if (child.IsDirty) return true;
                return false;
            }
        }

        public virtual bool IsValid
        {
            get
            {
                foreach (C child in this)
                    if (!child.IsValid) return false;
                return true;
            }
        }

        // A removed child is marked deleted and kept until the list is saved.
        protected override void RemoveItem(int index)
        {
            C child = this[index];
            base.RemoveItem(index);
            child.Delete();
            _deletedList.Add(child);
        }

        public void ApplyEdit() { }

        public virtual T Save()
        {
            if (!IsValid)
                throw new Validation.ValidationException("Lista inválida, não pode ser salva");
            if (IsDirty)
                DataPortal.Invoke(this, "DataPortal_Update");
            return (T)this;
        }

        protected virtual void DataPortal_Update() { throw new NotSupportedException("DataPortal_Update"); }
    }

    [Serializable]
    public abstract class NameValueListBase<K, V> : ReadOnlyListBase<NameValueListBase<K, V>, NameValueListBase<K, V>.NameValuePair>
    {
        [Serializable]
        public class NameValuePair
        {
            private K _key;
            private V _value;

            public NameValuePair(K key, V value)
            {
                _key = key;
                _value = value;
            }

            public K Key { get { return _key; } }
            public V Value { get { return _value; } }

            public override string ToString() { return Convert.ToString(_value); }
        }
    }
}
