/*
 * Builds a read-only row from one data reader record: a company id, a quantity, a service name and
 * a value. The total-view list creates one per row through the internal Get factory, which runs
 * the private constructor, then FetchObject, then FetchChildren. The company id is also the
 * identity value handed to CSLA.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.OrdemServico.OrdemServicoItem
{
    [Serializable()]
    public class OrdemServicoItemTotalViewChildInfo : ReadOnlyBase<OrdemServicoItemTotalViewChildInfo>
    {
        #region Attributes

        private Guid _principal_EmpresasId = Guid.Empty;
        private int _quantidade = 0;
        private string _nomeServico = String.Empty;
        private decimal _valor = 0;
        #endregion

        #region Properties

        /// <summary>
        /// Marks the company id as the key field for System.ComponentModel data binding: a primary
        /// key that is not generated by the database.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        public int Quantidade
        {
            get { return _quantidade; }
        }

        public string NomeServico
        {
            get { return _nomeServico; }
        }

        public decimal Valor
        {
            get { return _valor; }
        }
        #endregion

        #region Object Synchronization

        /// <summary>
        /// Rows with equal company ids report equal identity values, even when their quantity,
        /// service name or value differ.
        /// </summary>
        protected override object GetIdValue()
        {
            return _principal_EmpresasId;
        }

        #endregion

        #region Database Access

        internal static OrdemServicoItemTotalViewChildInfo Get(SafeDataReader dr)
        {
            return new OrdemServicoItemTotalViewChildInfo(dr);
        }

        private OrdemServicoItemTotalViewChildInfo(SafeDataReader dr)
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
            // Any failure reading these four columns, such as a missing column name or a type
            // mismatch, is rethrown wrapped in Csla.DataReaderException with the original
            // exception inside.
            try
            {
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _quantidade = dr.GetInt32("Quantidade");
                _nomeServico = dr.GetString("NomeServico");
                _valor = dr.GetDecimal("Valor");
            }
            catch (Exception ex)
            {
                throw new Csla.DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {

        }
        #endregion
    }
}
