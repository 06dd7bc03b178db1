// Stands in for CSLA .NET 3.x Csla.BusinessBase<T> (customised fork with ReadData/HasData/
// AttributesHaveChanged): Save through the DataPortal_Insert/Update/DeleteSelf methods, Clone,
// equality by GetIdValue. Written from the callers in src.
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Csla.Data;

namespace Csla
{
    [Serializable]
    public abstract class BusinessBase<T> : Core.BusinessBase where T : BusinessBase<T>
    {
        private bool? _hasData;

        // True when ReadData found a row; an object that never called ReadData has data once it is old.
        public bool HasData { get { return _hasData ?? !IsNew; } }

        // Moves the reader to its next row and records whether there was one.
        protected bool ReadData(SafeDataReader dr)
        {
            _hasData = dr.Read();
            return _hasData.Value;
        }

        // Fields were changed without their setters: the rules run again and the object is dirty.
        protected void AttributesHaveChanged()
        {
            ValidationRules.CheckRules();
            MarkDirty();
        }

        public virtual T Save()
        {
            if (!IsDeleted && !IsValid)
                throw new Validation.ValidationException("Objeto inválido, não pode ser salvo:" + Environment.NewLine + BrokenRulesCollection);
            if (!IsDirty)
                return (T)this;
            if (IsDeleted)
            {
                if (!IsNew)
                    DataPortal.Invoke(this, "DataPortal_DeleteSelf");
                MarkNew();
            }
            else
            {
                DataPortal.Invoke(this, IsNew ? "DataPortal_Insert" : "DataPortal_Update");
                MarkOld();
            }
            return (T)this;
        }

        public virtual T Clone()
        {
            using (var ms = new MemoryStream())
            {
                var bf = new BinaryFormatter();
                bf.Serialize(ms, this);
                ms.Position = 0;
                return (T)bf.Deserialize(ms);
            }
        }

        protected virtual void DataPortal_Create() { ValidationRules.CheckRules(); }
        protected virtual void DataPortal_Insert() { throw new NotSupportedException("DataPortal_Insert"); }
        protected virtual void DataPortal_Update() { throw new NotSupportedException("DataPortal_Update"); }
        protected virtual void DataPortal_DeleteSelf() { throw new NotSupportedException("DataPortal_DeleteSelf"); }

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
