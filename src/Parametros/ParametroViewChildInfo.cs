/*
 * Represents one read-only row of the parameters view, filled from the current record of a data
 * reader while ParametroViewListInfo reads query results. The internal Get calls the private
 * constructor, which runs Fetch. Fetch copies every column into fields through FetchObject and
 * then calls FetchChildren. After construction nothing reassigns the fields, and the properties
 * only return them. A reading error in FetchObject is rethrown as a DataReaderException.
 */
namespace SIVPP.Library.Parametros
{
    using System;
    using System.Data;
    using System.ComponentModel;
    using Csla;
    using Csla.Core;
    using Csla.Data;
    using OtimizaCsla;
    using OtimizaCoreSF;

    /// <summary>
    /// Classe <see cref="ParametroViewChildInfo"/>.
    /// Esta classe é o objeto visualização da tabela SIVPP_Parametros_View.
    /// Este arquivo é o suporte para a classe ParametroViewListInfo.
    /// </summary>
    [Serializable]
    public class ParametroViewChildInfo : ReadOnlyBase<ParametroViewChildInfo>
    {
        #region Fields

        /// <summary>
        /// Each field mirrors the view column of the same name and is assigned once in FetchObject;
        /// the initial values are overwritten on every successful fetch.
        /// </summary>
        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private string _contratoOrdemServico = string.Empty;
        private bool _emitirNotaFiscalLaudos;
        private bool _emitirDeclaracaoRecebimento;
        private bool _imprimirDuasViasRecibo;
        /// <summary>
        /// No initialiser: Logomarca holds whatever byte array the reader's indexer returns for the
        /// column.
        /// </summary>
        private byte[] _logomarca;
        private string _revisaoDocumentoContrato = string.Empty;
        private bool _editarOsConcluida;
        private bool _concluirOsEmitirNF;
        private bool _exibirMensagemInformacao;
        private bool _emailContratanteObrigatorio;
        private bool _editarPrisma;
        private bool _usarNumeroOSInspecao;
        private string _pastaDocumentoAnexo = string.Empty;
        /// <summary>
        /// Filled from the column SIVPP_AcessoId, whose capitalisation differs from the property
        /// name.
        /// </summary>
        private Guid _sivpp_AcessoId = Guid.Empty;
        private string _numeroRNCTipo = string.Empty;
        private string _fraseCippRetido = string.Empty;
        private bool _emitirNfse;
        private bool _consultarNfComum;
        private Guid _contaRecebimentoPadrao = Guid.Empty;
        private Guid _centroCustoPadrao = Guid.Empty;
        private Guid _planoContaPadrao = Guid.Empty;
        private string _chamadoEmail = string.Empty;
        private string _chamadoSenha = string.Empty;
        private string _chamadoUrl = string.Empty;
        private bool _chamadoAtivo;
        private bool _exibirConfirmacaoAoSairSistema;
        private bool _exigirDisposicaoRnc;

        #endregion

        #region Properties

        /// <summary>
        /// Marks Id as the key for data-binding designers; it is also what GetIdValue hands to the
        /// CSLA base and what FindBy in the list compares against.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }
        
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }
        
        public string ContratoOrdemServico
        {
            get { return _contratoOrdemServico; }
        }
        
        public bool EmitirNotaFiscalLaudos
        {
            get { return _emitirNotaFiscalLaudos; }
        }
        
        public bool EmitirDeclaracaoRecebimento
        {
            get { return _emitirDeclaracaoRecebimento; }
        }
        
        public bool ImprimirDuasViasRecibo
        {
            get { return _imprimirDuasViasRecibo; }
        }
        
        /// <summary>
        /// Returns the stored array reference rather than a copy.
        /// </summary>
        public byte[] Logomarca
        {
            get { return _logomarca; }
        }
        
        public string RevisaoDocumentoContrato
        {
            get { return _revisaoDocumentoContrato; }
        }
        
        public bool EditarOsConcluida
        {
            get { return _editarOsConcluida; }
        }
        
        public bool ConcluirOsEmitirNF
        {
            get { return _concluirOsEmitirNF; }
        }
        
        public bool ExibirMensagemInformacao
        {
            get { return _exibirMensagemInformacao; }
        }
        
        public bool EmailContratanteObrigatorio
        {
            get { return _emailContratanteObrigatorio; }
        }
        
        public bool EditarPrisma
        {
            get { return _editarPrisma; }
        }
        
        public bool UsarNumeroOSInspecao
        {
            get { return _usarNumeroOSInspecao; }
        }
        
