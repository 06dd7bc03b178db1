// Stands in for CSLA .NET 3.x Csla.ReadOnlyBase<T>: read-only object with equality by GetIdValue.
// Written from the callers in src.
using System;

namespace Csla
{
    [Serializable]
    public abstract class ReadOnlyBase<T> where T : ReadOnlyBase<T>
    {
        // A read-only object exists only once it was filled from a row.
        public bool HasData { get { return true; } }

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
