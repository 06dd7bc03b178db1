/*
 * Holds one read-only row of a per-company count: the company CNPJ, the company name and a
 * quantity, read from the current SafeDataReader row by the internal Get.
 * FotosNaoEmitidasContadorListInfo creates one for each row of its stored procedure. The CNPJ
 * serves as both the data key and the CSLA identity.
 */
using System;
using Csla;
using Csla.Data;
using System.ComponentModel;
using CoreLibrary;

namespace SIVPP.Library.Fotos.NaoEmitidas
{
    [Serializable()]
    public class FotosNaoEmitidasContadorChildInfo : ReadOnlyBase<FotosNaoEmitidasContadorChildInfo>
    {
        #region Propriedades de Negócio

        private string _empresaCnpj = string.Empty;

        /// <summary>
        /// Marks the CNPJ as the primary key, not an identity column, for data-binding designers.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public string EmpresaCnpj
        {
            get
            {
                return _empresaCnpj;
            }
        }
 
        private string _empresaNomeRazaoSocial = string.Empty;
        public string EmpresaNomeRazaoSocial
        {
            get
            {
                return _empresaNomeRazaoSocial;
            }
        }

        private int _quantidade = 0;
        public int Quantidade
        {
            get 
            {
                return _quantidade;
            }
        }

        #endregion

        #region ID do Objeto

        protected override object GetIdValue()
        {
           return _empresaCnpj;
        }

        #endregion

        #region Busca - Construtores e Fetch

        /// <summary>
        /// Busca um elemento de FotosNaoEmitidasContadorChildInfo
        /// </summary>
        internal static FotosNaoEmitidasContadorChildInfo Get(SafeDataReader dr)
        {
             return new FotosNaoEmitidasContadorChildInfo(dr);
        }

        private FotosNaoEmitidasContadorChildInfo (SafeDataReader dr) { Fetch(dr); }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try 
            {
                _empresaCnpj = dr.GetString("EmpresaCnpj");
                _empresaNomeRazaoSocial = dr.GetString("EmpresaNomeRazaoSocial");
                // Quantidade is read as an Int32; a database null gives 0.
                _quantidade = dr.GetInt32("Quantidade");
            } 
            catch (Exception ex) 
            {
                // Reader failures such as a missing column are rethrown as DataReaderException.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)    
        {
        }

        #endregion
    }
}
