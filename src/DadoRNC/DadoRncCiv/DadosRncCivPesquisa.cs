/*
 * Collects optional search criteria for the RNC CIV view and turns them into a SQL condition
 * fragment that DadoRncCivViewListInfo and its count and id lookups place after WHERE. Each setter
 * stores its value and calls PropertyHasChanged only when the value really changes, and string
 * setters turn null into an empty string so later checks never meet null. GetFilter walks the
 * fields in a fixed order, adds one clause for each field that is set, appends an OR group for the
 * generic text, and then trims the trailing connector. The built text is cached in _filter, so
 * Filter shows only the result of the most recent GetFilter call.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using OtimizaCsla;
namespace SIVPP.Library.DadoRNC.DadoRncCiv
{
	/// <summary>
	/// Classe de Search para DadosRNCCIV_View.
	/// </summary>
	[Serializable]
	public class DadosRncCivPesquisa : Csla.Core.BusinessBase,
        OtimizaCsla.ISearchBase
    {
        /// <summary>
        /// Holds the text built by the last GetFilter call. It stays empty until GetFilter runs,
        /// and changing properties later does not update it.
        /// </summary>
        private string _filter = string.Empty;
        public string Filter
        {
            get { return _filter; }
        }
		#region [ Code Generate - Attributes ]
        
		/// <summary>
		/// Guid fields use Guid.Empty and string fields use an empty string to mean "not set".
		/// GetFilter skips any field that still holds that value.
		/// </summary>
		private Guid _id = Guid.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;
        private Guid _sIVPP_OrdensServicoItensId = Guid.Empty;
        private Guid _sIVPP_ResponsaveisInspecaoInspId = Guid.Empty;
        private string _item = string.Empty;
        private string _descricaoAdicional = string.Empty;
        private string _dataEmissaoDe = string.Empty;
        private string _dataEmissaoAte = string.Empty;
        private string _civNumero = string.Empty;
        private string _descricao = string.Empty;
        private string _responsavelInspecao = string.Empty;
        private string _cPF = string.Empty;
        #endregion
        #region [ Code Not Generate - Atributos ]

        private Guid _inspecaoId = Guid.Empty;
        #endregion
		#region [ Code Generate - Properties ]
        
		/// <summary>
		/// Marks Id as the key field for data-binding designers, with primary key set to true and
		/// identity set to false.
		/// </summary>
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
			// Setters in this class compare before assigning, so PropertyHasChanged fires only on
			// a real change. Assigning the same Guid again raises nothing.
			set { 
				if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
				}
			}
		}

        public Guid Principal_EmpresasId
		{
			get { return _principal_EmpresasId; }
			set { 
				if (!_principal_EmpresasId.Equals(value))
                {
                    _principal_EmpresasId = value;
                    PropertyHasChanged("Principal_EmpresasId");
				}
			}
		}

        public Guid SIVPP_OrdensServicoId
		{
			get { return _sIVPP_OrdensServicoId; }
			set { 
				if (!_sIVPP_OrdensServicoId.Equals(value))
                {
                    _sIVPP_OrdensServicoId = value;
                    PropertyHasChanged("SIVPP_OrdensServicoId");
				}
			}
		}

        public Guid SIVPP_OrdensServicoItensId
		{
			get { return _sIVPP_OrdensServicoItensId; }
			set { 
				if (!_sIVPP_OrdensServicoItensId.Equals(value))
                {
                    _sIVPP_OrdensServicoItensId = value;
                    PropertyHasChanged("SIVPP_OrdensServicoItensId");
				}
			}
		}

        public Guid SIVPP_ResponsaveisInspecaoInspId
		{
			get { return _sIVPP_ResponsaveisInspecaoInspId; }
			set { 
				if (!_sIVPP_ResponsaveisInspecaoInspId.Equals(value))
                {
                    _sIVPP_ResponsaveisInspecaoInspId = value;
                    PropertyHasChanged("SIVPP_ResponsaveisInspecaoInspId");
				}
			}
		}

        public string Item
		{
			get { return _item; }
			set { 
			// Null becomes an empty string before the comparison. This keeps _item non-null, so
			// neither Equals here nor IsNullOrEmpty in GetFilter ever sees null.
			if (value == null)
				value = string.Empty;			
				if (!_item.Equals(value))
                {
                    _item = value;
                    PropertyHasChanged("Item");
				}
			}
		}

        public string DescricaoAdicional
		{
			get { return _descricaoAdicional; }
			set { 
			if (value == null)
				value = string.Empty;			
				if (!_descricaoAdicional.Equals(value))
                {
                    _descricaoAdicional = value;
                    PropertyHasChanged("DescricaoAdicional");
				}
			}
		}

        public string DataEmissaoDe
		{
			get { return _dataEmissaoDe; }
			set { 
			if (value == null)
				value = string.Empty;			
				if (!_dataEmissaoDe.Equals(value))
                {
                    _dataEmissaoDe = value;
                    PropertyHasChanged("DataEmissaoDe");
				}
			}
		}

        public string DataEmissaoAte
		{
			get { return _dataEmissaoAte; }
			set { 
			if (value == null)
				value = string.Empty;			
				if (!_dataEmissaoAte.Equals(value))
                {
                    _dataEmissaoAte = value;
                    PropertyHasChanged("DataEmissaoAte");
				}
			}
		}

        public string CivNumero
		{
			get { return _civNumero; }
			set { 
			if (value == null)
				value = string.Empty;			
				if (!_civNumero.Equals(value))
                {
                    _civNumero = value;
                    PropertyHasChanged("CivNumero");
				}
			}
		}

        public string Descricao
		{
			get { return _descricao; }
			set { 
			if (value == null)
				value = string.Empty;			
				if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
				}
			}
		}

        public string ResponsavelInspecao
		{
			get { return _responsavelInspecao; }
			set { 
			if (value == null)
				value = string.Empty;			
				if (!_responsavelInspecao.Equals(value))
                {
                    _responsavelInspecao = value;
                    PropertyHasChanged("ResponsavelInspecao");
				}
			}
		}

        public string CPF
		{
			get { return _cPF; }
			set { 
			if (value == null)
				value = string.Empty;			
				if (!_cPF.Equals(value))
                {
                    _cPF = value;
                    PropertyHasChanged("CPF");
				}
			}
		}

         #endregion

         #region [ Code Not Generate - Properties ]

        /// <summary>
        /// Filters by exact InspecaoId. Its clause is added after all the generated criteria but
        /// before the generic text group.
        /// </summary>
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

        /// <summary>
        /// Free text that is searched across several columns at once. GetFilter turns it into a
        /// single parenthesised OR group.
        /// </summary>
        private string _genericFilter = string.Empty;
        public string GenericFilter
        {
            get { return _genericFilter; }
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

		#region [ Code Not Generate - Factory Methods ]
	    /// <summary>
        /// Método para que possa criar uma nova pesquisa para DadosRNCCIV_View.
        /// </summary>
        /// <returns>DadosRNCCIV_View.</returns>
		public static DadosRncCivPesquisa New()
		{
			// The only way to create an instance, because the constructor is private. A new object
			// has every criterion unset, so its GetFilter returns an empty string.
			return new DadosRncCivPesquisa();
		}
        #endregion

		#region [ Code Not Generate - Private CTOR ]
        private DadosRncCivPesquisa()
        { }
        #endregion

        #region [ Code Not Generate - Methods ]
        /// <summary>
        /// Metodo que constroi o Filtro da Pesquisa.
        /// </summary>
        /// <returns>Expressão filtro para pesquisa com os parametros de acordo com o preenchimento.</returns>
        public string GetFilter()
        {
            // Clauses are appended in field order and each ends with ' AND ', so the last one
            // always leaves a trailing connector that is trimmed below.
            StringBuilder sbFilter = new StringBuilder();

            if (_id != Guid.Empty)
            {
                sbFilter.Append(string.Format("Id = '{0}' AND ", _id.ToString())); 
            }
            if (_principal_EmpresasId != Guid.Empty)
            {
                sbFilter.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId.ToString())); 
            }
            if (_sIVPP_OrdensServicoId != Guid.Empty)
            {
                sbFilter.Append(string.Format("SIVPP_OrdensServicoId = '{0}' AND ", _sIVPP_OrdensServicoId.ToString())); 
            }
            if (_sIVPP_OrdensServicoItensId != Guid.Empty)
            {
                sbFilter.Append(string.Format("SIVPP_OrdensServicoItensId = '{0}' AND ", _sIVPP_OrdensServicoItensId.ToString())); 
            }
            if (_sIVPP_ResponsaveisInspecaoInspId != Guid.Empty)
            {
                sbFilter.Append(string.Format("SIVPP_ResponsaveisInspecaoInspId = '{0}' AND ", _sIVPP_ResponsaveisInspecaoInspId.ToString())); 
            }
            // Text fields use LIKE with % on both sides, so they match anywhere in the column. The
            // value goes through FilterParser.Parse before it is placed between the quotes.
            if (!string.IsNullOrEmpty(_item))
            {
                sbFilter.Append(string.Format("Item LIKE '%{0}%' AND ", FilterParser.Parse(_item)));
            }
            if (!string.IsNullOrEmpty(_descricaoAdicional))
            {
                // Unlike the other text fields, no % wildcards are added here, so the value is
                // used as the whole LIKE pattern.
                sbFilter.Append(string.Format("DescricaoAdicional LIKE '{0}' AND ", FilterParser.Parse(_descricaoAdicional)));
            }
            if (!string.IsNullOrEmpty(_dataEmissaoDe))
            {
                DateTime validDate = DateTime.MinValue;
                // Text that does not parse leaves validDate at DateTime.MinValue. The check below
                // then drops the clause instead of failing.
                DateTime.TryParse(_dataEmissaoDe, out validDate);

                if (validDate != DateTime.MinValue)
                {
                    // The 's' format writes the date as yyyy-MM-ddTHH:mm:ss, so the SQL text does
                    // not depend on the current culture.
                    sbFilter.Append(string.Format("DataEmissao >= '{0}' AND ",
                                                  validDate.ToString("s")));
                }
            }
            if (!string.IsNullOrEmpty(_dataEmissaoAte))
            {
                DateTime validDate = DateTime.MinValue;

                if (DateTime.TryParse(_dataEmissaoAte, out validDate))
                {
                    // Moves the upper bound to the last millisecond of the given day so the whole
                    // day is included. A value parsed as midnight of day D becomes D 23:59:59.999,
                    // which the 's' format then writes as 23:59:59.
                    validDate = validDate.AddDays(1).AddMilliseconds(-1);
                }
                
                // This holds MinValue only when parsing failed, because a successful parse has
                // already been moved forward by almost a day.
                if (validDate != DateTime.MinValue)
                {
                    sbFilter.Append(String.Format("DataEmissao <= '{0}' AND ",
                                                  validDate.ToString("s")));
                }                
            }
            if (!string.IsNullOrEmpty(_civNumero))
            {
                sbFilter.Append(string.Format("CivNumero LIKE '%{0}%' AND ", FilterParser.Parse(_civNumero)));
            }
            if (!string.IsNullOrEmpty(_descricao))
            {
                sbFilter.Append(string.Format("Descricao LIKE '%{0}%' AND ", FilterParser.Parse(_descricao)));
            }
            if (!string.IsNullOrEmpty(_responsavelInspecao))
            {
                sbFilter.Append(string.Format("ResponsavelInspecao LIKE '%{0}%' AND ", FilterParser.Parse(_responsavelInspecao)));
            }
            if (!string.IsNullOrEmpty(_cPF))
            {
                sbFilter.Append(string.Format("CPF LIKE '%{0}%' AND ", FilterParser.Parse(_cPF)));
            }
            #region [ Más código sobre os filtros gerado manulmente ]
            
            if (_inspecaoId != Guid.Empty)
            {
                sbFilter.Append(string.Format("InspecaoId = '{0}' AND ", _inspecaoId.ToString()));
            }
            #endregion

            // The generic group must stay the last thing appended, because the trimming below only
            // recognises ' OR )' at the very end.
            if (_genericFilter != string.Empty)
            {
                string genericFilter = FilterParser.Parse(_genericFilter);

                // Earlier clauses end with ' AND ', so the group is joined to them with AND while
                // its own members are joined with OR.
                sbFilter.Append("(");
                sbFilter.Append(string.Format("Item LIKE '%{0}%' OR ", genericFilter));
                sbFilter.Append(string.Format("DescricaoAdicional LIKE '{0}' OR ", genericFilter));
                sbFilter.Append(string.Format("CivNumero LIKE '%{0}%' OR ", genericFilter));
                sbFilter.Append(string.Format("Descricao LIKE '%{0}%' OR ", genericFilter));
                sbFilter.Append(string.Format("ResponsavelInspecao LIKE '%{0}%' OR ", genericFilter));
                sbFilter.Append(string.Format("CPF LIKE '%{0}%' OR ", genericFilter));
                sbFilter.Append(")");
            }

            string filter = sbFilter.ToString();

            //Limpa a última fração lógica de concatenação ' AND '
            if (filter != string.Empty)
            {
                // Takes the final five characters. Every possible ending is at least that long, so
                // the Substring start is never negative.
                string strEnd = filter.Substring(filter.Length - 5, 5);

                if (strEnd == " AND ")
                    filter = filter.Remove(filter.Length - 5, 5);

                // When the filter ends with "CPF LIKE '%x%' OR )", removing four characters
                // starting five from the end deletes ' OR ' and keeps the closing parenthesis.
                if (strEnd == " OR )")
                    filter = filter.Remove(filter.Length - 5, 4);
            }

            // Cached here so that Filter returns this same text later.
            _filter = filter;

            return _filter;
        }
        #endregion
    }
}
