/*
 * Represents one CIV control record of a company and persists it through CSLA's data portal and
 * the SIVPP_ControlesCIV_* stored procedures. The factory methods New, Get and Delete go through
 * DataPortal to the DataPortal_* methods. Each of those opens its own SqlConnection and runs one
 * stored procedure: fetch fills the fields straight from the reader, while insert and update send
 * the same parameter set. Setters compare before assigning and call PropertyHasChanged only on a
 * real change. SqlExceptions from writes are turned into DatabaseValidationException messages by
 * matching constraint names. A nested command inserts a whole numbered range over one connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Otimiza;

namespace SIVPP.Library.Controle.ControleCIV
{

  /// <summary>
  /// Esse objeto representa a classe ControleCIV. <br/>
  /// Não há um comentário sobre a classe ControleCIV<br/>
  /// </summary>
  [Serializable()]
  public class ControleCIV : PrincipalLibrary.Historicos.HistoricoBusinessBase<ControleCIV>
  {
    #region Atributos

    /// <summary>
    /// Starts at 0, which breaks the IntegerMinValue rule (minimum 1) until a sequence number is
    /// set or fetched.
    /// </summary>
    private int _numeroSequencial;
    private StatusControleEnum _estado;
private Guid _id = Guid.NewGuid();
    private Guid _principal_EmpresasId = Guid.Empty;
    private string _numero = string.Empty;
    private Csla.SmartDate _dataEntrada = new Csla.SmartDate(Otimiza.InternalDateTime.Now);
    private Guid _sIVPP_ResponsaveisInspecaoId = Guid.Empty;
    private string _motivo = string.Empty;

    #endregion //Fim de Atributos

    #region Propriedades

    /// <summary>
    /// Read-only key, assigned only at construction or by FetchObject and returned by GetIdValue as
    /// the object's identity.
    /// </summary>
    [OtimizaCsla.NotNotifyPropertyChangeAttribute()]
    [System.ComponentModel.DataObjectFieldAttribute(true, false)]
    public System.Guid Id
    {
      get
      {

        return _id;

      }
    }

    [OtimizaCsla.NotNotifyPropertyChangeAttribute()]
    public System.Guid Principal_EmpresasId
    {
      get
      {
        return _principal_EmpresasId;
      }
      set
      {
        // Assigning the same Guid again raises no change notification and leaves the object's
        // state untouched.
        if (!_principal_EmpresasId.Equals(value))
        {
          _principal_EmpresasId = value;
          PropertyHasChanged("Principal_EmpresasId");
        }
      }
    }

    public string Numero
    {
      get
      {
        return _numero;
      }
      set
      {
        // Null is stored as an empty string, so the Equals call below and the @Numero parameter
        // never see null.
        if (value == null)
        { value = string.Empty; }

        if (!_numero.Equals(value))
        {
          _numero = value;
          PropertyHasChanged("Numero");
        }
      }
    }

    public int NumeroSequencial
    {
      get
      {
        return _numeroSequencial;
      }
      set
      {
        if (!_numeroSequencial.Equals(value))
        {
          _numeroSequencial = value;
          // Numero is derived from the sequence as six zero-padded digits, e.g. 42 becomes
          // "000042". PadLeft never truncates, so 1234567 stays "1234567". Numero raises its own
          // notification before NumeroSequencial does. Setting Numero directly does not change
          // NumeroSequencial.
          this.Numero = value.ToString().PadLeft(6, '0');
          PropertyHasChanged("NumeroSequencial");
        }
      }
    }

    public System.DateTime DataEntrada
    {
      get
      {
        return _dataEntrada.Date;
      }
      set
      {
        if (!_dataEntrada.Date.Equals(value))
        {
          // A new SmartDate is built from the value, so DataEntradaString reflects the new date as
          // well.
          _dataEntrada = new Csla.SmartDate(value);
          PropertyHasChanged("DataEntrada");
        }
      }
    }

    public string DataEntradaString
    {
      get
      {
        return _dataEntrada.Text;
      }
      set
      {
        if (value == null)
        { value = string.Empty; }

        if (!_dataEntrada.Equals(value))
        {
          // Assigning Text makes the SmartDate parse the string, so DataEntrada changes too; the
          // dependant-property link between the two properties re-runs their rules.
          _dataEntrada.Text = value;
          PropertyHasChanged("DataEntradaString");
        }
      }
    }

    public StatusControleEnum Estado
    {
      get
      {
        return _estado;
      }
      set
      {
        if (!_estado.Equals(value))
        {
          _estado = value;
          PropertyHasChanged("Estado");
        }
      }
    }

    public string EstadoCodigo
    {
      get
      {
        // The one-character code, not the enum, is what goes to the @Estado parameter and what
        // FetchObject reads back.
        return StatusControleListValue.GetCodigo(_estado);
      }
      set
      {

        StatusControleEnum valor = StatusControleListValue.GetEnum(value);

        if (!_estado.Equals(valor))
        {
          // The change is reported under EstadoCodigo; because Estado and EstadoCodigo are linked
          // as dependant properties, the rules of both run.
          _estado = StatusControleListValue.GetEnum(value);
          PropertyHasChanged("EstadoCodigo");
        }
      }
    }

    public string EstadoValor
    {
      get
      {
        // Read-only display text for the current state, resolved through StatusControleListValue.
        return StatusControleListValue.GetValor(_estado);
      }
    }

    [OtimizaCsla.NotNotifyPropertyChangeAttribute()]
    public System.Guid SIVPP_ResponsaveisInspecaoId
    {
      get
      {
        return _sIVPP_ResponsaveisInspecaoId;
      }
      set
      {
        if (!_sIVPP_ResponsaveisInspecaoId.Equals(value))
        {
          _sIVPP_ResponsaveisInspecaoId = value;
          PropertyHasChanged("SIVPP_ResponsaveisInspecaoId");
        }
      }
    }

    public string Motivo
    {
      get
      {
        return _motivo;
      }
      set
      {
        if (value == null)
        { value = string.Empty; }
        // Trimming first means whitespace-only input is stored as empty, and the 255-character
        // rule checks the trimmed length.
        value = value.Trim();
        if (!_motivo.Equals(value))
        {
          _motivo = value;
          PropertyHasChanged("Motivo");
        }
      }
    }

    #endregion //Fim de Propriedades

    #region Métodos

    /// <summary>
    /// CSLA uses this value for the object's identity, so two instances with the same _id count as
    /// the same record.
    /// </summary>
    protected override object GetIdValue()
    {

      return _id;

    }

    #region Validation Rules

    private void AddCustomRules()
    {

    }

    private void AddCommonRules()
    {
      // A freshly created object carries 0 here, so it is invalid until a sequence number of at
      // least 1 is set.
      ValidationRules.AddRule(Csla.Validation.CommonRules.IntegerMinValue,
        new Csla.Validation.CommonRules.IntegerMinValueRuleArgs("NumeroSequencial", 1, "Informe um número inicial"));
      ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "DataEntradaString");
      // The last argument makes the link bidirectional: a change to either property re-runs the
      // rules of the other.
      ValidationRules.AddDependantProperty("DataEntrada", "DataEntradaString", true);
      ValidationRules.AddDependantProperty("Estado", "EstadoCodigo", true);
      ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "EstadoCodigo", "O campo 'Estado' é obrigatório");
      // The state code may be at most one character long.
      ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("EstadoCodigo", 1));
      ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Motivo", 255, "Motivo excedeu 255 caracteres"));
    }

    protected override void AddBusinessRules()
    {

      AddCommonRules();
      AddCustomRules();

    }

    #endregion

    #region Factory Methods
    /// <summary>
    /// These role checks read Csla.ApplicationContext.User; New, Get and Delete below do not
    /// consult them themselves.
    /// </summary>
    public static bool CanGetObject()
    {

      return Csla.ApplicationContext.User.IsInRole("ControleCIVViewGroup");

    }

    public static bool CanAddObject()
    {

      return Csla.ApplicationContext.User.IsInRole("ControleCIVAddGroup");

    }

    public static bool CanEditObject()
    {

      return Csla.ApplicationContext.User.IsInRole("ControleCIVEditGroup");

    }

    public static bool CanDeleteObject()
    {
      return Csla.ApplicationContext.User.IsInRole("ControleCIVDeleteGroup");
    }

    public static bool CanExecuteObject()
    {
      return Csla.ApplicationContext.User.IsInRole("ControleCIVExecuteGroup");
    }

    protected ControleCIV()
    {
      /* Construtor protegido para garantir o uso dos métodos FactoryMethods. */
    }
