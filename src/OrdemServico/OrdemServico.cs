/*
 * Models a service order as a CSLA editable business object: it holds the order's fields, its
 * validation rules and role checks, and loads and saves itself through stored procedures run by
 * the DataPortal. New goes through DataPortal_Create, which takes the next prisma from a command,
 * copies the company, user, plate and chassis from the criteria and loads the company's numbering
 * settings. Get goes through ExecuteFetch, which reads the row, checks rules and then looks up the
 * contact and indicacao display names. Save routes to insert, update or delete; any SqlException
 * passes through CheckDataBaseRules, which turns known constraint names into
 * DatabaseValidationException. Static helpers wrap loading, saving and cancel or delete checks in
 * Mensagem results.
 */
using System;
using System.IO;
using System.Linq;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.Data.SqlClient;
using PrincipalLibrary.Contatos;
using PrincipalLibrary.Historicos;
using System.Data;

using SIVPP_Mensagens.ResourcesFile;
using OtimizaCoreSF;

using FiscalLibrary.NotaFiscal;

using FinanceiroLibrary.Lancamentos;
using SIVPP.Library.Listas;
using FinanceiroLibrary.Contas;
using FinanceiroLibrary.LancamentosBoleto;
using SIVPP.Library.Parametros;
using SIVPP.Library.Empresas.EmpresasDadosGarraria;
using Otimiza;
using OtimizaCsla;

namespace SIVPP.Library.OrdemServico
{
    /// <summary>
    /// Ordem de serviço
    /// </summary>
    [Serializable()]
    public class OrdemServico : HistoricoBusinessBase<OrdemServico>
    {

        #region Atributos

        #region Campos obrigatorios

        /// <summary>
        /// Id da ordem de serviço
        /// </summary>
        [NotNotifyPropertyChange, System.ComponentModel.DataObjectField(true, false)]
        public Guid Id { get { return _id; } }

        /// <summary>
        /// Id da empresa
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid Principal_EmpresasId { get { return _principal_EmpresasId; } }
        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// There is no public setter, so only DataPortal_Create (from the criteria) and FetchObject
        /// (from the row) change the company id.
        /// </summary>
        private Guid _principal_EmpresasId = Guid.Empty;

        /// <summary>
        /// Id do usuario que criou a OS
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid SIVPP_UsuariosId { get { return _sivpp_UsuariosId; } }
        /// <summary>
        /// Like the company id, the creating user's id is written only by DataPortal_Create or
        /// FetchObject.
        /// </summary>
        private Guid _sivpp_UsuariosId = Guid.Empty;

        /// <summary>
        /// Locatario
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid Principal_ContatosContratanteId
        {
            get { return _principal_ContatosContratanteId; }
            set
            {
                // The setter acts only on a real change: it stores the id, refreshes
                // ContratanteNome through a contact lookup, and only then raises the change, so
                // listeners see the new name together with the new id.
                if (!this._principal_ContatosContratanteId.Equals(value))
                {
                    this._principal_ContatosContratanteId = value;
                    ObterContratanteNome();
                    PropertyHasChanged("Principal_ContatosContratanteId");
                }
            }
        }
        /// <summary>
        /// Guid.Empty breaks the GuidRequired rule added in AddCommonRules, so a freshly created
        /// order stays invalid until a contratante is chosen.
        /// </summary>
        private Guid _principal_ContatosContratanteId = Guid.Empty;

        /// <summary>
        /// Nome do Locatario
        /// </summary>
        public string ContratanteNome { get { return _contratanteNome; } }
        /// <summary>
        /// Display text in the form "CpfCnpj - NomeRazaoSocial", filled only by
        /// ObterContratanteNome; it is never sent to the database.
        /// </summary>
        private string _contratanteNome = string.Empty;

        /// <summary>
        /// Contato proprietario
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid Principal_ContatosProprietarioId
        {
            get { return _principal_ContatosProprietarioId; }
            set
            {
                // Same pattern as the contratante: on change the proprietor's display name is
                // refreshed before the change is raised; an unchanged value does nothing.
                if (!this._principal_ContatosProprietarioId.Equals(value))
                {
                    this._principal_ContatosProprietarioId = value;
                    ObterProprietarioNome();
                    PropertyHasChanged("Principal_ContatosProprietarioId");
                }
            }
        }

        /// <summary>
        /// Guid.Empty means no proprietor and is written as a database NULL by AddInsertParameters
        /// and AddUpdateParameters.
        /// </summary>
        private Guid _principal_ContatosProprietarioId = Guid.Empty;

        /// <summary>
        /// Nome da pessoa do proprietario
        /// </summary>
        public string ProprietarioNome { get { return _proprietarioNome; } }
        /// <summary>
        /// Filled by ObterProprietarioNome; if the lookup finds no contact, the previous text is
        /// kept.
        /// </summary>
        private string _proprietarioNome = string.Empty;

        /// <summary>
        /// Contato do condutor
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid Principal_ContatosCondutorId
        {
            get { return _principal_ContatosCondutorId; }
            set
            {
                // On change the driver's display name is looked up again before the change is
                // raised.
                if (!this._principal_ContatosCondutorId.Equals(value))
                {
                    this._principal_ContatosCondutorId = value;
                    ObterCondutorNome();
                    PropertyHasChanged("Principal_ContatosCondutorId");
                }
            }
        }

        /// <summary>
        /// Guid.Empty means no driver and is saved as NULL.
        /// </summary>
        private Guid _principal_ContatosCondutorId = Guid.Empty;

        /// <summary>
        /// Nome da pessoa do condutor
        /// </summary>
        public string CondutorNome { get { return _condutorNome; } }
        /// <summary>
        /// Filled by ObterCondutorNome from the first matching contact row.
        /// </summary>
        private string _condutorNome = string.Empty;

        /// <summary>
        /// Indicacao caso o usuario informe no balcao
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid SIVPP_IndicacoesId
        {
            get { return _sIVPP_IndicacoesId; }
            set
            {
                // Unlike the contact ids, changing the indicacao id does not refresh
                // IndicacaoNome; that text is rebuilt only by ObterIndicacaoNome during a fetch,
                // or set through its own setter.
                if (!this._sIVPP_IndicacoesId.Equals(value))
                {
                    this._sIVPP_IndicacoesId = value;
                    PropertyHasChanged("SIVPP_IndicacoesId");
                }
            }
        }

        private Guid _sIVPP_IndicacoesId = Guid.Empty;

        /// <summary>
        /// Display text for the indicacao, in the form "CPF_CNPJ - Nome_RazaoSocial" when built by
        /// ObterIndicacaoNome; it is not among the saved parameters.
        /// </summary>
        public string IndicacaoNome
        {
            get { return _indicacaoNome; }
            set
            {
                // Null becomes empty and surrounding spaces are cut before comparing, so " ABC "
                // and "ABC" count as the same value and raise no change.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._indicacaoNome.Equals(value))
                {
                    this._indicacaoNome = value;
                    PropertyHasChanged("IndicacaoNome");
                }
            }
        }
        /// <summary>
        /// Starts empty, which ObterIndicacaoNome keeps when no indicacao row is found.
        /// </summary>
        private string _indicacaoNome = string.Empty;


        /// <summary>
        /// NotasFiscaisId gerado na OS
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid SIVPP_NotasFiscaisId
        {
            get { return _sIVPP_NotasFiscaisId; }
            set
            {
                // Set from outside once a nota fiscal is linked; Guid.Empty is saved as NULL.
                if (!this._sIVPP_NotasFiscaisId.Equals(value))
                {
                    this._sIVPP_NotasFiscaisId = value;
                    PropertyHasChanged("SIVPP_NotasFiscaisId");
                }
            }
        }
        /// <summary>
        /// Guid.Empty means no nota fiscal is linked.
        /// </summary>
        private Guid _sIVPP_NotasFiscaisId = Guid.Empty;

