/*
 * Copies one row of a data reader into private fields and exposes them through getter-only
 * properties, so an instance cannot change after it is built. The internal Get is the only way to
 * create one. Get runs FetchObject on the reader's current row, which the caller must already have
 * advanced to, and any read failure becomes a DataReaderException. Numero serves as the object's
 * identity. Each of the four dates is held as a SmartDate and shown two ways: as a DateTime and as
 * display text.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;
using Csla.Validation;
using TalberiaCsla;

namespace SIVPP.Library.NotaFiscalE
{
    [Serializable()]
    public class NotaFiscalEViewChildInfo : ReadOnlyBase<NotaFiscalEViewChildInfo>
    {
        #region Atributos
        /// <summary>
        /// Numero is the key: its property is marked as the data object key and GetIdValue returns
        /// it.
        /// </summary>
        private string _numero = string.Empty;
        private string _numeroAbreviado = string.Empty;
        /// <summary>
        /// The three Guid fields start as Guid.Empty and are replaced on fetch.
        /// </summary>
        private System.Guid _principal_EmpresasId = System.Guid.Empty;
        private System.Guid _rpsId = System.Guid.Empty;
        private System.Guid _rpsLoteId = System.Guid.Empty;
        private string _codigoVerificacao = string.Empty;
        /// <summary>
        /// SmartDate(true) treats an empty date as the minimum date, so Date gives
        /// DateTime.MinValue and Text gives empty text until a value is loaded.
        /// </summary>
        private SmartDate _dataEmissao = new SmartDate(true);
        private string _rpsSerie = string.Empty;
        private int _rpsNumero;
        /// <summary>
        /// Filled by GetByte, so the source column must hold a single-byte value; any other column
        /// type fails the whole fetch.
        /// </summary>
        private byte _rpsTipo;
        private SmartDate _rpsDataEmissao = new SmartDate(true);
        private byte _codigoNaturezaOperacao;
        private byte _codigoRegimeEspecialTributacao;
        private bool _optanteSimplesNacional;
        private bool _incentivadorCultural;
        private SmartDate _competencia = new SmartDate(true);
        private int _nfseSubstituida;
        private string _outrasInformacoes = string.Empty;
        /// <summary>
        /// Amounts are decimal, so sums such as 0.10 + 0.20 come out as exactly 0.30; each one
        /// starts at 0.
        /// </summary>
        private decimal _valorServicos;
        private decimal _valorDeducoes;
        private decimal _valorPis;
        private decimal _valorCofins;
        private decimal _valorInss;
        private decimal _valorIr;
        private decimal _valorCsll;
        private bool _issRetido;
        private decimal _valorIss;
        private decimal _outrasRetencoes;
        private decimal _baseCalculo;
        private decimal _valorLiquidoNfse;
        private decimal _valorIssRetido;
        private decimal _descontoCondicionado;
        private decimal _descontoIncondicionado;
        private int _codigoCnae;
        private string _codigoItemListaServico = string.Empty;
        private string _discriminacao = string.Empty;
        /// <summary>
        /// The integer code fields start at 0 and are filled by GetInt32.
        /// </summary>
        private int _servicoCodigoMunicipioIBGE;
        private string _prestadorCnpj = string.Empty;
        private string _prestadorInscricaoMunicipal = string.Empty;
        private string _tomadorCpfCnpj = string.Empty;
        private string _tomadorInscricaoMunicipal = string.Empty;
        private string _tomadorRazaoSocial = string.Empty;
        private string _tomadorEndereco = string.Empty;
        private string _tomadorNumero = string.Empty;
        private string _tomadorComplemento = string.Empty;
        private string _tomadorBairro = string.Empty;
        private int _tomadorCodigoMunicipioIBGE;
        private string _tomadorUf = string.Empty;
        /// <summary>
        /// Kept as an int, so leading zeros are not part of the value; 1310100 is held as seven
        /// digits and needs padding to show as eight.
        /// </summary>
        private int _tomadorCep;
        private string _tomadorTelefone = string.Empty;
        private string _tomadorEmail = string.Empty;
        private string _intermediarioRazaoSocial = string.Empty;
        private string _intermediarioCpfCnpj = string.Empty;
        private string _intermediarioInscricaoMunicipal = string.Empty;
        private int _orgaoGeradorCodigoMunicipioIBGE;
        private string _orgaoGeradorUf = string.Empty;
        private string _construcaoCivilCodigoObra = string.Empty;
        private string _construcaoCivilArt = string.Empty;
        private bool _enviarEmail;
        private bool _emailEnviado;
        /// <summary>
        /// Built the same way as the other dates, so it reads as the minimum date until a value is
        /// fetched.
        /// </summary>
        private SmartDate _emailEnviadoDataHora = new SmartDate(true);
        private bool _cancelado;
        #endregion
        #region Propriedades
        /// <summary>
        /// Like every property here, it has no setter; its value comes only from FetchObject.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public string Numero
        {
            get
            {
                return _numero;
            }
        }
        public string NumeroAbreviado
        {
            get
            {
                return _numeroAbreviado;
            }
        }
        public Guid Principal_EmpresasId
        {
            get
            {
                return _principal_EmpresasId;
            }
        }
        public Guid RpsId
        {
            get
            {
                return _rpsId;
            }
        }
        public Guid RpsLoteId
        {
            get
            {
                return _rpsLoteId;
            }
        }
        public string CodigoVerificacao
        {
            get
            {
                return _codigoVerificacao;
            }
        }
        /// <summary>
        /// Returns DateTime.MinValue when no date was loaded, because the field treats empty as
        /// minimum; use DataEmissaoString to get empty text instead.
        /// </summary>
        public DateTime DataEmissao
        {
            get
            {
                //reads value in the local time zone
                return _dataEmissao.Date;
            }
        }

        /// <summary>
        /// Text form of the same SmartDate: empty for an empty date, otherwise SmartDate's
        /// formatted date.
        /// </summary>
        public String DataEmissaoString
        {
            get
            {
                return _dataEmissao.Text;
            }
        }
        
        public string RpsSerie
        {
            get
            {
                return _rpsSerie;
            }
        }
        public int RpsNumero
        {
            get
            {
                return _rpsNumero;
            }
        }
        public byte RpsTipo
        {
            get
            {
                return _rpsTipo;
            }
        }
        /// <summary>
        /// Same empty-is-minimum behavior as DataEmissao.
        /// </summary>
        public DateTime RpsDataEmissao
        {
            get
            {
                //reads value in the local time zone
                return _rpsDataEmissao.Date;
            }
        }

        /// <summary>
        /// Empty text when the date is empty, so a display never shows the minimum date.
        /// </summary>
        public String RpsDataEmissaoString
        {
            get
            {
                return _rpsDataEmissao.Text;
            }
        }
        
        public byte CodigoNaturezaOperacao
        {
            get
            {
                return _codigoNaturezaOperacao;
            }
        }
        public byte CodigoRegimeEspecialTributacao
        {
            get
            {
                return _codigoRegimeEspecialTributacao;
            }
        }
        public bool OptanteSimplesNacional
        {
            get
            {
                return _optanteSimplesNacional;
            }
        }
        public bool IncentivadorCultural
        {
            get
            {
                return _incentivadorCultural;
            }
        }
        /// <summary>
        /// Same empty-is-minimum behavior as the other dates.
        /// </summary>
        public DateTime Competencia
        {
            get
            {
                //reads value in the local time zone
                return _competencia.Date;
            }
        }

        /// <summary>
        /// Text form of Competencia, empty when no date is held.
        /// </summary>
        public String CompetenciaString
        {
            get
            {
                return _competencia.Text;
            }
        }
        
        public int NfseSubstituida
        {
            get
            {
                return _nfseSubstituida;
            }
        }
        public string OutrasInformacoes
        {
            get
            {
                return _outrasInformacoes;
            }
        }
        /// <summary>
        /// Returned exactly as read; no amount in this class is computed from the others.
        /// </summary>
        public decimal ValorServicos
        {
            get
            {
                return _valorServicos;
            }
        }
        public decimal ValorDeducoes
        {
            get
            {
                return _valorDeducoes;
            }
        }
        public decimal ValorPis
        {
            get
            {
                return _valorPis;
            }
        }
        public decimal ValorCofins
        {
            get
            {
                return _valorCofins;
            }
        }
        public decimal ValorInss
        {
            get
            {
                return _valorInss;
            }
        }
        public decimal ValorIr
        {
            get
            {
                return _valorIr;
            }
        }
        public decimal ValorCsll
        {
            get
            {
                return _valorCsll;
            }
        }
        /// <summary>
        /// A plain flag from the row; this class does not tie it to ValorIssRetido or any other
        /// amount.
        /// </summary>
        public bool IssRetido
        {
            get
            {
                return _issRetido;
            }
        }
        public decimal ValorIss
        {
            get
            {
                return _valorIss;
            }
        }
        public decimal OutrasRetencoes
        {
            get
            {
                return _outrasRetencoes;
            }
        }
        public decimal BaseCalculo
        {
            get
            {
                return _baseCalculo;
            }
        }
        public decimal ValorLiquidoNfse
        {
            get
            {
                return _valorLiquidoNfse;
            }
        }
        public decimal ValorIssRetido
        {
            get
            {
                return _valorIssRetido;
            }
        }
        public decimal DescontoCondicionado
        {
            get
            {
                return _descontoCondicionado;
            }
        }
        public decimal DescontoIncondicionado
        {
            get
            {
                return _descontoIncondicionado;
            }
        }
        public int CodigoCnae
        {
            get
            {
                return _codigoCnae;
            }
        }
        public string CodigoItemListaServico
        {
            get
            {
                return _codigoItemListaServico;
            }
        }
        public string Discriminacao
        {
            get
            {
                return _discriminacao;
            }
        }
        public int ServicoCodigoMunicipioIBGE
        {
            get
            {
                return _servicoCodigoMunicipioIBGE;
            }
        }
        public string PrestadorCnpj
        {
            get
            {
                return _prestadorCnpj;
            }
        }
        public string PrestadorInscricaoMunicipal
        {
            get
            {
                return _prestadorInscricaoMunicipal;
            }
        }
        public string TomadorCpfCnpj
        {
            get
            {
                return _tomadorCpfCnpj;
            }
        }
        public string TomadorInscricaoMunicipal
        {
            get
            {
                return _tomadorInscricaoMunicipal;
            }
        }
        public string TomadorRazaoSocial
        {
            get
            {
                return _tomadorRazaoSocial;
            }
        }
        public string TomadorEndereco
        {
            get
            {
                return _tomadorEndereco;
            }
        }
        public string TomadorNumero
        {
            get
            {
                return _tomadorNumero;
            }
        }
        public string TomadorComplemento
        {
            get
            {
                return _tomadorComplemento;
            }
        }
        public string TomadorBairro
        {
            get
            {
                return _tomadorBairro;
            }
        }
        public int TomadorCodigoMunicipioIBGE
        {
            get
            {
                return _tomadorCodigoMunicipioIBGE;
            }
        }
        public string TomadorUf
        {
            get
            {
                return _tomadorUf;
            }
        }
        /// <summary>
        /// Numeric value without formatting or leading zeros.
        /// </summary>
        public int TomadorCep
        {
            get
            {
                return _tomadorCep;
            }
        }
        public string TomadorTelefone
        {
            get
            {
                return _tomadorTelefone;
            }
        }
        public string TomadorEmail
        {
            get
            {
                return _tomadorEmail;
            }
        }
        public string IntermediarioRazaoSocial
        {
            get
            {
                return _intermediarioRazaoSocial;
            }
        }
        public string IntermediarioCpfCnpj
        {
            get
            {
                return _intermediarioCpfCnpj;
            }
        }
        public string IntermediarioInscricaoMunicipal
        {
            get
            {
                return _intermediarioInscricaoMunicipal;
            }
        }
        public int OrgaoGeradorCodigoMunicipioIBGE
        {
            get
            {
                return _orgaoGeradorCodigoMunicipioIBGE;
            }
        }
        public string OrgaoGeradorUf
        {
            get
            {
                return _orgaoGeradorUf;
            }
        }
        public string ConstrucaoCivilCodigoObra
        {
            get
            {
                return _construcaoCivilCodigoObra;
            }
        }
        public string ConstrucaoCivilArt
        {
            get
            {
                return _construcaoCivilArt;
            }
        }
        public bool EnviarEmail
        {
            get
            {
                return _enviarEmail;
            }
        }
        public bool EmailEnviado
        {
            get
            {
                return _emailEnviado;
            }
        }
        /// <summary>
        /// DateTime.MinValue until a time is loaded.
        /// </summary>
        public DateTime EmailEnviadoDataHora
        {
            get
            {
                //reads value in the local time zone
                return _emailEnviadoDataHora.Date;
            }
        }

        /// <summary>
        /// Empty text when no time is held.
        /// </summary>
        public String EmailEnviadoDataHoraString
        {
            get
            {
                return _emailEnviadoDataHora.Text;
            }
        }
        
        public bool Cancelado
        {
            get
            {
                return _cancelado;
            }
        }
        #endregion
        #region Métodos
        /// <summary>
        /// Returns the string key rather than a number, so identity follows Numero; items with an
        /// empty Numero share one identity value.
        /// </summary>
        protected override object GetIdValue()
        {
            return _numero;
        }
        /// <summary>
        /// Internal factory: the reader must already be on the row to copy, and this method does
        /// not call Read.
        /// </summary>
        internal static NotaFiscalEViewChildInfo Get(SafeDataReader dr)
        {
            return new NotaFiscalEViewChildInfo(dr);
        }
        /// <summary>
        /// Private, so Get is the only way to build an instance.
        /// </summary>
        private NotaFiscalEViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        /// <summary>
        /// Value fields are read before any child data, from the same row.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            // get child objects
            FetchChildren(dr);
        }

        /// <summary>
        /// Assigns fields one by one. If a column fails, the exception leaves earlier fields set
        /// and is rethrown as DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // enforce taking critical data from the resultset
            try
            {
                _numero = dr.GetString("Numero");
                _numeroAbreviado = dr.GetString("NumeroAbreviado");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _rpsId = dr.GetGuid("RpsId");
                _rpsLoteId = dr.GetGuid("RpsLoteId");
                _codigoVerificacao = dr.GetString("CodigoVerificacao");
                // Passes the field's own EmptyIsMin setting and DateTimeKind.Local, matching the
                // local-time note on the DataEmissao getter.
                _dataEmissao = dr.GetSmartDate("DataEmissao", _dataEmissao.EmptyIsMin, DateTimeKind.Local);
                _rpsSerie = dr.GetString("RpsSerie");
                _rpsNumero = dr.GetInt32("RpsNumero");
                // A non-byte column here throws and is caught below.
                _rpsTipo = dr.GetByte("RpsTipo");
                _rpsDataEmissao = dr.GetSmartDate("RpsDataEmissao", _rpsDataEmissao.EmptyIsMin, DateTimeKind.Local);
                _codigoNaturezaOperacao = dr.GetByte("CodigoNaturezaOperacao");
                _codigoRegimeEspecialTributacao = dr.GetByte("CodigoRegimeEspecialTributacao");
                _optanteSimplesNacional = dr.GetBoolean("OptanteSimplesNacional");
                _incentivadorCultural = dr.GetBoolean("IncentivadorCultural");
                _competencia = dr.GetSmartDate("Competencia", _competencia.EmptyIsMin, DateTimeKind.Local);
                _nfseSubstituida = dr.GetInt32("NfseSubstituida");
                _outrasInformacoes = dr.GetString("OutrasInformacoes");
                _valorServicos = dr.GetDecimal("ValorServicos");
                _valorDeducoes = dr.GetDecimal("ValorDeducoes");
                _valorPis = dr.GetDecimal("ValorPis");
                _valorCofins = dr.GetDecimal("ValorCofins");
                _valorInss = dr.GetDecimal("ValorInss");
                _valorIr = dr.GetDecimal("ValorIr");
                _valorCsll = dr.GetDecimal("ValorCsll");
                _issRetido = dr.GetBoolean("IssRetido");
                _valorIss = dr.GetDecimal("ValorIss");
                _outrasRetencoes = dr.GetDecimal("OutrasRetencoes");
                _baseCalculo = dr.GetDecimal("BaseCalculo");
                _valorLiquidoNfse = dr.GetDecimal("ValorLiquidoNfse");
                _valorIssRetido = dr.GetDecimal("ValorIssRetido");
                _descontoCondicionado = dr.GetDecimal("DescontoCondicionado");
                _descontoIncondicionado = dr.GetDecimal("DescontoIncondicionado");
                _codigoCnae = dr.GetInt32("CodigoCnae");
                _codigoItemListaServico = dr.GetString("CodigoItemListaServico");
                _discriminacao = dr.GetString("Discriminacao");
                _servicoCodigoMunicipioIBGE = dr.GetInt32("ServicoCodigoMunicipioIBGE");
                _prestadorCnpj = dr.GetString("PrestadorCnpj");
                _prestadorInscricaoMunicipal = dr.GetString("PrestadorInscricaoMunicipal");
                _tomadorCpfCnpj = dr.GetString("TomadorCpfCnpj");
                _tomadorInscricaoMunicipal = dr.GetString("TomadorInscricaoMunicipal");
                _tomadorRazaoSocial = dr.GetString("TomadorRazaoSocial");
                _tomadorEndereco = dr.GetString("TomadorEndereco");
                _tomadorNumero = dr.GetString("TomadorNumero");
                _tomadorComplemento = dr.GetString("TomadorComplemento");
                _tomadorBairro = dr.GetString("TomadorBairro");
                _tomadorCodigoMunicipioIBGE = dr.GetInt32("TomadorCodigoMunicipioIBGE");
                _tomadorUf = dr.GetString("TomadorUf");
                // Read with GetInt32, so the column must be an integer type.
                _tomadorCep = dr.GetInt32("TomadorCep");
                _tomadorTelefone = dr.GetString("TomadorTelefone");
                _tomadorEmail = dr.GetString("TomadorEmail");
                _intermediarioRazaoSocial = dr.GetString("IntermediarioRazaoSocial");
                _intermediarioCpfCnpj = dr.GetString("IntermediarioCpfCnpj");
                _intermediarioInscricaoMunicipal = dr.GetString("IntermediarioInscricaoMunicipal");
                _orgaoGeradorCodigoMunicipioIBGE = dr.GetInt32("OrgaoGeradorCodigoMunicipioIBGE");
                _orgaoGeradorUf = dr.GetString("OrgaoGeradorUf");
                _construcaoCivilCodigoObra = dr.GetString("ConstrucaoCivilCodigoObra");
                _construcaoCivilArt = dr.GetString("ConstrucaoCivilArt");
                _enviarEmail = dr.GetBoolean("EnviarEmail");
                _emailEnviado = dr.GetBoolean("EmailEnviado");
                // Same pattern as the other dates: the field keeps its empty-is-minimum setting
                // and local kind.
                _emailEnviadoDataHora = dr.GetSmartDate("EmailEnviadoDataHora", _emailEnviadoDataHora.EmptyIsMin, DateTimeKind.Local);
                _cancelado = dr.GetBoolean("Cancelado");
            }
            catch (Exception ex)
            {
                // Wraps every failure in the block, such as a missing column, a wrong type or a
                // closed reader, in one exception type.
                throw new DataReaderException(ex);
            }

        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion
    }
}
