using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.CIPP
{
	[Serializable]
	public class CIPPSegundaViaViewChildInfo : ReadOnlyBase<CIPPSegundaViaViewChildInfo>
	{
		#region Business Methods
		private Guid _id = Guid.Empty;
		private Guid _principal_EmpresasId = Guid.Empty;
		private Guid _sIVPP_InspecaoId = Guid.Empty;
		private Guid _sivpp_OrdensServicoItensId = Guid.Empty;
		private Guid _sivpp_UsuariosId = Guid.Empty;
		private string _cippnumeroAntigo = string.Empty;
		private string _cippnovoNumero = string.Empty;
		private string _motivoReemissao = string.Empty;
		
		private SmartDate _dataAlteracao = new SmartDate(true);

		/// <summary>
		/// Gets the SIVPP_CIPPSegundasViasId value.
		/// </summary>
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		/// <summary>
		/// Gets the Principal_EmpresasId value.
		/// </summary>
		public Guid Principal_EmpresasId
		{
			get { return _principal_EmpresasId; }
		}

		/// <summary>
		/// Gets the SIVPP_InspecaoId value.
		/// </summary>
		public Guid SIVPP_InspecaoId
		{
			get { return _sIVPP_InspecaoId; }
		}

		/// <summary>
		/// Gets the SIVPP_OrdensServicoItensId value.
		/// </summary>
		public Guid SIVPP_OrdensServicoItensId
		{
			get { return _sivpp_OrdensServicoItensId; }
		}

		/// <summary>
		/// Gets the SIVPP_UsuariosId value.
		/// </summary>
		public Guid SIVPP_UsuariosId
		{
			get { return _sivpp_UsuariosId; }
		}

		/// <summary>
		/// Gets the CIPPNumeroAntigo value.
		/// </summary>
		public string CIPPNumeroAntigo
		{
			get { return _cippnumeroAntigo; }
		}

		/// <summary>
		/// Gets the CIPPNovoNumero value.
		/// </summary>
		public string CIPPNovoNumero
		{
			get { return _cippnovoNumero; }
		}

		/// <summary>
		/// Gets the MotivoReemissao value.
		/// </summary>
		public string MotivoReemissao
		{
			get { return _motivoReemissao; }
		}

		/// <summary>
		/// Gets the DataAlteracao value.
		/// </summary>
		public DateTime DataAlteracao
		{
			get { return _dataAlteracao.Date; }
		}

		/// <summary>
		/// Gets the DataAlteracao value.
		/// </summary>
		public string DataAlteracaoString
		{
			get { return _dataAlteracao.Text; }
		}

		protected override object GetIdValue()
		{
			return _id;
		}

		#endregion

		#region Factory Methods
		internal static CIPPSegundaViaViewChildInfo Get(SafeDataReader dr)
		{
			return new CIPPSegundaViaViewChildInfo(dr);
		}

		private CIPPSegundaViaViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}
		#endregion

		#region Data Access

		private void Fetch(SafeDataReader dr)
		{
			// Value properties
			FetchObject(dr);
			FetchChildren(dr);
		}

		private void FetchObject(SafeDataReader dr)
		{
			// Value properties
			try
			{
				_id = dr.GetGuid("Id");
				_principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
				_sIVPP_InspecaoId = dr.GetGuid("SIVPP_InspecaoId");
				_sivpp_OrdensServicoItensId = dr.GetGuid("SIVPP_OrdensServicoItensId");
				_sivpp_UsuariosId = dr.GetGuid("SIVPP_UsuariosId");
				_cippnumeroAntigo = dr.GetString("CIPPNumeroAntigo");
				_cippnovoNumero = dr.GetString("CIPPNovoNumero");
				_motivoReemissao = dr.GetString("MotivoReemissao");
				_dataAlteracao = dr.GetSmartDate("DataAlteracao", _dataAlteracao.EmptyIsMin, DateTimeKind.Local);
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
