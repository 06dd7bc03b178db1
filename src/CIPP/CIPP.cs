/*
 * Holds one inspection certificate record, named CIPP throughout, as an editable CSLA business
 * object and moves it to and from SQL Server through stored procedures. Property setters keep
 * derived values in step. Changing the number or the RNC reformats the RNC text, changing the
 * inspection date recomputes the due and next-inspection dates, and changing a responsible-person
 * ID reloads that person's name from a lookup list. Validation combines common length and required
 * rules with instance rules that query the control tables for number, film and seal availability.
 * Saving writes the root row and the product-group child list on one connection, then updates the
 * number, seal, film and equipment controls, and releases the loaded number if it was replaced.
 * Static Try* wrappers catch exceptions and return them as a Mensagem for the caller.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.Collections.Generic;
using System.Data.SqlClient;
using PrincipalLibrary.Historicos;
using TalberiaCoreSF;
using TalberiaCsla;
using PrincipalLibrary;

namespace SIVPP.Library.CIPP
{
    [Serializable()]
    public class CIPP : HistoricoBusinessBase<CIPP>
    {
        #region Atributos

        #region Ids

        /// <summary>
        /// A new key is generated for every instance. FetchObject overwrites it with the stored
        /// key, and GetIdValue and every stored-procedure call use this field.
        /// </summary>
        private Guid _id = Guid.NewGuid();

        private Guid _principal_EmpresasLlId = Guid.Empty;

        private Guid _sIVPP_InspecaoId = Guid.Empty;

        private Guid _sIVPP_OrdensServicoId = Guid.Empty;

        private Guid _sIVPP_OrdensServicoItensId = Guid.Empty;

        private Guid _principal_ContatosProprietarioId = Guid.Empty;

        #endregion Ids

        /// <summary>
        /// Raw number as typed or loaded. The NumeroCIPP getter does not return it unchanged: it
        /// rebuilds it as prefix plus a zero-padded remainder, and that rebuilt form is what the
        /// insert and update send to the database.
        /// </summary>
        private string _numeroCIPP = string.Empty;

        /// <summary>
        /// Number as it was loaded. FetchObject assigns it together with _numeroCIPP. After a save,
        /// AtualizarControlesUtilizados compares it with the current number to release the old
        /// control entry, then sets it to the current number.
        /// </summary>
        private string _numeroCIPPOriginal = string.Empty;

        private string _numeroCIPPAnterior = string.Empty;

        private Guid _sIVPP_ResponsaveisInspecaoRTId = Guid.Empty;

        private string _inspetor = string.Empty;

        private Guid _sIVPP_ResponsaveisInspecaoInsId = Guid.Empty;

        private string _responsavelTecnico = string.Empty;

        /// <summary>
        /// New records start dated now, so CalcularDataVencimento has a base date as soon as
        /// equipment and groups are known.
        /// </summary>
        private SmartDate _dataInspecao = new SmartDate(Talberia.InternalDateTime.Now);

        /// <summary>
        /// SmartDate(false) treats an empty value as the maximum date rather than the minimum, so
        /// an unset next-inspection date does not read as DateTime.MinValue.
        /// </summary>
        private SmartDate _dataProximaInspecao = new SmartDate(false);

        /// <summary>
        /// Stays empty for loaded records, because FetchObject puts the stored RNC column into
        /// _numeroRNCFormatado. The NumeroRNC getter then recovers the bare number from the
        /// formatted text.
        /// </summary>
        private string _numeroRNC = string.Empty;

        private string _numeroRNCFormatado = string.Empty;

        private string _numeroOiapp = string.Empty;

        private string _numeroLacre = string.Empty;

        private string _frotaNumero = string.Empty;

        private string _numeroFilme = string.Empty;

        private int _poses = 0;

        private string _certificadoDescontaminacaoNumero = string.Empty;

        private SmartDate _certificadoDescontaminacaoDataEmissao = new SmartDate(Talberia.InternalDateTime.Now);

        private string _descontaminadorNome = string.Empty;

        private string _numeroCIV = string.Empty;

        private string _observacao = string.Empty;

        /// <summary>
        /// Like _dataProximaInspecao, an empty due date counts as the maximum date.
        /// CalcularDataVencimento starts from this value and replaces it only when a matching
        /// product group is found.
        /// </summary>
        private SmartDate _dataVencimento = new SmartDate(false);

        private string _normas = string.Empty;

        private string _grupos = string.Empty;

        private string _placa = string.Empty;

        private string _chassi = string.Empty;

        private string _renavam = string.Empty;

        private string _proprietario = string.Empty;

        private string _dataConstrucao = string.Empty;

        private string _fabricante = string.Empty;

        private string _tipoEquipamento = string.Empty;

        private string _aplicadorRevestimento = string.Empty;

        private string _revestimento = string.Empty;

        private string _localInspecao = string.Empty;

        /// <summary>
        /// Loaded by ObterEquipamento from the service order. It is null until then, and
        /// CalcularDataVencimento, AtualizarMesesInseridosParaVencimento, NumeroLacre and
        /// NumeroLacreRule each check for null before use.
        /// </summary>
        private SIVPP.Library.Equipamento.EquipamentoViewChildInfo _equipamentoChild;

        private bool _utilizaLacre;

        private bool _exigeDescontaminacao;

        /// <summary>
        /// Set by the NumeroCIPP setter. NumeroCippRule re-checks number availability for an
        /// existing record only while this is true.
        /// </summary>
        private bool _alterado;

        private CIPPGruposProdutosList _gruposList;

        private bool _primeiraInspecao;

        private bool _isentoCIV;

        /// <summary>
        /// Zero means "not yet computed": the MesesInseridosParaVencimento getter recalculates
        /// whenever it reads zero.
        /// </summary>
        private int _mesesInseridosParaVencimento = 0;

        private string _motivoTrocaValidade = string.Empty;

        /// <summary>
        /// Set by the NumeroFilme setter. NumeroFilmeRule re-checks film availability for an
        /// existing record only while this is true.
        /// </summary>
        public bool NumeroFilmeAlterado = false;
        /// <summary>
        /// Default kept until DataPortal_Create copies the value from its criteria. Only the insert
        /// sends this value; the update does not.
        /// </summary>
        private string _criadoVersaoPonta = "NI";

        #endregion Atributos

        #region Propriedades

        /// <summary>
        /// Read-only, so the key changes only through FetchObject.
        /// </summary>
        [DataObjectField(true, false), NotNotifyPropertyChange()]
        public Guid Id
        {
            get { return _id; }
        }

        [NotNotifyPropertyChange()]
        public Guid Principal_EmpresasLlId
        {
            get { return _principal_EmpresasLlId; }
            set
            {
                // Assigning the same value does nothing, which keeps an unchanged edit from
                // marking the object dirty. The same guard is used by every setter in this class.
                if (!_principal_EmpresasLlId.Equals(value))
                {
                    _principal_EmpresasLlId = value;
                    PropertyHasChanged("Principal_EmpresasLlId");
                }
            }
        }

        [NotNotifyPropertyChange()]
        public Guid SIVPP_InspecaoId
        {
            get { return _sIVPP_InspecaoId; }
            set
            {
                if (!_sIVPP_InspecaoId.Equals(value))
                {
                    _sIVPP_InspecaoId = value;
                    PropertyHasChanged("SIVPP_InspecaoId");
                }
            }
        }

        [NotNotifyPropertyChange()]
        public Guid SIVPP_OrdensServicoId
        {
            get { return _sIVPP_OrdensServicoId; }
            set
            {
                if (!_sIVPP_OrdensServicoId.Equals(value))
                {
                    _sIVPP_OrdensServicoId = value;
                    PropertyHasChanged("SIVPP_OrdensServicoId");
                }
            }
        }

        [NotNotifyPropertyChange()]
        public Guid SIVPP_OrdensServicoItensId
        {
            get { return _sIVPP_OrdensServicoItensId; }
            set
            {
                if (!_sIVPP_OrdensServicoItensId.Equals(value))
                {
                    _sIVPP_OrdensServicoItensId = value;
                    PropertyHasChanged("SIVPP_OrdensServicoItensId");
                }
            }
        }

        [NotNotifyPropertyChange()]
        public Guid Principal_ContatosProprietarioId
        {
            get { return _principal_ContatosProprietarioId; }
            set
            {
                if (!_principal_ContatosProprietarioId.Equals(value))
                {
                    _principal_ContatosProprietarioId = value;
                    PropertyHasChanged("Principal_ContatosProprietarioId");
                }
            }
        }

        public string NumeroCIPP
        {
            get
            {
                // A stored number gets its prefix followed by the remainder padded to six digits.
                // For example, if EncontrarPrefixoNumeroCipp finds "A" in "A45", NumeroCIPPInt is
                // "45" and the result is "A000045". PadLeft does not shorten remainders longer
                // than six digits.
                if (!String.IsNullOrEmpty(_numeroCIPP))
                    return NumeroCIPPPrefixo + NumeroCIPPInt.PadLeft(6, '0');

                return _numeroCIPP; 
            }
            
            set
            {
                // Null becomes empty and the value is trimmed before comparison, so typing the
                // same number again with spaces raises no change.
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_numeroCIPP.Equals(value))
                {
                    _numeroCIPP = value;
                    // The formatted RNC may embed the CIPP number, so it is rebuilt here.
                    // _alterado is set so that NumeroCippRule queries availability again even for
                    // a record that already exists.
                    FormatarNumeroRNC();
                    _alterado = true;
                    PropertyHasChanged("NumeroCIPP");
                }
            }
        }

        

        public string NumeroCIPPAnterior
        {
            get { return _numeroCIPPAnterior; }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_numeroCIPPAnterior.Equals(value))
                {
                    _numeroCIPPAnterior = value;
                    PropertyHasChanged("NumeroCIPPAnterior");
                }
            }
        }

        [NotNotifyPropertyChange()]
        public Guid SIVPP_ResponsaveisInspecaoInsId
        {
            get { return _sIVPP_ResponsaveisInspecaoInsId; }
            set
            {
                if (!_sIVPP_ResponsaveisInspecaoInsId.Equals(value))
                {
                    _sIVPP_ResponsaveisInspecaoInsId = value;
                    // The name is reloaded before the change is announced, so bound views see the
                    // new inspector name together with the new ID. If the ID is not found, the
                    // previous name is kept.
                    ObterInspetorNome();
                    PropertyHasChanged("SIVPP_ResponsaveisInspecaoInsId");
                }
            }
        }

        public string Inspetor
        {
            get { return _inspetor; } 
            set 
            {
                if (value == null)
                    value = string.Empty;

                if (!_inspetor.Equals(value))
                {
                    _inspetor = value;
                    PropertyHasChanged("Inspetor");
                }
            }
        }

        [NotNotifyPropertyChange()]
        public Guid SIVPP_ResponsaveisInspecaoRTId
        {
            get { return _sIVPP_ResponsaveisInspecaoRTId; }
            set
            {
                if (!_sIVPP_ResponsaveisInspecaoRTId.Equals(value))
                {
                    _sIVPP_ResponsaveisInspecaoRTId = value;
                    // Same as the inspector: the technical manager's name is reloaded from the
                    // responsible-person list before notification, and an unknown ID leaves the
                    // old name in place.
                    ObterResponsavelTecnicoNome();
                    PropertyHasChanged("SIVPP_ResponsaveisInspecaoRTId");
                }
            }
        }

        public string ResponsavelTecnico
        {
            get { return _responsavelTecnico; } 
            set 
            {
                if (value == null)
                    value = string.Empty;

                if (!_responsavelTecnico.Equals(value))
                {
                    _responsavelTecnico = value;
                    PropertyHasChanged("ResponsavelTecnico");
                }
            }
        }

        public DateTime DataInspecao
        {
            get { return _dataInspecao.Date; }
            set
            {
                if (!_dataInspecao.Date.Equals(value))
                {
                    // The date is replaced first because CalcularDataVencimento reads
                    // _dataInspecao. The due and next-inspection dates are then recomputed before
                    // the rules run through PropertyHasChanged.
                    _dataInspecao = new SmartDate(value);
                    CalcularDataVencimento();
                    PropertyHasChanged("DataInspecao");
                }
            }
        }

        public string DataInspecaoString
        {
            get { return _dataInspecao.Text; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_dataInspecao.Equals(value))
                {
                    // Setting Text makes SmartDate parse the string into the date. The due date is
                    // then recomputed exactly as in the DataInspecao setter.
                    _dataInspecao.Text = value;
                    CalcularDataVencimento();
                    PropertyHasChanged("DataInspecaoString");
                }
            }
        }

        /// <summary>
        /// Data do mês previsto para próxima inspeção.
        /// </summary>
        public DateTime DataProximaInspecao
        {
            get { return _dataProximaInspecao.Date; }
            set
            {
                if (!_dataProximaInspecao.Date.Equals(value))
                {
                    // Only the stored date changes. The string form below is derived from it on
                    // every read.
                    _dataProximaInspecao.Date = value;
                    PropertyHasChanged("DataProximaInspecao");
                }
            }
        }

        public string DataProximaInspecaoString
        {
            // Formats month and year with the current culture and uppercases the result. For
            // example, where March is abbreviated "Mar", a March date prints as "MAR/" followed by
            // the four-digit year.
            get { return _dataProximaInspecao.ToString("MMM/yyyy").ToUpper(); }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_dataProximaInspecao.Equals(value))
                {
                    _dataProximaInspecao.Text = value;
                    PropertyHasChanged("DataProximaInspecaoString");
                }
            }
        }

        public string NumeroOiapp
        {
            get { return _numeroOiapp; }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_numeroOiapp.Equals(value))
                {
                    _numeroOiapp = value;
                    PropertyHasChanged("NumeroOiapp");
                }
            }
        }

        /// <summary>
        /// Propriedade que retorna o número do RNC quando o mesmo for formatado com o número do OIAPP e o número do CIPP é em branco.
        /// </summary>
        public string NumeroRNC
        {
            get
            {
                // The bare number is derived only when no explicit number is set. For example,
                // with NumeroOiapp "0012" and a loaded formatted value "0012-77", removing "0012-"
                // leaves "77".
                if (string.IsNullOrEmpty(_numeroRNC) &&
                    !string.IsNullOrEmpty(_numeroRNCFormatado))
                {
                    return _numeroRNCFormatado.Replace(string.Format("{0}-", NumeroOiapp), string.Empty).Trim();
                }

                return _numeroRNC;
            }

            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_numeroRNC.Equals(value))
                {
                    _numeroRNC = value;
                    // The formatted RNC is rebuilt because one of its configured forms embeds this
                    // number.
                    FormatarNumeroRNC();
                    PropertyHasChanged("NumeroRNC");
                }
            }
        }

        /// <summary>
        /// Propriedade que retorna o número do RNC formatado com o OIAPP e o número do CIPP ou da OS dependendo da configuração de emissão de RNC nos parâmetros.
        /// </summary>
        public string NumeroRNCFormatado
        {
            get { return _numeroRNCFormatado; }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_numeroRNCFormatado.Equals(value))
                {
                    _numeroRNCFormatado = value;
                    PropertyHasChanged("NumeroRNCFormatado");
                }
            }
        }

        public string NumeroLacre
        {
            get 
            {
                // When the linked equipment has a CTPP, the seal is reported as "NA" whatever the
                // field holds, and NumeroLacreRule also skips its required check. The insert and
                // update still send the stored _numeroLacre.
                if (_equipamentoChild != null &&
                    _equipamentoChild.PossuiCTPP)
                    return "NA";

                return _numeroLacre; 
            }
            set 
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_numeroLacre.Equals(value))
                {
                    _numeroLacre = value;
                    PropertyHasChanged("NumeroLacre");
                }
            }
        }

        public string FrotaNumero
        {
            get { return _frotaNumero; }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_frotaNumero.Equals(value))
                {
                    _frotaNumero = value;
                    PropertyHasChanged("FrotaNumero");
                }
            }
        }

        public string NumeroFilme
        {
            get { return _numeroFilme; }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_numeroFilme.Equals(value))
                {
                    _numeroFilme = value;
                    // Marks the film as changed so that NumeroFilmeRule re-checks availability on
                    // an existing record.
                    NumeroFilmeAlterado = true;
                    // Clearing the film also zeroes the pose count, without a change notification
                    // for Poses.
                    if (string.IsNullOrEmpty(_numeroFilme))
                        _poses = 0;
                    PropertyHasChanged("NumeroFilme");
                }
            }
        }

        public int Poses
        {
            get { return _poses; }
            set
            {
                if (!_poses.Equals(value))
                {
                    _poses = value;
                    PropertyHasChanged("Poses");
                }
            }
        }

        public string CertificadoDescontaminacaoNumero
        {
            get { return _certificadoDescontaminacaoNumero; }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_certificadoDescontaminacaoNumero.Equals(value))
                {
                    _certificadoDescontaminacaoNumero = value;
                    PropertyHasChanged("CertificadoDescontaminacaoNumero");
                }
            }
        }

        public DateTime CertificadoDescontaminacaoDataEmissao
        {
            get { return _certificadoDescontaminacaoDataEmissao.Date; }
            set
            {
                if (!_certificadoDescontaminacaoDataEmissao.Date.Equals(value))
                {
                    // The whole SmartDate is replaced, as in DataInspecao, rather than just its
                    // date being set.
                    _certificadoDescontaminacaoDataEmissao = new SmartDate(value);
                    PropertyHasChanged("CertificadoDescontaminacaoDataEmissao");
                }
            }
        }

        public string DescontaminadorNome
        {
            get { return _descontaminadorNome; }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_descontaminadorNome.Equals(value))
                {
                    _descontaminadorNome = value;
                    PropertyHasChanged("DescontaminadorNome");
                }
            }
        }

        public string CertificadoDescontaminacaoDataEmissaoString
        {
            // Text of the same SmartDate that backs CertificadoDescontaminacaoDataEmissao.
            // AddCommonRules links the two properties so that editing either one re-checks both.
            get { return _certificadoDescontaminacaoDataEmissao.Text; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_certificadoDescontaminacaoDataEmissao.Equals(value))
                {
                    _certificadoDescontaminacaoDataEmissao.Text = value;
                    PropertyHasChanged("CertificadoDescontaminacaoDataEmissaoString");
                }
            }
        }

        public string NumeroCIV
        {
            get { return _numeroCIV; }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_numeroCIV.Equals(value))
                {
                    _numeroCIV = value;
                    PropertyHasChanged("NumeroCIV");
                }
            }
        }

        public string Observacao
        {
            get { return _observacao; }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_observacao.Equals(value))
                {
                    _observacao = value;
                    PropertyHasChanged("Observacao");
                }
            }
        }

        /// <summary>
        /// Data do mês em que o CIPP deixará de ter validade.
        /// </summary>
        public DateTime DataVencimento
        {
            get { return _dataVencimento.Date; }
            set
            {
                if (!_dataVencimento.Date.Equals(value))
                {
                    _dataVencimento.Date = value;
                    PropertyHasChanged("DataVencimento");
                }
            }
        }

        public string DataVencimentoString
        {
            // Same month/year format as DataProximaInspecaoString. There is no setter; the due
            // date is set through DataVencimento or CalcularDataVencimento.
            get { return _dataVencimento.Date.ToString("MMM/yyyy").ToUpper(); }
        }

        public string Proprietario
        {
            get { return _proprietario; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_proprietario.Equals(value))
                {
                    _proprietario = value;
                    PropertyHasChanged("Proprietario");
                }
            }
        }

        public string Normas
        {
            get { return _normas; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_normas.Equals(value))
                {
                    _normas = value;
                    PropertyHasChanged("Normas");
                }
            }
        }

        public string Grupos
        {
            get { return _grupos; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_grupos.Equals(value))
                {
                    _grupos = value;
                    PropertyHasChanged("Grupos");
                }
            }
        }

        public string MotivoTrocaValidade
        {
            get { return _motivoTrocaValidade; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_motivoTrocaValidade.Equals(value))
                {
                    _motivoTrocaValidade = value;
                    PropertyHasChanged("MotivoTrocaValidade");
                }
            }
        }

        public string MotivoTrocaValidadeFormatado
        {
            get 
            {
                // Wraps the motive in a label sentence for display. It returns empty when no
                // motive is recorded.
                if (!string.IsNullOrEmpty(_motivoTrocaValidade))
                    return string.Format("Motivo da alteração da validade: '{0}'", _motivoTrocaValidade);

                return string.Empty;
            }  
            set
            {
                if (value == null) value = string.Empty;

                if (!_motivoTrocaValidade.Equals(value))
                {
                    _motivoTrocaValidade = value;
                    PropertyHasChanged("MotivoTrocaValidadeFormatado");
                }
            }
        }

        public SIVPP.Library.Equipamento.EquipamentoViewChildInfo EquipamentoChild
        {
            get { return _equipamentoChild; }
            set 
            {
                // object.Equals handles null on either side, so the equipment can be cleared or
                // set for the first time without a null dereference.
                if (!object.Equals(_equipamentoChild, value))
                {
                    _equipamentoChild = value;
                    PropertyHasChanged("EquipamentoChild");
                }
            }
        }

        public string LocalInspecao
        {
            get { return _localInspecao; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_localInspecao.Equals(value))
                {
                    _localInspecao = value;
                    PropertyHasChanged("LocalInspecao");
                }
            }
        }

        /// <summary>
        /// Aplica o NumeroLacre informado como uma propriedade de leitura e escrita.
        /// </summary>
        public bool UtilizaLacre
        {
            get { return _utilizaLacre; }
            set
            {
                if (!_utilizaLacre.Equals(value))
                {
                    _utilizaLacre = value;
                    // The notification is raised for NumeroLacre rather than for this flag, so the
                    // seal's required rule is re-evaluated as soon as the requirement changes.
                    PropertyHasChanged("NumeroLacre");
                }
            }
        }

        public bool ExigeDescontaminacao
        {
            get { return _exigeDescontaminacao; }
            set
            {
                if (!ExigeDescontaminacao.Equals(value))
                {
                    _exigeDescontaminacao = value;
                    // Announcing both dependent fields re-runs their required rules immediately,
                    // so the certificate number and the decontaminator name become required or
                    // optional together with this flag.
                    PropertyHasChanged("CertificadoDescontaminacaoNumero");
                    PropertyHasChanged("DescontaminadorNome");
                }
            }
        }

        public bool Alterado
        {
            get { return _alterado; }
            set
            {
                if (!_alterado.Equals(value))
                {
                    _alterado = value;
                    PropertyHasChanged("Alterado");
                }
            }
        }

        public bool PrimeiraInspecao
        {
            get { return _primeiraInspecao; }
            set
            {
                if (!_primeiraInspecao.Equals(value))
                {
                    _primeiraInspecao = value;
                    // AtualizarInspecao runs before the notification. It writes "1ª INSP" into
                    // NumeroCIPPAnterior when the flag is set and clears that field when the flag
                    // is unset, which also removes any previous number already entered.
                    AtualizarInspecao();
                    PropertyHasChanged("PrimeiraInspecao");
                }
            }
        }

        public bool IsentoCIV
        {
            get { return _isentoCIV; }
            set
            {
                if (!_isentoCIV.Equals(value))
                {
                    _isentoCIV = value;
                    PropertyHasChanged("IsentoCIV");
                }
            }
        }

        public int MesesInseridosParaVencimento
        {
            get 
            {
                // Calculated lazily. The value stays zero, and is recalculated on the next read,
                // when there is no equipment or the service-order item is not found.
                if(_mesesInseridosParaVencimento==0)
                    AtualizarMesesInseridosParaVencimento();

                return _mesesInseridosParaVencimento;
            }
            set
            {
                if(!_mesesInseridosParaVencimento.Equals(value))
                {
                    _mesesInseridosParaVencimento = value;
                    PropertyHasChanged("MesesInseridosParaVencimento");
                }
            }
        }

        public bool VerificarPrimeiraInspecao
        {
            // Returns the negation of the first-inspection flag.
            get { return !_primeiraInspecao; }
            set
            {
                if (!_primeiraInspecao.Equals(value))
                {
                    _primeiraInspecao = value;
                    PropertyHasChanged("VerificarPrimeiraInspecao");
                }
            }
        }

        public bool VerificarIsentoCIV
        {
            // Returns the negation of the exemption flag.
            get { return !_isentoCIV; }
            set
            {
                if (!_isentoCIV.Equals(value))
                {
                    _isentoCIV = value;
                    PropertyHasChanged("VerificarIsentoCIV");
                }
            }
        }

        /// <summary>
        /// Lista dos grupos de produtos selecionados.
        /// </summary>
        public CIPPGruposProdutosList GruposList
        {
            get { return _gruposList; }
            set
            {
                if (!_gruposList.Equals(value))
                {
                    _gruposList = value;
                    PropertyHasChanged("GruposList");
                }
            }
        }

        public string NumeroCIPPOriginal
        {
            get { return _numeroCIPPOriginal; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_numeroCIPPOriginal.Equals(value))
                {
                    _numeroCIPPOriginal = value;
                    PropertyHasChanged("NumeroCIPPOriginal");
                }
            }
        }

        public string NumeroCIPPPrefixo
        {
            // Recalculated from the raw number on every read. Both NumeroCIPP and NumeroCIPPInt
            // call this again, so the prefix lookup runs several times for each formatted read.
            get { return SIVPP.Library.Controle.ControleCIPP.ControleCIPPInclusaoSequencia.EncontrarPrefixoNumeroCipp(_numeroCIPP.ToCharArray()); }
        }

        public string NumeroCIPPInt
        {
            // Removes the first occurrence of the prefix. When the prefix is empty, IndexOf
            // returns 0 and Remove(0, 0) returns the whole raw number.
            get { return _numeroCIPP.Remove(_numeroCIPP.IndexOf(NumeroCIPPPrefixo), NumeroCIPPPrefixo.Length); }
        }

        #endregion Propriedades

        #region Comportamentos

        /// <summary>
        /// Valida o CIPP
        /// </summary>
        public override bool IsValid
        {
            // Includes the product-group list, so a broken rule on any child makes the whole
            // certificate invalid and blocks TrySave.
            get { return base.IsValid && _gruposList.IsValid; }
        }

        /// <summary>
        /// Retorna se o objeto esta ou não esta alterado
        /// </summary>
        public override bool IsDirty
        {
            // Includes the child list, so editing only the groups still makes Save reach
            // DataPortal_Update, which then updates only the children.
            get { return base.IsDirty || _gruposList.IsDirty; }
        }

        #endregion Comportamentos

        #region Métodos padrões

        /// <summary>
        /// Retorna o valor da chave primária do objeto.
        /// </summary>
        protected override object GetIdValue()
        {
            // CSLA uses this key for equality and hashing of business objects.
            return _id;
        }

        #endregion Métodos padrões

        #region Regras de Negócio

        protected override void AddInstanceBusinessRules()
        {
            // These rules are registered per instance because each handler reads this object's
            // private fields and queries the control tables. The base call keeps the rules
            // inherited from HistoricoBusinessBase.
            base.AddInstanceBusinessRules();
            
            ValidationRules.AddInstanceRule(NumeroCippRule, "NumeroCIPP");
            ValidationRules.AddInstanceRule(NumeroFilmeRule, "NumeroFilme");
            ValidationRules.AddInstanceRule(NumeroLacreRule, "NumeroLacre");
            ValidationRules.AddInstanceRule(CertificadoDescontaminacaoRule, "CertificadoDescontaminacaoNumero");
            ValidationRules.AddInstanceRule(DescontaminadorRule, "DescontaminadorNome");
            ValidationRules.AddInstanceRule(NumeroCivRule, "NumeroCIV");
            ValidationRules.AddInstanceRule(ValidarDataInspecaoRule, "DataInspecao", "O campo 'Data da Inspeção' não pode ser maior do que a data atual");
        }

        private bool NumeroCippRule(object target, RuleArgs e)
        {
            // An empty number passes this rule. Only the length rule in AddCommonRules applies to
            // NumeroCIPP.
            if (string.IsNullOrEmpty(_numeroCIPP))
                return true;

            // An existing record whose number has not been edited skips the database lookup
            // entirely.
            if (IsNew || Alterado)
            {
                if (!VerificaNumeroCippDisponivel())
                {
                    // Zero gets its own message. Any other failure means
                    // VerificaNumeroCippDisponivel found no free control entry and no usable
                    // inspection for the number.
                    if (_numeroCIPP.Equals("0"))
                        e.Description = "Número do CIPP não pode ser igual a zero.";
                    else
                        e.Description = "Número do CIPP não existe ou já foi utilizado, favor verifique o cadastro de controle de CIPP.";
                    return false;
                }
            }
            return true;
        }

        private bool NumeroFilmeRule(object target, RuleArgs e)
        {
            // Only new records or records whose film was edited are checked. An empty film passes,
            // because the availability query result is combined with a non-empty check.
            if (IsNew || NumeroFilmeAlterado)
            {
                if(!VerificaNumeroFilmeExistente(_numeroFilme) && !string.IsNullOrEmpty(_numeroFilme))
                {
                    e.Description = "Número do Filme não existe ou já foi utilizado, favor verifique o cadastro de controle de Filmes fotográficos.";
                    // A rejected film also drops its pose count, so AtualizarControlesUtilizados,
                    // which needs Poses above 0, will not mark it used.
                    _poses = 0;
                    return false;
                }
            }
            return true;
        }

        private bool NumeroLacreRule(object target, RuleArgs e)
        {
            // Equipment with a CTPP is exempt, matching the "NA" shown by the NumeroLacre getter.
            if (_equipamentoChild != null &&
                _equipamentoChild.PossuiCTPP)
                return true;

            // The seal is required only when VerificarLacreeDescontaminacao found a selected group
            // that uses a seal.
            if (_utilizaLacre && string.IsNullOrEmpty(_numeroLacre))
            {
                e.Description = "O campo 'Nº do Lacre' é obrigatório";
                return false;
            }
            return true;
        }

        private bool CertificadoDescontaminacaoRule(object target, RuleArgs e)
        {
            // Required only while decontamination is demanded. VerificarLacreeDescontaminacao sets
            // that flag from the groups and forces it off for a first inspection.
            if (_exigeDescontaminacao && string.IsNullOrEmpty(_certificadoDescontaminacaoNumero))
            {
                e.Description = "O campo 'Nº Certificado de Descontaminação' é obrigatório";
                return false;
            }
            return true;
        }

        private bool DescontaminadorRule(object target, RuleArgs e)
        {
            // Follows the same condition as the certificate number, so the certificate number and
            // the decontaminator name are always required together.
            if (_exigeDescontaminacao && string.IsNullOrEmpty(_descontaminadorNome))
            {
                e.Description = "O campo 'Descontaminador' é obrigatório";
                return false;
            }
            return true;
        }

        private bool NumeroCivRule(object target, RuleArgs e)
        {
            // A CIV number is needed unless the record is marked exempt. The IsentoCIV dependency
            // in AddCommonRules re-runs this rule when the exemption flag changes.
            if (string.IsNullOrEmpty(_numeroCIV) &&
                !_isentoCIV)
            {
                e.Description = "CIV não informado! Caso não tenha CIV, selecione que ele é Isento!";
                return false;
            }
            return true;
        }

        private bool ValidarDataInspecaoRule(object target, RuleArgs e)
        {
            // Delegates to DataInspecaoInvalida, which applies the future-date limit only in
            // certain inspection states.
            if (DataInspecaoInvalida(_dataInspecao))
            {
                e.Description = "A data da inspeção não pode ser superior à data atual.";
                return false;
            }
            return true;
        }

        private void AddCustomRules()
        {
 
        }

        private void AddCommonRules()
        {
            ValidationRules.AddRule(
                Csla.Validation.CommonRules.StringMaxLength,
                new Csla.Validation.CommonRules.MaxLengthRuleArgs("NumeroCIPP", 20));

            // For a first inspection, AtualizarInspecao fills this field with "1ª INSP", which
            // satisfies the required rule.
            ValidationRules.AddRule(CommonRules.StringRequired, "NumeroCIPPAnterior", "O campo 'Nº CIPP Anterior' é obrigatório");
            ValidationRules.AddRule(
                Csla.Validation.CommonRules.StringMaxLength,
                new Csla.Validation.CommonRules.MaxLengthRuleArgs("NumeroCIPPAnterior", 20));

            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "DataInspecaoString");
            // The true argument makes the dependency bidirectional, so editing the DateTime
            // property or its string twin re-checks the rules of both.
            ValidationRules.AddDependantProperty("DataInspecao", "DataInspecaoString", true);
            ValidationRules.AddDependantProperty("DataProximaInspecao", "DataProximaInspecaoString", true);

            ValidationRules.AddRule(
                Csla.Validation.CommonRules.StringMaxLength,
                new Csla.Validation.CommonRules.MaxLengthRuleArgs("NumeroRNCFormatado", 20));
            ValidationRules.AddRule(
                Csla.Validation.CommonRules.StringMaxLength,
                new Csla.Validation.CommonRules.MaxLengthRuleArgs("NumeroLacre", 20));
            ValidationRules.AddDependantProperty("VerificaLacre", "NumeroLacre", true);
            ValidationRules.AddRule(
                Csla.Validation.CommonRules.StringMaxLength,
                new Csla.Validation.CommonRules.MaxLengthRuleArgs("FrotaNumero", 20));

            ValidationRules.AddRule(
                Csla.Validation.CommonRules.StringMaxLength,
                new Csla.Validation.CommonRules.MaxLengthRuleArgs("CertificadoDescontaminacaoNumero", 50));
            ValidationRules.AddDependantProperty("ExigeDescontaminacao", "CertificadoDescontaminacaoNumero", true);
            ValidationRules.AddDependantProperty("CertificadoDescontaminacaoDataEmissao", "CertificadoDescontaminacaoDataEmissaoString", true);
            ValidationRules.AddRule(
                Csla.Validation.CommonRules.StringMaxLength,
                new Csla.Validation.CommonRules.MaxLengthRuleArgs("DescontaminadorNome", 255));

            ValidationRules.AddRule(
                Csla.Validation.CommonRules.StringMaxLength,
                new Csla.Validation.CommonRules.MaxLengthRuleArgs("NumeroCIV", 20));
            // This dependency is one-directional, so only changes to IsentoCIV trigger a re-check
            // of NumeroCIV.
            ValidationRules.AddDependantProperty("IsentoCIV", "NumeroCIV");

            ValidationRules.AddDependantProperty("DataVencimento", "DataVencimentoString", true);

            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "Normas");
            ValidationRules.AddRule(
                Csla.Validation.CommonRules.StringMaxLength,
                new Csla.Validation.CommonRules.MaxLengthRuleArgs("Normas", 50));

            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "Grupos", "Selecione os grupos de produtos");
            ValidationRules.AddRule(
                Csla.Validation.CommonRules.StringMaxLength,
                new Csla.Validation.CommonRules.MaxLengthRuleArgs("Grupos", 50));
            // The selected groups decide whether a seal and decontamination are required, so a
            // change to Grupos re-checks all three dependent fields.
            ValidationRules.AddDependantProperty("Grupos", "DescontaminadorNome", true);
            ValidationRules.AddDependantProperty("Grupos", "NumeroLacre", true);
            ValidationRules.AddDependantProperty("Grupos", "CertificadoDescontaminacaoNumero", true);

            // GuidRequired treats Guid.Empty as missing. Both responsible IDs start empty on a new
            // record, so a new record is invalid until both are chosen.
            ValidationRules.AddRule(Csla.Validation.CommonRules.GuidRequired, "SIVPP_ResponsaveisInspecaoInsId", "O campo 'Inspetor' é obrigatório");
            ValidationRules.AddRule(Csla.Validation.CommonRules.GuidRequired, "SIVPP_ResponsaveisInspecaoRTId", "O campo 'Responsável Técnico' é obrigatório");

            ValidationRules.AddDependantProperty("ExigeDescontaminacao", "DescontaminadorNome", true);
        }

        protected override void AddBusinessRules()
        {
            // Type-level rules go first; AddCustomRules currently registers nothing.
            AddCommonRules();
            AddCustomRules();
        }

        #endregion Regras de Negócio

        #region Autorizações

        public static bool CanGetObject()
        {
            // Each permission is a membership test of the current CSLA user against one fixed role
            // name.
            return Csla.ApplicationContext.User.IsInRole("CIPPViewGroup");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CIPPAddGroup");
        }

        public static bool CanEditObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CIPPEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CIPPDeleteGroup");
        }

        public static bool CanMudarValidadeObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CIPPMudarValidadeExecuteGroup");
        }

        #endregion Autorizações

        #region Factory Methods
        /// <summary>
        /// Protected so that callers must go through New or Get, which route through the
        /// DataPortal.
        /// </summary>
        protected CIPP()
        { /* require use of factory methods */ }

        public static CIPP New(Guid empresaId, Guid inspecaoId, Guid ordemServicoId, Guid ordemServicoItemId, Guid proprietarioId, Guid equipamentoId, string criadoVersaoPonta)
        {
            // DataPortal.Create with a CreateCriteria lands in DataPortal_Create below, which
            // fills the foreign keys and the looked-up fields.
            return DataPortal.Create<CIPP>(new CreateCriteria(empresaId, inspecaoId, ordemServicoId, ordemServicoItemId, proprietarioId, equipamentoId, criadoVersaoPonta));
        }

        public static CIPP Get(Guid id)
        {
            // DataPortal.Fetch with a Criteria lands in DataPortal_Fetch, which reads the row and
            // its product groups.
            return DataPortal.Fetch<CIPP>(new Criteria(id));
        }

        public static void Delete(Guid id)
        {
            // The object is loaded first and then marked for deletion. ApplyEdit commits any open
            // edit levels, and Save routes the deleted object to DataPortal_DeleteSelf.
            CIPP objeto = CIPP.Get(id);
            objeto.Delete();
            objeto.ApplyEdit();
            objeto.Save();
        }

        #endregion Factory Methods

        #region Data Access Portal

        #region Create

        /// <summary>
        /// Criteria para criar um novo CIPP.
        /// </summary>
        [Serializable]
        protected class CreateCriteria
        {
            public Guid EmpresaId = Guid.Empty;
            public Guid OrdemServicoId = Guid.Empty;
            public Guid OrdemServicoItemId = Guid.Empty;
            public Guid ProprietarioId = Guid.Empty;
            public Guid EquipamentoId = Guid.Empty;
            public Guid InspecaoId = Guid.Empty;
            public String CriadoVersaoPonta = string.Empty;

            /// <summary>
            /// Only carries the arguments of New through the DataPortal. Among these fields,
            /// EquipamentoId is not read by DataPortal_Create, which finds the equipment through
            /// the service order instead.
            /// </summary>
            public CreateCriteria(Guid empresaId, Guid inspecaoId, Guid ordemServicoId, Guid ordemServicoItemId, Guid proprietarioId, Guid equipamentoId, string criadoVersaoPonta)
            {
                this.EmpresaId = empresaId;
                this.InspecaoId = inspecaoId;
                this.OrdemServicoId = ordemServicoId;
                this.OrdemServicoItemId = ordemServicoItemId;
                this.ProprietarioId = proprietarioId;
                this.EquipamentoId = equipamentoId;
                this.CriadoVersaoPonta = criadoVersaoPonta;
            }
        }

        /// <summary>
        /// Implementa o create do business.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            // The child list is created first because IsValid and IsDirty dereference it. The IDs
            // are copied before the lookups because each lookup below queries by them.
            _gruposList = CIPPGruposProdutosList.New();
            _sIVPP_OrdensServicoId = criteria.OrdemServicoId;
            _sIVPP_OrdensServicoItensId = criteria.OrdemServicoItemId;
            _principal_ContatosProprietarioId = criteria.ProprietarioId;
            _principal_EmpresasLlId = criteria.EmpresaId;
            _sIVPP_InspecaoId = criteria.InspecaoId;
            _criadoVersaoPonta = criteria.CriadoVersaoPonta;
            // FormatarNumeroRNC needs the company and service-order IDs. With no CIPP number yet,
            // the CippNumero form of the RNC stays empty.
            FormatarNumeroRNC();
            ObterEquipamento();
            ObterLocalInspecaoNome();
            ObterProprietarioNome();
            // AtualizarNormas may set PrimeiraInspecao, which in turn fills NumeroCIPPAnterior
            // with "1ª INSP".
            AtualizarNormas();
            // Edits are committed and the rules are run, so a brand-new certificate immediately
            // reports its missing fields.
            ApplyEdit();
            base.ValidationRules.CheckRules();
        }

        #endregion Create

        #region Fetch

        /// <summary>
        /// Criteria para recuperar um CIPP pré-existente.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            /// <summary>
            /// Carries only the key, for both fetch and delete.
            /// </summary>
            public Guid Id;

            public Criteria(Guid id)
            {
                this.Id = id;
            }
        }

        /// <summary>
        /// Implementa o fetch do business.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            // A failure to open the connection is rethrown as DatabaseConnectionException. The
            // open connection is then shared by the root read and the child read.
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
        /// Executa o fetch do objeto raiz e de seus filhos se existirem.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_CIPP_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // The first result set holds the root row. Equipment is loaded before
                    // CheckRules because NumeroLacreRule reads _equipamentoChild.
                    FetchObject(dr);
                    ObterEquipamento();
                    ObterProprietarioNome();
                    base.ValidationRules.CheckRules();
                    // Rules run before the children are read. FetchChildren then advances to the
                    // next result set for the product groups.
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Carrega uma instância do campo privado com o objeto raiz.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // A missing row raises RowNotFoundException. Any read error is wrapped in
            // DataReaderException.
            if (!dr.Read())
            {
                throw new RowNotFoundException();
            }

            try
            {
                //Ids
                _id = dr.GetGuid("Id");
                // The fields are assigned directly rather than through the setters, so loading
                // triggers no recalculation, lookups or change notification.
                _principal_EmpresasLlId = dr.GetGuid("Principal_EmpresasLlId");
                _sIVPP_InspecaoId = dr.GetGuid("SIVPP_InspecaoId");
                _sIVPP_OrdensServicoId = dr.GetGuid("SIVPP_OrdensServicoId");
                _sIVPP_OrdensServicoItensId = dr.GetGuid("SIVPP_OrdensServicoItensId");
                _principal_ContatosProprietarioId = dr.GetGuid("Principal_ContatosProprietarioId");
                // The original number is captured here so that a later save can tell whether the
                // number was replaced.
                _numeroCIPPOriginal = _numeroCIPP = dr.GetString("NumeroCIPP");
                _numeroCIPPAnterior = dr.GetString("NumeroCIPPAnterior");
                _sIVPP_ResponsaveisInspecaoRTId = dr.GetGuid("SIVPP_ResponsaveisInspecaoRTId");
                _sIVPP_ResponsaveisInspecaoInsId = dr.GetGuid("SIVPP_ResponsaveisInspecaoInsId");
                // Each date is read with the same empty-is-min setting as its field's default, so
                // an empty column gives the same kind of empty SmartDate that a new object has.
                _dataInspecao = dr.GetSmartDate("DataInspecao", _dataInspecao.EmptyIsMin, DateTimeKind.Local);
                _dataProximaInspecao = dr.GetSmartDate("DataProximaInspecao", _dataProximaInspecao.EmptyIsMin, DateTimeKind.Local);
                // The database holds only the formatted RNC. _numeroRNC stays empty, and the
                // NumeroRNC getter derives the bare number from this value.
                _numeroRNCFormatado = dr.GetString("NumeroRNC");
                _numeroLacre = dr.GetString("NumeroLacre");
                _frotaNumero = dr.GetString("FrotaNumero");
                _numeroFilme = dr.GetString("NumeroFilme");
                _poses = dr.GetInt32("Poses");
                _certificadoDescontaminacaoNumero = dr.GetString("CertificadoDescontaminacaoNumero");
                _certificadoDescontaminacaoDataEmissao = dr.GetSmartDate("CertificadoDescontaminacaoDataEmissao", _certificadoDescontaminacaoDataEmissao.EmptyIsMin, DateTimeKind.Local);
                _descontaminadorNome = dr.GetString("DescontaminadorNome");
                _numeroCIV = dr.GetString("NumeroCIV");
                _observacao = dr.GetString("Observacao");
                _dataVencimento = dr.GetSmartDate("DataVencimento", _dataVencimento.EmptyIsMin, DateTimeKind.Local);
                _normas = dr.GetString("Normas");
                _grupos = dr.GetString("Grupos");
                _primeiraInspecao = dr.GetBoolean("PrimeiraInspecao");
                _isentoCIV = dr.GetBoolean("IsentoCIV");
                _motivoTrocaValidade = dr.GetString("MotivoTrocaValidade");
   
            }

            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Carrega os campos privados com os filhos se existirem.
        /// </summary>

        private void FetchChildren(SafeDataReader dr)
        {
            // The stored procedure returns the product groups as a second result set.
            dr.NextResult();
            _gruposList = CIPPGruposProdutosList.Get(dr);
            // The names are reloaded after the IDs are known. The local-inspection lookup also
            // resets NumeroOiapp from the company data.
            ObterLocalInspecaoNome();
            ObterInspetorNome();
            ObterResponsavelTecnicoNome();
        }

        #endregion Fetch

        #region Insert
        /// <summary>
        /// Implementa o insert do business.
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

                // The root row is inserted before the children, whose Update receives this object
                // as parent.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Executa o insert do objeto raiz.
        /// </summary>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_CIPP_Add";

                // Parameters come from the fields, except the CIPP number, which is sent in its
                // formatted form.
                AddInsertParameters(cm);

                try
                {
                   cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Every SqlException goes through CheckDataBaseRules, which always throws,
                    // either a friendlier DatabaseValidationException or the original error.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Adiciona os campos do objeto como parâmetros do command para insert.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasLlId", _principal_EmpresasLlId);
            cm.Parameters.AddWithValue("@SIVPP_InspecaoId", _sIVPP_InspecaoId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoItensId", _sIVPP_OrdensServicoItensId);
            cm.Parameters.AddWithValue("@Principal_ContatosProprietarioId", _principal_ContatosProprietarioId);
            // Because the property is sent, a number typed as "A45" is stored as its padded form,
            // for example "A000045", and loads back in that form.
            cm.Parameters.AddWithValue("@NumeroCIPP", NumeroCIPP);
            cm.Parameters.AddWithValue("@NumeroCIPPAnterior", _numeroCIPPAnterior);
            cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoRTId", _sIVPP_ResponsaveisInspecaoRTId);
            cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoInsId", _sIVPP_ResponsaveisInspecaoInsId);
            cm.Parameters.AddWithValue("@DataInspecao", _dataInspecao.DBValue);
            cm.Parameters.AddWithValue("@DataProximaInspecao", _dataProximaInspecao.DBValue);
            cm.Parameters.AddWithValue("@NumeroRNC", _numeroRNCFormatado);
            cm.Parameters.AddWithValue("@NumeroLacre", _numeroLacre);
            cm.Parameters.AddWithValue("@FrotaNumero", _frotaNumero);
            cm.Parameters.AddWithValue("@NumeroFilme", _numeroFilme);
            cm.Parameters.AddWithValue("@Poses", _poses);
            cm.Parameters.AddWithValue("@CertificadoDescontaminacaoNumero", _certificadoDescontaminacaoNumero);
            cm.Parameters.AddWithValue("@CertificadoDescontaminacaoDataEmissao", _certificadoDescontaminacaoDataEmissao.DBValue);
            cm.Parameters.AddWithValue("@DescontaminadorNome", _descontaminadorNome);
            cm.Parameters.AddWithValue("@NumeroCIV", _numeroCIV);
            cm.Parameters.AddWithValue("@Observacao", _observacao);
            cm.Parameters.AddWithValue("@DataVencimento", _dataVencimento.DBValue);
            cm.Parameters.AddWithValue("@Normas", _normas);
            cm.Parameters.AddWithValue("@Grupos", _grupos);
            cm.Parameters.AddWithValue("@PrimeiraInspecao", _primeiraInspecao);
            cm.Parameters.AddWithValue("@IsentoCIV", _isentoCIV);
            cm.Parameters.AddWithValue("@MotivoTrocaValidade", _motivoTrocaValidade);
            // Only the insert records this value; AddUpdateParameters has no matching parameter.
            cm.Parameters.AddWithValue("@CriadoVersaoPonta", _criadoVersaoPonta);
        }

        #endregion Insert

        #region Update
        /// <summary>
        /// Implementa o update do business.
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

                // base.IsDirty covers only the root's own fields, so a save that changed only
                // groups skips the root update. The children are passed on in every case.
                if (base.IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Executa o update do objeto raiz.
        /// </summary>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_CIPP_Update";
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
        /// Adiciona os campos do objeto como parâmetros do command para update.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasLlId", _principal_EmpresasLlId);
            cm.Parameters.AddWithValue("@SIVPP_InspecaoId", _sIVPP_InspecaoId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoItensId", _sIVPP_OrdensServicoItensId);
            cm.Parameters.AddWithValue("@Principal_ContatosProprietarioId", _principal_ContatosProprietarioId);
            // The CIPP number is sent in its formatted form here too, consistent with the insert.
            cm.Parameters.AddWithValue("@NumeroCIPP", NumeroCIPP);
            cm.Parameters.AddWithValue("@NumeroCIPPAnterior", _numeroCIPPAnterior);
            cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoRTId", _sIVPP_ResponsaveisInspecaoRTId);
            cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoInsId", _sIVPP_ResponsaveisInspecaoInsId);
            cm.Parameters.AddWithValue("@DataInspecao", _dataInspecao.DBValue);
            cm.Parameters.AddWithValue("@DataProximaInspecao", _dataProximaInspecao.DBValue);
            cm.Parameters.AddWithValue("@NumeroRNC", _numeroRNCFormatado);
            cm.Parameters.AddWithValue("@NumeroLacre", _numeroLacre);
            cm.Parameters.AddWithValue("@FrotaNumero", _frotaNumero);
            cm.Parameters.AddWithValue("@NumeroFilme", _numeroFilme);
            cm.Parameters.AddWithValue("@Poses", _poses);
            cm.Parameters.AddWithValue("@CertificadoDescontaminacaoNumero", _certificadoDescontaminacaoNumero);
            cm.Parameters.AddWithValue("@CertificadoDescontaminacaoDataEmissao", _certificadoDescontaminacaoDataEmissao.DBValue);
            cm.Parameters.AddWithValue("@DescontaminadorNome", _descontaminadorNome);
            cm.Parameters.AddWithValue("@NumeroCIV", _numeroCIV);
            cm.Parameters.AddWithValue("@Observacao", _observacao);
            cm.Parameters.AddWithValue("@DataVencimento", _dataVencimento.DBValue);
            cm.Parameters.AddWithValue("@Normas", _normas);
            cm.Parameters.AddWithValue("@Grupos", _grupos);
            cm.Parameters.AddWithValue("@PrimeiraInspecao", _primeiraInspecao);
            cm.Parameters.AddWithValue("@IsentoCIV", _isentoCIV);
            cm.Parameters.AddWithValue("@MotivoTrocaValidade", _motivoTrocaValidade);
        }
 
        /// <summary>
        /// Atualiza os relacionamentos com os filhos.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
            // Passing this lets the child list work against the parent's key on the same open
            // connection.
            _gruposList.Update(cn, this);
        }
        #endregion Update

        #region Delete

        /// <summary>
        /// Implementa o delete self do business.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Reuses the criteria-based delete with this object's own key.
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Implementa o delete do business.
        /// </summary>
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
        /// Executa o delete do objeto base.
        /// </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_CIPP_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                

                try
                {
                   // Delete errors go through the same constraint-to-message mapping as insert and
                   // update.
                   cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }
        #endregion Delete
        #endregion Data Access Portal

        #region Override Methods

        public override CIPP Save()
        {
            // base.Save returns the saved copy. After a successful insert or update that copy is
            // no longer dirty, so IsSavable is false and the control tables are updated. A failing
            // save throws before this check.
            CIPP ret = base.Save();

            if (!ret.IsSavable)
            {
                AtualizarControlesUtilizados(ret);
            }
            
            return ret;
        }

        #endregion Override Methods

        #region Support Members

        /// <summary>
        /// Método que verifica as restrições configuradas no banco de dados do SQL Server
        /// na tentativa da execução de alguns dos métodos <i>DataPortal</i>. Caso ocorra
        /// a apresentação de alguma exceção específica, este método trata de fornecer mensagens
        /// amigáveis indicando o motivo do erro, caso contrário a exceção será repassada.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            // The SQL error text is matched against constraint names in order, and the first match
            // produces a localized message, with the number inserted for the unique-number index.
            if (ex.Message.Contains("IX_SIVPP_CIPP_Numero"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_CIPP_Numero, NumeroCIPP));
            else if (ex.Message.Contains("FK_SIVPP_CIPP_Principal_Contatos"))
                throw new DatabaseValidationException(String.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIPP_Principal_Contatos_Cadastro));
            else if (ex.Message.Contains("FK_SIVPP_CIPP_SIVPP_OrdensServico"))
                throw new DatabaseValidationException(String.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIPP_SIVPP_OrdensServico_Cadastro));
            else if (ex.Message.Contains("FK_SIVPP_FotosManual_SIVPP_CIPP"))
                throw new DatabaseValidationException(String.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_FotosManual_SIVPP_CIPP_Exclusao));
            else if (ex.Message.Contains("FK_SIVPP_CIPP_SIVPP_Equipamentos"))
                throw new DatabaseValidationException(String.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIPP_SIVPP_Equipamentos_Cadastro));
            else if (ex.Message.Contains("FK_SIVPP_CIPP_SIVPP_ResponsaveisInspecaoIns"))
                throw new DatabaseValidationException(String.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIPP_SIVPP_ResponsaveisInspecaoIns_Cadastro));
            else if (ex.Message.Contains("FK_SIVPP_CIPP_Principal_Empresas"))
                throw new DatabaseValidationException(String.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIPP_Principal_Empresas_Cadastro));
            else if (ex.Message.Contains("FK_SIVPP_CIPP_SIVPP_OrdensServicoItens"))
                throw new DatabaseValidationException(String.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIPP_SIVPP_OrdensServicoItens_Cadastro));
            else if (ex.Message.Contains("FK_SIVPP_CIPP_SIVPP_ResponsaveisInspecaoRT"))
                throw new DatabaseValidationException(String.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIPP_SIVPP_ResponsaveisInspecaoRT_Cadastro));
            else if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);
            else
                throw ex;
        }

        /// <summary>
        /// Obtém as normas referentes ao serviço que consta na ordem de serviço local.
        /// </summary>
        public void AtualizarNormas()
        {
            // Only the first service-order item, and its first service, are looked at. With norms
            // "X" and "Y", the loop builds "X/Y/" and the trailing slash is then removed, giving
            // "X/Y".
            string normas = string.Empty;
            OrdemServico.OrdemServicoItem.OrdemServicoItemViewListInfo ordensServicoItemList = OrdemServico.OrdemServicoItem.OrdemServicoItemViewListInfo.GetById(_sIVPP_OrdensServicoItensId);
            Servico.ServicoViewListInfo servicos = null;

            if (ordensServicoItemList.Count > 0)
            {
                servicos = Servico.ServicoViewListInfo.GetById(ordensServicoItemList[0].SIVPP_ServicosId);

                if (servicos.Count > 0)
                {
                    Servico.Servico servico = Servico.Servico.Get(servicos[0].Id);
                    
                    foreach (Servico.ServicoDocumentoInspecaoChild documentoInspecao in servico.Normas)
                    {
                        normas += documentoInspecao.Norma + "/";
                        
                        // Once any norm marks a construction norm, the flag stays true for the
                        // remaining norms. Setting it goes through the property, so
                        // NumeroCIPPAnterior becomes "1ª INSP".
                        if (!_primeiraInspecao)
                            PrimeiraInspecao = documentoInspecao.NormasDeContrucao;
                    }
                }
            }

            if (normas.Length > 0)
                normas = normas.Trim().Remove(normas.Length - 1);

            // Assigned through the property, so the required and length rules on Normas run.
            Normas = normas;
        }

        /// <summary>
        /// Preenche o campo 'Equipamento' com as informações do equipamento no momento que o objeto for criado.
        /// </summary>
        private void ObterEquipamento()
        {
            // Takes the first equipment linked to the service order. If none is found, the
            // previous value, possibly null, is kept.
            SIVPP.Library.Equipamento.EquipamentoViewListInfo equipamento = SIVPP.Library.Equipamento.EquipamentoViewListInfo.GetByOsId(_sIVPP_OrdensServicoId);

            if (equipamento.Count > 0)
                _equipamentoChild = equipamento[0];
        }

        private void ObterLocalInspecaoNome()
        {
            // Only the first row is used. The name and the OIAPP number are written to the fields
            // directly, without notification. An OIAPP of "12" becomes "0012".
            Empresas.EmpresasDadosGarraria.EmpresaDadoGarrariaComFinanceiroViewListInfo empDadosGarrariaList = Empresas.EmpresasDadosGarraria.EmpresaDadoGarrariaComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(_principal_EmpresasLlId);
            if (empDadosGarrariaList.Count > 0)
            {
                _localInspecao = empDadosGarrariaList[0].NomeRazaoSocial;
                _numeroOiapp = empDadosGarrariaList[0].NumeroOiapp.PadLeft(4, '0');
            }
        }

        private void ObterProprietarioNome()
        {
            // An unknown contact leaves the previous owner name unchanged.
            PrincipalLibrary.Contatos.ContatoViewListInfo contato = PrincipalLibrary.Contatos.ContatoViewListInfo.GetById(_principal_ContatosProprietarioId);

            if (contato.Count > 0)
                _proprietario = contato[0].NomeRazaoSocial;
        }

        /// <summary>
        /// Verifica, pelos grupos de produtos selecionados, se o lacre e a descontaminação são exigidos e atualiza os grupos.
        /// </summary>
        public void VerificarLacreeDescontaminacao()
        {
            // Both flags are reset and then ORed across the selected groups: the first group that
            // needs a seal or decontamination turns the flag on for good. A group missing from the
            // lookup adds only its name.
            _utilizaLacre  = false;
            _exigeDescontaminacao = false;
            string stringGrupo = string.Empty;

            foreach (CIPPGruposProdutosChild cippGruposProduto in _gruposList)
            {
                SIVPP.Library.GrupoProduto.GrupoProdutoViewListInfo grupoProduto = SIVPP.Library.GrupoProduto.GrupoProdutoViewListInfo.GetByNome(cippGruposProduto.Grupo);

                if (grupoProduto.Count > 0)
                {
                    if (!_utilizaLacre)
                        _utilizaLacre = grupoProduto[0].UtilizaLacre;

                    if (!_exigeDescontaminacao)
                        _exigeDescontaminacao = grupoProduto[0].ExigeDescontaminacao;
                }

                if (stringGrupo != string.Empty)
                    stringGrupo += "/";
                    
                stringGrupo += cippGruposProduto.Grupo;
            }

            if (!string.IsNullOrEmpty(stringGrupo))
            {
                // The joined names are split back into an array so that they can be sorted.
                string[] grupos = Array.ConvertAll<string, string>(stringGrupo.Split('/'),
                    delegate(string s)
                    {
                        return Convert.ToString(s);
                    });

                StringComparer comparer = StringComparer.InvariantCultureIgnoreCase;
                // The sort ignores case and is culture-invariant. For example, "Inflamaveis", "2"
                // and "1A" sort to "1A", "2", "Inflamaveis".
                Array.Sort<string>(grupos, comparer);
                stringGrupo = "";
                string stringTemp = "";

                foreach (string str in grupos)
                {
                    // Names of one or two characters are placed before longer names, each part
                    // keeping the sorted order. The example above gives "1A/2/" followed by
                    // "Inflamaveis/".
                    if (str.Length > 2)
                        stringTemp += string.Format("{0}/", str);
                    else
                        stringGrupo += string.Format("{0}/", str);
                }

                stringGrupo = string.Format("{0}{1}", stringGrupo, stringTemp);
                // The final trailing slash is removed, giving "1A/2/Inflamaveis".
                stringGrupo = stringGrupo.Remove(stringGrupo.LastIndexOf("/"));
            }

            Grupos = stringGrupo;

            // A first inspection never requires decontamination, whatever the groups say. Going
            // through the property re-runs both dependent required rules.
            if (_primeiraInspecao)
                ExigeDescontaminacao = false;

            // Edits are committed and all rules are re-run, because the two flags were written
            // directly to the fields without notification.
            ApplyEdit();
            base.ValidationRules.CheckRules();
        }

        public void AtualizarGruposSelecionados()
        {
            // Groups affect the due date, so a new selection recomputes the due and
            // next-inspection dates.
            CalcularDataVencimento();
        }

        private void AtualizarMesesInseridosParaVencimento()
        {
            // Without equipment there is no construction date, so the field is left as it is.
            if (_equipamentoChild == null)
                return;

            DateTime dataConstrucao = _equipamentoChild.DataConstrucao;

            if (OrdemServico.OrdemServicoItem.OrdemServicoItemViewListInfo.GetById(_sIVPP_OrdensServicoItensId).Count > 0)
            {
                // The age is in years with a month fraction. Built in month 9 and inspected 12
                // calendar years later in month 3, it gives 12 + (3 − 9) / 12 = 11.5, which falls
                // in the over-10-to-15 band.
                double anos = _dataInspecao.Date.Year - dataConstrucao.Year;
                anos += (_dataInspecao.Date.Month - dataConstrucao.Month) / 12.0;
                int meses = 0;
                int mesesInseridoTemp = Int32.MaxValue;

                foreach (CIPPGruposProdutosChild cippGrupoProdutoChild in GruposList)
                {
                    GrupoProduto.GrupoProdutoViewListInfo grupoProduto = GrupoProduto.GrupoProdutoViewListInfo.GetByNome(cippGrupoProdutoChild.Grupo);

                    if (grupoProduto.Count > 0)
                    {
                        // The bands are up to 10 years, over 10 to 15, over 15 to 20, and over 20.
                        // Each band reads a different month count from the group's lookup row.
                        if (anos <= 10)
                            meses = grupoProduto[0].T10;
                        else if (anos > 10 && anos <= 15)
                            meses = grupoProduto[0].T10A15;
                        else if (anos > 15 && anos <= 20)
                            meses = grupoProduto[0].T15A20;
                        else
                            meses = grupoProduto[0].T20;

                        // The smallest month count over all found groups is kept, so the strictest
                        // group decides.
                        if (meses < mesesInseridoTemp)
                            mesesInseridoTemp = meses;
                    }
                }

                // If the groups exist but none is found in the lookup, this stores Int32.MaxValue,
                // which is not zero, so the getter will not recompute it.
                _mesesInseridosParaVencimento = mesesInseridoTemp;
            }
        }

        /// <summary>
        /// Calcula a data de vencimento de acordo com os grupos de produtos e a data de construção.
        /// </summary>
        public void CalcularDataVencimento()
        {
            // Without equipment there is nothing to compute, and the dates keep their current
            // values.
            if (_equipamentoChild == null)
                return;

            DateTime dataConstrucao = _equipamentoChild.DataConstrucao;
            OrdemServico.OrdemServicoItem.OrdemServicoItemViewListInfo ordemServicoItem = OrdemServico.OrdemServicoItem.OrdemServicoItemViewListInfo.GetById(_sIVPP_OrdensServicoItensId);
            // The current values are the starting point, so they are kept when the service-order
            // item is not found.
            DateTime dataVencimento = _dataVencimento.Date;
            DateTime dataProximaInspecao = _dataProximaInspecao.Date;
            int mesesInseridoTemp = _mesesInseridosParaVencimento;

            if (ordemServicoItem.Count > 0)
            {
                double anos = _dataInspecao.Date.Year - dataConstrucao.Year;
                anos += (_dataInspecao.Date.Month - dataConstrucao.Month) / 12.0;
                int meses = 0;

                // MinValue is a marker for "no candidate yet". If the groups exist but none is
                // found in the lookup, the due date stays MinValue.
                if (GruposList.Count > 0)
                    dataVencimento = DateTime.MinValue;

                foreach (CIPPGruposProdutosChild cippGrupoProdutoChild in GruposList)
                {
                    GrupoProduto.GrupoProdutoViewListInfo grupoProduto = GrupoProduto.GrupoProdutoViewListInfo.GetByNome(cippGrupoProdutoChild.Grupo);

                    if (grupoProduto.Count > 0)
                    {
                        if (anos <= 10)
                            meses = grupoProduto[0].T10;
                        else if (anos > 10 && anos <= 15)
                            meses = grupoProduto[0].T10A15;
                        else if (anos > 15 && anos <= 20)
                            meses = grupoProduto[0].T15A20;
                        else
                            meses = grupoProduto[0].T20;

                        // The candidate is the inspection date plus the band's months. For
                        // example, groups giving 24 and 36 months produce candidates 24 and 36
                        // months after the inspection.
                        DateTime dataVencimentoTemp = _dataInspecao.Date.AddMonths(meses);

                        // The earliest candidate wins, here the 24-month one. The next-inspection
                        // date and the month count follow that same group.
                        if (dataVencimento == DateTime.MinValue ||
                            dataVencimento.Date > dataVencimentoTemp.Date)
                        {
                            dataVencimento = dataVencimentoTemp;
                            dataProximaInspecao = dataVencimentoTemp;
                            mesesInseridoTemp = meses;
                        }
                    }
                }
            }

            // The results are assigned through the properties, so change notifications and
            // dependent rules run for each.
            DataVencimento = dataVencimento;
            DataProximaInspecao = dataProximaInspecao;
            MesesInseridosParaVencimento = mesesInseridoTemp;
        }

        /// <summary>
        /// Atualizar os tipos de controles que foram utilizados e não utilizados, ao sair do CIPP
        /// </summary>
        private void AtualizarControlesUtilizados(CIPP obj)
        {
            // The control records are updated only when the service order exists, because its
            // number goes into each control's reason text.
            OrdemServico.OrdemServicoViewListInfo osList = OrdemServico.OrdemServicoViewListInfo.GetById(obj.SIVPP_OrdensServicoId);

            if (osList.Count > 0)
            {
                // The padded forms of the current and original numbers are used as the
                // control-table keys.
                string numCIPPTemp = obj.NumeroCIPP.PadLeft(6, '0');
                string numCIPPOriginal = obj._numeroCIPPOriginal.PadLeft(6, '0');

                Controle.ControleCIPP.ControleCIPPViewListInfo controleCippViewList =
                    Controle.ControleCIPP.ControleCIPPViewListInfo.GetByNumeroCIPP(obj.Principal_EmpresasLlId, numCIPPTemp);

                if (controleCippViewList.Count > 0)
                {
                    Controle.ControleCIPP.ControleCIPP controleCipp = Controle.ControleCIPP.ControleCIPP.Get(controleCippViewList[0].Id);
                    // The current number is marked used, with a reason naming the inspection date
                    // and the service-order number, and linked to the inspector.
                    controleCipp.Estado = Controle.StatusControleEnum.Utilizado;
                    controleCipp.Motivo = "Utilizado no dia " + DataInspecaoString + ", na Os de nº " + osList[0].Numero;
                    controleCipp.SIVPP_ResponsaveisInspecaoId = obj.SIVPP_ResponsaveisInspecaoInsId;
                    controleCipp.ApplyEdit();
                    controleCipp.Save();
                }

                // If the number changed since it was loaded, the control entry of the old number
                // is returned to available and its reason and inspector are cleared.
                if (numCIPPOriginal != numCIPPTemp)
                {
                    controleCippViewList = Controle.ControleCIPP.ControleCIPPViewListInfo.GetByNumeroCIPP(obj.Principal_EmpresasLlId, numCIPPOriginal);

                    if (controleCippViewList.Count > 0)
                    {
                        Controle.ControleCIPP.ControleCIPP controleCipp = Controle.ControleCIPP.ControleCIPP.Get(controleCippViewList[0].Id);
                        controleCipp.Estado = Controle.StatusControleEnum.Disponivel;
                        controleCipp.Motivo = string.Empty;
                        controleCipp.SIVPP_ResponsaveisInspecaoId = Guid.Empty;
                        controleCipp.ApplyEdit();
                        controleCipp.Save();
                    }
                }

                // The seal is marked used only when there is a seal number; the "NA" shown for
                // CTPP equipment is also looked up here.
                if (!string.IsNullOrEmpty(obj.NumeroLacre))
                {
                    Controle.ControleLacre.ControleLacreViewListInfo controleLacreList =
                        Controle.ControleLacre.ControleLacreViewListInfo.GetByNumeroLacre(obj.Principal_EmpresasLlId, obj.NumeroLacre);

                    if (controleLacreList.Count > 0)
                    {
                        Controle.ControleLacre.ControleLacre controleLacre = Controle.ControleLacre.ControleLacre.Get(controleLacreList[0].Id);
                        controleLacre.Estado = Controle.StatusControleEnum.Utilizado;
                        controleLacre.Motivo = "Utilizado no dia " + DataInspecaoString + ", na Os de nº " + osList[0].Numero;
                        controleLacre.SIVPP_ResponsaveisInspecaoId = obj.SIVPP_ResponsaveisInspecaoInsId;
                        controleLacre.ApplyEdit();
                        controleLacre.Save();
                    }
                }

                // The film is marked used only when it has at least one pose. The lookup is keyed
                // by film number and pose count together.
                if (!string.IsNullOrEmpty(obj.NumeroFilme) && obj.Poses > 0)
                {
                    Controle.ControleFilme.ControleFilmeViewListInfo controleFilmeList =
                        Controle.ControleFilme.ControleFilmeViewListInfo.GetByNumeroFilme(obj.Principal_EmpresasLlId, obj.NumeroFilme, obj.Poses);

                    if (controleFilmeList.Count > 0)
                    {
                        Controle.ControleFilme.ControleFilme controleFilme = Controle.ControleFilme.ControleFilme.Get(controleFilmeList[0].Id);
                        controleFilme.Estado = Controle.StatusControleEnum.Utilizado;
                        controleFilme.Motivo = "Utilizado no dia " + DataInspecaoString + ", na Os de nº " + osList[0].Numero;
                        controleFilme.SIVPP_ResponsaveisInspecaoId = obj.SIVPP_ResponsaveisInspecaoInsId;
                        controleFilme.ApplyEdit();
                        controleFilme.Save();
                    }
                }

                if(osList.Count > 0)
                {
                    // Links the equipment-number control entry to the inspector. The lookup reads
                    // obj.EquipamentoChild.NumeroEquipamento.
                    Controle.ControleNumeroEquipamento.ControleNumeroEquipamentoViewListInfo controleLacreList =
                        Controle.ControleNumeroEquipamento.ControleNumeroEquipamentoViewListInfo.GetByNumero(obj.EquipamentoChild.NumeroEquipamento);

                    if (controleLacreList.Count > 0)
                    {
                        Controle.ControleNumeroEquipamento.ControleNumeroEquipamento controleLacre =
                            Controle.ControleNumeroEquipamento.ControleNumeroEquipamento.Get(controleLacreList[0].Id);
                        controleLacre.SIVPP_ResponsaveisInspecaoId = obj.SIVPP_ResponsaveisInspecaoInsId;
                        controleLacre.ApplyEdit();
                        controleLacre.Save();
                    }
                }

                // The saved number becomes the new original on this instance, so a later save
                // compares against it.
                _numeroCIPPOriginal = NumeroCIPP;
            }
        }

        public bool VerificaNumeroCippDisponivel()
        {
            // The number is padded to six characters, as in AtualizarControlesUtilizados. A free
            // control entry for this company makes the number available immediately.
            string numeroCipp = NumeroCIPP.PadLeft(6, '0');
            Controle.ControleCIPP.ControleCIPPViewListInfo cippList = Controle.ControleCIPP.ControleCIPPViewListInfo.GetByNumeroCIPPDisponivel(_principal_EmpresasLlId, numeroCipp);
            
            if (cippList.Count > 0)
                return true;

            // Otherwise the number is looked up among inspections whose own state and whose
            // service order are both not cancelled. Single quotes are doubled so the number stays
            // inside the SQL literal.
            Inspecoes.InspecoesViewListInfo inspecaoList = Inspecoes.InspecoesViewListInfo.Get(string.Format("NumeroCIPP = '{0}' AND Situacao <> 'CA' AND SituacaoOS <> 'CA'", numeroCipp.Replace("'", "''")));

            // cippList is already known to be empty here, so an unused number with no control
            // entry is reported unavailable.
            if (inspecaoList.Count == 0 &&
                cippList.Count == 0)
                return false;

            // This record's own inspection is ignored. Any other inspection with the number makes
            // it unavailable if it belongs to another service-order item, is still open, or was
            // approved.
            foreach (Inspecoes.InspecoesViewChildInfo inspecao in inspecaoList)
            {
                if (inspecao.Id == _sIVPP_InspecaoId)
                    continue;
                if (inspecao.SIVPP_OrdemServicoItemId != _sIVPP_OrdensServicoItensId)
                    return false;
                if (inspecao.Situacao == Listas.SituacaoInspecaoEnum.Aberta)
                    return false;
                if (inspecao.Aprovado)
                    return false;
            }

            // Reached when every other inspection using the number is a closed, unapproved
            // inspection of the same service-order item.
            return true;
        }

        private bool VerificaNumeroFilmeExistente(string numeroFilme)
        {
            // A film is valid only if a control entry lists it as available. Unlike the CIPP
            // number, it is not filtered by company.
            if (Controle.ControleFilme.ControleFilmeViewListInfo.GetByNumeroFilmeDisponivel(numeroFilme).Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Obtém o próximo número CIPP. 
        /// </summary>
        public void ObterNumeroCIPPDisponivel()
        {
            // Buscar o próximo Cipp disponível a partir do maior número utilizado e atualizar o NumeroCIPP do objeto Cipp.
            Controle.ControleCIPP.ControleCIPPViewListInfo cippList = Controle.ControleCIPP.ControleCIPPViewListInfo.ObterProximoCippDisponivel(_principal_EmpresasLlId);

            if (cippList.Count > 0)
            {
                // The number is assigned through the property, so the RNC is reformatted and
                // _alterado makes NumeroCippRule validate it.
                NumeroCIPP = cippList[0].Numero.ToString().PadLeft(6, '0');
                ObterLocalInspecaoNome();
            }
        }

        /// <summary>
        /// Formata o número de registo de inspeção de vazamento (OIAPP - NumeroCIPP).
        /// </summary>
        private void FormatarNumeroRNC()
        {
            // Rebuilds NumeroOiapp and NumeroRNCFormatado from the company's garage data and its
            // RNC numbering parameter. Without garage data or parameters, the formatted RNC is
            // left unchanged.
            SIVPP.Library.Empresas.EmpresasDadosGarraria.EmpresaDadoGarrariaComFinanceiroViewListInfo empDadosGarrariaList = SIVPP.Library.Empresas.EmpresasDadosGarraria.EmpresaDadoGarrariaComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(_principal_EmpresasLlId);

            if (empDadosGarrariaList.Count > 0)
            {
                NumeroOiapp = empDadosGarrariaList[0].NumeroOiapp.PadLeft(4, '0');
                Library.Parametros.ParametroViewListInfo parametro = Parametros.ParametroViewListInfo.GetByEmpresaId(empDadosGarrariaList[0].Principal_EmpresasId);

                if (parametro.Count > 0)
                {
                    // The formatted value is cleared first, so it stays empty when the chosen
                    // source is empty.
                    NumeroRNCFormatado = string.Empty;
                    Listas.IdentificacaoNumeroRNCEnum valor = Listas.IdentificacaoNumeroRNCListValue.GetEnum(parametro[0].NumeroRNCTipo);

                    if (valor.Equals(Listas.IdentificacaoNumeroRNCEnum.OSNumero))
                    {
                        OrdemServico.OrdemServicoViewListInfo os = OrdemServico.OrdemServicoViewListInfo.GetById(_sIVPP_OrdensServicoId);
                        // The RNC uses the service-order number. With OIAPP "0012" and order
                        // number 345, the result is "0012-345".
                        NumeroRNCFormatado = string.Format("{0}-{1}", NumeroOiapp, os[0].Numero);
                    }
                    else if (valor.Equals(Listas.IdentificacaoNumeroRNCEnum.CippNumero))
                    {
                        // The RNC uses the formatted CIPP number, for example "0012-A000045". With
                        // no number it stays empty.
                        NumeroRNCFormatado = string.IsNullOrEmpty(NumeroCIPP) ?
                            string.Empty :
                            string.Format("{0}-{1}", NumeroOiapp, NumeroCIPP);
                    }
                    else
                    {
                        // Any other setting uses the value of the NumeroRNC property.
                        NumeroRNCFormatado = string.Format("{0}-{1}", NumeroOiapp, NumeroRNC);
                    }
                }
            }
        }

        private void ObterInspetorNome()
        {
            // The inspector's name comes from the responsible-person list in the financial
            // library. An unknown ID leaves the name unchanged.
            FinanceiroLibrary.ResponsaveisInspecao.ResponsavelInspecaoViewListInfo responsavelInspecao = FinanceiroLibrary.ResponsaveisInspecao.ResponsavelInspecaoViewListInfo.GetById(_sIVPP_ResponsaveisInspecaoInsId);

            if (responsavelInspecao.Count > 0)
                _inspetor = responsavelInspecao[0].Nome;
        }

        private void ObterResponsavelTecnicoNome()
        {
            FinanceiroLibrary.ResponsaveisInspecao.ResponsavelInspecaoViewListInfo responsavelInspecao = FinanceiroLibrary.ResponsaveisInspecao.ResponsavelInspecaoViewListInfo.GetById(_sIVPP_ResponsaveisInspecaoRTId);

            if (responsavelInspecao.Count > 0)
                _responsavelTecnico = responsavelInspecao[0].Nome;
        }

        private void AtualizarInspecao()
        {
            // Assigned through the property, so the required rule on the previous number re-runs
            // at once.
            if (_primeiraInspecao)
                NumeroCIPPAnterior = "1ª INSP";
            else
                NumeroCIPPAnterior = string.Empty;

        }

        private bool DataInspecaoInvalida(SmartDate data)
        {
            // A future date is rejected only when the inspection is found and either this record
            // already exists or the inspection is still open. The comparison uses the date part
            // only, so today's date passes.
            SIVPP.Library.Inspecoes.InspecoesViewListInfo inspecao = SIVPP.Library.Inspecoes.InspecoesViewListInfo.GetById(_sIVPP_InspecaoId);

            if (inspecao.Count > 0)
            {
                if (!IsNew || inspecao[0].Situacao == Listas.SituacaoInspecaoEnum.Aberta)
                {
                    if (data.Date.Date > Talberia.InternalDateTime.Now.Date)
                        return true;
                }
            }

            return false;
        }


        #endregion Support Members
        #region CallDataPortal

        /// <summary>
        /// Implementa o busca por Filtro e retorna o scalar da propriedade Id.
        /// </summary>
        public static Guid GetScalarIdFilter(string filter)
        {
            // Returns Guid.Empty when no row matches the filter.
            return DataPortal.Execute<GetItemCommand>(new GetItemCommand(filter)).Id;
        }

        /// <summary>
        /// Implementa o busca por Filtro e retorna a quantidade de itens.
        /// </summary>
        public static int GetCount(string filter)
        {
            // The filter text is appended to the WHERE clause exactly as given, the same as in
            // GetScalarIdFilter.
            return DataPortal.Execute<GetItemCommandCount>(new GetItemCommandCount(filter)).Count;
        }
 
        /// <summary>
        /// Implementa o busca de acordo com o parâmetro informado.
        /// </summary>
        public static Mensagem TryGetByOSItem(Guid guid, out CIPP businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                
                // A formatted Guid holds only hex digits and hyphens. When no certificate matches,
                // Guid.Empty is what Get receives.
                Guid id = GetScalarIdFilter(string.Format("SIVPP_OrdensServicoItensId = '{0}'", guid));
                businessObject = CIPP.Get(id);
            }
            catch (Exception ex)
            {
                // Any failure in the lookup or the fetch is turned into a Mensagem instead of
                // propagating, and businessObject stays null.
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Implementa o busca de acordo com o parâmetro informado.
        /// </summary>
        public static Mensagem TryGetByInspecaoId(Guid inspecaoId, out CIPP businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                // Same pattern as TryGetByOSItem, but keyed by the inspection.
                Guid id = GetScalarIdFilter(string.Format("SIVPP_InspecaoId = '{0}'", inspecaoId));
                businessObject = CIPP.Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;

        }
        /// <summary>
        /// Implementa a busca pela chave primária.
        /// </summary>
        public static Mensagem TryGet(Guid id, out CIPP businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = CIPP.Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Implementa o New com a verificação de Mensagem.
        /// </summary>
        public static Mensagem TryNew(Guid empresaId, Guid inspecaoId, Guid ordemServicoId, Guid ordemServicoItemId, Guid proprietarioId, Guid equipamentoId, string criadoVersaoPonta, out CIPP businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = CIPP.New(empresaId, inspecaoId, ordemServicoId, ordemServicoItemId, proprietarioId, equipamentoId, criadoVersaoPonta);
            }
            catch (Exception ex)
            {
                // Creation failures use the "new" handling block, which is separate from the get,
                // save and delete blocks.
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Implementa o Delete com a verificação de Mensagem.
        /// </summary>
        public static Mensagem TryDelete(System.Guid id)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                // Delete loads the object first, so a missing record fails inside this try and
                // comes back as a Mensagem.
                CIPP.Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Implementa o salvar com a verificação de Mensagem.
        /// </summary>
        public static Mensagem TrySave(ref CIPP businessObject)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                // The null check throws and catches so that the returned message can include the
                // stack trace.
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                // An invalid object is never sent to the DataPortal. The message lists its broken
                // rules instead.
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection));
                    return mensagem;
                }

                businessObject.ApplyEdit();
                // Save returns a new instance, and the ref parameter is replaced with it, so the
                // caller must continue with the returned reference.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }

            return mensagem;
        }
        #endregion CallDataPortal
        #region commands

        /// <summary>
        /// Comando para recuperar o ID do objeto a partir do filtro.
        /// </summary>
        [Serializable()]
        private class GetItemCommand : CommandBase
        {
            public Guid Id
            {
                get { return _id; }
            }

            private Guid _id = Guid.Empty;

            private string _filter;

            public GetItemCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(SIVPP.Library.Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        // NOLOCK reads without taking shared locks, so uncommitted rows can be
                        // seen.
                        string sqlPatternCommand = "SELECT Id FROM dbo.SIVPP_CIPP WITH (NOLOCK)";

                        // Any non-empty filter is appended exactly as given as the WHERE clause.
                        if (_filter != string.Empty)
                            sqlPatternCommand += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sqlPatternCommand;
                        // ExecuteScalar returns the first column of the first row, or null when
                        // there is none. In that case _id keeps Guid.Empty, and with several
                        // matches the first row returned is used.
                        object result = cm.ExecuteScalar();

                        if (result != null)
                            _id = (Guid)result;
                    }
                }
            }
        }

        /// <summary>
        /// Comando para recuperar a quantidade de objetos a partir do filtro.
        /// </summary>
        [Serializable()]
        private class GetItemCommandCount : CommandBase
        {
            private int _count = 0;

            private string _filter;

            public int Count
            {
                get { return _count; }
            }

            public GetItemCommandCount(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(SIVPP.Library.Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sqlPatternCommand = "SELECT count(*) FROM dbo.SIVPP_CIPP WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            sqlPatternCommand += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sqlPatternCommand;
                        // COUNT(*) always returns one integer row, so the cast always has a value
                        // to convert.
                        int result = (int)cm.ExecuteScalar();
                        _count = result;
                    }
                }
            }
        }
        #endregion commands
    }
}
