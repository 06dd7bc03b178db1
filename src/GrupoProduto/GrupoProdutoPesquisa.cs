/*
 * Holds the search criteria for product groups and turns them into a SQL condition without the
 * WHERE keyword. Callers create it with New, set any of the properties, then call GetFilter.
 * GetFilter adds one AND clause per filled field and, when GenericFilter is set, a parenthesized
 * OR group over the text columns. Empty strings and Guid.Empty mean no condition, so a fresh
 * object yields an empty filter. The result is also kept for the Filter property, and the list
 * factories that take a search object call GetFilter to get their WHERE text.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.GrupoProduto
{
    /// <summary>
    /// GrupoProduto_Pesquisa object 
    /// </summary>
    [Serializable]
    public class GrupoProdutoPesquisa : Csla.Core.BusinessBase, OtimizaCsla.ISearchBase
    {
        #region Variaveis de controle

        /// <summary>
        /// Last string built by GetFilter; empty until that method runs.
        /// </summary>
        private string _filter = string.Empty;
        private bool _utilizaLacre;
        private bool _exigeDescontaminacao;

        #endregion

        #region Business Methods
        
        #region Filter

        public string Filter
        {
            // Does not rebuild the condition, so property changes made after the last GetFilter
            // call show up only once GetFilter is called again.
            get { return _filter; }
        }
        #endregion

        #region Propriedades        

        private Guid _id = Guid.Empty;
        /// <summary>
        /// Marks Id as the primary key, and not an identity column, for data-binding tools.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            set 
            { 
                // PropertyHasChanged runs only on a real change, so assigning the current value
                // leaves the object's dirty state and change notifications untouched.
                if (!_id.Equals(value))
                {
                   _id = value;
                   PropertyHasChanged("Id");
                }
            }
        }

		private Guid _sIVPP_DocumentosInspecoesId = Guid.Empty;
		public Guid SIVPP_DocumentosInspecoesId
		{
			get { return _sIVPP_DocumentosInspecoesId; }
			set 
			{ 
				if (!_sIVPP_DocumentosInspecoesId.Equals(value))
				{
				   _sIVPP_DocumentosInspecoesId = value;
				   PropertyHasChanged("SIVPP_DocumentosInspecoesId");
				}
			}
		}

		private string _nome = string.Empty;
		public string Nome
		{
			get { return _nome; }
			set 
			{
                // Null is stored as empty, so the field is never null and both the Equals call
                // below and GetFilter's empty check stay valid; setting null therefore clears this
                // criterion.
                if (value == null) value = string.Empty;
				if (!_nome.Equals(value))
				{
					_nome = value;
					PropertyHasChanged("Nome");
				}
			}
		}

		private string _ordem = string.Empty;
		public string Ordem
		{
			get { return _ordem; }
			set 
			{
                if (value == null) value = string.Empty;
				if (!_ordem.Equals(value))
				{
					_ordem = value;
					PropertyHasChanged("Ordem");
				}
			}
		}

		private string _situacao = string.Empty;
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

		private string _t10 = string.Empty;
		public string T10
		{
			get { return _t10; }
			set 
			{
                if (value == null) value = string.Empty;
				if (!_t10.Equals(value))
				{
					_t10 = value;
					PropertyHasChanged("T10");
				}
			}
		}

		private string _t10A15 = string.Empty;
		public string T10A15
		{
			get { return _t10A15; }
			set 
			{
                if (value == null) value = string.Empty;
				if (!_t10A15.Equals(value))
				{
					_t10A15 = value;
					PropertyHasChanged("T10A15");
				}
			}
		}

		private string _t15A20 = string.Empty;
		public string T15A20
		{
			get { return _t15A20; }
			set 
			{
                if (value == null) value = string.Empty;
				if (!_t15A20.Equals(value))
				{
					_t15A20 = value;
					PropertyHasChanged("T15A20");
				}
			}
		}

		private string _t20 = string.Empty;
		public string T20
		{
			get { return _t20; }
			set 
			{
                if (value == null) value = string.Empty;
				if (!_t20.Equals(value))
				{
					_t20 = value;
					PropertyHasChanged("T20");
				}
			}
		}

		private string _norma = string.Empty;
		public string Norma
		{
			get { return _norma; }
			set 
			{
                if (value == null) value = string.Empty;
				if (!_norma.Equals(value))
				{
					_norma = value;
					PropertyHasChanged("Norma");
				}
			}
		}

        private string _genericFilter =
            string.Empty;
        /// <summary>
        /// One text matched against Nome, T10, T10A15, T15A20, T20 and Norma at once, with the
        /// matches joined by OR.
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
        #endregion

        #endregion

        #region Construtores

        /// <summary>
        /// Constructor 
        /// </summary>
        private GrupoProdutoPesquisa()
        { }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory on demand
        /// </summary>
        public static GrupoProdutoPesquisa New()
        {
            return new GrupoProdutoPesquisa();
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Get Filter
        /// </summary>
        public string GetFilter()
        {
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Guid.Empty means no condition on this column, so there is no way to search for an
            // empty Id.
            if ((_id != Guid.Empty))
            {
                sb.Append(string.Format("Id = '{0}' AND ", _id));
            }


            if ((_sIVPP_DocumentosInspecoesId != Guid.Empty))
            {
                sb.Append(string.Format("SIVPP_DocumentosInspecoesId = '{0}' AND ", _sIVPP_DocumentosInspecoesId));
            }


			if (!string.IsNullOrEmpty(_nome))
			{
				// Nome and Norma are wrapped in % for a contains match; the other text fields get
				// no added wildcards and so match the parsed text as the whole value or pattern.
				sb.Append(string.Format("Nome LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_nome)));
			}


			if (!string.IsNullOrEmpty(_ordem))
			{
				sb.Append(string.Format("Ordem LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_ordem)));
			}


			if (!string.IsNullOrEmpty(_situacao))
			{
				sb.Append(string.Format("Situacao LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_situacao)));
			}


			if (!string.IsNullOrEmpty(_t10))
			{
				sb.Append(string.Format("T10 LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_t10)));
			}


			if (!string.IsNullOrEmpty(_t10A15))
			{
				sb.Append(string.Format("T10A15 LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_t10A15)));
			}


			if (!string.IsNullOrEmpty(_t15A20))
			{
				sb.Append(string.Format("T15A20 LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_t15A20)));
			}


			if (!string.IsNullOrEmpty(_t20))
			{
				sb.Append(string.Format("T20 LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_t20)));
			}


			if (!string.IsNullOrEmpty(_norma))
			{
				sb.Append(string.Format("Norma LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_norma)));
			}
            // When GenericFilter is set, the builder ends with the group "(Nome LIKE '%p%' OR T10
            // LIKE 'p' OR ... OR Norma LIKE '%p%' OR )", where p is the parsed text; the trailing
            // OR is trimmed below.
            if (_genericFilter != string.Empty)
            {
                // The parsed form is kept in a local, so the field keeps the text as entered.
                string genericFilter = OtimizaCsla.FilterParser.Parse(_genericFilter);

                // The parentheses keep the OR group together, so earlier clauses combine with it
                // as in "Id = 'x' AND (Nome LIKE ... OR ...)", with the AND left by the previous
                // clause as the joiner.
                sb.Append("(");

                sb.Append(string.Format("Nome LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("T10 LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("T10A15 LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("T15A20 LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("T20 LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("Norma LIKE '%{0}%' OR ", genericFilter));

                sb.Append(")");
            }

            string strFilter = sb.ToString();
            // Drops the separator after the last AND clause, e.g. "Nome LIKE '%p%' AND " loses its
            // final five characters. When the OR group comes last the string ends in ")", so this
            // check fails and the AND before the group is kept.
            if (strFilter != string.Empty && strFilter.Substring(strFilter.Length - 5, 5) == " AND ")
            {
                strFilter = strFilter.Remove(strFilter.Length - 5, 5);
            }
            // Removes four of the last five characters, the " OR " before the closing parenthesis,
            // so "... Norma LIKE '%p%' OR )" becomes "... Norma LIKE '%p%')". This runs after the
            // AND check, which never matches a string ending in ")".
            if (strFilter != string.Empty && strFilter.Substring(strFilter.Length - 5, 5) == " OR )")
            {
                strFilter = strFilter.Remove(strFilter.Length - 5, 4);
            }

            // Cached so the Filter property returns the same text.
            _filter = strFilter;
            return _filter;
        }      
        #endregion   
    }
}
