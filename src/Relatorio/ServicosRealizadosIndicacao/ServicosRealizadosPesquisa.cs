/*
 * Holds search fields as a CSLA business object and turns them into SQL WHERE text through
 * GetFilter. Each field that is set adds one condition, and the conditions are joined with AND.
 * GenericFilter adds one parenthesised OR group that tests the same text against ten columns. The
 * two DataAbertura strings add a date range, which by default runs from one month before creation
 * time up to creation time. Filter returns only what the last GetFilter call stored, so GetFilter
 * must run first.
 */
namespace SIVPP.Library.Relatorio.ServicosRealizadosIndicacao
{
    using Otimiza;
    using OtimizaCsla;
    using System;
    using System.Globalization;
    using System.Text;

    [Serializable]
    public class ServicosRealizadosPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        // Fields
        private string _cPF_CNPJ;
        /// <summary>
        /// Both dates are kept as text. GetFilter parses them with DateTime.TryParse under the
        /// current culture, and text that does not parse adds no date condition.
        /// </summary>
        private string _dataAberturaAte;
        private string _dataAberturaDe;
        private string _filter;
        private string _genericFilter;
        private string _nomeIndicacao;
        private string _numeroNF;
        private string _numeroOs;
        private string _pagamentoFatura;
        private string _placa;
        /// <summary>
        /// Guid.Empty means no id condition.
        /// </summary>
        private Guid _sIVPP_IndicacoesId;
        private string _tipoIndicacao;
        private string _tipoServico;
        private string _valorComissao;
        private string _valorServico;

        // Methods
        private ServicosRealizadosPesquisa()
        {
            // All text fields start empty, so a fresh object filters only by the date range.
            this._filter = string.Empty;
            this._sIVPP_IndicacoesId = Guid.Empty;
            this._nomeIndicacao = string.Empty;
            this._valorServico = string.Empty;
            this._numeroOs = string.Empty;
            this._numeroNF = string.Empty;
            this._placa = string.Empty;
            this._valorComissao = string.Empty;
            this._tipoIndicacao = string.Empty;
            this._pagamentoFatura = string.Empty;
            this._tipoServico = string.Empty;
            this._cPF_CNPJ = string.Empty;
            // Both dates are formatted with ToString under the current culture, the same culture
            // GetFilter parses with. The range runs from one month before InternalDateTime.Now up
            // to InternalDateTime.Now.
            DateTime now = InternalDateTime.Now;
            now = now.AddMonths(-1);
            this._dataAberturaDe = now.ToString();
            now = InternalDateTime.Now;
            this._dataAberturaAte = now.ToString();
            this._genericFilter = string.Empty;
        }

