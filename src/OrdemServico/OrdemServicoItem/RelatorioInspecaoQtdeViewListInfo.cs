/*
 * Supplies the private criteria and command classes that the list's factory methods hand to the
 * CSLA DataPortal. FilterCriteria carries the filter text, parsed sort order, row window and
 * total-count flag into DataPortal_Fetch. GetCountCommand and GetMesCommand each open their own
 * connection, add the filter as a WHERE clause to a query on the same view, and read one scalar.
 * During a paged fetch the list runs GetCountCommand with the same filter, so the total ignores
 * the row window.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using SIVPP_Mensagens;

namespace SIVPP.Library.OrdemServico.OrdemServicoItem
{
  /// <summary>
  /// RelatorioInspecaoQtdeViewListInfo (read only list).<br/>
  /// This is a generated <see cref="RelatorioInspecaoQtdeViewListInfo"/> business object.
  /// </summary>
  /// <remarks>
  /// The items of the collection are <see cref="RelatorioInspecaoQtdeViewChildInfo"/> objects.
  /// </remarks>
  public partial class RelatorioInspecaoQtdeViewListInfo
  {
    #region Data Access

    #region Criteria

    /// <summary>
    /// Used by Read methods of objects that inherit from <see cref="RelatorioInspecaoQtdeViewListInfo"/> collection.
    /// </summary>
    [Serializable]
    private class FilterCriteria
    {
      /// <summary>
      /// RowStart and RowEnd are inclusive 1-based row numbers. A RowEnd of zero means no paging,
      /// which is what Get(filter, sortOrder) passes; a RowStart of 1 makes the fetch use a plain
      /// TOP query.
      /// </summary>
      public int RowStart;
      public int RowEnd;
      public bool RetrieveTotalRowCount;

      /// <summary>
      /// Filter goes in verbatim after WHERE and SortOrder after ORDER BY; an empty string leaves
      /// that clause out.
      /// </summary>
      public string Filter = string.Empty;
      public string SortOrder = string.Empty;

      public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
      {
        this.Filter = filter;
        this.SortOrder = sortOrder;
        this.RowStart = rowStart;
        this.RowEnd = rowEnd;
        this.RetrieveTotalRowCount = retrieveTotalRowCount;
      }
    }

    #endregion

    #region Get Count

    /// <summary>
    /// Comando que retorna a quantidade de registros da view.
    /// </summary>
    [Serializable]
    private class GetCountCommand : CommandBase
    {
      /// <summary>
      /// Stays zero if ExecuteScalar returns null.
      /// </summary>
      private int _count;
      public int Count
      {
        get { return _count; }
      }

      private string _filter = string.Empty;

      public GetCountCommand(string filter)
      {
        _filter = filter;
      }

      /// <summary>
      /// Opens a separate connection, so during a paged fetch the count runs next to the list's
      /// still-open connection.
      /// </summary>
      protected override void DataPortal_Execute()
      {
        using (var cn = new SqlConnection(Database.SivppConnection))
        {
          try
          {
            cn.Open();
          }
          catch (Exception ex)
          {
            throw new DatabaseConnectionException(cn, ex);
          }

          using (SqlCommand cmd = cn.CreateCommand())
          {
            string selectSql = "SELECT count(*) FROM dbo.SIVPP_RelatorioInspecaoQtde_View WITH (NOLOCK)";
            if (_filter != string.Empty)
              selectSql += " WHERE " + _filter;

            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = selectSql;

            // count(*) without GROUP BY always yields one row holding an int, so the cast gets the
            // total.
            object result = cmd.ExecuteScalar();
            if (result != null)
              _count = (int)result;
          }
        }
      }

    }

    #endregion

    #region GetMes

    /// <summary>
    /// Comando que retorna o Mes do primeiro registro da view.
    /// </summary>
    [Serializable]
    private class GetMesCommand : CommandBase
    {
      private int _mes;
      private string _filter;

      public int Mes
      {
        get { return _mes; }
      }

      public GetMesCommand(string filter)
      {
        _filter = filter;
      }

      protected override void DataPortal_Execute()
      {
        using (var cn = new SqlConnection(Database.SivppConnection))
        {
          try
          {
            cn.Open();
          }
          catch (Exception ex)
          {
            throw new DatabaseConnectionException(cn, ex);
          }

          using (SqlCommand cmd = cn.CreateCommand())
          {
            // Monta o select com filtro
            string selectSql = "SELECT Mes FROM dbo.SIVPP_RelatorioInspecaoQtde_View WITH (NOLOCK)";
            if (_filter != string.Empty)
              selectSql += " WHERE " + _filter;

            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = selectSql;

            // With no ORDER BY, the server decides which matching row's Mes comes first. If no row
            // matches, _mes stays zero.
            object result = cmd.ExecuteScalar();
            if (result != null)
              _mes = (int)result;
          }
        }
      }
    }

    #endregion

    #endregion
  }
}
