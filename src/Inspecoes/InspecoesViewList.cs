/*
 * Reads rows of dbo.SIVPP_Inspecoes_View into read-only CSLA objects and answers questions about
 * the loaded set. Static factories on InspecoesViewListInfo build a FilterCriteria and call
 * DataPortal.Fetch. DataPortal_Fetch opens the connection, ExecuteFetch builds a plain, TOP or
 * ROW_NUMBER-paged query, and each reader row becomes an InspecoesViewChildInfo through its Get
 * factory. Filters and sort orders are SQL fragments appended after WHERE and ORDER BY, and two
 * command classes run single-value queries for an Id or a row count over the same view. The
 * TryGet/TryObter wrappers return failures as a Mensagem with a null list, and instance methods
 * scan the loaded items to judge a service type's inspections.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using TalberiaCsla;
using TalberiaCoreSF;
using SIVPP.Library.Listas;

namespace SIVPP.Library.Inspecoes
{
	/// <summary>
	/// Dados do objeto SIVPP_Inspecoes
	/// </summary>
	[Serializable()]
	public class InspecoesViewChildInfo : ReadOnlyBase<InspecoesViewChildInfo>
	{
		#region Campos
		/// <summary>
		/// Primary key of the row; GetIdValue and FindBy both rely on it.
		/// </summary>
		private Guid _id = Guid.Empty;

		private Guid _sivpp_OrdensServicoId = Guid.Empty;

		private Guid _sivpp_OrdemServicoItemId = Guid.Empty;

		/// <summary>
		/// Stays Guid.Empty until the reader supplies a value; Resultado treats an empty value as
		/// an inspection that has no result yet.
		/// </summary>
		private Guid _sivpp_UsuarioConclusaoId = Guid.Empty;

		private Guid _sivpp_UsuarioAberturaId = Guid.Empty;

		/// <summary>
		/// SmartDate(true) makes an empty date read as DateTime.MinValue, and its EmptyIsMin flag
		/// is passed back to the reader in FetchObject so loaded dates keep the same convention.
		/// </summary>
		private SmartDate _aberturaDataHora = new SmartDate(true);

		private SmartDate _conclusaoDataHora = new SmartDate(true);

		private SituacaoInspecaoEnum _situacao;

		/// <summary>
		/// Starts at OUTROS and is overwritten by FetchObject from the TipoServico column; OUTROS
		/// is the one type whose display text adds _descricao.
		/// </summary>
		private TipoServicoGarrariaEnum _tipoServico = TipoServicoGarrariaEnum.OUTROS;

		private string _numeroCIV = string.Empty;

		private string _numeroCIPP = string.Empty;

		private bool _aprovado;

		private bool _documentoEmitidoWS;

		private SmartDate _documentoEmitidoDataHora = new SmartDate(true);

		private string _laudoNumero = string.Empty;

		private string _laudoDigitoVerificador = string.Empty;

		private string _situacaoServico = string.Empty;

		private string _motivoCancelamento = string.Empty;

		private bool _pendenteCancelamentoWS;

		private string _nomeUsuarioImpressao = string.Empty;

		private string _criadoVersaoPonta = string.Empty;

		/// <summary>
		/// Free text used only by TipoServicoString, appended to the name when the type is OUTROS.
		/// </summary>
		private string _descricao = string.Empty;

		private bool _videosValidados;

		private SmartDate _videosValidadosDataHora = new SmartDate(true);

		private Guid _videosValidadosUsuarioId = Guid.Empty;

		private string _placa = string.Empty;

		private string _chassi = string.Empty;

		private string _numeroEquipamento = string.Empty;

		private int _numeroSequencialOs;

		private bool _servicoExigeFotos;

		private Guid _sivpp_ServicosId = Guid.Empty;

		#endregion

		#region Propriedades

		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		public Guid SIVPP_OrdensServicoId
		{
			get { return _sivpp_OrdensServicoId; }
		}

		public Guid SIVPP_OrdemServicoItemId
		{
			get { return _sivpp_OrdemServicoItemId; }
		}

		public Guid SIVPP_UsuarioConclusaoId
		{
			get { return _sivpp_UsuarioConclusaoId; }
		}

		public Guid SIVPP_UsuarioAberturaId
		{
			get { return _sivpp_UsuarioAberturaId; }
		}

		public DateTime AberturaDataHora
		{
			get { return _aberturaDataHora.Date; }
		}

		public string AberturaDataHoraString
		{
			// Formats with the "G" pattern of the current culture and has no empty-date check, so
			// an empty opening date prints DateTime.MinValue.
			get { return _aberturaDataHora.Date.ToString("G"); }
		}

		public DateTime ConclusaoDataHora
		{
			get { return _conclusaoDataHora.Date; }
		}

		public string ConclusaoDataHoraString
		{
			get
			{
				// An empty conclusion date reads as DateTime.MinValue because the field uses
				// emptyIsMin, so that value is shown as an empty string instead of a year-one
				// date.
				if (_conclusaoDataHora.Date == DateTime.MinValue)
				{ return string.Empty; }
				else
				{ return _conclusaoDataHora.Date.ToString("G"); }
			}
		}

		public SituacaoInspecaoEnum Situacao
		{
			get { return _situacao; }
		}

		public string SituacaoString
		{
			// Converts the enum back to its display value through SituacaoInspecaoListValue, the
			// same list FetchObject used to parse the stored code.
			get { return SituacaoInspecaoListValue.GetValor(_situacao); }
		}

		public TipoServicoGarrariaEnum TipoServico
		{
			get { return _tipoServico; }
		}

		public string TipoServicoString
		{
			get 
			{
				// For OUTROS the enum name and the free description are joined, e.g. "OUTROS -
				// <descricao>"; every other type takes its display value from
				// TipoServicoGarrariaListValue.
				if (_tipoServico.Equals(TipoServicoGarrariaEnum.OUTROS))
				{
					return string.Format("{0} - {1}", _tipoServico.ToString(), _descricao);
				}
				else
				{
					return TipoServicoGarrariaListValue.GetValor(_tipoServico);
				}
			}
		}

		public string NumeroCIV
		{
			// Left-pads with zeros to six characters, e.g. "123" becomes "000123"; PadLeft never
			// truncates, so longer values pass through unchanged, and an empty value becomes
			// "000000".
			get { return _numeroCIV.PadLeft(6, '0'); }
		}

		public string NumeroCIPP
		{
			get { return _numeroCIPP.PadLeft(6, '0'); }
		}

		public string NumeroDocumento
		{
			get 
			{ 
				// Picks the number that matches the service type, left-padded to six digits;
				// unlike NumeroCIV and NumeroCIPP an empty number stays empty instead of becoming
				// "000000".
				switch (_tipoServico)
				{case TipoServicoGarrariaEnum.CIV:
						if (!string.IsNullOrEmpty(_numeroCIV))
						{return _numeroCIV.PadLeft(6,'0');}
						else
						{ return string.Empty;}
					
					case TipoServicoGarrariaEnum.CIPP:
						if (!string.IsNullOrEmpty(_numeroCIPP))
						{return _numeroCIPP.PadLeft(6,'0');}
						else
						{ return string.Empty;}
						
					// Service types other than CIV and CIPP have no document number.
					default:
						return string.Empty;
				}
			}
		}

		public bool Aprovado
		{
			get { return _aprovado; }
		}

		public string Resultado
		{
			get 
			{
				// A missing conclusion user means the inspection has no result, whatever _aprovado
				// holds; otherwise the flag picks "Reprovado" or "Aprovado".
				// PossuiServicoFinalizaAprovado compares against this exact text.
				if (_sivpp_UsuarioConclusaoId == Guid.Empty)
				{ return string.Empty; }
				else if (_aprovado == false)
				{ return "Reprovado"; }
				else
				{ return "Aprovado";}
			}
		}

		public bool DocumentoEmitidoWS
		{
			get { return _documentoEmitidoWS; }
		}

		public DateTime DocumentoEmitidoDataHora
		{
			get { return _documentoEmitidoDataHora.Date; }
		}

		public string DocumentoEmitidoDataHoraString
		{
			// SmartDate.Text gives an empty string for an empty date, so unlike the DateTime
			// property no MinValue value reaches the caller.
			get { return _documentoEmitidoDataHora.Text; }
		}

		public string LaudoNumero
		{
			get { return _laudoNumero; }
		}

		public string LaudoDigitoVerificador
		{
			get { return _laudoDigitoVerificador; }
		}

		public string LaudoNumeroFormatado
		{
			// Pads the number to nine digits and the check digit to two, e.g. "4521" and "7" give
			// "000004521-07".
			get { return string.Format("{0}-{1}",_laudoNumero.PadLeft(9,'0'), _laudoDigitoVerificador.PadLeft(2,'0')); }
		}

		public string SituacaoServico
		{
			get { return _situacaoServico; }
		}

		public string MotivoCancelamento
		{
			get { return _motivoCancelamento; }
		}

		public bool PendenteCancelamentoWS
		{
			get { return _pendenteCancelamentoWS; }
		}

		public string NomeUsuarioImpressao
		{
			get { return _nomeUsuarioImpressao; }
		}

		public string CriadoVersaoPonta
		{
			get { return _criadoVersaoPonta; }
		}

		public bool VideosValidados
		{
			get { return _videosValidados; }
		}

		public DateTime VideosValidadosDataHora
		{
			get { return _videosValidadosDataHora.Date; }
		}

		public Guid VideosValidadosUsuarioId
		{
			get { return _videosValidadosUsuarioId; }
		}

		public string Placa
		{
			get { return _placa; }
		}

		public string Chassi
		{
			get { return _chassi; }
		}

		public string NumeroEquipamento
		{
			get { return _numeroEquipamento; }
		}

		public int NumeroSequencialOs
		{
			get { return _numeroSequencialOs; }
		}

		public bool ServicoExigeFotos
		{
			get { return _servicoExigeFotos; }
		}

		public Guid SIVPP_ServicosId
		{
			get { return _sivpp_ServicosId; }
		}
		#endregion

		#region Define Chave

		/// <summary>
		/// Supplies Id to the CSLA base class as the object's identity value.
		/// </summary>
		protected override object GetIdValue()
		{
			return _id;
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Internal factory so that only list code in this assembly builds items, always from a
		/// reader already positioned on a row.
		/// </summary>
		internal static InspecoesViewChildInfo Get(SafeDataReader dr)
		{
			return new InspecoesViewChildInfo(dr);
		}

		private InspecoesViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		#endregion

		#region Data Access

		/// <summary>
		/// Reads scalar columns first, then child data; FetchChildren reads nothing.
		/// </summary>
		private void Fetch(SafeDataReader dr)
		{
			// Carrega nossos valores.
			FetchObject(dr);
			FetchChildren(dr);
		}

		private void FetchObject(SafeDataReader dr)
		{
			// Every column is read by name, so each one listed must exist in the view; any read or
			// conversion error is rethrown wrapped in DataReaderException.
			try
			{
				_id = dr.GetGuid("Id");
				_sivpp_OrdensServicoId = dr.GetGuid("SIVPP_OrdensServicoId");
				_sivpp_OrdemServicoItemId = dr.GetGuid("SIVPP_OrdemServicoItemId");
				_sivpp_UsuarioConclusaoId = dr.GetGuid("SIVPP_UsuarioConclusaoId");
				_sivpp_UsuarioAberturaId = dr.GetGuid("SIVPP_UsuarioAberturaId");
				// Passing the field's own EmptyIsMin keeps the empty-date convention set by the
				// field initializer; the dates are marked as local time.
				_aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
				_conclusaoDataHora = dr.GetSmartDate("ConclusaoDataHora", _conclusaoDataHora.EmptyIsMin, DateTimeKind.Local);
				// Situacao and TipoServico are stored as codes and parsed into enums through their
				// list-value helpers.
				_situacao = SituacaoInspecaoListValue.GetEnum(dr.GetString("Situacao"));
				_tipoServico = TipoServicoGarrariaListValue.GetEnum(dr.GetString("TipoServico"));
				_numeroCIV = dr.GetString("NumeroCIV");
				_numeroCIPP = dr.GetString("NumeroCIPP");
				_aprovado = dr.GetBoolean("Aprovado");
				_documentoEmitidoWS = dr.GetBoolean("DocumentoEmitidoWS");
				_documentoEmitidoDataHora = dr.GetSmartDate("DocumentoEmitidoDataHora", _documentoEmitidoDataHora.EmptyIsMin, DateTimeKind.Local);
				_laudoNumero = dr.GetString("LaudoNumero");
				_laudoDigitoVerificador = dr.GetString("LaudoDigitoVerificador");
				_situacaoServico = dr.GetString("SituacaoServico");
				_motivoCancelamento = dr.GetString("MotivoCancelamento");
				_pendenteCancelamentoWS = dr.GetBoolean("PendenteCancelamentoWS");
				_nomeUsuarioImpressao = dr.GetString("NomeUsuarioImpressao");
				_criadoVersaoPonta = dr.GetString("CriadoVersaoPonta");
				_descricao = dr.GetString("Descricao");
				_videosValidados = dr.GetBoolean("VideosValidados");
				_videosValidadosDataHora = dr.GetSmartDate("VideosValidadosDataHora", _videosValidadosDataHora.EmptyIsMin, DateTimeKind.Local);
				_videosValidadosUsuarioId = dr.GetGuid("VideosValidadosUsuarioId");
				_placa = dr.GetString("Placa");
				_chassi = dr.GetString("Chassi");
				_numeroEquipamento = dr.GetString("NumeroEquipamento");
				_numeroSequencialOs = dr.GetInt32("NumeroSequencialOs");
				_servicoExigeFotos = dr.GetBoolean("ServicoExigeFotos");
				_sivpp_ServicosId = dr.GetGuid("SIVPP_ServicosId");
			}
			catch (Exception ex)
			{
				// The original exception is passed in so the reader failure is kept inside the
				// wrapper.
				throw new DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{
		}
		#endregion
	}

	/// <summary>
	/// Coleção de informações gerais do objeto SIVPP_Inspecoes
	/// </summary>
	[Serializable()]
	public class InspecoesViewListInfo : ReadOnlyListBase<InspecoesViewListInfo, InspecoesViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		#region Contrutores

		/// <summary>
		/// Private so instances come only from the static Get methods through the DataPortal.
		/// </summary>
		private InspecoesViewListInfo()
		{
			// require use of factory methods
		}
		#endregion

		#region Criteria

		/// <summary>
		/// Serializable because DataPortal.Fetch passes it to DataPortal_Fetch, which may run
		/// across a process boundary.
		/// </summary>
		[Serializable()]
		private class FilterCriteria
		{
			/// <summary>
			/// RowStart and RowEnd are 1-based inclusive row numbers; RowEnd of 0 means no paging.
			/// </summary>
			public int RowStart = 0;

			public int RowEnd = 0;

			/// <summary>
			/// Only consulted when paging; the only constructor call in this class passes true.
			/// </summary>
			public bool RetrieveTotalRowCount = false;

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

		#region Factory Methods

		/// <summary>
		/// Busca informações de SIVPP_Inspecoes de um filtro
		/// </summary>
		/// <param name="filter">Condição para a busca</param>
		public static InspecoesViewListInfo Get(string filter)
		{
			// Sorting and paging are both turned off: empty sort order, then rows 0 to 0.
			return Get( filter, string.Empty );
		}

		/// <summary>
		/// Busca informações de SIVPP_Inspecoes de um filtro
		/// </summary>
		/// <param name="filter">Condição para a busca</param>
		/// <param name="sortOrder">Condição para ordenar os registros</param>
		public static InspecoesViewListInfo Get(string filter, string sortOrder)
		{
			return Get( filter, sortOrder, 0, 0 );
		}
		
		/// <summary>
		/// Busca informações de SIVPP_Inspecoes de um filtro
		/// </summary>
		/// <param name="filter">Condição para a busca</param>
		/// <param name="sortOrder">Condição para ordenar os registros</param>
		/// <param name="rowStart">Registro inicial (retorno com paginação)</param>
		/// <param name="rowEnd">Registro final (retorno com paginação)</param>
		public static InspecoesViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			// The sort order passes through FilterParser.Parse while the filter is used as given;
			// RetrieveTotalRowCount is always true from here.
			return DataPortal.Fetch<InspecoesViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

		public static InspecoesViewListInfo GetById(Guid id)
		{
			// Returns a list, which holds no element when no row has that Id; the value goes
			// through FilterParser.Format with the "Id = '{0}'" pattern.
			return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
		}

		public static Guid GetId(string filter)
		{
			// DataPortal.Execute returns the executed command, so the result must be read from the
			// returned instance, not from the one created here.
			GetIdCommand command = new GetIdCommand(filter);
			command = DataPortal.Execute<GetIdCommand>(command);
			return command.Id;
		}

		[Serializable()]
		private class GetIdCommand : CommandBase
		{
			private string _filter;

			public Guid Id
			{
				get { return _id; }
			}
			private Guid _id = Guid.Empty;

			public GetIdCommand(string filter)
			{
				_filter = filter;
			}

			/// <summary>
			/// Runs on the data portal side; it opens its own connection and does not share one
			/// with the list fetch.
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
						// A connection failure is rethrown wrapped with the connection, before any
						// query runs.
						throw new DatabaseConnectionException(cn, ex);
					}

					using (SqlCommand cmd = cn.CreateCommand())
					{
						string query = "SELECT Id FROM dbo.SIVPP_Inspecoes_View WITH (NOLOCK)";

						// An empty filter queries the whole view; otherwise the text is appended
						// after WHERE.
						if (_filter != string.Empty)
						{query += " WHERE " + _filter;}

						cmd.CommandType = CommandType.Text;
						cmd.CommandText = query;						

						// ExecuteScalar returns the first column of the first row, or null when no
						// row matches, which leaves Id as Guid.Empty. With no ORDER BY, the row
						// used when several match is the first one the server returns.
						object result = cmd.ExecuteScalar();

						if (result != null)
						{
							_id = (Guid)result;
						}

					}
				}
			}
		}

		/// <summary>
		/// Counts matching rows through the same DataPortal.Execute pattern as GetId; ExecuteFetch
		/// also calls it to get the unpaged total.
		/// </summary>
		public static int GetCount(string filter)
		{
			GetCountCommand command = new GetCountCommand(filter);
			command = DataPortal.Execute<GetCountCommand>(command);
			return command.Count;
		}

		[Serializable()]
		private class GetCountCommand : CommandBase
		{
			public int Count
			{
				get { return _count; }
			}
			private int _count;

			private string _filter = string.Empty;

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
						string query = "SELECT count(*) FROM dbo.SIVPP_Inspecoes_View WITH (NOLOCK)";

						if (_filter != string.Empty)
						{query += " WHERE " + _filter;}

						cmd.CommandType = CommandType.Text;
						cmd.CommandText = query;

						// count(*) always returns one row, and SQL Server types it as int, so the
						// cast fits.
						object result = cmd.ExecuteScalar();

						if (result != null)
						{
							_count = (int)result;
						}

					}
				}
			}
		}

		/// <summary>
		/// SortedBindingList da Collection.
		/// </summary>
		public SortedBindingList<InspecoesViewChildInfo> GetSortedList()
		{
			// Wraps this list in a sortable view over the same items, so the grid can sort without
			// a new query.
			return new SortedBindingList<InspecoesViewChildInfo>(this);
		}
		#endregion

		#region DataPortal Methods

		/// <summary>
		/// Preenche a lista da collection conforme o filtro
		/// </summary>
		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Change events are paused and the read-only lock is lifted only while items are
			// added, then both are restored; Add would be refused while IsReadOnly is true.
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
					throw new DatabaseConnectionException(cn, ex);
				}

				// The open connection is handed to ExecuteFetch, and the using block closes it
				// once the rows are read.
				ExecuteFetch(cn, criteria);
			}
			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

		/// <summary>
		/// Builds one of three query shapes, reads every returned row into the list, then sets the
		/// total row count used for paging.
		/// </summary>
		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string whereClause = string.Empty;
			if (criteria.Filter != string.Empty)
			{ whereClause = " WHERE " + criteria.Filter; }

			string orderByClause = string.Empty;
			if (criteria.SortOrder != string.Empty)
			{ orderByClause = " ORDER BY " + criteria.SortOrder; }

			string query = string.Empty;
			// RowEnd of 0 or less means no paging: every matching row in the requested order.
			if (criteria.RowEnd > 0)
			{
				// The first page needs no numbering: rows 1 to 20 become SELECT TOP 20 with the
				// WHERE and ORDER BY appended.
				if (criteria.RowStart == 1)
				{ query = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_Inspecoes_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, whereClause, orderByClause); }
				else
				{ query = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Inspecoes_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", orderByClause != string.Empty ? orderByClause : " ORDER BY (SELECT NULL)", whereClause, criteria.RowStart, criteria.RowEnd); }
			}
			else
			{ query = string.Format("SELECT * FROM dbo.SIVPP_Inspecoes_View WITH (NOLOCK) {0}{1}", whereClause, orderByClause); }

			using (SqlCommand cmd = cn.CreateCommand())
			{
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = query;

				using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
				{
					while (dr.Read())
					{
						// Each item copies the values of the current reader row in its
						// constructor, so the reader can advance right after.
						Add(InspecoesViewChildInfo.Get(dr));
					}
				}
			}

			// Pegando o total de registros para realizar paginação.
			if (criteria.RowEnd > 0)
			{
				// A page holds only part of the rows, so the total comes from a separate count
				// query with the same filter.
				if (criteria.RetrieveTotalRowCount)
				{ _totalRowCount = GetCount(criteria.Filter); }
			}
			else
			{ _totalRowCount = this.Count; }
		}
		#endregion

		#region Métodos da ListInfo

		/// <summary>
		/// Recupera um objeto SIVPP_Inspecoes de um Id Específico
		/// </summary>
		/// <param name="id">Id do Objeto</param>
		public InspecoesViewChildInfo FindBy(Guid id)
		{
			// Linear scan by Id; when no item matches, ArgumentException is thrown instead of
			// returning null.
			foreach (InspecoesViewChildInfo item in this)
			{
				if (item.Id.Equals(id))
				{
					return item;
				}
			}

			throw new ArgumentException("Elemento não encontrado na lista");
		}

		/// <summary>
		/// Retorna o total de registros (sem parametros de paginação).
		/// </summary>
		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}

		/// <summary>
		/// Set only by ExecuteFetch; it stays 0 on a paged fetch when RetrieveTotalRowCount is
		/// false.
		/// </summary>
		private int _totalRowCount = 0;

		/// <summary>
		/// Formata o total de registro com base no total e quantidade exibido na grid.
		/// </summary>
		public string TotalRowCountFormatado
		{
			// Shows loaded rows against the total, e.g. "20 de 137" for a 20-row page of 137
			// matches.
			get { return string.Format("{0} de {1}", this.Count, _totalRowCount); }
		}
		#endregion

		#region Get Try

		/// <summary>
		/// Busca informações de SIVPP_Inspecoes de um filtro
		/// </summary>
		/// <param name="filter">Condição para a busca</param>
		/// <param name="businessObject">refrência da Lista de objeto de negócio de cliente.</param>
		public static Mensagem TryGet(string filter, out InspecoesViewListInfo businessObject)
		{
			// On failure the exception is handed to ExceptionHandlerBlock.CatchGetBlock to fill
			// msg, and businessObject stays null; callers must check both.
			Mensagem msg = new Mensagem();
			businessObject = null;

			try
			{businessObject = InspecoesViewListInfo.Get(filter);}
			catch (Exception ex)
			{ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);}

			return msg;
		}
		/// <summary>
		/// Busca informações de SIVPP_Inspecoes de um filtro
		/// </summary>
		/// <param name="filter">Condição para a busca</param>
		/// <param name="sortOrder">Condição para ordenar os registros</param>
		/// <param name="businessObject">refrência da Lista de objeto de negócio de cliente.</param>
		public static Mensagem TryGet(string filter, string sortOrder, out InspecoesViewListInfo businessObject)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;

			try
			{ businessObject = InspecoesViewListInfo.Get(filter, sortOrder); }
			catch (Exception ex)
			{ ExceptionHandlerBlock.CatchGetBlock(ex, ref msg); }

			return msg;
		}

		/// <summary>
		/// Busca informações de SIVPP_Inspecoes de um filtro
		/// </summary>
		/// <param name="filter">Condição para a busca</param>
		/// <param name="sortOrder">Condição para ordenar os registros</param>
		/// <param name="rowStart">Registro inicial (retorno com paginação)</param>
		/// <param name="rowEnd">Registro final (retorno com paginação)</param>
		/// <param name="businessObject">refrência da Lista de objeto de negócio de cliente.</param>
		public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out InspecoesViewListInfo businessObject)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;

			try
			{ businessObject = InspecoesViewListInfo.Get(filter, sortOrder, rowStart, rowEnd); }
			catch (Exception ex)
			{ ExceptionHandlerBlock.CatchGetBlock(ex, ref msg); }

			return msg;
		}

		public static Mensagem TryGetById(Guid id, out InspecoesViewListInfo businessObject)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;

			try
			{businessObject = InspecoesViewListInfo.GetById(id);}
			catch (Exception ex)
			{ ExceptionHandlerBlock.CatchGetBlock(ex, ref msg); }

			return msg;
		}

		public static Mensagem TryGetCount(string filter, out int count)
		{
			Mensagem msg = new Mensagem();
			// Count stays 0 when GetCount throws.
			count = 0;

			try
			{count = InspecoesViewListInfo.GetCount(filter);}
			catch (Exception ex)
			{ ExceptionHandlerBlock.CatchGetBlock(ex, ref msg); }

			return msg;
		}

		public bool PossuiServicoAberto(TipoServicoGarrariaEnum tipoServico)
		{
			// True as soon as one item has the given type and is Aberta; false on an empty list.
			foreach (InspecoesViewChildInfo item in this)
			{
				if (item.TipoServico == tipoServico &&
					item.Situacao == SituacaoInspecaoEnum.Aberta)
				{
					return true;
				}
			}

			return false;
		}

		public bool PossuiServicoAberto(string tipoServico)
		{
			foreach (InspecoesViewChildInfo item in this)
			{
				// The string is compared with the enum member name from ToString(), not the
				// display value.
				if (item.TipoServico.ToString() == tipoServico &&
					item.Situacao == SituacaoInspecaoEnum.Aberta)
				{
					return true;
				}
			}

			return false;
		}

		public bool PossuiServicoNaoCancelado()
		{
			foreach (InspecoesViewChildInfo item in this)
			{
				// True as soon as one item is in any situation other than Cancelada; false on an
				// empty list.
				if (item.Situacao != SituacaoInspecaoEnum.Cancelada)
 				{return true;}
			}

			return false;
		}

		public bool PossuiServicoFinalizaAprovado()
		{
			foreach (InspecoesViewChildInfo item in this)
			{
				// Depends on Resultado, so an item counts only if it also has a conclusion user
				// and the approval flag set.
				if (item.Situacao == SituacaoInspecaoEnum.Finalizada && item.Resultado == "Aprovado")
				{ return true;}
			}

			return false;
		}

		public bool PermiteAbrirReInspecao(string tipoServico)
		{
			foreach (InspecoesViewChildInfo item in this)
			{
				// Compares against TipoServicoString, the display text, which for OUTROS includes
				// the description; this differs from the overloads that compare the enum name.
				if (item.TipoServicoString == tipoServico)
				{
					// Any item of the type that is approved and Finalizada, Aberta or EmCorrecao
					// blocks a new inspection; otherwise, including an empty list, it is allowed.
					if (item.Aprovado && item.Situacao == SituacaoInspecaoEnum.Finalizada)
					{ return false; }
					else if ((item.Situacao == SituacaoInspecaoEnum.Aberta) ||
					         (item.Situacao == SituacaoInspecaoEnum.EmCorrecao))
					{ return false; }
				}
			}

			return true;
		}

		public bool PossuiInspecaoConcluida(string tipoServico)
		{
			foreach(InspecoesViewChildInfo item in this)
			{
				// Only a Finalizada item of the type counts, whether or not it was approved.
				if (item.TipoServico.ToString() == tipoServico &&
					item.Situacao == SituacaoInspecaoEnum.Finalizada)
				{ return true; }
			}

			return false;
		}

		public bool PermiteAbrirReInspecao(TipoServicoGarrariaEnum tipoServico)
		{
			foreach (InspecoesViewChildInfo item in this)
			{
				if (item.TipoServico == tipoServico)
				{
					// Unlike the string overload, only an approved Finalizada item or an Aberta
					// one blocks; an EmCorrecao item does not.
					if (item.Aprovado && item.Situacao == SituacaoInspecaoEnum.Finalizada)
					{ return false; }
					else if (item.Situacao == SituacaoInspecaoEnum.Aberta)
					{ return false; }
				}
			}

			return true;
		}

		public static Mensagem TryObterUltimaInspecao(Guid osItemId, out InspecoesViewListInfo businessObject)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;

			// InspecaoPesquisa turns the set properties into a filter; only the item id is set
			// here.
			InspecaoPesquisa pesquisa = InspecaoPesquisa.New();
			pesquisa.SIVPP_OrdemServicoItemId = osItemId;

			try
			{ businessObject = InspecoesViewListInfo.Get(pesquisa.GetFilter(), "AberturaDataHora DESC");}
			catch (Exception ex)
			{ ExceptionHandlerBlock.CatchGetBlock(ex, ref msg); }
			return msg;
		}

		public static Mensagem TryObterInspecoesNaoEmitidas(string filter, out InspecoesViewListInfo businessObject)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;

			InspecaoPesquisa pesquisa = InspecaoPesquisa.New();
			pesquisa.GenericFilter = filter;
			// The search properties take string values in the form InspecaoPesquisa expects;
			// SituacaoServico carries a comparison operator along with its value, and
			// GenericFilter adds the caller's extra condition.
			pesquisa.Situacao = "FI";
			pesquisa.DocumentoEmitidoWS = "false";
			pesquisa.Aprovado = "True";
			pesquisa.SituacaoServico = " <> 'CA'";

			try
			{ businessObject = InspecoesViewListInfo.Get(pesquisa.GetFilter(), "AberturaDataHora DESC");}
			catch (Exception ex)
			{ ExceptionHandlerBlock.CatchGetBlock(ex, ref msg); }
			return msg;
		}

		public static Mensagem TryObterInspecoesEmitidas(out InspecoesViewListInfo businessObject)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;

			InspecaoPesquisa pesquisa = InspecaoPesquisa.New();
			pesquisa.Situacao = "FI";
			pesquisa.DocumentoEmitidoWS = "true";
			pesquisa.Aprovado = "True";

			try
			{ businessObject = InspecoesViewListInfo.Get(pesquisa.GetFilter(), "AberturaDataHora DESC");}
			catch (Exception ex)
			{ ExceptionHandlerBlock.CatchGetBlock(ex, ref msg); }
			return msg;
		}

		/// <summary>
		/// Filters by company and by both web-service flags, with approval, but sets no Situacao.
		/// </summary>
		public static Mensagem TryObterInspecoesPedenteCancelamentoPorEmpresa(Guid empresaId, out InspecoesViewListInfo businessObject)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;

			InspecaoPesquisa pesquisa = InspecaoPesquisa.New();
			pesquisa.DocumentoEmitidoWS = "true";
			pesquisa.PendenteCancelamentoWS = "true";
			pesquisa.Aprovado = "True";
			pesquisa.Principal_EmpresasId = empresaId;

			try
			{ businessObject = InspecoesViewListInfo.Get(pesquisa.GetFilter(), "AberturaDataHora DESC");}
			catch (Exception ex)
			{ ExceptionHandlerBlock.CatchGetBlock(ex, ref msg); }
			return msg;
		}

		public static Mensagem TryGetAberturaDataHora(string filter, out InspecoesViewListInfo businessObject)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;

			// The filter is used as given; only the newest-first order is fixed.
			try
			{businessObject = InspecoesViewListInfo.Get(filter, "AberturaDataHora DESC");}
			catch (Exception ex)
			{ ExceptionHandlerBlock.CatchGetBlock(ex, ref msg); }

			return msg;
		}

		public static Mensagem TryObterUltimaInspecaoByOsId(Guid osId, out InspecoesViewListInfo businessObject)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;

			InspecaoPesquisa pesquisa = InspecaoPesquisa.New();
			// Filters by the order's id rather than an item id, so inspections of every item of
			// that order are returned.
			pesquisa.SIVPP_OrdensServicoId = osId;

			try
			{ businessObject = InspecoesViewListInfo.Get(pesquisa.GetFilter(), "AberturaDataHora DESC");}
			catch (Exception ex)
			{ ExceptionHandlerBlock.CatchGetBlock(ex, ref msg); }
			return msg;
		}

		public static Mensagem TryObterUltimaInspecaoValida(Guid osItemId, string tipoServico, out InspecoesViewListInfo businessObject)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;

			// Builds the filter directly: single quotes in the type are doubled so the value stays
			// inside its SQL literal, null becomes an empty type, and rows with Situacao 'CA' are
			// left out.
			string filter = string.Format("Situacao != 'CA' AND TipoServico = '{0}' AND SIVPP_OrdemServicoItemId = '{1}'", (tipoServico ?? string.Empty).Replace("'", "''"), osItemId);

			try
			{ businessObject = Get(filter, "AberturaDataHora DESC"); }
			catch (Exception ex)
			{ ExceptionHandlerBlock.CatchGetBlock(ex, ref msg); }
			return msg;
		}


		public static Mensagem TryObterUltimaInspecaoReprovada(Guid osId, string tipoServico, out InspecoesViewListInfo businessObject)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;

			// Keeps only rows with Situacao 'FI' and Aprovado = 0 for the type and order, newest
			// first, so the first element is the latest such inspection.
			string filter = string.Format("Situacao = 'FI' AND TipoServico = '{0}' AND SIVPP_OrdensServicoId = '{1}' AND Aprovado = 0", (tipoServico ?? string.Empty).Replace("'", "''"), osId);

			try
			{ businessObject = Get(filter, "AberturaDataHora DESC"); }
			catch (Exception ex)
			{ ExceptionHandlerBlock.CatchGetBlock(ex, ref msg); }
			return msg;
		}
		#endregion
	}
}
