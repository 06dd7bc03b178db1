/*
 * Reads rows of dbo.SIVPP_InspecoesPendentesCancelamentoPorEmpresa_View into read-only CSLA
 * objects. The static methods of InspecaoPendenteCancelamentoPorEmpresaViewListInfo send a
 * FilterCriteria or a command object through the CSLA DataPortal. DataPortal_Fetch opens a
 * connection, builds a SELECT from the raw filter and sort text, optionally paged by row number,
 * and adds one InspecaoPendenteCancelamentoPorEmpresaViewChildInfo per row, each filling its
 * fields from the open SafeDataReader. The list also records a total row count for paging, and two
 * nested commands return the first EmpresaId or the row count for a filter. The TryGet methods
 * wrap the Get calls and report failures through a TalberiaCoreSF.Mensagem.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

using TalberiaCsla;

namespace SIVPP.Library.InspecoesFotosPendentesPorEmpresa
{
	/// <summary>
	/// Holds one read-only view row. Its fields are set only while it is built from a reader, and
	/// no member changes them afterwards.
	/// </summary>
	[Serializable()]
	public class InspecaoPendenteCancelamentoPorEmpresaViewChildInfo : ReadOnlyBase<InspecaoPendenteCancelamentoPorEmpresaViewChildInfo>
	{
		#region Propriedades       
		
		private Guid _empresaId = Guid.Empty;
		
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid EmpresaId 
		{
		  get { return _empresaId; }
		} 
		
		private int _quantidade;
		
		public int Quantidade
		{
		  get { return _quantidade; }
		} 
		
		/// <summary>
		/// Starts empty, with empty treated as the minimum date. FetchObject passes the same
		/// EmptyIsMin setting to GetSmartDate, and RegistroDataHoraString exposes the SmartDate's
		/// text form.
		/// </summary>
		private SmartDate _registroDataHora = new SmartDate(true);
		
		public DateTime RegistroDataHora
		{
		  get { return _registroDataHora.Date; }
		} 
		
		public string RegistroDataHoraString
		{
		  get { return _registroDataHora.Text; }
		} 
		
		private int _codigo;
		
		public int Codigo
		{
		  get { return _codigo; }
		}
		#endregion

		#region Overrides

		/// <summary>
		/// The row's identity for CSLA is its EmpresaId.
		/// </summary>
		protected override object GetIdValue()
		{
			return _empresaId;
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// ExecuteFetch calls this once per row while the reader is positioned on that row, and the
		/// constructor reads the columns at once.
		/// </summary>
		internal static InspecaoPendenteCancelamentoPorEmpresaViewChildInfo Get(SafeDataReader dr)
		{
			return new InspecaoPendenteCancelamentoPorEmpresaViewChildInfo(dr);
		}

		private InspecaoPendenteCancelamentoPorEmpresaViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		#endregion

		#region Data Access

		private void Fetch(SafeDataReader dr)
		{
			FetchObject(dr);
			FetchChildren(dr);
		}

		/// <summary>
		/// Reads four columns by name. Any exception raised while reading is rethrown as
		/// DataReaderException.
		/// </summary>
		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				_empresaId = dr.GetGuid("EmpresaId");
				_quantidade = dr.GetInt32("Quantidade");
				_registroDataHora = dr.GetSmartDate("RegistroDataHora", _registroDataHora.EmptyIsMin, DateTimeKind.Local);
				_codigo = dr.GetInt32("Codigo");
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

		#endregion

		private void FetchChildren(SafeDataReader dr)
		{
		}
	}

	/// <summary>
	/// A read-only collection of view rows that also reports a total row count, through
	/// IReportTotalRowCount, for paged display.
	/// </summary>
	[Serializable()]
	public class InspecaoPendenteCancelamentoPorEmpresaViewListInfo : ReadOnlyListBase<InspecaoPendenteCancelamentoPorEmpresaViewListInfo, InspecaoPendenteCancelamentoPorEmpresaViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		/// <summary>
		/// Set by ExecuteFetch. It equals Count unless a paged fetch works out a different total.
		/// </summary>
		private int _totalRowCount = 0;

		#region Factory Methods
		private InspecaoPendenteCancelamentoPorEmpresaViewListInfo()
		{ /* require use of factory methods */ }

		/// <summary>
		/// Each shorter overload fills in defaults: an empty sort order, and RowStart and RowEnd of
		/// 0, which means no paging.
		/// </summary>
		public static InspecaoPendenteCancelamentoPorEmpresaViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}

		public static InspecaoPendenteCancelamentoPorEmpresaViewListInfo Get(string filter, string sortOrder)
		{
			return Get(filter, sortOrder, 0, 0);
		}

		public static InspecaoPendenteCancelamentoPorEmpresaViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			// The sort text goes through FilterParser.Parse, while the filter is used as given.
			// RetrieveTotalRowCount is always true on this path, so a full page triggers an extra
			// count query.
			return DataPortal.Fetch<InspecaoPendenteCancelamentoPorEmpresaViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

		public static InspecaoPendenteCancelamentoPorEmpresaViewListInfo GetByEmpresaId(Guid empresaId)
		{
			// Builds an equality filter on EmpresaId and fetches without sorting or paging.
			return Get(FilterParser.Format("EmpresaId = '{0}'", empresaId.ToString()));
		}

		public static Guid GetEmpresaId(string filter)
		{
			// Runs GetEmpresaIdCommand through the data portal and reads the result from the
			// command instance that comes back. The result is Guid.Empty when no row matches.
			return DataPortal.Execute<GetEmpresaIdCommand>(new GetEmpresaIdCommand(filter)).EmpresaId;
		}

		public static int GetCount(string filter)
		{
			return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
		}
		#endregion

		#region Retrieval Methods

		public Csla.SortedBindingList<InspecaoPendenteCancelamentoPorEmpresaViewChildInfo> GetSortedList()
		{
			return new Csla.SortedBindingList<InspecaoPendenteCancelamentoPorEmpresaViewChildInfo>(this);
		}
		/// <summary>
		/// Carries the fetch parameters through the DataPortal, which is why it is Serializable.
		/// DataPortal.Fetch routes it to the DataPortal_Fetch overload that takes this type.
		/// </summary>
		[Serializable()]
		private class FilterCriteria
		{
			public string Filter = string.Empty;
			public string SortOrder = string.Empty;
			public int RowStart = 0;
			public int RowEnd = 0;
			public bool RetrieveTotalRowCount = false;

			public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
			{
				Filter = filter;
				SortOrder = sortOrder;
				RowStart = rowStart;
				RowEnd = rowEnd;
				RetrieveTotalRowCount = retrieveTotalRowCount;
			}
		}

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// List-changed events are turned off and the list is unlocked while rows are added.
			// Both are restored, in the opposite order, after the connection is disposed.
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
					// A failure to open is rethrown as a DatabaseConnectionException built from
					// the connection and the original exception.
					throw new DatabaseConnectionException(cn, ex);
				}
				ExecuteFetch(cn, criteria);
			}
			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string stringFilter = string.Empty;
			if (criteria.Filter != string.Empty)
				stringFilter = " WHERE " + criteria.Filter;

			string stringSortOrder = string.Empty;
			if (criteria.SortOrder != string.Empty)
				stringSortOrder = " ORDER BY " + criteria.SortOrder;

			string query = string.Empty;
			// There are three query shapes. RowEnd 0 reads all matching rows. RowStart 1 takes the
			// first RowEnd rows with TOP. Any other start numbers the rows with ROW_NUMBER over
			// the sort order and keeps Row between RowStart and RowEnd, e.g. 11 to 20 for the
			// second page of ten.
			if (criteria.RowEnd > 0)
			{
				if (criteria.RowStart == 1)
				{
					query = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_InspecoesPendentesCancelamentoPorEmpresa_View WITH (NOLOCK) {1}{2}",
						criteria.RowEnd, stringFilter, stringSortOrder);
				}
				else
				{
					query = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_InspecoesPendentesCancelamentoPorEmpresa_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
						stringSortOrder != string.Empty ? stringSortOrder : " ORDER BY (SELECT NULL)", stringFilter, criteria.RowStart, criteria.RowEnd);
				}
			}
			else
			{
				query = string.Format("SELECT * FROM dbo.SIVPP_InspecoesPendentesCancelamentoPorEmpresa_View WITH (NOLOCK) {0}{1}",
					stringFilter, stringSortOrder);
			}

			using (SqlCommand cmd = cn.CreateCommand())
			{
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = query;

				// Each Read moves to a row that the new child consumes fully before the next
				// iteration.
				using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
				{
					while (dr.Read())
						Add(InspecaoPendenteCancelamentoPorEmpresaViewChildInfo.Get(dr));
				}
			}
			// The total defaults to the number of rows read. In a paged request, a full page means
			// more rows may exist, so the total comes from GetCount with the same filter. A short
			// page means the end was reached, so the total is Count + RowStart - 1, e.g. RowStart
			// 21, RowEnd 30 and 4 rows give 24. When RowStart equals RowEnd, the total stays at
			// Count.
			_totalRowCount = Count;
			if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
			{
				if (criteria.RowEnd - criteria.RowStart + 1 == Count)
				{
					if (criteria.RetrieveTotalRowCount)
						_totalRowCount = GetCount(criteria.Filter);
				}
				else
				{
					_totalRowCount = Count + criteria.RowStart - 1;
				}
			}
		}

		/// <summary>
		/// Scans the list in order and returns the first row with the given EmpresaId. It throws
		/// ArgumentException when no row matches.
		/// </summary>
		public InspecaoPendenteCancelamentoPorEmpresaViewChildInfo FindBy(Guid empresaId)
		{
			foreach (InspecaoPendenteCancelamentoPorEmpresaViewChildInfo selected in this)			
				if (selected.EmpresaId.Equals(empresaId))
				    return selected;
				
			throw new ArgumentException("Elemento não encontrado na lista");
		} 
			#endregion

		#region ISearchBase
		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}

		/// <summary>
		/// Each TryGet variant calls the matching Get inside try/catch. On an exception the out
		/// object stays null and CatchGetBlock fills the returned Mensagem.
		/// </summary>
		public static TalberiaCoreSF.Mensagem TryGet(string filter, out InspecaoPendenteCancelamentoPorEmpresaViewListInfo businessObject)
		{
			TalberiaCoreSF.Mensagem erroRetorno = new TalberiaCoreSF.Mensagem();
			businessObject = null;

			try
			{
				businessObject = Get(filter);
			}
			catch (Exception exception)
			{
				TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exception, ref erroRetorno);
			}

			return erroRetorno;
		}

		public static TalberiaCoreSF.Mensagem TryGet(string filter, string sortOrder, out InspecaoPendenteCancelamentoPorEmpresaViewListInfo businessObject)
		{
			TalberiaCoreSF.Mensagem erroRetorno = new TalberiaCoreSF.Mensagem();
			businessObject = null;

			try
			{
				businessObject = Get(filter, sortOrder);
			}
			catch (Exception exception)
			{
				TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exception, ref erroRetorno);
			}

			return erroRetorno;
		}

		public static TalberiaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out InspecaoPendenteCancelamentoPorEmpresaViewListInfo businessObject)
		{
			TalberiaCoreSF.Mensagem erroRetorno = new TalberiaCoreSF.Mensagem();
			businessObject = null;

			try
			{
				businessObject = Get(filter, sortOrder, rowStart, rowEnd);
			}
			catch (Exception exception)
			{
				TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exception, ref erroRetorno);
			}

			return erroRetorno;
		}
		public static TalberiaCoreSF.Mensagem TryGetByEmpresaId(Guid empresaId, out InspecaoPendenteCancelamentoPorEmpresaViewListInfo businessObject)
		{
			TalberiaCoreSF.Mensagem erroRetorno = new TalberiaCoreSF.Mensagem();
			businessObject = null;

			try
			{
				businessObject = GetByEmpresaId(empresaId);
			}
			catch (Exception exception)
			{
				TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exception, ref erroRetorno);
			}

			return erroRetorno;
		}
		public static TalberiaCoreSF.Mensagem TryGetCount(string filter, out int count)
		{
			TalberiaCoreSF.Mensagem erroRetorno = new TalberiaCoreSF.Mensagem();
			// count stays 0 when GetCount throws.
			count = 0;

			try
			{
				count = GetCount(filter);
			}
			catch (Exception exception)
			{
				TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exception, ref erroRetorno);
			}

			return erroRetorno;
		}
		#endregion

		#region Command
		/// <summary>
		/// A command that runs on the data portal: DataPortal.Execute calls DataPortal_Execute and
		/// returns the instance, whose property then holds the result.
		/// </summary>
		[Serializable()]
		private class GetEmpresaIdCommand : CommandBase
		{
			public Guid EmpresaId
			{
				get { return _empresaId; }
			}

			private string _filter = string.Empty;
			private Guid _empresaId = Guid.Empty;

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
						string query = "SELECT EmpresaId FROM dbo.SIVPP_InspecoesPendentesCancelamentoPorEmpresa_View WITH (NOLOCK)";
						if (_filter != string.Empty)
							query = query + " WHERE " + _filter;

						cmd.CommandType = CommandType.Text;
						cmd.CommandText = query;

						// ExecuteScalar returns the first column of the first row, or null when
						// there are no rows, in which case EmpresaId stays Guid.Empty. With
						// several matching rows only the first returned one is used, and no ORDER
						// BY decides which row that is.
						object returnValue = cmd.ExecuteScalar();
						if (returnValue != null)
							_empresaId = (Guid)returnValue;
					}
				}
			}
		} 

		[Serializable()]
		private class GetCountCommand : CommandBase
		{
			public int Count
			{
				get { return _count; }
			}

			private string _filter = string.Empty;
			private int _count = 0;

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
						string query = "SELECT count(*) FROM dbo.SIVPP_InspecoesPendentesCancelamentoPorEmpresa_View WITH (NOLOCK)";
						if (_filter != string.Empty)
							query = query + " WHERE " + _filter;

						cmd.CommandType = CommandType.Text;
						cmd.CommandText = query;

						// count(*) always yields one row, so the value is the number of matching
						// rows, 0 when none match.
						object returnValue = cmd.ExecuteScalar();
						if (returnValue != null)
							_count = (int)returnValue;
					}
				}
			}
		}

		#endregion
	}
}
