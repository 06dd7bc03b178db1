/*
 * Loads a read-only list of photo-location items from the view SIVPP_FotosLocalizacoes_View2,
 * keeping one item per distinct Codigo. The static Get overloads pack filter, sort and paging into
 * a FilterCriteria and call DataPortal.Fetch, which runs DataPortal_Fetch and then ExecuteFetch.
 * ExecuteFetch builds the SQL text, reads the rows and lets IncluirFotoNaLista drop repeated
 * codes. GetCount and GetCodigo instead run command objects that issue scalar queries against the
 * same view. The Try methods wrap these calls and convert any exception into the returned
 * Mensagem; several of them also compose the filter from a service-type enum and a list of normas.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Csla;
using Csla.Data;
using System.Data.SqlClient;

using Talberia.Utils;
using TalberiaCoreSF;
using System.Diagnostics;
using TalberiaCsla;
using SIVPP.Library.Inspecoes;
using SIVPP.Library.ParametrosFotos;
using System.Windows;

namespace SIVPP.Library.Fotos
{
    /// <summary>
    /// FotosLocalizacoesViewListInfo (read only list).<br />
    /// This is a generated <see cref="FotosLocalizacoesViewListInfo"/> business object. This class is a
    /// root collection.
    /// </summary>
    /// <remarks>
    /// The items of the collection are <see cref="FotosLocalizacoesViewChildInfo"/> objects.
    /// </remarks>
    [Serializable]
    public class FotosLocalizacoesViewListInfo : ReadOnlyListBase<FotosLocalizacoesViewListInfo, FotosLocalizacoesViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Business Methods

        /// <summary>
        /// Set at the end of ExecuteFetch. For a paged fetch it is the server's row count for the
        /// filter; otherwise it is the number of items kept after duplicate codes are collapsed.
        /// </summary>
        private int _totalRowCount;

        /// <summary>
        /// Private so that instances come only from the factory methods, through the DataPortal.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        private FotosLocalizacoesViewListInfo()
        {
            /* require use of factory methods */
        }

        /// <summary>
        /// Returns a <see cref="SortedBindingList{FotosLocalizacoesViewChildInfo}"/> collection that includes sorting support.
        /// </summary>
        /// <remarks>
        /// This method is intended to help with data binding. By calling
        /// this method, a databinding control can bind to the collection
        /// and gain sorting support all in one step.
        /// </remarks>
        /// <returns>A <see cref="SortedBindingList{FotosLocalizacoesViewChildInfo}"/> object.</returns>
        public SortedBindingList<FotosLocalizacoesViewChildInfo> GetSortedList()
        {
            // Wraps this list as a sortable view. No items are copied, and the list itself stays
            // read-only.
            return new SortedBindingList<FotosLocalizacoesViewChildInfo>(this);
        }

        /// <summary>
        /// Returns the count of rows affected by the original query.<br/>
        /// Must implement IReportTotalRowCount, property declared above.
        /// </summary>
        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }

        #endregion

        #region Factory Methods



        /// <summary>
        /// Factory method. Loads a <see cref="FotosLocalizacoesViewListInfo"/> collection.
        /// </summary>
        /// <param name="filter">The string that represents the filter of the list</param>
        /// <returns>A reference to the fetched <see cref="FotosLocalizacoesViewListInfo"/> object.</returns>
        public static FotosLocalizacoesViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Factory method. Loads a <see cref="FotosLocalizacoesViewListInfo"/> collection.
        /// </summary>
        /// <param name="filter">The string that represents the filter of the list</param>
        /// <param name="sortOrder">The string that represents the sort order of the list</param>
        /// <returns>A reference to the fetched <see cref="FotosLocalizacoesViewListInfo"/> object.</returns>
        public static FotosLocalizacoesViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Factory method. Loads a <see cref="FotosLocalizacoesViewListInfo"/> collection.
        /// </summary>
        /// <param name="filter">The string that represents the filter of the list</param>
        /// <param name="sortOrder">The string that represents the sort order of the list</param>
        /// <param name="rowStart">The number of the first row to return (for paging).  The first row is 1.</param>
        /// <param name="rowEnd">The number of the last row to return (for paging).</param>
        /// <returns>A reference to the fetched <see cref="FotosLocalizacoesViewListInfo"/> object.</returns>
        public static FotosLocalizacoesViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort order goes through FilterParser.Parse before it is stored.
            // RetrieveTotalRowCount is always true from here, so any paged call costs an extra
            // count query. A rowEnd of 0, which the shorter overloads pass, means no paging.
            return DataPortal.Fetch<FotosLocalizacoesViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Factory method. Loads a <see cref="FotosLocalizacoesViewListInfo"/> collection by code.
        /// </summary>
        /// <param name="codigo">The code of the items to load</param>
        /// <returns>A reference to the fetched <see cref="FotosLocalizacoesViewListInfo"/> object.</returns>
        public static FotosLocalizacoesViewListInfo GetByCodigo(string codigo)
        {
            // Builds an equality filter on Codigo. Because rows are collapsed by code, the result
            // has at most one item.
            return Get(FilterParser.Format("Codigo = '{0}'", codigo));
        }


        /// <summary>
        /// Gets the code of the first row represented by the filter.
        /// </summary>
        /// <param name="filter">The string that represents the filter of the list</param>
        /// <returns>The code value from server.</returns>
        public static string GetCodigo(string filter)
        {
            // Returns the Codigo of the first row the scalar query yields. There is no ORDER BY,
            // so with several matches the server decides which one comes back. With no match it
            // returns the empty string.
            return DataPortal.Execute<GetCodigoCommand>(new GetCodigoCommand(filter)).Codigo;
        }

        /// <summary>
        /// Gets the number of rows represented by the current filter.
        /// </summary>
        /// <param name="filter">The string that represents the filter of the list</param>
        /// <returns>An integer value from server.</returns>
        public static int GetCount(string filter)
        {
            // Counts rows in the view, not distinct codes, so the result can be higher than the
            // number of items a fetch with the same filter keeps.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Carries the fetch parameters through DataPortal.Fetch into DataPortal_Fetch. It is
        /// marked serializable so the portal can send it across a process boundary.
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
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private string _filter = string.Empty;
            private int _count;

            public int Count
            {
                [System.Diagnostics.DebuggerStepThrough()]
                get { return _count; }
            }

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// COUNT(*) always returns one row, so result is an int even when nothing matches. An
            /// empty filter counts the whole view.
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
                        // NOLOCK reads without taking shared locks, so counts can include rows
                        // from uncommitted transactions. The fetch and GetCodigo queries use the
                        // same hint.
                        String sqlCommand = "SELECT count(*) FROM dbo.SIVPP_FotosLocalizacoes_View2 WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sqlCommand += " WHERE " + _filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sqlCommand;
                        object result = cm.ExecuteScalar();
                        if (result != null)
                            _count = (int)result;
                    }
                }
            }
        }

        [Serializable()]
        private class GetCodigoCommand : CommandBase
        {
            private string _filter = string.Empty;
            private string _codigo = string.Empty;

            public string Codigo
            {
                [System.Diagnostics.DebuggerStepThrough()]
                get { return _codigo; }
            }

            public GetCodigoCommand(string filter)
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
                        String sqlCommand = "SELECT Codigo FROM dbo.SIVPP_FotosLocalizacoes_View2 WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sqlCommand += " WHERE " + _filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sqlCommand;
                        // ExecuteScalar gives the first column of the first row, or null when
                        // there are no rows; null leaves _codigo at the empty string.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                            _codigo = (string)result;
                    }
                }
            }
        }

        /// <summary>
        /// Raising list-changed events is switched off and the read-only lock is lifted while items
        /// are added; both are restored after ExecuteFetch returns.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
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
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Fetches the list of objects from the server.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            String whereClause = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                whereClause = " WHERE " + criteria.Filter;
            }
            String orderByClause = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                orderByClause = " ORDER BY " + criteria.SortOrder;
            }

            String sqlCommand = string.Empty;
            // The query shape is chosen from the paging values. RowStart 1 and RowEnd 20 give a
            // plain SELECT TOP 20 with the WHERE and ORDER BY. RowStart 21 and RowEnd 40 number
            // the rows with ROW_NUMBER and keep rows 21 to 40; TOP 40 there is only an upper
            // bound. A RowEnd of 0 returns every matching row.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    sqlCommand = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_FotosLocalizacoes_View2 WITH (NOLOCK) {1}{2}", criteria.RowEnd, whereClause, orderByClause);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY inside OVER, so "ORDER BY (SELECT NULL)" is
                    // used when no sort was given. Numbering is then arbitrary, and the outer
                    // result has no ORDER BY of its own.
                    sqlCommand = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_FotosLocalizacoes_View2 WITH (NOLOCK) {1}) as Result " +
                        "WHERE Row >= {2} AND Row <= {3}", orderByClause != string.Empty ? orderByClause : " ORDER BY (SELECT NULL)", whereClause, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                sqlCommand = string.Format("SELECT * FROM dbo.SIVPP_FotosLocalizacoes_View2 WITH (NOLOCK) {0}{1}", whereClause, orderByClause);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = sqlCommand;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // A row becomes a new item only if its Codigo has not been seen yet in
                        // this fetch. Paging applies to rows, so a page can hold fewer items than
                        // RowEnd minus RowStart plus one.
                        if (IncluirFotoNaLista(dr))
                            this.Add(FotosLocalizacoesViewChildInfo.Get(dr));
                    }
                }
            }

            // For example, 5 matching rows with 3 distinct codes give a TotalRowCount of 3 when
            // unpaged, but 5 when paged, because paging uses GetCount. A paged call with
            // RetrieveTotalRowCount false leaves the count at 0.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
                _totalRowCount = Count;
        }
        #endregion

        /// <summary>
        /// Scans the items added so far, so the fetch cost grows with the square of the item count.
        /// When the code is already present, a true FotoObrigatoria on the later row is copied to
        /// the existing item, and a false one never clears it. Returns true only for the first row
        /// with a given code.
        /// </summary>
        private bool IncluirFotoNaLista(SafeDataReader dr)
        {
            string codigo = dr.GetString("Codigo");
            bool foto_obrigatoria = dr.GetBoolean("FotoObrigatoria");

            foreach (FotosLocalizacoesViewChildInfo item in this)
            {
                if (item.Codigo == codigo)
                {
                    if (foto_obrigatoria)
                        item.SetarFotoObrigatoria(foto_obrigatoria);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the first item whose Codigo equals the argument, using an ordinal,
        /// case-sensitive comparison. It throws ArgumentException rather than returning null when
        /// nothing matches.
        /// </summary>
        public FotosLocalizacoesViewChildInfo FindBy(string codigo)
        {
            foreach (FotosLocalizacoesViewChildInfo item in this)
            {
                if (item.Codigo.Equals(codigo))
                {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #region Métodos Try

        /// <summary>
        /// Never lets a fetch exception escape. CatchGetBlock records it in the returned Mensagem
        /// and businessObject stays null, so callers must check the message before using the list.
        /// </summary>
        public static TalberiaCoreSF.Mensagem TryGet(string filter, out FotosLocalizacoesViewListInfo businessObject)
        {
            TalberiaCoreSF.Mensagem m = new TalberiaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter);
            }
            catch (System.Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref m);
            }
            return m;
        }

        /// <summary>
        /// The enum value's name is used as a column compared with 'true'. Each norma is quoted
        /// with single quotes doubled, and the trailing ", " is removed. Normas "5" and "6" give "
        /// Name = 'true'  AND Norma in ('5', '6') ", and a null entry becomes ''. An empty list
        /// leaves only the service-type condition.
        /// </summary>
        public static TalberiaCoreSF.Mensagem TryGetPorTipoServico(Listas.TipoServicoGarrariaEnum tipoServico, List<string> listaNormas, out FotosLocalizacoesViewListInfo businessObject)
        {
            TalberiaCoreSF.Mensagem m = new TalberiaCoreSF.Mensagem();
            businessObject = null;
            string filter = string.Empty;
            filter = string.Format(" {0} = 'true' ", tipoServico);
            string normas = string.Empty;
            foreach (string str in listaNormas)
            {
                normas += "'" + (str == null ? null : str.Replace("'", "''")) + "', ";
            }
            if (normas != string.Empty)
            {
                filter += string.Format(" AND Norma in ({0}) ", normas.Remove(normas.Length - 2));
            }
            try
            {
                businessObject = Get(filter);
            }
            catch (System.Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref m);
            }
            return m;
        }

        /// <summary>
        /// Builds the same filter as TryGetPorTipoServico, then appends OR Codigo = 'FEX' without
        /// parentheses. Because AND binds tighter than OR in SQL, FEX rows are included whatever
        /// their service type or norma.
        /// </summary>
        public static TalberiaCoreSF.Mensagem TryGetPorTipoServicoComExtra(Listas.TipoServicoGarrariaEnum tipoServico, List<string> listaNormas, out FotosLocalizacoesViewListInfo businessObject)
        {
            TalberiaCoreSF.Mensagem m = new TalberiaCoreSF.Mensagem();
            businessObject = null;
            string filter = string.Empty;
            filter = string.Format(" {0} = 'true' ", tipoServico);
            string normas = string.Empty;
            foreach (string str in listaNormas)
            {
                normas += "'" + (str == null ? null : str.Replace("'", "''")) + "', ";
            }
            if (normas != string.Empty)
            {
                filter += string.Format(" AND Norma in ({0}) ", normas.Remove(normas.Length - 2));
            }
            filter += " OR Codigo = 'FEX' ";
            try
            {
                businessObject = Get(filter);
            }
            catch (System.Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref m);
            }
            return m;
        }

        /// <summary>
        /// Same error handling as TryGet(filter), with a sort order passed through to Get.
        /// </summary>
        public static TalberiaCoreSF.Mensagem TryGet(string filter, string sortOrder, out FotosLocalizacoesViewListInfo businessObject)
        {
            TalberiaCoreSF.Mensagem m = new TalberiaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (System.Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref m);
            }
            return m;
        }

        /// <summary>
        /// Paged form. Because it goes through the four-argument Get, the total row count is also
        /// fetched.
        /// </summary>
        public static TalberiaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out FotosLocalizacoesViewListInfo businessObject)
        {
            TalberiaCoreSF.Mensagem m = new TalberiaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (System.Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref m);
            }
            return m;
        }

        /// <summary>
        /// The out list is null on failure and holds at most one item on success.
        /// </summary>
        public static TalberiaCoreSF.Mensagem TryGetByCodigo(string codigo, out FotosLocalizacoesViewListInfo businessObject)
        {
            TalberiaCoreSF.Mensagem m = new TalberiaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetByCodigo(codigo);
            }
            catch (System.Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref m);
            }
            return m;
        }

        /// <summary>
        /// count stays 0 when the query fails, so a zero with an error message in m is not a real
        /// count.
        /// </summary>
        public static TalberiaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {
            TalberiaCoreSF.Mensagem m = new TalberiaCoreSF.Mensagem();
            count = 0;
            try
            {
                count = GetCount(filter);
            }
            catch (System.Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref m);
            }
            return m;
        }

        /// <summary>
        /// Fixed filter combining the CIV flag with Norma '5'.
        /// </summary>
        public static TalberiaCoreSF.Mensagem TryGetCIV(out FotosLocalizacoesViewListInfo businessObject)
        {
            TalberiaCoreSF.Mensagem m = new TalberiaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get("CIV = 'True' AND Norma = '5' ");
            }
            catch (System.Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref m);
            }
            return m;
        }

        /// <summary>
        /// Fixed filter on the CIPP flag alone; unlike TryGetCIV, no norma is applied.
        /// </summary>
        public static TalberiaCoreSF.Mensagem TryGetCIPP(out FotosLocalizacoesViewListInfo businessObject)
        {
            TalberiaCoreSF.Mensagem m = new TalberiaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get("CIPP = 'True'");
            }
            catch (System.Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref m);
            }
            return m;
        }

        /// <summary>
        /// The Guid is written in its default hyphenated form inside quotes. For service types
        /// other than Descontaminacao and OUTROS, a parenthesised "type flag or FEX" condition is
        /// added, so the ServicoId restriction still covers the FEX rows. For those two types,
        /// ServicoId is the only filter.
        /// </summary>
        public static TalberiaCoreSF.Mensagem TryGetByServicoId(Guid ServicoId, Listas.TipoServicoGarrariaEnum tipoServico, out FotosLocalizacoesViewListInfo businessObject)
        {
            TalberiaCoreSF.Mensagem m = new TalberiaCoreSF.Mensagem();
            businessObject = null;
            string filter = string.Format("ServicoId = '{0}'", ServicoId);

            if (!(tipoServico.Equals(Listas.TipoServicoGarrariaEnum.Descontaminacao)) && !(tipoServico.Equals(Listas.TipoServicoGarrariaEnum.OUTROS)))
                filter += string.Format(" AND ({0} = 'true' OR Codigo = 'FEX')", tipoServico);

            try
            {
                businessObject = Get(filter);
            }
            catch (System.Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref m);
            }
            return m;
        }

        #endregion
    }
}
