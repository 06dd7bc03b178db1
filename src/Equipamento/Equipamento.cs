/*
 * Holds the equipment record tied to one service order as a CSLA editable business object. Its
 * identity is the service order id, not an id of its own. Factory methods go through the
 * DataPortal. Creation copies vehicle data and norm flags from the order's items. Fetch loads one
 * row from a stored procedure, then refreshes lookup names, flags and the CTPP product groups.
 * Saves call insert, update or delete procedures and turn SQL errors into validation messages.
 * Several setters run lookups that rewrite other fields, so the norm flags and the inspection
 * count depend on the order of calls. After a save that leaves the returned object not savable,
 * the matching equipment-number control record is marked as used.
 */
namespace SIVPP.Library.Equipamento
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Data;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Data;
    using Csla.Validation;
    using TalberiaCsla;
    using Talberia;
    using Database = CoreLibrary.Config.Database;
    using PrincipalLibrary;
    using SIVPP_Mensagens;
    using SIVPP_Mensagens.ResourcesFile;
    using TalberiaCoreSF;
    using SIVPP.Library.OrdemServico;
    using PrincipalLibrary.Historicos;

    /// <summary>
    /// Equipamento object.
    /// </summary>
    [Serializable]
    public class Equipamento : HistoricoBusinessBase<Equipamento>
    {
        /// <summary>
        /// Owning company and service order ids. Only DataPortal_Create and a fetch assign them.
        /// The service order id also serves as the object's identity, fetch key and delete key.
        /// </summary>
        private Guid _principal_EmpresasId = System.Guid.Empty;
        private Guid _sIVPP_OrdensServicoId = System.Guid.Empty;
        private string _numeroEquipamento = string.Empty;
        private Guid _sIVPP_FabricantesId = System.Guid.Empty;
        private string _fabricante = string.Empty;
        /// <summary>
        /// Built with false, so an empty construction date counts as the largest possible date,
        /// which DataConstrucaoRule then rejects as later than now.
        /// </summary>
        private SmartDate _dataConstrucao = new SmartDate(false);
        /// <summary>
        /// Set to true by either construction-date setter. Nothing here clears it, and
        /// DataConstrucaoAlterada exposes it read-only.
        /// </summary>
        private bool _dataConstrucaoAlterada;
        private Guid _sIVPP_TiposEquipamentoId = System.Guid.Empty;
        private string _tiposEquipamentoNome = string.Empty;
        private Guid _sIVPP_AplicadorRevestimentosId = System.Guid.Empty;
        private string _aplicadorRevestimentoNome = string.Empty;
        private Guid _sIVPP_RevestimentosId = System.Guid.Empty;
        /// <summary>
        /// Numeric inspection count and its text form. The string setter parses into the number,
        /// and fetch and the norm checks write both so they stay in step.
        /// </summary>
        private int _qtdInspecao = 0;
        private string _qtdInspecaoString = string.Empty;
        private bool _localizarMedidasEspessura;
        private double _calotas;
        private double _costados;
        private double _quebraOndas;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _renavam = string.Empty;
        /// <summary>
        /// _normasDeContrucao and _isRTQCAR are derived from the norms of the order's CIPP service
        /// by the two VerificarNormaConstrucao methods. Neither is sent to or read from the
        /// database.
        /// </summary>
        private bool _normasDeContrucao = false;
        private bool _isRTQCAR = false;
        /// <summary>
        /// Starts true, so CalotasRule passes on a new object until this flag is cleared while no
        /// cap thickness is given.
        /// </summary>
        private bool _espessuraMinimaNaoAplicavel = true;
        /// <summary>
        /// _numeroEquipamentoObrigatorio and _permitePrimeiraInspecao are filled by
        /// ObterNumeroEquipamentoObrigatorio from the order's items. They switch the number and
        /// inspection-count rules on and off.
        /// </summary>
        private bool _numeroEquipamentoObrigatorio = false;
        private bool _permitePrimeiraInspecao = false;
        private string _codigoNiev = string.Empty;
        /// <summary>
        /// Defaults to 1, so on a new object only Compartimento1Liberado is true.
        /// </summary>
        private int _quantidadeCompartimentos = 1;
        private DateTime _criadoDataHora = DateTime.MinValue;
        private DateTime _atualizadoDataHora = DateTime.MinValue;
        private bool _possuiCTPP = false;
        private string _cTPPNumero = string.Empty;
        private string _cTPPOrganismoCertificadorProduto = string.Empty;
        private SmartDate _cTPPDataVencimento = new SmartDate(false);
        private string _cTPPFamilia = string.Empty;
        private double _anteparas;
        private string _cTPPEquipamentoUf = string.Empty;
        private string _cTPPEquipamentoMunicipio = string.Empty;
        /// <summary>
        /// NotUndoable keeps the product-group list out of CSLA's undo snapshots, so cancelling an
        /// edit does not restore an earlier list.
        /// </summary>
        [NotUndoable]
        private List<EquipamentoGrupoProdutoPerigoso> _cTPPGruposList = new List<EquipamentoGrupoProdutoPerigoso>();
        /// <summary>
        /// Sequence number of the control record last taken by
        /// RecuperarNumeroEquipamentoDisponivel.
        /// </summary>
        private int NumeroEquipamentoSequencial;

        #region Business Methods

        /// <summary>
        /// DataObjectField marks this as the primary key for data-bound designers. There is no
        /// setter, so only create and fetch change it.
        /// </summary>
        [NotNotifyPropertyChange]
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid SIVPP_OrdensServicoId
        {
            get { return _sIVPP_OrdensServicoId; }
        }

        [NotNotifyPropertyChange]
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        /// <summary>
        /// Null becomes empty, and the value is trimmed and upper-cased, e.g. " ab12 " is stored as
        /// "AB12". Each change reruns VerificarNormaConstrucao. When the order has a CIPP service
        /// with norms, that call resets QtdInspecao to 1 or 0, so set the number before the
        /// inspection count.
        /// </summary>
        public string NumeroEquipamento
        {
            get { return _numeroEquipamento; }
            set
            {
                if (value == null) value = string.Empty;

                value = value.Trim();

                if (!_numeroEquipamento.Equals(value))
                {
                    _numeroEquipamento = value.ToUpper();
                    VerificarNormaConstrucao();
                    PropertyHasChanged("NumeroEquipamento");
                }
            }
        }

        /// <summary>
        /// A new manufacturer id refreshes the cached Fabricante name. If the lookup returns
        /// nothing, the previous name stays.
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid SIVPP_FabricantesId
        {
            get { return _sIVPP_FabricantesId; }
            set
            {
                if (!_sIVPP_FabricantesId.Equals(value))
                {
                    _sIVPP_FabricantesId = value;
                    ObterFabricanteNome();
                    PropertyHasChanged("SIVPP_FabricantesId");
                }
            }
        }

        public string Fabricante
        {
            get { return _fabricante; }
        }

        /// <summary>
        /// Returns the SmartDate's date, which for an empty date is the maximum DateTime. The
        /// setter notifies only DataConstrucao, and the dependant-property link reruns the rules on
        /// DataConstrucaoString.
        /// </summary>
        public DateTime DataConstrucao
        {
            get { return _dataConstrucao.Date; }
            set
            {
                if (!_dataConstrucao.Date.Equals(value))
                {
                    _dataConstrucao = new SmartDate(value);
                    _dataConstrucaoAlterada = true;
                    PropertyHasChanged("DataConstrucao");
                }
            }
        }

        /// <summary>
        /// Shows day, month and year when the equipment has a CTPP and only month/year otherwise,
        /// so toggling PossuiCTPP changes how the same date is shown and parsed back.
        /// </summary>
        public string DataConstrucaoString
        {
            get
            {
                if (_possuiCTPP) return _dataConstrucao.ToString("dd/MM/yyyy");
                else return _dataConstrucao.ToString("MM/yyyy");
            }
            // Input made only of slashes and spaces, such as an untouched masked field "  /    ",
            // is treated as empty. The SmartDate then parses the text, and empty text makes it the
            // empty date.
            set
            {
                if (value == null)
                    value = string.Empty;
                else if (String.IsNullOrEmpty(value.Replace("/", "").Trim()))
                    value = string.Empty;

                if (!_dataConstrucao.Equals(value))
                {
                    _dataConstrucao.Text = value;
                    _dataConstrucaoAlterada = true;
                    PropertyHasChanged("DataConstrucao");
                    PropertyHasChanged("DataConstrucaoString");                
                }
            }
        }

        public bool DataConstrucaoAlterada
        {
            get { return _dataConstrucaoAlterada; }
        }

        /// <summary>
        /// A new type id refreshes TiposEquipamentoNome, keeping the old name when the lookup finds
        /// nothing.
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid SIVPP_TiposEquipamentoId
        {
            get { return _sIVPP_TiposEquipamentoId; }
            set
            {
                if (!_sIVPP_TiposEquipamentoId.Equals(value))
                {
                    _sIVPP_TiposEquipamentoId = value;
                    ObterTipoEquipamentoNome();
                    PropertyHasChanged("SIVPP_TiposEquipamentoId");
                }
            }
        }

        public string TiposEquipamentoNome
        {
            get { return _tiposEquipamentoNome; }
        }

        /// <summary>
        /// A new applicator id refreshes AplicadorRevestimentoNome the same way. Guid.Empty is
        /// allowed here and is saved as NULL.
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid SIVPP_AplicadorRevestimentosId
        {
            get { return _sIVPP_AplicadorRevestimentosId; }
            set
            {
                if (!_sIVPP_AplicadorRevestimentosId.Equals(value))
                {
                    _sIVPP_AplicadorRevestimentosId = value;
                    ObterAplicadorRevestimentoNome();
                    PropertyHasChanged("SIVPP_AplicadorRevestimentosId");
                }
            }
        }

        public string AplicadorRevestimentoNome
        {
            get { return _aplicadorRevestimentoNome; }
        }

        /// <summary>
        /// The coating id is optional. Guid.Empty is sent to the database as NULL on insert and
        /// update.
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid SIVPP_RevestimentosId
        {
            get { return _sIVPP_RevestimentosId; }
            set
            {
                if (!_sIVPP_RevestimentosId.Equals(value))
                {
                    _sIVPP_RevestimentosId = value;
                    PropertyHasChanged("SIVPP_RevestimentosId");
                }
            }
        }

        public int QtdInspecao
        {
            get { return _qtdInspecao; }
            set
            {
                if (!_qtdInspecao.Equals(value))
                {
                    _qtdInspecao = value;
                    PropertyHasChanged("QtdInspecao");
                }
            }
        }

        /// <summary>
        /// Text that fails to parse sets the count to 0, e.g. "ab" gives 0 and "07" gives 7. The
        /// text itself is kept as typed, and the number goes through the QtdInspecao setter so its
        /// notification and rules also run.
        /// </summary>
        public string QtdInspecaoString
        {
            get { return _qtdInspecaoString; }
            set
            {
                if (!_qtdInspecaoString.Equals(value))
                {
                    _qtdInspecaoString = value;
                    int qtd;
                    int.TryParse(_qtdInspecaoString, out qtd);
                    QtdInspecao = qtd;
                    PropertyHasChanged("QtdInspecaoString");
                    PropertyHasChanged("QtdInspecao");
                }
            }
        }

        public bool LocalizarMedidasEspessura
        {
            get { return _localizarMedidasEspessura; }
            set
            {
                if (!_localizarMedidasEspessura.Equals(value))
                {
                    _localizarMedidasEspessura = value;
                    PropertyHasChanged("LocalizarMedidasEspessura");
                }
            }
        }

        /// <summary>
        /// Calotas, Costados, QuebraOndas and Anteparas are thickness values saved as given. Only
        /// Calotas is validated, and only together with the two checkbox flags.
        /// </summary>
        public double Calotas
        {
            get { return _calotas; }
            set
            {
                if (!_calotas.Equals(value))
                {
                    _calotas = value;
                    PropertyHasChanged("Calotas");
                }
            }
        }

        public double Costados
        {
            get { return _costados; }
            set
            {
                if (!_costados.Equals(value))
                {
                    _costados = value;
                    PropertyHasChanged("Costados");
                }
            }
        }

        public double QuebraOndas
        {
            get { return _quebraOndas; }
            set
            {
                if (!_quebraOndas.Equals(value))
                {
                    _quebraOndas = value;
                    PropertyHasChanged("QuebraOndas");
                }
            }
        }

        public bool EspessuraMinimaNaoAplicavel
        {
            get { return _espessuraMinimaNaoAplicavel; }
            set
            {
                if (!_espessuraMinimaNaoAplicavel.Equals(value))
                {
                    _espessuraMinimaNaoAplicavel = value;
                    PropertyHasChanged("EspessuraMinimaNaoAplicavel");
                }
            }
        }

        /// <summary>
        /// Trimmed and upper-cased like the equipment number. The 17-character limit is enforced by
        /// a common rule, not by the setter.
        /// </summary>
        public string CodigoNiev
        {
            get { return _codigoNiev; }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_codigoNiev.Equals(value))
                {
                    _codigoNiev = value.ToUpper();
                    PropertyHasChanged("CodigoNiev");
                }
            }
        }

        /// <summary>
        /// The setter accepts any integer. The range 0 to 9 is enforced only by
        /// QuantidadeCompartimentosRule, and the CompartimentoNLiberado flags read this field
        /// directly.
        /// </summary>
        public int QuantidadeCompartimentos
        {
            get { return _quantidadeCompartimentos; }
            set
            {
                if (!_quantidadeCompartimentos.Equals(value))
                {
                    _quantidadeCompartimentos = value;
                    PropertyHasChanged("QuantidadeCompartimentos");
                }
            }
        }
       
        /// <summary>
        /// Each CompartimentoNLiberado is true once the count reaches N. For a count of 3,
        /// compartments 1 to 3 are enabled and 4 to 9 are not, and a count of 0 disables all of
        /// them.
        /// </summary>
        [NotNotifyPropertyChange]
        public bool Compartimento1Liberado
        {
            get 
            {
                return _quantidadeCompartimentos > 0;
            }
        }

        [NotNotifyPropertyChange]
        public bool Compartimento2Liberado
        {
            get 
            {
                return _quantidadeCompartimentos > 1;
            }
        }

        [NotNotifyPropertyChange]
        public bool Compartimento3Liberado
        {
            get 
            {
                return _quantidadeCompartimentos > 2;
            }
        }

        [NotNotifyPropertyChange]
        public bool Compartimento4Liberado
        {
            get 
            {
                return _quantidadeCompartimentos > 3;
            }
        }

        [NotNotifyPropertyChange]
        public bool Compartimento5Liberado
        {
            get 
            {
                return _quantidadeCompartimentos > 4;
            }
        }

        [NotNotifyPropertyChange]
        public bool Compartimento6Liberado
        {
            get 
            {
                return _quantidadeCompartimentos > 5;
            }
        }

        [NotNotifyPropertyChange]
        public bool Compartimento7Liberado
        {
            get 
            {
                return _quantidadeCompartimentos > 6;
            }
        }

        [NotNotifyPropertyChange]
        public bool Compartimento8Liberado
        {
            get 
            {
                return _quantidadeCompartimentos > 7;
            }
        }

        [NotNotifyPropertyChange]
        public bool Compartimento9Liberado
        {
            get 
            {
                return _quantidadeCompartimentos > 8;
            }
        }

        /// <summary>
        /// The getter drops the time of day, while the field keeps the full value. Neither
        /// timestamp is sent by insert or update.
        /// </summary>
        public DateTime CriadoDataHora
        {
            get { return _criadoDataHora.Date; }
            set
            {
                if (!_criadoDataHora.Date.Equals(value))
                {
                    _criadoDataHora = value;
                    PropertyHasChanged("CriadoDataHora");
                }
            }
        }

        public DateTime AtualizadoDataHora
        {
            get { return _atualizadoDataHora.Date; }
            set
            {
                if (!_atualizadoDataHora.Date.Equals(value))
                {
                    _atualizadoDataHora = value;
                    PropertyHasChanged("AtualizadoDataHora");
                }
            }
        }

        /// <summary>
        /// Placa, Chassi and Renavam are read-only. They come from the order's vehicle on create or
        /// from the row on fetch, and are not sent back by insert or update.
        /// </summary>
        public string Placa
        {
            get { return _placa; }
        }

        public string Chassi
        {
            get { return _chassi; }
        }

        public string Renavam
        {
            get { return _renavam; }
        }

        /// <summary>
        /// Read-only views of the flags computed from the order's norms and items. They decide
        /// which numbering and inspection-count rules apply.
        /// </summary>
        public bool NormasDeContrucao
        {
            get { return _normasDeContrucao; }
        }

        public bool NumeroEquipamentoObrigatorio
        {
            get { return _numeroEquipamentoObrigatorio; }
        }

        public bool PermitePrimeiraInspecao
        {
            get { return _permitePrimeiraInspecao; }
        }

        /// <summary>
        /// Any toggle, on or off, wipes every CTPP text and the expiry date, then notifies each
        /// property so bound fields and their rules refresh. The stored product-group list is not
        /// touched here. It is deleted on save when the switch ends off.
        /// </summary>
        public bool PossuiCTPP
        {
            get { return _possuiCTPP; }
            set
            {
                if (!_possuiCTPP.Equals(value))
                {
                    _possuiCTPP = value;

                    _cTPPNumero = string.Empty;
                    _cTPPOrganismoCertificadorProduto = string.Empty;
                    _cTPPDataVencimento.Text = string.Empty;
                    _cTPPFamilia = string.Empty;
                    _cTPPEquipamentoUf = string.Empty;
                    _cTPPEquipamentoMunicipio = string.Empty;

                    PropertyHasChanged("PossuiCTPP");
                    PropertyHasChanged("CTPPNumero");
                    PropertyHasChanged("CTPPOrganismoCertificadorProduto");
                    PropertyHasChanged("CTPPDataVencimento");
                    PropertyHasChanged("CTPPDataVencimentoString");
                    PropertyHasChanged("CTPPFamilia");
                    PropertyHasChanged("CTPPEquipamentoUf");
                    PropertyHasChanged("CTPPEquipamentoMunicipio");
                }
            }
        }
        
        /// <summary>
        /// Without a CTPP, each CTPP text getter returns "NA" for display. Insert and update send
        /// the field instead, which the toggle left empty.
        /// </summary>
        public string CTPPNumero
        {
            get 
            {
                if (!_possuiCTPP) return "NA";
                else return _cTPPNumero;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_cTPPNumero.Equals(value))
                {
                    _cTPPNumero = value.ToUpper();
                    PropertyHasChanged("CTPPNumero");
                }
            }
        }

        public string CTPPOrganismoCertificadorProduto
        {
            get
            {
                if (!_possuiCTPP) return "NA";
                else return _cTPPOrganismoCertificadorProduto;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_cTPPOrganismoCertificadorProduto.Equals(value))
                {
                    _cTPPOrganismoCertificadorProduto = value.ToUpper();
                    PropertyHasChanged("CTPPOrganismoCertificadorProduto");
                }
            }
        }

        /// <summary>
        /// Mirrors DataConstrucao: the getter yields the maximum DateTime for an empty date, and
        /// the setter always builds a new SmartDate.
        /// </summary>
        public DateTime CTPPDataVencimento
        {
            get { return _cTPPDataVencimento.Date; }
            set
            {
                if (!_cTPPDataVencimento.Date.Equals(value))
                {
                    _cTPPDataVencimento = new SmartDate(value);
                    PropertyHasChanged("CTPPDataVencimento");
                }
            }
        }

        /// <summary>
        /// Always formatted as dd/MM/yyyy, with the same slash-only-as-empty handling as
        /// DataConstrucaoString. The expiry date is checked only while PossuiCTPP is true.
        /// </summary>
        public string CTPPDataVencimentoString
        {
            get { return _cTPPDataVencimento.ToString("dd/MM/yyyy"); }
            set
            {
                if (value == null)
                    value = string.Empty;
                else if (String.IsNullOrEmpty(value.Replace("/", "").Trim()))
                    value = string.Empty;

                if (!_cTPPDataVencimento.Equals(value))
                {
                    _cTPPDataVencimento.Text = value;
                    PropertyHasChanged("CTPPDataVencimento");
                    PropertyHasChanged("CTPPDataVencimentoString");
                }
            }
        }

        public string CTPPFamilia
        {
            get
            {
                if (!_possuiCTPP) return "NA";
                else return _cTPPFamilia;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                
                if (!_cTPPFamilia.Equals(value))
                {
                    _cTPPFamilia = value.ToUpper();
                    PropertyHasChanged("CTPPFamilia");
                }
            }
        }

        public double Anteparas
        {
            get { return _anteparas; }
            set
            {
                if (!_anteparas.Equals(value))
                {
                    _anteparas = value;
                    PropertyHasChanged("Anteparas");
                }
            }
        }

        /// <summary>
        /// The setter notifies "CTPPEquipamentoUf", which is the name CTPPEquipamentoUfRule is
        /// registered under. The notified name and the rule registration must stay identical.
        /// </summary>
        public string CTPPEquipamentoUF
        {
            get
            {
                if (!_possuiCTPP) return "NA";
                else return _cTPPEquipamentoUf;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_cTPPEquipamentoUf.Equals(value))
                {
                    _cTPPEquipamentoUf = value.ToUpper();
                    PropertyHasChanged("CTPPEquipamentoUf");
                }
            }
        }

        public string CTPPEquipamentoMunicipio
        {
            get
            {
                if (!_possuiCTPP) return "NA";
                else return _cTPPEquipamentoMunicipio;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_cTPPEquipamentoMunicipio.Equals(value))
                {
                    _cTPPEquipamentoMunicipio = value.ToUpper();
                    PropertyHasChanged("CTPPEquipamentoMunicipio");
                }
            }
        }

        /// <summary>
        /// Without a CTPP, each call returns a new empty list, so items added to it are lost. With
        /// a CTPP, the stored list itself is exposed.
        /// </summary>
        public List<EquipamentoGrupoProdutoPerigoso> CTPPGruposList
        {
            get
            {
                if (!_possuiCTPP) return new List<EquipamentoGrupoProdutoPerigoso>();
                else return _cTPPGruposList;
            }
        }

        /// <summary>
        /// Joins the group codes with semicolons, e.g. groups "A" and "B" give "A;B". The Count
        /// check keeps Aggregate, which has no seed here, from throwing on an empty list.
        /// </summary>
        public string CTPPGruposListString
        {
            get
            {
                if (!_possuiCTPP || _cTPPGruposList == null || _cTPPGruposList.Count == 0)
                    return String.Empty;
                else
                    return _cTPPGruposList.Select(x => x.Grupo).Aggregate((s1, s2) => s1 + ";" + s2);
            }
        }


        /// <summary>
        /// Returns the object's identity value.
        /// </summary>
        protected override object GetIdValue()
        {
            // CSLA uses this value for equality, so two instances for the same service order
            // compare as the same object.
            return _sIVPP_OrdensServicoId;
        }
        #endregion
        #region Validation Rules

        /// <summary>
        /// Adds the validation rules for this object.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            // These rules read the object's own fields and run lookups, so they are registered per
            // instance. Each runs when its named property is notified or when CheckRules runs, and
            // NumeroEquipamento carries two of them.
            ValidationRules.AddInstanceRule(CalotasRule, "Calotas");
            ValidationRules.AddInstanceRule(NormasDeConstrucaoRule, "NumeroEquipamento");
            ValidationRules.AddInstanceRule(NumeroEquipamentoRule, "NumeroEquipamento");
            ValidationRules.AddInstanceRule(QtdInspecaoRule, "QtdInspecao");
            ValidationRules.AddInstanceRule(QtdInspecaoStringRule, "QtdInspecaoString");
            ValidationRules.AddInstanceRule(DataConstrucaoRule, "DataConstrucaoString");
            ValidationRules.AddInstanceRule(QuantidadeCompartimentosRule, "QuantidadeCompartimentos");
            ValidationRules.AddInstanceRule(CTPPNumeroRule, "CTPPNumero");
            ValidationRules.AddInstanceRule(CTPPOrganismoCertificadorProdutoRule, "CTPPOrganismoCertificadorProduto");
            ValidationRules.AddInstanceRule(CTPPDataVencimentoRule, "CTPPDataVencimentoString");
            ValidationRules.AddInstanceRule(CTPPFamiliaRule, "CTPPFamilia");
            ValidationRules.AddInstanceRule(CTPPEquipamentoUfRule, "CTPPEquipamentoUf");
            ValidationRules.AddInstanceRule(CTPPEquipamentoMunicipioRule, "CTPPEquipamentoMunicipio");
        }

        /// <summary>
        /// Fails only when the cap thickness is 0 and neither checkbox is set. E.g. thickness 0
        /// with both flags false fails, while 0 with LocalizarMedidasEspessura true passes.
        /// </summary>
        private bool CalotasRule(object target, RuleArgs e)
        {
            if (_calotas == 0 && !_localizarMedidasEspessura && !_espessuraMinimaNaoAplicavel)
            {
                e.Description = String.Format("Favor informe ou marque a caixa de seleção da espessura mínima");
                return false;
            }
            return true;
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so the database lookup in VerificaNumeroCadastrado runs
        /// only for construction orders. It fails when a required number has no control record.
        /// </summary>
        private bool NormasDeConstrucaoRule(object target, RuleArgs e)
        {
            if (_normasDeContrucao && !VerificaNumeroCadastrado() && _numeroEquipamentoObrigatorio)
            {
                e.Description = String.Format("Para Serviços de Construção, o Número do Equipamento informado deve estar cadastrado junto ao Organismo.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Enforced only when an order item requires an equipment number. A blank number otherwise
        /// passes.
        /// </summary>
        private bool NumeroEquipamentoRule(object target, RuleArgs e)
        {
            if (_numeroEquipamentoObrigatorio && string.IsNullOrEmpty(_numeroEquipamento))
            {
                e.Description = String.Format("O campo 'Nº do Equipamento' é obrigatório.");
                return false;
            }            
            return true;
        }

        /// <summary>
        /// Numeric-side check: a construction order with a required number must have exactly 1
        /// inspection. Unlike QtdInspecaoStringRule, it does not exempt RTQ CAR orders.
        /// </summary>
        private bool QtdInspecaoRule(object target, RuleArgs e)
        {
            if (_normasDeContrucao && _qtdInspecao != 1 && _numeroEquipamentoObrigatorio)
            {
                e.Description = String.Format("Para Serviços de Construção, a Inspeção tem que ser igual a 1");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the text, so "" or "x" counts as 0, and RTQ CAR orders always pass. With a
        /// required number, construction needs exactly 1. Periodic needs more than 1, or at least 1
        /// when the order item permits a first inspection. E.g. periodic without that permission,
        /// "01" fails. With the permission, "01" passes and "00" fails.
        /// </summary>
        private bool QtdInspecaoStringRule(object target, RuleArgs e)
        {
            int qtd = 0;
            int.TryParse(_qtdInspecaoString, out qtd);

            // RTQCAR é Construção porém não numera sequencialmente inspeções por período
            if (_isRTQCAR) return true;

            if (_normasDeContrucao && qtd != 1 && _numeroEquipamentoObrigatorio)
            {
                e.Description = String.Format("Para Serviços de Construção, a Inspeção tem que ser igual a 01");
                return false;
            }
            if (!_normasDeContrucao && qtd <= 1 && _numeroEquipamentoObrigatorio)
            {
                if (!_permitePrimeiraInspecao)
                {
                    e.Description = String.Format("Para Serviços de Inspeção Periódica, o número de Inspeções tem que ser maior que 1");
                    return false;
                }
                else if(qtd == 0)
                {
                    e.Description = String.Format("Para Serviços de Inspeção Periódica do tipo Limpa Fossa, o número de Inspeções tem que ser maior que 0");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Rejects years before 1900 and any date later than now. This also rejects the empty date,
        /// since it counts as the maximum date.
        /// </summary>
        private bool DataConstrucaoRule(object target, RuleArgs e)
        {
            if (_dataConstrucao.Date.Year < 1900 || _dataConstrucao.Date.Month > 12 || _dataConstrucao > InternalDateTime.Now)
            {
                e.Description = String.Format("O campo 'Data de Construção' está inválida");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Allows 0 to 9 compartments, matching the nine CompartimentoNLiberado flags.
        /// </summary>
        private bool QuantidadeCompartimentosRule(object target, RuleArgs e)
        {
            if (_quantidadeCompartimentos < 0)
            {
                e.Description = String.Format("A quantidade de compartimentos não pode ser negativa");
                return false;
            }

            if (_quantidadeCompartimentos > 9)
            {
                e.Description = String.Format("A Quantidade de Compartimentos não pode ser maior que 9");
                return false;
            }

            return true;
        }

        /// <summary>
        /// This rule and the CTPP rules after it apply only while PossuiCTPP is true. Without a
        /// CTPP, empty CTPP fields pass.
        /// </summary>
        private bool CTPPNumeroRule(object target, RuleArgs e)
        {
            if (_possuiCTPP && string.IsNullOrEmpty(_cTPPNumero))
            {
                e.Description = String.Format("O campo 'Nº do CTPP' é obrigatório");
                return false;
            }
            return true;
        }

        private bool CTPPOrganismoCertificadorProdutoRule(object target, RuleArgs e)
        {
            if (_possuiCTPP && string.IsNullOrEmpty(_cTPPOrganismoCertificadorProduto))
            {
                e.Description = String.Format("O campo 'Organismo de Certificação de Produtos (OCP)' é obrigatório");
                return false;
            }
            return true;
        }

        private bool CTPPDataVencimentoRule(object target, RuleArgs e)
        {
            if (_possuiCTPP)
            {
                if (_cTPPDataVencimento.Date.Year < 1900 || _cTPPDataVencimento.Date.Month > 12)
                {
                    e.Description = String.Format("O campo 'CTPP Data de Vencimento' está inválido");
                    return false;
                }
            }
            return true;
        }

        private bool CTPPFamiliaRule(object target, RuleArgs e)
        {
            if (_possuiCTPP && string.IsNullOrEmpty(_cTPPFamilia))
            {
                e.Description = String.Format("O campo 'CTPP Família' é obrigatório");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Besides an empty value, the literal text "UF" is also rejected.
        /// </summary>
        private bool CTPPEquipamentoUfRule(object target, RuleArgs e)
        {
            if (_possuiCTPP)
            {
                if (string.IsNullOrEmpty(_cTPPEquipamentoUf) || _cTPPEquipamentoUf.Equals("UF"))
                {
                    e.Description = String.Format("O campo 'UF do Equipamento' é obrigatório");
                    return false;
                }
            }
            return true;
        }

        private bool CTPPEquipamentoMunicipioRule(object target, RuleArgs e)
        {
            if (_possuiCTPP && string.IsNullOrEmpty(_cTPPEquipamentoMunicipio))
            {
                e.Description = String.Format("O campo 'Municipio do Equipamento' é obrigatório");
                return false;
            }
            return true;
        }
        private void AddCustomRules()
        {

        }

        /// <summary>
        /// Adds the common validation rules for this object.
        /// </summary>
        private void AddCommonRules()
        {
            // CodigoNiev is limited to 17 characters and NumeroEquipamento to 20.
            // AddDependantProperty with true links the two properties both ways, so a change to
            // either reruns the other's rules. The link without it, from
            // EspessuraMinimaNaoAplicavel to Calotas, works one way only.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CodigoNiev", 17, "O código Niev do equipamento não pode exceder 17 caracteres."));
            ValidationRules.AddDependantProperty("LocalizarMedidasEspessura", "Calotas", true);
            ValidationRules.AddDependantProperty("EspessuraMinimaNaoAplicavel", "Calotas");
            ValidationRules.AddDependantProperty("NormasDeContrucao", "NumeroEquipamento", true);
            ValidationRules.AddDependantProperty("NormasDeContrucao", "QtdInspecao", true);
            ValidationRules.AddDependantProperty("QtdInspecaoString", "QtdInspecao", true);
            ValidationRules.AddDependantProperty("Fabricante", "SIVPP_FabricantesId", true);
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NumeroEquipamento", 20));
            // GuidRequired fails on Guid.Empty, the starting value of both ids, so a new object
            // starts with these rules broken.
            ValidationRules.AddRule(CommonRules.GuidRequired, "SIVPP_FabricantesId", "O campo 'Fabricante' é obrigatório");
            ValidationRules.AddRule(CommonRules.GuidRequired, "SIVPP_TiposEquipamentoId", "O campo 'Tipo de Equipamento' é obrigatório");
            // The date is required through its text form, because an empty SmartDate shows as an
            // empty string.
            ValidationRules.AddRule(CommonRules.StringRequired, "DataConstrucaoString", "O campo 'Data de Construção' é obrigatório");

            ValidationRules.AddDependantProperty("DataConstrucao", "DataConstrucaoString", true);
            // Toggling PossuiCTPP reruns the CTPP field rules and the construction-date rules,
            // since the date's text format depends on the switch too.
            ValidationRules.AddDependantProperty("PossuiCTPP", "CTPPNumero", true);
            ValidationRules.AddDependantProperty("PossuiCTPP", "CTPPOrganismoCertificadorProduto", true);
            ValidationRules.AddDependantProperty("PossuiCTPP", "CTPPDataVencimentoString", true);
            ValidationRules.AddDependantProperty("PossuiCTPP", "CTPPFamilia", true);
            ValidationRules.AddDependantProperty("PossuiCTPP", "DataConstrucaoString", true);
            ValidationRules.AddDependantProperty("PossuiCTPP", "CTTPUfEquipamento", true);
            ValidationRules.AddDependantProperty("PossuiCTPP", "CTTPMunicipioEquipamento", true);
            ValidationRules.AddDependantProperty("CTPPDataVencimento", "CTPPDataVencimentoString", true);
        }

        /// <summary>
        /// Override to add generic validation rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Common rules use property names and are added through the base class; the instance
            // rules above are added separately in AddInstanceBusinessRules.
            AddCommonRules();
            AddCustomRules();
        }

        #endregion
        #region Authorization Rules

        /// <summary>
        /// Checks if the current user has permission to Get this type of object.
        /// </summary>
        public static bool CanGetObject()
        {
            // Each permission check is a role test on the current CSLA principal. The role names
            // must match the groups assigned to users.
            return ApplicationContext.User.IsInRole("EquipamentoViewGroup");
        }

        /// <summary>
        /// Checks if the current user has permission to Add this type of object.
        /// </summary>
        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("EquipamentoAddGroup");
        }

        /// <summary>
        /// Checks if the current user has permission to Edit this type of object.
        /// </summary>
        public static bool CanEditObject()
        {
            return ApplicationContext.User.IsInRole("EquipamentoEditGroup");
        }

        /// <summary>
        /// Checks if the current user has permission to Delete this type of object.
        /// </summary>
        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("EquipamentoDeleteGroup");
        }

        #endregion
        #region Factory Methods

        /// <summary>
        /// Factory method. Loads a <see cref="Equipamento"/> object, based on given parameters.
        /// </summary>
        /// <param name="id">The id parameter of the Equipamento to fetch.</param>
        /// <returns>A reference to the fetched <see cref="Equipamento"/> object.</returns>
        public static Equipamento Get(Guid id)
        {
            // Goes through the DataPortal to DataPortal_Fetch, with the service order id as the
            // key.
            return DataPortal.Fetch<Equipamento>(new Criteria(id));
        }

        /// <summary>
        /// Factory method. Creates a new <see cref="Equipamento"/> object, based on given parameters.
        /// </summary>
        public static Equipamento New(Guid empresaId, Guid ordemServicoId)
        {
            // Runs DataPortal_Create, which is marked RunLocal, with the company and service order
            // ids.
            return DataPortal.Create<Equipamento>(new CreateCriteria(empresaId, ordemServicoId));
        }

        protected Equipamento()
        { /* Require use of factory methods */ }

        #endregion
        #region Delete

        /// <summary>
        /// Factory method. Deletes a <see cref="Equipamento"/> object, based on given parameters.
        /// </summary>
        /// <param name="id">The id parameter of the Equipamento to delete.</param>
        public static void Delete(Guid id)
        {
            // Loads the object so Save follows the delete path through DataPortal_DeleteSelf.
            // ApplyEdit closes any open edit level first, because CSLA refuses to save an object
            // still being edited.
            Equipamento obj = Equipamento.Get(id);
            obj.Delete();
            obj.ApplyEdit();
            obj.Save();
        }

        #endregion

        #region Data Access

        #region Create

        /// <summary>
        /// Criteria used to create a new object.
        /// </summary>
        [Serializable]
        protected class CreateCriteria
        {
            /// <summary>
            /// Carries the two ids from New into DataPortal_Create; it is Serializable so the
            /// DataPortal can pass it.
            /// </summary>
            public Guid EmpresaId;
            public Guid OrdemServicoId;

            public CreateCriteria(Guid empresaId, Guid ordemServicoId)
            {
                EmpresaId = empresaId;
                OrdemServicoId = ordemServicoId;
            }
        }

        /// <summary>
        /// DataPortal calls this method when creating the new object.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            // The ids come first because every lookup below filters by the service order. Next the
            // required-number flags are read, the vehicle data is copied, and the norm flags and
            // starting inspection count are set. ApplyEdit commits, and CheckRules lists the
            // broken rules of the new object.
            _principal_EmpresasId = criteria.EmpresaId;
            _sIVPP_OrdensServicoId = criteria.OrdemServicoId;
            ObterNumeroEquipamentoObrigatorio();
            PreencherCamposEquipamentos();
            VerificarNormaConstrucao();
            base.ApplyEdit();
            ValidationRules.CheckRules();
        }

        #endregion
        #region Fetch

        /// <summary>
        /// Criteria should define what fields are used in the main Fetch. Often only the Id property is defined.
        /// You can add parameters to the criteria as needed.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            /// <summary>
            /// Gets or sets the Id value.
            /// </summary>
            public Guid Id;
            
            /// <summary>
            /// Initializes a new instance of the <see cref="Criteria"/> class.
            /// </summary>
            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        /// <summary>
        /// DataPortal calls this method when loading an object.
        /// </summary>
        /// <param name="criteria">Object containing criteria values.</param>
        private void DataPortal_Fetch(Criteria criteria)
        {
            // A failure to open is wrapped in DatabaseConnectionException. The using block closes
            // the connection once the fetch ends, even on error.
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

                // Execute fetch with an existing connection
                ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// Contains the data access code used to fetch the object.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                // The procedure is called with the service order id, the same key GetIdValue
                // returns.
                cm.CommandText = "SIVPP_Equipamentos_Get";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Load the values from the database into the business object's private field values
                    FetchObject(dr);
                    // Uses the Get variant so the norm flags are recomputed without overwriting
                    // the QtdInspecao just read from the row.
                    VerificarNormaConstrucaoGet();

                    // Load/Fetch the values for any child collections or references
                    FetchChildren(dr);
                }
            }
            // Rules run only after fields, flags and lookups are loaded, because several rules
            // read the flags.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Contains the data access code used to load the object's private field values.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // Load the object's values starting with the first row
            if (!dr.Read())
            {
                // An empty result raises RowNotFoundException. Only the first row is read.
                throw new RowNotFoundException();
            }

            // Load the values from the appropriate columns in the row

            try
            {
                // Any column read failure is rethrown as DataReaderException. Names and flags not
                // stored in the row are filled afterwards by FetchChildren.
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _sIVPP_OrdensServicoId = dr.GetGuid("SIVPP_OrdensServicoId");
                _numeroEquipamento = dr.GetString("NumeroEquipamento");
                _sIVPP_FabricantesId = dr.GetGuid("SIVPP_FabricantesId");
                _fabricante = dr.GetString("Fabricante");
                // Passes the field's own EmptyIsMin setting, so a null column stays an empty date
                // with the same convention.
                _dataConstrucao = dr.GetSmartDate("DataConstrucao", _dataConstrucao.EmptyIsMin, DateTimeKind.Local);
                _sIVPP_TiposEquipamentoId = dr.GetGuid("SIVPP_TiposEquipamentoId");
                _sIVPP_AplicadorRevestimentosId = dr.GetGuid("SIVPP_AplicadorRevestimentosId");
                _sIVPP_RevestimentosId = dr.GetGuid("SIVPP_RevestimentosId");
                _qtdInspecao = dr.GetInt32("QtdInspecao");
                // Pads the text form to two digits: 3 becomes "03" and 12 stays "12".
                _qtdInspecaoString = _qtdInspecao.ToString().PadLeft(2,'0');
                _localizarMedidasEspessura = dr.GetBoolean("LocalizarMedidasEspessura");
                _calotas = dr.GetDouble("Calotas");
                _costados = dr.GetDouble("Costados");
                _quebraOndas = dr.GetDouble("QuebraOndas");
                _placa = dr.GetString("Placa");
                _renavam = dr.GetString("Renavam");
                _chassi = dr.GetString("Chassi");
                _espessuraMinimaNaoAplicavel = dr.GetBoolean("EspessuraMinimaNaoAplicavel");
                _codigoNiev = dr.GetString("CodigoNiev");
                _quantidadeCompartimentos = dr.GetInt32("QuantidadeCompartimentos");
                _criadoDataHora = dr.GetDateTime("CriadoDataHora");
                _atualizadoDataHora = dr.GetDateTime("AtualizadoDataHora");
                _possuiCTPP = dr.GetBoolean("PossuiCTPP");
                _cTPPNumero = dr.GetString("CTPPNumero");
                _cTPPOrganismoCertificadorProduto = dr.GetString("CTPPOrganismoCertificadorProduto");
                _cTPPDataVencimento = dr.GetSmartDate("CTPPDataVencimento", _cTPPDataVencimento.EmptyIsMin, DateTimeKind.Local);
                _cTPPFamilia = dr.GetString("CTPPFamilia");
                _anteparas = dr.GetDouble("Anteparas");
                _cTPPEquipamentoUf = dr.GetString("CTPPEquipamentoUf");
                _cTPPEquipamentoMunicipio = dr.GetString("CTPPEquipamentoMunicipio");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Loads child object values from the database.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
            // None of these read the data reader. They look up names for the loaded ids, the
            // required-number and first-inspection flags, and the product groups of the service
            // order.
            ObterAplicadorRevestimentoNome();
            ObterFabricanteNome();
            ObterTipoEquipamentoNome();
            ObterNumeroEquipamentoObrigatorio();
            ObterGruposDeProduto();
        }

        #endregion
        #region Insert

        /// <summary>
        /// Contains the data access code used to insert the object into the database.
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

                // Inserts the row, then removes stored product groups when there is no CTPP.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Equipamentos_Add";

                // The parameter list must match the insert procedure's parameters by name.
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, either a translated
                    // DatabaseValidationException or the original error, so a failed insert never
                    // returns normally.
                    CheckDataBaseRules(ex);
                }
            }
        }        

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
            cm.Parameters.AddWithValue("@NumeroEquipamento", _numeroEquipamento);
            cm.Parameters.AddWithValue("@SIVPP_FabricantesId", _sIVPP_FabricantesId);
            cm.Parameters.AddWithValue("@Fabricante", _fabricante);
            cm.Parameters.AddWithValue("@DataConstrucao", _dataConstrucao.DBValue);
            cm.Parameters.AddWithValue("@SIVPP_TiposEquipamentoId", _sIVPP_TiposEquipamentoId);
            // An empty applicator or coating id is sent as a typed NULL. AddWithValue would
            // otherwise send the all-zero Guid as a real value.
            if (_sIVPP_AplicadorRevestimentosId != Guid.Empty) cm.Parameters.AddWithValue("@SIVPP_AplicadorRevestimentosId", _sIVPP_AplicadorRevestimentosId);
            else cm.Parameters.Add("@SIVPP_AplicadorRevestimentosId", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            if (_sIVPP_RevestimentosId != Guid.Empty) cm.Parameters.AddWithValue("@SIVPP_RevestimentosId", _sIVPP_RevestimentosId);
            else cm.Parameters.Add("@SIVPP_RevestimentosId", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            cm.Parameters.AddWithValue("@QtdInspecao", _qtdInspecao);
            cm.Parameters.AddWithValue("@LocalizarMedidasEspessura", _localizarMedidasEspessura);
            cm.Parameters.AddWithValue("@Calotas", _calotas);
            cm.Parameters.AddWithValue("@Costados", _costados);
            cm.Parameters.AddWithValue("@QuebraOndas", _quebraOndas);
            cm.Parameters.AddWithValue("@EspessuraMinimaNaoAplicavel", _espessuraMinimaNaoAplicavel);
            cm.Parameters.AddWithValue("@CodigoNiev", _codigoNiev);
            cm.Parameters.AddWithValue("@QuantidadeCompartimentos", _quantidadeCompartimentos);
            cm.Parameters.AddWithValue("@PossuiCTPP", _possuiCTPP);
            cm.Parameters.AddWithValue("@CTPPNumero", _cTPPNumero);
            cm.Parameters.AddWithValue("@CTPPOrganismoCertificadorProduto", _cTPPOrganismoCertificadorProduto);
            cm.Parameters.AddWithValue("@CTPPDataVencimento", _cTPPDataVencimento.DBValue);
            cm.Parameters.AddWithValue("@CTPPFamilia", _cTPPFamilia);
            cm.Parameters.AddWithValue("@Anteparas", _anteparas);
            cm.Parameters.AddWithValue("@CTPPEquipamentoUf", _cTPPEquipamentoUf);
            cm.Parameters.AddWithValue("@CTPPEquipamentoMunicipio", _cTPPEquipamentoMunicipio);
        }

        #endregion
        #region Update

        /// <summary>
        /// Contains the data access code used to update the object to the database.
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

                // if pai foi alterado
                if (base.IsDirty)
                {
                    // The update procedure runs only when the object is dirty. The child cleanup
                    // below runs on every update.
                    ExecuteUpdate(cn);
                }

                // Update child objects
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Equipamentos_Update";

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
        /// Same values and NULL handling as AddInsertParameters. Both lists must change together
        /// when a column is added.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
            cm.Parameters.AddWithValue("@NumeroEquipamento", _numeroEquipamento);
            cm.Parameters.AddWithValue("@SIVPP_FabricantesId", _sIVPP_FabricantesId);
            cm.Parameters.AddWithValue("@Fabricante", _fabricante);
            cm.Parameters.AddWithValue("@DataConstrucao", _dataConstrucao.DBValue);
            cm.Parameters.AddWithValue("@SIVPP_TiposEquipamentoId", _sIVPP_TiposEquipamentoId);
            if (_sIVPP_AplicadorRevestimentosId != Guid.Empty) cm.Parameters.AddWithValue("@SIVPP_AplicadorRevestimentosId", _sIVPP_AplicadorRevestimentosId);
            else cm.Parameters.Add("@SIVPP_AplicadorRevestimentosId", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            if (_sIVPP_RevestimentosId != Guid.Empty) cm.Parameters.AddWithValue("@SIVPP_RevestimentosId", _sIVPP_RevestimentosId);
            else cm.Parameters.Add("@SIVPP_RevestimentosId", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            cm.Parameters.AddWithValue("@QtdInspecao", _qtdInspecao);
            cm.Parameters.AddWithValue("@LocalizarMedidasEspessura", _localizarMedidasEspessura);
            cm.Parameters.AddWithValue("@Calotas", _calotas);
            cm.Parameters.AddWithValue("@Costados", _costados);
            cm.Parameters.AddWithValue("@QuebraOndas", _quebraOndas);
            cm.Parameters.AddWithValue("@EspessuraMinimaNaoAplicavel", _espessuraMinimaNaoAplicavel);
            cm.Parameters.AddWithValue("@CodigoNiev", _codigoNiev);
            cm.Parameters.AddWithValue("@QuantidadeCompartimentos", _quantidadeCompartimentos);
            cm.Parameters.AddWithValue("@PossuiCTPP", _possuiCTPP);
            cm.Parameters.AddWithValue("@CTPPNumero", _cTPPNumero);
            cm.Parameters.AddWithValue("@CTPPOrganismoCertificadorProduto", _cTPPOrganismoCertificadorProduto);
            cm.Parameters.AddWithValue("@CTPPDataVencimento", _cTPPDataVencimento.DBValue);
            cm.Parameters.AddWithValue("@CTPPFamilia", _cTPPFamilia);
            cm.Parameters.AddWithValue("@Anteparas", _anteparas);
            cm.Parameters.AddWithValue("@CTPPEquipamentoUf", _cTPPEquipamentoUf);
            cm.Parameters.AddWithValue("@CTPPEquipamentoMunicipio", _cTPPEquipamentoMunicipio);
        }

        /// <summary>
        /// Updates in the database all changes made to the child object collection.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
            // Acts only when there is no CTPP: it deletes the stored groups one by one. With a
            // CTPP nothing is written here.
            if (!_possuiCTPP)
            {
                LimparGruposDeProduto();
            }
        }

        #endregion

        #region DeleteSelf

        /// <summary>
        /// Deletes this object from the database.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Deletes by the service order id, the same key used to fetch.
            DataPortal_Delete(new Criteria(_sIVPP_OrdensServicoId));
        }
        #endregion

        #region Delete

        /// <summary>
        /// DataPortal calls this method when deleting a <see cref="Equipamento"/> object.
        /// </summary>
        /// <param name="criteria">Object containing the id of the object to delete.</param>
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

                // Execute delete with an existing connection
                ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Contains the data access code used to delete the object from the database.
        /// </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Equipamentos_Delete";

                // Only the id is sent. SQL errors go through CheckDataBaseRules, so a delete
                // blocked by a CIPP referencing this equipment becomes a readable message.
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

        /// <summary>
        /// Calls the base save. When the returned object is no longer savable, it marks the
        /// equipment number's control record as used. Callers must keep the returned object, since
        /// a CSLA save can return a different instance.
        /// </summary>
        public override Equipamento Save()
        {
            var equipamento = base.Save();

            // Se foi deletado com sucesso
            if (!equipamento.IsSavable) 
            {
                AtualizarControlesUtilizados(equipamento);
            }

            return equipamento;
        }
        #endregion

        /// <summary>
        /// Matches constraint names inside the SQL error text, in this order, and throws the first
        /// matching localized message. The equipment number is filled in where the message takes
        /// one. E.g. a duplicate number hitting IX_SIVPP_ControlesNumerosEquipamento_Numero yields
        /// that message with _numeroEquipamento.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            // IX_SIVPP_ControlesNumerosEquipamento_Numero
            if (ex.Message.Contains("IX_SIVPP_ControlesNumerosEquipamento_Numero"))
            {
                throw new DatabaseValidationException(
                    String.Format(
                    MensagemRestricao.IX_SIVPP_ControlesNumerosEquipamento_Numero,
                    _numeroEquipamento
                    ));
            }

            //FK_Aplicador_Equipamento (SIVPP_Equipamentos, SIVPP_AplicadorRevestimentos)
            if (ex.Message.Contains("FK_Aplicador_Equipamento"))
            {
                throw new DatabaseValidationException(
                    String.Format(
                    MensagemRestricao.FK_SIVPP_Equipamentos_SIVPP_AplicadorRevestimentos_Cadastro
                    ));
            }

            // FK_SIVPP_CIPP_SIVPP_Equipamentos
            if (ex.Message.Contains("FK_SIVPP_CIPP_SIVPP_Equipamentos"))
            {
                throw new DatabaseValidationException(
                    String.Format(
                    MensagemRestricao.FK_SIVPP_CIPP_SIVPP_Equipamentos_Exclusao,
                    _numeroEquipamento
                    ));
            }

            // FK_Revestimento_Equipamento (SIVPP_Equipamentos, SIVPP_Revestimentos)
            if (ex.Message.Contains("FK_Revestimento_Equipamento"))
            {
                throw new DatabaseValidationException(
                    String.Format(
                    MensagemRestricao.FK_SIVPP_Equipamentos_SIVPP_Revestimentos_Cadastro
                    ));
            }

            // FK_TipoEquipamento_Equipamento (SIVPP_Equipamentos, SIVPP_TiposEquipamento)
            if (ex.Message.Contains("FK_TipoEquipamento_Equipamento"))
            {
                throw new DatabaseValidationException(
                    String.Format(
                    MensagemRestricao.FK_TipoEquipamento_Equipamento_Cadastro
                    ));
            }

            // FK_SIVPP_Equipamentos_SIVPP_Fabricantes (SIVPP_Equipamentos, SIVPP_Fabricantes)
            if (ex.Message.Contains("FK_SIVPP_Equipamentos_SIVPP_Fabricantes"))
            {
                throw new DatabaseValidationException(
                    String.Format(
                    MensagemRestricao.FK_SIVPP_Equipamentos_SIVPP_Fabricantes_Inserir
                    ));
            }

            // Erro de aplicaçao
            if (ex.Number == 50000)
            {
                // SQL Server assigns 50000 to RAISERROR with ad hoc message text, so messages
                // raised by the procedures pass through as validation errors. Any other error is
                // rethrown.
                throw new DatabaseValidationException(ex.Message);
            }

            throw ex;
        }

        private void PreencherCamposEquipamentos()
        {
            // Uses only the first vehicle of the order; with none, the three fields stay empty. A
            // remarked chassis gets "REM" appended, e.g. "9BW0001" becomes "9BW0001REM". When
            // VerificaCarro0 is set, the invoice number is stored in place of the Renavam.
            var veiculo = SIVPP.Library.Veiculo.VeiculoViewListInfo.GetByOrdemServicoId(_sIVPP_OrdensServicoId);
            if (veiculo.Count > 0)
            {
                _placa = veiculo[0].Placa;
                _chassi = veiculo[0].Chassi;
                if(veiculo[0].ChassiRemarcado)
                {
                    _chassi += "REM";
                }
                if (veiculo[0].VerificaCarro0)
                {
                    _renavam = veiculo[0].NotaFiscalVeiculoNumero;
                }
                else
                {
                    _renavam = veiculo[0].Renavam;
                }
            }
        }

        public void PreencherEquipamento()
        {
            // Copies data from the first earlier equipment with the same number through the public
            // setters. Each copy therefore raises notifications, and the manufacturer and type
            // setters refresh their names.
            EquipamentoViewListInfo originalObjectList = EquipamentoViewListInfo.GetByNumeroEquipamento(_numeroEquipamento);
            EquipamentoViewChildInfo item = null;

            //verificar norma de construcao para não buscar inspecao anterior
            VerificarNormaConstrucaoGet();

            if (originalObjectList.Count > 0)
            {
                item = originalObjectList[0];

                Calotas = item.Calotas;
                Costados = item.Costados;
                DataConstrucao = item.DataConstrucao;
                LocalizarMedidasEspessura = item.LocalizarMedidasEspessura;
                if (!NormasDeContrucao)
                {
                    // Periodic services continue the count: a previous QtdInspecao of 4 becomes 5
                    // and "05". Construction services keep the current count.
                    QtdInspecao = item.QtdInspecao + 1;
                    QtdInspecaoString = QtdInspecao.ToString().PadLeft(2, '0');
                }
                SIVPP_AplicadorRevestimentosId = item.SIVPP_AplicadorRevestimentosId;
                SIVPP_FabricantesId = item.SIVPP_FabricantesId;
                SIVPP_RevestimentosId = item.SIVPP_RevestimentosId;
                SIVPP_TiposEquipamentoId = item.SIVPP_TiposEquipamentoId;
                EspessuraMinimaNaoAplicavel = item.EspessuraMinimaNaoAplicavel;
            }
        }

        private bool VerificaNumeroCadastrado()
        {
            // True when at least one control record exists for this number. The query runs each
            // time NormasDeConstrucaoRule needs it.
            var controles = Controle.ControleNumeroEquipamento.ControleNumeroEquipamentoViewListInfo.GetByNumero(_numeroEquipamento);
            if (controles.Count > 0)
            {
                return true;
            }
            return false;
        }

        public void RecuperarNumeroEquipamentoDisponivel(Guid empresaId)
        {
            // Takes the company's next free number, left-padded to six digits ("123" becomes
            // "000123"). The number setter reruns VerificarNormaConstrucao, and the count is then
            // forced to 1 and "01" so that reset cannot leave it at 0.
            var controle = Controle.ControleNumeroEquipamento.ControleNumeroEquipamentoViewListInfo.GetProximoNumeroByEmpresaId(empresaId);
            if (controle.Count > 0)
            {
                NumeroEquipamentoSequencial = controle[0].NumeroSequencial;
                NumeroEquipamento = controle[0].Numero.PadLeft(6, '0');
                QtdInspecao = 1;
                QtdInspecaoString = "01";
            }
        }

        private void VerificarNormaConstrucaoGet()
        {
            // Looks at the service of the order's first CIPP item and walks its norms, starting
            // from the current flag values. A construction norm sets _normasDeContrucao. While it
            // is set, a norm named "RTQ 7c" in a list of more than one clears it. Traced with
            // norms [construction norm X, "RTQ 7c"]: X sets true, then "RTQ 7c" clears it to
            // false. In the order ["RTQ 7c", X] it ends true. Any "RTQ CAR" norm sets _isRTQCAR.
            SIVPP.Library.OrdemServico.OrdemServicoItem.OrdemServicoItemViewListInfo itemList = SIVPP.Library.OrdemServico.OrdemServicoItem.OrdemServicoItemViewListInfo.GetByOrdemServicoId(_sIVPP_OrdensServicoId, Listas.TipoServicoGarrariaEnum.CIPP);
            if (itemList.Count > 0)
            {
                var servico = Servico.ServicoViewListInfo.GetById(itemList[0].SIVPP_ServicosId);
                if (servico.Count > 0)
                {
                    var s = Servico.Servico.Get(servico[0].Id);
                    foreach (var n in s.Normas)
                    {
                        if (!_normasDeContrucao)
                        {
                            _normasDeContrucao = n.NormasDeContrucao;
                        }
                        if (_normasDeContrucao)
                        {
                            _normasDeContrucao = s.Normas.Count > 1 && n.Norma == "RTQ 7c" ? false : true;
                        }
                        if (!_isRTQCAR)
                        {
                            _isRTQCAR = n.Norma == "RTQ CAR";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same walk as VerificarNormaConstrucaoGet, but each norm also writes the inspection
        /// count: 1 and "01" while construction holds, else 0 and "00", so the state after the last
        /// norm wins. With no CIPP item or no matching service, nothing changes.
        /// </summary>
        private void VerificarNormaConstrucao()
        {
            SIVPP.Library.OrdemServico.OrdemServicoItem.OrdemServicoItemViewListInfo itemList = SIVPP.Library.OrdemServico.OrdemServicoItem.OrdemServicoItemViewListInfo.GetByOrdemServicoId(_sIVPP_OrdensServicoId, Listas.TipoServicoGarrariaEnum.CIPP);
            if (itemList.Count > 0)
            {
                var servico = Servico.ServicoViewListInfo.GetById(itemList[0].SIVPP_ServicosId);
                if (servico.Count > 0)
                {
                    var s = Servico.Servico.Get(servico[0].Id);

                    // Se existir ao menos uma norma de construção, o item passa a ser 7A (que é construção)
                    foreach (var n in s.Normas)
                    {
                        if (!_normasDeContrucao)
                        {
                            _normasDeContrucao = n.NormasDeContrucao;
                        }
                        if (_normasDeContrucao)
                        {
                            _normasDeContrucao = s.Normas.Count > 1 && n.Norma == "RTQ 7c" ? false : true;
                        }
                        if (!_isRTQCAR)
                        {
                            _isRTQCAR = n.Norma == "RTQ CAR";
                        }
                        if (_normasDeContrucao)
                        {
                            QtdInspecao = 1;
                            QtdInspecaoString = "01";
                        }
                        else
                        {
                            QtdInspecao = 0;
                            QtdInspecaoString = "00";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the previous name when the id has no match. This lookup, and the two after it, run
        /// on every id change and on each fetch.
        /// </summary>
        private void ObterFabricanteNome()
        {
            var objectList = SIVPP.Library.Fabricante.FabricanteViewListInfo.GetById(_sIVPP_FabricantesId);
            if (objectList.Count > 0)
            {
                _fabricante = objectList[0].Nome;
            }
        }

        private void ObterAplicadorRevestimentoNome()
        {
            var objectList = AplicadorRevestimento.AplicadorRevestimentoViewListInfo.GetById(_sIVPP_AplicadorRevestimentosId);
            if (objectList.Count > 0)
            {
                _aplicadorRevestimentoNome = objectList[0].Descricao;
            }
        }

        private void ObterTipoEquipamentoNome()
        {
            var objectList = SIVPP.Library.Equipamento.TipoEquipamento.TipoEquipamentoViewListInfo.GetById(_sIVPP_TiposEquipamentoId);
            if (objectList.Count > 0)
            {
                _tiposEquipamentoNome = objectList[0].Nome;
            }
        }

        public Mensagem ObterGruposDeProduto()
        {

            // Reloads the list in place through the ref argument, filtered by service order and
            // ordered by "Ordem". The returned message reports whether the select succeeded.
            return CoreLibrary.Business.OtmBusinessBase<EquipamentoGrupoProdutoPerigoso>.TrySelect(
                ref _cTPPGruposList,
                new CoreLibrary.Connector.QueryOptions { OrderBy = "Ordem" },
                "SIVPP_OrdemServicoId = ?", _sIVPP_OrdensServicoId);
        }

        public Mensagem LimparGruposDeProduto()
        {
            // Deletes each stored group. On the first failure it returns that message and leaves
            // the list as it was, so the groups are still listed for the next save. With no groups
            // it returns a newly created Mensagem.
            Mensagem mensagem = new Mensagem();

            foreach (var grupo in _cTPPGruposList)
            {
                mensagem = CoreLibrary.Business.OtmBusinessBase<EquipamentoGrupoProdutoPerigoso>.TryDelete(grupo.Id, null);
                if (!mensagem.Sucesso)
                {
                    return mensagem;
                }
            }

            _cTPPGruposList = new List<EquipamentoGrupoProdutoPerigoso>();
            return mensagem;
        }

        public void CalcularDataConstrucaoEquipamento()
        {
            // Estimates the construction date as day 1 of the current month, (QtdInspecao − 1)
            // years back. For the 3rd inspection in year Y, the result is day 1 of this month in
            // Y−2. A count of 0 or less gives this month of the current year. Counts above 95 are
            // capped at 95 in the field itself, without updating QtdInspecaoString or raising a
            // notification, which gives Y−94.
            int mes;
            int ano;
            int dia;
            int anoAuxiliar;

            mes = InternalDateTime.Now.Date.Month;
            ano = InternalDateTime.Now.Date.Year;
            dia = 01;

            // Se for 0 ou negativo assume o ano atual
            if (_qtdInspecao <= 0)
            {
                DataConstrucao = new DateTime(ano, mes, dia);
                return;
            }
            // Se for maior que 95, difícil de acontecer né, assume 95 anos para trás
            else if (_qtdInspecao > 95)
            {
                _qtdInspecao = 95;
                
            }

            //Calcula através do numero da inspecao
            anoAuxiliar = _qtdInspecao - 1;
            int anoCalculado = ano - anoAuxiliar;
            DataConstrucao = new DateTime(anoCalculado, mes, dia);
        }

        private void AtualizarControlesUtilizados(Equipamento obj)
        {
            // Looks up the order, then the company's control record for this number. When both
            // exist, it marks the record Utilizado with a reason citing the order's opening date
            // and number, and saves it. If either lookup is empty, nothing happens.
            var os = SIVPP.Library.OrdemServico.OrdemServicoViewListInfo.GetById(obj.SIVPP_OrdensServicoId);
            if (os.Count > 0)
            {
                var objectList = Controle.ControleNumeroEquipamento.ControleNumeroEquipamentoViewListInfo.GetByNumero(obj.Principal_EmpresasId, obj.NumeroEquipamento);
                if (objectList.Count > 0)
                {
                    var c = Controle.ControleNumeroEquipamento.ControleNumeroEquipamento.Get(objectList[0].Id);
                    c.Estado = Controle.StatusControleEnum.Utilizado;
                    c.Motivo = "Utilizado no dia "+os[0].DataAberturaString+", na Os de nº "+os[0].Numero;
                    c.ApplyEdit();
                    c.Save();
                }
            }
        }
        private void ObterNumeroEquipamentoObrigatorio()
        {
            SIVPP.Library.OrdemServico.OrdemServicoItem.OrdemServicoItemViewListInfo itemList;

            // Acts only when the item query succeeds and returns items. Otherwise both flags keep
            // their earlier values.
            if (SIVPP.Library.OrdemServico.OrdemServicoItem.OrdemServicoItemViewListInfo.TryGetByOrdemServicoId(_sIVPP_OrdensServicoId, out itemList).Sucesso && itemList.Count > 0)
            {
                _permitePrimeiraInspecao = false;
                // PermitePrimeiraInspecao is taken from the first item whose upper-cased service
                // type equals the CIPP enum name, and stays false if none matches.
                var item = itemList.FirstOrDefault(item1 => item1.TipoServico.ToUpper() == Listas.TipoServicoGarrariaEnum.CIPP.ToString());
                if (item != null)
                {
                    _permitePrimeiraInspecao = item.PermitePrimeiraInspecao;
                }

                // The number becomes required when any item requires it. The loop stops at the
                // first such item, and if none requires it the flag keeps its earlier value.
                for (int i = 0; i < itemList.Count; i++)
                {
                    if (itemList[i].NumeroEquipamentoObrigatorio)
                    {
                        _numeroEquipamentoObrigatorio = itemList[i].NumeroEquipamentoObrigatorio;
                        return;
                    }
                }
            }
        }
        #endregion
    }
}
