using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.Text;
using System.Globalization;

namespace SIVPP.Library.TipoServico
{
    /// <summary>
    /// TipoServico (editable root object).<br/>
    /// This is a generated <see cref="TipoServicoPesquisa"/> business object.
    /// </summary>
    [Serializable]
    public class TipoServicoPesquisa : Csla.Core.BusinessBase
    {
        #region Business Methods

        private string _filter = string.Empty;

        /// <summary>
        /// Filtro para pesquisa.
        /// </summary>
        /// <value>The Filter.</value>
        public string Filter
        {
            get
            {
                return _filter;
            }
        }


        private string _descricao = string.Empty;

        /// <summary>
        /// Gets or sets the Descricao.
        /// </summary>
        /// <value>The Descricao.</value>
        public string Descricao
        {
            get
            {
                return _descricao;
            }
            set
            {
                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    this.PropertyHasChanged("Descricao");
                }
            }
        }

        private string _situacao = string.Empty;

        /// <summary>
        /// Gets or sets the Situacao.
        /// </summary>
        /// <value>The Situacao.</value>
        public string Situacao
        {
            get
            {
                return _situacao;
            }
            set
            {
                if (!_situacao.Equals(value))
                {
                    _situacao = value;
                    this.PropertyHasChanged("Situacao");
                }
            }
        }


        private string _genericFilter = string.Empty;

        /// <summary>
        /// Filtro genérico.
        /// </summary>
        /// <value>The GenericFilter.</value>
        public string GenericFilter
        {
            get
            {
                return _genericFilter;
            }
            set
            {
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    this.PropertyHasChanged("GenericFilter");
                }
            }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Prevents a default instance of the <see cref="TipoServicoPesquisa"/> class from being created.
        /// </summary>
        private TipoServicoPesquisa() { }

        /// <summary>
        /// Factory method. Creates a new <see cref="TipoServicoPesquisa"/> object and returns the new object.
        /// </summary>
        /// <returns>A reference to the created <see cref="TipoServicoPesquisa"/> object.</returns>
        public static TipoServicoPesquisa New()
        {
            return new TipoServicoPesquisa();
        }
        #endregion

        #region Auziliares

        /// <summary>
        /// Gets the filter.
        /// </summary>
        /// <returns></returns>
        public string GetFilter()
        {
            // Not used below; the filter text is built without culture-specific formatting.
            CultureInfo ci = new CultureInfo("en-US");
            StringBuilder _sb = new StringBuilder();

            if (_descricao != string.Empty)
            {
                // Single quotes are doubled so the value stays inside its string literal; a value
                // of "D'Agua" becomes 'D''Agua'.
                _sb.Append(string.Format("Descricao LIKE '%{0}%' AND\r\n", _descricao.Replace("'", "''")));
            }
            if (_situacao != string.Empty)
            {
                // Each condition ends in " AND" plus a line break so the last one can be trimmed
                // afterwards.
                _sb.Append(string.Format("Situacao = '{0}' AND\r\n", _situacao.Replace("'", "''")));
            }
            if (_genericFilter != string.Empty)
            {
                string genericFilter = this._genericFilter.Replace("'", "''");
                // The generic filter is grouped in brackets so its OR terms do not mix with the
                // AND conditions.
                _sb.Append("(");
                _sb.Append(string.Format("Descricao LIKE '%{0}%' OR\r\n", genericFilter));
                _sb.Append(")");
            }

            string _filterStr = _sb.ToString();

            // remove último AND
            if (_filterStr != string.Empty && _filterStr.Substring(_filterStr.Length - 6, 6) == " AND\r\n")
            {
                _filterStr = _filterStr.Remove(_filterStr.Length - 5, 5);
            }

            // remove último OR
            if (_filterStr != string.Empty && _filterStr.Substring(_filterStr.Length - 6, 6) == " OR\r\n)")
            {
                _filterStr = _filterStr.Remove(_filterStr.Length - 5, 4);
            }


            // The result is also kept in Filter, so later reads see the last built value; with no
            // fields set it is empty.
            this._filter = _filterStr;

            return this._filter;
        }

        #endregion
    }
}
