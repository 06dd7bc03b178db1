/*
 * Fetches either pages or whole sets of rows from the inspection document view as a read-only list
 * of DocumentoInspecaoViewChildInfo items. The public Get, GetCount and GetId take an ISearchBase,
 * call its GetFilter to get a WHERE condition, and pass that text on to private overloads. Every
 * list Get ends in one DataPortal.Fetch with a FilterCriteria. DataPortal_Fetch opens a connection
 * and lets ExecuteFetch build the SQL, add one child per row and set TotalRowCount.
 * GetCountCommand and GetIdCommand run single-value queries over the same view with the same
 * filter text, and the partial sections add fixed filters for common lookups.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.DocumentoInspecao
{
    /// <summary>
    /// ReadOnly list
    /// </summary>
    [Serializable()]
    public partial class DocumentoInspecaoViewListInfo : ReadOnlyListBase<DocumentoInspecaoViewListInfo, DocumentoInspecaoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
		#region [ Atributos ]

        /// <summary>
        /// Paged fetches store the count of all matching rows here; unpaged fetches store the
        /// number of rows loaded.
        /// </summary>
        private int _totalRowCount;
		#endregion


        #region [ Chamadas Principais ]
        /// <summary>
        /// Obtém uma instância do objeto através de uma instância pré-preenchida de um objeto ISearchBase
        /// </summary>
        public static DocumentoInspecaoViewListInfo Get(ISearchBase searchObject)
        {
            return Get(searchObject.GetFilter(), string.Empty);
        }

        /// <summary>
        /// Obtém uma instância do objeto através de uma nova instância pré-preenchida de um objeto ISearchBase
        /// </summary>
        public static DocumentoInspecaoViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// Obtém uma instância do objeto com controle de paginação através de uma nova instância pré-preenchida de um objeto ISearchBase
        /// </summary>
        public static DocumentoInspecaoViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Obtém uma encadeamento do objeto que permite ordenação
        /// </summary>
        public SortedBindingList<DocumentoInspecaoViewChildInfo> GetSortedList()
        {
            // Returns a sortable view over this list; the list itself is not reordered.
            return new SortedBindingList<DocumentoInspecaoViewChildInfo>(this);
        }

        /// <summary>
        /// Obtém quantidade de registros de acordo com critério de pesquisa
        /// </summary>
        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Obtém identificador do primeiro registro que atende ao critério de pesquisa
        /// </summary>
        public static Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }

        #endregion

        #region [ Criteria ]

        /// <summary>
        /// RowEnd of zero means no paging; otherwise RowStart and RowEnd are 1-based row numbers in
        /// the sorted result.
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
		
        /// <summary>
        /// Counts rows of the view that match the caller's filter; an empty filter counts every
        /// row.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : Csla.CommandBase
        {
            private int _count = 0;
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
                using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (System.Exception ex)
                    {
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm  = cn.CreateCommand())
                    {
                        string sql =  "SELECT count(*) FROM dbo.SIVPP_DocumentosInspecoes_View WITH (NOLOCK)";
                        if (_filter != string.Empty) sql += " WHERE " + _filter;
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;
                        object valor = cm.ExecuteScalar();
                        // count(*) comes back as an int, and Count stays 0 if no value is
                        // returned.
                        if (valor != null) _count = (int)valor;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the Id of the first row the server yields for the filter; with no ORDER BY,
        /// which of several matching rows that is, is not fixed.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : Csla.CommandBase
        {
            private string _filter;

            public Guid Id
            {
                get { return _id; }
            }
            private Guid _id = Guid.Empty;

            public GetIdCommand(string filter)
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
                    catch (System.Exception ex)
                    {
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sql = "SELECT Id FROM dbo.SIVPP_DocumentosInspecoes_View WITH (NOLOCK)";
                        if (_filter != string.Empty) sql += " WHERE " + _filter;
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;
                        object valor = cm.ExecuteScalar();
                        // ExecuteScalar gives null when no row matches, leaving Id as Guid.Empty.
                        if (valor != null) _id = (Guid)valor;
                    }
                }
            }
        }

        #endregion

		#region [ Factory Methods ]
        
        private DocumentoInspecaoViewListInfo()
        {}

        private static DocumentoInspecaoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static int GetCount(string filter)
        {
            // DataPortal.Execute returns the executed command, whose Count holds the result.
            GetCountCommand result = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return result.Count;
        }

        private static Guid GetId(string filter)
        {
            GetIdCommand result = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
            return result.Id;
        }

        private static DocumentoInspecaoViewListInfo Get(string filter, string sortOrder)
        {
            // Zero row bounds select the unpaged branch in ExecuteFetch.
            return Get(filter, sortOrder, 0, 0);
        }

        private static DocumentoInspecaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort text passes through FilterParser.Parse before it reaches ORDER BY, and the
            // total row count is always requested.
            return DataPortal.Fetch<DocumentoInspecaoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        // Método de Fetch.
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Notifications are suppressed and the read-only flag is lifted only for the load,
            // then both are restored.
            this.RaiseListChangedEvents = false;

            this.IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (System.Exception ex)
                {
                    // Open failures are wrapped in a DatabaseConnectionException together with the
                    // connection.
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                this.ExecuteFetch(cn, criteria);
            }

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        // Execute the fetch operation
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
			string where = string.Empty;
			if (criteria.Filter != string.Empty) where = " WHERE " + criteria.Filter;
			
			string orderBy =string.Empty;
			if(criteria.SortOrder != string.Empty)orderBy = " ORDER BY " + criteria.SortOrder; 
			
			string sql = string.Empty;
			
			// Paging: a RowStart of 1 simply takes the first RowEnd rows with TOP. Any other start
			// numbers the rows with ROW_NUMBER and keeps RowStart through RowEnd, e.g. RowStart 21
			// and RowEnd 40 return rows 21 to 40.
			if (criteria.RowEnd > 0)
			{
				// ROW_NUMBER needs an ORDER BY in its OVER clause, so ORDER BY (SELECT NULL) fills
				// in when no sort is given, leaving the numbering order to the server. A RowStart
				// of 0 also takes that branch and returns the same rows as a first page.
				if (criteria.RowStart == 1)
				    sql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_DocumentosInspecoes_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, where, orderBy);
                else
				    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_DocumentosInspecoes_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", orderBy != string.Empty ? orderBy : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
			}
			else
			{
				// Without paging, every matching row is loaded.
				sql = string.Format("SELECT * FROM dbo.SIVPP_DocumentosInspecoes_View WITH (NOLOCK) {0}{1}", where, orderBy);
			}
            
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = sql;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each child reads the reader's current row.
                        this.Add(DocumentoInspecaoViewChildInfo.Get(dr));
                    }
                }
            }
            // When paging, the list holds only one page, so the total comes from a separate count
            // query with the same filter; otherwise the loaded count is the total.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    this._totalRowCount = GetCount(criteria.Filter);
            }
            else
                this._totalRowCount = this.Count;
        }	
	
        /// <summary>
        /// Scans the loaded items by Id and throws ArgumentException when none matches, so the item
        /// must be in the current page.
        /// </summary>
        public DocumentoInspecaoViewChildInfo FindBy(Guid id)
        {
            foreach (DocumentoInspecaoViewChildInfo child in this)
            {
                if (child.Id.Equals(id))
                    return child;
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }
		
        /// <summary>
        /// Exposed through IReportTotalRowCount so binding code can read the full match count, not
        /// only the page size.
        /// </summary>
        public int TotalRowCount
        {
            get
            {
                return this._totalRowCount;
            }
        }
		
		#endregion

    }

	#region Get By

	public partial class DocumentoInspecaoViewListInfo
	{
        public static DocumentoInspecaoViewListInfo GetById(Guid id)
        {
            // Exact match on Id, with no sort order.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }
	}
	
	#endregion
	
	#region Get By Custom
	
	public partial class DocumentoInspecaoViewListInfo
	{
        public static DocumentoInspecaoViewListInfo GetDocumentoInspecao()
        {
            // Excludes rows whose Nome equals the literal 'RTQ 5' and sorts by Ordenacao.
            return Get("Nome <> 'RTQ 5'", "Ordenacao");
        }

        public static DocumentoInspecaoViewListInfo GetDocumentoInspecaoByNome(string nome)
        {
            // Prefix match on Nome. Doubling single quotes keeps a value such as d'agua inside the
            // string literal, and a null name gives LIKE '%', which matches every non-null Nome.
            return Get(string.Format("Nome like '{0}%'", (nome ?? string.Empty).Replace("'", "''")));
        }

        public static DocumentoInspecaoViewListInfo GetDocumentoInspecaoByTipoServico(string tipoServico)
        {
            // Exact TipoServico match with the same quote doubling, sorted by Ordenacao.
            return Get(string.Format("TipoServico = '{0}'", (tipoServico ?? string.Empty).Replace("'", "''")), "Ordenacao");
        }
        
        public static DocumentoInspecaoViewListInfo GetOrdemServicoItemId(Guid Id)
        {
            // Filters on the view's SIVPP_OrdemServicoItemId column, using the Guid's default text
            // form.
            return Get(string.Format("SIVPP_OrdemServicoItemId = '{0}'", Id));
        }

	}
	#endregion
}
