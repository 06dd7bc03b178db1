/*
 * Collects optional search values for service-to-contact links and turns them into one text
 * condition for a query. Each property is a separate criterion: Guid ones match exactly when
 * non-empty, text ones match by LIKE, and GenericFilter adds one OR group over several columns.
 * GetFilter builds the condition, stores it in Filter and returns it, so Filter stays empty until
 * GetFilter runs.
 */
using System.Data.SqlClient;
using Csla;
using System.Collections.Generic;

using OtimizaCsla;
using System;
using System.Text;
using System.Globalization;
using SIVPP.Library.Contato;

namespace SIVPP.Library.Contato.ContatosServicos
{
    [Serializable()]
    public class ContatoServicosPesquisa : Csla.Core.BusinessBase, ISearchBase
    {

        #region Business Methods

        /// <summary>
        /// Set only by GetFilter; reading it before then gives an empty string.
        /// </summary>
        private string _filter = string.Empty;
        public string Filter { get { return _filter; } }

        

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
        

		private Guid _principal_ContatosId = Guid.Empty;
                         	 public Guid Principal_ContatosId
		{
	      	      get { return _principal_ContatosId; }
	      	      set
              {
                  if (!_principal_ContatosId.Equals(value))
                  {
                               _principal_ContatosId = value;
                			  PropertyHasChanged("Principal_ContatosId");
                  }
              }
		}
        

		private string _tipoServico = string.Empty;
                public string TipoServico
		{
		          get { return _tipoServico; }
		          set
                    {
                        if (value == null) value = string.Empty;
                        if (!_tipoServico.Equals(value))
                        {
                                _tipoServico = value;
                			 PropertyHasChanged("TipoServico");
                        }
                    }
		}
        

		private Guid _sIVPP_ServicosId = Guid.Empty;
                         	 public Guid SIVPP_ServicosId
		{
	      	      get { return _sIVPP_ServicosId; }
	      	      set
              {
                  if (!_sIVPP_ServicosId.Equals(value))
                  {
                               _sIVPP_ServicosId = value;
                			  PropertyHasChanged("SIVPP_ServicosId");
                  }
              }
		}
        

		/// <summary>
		/// Numeric and status criteria are held as text so they can be placed straight into a LIKE
		/// pattern.
		/// </summary>
		private string _valor = string.Empty;
                public string Valor
		{
		          get { return _valor; }
		          set
                    {
                        if (value == null) value = string.Empty;
                        if (!_valor.Equals(value))
                        {
                                _valor = value;
                			 PropertyHasChanged("Valor");
                        }
                    }
		}
        

		private string _descontoMaximo = string.Empty;
                public string DescontoMaximo
		{
		          get { return _descontoMaximo; }
		          set
                    {
                        if (value == null) value = string.Empty;
                        if (!_descontoMaximo.Equals(value))
                        {
                                _descontoMaximo = value;
                			 PropertyHasChanged("DescontoMaximo");
                        }
                    }
		}
        

