/*
 * Holds one SMTP notification setup as an editable business object and saves it through stored
 * procedures. The stored fields are sender, address, login, password, server, port, authentication
 * flag, message and subject. The factory methods go through the CSLA DataPortal, which calls the
 * DataPortal_* methods here. Create only runs the validation rules, Fetch loads one row by Id, and
 * Save goes to Insert, Update or DeleteSelf according to the object's new, dirty or deleted state.
 * Setters trim and compare before they flag a change, while the data-access code writes the
 * private fields directly and then reruns the rules. SQL errors raised with number 50000 become
 * DatabaseValidationException, and every other SQL error is rethrown.
 */
#region Using

using System;
using Csla;
using OtimizaCsla.HistoryLogging;
using Csla.Validation;
using System.Data.SqlClient;
using System.Data;
using Csla.Data;

#endregion

namespace SIVPP.Library.NotificacoesSmtp
{
  [Serializable]
  public class NotificacaoSmtp : HistoryLogBusinessBase<NotificacaoSmtp>
  {
    #region Business Rules

      /// <summary>
      /// Read-only. A new object gets its value from the field initializer and a fetched object
      /// gets it from the row. The attribute marks it as the key but not an identity column, so the
      /// database does not generate it.
      /// </summary>
      [OtimizaCsla.NotNotifyPropertyChangeAttribute]
      [System.ComponentModel.DataObjectField(true, false)]
      public Guid Id
     {
        get { return _id; }
     }

    public string Remetente
     {
        get { return _remetente; }
        // Null becomes empty and the text is trimmed before the comparison. For example, assigning
        // "  x " when the property already holds "x" compares equal, so PropertyHasChanged is
        // skipped and the object stays clean. The other string setters follow the same pattern.
        set
        {
           if (value == null) value = string.Empty;
           value = value.Trim();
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
           value = value.Trim();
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
           value = value.Trim();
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
           value = value.Trim();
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
           value = value.Trim();
           if (!_servidorSmtp.Equals(value))
           {
              _servidorSmtp = value;
              PropertyHasChanged("ServidorSmtp");
           }
        }
     }

    /// <summary>
    /// Unlike the string properties, there is no trimming and no range rule, so any int, including
    /// 0 or a negative value, is accepted and saved as given.
    /// </summary>
    public int PortaSmtp
     {
        get { return _portaSmtp; }
        set
        {
           if (!_portaSmtp.Equals(value))
           {
              _portaSmtp = value;
              PropertyHasChanged("PortaSmtp");
           }
        }
     }

    public bool RequerAutenticacao
     {
        get { return _requerAutenticacao; }
        set
        {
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
           value = value.Trim();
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
           value = value.Trim();
           if (!_assunto.Equals(value))
           {
              _assunto = value;
              PropertyHasChanged("Assunto");
           }
        }
     }

    /// <summary>
    /// Gives the base class the Id as this object's identity value.
    /// </summary>
    protected override object GetIdValue()
    {
        return _id;
    }
    
    private void AddCustomRules()
    {
    }

    /// <summary>
    /// Every string property except Mensagem gets a required rule and a length cap. Assunto is
    /// capped at 50 characters and the others at 255, while Mensagem is required but has no cap.
    /// PortaSmtp and RequerAutenticacao have no rules. Because the fields start as empty strings, a
    /// new object breaks every required rule until those properties are filled.
    /// </summary>
    private void AddCommonRules()
    {
       ValidationRules.AddRule(CommonRules.StringRequired, "Remetente");
       ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Remetente", 255));
       ValidationRules.AddRule(CommonRules.StringRequired, "Email");
       ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Email", 255));
       ValidationRules.AddRule(CommonRules.StringRequired, "Login");
       ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Login", 255));
       ValidationRules.AddRule(CommonRules.StringRequired, "Senha");
       ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Senha", 255));
       ValidationRules.AddRule(CommonRules.StringRequired, "ServidorSmtp");
       ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ServidorSmtp", 255));
       ValidationRules.AddRule(CommonRules.StringRequired, "Mensagem");
       ValidationRules.AddRule(CommonRules.StringRequired, "Assunto");
       ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Assunto", 50));
    }

     /// <summary>
     /// Common rules are added first, then custom ones. AddCustomRules adds none, so only the rules
     /// in AddCommonRules apply.
     /// </summary>
     protected override void AddBusinessRules()
     {
        AddCommonRules();
        AddCustomRules();
     }

    #region Authorization Rules

     /// <summary>
     /// Each of these static checks reports whether the current CSLA user belongs to the named
     /// role. They do not look at any instance.
     /// </summary>
     public static bool CanGetObject()
     {
        return ApplicationContext.User.IsInRole("NotificacaoSmtpViewGroup");
     }

     public static bool CanAddObject()
     {
        return ApplicationContext.User.IsInRole("NotificacaoSmtpAddGroup");
     }

     public static bool CanEditObject()
     {
        return ApplicationContext.User.IsInRole("NotificacaoSmtpEditGroup");
     }

