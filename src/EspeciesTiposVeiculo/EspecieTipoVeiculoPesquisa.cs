/*
 * Holds search values for vehicle-type species and turns the filled ones into a SQL condition
 * fragment through GetFilter, which also stores the result in Filter. The setters only turn null
 * into empty and raise change notifications; no query runs here. EspecieTipoVeiculoViewListInfo
 * receives the fragment and puts WHERE in front of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Csla.Core;
using System.ComponentModel;
using OtimizaCsla;
using System.Globalization;

namespace SIVPP.Library.EspeciesTiposVeiculo
{
    [Serializable()]
    public class EspecieTipoVeiculoPesquisa : BusinessBase, ISearchBase
    {
        #region Variaveis
        private String _filter = string.Empty;
        #endregion

        #region Propriedades
        /// <summary>
        /// Holds the last string that GetFilter produced and stays empty until GetFilter is called.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
        }

        // Propriedades de pesquisa
        private Guid _id = Guid.Empty;
        private string _descricao = string.Empty;
        /// <summary>
        /// Kept as a string so that empty means no condition on Ativo; otherwise the text enters
        /// the filter after FilterParser.Parse.
        /// </summary>
        private string _ativo = string.Empty;

        /// <summary>
        /// Matched only against Descricao, inside its own parenthesized group.
        /// </summary>
        private string _genericFilter = string.Empty;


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

        public string Descricao
        {
            get { return _descricao; }
            set
            {
                // Unlike the entity's setter, this one does not trim, so spaces become part of the
                // LIKE pattern.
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

        #region Construtores
        private EspecieTipoVeiculoPesquisa()
        { /* require use of factory methods */ }
        #endregion

        #region Factory Methods
        public static EspecieTipoVeiculoPesquisa New()
        {
            return new EspecieTipoVeiculoPesquisa();
        }
        #endregion

        #region ISearchBase Membros

        public string GetFilter()
        {
            CultureInfo enUS = new CultureInfo("en-US");

            StringBuilder sb = new StringBuilder();

            // Guid.Empty means that no Id condition is added.
            if (_id != Guid.Empty)
            {
                sb.Append(string.Format("Id = '{0}' AND ", _id));
            }

            if (!string.IsNullOrEmpty(_descricao))
            {
                sb.Append(string.Format("Descricao LIKE '%{0}%' AND ", FilterParser.Parse(_descricao)));
            }

            if (!string.IsNullOrEmpty(_ativo))
            {
                sb.Append(string.Format("Ativo={0} AND ", FilterParser.Parse(_ativo)));
            }

            // Each condition above ends in " AND ", and this group ends in " OR )"; the trailing
            // joiner is cut below.
            if (_genericFilter != string.Empty)
            {
                string genericFilter = FilterParser.Parse(_genericFilter);

                sb.Append("(");

                sb.Append(string.Format("Descricao LIKE '%{0}%' OR ", genericFilter));

                sb.Append(")");
            }


            string filtro = sb.ToString();

            // With only Descricao "x", the string is "Descricao LIKE '%x%' AND " and the first
            // check drops its last five characters. With a generic text "y", the string ends in
            // "(Descricao LIKE '%y%' OR )", and the second check removes the four characters " OR
            // " while keeping ")". The empty checks avoid calling Substring on an empty string.
            if (filtro != string.Empty && filtro.Substring(filtro.Length - 5, 5) == " AND ") filtro = filtro.Remove(filtro.Length - 5, 5);
            if (filtro != string.Empty && filtro.Substring(filtro.Length - 5, 5) == " OR )") filtro = filtro.Remove(filtro.Length - 5, 4);

            _filter = filtro;

            return _filter;
        }

        #endregion
    }
}
