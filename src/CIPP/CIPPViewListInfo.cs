/*
 * Loads a read-only list of rows from dbo.SIVPP_CIPP_View, or just a row count or a single Id, for
 * a text filter. The public factories turn a search object or a key into a filter string and an
 * optional sort order, then reach a private Get that passes a FilterCriteria to DataPortal.Fetch.
 * DataPortal_Fetch opens the connection, and ExecuteFetch builds the SELECT, with optional row
 * paging, and adds one CIPPViewChildInfo per row. When a page is asked for, GetCountCommand runs a
 * second query for the full match count. The Try methods catch any failure and return it as a
 * Mensagem.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIVPP.Library.CIPP
{
    /// <summary>
    /// IReportTotalRowCount lets paging controls read TotalRowCount, which can exceed Count when
    /// only one page was loaded.
    /// </summary>
    [Serializable()]
    public class CIPPViewListInfo : ReadOnlyListBase<CIPPViewListInfo, CIPPViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Business Methods

        /// <summary>
        /// Set in ExecuteFetch: the full count for a paged load, else the number of rows loaded.
        /// </summary>
        private int _totalRowCount;

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }		
		
        #endregion
        #region Factory Methods

        /// <summary>
        /// No sort order: rows come back in whatever order the server returns them.
        /// </summary>
        public static CIPPViewListInfo Get(ISearchBase searchObject)
        {
            return CIPPViewListInfo.Get(searchObject.GetFilter(), string.Empty);
        }

        public static CIPPViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return CIPPViewListInfo.Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// rowStart and rowEnd are 1-based row numbers after sorting; rowEnd 0 loads all rows and
        /// ignores rowStart.
        /// </summary>
        public static CIPPViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return CIPPViewListInfo.Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }   

        /// <summary>
        /// Private so lists are created only by the factory methods through the data portal.
        /// </summary>
        private CIPPViewListInfo()
        { /* require use of factory method */
        }
        #endregion
        #region SortedList

        /// <summary>
        /// SortedBindingList wraps this list for sorted binding without reordering its items.
        /// </summary>
        public SortedBindingList<CIPPViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<CIPPViewChildInfo>(this);
        }   
        #endregion
        #region Factory Methods

        private static CIPPViewListInfo Get(string filter)
        {
            return CIPPViewListInfo.Get(filter, string.Empty);
        }

        /// <summary>
        /// Runs only the count query, without loading any rows.
        /// </summary>
        public static int GetCount(ISearchBase searchObject)
        {
            return CIPPViewListInfo.GetCount(searchObject.GetFilter());
        }

        private static int GetCount(string filter)
        {
            return  DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Returns Guid.Empty when nothing matches; with several matches, the Id of the first row
        /// the server returns.
        /// </summary>
        public static Guid GetId(ISearchBase searchObject)
        {
            return CIPPViewListInfo.GetId(searchObject.GetFilter());
        }

        private static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        /// <summary>
        /// Row range 0, 0 means no paging: ExecuteFetch loads every matching row.
        /// </summary>
        private static CIPPViewListInfo Get(string filter, string sortOrder)
        {
            return CIPPViewListInfo.Get(filter, sortOrder, 0, 0);
        }

        private static CIPPViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The last argument, true, makes a paged load also fetch the total row count.
            return DataPortal.Fetch<CIPPViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Called by DataPortal.Fetch with the criteria built in Get.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List events are off during loading so binding does not react to each Add; read-only
            // is lifted because Add is refused on a read-only list.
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
                    // A failure to open is wrapped with the connection before any query runs.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }

            // Back to read-only with events on once all rows are in.
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Builds the SQL from the criteria, reads the rows, then sets _totalRowCount.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string whereClausule = string.Empty;

            // An empty filter means no WHERE clause, so the whole view is read.
            if (criteria.Filter != string.Empty)
            {
                whereClausule = " WHERE " + criteria.Filter;
            }

            string orderByClausule = string.Empty;
            
            if (criteria.SortOrder != string.Empty)
            {
                orderByClausule = " ORDER BY " + criteria.SortOrder;
            }

            string commandText = string.Empty;

            // Paging happens only when RowEnd is positive.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    // First page: TOP RowEnd is enough, e.g. RowStart 1, RowEnd 20 gives the first
                    // 20 rows.
                    commandText = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_CIPP_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, whereClausule, orderByClausule);
                }
                else
                {
                    // Later pages number the sorted rows and keep those between RowStart and
                    // RowEnd; e.g. RowStart 21, RowEnd 40 keeps rows 21 to 40, which is 20 rows,
                    // under a TOP 40 limit.
                    commandText = string.Format(
                        "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_CIPP_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        orderByClausule != string.Empty ? orderByClausule : " ORDER BY (SELECT NULL)", whereClausule, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // Not paged: one plain SELECT with the optional WHERE and ORDER BY.
                commandText = string.Format("SELECT * FROM dbo.SIVPP_CIPP_View WITH (NOLOCK) {0}{1}", whereClausule, orderByClausule);
            }

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = commandText;
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    // Each row becomes a CIPPViewChildInfo; the reader is on the row when Get is
                    // called.
                    while (dr.Read())
                    {
                        this.Add(CIPPViewChildInfo.Get(dr));
                    }
                }
            }

            // A paged load holds one page, so the total comes from a separate count query with the
            // same filter.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                // Not paged: every match is loaded, so Count is already the total.
                _totalRowCount = this.Count;
            }
        }    
        #endregion
        #region Find Methods

        /// <summary>
        /// Linear scan returning the first item with the Id; throws ArgumentException when none
        /// matches.
        /// </summary>
        public CIPPViewChildInfo FindBy(Guid id)
        {
            foreach (CIPPViewChildInfo obj in this)
            {
                if (obj.Id.Equals(id))
                {
                    return obj;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion
        #region VALUE PROPERTIES


        #endregion
        #region User code Methods

        public static CIPPViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// An empty string throws IndexOutOfRangeException on the first character.
        /// </summary>
        public static CIPPViewListInfo GetByCippNumero(string numeroCipp)
        {
            string cipNumero;
            // Starts with a digit: the whole text must parse as Int32, and the round trip drops
            // leading zeros, e.g. "000123" gives "123".
            if (Char.IsNumber(numeroCipp.ToCharArray()[0]))
                cipNumero = Convert.ToInt32(numeroCipp).ToString();
            else
            {
                // Otherwise the prefix is found, its first occurrence removed, and the rest
                // parsed, e.g. prefix "X" with "X0042" gives "X42"; a non-numeric rest throws
                // FormatException.
                var prefixoCippTemp = SIVPP.Library.Controle.ControleCIPP.ControleCIPPInclusaoSequencia.EncontrarPrefixoNumeroCipp(numeroCipp.ToCharArray());
                cipNumero = prefixoCippTemp + Convert.ToInt32(numeroCipp.Remove(numeroCipp.IndexOf(prefixoCippTemp), prefixoCippTemp.Length));
            }

            // Matches either the text as typed or the normalized form, sorted by DataInspecao.
            return Get(FilterParser.Format("NumeroCIPP like '%{0}%' Or NumeroCIPP like '%{1}%'", numeroCipp, cipNumero), "DataInspecao");
        }

        public static CIPPViewListInfo GetByOrdemServicoId(Guid ordemServicoId)
        {
            String filtro = FilterParser.Format("SIVPP_OrdensServicoId = '{0}'", ordemServicoId);

            // Newest first by AberturaDataHora, then by DataInspecao.
            String ordenacao = "AberturaDataHora desc, DataInspecao desc";
            return Get(filtro, ordenacao);
        }

        public static CIPPViewListInfo GetByEquipamentoId(Guid equipamentoId)
        {
            return Get(FilterParser.Format("SIVPP_EquipamentosId = '{0}'", equipamentoId));
        }

        public static CIPPViewListInfo GetByOrdemServicoItemId(Guid ordemServicoItemId)
        {
            return Get(FilterParser.Format("SIVPP_OrdensServicoItensId = '{0}'", ordemServicoItemId));
        }

        public static CIPPViewListInfo GetByInspecaoId(Guid inspecaoId)
        {
            return Get(FilterParser.Format("SIVPP_InspecaoId = '{0}'", inspecaoId));
        }

        public static CIPPViewListInfo GetByLacreNumero(String numeroLacre)
        {
            // numeroLacre must parse as Int32 or FormatException is thrown; e.g. "0050" also
            // matches on "50".
            return Get(FilterParser.Format("NumeroLacre like '%{0}%' Or NumeroLacre like '%{1}%'", numeroLacre, Convert.ToInt32(numeroLacre)), "DataInspecao");
        }

        /// <summary>
        /// On any exception, businessObject stays null and ExceptionHandlerBlock fills msg; callers
        /// check the returned Mensagem or the null.
        /// </summary>
        public static Mensagem TryGetByCippNumero(String numeroCIPP, out CIPPViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetByCippNumero(numeroCIPP);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }

            return msg;
        }

        public static Mensagem TryGetByLacreNumero(String numeroLacre, out CIPPViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetByLacreNumero(numeroLacre);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }

            return msg;
        }

        public static Mensagem TryGetByInspecaoId(Guid inspecaoId, out CIPPViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetByInspecaoId(inspecaoId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }

            return msg;
        }

        #endregion
        #region Criteria

        /// <summary>
        /// Serializable because the data portal carries it to DataPortal_Fetch; RowEnd 0 means no
        /// paging.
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
        #endregion
        #region Command Methods

        /// <summary>
        /// Returns the number of view rows matching the filter; an empty filter counts all rows.
        /// </summary>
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
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string commandText = "SELECT count(*) FROM dbo.SIVPP_CIPP_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = commandText;
                        object result = cmd.ExecuteScalar();

                        // count(*) comes back as an int, so the direct cast holds; _count stays 0
                        // if ExecuteScalar gives null.
                        if (result != null)
                        {
                            _count = (int)result;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the Id from the first row the query yields for the filter, or Guid.Empty when
        /// there is none.
        /// </summary>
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

                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string commandText = "SELECT Id FROM dbo.SIVPP_CIPP_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = commandText;
                        // ExecuteScalar reads the first column of the first row; no row gives
                        // null, which leaves _id as Guid.Empty.
                        object result = cmd.ExecuteScalar();

                        if (result != null)
                        {
                            _id = (Guid)result;
                        }
                    }
                }
            }
        }
        #endregion

    }
}
