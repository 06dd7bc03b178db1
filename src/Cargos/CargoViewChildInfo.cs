/*
 * Holds one read-only row of a Cargo view, including the group's name, copied from the current row
 * of a SafeDataReader. Instances come only from the internal Get, so the caller owns the reader
 * and must call Read before each Get.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;



namespace SIVPP.Library.Cargos
{
    [Serializable()]
    public class CargoViewChildInfo : ReadOnlyBase<CargoViewChildInfo>
    { 
        #region Propriedades de atributos

        private Guid _id = Guid.Empty; 
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }            
        }
        
        private Guid _principal_GruposGerenciaisId = Guid.Empty; 
        public Guid Principal_GruposGerenciaisId
        {
            get { return _principal_GruposGerenciaisId; }            
        }
        
        private string _nome = string.Empty; 
        public string Nome
        {
            get { return _nome; }            
        }
        
        private string _principal_GruposGerencialNome = string.Empty; 
        public string Principal_GruposGerencialNome
        {
            get { return _principal_GruposGerencialNome; }            
        }

        #endregion

        #region regras
       
        /// <summary>
        /// The Id field serves as this object's identity for CSLA.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id; 
        }        


        #endregion

        #region Criteria, Dataportal

        /// <summary>
        /// Does not advance the reader; it maps whichever row is current.
        /// </summary>
        internal static CargoViewChildInfo Get(SafeDataReader dr)
        {
            return new CargoViewChildInfo(dr);
        }

        private CargoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // A missing column or a type mismatch is wrapped in DataReaderException, so the caller
            // sees one exception type for any mapping failure.
            try
            {
                _id = dr.GetGuid("Id");
                _principal_GruposGerenciaisId = dr.GetGuid("Principal_GruposGerenciaisId");
                _nome = dr.GetString("Nome");
                _principal_GruposGerencialNome = dr.GetString("Principal_GruposGerencialNome");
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
        #region Metodos

        
        #endregion

    }
}
