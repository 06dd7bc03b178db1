/*
 * Loads read-only rows from the SIVPP_NotasFiscais_View database view through the CSLA data
 * portal. Public factories take a search object's filter text, an optional sort and an optional
 * row range, and pass them down to private Get overloads, which pack them into a FilterCriteria
 * and call DataPortal.Fetch. DataPortal_Fetch opens the connection, and ExecuteFetch builds the
 * SQL, fills the list and sets the total row count. Two nested commands run scalar count and Id
 * queries against the same view with the same filter text. Report helpers merge service-order
 * numbers across rows that share a Numero, and can keep only the rows whose NotaRetevePCC is true.
 */
using System;
using System.Data.SqlClient;
using Csla.Data;
using Talberia;
using TalberiaCsla;
using TalberiaCoreSF;
using System.Collections.Generic;

namespace SIVPP.Library.NotaFiscal
{
  [Serializable]
  public class NotaFiscalViewListInfo : Csla.ReadOnlyListBase<NotaFiscalViewListInfo, NotaFiscalViewChildInfo>, Csla.Core.IReportTotalRowCount
  {
    #region Factory Methods

    /// <summary>
    /// Set by ExecuteFetch. A paged fetch stores the count of every row matching the filter, and an
    /// unpaged fetch stores the number of rows loaded. TotalRowCount exposes it for
    /// IReportTotalRowCount.
    /// </summary>
    private int _totalRowCount;

    public static NotaFiscalViewListInfo Get(ISearchBase searchObject)
    {
      return Get(searchObject.GetFilter(), string.Empty);
    }

    public static NotaFiscalViewListInfo Get(ISearchBase searchObject, string sortOrder)
    {
      return Get(searchObject.GetFilter(), sortOrder);
    }

    /// <summary>
    /// rowStart and rowEnd are 1-based, inclusive row numbers. A rowEnd of 0 or less disables
    /// paging, so every matching row is loaded.
    /// </summary>
    public static NotaFiscalViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
    {
      return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
    }

