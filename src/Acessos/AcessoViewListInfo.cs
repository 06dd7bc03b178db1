using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIVPP.Library.Acessos
{
  [Serializable]
  public class AcessoViewListInfo : Csla.ReadOnlyListBase<AcessoViewListInfo, AcessoViewChildInfo>, Csla.Core.IReportTotalRowCount
  {
    #region Instance Variables

    private int _totalRowCount;

    #endregion

    #region Factory Methods

    private AcessoViewListInfo()
    {
      /* require use of factory method */
    }

    public static AcessoViewListInfo Get(string filter)
    {
      return Get(filter, String.Empty);
    }

    public static AcessoViewListInfo Get(string filter, string sortOrder)
    {
      return Get(filter, sortOrder, 0, 0);
    }

    public static AcessoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
      return Csla.DataPortal.Fetch
        <AcessoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
    }

    public static AcessoViewListInfo GetByAcessoId(Guid acessoId)
    {
      return Get(FilterParser.Format("AcessoId = '{0}'", acessoId));
    }

    public static string GetRegiao(string filter)
    {
      return Csla.DataPortal.Execute<GetRegiaoCommand>(new GetRegiaoCommand(filter)).Regiao;
    }

    public static int GetCount(string filter)
    {
      return Csla.DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
    }

    public Csla.SortedBindingList<AcessoViewChildInfo> GetSortedList()
    {
      return new Csla.SortedBindingList<AcessoViewChildInfo>(this);
    }
    #endregion

    #region Criteria

    [Serializable]
    private class FilterCriteria
    {
      public string Filter = String.Empty;
      public string SortOrder = String.Empty;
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

    #endregion

    #region Commands

    [Serializable]
    private class GetCountCommand : Csla.CommandBase
    {
      private int _count;
      private string _filter = String.Empty;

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
        using (var cn = new SqlConnection(Database.SivppConnection))
        {
          try
          {
            cn.Open();
          }
          catch (Exception ex)
          {
            throw new Csla.DatabaseConnectionException(cn, ex);
          }

          using (var cm = cn.CreateCommand())
          {
            string strSql = "SELECT count(*) FROM dbo.SIVPP_Acessos_View WITH (NOLOCK)";
            if (_filter != String.Empty)
            {
              strSql = strSql + " WHERE " + _filter;
            }
            cm.CommandType = System.Data.CommandType.Text;
            cm.CommandText = strSql;
            object result = cm.ExecuteScalar();
            if (result != null)
            {
              _count = (int)result;
            }
          }
        }
      }
    }

    [Serializable]
    private class GetRegiaoCommand : Csla.CommandBase
    {
      private string _filter;
      private string _regiao = String.Empty;

      public string Regiao
      {
        get { return _regiao; }
      }

      public GetRegiaoCommand(string filter)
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
            throw new Csla.DatabaseConnectionException(cn, ex);
          }

          using (var cm = cn.CreateCommand())
          {
            string strSql = "SELECT Regiao FROM dbo.SIVPP_Acessos_View WITH (NOLOCK)";
            if (_filter != String.Empty)
            {
              strSql = strSql + " WHERE " + _filter;
            }
            cm.CommandType = System.Data.CommandType.Text;
            cm.CommandText = strSql;
            object result = cm.ExecuteScalar();
            if (result != null)
            {
              _regiao = (string)result;
            }
          }
        }
      }
    }

    #endregion

    #region Data Access

    private void DataPortal_Fetch(FilterCriteria criteria)
    {
      RaiseListChangedEvents = false;
      IsReadOnly = false;

      using (var cn = new SqlConnection(Database.SivppConnection))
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
      RaiseListChangedEvents = true;
    }

    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
      string filterString = String.Empty;
      if (criteria.Filter != String.Empty)
      {
        filterString = " WHERE " + criteria.Filter;
      }

      string sortString = String.Empty;
      if (criteria.SortOrder != String.Empty)
      {
        sortString = " ORDER BY " + criteria.SortOrder;
      }

      string strSql = String.Empty;
      if (criteria.RowEnd > 0)
      {
        // select rows from row start to row end with ROW_NUMBER function
        if (criteria.RowStart == 1)
        {
          strSql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_Acessos_View WITH (NOLOCK) {1}{2}",
                                 criteria.RowEnd,
                                 filterString, sortString);
        }
        else
        {
          strSql = String.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Acessos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                                 sortString != String.Empty ? sortString : " ORDER BY (SELECT NULL)", filterString, criteria.RowStart, criteria.RowEnd);
        }
      }
      else
      {
        // select all rows
        strSql = String.Format("SELECT * FROM dbo.SIVPP_Acessos_View WITH (NOLOCK) {0}{1}",
                               filterString, sortString);
      }
      using (var cm = cn.CreateCommand())
      {
        cm.CommandType = System.Data.CommandType.Text;
        cm.CommandText = strSql;
        using (var dr = new Csla.Data.SafeDataReader(cm.ExecuteReader()))
        {
          while (dr.Read())
          {
            Add(AcessoViewChildInfo.Get(dr));
          }
        }
      }

      if (criteria.RowEnd > 0)
      {
        if (criteria.RetrieveTotalRowCount)
          _totalRowCount = GetCount(criteria.Filter);
      }
      else
        _totalRowCount = Count;
    }

    public AcessoViewChildInfo FindBy(Guid acessoId)
    {
      foreach (AcessoViewChildInfo item in this)
      {
        if (item.AcessoId.Equals(acessoId))
          return item;
      }
      return null;
    }

    #endregion

    #region TotalRows

    /// <summary>
    /// Returns total row count of the LIST object prior to paging.
    /// </summary>
    public int TotalRowCount
    {
      get { return _totalRowCount; }
    }

    #endregion

    #region Métodos Estáticos TryGet

    /// <summary>
    /// Recupera lista de dados para exibição em ReadOnly.
    /// </summary>
    /// <param name="filter">Filtro a ser utilizado na busca.</param>
    /// <param name="businessObject">Objeto de negócios onde será armazenado a lista de informações.</param>
    /// <returns>Retorna Mensagem de exceção e, caso tenha ocorrido, retorna value "null" no businessObject</returns>
    public static Mensagem TryGet(string filter, out AcessoViewListInfo businessObject)
    {
      var mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(filter);
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    /// <summary>
    /// Recupera lista de dados para exibição em ReadOnly.
    /// </summary>
    /// <param name="filter">Filtro a ser utilizado na busca.</param>
    /// <param name="businessObject">Objeto de negócios onde será armazenado a lista de informações.</param>
    /// <returns>Retorna Mensagem de exceção e, caso tenha ocorrido, retorna value "null" no businessObject</returns>
    public static Mensagem TryGet(string filter, string sortOrder, out AcessoViewListInfo businessObject)
    {
      var mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(filter, sortOrder);
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    /// <summary>
    /// Recupera lista de dados para exibição em ReadOnly.
    /// </summary>
    /// <param name="filter">Filtro a ser utilizado na busca.</param>
    /// <param name="businessObject">Objeto de negócios onde será armazenado a lista de informações.</param>
    /// <returns>Retorna Mensagem de exceção e, caso tenha ocorrido, retorna value "null" no businessObject</returns>
    public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out AcessoViewListInfo businessObject)
    {
      var mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(filter, sortOrder, rowStart, rowEnd);
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    /// <summary>
    /// Recupera lista de dados para exibição em ReadOnly.
    /// </summary>
    /// <param name="acessoid">Guid com o iD do acesso desejado</param>
    /// <param name="businessObject">Objeto de negócios onde será armazenado a lista de informações.</param>
    /// <returns>Retorna Mensagem de exceção e, caso tenha ocorrido, retorna value "null" no businessObject</returns>
    public static Mensagem TryGetByAcessoId(Guid acessoid, out AcessoViewListInfo businessObject)
    {
      var mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = GetByAcessoId(acessoid);
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    /// <summary>
    /// Retorna número de registros baseado no filtro 
    /// fornecido. Use este método por demanda para todo exibição 
    /// em qualquer tabela paginada.
    /// </summary>
    /// <param name="filter">Filtro a ser utilizado na contagem.</param>
    public static Mensagem TryGetCount(string filter, out int count)
    {
      var mensagem = new Mensagem();
      count = 0;
      try
      {
        count = GetCount(filter);
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    #endregion

    #region GetPreDefinedList

    /// <summary>
    /// Recupera a lista de acessos que deverão ser armazenados no WSStorage
    /// </summary>
    public static AcessoViewListInfo GetAcessosWSStorage()
    {
      const string filter = " WSStorage = 1 AND Situacao = 1 ";
      const string sortOrder = " Prioridade ";
      return Get(filter, sortOrder);
    }

    /// <summary>
    /// Recupera a lista de acessos que deverão ser armazenados no WSStorage
    /// </summary>
    /// <param name="businessObject">Objeto de negócios onde será armazenado a lista de informações.</param>
    /// <returns>Retorna Mensagem de exceção e, caso tenha ocorrido, retorna value "null" no businessObject</returns>
    public static Mensagem TryGetAcessosWSStorage(out AcessoViewListInfo businessObject)
    {
      var mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = GetAcessosWSStorage();
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    /// <summary>
    /// Recupera a lista de Acessos que utilizam o webservice SIVPP no caminho que deverão ser armazenados no WSStorage
    /// </summary>
    public static AcessoViewListInfo GetAcessosSIVPPWebService()
    {
      const string filter = " SIVPPWebService = 1 AND Situacao = 1 ";
      const string sortOrder = " Prioridade ";
      return Get(filter, sortOrder);
    }

    /// <summary>
    /// Recupera a lista de Acessos que utilizam o webservice SIVPP no caminho que deverão ser armazenados no WSStorage
    /// </summary>
    /// <param name="businessObject">Objeto de negócios onde será armazenado a lista de informações.</param>
    /// <returns>Retorna Mensagem de exceção e, caso tenha ocorrido, retorna value "null" no businessObject</returns>
    public static Mensagem TryGetAcessosSIVPPWebService(out AcessoViewListInfo businessObject)
    {
      var mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = GetAcessosSIVPPWebService();
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    /// <summary>
    /// Recupera a lista de Acessos ativos marcados como AcessoSIVPPNews
    /// </summary>
    public static AcessoViewListInfo GetAcessosSIVPPNews()
    {
      const string filter = " AcessoSIVPPNews = 1 AND Situacao = 1 ";
      const string sortOrder = " Prioridade ";
      return Get(filter, sortOrder);
    }

    /// <summary>
    /// Recupera a lista de Acessos ativos marcados como AcessoSIVPPNews
    /// </summary>
    /// <param name="businessObject">Objeto de negócios onde será armazenado a lista de informações.</param>
    /// <returns>Retorna Mensagem de exceção e, caso tenha ocorrido, retorna value "null" no businessObject</returns>
    public static Mensagem TryGetAcessosSIVPPNews(out AcessoViewListInfo businessObject)
    {
      var mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = GetAcessosSIVPPNews();
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    /// <summary>
    /// Recupera a lista de acessos ativos
    /// </summary>
    public static AcessoViewListInfo GetAcessosAtivos()
    {
      const string filter = " Situacao = 1 ";
      const string sortOrder = " Prioridade ";
      return Get(filter, sortOrder);
    }

    /// <summary>
    /// Recupera a lista de acessos ativos
    /// </summary>
    /// <param name="businessObject">Objeto de negócios onde será armazenado a lista de informações.</param>
    /// <returns>Retorna Mensagem de exceção e, caso tenha ocorrido, retorna value "null" no businessObject</returns>
    public static Mensagem TryGetAcessosAtivos(out AcessoViewListInfo businessObject)
    {
      var mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = GetAcessosAtivos();
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    #region Acessos Especiais

    /// <summary>
    /// Coloca o acessoId como primeiro elemento da lista (Acesso escolhido pelo usuário tem prioridade).
    /// </summary>
    /// <returns>Lista de acesso com o acesso do parametro na primeira posição</returns>
    public static List<AcessoViewChildInfo> OrdenarPorAcessoId(Guid acessoId, AcessoViewListInfo listaAcessos)
    {
      var listaAuxiliar = new List<AcessoViewChildInfo>(listaAcessos);

      AcessoViewChildInfo acesso = listaAcessos.FindBy(acessoId);
      if (acesso != null)
      {
        listaAuxiliar.Remove(acesso);
        listaAuxiliar.Insert(0, acesso);
      }
      return listaAuxiliar;
    }

    /// <summary>
    /// Coloca o acessoId como primeiro elemento da lista.
    /// </summary>
    public void OrdenarPorAcessoId(Guid acessoId)
    {
      RaiseListChangedEvents = false;
      IsReadOnly = false;

      AcessoViewChildInfo acesso = FindBy(acessoId);
      if (acesso != null)
      {
        Remove(acesso);
        Insert(0, acesso);
      }

      RaiseListChangedEvents = true;
      IsReadOnly = true;
    }

    #endregion
    #endregion
  }
}
