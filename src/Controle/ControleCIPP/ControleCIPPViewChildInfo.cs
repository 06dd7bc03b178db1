using System;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;

namespace SIVPP.Library.Controle.ControleCIPP
{
	[Serializable]
	public class ControleCIPPViewChildInfo : ReadOnlyBase<ControleCIPPViewChildInfo>
	{
		#region Propriedades.
		
		Guid _id = Guid.Empty;
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}
		
		Guid _principal_EmpresasId = Guid.Empty;
		public Guid Principal_EmpresasId
		{
			get { return _principal_EmpresasId; }
		}
		
		string _numero = string.Empty;
		public string Numero
		{
			get { return _numero; }
		}
		
		int _numeroSequencial = 0;
		public int NumeroSequencial
		{
			get { return _numeroSequencial; }
		}
		
		SmartDate _dataEntrada = new SmartDate(true);
		public DateTime DataEntrada
		{
			get { return _dataEntrada.Date; }
		}
		public string DataEntradaString
		{
			get { return _dataEntrada.Text; }
		}
		
		StatusControleEnum _estado;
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
		
		string _motivo = string.Empty;
		public string Motivo
		{
			get { return _motivo; }
		}
		
		Guid _sIVPP_ResponsaveisInspecaoId = Guid.Empty;
		public Guid SIVPP_ResponsaveisInspecaoId
		{
			get { return _sIVPP_ResponsaveisInspecaoId; }
		}
		
		string _inspetor = string.Empty;
		public string Inspetor
		{
			get { return _inspetor; }
		}

        String _numeroInicial = "0";
        public String NumeroInicial
        {
            get { return _numeroInicial.ToString().PadLeft(6, '0'); }
        }

        String _numeroFinal = "0";
        public String NumeroFinal
        {
            get { return _numeroFinal.ToString().PadLeft(6, '0'); }
        }

        string _estadoString = string.Empty;
        public String EstadoString
        {
            get { return _estadoString; }
        }
		
		#endregion
		
		#region Métodos.
		
		protected override object GetIdValue()
		{
			return _id;
		}
		
		#endregion
		
		#region Criação do Objeto Child.
		
		// Criando uma nova instância deste objeto apartir de um datareader.
		// Somente o pai irá ter acesso pois o scopo é internal.
		internal static ControleCIPPViewChildInfo Get(SafeDataReader dr)
		{
			return new ControleCIPPViewChildInfo(dr);
		} // Get()

        internal static ControleCIPPViewChildInfo Get(String numeroInicial, String numeroFinal, String estado, String inspetor, Guid inspetorId, String motivo, String dataEntrada)
        {
            return new ControleCIPPViewChildInfo(numeroInicial, numeroFinal, estado, inspetor, inspetorId, motivo, dataEntrada);
        }
		// Construtor privado que será chamado apartir do método Get(SafeDataReader).
		private ControleCIPPViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		} // ControleCIPPViewChildInfo(SafeDataReader dr)

        private ControleCIPPViewChildInfo(String numeroInicial, String numeroFinal, String estado, String inspetor, Guid inspetorId, String motivo, String dataEntrada)
        {
            _id = Guid.NewGuid();
            _numeroInicial = numeroInicial;
            _numeroFinal = numeroFinal;
            _estadoString = estado;
            _inspetor = inspetor;
            _sIVPP_ResponsaveisInspecaoId = inspetorId;
            _motivo = motivo;
            _dataEntrada.Date = SmartDate.StringToDate(dataEntrada);
        }
		
		// Carrega o objeto com os dados vindo do datareader.
		private void Fetch(SafeDataReader dr)
		{
			FetchObject(dr);
			FetchChildren(dr);
		} // Fetch(SafeDataReader dr)
		
		// Método para atribuir os valores lidos no datareader para as propedades do objeto.
		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				_id = dr.GetGuid("Id");
				_principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
				_numero = dr.GetString("Numero");
				_numeroSequencial = dr.GetInt32("NumeroSequencial");
				_dataEntrada = dr.GetSmartDate("DataEntrada", _dataEntrada.EmptyIsMin, DateTimeKind.Local);
				_estado = StatusControleListValue.GetEnum(dr.GetString("Estado"));
				_motivo = dr.GetString("Motivo");
				_sIVPP_ResponsaveisInspecaoId = dr.GetGuid("SIVPP_ResponsaveisInspecaoId");
				_inspetor = dr.GetString("Inspetor");
			}
			catch (Exception exc)
			{
				throw new Csla.DataReaderException(exc);
			}
		} // FetchObject(SafeDataReader dr)
		
		// Método para encontrar os objetos filhos da entidade de classe e carregar os mesmos.
		// Eventualmente este objeto pode ter campos em outras tabelas como uma tabela de um relacionamento 1 para 1.
		private void FetchChildren(SafeDataReader dr)
		{
		} // FetchChildren(SafeDataReader dr)
		
		#endregion
	}
}
