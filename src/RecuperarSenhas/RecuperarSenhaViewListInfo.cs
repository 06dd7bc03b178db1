/*
 * Loads read-only lists of password-recovery rows from the dbo.SIVPP_RecuperarSenhas_View view.
 * Every public Get overload reduces to a filter string, a sort order and a row range, which travel
 * in a FilterCriteria through DataPortal.Fetch to DataPortal_Fetch. ExecuteFetch builds one SELECT
 * from those parts, adds a RecuperarSenhaViewChildInfo per row and sets TotalRowCount. Search
 * objects become filters through their GetFilter, and two commands run COUNT(*) and single-Id
 * queries with the same filter text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIVPP.Library.RecuperarSenhas
{
    [Serializable]
    public class RecuperarSenhaViewListInfo : ReadOnlyListBase<RecuperarSenhaViewListInfo, RecuperarSenhaViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Factory Methods

        private RecuperarSenhaViewListInfo()
        { /* Require use of factory methods. */ }

        /// <summary>
        /// Each search-object overload calls GetFilter, so the filter is rebuilt from the search
        /// object's current fields on every call.
        /// </summary>
        public static RecuperarSenhaViewListInfo Get(ISearchBase searchObject)
        {
            return RecuperarSenhaViewListInfo.Get(searchObject.GetFilter(), string.Empty);
        }

        public static RecuperarSenhaViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return RecuperarSenhaViewListInfo.Get(searchObject.GetFilter(), sortOrder);
        }

        public static RecuperarSenhaViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return RecuperarSenhaViewListInfo.Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Retorna a lista apenas para leitura com o recurso de ordenar a listagem 
        /// de acordo com as colunas passado como parametro
        /// </summary>
        /// <returns></returns>
        public SortedBindingList<RecuperarSenhaViewChildInfo> GetSortedList()
        {
            // Sorting here works on the items already loaded; it runs no new query.
            return new SortedBindingList<RecuperarSenhaViewChildInfo>(this);
        }

        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }
        public static System.Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }

        #endregion

        #region Factory Methods

        public static RecuperarSenhaViewListInfo Get(string filter)
        {
            return RecuperarSenhaViewListInfo.Get(filter, string.Empty);
        }

        public static int GetCount(string filter)
        {
            // Runs GetCountCommand through the data portal and returns the number of view rows
            // matching the filter; an empty filter counts the whole view.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        public static System.Guid GetId(string filter)
        {
            // Returns the Id of the first row the query yields, or Guid.Empty when no row matches;
            // the query has no ORDER BY, so with several matches SQL Server decides which one
            // comes first.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static RecuperarSenhaViewListInfo Get(string filter, string sortOrder)
        {
            /// Linhas com valor 0 fazem o DAL trazer toda a lista, sem paginacao
            return RecuperarSenhaViewListInfo.Get(filter, sortOrder, 0, 0);
        }

        public static RecuperarSenhaViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort order is passed through FilterParser.Parse, the filter is used as given,
            // and the total row count is always requested.
            return DataPortal.Fetch<RecuperarSenhaViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static RecuperarSenhaViewListInfo GetById(System.Guid id)
        {
            // Builds an Id equality filter with FilterParser.Format and loads it without paging.
            return RecuperarSenhaViewListInfo.Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Serializable so the criteria can cross the data portal; RowStart and RowEnd are
        /// inclusive row numbers counted from 1, and RowEnd 0 means no paging.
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

        /// <summary>
        /// Method called by the Framework to fetch the objects.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events are switched off and the list is opened for writing only while
            // rows are added; both settings are restored after the load.
            RaiseListChangedEvents = false;

            // Marca a lista como editavel
            IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failed Open is rethrown as DatabaseConnectionException carrying the
                    // connection.
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }

            // Marca a lista como não-editavel
            IsReadOnly = true;

            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // Filter and sort are inserted into the SQL as text, so both must already be valid
            // T-SQL fragments; an empty string omits the WHERE or ORDER BY part.
            string filtro = string.Empty;
            if (criteria.Filter != string.Empty)
                filtro = " WHERE " + criteria.Filter;

            string ordem = string.Empty;
            if (criteria.SortOrder != string.Empty)
                ordem = " ORDER BY " + criteria.SortOrder;

            string query = string.Empty;
            // RowEnd is the last row number wanted, not a page size. From row 1 a plain TOP RowEnd
            // is enough; otherwise every match is numbered with ROW_NUMBER over the sort order, or
            // ORDER BY (SELECT NULL) when none is given because ROW_NUMBER needs one, and the
            // range is cut on Row. For example, RowStart 11 and RowEnd 20 keep rows 11 to 20, and
            // RowStart 0 with RowEnd 10 yields rows 1 to 10.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                    query = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_RecuperarSenhas_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filtro, ordem);
                else
                    query = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_RecuperarSenhas_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", ordem != string.Empty ? ordem : " ORDER BY (SELECT NULL)", filtro, criteria.RowStart, criteria.RowEnd);
            }
            else
                query = string.Format("SELECT * FROM dbo.SIVPP_RecuperarSenhas_View WITH (NOLOCK) {0}{1}", filtro, ordem);

            /// Cria a consulta SQL de acordo com os parametros criteria passado
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = query;

                /// Carrega os dados no objeto SafeDataReader
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Each row becomes one child read from the current reader position; the extra
                    // Row column of the paged query is not read.
                    while (dr.Read())
                    {
                        /// Adiciona um na colecao de objetos carregados
                        this.Add(RecuperarSenhaViewChildInfo.Get(dr));
                    }
                }
            }

            // When paging, the total comes from a separate COUNT(*) with the same filter and is
            // reported through IReportTotalRowCount; without paging, the loaded count already is
            // the total.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
                _totalRowCount = this.Count;
        }
        #endregion

        #region Get By Methods

        /// <summary>
        /// Linear search over the loaded items only; throws ArgumentException when the Id is not
        /// among them, for example when it sits on another page.
        /// </summary>
        public RecuperarSenhaViewChildInfo FindBy(System.Guid id)
        {
            foreach (RecuperarSenhaViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                    return item;
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        /// <summary>
        /// Set only by ExecuteFetch; stays 0 until a fetch completes.
        /// </summary>
        private int _totalRowCount = 0;
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        /// <summary>
        /// Runs on the data portal with only the filter text and exposes the scalar result through
        /// Count.
        /// </summary>
        [Serializable]
        private class GetCountCommand : CommandBase
        {
            public int Count { get { return _count; } }
            private int _count;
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
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string query = "SELECT count(*) FROM dbo.SIVPP_RecuperarSenhas_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            query += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = query;

                        // COUNT(*) returns an int, so the cast holds; the null check leaves Count
                        // at 0 if no value comes back.
                        object retorno = cm.ExecuteScalar();
                        if (retorno != null)
                            _count = (int)retorno;
                    }
                }
            }
        }

        [Serializable]
        private class GetIdCommand : CommandBase
        {
            public Guid Id { get { return _id; } }
            private Guid _id = Guid.Empty;
            private string _filter;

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
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string query = "SELECT Id FROM dbo.SIVPP_RecuperarSenhas_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            query += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = query;

                        // ExecuteScalar yields the first column of the first row, or null when no
                        // row matches, in which case Id stays Guid.Empty.
                        object retorno = cm.ExecuteScalar();
                        if (retorno != null)
                            _id = (Guid)retorno;
                    }
                }
            }
        }

    }
}
