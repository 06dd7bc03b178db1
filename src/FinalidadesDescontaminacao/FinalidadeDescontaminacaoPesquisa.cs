/*
 * Search criteria for FinalidadeDescontaminacao. Callers set Id, Descricao, Ativo or
 * GenericFilter, and GetFilter turns the non-empty ones into a filter expression string, which it
 * also stores in Filter. Field clauses are joined with AND. GenericFilter adds a parenthesised OR
 * group over Descricao and Ativo.
 */
using System;
using Csla;
using Csla.Data;
using CoreLibrary;
using System.Globalization;
using TalberiaCsla;
using System.Text;

namespace SIVPP.Library.FinalidadesDescontaminacao
{
    [Serializable()]
    public class FinalidadeDescontaminacaoPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region Atributos

        private string _filter = string.Empty;
        private Guid _id = Guid.Empty;
        private string _descricao = string.Empty;
        private string _ativo = string.Empty;
        private string _genericFilter = string.Empty;

        #endregion

        #region Construtores

        /// <summary>
        /// Constructor.
        /// </summary>
        private FinalidadeDescontaminacaoPesquisa() { }

        public static FinalidadeDescontaminacaoPesquisa New()
        {
            return new FinalidadeDescontaminacaoPesquisa();
        }

        #endregion

        #region Propriedades

        /// <summary>
        /// Holds the result of the last GetFilter call; it is empty until GetFilter has run.
        /// </summary>
        public string Filter
        {
            get
            {
                return _filter;
            }
        }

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

        public string Descricao
        {
            get { return _descricao; }
            set
            {
                // Null is stored as empty, so GetFilter treats both the same way.
                if (value == null) value = string.Empty;

                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }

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

        #region Métodos

        public string GetFilter()
        {
            CultureInfo ci = new CultureInfo("en-US");

            StringBuilder filter = new StringBuilder();

            // Guid.Empty means no Id filter.
            if (_id != Guid.Empty)
            {
                filter.Append(string.Format("Id = '{0}' AND ", _id));
            }
            if (!string.IsNullOrEmpty(_descricao))
            {
                filter.Append(string.Format("Descricao LIKE '%{0}%' AND ", FilterParser.Parse(_descricao)));
            }
            if (!string.IsNullOrEmpty(_ativo))
            {
                filter.Append(string.Format("Ativo LIKE '{0}' AND ", FilterParser.Parse(_ativo)));
            }

            // Each field clause ends with " AND " and each OR term ends with " OR "; the trailing
            // separators are stripped below.
            if (_genericFilter != string.Empty)
            {
                string genericFilter = FilterParser.Parse(_genericFilter);

                filter.Append("(");

                filter.Append(string.Format("Descricao LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Ativo LIKE '{0}' OR ", genericFilter));
                filter.Append(")");
            }


                string tempfilter = filter.ToString();
                // Example: Descricao "abc" alone gives "Descricao LIKE '%abc%' AND ", which is
                // trimmed to "Descricao LIKE '%abc%'". When GenericFilter is set, the text ends in
                // " OR )" instead, so any AND before the group stays and joins the group to the
                // clauses before it.
                if (tempfilter != string.Empty && tempfilter.Substring(tempfilter.Length - 5, 5) == " AND ")
                    tempfilter = tempfilter.Remove(tempfilter.Length - 5, 5);

                // Removes 4 of the last 5 characters, keeping the closing parenthesis. For
                // example, "(Descricao LIKE '%x%' OR Ativo LIKE 'x' OR )" becomes "(Descricao LIKE
                // '%x%' OR Ativo LIKE 'x')".
                if (tempfilter != string.Empty && tempfilter.Substring(tempfilter.Length - 5, 5) == " OR )")
                    tempfilter = tempfilter.Remove(tempfilter.Length - 5, 4);

                _filter = tempfilter;

                return _filter;

        }

        #endregion
    }
}
