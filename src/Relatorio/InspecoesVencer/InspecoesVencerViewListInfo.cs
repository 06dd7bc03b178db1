/*
 * Loads the rows of dbo.SIVPP_InspecoesVencer_View into a read-only CSLA list, optionally sorted
 * and paged on the server. The public Get overloads take a search object and ask it for its WHERE
 * fragment through GetFilter. They then funnel through private string overloads into one
 * FilterCriteria passed to DataPortal.Fetch. DataPortal_Fetch opens the connection, and
 * ExecuteFetch builds one of three SELECT shapes, adds one child per row and, for paged reads,
 * asks GetCountCommand for the full match count. Two small commands run scalar queries with the
 * same filter: a row count and the TipoServico of the first match.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Data;
using System.Data.SqlClient;
using OtimizaCsla;

namespace SIVPP.Library.Relatorio.InspecoesVencer
{
    /// <summary>
    /// Implements IReportTotalRowCount through TotalRowCount so a report can show the full match
    /// count even when only one page was loaded.
    /// </summary>
    [Serializable()]
    public class InspecoesVencerViewListInfo : ReadOnlyListBase<InspecoesVencerViewListInfo, InspecoesVencerViewChildInfo>, IReportTotalRowCount
    {
        #region Atributos

        /// <summary>
        /// Set at the end of ExecuteFetch, either to the page-independent count from the database
        /// or, when unpaged, to the number of loaded rows.
        /// </summary>
        private int _totalRowCount;
        
        #endregion

        #region Construtores

        private InspecoesVencerViewListInfo() { }

        #endregion

        #region Métodos e rotinas de seleção

        #region Listas

        #region Lista as Inspeções a Vencer

        /// <summary>
        /// Get.
        /// </summary>
        /// <returns>InspecoesVencerViewListInfo</returns>
        public static InspecoesVencerViewListInfo Get(ISearchBase searchObject)
        {
            // No sort and no paging: the whole filtered view is read.
            return Get(searchObject.GetFilter());
        }

        /// <summary>
        /// Método Get.
        /// </summary>
        /// <param name="filter">string de filtragem</param>
        /// <returns>InspecoesVencerViewListInfo</returns>
        private static InspecoesVencerViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Método Get.
        /// </summary>
        /// <param name="searchObject">objeto de pesquisa</param>
        /// <param name="sortOrder">string de ordenação</param>
        /// <returns>InspecoesVencerViewListInfo</returns>
        public static InspecoesVencerViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// Método Get.
        /// </summary>
        /// <param name="filter">string de filtragem</param>
        /// <param name="sortOrder">string de ordenação</param>
        /// <returns>InspecoesVencerViewListInfo</returns>
        private static InspecoesVencerViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Método Get.
        /// </summary>
        /// <param name="searchObject">objeto de pesquisa</param>
        /// <param name="sortOrder">string de ordenação</param>
        /// <param name="rowStart">linha inicial</param>
        /// <param name="rowEnd">linha final</param>
        /// <returns>InspecoesVencerViewListInfo</returns>
        public static InspecoesVencerViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Método Get.
        /// </summary>
        /// <param name="filter">string de filtragem</param>
        /// <param name="sortOrder">string de ordenação</param>
        /// <param name="rowStart">linha inicial</param>
        /// <param name="rowEnd">linha final</param>
        /// <returns>InspecoesVencerViewListInfo</returns>
        private static InspecoesVencerViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Only the sort order goes through FilterParser.Parse here, because the filter arrives
            // already built; the total count is always requested on this path.
            FilterCriteria criteria = new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true);

            return DataPortal.Fetch<InspecoesVencerViewListInfo>(criteria);
        }

        /// <summary>
        /// Solicita os resultados da pesquisa com paginação e ordenação no servidor
        /// </summary>
        /// <param name="criteria">Critério de pesquisa</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events are turned off and read-only is lifted so ExecuteFetch can Add
            // rows; both are restored after the connection closes.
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
                    // Connection failures are wrapped, together with the connection object, in
                    // DatabaseConnectionException.
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Executa a consulta na view
        /// </summary>
        /// <param name="cn">Conexão.</param>
        /// <param name="criteria">Critério de pesquisa</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            string sortOrder = string.Empty;
            string sql = string.Empty;

            // An empty filter or sort leaves the keyword out, so the SQL stays valid when there
            // are no criteria.
            if (criteria.Filter != string.Empty) filter = " WHERE " + criteria.Filter;

            if (criteria.SortOrder != string.Empty) sortOrder = " ORDER BY " + criteria.SortOrder;

            // RowEnd 0 means no paging; with paging, rows RowStart through RowEnd (1-based,
            // inclusive) are returned.
            if (criteria.RowEnd > 0)
            {
                // The first page needs no row numbering, only TOP RowEnd with the normal WHERE and
                // ORDER BY; for example, rowStart 1 and rowEnd 20 yield SELECT TOP 20. WITH
                // (NOLOCK) reads without taking shared locks.
                if (criteria.RowStart == 1)
                {
                    sql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_InspecoesVencer_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    // Later pages number the filtered rows in sort order with ROW_NUMBER and keep
                    // a window. For example, rowStart 21 and rowEnd 40 keep Row 21 to 40, twenty
                    // rows, and TOP 40 is only an upper cap. ROW_NUMBER requires an ORDER BY, so
                    // ORDER BY (SELECT NULL) is used when no sort is given, leaving the row order
                    // to the server. A RowStart of 0 also lands here and returns rows 1 through
                    // RowEnd.
                    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_InspecoesVencer_View WITH (NOLOCK) {1}) " +
                        "as Result WHERE Row >= {2} AND Row <= {3} ORDER BY Row",
                        sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // Unpaged read of every matching row.
                sql = string.Format("SELECT * FROM dbo.SIVPP_InspecoesVencer_View WITH (NOLOCK) {0}{1}",
                    filter, sortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = sql;
                // SafeDataReader wraps the raw reader so that null column values come back as
                // defaults instead of throwing.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row becomes one read-only child, copied column by column while the
                        // reader sits on that row.
                        this.Add(InspecoesVencerViewChildInfo.Get(dr));
                    }
                }
            }

            if (criteria.RowEnd > 0)
            {
                // A paged list holds at most one page, so the total comes from a separate count(*)
                // with the same filter; when RetrieveTotalRowCount is false the total keeps its
                // previous value, which is zero on a new list.
                if (criteria.RetrieveTotalRowCount) _totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                // Unpaged, every match is loaded, so the number of children is the total.
                _totalRowCount = this.Count;
            }
        }

        #endregion

        #region FindBy

        /// <summary>
        /// Linear, case-sensitive search by TipoServico that returns the first match; it throws
        /// ArgumentException when nothing matches and never returns null.
        /// </summary>
        public InspecoesVencerViewChildInfo FindBy(string tipoServico)
        {
            foreach (InspecoesVencerViewChildInfo info in this)
            {
                if (info.TipoServico.Equals(tipoServico))
                    return info;
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region Propriedades

        /// <summary>
        /// Quantidade total de resultados encontrados
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region GetSortedList

        /// <summary>
        /// Transforma um InspecoesVencerViewListInfo em um SortedBindingList.
        /// </summary>
        /// <returns>SortedBindingList de InspecoesVencerViewChildInfo</returns>
        public SortedBindingList<InspecoesVencerViewChildInfo> GetSortedList()
        {
            // CSLA's SortedBindingList presents this list sorted without changing the order of the
            // list itself.
            return new SortedBindingList<InspecoesVencerViewChildInfo>(this);
        }
        #endregion

        #region GetCount

        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Obtém a quantidade de registros
        /// </summary>   
        /// <returns>Quantidade de registros</returns>
        private static int GetCount(string filter)
        {
            GetCountCommand cmd = new GetCountCommand(filter);
            // DataPortal.Execute returns the command after DataPortal_Execute has run, so Count is
            // read from the returned instance, not from the one created above.
            cmd = DataPortal.Execute<GetCountCommand>(cmd);
            return cmd.Count;
        }

        #region GetCountCommand

        [Serializable]
        private class GetCountCommand : CommandBase
        {
            private int _count;

            public int Count
            {
                get { return _count; }
            }

            private string _filter = string.Empty;

            public GetCountCommand(string filter) { _filter = filter; }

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
                        // Same view and filter as ExecuteFetch, with no sort or paging, so the
                        // count equals the size of the unpaged result.
                        string sql = "SELECT count(*) FROM dbo.SIVPP_InspecoesVencer_View WITH (NOLOCK)";

                        if (_filter != string.Empty) sql += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;

                        object result = cm.ExecuteScalar();

                        // count(*) always yields one row and returns int in SQL Server, so the
                        // cast matches; _count stays 0 only if no value comes back.
                        if (result != null) _count = (int)result;
                    }
                }
            }
        }

        #endregion

        #region GetTipoServico

        public static string GetTipoServico(ISearchBase searchObject)
        {
            return GetTipoServico(searchObject.GetFilter());
        }

        private static string GetTipoServico(string filter)
        {
            GetTipoServicoCommand cmd = new GetTipoServicoCommand(filter);
            // Runs through the data portal like GetCountCommand; the result travels back on the
            // returned command.
            cmd = DataPortal.Execute<GetTipoServicoCommand>(cmd);
            return cmd.TipoServico;
        }

        [Serializable()]
        private class GetTipoServicoCommand : CommandBase
        {
            private string _filter;

            public string TipoServico
            {
                get
                {
                    return _tipoServico;
                }
            }

            private string _tipoServico = string.Empty;

            public GetTipoServicoCommand(string filter)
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
                        // There is no ORDER BY, and ExecuteScalar takes the first column of the
                        // first row, so when several rows match, which TipoServico comes back is
                        // up to the server.
                        string sql = "SELECT TipoServico FROM dbo.SIVPP_InspecoesVencer_View WITH (NOLOCK)";

                        if (_filter != string.Empty) sql += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;

                        object result = cm.ExecuteScalar();

                        // With no matching rows ExecuteScalar returns null and TipoServico stays
                        // an empty string.
                        if (result != null) _tipoServico = (string)result;
                    }
                }
            }
        }

        #endregion
        #endregion

        #region Estruturas

        /// <summary>
        /// Estrutura FilterCriteria.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Serializable criteria carried through the data portal to DataPortal_Fetch; Filter
            /// and SortOrder hold bare fragments without the WHERE or ORDER BY keywords.
            /// </summary>
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            /// <summary>
            /// RowEnd 0 disables paging; ExecuteFetch decides how RowStart is applied.
            /// </summary>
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

        #region GetByTipoServico

        public static InspecoesVencerViewListInfo GetByTipoServico(string tipoServico)
        {
            // Exact match on the service type, formatted by FilterParser.Format, then read
            // unsorted and unpaged.
            return Get(OtimizaCsla.FilterParser.Format("TipoServico = '{0}'", tipoServico));
        }

        #endregion
        #endregion
        #endregion
    }
}
