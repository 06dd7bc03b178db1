/*
 * Collects inspection search criteria in typed fields and turns them into one text filter of
 * column comparisons joined by AND. Each setter normalizes its input and calls PropertyHasChanged
 * only when the stored value really changes, so CSLA change tracking fires once per actual edit.
 * Null strings become empty, and some values are also trimmed. GetFilter reads every backing field
 * and emits a clause only for the criteria that are set. It then strips the trailing connector and
 * stores the result behind Filter. Instances come from New, and Filter reflects only the most
 * recent GetFilter call.
 */
using System;
using Csla;
using Csla.Data;
using System.ComponentModel;
using TalberiaCsla;
using System.Text;

namespace SIVPP.Library.Inspecoes
{
    /// <summary>
    /// Parametros de pesquisa das inspeções.
    /// </summary>
    [Serializable]
    public class InspecaoPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region Propriedades
        /// <summary>
        /// Written only by GetFilter; until that method runs, Filter stays empty even if criteria
        /// have been set.
        /// </summary>
        private string _filter = string.Empty;
        /// <summary>
        /// Propriedade de filtro
        /// </summary>
        public string Filter
        {
            // Cached result only: it is not rebuilt when a criterion changes afterwards, so call
            // GetFilter again after edits before reading it.
            get { return _filter; }
        }

