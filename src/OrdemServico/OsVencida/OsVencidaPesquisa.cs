/*
 * Search object for overdue service orders that turns its fields into a SQL WHERE fragment for
 * OsVencidaViewListInfo. Each text setter stores null as empty, and every setter raises
 * PropertyHasChanged only on a real change. GetFilter ANDs an exact match for each non-empty Guid
 * and a substring LIKE for each non-empty text field. It then appends GenericFilter as one
 * parenthesised OR group over seven text columns and caches the result in Filter. Unlike the
 * due-to-expire search, a new instance carries no default restriction.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Validation;
using System.Globalization;
using System.Text;
using System.ComponentModel;
using TalberiaCsla;

namespace SIVPP.Library.OrdemServico.OsVencida
{
	#region SIVPP_OsVencidaPesquisa
	/// <summary>
	/// Implements ISearchBase and is created only through New, since the constructor is private.
	/// </summary>
	[Serializable]
	public class OsVencidaPesquisa : Csla.Core.BusinessBase, ISearchBase
	{
		#region Business Methods
		private string _filter = string.Empty;
		public string Filter
		{
			get { return _filter; }
		}
		/// <summary>
		/// Guid.Empty means no Id restriction; a non-empty value adds an exact Id match.
		/// </summary>
		private Guid _id = Guid.Empty;
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
			set
			{
				if (!_id.Equals(value))
				{
					_id = value;
					PropertyHasChanged("Id");
				}
			}
		}

		private Guid _principal_EmpresasId = Guid.Empty;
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

		private string _situacao = string.Empty;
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

		private string _numeroCIPP = string.Empty;
		public string NumeroCIPP
		{
			get { return _numeroCIPP; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_numeroCIPP.Equals(value))
				{
					_numeroCIPP = value;
					PropertyHasChanged("NumeroCIPP");
				}
			}
		}

		private string _numeroCIV = string.Empty;
		public string NumeroCIV
		{
			get { return _numeroCIV; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_numeroCIV.Equals(value))
				{
					_numeroCIV = value;
					PropertyHasChanged("NumeroCIV");
				}
			}
		}

		private string _equipamentoNumero = string.Empty;
		public string EquipamentoNumero
		{
			get { return _equipamentoNumero; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_equipamentoNumero.Equals(value))
				{
					_equipamentoNumero = value;
					PropertyHasChanged("EquipamentoNumero");
				}
			}
		}

		private string _numeroFilme = string.Empty;
		public string NumeroFilme
		{
			get { return _numeroFilme; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_numeroFilme.Equals(value))
				{
					_numeroFilme = value;
					PropertyHasChanged("NumeroFilme");
				}
			}
		}

		private string _numeroLacre = string.Empty;
		public string NumeroLacre
		{
			get { return _numeroLacre; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_numeroLacre.Equals(value))
				{
					_numeroLacre = value;
					PropertyHasChanged("NumeroLacre");
				}
			}
		}

		private string _numeroOs = string.Empty;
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

		/// <summary>
		/// A single term searched across seven columns at once; any one column containing it
		/// satisfies the group.
		/// </summary>
		private string _genericFilter = string.Empty;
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
		private OsVencidaPesquisa()
		{
		}
		#endregion

        #region Factory Methods
		public static OsVencidaPesquisa New()
        {
            return new OsVencidaPesquisa();
        }
        #endregion

		#region Custom Methods
		/// <summary>
		/// Builds the filter from the current fields, overwrites the cached Filter and returns it.
		/// It returns an empty string when nothing is set.
		/// </summary>
		public string GetFilter()
		{
			CultureInfo cultureInfo = new CultureInfo("en-US");
			StringBuilder builder = new StringBuilder();

			// The Guids are compared for equality, not with LIKE; an empty Guid adds nothing.
			if (_id != Guid.Empty)
			{
				builder.Append(string.Format("Id = '{0}' AND ", _id));
			}
			if (_principal_EmpresasId != Guid.Empty)
			{
				builder.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
			}
			if (!string.IsNullOrEmpty(_situacao))
			{
				// Each text field becomes a substring LIKE on its own column, with the value
				// passed through FilterParser.Parse.
				builder.Append(string.Format("Situacao LIKE '%{0}%' AND ", FilterParser.Parse(_situacao)));
			}
			if (!string.IsNullOrEmpty(_numeroCIPP))
			{
				builder.Append(string.Format("NumeroCIPP LIKE '%{0}%' AND ", FilterParser.Parse(_numeroCIPP)));
			}
			if (!string.IsNullOrEmpty(_numeroCIV))
			{
				builder.Append(string.Format("NumeroCIV LIKE '%{0}%' AND ", FilterParser.Parse(_numeroCIV)));
			}
			if (!string.IsNullOrEmpty(_equipamentoNumero))
			{
				builder.Append(string.Format("EquipamentoNumero LIKE '%{0}%' AND ", FilterParser.Parse(_equipamentoNumero)));
			}
			if (!string.IsNullOrEmpty(_numeroFilme))
			{
				builder.Append(string.Format("NumeroFilme LIKE '%{0}%' AND ", FilterParser.Parse(_numeroFilme)));
			}
			if (!string.IsNullOrEmpty(_numeroLacre))
			{
				builder.Append(string.Format("NumeroLacre LIKE '%{0}%' AND ", FilterParser.Parse(_numeroLacre)));
			}
			if (!string.IsNullOrEmpty(_numeroOs))
			{
				builder.Append(string.Format("NumeroOs LIKE '%{0}%' AND ", FilterParser.Parse(_numeroOs)));
			}
			// The OR group follows the earlier clauses' trailing " AND ", so it must match along
			// with every specific field. Comparing with string.Empty is enough because the setter
			// never stores null.
			if (_genericFilter != string.Empty)
			{
				string genericFilter = FilterParser.Parse(_genericFilter);
				
				builder.Append("(");
				builder.Append(string.Format("Situacao LIKE '%{0}%' OR ", genericFilter)); 
				builder.Append(string.Format("NumeroCIPP LIKE '%{0}%' OR ", genericFilter)); 
				builder.Append(string.Format("NumeroCIV LIKE '%{0}%' OR ", genericFilter)); 
				builder.Append(string.Format("EquipamentoNumero LIKE '%{0}%' OR ", genericFilter)); 
				builder.Append(string.Format("NumeroFilme LIKE '%{0}%' OR ", genericFilter)); 
				builder.Append(string.Format("NumeroLacre LIKE '%{0}%' OR ", genericFilter)); 
				builder.Append(string.Format("NumeroOs LIKE '%{0}%' OR ", genericFilter));
				builder.Append(")");
			}

			// The result ends in " AND " only when there is no generic group; with the group it
			// ends in " OR )" instead.
			string result = builder.ToString();
			if (result != string.Empty && result.Substring(result.Length - 5, 5) == " AND ")
			{
				result = result.Remove(result.Length - 5, 5);
			}
			// Removes the four characters " OR " before the closing parenthesis and keeps ")".
			// With NumeroOs a and GenericFilter g, the result ends "NumeroOs LIKE '%a%' AND
			// (Situacao LIKE '%g%' OR … OR NumeroOs LIKE '%g%')".
			if (result != string.Empty && result.Substring(result.Length - 5, 5) == " OR )")
			{
				result = result.Remove(result.Length - 5, 4);
			}

			_filter = result;

			return _filter;
		}
		#endregion
	}
	#endregion
}
