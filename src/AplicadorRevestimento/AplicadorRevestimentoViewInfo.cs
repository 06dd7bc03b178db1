/*
 * Loads read-only rows from the SIVPP_AplicadorRevestimentos_View view into a list of child info
 * items, with optional filtering, sorting and row-range paging. The public Get overloads take a
 * filter string from a search object and all lead to one private Get. That Get builds a
 * FilterCriteria and passes it through the data portal to DataPortal_Fetch. ExecuteFetch composes
 * the SQL text, turns each row into a child item and records a total row count, running a separate
 * count query when a page was requested. Two nested commands return the row count or a single Id
 * for a filter.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Talberia;
using TalberiaCsla;

namespace SIVPP.Library.AplicadorRevestimento
{
	[Serializable()]
	public class AplicadorRevestimentoViewChildInfo : ReadOnlyBase<AplicadorRevestimentoViewChildInfo>
	{
		#region Business Methods

		private Guid _id = Guid.Empty;

		[DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		private string _descricao = string.Empty;

		public string Descricao
		{
			get { return _descricao; }
		}

		private string _cpfCnpj = string.Empty;

		public string CpfCnpj
		{
			get { return _cpfCnpj; }
		}

		/// <summary>
		/// Joins the CPF/CNPJ and the description with " - ", so "X" and "Y" give "X - Y". When the
		/// CPF/CNPJ is null or empty, only the description is returned.
		/// </summary>
		public string CpfCnpjDescricao
		{
			get
            {
				if (string.IsNullOrEmpty(_cpfCnpj)) return _descricao;
				return _cpfCnpj + " - " + _descricao;
			}
		}

		protected override object GetIdValue()
		{
			return _id;
		}

		#endregion

		#region Criteria
		#endregion

		#region Factory Methods

		internal static AplicadorRevestimentoViewChildInfo Get(SafeDataReader dr)
		{
			return new AplicadorRevestimentoViewChildInfo(dr);
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Private constructor, so instances come only from Get(SafeDataReader). It reads the
		/// reader's current row, so the caller must already have advanced the reader with Read.
		/// </summary>
		private AplicadorRevestimentoViewChildInfo(SafeDataReader dr)
		{
			this.Fetch(dr);
		}

		#endregion

		#region Data Access Methods

		private void Fetch(SafeDataReader dr)
		{
			this.FetchObject(dr);
			this.FetchChildren(dr);
		}

		/// <summary>
		/// Any failure reading a column is rethrown as a DataReaderException that wraps the
		/// original exception.
		/// </summary>
		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				this._id = dr.GetGuid("Id");
				this._descricao = dr.GetString("Descricao");
				this._cpfCnpj = dr.GetString("CpfCnpj");
			}
			catch (Exception ex)
			{
				throw new Csla.DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{
		}

		#endregion
	}

	[Serializable()]
	public class AplicadorRevestimentoViewListInfo : ReadOnlyListBase<AplicadorRevestimentoViewListInfo, AplicadorRevestimentoViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		#region Criteria

		[Serializable()]
		private class FilterCriteria
		{
			public string Filter = string.Empty;

			public string SortOrder = string.Empty;

			public int RowStart;

			public int RowEnd;

			/// <summary>
			/// When true and a page is requested, ExecuteFetch runs a separate count query to fill
			/// TotalRowCount. Every Get path in this class passes true.
			/// </summary>
			public bool RetrieveTotalRowCount;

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

		#region Business Methods

		private int _totalRowCount;

		#endregion

		#region Factory Methods

		/// <summary>
		/// The public overloads take the filter from searchObject.GetFilter(). An empty sort order
		/// adds no ORDER BY clause.
		/// </summary>
		public static AplicadorRevestimentoViewListInfo Get(ISearchBase searchObject)
		{
			return AplicadorRevestimentoViewListInfo.Get(searchObject.GetFilter(), string.Empty);
		}

		public static AplicadorRevestimentoViewListInfo Get(ISearchBase searchObject, string sortOrder)
		{
			return AplicadorRevestimentoViewListInfo.Get(searchObject.GetFilter(), sortOrder);
		}

		public static AplicadorRevestimentoViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
		{
			return AplicadorRevestimentoViewListInfo.Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
		}

		/// <summary>
		/// Wraps this already-loaded list in a sortable view. It does not query the database again.
		/// </summary>
		public SortedBindingList<AplicadorRevestimentoViewChildInfo> GetSortedList()
		{
			return new SortedBindingList<AplicadorRevestimentoViewChildInfo>(this);
		}

		public static int GetCount(ISearchBase searchObject)
		{
			return AplicadorRevestimentoViewListInfo.GetCount(searchObject.GetFilter());
		}

		public static Guid GetId(ISearchBase searchObject)
		{
			return AplicadorRevestimentoViewListInfo.GetId(searchObject.GetFilter());
		}

		private AplicadorRevestimentoViewListInfo()
		{
			/* empty - Force use of factory methods */
		}
		#endregion

		#region Data Access

		private static AplicadorRevestimentoViewListInfo Get(string filter)
		{
			return AplicadorRevestimentoViewListInfo.Get(filter, string.Empty);
		}

		private static int GetCount(string filter)
		{
			// Runs GetCountCommand through the data portal and reads Count from the command object
			// it returns.
			return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
		}

		private static Guid GetId(string filter)
		{
			return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
		}

		private static AplicadorRevestimentoViewListInfo Get(string filter, string sortOrder)
		{
			// A row range of 0, 0 means no paging, so ExecuteFetch reads every matching row.
			return Get(filter, sortOrder, 0, 0);
		}

		private static AplicadorRevestimentoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			// The sort order goes through FilterParser.Parse before it is stored, while the filter
			// is stored exactly as given.
			return DataPortal.Fetch<AplicadorRevestimentoViewListInfo>(new FilterCriteria(
				filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// The list is read-only outside of a fetch, so it must be unlocked for Add to work.
			// List-change events are also switched off so that bound controls get no notice for
			// each added row.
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

				this.ExecuteFetch(cn, criteria);
			}
			this.IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string filter = string.Empty;
			// An empty filter or sort order adds no clause. Otherwise the text is prefixed with
			// WHERE or ORDER BY.
			if (criteria.Filter != string.Empty)
				filter = " WHERE " + criteria.Filter;

			string sortOrder = string.Empty;
			if (criteria.SortOrder != string.Empty)
				sortOrder = " ORDER BY " + criteria.SortOrder;

			string sql = string.Empty;
			if (criteria.RowEnd > 0)
			{
				// A page that starts at row 1 uses a plain TOP query. For example, RowStart 1 and
				// RowEnd 20 give TOP 20.
				if (criteria.RowStart == 1)
				{
					sql = string.Format(
						"SELECT TOP {0} * FROM dbo.SIVPP_AplicadorRevestimentos_View WITH (NOLOCK) {1}{2}",
						criteria.RowEnd, filter, sortOrder);
				}
				else
				{
					// Any other start numbers the rows with ROW_NUMBER and keeps rows from
					// RowStart to RowEnd, inclusive. For example, 21 and 40 return rows 21 to 40.
					// ROW_NUMBER needs an ORDER BY, so ORDER BY (SELECT NULL) is used when no sort
					// order is set. A RowStart of 0 also takes this branch and returns rows 1 to
					// RowEnd.
					sql =
					string.Format(
						"SELECT TOP {3} * " +
						"FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * " +
						"FROM dbo.SIVPP_AplicadorRevestimentos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
						sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
				}
			}
			else
			{
				sql =
				string.Format(
					"SELECT * FROM dbo.SIVPP_AplicadorRevestimentos_View WITH (NOLOCK) {0}{1}",
					filter, sortOrder);
			}

			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = sql;

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						this.Add(AplicadorRevestimentoViewChildInfo.Get(dr));
					}
				}
			}

			// In a paged fetch, Count is only the size of the page, so the total comes from a
			// count query over the same filter. In an unpaged fetch, the total is the number of
			// rows loaded. On a paged fetch with RetrieveTotalRowCount false, _totalRowCount keeps
			// its previous value.
			if (criteria.RowEnd > 0)
            {
				if (criteria.RetrieveTotalRowCount)
					_totalRowCount = GetCount(criteria.Filter);
            }
			else
				_totalRowCount = this.Count;
		}

		#endregion

		/// <summary>
		/// Searches the list from the start, one item at a time. It throws ArgumentException
		/// instead of returning null when no item has the given Id.
		/// </summary>
		public AplicadorRevestimentoViewChildInfo FindBy(Guid id)
        {
			foreach (AplicadorRevestimentoViewChildInfo objeto in this)
            {
				if (objeto.Id.Equals(id))
					return objeto;
            }
			throw new ArgumentException("Elemento não encontrado na lista");
		}

		#region IReportTotalRowCount Members

		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}

		#endregion

		#region Metodos auxiliares

		/// <summary>
		/// Builds an "Id = '...'" filter with FilterParser.Format and fetches the list without
		/// sorting or paging.
		/// </summary>
		public static AplicadorRevestimentoViewListInfo GetById(Guid id)
		{
			return AplicadorRevestimentoViewListInfo.Get(
				FilterParser.Format("Id = '{0}'",id.ToString()));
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
						string sql = "SELECT count(*) FROM dbo.SIVPP_AplicadorRevestimentos_View WITH (NOLOCK)";

						if (_filter != string.Empty)
							sql = sql + " WHERE " + _filter;

						cm.CommandType = CommandType.Text;
						cm.CommandText = sql;

						// count(*) with no GROUP BY returns exactly one int row, so the cast
						// matches. The null check only guards against a missing result.
						object count = cm.ExecuteScalar();
						if (count != null)
						{
							_count = (int)count;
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

			private string _filter = string.Empty;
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
						string sql = "SELECT Id FROM dbo.SIVPP_AplicadorRevestimentos_View WITH (NOLOCK)";

						if (_filter != string.Empty)
							sql = sql + " WHERE " + _filter;

						cm.CommandType = CommandType.Text;
						cm.CommandText = sql;

						// ExecuteScalar returns the Id from the first row. With no match it
						// returns null and Id stays Guid.Empty. If several rows match, the query
						// has no ORDER BY, so which Id comes back is not defined.
						object id = cm.ExecuteScalar();
						if (id != null)
						{
							_id = (Guid)id;
						}
					}
				}
			}
		}
		#endregion
	}
}
