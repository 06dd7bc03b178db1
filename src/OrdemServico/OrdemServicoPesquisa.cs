using System;
using System.Collections.Generic;
using System.Text;
using OtimizaCsla;
using Mensagens;
using System.Globalization;
using Otimiza;

namespace SIVPP.Library.OrdemServico
{
    /// <summary>
    /// Classe de pesquisa de dados da classe OrdemServico.
    /// </summary>
    [Serializable()]
    public class OrdemServicoPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region Atributos
        /// <summary>
        /// filtro para a pesquisa avançada
        /// </summary>
        private string _filter = string.Empty;

        /// <summary>
        /// Id é o identificador único do registro
        /// </summary>
        private Guid _id = Guid.Empty;
        /// <summary>
        /// Principal_EmpresasId corresponde ao identificador da Empresa que lançou a Ordem de Serviço
        /// </summary>
        private Guid _principal_EmpresasId = Guid.Empty;
        /// <summary>
        /// Principal_UsuariosId corresponde ao identificador da Usuario que lançou a Ordem de Serviço
        /// </summary>
        private Guid _principal_UsuariosId = Guid.Empty;
        /// <summary>
        /// Principal_ContatosContratanteId corresponde ao identificador do Contratante da Ordem de Serviço
        /// </summary>
        private Guid _principal_ContatosContratanteId = Guid.Empty;
        /// <summary>
        /// Principal_ContatosProprietarioId corresponde ao identificador do Proprietario do Equipamento da Ordem de Serviço
        /// </summary>
        private Guid _principal_ContatosProprietarioId = Guid.Empty;
        /// <summary>
        /// Principal_ContatosCondutorId corresponde ao identificador do condutor do Equipamento da Ordem de Serviço
        /// </summary>
        private Guid _principal_ContatosCondutorId = Guid.Empty;
        /// <summary>
        /// SIVPP_IndicacoesId corresponde ao identificador da Indicacao referente a Ordem de Serviço
        /// </summary>
        private Guid _sIVPP_IndicacoesId = Guid.Empty;
        /// <summary>
        /// SIVPP_NotasFiscaisId corresponde ao identificador da NotaFiscal referente a Ordem de Serviço
        /// </summary>
        private Guid _sIVPP_NotasFiscaisId = Guid.Empty;
        /// <summary>
        /// Principal_GruposGerenciaisId corresponde ao identificador do GrupoGerencial da Ordem de Serviço
        /// </summary>
        private Guid _principal_GruposGerenciaisId = Guid.Empty;

