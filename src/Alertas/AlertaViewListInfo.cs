/*
 * Loads read-only lists of alerts from the dbo.SIVPP_Alertas_View view through the CSLA
 * DataPortal. The public Get overloads funnel into the four-argument Get, which wraps the filter,
 * the parsed sort order and the row range in a FilterCriteria. DataPortal_Fetch then opens the
 * connection, and ExecuteFetch builds the SQL text, reads each row into an AlertaViewChildInfo and
 * sets the total row count. Counting and single-id lookups run as separate command objects against
 * the same view. The TryGet wrappers call the matching Get; on any exception they leave the out
 * value null and let ExceptionHandlerBlock fill the returned Mensagem.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Core;
using Csla.Data;
using OtimizaCoreSF;
using OtimizaCsla;
using Otimiza;

namespace SIVPP.Library.Alertas
{
    [Serializable()]
    public class AlertaViewListInfo : ReadOnlyListBase<AlertaViewListInfo, AlertaViewChildInfo>, IReportTotalRowCount
    {
        #region Business Methods

        /// <summary>
        /// After a paged fetch this holds the count of every row matching the filter, taken from a
        /// separate count query. After an unpaged fetch it holds the number of rows loaded.
        /// </summary>
        private int _totalRowCount = 0;

        #endregion

        #region Factory Methods

        private AlertaViewListInfo() 
        { 
            /* require use of factory methods */ 
        }

        /// <summary>
        /// Unsorted, unpaged fetch: row bounds of 0 and 0 select every matching row.
        /// </summary>
        public static AlertaViewListInfo Get(string filter)
        {
            return AlertaViewListInfo.Get(filter, string.Empty);
        }

        public static AlertaViewListInfo Get(string filter, string sortOrder)
        {
            return AlertaViewListInfo.Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// The sort text passes through FilterParser.Parse before it is stored, and this path
        /// always requests the total row count. A rowEnd of 0 means no paging, whatever rowStart
        /// is.
        /// </summary>
        public static AlertaViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<AlertaViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Retorna AlertaViewListInfo para o id passado
        /// </summary>
        /// <param name="id">Id</param>
        /// <returns>AlertaViewListInfo</returns>
        public static AlertaViewListInfo GetById(Guid id)
        {
            // Still returns a list, which is empty when no alert has that Id.
            return AlertaViewListInfo.Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static Guid GetId(string filter)
        {
            // Returns the Id column of the first row the filter matches, or Guid.Empty when no row
            // matches.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static int GetCount(string filter)
        {
            // Runs GetCountCommand through the DataPortal; an empty filter counts every row of the
            // view.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        // NOTE: This sorted list will not refresh after being enumerated, 
        //       so you cannot re-sort it by sorting the columns in a DataGridView control.
        public SortedBindingList<AlertaViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<AlertaViewChildInfo>(this);
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List events are suspended and the read-only lock is lifted so ExecuteFetch can Add
            // rows, then both are restored. The using block closes the connection.
            this.RaiseListChangedEvents = false;

            this.IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    // A failure to open is rethrown as DatabaseConnectionException, carrying the
                    // connection.
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }

            this.IsReadOnly = true;

            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // Filter and sort text are spliced in with their SQL keywords only when non-empty, so
            // an empty filter yields no WHERE clause.
            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }
            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }
            // Faz a chamada para o método que retorna um command com a lista paginada informada
            string commandText = string.Empty;

            // Primeiro Caso - situação em que são passados um critério de início(RowStart) e final(RowEnd)
            if (criteria.RowEnd > 0)
            {
                // Lista do início até a quantidade informada em RowEnd
                if (criteria.RowStart == 1)
                {
                    // First page: rows 1 to RowEnd come straight from TOP. For example, RowStart 1
                    // and RowEnd 20 give SELECT TOP 20 with the filter and ordering.
                    commandText = string.Format
                    (
                        "SELECT TOP {0} * " +
                        "FROM dbo.SIVPP_Alertas_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd,
                        filter,
                        sortOrder
                    );
                }
                // navega[até utilizar, vai para a página estipulada]
                else
                {
                    // Later pages number the filtered rows with ROW_NUMBER and keep those from
                    // RowStart to RowEnd inclusive, so RowStart 21 and RowEnd 40 yield rows 21
                    // through 40. A RowStart of 0 also falls here and returns rows 1 to RowEnd.
                    // ROW_NUMBER needs an ORDER BY, so ORDER BY (SELECT NULL) is used when no sort
                    // was given, which leaves row order to the server. The result also carries the
                    // extra Row column, which the item reader never reads.
                    commandText = string.Format
                    (
                        "SELECT TOP {3} * " +
                        "FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * " +
                        "FROM dbo.SIVPP_Alertas_View WITH (NOLOCK) {1}) as Result " +
                        "WHERE Row >= {2} " +
                        "AND Row <= {3}",
                        sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)",
                        filter,
                        criteria.RowStart,
                        criteria.RowEnd
                    );
                }

            }
            // Segundo caso - situação em que não é passado critério de linha, retorna todos os objetos
            else
            {
                // No row bound: every row matching the filter, in the requested order.
                commandText = string.Format
                (
                    "SELECT * " +
                    "FROM dbo.SIVPP_Alertas_View WITH (NOLOCK) {0}{1}",
                    filter,
                    sortOrder
                );
            }

            using (SqlCommand command = cn.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = commandText;
                using (SafeDataReader dr = new SafeDataReader(command.ExecuteReader()))
                {
                    // Each Read moves to the next row before AlertaViewChildInfo.Get copies that
                    // row into a new item.
                    while (dr.Read())
                    {
                        this.Add(AlertaViewChildInfo.Get(dr));
                    }
                }
            }

            // Only paged fetches need a second query for the full match count, and this class
            // builds FilterCriteria only with RetrieveTotalRowCount set to true. An unpaged fetch
            // already holds every match, so its Count is the total.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
                _totalRowCount = this.Count;
        }

        public AlertaViewChildInfo FindBy(Guid id)
        {
            // Linear search by Id. A missing Id throws ArgumentException rather than returning
            // null.
            foreach (AlertaViewChildInfo item in this)
                if (item.Id.Equals(id))
                    return item;

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Serializable so the criteria can travel through the DataPortal, which picks
        /// DataPortal_Fetch by this parameter type.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public int RowStart;
            public int RowEnd;
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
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
        /// Meaningful only after a fetch; see _totalRowCount for how paged and unpaged loads set
        /// it.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Exception Handler Block

        public static Mensagem TryGet(string filter, out AlertaViewListInfo businessObject)
        {
            // Each TryGet creates an empty Mensagem and sets the out object to null before trying.
            // On failure the caller gets null plus the message CatchGetBlock filled in; on success
            // the message stays as created.
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = AlertaViewListInfo.Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGet(string filter, string sortOrder, out AlertaViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = AlertaViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out AlertaViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = AlertaViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGetById(Guid id, out AlertaViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = AlertaViewListInfo.GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Metodo que retorna mensagem trata resultado do filtro AtivosAndEmpresaId
        /// </summary>
        /// <param name="empresaId">EmpresaId</param>
        /// <param name="businessObject">AlertaViewListInfo</param>
        /// <returns>Mensagem</returns>
        public static Mensagem TryGetAtivosByEmpresaId(Guid empresaId, out AlertaViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {

                // Active alerts for one company: not acknowledged, with a validity strictly after
                // now. Now is written in the sortable "s" format (year-month-day, T,
                // hours:minutes:seconds). Unlike the Ativo property, this filter excludes a
                // validity equal to now.
                businessObject = AlertaViewListInfo.Get(FilterParser.Format("Reconhecido = 0 AND EmpresaId = '{0}' AND ValidadeDataHora > '{1}'", empresaId, InternalDateTime.Now.ToString("s")));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Metodo que retorna mensagem trata resultado do filtro AtivosAndEmpresaId
        /// </summary>
        /// <param name="empresaId">EmpresaId</param>
        /// <param name="businessObject">AlertaViewListInfo</param>
        /// <param name="sortOrder">Sort Order</param>
        /// <param name="rowStart">Row Start</param>
        /// <param name="rowEnd">Row End</param>
        /// <returns>Mensagem</returns>
        public static Mensagem TryGetAtivosByEmpresaId(Guid empresaId, string sortOrder, int rowStart, int rowEnd, out AlertaViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {

                // Same active-alert filter as above, with the caller's sort and row range passed
                // through to paging.
                businessObject = AlertaViewListInfo.Get(FilterParser.Format("Reconhecido = 0 AND EmpresaId = '{0}' AND ValidadeDataHora > '{1}'", empresaId, InternalDateTime.Now.ToString("s")), sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem msg = new Mensagem();
            // count stays 0 when the query throws.
            count = 0;
            try
            {
                count = AlertaViewListInfo.GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Metodo que retorna mensagem trata resultado do filtro WSDoDia
        /// </summary>
        /// <param name="businessObject">AlertaViewListInfo</param>
        /// <returns>Mensagem</returns>
        public static Mensagem TryGetAlertasWSDoDia(Guid empresaId, out AlertaViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                // Alerts of the company created after midnight today, because Date drops the time
                // part, and with origin WS. The like pattern has no wildcard, so it matches WS
                // exactly, subject to the collation's case rules.
                businessObject = AlertaViewListInfo.Get(FilterParser.Format("EmpresaId = '{0}' AND CriadoDataHora > '{1}' AND Origem like 'WS'", empresaId, InternalDateTime.Now.Date.ToString("s")));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Metodo que retorna Alertas pelo EmpresaId
        /// </summary>
        /// <param name="empresaId">EmpresaId</param>
        /// <returns>AlertaViewListInfo</returns>
        public static AlertaViewListInfo GetByEmpresaId(Guid empresaId)
        {
            // Builds the filter with string.Format directly instead of FilterParser.Format, unlike
            // GetById.
            return AlertaViewListInfo.Get(string.Format("EmpresaId = '{0}'", empresaId));
        }

        /// <summary>
        /// Metodo que retorna mensagem trata resultado do filtro ByEmpresaId
        /// </summary>
        /// <param name="empresaId">EmpresaId</param>
        /// <param name="businessObject">AlertaViewListInfo</param>
        /// <returns>Mensagem</returns>
        public static Mensagem TryGetByEmpresaId(Guid empresaId, out AlertaViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = AlertaViewListInfo.GetByEmpresaId(empresaId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Metodo que retorna Alertas pelo EmpresaId
        /// </summary>
        /// <param name="empresaId">EmpresaId</param>
        /// <returns>AlertaViewListInfo</returns>
        public static AlertaViewListInfo GetAlertarPendentesByEmpresaId(Guid empresaId)
        {
            // Pending alerts: origin MV or VG, validity after now, and Reconhecido compared with
            // false. That value formats as the text False, which SQL Server converts to bit 0.
            return AlertaViewListInfo.Get(string.Format("EmpresaId = '{0}' AND (Origem = '{1}' OR Origem = '{2}') AND ValidadeDataHora > '{3}' AND Reconhecido = '{4}'", empresaId, "MV", "VG", InternalDateTime.Now.ToString("s"), false));
        }

        /// <summary>
        /// Método que retorna mensagem trata resultado do filtro AlertarPendentesByEmpresaId. Origem MV ou VG, não reconhecidos, dentro da validade e EmpresaId igual ao informado como parametro.
        /// </summary>
        /// <param name="empresaId">Guid</param>
        /// <param name="businessObject">AlertaViewListInfo</param>
        /// <returns>Mensagem</returns>
        public static Mensagem TryGetAlertarPendentesByEmpresaId(Guid empresaId, out AlertaViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = AlertaViewListInfo.GetAlertarPendentesByEmpresaId(empresaId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        #endregion

        #region Data Access - GetCount

        /// <summary>
        /// Runs SELECT count(*) over the view with the same filter syntax as the list fetch and
        /// returns only the number.
        /// </summary>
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
                    using (SqlCommand command = cn.CreateCommand())
                    {
                        string filter = string.Empty;
                        if (_filter != string.Empty)
                            filter = " WHERE " + _filter;
                        command.CommandType = System.Data.CommandType.Text;
                        command.CommandText = string.Format("SELECT count(*) FROM dbo.SIVPP_Alertas_View WITH (NOLOCK){0}", filter);
                        // count(*) always produces one row, so the null guard only keeps _count at
                        // 0 if no scalar comes back. The value is cast straight to int.
                        object count = command.ExecuteScalar();
                        if(count!=null)
                            _count = (int)count;
                    }
                }
            }
        }

        #endregion

        #region Data Access - GetId

        /// <summary>
        /// Returns the Id of the first row the server yields. No ORDER BY is sent, so when several
        /// rows match, which Id comes back is not defined.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private Guid _id = Guid.Empty;

            public Guid Id
            {
                get { return _id; }
            }

            private string _filter = null;

            public GetIdCommand(string filter)
            {
                _filter = filter;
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
                    using (SqlCommand command = cn.CreateCommand())
                    {
                        string filter = string.Empty;
                        if (_filter != string.Empty)
                            filter = " WHERE " + _filter;
                        command.CommandType = System.Data.CommandType.Text;
                        command.CommandText = string.Format("SELECT Id FROM dbo.SIVPP_Alertas_View WITH (NOLOCK){0}", filter);
                        object id = command.ExecuteScalar();
                        // ExecuteScalar gives null when no row matches, which leaves _id as
                        // Guid.Empty.
                        if(id!=null)
                            _id = (Guid)id;
                    }
                }
            }
        }

        #endregion
    }
}
