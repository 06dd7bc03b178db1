/*
 * Holds one read-only vehicle-type species row, its Id and Descricao, built from a SafeDataReader
 * that the caller has already moved to a row. EspecieTipoVeiculoViewListInfo creates one per row
 * through the internal Get, so this class makes no database call and never calls Read.
 */
using System;
using System.Text;
using Csla;
using Csla.Validation;
using Csla.Data;
using System.Data.SqlClient;
using System.Data;
using OtimizaCsla;

namespace SIVPP.Library.EspeciesTiposVeiculo
{
    [Serializable()]
    public class EspecieTipoVeiculoViewChildInfo : ReadOnlyBase<EspecieTipoVeiculoViewChildInfo>
    {
        private Guid _id = Guid.Empty;
        private string _descricao = string.Empty;

        #region [ Properties ]

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        public string Descricao
        {
            get
            {
                return _descricao;
            }
        }

        #endregion

        #region [ Business Methods ]

        /// <summary>
        /// Gives CSLA the identity of the item, so items with the same Id count as equal.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion

        #region [ Factory Methods ]

        internal static EspecieTipoVeiculoViewChildInfo Get(SafeDataReader dr)
        {
            return new EspecieTipoVeiculoViewChildInfo(dr);
        }

        private EspecieTipoVeiculoViewChildInfo(SafeDataReader dr)
        {
            // Inicializando os nosso filho readonly com base no DataReader
            Fetch(dr);
        }
        #endregion

        #region [ Data Access Portal ]

        private void Fetch(SafeDataReader dr)
        {

            // Carrega propriedades da classe
            FetchObject(dr);

            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Missing columns or wrong types raise inside the try and come out as
            // DataReaderException.
            try
            {
                _id = dr.GetGuid("Id");
                _descricao = dr.GetString("Descricao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        { }

        #endregion
    }
}
