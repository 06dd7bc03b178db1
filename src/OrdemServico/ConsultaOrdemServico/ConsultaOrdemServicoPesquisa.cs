/*
 * Holds the search fields for the service order query and turns them into SQL condition text
 * through GetFilter, for the list Get methods that take an ISearchBase. Each setter turns null
 * strings into empty ones and calls PropertyHasChanged only when the value really changes, so
 * bound UIs are notified once per edit. GetFilter reads the backing fields and appends one
 * AND-terminated condition per filled field. It then adds an optional OR group for GenericFilter,
 * strips the trailing connector and caches the text in Filter. Instances come only from New, which
 * sets the management group Id at creation.
 */
using System.ComponentModel;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using System;
using System.Globalization;
using System.Text;

namespace SIVPP.Library.OrdemServico.ConsultaOrdemServico
{
    /// <summary>
    /// Classe de filtro de pesquisa de ordens de serviço.
    /// </summary>
    [Serializable]
    public class ConsultaOrdemServicoPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        /// <summary>
        /// Holds the text of the last GetFilter call. It is empty until GetFilter runs and does not
        /// change when properties change.
        /// </summary>
        private string _filter = string.Empty;
        public string Filter { get { return _filter; } }

        private Guid _id = Guid.Empty;
        /// <summary>
        /// Marks Id as the primary key field for data-bound designers that read DataObjectField.
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            // Setting an equal value raises no notification; Guid.Empty means GetFilter ignores
            // this criterion.
            set
            {
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        /// <summary>
        /// Like the other Guid criteria, GetFilter adds an equality condition with the Guid in
        /// quotes when this is not Guid.Empty.
        /// </summary>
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

        private Guid _principal_ContatosContratanteId = Guid.Empty;
        public Guid Principal_ContatosContratanteId
        {
            get { return _principal_ContatosContratanteId; }
            set
            {
                if (!_principal_ContatosContratanteId.Equals(value))
                {
                    _principal_ContatosContratanteId = value;
                    PropertyHasChanged("Principal_ContatosContratanteId");
                }
            }
        }

        private Guid _principal_ContatosProprietarioId = Guid.Empty;
        public Guid Principal_ContatosProprietarioId
        {
            get { return _principal_ContatosProprietarioId; }
            set
            {
                if (!_principal_ContatosProprietarioId.Equals(value))
                {
                    _principal_ContatosProprietarioId = value;
                    PropertyHasChanged("Principal_ContatosProprietarioId");
                }
            }
        }

        private Guid _principal_ContatosCondutorId = Guid.Empty;
        public Guid Principal_ContatosCondutorId
        {
            get { return _principal_ContatosCondutorId; }
            set
            {
                if (!_principal_ContatosCondutorId.Equals(value))
                {
                    _principal_ContatosCondutorId = value;
                    PropertyHasChanged("Principal_ContatosCondutorId");
                }
            }
        }

        private Guid _sIVPP_IndicacoesId = Guid.Empty;
        public Guid SIVPP_IndicacoesId
        {
            get { return _sIVPP_IndicacoesId; }
            set
            {
                if (!_sIVPP_IndicacoesId.Equals(value))
                {
                    _sIVPP_IndicacoesId = value;
                    PropertyHasChanged("SIVPP_IndicacoesId");
                }
            }
        }

        /// <summary>
        /// New sets this without calling PropertyHasChanged; GetFilter adds it as an equality
        /// condition whenever it is not Guid.Empty.
        /// </summary>
        private Guid _principal_GruposGerenciaisId = Guid.Empty;
        public Guid Principal_GruposGerenciaisId
        {
            get { return _principal_GruposGerenciaisId; }
            set
            {
                if (!_principal_GruposGerenciaisId.Equals(value))
                {
                    _principal_GruposGerenciaisId = value;
                    PropertyHasChanged("Principal_GruposGerenciaisId");
                }
            }
        }

        private String _placa = String.Empty;
        public String Placa
        {
            get { return _placa; }
            set
            {
                // Null becomes empty, so Equals is never called on null and GetFilter treats null
                // and empty alike.
                if (value == null) value = string.Empty;
                if (!_placa.Equals(value))
                {
                    _placa = value;
                    PropertyHasChanged("Placa");
                }
            }
        }

        private String _chassi = String.Empty;
        public String Chassi
        {
            get { return _chassi; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_chassi.Equals(value))
                {
                    _chassi = value;
                    PropertyHasChanged("Chassi");
                }
            }
        }

        /// <summary>
        /// Kept as text. GetFilter parses it with DateTime.TryParse in the current culture, and
        /// only when HabilitarPesquisaDataAbertura is true.
        /// </summary>
        private string _dataAberturaDe = string.Empty;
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

