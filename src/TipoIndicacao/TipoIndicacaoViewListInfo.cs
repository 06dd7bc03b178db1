/*
 * Loads a read-only list of rows from dbo.SIVPP_TiposIndicacao_View through the CSLA data portal.
 * The public Get overloads turn a search object into a raw SQL WHERE fragment with GetFilter. They
 * all end in one private Get, which packs the filter, the parsed sort order and the row range into
 * FilterCriteria. DataPortal_Fetch opens a connection, and ExecuteFetch builds the SELECT text,
 * adds one child per row and records a total row count. GetCount and GetId run their own scalar
 * queries over the same view with the same filter text, as separate portal commands.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using Otimiza;
using System.Data;

namespace SIVPP.Library.TipoIndicacao
{
    [Serializable]
    public partial class TipoIndicacaoViewListInfo : ReadOnlyListBase<TipoIndicacaoViewListInfo, TipoIndicacaoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        /// <summary>
        /// Reported through IReportTotalRowCount and set by ExecuteFetch: for a paged fetch it
        /// comes from a separate count query, otherwise it is the number of rows loaded.
        /// </summary>
        private int _totalRowCount;

        
        public static TipoIndicacaoViewListInfo Get(OtimizaCsla.ISearchBase searchObject)
        {
            // An empty sort order leaves out ORDER BY, and the call chain ends with rowStart and
            // rowEnd of 0, which loads every matching row.
            return Get(searchObject.GetFilter(), string.Empty);
        }

        
        public static TipoIndicacaoViewListInfo Get(OtimizaCsla.ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        
        /// <summary>
        /// rowStart and rowEnd are inclusive 1-based positions in the sorted result; for example,
        /// 11 and 20 return at most rows 11 through 20.
        /// </summary>
        public static TipoIndicacaoViewListInfo Get(OtimizaCsla.ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

       
        /// <summary>
        /// Wraps this list in a CSLA sorted view, so callers can sort while the list keeps its
        /// fetched order.
        /// </summary>
        public Csla.SortedBindingList<TipoIndicacaoViewChildInfo> GetSortedList()
        {
            return new Csla.SortedBindingList<TipoIndicacaoViewChildInfo>(this);
        }

        /// <summary>
        /// Counts matching rows in the database on its own connection, independent of any list
        /// already loaded.
        /// </summary>
        public static int GetCount(OtimizaCsla.ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Returns the Id of one matching row, or Guid.Empty when none matches.
        /// </summary>
        public static Guid GetId(OtimizaCsla.ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }

        /// <summary>
        /// Private, so instances come only from DataPortal.Fetch.
        /// </summary>
        private TipoIndicacaoViewListInfo()
        {
        }

        
        private static TipoIndicacaoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static int GetCount(string filter)
        {
            GetCountCommand cmd = new GetCountCommand(filter);
            // The portal may return a different instance, for example when it runs remotely, so
            // the count is read from the returned object.
            cmd = DataPortal.Execute<GetCountCommand>(cmd);
            return cmd.Count;
        }

        private static Guid GetId(string filter)
        {
            GetIdCommand cmd = new GetIdCommand(filter);
            cmd = DataPortal.Execute<GetIdCommand>(cmd);
            return cmd.Id;
        }

        private static TipoIndicacaoViewListInfo Get(string filter, string sortOrder)
        {
            // Zero for both row bounds selects the unpaged query branch in ExecuteFetch.
            return Get(filter, sortOrder, 0, 0);
        }

        
        private static TipoIndicacaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort text is passed through FilterParser.Parse. retrieveTotalRowCount is true
            // here, and this is the only place that builds FilterCriteria, so every paged fetch
            // also runs the count query.
            FilterCriteria fc = new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true);
            return DataPortal.Fetch<TipoIndicacaoViewListInfo>(fc );
        }

        
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events are turned off and the read-only flag is lifted only while rows
            // are added, and then both are restored.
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
                    // Only a failure to open is wrapped with the connection. Errors from the query
                    // itself propagate as thrown.
                    throw new DatabaseConnectionException(cn, ex);
                }

                this.ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // Filter and sort are SQL fragments appended verbatim. An empty string leaves out its
            // clause.
            string where = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                where = " WHERE " + criteria.Filter;
            }

            string orderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                orderBy = " ORDER BY " + criteria.SortOrder;
            }

            string query = string.Empty;
            // There are three shapes. RowEnd of 0 or less loads all rows. RowStart 1 uses TOP
            // RowEnd. Any other start numbers the rows and keeps only those from RowStart to
            // RowEnd.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    query = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_TiposIndicacao_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, where, orderBy);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY in its OVER clause, so without a sort order
                    // "ORDER BY (SELECT NULL)" is used. Example: RowStart 21 and RowEnd 30 give
                    // TOP 30 with Row between 21 and 30, so at most ten rows.
                    query = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_TiposIndicacao_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", orderBy != string.Empty ? orderBy : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                query = string.Format("SELECT * FROM dbo.SIVPP_TiposIndicacao_View WITH (NOLOCK) {0}{1}", where, orderBy);
            }

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = query;
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row is handed to the child factory while the reader is on it.
                        this.Add(TipoIndicacaoViewChildInfo.Get(dr));
                    }
                }
            }

            // For a page, Count holds only that page's rows, so the total comes from GetCount over
            // the same filter, which goes through the portal again and opens its own connection.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                // Unpaged, the loaded rows are the whole result, so no extra query is needed.
                _totalRowCount = this.Count;
            }
        }

        /// <summary>
        /// Linear scan of the loaded items. A missing id throws ArgumentException instead of
        /// returning null.
        /// </summary>
        public TipoIndicacaoViewChildInfo FindBy(Guid id)
        {
            foreach (TipoIndicacaoViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Serializable so the fetch parameters can travel through a remote data portal.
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

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;

            public int Count
            {
                get { return _count; }
            }

            private string _filter = string.Empty;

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
                        string query = "SELECT count(*) FROM dbo.SIVPP_TiposIndicacao_View WITH (NOLOCK)";
                        if (this._filter != string.Empty)
                        {
                            query += " WHERE " + this._filter;
                        }
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = query;
                        object result = cmd.ExecuteScalar();
                        // count(*) yields an int, which matches the unboxing cast. _count stays 0
                        // if no value comes back.
                        if (result != null)
                        {
                            this._count = (int)result;
                        }
                    }
                }
            }
        }

        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private Guid _id = Guid.Empty;

            public Guid Id
            {
                get { return _id; }
            }

            private string _filter;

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
                        // ExecuteScalar takes the first column of the first row. With several
                        // matching rows that row is not chosen by any ORDER BY, and with none _id
                        // stays Guid.Empty.
                        string query = "SELECT Id FROM dbo.SIVPP_TiposIndicacao_View WITH (NOLOCK)";
                        if (this._filter != string.Empty)
                        {
                            query += " WHERE " + this._filter;
                        }
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = query;
                        object result = cmd.ExecuteScalar();
                        if (result != null)
                        {
                            this._id = (Guid)result;
                        }
                    }
                }
            }
        }

        #region IReportTotalRowCount Members
        /// <summary>
        /// Meaningful only after a fetch, and zero before one.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        #endregion
    }
}
