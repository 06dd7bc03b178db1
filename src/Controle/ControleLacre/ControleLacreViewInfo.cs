/*
 * Reads rows of the lacre control view (dbo.SIVPP_ControlesLacre_View) into read-only CSLA
 * objects, and can also compress them into number ranges. ControleLacreViewListInfo builds the SQL
 * from a filter, an optional sort and an optional row window, then runs it through
 * DataPortal.Fetch. Each row becomes a ControleLacreViewChildInfo through its SafeDataReader
 * constructor. GetCountCommand and GetIdCommand run single-value queries against the same view
 * with the same raw WHERE text. ProcessarConsulta re-reads the rows in sequence order and merges
 * consecutive ones into range items that use the second child constructor.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Csla;
using Csla.Data;
using Csla.Core;
using TalberiaCsla;

namespace SIVPP.Library.Controle.ControleLacre
{
	/// <summary>
	/// One read-only item of the list, built either from a view row through Fetch or as a range
	/// summary by ProcessarConsulta; the two paths fill different fields.
	/// </summary>
	[Serializable()]
	public class ControleLacreViewChildInfo : ReadOnlyBase<ControleLacreViewChildInfo>
	{
		#region Attributes

		private System.Guid _id = System.Guid.Empty;
		private System.Guid _principal_EmpresasId = System.Guid.Empty;
		private string _numero = string.Empty;
		private int _numeroSequencial = new int();
		/// <summary>
		/// Created with emptyIsMin true; FetchObject passes this same EmptyIsMin flag when reading
		/// DataEntrada, so the loaded value keeps that setting.
		/// </summary>
		private SmartDate _dataEntrada = new SmartDate(true);
		private StatusControleEnum _estado = new StatusControleEnum();
		private System.Guid _sIVPP_ResponsaveisInspecaoId = System.Guid.Empty;
		private string _motivo = string.Empty;
		private string _inspetor = string.Empty;

		/// <summary>
		/// The range fields _numeroInicial, _numeroFinal and _estadoString are set only by the
		/// range constructor; items read from the database leave them at 0 and empty.
		/// </summary>
		private int _numeroInicial = new int();
		private int _numeroFinal = new int();

		private string _estadoString = string.Empty;
		
		#endregion

		#region Propriedades Publicas

		[System.ComponentModel.DataObjectField(true, false)]
		public System.Guid Id
		{
			get { return _id; }
		}
		
		public System.Guid Principal_EmpresasId
		{
			get { return _principal_EmpresasId; }
		}
		
		public string Numero
		{
			get { return _numero; }
		}
		
		public int NumeroSequencial
		{
			get { return _numeroSequencial; }
		}
		
		public DateTime DataEntrada
		{
			get { return _dataEntrada.Date; }
		}
		
		public string DataEntradaString
		{
			get { return _dataEntrada.Text; }
		}
		
		public StatusControleEnum Estado
		{
			get { return _estado; }
		}
		
		public string EstadoCodigo
		{
			// Converts the enum to its stored code through StatusControleListValue; EstadoValor
			// does the same for the display value.
			get { return StatusControleListValue.GetCodigo(_estado); }
		}
		
		public string EstadoValor
		{
			get { return StatusControleListValue.GetValor(_estado); }
		}
		
		public System.Guid SIVPP_ResponsaveisInspecaoId
		{
			get { return _sIVPP_ResponsaveisInspecaoId; }
		}
		
		public string Motivo
		{
			get { return _motivo; }
		}
		
		public string Inspetor
		{
			get { return _inspetor; }
		}

		public string NumeroInicial
		{
			// Zero-pads to six digits, e.g. 42 gives "000042"; a value with more than six digits
			// comes back unpadded.
			get { return _numeroInicial.ToString().PadLeft(6, '0'); }
		}

		public string NumeroFinal
		{
			get { return _numeroFinal.ToString().PadLeft(6, '0'); }
		}

		public string EstadoString
		{
			get { return _estadoString; }
		}

		#endregion

		#region References
		
		#endregion

		#region Metodos Internos

		/// <summary>
		/// CSLA uses this value for identity; range items never set _id, so every one of them
		/// reports Guid.Empty.
		/// </summary>
		protected override object GetIdValue()
		{
			return _id;
		}
		
		internal static ControleLacreViewChildInfo Get(SafeDataReader dr)
		{
			return new ControleLacreViewChildInfo(dr);
		}

		/// <summary>
		/// Factory for a range item; ProcessarConsulta is its only caller in this file.
		/// </summary>
		internal static ControleLacreViewChildInfo Get(int numeroInicial, int numeroFinal, string estado, string inspetor, System.Guid inspetorId, string motivo, DateTime dataEntrada)
		{
			return new ControleLacreViewChildInfo(numeroInicial, numeroFinal, estado, inspetor, inspetorId, motivo, dataEntrada);
		}

		#endregion

		#region Construtores

		private ControleLacreViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		/// <summary>
		/// Leaves _id, _numero, _numeroSequencial, _principal_EmpresasId and _estado at their
		/// defaults; the state arrives as text in EstadoString, while Estado keeps the enum's
		/// default value.
		/// </summary>
		private ControleLacreViewChildInfo(int numeroInicial, int numeroFinal, string estado, string inspetor, System.Guid inspetorId, string motivo, DateTime dataEntrada)
		{
			_numeroInicial = numeroInicial;
			_numeroFinal = numeroFinal;
			_estadoString = estado;
			_inspetor = inspetor;
			_sIVPP_ResponsaveisInspecaoId = inspetorId;
			_motivo = motivo;
			_dataEntrada.Date = dataEntrada;
		}

		#endregion

		#region DataAccess
		
		private void Fetch(SafeDataReader dr)
		{
			FetchObject(dr);
			FetchChildren(dr);
		}

		/// <summary>
		/// Any failure while reading a column, such as a missing column or a wrong type, is
		/// rethrown wrapped in DataReaderException.
		/// </summary>
		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				_id = dr.GetGuid("Id");
				_principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
				_numero = dr.GetString("Numero");
				_numeroSequencial = dr.GetInt32("NumeroSequencial");
				_dataEntrada = dr.GetSmartDate("DataEntrada", _dataEntrada.EmptyIsMin, DateTimeKind.Local);
				// The view stores the state as a code; GetEnum turns it back into
				// StatusControleEnum.
				_estado = StatusControleListValue.GetEnum(dr.GetString("Estado"));
				_sIVPP_ResponsaveisInspecaoId = dr.GetGuid("SIVPP_ResponsaveisInspecaoId");
				_motivo = dr.GetString("Motivo");
				_inspetor = dr.GetString("Inspetor");
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}
		
		private void FetchChildren(SafeDataReader dr)
		{
		}
		#endregion
	}

	/// <summary>
	/// Read-only list of view rows; TotalRowCount reports the full match count even when only one
	/// page was loaded.
	/// </summary>
	[Serializable()]
	public class ControleLacreViewListInfo : ReadOnlyListBase<ControleLacreViewListInfo, ControleLacreViewChildInfo>, IReportTotalRowCount
	{
		/// <summary>
		/// Set by ExecuteFetch: the whole match count for paged queries, otherwise the number of
		/// rows loaded.
		/// </summary>
		private int _totalRowCount = 0;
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

		#region Busca Paginas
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

			/// <summary>
			/// Counts matching rows with the filter appended verbatim as the WHERE clause; an empty
			/// filter counts the whole view. If the scalar is null, Count stays 0.
			/// </summary>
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
						string commandText = "SELECT count(*) FROM dbo.SIVPP_ControlesLacre_View WITH (NOLOCK)";

						if (_filter != string.Empty)
						{
							commandText += " WHERE " + _filter;
						}

						cm.CommandType = CommandType.Text;
						cm.CommandText = commandText;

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

		#region Busca Id
		[Serializable()]
		private class GetIdCommand : CommandBase
		{
			private System.Guid _id = System.Guid.Empty;
			public System.Guid Id
			{
				get { return _id; }
			}

			private string _filter;

			public GetIdCommand(string filter)
			{
				_filter = filter;
			}

			/// <summary>
			/// ExecuteScalar returns the first column of the first row, so with several matches the
			/// Id comes from whichever row the server returns first. With no match it returns null
			/// and Id stays Guid.Empty.
			/// </summary>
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
						string commandText = "SELECT Id FROM dbo.SIVPP_ControlesLacre_View WITH (NOLOCK)";

						if (_filter != string.Empty)
						{
							commandText += " WHERE " + _filter;
						}

						cm.CommandType = CommandType.Text;
						cm.CommandText = commandText;

						object obj = cm.ExecuteScalar();

						if (obj != null)
						{
							_id = (Guid)obj;
						}
					}
				}
			}
		}
		#endregion

		#region Get

		/// <summary>
		/// These public overloads only turn the search object into filter text and pass it to the
		/// private overloads further down.
		/// </summary>
		public static ControleLacreViewListInfo Get(ISearchBase searchObject)
		{
			return Get(searchObject.GetFilter(), string.Empty);
		}

		public static ControleLacreViewListInfo Get(ISearchBase searchObject, string sortOrder)
		{
			return Get(searchObject.GetFilter(), sortOrder);
		}

		public static ControleLacreViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
		{
			return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
		}
		#endregion

		/// <summary>
		/// Returns a sortable view that wraps this list and does not copy it.
		/// </summary>
		public Csla.SortedBindingList<ControleLacreViewChildInfo> GetSortedList()
		{
			return new Csla.SortedBindingList<ControleLacreViewChildInfo>(this);
		}

		public static int GetCount(ISearchBase searchObject)
		{
			return GetCount(searchObject.GetFilter());
		}

		public static System.Guid GetId(ISearchBase searchObject)
		{
			return GetId(searchObject.GetFilter());
		}

		#region Construtores
		
		private ControleLacreViewListInfo()
		{}

		#endregion

		#region Metodos Internos

		private static ControleLacreViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}

		private static int GetCount(string filter)
		{
			GetCountCommand cmd = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
			return cmd.Count;
		}

		private static System.Guid GetId(string filter)
		{
			GetIdCommand cmd = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
			return cmd.Id;
		}

		/// <summary>
		/// A row window of 0,0 makes ExecuteFetch skip paging and load every match.
		/// </summary>
		private static ControleLacreViewListInfo Get(string filter, string sortOrder)
		{
			return Get(filter, sortOrder, 0, 0);
		}

		/// <summary>
		/// The sort text passes through FilterParser.Parse and the filter is used unchanged.
		/// RetrieveTotalRowCount is always true here, so every paged fetch also runs a count query.
		/// </summary>
		private static ControleLacreViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			return DataPortal.Fetch<ControleLacreViewListInfo>(
				new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

		#endregion

		#region DataAccess

		/// <summary>
		/// The list is unlocked so Add can work, and change events stay off while rows load; both
		/// flags are put back after the connection is disposed.
		/// </summary>
		private void DataPortal_Fetch(FilterCriteria criteria)
		{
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

				ExecuteFetch(cn, criteria);
			}
			this.IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

		/// <summary>
		/// Chooses one of three query shapes. RowEnd 0 selects every row. RowStart 1 uses TOP
		/// RowEnd. Any other start numbers rows with ROW_NUMBER and keeps the rows from RowStart to
		/// RowEnd; for example, 11 and 20 return rows 11 to 20.
		/// </summary>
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

			string commandText = string.Empty;
			
			if (criteria.RowEnd > 0)
			{
				if (criteria.RowStart == 1)
				{
					commandText = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_ControlesLacre_View WITH (NOLOCK) {1}{2}",
						criteria.RowEnd, filter, sortOrder);
				}
				else
				{
					commandText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * " + 
						"FROM dbo.SIVPP_ControlesLacre_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
						sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
				}
			}
			else
			{
				commandText = string.Format("SELECT * FROM dbo.SIVPP_ControlesLacre_View WITH (NOLOCK) {0}{1}",
					filter, sortOrder);
			}
		
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = commandText;
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						this.Add(ControleLacreViewChildInfo.Get(dr));
					}
				}
			}
			
			// A page knows only its own rows, so the total comes from a separate count with the
			// same filter; an unpaged fetch already holds every match.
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
		#endregion
		
		/// <summary>
		/// Linear search by Id; a missing id throws ArgumentException instead of returning null.
		/// </summary>
		public ControleLacreViewChildInfo FindBy(System.Guid id)
		{
			foreach (ControleLacreViewChildInfo item in this)
			{
				if (item.Id.Equals(id))
				{
					return item;
				}
			}

			throw new ArgumentException("Elemento não encontrado na lista");
		}

		/// <summary>
		/// Número total de registros
		/// </summary>
		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}

		/// <summary>
		/// Builds the Id filter through FilterParser.Format before calling the one-argument private
		/// Get.
		/// </summary>
		public static ControleLacreViewListInfo GetById(System.Guid id)
		{
			return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
		}

		/// <summary>
		/// Fetches the rows in the Disponivel state ordered by Numero and keeps only the first one,
		/// so the list holds zero or one item.
		/// </summary>
		public static ControleLacreViewListInfo ObterProximoLacreDisponivel()
		{
			return Get(string.Format("Estado = '{0}'", StatusControleListValue.GetCodigo(StatusControleEnum.Disponivel)), "Numero ASC", 1, 1);
		}

		/// <summary>
		/// Takes the row of the company with the highest Numero and returns its NumeroSequencial,
		/// or 0 when the company has no rows.
		/// </summary>
		public static int ObterUltimoCadastrado(Guid empresaId)
		{
			var result = Get(string.Format("Principal_EmpresasId = '{0}'", empresaId), "Numero DESC", 1, 1);

			return result.Count == 0 ? 0 : result[0].NumeroSequencial;
		}

		public static ControleLacreViewListInfo GetByNumeroLacre(Guid principal_EmpresasId, string numeroLacre)
		{
			// Doubles single quotes and matches Numero anywhere inside it; a null or empty number
			// turns into '%%', which matches every lacre of the company.
			return Get(string.Format("Principal_EmpresasId = '{0}' and Numero like '%{1}%'", principal_EmpresasId, (numeroLacre ?? string.Empty).Replace("'", "''")));
		}

		public static ControleLacreViewListInfo GetByNumeroLacreDisponivel(string numeroLacre)
		{
			// Exact match on Numero, with the state restricted to the code 'D'.
			return Get(string.Format("Numero = '{0}' and Estado = 'D'", (numeroLacre ?? string.Empty).Replace("'", "''")));
		}

		public static ControleLacreViewListInfo GetConsultaProcessada(ISearchBase searchObject)
		{
			return ProcessarConsulta(searchObject.GetFilter());
		}

		/// <summary>
		/// Loads the matching rows ordered by NumeroSequencial and merges runs of consecutive rows
		/// into range items. For example, Disponivel rows 5, 6 and 7 for one company on one day,
		/// followed by row 9, give a range from 5 to 7 and a range from 9 to 9.
		/// </summary>
		private static ControleLacreViewListInfo ProcessarConsulta(string filter)
		{
			ControleLacreViewListInfo collection = new ControleLacreViewListInfo();
			collection.RaiseListChangedEvents = false;
			collection.IsReadOnly = false;


			ControleLacreViewListInfo listaLacres = null;

			listaLacres = ControleLacreViewListInfo.Get(filter, "NumeroSequencial ASC");

			int numeroInicial = 0;
			ControleLacreViewChildInfo lacreAnterior = null;

			foreach (ControleLacreViewChildInfo item in listaLacres)
			{
				// The first row only opens the first range; there is nothing to compare it with
				// yet.
				if (lacreAnterior == null)
				{
					lacreAnterior = item;
					numeroInicial = item.NumeroSequencial;
					continue;
				}

				// For Disponivel and Utilizado, a range breaks on a change of company, a gap in
				// the sequence, a change of state, or a different day. For the other states, a
				// change of Inspetor or Motivo also breaks it.
				if (lacreAnterior.Estado == StatusControleEnum.Disponivel || lacreAnterior.Estado == StatusControleEnum.Utilizado)
				{
					if (item.Principal_EmpresasId != lacreAnterior.Principal_EmpresasId ||
							item.NumeroSequencial != lacreAnterior.NumeroSequencial + 1 ||
							item.Estado != lacreAnterior.Estado ||
							item.DataEntrada.ToString("dd/MM/yyyy") != lacreAnterior.DataEntrada.ToString("dd/MM/yyyy"))
					{
						// The range closes at the previous row. For these two states Inspetor and
						// Motivo are left blank, and the state travels as the enum name from
						// ToString, not as its code.
						collection.Add(ControleLacreViewChildInfo.Get(numeroInicial, lacreAnterior.NumeroSequencial,
																			lacreAnterior.Estado.ToString(),
																			string.Empty,
																			lacreAnterior.SIVPP_ResponsaveisInspecaoId,
																			string.Empty,
																			lacreAnterior.DataEntrada));
						// The current row opens the next range.
						numeroInicial = item.NumeroSequencial;
					}
				}
				else
				{
					if (item.Principal_EmpresasId != lacreAnterior.Principal_EmpresasId ||
							item.NumeroSequencial != lacreAnterior.NumeroSequencial + 1 ||
							item.Estado != lacreAnterior.Estado ||
							item.Inspetor != lacreAnterior.Inspetor ||
							item.Motivo != lacreAnterior.Motivo ||
							item.DataEntrada.ToString("dd/MM/yyyy") != lacreAnterior.DataEntrada.ToString("dd/MM/yyyy"))
					{
						collection.Add(ControleLacreViewChildInfo.Get(numeroInicial, lacreAnterior.NumeroSequencial,
																			lacreAnterior.Estado.ToString(),
																			lacreAnterior.Inspetor,
																			lacreAnterior.SIVPP_ResponsaveisInspecaoId,
																			lacreAnterior.Motivo,
																			lacreAnterior.DataEntrada));
						numeroInicial = item.NumeroSequencial;
					}

				}

				// The current row becomes the comparison base for the next row, so each range
				// grows one row at a time.
				lacreAnterior = item;
			}

			//Adiciona o último registro
			if (listaLacres.Count > 0)
			{
				// The loop adds a range only when a break occurs, so the last open range is added
				// here; an empty result adds nothing.
				collection.Add(ControleLacreViewChildInfo.Get(numeroInicial, lacreAnterior.NumeroSequencial,
																		lacreAnterior.Estado.ToString(),
																		lacreAnterior.Inspetor,
																		lacreAnterior.SIVPP_ResponsaveisInspecaoId,
																		lacreAnterior.Motivo,
																		lacreAnterior.DataEntrada));
			}

			// Locks the list again and turns events back on, matching the state DataPortal_Fetch
			// leaves its lists in.
			collection.IsReadOnly = true;
			collection.RaiseListChangedEvents = true;

			return collection;
		}
	}
}
