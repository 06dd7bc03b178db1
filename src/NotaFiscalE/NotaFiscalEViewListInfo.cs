/*
 * Loads a read-only list of rows from dbo.Fiscal_Nfse_View through the CSLA DataPortal, filtered
 * by a WHERE fragment and optionally sorted and paged. The public overloads turn a search object
 * into a filter string and pass it down to Get(filter, sortOrder, rowStart, rowEnd), which wraps
 * everything in FilterCriteria and starts DataPortal_Fetch. DataPortal_Fetch opens the connection,
 * and ExecuteFetch builds the SQL, adds one child per row and sets the total row count. Two
 * private commands run separate scalar queries against the same view, one for a row count and one
 * for a Numero.
 */
using System;
using Csla;
using System.Data.SqlClient;
using Csla.Data;

namespace SIVPP.Library.NotaFiscalE
{
	[Serializable()]
	public class NotaFiscalEViewListInfo : ReadOnlyListBase<NotaFiscalEViewListInfo, NotaFiscalEViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
    #region Busca Padrão

    /// <summary>
    /// No sort order is passed, so rows come back in whatever order the view yields them.
    /// </summary>
    public static NotaFiscalEViewListInfo Get(TalberiaCsla.ISearchBase searchObject)
    {
      return Get(searchObject.GetFilter(), string.Empty);
    }

    public static NotaFiscalEViewListInfo Get(TalberiaCsla.ISearchBase searchObject, string sortOrder)
    {
      return Get(searchObject.GetFilter(), sortOrder);
    }

    /// <summary>
    /// rowStart and rowEnd are inclusive 1-based row numbers, and a rowEnd of zero or less loads
    /// every matching row.
    /// </summary>
    public static NotaFiscalEViewListInfo Get(TalberiaCsla.ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
    {
      return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
    }

    public SortedBindingList<NotaFiscalEViewChildInfo> GetSortedList()
    {
      return new SortedBindingList<NotaFiscalEViewChildInfo>(this);
    }

    /// <summary>
    /// Runs only the count query, so no rows are loaded into a list.
    /// </summary>
    public static int GetCount(TalberiaCsla.ISearchBase searchObject)
    {
      return GetCount(searchObject.GetFilter());
    }

    /// <summary>
    /// The query has no ORDER BY, so when several rows match, the database decides which Numero is
    /// returned.
    /// </summary>
    public static string GetNumero(TalberiaCsla.ISearchBase searchObject)
    {
      return GetNumero(searchObject.GetFilter());
    }
    #endregion

    #region Construtores

    private NotaFiscalEViewListInfo() { /* require use of factory method */ }
    #endregion

    #region Factory Methods

		private static NotaFiscalEViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}

    private static int GetCount(string filter)
    {
      // DataPortal.Execute runs the command's DataPortal_Execute and hands back the command
      // instance, whose Count then holds the result.
      var result = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
      return result.Count;
    }

    private static string GetNumero(string filter)
    {
      var result = DataPortal.Execute<GetNumeroCommand>(new GetNumeroCommand(filter));
      return result.Numero;
    }

