// Stands in for CSLA .NET 3.x Csla.Core.BusinessBase (customised fork): the non-generic editable
// base (new/dirty/deleted state, validation rules, PropertyChanged). Written from the callers in src.
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Csla.Validation;

namespace Csla.Core
{
    [Serializable]
    public abstract class BusinessBase : INotifyPropertyChanged
    {
        private bool _isNew = true;
        private bool _isDirty = true;
        private bool _isDeleted;
        private BrokenRulesCollection _brokenRules = new BrokenRulesCollection();
        [NonSerialized] private ValidationRules _validationRules;
        [NonSerialized] private bool _copia;
        // As CSLA's BindableBase: PropertyHasChanged announces the name it is given; handlers are not serialized.
        [NonSerialized] private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        public bool IsNew { get { return _isNew; } }
        public virtual bool IsDirty { get { return _isDirty; } }
        public bool IsDeleted { get { return _isDeleted; } }
        public virtual bool IsValid { get { return _brokenRules.Count == 0; } }
        public virtual bool IsSavable { get { return IsDirty && IsValid; } }
        public BrokenRulesCollection BrokenRulesCollection { get { return _brokenRules; } }

        // The rules are not serialized (they hold delegates); a copy builds and runs them again on first use.
        protected ValidationRules ValidationRules
        {
            get
            {
                if (_validationRules == null)
                {
                    _validationRules = new ValidationRules(this, _brokenRules);
                    AddInstanceBusinessRules();
                    AddBusinessRules();
                    if (_copia) { _copia = false; _validationRules.CheckRules(); }
                }
                return _validationRules;
            }
        }

        protected virtual void AddBusinessRules() { }
        protected virtual void AddInstanceBusinessRules() { }
        protected virtual object GetIdValue() { return null; }

        protected virtual void MarkNew()
        {
            _isNew = true;
            _isDeleted = false;
            MarkDirty();
        }

        protected virtual void MarkOld()
        {
            _isNew = false;
            _isDirty = false;
        }

        protected void MarkDirty() { _isDirty = true; }
        // Child state is not kept: nothing here or in src reads it.
        protected void MarkAsChild() { }
        protected void MarkDeleted() { _isDeleted = true; MarkDirty(); }

        public virtual void Delete() { MarkDeleted(); }

        // No undo levels are kept (BeginEdit is not called), so applying an edit changes nothing.
        public virtual void ApplyEdit() { }

        protected virtual void PropertyHasChanged(string propertyName)
        {
            ValidationRules.CheckRules(propertyName);
            MarkDirty();
            if (_propertyChanged != null) _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        internal void SetNew() { MarkNew(); }
        internal void SetOld() { MarkOld(); }

        [OnDeserialized]
        private void OnDeserializedBase(StreamingContext context) { _validationRules = null; _copia = true; }
    }
}
