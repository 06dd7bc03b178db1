using System;
using System.Text;
using Csla;
using TalberiaCsla;
using System.Data.SqlClient;
using System.Data;
using Csla.Data;
using Csla.Validation;
using PrincipalLibrary.Historicos;

namespace SIVPP.Library.ParametrosFatuMatic
{
  /// <summary>
  /// ParametroFatuMatic - Parametros do FatuMatick.
  /// </summary>
  /// <remarks>
  /// Modelo:SIVPP
  /// </remarks>
  [Serializable()]
  public class ParametroFatuMatic : HistoricoBusinessBase<ParametroFatuMatic>
  {
    #region Business Methods

    private Guid _id = Guid.NewGuid();

    private Guid _principal_EmpresasId = Guid.Empty;

    private string _codigoEmpresa = "0";

    private bool _icmsSobreIPI;

    private bool _exportaParaFinanceiro;

    private string _freteConta = "N";

    private string _tipoDesconto = "V";

    /// <summary>
    /// Retorna o valor do identificador do objeto.
    /// </summary>
    [NotNotifyPropertyChange()]
    [System.ComponentModel.DataObjectField(true, false)]
    public Guid Id
    {
      get { return _id; }
    }

    /// <summary>
    /// Gets or sets the Principal_EmpresasId.
    /// </summary>
    /// <value>The Principal_EmpresasId.</value>
    [NotNotifyPropertyChange()]
    public Guid Principal_EmpresasId
    {
      get { return _principal_EmpresasId; }
      set
      {
        if (!_principal_EmpresasId.Equals(value))
        {
          _principal_EmpresasId = value;
          PropertyHasChanged("Principal_EmpresasId");
        }
      }
    }

    /// <summary>
    /// Gets or sets the CodigoEmpresa.
    /// </summary>
    /// <value>The CodigoEmpresa.</value>
    public string CodigoEmpresa
    {
      get { return _codigoEmpresa; }
      set
      {
        if (value == null)
          value = string.Empty;
        value = value.ToString().PadLeft(5, '0');
        if (!_codigoEmpresa.Equals(value))
        {
          _codigoEmpresa = value;
          PropertyHasChanged("CodigoEmpresa");
        }
      }
    }

    /// <summary>
    /// Gets or sets the IcmsSobreIPI.
    /// </summary>
    /// <value>The IcmsSobreIPI.</value>
    public bool IcmsSobreIPI
    {
      get { return _icmsSobreIPI; }
      set
      {
        if (!_icmsSobreIPI.Equals(value))
        {
          _icmsSobreIPI = value;
          PropertyHasChanged("IcmsSobreIPI");
        }
      }
    }

    /// <summary>
    /// Gets or sets the ExportaParaFinanceiro.
    /// </summary>
    /// <value>The ExportaParaFinanceiro.</value>
    public bool ExportaParaFinanceiro
    {
      get { return _exportaParaFinanceiro; }
      set
      {
        if (!_exportaParaFinanceiro.Equals(value))
        {
          _exportaParaFinanceiro = value;
          PropertyHasChanged("ExportaParaFinanceiro");
        }
      }
    }

    /// <summary>
    /// Gets or sets the FreteConta.
    /// </summary>
    /// <value>The FreteConta.</value>
    public string FreteConta
    {
      get { return _freteConta; }
      set
      {
        if (value == null)
          value = string.Empty;
        if (!_freteConta.Equals(value))
        {
          _freteConta = value;
          PropertyHasChanged("FreteConta");
        }
      }
    }

    /// <summary>
    /// Gets or sets the TipoDesconto.
    /// </summary>
    /// <value>The TipoDesconto.</value>
    public string TipoDesconto
    {
      get { return _tipoDesconto; }
      set
      {
        if (value == null)
          value = string.Empty;
        if (!_tipoDesconto.Equals(value))
        {
          _tipoDesconto = value;
          PropertyHasChanged("TipoDesconto");
        }
      }
    }

    /// <summary>
    /// Returns the object Id value
    /// </summary>
    protected override object GetIdValue()
    {
      return _id;
    }

    #endregion

    #region Validation Rules

    private void AddCustomRules()
    {
    }
    private void AddCommonRules()
    {
      // CodigoEmpresa - Required.
      ValidationRules.AddRule(CommonRules.StringRequired, "CodigoEmpresa");

      // CodigoEmpresa - Max Length = 5
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CodigoEmpresa", 5));
      // FreteConta - Required.
      ValidationRules.AddRule(CommonRules.StringRequired, "FreteConta");

      // FreteConta - Max Length = 1
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("FreteConta", 1));
      // TipoDesconto - Required.
      ValidationRules.AddRule(CommonRules.StringRequired, "TipoDesconto");

