/*
 * Holds one read-only film control row for display and is built in one of two ways.
 * Get(SafeDataReader) copies the current row of the view into the record fields through Fetch and
 * FetchObject. The other Get receives a precomputed range, such as those assembled by
 * ControleFilmeViewListInfo.ProcessarConsulta. It fills only the range fields plus inspector,
 * reason and entry date, leaving Id, Numero, NumeroPoses and Estado at their default values.
 */
#region Diretivas Using

using System;
using System.Text;
using Csla;
using OtimizaCsla;
using Csla.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using Csla.Validation;



#endregion

namespace SIVPP.Library.Controle.ControleFilme
{
    using System;
    using Csla;
    using Csla.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// ControleFilmeViewInfo (somente leitura).<br/>
    /// Descrição: Este é o objeto ControleFilmeViewInfo gerado pelo gerador de objetos.<br/>
    /// </summary>
    [Serializable]
    public class ControleFilmeViewChildInfo : ReadOnlyBase<ControleFilmeViewChildInfo>
    {
        #region Business Properties and Methods

        // define os campos
        System.Guid _id = System.Guid.Empty;
        System.Guid _principal_EmpresasId = System.Guid.Empty;
        string _numero = string.Empty;
        int _numeroPoses;
        /// <summary>
        /// Created with emptyIsMin true, so an empty date reads as DateTime.MinValue through
        /// DataEntrada and as empty text through DataEntradaString.
        /// </summary>
        SmartDate _dataEntrada = new SmartDate(true);
        /// <summary>
        /// Holds the enum value; EstadoCodigo and EstadoValor translate it through
        /// StatusControleListValue on every read.
        /// </summary>
        StatusControleEnum _estado;
        System.Guid _sIVPP_ResponsaveisInspecaoId = System.Guid.Empty;
        string _motivo = string.Empty;
        string _inspetor = string.Empty;

        /// <summary>
        /// These range fields are filled only by the range constructor; objects read from the
        /// database keep them empty or zero.
        /// </summary>
        string _numeroInicial = string.Empty;
        string _numeroFinal = string.Empty;
        /// <summary>
        /// Holds whatever text the range factory passes. ProcessarConsulta passes the enum member
        /// name from ToString, not the code.
        /// </summary>
        string _estadoString = string.Empty;
        int _numeroPoseInicial = 0;
        int _numeroPoseFinal = 0;

        /// <summary>
        /// Obtém o Id do ControleFilmeViewInfo.
        /// </summary>
        [DataObjectField(true, false)]
        public System.Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Obtém a Principal_Empresa do ControleFilmeViewInfo.
        /// </summary>
        public System.Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        /// <summary>
        /// Obtém o Numero do ControleFilmeViewInfo.
        /// </summary>
        public string Numero
        {
            get { return _numero; }
        }

        /// <summary>
        /// Obtém o DataEntrada do ControleFilmeViewInfo.
        /// </summary>
        public DateTime DataEntrada
        {
            get { return _dataEntrada.Date; }
        }

        /// <summary>
        /// Text form of the same date; it is empty when the column held no date.
        /// </summary>
        public string DataEntradaString
        {
            get { return _dataEntrada.Text; }
        }

        /// <summary>
        /// Obtém o numeroPoses do ControleFilmeViewInfo.
        /// </summary>
        public int NumeroPoses
        {
            get { return _numeroPoses; }
        }

        /// <summary>
        /// Obtém o Estado do ControleFilmeViewInfo.
        /// Pendente = P, Disponível = D, Utilizado = U, Contaminado = C, Trmido = T, Saida CT = A, Retorno CT = R.
        /// </summary>
        public StatusControleEnum Estado
        {
            get { return _estado; }
        }

        /// <summary>
        /// Obtém o Código do Estado do ControleFilmeViewInfo.
        /// </summary>
        public string EstadoCodigo
        {
            get { return StatusControleListValue.GetCodigo(_estado); }
        }

        /// <summary>
        /// Obtém o Valor do Estado do ControleFilmeViewInfo.
        /// </summary>
        public string EstadoValor
        {
            get { return StatusControleListValue.GetValor(_estado); }
        }

