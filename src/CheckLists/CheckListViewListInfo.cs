/*
 * Loads read-only lists of CheckListViewChildInfo from the dbo.SIVPP_CheckList_View view, using
 * SQL text built from a filter string, an optional sort and an optional row range. The public
 * factories take an ISearchBase and call its GetFilter. Private overloads all lead to one Get that
 * passes a FilterCriteria to DataPortal_Fetch. ExecuteFetch builds the SELECT, maps each row with
 * CheckListViewChildInfo.Get and sets TotalRowCount, running the nested GetCountCommand when only
 * a page was loaded. GetIdCommand returns a single Id that matches a filter.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using TalberiaCsla;
using Csla;
using Csla.Validation;


namespace SIVPP.Library.CheckLists
{
    [Serializable()]
    public class CheckListViewListInfo : ReadOnlyListBase<CheckListViewListInfo, CheckListViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        
        #region Factory Methods

        /// <summary>
        /// With no sort and no row range, the whole filtered view is loaded.
        /// </summary>
        public static CheckListViewListInfo Get(ISearchBase searchObject)
        {
            return Get(searchObject.GetFilter(), string.Empty);
        }

        public static CheckListViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        public static CheckListViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        public SortedBindingList<CheckListViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<CheckListViewChildInfo>(this);
        }

        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Returns the Id from the first row the database yields for the filter, or Guid.Empty when
        /// nothing matches.
        /// </summary>
        public static Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }
	
        #endregion

        #region Registro de autorização

        
        #endregion

        #region  Construtores de objeto

        private CheckListViewListInfo()
        { 
            // Force use of factory methods.
        }

        private static CheckListViewListInfo Get(string filter)
        {
            return Get(filter,String.Empty);
        }

        private static int GetCount(string filter)
        {
            return DataPortal.Execute(new GetCountCommand(filter)).Count;
        }

        private static Guid GetId(string filter)
        {
            return DataPortal.Execute(new GetIdCommand(filter)).Id;
        }

        private static CheckListViewListInfo Get(string filter,string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Only the sort order passes through FilterParser.Parse here; the filter is used as given.
        /// The total row count is always requested.
        /// </summary>
        private static CheckListViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<CheckListViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        #endregion

        #region  Database Portal

       [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;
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
            // Events are off and the list is writable while loading; both are restored after the
            // connection closes, so callers get a read-only list.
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
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
        
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string whereClause = string.Empty;
            // The filter is placed as raw SQL after WHERE, so it must already be a valid
            // condition, such as the strings GetFilter builds.
            if(criteria.Filter != string.Empty)
            {
                whereClause = " WHERE " + criteria.Filter;
            }

            string orderByClause = string.Empty;
            if(criteria.SortOrder != string.Empty)
            {
                orderByClause = " ORDER BY " + criteria.SortOrder;
            }

            string commandText = string.Empty;
            // A RowEnd above zero turns paging on; RowEnd 0, the value the non-paged factories
            // pass, loads every matching row.
            if(criteria.RowEnd > 0)
            {
                // A page that starts at row 1 needs only TOP RowEnd. Any other start numbers the
                // rows with ROW_NUMBER and keeps Row between RowStart and RowEnd: for RowStart 11
                // and RowEnd 20, the inner query numbers every match and the outer one returns
                // rows 11 to 20. ROW_NUMBER needs an ORDER BY, so without a sort ORDER BY (SELECT
                // NULL) is supplied, and the numbering then has no fixed order.
                if(criteria.RowStart == 1)
                    commandText = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_CheckList_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, whereClause, orderByClause);
                else
                    commandText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() " +
                                                                "OVER ({0}) AS Row, * FROM dbo.SIVPP_CheckList_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", 
                                                                orderByClause != string.Empty ? orderByClause : " ORDER BY (SELECT NULL)", whereClause, criteria.RowStart, criteria.RowEnd);
                                        
            }
            else
                commandText = string.Format("SELECT * FROM dbo.SIVPP_CheckList_View WITH (NOLOCK) {0}{1}", whereClause, orderByClause);

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = commandText;
                using (Csla.Data.SafeDataReader dr = new Csla.Data.SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(CheckListViewChildInfo.Get(dr));
                    }
                }
            }

            // For a page, TotalRowCount comes from a separate count query over the same filter, so
            // callers know the full size. Without paging it is just the number of rows loaded.
            if(criteria.RowEnd > 0)
            {
                if(criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = GetCount(criteria.Filter);
                }

            }
            else
                _totalRowCount = this.Count;

        }
        
        /// <summary>
        /// Searches only the loaded items, one by one. An id that is not in this page throws
        /// ArgumentException instead of returning null.
        /// </summary>
        public CheckListViewChildInfo FindBy(Guid id)
        {
           
            foreach (CheckListViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }
        
        #endregion
        
        #region Contagem de Linhas Retornadas

        private int _totalRowCount;
        /// <summary>
        /// Exposed through IReportTotalRowCount, so paging consumers can read the size of the full
        /// result and not just the page.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Database Portal Associados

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

            /// <summary>
            /// Runs through the data portal as a command. ExecuteScalar returns count(*) as an int,
            /// so the cast holds, and _count stays 0 if no value comes back.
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
                        string commandText = "SELECT count(*) FROM dbo.SIVPP_CheckList_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            _count = (int)result;
                        }
                    }
                }
            }
        }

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
                        string commandText = "SELECT Id FROM dbo.SIVPP_CheckList_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;
                        // ExecuteScalar returns the first column of the first row. With several
                        // matches only one Id comes back, and which one is not fixed, since there
                        // is no ORDER BY. No matching rows leaves Guid.Empty.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            _id = (Guid)result;
                        }
                    }
                }
            }
        }

        #endregion

        #region Comportamento Especifico Partes Fornecedoras

        #endregion



        #region Comportamento Sob Medida

        /// <summary>
        /// Builds an equality filter on Id through FilterParser.Format and loads the full,
        /// unsorted, unpaged list, which holds only the rows that match that id.
        /// </summary>
        public static CheckListViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        #endregion
    }
}
