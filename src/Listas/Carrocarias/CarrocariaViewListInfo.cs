/*
 * Loads rows from the carrocaria view into a read-only list of CarrocariaViewChildInfo items,
 * building the SELECT text from a filter string and a sort order. The public factories turn a
 * search object into a filter string and go through the private Get overloads into
 * DataPortal.Fetch, which opens the connection and hands off to ExecuteFetch. Two nested commands
 * run a count and an Id lookup against the same view with the same filter. TotalRowCount is filled
 * during the fetch, either from the count command for paged loads or from the loaded Count.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using Csla.Core;

namespace SIVPP.Library.Listas.Carrocarias
{
    [Serializable()]
    public class CarrocariaViewListInfo : ReadOnlyListBase<CarrocariaViewListInfo, CarrocariaViewChildInfo>, IReportTotalRowCount
    {
        #region Business Methods

        /// <summary>
        /// Total number of rows matching the filter, not just the loaded page; it is set only
        /// inside ExecuteFetch.
        /// </summary>
        private int _totalRowCount;

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Factory Methods

        public static CarrocariaViewListInfo Get(ISearchBase searchObject)
        {
            // With no sort order and rowStart and rowEnd left at 0, the whole filtered set loads
            // unsorted.
            return Get(searchObject.GetFilter(), string.Empty);
        }

        public static CarrocariaViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// rowStart and rowEnd are one-based inclusive row numbers; for example, 21 and 40 load the
        /// second page of 20 rows.
        /// </summary>
        public static CarrocariaViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Gives a sortable view over the items already loaded, without querying the database
        /// again.
        /// </summary>
        public SortedBindingList<CarrocariaViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<CarrocariaViewChildInfo>(this);
        }

        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Returns the Id of the first row the filtered query yields, or 0 when none match.
        /// </summary>
        public static int GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }

        #endregion

        #region Constructors

        private CarrocariaViewListInfo()
        { /* require use of factory methods */ }

        #endregion

        #region Data Access

        private static CarrocariaViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static int GetCount(string filter)
        {
            GetCountCommand cmd = DataPortal.Execute(
                new GetCountCommand(filter));

            return cmd.Count;
        }

        private static int GetId(string filter)
        {
            return DataPortal.Execute(new GetIdCommand(filter)).Id;
        }

        private static CarrocariaViewListInfo Get(string filter, string sortOrder)
        {
            // A RowEnd of 0 selects the unpaged query in ExecuteFetch.
            return Get(filter, sortOrder, 0, 0);
        }

        private static CarrocariaViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // RetrieveTotalRowCount is always true on this path, so every paged fetch also runs a
            // count query.
            return DataPortal.Fetch<CarrocariaViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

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
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        /// <summary>
        /// List-changed events stay off and the list stays writable only while rows are added; both
        /// flags are restored once the connection is closed.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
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
                    // Wraps an open failure so the connection is reported together with the
                    // original error.
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // Filter is pasted into the WHERE clause as SQL text, so it must already be a valid
            // SQL condition.
            string filterString = string.Empty;
            if (criteria.Filter != string.Empty)
                filterString = " WHERE " + criteria.Filter;

            string orderByString = string.Empty;
            if (criteria.SortOrder != string.Empty)
                orderByString = " ORDER BY " + criteria.SortOrder;

            string queryString = string.Empty;

            // A RowEnd above zero means a paged load. A later start numbers rows with ROW_NUMBER
            // over the sort order, or over (SELECT NULL) when no sort is given because OVER needs
            // an ORDER BY, and then keeps rows RowStart through RowEnd inclusive.
            if (criteria.RowEnd > 0)
            {
                // Starting at row 1 needs no numbering: rows 1 to 20 become SELECT TOP 20 with the
                // normal WHERE and ORDER BY.
                if (criteria.RowStart == 1)
                    queryString = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_Carrocarias_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filterString, orderByString);
                else
                    queryString = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Carrocarias_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", orderByString != string.Empty ? orderByString : " ORDER BY (SELECT NULL)", filterString, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                queryString = string.Format("SELECT * FROM dbo.SIVPP_Carrocarias_View WITH (NOLOCK) {0}{1}", filterString, orderByString);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = queryString;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Each Read advances the reader, and the child copies the current row.
                    while (dr.Read())
                    {
                        this.Add(CarrocariaViewChildInfo.Get(dr));
                    }
                }
            }

            // For a paged load Count covers only the page, so the total comes from a separate
            // count with the same filter. An unpaged load already holds every matching row.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    this._totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                this._totalRowCount = Count;
            }
        }

        /// <summary>
        /// Linear search by Id; throws ArgumentException rather than returning null when no item
        /// matches.
        /// </summary>
        public CarrocariaViewChildInfo FindBy(int id)
        {
            foreach (CarrocariaViewChildInfo p in this)
            {
                if (p.Id.Equals(id))
                    return p;
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            public int Count
            {
                get { return _count; }
            }

            private int _count;

            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                this._filter = filter;
            }

            #region Server side code

            /// <summary>
            /// Runs through the data portal and builds its own connection. The WHERE text is the
            /// same as the fetch's, so the result matches the total behind a paged list.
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
                        string queryString = "SELECT count(*) FROM dbo.SIVPP_Carrocarias_View WITH (NOLOCK)";
                        
                        if(_filter != string.Empty)
                            queryString += string.Format(" WHERE {0}", _filter);
                        
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = queryString;

                        // COUNT(*) returns a single int row, so the null check only guards the
                        // cast; _count stays 0 otherwise.
                        object obj = cm.ExecuteScalar();
                        if (obj != null)
                            _count = (int)obj;
                    }
                }
            }

            #endregion
        }

        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            public int Id
            {
                get { return _id; }
            }

            private int _id;

            private string _filter;

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            #region Server side code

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
                        string queryString = "SELECT Id FROM dbo.SIVPP_Carrocarias_View WITH (NOLOCK)";
                        
                        if(_filter != string.Empty)
                            queryString += string.Format(" WHERE {0}", _filter);
                        
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = queryString;

                        // ExecuteScalar takes the first column of the first row. With several
                        // matches the Id depends on the row order the view returns, and no match
                        // leaves _id at 0.
                        object obj = cm.ExecuteScalar();
                        if (obj != null)
                            _id = (int)obj;
                    }
                }
            }

            #endregion
        }

        public static CarrocariaViewListInfo GetById(int id)
        {
            // The resulting list holds the row with that Id, or is empty when none exists.
            return Get(FilterParser.Format("Id = {0}", id));
        }

        public static CarrocariaViewListInfo GetByDescricao(string descricao)
        {
            // Matches descriptions that contain the text anywhere, using LIKE with wildcards on
            // both sides.
            return Get(FilterParser.Format("Descricao like '%{0}%'", descricao));
        }

        #endregion
    }
}
