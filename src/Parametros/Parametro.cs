using System;
using System.ComponentModel;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;
using PrincipalLibrary.Historicos;
using SIVPP.Library.Security;
using OtimizaCoreSF;
using System.Data;
using System.Drawing;

namespace SIVPP.Library.Parametros
{
    /// <summary>
    /// Parâmetros operacionais da empresa em uso pelo sistema.
    /// </summary>
    [Serializable]
    public class Parametro : HistoricoBusinessBase<Parametro>
    {
        #region Variáveis - Propriedades - Construtores

        /// <summary>
        /// http://refactoring.com/catalog/usePropertyNotField.html
        /// </summary>
        private static Parametro _parametros;

        /// <summary>
        /// Obtém as propriedades da empresa atual em uso pelo sistema.
        /// </summary>
        public static Parametro Parametros
        {
            get
            {
                // The first instance found is cached in a static field for the whole process and
                // is not reloaded here. Use RenovarInstancia to replace it, or Save, which
                // overwrites it.
                if (_parametros != null)
                    return _parametros;

                // Only the first entry of the company's list is used. If the lookup fails or
                // returns no rows, a new unsaved instance is built for the current company instead
                // of raising an error.
                var retorno = ParametroViewListInfo.TryGetByEmpresaId(SivppPrincipal.UserIdentity.PrincipalEmpresaId, out var lista);
                if (retorno.Sucesso && lista.Count > 0)
                    _parametros = Parametro.Get(lista[0].Id);
                else
                    _parametros = Parametro.New(SivppPrincipal.UserIdentity.PrincipalEmpresaId);
                return _parametros;
            }
        }

        /// <summary>
        /// Obtém o id da entidade vinculada a autenticacao.
        /// </summary>
        [NotNotifyPropertyChange]
        [DataObjectField(true, false)]
        public Guid Id       
        {
            get { return _id; }           
        }
        /// <summary>
        /// The id is generated on construction. A fetch overwrites it with the stored one, and a
        /// new instance inserts it as the key.
        /// </summary>
        private Guid _id = Guid.NewGuid();       

