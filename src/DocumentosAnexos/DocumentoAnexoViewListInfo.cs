/*
 * Loads attached-document rows from the SIVPP_DocumentosAnexos_View view into a read-only list,
 * with an optional filter, sort order and row range. The Get overloads pack their arguments into
 * FilterCriteria and call Csla.DataPortal.Fetch, which runs DataPortal_Fetch. That method opens a
 * connection and hands it to ExecuteFetch, which builds the SELECT text, adds one
 * DocumentoAnexoViewChildnfo per row and sets the total row count. GetId and GetCount run small
 * command objects through the data portal to get single values. The TryGet family wraps these
 * calls so failures come back as a Mensagem and a false result instead of an exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla.Data;
using Csla.Core;
using TalberiaCoreSF;

namespace SIVPP.Library.DocumentosAnexos
{
    #region DocumentoAnexoViewInfoList

    [Serializable()]
    public class DocumentoAnexoViewListInfo : Csla.ReadOnlyListBase<DocumentoAnexoViewListInfo, DocumentoAnexoViewChildnfo>, Csla.Core.IReportTotalRowCount
    {
        #region Propriedades

        #region _totalRowCount

        /// <summary>
        /// Row count reported through TotalRowCount: the full match count for a paged fetch that
        /// requests it, or the loaded count otherwise.
        /// </summary>
        private int _totalRowCount;

        #endregion

        #endregion

        #region Construtor

        private DocumentoAnexoViewListInfo()
        { /* Force use of Factory Methods */ }

        #endregion

        #region Factory Methods

        public static DocumentoAnexoViewListInfo Get(string filter)
        {
            return Get(filter, String.Empty);
        }

        public static DocumentoAnexoViewListInfo Get(string filter, String sortOrder)
        {
            // A rowEnd of 0 turns paging off, so every matching row is loaded.
            return Get(filter, sortOrder, 0, 0);
        }

        public static DocumentoAnexoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Only the sort order goes through FilterParser.Parse; the filter text is placed in
            // the query as given. The total count is always requested.
            return Csla.DataPortal.Fetch<DocumentoAnexoViewListInfo>(new FilterCriteria(filter, TalberiaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static DocumentoAnexoViewListInfo GetById(Guid id)
        {
            // Builds the Id condition through FilterParser.Format and loads a list holding only
            // the rows with that Id.
            return Get(TalberiaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static Guid GetId(string filter)
        {
            GetIdCommand myCommand = new GetIdCommand(filter);
            // The data portal returns the executed command, so the result is read from the
            // returned instance rather than the one created above.
            myCommand = Csla.DataPortal.Execute<GetIdCommand>(myCommand);
            return myCommand.Id;
        }

        public static int GetCount(string filter)
        {
            GetCountCommand myCommand = new GetCountCommand(filter);
            myCommand = Csla.DataPortal.Execute<GetCountCommand>(myCommand);
            return myCommand.Count;
        }

        #endregion

        #region Método(s)

        public Csla.SortedBindingList<DocumentoAnexoViewChildnfo> GetSortedList()
        {
            // Wraps this list in a SortedBindingList so it can be sorted without changing the
            // list's own order.
            return new Csla.SortedBindingList<DocumentoAnexoViewChildnfo>(this);
        }

        public DocumentoAnexoViewChildnfo FindBy(Guid id)
        {
            foreach (DocumentoAnexoViewChildnfo item in this)
            {
                if (item.Id.Equals(id)) return item;
            }
            // A missing Id throws ArgumentException rather than returning null, so callers must be
            // sure the item was loaded. The search is a linear scan over the loaded items.
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region Data Access

        #region FilterCriteria

        /// <summary>
        /// Carries the fetch arguments through the data portal, which is why it is serializable.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            #region Propriedades para filtro

            public string Filter = String.Empty;
            public string SortOrder = String.Empty;
            public int RowStart = 0;
            public int RowEnd = 0;
            public bool RetrieveTotalRowCount = false;

            #endregion

            #region Construtor do Filtro

            public FilterCriteria(string filter, String sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }

            #endregion
        }

        #endregion

        #region Data Portal

        #region Fetch

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change notifications are paused while rows are added, and IsReadOnly is lifted
            // because a read-only list rejects Add; both are restored after the load.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (SqlConnection connection = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    // Rethrows a failure to open as a DatabaseConnectionException that carries the
                    // connection.
                    throw new Csla.DatabaseConnectionException(connection, ex);
                }
                ExecuteFetch(connection, criteria);
            }

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            String strFilter = String.Empty;
            if (criteria.Filter != String.Empty) strFilter = " WHERE " + criteria.Filter;

            String strSortOrder = String.Empty;
            if (criteria.SortOrder != String.Empty) strSortOrder = " ORDER BY " + criteria.SortOrder;

            String strCommandText = String.Empty;

            // A RowEnd above zero turns paging on; RowStart and RowEnd are 1-based, inclusive row
            // numbers.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    // When the page starts at the first row, a plain TOP is enough: RowStart 1 and
                    // RowEnd 20 load the first 20 rows in the requested order.
                    strCommandText = String.Format("SELECT TOP {0} * FROM dbo.SIVPP_DocumentosAnexos_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, strFilter, strSortOrder);
                }
                else
                {
                    // Later pages number the rows with ROW_NUMBER and keep those between the
                    // bounds, so RowStart 21 and RowEnd 40 give rows 21 to 40. ROW_NUMBER needs an
                    // ORDER BY, so without a sort order ORDER BY (SELECT NULL) is used and the
                    // server chooses the numbering order. TOP RowEnd is only an upper cap here.
                    strCommandText = String.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_DocumentosAnexos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        strSortOrder != String.Empty ? strSortOrder : " ORDER BY (SELECT NULL)", strFilter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // Without paging, the whole filtered and sorted view is read.
                strCommandText = String.Format("SELECT * FROM dbo.SIVPP_DocumentosAnexos_View WITH (NOLOCK) {0}{1}",
                    strFilter, strSortOrder);
            }

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = strCommandText;
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row becomes one item; the reader stays on the current row while the
                        // item reads its columns.
                        Add(DocumentoAnexoViewChildnfo.Get(dr));
                    }
                }
            }
            // A paged load holds only one page, so the total comes from a separate count query
            // with the same filter. An unpaged load's total is simply the number of rows loaded.
            // If a paged load does not request the total, it stays at 0.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                _totalRowCount = this.Count;
            }
        }
        #endregion

        #region GetCountCommand

        [Serializable()]
        private class GetCountCommand : Csla.CommandBase
        {
            private int _count;
            public int Count
            {
                get { return _count; }
            }

            private string _filter = String.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection connection = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        connection.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new Csla.DatabaseConnectionException(connection, ex);
                    }
                    using (SqlCommand cmd = connection.CreateCommand())
                    {
                        // Counts rows of the same view, adding the filter as a WHERE clause when
                        // one is given.
                        String strCommandText = "SELECT count(*) FROM dbo.SIVPP_DocumentosAnexos_View WITH (NOLOCK)";
                        if (_filter != String.Empty) strCommandText = strCommandText + " WHERE " + _filter;
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = strCommandText;
                        object resultado = cmd.ExecuteScalar();
                        // A null result leaves the count at 0; the cast assumes count(*) comes
                        // back as an int.
                        if (resultado != null) _count = (int)resultado;
                    }
                }
            }
        }

        #endregion

        #region GetIdCommand

        [Serializable()]
        private class GetIdCommand : Csla.CommandBase
        {
            private string _filter;

            private Guid _id = Guid.Empty;
            public Guid Id
            {
                get { return _id; }
            }

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection connection = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        connection.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new Csla.DatabaseConnectionException(connection, ex);
                    }
                    using (SqlCommand cmd = connection.CreateCommand())
                    {
                        String strCommandText = "SELECT Id FROM dbo.SIVPP_DocumentosAnexos_View WITH (NOLOCK)";
                        if (_filter != String.Empty) strCommandText = strCommandText + " WHERE " + _filter;
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = strCommandText;
                        object resultado = cmd.ExecuteScalar();
                        // ExecuteScalar returns the first column of the first row, so with several
                        // matches the Id is that of whichever row comes first. No match leaves
                        // Guid.Empty.
                        if (resultado != null) _id = (Guid)resultado;
                    }
                }
            }
        }

        #endregion

        #endregion

        #endregion

        #region ReportTotalRowCount

        /// <summary>
        /// Catches any exception from the load and passes it to ExceptionHandlerBlock.CatchGetBlock
        /// to fill mensagem. It then returns false with businessObject left null.
        /// </summary>
        public static bool TryGet(string filter, out DocumentoAnexoViewListInfo businessObject, out Mensagem mensagem)
        {
            mensagem = null;
            businessObject = null;
            try
            {
                businessObject = Get(filter);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return false;
            }
        }

        public static bool TryGet(string filter, String sortOrder, out DocumentoAnexoViewListInfo businessObject, out Mensagem mensagem)
        {
            mensagem = null;
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return false;
            }
        }

        public static bool TryGet(string filter, String sortOrder, int rowStart, int rowEnd, out DocumentoAnexoViewListInfo businessObject, out Mensagem mensagem)
        {
            mensagem = null;
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return false;
            }
        }

        public static bool TryGetById(Guid id, out DocumentoAnexoViewListInfo businessObject, out Mensagem mensagem)
        {
            mensagem = null;
            businessObject = null;
            try
            {
                businessObject = GetById(id);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return false;
            }
        }

        /// <summary>
        /// On failure count stays 0; only the false return, not the count, tells the caller that
        /// the query failed.
        /// </summary>
        public static bool TryGetCount(string filter, out int count, out Mensagem mensagem)
        {
            mensagem = null;
            count = 0;
            try
            {
                count = GetCount(filter);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return false;
            }
        }

        #region TotalRowCount

        /// <summary>
        /// Implements IReportTotalRowCount; ExecuteFetch sets the value.
        /// </summary>
        public int TotalRowCount
        {
            get { return this._totalRowCount; }
        }

        #endregion

        #endregion
    }

    #endregion
}
