/*
 * Read-only list of DescontaminadorViewChildInfo rows read with text SQL from
 * dbo.SIVPP_Descontaminadores_View WITH (NOLOCK). Every public Get overload, GetById included,
 * ends in the private Get(filter, sortOrder, rowStart, rowEnd), which sends a FilterCriteria to
 * DataPortal_Fetch; a rowEnd of 0 loads every match. ExecuteFetch builds the SELECT, adds one
 * child per row and sets _totalRowCount, which TotalRowCount exposes for IReportTotalRowCount.
 * GetCount and GetId run separate commands through the data portal against the same view and
 * filter.
 */
namespace SIVPP.Library.Descontaminadores
{
    using System;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Core;
    using Csla.Data;
    using OtimizaCsla;

    [Serializable()]
    public class DescontaminadorViewListInfo : ReadOnlyListBase<DescontaminadorViewListInfo, DescontaminadorViewChildInfo>, IReportTotalRowCount
    {
        #region Propriedades
        /// <summary>
        /// Set at the end of each fetch: for a paged fetch it is the count query's result,
        /// otherwise the number of rows loaded.
        /// </summary>
        private int _totalRowCount;
        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }
        #endregion

        #region Factory Method

        public static DescontaminadorViewListInfo Get(ISearchBase searchObject)
        {
            // Uses no sort order and no paging, so all matching rows come back in the server's
            // order.
            return Get(searchObject.GetFilter(), string.Empty);
        }

        public static DescontaminadorViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        public static DescontaminadorViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        public static DescontaminadorViewListInfo GetById(Guid id)
        {
            // FilterParser.Format builds the filter from the id's text. The result is a list, not
            // a single row, and it is empty when the view has no row with that Id.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public SortedBindingList<DescontaminadorViewChildInfo> GetSortedList()
        {
            // Wraps this list in a SortedBindingList so bound controls can sort it.
            return new SortedBindingList<DescontaminadorViewChildInfo>(this);
        }

        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        public static Guid GetId(ISearchBase searchObject)
        {
            // Only the first Id the query returns is used, even when the filter matches several
            // rows.
            return GetId(searchObject.GetFilter());
        }

        private DescontaminadorViewListInfo()
        {
            /* Force Factory Method Pattern. */
        }

        private static DescontaminadorViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        private static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        private static DescontaminadorViewListInfo Get(string filter, string sortOrder)
        {
            // Passing 0, 0 means no paging.
            return Get(filter, sortOrder, 0, 0);
        }

        private static DescontaminadorViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The total row count flag is always true here, so paged fetches also run GetCount.
            return DataPortal.Fetch<DescontaminadorViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // IsReadOnly blocks Add, and each Add would raise a list change, so both are turned
            // off for the load and turned back on after it.
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            // Usar essa forma de executar o comando para poder usar o locking hints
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
            string filter = string.Empty;
            // An empty filter or an empty sort adds no WHERE or ORDER BY clause at all.
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string selectCommand = string.Empty;
            if (criteria.RowEnd > 0)
            {
                // A page starting at row 1 needs no numbering, so TOP RowEnd is enough.
                if (criteria.RowStart == 1)
                {
                    selectCommand = string.Format(
                        "SELECT TOP {0} * FROM dbo.SIVPP_Descontaminadores_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd,
                        filter,
                        sortOrder);
                }
                else
                {
                    // Other pages number the rows with ROW_NUMBER and keep RowStart through
                    // RowEnd; for example, 21 and 30 keep the third page of ten. ROW_NUMBER
                    // requires an ORDER BY, so ORDER BY (SELECT NULL) is used when no sort is
                    // given, and the row order is then not fixed.
                    selectCommand = string.Format(
                        "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Descontaminadores_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)",
                        filter,
                        criteria.RowStart,
                        criteria.RowEnd);
                }
            }
            else
            {
                selectCommand = string.Format(
                    "SELECT * FROM dbo.SIVPP_Descontaminadores_View WITH (NOLOCK) {0}{1}",
                        filter,
                        sortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {

                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = selectCommand;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row becomes one child built from the reader's current row.
                        Add(DescontaminadorViewChildInfo.Get(dr));
                    }
                }
            }

            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    // A paged list holds only one page, so the total needs its own count query
                    // over the same filter.
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                // Without paging every match is already loaded, so the count of the list is the
                // total.
                _totalRowCount = this.Count;
            }
        }

        #endregion

        #region Id

        /// <summary>
        /// Scans the list in order and returns the first match; it throws ArgumentException when
        /// the id is absent.
        /// </summary>
        public DescontaminadorViewChildInfo FindBy(Guid id)
        {
            foreach (DescontaminadorViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region Criteria

        /// <summary>
        /// Counts the view's rows matching the optional filter through ExecuteScalar and casts the
        /// result to int; _count stays 0 if no value comes back.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            public int Count
            {
                get
                {
                    return _count;
                }
            }

            private int _count;
            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                // Usar essa forma de executar o comando para poder usar o locking hints
                using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        // An open failure is wrapped together with the connection in
                        // DatabaseConnectionException, just as in DataPortal_Fetch.
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string selectCommand = "SELECT count(*) FROM dbo.SIVPP_Descontaminadores_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            selectCommand += " WHERE " + _filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = selectCommand;

                        Object returnValue = cm.ExecuteScalar();

                        if (returnValue != null)
                        {
                            _count = (int)returnValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ExecuteScalar yields the first column of the first row, so with several matches the Id
        /// returned depends on the server's row order; no rows leave Guid.Empty.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            public Guid Id
            {
                get
                {
                    return _id;
                }
            }

            private Guid _id = Guid.Empty;
            private string _filter;

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                // Usar essa forma de executar o comando para poder usar o locking hints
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
                        string selectCommand = "SELECT Id FROM dbo.SIVPP_Descontaminadores_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            selectCommand += " WHERE " + _filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = selectCommand;

                        Object id = cm.ExecuteScalar();
                        if (id != null)
                        {
                            _id = (Guid)id;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Carries the filter, the parsed sort, the row range and the count flag from Get to
        /// DataPortal_Fetch; it is serializable so it can cross the data portal.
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
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #endregion

	}
}
