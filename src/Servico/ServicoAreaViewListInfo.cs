/*
 * Loads read-only, optionally paged lists of rows from the SIVPP_ServicosAreas_View database view,
 * and also answers single-Id and row-count queries against the same view. The static Get overloads
 * all end in one DataPortal fetch carrying a FilterCriteria. Its DataPortal_Fetch opens a
 * connection and hands it to ExecuteFetch, which builds the SELECT from the caller's filter and
 * sort text, fills the list and sets TotalRowCount. GetId and GetCount run small command objects,
 * each opening its own connection. The Try wrappers call these factories and pass any exception,
 * with the Mensagem they return, to ExceptionHandlerBlock.CatchGetBlock instead of letting it
 * propagate.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;
using CoreLibrary.Business;

namespace SIVPP.Library.Servico
{
    [Serializable()]
    public class ServicoAreaViewListInfo : ReadOnlyListBase<ServicoAreaViewListInfo, ServicoAreaViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Construtor

        /// <summary>
        /// Private, so instances come only from the DataPortal through the static factories.
        /// </summary>
        private ServicoAreaViewListInfo()
        { }
        #endregion

        #region Factory Methods

        public static ServicoAreaViewListInfo Get(string filter)
        {
            // Delegates with an empty sort order and, through the next overload, no paging.
            return Get(filter, String.Empty);
        }

        public static ServicoAreaViewListInfo Get(string filter, string sortOrder)
        {
            // A rowStart and rowEnd of 0 select the unpaged path in ExecuteFetch: every matching
            // row is read, and TotalRowCount becomes the number of rows loaded.
            return Get(filter, sortOrder, 0, 0);
        }

        public static ServicoAreaViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort text goes through FilterParser.Parse before being stored.
            // RetrieveTotalRowCount is always true here, so a paged fetch also runs GetCount with
            // the same filter.
            return DataPortal.Fetch<ServicoAreaViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static ServicoAreaViewListInfo GetById(Guid id)
        {
            // Builds an Id equality filter; the result is still a list, and it is empty when no
            // row matches.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static Guid GetId(string filter)
        {
            // The command's Id stays Guid.Empty when the query yields no row.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static int GetCount(string filter)
        {
            // Runs count(*) with the same filter text that ExecuteFetch uses, without sort or
            // paging.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }
        #endregion

        #region Factory Helper Classes

        /// <summary>
        /// Serializable so it can travel through the DataPortal; it carries the fetch arguments
        /// unchanged into DataPortal_Fetch.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {

            #region Campos

            public string Filter = String.Empty;
            public string SortOrder = String.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            #endregion

            #region Construtor

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }

            #endregion

        }

        /// <summary>
        /// Command object run through DataPortal.Execute; the result is read back from Count on the
        /// instance the portal returns.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            #region Campos

            private int _count;
            public int Count
            {
                get { return _count; }
            }

            private string _filter = String.Empty;

            #endregion

            #region Construtor

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            #endregion

            #region MÃ©todos

            /// <summary>
            /// A failure to open the connection is rethrown as DatabaseConnectionException,
            /// wrapping the connection and the original exception.
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (SqlConnection connection = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        connection.Open();
                    }
                    catch (System.Exception ex)
                    {
                        throw new DatabaseConnectionException(connection, ex);
                    }

                    using (SqlCommand cm = connection.CreateCommand())
                    {
                        string comandoSql = "SELECT count(*) FROM dbo.SIVPP_ServicosAreas_View WITH (NOLOCK)";
                        // The filter text is appended as-is after WHERE; an empty filter counts
                        // the whole view.
                        if (_filter != String.Empty)
                        {
                            comandoSql += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = comandoSql;

                        // count(*) returns one row, so the null check only guards the cast; SQL
                        // Server returns count(*) as an int.
                        object contagem = cm.ExecuteScalar();
                        if (contagem != null)
                        {
                            _count = (int)contagem;
                        }
                    }
                }
            }

            #endregion

        }

        /// <summary>
        /// Command object returning the Id of the first row that the filtered query yields.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            #region Campos

            private string _filter;

            private Guid _id = Guid.Empty;
            public Guid Id
            {
                get { return _id; }
            }

            #endregion

            #region Construtor

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            #endregion

            #region MÃ©todos

            protected override void DataPortal_Execute()
            {
                using (SqlConnection connection = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        connection.Open();
                    }
                    catch (System.Exception ex)
                    {
                        throw new DatabaseConnectionException(connection, ex);
                    }

                    using (SqlCommand cm = connection.CreateCommand())
                    {
                        string comandoSql = "SELECT Id FROM dbo.SIVPP_ServicosAreas_View WITH (NOLOCK)";
                        if (_filter != String.Empty)
                        {
                            comandoSql += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = comandoSql;

                        // ExecuteScalar reads the first column of the first row. There is no ORDER
                        // BY, so which row comes first when several match is up to the server.
                        // With no rows it returns null, and Id stays Guid.Empty.
                        object id = cm.ExecuteScalar();
                        if (id != null)
                        {
                            _id = (Guid)id;
                        }
                    }
                }
            }

            #endregion

        }
        #endregion

        #region Data Access

        /// <summary>
        /// Called by the DataPortal for every Get; the FilterCriteria parameter type selects this
        /// method.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // The list is read-only to callers, so that flag is lifted while rows are added.
            // List-change events are muted so bound controls see no event per row, and both flags
            // are restored after loading.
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
                    throw new DatabaseConnectionException(cn, ex);
                }

                // ExecuteFetch works on the already open connection; the using block closes it
                // afterwards.
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = String.Empty;
            if (criteria.Filter != String.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string ordenation = String.Empty;
            if (criteria.SortOrder != String.Empty)
            {
                ordenation = " ORDER BY " + criteria.SortOrder;
            }

            string comandoSql = String.Empty;
            // There are three query shapes. If RowEnd is 0 or less, the whole filtered, sorted
            // view is read. If RowStart is 1, TOP RowEnd is taken with the filter and order.
            // Otherwise ROW_NUMBER numbers the filtered rows and keeps RowStart..RowEnd inclusive,
            // so RowStart 11 and RowEnd 20 return rows 11 to 20, ten rows.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    comandoSql = String.Format(
                        "SELECT TOP {0} * FROM dbo.SIVPP_ServicosAreas_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd,
                        filter,
                        ordenation);
                }
                else
                {
                    // ROW_NUMBER requires an ORDER BY inside OVER, so with no sort order ORDER BY
                    // (SELECT NULL) is supplied, which leaves the numbering order to the server. A
                    // RowStart of 0 also lands here and behaves like 1, since numbering starts at
                    // 1. The result carries the extra Row column.
                    comandoSql = String.Format(
                        "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_ServicosAreas_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        ordenation != String.Empty ? ordenation : " ORDER BY (SELECT NULL)",
                        filter,
                        criteria.RowStart,
                        criteria.RowEnd);
                }
            }
            else
            {
                comandoSql = String.Format("SELECT * FROM dbo.SIVPP_ServicosAreas_View WITH (NOLOCK) {0}{1}", filter, ordenation);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = comandoSql;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each reader row becomes one child through ServicoAreaViewChildInfo.Get.
                        this.Add(ServicoAreaViewChildInfo.Get(dr));
                    }
                }
            }

            // For paged fetches the total comes from a separate count query with the same filter,
            // so it can exceed Count. Unpaged fetches just use the number of rows loaded.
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
        #endregion

        #region Migrado do nível 4

        /// <summary>
        /// Returns a SortedBindingList built over this list, for sorted display.
        /// </summary>
        public SortedBindingList<ServicoAreaViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<ServicoAreaViewChildInfo>(this);
        }

        #endregion

        #region Encontrar por
        		
		/// <summary>
		/// A linear scan that returns the first item whose AreaId matches, or null when none does.
		/// </summary>
		public ServicoAreaViewChildInfo FindByAreaId(Guid areaId)
		{
			foreach (ServicoAreaViewChildInfo item in this)
			{
				if (item.AreaId.Equals(areaId))
				{
					return item;
				}
			}
            return null;
		}		
		#endregion

        #region Paginação

        /// <summary>
        /// Set only by ExecuteFetch and exposed through Csla.Core.IReportTotalRowCount, so paging
        /// consumers can read the full count.
        /// </summary>
        int _totalRowCount;
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Aplications Exceptions

        /// <summary>
        /// Each TryGet variant sets the out object to null, calls the matching factory, and hands
        /// any exception with the Mensagem to ExceptionHandlerBlock.CatchGetBlock. On failure the
        /// out value stays null, and the Mensagem is returned either way.
        /// </summary>
        public static Mensagem TryGet(string filter, out ServicoAreaViewListInfo businessObject)
        {
            Mensagem resultado = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = ServicoAreaViewListInfo.Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
            }

            return resultado;
        }

        public static Mensagem TryGet(
            string filter, 
            string sortOrder, 
            out ServicoAreaViewListInfo businessObject)
        {
            Mensagem resultado = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = ServicoAreaViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
            }

            return resultado;
        }

        public static Mensagem TryGet(
            string filter,
            string sortOrder, 
            int rowStart,
            int rowEnd,
            out ServicoAreaViewListInfo businessObject)
        {
            Mensagem resultado = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = ServicoAreaViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
            }

            return resultado;
        }

        public static Mensagem TryGetById(Guid id, out ServicoAreaViewListInfo businessObject)
        {
            Mensagem resultado = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = ServicoAreaViewListInfo.GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
            }

            return resultado;
        }

        /// <summary>
        /// count stays 0 when GetCount throws.
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem resultado = new Mensagem();
            count = 0;

            try
            {
                count = ServicoAreaViewListInfo.GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
            }

            return resultado;
        }
        #endregion

        #region Busca

        /// <summary>
        /// Filters by ServicoId only, so inactive rows are included, and orders by Ordem ascending.
        /// </summary>
        public static Mensagem TryGetPorServicoId(Guid servicoId, out ServicoAreaViewListInfo businessObject)
        {
            Mensagem resultado = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = ServicoAreaViewListInfo.Get(String.Format("ServicoId = '{0}'", servicoId), "Ordem asc");
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
            }

            return resultado;
        }

        /// <summary>
        /// Unlike the overload above, this one keeps only rows with Ativo = 1 and uses the caller's
        /// sort order instead of Ordem.
        /// </summary>
        public static Mensagem TryGetPorServicoId(Guid servicoId, string sortOrder, out ServicoAreaViewListInfo businessObject)
        {
            Mensagem resultado = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = ServicoAreaViewListInfo.Get(String.Format("ServicoId = '{0}' AND Ativo = 1", servicoId), sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
            }

            return resultado;
        }        

        #endregion

    }
}
