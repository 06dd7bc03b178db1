/*
 * Holds search criteria and turns them into one text filter expression built from column
 * conditions. Callers get an instance from New, set any of the Guid, date and text criteria, then
 * call GetFilter. GetFilter reads the private fields in a fixed order and appends one condition
 * for each criterion that is set. It then trims the trailing connector and stores the result,
 * which the Filter property returns. Unset criteria stay at Guid.Empty or an empty string and add
 * nothing, so a fresh instance yields an empty filter. Text criteria pass through
 * FilterParser.Parse before they are quoted; Guid and date criteria do not.
 */
namespace SIVPP.Library.DadoRNC.DadoRncCipp
{
    using System;
    using System.ComponentModel;
    using System.Text;
    using System.Globalization;
    using OtimizaCsla;
    using Csla;

    [Serializable()]
    public class DadosRncCippPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
		#region Fields
		
    	/// <summary>
    	/// Caches the last string built by GetFilter. GetFilter is the only place that writes it,
    	/// so it stays empty until GetFilter runs and does not follow later property changes.
    	/// </summary>
    	private string _filter = String.Empty;
        /// <summary>
        /// Guid criteria use Guid.Empty to mean not set. GetFilter skips any that still hold it, so
        /// a search for the empty Guid itself cannot be expressed.
        /// </summary>
        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;
        private Guid _sIVPP_OrdensServicoItensId = Guid.Empty;
        private Guid _sIVPP_ResponsaveisInspecaoInpId = Guid.Empty;
        private Guid _sIVPP_ResponsaveisInspecaoRTId = Guid.Empty;
        /// <summary>
        /// Date bounds are kept as raw text and parsed only in GetFilter. An entry that cannot be
        /// parsed is still stored as typed and adds no condition.
        /// </summary>
        private string _dataEmissaoDe = String.Empty;
        private string _dataEmissaoAte = String.Empty;
        /// <summary>
        /// Text criteria start as empty strings, and every setter keeps them non-null. The setters
        /// rely on this when they call Equals on the field, and GetFilter relies on it when it
        /// compares with string.Empty.
        /// </summary>
        private string _numero = String.Empty;
        private string _cippNumero = String.Empty;
        private string _veiculoPlaca = String.Empty;
        private string _veiculoPlacaAguardando = String.Empty;
        private string _espessuraMinimaLocalizacao = String.Empty;
        private string _localMedidasNoRelatorio = String.Empty;
        private string _inspecaoRepresentanteNome = String.Empty;
        private string _inspecaoLocalidadeData = String.Empty;
        private string _reinspecaoRepresentanteNome = String.Empty;
        private string _reinspecaoLocalidadeData = String.Empty;
        private string _observacao = String.Empty;
        private string _inspetorNome = String.Empty;
        private string _inspetorCrea = String.Empty;
        private string _inspetorCarimbo = String.Empty;
        private string _inspetorEmail = String.Empty;
        private string _inspetorCpf = String.Empty;
        private string _responsavelTecnicoNome = String.Empty;
        private string _responsavelTecnicoCpf = String.Empty;
        private string _responsavelTecnicoCrea = String.Empty;
        private string _responsavelTecnicoEmail = String.Empty;
        private string _responsavelTecnicoCarimbo = String.Empty;
        private Guid _inspecaoId = Guid.Empty;
        /// <summary>
        /// Free text that is searched across many text columns at once, joined with OR. The
        /// column-specific criteria above are joined with AND instead.
        /// </summary>
        private string _genericFilter = String.Empty;
		
		#endregion

		#region Properties

        /// <summary>
        /// Read-only. Returns the cached result of the last GetFilter call without rebuilding it,
        /// so call GetFilter again after changing any criterion.
        /// </summary>
        public String Filter
        {
            get { return _filter; }
        }

        /// <summary>
        /// Marks Id as the primary key (not an identity column) for data-bound controls.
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
                // Assigning the current value again skips PropertyHasChanged, so a no-op
                // assignment neither marks the object dirty nor raises a change notification.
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

        public Guid SIVPP_OrdensServicoItensId
        {
            get
            {
                return _sIVPP_OrdensServicoItensId;
            }
            set 
            {
                if (!_sIVPP_OrdensServicoItensId.Equals(value))
                {
                    _sIVPP_OrdensServicoItensId = value;
                    PropertyHasChanged("SIVPP_OrdensServicoItensId");
                }
            }
        }

