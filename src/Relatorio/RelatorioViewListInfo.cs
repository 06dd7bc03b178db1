/*
 * Loads a read-only, optionally paged list of rows from the dbo.SIVPP_Relatorios_View database
 * view, turning each row into a RelatorioViewChildInfo. Public factories take an ISearchBase, turn
 * it into filter text with GetFilter, and funnel into one private Get that sends a FilterCriteria
 * through the CSLA DataPortal. DataPortal_Fetch opens the connection, and ExecuteFetch builds the
 * SQL text, reads the rows and sets the total row count. Two nested command objects run a count
 * query and an Id query against the same view with the same filter text, which, like the sort
 * text, is placed into the SQL as given.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Core;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.Relatorio
{
    /// <summary>
	/// RelatorioViewListInfo (Read-only list).
	/// </summary>
	/// <remarks>
	/// The items of the collection are <see cref="RelatorioViewChildInfo"/> objects.
	/// </remarks>
	[Serializable]
    public class RelatorioViewListInfo : ReadOnlyListBase<RelatorioViewListInfo, RelatorioViewChildInfo>, IReportTotalRowCount
	{
        #region Attributes

        /// <summary>
        /// For a paged fetch this is the full match count from a separate count query; for an
        /// unpaged fetch it is the number of rows loaded. It is read through TotalRowCount.
        /// </summary>
        int _totalRowCount = 0;

        #endregion

        #region Factory Methods

        /// <summary>
        /// Fetches every matching row with no sort and no paging.
        /// </summary>
        public static RelatorioViewListInfo Get(ISearchBase searchObject)
        {
            return Get(searchObject.GetFilter(), string.Empty);
        }

        public static RelatorioViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// rowStart and rowEnd are row numbers counted from 1 and both inclusive; a rowEnd of 0
        /// turns paging off, as ExecuteFetch shows.
        /// </summary>
        public static RelatorioViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Get a list of objects
        /// </summary>
        public SortedBindingList<RelatorioViewChildInfo> GetSortedList()
        {
            // Wraps this list in a SortedBindingList over the same items, so a sort can be applied
            // for binding without changing the list's own order.
            return new SortedBindingList<RelatorioViewChildInfo>(this);
        }

        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Returns the Id of the first row the query yields for the filter, or Guid.Empty when no
        /// row matches.
        /// </summary>
        public static Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }

        private RelatorioViewListInfo() 
		{ 
            /* force use of factory methods */ 
        }

        private static RelatorioViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static int GetCount(string filter)
        {
            GetCountCommand cmd = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return cmd.Count;
        }

        private static Guid GetId(string filter)
        {
            GetIdCommand cmd = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
            return cmd.Id;
        }

        private static RelatorioViewListInfo Get(string filter, string sortOrder)
        {
            // A row range of 0 to 0 makes ExecuteFetch load every matching row without paging.
            return Get(filter, sortOrder, 0, 0);
        }

        private static RelatorioViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort text passes through FilterParser.Parse before it is stored, and every list
            // fetch built here asks for the total row count.
            return DataPortal.Fetch<RelatorioViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Serializable so the criteria can travel through the data portal to wherever
        /// DataPortal_Fetch runs.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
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

        /// <summary>
		/// Loads a <see cref="RelatorioViewListInfo"/> collection.
		/// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// List-change events and the read-only lock are switched off so that Add can fill the
			// list, and they are switched back on after loading ends.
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
                // A failed Open is wrapped in DatabaseConnectionException; errors raised inside
                // ExecuteFetch pass through as they are, and the using block closes the connection
                // in either case.
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
		}

		/// <summary>
		/// Loads all <see cref="RelatorioViewListInfo"/> collection items using the given connection.
		/// </summary>
		/// <param name="cn">The open connection to use.</param>
		/// <param name="criteria">The filter, sort order and paging to apply.</param>
		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
            string whereClausure = string.Empty;
            string sortClausure = string.Empty;

            // An empty filter or sort leaves its clause out entirely, so the query returns all
            // rows in whatever order the server chooses.
            if (criteria.Filter != string.Empty)
            {
                whereClausure = " WHERE " + criteria.Filter;
            }

            if (criteria.SortOrder != string.Empty)
            {
                sortClausure = " ORDER BY " + criteria.SortOrder;
            }

            string sql = string.Empty;

            // The query takes one of three forms: with rowEnd above 0 and rowStart 1, TOP takes
            // the first rowEnd rows; with rowEnd above 0 and any other start, rows are numbered
            // with ROW_NUMBER and rows rowStart through rowEnd are kept; with rowEnd 0 or below,
            // everything is loaded.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    sql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_Relatorios_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd,
                        whereClausure,
                        sortClausure);
                }
                else
                {
                    // ROW_NUMBER requires an ORDER BY, so when no sort is given, ORDER BY (SELECT
                    // NULL) is used and the rows are numbered in no defined order. For example,
                    // rowStart 21 and rowEnd 30 keep rows 21 to 30, ten rows in all, and TOP 30
                    // does not trim them further.
                    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Relatorios_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        sortClausure != string.Empty ? sortClausure : " ORDER BY (SELECT NULL)",
                        whereClausure,
                        criteria.RowStart,
                        criteria.RowEnd);
                }
            }
            else
            {
                sql = string.Format("SELECT * FROM dbo.SIVPP_Relatorios_View WITH (NOLOCK) {0}{1}",
                    whereClausure,
                    sortClausure);
            }

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;

                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row becomes a child through RelatorioViewChildInfo.Get, which reads
                        // the reader's current record.
                        Add(RelatorioViewChildInfo.Get(dr));
                    }
                }
            }

            // A paged fetch loaded only one page, so the full total needs a separate count query
            // with the same filter; an unpaged fetch loaded everything, so the loaded count is
            // already the total.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                _totalRowCount = this.Count;
            }
		}
        #endregion

        /// <summary>
        /// Encontra um elemento pelo id.
        /// </summary>
        /// <exception cref="ArgumentException">Quando o objeto requerido não é encontrado na lista.</exception>
        public RelatorioViewChildInfo FindBy(Guid id)
        {
            // Searches the list in order, so with duplicate Ids the first match is returned; when
            // nothing matches it throws ArgumentException rather than returning null.
            foreach (RelatorioViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                    return item;
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #region Otimiza

        /// <summary>
        /// Total de linhas retornadas pela consulta.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        public static RelatorioViewListInfo GetById(Guid id)
        {
            // Builds an Id equality filter through FilterParser.Format and fetches with no sort or
            // paging.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }
        #endregion


        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private string _filter = string.Empty;
            private int _count;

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

                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string sql = "SELECT count(*) FROM dbo.SIVPP_Relatorios_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        object result = cmd.ExecuteScalar();
                        // count(*) returns a single int; if no value comes back, Count stays at 0.
                        if (result != null)
                        {
                            _count = (int)result;
                        }
                    }
                }
            }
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

                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string sql = "SELECT Id FROM dbo.SIVPP_Relatorios_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sql;
                        object result = cmd.ExecuteScalar();
                        // ExecuteScalar returns null when no row matches, which leaves Id at
                        // Guid.Empty.
                        if (result != null)
                        {
                            _id = (Guid)result;
                        }
                    }
                }
            }
        }
    }
}
