/*
 * Loads rows from the SQL Server view dbo.SIVPP_ServicosRealizadosIndicacao_View into a read-only
 * CSLA list, with an optional raw WHERE text, a sort order and a row window. Each public Get
 * overload reaches DataPortal_Fetch with a FilterCriteria. That method opens the connection and
 * hands it to ExecuteFetch, which picks one of three SELECT forms, adds one child item per row and
 * then sets TotalRowCount. Paged loads take that total from a second query through
 * GetCountCommand.
 */
namespace SIVPP.Library.Relatorio.ServicosRealizadosIndicacao
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// Serializable so the CSLA data portal can carry the list and its criteria between client and
    /// server.
    /// </summary>
    [Serializable]
    public class ServicosRealizadosIndicacaoViewListInfo : Csla.ReadOnlyListBase<ServicosRealizadosIndicacaoViewListInfo, ServicosRealizadosIndicacaoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        // Fields
        private int _totalRowCount;

        // Methods
        private ServicosRealizadosIndicacaoViewListInfo()
        {
        }

        public static ServicosRealizadosIndicacaoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static ServicosRealizadosIndicacaoViewListInfo Get(string filter, string sortOrder)
        {
            // A RowStart and RowEnd of 0 select the unpaged branch of ExecuteFetch, so every
            // matching row is loaded.
            return Get(filter, sortOrder, 0, 0);
        }

        public static ServicosRealizadosIndicacaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Only the sort text passes through FilterParser.Parse; the filter goes into the
            // criteria as given. The last argument always asks for a total row count when a row
            // window is set.
            return Csla.DataPortal.Fetch<ServicosRealizadosIndicacaoViewListInfo>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static ServicosRealizadosIndicacaoViewListInfo GetByNomeIndicacao(string nomeIndicacao)
        {
            // Builds an equality filter, so only rows whose NomeIndicacao matches exactly are
            // loaded, unsorted.
            return Get(OtimizaCsla.FilterParser.Format("NomeIndicacao = '{0}'", nomeIndicacao));
        }

        public static int GetCount(string filter)
        {
            return Csla.DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        public static string GetNomeIndicacao(string filter)
        {
            // Returns the NomeIndicacao of the first row the query yields for the filter, or an
            // empty string when no row matches.
            return Csla.DataPortal.Execute<GetNomeIndicacaoCommand>(new GetNomeIndicacaoCommand(filter)).NomeIndicacao;
        }

        public Csla.SortedBindingList<ServicosRealizadosIndicacaoViewChildInfo> GetSortedList()
        {
            return new Csla.SortedBindingList<ServicosRealizadosIndicacaoViewChildInfo>(this);
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Events are silenced and the read-only flag is lifted so ExecuteFetch can call Add
            // once per row. Both are set back after the connection is disposed.
            base.RaiseListChangedEvents = false;
            base.IsReadOnly = false;
            using (System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(Database.SivppConnection))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    // The open failure is rethrown as a DatabaseConnectionException built from the
                    // connection and the original exception.
                    throw new Csla.DatabaseConnectionException(connection, ex);
                }
                this.ExecuteFetch(connection, criteria);
            }
            base.IsReadOnly = true;
            base.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(System.Data.SqlClient.SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            // Filter and sort are plain SQL fragments, and each keyword is prefixed only when its
            // text is non-empty.
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }
            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }
            string cmdText = string.Empty;
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    // With RowStart 1 and RowEnd 20, TOP 20 returns the first 20 rows of the
                    // filtered, sorted result.
                    cmdText = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_ServicosRealizadosIndicacao_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY inside OVER, so ORDER BY (SELECT NULL) is used
                    // when no sort is given. Example: RowStart 21 and RowEnd 40 keep row numbers
                    // 21 to 40. A RowStart of 0 behaves like 1 here.
                    cmdText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_ServicosRealizadosIndicacao_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                cmdText = string.Format("SELECT * FROM dbo.SIVPP_ServicosRealizadosIndicacao_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }
            using (SqlCommand command = cn.CreateCommand())
            {
                command.CommandType = CommandType.Text;
                command.CommandText = cmdText;
                // SafeDataReader hands each row to ServicosRealizadosIndicacaoViewChildInfo.Get,
                // which builds one list item per row.
                using (Csla.Data.SafeDataReader reader = new Csla.Data.SafeDataReader(command.ExecuteReader()))
                {
                    while (reader.Read())
                    {
                        base.Add(ServicosRealizadosIndicacaoViewChildInfo.Get(reader));
                    }
                }
            }
            // A paged list holds only one page, so its total comes from a separate count over the
            // same filter. An unpaged list's total is simply the number of rows loaded.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    this._totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                this._totalRowCount = base.Count;
            }
        }

        /// <summary>
        /// Scans the loaded rows in order and returns the first one whose NomeIndicacao is equal by
        /// ordinal, case-sensitive comparison. When nothing matches it throws ArgumentException
        /// rather than returning null.
        /// </summary>
        public ServicosRealizadosIndicacaoViewChildInfo FindBy(string nomeIndicacao)
        {
            foreach (ServicosRealizadosIndicacaoViewChildInfo info in this)
            {
                if (info.NomeIndicacao.Equals(nomeIndicacao))
                {
                    return info;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        // Properties
        public int TotalRowCount
        {
            // Set by ExecuteFetch and exposed through IReportTotalRowCount.
            get
            {
                return this._totalRowCount;
            }
        }

        // Nested Types
        [Serializable]
        private class FilterCriteria
        {
            // Fields
            public string Filter = string.Empty;
            /// <summary>
            /// A RowEnd of 0 or less means no row window; RowStart is read only when RowEnd is
            /// positive.
            /// </summary>
            public int RowEnd;
            public int RowStart;
            /// <summary>
            /// Consulted only for paged loads, where it decides whether the extra count query runs.
            /// </summary>
            public bool RetrieveTotalRowCount;
            public string SortOrder = string.Empty;

            // Methods
            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        /// <summary>
        /// Counts the view's rows with the same WHERE text the list uses, on a connection of its
        /// own.
        /// </summary>
        [Serializable]
        private class GetCountCommand : Csla.CommandBase
        {
            // Fields
            private int _count;
            private string _filter = string.Empty;

            // Methods
            public GetCountCommand(string filter)
            {
                this._filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        connection.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new Csla.DatabaseConnectionException(connection, ex);
                    }
                    using (System.Data.SqlClient.SqlCommand command = connection.CreateCommand())
                    {
                        string cmdText = "SELECT count(*) FROM dbo.SIVPP_ServicosRealizadosIndicacao_View WITH (NOLOCK)";
                        if (this._filter != string.Empty)
                        {
                            cmdText = cmdText + " WHERE " + this._filter;
                        }
                        command.CommandType = CommandType.Text;
                        command.CommandText = cmdText;
                        object result = command.ExecuteScalar();
                        // count(*) comes back as an int; a null result leaves the count at 0.
                        if (result != null)
                        {
                            this._count = (int) result;
                        }
                    }
                }
            }

            // Properties
            public int Count
            {
                get
                {
                    return this._count;
                }
            }
        }

        /// <summary>
        /// Reads one NomeIndicacao value from the view for a filter, on a connection of its own.
        /// </summary>
        [Serializable]
        private class GetNomeIndicacaoCommand : Csla.CommandBase
        {
            // Fields
            private string _nomeIndicacao = string.Empty;
            private string _filter;

            // Methods
            public GetNomeIndicacaoCommand(string filter)
            {
                this._filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        connection.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new Csla.DatabaseConnectionException(connection, ex);
                    }
                    using (System.Data.SqlClient.SqlCommand command = connection.CreateCommand())
                    {
                        string cmdText = "SELECT NomeIndicacao FROM dbo.SIVPP_ServicosRealizadosIndicacao_View WITH (NOLOCK)";
                        if (this._filter != string.Empty)
                        {
                            cmdText = cmdText + " WHERE " + this._filter;
                        }
                        command.CommandType = CommandType.Text;
                        command.CommandText = cmdText;
                        // ExecuteScalar yields the first column of the first row. With no rows it
                        // yields null, and the name stays empty. With several rows and no ORDER
                        // BY, the server decides which row comes first.
                        object result = command.ExecuteScalar();
                        if (result != null)
                        {
                            this._nomeIndicacao = (string) result;
                        }
                    }
                }
            }

            // Properties
            public string NomeIndicacao
            {
                get
                {
                    return this._nomeIndicacao;
                }
            }
        }
    }
}
