/*
 * Read-only row holding one decontamination type's Id and Descricao. It is built only from a
 * reader that a parent has already placed on a row, through the internal Get factory. Loading
 * copies the two columns and wraps any read failure in DataReaderException, and FetchChildren does
 * nothing.
 */
using System;
using Csla;
using Csla.Data;
using Otimiza;
using System.Data;
using System.Data.SqlClient;

namespace SIVPP.Library.TiposDescontaminacao
{
    /// <summary>
    /// TipoDescontaminacaoView (read only object).
    /// </summary>
    [Serializable()]
    public class TipoDescontaminacaoViewChildInfo : ReadOnlyBase<TipoDescontaminacaoViewChildInfo>   
    {
        #region Attributes
        private Guid _id = Guid.Empty;
        private string _descricao = string.Empty;
        #endregion

        #region Properties and Methods

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return this._id;
            }
        }

        public string Descricao
        {
            get
            {
                return this._descricao;
            }
        }

        /// <summary>
        /// Returns the id value
        /// </summary>
        protected override object GetIdValue()
        {
            // CSLA uses this value as the object's identity for equality.
            return this._id;
        }
        #endregion
        #region Factory Methods

        internal static TipoDescontaminacaoViewChildInfo Get(SafeDataReader dr)
        {
            return new TipoDescontaminacaoViewChildInfo(dr);
        }

        private TipoDescontaminacaoViewChildInfo(SafeDataReader dr)
        {
            // Reads straight from the reader without the data portal or a connection of its own.
            this.Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            // The column values are copied first, then the FetchChildren hook runs, which is
            // empty.
            this.FetchObject(dr);
            this.FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                this._id = dr.GetGuid("Id");
            	this._descricao = dr.GetString("Descricao");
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
