using System.Data;

namespace SIVPP.Library.Reports
{
  /// <summary>
  /// Interface responsavel por retornar um DataSet do próprio objeto
  /// </summary>
  public interface IDataReport
  {
    DataSet GetDataSetRepresentation();
    DataSet SaveXmlSchema(string fileName);
  }
}
