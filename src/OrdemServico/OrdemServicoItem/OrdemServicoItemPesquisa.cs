/*
 * Builds a SQL WHERE-clause fragment for the order-service item view from optional search criteria
 * held in a CSLA business object. Each property setter turns a null string into an empty one and
 * calls PropertyHasChanged only when the value really changes. GetFilter walks every criterion in
 * a fixed order and adds one condition for each non-empty value, joined by AND. It then adds an OR
 * group for the generic text, trims the trailing connector and caches the result in Filter. List
 * factory methods take the string returned by GetFilter and place it after WHERE.
 */
using System;
using System.Globalization;
using System.Text;

using OtimizaCsla;

namespace SIVPP.Library.OrdemServico.OrdemServicoItem
{
	[Serializable]
	public class OrdemServicoItemPesquisa : Csla.Core.BusinessBase, ISearchBase
	{
        #region Constructor

        /// <summary>
        /// Private, so instances come only from New.
        /// </summary>
        private OrdemServicoItemPesquisa()
        {
            /* Force use of Factory Methods */
        }

        #endregion Constructor

        #region Factory Methods

        /// <summary>
        /// Returns an object with every criterion empty, so calling GetFilter on it returns an
        /// empty string.
        /// </summary>
        public static OrdemServicoItemPesquisa New()
        {
            return new OrdemServicoItemPesquisa();
        }

        #endregion Factory Methods

        #region Business Methods



        #endregion Business Methods

		/// <summary>
		/// Holds the text produced by the last GetFilter call. It stays empty until GetFilter runs
		/// and is not refreshed when properties change afterwards.
		/// </summary>
		public string Filter
		{
			get
			{
                return _filter;
			}
		}

