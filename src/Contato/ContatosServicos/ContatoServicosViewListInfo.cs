/*
 * Loads read-only rows from the SIVPP_ContatosServicos_View database view into a list, either all
 * matching rows or one page of them. It also answers count-only and single-Id queries over the
 * same view. Public factory methods turn a search object into a filter string and pass it down a
 * chain of private Get overloads, which fill in an empty sort order and zero row bounds before
 * building a FilterCriteria. CSLA's DataPortal then runs DataPortal_Fetch, which opens a
 * connection and hands it to ExecuteFetch; ExecuteFetch builds the SQL text, reads each row into a
 * child item and records the total row count. The nested GetCountCommand and GetIdCommand each
 * open their own connection through DataPortal.Execute and expose a single scalar.
 */
using System;

using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Core;
using Csla.Data;

using TalberiaCsla;

namespace SIVPP.Library.Contato.ContatosServicos
{

    /// <summary>
    /// Read-only list of items built from view rows. TotalRowCount can report more rows than the
    /// list holds when only one page was loaded.
    /// </summary>
    [Serializable]
    public class ContatoServicosViewListInfo : ReadOnlyListBase<ContatoServicosViewListInfo, ContatoServicosViewChildInfo>, IReportTotalRowCount
    {
        #region [Properties]

        /// <summary>
        /// Set only in ExecuteFetch: the list's own Count when no paging was asked for, otherwise
        /// the result of a separate count query. It stays 0 for a paged fetch without
        /// RetrieveTotalRowCount.
        /// </summary>
        private int _totalRowCount;

        #endregion

        #region [Methods]

        #region GetSortedList

        /// <summary>
        /// Método responsável por pegar uma Lista Sortable
        /// </summary>
        /// <returns>Lista sortable</returns>
        public SortedBindingList<ContatoServicosViewChildInfo> GetSortedList()
        {
            // Gives callers a sortable binding view over the items of this list, which is itself
            // read-only.
            return new SortedBindingList<ContatoServicosViewChildInfo>(this);
        }

        #endregion

        #region [Factory Methods]

        /// <summary>
        /// Retrieves a list by filter.
        /// </summary>
        /// <param name="searchObject">The SearchObject.</param>
        public static ContatoServicosViewListInfo Get(ISearchBase searchObject)
        {
            // An empty sort order means no ORDER BY clause is added. The chain ends with row
            // bounds of 0, so the whole filtered view is returned.
            return Get(searchObject.GetFilter(), string.Empty);
        }

        /// <summary>
        /// Retrieves a list by filter.
        /// </summary>
        /// <param name="searchObject">The SearchObject.</param>
        /// <param name="sortOrder">The SortOrder.</param>
        public static ContatoServicosViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// Retrieves a list by filter.
        /// </summary>
        /// <param name="searchObject">The SearchObject.</param>
        /// <param name="sortOrder">The SortOrder.</param>
        /// <param name="rowStart">The RowStart.</param>
        /// <param name="rowEnd">The RowEnd.</param>
        public static ContatoServicosViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            // rowStart and rowEnd are 1-based row numbers within the result. A rowEnd of 0 or less
            // turns paging off and loads every matching row.
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        #endregion

        #region [GetCount]

        /// <summary>
        /// Retorna do banco de dados apenas o total de registros.
        /// </summary>
        /// <param name="searchObject"></param>
        public static int GetCount(ISearchBase searchObject)
        {
            // Runs only a count query with the search object's filter; no items are loaded.
            return GetCount(searchObject.GetFilter());
        }

        #endregion

        #region [GetId]

        /// <summary>
        /// Retorna do banco de dados apenas o Id.
        /// </summary>
        /// <param name="searchObject"></param>
        public static Guid GetId(ISearchBase searchObject)
        {
            // Returns the Id of the first row the filter matches, or Guid.Empty when no row
            // matches.
            return GetId(searchObject.GetFilter());
        }

        #endregion

        #region Factory Methods [Simple Methods]

        /// <summary>
        /// Private, so instances come only from the factory methods through the data portal.
        /// </summary>
        private ContatoServicosViewListInfo()
        {
        }

        /// <summary>
        /// Retrieves a list by filter.
        /// </summary>
        /// <param name="filter">The Filter.</param>
        private static ContatoServicosViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static int GetCount(string filter)
        {
            var count = 0;
            // Count is read from the object that DataPortal.Execute returns, which is why the
            // command variable is reassigned before it is read.
            var command = new GetCountCommand(filter);

            command = DataPortal.Execute<GetCountCommand>(command);
            count = command.Count;

            return count;
        }

        private static Guid GetId(string filter)
        {
            var Id = Guid.Empty;
            var command = new GetIdCommand(filter);

            command = DataPortal.Execute<GetIdCommand>(command);
            Id = command.Id;

            return Id;
        }

        private static ContatoServicosViewListInfo Get(string filter, string sortOrder)
        {
            // Row bounds of 0 turn paging off in ExecuteFetch, so this loads every matching row.
            return Get(filter, sortOrder, 0, 0);
        }

        private static ContatoServicosViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The filter goes into the criteria as given, while the sort order first passes
            // through FilterParser.Parse. RetrieveTotalRowCount is always true from here, so every
            // paged fetch also runs a count query.
            return DataPortal.Fetch<ContatoServicosViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        #endregion

        #region Factory Methods [Object Methods]

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Lowering both flags lets Add be called while loading and stops a change notification
            // for each added item. The flags are restored only after the fetch finishes.
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {

                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Any exception from Open is rethrown wrapped in DatabaseConnectionException,
                    // with the connection attached.
                    throw new DatabaseConnectionException(cn, ex);
                }

