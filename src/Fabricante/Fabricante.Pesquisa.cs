/*
 * Holds manufacturer search fields and turns them into a SQL WHERE fragment. Each setter turns
 * null into an empty string and calls PropertyHasChanged only when the value really changes.
 * GetFilter joins the fields that are set with AND and appends a parenthesised OR group for
 * GenericFilter. It then trims the trailing connector and caches the result in _filter for the
 * Filter property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Csla.Core;
using System.ComponentModel;
using OtimizaCsla;

namespace SIVPP.Library.Fabricante {

    /// <summary>
    /// Classe de critério de pesquisa para todos os módulos 
    /// </summary>
    [Serializable()]
    public class FabricantePesquisa : Csla.Core.BusinessBase, ISearchBase {

        /// <summary>
        /// Returns the text built by the last GetFilter call, or an empty string before the first
        /// call. It is not rebuilt when a field changes.
        /// </summary>
        public string Filter {
            get { return _filter; }
        }
        private string _filter = string.Empty;

        private System.Guid _id = System.Guid.Empty;
        [global::System.ComponentModel.DataObjectField(true, false)]
        public System.Guid Id {
            get { return _id; }
            set {
                if (!_id.Equals(value)) {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        private string _nome = string.Empty;
        public string Nome {
            get { return _nome; }
            set {
                if (value == null) value = string.Empty;

                if (!_nome.Equals(value)) {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        private string _ativo = string.Empty;
        public string Ativo {
            get { return _ativo; }
            set {
                if (value == null) value = string.Empty;

                if (!_ativo.Equals(value)) {
                    _ativo = value;
                    PropertyHasChanged("Ativo");
                }
            }
        }

        private string _genericFilter = string.Empty;
        public string GenericFilter {
            get { return _genericFilter; }
            set {
                if (value == null) value = string.Empty;

                if (!_genericFilter.Equals(value)) {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        private FabricantePesquisa() { }

        /// <summary>
        /// Factory Method. Criterio de Pesquisa para Fabricante.
        /// </summary>
        public static FabricantePesquisa New() {
            return new FabricantePesquisa();
        }

        public string GetFilter() {
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");

            // Monta o string de filtro onde a pesquisa será efetuada.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();


            // Identificador
            if (_id != default(System.Guid)) {
                // Guid.Empty means there is no Id criterion; a set Id is matched exactly and
                // quoted as a string.
                sb.Append(string.Format("Id = '{0}' AND ", _id));
            }


            // Nome
            if (!string.IsNullOrEmpty(_nome) && !_nome.Equals(default(string))) {
                sb.Append(string.Format("Nome LIKE '%{0}%' AND ", (OtimizaCsla.FilterParser.Parse(_nome))));
            }

            // Ativo
            if (!string.IsNullOrEmpty(_ativo)) {
                // Ativo is inserted without quotes, so the parsed value goes into the SQL as it
                // stands.
                sb.Append(string.Format("Ativo={0} AND ", FilterParser.Parse(_ativo)));
            }

            // The OR group is appended after all AND clauses, so any clause before it ends in "
            // AND " and joins onto the group.
            if (_genericFilter != string.Empty) {
                string genericFilter = FilterParser.Parse(_genericFilter);
                sb.Append("(");
                sb.Append(string.Format("Nome LIKE '%{0}%' OR ", genericFilter));
                sb.Append(")");
            }
            
            string filter = sb.ToString();
            // Trims the trailing connector when no generic filter was set. For example, "Id = '…'
            // AND Nome LIKE '%a%' AND " becomes "Id = '…' AND Nome LIKE '%a%'". An empty filter
            // skips this check, which also keeps Substring from running on a string shorter than
            // five characters.
            if(filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " AND ") {
                filter = filter.Remove(filter.Length - 5, 5);
            } 
            
            if(filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " OR )") {
                // Removes four characters starting at " OR )", which drops " OR " but keeps the
                // closing ")". For example, "Nome LIKE '%a%' AND (Nome LIKE '%x%' OR )" becomes
                // "Nome LIKE '%a%' AND (Nome LIKE '%x%')".
                filter = filter.Remove(filter.Length - 5, 4);
            }

            _filter = filter;
            return _filter;
        }
    }
}
