/*
 * Loads a read-only list of vehicle rows from the SIVPP_Veiculos_View database view, optionally
 * filtered, sorted and paged, and also answers count and single-Id queries over the same view. The
 * public factories take a search object's filter text and build criteria that the CSLA DataPortal
 * hands to DataPortal_Fetch. DataPortal_Fetch opens a connection and passes it to ExecuteFetch,
 * which builds the SELECT and adds one child per row. Count and Id lookups run as separate command
 * objects through DataPortal.Execute. After a paged fetch the total row count comes from a second
 * count query; otherwise it equals the number of rows loaded.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Core;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.Veiculo
{
  [Serializable]
  public class VeiculoViewListInfo : ReadOnlyListBase<VeiculoViewListInfo, VeiculoViewChildInfo>,
                                           IReportTotalRowCount
  {
    #region Properties
    /// <summary>
    /// Backs TotalRowCount and is set at the end of ExecuteFetch. In paged mode it is the count of
    /// all rows matching the filter, not just the rows held in this list.
    /// </summary>
    private int _totalRowCount;
    #endregion

    #region Static
			
    public static VeiculoViewListInfo Get(ISearchBase searchObject)
    {
      return Get(searchObject.GetFilter(), string.Empty);
    }

    public static VeiculoViewListInfo Get(ISearchBase searchObject, string sortOrder)
    {
      return Get(searchObject.GetFilter(), sortOrder);
    }

    /// <summary>
    /// rowStart and rowEnd are 1-based, inclusive row numbers. A rowEnd of 0 turns paging off, as
    /// traced in ExecuteFetch.
    /// </summary>
    public static VeiculoViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
    {
    
      return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
    }
    public SortedBindingList<VeiculoViewChildInfo> GetSortedList()
    {
      return new SortedBindingList<VeiculoViewChildInfo>(this);
    }

    public static int GetCount(ISearchBase searchObject)
    {
      return GetCount(searchObject.GetFilter());
    }

    public static Guid GetId(ISearchBase searchObject)
    {
      return GetId(searchObject.GetFilter());
    }
    #endregion

    #region Factory Methods

    /// <summary>
    /// Private, so instances are created only by DataPortal.Fetch in the factory methods.
    /// </summary>
    private VeiculoViewListInfo()
    { 
    }

    [Serializable]
    private class FilterCriteria
    {
      public string Filter = string.Empty;
      public string SortOrder = string.Empty;
      public int RowStart;
      public int RowEnd;
      public bool RetrieveTotalRowCount;

      public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
      {
        this.Filter = filter;
        this.SortOrder = sortOrder;
        this.RowStart = rowStart;
        this.RowEnd = rowEnd;
        this.RetrieveTotalRowCount = retrieveTotalRowCount;
      }
    } 
    private static VeiculoViewListInfo Get(string filter)
    {
      return Get(filter, string.Empty);
    }

    private static int GetCount(string filter)
    {
      return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
    }

    private static Guid GetId(string filter)
    {
      return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
    }

    private static VeiculoViewListInfo Get(string filter, string sortOrder)
    {
      // Passing 0 and 0 sends ExecuteFetch down the unpaged branch.
      return Get(filter, sortOrder, 0, 0);
    }

    private static VeiculoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
      // Only the sort order goes through FilterParser.Parse; the filter is stored as given.
      return DataPortal.Fetch<VeiculoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
    }

    [Serializable()]
    private class GetCountCommand : CommandBase
    {
      private int _count = 0;
      public int Count
      {
        get
        {
          return _count;
        }
      }

      private string _filter = string.Empty;

      public GetCountCommand(string filter)
      {
        this._filter = filter;
      }

      /// <summary>
      /// Appends the filter as a WHERE clause only when it is non-empty. If ExecuteScalar returns
      /// null, _count keeps its initial value of 0.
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
            // Wraps any open failure together with the connection, so callers see one exception
            // type for connection problems.
            throw new DatabaseConnectionException(cn, ex);
          }
          // get count
          using (var cm = cn.CreateCommand())
          {
            string sqlCommand = "SELECT count(*) FROM dbo.SIVPP_Veiculos_View WITH (NOLOCK)";
            if (_filter != string.Empty)
              sqlCommand += " WHERE " + _filter;
            cm.CommandType = CommandType.Text;
            cm.CommandText = sqlCommand;
            var count = cm.ExecuteScalar();
            if (count != null)
              _count = (int)count;
          }
        }
      }
    }

    [Serializable()]
    private class GetIdCommand : CommandBase
    {
      private Guid _id = Guid.Empty;
      public Guid Id
      {
        get
        {
          return _id;
        }
      }

      private string _filter;

      public GetIdCommand(string filter)
      {
        this._filter = filter;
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
          // get id
          using (var cm = cn.CreateCommand())
          {
						string sqlCommand = "SELECT Id FROM dbo.SIVPP_Veiculos_View WITH (NOLOCK)";
            if (_filter != string.Empty)
              sqlCommand += " WHERE " + _filter;
            cm.CommandType = CommandType.Text;
            cm.CommandText = sqlCommand;
            // ExecuteScalar returns the first column of the first row. If the filter matches
            // several rows, this yields the Id of whichever row the server returns first. With no
            // rows the result is null, so _id stays Guid.Empty.
            var id = cm.ExecuteScalar();
            if (id != null)
              _id = (Guid)id;
          }
        }
      }
    }

    private void DataPortal_Fetch(FilterCriteria criteria)
    {
      // The list is made writable and change notifications are turned off while ExecuteFetch calls
      // Add. Both are reversed once the fetch finishes.
      RaiseListChangedEvents = false;
      IsReadOnly = false;

      using (var cn = new SqlConnection(SIVPP.Library.Database.SivppConnection))
      {
        try
        {
          cn.Open();
        }
        catch (Exception ex)
        {
          throw new DatabaseConnectionException(cn, ex);
        }

        ExecuteFetch(cn, criteria);
      }

      IsReadOnly = true;
      RaiseListChangedEvents = true;
    } 
    #endregion

    #region Data Access

    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
      #region Filtro
      string filterCriteria = string.Empty;
      if (criteria.Filter != string.Empty)
        filterCriteria = " WHERE " + criteria.Filter;
      #endregion
      #region Ordenacao
      string orderCriteria = string.Empty;
      if (criteria.SortOrder != string.Empty)
        orderCriteria = " ORDER BY " + criteria.SortOrder;
      #endregion
      #region Total de registros
      string sqlCommand = string.Empty;
      // Chooses one of three query shapes. For RowStart 1 and RowEnd 20, the query is a plain
      // SELECT TOP 20 with the filter and ordering. For RowStart 21 and RowEnd 40, rows are
      // numbered with ROW_NUMBER and Rows 21 to 40 are kept. For RowEnd 0, every matching row is
      // returned.
      if (criteria.RowEnd > 0)
      {
        if (criteria.RowStart == 1)
        {
          sqlCommand = String.Format
				(@"SELECT TOP {0} * FROM dbo.SIVPP_Veiculos_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filterCriteria, orderCriteria);
        }
        else
        {
					// ROW_NUMBER needs an ORDER BY inside OVER, so the query falls back to
					// ordering by Id when no sort was given. The filter goes inside the subquery
					// so that numbering runs only over matching rows.
					sqlCommand = String.Format
				(@"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Veiculos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
					(orderCriteria != string.Empty ? orderCriteria : " ORDER BY Id"), filterCriteria, criteria.RowStart, criteria.RowEnd);
        }
      }
      else
      {
        sqlCommand = String.Format
				(@"SELECT * FROM dbo.SIVPP_Veiculos_View WITH (NOLOCK) {0}{1}", filterCriteria, orderCriteria);
      }
      #endregion
      using (var cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.Text;
        cm.CommandText = sqlCommand;
        using (var dr = new SafeDataReader(cm.ExecuteReader()))
        {
          while (dr.Read())
          {
            // Each reader row becomes one child through VeiculoViewChildInfo.Get.
            Add(VeiculoViewChildInfo.Get(dr));
          }
        }
      }
      // A paged list holds only one page, so the total must come from a separate count query with
      // the same filter. An unpaged list already holds every match, so its own Count is the total.
      if (criteria.RowEnd > 0)
      {
        if (criteria.RetrieveTotalRowCount)
          _totalRowCount = GetCount(criteria.Filter);
      }
      else
        _totalRowCount = this.Count;
    }

    #endregion

    #region Find Methods
    /// <summary>
    /// Does a linear scan that compares against SIVPP_OrdensServicoId rather than the view's Id
    /// column. It returns the first match, and throws ArgumentException when nothing matches.
    /// </summary>
    public VeiculoViewChildInfo FindBy(Guid id)
    {
      foreach (VeiculoViewChildInfo item in this)
      {
				if (item.SIVPP_OrdensServicoId.Equals(id))
          return item;
      }
      throw new ArgumentException("Elemento não encontrado na lista");
    }
    #endregion

    public int TotalRowCount
    {
      get { return _totalRowCount; }
    }

    public static VeiculoViewListInfo GetByPlaca(string placa)
    {
			// FilterParser.Format fills the value into the quoted comparison. The result is
			// fetched unpaged and unsorted.
			return Get(FilterParser.Format("Placa = '{0}'", placa));
    }
    public static VeiculoViewListInfo GetByChassi(string chassi)
    {
			return Get(FilterParser.Format("Chassi = '{0}'", chassi));
    }
		public static VeiculoViewListInfo GetByOrdemServicoId(Guid ordemServicoId)
		{
			// The Guid is written into the filter in its string form, inside quotes.
			return Get(FilterParser.Format("SIVPP_OrdensServicoId = '{0}'", ordemServicoId.ToString()));
		}
  }
}
