/*
 * Collects optional product search criteria and turns them into a SQL WHERE-clause fragment that
 * ProdutoViewListInfo consumes through ISearchBase. Each field that is set adds one condition
 * joined with AND. GenericFilter instead adds a parenthesized OR group that matches its text
 * against both Nome and Situacao. Empty strings and Guid.Empty are treated as no criterion.
 * GetFilter builds the text and stores it in Filter, so Filter stays empty until GetFilter has
 * run.
 */
using System;
using System.ComponentModel;
using System.Text;
using Csla;
using Csla.Core;
using OtimizaCsla;

namespace SIVPP.Library.GrupoProduto.Produtos
{
    /// <summary>
    /// Objeto responsável pelo filtro da pesquisa da entidade Produto
    /// </summary>
    [Serializable]
    public class ProdutoPesquisa : BusinessBase, ISearchBase
    {
        private string _filter = string.Empty;
        public string Filter { get { return _filter; } }

        private Guid _id = Guid.Empty;
        /// <summary>
        /// Guid Chave primária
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

        private Guid _grupoId = Guid.Empty;
        /// <summary>
        /// Filtro por Grupo
        /// </summary>
        public Guid GrupoId
        {
            get { return _grupoId; }
            set
            {
                if (!_grupoId.Equals(value))
                {
                    _grupoId = value;
                    PropertyHasChanged("GrupoId");
                }
            }
        }

        private string _nome = string.Empty;
        /// <summary>
        /// Filtro por Nome
        /// </summary>
        public string Nome
        {
            get { return _nome; }
            set
            {
                // Null becomes empty, which GetFilter treats as no condition; unlike Produto.Nome,
                // the value is not trimmed.
                if (value == null) value = string.Empty;
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        private string _situacao = string.Empty;
        /// <summary>
        /// Filtro por Situacao
        /// </summary>
        public string Situacao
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

        private string _genericFilter = string.Empty;
        /// <summary>
        /// Filtro por Nome e Situacao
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

        private ProdutoPesquisa()
        {
        }

        /// <summary>
        /// Cria uma nova instancia de SearchObject.
        /// </summary>
        /// <returns>SearchObject.</returns>
        public static ProdutoPesquisa New()
        {
            return new ProdutoPesquisa();
        }

        /// <summary>
        /// Método de criação de filtro
        /// </summary>
        /// <returns>String do filtro</returns>
        public string GetFilter()
        {
            // Each condition is appended with a trailing " AND ", and the generic group's terms
            // with " OR ". The cleanup below removes the dangling connector; for example, with
            // GrupoId and Nome set, the text "GrupoId = '<guid>' AND Nome LIKE '%<parsed>%' AND "
            // loses its final " AND ".
            StringBuilder filter = new StringBuilder();

            if (_id != Guid.Empty)
            {
                filter.Append(String.Format("Id = '{0}' AND ", _id));
            }

            if (_grupoId != Guid.Empty)
            {
                filter.Append(String.Format("GrupoId = '{0}' AND ", _grupoId));
            }

            if (!String.IsNullOrEmpty(_nome))
            {
                // Nome is matched as a substring by wrapping it in % wildcards. Situacao below
                // gets no wildcards, so it must match the whole column value unless its text
                // carries its own.
                filter.Append(String.Format("Nome LIKE '%{0}%' AND ", FilterParser.Parse(_nome)));
            }

            if (!String.IsNullOrEmpty(_situacao))
            {
                filter.Append(String.Format("Situacao LIKE '{0}' AND ", FilterParser.Parse(_situacao)));
            }

            if (_genericFilter != string.Empty)
            {
                string genericFilter = FilterParser.Parse(_genericFilter);
                // Any AND-joined conditions before the group stay in front of it, because the
                // group itself starts with no connector.
                filter.Append("(");

                filter.Append(String.Format("Nome LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("Situacao LIKE '{0}' OR ", genericFilter));

                filter.Append(")");
            }

            string strFilter = filter.ToString();

            // At most one of the two cleanups applies: the text ends in " AND " only when
            // GenericFilter is empty, and in " OR )" only when it is set.
            if (strFilter != string.Empty && strFilter.Substring(strFilter.Length - 5, 5) == " AND ")
                strFilter = strFilter.Remove(strFilter.Length - 5, 5);
            // Removing 4 of the last 5 characters drops " OR " but keeps the closing parenthesis,
            // giving "(Nome LIKE '%x%' OR Situacao LIKE 'x')".
            if (strFilter != string.Empty && strFilter.Substring(strFilter.Length - 5, 5) == " OR )")
                strFilter = strFilter.Remove(strFilter.Length - 5, 4);

            _filter = strFilter;

            return _filter;
        }
    }
}
