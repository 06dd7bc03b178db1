using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCoreSF;
using OtimizaCsla;

#if WINFORMS
using SIVPP.Library;
#endif

namespace SIVPP.Library.Relatorio.InspecoesReprovadasNovo
{
    /// <summary>
    /// Decription of "SIVPP_InspecoesReprovadas_View"
    /// </summary>
    [Serializable()]
    public class InspecoesReprovadasViewListInfo : ReadOnlyListBase<InspecoesReprovadasViewListInfo, InspecoesReprovadasViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Factory Methods

        private InspecoesReprovadasViewListInfo()
        { /* require use of factory methods */ }

        public static InspecoesReprovadasViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static InspecoesReprovadasViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        public static InspecoesReprovadasViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<InspecoesReprovadasViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static InspecoesReprovadasViewListInfo GetByDataAberturaServico(SmartDate dataAberturaServico)
        {
            return Get(FilterParser.Format("DataHoraAberturaServico = '{0}'", dataAberturaServico));
        }

        public static SmartDate GetDataAberturaServico(string filter)
        {
            return DataPortal.Execute<GetDataAberturaServicoCommand>(new GetDataAberturaServicoCommand(filter)).DataAberturaServico;
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        public SortedBindingList<InspecoesReprovadasViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<InspecoesReprovadasViewChildInfo>(this);
        }

        #endregion

        #region Data Access

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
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
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filtro = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                filtro = " WHERE " + criteria.Filter;
            }

            string ordenacao = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                ordenacao = " ORDER BY " + criteria.SortOrder;
            }

            string sql = string.Empty;
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    sql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_InspecoesReprovadas_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, filtro, ordenacao);
                }
                else
                {
                    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_InspecoesReprovadas_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", ordenacao != string.Empty ? ordenacao : " ORDER BY (SELECT NULL)", filtro, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                sql = string.Format("SELECT * FROM dbo.SIVPP_InspecoesReprovadas_View WITH (NOLOCK) {0}{1}", filtro, ordenacao);
            }

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = sql;
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(InspecoesReprovadasViewChildInfo.Get(dr));
                    }
                }
            }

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

        public InspecoesReprovadasViewChildInfo FindBy(SmartDate dataAberturaServico)
        {
            foreach (var item in this)
            {
                if (item.DataAberturaServico.Equals(dataAberturaServico.Date))
                    return item;
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion

        #region Classe GetDataAberturaServicoCommand

        [Serializable()]
        private class GetDataAberturaServicoCommand : CommandBase
        {
            private string _filter;

            private SmartDate _dataAberturaServico = new SmartDate(true);

            public SmartDate DataAberturaServico
            {
                get { return _dataAberturaServico; }
            }

            public GetDataAberturaServicoCommand(string filter)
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
                        string sql = "SELECT DataAberturaServico FROM dbo.SIVPP_InspecoesReprovadas_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;
                        var result = cm.ExecuteScalar();
                        if (result != null && result != DBNull.Value)
                        {
                            _dataAberturaServico = new SmartDate((DateTime)result);
                        }
                    }
                }
            }
        }
        #endregion

        #region Classe GetCountCommand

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
                        string sql = "SELECT count(*) FROM dbo.SIVPP_InspecoesReprovadas_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;
                        var result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            _count = (int)result;
                        }
                    }
                }
            }
        }
        #endregion

        #region Criteria

        [Serializable()]
        private class FilterCriteria
        {
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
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

        #region RowCount

        private int _totalRowCount;
        /// <summary>
        /// Total of rows of the query
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        #endregion

        #region TryGet

        /// <summary>
        /// Retrieves a Instance of the class "InspecoesReprovadasViewListInfo"
        /// </summary>
        public static Mensagem TryGet(string filter, out InspecoesReprovadasViewListInfo businessObject)
        {
            var msgRetorno = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = (InspecoesReprovadasViewListInfo.Get(filter));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msgRetorno);
            }
            return msgRetorno;
        }

        /// <summary>
        /// Retrieves a Instance of the class "InspecoesReprovadasViewListInfo"
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, out InspecoesReprovadasViewListInfo businessObject)
        {
            var msgRetorno = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = (InspecoesReprovadasViewListInfo.Get(filter, sortOrder));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msgRetorno);
            }
            return msgRetorno;
        }

        /// <summary>
        /// Retrieves a Instance of the class "InspecoesReprovadasViewListInfo"
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out InspecoesReprovadasViewListInfo businessObject)
        {
            var msgRetorno = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = (InspecoesReprovadasViewListInfo.Get(filter, sortOrder, rowStart, rowEnd));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msgRetorno);
            }
            return msgRetorno;
        }

        /// <summary>
        /// Retrieves a Instance of the class "InspecoesReprovadasViewListInfo"
        /// </summary>
        public static Mensagem TryGetByDataAberturaServico(SmartDate dataAberturaServico, out InspecoesReprovadasViewListInfo businessObject)
        {
            var msgRetorno = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = (InspecoesReprovadasViewListInfo.GetByDataAberturaServico(dataAberturaServico));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msgRetorno);
            }
            return msgRetorno;
        }

        public static Mensagem TryGetCount(string filter, out int count)
        {
            var msgRetorno = new Mensagem();
            count = 0;
            try
            {
                count = InspecoesReprovadasViewListInfo.GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msgRetorno);
            }
            return msgRetorno;
        }

        #endregion
    }
}
