// Stands in for CSLA .NET 3.x Csla.ReadOnlyBase<T>: read-only object with equality by GetIdValue.
// Written from the callers in src.
using System;

namespace Csla
{
    [Serializable]
    public abstract class ReadOnlyBase<T> where T : ReadOnlyBase<T>
    {
        // Filled from a row: its id (GetIdValue) is set, not null nor its type's default (a blank
        // object, e.g. OrdemServicoViewChildInfo.GetBlankObject, has none).
        public bool HasData
        {
            get
            {
                object id = GetIdValue();
                return id != null && !id.Equals(id is ValueType ? Activator.CreateInstance(id.GetType()) : null);
            }
        }

        protected virtual object GetIdValue() { return null; }

        public override bool Equals(object obj)
        {
            object id = GetIdValue();
            if (id == null || !(obj is T)) return ReferenceEquals(this, obj);
            return id.Equals(((T)obj).GetIdValue());
        }

        public override int GetHashCode()
        {
            object id = GetIdValue();
            return id == null ? base.GetHashCode() : id.GetHashCode();
        }

        public override string ToString()
        {
            object id = GetIdValue();
            return id == null ? base.ToString() : id.ToString();
        }
    }
}
