using System;
using System.Data;
using System.Data.SqlClient;
using SIVPP_Mensagens;
using Otimiza;
using System.ComponentModel;
using Csla;
using Csla.Data;
using Csla.Validation;
using SIVPP.Library;
using PrincipalLibrary;

namespace SIVPP.Library.ProcessoFotografico
{
	/// <summary>
	/// ProcessoFotograficoViewListInfo (read only list).<br/>
	/// This is a generated <see cref="ProcessoFotograficoViewListInfo"/> business object.
	/// </summary>
	/// <remarks>
	/// This class is a read only collection.
	/// O objeto-filho é o objeto <see cref="ProcessoFotograficoViewChildInfo"/>.
	/// </remarks>
	[Serializable]
	public class ProcessoFotograficoViewListInfo
		: ReadOnlyListBase<ProcessoFotograficoViewListInfo, ProcessoFotograficoViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		#region Collection Business Methods

		private int _totalRowCount = 0;

		/// <summary>
		/// Construtor de classe "de escopo privado" marcado para uso
		/// apenas pelos factory methods.
		/// </summary>
		/// <remarks>
		/// Como a classe limita o uso de Factory Methods então 
		/// este construtor é definido como "privado" para que ninguém mais
		/// o utilize.
		/// </remarks>
		private ProcessoFotograficoViewListInfo()
		{
		}

		#endregion

		#region Factory Methods

		[Serializable()]
		private class FilterCriteria
		{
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

			public string Filter = string.Empty;
			public string SortOrder = string.Empty;
		}

		/// <summary>
		/// Retorna o objeto-coleção <see cref="ProcessoFotograficoViewListInfo"/>.
		/// </summary>
		/// <returns>Uma referência ao objeto-coleção solicitado.</returns>
		public static ProcessoFotograficoViewListInfo Get()
		{
			return Get(string.Empty, string.Empty);
		}

