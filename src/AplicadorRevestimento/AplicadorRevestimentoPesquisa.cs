/*
 * Builds the text of a SQL WHERE fragment for searching coating applicators from the criteria a
 * user fills in. The Id, Descricao and GenericFilter setters store the criteria, and GetFilter
 * joins each non-empty criterion with AND, then trims the trailing connector left by the last
 * clause. The result is kept in _filter, so Filter only reflects the criteria as of the most
 * recent GetFilter call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using Csla;
using Csla.Core;
using Csla.Validation;

using OtimizaCsla;
using Otimiza;
using System.Globalization;

namespace SIVPP.Library.AplicadorRevestimento
{
    [Serializable()]
    public class AplicadorRevestimentoPesquisa : BusinessBase, ISearchBase
    {
        #region Propriedades

        /// <summary>
        /// Written only by GetFilter; until GetFilter runs, Filter returns an empty string.
        /// </summary>
        private string _filter = string.Empty;
        private Guid _id = Guid.Empty;
		private string _descricao = string.Empty;
        private string _genericFilter = String.Empty;

        /// <summary>
        /// Propriedade Filter que representa o Where do filtro.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
        }



		/// <summary>
		/// Propriedade Id que representa o campo Id
		/// </summary>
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


        /// <summary>
        /// Propriedade Descricao que representa o campo Descricao
        /// </summary>
        public string Descricao
        {
            get { return _descricao; }
            set 
            {
                // Null becomes empty so the Equals call below and GetFilter's emptiness check
                // never see null; the text is not trimmed, so a value of spaces still produces a
                // LIKE clause.
                if (value == null)
                {
                    value = string.Empty;
                }

                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }

        /// <summary>
        /// Propriedade que representa o filtro genérico 
        /// </summary>
        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }
        #endregion

        #region Campos Fixos

        #endregion
        
        #region Criação de Objeto
        private AplicadorRevestimentoPesquisa ()
		{
            // usado para inicializar as propriedades com estados default, caso seja necessário
		}

        #endregion

        #region Métodos de Filtro

        /// <summary>
        /// Uses the private constructor directly rather than going through DataPortal.
        /// </summary>
        public static AplicadorRevestimentoPesquisa New()
        {
            return new AplicadorRevestimentoPesquisa();
        }

        /// <summary>
        /// Gera o filtro para geração da lista.
        /// </summary>
        public string GetFilter()
        {

            CultureInfo cultura = new CultureInfo("en-US");

            StringBuilder comando = new StringBuilder();

            // Guid.Empty means no Id restriction.
            if (_id != Guid.Empty)
            {
                comando.Append(string.Format("Id = '{0}' AND ", _id));
            }

            if (!string.IsNullOrEmpty(_descricao))
            {
				// One parsed value is matched against both Descricao and CpfCnpj, so a search term
				// can hit either column.
				comando.Append(string.Format("(Descricao LIKE '%{0}%' OR CpfCnpj LIKE '%{0}%') AND ", FilterParser.Parse(_descricao)));
            }

            if (_genericFilter != string.Empty)
            {
                string genericFilter = FilterParser.Parse(_genericFilter);
                // This group always ends with " OR )", a dangling OR that the second trim below
                // removes.
                comando.Append("(");
                comando.Append(string.Format("Descricao LIKE '%{0}%' OR CpfCnpj LIKE '%{0}%' OR ", genericFilter));
                comando.Append(")");
            }

            string result = comando.ToString();

            // Each Id or Descricao clause ends in " AND ", so the last one leaves a trailing
            // connector that must be cut for valid SQL.
            if (result != string.Empty && result.Substring(result.Length - 5, 5) == " AND ")
            {
                result = result.Remove(result.Length - 5, 5);
            }
            if (result != string.Empty && result.Substring(result.Length - 5, 5) == " OR )")
            {
                // Removes four characters starting five from the end, keeping the closing
                // parenthesis: "(... LIKE '%a%' OR )" becomes "(... LIKE '%a%')".
                result = result.Remove(result.Length - 5, 4);
            }
            _filter = result;
            return _filter;
        }
        #endregion
    }
}
