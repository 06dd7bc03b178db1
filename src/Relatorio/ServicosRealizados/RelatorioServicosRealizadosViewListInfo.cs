/*
 * Loads rows of the dbo.SIVPP_RelatorioServicosRealizados_View view into a read-only CSLA list of
 * child items, with optional WHERE text, ORDER BY text and row range. The Get overloads all end in
 * one DataPortal.Fetch call carrying a FilterCriteria. DataPortal_Fetch opens a connection and
 * hands it to ExecuteFetch, which builds the SQL, fills the list and records TotalRowCount. Two
 * private commands run through DataPortal.Execute on their own connections and return either a row
 * count or a single OS number from the same view. The filter text is placed verbatim after WHERE,
 * so it must already be a valid SQL condition, such as the text the search class's GetFilter
 * returns.
 */
using System;
using System.Data.SqlClient;
using Csla.Data;
using Csla;
using Otimiza;
using OtimizaCsla;

namespace SIVPP.Library.Relatorio.ServicosRealizados
{
    [Serializable]
    public class RelatorioServicosRealizadosViewListInfo : ReadOnlyListBase<RelatorioServicosRealizadosViewListInfo, RelatorioServicosRealizadosViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        /// <summary>
        /// Set by ExecuteFetch: the full match count from GetCount when a page was requested,
        /// otherwise the number of rows loaded.
        /// </summary>
        private int _totalRowCount;

        #region Lista de Valores

        #region Parâmetros Procedimentos

        /// <summary>
        /// Criteria object sent through the DataPortal; RowStart and RowEnd are 1-based inclusive
        /// row positions, and RowEnd 0 means load every matching row.
        /// </summary>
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

        #endregion

        #region Inicialização

        private RelatorioServicosRealizadosViewListInfo()
        {
            /* Force Use of Factory Methods */
        }

        #endregion

        #region Factory Methods

        public static RelatorioServicosRealizadosViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static RelatorioServicosRealizadosViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// SortOrder passes through FilterParser.Parse while filter is used as given; requests made
        /// here always ask for the total row count.
        /// </summary>
        public static RelatorioServicosRealizadosViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<RelatorioServicosRealizadosViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static RelatorioServicosRealizadosViewListInfo GetBySIVPP_OrdensServicoNumero(string sivpp_OrdensServicoNumero)
        {
            // Builds an equality filter through FilterParser.Format and loads every matching row
            // with no sort.
            return Get(FilterParser.Format("SIVPP_OrdensServicoNumero = '{0}'", sivpp_OrdensServicoNumero));
        }

        public static string GetSIVPP_OrdensServicoNumero(string filter)
        {
            return DataPortal.Execute(new GetSIVPP_OrdensServicoNumeroCommand(filter)).SIVPP_OrdensServicoNumero;
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute(new GetCountCommand(filter)).Count;
        }

        public SortedBindingList<RelatorioServicosRealizadosViewChildInfo> GetSortedList()
        {
            // Wraps this list in a SortedBindingList view so callers can sort without changing the
            // read-only list itself.
            return new SortedBindingList<RelatorioServicosRealizadosViewChildInfo>(this);
        }

        #endregion

