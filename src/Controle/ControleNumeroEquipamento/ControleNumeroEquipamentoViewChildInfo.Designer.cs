using System;
using Csla;
using Csla.Data;
using System.ComponentModel;

namespace SIVPP.Library.Controle.ControleNumeroEquipamento
{
    /// <summary>
    /// ControleNumeroEquipamentoViewChildInfo(read only child object).<br />
    /// This is a generated <see cref="ControleNumeroEquipamentoViewChildInfo"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is an item of <see cref="ControleNumeroEquipamentoViewListInfo"/> collection.
    /// </remarks>
    [Serializable()]
    public class ControleNumeroEquipamentoViewChildInfo : ReadOnlyBase<ControleNumeroEquipamentoViewChildInfo>
    {
        #region Business Properties and Methods

        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private string _numero = string.Empty;
        private SmartDate _dataEntrada = new SmartDate(true);
        private bool _sequencial;
        private StatusControleEnum _estado;
        private string _letraInicial = string.Empty;
        private int _numeroSequencial;
        private Guid _sIVPP_ResponsaveisInspecaoId = Guid.Empty;
        private string _motivo = string.Empty;
        private string _inspetor = string.Empty;
        private string _numeroInicial = string.Empty;
        private string _numeroFinal = string.Empty;
        private string _estadoString = string.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Id.
        /// </summary>
        /// <value>The Id.</value>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the Principal empresas id.
        /// </summary>
        /// <value>The Principal empresas id.</value>
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        /// <summary>
        /// Gets the Numero.
        /// </summary>
        /// <value>The Numero.</value>
        public string Numero
        {
            get { return _numero; }
        }

        /// <summary>
        /// Gets the Data de entrada.
        /// </summary>
        /// <value>The Data de entrada.</value>
        public DateTime DataEntrada
        {
            get { return _dataEntrada.Date; }
        }

        /// <summary>
        /// Gets the Data de entrada string.
        /// </summary>
        /// <value>The Data de entrada string.</value>
        public string DataEntradaString
        {
            get { return _dataEntrada.Text; }
        }

        /// <summary>
        /// Gets the Sequencial.
        /// </summary>
        /// <value>The Sequencial.</value>
        public Boolean Sequencial
        {
            get { return _sequencial; }
        }

        /// <summary>
        /// Gets the Estado.
        /// </summary>
        /// <value>The Estado.</value>
        public StatusControleEnum Estado
        {
            get { return _estado; }
        }

        /// <summary>
        /// Gets the Estado codigo.
        /// </summary>
        /// <value>The Estado codigo.</value>
        public string EstadoCodigo
        {
            get { return StatusControleListValue.GetCodigo(_estado); }
        }

        /// <summary>
        /// Gets the Estado valor.
        /// </summary>
        /// <value>The Estado valor.</value>
        public string EstadoValor
        {
            get { return StatusControleListValue.GetValor(_estado); }
        }

        /// <summary>
        /// Gets the Letra inicial.
        /// </summary>
        /// <value>The Letra inicial.</value>
        public string LetraInicial
        {
            get { return _letraInicial; }
        }

        /// <summary>
        /// Gets the Numero sequencial.
        /// </summary>
        /// <value>The Numero sequencial.</value>
        public Int32 NumeroSequencial
        {
            get { return _numeroSequencial; }
        }

        /// <summary>
        /// Gets the SIVPP_ Responsaveis inspecao id.
        /// </summary>
        /// <value>The SIVPP_ Responsaveis inspecao id.</value>
        public Guid SIVPP_ResponsaveisInspecaoId
        {
            get { return _sIVPP_ResponsaveisInspecaoId; }
        }

        /// <summary>
        /// Gets the Motivo.
        /// </summary>
        /// <value>The Motivo.</value>
        public string Motivo
        {
            get { return _motivo; }
        }

        /// <summary>
        /// Gets the Inspetor.
        /// </summary>
        /// <value>The Inspetor.</value>
        public string Inspetor
        {
            get { return _inspetor; }
        }

        public string NumeroInicial
        {
            get { return _numeroInicial; }
        }

        public string NumeroFinal
        {
            get { return _numeroFinal; }
        }

        public string EstadoString
        {
            get { return _estadoString; }
        }
        #endregion

        #region Factory Methods

        protected override object GetIdValue()
        {
            return _id;
        }

        internal static ControleNumeroEquipamentoViewChildInfo Get(SafeDataReader dr)
        {
            return new ControleNumeroEquipamentoViewChildInfo(dr);
        }

        internal static ControleNumeroEquipamentoViewChildInfo Get(string numeroInicial, string numeroFinal, string estado, string inspetor, Guid inspetorId, string motivo, DateTime dataEntrada, string letraInicial)
        {
            return new ControleNumeroEquipamentoViewChildInfo(numeroInicial, numeroFinal, estado, inspetor, inspetorId, motivo, dataEntrada, letraInicial);
        }

        #endregion

        #region Constructor

        private ControleNumeroEquipamentoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private ControleNumeroEquipamentoViewChildInfo(string numeroInicial, string numeroFinal, string estado, string inspetor, Guid inspetorId, string motivo, DateTime dataEntrada, string letraInicial)
        {
            _numeroInicial = numeroInicial;
            _numeroFinal = numeroFinal;
            _estadoString = estado;
            _inspetor = inspetor;
            _sIVPP_ResponsaveisInspecaoId = inspetorId;
            _motivo = motivo;
            _dataEntrada.Date = dataEntrada;
            _letraInicial = letraInicial;
        }

        #endregion

        #region Private methods

        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Loads properties from the current data reader row.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _numero = dr.GetString("Numero");
                _dataEntrada = dr.GetSmartDate("DataEntrada", _dataEntrada.EmptyIsMin, DateTimeKind.Local);
                _sequencial = dr.GetBoolean("Sequencial");
                _estado = StatusControleListValue.GetEnum(dr.GetString("Estado"));
                _letraInicial = dr.GetString("LetraInicial");
                _numeroSequencial = dr.GetInt32("NumeroSequencial");
                _sIVPP_ResponsaveisInspecaoId = dr.GetGuid("SIVPP_ResponsaveisInspecaoId");
                _motivo = dr.GetString("Motivo");
                _inspetor = dr.GetString("Inspetor");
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
