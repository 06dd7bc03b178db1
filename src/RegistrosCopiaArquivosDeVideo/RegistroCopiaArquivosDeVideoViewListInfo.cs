using System;
using System.ComponentModel;
using Csla;
using System.Data.SqlClient;
using Csla.Data;
using System.Data;
using TalberiaCsla;
using TalberiaCoreSF;
using System.Linq.Expressions;
using System.Security.Permissions;
using Csla.Core;
using Talberia;

namespace SIVPP.Library.RegistrosCopiaArquivosDeVideo
{
	/// <summary>
	/// Classe ReadOnly que realiza o retorno de uma lista de objetos da Classe que representa os dados 
	/// Verifica se o usuário possui acesso as regras de negócio.
	/// </summary>
	[Serializable()]
	public class RegistroCopiaArquivosDeVideoViewListInfo : ReadOnlyListBase<RegistroCopiaArquivosDeVideoViewListInfo, RegistroCopiaArquivosDeVideoViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		#region Factory Methods

		/// <summary>
		/// Construtor padrão.
		/// </summary>
		private RegistroCopiaArquivosDeVideoViewListInfo()
		{ }

		/// <summary>
		/// Obtém lista de objetos da classe RegistroCopiaArquivosDeVideoViewListInfo passando parâmetros.
		/// </summary>
		/// <param name="filter">Filtro</param>
		/// <returns>Lista de objetos da classe RegistroCopiaArquivosDeVideoViewListInfo.</returns>
		public static RegistroCopiaArquivosDeVideoViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}

		/// <summary>
		/// Obtém lista de objetos da classe RegistroCopiaArquivosDeVideoViewListInfo passando parâmetros.
		/// </summary>
		/// <param name="filter">Filtro</param>
		/// <param name="sortOrder">Ordenação do resultado.</param>
		/// <returns>Lista de objetos da classe RegistroCopiaArquivosDeVideoViewListInfo.</returns>
		public static RegistroCopiaArquivosDeVideoViewListInfo Get(string filter, string sortOrder)
		{
			return Get(filter, sortOrder, 0, 0);
		}

		/// <summary>
		/// Obtém lista de objetos da classe RegistroCopiaArquivosDeVideoViewListInfo passando parâmetros.
		/// </summary>
		/// <param name="filter">Filtro</param>
		/// <param name="sortOrder">Ordenação do resultado.</param>
		/// <param name="rowStart">Row Inicial.</param>
		/// <param name="rowEnd">Row Final.</param>
		/// <returns>Lista de objetos da classe RegistroCopiaArquivosDeVideoViewListInfo.</returns>
		public static RegistroCopiaArquivosDeVideoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			return DataPortal.Fetch<RegistroCopiaArquivosDeVideoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

		/// <summary>
		/// [Sobrescrever para uso da propriedade GetById]
		/// Obtém lista de objetos da classe RegistroCopiaArquivosDeVideoViewListInfo por Id
		/// </summary>
		/// <param name="id">Id do objeto que será feita a busca.</param>
		/// <returns>Lista de objetos da classe RegistroCopiaArquivosDeVideoViewListInfo</returns>
		public static RegistroCopiaArquivosDeVideoViewListInfo GetById(Guid id)
		{
			return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
		}
        
		/// <summary>
		/// [Sobrescrever para uso da propriedade GetId]
		/// Obtém o Id do registro que atende ao filtro informado.
		/// </summary>
		/// <param name="filter">Filtro</param>
		/// <returns>Id do registro encontrado.</returns>
		public static Guid GetId(string filter)
		{
			return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
		}

		/// <summary>
		/// [Sobrescrever para uso da propriedade GetCount]
		/// Obtém a quantidade de registros que atendem ao filtro informado.
		/// </summary>
		/// <param name="filter">Filtro</param>
		/// <returns>Quantidade de registros.</returns>
		public static int GetCount(string filter)
		{
			return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
		}

		/// <summary>
		/// Verifica se o usuário do sistema possui acesso ao objeto de negócio.
		/// </summary>
		/// <returns>Possui acesso</returns>
		public static bool CanGetObject()
		{
			return Csla.ApplicationContext.User.IsInRole("RegistroCopiaArquivosDeVideoViewListInfoGet");
		}

		/// <summary>
		/// Obtém SortedBindingList do resultado
		/// </summary>
		/// <returns>Retorna SortedBindingList do resultado</returns>
		public SortedBindingList<RegistroCopiaArquivosDeVideoViewChildInfo> GetSortedList()
		{
		    return new SortedBindingList<RegistroCopiaArquivosDeVideoViewChildInfo>(this);
		}

		#endregion

		#region Server-Side Code

		/// <summary>
		/// Realiza as regras de negócio e faz a transferência da classe de acesso a dados para  objeto RegistroCopiaArquivosDeVideoViewListInfo.
		/// Este método permite somente operações de busca dos dados.
		/// </summary>
		/// <param name="args">Variável do tipo FilterCriteria contendo os filtros para a DataTable.</param>
		private void DataPortal_Fetch(FilterCriteria args)
		{
	        RaiseListChangedEvents = false;            
	        IsReadOnly = false;
	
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
		
				ExecuteFetch(cn, args);
			}

			IsReadOnly = true;
	        RaiseListChangedEvents = true;
		}

        /// <summary>
		/// Realiza a ação de buscar os dados.
        /// </summary>
        /// <param name="cn">Conexão com a base de dados.</param>
        /// <param name="criteria">Variável do tipo FilterCriteria contendo os filtros para a DataTable.</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string filter = string.Empty;
			if(criteria.Filter != string.Empty)
			{
				filter = @" WHERE "+criteria.Filter;
			}

			string sortOrder = string.Empty;
			if(criteria.SortOrder != string.Empty)
			{
				sortOrder = @" ORDER BY "+criteria.SortOrder;
			}

			string sqlCommandSelectRowNumber = string.Empty;
			if(criteria.RowEnd > 0)
			{
					if(criteria.RowStart == 1)
					{
						sqlCommandSelectRowNumber = string.Format(@"SELECT TOP {0} * FROM dbo.SIVPP_RegistroCopiaArquivosDeVideo_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
					}
					else
					{
						sqlCommandSelectRowNumber = string.Format(@"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_RegistroCopiaArquivosDeVideo_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
					}
			}
			else
			{
				sqlCommandSelectRowNumber = string.Format(@"SELECT * FROM dbo.SIVPP_RegistroCopiaArquivosDeVideo_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
			}
			
			using(SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = sqlCommandSelectRowNumber;
				using (var dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						this.Add(RegistroCopiaArquivosDeVideoViewChildInfo.Get(dr));
					}
				}
			}

			if(criteria.RowEnd > 0)
			{
				if (criteria.RetrieveTotalRowCount)
				{
					this._totalRowCount = GetCount(criteria.Filter);
				}
			}
			else
			{
				this._totalRowCount = this.Count;
			}
		}

		/// <summary>
		/// Retorna a linha de acordo com o Id informado.
		/// </summary>
		/// <param name="id">Id do objeto que será feita a busca.</param>
		/// <returns>Objeto encontrado na lista.</returns>
		public RegistroCopiaArquivosDeVideoViewChildInfo FindBy(Guid id)
		{
			foreach (RegistroCopiaArquivosDeVideoViewChildInfo item in this)
			{
				if (item.Id.Equals(id))
				{
					return item;
				}
			}
			throw new ArgumentException("Elemento não encontrado na lista");
		}
        
        /// <summary>
        /// Total de linhas retornada.
        /// </summary>
        private int _totalRowCount;

        /// <summary>
        /// Total de linhas retornada.
        /// </summary>
        /// <returns>Total de linhas retornada</returns>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

		#endregion

		#region Try Methods

		/// <summary>
		/// Método que faz o tratamento de erros para a tentativa de usar o Get(filter).
		/// </summary>
		/// <param name="filter">Filtro</param>
		/// <param name="businessObject">Objeto tentado.</param>
		/// <returns>Mensagem</returns>
		public static Mensagem TryGet(string filter, out RegistroCopiaArquivosDeVideoViewListInfo businessObject)
		{
			Mensagem message = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = Get(filter);
			}
			catch (Exception ex)
			{
	            ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
			}
			
			return message;
		}

		/// <summary>
		/// Método que faz o tratamento de erros para a tentativa de usar o Get(filter, sortOrder).
		/// </summary>
		/// <param name="filter">Filtro</param>
		/// <param name="sortOrder">Ordenação do resultado.</param>
		/// <param name="businessObject">Objeto tentado.</param>
		/// <returns>Mensagem</returns>
		public static Mensagem TryGet(string filter, string sortOrder, out RegistroCopiaArquivosDeVideoViewListInfo businessObject)
		{
			Mensagem message = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = Get(filter, sortOrder);
			}
			catch (Exception ex)
			{
	            ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
			}
			
			return message;
		}

		/// <summary>
		/// Método que faz o tratamento de erros para a tentativa de usar o Get(filter, sortOrder, rowStart, rowEnd).
		/// </summary>
		/// <param name="filter">Filtro</param>
		/// <param name="sortOrder">Ordenação do resultado.</param>
		/// <param name="rowStart">Row Inicial.</param>
		/// <param name="rowEnd">Row Final.</param>
		/// <param name="businessObject">Objeto tentado.</param>
		/// <returns>Mensagem</returns>
		public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out RegistroCopiaArquivosDeVideoViewListInfo businessObject)
		{
			Mensagem message = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = Get(filter, sortOrder, rowStart, rowEnd);
			}
			catch (Exception ex)
			{
	            ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
			}
			
			return message;
		}

		/// <summary>
		/// [Sobrescrever para uso da propriedade GetById]
		/// Método que faz o tratamento de erros para a tentativa de usar o GetById(Guid id).
		/// </summary>
		/// <param name="id">Id do objeto que será feita a busca.</param>
		/// <param name="businessObject">Objeto tentado.</param>
		/// <returns>Mensagem</returns>
		public static Mensagem TryGetById(Guid id, out RegistroCopiaArquivosDeVideoViewListInfo businessObject)
		{
			Mensagem message = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = GetById(id);
			}
			catch (Exception ex)
			{
	            ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
			}
			
			return message;
		}

		public static Mensagem TryGetUltimoRegistro(Guid empresaId, out RegistroCopiaArquivosDeVideoViewListInfo businessObject)
		{
			Mensagem message = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = RegistroCopiaArquivosDeVideoViewListInfo.Get(string.Format("EmpresaId = '{0}' AND CopiarApenasVideosVinculados = 0", empresaId), "RegistroDataHora desc", 1, 1);
			}
			catch (Exception ex)
			{
	            ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
			}
			
			return message;
		}

		/// <summary>
		/// Método que faz o tratamento de erros para a tentativa de usar o GetCount(filter, out count).
		/// </summary>
		/// <param name="filter">Filtro</param>
		/// <param name="count">Total de itens no resultado.</param>
		/// <returns>Mensagem</returns>
		public static Mensagem TryGetCount(string filter, out int count)
		{
			Mensagem message = new Mensagem();
			count = 0;
			try
			{
				count = GetCount(filter);
			}
			catch (Exception ex)
			{
	            ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
			}
			
			return message;
		}
		#endregion


		#region Filter Criteria

        /// <summary>
        /// Classe representativa de filtro (FilterCriteria)
        /// </summary>
		[Serializable]
		private class FilterCriteria
		{
			public int RowStart;
			public int RowEnd;
	        public string Filter = string.Empty;
			public string SortOrder = string.Empty;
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

		#endregion
		
		#region Command Objects

		/// <summary>
		/// Comando que obtém a quantidade de registros que atendem ao filtro.
		/// </summary>
		[Serializable]
		private class GetCountCommand : CommandBase
		{
		    private string _filter = string.Empty;
		    private int _count;

		    public GetCountCommand(string filter)
			{
				_filter = filter;
			}

		    /// <summary>
		    /// quantidade de registros que possui no método que o filtro é aplicado na tabela.
		    /// </summary>
		    public int Count
		    {
		        get
		        {
		            return _count;
		        }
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
						string sqlCommand = @"SELECT count(*) FROM dbo.SIVPP_RegistroCopiaArquivosDeVideo_View WITH (NOLOCK)";

						if(_filter != string.Empty)
						{
							sqlCommand += @" WHERE " + _filter;
						}
						cm.CommandType = CommandType.Text;
						cm.CommandText = sqlCommand;
						var result = cm.ExecuteScalar();
						if(result != null)
						{
							_count = (int) result;
						}
					}				
				}
			}
		}

		
		/// <summary>
		/// Comando que obtém o Id do registro que atende ao filtro.
		/// </summary>
		[Serializable]
		private class GetIdCommand : CommandBase
		{
		    private Guid _id = Guid.Empty;
		    private string _filter;

		    public GetIdCommand(string filter)
			{
				_filter = filter;
			}

		    /// <summary>
		    /// Id do campo solicitado.
		    /// </summary>
		    public Guid Id
		    {
		        get
		        {
		            return _id;
		        }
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
						string sqlCommand = @"SELECT Id FROM dbo.SIVPP_RegistroCopiaArquivosDeVideo_View WITH (NOLOCK)";

						if(_filter != string.Empty)
						{
							sqlCommand += @" WHERE " + _filter;
						}
						cm.CommandType = CommandType.Text;
						cm.CommandText = sqlCommand;
						var result = cm.ExecuteScalar();
						if(result != null)
						{
							_id = (Guid) result;
						}				
					}				
				}
			}
		}
		#endregion
	}
}