		/// <summary>
		/// Retorna o objeto-coleção <see cref="ProcessoFotograficoViewListInfo"/>
		/// com um critério de filtro.
		/// </summary>
		/// <returns>Uma referência ao objeto-coleção solicitado.</returns>
		public static ProcessoFotograficoViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}

		/// <summary>
		/// Retorna o objeto-coleção <see cref="ProcessoFotograficoViewListInfo"/>
		/// com um critério de filtro e um critério de ordenação.
		/// </summary>
		/// <returns>Uma referência ao objeto-coleção solicitado.</returns>
		public static ProcessoFotograficoViewListInfo Get(string filter, string sortOrder)
		{
			return DataPortal.Fetch<ProcessoFotograficoViewListInfo>(
				new FilterCriteria(filter, sortOrder, 0, 0, false));
		}

		/// <summary>
		/// Retorna o objeto-coleção <see cref="ProcessoFotograficoViewListInfo"/>
		/// com um critério de filtro, um critério de ordenação
		/// e critérios de paginação de resultado.
		/// </summary>
		/// <param name="filter">Campo para filtragem</param>
		/// <param name="sortOrder">Campo para ordenação</param>
		/// <param name="rowStart">Linha inicial</param>
		/// <param name="rowEnd">Linha final</param>
		/// <returns>Uma referência ao objeto-coleção solicitado.</returns>
		public static ProcessoFotograficoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			if (rowStart == 0) throw new Exception("RowStart deve ser maior que 0");
			if (rowEnd < rowStart) throw new Exception("RowEnd deve ser maior que RowStart");
			if (sortOrder == string.Empty) throw new Exception("SortOrder deve ser informado");
			return DataPortal.Fetch<ProcessoFotograficoViewListInfo>(
				new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
		}

		/// <summary>
		/// Retorna a coleção como um obj System.ComponentModel.BindingList(Of T).
		/// </summary>
		public SortedBindingList<ProcessoFotograficoViewChildInfo> GetSortedList()
		{
			return new SortedBindingList<ProcessoFotograficoViewChildInfo>(this);
		}

		#endregion

		#region Retrieve Total item
		/// <summary>
		/// Retorna a quantidade total de registros.
		/// </summary>
		/// <returns>A quantidade de registros.</returns>
		public static int GetCount()
		{
			return GetCount(string.Empty);
		}

		/// <summary>
		/// Retorna a quantidade de registros com base no critério solicitado.
		/// </summary>
		/// <returns>A quantidade de registros.</returns>
		public static int GetCount(string filter)
		{
			GetCountCommand result = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
			return result.Count;
		}

		#region GetCount Command Method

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
					cn.Open();
					using (SqlCommand cm = cn.CreateCommand())
					{
						string commandText = "SELECT count(*) FROM dbo.ProcessosFotograficosView WITH (NOLOCK)";
						if (_filter != string.Empty)
							commandText += " WHERE " + _filter;
						cm.CommandType = CommandType.Text;
						cm.CommandText = commandText;

						object obj = cm.ExecuteScalar();
						if (obj != null) _count = (int)obj;
					}
				}
			}
		}

		#endregion

		#endregion

		#region Get Item
		/// <summary>
		/// Retorna o valor para o campo Id selecionado com base no filtro.
		/// </summary>
		/// <returns>Uma referência ao objeto solicitado.</returns>
		public static int GetId(string filter)
		{
			GetIdCommand result = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
			return result.Id;
		}

		#region GetId Command Method

		[Serializable()]
		private class GetIdCommand : CommandBase
		{
			private int _id;
			public int Id { get { return _id; } }

			private string _filter;
			public GetIdCommand(string filter)
			{
				_filter = filter;
			}

			protected override void DataPortal_Execute()
			{
				using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
				{
					cn.Open();
					using (SqlCommand cm = cn.CreateCommand())
					{
						string commandText = "SELECT Id FROM dbo.ProcessosFotograficosView WITH (NOLOCK)";
						if (_filter != string.Empty)
							commandText += " WHERE " + _filter;
						cm.CommandType = CommandType.Text;
						cm.CommandText = commandText;

						object obj = cm.ExecuteScalar();
						if (obj != null) _id = (int)obj;
					}
				}
			}
		}

		#endregion
		#endregion

		#region Data Access

		/// <summary>
		/// Load da coleção
		/// </summary>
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

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string filter = string.Empty;
			if (criteria.Filter != string.Empty)
				filter = " WHERE " + criteria.Filter;
			string order = string.Empty;
			if (criteria.SortOrder != string.Empty)
				order = " ORDER BY " + criteria.SortOrder;
			string commandText = string.Empty;
			if (criteria.RowEnd > 0)
				commandText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ProcessosFotograficosView WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
					order, filter, criteria.RowStart, criteria.RowEnd);
			else
				commandText = string.Format("SELECT * FROM dbo.ProcessosFotograficosView WITH (NOLOCK) {0}{1}", filter, order);
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = commandText;

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						this.Add(ProcessoFotograficoViewChildInfo.Get(dr));
					}
				}
			}

			if (criteria.RowEnd > 0)
			{
				if (criteria.RetrieveTotalRowCount)
					_totalRowCount = GetCount(criteria.Filter);
			}
			else
				_totalRowCount = this.Count;
		}

		#endregion

		#region Find Item
		/// <summary>
		/// Localiza item no objeto-coleção <see cref="ProcessoFotograficoViewListInfo"/>
		/// </summary>
		/// <returns>Uma referência ao objeto solicitado.</returns>
		public ProcessoFotograficoViewChildInfo FindBy(int id)
		{
			foreach (ProcessoFotograficoViewChildInfo item in this)
			{
				if (item.Id == id)
				{
					return item;
				}
			}
			throw new ArgumentException("Elemento não encontrado na lista");
		}
		#endregion

		public int TotalRowCount
		{
			get
			{
				return _totalRowCount;
			}
		}


		public static ProcessoFotograficoViewListInfo GetByOrdemServicoId(int ordemServicoId)
		{
			return Get(string.Format("OrdemServicoId = '{0}'", ordemServicoId));
		}
	}
}
