/*
 * Loads rows of the dbo.SIVPP_RelatorioInspecoesReprovadas_View view into a read-only list,
 * optionally filtered, sorted and paged, and answers count and NumeroOs lookups against the same
 * view. Each Get overload reduces to Get(filter, sortOrder, rowStart, rowEnd), which sends a
 * FilterCriteria through DataPortal.Fetch to DataPortal_Fetch. DataPortal_Fetch opens a connection
 * and hands it to ExecuteFetch, which composes the SQL text and adds one child per row. The
 * ISearchBase overloads take their filter from the search object's GetFilter(). GetCount and
 * GetNumeroOs run their own command objects, each opening its own connection, and ExecuteFetch
 * calls GetCount for the total when paging.
 */
using System;

using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Relatorio.InspecoesReprovadas
{
	[Serializable()]
	public partial class InspecoesReprovadasViewListInfo 
		: ReadOnlyListBase<InspecoesReprovadasViewListInfo, InspecoesReprovadasViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		#region Contructors

		/// <summary>
		/// Private so instances come only from the static Get methods through the data portal.
		/// </summary>
		private InspecoesReprovadasViewListInfo()
		{ 
			/* require use of factory methods */ 
		}

		#endregion

		#region Factory Methods

		public static InspecoesReprovadasViewListInfo Get(OtimizaCsla.ISearchBase searchObject)
		{
			return Get(searchObject.GetFilter(), string.Empty);
		}

		public static InspecoesReprovadasViewListInfo Get(OtimizaCsla.ISearchBase searchObject, string sortOrder)
		{
			return Get(searchObject.GetFilter(), sortOrder);
		}

		public static InspecoesReprovadasViewListInfo Get(OtimizaCsla.ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
		{
			return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
		}

		/// <summary>
		/// Returns a sortable view over this list, so sorting the view leaves this list's own order
		/// unchanged.
		/// </summary>
		public SortedBindingList<InspecoesReprovadasViewChildInfo> GetSortedList()
		{
			return new SortedBindingList<InspecoesReprovadasViewChildInfo>(this);
		}

		public static int GetCount(OtimizaCsla.ISearchBase searchObject)
		{
			return GetCount(searchObject.GetFilter());
		}

		public static string GetNumeroOs(OtimizaCsla.ISearchBase searchObject)
		{
			return GetNumeroOs(searchObject.GetFilter());
		}

		public static InspecoesReprovadasViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}

		public static int GetCount(string filter)
		{
			return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
		}

		public static string GetNumeroOs(string filter)
		{
			return DataPortal.Execute<GetNumeroOsCommand>(new GetNumeroOsCommand(filter)).NumeroOs;
		}

		/// <summary>
		/// Passing 0 for both rows makes RowEnd 0, so ExecuteFetch reads every matching row
		/// unpaged.
		/// </summary>
		public static InspecoesReprovadasViewListInfo Get(string filter, string sortOrder)
		{
			return Get(filter, sortOrder, 0, 0);
		}

		public static InspecoesReprovadasViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			// The sort order goes through FilterParser.Parse before it reaches SQL, and a total
			// row count is always requested, so a paged fetch also runs a count query.
			return DataPortal.Fetch<InspecoesReprovadasViewListInfo>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}


		#endregion

		#region Criteria

		/// <summary>
		/// Carries the fetch arguments across the data portal, hence Serializable. A RowEnd of 0 or
		/// less turns paging off, and RowStart is only read when RowEnd is positive.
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

		#region Data Access

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// List-changed events are muted and the read-only lock is lifted while rows are added,
			// then both are restored after the fetch completes.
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
						// A failure to open the connection is rewrapped together with the
						// connection as a DatabaseConnectionException; errors from the query
						// itself pass through unwrapped.
						throw new DatabaseConnectionException(cn, ex);
				}
				ExecuteFetch(cn, criteria);
			}

			IsReadOnly = true;
			RaiseListChangedEvents = true;
		} 

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{

			string strFilter = string.Empty;
			// Filter and SortOrder are raw SQL fragments placed after WHERE and ORDER BY; an empty
			// value drops that clause entirely.
			if (criteria.Filter != string.Empty)
			{
				strFilter = string.Format(" WHERE {0}", criteria.Filter);
			}

			string strSortOrder = string.Empty;
			if (criteria.SortOrder != string.Empty)
			{
				strSortOrder = string.Format(" ORDER BY {0}", criteria.SortOrder);
			}

			string strSql = string.Empty;
			if (criteria.RowEnd > 0 )
			{
				// A window that starts at row 1 needs no numbering: TOP RowEnd with the normal
				// WHERE and ORDER BY gives rows 1 through RowEnd.
				if (criteria.RowStart == 1)
				{
					strSql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_RelatorioInspecoesReprovadas_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, strFilter, strSortOrder);
				}
				else
				{
						// Any other start numbers the rows with ROW_NUMBER over the sort order and
						// keeps rows RowStart to RowEnd, so RowStart 11 and RowEnd 20 give rows 11
						// to 20. ROW_NUMBER requires an ORDER BY, so with no sort order ORDER BY
						// (SELECT NULL) is used, which gives an arbitrary numbering.
						strSql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_RelatorioInspecoesReprovadas_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}"
					, strSortOrder != string.Empty ? strSortOrder : " ORDER BY (SELECT NULL)"
					, strFilter
					, criteria.RowStart
					, criteria.RowEnd);
				}
			}
			else
			{
				// Without paging, every matching row is read.
				strSql = string.Format("SELECT * FROM dbo.SIVPP_RelatorioInspecoesReprovadas_View WITH (NOLOCK) {0}{1}", strFilter, strSortOrder);
			}
			
			using (var cmd = cn.CreateCommand())
			{
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = strSql;
				using (var dr = new SafeDataReader(cmd.ExecuteReader()))
				{
					while (dr.Read())
					{
						// Each row becomes a child built from the reader; Add succeeds only
						// because DataPortal_Fetch cleared IsReadOnly.
						Add(InspecoesReprovadasViewChildInfo.Get(dr));
					}
				}
			}

			// A paged fetch holds only one page, so the total comes from a separate count with the
			// same filter; an unpaged fetch already holds every row, so its own Count is the
			// total.
			if (criteria.RowEnd > 0 )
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
		#endregion

		#region Additional Command Objects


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
					using (var cmd = cn.CreateCommand())
					{
						string strSql = "SELECT count(*) FROM dbo.SIVPP_RelatorioInspecoesReprovadas_View WITH (NOLOCK)";
						if (_filter != string.Empty)
						{
							strSql += " WHERE " + _filter;
						}
						cmd.CommandType = CommandType.Text;
						cmd.CommandText = strSql;
						object result = cmd.ExecuteScalar();
						// count(*) comes back as an int; if nothing is returned, the count stays
						// 0.
						if (result != null)
							_count = (int)result;
					}
				}
			}
		}

		[Serializable()]
		private class GetNumeroOsCommand : CommandBase
		{
			private string _filter;

			private string _numeroOs = string.Empty;
			public string NumeroOs
			{
				get { return _numeroOs; }
			}

			public GetNumeroOsCommand(string filter)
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
					using (var cmd = cn.CreateCommand())
					{
						string strSql = "SELECT NumeroOs FROM dbo.SIVPP_RelatorioInspecoesReprovadas_View WITH (NOLOCK)";
						if (_filter != string.Empty)
						{
							strSql += " WHERE " + _filter;
						}
						cmd.CommandType = CommandType.Text;
						cmd.CommandText = strSql;
						// ExecuteScalar returns the first column of the first row, so with several
						// matches only one row in an unspecified order is used. With no match the
						// result is null and NumeroOs stays empty.
						object result = cmd.ExecuteScalar();
						if (result != null)
							_numeroOs = (string)result;
					}
				}
			}
		}
		#endregion

	}
}
