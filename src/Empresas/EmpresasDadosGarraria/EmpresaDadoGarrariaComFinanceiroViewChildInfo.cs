using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Empresas.EmpresasDadosGarraria
{
    /// <summary>
    /// Dados Garraria de Empresas (Apenas un registro por empresa Sivpp 1:1). Filiais guardam os mesmos valores que suas Matrizes no caso.
    /// </summary>
    [Serializable()]
    public class EmpresaDadoGarrariaComFinanceiroViewChildInfo : ReadOnlyBase<EmpresaDadoGarrariaComFinanceiroViewChildInfo>
    {
        #region Attributes

        /// <summary>
        /// These defaults match what SafeDataReader returns for a DB null, which is empty string,
        /// 0, false or Guid.Empty. Guid.Empty therefore means "not set".
        /// </summary>
        private Guid _principal_EmpresasId = Guid.Empty;
        private bool _oiapp = false;
        private bool _oiva = false;
        private bool _li = false;
        private string _numeroOiapp = string.Empty;
        private string _numeroOiva = string.Empty;
        private string _numeroLi = string.Empty;
        private string _carimboCIV = string.Empty;
        private string _carimboCIPP = string.Empty;
        private string _carimboCIVCIPP = string.Empty;
        private string _prefixoOs = string.Empty;
        private string _sufixoOs = string.Empty;
        /// <summary>
        /// 0 when the column is null, so callers formatting OS numbers need a fallback width.
        /// </summary>
        private int _numeroDigitosOs = 0;
        private Guid _dadosGarrariaId = Guid.Empty;
        private string _nomeFantasia = string.Empty;
        private string _nomeRazaoSocial = string.Empty;
        private string _cpfCnpj = string.Empty;
        private string _inscricaoEstadual = string.Empty;
        private string _inscricaoMunicipal = string.Empty;
        private string _cep = string.Empty;
        private string _logradouro = string.Empty;
        private string _numero = string.Empty;
        private string _complemento = string.Empty;
        private string _bairro = string.Empty;
        private string _municipio = string.Empty;
        private int _municipioCodigoIBGE = 0;
        private string _uf = string.Empty;
        private string _email = string.Empty;
        private string _site = string.Empty;
        /// <summary>
        /// Rates are held as double, so summing or comparing them can show binary rounding. For
        /// example, 0.1 + 0.2 is not exactly 0.3.
        /// </summary>
        private double _aliquotaPIS = 0;
        private double _aliquotaCOFINS = 0;
        private double _aliquotaCS = 0;
        private double _aliquotaIR = 0;
        /// <summary>
        /// Read with GetByte, so the column must be tinyint. A wider SQL type fails the fetch
        /// instead of being narrowed.
        /// </summary>
        private byte _codigoRegimeEspecialTributacao = 0;
        private bool _optanteSimplesNacional = false;
        private bool _incentivadorCultural = false;
        private int _codigoNaturezaOperacaoPrincipal = 0;
        private string _serieRPS = string.Empty;
        private bool _ativo = false;
        private string _nomeEnvio = string.Empty;
        private string _enderecoEmail = string.Empty;
        private string _usuario = string.Empty;
        private string _senha = string.Empty;
        private string _servidorSMTP = string.Empty;
        private string _portaSMTP = string.Empty;
        private string _observacoes = string.Empty;
        private Guid _grupoGerencialId = Guid.Empty;
        private string _contatoCargo = string.Empty;
        private string _contatoNome = string.Empty;
        /// <summary>
        /// Created with emptyIsMin true, so a missing date is the empty SmartDate rather than an
        /// arbitrary date.
        /// </summary>
        private SmartDate _dataCadastro = new SmartDate(true);

        private string _nomeIdentificacaoRapida = string.Empty;
        private string _loginEmpresarial = string.Empty;
        private string _senhaEmpresarial = string.Empty;
        private string _grupoGerencialNome = string.Empty;

        private Guid _cnaeId = Guid.Empty;
        private Guid _cnaeServicoId = Guid.Empty;

        private string _telefone1DDD = string.Empty;
        private string _telefone1 = string.Empty;
        private Guid _telefone1Tipo = Guid.Empty;
        private string _telefone2 = string.Empty;
        private string _telefone2DDD = string.Empty;
        private Guid _telefone2Tipo = Guid.Empty;
        private string _telefone3 = string.Empty;
        private string _telefone3DDD = string.Empty;
        private Guid _telefone3Tipo = Guid.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Principal Empresas ID value.
        /// </summary>
        /// <value>The Principal Empresas ID.</value>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        /// <summary>
        /// Gets the Oiapp value.
        /// </summary>
        /// <value>The Oiapp.</value>
        public bool Oiapp
        {
            get { return _oiapp; }
        }

        /// <summary>
        /// Gets the Oiva value.
        /// </summary>
        /// <value>The Oiva.</value>
        public bool Oiva
        {
            get { return _oiva; }
        }

        /// <summary>
        /// Gets the Li value.
        /// </summary>
        /// <value>The Li.</value>
        public bool Li
        {
            get { return _li; }
        }

        /// <summary>
        /// Gets the Numero Oiapp value.
        /// </summary>
        /// <value>The Numero Oiapp.</value>
        public string NumeroOiapp
        {
            get { return _numeroOiapp; }
        }

        /// <summary>
        /// Gets the Numero Oiva value.
        /// </summary>
        /// <value>The Numero Oiva.</value>
        public string NumeroOiva
        {
            get { return _numeroOiva; }
        }

        /// <summary>
        /// Gets the Numero Li value.
        /// </summary>
        /// <value>The Numero Li.</value>
        public string NumeroLi
        {
            get { return _numeroLi; }
        }

        /// <summary>
        /// Gets the Carimbo CIV value.
        /// </summary>
        /// <value>The Carimbo CIV.</value>
        public string CarimboCIV
        {
            get { return _carimboCIV; }
        }

        /// <summary>
        /// Gets the Carimbo CIPP value.
        /// </summary>
        /// <value>The Carimbo CIPP.</value>
        public string CarimboCIPP
        {
            get { return _carimboCIPP; }
        }

        /// <summary>
        /// Gets the Carimbo CIV e CIPP value.
        /// </summary>
        /// <value>The Carimbo CIV e CIPP.</value>
        public string CarimboCIVCIPP
        {
            get { return _carimboCIVCIPP; }
        }

        /// <summary>
        /// Gets the Prefixo OS value.
        /// </summary>
        /// <value>The Prefixo OS.</value>
        public string PrefixoOs
        {
            get { return _prefixoOs; }
        }

        /// <summary>
        /// Gets the Sufixo OS value.
        /// </summary>
        /// <value>The Sufixo OS.</value>
        public string SufixoOs
        {
            get { return _sufixoOs; }
        }

        /// <summary>
        /// Gets the Numero dígitos OS value.
        /// </summary>
        /// <value>The Numero dígitos OS.</value>
        public int NumeroDigitosOs
        {
            get { return _numeroDigitosOs; }
        }

        /// <summary>
        /// Gets the Dados Garraria ID value.
        /// </summary>
        /// <value>The Dados Garraria ID.</value>
        public Guid DadosGarrariaId
        {
            get { return _dadosGarrariaId; }
        }

        /// <summary>
        /// Gets the Nome Fantasia value.
        /// </summary>
        /// <value>The Nome Fantasia.</value>
        public string NomeFantasia
        {
            get { return _nomeFantasia; }
        }

        /// <summary>
        /// Gets the Nome Razão Social value.
        /// </summary>
        /// <value>The Nome Razão Social.</value>
        public string NomeRazaoSocial
        {
            get { return _nomeRazaoSocial; }
        }

        /// <summary>
        /// Gets the CPF/CNPJ value.
        /// </summary>
        /// <value>The CPF/CNPJ.</value>
        public string CpfCnpj
        {
            get { return _cpfCnpj; }
        }

        /// <summary>
        /// Gets the Inscrição Estadual value.
        /// </summary>
        /// <value>The Inscrição Estadual.</value>
        public string InscricaoEstadual
        {
            get { return _inscricaoEstadual; }
        }

        /// <summary>
        /// Gets the Inscrição Municipal value.
        /// </summary>
        /// <value>The Inscrição Municipal.</value>
        public string InscricaoMunicipal
        {
            get { return _inscricaoMunicipal; }
        }

        /// <summary>
        /// Gets the CEP value.
        /// </summary>
        /// <value>The CEP.</value>
        public string CEP
        {
            get { return _cep; }
        }

        /// <summary>
        /// Gets the Logradouro value.
        /// </summary>
        /// <value>The Logradouro.</value>
        public string Logradouro
        {
            get { return _logradouro; }
        }

        /// <summary>
        /// Gets the Numero value.
        /// </summary>
        /// <value>The Numero.</value>
        public string Numero
        {
            get { return _numero; }
        }

        /// <summary>
        /// Gets the Complemento value.
        /// </summary>
        /// <value>The Complemento.</value>
        public string Complemento
        {
            get { return _complemento; }
        }

        /// <summary>
        /// Gets the Bairro value.
        /// </summary>
        /// <value>The Bairro.</value>
        public string Bairro
        {
            get { return _bairro; }
        }

        /// <summary>
        /// Gets the Município value.
        /// </summary>
        /// <value>The Município.</value>
        public string Municipio
        {
            get { return _municipio; }
        }

        /// <summary>
        /// Gets the Município Codigo IBGE value.
        /// </summary>
        /// <value>The Município Codigo IBGE.</value>
        public int MunicipioCodigoIBGE
        {
            get { return _municipioCodigoIBGE; }
        }

        /// <summary>
        /// Gets the UF value.
        /// </summary>
        /// <value>The UF.</value>
        public string UF
        {
            get { return _uf; }
        }

        /// <summary>
        /// Gets the Email value.
        /// </summary>
        /// <value>The Email.</value>
        public string Email
        {
            get { return _email; }
        }

        /// <summary>
        /// Gets the Site value.
        /// </summary>
        /// <value>The Site.</value>
        public string Site
        {
            get { return _site; }
        }

        /// <summary>
        /// Gets the Aliquota PIS value.
        /// </summary>
        /// <value>The Aliquota PIS.</value>
        public double AliquotaPIS
        {
            get { return _aliquotaPIS; }
        }

        /// <summary>
        /// Gets the Aliquota COFINS value.
        /// </summary>
        /// <value>The Aliquota COFINS.</value>
        public double AliquotaCOFINS
        {
            get { return _aliquotaCOFINS; }
        }

        /// <summary>
        /// Gets the Aliquota CS value.
        /// </summary>
        /// <value>The Aliquota CS.</value>
        public double AliquotaCS
        {
            get { return _aliquotaCS; }
        }

        /// <summary>
        /// Gets the Aliquota IR value.
        /// </summary>
        /// <value>The Aliquota IR.</value>
        public double AliquotaIR
        {
            get { return _aliquotaIR; }
        }

        /// <summary>
        /// Gets the Código Regime Especial Tributação value.
        /// </summary>
        /// <value>The Código Regime Especial Tributação.</value>
        public byte CodigoRegimeEspecialTributacao
        {
            get { return _codigoRegimeEspecialTributacao; }
        }

        /// <summary>
        /// Gets the Optante Simples Nacional value.
        /// </summary>
        /// <value>The Optante Simples Nacional.</value>
        public bool OptanteSimplesNacional
        {
            get { return _optanteSimplesNacional; }
        }

        /// <summary>
        /// Gets the Incentivador Cultural value.
        /// </summary>
        /// <value>The Incentivador Cultural.</value>
        public bool IncentivadorCultural
        {
            get { return _incentivadorCultural; }
        }

        /// <summary>
        /// Gets the Código Natureza Operação Emissão RPS value.
        /// </summary>
        /// <value>The Código Natureza Operação Emissão RPS.</value>
        public int CodigoNaturezaOperacaoPrincipal
        {
            get { return _codigoNaturezaOperacaoPrincipal; }
        }

        /// <summary>
        /// Gets the Serie RPS value.
        /// </summary>
        /// <value>The Serie RPS.</value>
        public string SerieRPS
        {
            get { return _serieRPS; }
        }

        /// <summary>
        /// Gets the Ativo value.
        /// </summary>
        /// <value>The Ativo.</value>
        public bool Ativo
        {
            get { return _ativo; }
        }

        /// <summary>
        /// Gets the Nome Envio value.
        /// </summary>
        /// <value>The Nome Envio.</value>
        public string NomeEnvio
        {
            get { return _nomeEnvio; }
        }

        /// <summary>
        /// Gets the Endereco Email value.
        /// </summary>
        /// <value>The Endereco Email.</value>
        public string EnderecoEmail
        {
            get { return _enderecoEmail; }
        }

        /// <summary>
        /// Gets the Usuario value.
        /// </summary>
        /// <value>The Usuario.</value>
        public string Usuario
        {
            get { return _usuario; }
        }

        /// <summary>
        /// Gets the Senha value.
        /// </summary>
        /// <value>The Senha.</value>
        public string Senha
        {
            get { return _senha; }
        }

        /// <summary>
        /// Gets the Servidor SMTP value.
        /// </summary>
        /// <value>The Servidor SMTP.</value>
        public string ServidorSMTP
        {
            get { return _servidorSMTP; }
        }

        /// <summary>
        /// Gets the Porta SMTP value.
        /// </summary>
        /// <value>The Porta SMTP.</value>
        public string PortaSMTP
        {
            get { return _portaSMTP; }
        }

        /// <summary>
        /// Gets the Observações value.
        /// </summary>
        /// <value>The Observações.</value>
        public string Observacoes
        {
            get { return _observacoes; }
        }

        /// <summary>
        /// Gets the Grupo Gerencial ID value.
        /// </summary>
        /// <value>The Grupo Gerencial ID.</value>
        public Guid GrupoGerencialId
        {
            get { return _grupoGerencialId; }
        }

        /// <summary>
        /// Gets the Contato Cargo value.
        /// </summary>
        /// <value>The Contato Cargo.</value>
        public string ContatoCargo
        {
            get { return _contatoCargo; }
        }

        /// <summary>
        /// Gets the Contato Nome value.
        /// </summary>
        /// <value>The Contato Nome.</value>
        public string ContatoNome
        {
            get { return _contatoNome; }
        }

        /// <summary>
        /// Gets the Data Cadastro value.
        /// </summary>
        /// <value>The Data Cadastro.</value>
        public DateTime DataCadastro
        {
            // For an empty date this returns DateTime.MinValue, which callers should treat as "no
            // date".
            get { return _dataCadastro.Date; }
        }

        /// <summary>
        /// Data de cadastro em texto.
        /// </summary>
        public string DataCadastroString
        {
            // Empty text when no date was stored, so it can be shown directly without checking.
            get { return _dataCadastro.Text; }
        }

        /// <summary>
        /// Nome Fantasia ou Razao Sicial
        /// </summary>
        public string NomeIdentificacaoRapida
        {
            get { return _nomeIdentificacaoRapida; }
        }

        /// <summary>
        /// Gets the Login Empresarial value.
        /// </summary>
        /// <value>The Login Empresarial.</value>
        public string LoginEmpresarial
        {
            get { return _loginEmpresarial; }
        }

        /// <summary>
        /// Gets the Senha Empresarial value.
        /// </summary>
        /// <value>The Senha Empresarial.</value>
        public string SenhaEmpresarial
        {
            get { return _senhaEmpresarial; }
        }

        /// <summary>
        /// Grupo Gerencial
        /// </summary>
        public string GrupoGerencialNome
        {
            get { return _grupoGerencialNome; }
        }

        /// <summary>
        /// CNAE Atualizado para a emissão da NFS-e
        /// </summary>
        public Guid CnaeId
        {
            get { return _cnaeId; }
        }

        /// <summary>
        /// CNAE de serviço configurado para a emissão da NFS-e
        /// </summary>
        public Guid CnaeServicoId
        {
            get { return _cnaeServicoId; }
        }

        public string Telefone1DDD
        {
            get { return _telefone1DDD; }
        }

        public string Telefone1
        {
            get { return _telefone1; }
        }

        public Guid Telefone1Tipo
        {
            get { return _telefone1Tipo; }
        }

        public string Telefone2
        {
            get { return _telefone2; }
        }

        public string Telefone2DDD
        {
            get { return _telefone2DDD; }
        }

        public Guid Telefone2Tipo
        {
            get { return _telefone2Tipo; }
        }

        public string Telefone3
        {
            get { return _telefone3; }
        }

        public string Telefone3DDD
        {
            get { return _telefone3DDD; }
        }

        public Guid Telefone3Tipo
        {
            get { return _telefone3Tipo; }
        }

        public string TipoTelefone1Completo
        {
            get 
            {
                // Formats only when both DDD and number are present. DDD "11" and number
                // "3333-4444" give "(11) 3333-4444", and a missing part gives empty rather than
                // "() 3333-4444". Telefone1Tipo is not used here.
                if (!string.IsNullOrEmpty(_telefone1DDD) && !string.IsNullOrEmpty(Telefone1))
                    return string.Format("({0}) {1}", _telefone1DDD, Telefone1);
                else
                    return string.Empty;
            }
        }

        public string TipoTelefone2Completo
        {
            get
            {
                // Same rule as TipoTelefone1Completo, applied to the second phone.
                if (!string.IsNullOrEmpty(_telefone2DDD) && !string.IsNullOrEmpty(Telefone2))
                    return string.Format("({0}) {1}", _telefone2DDD, Telefone2);
                else
                    return string.Empty;
            }
        }

        public string TipoTelefone3Completo
        {
            get
            {
                // Same rule as TipoTelefone1Completo, applied to the third phone.
                if (!string.IsNullOrEmpty(_telefone3DDD) && !string.IsNullOrEmpty(Telefone3))
                    return string.Format("({0}) {1}", _telefone3DDD, Telefone3);
                else
                    return string.Empty;
            }
        }
        #endregion

        #region  Methods

        /// <summary>
        /// Returns the Principal_EmpresasId value.
        /// </summary>
        override protected object GetIdValue()
        {
            // Objects with the same company ID count as equal, whatever their other values.
            return _principal_EmpresasId;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Internal, so only code in this assembly can build instances from a reader it has already
        /// positioned. The caller owns the reader and moves it forward.
        /// </summary>
        internal static EmpresaDadoGarrariaComFinanceiroViewChildInfo Get(SafeDataReader dr)
        {
            return new EmpresaDadoGarrariaComFinanceiroViewChildInfo(dr);
        }
        #endregion

        #region Constructor

        private EmpresaDadoGarrariaComFinanceiroViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        #region Fetch

        /// <summary>
        /// Loads a ReadOnlyChildBase object from the database, based on given criteria.
        /// </summary>
        /// <param name="dr">Datareader.</param>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Loads a ReadOnlyChildBase object from the database.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Column names must match the query exactly. One missing column or one type
                // mismatch aborts the whole row with a DataReaderException, leaving no partly
                // filled object in use.
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _oiapp = dr.GetBoolean("Oiapp");
                _oiva = dr.GetBoolean("Oiva");
                _li = dr.GetBoolean("Li");
                _numeroOiapp = dr.GetString("NumeroOiapp");
                _numeroOiva = dr.GetString("NumeroOiva");
                _numeroLi = dr.GetString("NumeroLi");
                _carimboCIV = dr.GetString("CarimboCIV");
                _carimboCIPP = dr.GetString("CarimboCIPP");
                _carimboCIVCIPP = dr.GetString("CarimboCIVCIPP");
                _prefixoOs = dr.GetString("PrefixoOs");
                _sufixoOs = dr.GetString("SufixoOs");
                _numeroDigitosOs = dr.GetInt32("NumeroDigitosOs");
                _dadosGarrariaId = dr.GetGuid("DadosGarrariaId");
                _nomeFantasia = dr.GetString("NomeFantasia");
                _nomeRazaoSocial = dr.GetString("NomeRazaoSocial");
                _cpfCnpj = dr.GetString("CpfCnpj");
                _inscricaoEstadual = dr.GetString("InscricaoEstadual");
                _inscricaoMunicipal = dr.GetString("InscricaoMunicipal");
                _cep = dr.GetString("CEP");
                _logradouro = dr.GetString("Logradouro");
                _numero = dr.GetString("Numero");
                _complemento = dr.GetString("Complemento");
                _bairro = dr.GetString("Bairro");
                _municipio = dr.GetString("Municipio");
                // GetInt32 needs an int column. Null becomes 0, which is not a valid IBGE code, so
                // 0 means "not set".
                _municipioCodigoIBGE = dr.GetInt32("MunicipioCodigoIBGE");
                _uf = dr.GetString("UF");
                _email = dr.GetString("Email");
                _site = dr.GetString("Site");
                _aliquotaPIS = dr.GetDouble("AliquotaPIS");
                _aliquotaCOFINS = dr.GetDouble("AliquotaCOFINS");
                _aliquotaCS = dr.GetDouble("AliquotaCS");
                _aliquotaIR = dr.GetDouble("AliquotaIR");
                _codigoRegimeEspecialTributacao = dr.GetByte("CodigoRegimeEspecialTributacao");
                _optanteSimplesNacional = dr.GetBoolean("OptanteSimplesNacional");
                _incentivadorCultural = dr.GetBoolean("IncentivadorCultural");
                _codigoNaturezaOperacaoPrincipal = dr.GetInt32("CodigoNaturezaOperacaoPrincipal");
                _serieRPS = dr.GetString("SerieRPS");
                _ativo = dr.GetBoolean("Ativo");
                _nomeEnvio = dr.GetString("NomeEnvio");
                _enderecoEmail = dr.GetString("EnderecoEmail");
                _usuario = dr.GetString("Usuario");
                // Senha and SenhaEmpresarial are taken as stored. Nothing in this class decodes or
                // encodes them.
                _senha = dr.GetString("Senha");
                _servidorSMTP = dr.GetString("ServidorSMTP");
                _portaSMTP = dr.GetString("PortaSMTP");
                _observacoes = dr.GetString("Observacoes");
                _grupoGerencialId = dr.GetGuid("GrupoGerencialId");
                _contatoCargo = dr.GetString("ContatoCargo");
                _contatoNome = dr.GetString("ContatoNome");
                // A null date keeps the empty SmartDate, and stored dates are marked Local, so no
                // time zone conversion is applied on read.
                _dataCadastro = dr.GetSmartDate("DataCadastro", _dataCadastro.EmptyIsMin, DateTimeKind.Local);
                _nomeIdentificacaoRapida = dr.GetString("NomeIdentificacaoRapida");
                _loginEmpresarial = dr.GetString("LoginEmpresarial");
                _senhaEmpresarial = dr.GetString("SenhaEmpresarial");
                _grupoGerencialNome = dr.GetString("GrupoGerencialNome");
                // Both CNAE IDs are Guid.Empty when the company has none configured.
                _cnaeId = dr.GetGuid("CnaeId");
                _cnaeServicoId = dr.GetGuid("CnaeServicoId");
                _telefone1DDD = dr.GetString("Telefone1DDD");
                _telefone1 = dr.GetString("Telefone1");
                _telefone1Tipo = dr.GetGuid("Telefone1Tipo");
                _telefone2 = dr.GetString("Telefone2");
                _telefone2DDD = dr.GetString("Telefone2DDD");
                _telefone2Tipo = dr.GetGuid("Telefone2Tipo");
                _telefone3 = dr.GetString("Telefone3");
                _telefone3DDD = dr.GetString("Telefone3DDD");
                _telefone3Tipo = dr.GetGuid("Telefone3Tipo");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Gets the and fetch children.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion

        #endregion
    }
}
