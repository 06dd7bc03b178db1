/*
 * Collects search criteria as strings, ids and flags and turns them into a SQL WHERE fragment for
 * the report view. Each setter maps null to empty and calls PropertyHasChanged only when the value
 * really changes. GetFilter reads every field and appends one condition per non-empty criterion,
 * each ending in " AND ", followed by an optional OR group. It then strips the trailing connector
 * and caches the result in Filter. The object can be passed to the view list's ISearchBase
 * overloads, which place this text after WHERE. A new instance sets the conclusion-date range to
 * the last month, which is applied only when FiltrarDataReprova is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using OtimizaCsla;

namespace SIVPP.Library.Relatorio.InspecoesReprovadasNovo
{
	public partial class InspecoesReprovadasPesquisa : ISearchBase
	{
		#region Fields

		private string _dataAberturaServicoDe = string.Empty;
		private string _dataAberturaServicoAte = string.Empty;
		private string _dataVencimentoDe = string.Empty;
		private string _dataVencimentoAte = string.Empty;
		private string _numeroOs = string.Empty;
		private string _nomeProprietario = string.Empty;
		private string _cpfCnpjProprietario = string.Empty;
		private Guid _itemId = Guid.Empty;
		private string _tipoServico = string.Empty;
		private string _descricao = string.Empty;
		private Guid _inspecaoId = Guid.Empty;
		private string _norma = string.Empty;
		private string _inspecaoAberturaDataHoraDe = string.Empty;
		private string _inspecaoAberturaDataHoraAte = string.Empty;
		/// <summary>
		/// Unlike the other text fields these two start as null, but the constructor fills both, so
		/// the Equals calls in their setters never run on null.
		/// </summary>
		private string _inspecaoConclusaoDataHoraDe;
		private string _inspecaoConclusaoDataHoraAte;
		private string _aprovado = string.Empty;
		private string _situacao = string.Empty;
		/// <summary>
		/// False by default, which leaves the conclusion-date range out of the filter.
		/// </summary>
		private bool _filtrarDataReprova;
		private Guid _principal_EmpresasId = Guid.Empty;
		private string _genericFilter = string.Empty;

		#endregion

		#region Properties

		public string DataAberturaServicoDe
		{
			get { return _dataAberturaServicoDe; }
			set
			{
				// Null becomes empty so that GetFilter's emptiness checks and the Equals call here
				// never see null; the other text setters follow the same pattern.
				if (value == null) value = string.Empty;
				if (!_dataAberturaServicoDe.Equals(value))
				{
					_dataAberturaServicoDe = value;
					PropertyHasChanged("DataAberturaServicoDe");
				}
			}
		}

		public string DataAberturaServicoAte
		{
			get { return _dataAberturaServicoAte; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_dataAberturaServicoAte.Equals(value))
				{
					_dataAberturaServicoAte = value;
					PropertyHasChanged("DataAberturaServicoAte");
				}
			}
		}

		public string DataVencimentoDe
		{
			get { return _dataVencimentoDe; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_dataVencimentoDe.Equals(value))
				{
					_dataVencimentoDe = value;
					PropertyHasChanged("DataVencimentoDe");
				}
			}
		}

		public string DataVencimentoAte
		{
			get { return _dataVencimentoAte; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_dataVencimentoAte.Equals(value))
				{
					_dataVencimentoAte = value;
					PropertyHasChanged("DataVencimentoAte");
				}
			}
		}

		public string NumeroOs
		{
			get { return _numeroOs; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_numeroOs.Equals(value))
				{
					_numeroOs = value;
					PropertyHasChanged("NumeroOs");
				}
			}
		}

		public string NomeProprietario
		{
			get { return _nomeProprietario; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_nomeProprietario.Equals(value))
				{
					_nomeProprietario = value;
					PropertyHasChanged("NomeProprietario");
				}
			}
		}

		public string CpfCnpjProprietario
		{
			get { return _cpfCnpjProprietario; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_cpfCnpjProprietario.Equals(value))
				{
					_cpfCnpjProprietario = value;
					PropertyHasChanged("CpfCnpjProprietario");
				}
			}
		}

		[DataObjectField(true, false)]
		public Guid ItemId
		{
			get { return _itemId; }
			set
			{
				// Guid criteria use Guid.Empty to mean "not set", and GetFilter skips them in that
				// state.
				if (!_itemId.Equals(value))
				{
					_itemId = value;
					PropertyHasChanged("ItemId");
				}
			}
		}

		public string TipoServico
		{
			get { return _tipoServico; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_tipoServico.Equals(value))
				{
					_tipoServico = value;
					PropertyHasChanged("TipoServico");
				}
			}
		}

		public string Descricao
		{
			get { return _descricao; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_descricao.Equals(value))
				{
					_descricao = value;
					PropertyHasChanged("Descricao");
				}
			}
		}

		[DataObjectField(true, false)]
		public Guid InspecaoId
		{
			get { return _inspecaoId; }
			set
			{
				if (!_inspecaoId.Equals(value))
				{
					_inspecaoId = value;
					PropertyHasChanged("InspecaoId");
				}
			}
		}

		public string Norma
		{
			get { return _norma; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_norma.Equals(value))
				{
					_norma = value;
					PropertyHasChanged("Norma");
				}
			}
		}

		public string InspecaoAberturaDataHoraDe
		{
			get { return _inspecaoAberturaDataHoraDe; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_inspecaoAberturaDataHoraDe.Equals(value))
				{
					_inspecaoAberturaDataHoraDe = value;
					PropertyHasChanged("InspecaoAberturaDataHoraDe");
				}
			}
		}

		public string InspecaoAberturaDataHoraAte
		{
			get { return _inspecaoAberturaDataHoraAte; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_inspecaoAberturaDataHoraAte.Equals(value))
				{
					_inspecaoAberturaDataHoraAte = value;
					PropertyHasChanged("InspecaoAberturaDataHoraAte");
				}
			}
		}

		public string InspecaoConclusaoDataHoraDe
		{
			get { return _inspecaoConclusaoDataHoraDe; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_inspecaoConclusaoDataHoraDe.Equals(value))
				{
					_inspecaoConclusaoDataHoraDe = value;
					PropertyHasChanged("InspecaoConclusaoDataHoraDe");
				}
			}
		}

		public string InspecaoConclusaoDataHoraAte
		{
			get { return _inspecaoConclusaoDataHoraAte; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_inspecaoConclusaoDataHoraAte.Equals(value))
				{
					_inspecaoConclusaoDataHoraAte = value;
					PropertyHasChanged("InspecaoConclusaoDataHoraAte");
				}
			}
		}

		public string Aprovado
		{
			get { return _aprovado; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_aprovado.Equals(value))
				{
					_aprovado = value;
					PropertyHasChanged("Aprovado");
				}
			}
		}

		public string Situacao
		{
			get { return _situacao; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_situacao.Equals(value))
				{
					_situacao = value;
					PropertyHasChanged("Situacao");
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

		public bool FiltrarDataReprova
		{
			get { return _filtrarDataReprova; }
			set
			{
				if (!_filtrarDataReprova.Equals(value))
				{
					_filtrarDataReprova = value;
					PropertyHasChanged("FiltrarDataReprova");
				}
			}
		}

		public Guid Principal_EmpresasId
		{
			get { return _principal_EmpresasId; }
			set
			{
				if (!_principal_EmpresasId.Equals(value))
				{
					_principal_EmpresasId = value;
					PropertyHasChanged("Principal_EmpresasId");
				}
			}
		}

		#endregion

		#region Contructors

		/// <summary>
		/// The conclusion range defaults to one month back through now, both stored as "G" strings
		/// from Otimiza.InternalDateTime. GetFilter parses them again and applies them only when
		/// FiltrarDataReprova is true.
		/// </summary>
		private InspecoesReprovadasPesquisa()
		{ 
			/* require use of factory methods */ 
			_inspecaoConclusaoDataHoraDe = Otimiza.InternalDateTime.Now.AddMonths(-1).ToString("G");
			_inspecaoConclusaoDataHoraAte = Otimiza.InternalDateTime.Now.ToString("G");
		}

		#endregion

		#region Factory Methods

		public static InspecoesReprovadasPesquisa New()
		{
			return new InspecoesReprovadasPesquisa();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Caches the last GetFilter result; Filter stays empty until GetFilter has run.
		/// </summary>
		private string _filter = string.Empty;
		public string Filter { get { return _filter; } }

		public string GetFilter()
		{
			CultureInfo cultura = new CultureInfo("en-US");
			System.Text.StringBuilder str = new System.Text.StringBuilder();

			// DataAberturaSevicoDe
			if (!string.IsNullOrEmpty(_dataAberturaServicoDe))
			{
				// A "De" bound is parsed with the current culture. A failed parse leaves
				// DateTime.MinValue, so the condition is silently dropped. Dates are written in
				// the culture-invariant sortable "s" form, yyyy-MM-ddTHH:mm:ss.
				DateTime date = DateTime.MinValue;
				DateTime.TryParse(_dataAberturaServicoDe, out date);
				if (date != DateTime.MinValue)
				{
					str.Append(string.Format("DataAberturaServico >= '{0}' AND ", date.ToString("s")));
				}
			}

			// DataAberturaServicoAte
			if (!string.IsNullOrEmpty(_dataAberturaServicoAte))
			{
				DateTime date = DateTime.MinValue;
				// The result is checked because only a successful parse gets the end-of-day shift;
				// on failure the date stays MinValue and the condition is skipped below.
				bool resultado = DateTime.TryParse(_dataAberturaServicoAte, out date);
				if (resultado)
				{
					// An "Ate" bound covers its whole day: a parsed midnight plus one day minus 1
					// ms is 23:59:59.999 of the same day, and "s" writes it as 23:59:59. A parsed
					// time of 14:00 would move to 13:59:59 of the next day.
					date = date.AddDays(1).AddMilliseconds(-1);
				}
				if (date != DateTime.MinValue)
				{
					str.Append(string.Format("DataAberturaServico <= '{0}' AND ", date.ToString("s")));
				}
			}
			
			// DataVencimentoSevicoDe
			if (!string.IsNullOrEmpty(_dataVencimentoDe))
			{
				DateTime date = DateTime.MinValue;
				DateTime.TryParse(_dataVencimentoDe, out date);
				if (date != DateTime.MinValue)
				{
					str.Append(string.Format("DataVencimento >= '{0}' AND ", date.ToString("s")));
				}
			}

			// DataVencimentoAte
			if (!string.IsNullOrEmpty(_dataVencimentoAte))
			{
				DateTime date = DateTime.MinValue;
				bool resultado = DateTime.TryParse(_dataVencimentoAte, out date);
				if (resultado)
				{
					date = date.AddDays(1).AddMilliseconds(-1);
				}
				if (date != DateTime.MinValue)
				{
					str.Append(string.Format("DataVencimento <= '{0}' AND ", date.ToString("s")));
				}
			}

			// Ids are compared with = and written in Guid's default hyphenated form inside quotes.
			if (_principal_EmpresasId != Guid.Empty)
			{
			    str.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
			}
	
			if (!string.IsNullOrEmpty(_numeroOs))
			{
			    // Text criteria go through FilterParser.Parse and are matched as substrings, with
			    // % on both sides.
			    str.Append(string.Format("NumeroOs LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_numeroOs)));
			}

			if (!string.IsNullOrEmpty(_nomeProprietario))
			{
				str.Append(string.Format("NomeProprietario LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_nomeProprietario)));
			}
	
			if (!string.IsNullOrEmpty(_cpfCnpjProprietario))
			{
				str.Append(string.Format("CpfCnpjProprietario LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_cpfCnpjProprietario)));
			}
	
			if (_itemId != Guid.Empty)
			{
				str.Append(string.Format("ItemId = '{0}' AND ", _itemId));
			}

			if (!string.IsNullOrEmpty(_tipoServico))
			{
				str.Append(string.Format("TipoServico LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_tipoServico)));
			}
	
			if (!string.IsNullOrEmpty(_descricao))
			{
				str.Append(string.Format("Descricao LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_descricao)));
			}
	
			if (_inspecaoId != Guid.Empty)
			{
				str.Append(string.Format("InspecaoId = '{0}' AND ", _inspecaoId));
			}

			// "(TODAS)" is treated like no choice, so Norma then adds no condition.
			if (!string.IsNullOrEmpty(_norma) && !_norma.Equals("(TODAS)"))
			{
				str.Append(string.Format("Norma LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_norma)));
			}

			// InspecaoAberturaDataHoraDe
			if (!string.IsNullOrEmpty(_inspecaoAberturaDataHoraDe))
			{
				DateTime date = DateTime.MinValue;
				DateTime.TryParse(_inspecaoAberturaDataHoraDe, out date);
				if (date != DateTime.MinValue)
				{
					str.Append(string.Format("InspecaoAberturaDataHora >= '{0}' AND ", date.ToString("s")));
				}
			}

			// InspecaoAberturaDataHoraAte
			if (!string.IsNullOrEmpty(_inspecaoAberturaDataHoraAte))
			{
				DateTime date = DateTime.MinValue;
				bool resultado = DateTime.TryParse(_inspecaoAberturaDataHoraAte, out date);
				if (resultado)
				{
					date = date.AddDays(1).AddMilliseconds(-1);
				}
				if (date != DateTime.MinValue)
				{
					str.Append(string.Format("InspecaoAberturaDataHora <= '{0}' AND ", date.ToString("s")));
				}
			}

			// The conclusion dates are filtered only when this flag is set, even though the
			// constructor always fills them.
			if (_filtrarDataReprova)
			{
				// InspecaoConclusaoDataHoraDe
				if (!string.IsNullOrEmpty(_inspecaoConclusaoDataHoraDe))
				{
					DateTime date = DateTime.MinValue;
					DateTime.TryParse(_inspecaoConclusaoDataHoraDe, out date);
					if (date != DateTime.MinValue)
					{
						str.Append(string.Format("InspecaoConclusaoDataHora >= '{0}' AND ", date.ToString("s")));
					}
				}

				// InspecaoConclusaoDataHoraAte
				if (!string.IsNullOrEmpty(_inspecaoConclusaoDataHoraAte))
				{
					DateTime date = DateTime.MinValue;
					bool resultado = DateTime.TryParse(_inspecaoConclusaoDataHoraAte, out date);
					if (resultado)
					{
						date = date.AddDays(1).AddMilliseconds(-1);
					}
					if (date != DateTime.MinValue)
					{
						str.Append(string.Format("InspecaoConclusaoDataHora <= '{0}' AND ", date.ToString("s")));
					}
				}
			}
	
			if (!string.IsNullOrEmpty(_aprovado))
			{
				// Aprovado has no % wildcards, so it is matched against the whole column value
				// rather than as a substring.
				str.Append(string.Format("Aprovado LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_aprovado)));
			}
	
			if (!string.IsNullOrEmpty(_situacao))
			{
				str.Append(string.Format("Situacao LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_situacao)));
			}

			if (_genericFilter != string.Empty)
			{
					// The generic text is searched in eight columns joined by OR inside
					// parentheses, so the group acts as one unit ANDed with the conditions before
					// it; Aprovado again matches whole values.
					string genericFilter = OtimizaCsla.FilterParser.Parse(_genericFilter);
				str.Append("(");
					str.Append(string.Format("NumeroOs LIKE '%{0}%' OR ", genericFilter));
					str.Append(string.Format("NomeProprietario LIKE '%{0}%' OR ", genericFilter));
					str.Append(string.Format("CpfCnpjProprietario LIKE '%{0}%' OR ", genericFilter));
					str.Append(string.Format("TipoServico LIKE '%{0}%' OR ", genericFilter));
					str.Append(string.Format("Descricao LIKE '%{0}%' OR ", genericFilter));
					str.Append(string.Format("Norma LIKE '%{0}%' OR ", genericFilter));
					str.Append(string.Format("Aprovado LIKE '{0}' OR ", genericFilter));
					str.Append(string.Format("Situacao LIKE '%{0}%' OR ", genericFilter));
				str.Append(")");
			}

			string filtro = str.ToString();
						// Every condition ends with " AND ", so those five characters are cut from
						// the end. When the OR group came last, the string ends in ")" instead and
						// this test fails.
						if (filtro != string.Empty && filtro.Substring(filtro.Length - 5, 5) == " AND ")
						{
							filtro = filtro.Remove(filtro.Length - 5, 5);
						}	
						// The OR group ends with " OR )". Removing four characters starting five
						// from the end deletes " OR " and keeps ")", so "X AND (A OR B OR )"
						// becomes "X AND (A OR B)".
						if (filtro != string.Empty && filtro.Substring(filtro.Length - 5, 5) == " OR )")
						{
							filtro = filtro.Remove(filtro.Length - 5, 4);
						}	

			// Stored so that Filter returns the same text until the next call.
			_filter = filtro;
			return _filter;
		}

		#endregion
	}
}
