// Stands in for the CSLA .NET 3.x (customised fork) interfaces Csla.Core.IReportTotalRowCount and
// Csla.Core.ISavable, as far as src uses them.
namespace Csla.Core
{
    public interface IReportTotalRowCount
    {
        int TotalRowCount { get; }
    }

    public interface ISavable { }
}
