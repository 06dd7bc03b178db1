/*
 * Read-only list of overdue service order rows loaded from dbo.SIVPP_OsVencidas_View, along with
 * commands that count matches or return one Id. Each list Get overload ends in Get(filter,
 * sortOrder, rowStart, rowEnd), which sends a FilterCriteria through DataPortal.Fetch to
 * DataPortal_Fetch. That method opens a connection, builds a SELECT with an optional WHERE, ORDER
 * BY and row window, and adds one OsVencidaViewChildInfo per row. Filter text is inserted into the
 * SQL as given, so it must already be a WHERE fragment such as GetFilter returns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using TalberiaCsla;
using System.Collections.Generic;

namespace SIVPP.Library.OrdemServico.OsVencida
{
	#region OsVencida List
    
	[Serializable]
	public class OsVencidaViewListInfo : ReadOnlyListBase<OsVencidaViewListInfo, OsVencidaViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		#region Rules
		/// <summary>
		/// For a paged fetch this holds the count of all matching rows; for an unpaged fetch it
		/// holds the number of rows loaded.
		/// </summary>
		private int _totalRowCount = 0;

		private OsVencidaViewListInfo() { }
		#endregion 

		#region Business Methods
		/// <summary>
		/// The ISearchBase overloads call GetFilter, which also refreshes the search object's
		/// cached Filter before the query runs.
		/// </summary>
		public static OsVencidaViewListInfo Get(ISearchBase searchObject)
		{
			return Get(searchObject.GetFilter(), string.Empty);
		}

		public static OsVencidaViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
		}

		public static OsVencidaViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
		{
			return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
		}

		/// <summary>
		/// Wraps this list in a Csla SortedBindingList view, so sorting it leaves this list's own
		/// order unchanged.
		/// </summary>
		public SortedBindingList<OsVencidaViewChildInfo> GetSortedList()
		{
			return new SortedBindingList<OsVencidaViewChildInfo>(this);
		}

		public static int GetCount(ISearchBase searchObject)
		{
			return GetCount(searchObject.GetFilter());
		}
		public static Guid GetId(ISearchBase searchObject)
		{
			return GetId(searchObject.GetFilter());
		}
		#endregion 

		public static OsVencidaViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}

		#region Count
		public static int GetCount(string filter)
		{
			// Runs the count in a command through the DataPortal; each call opens its own
			// connection.
			var cmd = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
			return cmd.Count;
		}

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

					using (SqlCommand cm = cn.CreateCommand())
					{
						// NOLOCK reads without taking shared locks, so the count can include rows
						// that are not yet committed.
						string strSql = "SELECT count(*) FROM dbo.SIVPP_OsVencidas_View WITH (NOLOCK)";
						if (_filter != String.Empty)
						{
							strSql += " WHERE " + _filter;
						}

						cm.CommandType = CommandType.Text;
						cm.CommandText = strSql;
						// count(*) comes back as int, so the cast is direct; if no result arrives,
						// the count stays 0.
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

		#region Get Id
		public static Guid GetId(string filter)
		{
			var cmd = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
			return cmd.Id;
		}

		[Serializable()]
		private class GetIdCommand : CommandBase
		{
			private string _filter;

			private Guid _id = Guid.Empty;
			public Guid Id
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
						throw new DatabaseConnectionException(cn, ex);
					}

					using (SqlCommand cm = cn.CreateCommand())
					{
						// There is no ORDER BY, and ExecuteScalar returns the first column of the
						// first row, so with several matches the Id returned is not fixed. With no
						// match the result stays Guid.Empty.
						string strSql = "SELECT Id FROM dbo.SIVPP_OsVencidas_View WITH (NOLOCK)";
						if (_filter != String.Empty)
						{
							strSql += " WHERE " + _filter;
						}

						cm.CommandType = CommandType.Text;
						cm.CommandText = strSql;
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

		#region Get
		public static OsVencidaViewListInfo Get(string filter, string sortOrder)
		{
			return Get(filter, sortOrder, 0, 0);
		}

		/// <summary>
		/// The sort text goes through FilterParser.Parse. RetrieveTotalRowCount is always true from
		/// here, so every paged fetch also runs a separate count query.
		/// </summary>
		public static OsVencidaViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
			return DataPortal.Fetch<OsVencidaViewListInfo>(
					new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// List events are turned off and read-only is lifted while rows are added, then both
			// are restored once loading finishes.
			this.RaiseListChangedEvents = false;
			this.IsReadOnly = false;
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

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string sqlFilter = string.Empty;
			if (criteria.Filter != string.Empty)
			{
				sqlFilter = " WHERE " + criteria.Filter;
			}

			string sqlOrder = string.Empty;
			if (criteria.SortOrder != string.Empty)
			{
				sqlOrder = " ORDER BY " + criteria.SortOrder;
			}

			string strSql = string.Empty;
			// A RowEnd of 0 loads everything. With RowStart 1, TOP RowEnd returns the first RowEnd
			// rows. Otherwise ROW_NUMBER, using the sort order or ORDER BY (SELECT NULL) when none
			// is given, keeps rows RowStart to RowEnd inclusive. For example, 21 and 40 give rows
			// 21 through 40, which is 20 rows.
			if (criteria.RowEnd > 0)
				if (criteria.RowStart == 1)
					strSql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_OsVencidas_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, sqlFilter, sqlOrder);
				else
					strSql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_OsVencidas_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sqlOrder != string.Empty ? sqlOrder : " ORDER BY (SELECT NULL)", sqlFilter, criteria.RowStart, criteria.RowEnd);
			else
				strSql = string.Format("SELECT * FROM dbo.SIVPP_OsVencidas_View WITH (NOLOCK) {0}{1}", sqlFilter, sqlOrder);

			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = strSql;

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						this.Add(OsVencidaViewChildInfo.Get(dr));
					}
				}
			}

			// For a paged fetch the total comes from a second query via GetCount on the same
			// filter; for an unpaged fetch it is simply the number of rows loaded.
			if (criteria.RowEnd > 0)
			{
				if (criteria.RetrieveTotalRowCount)
					_totalRowCount = GetCount(criteria.Filter);
				else
					_totalRowCount = 0;
			}
			else
			{
				_totalRowCount = Count;
			}
		}

		/// <summary>
		/// Marked Serializable so it can cross the DataPortal to DataPortal_Fetch.
		/// </summary>
		[Serializable]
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

		#region Find Methods
		/// <summary>
		/// Scans the loaded rows in order and returns the first with a matching Id; if none
		/// matches, it throws ArgumentException.
		/// </summary>
		public OsVencidaViewChildInfo FindBy(Guid id)
		{
			foreach (OsVencidaViewChildInfo obj in this)
			{
				if (obj.Id.Equals(id))
				{
					return obj;
				}
			}
			throw new ArgumentException("Elemento não encontrado na lista");
		}

		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}

		/// <summary>
		/// Passes an Id equality pattern and the id's text through FilterParser.Format, then
		/// fetches the result unsorted and unpaged.
		/// </summary>
		public static OsVencidaViewListInfo GetById(Guid id)
		{
			return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
		}
		#endregion
	}
	#endregion
}
