using System;
using Csla;
using Csla.Data;
using OtimizaCsla;

#if(!SILVERLIGHT)
using System.Data.SqlClient;
using System.Data;

#endif

namespace SIVPP.Library.EvidenciasNaoConformidades
{
    /// <summary>
    /// This is a generated <see cref="NaoConformidadeEvidenciaViewChildInfo"/> business object.
    /// This class is read only.
    /// </summary>
    /// <remarks>
    /// This class has no child classes.<br/>
    /// </remarks>
    [Serializable()]
    public class NaoConformidadeEvidenciaViewChildInfo : ReadOnlyBase<NaoConformidadeEvidenciaViewChildInfo>
    {
        #region Business Properties

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private string _norma = string.Empty;
        public string Norma
        {
            get { return _norma; }
        }

        private string _item = string.Empty;
        public string Item
        {
            get { return _item; }
        }

        private string _evidencia = string.Empty;
        public string Evidencia
        {
            get { return _evidencia; }
        }
        #endregion

        #region Factory Methods

	    /// <summary>
		/// The primary key value. Used mostly as a hint as to whether
		/// the object has been persisted to the database.
		/// </summary>
	    protected override object GetIdValue()
		{
			return _id;
		}

        internal static NaoConformidadeEvidenciaViewChildInfo Get(SafeDataReader dr)
        {
            return new NaoConformidadeEvidenciaViewChildInfo(dr);
        }
        #endregion

        #region Constructor

        /// <summary>
		/// Initialize the object.
		/// </summary>
        private NaoConformidadeEvidenciaViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access portal

        /// <summary>
        /// Loads a <see cref="NaoConformidadeEvidenciaViewChildInfo"/> object from the given SafeDataReader.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                #region Load data values

                    _id = dr.GetGuid("Id");
					_norma = dr.GetString("Norma");
					_item = dr.GetString("Item");
					_evidencia = dr.GetString("Evidencia");
                #endregion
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
