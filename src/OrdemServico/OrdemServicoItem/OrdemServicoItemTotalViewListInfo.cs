/*
 * Loads a read-only list of per-item totals for one company and an opening-date range by running
 * the stored procedure SIVPP_OrdensServicoItensTotal_Get and turning each returned row into an
 * OrdemServicoItemTotalViewChildInfo. The public GetBy goes through DataPortal.Fetch to the
 * private DataPortal_Fetch, which opens a connection, unlocks the list, calls ExecuteFetch and
 * then locks the list again. Two nested command objects run separate ad hoc queries against the
 * view SIVPP_OrdensServicosItensTotal_View, one counting rows and one reading a company id, using
 * WHERE text from a search object's GetFilter.
 */
using System;
using System.Data;
using Csla;
using Csla.Data;

namespace SIVPP.Library.OrdemServico.OrdemServicoItem
{
    [Serializable()]
    public class OrdemServicoItemTotalViewListInfo : Csla.ReadOnlyListBase<OrdemServicoItemTotalViewListInfo, OrdemServicoItemTotalViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Business Methods

        /// <summary>
        /// Returns a CSLA sorted view that wraps this list rather than copying it, so sorting the
        /// view leaves the list's own order unchanged.
        /// </summary>
        public SortedBindingList<OrdemServicoItemTotalViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<OrdemServicoItemTotalViewChildInfo>(this);
        }

        /// <summary>
        /// Counts the view rows matching the search object's filter text by running GetCountCommand
        /// through the data portal. An empty filter counts the whole view.
        /// </summary>
        public static int GetCount(OtimizaCsla.ISearchBase searchObject)
        {
            return OrdemServicoItemTotalViewListInfo.GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Returns the company id from the first view row matching the search object's filter, or
        /// Guid.Empty when no row matches.
        /// </summary>
        public static Guid GetPrincipal_EmpresasId(OtimizaCsla.ISearchBase searchObject)
        {
            return GetPrincipal_EmpresasId(searchObject.GetFilter());
        }

        #endregion

        #region Constructor

        private OrdemServicoItemTotalViewListInfo()
        {
            /* require use of factory method */
        }
        #endregion

        #region Factory Methods

        // Retorna uma lista com OrdemServicoItemTotalViewChildInfo.
        private static OrdemServicoItemTotalViewListInfo Get(System.Guid principal_EmpresasId,
                                                             System.DateTime dataAberturaDe,
                                                             System.DateTime dataAberturaAte)
        {
            // The three-argument FilterCriteria constructor leaves Filter and SortOrder empty,
            // RowStart and RowEnd at 0 and RetrieveTotalRowCount false, so ExecuteFetch always
            // takes its unpaged branch on this path.
            return DataPortal.Fetch<OrdemServicoItemTotalViewListInfo>(new FilterCriteria(principal_EmpresasId,
                                                                                          dataAberturaDe,
                                                                                          dataAberturaAte));
        }

        // Obtem o total de registros.
        private static int GetCount(string filter)
        {
            // The data portal returns the executed command instance, so the count is read from the
            // result of Execute and not from the object created here.
            GetCountCommand cmd = new GetCountCommand(filter);
            cmd = DataPortal.Execute<GetCountCommand>(cmd);
            return cmd.Count;
        }

        // Obtem o principal_EmpresasId.
        private static Guid GetPrincipal_EmpresasId(string filter)
        {
            // As in GetCount, the value is read from the instance that Execute returns.
            GetPrincipal_EmpresasIdCommand cmd = new GetPrincipal_EmpresasIdCommand(filter);
            cmd = DataPortal.Execute<GetPrincipal_EmpresasIdCommand>(cmd);

            return cmd.Principal_EmpresasId;
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Called by the server-side DataPortal to retrieve data.
        /// </summary>
        /// <param name="criteria">
        /// Filter criteria and paging informationing.
        /// </param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // turn off list change events
            RaiseListChangedEvents = false;

            // this is all loaded up as one big "fetch", so by
            // turning off the IsReadOnly property here we can more
            // efficiently populate all those child collections.
            IsReadOnly = false;

            // The connection lives only for this fetch. The using block disposes it even when
            // ExecuteFetch throws.
            using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(Database.SivppConnection))
            {
                // Abrindo conexão.
                try
                {
                    // A failure to open is rethrown as Csla.DatabaseConnectionException, carrying
                    // both the connection and the original exception.
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Lançando uma exceção personalizada.
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }

            // all done, turn back on the IsReadOnly property
            IsReadOnly = true;

            // turn on list change events
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Runs the stored procedure with the company id and date range as parameters, appends one
        /// child per returned row in the order the procedure returns them, then sets the total row
        /// count. Add works here only because DataPortal_Fetch has already switched IsReadOnly off.
        /// </summary>
        private void ExecuteFetch(System.Data.SqlClient.SqlConnection cn, FilterCriteria criteria)
        {
            using (System.Data.SqlClient.SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_OrdensServicoItensTotal_Get";

                // AddWithValue infers each SQL type from the .NET value: a Guid is sent as
                // uniqueidentifier and a DateTime as datetime.
                cm.Parameters.AddWithValue("@Principal_EmpresasId", criteria.Principal_EmpresaId);
                cm.Parameters.AddWithValue("@DataAberturaDe", criteria.DataAberturaDe);
                cm.Parameters.AddWithValue("@DataAberturaAte", criteria.DataAberturaAte);
               
                // SafeDataReader returns default values such as Guid.Empty, 0 or an empty string
                // for database nulls, so the child fetch needs no null checks of its own.
                using (SafeDataReader dataReader = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dataReader.Read())
                    {
                        Add(OrdemServicoItemTotalViewChildInfo.Get(dataReader));
                    }
                }

            }
            
            // Through GetBy, RowEnd is always 0, so the else branch runs and TotalRowCount equals
            // the rows just added; reading 7 rows gives 7. With RowEnd above 0, GetCount on the
            // Filter text sets the value only when RetrieveTotalRowCount is set; otherwise the
            // value stays 0.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount) _totalRowCount = GetCount(criteria.Filter);   //Recuperando o totalRowCount.
            }
            else
            {
                _totalRowCount = this.Count;
            }          
        }

        #endregion

        #region Pseudo-Child Members

        /// <summary>
        /// Scans the list in order and returns the first child whose company id matches. If none
        /// matches it throws ArgumentException instead of returning null, so callers must know the
        /// id is present or catch the exception.
        /// </summary>
        public OrdemServicoItemTotalViewChildInfo FindBy(Guid principal_EmpresasId)
        {
            foreach (OrdemServicoItemTotalViewChildInfo item in this)
            {
                if (item.Principal_EmpresasId.Equals(principal_EmpresasId)) return item;
            }

            // nothing matched, so throw an exception
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region Data Access - Procedures Árcoras

        // GetCount.
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            /// <summary>
            /// Holds the count read by DataPortal_Execute. It stays 0 if the scalar query returns
            /// null.
            /// </summary>
            private int _count = 0;
            public int Count
            {
                get { return _count; }
            }

            private string _filter = string.Empty;	// filter criteria

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Opens its own connection, builds SELECT count(*) on the view and appends " WHERE "
            /// plus the filter text when the filter is not empty. The filter is inserted as SQL
            /// text, so it must already be a valid condition for this view.
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(Database.SivppConnection))
                {
                    // Abrindo conexão.
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        // Lançando uma exceção personalizada.
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (System.Data.SqlClient.SqlCommand cm = cn.CreateCommand())
                    {
                        string command = "SELECT count(*) FROM dbo.SIVPP_OrdensServicosItensTotal_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            command += " WHERE " + _filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = command;

                        // count(*) always produces one int row, so the result casts directly to
                        // int.
                        object returnValue = cm.ExecuteScalar();
                        if (returnValue != null)
                        {
                            _count = (int)returnValue;
                        }

                        return;
                    }

                }
            }
        }

        // GetPrincipal_EmpresasId.
        [Serializable()]
        private class GetPrincipal_EmpresasIdCommand : CommandBase
        {
            private Guid _principal_EmpresasId = Guid.Empty;
            public Guid Principal_EmpresasId
            {
                get { return _principal_EmpresasId; }
            }

            private string _filter;	// filter criteria

            public GetPrincipal_EmpresasIdCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Works like GetCountCommand but selects Principal_EmpresasId. ExecuteScalar keeps
            /// only the first column of the first row, so with several matches the value depends on
            /// the order the server returns rows in. With no match, the id stays Guid.Empty.
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(Database.SivppConnection))
                {
                    // Abrindo conexão.
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        // Lançando uma exceção personalizada.
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (System.Data.SqlClient.SqlCommand cm = cn.CreateCommand())
                    {
                        string command = "SELECT Principal_EmpresasId FROM dbo.SIVPP_OrdensServicosItensTotal_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            command += " WHERE " + _filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = command;

                        object returnValue = cm.ExecuteScalar();
                        if (returnValue != null)
                        {
                            _principal_EmpresasId = (Guid)returnValue;
                        }

                        return;
                    }

                }
            }
        }
        #endregion

        #region Paging

        /// <summary>
        /// Set during ExecuteFetch and read through TotalRowCount, which fulfils CSLA's
        /// IReportTotalRowCount for callers that page results.
        /// </summary>
        int _totalRowCount = 0;

        /// <summary>
        /// Total de registros que satisfazem um determinado critério de pesquisa(desconsiderando a paginação).
        /// </summary>
        /// <returns></returns>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        /// <summary>
        /// Criteria object sent through the data portal. The first constructor fills the filter and
        /// paging fields and the second fills the stored-procedure parameters, leaving the other
        /// group at its defaults.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            // Parâmetros da Procedure.
            public System.Guid Principal_EmpresaId;
            public System.DateTime DataAberturaDe;
            public System.DateTime DataAberturaAte;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd,
                bool retrieveTotalRowCount)
            {
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }

            public FilterCriteria(Guid principal_EmpresaId,
                                  DateTime dataAberturaDe,
                                  DateTime dataAberturaAte)
            {
                this.Principal_EmpresaId = principal_EmpresaId;
                this.DataAberturaDe = dataAberturaDe;
                this.DataAberturaAte = dataAberturaAte;
            }
        }

        /// <summary>
        /// Public entry point that loads the item totals for one company between two opening dates
        /// by delegating to the private Get.
        /// </summary>
        public static OrdemServicoItemTotalViewListInfo GetBy(Guid principal_EmpresasId,
                                              DateTime dataAberturaDe,
                                              DateTime dataAberturaAte)
        {
            return Get(principal_EmpresasId,
                       dataAberturaDe,
                       dataAberturaAte);
        }
        #endregion
    }
}
