/*
 * Holds search fields for deletion records and turns them into the text of a SQL condition. Each
 * setter turns null into empty and calls PropertyHasChanged only when the value really changes.
 * GetFilter then reads the fields and appends one condition per filled field, joined by AND, plus
 * an optional OR group for the generic text. It trims the trailing connector and caches the result
 * for the Filter property. Empty strings and Guid.Empty mean a field takes no part in the search,
 * and date fields that fail to parse are skipped as well.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using Csla;
using System.ComponentModel;
using OtimizaCsla;

using Csla.Core;
using Csla.Data;

namespace SIVPP.Library.RegistrosExclusaoArquivoDeVideo
{
	[Serializable()]
	public class RegistroExclusaoArquivosDeVideoPesquisa : BusinessBase, ISearchBase
	{
		#region Attributes

		/// <summary>
		/// Result of the last GetFilter call; it is empty until GetFilter runs and is not refreshed
		/// when properties change afterwards.
		/// </summary>
		private string _filter = string.Empty;

		private Guid _id = Guid.Empty;
		/// <summary>
		/// Date bounds are kept as raw text and parsed only in GetFilter, so any text is accepted
		/// here and unparseable text is ignored there.
		/// </summary>
		private string _registroDataHoraDe = string.Empty;
		private string _registroDataHoraAte = string.Empty;
		private Guid _empresaId = Guid.Empty;
		private Guid _usuarioId = Guid.Empty;
		private string _nomeComputador = string.Empty;
		private string _todosVideosExcluidos = string.Empty;
		private string _excluirSomenteVideosCopiados = string.Empty;
		private string _dataInicialUltimaExclusaoDe = string.Empty;
		private string _dataInicialUltimaExclusaoAte = string.Empty;
		private string _dataFinalUltimaExclusaoDe = string.Empty;
		private string _dataFinalUltimaExclusaoAte = string.Empty;
		private string _horaInicialUltimaExclusao = string.Empty;
		private string _horaFinalUltimaExclusao = string.Empty;
		private string _tempoGasto = string.Empty;

		/// <summary>
		/// Free text searched through the OR group built at the end of GetFilter; that group holds
		/// only NomeComputador.
		/// </summary>
		private string _genericFilter = string.Empty;

		#endregion

		#region Properties

		public string Filter
		{
			get { return _filter; }
		}

		[DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
			set
			{
				if (!_id.Equals(value))
				{
					_id = value;
					// PropertyHasChanged runs only on a real change, so assigning the same Guid
					// again does not mark the object dirty.
					PropertyHasChanged("Id");
				}
			}
		}

		public string RegistroDataHoraDe
		{
			get { return _registroDataHoraDe; }
			set
			{
				// Null becomes empty so the field is never null, which the Equals call on it in
				// later sets and the emptiness checks in GetFilter rely on.
				if (value == null) value = string.Empty;
				if (!_registroDataHoraDe.Equals(value))
				{
					_registroDataHoraDe = value;
					PropertyHasChanged("RegistroDataHoraDe");
				}
			}
		}

		public string RegistroDataHoraAte
		{
			get { return _registroDataHoraAte; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_registroDataHoraAte.Equals(value))
				{
					_registroDataHoraAte = value;
					PropertyHasChanged("RegistroDataHoraAte");
				}
			}
		}

		public Guid EmpresaId
		{
			get { return _empresaId; }
			set
			{
				if (!_empresaId.Equals(value))
				{
					_empresaId = value;
					PropertyHasChanged("EmpresaId");
				}
			}
		}

		public Guid UsuarioId
		{
			get { return _usuarioId; }
			set
			{
				if (!_usuarioId.Equals(value))
				{
					_usuarioId = value;
					PropertyHasChanged("UsuarioId");
				}
			}
		}

		public string NomeComputador
		{
			get { return _nomeComputador; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_nomeComputador.Equals(value))
				{
					_nomeComputador = value;
					PropertyHasChanged("NomeComputador");
				}
			}
		}

		public string TodosVideosExcluidos
		{
			get { return _todosVideosExcluidos; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_todosVideosExcluidos.Equals(value))
				{
					_todosVideosExcluidos = value;
					PropertyHasChanged("TodosVideosExcluidos");
				}
			}
		}

		public string ExcluirSomenteVideosCopiados
		{
			get { return _excluirSomenteVideosCopiados; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_excluirSomenteVideosCopiados.Equals(value))
				{
					_excluirSomenteVideosCopiados = value;
					PropertyHasChanged("ExcluirSomenteVideosCopiados");
				}
			}
		}

		public string DataInicialUltimaExclusaoDe
		{
			get { return _dataInicialUltimaExclusaoDe; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_dataInicialUltimaExclusaoDe.Equals(value))
				{
					_dataInicialUltimaExclusaoDe = value;
					PropertyHasChanged("DataInicialUltimaExclusaoDe");
				}
			}
		}

		public string DataInicialUltimaExclusaoAte
		{
			get { return _dataInicialUltimaExclusaoAte; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_dataInicialUltimaExclusaoAte.Equals(value))
				{
					_dataInicialUltimaExclusaoAte = value;
					PropertyHasChanged("DataInicialUltimaExclusaoAte");
				}
			}
		}

		public string DataFinalUltimaExclusaoDe
		{
			get { return _dataFinalUltimaExclusaoDe; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_dataFinalUltimaExclusaoDe.Equals(value))
				{
					_dataFinalUltimaExclusaoDe = value;
					PropertyHasChanged("DataFinalUltimaExclusaoDe");
				}
			}
		}

		public string DataFinalUltimaExclusaoAte
		{
			get { return _dataFinalUltimaExclusaoAte; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_dataFinalUltimaExclusaoAte.Equals(value))
				{
					_dataFinalUltimaExclusaoAte = value;
					PropertyHasChanged("DataFinalUltimaExclusaoAte");
				}
			}
		}

		public string HoraInicialUltimaExclusao
		{
			get { return _horaInicialUltimaExclusao; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_horaInicialUltimaExclusao.Equals(value))
				{
					_horaInicialUltimaExclusao = value;
					PropertyHasChanged("HoraInicialUltimaExclusao");
				}
			}
		}

		public string HoraFinalUltimaExclusao
		{
			get { return _horaFinalUltimaExclusao; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_horaFinalUltimaExclusao.Equals(value))
				{
					_horaFinalUltimaExclusao = value;
					PropertyHasChanged("HoraFinalUltimaExclusao");
				}
			}
		}

		public string TempoGasto
		{
			get { return _tempoGasto; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_tempoGasto.Equals(value))
				{
					_tempoGasto = value;
					PropertyHasChanged("TempoGasto");
				}
			}
		}

		public string GenericFilter
		{
			get { return _genericFilter; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_genericFilter.Equals(value))
				{
					_genericFilter = value;
					PropertyHasChanged("GenericFilter");
				}
			}
		}

		#endregion

		#region Constructors

		private RegistroExclusaoArquivosDeVideoPesquisa()
		{ /* Require use of factory methods */}

		#endregion

		#region Factory Methods

		public static RegistroExclusaoArquivosDeVideoPesquisa New()
		{
			// Plain constructor call with no data portal round trip; every field starts empty, so
			// GetFilter on a new instance returns an empty string.
			return new RegistroExclusaoArquivosDeVideoPesquisa();
		}

		#endregion

		#region Filter

		public string GetFilter()
		{
			StringBuilder filter = new StringBuilder();

			// Every condition ends with " AND " so pieces can be appended in any combination; the
			// surplus connector is cut off at the end.
			if (_id != Guid.Empty)
			{
				filter.Append(string.Format("Id = '{0}' AND ", _id));
			}

			if (!string.IsNullOrEmpty(_registroDataHoraDe))
			{
				DateTime tempDateTime = DateTime.MinValue;
				// TryParse sets the out value to DateTime.MinValue on failure, so unparseable text
				// skips the condition, and a literal minimum date is skipped the same way.
				DateTime.TryParse(_registroDataHoraDe, out tempDateTime);

				if (tempDateTime != DateTime.MinValue)
				{
					// The sortable "s" format (yyyy-MM-ddTHH:mm:ss) is read by SQL Server the same
					// way regardless of language settings.
					filter.Append(string.Format("RegistroDataHora >= '{0}' AND ", tempDateTime.ToString("s")));
				}
			}

			if (!string.IsNullOrEmpty(_registroDataHoraAte))
			{
				DateTime tempDateTime = DateTime.MinValue;
				if (DateTime.TryParse(_registroDataHoraAte, out tempDateTime))
				{
					// An upper bound is pushed to the last millisecond of its day so that whole
					// day is included. A date typed as day D becomes D 23:59:59.999, which the "s"
					// format writes as D 23:59:59 because it drops fractions. Text that also
					// carries a time moves a whole day forward from that time.
					tempDateTime = tempDateTime.AddDays(1).AddMilliseconds(-1);
				}

				if (tempDateTime != DateTime.MinValue)
				{
					filter.Append(string.Format("RegistroDataHora <= '{0}' AND ", tempDateTime.ToString("s")));
				}
			}

			if (_empresaId != Guid.Empty)
			{
				filter.Append(string.Format("EmpresaId = '{0}' AND ", _empresaId));
			}

			if (_usuarioId != Guid.Empty)
			{
				filter.Append(string.Format("UsuarioId = '{0}' AND ", _usuarioId));
			}

			if (!string.IsNullOrEmpty(_nomeComputador))
			{
				// FilterParser.Parse is applied to the text before it goes inside the quoted
				// pattern; the % on both sides makes this a contains search.
				filter.Append(string.Format("NomeComputador LIKE '%{0}%' AND ", FilterParser.Parse(_nomeComputador)));
			}

			if (!string.IsNullOrEmpty(_todosVideosExcluidos))
			{
				// No wildcards are added here, so the value must match the column as a whole LIKE
				// pattern.
				filter.Append(string.Format("TodosVideosExcluidos LIKE '{0}' AND ", FilterParser.Parse(_todosVideosExcluidos)));
			}

			if (!string.IsNullOrEmpty(_excluirSomenteVideosCopiados))
			{
				filter.Append(string.Format("ExcluirSomenteVideosCopiados LIKE '{0}' AND ", FilterParser.Parse(_excluirSomenteVideosCopiados)));
			}

			if (!string.IsNullOrEmpty(_dataInicialUltimaExclusaoDe))
			{
				DateTime tempDateTime = DateTime.MinValue;
				DateTime.TryParse(_dataInicialUltimaExclusaoDe, out tempDateTime);

				if (tempDateTime != DateTime.MinValue)
				{
					filter.Append(string.Format("DataInicialUltimaExclusao >= '{0}' AND ", tempDateTime.ToString("s")));
				}
			}

			if (!string.IsNullOrEmpty(_dataInicialUltimaExclusaoAte))
			{
				DateTime tempDateTime = DateTime.MinValue;
				if (DateTime.TryParse(_dataInicialUltimaExclusaoAte, out tempDateTime))
				{
					tempDateTime = tempDateTime.AddDays(1).AddMilliseconds(-1);
				}

				if (tempDateTime != DateTime.MinValue)
				{
					filter.Append(string.Format("DataInicialUltimaExclusao <= '{0}' AND ", tempDateTime.ToString("s")));
				}
			}

			if (!string.IsNullOrEmpty(_dataFinalUltimaExclusaoDe))
			{
				DateTime tempDateTime = DateTime.MinValue;
				DateTime.TryParse(_dataFinalUltimaExclusaoDe, out tempDateTime);

				if (tempDateTime != DateTime.MinValue)
				{
					filter.Append(string.Format("DataFinalUltimaExclusao >= '{0}' AND ", tempDateTime.ToString("s")));
				}
			}

			if (!string.IsNullOrEmpty(_dataFinalUltimaExclusaoAte))
			{
				DateTime tempDateTime = DateTime.MinValue;
				if (DateTime.TryParse(_dataFinalUltimaExclusaoAte, out tempDateTime))
				{
					tempDateTime = tempDateTime.AddDays(1).AddMilliseconds(-1);
				}

				if (tempDateTime != DateTime.MinValue)
				{
					filter.Append(string.Format("DataFinalUltimaExclusao <= '{0}' AND ", tempDateTime.ToString("s")));
				}
			}

			if (!string.IsNullOrEmpty(_horaInicialUltimaExclusao))
			{
				filter.Append(string.Format("HoraInicialUltimaExclusao LIKE '%{0}%' AND ", FilterParser.Parse(_horaInicialUltimaExclusao)));
			}

			if (!string.IsNullOrEmpty(_horaFinalUltimaExclusao))
			{
				filter.Append(string.Format("HoraFinalUltimaExclusao LIKE '%{0}%' AND ", FilterParser.Parse(_horaFinalUltimaExclusao)));
			}

			if (!string.IsNullOrEmpty(_tempoGasto))
			{
				filter.Append(string.Format("TempoGasto LIKE '%{0}%' AND ", FilterParser.Parse(_tempoGasto)));
			}

			// A direct comparison with string.Empty works here because the setter turns null into
			// empty.
			if (_genericFilter != string.Empty)
			{
				string tempString = FilterParser.Parse(_genericFilter);

				// The group is written as "(" condition " OR " ")" so more columns could be
				// listed; with one column the surplus " OR " is stripped below.
				filter.Append("(");
				filter.Append(string.Format("NomeComputador LIKE '%{0}%' OR ", tempString));
				filter.Append(")");
			}

			string partialResult = filter.ToString();

			// At most one trailing connector is present. With a generic filter the text ends in "
			// OR )"; otherwise it ends in " AND ". Every appended piece is longer than five
			// characters, so the Substring calls always have enough text.
			if ((partialResult != string.Empty) && (partialResult.Substring(partialResult.Length - 5, 5) == " AND "))
			{
				partialResult = partialResult.Remove(partialResult.Length - 5, 5);
			}

			if ((partialResult != string.Empty) && (partialResult.Substring(partialResult.Length - 5, 5) == " OR )"))
			{
				// Removes four characters starting five from the end, deleting " OR " but keeping
				// the closing parenthesis: "(NomeComputador LIKE '%abc%' OR )" becomes
				// "(NomeComputador LIKE '%abc%')".
				partialResult = partialResult.Remove(partialResult.Length - 5, 4);
			}

			_filter = partialResult;

			return _filter;
		}

		#endregion
	}
}
