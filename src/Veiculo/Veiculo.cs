/*
 * Holds the vehicle record attached to a service order as a CSLA editable business object, and
 * uses the service order id as its identity. The static New, Get and Delete factories go through
 * the data portal to the DataPortal_* methods, which call the SIVPP_Veiculos_* stored procedures
 * on a connection opened per call. On creation the object is pre-filled from the last record found
 * by plate, or by chassi when there is no plate, and a vehicle without a plate gets the
 * VerificaCarro0 flag, which lifts the plate and Renavam requirements. Text setters trim input,
 * mark the object dirty and rerun validation, and several rules apply only when the order has CIV
 * items. Cargo capacity is kept as PBT minus tara, and SQL errors on save become
 * DatabaseValidationException messages.
 */
using System;
using System.Text;
using Csla.Validation;
using Talberia;
using TalberiaCsla;
using SIVPP_Mensagens.ResourcesFile;
using System.Data;
using System.Data.SqlClient;
using PrincipalLibrary.Historicos;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using System.ComponentModel;
using Csla;
using Csla.Data;
using PrincipalLibrary.Contatos;

namespace SIVPP.Library.Veiculo
{
    /// <summary>
    /// Serializable so the CSLA data portal and object cloning can move instances across
    /// boundaries.
    /// </summary>
    [Serializable]
    public class Veiculo : HistoricoBusinessBase<Veiculo>
    {
        #region Atributos para propriedades -- Gerado pelo assistente de criacao de classes

        /// <summary>
        /// Company id, set only by DataPortal_Create and FetchObject because the property has no
        /// setter; it is sent unchanged on insert and update.
        /// </summary>
        private Guid _principal_EmpresasId = Guid.Empty;

        /// <summary>
        /// Service order id, used in several roles: it is the identity returned by GetIdValue, the
        /// key for fetch and delete, and the order whose CIV items decide the conditional rules.
        /// </summary>
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;

        private Guid _principal_ContatosProprietarioId = Guid.Empty;

        /// <summary>
        /// Guid.Empty means no species or type was chosen; insert and update send that as a
        /// database NULL, and SafeDataReader reads NULL back as Guid.Empty.
        /// </summary>
        private Guid _sIVPP_EspeciesTiposVeiculoId = Guid.Empty;

        /// <summary>
        /// Derived text kept in step with the species id by ObterEspecieTipoNome, or copied from
        /// the looked-up vehicle on creation; it has no setter and is never sent to the database.
        /// </summary>
        private string _especieTipoVeiculoDescricao = string.Empty;

        private string _carrocariaDescricao = string.Empty;

        private int _anoFabricacao = 0;

        private int _anoModelo = 0;

        /// <summary>
        /// Raw Renavam. The Renavam getter may show a placeholder instead, but insert and update
        /// always send this field.
        /// </summary>
        private string _renavam = string.Empty;

        private string _marcaModeloVersao = string.Empty;

        /// <summary>
        /// Potencia and Cilindradas are text so that 'NA' or 'ND' can be stored besides numbers;
        /// the default "0" passes their numeric rules.
        /// </summary>
        private string _potencia = "0";

        private string _cilindradas = "0";

        private string _corDescricao = string.Empty;

        private string _combustivelDescricao = string.Empty;

        private string _placa = string.Empty;

        private string _notaFiscalVeiculoNumero = string.Empty;

        private string _chassi = string.Empty;

        private string _municipio = string.Empty;

        private string _uF = string.Empty;

        private double _capacidadePassageiro = 0;

        /// <summary>
        /// Derived value: reading CapacidadeCarga, or changing Tara or Pbt, resets it to Pbt minus
        /// Tara.
        /// </summary>
        private double _capacidadeCarga = 0;

        private double _tara = 0;

        private double _pbt = 0;

        private double _cmt = 0;

        private int _chassiTipoRemarcacao = 0;

        private string _tipoMontagem = string.Empty;

        private int _numeroEixos = 0;

        private string _numeroEixosAuxiliar = string.Empty;

        /// <summary>
        /// Stored as NULL when false and as 1 when true; see AddInsertParameters.
        /// </summary>
        private bool _chassiRemarcado = false;

        /// <summary>
        /// When true the vehicle has no plate yet: Placa and Renavam stop being required and the
        /// Renavam getter returns a fixed placeholder.
        /// </summary>
        private bool _verificaCarro0 = false;

        /// <summary>
        /// Limited to 11 characters by a common rule.
        /// </summary>
        private string _cronotacografo = string.Empty;
        #endregion

        #region Atributos de propriedade

        /// <summary>
        /// Get e Set para propriedade Principal_EmpresaId
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        [NotNotifyPropertyChange]
        public System.Guid Principal_EmpresasId
        {
            // Read-only from outside; the value comes only from the creation criteria or the
            // fetched row.
            get { return _principal_EmpresasId; }
        }

        /// <summary>
        /// Get e Set para propriedade SIVPP_OrdensServicoId
        /// </summary>
        [NotNotifyPropertyChange]
        public System.Guid SIVPP_OrdensServicoId
        {
            // No setter, so the service order link stays fixed once the object is created or
            // fetched, which keeps the identity from GetIdValue stable.
            get { return _sIVPP_OrdensServicoId; }
        }