        /// <summary>
        /// Obtém o Inspetor Responsável do ControleFilmeViewInfo.
        /// </summary>
        public System.Guid SIVPP_ResponsaveisInspecaoId
        {
            get { return _sIVPP_ResponsaveisInspecaoId; }
        }

        /// <summary>
        /// Obtém o Motivo do ControleFilmeViewInfo.
        /// </summary>
        public string Motivo
        {
            get { return _motivo; }
        }

        /// <summary>
        /// Obtém o Inspetor do ControleFilmeViewInfo.
        /// </summary>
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

        public int NumeroPoseInicial
        {
            get { return _numeroPoseInicial; }
        }

        public int NumeroPoseFinal
        {
            get { return _numeroPoseFinal; }
        }


        #endregion

        #region Chave Primária

        /// <summary>
        /// Retorna Id como o valor da chave primária.
        /// </summary>
        protected override object GetIdValue()
        {
            // Range objects never set _id, so each of them returns Guid.Empty here.
            return _id;
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Expects the reader to be already positioned on a row by Read. The object copies that row
        /// and keeps no reference to the reader.
        /// </summary>
        internal static ControleFilmeViewChildInfo Get(SafeDataReader dr)
        {
            return new ControleFilmeViewChildInfo(dr);
        }

        /// <summary>
        /// Builds a summary object for a run of consecutive poses. numeroInicial and numeroFinal
        /// are the film numbers at the start and end of the run, and the pose arguments are its
        /// bounds.
        /// </summary>
        internal static ControleFilmeViewChildInfo Get(string numeroInicial, string numeroFinal, string estado, string inspetor, System.Guid inspetorId, int numeroPoseInicial, int numeroPoseFinal, string motivo, DateTime dataEntrada)
        {
            return new ControleFilmeViewChildInfo(numeroInicial, numeroFinal, estado, inspetor, inspetorId, numeroPoseInicial, numeroPoseFinal, motivo, dataEntrada);
        }

        private ControleFilmeViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private ControleFilmeViewChildInfo(string numeroInicial, string numeroFinal, string estado, string inspetor, System.Guid inspetorId, int numeroPoseInicial, int numeroPoseFinal, string motivo, DateTime dataEntrada)
        {
            _numeroInicial = numeroInicial;
            _numeroFinal = numeroFinal;
            _estadoString = estado;
            _inspetor = inspetor;
            _sIVPP_ResponsaveisInspecaoId = inspetorId;
            _numeroPoseInicial = numeroPoseInicial;
            _numeroPoseFinal = numeroPoseFinal;
            _motivo = motivo;
            // Assigned through the SmartDate Date property, so the field keeps the emptyIsMin
            // setting it was created with.
            _dataEntrada.Date = dataEntrada;
        }
        #endregion

        #region Métodos de Encapsulamento de Dados

        private void Fetch(SafeDataReader dr)
        {
            // FetchObject reads the columns and FetchChildren reads nothing, so Fetch fills only
            // this object's own fields.
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _numero = dr.GetString("Numero");
                // A null DataEntrada column becomes an empty SmartDate that uses the field's own
                // EmptyIsMin setting, and the date is read as local time.
                _dataEntrada = dr.GetSmartDate("DataEntrada", _dataEntrada.EmptyIsMin, DateTimeKind.Local);
                _numeroPoses = dr.GetInt32("NumeroPoses");
                // Estado arrives as a code string and is mapped to the enum by
                // StatusControleListValue.GetEnum.
                _estado = StatusControleListValue.GetEnum(dr.GetString("Estado"));
                _sIVPP_ResponsaveisInspecaoId = dr.GetGuid("SIVPP_ResponsaveisInspecaoId");
                _motivo = dr.GetString("Motivo");
                _inspetor = dr.GetString("Inspetor");
            }
            catch (Exception ex)
            {
                // Any failure while reading a column, such as a missing column or a mismatched
                // type, is rethrown wrapped in DataReaderException.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {

        }
        #endregion

    }
}
