/*
 * Loads vehicle-type species rows from dbo.SIVPP_EspeciesTiposVeiculo_View as a read-only list
 * that can be filtered, sorted and paged, and reports the total number of matching rows. The
 * public Get overloads call GetFilter on an ISearchBase and chain down to the private
 * four-argument Get. That Get packs the filter, sort, row range and a total-count flag into
 * FilterCriteria for DataPortal_Fetch. ExecuteFetch builds a text query, turns each row into an
 * EspecieTipoVeiculoViewChildInfo and sets _totalRowCount. GetCountCommand and GetIdCommand run
 * separate scalar queries with the same filter text.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using System.Data;
using OtimizaCsla;

namespace SIVPP.Library.EspeciesTiposVeiculo
{
    [Serializable()]
    public class EspecieTipoVeiculoViewListInfo : ReadOnlyListBase<EspecieTipoVeiculoViewListInfo, EspecieTipoVeiculoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region [ Factory Methods ] 

        private EspecieTipoVeiculoViewListInfo()
        { /* require use of factory methods */ }

        /// <summary>
        /// Each public overload calls GetFilter, which also refreshes the search object's Filter
        /// property.
        /// </summary>
        public static EspecieTipoVeiculoViewListInfo Get(ISearchBase searchObject)
        {
            return Get(searchObject.GetFilter());
        }

        public static EspecieTipoVeiculoViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        public static EspecieTipoVeiculoViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }
        #endregion

        #region [ Data Access Portal ]

        /// <summary>
        /// Leaving out arguments means no sort and RowEnd 0, which selects every matching row
        /// without paging.
        /// </summary>
        private static EspecieTipoVeiculoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        private static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        private static EspecieTipoVeiculoViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        private static EspecieTipoVeiculoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort text passes through FilterParser.Parse but the filter does not, and the
            // total-count flag is always true for lists built through these factories.
            return DataPortal.Fetch<EspecieTipoVeiculoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // The list is unlocked for the adds in ExecuteFetch and locked again once loading
            // ends.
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
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {

            string filterClause = string.Empty;

            // An empty filter or sort adds no clause at all.
            if (criteria.Filter != string.Empty) { filterClause = " WHERE " + criteria.Filter; }

            string sortClause = string.Empty;

            if (criteria.SortOrder != string.Empty) { sortClause = " ORDER BY " + criteria.SortOrder; }

            string commandText = string.Empty;

            // A RowEnd above zero turns paging on. RowStart 1 uses a plain TOP RowEnd query. Any
            // other start numbers the rows with ROW_NUMBER and keeps the inclusive range: RowStart
            // 11 and RowEnd 20 return rows 11 to 20, at most 10 rows, while RowStart 0 with RowEnd
            // 20 behaves like start 1.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    commandText = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_EspeciesTiposVeiculo_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filterClause, sortClause);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY, so with no sort ORDER BY (SELECT NULL) leaves
                    // the numbering to the server; the extra Row column is not read by the child.
                    commandText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_EspeciesTiposVeiculo_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortClause != string.Empty ? sortClause : " ORDER BY (SELECT NULL)", filterClause, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                commandText = string.Format("SELECT * FROM dbo.SIVPP_EspeciesTiposVeiculo_View WITH (NOLOCK) {0}{1}", filterClause, sortClause);
            }
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = commandText;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(EspecieTipoVeiculoViewChildInfo.Get(dr));
                    }
                }
            }


            // With paging, the list holds only one page, so the total needs a separate count over
            // the same filter; without paging, the loaded Count is the total.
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

        [Serializable()]
        private class FilterCriteria
        {
            public int RowStart;
            public int RowEnd;
            public Boolean RetrieveTotalRowCount;
            public String Filter = string.Empty;
            public String SortOrder = string.Empty;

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
        /// Runs through the data portal on a connection of its own; the count stays 0 if
        /// ExecuteScalar returns null.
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

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string commandText = "SELECT count(*) FROM dbo.SIVPP_EspeciesTiposVeiculo_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;
                        object valor = cm.ExecuteScalar();
                        if (valor != null)
                            _count = (int)valor;
                    }
                }
            }
        }

        /// <summary>
        /// ExecuteScalar returns the first column of the first row, so Id is that of the first
        /// matching row in the order the server returns, or Guid.Empty when no row matches.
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

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string commandText = "SELECT Id FROM dbo.SIVPP_EspeciesTiposVeiculo_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;

                        object valor = cm.ExecuteScalar();
                        if (valor != null)
                            _id = (Guid)valor;
                    }
                }
            }
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// Searches only the loaded items in order, so a row outside the current page or filter is
        /// not found; a miss throws ArgumentException instead of returning null.
        /// </summary>
        public EspecieTipoVeiculoViewChildInfo FindBy(Guid id)
        {
            foreach (EspecieTipoVeiculoViewChildInfo item in this)
                if (item.Id.Equals(id)) return item;

            throw (new ArgumentException("Elemento não encontrado na lista"));
        }
        #endregion

        #region [ Properties ]
        /// <summary>
        /// Set by ExecuteFetch and exposed through TotalRowCount for IReportTotalRowCount, so paged
        /// data sources can show the full count.
        /// </summary>
        private int _totalRowCount = 0;
        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }
        #endregion

        #region Get By Id

        public static EspecieTipoVeiculoViewListInfo GetById(System.Guid id)
        {
            // Loads the list for one Id unpaged and unsorted; the result holds the rows with that
            // Id, possibly none.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }
        #endregion

        /// <summary>
        /// Retorna uma lista sortable proveniente da lista principal.
        /// </summary>
        /// <returns>SortableBindingList</returns>
        public SortedBindingList<EspecieTipoVeiculoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<EspecieTipoVeiculoViewChildInfo>(this);
        }

        /// <summary>
        /// Counts the matching rows through GetCountCommand without loading them; GetId below
        /// returns the first matching Id, or Guid.Empty.
        /// </summary>
        public static Int32 GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        public static Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }
    }
}