        /// <summary>
        /// Builds the filter from the current criteria, stores it in _filter and returns it. Every
        /// condition ends in " AND ", so conditions can be chained without tracking which one is
        /// last; the trailing connector is stripped at the end. Example: with only Id and
        /// TipoServico set, the result is "Id = '...' AND TipoServico LIKE '%x%'".
        /// </summary>
        public string GetFilter()
        {
            CultureInfo ci = new CultureInfo("en-US");
            StringBuilder sb = new StringBuilder();

            /* Concatena query baseada dos dados existente nos parameteros */
            if (this._id != Guid.Empty)
            {
                // Guid criteria are written inside quotes in their default hyphenated text form
                // and compared by equality.
                sb.Append(string.Format("Id = '{0}' AND ", this._id));
            }
            if (this._sIVPP_OrdensServicoId != Guid.Empty)
            {
                sb.Append(string.Format("SIVPP_OrdensServicoId = '{0}' AND ", this._sIVPP_OrdensServicoId));
            }
            if (this._principal_EmpresasId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_EmpresasId = '{0}' AND ", this._principal_EmpresasId));
            }
            // Text criteria use LIKE with % on both sides, so any row whose column contains the
            // parsed value matches.
            if (!string.IsNullOrEmpty(this._sIVPP_OrdensServicoNumero))
            {
                sb.Append(string.Format("SIVPP_OrdensServicoNumero LIKE '%{0}%' AND ", FilterParser.Parse(this._sIVPP_OrdensServicoNumero)));
            }
            if (!string.IsNullOrEmpty(this._tipoServico))
            {
                sb.Append(string.Format("TipoServico LIKE '%{0}%' AND ", FilterParser.Parse(this._tipoServico)));
            }
            if (this._sIVPP_ServicosId != Guid.Empty)
            {
                sb.Append(string.Format("SIVPP_ServicosId = '{0}' AND ", this._sIVPP_ServicosId));
            }
            if (!string.IsNullOrEmpty(this._valor))
            {
                // The amount criteria use LIKE without added % wildcards, so the column must match
                // the parsed value as a whole pattern rather than contain it.
                sb.Append(string.Format("Valor LIKE '{0}' AND ", FilterParser.Parse(this._valor)));
            }
            if (!string.IsNullOrEmpty(this._desconto))
            {
                sb.Append(string.Format("Desconto LIKE '{0}' AND ", FilterParser.Parse(this._desconto)));
            }
            if (!string.IsNullOrEmpty(this._descontoMaximo))
            {
                sb.Append(string.Format("DescontoMaximo LIKE '{0}' AND ", FilterParser.Parse(this._descontoMaximo)));
            }
            if (!string.IsNullOrEmpty(this._valorLiquido))
            {
                sb.Append(string.Format("ValorLiquido LIKE '{0}' AND ", FilterParser.Parse(this._valorLiquido)));
            }
            // A Situacao of "T" is treated like an empty one and adds no condition.
            if (!string.IsNullOrEmpty(this._situacao) && !this._situacao.Equals("T"))
            {
                sb.Append(string.Format("Situacao LIKE '%{0}%' AND ", FilterParser.Parse(this._situacao)));
            }
            if (!string.IsNullOrEmpty(this._nomeServico))
            {
                sb.Append(string.Format("NomeServico LIKE '%{0}%' AND ", FilterParser.Parse(this._nomeServico)));
            }

            // An unparseable start date leaves data at DateTime.MinValue, which the check below
            // treats as no criterion. Input that parses exactly to MinValue is skipped the same
            // way.
            if (!string.IsNullOrEmpty(this._dataVencimentoDe))
            {
                DateTime data = DateTime.MinValue;
                DateTime.TryParse(this._dataVencimentoDe, out data);
                if (data != DateTime.MinValue)
                {
                    // The "s" format writes the sortable form yyyy-MM-ddTHH:mm:ss, which does not
                    // depend on the current culture's date layout.
                    sb.Append(string.Format("DataVencimento >= '{0}' AND ", data.ToString("s")));
                }
            }
            if (!string.IsNullOrEmpty(this._dataVencimentoAte))
            {
                DateTime data = DateTime.MinValue;
                if (DateTime.TryParse(this._dataVencimentoAte, out data))
                {
                    // Moves the upper bound to the last millisecond of the given day, so rows
                    // later on that day still match. A value parsed as midnight becomes
                    // 23:59:59.999, which "s" writes as 23:59:59. If parsing fails, data stays
                    // MinValue and the condition is skipped.
                    data = data.AddDays(1).AddMilliseconds(-1);
                }
                if (data != DateTime.MinValue)
                {
                    sb.Append(string.Format("DataVencimento <= '{0}' AND ", data.ToString("s")));
                }
            }
            if (!string.IsNullOrEmpty(this._dataAberturaDe))
            {
                DateTime data = DateTime.MinValue;
                DateTime.TryParse(this._dataAberturaDe, out data);
                if (data != DateTime.MinValue)
                {
                    sb.Append(string.Format("DataAbertura >= '{0}' AND ", data.ToString("s")));
                }
            }
            if (!string.IsNullOrEmpty(this._dataAberturaAte))
            {
                DateTime data = DateTime.MinValue;
                if (DateTime.TryParse(this._dataAberturaAte, out data))
                {
                    data = data.AddDays(1).AddMilliseconds(-1);
                }
                if (data != DateTime.MinValue)
                {
                    sb.Append(string.Format("DataAbertura <= '{0}' AND ", data.ToString("s")));
                }
            }

            // The setter turns null into empty, so this comparison is enough to detect an unset
            // generic filter.
            if (this._genericFilter != string.Empty)
            {
                /* Faz filtro formata conforme determinação do parser */
                string genericFilter = FilterParser.Parse(this._genericFilter);

                // The generic text is searched across all text and amount columns. The conditions
                // are joined by OR and wrapped in parentheses so the group acts as one term after
                // any earlier AND conditions. Example: Id set plus generic "ab" gives "Id = '...'
                // AND (SIVPP_OrdensServicoNumero LIKE '%ab%' OR ... OR NomeServico LIKE '%ab%')".
                sb.Append("(");
                sb.Append(string.Format("SIVPP_OrdensServicoNumero LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("TipoServico LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Valor LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("Desconto LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("DescontoMaximo LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("ValorLiquido LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("Situacao LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("NomeServico LIKE '%{0}%' OR ", genericFilter));

                // The group ends as " OR )", and the trimming below relies on that ending.
                sb.Append(")");
            }

            /* Remove o ultimo "AND" ou o " OR " do return */
            string returnString = sb.ToString();
            // An empty builder is skipped, so the Substring calls never run on a string shorter
            // than five characters. Every non-empty result ends in either " AND " or " OR )".
            if (returnString != string.Empty)
            {
                // Strips the final " AND " when the last condition came from a specific field or
                // date.
                if (returnString.Substring(returnString.Length - 5, 5) == " AND ")
                {
                    returnString = returnString.Remove(returnString.Length - 5, 5);
                }
                if (returnString.Substring(returnString.Length - 5, 5) == " OR )")
                {
                    // Removes only the four characters " OR " and keeps the closing parenthesis,
                    // so "... OR )" becomes "...)".
                    returnString = returnString.Remove(returnString.Length - 5, 4);
                }
            }

            // Caches the result so the Filter property returns it.
            this._filter = returnString;
            return this._filter;
        }

        #region Search fields and properties

        private string _filter = string.Empty;
        private Guid _id = Guid.Empty;
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private string _sIVPP_OrdensServicoNumero = string.Empty;
        private string _tipoServico = string.Empty;
        private Guid _sIVPP_ServicosId = Guid.Empty;
        private string _valor = string.Empty;
        private string _desconto = string.Empty;
        private string _descontoMaximo = string.Empty;
        private string _valorLiquido = string.Empty;
        private string _situacao = string.Empty;
        private string _nomeServico = string.Empty;
        private string _dataVencimentoDe = string.Empty;
        private string _dataVencimentoAte = string.Empty;
        private string _dataAberturaDe = string.Empty;
        private string _dataAberturaAte = string.Empty;

        #endregion Search fields and properties

        #region Get & Set
        
        /// <summary>
        /// Marks Id as the key field for data-bound designers. GetFilter compares it by equality.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                // Each setter compares before assigning, so PropertyHasChanged, which in CSLA
                // marks the object dirty and raises PropertyChanged, fires only on real changes.
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        public Guid SIVPP_OrdensServicoId
        {
            get
            {
                return _sIVPP_OrdensServicoId;
            }
            set
            {
                if (!_sIVPP_OrdensServicoId.Equals(value))
                {
                    _sIVPP_OrdensServicoId = value;
                    PropertyHasChanged("SIVPP_OrdensServicoId");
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

        public string SIVPP_OrdensServicoNumero
        {
            get
            {
                return _sIVPP_OrdensServicoNumero;
            }
            set
            {
                // Null is stored as empty, so the Equals call here and the IsNullOrEmpty checks in
                // GetFilter always work on a non-null string.
                if (value == null) value = string.Empty;
                if (!_sIVPP_OrdensServicoNumero.Equals(value))
                {
                    _sIVPP_OrdensServicoNumero = value;
                    PropertyHasChanged("SIVPP_OrdensServicoNumero");
                }
            }
        }

        public string TipoServico
        {
            get
            {
                return _tipoServico;
            }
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

        public Guid SIVPP_ServicosId
        {
            get
            {
                return _sIVPP_ServicosId;
            }
            set
            {
                if (!_sIVPP_ServicosId.Equals(value))
                {
                    _sIVPP_ServicosId = value;
                    PropertyHasChanged("SIVPP_ServicosId");
                }
            }
        }

        public string Valor
        {
            get
            {
                return _valor;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_valor.Equals(value))
                {
                    _valor = value;
                    PropertyHasChanged("Valor");
                }
            }
        }

        public string Desconto
        {
            get
            {
                return _desconto;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_desconto.Equals(value))
                {
                    _desconto = value;
                    PropertyHasChanged("Desconto");
                }
            }
        }

        public string DescontoMaximo
        {
            get
            {
                return _descontoMaximo;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_descontoMaximo.Equals(value))
                {
                    _descontoMaximo = value;
                    PropertyHasChanged("DescontoMaximo");
                }
            }
        }

        public string ValorLiquido
        {
            get
            {
                return _valorLiquido;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_valorLiquido.Equals(value))
                {
                    _valorLiquido = value;
                    PropertyHasChanged("ValorLiquido");
                }
            }
        }

        public string Situacao
        {
            get
            {
                return _situacao;
            }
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

        public string NomeServico
        {
            get
            {
                return _nomeServico;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_nomeServico.Equals(value))
                {
                    _nomeServico = value;
                    PropertyHasChanged("NomeServico");
                }
            }
        }

        /// <summary>
        /// Date criteria are kept as text and parsed only in GetFilter, using DateTime.TryParse
        /// with the current culture.
        /// </summary>
        public string DataVencimentoDe
        {
            get
            {
                return _dataVencimentoDe;
            }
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
            get
            {
                return _dataVencimentoAte;
            }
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

        public string DataAberturaDe
        {
            get
            {
                return _dataAberturaDe;
            }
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

        public string DataAberturaAte
        {
            get
            {
                return _dataAberturaAte;
            }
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

        #endregion Get & Set

        #region Generic Search

        /// <summary>
        /// Free text that GetFilter matches against several columns at once.
        /// </summary>
        private string _genericFilter = string.Empty;
        /// <summary>
        /// Campo para Pesquisa Genérica
        /// </summary>
        public string GenericFilter
        {
            get
            {
                return _genericFilter;
            }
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

        #endregion Generic Search

    }
}
