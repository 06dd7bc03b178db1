/*
 * Holds the criteria of an invoice search and turns them into one filter expression. Each public
 * property is a CSLA-tracked criterion. A Guid criterion counts as unset when it is Guid.Empty,
 * and a string criterion when it is empty. The two date ranges count only while their enable flag
 * is true. GetFilter reads the criteria, appends one condition per set criterion joined with AND,
 * and adds an OR group over several text columns for the generic filter. It then trims the
 * trailing joiner, stores the text in Filter and returns it, so Filter stays empty until GetFilter
 * has run.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Csla;
using Csla.Data;

namespace SIVPP.Library.NotaFiscal
{
    [Serializable()]
    public class NotaFiscalPesquisa :
       Csla.Core.BusinessBase, OtimizaCsla.ISearchBase
    {
        #region Properties

        /// <summary>
        /// Enable flags for the emission and due date ranges. While a flag is false, GetFilter
        /// ignores the matching De/Ate strings even when they hold text.
        /// </summary>
        bool _habilitarPesquisaDataEmissao = false;
        bool _habilitarPesquisaDataVencimento = false;
        /// <summary>
        /// When true, GetFilter adds NotaFiscalAvulsa = 'true'. When false it adds nothing, so the
        /// search then includes invoices of either kind.
        /// </summary>
        bool _notaFiscalAvulsa = false;
        bool _somenteNotasQueReteramPCC = false;

        /// <summary>
        /// Text produced by the last GetFilter call. It is not recomputed on read, so it stays
        /// empty until GetFilter runs and keeps the old text if criteria change afterwards.
        /// </summary>
        string _filter = string.Empty;
        public string Filter
        {
            get { return _filter; }
        }

        /// <summary>
        /// Guid criteria use Guid.Empty to mean "not set". Any other value becomes an exact
        /// equality condition in GetFilter.
        /// </summary>
        Guid _id = Guid.Empty;
        /// <summary>
        /// DataObjectField(true, false) marks the property as a key that is not an identity column,
        /// for anything that reads System.ComponentModel metadata.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            // The setter compares before assigning, so assigning the current value makes no
            // PropertyHasChanged call. Every setter below repeats this pattern.
            set
            {
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        Guid _principal_EmpresasId = Guid.Empty;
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

        Guid _sIVPP_ModelosNotasFiscaisId = Guid.Empty;
        public Guid SIVPP_ModelosNotasFiscaisId
        {
            get { return _sIVPP_ModelosNotasFiscaisId; }
            set
            {
                if (!_sIVPP_ModelosNotasFiscaisId.Equals(value))
                {
                    _sIVPP_ModelosNotasFiscaisId = value;
                    PropertyHasChanged("SIVPP_ModelosNotasFiscaisId");
                }
            }
        }

        Guid _principal_ContatosContratanteId = Guid.Empty;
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

        /// <summary>
        /// String criteria are free text. The setters turn null into an empty string, so Equals
        /// never runs on null and GetFilter's emptiness checks treat null and empty alike.
        /// </summary>
        string _serie = string.Empty;
        public string Serie
        {
            get { return _serie; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_serie.Equals(value))
                {
                    _serie = value;
                    PropertyHasChanged("Serie");
                }
            }
        }

        string _numero = string.Empty;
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

        /// <summary>
        /// Date criteria are kept as text and parsed only inside GetFilter with DateTime.TryParse
        /// under the current culture. Text that does not parse is dropped without any error.
        /// </summary>
        string _dataEmissaoDe = string.Empty;
        public string DataEmissaoDe
        {
            get { return _dataEmissaoDe; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataEmissaoDe.Equals(value))
                {
                    _dataEmissaoDe = value;
                    PropertyHasChanged("DataEmissaoDe");
                }
            }
        }

        string _dataEmissaoAte = string.Empty;
        public string DataEmissaoAte
        {
            get { return _dataEmissaoAte; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataEmissaoAte.Equals(value))
                {
                    _dataEmissaoAte = value;
                    PropertyHasChanged("DataEmissaoAte");
                }
            }
        }

        string _dataVencimentoDe = string.Empty;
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

        string _dataVencimentoAte = string.Empty;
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

        string _condicoesPagamento = string.Empty;
        public string CondicoesPagamento
        {
            get { return _condicoesPagamento; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_condicoesPagamento.Equals(value))
                {
                    _condicoesPagamento = value;
                    PropertyHasChanged("CondicoesPagamento");
                }
            }
        }

        /// <summary>
        /// Numeric-looking criteria such as this one are also text. GetFilter matches them with
        /// LIKE and adds no wildcards, so the parsed value must match the whole column value.
        /// </summary>
        string _valorServicos = string.Empty;
        public string ValorServicos
        {
            get { return _valorServicos; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_valorServicos.Equals(value))
                {
                    _valorServicos = value;
                    PropertyHasChanged("ValorServicos");
                }
            }
        }

        /// <summary>
        /// ISSRetido and the other flag-like criteria below are strings too, so an empty string
        /// means "no condition" rather than false.
        /// </summary>
        string _iSSRetido = string.Empty;
        public string ISSRetido
        {
            get { return _iSSRetido; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_iSSRetido.Equals(value))
                {
                    _iSSRetido = value;
                    PropertyHasChanged("ISSRetido");
                }
            }
        }

        string _valorISS = string.Empty;
        public string ValorISS
        {
            get { return _valorISS; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_valorISS.Equals(value))
                {
                    _valorISS = value;
                    PropertyHasChanged("ValorISS");
                }
            }
        }

        string _retencaoIR = string.Empty;
        public string RetencaoIR
        {
            get { return _retencaoIR; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_retencaoIR.Equals(value))
                {
                    _retencaoIR = value;
                    PropertyHasChanged("RetencaoIR");
                }
            }
        }

        string _retencaoPIS = string.Empty;
        public string RetencaoPIS
        {
            get { return _retencaoPIS; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_retencaoPIS.Equals(value))
                {
                    _retencaoPIS = value;
                    PropertyHasChanged("RetencaoPIS");
                }
            }
        }

        string _retencaoCOFINS = string.Empty;
        public string RetencaoCOFINS
        {
            get { return _retencaoCOFINS; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_retencaoCOFINS.Equals(value))
                {
                    _retencaoCOFINS = value;
                    PropertyHasChanged("RetencaoCOFINS");
                }
            }
        }

        string _retencaoCS = string.Empty;
        public string RetencaoCS
        {
            get { return _retencaoCS; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_retencaoCS.Equals(value))
                {
                    _retencaoCS = value;
                    PropertyHasChanged("RetencaoCS");
                }
            }
        }

        string _retencaoConforme459 = string.Empty;
        public string RetencaoConforme459
        {
            get { return _retencaoConforme459; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_retencaoConforme459.Equals(value))
                {
                    _retencaoConforme459 = value;
                    PropertyHasChanged("RetencaoConforme459");
                }
            }
        }

        string _valorTotal = string.Empty;
        public string ValorTotal
        {
            get { return _valorTotal; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_valorTotal.Equals(value))
                {
                    _valorTotal = value;
                    PropertyHasChanged("ValorTotal");
                }
            }
        }

        string _imprimirDadosBancario = string.Empty;
        public string ImprimirDadosBancario
        {
            get { return _imprimirDadosBancario; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_imprimirDadosBancario.Equals(value))
                {
                    _imprimirDadosBancario = value;
                    PropertyHasChanged("ImprimirDadosBancario");
                }
            }
        }

        string _notaFiscalImpressa = string.Empty;
        public string NotaFiscalImpressa
        {
            get { return _notaFiscalImpressa; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_notaFiscalImpressa.Equals(value))
                {
                    _notaFiscalImpressa = value;
                    PropertyHasChanged("NotaFiscalImpressa");
                }
            }
        }

        string _notaFiscalCancelada = string.Empty;
        public string NotaFiscalCancelada
        {
            get { return _notaFiscalCancelada; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_notaFiscalCancelada.Equals(value))
                {
                    _notaFiscalCancelada = value;
                    PropertyHasChanged("NotaFiscalCancelada");
                }
            }
        }

        string _motivoCancelamento = string.Empty;
        public string MotivoCancelamento
        {
            get { return _motivoCancelamento; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_motivoCancelamento.Equals(value))
                {
                    _motivoCancelamento = value;
                    PropertyHasChanged("MotivoCancelamento");
                }
            }
        }

        string _cpfCnpj = string.Empty;
        public string CpfCnpj
        {
            get { return _cpfCnpj; }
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

        string _nomeRazaoSocial = string.Empty;
        public string NomeRazaoSocial
        {
            get { return _nomeRazaoSocial; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_nomeRazaoSocial.Equals(value))
                {
                    _nomeRazaoSocial = value;
                    PropertyHasChanged("NomeRazaoSocial");
                }
            }
        }

        Guid _ordemServicoId = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid OrdemServicoId
        {
            get { return _ordemServicoId; }
            set
            {
                if (!_ordemServicoId.Equals(value))
                {
                    _ordemServicoId = value;
                    PropertyHasChanged("OrdemServicoId");
                }
            }
        }

        /// <summary>
        /// NumeroOs is searched as a substring, while NumeroSequencialOs below is matched as a
        /// whole value.
        /// </summary>
        string _numeroOs = string.Empty;
        public string NumeroOs
        {
            get { return _numeroOs; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_numeroOs.Equals(value))
                {
                    _numeroOs = value;
                    PropertyHasChanged("NumeroOs");
                }
            }
        }

        string _numeroSequencialOs = string.Empty;
        public string NumeroSequencialOs
        {
            get { return _numeroSequencialOs; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_numeroSequencialOs.Equals(value))
                {
                    _numeroSequencialOs = value;
                    PropertyHasChanged("NumeroSequencialOs");
                }

            }
        }
        
        /// <summary>
        /// Switches the DataEmissaoDe/DataEmissaoAte range on or off without clearing the typed
        /// dates, so turning it back on restores the same range.
        /// </summary>
        public bool HabilitarPesquisaDataEmissao
        {
            get { return _habilitarPesquisaDataEmissao; }
            set
            {
                if (!_habilitarPesquisaDataEmissao.Equals(value))
                {
                    _habilitarPesquisaDataEmissao = value;
                    PropertyHasChanged("HabilitarPesquisaDataEmissao");
                }
            }
        }

        public bool HabilitarPesquisaDataVencimento
        {
            get { return _habilitarPesquisaDataVencimento; }
            set
            {
                if (!_habilitarPesquisaDataVencimento.Equals(value))
                {
                    _habilitarPesquisaDataVencimento = value;
                    PropertyHasChanged("HabilitarPesquisaDataVencimento");
                }
            }
        }

        public bool NotaFiscalAvulsa
        {
            get { return _notaFiscalAvulsa; }
            set
            {
                if (!_notaFiscalAvulsa.Equals(value))
                {
                    _notaFiscalAvulsa = value;
                    PropertyHasChanged("NotaFiscalAvulsa");
                }
            }
        }

        /// <summary>
        /// Email and the two phone fields are substring criteria. They also appear in the generic
        /// OR group, so one typed value can match any of them.
        /// </summary>
        string _email = string.Empty;
        public string Email
        {
            get { return _email; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_email.Equals(value))
                {
                    _email = value;
                    PropertyHasChanged("Email");
                }
            }
        }

        string _telefoneDDD = string.Empty;
        public string TelefoneDDD
        {
            get { return _telefoneDDD; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_telefoneDDD.Equals(value))
                {
                    _telefoneDDD = value;
                    PropertyHasChanged("TelefoneDDD");
                }
            }
        }

        string _telefone = string.Empty;
        public string Telefone
        {
            get { return _telefone; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_telefone.Equals(value))
                {
                    _telefone = value;
                    PropertyHasChanged("Telefone");
                }
            }
        }

        public bool SomenteNotasQueReteramPCC
        {
            get { return _somenteNotasQueReteramPCC; }
            set
            {
                if (!_somenteNotasQueReteramPCC.Equals(value))
                {
                    _somenteNotasQueReteramPCC = value;
                    PropertyHasChanged("SomenteNotasQueReteramPCC");
                }
            }
        }

        /// <summary>
        /// Free text searched across several columns at once in GetFilter. It becomes one
        /// parenthesised OR group at the end of the AND chain.
        /// </summary>
        string _genericFilter = string.Empty;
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

        #endregion

        #region Factory Methods

        /// <summary>
        /// Private, so instances come only from New.
        /// </summary>
        private NotaFiscalPesquisa()
        { /* require use of factory method */ }

        /// <summary>
        /// Returns a search with every criterion unset, so calling GetFilter on it yields an empty
        /// string.
        /// </summary>
        public static NotaFiscalPesquisa New()
        {
            return new NotaFiscalPesquisa();
        }
        #endregion

        #region Buscar Filtro

        /// <summary>
        /// Each set criterion appends "condition AND ", so the built text ends with a joiner that
        /// the steps at the end strip. Text values pass through OtimizaCsla.FilterParser.Parse
        /// before being placed inside quotes. Guids and dates are written directly. The final text
        /// is also saved to Filter.
        /// </summary>
        public string GetFilter()
        {
            System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US");

            StringBuilder _filterBuilder = new StringBuilder();

            // Guid conditions use = with the value quoted in its default hyphenated form.
            if (_id != Guid.Empty)
            {
                _filterBuilder.Append(string.Format("Id = '{0}' AND ", _id));
            }

            if (_principal_EmpresasId != Guid.Empty)
            {
                _filterBuilder.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
            }

            if (_sIVPP_ModelosNotasFiscaisId != Guid.Empty)
            {
                _filterBuilder.Append(string.Format("SIVPP_ModelosNotasFiscaisId = '{0}' AND ", _sIVPP_ModelosNotasFiscaisId));
            }

            if (_principal_ContatosContratanteId != Guid.Empty)
            {
                _filterBuilder.Append(string.Format("Principal_ContatosContratanteId = '{0}' AND ", _principal_ContatosContratanteId));
            }

            // Serie is matched as a substring (wrapped in %), while Numero below gets no added
            // wildcards. The rest of the method keeps the same split between contains-style and
            // whole-value patterns.
            if (!string.IsNullOrEmpty(_serie))
            {
                _filterBuilder.Append(string.Format("Serie LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_serie)));
            }

            if (!string.IsNullOrEmpty(_numero))
            {
                _filterBuilder.Append(string.Format("Numero LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_numero)));
            }

            // The flag gates both ends of the range. With it on, either end may still be left
            // empty to get an open-ended range.
            if (_habilitarPesquisaDataEmissao)
            {
                if (!string.IsNullOrEmpty(_dataEmissaoDe))
                {
                    // TryParse sets the out value to DateTime.MinValue on failure, so the MinValue
                    // check skips unparsable text. Text that parses to MinValue itself is skipped
                    // the same way.
                    DateTime _dateTimeTemp = DateTime.MinValue;
                    DateTime.TryParse(_dataEmissaoDe, out _dateTimeTemp);
                    if (_dateTimeTemp != DateTime.MinValue)
                    {
                        // Format "s" writes the sortable yyyy-MM-ddTHH:mm:ss form, which does not
                        // depend on culture.
                        _filterBuilder.Append(string.Format("DataEmissao >= '{0}' AND ", _dateTimeTemp.ToString("s")));
                    }
                }

                if (!string.IsNullOrEmpty(_dataEmissaoAte))
                {
                    DateTime _dateTimeTemp = DateTime.MinValue;
                    DateTime.TryParse(_dataEmissaoAte, out _dateTimeTemp);
                    if (_dateTimeTemp != DateTime.MinValue)
                    {
                        // The upper bound is moved to the last millisecond of the given day. Date
                        // D at 00:00:00 becomes D 23:59:59.999, which "s" writes as D 23:59:59, so
                        // every row on day D passes "<=". If a time is typed, the bound becomes
                        // one day after that time minus a millisecond.
                        _filterBuilder.Append(string.Format("DataEmissao <= '{0}' AND ", _dateTimeTemp.AddDays(1).AddMilliseconds(-1).ToString("s")));
                    }
                }
            }

            // The due-date range repeats the emission-date logic on DataVencimento, gated by its
            // own enable flag.
            if (_habilitarPesquisaDataVencimento)
            {
                if (!string.IsNullOrEmpty(_dataVencimentoDe))
                {
                    DateTime _dateTimeTemp = DateTime.MinValue;
                    DateTime.TryParse(_dataVencimentoDe, out _dateTimeTemp);
                    if (_dateTimeTemp != DateTime.MinValue)
                    {
                        _filterBuilder.Append(string.Format("DataVencimento >= '{0}' AND ", _dateTimeTemp.ToString("s")));
                    }
                }

                if (!string.IsNullOrEmpty(_dataVencimentoAte))
                {
                    DateTime _dateTimeTemp = DateTime.MinValue;
                    DateTime.TryParse(_dataVencimentoAte, out _dateTimeTemp);
                    if (_dateTimeTemp != DateTime.MinValue)
                    {
                        _filterBuilder.Append(string.Format("DataVencimento <= '{0}' AND ", _dateTimeTemp.AddDays(1).AddMilliseconds(-1).ToString("s")));
                    }
                }
            }

            // CondicoesPagamento and the later free-text fields are contains searches. The value
            // and flag fields between them use whole-value LIKE patterns.
            if (!string.IsNullOrEmpty(_condicoesPagamento))
            {
                _filterBuilder.Append(string.Format("CondicoesPagamento LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_condicoesPagamento)));
            }

            if (!string.IsNullOrEmpty(_valorServicos))
            {
                _filterBuilder.Append(string.Format("ValorServicos LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_valorServicos)));
            }

            if (!string.IsNullOrEmpty(_iSSRetido))
            {
                _filterBuilder.Append(string.Format("ISSRetido LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_iSSRetido)));
            }

            if (!string.IsNullOrEmpty(_valorISS))
            {
                _filterBuilder.Append(string.Format("ValorISS LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_valorISS)));
            }

            if (!string.IsNullOrEmpty(_retencaoIR))
            {
                _filterBuilder.Append(string.Format("RetencaoIR LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_retencaoIR)));
            }

            if (!string.IsNullOrEmpty(_retencaoPIS))
            {
                _filterBuilder.Append(string.Format("RetencaoPIS LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_retencaoPIS)));
            }

            if (!string.IsNullOrEmpty(_retencaoCOFINS))
            {
                _filterBuilder.Append(string.Format("RetencaoCOFINS LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_retencaoCOFINS)));
            }

            if (!string.IsNullOrEmpty(_retencaoCS))
            {
                _filterBuilder.Append(string.Format("RetencaoCS LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_retencaoCS)));
            }

            if (!string.IsNullOrEmpty(_retencaoConforme459))
            {
                _filterBuilder.Append(string.Format("RetencaoConforme459 LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_retencaoConforme459)));
            }

            if (!string.IsNullOrEmpty(_valorTotal))
            {
                _filterBuilder.Append(string.Format("ValorTotal LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_valorTotal)));
            }

            if (!string.IsNullOrEmpty(_imprimirDadosBancario))
            {
                _filterBuilder.Append(string.Format("ImprimirDadosBancario LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_imprimirDadosBancario)));
            }

            if (!string.IsNullOrEmpty(_notaFiscalImpressa))
            {
                _filterBuilder.Append(string.Format("NotaFiscalImpressa LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_notaFiscalImpressa)));
            }

            if (!string.IsNullOrEmpty(_notaFiscalCancelada))
            {
                _filterBuilder.Append(string.Format("NotaFiscalCancelada LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_notaFiscalCancelada)));
            }

            if (!string.IsNullOrEmpty(_motivoCancelamento))
            {
                _filterBuilder.Append(string.Format("MotivoCancelamento LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_motivoCancelamento)));
            }

            if (!string.IsNullOrEmpty(_cpfCnpj))
            {
                _filterBuilder.Append(string.Format("CpfCnpj LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_cpfCnpj)));
            }

            if (!string.IsNullOrEmpty(_nomeRazaoSocial))
            {
                _filterBuilder.Append(string.Format("NomeRazaoSocial LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_nomeRazaoSocial)));
            }

            // The position of a condition in this sequence changes only its order in the output
            // text, not its meaning, since every condition is ANDed.
            if (_ordemServicoId != Guid.Empty)
            {
                _filterBuilder.Append(string.Format("OrdemServicoId = '{0}' AND ", _ordemServicoId));
            }

            if (!string.IsNullOrEmpty(_numeroOs))
            {
                _filterBuilder.Append(string.Format("NumeroOs LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_numeroOs)));
            }

            if (!string.IsNullOrEmpty(_numeroSequencialOs))
            {
                _filterBuilder.Append(string.Format("NumeroSequencialOs LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_numeroSequencialOs)));
            }
            
            // String.Format gets no arguments here, so the literal is appended unchanged.
            if (_notaFiscalAvulsa)
            {
                _filterBuilder.Append(string.Format("NotaFiscalAvulsa = 'true' AND "));                
            }

            #region Email + Telefone

            if (!string.IsNullOrEmpty(_email))
            {
                _filterBuilder.Append(string.Format("Email LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_email)));
            }

            if (!string.IsNullOrEmpty(_telefoneDDD))
            {
                _filterBuilder.Append(string.Format("TelefoneDDD LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_telefoneDDD)));
            }

            if (!string.IsNullOrEmpty(_telefone))
            {
                _filterBuilder.Append(string.Format("Telefone LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_telefone)));
            }

            #endregion

            // Comparing with string.Empty is enough because the setter never stores null.
            if (_genericFilter != string.Empty)
            {
                // The parsed form is kept in a local, so the field keeps the text as entered.
                string genericFilter = OtimizaCsla.FilterParser.Parse(_genericFilter);

                // The OR group opens after any AND conditions, so a full filter reads like "A AND
                // B AND (X OR Y)". Nothing is appended after the group.
                _filterBuilder.Append("(");

                // Nine columns are searched, each with the same contains or whole-value pattern as
                // its single-field criterion. Every line ends in " OR ", so the closed group ends
                // in " OR )".
                _filterBuilder.Append(string.Format("Serie LIKE '%{0}%' OR ", genericFilter));
                _filterBuilder.Append(string.Format("Numero LIKE '{0}' OR ", genericFilter));
                _filterBuilder.Append(string.Format("ValorServicos LIKE '{0}' OR ", genericFilter));
                _filterBuilder.Append(string.Format("ValorTotal LIKE '{0}' OR ", genericFilter));
                _filterBuilder.Append(string.Format("CpfCnpj LIKE '%{0}%' OR ", genericFilter));
                _filterBuilder.Append(string.Format("NomeRazaoSocial LIKE '%{0}%' OR ", genericFilter));
                _filterBuilder.Append(string.Format("Email LIKE '%{0}%' OR ", genericFilter));
                _filterBuilder.Append(string.Format("TelefoneDDD LIKE '%{0}%' OR ", genericFilter));
                _filterBuilder.Append(string.Format("Telefone LIKE '%{0}%' OR ", genericFilter));

                _filterBuilder.Append(")");
            }

            // Remove the trailing " AND ".
            string _filterString = _filterBuilder.ToString();
            // The AND check must run first. Without a generic filter the text ends in " AND " and
            // loses those five characters; with one it ends in " OR )" and this check does
            // nothing. Example: only Serie = A gives "Serie LIKE '%A%' AND ", trimmed to "Serie
            // LIKE '%A%'". An empty builder skips both checks.
            if (_filterString != string.Empty && _filterString.Substring(_filterString.Length - 5, 5) == " AND ")
            {
                _filterString = _filterString.Remove(_filterString.Length - 5, 5);
            }

            // Remove the trailing " OR " before the closing parenthesis.
            if (_filterString != string.Empty && _filterString.Substring(_filterString.Length - 5, 5) == " OR )")
            {
                // Four characters are removed starting five from the end, which drops " OR " and
                // keeps ")". For example "... Telefone LIKE '%x%' OR )" becomes "... Telefone LIKE
                // '%x%')".
                _filterString = _filterString.Remove(_filterString.Length - 5, 4);
            }

            // Caches the text so Filter returns it until the next GetFilter call.
            _filter = _filterString;

            return _filter;
        }

        #endregion

    }
}
