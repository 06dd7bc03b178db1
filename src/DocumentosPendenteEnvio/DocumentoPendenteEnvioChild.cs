/*
 * A read-only CSLA child object that holds one pending-document row taken from a SafeDataReader:
 * the row's ids, the request XML, the send order, an integer processing value, company data and
 * report number. Instances come only from the internal Get factory, whose private constructor runs
 * Fetch once, and the getter-only properties keep those values unchanged afterwards.
 */
using Csla;
using Csla.Data;
using System;
using System.ComponentModel;

namespace SIVPP.Library.DocumentosPendenteEnvio
{
    [Serializable]
    public class DocumentoPendenteEnvioChild : ReadOnlyBase<DocumentoPendenteEnvioChild>
    {
        #region ... Business Methods ...
        #region >>> Property <<<

        /// <summary>
        /// Stays Guid.Empty until FetchObject runs; GetIdValue returns it, so CSLA identifies the
        /// object by this value.
        /// </summary>
        private Guid _id = Guid.Empty;
        /// <summary>
        /// DataObjectField(true, false) marks Id as the primary key and not an identity column for
        /// data-binding tools.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private Guid _empresaId = Guid.Empty;
        public Guid EmpresaId
        {
            get { return _empresaId; }
        }

        private Guid _inspecaoId = Guid.Empty;
        public Guid InspecaoId
        {
            get { return _inspecaoId; }
        }

        private string _xmlSolicitacao = string.Empty;
        public String XmlSolicitacao
        {
            get { return _xmlSolicitacao; }
        }

        private int _ordemEnvio = 0;
        public Int32 OrdemEnvio
        {
            get { return _ordemEnvio; }
        }

        /// <summary>
        /// Kept as an integer and read with GetInt32, so the column must hold an integer type or
        /// FetchObject throws.
        /// </summary>
        private int _servicoRealizandoProcessamento = 0;
        public  Int32 ServicoRealizandoProcessamento
        {
            get { return _servicoRealizandoProcessamento; }
        }

        private string _empresaCnpj = string.Empty;
        public String EmpresaCnpj
        {
            get { return _empresaCnpj; }
        }

        private string _empresaNomeRazaoSocial = string.Empty;
        public String EmpresaNomeRazaoSocial
        {
            get { return _empresaNomeRazaoSocial; }
        }

        private string _empresaLogin = string.Empty;
        public String EmpresaLogin
        {
            get { return _empresaLogin; }
        }

        private string _empresaSenha = string.Empty;
        public String EmpresaSenha
        {
            get { return _empresaSenha; }
        }

        private string _laudoNumero = String.Empty;
        public String LaudoNumero
        {
            get { return _laudoNumero; }
        }

        private string _laudoDigitoVerificador = String.Empty;
        public String LaudoDigitoVerificador
        {
            get { return _laudoDigitoVerificador; }
        }

        private Guid _ordemServicoId = Guid.Empty;
        public Guid OrdemServicoId
        {
            get { return _ordemServicoId; }
        }

        #endregion

        #region >>> Business Methods <<<

        /// <summary>
        /// Override this method to return a unique identifying property for this object.
        /// </summary>
        /// <remarks>
        /// If you remove this method, CSLA.NET will provide a
        /// unique object identifier by means of reflection, searching
        /// for the first property that is marked with the
        /// <see cref="Csla.IdAttribute"/>
        /// </remarks>
        /// <returns>Value of the Id property.</returns>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion
        #endregion

        #region ... Factory Methods ...

        /// <summary>
        /// The reader must already sit on a row (after a true Read()); the list's fetch loop calls
        /// this once per row, so each row yields one new object.
        /// </summary>
        internal static DocumentoPendenteEnvioChild Get(SafeDataReader dr)
        {
            return new DocumentoPendenteEnvioChild(dr);
        }

        #endregion

        #region ... Data Access ...

        private DocumentoPendenteEnvioChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        /// <summary>
        /// FetchObject fills the fields first; FetchChildren runs after it and is empty, so no
        /// child data is read.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // SafeDataReader turns NULL columns into defaults, so a NULL becomes Guid.Empty, 0 or
            // an empty string; a missing column or a type mismatch throws, and that exception is
            // wrapped in DataReaderException.
            try
            {
                _id = dr.GetGuid("Id");
                _empresaId = dr.GetGuid("EmpresaId");
                _inspecaoId = dr.GetGuid("InspecaoId");
                _xmlSolicitacao = dr.GetString("XmlSolicitacao");
                _ordemEnvio = dr.GetInt32("OrdemEnvio");
                _servicoRealizandoProcessamento = dr.GetInt32("ServicoRealizandoProcessamento");
                _empresaCnpj = dr.GetString("EmpresaCnpj");
                _empresaNomeRazaoSocial = dr.GetString("EmpresaNomeRazaoSocial");
                _empresaLogin = dr.GetString("EmpresaLogin");
                _empresaSenha = dr.GetString("EmpresaSenha");
                _laudoNumero = dr.GetString("LaudoNumero");
                _laudoDigitoVerificador = dr.GetString("LaudoDigitoVerificador");
                _ordemServicoId = dr.GetGuid("OrdemServicoId");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Empty: this object has no child collections to load.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion
    }
}
