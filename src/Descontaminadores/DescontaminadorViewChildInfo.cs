using System;
using System.ComponentModel;
using System.Data;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Descontaminadores
{
	/// <summary>
	/// Representa a tabela SIVPP_Descontaminador.
	/// </summary>
	[Serializable()]
	public class DescontaminadorViewChildInfo : ReadOnlyBase<DescontaminadorViewChildInfo>
	{
		#region Fields

		private Guid _id = Guid.Empty;
		private string _numeroRegistro = string.Empty;
		private string _razaoSocial = string.Empty;
		private string _cNPJ = string.Empty;
		private string _classeRisco = string.Empty;
		private SmartDate _inicioValidade = new SmartDate(true);
		private SmartDate _fimValidade = new SmartDate(true);
		private string _endereco = string.Empty;
		private string _bairro = string.Empty;
		private string _cidade = string.Empty;
		private string _estado = string.Empty;
		private string _cEP = string.Empty;

		#endregion

		#region Properties

		/// <summary>
		/// Retorna o campo Id
		/// </summary>
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		/// <summary>
		/// Retorna o campo NumeroRegistro
		/// </summary>
		public String NumeroRegistro
		{
			get { return _numeroRegistro; }
		}

		/// <summary>
		/// Retorna o campo RazaoSocial
		/// </summary>
		public String RazaoSocial
		{
			get { return _razaoSocial; }
		}

		/// <summary>
		/// Retorna o campo CNPJ
		/// </summary>
		public String CNPJ
		{
			get { return _cNPJ; }
		}

		/// <summary>
		/// Retorna o campo CNPJ formatado.
		/// </summary>
		public String CNPJFormatado
		{
			get { return Otimiza.MaskedString.RenderMask(Otimiza.MaskedString.RemoveMask(_cNPJ), "##.###.###/####-##"); }
		}

		/// <summary>
		/// Retorna o campo ClasseRisco
		/// </summary>
		public String ClasseRisco
		{
			get { return _classeRisco; }
		}

		/// <summary>
		/// Retorna o campo InicioValidade
		/// </summary>
		public DateTime InicioValidade
		{
			get { return _inicioValidade.Date; }
		}
		
		/// <summary>
		/// Retorna a representação do SmartDate InicioValidade
		/// </summary>
		public String InicioValidadeString
		{
			get { return _inicioValidade.Text; }
		}

		/// <summary>
		/// Retorna o campo FimValidade
		/// </summary>
		public DateTime FimValidade
		{
			get { return _fimValidade.Date; }
		}
		
		/// <summary>
		/// Retorna a representação do SmartDate FimValidade
		/// </summary>
		public String FimValidadeString
		{
			get { return _fimValidade.Text; }
		}

		/// <summary>
		/// Retorna o campo Endereco
		/// </summary>
		public String Endereco
		{
			get { return _endereco; }
		}

		/// <summary>
		/// Retorna o campo Bairro
		/// </summary>
		public String Bairro
		{
			get { return _bairro; }
		}

		/// <summary>
		/// Retorna o campo Cidade
		/// </summary>
		public String Cidade
		{
			get { return _cidade; }
		}

		/// <summary>
		/// Retorna o campo Estado
		/// </summary>
		public String Estado
		{
			get { return _estado; }
		}

		/// <summary>
		/// Retorna o campo CEP
		/// </summary>
		public String CEP
		{
			get { return _cEP; }
		}

		/// <summary>
		/// Retorna o campo CEP formatado.
		/// </summary>
		public String CEPFormatado
		{
			get { return Otimiza.MaskedString.RenderMask(_cEP, "#####-###"); }
		}
		
		/// <summary>
		/// Retorna o Identificador.
		/// </summary>
		/// <returns>Retorna o Id</returns>
		protected override object GetIdValue()
		{
			return _id;
		}

		#endregion

		/// <summary>
		/// Retorna um valor único composto pelo número de registro e a razão social.
		/// </summary>
		public string RegistroRazaoSocial
		{
			get { return string.Format("{0} - {1}", _numeroRegistro, _razaoSocial); }
		}
		
		#region Factory Methods

		internal static DescontaminadorViewChildInfo Get(SafeDataReader dr)
		{
			return new DescontaminadorViewChildInfo(dr);
		}

		#region Construtores

		private DescontaminadorViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		#endregion

		#endregion

		#region Data Access - Fetch

		private void Fetch(SafeDataReader dr)
		{
			// Recupera os valores das propriedades
			FetchObject(dr);

			// carrega child objects
			FetchChildren(dr);
		}

		/// <summary>
		/// Retorna os valores das propriedades do banco de dados para o objeto.
		/// </summary>
		/// <param name="dr">SafeDataReader com os dados a serem carregados.</param>
		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				_id = dr.GetGuid("Id");
				_numeroRegistro = dr.GetString("NumeroRegistro");
				_razaoSocial = dr.GetString("RazaoSocial");
				_cNPJ = dr.GetString("CNPJ");
				_classeRisco = dr.GetString("ClasseRisco");
				_inicioValidade = dr.GetSmartDate("InicioValidade", _inicioValidade.EmptyIsMin, DateTimeKind.Local);
				_fimValidade = dr.GetSmartDate("FimValidade", _fimValidade.EmptyIsMin, DateTimeKind.Local);
				_endereco = dr.GetString("Endereco");
				_bairro = dr.GetString("Bairro");
				_cidade = dr.GetString("Cidade");
				_estado = dr.GetString("Estado");
				_cEP = dr.GetString("CEP");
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
