/*
 * Loads a read-only list of ParametroAlterDataViewChildInfo rows from
 * dbo.SIVPP_Parametros_AlterData_View. Every public Get, GetById and GetByEmpresaId call ends in
 * the private Get(filter, sortOrder, rowStart, rowEnd), which sends a FilterCriteria through the
 * CSLA data portal to DataPortal_Fetch. ExecuteFetch then builds the SQL with an optional WHERE,
 * an optional ORDER BY and an optional row window, adds one child per row, and sets TotalRowCount.
 * Two nested commands run scalar queries against the same view, one for a row count and one for an
 * Id. The TryGet methods turn exceptions into a Mensagem, and the last two methods summarize
 * integration settings across the loaded rows.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Data;
using System.Data.SqlClient;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIVPP.Library.ParametrosAlterData
{
    /// <summary>
    /// Serializable for data portal transport; IReportTotalRowCount exposes TotalRowCount, which
    /// ExecuteFetch fills.
    /// </summary>
    [Serializable()]
    public class ParametroAlterDataViewListInfo : ReadOnlyListBase<ParametroAlterDataViewListInfo, ParametroAlterDataViewChildInfo>, IReportTotalRowCount
    {
        public static ParametroAlterDataViewListInfo Get(ISearchBase searchObject)
        {
            // The text from GetFilter is placed after WHERE exactly as given; an empty filter
            // selects every row of the view.
            return Get(searchObject.GetFilter(), string.Empty);
        }

        public static ParametroAlterDataViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// rowStart and rowEnd are 1-based and inclusive, matching ROW_NUMBER in ExecuteFetch. A
        /// rowEnd of 0 turns paging off.
        /// </summary>
        public static ParametroAlterDataViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Wraps this list in a SortedBindingList so callers can sort it without reordering the
        /// list itself.
        /// </summary>
        public SortedBindingList<ParametroAlterDataViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<ParametroAlterDataViewChildInfo>(this);
        }

        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        public static Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }

        private ParametroAlterDataViewListInfo() { /* Require use of factory method */ }

        private static ParametroAlterDataViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static ParametroAlterDataViewListInfo GetById(Guid id)
        {
            // The filter compares Id against the Guid's string form, so the list holds at most the
            // rows whose Id matches.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static ParametroAlterDataViewListInfo GetByEmpresaId(Guid empresaId)
        {
            return Get(FilterParser.Format("Principal_EmpresasId = '{0}'", empresaId.ToString()));
        }

        /// <summary>
        /// The command comes back from DataPortal.Execute, so Count is read from the returned
        /// instance rather than from cmd as first built.
        /// </summary>
        private static int GetCount(string filter)
        {
            GetCountCommand cmd = new GetCountCommand(filter);
            cmd = Csla.DataPortal.Execute<GetCountCommand>(cmd);
            return cmd.Count;
        }

        private static Guid GetId(string filter)
        {
            GetIdCommand cmd = new GetIdCommand(filter);
            cmd = Csla.DataPortal.Execute<GetIdCommand>(cmd);
            return cmd.Id;
        }

        private static ParametroAlterDataViewListInfo Get(string filter, string sortOrder)
        {
            // A row window of 0, 0 means no paging; ExecuteFetch then loads every matching row and
            // sets TotalRowCount to the number loaded.
            return Get(filter, sortOrder, 0, 0);
        }

        private static ParametroAlterDataViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort text goes through FilterParser.Parse before it is stored, and
            // RetrieveTotalRowCount is always true on this path.
            return Csla.DataPortal.Fetch<ParametroAlterDataViewListInfo>
                (new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Carries the query settings across the data portal, so it must stay Serializable.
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
            private string _filter = string.Empty;
            private int _count;
            public int Count
            {
                get { return _count; }
            }

            public GetCountCommand(string filter)
            {
                this._filter = filter;
            }

            /// <summary>
            /// Opens its own connection and wraps an open failure in DatabaseConnectionException.
            /// It then counts view rows with the same optional WHERE used by the fetch; the NOLOCK
            /// hint reads without taking shared locks.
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
                        string sql = "SELECT count(*) FROM dbo.SIVPP_Parametros_AlterData_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            sql += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;

                        object result = cm.ExecuteScalar();
                        // SQL Server returns count(*) as int, which matches the cast. A null
                        // result leaves Count at 0.
                        if (result != null)
                            _count = (int)result;
                    }
                }
            }
        }

        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private string _filter = string.Empty;
            private Guid _id = Guid.Empty;
            public Guid Id
            {
                get
                {
                    return _id;
                }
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
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sql = "SELECT Id FROM dbo.SIVPP_Parametros_AlterData_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            sql += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;

                        // ExecuteScalar takes the first column of the first row, so when several
                        // rows match, only one Id comes back, and with no ORDER BY which one is
                        // unspecified. When no row matches, Id stays Guid.Empty.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                            _id = (Guid)result;
                    }
                }
            }
        }

        #region DataPortal

        private void DataPortal_Fetch(FilterCriteria criteria)
        {

            // List-changed events are paused and IsReadOnly is lifted so that Add works while
            // loading; both are restored once the connection is closed.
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
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string strFilter = string.Empty;
            if (criteria.Filter != string.Empty)
                strFilter = " WHERE " + criteria.Filter;

            string strOrderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
                strOrderBy = " ORDER BY " + criteria.SortOrder;

            string strSql = string.Empty;

            // There are three SQL shapes. RowEnd 0 loads every matching row. RowStart 1 uses TOP
            // RowEnd. Any other start numbers rows with ROW_NUMBER and keeps those from RowStart
            // to RowEnd. Example: 21 and 40 returns rows 21 to 40. A RowStart of 0 takes this
            // branch as well and returns rows 1 to RowEnd.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    strSql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_Parametros_AlterData_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd,
                        strFilter,
                        strOrderBy);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY inside OVER, so "ORDER BY (SELECT NULL)" fills
                    // in when no sort is given; in that case the row numbering has no defined
                    // order.
                    strSql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Parametros_AlterData_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        strOrderBy != string.Empty ? strOrderBy : " ORDER BY (SELECT NULL)",
                        strFilter,
                        criteria.RowStart,
                        criteria.RowEnd);
                }
            }
            else
            {
                strSql = string.Format("SELECT * FROM dbo.SIVPP_Parametros_AlterData_View WITH (NOLOCK) {0}{1}",
                    strFilter,
                    strOrderBy);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = strSql;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each pass builds a child from the reader's current row; the child does
                        // not advance the reader.
                        Add(ParametroAlterDataViewChildInfo.Get(dr));
                    }
                }
            }

            // A paged load counts the full filtered set with a separate GetCount query, which
            // opens its second connection through the data portal. An unpaged load simply uses the
            // number of rows loaded. A paged load with RetrieveTotalRowCount false leaves
            // TotalRowCount at 0.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                _totalRowCount = this.Count;
            }
        }

        private int _totalRowCount;
        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }

        #endregion

        /// <summary>
        /// Linear scan that returns the first item with a matching Id. When no item matches, it
        /// throws ArgumentException instead of returning null.
        /// </summary>
        public ParametroAlterDataViewChildInfo FindBy(Guid id)
        {
            foreach (ParametroAlterDataViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #region Exception Handling - TryGet

        /// <summary>
        /// Does not let the Get exception escape. On failure, businessObject stays null and the
        /// exception is handed to ExceptionHandlerBlock.CatchGetBlock together with the returned
        /// Mensagem. The filter here is raw SQL text, not an ISearchBase.
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, out ParametroAlterDataViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryGetById(Guid id, out ParametroAlterDataViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryGetByEmpresaId(Guid empresaId, out ParametroAlterDataViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetByEmpresaId(empresaId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Returns the smallest non-zero IntegrarDadosIntervaloMinutos across the rows, converted
        /// to milliseconds. Values of 0 and values above 1440 never replace the starting 1440.
        /// Example: rows with 0, 30 and 2000 give 30 * 60 * 1000 = 1,800,000. An empty list gives
        /// 86,400,000.
        /// </summary>
        public int IntegrarDadosIntervalo()
        {
            int intervalEmMinutos = 1440;
            foreach (var item in this)
            {
                if (item.IntegrarDadosIntervaloMinutos != 0
                    && intervalEmMinutos > item.IntegrarDadosIntervaloMinutos)
                {
                    intervalEmMinutos = item.IntegrarDadosIntervaloMinutos;
                }
            }
            return intervalEmMinutos * 60 * 1000;
        }

        /// <summary>
        /// True as soon as any row has UtilizarIntegracao set; an empty list returns false.
        /// </summary>
        public bool UtilizaIntegracao()
        {
            foreach (var item in this)
            {
                if (item.UtilizarIntegracao)
                    return true;
            }

            return false;
        }

        #endregion
    }
}
