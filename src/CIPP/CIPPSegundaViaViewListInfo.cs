/*
 * Loads read-only lists of CIPPSegundaViaViewChildInfo items from the SIVPP_CIPPSegundasVias_View
 * view, filtered, sorted and optionally paged. Every static Get overload ends in one
 * DataPortal.Fetch with a FilterCriteria. DataPortal_Fetch opens the connection, and ExecuteFetch
 * builds SQL text from the filter, sort and row range and reads each row into a child item. Two
 * nested commands run on their own through DataPortal.Execute: one counts matching rows, which
 * serves GetCount and the paged total, and the other reads a single Id.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Core;
using TalberiaCsla;

namespace SIVPP.Library.CIPP
{
	[Serializable]
	public class CIPPSegundaViaViewListInfo : ReadOnlyListBase<CIPPSegundaViaViewListInfo, CIPPSegundaViaViewChildInfo>, IReportTotalRowCount
	{
		/// <summary>
		/// Total number of rows that match the filter, not just the rows on the loaded page;
		/// ExecuteFetch sets it after reading.
		/// </summary>
		private int _totalRowCount;

		private CIPPSegundaViaViewListInfo()
		{
		}

		public static CIPPSegundaViaViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}

		public static CIPPSegundaViaViewListInfo Get(string filter, string sortOrder)
		{
			return Get(filter, sortOrder, 0, 0);
		}

		public static CIPPSegundaViaViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			// Every public list fetch ends here with RetrieveTotalRowCount true; a rowEnd of 0
			// means no paging.
			return DataPortal.Fetch<CIPPSegundaViaViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

		public static CIPPSegundaViaViewListInfo GetById(Guid id)
		{
			return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
		}

		public static Guid GetId(string filter)
		{
			GetIdCommand cmd = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
			return cmd.Id;
		}

		public static int GetCount(string filter)
		{
			GetCountCommand cmd = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
			return cmd.Count;
		}

		public SortedBindingList<CIPPSegundaViaViewChildInfo> GetSortedList()
		{
			return new SortedBindingList<CIPPSegundaViaViewChildInfo>(this);
		}


		#region Data Access
		[Serializable()]
		private class FilterCriteria
		{
			public int RowStart;
			public int RowEnd;
			public bool RetrieveTotalRowCount;
			public string Filter = string.Empty;
			public string SortOrder = string.Empty;

			public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
			{
				Filter = filter;
				SortOrder = sortOrder;
				RowStart = rowStart;
				RowEnd = rowEnd;
				RetrieveTotalRowCount = retrieveTotalRowCount;
			}
		}

		private void DataPortal_Fetch(FilterCriteria criteria)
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
					throw new DatabaseConnectionException(cn, ex);
				}

				ExecuteFetch(cn, criteria);
			}
			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string where = string.Empty;
			if (criteria.Filter != string.Empty)
			{
				where = " WHERE " + criteria.Filter;
			}

			string orderBy = string.Empty;
			if (criteria.SortOrder != string.Empty)
			{
				orderBy = " ORDER BY " + criteria.SortOrder;
			}

			string sqlCommand = string.Empty;
			// Paging applies only when RowEnd > 0. With RowStart 1, TOP takes the first RowEnd
			// rows. Otherwise ROW_NUMBER numbers the rows in sort order, or in no set order when
			// no sort is given, and keeps rows RowStart to RowEnd inclusive: RowStart 11 and
			// RowEnd 20 return rows 11 through 20.
			if (criteria.RowEnd > 0)
			{
				if (criteria.RowStart == 1)
				{
					sqlCommand = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_CIPPSegundasVias_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, where, orderBy);
				}
				else
				{
					sqlCommand = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_CIPPSegundasVias_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", orderBy != string.Empty ? orderBy : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
				}
			}
			else
			{
				sqlCommand = string.Format("SELECT * FROM dbo.SIVPP_CIPPSegundasVias_View WITH (NOLOCK) {0}{1}", where, orderBy);
			}

			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = sqlCommand;

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						Add(CIPPSegundaViaViewChildInfo.Get(dr));
					}
				}
			}

			// With paging, Count is only the page size, so the total comes from a separate count
			// query over the same filter, and it stays 0 if RetrieveTotalRowCount is false.
			// Without paging, every match is loaded, so Count is the total.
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
						string sqlCommand = "SELECT count(*) FROM dbo.SIVPP_CIPPSegundasVias_View WITH (NOLOCK)";

						if (_filter != string.Empty)
						{
							sqlCommand += " WHERE " + _filter;
						}

						cm.CommandType = CommandType.Text;
						cm.CommandText = sqlCommand;
						object result = cm.ExecuteScalar();
						if (result != null)
						{
							// count(*) always returns exactly one row, so the result is the number
							// of matching rows, unboxed as int.
							_count = (int)result;
						}
					}
				}

			}
		}

		[Serializable()]
		private class GetIdCommand : CommandBase
		{
			private string _filter = string.Empty;

			public Guid Id
			{
				get { return _id; }
			}
			private Guid _id = Guid.Empty;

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
						string sqlCommand = "SELECT Id FROM dbo.SIVPP_CIPPSegundasVias_View WITH (NOLOCK)";

						if (_filter != string.Empty)
						{
							sqlCommand += " WHERE " + _filter;
						}

						cm.CommandType = CommandType.Text;
						cm.CommandText = sqlCommand;
						// ExecuteScalar keeps only the Id of the first returned row; when nothing
						// matches it returns null, and Id stays Guid.Empty.
						object result = cm.ExecuteScalar();
						if (result != null)
						{
							_id = (Guid)result;
						}
					}
				}

			}
		}

		#endregion

		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}

		public CIPPSegundaViaViewChildInfo FindBy(Guid id)
		{
			// Searches only the items already loaded in this list, one by one; an id that is not
			// found throws an exception instead of returning null.
			foreach (CIPPSegundaViaViewChildInfo item in this)
			{
				if (item.Id.Equals(id))
				{
					return item;
				}
			}

			throw new ArgumentException("Elemento não encontrado na lista");
		}
		public static CIPPSegundaViaViewListInfo ObterPorOrdemServicoItem(Guid ordemServicoItemId)
		{
			// Lists the rows for one service-order item, newest DataAlteracao first.
			return Get(string.Format("SIVPP_OrdensServicoItensId = '{0}'", ordemServicoItemId), "DataAlteracao Desc");
		}

        public static CIPPSegundaViaViewListInfo GetByInspecaoId(Guid inspecaoId)
        {
            return Get(string.Format("SIVPP_InspecaoId = '{0}'", inspecaoId));
        }
    }
}
