/*
 * Read-only snapshot of one SMTP notification record, copied from the current row of a data
 * reader. Get is internal, so code in the same assembly builds one per row by passing a reader
 * that is already positioned. The constructor copies every column into private fields, and nothing
 * can change them afterward.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;

namespace SIVPP.Library.NotificacoesSmtp
{
    [Serializable]
    public class NotificacaoSmtpViewChildInfo : ReadOnlyBase<NotificacaoSmtpViewChildInfo>
    {
        #region Business Rules

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public string Remetente
        {
            get { return _remetente; }
        }

        public string Email
        {
            get { return _email; }
        }

        public string Login
        {
            get { return _login; }
        }

        public string Senha
        {
            get { return _senha; }
        }

        public string ServidorSmtp
        {
            get { return _servidorSmtp; }
        }

        public int PortaSmtp
        {
            get { return _portaSmtp; }
        }

        public bool RequerAutenticacao
        {
            get { return _requerAutenticacao; }
        }

        public string Mensagem
        {
            get { return _mensagem; }
        }

        public string Assunto
        {
            get { return _assunto; }
        }

        /// <summary>
        /// Gives the base class the Id as this object's identity value.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion

        #region Internal Fields

        /// <summary>
        /// The defaults only hold until the constructor's fetch overwrites them.
        /// </summary>
        private Guid _id = Guid.Empty;
        private string _remetente = string.Empty;
        private string _email = string.Empty;
        private string _login = string.Empty;
        private string _senha = string.Empty;
        private string _servidorSmtp = string.Empty;
        private int _portaSmtp;
        private bool _requerAutenticacao;
        private string _mensagem = string.Empty;
        private string _assunto = string.Empty;

        #endregion Internal Fields
        #region Factory Methods

        /// <summary>
        /// Get does not call Read. The caller must advance the reader before each call, and each
        /// call produces one object from the row under the cursor.
        /// </summary>
        internal static NotificacaoSmtpViewChildInfo Get(SafeDataReader dr)
        {
            return new NotificacaoSmtpViewChildInfo(dr);
        }

        #endregion
        #region Constructors

        private NotificacaoSmtpViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion

        #region Data Access

        #region Retrieve

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Maps the same columns as NotificacaoSmtp.FetchObject, but it neither reads a row nor
        /// throws RowNotFoundException. A null column becomes an empty string, 0 or false, and any
        /// other read failure is wrapped in DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _remetente = dr.GetString("Remetente");
                _email = dr.GetString("Email");
                _login = dr.GetString("Login");
                _senha = dr.GetString("Senha");
                _servidorSmtp = dr.GetString("ServidorSmtp");
                _portaSmtp = dr.GetInt32("PortaSmtp");
                _requerAutenticacao = dr.GetBoolean("RequerAutenticacao");
                _mensagem = dr.GetString("Mensagem");
                _assunto = dr.GetString("Assunto");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
        #endregion
    }
}
