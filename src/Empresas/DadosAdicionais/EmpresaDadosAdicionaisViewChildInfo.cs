/*
 * Read-only snapshot of the same unit data as EmpresaDadosAdicionais, built from a row a caller
 * has already positioned in a SafeDataReader. Get calls the private constructor, which reads each
 * column by name into fields. The class has no setters, no validation and no database access of
 * its own.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Empresas.DadosAdicionais
{
    [Serializable]
    public class EmpresaDadosAdicionaisViewChildInfo : ReadOnlyBase<EmpresaDadosAdicionaisViewChildInfo>
    {
        #region Business Properties

        private Guid _unidadeOrganizacionalId = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid UnidadeOrganizacionalId
        {
            get { return _unidadeOrganizacionalId; }
        }

        /// <summary>
        /// SmartDate(true) makes an empty date act as DateTime.MinValue. FetchObject passes that
        /// flag on, so a null column stays an empty date.
        /// </summary>
        private SmartDate _explosimetroUltimaCalibracao = new SmartDate(true);
        public DateTime ExplosimetroUltimaCalibracao
        {
            get { return _explosimetroUltimaCalibracao.Date; }
        }

        public string ExplosimetroUltimaCalibracaoString
        {
            get { return _explosimetroUltimaCalibracao.Text; }
        }

        private string _oximetro = string.Empty;
        public string Oximetro
        {
            get { return _oximetro; }
        }

        private SmartDate _oximetroUltimaCalibracao = new SmartDate(true);
        public DateTime OximetroUltimaCalibracao
        {
            get { return _oximetroUltimaCalibracao.Date; }
        }

        public string OximetroUltimaCalibracaoString
        {
            get { return _oximetroUltimaCalibracao.Text; }
        }

        private string _detectorGases = string.Empty;
        public string DetectorGases
        {
            get { return _detectorGases; }
        }

        private SmartDate _detectorGasesUltimaCalibracao = new SmartDate(true);
        public DateTime DetectorGasesUltimaCalibracao
        {
            get { return _detectorGasesUltimaCalibracao.Date; }
        }

        public string DetectorGasesUltimaCalibracaoString
        {
            get { return _detectorGasesUltimaCalibracao.Text; }
        }

        private string _caldeira = string.Empty;
        public string Caldeira
        {
            get { return _caldeira; }
        }

        private SmartDate _ultimaComunicacaoDataHora = new SmartDate(true);
        public DateTime UltimaComunicacaoDataHora
        {
            get { return _ultimaComunicacaoDataHora.Date; }
        }

        /// <summary>
        /// Unlike the editable class, this class also exposes the last communication time as text.
        /// </summary>
        public string UltimaComunicacaoDataHoraString
        {
            get { return _ultimaComunicacaoDataHora.Text; }
        }

        private Guid _ultimaComunicacaoId = Guid.Empty;
        public Guid UltimaComunicacaoId
        {
            get { return _ultimaComunicacaoId; }
        }

        private string _explosimetro = string.Empty;
        public string Explosimetro
        {
            get { return _explosimetro; }
        }

        /// <summary>
        /// Returns the value identifying this object.
        /// </summary>
        protected override object GetIdValue()
        {
            // CSLA identity and equality use the unit id.
            return _unidadeOrganizacionalId;
        }

        #endregion

        #region Data Access & Factory Methods

        /// <summary>
        /// Reads only the reader's current row and never calls Read, so the caller advances the
        /// reader before each call.
        /// </summary>
        internal static EmpresaDadosAdicionaisViewChildInfo Get(SafeDataReader dr)
        {
            return new EmpresaDadosAdicionaisViewChildInfo(dr);
        }

        private EmpresaDadosAdicionaisViewChildInfo(SafeDataReader dr)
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
                // Columns are read by name, so their order does not matter. Any failure, such as a
                // missing column, is wrapped in DataReaderException.
                _unidadeOrganizacionalId = dr.GetGuid("UnidadeOrganizacionalId");
                _explosimetroUltimaCalibracao = dr.GetSmartDate("ExplosimetroUltimaCalibracao", _explosimetroUltimaCalibracao.EmptyIsMin, System.DateTimeKind.Local);
                _oximetro = dr.GetString("Oximetro");
                _oximetroUltimaCalibracao = dr.GetSmartDate("OximetroUltimaCalibracao", _oximetroUltimaCalibracao.EmptyIsMin, System.DateTimeKind.Local);
                _detectorGases = dr.GetString("DetectorGases");
                _detectorGasesUltimaCalibracao = dr.GetSmartDate("DetectorGasesUltimaCalibracao", _detectorGasesUltimaCalibracao.EmptyIsMin, System.DateTimeKind.Local);
                _caldeira = dr.GetString("Caldeira");
                _ultimaComunicacaoDataHora = dr.GetSmartDate("UltimaComunicacaoDataHora", _ultimaComunicacaoDataHora.EmptyIsMin, System.DateTimeKind.Local);
                _ultimaComunicacaoId = dr.GetGuid("UltimaComunicacaoId");
                _explosimetro = dr.GetString("Explosimetro");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Does nothing. Fetch calls it after FetchObject with the same reader.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}
