using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Core;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.Listas.Cores
{

	/// <summary>
	/// CorViewListInfo (read only list).<br/>
	/// Este é um objeto somente leitura contendo <see cref="CorViewChildInfo" />.
	/// </summary>
	/// <remarks>
	/// Este objeto contém um objeto Criteria incluído.
	/// </remarks>
	[Serializable()]
	public class CorViewListInfo : ReadOnlyListBase<CorViewListInfo, CorViewChildInfo>, IReportTotalRowCount
	{
		#region FilterCriteria

		#region Definição dos campos do critério de filtro
		[Serializable()]
		private class FilterCriteria
		{
			#region Variáveis

			public string Filter = string.Empty;
			public string SortOrder = string.Empty;
			public int RowStart;
			public int RowEnd;
            public bool RetrieveTotalRowCount;            
			#endregion
			#region Construtor

			public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
			{
				Filter = filter;
				SortOrder = sortOrder;
				RowStart = rowStart;
				RowEnd = rowEnd;
				RetrieveTotalRowCount = retrieveTotalRowCount;
			}
			#endregion
		}
		#endregion

		#endregion

		#region Business Methods

		private int _totalRowCount;

		#endregion
        
        #region Factory Methods
        #region Factory Methods OBSOLETE

        #region Get(ISearchBase searchObject)
        /// <summary>
        /// Recupera uma coleção de objetos CorViewListInfo de acordo com um objeto de critério.
        /// </summary>
		/// <param name="searchObject">Critério de pesquisa.</param>
		public static CorViewListInfo Get(ISearchBase searchObject)
        { 
            return Get(searchObject.GetFilter(), string.Empty);
        }
        #endregion
        #region Get(ISearchBase searchObject, string sortOrder)
        /// <summary>
        /// Recupera uma cole\E7\E3o de objetos CorViewListInfo de acordo com um objeto de crit\E9rio, ordenado.
        /// </summary>
        /// <param name="searchObject">Crit\E9rio de pesquisa.</param>
		/// <param name="sortOrder">Ordena\E7\E3o de pesquisa.</param>
		public static CorViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {			
			return Get(searchObject.GetFilter(), sortOrder);
        }
        #endregion
        #region Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        /// <summary>
		/// Recupera uma cole\E7\E3o de objetos CorViewListInfo de acordo com um objeto de crit\E9rio, ordenado e paginando em servidor.
        /// </summary>
        /// <param name="searchObject">Crit\E9rio de pesquisa.</param>
        /// <param name="sortOrder">Ordena\E7\E3o de pesquisa.</param>
        /// <param name="rowStart">Linha de in\EDcio.</param>
        /// <param name="rowEnd">Linha de fim.</param>
		public static CorViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
			return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }
        #endregion

        #region GetSortedList
        /// <summary>
        /// Recupera uma cole\E7\E3o SortedBindingList.
        /// </summary>
        public Csla.SortedBindingList<CorViewChildInfo> GetSortedList()
        {
            return new Csla.SortedBindingList<CorViewChildInfo>(this);
        }
        #endregion

        #region GetCount(ISearchBase searchObject)
        /// <summary>
        /// Recupera objeto com a contagem dos registros existentes de acordo com o crit\E9rio informado.
        /// </summary>
        /// <param name="searchObject">Crit\E9rio de pesquisa.</param>
        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }
        #endregion

        #region GetId(ISearchBase searchObject)
        /// <summary>
        /// Recupera objeto com o Id do registro existente de acordo com o crit\E9rio informado.
        /// </summary>
		/// <param name="searchObject">Crit\E9rio de pesquisa.</param>
		public static int GetId(ISearchBase searchObject)
        {
			return GetId(searchObject.GetFilter());
        }
        #endregion

        #endregion

        #endregion

		#region Constructor

		private CorViewListInfo()
		{ /* Require use of factory methods */ }
		#endregion

		#region Factory Methods OBSOLETE

        #region Get(string filter)
        private static CorViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }
        #endregion

        #region GetCount(string filter)
        private static int GetCount(string filter)
        {
            GetCountCommand cmd = new GetCountCommand(filter);
            cmd = DataPortal.Execute<GetCountCommand>(cmd);
            return cmd.Count;
        }
        #endregion

        #region GetId(string filter)
        private static int GetId(string filter)
        {
			GetIdCommand cmd = new GetIdCommand(filter);
			cmd = DataPortal.Execute<GetIdCommand>(cmd);
			return cmd.Id;
        }
        #endregion

        #region Get(string filter, string sortOrder)
        private static CorViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }
        #endregion

        #region Get(string filter, string sortOrder, int rowStart, int rowEnd)
		private static CorViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {			
            // Parseia comandos no filtro
			return DataPortal.Fetch<CorViewListInfo>(
												new FilterCriteria(
												    filter,
													FilterParser.Parse(sortOrder),
													rowStart,
													rowEnd,
													true
                                                    )
													);
		}
		#endregion

		#endregion

        #region Data Access - Fetch

		/// <summary>
		/// Recupera a lista de objetos CorViewListInfo.
		/// </summary>
		/// <param name="criteria">Recupera o critério da consulta realizada.</param>
		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Desabilitar mudanças na lista durante o carregamento
			RaiseListChangedEvents = false;

			// Abrindo o modo de alteração da lista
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

			// Fechando o modo de alteração da lista
			IsReadOnly = true;

			// Re-habilitando as alterações na lista
			RaiseListChangedEvents = true;
		}
        
		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{			
			// Filtro comum entre o Count e o Select
			string where = string.Empty;
			if (criteria.Filter != string.Empty)
			{
				where = " WHERE " + criteria.Filter;
			}
            
            // Ordenação comum entre o Count e o Select
            string order = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                order = " ORDER BY " + criteria.SortOrder;
            }

			// Montagem do sql de consulta
			string sql = string.Empty;
			if (criteria.RowEnd > 0)
			{
				if (criteria.RowStart == 1)
				{
					// Query com TOP
					sql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_Cores_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, where, order);
				}
				else
				{
					// Query com ROW_NUMBER
					sql = string.Format("SELECT TOP {3} * FROM " +
                        "(SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Cores_View WITH (NOLOCK) {1}) as Result " +
                        "WHERE Row >= {2} AND Row <= {3}",
                    order != string.Empty ? order : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
				}
			}
			else
			{
				// Incluído para efetuar consultas sem paginação
				sql = string.Format("SELECT * FROM dbo.SIVPP_Cores_View WITH (NOLOCK) {0}{1}", where, order);
			}

            using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = sql;
								
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
                        Add(CorViewChildInfo.Get(dr));
					}
				}
			}            
			
			// Total de registros existentes em cache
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
		}
        #endregion
        
        #region FindBy

        /// <summary>
        /// Localiza o elemento pelo Id.
        /// </summary>
        /// <param name="id">Valor associado ao campo Id.</param>
        public CorViewChildInfo FindBy(int id)
        {            
            foreach (CorViewChildInfo element in this)
            {
				if (element.Id.Equals(id))
                {                    
                    return element;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion
        
		#region Properties

		/// <summary>
		/// Retorna o valor da propriedade TotalRowCount.
		/// </summary>
		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}
		#endregion

		#region Filters

        #region GetById(int Id)
        /// <summary>
        /// Retorna dados filtrados pelo campo Id.
        /// </summary>
        /// <param name="id">Valor do campo Id.</param>
        public static CorViewListInfo GetById(int id)
        {
            return Get(FilterParser.Format("Id = {0}",
						                    id));
        }
        #endregion

        #region GetByDescricao(string Descricao)
        /// <summary>
        /// Retorna dados filtrados pelo campo Descricao.
        /// </summary>
        /// <param name="descricao">Valor do campo Descricao.</param>
        public static CorViewListInfo GetByDescricao(string descricao)
        {
            return Get(FilterParser.Format("Descricao like '%{0}%'",
						                    descricao));
        }
        #endregion

		#endregion

		#region GetCountCommand Nested Class
		[Serializable()]
		private class GetCountCommand : CommandBase
		{
			private string _filter = string.Empty;

			public GetCountCommand(string filter)
			{
				_filter = filter;
			}

			private int _count;
			public int Count
			{
				get { return _count; }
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

						// Always return the count
						string sql = "SELECT count(*) FROM dbo.SIVPP_Cores_View WITH (NOLOCK)";

						// Check if has data to compose the filter
						if (_filter != string.Empty)
						{
							sql = sql + " WHERE " + _filter;
						}

					using (SqlCommand cm = cn.CreateCommand())
					{
						cm.CommandType = CommandType.Text;
						cm.CommandText = sql;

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

		#region GetIdCommand Nested Class
		[Serializable()]
		private class GetIdCommand : CommandBase
		{            
			private int _id;
			private string _filter;

			public int Id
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

						string sql = "SELECT Id FROM dbo.SIVPP_Cores_View WITH (NOLOCK)";

                        // Check if has data to compose the filter
                        if (_filter != string.Empty)
                        {
							sql = sql + " WHERE " + _filter;
                        }

					using (SqlCommand cm = cn.CreateCommand())
					{
						cm.CommandType = CommandType.Text;
						cm.CommandText = sql;
                    
						object result = cm.ExecuteScalar();

						if (result != null)
						{
							_id = (int)result;
						}						
					}
				}
			}
		}
		#endregion
	}
}
