/*
 * Holds the parts of an email message (subject, body, recipient, sender and a password) as plain
 * get/set properties, each backed by a field that starts as an empty string. Nothing is sent or
 * validated here, and the setters store whatever is assigned, including null, so the empty default
 * lasts only until a caller writes a value.
 */
using System.Net.Mail;
using OtimizaCoreSF;

namespace SIVPP.Library.Core
{
    public class Email
    {
        private string _assunto = string.Empty;
        public string Assunto
        {
            get { return _assunto; }
            set { _assunto = value; }
        }

        private string _corpoEmail = string.Empty;
        public string CorpoEmail
        {
            get { return _corpoEmail; }
            set { _corpoEmail = value; }
        }

        private string _destinatario = string.Empty;
        public string Destinatario
        {
            get { return _destinatario; }
            set { _destinatario = value; }
        }

        private string _remetente = string.Empty;
        public string Remetente
        {
            get { return _remetente; }
            set { _remetente = value; }
        }

        private string _senha = string.Empty;
        public string Senha
        {
            get { return _senha; }
            set { _senha = value; }
        }
    }
}