        /// <summary>
        /// Appends each condition followed by ' AND ' and trims the last separator at the end, so
        /// two set fields give 'A AND B'. The result is stored in _filter and also returned. Every
        /// text value first goes through FilterParser.Parse.
        /// </summary>
        public string GetFilter()
        {
            new CultureInfo("en-US");
            StringBuilder builder = new StringBuilder();
            if (this._sIVPP_IndicacoesId != Guid.Empty)
            {
                // The id is compared for equality and quoted in the Guid's default string form.
                builder.Append(string.Format("SIVPP_IndicacoesId = '{0}' AND ", this._sIVPP_IndicacoesId));
            }
            if (!string.IsNullOrEmpty(this._nomeIndicacao))
            {
                // Fields such as name, order number, plate and types match anywhere in the column,
                // because the parsed text is wrapped in % wildcards.
                builder.Append(string.Format("NomeIndicacao LIKE '%{0}%' AND ", FilterParser.Parse(this._nomeIndicacao)));
            }
            if (!string.IsNullOrEmpty(this._valorServico))
            {
                // ValorServico, NumeroNF, ValorComissao and PagamentoFatura use LIKE with no added
                // wildcards. They match the whole column value unless the parsed text itself
                // contains wildcards.
                builder.Append(string.Format("ValorServico LIKE '{0}' AND ", FilterParser.Parse(this._valorServico)));
            }
            if (!string.IsNullOrEmpty(this._numeroOs))
            {
                builder.Append(string.Format("NumeroOs LIKE '%{0}%' AND ", FilterParser.Parse(this._numeroOs)));
            }
            if (!string.IsNullOrEmpty(this._numeroNF))
            {
                builder.Append(string.Format("NumeroNF LIKE '{0}' AND ", FilterParser.Parse(this._numeroNF)));
            }
            if (!string.IsNullOrEmpty(this._placa))
            {
                builder.Append(string.Format("Placa LIKE '%{0}%' AND ", FilterParser.Parse(this._placa)));
            }
            if (!string.IsNullOrEmpty(this._valorComissao))
            {
                builder.Append(string.Format("ValorComissao LIKE '{0}' AND ", FilterParser.Parse(this._valorComissao)));
            }
            if (!string.IsNullOrEmpty(this._tipoIndicacao))
            {
                builder.Append(string.Format("TipoIndicacao LIKE '%{0}%' AND ", FilterParser.Parse(this._tipoIndicacao)));
            }
            if (!string.IsNullOrEmpty(this._pagamentoFatura))
            {
                builder.Append(string.Format("PagamentoFatura LIKE '{0}' AND ", FilterParser.Parse(this._pagamentoFatura)));
            }
            if (!string.IsNullOrEmpty(this._tipoServico))
            {
                builder.Append(string.Format("TipoServico LIKE '%{0}%' AND ", FilterParser.Parse(this._tipoServico)));
            }
            if (!string.IsNullOrEmpty(this._cPF_CNPJ))
            {
                builder.Append(string.Format("CPF_CNPJ LIKE '%{0}%' AND ", FilterParser.Parse(this._cPF_CNPJ)));
            }
            // Tests one parsed text against all ten columns with OR. Each column uses the same
            // wildcard rule it has in its own condition above.
            if (this._genericFilter != string.Empty)
            {
                string genericFilter = FilterParser.Parse(this._genericFilter);
                builder.Append("(");
                builder.Append(string.Format("NomeIndicacao LIKE '%{0}%' OR ", genericFilter));
                builder.Append(string.Format("ValorServico LIKE '{0}' OR ", genericFilter));
                builder.Append(string.Format("NumeroOs LIKE '%{0}%' OR ", genericFilter));
                builder.Append(string.Format("NumeroNF LIKE '{0}' OR ", genericFilter));
                builder.Append(string.Format("Placa LIKE '%{0}%' OR ", genericFilter));
                builder.Append(string.Format("ValorComissao LIKE '{0}' OR ", genericFilter));
                builder.Append(string.Format("TipoIndicacao LIKE '%{0}%' OR ", genericFilter));
                builder.Append(string.Format("PagamentoFatura LIKE '{0}' OR ", genericFilter));
                builder.Append(string.Format("TipoServico LIKE '%{0}%' OR ", genericFilter));
                builder.Append(string.Format("CPF_CNPJ LIKE '%{0}%' OR ", genericFilter));
                // Drops the final ' OR ' (four characters) so the group closes right before ') AND
                // ' is appended.
                builder.Length -= 4;
                builder.Append(") AND ");
            }
            // Each date bound is added only when its text parses. A failed TryParse leaves
            // DateTime.MinValue, and the condition is skipped.
            if (this._dataAberturaDe != string.Empty)
            {
                DateTime dataDe = DateTime.MinValue;
                DateTime.TryParse(this._dataAberturaDe, out dataDe);
                if (dataDe != DateTime.MinValue)
                {
                    // The 's' format writes yyyy-MM-ddTHH:mm:ss, an ISO form SQL Server reads the
                    // same way under any language setting.
                    builder.Append(string.Format("DataAbertura >= '{0}' AND ", dataDe.ToString("s")));
                }
            }
            if (this._dataAberturaAte != string.Empty)
            {
                DateTime dataAte = DateTime.MinValue;
                DateTime.TryParse(this._dataAberturaAte, out dataAte);
                if (dataAte != DateTime.MinValue)
                {
                    // The upper bound becomes one second before one day past the parsed value.
                    // Text that parses to midnight of a day gives 23:59:59 of that same day, so
                    // the whole day is included.
                    builder.Append(string.Format("DataAbertura <= '{0}' AND ", dataAte.AddDays(1.0).AddSeconds(-1.0).ToString("s")));
                }
            }
            string filter = builder.ToString();
            // Every condition ends in ' AND ', so non-empty text has at least five characters and
            // ends with that separator, which is removed here.
            if ((filter != string.Empty) && (filter.Substring(filter.Length - 5, 5) == " AND "))
            {
                filter = filter.Remove(filter.Length - 5, 5);
            }
            // If the text ends with ' OR )', this removes the four characters of ' OR ' and keeps
            // the closing parenthesis.
            if ((filter != string.Empty) && (filter.Substring(filter.Length - 5, 5) == " OR )"))
            {
                filter = filter.Remove(filter.Length - 5, 4);
            }
            // Kept so the Filter property returns this text until the next GetFilter call.
            this._filter = filter;
            return this._filter;
        }

