/*
 * Loads rows of the order-item view into a read-only list through the CSLA data portal, with an
 * optional SQL filter, sort and row range. The static Get overloads build a FilterCriteria.
 * DataPortal_Fetch opens the connection, and ExecuteFetch builds the SELECT text, turns each
 * reader row into a child object and records the total row count. Two nested commands run
 * single-value queries on the same view: the Informe of the first matching row, and a row count
 * that ExecuteFetch also uses when paging.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Core;
using OtimizaCsla;

namespace SIVPP.Library.IntegracaoNotasFiscais
{
    [Serializable]
    public class FatuMaticItemPedidoViewListInfo : ReadOnlyListBase<FatuMaticItemPedidoViewListInfo, FatuMaticItemPedidoViewChildInfo>, IReportTotalRowCount
    {
        #region Propriedades

        /// <summary>
        /// Total number of rows matching the filter, not just the rows loaded; set at the end of
        /// ExecuteFetch.
        /// </summary>
        private int _totalRowCount = 0;

        #endregion

        /// <summary>
        /// Serializable so the data portal can carry it to DataPortal_Fetch. Filter and SortOrder
        /// are SQL text placed after WHERE and ORDER BY without parameters.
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
                this.Filter = filter;

                this.SortOrder = sortOrder;
                
                this.RowStart = rowStart;

                this.RowEnd = rowEnd;

                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #region Construtores

        private FatuMaticItemPedidoViewListInfo() 
        { /* require use of factory methods */ }
        
        #endregion

        #region Factory Methods

        /// <summary>
        /// Loads every matching row, unsorted and without paging.
        /// </summary>
        public static FatuMaticItemPedidoViewListInfo Get(string filter)
        {
            return FatuMaticItemPedidoViewListInfo.Get(filter, string.Empty);
        }

        public static FatuMaticItemPedidoViewListInfo Get(string filter, string sortOrder)
        {
            return FatuMaticItemPedidoViewListInfo.Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// The sort text passes through FilterParser.Parse before use, and RowEnd 0 means no
        /// paging. RetrieveTotalRowCount is always true here, so a paged fetch also runs the count
        /// query.
        /// </summary>
        public static FatuMaticItemPedidoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<FatuMaticItemPedidoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        [Serializable()]
        private class GetInformeCommand : CommandBase
        {

            private string _informe = string.Empty;
            public string Informe
            {
                get { return _informe; }
            }
            private string _filter;

            public GetInformeCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// ExecuteScalar returns the first column of the first row the server sends back. With
            /// no ORDER BY, that row is whichever comes first; with no rows the result is null and
            /// Informe stays empty.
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
                        string sql = "SELECT Informe FROM dbo.IntegracaoFatuMatic_PedidosItens_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            sql += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;

                        cm.CommandText = sql;

                        object result = cm.ExecuteScalar();
                        if (result != null)
                           _informe = (string)result;
                    }
                }
            }
        }

        public static string GetInforme(string filter)
        {
            return DataPortal.Execute<GetInformeCommand>(new GetInformeCommand(filter)).Informe;
        }

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count = 0;
            public int Count
            {
                get { return _count; }
            }
            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// count(*) comes back as an int, so the cast matches; an empty filter counts the whole
            /// view.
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
                        string sql = "SELECT count(*) FROM dbo.IntegracaoFatuMatic_PedidosItens_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            sql += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;

                        cm.CommandText = sql;

                        object result = cm.ExecuteScalar();
                        if (result != null)
                            _count = (int)result;
                    }
                }
            }
        }

        /// <summary>
        /// Goes through the data portal on its own connection; ExecuteFetch calls it only after its
        /// reader is closed.
        /// </summary>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Wraps this list in a sortable view rather than copying the items.
        /// </summary>
        public SortedBindingList<FatuMaticItemPedidoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<FatuMaticItemPedidoViewChildInfo>(this);
        }
        
        #endregion

        #region Override Methods
        
        /// <summary>
        /// CSLA calls this for DataPortal.Fetch with a FilterCriteria. While rows are added, the
        /// list is made writable and change events are turned off; both are restored afterwards, so
        /// callers get a read-only list with events on.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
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
            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
                filter = " WHERE " + criteria.Filter;

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
                sortOrder = " ORDER BY " + criteria.SortOrder;

            string sqlSelect = string.Empty;

            // A RowEnd above 0 turns on paging. A start at row 1 needs only TOP RowEnd. Any other
            // start, including 0, numbers the filtered rows with ROW_NUMBER and keeps Row between
            // RowStart and RowEnd.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    sqlSelect = string.Format(
                      "SELECT TOP {0} * " +
                      "FROM dbo.IntegracaoFatuMatic_PedidosItens_View WITH (NOLOCK) " +
                      "{1}{2}"
                      , criteria.RowEnd
                      , filter
                      , sortOrder);
                }
                else
                {
                    // ROW_NUMBER requires an ORDER BY, so ORDER BY (SELECT NULL) is used when no
                    // sort was given. RowStart 21 and RowEnd 40 keep rows 21 to 40, which is 20
                    // rows, and TOP 40 never cuts below that. The extra Row column is ignored
                    // because the child reads columns by name.
                    sqlSelect = string.Format(
                      "SELECT TOP {3} * " +
                      "FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, *   " +
                      "FROM dbo.IntegracaoFatuMatic_PedidosItens_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}"
                      , sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)"
                      , filter
                      , criteria.RowStart
                      , criteria.RowEnd);
                }
            }
            else
            {
                sqlSelect = string.Format(
                    "SELECT * " +
                    "FROM dbo.IntegracaoFatuMatic_PedidosItens_View WITH (NOLOCK) " +
                    "{0}{1}"
                    , filter
                    , sortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = sqlSelect;


                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        FatuMaticItemPedidoViewChildInfo itemPedidoViewChildInfo = FatuMaticItemPedidoViewChildInfo.Get(dr);
                        this.Add(itemPedidoViewChildInfo);
                    }
                }
            }

            // When paging, the total comes from a separate count with the same filter; otherwise
            // the number of loaded rows is already the total.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    this._totalRowCount = GetCount(criteria.Filter);
            }
            else
                this._totalRowCount = Count;
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Returns the first item whose padded Informe equals the argument exactly and
        /// case-sensitively, so a two-character key must be passed as "AB" plus two spaces. Throws
        /// ArgumentException when no item matches.
        /// </summary>
        public FatuMaticItemPedidoViewChildInfo FindBy(string informe)
        {

            foreach (FatuMaticItemPedidoViewChildInfo item in this)
            {

                if (item.Informe.Equals(informe ))
                    return item;

            }


            throw new ArgumentException("Elemento não encontrado na lista");

        }

        #endregion

        #region IReportTotalRowCount Members

        public int TotalRowCount
        {
            get { return this._totalRowCount; }
        }

        #endregion
    }
}
