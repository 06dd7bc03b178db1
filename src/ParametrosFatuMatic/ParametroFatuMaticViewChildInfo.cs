/*
 * Holds one read-only row of dbo.SIVPP_Parametros_FatuMatic_View, created by
 * ParametroFatuMaticViewListInfo while it walks a SafeDataReader. The internal Get factory calls
 * the private constructor, which copies the current row's seven columns into fields. Only getters
 * are exposed, so the values cannot be changed afterward. IcmsSobreIPI and ExportaParaFinanceiro
 * are read as booleans here, while the search object filters them as strings.
 */
using System;
using System.Data.SqlClient;
using System.Data;

using Csla;
using Csla.Data;

using OtimizaCsla;

namespace SIVPP.Library.ParametrosFatuMatic
{
    [Serializable()]
    public class ParametroFatuMaticViewChildInfo : ReadOnlyBase<ParametroFatuMaticViewChildInfo>
    {
        #region _fields

        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private string _codigoEmpresa = string.Empty;
        private bool _icmsSobreIPI;
        private bool _exportaParaFinanceiro;
        private string _freteConta = string.Empty;
        private string _tipoDesconto = string.Empty;

        #endregion
        #region Propriedades informativas 



        #endregion
        #region Propriedades comportamentais



        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        { get { return _id; } }

        public Guid Principal_EmpresasId
        { get { return _principal_EmpresasId; } }

        public string CodigoEmpresa
        { get { return _codigoEmpresa; } }

        public bool IcmsSobreIPI
        { get { return _icmsSobreIPI; } }

        public bool ExportaParaFinanceiro
        { get { return _exportaParaFinanceiro; } }

        public string FreteConta
        { get { return _freteConta; } }

        public string TipoDesconto
        { get { return _tipoDesconto; } }




        #endregion

        /// <summary>
        /// Gives the row's Id to the CSLA base class as this object's identity value.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #region System.Object

        #endregion
        #region Factory Methods

        /// <summary>
        /// Copies whatever row the reader is currently on. The caller must already have called
        /// Read, and it is also the caller that advances the reader.
        /// </summary>
        internal static ParametroFatuMaticViewChildInfo Get(SafeDataReader dr)
        {
            return new ParametroFatuMaticViewChildInfo(dr);
        }

        #endregion
        #region Constructors

        private ParametroFatuMaticViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion
        #region Data Access - Fetch

        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            // load child objects
            FetchChildren(dr);
        }

        /// <summary>
        /// Any failure reading a column, such as a missing column or a type mismatch, is rethrown
        /// as a DataReaderException that wraps the original exception.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // read results
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _codigoEmpresa = dr.GetString("CodigoEmpresa");
                _icmsSobreIPI = dr.GetBoolean("IcmsSobreIPI");
                _exportaParaFinanceiro = dr.GetBoolean("ExportaParaFinanceiro");
                _freteConta = dr.GetString("FreteConta");
                _tipoDesconto = dr.GetString("TipoDesconto");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Left empty because this row type has no child objects to load.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
        #region DataPortal Hooks

        #endregion
        #region Outros Métodos

        #endregion
    }
}
