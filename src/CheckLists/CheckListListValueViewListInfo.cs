using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.CheckLists
{
  [Serializable]
  public class CheckListListValueViewListInfo : ReadOnlyListBase<CheckListListValueViewListInfo, CheckListListValueViewChildInfo>, Csla.Core.IReportTotalRowCount
  {
    #region "Initialize"

    Int32 _totalRowCount = 0;
    private CheckListListValueViewListInfo() { }

    #endregion

    #region "Factory Methods"

    public static CheckListListValueViewListInfo Get(TalberiaCsla.ISearchBase searchObject)
    {
      return Get(searchObject.GetFilter(), string.Empty);
    }

    public static CheckListListValueViewListInfo Get(TalberiaCsla.ISearchBase searchObject, string sortOrder)
    {
      return Get(searchObject.GetFilter(), sortOrder);
    }

    public static CheckListListValueViewListInfo Get(TalberiaCsla.ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
    {
      return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
    }

    public SortedBindingList<CheckListListValueViewChildInfo> GetSortedList()
    {
      return new SortedBindingList<CheckListListValueViewChildInfo>(this);
    }

    #endregion

    #region "Get & GetCount"

    /// <summary>
    /// Busca a quantidade de entidades para um determinado filtro pré-definido em um objeto de pesquisa
    /// </summary>
    /// <param name="searchObject">Objeto de pesquisa</param>
    /// <returns>Quantidade de entidades</returns>
    public static int GetCount(TalberiaCsla.ISearchBase searchObject)
    {
      return GetCount(searchObject.GetFilter());
    }

    /// <summary>
    /// Busca o identificador da entidade para um determinado filtro pré-definido em um objeto de pesquisa
    /// </summary>
    /// <param name="searchObject">Objeto de pesquisa</param>
    /// <returns>Identificador da entidade</returns>
    public static Guid GetId(TalberiaCsla.ISearchBase searchObject)
    {
      return GetId(searchObject.GetFilter());
    }

    /// <summary>
    /// Busca lista de entidades para um determinado filtro
    /// </summary>
    /// <param name="filter">Filtro</param>
    /// <returns>Lista de entidades</returns>
    public static CheckListListValueViewListInfo Get(string filter)
    {
      return (Get(filter, string.Empty));
    }

    /// <summary>
    /// Busca a quantidade de entidades para um determinado filtro
    /// </summary>
    /// <param name="filter">Filtro</param>
    /// <returns>Quantidade de entidades</returns>
    public static int GetCount(string filter)
    {
      return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
    }

    /// <summary>
    /// Busca o identificador da entidade para um determinado filtro
    /// </summary>
    /// <param name="filter">Filtro</param>
    /// <returns>Identificador da entidade</returns>
    public static Guid GetId(string filter)
    {
      return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
    }

    /// <summary>
    /// Busca lista de entidades para um determinado filtro e uma determinada ordenação
    /// </summary>
    /// <param name="filter">Filtro</param>
    /// <param name="sortOrder">Ordenação</param>
    /// <returns>Lista de entidades</returns>
    public static CheckListListValueViewListInfo Get(string filter, string sortOrder)
    {
      return Get(filter, sortOrder, 0, 0);
    }

    /// <summary>
    /// Busca lista de entidades para um determinado filtro, uma determinada ordenação e uma determinada faixa de registros
    /// </summary>
    /// <param name="filter">Filtro</param>
    /// <param name="sortOrder">Ordenação</param>
    /// <param name="rowStart">Índice do primeiro registro</param>
    /// <param name="rowEnd">Índice do último registro</param>
    /// <returns>Lista de entidades</returns>
    public static CheckListListValueViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
      return DataPortal.Fetch<CheckListListValueViewListInfo>(new FilterCriteria(filter, TalberiaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
    }

    /// <summary>
    /// Busca lista de entidades para o critério informado
    /// </summary>
    /// <param name="criteria">Critério</param>
    private void DataPortal_Fetch(FilterCriteria criteria)
    {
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

    /// <summary>
    /// Executa a busca dos registros para o critério informado
    /// </summary>
    /// <param name="cn">Conexão</param> 
    /// <param name="criteria">Critério</param>
    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
      string condition = string.Empty;
      if (criteria.Filter != string.Empty)
      {
        condition = " WHERE " + criteria.Filter;
      }
      string orderBy = string.Empty;
      if (criteria.SortOrder != string.Empty)
      {
        orderBy = " ORDER BY " + criteria.SortOrder;
      }

      string sqlCommand = string.Empty;
      if (criteria.RowEnd > 0)
      {
        if (criteria.RowStart == 1)
        {
          sqlCommand = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_CheckList_View WITH (NOLOCK) {1}{2}",
            criteria.RowEnd,
            condition,
            orderBy);
        }
        else
        {
          sqlCommand = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_CheckList_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
          orderBy != string.Empty ? orderBy : " ORDER BY (SELECT NULL)",
          condition,
          criteria.RowStart, criteria.RowEnd);
        }
      }
      else
      {
        sqlCommand = string.Format("SELECT * FROM dbo.SIVPP_CheckList_View WITH (NOLOCK) {0}{1}",
          condition,
          orderBy);
      }

      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = System.Data.CommandType.Text;
        cm.CommandText = sqlCommand;
        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          while (dr.Read())
          {
            this.Add(CheckListListValueViewChildInfo.Get(dr));
          }
        }
      }
      if (criteria.RowEnd > 0)
      {
        if (criteria.RetrieveTotalRowCount)
        {
          _totalRowCount = GetCount(criteria.Filter);
        }
      }
      else
      {
        _totalRowCount = this.Count;
      }
    }

    [Serializable()]
    private class FilterCriteria
    {
      public string Filter = string.Empty;
      public string SortOrder = string.Empty;
      public int RowStart, RowEnd;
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
     
    /// <summary>
    /// Locates an item in the collection by its Id property.
    /// </summary>
    /// <param name="id">The value of the Id property to find.</param>
    /// <returns>
    /// A reference to the <see cref="CheckListListValueViewChildInfo"/> object with the specified key value; 
    /// throws an <see cref="ArgumentException"/> if it is not found.
    /// </returns>
    public CheckListListValueViewChildInfo FindBy(Guid id)
    {
      foreach (var i in this)
      {
        if (i.Id.Equals(id)) { return i; }
      }
      throw new ArgumentException("Elemento não encontrado na lista");
    }

    public int TotalRowCount { get { return _totalRowCount; } }

    public static CheckListListValueViewListInfo GetById(Guid id)
    {
      return Get(TalberiaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
    }

    #endregion

    #region "Command Objects"

    /// <summary>
    /// Comando para consultar a quantidade de elementos em lista para um determinado filtro
    /// </summary>
    [Serializable()]
    private class GetCountCommand : CommandBase
    {

      private int _count;
      public int Count { get { return _count; } }

      private string _filter = string.Empty;
      public GetCountCommand(string filter)
      {
        _filter = filter;
      }

      /// <summary>
      /// Executa a busca da quantidade de elementos.
      /// </summary>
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
            string sqlCommand = "SELECT count(*) FROM dbo.SIVPP_CheckList_View WITH (NOLOCK)";
            if (_filter != string.Empty)
            {
              sqlCommand += " WHERE " + _filter;
            }
            cm.CommandType = System.Data.CommandType.Text;
            cm.CommandText = sqlCommand;
            object result = cm.ExecuteScalar();
            if (result != null)
            {
              _count = (int)result;
            }
          }
        }
      }
    }
    
    /// <summary>
    /// Comando para consultar o identificador do primeiro elemento em lista para um determinado filtro
    /// </summary>
    [Serializable()]
    private class GetIdCommand : Csla.CommandBase
    {
      private Guid _id = Guid.Empty;
      public Guid Id { get { return _id; } }

      private string _filter;
      public GetIdCommand(string filter)
      {
        _filter = filter;
      }

      /// <summary>
      /// Executa a busca do identificador do primeiro elemento.
      /// </summary>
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
            string sqlCommand = "SELECT Id FROM dbo.SIVPP_CheckList_View WITH (NOLOCK)";
            if (_filter != string.Empty)
            {
              sqlCommand += " WHERE " + _filter;
            }
            cm.CommandType = System.Data.CommandType.Text;
            cm.CommandText = sqlCommand;
            object result = cm.ExecuteScalar();
            if (result != null)
            {
              _id = (Guid)result;
            }
          }
        }
      }
    }

    #endregion
  }
}
