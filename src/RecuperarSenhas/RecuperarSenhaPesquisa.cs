/*
 * Holds the search fields for password-recovery records and turns them into a SQL WHERE fragment.
 * Each setter stores null as an empty string and calls PropertyHasChanged only when the value
 * really changes. GetFilter reads every non-empty field, appends one clause per field ending in "
 * AND ", may append a parenthesised generic clause, trims the trailing connector and caches the
 * text in _filter. Filter returns that cached text, so it stays empty until GetFilter has run at
 * least once.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Validation;
using System.ComponentModel;
namespace SIVPP.Library.RecuperarSenhas
{
    [Serializable]
    public class RecuperarSenhaPesquisa : Csla.Core.BusinessBase, OtimizaCsla.ISearchBase
    {
        /// <summary>
        /// Returns the text built by the most recent GetFilter call; reading it does not rebuild
        /// the filter, so later field changes are not reflected until GetFilter runs again.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
        }

        /// <summary>Private field <see cref="Id">Id</> for property <see cref="Id" />. </summary>
        private Guid _id = Guid.Empty;
        /// <summary>
        /// Marked as the key field for data binding; Guid.Empty means no Id criterion, and
        /// GetFilter then leaves the Id clause out.
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            set
            {
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        /// <summary>Private field <see cref="SIVPP_UsuarioId">Usuario</> for property <see cref="SIVPP_UsuarioId" />. </summary>
        private Guid _sIVPP_UsuarioId = Guid.Empty;
        public Guid SIVPP_UsuarioId
        {
            get { return _sIVPP_UsuarioId; }
            set
            {
                if (!_sIVPP_UsuarioId.Equals(value))
                {
                    _sIVPP_UsuarioId = value;
                    PropertyHasChanged("SIVPP_UsuarioId");
                }
            }
        }

        /// <summary>
        /// The date bounds are kept as raw text, so any string is accepted here and text that does
        /// not parse as a date is only dropped later, inside GetFilter.
        /// </summary>
        private string _dataSolicitacaoDe = string.Empty;
        public string DataSolicitacaoDe
        {
            get { return _dataSolicitacaoDe; }
            set
            {
                // Null is stored as an empty string so the Equals call below never runs on null
                // and GetFilter's emptiness checks treat both the same way.
                if (value == null) value = string.Empty;
                if (!_dataSolicitacaoDe.Equals(value))
                {
                    _dataSolicitacaoDe = value;
                    PropertyHasChanged("DataSolicitacaoDe");
                }
            }
        }
        private string _dataSolicitacaoAte = string.Empty;
        public string DataSolicitacaoAte
        {
            get { return _dataSolicitacaoAte; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataSolicitacaoAte.Equals(value))
                {
                    _dataSolicitacaoAte = value;
                    PropertyHasChanged("DataSolicitacaoAte");
                }
            }
        }
        private string _dataValidadeDe = string.Empty;
        public string DataValidadeDe
        {
            get { return _dataValidadeDe; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataValidadeDe.Equals(value))
                {
                    _dataValidadeDe = value;
                    PropertyHasChanged("DataValidadeDe");
                }
            }
        }
        private string _dataValidadeAte = string.Empty;
        public string DataValidadeAte
        {
            get { return _dataValidadeAte; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataValidadeAte.Equals(value))
                {
                    _dataValidadeAte = value;
                    PropertyHasChanged("DataValidadeAte");
                }
            }
        }
        private string _ativo = string.Empty;
        public string Ativo
        {
            get { return _ativo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_ativo.Equals(value))
                {
                    _ativo = value;
                    PropertyHasChanged("Ativo");
                }
            }
        }

        /// <summary>Private field <see cref="GenericFilter"> GenericFilter </ see> for property <see cref="GenericFilter" />. </summary>
        private string _genericFilter = string.Empty;
        /// <summary>Public property <see cref="GenericFilter"> GenericFilter </see> that correspond ao filtro passado ao sistema </summary>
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

        private RecuperarSenhaPesquisa() { /* require use of factory methods */ }

        /// <summary>
        /// Called when a new <see cref="RecuperarSenhaPesquisa" /> object is being created.
        /// </summary>
        /// <returns>New <see cref="RecuperarSenhaPesquisa"/> object.</returns>
        public static RecuperarSenhaPesquisa New()
        {
            return new RecuperarSenhaPesquisa();
        }

        /// <summary>
        /// Clauses are added in a fixed order: Id, user, request-date range, validity-date range,
        /// Ativo, then the generic clause. Values are written straight into the text between single
        /// quotes, and dates use the sortable "s" format (yyyy-MM-ddTHH:mm:ss), which drops
        /// milliseconds.
        /// </summary>
        public string GetFilter()
        {
            var ci = new System.Globalization.CultureInfo("en-US");
            var result = new System.Text.StringBuilder();

            if (_id != System.Guid.Empty)
                result.Append(string.Format("Id = '{0}' AND ", _id));

            if (_sIVPP_UsuarioId != System.Guid.Empty)
                result.Append(string.Format("SIVPP_UsuarioId = '{0}' AND ", _sIVPP_UsuarioId));

            if (!string.IsNullOrEmpty(_dataSolicitacaoDe))
            {
                System.DateTime value = System.DateTime.MinValue;
                // TryParse uses the current culture and leaves value at DateTime.MinValue when it
                // fails, so the check below drops any text that does not parse.
                System.DateTime.TryParse(_dataSolicitacaoDe, out value);
                if (value != System.DateTime.MinValue)
                    result.Append(string.Format("DataSolicitacao >= '{0}' AND ", value.ToString("s")));
            }

            if (!string.IsNullOrEmpty(_dataSolicitacaoAte))
            {
                System.DateTime value = System.DateTime.MinValue;
                // The upper bound is moved to the last millisecond of the parsed day so that whole
                // day is included: a day-only entry becomes 23:59:59.999, written by the "s"
                // format as ...T23:59:59. A failed parse skips the shift and leaves MinValue,
                // which drops the clause.
                if (System.DateTime.TryParse(_dataSolicitacaoAte, out value))
                    value = value.AddDays(1).AddMilliseconds(-1);
                if (value != System.DateTime.MinValue)
                    result.Append(string.Format("DataSolicitacao <= '{0}' AND ", value.ToString("s")));
            }

            if (!string.IsNullOrEmpty(_dataValidadeDe))
            {
                System.DateTime value = System.DateTime.MinValue;
                System.DateTime.TryParse(_dataValidadeDe, out value);
                if (value != System.DateTime.MinValue)
                    result.Append(string.Format("DataValidade >= '{0}' AND ", value.ToString("s")));
            }

            if (!string.IsNullOrEmpty(_dataValidadeAte))
            {
                System.DateTime value = System.DateTime.MinValue;
                if (System.DateTime.TryParse(_dataValidadeAte, out value))
                    value = value.AddDays(1).AddMilliseconds(-1);
                if (value != System.DateTime.MinValue)
                    result.Append(string.Format("DataValidade <= '{0}' AND ", value.ToString("s")));
            }

            // Ativo is passed through FilterParser.Parse before being placed between the quotes of
            // a LIKE comparison.
            if (! string.IsNullOrEmpty(_ativo))
                result.Append(string.Format("Ativo LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_ativo)));

            // The generic clause is built as "(Ativo LIKE 'x' OR )" and is repaired by the second
            // trim below.
            if (_genericFilter != string.Empty)
            {
                string genericFilter = OtimizaCsla.FilterParser.Parse(_genericFilter);
                result.Append("(");
                result.Append(string.Format("Ativo LIKE '{0}' OR ", genericFilter));
                result.Append(")");
            }

            string retorno = result.ToString();
            // Every field clause ends with " AND ", so the last one is cut off; for example "Ativo
            // LIKE 'S' AND " becomes "Ativo LIKE 'S'". An empty result is left as it is, and the
            // list then queries with no WHERE clause.
            if (retorno != string.Empty && retorno.Substring(retorno.Length - 5, 5) == " AND ")
            {
                retorno = retorno.Remove(retorno.Length - 5, 5);
            }
            // Only four of the last five characters are removed, deleting " OR " and keeping the
            // closing parenthesis, so the generic part ends as "(Ativo LIKE 'x')". This runs after
            // the AND trim, so a field clause followed by the generic clause keeps its " AND " as
            // the connector between them.
            if (retorno != string.Empty && retorno.Substring(retorno.Length - 5, 5) == " OR )")
            {
                retorno = retorno.Remove(retorno.Length - 5, 4);
            }

            _filter = retorno;
            return _filter;
        }

        /// <summary>
        /// Cache filled by GetFilter and exposed through Filter.
        /// </summary>
        private string _filter = string.Empty;
    }
}
