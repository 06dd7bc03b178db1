/*
 * Loads read-only lists of rows from the dbo.SIVPP_ControlesCIPP_View view and can group those
 * rows into number ranges. Every list-returning Get overload reduces to Get(filter, sortOrder,
 * rowStart, rowEnd), which packs its arguments into a FilterCriteria and goes through
 * DataPortal.Fetch to DataPortal_Fetch. That method opens a connection, and ExecuteFetch then
 * builds the SELECT, adds one ControleCIPPViewChildInfo per row and sets TotalRowCount. Counting
 * and single-Id lookups run separately through the nested GetCountCommand and GetIdCommand.
 * Filters come from ISearchBase.GetFilter or are formatted here, and are inserted after WHERE as
 * text. ProcessarConsulta reuses the fetch and folds consecutive rows into range summaries.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using System.Collections.Generic;


namespace SIVPP.Library.Controle.ControleCIPP
{
    [Serializable]
    public class ControleCIPPViewListInfo : ReadOnlyListBase<ControleCIPPViewListInfo, ControleCIPPViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Propriedades.

        /// <summary>
        /// Total number of rows matching the filter. For a paged fetch this can exceed the number
        /// of rows the list actually holds.
        /// </summary>
        int _totalRowCount = 0;
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Métodos Públicos.

        // Método para retornar a coleção de documentos de acordo com o IBase.
        public static ControleCIPPViewListInfo Get(ISearchBase searchObject)
        {
            // Passes an empty sort order and ends with rowStart and rowEnd of zero, so every
            // matching row is loaded.
            return Get(searchObject.GetFilter(), string.Empty);
        }

        // Método para retornar a coleção de documentos de acordo com o IBase.
        public static ControleCIPPViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        // Método para retornar a coleção de documentos de acordo com o IBase.
        public static ControleCIPPViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            // rowStart and rowEnd are one-based, inclusive positions in the sorted result;
            // ExecuteFetch shows how they become SQL.
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        public SortedBindingList<ControleCIPPViewChildInfo> GetSortedList()
        {
            // Wraps this list in a SortedBindingList so a UI can sort it without changing the
            // list's own order.
            return new SortedBindingList<ControleCIPPViewChildInfo>(this);
        }
        
        // Método para retornar a quantidade de documentos na pesquisa atual IBase.
        public static int GetCount(ISearchBase searchObject)
        {
            // Runs the filter through GetCountCommand, which is a query separate from any list
            // fetch.
            return GetCount(searchObject.GetFilter());
        }

        // Método para retornar o Id de um determinado documento de acordo com o IBase.
        public static Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }

        #endregion

        #region Private Methods

        // Construtor com acesso restrito apenas ao próprio objeto e à sua classe pai.
        // Evitando com isso que outras classes e programadores criem instâncias deste objeto isoladamente. 
        private ControleCIPPViewListInfo()
        { /* require use of factory methods */ }

        // Método para retornar a coleção de documentos de acordo com a string passada.
        private static ControleCIPPViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        // Método para retornar a quantidade de documentos de acordo com o filtro passado.
        private static int GetCount(string filter)
        {
            // DataPortal.Execute returns the executed command, and the count is read from it.
            GetCountCommand cmd = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));			
            
            return cmd.Count;
        }

        // Método para retornar o Id de um determinado documento de acordo com o filtro passado.
        private static Guid GetId(string filter)
        {
            // Yields Guid.Empty when no row matches.
            GetIdCommand cmd = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
            
            return cmd.Id;
        }

        // Método para retornar a coleção de documents de acordo com o filtro e a ordenação passados.
        private static ControleCIPPViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        // Método para retornar a coleção de documents de acordo com o filtro e a ordenação passados. Este método traz somente a quantidade de linhas delimitadas entre rowStart e rowEnd.
        private static ControleCIPPViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort order goes through FilterParser.Parse while the filter is used as given.
            // The final true asks ExecuteFetch to fetch the total count for paged results.
            return DataPortal.Fetch<ControleCIPPViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        #endregion

        #region DataPortal Implementation

        // Método para fazer a busca da consulta dos documentos usando filtros, ordenação e delimitadores de linhas.
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Add is refused on a read-only list, so the flag is lifted while rows load.
            // List-change events are suppressed to avoid one notification per row. Both are
            // restored at the end.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception exc)
                {
                    // Wraps the open failure, together with the connection, in a
                    // DatabaseConnectionException.
                    throw new DatabaseConnectionException(cn, exc);
                }

                ExecuteFetch(cn, criteria);    
            }
            
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;            
        } // DataPortal_Fetch(FilterCriteria criteria)

        // Método para executar a pesquisa dos documentos usando filtros, ordenação e delimitadores de linhas.
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            // Empty filter and sort strings add no WHERE or ORDER BY clause at all.
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string sqlCommand = string.Empty;
            // A RowEnd of zero or less disables paging and selects every matching row.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    // For the first page this uses TOP RowEnd with the normal ORDER BY; for
                    // example, RowStart 1 and RowEnd 30 return the first 30 rows.
                    sqlCommand = string.Format(
                        "SELECT TOP {0} * FROM dbo.SIVPP_ControlesCIPP_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
                }
                else // if (criteria.RowStart == 1)
                {
                    // Later pages number the sorted rows with ROW_NUMBER and keep positions
                    // RowStart through RowEnd; for example, 31 and 60 give rows 31 to 60.
                    // ROW_NUMBER needs an ORDER BY, so without a sort order the rows are numbered
                    // by ORDER BY (SELECT NULL), which fixes no particular order. A RowStart of
                    // zero also lands here and starts at the first row.
                    sqlCommand = string.Format(
                        "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_ControlesCIPP_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else // if (criteria.RowEnd > 0)
            {
                sqlCommand = string.Format(
                    "SELECT * FROM dbo.SIVPP_ControlesCIPP_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }
			
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = sqlCommand;
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						// Each reader row becomes one child through the child's internal Get
						// factory.
						Add(ControleCIPPViewChildInfo.Get(dr));
					}
				}
			}
			

			// A paged fetch holds only one page, so the total comes from a separate count query
			// with the same filter. When RetrieveTotalRowCount is false on a paged fetch,
			// TotalRowCount stays zero. Without paging, every match is loaded, so the number of
			// loaded items is the total.
			if (criteria.RowEnd > 0)
			{
				if (criteria.RetrieveTotalRowCount)
				{
					_totalRowCount = GetCount(criteria.Filter);
				}
			}
			else
			{
				_totalRowCount = Count;
			}
        } // ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        
        // Método para encontrar um elemento da lista de documents através do id passado como parâmetro.
        public ControleCIPPViewChildInfo FindBy(Guid id)
        {
            // Scans the list linearly, comparing Id. When no item matches it throws
            // ArgumentException rather than returning null.
            foreach (ControleCIPPViewChildInfo d in this)
            {
                if (d.Id.Equals(id))
                {
                    return d;
                }
            }
            
            throw new ArgumentException("Elemento não encontrado na lista");
        } // FindBy(Guid Id)
        
        #endregion
        
        #region [ Início - Métodos copiados ]
        
		/// <summary>
		/// Retorna a coleção contendo somente o registro com o Id informado.
		/// </summary>
		/// <param name="id">Id do registro que será trazido para o valor de retorno.</param>
		/// <returns>Coleção com o registro encontrado.</returns>
		public static ControleCIPPViewListInfo GetById(Guid id)
		{
			// Returns a list rather than a single item; the list is empty when no row has that Id.
			return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
		}
		
		#region [ Início - Métodos Específicos da Classe ]

        /// <summary>
        /// Obtem o próximo CIPP disponível para ser utilizado.
        /// </summary>
        public static ControleCIPPViewListInfo ObterProximoCippDisponivel(Guid empresaId)
        {
            // Trazendo um registro apenas.
            String filtro = String.Format("Principal_EmpresasId = '{0}' and Estado = '{1}'", empresaId, StatusControleListValue.GetCodigo(StatusControleEnum.Disponivel));
            // Fetches a page of one row: the company's first available CIPP by ascending Numero,
            // or an empty list when none is available.
            return Get(filtro, "Numero ASC", 1, 1);
        }

        /// <summary>
        /// Returns the highest NumeroSequencial recorded for the company, read from a one-row page
        /// sorted in descending order. Returns 0 when the company has no rows.
        /// </summary>
        public static int ObterUltimoCadastrado(Guid empresaId)
        {
            // Trazendo um registro apenas.
            String filtro = String.Format("Principal_EmpresasId = '{0}'", empresaId);
            var cippViewList = Get(filtro, "NumeroSequencial DESC", 1, 1);
            if (cippViewList.Count == 0)
            {
                return 0;
            }
            return cippViewList[0].NumeroSequencial;
        }


        public static ControleCIPPViewListInfo GetByNumeroCIPP(Guid principalEmpresaId, String numeroCipp)
        {
            // Matches company and Numero exactly, with no paging and no status condition.
            return Get(String.Format("Principal_EmpresasId = '{0}' and Numero = '{1}'", principalEmpresaId, FilterParser.Parse(numeroCipp)));
        }

        public static ControleCIPPViewListInfo GetByNumeroCIPPDisponivel(Guid empresaId, String numeroCipp)
        {
            // Works like GetByNumeroCIPP but keeps only rows whose Estado code is the literal 'D'.
            return Get(String.Format("Principal_EmpresasId = '{0}' and Numero = '{1}' and Estado = 'D'", empresaId, FilterParser.Parse(numeroCipp)));
        }

		public static ControleCIPPViewListInfo GetConsultaProcessada(ISearchBase searchObject)
		{
			// Builds the filter from the search object and returns range summaries instead of
			// individual rows.
			return ProcessarConsulta(searchObject.GetFilter());
		}
		
		/// <summary>
		/// Loads every matching row sorted by NumeroSequencial and folds each run of consecutive
		/// records into one summary child that holds the run's first and last Numero.
		/// ultimoEncontrado is the previous record and numeroInicial is the first Numero of the
		/// current run. An empty fetch gives an empty result.
		/// </summary>
		private static ControleCIPPViewListInfo ProcessarConsulta(string filter)
		{
			// Created with the private constructor instead of through DataPortal, so it starts
			// writable and is locked only at the end.
			ControleCIPPViewListInfo result = new ControleCIPPViewListInfo();
			
			result.RaiseListChangedEvents = false;
			result.IsReadOnly = false;
			
			ControleCIPPViewListInfo dados = null; 
			
			dados = Get(filter, "NumeroSequencial ASC");
			
			// Variaveis de controle para a concatenação de números CIPP.
			String numeroInicial = "0";
			ControleCIPPViewChildInfo ultimoEncontrado = null;

			foreach (ControleCIPPViewChildInfo registro in dados)
			{
				if (ultimoEncontrado == null)
				{
					ultimoEncontrado = registro;
					numeroInicial = registro.Numero;
				}
				else
				{
					// The prefix comes from ControleCIPPInclusaoSequencia and is removed from
					// Numero. What remains must convert to an integer; otherwise Convert.ToInt32
					// throws FormatException.
					String prefixRegistro = ControleCIPPInclusaoSequencia.EncontrarPrefixoNumeroCipp(registro.Numero.ToCharArray());
					String prefixUltimoEncontrado = ControleCIPPInclusaoSequencia.EncontrarPrefixoNumeroCipp(ultimoEncontrado.Numero.ToCharArray());
					
					int registroNumeroSeq = Convert.ToInt32(registro.Numero.Remove(registro.Numero.IndexOf(prefixRegistro), prefixRegistro.Length));
					int ultimoNumeroSeq = Convert.ToInt32(ultimoEncontrado.Numero.Remove(ultimoEncontrado.Numero.IndexOf(prefixUltimoEncontrado), prefixUltimoEncontrado.Length));

					// In Disponivel and Utilizado runs, a change of inspector or motivo does not
					// split the run, and both are left blank in its summary. Runs in other states
					// also split when the inspector or motivo changes.
					if (ultimoEncontrado.Estado == StatusControleEnum.Disponivel || ultimoEncontrado.Estado == StatusControleEnum.Utilizado)
					{
						// A run breaks when the company or prefix changes, the numeric part is not
						// exactly the previous plus one, NumeroSequencial is not the previous plus
						// one, the state changes, or the entry day differs. Example: numeric parts
						// 41 then 42, with NumeroSequencial 7 then 8 and the same state and day,
						// continue the run; 41 then 43 closes it.
						if (	
							registro.Principal_EmpresasId != ultimoEncontrado.Principal_EmpresasId
							||
							prefixRegistro != prefixUltimoEncontrado
							||
							registroNumeroSeq != ultimoNumeroSeq + 1
							||
							registro.NumeroSequencial != ultimoEncontrado.NumeroSequencial + 1
							||
							registro.Estado != ultimoEncontrado.Estado
							||
							registro.DataEntrada.ToString("dd/MM/yyyy") != ultimoEncontrado.DataEntrada.ToString("dd/MM/yyyy")
						)
						{
							// Closes the run that ended at the previous record. The state is
							// passed as the enum name, and the summary receives a new random Id.
							result.Add(ControleCIPPViewChildInfo.Get(
								numeroInicial,
								ultimoEncontrado.Numero,
								ultimoEncontrado.Estado.ToString(),
								string.Empty,
								ultimoEncontrado.SIVPP_ResponsaveisInspecaoId,
								string.Empty,
								ultimoEncontrado.DataEntradaString
							));
							
							// The current record starts the next run.
							numeroInicial = registro.Numero;
						}
					} 
					else
					{
						if (
							registro.Principal_EmpresasId != ultimoEncontrado.Principal_EmpresasId
							||
							prefixRegistro != prefixUltimoEncontrado
							||
							registroNumeroSeq != ultimoNumeroSeq + 1
							||
							registro.NumeroSequencial != ultimoEncontrado.NumeroSequencial + 1
							||
							registro.Estado != ultimoEncontrado.Estado
							||
							registro.Inspetor != ultimoEncontrado.Inspetor
							||
							registro.Motivo != ultimoEncontrado.Motivo
							||
							registro.DataEntrada.ToString("dd/MM/yyyy") != ultimoEncontrado.DataEntrada.ToString("dd/MM/yyyy")
						)
						{
							result.Add(ControleCIPPViewChildInfo.Get(
								numeroInicial,
								ultimoEncontrado.Numero,
								ultimoEncontrado.Estado.ToString(),
								ultimoEncontrado.Inspetor,
								ultimoEncontrado.SIVPP_ResponsaveisInspecaoId,
								ultimoEncontrado.Motivo,
								ultimoEncontrado.DataEntradaString
							));
							
							numeroInicial = registro.Numero;
						}
					}
			        
					// Moves the comparison point forward whether or not a run was closed.
					ultimoEncontrado = registro;
				}
			}

			// The loop closes a run only when a later record breaks it, so the last run is added
			// here. The guard also ensures ultimoEncontrado is set. This last summary carries the
			// inspector and motivo whatever its state.
			if (dados.Count > 0)
			{
				result.Add(ControleCIPPViewChildInfo.Get(
					numeroInicial,
					ultimoEncontrado.Numero,
					ultimoEncontrado.Estado.ToString(),
					ultimoEncontrado.Inspetor,
					ultimoEncontrado.SIVPP_ResponsaveisInspecaoId,
					ultimoEncontrado.Motivo,
					ultimoEncontrado.DataEntradaString
				));
			}

			// Locks the result again now that all summaries have been added.
			result.IsReadOnly = true;
			result.RaiseListChangedEvents = true;
			
			return result;
		}
		
		#endregion

		#region [ Início - Classe de Filtro ]

        /// <summary>
        /// Serializable carrier for the fetch arguments passed through DataPortal to
        /// DataPortal_Fetch. Its constructor overwrites every default shown.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            #region Propriedades.
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart = 0;
            public int RowEnd = 30;
            public bool RetrieveTotalRowCount = true;
            #endregion

            #region Construtores.
            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            } // FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd)
            #endregion
        }
        
		#endregion

		#region [ Início - Classe para retornar a quantidade de registros. ]

		/// <summary>
		/// Command run through DataPortal.Execute that counts the view rows matching a filter; with
		/// an empty filter it counts all rows.
		/// </summary>
		[Serializable]
		private class GetCountCommand : CommandBase
		{
			#region Propriedades.

            private int _count = 0;
            public int Count
			{
            	get { return _count; }
			}

            private string _filter = string.Empty;

			#endregion

			#region Construtores.

			public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            #endregion
            
			#region Métodos.

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception exc)
                    {
                        throw new DatabaseConnectionException(cn, exc);
                    }
                    
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sqlCommand = "SELECT count(*) FROM dbo.SIVPP_ControlesCIPP_View WITH (NOLOCK)";
                        
                        if (_filter != string.Empty)
                        {
                            sqlCommand += " WHERE " + _filter;
                        }
                        
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sqlCommand;
                        
                        object objeto = cm.ExecuteScalar();
                        
                        // If ExecuteScalar yields null, _count keeps its initial 0.
                        if (objeto != null)
                        {
                            _count = (int) objeto;
                        }
                    }
                }
            }

            #endregion
		}

		#endregion

		#region [ Início - Classe para retornar o Id de um determinado registro. ]

		/// <summary>
		/// Command run through DataPortal.Execute that reads one Id matching a filter.
		/// </summary>
		[Serializable]
        private class GetIdCommand : CommandBase
        {
			#region Propriedades.

            private Guid _id = Guid.Empty;
            public Guid Id
            {
                get { return _id; }
            }

            private string _filter;

			#endregion

			#region Construtores.

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

			#endregion

			#region Métodos.

			protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception exc)
                    {
                        throw new DatabaseConnectionException(cn, exc);
                    }
                    
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sqlCommand = "SELECT Id FROM dbo.SIVPP_ControlesCIPP_View WITH (NOLOCK)";
                        
                        if (_filter != string.Empty)
                        {
                            sqlCommand += " WHERE " + _filter;
                        }
                        
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sqlCommand;
                        
                        // ExecuteScalar returns the first column of the first row. With several
                        // matches, the Id of whichever row comes first is returned; with none, _id
                        // stays Guid.Empty.
                        object objeto = cm.ExecuteScalar();
                        
                        if (objeto != null)
                        {
                            _id = (Guid)objeto;
                        }
                    }
                }
            }

			#endregion
		}

		#endregion

		#endregion
    }
}
