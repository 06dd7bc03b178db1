/*
 * Holds the search fields for service orders due to expire and turns them into a SQL WHERE-clause
 * fragment. Each text setter stores null as empty, and every setter calls PropertyHasChanged only
 * when the value really differs, so Csla change tracking sees real edits only. GetFilter reads
 * every field and emits one condition per non-empty field, joined by " AND ". It stores the text
 * in Filter and returns it; Filter stays empty until GetFilter has run. A new instance already
 * limits DataVencimento to the current month through Vencimento, so a caller must set Vencimento
 * to empty or unparseable text to search outside it.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Validation;
using System.Globalization;
using System.Text;
using Talberia;
using TalberiaCsla;

namespace SIVPP.Library.OrdemServico.OrdensServicoAVencer
{
	#region SIVPP_OrdemServicoAVencerPesquisa
	/// <summary>
	/// Implements ISearchBase so the list classes can ask it for a filter. It can only be created
	/// through New, since the constructor is private.
	/// </summary>
	[Serializable]
	public class OrdemServicoAVencerPesquisa : Csla.Core.BusinessBase, ISearchBase
	{
		#region Business Methods
		private string _filter = string.Empty;

        public string Filter
        {
            get { return _filter; }
        }

		private System.Guid _principal_EmpresasId = System.Guid.Empty;

		public System.Guid Principal_EmpresasId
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
		private string _numeroOs = string.Empty;

		public string NumeroOs
		{
			get { return _numeroOs; }
			set
			{
				// Null is stored as empty, so the field is never null and assigning null over an
				// empty value counts as no change. GetFilter's IsNullOrEmpty checks then only ever
				// see empty.
				if (value == null) value = string.Empty;
				if (!_numeroOs.Equals(value))
				{
					_numeroOs = value;
					PropertyHasChanged("NumeroOs");
				}
			}
		}
		private string _tipoServico = string.Empty;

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
		private string _dataAberturaDe = string.Empty;

		public string DataAberturaDe
		{
			get { return _dataAberturaDe; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_dataAberturaDe.Equals(value))
				{
					_dataAberturaDe = value;
					PropertyHasChanged("DataAberturaDe");
				}
			}
		}
		private string _dataAberturaAte = string.Empty;

		public string DataAberturaAte
		{
			get { return _dataAberturaAte; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_dataAberturaAte.Equals(value))
				{
					_dataAberturaAte = value;
					PropertyHasChanged("DataAberturaAte");
				}
			}
		}
		private string _dataVencimentoDe = string.Empty;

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
		private string _dataVencimentoAte = string.Empty;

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
		private string _proprietarioNome = string.Empty;

		public string ProprietarioNome
		{
			get { return _proprietarioNome; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_proprietarioNome.Equals(value))
				{
					_proprietarioNome = value;
					PropertyHasChanged("ProprietarioNome");
				}
			}
		}
		private string _contratanteNome = string.Empty;

		public string ContratanteNome
		{
			get { return _contratanteNome; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_contratanteNome.Equals(value))
				{
					_contratanteNome = value;
					PropertyHasChanged("ContratanteNome");
				}
			}
		}
        /// <summary>
        /// Holds a date as text; GetFilter uses only its month and year to build a whole-month
        /// DataVencimento range.
        /// </summary>
        private string _vencimento = string.Empty;

		public string Vencimento
		{
			get { return _vencimento; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_vencimento.Equals(value))
				{
					_vencimento = value;
					PropertyHasChanged("Vencimento");
				}
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// The fields are written directly rather than through the setters, so construction raises
		/// no PropertyHasChanged. The company id is reset and then overwritten with the argument;
		/// passing Guid.Empty leaves the search unrestricted by company.
		/// </summary>
		private OrdemServicoAVencerPesquisa(System.Guid principal_EmpresasId)
		{
			_filter = string.Empty;
			_principal_EmpresasId = System.Guid.Empty;
			_numeroOs = string.Empty;
			_tipoServico = string.Empty;
			_dataAberturaDe = string.Empty;
			_dataAberturaAte = string.Empty;
			_dataVencimentoDe = string.Empty;
			_dataVencimentoAte = string.Empty;
			_proprietarioNome = string.Empty;
			_contratanteNome = string.Empty;
            // Sets the default to day 1 of the month taken from InternalDateTime.Now, as text in
            // the current culture's DateTime.ToString format. TryParse in GetFilter later reads
            // that text back.
            _vencimento = new DateTime(InternalDateTime.Now.Date.Year, InternalDateTime.Now.Date.Month, 1).ToString();
            
			_principal_EmpresasId = principal_EmpresasId;
		}
		#endregion

        #region Factory Methods
		public static OrdemServicoAVencerPesquisa New(System.Guid principal_EmpresasId)
        {
            return new OrdemServicoAVencerPesquisa(principal_EmpresasId);
        }
        #endregion

		#region Custom Methods
		/// <summary>
		/// Builds the filter from the current field values, overwrites the cached Filter and
		/// returns it. An instance with every field empty yields an empty string, meaning no WHERE
		/// clause.
		/// </summary>
		public string GetFilter()
		{
			CultureInfo cultureInfo = new CultureInfo("en-US");
			StringBuilder builder = new StringBuilder();

			if (_principal_EmpresasId != Guid.Empty)
			{
				builder.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
			}
			if (!string.IsNullOrEmpty(_numeroOs))
			{
				// Wrapping the value in % on both sides makes this a substring match. The text
				// goes through FilterParser.Parse before it is placed inside the quotes.
				builder.Append(string.Format("NumeroOs LIKE '%{0}%' AND ", FilterParser.Parse(_numeroOs)));
			}
			if (!string.IsNullOrEmpty(_tipoServico))
			{
				builder.Append(string.Format("TipoServico LIKE '%{0}%' AND ", FilterParser.Parse(_tipoServico)));
			}
            DateTime date;
            // Vencimento is parsed with the current culture; if it cannot be parsed, the month
            // clause is left out without any error.
            if (!string.IsNullOrEmpty(_vencimento) && DateTime.TryParse(_vencimento, out date))
            {
                // The bounds are built as day/month/year strings and parsed with the current
                // culture. The lower bound is the 1st of the month. The upper bound is the last
                // day (DaysInMonth) plus one day, which is the 1st of the next month, and it is
                // compared with a strict <. For a 30-day month this gives ">= day 1 and < day 30 +
                // 1", covering the whole month. The "s" format writes sortable ISO text.
                int diasDoMes = System.DateTime.DaysInMonth(date.Year, date.Month);
                builder.Append(string.Format("DataVencimento >= '{0}' AND DataVencimento < '{1}' AND ", 
                    DateTime.Parse("01/" + date.Month.ToString() + "/" + date.Year.ToString()).ToString("s"),
                    DateTime.Parse(diasDoMes.ToString() + "/" + date.Month.ToString() + "/" + date.Year.ToString()).AddDays(1).ToString("s")
                    ));
            }
			if (!string.IsNullOrEmpty(_dataAberturaDe))
			{
				// A failed TryParse leaves the default MinValue, so the check below drops the
				// clause instead of filtering on a bad date.
				DateTime dateDataAberturaDe = DateTime.MinValue;
				DateTime.TryParse(_dataAberturaDe, out dateDataAberturaDe);
				if (dateDataAberturaDe != DateTime.MinValue)
				{
					builder.Append(string.Format("DataAbertura >= '{0}' AND ", dateDataAberturaDe.ToString("s")));
				}
			}
			if (!string.IsNullOrEmpty(_dataAberturaAte))
			{
				DateTime dateDataAberturaAte = DateTime.MinValue;
				if (DateTime.TryParse(_dataAberturaAte, out dateDataAberturaAte))
				{
					// Adding one day less one millisecond turns a date-only input into the last
					// instant of that day, so the bound includes the whole day. "s" writes it with
					// whole seconds, as 23:59:59 of that day. When parsing fails the value stays
					// MinValue and the clause is skipped.
					dateDataAberturaAte = dateDataAberturaAte.AddDays(1).AddMilliseconds(-1);
				}
				if (dateDataAberturaAte != DateTime.MinValue)
				{
					builder.Append(string.Format("DataAbertura <= '{0}' AND ", dateDataAberturaAte.ToString("s")));
				}
			}
			// These ranges are ANDed with the Vencimento month range, so a row must satisfy both.
			// A range outside that month therefore matches nothing unless Vencimento is cleared.
			if (!string.IsNullOrEmpty(_dataVencimentoDe))
			{
				DateTime dateDataVencimentoDe = DateTime.MinValue;
				DateTime.TryParse(_dataVencimentoDe, out dateDataVencimentoDe);
				if (dateDataVencimentoDe != DateTime.MinValue)
				{
					builder.Append(string.Format("DataVencimento >= '{0}' AND ", dateDataVencimentoDe.ToString("s")));
				}
			}
			if (!string.IsNullOrEmpty(_dataVencimentoAte))
			{
				DateTime dateDataVencimentoAte = DateTime.MinValue;
				if (DateTime.TryParse(_dataVencimentoAte, out dateDataVencimentoAte))
				{
					dateDataVencimentoAte = dateDataVencimentoAte.AddDays(1).AddMilliseconds(-1);
				}
				if (dateDataVencimentoAte != DateTime.MinValue)
				{
					builder.Append(string.Format("DataVencimento <= '{0}' AND ", dateDataVencimentoAte.ToString("s")));
				}
			}
			if (!string.IsNullOrEmpty(_proprietarioNome))
			{
                builder.Append(string.Format("ProprietarioNome LIKE '%{0}%' AND ", FilterParser.Parse(_proprietarioNome)));
			}
            if (!string.IsNullOrEmpty(_contratanteNome))
            {
                builder.Append(string.Format("ContratanteNome LIKE '%{0}%' AND ", FilterParser.Parse(_contratanteNome)));
            }
		
			// Every clause ends in " AND ", so any non-empty result is at least five characters
			// long and ends with it. Only that last separator is removed. For example, with only
			// NumeroOs set the result is "NumeroOs LIKE '%…%'".
			string result = builder.ToString();
			if (result != string.Empty && result.Substring(result.Length - 5, 5) == " AND ")
			{
				result = result.Remove(result.Length - 5, 5);
			}
			// Cached so that Filter returns the text produced by the latest GetFilter call.
			_filter = result;

			return _filter;
		}
		#endregion
	}
	#endregion
}
