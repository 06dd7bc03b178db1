/*
 * Loads read-only lists of version rows from the SIVPP_Versoes_View view. Each row becomes a
 * VersaoViewChildInfo. The Get overloads all end in a DataPortal fetch with a FilterCriteria.
 * ExecuteFetch builds one SELECT statement from the filter, the sort order and an optional row
 * range, then fills the list while it is temporarily writable. GetCount and GetId run their own
 * commands on a separate connection, and a paged fetch also calls GetCount to report the total
 * number of matching rows. The Try* methods and VerificarDataAtualizacao wrap these calls so that
 * failures come back as a Mensagem or a false result instead of exceptions.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using Otimiza;
using OtimizaCoreSF;
using OtimizaCsla;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Versoes
{
    /// <summary>
    /// VersaoViewListInfo (read only list).<br />
    /// This is a generated base class of <see cref="VersaoViewListInfo"/> business object.
    /// This class is a root collection.
    /// </summary>
    /// <remarks>
    /// The items of the collection are <see cref="VersaoViewChildInfo"/> objects.
    /// </remarks>
    [Serializable]
    public class VersaoViewListInfo : ReadOnlyListBase<VersaoViewListInfo, VersaoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {

        #region Business Methods

        /// <summary>
        /// Holds the total number of matching rows: the count of the whole filter for a paged
        /// fetch, or the number of rows loaded for an unpaged fetch.
        /// </summary>
        private int _totalRowCount = 0;

        /// <summary>
        /// Returns count of rows fetched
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
        /// Initializes a new instance of the <see cref="VersaoViewListInfo"/> class.
        /// </summary>
        /// <remarks> Do not use to create a VersaoViewListInfo. Use Get() instead.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private VersaoViewListInfo()
        { /* Prevent direct creation */ }


        public static VersaoViewListInfo Get(string filter)
        {
            // No sort order; continues into the overload that also disables paging.
            return Get(filter, string.Empty);
        }

        public static VersaoViewListInfo Get(string filter, string sortOrder)
        {
            // A row range of 0 to 0 means no paging: ExecuteFetch loads every matching row.
            return Get(filter, sortOrder, 0, 0);
        }

        public static VersaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort text goes through FilterParser.Parse before use, and the total row count is
            // always requested, so a paged Get costs one extra count query.
            return DataPortal.Fetch<VersaoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static VersaoViewListInfo GetById(int id)
        {
            // Builds a filter such as "Id = 5"; the result is a list that is empty when no row has
            // that Id.
            return Get(FilterParser.Format(
                "Id = {0}", id));
        }

        public static int GetId(string filter)
        {
            // Returns the Id of the first row the filter matches, or 0 when nothing matches.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static int GetCount(string filter)
        {
            // Counts with the same filter text as a fetch, without loading any rows.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        public SortedBindingList<VersaoViewChildInfo> GetSortedList()
        {
            // Wraps this list in a sorted view; the list itself keeps the order it was loaded in.
            return new SortedBindingList<VersaoViewChildInfo>(this);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Loads a <see cref="VersaoViewListInfo"/> collection from the database, based on given criteria.
        /// </summary>
        /// <param name="criteria">The filter criteria.</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // The base list rejects changes while IsReadOnly is true, so both flags are lifted
            // while rows are added and the list raises no change events during the load.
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
            // Locks the list again after loading, then turns change notifications back on.
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // The filter text is placed after WHERE exactly as given, so it must be a valid SQL
            // condition over the view's columns; an empty filter adds no WHERE clause.
            string criterioSelectWhere = string.Empty;

            // Filtro é adicionado à consulta
            if (criteria.Filter != string.Empty)
            
                criterioSelectWhere = " WHERE " + criteria.Filter;

            // Define a ordem do select
            string criterioOrderBy = string.Empty;
            // The sort text likewise becomes an ORDER BY clause only when it is not empty.
            if (criteria.SortOrder != string.Empty)
                criterioOrderBy = " ORDER BY " + criteria.SortOrder;

            // Faz a consulta do banco de dados
            string selectCommandText = string.Empty;

            // A RowEnd above zero switches to paging; RowEnd 0 loads everything.
            if (criteria.RowEnd > 0)
            {
                // Starting at row 1 needs only TOP, so rowStart 1 and rowEnd 10 gives "SELECT TOP
                // 10 * ..." with the given WHERE and ORDER BY.
                if (criteria.RowStart == 1)
                    selectCommandText = string.Format(@"SELECT TOP {0} * FROM dbo.SIVPP_Versoes_View WITH (NOLOCK) {1}{2}"
                        , criteria.RowEnd
                        , criterioSelectWhere
                        , criterioOrderBy);
                else
                    selectCommandText = string.Format(@"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Versoes_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}"
                        , criterioOrderBy != string.Empty ? criterioOrderBy : " ORDER BY Id"
                        , criterioSelectWhere
                        , criteria.RowStart
                        , criteria.RowEnd);
            }
            else
            {
                // Without paging, all matching rows are returned in the given order, or in the
                // server's order when no sort was given.
                selectCommandText = string.Format(@"SELECT * FROM dbo.SIVPP_Versoes_View WITH (NOLOCK) {0}{1}"
                    , criterioSelectWhere
                    , criterioOrderBy);
            }
            
            // The statement runs as plain text, not as a stored procedure.
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = selectCommandText;
                
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                   while (dr.Read())
                    {
                        // Each reader row builds one VersaoViewChildInfo; Add is allowed here only
                        // because IsReadOnly was lifted.
                        Add(VersaoViewChildInfo.Get(dr));
                    }
                }
            }

            // For a paged fetch the loaded Count covers only the page, so when
            // RetrieveTotalRowCount is set the total comes from a separate count with the same
            // filter.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                // Without paging the list already holds every matching row, so its Count is the
                // total.
                _totalRowCount = this.Count;
            }
        }

        #endregion

        #region FindBy Methods

        /// <summary>
        /// Searches the loaded items one by one and returns the first with the given Id.
        /// </summary>
        public VersaoViewChildInfo FindBy(int id)
        {
            foreach (VersaoViewChildInfo item in this)
            {
                if ((item.Id.Equals(id)))
                {
                    return item;
                }
            }

            // Throws ArgumentException instead of returning null when no loaded item has the Id.
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion
        
        #region Static Exception Handlers

        public static Mensagem TryGet(string filter, out VersaoViewListInfo businessObject)
        {
            Mensagem retorna = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                // On failure the out list stays null and the handler fills retorna.
                ExceptionHandlerBlock.CatchGetBlock(ex, ref retorna);
            }

            return retorna;
        }

        public static Mensagem TryGet(string filter, string sortOrder, out VersaoViewListInfo businessObject)
        {
            Mensagem retorna = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref retorna);
            }

            return retorna;
        }

        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out VersaoViewListInfo businessObject)
        {
            Mensagem retorna = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref retorna);
            }

            return retorna;
        }

        public static Mensagem TryGetById(int id, out VersaoViewListInfo businessObject)
        {
            Mensagem retorna = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref retorna);
            }

            return retorna;
        }

        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem retorna = new Mensagem();
            count = 0;

            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref retorna);
            }

            return retorna;
        }

        #endregion

        #region Métodos Semi-Estaticos

        public static Mensagem TryGetUltimaVersao(out VersaoViewListInfo businessObject)
        {
            Mensagem retorna = new Mensagem();
            businessObject = null;

            try
            {
                // No filter, sorted by Id descending and limited to rows 1 through 1, so the list
                // holds at most one row: the one with the highest Id.
                businessObject = VersaoViewListInfo.Get(string.Empty, "Id DESC", 1, 1);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref retorna);
            }

            return retorna;
        }

        public static bool VerificarDataAtualizacao(string versao, out DateTime dataAtualizacao)
        {
            // Sets the out value before the try block, so every path that returns false leaves
            // this default date in dataAtualizacao.
            dataAtualizacao = new DateTime(2018, 2, 5);

            try
            {
                VersaoViewListInfo versoes;
                // Gives up when the lookup reported failure through Sucesso, or when the table has
                // no rows.
                if (!VersaoViewListInfo.TryGetUltimaVersao(out versoes).Sucesso)
                    return false;

                if (versoes.Count == 0)
                    return false;

                int versaoMaior, versaoAtual;

                // Only the part before the first dot is compared. For example, "3.2.1" gives 3,
                // and a non-numeric leading part returns false.
                if (!int.TryParse(versoes[0].VersaoAplicacao.Split('.')[0], out versaoMaior))
                    return false;

                if (!int.TryParse(versao.Split('.')[0], out versaoAtual))
                    return false;

                // The stored major version must be at least the caller's. Stored "3.2" with versao
                // "2.9" compares 3 with 2 and continues, while versao "4.0" returns false.
                if (versaoMaior < versaoAtual)
                    return false;

                // Returns the update timestamp of the latest version row.
                dataAtualizacao = versoes[0].AtualizadoDataHora;
                return true;
            }
            catch
            {
                // Any exception, including one caused by a null versao, yields false with the
                // default date.
                return false;
            }
        }

        #endregion

        #region Nested Class

        [Serializable]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart = 0;
            public int RowEnd = 0;
            /// <summary>
            /// Set to true by every Get overload; only a paged fetch reads it.
            /// </summary>
            public bool RetrieveTotalRowCount = false;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        [Serializable]
        private class GetCountCommand : CommandBase
        {
            #region Business Properties and Methods
            /// <summary>
            /// Stays 0 when ExecuteScalar returns null.
            /// </summary>
            private int _count;

            public int Count
            {
                get { return _count; }
            }
            #endregion

            #region Factory Methods

            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            #endregion

            #region Data Access Ado

            /// <summary>
            /// Runs through DataPortal.Execute with its own connection, separate from any open list
            /// fetch.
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
                        string selectCommandText = @"SELECT count(*) FROM dbo.SIVPP_Versoes_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            selectCommandText = selectCommandText + " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = selectCommandText;

                        // COUNT(*) returns an int, so the scalar result unboxes directly to int.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                            _count = (int)result;
                    }
                }
            }

            #endregion
        }

        [Serializable]
        private class GetIdCommand : CommandBase
        {
            #region Business Properties and Methods

            private int _id;
            public int Id
            {
                get { return _id; }
            }

            #endregion

            #region Factory Methods

            private string _filter;

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            #endregion

            #region Data Access Ado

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
                        // No ORDER BY is given, so when several rows match, which Id is returned
                        // depends on the server.
                        string selectCommandText = @"SELECT Id FROM dbo.SIVPP_Versoes_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            selectCommandText = selectCommandText + " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = selectCommandText;

                        // ExecuteScalar returns the first column of the first row, or null when no
                        // row matches, in which case Id stays 0.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                            _id = (int)result;
                    }
                }
            }
            #endregion
        }

        #endregion

    }
}
