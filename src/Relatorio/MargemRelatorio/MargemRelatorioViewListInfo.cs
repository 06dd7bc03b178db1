/*
 * Read-only list of report margin rows from SIVPP_MargensRelatorios_View, filtered by a SQL
 * fragment that usually comes from an ISearchBase such as MargemRelatorioPesquisa. The public Get
 * overloads call GetFilter, then go through private overloads to DataPortal_Fetch.
 * DataPortal_Fetch builds an unpaged, TOP or ROW_NUMBER query and adds one
 * MargemRelatorioViewChildInfo per row. GetCountCommand and GetIdCommand reuse the same filter for
 * a count or a single Id.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.Relatorio.MargemRelatorio
{
    [Serializable]
    public class MargemRelatorioViewListInfo : ReadOnlyListBase<MargemRelatorioViewListInfo, MargemRelatorioViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
		/// <summary>
		/// Serializable so it can cross the data portal. RowEnd 0 means no paging.
		/// </summary>
		[Serializable]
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

        /// <summary>
        /// Filled by ExecuteFetch: the full matching count when paged, or the loaded count when
        /// not.
        /// </summary>
        private int _totalRowCount = 0;

		#region Factory Method
	
		/// <summary>
		/// These three overloads call GetFilter first, so the search object's Filter property is
		/// refreshed as a side effect.
		/// </summary>
		public static MargemRelatorioViewListInfo Get(ISearchBase searchObject)
		{
			return MargemRelatorioViewListInfo.Get(searchObject.GetFilter(), string.Empty);
		}
		
		public static MargemRelatorioViewListInfo Get(ISearchBase searchObject, string sortOrder)
		{
			return MargemRelatorioViewListInfo.Get(searchObject.GetFilter(), sortOrder);
		}

		public static MargemRelatorioViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
		{
			return MargemRelatorioViewListInfo.Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
		}
		
		/// <summary>
		/// Returns a sorted view over this list. The list itself is not copied or reordered.
		/// </summary>
		public SortedBindingList<MargemRelatorioViewChildInfo> GetSortedList()
		{
			return new SortedBindingList<MargemRelatorioViewChildInfo>(this);
		}

		public static int GetCount(ISearchBase searchObject)
		{
			return MargemRelatorioViewListInfo.GetCount(searchObject.GetFilter());
		}
		
		public static Guid GetId(ISearchBase searchObject)
		{
			return MargemRelatorioViewListInfo.GetId(searchObject.GetFilter());
		}
		
		private static MargemRelatorioViewListInfo Get(string filter)
		{
			return MargemRelatorioViewListInfo.Get(filter, string.Empty);
		}
	
        /// <summary>
        /// Runs SELECT count(*) on the view with the optional WHERE fragment and exposes the result
        /// as Count.
        /// </summary>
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
				// Execute stored procedure or SQL query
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
						string sqlCommandText = "SELECT count(*) FROM dbo.SIVPP_MargensRelatorios_View WITH (NOLOCK)";

						if (_filter != string.Empty)
						{
							sqlCommandText += " WHERE " + _filter;
						}

						cm.CommandType = CommandType.Text;
						cm.CommandText = sqlCommandText;
						
						// count(*) returns an int scalar, so the cast matches. Count stays 0 if no
						// value comes back.
						object returnValue = cm.ExecuteScalar();

						if (returnValue != null)
						{
							_count = (int) returnValue;
						}
					}
				}
			}
		}

        /// <summary>
        /// Returns the Id of the first row the view yields for the filter. With no ORDER BY, which
        /// row comes first is up to the server. It stays Guid.Empty when no row matches.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
		{
			private Guid _id = Guid.Empty;
			private string _filter;

			public GetIdCommand(string filter)
            {
				_filter = filter;
			}

			public Guid Id
			{
				get { return _id; }
			}

			protected override void DataPortal_Execute()
			{
				// Execute stored procedure or SQL query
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
						string sqlCommandText = "SELECT Id FROM dbo.SIVPP_MargensRelatorios_View WITH (NOLOCK)";

						if (_filter != string.Empty)
						{
							 sqlCommandText += " WHERE " + _filter;
						}
						
						cm.CommandType = CommandType.Text;
						cm.CommandText = sqlCommandText;
						
						object returnValue = cm.ExecuteScalar();

						if (returnValue != null)
						{
							_id = (Guid) returnValue;
						}
					}
				}
			}
		}
			
		private MargemRelatorioViewListInfo() { /* require use of factory method */ }

        private static MargemRelatorioViewListInfo Get(string filter, string sortOrder)
        {
			// Zero for both RowStart and RowEnd means no paging.
			return MargemRelatorioViewListInfo.Get(filter, sortOrder, 0, 0);
        }

        private static MargemRelatorioViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
			// The sort order passes through FilterParser.Parse. Queries built here always ask for
			// the total row count.
			return DataPortal.Fetch<MargemRelatorioViewListInfo>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

		private static int GetCount(string filter)
		{
			return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
		}
		
		private static Guid GetId(string filter)
		{
			return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
		}

		#endregion

		#region Data Access

        /// <summary>
        /// List-changed events are off and the list is made writable during loading, then restored.
        /// Add would not work on a read-only list.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;
			
			// Execute stored procedure or SQL query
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
		
        /// <summary>
        /// The filter and sort order are placed into the SQL text as they are. The empty string
        /// means no WHERE clause and no ORDER BY.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
        	// Filter
		    string where = string.Empty;
        	
        	if (criteria.Filter != string.Empty)
        	{
	        	where = " WHERE " + criteria.Filter;
			}
			
            // Sort
            string order = string.Empty;
            
            if (criteria.SortOrder != string.Empty)
            {
                order = " ORDER BY " + criteria.SortOrder;
			}

			// SqlCommandText
			string sqlCommandText = string.Empty;
			
			// RowEnd above 0 turns on paging. RowStart 1 uses a plain TOP RowEnd. Any other
			// RowStart, including 0, numbers the rows with ROW_NUMBER and keeps those from
			// RowStart to RowEnd. For example, 11 and 20 return rows 11 to 20. ROW_NUMBER needs an
			// ORDER BY, so ORDER BY (SELECT NULL) is used when no sort is given.
			if (criteria.RowEnd > 0)
			{
			    if (criteria.RowStart == 1)
			    {
			        sqlCommandText = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_MargensRelatorios_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, where, order);
			    }
			    else
			    {
                    sqlCommandText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_MargensRelatorios_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", order != string.Empty ? order : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
			    }
			}
			else
			{
				// With no paging, every matching row is loaded in the given sort order.
				sqlCommandText = string.Format("SELECT * FROM dbo.SIVPP_MargensRelatorios_View WITH (NOLOCK) {0}{1}", where, order);	
			}
			
			using (SqlCommand command = cn.CreateCommand())
            {
                command.CommandType = CommandType.Text;
                command.CommandText = sqlCommandText;

                using (SafeDataReader dr = new SafeDataReader(command.ExecuteReader()))
                {
					while (dr.Read())
					{
						Add(MargemRelatorioViewChildInfo.Get(dr));
					}
				}
            }

			// For a page, a second query counts every matching row, so TotalRowCount can exceed
			// Count.
			if (criteria.RowEnd > 0)
			{
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = GetCount(criteria.Filter);
				}
			}
			else
			{
				// Row End is 0 means no pagination is required, and row count will be the list count
                _totalRowCount = this.Count;
			}
		}
		
		/// <summary>
		/// Linear search by Id. It throws ArgumentException instead of returning null when no row
		/// matches.
		/// </summary>
		public MargemRelatorioViewChildInfo FindBy(Guid id)
		{
			foreach (MargemRelatorioViewChildInfo margemRelatorioViewChildInfo in this)
			{
				if (margemRelatorioViewChildInfo.Id.Equals(id))
				{
					return margemRelatorioViewChildInfo;
				}
			}
			
			throw new ArgumentException("Elemento não encontrado na lista");
		}
		// End Of - Data Access
        #endregion

		#region IReportTotalRowCount Members

		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}

		#endregion
		
		#region ObjectDataSource Support

		/// <summary>
		/// Goes through the unpaged path, so TotalRowCount equals the number of rows returned.
		/// </summary>
		public static MargemRelatorioViewListInfo GetById(Guid id)
        {
			return MargemRelatorioViewListInfo.Get(FilterParser.Format("Id = '{0}'", id.ToString()));
		}

		public static MargemRelatorioViewListInfo GetByRelatorioId(Guid relatorioId)
		{
			return MargemRelatorioViewListInfo.Get(FilterParser.Format("SIVPP_RelatoriosId = '{0}'", relatorioId.ToString()));
		}

		#endregion
	}
}
