using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;
using System.Linq;

namespace SIVPP.Library.DadoRNC.DadoRncCiv
{
	/// <summary>
	/// Lista de somente leitura para DadosRNCCIV_View.
	/// </summary>
	[Serializable]
	public class DadoRncCivViewListInfo : ReadOnlyListBase<DadoRncCivViewListInfo, DadoRncCivViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
        private int _totalRowCount;

     		#region [ Code Not Generate - [Get] Methods ]
        
        /// <summary>
        /// Busca dados para DadosRNCCIV_View.
        /// </summary>
        /// <param name="searchObject"><see cref="ISearchBase"/> interface para o objeto search.</param>
        /// <returns>Coleção DadosRNCCIV_View.</returns>
		public static DadoRncCivViewListInfo Get(ISearchBase searchObject)
		{
		    return Get(searchObject.GetFilter(), string.Empty);
		}

        /// <summary>
        /// Busca dados para DadosRNCCIV_View.
        /// </summary>
        /// <param name="searchObject"><see cref="ISearchBase"/> interface para o objeto search.</param>
        /// <param name="sortOrder">String de ordenação.</param>
        /// <returns>Coleção DadosRNCCIV_View.</returns>
		public static DadoRncCivViewListInfo Get(ISearchBase searchObject, string sortOrder)
		{
		    return Get(searchObject.GetFilter(), sortOrder);
		}

        /// <summary>
        /// Busca dados para DadosRNCCIV_View.
        /// </summary>
        /// <param name="searchObject"><see cref="ISearchBase"/> interface para o objeto search.</param>
        /// <param name="sortOrder">String de ordenação.</param>
        /// <param name="rowStart">Indicardor de linha de inicio no resultado.</param>
        /// <param name="rowEnd">Indicardor de linha de termino no resultado.</param>
        /// <returns>Coleção DadosRNCCIV_View.</returns>
		public static DadoRncCivViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
		{
		    return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
		}

