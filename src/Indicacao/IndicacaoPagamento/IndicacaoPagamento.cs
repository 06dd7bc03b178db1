/*
 * Loads, creates, saves and deletes one payment record that links an indicação to a recebimento,
 * using CSLA's DataPortal and the SIVPP_IndicacoesPagamentos_* stored procedures. The static New,
 * Get and Delete factories pass criteria objects to DataPortal. DataPortal then calls the matching
 * DataPortal_Create, DataPortal_Fetch, DataPortal_Insert, DataPortal_Update or
 * DataPortal_DeleteSelf method. Each of those opens its own connection and hands the work to an
 * Execute* helper. Creation and fetch both end by calling AtualizaNomeIndicacao, which fills the
 * read-only name and billing flag from IndicacaoViewListInfo. SQL errors from insert, update and
 * delete go through CheckDataBaseRules, which turns the known ones into
 * DatabaseValidationException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using Otimiza;
using OtimizaCsla;
using OtimizaCoreSF;
using Csla;
using Csla.Data;
using Csla.Validation;
using SIVPP_Mensagens;
using PrincipalLibrary.Historicos;

namespace SIVPP.Library.Indicacao.IndicacaoPagamento
{
  /// <summary>
  /// IndicacaoPagamento (editable child object).<br/>
  /// Este é um objeto autogerado do Layered Architecture Genarator.
  /// </summary>
  [Serializable()]
  public class IndicacaoPagamento : HistoricoBusinessBase<IndicacaoPagamento>
  {
    #region _Bussines_ Attributes and Properties

    /// <summary>
    /// A fresh Guid is assigned on construction, so a new record has its key before it is inserted;
    /// FetchObject overwrites it with the stored Id.
    /// </summary>
    private Guid _id = Guid.NewGuid();
    private Guid _sIVPP_IndicacoesId = Guid.Empty;
    private Guid _sIVPP_RecebimentosId = Guid.Empty;
    private decimal _valor = 0;
    /// <summary>
    /// Starts at InternalDateTime.Now, so a newly created payment already has date text and passes
    /// the required-date rule.
    /// </summary>
    private SmartDate _dataPagamento = new SmartDate(InternalDateTime.Now);
    private string _situacao = string.Empty;

        /// <summary>
        /// DataObjectField(true, false) marks this as the primary key and not an identity column
        /// for data-bound controls; it has no setter and changes only on fetch.
        /// </summary>
        [NotNotifyPropertyChange]
        [global::System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        [NotNotifyPropertyChange]
        public Guid SIVPP_IndicacoesId
        {
        get { return _sIVPP_IndicacoesId; }
        // Changing this id does not refresh SIVPP_IndicacoesNome or Faturar; only
        // AtualizaNomeIndicacao does that.
        set
          {
              if (!_sIVPP_IndicacoesId.Equals(value))
              {
                  _sIVPP_IndicacoesId = value;
                  PropertyHasChanged("SIVPP_IndicacoesId");
              }
          }
        }

        [NotNotifyPropertyChange]
        public Guid SIVPP_RecebimentosId
        {
        get { return _sIVPP_RecebimentosId; }
        set
          {
              if (!_sIVPP_RecebimentosId.Equals(value))
              {
                  _sIVPP_RecebimentosId = value;
                  PropertyHasChanged("SIVPP_RecebimentosId");
              }
          }
        }

        public decimal Valor
        {
        get { return _valor; }
        set
          {
              if (!_valor.Equals(value))
              {
                  _valor = value;
                  PropertyHasChanged("Valor");
              }
          }
        }

        /// <summary>
        /// Shares _dataPagamento with DataPagamentoString; the setter replaces the SmartDate with a
        /// new one built from the value.
        /// </summary>
        public DateTime DataPagamento
        {
        get { return _dataPagamento.Date; }
        set
          {
              if (!_dataPagamento.Date.Equals(value))
              {
                  _dataPagamento = new SmartDate(value);
                  PropertyHasChanged("DataPagamento");
              }
          }
        }

        /// <summary>
        /// Text form of the same date. Assigning it sets the SmartDate's Text, which SmartDate
        /// parses, and a null value is stored as empty text.
        /// </summary>
        public string DataPagamentoString
        {
        get { return _dataPagamento.Text; }
        set
          {
              if (value == null) { value = string.Empty; }
              if (!_dataPagamento.Equals(value))
              {
                  _dataPagamento.Text = value;
                  PropertyHasChanged("DataPagamentoString");
              }
          }
        }

        public string Situacao
        {
        get { return _situacao; }
        set
          {
              if (value == null) { value = string.Empty; }
              // The value is trimmed before the comparison, so a value that differs only by
              // surrounding spaces raises no change notification.
              value = value.Trim();
              
              if (!_situacao.Equals(value))
              {
                  _situacao = value;
                  PropertyHasChanged("Situacao");
              }
          }
        }

        /// <summary>
        /// Filled only by AtualizaNomeIndicacao; it stays empty when no matching indicação is
        /// found.
        /// </summary>
        private string _sIVPP_IndicacoesNome = string.Empty;
        public string SIVPP_IndicacoesNome
        {
            get { return _sIVPP_IndicacoesNome; }
        }

        /// <summary>
        /// Copied from the indicação's PagamentoFatura by AtualizaNomeIndicacao; false until then.
        /// </summary>
        private bool _faturar;
        public bool Faturar
        {
            get { return _faturar; }
        }

    #endregion

    #region _Bussines_ Methods

    /// <summary>
    /// Propriedade de Objeto. Obtém o valor da propriedade da Chave Primária
    /// </summary>
    protected override object GetIdValue()
    {
      // CSLA uses this value as the object's identity.
      return _id;
    }

    #endregion

    #region _Bussines_ Validation Rules

        /// <summary>
        /// Empty hook run after AddCommonRules; any rules added here are checked together with the
        /// date rules.
        /// </summary>
        private void AddCustomRules()
        {
        }

        #region _CommonRules Validation Rules

        /// <summary>
        /// Only the text form of the date is required. The bidirectional dependant-property link
        /// makes a change to either DataPagamento or DataPagamentoString re-run the rules of both.
        /// </summary>
        private void AddCommonRules()
        {
            // DataPagamento - DataPagamentoString

            // Obrigatoriedade
            ValidationRules.AddRule(CommonRules.StringRequired, "DataPagamentoString");

            // Validação das datas (a primeira vinculada a segunda em caso de erro)
            ValidationRules.AddDependantProperty("DataPagamento", "DataPagamentoString", true);
        }

        #endregion

    /// <summary>
    /// Método do Objeto. Cria as regras de validação dos campos 
    /// </summary>
    protected override void AddBusinessRules()
    {
        // The order only affects the order in which rules are registered;
        // ValidationRules.CheckRules evaluates them all together.
        AddCommonRules();
        AddCustomRules();
    }

    #endregion

    #region _Bussines_ Authorization Rules

    /// <summary>
    /// Each Can* method checks whether the current CSLA user is in the role named for that
    /// operation.
    /// </summary>
    public static bool CanGetObject()
    {
      return ApplicationContext.User.IsInRole("IndicacaoPagamentoViewGroup");
    }

    public static bool CanAddObject()
    {
      return ApplicationContext.User.IsInRole("IndicacaoPagamentoAddGroup");
    }

    public static bool CanEditObject()
    {
      return ApplicationContext.User.IsInRole("IndicacaoPagamentoEditGroup");
    }

    public static bool CanDeleteObject()
    {
      return ApplicationContext.User.IsInRole("IndicacaoPagamentoDeleteGroup");
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Protected, so instances are made through the factories and DataPortal.
    /// </summary>
    protected IndicacaoPagamento() { }

    #endregion

    #region Factory Methods

        /// <summary>
        /// Propriedade de Instancia. Cria um novo objeto da classe IndicacaoPagamento.
        /// </summary>
        /// <returns>Um objeto da classe IndicacaoPagamento</returns>
        public static IndicacaoPagamento New(Guid recebimentoId, Guid indicacaoId, decimal valor)
        {
            // The criteria carries the ids and the value to DataPortal_Create; nothing is written
            // to the database until Save.
            return DataPortal.Create<IndicacaoPagamento>(new CreateCriteria(recebimentoId, indicacaoId, valor));
        }

        /// <summary>
        /// Obtém um objeto da classe IndicacaoPagamento a partir do seu Id.
        /// </summary>
        /// <returns>Um objeto da classe IndicacaoPagamento</returns>
        public static IndicacaoPagamento Get(Guid id)
        {
            return DataPortal.Fetch<IndicacaoPagamento>(new Criteria(id));
        }

        /// <summary>
        /// Método de Class. Deleta um objeto do banco de dados a partir do seu Id.
        /// </summary>
        public static void Delete(Guid id)
        {
            // Loads the record first, so an unknown id throws RowNotFoundException. It then marks
            // the record deleted and commits the edit level, and Save routes to
            // DataPortal_DeleteSelf.
            IndicacaoPagamento objetoDelete = IndicacaoPagamento.Get(id);
            objetoDelete.Delete();
            objetoDelete.ApplyEdit();
            objetoDelete.Save();
        }

    #region Data Access

    /// <summary>
    /// Serializable so DataPortal can carry it; DataPortal_Create copies its fields into the
    /// object.
    /// </summary>
    [Serializable]
    protected class CreateCriteria
    {
        public Guid RecebimentoId;
        public Guid IndicacaoId;
        public decimal valor;

        public CreateCriteria(Guid recebimentoId, Guid indicacaoId, decimal valor)
      {
          this.RecebimentoId = recebimentoId;
          this.IndicacaoId = indicacaoId;
          this.valor = valor;
      }
    }

    /// <summary>
    /// Carries only the record id and is shared by fetch and delete.
    /// </summary>
    [Serializable]
    protected class Criteria
    {
      public Guid Id;

      public Criteria(Guid id)
      {
        this.Id = id;
      }
    }

    /// <remarks>Método executado a partir do DataPortal de IndicacaoPagamento</remarks>
    [RunLocal]
    protected void DataPortal_Create(CreateCriteria criteria)
    {
        // Fields are set directly instead of through the property setters, so no change
        // notifications are raised during creation.
        _sIVPP_IndicacoesId = criteria.IndicacaoId;
        _sIVPP_RecebimentosId = criteria.RecebimentoId;
        _valor = criteria.valor;
        // Must run after _sIVPP_IndicacoesId is set, because it looks up the indicação by that id.
        AtualizaNomeIndicacao();

        this.ApplyEdit();
        // Runs every rule once, so the broken-rule list reflects the initial values.
        ValidationRules.CheckRules();
    }

    /// <remarks>Método executado a partir do DataPortal_Fetch de IndicacaoPagamento</remarks>
    private void DataPortal_Fetch(Criteria criteria)
    {
      // Efetua a consulta ao banco de dados
      using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
      {
        // A failure to open the connection is wrapped in DatabaseConnectionException along with
        // the connection.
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

    /// <remarks>Método executado por DataPortal_Fetch de IndicacaoPagamento</remarks>
    private void ExecuteFetch(SqlConnection cn, Criteria criteria)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_IndicacoesPagamentos_Get";

        cm.Parameters.AddWithValue("@Id", criteria.Id);

        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          // Rules are checked after the fields load and before the empty FetchChildren, so the
          // broken rules match the stored values.
          FetchObject(dr);
          this.ValidationRules.CheckRules();
          FetchChildren(dr);
        }
      }
    }

    /// <remarks>Método executado por ExecuteFetch de IndicacaoPagamento</remarks>
    private void FetchObject(SafeDataReader dr)
    {
      // Verifica se algum registro retornou
      if (!dr.Read())
      {
        // An id with no row ends the fetch with RowNotFoundException; only the first row returned
        // is read.
        throw new RowNotFoundException();
      }

      //Carrega os atributos
      try
      {
        _id = dr.GetGuid("Id");
        _sIVPP_IndicacoesId = dr.GetGuid("SIVPP_IndicacoesId");
        _sIVPP_RecebimentosId = dr.GetGuid("SIVPP_RecebimentosId");
        _valor = dr.GetDecimal("Valor");
        // Passes the current field's EmptyIsMin so a null column maps to an empty SmartDate in the
        // same way; the value is read as local time.
        _dataPagamento = dr.GetSmartDate("DataPagamento", _dataPagamento.EmptyIsMin, DateTimeKind.Local);
        _situacao = dr.GetString("Situacao");
      }
      catch (Exception ex)
      {
        // Any read or conversion failure is wrapped in DataReaderException.
        throw new DataReaderException(ex);
      }

      // This call sits outside the try, so a failure in the lookup is not wrapped.
      AtualizaNomeIndicacao();
    }

    /// <remarks>Método executado por ExecuteFetch de IndicacaoPagamento</remarks>
    private void FetchChildren(SafeDataReader dr)
    {
    }

    /// <remarks>Método executado a partir do DataPortal_Insert de IndicacaoPagamento</remarks>
    protected override void DataPortal_Insert()
    {
      // Grava o objeto no banco de dados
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

        // The insert and the empty UpdateChildren share one open connection.
        ExecuteInsert(cn);
        UpdateChildren(cn);
      }
    }

    /// <remarks>Método executado por DataPortal_Insert de IndicacaoPagamento</remarks>
    private void ExecuteInsert(SqlConnection cn)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_IndicacoesPagamentos_Add";

        AddInsertParameters(cm);

        try
        {
          cm.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
          // CheckDataBaseRules throws on every path, so a failed insert never returns normally.
          CheckDataBaseRules(ex);
        }
      }
    }

    /// <remarks>Método executado por ExecuteInsert de IndicacaoPagamento</remarks>
    private void AddInsertParameters(SqlCommand cm)
    {
      cm.Parameters.AddWithValue("@Id", this._id);
      cm.Parameters.AddWithValue("@SIVPP_IndicacoesId", this._sIVPP_IndicacoesId);
      cm.Parameters.AddWithValue("@SIVPP_RecebimentosId", this._sIVPP_RecebimentosId);
      cm.Parameters.AddWithValue("@Valor", this._valor);
      // DBValue supplies the date in database form, which for an empty SmartDate is a database
      // null.
      cm.Parameters.AddWithValue("@DataPagamento", this._dataPagamento.DBValue);
      cm.Parameters.AddWithValue("@Situacao", this._situacao);
    }

    /// <remarks>Método executado a partir do DataPortal_Update de IndicacaoPagamento</remarks>
    protected override void DataPortal_Update()
    {
      // Grava o objeto no banco de dados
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

        // A clean object skips the update procedure, but UpdateChildren still runs.
        if (this.IsDirty)
        {
          ExecuteUpdate(cn);
        }

        UpdateChildren(cn);
      }
    }

    /// <remarks>Método executado por DataPortal_Update de IndicacaoPagamento</remarks>
    private void ExecuteUpdate(SqlConnection cn)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_IndicacoesPagamentos_Update";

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

    /// <remarks>Método executado por ExecuteUpdate de IndicacaoPagamento</remarks>
    private void AddUpdateParameters(SqlCommand cm)
    {
      cm.Parameters.AddWithValue("@Id", this._id);
      cm.Parameters.AddWithValue("@SIVPP_IndicacoesId", this._sIVPP_IndicacoesId);
      cm.Parameters.AddWithValue("@SIVPP_RecebimentosId", this._sIVPP_RecebimentosId);
      cm.Parameters.AddWithValue("@Valor", this._valor);
      cm.Parameters.AddWithValue("@DataPagamento", this._dataPagamento.DBValue);
      cm.Parameters.AddWithValue("@Situacao", this._situacao);
    }

    /// <remarks>Método executado por DataPortal_Insert e DataPortal_Update de IndicacaoPagamento</remarks>
    private void UpdateChildren(SqlConnection cn)
    {
    }

    /// <remarks>Método executado a partir do DataPortal_Delete de IndicacaoPagamento</remarks>
    protected override void DataPortal_DeleteSelf()
    {
        // Reuses the criteria-based delete with this object's own id.
        DataPortal_Delete(new Criteria(_id));
    }

    /// <remarks>Método executado a partir do DataPortal_DeleteSelf de IndicacaoPagamento</remarks>
    private void DataPortal_Delete(Criteria criteria)
    {
      // Deleta o objeto no banco de dados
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

    /// <remarks>Método executado por DataPortal_Delete de IndicacaoPagamento</remarks>
    private void ExecuteDelete(SqlConnection cn, Criteria criteria)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_IndicacoesPagamentos_Delete";
        cm.Parameters.AddWithValue("@Id", criteria.Id);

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

    #endregion

    #region Save

    /// <summary>
    /// Método de Instance. Salva os dados de IndicacaoPagamento no banco de dados.
    /// </summary>
    /// <returns>objeto IndicacaoPagamento salvo</returns>
    public override IndicacaoPagamento Save()
    {
        // Delegates to the base Save, which picks insert, update or delete from the object's state
        // and returns the resulting object; callers should keep the returned instance.
        return base.Save();
    }
    #endregion

    #region Exceptions Data Private

    private void CheckDataBaseRules(SqlException ex)
    {
      // A foreign-key violation on the indicação reference is recognised by its constraint name in
      // the message and replaced with the resource message.
      if (ex.Message.Contains("FK_SIVPP_IndicacoesPagamentos_SIVPP_Indicacoes"))
      {
          string mensagem = string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_IndicacoesPagamentos_SIVPP_Indicacoes_Cadastro);
          throw new DatabaseValidationException(mensagem);
      }
      else if (ex.Number == 50000)
      {
          // SQL Server gives error number 50000 to messages raised with RAISERROR text, so the
          // procedure's own message is passed on as a validation error.
          throw new DatabaseValidationException(ex.Message);
      }

      // Any other SQL error is rethrown.
      throw ex;
    }

    #endregion

    #region Métodos Específicos

    public void AtualizaNomeIndicacao()
    {
        // Queries the indicação view by id and uses only the first row; an empty result leaves the
        // name and flag as they were.
        IndicacaoViewListInfo indicacao = IndicacaoViewListInfo.GetById(this._sIVPP_IndicacoesId);
        if (indicacao.Count > 0)
        {
            _sIVPP_IndicacoesNome = indicacao[0].Nome_RazaoSocial;
            _faturar = indicacao[0].PagamentoFatura;
        }
    }

    #endregion
    #endregion
  }
}
