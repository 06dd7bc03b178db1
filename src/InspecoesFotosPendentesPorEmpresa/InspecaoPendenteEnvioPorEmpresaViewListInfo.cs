/*
 * Loads rows of dbo.SIVPP_InspecoesPendentesEnvioPorEmpresa_View into a read-only CSLA list of
 * InspecaoPendenteEnvioPorEmpresaViewChildInfo. The Get overloads build FilterCriteria,
 * DataPortal.Fetch reaches DataPortal_Fetch, and ExecuteFetch builds the SQL, adds one child per
 * row and works out TotalRowCount. The total is inferred from how full the requested page came
 * back, and the count query runs only when the page is full. GetCount and GetEmpresaId run their
 * own commands over the view, and the TryGet methods report errors through a Mensagem.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Core;
using Csla.Data;
using System.Windows.Forms;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIVPP.Library.InspecoesFotosPendentesPorEmpresa
{
	[global::System.Serializable()]
	public class InspecaoPendenteEnvioPorEmpresaViewListInfo
        : ReadOnlyListBase<InspecaoPendenteEnvioPorEmpresaViewListInfo, InspecaoPendenteEnvioPorEmpresaViewChildInfo>, IReportTotalRowCount
	{
		#region Factory Methods

		/// <summary>
		/// Private so that instances come only from DataPortal.Fetch through the Get methods.
		/// </summary>
		private InspecaoPendenteEnvioPorEmpresaViewListInfo()
		{ /* require use of factory methods */ }

        public static InspecaoPendenteEnvioPorEmpresaViewListInfo Get(string filter)
        {
            return InspecaoPendenteEnvioPorEmpresaViewListInfo.Get(filter, string.Empty);
        }

        public static InspecaoPendenteEnvioPorEmpresaViewListInfo Get(string filter, string sortOrder)
        {
            // A rowStart and rowEnd of 0 mean no paging, so every matching row is read.
            return InspecaoPendenteEnvioPorEmpresaViewListInfo.Get(filter, sortOrder, 0, 0);
        }

        public static InspecaoPendenteEnvioPorEmpresaViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Only the sort order passes through FilterParser.Parse; the filter goes to the SQL
            // unchanged, and the total row count flag is always true here.
            return DataPortal.Fetch<InspecaoPendenteEnvioPorEmpresaViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static InspecaoPendenteEnvioPorEmpresaViewListInfo GetByEmpresaId(Guid empresaId)
        {
            // Builds the filter through FilterParser.Format from the id's text form.
            return InspecaoPendenteEnvioPorEmpresaViewListInfo.Get(FilterParser.Format("EmpresaId = '{0}'", empresaId.ToString()));
        }

        public static Guid GetEmpresaId(string filter)
        {
            // Returns the EmpresaId of the first matching row, or Guid.Empty when nothing matches.
            return DataPortal.Execute<GetEmpresaIdCommand>(new GetEmpresaIdCommand(filter)).EmpresaId;
        }

		public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        public SortedBindingList<InspecaoPendenteEnvioPorEmpresaViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<InspecaoPendenteEnvioPorEmpresaViewChildInfo>(this);
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Events are off and the list is writable only while rows are added; both are restored
			// after the connection closes.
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
					// Reports a failed Open as DatabaseConnectionException carrying the
					// connection.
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
            // An empty filter or sort order contributes no clause at all.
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
            if (criteria.RowEnd > 0)
            {
                // With RowStart 1 a plain TOP RowEnd returns the first page, so RowStart 1 and
                // RowEnd 20 give SELECT TOP 20.
                if (criteria.RowStart == 1)
                {
                    sql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_InspecoesPendentesEnvioPorEmpresa_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, where, sortOrder);
                }
                else
                {
                    // Any other start uses ROW_NUMBER, falling back to ORDER BY (SELECT NULL)
                    // because ROW_NUMBER needs an order. RowStart 21 and RowEnd 40 keep rows 21 to
                    // 40.
                    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_InspecoesPendentesEnvioPorEmpresa_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                sql = string.Format("SELECT * FROM dbo.SIVPP_InspecoesPendentesEnvioPorEmpresa_View WITH (NOLOCK) {0}{1}", where, sortOrder);
            }

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = sql;
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Adds one child per reader row, in query order.
                        this.Add(InspecaoPendenteEnvioPorEmpresaViewChildInfo.Get(dr));
                    }
                }
            }

            // Starts from the loaded count, which stays the total without paging, with RowStart 0,
            // or when RowStart equals RowEnd.
            this._totalRowCount = this.Count;
            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
            {
                // A full page means more rows may follow, so the count query decides; RowStart 21,
                // RowEnd 40 with 20 rows loaded runs GetCount. A short page is the last one, so
                // the total is derived: 7 rows from RowStart 21 give 7 + 21 - 1 = 27.
                if (criteria.RowEnd - criteria.RowStart + 1 == this.Count)
                {
                    // Without the flag, a full page reports only its own row count as the total.
                    if (criteria.RetrieveTotalRowCount)
                    {
                        this._totalRowCount = GetCount(criteria.Filter);
                    }
                }
                else
                {
                    this._totalRowCount = this.Count + criteria.RowStart - 1;
                }
            }
        }

		// Item
		public InspecaoPendenteEnvioPorEmpresaViewChildInfo FindBy(Guid empresaId)
        {
        	// Scans linearly and returns the first item with that EmpresaId, throwing
        	// ArgumentException when none matches.
        	foreach (InspecaoPendenteEnvioPorEmpresaViewChildInfo item in this)
            {
				if (item.EmpresaId.Equals(empresaId))
                {
                	return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

		#endregion

		#region IReportTotalRowCount Members

		/// <summary>
		/// Written only by ExecuteFetch, and 0 before any fetch.
		/// </summary>
		private int _totalRowCount = 0;

		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}

		#endregion

		#region Aliases

		public static Mensagem TryGet(string filter, out InspecaoPendenteEnvioPorEmpresaViewListInfo businessObject)
		{
			// On failure the out parameter stays null and the error is placed in the returned
			// Mensagem through CatchGetBlock.
			Mensagem mensagemErro = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = InspecaoPendenteEnvioPorEmpresaViewListInfo.Get(filter);
			}
			catch (Exception ex)
			{
			    OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
			}
			return mensagemErro;
		}

		public static Mensagem TryGet(string filter, string sortOrder, out InspecaoPendenteEnvioPorEmpresaViewListInfo businessObject)
		{
			Mensagem mensagemErro = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = InspecaoPendenteEnvioPorEmpresaViewListInfo.Get(filter, sortOrder);
			}
			catch (Exception ex)
			{
			    OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
			}
			return mensagemErro;
		}

		public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out InspecaoPendenteEnvioPorEmpresaViewListInfo businessObject)
		{
			Mensagem mensagemErro = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = InspecaoPendenteEnvioPorEmpresaViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
			}
			catch (Exception ex)
			{
			    OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
			}
			return mensagemErro;
		}

		public static Mensagem TryGetByEmpresaId(Guid empresaId, out InspecaoPendenteEnvioPorEmpresaViewListInfo businessObject)
		{
			// Follows the same pattern, with the result filtered to one EmpresaId.
			Mensagem mensagemErro = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = InspecaoPendenteEnvioPorEmpresaViewListInfo.GetByEmpresaId(empresaId);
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
            // The count stays 0 on failure, so check the Mensagem before reading a zero as no
            // rows.
            count = 0;
            try
            {
                count = InspecaoPendenteEnvioPorEmpresaViewListInfo.GetCount(filter);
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
		/// Serializable so that DataPortal can carry the filter, sort order and 1-based row range
		/// to DataPortal_Fetch.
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
		/// Counts the view's rows under the same filter text; ExecuteFetch uses it for full pages.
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
						string sql = "SELECT count(*) FROM dbo.SIVPP_InspecoesPendentesEnvioPorEmpresa_View WITH (NOLOCK)";
						if (_filter != string.Empty)
						{
							sql = sql + " WHERE " + _filter;
						}
						cmd.CommandType = System.Data.CommandType.Text;
						cmd.CommandText = sql;
						object result = cmd.ExecuteScalar();
						// count(*) returns one row even for no matches, so this normally holds an
						// int.
						if (result != null)
						{
							_count = (int)result;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads EmpresaId from the first row the filter returns.
		/// </summary>
		[global::System.Serializable()]
		private class GetEmpresaIdCommand : CommandBase
		{
			private string _filter;
			private Guid _empresaId = Guid.Empty;

			public Guid EmpresaId
			{
				get { return _empresaId; }
			}

			public GetEmpresaIdCommand(string filter)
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
						string sql = "SELECT EmpresaId FROM dbo.SIVPP_InspecoesPendentesEnvioPorEmpresa_View WITH (NOLOCK)";
						if (_filter != string.Empty)
						{
							sql = sql + " WHERE " + _filter;
						}
						cmd.CommandType = System.Data.CommandType.Text;
						cmd.CommandText = sql;
						object result = cmd.ExecuteScalar();
						// No matching row gives null, leaving _empresaId as Guid.Empty.
						if (result != null)
						{
							_empresaId = (Guid)result;
						}
					}
				}
			}
		}

		#endregion
	}
}
