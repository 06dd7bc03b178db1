/*
 * Loads read-only pages of rows from the dbo.SIVPP_TipoDescontaminacao_View view into a list of
 * TipoDescontaminacaoViewChildInfo items. The Get overloads fill in defaults, pass the sort order
 * through FilterParser.Parse and send a FilterCriteria through the data portal. DataPortal_Fetch
 * opens a connection, and ExecuteFetch builds the SQL text from the filter, sort and row range,
 * adds one child per row and sets the total row count. For paged fetches it runs GetCountCommand
 * to get that total. GetIdCommand and GetCountCommand are standalone single-value queries against
 * the same view with the same WHERE convention. The TryGet methods wrap these calls so failures
 * come back as a Mensagem instead of an exception.
 */
using System;
using Csla;
using Csla.Data;
using TalberiaCsla;
using System.Data.SqlClient;
using TalberiaCsla.Data;
using Talberia;
using TalberiaCoreSF;
using SIVPP.Library.RelatoriosMensal;


namespace SIVPP.Library.TiposDescontaminacao
{
    [Serializable()]
    public class TipoDescontaminacaoViewListInfo : ReadOnlyListBase<TipoDescontaminacaoViewListInfo, TipoDescontaminacaoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region FilterCriteria
        /// <summary>
        /// Carries the fetch arguments through the data portal. Filter is condition text appended
        /// after WHERE, and SortOrder is text appended after ORDER BY. RowStart and RowEnd are
        /// 1-based inclusive row positions.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            #region Properties
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;
            #endregion

            #region Constructor
            public FilterCriteria(string filter, string sortOrder, int rowStart,
                                  int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart; ;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
            #endregion
        }
        #endregion

        #region Properties
        /// <summary>
        /// Backs TotalRowCount: the number of matching rows in the view, which for a paged fetch
        /// can exceed the number of items actually loaded.
        /// </summary>
        private int _totalRowCount;
        #endregion

        #region Constructor
        private TipoDescontaminacaoViewListInfo()
        { 
    
        }
        #endregion

        #region Get
        #region Get new item
        public static TipoDescontaminacaoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static TipoDescontaminacaoViewListInfo Get(string filter, string sortOrder)
        {
            // A RowStart and RowEnd of 0 mean no paging, so every matching row is loaded.
            return Get(filter, sortOrder, 0, 0);
        }

