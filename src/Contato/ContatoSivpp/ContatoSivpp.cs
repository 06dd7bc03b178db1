/*
 * CSLA business object for one contact record: CPF/CNPJ, names, main and billing addresses, three
 * phones of each kind, flags and audit stamps, stored through Principal_Contatos stored procedures
 * on the Financeiro connection. The static factories go through DataPortal to the DataPortal_*
 * methods. Those methods write fields directly and then run the rules, because direct writes skip
 * the validation that property setters trigger. The contact type carried by the criteria decides
 * which required-field rules exist, and DefinirTipoContato rebuilds them when the type changes.
 * Save stamps the audit fields before persisting, and the Try* wrappers turn exceptions into
 * Mensagem results instead of throwing.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using OtimizaCsla;
using Csla.Validation;
using Otimiza;
using PrincipalLibrary.Contatos;
using PrincipalLibrary.Historicos;
using PrincipalLibrary;
using FinanceiroLibrary.ContatosTipos;
using SIVPP.Library.Security;
using SIVPP_Mensagens;

namespace SIVPP.Library.Contato.ContatoSivpp
{
	/// <summary>
	/// Serializable so DataPortal can move instances across its boundary; construction goes only
	/// through the factory methods because the constructor is private.
	/// </summary>
	[Serializable()]

	public class ContatoSivpp : HistoricoBusinessBase<ContatoSivpp>
	{
        #region Private Variables
        private Guid _id = Guid.NewGuid();
		private Guid _principal_GrupoGerencialId = Guid.Empty;
		private string _cpfCnpj = string.Empty;
		private string _nomeRazaoSocial = string.Empty;
		private string _nomeFantasia = string.Empty;
		private string _situacao = string.Empty;
		private Guid _contatoTipo = Guid.Empty;
        private string _contatoTipoString = string.Empty;
		private string _documentoTipo = string.Empty;
		private string _documentoNumero = string.Empty;
		private string _inscricaoEstadual = string.Empty;
		private string _inscricaoMunicipal = string.Empty;
		private string _cep = string.Empty;
		private string _logradouro = string.Empty;
		private string _numero = string.Empty;
		private string _complemento = string.Empty;
		private string _bairro = string.Empty;
		private string _municipio = string.Empty;
		private string _uf = string.Empty;
		private string _contatoNome = string.Empty;
		private string _cargoContato = string.Empty;
		private Guid _telefone1Tipo = Guid.Empty;
		private string _telefone1DDD = string.Empty;
		private string _telefone1 = string.Empty;
		private Guid _telefone2Tipo = Guid.Empty;
		private string _telefone2DDD = string.Empty;
		private string _telefone2 = string.Empty;
		private Guid _telefone3Tipo = Guid.Empty;
		private string _telefone3DDD = string.Empty;
		private string _telefone3 = string.Empty;
		private string _radio = string.Empty;
		private string _email = string.Empty;
		private string _site = string.Empty;
		private string _cepcobranca = string.Empty;
		private string _logradouroCobranca = string.Empty;
		private string _numeroCobranca = string.Empty;
		private string _complementoCobranca = string.Empty;
		private string _bairroCobranca = string.Empty;
		private string _municipioCobranca = string.Empty;
		private string _ufcobranca = string.Empty;
		private string _contatoCobranca = string.Empty;
		private string _cargoContatoCobranca = string.Empty;
		private Guid _telefone1CobrancaTipo = Guid.Empty;
		private string _telefone1CobrancaDDD = string.Empty;
		private string _telefone1Cobranca = string.Empty;
		private Guid _telefone2CobrancaTipo = Guid.Empty;
		private string _telefone2CobrancaDDD = string.Empty;
		private string _telefone2Cobranca = string.Empty;
		private Guid _telefone3CobrancaTipo = Guid.Empty;
		private string _telefone3CobrancaDDD = string.Empty;
		private string _telefone3Cobranca = string.Empty;
		private string _radioCobranca = string.Empty;
		private string _emailCobranca = string.Empty;
        private bool _ativo = false;
		private bool _matrizFilial = false;
		private string _observacoes = string.Empty;
        private bool _leasing = false;
		private string _nomeReferencia = string.Empty;
        private byte[] _registroVersao;
		/// <summary>
		/// SmartDate(true) starts empty with empty treated as the minimum date; FetchObject passes
		/// this EmptyIsMin setting back when reading so a null column yields the same empty state.
		/// </summary>
		private SmartDate _ultimaAlteracaoDataHora = new SmartDate(true);
		private string _ultimaAlteracaoUsuario = string.Empty;
		/// <summary>
		/// A new object gets the current time as its entry stamp; Save overwrites it with the time
		/// of the actual insert.
		/// </summary>
		private SmartDate _entradaDataHora = new SmartDate(InternalDateTime.Now);
		private string _entradaUsuario = string.Empty;
		private string _arrendatario = string.Empty;
		private SmartDate _dataNascimento = new SmartDate(true);
        /// <summary>
        /// Selects which instance rules AddInstanceBusinessRules registers. It is set only through
        /// DefinirTipoContato, from the criteria given to New or Get.
        /// </summary>
        private TipoContato.ContatoTipo _tipoContato;
        #endregion

		#region Business Properties and Methods

		/// <summary>
		/// Marks Id as the data object's primary and identity field for data-binding designers;
		/// there is no setter, so only fetch or construction change it.
		/// </summary>
		[System.ComponentModel.DataObjectField(true, true)]
		[NotNotifyPropertyChange]
		public Guid Id
		{
			get { return _id; }
		}

        [NotNotifyPropertyChange]
		public Guid Principal_GrupoGerencialId
		{
			get { return _principal_GrupoGerencialId; }
			set
			{
				if (!_principal_GrupoGerencialId.Equals(value))
				{
					_principal_GrupoGerencialId = value;
					PropertyHasChanged("Principal_GrupoGerencialId");
				}
			}
		}

		/// <summary>
		/// Null becomes empty, the mask is stripped and re-rendered with either the CPF or the CNPJ
		/// pattern, and only then is the result compared. Stored text therefore keeps a consistent
		/// masked form, and input that re-renders to the stored text raises no change.
		/// </summary>
		public string CpfCnpj
		{
			get { return _cpfCnpj; }
			set
			{
                if (value == null) value = string.Empty;
			    value = MaskedString.RemoveMask(value);
                value = MaskedString.RenderMask(value,
                                                      "###.###.###-##", "##.###.###/####-##");
				if (!_cpfCnpj.Equals(value))
				{
					_cpfCnpj = value;
				    // Must run after _cpfCnpj is assigned, because PessoaJuridica reads the new
				    // value to decide whether the state and municipal registrations are cleared.
				    AtualizarDadosConformeCpfCnpj();
					PropertyHasChanged("CpfCnpj");
				}
			}
		}

        /// <summary>
        /// True when the current CPF/CNPJ text passes CNPJ validation. It drives clearing the
        /// registrations in AtualizarDadosConformeCpfCnpj and resetting MatrizFilial in Save.
        /// </summary>
        public bool PessoaJuridica
        {
            get { return Validations.CnpjValid(_cpfCnpj); }
        }

		/// <summary>
		/// Same pattern as most string setters here: null becomes empty, the value is trimmed, and
		/// PropertyHasChanged runs only when the result differs. For example "  ABC  " stored as
		/// "ABC" and set again as "ABC " does not mark the object dirty.
		/// </summary>
		public string NomeRazaoSocial
		{
			get { return _nomeRazaoSocial; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_nomeRazaoSocial.Equals(value))
				{
					_nomeRazaoSocial = value;
					PropertyHasChanged("NomeRazaoSocial");
				}
			}
		}

		public string NomeFantasia
		{
			get { return _nomeFantasia; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_nomeFantasia.Equals(value))
				{
					_nomeFantasia = value;
					PropertyHasChanged("NomeFantasia");
				}
			}
		}

		public string Situacao
		{
			get { return _situacao; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_situacao.Equals(value))
				{
					_situacao = value;
					PropertyHasChanged("Situacao");
				}
			}
		}

		/// <summary>
		/// Keeps _contatoTipoString in step with the Guid by looking up the name from the
		/// ContatoTipo catalog on every real change.
		/// </summary>
		[NotNotifyPropertyChange]
		public Guid ContatoTipo
		{
			get { return _contatoTipo; }
			set
			{
				if (!_contatoTipo.Equals(value))
				{
					_contatoTipo = value;                    
				    _contatoTipoString = FinanceiroLibrary.ContatosTipos.ContatoTipo.ObterNome(_contatoTipo);
					PropertyHasChanged("ContatoTipo");
				}
			}
		}

        /// <summary>
        /// Read-only display name filled by the ContatoTipo setter and by FetchChildren; it is not
        /// persisted.
        /// </summary>
        [DisplayName("Contato Tipo")]
        public string ContatoTipoString
        {
            get { return _contatoTipoString; }
        }

		public string DocumentoTipo
		{
			get { return _documentoTipo; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_documentoTipo.Equals(value))
				{
					_documentoTipo = value;
					PropertyHasChanged("DocumentoTipo");
				}
			}
		}

		public string DocumentoNumero
		{
			get { return _documentoNumero; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_documentoNumero.Equals(value))
				{
					_documentoNumero = value;
					PropertyHasChanged("DocumentoNumero");
				}
			}
		}

		public string InscricaoEstadual
		{
			get { return _inscricaoEstadual; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_inscricaoEstadual.Equals(value))
				{
					_inscricaoEstadual = value;
					PropertyHasChanged("InscricaoEstadual");
				}
			}
		}

		public string InscricaoMunicipal
		{
			get { return _inscricaoMunicipal; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_inscricaoMunicipal.Equals(value))
				{
					_inscricaoMunicipal = value;
					PropertyHasChanged("InscricaoMunicipal");
				}
			}
		}

		public string Cep
		{
			get { return _cep; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_cep.Equals(value))
				{
					_cep = value;
					PropertyHasChanged("Cep");
				}
			}
		}

		public string Logradouro
		{
			get { return _logradouro; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_logradouro.Equals(value))
				{
					_logradouro = value;
					PropertyHasChanged("Logradouro");
				}
			}
		}

		public string Numero
		{
			get { return _numero; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_numero.Equals(value))
				{
					_numero = value;
					PropertyHasChanged("Numero");
				}
			}
		}

		public string Complemento
		{
			get { return _complemento; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_complemento.Equals(value))
				{
					_complemento = value;
					PropertyHasChanged("Complemento");
				}
			}
		}

		public string Bairro
		{
			get { return _bairro; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_bairro.Equals(value))
				{
					_bairro = value;
					PropertyHasChanged("Bairro");
				}
			}
		}

		public string Municipio
		{
			get { return _municipio; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_municipio.Equals(value))
				{
					_municipio = value;
					PropertyHasChanged("Municipio");
				}
			}
		}

		public string Uf
		{
			get { return _uf; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_uf.Equals(value))
				{
					_uf = value;
					PropertyHasChanged("Uf");
				}
			}
		}

		public string ContatoNome
		{
			get { return _contatoNome; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_contatoNome.Equals(value))
				{
					_contatoNome = value;
					PropertyHasChanged("ContatoNome");
				}
			}
		}

		public string CargoContato
		{
			get { return _cargoContato; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_cargoContato.Equals(value))
				{
					_cargoContato = value;
					PropertyHasChanged("CargoContato");
				}
			}
		}

		/// <summary>
		/// Phone type Guids carry no trimming. Guid.Empty means no type and is sent to the database
		/// as NULL by the parameter builders.
		/// </summary>
		public Guid Telefone1Tipo
		{
			get { return _telefone1Tipo; }
			set
			{
				if (!_telefone1Tipo.Equals(value))
				{
					_telefone1Tipo = value;
					PropertyHasChanged("Telefone1Tipo");
				}
			}
		}

		public string Telefone1DDD
		{
			get { return _telefone1DDD; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_telefone1DDD.Equals(value))
				{
					_telefone1DDD = value;
					PropertyHasChanged("Telefone1DDD");
				}
			}
		}

		public string Telefone1
		{
			get { return _telefone1; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_telefone1.Equals(value))
				{
					_telefone1 = value;
					PropertyHasChanged("Telefone1");
				}
			}
		}

		public Guid Telefone2Tipo
		{
			get { return _telefone2Tipo; }
			set
			{
				if (!_telefone2Tipo.Equals(value))
				{
					_telefone2Tipo = value;
					PropertyHasChanged("Telefone2Tipo");
				}
			}
		}

		public string Telefone2DDD
		{
			get { return _telefone2DDD; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_telefone2DDD.Equals(value))
				{
					_telefone2DDD = value;
					PropertyHasChanged("Telefone2DDD");
				}
			}
		}

		public string Telefone2
		{
			get { return _telefone2; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_telefone2.Equals(value))
				{
					_telefone2 = value;
					PropertyHasChanged("Telefone2");
				}
			}
		}

		public Guid Telefone3Tipo
		{
			get { return _telefone3Tipo; }
			set
			{
				if (!_telefone3Tipo.Equals(value))
				{
					_telefone3Tipo = value;
					PropertyHasChanged("Telefone3Tipo");
				}
			}
		}

		public string Telefone3DDD
		{
			get { return _telefone3DDD; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_telefone3DDD.Equals(value))
				{
					_telefone3DDD = value;
					PropertyHasChanged("Telefone3DDD");
				}
			}
		}

		public string Telefone3
		{
			get { return _telefone3; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_telefone3.Equals(value))
				{
					_telefone3 = value;
					PropertyHasChanged("Telefone3");
				}
			}
		}

		public string Radio
		{
			get { return _radio; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_radio.Equals(value))
				{
					_radio = value;
					PropertyHasChanged("Radio");
				}
			}
		}

		public string Email
		{
			get { return _email; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_email.Equals(value))
				{
					_email = value;
					PropertyHasChanged("Email");
				}
			}
		}

		public string Site
		{
			get { return _site; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_site.Equals(value))
				{
					_site = value;
					PropertyHasChanged("Site");
				}
			}
		}

		public string CEPCobranca
		{
			get { return _cepcobranca; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_cepcobranca.Equals(value))
				{
					_cepcobranca = value;
					PropertyHasChanged("CEPCobranca");
				}
			}
		}

		public string LogradouroCobranca
		{
			get { return _logradouroCobranca; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_logradouroCobranca.Equals(value))
				{
					_logradouroCobranca = value;
					PropertyHasChanged("LogradouroCobranca");
				}
			}
		}

		public string NumeroCobranca
		{
			get { return _numeroCobranca; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_numeroCobranca.Equals(value))
				{
					_numeroCobranca = value;
					PropertyHasChanged("NumeroCobranca");
				}
			}
		}

		public string ComplementoCobranca
		{
			get { return _complementoCobranca; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_complementoCobranca.Equals(value))
				{
					_complementoCobranca = value;
					PropertyHasChanged("ComplementoCobranca");
				}
			}
		}

		public string BairroCobranca
		{
			get { return _bairroCobranca; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_bairroCobranca.Equals(value))
				{
					_bairroCobranca = value;
					PropertyHasChanged("BairroCobranca");
				}
			}
		}

		public string MunicipioCobranca
		{
			get { return _municipioCobranca; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_municipioCobranca.Equals(value))
				{
					_municipioCobranca = value;
					PropertyHasChanged("MunicipioCobranca");
				}
			}
		}

		public string UFCobranca
		{
			get { return _ufcobranca; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_ufcobranca.Equals(value))
				{
					_ufcobranca = value;
					PropertyHasChanged("UFCobranca");
				}
			}
		}

		public string ContatoCobranca
		{
			get { return _contatoCobranca; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_contatoCobranca.Equals(value))
				{
					_contatoCobranca = value;
					PropertyHasChanged("ContatoCobranca");
				}
			}
		}

		public string CargoContatoCobranca
		{
			get { return _cargoContatoCobranca; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_cargoContatoCobranca.Equals(value))
				{
					_cargoContatoCobranca = value;
					PropertyHasChanged("CargoContatoCobranca");
				}
			}
		}

		public Guid Telefone1CobrancaTipo
		{
			get { return _telefone1CobrancaTipo; }
			set
			{
				if (!_telefone1CobrancaTipo.Equals(value))
				{
					_telefone1CobrancaTipo = value;
					PropertyHasChanged("Telefone1CobrancaTipo");
				}
			}
		}

		public string Telefone1CobrancaDDD
		{
			get { return _telefone1CobrancaDDD; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_telefone1CobrancaDDD.Equals(value))
				{
					_telefone1CobrancaDDD = value;
					PropertyHasChanged("Telefone1CobrancaDDD");
				}
			}
		}

		public string Telefone1Cobranca
		{
			get { return _telefone1Cobranca; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_telefone1Cobranca.Equals(value))
				{
					_telefone1Cobranca = value;
					PropertyHasChanged("Telefone1Cobranca");
				}
			}
		}

		public Guid Telefone2CobrancaTipo
		{
			get { return _telefone2CobrancaTipo; }
			set
			{
				if (!_telefone2CobrancaTipo.Equals(value))
				{
					_telefone2CobrancaTipo = value;
					PropertyHasChanged("Telefone2CobrancaTipo");
				}
			}
		}

		public string Telefone2CobrancaDDD
		{
			get { return _telefone2CobrancaDDD; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_telefone2CobrancaDDD.Equals(value))
				{
					_telefone2CobrancaDDD = value;
					PropertyHasChanged("Telefone2CobrancaDDD");
				}
			}
		}

		public string Telefone2Cobranca
		{
			get { return _telefone2Cobranca; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_telefone2Cobranca.Equals(value))
				{
					_telefone2Cobranca = value;
					PropertyHasChanged("Telefone2Cobranca");
				}
			}
		}

		public Guid Telefone3CobrancaTipo
		{
			get { return _telefone3CobrancaTipo; }
			set
			{
				if (!_telefone3CobrancaTipo.Equals(value))
				{
					_telefone3CobrancaTipo = value;
					PropertyHasChanged("Telefone3CobrancaTipo");
				}
			}
		}

		public string Telefone3CobrancaDDD
		{
			get { return _telefone3CobrancaDDD; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_telefone3CobrancaDDD.Equals(value))
				{
					_telefone3CobrancaDDD = value;
					PropertyHasChanged("Telefone3CobrancaDDD");
				}
			}
		}

		public string Telefone3Cobranca
		{
			get { return _telefone3Cobranca; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_telefone3Cobranca.Equals(value))
				{
					_telefone3Cobranca = value;
					PropertyHasChanged("Telefone3Cobranca");
				}
			}
		}

		public string RadioCobranca
		{
			get { return _radioCobranca; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_radioCobranca.Equals(value))
				{
					_radioCobranca = value;
					PropertyHasChanged("RadioCobranca");
				}
			}
		}

		public string EmailCobranca
		{
			get { return _emailCobranca; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_emailCobranca.Equals(value))
				{
					_emailCobranca = value;
					PropertyHasChanged("EmailCobranca");
				}
			}
		}

		/// <summary>
		/// Boolean setters compare with Equals, so assigning the same value neither marks the
		/// object dirty nor reruns rules.
		/// </summary>
		public bool Ativo
		{
			get { return _ativo; }
			set
			{
				if (!_ativo.Equals(value))
				{
					_ativo = value;
					PropertyHasChanged("Ativo");
				}
			}
		}

		public bool MatrizFilial
		{
			get { return _matrizFilial; }
			set
			{
				if (!_matrizFilial.Equals(value))
				{
					_matrizFilial = value;
					PropertyHasChanged("MatrizFilial");
				}
			}
		}

		public string Observacoes
		{
			get { return _observacoes; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_observacoes.Equals(value))
				{
					_observacoes = value;
					PropertyHasChanged("Observacoes");
				}
			}
		}

        /// <summary>
        /// Also signals a change on Arrendatario because ArrendatarioRules reads _leasing. Turning
        /// leasing on with an empty lessee must re-evaluate that rule even though Arrendatario
        /// itself did not change.
        /// </summary>
        public bool Leasing
        {
            get { return _leasing; }
            set
            {
                if (!_leasing.Equals(value))
                {
                    _leasing = value;
                    PropertyHasChanged("Leasing");
                    PropertyHasChanged("Arrendatario");
                }
            }
        }

		public string NomeReferencia
		{
			get { return _nomeReferencia; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_nomeReferencia.Equals(value))
				{
					_nomeReferencia = value;
					PropertyHasChanged("NomeReferencia");
				}
			}
		}

		public string Arrendatario
		{
			get { return _arrendatario; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
                if (!_arrendatario.Equals(value))
				{
                    _arrendatario = value;
					PropertyHasChanged("Arrendatario");
				}
			}
		}

		/// <summary>
		/// Plain assignment with no change notification, so setting the version never marks the
		/// object dirty.
		/// </summary>
		[NotNotifyPropertyChange]
		public byte[] RegistroVersao
		{
			get { return _registroVersao; }
			set
			{
				_registroVersao = value;
			}
		}

		/// <summary>
		/// Audit properties are flagged NotNotifyPropertyChange; Save sets their fields directly
		/// rather than through these setters.
		/// </summary>
		[NotNotifyPropertyChange]
		public DateTime UltimaAlteracaoDataHora
		{
			get { return _ultimaAlteracaoDataHora.Date; }
			set
			{
				if (!_ultimaAlteracaoDataHora.Date.Equals(value))
				{
					_ultimaAlteracaoDataHora = new SmartDate(value);
					PropertyHasChanged("UltimaAlteracaoDataHora");
				}
			}
		}

		[NotNotifyPropertyChange]
		public string UltimaAlteracaoDataHoraString
		{
			get { return _ultimaAlteracaoDataHora.Text; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_ultimaAlteracaoDataHora.Equals(value))
				{
					_ultimaAlteracaoDataHora.Text = value;
					PropertyHasChanged("UltimaAlteracaoDataHoraString");
				}
			}
		}

		[NotNotifyPropertyChange]
		public string UltimaAlteracaoUsuario
		{
			get { return _ultimaAlteracaoUsuario; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_ultimaAlteracaoUsuario.Equals(value))
				{
					_ultimaAlteracaoUsuario = value;
					PropertyHasChanged("UltimaAlteracaoUsuario");
				}
			}
		}

		[NotNotifyPropertyChange]
		public DateTime EntradaDataHora
		{
			get { return _entradaDataHora.Date; }
			set
			{
				if (!_entradaDataHora.Date.Equals(value))
				{
					_entradaDataHora = new SmartDate(value);
					PropertyHasChanged("EntradaDataHora");
				}
			}
		}

		[NotNotifyPropertyChange]
		public string EntradaUsuario
		{
			get { return _entradaUsuario; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_entradaUsuario.Equals(value))
				{
					_entradaUsuario = value;
					PropertyHasChanged("EntradaUsuario");
				}
			}
		}

		/// <summary>
		/// The date is stored as a SmartDate; passing DateTime.MinValue gives the empty date that
		/// NascimentoDataRule skips and that DBValue sends to the database.
		/// </summary>
		public DateTime DataNascimento
		{
			get { return _dataNascimento.Date; }
			set
			{
				if (!_dataNascimento.Date.Equals(value))
				{
					_dataNascimento = new SmartDate(value);
					PropertyHasChanged("DataNascimento");
				}
			}
		}

		/// <summary>
		/// Nullable view of DataNascimento for editors. The minimum date reads as null, and writing
		/// null stores DateTime.MinValue, so clearing a date picker round-trips to the empty date.
		/// </summary>
		public DateTime? DataNascimento_Edit
		{
			get { return (_dataNascimento.Date == DateTime.MinValue) ? (DateTime?)null : _dataNascimento.Date; }
			set
			{
				if (value == null) DataNascimento = DateTime.MinValue;
				else DataNascimento = value.Value;
			}
		}

        /// <summary>
        /// CSLA uses this value for object identity and equality, so two instances with the same
        /// _id compare as the same contact.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Read-only; a different contact type needs a new Get or New with other criteria.
        /// </summary>
        public TipoContato.ContatoTipo TipoContato
        {
            get { return _tipoContato; }
        }

        #region Validation

        /// <summary>
        /// Format checks for CpfCnpj and both e-mail fields, added once per type through
        /// AddBusinessRules rather than per instance.
        /// </summary>
        private void AddCustomRules()
        {
            ValidationRules.AddRule(OtimizaCsla.Validation.Rules.CpfCnpjValidate, "CpfCnpj");
            ValidationRules.AddRule(OtimizaCsla.Validation.Rules.EmailValidate, "Email");
            ValidationRules.AddRule(OtimizaCsla.Validation.Rules.EmailValidate, "EmailCobranca");
        }

        /// <summary>
        /// Length limits follow the column sizes. A CPF/CNPJ of 18 characters fits the masked CNPJ
        /// form "##.###.###/####-##", which has exactly 18 characters.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CpfCnpj", 18));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CpfCnpj", 18, "CPF/CNPJ não pode ter mais de 18 caracteres"));
            ValidationRules.AddRule(OtimizaCsla.Validation.Rules.CpfCnpjValidate, "CpfCnpj");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeRazaoSocial", 255));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeFantasia", 255));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeReferencia", 255));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Situacao", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DocumentoTipo", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DocumentoNumero", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("InscricaoEstadual", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("InscricaoMunicipal", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Cep", 9));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Logradouro", 72));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Numero", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Complemento", 72));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Bairro", 72));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Municipio", 72));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Uf", 2));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ContatoNome", 72));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CargoContato", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Telefone1", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Telefone1DDD", 3));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Telefone2", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Telefone2DDD", 3));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Telefone3", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Telefone3DDD", 3));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Radio", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Email", 255));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Site", 255));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CEPCobranca", 9));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("LogradouroCobranca", 72));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NumeroCobranca", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ComplementoCobranca", 72));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("BairroCobranca", 72));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("MunicipioCobranca", 72));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("UFCobranca", 2));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ContatoCobranca", 72));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CargoContatoCobranca", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("RadioCobranca", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("EmailCobranca", 255));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Observacoes", 4000));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Telefone1Cobranca", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Telefone1CobrancaDDD", 3));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Telefone2Cobranca", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Telefone2CobrancaDDD", 3));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Telefone3Cobranca", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Telefone3CobrancaDDD", 3));

            // With the third argument true, each pair is linked both ways. Editing either the
            // number or its area code rechecks the rules of the other, so their length checks stay
            // current together.
            ValidationRules.AddDependantProperty("Telefone1", "Telefone1DDD", true);
            ValidationRules.AddDependantProperty("Telefone2", "Telefone2DDD", true);
            ValidationRules.AddDependantProperty("Telefone3", "Telefone3DDD", true);

            ValidationRules.AddDependantProperty("Telefone1Cobranca", "Telefone1CobrancaDDD", true);
            ValidationRules.AddDependantProperty("Telefone2Cobranca", "Telefone2CobrancaDDD", true);
            ValidationRules.AddDependantProperty("Telefone3Cobranca", "Telefone3CobrancaDDD", true);

            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("UltimaAlteracaoUsuario", 50));
        }

        /// <summary>
        /// Instance rules depend on _tipoContato: contracting parties need CPF/CNPJ, name and
        /// address; drivers need CPF and name; owners need CPF/CNPJ, name and the lessee check.
        /// Every type gets the e-mail and birth date rules. DefinirTipoContato clears and calls
        /// this again when the type changes.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            base.AddInstanceBusinessRules();

            if (_tipoContato.Equals(SIVPP.Library.Contato.TipoContato.ContatoTipo.Contratante))
            {
                ValidationRules.AddInstanceRule(CommonRules.StringRequired, "CpfCnpj", "O campo 'CPF/CNPJ' é obrigatório");
                ValidationRules.AddInstanceRule(CommonRules.StringRequired, "NomeRazaoSocial", "O campo 'Nome/Razão Social' é obrigatório");
                ValidationRules.AddInstanceRule(CommonRules.StringRequired, "Logradouro", "O campo 'Logradouro' é obrigatório.");
                ValidationRules.AddInstanceRule(CommonRules.StringRequired, "Numero", "O campo 'Nº' é obrigatório.");
                ValidationRules.AddInstanceRule(CommonRules.StringRequired, "Municipio", "O campo 'Município' é obrigatório.");
                ValidationRules.AddInstanceRule(CommonRules.StringRequired, "Uf", "O campo 'UF' é obrigatório.");
            }

            if (_tipoContato.Equals(SIVPP.Library.Contato.TipoContato.ContatoTipo.Condutor))
            {
                ValidationRules.AddInstanceRule(CommonRules.StringRequired, "CpfCnpj", "O campo 'CPF' é obrigatório");
                ValidationRules.AddInstanceRule(CommonRules.StringRequired, "NomeRazaoSocial", "O campo 'Nome' é obrigatório");
            }

            if (_tipoContato.Equals(SIVPP.Library.Contato.TipoContato.ContatoTipo.Proprietario))
            {
                ValidationRules.AddInstanceRule(CommonRules.StringRequired, "CpfCnpj", "O campo 'CPF/CNPJ' é obrigatório");
                ValidationRules.AddInstanceRule(CommonRules.StringRequired, "NomeRazaoSocial", "O campo 'Nome/Razão Social' é obrigatório");
                // The message is attached to Arrendatario, while the check itself lives in
                // ArrendatarioRules; the Leasing setter reruns it.
                ValidationRules.AddInstanceRule(ArrendatarioRules, "Arrendatario", "O campo 'Arrendatário' é obrigatório.");
            }

            ValidationRules.AddInstanceRule(EmailRules, "Email", "O campo 'Email' é obrigatório.");
            ValidationRules.AddInstanceRule(NascimentoDataRule, "DataNascimento_Edit");
        }

        #region ArrendatarioRules

        /// <summary>
        /// Fails only when leasing is on and the lessee name is empty; with leasing off any lessee
        /// value passes.
        /// </summary>
        private bool ArrendatarioRules(object target, RuleArgs e)
        {
            if (_leasing && string.IsNullOrEmpty(_arrendatario)) return false;
            return true;
        }

        #endregion

        /// <summary>
        /// Per-type rules: the common length limits first, then the custom format checks.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #region EmailRules

        /// <summary>
        /// Requires an e-mail only for contracting parties and only while the global
        /// EmailContratanteObrigatorio parameter is set; every other case passes.
        /// </summary>
        private bool EmailRules(object target, RuleArgs e)
        {
            if (_tipoContato.Equals(SIVPP.Library.Contato.TipoContato.ContatoTipo.Contratante) && SIVPP.Library.Parametros.Parametro.Parametros.EmailContratanteObrigatorio)
            {
                if (string.IsNullOrEmpty(Email))
                    return false;
            }
            return true;
        }
        #endregion


        #region NascimentoDataRule

        /// <summary>
        /// An empty date (Text empty) passes. Otherwise the date must not be after today, so today
        /// passes and tomorrow fails with the message set on e.Description.
        /// </summary>
        private bool NascimentoDataRule(object target, RuleArgs e)
        {
            if (_dataNascimento.Text != string.Empty)
                if (_dataNascimento.Date > DateTime.Today)
                {
                    e.Description = "A data de nascimento não pode ser superior a data do dia atual.";
                    return false;
                }
            
            return true;
        }
        #endregion

        #endregion

        #endregion

		#region Authorization Rules

		/// <summary>
		/// Each permission check asks the current CSLA user for a fixed role name: ContatoGet,
		/// ContatoAdd, ContatoUpdate or ContatoDelete.
		/// </summary>
		public static bool CanGetObject()
		{
		    return ApplicationContext.User.IsInRole("ContatoGet");
		}

		public static bool CanAddObject()
		{
		    return ApplicationContext.User.IsInRole("ContatoAdd");
		}

		public static bool CanUpdateObject()
		{
            return ApplicationContext.User.IsInRole("ContatoUpdate");
		}

		public static bool CanDeleteObject()
		{
            return ApplicationContext.User.IsInRole("ContatoDelete");
		}

		#endregion

        /// <summary>
        /// The instance rules are rebuilt only when the type actually changes; asking for the
        /// current type leaves the existing rules in place.
        /// </summary>
        private void DefinirTipoContato(TipoContato.ContatoTipo tipoContato)
        {
            if (!_tipoContato.Equals(tipoContato))
            {
                _tipoContato = tipoContato;
                // Clearing first keeps rules from the previous type from lingering, for example
                // the contracting party's address requirements after switching to driver.
                ValidationRules.ClearInstanceRules();
                AddInstanceBusinessRules();
            }
        }

		#region Factory Methods

        private ContatoSivpp()
        { 
            /* require use of factory methods */
        }

        /// <summary>
        /// Creates a contact without criteria, which runs the parameterless DataPortal_Create; the
        /// group and contact type keep their defaults.
        /// </summary>
        public static ContatoSivpp New()
        {
            return DataPortal.Create<ContatoSivpp>();
        }

        /// <summary>
        /// Runs DataPortal_Create(CreateCriteria), which sets the management group and contact type
        /// before the first rule check.
        /// </summary>
        public static ContatoSivpp New(Guid gruposGerenciaisId, TipoContato.ContatoTipo tipoContato)
        {
            return DataPortal.Create<ContatoSivpp>(new CreateCriteria(gruposGerenciaisId, tipoContato));
        }

        /// <summary>
        /// Fetch by Id; the contact type is used only to pick the instance rules and is not sent to
        /// the database.
        /// </summary>
        public static ContatoSivpp Get(Guid id, TipoContato.ContatoTipo tipoContato)
        {
            return DataPortal.Fetch<ContatoSivpp>(new Criteria(id, tipoContato));
        }

        [Serializable()]
        private class Criteria
        {
            public Guid Id;
            public TipoContato.ContatoTipo TipoContato;
            public Criteria(Guid id, TipoContato.ContatoTipo tipoContato)
            {
                Id = id;
                TipoContato = tipoContato;
            }
        }

        /// <summary>
        /// Protected rather than private because DataPortal_Create(CreateCriteria) is a protected
        /// method that takes it.
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            public Guid GrupoGerencialId;
            public TipoContato.ContatoTipo TipoContato;
            public CreateCriteria(Guid grupoGerencialId, TipoContato.ContatoTipo tipoContato)
            {
                GrupoGerencialId = grupoGerencialId;
                TipoContato = tipoContato;
            }
        }

        /// <summary>
        /// Fetches the record first and deletes it only when the fetch found data, so a missing Id
        /// is a silent no-op. Delete, ApplyEdit and Save mark the object deleted and then persist
        /// it through DataPortal_DeleteSelf.
        /// </summary>
        public static void Delete(Guid id, TipoContato.ContatoTipo tipoContato)
        {
            ContatoSivpp tmp = Get(id, tipoContato);
            if (tmp.HasData)
            {
                tmp.Delete();
                tmp.ApplyEdit();
                tmp.Save();
            }
        }

        #endregion

		#region Data Access

		/// <summary>
		/// RunLocal keeps creation on the client side because no database access is needed.
		/// </summary>
		[RunLocal()]
		protected override void DataPortal_Create()
		{
            ValidationRules.CheckRules();
		}

		[RunLocal()]
		protected void DataPortal_Create(CreateCriteria criteria)
		{
            _principal_GrupoGerencialId = criteria.GrupoGerencialId;
			// The type must be set before CheckRules so the rules checked are those of the
			// requested type; ApplyEdit between them commits the initial state.
			DefinirTipoContato(criteria.TipoContato);
			ApplyEdit();
			ValidationRules.CheckRules();
		}

		private void DataPortal_Fetch(Criteria criteria)
		{
            // Sets the type first so the CheckRules call inside ExecuteFetch evaluates the
            // matching instance rules.
            DefinirTipoContato(criteria.TipoContato);
			using (SqlConnection cn = new SqlConnection(Database.FinanceiroConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					// An open failure is wrapped together with the connection, so callers see a
					// connection error rather than a raw SqlException.
					throw new DatabaseConnectionException(cn, ex);
				}
				ExecuteFetch(cn, criteria);
			}
		}

		private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "Principal_Contatos_Get";
				cm.Parameters.AddWithValue("@Id", criteria.Id);
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					// The order matters: fields are loaded, then the rules run, because direct
					// field writes trigger no validation; FetchChildren then derives the type
					// display name.
					FetchObject(dr);
					ValidationRules.CheckRules();
					FetchChildren(dr);
				}
			}
		}

		private void FetchObject(SafeDataReader dr)
		{
            // When ReadData returns false the method leaves all fields at their defaults; callers
            // detect this through HasData, as Delete and TryGet do.
            if (!ReadData(dr)) return;

			try
			{
				_id = dr.GetGuid("Id");
				_principal_GrupoGerencialId = dr.GetGuid("Principal_GrupoGerencialId");
				_cpfCnpj = dr.GetString("CPF_CNPJ");
				_nomeRazaoSocial = dr.GetString("Nome_RazaoSocial");
				_nomeFantasia = dr.GetString("NomeFantasia");
				_situacao = dr.GetString("Situacao");
				_contatoTipo = dr.GetGuid("ContatoTipo");
				_documentoTipo = dr.GetString("DocumentoTipo");
				_documentoNumero = dr.GetString("DocumentoNumero");
				_inscricaoEstadual = dr.GetString("InscricaoEstadual");
				_inscricaoMunicipal = dr.GetString("InscricaoMunicipal");
                _cep = dr.GetString("CEP");
				_logradouro = dr.GetString("Logradouro");
				_numero = dr.GetString("Numero");
				_complemento = dr.GetString("Complemento");
				_bairro = dr.GetString("Bairro");
				_municipio = dr.GetString("Municipio");
				_uf = dr.GetString("UF");
				_contatoNome = dr.GetString("ContatoNome");
				_cargoContato = dr.GetString("CargoContato");
				_telefone1Tipo = dr.GetGuid("Telefone1Tipo");
				_telefone1DDD = dr.GetString("Telefone1DDD");
				_telefone1 = dr.GetString("Telefone1");
				_telefone2Tipo = dr.GetGuid("Telefone2Tipo");
				_telefone2DDD = dr.GetString("Telefone2DDD");
				_telefone2 = dr.GetString("Telefone2");
				_telefone3Tipo = dr.GetGuid("Telefone3Tipo");
				_telefone3DDD = dr.GetString("Telefone3DDD");
				_telefone3 = dr.GetString("Telefone3");
				_radio = dr.GetString("Radio");
				_email = dr.GetString("Email");
				_site = dr.GetString("Site");
				_cepcobranca = dr.GetString("CEPCobranca");
				_logradouroCobranca = dr.GetString("LogradouroCobranca");
				_numeroCobranca = dr.GetString("NumeroCobranca");
				_complementoCobranca = dr.GetString("ComplementoCobranca");
				_bairroCobranca = dr.GetString("BairroCobranca");
				_municipioCobranca = dr.GetString("MunicipioCobranca");
				_ufcobranca = dr.GetString("UFCobranca");
				_contatoCobranca = dr.GetString("ContatoCobranca");
				_cargoContatoCobranca = dr.GetString("CargoContatoCobranca");
				_telefone1CobrancaTipo = dr.GetGuid("Telefone1CobrancaTipo");
				_telefone1CobrancaDDD = dr.GetString("Telefone1CobrancaDDD");
				_telefone1Cobranca = dr.GetString("Telefone1Cobranca");
				_telefone2CobrancaTipo = dr.GetGuid("Telefone2CobrancaTipo");
				_telefone2CobrancaDDD = dr.GetString("Telefone2CobrancaDDD");
				_telefone2Cobranca = dr.GetString("Telefone2Cobranca");
				_telefone3CobrancaTipo = dr.GetGuid("Telefone3CobrancaTipo");
				_telefone3CobrancaDDD = dr.GetString("Telefone3CobrancaDDD");
				_telefone3Cobranca = dr.GetString("Telefone3Cobranca");
				_radioCobranca = dr.GetString("RadioCobranca");
				_emailCobranca = dr.GetString("EmailCobranca");
				_ativo = dr.GetBoolean("Ativo");
				_matrizFilial = dr.GetBoolean("MatrizFilial");
				_observacoes = dr.GetString("Observacoes");
				_leasing = dr.GetBoolean("Leasing");
				_nomeReferencia = dr.GetString("NomeReferencia");
				// The version is read through the indexer and cast, since it is a byte array
				// rather than one of the typed getters used above.
				_registroVersao = (byte[])dr["RegistroVersao"];
				// Passing the field's own EmptyIsMin keeps a null database value as an empty date,
				// and DateTimeKind.Local tags the values as local time.
				_ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.EmptyIsMin, DateTimeKind.Local);
				_ultimaAlteracaoUsuario = dr.GetString("UltimaAlteracaoUsuario");
				_entradaDataHora = dr.GetSmartDate("EntradaDataHora", _entradaDataHora.EmptyIsMin, DateTimeKind.Local);
				_entradaUsuario = dr.GetString("EntradaUsuario");
				_dataNascimento = dr.GetSmartDate("DataNascimento", _dataNascimento.EmptyIsMin, DateTimeKind.Local);
			}
			catch (Exception ex)
			{
				// Any read or cast error, such as a missing column, surfaces as a
				// DataReaderException wrapping the original.
				throw new DataReaderException(ex);
			}
		}

		/// <summary>
		/// FetchObject writes _contatoTipo directly, bypassing the setter that fills the display
		/// name, so the name is looked up here.
		/// </summary>
		private void FetchChildren(SafeDataReader dr)
		{
            _contatoTipoString = FinanceiroLibrary.ContatosTipos.ContatoTipo.ObterNome(_contatoTipo);
		}

		/// <summary>
		/// Opens the connection with the same wrapping as fetch, inserts, and then calls
		/// UpdateChildren on the same connection.
		/// </summary>
		protected override void DataPortal_Insert()
		{
			using (SqlConnection cn = new SqlConnection(Database.FinanceiroConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}
				ExecuteInsert(cn);
				UpdateChildren(cn);
			}
		}

		private void ExecuteInsert(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "Principal_Contatos_Add";
				AddInsertParameters(cm);
				try
				{
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					// CheckDataBaseRules throws on every path, so the version read below runs only
					// after the procedure succeeded.
					CheckDataBaseRules(ex);
				}
                // The procedure returns the new timestamp in an output parameter; keeping it lets
                // the next update send the current version.
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
			}
		}

		/// <summary>
		/// Empty Guids for the contact type and phone types are sent as typed NULL UniqueIdentifier
		/// parameters instead of Guid.Empty. Strings go as they are, including empty ones, and
		/// dates go through SmartDate.DBValue.
		/// </summary>
		private void AddInsertParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@Principal_GrupoGerencialId", _principal_GrupoGerencialId);
			cm.Parameters.AddWithValue("@CPF_CNPJ", _cpfCnpj);
			cm.Parameters.AddWithValue("@Nome_RazaoSocial", _nomeRazaoSocial);
			cm.Parameters.AddWithValue("@NomeFantasia", _nomeFantasia);
			cm.Parameters.AddWithValue("@Situacao", _situacao);
			if (!_contatoTipo.Equals(Guid.Empty))
				cm.Parameters.AddWithValue("@ContatoTipo", _contatoTipo);
			else
				cm.Parameters.Add("@ContatoTipo", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
			cm.Parameters.AddWithValue("@DocumentoTipo", _documentoTipo);
			cm.Parameters.AddWithValue("@DocumentoNumero", _documentoNumero);
			cm.Parameters.AddWithValue("@InscricaoEstadual", _inscricaoEstadual);
			cm.Parameters.AddWithValue("@InscricaoMunicipal", _inscricaoMunicipal);
			cm.Parameters.AddWithValue("@CEP", _cep);
			cm.Parameters.AddWithValue("@Logradouro", _logradouro);
			cm.Parameters.AddWithValue("@Numero", _numero);
			cm.Parameters.AddWithValue("@Complemento", _complemento);
			cm.Parameters.AddWithValue("@Bairro", _bairro);
			cm.Parameters.AddWithValue("@Municipio", _municipio);
			cm.Parameters.AddWithValue("@UF", _uf);
			cm.Parameters.AddWithValue("@ContatoNome", _contatoNome);
			cm.Parameters.AddWithValue("@CargoContato", _cargoContato);
			if (!_telefone1Tipo.Equals(Guid.Empty))
				cm.Parameters.AddWithValue("@Telefone1Tipo", _telefone1Tipo);
			else
				cm.Parameters.Add("@Telefone1Tipo", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
			cm.Parameters.AddWithValue("@Telefone1DDD", _telefone1DDD);
			cm.Parameters.AddWithValue("@Telefone1", _telefone1);
			if (!_telefone2Tipo.Equals(Guid.Empty))
				cm.Parameters.AddWithValue("@Telefone2Tipo", _telefone2Tipo);
			else
				cm.Parameters.Add("@Telefone2Tipo", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
			cm.Parameters.AddWithValue("@Telefone2DDD", _telefone2DDD);
			cm.Parameters.AddWithValue("@Telefone2", _telefone2);
			if (!_telefone3Tipo.Equals(Guid.Empty))
				cm.Parameters.AddWithValue("@Telefone3Tipo", _telefone3Tipo);
			else
				cm.Parameters.Add("@Telefone3Tipo", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
			cm.Parameters.AddWithValue("@Telefone3DDD", _telefone3DDD);
			cm.Parameters.AddWithValue("@Telefone3", _telefone3);
			cm.Parameters.AddWithValue("@Radio", _radio);
			cm.Parameters.AddWithValue("@Email", _email);
			cm.Parameters.AddWithValue("@Site", _site);
			cm.Parameters.AddWithValue("@CEPCobranca", _cepcobranca);
			cm.Parameters.AddWithValue("@LogradouroCobranca", _logradouroCobranca);
			cm.Parameters.AddWithValue("@NumeroCobranca", _numeroCobranca);
			cm.Parameters.AddWithValue("@ComplementoCobranca", _complementoCobranca);
			cm.Parameters.AddWithValue("@BairroCobranca", _bairroCobranca);
			cm.Parameters.AddWithValue("@MunicipioCobranca", _municipioCobranca);
			cm.Parameters.AddWithValue("@UFCobranca", _ufcobranca);
			cm.Parameters.AddWithValue("@ContatoCobranca", _contatoCobranca);
			cm.Parameters.AddWithValue("@CargoContatoCobranca", _cargoContatoCobranca);
			if (!_telefone1CobrancaTipo.Equals(Guid.Empty))
				cm.Parameters.AddWithValue("@Telefone1CobrancaTipo", _telefone1CobrancaTipo);
			else
				cm.Parameters.Add("@Telefone1CobrancaTipo", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
			cm.Parameters.AddWithValue("@Telefone1CobrancaDDD", _telefone1CobrancaDDD);
			cm.Parameters.AddWithValue("@Telefone1Cobranca", _telefone1Cobranca);
			if (!_telefone2CobrancaTipo.Equals(Guid.Empty))
				cm.Parameters.AddWithValue("@Telefone2CobrancaTipo", _telefone2CobrancaTipo);
			else
				cm.Parameters.Add("@Telefone2CobrancaTipo", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
			cm.Parameters.AddWithValue("@Telefone2CobrancaDDD", _telefone2CobrancaDDD);
			cm.Parameters.AddWithValue("@Telefone2Cobranca", _telefone2Cobranca);
			if (!_telefone3CobrancaTipo.Equals(Guid.Empty))
				cm.Parameters.AddWithValue("@Telefone3CobrancaTipo", _telefone3CobrancaTipo);
			else
				cm.Parameters.Add("@Telefone3CobrancaTipo", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
			cm.Parameters.AddWithValue("@Telefone3CobrancaDDD", _telefone3CobrancaDDD);
			cm.Parameters.AddWithValue("@Telefone3Cobranca", _telefone3Cobranca);
			cm.Parameters.AddWithValue("@RadioCobranca", _radioCobranca);
			cm.Parameters.AddWithValue("@EmailCobranca", _emailCobranca);
			cm.Parameters.AddWithValue("@Ativo", _ativo);
            cm.Parameters.AddWithValue("@MatrizFilial", _matrizFilial);
			cm.Parameters.AddWithValue("@Observacoes", _observacoes);
			cm.Parameters.AddWithValue("@Leasing", _leasing);
			cm.Parameters.AddWithValue("@NomeReferencia", _nomeReferencia);
			cm.Parameters.AddWithValue("@UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.DBValue);
			cm.Parameters.AddWithValue("@UltimaAlteracaoUsuario", _ultimaAlteracaoUsuario);
			cm.Parameters.AddWithValue("@EntradaDataHora", _entradaDataHora.DBValue);
			cm.Parameters.AddWithValue("@EntradaUsuario", _entradaUsuario);
            // Registered as an output Timestamp parameter so ExecuteInsert can read the row
            // version the procedure produced.
            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
			cm.Parameters.AddWithValue("@DataNascimento", _dataNascimento.DBValue);
		}

		/// <summary>
		/// Runs the update only when IsDirty; a clean object still opens the connection and calls
		/// UpdateChildren.
		/// </summary>
		protected override void DataPortal_Update()
		{
			using (SqlConnection cn = new SqlConnection(Database.FinanceiroConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}
				if (IsDirty)
					ExecuteUpdate(cn);
				UpdateChildren(cn);
			}
		}

		private void ExecuteUpdate(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "Principal_Contatos_Update";
				AddUpdateParameters(cm);
				try
				{
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					CheckDataBaseRules(ex);
				}
                // Replaces the stored version with the one returned by the update, so a second
                // save from the same instance sends the newer value.
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
			}
		}

		private void AddUpdateParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@Principal_GrupoGerencialId", _principal_GrupoGerencialId);
			cm.Parameters.AddWithValue("@CPF_CNPJ", _cpfCnpj);
			cm.Parameters.AddWithValue("@Nome_RazaoSocial", _nomeRazaoSocial);
			cm.Parameters.AddWithValue("@NomeFantasia", _nomeFantasia);
			cm.Parameters.AddWithValue("@Situacao", _situacao);
			if (!_contatoTipo.Equals(Guid.Empty))
				cm.Parameters.AddWithValue("@ContatoTipo", _contatoTipo);
			else
				cm.Parameters.Add("@ContatoTipo", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
			cm.Parameters.AddWithValue("@DocumentoTipo", _documentoTipo);
			cm.Parameters.AddWithValue("@DocumentoNumero", _documentoNumero);
			cm.Parameters.AddWithValue("@InscricaoEstadual", _inscricaoEstadual);
			cm.Parameters.AddWithValue("@InscricaoMunicipal", _inscricaoMunicipal);
			cm.Parameters.AddWithValue("@CEP", _cep);
			cm.Parameters.AddWithValue("@Logradouro", _logradouro);
			cm.Parameters.AddWithValue("@Numero", _numero);
			cm.Parameters.AddWithValue("@Complemento", _complemento);
			cm.Parameters.AddWithValue("@Bairro", _bairro);
			cm.Parameters.AddWithValue("@Municipio", _municipio);
			cm.Parameters.AddWithValue("@UF", _uf);
			cm.Parameters.AddWithValue("@ContatoNome", _contatoNome);
			cm.Parameters.AddWithValue("@CargoContato", _cargoContato);
			if (!_telefone1Tipo.Equals(Guid.Empty))
				cm.Parameters.AddWithValue("@Telefone1Tipo", _telefone1Tipo);
			else
				cm.Parameters.Add("@Telefone1Tipo", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
			cm.Parameters.AddWithValue("@Telefone1DDD", _telefone1DDD);
			cm.Parameters.AddWithValue("@Telefone1", _telefone1);
			if (!_telefone2Tipo.Equals(Guid.Empty))
				cm.Parameters.AddWithValue("@Telefone2Tipo", _telefone2Tipo);
			else
				cm.Parameters.Add("@Telefone2Tipo", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
			cm.Parameters.AddWithValue("@Telefone2DDD", _telefone2DDD);
			cm.Parameters.AddWithValue("@Telefone2", _telefone2);
			if (!_telefone3Tipo.Equals(Guid.Empty))
				cm.Parameters.AddWithValue("@Telefone3Tipo", _telefone3Tipo);
			else
				cm.Parameters.Add("@Telefone3Tipo", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
			cm.Parameters.AddWithValue("@Telefone3DDD", _telefone3DDD);
			cm.Parameters.AddWithValue("@Telefone3", _telefone3);
			cm.Parameters.AddWithValue("@Radio", _radio);
			cm.Parameters.AddWithValue("@Email", _email);
			cm.Parameters.AddWithValue("@Site", _site);
			cm.Parameters.AddWithValue("@CEPCobranca", _cepcobranca);
			cm.Parameters.AddWithValue("@LogradouroCobranca", _logradouroCobranca);
			cm.Parameters.AddWithValue("@NumeroCobranca", _numeroCobranca);
			cm.Parameters.AddWithValue("@ComplementoCobranca", _complementoCobranca);
			cm.Parameters.AddWithValue("@BairroCobranca", _bairroCobranca);
			cm.Parameters.AddWithValue("@MunicipioCobranca", _municipioCobranca);
			cm.Parameters.AddWithValue("@UFCobranca", _ufcobranca);
			cm.Parameters.AddWithValue("@ContatoCobranca", _contatoCobranca);
			cm.Parameters.AddWithValue("@CargoContatoCobranca", _cargoContatoCobranca);
			if (!_telefone1CobrancaTipo.Equals(Guid.Empty))
				cm.Parameters.AddWithValue("@Telefone1CobrancaTipo", _telefone1CobrancaTipo);
			else
				cm.Parameters.Add("@Telefone1CobrancaTipo", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
			cm.Parameters.AddWithValue("@Telefone1CobrancaDDD", _telefone1CobrancaDDD);
			cm.Parameters.AddWithValue("@Telefone1Cobranca", _telefone1Cobranca);
			if (!_telefone2CobrancaTipo.Equals(Guid.Empty))
				cm.Parameters.AddWithValue("@Telefone2CobrancaTipo", _telefone2CobrancaTipo);
			else
				cm.Parameters.Add("@Telefone2CobrancaTipo", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
			cm.Parameters.AddWithValue("@Telefone2CobrancaDDD", _telefone2CobrancaDDD);
			cm.Parameters.AddWithValue("@Telefone2Cobranca", _telefone2Cobranca);
			if (!_telefone3CobrancaTipo.Equals(Guid.Empty))
				cm.Parameters.AddWithValue("@Telefone3CobrancaTipo", _telefone3CobrancaTipo);
			else
				cm.Parameters.Add("@Telefone3CobrancaTipo", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
			cm.Parameters.AddWithValue("@Telefone3CobrancaDDD", _telefone3CobrancaDDD);
			cm.Parameters.AddWithValue("@Telefone3Cobranca", _telefone3Cobranca);
			cm.Parameters.AddWithValue("@RadioCobranca", _radioCobranca);
			cm.Parameters.AddWithValue("@EmailCobranca", _emailCobranca);
			cm.Parameters.AddWithValue("@Ativo", _ativo);
            cm.Parameters.AddWithValue("@MatrizFilial", _matrizFilial);
			cm.Parameters.AddWithValue("@Observacoes", _observacoes);
			cm.Parameters.AddWithValue("@Leasing", _leasing);
			cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
			cm.Parameters.AddWithValue("@NomeReferencia", _nomeReferencia);
			cm.Parameters.AddWithValue("@UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.DBValue);
			cm.Parameters.AddWithValue("@UltimaAlteracaoUsuario", _ultimaAlteracaoUsuario);
			cm.Parameters.AddWithValue("@EntradaDataHora", _entradaDataHora.DBValue);
			cm.Parameters.AddWithValue("@EntradaUsuario", _entradaUsuario);
            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
			cm.Parameters.AddWithValue("@DataNascimento", _dataNascimento.DBValue);
		}

        private void UpdateChildren(SqlConnection cn)
		{
        }

		/// <summary>
		/// ExecuteDelete reads only criteria.Id, so the fixed Contratante type here does not affect
		/// which row is removed.
		/// </summary>
		protected override void DataPortal_DeleteSelf()
		{
			DataPortal_Delete(new Criteria(_id, SIVPP.Library.Contato.TipoContato.ContatoTipo.Contratante));
		}

		private void DataPortal_Delete(Criteria criteria)
		{
			using (SqlConnection cn = new SqlConnection(Database.FinanceiroConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}
				ExecuteDelete(cn, criteria);
			}
		}

		/// <summary>
		/// Database errors go through CheckDataBaseRules, so a contact still referenced by service
		/// orders yields the specific restriction message instead of a raw SqlException.
		/// </summary>
		private void ExecuteDelete(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "Principal_Contatos_Delete";
				cm.Parameters.AddWithValue("@Id", criteria.Id);
				try
				{
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					CheckDataBaseRules(ex);
				}
			}
		}

		#endregion

		#region Auxiliary Methods

        /// <summary>
        /// Before persisting, resets MatrizFilial for non-CNPJ documents and stamps the audit
        /// fields. In both branches the final user and time come from ApplicationContext.User and
        /// InternalDateTime.Now, and new objects also receive entry stamps.
        /// </summary>
        public override ContatoSivpp Save()
        {
            // Going through the property rather than the field marks the object dirty and notifies
            // when the flag actually changes.
            if(!PessoaJuridica)
                MatrizFilial=false;

            _ultimaAlteracaoUsuario = SivppPrincipal.UserIdentity.Name;
			_ultimaAlteracaoDataHora = new SmartDate(InternalDateTime.Now);
			if (IsNew)
			{
				_entradaUsuario = ApplicationContext.User.Identity.Name;
				_entradaDataHora = new SmartDate(InternalDateTime.Now);
				_ultimaAlteracaoUsuario = ApplicationContext.User.Identity.Name;
				_ultimaAlteracaoDataHora = new SmartDate(InternalDateTime.Now);
			}
			else
			{
				_ultimaAlteracaoUsuario = ApplicationContext.User.Identity.Name;
				_ultimaAlteracaoDataHora = new SmartDate(InternalDateTime.Now);
			}
            // The base Save runs insert, update or delete through DataPortal and returns the
            // resulting object, which callers must use in place of this one.
            return base.Save();
        }

		/// <summary>
		/// Maps SQL errors to messages by searching constraint names in the text, so the order of
		/// checks matters. PK_ and IX_ come first, the three named service-order foreign keys
		/// precede the generic FK_ test, and an error containing
		/// FK_SIVPP_OrdensServicoCondutor_Principal_Contatos gets the specific message. Number
		/// 50000 is what SQL Server assigns to RAISERROR with a message string, so that text is
		/// passed through, and anything else is rethrown.
		/// </summary>
		private void CheckDataBaseRules(SqlException ex)
		{
			if (ex.Message.Contains("PK_"))
				throw new DatabaseValidationException(string.Format("A chave primária '{0}' já existe no sistema.", _id.ToString()));
			if (ex.Message.Contains("IX_"))
				throw new DatabaseValidationException(string.Format("O CPF/CNPJ '{0}' já existe no sistema.", _cpfCnpj.ToString()));
            if (ex.Message.Contains("FK_SIVPP_OrdensServicoCondutor_Principal_Contatos"))
				throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_OrdensServico_Principal_Contatos));
            if (ex.Message.Contains("FK_SIVPP_OrdensServicoContratante_Principal_Contatos"))
				throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_OrdensServico_Principal_Contatos));
            if (ex.Message.Contains("FK_SIVPP_OrdensServicoProprietario_Principal_Contatos"))
				throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_OrdensServico_Principal_Contatos));
			if (ex.Message.Contains("FK_"))
				throw new DatabaseValidationException("A tabela contato não pode ser excluída pois existe registro de <chave estrangeira> vinculado a ela.");
            if (ex.Number == 50000) 
                throw new DatabaseValidationException(ex.Message);
            throw ex;
        }

        /// <summary>
        /// Returns a Mensagem instead of throwing. A fetch exception is converted by CatchGetBlock,
        /// with businessObject left null. When verificarHasData is set and no row was found, the
        /// message reports the type name as not found while businessObject still holds the empty
        /// instance.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, TipoContato.ContatoTipo tipoContato, out ContatoSivpp businessObject, bool verificarHasData)
        {
            var mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(id, tipoContato);
            }
            catch (Exception excecao)
            {
                SIVPP_Mensagens.ExceptionHandlerBlock.CatchGetBlock(excecao, ref mensagem);
                return mensagem;
            }
            if (verificarHasData && !businessObject.HasData)
            {
                mensagem = new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado,
                                                   businessObject.GetType().Name));
                return mensagem;
            }
            return mensagem;
        }

        /// <summary>
        /// The overload most callers use; it always treats a missing record as a failure.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, TipoContato.ContatoTipo tipoContato, out ContatoSivpp businessObject)
        {
            return TryGet(id, tipoContato, out businessObject, true);
        }

        /// <summary>
        /// Wraps the parameterless New, so the created contact has no group or type from criteria;
        /// errors become a Mensagem via CatchNewBlock.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryNew(out ContatoSivpp businessObject)
        {
            var mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = New();
            }
            catch (Exception excecao)
            {
                SIVPP_Mensagens.ExceptionHandlerBlock.CatchNewBlock(excecao, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Any error from Delete, including database restriction messages, is converted into the
        /// returned Mensagem by CatchDeleteBlock.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryDelete(Guid id, TipoContato.ContatoTipo tipoContato)
        {
            var mensagem = new OtimizaCoreSF.Mensagem();
            try
            {
                Delete(id, tipoContato);
            }
            catch (Exception excecao)
            {
                SIVPP_Mensagens.ExceptionHandlerBlock.CatchDeleteBlock(excecao, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Passed by ref because Save returns the persisted object, which replaces the caller's
        /// reference on success. On a null argument, a validation failure or an exception the
        /// reference is left unchanged and the Mensagem explains why.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TrySave(ref ContatoSivpp businessObject)
        {
            var mensagem = new OtimizaCoreSF.Mensagem();
            try
            {
                // The null check throws and catches locally only to build the argument-null
                // message with the stack trace text.
                if (ReferenceEquals(businessObject, null))
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception excecao)
            {
                mensagem =
                    new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo,
                                                           excecao.StackTrace));
                return mensagem;
            }
            try
            {
                // An invalid object is never sent to the database; the broken rules collection is
                // rendered into the message instead.
                if (!businessObject.IsValid)
                {
                    mensagem =
                        new OtimizaCoreSF.Mensagem(
                            String.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido,
                                          businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception excecao)
            {
                SIVPP_Mensagens.ExceptionHandlerBlock.CatchSaveBlock(excecao, ref mensagem);
            }
            return mensagem;
        }

        #region Endereco

        /// <summary>
        /// Street followed by ", " and the number when one is set. For example "Rua A" with number
        /// "10" gives "Rua A, 10", and with an empty number just "Rua A".
        /// </summary>
        public string Endereco
        {
            get
            {
                string endereco = _logradouro;
                if (Numero != String.Empty) endereco += ", " + _numero;
                return endereco;
            }
        }

        #endregion

        #region TelefoneCompleto

        /// <summary>
        /// Formatted phones for display, built from the stored area code and number by
        /// FormatarTelefone; each getter pairs a number with its own DDD.
        /// </summary>
        public string TelefoneCompleto1
        {
            get { return FormatarTelefone(_telefone1DDD, _telefone1); }
        }

        public string TelefoneCompleto2
        {
            get { return FormatarTelefone(_telefone2DDD, _telefone2); }
        }

        public string TelefoneCompleto3
        {
            get { return FormatarTelefone(_telefone3DDD, _telefone3); }
        }

        public string TelefoneCobrancaCompleto1
        {
            get { return FormatarTelefone(_telefone1CobrancaDDD, _telefone1Cobranca); }
        }

        public string TelefoneCobrancaCompleto2
        {
            get { return FormatarTelefone(_telefone2CobrancaDDD, _telefone2Cobranca); }
        }

        public string TelefoneCobrancaCompleto3
        {
            get { return FormatarTelefone(_telefone3CobrancaDDD, _telefone3Cobranca); }
        }

        /// <summary>
        /// An empty number gives an empty result even when a DDD exists. Otherwise masks are
        /// stripped, a non-empty DDD becomes "(11) " for input "11", and the number is re-masked
        /// with one of the two patterns.
        /// </summary>
        private static string FormatarTelefone(string ddd, string telefone)
        {
            if (telefone == String.Empty) return string.Empty;
            
            ddd = MaskedString.RemoveMask(ddd);
            telefone = MaskedString.RemoveMask(telefone);

            if (ddd != String.Empty) ddd = String.Format("({0}) ", ddd);
            telefone = MaskedString.RenderMask(telefone, "####-####", "#####-####");
            return ddd + telefone;
        }

        #endregion

        #region Fabrica

        /// <summary>
        /// Normalizes the document to the stored masked form so the lookup matches how the CpfCnpj
        /// setter saves it. Returns false with contato null when no row matches; otherwise loads
        /// the contact with the given type.
        /// </summary>
        public static bool ObterPorCpfCnpj(string cpfCnpj, TipoContato.ContatoTipo tipoContato, out ContatoSivpp contato)
        {
            contato = null;
            cpfCnpj = MaskedString.RemoveMask(cpfCnpj);
            cpfCnpj = MaskedString.RenderMask(cpfCnpj, "###.###.###-##", "##.###.###/####-##");

            // The value is embedded in a filter expression for ContatoViewListInfo.GetId; single
            // quotes are doubled so they stay inside the quoted literal.
            var id = ContatoViewListInfo.GetId(string.Format("CPF_CNPJ='{0}'", (cpfCnpj ?? string.Empty).Replace("'", "''")));
            if (id == Guid.Empty)
                return false;

            contato = Get(id, tipoContato);
            return true;
        }

        #endregion

        /// <summary>
        /// Uses the main e-mail and falls back to the billing e-mail when the main one is empty.
        /// When several addresses are separated by ';' only the first is returned, so
        /// "first;second" yields "first".
        /// </summary>
        public string EmailParaNfse
        {
            get
            {
                string email = string.Empty;
                if (this._email != string.Empty)
                    email = this._email;
                else
                    email = this._emailCobranca;

                if(email.Contains(";"))
                    email = email.Split(';')[0];

                return email;
            }
        }

        /// <summary>
        /// Clears both registrations when the document is not a CNPJ, writing the fields directly,
        /// then signals that attributes changed so bound views refresh the cleared values.
        /// </summary>
        private void AtualizarDadosConformeCpfCnpj()
        {
            if (!PessoaJuridica)
            {
                _inscricaoEstadual = string.Empty; 
                _inscricaoMunicipal = string.Empty;
            }
            AttributesHaveChanged();
        }

        /// <summary>
        /// Returns an empty string for Guid.Empty or when TryGet fails, including a missing record.
        /// Otherwise it returns the masked CPF/CNPJ, " - " and the name.
        /// </summary>
        public static string ObterNome(Guid contatoId, TipoContato.ContatoTipo tipoContato)
        {
            var nome = string.Empty;
            if (contatoId == Guid.Empty)
                return nome;

            ContatoSivpp contato;
            if (TryGet(contatoId, tipoContato, out contato).Sucesso)
            {
                nome = string.Format("{0} - {1}", contato.CpfCnpj, contato.NomeRazaoSocial);
            }
            return nome;
        }
        #endregion

	}

}
