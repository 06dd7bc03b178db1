using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.Descontaminadores
{
	/// <summary>
	/// Linhas de DescontaminadorListValue_View de todos os Descontaminadors.
	/// </summary>
	[Serializable()]
    public class DescontaminadorListValueViewListInfo : ReadOnlyListBase<DescontaminadorListValueViewListInfo, DescontaminadorListValueViewChildInfo>, Csla.Core.IReportTotalRowCount
    {

        #region Events

        #endregion

        #region Factory Methods

        /// <summary>
        /// Cria um list dos Descontaminadors da view dbo.SIVPP_DescontaminadoresListValue_View de acordo com o objeto de pesquisa.
        /// </summary>
        /// <param name="searchObject">Objeto de pesquisa que será processado.</param>
        /// <returns>Uma lista com os Descontaminadors.</returns>
		public static DescontaminadorListValueViewListInfo Get(ISearchBase searchObject)
        {
            return Get(searchObject.GetFilter(), string.Empty);
        }

		/// <summary>
		/// Reúne todos os descontaminadors do banco de dados.
		/// </summary>
		/// <param name="searchObject">Objeto de pesquisa que será processado.</param>
		/// <param name="sortOrder">Ordenação dos descontaminadors.</param>
		/// <returns>Uma coleção de objetos DescontaminadorListValueViewListInfo</returns>
		public static DescontaminadorListValueViewListInfo Get(ISearchBase searchObject, string sortOrder)
		{
			return Get(searchObject.GetFilter(), sortOrder);
		}

		/// <summary>
		/// Reúne os descontaminadors do banco de dados.
		/// </summary>
		/// <param name="searchObject">Objeto de pesquisa que será processado.</param>
		/// <param name="sortOrder">Ordenação dos descontaminadors.</param>
		/// <param name="rowStart">Linha inicial da paginação</param>
		/// <param name="rowEnd">Linha final da paginação</param>
		/// <returns>Uma coleção de objetos DescontaminadorListValueViewListInfo</returns>
		public static DescontaminadorListValueViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
		{
			return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
		}

        public SortedBindingList<DescontaminadorListValueViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<DescontaminadorListValueViewChildInfo>(this);
        }

        /// <summary>
        /// Recupera quantidade de registros da consulta.
        /// </summary>
        /// <param name="searchObject">Objeto de pesquisa que será processado.</param>
        /// <returns>Quantidade de registros existentes na view</returns>
        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Recupera o Id da última linha da consulta
        /// </summary>
        /// <param name="searchObject">Objeto de pesquisa que será processado.</param>
        /// <returns>Id da última linha da consulta</returns>
        public static Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }

		private DescontaminadorListValueViewListInfo()
        { /* require use of factory method */ }

        /// <summary>
        /// Cria um list de Descontaminadors de acordo filtro informado
        /// </summary>
        /// <returns>Uma lista com Descontaminadors.</returns>
		private static DescontaminadorListValueViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static int GetCount(string filter)
        {
            GetCountCommand command = DataPortal.Execute(new GetCountCommand(filter));
            return command.Count;
        }

        private static Guid GetId(string filter)
        {
            GetIdCommand command = DataPortal.Execute(new GetIdCommand(filter));
            return command.Id;
        }

        /// <summary>
        /// Cria um list de Descontaminadors de acordo com parametros informados.
        /// </summary>
        /// <returns>Uma lista com Descontaminadors.</returns>
		private static DescontaminadorListValueViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

		private static DescontaminadorListValueViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			return DataPortal.Fetch<DescontaminadorListValueViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

        #endregion

		#region Data Access

		[Serializable]
		private class FilterCriteria
		{
			public int RowStart = 0;
			public int RowEnd = 0;
			public bool RetrieveTotalRowCount = false;
			public string Filter = string.Empty;
			public string SortOrder = string.Empty;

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
		/// Recupera as linhas do banco de dados e cria o list com os Descontaminadors.
		/// </summary>
		/// <param name="criteria">FilterCriteria</param>
		private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;
            using (var cn = new SqlConnection(Database.SivppConnection))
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

        /// <summary>
        /// Recupera as linhas do banco de dados e cria o list com os Descontaminadors.
        /// </summary>
        /// <param name="cn">Conexão ativa com o banco de dados.</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filterCondition = string.Empty;
            if (criteria.Filter != string.Empty)
                filterCondition = " WHERE " + criteria.Filter;

			string orderByCondition = string.Empty;
			if (criteria.SortOrder != string.Empty)
				orderByCondition = " ORDER BY " + criteria.SortOrder;

			string commandText = string.Empty;
			if (criteria.RowEnd > 0)
			{
				if (criteria.RowStart == 1)
				{
					commandText = String.Format("SELECT TOP {0} * FROM dbo.SIVPP_DescontaminadoresListValue_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filterCondition, orderByCondition);
				}
				else
				{
					commandText = String.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_DescontaminadoresListValue_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", orderByCondition != string.Empty ? orderByCondition : " ORDER BY (SELECT NULL)", filterCondition, criteria.RowStart, criteria.RowEnd);
				}
			}
			else
			{
				commandText = String.Format("SELECT * FROM dbo.SIVPP_DescontaminadoresListValue_View WITH (NOLOCK) {0}{1}", filterCondition, orderByCondition);

			}




			using (var cmd = cn.CreateCommand())
			{
				cmd.CommandType = System.Data.CommandType.Text;
				cmd.CommandText = commandText;					
				using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
				{
					while (dr.Read())
					{
						{
							this.Add(DescontaminadorListValueViewChildInfo.Get(dr));
						}
					}
				}
			}

			if (criteria.RowEnd > 0)
			{
				// Retorna a contagem total anterior ao filtro por linha
				if (criteria.RetrieveTotalRowCount)
					_totalRowCount = GetCount(criteria.Filter);
			}
			else
			{
				_totalRowCount = this.Count;
			}
        }


		public DescontaminadorListValueViewChildInfo FindBy(Guid id)
		{
			foreach (DescontaminadorListValueViewChildInfo Descontaminador in this)
			{
				if (Descontaminador.Id.Equals(id))
				{
					return Descontaminador;
				}
			}
			throw new ArgumentException("Elemento não encontrado na lista");
		} 

		#region Command classes

		[Serializable()]
		private class GetCountCommand : CommandBase
		{
			private int _count;
			public int Count { get { return _count; } }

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
					catch (Exception ex)
					{
						throw new DatabaseConnectionException(cn, ex);
					}

					using (SqlCommand cmd = cn.CreateCommand())
					{
						string filterCondition = "SELECT count(*) FROM dbo.SIVPP_DescontaminadoresListValue_View WITH (NOLOCK)";
						if (_filter != string.Empty)
							filterCondition = filterCondition + " WHERE " + _filter;

						cmd.CommandType = System.Data.CommandType.Text;
						cmd.CommandText = filterCondition;

						object value = cmd.ExecuteScalar();
						if (value != null)
							_count = (int)value;
					}
				}
			}
		}

		[Serializable()]
		private class GetIdCommand : CommandBase
		{
			private Guid _id = Guid.Empty;
			public Guid Id { get { return _id; } }

			private string _filter;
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

					using (SqlCommand cmd = cn.CreateCommand())
					{
						string filterCondition = "SELECT Id FROM dbo.SIVPP_DescontaminadoresListValue_View WITH (NOLOCK)";
						if (_filter != string.Empty)
							filterCondition = filterCondition + " WHERE " + _filter;

						cmd.CommandType = System.Data.CommandType.Text;
						cmd.CommandText = filterCondition;

						object value = cmd.ExecuteScalar();
						if (value != null)
							_id = (Guid)value;
					}
				}
			}
		}

		#endregion

        #endregion

        #region TotalPages

        private int _totalRowCount;

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Métodos Custom

        public static DescontaminadorListValueViewListInfo GetById(Guid id)
        {
			string filter = FilterParser.Format("Id = '{0}'", id.ToString());
            return Get(filter);
        }

        #endregion

		#region Métodos Partial
		
		public static DescontaminadorListValueViewListInfo GetByRegistroRazaoSocial(string filtro)
		{
			string filter = FilterParser.Format("NumeroRegistro like '%{0}%' OR RazaoSocial like '%{0}%'", filtro);
			return Get(filter);
		}        

		public static DescontaminadorListValueViewListInfo GetByRazaoSocial(string filtro)
		{
			string filter = FilterParser.Format("RazaoSocial = '{0}'", filtro);
			return Get(filter);
		}

		#endregion
	}
}
