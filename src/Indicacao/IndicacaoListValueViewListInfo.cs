/*
 * Loads read-only rows from the SQL view dbo.SIVPP_IndicacoesListValue_View into a CSLA read-only
 * list, with an optional WHERE filter, ORDER BY and row-range paging. The public factories turn a
 * search object, an id or a name/document search into a filter string, and private overloads
 * funnel it into one Get that parses the sort order and sends a FilterCriteria through
 * DataPortal.Fetch. The fetch picks one of three SELECT shapes, adds each row as a child object,
 * then records TotalRowCount. Two command objects run a count or a single-Id scalar query against
 * the same view with the same filter.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Core;
using Csla.Data;

using TalberiaCsla;
using PrincipalLibrary;
using FiscalLibrary;

namespace SIVPP.Library.Indicacao
{
	[Serializable]
	public class IndicacaoListValueViewListInfo : ReadOnlyListBase<IndicacaoListValueViewListInfo, IndicacaoListValueViewChildInfo>, IReportTotalRowCount
	{
		/// <summary>
		/// Set by ExecuteFetch and exposed through TotalRowCount. For a paged fetch it holds the
		/// count of all matching rows, not just the rows loaded.
		/// </summary>
		int _totalRowCount;
		
		#region Factory Methods

        /// <summary>
        /// Recupera uma coleção com todos os objetos do tipo IndicacaoListValueViewInfo da base de dados.
        /// </summary>
        /// <returns>Uma coleção com todos os objetos do tipo IndicacaoListValueViewInfo da base de dados.</returns>
        public static IndicacaoListValueViewListInfo Get(ISearchBase searchObject)
        {
            return Get(searchObject.GetFilter(), string.Empty);
        }

        public static IndicacaoListValueViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// rowStart and rowEnd are 1-based inclusive row positions. A rowEnd of 0 turns paging off
        /// and loads every matching row.
        /// </summary>
        public static IndicacaoListValueViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        public SortedBindingList<IndicacaoListValueViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<IndicacaoListValueViewChildInfo>(this);
        }

        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Returns the Id of the first matching row, or Guid.Empty when no row matches.
        /// </summary>
        public static Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }

		/// <summary>
		/// Private, so instances come only from the factories through the data portal.
		/// </summary>
		IndicacaoListValueViewListInfo()
		{
            
		}
		
		static IndicacaoListValueViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}

		static int GetCount(string filter)
		{
            GetCountCommand cmd = new GetCountCommand(filter);
            return DataPortal.Execute<GetCountCommand>(cmd).Count;
		}

		private static Guid GetId(string filter)
		{
			GetIdCommand cmd = new GetIdCommand(filter);
			return DataPortal.Execute<GetIdCommand>(cmd).Id;
		}

		static IndicacaoListValueViewListInfo Get(string filter, string sortOrder)
		{
			// A rowEnd of 0 selects the unpaged query, so TotalRowCount ends up equal to Count.
			return Get(filter, sortOrder, 0, 0);
		}
		
		static IndicacaoListValueViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
            // Only the sort order goes through FilterParser.Parse here; the filter string is used
            // as given.
            string _strSortOrder = FilterParser.Parse(sortOrder);

            // RetrieveTotalRowCount is always true from this path, so every paged fetch also runs
            // the count query.
            FilterCriteria criteria = new FilterCriteria(filter, _strSortOrder, rowStart, rowEnd, true);
            return DataPortal.Fetch<IndicacaoListValueViewListInfo>(criteria);
		}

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
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }
		
		#endregion
		
		#region Data Access

		void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Change events are suppressed and the read-only flag is lifted while Add fills the
			// list, then both are restored after the fetch.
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
                    // Only a failure to open is wrapped in DatabaseConnectionException; errors
                    // from the query itself propagate unchanged.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
		}

        void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
            string _strFilter = string.Empty;
            // An empty filter produces no WHERE clause, and an empty sort order produces no ORDER
            // BY.
            if (criteria.Filter != string.Empty)
                _strFilter = " WHERE " + criteria.Filter;

            string _strSortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
                _strSortOrder = " ORDER BY " + criteria.SortOrder;

            string _strSQL = string.Empty;

            if (criteria.RowEnd > 0)
            {
                // With RowStart 1, TOP RowEnd gives the first page directly, e.g. RowStart 1 and
                // RowEnd 25 become TOP 25.
                if (criteria.RowStart == 1)
                {
                    _strSQL = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_IndicacoesListValue_View WITH (NOLOCK) {1}{2}",
                                            criteria.RowEnd, _strFilter, _strSortOrder);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY inside OVER, so ORDER BY (SELECT NULL) is used
                    // when no sort is given. For RowStart 21 and RowEnd 40, rows 21 through 40 are
                    // kept, which is 20 rows. A RowStart of 0 also lands here and yields rows 1
                    // through RowEnd.
                    _strSQL = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_IndicacoesListValue_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                                            _strSortOrder != string.Empty ? _strSortOrder : " ORDER BY (SELECT NULL)", _strFilter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                _strSQL = string.Format("SELECT * FROM dbo.SIVPP_IndicacoesListValue_View WITH (NOLOCK) {0}{1}",
                        _strFilter, _strSortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = _strSQL;

                // Each row is turned into a child object by IndicacaoListValueViewChildInfo.Get
                // and appended in reader order.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                        Add(IndicacaoListValueViewChildInfo.Get(dr));
                }
            }

            // A paged fetch issues a separate count query through the data portal with the same
            // raw filter. An unpaged fetch already holds every matching row, so Count is used.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                _totalRowCount = Count;
            }
        }

		/// <summary>
		/// Linear search by Id. It throws ArgumentException rather than returning null when no item
		/// matches.
		/// </summary>
		public IndicacaoListValueViewChildInfo FindBy(Guid id)
		{
			foreach (IndicacaoListValueViewChildInfo item in this)
				if (item.Id.Equals(id))
					return item;	

			throw new ArgumentException("Elemento não encontrado na lista");
		}

        public int TotalRowCount
        {
            get { return _totalRowCount; }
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
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string _strSQL = "SELECT count(*) FROM dbo.SIVPP_IndicacoesListValue_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            _strSQL += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = _strSQL;

                        object _objCount = cm.ExecuteScalar();
                        // The scalar from count(*) is cast straight to int, and _count stays 0 if
                        // nothing comes back.
                        if (_objCount != null)
                            _count = (int)_objCount;
                    }
                }
            }
        }

        [Serializable()]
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
					using(SqlCommand cm = cn.CreateCommand())
                    {
                        string _strSQL = "SELECT Id FROM dbo.SIVPP_IndicacoesListValue_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            _strSQL += " WHERE " + _filter;

						cm.CommandType = CommandType.Text;
						cm.CommandText = _strSQL;

						// ExecuteScalar reads the Id column of the first returned row. No ORDER BY
						// is given, so the server decides which matching row comes first.
						object _objId = cm.ExecuteScalar();
						if (_objId != null)
							_id = (Guid)_objId;
					}
				}
			}
		}
		#endregion

        #region Custom Factory Methods

        public static IndicacaoListValueViewListInfo GetById(Guid id)
        {
            // Unpaged and unsorted, so the list holds every row whose Id matches.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static IndicacaoListValueViewListInfo GetByCpfCnpjNomeRazaoSocial(Guid gruposGerenciaisId, string filtro)
        {
            // Drops everything from the first " - " onward, e.g. "Maria - 123" becomes "Maria". An
            // index of 0 is not cut, so text that starts with " - " is kept whole.
            int _intIndex = filtro.IndexOf(" - ");
            if (_intIndex > 0)
                filtro = filtro.Substring(0, _intIndex);

            // Doubles single quotes so the text stays inside the SQL literal, e.g. O'Neil becomes
            // O''Neil.
            filtro = filtro.Replace("'", "''");

            // Matches the text anywhere in the name or in CPF_CNPJ, limited to the given group and
            // to Situacao = 1, and sorts by Nome_RazaoSocial.
            return Get(string.Format("Principal_GruposGerenciaisId = '{0}' and (Nome_RazaoSocial like '%{1}%' or CPF_CNPJ like '%{1}%') and Situacao = 1",
                       gruposGerenciaisId, filtro), "Nome_RazaoSocial");
        }

        #endregion
    }
}
