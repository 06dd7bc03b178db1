/*
 * Loads rows of dbo.SIVPP_Parametros_FatuMatic_View into a read-only list of
 * ParametroFatuMaticViewChildInfo, optionally sorted and paged. The public Get overloads take an
 * ISearchBase, call its GetFilter, and all lead to the private four-argument Get. That Get sends a
 * FilterCriteria through the CSLA DataPortal to DataPortal_Fetch, whose ExecuteFetch builds the
 * SELECT, turns each row into a child and sets TotalRowCount. The nested GetCountCommand and
 * GetIdCommand run the same filter as scalar queries. GetById and GetByEmpresaId build
 * single-column filters directly.
 */
using System;
using System.Data.SqlClient;
using System.Data;

using Csla;
using Csla.Core;
using Csla.Data;

using OtimizaCsla;

namespace SIVPP.Library.ParametrosFatuMatic
{
    [Serializable()]
    public class ParametroFatuMaticViewListInfo : ReadOnlyListBase<ParametroFatuMaticViewListInfo, ParametroFatuMaticViewChildInfo>, IReportTotalRowCount
    {
        #region _fields

        /// <summary>
        /// Total number of matching rows; for a paged fetch this can be larger than Count.
        /// </summary>
        private int _totalRowCount;

        #endregion
        #region Propriedades informativas 



        #endregion
        #region Propriedades comportamentais



        public int TotalRowCount
        { get { return _totalRowCount; } }




        #endregion
        #region DataPortal methods

        private static ParametroFatuMaticViewListInfo Get(string filter)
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

        private static ParametroFatuMaticViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// rowStart and rowEnd of 0 mean no paging. The sort order is passed through
        /// FilterParser.Parse, and RetrieveTotalRowCount is always true here, so every paged fetch
        /// also issues a count query.
        /// </summary>
        private static ParametroFatuMaticViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<ParametroFatuMaticViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are turned off and the list is unlocked so that Add works while
            // loading. Both settings are restored after the fetch completes.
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
                    // Only failures to open the connection are wrapped with the connection object.
                    // Query errors raised from ExecuteFetch propagate as they are.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;

            // criteria.Filter is text from GetFilter or FilterParser.Format and is inserted as-is
            // after WHERE.
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sortOrder = string.Empty;

            if (criteria.SortOrder != string.Empty)
            {
                // SortOrder must be column text without the ORDER BY keyword, because the keyword
                // is added here.
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string commandText = string.Empty;

            if (criteria.RowEnd > 0)
            {
                // The first page can use a plain TOP. For example, RowStart 1 and RowEnd 20 give
                // SELECT TOP 20 with the filter and sort order.
                if (criteria.RowStart == 1)
                {
                    commandText = string.Format(@"SELECT TOP {0} * FROM dbo.SIVPP_Parametros_FatuMatic_View WITH (NOLOCK) {1}{2}",
                            criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    // Later pages number the rows with ROW_NUMBER over the same sort and keep Row
                    // between RowStart and RowEnd inclusive, so 21 and 40 return rows 21 through
                    // 40. ROW_NUMBER requires an ORDER BY, so when no sort is given ORDER BY
                    // (SELECT NULL) is used and the row order is not defined.
                    commandText = string.Format(@"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Parametros_FatuMatic_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}"
                        , sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // When RowEnd is 0 or less, every matching row is returned.
                commandText = string.Format(@"SELECT * FROM dbo.SIVPP_Parametros_FatuMatic_View WITH (NOLOCK) {0}{1}"
                        , filter, sortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = commandText;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each Read moves the reader to the next row before the child copies it.
                        Add(ParametroFatuMaticViewChildInfo.Get(dr));
                    }
                }
            }

            // A paged result holds only one page, so the total needs a separate count with the
            // same filter. An unpaged result already holds every match, so its Count is the total.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount == true)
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



        #region Índice Primário

        /// <summary>
        /// Scans only the rows already loaded. An Id that is not in this list throws
        /// ArgumentException rather than returning null.
        /// </summary>
        public ParametroFatuMaticViewChildInfo FindBy(Guid id)
        {
            foreach (ParametroFatuMaticViewChildInfo obj in this)
            {
                if (obj.Id.Equals(id))
                    return obj;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }




        #endregion

        #region Factory Methods

        public static ParametroFatuMaticViewListInfo Get(ISearchBase searchObject)
        {
            return Get(searchObject.GetFilter(), string.Empty);
        }

        public static ParametroFatuMaticViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        public static ParametroFatuMaticViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Wraps this list in a SortedBindingList; the list itself stays in the order it was
        /// fetched.
        /// </summary>
        public SortedBindingList<ParametroFatuMaticViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<ParametroFatuMaticViewChildInfo>(this);
        }

        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }


        public static Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }


        #endregion
        #region Constructors

        private ParametroFatuMaticViewListInfo()
        { /* Prevent direct creation */ }

        #endregion
        #region Nested Classes

        /// <summary>
        /// Marked Serializable so it can travel through the DataPortal. It carries the finished
        /// WHERE text, the sort text and the row range to DataPortal_Fetch.
        /// </summary>
        [Serializable]
        class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount = false;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        [Serializable]
        class GetCountCommand : CommandBase
        {
            private int _count;
            public int Count
            { get { return _count; } }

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
                        string commandText = "SELECT count(*) FROM dbo.SIVPP_Parametros_FatuMatic_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;

                        object count = cm.ExecuteScalar();

                        if (count != null)
                        {
                            // count(*) comes back as an int, so the unboxing cast matches. A null
                            // result leaves _count at 0.
                            _count = (int)count;
                        }
                    }
                }
            }
        }

        [Serializable]
        class GetIdCommand : CommandBase
        {
            private string _filter = string.Empty;

            private Guid _id = Guid.Empty;
            public Guid Id
            { get { return _id; } }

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
                        string commandText = "SELECT Id FROM dbo.SIVPP_Parametros_FatuMatic_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;

                        // ExecuteScalar returns the Id from the first row of the result. With no
                        // matching row it returns null and Id stays Guid.Empty. The query has no
                        // ORDER BY, so when several rows match, which one comes first is not
                        // defined.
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

        #region Outros

        /// <summary>
        /// Fetches unsorted and unpaged using the filter built by FilterParser.Format. The result
        /// is a list, so a caller still takes the row out of it, for example with FindBy.
        /// </summary>
        public static ParametroFatuMaticViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Works like GetById but filters on Principal_EmpresasId, which can match several rows.
        /// </summary>
        public static ParametroFatuMaticViewListInfo GetByEmpresaId(Guid empresaId)
        {
            return Get(FilterParser.Format("Principal_EmpresasId = '{0}'", empresaId.ToString()));
        }

        #endregion
    }
}