     public static bool CanDeleteObject()
     {
        return ApplicationContext.User.IsInRole("NotificacaoSmtpDeleteGroup");
     }
    #endregion Authorization Rules
    #endregion

        #region Internal Fields
          private Guid _id = Guid.NewGuid();
          private string _remetente = string.Empty;
          private string _email = string.Empty;
          private string _login = string.Empty;
          private string _senha = string.Empty;
          private string _servidorSmtp = string.Empty;
          private int _portaSmtp;
          private bool _requerAutenticacao;
          private string _mensagem = string.Empty;
          private string _assunto = string.Empty;
     #endregion Internal Fields

        #region Constructors and Factory Methods

      /// <summary>
      /// Being protected keeps outside callers on New and Get, so instances come from the
      /// DataPortal.
      /// </summary>
      protected NotificacaoSmtp()
     { 
      }

      public static NotificacaoSmtp New()
     {
        // DataPortal.Create runs DataPortal_Create on the client because of RunLocal. No database
        // call is made.
        return DataPortal.Create<NotificacaoSmtp>();
     }

      public static NotificacaoSmtp Get(Guid id)
      {
         // Throws RowNotFoundException, raised in FetchObject, when no row comes back for the id.
         return DataPortal.Fetch<NotificacaoSmtp>(new Criteria(id));
      }

      /// <summary>
      /// Costs two round trips: one fetch, then a Save of the object marked deleted, which reaches
      /// DataPortal_DeleteSelf. The object returned by Save is discarded.
      /// </summary>
      public static void Delete(Guid id)
      {
         NotificacaoSmtp notificacaoSmtp = NotificacaoSmtp.Get(id);
         notificacaoSmtp.Delete();
         // Commits any open edit level first, because CSLA refuses to save an object that is still
         // being edited.
         notificacaoSmtp.ApplyEdit();
         notificacaoSmtp.Save();
      }

    [RunLocal]
    protected override void DataPortal_Create()
    {
      // Running the rules at creation makes the empty required fields show as broken right away,
      // so IsValid is false until they are filled.
      ValidationRules.CheckRules(); 
	}
        #endregion

    #region Data Access

    #region Retrieve
    private void DataPortal_Fetch(Criteria criteria)
    {
      // The using block closes the connection on every path. A failure to open is wrapped in
      // DatabaseConnectionException together with the connection.
      using(SqlConnection cn = new SqlConnection(Database.SivppConnection))
      {
          try
          {
        cn.Open();
          }
          catch (Exception ex)
          {
              throw new Csla.DatabaseConnectionException(cn, ex);
          }
        ExecuteFetch(cn, criteria);
      }
    }

    private void ExecuteFetch(SqlConnection cn, Criteria criteria)
    {
      using(SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "NotificacaoSmtp_Get";

        cm.Parameters.AddWithValue("@Id", criteria.Id);

        // The order matters: the fields are loaded, then the rules run on the loaded values, then
        // the children are loaded. FetchChildren reads nothing.
        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          FetchObject(dr);
          // Needed because FetchObject writes the fields directly, bypassing the setters that
          // would otherwise revalidate each property.
          ValidationRules.CheckRules();
          FetchChildren(dr);
        }
      }
    }

    private void FetchObject(SafeDataReader dr)
    {
      // Only the first row is read. An empty result throws before the try block, so
      // RowNotFoundException reaches the caller unwrapped.
      if (!dr.Read())
         throw new RowNotFoundException();

      try
      {
          // SafeDataReader turns database nulls into empty strings, 0 or false rather than
          // throwing. Any other read failure, such as a missing column, is wrapped in
          // DataReaderException.
          _id = dr.GetGuid("Id");
          _remetente = dr.GetString("Remetente");
          _email = dr.GetString("Email");
          _login = dr.GetString("Login");
          _senha = dr.GetString("Senha");
          _servidorSmtp = dr.GetString("ServidorSmtp");
          _portaSmtp = dr.GetInt32("PortaSmtp");
          _requerAutenticacao = dr.GetBoolean("RequerAutenticacao");
          _mensagem = dr.GetString("Mensagem");
          _assunto = dr.GetString("Assunto");
      }
      catch (Exception ex)
      {
         throw new DataReaderException(ex);
      }
    }

    private void FetchChildren(SafeDataReader dr)
    {
    }
    #endregion

    #region Insert

    protected override void DataPortal_Insert()
    {
      using(SqlConnection cn = new SqlConnection(Database.SivppConnection))
      {
               try
               {
        cn.Open();
               }
               catch (Exception ex)
               {
                   throw new Csla.DatabaseConnectionException(cn, ex);
               }
        // The row is inserted first, then the children, on the same open connection.
        // UpdateChildren does nothing.
        ExecuteInsert(cn);

        UpdateChildren(cn);
      }
    }

