/*
 * Collects optional search values for SMTP notification records and turns them into a text filter
 * expression. Every property is held as text, including the port and the authentication flag.
 * Setters only turn null into an empty string and do not trim. GetFilter joins one AND condition
 * per filled field and, when GenericFilter is set, adds a parenthesized OR group that looks for
 * the same value in every column. The result is also stored and exposed through Filter, which
 * stays empty until GetFilter runs.
 */
#region Using

using System;
using Csla;
using System.Data.SqlClient;
using Csla.Data;
using Csla.Validation;

#endregion

namespace SIVPP.Library.NotificacoesSmtp
{
  /// <summary>
  /// There is no data access here. New calls the private constructor directly instead of using the
  /// DataPortal.
  /// </summary>
  [Serializable]
  public class NotificacaoSmtpPesquisa : Csla.Core.BusinessBase, OtimizaCsla.ISearchBase
  {
      /// <summary>
      /// Holds the last string built by GetFilter.
      /// </summary>
      private string _filter = string.Empty;

    public string Filter
     {
        get { return _filter; }
     }

    #region Business Rules
  
    #region Internal Fields

      /// <summary>
      /// Guid.Empty means "no Id condition".
      /// </summary>
      private Guid _id = Guid.Empty;
      private string _remetente = string.Empty;
      private string _email = string.Empty;
      private string _login = string.Empty;
      private string _senha = string.Empty;
      private string _servidorSmtp = string.Empty;
      /// <summary>
      /// Port and flag are held as strings so they can go straight into the filter text. They are
      /// matched without % wildcards.
      /// </summary>
      private string _portaSmtp = string.Empty;
      private string _requerAutenticacao = string.Empty;
      private string _mensagem = string.Empty;
      private string _assunto = string.Empty;
      private string _genericFilter = string.Empty;

     #endregion Internal Fields

    #region Properties
      /// <summary>
      /// Settable here, unlike the entity, so a search can target one record.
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

      public string Remetente
      {
          get { return _remetente; }
          set
          {
              if (value == null) value = string.Empty;
              if (!_remetente.Equals(value))
              {
                  _remetente = value;
                  PropertyHasChanged("Remetente");
              }
          }
      }

      public string Email
      {
          get { return _email; }
          set
          {
              if (value == null) value = string.Empty;
              if (!_email.Equals(value))
              {
                  _email = value;
                  PropertyHasChanged("Email");
              }
          }
      }

      public string Login
      {
          get { return _login; }
          set
          {
              if (value == null) value = string.Empty;
              if (!_login.Equals(value))
              {
                  _login = value;
                  PropertyHasChanged("Login");
              }
          }
      }

      public string Senha
      {
          get { return _senha; }
          set
          {
              if (value == null) value = string.Empty;
              if (!_senha.Equals(value))
              {
                  _senha = value;
                  PropertyHasChanged("Senha");
              }
          }
      }

      public string ServidorSmtp
      {
          get { return _servidorSmtp; }
          set
          {
              if (value == null) value = string.Empty;
              if (!_servidorSmtp.Equals(value))
              {
                  _servidorSmtp = value;
                  PropertyHasChanged("ServidorSmtp");
              }
          }
      }

      public string PortaSmtp
      {
          get { return _portaSmtp; }
          set
          {
              if (value == null) value = string.Empty;
              if (!_portaSmtp.Equals(value))
              {
                  _portaSmtp = value;
                  PropertyHasChanged("PortaSmtp");
              }
          }
      }

      public string RequerAutenticacao
      {
          get { return _requerAutenticacao; }
          set
          {
              if (value == null) value = string.Empty;
              if (!_requerAutenticacao.Equals(value))
              {
                  _requerAutenticacao = value;
                  PropertyHasChanged("RequerAutenticacao");
              }
          }
      }

      public string Mensagem
      {
          get { return _mensagem; }
          set
          {
              if (value == null) value = string.Empty;
              if (!_mensagem.Equals(value))
              {
                  _mensagem = value;
                  PropertyHasChanged("Mensagem");
              }
          }
      }

