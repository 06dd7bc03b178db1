/*
 * Reads rows of the SIVPP_UnidadesOrganizacionais_DadosAdicionais_View view into a read-only list,
 * using a caller-supplied filter and sort order that are inserted directly into SQL text. The Get
 * overloads all end in a data-portal fetch with FilterCriteria. ExecuteFetch builds one of three
 * queries depending on the row range, then works out TotalRowCount for paging. When a requested
 * page comes back full, it runs GetCountCommand for the real total. GetCount and
 * GetUnidadeOrganizacionalId run their own single-value commands against the same view. The Try*
 * methods turn exceptions into Mensagem results.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

using OtimizaCsla;
using OtimizaCoreSF;

using SIVPP_Mensagens;

namespace SIVPP.Library.Empresas.DadosAdicionais
{
	[Serializable()]
	public class EmpresaDadosAdicionaisViewListInfo : ReadOnlyListBase<EmpresaDadosAdicionaisViewListInfo, EmpresaDadosAdicionaisViewChildInfo>, Csla.Core.IReportTotalRowCount
	{

		#region Business Methods

		/// <summary>
		/// Set by ExecuteFetch and exposed through TotalRowCount for IReportTotalRowCount
		/// consumers.
		/// </summary>
		private int _totalRowCount;
		#endregion

		#region Factory Methods

		private EmpresaDadosAdicionaisViewListInfo()
		{ /* Require use of factory methods */ }

		public static EmpresaDadosAdicionaisViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}

		public static EmpresaDadosAdicionaisViewListInfo Get(string filter, string sortOrder)
		{
			// Row range 0,0 means no paging: every matching row is loaded.
			return Get(filter, sortOrder, 0, 0);
		}

		public static EmpresaDadosAdicionaisViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			// Always asks for a total row count; FilterParser.Parse prepares the sort text before
			// it reaches ORDER BY.
			return DataPortal.Fetch<EmpresaDadosAdicionaisViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

		public static EmpresaDadosAdicionaisViewListInfo GetByUnidadeOrganizacionalId(Guid unidadeOrganizacionalId)
		{
			return Get(FilterParser.Format("UnidadeOrganizacionalId = '{0}'", unidadeOrganizacionalId.ToString()));
		}

		public static Guid GetUnidadeOrganizacionalId(string filter)
		{
			// Returns Guid.Empty when no row matches the filter.
			return DataPortal.Execute(new GetUnidadeOrganizacionalIdCommand(filter)).UnidadeOrganizacionalId;
		}

		public static int GetCount(string filter)
		{
			return DataPortal.Execute(new GetCountCommand(filter)).Count;
		}

		/// <summary>
		/// Wraps this list in a CSLA SortedBindingList, so sorting is done on that view and this
		/// read-only list stays as it is.
		/// </summary>
		public SortedBindingList<EmpresaDadosAdicionaisViewChildInfo> GetSortedList()
		{
			return new SortedBindingList<EmpresaDadosAdicionaisViewChildInfo>(this);
		}

		#endregion
		#region Data Access
		#region Criteria
		/// <summary>
		/// Serializable so the data portal can carry it. RowStart and RowEnd are 1-based and
		/// inclusive, and RowEnd 0 means no limit.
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

		#endregion
		#region GetCountCommand
		[Serializable()]
		private class GetCountCommand : CommandBase
		{
			private string _filter = string.Empty;
			private int _count;

			public int Count
			{
				get { return _count; }
			}

			public GetCountCommand(string filter)
			{ _filter = filter; }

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
						string commandText = "SELECT count(*) FROM dbo.SIVPP_UnidadesOrganizacionais_DadosAdicionais_View WITH (NOLOCK)";
						// An empty filter counts every row in the view.
						if (_filter != string.Empty)
						{ commandText += " WHERE " + _filter; }
						cm.CommandType = CommandType.Text;
						cm.CommandText = commandText;
						object o = cm.ExecuteScalar();
						// count(*) always returns one row, so the result is normally an int, and 0
						// is kept only if nothing comes back.
						if (o != null)
						{ _count = (int) o; }
					}
				}
			}
		}
		#endregion
		#region GetUnidadeOrganizacionalIdCommand
		[Serializable()]
		private class GetUnidadeOrganizacionalIdCommand : CommandBase
		{
			private string _filter;
			private Guid _unidadeOrganizacionalId = System.Guid.Empty;

			public Guid UnidadeOrganizacionalId
			{
				get { return _unidadeOrganizacionalId; }
			}

			public GetUnidadeOrganizacionalIdCommand(string filter)
			{ _filter = filter; }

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
						string commandText = "SELECT UnidadeOrganizacionalId FROM dbo.SIVPP_UnidadesOrganizacionais_DadosAdicionais_View WITH (NOLOCK)";
						if (_filter != string.Empty)
						{ commandText += " WHERE " + _filter; }
						cm.CommandType = CommandType.Text;
						cm.CommandText = commandText;
						// ExecuteScalar takes the first column of the first row, so if several
						// rows match, only the first one the server returns is used.
						object o = cm.ExecuteScalar();
						if (o != null)
						{ _unidadeOrganizacionalId = (Guid) o; }
					}
				}
			}
		}
		#endregion



		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Events are off and read-only is lifted so that Add works during the load; both are
			// restored after the connection closes.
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

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string whereClause = string.Empty;
			if (criteria.Filter != string.Empty)
			{
				whereClause = " WHERE " + criteria.Filter;
			}
			string orderByClause = string.Empty;
			if (criteria.SortOrder != string.Empty)
			{
				orderByClause = " ORDER BY " + criteria.SortOrder;
			}
			string commandText = string.Empty;
			// RowStart 1 needs only TOP RowEnd. Any other start numbers the rows and keeps
			// RowStart through RowEnd; for example 11 and 20 return at most rows 11 to 20.
			if (criteria.RowEnd > 0)
			{
				if (criteria.RowStart == 1)
				{
					commandText = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_UnidadesOrganizacionais_DadosAdicionais_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, whereClause, orderByClause);
				}
				else
				{
					// ROW_NUMBER needs an ORDER BY inside OVER, so ORDER BY (SELECT NULL) is used
					// when no sort is given, and the row order is then up to the server.
					commandText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_UnidadesOrganizacionais_DadosAdicionais_View WITH (NOLOCK) {1}) as Result " +
						"WHERE Row >= {2} AND Row <= {3}", orderByClause != string.Empty ? orderByClause : " ORDER BY (SELECT NULL)", whereClause, criteria.RowStart, criteria.RowEnd);
				}
			}
			else
			{
				// With RowEnd at 0 or below, the filtered and sorted view is read in full.
				commandText = string.Format("SELECT * FROM dbo.SIVPP_UnidadesOrganizacionais_DadosAdicionais_View WITH (NOLOCK) {0}{1}", whereClause, orderByClause);
			}
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = commandText;
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						this.Add(EmpresaDadosAdicionaisViewChildInfo.Get(dr));
					}
				}
			}
			// Without paging, or when RowStart equals RowEnd, the total is just the rows loaded.
			_totalRowCount = this.Count;
			if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
			{
				// A full page, for example 10 rows for 11 to 20, may have more rows after it, so
				// the real total is counted with the same filter when asked for.
				if ((criteria.RowEnd - criteria.RowStart) + 1 == this.Count)
				{
					if (criteria.RetrieveTotalRowCount)
					{
						_totalRowCount = GetCount(criteria.Filter);
					}
				}
				else
				{
					// A short page is the last one. For example, 4 rows for range 11 to 20 give 4
					// + 10 = 14.
					_totalRowCount = this.Count + (criteria.RowStart - 1);
				}
			}
		}

		#region FindBy

		/// <summary>
		/// Linear scan of the loaded rows that returns the first match; it throws ArgumentException
		/// instead of returning null.
		/// </summary>
		public EmpresaDadosAdicionaisViewChildInfo FindBy(Guid unidadeOrganizacionalId)
		{
			foreach (EmpresaDadosAdicionaisViewChildInfo item in this)
			{
				if(item.UnidadeOrganizacionalId.Equals(unidadeOrganizacionalId)){
					return item;
				}
			}
			throw new ArgumentException("Elemento não encontrado na lista");
		}
		#endregion

		#endregion
		#region ReportTotalRowCount
		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}
		#endregion
		#region TryMethods
		#region TryGet
		/// <summary>
		/// Each TryGet leaves businessObject null on failure and returns the message from
		/// CatchGetBlock.
		/// </summary>
		public static OtimizaCoreSF.Mensagem TryGet(string filter,
			out EmpresaDadosAdicionaisViewListInfo businessObject
			)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			businessObject = null;
			try
			{
				businessObject = EmpresaDadosAdicionaisViewListInfo.Get(filter
				);
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}
			return mensagem;
		}
		#endregion
		#region TryGet
		public static OtimizaCoreSF.Mensagem TryGet(string filter,
			string sortOrder,
			out EmpresaDadosAdicionaisViewListInfo businessObject
			)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			businessObject = null;
			try
			{
				businessObject = EmpresaDadosAdicionaisViewListInfo.Get(filter,
					sortOrder
				);
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}
			return mensagem;
		}
		#endregion
		#region TryGet
		public static OtimizaCoreSF.Mensagem TryGet(string filter,
			string sortOrder,
			int rowStart,
			int rowEnd,
			out EmpresaDadosAdicionaisViewListInfo businessObject
			)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			businessObject = null;
			try
			{
				businessObject = EmpresaDadosAdicionaisViewListInfo.Get(filter,
					sortOrder,
					rowStart,
					rowEnd
				);
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}
			return mensagem;
		}
		#endregion
		#region TryGetByUnidadeOrganizacionalId
		public static OtimizaCoreSF.Mensagem TryGetByUnidadeOrganizacionalId(Guid unidadeOrganizacionalId,
			out EmpresaDadosAdicionaisViewListInfo businessObject
			)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			businessObject = null;
			try
			{
				businessObject = EmpresaDadosAdicionaisViewListInfo.GetByUnidadeOrganizacionalId(unidadeOrganizacionalId
				);
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}
			return mensagem;
		}
		#endregion
		#region TryGetCount
		/// <summary>
		/// Count stays 0 when the command fails, and the error is reported in the returned message.
		/// </summary>
		public static OtimizaCoreSF.Mensagem TryGetCount(string filter,
			out System.Int32 count
			)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			count = 0;
			try
			{
				count = EmpresaDadosAdicionaisViewListInfo.GetCount(filter
				);
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}
			return mensagem;
		}
		#endregion
		#endregion
	}
}
