#pragma warning disable 1591
namespace SIVPP.Library.OrdemServico.OrdemServicoItem {
  using System;
  using System.Data;
  using System.Data.SqlClient;
  using Csla;
  using Csla.Data;
  using OtimizaCsla;
  using Csla.Core;

  /// <summary>
  /// RelatorioInspecaoQtdeViewListInfo (read only list).<br/>
  /// This is a generated <see cref="RelatorioInspecaoQtdeViewListInfo"/> business object.
  /// </summary>
  [Serializable]
  public partial class RelatorioInspecaoQtdeViewListInfo : ReadOnlyListBase<RelatorioInspecaoQtdeViewListInfo, RelatorioInspecaoQtdeViewChildInfo>, Csla.Core.IReportTotalRowCount
  {
    #region Properties

    /// <summary>
    /// Total de registros disponíveis no servidor.
    /// </summary>
    int _totalRowCount = 0;

    /// <summary>
    /// Gets a value indicating the total number of records available on the server.
    /// </summary>
    /// <value>The total row count.</value>
    public int TotalRowCount
    {
      get { return _totalRowCount; }
    }

    #endregion

    #region Factory Methods

    /// <summary>
    /// Factory method. Loads a <see cref="RelatorioInspecaoQtdeViewListInfo"/> list from the database.
    /// </summary>
    /// <param name="searchObject">Object containing the search parameters.</param>
    /// <returns>A reference to the populated business object.</returns>
    public static RelatorioInspecaoQtdeViewListInfo Get(ISearchBase searchObject)
    {
      return Get(searchObject.GetFilter());
    }
    /// <summary>
    /// Factory method. Loads a <see cref="RelatorioInspecaoQtdeViewListInfo"/> list from the database.
    /// </summary>
    /// <param name="searchObject">Object containing the search parameters.</param>
    /// <param name="sortOrder">Sort order.</param>
    /// <returns>A reference to the populated business object.</returns>
    public static RelatorioInspecaoQtdeViewListInfo Get(ISearchBase searchObject, string sortOrder)
    {
      return Get(searchObject.GetFilter(), sortOrder);
    }

    public static RelatorioInspecaoQtdeViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
    {
      return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
    }

    /// <summary>
    /// Gets a <see cref="SortedBindingList{T}"/> based on the current <see cref="RelatorioInspecaoQtdeViewListInfo"/> collection.
    /// </summary>
    /// <returns>A <see cref="SortedBindingList{T}"/> with <see cref="RelatorioInspecaoQtdeViewListInfo"/> objects.</returns>
    public SortedBindingList<RelatorioInspecaoQtdeViewChildInfo> GetSortedList()
    {
      return new SortedBindingList<RelatorioInspecaoQtdeViewChildInfo>(this);
    }

    /// <summary>
    /// Retorna quantidade de registros retornados na busca<br/>
    /// </summary>
    /// <returns>Quantidade total de registros</returns>
    public static int GetCount(ISearchBase searchObject)
    {
      return GetCount(searchObject.GetFilter());
    }

    /// <summary>
    /// Retorna o mês do primeiro registro retornado na busca<br/>
    /// </summary>
    /// <returns>Mês do registro</returns>
    public static int GetMes(ISearchBase searchObject)
    {
      return GetMes(searchObject.GetFilter());
    }

    private RelatorioInspecaoQtdeViewListInfo()
    { /* Require use of factory methods */ }

    private static RelatorioInspecaoQtdeViewListInfo Get(string filter)
    {
      return Get(filter, String.Empty);
    }

    private static int GetCount(string filter)
    {
      GetCountCommand cmd = new GetCountCommand(filter);
      return DataPortal.Execute<GetCountCommand>(cmd).Count;
    }

    private static int GetMes(string filter)
    {
      GetMesCommand cmd = new GetMesCommand(filter);
      return DataPortal.Execute<GetMesCommand>(cmd).Mes;
    }

