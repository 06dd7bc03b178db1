/*
 * Loads the per-scope inspection report through the CSLA data portal: one row per standard with
 * status counts, read from SIVPP_RelatorioInspecoes_View. Public entry points take a search
 * object, call its GetFilter and funnel into one private Get, which packs the filter, parsed sort
 * order and row window into FilterCriteria. DataPortal_Fetch opens the connection, and
 * ExecuteFetch builds the grouped SELECT, optionally wraps it in a ROW_NUMBER page, adds one child
 * per row and records TotalRowCount. Two nested commands run separate scalar queries against the
 * same view with the same filter.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Csla;
using Csla.Data;
using OtimizaCsla;
namespace SIVPP.Library.Relatorio.InspecoesPorEscopo
{
  [Serializable()]
  public class InspecoesPorEscopoViewListInfo : ReadOnlyListBase<InspecoesPorEscopoViewListInfo, InspecoesPorEscopoViewChildInfo>, Csla.Core.IReportTotalRowCount
  {
    #region Data Portal

    /// <summary>
    /// Carries the query inputs to DataPortal_Fetch. RowEnd 0 means no paging, and the Get path
    /// here always sets RetrieveTotalRowCount to true.
    /// </summary>
    [Serializable()]
    private class FilterCriteria
    {
      public string Filter = string.Empty;
      public string SortOrder = string.Empty;
      public int RowStart;
      public int RowEnd;
      public bool RetrieveTotalRowCount;

      public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
      {
        Filter = filter;
        SortOrder = sortOrder;
        RowStart = rowStart;
        RowEnd = rowEnd;
        RetrieveTotalRowCount = retrieveTotalRowCount;
      }
    }

    public static InspecoesPorEscopoViewListInfo Get(ISearchBase searchObject)
    {
      return Get(searchObject.GetFilter(), String.Empty);
    }
    public static InspecoesPorEscopoViewListInfo Get(ISearchBase searchObject, string sortOrder)
    {
      return Get(searchObject.GetFilter(), sortOrder);
    }
    public static InspecoesPorEscopoViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
    {
      return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
    }

    /// <summary>
    /// Returns a new CSLA SortedBindingList wrapping this list.
    /// </summary>
    public SortedBindingList<InspecoesPorEscopoViewChildInfo> GetSortedList()
    {
      return new SortedBindingList<InspecoesPorEscopoViewChildInfo>(this);
    }

    public static int GetCount(ISearchBase searchObject)
    {
      return GetCount(searchObject.GetFilter());
    }

    public static Guid GetPrincipal_EmpresasId(ISearchBase searchObject)
    {
      return GetPrincipal_EmpresasId(searchObject.GetFilter());
    }
    #endregion

    #region Factory Methods

    private InspecoesPorEscopoViewListInfo()
    {
      /* require use of factory methods */
    }

    private static InspecoesPorEscopoViewListInfo Get(string filter)
    {
      return Get(filter, String.Empty);
    }

    private static int GetCount(string filter)
    {
      return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
    }
    private static Guid GetPrincipal_EmpresasId(string filter)
    {
      return DataPortal.Execute<GetPrincipal_EmpresasIdCommand>(new GetPrincipal_EmpresasIdCommand(filter)).Principal_EmpresasId;
    }

    private static InspecoesPorEscopoViewListInfo Get(string filter, string sortOrder)
    {
      return Get(filter, sortOrder, 0, 0);
    }

    /// <summary>
    /// All fetch overloads end here. At this point only the sort order, not the filter, passes
    /// through FilterParser.Parse.
    /// </summary>
    private static InspecoesPorEscopoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
      return DataPortal.Fetch<InspecoesPorEscopoViewListInfo>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
    }

    private void DataPortal_Fetch(FilterCriteria criteria)
    {
      // List-change events are muted and the read-only flag lifted so Add can fill the list. Both
      // are restored after the connection is disposed.
      this.RaiseListChangedEvents = false;
      IsReadOnly = false;
      using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
      {
        try
        {
          cn.Open();
        }
        catch (Exception ex)
        {
          // Open failures are rethrown as DatabaseConnectionException, which carries the
          // connection.
          throw new DatabaseConnectionException(cn, ex);
        }

        ExecuteFetch(cn, criteria);
      }
      IsReadOnly = true;
      
      this.RaiseListChangedEvents = true;
    }

    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
      // Each status count uses COUNT over a CASE that yields NULL for other statuses, so only
      // matching rows are counted. The percentages divide by COUNT(Norma), and multiplying by
      // 100.0 forces decimal division.
      string pselect = "\tSELECT  Norma,  COUNT(Situacao) AS Inspecoes, COUNT(CASE WHEN Situacao = 'AP' THEN Situacao END) AS Aprovadas, COUNT(CASE WHEN Situacao = 'R' THEN Situacao END) AS Reprovadas, COUNT(CASE WHEN Situacao = 'A' THEN Situacao END) AS Abertas, COUNT(CASE WHEN Situacao = 'V' THEN Situacao END) AS Vencidas, COUNT(CASE WHEN Situacao = 'CA' THEN Situacao END) AS Canceladas, CONVERT(DECIMAL(5, 2), COUNT(CASE WHEN Situacao = 'R' THEN Situacao END) * 100.0 / COUNT(Norma)) AS PorcentagemReprovadas, CONVERT(DECIMAL(5, 2), COUNT(CASE WHEN Situacao = 'AP' THEN Situacao END) * 100.0 / COUNT(Norma)) AS PorcentagemAprovadas FROM   SIVPP_RelatorioInspecoes_View";
			if (criteria.Filter != string.Empty)
			{
					// The filter text is inserted verbatim after WHERE and before GROUP BY.
					pselect += " WHERE " + criteria.Filter + " GROUP BY Norma";
			}
			else
			{
				pselect += " GROUP BY Norma ";
			}
      string sortOrder = criteria.SortOrder != string.Empty ? " ORDER BY " + criteria.SortOrder : string.Empty;
      string sql = pselect + sortOrder;
      // Paging numbers rows by the requested sort, or by (SELECT NULL) when none is given, and
      // keeps rows RowStart through RowEnd inclusive. For example, RowStart 11 and RowEnd 20
      // returns rows 11 to 20, with TOP 20 as the upper limit. The sort goes into OVER, while the
      // inner grouped query has no ORDER BY.
      if (criteria.RowEnd > 0)
      {
        sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, Grupo.* FROM ({1}) AS Grupo) as Result WHERE Row >= {2} AND Row <= {3} ORDER BY Row",
          sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", pselect, criteria.RowStart, criteria.RowEnd);
      }

      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.Text;
        cm.CommandText = sql;

        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          while (dr.Read())
          {
            Add(InspecoesPorEscopoViewChildInfo.Get(dr));
          }
        }
      }

      // With paging, TotalRowCount counts the groups of the unpaged query, which is the number of
      // standards. Without paging it is simply the number of rows loaded.
      if (criteria.RowEnd > 0)
      {
        if (criteria.RetrieveTotalRowCount == true)
        {
          using (SqlCommand cm = cn.CreateCommand())
          {
            cm.CommandType = CommandType.Text;
            cm.CommandText = "SELECT COUNT(*) FROM (" + pselect + ") AS Grupo";
            _totalRowCount = (int)cm.ExecuteScalar();
          }
        }
      }
      else
        _totalRowCount = Count;
    }
    int _totalRowCount = 0;

    public int TotalRowCount
    {
      get
      {
        return _totalRowCount;
      }
    }

    /// <summary>
    /// Linear search by EmpresasId; it throws ArgumentException instead of returning null when
    /// nothing matches.
    /// </summary>
    public InspecoesPorEscopoViewChildInfo FindBy(Guid principal_EmpresasId)
    {
      foreach (InspecoesPorEscopoViewChildInfo item in this)
      {
        if (item.EmpresasId.Equals(principal_EmpresasId))
        {
          return item;
        }
      }

      throw new ArgumentException("Elemento não encontrado na lista");
    }

    /// <summary>
    /// Builds an equality filter on Principal_EmpresasId with FilterParser.Format and fetches the
    /// report with no sort or paging.
    /// </summary>
    public static InspecoesPorEscopoViewListInfo GetByPrincipal_EmpresasId(Guid principal_EmpresasId)
    {
      return Get(OtimizaCsla.FilterParser.Format(@"Principal_EmpresasId = '{0}'", principal_EmpresasId.ToString()));
    }

    /// <summary>
    /// Counts matching rows of the view itself rather than grouped rows, reading with NOLOCK. Count
    /// stays 0 if the scalar comes back null.
    /// </summary>
    [Serializable()]
    private class GetCountCommand : CommandBase
    {
      string _filter = string.Empty;

      private int _count;

      public int Count
      {
        get { return _count; }
      }

      public GetCountCommand(string filter)
      {
        _filter = filter;
      }

      protected override void DataPortal_Execute()
      {
        using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
        {
          try
          {
            cn.Open();
          }
          catch (Exception ex)
          {
            throw new DatabaseConnectionException(cn, ex);
          }

          using (SqlCommand cm = cn.CreateCommand())
          {
            string pCmd = "SELECT count(*) FROM dbo.SIVPP_RelatorioInspecoes_View WITH (NOLOCK)";

            if (_filter != string.Empty)
            {
              pCmd += " WHERE " + _filter;
            }

            cm.CommandType = CommandType.Text;
            cm.CommandText = pCmd;
            object ret = cm.ExecuteScalar();
            if (ret != null)
            {
              _count = (int)ret;
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns Principal_EmpresasId from the first row the filtered view yields, with no ORDER BY.
    /// The value stays Guid.Empty when no row comes back.
    /// </summary>
    [Serializable()]
    private class GetPrincipal_EmpresasIdCommand : CommandBase
    {
      string _filter = string.Empty;
      Guid _principal_EmpresasId = System.Guid.Empty;

      public Guid Principal_EmpresasId
      {
        get { return _principal_EmpresasId; }
      }

      public GetPrincipal_EmpresasIdCommand(string filter)
      {
        _filter = filter;
      }

      protected override void DataPortal_Execute()
      {
        using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
        {
          try
          {
            cn.Open();
          }
          catch (Exception ex)
          {
            throw new DatabaseConnectionException(cn, ex);
          }

          using (SqlCommand cm = cn.CreateCommand())
          {
            string pCmd = "SELECT Principal_EmpresasId FROM dbo.SIVPP_RelatorioInspecoes_View WITH (NOLOCK)";

            if (_filter != string.Empty)
            {
              pCmd += " WHERE " + _filter;
            }

            cm.CommandType = CommandType.Text;
            cm.CommandText = pCmd;
            object ret = cm.ExecuteScalar();
            if (ret != null)
            {
              _principal_EmpresasId = (Guid)ret;
            }
          }
        }
      }
    }
    #endregion
  }
}
