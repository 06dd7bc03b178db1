/*
 * Builds a text filter expression over the Descricao column from two search values. The setters
 * only store the values and signal the change. GetFilter joins the specific condition with AND
 * ahead of the general condition in parentheses, strips the dangling joiner, and caches the result
 * in Filter.
 */
using System;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;

using Csla;
using Csla.Data;

using TalberiaCsla;

namespace SIVPP.Library.MarcaModelo
{
    [Serializable()]
    public class MarcaModeloPesquisa : Csla.Core.BusinessBase, OtimizaCsla.ISearchBase
    {
        #region Variáveis

        /// <summary>
        /// Holds the last result of GetFilter and stays empty until GetFilter is called.
        /// </summary>
        string _filter = string.Empty;

        string _descricao = string.Empty;

        string _genericFilter = string.Empty;
        #endregion

        #region Propriedades

        public String Filter
        {
            get { return _filter; }
        }

        /// <summary>
        /// Unlike the editable MarcaModelo, this value is not trimmed; only null is turned into
        /// empty.
        /// </summary>
        public String Descricao
        {
            get
            {
                return _descricao;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }
        public String GenericFilter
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

        #region Métodos

        private MarcaModeloPesquisa() { }

        public static MarcaModeloPesquisa New()
        {
            return new MarcaModeloPesquisa();
        }

        public string GetFilter()
        {
            CultureInfo culture = new CultureInfo("en-US");
            StringBuilder stmFilter = new StringBuilder();

            // Filtro Específico

            if (!string.IsNullOrEmpty(_descricao))
            {
                // Each part is written with a trailing joiner; the joiner is stripped after the
                // parts are assembled.
                stmFilter.Append(string.Format("Descricao LIKE '%{0}%' AND ", FilterParser.Parse(_descricao)));
            }

            // Filtro Geral

            if (_genericFilter != string.Empty)
            {
                // The parsed form is kept in a local, so the field keeps the text as entered.
                string genericFilter = FilterParser.Parse(_genericFilter);

                // With only the general value "x", this yields "(Descricao LIKE '%x%' OR )" before
                // cleanup.
                stmFilter.Append("(");
                stmFilter.Append(string.Format("Descricao LIKE '%{0}%' OR ", genericFilter));
                stmFilter.Append(")");

            }

            // Padrão

            String filter = stmFilter.ToString();

            // Drops the trailing " AND " left when only Descricao is set: "Descricao LIKE '%abc%'
            // AND " becomes "Descricao LIKE '%abc%'". Any non-empty result is longer than five
            // characters, so Substring stays in range.
            if (filter != String.Empty && filter.Substring(filter.Length - 5, 5) == " AND ")
                filter = filter.Remove(filter.Length - 5, 5);

            // Removes four characters, " OR ", and keeps the ")", so "(Descricao LIKE '%x%' OR )"
            // becomes "(Descricao LIKE '%x%')". When both values are set, the text ends in " OR
            // )", so only this step applies.
            if (filter != String.Empty && filter.Substring(filter.Length - 5, 5) == " OR )")
                filter = filter.Remove(filter.Length - 5, 4);

            // With both values empty, the cached and returned filter is an empty string.
            _filter = filter;

            return _filter;
        }

        #endregion
    }
}
