/*
 * Holds optional search criteria for reports and turns them into a filter expression string, built
 * from conditions joined with AND. An empty Guid or an empty string in a field means that field
 * adds no condition. `GetFilter` builds the text, stores it as `Filter` and returns it, so
 * `Filter` stays stale until `GetFilter` is called again. Unlike the editable report, these
 * setters do not trim their input.
 */
using System;
using System.Globalization;
using System.Data.SqlClient;
using System.Text;
using Csla;
using Csla.Data;
using OtimizaCsla;
using System.ComponentModel;

namespace SIVPP.Library.Relatorio
{
    [Serializable()]
    public class RelatorioPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        /// <summary>
        /// This holds the result of the last `GetFilter` call and is empty until that method has
        /// run.
        /// </summary>
        String _filter = string.Empty;
        Guid _id = Guid.Empty;
        Guid _principal_EmpresasId = Guid.Empty;
        String _tipoRelatorio = String.Empty;
        String _nome = String.Empty;
        String _descricao = String.Empty;
        /// <summary>
        /// `Binario` and `Situacao` are kept as text here because they only feed LIKE patterns in
        /// the filter.
        /// </summary>
        String _binario = String.Empty;
        String _situacao = String.Empty;
        String _genericFilter = String.Empty;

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

        public String TipoRelatorio
        {
            get { return _tipoRelatorio; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_tipoRelatorio.Equals(value))
                {
                    _tipoRelatorio = value;
                    PropertyHasChanged("TipoRelatorio");
                }
            }
        }

        public String Nome
        {
            get { return _nome; }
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

        public String Descricao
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

        public String Binario
        {
            get { return _binario; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_binario.Equals(value))
                {
                    _binario = value;
                    PropertyHasChanged("Binario");
                }
            }
        }

        public String Situacao
        {
            get { return _situacao; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_situacao.Equals(value))
                {
                    _situacao = value;
                    PropertyHasChanged("Situacao");
                }
            }
        }

        public String Filter
        {
            get { return _filter; }
        }

        public String GenericFilter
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

        private RelatorioPesquisa()
        { /* require use of factory methods */ }

        public static RelatorioPesquisa New()
        {
            return new RelatorioPesquisa();
        } 

        public String GetFilter()
        {
            CultureInfo enUS = new CultureInfo("en-US");
            StringBuilder filterBuilder = new StringBuilder();

            // Each active field adds a condition followed by `" AND "`, and the trailing connector
            // is removed at the end. Guid fields use equality. `TipoRelatorio`, `Nome` and
            // `Descricao` use contains-style `%...%` patterns. `Binario` and `Situacao` have no
            // wildcards, so they match the parsed text only as a whole pattern.
            if (_id != Guid.Empty)
                filterBuilder.Append(String.Format("Id = '{0}' AND ", _id));

            if (_principal_EmpresasId != Guid.Empty)
                filterBuilder.Append(String.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));

            if (!String.IsNullOrEmpty(_tipoRelatorio))
                filterBuilder.Append(String.Format("TipoRelatorio LIKE '%{0}%' AND ", FilterParser.Parse(_tipoRelatorio)));

            if (!String.IsNullOrEmpty(_nome))
                filterBuilder.Append(String.Format("Nome LIKE '%{0}%' AND ", FilterParser.Parse(_nome)));

            if (!String.IsNullOrEmpty(_descricao))
                filterBuilder.Append(String.Format("Descricao LIKE '%{0}%' AND ", FilterParser.Parse(_descricao)));

            if (!String.IsNullOrEmpty(_binario))
                filterBuilder.Append(String.Format("Binario LIKE '{0}' AND ", FilterParser.Parse(_binario)));

            if (!String.IsNullOrEmpty(_situacao))
                filterBuilder.Append(String.Format("Situacao LIKE '{0}' AND ", FilterParser.Parse(_situacao)));

            // The generic text is OR-ed across four columns inside parentheses. With field
            // conditions also set, the last `" AND "` stays before the `"("` and joins the group
            // to them.
            if (_genericFilter != string.Empty)
            {
                // The parsed form is kept in a local, so the field keeps the text as entered.
                String genericFilter = FilterParser.Parse(_genericFilter);
                filterBuilder.Append("(");
                filterBuilder.Append(String.Format("Nome LIKE '%{0}%' OR ", genericFilter));
                filterBuilder.Append(String.Format("Descricao LIKE '%{0}%' OR ", genericFilter));
                filterBuilder.Append(String.Format("Binario LIKE '{0}' OR ", genericFilter));
                filterBuilder.Append(String.Format("Situacao LIKE '{0}' OR ", genericFilter));
                filterBuilder.Append(")");
            }

            String filter = filterBuilder.ToString();

            // For example, with the company id set and `Nome` parsed to `abc`, the builder holds
            // `"Principal_EmpresasId = '...' AND Nome LIKE '%abc%' AND "`, and the last 5
            // characters are cut off.
            if (filter != String.Empty && filter.Substring(filter.Length - 5, 5) == " AND ")
                filter = filter.Remove(filter.Length - 5, 5);

            // The generic group always ends in `" OR )"`. Removing 4 characters from Length-5
            // drops `" OR "` and keeps the `")"`, so `"(... Situacao LIKE 'x' OR )"` becomes
            // `"(... Situacao LIKE 'x')"`.
            if (filter != String.Empty && filter.Substring(filter.Length - 5, 5) == " OR )")
                filter = filter.Remove(filter.Length - 5, 4);

            _filter = filter;

            return _filter;
       }
    }
}