        /// <summary>
        /// Obtém o id da empresa atual que está usando o sistema.
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }            
        }
        private Guid _principal_EmpresasId = Guid.Empty;

        /// <summary>
        /// Obtém ou define o tipo de orçamento da ordem de serviço que é o contrato.
        /// </summary>
        public String ContratoOrdemServico
        {
            get { return _contratoOrdemServico; }
            set
            {
                // Null becomes empty and the value is trimmed, so whitespace-only input is stored
                // as empty and does not count as a change when the field is already empty.
                if (value == null) value = String.Empty;
                value = value.Trim();
                if (!_contratoOrdemServico.Equals(value))
                {
                    _contratoOrdemServico = value;
                    PropertyHasChanged("ContratoOrdemServico");
                }
            }
        }
        private String _contratoOrdemServico = String.Empty;

        /// <summary>
        /// Obtém ou define um valor que indica se emite nota fiscal dos laudos.
        /// </summary>
        public bool EmitirNotaFiscalLaudos
        {
            get { return _emitirNotaFiscalLaudos; }
            set
            {
                if (_emitirNotaFiscalLaudos.Equals(value) == false)
                {
                    _emitirNotaFiscalLaudos = value;
                    PropertyHasChanged("EmitirNotaFiscalLaudos");
                }
            }
        }
        private bool _emitirNotaFiscalLaudos;

        /// <summary>
        /// Obtém ou define um valor que indica se emite a declaração de recebimento.
        /// </summary>
        public bool EmitirDeclaracaoRecebimento
        {
            get { return _emitirDeclaracaoRecebimento; }
            set
            {
                if (_emitirDeclaracaoRecebimento.Equals(value) == false)
                {
                    _emitirDeclaracaoRecebimento = value;
                    PropertyHasChanged("EmitirDeclaracaoRecebimento");
                }
            }
        }
        private bool _emitirDeclaracaoRecebimento;

        /// <summary>
        /// Obtém ou define um valor que indica se imprime duas vias do recibo.
        /// </summary>
        public bool ImprimirDuasViasRecibo
        {
            get { return _imprimirDuasViasRecibo; }
            set
            {
                if (_imprimirDuasViasRecibo.Equals(value) == false)
                {
                    _imprimirDuasViasRecibo = value;
                    PropertyHasChanged("ImprimirDuasViasRecibo");
                }
            }
        }
        private bool _imprimirDuasViasRecibo;

        /// <summary>
        /// Obtém ou define um coleção de dados de uma imagem.
        /// </summary>
        [NotNotifyPropertyChange]
        public byte[] Logomarca
        {
            get
            {
                // The getter never returns null. A null field is replaced by a ten-byte zeroed
                // array before it is returned.
                if (_logomarca == null) _logomarca = new byte[10];
                return _logomarca;
            }
            set
            {
                // For arrays, Equals compares references. Assigning a new array with identical
                // bytes still marks the object as changed, while changing the current array in
                // place does not.
                if (!Equals(_logomarca, value))
                {
                    _logomarca = value;
                    PropertyHasChanged("Logomarca");
                }
            }
        }
        private byte[] _logomarca = new byte[10];

        /// <summary>
        /// Obtém ou define o código de revisão do documento contrato..
        /// </summary>
        public String RevisaoDocumentoContrato
        {
            get { return _revisaoDocumentoContrato; }
            set
            {
                if (value == null) value = String.Empty;
                value = value.Trim();
                if (!_revisaoDocumentoContrato.Equals(value))
                {
                    _revisaoDocumentoContrato = value;
                    PropertyHasChanged("RevisaoDocumentoContrato");
                }
            }
        }
        private String _revisaoDocumentoContrato = String.Empty;

        /// <summary>
        /// Obtém ou define um valor que indica se bloqueia a edição da ordem de serviço concluída
        /// </summary>
        public bool EditarOsConcluida
        {
            get { return _editarOsConcluida; }
            set
            {
                if (_editarOsConcluida.Equals(value) == false)
                {
                    _editarOsConcluida = value;
                    PropertyHasChanged("EditarOsConcluida");
                }
            }
        }
        private bool _editarOsConcluida;

        /// <summary>
        /// Obtém ou define um valor que indica se a nota fiscal será emitida assim que a OS for cnocluída
        /// </summary>
        public bool ConcluirOsEmitirNF
        {
            get { return _concluirOsEmitirNF; }
            set
            {
                if (_concluirOsEmitirNF.Equals(value) == false)
                {
                    _concluirOsEmitirNF = value;
                    PropertyHasChanged("ConcluirOsEmitirNF");
                }
            }
        }
        private bool _concluirOsEmitirNF;

        /// <summary>
        /// Obtém ou define um valor que indica se ira exibir uma mensagem de informação quando o número de OS for duplicado
        /// </summary>
        public bool ExibirMensagemInformacao
        {
            get { return _exibirMensagemInformacao; }
            set
            {
                if (_exibirMensagemInformacao.Equals(value) == false)
                {
                    _exibirMensagemInformacao = value;
                    PropertyHasChanged("ExibirMensagemInformacao");
                }
            }
        }
        private bool _exibirMensagemInformacao;

        /// <summary>
        /// Obtém ou define um valor que indica se ira exigir o e-mail do contratante para envio da documentação
        /// </summary>
        public bool EmailContratanteObrigatorio
        {
            get { return _emailContratanteObrigatorio; }
            set
            {
                if (_emailContratanteObrigatorio.Equals(value) == false)
                {
                    _emailContratanteObrigatorio = value;
                    PropertyHasChanged("EmailContratanteObrigatorio");
                }
            }
        }
        private bool _emailContratanteObrigatorio;

        /// <summary>
        /// Obtém ou define um valor que indica se permite editar o prisma.
        /// </summary>
        public bool EditarPrisma
        {
            get { return _editarPrisma; }
            set
            {
                if (_editarPrisma.Equals(value) == false)
                {
                    _editarPrisma = value;
                    PropertyHasChanged("EditarPrisma");
                }
            }
        }
        private bool _editarPrisma;


        /// <summary>
        /// Obtém ou define um valor que indica se o número de OS utilizado para gerar o número de CIPP será o mesmo número de OS 
        /// utilizado do tipo de serviço Inspeção
        /// </summary>
        public bool UsarNumeroOSInspecao
        {
            get { return _usarNumeroOSInspecao; }
            set
            {
                if (_usarNumeroOSInspecao.Equals(value) == false)
                {
                    _usarNumeroOSInspecao = value;
                    PropertyHasChanged("UsarNumeroOSInspecao");
                }
            }
        }
        private bool _usarNumeroOSInspecao;

        /// <summary>
        /// Obtém ou define o caminho da pasta onde os arquivos anexos da ficha de não conformidade serão salvos
        /// </summary>
        public String PastaDocumentoAnexo
        {
            get { return _pastaDocumentoAnexo; }
            set
            {
                if (value == null) value = String.Empty;
                value = value.Trim();
                if (!_pastaDocumentoAnexo.Equals(value))
                {
                    _pastaDocumentoAnexo = value;
                    PropertyHasChanged("PastaDocumentoAnexo");
                }
            }
        }
        private String _pastaDocumentoAnexo = String.Empty;
        
        /// <summary>
        /// Obtém ou define um valor que representa um Guid do acesso do Sivpp.
        /// </summary>
        public Guid SIVPP_AcessoId
        {
            get { return _sivpp_AcessoId; }
            set
            {
                if (!_sivpp_AcessoId.Equals(value))
                {
                    _sivpp_AcessoId = value;
                    PropertyHasChanged("SIVPP_AcessoId");
                }
            }
        }
        private Guid _sivpp_AcessoId = Guid.Empty;
        
        /// <summary>
        /// Obtém o tipo de RNC que é gerado pelo sistema.
        /// </summary>
        public String NumeroRNCTipo
        {
            get { return _numeroRNCTipo; }
            set
            {
                if (value == null) value = String.Empty;
                value = value.Trim();
                if (!_numeroRNCTipo.Equals(value))
                {
                    _numeroRNCTipo = value;
                    PropertyHasChanged("NumeroRNCTipo");
                }
            }
        }
        /// <summary>
        /// The comment on this line gives the two codes: CI for internal control and E for company.
        /// </summary>
        private String _numeroRNCTipo = "CI"; //CI = ControleInterno E = Empresa

        /// <summary>
        /// Obtém ou define a frase usada quando CIPP é retido.
        /// </summary>
        public String FraseCippRetido
        {
            get { return _fraseCippRetido; }
            set
            {
                // A null value falls back to the standard retention sentence, not to an empty
                // string. Any other value is trimmed and stored as given.
                if (value == null) value = "“Quando o veículo ou equipamento rodoviário for envolvido em acidente ou apresentar vazamento do produto perigoso transportado, deverá ser retido o seu CIPP e enviado ao Garraria”";
                value = value.Trim();
                if (!_fraseCippRetido.Equals(value))
                {
                    _fraseCippRetido = value;
                    PropertyHasChanged("FraseCippRetido");
                }
            }
        }
        private String _fraseCippRetido = "“Quando o veículo ou equipamento rodoviário for envolvido em acidente ou apresentar vazamento do produto perigoso transportado, deverá ser retido o seu CIPP e enviado ao Garraria”";


        /// <summary>
        /// Obtém ou define um valor que indica se emitira nota fiscal eletrônica de serviço
        /// </summary>
        public bool EmitirNfse
        {
            get
            {
                // The value comes from the issuing type on every read. It is true only when
                // NotaFiscalTipoEmissao matches the code for ParametrosTipos.NO, so the stored
                // column and the setter do not decide what this returns.
                _emitirNfse = false;
                if (_notaFiscalTipoEmissao.Equals(ParametroListValue.GetCodigo(ParametrosTipos.NO)))
                    _emitirNfse = true;
                return _emitirNfse;
            }
            set
            {
                if (_emitirNfse.Equals(value) == false)
                {
                    _emitirNfse = value;
                    PropertyHasChanged("EmitirNfse");
                }
            }
        }
        private bool _emitirNfse;

        /// <summary>
        /// Obtém ou define um valor que indica se podera consultar NF que não é de origem eletrônica
        /// </summary>
        public bool ConsultarNfComum
        {
            get
            {
                // This value is also recalculated on each read. It is true only when
                // NotaFiscalTipoEmissao matches the code for ParametrosTipos.NP.
                _consultarNfComum = false;
                if (_notaFiscalTipoEmissao.Equals(ParametroListValue.GetCodigo(ParametrosTipos.NP)))
                    _consultarNfComum = true;
                return _consultarNfComum;
            }
            set
            {
                if (_consultarNfComum.Equals(value) == false)
                {
                    _consultarNfComum = value;
                    PropertyHasChanged("ConsultarNfComum");
                }
            }
        }
        private bool _consultarNfComum;

        /// <summary>
        /// Obtém ou define o codigo da conta de recebimenro padrão do sistema financeiro
        /// </summary>
        public Guid ContaRecebimentoPadrao
        {
            get { return _contaRecebimentoPadrao; }
            set
            {
                if (!_contaRecebimentoPadrao.Equals(value))
                {
                    _contaRecebimentoPadrao = value;
                    PropertyHasChanged("ContaRecebimentoPadrao");
                }
            }
        }
        private Guid _contaRecebimentoPadrao = Guid.Empty;

        /// <summary>
        /// Obtém ou define o codigo do centro de custo do sistema financeiro padrão que será utilizado
        /// </summary>
        public Guid CentroCustoPadrao
        {
            get { return _centroCustoPadrao; }
            set
            {
                if (!_centroCustoPadrao.Equals(value))
                {
                    _centroCustoPadrao = value;
                    PropertyHasChanged("CentroCustoPadrao");
                }
            }
        }
        private Guid _centroCustoPadrao = Guid.Empty;

        /// <summary>
        /// Obtém ou define o codigo do plano de contas do sistema financeiro que será utilizado
        /// </summary>
        public Guid PlanoContaPadrao
        {
            get { return _planoContaPadrao; }
            set
            {
                if (!_planoContaPadrao.Equals(value))
                {
                    _planoContaPadrao = value;
                    PropertyHasChanged("PlanoContaPadrao");
                }
            }
        }
        private Guid _planoContaPadrao = Guid.Empty;


        /// <summary>
        /// Tipo de emissão da Nota Fiscal. Ex.: N = Não emitir, EdS= Emissão de documento eletonico de serivço EdP= Emissão documento eletrociono de produto
        /// </summary>
        public String NotaFiscalTipoEmissao
        {
            get { return _notaFiscalTipoEmissao; }
            set
            {
                if (value == null) value = String.Empty;
                if (!_notaFiscalTipoEmissao.Equals(value))
                {
                    _notaFiscalTipoEmissao = value;
                    PropertyHasChanged("NotaFiscalTipoEmissao");
                }
            }
        }
        /// <summary>
        /// A new instance starts with the issuing type for ParametrosTipos.NO, so EmitirNfse reads
        /// true until this is changed.
        /// </summary>
        private String _notaFiscalTipoEmissao = ParametroListValue.GetCodigo(ParametrosTipos.NO);

        /// <summary>
        /// Obtém ou define um valor booleano que indica se o sistema sivpp ira integrar com sistema financeito
        /// </summary>
        public bool UtilizaSistemaFinanceiro
        {
            get { return _utilizaSistemaFinanceiro; }
            set
            {
                if (!_utilizaSistemaFinanceiro.Equals(value))
                {
                    _utilizaSistemaFinanceiro = value;
                    PropertyHasChanged("UtilizaSistemaFinanceiro");
                }
            }
        }
        private bool _utilizaSistemaFinanceiro;

        /// <summary>
        /// Obtém ou define o email para sistema de chamado
        /// </summary>
        public String ChamadoEmail
        {
            get { return _chamadoEmail; }
            set
            {
                // This normalizes the current field, not the incoming value. A null value is
                // stored as given, and the next read returns null.
                if (String.IsNullOrEmpty(_chamadoEmail)) _chamadoEmail = String.Empty;
                if (!_chamadoEmail.Equals(value))
                {
                    _chamadoEmail = value;
                    PropertyHasChanged("ChamadoEmail");
                }
            }
        }
        private String _chamadoEmail = String.Empty;

        /// <summary>
        /// Obtém ou define o senha para sistema de chamado
        /// </summary>
        public String ChamadoSenha
        {
            get { return _chamadoSenha; }
            set
            {
                // As with ChamadoEmail, only the existing field is normalized. The value passes
                // through untrimmed and may be null.
                if (String.IsNullOrEmpty(_chamadoSenha)) _chamadoSenha = String.Empty;
                if (!_chamadoSenha.Equals(value))
                {
                    _chamadoSenha = value;
                    PropertyHasChanged("ChamadoSenha");
                }
            }
        }
        private String _chamadoSenha = String.Empty;

        /// <summary>
        /// Obtém ou define a url para sistema de chamado
        /// </summary>
        public String ChamadoUrl
        {
            get { return _chamadoUrl; }
            set
            {
                // Unlike the other text properties, this value is neither trimmed nor converted
                // from null, and string != compares content.
                if (_chamadoUrl != value)
                {
                    _chamadoUrl = value;
                    PropertyHasChanged("ChamadoUrl");
                }
            }
        }
        private String _chamadoUrl = String.Empty;

        /// <summary>
        /// Obtém ou define o valor booleano que indica se o chamado esta ativo para cria chamados no sistema de chamados
        /// </summary>
        public bool ChamadoAtivo
        {
            get { return _chamadoAtivo; }
            set
            {
                if (_chamadoAtivo != value)
                {
                    _chamadoAtivo = value;
                    PropertyHasChanged("ChamadoAtivo");
                }
            }
        }
        private bool _chamadoAtivo;

        /// <summary>
        /// Obtém ou define o valor booleano que indica se será exibida uma confirmação ao sair do sistema
        /// </summary>
        public bool ExibirConfirmacaoAoSairSistema
        {
            get { return _exibirConfirmacaoAoSairSistema; }
            set
            {
                if (_exibirConfirmacaoAoSairSistema != value)
                {
                    _exibirConfirmacaoAoSairSistema = value;
                    PropertyHasChanged("ExibirConfirmacaoAoSairSistema");
                }
            }
        }
        private bool _exibirConfirmacaoAoSairSistema;

        /// <summary>
        /// The text is not trimmed and null is not replaced, so null may reach the database
        /// parameter.
        /// </summary>
        public string DescricaoPadraoNfse
        {
            get { return _descricaoPadraoNfse; }
            set
            {
                if (_descricaoPadraoNfse != value)
                {
                    _descricaoPadraoNfse = value;
                    PropertyHasChanged(nameof(DescricaoPadraoNfse));
                }
            }
        }
        private string _descricaoPadraoNfse = String.Empty;


        /// <summary>
        /// This flag is read by column name through nameof, so it must match the column in the
        /// result of SIVPP_Parametros_Get.
        /// </summary>
        public bool ExigirDisposicaoRnc
        {
            get { return _exigirDisposicaoRnc; }
            set
            {
                if (_exigirDisposicaoRnc != value)
                {
                    _exigirDisposicaoRnc = value;
                    PropertyHasChanged(nameof(ExigirDisposicaoRnc));
                }
            }
        }
        private bool _exigirDisposicaoRnc;
        #endregion

        #region Regras de Negócio
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Método responsável por implementar regras adicionais de integridade dos dados.
        /// </summary>
        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Método responsável por adicionar as regras comuns do objeto.
        /// </summary>
        private void AddCommonRules()
        {
            #region PastaDocumentoAnexo

            // The folder path is limited to 255 characters, matching the rule for FraseCippRetido.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("PastaDocumentoAnexo", 255));

            #endregion

            #region FraseCippRetido

            // The retention sentence is limited to 255 characters. The default text has to stay
            // within this limit.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("FraseCippRetido", 255));
            #endregion

            // The NFS-e description template may have up to 2000 characters.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DescricaoPadraoNfse", 2000));
        }

        /// <summary>
        /// Adiciona as regras de Negocio
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Autorização
        /// <summary>
        /// Obtém um valor indicando se o objeto atual pode ser recuperado.
        /// </summary>
        public static bool CanGetObject()
        {
            // Each check asks the CSLA current principal about a fixed role name. The role names
            // must match the groups set up for the user.
            return Csla.ApplicationContext.User.IsInRole("ParametroOperacionalViewGroup");
        }

        /// <summary>
        /// Obtém um valor indicando se o objeto atual pode ser criado.
        /// </summary>
        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ParametroOperacionalAddGroup");
        }

        /// <summary>
        /// Obtém um valor indicando se o objeto atual pode ser atualizado.
        /// </summary>
        public static bool CanEditObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ParametroOperacionalEditGroup");
        }

        /// <summary>
        /// Obtém um valor indicando se o objeto atual pode ser removido.
        /// </summary>
        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ParametroOperacionalDeleteGroup");
        }

        #endregion

        #region Factory Methods
        /// <summary>
        /// Critérios para criar uma nova instância do objeto.
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            /// <summary>
            /// The company id is copied into the new object on create and cannot be changed
            /// afterwards, because the property has no setter.
            /// </summary>
            public Guid EmpresaId;

            public CreateCriteria(Guid empresaId)
            {
                this.EmpresaId = empresaId;
            }
        }

        /// <summary>
        /// Critérios para retornar um objeto existente.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            /// <summary>
            /// This id selects the row both for fetch and for delete.
            /// </summary>
            public Guid Id;

            public Criteria(Guid id)
            {
                this.Id = id;
            }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Inicializa uma nova instância da classe <see cref="Parametro"/>.
        /// </summary>
        protected Parametro()
        {
        }

        /// <summary>
        /// Cria uma nova instância da classe <see cref="Parametro"/>.
        /// </summary>
        /// <returns>
        /// Uma nova instância da classe <see cref="Parametro"/>.
        /// </returns>
        public static Parametro New(Guid empresaId)
        {
            return DataPortal.Create<Parametro>(new CreateCriteria(empresaId));
        }

        /// <summary>
        /// Retorna uma instância existente da classe <see cref="Parametro"/>.
        /// </summary>
        /// <param name="id">
        /// Id do parâmetro operacional.
        /// </param>
        /// <returns>
        /// Uma instância existente da classe <see cref="Parametros.Parametro"/>.
        /// </returns>
        public static Parametro Get(Guid id)
        {
            return DataPortal.Fetch<Parametro>(new Criteria(id));
        }

        /// <summary>
        /// Exclui um objeto pelo Id.
        /// </summary>
        /// <param name="id">Chave do objeto a ser excluído.</param>
        public static void Delete(Guid id)
        {
            // Deletion goes through a full fetch first, so a missing id raises
            // RowNotFoundException before anything is deleted. ApplyEdit runs before Save so
            // pending edits are committed when the delete is saved.
            var data = Parametro.Get(id);
            data.Delete();
            data.ApplyEdit();
            data.Save();
        }        
        #endregion

        #region Data Access - Create
        

        /// <summary>
        /// RunLocal makes create run on the client without a data-portal round trip. No database
        /// access happens here.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            _principal_EmpresasId = criteria.EmpresaId;
            // New instances get a template description with placeholders in braces. The template
            // is stored as text and counts toward the 2000-character rule.
            _descricaoPadraoNfse = "01 Inspecao {OSItem.TipoServico} R$ {OSItem.ValorLiquido} OS: {OSItem.SIVPP_OrdensServicoNumero} Placa: {OS.Placa}";

            // ApplyEdit runs before CheckRules, so the starting values are committed and the rule
            // list reflects the defaults.
            this.ApplyEdit();
            this.ValidationRules.CheckRules();
        }
        #endregion

        #region Data Access - Fetch
        /// <summary>
        /// Preenche a instância da classe <see cref="Parametro"/>.
        /// </summary>
        /// <param name="criteria">
        /// Id do parâmetro operacional.
        /// </param>
        /// <remarks>
        /// Busca as informações no banco de dados e armazena nos objetos da classe <see cref="Parametro"/>.
        /// </remarks>
        private void DataPortal_Fetch(Criteria criteria)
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
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Parametros_Get";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                // SafeDataReader returns defaults instead of DBNull for typed getters, so NULL
                // text columns load as empty and NULL Guid columns load as Guid.Empty.
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    this.FetchObject(dr);
                    // Rules are checked right after the row is loaded, so a stored value longer
                    // than its limit makes the fetched object invalid before anyone edits it.
                    this.ValidationRules.CheckRules();
                    this.FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Preenche os dados do objeto atual.
        /// </summary>
        /// <param name="dr"><see cref="SafeDataReader"/> tendo as informações a serem passadas para os objetos.</param>
        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row of the result is read. Extra rows are ignored, and no row raises
            // RowNotFoundException.
            if (dr.Read())
            {
                try
                {
                    _id = dr.GetGuid("Id");
                    _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                    _contratoOrdemServico = dr.GetString("ContratoOrdemServico");
                    _emitirNotaFiscalLaudos = dr.GetBoolean("EmitirNotaFiscalLaudos");
                    _emitirDeclaracaoRecebimento = dr.GetBoolean("EmitirDeclaracaoRecebimento");
                    _imprimirDuasViasRecibo = dr.GetBoolean("ImprimirDuasViasRecibo");
                    // The column is cast directly to byte[]. A database NULL comes back as DBNull
                    // and makes the cast throw, which is then wrapped as DataReaderException.
                    _logomarca = (byte[])dr["Logomarca"];
                    _revisaoDocumentoContrato = dr.GetString("RevisaoDocumentoContrato");
                    _editarOsConcluida = dr.GetBoolean("EditarOsConcluida");
                    _concluirOsEmitirNF = dr.GetBoolean("ConcluirOsEmitirNF");
                    _exibirMensagemInformacao = dr.GetBoolean("ExibirMensagemInformacao");
                    _emailContratanteObrigatorio = dr.GetBoolean("EmailContratanteObrigatorio");
                    _editarPrisma = dr.GetBoolean("EditarPrisma");
                    _usarNumeroOSInspecao = dr.GetBoolean("UsarNumeroOSInspecao");
                    _pastaDocumentoAnexo = dr.GetString("PastaDocumentoAnexo");
                    _sivpp_AcessoId = dr.GetGuid("SIVPP_AcessoId");
                    _numeroRNCTipo = dr.GetString("NumeroRNCTipo");
                    _fraseCippRetido = dr.GetString("FraseCippRetido");
                    _emitirNfse = dr.GetBoolean("EmitirNfse");
                    _consultarNfComum = dr.GetBoolean("ConsultarNfComum");
                    _contaRecebimentoPadrao = dr.GetGuid("ContaRecebimentoPadrao");
                    _centroCustoPadrao = dr.GetGuid("CentroCustoPadrao");
                    _planoContaPadrao = dr.GetGuid("PlanoContaPadrao");
                    _notaFiscalTipoEmissao = dr.GetString("NotaFiscalTipoEmissao");
                    _utilizaSistemaFinanceiro = dr.GetBoolean("UtilizaSistemaFinanceiro");
                    _chamadoEmail = dr.GetString("ChamadoEmail");
                    _chamadoSenha = dr.GetString("ChamadoSenha");
                    _chamadoUrl = dr.GetString("ChamadoUrl");
                    _chamadoAtivo = dr.GetBoolean("ChamadoAtivo");
                    _exibirConfirmacaoAoSairSistema = dr.GetBoolean("ExibirConfirmacaoAoSairSistema");
                    _descricaoPadraoNfse = dr.GetString("DescricaoPadraoNfse");
                    // Here the column name comes from nameof, so renaming the property also
                    // renames the column that is read.
                    _exigirDisposicaoRnc = dr.GetBoolean(nameof(ExigirDisposicaoRnc));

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
        }
        #endregion

        #region Data Access - Insert
        /// <summary>
        /// Persiste no banco de dados as informações do objeto atual.
        /// </summary>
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
                ExecuteInsert(cn);
                // UpdateChildren has no body, so insert only writes this row.
                this.UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Parametros_Add";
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

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", this.Id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", this.Principal_EmpresasId);
            cm.Parameters.AddWithValue("@ContratoOrdemServico", this.ContratoOrdemServico);
            cm.Parameters.AddWithValue("@EmitirNotaFiscalLaudos", this._emitirNotaFiscalLaudos);
            cm.Parameters.AddWithValue("@EmitirDeclaracaoRecebimento", this._emitirDeclaracaoRecebimento);
            cm.Parameters.AddWithValue("@ImprimirDuasViasRecibo", this._imprimirDuasViasRecibo);

            // Through the property the field is never null after first access. This branch is
            // taken only if the field is still null when the insert runs.
            if (_logomarca != null)
            {
                cm.Parameters.AddWithValue("@Logomarca", this._logomarca);
            }
            else
            {
                // Image is given with size -1 so that a NULL can be sent for the procedure's image
                // parameter.
                cm.Parameters.Add("@Logomarca", SqlDbType.Image, -1).Value = DBNull.Value;
            }

            cm.Parameters.AddWithValue("@RevisaoDocumentoContrato", this.RevisaoDocumentoContrato);
            cm.Parameters.AddWithValue("@EditarOsConcluida", this._editarOsConcluida);
            cm.Parameters.AddWithValue("@ConcluirOsEmitirNF", this._concluirOsEmitirNF);
            cm.Parameters.AddWithValue("@ExibirMensagemInformacao", this._exibirMensagemInformacao);
            cm.Parameters.AddWithValue("@EmailContratanteObrigatorio", this._emailContratanteObrigatorio);
            cm.Parameters.AddWithValue("@EditarPrisma", this._editarPrisma);
            cm.Parameters.AddWithValue("@UsarNumeroOSInspecao", this._usarNumeroOSInspecao);
            cm.Parameters.AddWithValue("@PastaDocumentoAnexo", this.PastaDocumentoAnexo);
            cm.Parameters.AddWithValue("@SIVPP_AcessoId", this._sivpp_AcessoId);
            cm.Parameters.AddWithValue("@NumeroRNCTipo", this.NumeroRNCTipo);
            cm.Parameters.AddWithValue("@FraseCippRetido", this.FraseCippRetido);
            // This sends the derived getter value, not the field, so the column always follows
            // NotaFiscalTipoEmissao.
            cm.Parameters.AddWithValue("@EmitirNfse", this.EmitirNfse);
            cm.Parameters.AddWithValue("@ConsultarNfComum", this.ConsultarNfComum);
            cm.Parameters.AddWithValue("@ChamadoEmail", this.ChamadoEmail);
            cm.Parameters.AddWithValue("@ChamadoSenha", this.ChamadoSenha);
            cm.Parameters.AddWithValue("@ChamadoUrl", this.ChamadoUrl);
            cm.Parameters.AddWithValue("@ChamadoAtivo", this._chamadoAtivo);
            cm.Parameters.AddWithValue("@ExibirConfirmacaoAoSairSistema", this._exibirConfirmacaoAoSairSistema);
            cm.Parameters.AddWithValue("@ExigirDisposicaoRnc", this.ExigirDisposicaoRnc);

            // Guid.Empty means no account is chosen and is stored as NULL, so a foreign key to the
            // finance tables is never given an all-zero id.
            if (_contaRecebimentoPadrao != Guid.Empty)
                cm.Parameters.AddWithValue("@ContaRecebimentoPadrao", this._contaRecebimentoPadrao);
            else
                cm.Parameters.Add("@ContaRecebimentoPadrao", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;

            if (_centroCustoPadrao != Guid.Empty)
                cm.Parameters.AddWithValue("@CentroCustoPadrao", this._centroCustoPadrao);
            else
                cm.Parameters.Add("@CentroCustoPadrao", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;

            if (_planoContaPadrao != Guid.Empty)
                cm.Parameters.AddWithValue("@PlanoContaPadrao", this._planoContaPadrao);
            else
                cm.Parameters.Add("@PlanoContaPadrao", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;

            cm.Parameters.AddWithValue("@NotaFiscalTipoEmissao", this._notaFiscalTipoEmissao);
            cm.Parameters.AddWithValue("@UtilizaSistemaFinanceiro", this.UtilizaSistemaFinanceiro);
            cm.Parameters.AddWithValue("@DescricaoPadraoNfse", this.DescricaoPadraoNfse);
        }
        #endregion

        #region Data Access - Update
        /// <summary>
        /// Persiste no banco de dados as alterações realizadas no objeto.
        /// </summary>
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

                // A clean object skips the update procedure but still calls UpdateChildren, so
                // saving an unchanged instance costs one connection open.
                if (this.IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                this.UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Parametros_Update";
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

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", this.Id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", this.Principal_EmpresasId);
            cm.Parameters.AddWithValue("@ContratoOrdemServico", this.ContratoOrdemServico);
            cm.Parameters.AddWithValue("@EmitirNotaFiscalLaudos", this._emitirNotaFiscalLaudos);
            cm.Parameters.AddWithValue("@EmitirDeclaracaoRecebimento", this._emitirDeclaracaoRecebimento);
            cm.Parameters.AddWithValue("@ImprimirDuasViasRecibo", this._imprimirDuasViasRecibo);

            if (_logomarca != null)
            {
                cm.Parameters.AddWithValue("@Logomarca", this._logomarca);
            }
            else
            {
                cm.Parameters.Add("@Logomarca", SqlDbType.Image, -1).Value = DBNull.Value;
            }

            cm.Parameters.AddWithValue("@RevisaoDocumentoContrato", this.RevisaoDocumentoContrato);
            cm.Parameters.AddWithValue("@EditarOsConcluida", this._editarOsConcluida);
            cm.Parameters.AddWithValue("@ConcluirOsEmitirNF", this._concluirOsEmitirNF);
            cm.Parameters.AddWithValue("@ExibirMensagemInformacao", this._exibirMensagemInformacao);
            cm.Parameters.AddWithValue("@EmailContratanteObrigatorio", this._emailContratanteObrigatorio);
            cm.Parameters.AddWithValue("@EditarPrisma", this._editarPrisma);
            cm.Parameters.AddWithValue("@UsarNumeroOSInspecao", this._usarNumeroOSInspecao);
            cm.Parameters.AddWithValue("@PastaDocumentoAnexo", this.PastaDocumentoAnexo);
            cm.Parameters.AddWithValue("@SIVPP_AcessoId", this._sivpp_AcessoId);
            cm.Parameters.AddWithValue("@NumeroRNCTipo", this.NumeroRNCTipo);
            cm.Parameters.AddWithValue("@FraseCippRetido", this.FraseCippRetido);

            // Guid.Empty maps to NULL here, as on insert, so clearing the default account removes
            // the link instead of writing a zero Guid.
            if (_contaRecebimentoPadrao != Guid.Empty)
                cm.Parameters.AddWithValue("@ContaRecebimentoPadrao", this._contaRecebimentoPadrao);
            else
                cm.Parameters.Add("@ContaRecebimentoPadrao", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;

            if (_centroCustoPadrao != Guid.Empty)
                cm.Parameters.AddWithValue("@CentroCustoPadrao", this._centroCustoPadrao);
            else
                cm.Parameters.Add("@CentroCustoPadrao", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            
            if (_planoContaPadrao != Guid.Empty)
                cm.Parameters.AddWithValue("@PlanoContaPadrao", this._planoContaPadrao);
            else
                cm.Parameters.Add("@PlanoContaPadrao", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;

            cm.Parameters.AddWithValue("@NotaFiscalTipoEmissao", this._notaFiscalTipoEmissao);
            cm.Parameters.AddWithValue("@UtilizaSistemaFinanceiro", this.UtilizaSistemaFinanceiro);
            // The derived value is sent here too, keeping the column in step with
            // NotaFiscalTipoEmissao.
            cm.Parameters.AddWithValue("@EmitirNfse", this.EmitirNfse);
            cm.Parameters.AddWithValue("@ConsultarNfComum", this.ConsultarNfComum);
            cm.Parameters.AddWithValue("@ChamadoEmail", this.ChamadoEmail);
            cm.Parameters.AddWithValue("@ChamadoSenha", this.ChamadoSenha);
            cm.Parameters.AddWithValue("@ChamadoUrl", this.ChamadoUrl);
            cm.Parameters.AddWithValue("@ChamadoAtivo", this._chamadoAtivo);
            cm.Parameters.AddWithValue("@ExibirConfirmacaoAoSairSistema", this._exibirConfirmacaoAoSairSistema);
            cm.Parameters.AddWithValue("@DescricaoPadraoNfse", this.DescricaoPadraoNfse);
            cm.Parameters.AddWithValue("@ExigirDisposicaoRnc", this.ExigirDisposicaoRnc);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }
        #endregion

        #region Data Access - Delete
        /// <summary>
        /// Exclui os objetos que estão preenchidos nas propriedades do objeto atual no banco de dados.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Deleting the object itself reuses the criteria path with this instance's id, so both
            // delete paths run the same procedure.
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Exclui o objeto do banco de dados baseando na entrada de <paramref name="criteria"/>.
        /// </summary>
        /// <param name="criteria">Critérios do objeto a ser excluído.</param>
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
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Parametros_Delete";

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
        /// Salva o objeto no banco de dados.
        /// </summary>
        /// <returns>O objeto salvo.</returns>
        public override Parametro Save()
        {
            // Unless the object was deleted, the value returned by the base save replaces the
            // cached company instance, so every later read of Parametros sees the saved copy
            // rather than the pre-save object.
            bool excluido = IsDeleted;
            var salvo = base.Save();
            if (!excluido)
                _parametros = salvo;
            else if (_parametros != null && _parametros.Id == _id)
                _parametros = null;
            return salvo;
        }
        #endregion

        #region Restricoes
        /// <summary>
        /// Verifica e envia as mensagens amigáveis caso exista inconsistências no banco de dados.
        /// </summary>
        /// <param name="ex"><see cref="SqlException"/>.</param>
        private void CheckDataBaseRules(SqlException ex)
        {
            // A violation of the company foreign key is recognized by the constraint name in the
            // message text. Renaming the constraint in the database disables this friendly
            // message.
            if (ex.Message.Contains("FK_SIVPP_Parametros_Principal_Empresas"))
            {
                throw new DatabaseValidationException(String.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_Parametros_Principal_Empresas_Cadastro));
            }
            else if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            else { throw ex; }
        }
        #endregion

        #region Métodos de Apoio

        /// <summary>
        /// The converter turns the stored bytes into an image, and the caller owns the Bitmap it
        /// returns.
        /// </summary>
        private Bitmap ObterBitmapLogoMarca()
        {
            var bitmapConverter = TypeDescriptor.GetConverter(typeof(Bitmap));
            // The conversion uses the Logomarca getter, so an empty logo passes in the ten zero
            // bytes. ConvertFrom needs image data it can decode.
            var bitmap = (Bitmap)bitmapConverter.ConvertFrom(Logomarca);
            return bitmap;
        }

        public void AtualizarLogoMarca(byte[] bitmapData)
        {
            // This goes through the setter, so the object becomes dirty only when a different
            // array reference is given.
            Logomarca = bitmapData;
        }

        public static void RenovarInstancia()
        {
            // Unlike Parametros, this uses GetByEmpresaId without the Try pattern, so a lookup
            // error propagates instead of falling back to a new instance.
            var lista = ParametroViewListInfo.GetByEmpresaId(SivppPrincipal.UserIdentity.PrincipalEmpresaId);
            // The cache is always replaced here, even when an instance already exists.
            if (lista.Count > 0)
                _parametros = Parametro.Get(lista[0].Id);
            else
                _parametros = Parametro.New(SivppPrincipal.UserIdentity.PrincipalEmpresaId);
        }

        #endregion

        #region Save Estático

        /// <summary>
        /// Grava no banco de dados informações doos parametros e retorna mensagem para o usuario.
        /// </summary>
        /// <param name="businessObject">O parâmetros a ser salvos.</param>
        /// <returns>Mensagem.</returns>
        public static OtimizaCoreSF.Mensagem TrySave(ref Parametro businessObject)
        {
            var msg = new OtimizaCoreSF.Mensagem();

            try
            {
                // The null check throws inside its own try only so that the catch can turn it into
                // a message. Callers receive a Mensagem, not an exception.
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception exRuntime)
            {
                msg = new OtimizaCoreSF.Mensagem(
                    String.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, exRuntime.StackTrace));

                return msg;
            }

            try
            {
                // An invalid object is never sent to the database. The message lists the broken
                // rules.
                if (businessObject.IsValid == false)
                {
                    msg = new OtimizaCoreSF.Mensagem(
                        String.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));

                    return msg;
                }

                businessObject.ApplyEdit();
                // The caller's reference is replaced with the saved instance, because CSLA Save
                // returns a new object. Save here also refreshes the static cache.
                businessObject = businessObject.Save();

            }
            catch (Csla.Validation.ValidationException exValidation)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(exValidation, ref msg);
            }
            catch (Csla.DataPortalException exPortal)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(exPortal, ref msg);
            }
            catch (Exception exRuntime)
            {
                // Any failure during save is turned into a message through the shared handler, so
                // this method does not throw for save errors.
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(exRuntime, ref msg);
            }
            return msg;
        }
        #endregion
    }
}
