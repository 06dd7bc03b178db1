/*
 * Holds search criteria for standard documents and turns them into a filter text. Each setter
 * stores a value only when it differs and reports the change through PropertyHasChanged, and the
 * string setters turn null into empty without trimming. GetFilter reads every field, joins the set
 * ones with AND, appends an OR group for the generic term last, trims the trailing connector and
 * caches the text in Filter. The result has the column-condition form that
 * DocumentoPadraoViewListInfo places after WHERE.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;


namespace SIVPP.Library.DocumentosPadroes
{
    /// <summary>
    /// Critérios de pesquisa de DocumentoPadrao.
    /// </summary>
    [Serializable()]
    public class DocumentoPadraoPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region ATRIBUTOS DE CLASSE

        #region INSTÂNCIAS

        /// <summary>
        /// Empty until GetFilter runs. It then holds the latest built text, and later property
        /// changes do not alter it until GetFilter is called again.
        /// </summary>
        private string _filter = string.Empty;
        /// <summary>
        /// Guid.Empty in either Guid field means no condition on that column.
        /// </summary>
        private Guid _id = Guid.Empty;
        private Guid _principal_GrupoGerencialId = Guid.Empty;
        private string _tipo = string.Empty;
        private string _titulo = string.Empty;
        /// <summary>
        /// Kept as text rather than bool so that empty can mean no condition. GetFilter compares it
        /// with LIKE without wildcards, so only the whole given value matches.
        /// </summary>
        private string _possuiVencimento = string.Empty;
        private string _principal_GrupoGerencialNome = string.Empty;
        private string _genericFilter = string.Empty;

        #endregion // INSTÂNCIAS

        #endregion // ATRIBUTOS DE CLASSE

        #region PROPRIEDADES
        /// <summary>
        /// Propriedade que recebe a string do filtro.
        /// </summary>
        public string Filter { get { return _filter; } }

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }
        public Guid Principal_GrupoGerencialId
        {
            get { return _principal_GrupoGerencialId; }
            set
            {
                if (_principal_GrupoGerencialId != value)
                {
                    _principal_GrupoGerencialId = value;
                    PropertyHasChanged("Principal_GrupoGerencialId");
                }
            }
        }
        public string Tipo
        {
            get { return _tipo; }
            set
            {
                // Null becomes empty so that GetFilter only has to test for empty. Unlike
                // DocumentoPadrao.Tipo, the value is not trimmed here.
                if (value == null) value = string.Empty;
                if (_tipo != value)
                {
                    _tipo = value;
                    PropertyHasChanged("Tipo");
                }
            }
        }
        public string Titulo
        {
            get { return _titulo; }
            set
            {
                if (value == null) value = string.Empty;
                if (_titulo != value)
                {
                    _titulo = value;
                    PropertyHasChanged("Titulo");
                }
            }
        }
        public string PossuiVencimento
        {
            get { return _possuiVencimento; }
            set
            {
                if (value == null) value = string.Empty;
                if (_possuiVencimento != value)
                {
                    _possuiVencimento = value;
                    PropertyHasChanged("PossuiVencimento");
                }
            }
        }
        public string Principal_GrupoGerencialNome
        {
            get { return _principal_GrupoGerencialNome; }
            set
            {
                if (value == null) value = string.Empty;
                if (_principal_GrupoGerencialNome != value)
                {
                    _principal_GrupoGerencialNome = value;
                    PropertyHasChanged("Principal_GrupoGerencialNome");
                }
            }
        }
        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if (value == null) value = string.Empty;
                if (_genericFilter != value)
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        #endregion // PROPRIEDADES

        #region MÉTODOS

        #region CONSTRUTORES
        /// <summary>
        /// Private, so instances come only through New.
        /// </summary>
        private DocumentoPadraoPesquisa() {}

        /// <summary>
        /// Cria um novo objeto deste tipo, com a estrutura padrão criada (Versão default).
        /// </summary>
        public static DocumentoPadraoPesquisa New()
        {
            return new DocumentoPadraoPesquisa();
        }
        #endregion // CONSTRUTORES

        /// <summary>
        /// Retorna a string de filtro para os critérios aplicados na tela.
        /// </summary>
        public string GetFilter()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");

            // Guid conditions use exact equality. The text fields below use LIKE with % on both
            // sides of the FilterParser.Parse result, so a Titulo that Parse leaves as abc yields
            // "Titulo LIKE '%abc%' AND ".
            if (_id != Guid.Empty)
            {
                sb.Append(string.Format("Id = '{0}' AND ", _id));
            }
            if (_principal_GrupoGerencialId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_GrupoGerencialId = '{0}' AND ", _principal_GrupoGerencialId));
            }
            if (!string.IsNullOrEmpty(_tipo))
            {
                sb.Append(string.Format("Tipo LIKE '%{0}%' AND ", FilterParser.Parse(_tipo)));
            }
            if (!string.IsNullOrEmpty(_titulo))
            {
                sb.Append(string.Format("Titulo LIKE '%{0}%' AND ", FilterParser.Parse(_titulo)));
            }
            if (!string.IsNullOrEmpty(_possuiVencimento))
            {
                sb.Append(string.Format("PossuiVencimento LIKE '{0}' AND ", FilterParser.Parse(_possuiVencimento)));
            }
            if (!string.IsNullOrEmpty(_principal_GrupoGerencialNome))
            {
                sb.Append(string.Format("Principal_GrupoGerencialNome LIKE '%{0}%' AND ", FilterParser.Parse(_principal_GrupoGerencialNome)));
            }
            // The generic term is matched against four columns, joined by OR inside parentheses.
            // Because this group is appended last, it follows any AND conditions; for example, Id
            // set plus term x gives "Id = '...' AND (Tipo LIKE '%x%' OR ... OR )".
            if (_genericFilter != string.Empty)
            {
                string genericFilter = FilterParser.Parse(_genericFilter);

                sb.Append("(");
                sb.Append(string.Format("Tipo LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Titulo LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("TipoEntidade LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Principal_GrupoGerencialNome LIKE '%{0}%' OR ", genericFilter));
                sb.Append(")");
            }

            string result = sb.ToString();

            // Every fragment is longer than five characters, so Substring cannot go out of range
            // on a nonempty result. Without a generic term the text ends in " AND ", which is
            // dropped: "Tipo LIKE '%pdf%' AND " becomes "Tipo LIKE '%pdf%'".
            if ((result != string.Empty) && (result.Substring(result.Length - 5, 5) == " AND "))
            {
                result = result.Remove(result.Length - 5, 5);
            }

            // With a generic term the text ends in " OR )". Removing four characters starting five
            // from the end deletes " OR " and keeps the closing parenthesis, giving "... LIKE
            // '%x%')".
            if ((result != string.Empty) && (result.Substring(result.Length - 5, 5) == " OR )"))
            {
                result = result.Remove(result.Length - 5, 4);
            }

            _filter = result;

            return _filter;
        }

        #endregion // MÉTODOS
    }
}
