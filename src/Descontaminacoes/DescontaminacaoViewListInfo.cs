/*
 * Loads read-only lists of rows from the dbo.SIVPP_Descontaminacao_View database view, which can
 * be paged, and also looks up a single Id or a row count over the same view. All public Get
 * overloads end in the four-argument Get. That method sends a FilterCriteria through the CSLA
 * DataPortal to DataPortal_Fetch, which opens a connection and lets ExecuteFetch build the SELECT
 * text. ExecuteFetch appends the filter as a WHERE clause and the sort as an ORDER BY. A paged
 * fetch then calls GetCount, so TotalRowCount reports the size of the whole filtered set rather
 * than the size of the page. The Try variants wrap the same calls and return a Mensagem instead of
 * throwing.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Csla;
using Csla.Data;
using OtimizaCoreSF;

namespace SIVPP.Library.Descontaminacoes
{
	[Serializable()]

	public class DescontaminacaoViewListInfo : ReadOnlyListBase<DescontaminacaoViewListInfo, DescontaminacaoViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		/// <summary>
		/// Filtered row count exposed through IReportTotalRowCount. It is set at the end of
		/// ExecuteFetch, either by a separate count query for paged fetches or from the number of
		/// loaded items otherwise.
		/// </summary>
		private int _totalRowCount;

		/// <summary>
		/// Private, so instances come only through the DataPortal calls in the static Get methods.
		/// </summary>
		private DescontaminacaoViewListInfo()
		{
		}

		/// <summary>
		/// An empty sort order means ExecuteFetch adds no ORDER BY clause.
		/// </summary>
		public static DescontaminacaoViewListInfo Get(string filter)
		{
            return Get(filter, string.Empty);
		}

        public static DescontaminacaoViewListInfo GetByInspecaoId(Guid inspecaoId)
        {
            // The Guid's string form is placed inside single quotes in the WHERE text passed to
            // Get.
            return Get(string.Format("InspecaoId = '{0}' ", inspecaoId));
        }

		public static DescontaminacaoViewListInfo Get(string filter, string sortOrder)
		{
			// Row bounds of 0 and 0 select the unpaged branch of ExecuteFetch, which reads every
			// matching row.
			return Get(filter, sortOrder, 0, 0);
		}

		public static DescontaminacaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
            // The sort text is passed through FilterParser.Parse before it is stored. The flag
            // true asks ExecuteFetch to run a separate count query when the fetch is paged.
            return DataPortal.Fetch<DescontaminacaoViewListInfo>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

        public static DescontaminacaoViewListInfo GetById(System.Guid id)
        {
            // Returns a list rather than one item; use FindBy to take the element out.
            return Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static System.Guid GetId(string filter)
        {
            // Runs GetIdCommand through the DataPortal and returns the Id found for the filter, or
            // Guid.Empty when no row matches.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static int GetCount(string filter)
        {
            // Runs GetCountCommand through the DataPortal; an empty filter counts every row in the
            // view.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }


		public SortedBindingList<DescontaminacaoViewChildInfo> GetSortedList()
		{
			// The sorted list wraps this list rather than copying it, so sorting it leaves this
			// list's own order unchanged.
			return new SortedBindingList<DescontaminacaoViewChildInfo>(this);
		}

	
		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// List change events are turned off and the read-only flag lifted so that ExecuteFetch
			// can Add items; both are restored below.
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
					// A failure to open the connection is rethrown as DatabaseConnectionException,
					// carrying the connection and the original exception.
					throw new DatabaseConnectionException(cn, ex);
				}

				ExecuteFetch(cn, criteria);
			}

			// Reached only when the fetch throws nothing; an exception leaves the list writable
			// with events off.
			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
            string filter = string.Empty;
            // Filter and sort are SQL fragments appended as they are; an empty string drops the
            // clause.
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string commandText = string.Empty;
            // A RowEnd above 0 asks for a page; a RowEnd of 0 or less reads all matching rows.
            if (criteria.RowEnd > 0)
            {
                // A page starting at the first row needs only TOP: RowStart 1 and RowEnd 10 gives
                // SELECT TOP 10 with the filter and sort.
                if (criteria.RowStart == 1)
                {
                    commandText =
                       string.Format("SELECT TOP {0} * FROM dbo.SIVPP_Descontaminacao_View WITH (NOLOCK) {1}{2}",
                       criteria.RowEnd,
                       filter,
                       sortOrder);
                }
                else
                {
                    // Other pages number the rows with ROW_NUMBER over the sort order and keep
                    // rows from RowStart to RowEnd; RowStart 11 and RowEnd 20 keeps rows 11 to 20.
                    // ROW_NUMBER needs an ORDER BY, so ORDER BY (SELECT NULL) fills in when no
                    // sort is given. RowStart 0 also lands here and starts from row 1.
                    commandText =
                       string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Descontaminacao_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                       sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)",
                       filter,
                       criteria.RowStart,
                       criteria.RowEnd);
                }
            }
            else
            {
                commandText =
                   string.Format("SELECT * FROM dbo.SIVPP_Descontaminacao_View WITH (NOLOCK) {0}{1}",
                   filter,
                    sortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = commandText;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each reader row becomes one DescontaminacaoViewChildInfo built by its
                        // Get(dr).
                        this.Add(DescontaminacaoViewChildInfo.Get(dr));
                    }
                }
            }

            // For a page, the total comes from GetCount, a second query with the same filter on
            // its own connection; only Get creates FilterCriteria, and it passes true. Unpaged,
            // the loaded item count already is the total.
            if (criteria.RowEnd > 0)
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

		public DescontaminacaoViewChildInfo FindBy(Guid id)
		{
			// Linear scan by Id; throws ArgumentException rather than returning null when nothing
			// matches.
			foreach (DescontaminacaoViewChildInfo item in this)
			{
				if (item.Id.Equals(id))
				{
					return item;
				}
			}
			throw new ArgumentException("Elemento não encontrado na lista");
		}

		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}

		
		#region Nested Types
		/// <summary>
		/// Carries the fetch arguments through the DataPortal, which is why it is Serializable.
		/// </summary>
		[Serializable]
		private class FilterCriteria
		{
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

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
        /// Command that finds one Id for a filter; DataPortal_Execute stores the result in _id, and
        /// the caller reads it from the returned command.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private string _filter;

            private Guid _id = Guid.Empty;
            public Guid Id
            {
                get
                {
                    return this._id;
                }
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

                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string commandText = "SELECT Id FROM dbo.SIVPP_Descontaminacao_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandText = commandText + " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = commandText;
                        // ExecuteScalar returns the first column of the first row, or null when no
                        // row matches, in which case _id stays Guid.Empty.
                        object result = cmd.ExecuteScalar();
                        if (result != null)
                        {
                            this._id = (Guid)result;
                        }
                    }
                }
            }
        }


        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private string _filter = string.Empty;

            private int _count;
            public int Count
            {
                get { return this._count; }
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

                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string commandText = "SELECT count(*) FROM dbo.SIVPP_Descontaminacao_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandText = commandText + " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = commandText;
                        object result = cmd.ExecuteScalar();
                        if (result != null)
                        {
                            // COUNT(*) returns an int in SQL Server, so this cast matches the
                            // result type.
                            this._count = (int)result;
                        }
                    }
                }
            }
        }

		#endregion


        /// <summary>
        /// On success the out parameter holds the list. On failure it stays null and
        /// ExceptionHandlerBlock.CatchGetBlock fills the returned message.
        /// </summary>
        public static Mensagem TryGet(string filter, out DescontaminacaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }


        public static Mensagem TryGetByInspecaoId(Guid inspecaoId, out DescontaminacaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetByInspecaoId(inspecaoId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGet(string filter, string sortOrder, out DescontaminacaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }


        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out DescontaminacaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder, rowStart,rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }


        public static Mensagem TryGetById(System.Guid id, out DescontaminacaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;     
        }

        /// <summary>
        /// count stays 0 when the query throws.
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem msg = new Mensagem();
            count = 0;

            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

	}
}
