/*
 * Holds one read-only row of a contact's service list, built from a data reader row that also
 * carries the service name; its values come only from the reader and cannot be changed afterwards.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Contato.ContatosServicos
{
    [Serializable()]
    public class ContatoServicosViewChildInfo : ReadOnlyBase<ContatoServicosViewChildInfo>
    {
        #region Business Methods

        private Guid _id = System.Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private Guid _principal_ContatosId = System.Guid.Empty;
        public Guid Principal_ContatosId
        {
            get { return _principal_ContatosId; }
        }

        private string _tipoServico = string.Empty;
        public string TipoServico
        {
            get { return _tipoServico; }
        }

        private Guid _sIVPP_ServicosId = System.Guid.Empty;
        public Guid SIVPP_ServicosId
        {
            get { return _sIVPP_ServicosId; }
        }

        private decimal _valor;
        public decimal Valor
        {
            get { return _valor; }
        }

        private decimal _descontoMaximo;
        public decimal DescontoMaximo
        {
            get { return _descontoMaximo; }
        }

        private decimal _descontoReais;
        public decimal DescontoReais
        {
            get { return _descontoReais; }
        }

        private bool _situacao;
        public bool Situacao
        {
            get { return _situacao; }
        }

        /// <summary>
        /// Text form of Situacao for display: true gives "Ativo", false gives "Inativo".
        /// </summary>
        public string SituacaoString 
        { 
            get 
            {
                if (Situacao)
                    return "Ativo";
                else
                    return "Inativo";
            } 
        }

        /// <summary>
        /// Unlike ContatoServicos, this row also carries the service name, read from the Servico
        /// column.
        /// </summary>
        private string _servico = string.Empty;
        public string Servico
        {
            get { return _servico; }
        }

        /// <summary>
        /// CSLA uses this value as the row's identity, which is the Id key.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Internal, so only code in this assembly builds rows; the caller must already have moved
        /// the reader to a row, because FetchObject reads the current row without calling Read.
        /// </summary>
        internal static ContatoServicosViewChildInfo Get(SafeDataReader dr)
        {
            return new ContatoServicosViewChildInfo(dr);
        }

        private ContatoServicosViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Any error while reading, such as a missing Servico column, is wrapped in
        /// DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // value properties
                _id = dr.GetGuid("Id");
                _principal_ContatosId = dr.GetGuid("Principal_ContatosId");
                _tipoServico = dr.GetString("TipoServico");
                _sIVPP_ServicosId = dr.GetGuid("SIVPP_ServicosId");
                _valor = dr.GetDecimal("Valor");
                _descontoMaximo = dr.GetDecimal("DescontoMaximo");
                _descontoReais = dr.GetDecimal("DescontoReais");
                _situacao = dr.GetBoolean("Situacao");
                _servico = dr.GetString("Servico");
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
