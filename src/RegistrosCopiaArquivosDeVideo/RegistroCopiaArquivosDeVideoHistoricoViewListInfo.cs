/*
 * Reads rows of the view SIVPP_RegistroCopiaArquivosDeVideoHistorico_View into a read-only list of
 * read-only items, with an optional filter, sort order and row-range paging. The static Get
 * overloads build a FilterCriteria, and the DataPortal calls DataPortal_Fetch, which opens a
 * connection, builds the SQL text, adds one item per reader row and records TotalRowCount.
 * GetCount and GetId run small CommandBase commands against the same view. The Try wrappers turn
 * exceptions into a Mensagem. Filter and sort strings are appended as SQL text, so each must
 * already be a valid SQL fragment for the view's columns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.ComponentModel;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIVPP.Library.RegistrosCopiaArquivosDeVideo
{
    /// <summary>
    /// One row of the view, filled once from a reader and exposed only through getters.
    /// </summary>
    [Serializable]
    public class RegistroCopiaArquivosDeVideoHistoricoViewChildInfo : ReadOnlyBase<RegistroCopiaArquivosDeVideoHistoricoViewChildInfo>
    {
        #region Properties

        /// <summary>
        /// Starts as Guid.Empty, unlike the editable class, because every item is built from a row.
        /// </summary>
        private Guid _id = Guid.Empty;
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private Guid _empresaId = Guid.Empty;
        public Guid EmpresaId
        {
            get { return _empresaId; }
        }

        private string _caminhoArquivo = string.Empty;
        public string CaminhoArquivo
        {
            get { return _caminhoArquivo; }
        }

        private string _nomeArquivo = string.Empty;
        public string NomeArquivo
        {
            get { return _nomeArquivo; }
        }

        /// <summary>
        /// SmartDate(true) makes an empty date read as DateTime.MinValue, and FetchObject reuses
        /// that flag when the DataCopia column is null.
        /// </summary>
        private SmartDate _dataCopia = new SmartDate(true);
        public DateTime DataCopia
        {
            get { return _dataCopia.Date; }
        }

        public string DataCopiaString
        {
            // Formats the date with DateTime.ToString in the current culture, so an empty date
            // shows the text of DateTime.MinValue rather than an empty string.
            get { return _dataCopia.Date.ToString(); }
        }
		
		/// <summary>
		/// CSLA uses this as the item's identity when comparing objects.
		/// </summary>
		protected override object GetIdValue()
        {
			return _id;
		}

        #endregion

        #region Factory Methods

        /// <summary>
        /// Reads the reader's current row; the list's fetch loop calls it after each successful
        /// Read.
        /// </summary>
        internal static RegistroCopiaArquivosDeVideoHistoricoViewChildInfo Get(SafeDataReader dr)
        {
            return new RegistroCopiaArquivosDeVideoHistoricoViewChildInfo(dr);
        }

        /// <summary>
        /// Private, so items can only be created from a reader row.
        /// </summary>
        private RegistroCopiaArquivosDeVideoHistoricoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Column read failures are wrapped in DataReaderException; no validation runs because the
        /// object is read-only.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _empresaId = dr.GetGuid("EmpresaId");
                _caminhoArquivo = dr.GetString("CaminhoArquivo");
                _nomeArquivo = dr.GetString("NomeArquivo");
                _dataCopia = dr.GetSmartDate("DataCopia", _dataCopia.EmptyIsMin, DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }

        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }

    /// <summary>
    /// IReportTotalRowCount exposes TotalRowCount to paging consumers; after a paged fetch it can
    /// exceed Count.
    /// </summary>
    [Serializable]
    public class RegistroCopiaArquivosDeVideoHistoricoViewListInfo : ReadOnlyListBase<RegistroCopiaArquivosDeVideoHistoricoViewListInfo, RegistroCopiaArquivosDeVideoHistoricoViewChildInfo>,Csla.Core.IReportTotalRowCount
	{
        #region Filter

        /// <summary>
        /// Carries the fetch arguments through the DataPortal; a RowEnd of 0 means no paging.
        /// </summary>
        [Serializable]
        private class FilterCriteria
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

        #region Authorization Rules

        /// <summary>
        /// Asks the current CSLA user whether it is in the role that allows reading this list.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CopiaArquivosDeVideoHistoricoViewListInfoGet");
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Set by the most recent ExecuteFetch.
        /// </summary>
        private int _totalRowCount;
        private RegistroCopiaArquivosDeVideoHistoricoViewListInfo() { }

        public static RegistroCopiaArquivosDeVideoHistoricoViewListInfo Get(string filter)
        {
            // No sort order and no paging.
            return Get(filter, string.Empty);
        }

        public static RegistroCopiaArquivosDeVideoHistoricoViewListInfo Get(string filter, string sortOrder)
        {
            // A row range of 0 to 0 fetches the whole filtered result.
            return Get(filter, sortOrder, 0, 0);
        }

        public static RegistroCopiaArquivosDeVideoHistoricoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort order goes through FilterParser.Parse first, while the filter is passed
            // unchanged. RetrieveTotalRowCount is always true when the criteria are built here.
            return DataPortal.Fetch<RegistroCopiaArquivosDeVideoHistoricoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static RegistroCopiaArquivosDeVideoHistoricoViewListInfo GetById(Guid id)
        {
            // Returns a list, either empty or holding the matching rows, rather than a single
            // item.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static Guid GetId(string filter)
        {
            // Returns Guid.Empty when no row matches the filter.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        #region Command

        [Serializable]
        private class GetCountCommand : CommandBase
        {
            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            private Int32 _count;
            public Int32 Count
            {
                get { return _count; }
            }

            /// <summary>
            /// An empty filter adds no WHERE clause, so the count covers the whole view.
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
                        string cmdText = "SELECT count(*) FROM dbo.SIVPP_RegistroCopiaArquivosDeVideoHistorico_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            cmdText += " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = cmdText;

                        object returnValue = cm.ExecuteScalar();
                        // The unboxing to int works because count(*) returns an int.
                        if (returnValue != null)
                            _count = (int)returnValue;
                    }
                }
            }
        }

        [Serializable]
        private class GetIdCommand : CommandBase
        {
            private string _filter;
            private Guid _id = Guid.Empty;

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            public Guid Id
            {
                get { return _id; }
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
                        string cmdText = "SELECT Id FROM dbo.SIVPP_RegistroCopiaArquivosDeVideoHistorico_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            cmdText += " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = cmdText;

                        // ExecuteScalar takes the first column of the first row. With several
                        // matches the Id depends on row order, since no ORDER BY is given, and
                        // with none it returns null, leaving _id as Guid.Empty.
                        object returnValue = cm.ExecuteScalar();
                        if (returnValue != null)
                            _id = (Guid)returnValue;
                    }
                }
            }
        }

        #endregion
        
        /// <summary>
        /// Wraps this list in a sortable view instead of copying it; sorting the view does not
        /// reorder this list.
        /// </summary>
        public SortedBindingList<RegistroCopiaArquivosDeVideoHistoricoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<RegistroCopiaArquivosDeVideoHistoricoViewChildInfo>(this);
        }

        #region Data Access

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // The list is read-only, so IsReadOnly is lifted only while Add fills it, and change
            // events are muted so bound controls get no event per added item.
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

                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // An empty filter or sort adds no WHERE or ORDER BY clause.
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

            string sql;

            // A RowEnd above zero pages the query. For example, RowStart 1 and RowEnd 20 produce
            // TOP 20 in the requested order, while RowStart 21 and RowEnd 40 number the filtered
            // rows with ROW_NUMBER and keep rows 21 to 40.
            if (criteria.RowEnd > 0)
            {
                // ROW_NUMBER requires an ORDER BY, so without a sort order the paged query uses
                // ORDER BY (SELECT NULL), and the row numbers then follow no defined order.
                if (criteria.RowStart == 1)
                {
                    // Sem subconsulta, com TOP
                    sql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_RegistroCopiaArquivosDeVideoHistorico_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd,
                        filter,
                        sortOrder);
                }
                else
                {
                    // Com subconsulta, com TOP, com ROW_NUMBER()
                    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_RegistroCopiaArquivosDeVideoHistorico_View WITH (NOLOCK) {1}) as Result " +
                                        "WHERE Row >= {2} AND Row <= {3}",
                        sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)",
                        filter,
                        criteria.RowStart,
                        criteria.RowEnd);
                }
            }
            else
            {
                // Without paging, every matching row is returned in the requested order.
                sql = string.Format("SELECT * FROM dbo.SIVPP_RegistroCopiaArquivosDeVideoHistorico_View WITH (NOLOCK) {0}{1}",
                    filter,
                    sortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = sql;

                // Each reader row becomes one item through the item's Get; rows are not
                // deduplicated by Id.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(RegistroCopiaArquivosDeVideoHistoricoViewChildInfo.Get(dr));
                    }
                }
            }

            // For a page, the total comes from a separate count over the same filter through
            // GetCount, on a new connection; without paging the loaded count is the total. For
            // example, a filter matching 53 rows fetched as rows 21 to 40 gives Count 20 and
            // TotalRowCount 53.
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

        #endregion

        #region Results Access

        /// <summary>
        /// A linear scan returns the first item with the Id and throws ArgumentException, instead
        /// of returning null, when no item matches.
        /// </summary>
        public RegistroCopiaArquivosDeVideoHistoricoViewChildInfo FindBy(Guid id)
        {
            foreach (RegistroCopiaArquivosDeVideoHistoricoViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Returns total row count for last fetch operation.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Try

        /// <summary>
        /// Tenta retorna RegistroCopiaArquivosDeVideoHistoricoViewListInfo de acordo com o filtro
        /// </summary>
        /// <param name="filter">Filtro da busca</param>
        /// <param name="businessObject">Conterá as informações do objeto</param>
        /// <returns>Vazio em caso de sucesso e Mensagem da exceção em caso de defeitos</returns>
        public static Mensagem TryGet(string filter, out RegistroCopiaArquivosDeVideoHistoricoViewListInfo businessObject)
        {
            // An empty Mensagem means success; on failure businessObject stays null and
            // CatchGetBlock fills the message.
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// Tenta retorna RegistroCopiaArquivosDeVideoHistoricoViewListInfo de acordo com o filtro e ordem
        /// </summary>
        /// <param name="filter">Filtro da busca</param>
        /// <param name="sortOrder">Ordem da lista</param>
        /// <param name="businessObject">Conterá as informações do objeto</param>
        /// <returns>Vazio em caso de sucesso e Mensagem da exceção em caso de defeitos</returns>
        public static Mensagem TryGet(string filter, string sortOrder, out RegistroCopiaArquivosDeVideoHistoricoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// Tenta retorna RegistroCopiaArquivosDeVideoHistoricoViewListInfo de acordo com o filtro, ordem e página
        /// </summary>
        /// <param name="filter">Filtro da busca</param>
        /// <param name="sortOrder">Ordem da lista</param>
        /// <param name="rowStart">Linha inicial</param>
        /// <param name="rowEnd">Linha final</param>
        /// <param name="businessObject">Conterá as informações do objeto</param>
        /// <returns>Vazio em caso de sucesso e Mensagem da exceção em caso de defeitos</returns>
        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out RegistroCopiaArquivosDeVideoHistoricoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                // Paged variant, with the same row-range rules as ExecuteFetch and the same error
                // handling as the other TryGet overloads.
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// Tenta retorna RegistroCopiaArquivosDeVideoHistoricoViewListInfo de acordo com a chave
        /// </summary>
        /// <param name="id">Chave da RegistroCopiaArquivosDeVideoHistorico</param>
        /// <param name="businessObject">Conterá as informações do objeto</param>
        /// <returns>Vazio em caso de sucesso e Mensagem da exceção em caso de defeitos</returns>
        public static Mensagem TryGetById(Guid id, out RegistroCopiaArquivosDeVideoHistoricoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                // On failure the list stays null; when nothing matches, the list is empty and no
                // message is set.
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// Tenta retorna a quantidade baseada em um filtro
        /// </summary>
        /// <param name="filter">Filtro da busca</param>
        /// <param name="count">Conterá a quantidade retornada</param>
        /// <returns>Vazio em caso de sucesso e Mensagem da exceção em caso de defeitos</returns>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem msg = new Mensagem();
            count = 0;

            try
            {
                // count stays 0 when the command throws, so callers must check the message to tell
                // an error apart from an empty result.
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }

        #endregion
    }
}