        /// <summary>
        /// Fiscal_NfseNumero corresponde ao NFSECodigoVerificacao da Ordem de Serviço
        /// </summary>
        private string _fiscal_NfseNumero = string.Empty;
        /// <summary>
        /// Placa corresponde ao NumeroPlaca do Equipamento da Ordem de Serviço
        /// </summary>
        private string _placa = string.Empty;
        /// <summary>
        /// Chassi corresponde ao NumeroChassi do Equipamento da Ordem de Serviço
        /// </summary>
        private string _chassi = string.Empty;
        /// <summary>
        /// Prisma corresponde ao NumeroPrisma da Ordem de serviço
        /// </summary>
        private string _prisma = string.Empty;
        /// <summary>
        /// DataAberturaDe corresponde ao PrazoAbertura da Ordem de Serviço
        /// </summary>
        private string _dataAberturaDe = string.Empty;
        /// <summary>
        /// DataAberturaAte corresponde ao PrazoAbertura da Ordem de Serviço
        /// </summary>
        private string _dataAberturaAte = string.Empty;
        /// <summary>
        /// DataRetornoDe corresponde ao PrazoRetorno da Ordem de Serviço
        /// </summary>
        private string _dataRetornoDe = string.Empty;
        /// <summary>
        /// DataRetornoAte corresponde ao PrazoRetorno da Ordem de Serviço
        /// </summary>
        private string _dataRetornoAte = string.Empty;
        /// <summary>
        /// DataVencimentoDe corresponde ao PrazoVencimento da Ordem de Serviço
        /// </summary>
        private string _dataVencimentoDe = string.Empty;
        /// <summary>
        /// DataVencimentoAte corresponde ao PrazoVencimento da Ordem de Serviço
        /// </summary>
        private string _dataVencimentoAte = string.Empty;
        /// <summary>
        /// Observacao corresponde ao Observacao da Ordem de Serviço
        /// </summary>
        private string _observacao = string.Empty;
        /// <summary>
        /// Situacao corresponde ao Situacao da Ordem de Serviço
        /// </summary>
        private string _situacao = string.Empty;
        /// <summary>
        /// Cancelado corresponde ao Cancelado da Ordem de Serviço
        /// </summary>
        private string _cancelado = string.Empty;
        /// <summary>
        /// CanceladoMotivo corresponde ao CanceladoMotivo da Ordem de serviço
        /// </summary>
        private string _canceladoMotivo = string.Empty;
        /// <summary>
        /// CanceladoPor corresponde ao CanceladoPor da Ordem de Serviço
        /// </summary>
        private string _canceladoPor = string.Empty;
        /// <summary>
        /// EmitirNotaFiscal corresponde ao EmitirNotaFiscal da Ordem de Serviço
        /// </summary>
        private string _emitirNotaFiscal = string.Empty;
        /// <summary>
        /// CpfCnpj corresponde ao CpfCnpj da Ordem de Serviço
        /// </summary>
        private string _cpfCnpj = string.Empty;
        /// <summary>
        /// Contratante corresponde ao Contratante da Ordem de Serviço
        /// </summary>
        private string _contratante = string.Empty;
        /// <summary>
        /// ContratanteReferencia corresponde ao ContratanteReferencia da Ordem de Serviço
        /// </summary>
        private string _contratanteReferencia = string.Empty;
        /// <summary>
        /// NotaFiscal corresponde ao NotaFiscal da Ordem de Serviço
        /// </summary>
        private string _notaFiscal = string.Empty;
        /// <summary>
        /// habilitar pesquisa por DataAbertura
        /// </summary>
        private bool _habilitarPesquisaDataAbertura;
        /// <summary>
        /// habilitar pesquisa por DataVencimento
        /// </summary>
        private bool _habilitarPesquisaDataVencimento;
        /// <summary>
        /// habilitar pesquisa por DataRetorno
        /// </summary>
        private bool _habilitarPesquisaDataRetorno;
        /// <summary>
        /// Numero corresponde ao NumeroOs da Ordem de Serviço
        /// </summary>
        private string _numero = string.Empty;
        /// <summary>
        /// Numero sequencial da ordem de serviço
        /// </summary>
        private int _numeroSequencialOs;
        /// <summary>
        /// Numero_Nfse corresponde ao NumeroNfse da Ordem de Serviço
        /// </summary>
        private string _nfseNumero = string.Empty;
        /// <summary>
        /// ServicoTipo corresponde ao ServicoTipo da Ordem de Serviço
        /// </summary>
        private string _servicoTipo = string.Empty;
        /// <summary>
        /// NumeroEquipamento corresponde ao NumeroEquipamento da Ordem de Serviço
        /// </summary>
        private string _numeroEquipamento = string.Empty;
        /// <summary>
        /// ProprietarioNome corresponde ao ProprietarioNome da Ordem de Serviço
        /// </summary>
        private string _proprietarioNome = string.Empty;
        /// <summary>
        /// OrdemServicoConcluidaUsuarioNome corresponde ao OrdemServicoConcluidaUsuarioNome da Ordem de Serviço
        /// </summary>
        private string _ordemServicoConcluidaUsuarioNome = string.Empty;
	
        /// <summary>
        /// GenericFilter corresponde a pesquisa simples de campos da Ordem de Serviço
        /// </summary>
        private string _genericFilter = string.Empty;

