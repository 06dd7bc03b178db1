using System;
using System.Data;
using System.Data.SqlClient;
using OtimizaCsla;
using OtimizaCoreSF;

using Csla;
using Csla.Data;

namespace SIVPP.Library.Indicacao
{
  /// <summary>
  /// IndicacaoViewList (read only list).<br/>
  /// Este é um objeto autogerado do Layered Architecture Genarator.
  /// </summary>
  [global::System.Serializable]
  public class IndicacaoViewListInfo : ReadOnlyListBase<IndicacaoViewListInfo, IndicacaoViewChildInfo>, Csla.Core.IReportTotalRowCount
  {
    private int _totalRowCount;
    #region Factory Methods

            /// <summary>
            /// Propriedade de Class. Obtém a lista de IndicacaoView.
            /// </summary>
            /// <returns>Um objeto IndicacaoViewListInfo.</returns>
            public static IndicacaoViewListInfo Get(ISearchBase searchObject)
            {
                return Get(searchObject.GetFilter(), string.Empty);
            }

            /// <summary>
            /// Propriedade de Class. Obtém a lista de IndicacaoView.
            /// </summary>
            /// <returns>Um objeto IndicacaoViewListInfo.</returns>
            public static IndicacaoViewListInfo Get(ISearchBase searchObject, string sortOrder)
            {
                return Get(searchObject.GetFilter(), sortOrder);
            }

            /// <summary>
            /// Propriedade de Class. Obtém a lista de IndicacaoView.
            /// </summary>
            /// <returns>Um objeto IndicacaoViewListInfo.</returns>
            public static IndicacaoViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
            {
                return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
            }

            /// <summary>
            /// Retorna a lista ordenada de IndicacaoView do IndicacaoViewListInfo.
            /// </summary>
            /// <returns>Um objeto SortedBindingList</returns>
            public SortedBindingList<IndicacaoViewChildInfo> GetSortedList()
            {
              return new SortedBindingList<IndicacaoViewChildInfo>(this);
            }

            /// <summary>
            /// Método de Class. Retorna o total de registros de IndicacaoView da classe
            /// </summary>
            /// <returns>Total de registros de IndicacaoView</returns>
            public static int GetCount(ISearchBase searchObject)
            {
                return GetCount(searchObject.GetFilter());
            }

            /// <summary>
            /// Método de Class. Retorna o primeiro Id de IndicacaoViewList da classe
            /// </summary>
            /// <returns>Id do registro de IndicacaoView</returns>
            public static Guid GetId(ISearchBase searchObject)
            {
                return GetId(searchObject.GetFilter());
            }
            
    #endregion

    #region Constructor
    private IndicacaoViewListInfo() { }
    #endregion

    #region Data Access

    [Serializable()]
    private class FilterCriteria
    {
      public string Filter = string.Empty;
      public int RowStart;
      public int RowEnd;
      public string SortOrder = string.Empty;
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
    /// Obtem os IndicacaoViewList aplicando a expressão de filtro (WHERE)  
    /// </summary>
    /// <param name="filter">Expressão de filtro (WHERE) para seleção dos registros</param>
    /// <returns>Registros de IndicacaoViewList que possuem as condições de filtro</returns>
    private static IndicacaoViewListInfo Get(string filter)
    {
        return Get(filter, string.Empty);
    }

    /// <summary>
    /// Método de Class. Retorna o total de registros de IndicacaoView da classe
    /// </summary>
    /// <returns>Total de registros de IndicacaoView</returns>
    private static int GetCount(string filter)
    {
        return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
    }

    [Serializable()]
    private class GetCountCommand : CommandBase
    {
        private string _filter = string.Empty;
        private int _count = 0;

        public int Count
        {
          get { return _count; }
        }

        public GetCountCommand(string filter)
        {
            _filter = filter;
        }

        /// <summary>
        /// Retorna o total de registros de IndicacaoView na tabela SIVPP_Indicacoes_View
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
                    throw new DatabaseConnectionException(cn, ex);
                }

