/*
 * Holds one read-only row with an Id, a company Id, a name and a description, filled from a data
 * reader positioned on that row. The internal Get factory runs the private constructor, which
 * calls Fetch; FetchObject copies the four columns, and FetchChildren loads nothing.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

namespace SIVPP.Library.CheckLists
{
    [Serializable()]
    public class CheckListListValueViewChildInfo : ReadOnlyBase<CheckListListValueViewChildInfo>
    {
        #region Business Methods

        private Guid _id = Guid.Empty;

        /// <summary>
        /// Marks Id as the primary key and not an identity column, for data-bound controls.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }
        private Guid _principal_EmpresaId = Guid.Empty;

        public Guid Principal_EmpresaId
        {
            get { return _principal_EmpresaId; }
        }
        private string _nome = string.Empty;

        public string Nome
        {
            get { return _nome; }
        }
        private string _descricao = string.Empty;

        public string Descricao
        {
            get { return _descricao; }
        }

        /// <summary>
        /// The CSLA base class uses this value as the object's identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }   
        #endregion
        #region Factory Methods

        internal static CheckListListValueViewChildInfo Get(SafeDataReader dr)
        {
            return new CheckListListValueViewChildInfo(dr);
        }

        private CheckListListValueViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }   
        #endregion
        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);

            // load child objects
            FetchChildren(dr);
        }

        /// <summary>
        /// Each named column must be in the reader's result set; a null becomes Guid.Empty or
        /// string.Empty through SafeDataReader, and any read error is wrapped in
        /// DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                
                _id = dr.GetGuid("Id");
                _principal_EmpresaId = dr.GetGuid("Principal_EmpresaId");
                _nome = dr.GetString("Nome");
                _descricao = dr.GetString("Descricao");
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
