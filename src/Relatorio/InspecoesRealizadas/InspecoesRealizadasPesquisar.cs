/*
 * Holds the search criteria for a report of performed inspections as a CSLA business object and
 * turns them into one filter expression string. Callers get an instance from New, set any of the
 * criteria properties, then call GetFilter. GetFilter reads the backing fields, adds one condition
 * for each field that is filled in, joins the conditions with AND, and caches the text in the
 * Filter property. Setting TipoServicoId also looks up the service type's description and writes
 * it into the TipoServico field. GetFilter later compares that field with CIPP to choose which
 * expiry column a date range applies to. Text criteria have single quotes doubled before they are
 * embedded, and dates are parsed and written in sortable form.
 */
using System;
using Csla;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Text;
using SIVPP.Library.TipoServico;

namespace SIVPP.Library.Relatorio.InspecoesRealizadas {
    /// <summary>
    /// The attribute allows the instance, including every criteria field, to be serialized.
    /// </summary>
    [Serializable()]
    public class InspecoesRealizadasPesquisar : Csla.Core.BusinessBase {

        #region Declaração das variáveis locais

        /// <summary>
        /// Holds the text from the most recent GetFilter call. It stays empty until GetFilter runs,
        /// and it does not follow later property changes until GetFilter is called again.
        /// </summary>
        private string _filter = string.Empty;
        public string Filter {
            get { return _filter; }
        }

        /// <summary>
        /// Numeric criteria such as this one count as unset at zero, because GetFilter adds a
        /// condition only for values above zero.
        /// </summary>
        private int _id;
        private int _ordemServicoId;
        private string _ordemServicoNumero = string.Empty;
        private int _tipoServicoId;
        private string _valor = string.Empty;
        private string _desconto = string.Empty;
        private string _tipoServico = string.Empty;
        private string _servico = string.Empty;
        /// <summary>
        /// Besides a literal status code, GetFilter treats the value T as meaning either AP or R.
        /// </summary>
        private string _situacao = string.Empty;
        private string _valorLiquido = string.Empty;
        private string _validadeDia = string.Empty;
        private string _validadeMes = string.Empty;
        private string _dataAberturaDe = string.Empty;
        private string _dataAberturaAte = string.Empty;
        private string _descontoMaximo = string.Empty;
        private string _numeroCIPP = string.Empty;
        private string _numerioCIV = string.Empty;
        private string _vencimentoCivDe = string.Empty;
        private string _vencimentoCivAte = string.Empty;
        private string _vencimentoCippDe = string.Empty;
        private string _vencimentoCippAte = string.Empty;
        /// <summary>
        /// The DataVencimento pair is read only by the expiry-range branch in GetFilter that runs
        /// when VerificadorTela is non-empty; otherwise these values are ignored.
        /// </summary>
        private string _dataVencimentoDe = string.Empty;
        private string _dataVencimentoAte = string.Empty;
        private string _nF_Numero = string.Empty;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _renavam = string.Empty;
        private string _marcaModeloVersao = string.Empty;
        private string _tipoVeiculo = string.Empty;
        private string _tipoEquipamento = string.Empty;
        private string _contratante = string.Empty;
        private string _cpfContratante = string.Empty;
        private string _proprietario = string.Empty;
        private string _cpfProprietario = string.Empty;
        private string _condutor = string.Empty;
        private string _cpfCondutor = string.Empty;
        private int _servicoId;
        /// <summary>
        /// Only whether this text is empty matters to GetFilter; its content is never inspected or
        /// embedded.
        /// </summary>
        private string _verificadorTela = string.Empty;
        /// <summary>
        /// Free text that GetFilter matches against many columns at once, inside one OR group.
        /// </summary>
        private string _genericFilter = string.Empty;


        #endregion

        #region Propriedades

