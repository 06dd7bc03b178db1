using System;
using System.ComponentModel;
using Csla;
using Csla.Data;
using OtimizaCoreSF;
using SIVPP.Mensagens;

namespace SIVPP.Library.Eventos
{
    /// <summary>
    /// Objeto para exibição dos dados de Evento.
    /// </summary>
    [Serializable]
    public class EventoViewChildInfo : ReadOnlyBase<EventoViewChildInfo>
    {
        /// <summary>
        /// Id de Evento.
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private Guid _id = Guid.Empty;

        /// <summary>
        /// Id de Empresa.
        /// </summary>
        public Guid EmpresaId
        {
            get { return _empresaId; }
        }

        private Guid _empresaId = Guid.Empty;

        /// <summary>
        /// Computador Origem de Evento.
        /// </summary>
        public string ComputadorOrigem
        {
            get { return _computadorOrigem; }
        }

        private string _computadorOrigem = string.Empty;

        /// <summary>
        /// Data Ocorrência de Evento.
        /// </summary>
        public DateTime DataHoraOcorrencia
        {
            get { return _dataHoraOcorrencia.Date; }
        }

        private SmartDate _dataHoraOcorrencia = new SmartDate(true);

        /// <summary>
        /// Data Ocorrência de Evento.
        /// </summary>
        public string DataHoraOcorrenciaString
        {
            get
            {
                _dataHoraOcorrencia.FormatString = "dd/MM/yyyy HH:mm:ss";
                return _dataHoraOcorrencia.Text;
            }
        }

        /// <summary>
        /// Descrição de Evento.
        /// </summary>
        public string Descricao
        {
            get { return _descricao; }
        }

        private string _descricao = string.Empty;

        /// <summary>
        /// Exception de Evento.
        /// </summary>
        public string Exception
        {
            get { return _exception; }
        }

        private string _exception = string.Empty;

        /// <summary>
        /// Método de Evento.
        /// </summary>
        public string Metodo
        {
            get { return _metodo; }
        }

        private string _metodo = string.Empty;

        /// <summary>
        /// Operação de Evento.
        /// </summary>
        public string Operacao
        {
            get { return _operacao; }
        }

        private string _operacao = string.Empty;

        /// <summary>
        /// StackTrace de Evento.
        /// </summary>
        public string StackTrace
        {
            get { return _stackTrace; }
        }

        private string _stackTrace = string.Empty;

        /// <summary>
        /// Tela de Evento.
        /// </summary>
        public string Tela
        {
            get { return _tela; }
        }

        private string _tela = string.Empty;

        /// <summary>
        /// Tipo de Evento.
        /// </summary>
        public string Tipo
        {
            get { return _tipo; }
        }

        private string _tipo = string.Empty;

        /// <summary>
        /// UsuarioLogado de Evento.
        /// </summary>
        public string UsuarioLogado
        {
            get { return _usuarioLogado; }
        }

        private string _usuarioLogado = string.Empty;

        /// <summary>
        /// NomeAplicacao de Evento.
        /// </summary>
        public string NomeAplicacao
        {
            get { return _nomeAplicacao; }
        }

        private string _nomeAplicacao = string.Empty;

        /// <summary>
        /// VersaoAplicacao de Evento.
        /// </summary>
        public string VersaoAplicacao
        {
            get { return _versaoAplicacao; }
        }

        private string _versaoAplicacao = string.Empty;

        /// <summary>
        /// VersaoBanco de Evento.
        /// </summary>
        public string VersaoBanco
        {
            get { return _versaoBanco; }
        }

        private string _versaoBanco = string.Empty;

        /// <summary>
        /// VersaoBancoHistoricos de Evento.
        /// </summary>
        public string VersaoBancoHistoricos
        {
            get { return _versaoBancoHistoricos; }
        }

        private string _versaoBancoHistoricos = string.Empty;

        /// <summary>
        /// Código identificador exclusivo do objeto. Sua implementação é exigência do CSLA.NET.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Constrói um objeto a partir de um safedatareader. 
        /// </summary>
        /// <param name="dr">DataReader.</param>
        internal static EventoViewChildInfo Get(SafeDataReader dr)
        {
            return new EventoViewChildInfo(dr);
        }

        /// <summary>
        /// Construtor de EventoViewChildInfo.
        /// </summary>
        private EventoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #region Métodos internos

        /// <summary>
        /// Método interno usado para preenchimento do objeto através do data reader. É exigência do CSLA.NET.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Preenche o objeto principal.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _empresaId = dr.GetGuid("EmpresaId");
                _computadorOrigem = dr.GetString("ComputadorOrigem");
                _dataHoraOcorrencia = dr.GetSmartDate("DataHoraOcorrencia", _dataHoraOcorrencia.EmptyIsMin, DateTimeKind.Local);
                _descricao = dr.GetString("Descricao");
                _exception = dr.GetString("Exception");
                _metodo = dr.GetString("Metodo");
                _operacao = dr.GetString("Operacao");
                _stackTrace = dr.GetString("StackTrace");
                _tela = dr.GetString("Tela");
                _tipo = dr.GetString("Tipo");
                _usuarioLogado = dr.GetString("UsuarioLogado");
                _nomeAplicacao = dr.GetString("NomeAplicacao");
                _versaoAplicacao = dr.GetString("VersaoAplicacao");
                _versaoBanco = dr.GetString("VersaoBanco");
                _versaoBancoHistoricos = dr.GetString("VersaoBancoHistoricos");
            }
            catch (System.Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Preenche o objeto filho.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}
