/*
 * Loads read-only lists of rows from the dbo.SIVPP_NotificacaoSmtp_View view through the CSLA data
 * portal. It can also return a row count or a single Id for the same filters. Every list factory
 * overload ends in Get(filter, sortOrder, rowStart, rowEnd), which packs its arguments into a
 * FilterCriteria and lets DataPortal_Fetch open a connection and hand it to ExecuteFetch.
 * ExecuteFetch builds a SELECT from the criteria, adds one NotificacaoSmtpViewChildInfo per row
 * and sets _totalRowCount, which TotalRowCount exposes for paging. GetCountCommand and
 * GetIdCommand each open their own connection and run one scalar query over the same WHERE text.
 * Filters are raw SQL condition text, passed directly or taken from ISearchBase.GetFilter.
 */
using System;
using Csla;
using System.Data.SqlClient;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.NotificacoesSmtp
{
    /// <summary>
    /// Lista somente de leitura for providing NotificacaoSmtpViewListInfo lists
    /// to UI objects.
    /// </summary>
    [Serializable()]
    public class NotificacaoSmtpViewListInfo : ReadOnlyListBase<NotificacaoSmtpViewListInfo, NotificacaoSmtpViewChildInfo>, Csla.Core.IReportTotalRowCount
    {

        #region constructors

        /// <summary>
        /// Private, so instances come only from the static factories, which go through the data
        /// portal and DataPortal_Fetch.
        /// </summary>
        private NotificacaoSmtpViewListInfo()
        {
            /* require use of factory methods */
        }

        #endregion

        #region factory methods
        /// <summary>
        /// HABITUAL - pattern.
        /// Retorna uma coleção NotificacaoSmtpViewListInfo com a informação resumida - NotificacaoSmtpViewListInfo.
        /// </summary>
        /// <returns>Uma coleção NotificacaoSmtpViewListInfo.</returns>
        public static NotificacaoSmtpViewListInfo Get(ISearchBase searchObject)
        {
            // The search object rebuilds its filter text on each call, so the list reflects the
            // criteria it holds at this moment.
            return Get(searchObject.GetFilter(), string.Empty);
        }


        public static NotificacaoSmtpViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }


        /// <summary>
        /// rowStart and rowEnd are row numbers counted from 1 and are handled in ExecuteFetch; a
        /// rowEnd of 0 turns paging off.
        /// </summary>
        public static NotificacaoSmtpViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }


        /// <summary>
        /// Recupera uma lista para bindings com propriedades de ordenação.
        /// </summary>
        public SortedBindingList<NotificacaoSmtpViewChildInfo> GetSortedList()
        {
            // Gives UI bindings a sortable view over this read-only list.
            return new SortedBindingList<NotificacaoSmtpViewChildInfo>(this);
        }


        /// <summary>
        /// Retorna o número de itens selecionados pelo filtro passado como parâmetro.
        /// </summary>
        /// <param name="searchObject">Objeto de busca.</param>
        /// <returns>Número de itens selecionados pela consulta passada como parâmetro.</returns>


        public static int GetCount(ISearchBase searchObject)
        {
            // Runs a separate COUNT query through GetCountCommand and loads no rows.
            return GetCount(searchObject.GetFilter());
        }


        /// <summary>
        /// Retorna o GUID do primeiro item da consulta passada como parâmetro.
        /// </summary>
        /// <param name="searchObject">Objeto de busca.</param>
        /// <returns>Primeiro GUID da consulta passada como parâmetro.</returns>


        public static Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }



        /// <summary>
        /// HABITUAL - pattern.
        /// Retorna uma coleção NotificacaoSmtpViewListInfo com a informação resumida - NotificacaoSmtpViewListInfo.
        /// </summary>
        /// <returns>Uma coleção NotificacaoSmtpViewListInfo.</returns>
        public static NotificacaoSmtpViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }


        /// <summary>
        /// Retorna o número de itens selecionados pelo filtro passado como parâmetro.
        /// </summary>
        /// <param name="filter">Filtro da consulta.</param>
        /// <returns>Número de itens selecionados pela consulta passada como parâmetro.</returns>


        public static int GetCount(string filter)
        {
            // DataPortal.Execute runs the command's DataPortal_Execute and returns the command
            // object, whose Count holds the result.
            GetCountCommand cmd = Csla.DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return cmd.Count;
        }


        /// <summary>
        /// Retorna o GUID do primeiro item da consulta passada como parâmetro.
        /// </summary>
        /// <param name="filter">Filtro da consulta.</param>
        /// <returns>Primeiro GUID da consulta passada como parâmetro.</returns>


        public static Guid GetId(string filter)
        {
            // Id is still Guid.Empty when the query finds no row.
            GetIdCommand cmd = Csla.DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
            return cmd.Id;
        }


        public static NotificacaoSmtpViewListInfo Get(string filter, string sortOrder)
        {
            // Bounds of 0, 0 ask for all matching rows; ExecuteFetch then sets TotalRowCount to
            // the number of items loaded.
            return Get(filter, sortOrder, 0, 0);
        }


        public static NotificacaoSmtpViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Only the sort text passes through FilterParser.Parse; the filter goes into the
            // criteria as given. The final true makes ExecuteFetch run an extra count query when a
            // page is requested.
            return DataPortal.Fetch<NotificacaoSmtpViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }
        #endregion

        #region data access portal

        /// <summary>
        /// Serializable because the data portal may move the criteria to wherever DataPortal_Fetch
        /// runs.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {

            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart = 0;
            /// <summary>
            /// A RowEnd of 0 or less means no paging; RowStart is compared only against 1.
            /// </summary>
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


        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are muted and the read-only flag is lifted so ExecuteFetch can call
            // Add. Both are set back after the connection is disposed.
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
                    // Open failures are wrapped together with the connection, so callers receive a
                    // DatabaseConnectionException instead of the provider's own error.
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }


        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string where = string.Empty;
            // An empty filter leaves out the WHERE clause, so every row of the view is selected.
            if (criteria.Filter != string.Empty)
            {
                where = " WHERE " + criteria.Filter;
            }

            string orderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                orderBy = " ORDER BY " + criteria.SortOrder;
            }

            string commandTextSelect = string.Empty;
            // Paging applies only when RowEnd is positive. For example, RowStart 1 and RowEnd 20
            // use a plain TOP 20. RowStart 21 and RowEnd 40 number the filtered rows by the sort
            // order and keep rows 21 through 40.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    commandTextSelect = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_NotificacaoSmtp_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, where, orderBy);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY inside OVER, so ORDER BY (SELECT NULL) stands
                    // in when no sort is given and the server chooses the order. A RowStart of 0
                    // acts like 1 here, because Row >= 0 matches every numbered row.
                    commandTextSelect = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_NotificacaoSmtp_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", orderBy != string.Empty ? orderBy : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                commandTextSelect = string.Format("SELECT * FROM dbo.SIVPP_NotificacaoSmtp_View WITH (NOLOCK) {0}{1}", where, orderBy);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = commandTextSelect;
                // CSLA's SafeDataReader hands default values in place of database nulls to the
                // child factory; each Read produces one child item.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(NotificacaoSmtpViewChildInfo.Get(dr));
                    }
                }
            }

            // With paging, the total comes from a separate count over the same filter, so it
            // covers all matches and not just the page. Without paging, the number of loaded items
            // is already the total. With paging and RetrieveTotalRowCount false, _totalRowCount
            // stays 0.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    // GetCount goes through the data portal again and opens a second connection
                    // while cn is still open.
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                _totalRowCount = Count;
            }
        }



        [Serializable()]
        private class GetCountCommand : Csla.CommandBase
        {
            /// <summary>
            /// Stays 0 if the scalar result is null.
            /// </summary>
            private int _count = 0;
            public int Count
            {
                get { return _count; }
            }

            private string _filter = string.Empty;


            public GetCountCommand(string filter)
            {
                this._filter = filter;
            }


            /// <summary>
            /// Uses the same WHERE text as ExecuteFetch, with no paging or sort, so the count
            /// matches what a full fetch would load.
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
                        string commandTextSelect = "SELECT count(*) FROM dbo.SIVPP_NotificacaoSmtp_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandTextSelect += " WHERE " + _filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = commandTextSelect;
                        object count = cm.ExecuteScalar();
                        if (count != null)
                        {
                            // COUNT(*) returns an SQL int, which unboxes directly to int.
                            _count = (int)count;
                        }
                    }
                }
            }
        }


        [Serializable()]
        private class GetIdCommand : Csla.CommandBase
        {
            public Guid Id
            {
                get { return _id; }
            }


            /// <summary>
            /// Guid.Empty signals that no row matched.
            /// </summary>
            Guid _id = Guid.Empty;
            private string _filter = string.Empty;


            public GetIdCommand(string filter)
            {
                this._filter = filter;
            }


            /// <summary>
            /// ExecuteScalar keeps only the first column of the first row. With several matches and
            /// no ORDER BY, which Id comes back depends on the order the server returns the rows.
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
                        string commandTextSelect = "SELECT Id FROM dbo.SIVPP_NotificacaoSmtp_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandTextSelect += " WHERE " + _filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = commandTextSelect;
                        object id = cm.ExecuteScalar();
                        if (id != null)
                        {
                            _id = (Guid)id;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Total number of matching rows for paging UIs, set by ExecuteFetch during the fetch.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        private int _totalRowCount;

        /// <summary>
        /// Scans the loaded items in order and throws ArgumentException, rather than returning
        /// null, when no item has the given Id.
        /// </summary>
        public NotificacaoSmtpViewChildInfo FindBy(Guid id)
        {
            foreach (NotificacaoSmtpViewChildInfo viewChildInfo in this)
            {
                if (viewChildInfo.Id.Equals(id))
                {
                    return viewChildInfo;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }
        /// <summary>
        /// Recupera a lista por Id através da chamada da propriedade.
        /// Realizar a chamada na coleção para buscar apenas um item específico pelo Id.
        ///  Exemplo: NotificacaoSmtpViewListInfo.GetById(IdDesejado)
        /// </summary>
        /// <param name="id">Id a ser procurado.</param>
        /// <returns>Lista com zero ou um e somente um item com o Id procurado</returns>
        public static NotificacaoSmtpViewListInfo GetById(Guid id)
        {
            // Builds an Id equality filter with FilterParser.Format and fetches without sort or
            // paging; the list is empty when no row matches.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }
    }
}
