/*
 * Holds a read-only snapshot of one deletion history record. It is built only from a
 * SafeDataReader row through the internal Get, because its constructor is private and has no other
 * caller. It carries the same columns as the editable record but has no setters, rules or save
 * path.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Data;

using System.Text;


namespace SIVPP.Library.RegistrosExclusaoArquivoDeVideo
{
    [Serializable()]
    public class RegistroExclusaoArquivosDeVideoHistoricoViewChildInfo : ReadOnlyBase<RegistroExclusaoArquivosDeVideoHistoricoViewChildInfo>
    {
        #region Atributos

        private Guid _id = Guid.Empty;
        private string _caminhoArquivo = string.Empty;
        private string _nomeArquivo = string.Empty;
        /// <summary>
        /// SmartDate(true) makes an empty date count as the minimum. FetchObject passes this
        /// EmptyIsMin setting on, so a null DataExclusao column reads as an empty date whose
        /// DataExclusaoString is empty.
        /// </summary>
        private SmartDate _dataExclusao = new SmartDate(true);
        private Guid _empresaId = Guid.Empty;

        #endregion

        #region Propriedades

        [DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        public string CaminhoArquivo
        {
            get
            {
                return _caminhoArquivo;
            }
        }

        public string NomeArquivo
        {
            get
            {
                return _nomeArquivo;
            }
        }

        public DateTime DataExclusao
        {
            get
            {
                return _dataExclusao.Date;
            }
        }

        public string DataExclusaoString
        {
            get
            {
                return _dataExclusao.Text;
            }
        }

        public Guid EmpresaId
        {
            get
            {
                return _empresaId;
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// CSLA uses the record key as this object's identity for equality.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Expects the reader to be already positioned on a row. Only column values are read, so
        /// the reader is neither advanced nor closed here.
        /// </summary>
        internal static RegistroExclusaoArquivosDeVideoHistoricoViewChildInfo Get(SafeDataReader dr)
        {
                return new RegistroExclusaoArquivosDeVideoHistoricoViewChildInfo(dr);
        }
        #endregion

        #region Constructor

        private RegistroExclusaoArquivosDeVideoHistoricoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Fetch

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // These column names must match the query that feeds the reader. Any read failure
            // surfaces as DataReaderException wrapping the original exception.
            try
            {
                _id = dr.GetGuid("Id");
                _caminhoArquivo = dr.GetString("CaminhoArquivo");
                _nomeArquivo = dr.GetString("NomeArquivo");
                _dataExclusao = dr.GetSmartDate("DataExclusao", _dataExclusao.EmptyIsMin, DateTimeKind.Local);
                _empresaId = dr.GetGuid("EmpresaId");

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