        /// <summary>
        /// Creates a search object with the constructor defaults: empty fields and a one-month date
        /// range.
        /// </summary>
        public static ServicosRealizadosPesquisa New()
        {
            return new ServicosRealizadosPesquisa();
        }

        // Properties
        public string CPF_CNPJ
        {
            get
            {
                return this._cPF_CNPJ;
            }
            // The text setters turn null into an empty string, which GetFilter treats as unset.
            // They call PropertyHasChanged only when the value differs by ordinal, case-sensitive
            // comparison, so assigning the same text again raises no notification.
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!this._cPF_CNPJ.Equals(value))
                {
                    this._cPF_CNPJ = value;
                    this.PropertyHasChanged("CPF_CNPJ");
                }
            }
        }

        public string DataAberturaAte
        {
            get
            {
                return this._dataAberturaAte;
            }
            // The date setters store the value as given, with no null handling and no change
            // notification. A null or empty value adds no date condition.
            set
            {
                this._dataAberturaAte = value;
            }
        }

        public string DataAberturaDe
        {
            get
            {
                return this._dataAberturaDe;
            }
            set
            {
                this._dataAberturaDe = value;
            }
        }

        /// <summary>
        /// Read-only; empty until GetFilter has run, then the text of the last call.
        /// </summary>
        public string Filter
        {
            get
            {
                return this._filter;
            }
        }

        /// <summary>
        /// GetFilter checks this against string.Empty instead of calling IsNullOrEmpty, since the
        /// setter never stores null.
        /// </summary>
        public string GenericFilter
        {
            get
            {
                return this._genericFilter;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!this._genericFilter.Equals(value))
                {
                    this._genericFilter = value;
                    this.PropertyHasChanged("GenericFilter");
                }
            }
        }

        public string NomeIndicacao
        {
            get
            {
                return this._nomeIndicacao;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!this._nomeIndicacao.Equals(value))
                {
                    this._nomeIndicacao = value;
                    this.PropertyHasChanged("NomeIndicacao");
                }
            }
        }

        public string NumeroNF
        {
            get
            {
                return this._numeroNF;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!this._numeroNF.Equals(value))
                {
                    this._numeroNF = value;
                    this.PropertyHasChanged("NumeroNF");
                }
            }
        }

        public string NumeroOs
        {
            get
            {
                return this._numeroOs;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!this._numeroOs.Equals(value))
                {
                    this._numeroOs = value;
                    this.PropertyHasChanged("NumeroOs");
                }
            }
        }

        public string PagamentoFatura
        {
            get
            {
                return this._pagamentoFatura;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!this._pagamentoFatura.Equals(value))
                {
                    this._pagamentoFatura = value;
                    this.PropertyHasChanged("PagamentoFatura");
                }
            }
        }

        public string Placa
        {
            get
            {
                return this._placa;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!this._placa.Equals(value))
                {
                    this._placa = value;
                    this.PropertyHasChanged("Placa");
                }
            }
        }

        public Guid SIVPP_IndicacoesId
        {
            get
            {
                return this._sIVPP_IndicacoesId;
            }
            // Guid has no null case; assigning Guid.Empty clears the id condition.
            set
            {
                if (!this._sIVPP_IndicacoesId.Equals(value))
                {
                    this._sIVPP_IndicacoesId = value;
                    this.PropertyHasChanged("SIVPP_IndicacoesId");
                }
            }
        }

        public string TipoIndicacao
        {
            get
            {
                return this._tipoIndicacao;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!this._tipoIndicacao.Equals(value))
                {
                    this._tipoIndicacao = value;
                    this.PropertyHasChanged("TipoIndicacao");
                }
            }
        }

        public string TipoServico
        {
            get
            {
                return this._tipoServico;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!this._tipoServico.Equals(value))
                {
                    this._tipoServico = value;
                    this.PropertyHasChanged("TipoServico");
                }
            }
        }

        public string ValorComissao
        {
            get
            {
                return this._valorComissao;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!this._valorComissao.Equals(value))
                {
                    this._valorComissao = value;
                    this.PropertyHasChanged("ValorComissao");
                }
            }
        }

        public string ValorServico
        {
            get
            {
                return this._valorServico;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                // As with every setter here, a change reaches Filter only after the next GetFilter
                // call.
                if (!this._valorServico.Equals(value))
                {
                    this._valorServico = value;
                    this.PropertyHasChanged("ValorServico");
                }
            }
        }
    }
}