        /// <summary>
        /// Marks Id as the primary key, and not an identity column, for designers and data sources
        /// that read DataObjectField metadata.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id {
            get { return _id; }
            // Assigning the current value does nothing. A different value is stored and
            // PropertyHasChanged is raised, so the object is marked changed and listeners are
            // notified.
            set {
                if (!_id.Equals(value)) {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        public int OrdemServicoId {
            get { return _ordemServicoId; }
            set {
                if (!_ordemServicoId.Equals(value)) {
                    _ordemServicoId = value;
                    PropertyHasChanged("OrdemServicoId");
                }
            }
        }

        /// <summary>
        /// Every string property follows this pattern: null is stored as an empty string. This
        /// keeps the backing fields non-null, so GetFilter can call Equals, Replace and emptiness
        /// checks on them directly.
        /// </summary>
        public string OrdemServicoNumero {
            get { return _ordemServicoNumero; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_ordemServicoNumero.Equals(value)) {
                    _ordemServicoNumero = value;
                    PropertyHasChanged("OrdemServicoNumero");
                }
            }
        }

        /// <summary>
        /// Besides the usual change notification, a new id triggers a lookup that overwrites the
        /// TipoServico text with that type's description.
        /// </summary>
        public int TipoServicoId {
            get { return _tipoServicoId; }
            set {
                if (!_tipoServicoId.Equals(value)) {
                    _tipoServicoId = value;
                    PropertyHasChanged("TipoServicoId");
                    // Runs after the id is stored because the lookup reads _tipoServicoId. A
                    // TipoServico value assigned after this call replaces the looked-up
                    // description.
                    AtualizarTipoServico();
                }
            }
        }

        public int ServicoId {
            get { return _servicoId; }
            set {
                if (!_servicoId.Equals(value)) {
                    _servicoId = value;
                    PropertyHasChanged("ServicoId");
                }
            }
        }

        public string Valor {
            get { return _valor; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_valor.Equals(value)) {
                    _valor = value;
                    PropertyHasChanged("Valor");
                }
            }
        }

        public string Desconto {
            get { return _desconto; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_desconto.Equals(value)) {
                    _desconto = value;
                    PropertyHasChanged("Desconto");
                }
            }
        }

