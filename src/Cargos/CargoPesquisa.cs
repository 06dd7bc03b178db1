/*
 * Collects search values for Cargo rows and turns them into a SQL WHERE-clause fragment in
 * GetFilter, which list loaders read through ISearchBase. Each non-empty field adds one condition
 * joined with AND, and GenericFilter adds a parenthesised OR group; the result is also cached in
 * Filter. The group id can be set only through New(Guid), so a search built with New() never
 * restricts by group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Csla;
using System.ComponentModel;
using System.Data.SqlClient;
using TalberiaCsla;

namespace SIVPP.Library.Cargos
{
    [Serializable()]  
    public class CargoPesquisa : Csla.Core.BusinessBase, ISearchBase
    {             
     
        #region Propriedades e membros Privados

        /// <summary>
        /// Holds the last string built by GetFilter and stays empty until GetFilter runs.
        /// </summary>
        private string _filter = string.Empty;
        public string Filter
        {
            get
            {
                return _filter;
            }
        }

        private Guid _id = Guid.Empty;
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
        private Guid _principal_GruposGerenciaisId = Guid.Empty;
        public Guid Principal_GruposGerenciaisId
        {
            get { return _principal_GruposGerenciaisId;}
            
        }        
        private string _nome = string.Empty;
        public string Nome
        {
            get { return _nome; }
            set
            {
                // Unlike Cargo.Nome, this setter does not trim, so surrounding spaces become part
                // of the LIKE pattern.
                if (value == null) value = string.Empty;
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }
        private string _principal_GruposGerencialNome = string.Empty;
        public string Principal_GruposGerencialNome
        {
            get { return _principal_GruposGerencialNome; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_principal_GruposGerencialNome.Equals(value))
                {
                    _principal_GruposGerencialNome = value;
                    PropertyHasChanged("Principal_GruposGerencialNome");
                }
            }
        }
        
        
                
        private string _genericFilter = string.Empty;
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

        #region Construtores e Factories

        private CargoPesquisa(Guid gruposGerenciaisId)
        {
            _principal_GruposGerenciaisId = gruposGerenciaisId;
        }
        private CargoPesquisa(){}


        public static CargoPesquisa New(Guid gruposGerenciaisId)
        {
            return new CargoPesquisa(gruposGerenciaisId);
        }
        public static CargoPesquisa New()
        {
            return new CargoPesquisa();
        }

        #endregion
        #region Métodos privados e Comportamentos

        /// <summary>
        /// Empty Guids and empty strings are skipped, so a fresh New() object yields an empty
        /// filter. Text values pass through FilterParser.Parse before they are placed inside LIKE
        /// '%...%'.
        /// </summary>
        public string GetFilter()
        {
            StringBuilder sb = new StringBuilder();
            if (_id != Guid.Empty)
            {
                sb.Append(string.Format("Id = '{0}' AND ",_id));
            }
            if (_principal_GruposGerenciaisId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_GruposGerenciaisId = '{0}' AND ", _principal_GruposGerenciaisId));
            }
            if (!string.IsNullOrEmpty(_nome))
            {
                sb.Append(string.Format("Nome LIKE '%{0}%' AND ", FilterParser.Parse(_nome)));
            }
            if (!string.IsNullOrEmpty(_principal_GruposGerencialNome))
            {
                sb.Append(string.Format("Principal_GruposGerencialNome LIKE '%{0}%' AND ", FilterParser.Parse(_principal_GruposGerencialNome)));
            }
            

            //monta filtro informado na tela
            if (_genericFilter != string.Empty)
            {
                string genericFilter = FilterParser.Parse(_genericFilter);

                // The group always ends with " OR )", which is trimmed below. It follows any AND
                // conditions directly, since each of those already ends in " AND ".
                sb.Append("(");                
                sb.Append(string.Format("Nome LIKE '%{0}%' OR ", genericFilter));                
                sb.Append(")");
            }

            string result = sb.ToString();
            // Trimming looks at the last five characters. With only Nome set, and its parsed text
            // p, the builder holds "Nome LIKE '%p%' AND " and the trailing " AND " is dropped. A
            // non-empty result is always longer than five characters, so Substring stays in range.
            if (result != string.Empty && result.Substring(result.Length - 5, 5) == " AND ")
            {
                result = result.Remove(result.Length - 5, 5);
            }
            if (result != string.Empty && result.Substring(result.Length - 5, 5) == " OR )")
            {
                // Removes four characters starting five from the end, which takes out " OR " and
                // keeps the closing parenthesis: "(Nome LIKE '%p%' OR )" becomes "(Nome LIKE
                // '%p%')".
                result = result.Remove(result.Length - 5, 4);
            }

            _filter = result;

            return _filter;
        }

        #endregion
    }
}