        public static TipoDescontaminacaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The Get path always asks for the total row count, so each paged fetch also runs a
            // count query.
            return DataPortal.Fetch<TipoDescontaminacaoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static TipoDescontaminacaoViewListInfo GetById(Guid id)
        {
            // The condition is built through FilterParser.Format; an unknown id gives an empty
            // list rather than an exception.
            return TipoDescontaminacaoViewListInfo.Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static Guid GetId(string filter)
        {
            // Returns the Id of the first row ExecuteScalar sees for the filter, or Guid.Empty
            // when nothing matches.
            return DataPortal.Execute(new GetIdCommand(filter)).Id;
        }
        #endregion

        #region GetCount
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            public int Count
            {
                get { return _count; }
            }

            private string _filter = string.Empty;
            private int _count;

            public GetCountCommand(string filter)
            {
                this._filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                // Opens its own connection, so the count can run while ExecuteFetch's connection
                // is still open.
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
                        string queryCount = "SELECT count(*) FROM dbo.SIVPP_TipoDescontaminacao_View WITH (NOLOCK)";
                
                        // An empty filter counts the whole view; any other text is appended after
                        // WHERE exactly as given.
                        if (_filter != string.Empty)
                            queryCount += " WHERE " + _filter;
                
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = queryCount;
                
                        object result = cm.ExecuteScalar();
                        
                        // count(*) returns one row even when nothing matches, giving 0 rather than
                        // null.
                        if (result != null)
                            _count = (int)result;
                    }
                }
            }
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute(new GetCountCommand(filter)).Count;
        }
        #endregion

        #region GetIdCommand
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            public Guid Id
            {
                get { return _id; }
            }

            private string _filter;
            private Guid _id = Guid.Empty;

            public GetIdCommand(string filter)
            {
                this._filter = filter;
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
                        string queryId = "SELECT Id FROM dbo.SIVPP_TipoDescontaminacao_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            queryId += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = queryId;

                        object result = cm.ExecuteScalar();

                        // ExecuteScalar returns null when no row matches, which leaves _id at
                        // Guid.Empty.
                        if (result != null)
                            _id = (Guid)result;
                    }
                }
            }
        }
        #endregion

        #region GetSortedList
        public SortedBindingList<TipoDescontaminacaoViewChildInfo> GetSortedList()
        {
            // Returns a sorted view over this list; the list itself keeps its fetched order.
            return new SortedBindingList<TipoDescontaminacaoViewChildInfo>(this);
        }
        #endregion

        #region DataPortal implementation

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Read-only mode is lifted and change events are silenced only while rows are added,
            // and both are restored after the load. Without lifting IsReadOnly, the Add calls in
            // ExecuteFetch would be rejected.
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;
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
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
        #endregion

        #region Data access
        /// <summary>
        /// Carrega uma coleção de objetos <see cref="TipoDescontaminacaoViewChildInfo"/>.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        { 
            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
                filter = " WHERE " + criteria.Filter;

            string sort = string.Empty;
            if (criteria.SortOrder != string.Empty)
                sort = " ORDER BY " + criteria.SortOrder;

            string queryType = string.Empty;

            // A RowStart of 1 needs no numbering. For example, RowStart 1 and RowEnd 20 give
            // SELECT TOP 20 over the filtered, sorted view, which is the first 20 rows.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    queryType = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_TipoDescontaminacao_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sort);
                }
                else
                {
                    // Other starts number the filtered rows with ROW_NUMBER over the sort, or over
                    // (SELECT NULL) when there is no sort, and keep rows from RowStart to RowEnd.
                    // For example, RowStart 21 and RowEnd 40 return rows 21 to 40, and RowStart 0
                    // behaves like 1. The extra Row column is returned alongside the view's
                    // columns.
                    queryType = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_TipoDescontaminacao_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sort != string.Empty ? sort : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // A RowEnd of 0 or less loads every matching row, whatever RowStart is.
                queryType = string.Format("SELECT * FROM dbo.SIVPP_TipoDescontaminacao_View WITH (NOLOCK) {0}{1}", filter, sort);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = queryType;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row becomes one child through TipoDescontaminacaoViewChildInfo.Get,
                        // in the order the query returned the rows.
                        this.Add(TipoDescontaminacaoViewChildInfo.Get(dr));
                    }
                }
            }
            // A paged fetch counts the whole filtered set with a separate query. An unpaged fetch
            // already holds every match, so the loaded count is the total. A paged fetch with
            // RetrieveTotalRowCount false leaves _totalRowCount at 0.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount )
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                _totalRowCount = this.Count;
            }
        }
        #endregion
        #endregion

        #region Searching
        /// <summary>
        /// Scans linearly by Id and throws ArgumentException, rather than returning null, when no
        /// item matches.
        /// </summary>
        public TipoDescontaminacaoViewChildInfo FindBy(Guid id)
        {
            foreach (TipoDescontaminacaoViewChildInfo object_TipoDescontaminacaoViewInfo in this)
            {
                if (object_TipoDescontaminacaoViewInfo.Id.Equals(id))
                    return object_TipoDescontaminacaoViewInfo;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion

        #region Try
        /// <summary>
        /// Exposes the count worked out in ExecuteFetch through IReportTotalRowCount.
        /// </summary>
        public int TotalRowCount { get { return _totalRowCount; } }
        /// <summary>
        /// Exceptions from the fetch are handed to ExceptionHandlerBlock.CatchGetBlock with the
        /// Mensagem instead of propagating from here, and businessObject stays null on failure. The
        /// other TryGet overloads follow the same pattern.
        /// </summary>
        public static Mensagem TryGet(string filter, out TipoDescontaminacaoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = TipoDescontaminacaoViewListInfo.Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryGet(string filter, string sortOrder, out TipoDescontaminacaoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = TipoDescontaminacaoViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out TipoDescontaminacaoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = TipoDescontaminacaoViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryGetById(Guid id, out TipoDescontaminacaoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
               businessObject = TipoDescontaminacaoViewListInfo.GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        
        /// <summary>
        /// On failure count stays 0, the same value a filter with no matches gives, so only the
        /// returned Mensagem tells the two cases apart.
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem mensagem = new Mensagem();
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
    }
}
