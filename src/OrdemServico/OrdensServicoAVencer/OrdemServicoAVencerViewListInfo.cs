/*
 * Fetches a read-only list of service orders from the SIVPP_OrdensServicoAVencer view using
 * caller-supplied WHERE text, an optional ORDER BY and optional row-range paging. The Get
 * overloads chain down to one that sends a FilterCriteria through DataPortal.Fetch.
 * DataPortal_Fetch opens a connection and calls ExecuteFetch, which builds the SELECT, adds a
 * child per row and sets TotalRowCount. Nested commands read one NumeroOs or a row count from the
 * same view, and the TryGet methods report errors through a Mensagem instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIVPP.Library.OrdemServico.OrdensServicoAVencer
{
    [System.Serializable()]
    public class OrdemServicoAVencerViewListInfo : Csla.ReadOnlyListBase<OrdemServicoAVencerViewListInfo, OrdemServicoAVencerViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        private OrdemServicoAVencerViewListInfo()
        {
            /* require use of factory method */
        }

        #region Factory Methods

        /// <summary>
        /// Fetches every matching row unsorted, the same as Get(filter, string.Empty, 0, 0).
        /// </summary>
        public static OrdemServicoAVencerViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static OrdemServicoAVencerViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// A RowEnd of 0 or less means no paging. The sort text passes through FilterParser.Parse
        /// first. RetrieveTotalRowCount is always true here, so a paged fetch also runs the count
        /// query.
        /// </summary>
        public static OrdemServicoAVencerViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<OrdemServicoAVencerViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        // Com filtro por Numero O.s.
        public static OrdemServicoAVencerViewListInfo GetByNumeroOs(string numeroOs)
        {
            // The formatted condition becomes the whole WHERE clause, so the list holds every view
            // row with that NumeroOs, not necessarily just one.
            return Get(FilterParser.Format("NumeroOs = '{0}'", numeroOs));
        }

        /// <summary>
        /// Returns NumeroOs from the first row the filter matches, or an empty string when nothing
        /// matches. The value is read from the instance the data portal returns.
        /// </summary>
        public static string GetNumeroOs(string filter)
        {
            GetNumeroOsCommand cmd = new GetNumeroOsCommand(filter);
            cmd = DataPortal.Execute<GetNumeroOsCommand>(cmd);
            return cmd.NumeroOs;
        }

        [Serializable()]
        private class GetNumeroOsCommand : CommandBase
        {
            private string _filter = string.Empty;	// filter criteria
            private string _numeroOs = string.Empty;

			public string NumeroOs 
			{
                get { return _numeroOs; }
            }

            public GetNumeroOsCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// ExecuteScalar yields only the first column of the first row. The query has no ORDER
            /// BY, so with several matches the chosen NumeroOs depends on the order the server
            /// returns rows in.
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(Database.SivppConnection))
                {
                    // Abrindo conexão.
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        // Lançando uma exceção personalizada.
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (System.Data.SqlClient.SqlCommand cm = cn.CreateCommand())
                    {
                        string command = "SELECT NumeroOs FROM dbo.SIVPP_OrdensServicoAVencer WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            command += " WHERE " + _filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = command;

                        object returnValue = cm.ExecuteScalar();
                        if (returnValue != null)
                        {
                            _numeroOs = (string)returnValue;
                        }

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Counts the rows matching the filter text. ExecuteFetch also uses it to fill
        /// TotalRowCount for paged fetches.
        /// </summary>
        public static int GetCount(string filter)
        {
            GetCountCommand cmd = new GetCountCommand(filter);
            cmd = DataPortal.Execute<GetCountCommand>(cmd);
            return cmd.Count;
        }

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count = 0;
            public int Count
            {
                get { return _count; }
            }

            private string _filter = string.Empty;	// filter criteria

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(Database.SivppConnection))
                {
                    // Abrindo conexão.
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        // Lançando uma exceção personalizada.
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (System.Data.SqlClient.SqlCommand cm = cn.CreateCommand())
                    {
                        // count(*) always returns one int row, so the cast to int holds. An empty
                        // filter counts the whole view.
                        string command = "SELECT count(*) FROM dbo.SIVPP_OrdensServicoAVencer WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            command += " WHERE " + _filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = command;

                        object returnValue = cm.ExecuteScalar();
                        if (returnValue != null)
                        {
                            _count = (int)returnValue;
                        }

                        return;
                    }

                }
            }
        }

        /// <summary>
        /// Returns a CSLA sorted view wrapping this list, not a copy, so sorting the view leaves
        /// the list's own order unchanged.
        /// </summary>
        public SortedBindingList<OrdemServicoAVencerViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<OrdemServicoAVencerViewChildInfo>(this);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Called by the server-side DataPortal to retrieve data.
        /// </summary>
        /// <param name="criteria">
        /// Filter criteria and paging information.
        /// </param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // turn off list change events
            RaiseListChangedEvents = false;

            // this is all loaded up as one big "fetch", so by
            // turning off the IsReadOnly property here we can more
            // efficiently populate all those child collections
            IsReadOnly = false;

            // The connection lives only for this fetch and is disposed by the using block even if
            // ExecuteFetch throws. A failed Open is rethrown as Csla.DatabaseConnectionException.
            using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(Database.SivppConnection))
            {
                // Abrindo conexão.
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Lançando uma exceção personalizada.
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }

            // all done, turn back on the IsReadOnly property
            IsReadOnly = true;

            // turn on list change events
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Builds one of three SELECT texts from the criteria, runs it and appends a child per row.
        /// Example: Filter "X = 1", SortOrder "NumeroOs", RowStart 1 and RowEnd 20 give SELECT TOP
        /// 20 * ... WHERE X = 1 ORDER BY NumeroOs. RowStart 21 with RowEnd 40 instead numbers the
        /// filtered rows with ROW_NUMBER ordered by NumeroOs and keeps rows 21 to 40.
        /// </summary>
        private void ExecuteFetch(System.Data.SqlClient.SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            // Filter and sort arrive as SQL fragments and are inserted as written, so each must be
            // valid for this view. Empty strings leave the clause out entirely.
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string commandText = string.Empty;

            if (criteria.RowEnd > 0)
            {
                // The first page needs no row numbering, because TOP RowEnd over the filtered,
                // sorted rows already yields rows 1 to RowEnd.
                if (criteria.RowStart == 1)
                {
                    commandText = String.Format("SELECT TOP {0} * FROM dbo.SIVPP_OrdensServicoAVencer WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY inside OVER, so with no sort order the rows are
                    // numbered by ORDER BY (SELECT NULL), which imposes no particular order. When
                    // RowStart is at least 1, the Row range holds at most RowEnd rows, so TOP
                    // RowEnd never trims it.
                    commandText = String.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_OrdensServicoAVencer WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // No paging requested, so every matching row is read in the given sort order, if
                // any.
                commandText = String.Format("SELECT * FROM dbo.SIVPP_OrdensServicoAVencer WITH (NOLOCK) {0}{1}",
                    filter, sortOrder);
            }


            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = commandText;

                using (SafeDataReader dataReader = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dataReader.Read())
                    {
                        Add(OrdemServicoAVencerViewChildInfo.Get(dataReader));
                    }
                }
            }

            // A paged fetch needs the full match count, so it runs a separate count query with the
            // same filter. An unpaged fetch already holds every match, so Count is used. If a page
            // is requested with RetrieveTotalRowCount false, TotalRowCount stays 0.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount) _totalRowCount = GetCount(criteria.Filter);   //Recuperando o totalRowCount.
            }
            else
            {
                _totalRowCount = this.Count;
            }

        }
        #endregion

        #region Pseudo-Child Members

        /// <summary>
        /// Scans in list order and returns the first child whose NumeroOs equals the argument,
        /// using ordinal, case-sensitive comparison. If nothing matches it throws ArgumentException
        /// rather than returning null.
        /// </summary>
        public OrdemServicoAVencerViewChildInfo FindBy(string numeroOs)
        {
            foreach (OrdemServicoAVencerViewChildInfo item in this)
            {
                if (item.NumeroOs.Equals(numeroOs)) return item;
            }

            // nothing matched, so throw an exception
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region " Controle de Paginação "

        /// <summary>
        /// Filled by ExecuteFetch and exposed through TotalRowCount for CSLA's
        /// IReportTotalRowCount.
        /// </summary>
        int _totalRowCount = 0;

        /// <summary>
        /// Total de registros que satisfazem um determinado critério de pesquisa(desconsiderando a paginação).
        /// </summary>
        /// <returns></returns>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        /// <summary>
        /// Criteria object carried through the data portal to DataPortal_Fetch. RowEnd of 0 or less
        /// disables paging, and RowStart matters only when RowEnd is above 0.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd,
                bool retrieveTotalRowCount)
            {
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }
        #endregion

        #region "Métodos TryGet"

        #region TryGet

        /// <summary>
        /// Returns a Mensagem instead of throwing. On success businessObject holds the list. On any
        /// exception it stays null, and the exception goes to ExceptionHandlerBlock.CatchGetBlock,
        /// which gets the Mensagem by ref to record the error.
        /// </summary>
        public static Mensagem TryGet(string filter, out OrdemServicoAVencerViewListInfo businessObject)
        {
            Mensagem ret = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = OrdemServicoAVencerViewListInfo.Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }

            return ret;
        }
        #endregion

        #region TryGet com Ordenacao

        /// <summary>
        /// Same pattern as the filter-only TryGet, passing the sort order on to Get.
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder,
            out OrdemServicoAVencerViewListInfo businessObject)
        {
            Mensagem ret = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = OrdemServicoAVencerViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }

            return ret;
        }
        #endregion

        #region TryGet com Ordenacao e Paginação
        /// <summary>
        /// Same pattern, passing sort and row range to the paged Get. A RowEnd of 0 or less fetches
        /// all rows.
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd,
            out OrdemServicoAVencerViewListInfo businessObject)
        {
            Mensagem ret = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = OrdemServicoAVencerViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }

            return ret;
        }

        #endregion

        #region TryGetByNumeroOs
        /// <summary>
        /// Same pattern around GetByNumeroOs. businessObject stays null when an exception is
        /// caught.
        /// </summary>
        public static Mensagem TryGetByNumeroOs(string numeroOs,
            out OrdemServicoAVencerViewListInfo businessObject)
        {
            Mensagem ret = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = OrdemServicoAVencerViewListInfo.GetByNumeroOs(numeroOs);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }

            return ret;
        }
        #endregion

        #region TryGetCount
        /// <summary>
        /// Same pattern around GetCount. count stays 0 when an exception is caught, so callers must
        /// check the Mensagem to tell a failure from an empty result.
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem ret = new Mensagem();
            count = 0;

            try
            {
                count = OrdemServicoAVencerViewListInfo.GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }

            return ret;
        }
        #endregion

        #endregion

    }
}
