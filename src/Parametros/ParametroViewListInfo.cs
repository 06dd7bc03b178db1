/*
 * Loads rows of SIVPP_Parametros_View into a read-only list of ParametroViewChildInfo, optionally
 * filtered, sorted and paged. It also answers count and single-Id queries with the same filter
 * text. Public entry points take an ISearchBase, call its GetFilter, and funnel into the private
 * Get with filter, sort order and row range. That Get passes a FilterCriteria to DataPortal.Fetch.
 * DataPortal_Fetch opens the connection, and ExecuteFetch builds the SELECT, adds one row object
 * per record and records TotalRowCount. The Try methods wrap these calls and report exceptions
 * through a Mensagem instead of throwing.
 */
namespace SIVPP.Library.Parametros
{
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Core;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;

    /// <summary>
    /// Classe <see cref="ParametroViewListInfo"/>.
    /// Esta classe é a Coleção de objetos ParametroViewChildInfo.
    /// </summary>
    [Serializable()]
    public class ParametroViewListInfo : ReadOnlyListBase<ParametroViewListInfo, ParametroViewChildInfo>, IReportTotalRowCount
    {
        #region Fields
        /// <summary>
        /// Assigned only in ExecuteFetch: the full count matching the filter for a paged load,
        /// otherwise the number of rows loaded.
        /// </summary>
        private int _totalRowCount = 0;
        #endregion

        #region Criteria

        /// <summary>
        /// Serializable so DataPortal can carry the criteria to wherever DataPortal_Fetch runs; it
        /// bundles everything the fetch needs in one argument.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart = 0;
            /// <summary>
            /// A RowEnd of zero or less means no paging; RowStart is read only when RowEnd is
            /// positive.
            /// </summary>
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

        #region Business Methods
        public static ParametroViewListInfo Get(ISearchBase searchObject)
        {
            // Calls GetFilter on every request, so the search object's current values are used and
            // its Filter property is refreshed.
            return Get(searchObject.GetFilter(), string.Empty);
        }

        public static ParametroViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        public static ParametroViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        // Retorna uma lista classificável.
        public SortedBindingList<ParametroViewChildInfo> GetSortedList()
        {
            // Wraps this list in a CSLA sorted view, so sorting happens in memory over the rows
            // already loaded, without a new query.
            return new SortedBindingList<ParametroViewChildInfo>(this);
        }

        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        public static Guid GetId(ISearchBase searchObject)
        {
            // Returns a single Id for whatever filter the search object produces; GetIdCommand
            // decides what happens with zero or several matches.
            return GetId(searchObject.GetFilter());
        }
        #endregion

        #region Constructor

        private ParametroViewListInfo()
        { /* Prevent direct creation */}
        #endregion

        #region Data Access

        private static ParametroViewListInfo Get(string filter)
        { return Get(filter, string.Empty); }

        private static int GetCount(string filter)
        {
            // Runs the count as a DataPortal command; the result comes back in the command's Count
            // property.
            return DataPortal.Execute(new GetCountCommand(filter)).Count;
        }

        private static Guid GetId(string filter)
        {
            return DataPortal.Execute(new GetIdCommand(filter)).Id;
        }

