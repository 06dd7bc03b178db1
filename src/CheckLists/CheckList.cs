using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;

using PrincipalLibrary.Historicos;

namespace SIVPP.Library.CheckLists
{
  /// <summary>
  /// Lista não ordenada de elementos sem referências (filhas)
  /// </summary>
  [Serializable()]
  public class CheckList : HistoricoBusinessBase<CheckList>
  {
    #region "Initialize"

    private Guid _id = Guid.NewGuid();
    private Guid _principal_EmpresaId = Guid.Empty;
    private string _nome = string.Empty;
    private string _descricao = string.Empty;
    private Byte[] _documento = null;
    private bool _ativo = false;
    protected CheckList() { }

    #endregion

    #region "Factory Methods"

    public static CheckList New(Guid empresaId)
    {
      return DataPortal.Create<CheckList>(new CreateCriteria(empresaId));
    }

    public static CheckList Get(Guid id)
    {
      return DataPortal.Fetch<CheckList>(new Criteria(id));
    }

    public static void Delete(Guid id)
    {
      CheckList obj = CheckList.Get(id);
      obj.Delete();
      obj.ApplyEdit();
      obj.Save();
    }

    #endregion

    #region "Database Access"

    /// <summary>
    /// Esquema para criação de elemento
    /// </summary>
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
    /// Cria elemento
    /// </summary>
    /// <param name="criteria">Critério</param>
    [RunLocal()]
    protected void DataPortal_Create(CreateCriteria createCriteria)
    {
      _principal_EmpresaId = createCriteria.EmpresaId;
      base.ApplyEdit();
      base.ValidationRules.CheckRules();
    }

    /// <summary>
    /// Esquema para busca de elemento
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

    /// <summary>
    /// Carrega elemento para o seu identificador
    /// </summary>     
    /// <param name="id">Identificador</param>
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

