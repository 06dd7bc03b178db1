/*
 * Holds the search fields for inspection documents and turns them into the text of a SQL WHERE
 * condition. Each setter turns null into empty text and records a change only when the value
 * really differs. GetFilter reads the private fields and appends one condition per non-empty
 * field, joined by AND. It can end with an OR group matching the generic text in Nome or
 * Descricao, then trims the trailing joiner and caches the result in Filter. Callers create an
 * instance with New, set the fields, and hand it as an ISearchBase to code that calls GetFilter.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;
using OtimizaCsla;

namespace SIVPP.Library.DocumentoInspecao
{
    [Serializable]
    public class DocumentoInspecaoPesquisa : BusinessBase<DocumentoInspecaoPesquisa>, ISearchBase
    {
        #region Variáveis

        /// <summary>
        /// Last text built by GetFilter; it stays empty until GetFilter runs and is overwritten on
        /// each call.
        /// </summary>
        private string _filter = string.Empty;

        #endregion

        #region Propriedades

        /// <summary>
        /// Returns the cached text without rebuilding it, so field changes show up here only after
        /// GetFilter is called again.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
        }

        /// <summary>
        /// Search values are kept as text, the two date bounds included, so that empty always means
        /// no condition; GetFilter parses the dates itself.
        /// </summary>
        private Guid _id = Guid.Empty;
        private string _norma = string.Empty;
        private string _nome = string.Empty;
        private string _descricao = string.Empty;
        private string _documento = string.Empty;
        private string _ordenacao = string.Empty;
        private string _dataAtualizacaoDe = string.Empty;
        private string _dataAtualizacaoAte = string.Empty;
        private string _tipoServico = string.Empty;
        private string _normasCompativeis = string.Empty;

        private string _normasDeContrucao = string.Empty;
        
        /// <summary>
        /// Guid.Empty means no Id condition is added by GetFilter.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id;}
            set
            {
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        public string Norma
        {
            get { return _norma;}
            set
            {
                // Null becomes empty so the stored field is never null, and assigning null to an
                // already empty field raises no change.
                if (value == null) value = string.Empty;
                // PropertyHasChanged runs only on a real difference, so assigning the same text
                // again leaves the object's change state as it was.
                if (!_norma.Equals(value))
                {
                    _norma = value;
                    PropertyHasChanged("Norma");
                }
            }
        }

        public string Nome
        {
            get { return _nome;}
            set
            {
                if (value == null) value = string.Empty;
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        public string Descricao
        {
            get { return _descricao;}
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

        public string Documento
        {
            get { return _documento;}
            set
            {
                if (value == null) value = string.Empty;
                if (!_documento.Equals(value))
                {
                    _documento = value;
                    PropertyHasChanged("Documento");
                }
            }
        }

        public string Ordenacao
        {
            get { return _ordenacao;}
            set
            {
                if (value == null) value = string.Empty;
                if (!_ordenacao.Equals(value))
                {
                    _ordenacao = value;
                    PropertyHasChanged("Ordenacao");
                }
            }
        }

        public string DataAtualizacaoDe
        {
            get { return _dataAtualizacaoDe;}
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataAtualizacaoDe.Equals(value))
                {
                    _dataAtualizacaoDe = value;
                    PropertyHasChanged("DataAtualizacaoDe");
                }
            }
        }

        public string DataAtualizacaoAte
        {
            get { return _dataAtualizacaoAte;}
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataAtualizacaoAte.Equals(value))
                {
                    _dataAtualizacaoAte = value;
                    PropertyHasChanged("DataAtualizacaoAte");
                }
            }
        }

        public string TipoServico
        {
            get { return _tipoServico;}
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

        public string NormasCompativeis
        {
            get { return _normasCompativeis;}
            set
            {
                if (value == null) value = string.Empty;
                if (!_normasCompativeis.Equals(value))
                {
                    _normasCompativeis = value;
                    PropertyHasChanged("NormasCompativeis");
                }
            }
        }

        public string NormasDeContrucao
        {
            get { return _normasDeContrucao;}
            set
            {
                if (value == null) value = string.Empty;
                if (!_normasDeContrucao.Equals(value))
                {
                    _normasDeContrucao = value;
                    PropertyHasChanged("NormasDeContrucao");
                }
            }
        }

        /// <summary>
        /// Free text matched against both Nome and Descricao in one OR group by GetFilter.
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

        #endregion

        #region Construtores

        /// <summary>
        /// Private so instances come only from New.
        /// </summary>
        private DocumentoInspecaoPesquisa()
        { /* require use of factory methods */ }

        public static DocumentoInspecaoPesquisa New()
        {
            return new DocumentoInspecaoPesquisa();
        }

        #endregion

        #region Metodos
        /// <summary>
        /// Builds the condition from the current field values, stores it in the Filter cache and
        /// returns it; with no field set the result is an empty string.
        /// </summary>
        public string GetFilter()
        {
            System.Globalization.CultureInfo bd = new CultureInfo("en-US");
            StringBuilder filter = new StringBuilder();

            // Id is compared exactly, written in the Guid's default hyphenated text form.
            if (_id != Guid.Empty) filter.Append(string.Format("Id = '{0}' AND ", _id));
            // Text fields are wrapped in % so any row containing the parsed value matches, e.g.
            // Norma "abc" gives Norma LIKE '%abc%'.
            if (!String.IsNullOrEmpty(_norma)) filter.Append(string.Format("Norma LIKE '%{0}%' AND ", FilterParser.Parse(_norma)));
            if (!String.IsNullOrEmpty(_nome)) filter.Append(string.Format("Nome LIKE '%{0}%' AND ", FilterParser.Parse(_nome)));
            if (!String.IsNullOrEmpty(_descricao)) filter.Append(string.Format("Descricao LIKE '%{0}%' AND ", FilterParser.Parse(_descricao)));
            // Ordenacao, like NormasDeContrucao below, has no % around it, so the pattern must
            // match the whole column value.
            if (!String.IsNullOrEmpty(_ordenacao)) filter.Append(string.Format("Ordenacao LIKE '{0}' AND ",FilterParser.Parse(_ordenacao)));
            if (!String.IsNullOrEmpty(_dataAtualizacaoDe))
            {
                DateTime tempDate = DateTime.MinValue;
                // A failed TryParse leaves tempDate at DateTime.MinValue, which the next check
                // uses to skip the bound; parsing follows the current thread culture.
                DateTime.TryParse(_dataAtualizacaoDe, out tempDate);
                // Format "s" writes the culture-independent sortable form yyyy-MM-ddTHH:mm:ss.
                if (tempDate != DateTime.MinValue) filter.Append(string.Format("DataAtualizacao >= '{0}' AND ", tempDate.ToString("s")));
            }
            if (!String.IsNullOrEmpty(_dataAtualizacaoAte))
            {
                DateTime tempDate = DateTime.MinValue;
                // The end bound is moved to the last millisecond of the given day so that whole
                // day is included: a date parsed as midnight of day D becomes D 23:59:59.999,
                // which "s" writes as D at 23:59:59.
                if (DateTime.TryParse(_dataAtualizacaoAte, out tempDate)) tempDate = tempDate.AddDays(1).AddMilliseconds(-1);
                // On a parse failure tempDate is MinValue, so no upper bound is added.
                if (tempDate != DateTime.MinValue) filter.Append(string.Format("DataAtualizacao <= '{0}' AND ", tempDate.ToString("s")));
            }
            if (!String.IsNullOrEmpty(_tipoServico)) filter.Append(string.Format("TipoServico LIKE '%{0}%' AND ", FilterParser.Parse(_tipoServico)));
            if (!String.IsNullOrEmpty(_normasCompativeis)) filter.Append(string.Format("NormasCompativeis LIKE '%{0}%' AND ", FilterParser.Parse(_normasCompativeis)));
            if (!String.IsNullOrEmpty(_normasDeContrucao)) filter.Append(string.Format("NormasDeContrucao LIKE '{0}' AND ", FilterParser.Parse(_normasDeContrucao)));

            // The generic text goes in a parenthesized OR group, so any earlier condition's
            // trailing AND joins directly to the opening parenthesis.
            if (_genericFilter != String.Empty)
            {
                string genericFilter = FilterParser.Parse(_genericFilter);
                filter.Append("(");
                filter.Append(string.Format("Nome LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Descricao LIKE '%{0}%' OR ", genericFilter));
                filter.Append(")");
            }

            string strFilter = filter.ToString();
            // When no generic group was added, this drops the final joiner, e.g. "Nome LIKE '%a%'
            // AND " becomes "Nome LIKE '%a%'".
            if (strFilter != string.Empty && strFilter.Substring(strFilter.Length - 5, 5) == " AND ") strFilter = strFilter.Remove(strFilter.Length - 5, 5);
            // With the group added, the text ends in " OR )". Removing four characters starting
            // five from the end deletes " OR " and keeps the parenthesis, giving "(Nome LIKE '%x%'
            // OR Descricao LIKE '%x%')".
            if (strFilter != string.Empty && strFilter.Substring(strFilter.Length - 5, 5) == " OR )") strFilter = strFilter.Remove(strFilter.Length - 5, 4);
            _filter = strFilter;
            return _filter;
        }
        #endregion
    }
}
