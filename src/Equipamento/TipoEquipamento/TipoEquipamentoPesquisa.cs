/*
 * Holds search fields for equipment types and turns them into the text of a SQL WHERE condition.
 * Setting Id, Nome or GenericFilter only stores the values. GetFilter builds the condition, keeps
 * it in Filter and returns it. The factory methods of TipoEquipamentoViewListInfo call GetFilter
 * and place the text after WHERE, and an empty result means no condition.
 */
namespace SIVPP.Library.Equipamento.TipoEquipamento {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Text;
    using Csla;
    using Csla.Data;

    /// <summary>
    /// Search object. 
    /// </summary>
    [Serializable]
    public class TipoEquipamentoPesquisa : Csla.Core.BusinessBase, OtimizaCsla.ISearchBase {

        #region Business Methods

        /// <summary>
        /// Holds the last result of GetFilter and stays empty until GetFilter is called.
        /// </summary>
        private string _filter = string.Empty;
        public string Filter {
            get { return _filter; }
        }

        private Guid _id = Guid.Empty;
        [DataObjectField(true, false)]
        public Guid Id {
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

        #endregion

        #region Factory Methods
        /// <summary>
        /// Private default constructor to force the use of factory methods. 
        /// </summary>
        private TipoEquipamentoPesquisa() {
            /* Force use of factory methods. */
        }

        public static TipoEquipamentoPesquisa New() {
            return new TipoEquipamentoPesquisa();
        }
        #endregion

        #region Data Access
        /// <summary>
        /// This method generates the filter that it will be used in the 
        /// proceadure that it will return the data. 
        /// </summary>
        /// <returns>String variable</returns>
        public string GetFilter() {

            System.Globalization.CultureInfo cultureInfo =
                new System.Globalization.CultureInfo("en-US");

            StringBuilder stb = new StringBuilder();

            // Each field that is set adds one condition ending in " AND ", so the conditions
            // combine. Guid.Empty leaves Id out.
            if (_id != Guid.Empty) {
                stb.Append(string.Format("Id = '{0}' AND ", _id));
            }

            
            if (!string.IsNullOrEmpty(_nome)) {
                stb.Append(string.Format("Nome LIKE '%{0}%' AND ",
                    OtimizaCsla.FilterParser.Parse(_nome)));
            }

            // The generic term becomes a parenthesized group ending in " OR ", and the trim below
            // removes that operator.
            if (_genericFilter != string.Empty) {
                string genericFilter = OtimizaCsla.FilterParser.Parse(_genericFilter);
                stb.Append("(");
                stb.Append(string.Format("Nome LIKE '%{0}%' OR ", genericFilter));
                stb.Append(")");
            }

            string temp = stb.ToString();
            if (temp != string.Empty) {
                // Trailing operators are trimmed. For a parsed Nome term abc alone, "Nome LIKE
                // '%abc%' AND " loses its last five characters. With a generic term x added, "...
                // AND (Nome LIKE '%x%' OR )" keeps the AND and loses the four characters " OR "
                // before the closing parenthesis, giving "... AND (Nome LIKE '%x%')".
                if (temp.Substring(temp.Length - 5, 5) == " AND ") {
                    temp = temp.Remove(temp.Length - 5, 5);
                }
                if (temp.Substring(temp.Length - 5, 5) == " OR )") {
                    temp = temp.Remove(temp.Length - 5, 4);
                }
            }
            _filter = temp;

            return _filter;
        }
        #endregion
    }
}