        #endregion
        #region Propriedades
        /// <summary>
        /// Filtro para a pesquisa
        /// </summary>
        public string Filter
        {
            get { return _filter; }
        }
        /// <summary>
        /// Id é o identificador único do registro
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            set
            {
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }
        /// <summary>
        /// Principal_EmpresasId corresponde ao identificador da Empresa que lançou a Ordem de Serviço
        /// </summary>
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
            set
            {
                if (!_principal_EmpresasId.Equals(value))
                {
                    _principal_EmpresasId = value;
                    PropertyHasChanged("Principal_EmpresasId");
                }
            }
        }
        /// <summary>
        /// Principal_UsuariosId corresponde ao identificador da Usuario que lançou a Ordem de Serviço
        /// </summary>
        public Guid Principal_UsuariosId
        {
            get { return _principal_UsuariosId; }
            set
            {
                if (!_principal_UsuariosId.Equals(value))
                {
                    _principal_UsuariosId = value;
                    PropertyHasChanged("Principal_UsuariosId");
                }
            }
        }
        /// <summary>
        /// Principal_ContatosContratanteId corresponde ao identificador do Contratante da Ordem de Serviço
        /// </summary>
        public Guid Principal_ContatosContratanteId
        {
            get { return _principal_ContatosContratanteId; }
            set
            {
                if (!_principal_ContatosContratanteId.Equals(value))
                {
                    _principal_ContatosContratanteId = value;
                    PropertyHasChanged("Principal_ContatosContratanteId");
                }
            }
        }
        /// <summary>
        /// Principal_ContatosProprietarioId corresponde ao identificador do Proprietario do Equipamento da Ordem de Serviço
        /// </summary>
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
        /// <summary>
        /// Principal_ContatosCondutorId corresponde ao identificador do condutor do Equipamento da Ordem de Serviço
        /// </summary>
        public Guid Principal_ContatosCondutorId
        {
            get { return _principal_ContatosCondutorId; }
            set
            {
                if (!_principal_ContatosCondutorId.Equals(value))
                {
                    _principal_ContatosCondutorId = value;
                    PropertyHasChanged("Principal_ContatosCondutorId");
                }
            }
        }
        /// <summary>
        /// SIVPP_IndicacoesId corresponde ao identificador da Indicacao referente a Ordem de Serviço
        /// </summary>
        public Guid SIVPP_IndicacoesId
        {
            get { return _sIVPP_IndicacoesId; }
            set
            {
                if (!_sIVPP_IndicacoesId.Equals(value))
                {
                    _sIVPP_IndicacoesId = value;
                    PropertyHasChanged("SIVPP_IndicacoesId");
                }
            }
        }
        /// <summary>
        /// SIVPP_NotasFiscaisId corresponde ao identificador da NotaFiscal referente a Ordem de Serviço
        /// </summary>
        public Guid SIVPP_NotasFiscaisId
        {
            get { return _sIVPP_NotasFiscaisId; }
            set
            {
                if (!_sIVPP_NotasFiscaisId.Equals(value))
                {
                    _sIVPP_NotasFiscaisId = value;
                    PropertyHasChanged("SIVPP_NotasFiscaisId");
                }
            }
        }
        /// <summary>
        /// Principal_GruposGerenciaisId corresponde ao identificador do GrupoGerencial da Ordem de Serviço
        /// </summary>
        public Guid Principal_GruposGerenciaisId
        {
            get { return _principal_GruposGerenciaisId; }
            set
            {
                if (!_principal_GruposGerenciaisId.Equals(value))
                {
                    _principal_GruposGerenciaisId = value;
                    PropertyHasChanged("Principal_GruposGerenciaisId");
                }
            }
        }

        /// <summary>
        /// Fiscal_NfseNumero corresponde ao NFSECodigoVerificacao da Ordem de Serviço
        /// </summary>
        public string Fiscal_NfseNumero
        {
            get { return _fiscal_NfseNumero; }
            set
            {
                // Null is turned into an empty string so the field is never null. Equals and the
                // IsNullOrEmpty checks in GetFilter rely on that.
                if(value == null) { value = string.Empty; }
                // PropertyHasChanged is raised only when the value actually differs, so setting
                // the same value again does not mark the object as changed.
                if (!_fiscal_NfseNumero.Equals(value))
                {
                    _fiscal_NfseNumero = value;
                    PropertyHasChanged("Fiscal_NfseNumero");
                }
            }
        }
        /// <summary>
        /// Placa corresponde ao NumeroPlaca do Equipamento da Ordem de Serviço
        /// </summary>
        public string Placa
        {
            get { return _placa; }
            set
            {
                // The mask is removed and the result trimmed only for this test. A value that
                // holds only mask characters or spaces is stored as empty, so no Placa criterion
                // is added. Otherwise the original masked text is stored unchanged. A null value
                // is passed straight into RemoveMask.
                if (System.String.IsNullOrEmpty(MaskedString.RemoveMask(value).Trim())) { value = string.Empty; }
                if (!_placa.Equals(value))
                {
                    _placa = value;
                    PropertyHasChanged("Placa");
                }
            }
        }
        /// <summary>
        /// Chassi corresponde ao NumeroChassi do Equipamento da Ordem de Serviço
        /// </summary>
        public string Chassi
        {
            get { return _chassi; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_chassi.Equals(value))
                {
                    _chassi = value;
                    PropertyHasChanged("Chassi");
                }
            }
        }
        /// <summary>
        /// Prisma corresponde ao NumeroPrisma da Ordem de serviço
        /// </summary>
        public string Prisma
        {
            get { return _prisma; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_prisma.Equals(value))
                {
                    _prisma = value;
                    PropertyHasChanged("Prisma");
                }
            }
        }
        /// <summary>
        /// DataAberturaDe corresponde ao PrazoAbertura da Ordem de Serviço
        /// </summary>
        public string DataAberturaDe
        {
            get { return _dataAberturaDe; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_dataAberturaDe.Equals(value))
                {
                    _dataAberturaDe = value;
                    PropertyHasChanged("DataAberturaDe");
                }
            }
        }
        /// <summary>
        /// DataAberturaAte corresponde ao PrazoAbertura da Ordem de Serviço
        /// </summary>
        public string DataAberturaAte
        {
            get { return _dataAberturaAte; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_dataAberturaAte.Equals(value))
                {
                    _dataAberturaAte = value;
                    PropertyHasChanged("DataAberturaAte");
                }
            }
        }
        /// <summary>
        /// DataRetornoDe corresponde ao PrazoRetorno da Ordem de Serviço
        /// </summary>
        public string DataRetornoDe
        {
            get { return _dataRetornoDe; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_dataRetornoDe.Equals(value))
                {
                    _dataRetornoDe = value;
                    PropertyHasChanged("DataRetornoDe");
                }
            }
        }
        /// <summary>
        /// DataRetornoAte corresponde ao PrazoRetorno da Ordem de Serviço
        /// </summary>
        public string DataRetornoAte
        {
            get { return _dataRetornoAte; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_dataRetornoAte.Equals(value))
                {
                    _dataRetornoAte = value;
                    PropertyHasChanged("DataRetornoAte");
                }
            }
        }
        /// <summary>
        /// DataVencimentoDe corresponde ao PrazoVencimento da Ordem de Serviço
        /// </summary>
        public string DataVencimentoDe
        {
            get { return _dataVencimentoDe; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_dataVencimentoDe.Equals(value))
                {
                    _dataVencimentoDe = value;
                    PropertyHasChanged("DataVencimentoDe");
                }
            }
        }
        /// <summary>
        /// DataVencimentoAte corresponde ao PrazoVencimento da Ordem de Serviço
        /// </summary>
        public string DataVencimentoAte
        {
            get { return _dataVencimentoAte; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_dataVencimentoAte.Equals(value))
                {
                    _dataVencimentoAte = value;
                    PropertyHasChanged("DataVencimentoAte");
                }
            }
        }
        /// <summary>
        /// Observacao corresponde ao Observacao da Ordem de Serviço
        /// </summary>
        public string Observacao
        {
            get { return _observacao; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_observacao.Equals(value))
                {
                    _observacao = value;
                    PropertyHasChanged("Observacao");
                }
            }
        }
        /// <summary>
        /// Situacao corresponde ao Situacao da Ordem de Serviço
        /// </summary>
        public string Situacao
        {
            get { return _situacao; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_situacao.Equals(value))
                {
                    _situacao = value;
                    PropertyHasChanged("Situacao");
                }
            }
        }
        /// <summary>
        /// Cancelado corresponde ao Cancelado da Ordem de Serviço
        /// </summary>
        public string Cancelado
        {
            get { return _cancelado; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_cancelado.Equals(value))
                {
                    _cancelado = value;
                    PropertyHasChanged("Cancelado");
                }
            }
        }
        /// <summary>
        /// CanceladoMotivo corresponde ao CanceladoMotivo da Ordem de serviço
        /// </summary>
        public string CanceladoMotivo
        {
            get { return _canceladoMotivo; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_canceladoMotivo.Equals(value))
                {
                    _canceladoMotivo = value;
                    PropertyHasChanged("CanceladoMotivo");
                }
            }
        }
        /// <summary>
        /// CanceladoPor corresponde ao CanceladoPor da Ordem de Serviço
        /// </summary>
        public string CanceladoPor
        {
            get { return _canceladoPor; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_canceladoPor.Equals(value))
                {
                    _canceladoPor = value;
                    PropertyHasChanged("CanceladoPor");
                }
            }
        }
        /// <summary>
        /// EmitirNotaFiscal corresponde ao EmitirNotaFiscal da Ordem de Serviço
        /// </summary>
        public string EmitirNotaFiscal
        {
            get { return _emitirNotaFiscal; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_emitirNotaFiscal.Equals(value))
                {
                    _emitirNotaFiscal = value;
                    PropertyHasChanged("EmitirNotaFiscal");
                }
            }
        }
        /// <summary>
        /// CpfCnpj corresponde ao CpfCnpj da Ordem de Serviço
        /// </summary>
        public string CpfCnpj
        {
            get { return _cpfCnpj; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_cpfCnpj.Equals(value))
                {
                    _cpfCnpj = value;
                    PropertyHasChanged("CpfCnpj");
                }
            }
        }
        /// <summary>
        /// Contratante corresponde ao Contratante da Ordem de Serviço
        /// </summary>
        public string Contratante
        {
            get { return _contratante; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_contratante.Equals(value))
                {
                    _contratante = value;
                    PropertyHasChanged("Contratante");
                }
            }
        }
        /// <summary>
        /// ContratanteReferencia corresponde ao ContratanteReferencia da Ordem de Serviço
        /// </summary>
        public string ContratanteReferencia
        {
            get { return _contratanteReferencia; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_contratanteReferencia.Equals(value))
                {
                    _contratanteReferencia = value;
                    PropertyHasChanged("ContratanteReferencia");
                }
            }
        }
        /// <summary>
        /// NotaFiscal corresponde ao NotaFiscal da Ordem de Serviço
        /// </summary>
        public string NotaFiscal
        {
            get { return _notaFiscal; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_notaFiscal.Equals(value))
                {
                    _notaFiscal = value;
                    PropertyHasChanged("NotaFiscal");
                }
            }
        }
        /// <summary>
        /// NumeroOS é para pesquisa
        /// </summary>
        public string Numero
        {
            get { return _numero; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_numero.Equals(value))
                {
                    _numero = value;
                    PropertyHasChanged("Numero");
                }
            }
        }
        /// <summary>
        /// GenericFilter corresponde a pesquisa simples de campos da Ordem de Serviço
        /// </summary>
        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }
        /// <summary>
        /// Propriedade que identifica se a pesquisa por data de abertura esta habilitada
        /// </summary>
        public bool HabilitarPesquisaDataAbertura
        {
            get { return _habilitarPesquisaDataAbertura; }
            set
            {
                if (!_habilitarPesquisaDataAbertura.Equals(value))
                {
                    _habilitarPesquisaDataAbertura = value;
                    PropertyHasChanged("HabilitarPesquisaDataAbertura");
                }
            }
        }
        /// <summary>
        /// Propriedade que identifica se a pesquisa por data de vencimento esta habilitada
        /// </summary>
        public bool HabilitarPesquisaDataVencimento
        {
            get { return _habilitarPesquisaDataVencimento; }
            set
            {
                if (!_habilitarPesquisaDataVencimento.Equals(value))
                {
                    _habilitarPesquisaDataVencimento = value;
                    PropertyHasChanged("HabilitarPesquisaDataVencimento");
                }
            }
        }
        /// <summary>
        /// Propriedade que identifica se a pesquisa por data de retorno esta habilitada
        /// </summary>
        public bool HabilitarPesquisaDataRetorno
        {
            get { return _habilitarPesquisaDataRetorno; }
            set
            {
                if (!_habilitarPesquisaDataRetorno.Equals(value))
                {
                    _habilitarPesquisaDataRetorno = value;
                    PropertyHasChanged("HabilitarPesquisaDataRetorno");
                }
            }
        }
        /// <summary>
        /// Propriedade que informa o número sequencial da Ordem de Serviço
        /// </summary>
        public int NumeroSequencialOs
        {
            get { return _numeroSequencialOs; }
            set
            {
                if(!_numeroSequencialOs.Equals(value))
                {
                    _numeroSequencialOs = value;
                    PropertyHasChanged("NumeroSequencialOs");
                }
            }
        }
        /// <summary>
        /// Numero_Nfse corresponde ao NumeroNfse da Ordem de Serviço
        /// </summary>
        public string NfseNumero
        {
            get { return _nfseNumero; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_nfseNumero.Equals(value))
                {
                    _nfseNumero = value;
                    PropertyHasChanged("NfseNumero");
                }
            }
        }
        /// <summary>
        /// ServicoTipo corresponde ao ServicoTipo da Ordem de Serviço
        /// </summary>
        public string ServicoTipo
        {
            get { return _servicoTipo; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_servicoTipo.Equals(value))
                {
                    _servicoTipo = value;
                    PropertyHasChanged("ServicoTipo");
                }
            }
        }
        /// <summary>
        /// NumeroEquipamento corresponde ao NumeroEquipamento da Ordem de Serviço
        /// </summary>
        public string NumeroEquipamento
        {
            get { return _numeroEquipamento; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_numeroEquipamento.Equals(value))
                {
                    _numeroEquipamento = value;
                    PropertyHasChanged("NumeroEquipamento");
                }
            }
        }
        /// <summary>
        /// ProprietarioNome corresponde ao ProprietarioNome da Ordem de Serviço
        /// </summary>
        public string ProprietarioNome
        {
            get { return _proprietarioNome; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_proprietarioNome.Equals(value))
                {
                    _proprietarioNome = value;
                    PropertyHasChanged("ProprietarioNome");
                }
            }
        }
        /// <summary>
        /// OrdemServicoConcluidaUsuarioNome corresponde ao OrdemServicoConcluidaUsuarioNome da Ordem de Serviço
        /// </summary>
        public string OrdemServicoConcluidaUsuarioNome
        {
            get { return _ordemServicoConcluidaUsuarioNome; }
            set
            {
                if(value == null) { value = string.Empty; }
                if (!_ordemServicoConcluidaUsuarioNome.Equals(value))
                {
                    _ordemServicoConcluidaUsuarioNome = value;
                    PropertyHasChanged("OrdemServicoConcluidaUsuarioNome");
                }
            }
        }
	
        #endregion
        #region Construtor
        /// <summary>
        /// Construtor
        /// </summary>
        private OrdemServicoPesquisa(Guid gruposGerenciaisId)
        {
            _principal_GruposGerenciaisId = gruposGerenciaisId;
        }
        /// <summary>
        /// Instancia o Objeto OrdemServicoPesquisa
        /// </summary>
        public static OrdemServicoPesquisa New(Guid gruposGerenciaisId)
        {
            return new OrdemServicoPesquisa(gruposGerenciaisId);
        }
        #endregion
        #region Metodos Privados
        /// <summary>
        /// Retorna filtro a ser aplicado
        /// </summary>
        public string GetFilter()
        {
            // This culture object is never used when building the filter. Dates are formatted with
            // "s" instead.
            CultureInfo enUS = new System.Globalization.CultureInfo("en-US");

            StringBuilder sb = new StringBuilder();

            // Guid.Empty means "no criterion" for every identifier. Each condition is written as
            // an exact match with the GUID in quotes.
            if (_id != Guid.Empty)
            {
                sb.Append(string.Format("Id = '{0}' AND ", _id));
            }
            if (_principal_EmpresasId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
            }
            if (_principal_UsuariosId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_UsuariosId = '{0}' AND ", _principal_UsuariosId));
            }
            if (_principal_ContatosContratanteId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_ContatosContratanteId = '{0}' AND ", _principal_ContatosContratanteId));
            }
            if (_principal_ContatosProprietarioId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_ContatosProprietarioId = '{0}' AND ", _principal_ContatosProprietarioId));
            }
            if (_principal_ContatosCondutorId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_ContatosCondutorId = '{0}' AND ", _principal_ContatosCondutorId));
            }
            if (_sIVPP_IndicacoesId != Guid.Empty)
            {
                sb.Append(string.Format("SIVPP_IndicacoesId = '{0}' AND ", _sIVPP_IndicacoesId));
            }
            if (_sIVPP_NotasFiscaisId != Guid.Empty)
            {
                sb.Append(string.Format("SIVPP_NotasFiscaisId = '{0}' AND ", _sIVPP_NotasFiscaisId));
            }
            if (_principal_GruposGerenciaisId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_GruposGerenciaisId = '{0}' AND ", _principal_GruposGerenciaisId));
            }

            // Text criteria are passed through FilterParser.Parse before they are inserted into
            // the quoted LIKE pattern. Some fields are matched as contains ('%x%'); others, such
            // as Prisma, Situacao, Cancelado and NotaFiscal, are a plain LIKE.
            if (!string.IsNullOrEmpty(_fiscal_NfseNumero))
            {
                sb.Append(string.Format("Fiscal_NfseNumero LIKE '%{0}%' AND ", FilterParser.Parse(_fiscal_NfseNumero)));
            }
            if (!string.IsNullOrEmpty(_placa))
            {
                sb.Append(string.Format("Placa LIKE '%{0}%' AND ", FilterParser.Parse(_placa)));
            }
            if (!string.IsNullOrEmpty(_chassi))
            {
                sb.Append(string.Format("Chassi LIKE '%{0}%' AND ", FilterParser.Parse(_chassi)));
            }
            if (!string.IsNullOrEmpty(_prisma))
            {
                sb.Append(string.Format("Prisma LIKE '{0}' AND ", FilterParser.Parse(_prisma)));
            }
            // The date fields only take part when their flag is set. Each of the "De" and "Ate"
            // bounds is optional, so a range can be open on either side.
            if (_habilitarPesquisaDataAbertura)
            {
                if (_dataAberturaDe != string.Empty)
                {
                    DateTime dataAberturaDe = DateTime.MinValue;
                    // The text is parsed with the current culture and the return value is ignored.
                    // If parsing fails, the result stays at DateTime.MinValue and the check below
                    // leaves that bound out. A date that really equals MinValue is dropped in the
                    // same way.
                    DateTime.TryParse(_dataAberturaDe, out dataAberturaDe);

                    if (dataAberturaDe != DateTime.MinValue)
                    {
                        sb.Append(string.Format("DataAbertura >= '{0}' AND ", dataAberturaDe.ToString("s")));
                    }
                }
                if (_dataAberturaAte != string.Empty)
                {
                    DateTime dataAberturaAte = DateTime.MinValue;
                    DateTime.TryParse(_dataAberturaAte, out dataAberturaAte);

                    if (dataAberturaAte != DateTime.MinValue)
                    {
                        // The upper bound is moved to the last second of the entered day, so the
                        // whole "until" day is included. For example 2010-03-05 becomes
                        // '2010-03-05T23:59:59'. If the text already had a time, this moves it
                        // forward by about a day. The "s" format writes an ISO sortable value that
                        // does not depend on the culture.
                        sb.Append(string.Format("DataAbertura <= '{0}' AND ", dataAberturaAte.AddDays(1).AddSeconds(-1).ToString("s")));
                    }
                }
            }
            if (_habilitarPesquisaDataRetorno)
            {
                if (_dataRetornoDe != string.Empty)
                {
                    DateTime dataRetornoDe = DateTime.MinValue;
                    DateTime.TryParse(_dataRetornoDe, out dataRetornoDe);

                    if (dataRetornoDe != DateTime.MinValue)
                    {
                        sb.Append(string.Format("DataRetorno >= '{0}' AND ", dataRetornoDe.ToString("s")));
                    }
                }
                if (_dataRetornoAte != string.Empty)
                {
                    DateTime dataRetornoAte = DateTime.MinValue;
                    DateTime.TryParse(_dataRetornoAte, out dataRetornoAte);

                    if (dataRetornoAte != DateTime.MinValue)
                    {
                        sb.Append(string.Format("DataRetorno <= '{0}' AND ", dataRetornoAte.AddDays(1).AddSeconds(-1).ToString("s")));
                    }
                }
            }
            if (this._habilitarPesquisaDataVencimento)
            {
                if (_dataVencimentoDe != string.Empty)
                {
                    DateTime dataVencimentoDe = DateTime.MinValue;
                    DateTime.TryParse(_dataVencimentoDe, out dataVencimentoDe);

                    if (dataVencimentoDe != DateTime.MinValue)
                    {
                        sb.Append(string.Format("DataVencimento >= '{0}' AND ", dataVencimentoDe.ToString("s")));
                    }
                }
                if (_dataVencimentoAte != string.Empty)
                {
                    DateTime dataVencimentoAte = DateTime.MinValue;
                    DateTime.TryParse(_dataVencimentoAte, out dataVencimentoAte);

                    if (dataVencimentoAte != DateTime.MinValue)
                    {
                        sb.Append(string.Format("DataVencimento <= '{0}' AND ", dataVencimentoAte.AddDays(1).AddSeconds(-1).ToString("s")));
                    }
                }
            }
            if (!string.IsNullOrEmpty(_observacao))
            {
                sb.Append(string.Format("Observacao LIKE '%{0}%' AND ", FilterParser.Parse(_observacao)));
            }
            if (!string.IsNullOrEmpty(_situacao))
            {
                sb.Append(string.Format("Situacao LIKE '{0}' AND ", FilterParser.Parse(_situacao)));
            }
            if (!string.IsNullOrEmpty(_cancelado))
            {
                sb.Append(string.Format("Cancelado LIKE '{0}' AND ", FilterParser.Parse(_cancelado)));
            }
            if (!string.IsNullOrEmpty(_canceladoMotivo))
            {
                sb.Append(string.Format("CanceladoMotivo LIKE '%{0}%' AND ", FilterParser.Parse(_canceladoMotivo)));
            }
            if (!string.IsNullOrEmpty(_canceladoPor))
            {
                sb.Append(string.Format("CanceladoPor LIKE '%{0}%' AND ", FilterParser.Parse(_canceladoPor)));
            }
            if (!string.IsNullOrEmpty(_emitirNotaFiscal))
            {
                sb.Append(string.Format("EmitirNotaFiscal LIKE '{0}' AND ", FilterParser.Parse(_emitirNotaFiscal)));
            }
            if (!string.IsNullOrEmpty(_cpfCnpj))
            {
                sb.Append(string.Format("CpfCnpj LIKE '%{0}%' AND ", FilterParser.Parse(_cpfCnpj)));
            }
            if (!string.IsNullOrEmpty(_contratante))
            {
                sb.Append(string.Format("Contratante LIKE '%{0}%' AND ", FilterParser.Parse(_contratante)));
            }
            if (!string.IsNullOrEmpty(_contratanteReferencia))
            {
                sb.Append(string.Format("ContratanteReferencia LIKE '%{0}%' AND ", FilterParser.Parse(_contratanteReferencia)));
            }
            // Leading zeros are trimmed before both the empty test and the comparison, so "000123"
            // searches "123", and "0000" adds no criterion at all.
            if (!string.IsNullOrEmpty(_notaFiscal.TrimStart('0')))
            {
                sb.Append(string.Format("NotaFiscal LIKE '{0}' AND ", FilterParser.Parse(_notaFiscal.TrimStart('0'))));
            }
            if (_numeroSequencialOs > 0)
            {
                // The number is written without quotes and is used only when it is greater than 0.
                // Zero or a negative value means "not filtering".
                sb.Append(string.Format("NumeroSequencialOs LIKE {0} AND ", _numeroSequencialOs));
            }
            if (!string.IsNullOrEmpty(_numero))
            {
                sb.Append(string.Format("NumeroOs LIKE '%{0}%' AND ", FilterParser.Parse(_numero)));
            }
            if (!string.IsNullOrEmpty(_nfseNumero))
            {
                sb.Append(string.Format("NfseNumero LIKE '{0}' AND ", FilterParser.Parse(_nfseNumero)));
            }
            if (!string.IsNullOrEmpty(_servicoTipo))
            {
                sb.Append(string.Format("TipoServico LIKE '{0}' AND ", FilterParser.Parse(_servicoTipo)));
            }
            if (!string.IsNullOrEmpty(_numeroEquipamento))
            {
                sb.Append(string.Format("NumeroEquipamento LIKE '%{0}%' AND ", FilterParser.Parse(_numeroEquipamento)));
            }
            if (!string.IsNullOrEmpty(_proprietarioNome))
            {
                sb.Append(string.Format("ProprietarioNome LIKE '{0}' AND ", FilterParser.Parse(_proprietarioNome)));
            }
            if (!string.IsNullOrEmpty(_ordemServicoConcluidaUsuarioNome))
            {
                sb.Append(string.Format("OrdemServicoConcluidaUsuarioNome LIKE '{0}' AND ", FilterParser.Parse(_ordemServicoConcluidaUsuarioNome)));
            }
		

            // The generic filter is appended last and wrapped in parentheses so its OR terms form
            // a single condition. The trailing-separator cleanup further down depends on this
            // block coming last.
            if (_genericFilter != string.Empty)
            {
                // The parsed form is kept in a local, so the field keeps the text as entered. The
                // parsed value is then used in every OR term below.
                string genericFilter = FilterParser.Parse(_genericFilter);
                // The generic search looks for one text across many columns. Some columns use
                // '%{0}%' (contains) and others use '{0}' (a plain LIKE with only the wildcards
                // the user typed), the same as the specific criteria above. NumeroOs is an
                // exception: it uses contains above but a plain LIKE here.
                sb.Append("(");
                sb.Append(string.Format("Fiscal_NfseNumero LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Placa LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Chassi LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Prisma LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("Observacao LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Situacao LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Cancelado LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("CanceladoMotivo LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("CanceladoPor LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("EmitirNotaFiscal LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("CpfCnpj LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Contratante LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("ContratanteReferencia LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("NotaFiscal LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("NumeroOs LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("NfseNumero LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("NumeroEquipamento LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("ProprietarioNome LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("OrdemServicoConcluidaUsuarioNome LIKE '{0}' OR ", genericFilter));
                sb.Append(")");
            }

            string filter = sb.ToString();
            

            // Every criterion is appended with a trailing " AND ", so the last five characters are
            // stripped here. When a generic filter is present the string ends in " OR )" instead,
            // this check fails, and the " AND " before "(" stays, which joins the specific
            // criteria to the OR group. Substring needs at least five characters, and any
            // non-empty result always has them because each fragment ends with " AND " or ")".
            if (filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " AND ")
            {
                filter = filter.Remove(filter.Length - 5, 5);
            }

            // After the generic block the string ends in " OR )"; removing 4 characters from
            // Length-5 drops " OR " and keeps ")". For example "(Placa LIKE '%x%' OR )" becomes
            // "(Placa LIKE '%x%')". This check only matches when the generic block was appended
            // last, so it has to stay after the " AND " trim and the generic block has to stay the
            // final append.
            if (filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " OR )")
            {
                filter = filter.Remove(filter.Length - 5, 4);
            }

            _filter = filter;
            return _filter;
        }
        #endregion

    }
}
