using System;
using System.Text;
using Csla;
using Csla.Data;
using TalberiaCsla;

namespace SIVPP.Library.Controle.ControleCIV
{
    /// <summary>
    /// Classe que representa um objeto da View SIVPP_ControlesCIV_View.
    /// Esta Classe é somente leitura não possui transactional methods
    /// </summary>
    [Serializable()]
    public class ControleCIVViewChildInfo : Csla.ReadOnlyBase<ControleCIVViewChildInfo>
    {
        #region Mapeamentos para occursObject

        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private string _numero = string.Empty;
        private int _numeroSequencial = 0;
        private SmartDate _dataEntrada = new SmartDate(true);
        private StatusControleEnum _estado = StatusControleEnum.ND;
        private Guid _sIVPP_ResponsaveisInspecaoId = Guid.Empty;
        private string _motivo = string.Empty;
        private string _inspetor = string.Empty;

        #endregion

        #region Mapeamentos para propriedades

        /// <summary>
        /// Retorna a identidade única da classe ControleCIVViewChildInfo.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Retorna a identidade única da classe Principal.Principal_Empresas que corresponde a empresa do sistema proprietária do registro.
        /// </summary>
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        /// <summary>
        /// Retorna o número do CIV.
        /// </summary>
        public string Numero
        {
            get { return _numero; }
        }

        /// <summary>
        /// Retorna o número sequêncial do CIV.
        /// </summary>
        public int NumeroSequencial
        {
            get { return _numeroSequencial; }
        }

        /// <summary>
        /// Retorna a data de entrada do CIV.
        /// </summary>
        public DateTime DataEntrada
        {
            get { return _dataEntrada.Date; }
        }
        public string DataEntradaString
        {
            get { return _dataEntrada.Text; }
        }

        /// <summary>
        /// Retorna o estado do CIV no momento da obtenção do objeto.
        /// </summary>
        public StatusControleEnum Estado
        {
            get { return _estado; }
        }
        public string EstadoCodigo
        {
            get { return StatusControleListValue.GetCodigo(_estado); }
        }
        public string EstadoValor
        {
            get { return StatusControleListValue.GetValor(_estado); }
        }

        /// <summary>
        /// Retorna a identidade do inspetor através da tabela SIVPP.ResponsaveisInspecao.
        /// </summary>
        public Guid SIVPP_ResponsaveisInspecaoId
        {
            get { return _sIVPP_ResponsaveisInspecaoId; }
        }

        /// <summary>
        /// Retorna o motivo registrado para o CIV.
        /// </summary>
        public string Motivo
        {
            get { return _motivo; }
        }

        /// <summary>
        /// Retorna o inspetor do CIV.
        /// </summary>
        public string Inspetor
        {
            get { return _inspetor; }
        }

        private string _numeroInicial = "0";
        public string NumeroInicial
        {
            get { return _numeroInicial.ToString().PadLeft(6, '0'); }
        }

        private string _numeroFinal = "0";
        public string NumeroFinal
        {
            get { return _numeroFinal.ToString().PadLeft(6, '0'); }
        }
        
        private string _estadoString = string.Empty;
        public string EstadoString
        {
            get { return _estadoString; }
        }

        #endregion

        #region Construtores, Factory Methods e visões de Data Access

        #region Override base methods

        /// <summary>
        /// Faz override do método GetIdValue para retornar o valor da chave primária do objeto.
        /// </summary>
        /// <returns>Retorna o valor do identificador do objeto</returns>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static ControleCIVViewChildInfo Get(SafeDataReader dr)
        {
            return new ControleCIVViewChildInfo(dr);
        }

        /// <summary>
        /// Esse construtor deverá ser utilizado somente através dos métodos da classe ControleCIVViewListInfo.
        /// </summary>
        internal static ControleCIVViewChildInfo Get(string numeroInicial, string numeroFinal, string estado, string inspetor, Guid inspetorId, string dataEntrada, string motivo)
        {
            return new ControleCIVViewChildInfo(numeroInicial, numeroFinal, estado, inspetor, inspetorId, dataEntrada, motivo);
        }

        private ControleCIVViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private ControleCIVViewChildInfo(string numeroInicial, string numeroFinal, string estado, string inspetor, Guid inspetorId, string dataEntrada, string motivo)
        {
            this._id = Guid.NewGuid();
            this._numeroInicial = numeroInicial;
            this._numeroFinal = numeroFinal;
            this._estadoString = estado;
            this._inspetor = inspetor;
            this._sIVPP_ResponsaveisInspecaoId = inspetorId;
            this._dataEntrada.Date = Csla.SmartDate.StringToDate(dataEntrada);
            this._motivo = motivo;
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            //fetch do objeto pai
            FetchObject(dr);

            //Fetch Children Objects
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _numero = dr.GetString("Numero");
                _numeroSequencial = dr.GetInt32("NumeroSequencial");
                _dataEntrada = dr.GetSmartDate("DataEntrada", _dataEntrada.EmptyIsMin, System.DateTimeKind.Local);
                _estado = StatusControleListValue.GetEnum(dr.GetString("Estado"));
                _sIVPP_ResponsaveisInspecaoId = dr.GetGuid("SIVPP_ResponsaveisInspecaoId");
                _motivo = dr.GetString("Motivo");
                _inspetor = dr.GetString("Inspetor");                
            }
            catch (Exception ex)
            {
                // trata a exceção e converte para uma DataReaderException
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion

        #endregion
    }
}
