/*
 * Holds one company's integration settings: accounting entry codes, web service access data,
 * notification schedule, timeouts, logging flags and flags for the automatic routines, as a CSLA
 * business object. Property setters normalise input and call PropertyHasChanged only on a real
 * change. Shared and per-instance rules enforce lengths and ranges, and they make the integration
 * fields required while UtilizarIntegracao is on. Static factories go through the CSLA DataPortal,
 * which calls the DataPortal_ methods here; these open a SQL Server connection and run stored
 * procedures to load, insert, update or delete the row. The Try methods wrap the factories and
 * Save so that callers get a Mensagem instead of an exception.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;
using SIVPP_Mensagens.ResourcesFile;
using OtimizaCoreSF;

namespace SIVPP.Library.ParametrosAlterData
{
  /// <summary>
  /// Serializable is needed because the CSLA DataPortal can move the object between client and
  /// server by serialization. The generic argument of the base class is this class, so inherited
  /// members such as Save return ParametroAlterData.
  /// </summary>
  [Serializable]
  public class ParametroAlterData : PrincipalLibrary.Historicos.HistoricoBusinessBase<ParametroAlterData>
  {
  #region "Atributos e Propriedades"

    private Guid _id = Guid.NewGuid();
    [NotNotifyPropertyChange]
    [System.ComponentModel.DataObjectField(true, false)]
    public Guid Id
    {
      get { return _id; }
    }

    /// <summary>
    /// Stays empty until DataPortal_Create copies the company id from CreateCriteria or FetchObject
    /// reads it from the row.
    /// </summary>
    private Guid _principal_EmpresasId = System.Guid.Empty;
    [NotNotifyPropertyChange]
    public Guid Principal_EmpresasId
    {
      get { return _principal_EmpresasId; }
      set
      {
        // Every setter in this class follows this pattern. PropertyHasChanged runs only when the
        // value really differs, so assigning the current value again does not mark the object
        // dirty and does not rerun the property's rules.
        if (!_principal_EmpresasId.Equals(value))
        {
          _principal_EmpresasId = value;
          PropertyHasChanged("Principal_EmpresasId");
        }
      }
    }

    private string _codigoEmpresa = string.Empty;
    public string CodigoEmpresa
    {
      get { return _codigoEmpresa; }
      set
      {
        // Null becomes empty so the Equals call below never runs on null and the rules never see
        // null. CodigoEmpresaRule then reports an empty code as non-numeric.
        if (value == null) value = string.Empty;
        if (!_codigoEmpresa.Equals(value))
        {
          _codigoEmpresa = value;
          PropertyHasChanged("CodigoEmpresa");
        }
      }
    }

    /// <summary>
    /// The default "0" is stored as it is, because padding happens only in the setter. A new object
    /// keeps "0" until CodigoOperacao is assigned, and that value still passes the required and
    /// three-character rules.
    /// </summary>
    private string _codigoOperacao = "0";
    public string CodigoOperacao
    {
      get { return _codigoOperacao; }
      set
      {
        if (value == null) value = string.Empty;
        // Pads to three characters with leading zeros. For example, "7" becomes "007", and null or
        // empty becomes "000". PadLeft never shortens a value, so "1234" stays four characters
        // long and breaks the three-character maximum set in AddCommonRules.
        value = value.ToString().PadLeft(3, '0');
        if (!_codigoOperacao.Equals(value))
        {
          _codigoOperacao = value;
          PropertyHasChanged("CodigoOperacao");
        }
      }
    }

    /// <summary>
    /// This field and each CodigoLancamento/CodigoLancAutomatico field below use the same pattern
    /// as CodigoOperacao: a default of "0", null turned into empty, then left padding, here to five
    /// characters.
    /// </summary>
    private string _codigoLancamentoAutomaticoValorNota = "0";
    public string CodigoLancamentoAutomaticoValorNota
    {
      get { return _codigoLancamentoAutomaticoValorNota; }
      set
      {
        if (value == null) value = string.Empty;
        // For example, "12" becomes "00012" and empty becomes "00000". "123456" is kept unchanged
        // and then fails the five-character maximum rule registered for this property.
        value = value.ToString().PadLeft(5, '0');
        if (!_codigoLancamentoAutomaticoValorNota.Equals(value))
        {
          _codigoLancamentoAutomaticoValorNota = value;
          PropertyHasChanged("CodigoLancamentoAutomaticoValorNota");
        }
      }
    }

    private string _codigoLancamentoAutomaticoValorISS = "0";
    public string CodigoLancamentoAutomaticoValorISS
    {
      get { return _codigoLancamentoAutomaticoValorISS; }
      set
      {
        if (value == null) value = string.Empty;
        value = value.ToString().PadLeft(5, '0');
        if (!_codigoLancamentoAutomaticoValorISS.Equals(value))
        {
          _codigoLancamentoAutomaticoValorISS = value;
          PropertyHasChanged("CodigoLancamentoAutomaticoValorISS");
        }
      }
    }

    private string _codigoLancamentoAutomaticoValorMaterial = "0";
    public string CodigoLancamentoAutomaticoValorMaterial
    {
      get { return _codigoLancamentoAutomaticoValorMaterial; }
      set
      {
        if (value == null) value = string.Empty;
        value = value.ToString().PadLeft(5, '0');
        if (!_codigoLancamentoAutomaticoValorMaterial.Equals(value))
        {
          _codigoLancamentoAutomaticoValorMaterial = value;
          PropertyHasChanged("CodigoLancamentoAutomaticoValorMaterial");
        }
      }
    }

    private string _codigoLancamentoAutomaticoValorIRRF = "0";
    public string CodigoLancamentoAutomaticoValorIRRF
    {
      get { return _codigoLancamentoAutomaticoValorIRRF; }
      set
      {
        if (value == null) value = string.Empty;
        value = value.ToString().PadLeft(5, '0');
        if (!_codigoLancamentoAutomaticoValorIRRF.Equals(value))
        {
          _codigoLancamentoAutomaticoValorIRRF = value;
          PropertyHasChanged("CodigoLancamentoAutomaticoValorIRRF");
        }
      }
    }

    private string _codigoLancamentoAutomaticoINSSRetido = "0";
    public string CodigoLancamentoAutomaticoINSSRetido
    {
      get { return _codigoLancamentoAutomaticoINSSRetido; }
      set
      {
        if (value == null) value = string.Empty;
        value = value.ToString().PadLeft(5, '0');
        if (!_codigoLancamentoAutomaticoINSSRetido.Equals(value))
        {
          _codigoLancamentoAutomaticoINSSRetido = value;
          PropertyHasChanged("CodigoLancamentoAutomaticoINSSRetido");
        }
      }
    }

    private string _codigoLancamentoAutomaticoISSRetido = "0";
    public string CodigoLancamentoAutomaticoISSRetido
    {
      get { return _codigoLancamentoAutomaticoISSRetido; }
      set
      {
        if (value == null) value = string.Empty;
        value = value.ToString().PadLeft(5, '0');
        if (!_codigoLancamentoAutomaticoISSRetido.Equals(value))
        {
          _codigoLancamentoAutomaticoISSRetido = value;
          PropertyHasChanged("CodigoLancamentoAutomaticoISSRetido");
        }
      }
    }

    private string _codigoLancAutomaticoValorCSLL = "0";
    public string CodigoLancAutomaticoValorCSLL
    {
      get { return _codigoLancAutomaticoValorCSLL; }
      set
      {
        if (value == null) value = string.Empty;
        // This property's name is shortened to CodigoLancAutomatico. The same spelling is used in
        // the rule registration, the reader column and the stored procedure parameter, so a rename
        // has to change all four together.
        value = value.ToString().PadLeft(5, '0');
        if (!_codigoLancAutomaticoValorCSLL.Equals(value))
        {
          _codigoLancAutomaticoValorCSLL = value;
          PropertyHasChanged("CodigoLancAutomaticoValorCSLL");
        }
      }
    }

    private string _codigoLancamentoAutomaticoValorCOFINS = "0";
    public string CodigoLancamentoAutomaticoValorCOFINS
    {
      get { return _codigoLancamentoAutomaticoValorCOFINS; }
      set
      {
        if (value == null) value = string.Empty;
        value = value.ToString().PadLeft(5, '0');
        if (!_codigoLancamentoAutomaticoValorCOFINS.Equals(value))
        {
          _codigoLancamentoAutomaticoValorCOFINS = value;
          PropertyHasChanged("CodigoLancamentoAutomaticoValorCOFINS");
        }
      }
    }

    private string _codigoLancamentoAutomaticoValorPIS = "0";
    public string CodigoLancamentoAutomaticoValorPIS
    {
      get { return _codigoLancamentoAutomaticoValorPIS; }
      set
      {
        if (value == null) value = string.Empty;
        value = value.ToString().PadLeft(5, '0');
        if (!_codigoLancamentoAutomaticoValorPIS.Equals(value))
        {
          _codigoLancamentoAutomaticoValorPIS = value;
          PropertyHasChanged("CodigoLancamentoAutomaticoValorPIS");
        }
      }
    }

    private string _codigoLancamentoAutomaticoSubempreitada = "0";
    public string CodigoLancamentoAutomaticoSubempreitada
    {
      get { return _codigoLancamentoAutomaticoSubempreitada; }
      set
      {
        if (value == null) value = string.Empty;
        value = value.ToString().PadLeft(5, '0');
        if (!_codigoLancamentoAutomaticoSubempreitada.Equals(value))
        {
          _codigoLancamentoAutomaticoSubempreitada = value;
          PropertyHasChanged("CodigoLancamentoAutomaticoSubempreitada");
        }
      }
    }

    /// <summary>
    /// Gates the integration checks. The instance rules for CodigoEmpresa, the URL, the application
    /// name, identifier, user and password, and NotificacaoDias only fail while this is true.
    /// AddCommonRules links those properties to this flag so that toggling it rechecks them.
    /// </summary>
    private bool _utilizarIntegracao = false;
    public bool UtilizarIntegracao
    {
      get { return _utilizarIntegracao; }
      set
      {
        if (!_utilizarIntegracao.Equals(value))
        {
          _utilizarIntegracao = value;
          PropertyHasChanged("UtilizarIntegracao");
        }
      }
    }

    private string _urlAcessoWebservice = string.Empty;
    public string UrlAcessoWebservice
    {
      get { return _urlAcessoWebservice; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_urlAcessoWebservice.Equals(value))
        {
          // Equality is tested on the untrimmed input, but the trimmed text is stored. For
          // example, assigning " abc " stores "abc". A value of only spaces is stored as empty, so
          // it then fails UrlAcessoWebServiceRule when integration is on.
          _urlAcessoWebservice = value.Trim();
          PropertyHasChanged("UrlAcessoWebservice");
        }
      }
    }

    private string _aplicacaoNome = string.Empty;
    public string AplicacaoNome
    {
      get { return _aplicacaoNome; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_aplicacaoNome.Equals(value))
        {
          _aplicacaoNome = value;
          PropertyHasChanged("AplicacaoNome");
        }
      }
    }

    private string _aplicacaoIdentificador = string.Empty;
    public string AplicacaoIdentificador
    {
      get { return _aplicacaoIdentificador; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_aplicacaoIdentificador.Equals(value))
        {
          _aplicacaoIdentificador = value;
          PropertyHasChanged("AplicacaoIdentificador");
        }
      }
    }

    private string _aplicacaoUsuario = string.Empty;
    public string AplicacaoUsuario
    {
      get { return _aplicacaoUsuario; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_aplicacaoUsuario.Equals(value))
        {
          _aplicacaoUsuario = value;
          PropertyHasChanged("AplicacaoUsuario");
        }
      }
    }

    private string _aplicacaoSenha = string.Empty;
    public string AplicacaoSenha
    {
      get { return _aplicacaoSenha; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_aplicacaoSenha.Equals(value))
        {
          _aplicacaoSenha = value;
          PropertyHasChanged("AplicacaoSenha");
        }
      }
    }

    private bool _cadastrarBairro = false;
    public bool CadastrarBairro
    {
      get { return _cadastrarBairro; }
      set
      {
        if (!_cadastrarBairro.Equals(value))
        {
          _cadastrarBairro = value;
          PropertyHasChanged("CadastrarBairro");
        }
      }
    }

    private bool _cadastrarCidade = false;
    public bool CadastrarCidade
    {
      get { return _cadastrarCidade; }
      set
      {
        if (!_cadastrarCidade.Equals(value))
        {
          _cadastrarCidade = value;
          PropertyHasChanged("CadastrarCidade");
        }
      }
    }

    private string _notificacaoEmail = string.Empty;
    public string NotificacaoEmail
    {
      get { return _notificacaoEmail; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_notificacaoEmail.Equals(value))
        {
          _notificacaoEmail = value;
          PropertyHasChanged("NotificacaoEmail");
        }
      }
    }

    /// <summary>
    /// Kept within 0 to 999 by the IntegerMinValue and IntegerMaxValue rules in AddCommonRules.
    /// </summary>
    private int _notificacaoTentativasNumero = 0;
    public int NotificacaoTentativasNumero
    {
      get { return _notificacaoTentativasNumero; }
      set
      {
        if (!_notificacaoTentativasNumero.Equals(value))
        {
          _notificacaoTentativasNumero = value;
          PropertyHasChanged("NotificacaoTentativasNumero");
        }
      }
    }

    /// <summary>
    /// A semicolon-separated list of day numbers such as "5;15;30". It is limited to 30 characters
    /// and checked by NotificacaoDiasRule only while UtilizarIntegracao is true.
    /// </summary>
    private string _notificacaoDias = string.Empty;
    public string NotificacaoDias
    {
      get { return _notificacaoDias; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_notificacaoDias.Equals(value))
        {
          _notificacaoDias = value;
          PropertyHasChanged("NotificacaoDias");
        }
      }
    }

    /// <summary>
    /// SmartDate(true) treats an empty date as DateTime.MinValue, so UltimaNotificacao returns
    /// MinValue until a date is set or fetched. An empty date is written to the database as DBNull
    /// through DBValue.
    /// </summary>
    private SmartDate _ultimaNotificacao = new SmartDate(true);
    public DateTime UltimaNotificacao
    {
      get { return _ultimaNotificacao.Date; }
      set
      {
        if (!_ultimaNotificacao.Date.Equals(value))
        {
          // Replaces the whole SmartDate with one built from the given DateTime instead of
          // changing the existing value.
          _ultimaNotificacao = new SmartDate(value);
          PropertyHasChanged("UltimaNotificacao");
        }
      }
    }
    /// <summary>
    /// A text view of the same SmartDate that UltimaNotificacao reads. The setter assigns
    /// SmartDate.Text, which SmartDate parses into a date, so both properties stay in step.
    /// </summary>
    public string UltimaNotificacaoString
    {
      get { return _ultimaNotificacao.Text; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_ultimaNotificacao.Equals(value))
        {
          _ultimaNotificacao.Text = value;
          PropertyHasChanged("UltimaNotificacaoString");
        }
      }
    }

    /// <summary>
    /// The default of 1 is the lowest value allowed by the 1 to 1440 range rule, so a new object is
    /// valid for this field.
    /// </summary>
    private int _integrarDadosIntervaloMinutos = 1;
    public int IntegrarDadosIntervaloMinutos
    {
      get { return _integrarDadosIntervaloMinutos; }
      set
      {
        if (!_integrarDadosIntervaloMinutos.Equals(value))
        {
          _integrarDadosIntervaloMinutos = value;
          PropertyHasChanged("IntegrarDadosIntervaloMinutos");
        }
      }
    }

    private bool _atualizarContato = true;
    public bool AtualizarContato
    {
      get { return _atualizarContato; }
      set
      {
        if (!_atualizarContato.Equals(value))
        {
          _atualizarContato = value;
          PropertyHasChanged("AtualizarContato");
        }
      }
    }

    /// <summary>
    /// Allowed from 0 to 9999. Unlike the notification and interval ranges, this range is not
    /// linked to UtilizarIntegracao and is checked whatever the flag says.
    /// </summary>
    private int _conexaoTimeout = 0;
    public int ConexaoTimeout
    {
      get { return _conexaoTimeout; }
      set
      {
        if (!_conexaoTimeout.Equals(value))
        {
          _conexaoTimeout = value;
          PropertyHasChanged("ConexaoTimeout");
        }
      }
    }

    private bool _habilitarLogConsulta = false;
    public bool HabilitarLogConsulta
    {
      get { return _habilitarLogConsulta; }
      set
      {
        if (!_habilitarLogConsulta.Equals(value))
        {
          _habilitarLogConsulta = value;
          PropertyHasChanged("HabilitarLogConsulta");
        }
      }
    }

    private bool _habilitarLogCadastro = true;
    public bool HabilitarLogCadastro
    {
      get { return _habilitarLogCadastro; }
      set
      {
        if (!_habilitarLogCadastro.Equals(value))
        {
          _habilitarLogCadastro = value;
          PropertyHasChanged("HabilitarLogCadastro");
        }
      }
    }

    /// <summary>
    /// This string default, and the identifier defaults below, apply only to new objects.
    /// FetchObject overwrites them with the stored values, and no rule checks their contents.
    /// </summary>
    private string _statusNotaFiscalEletronica = "X";
    public string StatusNotaFiscalEletronica
    {
      get { return _statusNotaFiscalEletronica; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_statusNotaFiscalEletronica.Equals(value))
        {
          _statusNotaFiscalEletronica = value;
          PropertyHasChanged("StatusNotaFiscalEletronica");
        }
      }
    }

    private string _tipoLogradouroIdentificador = "00A0000006";
    public string TipoLogradouroIdentificador
    {
      get { return _tipoLogradouroIdentificador; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_tipoLogradouroIdentificador.Equals(value))
        {
          _tipoLogradouroIdentificador = value;
          PropertyHasChanged("TipoLogradouroIdentificador");
        }
      }
    }

    private bool _permitirIntegrarSemNotaFiscal = false;
    public bool PermitirIntegrarSemNotaFiscal
    {
      get { return _permitirIntegrarSemNotaFiscal; }
      set
      {
        if (!_permitirIntegrarSemNotaFiscal.Equals(value))
        {
          _permitirIntegrarSemNotaFiscal = value;
          PropertyHasChanged("PermitirIntegrarSemNotaFiscal");
        }
      }
    }

    private string _naturezaLancamentoIdentificadorSivWin = "00A00000KK";
    public string NaturezaLancamentoIdentificadorSivWin
    {
      get { return _naturezaLancamentoIdentificadorSivWin; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_naturezaLancamentoIdentificadorSivWin.Equals(value))
        {
          _naturezaLancamentoIdentificadorSivWin = value;
          PropertyHasChanged("NaturezaLancamentoIdentificadorSivWin");
        }
      }
    }

    private string _naturezaLancamentoIdentificadorSivpp = "00A00000KJ";
    public string NaturezaLancamentoIdentificadorSivpp
    {
      get { return _naturezaLancamentoIdentificadorSivpp; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_naturezaLancamentoIdentificadorSivpp.Equals(value))
        {
          _naturezaLancamentoIdentificadorSivpp = value;
          PropertyHasChanged("NaturezaLancamentoIdentificadorSivpp");
        }

      }
    }

    /// <summary>
    /// Persisted like the other flags through the insert and update parameters. No rule in this
    /// class reads it.
    /// </summary>
    private bool _rotinaAutomaticaEmExecucaoSivWin = false;
    public bool RotinaAutomaticaEmExecucaoSivWin
    {
      get { return _rotinaAutomaticaEmExecucaoSivWin; }
      set
      {
        if (!_rotinaAutomaticaEmExecucaoSivWin.Equals(value))
        {
          _rotinaAutomaticaEmExecucaoSivWin = value;
          PropertyHasChanged("RotinaAutomaticaEmExecucaoSivWin");
        }
      }
    }

    private bool _rotinaAutomaticaEmExecucaoSivpp = false;
    public bool RotinaAutomaticaEmExecucaoSivpp
    {
      get { return _rotinaAutomaticaEmExecucaoSivpp; }
      set
      {
        if (!_rotinaAutomaticaEmExecucaoSivpp.Equals(value))
        {
          _rotinaAutomaticaEmExecucaoSivpp = value;
          PropertyHasChanged("RotinaAutomaticaEmExecucaoSivpp");
        }
      }
    }

    /// <summary>
    /// CSLA uses this value to identify the object, so identity follows the Guid in _id and not the
    /// other field values.
    /// </summary>
    protected override object GetIdValue()
    {
      return _id;
    }

    #endregion

    #region "Regras Comuns"

    /// <summary>
    /// These are registered as instance rules because each rule method is an instance method that
    /// reads this object's private fields directly instead of using the target argument. Each rule
    /// is attached to the property whose broken-rule message it sets.
    /// </summary>
    protected override void AddInstanceBusinessRules()
    {
      ValidationRules.AddInstanceRule(CodigoEmpresaRule, "CodigoEmpresa");
      ValidationRules.AddInstanceRule(UrlAcessoWebServiceRule, "UrlAcessoWebservice");
      ValidationRules.AddInstanceRule(AplicacaoNomeRule, "AplicacaoNome");
      ValidationRules.AddInstanceRule(AplicacaoIdentificadorRule, "AplicacaoIdentificador");
      ValidationRules.AddInstanceRule(AplicacaoUsuarioRule, "AplicacaoUsuario");
      ValidationRules.AddInstanceRule(AplicacaoSenhaRule, "AplicacaoSenha");
      ValidationRules.AddInstanceRule(NotificacaoDiasRule, "NotificacaoDias");
    }

    private void AddCustomRules()
    {
    }

    /// <summary>
    /// Shared rules from CSLA CommonRules, registered once for the type. They cover required and
    /// maximum-length checks for the code fields, length limits for the integration strings, and
    /// numeric ranges.
    /// </summary>
    private void AddCommonRules()
    {
      // The maximum lengths match the setter padding widths, 3 and 5, so only input longer than
      // the width fails. A setter can never leave these fields empty, because padding turns empty
      // into zeros, so StringRequired can only fail on values loaded by FetchObject.
      ValidationRules.AddRule(CommonRules.StringRequired, "CodigoOperacao", "O campo 'Código Operação' é obrigatório.");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CodigoOperacao", 3));

      ValidationRules.AddRule(CommonRules.StringRequired, "CodigoLancamentoAutomaticoValorNota", "O campo 'Valor Nota' é obrigatório.");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CodigoLancamentoAutomaticoValorNota", 5));

      ValidationRules.AddRule(CommonRules.StringRequired, "CodigoLancamentoAutomaticoValorISS", "O campo 'Valor ISS' é obrigatório.");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CodigoLancamentoAutomaticoValorISS", 5));

      ValidationRules.AddRule(CommonRules.StringRequired, "CodigoLancamentoAutomaticoValorMaterial", "O campo 'Valor Material' é obrigatório.");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CodigoLancamentoAutomaticoValorMaterial", 5));

      ValidationRules.AddRule(CommonRules.StringRequired, "CodigoLancamentoAutomaticoValorIRRF", "O campo 'Valor IRRF' é obrigatório.");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CodigoLancamentoAutomaticoValorIRRF", 5));

      ValidationRules.AddRule(CommonRules.StringRequired, "CodigoLancamentoAutomaticoINSSRetido", "O campo 'INSS Retido' é obrigatório.");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CodigoLancamentoAutomaticoINSSRetido", 5));

      ValidationRules.AddRule(CommonRules.StringRequired, "CodigoLancamentoAutomaticoISSRetido", "O campo 'ISS Retido' é obrigatório.");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CodigoLancamentoAutomaticoISSRetido", 5));

      ValidationRules.AddRule(CommonRules.StringRequired, "CodigoLancAutomaticoValorCSLL", "O campo 'Valor CSLL' é obrigatório.");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CodigoLancAutomaticoValorCSLL", 5));

      ValidationRules.AddRule(CommonRules.StringRequired, "CodigoLancamentoAutomaticoValorCOFINS", "O campo 'Valor COFINS' é obrigatório.");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CodigoLancamentoAutomaticoValorCOFINS", 5));

      ValidationRules.AddRule(CommonRules.StringRequired, "CodigoLancamentoAutomaticoValorPIS", "O campo 'Valo rPIS' é obrigatório.");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CodigoLancamentoAutomaticoValorPIS", 5));

      ValidationRules.AddRule(CommonRules.StringRequired, "CodigoLancamentoAutomaticoSubempreitada", "O campo 'Valor Subempreitada' é obrigatório.");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CodigoLancamentoAutomaticoSubempreitada", 5));

      // The false argument makes the link one-way. Changing UtilizarIntegracao reruns the rules of
      // CodigoEmpresa, so its instance rule reflects the new flag at once, but changing
      // CodigoEmpresa does not recheck UtilizarIntegracao.
      ValidationRules.AddDependantProperty("UtilizarIntegracao", "CodigoEmpresa", false);
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CodigoEmpresa", 5));

      ValidationRules.AddDependantProperty("UtilizarIntegracao", "UrlAcessoWebservice", false);
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("UrlAcessoWebservice", 255));

      ValidationRules.AddDependantProperty("UtilizarIntegracao", "AplicacaoNome", false);
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("AplicacaoNome", 100));

      ValidationRules.AddDependantProperty("UtilizarIntegracao", "AplicacaoIdentificador", false);
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("AplicacaoIdentificador", 100));

      ValidationRules.AddDependantProperty("UtilizarIntegracao", "AplicacaoUsuario", false);
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("AplicacaoUsuario", 100));

      ValidationRules.AddDependantProperty("UtilizarIntegracao", "AplicacaoSenha", false);
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("AplicacaoSenha", 100));

      ValidationRules.AddDependantProperty("UtilizarIntegracao", "NotificacaoEmail", false);
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NotificacaoEmail", 255));
      // Besides the 255-character limit, the OtimizaCsla e-mail rule from that library also runs
      // on NotificacaoEmail, whatever value UtilizarIntegracao has.
      ValidationRules.AddRule(OtimizaCsla.Validation.Rules.EmailValidate, new RuleArgs("NotificacaoEmail"));

      ValidationRules.AddDependantProperty("UtilizarIntegracao", "NotificacaoDias", false);
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NotificacaoDias", 30));

      ValidationRules.AddDependantProperty("UtilizarIntegracao", "NotificacaoTentativasNumero", false);
      // Both bounds are inclusive, so 0 and 999 are accepted and -1 or 1000 break a rule.
      ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("NotificacaoTentativasNumero", 0));
      ValidationRules.AddRule(CommonRules.IntegerMaxValue, new CommonRules.IntegerMaxValueRuleArgs("NotificacaoTentativasNumero", 999));

      ValidationRules.AddDependantProperty("UtilizarIntegracao", "IntegrarDadosIntervaloMinutos", false);
      // The minimum of 1 means 0 is rejected even though 0 is the int default; the field default
      // of 1 keeps new objects valid.
      ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("IntegrarDadosIntervaloMinutos", 1));
      ValidationRules.AddRule(CommonRules.IntegerMaxValue, new CommonRules.IntegerMaxValueRuleArgs("IntegrarDadosIntervaloMinutos", 1440));

      ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("ConexaoTimeout", 0));
      ValidationRules.AddRule(CommonRules.IntegerMaxValue, new CommonRules.IntegerMaxValueRuleArgs("ConexaoTimeout", 9999));
    }

    /// <summary>
    /// CSLA calls this to register the per-type rules. The common rules come first, then the custom
    /// ones.
    /// </summary>
    protected override void AddBusinessRules()
    {
      AddCommonRules();
      AddCustomRules();
    }

    #region "Regras de Objeto"

    /// <summary>
    /// Only runs its checks while integration is on. "12A" fails TryParse and gets the numbers-only
    /// message. Empty also fails TryParse first, so it gets that same message and not the required
    /// one. "0" or "000" parse to zero and get the required message, and "42" passes.
    /// </summary>
    private bool CodigoEmpresaRule(object target, RuleArgs e)
    {
      if (_utilizarIntegracao)
      {
        int codigoEmpresa = 0;
        if (!int.TryParse(_codigoEmpresa, out codigoEmpresa))
        {
          e.Description = "Informe somente números neste campo";
          return false;
        }

        if ((codigoEmpresa == 0) || (string.IsNullOrEmpty(_codigoEmpresa)))
        {
          e.Description = "Código da empresa é obrigatório";
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Because the setter trims, input made only of spaces is stored as empty and is rejected here
    /// when integration is on.
    /// </summary>
    private bool UrlAcessoWebServiceRule(object target, RuleArgs e)
    {
      if (_utilizarIntegracao && string.IsNullOrEmpty(_urlAcessoWebservice))
      {
        e.Description = "Url de Acesso API é obrigatório";
        return false;
      }

      return true;
    }

    /// <summary>
    /// Unlike the URL, this field and the identifier, user and password below are stored untrimmed,
    /// so a value of only spaces is not empty and passes its rule.
    /// </summary>
    private bool AplicacaoNomeRule(object target, RuleArgs e)
    {
      if (_utilizarIntegracao && string.IsNullOrEmpty(_aplicacaoNome))
      {
        e.Description = "Nome da Aplicação é obrigatório";
        return false;
      }

      return true;
    }

    private bool AplicacaoIdentificadorRule(object target, RuleArgs e)
    {
      if (_utilizarIntegracao && string.IsNullOrEmpty(_aplicacaoIdentificador))
      {
        e.Description = "Identificação da Aplicação é obrigatório";
        return false;
      }

      return true;
    }

    private bool AplicacaoUsuarioRule(object target, RuleArgs e)
    {
      if (_utilizarIntegracao && string.IsNullOrEmpty(_aplicacaoUsuario))
      {
        e.Description = "Nome de Usuário é obrigatório";
        return false;
      }

      return true;
    }

    private bool AplicacaoSenhaRule(object target, RuleArgs e)
    {
      if (_utilizarIntegracao && string.IsNullOrEmpty(_aplicacaoSenha))
      {
        e.Description = "Senha é obrigatória";
        return false;
      }

      return true;
    }

    /// <summary>
    /// Validates the day list in two stages while integration is on: first a character scan, then
    /// each piece between semicolons is parsed and range-checked. For example, "5;15;30" passes,
    /// "5;31" fails on 31, and "5,10" fails on the comma.
    /// </summary>
    private bool NotificacaoDiasRule(object target, RuleArgs e)
    {
      if (_utilizarIntegracao)
      {
        // The negated character class matches any character other than a digit, a space, '^' or
        // ';'. A match therefore means a forbidden character is present.
        string regex = "[^0-9 ^;]";
        if (System.Text.RegularExpressions.Regex.Match(_notificacaoDias, regex).Success == true)
        {
          e.Description = "Campo só aceita números de 1 a 30 e o caracter ';'. Ajuste o campo antes de salvar.";
          return false;
        }
        else
        {
          // Catches int.Parse failures for pieces that pass the character scan but are not plain
          // numbers. Examples are "^", "1 2", or a digit run too long for an int. These get the
          // same message as a forbidden character.
          try
          {
            // An empty list means no notification days are set, and it is valid even with
            // integration on.
            if (string.IsNullOrEmpty(_notificacaoDias))
              return true;

            string[] notificacaoDiaSplit = _notificacaoDias.Split(';');
            for (int i = 0; i < notificacaoDiaSplit.Length; i++)
            {
              string vlr = notificacaoDiaSplit[i];
              // Empty pieces are skipped, so "5;;10" and a trailing ';' such as "5;" are accepted.
              if (string.IsNullOrEmpty(vlr) == false)
              {
                int valor = int.Parse(vlr);
                // The range is 1 to 30 inclusive, so "0" and "31" fail and "30" passes. int.Parse
                // accepts surrounding spaces, so " 7" counts as 7.
                if (valor <= 0 || valor > 30)
                {
                  e.Description = "Utilize os valores 1 a 30 para informar o dia";
                  return false;
                }
              }
            }
          }
          catch
          {
            e.Description = "Campo só aceita números de 1 a 30 e o caracter ';'. Ajuste o campo antes de salvar.";
            return false;
          }
        }
      }

      return true;
    }

    #endregion

    #endregion

    #region "Authorization Rules"

    /// <summary>
    /// Static checks against the roles of the current CSLA principal. Nothing in this class calls
    /// them, so the factory and Try methods do not enforce these permissions themselves.
    /// </summary>
    public static bool CanGetObject()
    {
      return ApplicationContext.User.IsInRole("ParametroAlterDataViewGroup");
    }

    public static bool CanAddObject()
    {
      return ApplicationContext.User.IsInRole("ParametroAlterDataAddGroup");
    }

    public static bool CanEditObject()
    {
      return ApplicationContext.User.IsInRole("ParametroAlterDataEditGroup");
    }

    public static bool CanDeleteObject()
    {
      return ApplicationContext.User.IsInRole("ParametroAlterDataDeleteGroup");
    }

    /// <summary>
    /// Follows the same role-check pattern for a separate permission that is not tied to the get,
    /// add, edit or delete checks.
    /// </summary>
    public static bool RelatorioAlterDataExecutar()
    {
      return ApplicationContext.User.IsInRole("RelatorioAlterDataExecutar");
    }

    #endregion

    #region "Factory Methods"

    protected ParametroAlterData()
    {
      /* Force use of Factory Methods */
    }

    /// <summary>
    /// DataPortal.Create picks DataPortal_Create(CreateCriteria) by the criteria type, so the
    /// company id reaches the new object only through CreateCriteria.
    /// </summary>
    public static ParametroAlterData New(Guid empresaId)
    {
      return DataPortal.Create<ParametroAlterData>(new CreateCriteria(empresaId));
    }

    /// <summary>
    /// Goes through DataPortal_Fetch. A missing row raises RowNotFoundException from FetchObject,
    /// which reaches the caller unless TryGet is used.
    /// </summary>
    public static ParametroAlterData Get(Guid id)
    {
      return DataPortal.Fetch<ParametroAlterData>(new Criteria(id));
    }

    /// <summary>
    /// Create needs a company id, while fetch and delete need the record id. Keeping two criteria
    /// types lets the DataPortal route each call to the matching DataPortal_ method. Both are
    /// Serializable so they can cross the DataPortal.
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
    /// Deletes by id through DataPortal_Delete without loading the object first.
    /// </summary>
    public static void Delete(Guid id)
    {
      DataPortal.Delete(new Criteria(id));
    }

    /// <summary>
    /// RunLocal makes this run where it is called, without a database call. It only sets the
    /// company id; every other field keeps its initializer default.
    /// </summary>
    [RunLocal()]
    protected void DataPortal_Create(CreateCriteria criteria)
    {
      _principal_EmpresasId = criteria.EmpresaId;
      // Commits the current edit level before the rules are checked.
      ApplyEdit();
      // Checks the rules right away so the new object already reports its broken rules, such as
      // the 1 to 1440 interval, before the user edits it.
      ValidationRules.CheckRules();
    }

    /// <summary>
    /// Connection failures are wrapped in DatabaseConnectionException together with the connection.
    /// Errors raised while the procedure runs reach the caller unwrapped. The using block closes
    /// the connection on every path.
    /// </summary>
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
    /// The order matters. FetchObject fills the fields directly, bypassing the setters that would
    /// trigger rule checks, so CheckRules must run after it to bring the broken-rule list up to
    /// date. FetchChildren then receives the same open reader.
    /// </summary>
    private void ExecuteFetch(SqlConnection cn, Criteria criteria)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = System.Data.CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_Parametros_AlterData_Get";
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
    /// Only the first row is read. Columns are read by name, and any read error, such as a missing
    /// column or a type mismatch, is wrapped in DataReaderException, while an empty result raises
    /// RowNotFoundException.
    /// </summary>
    private void FetchObject(SafeDataReader dr)
    {
      if (!dr.Read())
        throw new RowNotFoundException();

      try
      {
        // These assignments bypass the setters. No padding, trimming or PropertyHasChanged is
        // applied, so stored values appear exactly as in the row; for example, a stored "7" in
        // CodigoOperacao is not shown as "007".
        _id = dr.GetGuid("Id");
        _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
        _codigoEmpresa = dr.GetString("CodigoEmpresa");
        _codigoOperacao = dr.GetString("CodigoOperacao");
        _codigoLancamentoAutomaticoValorNota = dr.GetString("CodigoLancamentoAutomaticoValorNota");
        _codigoLancamentoAutomaticoValorISS = dr.GetString("CodigoLancamentoAutomaticoValorISS");
        _codigoLancamentoAutomaticoValorMaterial = dr.GetString("CodigoLancamentoAutomaticoValorMaterial");
        _codigoLancamentoAutomaticoValorIRRF = dr.GetString("CodigoLancamentoAutomaticoValorIRRF");
        _codigoLancamentoAutomaticoINSSRetido = dr.GetString("CodigoLancamentoAutomaticoINSSRetido");
        _codigoLancamentoAutomaticoISSRetido = dr.GetString("CodigoLancamentoAutomaticoISSRetido");
        _codigoLancAutomaticoValorCSLL = dr.GetString("CodigoLancAutomaticoValorCSLL");
        _codigoLancamentoAutomaticoValorCOFINS = dr.GetString("CodigoLancamentoAutomaticoValorCOFINS");
        _codigoLancamentoAutomaticoValorPIS = dr.GetString("CodigoLancamentoAutomaticoValorPIS");
        _codigoLancamentoAutomaticoSubempreitada = dr.GetString("CodigoLancamentoAutomaticoSubempreitada");
        _utilizarIntegracao = dr.GetBoolean("UtilizarIntegracao");
        _urlAcessoWebservice = dr.GetString("UrlAcessoWebservice");
        _aplicacaoNome = dr.GetString("AplicacaoNome");
        _aplicacaoIdentificador = dr.GetString("AplicacaoIdentificador");
        _aplicacaoUsuario = dr.GetString("AplicacaoUsuario");
        _aplicacaoSenha = dr.GetString("AplicacaoSenha");
        _cadastrarBairro = dr.GetBoolean("CadastrarBairro");
        _cadastrarCidade = dr.GetBoolean("CadastrarCidade");
        _notificacaoEmail = dr.GetString("NotificacaoEmail");
        _notificacaoTentativasNumero = dr.GetInt32("NotificacaoTentativasNumero");
        _notificacaoDias = dr.GetString("NotificacaoDias");
        // Reuses the current EmptyIsMin setting, so a null column still reads back as MinValue.
        // The value is marked as DateTimeKind.Local.
        _ultimaNotificacao = dr.GetSmartDate("UltimaNotificacao", _ultimaNotificacao.EmptyIsMin, DateTimeKind.Local);
        _integrarDadosIntervaloMinutos = dr.GetInt32("IntegrarDadosIntervaloMinutos");
        _permitirIntegrarSemNotaFiscal = dr.GetBoolean("PermitirIntegrarSemNotaFiscal");
        _atualizarContato = dr.GetBoolean("AtualizarContato");
        _conexaoTimeout = dr.GetInt32("ConexaoTimeout");
        _rotinaAutomaticaEmExecucaoSivWin = dr.GetBoolean("RotinaAutomaticaEmExecucaoSivWin");
        _rotinaAutomaticaEmExecucaoSivpp = dr.GetBoolean("RotinaAutomaticaEmExecucaoSivpp");
        _habilitarLogConsulta = dr.GetBoolean("HabilitarLogConsulta");
        _habilitarLogCadastro = dr.GetBoolean("HabilitarLogCadastro");
        _statusNotaFiscalEletronica = dr.GetString("StatusNotaFiscalEletronica");
        _tipoLogradouroIdentificador = dr.GetString("TipoLogradouroIdentificador");
        _naturezaLancamentoIdentificadorSivWin = dr.GetString("NaturezaLancamentoIdentificadorSivWin");
        _naturezaLancamentoIdentificadorSivpp = dr.GetString("NaturezaLancamentoIdentificadorSivpp");
      }
      catch (Exception ex)
      {
        throw new DataReaderException(ex);
      }
    }

    private void FetchChildren(SafeDataReader dr)
    {
    }

    #region "Insert"

    /// <summary>
    /// Opens one connection and uses it for the insert and then UpdateChildren. If the open fails,
    /// DatabaseConnectionException is thrown before any command runs.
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
    /// Any SqlException goes to CheckDataBaseRules. Every branch of that method throws, so a failed
    /// insert never returns normally.
    /// </summary>
    private void ExecuteInsert(SqlConnection cn)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = System.Data.CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_Parametros_AlterData_Add";
        AddInsertParameters(cm);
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

    /// <summary>
    /// Parameter names must match the parameters of the stored procedure. This list matches
    /// AddUpdateParameters one for one, so a new column has to be added here, in
    /// AddUpdateParameters and in FetchObject.
    /// </summary>
    private void AddInsertParameters(SqlCommand cm)
    {
      cm.Parameters.AddWithValue("@Id", _id);
      cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
      cm.Parameters.AddWithValue("@CodigoEmpresa", _codigoEmpresa);
      cm.Parameters.AddWithValue("@CodigoOperacao", _codigoOperacao);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoValorNota", _codigoLancamentoAutomaticoValorNota);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoValorISS", _codigoLancamentoAutomaticoValorISS);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoValorMaterial", _codigoLancamentoAutomaticoValorMaterial);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoValorIRRF", _codigoLancamentoAutomaticoValorIRRF);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoINSSRetido", _codigoLancamentoAutomaticoINSSRetido);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoISSRetido", _codigoLancamentoAutomaticoISSRetido);
      cm.Parameters.AddWithValue("@CodigoLancAutomaticoValorCSLL", _codigoLancAutomaticoValorCSLL);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoValorCOFINS", _codigoLancamentoAutomaticoValorCOFINS);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoValorPIS", _codigoLancamentoAutomaticoValorPIS);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoSubempreitada", _codigoLancamentoAutomaticoSubempreitada);
      cm.Parameters.AddWithValue("@UtilizarIntegracao", _utilizarIntegracao);
      cm.Parameters.AddWithValue("@UrlAcessoWebservice", _urlAcessoWebservice);
      cm.Parameters.AddWithValue("@AplicacaoNome", _aplicacaoNome);
      cm.Parameters.AddWithValue("@AplicacaoIdentificador", _aplicacaoIdentificador);
      cm.Parameters.AddWithValue("@AplicacaoUsuario", _aplicacaoUsuario);
      cm.Parameters.AddWithValue("@AplicacaoSenha", _aplicacaoSenha);
      cm.Parameters.AddWithValue("@CadastrarBairro", _cadastrarBairro);
      cm.Parameters.AddWithValue("@CadastrarCidade", _cadastrarCidade);
      cm.Parameters.AddWithValue("@NotificacaoEmail", _notificacaoEmail);
      cm.Parameters.AddWithValue("@NotificacaoTentativasNumero", _notificacaoTentativasNumero);
      cm.Parameters.AddWithValue("@NotificacaoDias", _notificacaoDias);
      // DBValue sends DBNull for an empty date instead of MinValue.
      cm.Parameters.AddWithValue("@UltimaNotificacao", _ultimaNotificacao.DBValue);
      cm.Parameters.AddWithValue("@IntegrarDadosIntervaloMinutos", _integrarDadosIntervaloMinutos);
      cm.Parameters.AddWithValue("@PermitirIntegrarSemNotaFiscal", _permitirIntegrarSemNotaFiscal);
      cm.Parameters.AddWithValue("@AtualizarContato", _atualizarContato);
      cm.Parameters.AddWithValue("@ConexaoTimeout", _conexaoTimeout);
      cm.Parameters.AddWithValue("@RotinaAutomaticaEmExecucaoSivWin", _rotinaAutomaticaEmExecucaoSivWin);
      cm.Parameters.AddWithValue("@RotinaAutomaticaEmExecucaoSivpp", _rotinaAutomaticaEmExecucaoSivpp);
      cm.Parameters.AddWithValue("@HabilitarLogConsulta", _habilitarLogConsulta);
      cm.Parameters.AddWithValue("@HabilitarLogCadastro", _habilitarLogCadastro);
      cm.Parameters.AddWithValue("@StatusNotaFiscalEletronica", _statusNotaFiscalEletronica);
      cm.Parameters.AddWithValue("@TipoLogradouroIdentificador", _tipoLogradouroIdentificador);
      cm.Parameters.AddWithValue("@NaturezaLancamentoIdentificadorSivWin", _naturezaLancamentoIdentificadorSivWin);
      cm.Parameters.AddWithValue("@NaturezaLancamentoIdentificadorSivpp", _naturezaLancamentoIdentificadorSivpp);
    }
    #endregion

    #region "Update"

    /// <summary>
    /// The update command runs only when IsDirty is true. UpdateChildren runs in every case, so a
    /// save of an unchanged object still reaches it.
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

        if (base.IsDirty)
          ExecuteUpdate(cn);

        UpdateChildren(cn);
      }
    }

    /// <summary>
    /// Uses the same error mapping as the insert. The Id parameter, filled in AddUpdateParameters,
    /// identifies the row to change.
    /// </summary>
    private void ExecuteUpdate(SqlConnection cn)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = System.Data.CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_Parametros_AlterData_Update";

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

    /// <summary>
    /// The same values in the same order as AddInsertParameters; only the target procedure differs.
    /// </summary>
    private void AddUpdateParameters(SqlCommand cm)
    {
      cm.Parameters.AddWithValue("@Id", _id);
      cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
      cm.Parameters.AddWithValue("@CodigoEmpresa", _codigoEmpresa);
      cm.Parameters.AddWithValue("@CodigoOperacao", _codigoOperacao);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoValorNota", _codigoLancamentoAutomaticoValorNota);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoValorISS", _codigoLancamentoAutomaticoValorISS);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoValorMaterial", _codigoLancamentoAutomaticoValorMaterial);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoValorIRRF", _codigoLancamentoAutomaticoValorIRRF);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoINSSRetido", _codigoLancamentoAutomaticoINSSRetido);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoISSRetido", _codigoLancamentoAutomaticoISSRetido);
      cm.Parameters.AddWithValue("@CodigoLancAutomaticoValorCSLL", _codigoLancAutomaticoValorCSLL);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoValorCOFINS", _codigoLancamentoAutomaticoValorCOFINS);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoValorPIS", _codigoLancamentoAutomaticoValorPIS);
      cm.Parameters.AddWithValue("@CodigoLancamentoAutomaticoSubempreitada", _codigoLancamentoAutomaticoSubempreitada);
      cm.Parameters.AddWithValue("@UtilizarIntegracao", _utilizarIntegracao);
      cm.Parameters.AddWithValue("@UrlAcessoWebservice", _urlAcessoWebservice);
      cm.Parameters.AddWithValue("@AplicacaoNome", _aplicacaoNome);
      cm.Parameters.AddWithValue("@AplicacaoIdentificador", _aplicacaoIdentificador);
      cm.Parameters.AddWithValue("@AplicacaoUsuario", _aplicacaoUsuario);
      cm.Parameters.AddWithValue("@AplicacaoSenha", _aplicacaoSenha);
      cm.Parameters.AddWithValue("@CadastrarBairro", _cadastrarBairro);
      cm.Parameters.AddWithValue("@CadastrarCidade", _cadastrarCidade);
      cm.Parameters.AddWithValue("@NotificacaoEmail", _notificacaoEmail);
      cm.Parameters.AddWithValue("@NotificacaoTentativasNumero", _notificacaoTentativasNumero);
      cm.Parameters.AddWithValue("@NotificacaoDias", _notificacaoDias);
      cm.Parameters.AddWithValue("@UltimaNotificacao", _ultimaNotificacao.DBValue);
      cm.Parameters.AddWithValue("@IntegrarDadosIntervaloMinutos", _integrarDadosIntervaloMinutos);
      cm.Parameters.AddWithValue("@PermitirIntegrarSemNotaFiscal", _permitirIntegrarSemNotaFiscal);
      cm.Parameters.AddWithValue("@AtualizarContato", _atualizarContato);
      cm.Parameters.AddWithValue("@ConexaoTimeout", _conexaoTimeout);
      cm.Parameters.AddWithValue("@RotinaAutomaticaEmExecucaoSivWin", _rotinaAutomaticaEmExecucaoSivWin);
      cm.Parameters.AddWithValue("@RotinaAutomaticaEmExecucaoSivpp", _rotinaAutomaticaEmExecucaoSivpp);
      cm.Parameters.AddWithValue("@HabilitarLogConsulta", _habilitarLogConsulta);
      cm.Parameters.AddWithValue("@HabilitarLogCadastro", _habilitarLogCadastro);
      cm.Parameters.AddWithValue("@StatusNotaFiscalEletronica", _statusNotaFiscalEletronica);
      cm.Parameters.AddWithValue("@TipoLogradouroIdentificador", _tipoLogradouroIdentificador);
      cm.Parameters.AddWithValue("@NaturezaLancamentoIdentificadorSivWin", _naturezaLancamentoIdentificadorSivWin);
      cm.Parameters.AddWithValue("@NaturezaLancamentoIdentificadorSivpp", _naturezaLancamentoIdentificadorSivpp);
    }
    #endregion

    #region "Update Children" 

    private void UpdateChildren(SqlConnection cn)
    {
    }
    #endregion

    #region "Delete"

    /// <summary>
    /// Called when an object that was marked for deletion is saved. It forwards its own id to the
    /// same path used by the static Delete.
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

    /// <summary>
    /// Deletes by id only. An error in the procedure, such as a constraint violation, goes through
    /// CheckDataBaseRules.
    /// </summary>
    private void ExecuteDelete(SqlConnection cn, Criteria criteria)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = System.Data.CommandType.StoredProcedure;
        cm.CommandText = "SIVPP_Parametros_AlterData_Delete";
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

    /// <summary>
    /// Only forwards to the base Save. CSLA returns the saved object as a new instance, which is
    /// why TrySave reassigns its ref argument.
    /// </summary>
    public override ParametroAlterData Save()
    {
      return base.Save();
    }

    /// <summary>
    /// Turns database errors into messages for the user and always ends by throwing. A constraint
    /// name found in the message maps to a resource text, a user-raised error passes its own text
    /// on, and anything else is rethrown as it is.
    /// </summary>
    private void CheckDataBaseRules(SqlException ex)
    {
      // Matches by a substring of the message text, so this branch depends on the constraint name
      // appearing in the SQL Server error text.
      if (ex.Message.Contains("FK_SIVPP_Parametros_AlterData_Principal_UnidadesOrganizacionais"))
        throw new DatabaseValidationException(MensagemRestricao.FK_SIVPP_Parametros_AlterData_Principal_Empresas);
      else if (ex.Number == 50000)
        throw new DatabaseValidationException(ex.Message);
      else
        throw ex;
    }

    #endregion

    #region "Try Logic"

    /// <summary>
    /// Obtém uma instância de ParametroAlterData e retorna uma mensagem se houver algum erro.
    /// </summary>
    /// <param name="id">Identificador</param>
    /// <param name="businessObject">Instância de ParametroAlterData passado por referência</param>
    /// <param name="verificarHasData">Verifica se a busca no banco trouxe registros, caso falso não lança mensagem se não houver registros.</param>
    /// <returns>Mensagem de erro ou vazio se não houver erros</returns>
    public static Mensagem TryGet(Guid id, out ParametroAlterData businessObject, bool verificarHasData)
    {
      // An empty Mensagem signals success. On any failure the out parameter stays null and the
      // returned Mensagem holds the error.
      Mensagem mensagemErro = new Mensagem();
      businessObject = null;

      try
      {
        businessObject = Get(id);
      }
      catch (Exception ex)
      {
        // Every exception from Get is handled here, including RowNotFoundException when the id has
        // no row. The returned message is whatever CatchGetBlock puts into it.
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
        return mensagemErro;
      }

      // HasData comes from the base class. With verificarHasData false, an object that has no data
      // is returned with an empty Mensagem.
      if ((verificarHasData == true) && (businessObject.HasData == false))
      {
        // The not-found message is formatted with the class name, ParametroAlterData.
        mensagemErro = new Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
        return mensagemErro;
      }
      return mensagemErro;
    }
    /// <summary>
    /// The short overload always asks for the HasData check.
    /// </summary>
    public static Mensagem TryGet(Guid id, out ParametroAlterData businessObject)
    {
      return TryGet(id, out businessObject, true);
    }

    /// <summary>
    /// Unlike TryGet, this does not return early. The out parameter is null whenever New throws,
    /// and the Mensagem filled by CatchNewBlock is returned.
    /// </summary>
    public static Mensagem TryNew(Guid empresaId, out ParametroAlterData businessObject)
    {
      Mensagem mensagemErro = new Mensagem();
      businessObject = null;

      try
      {
        businessObject = New(empresaId);
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagemErro);
      }
      return mensagemErro;
    }

    /// <summary>
    /// Returns an empty Mensagem after a successful delete; otherwise it returns the Mensagem
    /// filled by CatchDeleteBlock.
    /// </summary>
    public static Mensagem TryDelete(Guid id)
    {
      Mensagem mensagemErro = new Mensagem();

      try
      {
        Delete(id);
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagemErro);
      }
      return mensagemErro;
    }

    /// <summary>
    /// The object is passed by ref because a successful Save returns a different instance, which
    /// replaces the caller's reference.
    /// </summary>
    public static Mensagem TrySave(ref ParametroAlterData businessObject)
    {
      Mensagem mensagemErro = new Mensagem();

      try
      {
        // The null check throws inside its own try so that the stack trace of the
        // ArgumentNullException can be formatted into the returned message.
        if (businessObject == null)
          throw new ArgumentNullException("businessObject");
      }
      catch (Exception ex)
      {
        mensagemErro = new Mensagem(string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
        return mensagemErro;
      }

      try
      {
        // An invalid object never reaches the database. The message lists the text of
        // BrokenRulesCollection, and the caller's object is left unchanged.
        if (businessObject.IsValid == false)
        {
          mensagemErro = new Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
          return mensagemErro;
        }

        // Commits the pending edit before saving. If Save throws, businessObject still refers to
        // the instance from before the call, and the error comes back through CatchSaveBlock.
        businessObject.ApplyEdit();
        businessObject = businessObject.Save();
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagemErro);
      }
      return mensagemErro;
    }
    #endregion
  }
}
