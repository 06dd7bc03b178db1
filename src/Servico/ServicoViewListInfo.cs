/*
 * Fetches rows of dbo.SIVPP_Servicos_View into a read-only list of ServicoViewChildInfo, with
 * optional WHERE text, sort order and row-range paging. Public factories take an ISearchBase, call
 * its GetFilter, and funnel into the four-argument private Get. That Get sends FilterCriteria
 * through DataPortal.Fetch to DataPortal_Fetch and then ExecuteFetch. ExecuteFetch builds the
 * SELECT, adds one child per row, and sets TotalRowCount either from the loaded count or, when
 * paging, from GetCountCommand. GetCountCommand and GetIdCommand run their own count and Id
 * queries on new connections using the same filter text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using OtimizaCoreSF;
using Csla;
using Csla.Data;
using Csla.Core;
using OtimizaCsla;

namespace SIVPP.Library.Servico
{
	#region ReadOnlyListInfo

	[Serializable()]
    public class ServicoViewListInfo : ReadOnlyListBase<ServicoViewListInfo, ServicoViewChildInfo>, IReportTotalRowCount
	{      
        #region Business Properties and Methods
        /// <summary>
        /// Counts the rows matching the filter, not only those loaded. With paging it comes from a
        /// separate count query; otherwise it equals Count.
        /// </summary>
        private int _totalRowCount = 0;
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        #endregion
        
        #region Factory Methods
	
        public static ServicoViewListInfo Get(ISearchBase searchObject)
		{
            // Calling GetFilter here also refreshes the search object's cached Filter.
            return Get(searchObject.GetFilter(), String.Empty);
		}

        public static ServicoViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        public static ServicoViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }
	
        /// <summary>
        /// Returns a sorted view over this list, while the list itself keeps its loaded order.
        /// </summary>
        public SortedBindingList<ServicoViewChildInfo> GetSortedList()
		{
			return new SortedBindingList<ServicoViewChildInfo>(this);
		}

		public static int GetCount(ISearchBase searchObject)
		{
            return GetCount(searchObject.GetFilter());
		}

		/// <summary>
		/// Returns the Id from the first row the server returns for the filter, or Guid.Empty when
		/// no row comes back.
		/// </summary>
		public static Guid GetId(ISearchBase searchObject)
		{
            return GetId(searchObject.GetFilter());
        }

        public static ServicoViewListInfo GetById(Guid id)
        {
            // Goes through the one-argument Get, so there is no sort and no paging.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Fetch errors do not escape: on failure businessObject stays null and the returned
        /// Mensagem is filled by ExceptionHandlerBlock.CatchGetBlock.
        /// </summary>
        public static Mensagem TryGetByEmpresaId(Guid empresaId, out ServicoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(string.Format("Principal_EmpresasId = '{0}'", empresaId));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryGetById(Guid id, out ServicoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

		private ServicoViewListInfo()
		{ /* require use of factory method */ }

        private static ServicoViewListInfo Get(string filter)
		{
		    return Get(filter, string.Empty);
		}

		private static int GetCount(string filter)
		{
			GetCountCommand result = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));

			return result.Count;
		}

		private static Guid GetId(string filter)
		{
			GetIdCommand result = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));

			return result.Id;
		}

        private static ServicoViewListInfo Get(string filter, string sortOrder)
		{
            // RowEnd 0 selects the unpaged query in ExecuteFetch.
            return Get(filter, sortOrder, 0, 0);
		}

        private static ServicoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort text goes through FilterParser.Parse while the filter is used as given.
            // RetrieveTotalRowCount is always true from here.
            return DataPortal.Fetch<ServicoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			this.RaiseListChangedEvents = false;
            // The list is writable during the load and is locked again once ExecuteFetch returns.
            IsReadOnly = false;

            using (var connection = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    // Open failures are rethrown as DatabaseConnectionException carrying the
                    // connection.
                    throw new DatabaseConnectionException(connection, ex);
                }

                ExecuteFetch(connection, criteria);
                connection.Close();
            }

		    this.IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
			string filter = string.Empty;
			if (criteria.Filter != string.Empty)
			{
                filter = " WHERE " + criteria.Filter;
			}

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }
            
            string sql = string.Empty;
            // Three query shapes exist. RowEnd > 0 with RowStart 1 uses TOP, RowEnd > 0 with any
            // other RowStart numbers the rows, and RowEnd 0 or less loads every matching row.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    sql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_Servicos_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);                    
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY, so ORDER BY (SELECT NULL) stands in when no
                    // sort is given. Example: RowStart 11 and RowEnd 20 keep rows numbered 11 to
                    // 20, while RowStart 0 with RowEnd 10 keeps rows 1 to 10.
                    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Servicos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);;
                }                
            }
            else
            {
                sql = string.Format("SELECT * FROM dbo.SIVPP_Servicos_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }

			using (SqlCommand command = cn.CreateCommand())
			{
				command.CommandType = CommandType.Text;
				command.CommandText = sql;

				using (SafeDataReader dataReader = new SafeDataReader(command.ExecuteReader()))
				{
					while (dataReader.Read())
					{
                        Add(ServicoViewChildInfo.Get(dataReader));
                    }
				}
			}
                        
			// With paging, the count needs another round trip through GetCountCommand with the
			// same filter. Without paging, every matching row is already loaded.
			if (criteria.RowEnd > 0)
			{
                if (criteria.RetrieveTotalRowCount)
				    this._totalRowCount = GetCount(criteria.Filter);
			}
			else
			{
				this._totalRowCount = this.Count;
			}
		}

		/// <summary>
		/// Scans only the loaded rows, one by one, and throws ArgumentException rather than
		/// returning null when the Id is absent.
		/// </summary>
		public ServicoViewChildInfo FindBy(Guid id)
		{
			foreach (ServicoViewChildInfo servicoViewInfo in this)
			{
				if (servicoViewInfo.Id.Equals(id))
					return servicoViewInfo;
			}

			throw new ArgumentException("Elemento não encontrado na lista");
		}

		#endregion

        #region FilterCriteria

        /// <summary>
        /// Serializable because DataPortal may carry it to the server side.
        /// </summary>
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

        #endregion
	
        #region Commands

		[Serializable()]
		private class GetCountCommand : CommandBase
		{
            private int _count = 0;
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
                using (var connection = new SqlConnection(Database.SivppConnection))
				{
					try
					{
						connection.Open();
					}
					catch (Exception ex)
					{
						throw new DatabaseConnectionException(connection, ex);
					}

					using (SqlCommand command = connection.CreateCommand())
					{
                        string sql = "SELECT count(*) FROM dbo.SIVPP_Servicos_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql = sql + " WHERE " + _filter;
                        }

						command.CommandType = CommandType.Text;                        
						command.CommandText = sql;

						// The cast relies on count(*) coming back as an int, and the null check
						// covers a missing result.
						object result = command.ExecuteScalar();
                        if (result != null)
                        {
                            // Seta a propriedade Count
                            _count = (int)result;
                        }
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
                using (var connection = new SqlConnection(Database.SivppConnection))
				{
					try
					{
						connection.Open();
					}
					catch (Exception ex)
					{
						throw new DatabaseConnectionException(connection, ex);
					}

					using (SqlCommand command = connection.CreateCommand())
					{
                        // ExecuteScalar takes the first column of the first row, so with several
                        // matches the Id returned depends on the server's row order.
                        string sql = "SELECT Id FROM dbo.SIVPP_Servicos_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql = sql + " WHERE " + _filter;
                        }
                       
                        command.CommandType = CommandType.Text;
                        command.CommandText = sql;

						object result = command.ExecuteScalar();
                        if (result != null)
                        {
                            // Seta a propriedade Id
                            _id = (Guid)result;
                        }										
					}
				}
			}
		}

		#endregion
	}

	#endregion
}
