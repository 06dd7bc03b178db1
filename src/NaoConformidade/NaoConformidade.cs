/*
 * Represents one nonconformity record as an editable CSLA root, read and written through the
 * SIVPP_NaoConformidades stored procedures. New runs DataPortal_Create locally, which only checks
 * rules; Get fetches one row by Id; Save sends the object to insert, update or delete on the data
 * portal. The setters trim text and report a change only when the value really differs, which
 * drives IsDirty and rule checking. Validation combines required and maximum-length rules with an
 * instance rule on Item. SQL errors raised during saves are turned into user messages by
 * CheckDataBaseRules.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Csla;
using Csla.Data;
using SIVPP_Mensagens.ResourcesFile;
using Csla.Validation;
using PrincipalLibrary.Historicos;
using OtimizaCsla;

namespace SIVPP.Library.NaoConformidade {
  /// <summary>
  /// NaoConformidade (editable root object).<br/>
  /// This is a generated <see cref="NaoConformidade"/> business object.
  /// </summary>
  [Serializable()]
  public class NaoConformidade : HistoricoBusinessBase<NaoConformidade>  {
        
    #region Business Methods 

    /// <summary>
    /// Gets the Id.
    /// </summary>
    /// <value>The Id.</value>
    [NotNotifyPropertyChange]
    [DataObjectField(true, false)]
    public Guid Id {
      get { return _id; }
    }

    private string _norma = string.Empty;

    /// <summary>
    /// Gets or sets the Norma.
    /// </summary>
    /// <value>The Norma.</value>
    public string Norma {
      get { return _norma; }
      set {
        // Null becomes empty and the text is trimmed, so "  NR 10 " and "NR 10" count as the same
        // value, and assigning it again does not mark the object dirty.
        if (value == null)
          value = string.Empty;
        value = value.Trim();
        if (!_norma.Equals(value)) {
          _norma = value;
          PropertyHasChanged("Norma");
        }
      }
    }

    private string _item = string.Empty;

    /// <summary>
    /// Gets or sets the Item.
    /// </summary>
    /// <value>The Item.</value>
    public string Item {
      get { return _item; }
      set {
        // Item is normalized the same way before comparison, so ItemRule never sees null or
        // surrounding spaces.
        if (value == null)
          value = string.Empty;
        value = value.Trim();
        if (!_item.Equals(value)) {
          _item = value;
          PropertyHasChanged("Item");
        }
      }
    }

    private int _ordenacao;
    /// <summary>
    /// Gets or sets the Ordenacao.
    /// </summary>
    /// <value>The Ordenacao.</value>
    public int Ordenacao {
      get { return _ordenacao; }
      set {
        // Only a different number raises the change, so setting the same value leaves the object
        // clean.
        if (!_ordenacao.Equals(value)) {
          _ordenacao = value;
          PropertyHasChanged("Ordenacao");
        }
      }
    }

    private string _descricao = string.Empty;

    /// <summary>
    /// Gets or sets the Descricao.
    /// </summary>
    /// <value>The Descricao.</value>
    public string Descricao {
      get { return _descricao; }
      set {
        if (value == null)
          value = string.Empty;
        value = value.Trim();
        if (!_descricao.Equals(value)) {
          _descricao = value;
          PropertyHasChanged("Descricao");
        }
      }
    }

    private bool _itemDeAgrupamento;
    /// <summary>
    /// Gets or sets the ItemDeAgrupamento.
    /// </summary>
    /// <value>The ItemDeAgrupamento.</value>
    public bool ItemDeAgrupamento {
      get { return _itemDeAgrupamento; }
      set {
        if (!_itemDeAgrupamento.Equals(value)) {
          _itemDeAgrupamento = value;
          PropertyHasChanged("ItemDeAgrupamento");
        }
      }
    }

    private bool _grupoInspecao;
    /// <summary>
    /// Gets or sets the GrupoInspecao.
    /// </summary>
    /// <value>The GrupoInspecao.</value>
    public bool GrupoInspecao {
      get { return _grupoInspecao; }
      set {
        if (!_grupoInspecao.Equals(value)) {
          _grupoInspecao = value;
          PropertyHasChanged("GrupoInspecao");
        }
      }
    }

    private bool _ativo;
    /// <summary>
    /// Gets or sets the Ativo.
    /// </summary>
    /// <value>The Ativo.</value>
    public bool Ativo {
      get { return _ativo; }
      set {
        if (!_ativo.Equals(value)) {
          _ativo = value;
          PropertyHasChanged("Ativo");
        }
      }
    }

    /// <summary>
    /// Returns the value of the identity property.
    /// </summary>
    /// <returns>The identity value.</returns>
    protected override object GetIdValue() {
      return _id;
    }

    #endregion

    #region Validation Rules

    /// <summary>
    /// Add instance scope validation rules.
    /// </summary>
    /// <remarks>
    /// To add instance scope rules, override this method, and call
    /// the base class implementation before adding your own rules.
    /// </remarks>
    protected override void AddInstanceBusinessRules() {
      // The base rules are added first. ItemRule is then attached to Item, so it reruns whenever
      // Item changes.
      base.AddInstanceBusinessRules();
      // call an instance scope rule
      this.ValidationRules.AddInstanceRule(new RuleHandler(ItemRule), "Item");
    }

    private bool ItemRule(object target, RuleArgs e) {
      // More than four dots fails right away. For example, "1.2.3.4.5.6" has five dots and is
      // rejected before the pair check runs.
      if (VerificarQtdadeCaracteres(_item) > 4) {
        e.Description = "O item não é válido: não é permitido possuir mais de 4 pontos!";
        return false;
      }
      
      string item = string.Empty;
      // Keeps a window of the last two characters: when the window reaches two characters and is
      // not "..", its first character is dropped. Example "1..2": "1", then "1." shrinks to ".",
      // then ".." fails.
      for (int i=0; i<_item.Length; i++) {
        item += _item[i].ToString();
        if (item.Equals("..")) {
          e.Description = "O item não é valido: não é permitido informar um ponto após o outro (..)!";
          return false;
        }
        else {
          if (item.Length == 2)
            item = item.Remove(0, 1);
        }
      }

      return true;
    }

    /// <summary>
    /// Cria regras que utilizam as classes do Csla ainda não mapeadas para o nosso framework
    /// </summary>
    private void AddCustomRules() {
    }

    /// <summary>
    /// Adiciona as regras de validação de propriedades seguindo as regras contidas na View
    /// </summary>
    private void AddCommonRules() {
      // Norma is required with at most 10 characters, Item at most 20, and Descricao at most 255.
      // Each message is shown when its rule breaks.
      ValidationRules.AddRule(CommonRules.StringRequired, "Norma", "O campo Norma é obrigatório");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Norma"/*Propriedade*/, 10/*Tamanho Máximo*/));

      ValidationRules.AddRule(CommonRules.StringRequired, "Item", "O campo 'Item' é obrigatório");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Item"/*Propriedade*/, 20/*Tamanho Máximo*/));

      ValidationRules.AddRule(CommonRules.StringRequired, "Descricao", "O campo 'Descrição' é obrigatório");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao"/*Propriedade*/, 255/*Tamanho Máximo*/));
    }

    /// <summary>
    /// Add object authorization rules.
    /// </summary>
    protected override void AddBusinessRules() {
      // Registers the required and maximum-length rules for Norma, Item and Descricao, which apply
      // alongside the instance ItemRule.
      AddCommonRules();
      AddCustomRules();
    }

    /// <summary>
    /// Determina se o usuário logado tem permissão para consultar qualquer dado deste objeto
    /// </summary>
    public static bool CanGetObject() {
      // Each of the four checks asks the current CSLA principal about one role, so a user may view
      // records without being allowed to add, edit or delete them.
      return Csla.ApplicationContext.User.IsInRole("NaoConformidadeViewGroup");
    }
    /// <summary>
    /// Determina se o usuário logado tem permissão para adicionar (aplicando insert ou update ao banco de dados) dados deste objeto
    /// </summary>
    public static bool CanAddObject() {
      return Csla.ApplicationContext.User.IsInRole("NaoConformidadeAddGroup");
    }

    /// <summary>
    /// Determina se o usuário logado tem permissão para editar (aplicando insert ou update ao banco de dados) dados deste objeto
    /// </summary>
    public static bool CanEditObject() {
      return Csla.ApplicationContext.User.IsInRole("NaoConformidadeEditGroup");
    }

    /// <summary>
    /// Determina se o usuário logado tem permissão para deletar (aplicando delete ao banco de dados) dados deste objeto
    /// </summary>
    public static bool CanDeleteObject() {
      return Csla.ApplicationContext.User.IsInRole("NaoConformidadeDeleteGroup");
    }

    #endregion

    #region Private Fields

    private Guid _id = Guid.NewGuid();

    #endregion

    #region Constructors

    protected NaoConformidade ()
    { /* Require use of factory methods */ }
    #endregion

    #region Factory Methods

    public static NaoConformidade New() {
      // DataPortal_Create is marked RunLocal, so creating touches no database. Its rule check
      // leaves a new object invalid until Norma, Item and Descricao are filled.
      return DataPortal.Create<NaoConformidade>();
    }

    public static NaoConformidade Get(Guid id) {
      return DataPortal.Fetch<NaoConformidade>(new Criteria(id));
    }

    public static void Delete(Guid id) {
      // Deleting by Id takes two steps. The object is fetched and marked deleted, and Save then
      // runs DataPortal_DeleteSelf.
      NaoConformidade obj = NaoConformidade.Get(id);
      obj.Delete();
      obj.ApplyEdit();
      obj.Save();
    }

    #endregion

    #region Data Access

    #region Definição dos comandos/criteria para leitura e escrita
    /// <summary>
    /// Serializable so the Id can travel through the data portal to DataPortal_Fetch and
    /// DataPortal_Delete.
    /// </summary>
    [Serializable()]
    protected class Criteria {
      public Guid Id;

      public Criteria(Guid id) {
        Id = id;
      }
    }

    [Serializable()]
    protected class CreateCriteria {
      public Guid GruposGerenciaisId;

      public CreateCriteria(Guid gruposGerenciaisId) {
        GruposGerenciaisId = gruposGerenciaisId;
      }
    }

    #endregion

    #region Create
    [RunLocal]
    protected override void DataPortal_Create() {
      ValidationRules.CheckRules();
    }
    #endregion

    #region Fetch
    private void DataPortal_Fetch(Criteria criteria) {
      using (SqlConnection cn = new SqlConnection(Database.SivppConnection)) {
        try {
          cn.Open();
        } catch (Exception ex) {
          throw new DatabaseConnectionException(cn, ex);
        }
        ExecuteFetch(cn, criteria);
      }
    }

    private void ExecuteFetch(SqlConnection cn, Criteria criteria) {
      using (SqlCommand cm = cn.CreateCommand()) {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_NaoConformidades_Get";
        cm.Parameters.AddWithValue("@Id", criteria.Id);
                        
        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader())) {
          FetchObject(dr);
          // Rules are checked right after the row is loaded, so IsValid and the broken rules
          // reflect the stored values before the object reaches the caller.
          ValidationRules.CheckRules();
          FetchChildren(dr);
        }
      }
    }

    private void FetchObject(SafeDataReader dr) {
      // An Id with no row raises RowNotFoundException instead of returning an empty object.
      if (!dr.Read())
        throw new RowNotFoundException();

      try {
        _id = dr.GetGuid("Id");
        _norma = dr.GetString("Norma");
        _item = dr.GetString("Item");
        _ordenacao = dr.GetInt32("Ordenacao");
        _descricao = dr.GetString("Descricao");
        _itemDeAgrupamento = dr.GetBoolean("ItemDeAgrupamento");
        _grupoInspecao = dr.GetBoolean("GrupoInspecao");
        _ativo = dr.GetBoolean("Ativo");
      }
      catch (Exception ex) {
        throw new DataReaderException(ex);
      }
    }

    private void FetchChildren(SafeDataReader dr) {
    }
    #endregion

    #region Insert
    protected override void DataPortal_Insert() {
      using (SqlConnection cn = new SqlConnection(Database.SivppConnection)) {
        try {
          cn.Open();
        } catch (Exception ex) {
          throw new DatabaseConnectionException(cn, ex);
        }
        ExecuteInsert(cn);
        UpdateChildren(cn);
      }
    }

    private void ExecuteInsert(SqlConnection cn) {
      using (SqlCommand cm = cn.CreateCommand()) {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_NaoConformidades_Add";
        AddInsertParameters(cm);
        try {
          cm.ExecuteNonQuery();
        }
        catch (SqlException ex) {
          // CheckDataBaseRules always throws, either a DatabaseValidationException or the original
          // error, so a failed insert never returns normally.
          CheckDataBaseRules(ex);
        }
      }
    }
    
    private void AddInsertParameters(SqlCommand cm) {
      cm.Parameters.AddWithValue("@Id", _id);
      cm.Parameters.AddWithValue("@Norma", _norma);
      cm.Parameters.AddWithValue("@Item", _item);
      cm.Parameters.AddWithValue("@Ordenacao", _ordenacao);
      cm.Parameters.AddWithValue("@Descricao", _descricao);
      cm.Parameters.AddWithValue("@ItemDeAgrupamento", _itemDeAgrupamento);
      cm.Parameters.AddWithValue("@GrupoInspecao", _grupoInspecao);
      cm.Parameters.AddWithValue("@Ativo", _ativo);
    }
    #endregion

    #region Update
    protected override void DataPortal_Update() {
      using (SqlConnection cn = new SqlConnection(Database.SivppConnection)) {
        try {
          cn.Open();
        } catch (Exception ex) {
          throw new DatabaseConnectionException(cn, ex);
        }
        // A clean object skips the update procedure, but UpdateChildren still runs.
        if (IsDirty) 
          ExecuteUpdate(cn);
        UpdateChildren(cn);
      }
    }

    private void ExecuteUpdate(SqlConnection cn) {
      using (SqlCommand cm = cn.CreateCommand()) {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_NaoConformidades_Update";
        AddUpdateParameters(cm);
        try {
          cm.ExecuteNonQuery();
        }
        catch (SqlException ex) {
          CheckDataBaseRules(ex);
        }
      }
    }

    private void AddUpdateParameters(SqlCommand cm) {
      cm.Parameters.AddWithValue("@Id", _id);
      cm.Parameters.AddWithValue("@Norma", _norma);
      cm.Parameters.AddWithValue("@Item", _item);
        cm.Parameters.AddWithValue("@Ordenacao", _ordenacao);
      cm.Parameters.AddWithValue("@Descricao", _descricao);
      cm.Parameters.AddWithValue("@ItemDeAgrupamento", _itemDeAgrupamento);
      cm.Parameters.AddWithValue("@GrupoInspecao", _grupoInspecao);
      cm.Parameters.AddWithValue("@Ativo", _ativo);
    }

    private void UpdateChildren(SqlConnection cn) {
    }
    #endregion

    #region Delete

    protected override void DataPortal_DeleteSelf() {
      // Deletes by the object's own key, through the same path as a criteria-based delete.
      DataPortal_Delete(new Criteria(_id));
    }

    private void DataPortal_Delete(Criteria criteria) {
      using (SqlConnection cn = new SqlConnection(Database.SivppConnection)) {
        try {
          cn.Open();
        } catch (Exception ex) {
          throw new DatabaseConnectionException(cn, ex);
        }
        ExecuteDelete(cn, criteria);
      }
    }
    
    private void ExecuteDelete(SqlConnection cn, Criteria criteria) {
      using (SqlCommand cm = cn.CreateCommand()) {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_NaoConformidades_Delete";
        cm.Parameters.AddWithValue("@Id", criteria.Id);
        try {
          cm.ExecuteNonQuery();
        }
        catch (SqlException ex) {
          CheckDataBaseRules(ex);
        }
      }
    }
    #endregion
    #endregion

    /// <summary>
    /// Sobrescrita para que possa ser exposto em outras propriedades do assembly
    /// </summary>
    /// <returns></returns>
    public override NaoConformidade Save() {
      return base.Save();
    }

    #region Check Database Rules

    private void CheckDataBaseRules(SqlException ex) {
      // The constraint name is looked for in the SQL Server message text, and the first match
      // wins. The unique-index names cover a duplicate Descricao or Item, and the two foreign-key
      // names map to the messages used when a related record blocks the change.
      if (ex.Message.Contains("IX_SIVPP_NaoConformidades_Descricao"))
        throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_SIVPP_NaoConformidades_Descricao, _descricao, _item));
      if (ex.Message.Contains("IX_SIVPP_NaoConformidades_Item"))
        throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_SIVPP_NaoConformidades_Item, _item));
      if (ex.Message.Contains("FK_SIVPP_DadosRncNaoConformidades_SIVPP_NaoConformidades"))
        throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_DadosRncNaoConformidades_SIVPP_NaoConformidades_Exclusao, _descricao));
      if (ex.Message.Contains("FK_SIVPP_DadosRNCCIV_SIVPP_NaoConformidades"))
        throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_DadosRNCCIV_SIVPP_NaoConformidades_Exclusao, _descricao));
      // SQL Server gives number 50000 to errors raised with ad hoc message text in RAISERROR, so
      // such procedure messages pass through to the user unchanged.
      if (ex.Number == 50000)
        throw new DatabaseValidationException(ex.Message);

      throw ex;
    }

    #endregion

    #region Métodos Criados p/ Sisnodgrafia

    /// <summary>
    /// Counts the '.' characters in the text; for example, "1.2.3" gives 2. ItemRule rejects counts
    /// above 4.
    /// </summary>
    private int VerificarQtdadeCaracteres(string item) {
      int qtde = 0;
      for (int i = 0; i < item.Length; i++) {
        if (item[i].Equals('.'))
          qtde++;
      }
      return qtde;
    }

    private bool ValidarItem() {
      Regex padrao = new Regex(@"");
      return padrao.IsMatch(_item);
    }
    #endregion
  }
}
