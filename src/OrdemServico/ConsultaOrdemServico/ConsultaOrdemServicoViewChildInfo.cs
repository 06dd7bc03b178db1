using System;

#if !NETFX_CORE
using System.ComponentModel;
#endif
using Csla;
using Csla.Data;

namespace SIVPP.Library.OrdemServico.ConsultaOrdemServico
{
#if !NETFX_CORE
	[Serializable()]
#endif
	public class ConsultaOrdemServicoViewChildInfo : ReadOnlyBase<ConsultaOrdemServicoViewChildInfo>
	{
		#region Business Properties

		private Guid _id = Guid.Empty;
		/// <summary>
		/// Get the Id value
		/// </summary>
#if !NETFX_CORE
		[System.ComponentModel.DataObjectField(true, false)]
#endif
		public Guid Id
		{
			get
			{
				return _id;
			}
		}

		private Guid _principal_EmpresasId = Guid.Empty;
		/// <summary>
		/// Get the Principal_EmpresasId value
		/// </summary>
		public Guid Principal_EmpresasId
		{
			get
			{
				return _principal_EmpresasId;
			}
		}

		private Guid _principal_GruposGerenciaisId = Guid.Empty;
		/// <summary>
		/// Get the Principal_GruposGerenciaisId value
		/// </summary>
		public Guid Principal_GruposGerenciaisId
		{
			get
			{
				return _principal_GruposGerenciaisId;
			}
		}

		private Guid _principal_ContatosContratanteId = Guid.Empty;
		/// <summary>
		/// Get the Principal_ContatosContratanteId value
		/// </summary>
		public Guid Principal_ContatosContratanteId
		{
			get
			{
				return _principal_ContatosContratanteId;
			}
		}

		private Guid _principal_ContatosProprietarioId = Guid.Empty;
		/// <summary>
		/// Get the Principal_ContatosProprietarioId value
		/// </summary>
		public Guid Principal_ContatosProprietarioId
		{
			get
			{
				return _principal_ContatosProprietarioId;
			}
		}

		private Guid _principal_ContatosCondutorId = Guid.Empty;
		/// <summary>
		/// Get the Principal_ContatosCondutorId value
		/// </summary>
		public Guid Principal_ContatosCondutorId
		{
			get
			{
				return _principal_ContatosCondutorId;
			}
		}

		private Guid _sivpp_IndicacoesId = Guid.Empty;
		/// <summary>
		/// Get the SIVPP_IndicacoesId value
		/// </summary>
		public Guid SIVPP_IndicacoesId
		{
			get
			{
				return _sivpp_IndicacoesId;
			}
		}

		private string _placa = string.Empty;
		/// <summary>
		/// Get the Placa value
		/// </summary>
		public string Placa
		{
			get
			{
				return _placa;
			}
		}

		private string _chassi = string.Empty;
		/// <summary>
		/// Get the Chassi value
		/// </summary>
		public string Chassi
		{
			get
			{
				return _chassi;
			}
		}

		private SmartDate _dataAbertura = new SmartDate(true);
		/// <summary>
		/// Get the DataAbertura value
		/// </summary>
		public DateTime DataAbertura
		{
			get
			{
				return _dataAbertura.Date;
			}
		}

		public string DataAberturaString
		{
			get
			{
				return _dataAbertura.Text;
			}
		}

		private SmartDate _dataRetorno = new SmartDate(true);
		/// <summary>
		/// Get the DataRetorno value
		/// </summary>
		public DateTime DataRetorno
		{
			get
			{
				return _dataRetorno.Date;
			}
		}

		public string DataRetornoString
		{
			get
			{
				return _dataRetorno.Text;
			}
		}

		private string _situacao = string.Empty;
		/// <summary>
		/// Get the Situacao value
		/// </summary>
		public string Situacao
		{
			get
			{
				return _situacao;
			}
		}

		private string _contratanteReferencia = string.Empty;
		/// <summary>
		/// Get the ContratanteReferencia value
		/// </summary>
		public string ContratanteReferencia
		{
			get
			{
				return _contratanteReferencia;
			}
		}

