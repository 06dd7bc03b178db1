/*
 * Reads manufacturer rows from the view dbo.SIVPP_Fabricantes_View into a read-only list of
 * FabricanteViewChildInfo, with optional sorting and row-range paging. The public overloads ask an
 * ISearchBase for its filter text and funnel into the four-argument private Get. That Get wraps
 * the filter, sort, range and a total-count flag in FilterCriteria for DataPortal.Fetch.
 * DataPortal_Fetch opens the connection, and ExecuteFetch builds and runs the SELECT. Two command
 * objects run a count query and an Id lookup with the same filter, and TotalRowCount is set during
 * the fetch.
 */
using System;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;

namespace SIVPP.Library.Fabricante {
    [Serializable()]
    public class FabricanteViewListInfo : ReadOnlyListBase<FabricanteViewListInfo, FabricanteViewChildInfo>, Csla.Core.IReportTotalRowCount {

        #region Factory Methods
        public static FabricanteViewListInfo Get(OtimizaCsla.ISearchBase searchObject) {
            return Get(searchObject.GetFilter(), string.Empty);
        }

        public static FabricanteViewListInfo Get(OtimizaCsla.ISearchBase searchObject, string sortOrder) {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        public static FabricanteViewListInfo Get(OtimizaCsla.ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd) {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        public SortedBindingList<FabricanteViewChildInfo> GetSortedList() {
            return new SortedBindingList<FabricanteViewChildInfo>(this);
        }

        public static int GetCount(OtimizaCsla.ISearchBase searchObject) {
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Returns Guid.Empty when no row matches the filter.
        /// </summary>
        public static System.Guid GetId(OtimizaCsla.ISearchBase searchObject) {
            return GetId(searchObject.GetFilter());
        }

        #endregion

        #region Private
        private FabricanteViewListInfo() { }

        private static FabricanteViewListInfo Get(string filter) {
            return Get(filter, string.Empty);
        }

        private static int GetCount(string filter) {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        private static System.Guid GetId(string filter) {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        private static FabricanteViewListInfo Get(string filter, string sortOrder) {
            // A row range of 0,0 means no paging: ExecuteFetch then runs a plain SELECT, and
            // TotalRowCount becomes the number of rows loaded.
            return Get(filter, sortOrder, 0, 0);
        }

        private static FabricanteViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd) {
            // Every fetch asks for the total row count. The sort text passes through
            // FilterParser.Parse before it reaches ORDER BY.
            return DataPortal.Fetch<FabricanteViewListInfo>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }
        #endregion

        #region Data Access

        [Serializable()]
        private class FilterCriteria {

            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart = default(int);
            public int RowEnd = default(int);
            public bool RetrieveTotalRowCount = default(bool);

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount) {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }

        }
        /// <summary>
        /// Filled by ExecuteFetch and exposed as TotalRowCount.
        /// </summary>
        private int _totalRowCount = default(int);

        #region Fetch

        [Serializable()]
        private class GetCountCommand : CommandBase {

            private int _count = default(int);
            public int Count {
                get { return _count; }
            }

            private string _filter = string.Empty;

            public GetCountCommand(string filter) {
                _filter = filter;
            }

            protected override void DataPortal_Execute() {
                using (SqlConnection cn = new SqlConnection(Database.SivppConnection)) {
                    try {
                            cn.Open();
                    } catch (System.Exception ex) {
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand()) {
                            string query = "SELECT count(*) FROM dbo.SIVPP_Fabricantes_View WITH (NOLOCK)";

                        // An empty filter counts every row of the view; otherwise the filter text
                        // is appended unchanged as the WHERE clause.
                        if (_filter != string.Empty) {
                            query += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = query;

                        // ExecuteScalar returns the first column of the first row, and COUNT(*)
                        // always yields a single int row; the null check leaves Count at 0
                        // otherwise.
                        object o = cm.ExecuteScalar();
                        if(o != null)
                            _count = (int)o;
                    }
                }
            }
        }

        [Serializable()]
        private class GetIdCommand : CommandBase {

            private System.Guid _id = default(System.Guid);
            public System.Guid Id {
                get { return _id; }
            }

            private string _filter = null;
            public GetIdCommand(string filter) {
                _filter = filter;
            }

            protected override void DataPortal_Execute() {
                using (SqlConnection cn = new SqlConnection(Database.SivppConnection)) {
                    try {
                        cn.Open();
                    } catch (System.Exception ex) {
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand()) {
                            string query = "SELECT Id FROM dbo.SIVPP_Fabricantes_View WITH (NOLOCK)";

                        if (_filter != string.Empty) {
                            query += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = query;

                        // With no ORDER BY, the first matching row is whichever one the server
                        // returns first. When nothing matches, ExecuteScalar returns null and Id
                        // stays Guid.Empty.
                        object o = cm.ExecuteScalar();
                        if(o != null)
                            _id = (System.Guid)o;
                    }
                }
            }
        }

        /// <summary>
        /// Efetua a busca da lista no servidor
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria) {
            RaiseListChangedEvents = false;
            // Items can be added only while IsReadOnly is false, and change events are suppressed
            // during the load. Both are restored after the connection is disposed.
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection)) {
                try {
                        // Opening is wrapped so that a failure surfaces as
                        // Csla.DatabaseConnectionException carrying the connection.
                        cn.Open();
                } catch (System.Exception ex) {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Efetua a busca utilizando campos de ordenção e página
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria) {
            string strCmd = string.Empty;
            string strWhere = string.Empty;

            if(criteria.Filter != string.Empty)
                strWhere = " WHERE " + criteria.Filter;

            string strOrder = string.Empty;
            if(criteria.SortOrder != string.Empty)
                strOrder = " ORDER BY " + criteria.SortOrder;

            // RowEnd > 0 turns on paging, with 1-based, inclusive row numbers.
            if (criteria.RowEnd > 0) {
                if (criteria.RowStart == 1) {
                        // The first page needs no numbering: it uses TOP RowEnd with the normal
                        // WHERE and ORDER BY. For example, rows 1..20 becomes SELECT TOP 20 …
                        // ORDER BY Nome.
                        strCmd = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_Fabricantes_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, strWhere, strOrder);
                } else {
                        // Later pages number the filtered rows with ROW_NUMBER over the sort
                        // order, then keep rows with Row between RowStart and RowEnd; for example,
                        // 21..40 keeps rows 21 to 40. ROW_NUMBER needs an ORDER BY, so ORDER BY
                        // (SELECT NULL) stands in when no sort is given. A RowStart of 0 also
                        // lands here and acts like 1. The outer query adds a Row column and has no
                        // ORDER BY of its own.
                        strCmd = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Fabricantes_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", strOrder != string.Empty ? strOrder : " ORDER BY (SELECT NULL)", strWhere, criteria.RowStart, criteria.RowEnd);
                }
            } else {
                    strCmd = string.Format("SELECT * FROM dbo.SIVPP_Fabricantes_View WITH (NOLOCK) {0}{1}", strWhere, strOrder);
            }

            using (SqlCommand cm = cn.CreateCommand()) {
                cm.CommandType = CommandType.Text;
                cm.CommandText = strCmd;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader())) {
                    while (dr.Read()) {
                        // Each reader row becomes one child, which reads the Id and Nome columns
                        // by name.
                        this.Add(FabricanteViewChildInfo.Get(dr));
                    }
                }
            }

            // Calcula o total de linhas da consulta apenas quando a mesma é paginada
            if(criteria.RowEnd > 0) {
                if (criteria.RetrieveTotalRowCount) {
                    // A paged result holds only one page, so the total comes from a separate count
                    // query with the same filter. That query runs through the data portal while
                    // this connection is still open.
                    _totalRowCount = GetCount(criteria.Filter);
                }
            } else {
                // An unpaged result holds every matching row, so the item count is the total.
                _totalRowCount = Count;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Scans the list linearly by Id and throws ArgumentException instead of returning null
        /// when no item matches.
        /// </summary>
        public FabricanteViewChildInfo FindBy(System.Guid id) {

            foreach (FabricanteViewChildInfo item in this) {
                if (item.Id.Equals(id)) {
                    return item;
                }
            }
            throw new System.ArgumentException("Elemento não encontrado na lista");
        }

        public int TotalRowCount {
            get { return _totalRowCount; }
        }

        /// <summary>
        /// Obtém uma instância de FabricanteViewListInfo que representa um único item da Grid
        /// </summary>
        public static FabricanteViewListInfo GetById(System.Guid id) {
            // Goes through the private one-argument Get, so the result is unsorted and unpaged and
            // holds every row whose Id matches.
            return Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
        }
    }
}
