/*
 * Holds the search fields of the performed-services report and turns them into the text of a SQL
 * WHERE condition. Each string setter stores null as an empty string, and every setter calls
 * PropertyHasChanged only when the value really changes, so the fields are never null when read.
 * GetFilter walks the fields in a fixed order and appends one condition ending in " AND " for each
 * field that has a value. It can then add a parenthesised OR group built from GenericFilter, trims
 * the trailing joiner and stores the result in the read-only Filter property. Filter therefore
 * holds the text of the last GetFilter call, not the current field values.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Csla;
using Otimiza;
using OtimizaCsla;

namespace SIVPP.Library.Relatorio.ServicosRealizados
{
    /// <summary>
    /// CSLA business object used as a holder of search criteria; the private constructor forces
    /// creation through New.
    /// </summary>
    [Serializable()]
    public class RelatorioServicosRealizadosPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region Propriedades

        /// <summary>
        /// Written only by GetFilter, so it stays empty until GetFilter runs and is not refreshed
        /// when the other properties change.
        /// </summary>
        private string _filter = string.Empty;
        /// <summary>
        /// Filtro de Pesquisa
        /// </summary>
        public string Filter
        {
            get { return _filter; }
        }

        private string _sIVPP_OrdensServicoNumero = string.Empty;
        /// <summary>
        /// Número da OS
        /// </summary>
        public string SIVPP_OrdensServicoNumero
        {
            get { return _sIVPP_OrdensServicoNumero; }
            set
            {
                // Null is stored as empty so the Equals call below and the IsNullOrEmpty checks in
                // GetFilter never see a null field; assigning null over an empty value therefore
                // raises no change.
                if (value == null) value = string.Empty;
                if (!_sIVPP_OrdensServicoNumero.Equals(value))
                {
                    _sIVPP_OrdensServicoNumero = value;
                    PropertyHasChanged("SIVPP_OrdensServicoNumero");
                }
            }
        }

        private string _placa = string.Empty;
        /// <summary>
        /// Placa do Veículo
        /// </summary>
        public string Placa
        {
            get { return _placa; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_placa.Equals(value))
                {
                    _placa = value;
                    PropertyHasChanged("Placa");
                }
            }
        }

        private string _tipoServico = string.Empty;
        /// <summary>
        /// Tipo do Serviço
        /// </summary>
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

        private string _descricao = string.Empty;
        /// <summary>
        /// Descrição do Serviço
        /// </summary>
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

        /// <summary>
        /// A value of zero or below means no filter on Valor in GetFilter; the same holds for
        /// Desconto and ValorLiquido.
        /// </summary>
        private decimal _valor = 0;
        /// <summary>
        /// Valor
        /// </summary>
        public decimal Valor
        {
            get { return _valor; }
            set
            {
                if (!_valor.Equals(value))
                {
                    _valor = value;
                    PropertyHasChanged("Valor");
                }
            }
        }

        private decimal _desconto = 0;
        /// <summary>
        /// Desconto
        /// </summary>
        public decimal Desconto
        {
            get { return _desconto; }
            set
            {
                if (!_desconto.Equals(value))
                {
                    _desconto = value;
                    PropertyHasChanged("Desconto");
                }
            }
        }

        private decimal _valorLiquido = 0;
        /// <summary>
        /// Valor Líquido
        /// </summary>
        public decimal ValorLiquido
        {
            get { return _valorLiquido; }
            set
            {
                if (!_valorLiquido.Equals(value))
                {
                    _valorLiquido = value;
                    PropertyHasChanged("ValorLiquido");
                }
            }
        }

        private string _situacao = string.Empty;
        /// <summary>
        /// Situação
        /// </summary>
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

        /// <summary>
        /// DateTime.MinValue marks an unset bound; GetFilter skips a bound left at MinValue, and
        /// uses either opening-date bound only while the DataAbertura flag is true.
        /// </summary>
        private DateTime _dataAberturaDe = DateTime.MinValue;
        /// <summary>
        /// Data de Abertura da OS De
        /// </summary>
        public DateTime DataAberturaDe
        {
            get { return _dataAberturaDe; }
            set
            {
                if (!_dataAberturaDe.Equals(value))
                {
                    _dataAberturaDe = value;
                    PropertyHasChanged("DataAberturaDe");
                }
            }
        }

        private DateTime _dataAberturaAte = DateTime.MinValue;
        /// <summary>
        /// Data de Abertura da OS Até
        /// </summary>
        public DateTime DataAberturaAte
        {
            get { return _dataAberturaAte; }
            set
            {
                if (!_dataAberturaAte.Equals(value))
                {
                    _dataAberturaAte = value;
                    PropertyHasChanged("DataAberturaAte");
                }
            }
        }

        private DateTime _dataConclusaoDe = DateTime.MinValue;
        /// <summary>
        /// Data de Conclusão da OS De
        /// </summary>
        public DateTime DataConclusaoDe
        {
            get { return _dataConclusaoDe; }
            set
            {
                if (!_dataConclusaoDe.Equals(value))
                {
                    _dataConclusaoDe = value;
                    PropertyHasChanged("DataConclusaoDe");
                }
            }
        }

        private DateTime _dataConclusaoAte = DateTime.MinValue;
        /// <summary>
        /// Data de Conclusão da OS Até
        /// </summary>
        public DateTime DataConclusaoAte
        {
            get { return _dataConclusaoAte; }
            set
            {
                if (!_dataConclusaoAte.Equals(value))
                {
                    _dataConclusaoAte = value;
                    PropertyHasChanged("DataConclusaoAte");
                }
            }
        }

        /// <summary>
        /// Switch that turns the DataAberturaDe/DataAberturaAte range on; while it is false both
        /// dates are ignored even when set.
        /// </summary>
        private bool _dataAbertura = false;
        /// <summary>
        /// Data de Abertura
        /// </summary>
        public bool DataAbertura
        {
            get { return _dataAbertura; }
            set
            {
                if (!_dataAbertura.Equals(value))
                {
                    _dataAbertura = value;
                    PropertyHasChanged("DataAbertura");
                }
            }
        }

        /// <summary>
        /// Switch for the DataConclusaoDe/DataConclusaoAte range, with the same rule as
        /// DataAbertura.
        /// </summary>
        private bool _dataConclusao = false;
        /// <summary>
        /// Data de Conclusão
        /// </summary>
        public bool DataConclusao
        {
            get { return _dataConclusao; }
            set
            {
                if (!_dataConclusao.Equals(value))
                {
                    _dataConclusao = value;
                    PropertyHasChanged("DataConclusao");
                }
            }
        }

        /// <summary>
        /// Free text that GetFilter matches against eight columns at once with OR; that group is
        /// combined with the other conditions by AND.
        /// </summary>
        private string _genericFilter = string.Empty;
        /// <summary>
        /// Filtro Genérico
        /// </summary>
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

        /// <summary>
        /// Guid.Empty means no company restriction; otherwise GetFilter compares the view's
        /// Principal_EmpresasId column with this value's default string form.
        /// </summary>
        private Guid _sivpp_PrincipalEmpresaId = Guid.Empty;
        /// <summary>
        /// Empresa Selecionada
        /// </summary>
        public Guid SIVPP_PrincipalEmpresaId
        {
            get { return _sivpp_PrincipalEmpresaId; }
            set
            {
                if (!_sivpp_PrincipalEmpresaId.Equals(value))
                {
                    _sivpp_PrincipalEmpresaId = value;
                    PropertyHasChanged("SIVPP_PrincipalEmpresaId");
                }
            }
        }

        #endregion

        #region Inicialização

        /// <summary>
        /// Private so callers go through New; a new object starts with every filter empty, zero or
        /// off.
        /// </summary>
        private RelatorioServicosRealizadosPesquisa()
        {
            /* Not Used */
        }

        #endregion

        #region Factory Methods

        public static RelatorioServicosRealizadosPesquisa New()
        {
            return new RelatorioServicosRealizadosPesquisa();
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Retorna o Filtro da Pesquisa
        /// </summary>
        /// <returns>Filtro da Pesquisa</returns>
        public string GetFilter()
        {
            // The en-US culture fixes the decimal separator as a dot for the numeric conditions,
            // e.g. 12.5m is written as 12.5 whatever the thread culture is.
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");
            StringBuilder filter = new StringBuilder();
            // Atribui o Número da OS
            if (!string.IsNullOrEmpty(_sIVPP_OrdensServicoNumero))
            {
                // Text fields become substring matches: for an OS number that FilterParser.Parse
                // leaves as 123 this appends SIVPP_OrdensServicoNumero LIKE '%123%' AND.
                filter.Append(string.Format("SIVPP_OrdensServicoNumero LIKE '%{0}%' AND ", FilterParser.Parse(_sIVPP_OrdensServicoNumero)));
            }

            // Atribui a Placa
            if (!string.IsNullOrEmpty(_placa))
            {
                filter.Append(string.Format("Placa LIKE '%{0}%' AND ", FilterParser.Parse(_placa)));
            }

            // Atribui o Tipo do Serviço
            if (!string.IsNullOrEmpty(_tipoServico))
            {
                filter.Append(string.Format("TipoServico LIKE '%{0}%' AND ", FilterParser.Parse(_tipoServico)));
            }

            // Atribui a Descrição
            if (!string.IsNullOrEmpty(_descricao))
            {
                filter.Append(string.Format("Descricao LIKE '%{0}%' AND ", FilterParser.Parse(_descricao)));
            }

            // Atribui o Valor
            if (_valor > 0)
            {
                // Numeric fields use LIKE without wildcards, so only a textual match of the whole
                // formatted value qualifies, e.g. Valor 12.5 gives Valor LIKE '12.5'.
                filter.Append(string.Format("Valor LIKE '{0}' AND ", _valor.ToString(culture)));
            }

            // Atribui o Desconto
            if (_desconto > 0)
            {
                filter.Append(string.Format("Desconto LIKE '{0}' AND ", _desconto.ToString(culture)));
            }

            // Atribui o Valor Líquido
            if (_valorLiquido > 0)
            {
                filter.Append(string.Format("ValorLiquido LIKE '{0}' AND ", _valorLiquido.ToString(culture)));
            }

            // Atribui a Situacao
            if (!string.IsNullOrEmpty(_situacao))
            {
                filter.Append(string.Format("Situacao LIKE '%{0}%' AND ", FilterParser.Parse(_situacao)));
            }

            // Atribui a Data de Abertura
            if (_dataAbertura)
            {
                // The lower bound is written with a start-of-day time and the upper bound below
                // with an end-of-day time, so From and To on the same day cover that whole day;
                // either bound can be set alone for an open range.
                if (_dataAberturaDe != DateTime.MinValue)
                {
                    filter.Append(string.Format("DataAbertura >= '{0}' AND ", _dataAberturaDe.ToString("yyyy-MM-ddT00:00:00")));
                }
                
                if (_dataAberturaAte != DateTime.MinValue)
                {
                    filter.Append(string.Format("DataAbertura <= '{0}' AND ", _dataAberturaAte.ToString("yyyy-MM-ddT23:59:59")));
                }
            }

            // Atribui a Data de Conclusão
            if (_dataConclusao)
            {
                // Same scheme as the opening date, applied to the DataConclusao column and gated
                // by the DataConclusao flag.
                if (_dataConclusaoDe != DateTime.MinValue)
                {
                    filter.Append(string.Format("DataConclusao >= '{0}' AND ", _dataConclusaoDe.ToString("yyyy-MM-ddT00:00:00")));
                }

                if (_dataConclusaoAte != DateTime.MinValue)
                {
                    filter.Append(string.Format("DataConclusao <= '{0}' AND ", _dataConclusaoAte.ToString("yyyy-MM-ddT23:59:59")));
                }
            }

            // Atribui a Empresa Principal
            if (_sivpp_PrincipalEmpresaId != Guid.Empty)
            {
                filter.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _sivpp_PrincipalEmpresaId));
            }

            // Adiciona o Filtro Genérico
            if (_genericFilter != string.Empty)
            {
                // The generic text is parsed once and reused in every OR branch; the group opens
                // with '(' so its OR terms stay together against any AND before it.
                string genericFilter = FilterParser.Parse(_genericFilter);
                filter.Append("(");

                filter.Append(string.Format("SIVPP_OrdensServicoNumero LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Placa LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("TipoServico LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Descricao LIKE '%{0}%' OR ", genericFilter));
                // Valor, Desconto and ValorLiquido are searched with wildcards here, unlike their
                // own filters above, which match the whole formatted number.
                filter.Append(string.Format("Valor LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Desconto LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("ValorLiquido LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Situacao LIKE '%{0}%' OR ", genericFilter));
                filter.Append(")");
            }

            // Trace with only Placa set to ABC: the builder holds Placa LIKE '%ABC%' AND, and the
            // check below drops the last five characters, leaving Placa LIKE '%ABC%'.
            string strFilter = filter.ToString();
            // Remove o Último AND
            if (strFilter != string.Empty && strFilter.Substring(strFilter.Length - 5, 5) == " AND ")
            {
                // This only applies when no generic group was added, because the group ends in ')'
                // rather than " AND "; an empty builder skips both checks, so no criteria give an
                // empty string.
                strFilter = strFilter.Remove(strFilter.Length - 5, 5);
            }

            // When the group was added the text ends in " OR )"; removing four characters starting
            // at Length-5 drops " OR " and keeps the parenthesis, so ...Situacao LIKE '%x%' OR )
            // becomes ...Situacao LIKE '%x%').
            if (strFilter != string.Empty && strFilter.Substring(strFilter.Length - 5, 5) == " OR )")
            {
                strFilter = strFilter.Remove(strFilter.Length - 5, 4);
            }

            // Cached so that the Filter property returns this text until the next call.
            _filter = strFilter;

            return _filter;
        }

        #endregion
    }
}