		private int _numeroSequencialOs;
		/// <summary>
		/// Get the NumeroSequencialOs value
		/// </summary>
		public int NumeroSequencialOs
		{
			get
			{
				return _numeroSequencialOs;
			}
		}

		private string _numeroOs = string.Empty;
		/// <summary>
		/// Get the NumeroOs value
		/// </summary>
		public string NumeroOs
		{
			get
			{
				return _numeroOs;
			}
		}

		private string _cpfCnpj = string.Empty;
		/// <summary>
		/// Get the CpfCnpj value
		/// </summary>
		public string CpfCnpj
		{
			get
			{
				return _cpfCnpj;
			}
		}

		private string _contratante = string.Empty;
		/// <summary>
		/// Get the Contratante value
		/// </summary>
		public string Contratante
		{
			get
			{
				return _contratante;
			}
		}

		private string _numeroEquipamento = string.Empty;
		/// <summary>
		/// Get the NumeroEquipamento value
		/// </summary>
		public string NumeroEquipamento
		{
			get
			{
				return _numeroEquipamento;
			}
		}

		private string _proprietarioNome = string.Empty;
		/// <summary>
		/// Get the ProprietarioNome value
		/// </summary>
		public string ProprietarioNome
		{
			get
			{
				return _proprietarioNome;
			}
		}

		private string _ordemServicoConcluidaUsuarioNome = string.Empty;
		/// <summary>
		/// Get the OrdemServicoConcluidaUsuarioNome value
		/// </summary>
		public string OrdemServicoConcluidaUsuarioNome
		{
			get
			{
				return _ordemServicoConcluidaUsuarioNome;
			}
		}

		private string _contratanteLogadouro = string.Empty;
		/// <summary>
		/// Get the ContratanteLogadouro value
		/// </summary>
		public string ContratanteLogadouro
		{
			get
			{
				return _contratanteLogadouro;
			}
		}

		private string _contratanteNumero = string.Empty;
		/// <summary>
		/// Get the ContratanteNumero value
		/// </summary>
		public string ContratanteNumero
		{
			get
			{
				return _contratanteNumero;
			}
		}

		private string _contratanteComplemento = string.Empty;
		/// <summary>
		/// Get the ContratanteComplemento value
		/// </summary>
		public string ContratanteComplemento
		{
			get
			{
				return _contratanteComplemento;
			}
		}

		private string _contratanteCEP = string.Empty;
		/// <summary>
		/// Get the ContratanteCEP value
		/// </summary>
		public string ContratanteCEP
		{
			get
			{
				return _contratanteCEP;
			}
		}

		private string _contratanteBairro = string.Empty;
		/// <summary>
		/// Get the ContratanteBairro value
		/// </summary>
		public string ContratanteBairro
		{
			get
			{
				return _contratanteBairro;
			}
		}

		private string _contratanteMunicipio = string.Empty;
		/// <summary>
		/// Get the ContratanteMunicipio value
		/// </summary>
		public string ContratanteMunicipio
		{
			get
			{
				return _contratanteMunicipio;
			}
		}

		private string _contratanteUF = string.Empty;
		/// <summary>
		/// Get the ContratanteUF value
		/// </summary>
		public string ContratanteUF
		{
			get
			{
				return _contratanteUF;
			}
		}

		private string _contratanteTelefone1DDD = string.Empty;
		/// <summary>
		/// Get the ContratanteTelefone1DDD value
		/// </summary>
		public string ContratanteTelefone1DDD
		{
			get
			{
				return _contratanteTelefone1DDD;
			}
		}

		private string _contratanteTelefone1 = string.Empty;
		/// <summary>
		/// Get the ContratanteTelefone1 value
		/// </summary>
		public string ContratanteTelefone1
		{
			get
			{
				return _contratanteTelefone1;
			}
		}