    /// <summary>
    /// Executa busca do elemento
    /// </summary>
    /// <param name="cn">Conexão</param>
    private void ExecuteFetch(SqlConnection cn, Criteria criteria)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = System.Data.CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_CheckList_Get";
        cm.Parameters.AddWithValue("@Id", criteria.Id);
        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          FetchObject(dr);
          base.ValidationRules.CheckRules();
          FetchChildren(dr);
        }
      }
    }

    /// <summary>
    /// Carrega elemento a partir do data reader
    /// </summary>
    /// <param name="dr">Data Reader</param>
    private void FetchObject(SafeDataReader dr)
    {
      if (!dr.Read()) { throw new RowNotFoundException(); }
      try
      {
        _id = dr.GetGuid("Id");
        _principal_EmpresaId = dr.GetGuid("Principal_EmpresaId");
        _nome = dr.GetString("Nome");
        _descricao = dr.GetString("Descricao");
        _documento = (Byte[])dr["Documento"];
        _ativo = dr.GetBoolean("Ativo");
      }
      catch (Exception ex)
      {
        throw new DataReaderException(ex);
      }
    }

    /// <summary>
    /// Carrega elementos filhos a partir do data reader
    /// </summary>
    /// <param name="dr">Data Reader</param>
    private void FetchChildren(SafeDataReader dr)
    {
    }

    /// <summary>
    /// Cria um novo elemento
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

    /// <summary>
    /// Executa comando de criação de elemento
    /// </summary>
    /// <param name="cn">Conexão</param>
    private void ExecuteInsert(SqlConnection cn)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = System.Data.CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_CheckList_Add";
        AddInsertParameters(cm);
        try
        {
          cm.ExecuteNonQuery();
        }
        catch (SqlException sqlEx)
        {
          CheckDataBaseRules(sqlEx);
        }
      }
    }

    /// <summary>
    /// Adiciona parâmetros ao comando de criação de elemento
    /// </summary>
    /// <param name="cm">Comando</param>
    private void AddInsertParameters(SqlCommand cm)
    {
      cm.Parameters.AddWithValue("@Id", _id);
      cm.Parameters.AddWithValue("@Principal_EmpresaId", _principal_EmpresaId);
      cm.Parameters.AddWithValue("@Nome", _nome);
      cm.Parameters.AddWithValue("@Descricao", _descricao);
      cm.Parameters.AddWithValue("@Documento", _documento);
      cm.Parameters.AddWithValue("@Ativo", _ativo);
    }

    /// <summary>
    /// Altera elemento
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
        if (base.IsDirty) { ExecuteUpdate(cn); }
        UpdateChildren(cn);
      }
    }

    /// <summary>
    /// Executa comando de alteração de elemento
    /// </summary>
    /// <param name="cn">Conexão</param>
    private void ExecuteUpdate(SqlConnection cn)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = System.Data.CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_CheckList_Update";
        AddUpdateParameters(cm);
        try
        {
          cm.ExecuteNonQuery();
        }
        catch (SqlException sqlEx)
        {
          CheckDataBaseRules(sqlEx);
        }
      }
    }

    /// <summary>
    /// Adiciona parâmetros ao comando de alteração do elemento
    /// </summary>
    /// <param name="cm">Comando</param>
    private void AddUpdateParameters(SqlCommand cm)
    {
      cm.Parameters.AddWithValue("@Id", _id);
      cm.Parameters.AddWithValue("@Principal_EmpresaId", _principal_EmpresaId);
      cm.Parameters.AddWithValue("@Nome", _nome);
      cm.Parameters.AddWithValue("@Descricao", _descricao);
      cm.Parameters.AddWithValue("@Documento", _documento);
      cm.Parameters.AddWithValue("@Ativo", _ativo);
    }

    /// <summary>
    /// Atualiza elementos filhos
    /// </summary>
    /// <param name="cn">Conexão</param>
    private void UpdateChildren(SqlConnection cn)
    {
    }

    /// <summary>
    /// Exclui elemento
    /// </summary>
    protected override void DataPortal_DeleteSelf()
    {
      DataPortal_Delete(new Criteria(_id));
    }

    /// <summary>
    /// Exclui elemento a partir de um critério
    /// </summary>
    /// <param name="id">Critério</param>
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

    /// <summary>
    /// Executa comando de exclusão de elemento
    /// </summary>
    /// <param name="cn">Conexão</param>
    /// <param name="criteria">Critério</param>
    private void ExecuteDelete(SqlConnection cn, Criteria criteria)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = System.Data.CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_CheckList_Delete";
        cm.Parameters.AddWithValue("@Id", criteria.Id);
        try
        {
          cm.ExecuteNonQuery();
        }
        catch (SqlException sqlEx)
        {
          CheckDataBaseRules(sqlEx);
        }
      }
    }

    /// <summary>
    /// Salva as alterações
    /// </summary>
    public override CheckList Save()
    {
      return base.Save();
    }

    /// <summary>
    /// Verifica se terminou com erro e disparar exception (caso aplicável) quando acesso ao banco de dados
    /// </summary>
    /// <param name="ex"></param>
    private void CheckDataBaseRules(SqlException ex)
    {
      if (ex.Message.Contains("IX_SIVPP_CheckList_Nome"))
      {
        throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_CheckList_Nome, _nome));
      }
      else if (ex.Message.Contains("FK_SIVPP_CheckList_Principal_UnidadesOrganizacionais"))
      {
        throw new DatabaseValidationException(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CheckList_Principal_Empresas_Cadastro);
      }
      else if (ex.Message.Contains("FK_SIVPP_Servicos_SIVPP_CheckList"))
      {
        throw new DatabaseValidationException(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_Servicos_SIVPP_CheckList_Exclusao);
      }
      else if (ex.Number == 50000)
      {
        throw new DatabaseValidationException(ex.Message);
      }
      else { throw ex; }
    }

    #endregion

    #region "PropertyInfo: Id"

    /// <summary>
    /// Identificador
    /// </summary>
    [TalberiaCsla.NotNotifyPropertyChange()]
    [System.ComponentModel.DataObjectField(true, false)]
    public Guid Id
    {
      get { return _id; }
    }

    #endregion

    #region "PropertyInfo: Principal_EmpresaId"

    /// <summary>
    /// PrincipalEmpresaId
    /// </summary>
    [TalberiaCsla.NotNotifyPropertyChange()]
    public Guid Principal_EmpresaId
    {
      get { return _principal_EmpresaId; }
    }

    #endregion

    #region "PropertyInfo: Nome"

    /// <summary>
    /// Nome
    /// </summary>
    public string Nome
    {
      get { return _nome; }
      set
      {
        if (value == null) value = string.Empty;
        value = value.Trim();
        if (!_nome.Equals(value))
        {
          _nome = value;
          PropertyHasChanged("Nome");
        }
      }
    }

    #endregion

    #region "PropertyInfo: Descricao"

    /// <summary>
    /// Descrição
    /// </summary>
    public string Descricao
    {
      get { return _descricao; }
      set
      {
        if (value == null) value = string.Empty;
        value = value.Trim();
        if (!_descricao.Equals(value))
        {
          _descricao = value;
          PropertyHasChanged("Descricao");
        }
      }
    }

    #endregion

    #region "PropertyInfo: Documento"

    /// <summary>
    /// Documento
    /// </summary>
    [TalberiaCsla.NotNotifyPropertyChange()]
    public Byte[] Documento
    {
      get { return _documento; }
      set
      {
        if (!object.Equals(_documento, value))
        {
          _documento = value;
          PropertyHasChanged("Documento");
        }
      }
    }
    #endregion

    #region "PropertyInfo: Ativo"
    /// <summary>
    /// Ativo
    /// </summary>
    public bool Ativo
    {
      get { return _ativo; }
      set
      {
        if (!_ativo.Equals(value))
        {
          _ativo = value;
          PropertyHasChanged("Ativo");
        }
      }
    }
    #endregion

    #region "Método de comparação"

    protected override object GetIdValue()
    {
      return _id;
    }

    #endregion

    #region "Business Rules"

    /// <summary>
    /// Add instance rules.
    /// </summary>
    protected override void AddInstanceBusinessRules()
    {
      base.AddInstanceBusinessRules();
      ValidationRules.AddInstanceRule(DocumentoRule, "Documento");
    }

    /// <summary>
    /// Rotina para validar se o campo 'Documento' foi informado
    /// </summary>
    private bool DocumentoRule(object target, Csla.Validation.RuleArgs e)
    {
      if (this._documento == null)
      {
        e.Description = "O campo 'Documento' é obrigatório";
        return false;
      }

      return true;
    }

    /// <summary>
    /// Adiciona regras customizadas
    /// </summary>
    private void AddCustomRules()
    {
    }

    /// <summary>
    /// Adiciona regras comuns
    /// </summary>
    private void AddCommonRules()
    {
      ValidationRules.AddRule(CommonRules.StringRequired, "Nome", "O campo 'Nome' é obrigatório");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 50));
      ValidationRules.AddRule(CommonRules.StringRequired, "Descricao", "O campo 'Descrição' é obrigatório");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 255));
    }

    /// <summary>
    /// Adiciona regras comuns e customizadas
    /// </summary>
    protected override void AddBusinessRules()
    {
      AddCommonRules();
      AddCustomRules();
    }

    #endregion

    #region "Roles & Permissions"

    /// <summary>
    /// Verifica se o usuário tem acesso para consulta do elemento
    /// </summary>
    public static bool CanGetObject()
    {
      return Csla.ApplicationContext.User.IsInRole("CheckListViewGroup");
    }

    /// <summary>
    /// Verifica se o usuário tem acesso para inclusão de elemento
    /// </summary>
    public static bool CanAddObject()
    {
      return Csla.ApplicationContext.User.IsInRole("CheckListAddGroup");
    }

    /// <summary>
    /// Verifica se o usuário tem acesso para edição de elemento
    /// </summary>
    public static bool CanEditObject()
    {
      return Csla.ApplicationContext.User.IsInRole("CheckListEditGroup");
    }

    /// <summary>
    /// Verifica se o usuário tem acesso para exclusão de elemento
    /// </summary>
    public static bool CanDeleteObject()
    {
      return Csla.ApplicationContext.User.IsInRole("CheckListDeleteGroup");
    }

    #endregion

    public static void ExportarCheckListTemp(Guid empresaId)
    {
        try
        {
            CheckListPesquisa check = CheckListPesquisa.New();
            check.Principal_EmpresaId = empresaId;

            foreach (CheckListViewChildInfo obj in CheckListViewListInfo.Get(check))
            {
                if (obj.Documento != null)
                {
                    System.IO.FileStream fs = new System.IO.FileStream(SIVPPParametros.CaminhoRelatorio + @"\" + obj.Id.ToString(),
                        System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    System.IO.MemoryStream m = new System.IO.MemoryStream(obj.Documento);

                    fs.Write(obj.Documento, 0, (int)m.Length);
                    fs.Close();
                    m.Close();
                    fs.Dispose();
                    m.Dispose();
                }
            }
        }
        catch (Exception ex)
        {
            throw new Exception("Ocorreu um erro ao exportar o checkList.\r\n\r\n" + ex.Message);
        }
    }
  }
}
