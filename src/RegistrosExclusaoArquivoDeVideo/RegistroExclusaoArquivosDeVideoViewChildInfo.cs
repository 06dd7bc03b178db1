/*
 * Represents one read-only row of deletion-record data, filled column by column from a
 * SafeDataReader that a caller has positioned on a row. The internal Get factory is the only way
 * to create it. Get runs Fetch, which copies the columns into private fields, and the public
 * properties expose those fields, with the three dates also available as text.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.ComponentModel;

namespace SIVPP.Library.RegistrosExclusaoArquivoDeVideo
{
	[Serializable()]
	public class RegistroExclusaoArquivosDeVideoViewChildInfo : ReadOnlyBase<RegistroExclusaoArquivosDeVideoViewChildInfo>
	{
		#region Attributes

		private Guid _id = Guid.Empty;
		/// <summary>
		/// SmartDate(true) treats an empty date as the minimum value; the same EmptyIsMin setting
		/// is handed to GetSmartDate so a null column keeps that meaning.
		/// </summary>
		private SmartDate _registroDataHora = new SmartDate(true);
		private Guid _empresaId = Guid.Empty;
		private Guid _usuarioId = Guid.Empty;
		private string _nomeComputador = string.Empty;
		private bool _todosVideosExcluidos;
		private bool _excluirSomenteVideosCopiados;
		private SmartDate _dataInicialUltimaExclusao = new SmartDate(true);
		private SmartDate _dataFinalUltimaExclusao = new SmartDate(true);
		private string _horaInicialUltimaExclusao = string.Empty;
		private string _horaFinalUltimaExclusao = string.Empty;
		private string _tempoGasto = string.Empty;
		private string _usuarioNome = string.Empty;

		#endregion

		#region Public Properties

		[DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		public DateTime RegistroDataHora
		{
			get { return _registroDataHora.Date; }
		}

		public string RegistroDataHoraString
		{
			get
			{
				// Formats through DateTime.ToString with the current culture, whereas the other
				// date-string properties use SmartDate.Text. As a result, an empty registration
				// date shows as the minimum DateTime rather than as empty text.
				return _registroDataHora.Date.ToString();
			}
		}

		public Guid EmpresaId
		{
			get { return _empresaId; }
		}

		public Guid UsuarioId
		{
			get { return _usuarioId; }
		}

		public string NomeComputador
		{
			get
			{
				return _nomeComputador;
			}
		}

		public bool TodosVideosExcluidos
		{
			get
			{
				return _todosVideosExcluidos;
			}
		}

		public bool ExcluirSomenteVideosCopiados
		{
			get
			{
				return _excluirSomenteVideosCopiados;
			}
		}

		public DateTime DataInicialUltimaExclusao
		{
			get { return _dataInicialUltimaExclusao.Date; }
		}

		public string DataInicialUltimaExclusaoString
		{
			get
			{
				return _dataInicialUltimaExclusao.Text;
			}
		}

		public DateTime DataFinalUltimaExclusao
		{
			get { return _dataFinalUltimaExclusao.Date; }
		}

		public string DataFinalUltimaExclusaoString
		{
			get
			{
				return _dataFinalUltimaExclusao.Text;
			}
		}

		public string HoraInicialUltimaExclusao
		{
			get
			{
				return _horaInicialUltimaExclusao;
			}
		}

		public string HoraFinalUltimaExclusao
		{
			get
			{
				return _horaFinalUltimaExclusao;
			}
		}

		public string TempoGasto
		{
			get
			{
				return _tempoGasto;
			}
		}

		public string UsuarioNome
		{
			get
			{
				return _usuarioNome;
			}
		}

		#endregion

		#region Method

		protected override object GetIdValue()
		{
			// CSLA uses this value for equality and hashing, so two instances with the same Id
			// compare equal.
			return _id;
		}

		#endregion

		#region Factory Methods

		internal static RegistroExclusaoArquivosDeVideoViewChildInfo Get(SafeDataReader dr)
		{
			return new RegistroExclusaoArquivosDeVideoViewChildInfo(dr);
		}

		#endregion

		#region Constructors

		private RegistroExclusaoArquivosDeVideoViewChildInfo(SafeDataReader dr)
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

		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				_id = dr.GetGuid("Id");
				// Dates are read as local-kind values; SafeDataReader gives empty defaults instead
				// of throwing on null columns.
				_registroDataHora = dr.GetSmartDate("RegistroDataHora", _registroDataHora.EmptyIsMin, DateTimeKind.Local);
				_empresaId = dr.GetGuid("EmpresaId");
				_usuarioId = dr.GetGuid("UsuarioId");
				_nomeComputador = dr.GetString("NomeComputador");
				_todosVideosExcluidos = dr.GetBoolean("TodosVideosExcluidos");
				_excluirSomenteVideosCopiados = dr.GetBoolean("ExcluirSomenteVideosCopiados");
				_dataInicialUltimaExclusao = dr.GetSmartDate("DataInicialUltimaExclusao", _dataInicialUltimaExclusao.EmptyIsMin, DateTimeKind.Local);
				_dataFinalUltimaExclusao = dr.GetSmartDate("DataFinalUltimaExclusao", _dataFinalUltimaExclusao.EmptyIsMin, DateTimeKind.Local);
				_horaInicialUltimaExclusao = dr.GetString("HoraInicialUltimaExclusao");
				_horaFinalUltimaExclusao = dr.GetString("HoraFinalUltimaExclusao");
				_tempoGasto = dr.GetString("TempoGasto");
				_usuarioNome = dr.GetString("UsuarioNome");
			}
			catch (Exception ex)
			{
				// Any read failure, such as a missing column or a type mismatch, is wrapped in
				// DataReaderException, and because this runs inside the constructor no partly
				// filled object reaches the caller.
				throw new DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{ /* Nao ha lista de objetos filhos */}

		#endregion
	}
}