    private static RelatorioInspecaoQtdeViewListInfo Get(string filter, string sortOrder)
    {
      return Get(filter, sortOrder, 0, 0);
    }

    private static RelatorioInspecaoQtdeViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
      FilterCriteria criteria = new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true);
      return DataPortal.Fetch<RelatorioInspecaoQtdeViewListInfo>(criteria);
    }

    #endregion

    #region Data Access

    #region Data Access - Fetch

    /// <summary>
    /// Carrega a collection <see cref="RelatorioInspecaoQtdeViewListInfo"/> com os dados do banco.
    /// </summary>
    /// <param name="criteria">Critério da pesquisa.</param>
    private void DataPortal_Fetch(FilterCriteria criteria)
    {
      this.RaiseListChangedEvents = false;
      this.IsReadOnly = false;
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
      this.IsReadOnly = true;
      this.RaiseListChangedEvents = true;
    }

    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
      // Monta a where
      string where = String.Empty;
      if (criteria.Filter != String.Empty)
        where = " WHERE " + criteria.Filter;

      // Monta a order by
      string orderBy = String.Empty;
      if (criteria.SortOrder != String.Empty)
        orderBy = " ORDER BY " + criteria.SortOrder;

      // Monta o select
      string selectSql = String.Empty;
      if (criteria.RowEnd > 0)
      {
        if (criteria.RowStart == 1)
          selectSql = String.Format("SELECT TOP {0} * FROM dbo.SIVPP_RelatorioInspecaoQtde_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, where, orderBy);
        else
          selectSql = String.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_RelatorioInspecaoQtde_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                      orderBy != String.Empty ? orderBy : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
      }
      else
        selectSql = String.Format("SELECT * FROM dbo.SIVPP_RelatorioInspecaoQtde_View WITH (NOLOCK) {0}{1}", where, orderBy);

      using (SqlCommand cmd = cn.CreateCommand())
      {
        cmd.CommandType = CommandType.Text;
        cmd.CommandText = selectSql;
        using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
        {
          while (dr.Read())
          {
            Add(RelatorioInspecaoQtdeViewChildInfo.Get(dr));
          }
        }
      }

      // Pega o total de registros sem considerar paginação
      if (criteria.RowEnd > 0)
      {
        if (criteria.RetrieveTotalRowCount)
          _totalRowCount = GetCount(criteria.Filter);
      }
      else
        _totalRowCount = this.Count;
    }

    #endregion

    #endregion

    #region Métodos Públicos

    /// <summary>
    /// Retorna uma informação de <see cref="RelatorioInspecaoQtdeViewChildInfo"/> filtrando pelo Mes
    /// </summary>
    /// <param name="mes">Mês a ser pesquisado</param>
    public RelatorioInspecaoQtdeViewChildInfo FindBy(int mes)
    {
      foreach (RelatorioInspecaoQtdeViewChildInfo item in this)
      {
        if (item.Mes.Equals(mes))
          return item;
      }

      throw new ArgumentException("Elemento não encontrado na lista");
    }

    #endregion

    #region Métodos de Listagem

    /// <summary>
    /// Filtra listagem do item
    /// </summary>
    /// <param name="mes">Parâmetro de pesquisa</param>
    public static RelatorioInspecaoQtdeViewListInfo GetByMes(int mes)
    {
      return Get(FilterParser.Format("Mes = {0}", mes));
    }

    /// <summary>
    /// Filtra listagem por empresa, Mes e Ano inicial e final.
    /// </summary>
    public static RelatorioInspecaoQtdeViewListInfo GetByPeriodo(System.Guid empresaId, int mesInicial, int mesFinal, int anoInicial, int anoFinal)
    {
      return Get(String.Format("Principal_EmpresasId = '{0}' and Ano * 100 + Mes between {1} and {2}",
        empresaId, anoInicial * 100 + mesInicial, anoFinal * 100 + mesFinal));
    }

    #endregion
}
}