		private string _numeroCIPP = string.Empty;
		/// <summary>
		/// Get the NumeroCIPP value
		/// </summary>
		public string NumeroCIPP
		{
			get
			{
				return _numeroCIPP;
			}
		}

		private string _numeroCIV = string.Empty;
		/// <summary>
		/// Get the NumeroCIV value
		/// </summary>
		public string NumeroCIV
		{
			get
			{
				return _numeroCIV;
			}
		}

		protected override object GetIdValue()
		{
			return _id;
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Returns a ConsultaOrdemServicoViewChildInfo object from the current data source row.
		/// </summary>
		/// <param name="dr">The SafeDataReader containing the data to load.</param>
		internal static ConsultaOrdemServicoViewChildInfo Get(SafeDataReader dr)
		{
			return new ConsultaOrdemServicoViewChildInfo(dr);
		}

		/// <summary>
		/// Private constructor.
		/// </summary>
		private ConsultaOrdemServicoViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		#endregion

		#region Data Access

		/// <summary>
		/// Retrieves the object from the data source row.
		/// </summary>
		/// <remarks>Call FetchObject and FetchChildren for each child object.</remarks>
		private void Fetch(SafeDataReader dr)
		{
			FetchObject(dr);
			FetchChildren(dr);
		}

		/// <summary>
		/// Retrieves the object from the data source row.
		/// </summary>
		/// <remarks>Columns are obtained by name rather than index for greater flexibility.</remarks>
		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				_id = dr.GetGuid("Id");
				_principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
				_principal_GruposGerenciaisId = dr.GetGuid("Principal_GruposGerenciaisId");
				_principal_ContatosContratanteId = dr.GetGuid("Principal_ContatosContratanteId");
				_principal_ContatosProprietarioId = dr.GetGuid("Principal_ContatosProprietarioId");
				_principal_ContatosCondutorId = dr.GetGuid("Principal_ContatosCondutorId");
				_sivpp_IndicacoesId = dr.GetGuid("SIVPP_IndicacoesId");
				_placa = dr.GetString("Placa");
				_chassi = dr.GetString("Chassi");
				_dataAbertura = dr.GetSmartDate("DataAbertura", _dataAbertura.EmptyIsMin, System.DateTimeKind.Local); 
				_dataRetorno = dr.GetSmartDate("DataRetorno", _dataRetorno.EmptyIsMin, System.DateTimeKind.Local); 
				_situacao = dr.GetString("Situacao");
				_contratanteReferencia = dr.GetString("ContratanteReferencia");
				_numeroSequencialOs = dr.GetInt32("NumeroSequencialOs");
				_numeroOs = dr.GetString("NumeroOs");
				_cpfCnpj = dr.GetString("CpfCnpj");
				_contratante = dr.GetString("Contratante");
				_numeroEquipamento = dr.GetString("NumeroEquipamento");
				_proprietarioNome = dr.GetString("ProprietarioNome");
				_ordemServicoConcluidaUsuarioNome = dr.GetString("OrdemServicoConcluidaUsuarioNome");
				_contratanteLogadouro = dr.GetString("ContratanteLogadouro");
				_contratanteNumero = dr.GetString("ContratanteNumero");
				_contratanteComplemento = dr.GetString("ContratanteComplemento");
				_contratanteCEP = dr.GetString("ContratanteCEP");
				_contratanteBairro = dr.GetString("ContratanteBairro");
				_contratanteMunicipio = dr.GetString("ContratanteMunicipio");
				_contratanteUF = dr.GetString("ContratanteUF");
				_contratanteTelefone1DDD = dr.GetString("ContratanteTelefone1DDD");
				_contratanteTelefone1 = dr.GetString("ContratanteTelefone1");
				_numeroCIPP = dr.GetString("NumeroCIPP");
				_numeroCIV = dr.GetString("NumeroCIV");
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

		/// <summary>
		/// Retrieves the child objects from the data source row.
		/// </summary>
		private void FetchChildren(SafeDataReader dr)
		{
		}


		#endregion
	}
}