                // The query runs while the connection is open inside the using block; the
                // connection is disposed when ExecuteFetch returns or throws.
                ExecuteFetch(cn, criteria);
            }

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            // An empty filter or sort order leaves the WHERE or ORDER BY clause out entirely.
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string query = string.Empty;
            if (criteria.RowEnd > 0)
            {
                // A page that starts at row 1 needs no row numbering: TOP RowEnd with the same
                // WHERE and ORDER BY gives the rows directly. For example, RowStart 1 and RowEnd
                // 20 return the first 20 rows.
                if (criteria.RowStart == 1)
                {
                    query = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_ContatosServicos_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    // For later pages, ROW_NUMBER numbers each row in the sort order and only
                    // numbers RowStart through RowEnd are kept. For RowStart 21 and RowEnd 40 that
                    // is rows 21 to 40, at most 20 rows. ROW_NUMBER requires an ORDER BY, so
                    // without a sort order the ORDER BY (SELECT NULL) fallback supplies one that
                    // defines no ordering.
                    query = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_ContatosServicos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // With no paging, every row of the view that matches the filter is returned in the
                // requested order.
                query = string.Format("SELECT * FROM dbo.SIVPP_ContatosServicos_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }

            using (SqlCommand command = cn.CreateCommand())
            {
                command.CommandType = CommandType.Text;
                command.CommandText = query;

                // Each row read becomes one child item, built by ContatoServicosViewChildInfo.Get
                // from the reader's current row.
                using (var dr = new SafeDataReader(command.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(ContatoServicosViewChildInfo.Get(dr));
                    }
                }
            }

            // After a paged fetch the list holds only one page, so the total comes from a separate
            // count query over the same filter text.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    this._totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                // After an unpaged fetch the list already holds every matching row, so its own
                // Count is the total.
                this._totalRowCount = this.Count;
            }
        }

        #endregion

        #region FindBy

        /// <summary>
        /// Linear scan that returns the first item with a matching Id. When no item matches it
        /// throws ArgumentException rather than returning null.
        /// </summary>
        public ContatoServicosViewChildInfo FindBy(Guid id)
        {
            foreach (ContatoServicosViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                    return item;
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region IReportTotalRowCount Members

        /// <summary>
        /// Retorna o total de registros
        /// </summary>
        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }

        #endregion

        #endregion

        #region [Specific Methods]

        public static ContatoServicosViewListInfo GetById(Guid id)
        {
            // Each specific lookup builds its filter with FilterParser.Format and loads every
            // matching row, unpaged and unsorted.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static ContatoServicosViewListInfo GetByContatoIdServicoId(Guid contatoId, Guid servicoId)
        {
            // Rows must match both Ids and also have Situacao = 1.
            return Get(FilterParser.Format("Principal_ContatosId = '{0}' and SIVPP_ServicosId = '{1}' and Situacao = 1", 
                                            contatoId.ToString(), servicoId.ToString()));
        }

        public static ContatoServicosViewListInfo GetByContatoId(Guid contatoId)
        {
            // Returns every row for the contact, with no Situacao restriction, unlike
            // GetByContatoIdServicoId.
            return Get(FilterParser.Format("Principal_ContatosId = '{0}'",contatoId.ToString()));
        }

        #endregion

        #region [Criterias]

        /// <summary>
        /// Carries the fetch parameters to DataPortal_Fetch. It is marked Serializable so the data
        /// portal can serialize it.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            #region [Properties]
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            /// <summary>
            /// When false, a paged fetch leaves TotalRowCount at 0.
            /// </summary>
            public bool RetrieveTotalRowCount;
            #endregion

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

        #region [Commands]

        /// <summary>
        /// Command run through DataPortal.Execute that counts matching view rows. Count is filled
        /// in DataPortal_Execute and read by the caller afterwards.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            #region [Properties]

            private string _filter = string.Empty;

            private int _count = 0;
            public int Count
            {
                get { return _count; }
            }

            #endregion

            #region [Constructors]

            public GetCountCommand(string filter)
            {
                this._filter = filter;
            }

            #endregion

            #region [Methods]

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
                        // Builds the WHERE clause the same way ExecuteFetch does; an empty filter
                        // counts the whole view.
                        string query = "SELECT count(*) FROM dbo.SIVPP_ContatosServicos_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            query += " WHERE " + _filter;
                        }

                        command.CommandType = CommandType.Text;
                        command.CommandText = query;

                        object result = command.ExecuteScalar();
                        // count(*) always yields one row, and SQL Server returns its value as int,
                        // which matches the cast. If no value comes back, the null check leaves
                        // Count at 0.
                        if (result != null)
                        {
                            this._count = (int)result;
                        }
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Command that reads only the Id column of the view rows matching the filter. Id stays
        /// Guid.Empty until DataPortal_Execute assigns it.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            #region [Properties]

            private string _filter = string.Empty;

            private Guid _id = Guid.Empty;
            public Guid Id
            {
                get { return _id; }
            }

            #endregion

            #region [Constructors]

            public GetIdCommand(string filter)
            {
                this._filter = filter;
            }

            #endregion

            #region [Methods]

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
                        string query = "SELECT Id FROM dbo.SIVPP_ContatosServicos_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            query += " WHERE " + _filter;
                        }

                        command.CommandType = CommandType.Text;
                        command.CommandText = query;

                        // ExecuteScalar keeps only the first column of the first row. With several
                        // matches, the Id of whichever row the server returns first is used; with
                        // no match it returns null and Id stays Guid.Empty.
                        object result = command.ExecuteScalar();
                        if (result != null)
                        {
                            this._id = (Guid)result;
                        }
                    }
                }
            }

            #endregion
        }

        #endregion
    }
}