/// <summary>
    /// Cria um novo objeto ControleCIV.
    /// </summary>
    /// <returns>Uma referência ao objeto criado.</returns>
    public static ControleCIV New(System.Guid empresaId)
    {

      // Create runs DataPortal_Create with the company id; because of RunLocal it executes in the
      // calling process.
      return Csla.DataPortal.Create<ControleCIV>(new CreateCriteria(empresaId));
    }

/// <summary>
    /// Retorna um objeto ControleCIV existente.
    /// </summary>
    /// <returns>Uma referência ao objeto selecionado.</returns>
    public static ControleCIV Get(System.Guid id)
    {

      // Fetch runs DataPortal_Fetch, which throws RowNotFoundException when the procedure returns
      // no row.
      return Csla.DataPortal.Fetch<ControleCIV>(new Criteria(id));
    }

    public static void Delete(System.Guid id)
    {

      // The record is loaded first, so a missing id fails here. It is then marked deleted, pending
      // edits are committed, and Save routes the deletion to DataPortal_DeleteSelf.
      ControleCIV obj = ControleCIV.Get(id);

      obj.Delete();
      obj.ApplyEdit();
      obj.Save();
    }

    [Csla.RunLocal()]
    protected void DataPortal_Create(CreateCriteria criteria)
    {
      this._principal_EmpresasId = criteria.EmpresaId;
	  // The rules are checked right after creation so broken rules, such as the zero sequence
	  // number, are visible before any edit.
	  ApplyEdit();
      ValidationRules.CheckRules();
    }

    #region Criteria

    [Serializable()]
    protected class CreateCriteria
    {
      /// <summary>
      /// Carries the owning company into DataPortal_Create.
      /// </summary>
      public Guid EmpresaId;

      public CreateCriteria(Guid empresaId)
      {
        EmpresaId = empresaId;
      }
    }

    [Serializable()]
    protected class Criteria
    {
      /// <summary>
      /// Carries the record key for both DataPortal_Fetch and DataPortal_Delete.
      /// </summary>
      public Guid Id;

      public Criteria(Guid id)
      {
        this.Id = id;
      }
    }

    #endregion

    #region Data Access

    #region Fetch
    private void DataPortal_Fetch(Criteria criteria)
    {

      using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
      {
        try
        {
            cn.Open();
        }
        catch (Exception ex)
        {
            // A failure to open is wrapped with the connection in a DatabaseConnectionException.
            throw new Csla.DatabaseConnectionException(cn, ex);
        }

        this.ExecuteFetch(cn, criteria);
      }


    }

    private void ExecuteFetch(SqlConnection cn, Criteria criteria)
    {

      using (SqlCommand cmd = cn.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.CommandText = "SIVPP_ControlesCIV_Get";
        cmd.Parameters.AddWithValue("@Id", criteria.Id);

        using (Csla.Data.SafeDataReader dr = new Csla.Data.SafeDataReader(cmd.ExecuteReader()))
        {
          // The fields are assigned directly and bypass the setters, so no rule runs while
          // loading; CheckRules afterwards brings the broken-rule list up to date with the stored
          // values.
          this.FetchObject(dr);
          ValidationRules.CheckRules();

          this.FetchChildren(dr);
        }
      }

    }

    /// <summary>
    /// Carrega as propriedades do objeto.
    /// </summary>
    /// <param name="dr">SafeDataReader que contém as propriedades.</param>
    private void FetchObject(Csla.Data.SafeDataReader dr)
    {
      // Only the first row is read; if there is none the fetch fails with RowNotFoundException.
      if (!dr.Read())
      { throw new Csla.RowNotFoundException(); }

      try
      {
        // Direct field assignment skips change notification and the Numero derivation, so Numero
        // and NumeroSequencial come back exactly as stored.
        _id = dr.GetGuid("Id");
        _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
        _numero = dr.GetString("Numero");
        _numeroSequencial = dr.GetInt32("NumeroSequencial");
        // The current EmptyIsMin setting of the default date is kept, and the value is read as
        // local time.
        _dataEntrada = dr.GetSmartDate("DataEntrada", _dataEntrada.EmptyIsMin, DateTimeKind.Local);
        // The stored one-character code is turned back into the enum.
        _estado = StatusControleListValue.GetEnum(dr.GetString("Estado"));
        _sIVPP_ResponsaveisInspecaoId = dr.GetGuid("SIVPP_ResponsaveisInspecaoId");
        _motivo = dr.GetString("Motivo");

      }
      catch (Exception ex)
      {
        // Any failure while reading a column is wrapped in a DataReaderException.
        throw new Csla.DataReaderException(ex);
      }
    }

    /// <summary>
    /// Stub para carregar um objeto considerando FetchChild.
    /// </summary>
    private void FetchChildren(Csla.Data.SafeDataReader dr)
    {



    }
