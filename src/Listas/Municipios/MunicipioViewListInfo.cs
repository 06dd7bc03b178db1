using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Core;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.Listas.Municipios
{

	/// <summary>
	/// MunicipioViewListInfo (read only list).<br/>
	/// Este é um objeto somente leitura contendo <see cref="MunicipioViewChildInfo" />.
	/// </summary>
	/// <remarks>
	/// Este objeto contém um objeto Criteria incluído.
	/// </remarks>
	[Serializable()]
	public class MunicipioViewListInfo : ReadOnlyListBase<MunicipioViewListInfo, MunicipioViewChildInfo>, IReportTotalRowCount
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
			public bool UF;
			#endregion
			#region Construtor

			public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount, bool uf)
			{
				Filter = filter;
				SortOrder = sortOrder;
				RowStart = rowStart;
				RowEnd = rowEnd;
				RetrieveTotalRowCount = retrieveTotalRowCount;
                UF = uf;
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

        #region Get(ISearchBase searchObject, bool uf)
        /// <summary>
        /// Recupera uma coleção de objetos MunicipioViewListInfo de acordo com um objeto de critério.
        /// </summary>
		/// <param name="searchObject">Critério de pesquisa.</param>
		/// <param name="uf">Se True, apenas retorna estados do Brasil.</param>
		public static MunicipioViewListInfo Get(ISearchBase searchObject, bool uf)
        { 
            return Get(searchObject.GetFilter(), string.Empty, uf);
        }
        #endregion

        #region Get(ISearchBase searchObject, string sortOrder, bool uf)
        /// <summary>
        /// Recupera uma cole\E7\E3o de objetos MunicipioViewListInfo de acordo com um objeto de crit\E9rio, ordenado.
        /// </summary>
        /// <param name="searchObject">Crit\E9rio de pesquisa.</param>
        /// <param name="sortOrder">Ordena\E7\E3o de pesquisa.</param>
		/// <param name="uf">Se True, apenas retorna estados do Brasil.</param>
		public static MunicipioViewListInfo Get(ISearchBase searchObject, string sortOrder, bool uf)
        {
			return Get(searchObject.GetFilter(), sortOrder, uf);
        }
        #endregion
        #region Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd, bool uf)
        /// <summary>
		/// Recupera uma cole\E7\E3o de objetos MunicipioViewListInfo de acordo com um objeto de crit\E9rio, ordenado e paginando em servidor.
        /// </summary>
        /// <param name="searchObject">Crit\E9rio de pesquisa.</param>
        /// <param name="sortOrder">Ordena\E7\E3o de pesquisa.</param>
        /// <param name="rowStart">Linha de in\EDcio.</param>
        /// <param name="rowEnd">Linha de fim.</param>
		/// <param name="uf">Se True, apenas retorna estados do Brasil.</param>
		public static MunicipioViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd, bool uf)
        {
			return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd, uf);
        }
        #endregion

        #region GetSortedList
        /// <summary>
        /// Recupera uma cole\E7\E3o SortedBindingList.
        /// </summary>
        public Csla.SortedBindingList<MunicipioViewChildInfo> GetSortedList()
        {
            return new Csla.SortedBindingList<MunicipioViewChildInfo>(this);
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

        #region GetCodigo(ISearchBase searchObject)
        /// <summary>
        /// Recupera objeto com o Codigo do registro existente de acordo com o crit\E9rio informado.
        /// </summary>
		/// <param name="searchObject">Crit\E9rio de pesquisa.</param>
		public static int GetCodigo(ISearchBase searchObject)
        {
			return GetCodigo(searchObject.GetFilter());
        }
        #endregion

        #endregion

        #endregion

		#region Constructor

		private MunicipioViewListInfo()
		{ /* Require use of factory methods */ }
		#endregion

		#region Factory Methods OBSOLETE

        #region Get(string filter, bool uf)
        private static MunicipioViewListInfo Get(string filter, bool uf)
        {
            return Get(filter, string.Empty, uf);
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

        #region GetCodigo(string filter)
        private static int GetCodigo(string filter)
        {
			GetCodigoCommand cmd = new GetCodigoCommand(filter);
			cmd = DataPortal.Execute<GetCodigoCommand>(cmd);
			return cmd.Codigo;
        }
        #endregion

        #region Get(string filter, string sortOrder, bool uf)
        private static MunicipioViewListInfo Get(string filter, string sortOrder, bool uf)
        {
            return Get(filter, sortOrder, 0, 0, uf);
        }
        #endregion

        #region Get(string filter, string sortOrder, int rowStart, int rowEnd, bool uf)
		private static MunicipioViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd, bool uf)
        {			
            // Parseia comandos no filtro
			return DataPortal.Fetch<MunicipioViewListInfo>(
												new FilterCriteria(
												    filter,
													FilterParser.Parse(sortOrder),
													rowStart,
													rowEnd,
													true,
                                                    uf
                                                    )
													);
		}
		#endregion

		#endregion

        #region Data Access - Fetch

		/// <summary>
		/// Recupera a lista de objetos MunicipioViewListInfo.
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
					sql = string.Format("SELECT TOP {0} * FROM dbo.Principal_Municipios_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, where, order);
				}
				else
				{
					// Query com ROW_NUMBER
					sql = string.Format("SELECT TOP {3} * FROM " +
                        "(SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.Principal_Municipios_View WITH (NOLOCK) {1}) as Result " +
                        "WHERE Row >= {2} AND Row <= {3}",
                    order != string.Empty ? order : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
				}
			}
            
            if (criteria.UF)
            {
                sql = string.Format("SELECT distinct UF FROM dbo.Principal_Municipios_View WITH (NOLOCK) {0}{1}", where, order);
            }
            else if (criteria.RowEnd <= 0)
            {
                sql = string.Format("SELECT * FROM dbo.Principal_Municipios_View WITH (NOLOCK) {0}{1}", where, order);
            }
            
				
            using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = sql;
								
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
                        Add(MunicipioViewChildInfo.Get(dr, criteria.UF));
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
        /// Localiza o elemento pelo Codigo.
        /// </summary>
        /// <param name="codigo">Valor associado ao campo Codigo.</param>
        public MunicipioViewChildInfo FindBy(int codigo)
        {            
            foreach (MunicipioViewChildInfo element in this)
            {
				if (element.Codigo.Equals(codigo))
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

        #region GetByCodigo(int Codigo)
        /// <summary>
        /// Retorna dados filtrados pelo campo Codigo.
        /// </summary>
        /// <param name="codigo">Valor do campo Codigo.</param>
        public static MunicipioViewListInfo GetByCodigo(int codigo)
        {
			return Get(FilterParser.Format("Codigo = {0}",
						                    codigo), false);
        }
        #endregion

		#region GetByUF(string uf)
		/// <summary>
		/// Retorna dados filtrados pelo campo UF.
		/// </summary>
		/// <param name="uf">Valor do campo UF.</param>
		public static MunicipioViewListInfo GetByUF(string uf)
		{
			return Get(FilterParser.Format("UF like '%{0}%'",
											uf),
                                            "UF",
                                            true);
		}
		#endregion

		#region GetByMunicipios(string uf, string municipio)
		/// <summary>
		/// Retorna dados filtrados pelo campo Municipios.
		/// </summary>
		/// <param name="uf">Valor do campo UF.</param>
		/// <param name="municipio">Valor do campo MunicipioNome.</param>
		public static MunicipioViewListInfo GetByMunicipios(string uf, string municipio)
		{
			return Get(FilterParser.Format("UF = '{0}' and MunicipioNome like '%{1}%' ", uf, municipio),
												"MunicipioNome",
                                                false);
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
						string sql = "SELECT count(*) FROM dbo.Principal_Municipios_View WITH (NOLOCK)";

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

		#region GetCodigoCommand Nested Class
		[Serializable()]
		private class GetCodigoCommand : CommandBase
		{            
			private int _codigo;
			private string _filter;

			public int Codigo
			{
				get { return _codigo; }
			}
            
            public GetCodigoCommand(string filter)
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

						string sql = "SELECT Codigo FROM dbo.Principal_Municipios_View WITH (NOLOCK)";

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
							_codigo = (int)result;
						}						
					}
				}
			}
		}
		#endregion
	}
}