        private static ParametroViewListInfo Get(string filter, string sortOrder)
        {
            // Zero for both row bounds selects the unpaged branch in ExecuteFetch.
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Every fetch asks for the total row count; the sort text passes through
        /// FilterParser.Parse while the filter string is used as given.
        /// </summary>
        private static ParametroViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // adequa os filtros para o padrão temporário do SQL, tais como '<>' para '!=', is null para '=* null', etc.
            return DataPortal.Fetch<ParametroViewListInfo>
                (new ParametroViewListInfo.FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Events are muted and IsReadOnly cleared because a read-only CSLA list rejects Add;
            // both are restored after the load so consumers see one finished list.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    // A failure to open is rethrown as DatabaseConnectionException before any
                    // query runs, so no rows are added.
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
            #region Where
            string sqlWhere = string.Empty;
            // The filter is raw SQL condition text and is placed after WHERE unchanged; an empty
            // filter selects every row.
            if (criteria.Filter != string.Empty)
            { sqlWhere = " WHERE " + criteria.Filter; }
            #endregion

            // ORDER BY
            string sqlOrderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
            { sqlOrderBy = " ORDER BY " + criteria.SortOrder; }

            // For RowStart 11 and RowEnd 20 the window query numbers the filtered rows by the sort
            // order and keeps Row 11 through 20, ten rows, with TOP RowEnd only an upper bound.
            // ROW_NUMBER needs an ORDER BY inside OVER, hence ORDER BY (SELECT NULL) when no sort
            // is given, which leaves row order to the server. A RowStart of 0 also takes that path
            // and returns rows 1 to RowEnd.
            string commandText = string.Empty;
            // Three query shapes: all rows when RowEnd is not positive, a plain TOP when paging
            // starts at row 1, and a ROW_NUMBER window for any other start.
            if (criteria.RowEnd > 0) // retorno específica de linhas 
            {
                // For RowStart 1 and RowEnd 20 this is SELECT TOP 20 with the WHERE and ORDER BY
                // appended, avoiding the numbering subquery.
                if (criteria.RowStart == 1) // Carga Inicial de Linhas (Simplificado)
                { commandText = string.Format(@"SELECT TOP {0} * FROM dbo.SIVPP_Parametros_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, sqlWhere, sqlOrderBy); }
                else // Compõe a clásula with para carga a partir das proximas linhas
                { commandText = string.Format(@"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Parametros_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sqlOrderBy != string.Empty ? sqlOrderBy : " ORDER BY (SELECT NULL)", sqlWhere, criteria.RowStart, criteria.RowEnd); }
            }
            else // retorno de todas as linhas
            { commandText = string.Format(@"SELECT * FROM dbo.SIVPP_Parametros_View WITH (NOLOCK) {0}{1}", sqlWhere, sqlOrderBy); }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = commandText;

                // SafeDataReader wraps the raw reader so the typed getters in
                // ParametroViewChildInfo see database nulls as default values; the using blocks
                // close reader and command before the count query below.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Each Read moves to the next record and ParametroViewChildInfo.Get copies it,
                    // so rows keep the order the query returned.
                    while (dr.Read())
                    {
                        // Gets the client objects from the datareader.
                        Add(ParametroViewChildInfo.Get(dr));
                    }
                }
            }

            // A paged load cannot know the total from the rows it holds, so it runs a separate
            // count with the same filter; sort and range play no part in that count.
            if (criteria.RowEnd > 0) // Retorno específica de linhas, com total de linhas.
            {
                if (criteria.RetrieveTotalRowCount)
                { _totalRowCount = GetCount(criteria.Filter); }
            }
            else  // Quando não é especificado retorno de linhas especificas, o total é o número de linhas
            { _totalRowCount = this.Count; }
        }
        #endregion

        /// <summary>
        /// Linear search over the loaded rows only; it throws ArgumentException when nothing
        /// matches instead of returning null, so callers expecting a miss must catch it.
        /// </summary>
        public ParametroViewChildInfo FindBy(Guid id)
        {
            foreach (ParametroViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        /// <summary>
        /// Builds an Id equality condition with FilterParser.Format and loads every matching row,
        /// unsorted and unpaged; when nothing matches the list is empty.
        /// </summary>
        public static ParametroViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Same as GetById but on the company column, so the list can hold several rows for one
        /// company.
        /// </summary>
        public static ParametroViewListInfo GetByEmpresaId(Guid empresaId)
        {
            return Get(FilterParser.Format("Principal_EmpresasId = '{0}'", empresaId.ToString()));
        }

        #region Try Methods

        /// <summary>
        /// Cria uma nova instância de ParametroViewListInfo.
        /// </summary>
        /// <param name="searchObject">objeto de pesquisa</param>
        /// <param name="obj">ParametroViewListInfo</param>
        /// <returns>retorna falso caso haja algum erro.</returns>
        public static bool TryGet(ISearchBase searchObject, out ParametroViewListInfo obj, out Mensagem mensagem)
        {
            // Outputs are cleared first so that on failure obj is null and mensagem holds only
            // what ExceptionHandlerBlock.CatchGetBlock sets.
            obj = null; mensagem = null;

            try
            {
                obj = Get(searchObject);
                return true;
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
                return false;
            }
        }

        /// <summary>
        /// Cria uma nova instância de ParametroViewListInfo.
        /// </summary>
        /// <param name="searchObject">objeto de pesquisa</param>
        /// <param name="obj">ParametroViewListInfo</param>
        /// <returns>retorna falso caso haja algum erro.</returns>
        public static bool TryGet(ISearchBase searchObject, string sortOrder, out ParametroViewListInfo obj, out Mensagem mensagem)
        {
            obj = null; mensagem = null;

            try
            {
                obj = Get(searchObject, sortOrder);
                return true;
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
                return false;
            }
        }

        /// <summary>
        /// Cria uma nova instância de ParametroViewListInfo.
        /// </summary>
        /// <param name="searchObject">objeto de pesquisa</param>
        /// <param name="obj">ParametroViewListInfo</param>
        /// <returns>retorna falso caso haja algum erro.</returns>
        public static bool TryGet(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd, out ParametroViewListInfo obj, out Mensagem mensagem)
        {
            obj = null; mensagem = null;

            try
            {
                obj = Get(searchObject, sortOrder, rowStart, rowEnd);
                return true;
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
                return false;
            }
        }

        /// <summary>
        /// Obtém o número de registros de ParametroViewListInfo.
        /// </summary>
        /// <param name="searchObject">objeto de pesquisa</param>
        /// <param name="count">número de registros</param>
        /// <returns>retorna falso caso haja algum erro.</returns>
        public static bool TryGetCount(ISearchBase searchObject, out int count, out Mensagem mensagem)
        {
            // count stays 0 when an exception is caught, so the return value, not the count, tells
            // failure from zero matches.
            count = 0;
            mensagem = null;

            try
            {
                count = GetCount(searchObject);
                return true;
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
                return false;
            }
        }
        /// <summary>
        /// Cria uma nova instância de ParametroViewListInfo.
        /// </summary>
        /// <param name="id">id do objeto que será pesquisado</param>
        /// <param name="obj">ParametroViewListInfo</param>
        /// <returns>retorna falso caso haja algum erro.</returns>
        public static bool TryGetById(Guid id, out ParametroViewListInfo obj, out Mensagem mensagem)
        {
            obj = null; mensagem = null;

            try
            {
                obj = GetById(id);
                return true;
            }
            catch (System.Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
                return false;
            }
        }

        /// <summary>
        /// Cria uma nova instância de ParametroViewListInfo.
        /// </summary>
        /// <param name="empresaId">id da empresa que será pesquisada</param>
        /// <param name="obj">ParametroViewListInfo</param>
        /// <returns>retorna a mensagem com o resultado da operação.</returns>
        public static Mensagem TryGetByEmpresaId(Guid empresaId, out ParametroViewListInfo obj)
        {
            // Unlike the other Try methods this returns the Mensagem itself, created up front so
            // it is never null; the caller reads the outcome from it, and obj stays null on
            // failure.
            Mensagem m = new Mensagem();
            obj = null;

            try
            {
                // Builds the same condition as GetByEmpresaId and goes straight to the private
                // Get.
                string filter = FilterParser.Format("Principal_EmpresasId = '{0}'", empresaId.ToString());
                obj = Get(filter);
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref m);
            }
            return m;
        }
        #endregion

        #region GetCount
        /// <summary>
        /// Serializable because a CommandBase travels through the DataPortal and comes back with
        /// its fields filled, which is how _count reaches the caller.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            // parâmetros para seleção.
            private string _filter = string.Empty;
            private int _count = 0;

            public int Count { get { return _count; } }

            // construtor para uso do filtro.
            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            // Execução do comando passando o filtro pelo construtor.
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
                        // With an empty filter no WHERE is added, so the count covers every row of
                        // the view.
                        string commandText = @"SELECT count(*) FROM dbo.SIVPP_Parametros_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            commandText += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;

                        object getCount = cm.ExecuteScalar();

                        // ExecuteScalar returns null only when there is no result row; in that
                        // case _count keeps 0.
                        if (getCount != null)
                            _count = System.Convert.ToInt32(getCount);
                    }
                }
            }
        }
        #endregion

        #region GetId
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            // parâmetros para seleção.
            private string _filter;
            /// <summary>
            /// Stays Guid.Empty when the query returns no row.
            /// </summary>
            private Guid _id = Guid.Empty;

            public Guid Id { get { return _id; } }

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            // Execução do comando passando o filtro pelo construtor.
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
                        string commandText = @"SELECT Id FROM dbo.SIVPP_Parametros_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            commandText += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;

                        // ExecuteScalar yields the first column of the first row, so with several
                        // matches a single Id is returned, and with no ORDER BY the server decides
                        // which one.
                        object getId = cm.ExecuteScalar();

                        if (getId != null)
                            _id = (Guid)getId;
                    }
                }
            }
        }
        #endregion
    }
}
