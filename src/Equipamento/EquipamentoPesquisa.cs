/*
 * Holds the criteria of a search and turns them into one filter expression text. Each string
 * setter maps null to empty, and every setter signals a change only when the value differs, so the
 * fields are never null when GetFilter reads them. GetFilter joins one condition per filled
 * criterion with AND, then optionally adds a parenthesised OR group that tests the free text in
 * GenericFilter against many text columns. It trims the trailing connector and caches the result
 * in _filter, which the Filter property returns. Filter therefore reflects the criteria only as of
 * the last GetFilter call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Csla;
using Csla.Core;
using OtimizaCsla;
using System.Globalization;

namespace SIVPP.Library.Equipamento
{
    [Serializable]
    public class EquipamentoPesquisa : BusinessBase, ISearchBase
    {
        #region Fields

        /// <summary>
        /// The last text built by GetFilter; it stays empty until GetFilter runs and is not
        /// refreshed when a criterion changes afterwards.
        /// </summary>
        private string _filter = string.Empty;
        /// <summary>
        /// For the Guid criteria, Guid.Empty means no filter, and any other value adds an equality
        /// test in GetFilter.
        /// </summary>
        private Guid _principal_EmpresasId = Guid.Empty;
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;
        private string _numeroEquipamento = string.Empty;
        private Guid _sIVPP_FabricantesId = Guid.Empty;
        private string _fabricante = string.Empty;

        /// <summary>
        /// Both construction-date bounds are kept as entered text; GetFilter parses them and drops,
        /// without error, a bound that does not parse.
        /// </summary>
        private string _dataConstrucaoDe = string.Empty;
        private string _dataConstrucaoAte = string.Empty;

        private Guid _sIVPP_TiposEquipamentoId = Guid.Empty;
        private Guid _sIVPP_AplicadorRevestimentosId = Guid.Empty;
        private Guid _sIVPP_RevestimentosId = Guid.Empty;

        private string _qtdInspecao = string.Empty;
        private string _localizarMedidasEspessura = string.Empty;
        private string _calotas = string.Empty;
        private string _costados = string.Empty;
        /// <summary>
        /// GetFilter uses only values above zero, so the default 0 means no filter on this number.
        /// </summary>
        private int _numeroSequencialOs = 0;
        private string _numeroOs = string.Empty;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _chassiTipoRemarcacao = string.Empty;
        private string _chassiRemarcado = string.Empty;
        private string _verificaCarro0 = string.Empty;
        private string _cronotacografo = string.Empty;

        private string _tipoEquipamento = string.Empty;
        private string _aplicadorRevestimento = string.Empty;
        private string _revestimento = string.Empty;

        private string _renavam = string.Empty;
        private string _mes = string.Empty;
        private string _ano = string.Empty;
        private string _codigoNiev = string.Empty;

        private string _quantidadeCompartimentos = string.Empty;
        private string _anteparas = string.Empty;

        /// <summary>
        /// Free text tested with OR against many columns at once; unlike the other criteria it is
        /// compared to string.Empty rather than checked with IsNullOrEmpty, which works because the
        /// setter never stores null.
        /// </summary>
        private string _genericFilter = string.Empty;
        /// <summary>
        /// A read-only view of _filter; call GetFilter first to get a value that matches the
        /// current criteria.
        /// </summary>
        public string Filter { get { return _filter; } }

        #endregion

        #region Properties

        [DataObjectField(true, false)]
        public Guid SIVPP_OrdensServicoId
        {
            get { return _sIVPP_OrdensServicoId; }
            set
            {
                // Comparing before assigning means that writing the same Guid again raises no
                // PropertyHasChanged.
                if (!_sIVPP_OrdensServicoId.Equals(value))
                {
                    _sIVPP_OrdensServicoId = value;
                    PropertyHasChanged("SIVPP_OrdensServicoId");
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

        public string NumeroEquipamento
        {
            get { return _numeroEquipamento; }
            set
            {
                // Null becomes empty so the stored field is never null; the Equals call on the
                // field in the next step and the IsNullOrEmpty checks in GetFilter both rely on
                // this.
                if (value == null)
                    value = string.Empty;

                if (!_numeroEquipamento.Equals(value))
                {
                    _numeroEquipamento = value;
                    PropertyHasChanged("NumeroEquipamento");
                }
            }
        }

        public Guid SIVPP_FabricantesId
        {
            get { return _sIVPP_FabricantesId; }
            set
            {
                if (!_sIVPP_FabricantesId.Equals(value))
                {
                    _sIVPP_FabricantesId = value;
                    PropertyHasChanged("SIVPP_FabricantesId");
                }
            }
        }

        /// <summary>
        /// This is independent of SIVPP_FabricantesId; when both are set, GetFilter adds both
        /// conditions, joined by AND.
        /// </summary>
        public string Fabricante
        {
            get { return _fabricante; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_fabricante.Equals(value))
                {
                    _fabricante = value;
                    PropertyHasChanged("Fabricante");
                }
            }
        }

        /// <summary>
        /// Any text is accepted here; only GetFilter decides whether it is a date, through
        /// DateTime.TryParse.
        /// </summary>
        public string DataConstrucaoDe
        {
            get { return _dataConstrucaoDe; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_dataConstrucaoDe.Equals(value))
                {
                    _dataConstrucaoDe = value;
                    PropertyHasChanged("DataConstrucaoDe");
                }
            }
        }

        public string DataConstrucaoAte
        {
            get { return _dataConstrucaoAte; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_dataConstrucaoAte.Equals(value))
                {
                    _dataConstrucaoAte = value;
                    PropertyHasChanged("DataConstrucaoAte");
                }
            }
        }

        public Guid SIVPP_TiposEquipamentoId
        {
            get { return _sIVPP_TiposEquipamentoId; }
            set
            {
                if (!_sIVPP_TiposEquipamentoId.Equals(value))
                {
                    _sIVPP_TiposEquipamentoId = value;
                    PropertyHasChanged("SIVPP_TiposEquipamentoId");
                }
            }
        }

        public Guid SIVPP_AplicadorRevestimentosId
        {
            get { return _sIVPP_AplicadorRevestimentosId; }
            set
            {
                if (!_sIVPP_AplicadorRevestimentosId.Equals(value))
                {
                    _sIVPP_AplicadorRevestimentosId = value;
                    PropertyHasChanged("SIVPP_AplicadorRevestimentosId");
                }
            }
        }

        public Guid SIVPP_RevestimentosId
        {
            get { return _sIVPP_RevestimentosId; }
            set
            {
                if (!_sIVPP_RevestimentosId.Equals(value))
                {
                    _sIVPP_RevestimentosId = value;
                    PropertyHasChanged("SIVPP_RevestimentosId");
                }
            }
        }

        public string QtdInspecao
        {
            get { return _qtdInspecao; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_qtdInspecao.Equals(value))
                {
                    _qtdInspecao = value;
                    PropertyHasChanged("QtdInspecao");
                }
            }
        }

        public string LocalizarMedidasEspessura
        {
            get { return _localizarMedidasEspessura; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_localizarMedidasEspessura.Equals(value))
                {
                    _localizarMedidasEspessura = value;
                    PropertyHasChanged("LocalizarMedidasEspessura");
                }
            }
        }

        public string Calotas
        {
            get { return _calotas; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_calotas.Equals(value))
                {
                    _calotas = value;
                    PropertyHasChanged("Calotas");
                }
            }
        }

        public string Costados
        {
            get { return _costados; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_costados.Equals(value))
                {
                    _costados = value;
                    PropertyHasChanged("Costados");
                }
            }
        }

        /// <summary>
        /// Zero and negative numbers are stored but ignored by GetFilter.
        /// </summary>
        public int NumeroSequencialOs
        {
            get { return _numeroSequencialOs; }
            set
            {
                if (!_numeroSequencialOs.Equals(value))
                {
                    _numeroSequencialOs = value;
                    PropertyHasChanged("NumeroSequencialOs");
                }
            }
        }

        public string NumeroOs
        {
            get { return _numeroOs; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_numeroOs.Equals(value))
                {
                    _numeroOs = value;
                    PropertyHasChanged("NumeroOs");
                }
            }
        }

        public string Placa
        {
            get { return _placa; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_placa.Equals(value))
                {
                    _placa = value;
                    PropertyHasChanged("Placa");
                }
            }
        }

        public string Chassi
        {
            get { return _chassi; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_chassi.Equals(value))
                {
                    _chassi = value;
                    PropertyHasChanged("Chassi");
                }
            }
        }

        public string ChassiTipoRemarcacao
        {
            get { return _chassiTipoRemarcacao; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_chassiTipoRemarcacao.Equals(value))
                {
                    _chassiTipoRemarcacao = value;
                    PropertyHasChanged("ChassiTipoRemarcacao");
                }
            }
        }

        public string ChassiRemarcado
        {
            get { return _chassiRemarcado; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_chassiRemarcado.Equals(value))
                {
                    _chassiRemarcado = value;
                    PropertyHasChanged("ChassiRemarcado");
                }
            }
        }

        public string VerificaCarro0
        {
            get { return _verificaCarro0; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_verificaCarro0.Equals(value))
                {
                    _verificaCarro0 = value;
                    PropertyHasChanged("VerificaCarro0");
                }
            }
        }

        public string Cronotacografo
        {
            get { return _cronotacografo; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_cronotacografo.Equals(value))
                {
                    _cronotacografo = value;
                    PropertyHasChanged("Cronotacografo");
                }
            }
        }

        /// <summary>
        /// This is independent of SIVPP_TiposEquipamentoId; setting both yields two conditions
        /// joined by AND, one a contains match on text and one an equality test on the Guid.
        /// </summary>
        public string TipoEquipamento
        {
            get { return _tipoEquipamento; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_tipoEquipamento.Equals(value))
                {
                    _tipoEquipamento = value;
                    PropertyHasChanged("TipoEquipamento");
                }
            }
        }

        public string AplicadorRevestimento
        {
            get { return _aplicadorRevestimento; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_aplicadorRevestimento.Equals(value))
                {
                    _aplicadorRevestimento = value;
                    PropertyHasChanged("AplicadorRevestimento");
                }
            }
        }

        public string Revestimento
        {
            get { return _revestimento; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_revestimento.Equals(value))
                {
                    _revestimento = value;
                    PropertyHasChanged("Revestimento");
                }
            }
        }

        public string Renavam
        {
            get { return _renavam; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_renavam.Equals(value))
                {
                    _renavam = value;
                    PropertyHasChanged("Renavam");
                }
            }
        }

        public string Mes
        {
            get { return _mes; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_mes.Equals(value))
                {
                    _mes = value;
                    PropertyHasChanged("Mes");
                }
            }
        }

        public string Ano
        {
            get { return _ano; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_ano.Equals(value))
                {
                    _ano = value;
                    PropertyHasChanged("Ano");
                }
            }
        }

        public string CodigoNiev
        {
            get { return _codigoNiev; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_codigoNiev.Equals(value))
                {
                    _codigoNiev = value;
                    PropertyHasChanged("CodigoNiev");
                }
            }
        }


        /// <summary>
        /// Only the dedicated condition in GetFilter uses this value; the GenericFilter group does
        /// not test this column.
        /// </summary>
        public string QuantidadeCompartimentos
        {
            get { return _quantidadeCompartimentos; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_quantidadeCompartimentos.Equals(value))
                {
                    _quantidadeCompartimentos = value;
                    PropertyHasChanged("QuantidadeCompartimentos");
                }
            }
        }

        public string Anteparas
        {
            get { return _anteparas; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_anteparas.Equals(value))
                {
                    _anteparas = value;
                    PropertyHasChanged("Anteparas");
                }
            }
        }

        /// <summary>
        /// A non-empty value adds a whole OR group to the filter; GetFilter lists the columns it
        /// tests.
        /// </summary>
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

        #region Constructor

        private EquipamentoPesquisa()
        { }

        /// <summary>
        /// The constructor is private, so New is the way to get a search with every criterion
        /// unset.
        /// </summary>
        public static EquipamentoPesquisa New()
        {
            return new EquipamentoPesquisa();
        }

        #endregion

        #region Fetch

        /// <summary>
        /// Appends "condition AND " for every set criterion in a fixed order, then the
        /// GenericFilter group, then strips the trailing connector; the result is stored in _filter
        /// and returned, and with nothing set it is an empty string. Example: with only
        /// NumeroSequencialOs = 7 and Placa = AB, and assuming FilterParser.Parse returns AB
        /// unchanged, the result is NumeroSequencialOs = 7 AND Placa LIKE '%AB%'.
        /// </summary>
        public string GetFilter()
        {
            CultureInfo enUS = new System.Globalization.CultureInfo("en-US");

            StringBuilder filter = new StringBuilder();

            if (_principal_EmpresasId != Guid.Empty)
            {
                // The Guid is written in its default hyphenated form inside quotes.
                filter.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
            }

            if (_sIVPP_OrdensServicoId != Guid.Empty)
            {
                filter.Append(string.Format("SIVPP_OrdensServicoId = '{0}' AND ", _sIVPP_OrdensServicoId));
            }

            if (!string.IsNullOrEmpty(_numeroEquipamento))
            {
                // The % on both sides makes this a contains match on whatever FilterParser.Parse
                // returns for the entered text.
                filter.Append(string.Format("NumeroEquipamento LIKE '%{0}%' AND ", FilterParser.Parse(_numeroEquipamento)));
            }

            if (_sIVPP_FabricantesId != Guid.Empty)
            {
                filter.Append(string.Format("SIVPP_FabricantesId = '{0}' AND ", _sIVPP_FabricantesId));
            }

            if (!string.IsNullOrEmpty(_fabricante))
            {
                filter.Append(string.Format("Fabricante LIKE '%{0}%' AND ", FilterParser.Parse(_fabricante)));
            }

            if (!string.IsNullOrEmpty(_dataConstrucaoDe))
            {
                DateTime filtroDataConstrucaoDe = DateTime.MinValue;
                // The result of TryParse is ignored; on failure the out value is
                // DateTime.MinValue, and the check below skips it, as it also skips a text that
                // parses to MinValue itself. Parsing follows the current culture.
                DateTime.TryParse(_dataConstrucaoDe, out filtroDataConstrucaoDe);
                if (filtroDataConstrucaoDe != DateTime.MinValue)
                {
                    // The s format writes the sortable yyyy-MM-ddTHH:mm:ss form, without fractions
                    // of a second.
                    filter.Append(string.Format("DataConstrucao >= '{0}' AND ", filtroDataConstrucaoDe.ToString("s")));
                }
            }

            if (!string.IsNullOrEmpty(_dataConstrucaoAte))
            {
                DateTime filtroDataConstrucaoAte = DateTime.MinValue;
                if (DateTime.TryParse(_dataConstrucaoAte, out filtroDataConstrucaoAte))
                {
                    // Moves the upper bound to just under one day later, so a date typed without a
                    // time covers the whole day: 00:00:00 becomes 23:59:59.999, which s prints as
                    // 23:59:59. A typed time of 10:00 becomes 09:59:59.999 of the next day. A text
                    // that parses to the last representable day makes AddDays throw.
                    filtroDataConstrucaoAte = filtroDataConstrucaoAte.AddDays(1).AddMilliseconds(-1);
                }

                // This still holds MinValue only when parsing failed, since a successful parse was
                // already moved forward.
                if (filtroDataConstrucaoAte != DateTime.MinValue)
                {
                    filter.Append(string.Format("DataConstrucao <= '{0}' AND ", filtroDataConstrucaoAte.ToString("s")));
                }
            }

            if (_sIVPP_TiposEquipamentoId != Guid.Empty)
            {
                filter.Append(string.Format("SIVPP_TiposEquipamentoId = '{0}' AND ", _sIVPP_TiposEquipamentoId));
            }

            if (_sIVPP_AplicadorRevestimentosId != Guid.Empty)
            {
                filter.Append(string.Format("SIVPP_AplicadorRevestimentosId = '{0}' AND ", _sIVPP_AplicadorRevestimentosId));
            }

            if (_sIVPP_RevestimentosId != Guid.Empty)
            {
                filter.Append(string.Format("SIVPP_RevestimentosId = '{0}' AND ", _sIVPP_RevestimentosId));
            }

            if (!string.IsNullOrEmpty(_qtdInspecao))
            {
                // There is no % here, so the whole column value must match the parsed text as a
                // pattern; QtdInspecao, LocalizarMedidasEspessura, ChassiTipoRemarcacao,
                // ChassiRemarcado, VerificaCarro0 and Ano are matched this way.
                filter.Append(string.Format("QtdInspecao LIKE '{0}' AND ", FilterParser.Parse(_qtdInspecao)));
            }

            if (!string.IsNullOrEmpty(_localizarMedidasEspessura))
            {
                filter.Append(string.Format("LocalizarMedidasEspessura LIKE '{0}' AND ", FilterParser.Parse(_localizarMedidasEspessura)));
            }

            if (!string.IsNullOrEmpty(_calotas))
            {
                filter.Append(string.Format("Calotas LIKE '%{0}%' AND ", FilterParser.Parse(_calotas)));
            }

            if (!string.IsNullOrEmpty(_costados))
            {
                filter.Append(string.Format("Costados LIKE '%{0}%' AND ", FilterParser.Parse(_costados)));
            }

            if (_numeroSequencialOs > 0)
            {
                // Written without quotes, as a number.
                filter.Append(string.Format("NumeroSequencialOs = {0} AND ", _numeroSequencialOs));
            }

            if (!string.IsNullOrEmpty(_placa))
            {
                filter.Append(string.Format("Placa LIKE '%{0}%' AND ", FilterParser.Parse(_placa)));
            }

            if (!string.IsNullOrEmpty(_chassi))
            {
                filter.Append(string.Format("Chassi LIKE '%{0}%' AND ", FilterParser.Parse(_chassi)));
            }

            if (!string.IsNullOrEmpty(_chassiTipoRemarcacao))
            {
                filter.Append(string.Format("ChassiTipoRemarcacao LIKE '{0}' AND ", FilterParser.Parse(_chassiTipoRemarcacao)));
            }

            if (!string.IsNullOrEmpty(_chassiRemarcado))
            {
                filter.Append(string.Format("ChassiRemarcado LIKE '{0}' AND ", FilterParser.Parse(_chassiRemarcado)));
            }

            if (!string.IsNullOrEmpty(_verificaCarro0))
            {
                filter.Append(string.Format("VerificaCarro0 LIKE '{0}' AND ", FilterParser.Parse(_verificaCarro0)));
            }

            if (!string.IsNullOrEmpty(_cronotacografo))
            {
                filter.Append(string.Format("Cronotacografo LIKE '%{0}%' AND ", FilterParser.Parse(_cronotacografo)));
            }

            if (!string.IsNullOrEmpty(_tipoEquipamento))
            {
                filter.Append(string.Format("TipoEquipamento LIKE '%{0}%' AND ", FilterParser.Parse(_tipoEquipamento)));
            }

            if (!string.IsNullOrEmpty(_aplicadorRevestimento))
            {
                filter.Append(string.Format("AplicadorRevestimento LIKE '%{0}%' AND ", FilterParser.Parse(_aplicadorRevestimento)));
            }

            if (!string.IsNullOrEmpty(_revestimento))
            {
                filter.Append(string.Format("Revestimento LIKE '%{0}%' AND ", FilterParser.Parse(_revestimento)));
            }

            if (!string.IsNullOrEmpty(_renavam))
            {
                filter.Append(string.Format("Renavam LIKE '%{0}%' AND ", FilterParser.Parse(_renavam)));
            }

            if (!string.IsNullOrEmpty(_mes))
            {
                filter.Append(string.Format("Mes LIKE '%{0}%' AND ", FilterParser.Parse(_mes)));
            }

            if (!string.IsNullOrEmpty(_ano))
            {
                filter.Append(string.Format("Ano LIKE '{0}' AND ", FilterParser.Parse(_ano)));
            }

            if (!string.IsNullOrEmpty(_numeroOs))
            {
                filter.Append(string.Format("NumeroOs LIKE '%{0}%' AND ", FilterParser.Parse(_numeroOs)));
            }

            if (!string.IsNullOrEmpty(_codigoNiev))
            {
                filter.Append(string.Format("CodigoNiev LIKE '%{0}%' AND ", FilterParser.Parse(_codigoNiev)));
            }

            if (!string.IsNullOrEmpty(_quantidadeCompartimentos))
            {
                filter.Append(string.Format("QuantidadeCompartimentos LIKE '%{0}%' AND ", FilterParser.Parse(_quantidadeCompartimentos)));
            }

            if (!string.IsNullOrEmpty(_anteparas))
            {
                filter.Append(string.Format("Anteparas LIKE '%{0}%' AND ", FilterParser.Parse(_anteparas)));
            }

            // This comes after every AND condition, so the last ' AND ' already appended joins
            // those conditions to this group.
            if (_genericFilter != string.Empty)
            {
                // The parsed form is kept in a local, so the field keeps the text as entered.
                string genericFilter = FilterParser.Parse(_genericFilter);

                // The parentheses keep the OR alternatives together, so the group combines with
                // the AND conditions as one term.
                filter.Append("(");

                filter.Append(string.Format("NumeroEquipamento LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Fabricante LIKE '%{0}%' OR ", genericFilter));
                
                filter.Append(string.Format("QtdInspecao LIKE '{0}' OR ", genericFilter));
                filter.Append(string.Format("LocalizarMedidasEspessura LIKE '{0}' OR ", genericFilter));

                filter.Append(string.Format("Calotas LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Costados LIKE '%{0}%' OR ", genericFilter));

                filter.Append(string.Format("Placa LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Chassi LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("ChassiTipoRemarcacao LIKE '{0}' OR ", genericFilter));
                filter.Append(string.Format("ChassiRemarcado LIKE '{0}' OR ", genericFilter));
                filter.Append(string.Format("VerificaCarro0 LIKE '{0}' OR ", genericFilter));
                filter.Append(string.Format("Cronotacografo LIKE '%{0}%' OR ", genericFilter));

                filter.Append(string.Format("TipoEquipamento LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("AplicadorRevestimento LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Revestimento LIKE '%{0}%' OR ", genericFilter));

                filter.Append(string.Format("Renavam LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Mes LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Ano LIKE '{0}' OR ", genericFilter));

                // In this group NumeroOs, CodigoNiev and Anteparas are matched without %, while
                // their dedicated criteria above use contains matches.
                filter.Append(string.Format("NumeroOs LIKE '{0}' OR ", genericFilter));
                filter.Append(string.Format("CodigoNiev LIKE '{0}' OR ", genericFilter));

                // Every alternative, the last one included, ends in ' OR ', so the group closes as
                // ' OR )'; the second trim below handles that.
                filter.Append(string.Format("Anteparas LIKE '{0}' OR ", genericFilter));

                filter.Append(")");
            }

            string rtn = filter.ToString();
            // Drops the final ' AND ' when no GenericFilter group was added; with a group the text
            // ends in ')' and this test fails. Example: Placa LIKE '%AB%' AND loses its last 5
            // characters, the space-padded AND.
            if (rtn != string.Empty && rtn.Substring(rtn.Length - 5, 5) == " AND ")
                rtn = rtn.Remove(rtn.Length - 5, 5);

            // Removes 4 of the last 5 characters, the ' OR ' before the closing parenthesis: ...
            // OR Anteparas LIKE 'x' OR ) becomes ... OR Anteparas LIKE 'x').
            if (rtn != string.Empty && rtn.Substring(rtn.Length - 5, 5) == " OR )")
                rtn = rtn.Remove(rtn.Length - 5, 4);

            // Cached, so Filter returns this same text until the next call.
            _filter = rtn;
            return _filter;
        }
        #endregion
    }
}