    private void ExecuteInsert(SqlConnection cn)
    {
      using(SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "NotificacaoSmtp_Add";
        AddInsertParameters(cm);
 
        try 
        {
            // Every SqlException goes to CheckDataBaseRules, which always throws, so a failed
            // insert is never silently ignored.
            cm.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
            CheckDataBaseRules(ex);
        }
      }
    }

    private void AddInsertParameters(SqlCommand cm)
    {
        // The client-made _id is sent as the key, and the other fields are sent exactly as they
        // are held. The parameter names must match the stored procedure's.
        cm.Parameters.AddWithValue("@Id", _id);
        cm.Parameters.AddWithValue("@Remetente", _remetente);
        cm.Parameters.AddWithValue("@Email", _email);
        cm.Parameters.AddWithValue("@Login", _login);
        cm.Parameters.AddWithValue("@Senha", _senha);
        cm.Parameters.AddWithValue("@ServidorSmtp", _servidorSmtp);
        cm.Parameters.AddWithValue("@PortaSmtp", _portaSmtp);
        cm.Parameters.AddWithValue("@RequerAutenticacao", _requerAutenticacao);
        cm.Parameters.AddWithValue("@Mensagem", _mensagem);
        cm.Parameters.AddWithValue("@Assunto", _assunto);
    }
    #endregion

    #region Update

    protected override void DataPortal_Update()
    {
      using(SqlConnection cn = new SqlConnection(Database.SivppConnection))
      {
               try
               {
        cn.Open();
               }
               catch (Exception ex)
               {
                   throw new Csla.DatabaseConnectionException(cn, ex);
               }
        // A clean object skips the update command entirely, but UpdateChildren still runs.
        if(IsDirty)
        {
          ExecuteUpdate(cn);
        }

        UpdateChildren(cn);
      }
    }

    private void ExecuteUpdate(SqlConnection cn)
    {
      using(SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "NotificacaoSmtp_Update";
        AddUpdateParameters(cm);

        try
        {
            cm.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
            CheckDataBaseRules(ex);
        }
      }
    }

    private void AddUpdateParameters(SqlCommand cm)
    {
        cm.Parameters.AddWithValue("@Id", _id);
        cm.Parameters.AddWithValue("@Remetente", _remetente);
        cm.Parameters.AddWithValue("@Email", _email);
        cm.Parameters.AddWithValue("@Login", _login);
        cm.Parameters.AddWithValue("@Senha", _senha);
        cm.Parameters.AddWithValue("@ServidorSmtp", _servidorSmtp);
        cm.Parameters.AddWithValue("@PortaSmtp", _portaSmtp);
        cm.Parameters.AddWithValue("@RequerAutenticacao", _requerAutenticacao);
        cm.Parameters.AddWithValue("@Mensagem", _mensagem);
        cm.Parameters.AddWithValue("@Assunto", _assunto);
    }
    private void UpdateChildren(SqlConnection cn)
    {
    }
    #endregion

    #region Delete		

    protected override void DataPortal_DeleteSelf()
    {
      // Routes Save on a deleted object into the same criteria-based delete, using this object's
      // own Id.
      DataPortal_Delete(new Criteria(_id));
    }

    private void DataPortal_Delete(Criteria criteria)
    {
      using(SqlConnection cn = new SqlConnection(Database.SivppConnection))
      {
               try
               {
        cn.Open();
                   }
               catch (Exception ex)
               {
                   throw new Csla.DatabaseConnectionException(cn, ex);
               }
        ExecuteDelete(cn, criteria);
      }
    }

    private void ExecuteDelete(SqlConnection cn, Criteria criteria)
    {
      using(SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "NotificacaoSmtp_Delete";
        cm.Parameters.AddWithValue("@Id", criteria.Id);
 
        try 
        {
            cm.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
            // As with insert and update, a procedure error raised with number 50000 becomes a
            // DatabaseValidationException, and other SQL errors propagate.
            CheckDataBaseRules(ex);
        }
      }
    }
   #endregion
   #endregion

    #region Saveable Overrides

   /// <summary>
   /// The returned object may be a different instance from the one Save was called on, so callers
   /// should keep the returned reference.
   /// </summary>
   public override NotificacaoSmtp Save()
    {
      return base.Save();
    }

    #endregion

    #region Exceptions Overrides

    private void CheckDataBaseRules(SqlException ex)
    {
        // 50000 is the number SQL Server gives to RAISERROR calls with message text. Such errors
        // become DatabaseValidationException carrying the procedure's message, and anything else
        // is rethrown. The method never returns normally.
        if (ex.Number == 50000)
            throw new DatabaseValidationException(ex.Message);
        else
            throw ex;
    }
    #endregion

    #region Private classes

    /// <summary>
    /// Serializable because the DataPortal may pass the criteria to another process.
    /// </summary>
    [Serializable()]
    protected class Criteria
    {
        public Guid Id;

        public Criteria(Guid id)
        {
            Id = id;
        }
    }

    #endregion
}
}