    public Csla.SortedBindingList<NotaFiscalViewChildInfo> GetSortedList()
    {
      // Wraps this list in a SortedBindingList, so callers can sort the view without reordering
      // the read-only list itself.
      return new Csla.SortedBindingList<NotaFiscalViewChildInfo>(this);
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

    #region Constructors

    /// <summary>
    /// Private, so lists come from the data portal factories. The report helpers also use it to
    /// create empty lists inside the class.
    /// </summary>
    private NotaFiscalViewListInfo()
    { }

    #endregion

    #region Command Methods

    /// <summary>
    /// Runs a COUNT(*) query on the data portal. The filter text is appended verbatim after WHERE,
    /// and an empty filter counts every row in the view.
    /// </summary>
    [Serializable()]
    private class GetCountCommand : Csla.CommandBase
    {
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
        throw new Csla.DatabaseConnectionException(cn, ex);
      }

      using (SqlCommand cm = cn.CreateCommand())
      {
        string query = "SELECT count(*) FROM dbo.SIVPP_NotasFiscais_View WITH (NOLOCK)";

        if (_filter != string.Empty)
          query += " WHERE " + _filter;

        cm.CommandType = System.Data.CommandType.Text;
        cm.CommandText = query;

        object retVal = cm.ExecuteScalar();

        // _count stays 0 when the scalar is null. The int cast matches COUNT(*), which returns an
        // int.
        if (retVal != null)
          _count = (int)retVal;
      }
    }
      }
    }

    /// <summary>
    /// Returns the Id from the first row of the result. The query has no ORDER BY, so it fixes no
    /// particular row when several match. When no row matches, ExecuteScalar returns null and Id
    /// stays Guid.Empty.
    /// </summary>
    [Serializable()]
    private class GetIdCommand : Csla.CommandBase
    {
      private Guid _id = Guid.Empty;

      public Guid Id
      {
    get { return _id; }
      }

      private string _filter;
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
        throw new Csla.DatabaseConnectionException(cn, ex);
      }

      using (SqlCommand cm = cn.CreateCommand())
      {
        string query = "SELECT Id FROM dbo.SIVPP_NotasFiscais_View WITH (NOLOCK)";

        if (_filter != string.Empty)
          query += " WHERE " + _filter;

        cm.CommandType = System.Data.CommandType.Text;
        cm.CommandText = query;

        object retVal = cm.ExecuteScalar();

        if (retVal != null)
          _id = (Guid)retVal;
      }
    }
      }
    }

    /// <summary>
    /// Carries the fetch parameters into DataPortal_Fetch, so it is marked Serializable. The Get
    /// overloads always set RetrieveTotalRowCount to true.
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

    #endregion

    #region Data Access

    private static NotaFiscalViewListInfo Get(string filter)
    {
      return Get(filter, string.Empty);
    }

    private static int GetCount(string filter)
    {
      GetCountCommand getCmd = new GetCountCommand(filter);
      getCmd = Csla.DataPortal.Execute<GetCountCommand>(getCmd);

      return getCmd.Count;
    }

    private static Guid GetId(string filter)
    {
      GetIdCommand getCmd = new GetIdCommand(filter);
      getCmd = Csla.DataPortal.Execute<GetIdCommand>(getCmd);

      return getCmd.Id;
    }

    private static NotaFiscalViewListInfo Get(string filter, string sortOrder)
    {
      // Passing 0 as rowEnd selects the unpaged query in ExecuteFetch, so TotalRowCount ends up
      // equal to Count.
      return Get(filter, sortOrder, 0, 0);
    }

    private static NotaFiscalViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
      // Only the sort order goes through FilterParser.Parse. The filter is stored as given.
      return Csla.DataPortal.Fetch<NotaFiscalViewListInfo>(
          new FilterCriteria(filter,
        FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
    }

    private void DataPortal_Fetch(FilterCriteria criteria)
    {
      // ReadOnlyListBase rejects Add while it is read-only, so the list is unlocked and change
      // events are silenced while rows load. Both are restored afterwards.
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
      throw new Csla.DatabaseConnectionException(cn, ex);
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

      string sortOrder = string.Empty;

      if (criteria.SortOrder != string.Empty)
    sortOrder = " ORDER BY " + criteria.SortOrder;

      string query = string.Empty;

      // With paging on, a RowStart of 1 needs only TOP RowEnd. Any other start numbers the rows
      // with ROW_NUMBER and keeps the range. For example, RowStart 21 and RowEnd 30 keeps rows 21
      // to 30, and the TOP 30 cap never cuts into those ten rows. ROW_NUMBER requires an ORDER BY,
      // so ORDER BY (SELECT NULL) is used when no sort is given.
      if (criteria.RowEnd > 0)
      {
    if (criteria.RowStart == 1)
      query = string.Format(   @"SELECT TOP {0} * FROM dbo.SIVPP_NotasFiscais_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filtro, sortOrder);
    else
      query = string.Format(@"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_NotasFiscais_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filtro, criteria.RowStart, criteria.RowEnd);
      }
      else
    query = string.Format(   @"SELECT * FROM dbo.SIVPP_NotasFiscais_View WITH (NOLOCK) {0}{1}", filtro, sortOrder);

      using (SqlCommand cm = cn.CreateCommand())
      {
    cm.CommandType = System.Data.CommandType.Text;
    cm.CommandText = query;

    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
    {
      while (dr.Read())
      {
        // Each reader row becomes one child built by NotaFiscalViewChildInfo.Get, and rows are
        // added in the order the query returns them.
        Add(NotaFiscalViewChildInfo.Get(dr));
      }
    }
      }

      // A page holds only part of the rows, so the total comes from a separate count query with
      // the same raw filter. That query goes through the data portal again.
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
    /// Searches linearly and returns the first match. When no item has that Id, it throws
    /// ArgumentException instead of returning null.
    /// </summary>
    public NotaFiscalViewChildInfo FindBy(Guid id)
    {
      foreach (NotaFiscalViewChildInfo item in this)
      {
    if (item.Id.Equals(id))
          return item;
      }
      throw new ArgumentException("Elemento não encontrado na lista");
    }

    #endregion

    public int TotalRowCount
    {
      get { return _totalRowCount; }
    }

    #region Prioridades

    /// <summary>
    /// Loads every row whose Id matches, with no sort and no paging.
    /// </summary>
    public static NotaFiscalViewListInfo GetById(Guid id)
    {
      return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
    }
    public static NotaFiscalViewListInfo GetByServicoClienteId(Guid osId, Guid clienteId)
    {
      return Get(FilterParser.Format("OrdemServicoId = '{0}' and Principal_ContatosContratanteId = '{1}'", osId.ToString(), clienteId.ToString()));
    }
    
    /// <summary>
    /// Changes the child objects themselves. A row whose NumeroOsRelacionadas is empty first gets
    /// its own NumeroOs, and is added if the result does not contain it yet. Then the first result
    /// row with the same Numero but a different NumeroOs gets ",NumeroOs" appended. For example,
    /// with rows A (Numero 5, Os 10) and B (Numero 5, Os 11), A ends with "10,11" and B with "11",
    /// and both are returned.
    /// </summary>
    public List<NotaFiscalViewChildInfo> NotasFiscaisEmitidasRelatorio(bool somenteNotasQueReteramPCC)
    {
      // Starts empty because it copies a freshly constructed, empty list.
      List<NotaFiscalViewChildInfo> NfsEmitidasOsRelacinadas = new List<NotaFiscalViewChildInfo>(new NotaFiscalViewListInfo());

      foreach (NotaFiscalViewChildInfo notafiscal in this)
      {
        if (notafiscal.NumeroOsRelacionadas.Equals(string.Empty))
          notafiscal.acrecentaOsRelacionada(notafiscal.NumeroOs.ToString());

        if (!NfsEmitidasOsRelacinadas.Contains(notafiscal))
          NfsEmitidasOsRelacinadas.Add(notafiscal);


        foreach (NotaFiscalViewChildInfo nfRelacionada in NfsEmitidasOsRelacinadas)
        {
          if (nfRelacionada.Numero == notafiscal.Numero && nfRelacionada.NumeroOs != notafiscal.NumeroOs)
          {
            nfRelacionada.acrecentaOsRelacionada(string.Format(",{0}", notafiscal.NumeroOs.ToString()));
            break;
          }
        }
      }

      // The PCC filter runs after the merge, so the kept rows still carry service-order numbers
      // appended from rows that were dropped.
      if (somenteNotasQueReteramPCC)
        NfsEmitidasOsRelacinadas = NotasFiscaisReteramPCC(NfsEmitidasOsRelacinadas);

      return NfsEmitidasOsRelacinadas;
    }

    public static NotaFiscalViewListInfo GetByModeloId(Guid modeloId)
    {
      // Paged fetch of rows 1 to 1, so the query is TOP 1 sorted by the parsed "Id". The count
      // query also runs, because the Get overloads always request it.
      return Get(FilterParser.Format("SIVPP_ModelosNotasFiscaisId = '{0}'", modeloId), "Id", 1, 1);
    }

    /// <summary>
    /// Keeps the items whose NotaRetevePCC is true, in their original order. It reads only the
    /// argument and never this list.
    /// </summary>
    public List<NotaFiscalViewChildInfo> NotasFiscaisReteramPCC(List<NotaFiscalViewChildInfo> listaNotaFiscal)
    {

      List<NotaFiscalViewChildInfo> NotaFiscalQueReteramPCC = new List<NotaFiscalViewChildInfo>(new NotaFiscalViewListInfo());

      foreach (NotaFiscalViewChildInfo notaFiscal in listaNotaFiscal)
      {
        if (notaFiscal.NotaRetevePCC == true)
          NotaFiscalQueReteramPCC.Add(notaFiscal);
      }

      return NotaFiscalQueReteramPCC;

    }


    /// <summary>
    /// Wraps Get so it never throws to the caller. On any exception, businessObject stays null and
    /// the exception is handed to ExceptionHandlerBlock.CatchGetBlock with msg, so callers check
    /// msg before using the list.
    /// </summary>
    public static Mensagem TryGet(ISearchBase searchObject, string sortOrder, out NotaFiscalViewListInfo businessObject)
    {
      Mensagem msg = new Mensagem();
      businessObject = null;

      try
      {
        businessObject = NotaFiscalViewListInfo.Get(searchObject, sortOrder);
      }
      catch (Exception ex)
      {
    ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
      }

      return msg;
    }

    /// <summary>
    /// Same pattern as TryGet, applied to GetById.
    /// </summary>
    public static Mensagem TryGetById(Guid id, out NotaFiscalViewListInfo businessObject)
    {
      Mensagem msg = new Mensagem();
      businessObject = null;

      try
      {
        businessObject = NotaFiscalViewListInfo.GetById(id);
      }
      catch (Exception ex)
      {
    ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
      }

      return msg;
    }

    #endregion
  }
}