                using (SqlCommand cm = cn.CreateCommand())
                {
                    string commandText = "SELECT count(*) FROM dbo.SIVPP_Indicacoes_View WITH (NOLOCK)";

                    if (_filter != string.Empty)
                    {
                        commandText += " WHERE " + _filter;

                    }

                    cm.CommandType = CommandType.Text;
                    cm.CommandText = commandText;

                    object result = cm.ExecuteScalar();

                    if (result != null)
                    {
                        _count = (int)result;
                    }
                }
            }
        }
    }

    // Obtém o primeiro Id de IndicacaoViewList com a expressão de filtro 
    /// <summary>
    /// Método de Class. Retorna o primeiro Id de IndicacaoView da classe
    /// </summary>
    /// <returns>Id do registro de IndicacaoView</returns>
    private static Guid GetId(string filter)
    {
        return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
    }

    [Serializable()]
    private class GetIdCommand : CommandBase
    {
        private string _filter;
        private Guid _id = Guid.Empty;

        public Guid Id
        {
            get { return _id; }
        }

        public GetIdCommand(string filter)
        {
            _filter = filter;
        }

        // Retorna o primeiro Id do IndicacaoView na tabela SIVPP_Indicacoes_View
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
                    string commandText = "SELECT Id FROM dbo.SIVPP_Indicacoes_View WITH (NOLOCK)";

                    if (_filter != string.Empty)
                    {
                        commandText += " WHERE " + _filter;
                    }

                    cm.CommandType = CommandType.Text;
                    cm.CommandText = commandText;

                    object result = cm.ExecuteScalar();

                    if (result != null)
                    {
                        _id = (Guid)result;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Obtém os IndicacaoViewList de acordo a espressão de filtro (WHERE)
    /// e ordena os registros de acordo com a espressão de ordenação (ORDER).
    /// </summary>
    /// <param name="filter">Expressão de filtro (WHERE) para seleção dos registros</param>
    /// <param name="sortOrder">Ordenação dos registros a serem retornados. Ex.: Campo1, Campo2 DESC</param>
    /// <returns>Registros de IndicacaoView ordenados que possuem as condições de filtro</returns>
    private static IndicacaoViewListInfo Get(string filter, string sortOrder)
    {
        return Get(filter, sortOrder, 0, 0);
    }

    // Obtém os IndicacaoView com a espressão de filtro, ordenação de acordo com a espressão
    // de ordenação e paginados conforme parametros rowStart e rowEnd.
    /// <summary>
    /// Obtém os IndicacaoView de acordo a espressão de filtro (WHERE)
    /// e ordena os registros de acordo com a espressão de ordenação (ORDER),
    /// e retorna uma paginação do resultado obtido.
    /// </summary>
    /// <param name="filter">Filtro (WHERE) para seleção dos registros</param>
    /// <param name="sortOrder">Ordenação dos Registros retornados</param>
    /// <param name="rowStart">Indice do início da paginação</param>
    /// <param name="rowEnd">Indice do fim da paginação</param>
    /// <returns>Registros de IndicacaoView paginados</returns>
    private static IndicacaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
        return DataPortal.Fetch<IndicacaoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
    }
    #endregion

    #region Data Access - DataTable

    /// <summary>
    /// Busca as Indicações pelos possíveis CPF/CNPJ ou Nome/Razão Social.
    /// 
    /// </summary>
    /// <param name="cpfCnpjNomeRazaoSocial">String com os possíveis códigos CPF/CNPJ ou Nome/Razão Social das Indicações</param>
    /// <param name="sortOrder">Nome do campo para ordenação (ex.: Nome_RazaoSocial)</param>
    /// <param name="rowStart">Número inicial dos registros parar paginação</param>
    /// <param name="rowEnd">Número final dos registros parar paginação</param>
    /// <param name="businessObject">Lista de Indicações encontradas</param>
    /// <returns>Tipo de Retorno: Mensagem</returns>
    public static Mensagem TryGetByCpfCnpjNomeRazaoSocial(Guid grupoEmpresasId, string filtro, string sortOrder, int rowStart, int rowEnd,
                                               out IndicacaoViewListInfo businessObject)
    {
      Mensagem msg = new Mensagem();
      businessObject = null;

      try
      {
          businessObject = GetByCpfCnpjNomeRazaoSocial(grupoEmpresasId, filtro, sortOrder, rowStart, rowEnd);
      }
      catch (Exception e)
      {
        ExceptionHandlerBlock.CatchGetBlock(e, ref msg);
      }

      return msg;
    }

    /// <summary>
    /// Obtém as Indicações de acordo com o Id informado
    /// </summary>
    /// <param name="id">Id da Indicação</param>
    /// <returns>Registros de Indicações</returns>
    public static IndicacaoViewListInfo GetById(Guid id)
    {
        string filtro = FilterParser.Format("Id = '{0}'", id.ToString());
        return IndicacaoViewListInfo.Get(filtro);
    }

        /// <summary>
        /// Obtém as indicações de acordo com a expressão informada.
        /// </summary>
        /// <param name="descricao">Expressão (WHERE) para seleção dos filtros</param>
        /// <returns>Registros de Indicações</returns>
        public static IndicacaoViewListInfo GetByDescricao(Guid grupoEmpresasId, string descricao)
        {
            string filtro = string.Format(
                "Principal_GruposGerenciaisId = '{0}' and (Nome_RazaoSocial like '%{1}%' or CPF_CNPJ like '%{1}%') and Situacao = 1", 
                    grupoEmpresasId,
                    (descricao ?? string.Empty).Replace("'", "''"));

            return IndicacaoViewListInfo.Get(filtro);
        }

        /// <summary>
        /// Obtém as Indicações de acordo com a expressão informada.
        /// </summary>
        /// <param name="cpfCnpjNomeRazaoSocial">Expressão (WHERE) para seleção dos filtros</param>
        /// <param name="sortOrder">Nome do campo para ordenação (ex.: Nome_RazaoSocial)</param>
        /// <param name="rowStart">Número inicial dos registros parar paginação</param>
        /// <param name="rowEnd">Número final dos registros parar paginação</param>
        /// <returns>Registros de IndicacaoView</returns>
        public static IndicacaoViewListInfo GetByCpfCnpjNomeRazaoSocial(Guid grupoEmpresasId, string cpfCnpjNomeRazaoSocial, string sortOrder, int rowStart, int rowEnd)
        {
            string filtro = string.Format(
                "Principal_GruposGerenciaisId = '{0}' and (Nome_RazaoSocial like '%{1}%' or CPF_CNPJ like '%{1}%') and Situacao = 1", 
                grupoEmpresasId,
                (cpfCnpjNomeRazaoSocial ?? string.Empty).Replace("'", "''"));

            return IndicacaoViewListInfo.Get(filtro, sortOrder, rowStart, rowEnd);
        }

    #endregion


    /// <summary>
    /// Obtém os registros da tabela, de acordo com o critério Filter, SortOrder e Rows especificados.
    /// </summary>
    /// <param name="cn">Conexão de Banco de Dados</param>
    /// <param name="criteria">Critério de seleção dos registros</param>
    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
      // Formata a expressão de filtro (WHERE)
      string filter = string.Empty;
      if (criteria.Filter != string.Empty)
      {
        filter = " WHERE " + criteria.Filter;
      }

      // Formata a expressão de ordenação (ORDER)
      string sortOrder = string.Empty;
      if (criteria.SortOrder != string.Empty)
      {
        sortOrder = " ORDER BY " + criteria.SortOrder;
      }

      // Formata a consulta Sql
      string commandText = string.Empty;
      if (criteria.RowEnd > 0)
      {
        if (criteria.RowStart == 1)
        {
          commandText = string.Format(
              "SELECT TOP {0} * FROM dbo.SIVPP_Indicacoes_View WITH (NOLOCK) {1}{2}",
              criteria.RowEnd,
              filter,
              sortOrder);
        }
        else
        {
          commandText = string.Format(
              "SELECT TOP {3} " +
              "* FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * " +
              "FROM dbo.SIVPP_Indicacoes_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
              sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)",
              filter,
              criteria.RowStart,
              criteria.RowEnd);
        }
      }
      else
      {
        commandText = string.Format("SELECT * FROM dbo.SIVPP_Indicacoes_View WITH (NOLOCK) {0}{1}",
                                filter,
                                sortOrder);
      }

      using (SqlCommand cmd = cn.CreateCommand())
      {
        cmd.CommandType = CommandType.Text;
        cmd.CommandText = commandText;
        using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
        {
          while (dr.Read())
          {
            Add(IndicacaoViewChildInfo.Get(dr));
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

    /// <summary>
    /// Obtém os registros da tabela, de acordo com o critério Filter e SortOrder especificados.
    /// </summary>
    /// <param name="criteria">FilterCriteria</param>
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
        catch(Exception ex)
        {
          throw new DatabaseConnectionException(cn, ex);
        }

        ExecuteFetch(cn, criteria);
      }
      IsReadOnly = true;
      this.RaiseListChangedEvents = true;
    }
    #region Pesquisa por Id no CHILD

    /// <summary>
    /// Procura um item na coleção pelo valor do campo Id
    /// </summary>
    /// <param name="id">Id do item a ser localizado</param>
    /// <returns>Objeto Child de acordo com o id</returns>
    public IndicacaoViewChildInfo FindBy(Guid id)
    {
        foreach (IndicacaoViewChildInfo item in this)
        {
            if (item.Id.Equals(id))
                return item;
        }

        throw new ArgumentException("Elemento não encontrado na lista");
    }
    #endregion
    #region Report Total/Phantom

    public int TotalRowCount
    {
      get { return _totalRowCount; }
    }

    #endregion
  }
}