        /// <summary>
        /// Id da Nfse
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid Nfse_NfseId
        {
            get { return _nfse_NfseId; }
            set
            {
                // Set on change only; Nfse_NfseId is what VerificaSePodeCancelarOS checks before
                // allowing a cancel.
                if (!this._nfse_NfseId.Equals(value))
                {
                    this._nfse_NfseId = value;
                    PropertyHasChanged("Nfse_NfseId");
                }
            }
        }
        /// <summary>
        /// Guid.Empty means no NFS-e, and it is saved as NULL.
        /// </summary>
        private Guid _nfse_NfseId = Guid.Empty;

        /// <summary>
        /// Numero da NFe no modulo Fiscal.
        /// </summary>
        public string Fiscal_NfseNumero
        {
            get { return _fiscal_NfseNumero; }
            set
            {
                // Trimmed like the other text fields, so a number made only of spaces ends up
                // empty and is stored as NULL.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._fiscal_NfseNumero.Equals(value))
                {
                    this._fiscal_NfseNumero = value;
                    PropertyHasChanged("Fiscal_NfseNumero");
                }
            }
        }
        /// <summary>
        /// An empty number is sent as a VarChar NULL on insert and update.
        /// </summary>
        private string _fiscal_NfseNumero = string.Empty;


        /// <summary>
        /// Número da ordem de serviço
        /// </summary>
        public string Numero
        {
            // Read-only; it is empty on a new object and is filled from the @NumeroOs output after
            // insert or from the NumeroOs column on fetch. CheckDataBaseRules puts it into several
            // error messages.
            get { return _numero; }
        }

        /// <summary>
        /// Placa do veiculo
        /// </summary>
        public string Placa
        {
            get { return _placa; }
            set
            {
                // The stored plate is trimmed; the rule in AddCommonRules then limits it to 7
                // characters.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._placa.Equals(value))
                {
                    this._placa = value;
                    PropertyHasChanged("Placa");
                }
            }
        }
        /// <summary>
        /// The plate may keep its mask characters; PlacaVeiculo strips them only to test for
        /// emptiness.
        /// </summary>
        private string _placa = string.Empty;

        /// <summary>
        /// Placa do veiculo se vazia mostra AGD-PLACA   
        /// </summary>
        public string PlacaVeiculo
        {
            get
            {
                // If nothing is left once the mask is removed, for example when the plate is
                // empty, the placeholder "AGD-PLACA" is shown; otherwise the stored plate is
                // returned with its mask.
                if (!string.IsNullOrEmpty(MaskedString.RemoveMask(this._placa)))
                    return _placa;
                else
                    return "AGD-PLACA";
            }
        }

        /// <summary>
        /// Chassi do veiculo
        /// </summary>
        public string Chassi
        {
            get { return _chassi; }
            set
            {
                // Trimmed; AddCommonRules limits the chassis to 40 characters.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._chassi.Equals(value))
                {
                    this._chassi = value;
                    PropertyHasChanged("Chassi");
                }
            }
        }
        /// <summary>
        /// Set directly from the create criteria, bypassing this setter's trimming.
        /// </summary>
        private string _chassi = string.Empty;

        /// <summary>
        /// Prisma da ordem de serviço
        /// </summary>
        public int Prisma
        {
            get { return _prisma; }
            set
            {
                // A changed prisma raises a change like the other fields; 0 has a special meaning
                // when saving.
                if (!this._prisma.Equals(value))
                {
                    this._prisma = value;
                    PropertyHasChanged("Prisma");
                }
            }
        }

        /// <summary>
        /// Filled by DataPortal_Create from ObterProximoPrisma; the value 0 is saved as NULL.
        /// </summary>
        private int _prisma;

        /// <summary>
        /// Data de abertura da ordem de serviço
        /// </summary>
        [NotNotifyPropertyChange]
        public DateTime DataAbertura
        {
            // The getter returns only the SmartDate's Date, and the setter swaps in a new
            // SmartDate when the date differs.
            get { return _dataAbertura.Date; }
            set
            {
                if (!this._dataAbertura.Date.Equals(value))
                {
                    // A fresh SmartDate replaces the old one, so the text and date views stay in
                    // step; DataAberturaString reads the same field.
                    this._dataAbertura = new SmartDate(value);
                    PropertyHasChanged("DataAbertura");
                }
            }
        }

        /// <summary>
        /// Data de abertura da ordem de serviço
        /// </summary>
        public string DataAberturaString
        {
            // Text view of the same SmartDate as DataAbertura; assigning Text makes SmartDate
            // parse the string, and AddCommonRules ties the two properties so their rules are
            // checked together.
            get { return _dataAbertura.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!this._dataAbertura.Equals(value))
                {
                    this._dataAbertura.Text = value;
                    PropertyHasChanged("DataAberturaString");
                }
            }
        }
        /// <summary>
        /// The opening date starts as the moment the object is built; FetchObject replaces it with
        /// the stored value.
        /// </summary>
        private SmartDate _dataAbertura = new SmartDate(InternalDateTime.Now);

        /// <summary>
        /// Data do retorno esperado da ordem de serviço
        /// </summary>
        [NotNotifyPropertyChange]
        public DateTime DataRetorno
        {
            // Same design as DataAbertura: a date view over one SmartDate field, paired with
            // DataRetornoString.
            get { return _dataRetorno.Date; }
            set
            {
                if (!this._dataRetorno.Date.Equals(value))
                {
                    this._dataRetorno = new SmartDate(value);
                    PropertyHasChanged("DataRetorno");
                }
            }
        }

