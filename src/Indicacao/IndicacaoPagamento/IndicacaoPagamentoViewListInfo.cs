/*
 * Loads rows of the SIVPP_IndicacoesPagamentos_View view into a read-only CSLA list of
 * IndicacaoPagamentoViewChildInfo items, with an optional filter, sort order and row-range paging.
 * The public overloads take an ISearchBase, call its GetFilter, and feed one private Get that
 * sends a FilterCriteria through DataPortal.Fetch. DataPortal_Fetch opens the connection;
 * ExecuteFetch builds the SELECT text, adds one child per row and sets TotalRowCount. Row counts
 * and single Ids come from the nested GetCountCommand and GetIdCommand, run with
 * DataPortal.Execute. Filter and sort are placed into the SQL as text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Otimiza;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Indicacao.IndicacaoPagamento
{
	/// <summary>
	/// IndicacaoPagamentoViewListInfo (read only list).<br/>
	/// This is a generated <see cref="IndicacaoPagamentoViewListInfo"/> business object.
	/// </summary>
	/// <remarks>
	/// This class is a root collection.
	/// </remarks>
	[Serializable()]
	public class IndicacaoPagamentoViewListInfo : ReadOnlyListBase<IndicacaoPagamentoViewListInfo, IndicacaoPagamentoViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		#region Business Methods

		/// <summary>
		/// Unsorted, unpaged load: the filter from searchObject with an empty sort order.
		/// </summary>
		public static IndicacaoPagamentoViewListInfo Get(OtimizaCsla.ISearchBase searchObject)
		{
            return Get(searchObject.GetFilter(), string.Empty);
		}

        public static IndicacaoPagamentoViewListInfo Get(OtimizaCsla.ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// rowStart and rowEnd are 1-based, inclusive row numbers; ExecuteFetch shows how they
        /// become SQL.
        /// </summary>
        public static IndicacaoPagamentoViewListInfo Get(OtimizaCsla.ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Wraps this list in a CSLA SortedBindingList, so it can be sorted for display without
        /// changing the read-only list itself.
        /// </summary>
        public SortedBindingList<IndicacaoPagamentoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<IndicacaoPagamentoViewChildInfo>(this);
        }


        /// <summary>
        /// Number of rows matching the filter, computed by GetCountCommand and independent of any
        /// loaded page.
        /// </summary>
        public static int GetCount(OtimizaCsla.ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Id of the first row the query returns for the filter, or Guid.Empty when nothing
        /// matches. No ORDER BY is applied, so with several matches the database decides which row
        /// comes first.
        /// </summary>
        public static Guid GetId(OtimizaCsla.ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }
		#endregion

		#region Factory Methods

        private IndicacaoPagamentoViewListInfo() { /* require use of factory method */ }

        private static IndicacaoPagamentoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        private static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        private static IndicacaoPagamentoViewListInfo Get(string filter, string sortOrder)
        {
            // A RowEnd of 0 means no paging, so ExecuteFetch reads every matching row.
            return Get(filter, sortOrder, 0, 0);
        }

        private static IndicacaoPagamentoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort order is passed through FilterParser.Parse, while the filter is used as
            // given. This is the only place a FilterCriteria is built, and it sets
            // RetrieveTotalRowCount to true, so every paged load also runs a count query.
            return DataPortal.Fetch<IndicacaoPagamentoViewListInfo>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }
        
		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// List-changed events are suspended and the list is unlocked while rows are added.
			// Both are restored after the connection is closed.
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;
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
			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

		/// <summary>
		/// Loads a <see cref="IndicacaoPagamentoViewListInfo"/> collection from the database.
		/// </summary>
		/// <param name="cn">The open connection to be used by the method.</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string sqlWhere = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                sqlWhere = " WHERE " + criteria.Filter;
            }

            string sqlOrderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sqlOrderBy = " ORDER BY " + criteria.SortOrder;
            }

            string sqlExec = string.Empty;
            // With RowStart 1 and RowEnd 20 the query is SELECT TOP 20 with the filter and sort.
            // With RowStart 21 and RowEnd 40 the rows are numbered with ROW_NUMBER and Row 21 to
            // 40 are kept, which is 20 rows.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    sqlExec = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_IndicacoesPagamentos_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, sqlWhere, sqlOrderBy);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY inside OVER. Without a sort order, ORDER BY
                    // (SELECT NULL) is supplied, which numbers rows in no set order.
                    sqlExec = string.Format(
                        "SELECT TOP {3} * " +
                        "FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, " +
                        "* FROM dbo.SIVPP_IndicacoesPagamentos_View WITH (NOLOCK) {1}) as Result " +
                        "WHERE Row >= {2} AND Row <= {3}",
                        sqlOrderBy != string.Empty ? sqlOrderBy : " ORDER BY (SELECT NULL)", sqlWhere, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                sqlExec = string.Format("SELECT * FROM dbo.SIVPP_IndicacoesPagamentos_View WITH (NOLOCK) {0}{1}", sqlWhere, sqlOrderBy);
            }

            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sqlExec;

                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row becomes a child built by IndicacaoPagamentoViewChildInfo.Get at
                        // the reader's current position.
                        Add(IndicacaoPagamentoViewChildInfo.Get(dr));
                    }
                }
            }

            // A paged load takes its total from a separate count over the same filter. An unpaged
            // load uses the number of items read. A paged load with RetrieveTotalRowCount false
            // would leave the total at 0.
            if (criteria.RowEnd > 0)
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

        /// <summary>
        /// Linear search by Id. It throws ArgumentException rather than returning null when no item
        /// matches.
        /// </summary>
        public IndicacaoPagamentoViewChildInfo FindBy(Guid id)
        {
            foreach (IndicacaoPagamentoViewChildInfo element in this)
            {
                if (element.Id.Equals(id))
                {
                    return element;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        private int _totalRowCount = 0;

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        public static IndicacaoPagamentoViewListInfo GetById(Guid id)
        {
            // The Id condition is built with FilterParser.Format, while GetPorRecebimentoId below
            // builds its condition with string.Format.
            return Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static IndicacaoPagamentoViewListInfo GetPorRecebimentoId(Guid recebimentoId)
        {
            return Get(string.Format("SIVPP_RecebimentosId = '{0}'", recebimentoId));
        }

        /// <summary>
        /// Serializable so it can cross the data portal. It holds the finished WHERE text, the
        /// ORDER BY text and the paging range.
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

        [Serializable]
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

            /// <summary>
            /// Opens its own connection, runs SELECT count(*) on the view with the same WHERE text,
            /// and stores the scalar. _count stays 0 if no value comes back.
            /// </summary>
            protected override void DataPortal_Execute()
            {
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

                    using (var cmd = cn.CreateCommand())
                    {
                        string sqlExec = "SELECT count(*) FROM dbo.SIVPP_IndicacoesPagamentos_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sqlExec = sqlExec + " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sqlExec;

                        object oCount = cmd.ExecuteScalar();
                        if (oCount != null)
                        {
                            // In SQL Server count(*) returns an int, so unboxing to int matches
                            // the scalar's type.
                            _count = (int)oCount;
                        }
                    }
                }
            }
        }

        [Serializable]
        private class GetIdCommand : CommandBase
        {
            private Guid _id = Guid.Empty;

            public Guid Id
            {
                get { return _id; }
            }

            private string _filter;

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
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

                    using (var cmd = cn.CreateCommand())
                    {
                        string sqlExec = "SELECT Id FROM dbo.SIVPP_IndicacoesPagamentos_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sqlExec = sqlExec + " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sqlExec;

                        // ExecuteScalar gives the Id column of the first row, or null when no row
                        // matches, which leaves _id as Guid.Empty.
                        object oId = cmd.ExecuteScalar();
                        if (oId != null)
                        {
                            _id = (Guid)oId;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
