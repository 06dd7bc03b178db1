using System;
using System.ComponentModel;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using TalberiaCsla;
using TalberiaCoreSF;

namespace SIVPP.Library.RegistrosCopiaArquivosDeVideo
{
    /// <summary>
    /// Classe que faz a transferência da classe de acesso a dados para a classe RegistroCopiaArquivosDeVideoViewList.
    /// Está classe permite somente operações de busca dos dados.
    /// </summary>
    [Serializable()]
    public class RegistroCopiaArquivosDeVideoViewChildInfo : ReadOnlyBase<RegistroCopiaArquivosDeVideoViewChildInfo>
    {
        #region Declaração de propriedades e variáveis da classe

        private Guid _id = Guid.Empty;
        private SmartDate _registroDataHora = new SmartDate(true);
        private Guid _usuarioId = Guid.Empty;
        private Guid _empresaId = Guid.Empty;
        private String _nomeComputador = string.Empty;
        private SmartDate _dataInicialUltimaCopia = new SmartDate(true);
        private SmartDate _dataFinalUltimaCopia = new SmartDate(true);
        private bool _todosArquivosCopiados;
        private bool _copiarApenasVideosVinculados;
        private String _horaInicial = string.Empty;
        private String _horaFinal = string.Empty;
        private String _tempoGasto = string.Empty;
        private String _usuarioNome = string.Empty;

        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }
        
        public DateTime RegistroDataHora
        {
            get { return _registroDataHora.Date; }
        }

        public String RegistroDataHoraString
        {
            get { return _registroDataHora.Date.ToString(); }
        }
        
        public Guid UsuarioId
        {
            get { return _usuarioId; }
        }
        
        public Guid EmpresaId
        {
            get { return _empresaId; }
        }
        
        public String NomeComputador
        {
            get { return _nomeComputador; }
        }
        
        public DateTime DataInicialUltimaCopia
        {
            get { return _dataInicialUltimaCopia.Date; }
        }

        public String DataInicialUltimaCopiaString
        {
            get { return _dataInicialUltimaCopia.Text; }
        }
        
        public DateTime DataFinalUltimaCopia
        {
            get { return _dataFinalUltimaCopia.Date; }
        }

        public String DataFinalUltimaCopiaString
        {
            get { return _dataFinalUltimaCopia.Text; }
        }
        
        public bool TodosArquivosCopiados
        {
            get { return _todosArquivosCopiados; }
        }
        
        public bool CopiarApenasVideosVinculados
        {
            get { return _copiarApenasVideosVinculados; }
        }

        public String HoraInicial
        {
            get { return _horaInicial; }
        }
        
        public String HoraFinal
        {
            get { return _horaFinal; }
        }
        
        public String TempoGasto
        {
            get { return _tempoGasto; }
        }

        public String UsuarioNome
        {
            get { return _usuarioNome; }
        }

        #endregion

        #region Obtém o identificador do objeto de negócio.

        /// <summary>
        /// Obtém o identificador do objeto de negócio.
        /// </summary>
        /// <returns>Identificador do objeto de negócio.</returns>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion
        
        #region Cria um objeto com os dados obtidos através do processo de busca

        /// <summary>
        /// Cria um objeto com os dados obtidos através do processo de busca.
        /// </summary>
        /// <param name="dr">Variável com os dados capturados na base de dados.</param>
        /// <returns>Objeto de negócio da classe RegistroCopiaArquivosDeVideoViewChildInfo.</returns>
        internal static RegistroCopiaArquivosDeVideoViewChildInfo Get(SafeDataReader dr)
        {
            return new RegistroCopiaArquivosDeVideoViewChildInfo(dr);
        }

        #endregion

        #region Método construtor

        /// <summary>
        /// Método construtor, recebe os dados e realiza o processo de carregamento.
        /// </summary>
        /// <param name="dr">Variável com os dados capturados na base de dados.</param>
        private RegistroCopiaArquivosDeVideoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion
        
        #region Processo de transferência dos dados recebidos pela classe de acesso a dados para a classe.
        
        /// <summary>
        /// Método que realiza o processo de transferência dos dados recebidos pela classe de acesso a dados para este objeto.
        /// </summary>
        /// <param name="dr">Variável com os dados capturados na base de dados.</param>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }


        /// <summary>
        /// Método que realiza o processo de transferência dos dados recebIdos pela classe de acesso a dados para este objeto.
        /// </summary>
        /// <param name="dr">Variável com os dados capturados na base de dados.</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {               
                _id = dr.GetGuid("Id");
                _registroDataHora = dr.GetSmartDate("RegistroDataHora", _registroDataHora.EmptyIsMin, System.DateTimeKind.Local);
                _usuarioId = dr.GetGuid("UsuarioId");
                _empresaId = dr.GetGuid("EmpresaId");
                _nomeComputador = dr.GetString("NomeComputador");
                _dataInicialUltimaCopia = dr.GetSmartDate("DataInicialUltimaCopia", _dataInicialUltimaCopia.EmptyIsMin, System.DateTimeKind.Local);
                _dataFinalUltimaCopia = dr.GetSmartDate("DataFinalUltimaCopia", _dataFinalUltimaCopia.EmptyIsMin, System.DateTimeKind.Local);
                _todosArquivosCopiados = dr.GetBoolean("TodosArquivosCopiados");
                _copiarApenasVideosVinculados = dr.GetBoolean("CopiarApenasVideosVinculados");
                _horaInicial = dr.GetString("HoraInicial");
                _horaFinal = dr.GetString("HoraFinal");
                _tempoGasto = dr.GetString("TempoGasto");
                _usuarioNome = dr.GetString("UsuarioNome");
            }
            catch (Exception e)
            {
                throw new DataReaderException(e);
            }
        }
        
        /// <summary>
        /// Método que realiza o processo de transferência dos dados recebIdos pela classe de acesso a dados para este objeto.
        /// </summary>
        /// <param name="dr">Variável com os dados capturados na base de dados.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }
        
        #endregion
        
    }
}
