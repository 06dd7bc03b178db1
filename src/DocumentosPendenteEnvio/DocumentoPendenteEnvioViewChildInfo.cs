/*
 * A read-only CSLA object for one row of the pending-documents view, holding ids, request XML,
 * send order, a boolean processing flag, report number parts, service type and a sequence number.
 * It is built only through the internal Get factory from a positioned SafeDataReader; Fetch copies
 * the columns once and the properties only read them. LaudoNumeroFormatado derives a display form
 * of the report number from two fields.
 */
using Csla;
using Csla.Data;
using System;

namespace SIVPP.Library.DocumentosPendenteEnvio
{
    [Serializable]
    public class DocumentoPendenteEnvioViewChildInfo : ReadOnlyBase<DocumentoPendenteEnvioViewChildInfo>
    {
        #region ... Properties ...

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id => _id;

        private Guid _empresaId = Guid.Empty;
        public Guid EmpresaId => _empresaId;

        private Guid _inspecaoId = Guid.Empty;
        public Guid InspecaoId => _inspecaoId;

        private string _xmlSolicitacao = string.Empty;
        public String XmlSolicitacao => _xmlSolicitacao;

        private Int32 _ordemEnvio = 0;
        public Int32 OrdemEnvio => _ordemEnvio;

        /// <summary>
        /// Read with GetBoolean, so the view column must be a bit type.
        /// </summary>
        private bool _servicoRealizandoProcessamento = false;
        public bool ServicoRealizandoProcessamento => _servicoRealizandoProcessamento;

        private string _laudoNumero = string.Empty;
        public String LaudoNumero => _laudoNumero;

        private string _laudoDigitoVerificador = string.Empty;
        public String LaudoDigitoVerificador => _laudoDigitoVerificador;

        /// <summary>
        /// Left-pads the number to 9 digits and the check digit to 2, joined by a hyphen: "123" and
        /// "4" give "000000123-04"; PadLeft never shortens, so longer values appear in full.
        /// </summary>
        public String LaudoNumeroFormatado
        {
            get { return String.Format("{0}-{1}", _laudoNumero.PadLeft(9, '0'), _laudoDigitoVerificador.PadLeft(2, '0')); }
        }

        private string _tipoServico = string.Empty;
        public String TipoServico => _tipoServico;

        /// <summary>
        /// Filled from the NumeroSequencialOs column and exposed as NumeroSequencialOs.
        /// </summary>
        private int _numeroSequencialOd;
        public int NumeroSequencialOs => _numeroSequencialOd;
        
        #endregion


        /// <summary>
        /// Override this method to return a unique identifying property for this object.
        /// </summary>
        /// <remarks>
        /// If you remove this method, CSLA.NET will provide a
        /// unique object identifier by means of reflection, searching
        /// for the first property that is marked with the
        /// <see cref="Csla.IdAttribute"/>
        /// </remarks>
        /// <returns>Value of the Id property.</returns>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// The reader must already sit on a row; each call builds one object from the current row.
        /// </summary>
        internal static DocumentoPendenteEnvioViewChildInfo Get(SafeDataReader dr)
        {
            return new DocumentoPendenteEnvioViewChildInfo(dr);
        }

        private DocumentoPendenteEnvioViewChildInfo(SafeDataReader dr)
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
            // NULL columns become defaults through SafeDataReader; a missing column or a wrong
            // type throws, and that exception is rethrown as DataReaderException.
            try
            {
                _id = dr.GetGuid("Id");
                _empresaId = dr.GetGuid("EmpresaId");
                _inspecaoId = dr.GetGuid("InspecaoId");
                _xmlSolicitacao = dr.GetString("XmlSolicitacao");
                _ordemEnvio = dr.GetInt32("OrdemEnvio");
                _servicoRealizandoProcessamento = dr.GetBoolean("ServicoRealizandoProcessamento");
                _laudoNumero = dr.GetString("LaudoNumero");
                _laudoDigitoVerificador = dr.GetString("LaudoDigitoVerificador");
                _tipoServico = dr.GetString("TipoServico");
                _numeroSequencialOd = dr.GetInt32("NumeroSequencialOs");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Empty: no child data is read after FetchObject.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }
    }
}
