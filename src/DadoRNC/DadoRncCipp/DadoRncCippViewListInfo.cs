/*
 * Loads a read-only list of rows from the SIVPP_DadosRNCCIPP_View view through the CSLA data
 * portal, filtered by a SQL WHERE body and optionally sorted and paged. The public factories turn
 * a search object or a specific key into a filter string, and every list fetch ends in the private
 * Get(filter, sortOrder, rowStart, rowEnd), which hands a FilterCriteria to DataPortal_Fetch.
 * ExecuteFetch picks one of three SELECT shapes from the row range, adds one child object per row
 * and sets TotalRowCount. Two nested commands run scalar queries for the filtered row count and
 * for the Id of a matching row.
 */
namespace SIVPP.Library.DadoRNC.DadoRncCipp {
    using System;
    using Csla;
    using Csla.Data;
    using OtimizaCsla;
    
    
    [Serializable()]
    public class DadoRncCippViewListInfo : ReadOnlyListBase<DadoRncCippViewListInfo, DadoRncCippViewChildInfo>, Csla.Core.IReportTotalRowCount {
        
        /// <summary>
        /// Set only by ExecuteFetch: when a page is requested it holds the full filtered count from
        /// GetCountCommand, not the page size; otherwise it holds the number of rows loaded.
        /// </summary>
        private int _totalRowCount;
        
        /// <summary>
        /// Filter is a WHERE body and SortOrder an ORDER BY body, both without the keyword;
        /// RowStart and RowEnd form a 1-based inclusive window, and a RowEnd of 0 means no paging.
        /// </summary>
        [Serializable()]
        private class FilterCriteria {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;
            
            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount) {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }
        
        /// <summary>
        /// The search object's GetFilter supplies the WHERE body; the list is neither sorted nor
        /// paged.
        /// </summary>
        public static DadoRncCippViewListInfo Get(ISearchBase searchObject) {
            return Get(searchObject.GetFilter(), string.Empty);
        }
        
        public static DadoRncCippViewListInfo Get(ISearchBase searchObject, string sortOrder) {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// rowStart and rowEnd are 1-based and inclusive, so the second page of ten is 11 and 20.
        /// </summary>
        public static DadoRncCippViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd) {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// The sorted view wraps this list, so sorting it leaves the order of this list unchanged.
        /// </summary>
        public SortedBindingList<DadoRncCippViewChildInfo> GetSortedList() {
            return new SortedBindingList<DadoRncCippViewChildInfo>(this);
        }
        
        public static int GetCount(ISearchBase searchObject) {
            return GetCount(searchObject.GetFilter());
        }
        
        /// <summary>
        /// Returns Guid.Empty when no row matches the filter.
        /// </summary>
        public static Guid GetId(ISearchBase searchObject) {
            return GetId(searchObject.GetFilter());
        }
        
        /// <summary>
        /// Private so instances are created only by the data portal through the static factories.
        /// </summary>
        private DadoRncCippViewListInfo() {
        }
        
        [Serializable()]
        private class GetCountCommand : CommandBase {
            
            private int _count;
            
            public int Count {
                get {
                    return _count;
                }
            }
            
            private string _filter = string.Empty;
            
            public GetCountCommand(string filter) {
                _filter = filter;
            }
            
            protected override void DataPortal_Execute() {
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(Database.SivppConnection)) {
                    try {
                        cn.Open();
                    }
                    catch (Exception ex) {
                        throw new DatabaseConnectionException(cn, ex);
                    }
                    using (System.Data.SqlClient.SqlCommand cm = cn.CreateCommand()) {
                        string filterCommand = "SELECT count(*) FROM dbo.SIVPP_DadosRNCCIPP_View WITH (NOLOCK)";
                        // With an empty filter the count covers every row in the view.
                        if ((_filter != string.Empty)) {
                            filterCommand = (filterCommand + (" WHERE " + _filter));
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = filterCommand;
                        object result = cm.ExecuteScalar();
                        // A null result leaves _count at its default of 0.
                        if ((result != null)) {
                            _count = ((int)(result));
                        }
                    }
                }
            }
        }
        
        [Serializable()]
        private class GetIdCommand : CommandBase {
            
            private System.Guid _id = System.Guid.Empty;
            
            public System.Guid Id {
                get {
                    return _id;
                }
            }
            
            private string _filter;
            
            public GetIdCommand(string filter) {
                _filter = filter;
            }
            
            protected override void DataPortal_Execute() {
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(Database.SivppConnection)) {
                    try {
                        cn.Open();
                    }
                    catch (Exception ex) {
                        throw new DatabaseConnectionException(cn, ex);
                    }
                    using (System.Data.SqlClient.SqlCommand cm = cn.CreateCommand()) {
                        string filterCommand = "SELECT Id FROM dbo.SIVPP_DadosRNCCIPP_View WITH (NOLOCK)";
                        // With an empty filter the query runs over the whole view.
                        if ((_filter != string.Empty)) {
                            filterCommand = (filterCommand + (" WHERE " + _filter));
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = filterCommand;
                        // ExecuteScalar takes the first column of the first row; the query has no
                        // ORDER BY, so with several matches the Id is whichever row SQL Server
                        // returns first, and with none _id stays Guid.Empty.
                        object result = cm.ExecuteScalar();
                        if ((result != null)) {
                            _id = ((System.Guid)(result));
                        }
                    }
                }
            }
        }
        
        private static DadoRncCippViewListInfo Get(string filter) {
            return Get(filter, string.Empty);
        }
        
        private static int GetCount(string filter) {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }
        
        private static System.Guid GetId(string filter) {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }
        
        private static DadoRncCippViewListInfo Get(string filter, string sortOrder) {
            return Get(filter, sortOrder, 0, 0);
        }

        private static DadoRncCippViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd) {
            // Only the sort text goes through FilterParser.Parse; the filter is passed on as
            // given, and the total count is always requested.
            return DataPortal.Fetch<DadoRncCippViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }
        
