/*
 * Search object that turns its filled fields into a SQL WHERE fragment for list queries. Each
 * non-empty field adds a condition joined with AND. GenericFilter adds one parenthesized OR group
 * that matches either Descricao or Ativo. GetFilter also stores the result in Filter, so Filter is
 * current only after GetFilter has run.
 */
using System;
using System.Data.SqlClient;
using System.Reflection.Emit;
using System.Text;
using Csla;
using Csla.Data;
using Csla.Validation;
using ClientDeployment.Library;
using Otimiza;
using OtimizaCsla;
using OtimizaCoreSF;
using SIVPP_Mensagens;
using Mensagens;

namespace SIVPP.Library.TiposDescontaminacao
{
    [Serializable()]
    public class TipoDescontaminacaoPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        /// <summary>
        /// Holds the text from the last GetFilter call. It is empty before the first call.
        /// </summary>
        private string _filter = string.Empty;
        public string Filter
        {
            get { return this._filter; }
        }


        private Guid _id = Guid.Empty;

        public Guid Id
        {
            get { return _id; }
            set
            {
                if (this._id != value)
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        private string _descricao = string.Empty;

        public string Descricao
        {
            get { return _descricao; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (this._descricao != value)
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }

        private string _ativo = string.Empty;

        public string Ativo
        {
            get { return _ativo; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (this._ativo != value)
                {
                    _ativo = value;
                    PropertyHasChanged("Ativo");
                }
            }
        }

        private string _genericFilter = string.Empty;

        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (this._genericFilter != value)
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        private TipoDescontaminacaoPesquisa()
        { }

        public static TipoDescontaminacaoPesquisa New()
        {
            return new TipoDescontaminacaoPesquisa();
        }

        public string GetFilter()
        {
            StringBuilder sb = new StringBuilder();

            if (this._id != Guid.Empty)
            {
                sb.Append(string.Format("Id = '{0}' AND ", this._id));
            }

            if (!string.IsNullOrEmpty(this._descricao))
            {
                // User text passes through FilterParser.Parse before it is placed inside quotes.
                // Descricao matches anywhere in the value, while Ativo has no wildcards added.
                sb.Append(string.Format("Descricao LIKE '%{0}%' AND ", FilterParser.Parse(this._descricao)));
            }

            if (!string.IsNullOrEmpty(this._ativo))
            {
                sb.Append(string.Format("Ativo LIKE '{0}' AND ", FilterParser.Parse(this._ativo)));
            }

            // The group always ends with " OR " before the closing parenthesis, and the trim below
            // removes it.
            if (this._genericFilter != string.Empty)
            {
                string filter = FilterParser.Parse(this._genericFilter);
                sb.Append("(");
                sb.Append(string.Format("Descricao LIKE '%{0}%' OR ", filter));
                sb.Append(string.Format("Ativo LIKE '{0}' OR ", filter));
            	sb.Append(")");
            }

            string retorno = sb.ToString();
            if (retorno != string.Empty)
            {
                // Each condition ends with " AND ". For example, "Id = '…' AND Descricao LIKE
                // '%x%' AND " loses its last five characters.
                if (retorno.Substring(retorno.Length - 5, 5) == " AND ")
                {
                    retorno = retorno.Remove(retorno.Length - 5, 5);
                }

                // With GenericFilter "x", the text ends "Ativo LIKE 'x' OR )". Removing four
                // characters at Length-5 drops " OR " and keeps the ")". Any non-empty result has
                // at least five characters, so Substring stays in range.
                if (retorno.Substring(retorno.Length - 5, 5) == " OR )")
                {
                    retorno = retorno.Remove(retorno.Length - 5, 4);
                }
            }

            this._filter = retorno;
            return this._filter;
        }
    }
}
