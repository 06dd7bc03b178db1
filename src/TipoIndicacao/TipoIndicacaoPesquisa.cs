/*
 * Search object that collects optional filter values and turns them into a condition string in SQL
 * syntax. GetFilter adds one condition for each filled field, joined by AND, and then appends an
 * OR group when GenericFilter is set. It trims the trailing connector, stores the result for the
 * Filter property and returns it. Every text value goes through FilterParser.Parse before it is
 * placed inside quotes.
 */
using System;
using Csla;

namespace SIVPP.Library.TipoIndicacao
{
    [Serializable]
    public class TipoIndicacaoPesquisa : Csla.Core.BusinessBase, OtimizaCsla.ISearchBase
    {
        #region Campos privados para controle de filtro
        /// <summary>
        /// Holds the last result of GetFilter. It is read-only through Filter and stays unchanged
        /// until GetFilter runs again.
        /// </summary>
        private String _filter = String.Empty;
        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private String _nome = String.Empty;
        /// <summary>
        /// Situacao is text here rather than a bool, so empty means no condition on it.
        /// </summary>
        private String _situacao = String.Empty;
        private String _genericFilter = String.Empty;
        #endregion
        #region Propriedades para preenchimento dos parâmetros de seleção

        public string Filter
        {
            get { return _filter; }
        }
        [System.ComponentModel.DataObjectField(true, false)]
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
        public string Nome
        {
            get { return _nome; }
            set
            {
                // Null becomes empty but, unlike the editable object, the text is not trimmed.
                if (value == null) value = String.Empty;
                    if (!_nome.Equals(value))
                    {
                        _nome = value;
                        PropertyHasChanged("Nome");
                    }
            }
        }
        public string Situacao
        {
            get { return _situacao; }
            set
            {
                if (value == null) value = String.Empty;
                if (!_situacao.Equals(value))
                {
                    _situacao = value;
                    PropertyHasChanged("Situacao");
                }
            }
        }
        public string GenericFilter
        {
            get { return _genericFilter; }
            set { if (value == null) value = String.Empty; if (!_genericFilter.Equals(value)) { _genericFilter = value; PropertyHasChanged("GenericFilter"); } }
        }
        #endregion
        #region Construtores
        /// <summary>
        /// The private constructor leaves New as the only way to create an instance.
        /// </summary>
        private TipoIndicacaoPesquisa() { }
        public static TipoIndicacaoPesquisa New()
        {
            return new TipoIndicacaoPesquisa();
        }
        #endregion

        public string GetFilter()
        {
            System.Globalization.CultureInfo enUS = new System.Globalization.CultureInfo("en-US");
            System.Text.StringBuilder strFilter = new System.Text.StringBuilder();
            if (_id != Guid.Empty) strFilter.Append(String.Format("Id = '{0}' AND ", _id));
            if (_principal_EmpresasId != Guid.Empty) strFilter.Append(String.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
            // Nome matches anywhere via %…%, while Situacao is compared with LIKE and no
            // wildcards.
            if (!String.IsNullOrEmpty(_nome)) strFilter.Append(String.Format("Nome LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_nome)));
            if (!String.IsNullOrEmpty(_situacao)) strFilter.Append(String.Format("Situacao LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_situacao)));
            // With only GenericFilter "abc" set, the builder holds "(Nome LIKE '%abc%' OR Situacao
            // LIKE 'abc' OR )" before trimming.
            if (_genericFilter != String.Empty)
            {
                string genericFilter = OtimizaCsla.FilterParser.Parse(_genericFilter);
                strFilter.Append("(");
                strFilter.Append(String.Format("Nome LIKE '%{0}%' OR ", genericFilter));
                strFilter.Append(String.Format("Situacao LIKE '{0}' OR ", genericFilter));
                strFilter.Append(")");
            }
            string retorno = strFilter.ToString();
            // The AND check runs first. A string ending in the OR group ends with ")" and is left
            // alone here.
            if (retorno != string.Empty && retorno.Substring(retorno.Length - 5, 5) == " AND ") retorno = retorno.Remove(retorno.Length - 5, 5);
            // Remove takes 4 characters starting 5 from the end, dropping " OR " but keeping ")".
            // The example gives "(Nome LIKE '%abc%' OR Situacao LIKE 'abc')".
            if (retorno != string.Empty && retorno.Substring(retorno.Length - 5, 5) == " OR )") retorno = retorno.Remove(retorno.Length - 5, 4);
            _filter = retorno;
            return _filter;
        }
    }
}