        public Guid SIVPP_ResponsaveisInspecaoInpId
        {
            get
            {
                return _sIVPP_ResponsaveisInspecaoInpId;
            }
            set 
            {
                if (!_sIVPP_ResponsaveisInspecaoInpId.Equals(value))
                {
                    _sIVPP_ResponsaveisInspecaoInpId = value;
                    PropertyHasChanged("SIVPP_ResponsaveisInspecaoInpId");
                }
            }
        }

        public Guid SIVPP_ResponsaveisInspecaoRTId
        {
            get
            {
                return _sIVPP_ResponsaveisInspecaoRTId;
            }
            set 
            {
                if (!_sIVPP_ResponsaveisInspecaoRTId.Equals(value))
                {
                    _sIVPP_ResponsaveisInspecaoRTId = value;
                    PropertyHasChanged("SIVPP_ResponsaveisInspecaoRTId");
                }
            }
        }

        /// <summary>
        /// Lower bound for the emission date, as entered. GetFilter parses it with the current
        /// culture's rules, so the same text can mean different days under different cultures.
        /// </summary>
        public string DataEmissaoDe
        {
            get
            {
                return _dataEmissaoDe;
            }
            set 
            {
                // Null becomes an empty string before the comparison, so clearing with null acts
                // like clearing with an empty string and the field never holds null. Every string
                // setter below repeats this pattern.
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_dataEmissaoDe.Equals(value))
                {
                    _dataEmissaoDe = value;
                    PropertyHasChanged("DataEmissaoDe");
                }
            }
        }

        /// <summary>
        /// Upper bound for the emission date, as entered. GetFilter moves a parsed value to the
        /// last millisecond of that day so the whole day is included.
        /// </summary>
        public string DataEmissaoAte
        {
            get
            {
                return _dataEmissaoAte;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_dataEmissaoAte.Equals(value))
                {
                    _dataEmissaoAte = value;
                    PropertyHasChanged("DataEmissaoAte");
                }
            }
        }

        /// <summary>
        /// Matched as a substring in GetFilter. It is also one of the columns the generic filter
        /// searches.
        /// </summary>
        public string Numero
        {
            get
            {
                return _numero;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_numero.Equals(value))
                {
                    _numero = value;
                    PropertyHasChanged("Numero");
                }
            }
        }

        public string CippNumero
        {
            get
            {
                return _cippNumero;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_cippNumero.Equals(value))
                {
                    _cippNumero = value;
                    PropertyHasChanged("CippNumero");
                }
            }
        }

        public string VeiculoPlaca
        {
            get
            {
                return _veiculoPlaca;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_veiculoPlaca.Equals(value))
                {
                    _veiculoPlaca = value;
                    PropertyHasChanged("VeiculoPlaca");
                }
            }
        }

        /// <summary>
        /// Unlike VeiculoPlaca, this criterion is matched in GetFilter without surrounding %
        /// wildcards.
        /// </summary>
        public string VeiculoPlacaAguardando
        {
            get
            {
                return _veiculoPlacaAguardando;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_veiculoPlacaAguardando.Equals(value))
                {
                    _veiculoPlacaAguardando = value;
                    PropertyHasChanged("VeiculoPlacaAguardando");
                }
            }
        }

        public string EspessuraMinimaLocalizacao
        {
            get
            {
                return _espessuraMinimaLocalizacao;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_espessuraMinimaLocalizacao.Equals(value))
                {
                    _espessuraMinimaLocalizacao = value;
                    PropertyHasChanged("EspessuraMinimaLocalizacao");
                }
            }
        }

        public string LocalMedidasNoRelatorio
        {
            get
            {
                return _localMedidasNoRelatorio;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_localMedidasNoRelatorio.Equals(value))
                {
                    _localMedidasNoRelatorio = value;
                    PropertyHasChanged("LocalMedidasNoRelatorio");
                }
            }
        }

        public string InspecaoRepresentanteNome
        {
            get
            {
                return _inspecaoRepresentanteNome;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_inspecaoRepresentanteNome.Equals(value))
                {
                    _inspecaoRepresentanteNome = value;
                    PropertyHasChanged("InspecaoRepresentanteNome");
                }
            }
        }

        public string InspecaoLocalidadeData
        {
            get
            {
                return _inspecaoLocalidadeData;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_inspecaoLocalidadeData.Equals(value))
                {
                    _inspecaoLocalidadeData = value;
                    PropertyHasChanged("InspecaoLocalidadeData");
                }
            }
        }

        public string ReinspecaoRepresentanteNome
        {
            get
            {
                return _reinspecaoRepresentanteNome;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_reinspecaoRepresentanteNome.Equals(value))
                {
                    _reinspecaoRepresentanteNome = value;
                    PropertyHasChanged("ReinspecaoRepresentanteNome");
                }
            }
        }

        public string ReinspecaoLocalidadeData
        {
            get
            {
                return _reinspecaoLocalidadeData;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_reinspecaoLocalidadeData.Equals(value))
                {
                    _reinspecaoLocalidadeData = value;
                    PropertyHasChanged("ReinspecaoLocalidadeData");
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
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_observacao.Equals(value))
                {
                    _observacao = value;
                    PropertyHasChanged("Observacao");
                }
            }
        }

        public string InspetorNome
        {
            get
            {
                return _inspetorNome;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_inspetorNome.Equals(value))
                {
                    _inspetorNome = value;
                    PropertyHasChanged("InspetorNome");
                }
            }
        }

        public string InspetorCrea
        {
            get
            {
                return _inspetorCrea;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_inspetorCrea.Equals(value))
                {
                    _inspetorCrea = value;
                    PropertyHasChanged("InspetorCrea");
                }
            }
        }

        public string InspetorCarimbo
        {
            get
            {
                return _inspetorCarimbo;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_inspetorCarimbo.Equals(value))
                {
                    _inspetorCarimbo = value;
                    PropertyHasChanged("InspetorCarimbo");
                }
            }
        }

        public string InspetorEmail
        {
            get
            {
                return _inspetorEmail;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_inspetorEmail.Equals(value))
                {
                    _inspetorEmail = value;
                    PropertyHasChanged("InspetorEmail");
                }
            }
        }

        public string InspetorCpf
        {
            get
            {
                return _inspetorCpf;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_inspetorCpf.Equals(value))
                {
                    _inspetorCpf = value;
                    PropertyHasChanged("InspetorCpf");
                }
            }
        }

        public string ResponsavelTecnicoNome
        {
            get
            {
                return _responsavelTecnicoNome;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_responsavelTecnicoNome.Equals(value))
                {
                    _responsavelTecnicoNome = value;
                    PropertyHasChanged("ResponsavelTecnicoNome");
                }
            }
        }

        public string ResponsavelTecnicoCpf
        {
            get
            {
                return _responsavelTecnicoCpf;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_responsavelTecnicoCpf.Equals(value))
                {
                    _responsavelTecnicoCpf = value;
                    PropertyHasChanged("ResponsavelTecnicoCpf");
                }
            }
        }

        public string ResponsavelTecnicoCrea
        {
            get
            {
                return _responsavelTecnicoCrea;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_responsavelTecnicoCrea.Equals(value))
                {
                    _responsavelTecnicoCrea = value;
                    PropertyHasChanged("ResponsavelTecnicoCrea");
                }
            }
        }

        public string ResponsavelTecnicoEmail
        {
            get
            {
                return _responsavelTecnicoEmail;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_responsavelTecnicoEmail.Equals(value))
                {
                    _responsavelTecnicoEmail = value;
                    PropertyHasChanged("ResponsavelTecnicoEmail");
                }
            }
        }

        public string ResponsavelTecnicoCarimbo
        {
            get
            {
                return _responsavelTecnicoCarimbo;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_responsavelTecnicoCarimbo.Equals(value))
                {
                    _responsavelTecnicoCarimbo = value;
                    PropertyHasChanged("ResponsavelTecnicoCarimbo");
                }
            }
        }

        /// <summary>
        /// Matched by equality like the other Guid criteria, but it is appended last among the AND
        /// conditions, just before the generic group.
        /// </summary>
        public Guid InspecaoId
        {
            get
            {
                return _inspecaoId;
            }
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
        /// When set, adds one parenthesised OR group that searches 21 text columns. It does not
        /// affect the Guid or date criteria.
        /// </summary>
        public string GenericFilter
        {
            get
            {
                return _genericFilter;
            }
            set 
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }
		
		#endregion	

        #region Factory Methods

        /// <summary>
        /// Private, so instances come only from New. Nothing is loaded here, and every criterion
        /// starts at its empty default.
        /// </summary>
        private DadosRncCippPesquisa()
        {
            /* require use of factory methods */
        }

        /// <summary>
        /// Uses a plain constructor call rather than a data portal operation, so creation involves
        /// no server round trip.
        /// </summary>
        public static DadosRncCippPesquisa New()
        {
            return new DadosRncCippPesquisa();
        }

        /// <summary>
        /// Tests each criterion in a fixed order and appends a "Column op value AND " fragment for
        /// each one that is set. Then it adds the optional OR group and strips the dangling
        /// connector. If only Numero is set and Parse returns 12, the result is Numero LIKE '%12%';
        /// with nothing set, the result is the empty string. The result is also written to _filter,
        /// so calling this method is what updates Filter.
        /// </summary>
        public string GetFilter()
        {
            var enUS = new CultureInfo("en-US");

            var filter = new StringBuilder();

            // Guids are written in their default hyphenated form and quoted. They skip
            // FilterParser because that form holds only hex digits and hyphens.
            if (_id != Guid.Empty)
            {
                filter.Append(String.Format("Id = '{0}' AND ", _id));
            }

            if (_principal_EmpresasId != Guid.Empty)
            {
                filter.Append(String.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
            }

            if (_sIVPP_OrdensServicoId != Guid.Empty)
            {
                filter.Append(String.Format("SIVPP_OrdensServicoId = '{0}' AND ", _sIVPP_OrdensServicoId));
            }

            if (_sIVPP_OrdensServicoItensId != Guid.Empty)
            {
                filter.Append(String.Format("SIVPP_OrdensServicoItensId = '{0}' AND ", _sIVPP_OrdensServicoItensId));
            }

            if (_sIVPP_ResponsaveisInspecaoInpId != Guid.Empty)
            {
                filter.Append(String.Format("SIVPP_ResponsaveisInspecaoInpId = '{0}' AND ", _sIVPP_ResponsaveisInspecaoInpId));
            }

            if (_sIVPP_ResponsaveisInspecaoRTId != Guid.Empty)
            {
                filter.Append(String.Format("SIVPP_ResponsaveisInspecaoRTId = '{0}' AND ", _sIVPP_ResponsaveisInspecaoRTId));
            }

            if (!string.IsNullOrEmpty(_dataEmissaoDe))
            {
                DateTime val = DateTime.MinValue;
                // The return value is ignored here. On failure TryParse leaves val at
                // DateTime.MinValue, which the next check treats as not set.
                DateTime.TryParse(_dataEmissaoDe, out val);
                // Text that really parses to DateTime.MinValue is therefore dropped as well,
                // exactly like a parse failure.
                if (val != DateTime.MinValue)
                {
                    // The s format writes the sortable yyyy-MM-ddTHH:mm:ss form regardless of the
                    // culture used to parse, so a date-only entry becomes midnight of that day in
                    // a fixed layout.
                    filter.Append(String.Format("DataEmissao >= '{0}' AND ", val.ToString("s")));
                }
            }

            if (!string.IsNullOrEmpty(_dataEmissaoAte))
            {
                DateTime val = DateTime.MinValue;
                // Unlike the lower bound, this checks the TryParse result, so the day extension
                // runs only after a successful parse.
                if (DateTime.TryParse(_dataEmissaoAte, out val))
                {
                    // Moves the value to the end of its day. Midnight plus one day minus one
                    // millisecond gives 23:59:59.999 of the same day, so records emitted at any
                    // time that day still satisfy the <= bound.
                    val = val.AddDays(1).AddMilliseconds(-1);
                }

                // After a failed parse val is still DateTime.MinValue, so no upper bound is added.
                // A successful parse can never equal MinValue here, because a day was added first.
                if (val != DateTime.MinValue)
                {
                    // The s format drops the milliseconds, so the bound is written as 23:59:59 of
                    // the chosen day.
                    filter.Append(String.Format("DataEmissao <= '{0}' AND ", val.ToString("s")));
                }
            }

            if (!string.IsNullOrEmpty(_numero))
            {
                // Contains match: the parsed text is wrapped in % on both sides, so 12 matches any
                // Numero that has 12 anywhere in it.
                filter.Append(String.Format("Numero LIKE '%{0}%' AND ", FilterParser.Parse(_numero)));
            }

            if (!string.IsNullOrEmpty(_cippNumero))
            {
                filter.Append(String.Format("CippNumero LIKE '%{0}%' AND ", FilterParser.Parse(_cippNumero)));
            }

            if (!string.IsNullOrEmpty(_veiculoPlaca))
            {
                filter.Append(String.Format("VeiculoPlaca LIKE '%{0}%' AND ", FilterParser.Parse(_veiculoPlaca)));
            }

            if (!string.IsNullOrEmpty(_veiculoPlacaAguardando))
            {
                // No % is added here, so the whole column is compared against the parsed text as a
                // LIKE pattern rather than searched for a substring. LocalMedidasNoRelatorio,
                // Observacao and both Carimbo columns below work the same way.
                filter.Append(String.Format("VeiculoPlacaAguardando LIKE '{0}' AND ", FilterParser.Parse(_veiculoPlacaAguardando)));
            }

            if (!string.IsNullOrEmpty(_espessuraMinimaLocalizacao))
            {
                filter.Append(String.Format("EspessuraMinimaLocalizacao LIKE '%{0}%' AND ", FilterParser.Parse(_espessuraMinimaLocalizacao)));
            }

            if (!string.IsNullOrEmpty(_localMedidasNoRelatorio))
            {
                filter.Append(String.Format("LocalMedidasNoRelatorio LIKE '{0}' AND ", FilterParser.Parse(_localMedidasNoRelatorio)));
            }

            if (!string.IsNullOrEmpty(_inspecaoRepresentanteNome))
            {
                filter.Append(String.Format("InspecaoRepresentanteNome LIKE '%{0}%' AND ", FilterParser.Parse(_inspecaoRepresentanteNome)));
            }

            if (!string.IsNullOrEmpty(_inspecaoLocalidadeData))
            {
                filter.Append(String.Format("InspecaoLocalidadeData LIKE '%{0}%' AND ", FilterParser.Parse(_inspecaoLocalidadeData)));
            }

            if (!string.IsNullOrEmpty(_reinspecaoRepresentanteNome))
            {
                filter.Append(String.Format("ReinspecaoRepresentanteNome LIKE '%{0}%' AND ", FilterParser.Parse(_reinspecaoRepresentanteNome)));
            }

            if (!string.IsNullOrEmpty(_reinspecaoLocalidadeData))
            {
                filter.Append(String.Format("ReinspecaoLocalidadeData LIKE '%{0}%' AND ", FilterParser.Parse(_reinspecaoLocalidadeData)));
            }

            if (!string.IsNullOrEmpty(_observacao))
            {
                filter.Append(String.Format("Observacao LIKE '{0}' AND ", FilterParser.Parse(_observacao)));
            }

            if (!string.IsNullOrEmpty(_inspetorNome))
            {
                filter.Append(String.Format("InspetorNome LIKE '%{0}%' AND ", FilterParser.Parse(_inspetorNome)));
            }

            if (!string.IsNullOrEmpty(_inspetorCrea))
            {
                filter.Append(String.Format("InspetorCrea LIKE '%{0}%' AND ", FilterParser.Parse(_inspetorCrea)));
            }

            if (!string.IsNullOrEmpty(_inspetorCarimbo))
            {
                filter.Append(String.Format("InspetorCarimbo LIKE '{0}' AND ", FilterParser.Parse(_inspetorCarimbo)));
            }

            if (!string.IsNullOrEmpty(_inspetorEmail))
            {
                filter.Append(String.Format("InspetorEmail LIKE '%{0}%' AND ", FilterParser.Parse(_inspetorEmail)));
            }

            if (!string.IsNullOrEmpty(_inspetorCpf))
            {
                filter.Append(String.Format("InspetorCpf LIKE '%{0}%' AND ", FilterParser.Parse(_inspetorCpf)));
            }

            if (!string.IsNullOrEmpty(_responsavelTecnicoNome))
            {
                filter.Append(String.Format("ResponsavelTecnicoNome LIKE '%{0}%' AND ", FilterParser.Parse(_responsavelTecnicoNome)));
            }

            if (!string.IsNullOrEmpty(_responsavelTecnicoCpf))
            {
                filter.Append(String.Format("ResponsavelTecnicoCpf LIKE '%{0}%' AND ", FilterParser.Parse(_responsavelTecnicoCpf)));
            }

            if (!string.IsNullOrEmpty(_responsavelTecnicoCrea))
            {
                filter.Append(String.Format("ResponsavelTecnicoCrea LIKE '%{0}%' AND ", FilterParser.Parse(_responsavelTecnicoCrea)));
            }

            if (!string.IsNullOrEmpty(_responsavelTecnicoEmail))
            {
                filter.Append(String.Format("ResponsavelTecnicoEmail LIKE '%{0}%' AND ", FilterParser.Parse(_responsavelTecnicoEmail)));
            }

            if (!string.IsNullOrEmpty(_responsavelTecnicoCarimbo))
            {
                filter.Append(String.Format("ResponsavelTecnicoCarimbo LIKE '{0}' AND ", FilterParser.Parse(_responsavelTecnicoCarimbo)));
            }

            if (_inspecaoId != Guid.Empty)
            {
                filter.Append(String.Format("InspecaoId = '{0}' AND ", _inspecaoId));
            }

            // Compares with string.Empty rather than using IsNullOrEmpty. The two are equivalent
            // only because the setter never stores null.
            if (_genericFilter != string.Empty)
            {
                // The parsed form is kept in a local, so the field keeps the text as entered.
                string genericFilter = FilterParser.Parse(_genericFilter);
                // The group opens after any AND fragments already appended, so the last of those
                // fragments joins the earlier conditions to this whole parenthesised OR list.
                filter.Append("(");

                // Each of these 21 terms ends with OR, and the last one leaves " OR )" at the end,
                // which the second trim below removes. The columns and their wildcard choices
                // match the column-specific conditions above.
                filter.Append(String.Format("Numero LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("CippNumero LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("VeiculoPlaca LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("VeiculoPlacaAguardando LIKE '{0}' OR ", genericFilter));
                filter.Append(String.Format("EspessuraMinimaLocalizacao LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("LocalMedidasNoRelatorio LIKE '{0}' OR ", genericFilter));
                filter.Append(String.Format("InspecaoRepresentanteNome LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("InspecaoLocalidadeData LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("ReinspecaoRepresentanteNome LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("ReinspecaoLocalidadeData LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("Observacao LIKE '{0}' OR ", genericFilter));
                filter.Append(String.Format("InspetorNome LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("InspetorCrea LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("InspetorCarimbo LIKE '{0}' OR ", genericFilter));
                filter.Append(String.Format("InspetorEmail LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("InspetorCpf LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("ResponsavelTecnicoNome LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("ResponsavelTecnicoCpf LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("ResponsavelTecnicoCrea LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("ResponsavelTecnicoEmail LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("ResponsavelTecnicoCarimbo LIKE '{0}' OR ", genericFilter));
                filter.Append(")");
            }

            string retVal = filter.ToString();
            // Removes the final " AND " that every column-specific fragment carries. When the OR
            // group is present the string ends in ")" instead, so this step is skipped and the
            // earlier ANDs stay as connectors to the group. Every fragment is longer than five
            // characters, so Substring always has enough text once the string is non-empty.
            if (retVal != string.Empty && retVal.Substring(retVal.Length - 5, 5) == " AND ")
            {
                retVal = retVal.Remove(retVal.Length - 5, 5);
            }
            
            // When the OR group was appended, the string ends with " OR )". Removing only the
            // first four of those five characters drops " OR " and keeps the closing parenthesis,
            // so ...Carimbo LIKE 'x' OR ) becomes ...Carimbo LIKE 'x').
            if (retVal != string.Empty && retVal.Substring(retVal.Length - 5, 5) == " OR )")
            {
                retVal = retVal.Remove(retVal.Length - 5, 4);
            }

            // Cached for the Filter property before returning, so both give the same text until
            // the next call.
            _filter = retVal;
            return retVal;
        }
        #endregion
    }
}
