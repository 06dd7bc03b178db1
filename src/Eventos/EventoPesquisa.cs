/*
 * Collects search criteria for events and turns them into SQL condition text for the filter
 * argument of EventoViewListInfo.Get, which places it after WHERE. Each string setter turns null
 * into an empty string, and every setter raises a change notice only when the value really
 * differs. GetFilter reads the backing fields and adds one clause for each filled criterion,
 * joined with AND. It then appends an optional OR group that matches GenericFilter against the
 * text columns and trims the trailing connector. The result is cached in Filter, so Filter is
 * empty until GetFilter runs and ignores later edits until it runs again.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using Csla;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;
using SIVPP.Mensagens;

namespace SIVPP.Library.Eventos
{
    /// <summary>
    /// Object para obter dados do filtro usado para busca e consulta de Eventos.
    /// </summary>
    [Serializable]
    public class EventoPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        /// <summary>
        /// Obtém o filtro de pesquisa para ser consumido pelo método de Get.
        /// </summary>
        public string Filter
        {
            // Returns the text built by the most recent GetFilter call. It is not rebuilt when a
            // criterion changes, so call GetFilter again after editing the object.
            get { return _filter; }
        }

        /// <summary>
        /// Written only by GetFilter.
        /// </summary>
        private string _filter = string.Empty;

        /// <summary>
        /// Obtém ou define a propriedade Id do filtro de pesquisa.
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            set
            {
                // Assigning the same Guid again does nothing, so the object is not marked as
                // changed.
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        /// <summary>
        /// Guid.Empty means no Id criterion, and GetFilter leaves Id out of the condition.
        /// </summary>
        private Guid _id = Guid.Empty;

        /// <summary>
        /// Obtém ou define a propriedade EmpresaId do filtro de pesquisa.
        /// </summary>
        public Guid EmpresaId
        {
            get { return _empresaId; }
            set
            {
                if (!_empresaId.Equals(value))
                {
                    _empresaId = value;
                    PropertyHasChanged("EmpresaId");
                }
            }
        }

        /// <summary>
        /// Guid.Empty leaves the company out. Any other value matches rows of that company and also
        /// rows with no company.
        /// </summary>
        private Guid _empresaId = Guid.Empty;

        /// <summary>
        /// Valor usado como filtro de pesquisa para a propriedade ComputadorOrigem.
        /// </summary>
        public string ComputadorOrigem
        {
            get { return _computadorOrigem; }
            set
            {
                // Null is stored as an empty string. The Equals call on the current value and the
                // empty checks in GetFilter then always work on a non-null string. The same
                // pattern is used in every string setter below.
                if (value == null) value = string.Empty;
                // The change notice is raised only when the text differs, so setting the same
                // value twice marks nothing as changed.
                if (!_computadorOrigem.Equals(value))
                {
                    _computadorOrigem = value;
                    PropertyHasChanged("ComputadorOrigem");
                }
            }
        }

        private string _computadorOrigem = string.Empty;

        /// <summary>
        /// Valor usado como filtro de pesquisa para a propriedade DataHoraOcorrencia de.
        /// </summary>
        public string DataHoraOcorrenciaDe
        {
            get { return _dataHoraOcorrenciaDe; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataHoraOcorrenciaDe.Equals(value))
                {
                    _dataHoraOcorrenciaDe = value;
                    PropertyHasChanged("DataHoraOcorrenciaDe");
                }
            }
        }

        /// <summary>
        /// Defaults to today's date in the current culture's short format. DateTime.TryParse in
        /// GetFilter reads it back with the same culture, so a new object searches from today's
        /// midnight.
        /// </summary>
        private string _dataHoraOcorrenciaDe = Otimiza.InternalDateTime.Now.ToShortDateString();

        /// <summary>
        /// Valor usado como filtro de pesquisa para a propriedade DataHoraOcorrencia até.
        /// </summary>
        public string DataHoraOcorrenciaAte
        {
            get { return _dataHoraOcorrenciaAte; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataHoraOcorrenciaAte.Equals(value))
                {
                    _dataHoraOcorrenciaAte = value;
                    PropertyHasChanged("DataHoraOcorrenciaAte");
                }
            }
        }

        /// <summary>
        /// Also defaults to today. GetFilter widens this bound to the end of that day, so the
        /// default range covers the current day.
        /// </summary>
        private string _dataHoraOcorrenciaAte = Otimiza.InternalDateTime.Now.ToShortDateString();

        /// <summary>
        /// Valor usado como filtro de pesquisa para a propriedade Descricao.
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

        private string _descricao = string.Empty;

        /// <summary>
        /// Valor usado como filtro de pesquisa para a propriedade Exception.
        /// </summary>
        public string Exception
        {
            get { return _exception; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_exception.Equals(value))
                {
                    _exception = value;
                    PropertyHasChanged("Exception");
                }
            }
        }

        private string _exception = string.Empty;

        /// <summary>
        /// Valor usado como filtro de pesquisa para a propriedade Metodo.
        /// </summary>
        public string Metodo
        {
            get { return _metodo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_metodo.Equals(value))
                {
                    _metodo = value;
                    PropertyHasChanged("Metodo");
                }
            }
        }

        private string _metodo = string.Empty;

        /// <summary>
        /// Valor usado como filtro de pesquisa para a propriedade Operacao.
        /// </summary>
        public string Operacao
        {
            get { return _operacao; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_operacao.Equals(value))
                {
                    _operacao = value;
                    PropertyHasChanged("Operacao");
                }
            }
        }

        private string _operacao = string.Empty;

        /// <summary>
        /// Valor usado como filtro de pesquisa para a propriedade StackTrace.
        /// </summary>
        public string StackTrace
        {
            get { return _stackTrace; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_stackTrace.Equals(value))
                {
                    _stackTrace = value;
                    PropertyHasChanged("StackTrace");
                }
            }
        }

        private string _stackTrace = string.Empty;

        /// <summary>
        /// Valor usado como filtro de pesquisa para a propriedade Tela.
        /// </summary>
        public string Tela
        {
            get { return _tela; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_tela.Equals(value))
                {
                    _tela = value;
                    PropertyHasChanged("Tela");
                }
            }
        }

        private string _tela = string.Empty;

        /// <summary>
        /// Valor usado como filtro de pesquisa para a propriedade Tipo.
        /// </summary>
        public string Tipo
        {
            get { return _tipo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_tipo.Equals(value))
                {
                    _tipo = value;
                    PropertyHasChanged("Tipo");
                }
            }
        }

        private string _tipo = string.Empty;

        /// <summary>
        /// Valor usado como filtro de pesquisa para a propriedade UsuarioLogado.
        /// </summary>
        public string UsuarioLogado
        {
            get { return _usuarioLogado; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_usuarioLogado.Equals(value))
                {
                    _usuarioLogado = value;
                    PropertyHasChanged("UsuarioLogado");
                }
            }
        }

        private string _usuarioLogado = string.Empty;

        /// <summary>
        /// Valor usado como filtro de pesquisa para a propriedade NomeAplicacao.
        /// </summary>
        public string NomeAplicacao
        {
            get { return _nomeAplicacao; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_nomeAplicacao.Equals(value))
                {
                    _nomeAplicacao = value;
                    PropertyHasChanged("NomeAplicacao");
                }
            }
        }

        private string _nomeAplicacao = string.Empty;

        /// <summary>
        /// Valor usado como filtro de pesquisa para a propriedade VersaoAplicacao.
        /// </summary>
        public string VersaoAplicacao
        {
            get { return _versaoAplicacao; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_versaoAplicacao.Equals(value))
                {
                    _versaoAplicacao = value;
                    PropertyHasChanged("VersaoAplicacao");
                }
            }
        }

        private string _versaoAplicacao = string.Empty;

        /// <summary>
        /// Valor usado como filtro de pesquisa para a propriedade VersaoBanco.
        /// </summary>
        public string VersaoBanco
        {
            get { return _versaoBanco; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_versaoBanco.Equals(value))
                {
                    _versaoBanco = value;
                    PropertyHasChanged("VersaoBanco");
                }
            }
        }

        private string _versaoBanco = string.Empty;

        /// <summary>
        /// Valor usado como filtro de pesquisa para a propriedade VersaoBancoHistoricos.
        /// </summary>
        public string VersaoBancoHistoricos
        {
            get { return _versaoBancoHistoricos; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_versaoBancoHistoricos.Equals(value))
                {
                    _versaoBancoHistoricos = value;
                    PropertyHasChanged("VersaoBancoHistoricos");
                }
            }
        }

        private string _versaoBancoHistoricos = string.Empty;

        /// <summary>
        /// Valor usado como filtro de pesquisa comum a todos os campos do filtro de consulta.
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

        private string _genericFilter = string.Empty;

        /// <summary>
        /// Construtor de EventoPesquisa.
        /// </summary>
        private EventoPesquisa()
        {
        }

        /// <summary>
        /// Construtor de EventoPesquisa.
        /// </summary>
        public static EventoPesquisa New()
        {
            // The constructor is private, so New is how callers create a search object. It starts
            // with both dates set to today and every other criterion empty.
            return new EventoPesquisa();
        }

        /// <summary>
        /// Obtém o filtro de pesquisa para ser consumido pelo método de Get.
        /// </summary>
        public string GetFilter()
        {
            // Each clause appended below ends with " AND " so the next one can follow directly.
            // The trailing connector is cut once all checks are done.
            var sb = new System.Text.StringBuilder();

            if (_id != Guid.Empty)
            {
                sb.Append(string.Format("Id = '{0}' AND ", _id));
            }

            if (_empresaId != Guid.Empty)
            {
                // The OR is wrapped in parentheses so it is evaluated before the surrounding ANDs.
                // Rows whose EmpresaId is NULL pass for any company.
                sb.Append(string.Format(" ( EmpresaId = '{0}' OR EmpresaId IS NULL ) AND ", _empresaId));
            }

            if (!string.IsNullOrEmpty(_computadorOrigem))
            {
                // Text criteria become substring matches: the value returned by FilterParser.Parse
                // is placed between % wildcards. Every text field below follows the same pattern.
                sb.Append(string.Format("ComputadorOrigem LIKE '%{0}%' AND ", FilterParser.Parse(_computadorOrigem)));
            }

            if (!string.IsNullOrEmpty(_dataHoraOcorrenciaDe))
            {
                var d = DateTime.MinValue;
                // On failure TryParse leaves d at DateTime.MinValue. An unparseable date therefore
                // adds no clause, just like an empty one.
                DateTime.TryParse(_dataHoraOcorrenciaDe, out d);
                if (d != DateTime.MinValue)
                {
                    // The "s" format writes yyyy-MM-ddTHH:mm:ss, independent of the current
                    // culture. A date without a time parses as midnight, so the whole first day is
                    // included.
                    sb.Append(string.Format("DataHoraOcorrencia >= '{0}' AND ", d.ToString("s")));
                }
            }

            if (!string.IsNullOrEmpty(_dataHoraOcorrenciaAte))
            {
                var d = DateTime.MinValue;
                if (DateTime.TryParse(_dataHoraOcorrenciaAte, out d))
                {
                    // Only a successful parse is shifted. A bound D at 00:00:00 plus one day minus
                    // one millisecond becomes D 23:59:59.999, which the "s" format below writes as
                    // D 23:59:59. If the text also carries a time, the bound moves to one
                    // millisecond before that time on the next day.
                    d = d.AddDays(1).AddMilliseconds(-1);
                }
                if (d != DateTime.MinValue)
                {
                    sb.Append(string.Format("DataHoraOcorrencia <= '{0}' AND ", d.ToString("s")));
                }
            }

            if (!string.IsNullOrEmpty(_descricao))
            {
                sb.Append(string.Format("Descricao LIKE '%{0}%' AND ", FilterParser.Parse(_descricao)));
            }

            if (!string.IsNullOrEmpty(_exception))
            {
                sb.Append(string.Format("Exception LIKE '%{0}%' AND ", FilterParser.Parse(_exception)));
            }

            if (!string.IsNullOrEmpty(_metodo))
            {
                sb.Append(string.Format("Metodo LIKE '%{0}%' AND ", FilterParser.Parse(_metodo)));
            }

            if (!string.IsNullOrEmpty(_operacao))
            {
                sb.Append(string.Format("Operacao LIKE '%{0}%' AND ", FilterParser.Parse(_operacao)));
            }

            if (!string.IsNullOrEmpty(_stackTrace))
            {
                sb.Append(string.Format("StackTrace LIKE '%{0}%' AND ", FilterParser.Parse(_stackTrace)));
            }

            if (!string.IsNullOrEmpty(_tela))
            {
                sb.Append(string.Format("Tela LIKE '%{0}%' AND ", FilterParser.Parse(_tela)));
            }

            if (!string.IsNullOrEmpty(_tipo))
            {
                sb.Append(string.Format("Tipo LIKE '%{0}%' AND ", FilterParser.Parse(_tipo)));
            }

            if (!string.IsNullOrEmpty(_usuarioLogado))
            {
                sb.Append(string.Format("UsuarioLogado LIKE '%{0}%' AND ", FilterParser.Parse(_usuarioLogado)));
            }

            if (!string.IsNullOrEmpty(_nomeAplicacao))
            {
                sb.Append(string.Format("NomeAplicacao LIKE '%{0}%' AND ", FilterParser.Parse(_nomeAplicacao)));
            }

            if (!string.IsNullOrEmpty(_versaoAplicacao))
            {
                sb.Append(string.Format("VersaoAplicacao LIKE '%{0}%' AND ", FilterParser.Parse(_versaoAplicacao)));
            }

            if (!string.IsNullOrEmpty(_versaoBanco))
            {
                sb.Append(string.Format("VersaoBanco LIKE '%{0}%' AND ", FilterParser.Parse(_versaoBanco)));
            }

            if (!string.IsNullOrEmpty(_versaoBancoHistoricos))
            {
                sb.Append(string.Format("VersaoBancoHistoricos LIKE '%{0}%' AND ", FilterParser.Parse(_versaoBancoHistoricos)));
            }

            // The setter keeps this field non-null, so comparing with string.Empty is enough.
            if (_genericFilter != string.Empty)
            {
                // Parsed once and reused for all thirteen text columns. A row passes the group if
                // any one of those columns contains the text.
                var genericFilter = FilterParser.Parse(_genericFilter);
                // The group is appended last. Its opening parenthesis follows the " AND " of any
                // earlier clause, so the specific criteria and the generic search must both hold.
                sb.Append("(");
                sb.Append(string.Format("ComputadorOrigem LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Descricao LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Exception LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Metodo LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Operacao LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("StackTrace LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Tela LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Tipo LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("UsuarioLogado LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("NomeAplicacao LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("VersaoAplicacao LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("VersaoBanco LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("VersaoBancoHistoricos LIKE '%{0}%' OR ", genericFilter));
                // Every OR term ends with " OR ", which leaves " OR )" at the end for the trim
                // below to remove.
                sb.Append(")");
            }

            var s = sb.ToString();
            // Without a generic group, the string ends with the " AND " of its last clause, which
            // is removed here. For example, "Tela LIKE '%x%' AND " becomes "Tela LIKE '%x%'".
            // Every fragment is longer than five characters, so Substring has enough text whenever
            // s is non-empty.
            if (s != string.Empty && s.Substring(s.Length - 5, 5) == " AND ")
                s = s.Remove(s.Length - 5, 5);
            // Remove starts at the space before OR and deletes four characters, so " OR )" becomes
            // ")" and the closing parenthesis stays. Only one of the two trims can apply, because
            // the generic group, when present, is the last fragment.
            if (s != string.Empty && s.Substring(s.Length - 5, 5) == " OR )")
                s = s.Remove(s.Length - 5, 4);
            // If every criterion is empty, Guid.Empty or an unparseable date, the cached and
            // returned filter is an empty string.
            _filter = s;

            return _filter;
        }
    }
}