        public string PastaDocumentoAnexo
        {
            get { return _pastaDocumentoAnexo; }
        }
        
        public Guid Sivpp_AcessoId
        {
            get { return _sivpp_AcessoId; }
        }
        
        public string NumeroRNCTipo
        {
            get { return _numeroRNCTipo; }
        }
        
        public string FraseCippRetido
        {
            get { return _fraseCippRetido; }
        }
        
        public bool EmitirNfse
        {
            get { return _emitirNfse; }
        }
        
        public bool ConsultarNfComum
        { 
            get { return _consultarNfComum; }
        }
        
        public Guid ContaRecebimentoPadrao
        {
            get { return _contaRecebimentoPadrao; }
        }
        
        public Guid CentroCustoPadrao
        {
            get { return _centroCustoPadrao; }
        }
        
        public Guid PlanoContaPadrao
        {
            get { return _planoContaPadrao; }
        }
        
        public string ChamadoEmail
        {
            get { return _chamadoEmail; }
        }
        
        public string ChamadoSenha
        {
            get { return _chamadoSenha; }
        }
        
        public string ChamadoUrl
        {
            get { return _chamadoUrl; }
        }
        
        public bool ChamadoAtivo
        {
            get { return _chamadoAtivo; }
        }
        
        public bool ExibirConfirmacaoAoSairSistema
        {
            get { return _exibirConfirmacaoAoSairSistema; }
        }
        
        public bool ExigirDisposicaoRnc
        {
            get { return _exigirDisposicaoRnc; }
        }
        #endregion

        #region Business Methods

        /// <summary>
        /// The CSLA base class uses this value for identity comparisons, so two rows with the same
        /// Id compare as the same object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Internal so that only code in this assembly, such as the list's fetch loop, builds rows;
        /// the reader must already be positioned on a record.
        /// </summary>
        internal static ParametroViewChildInfo Get(SafeDataReader dr)
        {
            return new ParametroViewChildInfo(dr);
        }

        /// <summary>
        /// Construtor da classe. Utilizado pelo DataPortal_Fetch.
        /// </summary>
        /// <param name="dr">instância da classe SafeDataReader</param>
        private ParametroViewChildInfo(SafeDataReader dr)
        {
            // The constructor does not call Read; it copies whatever record the caller's loop has
            // moved to.
            Fetch(dr);
        }

        #endregion

        #region Data Access - Fetch

        /// <summary>
        /// Método que faz o fetch dos dados.
        /// Método chamado a partir do construtor.
        /// </summary>
        /// <param name="dr">instância da classe SafeDataReader</param>
        private void Fetch(SafeDataReader dr)
        {
            // busca do dados do objeto de visualização;
            FetchObject(dr);

            // busca dos dados dos objetos filhos
            FetchChildren(dr);
        }

        /// <summary>
        /// Método que faz a busca dos dados do objeto de visualização
        /// </summary>
        /// <param name="dr">instância da classe SafeDataReader</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // SafeDataReader's typed getters return default values for database nulls, so a
                // null Guid column becomes Guid.Empty, a null text column an empty string and a
                // null flag false.
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _contratoOrdemServico = dr.GetString("ContratoOrdemServico");
                _emitirNotaFiscalLaudos = dr.GetBoolean("EmitirNotaFiscalLaudos");
                _emitirDeclaracaoRecebimento = dr.GetBoolean("EmitirDeclaracaoRecebimento");
                _imprimirDuasViasRecibo = dr.GetBoolean("ImprimirDuasViasRecibo");
                // The indexer bypasses the typed getters, so the direct cast to byte[] succeeds
                // only when the column holds binary data.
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
                _chamadoEmail = dr.GetString("ChamadoEmail");
                _chamadoSenha = dr.GetString("ChamadoSenha");
                _chamadoUrl = dr.GetString("ChamadoUrl");
                _chamadoAtivo = dr.GetBoolean("ChamadoAtivo");
                _exibirConfirmacaoAoSairSistema = dr.GetBoolean("ExibirConfirmacaoAoSairSistema");
                _exigirDisposicaoRnc = dr.GetBoolean("ExigirDisposicaoRnc");
            }
            catch (Exception ex)
            {
                // Wrapping any failure, such as a missing column name or a failed cast, gives
                // callers one exception type for read errors; the original exception is passed to
                // DataReaderException.
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Método que faz a busca dos dados dos objetos de filhos aninhados
        /// </summary>
        /// <param name="dr">instância da classe SafeDataReader</param>
        private void FetchChildren(SafeDataReader dr)
        { }
        #endregion
    }
}