        /// <summary>
        /// Upper bound of the opening-date range; GetFilter widens it to the last second of that
        /// day.
        /// </summary>
        private string _dataAberturaAte = string.Empty;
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

        /// <summary>
        /// Handled like the opening dates, but switched on and off by HabilitarPesquisaDataRetorno.
        /// </summary>
        private string _dataRetornoDe = string.Empty;
        public string DataRetornoDe
        {
            get { return _dataRetornoDe; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataRetornoDe.Equals(value))
                {
                    _dataRetornoDe = value;
                    PropertyHasChanged("DataRetornoDe");
                }
            }
        }

        private string _dataRetornoAte = string.Empty;
        public string DataRetornoAte
        {
            get { return _dataRetornoAte; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataRetornoAte.Equals(value))
                {
                    _dataRetornoAte = value;
                    PropertyHasChanged("DataRetornoAte");
                }
            }
        }

        /// <summary>
        /// In its own condition this is matched with LIKE and no added wildcards, but inside the
        /// GenericFilter group it is a contains match.
        /// </summary>
        private string _situacao = string.Empty;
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

        /// <summary>
        /// Matched as a contains pattern against the CpfCnpj column.
        /// </summary>
        private string _cpfCnpj = string.Empty;
        public string CpfCnpj
        {
            get
            {
                return _cpfCnpj;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_cpfCnpj.Equals(value))
                {
                    _cpfCnpj = value;
                    PropertyHasChanged("CpfCnpj");
                }
            }
        }

        private string _contratante = string.Empty;
        public string Contratante
        {
            get
            {
                return _contratante;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_contratante.Equals(value))
                {
                    _contratante = value;
                    PropertyHasChanged("Contratante");
                }
            }
        }

        private string _contratanteReferencia = string.Empty;
        public string ContratanteReferencia
        {
            get { return _contratanteReferencia; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_contratanteReferencia.Equals(value))
                {
                    _contratanteReferencia = value;
                    PropertyHasChanged("ContratanteReferencia");
                }
            }
        }

        /// <summary>
        /// Maps to the NumeroOs column. It is a contains match here, but inside the GenericFilter
        /// group no wildcards are added.
        /// </summary>
        private string _numero = string.Empty;
        public string Numero
        {
            get { return _numero; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_numero.Equals(value))
                {
                    _numero = value;
                    PropertyHasChanged("Numero");
                }
            }
        }

        private string _numeroEquipamento = string.Empty;

        public string NumeroEquipamento
        {
            get { return _numeroEquipamento; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_numeroEquipamento.Equals(value))
                {
                    _numeroEquipamento = value;
                    PropertyHasChanged("NumeroEquipamento");
                }
            }
        }

        /// <summary>
        /// Like NumeroCIV, ProprietarioNome and OrdemServicoConcluidaUsuarioNome, this goes into
        /// LIKE with no % wildcards added around it.
        /// </summary>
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

        private string _ordemServicoConcluidaUsuarioNome = string.Empty;
        public string OrdemServicoConcluidaUsuarioNome
        {
            get { return _ordemServicoConcluidaUsuarioNome; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_ordemServicoConcluidaUsuarioNome.Equals(value))
                {
                    _ordemServicoConcluidaUsuarioNome = value;
                    PropertyHasChanged("OrdemServicoConcluidaUsuarioNome");
                }
            }
        }

        /// <summary>
        /// Free text searched in many columns at once through an OR group; that group is joined by
        /// AND with every other filled criterion.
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


        /// <summary>
        /// While false, GetFilter ignores both DataAbertura strings even when they are filled.
        /// </summary>
        private bool _habilitarPesquisaDataAbertura = false;
        public bool HabilitarPesquisaDataAbertura
        {
            get
            {
                return _habilitarPesquisaDataAbertura;
            }
            set
            {
                if (!_habilitarPesquisaDataAbertura.Equals(value))
                {
                    _habilitarPesquisaDataAbertura = value;
                    PropertyHasChanged("HabilitarPesquisaDataAbertura");
                }
            }
        }

        private bool _habilitarPesquisaDataRetorno = false;
        public bool HabilitarPesquisaDataRetorno
        {
            get
            {
                return _habilitarPesquisaDataRetorno;
            }
            set
            {
                if (!_habilitarPesquisaDataRetorno.Equals(value))
                {
                    _habilitarPesquisaDataRetorno = value;
                    PropertyHasChanged("HabilitarPesquisaDataRetorno");
                }
            }
        }

        /// <summary>
        /// Only values above 0 filter; 0 means no criterion.
        /// </summary>
        private int _numeroSequencialOs = 0;
        public int NumeroSequencialOs
        {
            get
            {
                return _numeroSequencialOs;
            }
            set
            {
                if (!_numeroSequencialOs.Equals(value))
                {
                    _numeroSequencialOs = value;
                    PropertyHasChanged("NumeroSequencialOs");
                }
            }
        }

        /// <summary>
        /// The group Id is stored directly, so GetFilter always limits results to that group unless
        /// Guid.Empty is passed or the property is changed later.
        /// </summary>
        public static ConsultaOrdemServicoPesquisa New(Guid gruposGerenciaisId)
        {
            return new ConsultaOrdemServicoPesquisa(gruposGerenciaisId);
        }


        private ConsultaOrdemServicoPesquisa(Guid gruposGerenciaisId)
        {
            this._principal_GruposGerenciaisId = gruposGerenciaisId;
        }


        public string GetFilter()
        {
            // en-US with the "s" format writes dates as yyyy-MM-ddTHH:mm:ss, an ISO 8601 form that
            // SQL Server reads the same way under any language setting.
            CultureInfo enusCulture = new CultureInfo("en-US");
            StringBuilder sb = new StringBuilder();

            // Each filled criterion appends "condition AND ", so parts chain without tracking
            // which came first; the last AND is cut at the end.
            if (_id != Guid.Empty)
            {
                sb.Append(string.Format("Id = '{0}' AND ", _id));
            }

            if (_principal_EmpresasId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
            }

            if (_principal_ContatosContratanteId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_ContatosContratanteId = '{0}' AND ", _principal_ContatosContratanteId));
            }

            if (_principal_ContatosProprietarioId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_ContatosProprietarioId = '{0}' AND ", _principal_ContatosProprietarioId));
            }

            if (_principal_ContatosCondutorId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_ContatosCondutorId = '{0}' AND ", _principal_ContatosCondutorId));
            }

            if (_sIVPP_IndicacoesId != Guid.Empty)
            {
                sb.Append(string.Format("SIVPP_IndicacoesId = '{0}' AND ", _sIVPP_IndicacoesId));
            }

            if (_principal_GruposGerenciaisId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_GruposGerenciaisId = '{0}' AND ", _principal_GruposGerenciaisId));
            }

            // Text values pass through FilterParser.Parse before they go into the quoted LIKE
            // pattern; % on both sides makes a contains match.
            if (!string.IsNullOrEmpty(_placa))
            {
                sb.Append(string.Format("Placa LIKE '%{0}%' AND ", FilterParser.Parse(_placa)));
            }

            if (!string.IsNullOrEmpty(_chassi))
            {
                sb.Append(string.Format("Chassi LIKE '%{0}%' AND ", FilterParser.Parse(_chassi)));
            }

            if (_habilitarPesquisaDataAbertura)
            {

                // Either bound may be given alone, which gives an open-ended range.
                if (_dataAberturaDe != string.Empty)
                {
                    DateTime dtDe = DateTime.MinValue;
                    // TryParse leaves DateTime.MinValue when it fails, so text that cannot be
                    // parsed adds no condition.
                    DateTime.TryParse(_dataAberturaDe, out dtDe);
                    if (dtDe != DateTime.MinValue)
                    {
                        sb.Append(string.Format("DataAbertura >= '{0}' AND ", dtDe.ToString("s", enusCulture)));
                    }
                }
                if (_dataAberturaAte != string.Empty)
                {
                    DateTime dtAte = DateTime.MinValue;
                    DateTime.TryParse(_dataAberturaAte, out dtAte);
                    if (dtAte != DateTime.MinValue)
                    {
                        // Moves the upper bound to the last second of the given day, so the whole
                        // day is included: a date D at 00:00:00 becomes D at 23:59:59. If the text
                        // carries a time, the bound lands 24 hours minus one second after that
                        // time.
                        sb.Append(string.Format("DataAbertura <= '{0}' AND ", dtAte.AddDays(1).AddSeconds(-1).ToString("s", enusCulture)));
                    }
                }
            }

            // Same pattern as the opening dates, applied to the DataRetorno column.
            if (_habilitarPesquisaDataRetorno)
            {
                if (_dataRetornoDe != string.Empty)
                {
                    DateTime dtDe = DateTime.MinValue;
                    DateTime.TryParse(_dataRetornoDe, out dtDe);
                    if (dtDe != DateTime.MinValue)
                    {
                        sb.Append(string.Format("DataRetorno >= '{0}' AND ", dtDe.ToString("s", enusCulture)));
                    }
                }
                if (_dataRetornoAte != string.Empty)
                {
                    DateTime dtAte = DateTime.MinValue;
                    DateTime.TryParse(_dataRetornoAte, out dtAte);
                    if (dtAte != DateTime.MinValue)
                    {
                        sb.Append(string.Format("DataRetorno <= '{0}' AND ", dtAte.AddDays(1).AddSeconds(-1).ToString("s", enusCulture)));
                    }
                }
            }

            if (!string.IsNullOrEmpty(_situacao))
            {
                sb.Append(string.Format("Situacao LIKE '{0}' AND ", FilterParser.Parse(_situacao)));
            }

            if (!string.IsNullOrEmpty(_cpfCnpj))
            {
                sb.Append(string.Format("CpfCnpj LIKE '%{0}%' AND ", FilterParser.Parse(_cpfCnpj)));
            }

            if (!string.IsNullOrEmpty(_contratante))
            {
                sb.Append(string.Format("Contratante LIKE '%{0}%' AND ", FilterParser.Parse(_contratante)));
            }

            if (!string.IsNullOrEmpty(_contratanteReferencia))
            {
                sb.Append(string.Format("ContratanteReferencia LIKE '%{0}%' AND ", FilterParser.Parse(_contratanteReferencia)));
            }

            if (_numeroSequencialOs > 0)
            {
                // The integer is written without quotes after LIKE and with no wildcards.
                sb.Append(string.Format("NumeroSequencialOs LIKE {0} AND ", _numeroSequencialOs));
            }

            if (!string.IsNullOrEmpty(_numero))
            {
                sb.Append(string.Format("NumeroOs LIKE '%{0}%' AND ", FilterParser.Parse(_numero)));
            }

            if (!string.IsNullOrEmpty(_numeroEquipamento))
            {
                sb.Append(string.Format("NumeroEquipamento LIKE '%{0}%' AND ", FilterParser.Parse(_numeroEquipamento)));
            }

            // No % is added, unlike NumeroEquipamento just above.
            if (!string.IsNullOrEmpty(_numeroCIPP))
            {
                sb.Append(string.Format("NumeroCIPP LIKE '{0}' AND ", FilterParser.Parse(_numeroCIPP)));
            }

            if (!string.IsNullOrEmpty(_numeroCIV))
            {
                sb.Append(string.Format("NumeroCIV LIKE '{0}' AND ", FilterParser.Parse(_numeroCIV)));
            }

            if (!string.IsNullOrEmpty(_proprietarioNome))
            {
                sb.Append(string.Format("ProprietarioNome LIKE '{0}' AND ", FilterParser.Parse(_proprietarioNome)));
            }

            if (!string.IsNullOrEmpty(_ordemServicoConcluidaUsuarioNome))
            {
                sb.Append(string.Format("OrdemServicoConcluidaUsuarioNome LIKE '{0}' AND ", FilterParser.Parse(_ordemServicoConcluidaUsuarioNome)));
            }

            // The OR group is appended last, after all AND terms. The trailing-AND check below
            // then finds no match, and the AND before the group joins it to the other conditions.
            if (_genericFilter != string.Empty)
            {
                // Parsed once and reused for every column in the group.
                string genericFilter = FilterParser.Parse(_genericFilter);
                sb.Append("(");
                sb.Append(string.Format("Placa LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Chassi LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Situacao LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("CpfCnpj LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Contratante LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("ContratanteReferencia LIKE '%{0}%' OR ", genericFilter));
                // NotaFiscal is searched only here; no property of its own filters it.
                sb.Append(string.Format("NotaFiscal LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("NumeroOs LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("NumeroEquipamento LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("NumeroCIPP LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("NumeroCIV LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("ProprietarioNome LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("OrdemServicoConcluidaUsuarioNome LIKE '{0}' OR ", genericFilter));
                sb.Append(")");
            }

            string result = sb.ToString();
            // Cuts the five characters of a trailing " AND ", so "Placa LIKE '%X%' AND " becomes
            // "Placa LIKE '%X%'". When no criterion is set, result stays empty and the list fetch
            // leaves out its WHERE clause.
            if (result != string.Empty && result.Substring(result.Length - 5, 5) == " AND ")
            {
                result = result.Remove(result.Length - 5, 5);
            }

            if (result != string.Empty && result.Substring(result.Length - 5, 5) == " OR )")
            {
                // Removes only the four characters " OR " before the closing parenthesis and keeps
                // the ")", so "... LIKE 'x' OR )" becomes "... LIKE 'x')".
                result = result.Remove(result.Length - 5, 4);
            }

            // Cached so Filter returns this text until the next GetFilter call.
            _filter = result;
            return _filter;
        }
    }
}
