/*
 * Loads a read-only list of rows from the view dbo.Principal_DocumentosPadroes_View through the
 * CSLA data portal, optionally filtered, sorted and paged, and reports how many rows match. Every
 * static Get overload ends in a single FilterCriteria fetch. DataPortal_Fetch opens the connection
 * and unlocks the list, then ExecuteFetch builds a SELECT text, wraps each reader row in a
 * DocumentoPadraoViewChildInfo and sets the total. GetCount and GetId run their own count and Id
 * queries through command objects using the same filter text, and the partial part of the class
 * wraps these calls in TryGet methods that turn exceptions into a Mensagem.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using System.ComponentModel;
using OtimizaCoreSF;

namespace SIVPP.Library.DocumentosPadroes
{
    [Serializable()]
    public partial class DocumentoPadraoViewListInfo : ReadOnlyListBase<DocumentoPadraoViewListInfo, DocumentoPadraoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region INSTÂNCIAS
        /// <summary>
        /// Backs TotalRowCount. After a paged fetch it holds the count of all rows matching the
        /// filter; otherwise it holds the number of rows loaded.
        /// </summary>
        int _totalRowCount;
        #endregion // INSTÂNCIAS
        
        #region MÉTODOS
        
        #region CONSTRUTORES
        /// <summary>
        /// Private, so lists are built only by the data portal through the static Get methods.
        /// </summary>
        private DocumentoPadraoViewListInfo() { }
        public static DocumentoPadraoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }
        public static DocumentoPadraoViewListInfo Get(string filter, string sortOrder)
        {
            // A rowStart and rowEnd of zero make ExecuteFetch load every matching row without
            // paging.
            return Get(filter, sortOrder, 0, 0);
        }
        public static DocumentoPadraoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Only the sort text goes through FilterParser.Parse here; the filter is passed on as
            // given. Retrieving the total row count is always requested.
            return Csla.DataPortal.Fetch<DocumentoPadraoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }
        public static DocumentoPadraoViewListInfo GetById(Guid id)
        {
            // Builds an equality condition on Id, so the list holds either the matching row or
            // nothing.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }
        public static System.Guid GetId(string filter)
        {
            // Returns the Id from the first row the view yields for the filter, or Guid.Empty when
            // no row matches.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }
        #endregion // CONSTRUTORES

        /// <summary>
        /// Retorna um tipo de lista de gerenciamento de dados que implementa IBindingList, ISortable e IEnumerable.
        /// </summary>
        public SortedBindingList<DocumentoPadraoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<DocumentoPadraoViewChildInfo>(this);
        }
        /// <summary>
        /// Preenche o objeto com os dados no banco de dados.
        /// Este método recebe como paramentro um critério para filtragem no select.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are silenced and the read-only flag is lifted so that Add can fill the
            // list during the fetch. Both are restored after the connection closes.
            RaiseListChangedEvents = false;

            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new Csla.DatabaseConnectionException(cn, ex); }

                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;

            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            // The filter and sort texts are inserted verbatim after WHERE and ORDER BY, so they
            // must be valid SQL over the view's columns. An empty text adds no clause.
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string fetchString = string.Empty;
            // A RowEnd of zero or below loads every row. A RowStart of 1 takes the first RowEnd
            // rows with TOP. Any other RowStart, including 0, numbers the rows and keeps those
            // from RowStart to RowEnd inclusive; for example, RowStart 11 and RowEnd 20 return
            // rows 11 to 20.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    fetchString = string.Format("SELECT TOP {0} * FROM dbo.Principal_DocumentosPadroes_View WITH (NOLOCK) {1}{2}",
                                                    criteria.RowEnd, 
                                                    filter, 
                                                    sortOrder);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY inside OVER. When no sort is given, ORDER BY
                    // (SELECT NULL) fills that slot and leaves the numbering order to the server.
                    fetchString = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.Principal_DocumentosPadroes_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                                                    sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", 
                                                    filter, 
                                                    criteria.RowStart, 
                                                    criteria.RowEnd);
                }
            }
            else
            {
                fetchString = string.Format("SELECT * FROM dbo.Principal_DocumentosPadroes_View WITH (NOLOCK) {0}{1}",
                                                filter, 
                                                sortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = fetchString;

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each reader row becomes one child object, read from the reader's current
                        // position.
                        Add(DocumentoPadraoViewChildInfo.Get(dr));
                    }
                }
            }

            // A paged fetch holds only one page, so the total comes from a separate count query
            // with the same filter. An unpaged fetch already holds every matching row, so its own
            // Count is the total.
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

        /// <summary>
        /// Implements Csla.Core.IReportTotalRowCount with the value set by ExecuteFetch.
        /// </summary>
        public int TotalRowCount { get { return this._totalRowCount; } }

        #region Critérios

        /// <summary>
        /// Serializable because the data portal carries this criteria object to DataPortal_Fetch.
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

        #endregion // Critérios

        #region Comandos

        /// <summary>
        /// Comando que obtém a quantidade de registros com o filtro informado.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            private string _filter = string.Empty;

            public int Count { get { return _count; } }

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
                {
                    try { cn.Open(); }
                    catch (Exception ex) { throw new Csla.DatabaseConnectionException(cn, ex); }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string commandText = "SELECT count(*) FROM dbo.Principal_DocumentosPadroes_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;

                        // count(*) always returns one row, typed int by SQL Server, so the cast
                        // holds; _count stays 0 only if no value comes back.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            _count = (int)result;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Comando que obtém o Id do registro com o filtro informado.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private string _filter;
            private Guid _id = Guid.Empty;

            public Guid Id { get { return _id; } }

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
                {
                    try { cn.Open(); }
                    catch (Exception ex) { throw new Csla.DatabaseConnectionException(cn, ex); }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string commandText = "SELECT Id FROM dbo.Principal_DocumentosPadroes_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;

                        // ExecuteScalar reads only the first column of the first row. With several
                        // matches and no ORDER BY, any one of their Ids may come back; with no
                        // match it returns null and Id stays Guid.Empty.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            _id = (Guid)result;
                        }
                    }
                }
            }
        }

        #endregion // Comandos

        /// <summary>
        /// Este método filtrado o item da lista pelo id e caso não encontre envia uma mensagem de erro (exception).
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DocumentoPadraoViewChildInfo FindBy(System.Guid id)
        {
            // A linear scan returning the first item with that Id. A missing Id throws
            // ArgumentException rather than returning null.
            foreach (DocumentoPadraoViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion // MÉTODOS
    }
}