      // TipoDesconto - Max Length = 1
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TipoDesconto", 1));
    }
    protected override void AddBusinessRules()
    {
      AddCommonRules();
      AddCustomRules();
    }

    #endregion

    #region Authorization Rules

    /// <summary>
    /// Retorna um valor indicando se o usuário atual possui função para obter o objeto.
    /// </summary>
    public static bool CanGetObject()
    {
      return Csla.ApplicationContext.User.IsInRole("ParametroFatuMaticViewGroup");
    }
    /// <summary>
    /// Retorna um valor indicando se o usuário atual possui função para criar novas instâncias do objeto.
    /// </summary>
    /// <returns>
    /// <c>True</c> caso possua função do adicionar. 
    /// <c>False</caso não possua função para adicionar.
    /// </returns>
    public static bool CanAddObject()
    {
      return Csla.ApplicationContext.User.IsInRole("ParametroFatuMaticAddGroup");
    }

    /// <summary>
    /// Retorna um valor indicando se o usuário atual possui função para editar o objeto.
    /// </summary>
    /// <returns>
    /// <c>True</c> caso possua função do editar. 
    /// <c>False</caso não possua função para editar.
    /// </returns>
    public static bool CanEditObject()
    {
      return Csla.ApplicationContext.User.IsInRole("ParametroFatuMaticEditGroup");
    }

    /// <summary>
    /// Retorna um valor indicando se o usuário atual possui função para excluir o objeto.
    /// </summary>
    /// <returns>
    /// <c>True</c> caso possua função do excluir.
    /// <c>False</caso não possua função para excluir.
    /// </returns>
    public static bool CanDeleteObject()
    {
      return Csla.ApplicationContext.User.IsInRole("ParametroFatuMaticDeleteGroup");
    }

    /// <summary>
    /// Retorna um valor indicando se o usuário atual possui função para executar o relátorio do faturamento.
    /// </summary>
    /// <returns></returns>
    public static bool RelatorioFatuMaticExecutar()
    {
      return Csla.ApplicationContext.User.IsInRole("RelatorioFatuMaticExecutar");
    }
    #endregion

    #region Factory Methods

    /// <summary>
    /// Initialize a new <see cref="ParametroFatuMatic"/> object.
    /// </summary>
    protected ParametroFatuMatic() 
    { /* require use of factory methods */ }

    /// <summary>
    /// Cria uma nova instancia do objeto.
    /// </summary>
    public static ParametroFatuMatic New(Guid empresaId)
    {
      return DataPortal.Create<ParametroFatuMatic>(new CreateCriteria(empresaId));
    }

    /// <summary>
    /// Retorna um objeto existente dado um determinado identificador.
    /// </summary>
    public static ParametroFatuMatic Get(Guid id)
    {
      return DataPortal.Fetch<ParametroFatuMatic>(new Criteria(id));
    }

    /// <summary>
    /// Exclui um objeto do banco de dados.
    /// </summary>
    /// <param name="id">The Id of the object to delete.</param>
    public static void Delete(Guid id)
    {
      DataPortal.Delete(new Criteria(id));
    }
    #endregion

    #region Data Access - Create

    [Serializable()]
    protected class CreateCriteria
    {
      public Guid EmpresaId;
      public CreateCriteria(Guid empresaId)
      {
        EmpresaId = empresaId;
      }
    }

    /// <summary>
    /// Create a new object.
    /// </summary>
    /// <param name="criteria">The creation criteria.</param>
    [RunLocal()]
    protected void DataPortal_Create(CreateCriteria criteria)
    {
      _principal_EmpresasId = criteria.EmpresaId;

      ApplyEdit();
      ValidationRules.CheckRules();
    }

    #endregion

    #region Data Access - Fetch

    [Serializable()]
    protected class Criteria
    {
      public Guid Id;

