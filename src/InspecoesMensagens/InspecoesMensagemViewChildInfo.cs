using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Security.Principal;
using System.Diagnostics;

using Csla;
using Csla.Data;
using OtimizaCsla;
using Otimiza;
using System.ComponentModel;

namespace SIVPP.Library.InspecoesMensagens
{
    /// <summary>
    /// InspecoesMensaNGemEmissaoInfo (type: ReadOnlyObject)<br />
    /// </summary>
	[Serializable()]
    public class InspecoesMensagemViewChildInfo : ReadOnlyBase<InspecoesMensagemViewChildInfo>
    {                
        #region Private variables

        /// <summary>
        /// Defaults stay empty, because the object is filled only from a reader row.
        /// </summary>
        private Guid _id = Guid.Empty;
        private Guid _sivpp_InspecaoId = Guid.Empty;
        private int _codigo;
        private string _descricao = string.Empty;
        private string _exception = string.Empty;
        private string _mensagemTipo = string.Empty;
        private string _resourceValue = string.Empty;
        private int _severidade;
        private string _stackTrace = string.Empty;
        private bool _sucesso;
        /// <summary>
        /// new SmartDate(true) makes an empty date count as the minimum value, and FetchObject
        /// keeps that setting when it reads the column.
        /// </summary>
        private SmartDate _registroDataHora = new SmartDate(true);
    
		#endregion	
    
		#region Public properties

        /// <summary>
        /// Campo Id here.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            { 
                return _id;
            }
        }

        /// <summary>
        /// Campo SIVPP_InspecaoId here.
        /// </summary>
        public Guid SIVPP_InspecaoId
        {
            get
            { 
                return _sivpp_InspecaoId;
            }
        }

        /// <summary>
        /// Campo Codigo here.
        /// </summary>
        public int Codigo
        {
            get
            { 
                return _codigo;
            }
        }

        /// <summary>
        /// Campo Descricao here.
        /// </summary>
        public string Descricao
        {
            get
            { 
                return _descricao;
            }
        }

        /// <summary>
        /// Campo Exception here.
        /// </summary>
        public string Exception
        {
            get
            { 
                return _exception;
            }
        }

        /// <summary>
        /// Campo MensagemTipo here.
        /// </summary>
        public string MensagemTipo
        {
            get
            { 
                return _mensagemTipo;
            }
        }

        /// <summary>
        /// Campo ResourceValue here.
        /// </summary>
        public string ResourceValue
        {
            get
            { 
                return _resourceValue;
            }
        }

        /// <summary>
        /// Campo Severidade here.
        /// </summary>
        public int Severidade
        {
            get
            { 
                return _severidade;
            }
        }

        /// <summary>
        /// Campo StackTrace here.
        /// </summary>
        public string StackTrace
        {
            get
            { 
                return _stackTrace;
            }
        }

        /// <summary>
        /// Campo Sucesso here.
        /// </summary>
        public bool Sucesso
        {
            get
            { 
                return _sucesso;
            }
        }

        /// <summary>
        /// Campo RegistroDataHora here.
        /// </summary>
        public DateTime RegistroDataHora
        {
            get
            { 
                return _registroDataHora.Date;
            }
        }

        /// <summary>
        /// Campo RegistroDataHoraString here.
        /// </summary>
        public string RegistroDataHoraString
        {
            get
            { 
                return _registroDataHora.Text;
            }
        }

		#endregion

        /// <summary>
        /// CSLA uses the Id for equality, so two rows with the same Id compare as equal in a list.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #region Factory methods

        /// <summary>
        /// The caller positions the reader on a row before calling; this reads that one row and
        /// does not advance the reader.
        /// </summary>
        internal static InspecoesMensagemViewChildInfo Get(SafeDataReader dr)
        {
            return new InspecoesMensagemViewChildInfo(dr);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Cria uma nova instância da classe <see cref="InspecoesMensagemViewChildInfo"/>.
        /// </summary>
        /// <param name="dr">Data Reader</param>
        private InspecoesMensagemViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Carrega o objeto a partir do banco de dados baseado no critério.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Loads all <see cref="InspecoesMensagemViewChildInfo"/> object properties.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // The column list matches the editable InspecoesMensagem, so the same query can feed
            // both classes; any read error is wrapped in a DataReaderException.
            try
            {
                _id = dr.GetGuid("Id");
                _sivpp_InspecaoId = dr.GetGuid("SIVPP_InspecaoId");
                _codigo = dr.GetInt32("Codigo");
                _descricao = dr.GetString("Descricao");
                _exception = dr.GetString("Exception");
                _mensagemTipo = dr.GetString("MensagemTipo");
                _resourceValue = dr.GetString("ResourceValue");
                _severidade = dr.GetInt32("Severidade");
                _stackTrace = dr.GetString("StackTrace");
                _sucesso = dr.GetBoolean("Sucesso");
                _registroDataHora = dr.GetSmartDate("RegistroDataHora", _registroDataHora.EmptyIsMin, DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Loads data from the database, based on given criteria.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion Data Access
	}
}
