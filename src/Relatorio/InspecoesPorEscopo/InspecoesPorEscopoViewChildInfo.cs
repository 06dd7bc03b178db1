/*
 * Read-only row of the per-scope inspection report: one standard (Norma) with its inspection
 * counts by status and its approved and rejected percentages. The list class builds each instance
 * from the current SafeDataReader row through Get, which runs Fetch once. After that, values are
 * exposed only through getters.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.ComponentModel;
using Csla;
using Csla.Data;
namespace SIVPP.Library.Relatorio.InspecoesPorEscopo
{
  [Serializable()]
  public class InspecoesPorEscopoViewChildInfo : ReadOnlyBase<InspecoesPorEscopoViewChildInfo>
  {
    [System.ComponentModel.DataObjectField(true, false)]
    public Guid EmpresasId
    {
      get { return _empresasId; }
    }

    Guid _empresasId = Guid.Empty;
    string _norma = string.Empty;
    int _inspecoes = 0;
    int _aprovadas = 0;
    int _reprovadas = 0;
    int _canceladas = 0;
    int _abertas = 0;
    int _vencidas = 0;
    /// <summary>
    /// Both percentages arrive already computed by the query as DECIMAL(5,2); for example, 3
    /// rejected out of 8 gives 37.50.
    /// </summary>
    decimal _porcentagemReprovadas = 0;
    decimal _porcentagemAprovadas = 0;

    public string Norma
    {
      get { return _norma; }
    }

    public int Inspecoes
    {
      get { return _inspecoes; }
    }

    public int Abertas
    {
      get { return _abertas; }
    }

    public int Aprovadas
    {
      get { return _aprovadas; }
    }

    public int Reprovadas
    {
      get { return _reprovadas; }
    }

    public int Canceladas
    {
      get { return _canceladas; }
    }

    public int Vencidas
    {
      get { return _vencidas; }
    }

    public decimal PorcentagemReprovadas
    {
      get { return _porcentagemReprovadas; }
    }

    public decimal PorcentagemAprovadas
    {
      get { return _porcentagemAprovadas; }
    }

    protected override object GetIdValue()
    {
      return _empresasId;
    }


    /// <summary>
    /// Called once per reader row by the list's fetch loop, so the reader must already be
    /// positioned on a row.
    /// </summary>
    internal static InspecoesPorEscopoViewChildInfo Get(SafeDataReader dr)
    {
      return new InspecoesPorEscopoViewChildInfo(dr);
    }
    private InspecoesPorEscopoViewChildInfo(SafeDataReader dr)
    {
      Fetch(dr);
    }

    private void Fetch(SafeDataReader dr)
    {
      FetchObject(dr);
      FetchChildren(dr);
    }

    private void FetchObject(SafeDataReader dr)
    {
      // Any read failure, such as a missing column or a value of the wrong type, is rethrown
      // wrapped in DataReaderException.
      try
      {
        _norma = dr.GetString("Norma");
        _inspecoes = dr.GetInt32("Inspecoes");
        _aprovadas = dr.GetInt32("Aprovadas");
        _reprovadas = dr.GetInt32("Reprovadas");
        _canceladas = dr.GetInt32("Canceladas");
        _abertas = dr.GetInt32("Abertas");
        _vencidas = dr.GetInt32("Vencidas");
        _porcentagemReprovadas = dr.GetDecimal("PorcentagemReprovadas");
        _porcentagemAprovadas = dr.GetDecimal("PorcentagemAprovadas");
      }
      catch (Exception ex)
      {
        throw new  DataReaderException(ex); 
      }
    }

    private void FetchChildren(SafeDataReader dr)
    {

    }
  }
}