		private string _descontoReais = string.Empty;
                public string DescontoReais
		{
		          get { return _descontoReais; }
		          set
                    {
                        if (value == null) value = string.Empty;
                        if (!_descontoReais.Equals(value))
                        {
                                _descontoReais = value;
                			 PropertyHasChanged("DescontoReais");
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

        
		private string _servico = string.Empty;
                public string Servico
		{
		          get { return _servico; }
		          set
                    {
                        if (value == null) value = string.Empty;
                        if (!_servico.Equals(value))
                        {
                                _servico = value;
                			 PropertyHasChanged("Servico");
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

        #region Factory Methods

        /// <summary>
        /// Private, so instances come only from New, which builds them directly without DataPortal.
        /// </summary>
        private ContatoServicosPesquisa() { }

        public static ContatoServicosPesquisa New()
        {
            return new ContatoServicosPesquisa();
        }
        #endregion

        public string GetFilter()
        {
            CultureInfo enUsCulture = new CultureInfo("en-US");

            StringBuilder retorno = new StringBuilder();
            
                                         // Every criterion ends with " AND " so they can be
                                         // chained one after another; the last one is trimmed once
                                         // all criteria are added.
                                         if (_id != Guid.Empty)
            {
                retorno.Append(string.Format("Id = '{0}' AND ", _id));
            }
            

                                         if (_principal_ContatosId != Guid.Empty)
            {
                retorno.Append(string.Format("Principal_ContatosId = '{0}' AND ", _principal_ContatosId));
            }
            

                                     // TipoServico and Servico are wrapped in % so they match
                                     // anywhere in the column, while Valor, DescontoMaximo,
                                     // DescontoReais and Situacao have no added wildcards and
                                     // match the whole value unless the parsed text itself holds
                                     // wildcards.
                                     if (!string.IsNullOrEmpty(_tipoServico))
            {
                retorno.Append(string.Format("TipoServico LIKE '%{0}%' AND ", FilterParser.Parse(_tipoServico)));
            }
            

                                         if (_sIVPP_ServicosId != Guid.Empty)
            {
                retorno.Append(string.Format("SIVPP_ServicosId = '{0}' AND ", _sIVPP_ServicosId));
            }
            

                                     if (!string.IsNullOrEmpty(_valor))
            {
                retorno.Append(string.Format("Valor LIKE '{0}' AND ", FilterParser.Parse(_valor)));
            }
            

                                     if (!string.IsNullOrEmpty(_descontoMaximo))
            {
                retorno.Append(string.Format("DescontoMaximo LIKE '{0}' AND ", FilterParser.Parse(_descontoMaximo)));
            }
            

                                     if (!string.IsNullOrEmpty(_descontoReais))
            {
                retorno.Append(string.Format("DescontoReais LIKE '{0}' AND ", FilterParser.Parse(_descontoReais)));
            }
            

                                     if (!string.IsNullOrEmpty(_situacao))
            {
                retorno.Append(string.Format("Situacao LIKE '{0}' AND ", FilterParser.Parse(_situacao)));
            }
                        

                                     if (!string.IsNullOrEmpty(_servico))
            {
                retorno.Append(string.Format("Servico LIKE '%{0}%' AND ", FilterParser.Parse(_servico)));
            }

            // The group searches only TipoServico, Valor, Situacao and Servico; it comes after any
            // AND criteria, so a leading "Id = '...' AND " joins them to the group.
            if (_genericFilter != string.Empty)
            {
                // The parsed form is kept in a local, so the field keeps the text as entered.
                string genericFilter = FilterParser.Parse(_genericFilter);
                retorno.Append("(");
                           retorno.Append(string.Format("TipoServico LIKE '%{0}%' OR ", genericFilter));
            			   retorno.Append(string.Format("Valor LIKE '{0}' OR ", genericFilter));
            			   retorno.Append(string.Format("Situacao LIKE '{0}' OR ", genericFilter));
            			   retorno.Append(string.Format("Servico LIKE '%{0}%' OR ", genericFilter));
                retorno.Append(")");
            }
            
            string ret = retorno.ToString();
            // The guard avoids Substring on an empty string when no criterion is set; an empty
            // result is stored and returned.
            if (ret != string.Empty)
            {
                // A trailing " AND " is left only when GenericFilter is empty. Example: if
                // TipoServico parses to P, the builder yields "TipoServico LIKE '%P%' AND ",
                // trimmed to "TipoServico LIKE '%P%'".
                if (ret.Substring(ret.Length - 5, 5) == " AND ")
                {
                    ret = ret.Remove(ret.Length - 5, 5);
                }

                // Only 4 of the 5 characters are removed, dropping " OR " and keeping the bracket:
                // "(... OR Servico LIKE '%P%' OR )" becomes "(... OR Servico LIKE '%P%')".
                if (ret.Substring(ret.Length - 5, 5) == " OR )")
                {
                    ret = ret.Remove(ret.Length - 5, 4);
                }
            }

            _filter = ret;
            return _filter;
        }

    }
}
