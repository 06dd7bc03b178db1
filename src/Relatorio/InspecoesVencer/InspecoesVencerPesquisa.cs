/*
 * Holds the criteria typed into the report search for inspections about to expire and turns them
 * into a SQL WHERE fragment. Each setter turns null into an empty string and raises CSLA's change
 * notification only when the value really differs. GetFilter walks every criterion in a fixed
 * order. It appends one AND clause per filled field, then an optional month window over both
 * expiry columns, then an optional OR group for free text, and finally trims the trailing
 * connector. The result is cached in Filter, which stays empty until GetFilter has run at least
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using Otimiza;
using OtimizaCsla;

namespace SIVPP.Library.Relatorio.InspecoesVencer
{
    /// <summary>
    /// Serializable so CSLA's data portal can carry the criteria object; instances come from New,
    /// since the constructor is private.
    /// </summary>
    [Serializable()]
    public class InspecoesVencerPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region Atributos

        /// <summary>
        /// Cache of the last string built by GetFilter; only GetFilter writes it.
        /// </summary>
        private string _filter = string.Empty;
        private string _tipoServico = string.Empty;
        private string _descricao = string.Empty;
        /// <summary>
        /// The four expiry bounds are kept as raw text and parsed only inside GetFilter, so an
        /// unparsable value is stored without error and simply adds no clause.
        /// </summary>
        private string _vencimentoCIPPDe = string.Empty;
        private string _vencimentoCIPPAte = string.Empty;
        private string _vencimentoCIVDe = string.Empty;
        private string _vencimentoCIVAte = string.Empty;
        /// <summary>
        /// Guid.Empty means no inspector chosen; GetFilter adds an equality clause only for a
        /// non-empty id.
        /// </summary>
        private Guid _inspetorId = Guid.Empty;
        private string _contratanteNome = string.Empty;
        private string _telefone1DDD = string.Empty;
        private string _telefone1 = string.Empty;
        private string _telefone2 = string.Empty;
        private string _telefone2DDD = string.Empty;
        private string _telefone3DDD = string.Empty;
        private string _telefone3 = string.Empty;
        private string _email = string.Empty;
        private string _placa = string.Empty;
        /// <summary>
        /// Company filter; like the inspector id, it takes part only when it is not Guid.Empty.
        /// </summary>
        private Guid _principal_EmpresasId = Guid.Empty;
        private string _inspetorNome = string.Empty;
        /// <summary>
        /// Defaults to the first day of the current month, written with the current culture's
        /// ToString, so a fresh object already restricts the report to that month; GetFilter parses
        /// it back with DateTime.TryParse under the same culture. Setting it to an empty string
        /// removes the month clause.
        /// </summary>
        private string _vencimento = new DateTime(InternalDateTime.Now.Date.Year, InternalDateTime.Now.Date.Month, 1).ToString();
        /// <summary>
        /// Free text matched against twelve text columns at once, inside one OR group.
        /// </summary>
        private string _genericFilter = string.Empty;

        #endregion

        #region Propriedades

        /// <summary>
        /// Filter property.
        /// </summary>
        public string Filter
        {
            // Read-only; returns whatever GetFilter last produced, or an empty string if it has
            // never been called.
            get
            {
                return _filter;
            }
        }

        public string TipoServico
        {
            get
            {
                return _tipoServico;
            }
            // Null is stored as an empty string, so the Equals call below never runs on null and
            // GetFilter's emptiness checks treat null and blank alike; the change event fires only
            // on a real change. The other string setters follow the same pattern.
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

        public string Descricao
        {
            get
            {
                return _descricao;
            }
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

        /// <summary>
        /// Lower bound for the CIPP expiry, inclusive from midnight of the parsed date.
        /// </summary>
        public string VencimentoCIPPDe
        {
            get
            {
                return _vencimentoCIPPDe;
            }
            set
            {
                if (value == null) value = string.Empty;

                if (!_vencimentoCIPPDe.Equals(value))
                {
                    _vencimentoCIPPDe = value;
                    PropertyHasChanged("VencimentoCIPPDe");
                }
            }
        }

        /// <summary>
        /// Upper bound for the CIPP expiry; GetFilter widens it to the last second of that day.
        /// </summary>
        public string VencimentoCIPPAte
        {
            get
            {
                return _vencimentoCIPPAte;
            }
            set
            {
                if (value == null) value = string.Empty;

                if (!_vencimentoCIPPAte.Equals(value))
                {
                    _vencimentoCIPPAte = value;
                    PropertyHasChanged("VencimentoCIPPAte");
                }
            }
        }

        /// <summary>
        /// Same pair of bounds as the CIPP ones, applied to the CIV expiry column.
        /// </summary>
        public string VencimentoCIVDe
        {
            get
            {
                return _vencimentoCIVDe;
            }
            set
            {
                if (value == null) value = string.Empty;

                if (!_vencimentoCIVDe.Equals(value))
                {
                    _vencimentoCIVDe = value;
                    PropertyHasChanged("VencimentoCIVDe");
                }
            }
        }

        public string VencimentoCIVAte
        {
            get
            {
                return _vencimentoCIVAte;
            }
            set
            {
                if (value == null) value = string.Empty;

                if (!_vencimentoCIVAte.Equals(value))
                {
                    _vencimentoCIVAte = value;
                    PropertyHasChanged("VencimentoCIVAte");
                }
            }
        }

        /// <summary>
        /// Marks InspetorId as the primary key for data-bound designers (isPrimaryKey true,
        /// isIdentity false).
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid InspetorId
        {
            get
            {
                return _inspetorId;
            }
            set
            {
                // Guids need no null guard; comparing first keeps PropertyHasChanged from firing
                // when the same inspector is assigned again.
                if (!_inspetorId.Equals(value))
                {
                    _inspetorId = value;
                    PropertyHasChanged("InspetorId");
                }
            }
        }

        public string ContratanteNome
        {
            get
            {
                return _contratanteNome;
            }
            set
            {
                if (value == null) value = string.Empty;

                if (!_contratanteNome.Equals(value))
                {
                    _contratanteNome = value;
                    PropertyHasChanged("ContratanteNome");
                }
            }
        }

        public string Telefone1DDD
        {
            get
            {
                return _telefone1DDD;
            }
            set
            {
                if (value == null) value = string.Empty;

                if (!_telefone1DDD.Equals(value))
                {
                    _telefone1DDD = value;
                    PropertyHasChanged("Telefone1DDD");
                }
            }
        }

        public string Telefone1
        {
            get
            {
                return _telefone1;
            }
            set
            {
                if (value == null) value = string.Empty;

                if (!_telefone1.Equals(value))
                {
                    _telefone1 = value;
                    PropertyHasChanged("Telefone1");
                }
            }
        }

        public string Telefone2
        {
            get
            {
                return _telefone2;
            }
            set
            {
                if (value == null) value = string.Empty;

                if (!_telefone2.Equals(value))
                {
                    _telefone2 = value;
                    PropertyHasChanged("Telefone2");
                }
            }
        }

        public string Telefone2DDD
        {
            get
            {
                return _telefone2DDD;
            }
            set
            {
                if (value == null) value = string.Empty;

                if (!_telefone2DDD.Equals(value))
                {
                    _telefone2DDD = value;
                    PropertyHasChanged("Telefone2DDD");
                }
            }
        }

        public string Telefone3DDD
        {
            get
            {
                return _telefone3DDD;
            }
            set
            {
                if (value == null) value = string.Empty;

                if (!_telefone3DDD.Equals(value))
                {
                    _telefone3DDD = value;
                    PropertyHasChanged("Telefone3DDD");
                }
            }
        }

        public string Telefone3
        {
            get
            {
                return _telefone3;
            }
            set
            {
                if (value == null) value = string.Empty;

                if (!_telefone3.Equals(value))
                {
                    _telefone3 = value;
                    PropertyHasChanged("Telefone3");
                }
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }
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

        public string Placa
        {
            get
            {
                return _placa;
            }
            set
            {
                if (value == null) value = string.Empty;

                if (!_placa.Equals(value))
                {
                    _placa = value;
                    PropertyHasChanged("Placa");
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

        public string InspetorNome
        {
            get
            {
                return _inspetorNome;
            }
            set
            {
                if (value == null) value = string.Empty;

                if (!_inspetorNome.Equals(value))
                {
                    _inspetorNome = value;
                    PropertyHasChanged("InspetorNome");
                }
            }
        }

        /// <summary>
        /// Not part of the per-field clauses; it feeds only the OR group at the end of GetFilter.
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

        /// <summary>
        /// Month selector stored as text; only its year and month matter to GetFilter.
        /// </summary>
        public string Vencimento
        {
            get
            {
                return _vencimento;
            }
            set
            {
                if (value == null) value = string.Empty;

                if (!_vencimento.Equals(value))
                {
                    _vencimento = value;
                    PropertyHasChanged("Vencimento");
                }
            }
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Construtor da classe InspecoesVencerPesquisa.
        /// </summary>
        private InspecoesVencerPesquisa()
        {
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Every criterion starts empty except Vencimento, which starts at the current month.
        /// </summary>
        public static InspecoesVencerPesquisa New()
        {
            return new InspecoesVencerPesquisa();
        }

        #endregion

        #region GetFilter

        /// <summary>
        /// Método GetFilter.
        /// </summary>
        /// <returns>string</returns>
        public string GetFilter()
        {
            // Every appended clause ends with ' AND ' and the free-text group ends with ' OR )',
            // so no clause needs to know whether it is first or last; the trailing connector is
            // stripped once at the end.
            StringBuilder sb = new StringBuilder();

            if (!string.IsNullOrEmpty(_tipoServico))
            {
                // Text criteria become substring matches; the value goes through
                // FilterParser.Parse before being placed between the quotes.
                sb.Append(string.Format("TipoServico LIKE '%{0}%' AND ", FilterParser.Parse(_tipoServico)));
            }

            if (!string.IsNullOrEmpty(_descricao))
            {
                sb.Append(string.Format("Descricao LIKE '%{0}%' AND ", FilterParser.Parse(_descricao)));
            }

            if (!string.IsNullOrEmpty(_vencimentoCIPPDe))
            {
                // If TryParse fails it leaves date at DateTime.MinValue, which the next check uses
                // as the marker for adding no clause.
                DateTime date = DateTime.MinValue;

                DateTime.TryParse(_vencimentoCIPPDe, out date);

                // Format 's' writes yyyy-MM-ddTHH:mm:ss, a culture-independent form that SQL
                // Server reads as a datetime literal.
                if (date != DateTime.MinValue)
                    sb.Append(string.Format("VencimentoCIPP >= '{0}' AND ", date.ToString("s")));
            }

            if (!string.IsNullOrEmpty(_vencimentoCIPPAte))
            {
                DateTime date = DateTime.MinValue;

                // Makes the upper bound cover the whole day: a date parsed as midnight becomes
                // 23:59:59.999 of the same day, and the 's' format then writes it as 23:59:59. On
                // parse failure date stays MinValue and no clause is added.
                if (DateTime.TryParse(_vencimentoCIPPAte, out date))
                    date = date.AddDays(1).AddMilliseconds(-1);

                if (date != DateTime.MinValue)
                    sb.Append(string.Format("VencimentoCIPP <= '{0}' AND ", date.ToString("s")));
            }

            if (!string.IsNullOrEmpty(_vencimentoCIVDe))
            {
                DateTime date = DateTime.MinValue;

                DateTime.TryParse(_vencimentoCIVDe, out date);

                if (date != DateTime.MinValue)
                    sb.Append(string.Format("VencimentoCIV >= '{0}' AND ", date.ToString("s")));
            }

            if (!string.IsNullOrEmpty(_vencimentoCIVAte))
            {
                DateTime date = DateTime.MinValue;

                if (DateTime.TryParse(_vencimentoCIVAte, out date))
                    date = date.AddDays(1).AddMilliseconds(-1);

                if (date != DateTime.MinValue)
                    sb.Append(string.Format("VencimentoCIV <= '{0}' AND ", date.ToString("s")));
            }

            DateTime dataVencimento;
            // Month window: whatever day Vencimento names, the clause covers the whole calendar
            // month it falls in, and a row passes if either its CIV or its CIPP expiry lies
            // inside.
            if (!string.IsNullOrEmpty(_vencimento) && DateTime.TryParse(_vencimento, out dataVencimento))
            {
                DateTime date = dataVencimento;
                // Example: for a date in a 30-day month, days is 30, so the bounds become day 1 at
                // 00:00:00 and, after adding one day, subtracting a millisecond and formatting
                // with 's', day 30 at 23:59:59.
                int days = DateTime.DaysInMonth(date.Year, date.Month);

                // The outer parentheses keep the OR inside this one condition so it combines
                // correctly with the surrounding AND clauses.
                sb.Append(string.Format("((VencimentoCIV >= '{0}' AND VencimentoCIV <= '{1}') OR (VencimentoCIPP >= '{0}' AND VencimentoCIPP <= '{1}')) AND ",
                    new DateTime(date.Year, date.Month, 1).ToString("s"),
                    new DateTime(date.Year, date.Month, days).AddDays(1).AddMilliseconds(-1).ToString("s")));
            }

            if (_inspetorId != Guid.Empty)
            {
                // A Guid formats by default as hex digits in hyphenated groups, which SQL Server
                // accepts as a uniqueidentifier literal.
                sb.Append(string.Format("InspetorId = '{0}' AND ", _inspetorId));
            }

            if (!string.IsNullOrEmpty(_contratanteNome))
            {
                sb.Append(string.Format("ContratanteNome LIKE '%{0}%' AND ", FilterParser.Parse(_contratanteNome)));
            }

            if (!string.IsNullOrEmpty(_telefone1DDD))
            {
                sb.Append(string.Format("Telefone1DDD LIKE '%{0}%' AND ", FilterParser.Parse(_telefone1DDD)));
            }

            if (!string.IsNullOrEmpty(_telefone1))
            {
                sb.Append(string.Format("Telefone1 LIKE '%{0}%' AND ", FilterParser.Parse(_telefone1)));
            }

            if (!string.IsNullOrEmpty(_telefone2))
            {
                sb.Append(string.Format("Telefone2 LIKE '%{0}%' AND ", FilterParser.Parse(_telefone2)));
            }

            if (!string.IsNullOrEmpty(_telefone2DDD))
            {
                sb.Append(string.Format("Telefone2DDD LIKE '%{0}%' AND ", FilterParser.Parse(_telefone2DDD)));
            }

            if (!string.IsNullOrEmpty(_telefone3DDD))
            {
                sb.Append(string.Format("Telefone3DDD LIKE '%{0}%' AND ", FilterParser.Parse(_telefone3DDD)));
            }

            if (!string.IsNullOrEmpty(_telefone3))
            {
                sb.Append(string.Format("Telefone3 LIKE '%{0}%' AND ", FilterParser.Parse(_telefone3)));
            }

            if (!string.IsNullOrEmpty(_email))
            {
                sb.Append(string.Format("Email LIKE '%{0}%' AND ", FilterParser.Parse(_email)));
            }

            if (!string.IsNullOrEmpty(_placa))
            {
                sb.Append(string.Format("Placa LIKE '%{0}%' AND ", FilterParser.Parse(_placa)));
            }

            if (_principal_EmpresasId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
            }

            if (!string.IsNullOrEmpty(_inspetorNome))
            {
                sb.Append(string.Format("InspetorNome LIKE '%{0}%' AND ", FilterParser.Parse(_inspetorNome)));
            }

            // Compared with string.Empty rather than IsNullOrEmpty; the setter never stores null,
            // so the result is the same.
            if (_genericFilter != string.Empty)
            {
                // Parsed once and reused for all twelve columns.
                string genericFilter = FilterParser.Parse(_genericFilter);

                // Appended last and without a trailing AND; each LIKE ends with ' OR ', so the
                // group closes as ' OR )' and the trim below removes the dangling OR.
                sb.Append("(");
                sb.Append(string.Format("TipoServico LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Descricao LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("ContratanteNome LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Telefone1DDD LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Telefone1 LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Telefone2 LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Telefone2DDD LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Telefone3DDD LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Telefone3 LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Email LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Placa LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("InspetorNome LIKE '%{0}%' OR ", genericFilter));
                sb.Append(")");
            }

            string str = sb.ToString();

            // An empty builder means no criterion applied; the string is returned empty so callers
            // can leave out the WHERE keyword.
            if (str != string.Empty)
            {
                // Removes the trailing ' AND ' left by the last individual clause when the
                // free-text group is absent.
                if (str.Substring(str.Length - 5, 5) == " AND ")
                {
                    str = str.Remove(str.Length - 5, 5);
                }

                // When the free-text group is present the string ends with ' OR )'; removing 4
                // characters starting 5 from the end deletes ' OR ' and keeps the closing
                // parenthesis, so '... OR )' becomes '...)'.
                if (str.Substring(str.Length - 5, 5) == " OR )")
                {
                    str = str.Remove(str.Length - 5, 4);
                }
            }

            // Cached so the Filter property returns the same text until GetFilter is called again.
            _filter = str;

            return _filter;
        }

        #endregion
    }
}
