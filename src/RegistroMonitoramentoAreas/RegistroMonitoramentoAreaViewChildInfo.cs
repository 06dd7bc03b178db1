/*
 * Holds a read-only snapshot of one monitoring-area run record. It is built through the internal
 * Get factory from a SafeDataReader row that the caller has already positioned. The private
 * constructor calls Fetch, which copies each column into a field, and nothing here writes back to
 * the database.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.RegistroMonitoramentoAreas
{
    [Serializable()]
    public class RegistroMonitoramentoAreaViewChildInfo : ReadOnlyBase<RegistroMonitoramentoAreaViewChildInfo>
    {
        #region Variáveis de controle de estado

        /// <summary>
        /// Stays Guid.Empty until a row is loaded.
        /// </summary>
        private Guid _id = Guid.Empty;
        /// <summary>
        /// Starts as an empty date with EmptyIsMin set. FetchObject passes that flag on, so a null
        /// column yields an empty date whose Text is an empty string.
        /// </summary>
        private SmartDate _dataHoraInicio = new SmartDate(true);
        private SmartDate _dataHoraFinalizacao = new SmartDate(true);
        private string _nomeMaquinaExecucao = string.Empty;
        private string _versaoAplicacaoExecucao = string.Empty;
        private string _versaoModuloSIVPPExecucao = string.Empty;
        private string _tempoGastoVerificacao = string.Empty;
        private Guid _empresaId = Guid.Empty;

		#endregion

        [System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
        {
            get { return _id; }
        }

		public DateTime DataHoraInicio
		{
            get { return _dataHoraInicio.Date; }
		}

		public string DataHoraInicioString
		{
            get { return _dataHoraInicio.Text; }
		}

		public DateTime DataHoraFinalizacao
		{
            get { return _dataHoraFinalizacao.Date; }
		}

		public string DataHoraFinalizacaoString
		{
            get { return _dataHoraFinalizacao.Text; }
		}

		public string NomeMaquinaExecucao
		{
			get { return _nomeMaquinaExecucao; }
		}

		public string VersaoAplicacaoExecucao
		{
			get { return _versaoAplicacaoExecucao; }
		}

		public string VersaoModuloSIVPPExecucao
		{
			get { return _versaoModuloSIVPPExecucao; }
		}

		public string TempoGastoVerificacao
		{
			get { return _tempoGastoVerificacao; }
		}

		public Guid EmpresaId
		{
			get { return _empresaId; }
		}

		/// <summary>
		/// Object identity and equality in CSLA are based on the loaded Id.
		/// </summary>
		protected override object GetIdValue()
        {
            return _id;
        }

        internal static RegistroMonitoramentoAreaViewChildInfo Get(SafeDataReader dr)
        {
            return new RegistroMonitoramentoAreaViewChildInfo(dr);
        }

        private RegistroMonitoramentoAreaViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Any reader error is wrapped in DataReaderException. Unlike the editable class, no
        /// validation runs after loading.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _dataHoraInicio = dr.GetSmartDate("DataHoraInicio", _dataHoraInicio.EmptyIsMin, DateTimeKind.Local);
                _dataHoraFinalizacao = dr.GetSmartDate("DataHoraFinalizacao", _dataHoraFinalizacao.EmptyIsMin, DateTimeKind.Local);
                _nomeMaquinaExecucao = dr.GetString("NomeMaquinaExecucao");
                _versaoAplicacaoExecucao = dr.GetString("VersaoAplicacaoExecucao");
                _versaoModuloSIVPPExecucao = dr.GetString("VersaoModuloSIVPPExecucao");
                _tempoGastoVerificacao = dr.GetString("TempoGastoVerificacao");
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
    }
}