        /// <summary>
        /// Retorna a coleção de DadosRNCCIV_View ordenado alfabeticamente.
        /// </summary>
        /// <returns>Coleção ordenada pela coluna do grid que o usuario clicou.</returns>
		public SortedBindingList<DadoRncCivViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<DadoRncCivViewChildInfo>(this);
        }

        /// <summary>
        /// Retorna a quantidade de Registros.
        /// </summary>
        /// <param name="searchObject"><see cref="ISearchBase"/> interface para o objeto search.</param>
        /// <returns>Quantidade de Registros.</returns>
        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Retorna o GUID para o primeiro registro no dataset.
        /// </summary>
        /// <param name="searchObject"><see cref="ISearchBase"/> interface para o objeto search.</param>
        /// <returns>GUID para o primeiro registro no dataset.</returns>
        public static Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }
		#endregion

		#region [ Code Generate - Factory Methods ]
        
		private DadoRncCivViewListInfo()
		{ /* Require use of factory methods */ }

		private static DadoRncCivViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}

        /// <summary>
        /// Retorna a quantidade de Registros.
        /// </summary>
        /// <param name="filter">Expressão usada como filtro.</param>
        /// <returns>Quantidade de Registros.</returns>
        private static int GetCount(string filter)
        { 
            GetCountCommand command = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return command.Count;
        }

        /// <summary>
        /// Retorna o GUID para o primeiro registro no dataset.
        /// </summary>
        /// <param name="filter">Expressão usada como filtro.</param>
        /// <returns>GUID para o primeiro registro no dataset.</returns>
        private static Guid GetId(string filter)
        {
            GetIdCommand command = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
            return command.Id;
        }

		private static DadoRncCivViewListInfo Get(string filter, string sortOrder)
		{
			return Get(filter, sortOrder, 0, 0);
		}

		private static DadoRncCivViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
            string sortValid = string.Empty;

            sortValid = FilterParser.Parse(sortOrder);
            FilterCriteria criteria = new FilterCriteria(filter, sortValid, rowStart, rowEnd, true);
			return DataPortal.Fetch<DadoRncCivViewListInfo>(criteria);
		}
		#endregion

		#region [ Code Generate - Data Access ]
        
        // called to retrieve DataPortal.Fetch implementation
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;
            // fetch data from database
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
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        // pesquisar usando nova sintax sql server 2005 - criação de paginação
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
			string filter = string.Empty;
            if (criteria.Filter != string.Empty)
	        {
                filter = " WHERE " + criteria.Filter;
	        }

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string commandSql = string.Empty;
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    commandSql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_DadosRNCCIV_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, filter, sortOrder);

                }
                else
                {
                    commandSql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * "
                        + "FROM dbo.SIVPP_DadosRNCCIV_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                commandSql = string.Format("SELECT * FROM dbo.SIVPP_DadosRNCCIV_View WITH (NOLOCK) {0}{1}",
                        filter, sortOrder);
            }
            
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = commandSql;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(DadoRncCivViewChildInfo.Get(dr));
                    }
                }
            }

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

        // FindBy~ methods for the collection
        /// <summary>
        /// FindBy - Retorna uma DadoRncCivViewChildInfo de acordo com o Guid informado.
        /// </summary>
        /// <param name="id">GUID do (s) DadoRncCivViewChildInfo (s) desejados.</param>
        /// <returns>DadoRncCivViewChildInfo.</returns>
        public DadoRncCivViewChildInfo FindBy(Guid id)
        {
            foreach (DadoRncCivViewChildInfo obj in this)
            {
                if (obj.Id.Equals(id))
                    return obj;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Quantidade total de registros da pesquisa.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        #endregion

		#region [ Code Not Generate - Shared Methods ]
        
	    /// <summary>
        /// Busca os Dados da RNC para o DadosRNCCIV_View pelo ID.
        /// </summary>
        /// <param name="id">Guid.</param>
        /// <returns>Coleção DadosRNCCIV_View.</returns>
        public static DadoRncCivViewListInfo GetById(Guid id)
        {
            return Get(
                FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Busca os Dados da RNC para o DadosRNCCIV_View pelo S.O e Inspeção Id.
        /// </summary>
        /// <param name="osId">Guid OS Id.</param>
        /// <param name="inspecaoId">Guid da Inspeção Id.</param>
        /// <returns>Coleção DadosRNCCIV_View.</returns>
        public static DadoRncCivViewListInfo GetByOrdemServicoIdInspecaoId(Guid osId, Guid inspecaoId)
        {
            string expression = "SIVPP_OrdensServicoId = '{0}' AND InspecaoId = '{1}'";

            DadoRncCivViewListInfo result = Get(string.Format(expression, osId, inspecaoId));

            // Caso nao encontre registro busca por InspecaoId = Guid.Empty
            if (result.Count <= 0)
                result = Get(string.Format(expression, osId, Guid.Empty));
            return result;
        }

        /// <summary>
        /// Busca os Dados da RNC para o DadosRNCCIV_View.
        /// </summary>
        /// <param name="osItemId">Guid do S.O Item Id.</param>
        /// <returns>Coleção DadosRNCCIV_View.</returns>
        public static DadoRncCivViewListInfo GetByOrdemServicoItemId(Guid osItemId)
        {
            return Get(string.Format("SIVPP_OrdensServicoItensId = '{0}'", osItemId));
        }

        /// <summary>
        /// Busca os Dados da RNC para o DadosRNCCIV_View.
        /// </summary>
        /// <param name="numeroCiv">Numero de CIV.</param>
        /// <returns>Coleção DadosRNCCIV_View.</returns>
        public static DadoRncCivViewListInfo GetByNumeroCiv(string numeroCiv)
        {
            return Get(string.Format("CivNumero = '{0}'", (numeroCiv ?? string.Empty).Replace("'", "''")));
        }

        /// <summary>
        /// Busca os Dados da RNC para o DadosRNCCIV_View pelo S.O Item e Inspeção Id.
        /// </summary>
        /// <param name="idOsItem">Guid do S.O Item Id.</param>
        /// <param name="inspecaoId">Guid da Inspeção Id.</param>
        /// <param name="considerarVinculadoSomenteOS">Se vai pesquisar tambem item não vinculado Inspeção. Default false.</param>
        /// <returns>Coleção DadosRNCCIV_View.</returns>
        public static DadoRncCivViewListInfo GetByOSItemInspecaoId(Guid idOsItem, Guid inspecaoId, bool considerarVinculadoSomenteOS = false)
        {
            string expression = "SIVPP_OrdensServicoItensId = '{0}' AND InspecaoId = '{1}'";

            DadoRncCivViewListInfo result = Get(string.Format(expression, idOsItem, inspecaoId));

            // Caso nao encontre registro busca por InspecaoId = Guid.Empty
            if ((result.Count <= 0) && considerarVinculadoSomenteOS)
                result = Get(string.Format(expression, idOsItem, Guid.Empty));
            return result;
        }

        /// <summary>
        /// Implementar porque o Get(string) é privada e não pode usar no outro lado que gera SQL.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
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

        #region [ Code Generate - Command ]

        /// <summary>
        /// Classe criada para executar comandos no banco de dados e trazer resultados.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            private string _filter = string.Empty;

            public int Count
            {
                get { return _count; }
            }

            /// <summary>
            /// Retorna a quantidade de Registros.
            /// </summary>
            /// <param name="filter">Expressão usada como filtro.</param>
            /// <returns>Quantidade de Registros.</returns>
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
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sqlCommand = "SELECT count(*) FROM dbo.SIVPP_DadosRNCCIV_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                           sqlCommand += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sqlCommand;

                        object retorno = cm.ExecuteScalar();
                        if (retorno != null)
                        {
                            _count = (int)retorno;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Classe criada para executar comandos no banco de dados e trazer resultados.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private Guid _id = Guid.Empty;
            private string _filter;

            public Guid Id
            {
                get { return _id; }
            }

            /// <summary>
            /// Retorna o GUID para o primeiro registro.
            /// </summary>
            /// <param name="filter">Expressão usada como filtro.</param>
            /// <returns>GUID para o primeiro registro.</returns>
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
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sqlCommand = "SELECT Id FROM dbo.SIVPP_DadosRNCCIV_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            sqlCommand += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sqlCommand;

                        object retorno = cm.ExecuteScalar();
                        if (retorno != null)
                        {
                            _id = (Guid)retorno;
                        }
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