        private void DataPortal_Fetch(FilterCriteria criteria) {
            // Change events are silenced and the read-only lock lifted so Add can fill the list,
            // then both are restored once loading ends.
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;
            using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(Database.SivppConnection)) {
                try {
                    cn.Open();
                }
                catch (Exception ex) {
                    // A failed Open is rethrown as DatabaseConnectionException wrapping the
                    // connection and the original error.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
        
        private void ExecuteFetch(System.Data.SqlClient.SqlConnection cn, FilterCriteria criteria) {
            string filter = string.Empty;
            if ((criteria.Filter != string.Empty)) {
                filter = (" WHERE " + criteria.Filter);
            }
            string sortOrder = string.Empty;
            if ((criteria.SortOrder != string.Empty)) {
                sortOrder = (" ORDER BY " + criteria.SortOrder);
            }
            string sql = string.Empty;
            // RowStart 1 with RowEnd 20 gives SELECT TOP 20 with filter and sort; any other start,
            // such as 11 to 20, numbers the filtered rows with ROW_NUMBER and keeps rows 11
            // through 20.
            if ((criteria.RowEnd > 0)) {
                if ((criteria.RowStart == 1)) {
                    sql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_DadosRNCCIPP_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
                }
                else {
                    // ROW_NUMBER requires an ORDER BY inside OVER, so ORDER BY (SELECT NULL) fills
                    // it when no sort is given, leaving the numbering order to SQL Server; a
                    // RowStart of 0 keeps every row up to RowEnd.
                    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_DadosRNCCIPP_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                                sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)",
                                filter,
                                criteria.RowStart,
                                criteria.RowEnd);
                }
            }
            else {
                // RowEnd 0, as passed by Get(filter, sortOrder), loads every matching row.
                sql = string.Format("SELECT * FROM dbo.SIVPP_DadosRNCCIPP_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }
            using (System.Data.SqlClient.SqlCommand cm = cn.CreateCommand()) {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = sql;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader())) {
                    while (dr.Read()) {
                        // Each row becomes one child built from the SafeDataReader by
                        // DadoRncCippViewChildInfo.Get.
                        this.Add(DadoRncCippViewChildInfo.Get(dr));
                    }
                }
            }
            // A paged load runs a separate count query with the same filter so TotalRowCount
            // reflects all matches, not only the page.
            if ((criteria.RowEnd > 0)) {
                if ((criteria.RetrieveTotalRowCount == true)) {
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else {
                _totalRowCount = this.Count;
            }
        }
        
        /// <summary>
        /// Scans the list in order and returns the first item whose Id matches; an absent Id throws
        /// ArgumentException rather than returning null.
        /// </summary>
        public DadoRncCippViewChildInfo FindBy(Guid id) {
            foreach (DadoRncCippViewChildInfo item in this) {
                if (item.Id.Equals(id)) {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }
        
        public int TotalRowCount {
            get {
                return _totalRowCount;
            }
        }

        public static DadoRncCippViewListInfo GetById(System.Guid id) {
            // The Id is placed in the quoted literal through FilterParser.Format.
            var filter = FilterParser.Format("Id = '{0}'", id.ToString());

            return Get(filter);
        }

        public static System.Guid ObterUltimoId() {
            // Sort "Id DESC" with rows 1 to 1 takes the TOP branch, so one row is loaded: the
            // highest Id in SQL Server's ordering of that column.
            DadoRncCippViewListInfo itens = Get(string.Empty, "Id DESC", 1, 1);

            // An empty view yields Guid.Empty instead of an index error.
            if (itens.Count == 0) return System.Guid.Empty;

            return itens[0].Id;
        }

        public static DadoRncCippViewListInfo GetByCippNumero(string cippNumero) {
            // Single quotes are doubled so the value stays inside the quoted literal, and null is
            // treated as an empty string, matching rows whose CippNumero is ''.
            var filter = string.Format("CippNumero = '{0}'", (cippNumero ?? string.Empty).Replace("'", "''"));

            return Get(filter);
        }

        public static DadoRncCippViewListInfo GetByOrdemServicoIdInspecaoId(System.Guid osId, System.Guid inspecaoId, bool considerarVinculadoSomenteOS = false) {
            string filter = "SIVPP_OrdensServicoId = '{0}' AND InspecaoId = '{1}'";
            DadoRncCippViewListInfo retorno = Get(string.Format(filter, osId, inspecaoId));
            // When the pair matches nothing and the flag is set, the query is retried for the same
            // order with InspecaoId equal to Guid.Empty; otherwise the empty first result is
            // returned.
            if ((retorno.Count <= 0 && considerarVinculadoSomenteOS)) {
                retorno = Get(string.Format(filter, osId, System.Guid.Empty));
            }
            return retorno;
        }

        public static DadoRncCippViewListInfo GetByOSItemInspecaoId(System.Guid idOsItem, System.Guid inspecaoId, bool considerarVinculadoSomenteOS = false) {
            string filter = "SIVPP_OrdensServicoItensId = '{0}' AND InspecaoId = '{1}'";
            DadoRncCippViewListInfo retorno = Get(string.Format(filter, idOsItem, inspecaoId));
            if ((retorno.Count <= 0 && considerarVinculadoSomenteOS)) {
                // Same fallback as for orders: with no match and the flag set, the item Id is
                // retried with InspecaoId equal to Guid.Empty.
                retorno = Get(string.Format(filter, idOsItem, System.Guid.Empty));
            }
            return retorno;
        }
    }
}