    [Serializable()]
    private class GetCountCommand : CommandBase
    {
      private string _filter = string.Empty;
      private int _count;
      public int Count { get { return _count; } }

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
              using (SqlCommand command = cn.CreateCommand())
              {
                  string sql = "SELECT count(*) FROM dbo.Fiscal_Nfse_View WITH (NOLOCK)";

                  // An empty filter counts the whole view.
                  if (_filter != string.Empty)
                      sql += " WHERE " + _filter;

                  command.CommandType = System.Data.CommandType.Text;
                  command.CommandText = sql;
                  object result = command.ExecuteScalar();

                  if (result != null)
                  {
                      _count = (int)result;
                  }
              }
          }
      }
    }

    [Serializable()]
    private class GetNumeroCommand : CommandBase
    {
        private string _filter;
        private string _numero = string.Empty;
        public string Numero { get { return _numero; } }

        public GetNumeroCommand(string filter)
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
                using (SqlCommand command = cn.CreateCommand())
                {
                    string sql = "SELECT Numero FROM dbo.Fiscal_Nfse_View WITH (NOLOCK)";

                    if (_filter != string.Empty)
                        sql += " WHERE " + _filter;

                    command.CommandType = System.Data.CommandType.Text;
                    command.CommandText = sql;
                    object result = command.ExecuteScalar();

                    // When no row matches, ExecuteScalar returns null and Numero stays an empty
                    // string.
                    if (result != null)
                    {
                        _numero = (string)result;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Carries the fetch parameters through the DataPortal to DataPortal_Fetch, so it must be
    /// serializable.
    /// </summary>
    [Serializable()]
    private class FilterCriteria
    {
        public string Filter = string.Empty;
        public string SortOrder = string.Empty;
        public int RowStart = 0;
        public int RowEnd = 0;
        public bool RetrieveTotalRowCount = false;

        public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
        {
            Filter = filter;
            SortOrder = sortOrder;
            RowStart = rowStart;
            RowEnd = rowEnd;
            RetrieveTotalRowCount = retrieveTotalRowCount;
        }
    }

    private static NotaFiscalEViewListInfo Get(string filter, string sortOrder)
    {
        return Get(filter, sortOrder, 0, 0);
    }

    private static NotaFiscalEViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
        // The sort order is passed through FilterParser.Parse before use, and a total row count is
        // always requested here.
        return DataPortal.Fetch<NotaFiscalEViewListInfo>(
            new FilterCriteria(filter, TalberiaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
    }

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// ReadOnlyListBase rejects Add while IsReadOnly is true, so the list is unlocked and
			// change events are silenced during loading, then both are restored once the
			// connection is closed.
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;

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

				ExecuteFetch(cn, criteria);
			}

			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
        string where = string.Empty;
        if (criteria.Filter != string.Empty)
        {
            where = " WHERE " + criteria.Filter;
        }
        string order = string.Empty;
        if (criteria.SortOrder != string.Empty)
        {
            order = " ORDER BY " + criteria.SortOrder;
        }
        string sql = string.Empty;
        if (criteria.RowEnd > 0)
        {
            // A page starting at row 1 needs no numbering, so rowEnd 20 becomes TOP 20.
            if (criteria.RowStart == 1)
            {
                sql = string.Format("SELECT TOP {0} * FROM dbo.Fiscal_Nfse_View WITH (NOLOCK) {1}{2}",
                    criteria.RowEnd, where, order);
            }
            else
            {
                // ROW_NUMBER needs an ORDER BY in its OVER clause, so ORDER BY (SELECT NULL) is
                // used when no sort is given. For example, rowStart 21 and rowEnd 40 keep rows
                // numbered 21 to 40, and TOP 40 never cuts that range. A rowStart of 0 also lands
                // here and yields rows 1 to RowEnd.
                sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.Fiscal_Nfse_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                    order != string.Empty ? order : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
            }
        }
        else
        {
            sql = string.Format("SELECT * FROM dbo.Fiscal_Nfse_View WITH (NOLOCK) {0}{1}",
                where, order);
        }

        using (var cmd = cn.CreateCommand())
        {
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = sql;

            using (var dr = new SafeDataReader(cmd.ExecuteReader()))
            {
                while (dr.Read())
                {
                    // Each reader row becomes one child. SafeDataReader returns default values in
                    // place of database nulls.
                    Add(NotaFiscalEViewChildInfo.Get(dr));
                }
            }
        }

        // A paged list holds only one page, so the full total needs a separate count query with
        // the same filter. An unpaged list already holds every match, so its own Count is the
        // total.
        if (criteria.RowEnd > 0)
        {
            if (criteria.RetrieveTotalRowCount == true)
            {
                _totalRowCount = GetCount(criteria.Filter);
            }
        }
        else
        {
            _totalRowCount = this.Count;
        }
    }

    /// <summary>
    /// Scans the loaded rows in order and uses case-sensitive ordinal string equality, so the first
    /// exact match wins. It searches only the rows already in this list, not the database, and
    /// throws ArgumentException when nothing matches.
    /// </summary>
    public NotaFiscalEViewChildInfo FindBy(string numero)
    {
        foreach (NotaFiscalEViewChildInfo item in this)
        {
            if (item.Numero.Equals(numero))
                return item;
        }

        throw new ArgumentException("Elemento não encontrado na lista");
    }
    #endregion


    /// <summary>
    /// Set only by ExecuteFetch. TotalRowCount exposes it through IReportTotalRowCount, so paged
    /// callers can see how many rows match overall.
    /// </summary>
    int _totalRowCount = 0;
    /// <summary>
    /// Get's the total row count.
    /// </summary>
    public int TotalRowCount
    {
        get
        {
            return _totalRowCount;
        }
    }

    /// <summary>
    /// Filtra pelo número.
    /// </summary>
    /// <param name="numero">Filter value.</param>
    public static NotaFiscalEViewListInfo GetByNumero(String numero)
    {
        // FilterParser.Format puts the value inside the quoted equality. With no sort or paging,
        // every row with that Numero is loaded.
        return NotaFiscalEViewListInfo.Get(TalberiaCsla.FilterParser.Format("Numero = '{0}'", numero));
    }
	}
}
