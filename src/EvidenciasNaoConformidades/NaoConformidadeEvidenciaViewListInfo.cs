/*
 * Loads read-only rows of dbo.SIVPP_NaoConformidadesEvidencias_View through the CSLA data portal.
 * The rows can be filtered, sorted and paged, and the class can also count matching rows or return
 * the first matching Id. The public factories turn a search object into filter text with GetFilter
 * and fall through to private string overloads. Those overloads build a FilterCriteria and call
 * DataPortal.Fetch. DataPortal_Fetch opens a connection, and ExecuteFetch composes the SELECT from
 * the filter, sort and row window, adds one child per row and sets TotalRowCount. GetCount and
 * GetId run small command objects that open their own connections.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using OtimizaCsla;
using Csla;
using Csla.Data;
using Csla.Core;

namespace SIVPP.Library.EvidenciasNaoConformidades {

	/// <summary>
	/// NaoConformidadeEvidenciaViewListInfo (read only list).<br/>
	/// This is a generated <see cref="NaoConformidadeEvidenciaViewListInfo"/> business object.
	/// This class is an item of <see cref="NaoConformidadeEvidenciaViewList"/> collection.
	/// </summary>
	[Serializable()]
	public class NaoConformidadeEvidenciaViewListInfo : ReadOnlyListBase<NaoConformidadeEvidenciaViewListInfo, NaoConformidadeEvidenciaViewChildInfo>, IReportTotalRowCount
	{

    #region Properties

    #region TotalRowCount

    /// <summary>
    /// Holds the full number of matching rows. For a paged load it comes from a separate count
    /// query; otherwise it equals the number of items loaded.
    /// </summary>
    private int _totalRowCount;

    /// <summary>
    /// Gets the total row count.
    /// </summary>
    /// <value>The total row count.</value>
    public int TotalRowCount
    {
      get { return _totalRowCount; }
    }

    #endregion

    #endregion

    #region Factory Methods

    /// <summary>
    /// Gets the list of <see cref="NaoConformidadeEvidenciaViewChildInfo"/> ile list.
    /// </summary>
    /// <param name="searchObject">Criteria for NaoConformidadeEvidenciaList.</param>
    public static NaoConformidadeEvidenciaViewListInfo Get(ISearchBase searchObject)
    {
      return NaoConformidadeEvidenciaViewListInfo.Get(searchObject.GetFilter(), string.Empty);
    }

    public static NaoConformidadeEvidenciaViewListInfo Get(ISearchBase searchObject, string sortOrder)
    {
      return NaoConformidadeEvidenciaViewListInfo.Get(searchObject.GetFilter(), sortOrder);
    }

    public static NaoConformidadeEvidenciaViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
    {
      return NaoConformidadeEvidenciaViewListInfo.Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
    }

    #endregion

    #region Extended Methods

    /// <summary>
    /// Retorna a lista já ordenada
    /// </summary>
    public SortedBindingList<NaoConformidadeEvidenciaViewChildInfo> GetSortedList()
    {
      // Wraps this list in a SortedBindingList so callers can sort it for display.
      return new SortedBindingList<NaoConformidadeEvidenciaViewChildInfo>(this);
    }

    #endregion

    #region Factory Methods


    /// <summary>
    /// Retorna a quantidade de registros que uma determinada pesquisa iria retornar
    /// </summary>
    /// <param name="searchObject"></param>
    public static int GetCount(ISearchBase searchObject)
    {
      return NaoConformidadeEvidenciaViewListInfo.GetCount(searchObject.GetFilter());
    }

    /// <summary>
    /// Retorna o primeiro resultado de uma determinada pesquisa
    /// </summary>
    /// <returns></returns>
    public static Guid GetId(ISearchBase searchObject)
    {
      return NaoConformidadeEvidenciaViewListInfo.GetId(searchObject.GetFilter());
    }

    #endregion

    #region Constructor

		private NaoConformidadeEvidenciaViewListInfo()
		{ /* Require use of factory methods */ }

    #endregion

    #region Definição dos comandos/criteria para filtragem do datareader

    /// <summary>
    /// Carries the filter, sort and row window to DataPortal_Fetch. It is serializable so it can
    /// travel through the data portal.
    /// </summary>
    [Serializable()]
    private class FilterCriteria
    {
      public string Filter = string.Empty;
      public string SortOrder = string.Empty;
      /// <summary>
      /// RowStart and RowEnd are one-based and inclusive. A RowEnd of zero means no paging.
      /// </summary>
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

    /// <summary>
    /// Runs SELECT count(*) over the view with the same filter text as the list, so the count
    /// matches what an unpaged Get would return.
    /// </summary>
    [Serializable()]
    private class GetCountCommand : CommandBase
    {
      private int _count;
      private string _filter = string.Empty;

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
            string sql = @"SELECT count(*) FROM dbo.SIVPP_NaoConformidadesEvidencias_View WITH (NOLOCK)";
            if (_filter != string.Empty)
              sql += " WHERE " + _filter;
            cm.CommandType = CommandType.Text;
            cm.CommandText = sql;
            Object count = cm.ExecuteScalar();
            if (count != null)
            {
              // count(*) comes back from SQL Server as an int, which is why the direct cast works.
              _count = (int)count;
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the Id of the first row the view yields for the filter. With no ORDER BY, which row
    /// comes first is left to the server.
    /// </summary>
    [Serializable()]
    private class GetIdCommand : CommandBase
    {
      private Guid _id = Guid.Empty;
      private string _filter;

      public Guid Id
      {
        get { return _id; }
      }

      public GetIdCommand(string filter)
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
            string sql = @"SELECT Id FROM dbo.SIVPP_NaoConformidadesEvidencias_View WITH (NOLOCK)";
            if (_filter != string.Empty)
              sql += " WHERE " + _filter;
            cm.CommandType = CommandType.Text;
            cm.CommandText = sql;
            Object id = cm.ExecuteScalar();
            // When no row matches, ExecuteScalar returns null and Id stays Guid.Empty, which
            // callers can test for.
            if (id != null)
            {
              _id = (Guid)id;
            }
          }
        }
      }
    }

    #endregion

    #region Temp Data Portal

    public static NaoConformidadeEvidenciaViewListInfo Get(string filter)
    {
      return NaoConformidadeEvidenciaViewListInfo.Get(filter, string.Empty);
    }

    private static int GetCount(string filter)
    {
      GetCountCommand result = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
      return result.Count;
    }

    private static Guid GetId(string filter)
    {
      GetIdCommand result = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
      return result.Id;
    }


    private static NaoConformidadeEvidenciaViewListInfo Get(string filter, string sortOrder)
    {
      // Passing zero for both row bounds selects the unpaged branch of ExecuteFetch.
      return NaoConformidadeEvidenciaViewListInfo.Get(filter, sortOrder, 0, 0);
    }

    private static NaoConformidadeEvidenciaViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
      // The sort text goes through FilterParser.Parse before use. RetrieveTotalRowCount is true
      // here, so every paged load also runs the count query.
      return DataPortal.Fetch<NaoConformidadeEvidenciaViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
    }

    private void DataPortal_Fetch(FilterCriteria criteria)
    {
      // A read-only list refuses Add, so the flag is lifted only while rows are loaded and
      // restored afterwards. List change events are muted so that no event fires per row.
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
          throw new DatabaseConnectionException(cn, ex);
        }
        ExecuteFetch(cn, criteria);
      }
      IsReadOnly = true;
      this.RaiseListChangedEvents = true;
    }

    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
      string filtro = string.Empty;
      if (criteria.Filter != string.Empty)
        filtro = " WHERE " + criteria.Filter;

      string ordenacao = string.Empty;
      if (criteria.SortOrder != string.Empty)
        ordenacao = " ORDER BY " + criteria.SortOrder;

      string sqlStoredProcedure = string.Empty;
      // Example: RowStart 1 and RowEnd 20 use a plain TOP 20. RowStart 21 and RowEnd 40 number the
      // filtered rows with ROW_NUMBER in the requested order and keep rows 21 to 40, which is
      // twenty rows; the outer TOP 40 only caps that query.
      if (criteria.RowEnd > 0)
      {
        if (criteria.RowStart == 1)
        {
          sqlStoredProcedure = string.Format(@"SELECT TOP {0} * FROM dbo.SIVPP_NaoConformidadesEvidencias_View WITH (NOLOCK) {1}{2}"
            , criteria.RowEnd, filtro, ordenacao);
        }
        else
        {
          sqlStoredProcedure = string.Format(@"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_NaoConformidadesEvidencias_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}"
            , ordenacao != string.Empty ? ordenacao : " ORDER BY (SELECT NULL)", filtro, criteria.RowStart, criteria.RowEnd);
        }
      }
      else
      {
        sqlStoredProcedure = string.Format(@"SELECT * FROM dbo.SIVPP_NaoConformidadesEvidencias_View WITH (NOLOCK) {0}{1}"
            , filtro, ordenacao);
      }

      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.Text;
        cm.CommandText = sqlStoredProcedure;
        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          while (dr.Read())
          {
            this.Add(NaoConformidadeEvidenciaViewChildInfo.Get(dr));
          }
        }
      }
      // For a page, the total comes from GetCount with the raw filter. Otherwise every matching
      // row is already loaded, so Count is the total.
      if (criteria.RowEnd > 0)
      {
        if (criteria.RetrieveTotalRowCount)
          _totalRowCount = NaoConformidadeEvidenciaViewListInfo.GetCount(criteria.Filter);
      }
      else
      {
        _totalRowCount = this.Count;
      }
    }

    #endregion

	  #region Find

	  /// <summary>
	  /// Searches linearly through the loaded rows only, not the database.
	  /// </summary>
	  public NaoConformidadeEvidenciaViewChildInfo FindBy(Guid id)
	  {
	    foreach (NaoConformidadeEvidenciaViewChildInfo naoConformidadeEvidencia in this)
	    {
	      if (naoConformidadeEvidencia.Id.Equals(id))
	        return naoConformidadeEvidencia;
	    }
	    // A missing Id raises ArgumentException rather than returning null, so callers must check
	    // first or catch it.
	    throw new ArgumentException("Elemento não encontrado na lista");
	  }

	  #endregion
    
    #region Get by Criteria

	  public static NaoConformidadeEvidenciaViewListInfo GetById(Guid id)
	  {
			// Builds the filter text with FilterParser.Format and loads without sorting or paging.
			return NaoConformidadeEvidenciaViewListInfo.Get(FilterParser.Format(@"Id = '{0}'"
				, id.ToString()));
	  }

	  public static NaoConformidadeEvidenciaViewListInfo GetByItem(string item)
	  {
			// Works the same way as GetById but matches the Item column against the given text.
			return NaoConformidadeEvidenciaViewListInfo.Get(FilterParser.Format(@"Item = '{0}'"
				, item));
	  }

	  #endregion

  }
}
