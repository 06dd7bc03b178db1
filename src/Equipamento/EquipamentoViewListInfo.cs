/*
 * Loads read-only lists of equipment rows from dbo.SIVPP_Equipamentos_View. Public factories take
 * an ISearchBase filter or build a SQL filter from a vehicle, chassis, equipment number or service
 * order id. They all end in Get(filter, sortOrder, rowStart, rowEnd), which wraps the arguments in
 * FilterCriteria and calls DataPortal.Fetch. That reaches DataPortal_Fetch and ExecuteFetch, which
 * build the SELECT text, add one EquipamentoViewChildInfo per row and set TotalRowCount. Counting
 * and single-id lookups run as CommandBase objects through DataPortal.Execute, each on its own
 * connection.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Core;
using Csla.Data;
using SIVPP.Library.Veiculo;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIVPP.Library.Equipamento
{
    [Serializable]
    public class EquipamentoViewListInfo : ReadOnlyListBase<EquipamentoViewListInfo, EquipamentoViewChildInfo>, IReportTotalRowCount
    {
        #region Atributos
        
        /// <summary>
        /// For paged fetches this is the number of all rows matching the filter, from a separate
        /// count; for unpaged fetches it is the number of rows loaded.
        /// </summary>
        private int _totalRowCount;

        #endregion

        #region Factory Methods
        
        public static EquipamentoViewListInfo Get(ISearchBase searchObject)
        {
            return Get(searchObject.GetFilter(), string.Empty);
        }

        public static EquipamentoViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        public static EquipamentoViewListInfo Get(ISearchBase searchObject,
                                           string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(),
                sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Wraps this list in a sortable view without copying the rows into a new store.
        /// </summary>
        public SortedBindingList<EquipamentoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<EquipamentoViewChildInfo>(this);
        }

        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        public static Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }

        #region Retorno simples

        private static EquipamentoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static int GetCount(string filter)
        {
            var result = DataPortal.Execute<GetCountCommand>(
                new GetCountCommand(filter));
            return result.Count;
        }

        private static Guid GetId(string filter)
        {
            var result = DataPortal.Execute<GetIdCommand>(
                new GetIdCommand(filter));
            return result.Id;
        }

        #endregion

        private static EquipamentoViewListInfo Get(string filter, string sortOrder)
        {
            // Zero for both rowStart and rowEnd means no paging; the whole filtered result is
            // loaded.
            return Get(filter, sortOrder, 0, 0);
        }

        private static EquipamentoViewListInfo Get(string filter, string sortOrder,
                                 int rowStart, int rowEnd)
        {
            // The sort text goes through FilterParser.Parse. The last argument, true, asks for the
            // total row count on paged fetches.
            var criteria = new FilterCriteria(
                filter, FilterParser.Parse(sortOrder),
                rowStart, rowEnd, true);
            return DataPortal.Fetch<EquipamentoViewListInfo>(criteria);
        }

        #endregion

        #region Data Access
        
        /// <summary>
        /// Serializable so the data portal can carry it. RowEnd greater than zero switches
        /// ExecuteFetch to paged SQL.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public FilterCriteria(string filter, string sortOrder,
                int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }

            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;
        }

        private EquipamentoViewListInfo()
        {
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events are suspended and the list is unlocked so Add works while
            // loading. Both are restored after a successful fetch.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failure to open the connection is rethrown as DatabaseConnectionException,
                    // carrying the connection.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            var whereClause = string.Empty;
            // The filter and sort strings are placed into the SQL text as they are. Quoting and
            // escaping of values is left to the code that built them, for example EscapeSql.
            if (criteria.Filter != string.Empty)
            {
                whereClause = " WHERE " + criteria.Filter;
            }

            var orderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                orderBy = " ORDER BY " + criteria.SortOrder;
            }

            var selectClause = string.Empty;
            // Paging cases. RowStart 1 with RowEnd 20 gives "SELECT TOP 20" with the filter and
            // sort. RowStart 21 with RowEnd 40 numbers rows with ROW_NUMBER over the sort order
            // and keeps rows 21 to 40. ROW_NUMBER requires an ORDER BY, so "ORDER BY (SELECT
            // NULL)" stands in when no sort is given. RowStart 0 also takes the ROW_NUMBER path;
            // because numbering starts at 1, it yields the same rows as TOP RowEnd.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    selectClause = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_Equipamentos_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, whereClause, orderBy);
                }
                else
                {
                    selectClause = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Equipamentos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", orderBy != string.Empty ? orderBy : " ORDER BY (SELECT NULL)", whereClause, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                selectClause = string.Format("SELECT * FROM dbo.SIVPP_Equipamentos_View WITH (NOLOCK) {0}{1}", whereClause, orderBy);
            }

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = selectClause;
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each reader row becomes one child through EquipamentoViewChildInfo.Get,
                        // which may run its own product-group query.
                        Add(EquipamentoViewChildInfo.Get(dr));
                    }
                }
            }

            if (criteria.RowEnd > 0)
            {
                // A paged fetch counts the full filtered result with a second query through
                // GetCountCommand, so TotalRowCount can exceed Count.
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                _totalRowCount = this.Count;
            }
        }

        #region GetCount

        [Serializable]
        private class GetCountCommand : CommandBase
        {
            /// <summary>
            /// Filter text placed after WHERE; an empty filter counts every row of the view.
            /// </summary>
            private string _filter = string.Empty;
            private int _count;

            public int Count
            {
                get { return _count; }
            }

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (var cm = cn.CreateCommand())
                    {
                        string commandText = "SELECT count(*) FROM dbo.SIVPP_Equipamentos_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandText = commandText + " WHERE " + _filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = commandText;
                        var result = cm.ExecuteScalar();
                        // A null result leaves _count at 0.
                        if (result != null)
                            _count = (int)result;
                    }
                }
            }
        }

        #endregion

        #region GetId

        [Serializable]
        private class GetIdCommand : CommandBase
        {
            /// <summary>
            /// Filter text placed after WHERE; an empty filter reads from the whole view.
            /// </summary>
            private string _filter;
            private Guid _id = Guid.Empty;

            public Guid Id
            {
                get { return _id; }
            }

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (var cm = cn.CreateCommand())
                    {
                        var commandText = "SELECT Id FROM dbo.SIVPP_Equipamentos_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            commandText = commandText + " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = commandText;
                        // ExecuteScalar returns the Id of the first row only. No ORDER BY is
                        // given, so with several matches the database decides which row comes
                        // first. With no rows the result is null and _id stays Guid.Empty.
                        var result = cm.ExecuteScalar();
                        if (result != null)
                            _id = (Guid)result;
                    }
                }
            }
        }

        #endregion

        #region FindBy

        /// <summary>
        /// Linear search by service order id that returns the first matching row and throws
        /// ArgumentException when none matches.
        /// </summary>
        public EquipamentoViewChildInfo FindBy(Guid id)
        {
            foreach (var item in this)
            {
                if (item.SIVPP_OrdensServicoId.Equals(id))
                {
                    return item;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion Data Access

        #region Retorno simples para clientes

        /// <summary>
        /// Doubles single quotes so the value fits inside a quoted SQL literal, for example O'NEIL
        /// becomes O''NEIL. A null value becomes an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        public static EquipamentoViewListInfo GetByOsId(Guid id)
        {
            return Get(FilterParser.Format("SIVPP_OrdensServicoId = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Uses the first non-empty field in the order Placa, Chassi, Renavam. When all three are
        /// empty the filter is empty and every row of the view is returned.
        /// </summary>
        public static EquipamentoViewListInfo GetByPlaca(Veiculo.Veiculo veiculo)
        {
            string filtro = string.Empty;
            if (!string.IsNullOrEmpty(veiculo.Placa))
            {
                filtro = string.Format("Placa = '{0}'", EscapeSql(veiculo.Placa));
            }
            else if (!string.IsNullOrEmpty(veiculo.Chassi))
            {
                filtro = string.Format("Chassi = '{0}'", EscapeSql(veiculo.Chassi));
            }
            else if (!string.IsNullOrEmpty(veiculo.Renavam))
            {
                filtro = string.Format("Renavam = '{0}'", EscapeSql(veiculo.Renavam));
            }
            return Get(filtro);
        }

        public static EquipamentoViewListInfo GetByChassi(string chassi)
        {
            return Get(string.Format("Chassi = '{0}'", EscapeSql(chassi)));
        }

        public static EquipamentoViewListInfo GetByNumeroEquipamento(string NumeroEquipamento)
        {
            // Sorted by QtdInspecao descending, so the row with the highest inspection count comes
            // first.
            return Get(string.Format("NumeroEquipamento = '{0}'", EscapeSql(NumeroEquipamento)),"QtdInspecao desc");
        }

        public static EquipamentoViewListInfo GetByOrdemServicoId(Guid ordemServicoId)
        {
            return Get(string.Format("SIVPP_OrdensServicoId = '{0}'", ordemServicoId));
        }

        /// <summary>
        /// Any exception from the fetch is passed to CatchGetBlock, which fills msg. In that case
        /// businessObject stays null, so callers should check the returned Mensagem before using
        /// it.
        /// </summary>
        public static Mensagem TryGetByOrdemServicoId(Guid servicoId, out EquipamentoViewListInfo businessObject)
        {
            var msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetByOrdemServicoId(servicoId);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }
        #endregion
    }
}
