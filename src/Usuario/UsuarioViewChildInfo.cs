/*
 * Read-only snapshot of one user row, built from the current row of a SafeDataReader passed to the
 * internal Get method. The constructor copies every column through FetchObject. The properties
 * expose the raw values plus display forms: masked CPF and phone numbers, date text, and an
 * Ativo/Inativo label. Any error while reading columns is rethrown wrapped in DataReaderException.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Otimiza;

namespace SIVPP.Library.Usuario
{
	[Serializable]
	public class UsuarioViewChildInfo : ReadOnlyBase<UsuarioViewChildInfo>			
	{
		#region Variáveis de Instância

		private Guid _id = Guid.Empty;
		private Guid _principal_EmpresasId = Guid.Empty;
		private Guid _principal_GruposGerenciaisId = Guid.Empty;
		private Guid _cargoId = Guid.Empty;
		private string _principal_Empresas_Cnpj = string.Empty;
		private string _cpf = string.Empty;
		private string _nome = string.Empty;
		private int _contadorLogin;
		/// <summary>
		/// SmartDate(true) makes an empty date count as the minimum value. FetchObject passes the
		/// same EmptyIsMin setting when reading, so null columns keep that meaning.
		/// </summary>
		private SmartDate _dataCriacao = new SmartDate(true);
		private SmartDate _dataNascimento = new SmartDate(true);
		private string _email = string.Empty;
		private string _senha = string.Empty;
		private string _observacao = string.Empty;
		private Guid _telefone1Tipo = Guid.Empty;
		private string _telefone1 = string.Empty;
		private string _telefone1DDD = string.Empty;
		private Guid _telefone2Tipo = Guid.Empty;
		private string _telefone2 = string.Empty;
		private string _telefone2DDD = string.Empty;
		private SmartDate _ultimaAlteracao = new SmartDate(true);
		private SmartDate _ultimaVisita = new SmartDate(true);
		private bool _ativo;
		private bool _excluido;
		private string _cargoNome = string.Empty;
		private string _nomeIdentificacaoRapida = string.Empty;
		private string _razaoSocial = string.Empty;
		private string _login = string.Empty;

		#endregion

		#region Propriedades

		/// <summary>
		/// DataObjectField(true, false) marks Id as the primary key and as not database-generated
		/// for data-bound controls.
		/// </summary>
		[DataObjectField(true, false)]
		public Guid Id
		{
			get
            {
				return _id;
            }
		}

		public Guid Principal_EmpresasId
		{
			get
            {
				return _principal_EmpresasId;
            }
		}

		public Guid Principal_GruposGerenciaisId
		{
			get
            {
				return _principal_GruposGerenciaisId;
            }
		}

		public Guid CargoId
		{
			get
            {
				return _cargoId;
            }
		}

		public string Cpf
		{
			get
            {
				return _cpf;
            }
		}

		/// <summary>
		/// Propriedade que Formata o CPF com a máscara
		/// </summary>
		public string CpfFormatado
		{
			get
			{
				// Strips any existing mask, then hands the digits and two candidate patterns to
				// MaskedString.RenderMask: one with 11 digit slots and one with 14. RenderMask
				// decides which pattern applies.
				return MaskedString.RenderMask(MaskedString.RemoveMask(_cpf), new string[] { "###.###.###-##", "##.###.###/####-##" });
			}
		}

		public string Principal_Empresas_Cnpj
		{
			get
            {
				return _principal_Empresas_Cnpj;
            }
		}

		public string Nome
		{
			get
            {
				return _nome;
            }
		}

		public int ContadorLogin
		{
			get
            {
				return _contadorLogin;
            }
		}

		public DateTime DataCriacao
		{
			get
            {
				return _dataCriacao.Date;
            }
		}

		public string DataCriacaoString
		{
			get
            {
				// Uses the SmartDate's current format string. An empty date gives empty text.
				return _dataCriacao.Text;
            }
		}

		public DateTime DataNascimento
		{
			get
            {
				return _dataNascimento.Date;
            }
		}

		public string DataNascimentoString
		{
			get
            {
				// Sets the day/month/year format on the stored SmartDate on every read. Only this
				// property reads that field's Text.
				_dataNascimento.FormatString = "dd/MM/yyyy";
                return _dataNascimento.Text;
            }
		}

		public string Email
		{
			get
            {
				return _email;
            }
		}

		public string Senha
		{
			get
            {
				return _senha;
            }
		}

		public string Observacao
		{
			get
            {
				return _observacao;
            }
		}

		public Guid Telefone1Tipo
		{
			get
            {
				return _telefone1Tipo;
            }
		}

		public string Telefone1
		{
			get
			{
				return _telefone1;
			}
		}

		public string Telefone1DDD
		{
			get
			{
				return _telefone1DDD;
			}
		}

		public string Telefone1String
		{
			get
			{
				// A number that already contains a hyphen is returned as stored. Otherwise a mask
				// with 8 or 9 digit slots is applied.
				if (!_telefone1.Contains("-"))
					return MaskedString.RenderMask(_telefone1, new string[] { "####-####", "####-#####" });
				return _telefone1;
			}
		}

		public string TipoTelefone1Completo
		{
			get
			{
				// Gives "(DDD) number" only when both the area code and the formatted number are
				// non-empty, for example "(11) " followed by the masked number. Otherwise it
				// returns an empty string.
				if (!string.IsNullOrEmpty(_telefone1DDD) && !string.IsNullOrEmpty(Telefone1String))
					return string.Format("({0}) {1}", _telefone1DDD, Telefone1String); 
				else
                    return string.Empty;
			}
		}

		public Guid Telefone2Tipo
		{
			get
            {
				return _telefone2Tipo;
            }
		}

		public string Telefone2
		{
			get
            {
				return _telefone2;
            }
		}

		public string Telefone2DDD
		{
			get
			{
				return _telefone2DDD;
			}
		}

		public string Telefone2String
		{
			get
			{
				// Follows the same hyphen rule and mask choices as Telefone1String.
				if (!_telefone2.Contains("-"))
					return MaskedString.RenderMask(_telefone2, new string[] { "####-####", "####-#####" });
				return _telefone2;
			}
		}

		public string TipoTelefone2Completo
		{
			get
			{
				// Follows the same rule as TipoTelefone1Completo, using the second phone.
				if (!string.IsNullOrEmpty(_telefone2DDD) && !string.IsNullOrEmpty(Telefone2String))
					return string.Format("({0}) {1}", _telefone2DDD, Telefone2String); 
				else
                    return string.Empty;
			}
		}

		public DateTime UltimaAlteracao
		{
			get
            {
				return _ultimaAlteracao.Date;
            }
		}

		public string UltimaAlteracaoString
		{
			get
            {
				return _ultimaAlteracao.Text;
            }
		}

		public DateTime UltimaVisita
		{
			get
            {
				return _ultimaVisita.Date;
            }
		}

		public string UltimaVisitaString
		{
			get
            {
				return _ultimaVisita.Text;
            }
		}

		public bool Ativo
		{
			get
            {
				return _ativo;
            }
		}

		/// <summary>
		/// Propriedade que Retorna se o registro está Ativo ou Inativo
		/// </summary>
		public string AtivoString
		{
			get
            {
				if (_ativo == true)
					return "Ativo";
				else
					return "Inativo";
            }
		}

		public bool Excluido
		{
			get
            {
				return _excluido;
            }
		}

		public string CargoNome
		{
			get
            {
				return _cargoNome;
            }
		}

		public string NomeIdentificacaoRapida
		{
			get
            {
				return _nomeIdentificacaoRapida;
            }
		}

		public string RazaoSocial
		{
			get
            {
				return _razaoSocial;
            }
		}

		public string Login
		{
			get
            {
				return _login;
            }
		}

		#endregion

		#region Métodos Chaveados

		/// <summary>
		/// CSLA uses this value as the object's identity, so two instances with the same Id compare
		/// as the same object.
		/// </summary>
		protected override object GetIdValue()
		{
			return _id;
		}

		#endregion

		#region Construtores

		/// <summary>
		/// Internal, so only this assembly creates instances. The reader must already be positioned
		/// on a row, and this method does not advance it.
		/// </summary>
		internal static UsuarioViewChildInfo Get(SafeDataReader dr)
		{
			return new UsuarioViewChildInfo(dr);
		}

		private UsuarioViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		#endregion

		#region DataAccess

		private void Fetch(SafeDataReader dr)
		{
			FetchObject(dr);
			// FetchChildren has no body, so only the row's own columns are read.
			FetchChildren(dr);
		}

		private void FetchObject(SafeDataReader dr)
		{
			// Every named column must exist in the reader. A missing column or a type mismatch
			// surfaces as a DataReaderException that wraps the original error.
			try
			{
				_id = dr.GetGuid("Id");
				_principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
				_principal_GruposGerenciaisId = dr.GetGuid("Principal_GruposGerenciaisId");
				_cargoId = dr.GetGuid("CargoId");
				_principal_Empresas_Cnpj = dr.GetString("Principal_Empresas_Cnpj");
				_cpf = dr.GetString("Cpf");
				_nome = dr.GetString("Nome");
				_contadorLogin = dr.GetInt32("ContadorLogin");
				// Dates are read as local-kind values, and each keeps its field's empty-is-min
				// setting.
				_dataCriacao = dr.GetSmartDate("DataCriacao", _dataCriacao.EmptyIsMin, DateTimeKind.Local);
				_dataNascimento = dr.GetSmartDate("DataNascimento", _dataNascimento.EmptyIsMin, DateTimeKind.Local);
				_email = dr.GetString("Email");
				_senha = dr.GetString("Senha");
				_observacao = dr.GetString("Observacao");
				_telefone1Tipo = dr.GetGuid("Telefone1Tipo");
				_telefone1 = dr.GetString("Telefone1");
				_telefone1DDD = dr.GetString("Telefone1DDD");
				_telefone2Tipo = dr.GetGuid("Telefone2Tipo");
				_telefone2 = dr.GetString("Telefone2");
				_telefone2DDD = dr.GetString("Telefone2DDD");
				_ultimaAlteracao = dr.GetSmartDate("UltimaAlteracao", _ultimaAlteracao.EmptyIsMin, DateTimeKind.Local);
				_ultimaVisita = dr.GetSmartDate("UltimaVisita", _ultimaVisita.EmptyIsMin, DateTimeKind.Local);
				_ativo = dr.GetBoolean("Ativo");
				_excluido = dr.GetBoolean("Excluido");
				_cargoNome = dr.GetString("CargoNome");
				_nomeIdentificacaoRapida = dr.GetString("NomeIdentificacaoRapida");
				// RazaoSocial is read from the NomeRazaoSocial column, not from a column with its
				// own name.
				_razaoSocial = dr.GetString("NomeRazaoSocial");
                _login = dr.GetString("Login");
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
