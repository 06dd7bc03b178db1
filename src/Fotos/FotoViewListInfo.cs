/*
 * Loads read-only lists of photo rows from dbo.SIVPP_Fotos_View, optionally filtered, sorted and
 * paged, and also returns row counts and single-id lookups against the same view. Every public
 * list factory ends in the four-argument Get, which sends a FilterCriteria through the CSLA
 * DataPortal to DataPortal_Fetch. DataPortal_Fetch opens the connection, and ExecuteFetch builds
 * the SQL text, adds one FotoViewChildInfo per row and sets the total row count. The Try* wrappers
 * call these factories, hand any exception to ExceptionHandlerBlock together with a Mensagem, and
 * leave the out value null on failure. Filters are SQL WHERE fragments joined in as plain text, so
 * values inside them must already be quoted, as the Hash and NomeArquivo helpers do by doubling
 * single quotes.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using PrincipalLibrary;
using CoreLibrary;
using System.Data;
using OtimizaCoreSF;

namespace SIVPP.Library.Fotos
{
	/// <summary>
	/// Implements IReportTotalRowCount so that paged data binding can read the total from before
	/// paging through TotalRowCount.
	/// </summary>
	[Serializable()]
	public class FotoViewListInfo : ReadOnlyListBase<FotoViewListInfo, FotoViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
	
		#region Dados de Pesquisa - Filter
	
        /// <summary>
        /// Criteria object carried by the DataPortal to DataPortal_Fetch, so it is marked
        /// serializable. A RowEnd of 0 means no paging, and the only place that builds it passes
        /// RetrieveTotalRowCount as true.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart = 0;
            public int RowEnd = 0;
            public bool RetrieveTotalRowCount = false;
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
        
		#region Contador  - Count

        /// <summary>
        /// Total from before paging, written by ExecuteFetch and read by TotalRowCount; it stays 0
        /// when a paged fetch skips the count query.
        /// </summary>
        private int _totalRowCount = 0;
        /// <summary>
        /// Counts the view's rows with the same WHERE fragment the list uses, so a paged fetch can
        /// report how many rows exist across all pages. DataPortal.Execute runs DataPortal_Execute,
        /// and callers read Count from the command it returns.
        /// </summary>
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
                        // Connection failures are rethrown as DatabaseConnectionException,
                        // carrying the connection and the underlying exception; the other two Open
                        // calls in this class do the same.
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        // NOLOCK reads the view without taking shared locks, the same way the list
                        // query does.
                        string cmdText = "SELECT count(*) FROM dbo.SIVPP_Fotos_View WITH (NOLOCK)";
                        // An empty filter adds no WHERE clause, so every row of the view is
                        // counted.
                        if (_filter != string.Empty)
                        {
                            cmdText += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = cmdText;

                        object value = cm.ExecuteScalar();
                        // count(*) always yields one row, so value is normally set; if it is null,
                        // _count keeps its default of 0.
                        if (value != null)
                        {
                            _count = (int)value;
                        }
                    }
                }
            }
        }

		#endregion
		
		#region Busca do Id - GetId
		/// <summary>
		/// Returns the Id of the first row matching the filter by using ExecuteScalar. If no row
		/// matches, Id stays Guid.Empty. If several rows match, no ORDER BY is sent, so the server
		/// decides which one comes first.
		/// </summary>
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
                        string cmdText = "SELECT Id FROM dbo.SIVPP_Fotos_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            cmdText += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = cmdText;

                        object value = cm.ExecuteScalar();
                        if (value != null)
                        {
                            _id = (Guid)value;
                        }
                    }
                }
            }
        }

	    #endregion
	
		#region Constructors
		
         private FotoViewListInfo() { /* require use of factory method */ }

        /// <summary>
        /// Cria uma nova lista de FotoViewListInfo
        /// </summary>
        /// <param name="filter">Parâmetros do filtro</param>
        /// <returns></returns>
        public static FotoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }
        
        /// <summary>
        /// Cria uma nova lista de FotoViewListInfo
        /// </summary>
        /// <param name="filter">Parâmetros do filtro</param>
        /// <param name="sortOrder">Ordem desejada dos itens da lista</param>
        /// <returns></returns>
        public static FotoViewListInfo Get(string filter, string sortOrder)
        {
            // Row bounds of 0 and 0 select the unpaged branch in ExecuteFetch.
            return Get(filter, sortOrder, 0, 0);
        }
        
         /// <summary>
         ///  Cria uma nova lista de FotoViewListInfo
         /// </summary>
         /// <param name="filter">Parâmetros do filtro</param>
         /// <param name="sortOrder">Ordem desejada dos itens da lista</param>
         /// <param name="rowStart">Retorna apenas itens a partir da linha especificada (SQL SERVER 2005)</param>
         /// <param name="rowEnd">Retorna apenas itens até a linha especificada (SQL SERVER 2005)</param>
         /// <returns></returns>
        public static FotoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort text passes through FilterParser.Parse before it is stored. A total row
            // count is always requested here, but it only takes effect when rowEnd is above 0.
            return DataPortal.Fetch<FotoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }
        
         /// <summary>
        ///  Busca um objeto de FotoViewListInfo pelo Id
        /// </summary>
        /// <param name="id">Id do objeto</param> 
		public static FotoViewListInfo GetById(Guid id)
		{
			// Builds an Id equality filter. The result is a list that holds the matching row or is
			// empty, not a single item.
			return FotoViewListInfo.Get(FilterParser.Format("Id = '{0}'",  id.ToString()));
		}
		
		/// <summary>
        /// Busca Id de FotoViewChildInfo
        /// </summary>
        /// <param name="filter">Parâmetros do filtro</param>
        /// <returns>Id do objeto FotoViewChildInfo</returns>
        public static Guid GetId(string filter)
        {
            // The Id is read from the command that DataPortal.Execute returns, not from the
            // instance passed in.
            GetIdCommand id = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
            return id.Id;
        }
         
            /// <summary>
        /// Retorna a quantidade de entradas em uma determinada pesquisa
        /// </summary>       
        public static int GetCount(string filter)
        {
             GetCountCommand count = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return count.Count;
        }
         /// <summary>
        /// Retorna uma lista ordenável de Fotos
        /// </summary>
        public SortedBindingList<FotoViewChildInfo> GetSortedList()
        {
            // Wraps this list in a SortedBindingList so a UI can sort the view without reordering
            // the read-only list itself.
            return new SortedBindingList<FotoViewChildInfo>(this);
        }
       /// <summary>
        /// Busca itens da caixa de pesquisa baseado no filtro informado
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change notifications are switched off and the list is made writable so that Add
            // works while rows load; both settings are restored after the connection closes.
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
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Picks one of three SELECT forms from the criteria, reads each row into a
        /// FotoViewChildInfo, and then sets _totalRowCount. The filter and sort order are joined
        /// into the SQL as plain text.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string strFilter = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                strFilter = " WHERE " + criteria.Filter;
            }

            string strSortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                strSortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string cmdText = string.Empty;

            // A RowEnd above 0 turns on paging; a RowEnd of 0 or less returns the whole filtered
            // set.
            if (criteria.RowEnd > 0)
            {
                // A page that starts at row 1 needs no numbering: TOP RowEnd with the normal ORDER
                // BY gives it. For example, rowStart 1 and rowEnd 20 return at most 20 rows.
                if (criteria.RowStart == 1)
                {
                    cmdText =
String.Format(
@"SELECT TOP {0} * FROM dbo.SIVPP_Fotos_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, strFilter, strSortOrder);
                }
                else
                {
                    // Later pages number the filtered rows with ROW_NUMBER over the sort order and
                    // keep those with Row from RowStart to RowEnd inclusive; rowStart 21 and
                    // rowEnd 40 keep rows 21 to 40, which is 20 rows. ROW_NUMBER needs an ORDER
                    // BY, so without a sort ORDER BY (SELECT NULL) is used and the numbering
                    // follows no set order. A rowStart of 0 also takes this branch and keeps rows
                    // 1 to rowEnd.
                    cmdText =
String.Format(
@"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Fotos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", strSortOrder != string.Empty ? strSortOrder : " ORDER BY (SELECT NULL)", strFilter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                cmdText =
String.Format(
@"SELECT * FROM dbo.SIVPP_Fotos_View WITH (NOLOCK) {0}{1}", strFilter, strSortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = cmdText;

                // SafeDataReader's typed getters return default values instead of failing on
                // database nulls.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(FotoViewChildInfo.Get(dr));
                    }
                }
            }

            // For a page, the real total needs a separate count query with the same filter.
            // Without paging, every matching row was loaded, so the list's own Count is the total.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    // GetCount opens a second connection through the DataPortal while this
                    // connection is still open.
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                _totalRowCount = this.Count;
            }
        }
        
		/// <summary>
		/// Searches the loaded items one by one and throws ArgumentException, rather than returning
		/// null, when no item has the Id.
		/// </summary>
		public FotoViewChildInfo FindBy(Guid id)
        {
            foreach (FotoViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Reports whether any loaded item has this location code; string Equals compares ordinally
        /// and is case-sensitive.
        /// </summary>
        public bool FindByLocalizacaoCodigo(string codigoLocalizacao)
        {
            foreach (FotoViewChildInfo item in this)
            {
                if (item.LocalizacaoCodigo.Equals(codigoLocalizacao))
                {
                    return true;
                }
            }

            return false;
        }

		/// <summary>
		/// True only when a single item matches both the location code and the photo number; two
		/// items that each match one of them do not count.
		/// </summary>
		public bool FindByLocalizacaoCodigoENumeroFoto(string codigoLocalizacao, int numeroFoto)
		{
		    foreach (FotoViewChildInfo item in this)
		    {
		        if (item.LocalizacaoCodigo.Equals(codigoLocalizacao))
		        {
		            if (item.NumeroFoto.Equals(numeroFoto))
		            {
            			return true;
		            }
		        }
		    }

		    return false;
		}
		
		#endregion
		
		#region Contadores de Registros - Count

        /// <summary>
        /// Total de entradas que existe antes de paginar os dados
        /// </summary>
        public int TotalRowCount
        {
            // After a paged fetch this value comes from the count query; otherwise it equals
            // Count.
            get
            { 
                return _totalRowCount; 
            }
        }		
		#endregion
		
		#region TryMetodos
		
		/// <summary>
        /// Busca itens da caixa de pesquisa baseado no filtro informado
        /// </summary>
        /// <param name="filter">Parâmetros do filtro</param>
        /// <param name="businessObject">Objeto alvo onde está o resultado da consulta</param>
        /// <returns>Retorna uma mensagem caso a busca esteja errada.</returns>
		public static Mensagem TryGet(string filter, out FotoViewListInfo businessObject)
        {
            // businessObject is set to null first, so it is still null if Get throws. The
            // exception goes to CatchGetBlock, which receives msg by reference, and msg is
            // returned either way. The overloads below follow the same pattern.
            Mensagem msg = new Mensagem { };
            businessObject = null;

            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }
        
         /// <summary>
        /// Busca itens da caixa de pesquisa baseado no filtro informado
        /// </summary>
        /// <param name="filter">Parâmetros do filtro</param>
        /// <param name="sortOrder">Ordem desejada dos itens da lista</param>
        /// <param name="businessObject">Objeto alvo onde está o resultado da consulta</param>
        /// <returns>Retorna uma mensagem caso a busca esteja errada.</returns>
        public static Mensagem TryGet(string filter, string sortOrder, out FotoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem { };
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }
        
         /// <summary>
        /// Busca itens da caixa de pesquisa baseado no filtro informado
        /// </summary>
        /// <param name="filter">Parâmetros do filtro</param>
        /// <param name="sortOrder">Ordem desejada dos itens da lista</param>
        /// <param name="rowStart">Retorna apenas itens a partir da linha especificada (SQL SERVER 2005)</param>
        /// <param name="rowEnd">Retorna apenas itens até a linha especificada (SQL SERVER 2005)</param>
        /// <param name="businessObject">Objeto alvo onde está o resultado da consulta</param>
        /// <returns>Retorna uma mensagem caso a busca esteja errada.</returns>
        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out FotoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem { };
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }
        
         /// <summary>
        /// Busca um objeto de FotoViewListInfo pelo Id
        /// </summary>
        /// <param name="id">Id do objeto</param> 
        /// <param name="businessObject">Objeto alvo onde está o resultado da consulta</param>
        /// <returns>Retorna uma mensagem caso a busca esteja errada.</returns>
		public static Mensagem TryGetById(Guid id, out FotoViewListInfo businessObject)
		{
			Mensagem msg = new Mensagem { };
            businessObject = null;
			
			try
			{
			    // Uses the same Id filter as GetById, built here so that failures end up in msg.
			    businessObject = Get(FilterParser.Format("Id = '{0}'",  id.ToString()));
			}
			catch (Exception ex)
			{
			    ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
			}
			
			return msg;
		}
         /// <summary>
        /// Retorna a quantidade de entradas em uma determinada pesquisa
        /// </summary>
        /// <param name="filter">Parâmetros do filtro</param>
        /// <param name="count">Quantidade de entradas em uma determinada pesquisa</param>
        /// <returns>Retorna uma mensagem caso a busca esteja errada.</returns>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem msg = new Mensagem { };
            // count stays 0 when GetCount throws.
            count = 0;

            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }
        #endregion
        
        #region Gets Customizados
        
        /// <summary>
        /// Loads the uncorrected photos of one inspection at one location code; FotoPesquisa builds
        /// the filter text. FotoPesquisa.New and the property assignments run before the try block,
        /// so exceptions from them reach the caller instead of msg.
        /// </summary>
        public static Mensagem TryGetByLocalizacaoId(Guid inspecaoId, string localizacaoCodigo, out FotoViewListInfo fotoList)
        {
            Mensagem msg = new Mensagem ();
            fotoList = null;

            FotoPesquisa pesquisa = FotoPesquisa.New();

            pesquisa.SIVPP_InspecaoId = inspecaoId;
            pesquisa.LocalizacaoCodigo = localizacaoCodigo;            
			pesquisa.Corrigida = "0";
			            
            // Carrega foto        
            try
            {
                // Sorts by photo number and, within one number, newest first; for two shots
                // numbered 3, the later IncluidoDataHora comes first.
                fotoList =
                Get(
                    pesquisa.GetFilter(),
                    "NumeroFoto ASC, IncluidoDataHora DESC"
                    );
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// Same search as TryGetByLocalizacaoId, with the location code fixed to FEX and no sort
        /// order.
        /// </summary>
        public static Mensagem TryGetFotosExtra(Guid inspecaoId, out FotoViewListInfo fotoList)
        {
            Mensagem msg = new Mensagem ();
            fotoList = null;

            FotoPesquisa pesquisa = FotoPesquisa.New();

            pesquisa.SIVPP_InspecaoId = inspecaoId;
            pesquisa.LocalizacaoCodigo = "FEX";
            pesquisa.Corrigida = "0";

            // Carrega foto        
            try
            {
                fotoList = Get(pesquisa.GetFilter());
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }

		

        /// <summary>
        /// Returns all uncorrected photos of one inspection, with no location restriction and no
        /// sort order.
        /// </summary>
        public static Mensagem TryGetByInspecaoId(Guid inspecaoId, out FotoViewListInfo fotoList)
        {
            Mensagem msg = new Mensagem ();
            fotoList = null;

            FotoPesquisa pesquisa = FotoPesquisa.New();

            pesquisa.SIVPP_InspecaoId = inspecaoId;
            pesquisa.Corrigida = "0";

            // Carrega foto        
            try
            {
                fotoList =
                Get
                (
                pesquisa.GetFilter()
                );
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }
        
        /// <summary>
        /// Returns photos of one inspection that have not been sent, whether corrected or not. The
        /// Guid's text form holds only hex digits and hyphens, so it needs no quote escaping.
        /// </summary>
        public static Mensagem TryGetFotosParaEnvio(Guid inspecaoId, out FotoViewListInfo businessObject)
        {
        	Mensagem msg = new Mensagem ();
			businessObject = null;
			
			string filter = 
				string.Format
				(
					"SIVPP_InspecaoId = '{0}' AND Enviada = 0", 
				    inspecaoId
				);
			            
			try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
			
			return msg;
        }
        
        public static Mensagem TryGetByHash(string hash, out FotoViewListInfo businessObject)
        {
        	Mensagem msg = new Mensagem ();
			businessObject = null;
			            
			try
            {
                // Delegates to GetByHash, which escapes the hash.
                businessObject = GetByHash(hash);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
			
			return msg;
        }
        
        /// <summary>
        /// Returns the unsent, uncorrected photos of one inspection, oldest IncluidoDataHora first.
        /// </summary>
        public static Mensagem TryGetFotosNaoEnviadasDaInspecao(Guid inspecaoId, out FotoViewListInfo businessObject)
        {
        	Mensagem msg = new Mensagem ();
			businessObject = null;
			
			string filter = 
				string.Format
				(
					"SIVPP_InspecaoId = '{0}' AND Enviada = 0 AND Corrigida = 0", 
				    inspecaoId
				);
			            
			try
            {
                businessObject = Get(filter, "IncluidoDataHora ASC");
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
			
			return msg;
        }
        
        public static Mensagem TryGetByNomeArquivo(string nomeArquivo, out FotoViewListInfo businessObject)
        {
        	Mensagem msg = new Mensagem ();
			businessObject = null;
			
			// Single quotes are doubled so the name stays one SQL string literal; for example,
			// ab'c becomes 'ab''c'. A null name is treated as empty.
			string filter = 
				string.Format
				(
					"NomeArquivo = '{0}'",
					(nomeArquivo ?? string.Empty).Replace("'", "''")
				);
			            
			try
            {
                // Newest first, so the first item is the most recent photo with this file name.
                businessObject = Get
                                (filter, 
                                 "IncluidoDataHora DESC"
                                 );
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
			
			return msg;
        }
        
         /// <summary>
         /// Uses the same quoting rule as TryGetByNomeArquivo and returns a list that may be empty;
         /// exceptions pass to the caller.
         /// </summary>
         public static FotoViewListInfo GetByHash(string hash)
        {
        	string filter = 
				string.Format
				(
					"Hash = '{0}'",
					(hash ?? string.Empty).Replace("'", "''")
				);            
            
            return Get(filter);
        }
        #endregion
        
        #region Busca customizadas
        #endregion
        
        #region Detalhes Customizados
        #endregion
	}
}
