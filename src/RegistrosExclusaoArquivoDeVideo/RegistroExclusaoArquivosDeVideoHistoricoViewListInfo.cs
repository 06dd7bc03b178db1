/*
 * Loads read-only, optionally paged rows from the
 * SIVPP_RegistroExclusaoArquivoDeVideoHistorico_View view through the CSLA data portal. It also
 * offers single-value helpers that return the first matching Id or a row count. Every Get overload
 * funnels into the four-argument one, which packs the filter, sort and row range into a
 * FilterCriteria. The portal then runs DataPortal_Fetch, which opens a connection and hands it to
 * ExecuteFetch to build the SQL, add one child per row and set TotalRowCount. The TryGet methods
 * wrap the same calls and return a Mensagem instead of letting exceptions escape.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Core;
using Csla.Data;
using Csla.Validation;
using System.Data;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIVPP.Library.RegistrosExclusaoArquivoDeVideo
{
	[Serializable()]
	public class RegistroExclusaoArquivosDeVideoHistoricoViewListInfo : ReadOnlyListBase<RegistroExclusaoArquivosDeVideoHistoricoViewListInfo, RegistroExclusaoArquivosDeVideoHistoricoViewChildInfo>, IReportTotalRowCount
	{
		#region Attributes

		/// <summary>
		/// Total number of rows matching the filter across all pages, exposed through
		/// TotalRowCount; NotUndoable keeps it out of CSLA's undo snapshots.
		/// </summary>
		[NotUndoable]
		private int _totalRowCount = 0;

		#endregion

		#region Constructors

		private RegistroExclusaoArquivosDeVideoHistoricoViewListInfo()
		{ /* Require use of factory methods */}

		#endregion

		#region Factory Methods

		public static RegistroExclusaoArquivosDeVideoHistoricoViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}

		public static RegistroExclusaoArquivosDeVideoHistoricoViewListInfo Get(string filter, string sortOrder)
		{
			// Passing 0 for both row bounds makes ExecuteFetch take its unpaged branch, so
			// TotalRowCount becomes the number of rows actually loaded.
			return Get(filter, sortOrder, 0, 0);
		}

		public static RegistroExclusaoArquivosDeVideoHistoricoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			// The sort text goes through FilterParser.Parse before use, while the filter is passed
			// as given and later appended verbatim after WHERE; the final true asks for a separate
			// count query whenever the result is paged.
			return DataPortal.Fetch<RegistroExclusaoArquivosDeVideoHistoricoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

		public static RegistroExclusaoArquivosDeVideoHistoricoViewListInfo GetById(Guid id)
		{
			// Builds an equality filter on Id, so the result is a list holding the rows whose Id
			// matches, empty when none do.
			return Get(FilterParser.Format(@"Id = '{0}'", id.ToString()));
		}

		[Serializable()]
		private class FilterCriteria
		{
			#region Attributes

			/// <summary>
			/// RowEnd above 0 turns paging on; RowStart is the 1-based position of the first row
			/// wanted, matching ROW_NUMBER numbering.
			/// </summary>
			public int RowStart = 0, RowEnd = 0;
			public bool RetrieveTotalRowCount;
			public string Filter = string.Empty;
			public string SortOrder = string.Empty;

			#endregion

			#region Constructors

			public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
			{
				Filter = filter;
				SortOrder = sortOrder;
				RowStart = rowStart;
				RowEnd = rowEnd;
				RetrieveTotalRowCount = retrieveTotalRowCount;
			}

			#endregion
		}

		public static Guid GetId(string filter)
		{
			// Returns the Id of the first row the view yields for the filter, or Guid.Empty when
			// nothing matches; with no ORDER BY, which row comes first among several matches is
			// left to the database.
			return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
		}

		#region GetId

		[Serializable()]
		private class GetIdCommand : CommandBase
		{
			#region Attributes

			private Guid _id = Guid.Empty;
			public Guid Id
			{
				get { return _id; }
			}

			private string _filter;

			#endregion

			#region Constructors

			public GetIdCommand(string filter)
			{
				_filter = filter;
			}

			#endregion

			#region Execute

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
						string SQL = "SELECT Id FROM dbo.SIVPP_RegistroExclusaoArquivoDeVideoHistorico_View WITH (NOLOCK)";

						// An empty filter queries the whole view; any other text is appended after
						// WHERE unchanged.
						if (_filter != string.Empty)
						{
							SQL = SQL + @" WHERE " + _filter;
						}

						cm.CommandType = CommandType.Text;
						cm.CommandText = SQL;

						object temp = cm.ExecuteScalar();

						// ExecuteScalar yields null when the query returns no rows, in which case
						// _id keeps Guid.Empty.
						if (temp != null)
						{
							_id = (Guid)temp;
						}
					}

				}
			}

			#endregion
		}

		#endregion

		#region GetCount

		/// <summary>
		/// Conta os registros que respondem ao filtro
		/// </summary>
		/// <param name="filter">Filtro dos registros</param>
		/// <returns>int - Número de registros cujo filtro retorna</returns>
		public static int GetCount(string filter)
		{
			return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
		}

		[Serializable()]
		private class GetCountCommand : CommandBase
		{
			#region Attributes

			private int _count;
			public int Count
			{
				get { return _count; }
			}

			private string _filter = string.Empty;

			#endregion

			#region Constructors

			/// <summary>
			/// Inicia a classe com um filtro pré-determinado
			/// </summary>
			/// <param name="filter">Filtro dos registros</param>
			public GetCountCommand(string filter)
			{
				_filter = filter;
			}

			#endregion

			#region Execute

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
						string SQL = @"SELECT count(*) FROM dbo.SIVPP_RegistroExclusaoArquivoDeVideoHistorico_View WITH (NOLOCK)";
						if (_filter != string.Empty)
						{
							SQL = SQL + @" WHERE " + _filter;
						}

						cm.CommandType = CommandType.Text;
						cm.CommandText = SQL;
						object temp = cm.ExecuteScalar();

						if (temp != null)
						{
							// count(*) comes back as a SQL int, which ADO.NET boxes as Int32, so
							// the unboxing cast matches.
							_count = (int)temp;
						}
					}
				}
			}

			#endregion
		}

		#endregion

		#endregion

		#region Authorization

		/// <summary>
		/// Determina se o usuário atual tem permissão para obter a lista
		/// </summary>
		/// <returns>Retorna true ou false</returns>
		public static bool CanGetObject()
		{
			// Permission is a plain role membership test on the current CSLA principal; the fetch
			// paths here do not call it, so callers decide when to check.
			return ApplicationContext.User.IsInRole("ExclusaoArquivosDeVideoHistoricoViewListInfoGet");
		}

		#endregion

		#region Sorting

		/// <summary>
		/// Retorna a lista envolvida em uma lista ordenável
		/// </summary>
		/// <returns>Retorna a lista</returns>
		public SortedBindingList<RegistroExclusaoArquivosDeVideoHistoricoViewChildInfo> GetSortedList()
		{
			// The wrapper presents a sorted view over this list without reordering the list
			// itself.
			return new SortedBindingList<RegistroExclusaoArquivosDeVideoHistoricoViewChildInfo>(this);
		}

		#endregion

		#region Data Access

		#region Fetch

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// List-changed events are muted and the read-only flag is lifted so ExecuteFetch can
			// Add rows without raising a notification per row; both are restored once the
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
					// Open failures are rethrown as DatabaseConnectionException carrying the
					// connection, so callers see one exception type for connection problems.
					throw new DatabaseConnectionException(cn, ex);
				}

				ExecuteFetch(cn, criteria);
			}

			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string SQLFilter = string.Empty;
			if (criteria.Filter != string.Empty)
			{
				SQLFilter = " WHERE " + criteria.Filter;
			}

			string SQLOrderBy = string.Empty;
			if (criteria.SortOrder != string.Empty)
			{
				SQLOrderBy = @" ORDER BY " + criteria.SortOrder;
			}

			string SQL = string.Empty;
			// The SQL takes one of three shapes. A RowEnd of 0 or less returns every matching row.
			// A RowStart of 1 uses a plain TOP RowEnd. Any other RowStart numbers the rows and
			// keeps positions RowStart through RowEnd, so RowStart 11 and RowEnd 20 return rows 11
			// to 20, ten rows, of the sorted result.
			if (criteria.RowEnd > 0)
			{
				if (criteria.RowStart == 1)
				{
					SQL = string.Format(@"SELECT TOP {0} * FROM dbo.SIVPP_RegistroExclusaoArquivoDeVideoHistorico_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, SQLFilter, SQLOrderBy);
				}
				else
				{
					// ROW_NUMBER requires an ORDER BY inside OVER, so with no sort order the ORDER
					// BY (SELECT NULL) placeholder numbers rows in whatever order the server reads
					// them. The sort text moves into OVER here, and the outer query has no ORDER
					// BY of its own. A RowStart of 0 also lands here and behaves like 1.
					SQL = string.Format(@"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_RegistroExclusaoArquivoDeVideoHistorico_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", SQLOrderBy != string.Empty ? SQLOrderBy : " ORDER BY (SELECT NULL)", SQLFilter, criteria.RowStart, criteria.RowEnd);
				}
			}
			else
			{
				SQL = string.Format(@"SELECT * FROM dbo.SIVPP_RegistroExclusaoArquivoDeVideoHistorico_View WITH (NOLOCK) {0}{1}", SQLFilter, SQLOrderBy);
			}

			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = SQL;

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						// Each reader row becomes one child built by the child class's Get
						// factory, added in the order the query returned it.
						this.Add(RegistroExclusaoArquivosDeVideoHistoricoViewChildInfo.Get(dr));
					}
				}
			}

			// When paged, the list holds only one page, so the total comes from a separate count
			// query with the same filter; unpaged, the list already holds every matching row.
			if (criteria.RowEnd > 0)
			{
				if (criteria.RetrieveTotalRowCount) _totalRowCount = GetCount(criteria.Filter);
			}
			else
			{
				_totalRowCount = this.Count;
			}
		}

		#endregion

		#endregion

		#region Find Methods

		/// <summary>
		/// Linear scan by Id; throws ArgumentException instead of returning null when no item
		/// matches.
		/// </summary>
		public RegistroExclusaoArquivosDeVideoHistoricoViewChildInfo FindBy(Guid id)
		{
			foreach (RegistroExclusaoArquivosDeVideoHistoricoViewChildInfo info in this)
			{
				if (info.Id.Equals(id)) return info;
			}
			throw new ArgumentException("Elemento não encontrado na lista");
		}

		#endregion

		#region IReportTotalRowCount Members

		/// <summary>
		/// Retorna a quantidade máxima de registros que a pesquisa poderia retornar
		/// </summary>
		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}

		#endregion

		#region TryMethods

		/// <summary>
		/// Exceptions from Get are caught and passed, with the Mensagem by ref, to
		/// ExceptionHandlerBlock.CatchGetBlock. On failure businessObject stays null, so callers
		/// should inspect the returned Mensagem before using it.
		/// </summary>
		public static Mensagem TryGet(string filter, out RegistroExclusaoArquivosDeVideoHistoricoViewListInfo businessObject)
		{
			Mensagem mensagem = new Mensagem();
			businessObject = null;

			try
			{
				businessObject = Get(filter);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}

		public static Mensagem TryGet(string filter, string sortOrder, out RegistroExclusaoArquivosDeVideoHistoricoViewListInfo businessObject)
		{
			Mensagem mensagem = new Mensagem();
			businessObject = null;

			try
			{
				businessObject = Get(filter, sortOrder);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}

		public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out RegistroExclusaoArquivosDeVideoHistoricoViewListInfo businessObject)
		{
			Mensagem mensagem = new Mensagem();
			businessObject = null;

			try
			{
				businessObject = Get(filter, sortOrder, rowStart, rowEnd);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}

		public static Mensagem TryGetById(Guid id, out RegistroExclusaoArquivosDeVideoHistoricoViewListInfo businessObject)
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

		/// <summary>
		/// count is 0 both when nothing matches and when the query fails, so a 0 alone does not
		/// show whether the query succeeded.
		/// </summary>
		public static Mensagem TryGetCount(string filter, out int count)
		{
			Mensagem mensagem = new Mensagem();
			count = 0;

			try
			{
				count = GetCount(filter);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}

		#endregion
	}
}
