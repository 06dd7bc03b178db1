/*
 * Holds user search criteria as editable CSLA properties and turns them into one text filter
 * expression. Callers get an instance from New, set any mix of the Guid, text and date-range
 * properties, then call GetFilter. GetFilter visits the criteria in a fixed order and appends one
 * clause for each criterion that is set, joining them with AND. If GenericFilter is set, it then
 * adds an OR group and stores the finished text in Filter. String setters turn null into an empty
 * string, so an empty value always means "not set". Date bounds stay as raw text until GetFilter
 * parses them, and text that does not parse adds no clause.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Validation;
using Otimiza;
using OtimizaCsla;
using System.Text;
using System.Globalization;

namespace SIVPP.Library.Usuario
{
	/// <summary>
	/// Derives from the non-generic CSLA BusinessBase, which supplies the PropertyHasChanged call
	/// that every setter uses.
	/// </summary>
	[Serializable]
	public class UsuarioPesquisa : Csla.Core.BusinessBase,	ISearchBase
	{
		#region Variáveis

		/// <summary>
		/// Holds the last string built by GetFilter. It stays empty until GetFilter runs and is not
		/// rebuilt when criteria change afterwards.
		/// </summary>
		private string _filter = string.Empty;
		/// <summary>
		/// Guid criteria use Guid.Empty to mean "no filter on this column", and GetFilter skips any
		/// that still hold it.
		/// </summary>
		private Guid _id = Guid.Empty;
		private Guid _principal_EmpresasId = Guid.Empty;
		private Guid _cargoId = Guid.Empty;
		private string _principal_Empresas_Cnpj = string.Empty;
		private string _cpf = string.Empty;
		private string _nome = string.Empty;
		/// <summary>
		/// Kept as text. GetFilter compares it with LIKE but adds no % wildcards around it, unlike
		/// most text criteria.
		/// </summary>
		private string _contadorLogin = string.Empty;
		/// <summary>
		/// Each De/Ate pair holds the lower and upper bound of a date range as entered text.
		/// GetFilter parses them with DateTime.TryParse under the current culture.
		/// </summary>
		private string _dataCriacaoDe = string.Empty;
		private string _dataCriacaoAte = string.Empty;
		private string _dataNascimentoDe = string.Empty;
		private string _dataNascimentoAte = string.Empty;
		private string _email = string.Empty;
		private string _senha = string.Empty;
		private string _observacao = string.Empty;
		private string _telefone1Tipo = string.Empty;
		private string _telefone1 = string.Empty;
		private string _telefone1DDD = string.Empty;
		private string _telefone2Tipo = string.Empty;
		private string _telefone2 = string.Empty;
		private string _telefone2DDD = string.Empty;
		private string _ultimaAlteracaoDe = string.Empty;
		private string _ultimaAlteracaoAte = string.Empty;
		private string _ultimaVisitaDe = string.Empty;
		private string _ultimaVisitaAte = string.Empty;
		/// <summary>
		/// These flags are strings, so an empty value leaves the column unfiltered. GetFilter
		/// matches them with LIKE and no % wildcards.
		/// </summary>
		private string _ativo = string.Empty;
		private string _excluido = string.Empty;
		private string _cargoNome = string.Empty;
		private string _nomeIdentificacaoRapida = string.Empty;
		private string _razaoSocial = string.Empty;
		/// <summary>
		/// Free-text term that GetFilter searches across Cpf, Nome, Email and CargoNome as a single
		/// OR group.
		/// </summary>
		private string _genericFilter = string.Empty;

		#endregion

		#region Propriedades

		/// <summary>
		/// Read-only. Only GetFilter sets it, so read it after calling that method.
		/// </summary>
		public string Filter
		{
			get
            {
				return _filter;
            }
		}

		/// <summary>
		/// DataObjectField(true, false) marks Id as the primary key and as not database-generated
		/// for data-bound controls.
		/// </summary>
		[DataObjectField(true, false)]
		public Guid Id
		{
			get
            {
				return _id;
            }

			set
            {
				// Assigns and notifies only when the value really differs, so setting the same
				// Guid again raises no change notification.
				if (!_id.Equals(value))
				{
					_id = value;
					PropertyHasChanged("Id");
				}
            }
		}

		public Guid Principal_EmpresasId
		{
			get
            {
				return _principal_EmpresasId;
            }

			set
            {
				if (!_principal_EmpresasId.Equals(value))
				{
					_principal_EmpresasId = value;
					PropertyHasChanged("Principal_EmpresasId");
				}
            }
		}

		public Guid CargoId
		{
			get
            {
				return _cargoId;
            }

			set
            {
				if (!_cargoId.Equals(value))
				{
					_cargoId = value;
					PropertyHasChanged("CargoId");
				}
            }
		}

		public string Cpf
		{
			get
            {
				return _cpf;
            }

			set
            {
                // Null becomes an empty string, so the field never holds null. This keeps the
                // Equals call below from throwing and lets GetFilter treat empty as "not set".
                // Every string setter in this class does the same.
                if(value == null) value = string.Empty;
				if (!_cpf.Equals(value))
				{
					_cpf = value;
					PropertyHasChanged("Cpf");
				}
            }
		}

		public string Principal_Empresas_Cnpj
		{
			get
            {
				return _principal_Empresas_Cnpj;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_principal_Empresas_Cnpj.Equals(value))
				{
					_principal_Empresas_Cnpj = value;
					PropertyHasChanged("Principal_Empresas_Cnpj");
				}
            }
		}

		public string Nome
		{
			get
            {
				return _nome;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_nome.Equals(value))
				{
					_nome = value;
					PropertyHasChanged("Nome");
				}
            }
		}

		public string ContadorLogin
		{
			get
            {
				return _contadorLogin;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_contadorLogin.Equals(value))
				{
					_contadorLogin = value;
					PropertyHasChanged("ContadorLogin");
				}
            }
		}

		public string DataCriacaoDe
		{
			get
            {
				return _dataCriacaoDe;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_dataCriacaoDe.Equals(value))
				{
					_dataCriacaoDe = value;
					PropertyHasChanged("DataCriacaoDe");
				}
            }
		}

		public string DataCriacaoAte
		{
			get
            {
				return _dataCriacaoAte;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_dataCriacaoAte.Equals(value))
				{
					_dataCriacaoAte = value;
					PropertyHasChanged("DataCriacaoAte");
				}
            }
		}

		public string DataNascimentoDe
		{
			get
            {
				return _dataNascimentoDe;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_dataNascimentoDe.Equals(value))
				{
					_dataNascimentoDe = value;
					PropertyHasChanged("DataNascimentoDe");
				}
            }
		}

		public string DataNascimentoAte
		{
			get
            {
				return _dataNascimentoAte;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_dataNascimentoAte.Equals(value))
				{
					_dataNascimentoAte = value;
					PropertyHasChanged("DataNascimentoAte");
				}
            }
		}

		public string Email
		{
			get
            {
				return _email;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_email.Equals(value))
				{
					_email = value;
					PropertyHasChanged("Email");
				}
            }
		}

		public string Senha
		{
			get
            {
				return _senha;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_senha.Equals(value))
				{
					_senha = value;
					PropertyHasChanged("Senha");
				}
            }
		}

		public string Observacao
		{
			get
            {
				return _observacao;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_observacao.Equals(value))
				{
					_observacao = value;
					PropertyHasChanged("Observacao");
				}
            }
		}

		public string Telefone1Tipo
		{
			get
            {
				return _telefone1Tipo;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_telefone1Tipo.Equals(value))
				{
					_telefone1Tipo = value;
					PropertyHasChanged("Telefone1Tipo");
				}
            }
		}

		public string Telefone1
		{
			get
            {
				return _telefone1;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_telefone1.Equals(value))
				{
					_telefone1 = value;
					PropertyHasChanged("Telefone1");
				}
            }
		}

		public string Telefone1DDD
		{
			get
            {
				return _telefone1DDD;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_telefone1DDD.Equals(value))
				{
					_telefone1DDD = value;
					PropertyHasChanged("Telefone1DDD");
				}
            }
		}

		public string Telefone2Tipo
		{
			get
            {
				return _telefone2Tipo;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_telefone2Tipo.Equals(value))
				{
					_telefone2Tipo = value;
					PropertyHasChanged("Telefone2Tipo");
				}
            }
		}

		public string Telefone2
		{
			get
            {
				return _telefone2;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_telefone2.Equals(value))
				{
					_telefone2 = value;
					PropertyHasChanged("Telefone2");
				}
            }
		}

		public string Telefone2DDD
		{
			get
            {
				return _telefone2DDD;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_telefone2DDD.Equals(value))
				{
					_telefone2DDD = value;
					PropertyHasChanged("Telefone2DDD");
				}
            }
		}

		public string UltimaAlteracaoDe
		{
			get
            {
				return _ultimaAlteracaoDe;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_ultimaAlteracaoDe.Equals(value))
				{
					_ultimaAlteracaoDe = value;
					PropertyHasChanged("UltimaAlteracaoDe");
				}
            }
		}

		public string UltimaAlteracaoAte
		{
			get
            {
				return _ultimaAlteracaoAte;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_ultimaAlteracaoAte.Equals(value))
				{
					_ultimaAlteracaoAte = value;
					PropertyHasChanged("UltimaAlteracaoAte");
				}
            }
		}

		public string UltimaVisitaDe
		{
			get
            {
				return _ultimaVisitaDe;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_ultimaVisitaDe.Equals(value))
				{
					_ultimaVisitaDe = value;
					PropertyHasChanged("UltimaVisitaDe");
				}
            }
		}

		public string UltimaVisitaAte
		{
			get
            {
				return _ultimaVisitaAte;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_ultimaVisitaAte.Equals(value))
				{
					_ultimaVisitaAte = value;
					PropertyHasChanged("UltimaVisitaAte");
				}
            }
		}

		public string Ativo
		{
			get
            {
				return _ativo;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_ativo.Equals(value))
				{
					_ativo = value;
					PropertyHasChanged("Ativo");
				}
            }
		}

		public string Excluido
		{
			get
            {
				return _excluido;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_excluido.Equals(value))
				{
					_excluido = value;
					PropertyHasChanged("Excluido");
				}
            }
		}

		public string CargoNome
		{
			get
            {
				return _cargoNome;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_cargoNome.Equals(value))
				{
					_cargoNome = value;
					PropertyHasChanged("CargoNome");
				}
            }
		}

		public string NomeIdentificacaoRapida
		{
			get
            {
				return _nomeIdentificacaoRapida;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_nomeIdentificacaoRapida.Equals(value))
				{
					_nomeIdentificacaoRapida = value;
					PropertyHasChanged("NomeIdentificacaoRapida");
				}
            }
		}

		public string RazaoSocial
		{
			get
            {
				return _razaoSocial;
            }

			set
            {
                if(value == null) value = string.Empty;
				if (!_razaoSocial.Equals(value))
				{
					_razaoSocial = value;
					PropertyHasChanged("RazaoSocial");
				}
            }
		}

		/// <summary>
		/// Gets or sets the value indicating the generic filter.
		/// </summary>
		public string GenericFilter
		{
			get
			{
				return _genericFilter;
			}

			set
			{
                if(value == null) value = string.Empty;
				if (!_genericFilter.Equals(value))
				{
					_genericFilter = value;
					PropertyHasChanged("GenericFilter");
				}
			}
		}
		#endregion

		#region Construtores
		/// <summary>
		/// Private, so instances come only from New.
		/// </summary>
		private UsuarioPesquisa() {}
		#endregion

		#region Factory Methods
		/// <summary>
		/// Returns a new instance with every criterion empty. Nothing is fetched.
		/// </summary>
		public static UsuarioPesquisa New()
		{
			return new UsuarioPesquisa();
		}
		#endregion

		#region Métodos Incorporados
		/// <summary>
		/// Each set criterion appends "Column op value AND ", the generic filter then appends an OR
		/// group, and the trailing connector is trimmed at the end. With nothing set, both the
		/// result and Filter are the empty string.
		/// </summary>
		public string GetFilter()
		{
			CultureInfo culture = new CultureInfo("en-US");
			StringBuilder criteria = new StringBuilder();

			// Guid criteria become exact equality tests, with the Guid written in its default
			// hyphenated form inside quotes.
			if (_id != Guid.Empty)
				criteria.Append(string.Format("Id = '{0}' AND ", _id));

			if (_principal_EmpresasId != Guid.Empty)
				criteria.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));

			if (_cargoId != Guid.Empty)
				criteria.Append(string.Format("CargoId = '{0}' AND ", _cargoId));

			// Most text criteria become "contains" matches: the value returned by
			// FilterParser.Parse is wrapped in % wildcards.
			if (!string.IsNullOrEmpty(_principal_Empresas_Cnpj))
				criteria.Append(string.Format("Principal_Empresas_Cnpj LIKE '%{0}%' AND ", FilterParser.Parse(_principal_Empresas_Cnpj)));

			if (!string.IsNullOrEmpty(_cpf))
				criteria.Append(string.Format("Cpf LIKE '%{0}%' AND ", FilterParser.Parse(_cpf)));

			if (!string.IsNullOrEmpty(_nome))
				criteria.Append(string.Format("Nome LIKE '%{0}%' AND ", FilterParser.Parse(_nome)));

			// No % wildcards are added here. Telefone1Tipo, Telefone2Tipo, Ativo and Excluido are
			// handled the same way.
			if (!string.IsNullOrEmpty(_contadorLogin))
				criteria.Append(string.Format("ContadorLogin LIKE '{0}' AND ", FilterParser.Parse(_contadorLogin)));

			if (!string.IsNullOrEmpty(_dataCriacaoDe))
			{
				DateTime dataCriacaoDe = DateTime.MinValue;
				// The TryParse result is ignored. On failure the out value is DateTime.MinValue,
				// which the next check treats as "no bound", so unparseable text adds no clause.
				DateTime.TryParse(_dataCriacaoDe, out dataCriacaoDe);
				if (dataCriacaoDe != DateTime.MinValue)
					criteria.Append(string.Format("DataCriacao >= '{0}' AND ", dataCriacaoDe.ToString("s")));
			}

			if (!string.IsNullOrEmpty(_dataCriacaoAte))
			{
				DateTime dataCriacaoAte = DateTime.MinValue;
				// A parsed upper bound is moved to the last millisecond of its day, so the whole
				// day is included. A date read as midnight becomes 23:59:59.999 of the same day,
				// which "s" writes as 23:59:59. A bound that already carries a time moves a full
				// day forward instead: 10:00 becomes 09:59:59.999 the next day.
				if (DateTime.TryParse(_dataCriacaoAte, out dataCriacaoAte))
					dataCriacaoAte = dataCriacaoAte.AddDays(1).AddMilliseconds(-1);

				// Skips the clause when parsing failed and the value stayed DateTime.MinValue.
				if (dataCriacaoAte != DateTime.MinValue)
					criteria.Append(string.Format("DataCriacao <= '{0}' AND ", dataCriacaoAte.ToString("s")));
			}

			// Follows the same lower-bound rule as DataCriacao: midnight of the parsed date, with
			// no clause if parsing fails.
			if (!string.IsNullOrEmpty(_dataNascimentoDe))
			{
				DateTime dataNascimentoDe = DateTime.MinValue;
				DateTime.TryParse(_dataNascimentoDe, out dataNascimentoDe);
				if (dataNascimentoDe != DateTime.MinValue)
					criteria.Append(string.Format("DataNascimento >= '{0}' AND ", dataNascimentoDe.ToString("s")));
			}

			// Follows the same end-of-day rule as the DataCriacao upper bound.
			if (!string.IsNullOrEmpty(_dataNascimentoAte))
			{
				DateTime dataNascimentoAte = DateTime.MinValue;
				if (DateTime.TryParse(_dataNascimentoAte, out dataNascimentoAte))
					dataNascimentoAte = dataNascimentoAte.AddDays(1).AddMilliseconds(-1);

				if (dataNascimentoAte != DateTime.MinValue)
					criteria.Append(string.Format("DataNascimento <= '{0}' AND ", dataNascimentoAte.ToString("s")));
			}

			if (!string.IsNullOrEmpty(_email))
				criteria.Append(string.Format("Email LIKE '%{0}%' AND ", FilterParser.Parse(_email)));

			if (!string.IsNullOrEmpty(_senha))
				criteria.Append(string.Format("Senha LIKE '%{0}%' AND ", FilterParser.Parse(_senha)));

			if (!string.IsNullOrEmpty(_observacao))
				criteria.Append(string.Format("Observacao LIKE '%{0}%' AND ", FilterParser.Parse(_observacao)));

			if (!string.IsNullOrEmpty(_telefone1Tipo))
				criteria.Append(string.Format("Telefone1Tipo LIKE '{0}' AND ", FilterParser.Parse(_telefone1Tipo)));

			if (!string.IsNullOrEmpty(_telefone1))
				criteria.Append(string.Format("Telefone1 LIKE '%{0}%' AND ", FilterParser.Parse(_telefone1)));

			if (!string.IsNullOrEmpty(_telefone1DDD))
				criteria.Append(string.Format("Telefone1DDD LIKE '%{0}%' AND ", FilterParser.Parse(_telefone1DDD)));

			if (!string.IsNullOrEmpty(_telefone2Tipo))
				criteria.Append(string.Format("Telefone2Tipo LIKE '{0}' AND ", FilterParser.Parse(_telefone2Tipo)));

			if (!string.IsNullOrEmpty(_telefone2))
				criteria.Append(string.Format("Telefone2 LIKE '%{0}%' AND ", FilterParser.Parse(_telefone2)));

			if (!string.IsNullOrEmpty(_telefone2DDD))
				criteria.Append(string.Format("Telefone2DDD LIKE '%{0}%' AND ", FilterParser.Parse(_telefone2DDD)));

			// The UltimaAlteracao and UltimaVisita pairs below follow the same De/Ate rules as
			// DataCriacao.
			if (!string.IsNullOrEmpty(_ultimaAlteracaoDe))
			{
				DateTime ultimaAlteracaoDe = DateTime.MinValue;
				DateTime.TryParse(_ultimaAlteracaoDe, out ultimaAlteracaoDe);
				if (ultimaAlteracaoDe != DateTime.MinValue)
					criteria.Append(string.Format("UltimaAlteracao >= '{0}' AND ", ultimaAlteracaoDe.ToString("s")));
			}

			if (!string.IsNullOrEmpty(_ultimaAlteracaoAte))
			{
				DateTime ultimaAlteracaoAte = DateTime.MinValue;
				if (DateTime.TryParse(_ultimaAlteracaoAte, out ultimaAlteracaoAte))
					ultimaAlteracaoAte = ultimaAlteracaoAte.AddDays(1).AddMilliseconds(-1);

				if (ultimaAlteracaoAte != DateTime.MinValue)
					criteria.Append(string.Format("UltimaAlteracao <= '{0}' AND ", ultimaAlteracaoAte.ToString("s")));
			}

			if (!string.IsNullOrEmpty(_ultimaVisitaDe))
			{
				DateTime ultimaVisitaDe = DateTime.MinValue;
				DateTime.TryParse(_ultimaVisitaDe, out ultimaVisitaDe);
				if (ultimaVisitaDe != DateTime.MinValue)
					criteria.Append(string.Format("UltimaVisita >= '{0}' AND ", ultimaVisitaDe.ToString("s")));
			}

			if (!string.IsNullOrEmpty(_ultimaVisitaAte))
			{
				DateTime ultimaVisitaAte = DateTime.MinValue;
				if (DateTime.TryParse(_ultimaVisitaAte, out ultimaVisitaAte))
					ultimaVisitaAte = ultimaVisitaAte.AddDays(1).AddMilliseconds(-1);

				if (ultimaVisitaAte != DateTime.MinValue)
					criteria.Append(string.Format("UltimaVisita <= '{0}' AND ", ultimaVisitaAte.ToString("s")));
			}

			// Ativo and Excluido are matched as text with LIKE and no wildcards, so the parsed
			// value must line up with the whole stored column text.
			if (!string.IsNullOrEmpty(_ativo))
				criteria.Append(string.Format("Ativo LIKE '{0}' AND ", FilterParser.Parse(_ativo)));

			if (!string.IsNullOrEmpty(_excluido))
				criteria.Append(string.Format("Excluido LIKE '{0}' AND ", FilterParser.Parse(_excluido)));

			if (!string.IsNullOrEmpty(_cargoNome))
				criteria.Append(string.Format("CargoNome LIKE '%{0}%' AND ", FilterParser.Parse(_cargoNome)));

			if (!string.IsNullOrEmpty(_nomeIdentificacaoRapida))
				criteria.Append(string.Format("NomeIdentificacaoRapida LIKE '%{0}%' AND ", FilterParser.Parse(_nomeIdentificacaoRapida)));

			if (!string.IsNullOrEmpty(_razaoSocial))
				criteria.Append(string.Format("RazaoSocial LIKE '%{0}%' AND ", FilterParser.Parse(_razaoSocial)));

			// Compared with string.Empty instead of IsNullOrEmpty. This works because the setter
			// never stores null.
			if (_genericFilter != string.Empty)
			{
				// Parsed once here and reused in all four alternatives.
				string genericFilter = FilterParser.Parse(_genericFilter);
				
				// The parentheses keep the OR group as a single term after earlier clauses, e.g.
				// "Nome LIKE '%N%' AND (Cpf LIKE '%G%' OR ...)".
				criteria.Append("(");
				criteria.Append(string.Format("Cpf LIKE '%{0}%' OR ", genericFilter));
				criteria.Append(string.Format("Nome LIKE '%{0}%' OR ", genericFilter));
				criteria.Append(string.Format("Email LIKE '%{0}%' OR ", genericFilter));
				// Every alternative, including the last, ends in " OR ", so the text ends in " OR
				// )" until the trim below.
				criteria.Append(string.Format("CargoNome LIKE '%{0}%' OR ", genericFilter));
				criteria.Append(")");
			}

			string result = criteria.ToString();
			// Without a generic filter the text ends in " AND ", and those five characters are
			// removed. The empty check guards Substring. Any non-empty result has more than five
			// characters, because every clause ends in a five-character connector.
			if (result != string.Empty && result.Substring(result.Length - 5, 5) == " AND ")
				result = result.Remove(result.Length - 5, 5);
			// With a generic filter the text ends in " OR )". Removing four characters starting at
			// length minus five deletes " OR " and keeps ")", so "...CargoNome LIKE '%G%' OR )"
			// becomes "...CargoNome LIKE '%G%')".
			if (result != string.Empty && result.Substring(result.Length - 5, 5) == " OR )")
				result = result.Remove(result.Length - 5, 4);

			// Stored so the Filter property returns this value until the next call.
			_filter = result;

			return _filter;
		}
		#endregion
	}
}
