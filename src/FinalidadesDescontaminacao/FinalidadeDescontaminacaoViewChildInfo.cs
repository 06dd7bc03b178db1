/*
 * Read-only child snapshot holding only the Id and Descricao of one FinalidadeDescontaminacao row.
 * Get builds it straight from the current row of a reader supplied by the caller, so no connection
 * or data portal call happens here. The private constructor runs Fetch, which loads the fields and
 * then calls an empty child hook.
 */
using System;
using System.ComponentModel;
using CoreLibrary;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.FinalidadesDescontaminacao
{
    /// <summary>
    /// FinalidadeDescontaminacaoViewChildInfo (read only object).
    /// </summary>
    [Serializable()]
    public class FinalidadeDescontaminacaoViewChildInfo : ReadOnlyBase<FinalidadeDescontaminacaoViewChildInfo>
    {
        #region Business Properties

        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public string Descricao
        {
            get { return _descricao; }
        }

        #endregion

        #region Methods

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        #region Get

        /// <summary>
        /// The reader must already be on a row that has Id and Descricao columns; this method does
        /// not advance it.
        /// </summary>
        internal static FinalidadeDescontaminacaoViewChildInfo Get(SafeDataReader dr)
        {
            return new FinalidadeDescontaminacaoViewChildInfo(dr);
        }

        #endregion

        #region Constructors

        private Guid _id = Guid.Empty;
        private string _descricao = string.Empty;

        /// <summary>
        /// Creates a child information object from an IDataReader Result Set.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private FinalidadeDescontaminacaoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region DataPortal

        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            // Child properties
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // A missing or mistyped column is rethrown as DataReaderException. Unlike the
                // editable class, no validation rules run after loading.
                _id = dr.GetGuid("Id");
                _descricao = dr.GetString("Descricao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Loads child properties from the IDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion

        #endregion
    }
}
