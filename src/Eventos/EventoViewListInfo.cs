/*
 * Loads read-only lists of event rows from the dbo.SIVPP_Eventos_View view, taking the WHERE
 * condition as ready-made SQL text. The Get overloads funnel into one that sends a FilterCriteria
 * through the CSLA DataPortal. Its DataPortal_Fetch opens a connection, and ExecuteFetch builds
 * the SELECT, adds one EventoViewChildInfo per row and sets TotalRowCount. GetId and GetCount run
 * small command objects through the same portal to read one Id or a row count under the same
 * filter. The TryGet methods wrap these calls and pass any exception to
 * ExceptionHandlerBlock.CatchGetBlock together with the Mensagem they return.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;
using SIVPP.Mensagens;

namespace SIVPP.Library.Eventos
{
    /// <summary>
    /// Lista de Eventos.
    /// </summary>
    [Serializable]
    public class EventoViewListInfo : ReadOnlyListBase<EventoViewListInfo, EventoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Construtores/Singletons

        /// <summary>
        /// Construtor de EventoViewListInfo.
        /// </summary>
        private EventoViewListInfo()
        {
        }

        /// <summary>
        /// Retorna uma lista de Eventos.
        /// </summary>
        public static EventoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Retorna uma lista de Eventos.
        /// </summary>
        public static EventoViewListInfo Get(string filter, string sortOrder)
        {
            // RowEnd 0 means no paging. ExecuteFetch then selects every matching row and takes the
            // loaded count as the total.
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Retorna uma lista de Eventos.
        /// </summary>
        public static EventoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Only the sort order goes through FilterParser.Parse; the filter text is passed on as
            // given. The final true asks ExecuteFetch for a separate count query whenever a page
            // is requested.
            return DataPortal.Fetch<EventoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static EventoViewListInfo GetById(Guid id)
        {
            // The result is still a list, empty when no row matches. A caller can take the row out
            // of it with FindBy.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static Guid GetId(string filter)
        {
            // Returns Guid.Empty when no row matches. When several rows match, the query has no
            // ORDER BY, so it yields the Id of whichever row the database returns first.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Wraps this list in a CSLA SortedBindingList view, so it can be sorted for display
        /// without reordering the read-only list itself.
        /// </summary>
        public SortedBindingList<EventoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<EventoViewChildInfo>(this);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Efetua busca de informações que preencherão a lista.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are suspended and the read-only flag is lifted only while rows are
            // added. Both are restored after ExecuteFetch returns.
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
                    // A failed Open is rethrown as DatabaseConnectionException carrying the
                    // connection. Errors from the query itself are not wrapped here.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Preenche a lista.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // criteria.Filter must be SQL condition text without the WHERE keyword. An empty
            // filter selects all rows.
            var filter = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            var sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            var sql = string.Empty;

            // A positive RowEnd requests paging, with RowStart and RowEnd as inclusive row
            // numbers. Starting at row 1, a plain TOP RowEnd is enough. For RowStart 21 and RowEnd
            // 40, ROW_NUMBER numbers the filtered rows in sort order and keeps rows 21 to 40,
            // which is 20 rows.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    // Argument 0, the bare filter, is not referenced by this format string. Only
                    // the WHERE and ORDER BY fragments and RowEnd are inserted.
                    sql = string.Format("SELECT TOP {3} * FROM dbo.SIVPP_Eventos_View WITH (NOLOCK) {1}{2}", criteria.Filter, filter, sortOrder, criteria.RowEnd);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY inside OVER. Without a sort order, ORDER BY
                    // (SELECT NULL) is used and the numbering follows the order in which the
                    // server returns rows.
                    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Eventos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // Without paging, every matching row is read, in sort order when one is given.
                sql = string.Format("SELECT * FROM dbo.SIVPP_Eventos_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }

            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;
                // SafeDataReader returns default values for null columns, so EventoViewChildInfo
                // can read every field without null checks.
                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row becomes its own read-only child. Adding is allowed only because
                        // DataPortal_Fetch lifted IsReadOnly.
                        Add(EventoViewChildInfo.Get(dr));
                    }
                }
            }

            // With paging, the total comes from a count over the same filter, so it covers all
            // matching rows and not only the page. Without paging, it is the number of rows
            // loaded. Get always sets RetrieveTotalRowCount to true.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    // GetCount goes through the data portal again and opens a second connection
                    // while this one is still open.
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                _totalRowCount = Count;
            }
        }

        #region Command -> GetIdCommand

        /// <summary>
        /// Comando de busca do Id de Eventos.
        /// </summary>
        [Serializable]
        private class GetIdCommand : Csla.CommandBase
        {
            /// <summary>
            /// Filtro da lista de Eventos.
            /// </summary>
            private string _filter;

            /// <summary>
            /// Id da Eventos encontrada.
            /// </summary>
            public Guid Id
            {
                get { return _id; }
            }

            private Guid _id = Guid.Empty;

            /// <summary>
            /// Construtor de GetIdCommnad de Evento.
            /// </summary>
            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Executa o comando de busca de Id de EventoViewListInfo.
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
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (var cmd = cn.CreateCommand())
                    {
                        var sql = "SELECT Id FROM dbo.SIVPP_Eventos_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        // ExecuteScalar returns the first column of the first row, or null when
                        // there is no row. In that case Id stays Guid.Empty.
                        var obj = cmd.ExecuteScalar();
                        if (obj != null)
                        {
                            _id = (Guid) obj;
                        }
                    }
                }
            }
        }

        #endregion

        #region Command -> GetCountCommand

        /// <summary>
        /// Comando de busca de contador de Eventos.
        /// </summary>
        [Serializable]
        private class GetCountCommand : Csla.CommandBase
        {
            private string _filter = string.Empty;

            /// <summary>
            /// Quantidade de Eventos encontradas.
            /// </summary>
            public int Count
            {
                get { return _count; }
            }

            private int _count;

            /// <summary>
            /// Construtor de GetCountCommand de EventoViewListInfo.
            /// </summary>
            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Executa o comando de contador de EventoViewListInfo.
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
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (var cmd = cn.CreateCommand())
                    {
                        var sql = "SELECT count(*) FROM dbo.SIVPP_Eventos_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        // count(*) returns a single row holding an int, which is 0 when the filter
                        // matches nothing.
                        var obj = cmd.ExecuteScalar();
                        if (obj != null)
                        {
                            _count = (int) obj;
                        }
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Parâmetros de busca

        /// <summary>
        /// Parâmetros que serão usados como filtro.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            /// <summary>
            /// Carried through the data portal, hence the Serializable attribute. RowStart and
            /// RowEnd are 1-based inclusive row numbers, and RowEnd 0 means no paging.
            /// </summary>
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

        #region Métodos customizados

        /// <summary>
        /// Set only by ExecuteFetch.
        /// </summary>
        int _totalRowCount;

        /// <summary>
        /// Implements CSLA's IReportTotalRowCount, so a paged list reports the full match count
        /// instead of its own Count.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        public EventoViewChildInfo FindBy(Guid id)
        {
            foreach (var item in this)
            {
                if (item.Id.Equals(id))
                    return item;
            }
            // A linear search over the loaded rows. An Id that is not in this list raises
            // ArgumentException instead of returning null.
            throw new ArgumentException("Elemento não encontrado na lista");
        }
        
        #endregion

        #region Métodos Transacionais

        /// <summary>
        /// Retorna a lista de pesquisa Eventos transacional.
        /// </summary>
        public static Mensagem TryGet(string filter, out EventoViewListInfo businessObject)
        {
            var msg = new Mensagem();
            businessObject = null;
            // On failure businessObject stays null, and the exception is handed to CatchGetBlock
            // with the Mensagem by ref. Callers should check the returned message before using the
            // list.
            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Retorna a lista de pesquisa Eventos transacional.
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, out EventoViewListInfo businessObject)
        {
            var msg = new Mensagem();
            businessObject = null;
            try
            {
                // Same pattern as the overload above, with a sort order added.
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Retorna a lista de pesquisa Eventos transacional.
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out EventoViewListInfo businessObject)
        {
            var msg = new Mensagem();
            businessObject = null;
            try
            {
                // Same pattern, for a paged fetch.
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Retorna a lista de pesquisa Eventos transacional.
        /// </summary>
        public static Mensagem TryGetById(Guid id, out EventoViewListInfo businessObject)
        {
            var msg = new Mensagem();
            businessObject = null;
            try
            {
                // Same pattern, for a fetch by Id.
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Retorna a lista de pesquisa Eventos transacional.
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            var msg = new Mensagem();
            count = 0;
            try
            {
                // On failure count stays 0, which looks the same as a filter matching nothing
                // unless the returned message is checked.
                count = GetCount(filter);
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
