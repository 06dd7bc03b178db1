using System;

#if !NETFX_CORE
#endif
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.OrdemServico.ConsultaOrdemServico
{
#if !NETFX_CORE
	[Serializable()]
#endif
	public class ConsultaOrdemServicoViewListInfo : ReadOnlyListBase<ConsultaOrdemServicoViewListInfo, ConsultaOrdemServicoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
		#region Business Properties

		private int _totalRowCount;

		public int TotalRowCount
		{
			get
			{
				return _totalRowCount;
			}
		}

		#endregion

		#region Factory Methods

		private ConsultaOrdemServicoViewListInfo() { }
		
		public static ConsultaOrdemServicoViewListInfo Get(string filter)
		{
			return Get(filter, String.Empty);
		}

		public static ConsultaOrdemServicoViewListInfo Get(string filter, string sortOrder)
		{
			return Get(filter, sortOrder, 0, 0);
		}

        public static ConsultaOrdemServicoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
            return DataPortal.Fetch<ConsultaOrdemServicoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

		public static ConsultaOrdemServicoViewListInfo GetById(Guid id)
		{
			return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
		}

		public static Guid GetId(string filter)
		{
            GetIdCommand command = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
			return command.Id;
		}

		public static int GetCount(string filter)
		{
            GetCountCommand command = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
			return command.Count;
		}

		public SortedBindingList<ConsultaOrdemServicoViewChildInfo> GetSortedList()
		{
			return new SortedBindingList<ConsultaOrdemServicoViewChildInfo>(this);
		}

		public ConsultaOrdemServicoViewChildInfo FindBy(Guid id)
		{
			foreach (ConsultaOrdemServicoViewChildInfo item in this)
			{
				if (item.Id.Equals(id))
				{
					return item;
				}
			}
			throw new ArgumentException("Elemento não encontrado na lista");
		}

		#endregion

		#region Data Access

		#region Criteria

        [Serializable]
        private class FilterCriteria
		{
			public string Filter = String.Empty;
			public string SortOrder = String.Empty;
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

		#region Fetch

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
			if (criteria.RowEnd > 0)
			{
				if (criteria.RowStart == 1)
				{
                    sql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_ConsultaOrdensServico_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
				}
				else
				{
                    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_ConsultaOrdensServico_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
				}
			}
			else
			{
                sql = String.Format("SELECT * FROM dbo.SIVPP_ConsultaOrdensServico_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
			}

			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = sql;
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						this.Add(ConsultaOrdemServicoViewChildInfo.Get(dr));
					}
				}
			}

			if (criteria.RowEnd > 0)
			{
				if (criteria.RetrieveTotalRowCount)
					_totalRowCount = GetCount(criteria.Filter);
			}
			else
			{
				_totalRowCount = this.Count;
			}
		}

        [Serializable]
        private class GetIdCommand : CommandBase
		{
			private string _filter;

			private Guid _id = Guid.Empty;
			public Guid Id
			{
				get
				{
					return _id;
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
					using (SqlCommand cm = cn.CreateCommand())
					{
                        string sql = "SELECT Id FROM dbo.SIVPP_ConsultaOrdensServico_View WITH (NOLOCK)";
						if (_filter != string.Empty)
						{
							sql += " WHERE " + _filter;
						}
						cm.CommandType = CommandType.Text;
						cm.CommandText = sql;
						object obj = cm.ExecuteScalar();
						if (obj != null)
						{
							_id = (Guid)obj;
						}
					}
				}
			}
		}

        [Serializable]
        private class GetCountCommand : CommandBase
		{
			private string _filter = string.Empty;

			private int _count;
			public int Count
			{
				get
				{
					return _count;
				}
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
                        string sql = @"SELECT count(*) FROM dbo.SIVPP_ConsultaOrdensServico_View WITH (NOLOCK)";
						if (_filter != string.Empty)
						{
							sql += " WHERE " + _filter;
						}
						cm.CommandType = CommandType.Text;
						cm.CommandText = sql;
						object obj = cm.ExecuteScalar();
						if (obj != null)
						{
							_count = (int)obj;
						}
					}
				}
			}
		}

		#endregion

		#endregion

		#region Trychilds Methods

        /// <summary>
        /// Get a collection of the ConsultaOrdemServicoViewChildInfo by the filter param.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="businessObject"></param>
        /// <returns></returns>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, out ConsultaOrdemServicoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Get a collection of the ConsultaOrdemServicoViewChildInfo by the filter and sort param.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="sortOrder"></param>
        /// <param name="businessObject"></param>
        /// <returns></returns>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out ConsultaOrdemServicoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Get a collection of the ConsultaOrdemServicoViewChildInfo by the filter, sort and paging param.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="sortOrder"></param>
        /// <param name="rowStart"></param>
        /// <param name="rowEnd"></param>
        /// <param name="businessObject"></param>
        /// <returns></returns>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out ConsultaOrdemServicoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Get a collection of the ConsultaOrdemServicoViewChildInfo by the Id param.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="businessObject"></param>
        /// <returns></returns>
        public static OtimizaCoreSF.Mensagem TryGetById(Guid id, out ConsultaOrdemServicoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Return a count of the ConsultaOrdensServico_View
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            count = 0;
            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static ConsultaOrdemServicoViewListInfo GetByNumeroEquipamento(string numeroEquipamento)
        {
            string filter = string.Empty;
            if (string.IsNullOrEmpty(numeroEquipamento))
                filter = FilterParser.Format(" NumeroEquipamento <> ''");
            else
                filter = FilterParser.Format(" NumeroEquipamento LIKE '%{0}%' ", numeroEquipamento);
            return Get(filter, " DataAbertura DESC ", 1,30);
        }

        public static OtimizaCoreSF.Mensagem TryGetByNumeroEquipamento(string numeroEquipamento, out ConsultaOrdemServicoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetByNumeroEquipamento(numeroEquipamento);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        #endregion
    }
}
