/*
 * Holds the criteria typed on the CIPP search screen and turns them into one text filter
 * expression. Each criterion lives in a private field. Its property setter turns null strings into
 * empty ones and signals a change only when the value really differs. GetFilter reads the fields
 * and adds one condition for each criterion that is set, joining them with AND. It may add a
 * parenthesised OR group for the free-text term, trims the trailing connector and caches the
 * result in Filter. Filter stays empty until GetFilter runs, and it reflects the criteria as they
 * were at that call, not later edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Globalization;

using OtimizaCsla;

using SIVPP.Library.Controle.ControleCIPP;

namespace SIVPP.Library.CIPP
{
    /// <summary>
    /// Marked serializable so the whole object can be serialized, as CSLA business objects are;
    /// every field is a Guid or a string, so its full state is carried.
    /// </summary>
    [global::System.Serializable()]
    public class CIPPPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region Filter

        /// <summary>
        /// Cache of the last expression built by GetFilter; nothing else writes it, so it is empty
        /// until GetFilter has run and goes stale if criteria change afterwards.
        /// </summary>
        private string _filter = string.Empty;
        /// <summary>
        /// Read-only to callers, who must call GetFilter first to fill or refresh it.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
        }
        #endregion

        #region Fields

        /// <summary>
        /// Guid criteria use Guid.Empty to mean no restriction: GetFilter emits an equality
        /// condition only for Guids that are not empty.
        /// </summary>
        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresasLlId = Guid.Empty;
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;
        private Guid _sIVPP_OrdensServicoItensId = Guid.Empty;
        private Guid _principal_ContatosProprietarioId = Guid.Empty;
        /// <summary>
        /// Text criteria start as empty strings and the setters never store null, so the Equals
        /// calls in the setters and the emptiness checks in GetFilter always have a string to work
        /// on.
        /// </summary>
        private string _numeroCIPP = "";
        private string _numeroCIPPAnterior = "";
        private string _equipamentoNumero = "";
        private Guid _sIVPP_ResponsaveisInspecaoRTId = Guid.Empty;
        private Guid _sIVPP_ResponsaveisInspecaoInsId = Guid.Empty;
        /// <summary>
        /// Date bounds are kept as raw text rather than DateTime, so an empty or unparseable entry
        /// can be held; GetFilter parses them and leaves out any that fail.
        /// </summary>
        private String _dataInspecaoDe = string.Empty;
        private String _dataInspecaoAte = string.Empty;
        private String _dataProximaInspecaoDe = string.Empty;
        private String _dataProximaInspecaoAte = string.Empty;
        private string _numeroRNC = "";
        private string _numeroLacre = "";
        private string _frotaNumero = "";
        private string _numeroFilme = "";
        private string _poses = "";
        private string _certificadoDescontaminacaoNumero = "";
        private String _certificadoDescontaminacaoDataEmissaoDe = string.Empty;
        private String _certificadoDescontaminacaoDataEmissaoAte = string.Empty;
        private string _numeroCIV = "";
        private string _observacao = "";
        private String _dataVencimentoDe = string.Empty;
        private String _dataVencimentoAte = string.Empty;
        private string _normas = "";
        private string _grupos = "";
        private string _motivoTrocaValidade = "";
        private string _descontaminadorNome = "";
        /// <summary>
        /// GetFilter tests this one with != string.Empty instead of IsNullOrEmpty, which works only
        /// because its setter never stores null.
        /// </summary>
        private string _genericFilter = "";

        #endregion

        #region Properties

        /// <summary>
        /// DataObjectField(true, false) marks Id as the primary key and not an identity column, for
        /// data-binding tools that read the attribute.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            set
            {
                // Comparing before assigning means PropertyHasChanged runs only on a real change,
                // so assigning the same Guid again neither marks the object changed nor raises a
                // notification; every setter below follows this pattern.
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        public Guid Principal_EmpresasLlId
        {
            get { return _principal_EmpresasLlId; }
            set
            {
                if (!_principal_EmpresasLlId.Equals(value))
                {
                    _principal_EmpresasLlId = value;
                    PropertyHasChanged("Principal_EmpresasLlId");
                }
            }
        }

        public Guid SIVPP_OrdensServicoId
        {
            get { return _sIVPP_OrdensServicoId; }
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
            get { return _sIVPP_OrdensServicoItensId; }
            set
            {
                if (!_sIVPP_OrdensServicoItensId.Equals(value))
                {
                    _sIVPP_OrdensServicoItensId = value;
                    PropertyHasChanged("SIVPP_OrdensServicoItensId");
                }
            }
        }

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

        public string NumeroCIPP
        {
            get { return _numeroCIPP; }
            set
            {
                // Null becomes empty before the comparison, so _numeroCIPP is never null; the
                // Equals call on the field and the NumeroCIPP-derived properties below depend on
                // that.
                if (value == null) value = string.Empty;
                if (!_numeroCIPP.Equals(value))
                {
                    _numeroCIPP = value;
                    PropertyHasChanged("NumeroCIPP");
                }
            }
        }

        public string NumeroCIPPAnterior
        {
            get { return _numeroCIPPAnterior; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_numeroCIPPAnterior.Equals(value))
                {
                    _numeroCIPPAnterior = value;
                    PropertyHasChanged("NumeroCIPPAnterior");
                }
            }
        }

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

        public Guid SIVPP_ResponsaveisInspecaoRTId
        {
            get { return _sIVPP_ResponsaveisInspecaoRTId; }
            set
            {
                if (!_sIVPP_ResponsaveisInspecaoRTId.Equals(value))
                {
                    _sIVPP_ResponsaveisInspecaoRTId = value;
                    PropertyHasChanged("SIVPP_ResponsaveisInspecaoRTId");
                }
            }
        }

        public Guid SIVPP_ResponsaveisInspecaoInsId
        {
            get { return _sIVPP_ResponsaveisInspecaoInsId; }
            set
            {
                if (!_sIVPP_ResponsaveisInspecaoInsId.Equals(value))
                {
                    _sIVPP_ResponsaveisInspecaoInsId = value;
                    PropertyHasChanged("SIVPP_ResponsaveisInspecaoInsId");
                }
            }
        }

        /// <summary>
        /// The text is stored as typed, with no date check; validity is only tested in GetFilter,
        /// where a bad value produces no condition instead of an error.
        /// </summary>
        public string DataInspecaoDe
        {
            get { return _dataInspecaoDe; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataInspecaoDe.Equals(value))
                {
                    _dataInspecaoDe = value;
                    PropertyHasChanged("DataInspecaoDe");
                }
            }
        }

        /// <summary>
        /// Upper bound of the inspection date range; GetFilter moves a parsed value forward to the
        /// last millisecond of that day.
        /// </summary>
        public string DataInspecaoAte
        {
            get { return _dataInspecaoAte; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataInspecaoAte.Equals(value))
                {
                    _dataInspecaoAte = value;
                    PropertyHasChanged("DataInspecaoAte");
                }
            }
        }

        public string DataProximaInspecaoDe
        {
            get { return _dataProximaInspecaoDe; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataProximaInspecaoDe.Equals(value))
                {
                    _dataProximaInspecaoDe = value;
                    PropertyHasChanged("DataProximaInspecaoDe");
                }
            }
        }

        public string DataProximaInspecaoAte
        {
            get { return _dataProximaInspecaoAte; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataProximaInspecaoAte.Equals(value))
                {
                    _dataProximaInspecaoAte = value;
                    PropertyHasChanged("DataProximaInspecaoAte");
                }
            }
        }

        public string NumeroRNC
        {
            get { return _numeroRNC; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_numeroRNC.Equals(value))
                {
                    _numeroRNC = value;
                    PropertyHasChanged("NumeroRNC");
                }
            }
        }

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

        public string FrotaNumero
        {
            get { return _frotaNumero; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_frotaNumero.Equals(value))
                {
                    _frotaNumero = value;
                    PropertyHasChanged("FrotaNumero");
                }
            }
        }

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

        /// <summary>
        /// Unlike most text criteria, GetFilter puts no % wildcards around this value, both in its
        /// own condition and in the generic group.
        /// </summary>
        public string Poses
        {
            get { return _poses; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_poses.Equals(value))
                {
                    _poses = value;
                    PropertyHasChanged("Poses");
                }
            }
        }

        public string CertificadoDescontaminacaoNumero
        {
            get { return _certificadoDescontaminacaoNumero; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_certificadoDescontaminacaoNumero.Equals(value))
                {
                    _certificadoDescontaminacaoNumero = value;
                    PropertyHasChanged("CertificadoDescontaminacaoNumero");
                }
            }
        }

        public string CertificadoDescontaminacaoDataEmissaoDe
        {
            get { return _certificadoDescontaminacaoDataEmissaoDe; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_certificadoDescontaminacaoDataEmissaoDe.Equals(value))
                {
                    _certificadoDescontaminacaoDataEmissaoDe = value;
                    PropertyHasChanged("CertificadoDescontaminacaoDataEmissaoDe");
                }
            }
        }

        public string CertificadoDescontaminacaoDataEmissaoAte
        {
            get { return _certificadoDescontaminacaoDataEmissaoAte; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_certificadoDescontaminacaoDataEmissaoAte.Equals(value))
                {
                    _certificadoDescontaminacaoDataEmissaoAte = value;
                    PropertyHasChanged("CertificadoDescontaminacaoDataEmissaoAte");
                }
            }
        }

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

        /// <summary>
        /// Like Poses, matched by GetFilter without surrounding % wildcards.
        /// </summary>
        public string Observacao
        {
            get { return _observacao; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_observacao.Equals(value))
                {
                    _observacao = value;
                    PropertyHasChanged("Observacao");
                }
            }
        }

        public string DataVencimentoDe
        {
            get { return _dataVencimentoDe; }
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
            get { return _dataVencimentoAte; }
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

        public string Normas
        {
            get { return _normas; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_normas.Equals(value))
                {
                    _normas = value;
                    PropertyHasChanged("Normas");
                }
            }
        }

        public string Grupos
        {
            get { return _grupos; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_grupos.Equals(value))
                {
                    _grupos = value;
                    PropertyHasChanged("Grupos");
                }
            }
        }

        public string MotivoTrocaValidade
        {
            get { return _motivoTrocaValidade; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_motivoTrocaValidade.Equals(value))
                {
                    _motivoTrocaValidade = value;
                    PropertyHasChanged("MotivoTrocaValidade");
                }
            }
        }

        public string DescontaminadorNome
        {
            get { return _descontaminadorNome; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_descontaminadorNome.Equals(value))
                {
                    _descontaminadorNome = value;
                    PropertyHasChanged("DescontaminadorNome");
                }
            }
        }

        /// <summary>
        /// This free-text term is checked against every text column at once.
        /// </summary>
        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                // Normalising null matters most here, because GetFilter compares this field
                // directly with string.Empty.
                if (value == null) value = string.Empty;
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        /// <summary>
        /// Builds the canonical number: the detected prefix followed by the rest left-padded with
        /// zeros to six characters. With prefix P and rest 123 the result is P000123; a rest of six
        /// or more characters is kept whole, since PadLeft never truncates.
        /// </summary>
        public string NumeroCIPPFormatado
        {
            get
            {
                return this.NumeroCIPPPrefixo + this.NumeroCIPPInt.PadLeft(6, '0');
            }
        }
        public string NumeroCIPPPrefixo
        {
            get
            {
                // Finding the prefix is delegated to the CIPP sequencing control class, which
                // receives the characters of the stored number.
                return ControleCIPPInclusaoSequencia.EncontrarPrefixoNumeroCipp(_numeroCIPP.ToCharArray());
            }
        }
        public string NumeroCIPPInt
        {
            get
            {
                // Removes the first occurrence of the prefix, wherever it sits, and returns what
                // is left. An empty prefix gives IndexOf 0 and removes nothing, so the whole
                // number comes back. Otherwise the prefix must occur in _numeroCIPP, because an
                // IndexOf of -1 makes Remove throw ArgumentOutOfRangeException.
                return _numeroCIPP.Remove(_numeroCIPP.IndexOf(NumeroCIPPPrefixo), NumeroCIPPPrefixo.Length);
            }
        }
        #endregion

        #region Criação

        /// <summary>
        /// Private, so instances are created only through New.
        /// </summary>
        private CIPPPesquisa()
        {
        }

        /// <summary>
        /// Returns a fresh instance with every criterion empty, whose GetFilter therefore returns
        /// an empty string.
        /// </summary>
        public static CIPPPesquisa New()
        {
            return new CIPPPesquisa();
        }
        #endregion

        #region Filtro

        /// <summary>
        /// Este método é responsável por gerar o filtro para pesquisar no banco de dados a lista de todos os CIPP's que
        /// atendam os filtros informados pelo usuário, conforme as configurações feitas na tela de pesquisa dos CIPP's.
        /// </summary>
        /// <returns>Retorna uma string com o filtro.</returns>
        public string GetFilter()
        {
            CultureInfo cultureInfo = new CultureInfo("en-US");
            // Each condition is appended with a trailing " AND ", and the final connector is cut
            // off at the end, so no step needs to know whether it is the first condition.
            StringBuilder sb = new StringBuilder();
            if (this._id != Guid.Empty)
            {
                // Guids are written in their default hyphenated form without braces, wrapped in
                // single quotes.
                sb.Append(string.Format("Id = '{0}' AND ", this._id));
            }
            if (this._principal_EmpresasLlId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_EmpresasLlId = '{0}' AND ", this._principal_EmpresasLlId));
            }
            if (this._sIVPP_OrdensServicoId != Guid.Empty)
            {
                sb.Append(string.Format("SIVPP_OrdensServicoId = '{0}' AND ", this._sIVPP_OrdensServicoId));
            }
            if (this._sIVPP_OrdensServicoItensId != Guid.Empty)
            {
                sb.Append(string.Format("SIVPP_OrdensServicoItensId = '{0}' AND ", this._sIVPP_OrdensServicoItensId));
            }
            if (this._principal_ContatosProprietarioId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_ContatosProprietarioId = '{0}' AND ", this._principal_ContatosProprietarioId));
            }
            // Each text criterion is tested on the field, then passed through FilterParser.Parse
            // and placed between % wildcards, giving a contains-style LIKE match.
            if (!string.IsNullOrEmpty(this._numeroCIPP))
            {
                // Searches with the zero-padded NumeroCIPPFormatado rather than the raw text, so
                // an entry of prefix plus 123 is looked up as prefix plus 000123; the raw field
                // only decides whether the condition is added.
                sb.Append(string.Format("NumeroCIPP LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(this.NumeroCIPPFormatado)));
            }
            // The previous number is searched as entered, without the zero padding applied to
            // NumeroCIPP.
            if (!string.IsNullOrEmpty(this._numeroCIPPAnterior))
            {
                sb.Append(string.Format("NumeroCIPPAnterior LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(this._numeroCIPPAnterior)));
            }
            if (!string.IsNullOrEmpty(this._equipamentoNumero))
            {
                sb.Append(string.Format("EquipamentoNumero LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(this._equipamentoNumero)));
            }
            if (this._sIVPP_ResponsaveisInspecaoRTId != Guid.Empty)
            {
                sb.Append(string.Format("SIVPP_ResponsaveisInspecaoRTId = '{0}' AND ", this._sIVPP_ResponsaveisInspecaoRTId));
            }
            if (this._sIVPP_ResponsaveisInspecaoInsId != Guid.Empty)
            {
                sb.Append(string.Format("SIVPP_ResponsaveisInspecaoInsId = '{0}' AND ", this._sIVPP_ResponsaveisInspecaoInsId));
            }
            if (!string.IsNullOrEmpty(this._dataInspecaoDe))
            {
                // A failed TryParse leaves MinValue in the local, so the check below drops the
                // condition; parsing follows the current culture.
                DateTime dataInspecaoDe = DateTime.MinValue;
                DateTime.TryParse(this._dataInspecaoDe, out dataInspecaoDe);

                // Testing against MinValue catches both a failed parse and an entry that is itself
                // the minimum date, and either leaves the lower bound out.
                if (dataInspecaoDe != DateTime.MinValue)
                {
                    // Format "s" writes a sortable, culture-independent date and time with no
                    // fraction of a second.
                    sb.Append(string.Format("DataInspecao >= '{0}' AND ", dataInspecaoDe.ToString("s")));
                }
            }
            if (!string.IsNullOrEmpty(this._dataInspecaoAte))
            {
                DateTime dataInspecaoAte = DateTime.MinValue;
                // Only a successful parse is moved forward. Without this guard a failed parse
                // would become MinValue plus almost a day, pass the MinValue check below and add a
                // bound nobody asked for.
                if (DateTime.TryParse(this._dataInspecaoAte, out dataInspecaoAte))
                {
                    // Adding one day and subtracting one millisecond turns a date at midnight into
                    // 23:59:59.999 of that day, so rows from later that day still match. A time
                    // typed with the date is shifted too: 10:00 becomes 09:59:59.999 of the next
                    // day.
                    dataInspecaoAte = dataInspecaoAte.AddDays(1).AddMilliseconds(-1);
                }
                if (dataInspecaoAte != DateTime.MinValue)
                {
                    // The "s" format drops the milliseconds, so the bound written for a plain date
                    // is 23:59:59 of the chosen day.
                    sb.Append(string.Format("DataInspecao <= '{0}' AND ", dataInspecaoAte.ToString("s")));
                }
            }
            // The next-inspection date gets the same lower and upper bound handling as the
            // inspection date above.
            if (!string.IsNullOrEmpty(this._dataProximaInspecaoDe))
            {
                DateTime dataProximaInspecaoDe = DateTime.MinValue;
                DateTime.TryParse(this._dataProximaInspecaoDe, out dataProximaInspecaoDe);

                if (dataProximaInspecaoDe != DateTime.MinValue)
                {
                    sb.Append(string.Format("DataProximaInspecao >= '{0}' AND ", dataProximaInspecaoDe.ToString("s")));
                }
            }
            if (!string.IsNullOrEmpty(this._dataProximaInspecaoAte))
            {
                DateTime dataProximaInspecaoAte = DateTime.MinValue;
                if (DateTime.TryParse(this._dataProximaInspecaoAte, out dataProximaInspecaoAte))
                {
                    dataProximaInspecaoAte = dataProximaInspecaoAte.AddDays(1).AddMilliseconds(-1);
                }
                if (dataProximaInspecaoAte != DateTime.MinValue)
                {
                    sb.Append(string.Format("DataProximaInspecao <= '{0}' AND ", dataProximaInspecaoAte.ToString("s")));
                }
            }
            if (!string.IsNullOrEmpty(this._numeroRNC))
            {
                sb.Append(string.Format("NumeroRNC LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(this._numeroRNC)));
            }
            if (!string.IsNullOrEmpty(this._numeroLacre))
            {
                sb.Append(string.Format("NumeroLacre LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(this._numeroLacre)));
            }
            if (!string.IsNullOrEmpty(this._frotaNumero))
            {
                sb.Append(string.Format("FrotaNumero LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(this._frotaNumero)));
            }
            if (!string.IsNullOrEmpty(this._numeroFilme))
            {
                sb.Append(string.Format("NumeroFilme LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(this._numeroFilme)));
            }
            if (!string.IsNullOrEmpty(this._poses))
            {
                // With no % around the term, LIKE has to match the whole column value, apart from
                // any wildcard characters present in the parsed term.
                sb.Append(string.Format("Poses LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(this._poses)));
            }
            if (!string.IsNullOrEmpty(this._certificadoDescontaminacaoNumero))
            {
                sb.Append(string.Format("CertificadoDescontaminacaoNumero LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(this._certificadoDescontaminacaoNumero)));
            }
            // The certificate issue date uses the same parse, skip-on-failure and end-of-day
            // handling as the other date ranges.
            if (!string.IsNullOrEmpty(this._certificadoDescontaminacaoDataEmissaoDe))
            {
                DateTime CertificadoDescontaminacaoDataEmissaoDe = DateTime.MinValue;
                DateTime.TryParse(this._certificadoDescontaminacaoDataEmissaoDe, out CertificadoDescontaminacaoDataEmissaoDe);

                if (CertificadoDescontaminacaoDataEmissaoDe != DateTime.MinValue)
                {
                    sb.Append(string.Format("CertificadoDescontaminacaoDataEmissao >= '{0}' AND ", CertificadoDescontaminacaoDataEmissaoDe.ToString("s")));
                }
            }
            if (!string.IsNullOrEmpty(this._certificadoDescontaminacaoDataEmissaoAte))
            {
                DateTime CertificadoDescontaminacaoDataEmissaoAte = DateTime.MinValue;
                if (DateTime.TryParse(this._certificadoDescontaminacaoDataEmissaoAte, out CertificadoDescontaminacaoDataEmissaoAte))
                {
                    CertificadoDescontaminacaoDataEmissaoAte = CertificadoDescontaminacaoDataEmissaoAte.AddDays(1).AddMilliseconds(-1);
                }
                if (CertificadoDescontaminacaoDataEmissaoAte != DateTime.MinValue)
                {
                    sb.Append(string.Format("CertificadoDescontaminacaoDataEmissao <= '{0}' AND ", CertificadoDescontaminacaoDataEmissaoAte.ToString("s")));
                }
            }
            if (!string.IsNullOrEmpty(this._numeroCIV))
            {
                sb.Append(string.Format("NumeroCIV LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(this._numeroCIV)));
            }
            if (!string.IsNullOrEmpty(this._observacao))
            {
                // Observacao, like Poses, is compared without surrounding wildcards.
                sb.Append(string.Format("Observacao LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(this._observacao)));
            }
            // The due-date range follows the same pattern: inclusive lower bound from a parsed
            // date, and an upper bound extended to the end of its day.
            if (!string.IsNullOrEmpty(this._dataVencimentoDe))
            {
                DateTime dataVencimentoDe = DateTime.MinValue;
                DateTime.TryParse(this._dataVencimentoDe, out dataVencimentoDe);

                if (dataVencimentoDe != DateTime.MinValue)
                {
                    sb.Append(string.Format("DataVencimento >= '{0}' AND ", dataVencimentoDe.ToString("s")));
                }
            }
            if (!string.IsNullOrEmpty(this._dataVencimentoAte))
            {
                DateTime dataVencimentoAte = DateTime.MinValue;
                if (DateTime.TryParse(this._dataVencimentoAte, out dataVencimentoAte))
                {
                    dataVencimentoAte = dataVencimentoAte.AddDays(1).AddMilliseconds(-1);
                }
                if (dataVencimentoAte != DateTime.MinValue)
                {
                    sb.Append(string.Format("DataVencimento <= '{0}' AND ", dataVencimentoAte.ToString("s")));
                }
            }
            if (!string.IsNullOrEmpty(this._normas))
            {
                sb.Append(string.Format("Normas LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(this._normas)));
            }
            if (!string.IsNullOrEmpty(this._grupos))
            {
                sb.Append(string.Format("Grupos LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(this._grupos)));
            }
            if (!string.IsNullOrEmpty(this._motivoTrocaValidade))
            {
                sb.Append(string.Format("MotivoTrocaValidade LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(this._motivoTrocaValidade)));
            }
            if (!string.IsNullOrEmpty(this._descontaminadorNome))
            {
                sb.Append(string.Format("DescontaminadorNome LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(this._descontaminadorNome)));
            }
            // Handled last, after every AND-terminated condition, so the group closes the string
            // and the " AND " left before it joins it to the other criteria.
            if (_genericFilter != string.Empty)
            {
                // The parsed form is kept in a local, so the field keeps the text as entered. The
                // same parsed term is then checked against every text column, and a row matches if
                // any single column matches.
                string genericFilter = OtimizaCsla.FilterParser.Parse(this._genericFilter);
                // The parentheses keep the OR list together; without them AND would bind tighter
                // and the earlier criteria would apply only to the first column.
                sb.Append("(");
                // Uses the raw parsed term, not the zero-padded form used by the dedicated
                // NumeroCIPP condition, so a short number can match inside longer ones.
                sb.Append(string.Format("NumeroCIPP LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("NumeroCIPPAnterior LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("EquipamentoNumero LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("NumeroRNC LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("NumeroLacre LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("FrotaNumero LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("NumeroFilme LIKE '%{0}%' OR ", genericFilter));
                // Poses and Observacao again lack % wildcards here, matching their dedicated
                // conditions.
                sb.Append(string.Format("Poses LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("CertificadoDescontaminacaoNumero LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("NumeroCIV LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Observacao LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("Normas LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Grupos LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("MotivoTrocaValidade LIKE '%{0}%' OR ", genericFilter));
                // Every column, the last included, is followed by " OR ", so the group ends in "
                // OR )" until the cleanup below.
                sb.Append(string.Format("DescontaminadorNome LIKE '%{0}%' OR ", genericFilter));
                sb.Append(")");
            }
            string filter = sb.ToString();
            // Every piece appended is longer than five characters, so Substring on a non-empty
            // filter cannot go out of range. This strip applies only when the generic group is
            // absent: "NumeroRNC LIKE '%x%' AND " loses its last five characters.
            if (filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " AND ")
                filter = filter.Remove(filter.Length - 5, 5);

            // Removes four characters starting five from the end, turning " OR )" into ")": "(A OR
            // B OR )" becomes "(A OR B)". A filter ending in the group never ends in " AND ", so
            // the earlier strip leaves it alone.
            if (filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " OR )")
                filter = filter.Remove(filter.Length - 5, 4);

            // The result is stored for the Filter property and also returned; when no criterion is
            // set both are an empty string.
            _filter = filter;
            return _filter;
        }

        #endregion
    }
}