        #region Carregar Objeto

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // add this for a read-only collection
            this.RaiseListChangedEvents = false;
            // CSLA read-only lists must be unlocked, and their change events muted, while rows are
            // added; both settings are restored after the fetch.
            this.IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failed open is rethrown as DatabaseConnectionException, wrapping the
                    // connection and the original error.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string whereCondition = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                whereCondition = " WHERE " + criteria.Filter;
            }

            string orderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                orderBy = " ORDER BY " + criteria.SortOrder;
            }

            string query = string.Empty;

            // Three query shapes: RowEnd 0 selects everything, RowStart 1 uses a plain TOP, and
            // any other start numbers rows with ROW_NUMBER and keeps the requested window.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    // Example: RowStart 1 and RowEnd 20 give SELECT TOP 20 * with the WHERE and
                    // ORDER BY appended.
                    query = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_RelatorioServicosRealizados_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, whereCondition, orderBy);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY inside OVER, so ORDER BY (SELECT NULL) stands
                    // in when no sort is given, and the sort text is used only inside OVER.
                    // Example: RowStart 21 and RowEnd 40 keep Row 21 to 40, at most 20 rows.
                    query = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_RelatorioServicosRealizados_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", orderBy != string.Empty ? orderBy : " ORDER BY (SELECT NULL)", whereCondition, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                query = string.Format("SELECT * FROM dbo.SIVPP_RelatorioServicosRealizados_View WITH (NOLOCK) {0}{1}", whereCondition, orderBy);
            }

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = query;
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each reader row becomes one child item through
                        // RelatorioServicosRealizadosViewChildInfo.Get.
                        this.Add(RelatorioServicosRealizadosViewChildInfo.Get(dr));
                    }
                }
            }

            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    // A paged load runs a second count query with the same filter through
                    // GetCount, which opens its own connection.
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                // Without paging the loaded rows are all the matches, so their count is the total.
                _totalRowCount = this.Count;
            }
        }

        #endregion

        #region IndexOf, Find, Contains, Insert, Remove, Sort, Search e Replace

        /// <summary>
        /// Linear scan that returns the first item whose OS number equals the argument under
        /// ordinal, case-sensitive comparison; it throws ArgumentException instead of returning
        /// null when nothing matches.
        /// </summary>
        public RelatorioServicosRealizadosViewChildInfo FindBy(string sivpp_OrdensServicoNumero)
        {
            foreach (RelatorioServicosRealizadosViewChildInfo item in this)
            {
                if (item.SIVPP_OrdensServicoNumero.Equals(sivpp_OrdensServicoNumero))
                    return item;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region Total de registros

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #endregion

        #region Métodos

        public static RelatorioServicosRealizadosViewListInfo ObterPorPeriodo(DateTime dataInicial, DateTime dataFinal)
        {
            // BETWEEN includes both ends, and the start-of-day and end-of-day times cover the
            // whole first and last day; no sort order is passed.
            return Get(string.Format("DataAbertura between '{0}' and '{1}'",
                dataInicial.ToString("yyyy-MM-ddT00:00:00"),
                dataFinal.ToString("yyyy-MM-ddT23:59:59")
                ));
        }

        #endregion

        #region Count Methods

        #region Parâmetros

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            private string _filter = string.Empty;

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
                        string query = "SELECT count(*) FROM dbo.SIVPP_RelatorioServicosRealizados_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            query += " WHERE " + _filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = query;
                        object result = cm.ExecuteScalar();
                        // count(*) comes back as an int, so the cast is direct; a null result
                        // leaves Count at 0.
                        if (result != null)
                            _count = (int)result;
                    }
                }
            }
        }

        #endregion

        #region Procedimentos Internos

        [Serializable()]
        private class GetSIVPP_OrdensServicoNumeroCommand : CommandBase
        {
            private string _sivpp_OrdensServicoNumero = string.Empty;
            private string _filter;

            public string SIVPP_OrdensServicoNumero
            {
                get { return _sivpp_OrdensServicoNumero; }
            }

            public GetSIVPP_OrdensServicoNumeroCommand(string filter)
            {
                this._filter = filter;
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
                        // ExecuteScalar returns only the first column of the first row; with no
                        // ORDER BY, the server decides which match comes first when several rows
                        // qualify.
                        string query = "SELECT SIVPP_OrdensServicoNumero FROM dbo.SIVPP_RelatorioServicosRealizados_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            query += " WHERE " + _filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = query;
                        object result = cm.ExecuteScalar();
                        // When no row matches, the result is null and the number stays an empty
                        // string.
                        if (result != null)
                            _sivpp_OrdensServicoNumero = (string)result;
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
