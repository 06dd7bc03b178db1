/*
 * Loads rows of dbo.SIVPP_InspecoesNaoEmitidas_View into a read-only CSLA list of
 * InspecoesNaoEmitidasViewChildInfo. The Get overloads narrow to the four-argument Get, which
 * packs filter, parsed sort order and row range into FilterCriteria and calls DataPortal.Fetch.
 * CSLA then invokes DataPortal_Fetch, which opens a connection and hands it to ExecuteFetch to
 * build the SQL text, add one child per row and set TotalRowCount. The filter text goes into the
 * WHERE clause as given. GetCount and GetInspecaoId run separate commands over the same view, and
 * the TryGet methods return fetch errors in a Mensagem instead of throwing.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Core;
using Csla.Data;
using System.Windows.Forms;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIVPP.Library.InspecoesEmissao
{
	[global::System.Serializable()]
	public class InspecoesNaoEmitidasViewListInfo
        : ReadOnlyListBase<InspecoesNaoEmitidasViewListInfo, InspecoesNaoEmitidasViewChildInfo>, IReportTotalRowCount
	{
		#region Factory Methods

		/// <summary>
		/// Private so that instances come only from DataPortal.Fetch through the Get methods.
		/// </summary>
		private InspecoesNaoEmitidasViewListInfo()
		{ /* require use of factory methods */ }

        public static InspecoesNaoEmitidasViewListInfo Get(string filter)
        {
            // An empty sort order leaves the query without ORDER BY.
            return InspecoesNaoEmitidasViewListInfo.Get(filter, string.Empty);
        }

        public static InspecoesNaoEmitidasViewListInfo Get(string filter, string sortOrder)
        {
            // A rowStart and rowEnd of 0 mean no paging, so ExecuteFetch reads every matching row.
            return InspecoesNaoEmitidasViewListInfo.Get(filter, sortOrder, 0, 0);
        }

        public static InspecoesNaoEmitidasViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort order goes through FilterParser.Parse before reaching the SQL, while the
            // filter is passed unchanged. Total row counting is always requested from here.
            return DataPortal.Fetch<InspecoesNaoEmitidasViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static InspecoesNaoEmitidasViewListInfo GetByInspecaoId(Guid inspecaoId)
        {
            return InspecoesNaoEmitidasViewListInfo.Get(FilterParser.Format("InspecaoId = '{0}'", inspecaoId.ToString()));
        }

        public static Guid GetInspecaoId(string filter)
        {
            // ExecuteScalar reads the first column of the first row, so with several matches only
            // one id comes back. With no match the result stays Guid.Empty.
            return DataPortal.Execute<GetInspecaoIdCommand>(new GetInspecaoIdCommand(filter)).InspecaoId;
        }

		public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        public SortedBindingList<InspecoesNaoEmitidasViewChildInfo> GetSortedList()
        {
            // Wraps this list in a sortable view for binding; the list itself stays read-only.
            return new SortedBindingList<InspecoesNaoEmitidasViewChildInfo>(this);
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Change events are switched off and the read-only flag is lifted so that Add works
			// during the load without raising one event per row. Both are restored after the
			// connection is closed.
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
					// Wraps a failed Open together with the connection, so the caller gets a
					// DatabaseConnectionException rather than the raw error.
					throw new DatabaseConnectionException(cn, ex);
				}

                ExecuteFetch(cn, criteria);
			}

            IsReadOnly = true;
			this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string where = string.Empty;
            // An empty filter adds no WHERE clause, so the whole view is read.
            if (criteria.Filter != string.Empty)
            {
                where = " WHERE " + criteria.Filter;
            }

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }
            
            string sql = string.Empty;
            // A positive RowEnd turns paging on. With RowStart 1 a plain TOP is enough, so
            // RowStart 1 and RowEnd 20 give SELECT TOP 20.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    sql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_InspecoesNaoEmitidas_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, where, sortOrder);
                }
                else
                {
                    // Any other start numbers the rows with ROW_NUMBER, which needs an ORDER BY,
                    // hence the ORDER BY (SELECT NULL) fallback when no sort is given. RowStart 21
                    // and RowEnd 40 keep rows 21 to 40, and RowStart 0 with RowEnd 10 keeps rows 1
                    // to 10. Each child reads its columns by name, so the extra Row column is
                    // ignored.
                    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_InspecoesNaoEmitidas_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // A RowEnd of 0 or less reads every matching row in the requested order.
                sql = string.Format("SELECT * FROM dbo.SIVPP_InspecoesNaoEmitidas_View WITH (NOLOCK) {0}{1}", where, sortOrder);
            }

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = sql;
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each reader row becomes one child through its Get, in the order the
                        // query returns them.
                        this.Add(InspecoesNaoEmitidasViewChildInfo.Get(dr));
                    }
                }
            }

            // When paging, the list holds only one page, so the total comes from a separate count
            // query with the same filter. Without paging, the loaded count is the total. Paging
            // without RetrieveTotalRowCount leaves TotalRowCount at 0.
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

		// Item
		public InspecoesNaoEmitidasViewChildInfo FindBy(Guid inspecaoId)
        {
        	// Scans linearly and returns the first item whose InspecaoId matches. When none
        	// matches it throws ArgumentException instead of returning null.
        	foreach (InspecoesNaoEmitidasViewChildInfo item in this)
            {
				if (item.InspecaoId.Equals(inspecaoId))
                {
                	return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

		#endregion

		#region IReportTotalRowCount Members

		/// <summary>
		/// Set only by ExecuteFetch, and 0 until a fetch finishes.
		/// </summary>
		private int _totalRowCount = 0;

		public int TotalRowCount
		{
			get { return this._totalRowCount; }
		}
        
        /// <summary>
        /// Shows the loaded count against the total; for example, 20 loaded of 135 gives "20 de
        /// 135".
        /// </summary>
        public string TotalRowCountFormatado { get { return string.Format("{0} de {1}", this.Count, _totalRowCount); } }

		#endregion

		#region Aliases

		public static Mensagem TryGet(string filter, out InspecoesNaoEmitidasViewListInfo businessObject)
		{
			// On failure the out parameter stays null, and CatchGetBlock receives the exception
			// along with the Mensagem by reference. On success the Mensagem is returned just as it
			// was created.
			Mensagem mensagemErro = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = InspecoesNaoEmitidasViewListInfo.Get(filter);
			}
			catch (Exception ex)
			{
			    OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
			}
			return mensagemErro;
		}

		public static Mensagem TryGet(string filter, string sortOrder, out InspecoesNaoEmitidasViewListInfo businessObject)
		{
			Mensagem mensagemErro = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = InspecoesNaoEmitidasViewListInfo.Get(filter, sortOrder);
			}
			catch (Exception ex)
			{
			    OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
			}
			return mensagemErro;
		}

		public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out InspecoesNaoEmitidasViewListInfo businessObject)
		{
			Mensagem mensagemErro = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = InspecoesNaoEmitidasViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
			}
			catch (Exception ex)
			{
			    OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
			}
			return mensagemErro;
		}

		public static Mensagem TryGetByInspecaoId(Guid inspecaoId, out InspecoesNaoEmitidasViewListInfo businessObject)
		{
			Mensagem mensagemErro = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = InspecoesNaoEmitidasViewListInfo.GetByInspecaoId(inspecaoId);
			}
			catch (Exception ex)
			{
			    OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
			}
			return mensagemErro;
		}

        public static Mensagem TryGetByEmpresaId(Guid empresaId, out InspecoesNaoEmitidasViewListInfo businessObject)
        {
            Mensagem mensagemErro = new Mensagem();
            businessObject = null;
            try
            {
                // Keeps only that company's rows whose ResourceValue is not null, with the oldest
                // conclusion first.
                string filter = FilterParser.Format("EmpresaId = '{0}' AND ResourceValue IS NOT NULL ", empresaId);
                businessObject = InspecoesNaoEmitidasViewListInfo.Get(filter, " ConclusaoDataHora ASC ");
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
            }
            return mensagemErro;
        }

        public static Mensagem TryGetByEmpresaIdDataConclusao(Guid empresaId, DateTime dataConclusao, out InspecoesNaoEmitidasViewListInfo businessObject)
        {
            Mensagem mensagemErro = new Mensagem();
            businessObject = null;
            try
            {
                // Compares against midnight of the given day, written in the sortable "s" form, so
                // the <= test leaves out rows concluded later on that same day. Unlike the
                // overload that takes a sort order, this one does not require ResourceValue.
                string filter = FilterParser.Format("EmpresaId = '{0}' AND ConclusaoDataHora <= '{1}'", empresaId, dataConclusao.Date.ToString("s"));
                businessObject = InspecoesNaoEmitidasViewListInfo.Get(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
            }
            return mensagemErro;
        }

        public static Mensagem TryGetByEmpresaIdDataConclusao(Guid empresaId, DateTime dataConclusao, string sortOrder, out InspecoesNaoEmitidasViewListInfo businessObject)
        {
            Mensagem mensagemErro = new Mensagem();
            businessObject = null;
            try
            {
                // Uses the same date bound as the overload above, plus the ResourceValue IS NOT
                // NULL condition and the caller's sort order.
                string filter = FilterParser.Format("EmpresaId = '{0}' AND ConclusaoDataHora <= '{1}' AND ResourceValue IS NOT NULL ", empresaId, dataConclusao.Date.ToString("s"));
                businessObject = InspecoesNaoEmitidasViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
            }
            return mensagemErro;
        }
        
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem mensagemErro = new Mensagem();
            // The count stays 0 when the command fails, so read the returned Mensagem before
            // treating a zero as an empty result.
            count = 0;
            try
            {
                count = InspecoesNaoEmitidasViewListInfo.GetCount(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
            }
            return mensagemErro;
        }
        
		#endregion

		#region Criteria

		/// <summary>
		/// Serializable so that DataPortal can carry the criteria to DataPortal_Fetch. ExecuteFetch
		/// uses RowStart and RowEnd as 1-based row numbers.
		/// </summary>
		[global::System.Serializable()]
		private class FilterCriteria
		{
			public int RowStart;
			public int RowEnd;
			public bool RetrieveTotalRowCount;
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

		#endregion

		#region Commands

		/// <summary>
		/// Runs count(*) over the view with the same filter text as a fetch; ExecuteFetch uses it
		/// for the total of paged reads.
		/// </summary>
		[global::System.Serializable()]
		private class GetCountCommand : CommandBase
		{
			private int _count = 0;
			private string _filter = string.Empty;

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

					using (SqlCommand cmd = cn.CreateCommand())
					{
						string sql = "SELECT count(*) FROM dbo.SIVPP_InspecoesNaoEmitidas_View WITH (NOLOCK)";
						if (_filter != string.Empty)
						{
							sql = sql + " WHERE " + _filter;
						}
						cmd.CommandType = System.Data.CommandType.Text;
						cmd.CommandText = sql;
						object result = cmd.ExecuteScalar();
						// count(*) returns one row even when nothing matches, so the result is
						// normally an int; _count keeps 0 if no value comes back.
						if (result != null)
						{
							_count = (int)result;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads InspecaoId from the first row the filter returns.
		/// </summary>
		[global::System.Serializable()]
		private class GetInspecaoIdCommand : CommandBase
		{
			private string _filter;
			private Guid _inspecaoId = Guid.Empty;

			public Guid InspecaoId
			{
				get { return _inspecaoId; }
			}

			public GetInspecaoIdCommand(string filter)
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
						string sql = "SELECT InspecaoId FROM dbo.SIVPP_InspecoesNaoEmitidas_View WITH (NOLOCK)";
						if (_filter != string.Empty)
						{
							sql = sql + " WHERE " + _filter;
						}
						cmd.CommandType = System.Data.CommandType.Text;
						cmd.CommandText = sql;
						object result = cmd.ExecuteScalar();
						// No matching row gives null here, leaving _inspecaoId as Guid.Empty.
						if (result != null)
						{
							_inspecaoId = (Guid)result;
						}
					}
				}
			}
		}

		#endregion
	}
}
