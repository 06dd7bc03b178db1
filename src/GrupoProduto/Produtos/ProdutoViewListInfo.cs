/*
 * Loads read-only lists of products from the SIVPP_ProdutosPerigosos_View view, using a filter
 * string plus an optional sort and row range. The public Get overloads take a search object's
 * GetFilter output, and every path ends in the private four-argument Get, which sends a
 * FilterCriteria through DataPortal to DataPortal_Fetch. ExecuteFetch builds plain SELECT text,
 * adds one ProdutoViewChildInfo per row and sets TotalRowCount. Two nested commands run a count
 * query and a single-Id query with the same filter. Filter and sort are SQL fragments joined into
 * the command text, so they must use the view's column names.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Core;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.GrupoProduto.Produtos
{
    /// <summary>
    /// Lista de objetos ProdutoViewChildInfo.
    /// </summary>
    [Serializable]
    public class ProdutoViewListInfo : ReadOnlyListBase<ProdutoViewListInfo, ProdutoViewChildInfo>, IReportTotalRowCount
    {
        #region Implement IReportingTotalRowCount

        /// <summary>
        /// The number of rows the filter matches in total. It equals Count for an unpaged load and
        /// comes from a separate count query for a paged one.
        /// </summary>
        private int _totalRowCount;

        #endregion

        #region Factory Methods

        /// <summary>
        /// Cria uma instancia de ProdutoViewListInfo.
        /// </summary>
        /// <param name="searchObject">ProdutoPesquisa</param>
        /// <returns>Objeto ProdutoViewListInfo.</returns>
        public static ProdutoViewListInfo Get(ISearchBase searchObject)
        {
            // Passes an empty sort, and the range ends up as 0..0, which ExecuteFetch treats as
            // unpaged.
            return Get(searchObject.GetFilter(), string.Empty);
        }

        /// <summary>
        /// Cria uma instancia de ProdutoViewListInfo.
        /// </summary>
        /// <param name="searchObject">ProdutoPesquisa</param>
        /// <param name="sortOrder">Ordenar a pesquisa</param>
        /// <returns>Objeto ProdutoViewListInfo.</returns>
        public static ProdutoViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// Cria uma instancia de ProdutoViewListInfo.
        /// </summary>
        /// <param name="searchObject">ProdutoPesquisa</param>
        /// <param name="sortOrder">Ordenar a pesquisa</param>
        /// <param name="rowStart">Linha inicial</param>
        /// <param name="rowEnd">Linha final</param>
        /// <returns>Objeto ProdutoViewListInfo.</returns>
        public static ProdutoViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            // rowStart and rowEnd are 1-based, inclusive row numbers; a rowEnd of 0 turns paging
            // off.
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Retorna uma lista ordenável
        /// </summary>
        /// <returns>Retorna Lista Ordenavel</returns>
        public SortedBindingList<ProdutoViewChildInfo> GetSortedList()
        {
            // Wraps this list so a UI can sort the view without changing the list's own order.
            return new SortedBindingList<ProdutoViewChildInfo>(this);
        }

        /// <summary>
        /// Retorna a quantidade de elementos na pesquisa.
        /// </summary>
        /// <param name="searchObject">ProdutoPesquisa</param>
        /// <returns>Cont(*) com o resultado da pesquisa</returns>
        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Retorna o Id da ultima inserção.
        /// </summary>
        /// <param name="searchObject">ProdutoPesquisa</param>
        /// <returns>Id da ultima inserção</returns>
        public static Guid GetId(ISearchBase searchObject)
        {
            // Returns the Id in the first row the view yields for the filter, or Guid.Empty when
            // nothing matches; no ORDER BY is applied, so with several matches the chosen row
            // depends on the server.
            return GetId(searchObject.GetFilter());
        }
        
        private ProdutoViewListInfo()
        {
            /* require use of factory method */
        }

        private static ProdutoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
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

        private static ProdutoViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        private static ProdutoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort text passes through FilterParser.Parse, while the filter is used as
            // received; RetrieveTotalRowCount is always true from this path.
            return DataPortal.Fetch<ProdutoViewListInfo>(new FilterCriteria(
                                                          filter, 
                                                          FilterParser.Parse(sortOrder), 
                                                          rowStart, 
                                                          rowEnd,
                                                          true));
        }

        #endregion

        #region Criteria

        [Serializable]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public FilterCriteria(string filter, 
                                  string sortOrder, 
                                  int rowStart, 
                                  int rowEnd, 
                                  bool retrieveTotalRowCount)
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

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Events are suppressed and the read-only lock is lifted only during the load, so Add
            // works here and callers get a locked list afterwards.
            RaiseListChangedEvents = false;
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
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string whereCondition = string.Empty;
            if (criteria.Filter != string.Empty)
                whereCondition = " WHERE " + criteria.Filter;

            string orderByString = string.Empty;
            if (criteria.SortOrder != string.Empty)
                orderByString = " ORDER BY " + criteria.SortOrder;

            string cmdText = string.Empty;
            // There are three query shapes. A RowEnd of 0 loads every match; a RowStart of 1 uses
            // TOP RowEnd; any other start numbers the rows with ROW_NUMBER in the requested order
            // and keeps those from RowStart to RowEnd inclusive.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    cmdText = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_ProdutosPerigosos_View WITH (NOLOCK) {1}{2}",
                                            criteria.RowEnd,
                                            whereCondition,
                                            orderByString);
                }
                else
                {
                    // Example: rowStart 11 and rowEnd 20 return the rows numbered 11 to 20.
                    // Without a sort, ORDER BY (SELECT NULL) supplies the ORDER BY that ROW_NUMBER
                    // requires and leaves the row order to the server. The Row column comes back
                    // alongside the view's columns.
                    cmdText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_ProdutosPerigosos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                                            orderByString != string.Empty ? orderByString : " ORDER BY (SELECT NULL)",
                                            whereCondition,
                                            criteria.RowStart,
                                            criteria.RowEnd);
                }
            }
            else
            {
                cmdText = string.Format("SELECT * FROM dbo.SIVPP_ProdutosPerigosos_View WITH (NOLOCK) {0}{1}",
                                        whereCondition,
                                        orderByString);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = cmdText;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(ProdutoViewChildInfo.Get(dr));
                    }
                }
            }

            // A paged load holds only one page, so the total comes from a separate count query on
            // its own connection, while an unpaged load already holds every match.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                _totalRowCount = Count;
            }
        }

        /// <summary>
        /// Retorna o Elemento da Lista pelo Id
        /// </summary>
        /// <param name="id">chave primária</param>
        /// <returns>Elemento requerido</returns>
        public ProdutoViewChildInfo FindBy(Guid id)
        {
            // A linear search over the loaded items only. An id missing from this list raises
            // ArgumentException instead of returning null, even if the record exists in the
            // database.
            foreach (ProdutoViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }
       
        #region Implement IReportingTotalRowCount

        /// <summary>
        /// Retorna o total de um resultado não paginado.
        /// </summary>
        /// <value>Total de registros de uma consulta não paginada.</value>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region GetProdutoById

        public static ProdutoViewListInfo GetById(Guid id)
        {
            // Unpaged and unsorted, so TotalRowCount equals Count for the returned list.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        #endregion

        #region GetByGrupoId

        public static ProdutoViewListInfo GetByGrupoId(Guid grupoId)
        {
            // Filters on the SIVPP_GruposProdutosPerigososId column, whereas
            // ProdutoPesquisa.GrupoId produces a condition on a column named GrupoId.
            return Get(FilterParser.Format("SIVPP_GruposProdutosPerigososId = '{0}'", grupoId.ToString()));
        }

        #endregion

        #region Count

        /// <summary>
        /// Runs through DataPortal.Execute on its own connection; Count stays 0 if the scalar comes
        /// back null.
        /// </summary>
        [Serializable]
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

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string comando = "SELECT count(*) FROM dbo.SIVPP_ProdutosPerigosos_View WITH (NOLOCK)";
                        if (_filter != string.Empty) comando = comando + " WHERE " + _filter;
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = comando;

                        object retorno = cm.ExecuteScalar();
                        // count(*) returns an int, which is what this cast relies on.
                        if (retorno != null)
                            _count = (int)retorno;
                    }
                }
            }
        }

        #endregion

        #region GetId

        [Serializable]
        private class GetIdCommand : CommandBase
        {
            private string _filter;            
            private Guid _id = Guid.Empty;
            public Guid Id { get { return _id; } }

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
                        string comando = "SELECT Id FROM dbo.SIVPP_ProdutosPerigosos_View WITH (NOLOCK)";
                        if (_filter != string.Empty) comando = comando + " WHERE " + _filter;
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = comando;

                        // ExecuteScalar yields the first column of the first row, or null when no
                        // row matches, in which case Id stays Guid.Empty.
                        object retorno = cm.ExecuteScalar();
                        if (retorno != null)
                            _id = (Guid)retorno;
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
