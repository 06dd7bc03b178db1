using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using Otimiza;
using OtimizaCoreSF;
using OtimizaCsla;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Versoes
{
    /// <summary>
    /// VersaoViewChildInfo (read only object).<br />
    /// This is a generated base class of <see cref="VersaoViewChildInfo"/> business object.
    /// </summary>
    [Serializable]
    public class VersaoViewChildInfo : ReadOnlyBase<VersaoViewChildInfo>
    {

        #region Business Methods

        // Fields holding the variable values
        private int _id;

        /// <summary>
        /// Gets the Id.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }

        private string _versaoAplicacao = string.Empty;

        /// <summary>
        /// Gets the VersaoAplicacao value.
        /// </summary>
        public string VersaoAplicacao
        {
            get { return _versaoAplicacao; }
        }

        private SmartDate _atualizadoDataHora = new SmartDate(true);

        /// <summary>
        /// Gets the AtualizadoDataHora value.
        /// </summary>
        public DateTime AtualizadoDataHora
        {
            get { return _atualizadoDataHora.Date; }
        }

        /// <summary>
        /// Gets the AtualizadoDataHora value.
        /// </summary>
        public string AtualizadoDataHoraString
        {
            get { return _atualizadoDataHora.Text; }
        }

        private string _atualizadoNomeMaquina = string.Empty;

        /// <summary>
        /// Gets the AtualizadoNomeMaquina value.
        /// </summary>
        public string AtualizadoNomeMaquina
        {
            get { return _atualizadoNomeMaquina; }
        }

        private Guid _sivpp_PrincipalEmpresaId = Guid.Empty;

        /// <summary>
        /// Gets the SIVPP_PrincipalEmpresaId value.
        /// </summary>
        public Guid SIVPP_PrincipalEmpresaId
        {
            get { return _sivpp_PrincipalEmpresaId; }
        }

        private string _linkDownloadAplicacao = string.Empty;

        /// <summary>
        /// Gets the LinkDownloadAplicacao value.
        /// </summary>
        public string LinkDownloadAplicacao
        {
            get { return _linkDownloadAplicacao; }
        }

        /// <summary>
        /// Returns the Id property value as the primary key.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="VersaoViewChildInfo"/> class.
        /// </summary>
        /// <remarks> Do not use to create a VersaoViewChildInfo. Use Get() instead.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private VersaoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        internal static VersaoViewChildInfo Get(SafeDataReader dr)
        {
            return new VersaoViewChildInfo(dr);
        }


        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetInt32("Id");
                _versaoAplicacao = dr.GetString("VersaoAplicacao");
                _atualizadoDataHora = dr.GetSmartDate("AtualizadoDataHora", _atualizadoDataHora.EmptyIsMin, DateTimeKind.Local);
                _atualizadoNomeMaquina = dr.GetString("AtualizadoNomeMaquina");
                _sivpp_PrincipalEmpresaId = dr.GetGuid("SIVPP_PrincipalEmpresaId");
                _linkDownloadAplicacao = dr.GetString("LinkDownloadAplicacao");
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
    }
}
