/*
 * Holds one service record as a Csla editable business object. It loads the record and its
 * inspection-norm and product-group child lists from stored procedures, validates edits, keeps the
 * discount amount and percent in step, and writes everything back on Save. New objects come from
 * New through DataPortal_Create. Existing ones come from Get through DataPortal_Fetch, which reads
 * three result sets in order and then rebuilds the pick lists of unselected norms, groups and
 * areas. Insert and update write the Servico row first and then the children on the same
 * connection. SQL errors that name known constraints become DatabaseValidationException messages.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using TalberiaCsla;
using TalberiaCoreSF;
using SIVPP.Library.DocumentoInspecao;
using SIVPP_Mensagens.ResourcesFile;
using SIVPP.Library.GrupoProduto;
using PrincipalLibrary.Historicos;
using SIVPP.Library.FotosLocalizacao;
using SIVPP.Library.Areas;



namespace SIVPP.Library.Servico
{
  /// <summary>
  /// IsValid and IsDirty also depend on the two child lists and the photo list, so those must be
  /// loaded or assigned before either property is read.
  /// </summary>
  [Serializable]
  public class Servico : HistoricoBusinessBase<Servico>
  {
      /// <summary>
      /// Read-only. A new object gets a fresh Guid from the field initializer and fetch replaces it
      /// with the stored Id. DataObjectField marks it as the key for data-binding designers.
      /// </summary>
      [NotNotifyPropertyChange]
      [System.ComponentModel.DataObjectField(true, false)]
      public Guid Id
      {
          get
          {
              return _id;
          }
      }

      /// <summary>
      /// Set only from CreateCriteria or on fetch. It also decides which active areas
      /// PreencherAreas offers.
      /// </summary>
      [NotNotifyPropertyChange]
      public Guid Principal_EmpresasId
      {
          get
          {
              return _principal_EmpresasId;
          }
      }

      /// <summary>
      /// Guid.Empty means no report and is stored as NULL. RelatorioRules requires a value unless
      /// the type is exactly "OUTROS".
      /// </summary>
      [NotNotifyPropertyChange]
      public Guid SIVPP_RelatoriosId
      {
          get
          {
              return _sIVPP_RelatoriosId;
          }
          set
          {
              if (!_sIVPP_RelatoriosId.Equals(value))
              {
                  _sIVPP_RelatoriosId = value;
                  PropertyHasChanged("SIVPP_RelatoriosId");
              }
          }
      }

      /// <summary>
      /// No rule checks this id, and Guid.Empty is written as NULL.
      /// </summary>
      [NotNotifyPropertyChange]
      public Guid SIVPP_CheckListId
      {
          get
          {
              return _sIVPP_CheckListId;
          }
          set
          {
              if (!_sIVPP_CheckListId.Equals(value))
              {
                  _sIVPP_CheckListId = value;
                  PropertyHasChanged("SIVPP_CheckListId");
              }
          }
      }

      public string TipoServico
      {
          get
          {
              return _tipoServico;
          }
          set
          {
              if (value == null)
              {
                  value = string.Empty;
              }

              value = value.Trim();
              // TipoServicoAlterado is cleared on every assignment and set again only when the
              // trimmed value really differs, so a caller can read it right after setting to learn
              // whether the flags and norms were recalculated.
              TipoServicoAlterado = false;

              if (!_tipoServico.Equals(value))
              {
                  _tipoServico = value;
                  // These flags are written to fields directly, with no notification of their own.
                  // Any type but OUTROS forces reinspection on, and switching to OUTROS leaves it
                  // as it was. Every type but CIPP turns first inspection off. Only CIV makes the
                  // equipment number optional. Example: switching to CIV gives reinspection true,
                  // first inspection false and equipment number not required.
                  if (!ServicoTipoOutros)
                  {
                      _permiteReinspecao = true;
                  }

                  if (!ServicoTipoCIPP)
                  {
                      _permitePrimeiraInspecao = false;
                  }
                  
                  _numeroEquipamentoObrigatorio = ServicoTipoNaoCIV;

                  TipoServicoAlterado = true;
                  // Available norms depend on the type, so the unselected-norm list is rebuilt
                  // before listeners are notified; groups and areas are not rebuilt here.
                  PreencherNormas();
                  PropertyHasChanged("TipoServico");
              }
          }
      }

      public string Descricao
      {
          get
          {
              return _descricao;
          }
          set
          {
              // Null becomes empty and whitespace is trimmed, so null and "  " both store an empty
              // string, which StringRequired rejects; the 100-character limit applies to the
              // trimmed text.
              if (value == null)
              {
                  value = string.Empty;
              }

              value = value.Trim();

              if (!_descricao.Equals(value))
              {
                  _descricao = value;
                  PropertyHasChanged("Descricao");
              }
          }
      }

      public string Procedimentos
      {
          get
          {
              return _procedimentos;
          }
          set
          {
              // Same null-to-empty and trim handling as Descricao; StringRequired makes an empty
              // result a broken rule.
              if (value == null)
              {
                  value = string.Empty;
              }

              value = value.Trim();

              if (!_procedimentos.Equals(value))
              {
                  _procedimentos = value;
                  PropertyHasChanged("Procedimentos");
              }
          }
      }

      public string InstrucoesTrabalho
      {
          get
          {
              return _instrucoesTrabalho;
          }
          set
          {
              // Same normalisation as the other text fields; no rule checks this one.
              if (value == null)
              {
                  value = string.Empty;
              }

              value = value.Trim();

              if (!_instrucoesTrabalho.Equals(value))
              {
                  _instrucoesTrabalho = value;
                  PropertyHasChanged("InstrucoesTrabalho");
              }
          }
      }

      public int ValidadeMes
      {
          get
          {
              return _validadeMes;
          }
          set
          {
              // ValidadeRules fails only when both this and ValidadeDia are zero for a type other
              // than "OUTROS".
              if (!_validadeMes.Equals(value))
              {
                  _validadeMes = value;
                  PropertyHasChanged("ValidadeMes");
              }
          }
      }

      public int ValidadeDia
      {
          get
          {
              return _validadeDia;
          }
          set
          {
              if (!_validadeDia.Equals(value))
              {
                  _validadeDia = value;
                  PropertyHasChanged("ValidadeDia");
              }
          }
      }

      public decimal Valor
      {
          get
          {
              return _valor;
          }
          set
          {
              if (!_valor.Equals(value))
              {
                  // Order matters: the proportional adjustment must read the old _valor before it
                  // is overwritten, and the percent is then recomputed from the new value.
                  // Example: Valor 200 with DescontoReais 20 set to 300 scales the amount to 300 *
                  // 20 / 200 = 30, then DescontoMaximo becomes 30 * 100 / 300 = 10.00.
                  AjustaNovoValorPorProporcao(value);
                  _valor = value;
                  AjustarValorDescontoPorcento();
                  PropertyHasChanged("Valor");
              }
          }
      }

      public decimal DescontoMaximo
      {
          get
          {
              return _descontoMaximo;
          }
          set
          {
              if (!_descontoMaximo.Equals(value))
              {
                  _descontoMaximo = value;
                  // Here the percent is the input and the amount is derived: Valor 150 with
                  // DescontoMaximo 10 gives DescontoReais Math.Round(150 * 0.10, 2) = 15.00. Both
                  // properties are notified because both may change. The rule allowing at most 100
                  // is checked separately.
                  AjustarValorDescontoReais();
                  PropertyHasChanged("DescontoMaximo");
                  PropertyHasChanged("DescontoReais");
              }
          }
      }

      public decimal DescontoReais
      {
          get
          {
              return _descontoReais;
          }
          set
          {
              if (!_descontoReais.Equals(value))
              {
                  _descontoReais = value;
                  // Here the amount is the input and the percent is derived: Valor 80 with
                  // DescontoReais 12 gives DescontoMaximo 12 * 100 / 80 = 15.00. With Valor 0, any
                  // amount gives 0.
                  AjustarValorDescontoPorcento();
                  PropertyHasChanged("DescontoReais");
                  PropertyHasChanged("DescontoMaximo");
              }
          }
      }

      public bool Situacao
      {
          get
          {
              return _situacao;
          }
          set
          {
              // Starts as true for new objects; no rule depends on it.
              if (!_situacao.Equals(value))
              {
                  _situacao = value;
                  PropertyHasChanged("Situacao");
              }
          }
      }

      public bool PermiteReinspecao
      {
          get
          {
              return _permiteReinspecao;
          }
          set
          {
              // A later change of TipoServico to anything but OUTROS overwrites this back to true
              // without notifying.
              if (!_permiteReinspecao.Equals(value))
              {
                  _permiteReinspecao = value;
                  PropertyHasChanged("PermiteReinspecao");
              }
          }
      }

      /// <summary>
      /// OrdemServicoRules requires this for every type, so with its Guid.Empty default a new
      /// object starts with a broken rule here.
      /// </summary>
      [NotNotifyPropertyChange]
      public Guid OrdemServicoId
      {
          get
          {
              return _ordemServicoId;
          }
          set
          {
              if (!_ordemServicoId.Equals(value))
              {
                  _ordemServicoId = value;
                  PropertyHasChanged("OrdemServicoId");
              }
          }
      }

      /// <summary>
      /// ReciboRules requires this for every type, including OUTROS.
      /// </summary>
      [NotNotifyPropertyChange]
      public Guid ReciboId
      {
          get
          {
              return _reciboId;
          }
          set
          {
              if (!_reciboId.Equals(value))
              {
                  _reciboId = value;
                  PropertyHasChanged("ReciboId");
              }
          }
      }

      /// <summary>
      /// Required unless the type is exactly "OUTROS" or "Descontaminacao".
      /// </summary>
      [NotNotifyPropertyChange]
      public Guid RNCId
      {
          get
          {
              return _rNCId;
          }
          set
          {
              if (!_rNCId.Equals(value))
              {
                  _rNCId = value;
                  PropertyHasChanged("RNCId");
              }
          }
      }

      public bool ExigeFotos
      {
          get
          {
              return _exigeFotos;
          }
          set
          {
              // Defaults to true and is only stored and loaded; no rule reads it.
              if (!_exigeFotos.Equals(value))
              {
                  _exigeFotos = value;
                  PropertyHasChanged("ExigeFotos");
              }
          }
      }

      public bool ExigeVideos
      {
          get
          {
              return _exigeVideos;
          }
          set
          {
              if (!_exigeVideos.Equals(value))
              {
                  _exigeVideos = value;
                  PropertyHasChanged("ExigeVideos");
              }
          }
      }
      
      public bool NumeroEquipamentoObrigatorio
      {
          get
          {
              return _numeroEquipamentoObrigatorio;
          }
          set
          {
              // Recomputed on each type change (false only for CIV), but this setter can override
              // it afterwards.
              if (!_numeroEquipamentoObrigatorio.Equals(value))
              {
                  _numeroEquipamentoObrigatorio = value;
                  PropertyHasChanged("NumeroEquipamentoObrigatorio");
              }
          }
      }

      public bool PermitePrimeiraInspecao
      {
          get
          {
              return _permitePrimeiraInspecao;
          }
          set
          {
              // Cleared whenever the type changes to anything other than CIPP; this setter can
              // turn it back on for any type.
              if (!_permitePrimeiraInspecao.Equals(value))
              {
                  _permitePrimeiraInspecao = value;
                  PropertyHasChanged("PermitePrimeiraInspecao");
              }
          }
      }

      public bool TipoServicoHabilitado
      {
          get
          {
              // True only while the object has not yet been inserted or fetched.
              return IsNew;
          }
      }

      public bool ServicoTipoOutros
      {
          get
          {
              // Upper-cases the stored type before comparing with the enum name; the validation
              // rules below compare the raw text instead.
              return _tipoServico.ToUpper() == SIVPP.Library.Listas.TipoServicoGarrariaEnum.OUTROS.ToString();
          }
      }

      public bool ServicoTipoNaoCIV
      {
          get
          {
              // True for every type except CIV, including an empty type.
              return _tipoServico.ToUpper() != SIVPP.Library.Listas.TipoServicoGarrariaEnum.CIV.ToString();
          }
      }

      public bool ServicoTipoCIPP
      {
          get
          {
              return _tipoServico.ToUpper() == SIVPP.Library.Listas.TipoServicoGarrariaEnum.CIPP.ToString();
          }
      }

      [NotNotifyPropertyChange]
      public ServicoGrupoProdutoList Grupos
      {
          get
          {
              // Assigned in DataPortal_Create and on fetch, which every factory path goes through
              // before IsValid, IsDirty or UpdateChildren read it.
              return _grupos;
          }
      }

      [NotNotifyPropertyChange]
      public ServicoDocumentoInspecaoList Normas
      {
          get
          {
              return _normas;
          }
      }

      [NotNotifyPropertyChange]
      public List<string> GruposNaoSelecionados
      {
          get
          {
              // Built by PreencherGrupos; it stays null on a new object until AtualizarListas
              // runs. It holds each group name once.
              return _gruposNaoSelecionados;
          }
      }

      [NotNotifyPropertyChange]
      public List<KeyValuePair<Guid, string>> AreasSelecionadas
      {
          get
          {
              // Built by PreencherAreas from the links to this Servico. It stays null on a new
              // object until AtualizarListas runs.
              return _areasSelecionadas;
          }
      }

      [NotNotifyPropertyChange]
      public List<KeyValuePair<Guid, string>> AreasNaoSelecionadas
      {
          get
          {
              return _areasNaoSelecionadas;
          }
      }

      [NotNotifyPropertyChange]
      public List<string> NormasNaoSelecionadas
      {
          get
          {
              // Rebuilt on every real TipoServico change and on AtualizarListas.
              return _normasNaoSelecionadas;
          }
      }

      [NotNotifyPropertyChange]
      public List<ServicoFotoLocalizacao> FotosLocalizacao
      {
          // Fetch never loads this list; a caller assigns it, and the assignment replaces the list
          // without marking anything dirty. Its contents feed IsValid, IsDirty and UpdateChildren.
          get { return _fotosLocalizacao; }
          set { _fotosLocalizacao = value; }
      }
       
      [NotNotifyPropertyChange]
      public override bool IsValid
      {
          get
          {
              if (base.IsValid && _grupos.IsValid && _normas.IsValid)
              {
                  // A new object needs no photos. An existing one is valid only if at least one
                  // photo entry is itself valid, so a fetched object reports invalid until
                  // FotosLocalizacao holds such an entry.
                  if (IsNew)
                  { return true; }
                  else
                  {
                      if (_fotosLocalizacao != null && _fotosLocalizacao.Count>0)
                      {
                          return _fotosLocalizacao.Exists(x => x.IsValid);
                      }
                      return false;
                  }
      
              }

              return false;
          }
      }
      
      [NotNotifyPropertyChange]
      public override bool IsDirty
      {
          get
          {
              // Child and photo changes count as changes so Save runs for them; DataPortal_Update
              // then checks base.IsDirty to decide whether the Servico row itself must be written.
              if (base.IsDirty || _grupos.IsDirty || _normas.IsDirty)
              { return true; }
              else
              {
                  if (_fotosLocalizacao != null && _fotosLocalizacao.Count > 0)
                  {
                      return _fotosLocalizacao.Exists(x => x.IsDirty);
                  }
                  return false;                    
              }
          }
      }

      protected override object GetIdValue()
      {
          // Supplies the identity Csla uses to compare instances.
          return _id;
      }

      protected override void AddInstanceBusinessRules()
      {
          // These rules call methods that read this object's fields, so they are registered per
          // instance; each message shows on the named property. ValidadeRules is attached to both
          // validity fields so the error shows on whichever one is edited.
          base.AddInstanceBusinessRules();
          ValidationRules.AddInstanceRule(RelatorioRules, "SIVPP_RelatoriosId");
          ValidationRules.AddInstanceRule(ValidadeRules, "ValidadeDia");
          ValidationRules.AddInstanceRule(ValidadeRules, "ValidadeMes");
          ValidationRules.AddInstanceRule(OrdemServicoRules, "OrdemServicoId");
          ValidationRules.AddInstanceRule(ReciboRules, "ReciboId");
          ValidationRules.AddInstanceRule(RNCRules, "RNCId");
          ValidationRules.AddInstanceRule(GrupoProdutosRules, "Grupos");
      }

      private void AddCustomRules()
      {
      }

      private void AddCommonRules()
      {
          ValidationRules.AddRule(CommonRules.StringRequired, "TipoServico", "Selecione um Tipo de Serviço");
          ValidationRules.AddRule(CommonRules.StringRequired, "Descricao", "O campo 'Descrição' é obrigatório");
          ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 100));
          ValidationRules.AddRule(CommonRules.DecimalMaxValue, new CommonRules.DecimalMaxValueRuleArgs("DescontoMaximo", 100.00M, "O desconto máx. não pode ultrapassar 100%"));
          ValidationRules.AddRule(CommonRules.StringRequired, "Procedimentos", "O campo 'Procedimentos' é obrigatório");
          // The true argument makes each link two-way: changing TipoServico rechecks the
          // relatório, RNC, ordem, recibo, validity and group rules whose outcome depends on the
          // type, and changing either validity field rechecks the other.
          ValidationRules.AddDependantProperty("TipoServico", "SIVPP_RelatoriosId", true);
          ValidationRules.AddDependantProperty("TipoServico", "RNCId", true);
          ValidationRules.AddDependantProperty("TipoServico", "OrdemServicoId", true);
          ValidationRules.AddDependantProperty("TipoServico", "ReciboId", true);
          ValidationRules.AddDependantProperty("ValidadeDia", "ValidadeMes", true);
          ValidationRules.AddDependantProperty("TipoServico", "ValidadeDia", true);
          ValidationRules.AddDependantProperty("TipoServico", "ValidadeMes", true);
          ValidationRules.AddDependantProperty("TipoServico", "PermiteReinspecao", true);
          ValidationRules.AddDependantProperty("TipoServico", "ServicoTipoOutros", true);
          ValidationRules.AddDependantProperty("TipoServico", "ServicoTipoCIV", true);
          ValidationRules.AddDependantProperty("TipoServico", "ServicoTipoCIPP", true);
          ValidationRules.AddDependantProperty("TipoServico", "Grupos", true);
      }

      public bool RelatorioRules(object target, RuleArgs e)
      {
          // Exact, case-sensitive match: only the text "OUTROS" skips the check, so an empty type
          // still demands a relatório.
          if (!_tipoServico.Equals("OUTROS") && _sIVPP_RelatoriosId == Guid.Empty)
          {
              e.Description = "Selecione um relatório";
              return false;
          }
          return true;
      }

      public bool OrdemServicoRules(object target, RuleArgs e)
      {
          if (_ordemServicoId == Guid.Empty)
          {
              e.Description = "Selecione uma Ordem de Serviço";
              return false;
          }
          return true;
      }

      public bool ReciboRules(object target, RuleArgs e)
      {
          if (_reciboId == Guid.Empty)
          {
              e.Description = "Selecione um Recibo";
              return false;
          }
          return true;
      }

      public bool RNCRules(object target, RuleArgs e)
      {
          if (!_tipoServico.Equals("OUTROS") && !_tipoServico.Equals("Descontaminacao") && _rNCId == Guid.Empty)
          {
              e.Description = "Selecione um RNC";
              return false;
          }
          return true;
      }

      public bool ValidadeRules(object target, RuleArgs e)
      {
          // Example: ValidadeDia 0 with ValidadeMes 6 passes, and both 0 fails unless the type is
          // "OUTROS". The default ValidadeDia of 30 keeps a new object passing.
          if (_validadeDia == 0 && _validadeMes == 0 && !_tipoServico.Equals("OUTROS"))
          {
              e.Description = "Informe a validade ou em dias ou em meses";
              return false;
          }
          return true;
      }

      public bool ProcedimentosRules(object target, RuleArgs e)
      {
          if (string.IsNullOrEmpty(_procedimentos))
          {
              e.Description = "Informe um Procedimento";
              return false;
          }
          return true;
      }

      public bool GrupoProdutosRules(object target, RuleArgs e)
      {
          // Only the exact types CIPP and CIV need at least one group. The rule is tied to the
          // name Grupos, so it re-runs on CheckRules (create, fetch, AtualizarValidacao) or
          // through the TipoServico dependency.
          if (_tipoServico.Equals("CIPP") || _tipoServico.Equals("CIV"))
          {
              if (_grupos == null || _grupos.Count == 0)
              {
                  e.Description = "É necessário vincular pelo menos um grupo de produtos";
                  return false;
              }
          }
          return true;
      }

      protected override void AddBusinessRules()
      {
          // Registers the shared rules; AddInstanceBusinessRules adds the per-object ones.
          AddCommonRules();
          AddCustomRules();
      }

      #region Factory Methods

      public static bool CanGetObject()
      {
          // Each check asks the current Csla principal whether it belongs to one named role.
          return Csla.ApplicationContext.User.IsInRole("ServicoViewGroup");
      }

      public static bool CanAddObject()
      {
          return Csla.ApplicationContext.User.IsInRole("ServicoAddGroup");
      }

      public static bool CanEditObject()
      {
          return Csla.ApplicationContext.User.IsInRole("ServicoEditGroup");
      }

      public static bool CanDeleteObject()
      {
          return Csla.ApplicationContext.User.IsInRole("ServicoDeleteGroup");
      }

      /// <summary>
      /// Protected so instances come only from the factories and the data portal.
      /// </summary>
      protected Servico()
      {
      }

      public static Servico New(Guid empresaId)
      {
          // Goes through DataPortal_Create, which sets the company and creates empty child lists.
          return DataPortal.Create<Servico>(new CreateCriteria(empresaId));
      }

      public static Servico Get(Guid id)
      {
          // Throws when the connection fails or no row is returned; TryGet wraps this for callers
          // that want a Mensagem instead.
          return DataPortal.Fetch<Servico>(new Criteria(id));
      }

      public static void Delete(Guid id)
      {
          // The object is loaded first because Save needs it marked deleted to run
          // DataPortal_DeleteSelf with its Id; Delete only marks it, and Save runs the SQL.
          var obj = Get(id);
          obj.Delete();
          obj.ApplyEdit();
          obj.Save();
      }
      #endregion

      #region Data_Access

      /// <summary>
      /// Generated up front so a new object already carries the key sent to SIVPP_Servicos_Add;
      /// fetch overwrites it.
      /// </summary>
      private Guid _id = Guid.NewGuid();
      private Guid _principal_EmpresasId = Guid.Empty;
      private Guid _sIVPP_RelatoriosId = Guid.Empty;
      private Guid _sIVPP_CheckListId = Guid.Empty;
      private string _tipoServico = string.Empty;
      private string _descricao = string.Empty;
      private string _procedimentos = string.Empty;
      private string _instrucoesTrabalho = string.Empty;
      private int _validadeMes;
      /// <summary>
      /// The default of 30 days lets a new object pass ValidadeRules.
      /// </summary>
      private int _validadeDia = 30;
      private decimal _valor;
      private decimal _descontoMaximo;
      private decimal _descontoReais;
      private bool _situacao = true;
      private bool _permiteReinspecao;

      private List<string> _gruposNaoSelecionados;
      private List<string> _normasNaoSelecionadas;
      private List<KeyValuePair<Guid, string>> _areasSelecionadas;
      private List<KeyValuePair<Guid, string>> _areasNaoSelecionadas;
      private Guid _ordemServicoId = Guid.Empty;
      private Guid _reciboId = Guid.Empty;
      private Guid _rNCId = Guid.Empty;
      private bool _exigeFotos = true;
      private bool _exigeVideos = true;
      private bool _numeroEquipamentoObrigatorio = true;
      /// <summary>
      /// Set by the TipoServico setter on every assignment: true only when the value actually
      /// changed.
      /// </summary>
      public bool TipoServicoAlterado;

      private ServicoGrupoProdutoList _grupos;
      private ServicoDocumentoInspecaoList _normas;
      private bool _permitePrimeiraInspecao;

      private List<ServicoFotoLocalizacao> _fotosLocalizacao;
      
      /// <summary>
      /// Serializable because the data portal may carry criteria across a process boundary.
      /// </summary>
      [Serializable]
      protected class CreateCriteria
      {
          public Guid EmpresaId;
          public CreateCriteria(Guid empresaId)
          {
              EmpresaId = empresaId;
          }
      }

      [Serializable]
      protected class Criteria
      {
          public Guid Id;
          public Criteria(Guid id)
          {
              Id = id;
          }
      }

      /// <summary>
      /// RunLocal keeps creation on the calling side with no database access.
      /// </summary>
      [RunLocal()]
      protected void DataPortal_Create(CreateCriteria criteria)
      {
          _principal_EmpresasId = criteria.EmpresaId;

          _grupos = ServicoGrupoProdutoList.New();
          _normas = ServicoDocumentoInspecaoList.New();
          ApplyEdit();
          // A new object reports invalid from here on until the type, description, procedures,
          // ordem, recibo and the type-dependent ids are filled.
          ValidationRules.CheckRules();
      }

      private void DataPortal_Fetch(Criteria criteria)
      {
          using (var cn = new SqlConnection(Database.SivppConnection))
          {
              try
              {
                  // Open failures are wrapped in DatabaseConnectionException along with the
                  // connection; the using block still disposes it.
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

          using (var cm = cn.CreateCommand())
          {
              cm.CommandType = System.Data.CommandType.StoredProcedure;
              // The procedure must return three result sets in this order: the Servico row, its
              // norms, then its groups.
              cm.CommandText = "SIVPP_Servicos_Get";
              cm.Parameters.AddWithValue("@Id", criteria.Id);
              using (var dr = new SafeDataReader(cm.ExecuteReader()))
              {
                  FetchObject(dr);
                  // Rules are checked after the scalar fields and the child lists are loaded.
                  FetchChildren(dr);
                  ValidationRules.CheckRules();
              }
          }
      }

      private void FetchObject(SafeDataReader dr)
      {
          // Only the first row is read, and a missing row throws RowNotFoundException.
          // SafeDataReader gives Guid.Empty, empty string, 0 or false for NULL columns, which
          // matches inserts storing Guid.Empty as NULL. Fields are written directly, so the
          // TipoServico setter's flag changes and notifications do not run on load.
          if (dr.Read())
          {
              try
              {
                  _id = dr.GetGuid("Id");
                  _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                  _sIVPP_RelatoriosId = dr.GetGuid("SIVPP_RelatoriosId");
                  _sIVPP_CheckListId = dr.GetGuid("SIVPP_CheckListId");
                  _tipoServico = dr.GetString("TipoServico");
                  _descricao = dr.GetString("Descricao");
                  _procedimentos = dr.GetString("Procedimentos");
                  _validadeMes = dr.GetInt32("ValidadeMes");
                  _validadeDia = dr.GetInt32("ValidadeDia");
                  _valor = dr.GetDecimal("Valor");
                  _descontoMaximo = dr.GetDecimal("DescontoMaximo");
                  _descontoReais = dr.GetDecimal("DescontoReais");
                  _situacao = dr.GetBoolean("Situacao");
                  _instrucoesTrabalho = dr.GetString("InstrucoesTrabalho");
                  _permiteReinspecao = dr.GetBoolean("PermiteReinspecao");
                  _ordemServicoId = dr.GetGuid("OrdemServicoId");
                  _reciboId = dr.GetGuid("ReciboId");
                  _rNCId = dr.GetGuid("RNCId");
                  _exigeFotos = dr.GetBoolean("ExigeFotos");
                  _exigeVideos = dr.GetBoolean("ExigeVideos");
                  _numeroEquipamentoObrigatorio = dr.GetBoolean("NumeroEquipamentoObrigatorio");
                  _permitePrimeiraInspecao = dr.GetBoolean("PermitePrimeiraInspecao");
              }
              catch (Exception ex)
              {
                  throw new DataReaderException(ex);
              }
          }
          else
          {
              throw new RowNotFoundException();
          }
      }

      private void FetchChildren(SafeDataReader dr)
      {
          // Each NextResult moves to the next result set before a list reads it. The refresh calls
          // come last because PreencherNormas compares against the loaded Normas and
          // PreencherGrupos walks them.
          dr.NextResult();
          _normas = ServicoDocumentoInspecaoList.Get(dr);
          
          dr.NextResult();
          _grupos = ServicoGrupoProdutoList.Get(dr);

          PreencherNormas();
          PreencherGrupos();
          PreencherAreas();
      }

      protected override void DataPortal_Insert()
      {
          using (var cn = new SqlConnection(Database.SivppConnection))
          {
              try
              {
                  cn.Open();
              }
              catch (Exception ex)
              {
                  throw new DatabaseConnectionException(cn, ex);
              }

              // The Servico row is written before the children, and UpdateChildren gets this same
              // open connection.
              ExecuteInsert(cn);
              UpdateChildren(cn);
          }
      }

      private void ExecuteInsert(SqlConnection cn)
      {
          using (var cm = cn.CreateCommand())
          {
              cm.CommandType = System.Data.CommandType.StoredProcedure;
              cm.CommandText = "SIVPP_Servicos_Add";
              AddInsertParameters(cm);

              try
              {
                  cm.ExecuteNonQuery();
              }
              catch (SqlException ex)
              {
                  // CheckDataBaseRules always throws, so a failed insert never goes on to the
                  // children.
                  CheckDataBaseRules(ex);
              }
          }
      }

      private void AddInsertParameters(SqlCommand cm)
      {
          // Id and company are always sent as they are. The optional foreign keys send NULL for
          // Guid.Empty. AddUpdateParameters sends the same parameters, so keep the two lists in
          // step.
          cm.Parameters.AddWithValue("@Id", _id);

          cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);

          if (_sIVPP_RelatoriosId != Guid.Empty)
          {
              cm.Parameters.AddWithValue("@SIVPP_RelatoriosId", _sIVPP_RelatoriosId);
          }
          else
          {
              cm.Parameters.AddWithValue("@SIVPP_RelatoriosId", DBNull.Value);
          }

          if (_sIVPP_CheckListId != Guid.Empty)
          {
              cm.Parameters.AddWithValue("@SIVPP_CheckListId", _sIVPP_CheckListId);
          }
          else
          {
              cm.Parameters.AddWithValue("@SIVPP_CheckListId", DBNull.Value);
          }

          cm.Parameters.AddWithValue("@TipoServico", _tipoServico);

          cm.Parameters.AddWithValue("@Descricao", _descricao);

          cm.Parameters.AddWithValue("@Procedimentos", _procedimentos);

          cm.Parameters.AddWithValue("@ValidadeMes", _validadeMes);

          cm.Parameters.AddWithValue("@ValidadeDia", _validadeDia);

          cm.Parameters.AddWithValue("@Valor", _valor);

          cm.Parameters.AddWithValue("@DescontoMaximo", _descontoMaximo);

          cm.Parameters.AddWithValue("@DescontoReais", _descontoReais);

          cm.Parameters.AddWithValue("@Situacao", _situacao);

          cm.Parameters.AddWithValue("@InstrucoesTrabalho", _instrucoesTrabalho);

          cm.Parameters.AddWithValue("@PermiteReinspecao", _permiteReinspecao);

          if (_ordemServicoId != Guid.Empty)
          {
              cm.Parameters.AddWithValue("@OrdemServicoId", _ordemServicoId);
          }
          else
          {
              cm.Parameters.AddWithValue("@OrdemServicoId", DBNull.Value);
          }

          if (_reciboId != Guid.Empty)
          {
              cm.Parameters.AddWithValue("@ReciboId", _reciboId);
          }
          else
          {
              cm.Parameters.AddWithValue("@ReciboId", DBNull.Value);
          }

          if (_rNCId != Guid.Empty)
          {
              cm.Parameters.AddWithValue("@RNCId", _rNCId);
          }
          else
          {
              cm.Parameters.AddWithValue("@RNCId", DBNull.Value);
          }

          cm.Parameters.AddWithValue("@ExigeFotos", _exigeFotos);

          cm.Parameters.AddWithValue("@ExigeVideos", _exigeVideos);

          cm.Parameters.AddWithValue("@NumeroEquipamentoObrigatorio", _numeroEquipamentoObrigatorio);

          cm.Parameters.AddWithValue("@PermitePrimeiraInspecao", _permitePrimeiraInspecao);

      }

      protected override void DataPortal_Update()
      {
          using (var cn = new SqlConnection(Database.SivppConnection))
          {
              try
              {
                  cn.Open();
              }
              catch (Exception ex)
              {
                  throw new DatabaseConnectionException(cn, ex);
              }
              // The overridden IsDirty includes children, so base.IsDirty is used here to skip
              // rewriting an unchanged Servico row when only children changed.
              if (base.IsDirty)
              {
                  ExecuteUpdate(cn);
              }

              UpdateChildren(cn);
          }
      }

      private void ExecuteUpdate(SqlConnection cn)
      {
          using (var cm = cn.CreateCommand())
          {
              cm.CommandType = System.Data.CommandType.StoredProcedure;
              cm.CommandText = "SIVPP_Servicos_Update";
              AddUpdateParameters(cm);

              try 
              {
                  cm.ExecuteNonQuery();
              }
              catch (SqlException ex)
              {
                  // As on insert, this always throws, so UpdateChildren is skipped after a failed
                  // row update.
                  CheckDataBaseRules(ex);
              }

          }
      }

      private void AddUpdateParameters(SqlCommand cm)
      {
          // Same parameters and the same Guid.Empty-to-NULL mapping as AddInsertParameters.
          cm.Parameters.AddWithValue("@Id", _id);

          cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);

          if (_sIVPP_RelatoriosId != Guid.Empty)
          {
              cm.Parameters.AddWithValue("@SIVPP_RelatoriosId", _sIVPP_RelatoriosId);
          }
          else
          {
              cm.Parameters.AddWithValue("@SIVPP_RelatoriosId", DBNull.Value);
          }

          if (_sIVPP_CheckListId != Guid.Empty)
          {
              cm.Parameters.AddWithValue("@SIVPP_CheckListId", _sIVPP_CheckListId);
          }
          else
          {
              cm.Parameters.AddWithValue("@SIVPP_CheckListId", DBNull.Value);
          }

          cm.Parameters.AddWithValue("@TipoServico", _tipoServico);

          cm.Parameters.AddWithValue("@Descricao", _descricao);

          cm.Parameters.AddWithValue("@Procedimentos", _procedimentos);

          cm.Parameters.AddWithValue("@ValidadeMes", _validadeMes);

          cm.Parameters.AddWithValue("@ValidadeDia", _validadeDia);

          cm.Parameters.AddWithValue("@Valor", _valor);

          cm.Parameters.AddWithValue("@DescontoMaximo", _descontoMaximo);

          cm.Parameters.AddWithValue("@DescontoReais", _descontoReais);

          cm.Parameters.AddWithValue("@Situacao", _situacao);

          cm.Parameters.AddWithValue("@InstrucoesTrabalho", _instrucoesTrabalho);

          cm.Parameters.AddWithValue("@PermiteReinspecao", _permiteReinspecao);

          if (_ordemServicoId != Guid.Empty)
          {
              cm.Parameters.AddWithValue("@OrdemServicoId", _ordemServicoId);
          }
          else
          {
              cm.Parameters.AddWithValue("@OrdemServicoId", DBNull.Value);
          }

          if (_reciboId != Guid.Empty)
          {
              cm.Parameters.AddWithValue("@ReciboId", _reciboId);
          }
          else
          {
              cm.Parameters.AddWithValue("@ReciboId", DBNull.Value);
          }

          if (_rNCId != Guid.Empty)
          {
              cm.Parameters.AddWithValue("@RNCId", _rNCId);
          }
          else
          {
              cm.Parameters.AddWithValue("@RNCId", DBNull.Value);
          }

          cm.Parameters.AddWithValue("@ExigeFotos", _exigeFotos);

          cm.Parameters.AddWithValue("@ExigeVideos", _exigeVideos);

          cm.Parameters.AddWithValue("@NumeroEquipamentoObrigatorio", _numeroEquipamentoObrigatorio);

          cm.Parameters.AddWithValue("@PermitePrimeiraInspecao", _permitePrimeiraInspecao);
      }

      private void UpdateChildren(SqlConnection cn)
      {
          // Norms are written before groups. Photos are written only when the list is non-empty,
          // through a static call that is not given this connection.
          _normas.Update(cn, this);
          _grupos.Update(cn, this);

          if (_fotosLocalizacao != null && _fotosLocalizacao.Count > 0)
          {
              ServicoFotoLocalizacao.Update(_fotosLocalizacao);
          }
      }

      protected override void DataPortal_DeleteSelf()
      {
          // Save calls this for an object marked deleted; it reuses the criteria path with this
          // object's Id.
          DataPortal_Delete(new Criteria(_id));
      }

      private void DataPortal_Delete(Criteria criteria)
      {
          using (var cn = new SqlConnection(Database.SivppConnection))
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
          using (var cm = cn.CreateCommand())
          {
              cm.CommandType = System.Data.CommandType.StoredProcedure;
              // Only the Servico row is deleted here. Rows that still reference it make the call
              // fail, and CheckDataBaseRules turns that into an FK message.
              cm.CommandText = "SIVPP_Servicos_Delete";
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

      public override Servico Save()
      {
          // Save returns the saved object, so callers should keep the returned instance.
          return base.Save();
      }

      private void CheckDataBaseRules(SqlException ex)
      {
          // Checks run in this order and the first constraint name found in the message wins. Its
          // resource message is usually formatted with the current description. This method never
          // returns normally.
          if (ex.Message.Contains("FK_SIVPP_ServicosNormas_SIVPP_Servicos"))
          {
              throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_ServicosNormas_SIVPP_Servicos, Descricao));
          }

          if (ex.Message.Contains("IX_SIVPP_Servicos_Descricao"))
          {
              throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_SIVPP_Servicos_Descricao, Descricao));
          }

          if (ex.Message.Contains("FK_SIVPP_Servico_SIVPP_Relatorios"))
          {
              throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_Servico_SIVPP_Relatorios_Cadastro));
          }

          if (ex.Message.Contains("FK_SIVPP_ContatosServicos_SIVPP_Servicos"))
          {
              throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_ContatosServicos_SIVPP_Servicos_Exclusao, Descricao));
          }

          if (ex.Message.Contains("FK_SIVPP_OrdensServicoItens_SIVPP_Servicos"))
          {
              throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_OrdensServicoItens_SIVPP_Servicos_Exclusao, Descricao));
          }

          if (ex.Message.Contains("FK_SIVPP_Servico_Principal_Empresas"))
          {
              throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_Servico_Principal_Empresas_Cadastro, Descricao));
          }

          if (ex.Message.Contains("FK_SIVPP_Servicos_SIVPP_CheckList"))
          {
              throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_Servicos_SIVPP_CheckList_Cadastro, _descricao));
          }

          // SQL Server uses number 50000 for RAISERROR with a message string, so that text goes
          // straight to the user.
          if (ex.Number == 50000)
          {
              throw new DatabaseValidationException(ex.Message);
          }

          // Errors that match none of the checks are rethrown as the original SqlException.
          throw ex;
      }

      #endregion

      private void AjustarValorDescontoReais()
      {
          // Example: Valor 150 and DescontoMaximo 12.5 give Math.Round(150 * 0.125, 2) = 18.75.
          _descontoReais = Math.Round((_valor * (_descontoMaximo / 100)), 2);
      }

      private void AjustarValorDescontoPorcento()
      {
          // With Valor 0 the division would fail, so the percent is forced to 0 instead.
          if (_valor == 0)
          {
              _descontoMaximo = 0;
              return;
          }

          _descontoMaximo = Math.Round(((_descontoReais * 100) / _valor), 2);
      }

      private void AjustaNovoValorPorProporcao(decimal novoValor)
      {
          // _valor here is still the old value, and the result is not rounded: Valor 3 with
          // DescontoReais 1 changed to 2 gives 0.666..., and the caller then derives a percent of
          // 33.33. If either value is not positive, the amount goes through the DescontoReais
          // setter to 0, which also recomputes the percent and notifies.
          if (novoValor > 0 && _valor > 0)
          {
              _descontoReais = (novoValor * _descontoReais) / _valor;
          }
          else
          {
              DescontoReais = 0;
          }
      }

      private void PreencherNormas()
      {
          DocumentoInspecaoListValueViewListInfo documentos = null;
          // Lists names of documents available for the current type that are not already in
          // Normas; a null lookup result leaves the list empty.
          documentos = DocumentoInspecaoListValueViewListInfo.GetDocumentoInspecaoByTipoServico(_tipoServico);

          _normasNaoSelecionadas = new List<string>();

          if (documentos != null)
          {
              foreach (DocumentoInspecaoListValueViewChildInfo doc in documentos)
              {
                  if (!Normas.Contains(doc.Nome))
                  {
                      _normasNaoSelecionadas.Add(doc.Nome);
                  }
              }
          }
      }

      private void PreencherGrupos()
      {
          _gruposNaoSelecionados = new List<string>();

          // For each selected norm, only the first document found by its name is used. Its groups
          // that are neither in Grupos nor already collected are added. Example: two norms both
          // linked to group A add A once, and a norm with no document adds nothing.
          foreach (ServicoDocumentoInspecaoChild sQDI in Normas)
          {
              DocumentoInspecaoListValueViewListInfo docs = null;
              docs = DocumentoInspecaoListValueViewListInfo.GetDocumentoInspecaoByNome(sQDI.Norma);
              
              if (docs.Count > 0)
              {
                  foreach (GrupoProdutoViewChildInfo grupo in GrupoProdutoViewListInfo.GetByNorma(docs[0].Norma))
                  {
                      if (!Grupos.Contains(grupo.Nome) && !_gruposNaoSelecionados.Contains(grupo.Nome))
                      {
                          _gruposNaoSelecionados.Add(grupo.Nome);
                      }
                  }        
              }                   
          }
      }

      public void PreencherAreas()
      {
          // Both lists are recreated on each call. Unselected entries are active company areas
          // with no link to this Servico. Selected entries come from every link, keyed by the
          // link's own Id, even if the area is no longer active.
          _areasNaoSelecionadas = new List<KeyValuePair<Guid, string>>();
          _areasSelecionadas = new List<KeyValuePair<Guid, string>>();

          AreasViewListInfo areas;
          AreasViewListInfo.TryGetAtivasPorEmpresaId(_principal_EmpresasId, out areas);

          ServicoAreaViewListInfo servicosAreas;
          ServicoAreaViewListInfo.TryGetPorServicoId(_id, out servicosAreas);

          foreach (AreasViewChildInfo areaInfo in areas)
          {
              if (servicosAreas.FindByAreaId(areaInfo.Id) == null)
              {
                  _areasNaoSelecionadas.Add(new KeyValuePair<Guid, string>(areaInfo.Id, areaInfo.NomeArea));
              }
          }

          foreach (ServicoAreaViewChildInfo servicoArea in servicosAreas)
          {
              _areasSelecionadas.Add(new KeyValuePair<Guid, string>(servicoArea.Id, servicoArea.NomeArea));
          }
      }

      public void AtualizarListas()
      {
          // Order matters because PreencherGrupos reads the current Normas; call this after
          // changing norms or groups so the pick lists match them.
          PreencherNormas();
          PreencherGrupos();
          PreencherAreas();
      }

      public void AtualizarValidacao()
      {
          // Re-runs every rule, which is needed after changes to child lists or to fields written
          // without going through a property setter.
          ValidationRules.CheckRules();
      }

      public static Mensagem TryGet(Guid id, out Servico businessObject)
      {
          // No exception from Get reaches the caller: on failure businessObject stays null and the
          // handler records the error in the returned Mensagem.
          Mensagem resultado = new Mensagem();
          businessObject = null;

          try
          {
              businessObject = Get(id);
          }
          catch (Exception error)
          {
              ExceptionHandlerBlock.CatchGetBlock(error, ref resultado);
          }

          return resultado;
      }
  }
}
