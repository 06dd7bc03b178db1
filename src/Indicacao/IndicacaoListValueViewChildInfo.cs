/*
 * Builds one read-only item from the current row of a SafeDataReader. The internal Get calls the
 * private constructor, and its Fetch copies five named columns into fields that only getters
 * expose, so values cannot change after loading. A failure reading any column is rethrown as
 * DataReaderException, and no partly built item is returned.
 */
using System;
using Csla;
using Csla.Validation;
using Csla.Data;
using System.Data.SqlClient;
using System.ComponentModel;

namespace SIVPP.Library.Indicacao
{
	[global::System.Serializable()]
	public class IndicacaoListValueViewChildInfo : ReadOnlyBase<IndicacaoListValueViewChildInfo>
	{
		#region Business Methods

		private Guid _id = Guid.Empty;
		private Guid _principal_GruposGerenciaisId = Guid.Empty;
		private string _cPF_CNPJ = string.Empty;
		private string _nome_RazaoSocial = string.Empty;
		private bool _situacao;

		[DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		public Guid Principal_GruposGerenciaisId
		{
			get { return _principal_GruposGerenciaisId; }
		}

		public string CPF_CNPJ
		{
			get { return _cPF_CNPJ; }
		}

		public string Nome_RazaoSocial
		{
			get { return _nome_RazaoSocial; }
		}

		public bool Situacao
		{
			get { return _situacao; }
		}

		public string CpfCnpjNomeRazaoSocial
		{
			// Joins the two text fields with " - ", so CPF_CNPJ "123" and Nome_RazaoSocial "ABC"
			// give "123 - ABC". When both fields are empty the separator " - " is still returned.
			get { return string.Format("{0} - {1}", _cPF_CNPJ, _nome_RazaoSocial); }
		}

		protected override object GetIdValue()
		{
			// CSLA uses this value as the object's identity, so two items with the same Id count
			// as the same object.
			return _id;
		}

		#endregion

		#region Factory Methods

		internal static IndicacaoListValueViewChildInfo Get(SafeDataReader dr)
		{
			return new IndicacaoListValueViewChildInfo(dr);
		}

		private IndicacaoListValueViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		private void Fetch(SafeDataReader dr)
		{
			// Value properties
			FetchObject(dr);
			// Child properties
			FetchChildren(dr);
		}

		private void FetchObject(SafeDataReader dr)
		{
			// Value properties
			try
			{
				_id = dr.GetGuid("Id");
				_principal_GruposGerenciaisId = dr.GetGuid("Principal_GruposGerenciaisId");
				_cPF_CNPJ = dr.GetString("CPF_CNPJ");
				_nome_RazaoSocial = dr.GetString("Nome_RazaoSocial");
				_situacao = dr.GetBoolean("Situacao");
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

		/// <summary>
		/// Has no body, because the item carries no child objects.
		/// </summary>
		private void FetchChildren(SafeDataReader dr)
		{
		}

		#endregion
	}
}