#endregion

    #region Insert

    /// <summary>
    /// CSLA calls this when a new object is saved. The insert and UpdateChildren share the open
    /// connection, and no SqlTransaction is created here.
    /// </summary>
    protected override void DataPortal_Insert()
    {
      using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
      {
        try
        {
            cn.Open();
        }
        catch (Exception ex)
        {
            throw new Csla.DatabaseConnectionException(cn, ex);
        }

        this.ExecuteInsert(cn);
        this.UpdateChildren(cn);
      }
    }

    private void ExecuteInsert(SqlConnection cn)
    {

      using (SqlCommand cmd = cn.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;


        cmd.CommandText = "SIVPP_ControlesCIV_Add";
        this.AddInsertParameters(cmd);

        try
        {
          cmd.ExecuteNonQuery();
        }
        catch (SqlException exc)
        {
          // Every path through CheckDataBaseRules throws, so a failed insert always reaches the
          // caller as an exception.
          this.CheckDataBaseRules(exc);
        }
      }

    }

    private void AddInsertParameters(SqlCommand cm)
    {

      cm.Parameters.AddWithValue("@Id", _id);
      cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
      cm.Parameters.AddWithValue("@Numero", _numero);
      cm.Parameters.AddWithValue("@NumeroSequencial", _numeroSequencial);
      // DBValue supplies the SmartDate in database form, so an empty date goes out as a database
      // null.
      cm.Parameters.AddWithValue("@DataEntrada", _dataEntrada.DBValue);
      cm.Parameters.AddWithValue("@Estado", this.EstadoCodigo);
      // Guid.Empty means no responsible inspector; it is sent as SQL NULL with an explicit
      // UniqueIdentifier type, because DBNull alone gives the parameter no type.
      if (_sIVPP_ResponsaveisInspecaoId != Guid.Empty)
      { cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoId", _sIVPP_ResponsaveisInspecaoId); }
      else
      { cm.Parameters.Add("@SIVPP_ResponsaveisInspecaoId", SqlDbType.UniqueIdentifier, -1).Value = System.DBNull.Value; }
      cm.Parameters.AddWithValue("@Motivo", _motivo);
    }

    #endregion

    #region Update

    /// <summary>
    /// CSLA calls this when an existing object is saved. The procedure runs only when something
    /// changed, while UpdateChildren always runs.
    /// </summary>
    protected override void DataPortal_Update()
    {
      using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
      {
        try
        {
            cn.Open();
        }
        catch (Exception ex)
        {
            throw new Csla.DatabaseConnectionException(cn, ex);
        }

        if (this.IsDirty)
		  {this.ExecuteUpdate(cn);}

        this.UpdateChildren(cn);
      }
    }

    private void ExecuteUpdate(SqlConnection cn)
    {

      using (SqlCommand cmd = cn.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;


        cmd.CommandText = "SIVPP_ControlesCIV_Update";
        this.AddUpdateParameters(cmd);

        try
        {
          cmd.ExecuteNonQuery();
        }
        catch (SqlException exc)
        {
          this.CheckDataBaseRules(exc);
        }
      }

    }

    private void AddUpdateParameters(SqlCommand cm)
    {

      cm.Parameters.AddWithValue("@Id", _id);
      cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
      cm.Parameters.AddWithValue("@Numero", _numero);
      cm.Parameters.AddWithValue("@NumeroSequencial", _numeroSequencial);
      cm.Parameters.AddWithValue("@DataEntrada", _dataEntrada.DBValue);
      cm.Parameters.AddWithValue("@Estado", this.EstadoCodigo);
      if (_sIVPP_ResponsaveisInspecaoId != Guid.Empty)
      { cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoId", _sIVPP_ResponsaveisInspecaoId); }
      else
      { cm.Parameters.Add("@SIVPP_ResponsaveisInspecaoId", SqlDbType.UniqueIdentifier, -1).Value = System.DBNull.Value; }
      cm.Parameters.AddWithValue("@Motivo", _motivo);
    }

    #endregion

    #region UpdateChildren

    /// <summary>
    /// Stub para atualizar objetos filhos na tabela.
    /// </summary>
    /// <param name="cn">Connection da transação.</param>
    private void UpdateChildren(SqlConnection cn)
    {


    }

    #endregion

    #region DeleteSelf

    /// <summary>
    /// A deletion marked by Delete() and sent through Save ends here and reuses DataPortal_Delete
    /// with this object's own key.
    /// </summary>
    protected override void DataPortal_DeleteSelf()
    {
      this.DataPortal_Delete(new Criteria(_id));
    }

    #endregion

    #region Delete

    private void DataPortal_Delete(Criteria criteria)
    {
      using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
      {
        try
        {
            cn.Open();
        }
        catch (Exception ex)
        {
            throw new Csla.DatabaseConnectionException(cn, ex);
        }

        this.ExecuteDelete(cn, criteria);
      }

    }

    //* Métodos para remover o objeto do banco de dados.

    private void ExecuteDelete(SqlConnection cn, Criteria criteria)
    {
      using (SqlCommand cmd = cn.CreateCommand())
      {
        cmd.CommandType = CommandType.StoredProcedure;


        cmd.CommandText = "SIVPP_ControlesCIV_Delete";
        cmd.Parameters.AddWithValue("@Id", criteria.Id);

        try
        {
          cmd.ExecuteNonQuery();
        }
        catch (SqlException exc)
        {
          // Delete errors go through the same constraint-name translation as inserts and updates.
          this.CheckDataBaseRules(exc);
        }
      }

    }
    #endregion

    #endregion
    #endregion
    #endregion //Fim de Métodos

    /// <summary>
    /// Callers should keep the returned reference, since CSLA's Save can hand back a different
    /// instance from the one it was called on.
    /// </summary>
    public override ControleCIV Save()
    {
      return base.Save();
    }

    #region CheckDataBaseRules

    /// <summary>
    /// Matching is by substring of the server message, and the first match wins. The
    /// UnidadesOrganizacionais foreign key is reported with the Empresas registration message.
    /// </summary>
    private void CheckDataBaseRules(SqlException ex)
    {

      if (ex.Message.Contains("IX_SIVPP_ControlesCIV_Numero"))
      {
        throw new Csla.DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_ControlesCIV_Numero, this.Numero));
      }

      if (ex.Message.Contains("FK_SIVPP_ControlesCIV_SIVPP_ResponsaveisInspecao"))
      {
        throw new Csla.DatabaseValidationException(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_ControlesCIV_SIVPP_ResponsaveisInspecao_Cadastro);
      }

      if (ex.Message.Contains("FK_SIVPP_ControlesCIV_Principal_UnidadesOrganizacionais"))
      {
        throw new Csla.DatabaseValidationException(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_ControlesCIV_Principal_Empresas_Cadastro);
      }

      // SQL Server uses error number 50000 for RAISERROR with a message string, and that text is
      // passed on to the user as-is.
      if (ex.Number == 50000)
      {
        throw new Csla.DatabaseValidationException(ex.Message);
      }

      //Porém, caso a restrição de acesso ao banco não tenha sido satisfeita, lança a exceção para ser tratada.
      throw ex;
    }
    #endregion

    #region IncluirSequencia
        /// <summary>
        /// Runs on the data portal and inserts one row for each number from the start to the end of
        /// a range over a single connection. The counters advance as rows are added, so the
        /// object's state always describes the next row to insert.
        /// </summary>
        [Serializable()]
    private class IncluirSequenciaCommand : Csla.CommandBase
    {
        public int _civFinal;
        public int _quantCaracter;

        /// <summary>
        /// Holds the last used sequence number and is incremented before each insert, so the first
        /// row gets sequencia + 1.
        /// </summary>
        private int _numeroSequencial;
        public int NumeroSequencial
        {
            get { return _numeroSequencial; }
        }

        private int _civInicial;
        public int CivInicial
        {
            get { return _civInicial; }
        }

        public int CivFinal
        {
            get { return _civFinal; }
        }

        private Guid _principal_EmpresasId;
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        private bool _retorno;
        public bool Retorno
        {
            get { return _retorno; }
        }

        private string _prefixo;
        public string Prefixo
        {
            get { return _prefixo; }
        }

        /// <summary>
        /// Uses the current _civInicial, which advances after each insert. With prefix "AB" and 42
        /// this gives "AB000042".
        /// </summary>
        private string NumeroCompleto
        {
            get { return this.Prefixo + this._civInicial.ToString().PadLeft(6, '0'); }
        }

        public IncluirSequenciaCommand(int civInicial, int civFinal, Guid empresaId, string prefixo, int sequencia, int quantCaracter)
        {
            _civInicial = civInicial;
            _civFinal = civFinal;
            _principal_EmpresasId = empresaId;
            _prefixo = prefixo;
            _numeroSequencial = sequencia;
            this._quantCaracter = quantCaracter;
        }

        private void AddInsertParametersComand(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", Guid.NewGuid());
            cm.Parameters.AddWithValue("@Principal_EmpresasId", this.Principal_EmpresasId);
            // When the typed start number was longer than six characters, its total width is kept.
            // For example, "AB00000042" has length 10, so 42 is padded to 8 digits after "AB".
            // Otherwise NumeroCompleto pads to six digits.
            if(_quantCaracter > 6)
            {
                cm.Parameters.AddWithValue("@Numero", this.Prefixo + this._civInicial.ToString().PadLeft(_quantCaracter - Prefixo.Length, '0'));
            }
            else
            {
                cm.Parameters.AddWithValue("@Numero", this.NumeroCompleto);
            }
            cm.Parameters.AddWithValue("@NumeroSequencial", this.NumeroSequencial);
            // Each row gets the current time, the Disponivel state, an empty reason and no
            // responsible inspector.
            cm.Parameters.AddWithValue("@DataEntrada", Otimiza.InternalDateTime.Now);
            cm.Parameters.AddWithValue("@Estado", StatusControleListValue.GetCodigo(StatusControleEnum.Disponivel));
            cm.Parameters.AddWithValue("@Motivo", string.Empty);
            cm.Parameters.Add("@SIVPP_ResponsaveisInspecaoId", SqlDbType.UniqueIdentifier, -1).Value = System.DBNull.Value;
        }

        protected override void DataPortal_Execute()
        {

            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                // The range is inclusive: 5 to 7 inserts numbers 5, 6 and 7 with sequences s+1 to
                // s+3. The number written comes from _civInicial, which tracks i because it grows
                // by one per successful insert.
                for (int i = _civInicial; i <= _civFinal; i++)
                {
                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        _numeroSequencial = _numeroSequencial + 1;
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.CommandText = "SIVPP_ControlesCIV_Add";
                        this.AddInsertParametersComand(cmd);
                        try
                        {
                            // The scalar returned by the procedure is not used; reaching the next
                            // line means the row was added.
                            cmd.ExecuteScalar();
                            _retorno = true;
                            _civInicial = _civInicial + 1;
                        }
                        catch (SqlException exc)
                        {
                            // Rows inserted earlier in the loop stay in place, because no
                            // transaction wraps the loop.
                            _retorno = false;
                            this.CheckDataBaseRules(exc);
							return;
                        }
                    }
                }
                
            }
        }

        private void CheckDataBaseRules(SqlException ex)
        {

            if (ex.Message.Contains("IX_SIVPP_ControlesCIV_Numero"))
            {
                // Reports the number that failed in its six-digit padded form.
                throw new Csla.DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_ControlesCIV_Numero, this.NumeroCompleto));
            }

            if (ex.Message.Contains("FK_SIVPP_ControlesCIV_SIVPP_ResponsaveisInspecao"))
            {
                throw new Csla.DatabaseValidationException(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_ControlesCIV_SIVPP_ResponsaveisInspecao_Cadastro);
            }

            if (ex.Message.Contains("FK_SIVPP_ControlesCIV_Principal_UnidadesOrganizacionais"))
            {
                throw new Csla.DatabaseValidationException(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_ControlesCIV_Principal_Empresas_Cadastro);
            }

            if (ex.Number == 50000)
            {
                throw new Csla.DatabaseValidationException(ex.Message);
            }

            throw ex;
        }
    }

    /// <summary>
    /// Returns Retorno from the executed command. A failed insert throws instead, and an empty
    /// range (end below start) inserts nothing and returns false.
    /// </summary>
    public static bool IncluirSequencia(int civInicial, int civFinal, Guid empresaId, string prefixo, int sequencia, int quantCaracter)
    {
        return Csla.DataPortal.Execute<IncluirSequenciaCommand>(
          new IncluirSequenciaCommand(civInicial, civFinal, empresaId, prefixo, sequencia, quantCaracter)).Retorno;
    }
    #endregion
  }
}
