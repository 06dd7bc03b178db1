/*
 * Holds one read-only row of dbo.SIVPP_Indicacoes_View, filled once from a data reader by Get. It
 * exposes the raw columns plus display strings built from them. The formatted properties render
 * CPF/CNPJ and CEP text through MaskedString, join each DDD and number into one phone text, and
 * turn the two flags into Portuguese words. Nothing can be changed after loading.
 */
using System;
using Csla;
using Csla.Data;
using System.ComponentModel;
using Otimiza;

namespace SIVPP.Library.Indicacao
{
	/// <summary>
	/// Linha somente leitura de dbo.SIVPP_Indicacoes_View (item de IndicacaoViewListInfo).
	/// </summary>
	[global::System.Serializable()]
	public class IndicacaoViewChildInfo : ReadOnlyBase<IndicacaoViewChildInfo>
	{
		#region Business Methods

		/// <summary>
		/// SafeDataReader maps database NULLs to empty string, zero or false, and the fields start
		/// with the same defaults. So after loading, no string property returns null.
		/// </summary>
		private Guid _id = Guid.Empty;
		private string _cPF_CNPJ = string.Empty;
		private string _nome_RazaoSocial = string.Empty;
		private string _cep = string.Empty;
		private string _logradouro = string.Empty;
		private string _numero = string.Empty;
		private string _complemento = string.Empty;
		private string _bairro = string.Empty;
		private string _municipio = string.Empty;
		private string _uF = string.Empty;
		private string _telefone1DDD = string.Empty;
		private string _telefone1 = string.Empty;
		private string _telefone2DDD = string.Empty;
		private string _telefone2 = string.Empty;
		private string _telefone3DDD = string.Empty;
		private string _telefone3 = string.Empty;
		private string _email = string.Empty;
		private string _observacao = string.Empty;
		private string _tipoIndicacao = string.Empty;
		private decimal _comissaoPorc = 0;
		private decimal _comissaoValor = 0;
		private bool _pagamentoFatura;
		/// <summary>
		/// Situacao is exposed only as SituacaoString: "Ativo" when true and "Inativo" when false.
		/// </summary>
		private bool _situacao;

		[DataObjectField(true, false)]
		public Guid Id { get { return _id; } }
		public string CPF_CNPJ { get { return _cPF_CNPJ; } }
		public string CPF_CNPJFormatado
		{
			// Strips any existing mask first, so stored values with or without punctuation render
			// the same way. Both the CPF pattern (11 digit places) and the CNPJ pattern (14) are
			// passed to RenderMask.
			get { return MaskedString.RenderMask(MaskedString.RemoveMask(_cPF_CNPJ), "###.###.###-##", "##.###.###/####-##"); }
		}
		public string Nome_RazaoSocial { get { return _nome_RazaoSocial; } }
		public string Cep { get { return _cep; } }
		/// <summary>
		/// Renders the stripped CEP with the pattern #####-###: five digit places, a hyphen, then
		/// three.
		/// </summary>
		public string CepString { get { return MaskedString.RenderMask(MaskedString.RemoveMask(_cep), "#####-###"); } }
		public string Logradouro { get { return _logradouro; } }
		public string Numero { get { return _numero; } }
		public string Complemento { get { return _complemento; } }
		public string Bairro { get { return _bairro; } }
		public string Municipio { get { return _municipio; } }
		public string UF { get { return _uF; } }
		public string Telefone1DDD { get { return _telefone1DDD; } }
		public string Telefone1 { get { return _telefone1; } }
		public string Telefone2DDD { get { return _telefone2DDD; } }
		public string Telefone2 { get { return _telefone2; } }
		public string Telefone3DDD { get { return _telefone3DDD; } }
		public string Telefone3 { get { return _telefone3; } }
		/// <summary>
		/// All three full phone properties share TelefoneCompleto, so each one is empty unless both
		/// its DDD and its number are present.
		/// </summary>
		public string TipoTelefone1Completo { get { return TelefoneCompleto(_telefone1DDD, _telefone1); } }
		public string TipoTelefone2Completo { get { return TelefoneCompleto(_telefone2DDD, _telefone2); } }
		public string TipoTelefone3Completo { get { return TelefoneCompleto(_telefone3DDD, _telefone3); } }
		public string Email { get { return _email; } }
		public string Observacao { get { return _observacao; } }
		public string TipoIndicacao { get { return _tipoIndicacao; } }
		public decimal ComissaoPorc { get { return _comissaoPorc; } }
		public decimal ComissaoValor { get { return _comissaoValor; } }
		public bool PagamentoFatura { get { return _pagamentoFatura; } }
		/// <summary>
		/// PagamentoFatura is shown as "Sim" when true and "Não" when false.
		/// </summary>
		public string PagamentoFaturaString { get { return _pagamentoFatura ? "Sim" : "Não"; } }
		public string SituacaoString { get { return _situacao ? "Ativo" : "Inativo"; } }

		private static string TelefoneCompleto(string ddd, string telefone)
		{
			// Example: DDD "21" and number "3333-4444" give "(21) 3333-4444". A number without a
			// DDD yields an empty string, not the bare number.
			if (!string.IsNullOrEmpty(ddd) && !string.IsNullOrEmpty(telefone))
				return string.Format("({0}) {1}", ddd, telefone);
			return string.Empty;
		}

		protected override object GetIdValue()
		{
			return _id;
		}

		#endregion

		#region Factory Methods

		internal static IndicacaoViewChildInfo Get(SafeDataReader dr)
		{
			return new IndicacaoViewChildInfo(dr);
		}

		/// <summary>
		/// Each field is read by column name, so the view must supply every column listed here.
		/// </summary>
		private IndicacaoViewChildInfo(SafeDataReader dr)
		{
			try
			{
				_id = dr.GetGuid("Id");
				_cPF_CNPJ = dr.GetString("CPF_CNPJ");
				_nome_RazaoSocial = dr.GetString("Nome_RazaoSocial");
				_cep = dr.GetString("Cep");
				_logradouro = dr.GetString("Logradouro");
				_numero = dr.GetString("Numero");
				_complemento = dr.GetString("Complemento");
				_bairro = dr.GetString("Bairro");
				_municipio = dr.GetString("Municipio");
				_uF = dr.GetString("UF");
				_telefone1DDD = dr.GetString("Telefone1DDD");
				_telefone1 = dr.GetString("Telefone1");
				_telefone2DDD = dr.GetString("Telefone2DDD");
				_telefone2 = dr.GetString("Telefone2");
				_telefone3DDD = dr.GetString("Telefone3DDD");
				_telefone3 = dr.GetString("Telefone3");
				_email = dr.GetString("Email");
				_observacao = dr.GetString("Observacao");
				_tipoIndicacao = dr.GetString("TipoIndicacao");
				_comissaoPorc = dr.GetDecimal("ComissaoPorc");
				_comissaoValor = dr.GetDecimal("ComissaoValor");
				_pagamentoFatura = dr.GetBoolean("PagamentoFatura");
				_situacao = dr.GetBoolean("Situacao");
			}
			catch (Exception ex)
			{
				// Any missing column or type mismatch surfaces as a single DataReaderException
				// wrapping the original error.
				throw new DataReaderException(ex);
			}
		}

		#endregion
	}
}
