/*
 * Read-only Csla object holding one row of the overdue service order view, created only through
 * Get from a SafeDataReader on the current row. The private constructor reads eight columns into
 * fields, and only getters follow, so the values do not change afterwards. The Id column is its
 * identity. OsVencidaViewListInfo creates one per row it reads and finds them again by Id.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;

namespace SIVPP.Library.OrdemServico.OsVencida
{
	#region Business Methods
	[Serializable]
	public class OsVencidaViewChildInfo : ReadOnlyBase<OsVencidaViewChildInfo>
	{
		#region Properties
		private Guid _id = Guid.Empty;
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get
			{
				return _id;
			}
		}
		private Guid _principal_EmpresasId = Guid.Empty;
		public Guid Principal_EmpresasId
		{
			get
			{
				return _principal_EmpresasId;
			}
		}
		private string _situacao = string.Empty;
		public string Situacao
		{
			get
			{
				return _situacao;
			}
		}
		private string _numeroCIPP = string.Empty;
		public string NumeroCIPP
		{
			get
			{
				return _numeroCIPP;
			}
		}
		private string _numeroCIV = string.Empty;
		public string NumeroCIV
		{
			get
			{
				return _numeroCIV;
			}
		}
		private string _numeroFilme = string.Empty;
		public string NumeroFilme
		{
			get
			{
				return _numeroFilme;
			}
		}
		private string _numeroLacre = string.Empty;
		public string NumeroLacre
		{
			get
			{
				return _numeroLacre;
			}
		}
		private string _numeroOs = string.Empty;
		public string NumeroOs
		{
			get
			{
				return _numeroOs;
			}
		}
		/// <summary>
		/// Csla's ReadOnlyBase uses this value for equality, so rows with the same Id compare
		/// equal; FindBy in the list also matches on Id.
		/// </summary>
		protected override object GetIdValue()
		{
			return _id;
		}
		#endregion

		#region Factory Methods
		/// <summary>
		/// The reader must be on a row; this reads it without advancing it.
		/// </summary>
		internal static OsVencidaViewChildInfo Get(SafeDataReader dr)
		{
			return new OsVencidaViewChildInfo(dr);
		}
		#endregion

		#region Constructors
		private OsVencidaViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}
		#endregion

		#region Data Access
		private void Fetch(SafeDataReader dr)
		{
			this.FetchObject(dr);
			this.FetchChildren(dr);
		}

		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				_id = dr.GetGuid("Id");
				_principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
				_situacao = dr.GetString("Situacao");
				_numeroCIPP = dr.GetString("NumeroCIPP");
				_numeroCIV = dr.GetString("NumeroCIV");
				_numeroFilme = dr.GetString("NumeroFilme");
				_numeroLacre = dr.GetString("NumeroLacre");
				_numeroOs = dr.GetString("NumeroOs");
			}
			catch (Exception ex)
			{
				// Any read error, such as a missing column or a wrong type, is rethrown as
				// DataReaderException built from the original exception.
				throw new DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{
		}
		#endregion
	}
	#endregion
}