        /// <summary>
        /// Left at Guid.Empty, this criterion is skipped by GetFilter; any other value becomes an
        /// exact equality clause on the Id column.
        /// </summary>
        private Guid _id = Guid.Empty;
        /// <summary>
        /// Propriedade Id
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            set
            {
                // The comparison comes first so that assigning the current value neither marks the
                // object dirty nor raises a notification.
                if (!_id.Equals(value))
                {
                    _id = value;
                    // CSLA hook that marks the object as changed and raises PropertyChanged for
                    // this name; the string must match the property name or bound controls won't
                    // refresh.
                    PropertyHasChanged("Id");
                }
            }
        }

        /// <summary>
        /// Same compare, store and notify pattern as Id; GetFilter turns a non-empty value into an
        /// exact match on the column of the same name.
        /// </summary>
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;
        /// <summary>
        /// Propriedade SIVPP_OrdensServicoId
        /// </summary>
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

        private Guid _sIVPP_OrdemServicoItemId = Guid.Empty;
        /// <summary>
        /// Propriedade SIVPP_OrdemServicoItemId
        /// </summary>
        public Guid SIVPP_OrdemServicoItemId
        {
            get { return _sIVPP_OrdemServicoItemId; }
            set
            {
                if (!_sIVPP_OrdemServicoItemId.Equals(value))
                {
                    _sIVPP_OrdemServicoItemId = value;
                    PropertyHasChanged("SIVPP_OrdemServicoItemId");
                }
            }
        }

        private Guid _sIVPP_UsuarioConclusaoId = Guid.Empty;
        /// <summary>
        /// Propriedade SIVPP_UsuarioConclusaoId
        /// </summary>
        public Guid SIVPP_UsuarioConclusaoId
        {
            get { return _sIVPP_UsuarioConclusaoId; }
            set
            {
                if (!_sIVPP_UsuarioConclusaoId.Equals(value))
                {
                    _sIVPP_UsuarioConclusaoId = value;
                    PropertyHasChanged("SIVPP_UsuarioConclusaoId");
                }
            }
        }

        private Guid _sIVPP_UsuarioAberturaId = Guid.Empty;
        /// <summary>
        /// Propriedade SIVPP_UsuarioAberturaId
        /// </summary>
        public Guid SIVPP_UsuarioAberturaId
        {
            get { return _sIVPP_UsuarioAberturaId; }
            set
            {
                if (!_sIVPP_UsuarioAberturaId.Equals(value))
                {
                    _sIVPP_UsuarioAberturaId = value;
                    PropertyHasChanged("SIVPP_UsuarioAberturaId");
                }
            }
        }

        /// <summary>
        /// Like the other Guid criteria, it is matched by equality and ignored while it is
        /// Guid.Empty.
        /// </summary>
        private Guid _principal_EmpresasId = Guid.Empty;
        /// <summary>
        /// Propriedade Principal_EmpresasId
        /// </summary>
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

        /// <summary>
        /// Held as text, not DateTime. GetFilter parses it with DateTime.TryParse under the current
        /// culture and ignores it when parsing fails. An unparsable entry is therefore dropped
        /// without any error here.
        /// </summary>
        private string _aberturaDataHoraDe = string.Empty;
        /// <summary>
        /// Propriedade AberturaDataHoraDe
        /// </summary>
        public string AberturaDataHoraDe
        {
            get { return _aberturaDataHoraDe; }
            set
            {
                // Null is stored as empty so the Equals call below and the IsNullOrEmpty checks in
                // GetFilter never meet a null.
                if (value == null)
                    value = string.Empty;
                if (!_aberturaDataHoraDe.Equals(value))
                {
                    _aberturaDataHoraDe = value;
                    PropertyHasChanged("AberturaDataHoraDe");
                }
            }
        }

        /// <summary>
        /// Upper bound of the opening range; GetFilter extends a parsed value by one day minus one
        /// millisecond so the whole entered day counts.
        /// </summary>
        private string _aberturaDataHoraAte = string.Empty;
        /// <summary>
        /// Propriedade AberturaDataHoraAte
        /// </summary>
        public string AberturaDataHoraAte
        {
            get { return _aberturaDataHoraAte; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_aberturaDataHoraAte.Equals(value))
                {
                    _aberturaDataHoraAte = value;
                    PropertyHasChanged("AberturaDataHoraAte");
                }
            }
        }

        private string _conclusaoDataHoraDe = string.Empty;
        /// <summary>
        /// Propriedade ConclusaoDataHoraDe
        /// </summary>
        public string ConclusaoDataHoraDe
        {
            get { return _conclusaoDataHoraDe; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_conclusaoDataHoraDe.Equals(value))
                {
                    _conclusaoDataHoraDe = value;
                    PropertyHasChanged("ConclusaoDataHoraDe");
                }
            }
        }

        private string _conclusaoDataHoraAte = string.Empty;
        /// <summary>
        /// Propriedade ConclusaoDataHoraAte
        /// </summary>
        public string ConclusaoDataHoraAte
        {
            get { return _conclusaoDataHoraAte; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_conclusaoDataHoraAte.Equals(value))
                {
                    _conclusaoDataHoraAte = value;
                    PropertyHasChanged("ConclusaoDataHoraAte");
                }
            }
        }

        /// <summary>
        /// Matched with LIKE '%...%' in GetFilter, so any stored situation containing this text
        /// qualifies.
        /// </summary>
        private string _situacao = string.Empty;
        /// <summary>
        /// Propriedade Situacao
        /// </summary>
        public string Situacao
        {
            get { return _situacao; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_situacao.Equals(value))
                {
                    _situacao = value;
                    PropertyHasChanged("Situacao");
                }
            }
        }

        private string _tipoServico = string.Empty;
        /// <summary>
        /// Propriedade TipoServico
        /// </summary>
        public string TipoServico
        {
            get { return _tipoServico; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_tipoServico.Equals(value))
                {
                    _tipoServico = value;
                    PropertyHasChanged("TipoServico");
                }
            }
        }

        /// <summary>
        /// Substring criterion: GetFilter wraps the parsed text in % wildcards rather than
        /// requiring an exact number.
        /// </summary>
        private string _numeroCIV = string.Empty;
        /// <summary>
        /// Propriedade NumeroCIV
        /// </summary>
        public string NumeroCIV
        {
            get { return _numeroCIV; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_numeroCIV.Equals(value))
                {
                    _numeroCIV = value;
                    PropertyHasChanged("NumeroCIV");
                }
            }
        }

        private string _numeroCIPP = string.Empty;
        /// <summary>
        /// Propriedade NumeroCIPP
        /// </summary>
        public string NumeroCIPP
        {
            get { return _numeroCIPP; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_numeroCIPP.Equals(value))
                {
                    _numeroCIPP = value;
                    PropertyHasChanged("NumeroCIPP");
                }
            }
        }

        /// <summary>
        /// This and the following document and report fields are trimmed before comparison, so " X
        /// " and "X" are stored as the same value and outer spaces never reach the filter.
        /// </summary>
        private string _documentoEmitidoWS = string.Empty;
        /// <summary>
        /// Propriedade DocumentoEmitidoWS
        /// </summary>
        public string DocumentoEmitidoWS
        {
            get { return _documentoEmitidoWS; }
            set
            {
                if (value == null)
                    value = string.Empty;
                // Trimming happens before the equality test, so a value differing only in
                // surrounding spaces raises no change.
                value = value.Trim();
                if (!_documentoEmitidoWS.Equals(value))
                {
                    _documentoEmitidoWS = value;
                    PropertyHasChanged("DocumentoEmitidoWS");
                }
            }
        }

        /// <summary>
        /// Lower bound of the document emission range; it follows the same parsing rules as the
        /// opening and conclusion dates.
        /// </summary>
        private string _documentoEmitidoDataHoraDe = string.Empty;
        /// <summary>
        /// Propriedade DocumentoEmitidoDataHoraDe
        /// </summary>
        public string DocumentoEmitidoDataHoraDe
        {
            get { return _documentoEmitidoDataHoraDe; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!_documentoEmitidoDataHoraDe.Equals(value))
                {
                    _documentoEmitidoDataHoraDe = value;
                    PropertyHasChanged("DocumentoEmitidoDataHoraDe");
                }
            }
        }

        private string _documentoEmitidoDataHoraAte = string.Empty;
        /// <summary>
        /// Propriedade DocumentoEmitidoDataHoraAte
        /// </summary>
        public string DocumentoEmitidoDataHoraAte
        {
            get { return _documentoEmitidoDataHoraAte; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!_documentoEmitidoDataHoraAte.Equals(value))
                {
                    _documentoEmitidoDataHoraAte = value;
                    PropertyHasChanged("DocumentoEmitidoDataHoraAte");
                }
            }
        }

        /// <summary>
        /// Searched with LIKE in GetFilter, so a partial report number also matches.
        /// </summary>
        private string _laudoNumero = string.Empty;
        /// <summary>
        /// Propriedade LaudoNumero
        /// </summary>
        public string LaudoNumero
        {
            get { return _laudoNumero; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!_laudoNumero.Equals(value))
                {
                    _laudoNumero = value;
                    PropertyHasChanged("LaudoNumero");
                }
            }
        }

        private string _laudoDigitoVerificador = string.Empty;
        /// <summary>
        /// Propriedade LaudoDigitoVerificador
        /// </summary>
        public string LaudoDigitoVerificador
        {
            get { return _laudoDigitoVerificador; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!_laudoDigitoVerificador.Equals(value))
                {
                    _laudoDigitoVerificador = value;
                    PropertyHasChanged("LaudoDigitoVerificador");
                }
            }
        }

        /// <summary>
        /// Compared by equality, not LIKE, in GetFilter, so it must hold the exact stored value.
        /// </summary>
        private string _aprovado = string.Empty;
        /// <summary>
        /// Propriedade Aprovado
        /// </summary>
        public string Aprovado
        {
            get { return _aprovado; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_aprovado.Equals(value))
                {
                    _aprovado = value;
                    PropertyHasChanged("Aprovado");
                }
            }
        }

        /// <summary>
        /// GetFilter neither parses nor quotes this text. It is placed right after the column name,
        /// so it must carry its own operator and operand, for example "= 'A'" or "IN ('A','B')".
        /// </summary>
        private string _situacaoServico = string.Empty;
        /// <summary>
        /// Propriedade SituacaoServico
        /// </summary>
        public string SituacaoServico
        {
            get { return _situacaoServico; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_situacaoServico.Equals(value))
                {
                    _situacaoServico = value;
                    PropertyHasChanged("SituacaoServico");
                }
            }
        }

        /// <summary>
        /// Matched by equality after FilterParser.Parse, in the same way as DocumentoEmitidoWS.
        /// </summary>
        private string _pendenteCancelamentoWS = string.Empty;
        /// <summary>
        /// Propriedade PendenteCancelamentoWS
        /// </summary>
        public string PendenteCancelamentoWS
        {
            get { return _pendenteCancelamentoWS; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_pendenteCancelamentoWS.Equals(value))
                {
                    _pendenteCancelamentoWS = value;
                    PropertyHasChanged("PendenteCancelamentoWS");
                }
            }
        }

        /// <summary>
        /// Free text searched in four text columns at once. GetFilter wraps those alternatives in
        /// parentheses and appends them after all other clauses.
        /// </summary>
        private string _genericFilter = string.Empty;
        /// <summary>
        /// Propriedade GenericFilter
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

        #region Construtores

        /// <summary>
        /// Construtor sem parametros
        /// </summary>
        private InspecaoPesquisa() { }

        #endregion

        #region Metodos

        /// <summary>
        /// Metodo para instanciacao de nova instancia de parametros de pesquisa
        /// </summary>
        /// <returns></returns>
        public static InspecaoPesquisa New()
        {
            // The only way to create an instance from outside, since the constructor is private;
            // every criterion starts empty or Guid.Empty.
            return new InspecaoPesquisa();
        }

        /// <summary>
        /// Metodo que organiza os parametros de pesquisa para preencher o filtro
        /// </summary>
        /// <returns></returns>
        public string GetFilter()
        {
            // Clauses are appended in a fixed order, each ending in " AND " so the next one can
            // follow. Only the final connector is removed at the end.
            StringBuilder strbldFiltro = new StringBuilder();

            // With only Id and Aprovado set, the builder holds "Id = '...' AND Aprovado = '...'
            // AND " before the trailing " AND " is cut.
            if (_id != Guid.Empty)
            {
                strbldFiltro.Append(string.Format("Id = '{0}' AND ",
                    _id));
            }

            if (_sIVPP_OrdensServicoId != Guid.Empty)
            {
                strbldFiltro.Append(string.Format("SIVPP_OrdensServicoId = '{0}' AND ",
                    _sIVPP_OrdensServicoId));
            }

            if (_sIVPP_OrdemServicoItemId != Guid.Empty)
            {
                strbldFiltro.Append(string.Format("SIVPP_OrdemServicoItemId = '{0}' AND ",
                    _sIVPP_OrdemServicoItemId));
            }

            if (_sIVPP_UsuarioConclusaoId != Guid.Empty)
            {
                strbldFiltro.Append(string.Format("SIVPP_UsuarioConclusaoId = '{0}' AND ",
                    _sIVPP_UsuarioConclusaoId));
            }

            if (_sIVPP_UsuarioAberturaId != Guid.Empty)
            {
                strbldFiltro.Append(string.Format("SIVPP_UsuarioAberturaId = '{0}' AND ",
                    _sIVPP_UsuarioAberturaId));
            }

            if (_principal_EmpresasId != Guid.Empty)
            {
                strbldFiltro.Append(string.Format("Principal_EmpresasId = '{0}' AND ",
                    _principal_EmpresasId));
            }

            // The value goes through FilterParser.Parse before being placed inside quotes; the
            // same holds for every text criterion below except SituacaoServico.
            if (!string.IsNullOrEmpty(_aprovado))
            {
                strbldFiltro.Append(string.Format("Aprovado = '{0}' AND ",
                    FilterParser.Parse(_aprovado)));
            }

            // Shared by all six date criteria. Each block that reads it calls TryParse first,
            // which overwrites it, so a value from an earlier block never carries into a later
            // one.
            DateTime dtTemp = DateTime.MinValue;
            if (!string.IsNullOrEmpty(_aberturaDataHoraDe))
            {
                // A value that parses to DateTime.MinValue is treated as unset and produces no
                // clause.
                if (DateTime.TryParse(_aberturaDataHoraDe, out dtTemp))
                {
                    if (dtTemp != DateTime.MinValue)
                    {
                        // Format "s" gives the culture-independent sortable pattern
                        // yyyy-MM-ddTHH:mm:ss, so the filter text does not vary with locale;
                        // milliseconds are not written.
                        strbldFiltro.Append(string.Format("AberturaDataHora >= '{0}' AND ",
                                                          dtTemp.ToString("s")));
                    }
                }
            }

            if (!string.IsNullOrEmpty(_aberturaDataHoraAte))
            {
                // On a failed parse, TryParse sets dtTemp to DateTime.MinValue, which the check
                // below rejects, so no clause is added.
                if (DateTime.TryParse(_aberturaDataHoraAte, out dtTemp))
                {
                    // A date typed without a time parses as midnight and becomes 23:59:59.999 of
                    // that day, making the bound cover the whole day. A value carrying a time,
                    // such as 10:00, becomes 09:59:59.999 of the next day. AddDays throws
                    // ArgumentOutOfRangeException when the parsed value lies within a day of
                    // DateTime.MaxValue.
                    dtTemp = dtTemp.AddDays(1).AddMilliseconds(-1);
                }

                if (dtTemp != DateTime.MinValue)
                {
                    // Because format "s" has no fraction, a midnight input is written as 23:59:59.
                    strbldFiltro.Append(string.Format("AberturaDataHora <= '{0}' AND ",
                                                      dtTemp.ToString("s")));
                }
            }

            // Same rules as the opening range, applied to ConclusaoDataHora.
            if (!string.IsNullOrEmpty(_conclusaoDataHoraDe))
            {
                if (DateTime.TryParse(_conclusaoDataHoraDe, out dtTemp))
                {
                    if (dtTemp != DateTime.MinValue)
                    {
                        strbldFiltro.Append(string.Format("ConclusaoDataHora >= '{0}' AND ",
                                                          dtTemp.ToString("s")));
                    }
                }
            }

            if (!string.IsNullOrEmpty(_conclusaoDataHoraAte))
            {
                if (DateTime.TryParse(_conclusaoDataHoraAte, out dtTemp))
                {
                    dtTemp = dtTemp.AddDays(1).AddMilliseconds(-1);
                }

                if (dtTemp != DateTime.MinValue)
                {
                    strbldFiltro.Append(string.Format("ConclusaoDataHora <= '{0}' AND ",
                                                      dtTemp.ToString("s")));
                }
            }

            // Substring match: the parsed text sits between % wildcards, so "12" matches any
            // situation containing 12.
            if (!string.IsNullOrEmpty(_situacao))
            {
                strbldFiltro.Append(string.Format("Situacao LIKE '%{0}%' AND ",
                FilterParser.Parse(_situacao)));
            }

            if (!string.IsNullOrEmpty(_tipoServico))
            {
                strbldFiltro.Append(string.Format("TipoServico LIKE '%{0}%' AND ",
                FilterParser.Parse(_tipoServico)));
            }

            if (!string.IsNullOrEmpty(_numeroCIV))
            {
                strbldFiltro.Append(string.Format("NumeroCIV LIKE '%{0}%' AND ",
                FilterParser.Parse(_numeroCIV)));
            }

            if (!string.IsNullOrEmpty(_numeroCIPP))
            {
                strbldFiltro.Append(string.Format("NumeroCIPP LIKE '%{0}%' AND ",
                FilterParser.Parse(_numeroCIPP)));
            }

            // Exact match, unlike the LIKE clauses around it; the setter has already trimmed the
            // value.
            if (!string.IsNullOrEmpty(_documentoEmitidoWS))
            {
                strbldFiltro.Append(string.Format("DocumentoEmitidoWS = '{0}' AND ",
                FilterParser.Parse(_documentoEmitidoWS)));
            }

            if (!string.IsNullOrEmpty(_pendenteCancelamentoWS))
            {
                strbldFiltro.Append(string.Format("PendenteCancelamentoWS = '{0}' AND ",
                FilterParser.Parse(_pendenteCancelamentoWS)));
            }

            // The emission range follows the same parse, MinValue and end-of-day rules as the
            // opening and conclusion ranges.
            if (!string.IsNullOrEmpty(_documentoEmitidoDataHoraDe))
            {
                if (DateTime.TryParse(_documentoEmitidoDataHoraDe, out dtTemp))
                {
                    if (dtTemp != DateTime.MinValue)
                    {
                        strbldFiltro.Append(string.Format("DocumentoEmitidoDataHora >= '{0}' AND ",
                                                          dtTemp.ToString("s")));
                    }
                }
            }

            if (!string.IsNullOrEmpty(_documentoEmitidoDataHoraAte))
            {
                if (DateTime.TryParse(_documentoEmitidoDataHoraAte, out dtTemp))
                {
                    dtTemp = dtTemp.AddDays(1).AddMilliseconds(-1);
                }

                if (dtTemp != DateTime.MinValue)
                {
                    strbldFiltro.Append(string.Format("DocumentoEmitidoDataHora <= '{0}' AND ",
                                                      dtTemp.ToString("s")));
                }
            }

            if (!string.IsNullOrEmpty(_laudoNumero))
            {
                strbldFiltro.Append(string.Format("LaudoNumero LIKE '%{0}%' AND ",
               FilterParser.Parse(_laudoNumero)));
            }

            if (!string.IsNullOrEmpty(_laudoDigitoVerificador))
            {
                strbldFiltro.Append(string.Format("LaudoDigitoVerificador LIKE '%{0}%' AND ",
                FilterParser.Parse(_laudoDigitoVerificador)));
            }

            // Inserted verbatim, with no quotes and no FilterParser.Parse call; the property must
            // already hold operator and operand.
            if (!string.IsNullOrEmpty(_situacaoServico))
            {
                strbldFiltro.Append(string.Format("SituacaoServico {0} AND ",
            _situacaoServico));
            }

            // The setter turns null into empty, so comparing with String.Empty is enough here.
            if (_genericFilter != String.Empty)
            {
                // Parsed once and reused in all four alternatives.
                string genericFilter = FilterParser.Parse(_genericFilter);

                // The group is added last and without a trailing " AND ", so earlier clauses read
                // "... AND (Situacao LIKE ... OR ...)" and the AND applies to the whole group.
                strbldFiltro.Append("(");
                strbldFiltro.Append(string.Format("Situacao LIKE '%{0}%' OR ",
                genericFilter));
                strbldFiltro.Append(string.Format("TipoServico LIKE '%{0}%' OR ",
                genericFilter));
                strbldFiltro.Append(string.Format("NumeroCIV LIKE '%{0}%' OR ",
                genericFilter));
                strbldFiltro.Append(string.Format("NumeroCIPP LIKE '%{0}%' OR ",
                genericFilter));
                // Before cleanup the group ends with " OR )", which the second check below reduces
                // to ")".
                strbldFiltro.Append(")");
            }

            // With no criterion set, the builder is empty and an empty string is returned. The
            // emptiness tests below also keep Substring from running on empty text.
            string strFiltro = strbldFiltro.ToString();

            // Drops the connector left by the last AND clause. When the generic group was
            // appended, the text ends in ")" and this check does nothing.
            if (strFiltro != string.Empty && strFiltro.Substring(strFiltro.Length - 5, 5) == " AND ")
                strFiltro = strFiltro.Remove(strFiltro.Length - 5, 5);

            // Removes four characters starting five from the end, that is " OR ", while keeping
            // ")": "...NumeroCIPP LIKE '%x%' OR )" becomes "...NumeroCIPP LIKE '%x%')". At most
            // one of the two checks applies, since the first needs a final space and this one a
            // final ")".
            if (strFiltro != string.Empty && strFiltro.Substring(strFiltro.Length - 5, 5) == " OR )")
                strFiltro = strFiltro.Remove(strFiltro.Length - 5, 4);

            // Cached so that Filter returns this same text until the next call.
            _filter = strFiltro;
            return _filter;
        }
        #endregion
    }
}