      public Criteria(Guid id)
      {
        Id = id;
      }
    }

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
          throw new DatabaseConnectionException(cn, ex);
        }
        ExecuteFetch(cn, criteria);
      }
    }

    private void ExecuteFetch(SqlConnection cn, Criteria criteria)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        // Modelo:SIVPP Usando o proprio botao do codefy para chamar a stored procedure.
        cm.CommandText = "SIVPP_Parametros_FatuMatic_Get";

        cm.Parameters.AddWithValue("@Id", criteria.Id);

        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          FetchObject(dr);
          ValidationRules.CheckRules();
          FetchChildren(dr);
        }
      }
    }

    /// <summary>
    /// Loads a <see cref="ParametroFatuMatic"/> object from the given SafeDataReader.
    /// </summary>
    /// <param name="dr">The SafeDataReader to use.</param> 
    private void FetchObject(SafeDataReader dr)
    {
      if (!dr.Read())
        throw new RowNotFoundException();
      try
      {
        _id = dr.GetGuid("Id");
        _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
        _codigoEmpresa = dr.GetString("CodigoEmpresa");
        _icmsSobreIPI = dr.GetBoolean("IcmsSobreIPI");
        _exportaParaFinanceiro = dr.GetBoolean("ExportaParaFinanceiro");
        _freteConta = dr.GetString("FreteConta");
        _tipoDesconto = dr.GetString("TipoDesconto");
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

    #region Data Access - Insert

    /// <summary>
    /// Insert a new object into the database.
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
          throw new DatabaseConnectionException(cn, ex);
        }
        ExecuteInsert(cn);
        UpdateChildren(cn);
      }
    }

    private void ExecuteInsert(SqlConnection cn)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        // Modelo:SIVPP Ajustes no nome do sp
        cm.CommandText = "SIVPP_Parametros_FatuMatic_Add";

        AddInsertParameters(cm);

        try
        {
          cm.ExecuteNonQuery();
        }
        catch (SqlException sqlException)
        {
          CheckDataBaseRules(sqlException);
        }
      }
    }

    private void AddInsertParameters(SqlCommand cm)
    {
      cm.Parameters.AddWithValue("@Id", _id);

      cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
      cm.Parameters.AddWithValue("@CodigoEmpresa", _codigoEmpresa);
      cm.Parameters.AddWithValue("@IcmsSobreIPI", _icmsSobreIPI);
      cm.Parameters.AddWithValue("@ExportaParaFinanceiro", _exportaParaFinanceiro);
      cm.Parameters.AddWithValue("@FreteConta", _freteConta);
      cm.Parameters.AddWithValue("@TipoDesconto", _tipoDesconto);
    }
    #endregion

    #region Data Access - Update

    /// <summary>
    /// Update the object to the database.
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
          throw new DatabaseConnectionException(cn, ex);
        }
        if (IsDirty)
          ExecuteUpdate(cn);
        UpdateChildren(cn);
      }
    }

    private void ExecuteUpdate(SqlConnection cn)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_Parametros_FatuMatic_Update";

        AddUpdateParameters(cm);

        try
        {
          cm.ExecuteNonQuery();
        }
        catch (SqlException sqlException)
        {
          CheckDataBaseRules(sqlException);
        }
      }
    }

    private void AddUpdateParameters(SqlCommand cm)
    {
      cm.Parameters.AddWithValue("@Id", _id);

      cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
      cm.Parameters.AddWithValue("@CodigoEmpresa", _codigoEmpresa);
      cm.Parameters.AddWithValue("@IcmsSobreIPI", _icmsSobreIPI);
      cm.Parameters.AddWithValue("@ExportaParaFinanceiro", _exportaParaFinanceiro);
      cm.Parameters.AddWithValue("@FreteConta", _freteConta);
      cm.Parameters.AddWithValue("@TipoDesconto", _tipoDesconto);
    }

    private void UpdateChildren(SqlConnection cn)
    {
    }
    #endregion

    #region Data Access - Delete

    /// <summary>
    /// Delete the object from database.
    /// </summary>
    protected override void DataPortal_DeleteSelf()
    {
      DataPortal_Delete(new Criteria(_id));
    }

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
          throw new DatabaseConnectionException(cn, ex);
        }
        ExecuteDelete(cn, criteria);
      }
    }

    private void ExecuteDelete(SqlConnection cn, Criteria criteria)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        // Modelo:SIVPP Ajuste no nome do sp
        cm.CommandText = "SIVPP_Parametros_FatuMatic_Delete";

        cm.Parameters.AddWithValue("@Id", criteria.Id);

        try
        {
          cm.ExecuteNonQuery();
        }
        catch (SqlException sqlException)
        {
          CheckDataBaseRules(sqlException);
        }
      }
    }

    #endregion

    #region Save Overrides
    /// <summary>
    /// Salvar o objeto no banco de dados.
    /// </summary>
    /// <returns>o Objeto atualizado pelo model do SIVPP.</returns>
    /// <remarks>
    /// Modelo:SIVPP
    /// </remarks>
    public override ParametroFatuMatic Save()
    {
      return base.Save();
    }

    /// <summary>
    /// Tratamento de exceções originadas pelo banco de dados
    /// </summary>
    /// <param name="ex"></param>
    /// <exception cref="Csla.DatabaseValidationException" />

    private void CheckDataBaseRules(SqlException ex)
    {
      if (ex.Message.Contains("FK_SIVPP_Parametros_FatuMatic_Principal_UnidadesOrganizacionais"))
        throw new DatabaseValidationException(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_Parametros_FatuMatic_Principal_Empresas);
      else if (ex.Number == 50000)// Codigo de custom alerts
        throw new DatabaseValidationException(ex.Message);

      throw ex;
    }
    #endregion
  }
}
