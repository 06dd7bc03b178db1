/*
 * Builds a text filter expression for searching ParametroAlterData records from criteria the
 * caller sets as properties. Each setter turns null into an empty string and only raises change
 * notification when the value actually differs. GetFilter checks each criterion in a fixed order
 * and skips any left at its default: Guid.Empty for the identifiers, empty text for the codes.
 * Identifiers become equality tests and codes become LIKE tests, all joined with AND. A non-empty
 * GenericFilter adds a parenthesised OR group over all twelve code columns. GetFilter stores the
 * result in the field that the Filter property returns, so GetFilter must run before Filter
 * reflects the current criteria.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.ParametrosAlterData
{
    /// <summary>
    /// Implementation of ParametroAlterDataPesquisa (Custom Business Object).<br />
    /// This is a generated <see cref="ParametroAlterDataPesquisa"/> business object.
    /// </summary>
    [Serializable()]
    public class ParametroAlterDataPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region Attributes

        /// <summary>
        /// Holds the expression from the most recent GetFilter call. It stays empty until GetFilter
        /// runs and does not change when criteria change later.
        /// </summary>
        private string _filter = string.Empty;
        /// <summary>
        /// Guid.Empty means "no condition on Id"; GetFilter only emits an Id clause for any other
        /// value.
        /// </summary>
        private System.Guid _id = System.Guid.Empty;
        private System.Guid _principal_EmpresasId = System.Guid.Empty;
        /// <summary>
        /// Every code field starts as an empty string rather than null. The setters keep it that
        /// way, so their Equals calls and GetFilter's checks never see null.
        /// </summary>
        private string _codigoEmpresa = string.Empty;
        private string _codigoOperacao = string.Empty;
        private string _codigoLancamentoAutomaticoValorNota = string.Empty;
        private string _codigoLancamentoAutomaticoValorISS = string.Empty;
        private string _codigoLancamentoAutomaticoValorMaterial = string.Empty;
        private string _codigoLancamentoAutomaticoValorIRRF = string.Empty;
        private string _codigoLancamentoAutomaticoINSSRetido = string.Empty;
        private string _codigoLancamentoAutomaticoISSRetido = string.Empty;
        private string _codigoLancAutomaticoValorCSLL = string.Empty;
        private string _codigoLancamentoAutomaticoValorCOFINS = string.Empty;
        private string _codigoLancamentoAutomaticoValorPIS = string.Empty;
        private string _codigoLancamentoAutomaticoSubempreitada = string.Empty;

        #endregion

        #region Properties

        #region ISearchBase Members

        /// <summary>
        /// Filtro utilizado pelo pesquisar.
        /// </summary>
        public string Filter
        {
            // Read-only: the only way to refresh this value is GetFilter, which rebuilds the
            // expression and assigns it to _filter.
            get { return _filter; }
        }

        #endregion

        /// <summary>
        /// Marks Id as the primary key and not an identity column, for data-binding tools that read
        /// DataObjectField metadata.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public System.Guid Id
        {
            get { return _id; }
            set
            {
                // Assigning the same Guid again is a no-op, so the object is not marked changed
                // and no notification fires.
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        /// <summary>
        /// Restricts results to one company identifier; leaving it at Guid.Empty leaves the company
        /// unrestricted in GetFilter.
        /// </summary>
        public System.Guid Principal_EmpresasId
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

        public string CodigoEmpresa
        {
            get
            {
                return _codigoEmpresa;
            }
            set
            {
                // Null is normalised to an empty string, so assigning null clears the criterion
                // instead of storing null. Every string property here follows the same pattern.
                if (value == null)
                    value = string.Empty;
                // Comparison is ordinal and case-sensitive, so changing only the letter case ("ab"
                // to "AB") still counts as a change.
                if (!_codigoEmpresa.Equals(value))
                {
                    _codigoEmpresa = value;
                    PropertyHasChanged("CodigoEmpresa");
                }
            }
        }

        public string CodigoOperacao
        {
            get
            {
                return _codigoOperacao;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_codigoOperacao.Equals(value))
                {
                    _codigoOperacao = value;
                    PropertyHasChanged("CodigoOperacao");
                }
            }
        }

        public string CodigoLancamentoAutomaticoValorNota
        {
            get
            {
                return _codigoLancamentoAutomaticoValorNota;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_codigoLancamentoAutomaticoValorNota.Equals(value))
                {
                    _codigoLancamentoAutomaticoValorNota = value;
                    PropertyHasChanged("CodigoLancamentoAutomaticoValorNota");
                }
            }
        }

        public string CodigoLancamentoAutomaticoValorISS
        {
            get
            {
                return _codigoLancamentoAutomaticoValorISS;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_codigoLancamentoAutomaticoValorISS.Equals(value))
                {
                    _codigoLancamentoAutomaticoValorISS = value;
                    PropertyHasChanged("CodigoLancamentoAutomaticoValorISS");
                }
            }
        }

        public string CodigoLancamentoAutomaticoValorMaterial
        {
            get
            {
                return _codigoLancamentoAutomaticoValorMaterial;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_codigoLancamentoAutomaticoValorMaterial.Equals(value))
                {
                    _codigoLancamentoAutomaticoValorMaterial = value;
                    PropertyHasChanged("CodigoLancamentoAutomaticoValorMaterial");
                }
            }
        }

        public string CodigoLancamentoAutomaticoValorIRRF
        {
            get
            {
                return _codigoLancamentoAutomaticoValorIRRF;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_codigoLancamentoAutomaticoValorIRRF.Equals(value))
                {
                    _codigoLancamentoAutomaticoValorIRRF = value;
                    PropertyHasChanged("CodigoLancamentoAutomaticoValorIRRF");
                }
            }
        }

        public string CodigoLancamentoAutomaticoINSSRetido
        {
            get
            {
                return _codigoLancamentoAutomaticoINSSRetido;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_codigoLancamentoAutomaticoINSSRetido.Equals(value))
                {
                    _codigoLancamentoAutomaticoINSSRetido = value;
                    PropertyHasChanged("CodigoLancamentoAutomaticoINSSRetido");
                }
            }
        }

        public string CodigoLancamentoAutomaticoISSRetido
        {
            get
            {
                return _codigoLancamentoAutomaticoISSRetido;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_codigoLancamentoAutomaticoISSRetido.Equals(value))
                {
                    _codigoLancamentoAutomaticoISSRetido = value;
                    PropertyHasChanged("CodigoLancamentoAutomaticoISSRetido");
                }
            }
        }

        public string CodigoLancAutomaticoValorCSLL
        {
            get
            {
                return _codigoLancAutomaticoValorCSLL;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_codigoLancAutomaticoValorCSLL.Equals(value))
                {
                    _codigoLancAutomaticoValorCSLL = value;
                    PropertyHasChanged("CodigoLancAutomaticoValorCSLL");
                }
            }
        }

        public string CodigoLancamentoAutomaticoValorCOFINS
        {
            get
            {
                return _codigoLancamentoAutomaticoValorCOFINS;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_codigoLancamentoAutomaticoValorCOFINS.Equals(value))
                {
                    _codigoLancamentoAutomaticoValorCOFINS = value;
                    PropertyHasChanged("CodigoLancamentoAutomaticoValorCOFINS");
                }
            }
        }

        public string CodigoLancamentoAutomaticoValorPIS
        {
            get
            {
                return _codigoLancamentoAutomaticoValorPIS;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_codigoLancamentoAutomaticoValorPIS.Equals(value))
                {
                    _codigoLancamentoAutomaticoValorPIS = value;
                    PropertyHasChanged("CodigoLancamentoAutomaticoValorPIS");
                }
            }
        }

        public string CodigoLancamentoAutomaticoSubempreitada
        {
            get
            {
                return _codigoLancamentoAutomaticoSubempreitada;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_codigoLancamentoAutomaticoSubempreitada.Equals(value))
                {
                    _codigoLancamentoAutomaticoSubempreitada = value;
                    PropertyHasChanged("CodigoLancamentoAutomaticoSubempreitada");
                }
            }
        }

        #endregion

        #region Automatic Datasource

        /// <summary>
        /// Obtém ou define o campo utilizado pela pesquisa genérica do ParametroAlterDataPesquisa.
        /// </summary>
        private string _genericFilter = string.Empty;
        /// <summary>
        /// Free-text criterion that GetFilter matches against every code column at once. It is
        /// ANDed with any specific criteria set on the other properties.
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
                    value = string.Empty;
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        #endregion

        /// <summary>
        /// Private so that instances are created only through New.
        /// </summary>
        private ParametroAlterDataPesquisa() { /* require use of factory method */ }

        /// <summary>
        /// Returns a blank criteria object; all criteria are at their defaults, so GetFilter on it
        /// yields an empty string.
        /// </summary>
        public static ParametroAlterDataPesquisa New()
        {
            return new ParametroAlterDataPesquisa();
        }

        /// <summary>
        /// Retorna o filtro para consulta do objeto.
        /// </summary>
        /// <returns></returns>
        public string GetFilter()
        {
            System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US");
            // Each emitted clause ends in " AND " so the next clause can be appended directly; the
            // trailing separator is trimmed after all criteria are processed.
            StringBuilder filter = new StringBuilder();

            // The Guid is formatted inside quotes in its default hyphenated form, giving for
            // example Id = '<guid>' AND.
            if (_id != System.Guid.Empty)
            {
                filter.Append(string.Format("Id = '{0}' AND ", _id));
            }

            if (_principal_EmpresasId != System.Guid.Empty)
            {
                filter.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
            }

            // Each code criterion becomes a contains-match: the text passed through
            // FilterParser.Parse is wrapped in % wildcards. For example, CodigoEmpresa set to some
            // text t gives CodigoEmpresa LIKE '%<parsed t>%' AND.
            if (!string.IsNullOrEmpty(_codigoEmpresa))
            {
                filter.Append(string.Format("CodigoEmpresa LIKE '%{0}%' AND ", FilterParser.Parse(_codigoEmpresa)));
            }

            if (!string.IsNullOrEmpty(_codigoOperacao))
            {
                filter.Append(string.Format("CodigoOperacao LIKE '%{0}%' AND ", FilterParser.Parse(_codigoOperacao)));
            }

            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoValorNota))
            {
                filter.Append(string.Format("CodigoLancamentoAutomaticoValorNota LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoValorNota)));
            }

            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoValorISS))
            {
                filter.Append(string.Format("CodigoLancamentoAutomaticoValorISS LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoValorISS)));
            }

            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoValorMaterial))
            {
                filter.Append(string.Format("CodigoLancamentoAutomaticoValorMaterial LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoValorMaterial)));
            }

            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoValorIRRF))
            {
                filter.Append(string.Format("CodigoLancamentoAutomaticoValorIRRF LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoValorIRRF)));
            }

            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoINSSRetido))
            {
                filter.Append(string.Format("CodigoLancamentoAutomaticoINSSRetido LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoINSSRetido)));
            }

            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoISSRetido))
            {
                filter.Append(string.Format("CodigoLancamentoAutomaticoISSRetido LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoISSRetido)));
            }

            if (!string.IsNullOrEmpty(_codigoLancAutomaticoValorCSLL))
            {
                filter.Append(string.Format("CodigoLancAutomaticoValorCSLL LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancAutomaticoValorCSLL)));
            }

            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoValorCOFINS))
            {
                filter.Append(string.Format("CodigoLancamentoAutomaticoValorCOFINS LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoValorCOFINS)));
            }

            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoValorPIS))
            {
                filter.Append(string.Format("CodigoLancamentoAutomaticoValorPIS LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoValorPIS)));
            }

            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoSubempreitada))
            {
                filter.Append(string.Format("CodigoLancamentoAutomaticoSubempreitada LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoSubempreitada)));
            }

            // Runs after all specific clauses, so the OR group always comes last. Any AND clauses
            // before it stay joined to the group: for example, A AND (x OR y).
            if (_genericFilter != string.Empty)
            {
                // The parsed form is kept in a local, so the field keeps the text as entered.
                string genericFilter = FilterParser.Parse(_genericFilter);
                // Parentheses keep the OR alternatives together, so the preceding AND applies to
                // the whole group and not just to its first term.
                filter.Append("(");
                filter.Append(string.Format("CodigoEmpresa LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("CodigoOperacao LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("CodigoLancamentoAutomaticoValorNota LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("CodigoLancamentoAutomaticoValorISS LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("CodigoLancamentoAutomaticoValorMaterial LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("CodigoLancamentoAutomaticoValorIRRF LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("CodigoLancamentoAutomaticoINSSRetido LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("CodigoLancamentoAutomaticoISSRetido LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("CodigoLancAutomaticoValorCSLL LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("CodigoLancamentoAutomaticoValorCOFINS LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("CodigoLancamentoAutomaticoValorPIS LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("CodigoLancamentoAutomaticoSubempreitada LIKE '%{0}%' OR ", genericFilter));
                filter.Append(")");
            }

            // At this point the text ends either with " AND " (specific criteria only) or with "
            // OR )" (generic group present). It is empty when no criterion is set.
            string f = filter.ToString();
            // Strips the final " AND " when there is no generic group. For example, "Id = 'g' AND
            // " becomes "Id = 'g'". The emptiness check prevents Substring from running on an
            // empty string.
            if (f != string.Empty && f.Substring(f.Length - 5, 5) == " AND ")
            {
                f = f.Remove(f.Length - 5, 5);
            }
            // Handles the generic group, whose last term leaves " OR " before the closing
            // parenthesis. This check cannot overlap with the previous one, because a string
            // ending in " OR )" never ends in " AND ".
            if (f != string.Empty && f.Substring(f.Length - 5, 5) == " OR )")
            {
                // Removes only four characters starting five from the end, which deletes " OR "
                // and keeps ")". For example, "... LIKE '%p%' OR )" becomes "... LIKE '%p%')".
                f = f.Remove(f.Length - 5, 4);
            }
            // Caches the expression so that the Filter property returns it. If no criteria are
            // set, this assigns an empty string, which clears any earlier result.
            _filter = f;

            return _filter;
        }
    }
}
