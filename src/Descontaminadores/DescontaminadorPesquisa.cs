/*
 * Holds the values typed into a decontaminator search form and turns them into the text of a SQL
 * condition that DescontaminadorListValueViewListInfo and its count and id commands place after "
 * WHERE ". Each property setter turns null into an empty string and calls PropertyHasChanged only
 * when the value really changes. GetFilter reads every field, joins one condition per non-empty
 * field with AND, and appends the OR group from GenericFilter. It stores the result, which the
 * Filter property then returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.Descontaminadores
{
	/// <summary>
	/// Objeto de seleção.
	/// </summary>
	[Serializable()]
	public class DescontaminadorPesquisa : Csla.Core.BusinessBase, ISearchBase
	{
		#region Properties

        /// <summary>
        /// Holds the text built by the last call to GetFilter; Filter stays empty until GetFilter
        /// has run at least once, and it does not follow later property changes on its own.
        /// </summary>
        string _filter = string.Empty;
        public string Filter
        {
            get { return _filter; }
        }
		/// <summary>
		/// Recupera o Campo Id
		/// </summary>
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
			// A Guid.Empty value is how "no Id" is expressed; GetFilter adds no Id condition for
			// it.
			set
			{
				if (!_id.Equals(value))
				{_id = value;
				PropertyHasChanged("Id");
				}
			}
		}

		/// <summary>
		/// Recupera o Campo NumeroRegistro
		/// </summary>
		public String NumeroRegistro
		{
			get { return _numeroRegistro; }
			set
			{
				// Turning null into an empty string keeps every text field non-null, so the Equals
				// call below and the IsNullOrEmpty checks in GetFilter never meet null.
				if (value == null)
					value = String.Empty;
				// Setting the same value again changes nothing and does not raise
				// PropertyHasChanged.
				if (!_numeroRegistro.Equals(value))
				{_numeroRegistro = value;
				PropertyHasChanged("NumeroRegistro");
				}
			}
		}

		/// <summary>
		/// Recupera o Campo RazaoSocial
		/// </summary>
		public String RazaoSocial
		{
			get { return _razaoSocial; }
			set
			{
				if (value == null)
					value = String.Empty;
				if (!_razaoSocial.Equals(value))
				{_razaoSocial = value;
				PropertyHasChanged("RazaoSocial");
				}
			}
		}

		/// <summary>
		/// Recupera o Campo CNPJ
		/// </summary>
		public String CNPJ
		{
			get { return _cNPJ; }
			set
			{
				if (value == null)
					value = String.Empty;
				if (!_cNPJ.Equals(value))
				{_cNPJ = value;
				PropertyHasChanged("CNPJ");
				}
			}
		}

		/// <summary>
		/// Recupera o Campo ClasseRisco
		/// </summary>
		public String ClasseRisco
		{
			get { return _classeRisco; }
			set
			{
				if (value == null)
					value = String.Empty;
				if (!_classeRisco.Equals(value))
				{_classeRisco = value;
				PropertyHasChanged("ClasseRisco");
				}
			}
		}

		/// <summary>
		/// Recupera o Campo InicioValidadeDe
		/// </summary>
		public String InicioValidadeDe
		{
			get { return _inicioValidadeDe; }
			set
			{
				if (value == null)
					value = String.Empty;
				if (!_inicioValidadeDe.Equals(value))
				{_inicioValidadeDe = value;
				PropertyHasChanged("InicioValidadeDe");
				}
			}
		}

		/// <summary>
		/// Recupera o Campo InicioValidadeAte
		/// </summary>
		public String InicioValidadeAte
		{
			get { return _inicioValidadeAte; }
			set
			{
				if (value == null)
					value = String.Empty;
				if (!_inicioValidadeAte.Equals(value))
				{_inicioValidadeAte = value;
				PropertyHasChanged("InicioValidadeAte");
				}
			}
		}

		/// <summary>
		/// Recupera o Campo FimValidadeDe
		/// </summary>
		public String FimValidadeDe
		{
			get { return _fimValidadeDe; }
			set
			{
				if (value == null)
					value = String.Empty;
				if (!_fimValidadeDe.Equals(value))
				{_fimValidadeDe = value;
				PropertyHasChanged("FimValidadeDe");
				}
			}
		}

		/// <summary>
		/// Recupera o Campo FimValidadeAte
		/// </summary>
		public String FimValidadeAte
		{
			get { return _fimValidadeAte; }
			set
			{
				if (value == null)
					value = String.Empty;
				if (!_fimValidadeAte.Equals(value))
				{_fimValidadeAte = value;
				PropertyHasChanged("FimValidadeAte");
				}
			}
		}

		/// <summary>
		/// Recupera o Campo Endereco
		/// </summary>
		public String Endereco
		{
			get { return _endereco; }
			set
			{
				if (value == null)
					value = String.Empty;
				if (!_endereco.Equals(value))
				{_endereco = value;
				PropertyHasChanged("Endereco");
				}
			}
		}

		/// <summary>
		/// Recupera o Campo Bairro
		/// </summary>
		public String Bairro
		{
			get { return _bairro; }
			set
			{
				if (value == null)
					value = String.Empty;
				if (!_bairro.Equals(value))
				{_bairro = value;
				PropertyHasChanged("Bairro");
				}
			}
		}

		/// <summary>
		/// Recupera o Campo Cidade
		/// </summary>
		public String Cidade
		{
			get { return _cidade; }
			set
			{
				if (value == null)
					value = String.Empty;
				if (!_cidade.Equals(value))
				{_cidade = value;
				PropertyHasChanged("Cidade");
				}
			}
		}

		/// <summary>
		/// Recupera o Campo Estado
		/// </summary>
		public String Estado
		{
			get { return _estado; }
			set
			{
				if (value == null)
					value = String.Empty;
				if (!_estado.Equals(value))
				{_estado = value;
				PropertyHasChanged("Estado");
				}
			}
		}

		/// <summary>
		/// Recupera o Campo CEP
		/// </summary>
		public String CEP
		{
			get { return _cEP; }
			set
			{
				if (value == null)
					value = String.Empty;
				if (!_cEP.Equals(value))
				{_cEP = value;
				PropertyHasChanged("CEP");
				}
			}
		}

		/// <summary>
		/// Recupera o campo GenericFilter.
		/// </summary>
		public string GenericFilter
		{
			get { return _genericFilter; }
			// The text set here is matched against nine text columns at once by an OR group in
			// GetFilter, instead of against a single column.
			set
			{
				if (value == null)
					value = string.Empty;
				if (!_genericFilter.Equals(value))
				{
					_genericFilter = value;
					PropertyHasChanged("GenericFilter");
				}
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// Every field starts as Guid.Empty or string.Empty, so a new object yields an empty filter
		/// and the setters can call Equals on the old value right away.
		/// </summary>
		private Guid _id = Guid.Empty;
		private string _numeroRegistro = string.Empty;
		private string _razaoSocial = string.Empty;
		private string _cNPJ = string.Empty;
		private string _classeRisco = string.Empty;
		private string _inicioValidadeDe = string.Empty;
		private string _inicioValidadeAte = string.Empty;
		private string _fimValidadeDe = string.Empty;
		private string _fimValidadeAte = string.Empty;
		private string _endereco = string.Empty;
		private string _bairro = string.Empty;
		private string _cidade = string.Empty;
		private string _estado = string.Empty;
		private string _cEP = string.Empty;
		private string _genericFilter = string.Empty;

		#endregion
	
		#region Factory Methods

		/// <summary>
		/// The private constructor leaves New as the only way to create an instance outside the
		/// class.
		/// </summary>
		private DescontaminadorPesquisa()
        { /* require use of factory method */ }
        
		/// <summary>
		/// Cria nova instancia de objeto DescontaminadorPesquisa.
		/// </summary>
		/// <returns>DescontaminadorPesquisa.</returns>
        public static DescontaminadorPesquisa New()
        {
			return new DescontaminadorPesquisa();
		}

		#endregion

        #region Implementação de ISearchBase

        /// <summary>
        /// Each condition is appended with a trailing " AND " and each generic term with a trailing
        /// " OR ", and the loose ending is cut off at the end. If nothing is filled in, the result
        /// is an empty string, and the list and count queries then run with no WHERE.
        /// </summary>
        public string GetFilter()
        {
            CultureInfo cInfo = new CultureInfo("en-US");

            StringBuilder sb = new StringBuilder();
			if (_id != Guid.Empty)
				sb.Append(String.Format("Id = '{0}' AND ", _id));
			if (!string.IsNullOrEmpty(_numeroRegistro))
				sb.Append(String.Format("NumeroRegistro LIKE '%{0}%' AND ", FilterParser.Parse(_numeroRegistro)));
			if (!string.IsNullOrEmpty(_razaoSocial))
				sb.Append(String.Format("RazaoSocial LIKE '%{0}%' AND ", FilterParser.Parse(_razaoSocial)));
			if (!string.IsNullOrEmpty(_cNPJ))
				sb.Append(String.Format("CNPJ LIKE '%{0}%' AND ", FilterParser.Parse(_cNPJ)));
			if (!string.IsNullOrEmpty(_classeRisco))
				sb.Append(String.Format("ClasseRisco LIKE '%{0}%' AND ", FilterParser.Parse(_classeRisco)));

			// Campo InicioValidadeDe
			if (!string.IsNullOrEmpty(_inicioValidadeDe))
			{
				// A failed TryParse leaves the out value at DateTime.MinValue, so the check below
				// drops text that is not a date instead of adding a condition.
				DateTime minimumDateProperty = DateTime.MinValue;
				DateTime.TryParse(_inicioValidadeDe, out minimumDateProperty);
				if (minimumDateProperty != DateTime.MinValue)
				{
					sb.Append(String.Format("InicioValidade >= '{0}' AND ", minimumDateProperty.ToString("s")));
				}
			}
			// Campo InicioValidadeAte
			if (!string.IsNullOrEmpty(_inicioValidadeAte))
			{
				DateTime maximumDateProperty = DateTime.MinValue;
				// An upper bound must cover the whole day. A date parsed as D 00:00 becomes D
				// 23:59:59.999, and the "s" format then writes it as D's 23:59:59, so rows from
				// any hour of D still match.
				if (DateTime.TryParse(_inicioValidadeAte, out maximumDateProperty))
				{
					maximumDateProperty = maximumDateProperty.AddDays(1).AddMilliseconds(-1);
				}
				// If parsing failed, maximumDateProperty is still MinValue and no upper-bound
				// condition is added.
				if (maximumDateProperty != DateTime.MinValue)
				{
					sb.Append(String.Format("InicioValidade <= '{0}' AND ", maximumDateProperty.ToString("s")));
				}
			}
			// Campo FimValidadeDe
			if (!string.IsNullOrEmpty(_fimValidadeDe))
			{
				DateTime minimumDateProperty = DateTime.MinValue;
				DateTime.TryParse(_fimValidadeDe, out minimumDateProperty);
				if (minimumDateProperty != DateTime.MinValue)
				{
					sb.Append(String.Format("FimValidade >= '{0}' AND ", minimumDateProperty.ToString("s")));
				}
			}
			// Campo FimValidadeAte
			if (!string.IsNullOrEmpty(_fimValidadeAte))
			{
				DateTime maximumDateProperty = DateTime.MinValue;
				if (DateTime.TryParse(_fimValidadeAte, out maximumDateProperty))
				{
					maximumDateProperty = maximumDateProperty.AddDays(1).AddMilliseconds(-1);
				}
				if (maximumDateProperty != DateTime.MinValue)
				{
					sb.Append(String.Format("FimValidade <= '{0}' AND ", maximumDateProperty.ToString("s")));
				}
			}
			if (!string.IsNullOrEmpty(_endereco))
				sb.Append(String.Format("Endereco LIKE '%{0}%' AND ", FilterParser.Parse(_endereco)));
			if (!string.IsNullOrEmpty(_bairro))
				sb.Append(String.Format("Bairro LIKE '%{0}%' AND ", FilterParser.Parse(_bairro)));
			if (!string.IsNullOrEmpty(_cidade))
				sb.Append(String.Format("Cidade LIKE '%{0}%' AND ", FilterParser.Parse(_cidade)));
			if (!string.IsNullOrEmpty(_estado))
				sb.Append(String.Format("Estado LIKE '%{0}%' AND ", FilterParser.Parse(_estado)));
			if (!string.IsNullOrEmpty(_cEP))
				sb.Append(String.Format("CEP LIKE '%{0}%' AND ", FilterParser.Parse(_cEP)));

			// Filtro genérico
			if (_genericFilter != string.Empty)
			{
				string genericFilter = FilterParser.Parse(_genericFilter);
				// The OR terms are wrapped in parentheses so that, after the AND conditions above,
				// any one matching column is enough without breaking those AND conditions.
				sb.Append("(");
				sb.Append(String.Format("NumeroRegistro LIKE '%{0}%' OR ", genericFilter));
				sb.Append(String.Format("RazaoSocial LIKE '%{0}%' OR ", genericFilter));
				sb.Append(String.Format("CNPJ LIKE '%{0}%' OR ", genericFilter));
				sb.Append(String.Format("ClasseRisco LIKE '%{0}%' OR ", genericFilter));
				sb.Append(String.Format("Endereco LIKE '%{0}%' OR ", genericFilter));
				sb.Append(String.Format("Bairro LIKE '%{0}%' OR ", genericFilter));
				sb.Append(String.Format("Cidade LIKE '%{0}%' OR ", genericFilter));
				sb.Append(String.Format("Estado LIKE '%{0}%' OR ", genericFilter));
				sb.Append(String.Format("CEP LIKE '%{0}%' OR ", genericFilter));

				sb.Append(")");
			}

			// Every condition written above ends in " AND " except the generic group, which ends
			// in " OR )". So at most one of the two trims below applies.
			string result = sb.ToString();

			// Removes the last " AND "; for example "Id = 'x' AND Cidade LIKE '%y%' AND " becomes
			// "Id = 'x' AND Cidade LIKE '%y%'".
			if (result != string.Empty && result.Substring(result.Length - 5, 5) == " AND ")
				result = result.Remove(result.Length - 5, 5);

			// Removes only the first four of the last five characters, " OR ", and keeps the
			// closing parenthesis, so "(... CEP LIKE '%y%' OR )" becomes "(... CEP LIKE '%y%')".
			if (result != string.Empty && result.Substring(result.Length - 5, 5) == " OR )")
				result = result.Remove(result.Length - 5, 4);

			// Storing the result makes the Filter property show the condition that was last handed
			// to a query.
			_filter = result;
			return _filter;
        }

        #endregion

		#region Métodos Partial

		#endregion
	}
}
