/*
 * Reads product-group rows from the view dbo.SIVPP_GruposProdutosPerigosos_View into read-only
 * objects. The list factories of GrupoProdutoViewListInfo accept a search object, a filter built
 * by the helper methods, or a list of names. They reach DataPortal_Fetch through a FilterCriteria
 * holding the filter, sort and row range, and ExecuteFetch turns these into SELECT text and makes
 * one GrupoProdutoViewChildInfo from each row. Two nested commands return the row count or a
 * single Id for a filter. With a row range, TotalRowCount comes from a separate count query;
 * without one it is the number of rows loaded.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace SIVPP.Library.GrupoProduto
{
    /// <summary>
    /// One row of the view, filled only by FetchObject from the reader's current row and never
    /// changed afterwards. Ordem and the T columns are integers here, while the search object holds
    /// them as text.
    /// </summary>
    [Serializable]
    public class GrupoProdutoViewChildInfo : ReadOnlyBase<GrupoProdutoViewChildInfo>, IGrupoProduto
    {
        #region Propriedades   

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

		private Guid _sIVPP_DocumentosInspecoesId = Guid.Empty;
		public Guid SIVPP_DocumentosInspecoesId
		{
			get { return _sIVPP_DocumentosInspecoesId; }
		}

		private string _nome = string.Empty;
		public string Nome
		{
			get { return _nome; }
		}

		private int _ordem = 0;
		public int Ordem
		{
			get { return _ordem; }
		}

		private bool _situacao = false;
		public bool Situacao
		{
			get { return _situacao; }
		}
        /// <summary>
        /// Display text for the Situacao flag: true gives "Ativo", false "Inativo".
        /// </summary>
        public string SituacaoString
		{
            get { return (_situacao) ? "Ativo" : "Inativo"; }
        }
		private int _t10 = 0;
		public int T10
		{
			get { return _t10; }
		}

		private int _t10A15 = 0;
		public int T10A15
		{
			get { return _t10A15; }
		}

		private int _t15A20 = 0;
		public int T15A20
		{
			get { return _t15A20; }
		}

		private int _t20 = 0;
		public int T20
		{
			get { return _t20; }
		}

		private string _norma = string.Empty;
		public string Norma
		{
			get { return _norma; }
		}

        private bool _utilizaLacre = false;
        public bool UtilizaLacre
        {
            get { return _utilizaLacre; }
        }
        public string UtilizaLacreString
        {
            get { return (_utilizaLacre) ? "Sim" : "Não"; }
        }

        private bool _exigeDescontaminacao = false;
        public bool ExigeDescontaminacao
        {
            get { return _exigeDescontaminacao; }
        }
        public string ExigeDescontaminacaoString
        {
            get { return (_exigeDescontaminacao) ? "Sim" : "Não"; }
        }

        private string _gruposProdutosIncompativeis = string.Empty;
        public string GruposProdutosIncompativeis
        {
            get { return _gruposProdutosIncompativeis; }
        }

        #endregion

        /// <summary>
        /// Returns the same value as Nome.
        /// </summary>
        public string Grupo
        {
            get { return _nome; }
        }

        #region  Business Methods

        /// <summary>
        /// Gives CSLA the row's Id as this object's identity value.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion

        /// <summary>
        /// Reads the reader's current row, so the caller must already have called Read and gotten
        /// true.
        /// </summary>
        internal static GrupoProdutoViewChildInfo Get(SafeDataReader dr)
        {
            return new GrupoProdutoViewChildInfo(dr);
        }

        #region Construtores

        /// <summary>
        /// Constructor 
        /// </summary>
        private GrupoProdutoViewChildInfo(SafeDataReader dr)
        { Fetch(dr); }

        #endregion

        #region DataPortal partial methods

        /// <summary>
        /// Fetches object with children
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr); // Objeto
            FetchChildren(dr); // Proriedades com outros objetos da lib.            
        }

        /// <summary>
        /// Fetches child object if exists
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // SafeDataReader returns default values such as empty strings, zero and false for
            // database nulls; any other read failure, such as a missing column or a wrong type, is
            // rethrown as a DataReaderException wrapping the original.
            try
            {
                _id = dr.GetGuid("Id");
                _sIVPP_DocumentosInspecoesId = dr.GetGuid("SIVPP_DocumentosInspecoesId");
                _nome = dr.GetString("Nome");
                _ordem = dr.GetInt32("Ordem");
                _situacao = dr.GetBoolean("Situacao");
                _t10 = dr.GetInt32("T10");
                _t10A15 = dr.GetInt32("T10A15");
                _t15A20 = dr.GetInt32("T15A20");
                _t20 = dr.GetInt32("T20");
                _norma = dr.GetString("Norma");
                _utilizaLacre = dr.GetBoolean("UtilizaLacre");
                _exigeDescontaminacao = dr.GetBoolean("ExigeDescontaminacao");
                _gruposProdutosIncompativeis = dr.GetString("GruposProdutosIncompativeis");

            }
            catch (Exception ex)
            {
                throw new Csla.DataReaderException(ex);
            }
        }
        /// <summary>
        /// Fetches child object if exists
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        { }

        #endregion
    }   

    /// <summary>
    /// Read-only list of view rows. TotalRowCount, through IReportTotalRowCount, reports the size
    /// of the whole filtered result when only one page is loaded.
    /// </summary>
    [Serializable]
    public class GrupoProdutoViewListInfo : ReadOnlyListBase<GrupoProdutoViewListInfo, GrupoProdutoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Propriedades

        private int _totalRowCount = 0;

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Factory Methods

        public static GrupoProdutoViewListInfo Get(OtimizaCsla.ISearchBase searchObject)
        {
            // GetFilter rebuilds the condition from the search object's current values on each
            // call, so the list reflects the criteria at that moment.
            return Get(searchObject.GetFilter(), string.Empty);
        }

        public static GrupoProdutoViewListInfo Get(OtimizaCsla.ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// rowStart and rowEnd are 1-based and inclusive; a rowEnd of zero or less loads every
        /// matching row.
        /// </summary>
        public static GrupoProdutoViewListInfo Get(OtimizaCsla.ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Returns a CSLA sorted view that wraps this list for data binding.
        /// </summary>
        public SortedBindingList<GrupoProdutoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<GrupoProdutoViewChildInfo>(this);
        }

        public static int GetCount(OtimizaCsla.ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Returns the Id from the first row the query gives back, or Guid.Empty when no row
        /// matches; with more than one match, which row comes first is not set.
        /// </summary>
        public static Guid GetId(OtimizaCsla.ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }

        private GrupoProdutoViewListInfo() { /* require use of factory method */ }
        private static GrupoProdutoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        private static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        private static GrupoProdutoViewListInfo Get(string filter, string sortOrder)
        {            
            // A row range of 0 to 0 means no paging.
            return Get(filter, sortOrder, 0, 0);
        }

        private static GrupoProdutoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {            
            // The sort text goes through FilterParser before being stored, and a total count is
            // always requested for paged reads.
            return DataPortal.Fetch<GrupoProdutoViewListInfo>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }
        #endregion

        #region DataPortal partial methods
        /// <summary>
        /// DataPortal PArtial métodos para acessar a lista de resultados 
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are off and the list is opened for Add only during the load; both are
            // set back after the connection closes.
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
                    // A failed open is rethrown as a DatabaseConnectionException that carries the
                    // connection.
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            // The filter text is inserted as is after WHERE. The filters from
            // GetByDocumentoInspecaoId and GetByNorma end with their own ORDER BY, which stays
            // last because those calls pass no sort and no row range.
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sort = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                // A sort that fails IsSortExpression stops the query with an ArgumentException
                // before any SQL runs.
                if (!IsSortExpression(criteria.SortOrder))
                {
                    throw new ArgumentException("Ordenação inválida");
                }
                sort = " ORDER BY " + criteria.SortOrder;
            }

            string sql = string.Empty;
            if (criteria.RowEnd > 0)
            {
                // The first page needs no row numbers: rows 1 to 20 become SELECT TOP 20 with the
                // filter and sort.
                if (criteria.RowStart == 1)
                {                    
                    sql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_GruposProdutosPerigosos_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sort);
                }
                else
                {
                    // Other pages number the rows in the given order and keep Row from RowStart to
                    // RowEnd. Example: rows 11 to 20 return at most 10 rows. ROW_NUMBER requires
                    // an ORDER BY, so without a sort the rows are numbered in no set order.
                    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_GruposProdutosPerigosos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", 
                        sort != string.Empty ? sort : " ORDER BY (SELECT NULL)",
                        filter,
                        criteria.RowStart,
                        criteria.RowEnd);
                }
            }
            else
            {
                // Without a row range every matching row is read, in the given sort if any.
                sql = string.Format("SELECT * FROM dbo.SIVPP_GruposProdutosPerigosos_View WITH (NOLOCK) {0}{1}", filter, sort);         
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = sql;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(GrupoProdutoViewChildInfo.Get(dr));
                    }
                }
            }

            // Example: rows 11 to 20 of 57 matches load 10 rows, and a separate count query with
            // the same filter sets TotalRowCount to 57. Without paging the count is just the
            // number of rows loaded.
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

        /// <summary>
        /// Accepts a comma list in which each part is a single column name, plain or in brackets,
        /// with an optional ASC or DESC in any case. "Nome, [Ordem] desc" passes; "Nome," fails on
        /// its empty part, and anything with other words, quotes or parentheses fails too.
        /// </summary>
        private static bool IsSortExpression(string sortOrder)
        {
            foreach (string part in sortOrder.Split(','))
            {
                if (!Regex.IsMatch(part, @"^\s*(\[[A-Za-z_][A-Za-z0-9_]*\]|[A-Za-z_][A-Za-z0-9_]*)(\s+(ASC|DESC))?\s*$", RegexOptions.IgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Find
        /// </summary>
        /// <param name="id">row id</param>
        public GrupoProdutoViewChildInfo FindBy(Guid id)
        {
            // Scans the loaded rows in order and returns the first with a matching Id; no match
            // throws an ArgumentException rather than returning null.
            foreach (GrupoProdutoViewChildInfo data in this)
            {
                if (data.Id.Equals(id))
                {
                    return data;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        [Serializable]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            /// <summary>
            /// Row bounds as given to the factory; a RowEnd of zero or less turns paging off.
            /// </summary>
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public FilterCriteria(string filter,
                string sortOrder,
                int rowStart,
                int rowEnd,
                bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        /// <summary>
        /// Runs SELECT count(*) over the view with the given filter through the DataPortal and
        /// exposes the number as Count.
        /// </summary>
        [Serializable]
        private class GetCountCommand : CommandBase
        {
            private string _filter = string.Empty;
            private int _count;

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
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sql = "SELECT count(*) FROM dbo.SIVPP_GruposProdutosPerigosos_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            // count(*) yields one int row even with no matches, so Count is zero
                            // then; it also stays zero if the scalar is null.
                            _count = (int)result;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs SELECT Id over the view with the given filter and keeps only the first column of
        /// the first row that ExecuteScalar returns.
        /// </summary>
        [Serializable]
        private class GetIdCommand : CommandBase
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
                using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sql = "SELECT Id FROM dbo.SIVPP_GruposProdutosPerigosos_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            // No matching row gives a null scalar, so Id stays Guid.Empty.
                            _id = (Guid)result;
                        }
                    }
                }
            }
        }
        #endregion

        #region helpping methods
        public static GrupoProdutoViewListInfo GetById(Guid id)
        {
            return Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
        }
        public static GrupoProdutoViewListInfo GetByNome(string nome)
        {
            // Single quotes in the name are doubled so it stays inside the literal, e.g. d'agua
            // becomes 'd''agua'. No wildcards are added, so the name matches as a whole unless it
            // carries its own LIKE wildcards; null becomes an empty string.
            return Get(string.Format("Nome like '{0}'", (nome ?? string.Empty).Replace("'", "''")));
        }

        public static GrupoProdutoViewListInfo GetByDocumentoInspecaoId(Guid documentoId)
        {
            // The ORDER BY is part of the filter text and ends up after the WHERE clause, since
            // this path passes no sort.
            return Get(string.Format("SIVPP_DocumentosInspecoesId = '{0}' order by Ordem", documentoId));
        }

        public static GrupoProdutoViewListInfo GetByNorma(string norma)
        {
            return Get(string.Format("Norma like '%{0}%' order by Ordem", (norma ?? string.Empty).Replace("'", "''")));
        }

        public static GrupoProdutoViewListInfo GetByListaNomes(string[] nomes)
        {
            string filter, orderBy;
            // Each name has its quotes doubled and the names are joined into an IN list: {"A","B"}
            // gives Nome in ('A','B'). An empty array makes Aggregate throw
            // InvalidOperationException, and a null array throws before any query.
            filter = "Nome in ('" + nomes.Select(n => (n ?? string.Empty).Replace("'", "''")).Aggregate((s1, s2) => s1 + "','" + s2) + "')";
            orderBy = "Ordem";

            // Ordem goes through FilterParser and IsSortExpression like any other sort.
            return Get(filter, orderBy);
        }

        /// <summary>
        /// Any exception from the lookup is caught and passed, with the returned message, to
        /// CatchGetBlock; on failure the out value stays null.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetByListaNomes(string[] nomes, out GrupoProdutoViewListInfo businessObject)
        {
            businessObject = null;
            OtimizaCoreSF.Mensagem resultado = new OtimizaCoreSF.Mensagem();
            try
            {
                businessObject = GetByListaNomes(nomes);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
            }
            return resultado;
        }
        #endregion
    }
}