        /// <summary>
        /// GetFilter uses this text twice. It is a contains match on TipoServico, and, when
        /// VerificadorTela is filled and TipoServicoId is not zero, it selects the CIPP expiry
        /// column only when it equals CIPP exactly, case included.
        /// </summary>
        public string TipoServico {
            get { return _tipoServico; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_tipoServico.Equals(value)) {
                    _tipoServico = value;
                    PropertyHasChanged("TipoServico");
                }
            }
        }

        public string Servico {
            get { return _servico; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_servico.Equals(value)) {
                    _servico = value;
                    PropertyHasChanged("Servico");
                }
            }
        }

        /// <summary>
        /// Accepts a status code or T; GetFilter widens T to two codes.
        /// </summary>
        public string Situacao {
            get { return _situacao; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_situacao.Equals(value)) {
                    _situacao = value;
                    PropertyHasChanged("Situacao");
                }
            }
        }

        public string ValorLiquido {
            get { return _valorLiquido; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_valorLiquido.Equals(value)) {
                    _valorLiquido = value;
                    PropertyHasChanged("ValorLiquido");
                }
            }
        }

        public string ValidadeDia {
            get { return _validadeDia; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_validadeDia.Equals(value)) {
                    _validadeDia = value;
                    PropertyHasChanged("ValidadeDia");
                }
            }
        }

        public string ValidadeMes {
            get { return _validadeMes; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_validadeMes.Equals(value)) {
                    _validadeMes = value;
                    PropertyHasChanged("ValidadeMes");
                }
            }
        }

        /// <summary>
        /// Date criteria are kept as text and parsed only in GetFilter. An unparsable entry is
        /// accepted here and then silently left out of the filter.
        /// </summary>
        public string DataAberturaDe {
            get { return _dataAberturaDe; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_dataAberturaDe.Equals(value)) {
                    _dataAberturaDe = value;
                    PropertyHasChanged("DataAberturaDe");
                }
            }
        }

        public string DataAberturaAte {
            get { return _dataAberturaAte; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_dataAberturaAte.Equals(value)) {
                    _dataAberturaAte = value;
                    PropertyHasChanged("DataAberturaAte");
                }
            }
        }

        public string DescontoMaximo {
            get { return _descontoMaximo; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_descontoMaximo.Equals(value)) {
                    _descontoMaximo = value;
                    PropertyHasChanged("DescontoMaximo");
                }
            }
        }

        public string NumeroCIPP {
            get { return _numeroCIPP; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_numeroCIPP.Equals(value)) {
                    _numeroCIPP = value;
                    PropertyHasChanged("NumeroCIPP");
                }
            }
        }

        public string NumerioCIV {
            get { return _numerioCIV; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_numerioCIV.Equals(value)) {
                    _numerioCIV = value;
                    PropertyHasChanged("NumerioCIV");
                }
            }
        }

        public string VencimentoCivDe {
            get { return _vencimentoCivDe; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_vencimentoCivDe.Equals(value)) {
                    _vencimentoCivDe = value;
                    PropertyHasChanged("VencimentoCivDe");
                }
            }
        }

        public string VencimentoCivAte {
            get { return _vencimentoCivAte; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_vencimentoCivAte.Equals(value)) {
                    _vencimentoCivAte = value;
                    PropertyHasChanged("VencimentoCivAte");
                }
            }
        }

        public string VencimentoCippDe {
            get { return _vencimentoCippDe; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_vencimentoCippDe.Equals(value)) {
                    _vencimentoCippDe = value;
                    PropertyHasChanged("VencimentoCippDe");
                }
            }
        }

        public string VencimentoCippAte {
            get { return _vencimentoCippAte; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_vencimentoCippAte.Equals(value)) {
                    _vencimentoCippAte = value;
                    PropertyHasChanged("VencimentoCippAte");
                }
            }
        }

        public string DataVencimentoDe {
            get { return _dataVencimentoDe; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_dataVencimentoDe.Equals(value)) {
                    _dataVencimentoDe = value;
                    PropertyHasChanged("DataVencimentoDe");
                }
            }
        }

        public string DataVencimentoAte {
            get { return _dataVencimentoAte; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_dataVencimentoAte.Equals(value)) {
                    _dataVencimentoAte = value;
                    PropertyHasChanged("DataVencimentoAte");
                }
            }
        }

        public string NFNumero {
            get { return _nF_Numero; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_nF_Numero.Equals(value)) {
                    _nF_Numero = value;
                    PropertyHasChanged("NFNumero");
                }
            }
        }

        public string Placa {
            get { return _placa; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_placa.Equals(value)) {
                    _placa = value;
                    PropertyHasChanged("Placa");
                }
            }
        }

        public string Chassi {
            get { return _chassi; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_chassi.Equals(value)) {
                    _chassi = value;
                    PropertyHasChanged("Chassi");
                }
            }
        }

        public string Renavam {
            get { return _renavam; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_renavam.Equals(value)) {
                    _renavam = value;
                    PropertyHasChanged("Renavam");
                }
            }
        }

        public string MarcaModeloVersao {
            get { return _marcaModeloVersao; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_marcaModeloVersao.Equals(value)) {
                    _marcaModeloVersao = value;
                    PropertyHasChanged("MarcaModeloVersao");
                }
            }
        }

        public string TipoVeiculo {
            get { return _tipoVeiculo; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_tipoVeiculo.Equals(value)) {
                    _tipoVeiculo = value;
                    PropertyHasChanged("TipoVeiculo");
                }
            }
        }

        public string TipoEquipamento {
            get { return _tipoEquipamento; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_tipoEquipamento.Equals(value)) {
                    _tipoEquipamento = value;
                    PropertyHasChanged("TipoEquipamento");
                }
            }
        }

        public string Contratante {
            get { return _contratante; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_contratante.Equals(value)) {
                    _contratante = value;
                    PropertyHasChanged("Contratante");
                }
            }
        }

        public string CpfContratante {
            get { return _cpfContratante; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_cpfContratante.Equals(value)) {
                    _cpfContratante = value;
                    PropertyHasChanged("CpfContratante");
                }
            }
        }

        public string Proprietario {
            get { return _proprietario; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_proprietario.Equals(value)) {
                    _proprietario = value;
                    PropertyHasChanged("Proprietario");
                }
            }
        }

        public string CpfProprietario {
            get { return _cpfProprietario; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_cpfProprietario.Equals(value)) {
                    _cpfProprietario = value;
                    PropertyHasChanged("CpfProprietario");
                }
            }
        }

        public string Condutor {
            get { return _condutor; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_condutor.Equals(value)) {
                    _condutor = value;
                    PropertyHasChanged("Condutor");
                }
            }
        }

        public string CpfCondutor {
            get { return _cpfCondutor; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_cpfCondutor.Equals(value)) {
                    _cpfCondutor = value;
                    PropertyHasChanged("CpfCondutor");
                }
            }
        }

        /// <summary>
        /// The OR group this value produces is ANDed with every field-specific condition, so both
        /// must match.
        /// </summary>
        public string GenericFilter {
            get { return _genericFilter; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_genericFilter.Equals(value)) {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        /// <summary>
        /// Acts as a switch: any non-empty value turns on the DataVencimento range filter in
        /// GetFilter.
        /// </summary>
        public string VerificadorTela {
            get { return _verificadorTela; }
            set {
                if (value == null) {
                    value = String.Empty;
                }
                if (!_verificadorTela.Equals(value)) {
                    _verificadorTela = value;
                    PropertyHasChanged("VerificadorTela");
                }
            }
        }

        #endregion

        /// <summary>
        /// The constructor is private, so instances come only from New or from code inside the
        /// class.
        /// </summary>
        private InspecoesRealizadasPesquisar() { }

        /// <summary>
        /// Returns a fresh instance with all numeric criteria at zero and all text criteria empty.
        /// GetFilter on such an instance returns an empty string.
        /// </summary>
        public static InspecoesRealizadasPesquisar New() {
            return new InspecoesRealizadasPesquisar();
        }

        #region Filter
        /// <summary>
        /// Builds the filter by visiting the criteria in a fixed order, adding each condition with
        /// a trailing AND, then trimming the final separator. Example: Situacao set to T and Placa
        /// set to ABC give (Situacao = 'AP' OR Situacao = 'R') AND Placa LIKE '%ABC%'. The result
        /// is also stored for the Filter property.
        /// </summary>
        public string GetFilter() {
            // Used only to format the integer ids, so their digits do not depend on the current
            // thread culture.
            CultureInfo c = new CultureInfo("en-US");
            StringBuilder sb = new StringBuilder();

            #region Verificando Propriedades Numericas

            // The LIKE pattern for an id has no wildcards, so it matches only that exact number.
            if (_id > 0) {
                sb.Append(String.Format("Id LIKE '{0}' AND ", _id.ToString(c)));
            }

            // OrdemServicoId, TipoServicoId and ServicoId follow the same rule as Id: zero or a
            // negative value adds nothing.
            if (_ordemServicoId > 0) {
                sb.Append(String.Format("OrdemServicoId LIKE '{0}' AND ", _ordemServicoId.ToString(c)));
            }

            // Doubling each single quote keeps the value inside its quoted literal; for example
            // D'AGUA becomes D''AGUA. The % on both sides makes this a contains match.
            if (!String.IsNullOrEmpty(_ordemServicoNumero)) {
                sb.Append(String.Format("OrdemServicoNumero LIKE '%{0}%' AND ", _ordemServicoNumero.Replace("'", "''")));
            }

            // TipoServicoId filters on its own here, separately from its role in the
            // VerificadorTela branch below.
            if (_tipoServicoId > 0) {
                sb.Append(String.Format("TipoServicoId LIKE '{0}' AND ", _tipoServicoId.ToString(c)));
            }

            if (_servicoId > 0) {
                sb.Append(String.Format("ServicoId LIKE '{0}' AND ", _servicoId.ToString(c)));
            }

            // Unlike the contains matches, value, discount, day and month fields get no added
            // wildcards. They match the whole value unless the user types % or _ themselves.
            if (!String.IsNullOrEmpty(_valor)) {
                sb.Append(String.Format("Valor LIKE '{0}' AND ", _valor.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_desconto)) {
                sb.Append(String.Format("Desconto LIKE '{0}' AND ", _desconto.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_tipoServico)) {
                // A description filled in by the TipoServicoId lookup also ends up here as a
                // contains match, alongside the id condition.
                sb.Append(String.Format("TipoServico LIKE '%{0}%' AND ", _tipoServico.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_servico)) {
                sb.Append(String.Format("Servico LIKE '%{0}%' AND ", _servico.Replace("'", "''")));
            }

            // _situacao can never be null because its setter replaces null with an empty string,
            // so this comparison is enough.
            if (_situacao != String.Empty) {

                // T expands into a parenthesised pair so the OR does not bind with the
                // neighbouring AND conditions. The comparison is case-sensitive, so a lowercase t
                // is sent as a literal code.
                if (_situacao.Equals("T")) {
                    sb.Append("(Situacao = 'AP' OR Situacao = 'R') AND ");
                } else {
                    // Any other code is matched exactly with =, not LIKE.
                    sb.Append(String.Format("Situacao = '{0}' AND ", _situacao.Replace("'", "''")));
                }

            }

            if (!String.IsNullOrEmpty(_valorLiquido)) {
                sb.Append(String.Format("ValorLiquido LIKE '{0}' AND ", _valorLiquido.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_validadeDia)) {
                sb.Append(String.Format("ValidadeDia LIKE '{0}' AND ", _validadeDia.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_validadeMes)) {
                sb.Append(String.Format("ValidadeMes LIKE '{0}' AND ", _validadeMes.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_dataAberturaDe)) {
                DateTime dataAberturaDe = DateTime.MinValue;
                // On failure TryParse sets the out value to DateTime.MinValue, and the next check
                // uses that to skip the condition. Parsing follows the current culture's date
                // format.
                DateTime.TryParse(_dataAberturaDe, out dataAberturaDe);
                if (dataAberturaDe != DateTime.MinValue) {
                    // The s format writes year-month-day, the letter T, then hour:minute:second.
                    // This sortable form does not depend on culture.
                    sb.Append(String.Format("DataAbertura >= '{0}' AND ", dataAberturaDe.ToString("s")));
                }
            }

            if (!String.IsNullOrEmpty(_dataAberturaAte)) {
                DateTime dataAberturaAte = DateTime.MinValue;
                // Only a successful parse is moved to the end of its day. A date at midnight, plus
                // one day and minus one millisecond, becomes 23:59:59.999 of the same day, which s
                // prints as 23:59:59. A date on the last representable day makes AddDays throw.
                if (DateTime.TryParse(_dataAberturaAte, out dataAberturaAte)) {
                    dataAberturaAte = dataAberturaAte.AddDays(1).AddMilliseconds(-1);
                }
                // A failed parse leaves MinValue, so no upper bound is added.
                if (dataAberturaAte != DateTime.MinValue) {
                    sb.Append(String.Format("DataAbertura <= '{0}' AND ", dataAberturaAte.ToString("s")));
                }
            }

            if (!String.IsNullOrEmpty(_descontoMaximo)) {
                sb.Append(String.Format("DescontoMaximo LIKE '{0}' AND ", _descontoMaximo.Replace("'", "''")));
            }

            // NumeroCIPP and NumerioCIV use contains matches, and the column name NumerioCIV is
            // written exactly as spelled here.
            if (!String.IsNullOrEmpty(_numeroCIPP)) {
                sb.Append(String.Format("NumeroCIPP LIKE '%{0}%' AND ", _numeroCIPP.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_numerioCIV)) {
                sb.Append(String.Format("NumerioCIV LIKE '%{0}%' AND ", _numerioCIV.Replace("'", "''")));
            }

            // This expiry range is used only when VerificadorTela is filled in. Which expiry
            // column it applies to depends on the service type. The condition is added only when
            // the From date parses; the Ate date supplies the end of day as 23:59:59, and an empty
            // or unparsable Ate date leaves the range open at the top.
            if (!String.IsNullOrEmpty(_verificadorTela)) {
                // With no service type selected, a record qualifies when either its CIV or its
                // CIPP expiry falls in the range. The outer parentheses keep that OR from mixing
                // with the surrounding AND conditions.
                if (_tipoServicoId == 0) {
                    DateTime vDe = DateTime.MinValue;
                    // An empty DataVencimentoDe fails to parse and leaves MinValue, so the whole
                    // range below is skipped.
                    DateTime.TryParse(_dataVencimentoDe, out vDe);

                    DateTime vAte = DateTime.MinValue;
                    DateTime.TryParse(_dataVencimentoAte, out vAte);

                    if (vDe != DateTime.MinValue) {
                        // Both placeholders are used twice inside the parentheses, so the CIV and
                        // CIPP halves get identical bounds.
                        sb.Append(String.Format("(VencimentoCiv >= '{0}' AND VencimentoCiv <= '{1}' or VencimentoCipp >= '{0}' AND VencimentoCipp <= '{1}') AND ",
                            vDe.ToString("s"), (vAte == DateTime.MinValue ? DateTime.MaxValue : vAte.AddDays(1).AddSeconds(-1)).ToString("s")));
                    }

                } else if (_tipoServico.Equals("CIPP")) {
                    // Reached only when TipoServicoId is not zero and the TipoServico text, from
                    // the lookup or the property, is exactly CIPP. The range then applies only to
                    // the CIPP expiry column.
                    DateTime vCipDe = DateTime.MinValue;
                    DateTime.TryParse(_dataVencimentoDe, out vCipDe);

                    DateTime vCipAte = DateTime.MinValue;
                    DateTime.TryParse(_dataVencimentoAte, out vCipAte);

                    if (vCipDe != DateTime.MinValue) {
                        sb.Append(String.Format("VencimentoCipp >= '{0}' AND VencimentoCipp <= '{1}' AND ",
                            vCipDe.ToString("s"), (vCipAte == DateTime.MinValue ? DateTime.MaxValue : vCipAte.AddDays(1).AddSeconds(-1)).ToString("s")));
                    }
                } else {
                    // Every other non-zero service type, including one whose description did not
                    // load, uses the CIV expiry column.
                    DateTime vCivDe = DateTime.MinValue;
                    DateTime.TryParse(_dataVencimentoDe, out vCivDe);

                    DateTime vCivAte = DateTime.MinValue;
                    DateTime.TryParse(_dataVencimentoAte, out vCivAte);

                    if (vCivDe != DateTime.MinValue) {
                        sb.Append(String.Format("VencimentoCiv >= '{0}' AND VencimentoCiv <= '{1}' AND ",
                            vCivDe.ToString("s"), (vCivAte == DateTime.MinValue ? DateTime.MaxValue : vCivAte.AddDays(1).AddSeconds(-1)).ToString("s")));
                    }
                }
            }

            // These four field-specific expiry bounds do not depend on VerificadorTela. They are
            // added on top of any range built above, so both sets of conditions must hold.
            if (!String.IsNullOrEmpty(_vencimentoCivDe)) {
                DateTime vencimentoCivDe = DateTime.MinValue;
                DateTime.TryParse(_vencimentoCivDe, out vencimentoCivDe);
                if (vencimentoCivDe != DateTime.MinValue) {
                    sb.Append(String.Format("VencimentoCiv >= '{0}' AND ", vencimentoCivDe.ToString("s")));
                }
            }

            // As with DataAberturaAte, a parsed date is moved to its last millisecond, and an
            // unparsable one adds nothing.
            if (!String.IsNullOrEmpty(_vencimentoCivAte)) {
                DateTime vencimentoCivAte = DateTime.MinValue;
                if (DateTime.TryParse(_vencimentoCivAte, out vencimentoCivAte)) {
                    vencimentoCivAte = vencimentoCivAte.AddDays(1).AddMilliseconds(-1);
                }
                if (vencimentoCivAte != DateTime.MinValue) {
                    sb.Append(String.Format("VencimentoCiv <= '{0}' AND ", vencimentoCivAte.ToString("s")));
                }
            }

            if (!String.IsNullOrEmpty(_vencimentoCippDe)) {
                DateTime vencimentoCippDe = DateTime.MinValue;
                DateTime.TryParse(_vencimentoCippDe, out vencimentoCippDe);
                if (vencimentoCippDe != DateTime.MinValue) {
                    sb.Append(String.Format("VencimentoCipp >= '{0}' AND ", vencimentoCippDe.ToString("s")));
                }
            }

            if (!String.IsNullOrEmpty(_vencimentoCippAte)) {
                DateTime vencimentoCippAte = DateTime.MinValue;
                if (DateTime.TryParse(_vencimentoCippAte, out vencimentoCippAte)) {
                    vencimentoCippAte = vencimentoCippAte.AddDays(1).AddMilliseconds(-1);
                }
                if (vencimentoCippAte != DateTime.MinValue) {
                    sb.Append(String.Format("VencimentoCipp <= '{0}' AND ", vencimentoCippAte.ToString("s")));
                }
            }

            // NF_Numero is matched as a whole value, with no added wildcards, like the exact
            // fields above.
            if (!String.IsNullOrEmpty(_nF_Numero)) {
                sb.Append(String.Format("NF_Numero LIKE '{0}' AND ", _nF_Numero.Replace("'", "''")));
            }

            // The remaining criteria, from Placa through CpfCondutor, all use contains matches
            // with quotes doubled.
            if (!String.IsNullOrEmpty(_placa)) {
                sb.Append(String.Format("Placa LIKE '%{0}%' AND ", _placa.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_chassi)) {
                sb.Append(String.Format("Chassi LIKE '%{0}%' AND ", _chassi.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_renavam)) {
                sb.Append(String.Format("Renavam LIKE '%{0}%' AND ", _renavam.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_marcaModeloVersao)) {
                sb.Append(String.Format("MarcaModeloVersao LIKE '%{0}%' AND ", _marcaModeloVersao.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_tipoVeiculo)) {
                sb.Append(String.Format("TipoVeiculo LIKE '%{0}%' AND ", _tipoVeiculo.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_tipoEquipamento)) {
                sb.Append(String.Format("TipoEquipamento LIKE '%{0}%' AND ", _tipoEquipamento.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_contratante)) {
                sb.Append(String.Format("Contratante LIKE '%{0}%' AND ", _contratante.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_cpfContratante)) {
                sb.Append(String.Format("CpfContratante LIKE '%{0}%' AND ", _cpfContratante.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_proprietario)) {
                sb.Append(String.Format("Proprietario LIKE '%{0}%' AND ", _proprietario.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_cpfProprietario)) {
                sb.Append(String.Format("CpfProprietario LIKE '%{0}%' AND ", _cpfProprietario.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_condutor)) {
                sb.Append(String.Format("Condutor LIKE '%{0}%' AND ", _condutor.Replace("'", "''")));
            }

            if (!String.IsNullOrEmpty(_cpfCondutor)) {
                sb.Append(String.Format("CpfCondutor LIKE '%{0}%' AND ", _cpfCondutor.Replace("'", "''")));
            }

            // _genericFilter is never null because of its setter, so comparing it with
            // String.Empty covers the unset case.
            if (_genericFilter != String.Empty) {
                // The escaped form is kept in a local, so the field keeps the text as entered.
                string genericFilter = _genericFilter.Replace("'", "''");
                // Each column check ends with OR, including the last one. The trailing OR before
                // the closing parenthesis is trimmed after the builder is complete.
                sb.Append("(");
                sb.Append(String.Format("OrdemServicoNumero LIKE '%{0}%' OR ", genericFilter));
                // Inside the group each column keeps its usual match style: contains for text
                // columns, and an exact pattern for values, days, months and NF_Numero.
                sb.Append(String.Format("Valor LIKE '{0}' OR ", genericFilter));
                sb.Append(String.Format("Desconto LIKE '{0}' OR ", genericFilter));
                sb.Append(String.Format("TipoServico LIKE '%{0}%' OR ", genericFilter));
                sb.Append(String.Format("Servico LIKE '%{0}%' OR ", genericFilter));
                // Situacao is a contains match here, while the dedicated Situacao criterion uses
                // equality.
                sb.Append(String.Format("Situacao LIKE '%{0}%' OR ", genericFilter));
                sb.Append(String.Format("ValorLiquido LIKE '{0}' OR ", genericFilter));
                sb.Append(String.Format("ValidadeDia LIKE '{0}' OR ", genericFilter));
                sb.Append(String.Format("ValidadeMes LIKE '{0}' OR ", genericFilter));
                sb.Append(String.Format("DescontoMaximo LIKE '{0}' OR ", genericFilter));
                sb.Append(String.Format("NumeroCIPP LIKE '%{0}%' OR ", genericFilter));
                sb.Append(String.Format("NumerioCIV LIKE '%{0}%' OR ", genericFilter));
                sb.Append(String.Format("NF_Numero LIKE '{0}' OR ", genericFilter));
                sb.Append(String.Format("Placa LIKE '%{0}%' OR ", genericFilter));
                sb.Append(String.Format("Chassi LIKE '%{0}%' OR ", genericFilter));
                sb.Append(String.Format("Renavam LIKE '%{0}%' OR ", genericFilter));
                sb.Append(String.Format("MarcaModeloVersao LIKE '%{0}%' OR ", genericFilter));
                sb.Append(String.Format("TipoVeiculo LIKE '%{0}%' OR ", genericFilter));
                sb.Append(String.Format("TipoEquipamento LIKE '%{0}%' OR ", genericFilter));
                sb.Append(String.Format("Contratante LIKE '%{0}%' OR ", genericFilter));
                sb.Append(String.Format("CpfContratante LIKE '%{0}%' OR ", genericFilter));
                sb.Append(String.Format("Proprietario LIKE '%{0}%' OR ", genericFilter));
                sb.Append(String.Format("CpfProprietario LIKE '%{0}%' OR ", genericFilter));
                sb.Append(String.Format("Condutor LIKE '%{0}%' OR ", genericFilter));
                sb.Append(String.Format("CpfCondutor LIKE '%{0}%' OR ", genericFilter));
                // The group is the last thing added, so when it is present the string ends with a
                // closing parenthesis rather than AND.
                sb.Append(")");
            }

            #endregion

            string result = sb.ToString();
            // Without a generic group the builder ends in a dangling AND, and its five characters
            // are removed; for example Placa LIKE '%ABC%' AND becomes Placa LIKE '%ABC%'. Every
            // appended piece is longer than five characters, so Substring cannot start before the
            // beginning.
            if (result != string.Empty && result.Substring(result.Length - 5, 5) == " AND ") {
                result = result.Remove(result.Length - 5, 5);
            }
            if (result != string.Empty && result.Substring(result.Length - 5, 5) == " OR )") {
                // Removing four characters starting five from the end drops the space, OR and the
                // following space but keeps the parenthesis. So the tail CpfCondutor LIKE '%x%' OR
                // ) becomes CpfCondutor LIKE '%x%').
                result = result.Remove(result.Length - 5, 4);
            }

            // Cached so that the Filter property returns this same text until GetFilter is called
            // again.
            _filter = result;
            return _filter;
        }
        #endregion

        /// <summary>
        /// Fetches the service type list for the current id and copies the first entry's Descricao.
        /// When the list is empty, TipoServico keeps whatever text it already had. The lookup runs
        /// on every id change, including a change back to zero.
        /// </summary>
        private void AtualizarTipoServico() {
            TipoServicoViewListInfo listInfo = TipoServicoViewListInfo.GetById(_tipoServicoId);
            if (listInfo.Count > 0) {
                // Writes the field and not the property, so no PropertyHasChanged is raised for
                // TipoServico.
                _tipoServico = listInfo[0].Descricao;
            }
        }

    }
}