      public string Assunto
      {
          get { return _assunto; }
          set
          {
              if (value == null) value = string.Empty;
              if (!_assunto.Equals(value))
              {
                  _assunto = value;
                  PropertyHasChanged("Assunto");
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

    #endregion Properties
    #endregion

    #region Constructor

      private NotificacaoSmtpPesquisa()
      {
      }

      public static NotificacaoSmtpPesquisa New()
      {
          return new NotificacaoSmtpPesquisa();
      }

      /// <summary>
      /// Every value except Id passes through FilterParser.Parse before being quoted. Example with
      /// Email = "abc" and GenericFilter = "x", writing p() for the parsed value: the builder holds
      /// "Email LIKE '%p(abc)%' AND (Remetente LIKE '%p(x)%' OR ... OR Assunto LIKE '%p(x)%' OR )".
      /// The two trims below then turn that into "Email LIKE '%p(abc)%' AND (Remetente ... OR
      /// Assunto LIKE '%p(x)%')".
      /// </summary>
      public string GetFilter()
      {
          System.Text.StringBuilder sb = new System.Text.StringBuilder();
          if (_id != Guid.Empty)
          {
              sb.Append(string.Format("Id = '{0}' AND ",
  _id));
          }
          if (!string.IsNullOrEmpty(_remetente))
          {
              sb.Append(string.Format("Remetente LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_remetente)));
          }
          if (!string.IsNullOrEmpty(_email))
          {
              sb.Append(string.Format("Email LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_email)));
          }
          if (!string.IsNullOrEmpty(_login))
          {
              sb.Append(string.Format("Login LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_login)));
          }
          if (!string.IsNullOrEmpty(_senha))
          {
              sb.Append(string.Format("Senha LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_senha)));
          }
          if (!string.IsNullOrEmpty(_servidorSmtp))
          {
              sb.Append(string.Format("ServidorSmtp LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_servidorSmtp)));
          }
          if (!string.IsNullOrEmpty(_portaSmtp))
          {
              // Without % on either side, the value must match the whole column text unless it
              // carries its own wildcards.
              sb.Append(string.Format("PortaSmtp LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_portaSmtp)));
          }
          if (!string.IsNullOrEmpty(_requerAutenticacao))
          {
              sb.Append(string.Format("RequerAutenticacao LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_requerAutenticacao)));
          }
          if (!string.IsNullOrEmpty(_mensagem))
          {
              sb.Append(string.Format("Mensagem LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_mensagem)));
          }
          if (!string.IsNullOrEmpty(_assunto))
          {
              sb.Append(string.Format("Assunto LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_assunto)));
          }

          // Comparing with string.Empty is enough because the setter never stores null.
          if (_genericFilter != string.Empty)
          {
              // The parsed form is kept in a local, so the field keeps the text as entered.
              string genericFilter = OtimizaCsla.FilterParser.Parse(_genericFilter);
              sb.Append("(");
              sb.Append(string.Format("Remetente LIKE '%{0}%' OR ", genericFilter));
              sb.Append(string.Format("Email LIKE '%{0}%' OR ", genericFilter));
              sb.Append(string.Format("Login LIKE '%{0}%' OR ", genericFilter));
              sb.Append(string.Format("Senha LIKE '%{0}%' OR ", genericFilter));
              sb.Append(string.Format("ServidorSmtp LIKE '%{0}%' OR ", genericFilter));
              sb.Append(string.Format("PortaSmtp LIKE '{0}' OR ", genericFilter));
              sb.Append(string.Format("RequerAutenticacao LIKE '{0}' OR ", genericFilter));
              sb.Append(string.Format("Mensagem LIKE '%{0}%' OR ", genericFilter));
              sb.Append(string.Format("Assunto LIKE '%{0}%' OR ", genericFilter));
              sb.Append(")");
          }

          string filter = sb.ToString();
          // Every clause is longer than five characters, so any non-empty result is long enough
          // for Substring. With only AND clauses, this drops the final " AND ". When nothing is
          // set, the filter stays "".
          if (filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " AND ")
          {
              filter = filter.Remove(filter.Length - 5, 5);
          }
          // Removing four characters from the last five drops " OR " and keeps ")". For example,
          // "...Assunto LIKE '%x%' OR )" becomes "...Assunto LIKE '%x%')".
          if (filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " OR )")
          {
              filter = filter.Remove(filter.Length - 5, 4);
          }
          // Stored so that Filter returns this same string until the next GetFilter call.
          _filter = filter;
          return _filter;
      }
      #endregion

  }
}
