/*
 * Read-only view of one decontamination row, with the same fields as Descontaminacao but no
 * setters and no data portal methods of its own. A list that already has the reader positioned
 * calls Get, and the private constructor reads every column of the current row at once.
 */
namespace SIVPP.Library.Descontaminacoes
{
    using System;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Data;

    [Serializable()]
    public class DescontaminacaoViewChildInfo : ReadOnlyBase<DescontaminacaoViewChildInfo>
    {
        private Guid _id = Guid.Empty;
        private Guid _inspecaoId = Guid.Empty;
        private Guid _tipoDescontaminacaoId = Guid.Empty;
        private Guid _usuarioId = Guid.Empty;

        private int _numeroDescontaminacao = 0;
        /// <summary>
        /// Starts as an empty date that counts as the minimum value; FetchObject passes that same
        /// setting when it reads the column, so a null column stays empty and
        /// DataDescontaminacaoString returns empty text.
        /// </summary>
        private SmartDate _dataDescontaminacao = new SmartDate(true);
        private string _observacoes = string.Empty;

        #region Properties

        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public Guid InspecaoId
        {
            get { return _inspecaoId; }
        }

        public Guid TipoDescontaminacaoId
        {
            get { return _tipoDescontaminacaoId; }
        }

        public Guid UsuarioId
        {
            get { return _usuarioId; }
        }

        public int NumeroDescontaminacao
        {
            get { return _numeroDescontaminacao; }
        }

        public DateTime DataDescontaminacao
        {
            get { return _dataDescontaminacao.Date; }
        }

        public string DataDescontaminacaoString
        {
            get { return _dataDescontaminacao.Text; }
        }

        public string Observacoes
        {
            get { return _observacoes; }
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// CSLA uses this value to compare and hash instances.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static DescontaminacaoViewChildInfo Get(SafeDataReader dr)
        {
            return new DescontaminacaoViewChildInfo(dr);
        }

        #endregion

        #region DataPortal

        /// <summary>
        /// Reads the current row immediately; the reader must already be on a row, and it is not
        /// moved forward here.
        /// </summary>
        private DescontaminacaoViewChildInfo(SafeDataReader dr)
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
            try
            {
                _id = dr.GetGuid("Id");
                _inspecaoId = dr.GetGuid("InspecaoId");
                _tipoDescontaminacaoId = dr.GetGuid("TipoDescontaminacaoId");
                _usuarioId = dr.GetGuid("UsuarioId");
                _numeroDescontaminacao = dr.GetInt32("NumeroDescontaminacao");
                _dataDescontaminacao = dr.GetSmartDate("DataDescontaminacao", _dataDescontaminacao.EmptyIsMin, DateTimeKind.Local);
                _observacoes = dr.GetString("Observacoes");
            }
            catch (Exception ex)
            {
                // Any failure while reading or converting a column is reported as a single
                // DataReaderException.
                throw new DataReaderException(ex);
            }
        }
        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion

    }
}
