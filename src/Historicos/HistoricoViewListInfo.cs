/*
 * Reads rows of dbo.Historico_View from the history database into a read-only list of
 * HistoricoViewChildInfo, optionally filtered, sorted and paged. Every public Get overload,
 * including the ISearchBase ones, ends in the four-argument Get, which packs the filter, the
 * parsed sort order and the row window into FilterCriteria for DataPortal_Fetch. ExecuteFetch
 * builds the SQL text, turns each row into a child, and sets TotalRowCount from the list size or
 * from a separate count. GetCountCommand and GetIdCommand run standalone scalar queries with the
 * same filter text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using TalberiaCsla;
using Csla.Core;

namespace SIVPP.Library.Historicos
{
    /// <summary>
    /// Deve ser usado para gerenciar armazenar dados do Historico
    /// </summary>
    [Serializable()]
    public class HistoricoViewListInfo : ReadOnlyListBase<HistoricoViewListInfo, HistoricoViewChildInfo>, IReportTotalRowCount
    {
        /// <summary>
        /// Equals Count after an unpaged fetch; after a paged one it is the number of all matching
        /// rows, so a page of 20 out of 135 matches gives Count 20 and TotalRowCount 135.
        /// </summary>
        private int _totalRowCount;

        #region Construtores

        private HistoricoViewListInfo()
        { /* Forçando uso do factory methods. */ }

        #endregion
        #region Métodos Factory
        public static HistoricoViewListInfo Get(ISearchBase searchObject)
        {
            return Get(searchObject.GetFilter(), string.Empty);
        }

        public static HistoricoViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        public static HistoricoViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Wraps this list in CSLA's sorted view instead of reordering the read-only list itself.
        /// </summary>
        public SortedBindingList<HistoricoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<HistoricoViewChildInfo>(this);
        }

        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        public static System.Guid GetId(ISearchBase searchObject)
        {
            // Returns the Id of the first matching row, or Guid.Empty when nothing matches; see
            // GetIdCommand.
            return GetId(searchObject.GetFilter());   
        }

        #endregion
        #region Métodos Factory

        /// <summary>
        /// Cria objeto com todos as informações referente a Historico
        /// </summary>
        /// <returns>retorna um objeto HistoricoViewListInfo </returns>
        public static HistoricoViewListInfo Get( string filter )
        {
            return Get( filter, string.Empty );
        }

        public static int GetCount(string filter)
        {
            GetCountCommand command = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return command.Count;
        }

        public static System.Guid GetId(string filter)
        {
            GetIdCommand command = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
            return command.Id;
        }

        public static HistoricoViewListInfo Get( string filter, string sortOrder )
        {
            // Row bounds of zero mean no paging, so every matching row is read.
            return Get( filter, sortOrder, 0, 0 );
        }

        public static HistoricoViewListInfo Get(
            string filter, string sortOrder, int rowStart, int rowEnd )
        {
            // The total-count flag is always true here, so each paged Get also runs the count
            // query.
            return DataPortal.Fetch<HistoricoViewListInfo>(
                new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }   

        #endregion
        #region DataPortal Partial Methods

        private void DataPortal_Fetch( FilterCriteria criteria )
        {
            // Change events are silenced and the list made writable only while filling, then both
            // are restored so bound controls see one finished read-only list.
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            using( SqlConnection cn = new SqlConnection( Database.SivppHistoricoConnection ) )
            {
                try
                {
                    cn.Open();
                }
                catch( Exception ex )
                {
                    throw new DatabaseConnectionException( cn, ex );
                }

                ExecuteFetch( cn, criteria );
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria )
        {
            // Filter and sort text are appended as raw SQL, so they must already be valid clauses
            // for Historico_View; empty strings add nothing.
            string where = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                where = " WHERE " + criteria.Filter;
            }

            string orderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                orderBy = " ORDER BY " + criteria.SortOrder;
            }

            string sql = string.Empty;
            // RowEnd of zero or less reads everything. RowStart 1 with RowEnd 20 uses a plain TOP
            // 20. RowStart 21 with RowEnd 40 numbers the rows and keeps rows 21 to 40, with TOP 40
            // acting only as an upper bound.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    sql = string.Format("SELECT TOP {0} * FROM dbo.Historico_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, where, orderBy);
                }
                else
                {
                    sql = string.Format(
                        "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.Historico_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        orderBy != string.Empty ? orderBy : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                sql = string.Format("SELECT * FROM dbo.Historico_View WITH (NOLOCK) {0}{1}", where, orderBy);
            }
            

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = sql;

                using (SafeDataReader dr = new SafeDataReader( cm.ExecuteReader() ) )
                {
                    while( dr.Read() )
                    {
                        // Each child reads the row the reader is currently on, so the Read call in
                        // the loop condition must come first.
                        this.Add(HistoricoViewChildInfo.Get( dr ) );
                    }
                }
            }

            // Paged reads get the total from a second query with the same filter, run through the
            // data portal on its own connection after this one's reader is closed.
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

        #endregion
        #region Métodos Gets

        /// <summary>
        /// Linear scan over the loaded rows only; a missing Id throws ArgumentException rather than
        /// returning null.
        /// </summary>
        public HistoricoViewChildInfo FindBy(Guid id)
        {
            foreach (HistoricoViewChildInfo info in this)
            {
                if (info.Id.Equals(id))
                {
                    return info;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        #endregion

        public static HistoricoViewListInfo GetById(Guid id)
        {
            string filter = FilterParser.Format(
                "Id = '{0}'", id.ToString());

            return Get(filter);   
        }

        public static HistoricoViewListInfo GetByIdentificador(Guid indentificador)
        {
            string filter = FilterParser.Format(
                "Identificador = '{0}'", indentificador.ToString());

            // Sorted by timestamp descending, so a record's newest history entries come first.
            return Get(filter, "RegistroDataHora DESC");
        }

        #region Objetos Locais

        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// RowStart and RowEnd are inclusive one-based row numbers, and zero RowEnd disables
            /// paging; RetrieveTotalRowCount matters only when paging.
            /// </summary>
            public int RowStart;
            public int RowEnd;
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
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

        #region Objetos Locais GetCount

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
                using (SqlConnection cn = new SqlConnection(Database.SivppHistoricoConnection))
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
                        string sql = "SELECT count(*) FROM dbo.Historico_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql = sql + " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;

                        // count(*) yields an int, so the cast holds; a null result would leave
                        // Count at zero.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            _count = (int)result;
                        }
                    }
                }
            }
        }

        #endregion

        #region Objetos Locais GetId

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
                using (SqlConnection cn = new SqlConnection(Database.SivppHistoricoConnection))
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
                        string sql = "SELECT Id FROM dbo.Historico_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql = sql + " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;

                        // ExecuteScalar returns the Id of the first row only, and with no rows the
                        // result is null and Id stays Guid.Empty; there is no ORDER BY, so with
                        // several matches which Id comes back is not fixed.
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
    }
}