        /// <summary>
        /// Get e Set para propriedade Principal_ContatosProprietarioId
        /// </summary>
        [NotNotifyPropertyChange]
        public System.Guid Principal_ContatosProprietarioId
        {
            get { return _principal_ContatosProprietarioId; }
            set
            {
                // The equality test keeps a repeated assignment of the same owner from marking the
                // object dirty.
                if (!_principal_ContatosProprietarioId.Equals(value))
                {
                    _principal_ContatosProprietarioId = value;
                    PropertyHasChanged("Principal_ContatosProprietarioId");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade SIVPP_EspecieTipoVeiculoId
        /// </summary>
        [NotNotifyPropertyChange]
        public System.Guid SIVPP_EspeciesTiposVeiculoId
        {
            get { return _sIVPP_EspeciesTiposVeiculoId; }
            set
            {
                if (!_sIVPP_EspeciesTiposVeiculoId.Equals(value))
                {
                    _sIVPP_EspeciesTiposVeiculoId = value;
                    // The description is refreshed before PropertyHasChanged, so views notified of
                    // the change already see the matching EspecieTipoVeiculoDescricao.
                    ObterEspecieTipoNome();
                    PropertyHasChanged("SIVPP_EspeciesTiposVeiculoId");
                }
            }
        }

        /// <summary>
        /// Descricao da Especie Tipo Veiculo
        /// </summary>
        public string EspecieTipoVeiculoDescricao
        {
            // Changes only through the species id setter, the fetch or the creation lookup, so it
            // raises no change notification of its own.
            get { return _especieTipoVeiculoDescricao; }            
        }

        /// <summary>
        /// Get e Set para propriedade CarrocariaDescricao
        /// </summary>
        public string CarrocariaDescricao
        {
            get { return _carrocariaDescricao; }
            set
            {
                // Null becomes empty and surrounding spaces are dropped before the comparison, so
                // assigning "  ABC " after "ABC" is no change and does not mark the object dirty.
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_carrocariaDescricao.Equals(value))
                {
                    _carrocariaDescricao = value;
                    PropertyHasChanged("CarrocariaDescricao");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade Renavam
        /// </summary>
        public string Renavam
        {
            get 
            {
                // A vehicle flagged VerificaCarro0 shows the fixed text "AGD-REN" instead of the
                // stored number. The common max-length rule sees this getter value, 7 characters
                // and within its 11 limit, while _renavam is what gets saved.
                if (_verificaCarro0)
                {
                    return "AGD-REN";
                }
                else
                {
                    return _renavam;
                }
            }
            set
            {
                // If a bound control writes the displayed placeholder back, it is trimmed and
                // stored here like any other text.
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_renavam.Equals(value))
                {
                    _renavam = value;
                    PropertyHasChanged("Renavam");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade MarcaModeloVersao
        /// </summary>
        public string MarcaModeloVersao
        {
            get { return _marcaModeloVersao; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_marcaModeloVersao.Equals(value))
                {
                    _marcaModeloVersao = value;
                    PropertyHasChanged("MarcaModeloVersao");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade Potencia
        /// </summary>
        public string Potencia
        {
            get { return _potencia; }
            set
            {
                // Unlike the other text setters there is no null guard or trim, so the text is
                // stored exactly as given and then judged by PotenciaRules.
                if (!_potencia.Equals(value))
                {
                    _potencia = value;
                    PropertyHasChanged("Potencia");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade Cilindradas
        /// </summary>
        public string Cilindradas
        {
            get { return _cilindradas; }
            set
            {
                // Stored untrimmed, as Potencia is; CilindradasRules accepts numbers or NA/ND.
                if (!_cilindradas.Equals(value))
                {
                    _cilindradas = value;
                    PropertyHasChanged("Cilindradas");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade CorDescricao
        /// </summary>
        public string CorDescricao
        {
            get { return _corDescricao; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_corDescricao.Equals(value))
                {
                    _corDescricao = value;
                    PropertyHasChanged("CorDescricao");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade CombustivelDescricao
        /// </summary>
        public string CombustivelDescricao
        {
            get { return _combustivelDescricao; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_combustivelDescricao.Equals(value))
                {
                    _combustivelDescricao = value;
                    PropertyHasChanged("CombustivelDescricao");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade Placa
        /// </summary>
        public string Placa
        {
            get { return _placa; }
            set
            {
                if (value == null) value = string.Empty;
                // Trimmed before the 7-character limit from AddCommonRules is applied.
                value = value.Trim();

                if (!_placa.Equals(value))
                {
                    _placa = value;
                    PropertyHasChanged("Placa");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade NotaFiscalVeiculoNumero
        /// </summary>
        public string NotaFiscalVeiculoNumero
        {
            get { return _notaFiscalVeiculoNumero; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_notaFiscalVeiculoNumero.Equals(value))
                {
                    _notaFiscalVeiculoNumero = value;
                    PropertyHasChanged("NotaFiscalVeiculoNumero");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade Chassi
        /// </summary>
        public string Chassi
        {
            get { return _chassi; }
            set
            {
                if (value == null) value = string.Empty;
                // Chassi is required by a common rule whatever VerificaCarro0 says, and it is
                // limited to 17 characters.
                value = value.Trim();

                if (!_chassi.Equals(value))
                {
                    _chassi = value;
                    PropertyHasChanged("Chassi");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade Municipio
        /// </summary>
        public string Municipio
        {
            get { return _municipio; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_municipio.Equals(value))
                {
                    _municipio = value;
                    PropertyHasChanged("Municipio");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade UF
        /// </summary>
        public string UF
        {
            get { return _uF; }
            set
            {
                // Trimmed; UF has a 2-character limit and is also required when the order has CIV
                // items.
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_uF.Equals(value))
                {
                    _uF = value;
                    PropertyHasChanged("UF");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade AnoFabricacao
        /// </summary>
        public int AnoFabricacao
        {
            get { return _anoFabricacao; }
            set
            {
                // 0 means the year was not given. VerificaCampoAnoFabricacaoRules accepts 0, but
                // VerificaTipoOSAnoFabricacaoRules rejects it when the order has CIV items.
                if (!_anoFabricacao.Equals(value))
                {
                    _anoFabricacao = value;
                    PropertyHasChanged("AnoFabricacao");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade AnoModelo
        /// </summary>
        public int AnoModelo
        {
            get { return _anoModelo; }
            set
            {
                if (!_anoModelo.Equals(value))
                {
                    _anoModelo = value;
                    PropertyHasChanged("AnoModelo");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade CapacidadePassageiro
        /// </summary>
        public double CapacidadePassageiro
        {
            get { return _capacidadePassageiro; }
            set
            {
                if (!_capacidadePassageiro.Equals(value))
                {
                    _capacidadePassageiro = value;
                    PropertyHasChanged("CapacidadePassageiro");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade CapacidadeCarga
        /// </summary>
        public double CapacidadeCarga
        {
            get
            {
                // Each read first resets the stored value to Pbt minus Tara through the setter. If
                // a fetched 2000 sits with Pbt 3500 and Tara 1200, this read changes it to 2300
                // and raises PropertyHasChanged, which marks the object dirty.
                RecalculaCapacidadeCarga();
                return _capacidadeCarga;
            }
            set
            {
                if (!_capacidadeCarga.Equals(value))
                {
                    // A direct assignment is possible, but any later read, or any change of Tara
                    // or Pbt, replaces it with the derived value.
                    _capacidadeCarga = value;
                    PropertyHasChanged("CapacidadeCarga");
                }
            }
        }
        
        /// <summary>
        /// Variavel que recebe a capacidade de carga para aparecer na tela
        /// </summary>
        public string CapacidadeCargaString
        {
            // Formats with two decimals in the current culture, so 2300 shows as 2.300,00 under
            // pt-BR. Reading it also triggers the recalculation in CapacidadeCarga.
            get { return CapacidadeCarga.ToString("N2"); }
        }

        /// <summary>
        /// Get e Set para propriedade Tara
        /// </summary>
        public double Tara
        {
            get { return _tara; }
            set
            {
                if (!_tara.Equals(value))
                {
                    _tara = value;
                    PropertyHasChanged("Tara");
                    // Recalculating after the Tara notification makes the capacity notification
                    // follow it; with Pbt 3500 and a new Tara of 1500 the capacity becomes 2000.
                    RecalculaCapacidadeCarga();
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade Pbt
        /// </summary>
        public double Pbt
        {
            get { return _pbt; }
            set
            {
                if (!_pbt.Equals(value))
                {
                    _pbt = value;
                    PropertyHasChanged("Pbt");
                    // Same recalculation as for Tara. The dependency registered in
                    // AddInstanceBusinessRules also reruns the Tara rules, so VerificaPbtMaiorTara
                    // reflects the new PBT.
                    RecalculaCapacidadeCarga();
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade Cmt
        /// </summary>
        public double Cmt
        {
            get { return _cmt; }
            set
            {
                if (!_cmt.Equals(value))
                {
                    _cmt = value;
                    // Cmt takes no part in the capacity calculation; its only check is the
                    // 99.999,99 limit.
                    PropertyHasChanged("Cmt");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade ChassiTipoRemacaracao
        /// </summary>
        public int ChassiTipoRemarcacao
        {
            get { return _chassiTipoRemarcacao; }
            set
            {
                if (!_chassiTipoRemarcacao.Equals(value))
                {
                    _chassiTipoRemarcacao = value;
                    PropertyHasChanged("ChassiTipoRemarcacao");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade TipoMontagem
        /// </summary>
        public string TipoMontagem
        {
            get { return _tipoMontagem; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_tipoMontagem.Equals(value))
                {
                    _tipoMontagem = value;
                    PropertyHasChanged("TipoMontagem");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade NumeroEixos
        /// </summary>
        public int NumeroEixos
        {
            get { return _numeroEixos; }
            set
            {
                if (!_numeroEixos.Equals(value))
                {
                    _numeroEixos = value;
                    PropertyHasChanged("NumeroEixos");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade NumeroEixosAuxiliar
        /// </summary>
        public string NumeroEixosAuxiliar
        {
            get { return _numeroEixosAuxiliar; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_numeroEixosAuxiliar.Equals(value))
                {
                    _numeroEixosAuxiliar = value;
                    PropertyHasChanged("NumeroEixosAuxiliar");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade ChassiRemarcado
        /// </summary>
        public bool ChassiRemarcado
        {
            get { return _chassiRemarcado; }
            set
            {
                if (!_chassiRemarcado.Equals(value))
                {
                    _chassiRemarcado = value;
                    PropertyHasChanged("ChassiRemarcado");
                }
            }
        }

        /// <summary>
        /// Get e Set para propriedade VerificaCarro0
        /// </summary>
        public bool VerificaCarro0
        {
            // A change here reruns the Placa and Renavam rules through the dependent properties
            // registered during rule setup.
            get { return _verificaCarro0; }
            set
            {
                if (!_verificaCarro0.Equals(value))
                {
                    _verificaCarro0 = value;
                    PropertyHasChanged("VerificaCarro0");
                }
            }
        }

        /// <summary>
        /// Get para propriedade BloqueiaCampoPlaca
        /// </summary>
        public bool BloqueiaCampoPlaca
        {
            get
            {
                // True whenever VerificaCarro0 is false, so the value is simply its negation; it
                // has no setter and raises no change notification of its own.
                if (_verificaCarro0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }            
        }

        /// <summary>
        /// Get e Set para propriedade Cronotacografo
        /// </summary>
        public string Cronotacografo
        {
            get { return _cronotacografo; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_cronotacografo.Equals(value))
                {
                    _cronotacografo = value;
                    PropertyHasChanged("Cronotacografo");
                }
            }
        }

        #endregion

        #region Metodos da Classe

        /// <summary>
        /// This is the identity value CSLA asks for. Here it is the service order id, so a vehicle
        /// is identified by its order and not by plate or chassi.
        /// </summary>
        protected override object GetIdValue()
        {
            return _sIVPP_OrdensServicoId;
        }

        /// <summary>
        /// Goes through the CapacidadeCarga setter, so a real change raises PropertyHasChanged and
        /// marks the object dirty. The setter does not call back here, so the property getter and
        /// this method do not recurse.
        /// </summary>
        private void RecalculaCapacidadeCarga()
        {
            CapacidadeCarga = Pbt - Tara;
        }
        /// <summary>
        /// Registered per instance because these handlers read this object's fields directly and
        /// ignore the target argument. The CIV-dependent handlers query the order's items every
        /// time they run.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            base.AddInstanceBusinessRules();
            // The four year rules work in pairs: a non-zero year must have 4 digits, and when the
            // order has CIV items a single-digit year, including 0, is rejected.
            ValidationRules.AddInstanceRule(new RuleHandler(VerificaCampoAnoFabricacaoRules), "AnoFabricacao");
            ValidationRules.AddInstanceRule(new RuleHandler(VerificaCampoAnoModeloRules), "AnoModelo");
            ValidationRules.AddInstanceRule(new RuleHandler(VerificaTipoOSAnoFabricacaoRules), "AnoFabricacao");
            ValidationRules.AddInstanceRule(new RuleHandler(VerificaTipoOSAnoModeloRules), "AnoModelo");
            ValidationRules.AddInstanceRule(new RuleHandler(VerificaRenavamRules), "Renavam");
            ValidationRules.AddInstanceRule(new RuleHandler(VerificaPlacaRules), "Placa");
            ValidationRules.AddInstanceRule(new RuleHandler(VerificaCorRules), "CorDescricao");
            ValidationRules.AddInstanceRule(new RuleHandler(VerificarMunicipioRules), "Municipio");
            ValidationRules.AddInstanceRule(new RuleHandler(VerificarUFRules), "UF");
            // Tara carries two rules. The bidirectional dependency below reruns them when Pbt
            // changes and reruns the Pbt rule when Tara changes, so a PBT below the tara is
            // flagged whichever field was edited last.
            ValidationRules.AddInstanceRule(new RuleHandler(VerificarMaxTara), "Tara");
            ValidationRules.AddInstanceRule(new RuleHandler(VerificaPbtMaiorTara), "Tara");
            ValidationRules.AddDependantProperty("Tara", "Pbt", true);
            ValidationRules.AddInstanceRule(new RuleHandler(VerificarMaxCMT), "Cmt");
            ValidationRules.AddInstanceRule(new RuleHandler(VerificarMaxPBT), "Pbt");
            ValidationRules.AddInstanceRule(new RuleHandler(CilindradasRules), "Cilindradas");
            ValidationRules.AddInstanceRule(new RuleHandler(PotenciaRules), "Potencia");
            // Toggling VerificaCarro0 reruns the Renavam rules, which exempt flagged vehicles.
            ValidationRules.AddDependantProperty("VerificaCarro0", "Renavam", false);
        }

        private bool CilindradasRules(object target, RuleArgs e)
        {
            try
            {
                Convert.ToDouble(_cilindradas);
                return true;
            }
            catch
            {
                // ToUpper makes the NA/ND test case-insensitive; the parse exception is discarded
                // and only the rule message is reported.
                if (_cilindradas.ToUpper().Equals("ND") || _cilindradas.ToUpper().Equals("NA"))
                {
                    return true;
                }
                e.Description = "O campo 'Cilindradas' aceita apenas números ou os valores 'NA' ou 'ND'!";
                return false;
            }

        }

        /// <summary>
        /// Same check as CilindradasRules, applied to Potencia.
        /// </summary>
        private bool PotenciaRules(object target, RuleArgs e)
        {
            try
            {
                Convert.ToDouble(_potencia);
                return true;
            }
            catch
            {
                if (_potencia.ToUpper().Equals("ND") || _potencia.ToUpper().Equals("NA"))
                {
                    return true;
                }
                e.Description = "O campo 'Potencia' aceita apenas números ou os valores 'NA' ou 'ND'!";
                return false;
            }

        }

        /// <summary>
        /// Equal values pass, so Tara 3500 with Pbt 3500 is valid and Tara 3600 with Pbt 3500 is
        /// not. Both start at 0, so a fresh object passes until one of them is set.
        /// </summary>
        private bool VerificaPbtMaiorTara(Object target, RuleArgs e)
        {
            if (Tara > Pbt)
            {
                e.Description = "O campo Tara não pode ser maior que o campo PBT";
                return false;
            }
            return true;
        }

        private bool VerificaCampoAnoFabricacaoRules(object target, RuleArgs e)
        {
            // 0 counts as not given and passes. Any other value must print as at least 4
            // characters, so 98 fails and 1998 passes.
            if (AnoFabricacao != 0 && AnoFabricacao.ToString().Length < 4)
            {
                e.Description = "Favor inserir ano com 4 dígitos";
                return false;
            }
            return true;
        }

        private bool VerificaCampoAnoModeloRules(object target, RuleArgs e)
        {
            // Same 4-digit check, applied to AnoModelo.
            if (AnoModelo != 0 && AnoModelo.ToString().Length < 4)
            {
                e.Description = "Favor inserir ano com 4 dígitos";
                return false;
            }
            return true;
        }

        private bool VerificaRenavamRules(object target, RuleArgs e)
        {
            // Vehicles flagged VerificaCarro0 are exempt; the rest need a Renavam that is
            // non-empty after the setter's trimming.
            if (!VerificaCarro0 && String.IsNullOrEmpty(Renavam))
            {
                e.Description = "O campo 'Renavam' é obrigatório";
                return false;
            }
            return true;
        }

        private bool VerificaPlacaRules(object target, RuleArgs e)
        {
            // Emptiness is judged on the text returned by MaskedString.RemoveMask, the same test
            // PreencherDadosVeiculo uses to detect the no-plate case.
            if (!VerificaCarro0 && String.IsNullOrEmpty(MaskedString.RemoveMask(Placa)))
            {
                e.Description = "O campo 'Placa' é obrigatório";
                return false;
            }
            return true;
        }

        private bool VerificaTipoOSAnoFabricacaoRules(object target, RuleArgs e)
        {
            // The order's CIV items are looked up on every run, and the year is required only when
            // at least one exists. A one-character year means 0 to 9, so the default 0 fails here
            // even though VerificaCampoAnoFabricacaoRules accepts it.
            if (OrdemServicoItemViewListInfo.GetByOrdemServicoId(_sIVPP_OrdensServicoId, SIVPP.Library.Listas.TipoServicoGarrariaEnum.CIV).Count > 0)
            {
                if (AnoFabricacao.ToString().Length == 1)
                {
                    e.Description = "O campo 'Ano Fabricação' é obrigatório";
                    return false;
                }
            }

            return true;
        }

        private bool VerificaTipoOSAnoModeloRules(object target, RuleArgs e)
        {
            // Same CIV-conditioned requirement, applied to AnoModelo.
            if (OrdemServicoItemViewListInfo.GetByOrdemServicoId(_sIVPP_OrdensServicoId, SIVPP.Library.Listas.TipoServicoGarrariaEnum.CIV).Count > 0)
            {
                if (AnoModelo.ToString().Length == 1)
                {
                    e.Description = "O campo 'Ano Modelo' é obrigatório";
                    return false;
                }
            }
            return true;
        }

        private bool VerificaCorRules(object target, RuleArgs e)
        {
            // Colour becomes required only when the order has CIV items. The query is evaluated
            // before the emptiness test, so it runs even when a colour is already filled in.
            if (OrdemServicoItemViewListInfo.GetByOrdemServicoId(_sIVPP_OrdensServicoId, SIVPP.Library.Listas.TipoServicoGarrariaEnum.CIV).Count > 0 && string.IsNullOrEmpty(_corDescricao))
            {
                e.Description = "O campo 'Cor' é obrigatório";
                return false;
            }

            return true;
        }

        private bool VerificarMunicipioRules(object target, RuleArgs e)
        {
            // Municipio follows the same CIV-conditioned rule as colour.
            if (OrdemServicoItemViewListInfo.GetByOrdemServicoId(_sIVPP_OrdensServicoId, SIVPP.Library.Listas.TipoServicoGarrariaEnum.CIV).Count > 0 && string.IsNullOrEmpty(Municipio))
            {
                e.Description = "O campo 'Município' é obrigatório";
                return false;
            }
            return true;
        }

        private bool VerificarMaxTara(object target, RuleArgs e)
        {
            // The limit text is parsed with the current culture, so where the comma is the decimal
            // separator it reads as 99999.99, matching the message. The test is strictly greater,
            // so the limit value itself passes.
            if (_tara > Double.Parse("99999,99"))
            {
                e.Description = "O campo 'Tara' possui valor máximo de 99.999,99";
                return false;
            }
            return true;
        }

        private bool VerificarMaxPBT(object target, RuleArgs e)
        {
            // Same upper limit as Tara, applied to PBT.
            if (_pbt > Double.Parse("99999,99"))
            {
                e.Description = "O campo 'PBT' possui valor máximo de 99.999,99";
                return false;
            }
            return true;
        }

        private bool VerificarMaxCMT(object target, RuleArgs e)
        {
            // Same upper limit, applied to CMT.
            if (_cmt > Double.Parse("99999,99"))
            {
                e.Description = "O campo 'CMT' possui valor máximo de 99.999,99";
                return false;
            }
            return true;
        }

        private bool VerificarUFRules(object target, RuleArgs e)
        {
            // UF is required under the same CIV condition; its 2-character limit is a separate
            // common rule.
            if (OrdemServicoItemViewListInfo.GetByOrdemServicoId(_sIVPP_OrdensServicoId, SIVPP.Library.Listas.TipoServicoGarrariaEnum.CIV).Count > 0 && string.IsNullOrEmpty(_uF))
            {
                e.Description = "O campo 'UF' é obrigatório";
                return false;
            }
            return true;
        }

      
        /// <summary>
        /// Adiciona as regras customizadas
        /// </summary>
        private void AddCustomRules()
        {
            //não tem regra customizada
        }

        /// <summary>
        /// Adiciona as regras comuns
        /// </summary>
        private void AddCommonRules()
        {
            // CommonRules read each property through reflection, so the limits apply to getter
            // values. The Renavam of a flagged vehicle is therefore checked as the 7-character
            // placeholder.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Renavam", 11, "Renavam excedeu 11 caracteres"));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Placa", 7, "Placa excedeu 7 caracteres"));
            ValidationRules.AddRule(CommonRules.StringRequired, "Chassi", "O campo 'Chassi' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Chassi", 17, "Chassi excedeu 17 caracteres"));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("MarcaModeloVersao", 50, "Marca/Modelo/Versão excedeu 50 caracteres"));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Municipio", 50, "Município excedeu 50 caracteres"));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NotaFiscalVeiculoNumero", 50, "Nota fiscal excedeu 50 caracteres"));
            // No custom message is given, so CSLA's default max-length text is used.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("UF", 2));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Potencia", 10, "Potencia excedeu 10 caracteres"));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Cilindradas", 10, "Cilindradas excedeu 10 caracteres"));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TipoMontagem", 50, "Tipo montagem excedeu 50 caracteres"));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NumeroEixosAuxiliar", 20, "Número do eixo auxiliar excedeu 20 caracteres"));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Cronotacografo", 11, "Cronotacógrafo excedeu 11 caracteres"));
            // These dependencies rerun the Placa and Renavam rules whenever VerificaCarro0
            // changes, because both rules exempt flagged vehicles.
            ValidationRules.AddDependantProperty("VerificaCarro0", "Placa");
            ValidationRules.AddDependantProperty("VerificaCarro0", "Renavam");
        }

        /// <summary>
        /// Define as regras de validação para um novo objeto
        /// </summary>
        protected override void AddBusinessRules()
        {
            //regras comuns
            AddCommonRules();

            //regras customizadas
            AddCustomRules();
        }

        /// <summary>
        /// Apenas usuários autorizados podem buscar dados de um registro existente
        /// </summary>
        /// <returns>booleano</returns>
        public static bool CanGetObject()
        {
            // Role check against the current CSLA principal. No method in this class calls these
            // static checks, so callers have to apply them before New, Get, Save or Delete.
            return ApplicationContext.User.IsInRole("VeiculoViewGroup");
        }

        /// <summary>
        /// Apenas usuários autorizados podem adicionar um registro novo
        /// </summary>
        /// <returns>Booleano</returns>
        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("VeiculoAddGroup");
        }

        /// <summary>
        /// Apenas usuários autorizados podem alterar os dados de um registro existente
        /// </summary>
        /// <returns>Booleano</returns>
        public static bool CanEditObject()
        {
            return ApplicationContext.User.IsInRole("VeiculoEditGroup");
        }

        /// <summary>
        /// Apenas usuários autorizados podem excluir um registro
        /// </summary>
        /// <returns>Booleano</returns>
        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("VeiculoDeleteGroup");
        }

        //Equipamentos
        /// <summary>
        /// Apenas usuários autorizados podem buscar dados de um registro existente
        /// </summary>
        /// <returns>booleano</returns>
        public static bool EquipamentoCanGetObject()
        {
            // The equipment checks use their own roles but follow the same pattern as the vehicle
            // checks.
            return ApplicationContext.User.IsInRole("EquipamentoViewGroup");
        }

        /// <summary>
        /// Apenas usuários autorizados podem adicionar um registro novo
        /// </summary>
        /// <returns>Booleano</returns>
        public static bool EquipamentoCanAddObject()
        {
            return ApplicationContext.User.IsInRole("EquipamentoAddGroup");
        }

        /// <summary>
        /// Apenas usuários autorizados podem alterar os dados de um registro existente
        /// </summary>
        /// <returns>Booleano</returns>
        public static bool EquipamentoCanEditObject()
        {
            return ApplicationContext.User.IsInRole("EquipamentoEditGroup");
        }

        /// <summary>
        /// Apenas usuários autorizados podem excluir um registro
        /// </summary>
        /// <returns>Booleano</returns>
        public static bool EquipamentoCanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("EquipamentoDeleteGroup");
        }

        #endregion

        #region Construtores internos e estaticos para criar uma nova instancia

        /// <summary>
        /// Construtor default do business object protegido para que só se possa criar novas instancias atraves dos metodos "New" e "Get"
        /// </summary>
        protected Veiculo() { /* Force use of Factory Methods */}

        /// <summary>
        /// Metodo estatico para criar uma nova instancia do objeto
        /// </summary>
        /// <returns>instancia create</returns>
        public static Veiculo New(Guid empresaId, Guid ordemServicoId, Guid proprietarioId, string placa, string chassi)
        {
            // Creation goes through the data portal into DataPortal_Create, which pre-fills the
            // vehicle from earlier records by plate or chassi.
            return DataPortal.Create<Veiculo>(new CreateCriteria(empresaId, ordemServicoId, proprietarioId, placa, chassi));
        }

        /// <summary>
        /// Metodo estatico para retornar uma instancia existente de um objeto
        /// </summary>
        /// <returns>instancia retornada</returns>
        public static Veiculo Get(Guid id)
        {
            // The id is a service order id, not a vehicle id. A missing row surfaces as
            // RowNotFoundException from FetchObject.
            return DataPortal.Fetch<Veiculo>(new Criteria(id));
        }

        /// <summary>
        /// Metodo estático para deletar um objeto
        /// </summary>
        /// <param name="id"></param>
        public static void Delete(Guid id)
        {
            // Fetches first so the delete follows the normal CSLA path: Delete marks the object,
            // ApplyEdit commits any open edit level, and Save then reaches DataPortal_DeleteSelf.
            Veiculo temp = Get(id);
            temp.Delete();
            temp.ApplyEdit();
            // The object returned by Save is discarded here, since the record no longer exists.
            temp.Save();
        }

        #region criterios de fetch e cria

        /// <summary>
        /// Classe de criterio de busca de um registro existente
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            /// <summary>
            /// Service order id used by Get, by the fetch and by the delete.
            /// </summary>
            public Guid OrdensServicoId;

            public Criteria(Guid id)
            {
                OrdensServicoId = id;
            }
        }

        /// <summary>
        /// Classe de criterio para criar um novo objeto
        /// </summary>
        [Serializable]
        protected class CreateCriteria
        {
            public Guid EmpresaId;
            public Guid OrdemServicoId;
            public Guid ProprietarioId;
            public string Placa;
            public string Chassi;

            /// <summary>
            /// Arguments are stored as given; DataPortal_Create then assigns placa and chassi
            /// straight to the fields, so they skip the setters' null handling and trimming.
            /// </summary>
            public CreateCriteria(Guid empresaId, Guid ordemServicoId, Guid proprietarioId, string placa, string chassi)
            {
                EmpresaId = empresaId;
                OrdemServicoId = ordemServicoId;
                Placa = placa;
                Chassi = chassi;
                ProprietarioId = proprietarioId;
            }
        }

        #endregion

        #endregion

        #region metodo para criar um novo objeto

        /// <summary>
        /// Inicia novo objeto conforme suas caracteristicas
        /// </summary>
        /// <param name="criteria">Criteria de criação</param>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {

            //inicia valores da classe do objeto
            _principal_EmpresasId = criteria.EmpresaId;
            // Fields are assigned directly, so building the new object raises no change
            // notification and marks nothing dirty.
            _sIVPP_OrdensServicoId = criteria.OrdemServicoId;
            _placa = criteria.Placa;
            _chassi = criteria.Chassi;
            _principal_ContatosProprietarioId = criteria.ProprietarioId;

            // Must follow the assignments above, because the lookup reads _placa and _chassi. It
            // then fills the remaining fields but leaves the company, order and owner ids, the
            // plate and the chassi untouched.
            PreencherDadosVeiculo();

            // ApplyEdit commits the state as built, then CheckRules evaluates every rule, so a new
            // object already reports what is missing.
            ApplyEdit();
            ValidationRules.CheckRules();
        }
 

        #endregion

        #region metodos para trazer os dados do objeto

        /// <summary>
        /// Traz os dados do objeto
        /// </summary>
        /// <param name="criteria">Criteria de pesquisa</param>
        private void DataPortal_Fetch(Criteria criteria)
        {
            // The connection lives only for this fetch, and a failure to open it is wrapped in
            // DatabaseConnectionException before any command runs.
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                //inicia conexao com sql server
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                //chama o metodo que executa a pesquisa
                ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// Executa as rotinas para buscar as informações no banco de dados
        /// </summary>
        /// <param name="cn">Conexão aberta</param>
        /// <param name="criteria">Critério de busca das informações</param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            //cria comando de texto que sera executado no banco de dados
            using (SqlCommand cm = cn.CreateCommand())
            {
                //escolhe procedure no sql server
                cm.CommandType = CommandType.StoredProcedure;

                //seta nome da procedure que será executada no banco de dados
                cm.CommandText = "SIVPP_Veiculos_Get";

                //adiciona parametros de busca
                cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", criteria.OrdensServicoId);

                //cria objeto para ler dados do banco de dados
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    //chama metodo para popular propriedades do objeto
                    FetchObject(dr);

                    //verifica as regras do objeto
                    ValidationRules.CheckRules();

                    //faz o FETCH nos filhos
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Popula objeto conforme o resultado do banco de dados
        /// </summary>
        /// <param name="dr">Objeto de leitura do banco de dados</param>
        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read. No row means the order has no vehicle, and
            // RowNotFoundException is thrown.
            if (dr.Read())
            {

                try
                {

                    // SafeDataReader returns empty or zero values for NULL columns, so a NULL
                    // species id becomes Guid.Empty and NULL flags become false, mirroring how
                    // insert and update write them.
                    _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                    _sIVPP_OrdensServicoId = dr.GetGuid("SIVPP_OrdensServicoId");
                    _principal_ContatosProprietarioId = dr.GetGuid("Principal_ContatosProprietarioId");
                    _sIVPP_EspeciesTiposVeiculoId = dr.GetGuid("SIVPP_EspeciesTiposVeiculoId");
                    _carrocariaDescricao = dr.GetString("CarrocariaDescricao");
                    _corDescricao = dr.GetString("CorDescricao");
                    _combustivelDescricao = dr.GetString("CombustivelDescricao");

                    _renavam = dr.GetString("Renavam");
                    _marcaModeloVersao = dr.GetString("MarcaModeloVersao");
                    _potencia = dr.GetString("Potencia");
                    _cilindradas = dr.GetString("Cilindradas");
                    _placa = dr.GetString("Placa");
                    _notaFiscalVeiculoNumero = dr.GetString("NotaFiscalVeiculoNumero");
                    _chassi = dr.GetString("Chassi");
                    _municipio = dr.GetString("Municipio");
                    _uF = dr.GetString("UF");

                    _anoFabricacao = dr.GetInt32("AnoFabricacao");
                    _anoModelo = dr.GetInt32("AnoModelo");
                    _capacidadePassageiro = dr.GetDouble("CapacidadePassageiro");
                    // The stored capacity is loaded as it is; the first read of CapacidadeCarga
                    // replaces it with Pbt minus Tara.
                    _capacidadeCarga = dr.GetDouble("CapacidadeCarga");
                    _tara = dr.GetDouble("Tara");
                    _pbt = dr.GetDouble("Pbt");
                    _cmt = dr.GetDouble("Cmt");
                    _chassiTipoRemarcacao = dr.GetInt32("ChassiTipoRemarcacao");
                    _tipoMontagem = dr.GetString("TipoMontagem");
                    _numeroEixos = dr.GetInt32("NumeroEixos");
                    _numeroEixosAuxiliar = dr.GetString("NumeroEixosAuxiliar");

                    _chassiRemarcado = dr.GetBoolean("ChassiRemarcado");
                    _verificaCarro0 = dr.GetBoolean("VerificaCarro0");

                    _cronotacografo = dr.GetString("Cronotacografo");
                }
                catch (Exception ex)
                {
                    // Any read failure, such as a missing column or a type mismatch, is rethrown
                    // as DataReaderException.
                    throw new DataReaderException(ex);
                }
            }
            else
            {
                //não foi encontrado no banco de dados a informação
                throw new RowNotFoundException();
            }
        }

        /// <summary>
        /// Popula objetos filhos conforme o resultado do banco de dados
        /// </summary>
        /// <param name="dr">Objeto de leitura do banco de dados</param>
        private void FetchChildren(SafeDataReader dr)
        {
            // Fills the species description from the fetched id. It runs after CheckRules, which
            // works because no rule reads the description.
            ObterEspecieTipoNome();
        }

        #endregion

        #region metodos para inserir novo objeto

        /// <summary>
        /// Insere os dados do objeto novo no banco de dados
        /// </summary>
        protected override void DataPortal_Insert()
        {
            // Reached through Save for a new object. It opens its own connection, runs the insert,
            // then calls UpdateChildren, which does nothing.
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                //inicia conexao com sql server
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                //insere dados no banco de dados
                ExecuteInsert(cn);

                //insere dados dos objetos filhos
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Executa as rotinas para inserir as informacoes no banco de dados
        /// </summary>
        /// <param name="cn">Conexão aberta</param>
        private void ExecuteInsert(SqlConnection cn)
        {
            //cria comando de texto que sera executado no banco de dados
            using (SqlCommand cm = cn.CreateCommand())
            {
                //escolhe procedure no sql server
                cm.CommandType = CommandType.StoredProcedure;

                //seta nome da procedure que será executada no banco de dados
                cm.CommandText = "SIVPP_Veiculos_Add";

                //adiciona parametros para inserir
                AddInsertParameters(cm);

                //executa instrução
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so a failed insert never returns normally;
                    // exceptions other than SqlException bypass it.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Adiciona os parametros de inserção
        /// </summary>
        /// <param name="cm">Objeto de transação realizada</param>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
            cm.Parameters.AddWithValue("@Principal_ContatosProprietarioId", _principal_ContatosProprietarioId);
            // Guid.Empty is sent as a NULL of type UniqueIdentifier, so having no species is
            // stored as NULL.
            if (_sIVPP_EspeciesTiposVeiculoId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@SIVPP_EspeciesTiposVeiculoId", _sIVPP_EspeciesTiposVeiculoId);
            }
            else
            {
                cm.Parameters.Add("@SIVPP_EspeciesTiposVeiculoId", SqlDbType.UniqueIdentifier, -1).Value = System.DBNull.Value;
            }
            cm.Parameters.AddWithValue("@CarrocariaDescricao", _carrocariaDescricao);
            cm.Parameters.AddWithValue("@CorDescricao", _corDescricao);
            cm.Parameters.AddWithValue("@CombustivelDescricao", _combustivelDescricao);
            cm.Parameters.AddWithValue("@Renavam", _renavam);
            cm.Parameters.AddWithValue("@MarcaModeloVersao", _marcaModeloVersao);
            cm.Parameters.AddWithValue("@Potencia", _potencia);
            cm.Parameters.AddWithValue("@Cilindradas", _cilindradas);
            cm.Parameters.AddWithValue("@Placa", _placa);
            cm.Parameters.AddWithValue("@NotaFiscalVeiculoNumero", _notaFiscalVeiculoNumero);
            cm.Parameters.AddWithValue("@Chassi", _chassi);
            cm.Parameters.AddWithValue("@Municipio", _municipio);
            cm.Parameters.AddWithValue("@UF", _uF);
            cm.Parameters.AddWithValue("@AnoFabricacao", _anoFabricacao);
            cm.Parameters.AddWithValue("@AnoModelo", _anoModelo);
            cm.Parameters.AddWithValue("@CapacidadePassageiro", _capacidadePassageiro);
            cm.Parameters.AddWithValue("@CapacidadeCarga", _capacidadeCarga);
            cm.Parameters.AddWithValue("@Tara", _tara);
            cm.Parameters.AddWithValue("@Pbt", _pbt);
            cm.Parameters.AddWithValue("@Cmt", _cmt);
            cm.Parameters.AddWithValue("@ChassiTipoRemarcacao", _chassiTipoRemarcacao);
            cm.Parameters.AddWithValue("@TipoMontagem", _tipoMontagem);
            cm.Parameters.AddWithValue("@NumeroEixos", _numeroEixos);
            cm.Parameters.AddWithValue("@NumeroEixosAuxiliar", _numeroEixosAuxiliar);
            
            // False is written as NULL and true as 1. SafeDataReader reads NULL back as false, so
            // the flag survives a round trip; the same holds for VerificaCarro0 below.
            if (_chassiRemarcado)
            {
               
                cm.Parameters.AddWithValue("@ChassiRemarcado", _chassiRemarcado);
            }
            else
            {
                cm.Parameters.Add("@ChassiRemarcado", SqlDbType.Bit, -1).Value = System.DBNull.Value;
            }
            if (_verificaCarro0)
            {
                cm.Parameters.AddWithValue("@VerificaCarro0", _verificaCarro0);
            }
            else
            {
                cm.Parameters.Add("@VerificaCarro0", SqlDbType.Bit, -1).Value = System.DBNull.Value;
            }
            cm.Parameters.AddWithValue("@Cronotacografo", _cronotacografo);
        }

        #endregion

        #region metodos para atualizar objeto existente

        /// <summary>
        /// Atualiza os dados do objeto
        /// </summary>
        protected override void DataPortal_Update()
        {
            // Reached through Save for an existing object. The stored procedure runs only when
            // IsDirty is set, but UpdateChildren runs either way.
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                //inicia conexao com sql server
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                //verifca se há alguma alteração nas propriedades do objeto
                if (this.IsDirty)
                {
                    //chama metodo que executa a atualiza
                    ExecuteUpdate(cn);
                }

                //chama metodo que executa as atualizacoes dos objetos filhos
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Executa as rotinas para atualizar as informações no banco de dados
        /// </summary>
        /// <param name="cn">Conexão aberta</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            //cria comando de texto que sera executado no banco de dados
            using (SqlCommand cm = cn.CreateCommand())
            {
                //escolhe procedure no sql server
                cm.CommandType = CommandType.StoredProcedure;

                //seta nome da procedure que será executada no banco de dados
                cm.CommandText = "SIVPP_Veiculos_Update";

                //adiciona parametros para atualizar no banco de dados
                AddUpdateParameters(cm);

                //executa instrução
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Same translation of SQL errors as on insert; this call always throws.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Adiciona os parametros de atualização
        /// </summary>
        /// <param name="cm">Objeto de transação realizada</param>
        private void AddUpdateParameters(SqlCommand cm)
        {
            // Sends the same full set of values, with the same NULL handling, as
            // AddInsertParameters, so a new column has to be added to both.
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
            cm.Parameters.AddWithValue("@Principal_ContatosProprietarioId", _principal_ContatosProprietarioId);
            if (_sIVPP_EspeciesTiposVeiculoId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@SIVPP_EspeciesTiposVeiculoId", _sIVPP_EspeciesTiposVeiculoId);
            }
            else
            {
                cm.Parameters.Add("@SIVPP_EspeciesTiposVeiculoId", SqlDbType.UniqueIdentifier, -1).Value = System.DBNull.Value;
            }
            cm.Parameters.AddWithValue("@CarrocariaDescricao", _carrocariaDescricao);
            cm.Parameters.AddWithValue("@CorDescricao", _corDescricao);
            cm.Parameters.AddWithValue("@CombustivelDescricao", _combustivelDescricao);
            cm.Parameters.AddWithValue("@Renavam", _renavam);
            cm.Parameters.AddWithValue("@MarcaModeloVersao", _marcaModeloVersao);
            cm.Parameters.AddWithValue("@Potencia", _potencia);
            cm.Parameters.AddWithValue("@Cilindradas", _cilindradas);
            cm.Parameters.AddWithValue("@Placa", _placa);
            cm.Parameters.AddWithValue("@NotaFiscalVeiculoNumero", _notaFiscalVeiculoNumero);
            cm.Parameters.AddWithValue("@Chassi", _chassi);
            cm.Parameters.AddWithValue("@Municipio", _municipio);
            cm.Parameters.AddWithValue("@UF", _uF);
            cm.Parameters.AddWithValue("@AnoFabricacao", _anoFabricacao);
            cm.Parameters.AddWithValue("@AnoModelo", _anoModelo);
            cm.Parameters.AddWithValue("@CapacidadePassageiro", _capacidadePassageiro);
            cm.Parameters.AddWithValue("@CapacidadeCarga", _capacidadeCarga);
            cm.Parameters.AddWithValue("@Tara", _tara);
            cm.Parameters.AddWithValue("@Pbt", _pbt);
            cm.Parameters.AddWithValue("@Cmt", _cmt);
            cm.Parameters.AddWithValue("@ChassiTipoRemarcacao", _chassiTipoRemarcacao);
            cm.Parameters.AddWithValue("@TipoMontagem", _tipoMontagem);
            cm.Parameters.AddWithValue("@NumeroEixos", _numeroEixos);
            cm.Parameters.AddWithValue("@NumeroEixosAuxiliar", _numeroEixosAuxiliar);
            if (_chassiRemarcado)
            {

                cm.Parameters.AddWithValue("@ChassiRemarcado", _chassiRemarcado);
            }
            else
            {
                cm.Parameters.Add("@ChassiRemarcado", SqlDbType.Bit, -1).Value = System.DBNull.Value;
            }
            if (_verificaCarro0)
            {
                cm.Parameters.AddWithValue("@VerificaCarro0", _verificaCarro0);
            }
            else
            {
                cm.Parameters.Add("@VerificaCarro0", SqlDbType.Bit, -1).Value = System.DBNull.Value;
            }
            cm.Parameters.AddWithValue("@Cronotacografo", _cronotacografo);
        }

        /// <summary>
        /// Atualiza os dados do objeto novo no banco de dados
        /// </summary>
        /// <param name="cn">Conexão aberta</param>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        #endregion

        #region Metodo de Delete Self

        /// <summary>
        /// Exclui o registro do banco de dados
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Deletion is keyed by the service order id, the same value GetIdValue returns.
            DataPortal_Delete(new Criteria(_sIVPP_OrdensServicoId));
        }

        /// <summary>
        /// Reached from DataPortal_DeleteSelf; the delete opens a connection of its own.
        /// </summary>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                //inicia conexao com sql server
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                //chama aonde executa a alteracao
                ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Executa as rotinas para excluir um registro no banco de dados
        /// </summary>
        /// <param name="cn">Conexão a ser utilizada</param>
        /// <param name="criteria">Critério de exclusão</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            //cria comando de texto que sera executado no banco de dados
            using (SqlCommand cm = cn.CreateCommand())
            {
                //escolhe procedure no sql server
                cm.CommandType = CommandType.StoredProcedure;

                //seta nome da procedure que será executada no banco de dados
                cm.CommandText = "SIVPP_Veiculos_Delete";

                //adiciona parametro para deletar informação no banco de dados
                cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", criteria.OrdensServicoId);

                //executa instrução
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Constraint violations from records that depend on the vehicle are turned by
                    // CheckDataBaseRules into messages naming the plate.
                    CheckDataBaseRules(ex);
                }
            }
        }

        #endregion

        #region Metodo que salva o objeto no banco de dados

        /// <summary>
        /// Salva o objeto, inserindo, atualizando ou excluindo as informacoes no banco de dados
        /// </summary>
        public override Veiculo Save()
        {
            // Only delegates. CSLA's Save picks insert, update or delete from IsNew and IsDeleted
            // and returns the saved object, which callers should keep.
            return base.Save();
        }

        #endregion

        #region Verifica as regras do banco de dados

        /// <summary>
        /// Verifica as regras de banco de dados existe no procedimento armazenado
        /// </summary>
        /// <param name="ex">Exception retornada do banco de dados</param>
        private void CheckDataBaseRules(SqlException ex)
        {
            //verifica se tem alguma message customizada
            //caso tenha retorna as mensagens para camada de interface
            if (ex.Message.Contains("FK_SIVPP_Veiculos_SIVPP_OrdensServico"))
            {
                // Constraint names are searched for in the error text in this order, and the first
                // match wins; each mapped message is formatted with the current plate.
                throw new DatabaseValidationException(string.Format( MensagemRestricao.FK_SIVPP_Veiculos_SIVPP_OrdensServico_Cadastro, _placa));
            }
            else if (ex.Message.Contains("FK_SIVPP_CIV_SIVPP_Veiculos"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_CIV_SIVPP_Veiculos_Exclusao, _placa));
            }
            else if (ex.Message.Contains("FK_SIVPP_Equipamentos_SIVPP_Veiculos"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_Equipamentos_SIVPP_Veiculos_Exclusao, _placa));
            }
            else if (ex.Message.Contains("FK_SIVPP_Veiculos_Principal_Contatos"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_Veiculos_Principal_Contatos_Cadastro, _placa));
            }
            else if (ex.Message.Contains("FK_SIVPP_Veiculos_Principal_UnidadesOrganizacionais"))
            {
                // This constraint name maps to the Empresas message text.
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_Veiculos_Principal_Empresas_Cadastro, _placa));
            }
            else if (ex.Number == 50000)
            {
                // 50000 is the error number SQL Server assigns when a procedure raises an error
                // with a message string, so that text reaches the user unchanged.
                throw new DatabaseValidationException(ex.Message);
            }
            else
            {
                // Any other SQL error is rethrown as the original SqlException.
                throw ex;
            }
            
        }

        #endregion

        #region metodos para preencher os dados de veiculo

        /// <summary>
        /// Preenche os campos de veículo
        /// </summary>
        private void PreencherDadosVeiculo()
        {
            // Stays null only if the chosen lookup itself returns null, a case the check below
            // allows for.
            VeiculoViewListInfo tmpVeiculo = null;

            // The plate decides the lookup key: a non-empty unmasked plate searches by plate,
            // otherwise the search is by chassi.
            if (!String.IsNullOrEmpty(MaskedString.RemoveMask(_placa)))
            {
                tmpVeiculo = VeiculoViewListInfo.GetByPlaca(_placa);
            }
            else
            {
                // Without a plate the chassi is the only key, so the lookup is by chassi.
                tmpVeiculo = VeiculoViewListInfo.GetByChassi(_chassi);
            }

            // With no match the fields keep their initialiser defaults, apart from the ids, plate,
            // chassi and owner taken from the criteria.
            if (tmpVeiculo != null && tmpVeiculo.Count > 0)
            {
                // When several records match, the last entry of the returned list is used.
                VeiculoViewChildInfo Veiculo = tmpVeiculo[tmpVeiculo.Count - 1];

                // Fields are set directly, so the copy neither marks the object dirty nor reruns
                // rules; DataPortal_Create checks all rules afterwards. The owner, the company and
                // order ids, the plate and the chassi are not copied, so the new record keeps its
                // own.
                _anoFabricacao = Veiculo.AnoFabricacao;
                _anoModelo = Veiculo.AnoModelo;
                _capacidadeCarga = Veiculo.CapacidadeCarga;
                _capacidadePassageiro = Veiculo.CapacidadePassageiro;
                _chassiRemarcado = Veiculo.ChassiRemarcado;
                _chassiTipoRemarcacao = Veiculo.ChassiTipoRemarcacao;
                _cilindradas = Veiculo.Cilindradas;
                _cmt = Veiculo.Cmt;
                _cronotacografo = Veiculo.Cronotacografo;
                _marcaModeloVersao = Veiculo.MarcaModeloVersao;
                _municipio = Veiculo.Municipio;
                _notaFiscalVeiculoNumero = Veiculo.NotaFiscalVeiculoNumero;
                _numeroEixos = Veiculo.NumeroEixos;
                _numeroEixosAuxiliar = Veiculo.NumeroEixosAuxiliar;
                _pbt = Veiculo.Pbt;
                _potencia = Veiculo.Potencia;
                _renavam = Veiculo.Renavam;
                _tara = Veiculo.Tara;
                _tipoMontagem = Veiculo.TipoMontagem;
                _uF = Veiculo.UF;
                // The flag is copied from the earlier record, but the check below can still set it
                // when there is no plate.
                _verificaCarro0 = Veiculo.VerificaCarro0;
                _sIVPP_EspeciesTiposVeiculoId = Veiculo.SIVPP_EspeciesTiposVeiculoId;
                _corDescricao = Veiculo.CorDescricao;
                _carrocariaDescricao = Veiculo.CarrocariaDescricao;
                _combustivelDescricao = Veiculo.CombustivelDescricao;
                // The description is copied from the lookup, not recomputed by
                // ObterEspecieTipoNome.
                _especieTipoVeiculoDescricao = Veiculo.EspecieTipoVeiculo;
            }

            if (string.IsNullOrEmpty(MaskedString.RemoveMask(_placa)))
            {
                // Goes through the property, so the change marks the object dirty and reruns the
                // Placa and Renavam rules. A vehicle created without a plate therefore always ends
                // up flagged.
                VerificaCarro0 = true;
            }
        }

        private void ObterEspecieTipoNome()
        {
            // Queries by the current species id on every call, whether from the setter or from the
            // fetch.
            SIVPP.Library.EspeciesTiposVeiculo.EspecieTipoVeiculoViewListInfo especieTipoVeiculoColecao = SIVPP.Library.EspeciesTiposVeiculo.EspecieTipoVeiculoViewListInfo.GetById(_sIVPP_EspeciesTiposVeiculoId);

            // When nothing is found, the previous description stays in place.
            if (especieTipoVeiculoColecao.Count > 0)
            {
                _especieTipoVeiculoDescricao = especieTipoVeiculoColecao[0].Descricao;
            }
        }
        #endregion
    }
}
