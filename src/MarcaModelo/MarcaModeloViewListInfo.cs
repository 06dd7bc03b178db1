/*
 * Reads rows of the view dbo.SIVPP_MarcasModelos_View into a read-only list of
 * MarcaModeloViewChildInfo, with optional filtering, ordering and row-range paging. The public
 * factories take an ISearchBase and turn it into filter text with GetFilter. They then go to the
 * private Get(filter, sortOrder, rowStart, rowEnd), which sends a FilterCriteria through
 * DataPortal.Fetch to DataPortal_Fetch and ExecuteFetch. ExecuteFetch builds the SELECT text from
 * the filter, order and range, adds one child per row, and then sets TotalRowCount. The nested
 * GetCountCommand and GetIdCommand run separate scalar queries against the same view with the same
 * filter text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Core;
using Csla.Data;

namespace SIVPP.Library.MarcaModelo
{
    [Serializable()]
    public class MarcaModeloViewListInfo :
      ReadOnlyListBase<MarcaModeloViewListInfo, MarcaModeloViewChildInfo>, IReportTotalRowCount
    {
        #region Properties

        /// <summary>
        /// Holds the count of all matching rows when a row range was requested, or the count of
        /// loaded rows otherwise. Only ExecuteFetch sets it.
        /// </summary>
        private int _totalRowCount;

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Factory Methods

        public static MarcaModeloViewListInfo Get(OtimizaCsla.ISearchBase searchObject)
        {
            return Get(searchObject.GetFilter(), string.Empty);
        }

        public static MarcaModeloViewListInfo Get(OtimizaCsla.ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        public static MarcaModeloViewListInfo Get(OtimizaCsla.ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Wraps this list in a SortedBindingList so callers can sort a view of the items while the
        /// read-only list keeps its load order.
        /// </summary>
        public SortedBindingList<MarcaModeloViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<MarcaModeloViewChildInfo>(this);
        }

        /// <summary>
        /// Runs GetCountCommand through the data portal and returns how many view rows match the
        /// search object's filter.
        /// </summary>
        public static int GetCount(OtimizaCsla.ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Returns the Id of the first row the query yields for the filter, or 0 when the query
        /// gives no result.
        /// </summary>
        public static int GetId(OtimizaCsla.ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }

        #endregion

        #region Constructor

        private MarcaModeloViewListInfo() { /* require use of factory methods */ }

        private static MarcaModeloViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static int GetCount(string filter)
        {
            GetCountCommand command;
            command = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return command.Count;
        }

        private static int GetId(string filter)
        {
            GetIdCommand command;
            command = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
            return command.Id;
        }

        private static MarcaModeloViewListInfo Get(string filter, string sortOrder)
        {
            // Passes 0 for both row bounds, which ExecuteFetch treats as no paging, so every
            // matching row is loaded.
            return Get(filter, sortOrder, 0, 0);
        }

        private static MarcaModeloViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort text goes through FilterParser.Parse before it reaches the criteria, and
            // the total row count is always requested from this path.
            return DataPortal.Fetch<MarcaModeloViewListInfo>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        [Serializable]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            /// <summary>
            /// RowStart and RowEnd are inclusive row numbers. A RowEnd of 0 or less turns paging
            /// off and RowStart is then ignored.
            /// </summary>
            public int RowStart;
            public int RowEnd;
            /// <summary>
            /// When this is true and paging is active, ExecuteFetch runs a separate count query to
            /// fill TotalRowCount.
            /// </summary>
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

        #region Data Access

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
                    catch (System.Exception e)
                    {
                        // Failures to open the connection are rethrown as
                        // DatabaseConnectionException carrying the connection, which keeps them
                        // apart from query errors.
                        throw new Csla.DatabaseConnectionException(cn, e);
                    }
                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string sqlCommand = "SELECT count(*) FROM dbo.SIVPP_MarcasModelos_View WITH (NOLOCK)";

                        // An empty filter leaves out the WHERE clause, so every row of the view is
                        // counted.
                        if (_filter != string.Empty)
                        {
                            sqlCommand += " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sqlCommand;
                        object result = cmd.ExecuteScalar();
                        // If ExecuteScalar returns null, Count keeps its default of 0.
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

            private int _id;
            private string _filter;
            public int Id
            {
                get { return _id; }
            }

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
                    catch (System.Exception e)
                    {
                        throw new Csla.DatabaseConnectionException(cn, e);
                    }
                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        // ExecuteScalar reads only the first column of the first row, so when
                        // several rows match, the Id returned depends on the order in which the
                        // server produces them.
                        string sqlCommand = "SELECT Id FROM dbo.SIVPP_MarcasModelos_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            sqlCommand += " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sqlCommand;
                        object result = cmd.ExecuteScalar();
                        // When no row matches, ExecuteScalar returns null and Id stays 0.
                        if (result != null)
                        {
                            _id = (int)result;
                        }
                    }
                }
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Notifications are suspended and the list is made writable for the fill. Both are
            // restored after the connection is disposed.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string where = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                where = " WHERE " + criteria.Filter;
            }

            string order = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                order = " ORDER BY " + criteria.SortOrder;
            }

            string sqlCommand = string.Empty;
            // Builds one of three query shapes: no range, a range starting at row 1, or a range
            // starting at any other row.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    // A range from row 1 needs only TOP. For example, RowStart 1 and RowEnd 10
                    // gives TOP 10 with the given WHERE and ORDER BY.
                    sqlCommand = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_MarcasModelos_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, where, order);
                }
                else
                {
                    // Rows are numbered with ROW_NUMBER over the requested order, or over ORDER BY
                    // (SELECT NULL) when none is given, because ROW_NUMBER needs an ORDER BY. Rows
                    // RowStart through RowEnd are kept. For example, RowStart 11 and RowEnd 20
                    // returns rows 11 through 20, which is ten rows. A RowStart of 0 also lands
                    // here and returns rows from 1.
                    sqlCommand = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_MarcasModelos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", order != string.Empty ? order : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // With no range, the whole filtered and ordered view is returned.
                sqlCommand = string.Format("SELECT * FROM dbo.SIVPP_MarcasModelos_View WITH (NOLOCK) {0}{1}", where, order);
            }

            using (SqlCommand cmm = cn.CreateCommand())
            {

                cmm.CommandType = CommandType.Text;
                cmm.CommandText = sqlCommand;

                using (SafeDataReader dr = new SafeDataReader(cmm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each reader row becomes a child built by MarcaModeloViewChildInfo.Get,
                        // in the order the query returns them.
                        this.Add(MarcaModeloViewChildInfo.Get(dr));
                    }
                }
            }

            // With paging, TotalRowCount comes from a separate count query over the same filter,
            // so it reflects every matching row and not just this page. Without paging it equals
            // the number of items loaded.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    this._totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                this._totalRowCount = this.Count;
            }
        }
        #endregion

        #region Find

        /// <summary>
        /// Scans the loaded items one by one and compares Ids. It throws ArgumentException rather
        /// than returning null when no item matches.
        /// </summary>
        public MarcaModeloViewChildInfo FindBy(int id)
        {
            foreach (MarcaModeloViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion
        #region IdentityReader

        /// <summary>
        /// Builds an Id equality filter through FilterParser.Format and loads every matching row
        /// with no sort or paging.
        /// </summary>
        public static MarcaModeloViewListInfo GetById(int id)
        {
            return Get(OtimizaCsla.FilterParser.Format("Id = {0}", id));
        }

        #endregion

        #region Extensions

        /// <summary>
        /// Loads rows whose Descricao contains the given text anywhere, using a LIKE pattern with %
        /// on both sides. The list is returned typed as object.
        /// </summary>
        public static object GetByDescricao(string descricao)
        {
            return Get(OtimizaCsla.FilterParser.Format("Descricao Like '%{0}%'", descricao));
        }

        public static object GetByDescricaoAtiva(string descricao)
        {
            // Works like GetByDescricao but also requires Ativo = 1 in the filter.
            return Get(OtimizaCsla.FilterParser.Format("Descricao Like '%{0}%' and Ativo=1", descricao));
        }

        #endregion
    }
}