        /// <summary>
        /// Data do retorno esperado da ordem de serviço
        /// </summary>
        public string DataRetornoString
        {
            // Text view of the return date; parsing happens inside SmartDate when Text is
            // assigned.
            get { return _dataRetorno.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!this._dataRetorno.Equals(value))
                {
                    this._dataRetorno.Text = value;
                    PropertyHasChanged("DataRetornoString");
                }
            }
        }
        /// <summary>
        /// Starts as an empty SmartDate, so until a date is given its DBValue is DBNull and the
        /// column is saved as NULL.
        /// </summary>
        private SmartDate _dataRetorno = new SmartDate(true);

        /// <summary>
        /// Data de vencimento da ordem de serviço
        /// </summary>
        public DateTime DataVencimento
        {
            get { return _dataVencimento.Date; }
            set
            {
                // Replaces the SmartDate only when the date changes; paired with
                // DataVencimentoString.
                if (!this._dataVencimento.Date.Equals(value))
                {
                    this._dataVencimento = new SmartDate(value);
                    PropertyHasChanged("DataVencimento");
                }
            }
        }

        /// <summary>
        /// Data de vencimento da ordem de serviço
        /// </summary>
        public string DataVencimentoString
        {
            // Text view of the due date, sharing the field with DataVencimento.
            get { return _dataVencimento.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!this._dataVencimento.Equals(value))
                {
                    this._dataVencimento.Text = value;
                    PropertyHasChanged("DataVencimentoString");
                }
            }
        }
        /// <summary>
        /// Empty by default, so an order without a due date saves NULL.
        /// </summary>
        private SmartDate _dataVencimento = new SmartDate(true);

        /// <summary>
        /// Observação referente a ordem de serviço
        /// </summary>
        public string Observacao
        {
            get { return _observacao; }
            set
            {
                // Trimmed; AddCommonRules limits the note to 300 characters.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._observacao.Equals(value))
                {
                    this._observacao = value;
                    PropertyHasChanged("Observacao");
                }
            }
        }
        private string _observacao = string.Empty;

        /// <summary>
        /// Situação da ordem de serviço
        /// </summary>
        [NotNotifyPropertyChange]
        public StatusOrdemServicoEnum Situacao
        {
            get { return _situacao; }
            set
            {
                // Situacao is held as an enum; SituacaoCodigo turns it into the code string that
                // is stored.
                if (!this._situacao.Equals(value))
                {
                    _situacao = value;
                    PropertyHasChanged("Situacao");
                }
            }
        }
        /// <summary>
        /// New orders start as Ativa.
        /// </summary>
        private StatusOrdemServicoEnum _situacao = StatusOrdemServicoEnum.Ativa;

        /// <summary>
        /// Codigo da Situação
        /// </summary>
        [NotNotifyPropertyChange]
        public string SituacaoCodigo { get { return StatusOrdemServicoListValue.GetCodigo(this._situacao); } }

        /// <summary>
        /// Valor da Situação
        /// </summary>
        public string SituacaoValor { get { return StatusOrdemServicoListValue.GetValor(this._situacao); } }

        /// <summary>
        /// Cancelada ?
        /// </summary>
        public bool Cancelado
        {
            get { return _cancelado; }
            set
            {
                // Through the link made in AddCommonRules, changing Cancelado rechecks the
                // CanceladoMotivo rule, so marking an order cancelled with no reason breaks it at
                // once.
                if (!this._cancelado.Equals(value))
                {
                    this._cancelado = value;
                    PropertyHasChanged("Cancelado");
                }
            }
        }
        /// <summary>
        /// False by default, and in that case CanceladoMotivoRules always passes.
        /// </summary>
        private bool _cancelado;

        /// <summary>
        /// Motivo do cancelamento
        /// </summary>
        public string CanceladoMotivo
        {
            get { return _canceladoMotivo; }
            set
            {
                // Trimmed before storing, so a reason made only of spaces counts as missing in
                // CanceladoMotivoRules.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._canceladoMotivo.Equals(value))
                {
                    this._canceladoMotivo = value;
                    PropertyHasChanged("CanceladoMotivo");
                }
            }
        }
        private string _canceladoMotivo = string.Empty;


        /// <summary>
        /// Quem cancelou
        /// </summary>
        public string CanceladoPor
        {
            get { return _canceladoPor; }
            set
            {
                // Free text for who cancelled, trimmed; nothing in this class fills it
                // automatically.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._canceladoPor.Equals(value))
                {
                    this._canceladoPor = value;
                    PropertyHasChanged("CanceladoPor");
                }
            }
        }
        private string _canceladoPor = string.Empty;

        /// <summary>
        /// Emitir a nota fiscal da ordem de serviço
        /// </summary>
        public bool EmitirNotaFiscal
        {
            get { return _emitirNotaFiscal; }
            set
            {
                // Saved on insert and update and read back on fetch.
                if (!this._emitirNotaFiscal.Equals(value))
                {
                    this._emitirNotaFiscal = value;
                    PropertyHasChanged("EmitirNotaFiscal");
                }
            }
        }
        private bool _emitirNotaFiscal;

        /// <summary>
        /// Numero sequencial da ordem de serviço
        /// </summary>
        public int NumeroSequencialOs
        {
            // Read-only; set from the @NumeroSequencialOs output of the insert procedure or from
            // the fetched row.
            get { return this._numeroSequencialOs; }
        }

        /// <summary>
        /// Zero until the order has been inserted or fetched.
        /// </summary>
        private int _numeroSequencialOs;
        /// <summary>
        /// Backing field for Numero; empty until the first insert or a fetch.
        /// </summary>
        private string _numero = string.Empty;

        /// <summary>
        /// Prefixo do número da ordem de serviço
        /// </summary>
        public string PrefixoOs
        {
            // Loaded by CamposEmpresa during create and sent only with the insert; FetchObject
            // does not read it, so a fetched object keeps the empty default.
            get { return this._prefixoOs; }
        }
        private string _prefixoOs = string.Empty;

        /// <summary>
        /// Sufixo do número da ordem de serviço
        /// </summary>
        public string SufixoOs
        {
            // Loaded with the prefix by CamposEmpresa and used only as an insert parameter.
            get { return this._sufixoOs; }
        }
        private string _sufixoOs = string.Empty;

        /// <summary>
        /// Quantidade de dígitos do número da ordem de serviço
        /// </summary>
        public int NumeroDigitoOs
        {
            // Digit count sent with the insert as @NumeroDigitoOs.
            get { return this._numeroDigitoOs; }
        }
        /// <summary>
        /// 6 is kept when CamposEmpresa finds no settings row for the company.
        /// </summary>
        private int _numeroDigitoOs = 6;

        /// <summary>
        /// Apenas o equipamento esta em ordem de serviço avulso
        /// </summary>
        public bool ApenasEquipamento
        {
            get { return this._apenasEquipamento; }
            set
            {
                // Set from CreateCriteria.ApenasEquipamento when the order is created.
                if (!this._apenasEquipamento.Equals(value))
                {
                    this._apenasEquipamento = value;
                    PropertyHasChanged("ApenasEquipamento");
                }
            }
        }
        private bool _apenasEquipamento = false;

        /// <summary>
        /// Armazena a informação do arrendatário, esse campo é o retorno de uma verificação na 
        /// integração com o sistema de arrendatários
        /// </summary>
        public string Arrendatario
        {
            get { return this._arrendatario; }
            set
            {
                // Trimmed; AddCommonRules limits it to 255 characters.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._arrendatario.Equals(value))
                {
                    this._arrendatario = value;
                    PropertyHasChanged("Arrendatario");
                }
            }
        }
        private string _arrendatario = string.Empty;


        /// <summary>
        /// Armazena o nome do usuario da empresa que concluiu a Ordem de serviço, esse usuario cadastrado tem que ser persistido numa empresa responsável
        /// </summary>
        public string OrdemServicoConcluidaUsuarioNome
        {
            get { return _ordemServicoConcluidaUsuarioNome; }
            set
            {
                // Trimmed on set and written on both insert and update.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._ordemServicoConcluidaUsuarioNome.Equals(value))
                {
                    this._ordemServicoConcluidaUsuarioNome = value;
                    PropertyHasChanged("OrdemServicoConcluidaUsuarioNome");
                }
            }
        }
        private string _ordemServicoConcluidaUsuarioNome = string.Empty;

        /// <summary>
        /// Verifica se o serviço foi integrado ao alterdata
        /// </summary>
        public bool ServicoIntegradoAlterdata
        {
            get { return this._servicoIntegradoAlterdata; }
            set
            {
                // Integration flag, written on insert and update and read back on fetch.
                if (!this._servicoIntegradoAlterdata.Equals(value))
                {
                    this._servicoIntegradoAlterdata = value;
                    PropertyHasChanged("ServicoIntegradoAlterdata");
                }
            }
        }
        private bool _servicoIntegradoAlterdata = false;

        #endregion
        #endregion

        #region Métodos de Negócio

        /// <summary>
        /// Retonar o id do business object
        /// </summary>
        /// <returns></returns>
        protected override object GetIdValue()
        {
            // CSLA uses this value for the object's identity, so it must be the same key that is
            // persisted.
            return this._id;
        }

        /// <summary>
        /// Regras de validação do objeto
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            // The base rules run first. The rule method reads this instance's fields instead of
            // its target argument, so it is registered per instance rather than in the shared
            // AddBusinessRules.
            base.AddInstanceBusinessRules();
            ValidationRules.AddInstanceRule(CanceladoMotivoRules, "CanceladoMotivo");
        }

        /// <summary>
        /// Regra customizada, se cancelado e motivo for null, retorna falso
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool CanceladoMotivoRules(object target, RuleArgs e)
        {
            // It fails only when the order is cancelled and the reason is empty: Cancelado true
            // with CanceladoMotivo "" breaks with the message below, while Cancelado false passes
            // whatever the reason.
            if (this._cancelado && string.IsNullOrEmpty(this._canceladoMotivo))
            {
                e.Description = "Informe o motivo do cancelamento.";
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
        /// Call to add common validation rules that are
        /// generated by CslaGenFork.
        /// </summary>
        private void AddCommonRules()
        {
            // CSLA length checks; each breaks with its own message once the trimmed value passes
            // the limit, for example an 8-character plate.
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Placa", (7), "Placa excedeu 7 caracteres"));

            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Chassi", (40), "Chassi excedeu 40 caracteres"));
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Observacao", (300), "Observação excedeu 300 caracteres"));

            ValidationRules.AddDependantProperty("Situacao", "SituacaCodigo", true);
            // Each pair links a typed property to its text twin; the true argument makes the link
            // work both ways, so a change to either one rechecks the rules of both.
            ValidationRules.AddDependantProperty("DataAbertura", "DataAberturaString", true);
            ValidationRules.AddDependantProperty("DataRetorno", "DataRetornoString", true);
            ValidationRules.AddDependantProperty("DataVencimento", "DataVencimentoString", true);

            // GuidRequired breaks on Guid.Empty, which is the contratante's starting value.
            ValidationRules.AddRule(Csla.Validation.CommonRules.GuidRequired,
                "Principal_ContatosContratanteId", "O contratante deve ser selecionado");

            // Links Cancelado to CanceladoMotivo so the instance rule on the reason runs whenever
            // the cancel flag changes, not only when the reason is edited.
            ValidationRules.AddDependantProperty("Cancelado", "CanceladoMotivo", true);
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Arrendatario", (255)));
        }

        /// <summary>
        /// Call to add business rules in inherited class override.
        /// There might also be 'Required' attribute dynamically added by CslaGenFork.
        /// There might also be 'ValueNotChanged(Flags)' attribute dynamically added by CslaGenFork.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Common rules are added first and custom rules second; CSLA calls this once per type.
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// Valida se o usuario pode visualizar a ordem de serviço
        /// </summary>
        /// <returns></returns>
        public static bool CanGetObject()
        {
            // Each Can* method only asks whether ApplicationContext.User is in one named role;
            // none of the data methods in this class calls them, so callers must check before
            // acting.
            return ApplicationContext.User.IsInRole("OrdemServicoViewGroup");
        }

        /// <summary>
        /// Valida se o usuario pode adicionar ordem de serviço
        /// </summary>
        /// <returns></returns>
        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("OrdemServicoAddGroup");
        }

        /// <summary>
        /// Valida se o usuario pode editar ordem de serviço
        /// </summary>
        /// <returns></returns>
        public static bool CanEditObject()
        {
            return ApplicationContext.User.IsInRole("OrdemServicoEditGroup");
        }

        /// <summary>
        /// Valida se o usuario pode excluir ordem de serviço
        /// </summary>
        /// <returns></returns>
        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("OrdemServicoDeleteGroup");
        }

        /// <summary>
        /// Valida se o usuario pode executar ordem de serviço
        /// </summary>
        /// <returns></returns>
        public static bool CanExecuteObject()
        {
            return ApplicationContext.User.IsInRole("OrdemServicoExecuteGroup");
        }

        /// <summary>
        /// Valida se o usuario pode alterar o vencimento de uma ordem de serviço
        /// </summary>
        /// <returns></returns>
        public static bool CanAlterarVencimento()
        {
            // Separate role for changing the due date, beyond the general edit role.
            return ApplicationContext.User.IsInRole("AlterarVencimentoExecute");
        }

        /// <summary>
        /// Valida se o usuario pode alterar o valor
        /// </summary>
        /// <returns></returns>
        public static bool CanAlterarValorServico()
        {
            // Separate role for changing service values.
            return ApplicationContext.User.IsInRole("AlterarValorServicoEditGroup");
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Construtor padrão
        /// </summary>
        protected OrdemServico()
        { }

        #endregion

        #region Métodos de Listagem

        /// <summary>
        /// Cria um nova ordem de serviço
        /// </summary>
        /// <param name="empresaId"></param>
        /// <param name="usuarioId"></param>
        /// <returns></returns>
        public static OrdemServico New(Guid empresaId, Guid usuarioId, string placa, string chassi, bool apenasEquipamento)
        {
            // DataPortal_Create is marked RunLocal, so creation runs where it is called, including
            // the prisma command and the company settings lookup.
            return DataPortal.Create<OrdemServico>(new CreateCriteria(empresaId, usuarioId, placa, chassi, apenasEquipamento));
        }

        #endregion

        #region Métodos CSLA

        /// <summary>
        /// Retorna uma instancia de uma ordem de serviço
        /// </summary>
        /// <returns></returns>
        public static OrdemServico Get(Guid id)
        {
            // Throws if the row is missing, because FetchObject raises RowNotFoundException when
            // no row is read.
            return DataPortal.Fetch<OrdemServico>(new Criteria(id));
        }

        /// <summary>
        /// Deleta um ordem de serviço
        /// </summary>
        /// <param name="id"></param>
        public static void Delete(Guid id)
        {
            // The order is fetched first so Numero is loaded for CheckDataBaseRules messages; it
            // is then marked deleted, edits are applied, and Save routes to DataPortal_DeleteSelf.
            OrdemServico ordemServico = OrdemServico.Get(id);
            ordemServico.Delete();
            ordemServico.ApplyEdit();
            ordemServico.Save();
        }

        /// <summary>
        /// CSLA: Cria o objeto, usado para listagem
        /// </summary>
        /// <param name="criteria"></param>
        [RunLocal()]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            // busca o próximo prisma
            this._prisma = ObterProximoPrisma(criteria.EmpresaId);

            // Fields are set directly rather than through the setters, so no change events fire
            // and the criteria's plate and chassis are kept exactly as passed, without trimming.
            this._principal_EmpresasId = criteria.EmpresaId;
            this._sivpp_UsuariosId = criteria.UsuarioId;

            this._placa = criteria.Placa;
            this._chassi = criteria.Chassi;
            this._apenasEquipamento = criteria.ApenasEquipamento;

            // Must run after _principal_EmpresasId is set, since CamposEmpresa reads that field to
            // find the numbering settings.
            CamposEmpresa();

            // Applies the edit level once the defaults are loaded.
            ApplyEdit();
            // Runs all rules right away, so a new order reports its broken rules, such as the
            // missing contratante, before anything is edited.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// CSLA: Busca a ordem de serviço por id
        /// </summary>
        /// <param name="criteria"></param>
        private void DataPortal_Fetch(Criteria criteria)
        {
            // A failed open is wrapped in DatabaseConnectionException; the using block closes the
            // connection in every case.
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new Csla.DatabaseConnectionException(cn, ex); }

                ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// Executa a consulta no banco de dados e carrega os dados no objeto
        /// </summary>
        /// <param name="cn"></param>
        /// <param name="criteria"></param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            // The procedure is called with the order id alone and is expected to return at most
            // one row of interest.
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_OrdensServico_Get";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                // SafeDataReader turns database NULLs into defaults such as Guid.Empty, empty
                // string, 0 and false, so optional columns load as the same empty values the save
                // code turns back into NULL.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Fields are loaded first, rules are then checked on them, and the display
                    // names are looked up last; the names are not used by any rule.
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Carrega os dados lidos no objeto
        /// </summary>
        /// <param name="dr"></param>
        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read; no row raises RowNotFoundException, and any read or cast
            // error is wrapped in DataReaderException.
            if (dr.Read()) // unica linha
            {
                try
                {
                    _id = dr.GetGuid("Id");
                    _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                    _sivpp_UsuariosId = dr.GetGuid("SIVPP_UsuariosId");
                    // Fields are written directly to skip the setters, so the per-id name lookups
                    // do not run here; FetchChildren does each one once afterwards.
                    _principal_ContatosContratanteId = dr.GetGuid("Principal_ContatosContratanteId");

                    _principal_ContatosProprietarioId = dr.GetGuid("Principal_ContatosProprietarioId");

                    _principal_ContatosCondutorId = dr.GetGuid("Principal_ContatosCondutorId");

                    _sIVPP_IndicacoesId = dr.GetGuid("SIVPP_IndicacoesId");

                    _sIVPP_NotasFiscaisId = dr.GetGuid("SIVPP_NotasFiscaisId");

                    _nfse_NfseId = dr.GetGuid("Nfse_NfseId");
                    _fiscal_NfseNumero = dr.GetString("Fiscal_NfseNumero");

                    _placa = dr.GetString("Placa");
                    _chassi = dr.GetString("Chassi");
                    _prisma = dr.GetInt32("Prisma");

                    // Each date keeps the EmptyIsMin setting of its default, and the value is read
                    // as local time.
                    _dataAbertura = dr.GetSmartDate("DataAbertura", _dataAbertura.EmptyIsMin, DateTimeKind.Local);
                    _dataRetorno = dr.GetSmartDate("DataRetorno", _dataRetorno.EmptyIsMin, DateTimeKind.Local);
                    _dataVencimento = dr.GetSmartDate("DataVencimento", _dataVencimento.EmptyIsMin, DateTimeKind.Local);

                    _observacao = dr.GetString("Observacao");

                    // The stored code string is mapped back to the enum, the reverse of
                    // SituacaoCodigo on save.
                    _situacao = StatusOrdemServicoListValue.GetEnum(dr.GetString("Situacao"));

                    _cancelado = dr.GetBoolean("Cancelado");
                    _canceladoMotivo = dr.GetString("CanceladoMotivo");
                    _canceladoPor = dr.GetString("CanceladoPor");

                    _emitirNotaFiscal = dr.GetBoolean("EmitirNotaFiscal");

                    _numeroSequencialOs = dr.GetInt32("NumeroSequencialOs");
                    // The formatted number is stored in the NumeroOs column and backs Numero.
                    _numero = dr.GetString("NumeroOs");

                    _arrendatario = dr.GetString("Arrendatario");

                    _ordemServicoConcluidaUsuarioNome = dr.GetString("OrdemServicoConcluidaUsuarioNome");

                    _servicoIntegradoAlterdata = dr.GetBoolean("ServicoIntegradoAlterdata");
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

        /// <summary>
        /// Preenche os objetos filhos
        /// </summary>
        /// <param name="dr"></param>
        private void FetchChildren(SafeDataReader dr)
        {
            // Four lookups by id, one query each; when a lookup returns no row, that name keeps
            // its current value.
            ObterContratanteNome();
            ObterIndicacaoNome();
            ObterCondutorNome();
            ObterProprietarioNome();
        }

        /// <summary>
        /// Salva as alterações da ordem de serviço
        /// </summary>
        protected override void DataPortal_Insert()
        {
            // Same connection handling as the fetch: a failed open becomes
            // DatabaseConnectionException.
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

                // The row is inserted first, and then UpdateChildren runs on the same open
                // connection.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Executa a inserção da ordem de serviço
        /// </summary>
        /// <param name="cn"></param>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_OrdensServico_Add";
                // All inputs, plus the two output parameters, are added before execution.
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules ends by throwing on every path, so the output values
                    // below are read only after a successful insert.
                    CheckDataBaseRules(ex);
                }

                // The procedure returns the sequence and the formatted number through output
                // parameters; they fill NumeroSequencialOs and Numero on this object.
                this._numeroSequencialOs = (int)cm.Parameters["@NumeroSequencialOs"].Value;
                this._numero = cm.Parameters["@NumeroOs"].Value.ToString();

            }
        }

        /// <summary>
        /// Adicionando os parametros no banco de dados
        /// </summary>
        /// <param name="cm"></param>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", this._id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", this._principal_EmpresasId);
            cm.Parameters.AddWithValue("@SIVPP_UsuariosId", this._sivpp_UsuariosId);
            cm.Parameters.AddWithValue("@Principal_ContatosContratanteId", this._principal_ContatosContratanteId);
            // Optional keys: Guid.Empty is sent as a typed UniqueIdentifier NULL instead of the
            // empty guid, so no foreign key is written for a missing contact.
            if (this._principal_ContatosProprietarioId != Guid.Empty)
                cm.Parameters.AddWithValue("@Principal_ContatosProprietarioId", this._principal_ContatosProprietarioId);
            else
                cm.Parameters.Add("@Principal_ContatosProprietarioId",
                    SqlDbType.UniqueIdentifier).Value = DBNull.Value;
            if (this._principal_ContatosCondutorId != Guid.Empty)
                cm.Parameters.AddWithValue("@Principal_ContatosCondutorId", this._principal_ContatosCondutorId);
            else
                cm.Parameters.Add("@Principal_ContatosCondutorId",
                    SqlDbType.UniqueIdentifier).Value = DBNull.Value;

            if (this._sIVPP_IndicacoesId != Guid.Empty)
                cm.Parameters.AddWithValue("@SIVPP_IndicacoesId", this._sIVPP_IndicacoesId);
            else
                cm.Parameters.Add("@SIVPP_IndicacoesId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;

            if (this._sIVPP_NotasFiscaisId != Guid.Empty)
                cm.Parameters.AddWithValue("@SIVPP_NotasFiscaisId", this._sIVPP_NotasFiscaisId);
            else
                cm.Parameters.Add("@SIVPP_NotasFiscaisId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;

            if (this._nfse_NfseId != Guid.Empty)
                cm.Parameters.AddWithValue("@Nfse_NfseId", this._nfse_NfseId);
            else
                cm.Parameters.Add("@Nfse_NfseId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;

            // An empty NFS-e number is sent as a VarChar NULL, not as an empty string.
            if (this._fiscal_NfseNumero.Length > 0)
                cm.Parameters.AddWithValue("@Fiscal_NfseNumero", this._fiscal_NfseNumero);
            else
                cm.Parameters.Add("@Fiscal_NfseNumero", SqlDbType.VarChar).Value = DBNull.Value;

            cm.Parameters.AddWithValue("@Placa", this._placa);
            cm.Parameters.AddWithValue("@Chassi", this._chassi);
            // A prisma of 0 is stored as NULL.
            if (this._prisma != 0)
                cm.Parameters.AddWithValue("@Prisma", this._prisma);
            else
                cm.Parameters.Add("@Prisma", SqlDbType.Int).Value = DBNull.Value;

            // SmartDate.DBValue gives DBNull for an empty date, so a missing return or due date is
            // saved as NULL.
            cm.Parameters.AddWithValue("@DataAbertura", this._dataAbertura.DBValue);
            cm.Parameters.AddWithValue("@DataRetorno", this._dataRetorno.DBValue);
            cm.Parameters.AddWithValue("@DataVencimento", this._dataVencimento.DBValue);

            cm.Parameters.AddWithValue("@Observacao", this._observacao);

            // The enum is stored as the code from StatusOrdemServicoListValue.GetCodigo;
            // FetchObject turns it back with GetEnum.
            cm.Parameters.AddWithValue("@Situacao", this.SituacaoCodigo);

            cm.Parameters.AddWithValue("@Cancelado", this._cancelado);
            cm.Parameters.AddWithValue("@CanceladoMotivo", this._canceladoMotivo);
            cm.Parameters.AddWithValue("@CanceladoPor", this._canceladoPor);

            cm.Parameters.AddWithValue("@EmitirNotaFiscal", this._emitirNotaFiscal);

            // The numbering settings loaded by CamposEmpresa are sent only on insert; the update
            // parameters leave them out, so a number, once assigned, is not rebuilt.
            cm.Parameters.AddWithValue("@PrefixoOs", this._prefixoOs);
            cm.Parameters.AddWithValue("@SufixoOs", this._sufixoOs);
            cm.Parameters.AddWithValue("@NumeroDigitoOs", this._numeroDigitoOs);

            // Output parameters must be declared with a type, and for varchar a size (50 here),
            // before execution so the procedure can fill them.
            cm.Parameters.Add("@NumeroSequencialOs", SqlDbType.Int);
            cm.Parameters["@NumeroSequencialOs"].Direction = ParameterDirection.Output;

            cm.Parameters.Add("@NumeroOs", SqlDbType.VarChar, 50);
            cm.Parameters["@NumeroOs"].Direction = ParameterDirection.Output;

            cm.Parameters.AddWithValue("@Arrendatario", this._arrendatario);

            cm.Parameters.AddWithValue("@OrdemServicoConcluidaUsuarioNome", this._ordemServicoConcluidaUsuarioNome);

            cm.Parameters.AddWithValue("@ServicoIntegradoAlterdata", this._servicoIntegradoAlterdata);
        }

        /// <summary>
        /// Atualiza os dados da ordem de serviço
        /// </summary>
        protected override void DataPortal_Update()
        {
            // Same open-and-wrap pattern as the insert.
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

                // The update procedure runs only when something changed; UpdateChildren runs
                // either way.
                if (this.IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Executa o update da ordem de serviço
        /// </summary>
        /// <param name="cn"></param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_OrdensServico_Update";
                // Parameters mirror the insert except for the numbering inputs and the output
                // parameters.
                AddUpdateParameters(cm);

                try
                {
                    // Failures go to CheckDataBaseRules, which always throws.
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }

            }
        }

        /// <summary>
        /// Adiciona os dados a serem atualizados na ordem de serviço, o banco de dados é atualizado
        /// </summary>
        /// <param name="cm"></param>
        private void AddUpdateParameters(SqlCommand cm)
        {
            // Same key, company and user are resent; these fields have no public setters, so they
            // still hold the values loaded at fetch or insert.
            cm.Parameters.AddWithValue("@Id", this._id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", this._principal_EmpresasId);
            cm.Parameters.AddWithValue("@SIVPP_UsuariosId", this._sivpp_UsuariosId);
            cm.Parameters.AddWithValue("@Principal_ContatosContratanteId", this._principal_ContatosContratanteId);
            // Optional keys use the same Guid.Empty-to-NULL rule as the insert.
            if (this._principal_ContatosProprietarioId != Guid.Empty)
                cm.Parameters.AddWithValue("@Principal_ContatosProprietarioId", this._principal_ContatosProprietarioId);
            else
                cm.Parameters.Add("@Principal_ContatosProprietarioId",
                    SqlDbType.UniqueIdentifier).Value = DBNull.Value;
            if (this._principal_ContatosCondutorId != Guid.Empty)
                cm.Parameters.AddWithValue("@Principal_ContatosCondutorId", this._principal_ContatosCondutorId);
            else
                cm.Parameters.Add("@Principal_ContatosCondutorId",
                    SqlDbType.UniqueIdentifier).Value = DBNull.Value;

            if (this._sIVPP_IndicacoesId != Guid.Empty)
                cm.Parameters.AddWithValue("@SIVPP_IndicacoesId", this._sIVPP_IndicacoesId);
            else
                cm.Parameters.Add("@SIVPP_IndicacoesId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;

            if (this._sIVPP_NotasFiscaisId != Guid.Empty)
                cm.Parameters.AddWithValue("@SIVPP_NotasFiscaisId", this._sIVPP_NotasFiscaisId);
            else
                cm.Parameters.Add("@SIVPP_NotasFiscaisId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;

            if (this._nfse_NfseId != Guid.Empty)
                cm.Parameters.AddWithValue("@Nfse_NfseId", this._nfse_NfseId);
            else
                cm.Parameters.Add("@Nfse_NfseId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;

            if (this._fiscal_NfseNumero.Length > 0)
                cm.Parameters.AddWithValue("@Fiscal_NfseNumero", this._fiscal_NfseNumero);
            else
                cm.Parameters.Add("@Fiscal_NfseNumero", SqlDbType.VarChar).Value = DBNull.Value;

            cm.Parameters.AddWithValue("@Placa", this._placa);
            cm.Parameters.AddWithValue("@Chassi", this._chassi);
            if (this._prisma != 0)
                cm.Parameters.AddWithValue("@Prisma", this._prisma);
            else
                cm.Parameters.Add("@Prisma", SqlDbType.Int).Value = DBNull.Value;

            // Empty dates become NULL through DBValue, as in the insert.
            cm.Parameters.AddWithValue("@DataAbertura", this._dataAbertura.DBValue);
            cm.Parameters.AddWithValue("@DataRetorno", this._dataRetorno.DBValue);
            cm.Parameters.AddWithValue("@DataVencimento", this._dataVencimento.DBValue);

            cm.Parameters.AddWithValue("@Observacao", this._observacao);

            cm.Parameters.AddWithValue("@Situacao", this.SituacaoCodigo);

            cm.Parameters.AddWithValue("@Cancelado", this._cancelado);
            cm.Parameters.AddWithValue("@CanceladoMotivo", this._canceladoMotivo);
            cm.Parameters.AddWithValue("@CanceladoPor", this._canceladoPor);

            cm.Parameters.AddWithValue("@EmitirNotaFiscal", this._emitirNotaFiscal);

            cm.Parameters.AddWithValue("@Arrendatario", this._arrendatario);

            cm.Parameters.AddWithValue("@OrdemServicoConcluidaUsuarioNome", this._ordemServicoConcluidaUsuarioNome);

            cm.Parameters.AddWithValue("@ServicoIntegradoAlterdata", this._servicoIntegradoAlterdata);
        }
        /// <summary>
        /// Atualiza os filhos
        /// </summary>
        /// <param name="cn"></param>
        private void UpdateChildren(SqlConnection cn)
        {
        }
        /// <summary>
        /// Deleta a ordem de serviço passando o id
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Deleting through the instance reuses the criteria path with this object's own key.
            DataPortal_Delete(new Criteria(this._id));
        }

        /// <summary>
        /// Deleta a ordem de serviço
        /// </summary>
        /// <param name="criteria"></param>
        private void DataPortal_Delete(Criteria criteria)
        {
            // Opens its own connection; a failed open becomes DatabaseConnectionException.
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

                ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Executa o delete da ordem de serviço
        /// </summary>
        /// <param name="cn"></param>
        /// <param name="criteria"></param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_OrdensServico_Delete";

                // Only the id is passed; whether dependent rows block the delete is decided by the
                // database constraints.
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // A foreign key violation here, for example from rows in
                    // SIVPP_OrdensServicoItens, becomes a DatabaseValidationException with a
                    // readable message.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Salva o objeto no banco de dados
        /// </summary>
        /// <returns></returns>
        public override OrdemServico Save()
        {
            // Defers to the CSLA Save, which returns the saved instance; callers must use the
            // returned object.
            return base.Save();
        }

        #endregion


        /// <summary>
        /// Verifica as regras de erro do banco de dados
        /// </summary>
        /// <param name="ex"></param>
        private void CheckDataBaseRules(SqlException ex)
        {
            //restricao com [SIVPP_DadosRNCCIV]
            if (ex.Message.Contains("FK_SIVPP_DadosRNCCIV_SIVPP_OrdensServico"))
            {
                // Errors are recognized by the constraint name inside the SQL message, and the
                // first match throws. For instance, a delete refused by the SIVPP_DadosRNCCIV key
                // gives this message formatted with Numero.
                throw new DatabaseValidationException(
                    string.Format(MensagemRestricao.FK_SIVPP_DadosRNCCIV_SIVPP_OrdensServico_Exclusao, this.Numero));
            }
            //restricao com [SIVPP_OrdensServico_Fiscal_Nfse].
            if (ex.Message.Contains("FK_SIVPP_OrdensServico_Fiscal_Nfse"))
            {
                // The NFS-e link constraint is also reported with the order number.
                throw new DatabaseValidationException(
                    string.Format(MensagemRestricao.FK_SIVPP_OrdensServico_Fiscal_Nfse_Exclusao, this.Numero));
            }
            //restricao com [SIVPP_OrdensServico_SIVPP_NotasFiscais].
            if (ex.Message.Contains("FK_SIVPP_OrdensServico_SIVPP_NotasFiscais"))
            {
                throw new DatabaseValidationException(
                    string.Format(MensagemRestricao.FK_SIVPP_OrdensServico_Fiscal_Nfse_Exclusao, this.Numero));
            }
            //restricao com [SIVPP_OrdensServicoItens]
            if (ex.Message.Contains("FK_SIVPP_OrdensServicoItens_SIVPP_OrdensServico"))
            {
                // Items still attached to the order block its deletion; the message names the
                // order by Numero.
                throw new DatabaseValidationException(
                    string.Format(MensagemRestricao.FK_SIVPP_OrdensServicoItens_SIVPP_OrdensServico_Exclusao,
                    this.Numero));
            }
            //restricao com [SIVPP_FotosManual]
            if (ex.Message.Contains("FK_SIVPP_FotosManual_SIVPP_OrdensServico"))
            {
                throw new DatabaseValidationException(
                    string.Format(MensagemRestricao.FK_SIVPP_FotosManual_SIVPP_OrdensServico_Exclusao,
                    this.Numero));
            }
            //restricao com [SIVPP_Recebimentos]
            if (ex.Message.Contains("FK_SIVPP_Recebimentos_SIVPP_OrdensServico"))
            {
                throw new DatabaseValidationException(
                    string.Format(MensagemRestricao.FK_SIVPP_Recebimentos_SIVPP_OrdensServico_Exclusao,
                    this.Numero));
            }
            //restricao com [Principal_Usuarios]
            if (ex.Message.Contains("FK_SIVPP_OrdensServico_Principal_Usuarios"))
            {
                // These messages take no order number, so no format argument is passed.
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_OrdensServico_Principal_Usuarios_Cadastro));
            }
            //restrição com [SIVPP_CIPP]
            if (ex.Message.Contains("FK_SIVPP_CIPP_SIVPP_OrdensServico"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_CIPP_SIVPP_OrdensServico_Exclusao));
            }
            //restrição com [SIVPP_CIV]
            if (ex.Message.Contains("FK_SIVPP_CIV_SIVPP_OrdensServico"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_CIV_SIVPP_OrdensServico_Exclusao));
            }
            //restrição com [SIVPP_DadosRNCCIPP]
            if (ex.Message.Contains("FK_SIVPP_DadosRNCCIPP_SIVPP_OrdensServico"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_DadosRNCCIPP_SIVPP_OrdensServico_Exclusao));
            }
            //restrição com [SIVPP_Equipamentos]
            if (ex.Message.Contains("FK_SIVPP_Equipamentos_SIVPP_OrdensServico"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_Equipamentos_SIVPP_OrdensServico_Exclusao));
            }
            //restrição com [Principal_ContatosContratante]
            if (ex.Message.Contains("FK_SIVPP_OrdensServico_Principal_ContatosContratante"))
            {
                // A contratante key failure on insert or update is reported as a registration
                // message.
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_OrdensServico_Principal_ContatosContratante_Cadastro));
            }
            //restrição com [SIVPP_Veiculos]
            if (ex.Message.Contains("FK_SIVPP_Veiculos_SIVPP_OrdensServico"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_Veiculos_SIVPP_OrdensServico_Exclusao));
            }
            //restricao com [SIVPP_Indicacoes].
            if (ex.Message.Contains("FK_SIVPP_Indicacoes_SIVPP_TiposIndicacao"))
            {
                // Formatted with the _numero field, which is empty when the failure happens on a
                // first insert.
                throw new DatabaseValidationException(
                    string.Format(MensagemRestricao.FK_SIVPP_OrdensServico_SIVPP_Indicacoes_Cadastro, this._numero));
            }
            //validações do trigger
            if (ex.Number == 50000)
            {
                // 50000 is the number SQL Server assigns to RAISERROR messages given as plain
                // text; such messages are passed on unchanged as validation errors.
                throw new DatabaseValidationException(ex.Message);
            }
            // Any other SqlException reaches the caller as a SqlException.
            throw ex;
        }

        /// <summary>
        /// Busca o próximo prisma disponível
        /// </summary>
        /// <returns></returns>
        public static int ObterProximoPrisma(Guid empresaId)
        {
            // The command queries the highest stored prisma for the company and adds one: a stored
            // value of 17 gives 18, and a failed query gives 0 and so 1.
            var result = DataPortal.Execute(new GetProximoPrismaCommand(empresaId));
            return result.ProximoPrisma;
        }

        /// <summary>
        /// Carrega os campos da empresa
        /// </summary>
        private void CamposEmpresa()
        {
            // Only the first settings row is used; if the company has none, the prefix and suffix
            // stay empty and the digit count stays 6.
            var listGrupo = EmpresaDadoGarrariaComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(this._principal_EmpresasId);

            if (listGrupo.Count > 0)
            {
                _prefixoOs = listGrupo[0].PrefixoOs;
                _sufixoOs = listGrupo[0].SufixoOs;
                _numeroDigitoOs = listGrupo[0].NumeroDigitosOs;
            }
        }

        /// <summary>
        /// Obtem o nome do locatario
        /// </summary>
        private void ObterContratanteNome()
        {
            // Takes the first matching contact and formats it as "CpfCnpj - NomeRazaoSocial"; with
            // no match, the previous text is kept.
            ContatoViewListInfo lista = ContatoViewListInfo.GetById(this._principal_ContatosContratanteId);
            if (lista.Count > 0)
            {
                PrincipalLibrary.Contatos.Contato pessoa = lista[0];
                this._contratanteNome = string.Format("{0} - {1}", pessoa.CpfCnpj, pessoa.NomeRazaoSocial);
            }
        }

        /// <summary>
        /// Obtém o nome da indicação
        /// </summary>
        private void ObterIndicacaoNome()
        {
            // Same lookup pattern for the indicacao, but its row exposes CPF_CNPJ and
            // Nome_RazaoSocial.
            SIVPP.Library.Indicacao.IndicacaoViewListInfo lista =
                SIVPP.Library.Indicacao.IndicacaoViewListInfo.GetById(this._sIVPP_IndicacoesId);

            if (lista.Count > 0)
            {
                SIVPP.Library.Indicacao.IndicacaoViewChildInfo item = lista[0];
                this._indicacaoNome = string.Format("{0} - {1}", item.CPF_CNPJ, item.Nome_RazaoSocial);
            }
        }

        /// <summary>
        /// Obtem o nome do proprietario
        /// </summary>
        private void ObterProprietarioNome()
        {
            // Proprietor name, built from the first matching contact in the same format as the
            // contratante.
            ContatoViewListInfo lista = ContatoViewListInfo.GetById(this._principal_ContatosProprietarioId);
            if (lista.Count > 0)
            {
                PrincipalLibrary.Contatos.Contato pessoa = lista[0];
                _proprietarioNome = string.Format("{0} - {1}", pessoa.CpfCnpj, pessoa.NomeRazaoSocial);
            }
        }

        /// <summary>
        /// Obtem o nome do condutor
        /// </summary>
        private void ObterCondutorNome()
        {
            // Driver name, built from the first matching contact in the same format as the
            // contratante.
            ContatoViewListInfo lista = ContatoViewListInfo.GetById(this._principal_ContatosCondutorId);
            if (lista.Count > 0)
            {
                PrincipalLibrary.Contatos.Contato pessoa = lista[0];
                _condutorNome = string.Format("{0} - {1}", pessoa.CpfCnpj, pessoa.NomeRazaoSocial);
            }
        }


        /// <summary>
        /// Verifica se a empresa deve possuir números
        /// de ordem de serviços com uma determinada quantidade de dígitos
        /// </summary>
        /// <param name="idEmpresa"></param>
        /// <returns></returns>
        public static bool ValidaNumeroGigitosOs(Guid idEmpresa)
        {
            // Returns the command's Valido flag, which stays false when the procedure returns no
            // value.
            var result = DataPortal.Execute(new ValidaNumeroGigitosOsCommand(idEmpresa));
            return result.Valido;
        }

        /// <summary>
        /// Verifica se é possível excluir um recebimento criado na OS do SIVPP
        /// </summary>
        public static Mensagem VerificaSePodeExcluirRecebimentoSIVPP(Guid lancamentoId)
        {
            // The checks run in order: load the title, load its control account, refuse a capital
            // account, then refuse a title with an active boleto when the financial system is in
            // use. The first blocking check returns.
            Mensagem msg = new Mensagem();

            // Excluir
            string Excluir_ = "Não é possível excluir";

            // Título a pagar ou a receber
            string TituloAPagarAReceber = string.Empty;

            Lancamento lancamento;
            // A failed load returns its own Mensagem at once, so a missing lancamento stops the
            // check before its account is read.
            msg = Lancamento.TryGet(lancamentoId, out lancamento);

            if (!msg.Sucesso)
            {
                return msg;
            }

            Conta contaControle;
            // The control account comes from the lancamento loaded above.
            msg = Conta.TryGet(lancamento.ContaControleId, out contaControle);

            if (!msg.Sucesso)
            {
                return msg;
            }

            // Verifica o tipo da conta de controle a que o título está associado
            if (contaControle.ContaTipo == ContaTipoEnum.ContaCapital)
            {
                // A title whose control account is ContaCapital is not deleted by the SIVPP. Any
                // other account type may go on. The type text slot is filled with an empty string.
                msg = new Mensagem(string.Format(MensagemAlerta.SIVPPNaoExcluiLancamentoEmContaDeCapital, Excluir_, lancamento.Sequencia, TituloAPagarAReceber));
                return msg;
            }

            // Both conditions must hold to block: an active boleto on its own is not enough unless
            // the UtilizaSistemaFinanceiro parameter is set.
            if (LancamentoBoletoViewListInfo.VerificaSeTemBoletoGeradoEAtivo(lancamentoId))
            {
                if (Parametro.Parametros.UtilizaSistemaFinanceiro)
                {
                    msg = new Mensagem(string.Format(MensagemAlerta.SIVPPNaoExcluiLancamentoComBoletoAtivo, Excluir_, lancamento.Sequencia, TituloAPagarAReceber));
                    return msg;
                }
            }


            // Reaching here means no rule blocked, and msg is still the Mensagem returned by the
            // successful Conta.TryGet.
            return msg;
        }

        /// <summary>
        /// Verifica se pode cancelar uma ordem de serviço
        /// </summary>
        /// <param name="os"></param>
        /// <returns></returns>
        public static Mensagem VerificaSePodeCancelarOS(OrdemServico os, int qtdeLancamentosNaOS)
        {
            // The NFS-e check comes first and wins: an NFS-e that loads and is not in the Deletado
            // state blocks the cancel. Otherwise a positive count of lancamentos returns a message
            // to delete them first; for example, a deleted NFS-e with 2 lancamentos gives that
            // second message.
            Mensagem msg = new Mensagem();

            if (os.Nfse_NfseId != Guid.Empty)
            {
                Nfse nfse;
                // If the NFS-e cannot be loaded, the check goes on as if none were linked.
                if (Nfse.TryGet(os.Nfse_NfseId, out nfse).Sucesso)
                {
                    if (nfse.StatusRegistro != NfseStatusRegistro.Deletado)
                    {
                        return msg = new Mensagem(MensagemAlerta.SIVPPNaoExcluiLancamentoComNfseGerada);
                    }
                }
            }

            if (qtdeLancamentosNaOS > 0)
            {
                msg = new Mensagem(MensagemAlerta.SIVPPExcluirLancamentosAntesDeCancelarOS);

            }

            return msg;
        }

        #region Mapeamento OtimizaCoreSF

        /// <summary>
        /// Obtém o objeto de negócio ordem de serviço
        /// </summary>
        /// <param name="id">Código da ordem de serviço</param>
        /// <param name="businessObject"></param>
        /// <returns>Objeto: OrdemServico</returns>
        public static Mensagem TryGet(Guid id, out OrdemServico businessObject)
        {
            // On failure the out parameter stays null and CatchGetBlock turns the exception into
            // the returned Mensagem.
            var msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = OrdemServico.Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// Salva o objeto de negócio.
        /// </summary>
        /// <param name="businessObject">Objeto a ser salvo</param>
        public static Mensagem TrySave(ref OrdemServico businessObject)
        {
            var msg = new Mensagem();

            try
            {
                // A null object is reported through the message text, which includes the stack
                // trace, rather than by throwing.
                if (businessObject == null) throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                msg = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return msg;
            }

            try
            {
                // An invalid object is not saved; the message lists its broken rules.
                if (!businessObject.IsValid)
                {
                    msg = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido,
                                                     businessObject.BrokenRulesCollection));
                    return msg;
                }

                // ApplyEdit comes before Save, and the instance returned by Save replaces the
                // caller's reference through ref; if Save throws, the reference is left as it was.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref msg);
            }

            return msg;
        }

        #endregion

        #region Criteria

        #region CreateCriteria

        /// <summary>
        /// Encapsula os parâmetros passados ao método DataPortal_Create
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            /// <summary>
            /// Id da empresa do usuário
            /// </summary>
            public Guid EmpresaId;
            /// <summary>
            /// Id do usuário logado no sistema
            /// </summary>
            public Guid UsuarioId;

            /// <summary>
            /// Placa do veículo
            /// </summary>
            public string Placa;

            /// <summary>
            /// Chassi do veículo
            /// </summary>
            public string Chassi;

            /// <summary>
            /// Apenas o equipamento
            /// </summary>
            public bool ApenasEquipamento;

            /// <summary>
            /// Construtor
            /// </summary>
            /// <param name="empresaId">Id da empresa do usuário</param>
            /// <param name="usuarioId">Id do usuário logado no sistema</param>
            /// <param name="placa">Placa do veículo</param>
            /// <param name="chassi">Chassi do veículo</param>
            /// <param name="apenasEquipamento">Apenas o equipamento</param>
            public CreateCriteria(Guid empresaId, Guid usuarioId, string placa, string chassi, bool apenasEquipamento)
            {
                // The criteria must be serializable so it can travel through the DataPortal to
                // DataPortal_Create.
                EmpresaId = empresaId;
                UsuarioId = usuarioId;
                Placa = placa;
                Chassi = chassi;
                ApenasEquipamento = apenasEquipamento;
            }
        }

        #endregion

        /// <summary>
        /// Encapsula os argumentos do método DataPortal_Fetch.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            /// <summary>
            /// Id do OS
            /// </summary>
            public Guid Id;

            /// <summary>
            /// Construtor
            /// </summary>
            /// <param name="id"></param>
            public Criteria(Guid id)
            {
                // Carries the single id used by fetch and delete.
                Id = id;
            }
        }
        #endregion

        #region Nova implementação com herança de comandos

        /// <summary>
        /// Command para obter o próximo prisma
        /// </summary>
        [Serializable()]
        private class GetProximoPrismaCommand : CommandBase
        {
            /// <summary>
            /// Próximo prisma
            /// </summary>
            private int _proximoPrisma;
            /// <summary>
            /// The stored value is the highest prisma found, so the next free one is that value
            /// plus one.
            /// </summary>
            public int ProximoPrisma { get { return _proximoPrisma + 1; } }

            /// <summary>
            /// Id da empresa
            /// </summary>
            private Guid _empresaId = Guid.Empty;

            /// <summary>
            /// Construtor default
            /// </summary>
            public GetProximoPrismaCommand()
            { }
            /// <summary>
            /// Construtor parametrizado
            /// </summary>
            /// <param name="empresaId"></param>
            public GetProximoPrismaCommand(Guid empresaId)
            {
                // Company whose prisma sequence is queried.
                this._empresaId = empresaId;
            }

            /// <summary>
            /// Executa o command
            /// </summary>
            protected override void DataPortal_Execute()
            {
                // The command opens its own connection, apart from any save in progress.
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

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        cm.CommandType = CommandType.StoredProcedure;
                        cm.CommandText = "SIVPP_ProximoPrisma_Get";
                        cm.Parameters.AddWithValue("@PrincipalEmpresasId", _empresaId);
                        try
                        {
                            // Any failure, whether in the query or in the int cast of its result,
                            // leaves 0, so ProximoPrisma then gives 1.
                            _proximoPrisma = (int)cm.ExecuteScalar();
                        }
                        catch
                        {
                            _proximoPrisma = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verifica se a empresa em questão deve possuir número de ordem de serviço com determinada quantidade de dígitos
        /// </summary>
        [Serializable()]
        private class ValidaNumeroGigitosOsCommand : CommandBase
        {
            /// <summary>
            /// Id da empresa
            /// </summary>
            private Guid _idEmpresa;

            /// <summary>
            /// Stays false unless the procedure returns a value.
            /// </summary>
            private bool _valido;
            public bool Valido { get { return _valido; } }

            /// <summary>
            /// Construtor parametrizado
            /// </summary>
            /// <param name="idEmpresa"></param>
            public ValidaNumeroGigitosOsCommand(Guid idEmpresa)
            {
                this._idEmpresa = idEmpresa;
            }

            /// <summary>
            /// Executa o command
            /// </summary>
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

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        cm.CommandType = CommandType.StoredProcedure;
                        cm.CommandText = "SIVPP_OrdensServico_ValidaNumeroDigitosOs";
                        cm.Parameters.AddWithValue("@IdEmpresa", _idEmpresa);
                        // A null result (no row) leaves _valido false; otherwise the scalar is
                        // cast to bool.
                        object valor = cm.ExecuteScalar();
                        if (valor != null)
                            this._valido = (bool)valor;
                    }
                }
            }
        }

        #endregion
    }
}
