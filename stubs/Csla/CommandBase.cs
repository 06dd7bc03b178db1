// Stands in for CSLA .NET 3.x Csla.CommandBase: a command run through DataPortal.Execute.
using System;

namespace Csla
{
    [Serializable]
    public abstract class CommandBase
    {
        protected virtual void DataPortal_Execute() { throw new NotSupportedException("DataPortal_Execute"); }
    }
}
