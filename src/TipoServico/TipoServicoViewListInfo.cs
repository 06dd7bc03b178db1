/*
 * Read-only list of rows from dbo.TipoServicoView. It builds SQL text from a caller-supplied
 * filter condition and sort order. Every Get overload reaches DataPortal_Fetch with a
 * FilterCriteria. The paged overload asks for a window of rows and fills TotalRowCount by running
 * GetCountCommand with the same filter. Unpaged fetches count the rows they loaded. GetCount runs
 * the same command on its own.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.TipoServico
{
    [Serializable]
    public class TipoServicoViewListInfo : ReadOnlyListBase<TipoServicoViewListInfo, TipoServicoViewChildInfo>,
        Csla.Core.IReportTotalRowCount
    {
        #region FilterCriteria

        /// <summary>
        /// RowEnd of 0 means no paging. The filter and sort order are inserted as raw SQL text
        /// after WHERE and ORDER BY.
        /// </summary>
        [Serializable]
        class FilterCriteria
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
        #endregion
        #region Construtores
        private TipoServicoViewListInfo()
        {
        }
        #endregion
        #region Métodos
        #region Get List
        public static TipoServicoViewListInfo Get()
        {
            return Get(string.Empty, string.Empty);
        }

        public static TipoServicoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Passing 0, 0 and false makes ExecuteFetch use the plain SELECT and count the loaded
        /// rows.
        /// </summary>
        public static TipoServicoViewListInfo Get(string filter, string sortOrder)
        {
            return
                DataPortal.Fetch<TipoServicoViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        /// <summary>
        /// Rows are numbered from 1. Get(f, "Nome", 11, 20) returns rows 11 to 20, and rowEnd equal
        /// to rowStart returns one row. A sort order is required because ROW_NUMBER needs an ORDER
        /// BY.
        /// </summary>
        public static TipoServicoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            if (rowStart == 0)
                throw new Exception("RowStart deve ser maior que 0");

            if (rowEnd < rowStart)
                throw new Exception("RowEnd deve ser maior que RowStart");

            if (sortOrder == string.Empty)
                throw new Exception("SortOrder deve ser informado");

            return
                DataPortal.Fetch<TipoServicoViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }
        #endregion
        #region GetSortedList
        /// <summary>
        /// Returns a sortable view over this list for binding.
        /// </summary>
        public Csla.SortedBindingList<TipoServicoViewChildInfo> GetSortedList()
        {
            return new Csla.SortedBindingList<TipoServicoViewChildInfo>(this);
        }
        #endregion
        #region GetCount
        public static int GetCount()
        {
            return GetCount(string.Empty);
        }
        public static int GetCount(string filter)
        {
            GetCountCommand cmd = new GetCountCommand(filter);
            // The result is read from the instance that DataPortal.Execute returns, not from the
            // one passed in.
            cmd = DataPortal.Execute<GetCountCommand>(cmd);
            return cmd.Count;
        }
        #endregion
        #region Data Access - Get Data
        /// <summary>
        /// Events are off and the read-only lock is lifted only while rows are added.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                cn.Open();
                this.ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string _orderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                _orderBy = " ORDER BY " + criteria.SortOrder;
            }

            string _strSql = string.Empty;
            // With sort "Nome", filter "X" and rows 11 to 20, the query is "SELECT TOP 20 * FROM
            // (SELECT ROW_NUMBER() OVER ( ORDER BY Nome) AS Row, * FROM dbo.TipoServicoView WHERE
            // X) as Result WHERE Row >= 11 AND Row <= 20". The extra Row column is returned with
            // each row.
            if (criteria.RowEnd > 0)
            {
                _strSql = string.Format(@"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.TipoServicoView{1}) as Result WHERE Row >= {2} AND Row <= {3}", _orderBy, filter, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                _strSql = string.Format("SELECT * FROM dbo.TipoServicoView{0}{1}", filter, _orderBy);
            }

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = _strSql;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(TipoServicoViewChildInfo.Get(dr));
                    }
                }
            }
            // A paged fetch with the flag set costs a second query for the total. An unpaged fetch
            // uses the number of rows just loaded.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                _totalRowCount = this.Count();
            }
        }
        #endregion
        #region TotalRowCount
        private int _totalRowCount;
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        #endregion
        #region GetById
        public static TipoServicoViewListInfo GetById(int id)
        {
            // The id is written as an unquoted number, for example "Id = 5".
            string filter = string.Format("Id = {0}", id);

            return Get(filter);
        }
        #endregion
        #region CommandsTemporarios
        /// <summary>
        /// Runs through DataPortal.Execute and returns the number of view rows matching the filter.
        /// An empty filter counts all rows.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count = 0;
            private string _filter = string.Empty;

            public int Count
            {
                get { return _count; }
            }

            public GetCountCommand(string filter)
            {
                this._filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.SivppConnection))
                {
                    cn.Open();
                    using (var cm = cn.CreateCommand())
                    {
                        string strSql = @"SELECT count(*) FROM dbo.TipoServicoView";

                        if (_filter != string.Empty)
                        {
                            strSql += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = strSql;

                        try
                        {
                            // Any exception from the query leaves Count at 0 instead of reaching
                            // the caller.
                            _count = (int)cm.ExecuteScalar();
                        }
                        catch
                        {
                            _count = 0;
                        }
                    }
                }
            }


        }
        #endregion
        #endregion
    }
}
