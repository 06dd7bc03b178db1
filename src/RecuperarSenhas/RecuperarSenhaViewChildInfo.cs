/*
 * Read-only snapshot of one row of the password-recovery view, created only from a SafeDataReader
 * already positioned on a row. The private constructor runs Fetch, which copies the columns into
 * fields and wraps any read failure in a DataReaderException; no member changes the values
 * afterwards.
 */
using System;
using System.Data;
using Csla.Data;
using Csla;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIVPP.Library.RecuperarSenhas
{
    [Serializable]
    public class RecuperarSenhaViewChildInfo : Csla.ReadOnlyBase<RecuperarSenhaViewChildInfo>
    {
        #region Property

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private Guid _sIVPP_UsuarioId = Guid.Empty;
        public Guid SIVPP_UsuarioId
        {
            get { return _sIVPP_UsuarioId; }
        }

        /// <summary>
        /// SmartDate(true) treats an empty date as the minimum value; that flag is passed back into
        /// GetSmartDate when reading, so an empty column keeps the same meaning and the String
        /// property gives empty text.
        /// </summary>
        private SmartDate _dataSolicitacao = new SmartDate(true);
        public DateTime DataSolicitacao { get { return _dataSolicitacao.Date; } }
        public String DataSolicitacaoString { get { return _dataSolicitacao.Text; } }

        private SmartDate _dataValidade = new SmartDate(true);
        public DateTime DataValidade { get { return _dataValidade.Date; } }
        public String DataValidadeString { get { return _dataValidade.Text; } }

        private bool _ativo;
        public bool Ativo
        {
            get { return _ativo; }
        }

        #endregion

        #region Identity

        /// <summary>
        /// The row's Id is used as the object's identity by the CSLA base class.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion

        #region Factory Methods

        internal static RecuperarSenhaViewChildInfo Get(SafeDataReader dr)
        {
            return new RecuperarSenhaViewChildInfo(dr);
        }

        private RecuperarSenhaViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            // Carrega os dados do objeto
            FetchObject(dr);
            // Carrega os dados dos filhos do objeto
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _sIVPP_UsuarioId = dr.GetGuid("SIVPP_UsuarioId");
                // Both dates are read with DateTimeKind.Local.
                _dataSolicitacao = dr.GetSmartDate("DataSolicitacao", _dataSolicitacao.EmptyIsMin, DateTimeKind.Local);
                _dataValidade = dr.GetSmartDate("DataValidade", _dataValidade.EmptyIsMin, DateTimeKind.Local);
                _ativo = dr.GetBoolean("Ativo");
            }
            catch (Exception ex)
            {
                throw new Csla.DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr) { /* Nao ha filhos nessa versão desse objeto */ }
        #endregion
    }
}
