/*
 * Maps one row read and written by the Fiscal_Nfse_Get, Fiscal_Nfse_Add, Fiscal_Nfse_Update and
 * Fiscal_Nfse_Delete stored procedures onto a CSLA editable root object keyed by the string
 * Numero. Callers obtain instances only through the static New and Get factories, which send a
 * Criteria holding the key through the data portal to DataPortal_Create or DataPortal_Fetch.
 * Property setters normalise input, mark the object dirty and re-run the validation rules
 * registered in AddCommonRules. Save then routes to DataPortal_Insert, DataPortal_Update or
 * DataPortal_DeleteSelf, and each of these opens its own connection and builds its parameters from
 * the private fields. Any SqlException from a write goes to CheckDataBaseRules, which turns known
 * constraint names and RAISERROR messages into DatabaseValidationException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Talberia;
using TalberiaCsla;
using Csla;
using Csla.Data;
using Csla.Validation;
using PrincipalLibrary;
using PrincipalLibrary.Historicos;
using SIVPP_Mensagens.ResourcesFile;

namespace SIVPP.Library.NotaFiscalE
{
    /// <summary>
    /// Descrição de NotaFiscalE
    /// </summary>
    [Serializable()]
    public class NotaFiscalE : HistoricoBusinessBase<NotaFiscalE>
    {

        #region Variáveis

        // Essas variáveis deverão ser membros privados do objeto, juntamente com um acessor público.

        private string _numero = string.Empty;

        /// <summary>
        /// Numero has a getter only, so _numero is written in just two places: DataPortal_Create
        /// copies it from the criteria and FetchObject reads it from the row. GetIdValue returns
        /// it, and every stored procedure call identifies the row by it, so the key of a loaded
        /// object cannot change. DataObjectField(true, false) tells data-bound controls that this
        /// is the primary key and not an identity column.
        /// </summary>
        [NotNotifyPropertyChange]
        [System.ComponentModel.DataObjectField(true, false)]
        public string Numero
        {
            get { return _numero; }
        }

        /// <summary>
        /// Starts empty, so the StringRequired rule on NumeroAbreviado is broken on a new object
        /// until a non-blank value is assigned.
        /// </summary>
        private string _numeroAbreviado = string.Empty;

        public string NumeroAbreviado
        {
            get
            {
                return _numeroAbreviado;
            }
            // Null becomes an empty string and the value is trimmed before it is compared.
            // Assigning " 12 " over a stored "12" therefore changes nothing: the field is not
            // written, PropertyHasChanged is not called and the object does not become dirty. A
            // real change goes through PropertyHasChanged, which in CSLA marks the object dirty,
            // re-checks the rules registered under this property name and raises change
            // notification. The other string properties below follow the same pattern.
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_numeroAbreviado.Equals(value))
                {
                    _numeroAbreviado = value;
                    PropertyHasChanged("NumeroAbreviado");
                }
            }
        }

        /// <summary>
        /// No validation rule covers this key, and the insert and update parameter builders send it
        /// as-is even when it is Guid.Empty, unlike RpsId and RpsLoteId. A foreign key error the
        /// database raises for it reaches CheckDataBaseRules and is reported through the
        /// FK_Fiscal_Nfse_Principal_Empresas message.
        /// </summary>
        private Guid _principal_EmpresasId = Guid.Empty;

        [NotNotifyPropertyChange]
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
            // Guid equality is by value, so setting the same id again leaves the object clean.
            // With no rule registered, PropertyHasChanged here only marks the object dirty and
            // notifies.
            set
            {
                if (!_principal_EmpresasId.Equals(value))
                {
                    _principal_EmpresasId = value;
                    PropertyHasChanged("Principal_EmpresasId");
                }
            }
        }

        /// <summary>
        /// Guid.Empty stands for "no value" here. Both parameter builders send DBNull for it, and
        /// SafeDataReader.GetGuid turns a NULL column back into Guid.Empty on fetch, so an empty id
        /// round-trips through the database as NULL.
        /// </summary>
        private Guid _rpsId = Guid.Empty;

        [NotNotifyPropertyChange]
        public Guid RpsId
        {
            get { return _rpsId; }
            set
            {
                if (!_rpsId.Equals(value))
                {
                    _rpsId = value;
                    PropertyHasChanged("RpsId");
                }
            }
        }

        /// <summary>
        /// Handled exactly like RpsId: Guid.Empty is written as a NULL uniqueidentifier and read
        /// back as Guid.Empty.
        /// </summary>
        private Guid _rpsLoteId = Guid.Empty;

        [NotNotifyPropertyChange]
        public Guid RpsLoteId
        {
            get { return _rpsLoteId; }
            set
            {
                if (!_rpsLoteId.Equals(value))
                {
                    _rpsLoteId = value;
                    PropertyHasChanged("RpsLoteId");
                }
            }
        }

        /// <summary>
        /// Required, and limited to 9 characters after trimming. For example, "  ABC123XYZ9 " trims
        /// to 10 characters and breaks the StringMaxLength rule.
        /// </summary>
        private string _codigoVerificacao = string.Empty;

        public string CodigoVerificacao
        {
            get
            {
                return _codigoVerificacao;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_codigoVerificacao.Equals(value))
                {
                    _codigoVerificacao = value;
                    PropertyHasChanged("CodigoVerificacao");
                }
            }
        }

        /// <summary>
        /// Starts at InternalDateTime.Now rather than empty, so DataEmissaoString already has text
        /// on a new object and its StringRequired rule passes from the start.
        /// </summary>
        private SmartDate _dataEmissao = new SmartDate(InternalDateTime.Now);

        public DateTime DataEmissao
        {
            get { return _dataEmissao.Date; }
            // The setter replaces the whole SmartDate. Because AddCommonRules links DataEmissao
            // and DataEmissaoString bidirectionally, the change also re-checks the required rule
            // on DataEmissaoString.
            set
            {
                if (!_dataEmissao.Date.Equals(value))
                {
                    _dataEmissao = new SmartDate(value);
                    PropertyHasChanged("DataEmissao");
                }
            }
        }

        /// <summary>
        /// Text view of the same _dataEmissao field. Setting either DataEmissao or
        /// DataEmissaoString changes what the other returns, because there is only one stored
        /// value.
        /// </summary>
        public String DataEmissaoString
        {
            get { return _dataEmissao.Text; }
            set
            {
                if (value == null) value = String.Empty;

                if (!_dataEmissao.Equals(value))
                {
                    // Assigning Text makes SmartDate parse the string. An empty string yields an
                    // empty date, which reads back as "" and breaks the StringRequired rule on
                    // this property; DataEmissao then returns DateTime.MinValue, because the field
                    // was built with the default empty-is-min setting.
                    _dataEmissao.Text = value;
                    PropertyHasChanged("DataEmissaoString");
                }
            }
        }

        /// <summary>
        /// Required, and at most 5 characters after trimming.
        /// </summary>
        private string _rpsSerie = string.Empty;

        public string RpsSerie
        {
            get
            {
                return _rpsSerie;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_rpsSerie.Equals(value))
                {
                    _rpsSerie = value;
                    PropertyHasChanged("RpsSerie");
                }
            }
        }

        /// <summary>
        /// Stored as given. No rule checks its range, and 0 is written to the database like any
        /// other value.
        /// </summary>
        private int _rpsNumero;

        public int RpsNumero
        {
            get { return _rpsNumero; }
            set
            {
                if (!_rpsNumero.Equals(value))
                {
                    _rpsNumero = value;
                    PropertyHasChanged("RpsNumero");
                }
            }
        }

        private byte _rpsTipo;

        public byte RpsTipo
        {
            get { return _rpsTipo; }
            set
            {
                if (!_rpsTipo.Equals(value))
                {
                    _rpsTipo = value;
                    PropertyHasChanged("RpsTipo");
                }
            }
        }

        /// <summary>
        /// Starts as an empty SmartDate with empty meaning the minimum date. Until it is set,
        /// RpsDataEmissao returns DateTime.MinValue, RpsDataEmissaoString returns "", and DBValue
        /// sends DBNull to the procedures.
        /// </summary>
        private SmartDate _rpsDataEmissao = new SmartDate(true);

        public DateTime RpsDataEmissao
        {
            get { return _rpsDataEmissao.Date; }
            set
            {
                if (!_rpsDataEmissao.Date.Equals(value))
                {
                    _rpsDataEmissao = new SmartDate(value);
                    PropertyHasChanged("RpsDataEmissao");
                }
            }
        }

        /// <summary>
        /// Same text view as DataEmissaoString, but no rule is registered for it, so an empty or
        /// cleared value is accepted and saved as NULL.
        /// </summary>
        public String RpsDataEmissaoString
        {
            get { return _rpsDataEmissao.Text; }
            set
            {
                if (value == null) value = String.Empty;

                if (!_rpsDataEmissao.Equals(value))
                {
                    _rpsDataEmissao.Text = value;
                    PropertyHasChanged("RpsDataEmissaoString");
                }
            }
        }

        /// <summary>
        /// Byte values from 0 to 255 are accepted without any check. The value reaches the
        /// procedures with the tinyint type that AddWithValue infers from byte.
        /// </summary>
        private byte _codigoNaturezaOperacao;

        public byte CodigoNaturezaOperacao
        {
            get { return _codigoNaturezaOperacao; }
            set
            {
                if (!_codigoNaturezaOperacao.Equals(value))
                {
                    _codigoNaturezaOperacao = value;
                    PropertyHasChanged("CodigoNaturezaOperacao");
                }
            }
        }

        private byte _codigoRegimeEspecialTributacao;

        public byte CodigoRegimeEspecialTributacao
        {
            get { return _codigoRegimeEspecialTributacao; }
            set
            {
                if (!_codigoRegimeEspecialTributacao.Equals(value))
                {
                    _codigoRegimeEspecialTributacao = value;
                    PropertyHasChanged("CodigoRegimeEspecialTributacao");
                }
            }
        }

        /// <summary>
        /// A plain flag with no rule; false is a real stored value, not a missing one.
        /// </summary>
        private bool _optanteSimplesNacional;

        public bool OptanteSimplesNacional
        {
            get { return _optanteSimplesNacional; }
            set
            {
                if (!_optanteSimplesNacional.Equals(value))
                {
                    _optanteSimplesNacional = value;
                    PropertyHasChanged("OptanteSimplesNacional");
                }
            }
        }

        private bool _incentivadorCultural;

        public bool IncentivadorCultural
        {
            get { return _incentivadorCultural; }
            set
            {
                if (!_incentivadorCultural.Equals(value))
                {
                    _incentivadorCultural = value;
                    PropertyHasChanged("IncentivadorCultural");
                }
            }
        }

        /// <summary>
        /// Initialised like _dataEmissao, so CompetenciaString has text on a new object. It is
        /// linked to CompetenciaString for rule checking in AddCommonRules.
        /// </summary>
        private SmartDate _competencia = new SmartDate(InternalDateTime.Now);

        public DateTime Competencia
        {
            get { return _competencia.Date; }
            set
            {
                if (!_competencia.Date.Equals(value))
                {
                    _competencia = new SmartDate(value);
                    PropertyHasChanged("Competencia");
                }
            }
        }

        public String CompetenciaString
        {
            get { return _competencia.Text; }
            set
            {
                if (value == null) value = String.Empty;

                // The field is compared with the incoming string before Text is assigned, so
                // assigning the text already shown does not mark the object dirty.
                if (!_competencia.Equals(value))
                {
                    _competencia.Text = value;
                    PropertyHasChanged("CompetenciaString");
                }
            }
        }

        /// <summary>
        /// Unlike the Guid ids, 0 is not mapped to NULL: the int is sent as-is on insert and
        /// update.
        /// </summary>
        private int _nfseSubstituida;

        public int NfseSubstituida
        {
            get { return _nfseSubstituida; }
            set
            {
                if (!_nfseSubstituida.Equals(value))
                {
                    _nfseSubstituida = value;
                    PropertyHasChanged("NfseSubstituida");
                }
            }
        }

        /// <summary>
        /// Required with a 255-character limit. A new object stays invalid until some text is set,
        /// even though the field name suggests optional content.
        /// </summary>
        private string _outrasInformacoes = string.Empty;

        public string OutrasInformacoes
        {
            get
            {
                return _outrasInformacoes;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_outrasInformacoes.Equals(value))
                {
                    _outrasInformacoes = value;
                    PropertyHasChanged("OutrasInformacoes");
                }
            }
        }

        /// <summary>
        /// None of the monetary properties has a rule, and none is derived from the others in this
        /// class. Each decimal is stored exactly as the caller sets it and passed unchanged to the
        /// procedures.
        /// </summary>
        private decimal _valorServicos;

        public decimal ValorServicos
        {
            get { return _valorServicos; }
            set
            {
                if (!_valorServicos.Equals(value))
                {
                    _valorServicos = value;
                    PropertyHasChanged("ValorServicos");
                }
            }
        }

        private decimal _valorDeducoes;

        public decimal ValorDeducoes
        {
            get { return _valorDeducoes; }
            set
            {
                if (!_valorDeducoes.Equals(value))
                {
                    _valorDeducoes = value;
                    PropertyHasChanged("ValorDeducoes");
                }
            }
        }

        private decimal _valorPis;

        public decimal ValorPis
        {
            get { return _valorPis; }
            set
            {
                if (!_valorPis.Equals(value))
                {
                    _valorPis = value;
                    PropertyHasChanged("ValorPis");
                }
            }
        }

        private decimal _valorCofins;

        public decimal ValorCofins
        {
            get { return _valorCofins; }
            set
            {
                if (!_valorCofins.Equals(value))
                {
                    _valorCofins = value;
                    PropertyHasChanged("ValorCofins");
                }
            }
        }

        private decimal _valorInss;

        public decimal ValorInss
        {
            get { return _valorInss; }
            set
            {
                if (!_valorInss.Equals(value))
                {
                    _valorInss = value;
                    PropertyHasChanged("ValorInss");
                }
            }
        }

        private decimal _valorIr;

        public decimal ValorIr
        {
            get { return _valorIr; }
            set
            {
                if (!_valorIr.Equals(value))
                {
                    _valorIr = value;
                    PropertyHasChanged("ValorIr");
                }
            }
        }

        private decimal _valorCsll;

        public decimal ValorCsll
        {
            get { return _valorCsll; }
            set
            {
                if (!_valorCsll.Equals(value))
                {
                    _valorCsll = value;
                    PropertyHasChanged("ValorCsll");
                }
            }
        }

        /// <summary>
        /// Independent of ValorIssRetido. Setting IssRetido to false does not clear ValorIssRetido,
        /// and setting it to true does not fill it.
        /// </summary>
        private bool _issRetido;

        public bool IssRetido
        {
            get { return _issRetido; }
            set
            {
                if (!_issRetido.Equals(value))
                {
                    _issRetido = value;
                    PropertyHasChanged("IssRetido");
                }
            }
        }

        private decimal _valorIss;

        public decimal ValorIss
        {
            get { return _valorIss; }
            set
            {
                if (!_valorIss.Equals(value))
                {
                    _valorIss = value;
                    PropertyHasChanged("ValorIss");
                }
            }
        }

        private decimal _outrasRetencoes;

        public decimal OutrasRetencoes
        {
            get { return _outrasRetencoes; }
            set
            {
                if (!_outrasRetencoes.Equals(value))
                {
                    _outrasRetencoes = value;
                    PropertyHasChanged("OutrasRetencoes");
                }
            }
        }

        /// <summary>
        /// Nothing in this class computes BaseCalculo or ValorLiquidoNfse from ValorServicos,
        /// deductions, discounts or retentions. The caller must keep these values consistent before
        /// saving.
        /// </summary>
        private decimal _baseCalculo;

        public decimal BaseCalculo
        {
            get { return _baseCalculo; }
            set
            {
                if (!_baseCalculo.Equals(value))
                {
                    _baseCalculo = value;
                    PropertyHasChanged("BaseCalculo");
                }
            }
        }

        private decimal _valorLiquidoNfse;

        public decimal ValorLiquidoNfse
        {
            get { return _valorLiquidoNfse; }
            set
            {
                if (!_valorLiquidoNfse.Equals(value))
                {
                    _valorLiquidoNfse = value;
                    PropertyHasChanged("ValorLiquidoNfse");
                }
            }
        }

        private decimal _valorIssRetido;

        public decimal ValorIssRetido
        {
            get { return _valorIssRetido; }
            set
            {
                if (!_valorIssRetido.Equals(value))
                {
                    _valorIssRetido = value;
                    PropertyHasChanged("ValorIssRetido");
                }
            }
        }

        private decimal _descontoCondicionado;

        public decimal DescontoCondicionado
        {
            get { return _descontoCondicionado; }
            set
            {
                if (!_descontoCondicionado.Equals(value))
                {
                    _descontoCondicionado = value;
                    PropertyHasChanged("DescontoCondicionado");
                }
            }
        }

        private decimal _descontoIncondicionado;

        public decimal DescontoIncondicionado
        {
            get { return _descontoIncondicionado; }
            set
            {
                if (!_descontoIncondicionado.Equals(value))
                {
                    _descontoIncondicionado = value;
                    PropertyHasChanged("DescontoIncondicionado");
                }
            }
        }

        /// <summary>
        /// An int with no range rule, so 0 is accepted and saved.
        /// </summary>
        private int _codigoCnae;

        public int CodigoCnae
        {
            get { return _codigoCnae; }
            set
            {
                if (!_codigoCnae.Equals(value))
                {
                    _codigoCnae = value;
                    PropertyHasChanged("CodigoCnae");
                }
            }
        }

        /// <summary>
        /// Required, at most 5 characters after trimming.
        /// </summary>
        private string _codigoItemListaServico = string.Empty;

        public string CodigoItemListaServico
        {
            get
            {
                return _codigoItemListaServico;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_codigoItemListaServico.Equals(value))
                {
                    _codigoItemListaServico = value;
                    PropertyHasChanged("CodigoItemListaServico");
                }
            }
        }

        /// <summary>
        /// Trimmed and limited to 2000 characters, the largest limit in AddCommonRules. Inner
        /// whitespace and line breaks are kept.
        /// </summary>
        private string _discriminacao = string.Empty;

        public string Discriminacao
        {
            get
            {
                return _discriminacao;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_discriminacao.Equals(value))
                {
                    _discriminacao = value;
                    PropertyHasChanged("Discriminacao");
                }
            }
        }

        /// <summary>
        /// An int with no validation. Leading zeros cannot be represented, and 0 is saved as a
        /// value.
        /// </summary>
        private int _servicoCodigoMunicipioIBGE;

        public int ServicoCodigoMunicipioIBGE
        {
            get { return _servicoCodigoMunicipioIBGE; }
            set
            {
                if (!_servicoCodigoMunicipioIBGE.Equals(value))
                {
                    _servicoCodigoMunicipioIBGE = value;
                    PropertyHasChanged("ServicoCodigoMunicipioIBGE");
                }
            }
        }

        /// <summary>
        /// Trimming removes only outer spaces, not punctuation. A 14-digit value passes the
        /// 14-character limit, while the same digits written as "12.345.678/0001-90" (18
        /// characters) break it.
        /// </summary>
        private string _prestadorCnpj = string.Empty;

        public string PrestadorCnpj
        {
            get
            {
                return _prestadorCnpj;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_prestadorCnpj.Equals(value))
                {
                    _prestadorCnpj = value;
                    PropertyHasChanged("PrestadorCnpj");
                }
            }
        }

        private string _prestadorInscricaoMunicipal = string.Empty;

        public string PrestadorInscricaoMunicipal
        {
            get
            {
                return _prestadorInscricaoMunicipal;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_prestadorInscricaoMunicipal.Equals(value))
                {
                    _prestadorInscricaoMunicipal = value;
                    PropertyHasChanged("PrestadorInscricaoMunicipal");
                }
            }
        }

        /// <summary>
        /// Shares the 14-character limit of PrestadorCnpj. It is required, so an empty value keeps
        /// the object invalid.
        /// </summary>
        private string _tomadorCpfCnpj = string.Empty;

        public string TomadorCpfCnpj
        {
            get
            {
                return _tomadorCpfCnpj;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_tomadorCpfCnpj.Equals(value))
                {
                    _tomadorCpfCnpj = value;
                    PropertyHasChanged("TomadorCpfCnpj");
                }
            }
        }

        private string _tomadorInscricaoMunicipal = string.Empty;

        public string TomadorInscricaoMunicipal
        {
            get
            {
                return _tomadorInscricaoMunicipal;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_tomadorInscricaoMunicipal.Equals(value))
                {
                    _tomadorInscricaoMunicipal = value;
                    PropertyHasChanged("TomadorInscricaoMunicipal");
                }
            }
        }

        /// <summary>
        /// Required, at most 115 characters after trimming.
        /// </summary>
        private string _tomadorRazaoSocial = string.Empty;

        public string TomadorRazaoSocial
        {
            get
            {
                return _tomadorRazaoSocial;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_tomadorRazaoSocial.Equals(value))
                {
                    _tomadorRazaoSocial = value;
                    PropertyHasChanged("TomadorRazaoSocial");
                }
            }
        }

        /// <summary>
        /// Required, at most 125 characters after trimming.
        /// </summary>
        private string _tomadorEndereco = string.Empty;

        public string TomadorEndereco
        {
            get
            {
                return _tomadorEndereco;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_tomadorEndereco.Equals(value))
                {
                    _tomadorEndereco = value;
                    PropertyHasChanged("TomadorEndereco");
                }
            }
        }

        /// <summary>
        /// Kept as a string with a 10-character limit, so values such as "12A" or "S/N" are
        /// allowed.
        /// </summary>
        private string _tomadorNumero = string.Empty;

        public string TomadorNumero
        {
            get
            {
                return _tomadorNumero;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_tomadorNumero.Equals(value))
                {
                    _tomadorNumero = value;
                    PropertyHasChanged("TomadorNumero");
                }
            }
        }

        /// <summary>
        /// Also required, so a blank complement keeps the whole object invalid.
        /// </summary>
        private string _tomadorComplemento = string.Empty;

        public string TomadorComplemento
        {
            get
            {
                return _tomadorComplemento;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_tomadorComplemento.Equals(value))
                {
                    _tomadorComplemento = value;
                    PropertyHasChanged("TomadorComplemento");
                }
            }
        }

        private string _tomadorBairro = string.Empty;

        public string TomadorBairro
        {
            get
            {
                return _tomadorBairro;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_tomadorBairro.Equals(value))
                {
                    _tomadorBairro = value;
                    PropertyHasChanged("TomadorBairro");
                }
            }
        }

        /// <summary>
        /// An int with no check. Leading zeros are not kept, and 0 is saved as-is.
        /// </summary>
        private int _tomadorCodigoMunicipioIBGE;

        public int TomadorCodigoMunicipioIBGE
        {
            get { return _tomadorCodigoMunicipioIBGE; }
            set
            {
                if (!_tomadorCodigoMunicipioIBGE.Equals(value))
                {
                    _tomadorCodigoMunicipioIBGE = value;
                    PropertyHasChanged("TomadorCodigoMunicipioIBGE");
                }
            }
        }

        /// <summary>
        /// Limited to 2 characters after trimming: "  sp " becomes "sp" and passes. The case of the
        /// letters is not changed.
        /// </summary>
        private string _tomadorUf = string.Empty;

        public string TomadorUf
        {
            get
            {
                return _tomadorUf;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_tomadorUf.Equals(value))
                {
                    _tomadorUf = value;
                    PropertyHasChanged("TomadorUf");
                }
            }
        }

        /// <summary>
        /// Held as an int, so leading zeros are lost; a value typed as 01310100 is stored as
        /// 1310100. No rule checks its range.
        /// </summary>
        private int _tomadorCep;

        public int TomadorCep
        {
            get { return _tomadorCep; }
            set
            {
                if (!_tomadorCep.Equals(value))
                {
                    _tomadorCep = value;
                    PropertyHasChanged("TomadorCep");
                }
            }
        }

        /// <summary>
        /// Required, at most 11 characters. Separators count toward the limit, so a formatted
        /// number can break the rule where the bare digits pass.
        /// </summary>
        private string _tomadorTelefone = string.Empty;

        public string TomadorTelefone
        {
            get
            {
                return _tomadorTelefone;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_tomadorTelefone.Equals(value))
                {
                    _tomadorTelefone = value;
                    PropertyHasChanged("TomadorTelefone");
                }
            }
        }

        /// <summary>
        /// Required with an 80-character limit. Only emptiness and length are checked, not the
        /// address format.
        /// </summary>
        private string _tomadorEmail = string.Empty;

        public string TomadorEmail
        {
            get
            {
                return _tomadorEmail;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_tomadorEmail.Equals(value))
                {
                    _tomadorEmail = value;
                    PropertyHasChanged("TomadorEmail");
                }
            }
        }

        /// <summary>
        /// The three intermediary strings are required like the others, so a note must carry
        /// intermediary data to pass validation.
        /// </summary>
        private string _intermediarioRazaoSocial = string.Empty;

        public string IntermediarioRazaoSocial
        {
            get
            {
                return _intermediarioRazaoSocial;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_intermediarioRazaoSocial.Equals(value))
                {
                    _intermediarioRazaoSocial = value;
                    PropertyHasChanged("IntermediarioRazaoSocial");
                }
            }
        }

        private string _intermediarioCpfCnpj = string.Empty;

        public string IntermediarioCpfCnpj
        {
            get
            {
                return _intermediarioCpfCnpj;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_intermediarioCpfCnpj.Equals(value))
                {
                    _intermediarioCpfCnpj = value;
                    PropertyHasChanged("IntermediarioCpfCnpj");
                }
            }
        }

        private string _intermediarioInscricaoMunicipal = string.Empty;

        public string IntermediarioInscricaoMunicipal
        {
            get
            {
                return _intermediarioInscricaoMunicipal;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_intermediarioInscricaoMunicipal.Equals(value))
                {
                    _intermediarioInscricaoMunicipal = value;
                    PropertyHasChanged("IntermediarioInscricaoMunicipal");
                }
            }
        }

        /// <summary>
        /// An int with no validation; 0 is saved as a value.
        /// </summary>
        private int _orgaoGeradorCodigoMunicipioIBGE;

        public int OrgaoGeradorCodigoMunicipioIBGE
        {
            get { return _orgaoGeradorCodigoMunicipioIBGE; }
            set
            {
                if (!_orgaoGeradorCodigoMunicipioIBGE.Equals(value))
                {
                    _orgaoGeradorCodigoMunicipioIBGE = value;
                    PropertyHasChanged("OrgaoGeradorCodigoMunicipioIBGE");
                }
            }
        }

        /// <summary>
        /// Same 2-character limit as TomadorUf.
        /// </summary>
        private string _orgaoGeradorUf = string.Empty;

        public string OrgaoGeradorUf
        {
            get
            {
                return _orgaoGeradorUf;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_orgaoGeradorUf.Equals(value))
                {
                    _orgaoGeradorUf = value;
                    PropertyHasChanged("OrgaoGeradorUf");
                }
            }
        }

        /// <summary>
        /// Required, with a limit of 15 characters.
        /// </summary>
        private string _construcaoCivilCodigoObra = string.Empty;

        public string ConstrucaoCivilCodigoObra
        {
            get
            {
                return _construcaoCivilCodigoObra;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_construcaoCivilCodigoObra.Equals(value))
                {
                    _construcaoCivilCodigoObra = value;
                    PropertyHasChanged("ConstrucaoCivilCodigoObra");
                }
            }
        }

        /// <summary>
        /// Required, with a limit of 15 characters, like ConstrucaoCivilCodigoObra.
        /// </summary>
        private string _construcaoCivilArt = string.Empty;

        public string ConstrucaoCivilArt
        {
            get
            {
                return _construcaoCivilArt;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_construcaoCivilArt.Equals(value))
                {
                    _construcaoCivilArt = value;
                    PropertyHasChanged("ConstrucaoCivilArt");
                }
            }
        }

        /// <summary>
        /// EnviarEmail and EmailEnviado are independent flags. Setting one does not change the
        /// other, and neither updates EmailEnviadoDataHora.
        /// </summary>
        private Boolean _enviarEmail;

        public Boolean EnviarEmail
        {
            get { return _enviarEmail; }
            set
            {
                if (!_enviarEmail.Equals(value))
                {
                    _enviarEmail = value;
                    PropertyHasChanged("EnviarEmail");
                }
            }
        }

        private Boolean _emailEnviado;

        public Boolean EmailEnviado
        {
            get { return _emailEnviado; }
            set
            {
                if (!_emailEnviado.Equals(value))
                {
                    _emailEnviado = value;
                    PropertyHasChanged("EmailEnviado");
                }
            }
        }

        /// <summary>
        /// Starts empty, with empty meaning the minimum date, so it is written as NULL until a date
        /// is assigned.
        /// </summary>
        private SmartDate _emailEnviadoDataHora = new SmartDate(true);

        public DateTime EmailEnviadoDataHora
        {
            get { return _emailEnviadoDataHora.Date; }
            set
            {
                if (!_emailEnviadoDataHora.Date.Equals(value))
                {
                    _emailEnviadoDataHora = new SmartDate(value);
                    PropertyHasChanged("EmailEnviadoDataHora");
                }
            }
        }

        public String EmailEnviadoDataHoraString
        {
            get { return _emailEnviadoDataHora.Text; }
            set
            {
                if (value == null) value = String.Empty;

                if (!_emailEnviadoDataHora.Equals(value))
                {
                    _emailEnviadoDataHora.Text = value;
                    PropertyHasChanged("EmailEnviadoDataHoraString");
                }
            }
        }

        /// <summary>
        /// A flag only. Nothing in this class stops a note marked as cancelled from being edited,
        /// saved or deleted.
        /// </summary>
        private Boolean _cancelado;

        public Boolean Cancelado
        {
            get { return _cancelado; }
            set
            {
                if (!_cancelado.Equals(value))
                {
                    _cancelado = value;
                    PropertyHasChanged("Cancelado");
                }
            }
        }


        /// <summary>
        /// Returns the key. A new object gets it from the string passed to New; a fetched object
        /// gets it from the Numero column.
        /// </summary>
        protected override object GetIdValue()
        {
            return _numero;
        }

        #endregion


        #region Validações

        /// <summary>
        /// Called from AddBusinessRules after AddCommonRules, so rules added here would register
        /// after the common ones for the same property names.
        /// </summary>
        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Every string property gets StringRequired, and all except the two date texts also get
        /// StringMaxLength. Date text properties get only StringRequired plus a bidirectional link
        /// to their DateTime property. Numeric, byte, bool and Guid properties get no rules. Rules
        /// are registered against property names as strings, so renaming a property without
        /// updating these names silently drops its rules. PropertyHasChanged re-checks one
        /// property's rules, and CheckRules re-checks all of them.
        /// </summary>
        private void AddCommonRules()
        {
            // Numero has no setter, so these two rules are only evaluated through the CheckRules
            // calls in DataPortal_Create and ExecuteFetch. For example, New("") yields an object
            // that is broken on Numero.
            ValidationRules.AddRule(CommonRules.StringRequired, "Numero");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Numero", 15));

            ValidationRules.AddRule(CommonRules.StringRequired, "NumeroAbreviado");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NumeroAbreviado", 15));

            ValidationRules.AddRule(CommonRules.StringRequired, "CodigoVerificacao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CodigoVerificacao", 9));

            ValidationRules.AddRule(CommonRules.StringRequired, "DataEmissaoString");
            // The true argument makes the link bidirectional: a change reported for DataEmissao
            // also re-checks DataEmissaoString, and the reverse holds as well. Without it, setting
            // only the DateTime property would leave a stale broken-rule state on the text
            // property.
            ValidationRules.AddDependantProperty("DataEmissao", "DataEmissaoString", true);

            ValidationRules.AddRule(CommonRules.StringRequired, "RpsSerie");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("RpsSerie", 5));

            ValidationRules.AddRule(CommonRules.StringRequired, "CompetenciaString");
            // Same bidirectional link as for DataEmissao, so a change made through either
            // Competencia or CompetenciaString re-validates the text form.
            ValidationRules.AddDependantProperty("Competencia", "CompetenciaString", true);

            ValidationRules.AddRule(CommonRules.StringRequired, "OutrasInformacoes");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("OutrasInformacoes", 255));

            ValidationRules.AddRule(CommonRules.StringRequired, "CodigoItemListaServico");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CodigoItemListaServico", 5));

            ValidationRules.AddRule(CommonRules.StringRequired, "Discriminacao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Discriminacao", 2000));

            ValidationRules.AddRule(CommonRules.StringRequired, "PrestadorCnpj");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("PrestadorCnpj", 14));

            ValidationRules.AddRule(CommonRules.StringRequired, "PrestadorInscricaoMunicipal");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("PrestadorInscricaoMunicipal", 15));

            ValidationRules.AddRule(CommonRules.StringRequired, "TomadorCpfCnpj");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TomadorCpfCnpj", 14));

            ValidationRules.AddRule(CommonRules.StringRequired, "TomadorInscricaoMunicipal");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TomadorInscricaoMunicipal", 15));

            ValidationRules.AddRule(CommonRules.StringRequired, "TomadorRazaoSocial");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TomadorRazaoSocial", 115));

            ValidationRules.AddRule(CommonRules.StringRequired, "TomadorEndereco");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TomadorEndereco", 125));

            ValidationRules.AddRule(CommonRules.StringRequired, "TomadorNumero");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TomadorNumero", 10));

            ValidationRules.AddRule(CommonRules.StringRequired, "TomadorComplemento");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TomadorComplemento", 60));

            ValidationRules.AddRule(CommonRules.StringRequired, "TomadorBairro");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TomadorBairro", 60));

            ValidationRules.AddRule(CommonRules.StringRequired, "TomadorUf");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TomadorUf", 2));

            ValidationRules.AddRule(CommonRules.StringRequired, "TomadorTelefone");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TomadorTelefone", 11));

            ValidationRules.AddRule(CommonRules.StringRequired, "TomadorEmail");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TomadorEmail", 80));

            ValidationRules.AddRule(CommonRules.StringRequired, "IntermediarioRazaoSocial");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("IntermediarioRazaoSocial", 115));

            ValidationRules.AddRule(CommonRules.StringRequired, "IntermediarioCpfCnpj");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("IntermediarioCpfCnpj", 14));

            ValidationRules.AddRule(CommonRules.StringRequired, "IntermediarioInscricaoMunicipal");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("IntermediarioInscricaoMunicipal", 15));

            ValidationRules.AddRule(CommonRules.StringRequired, "OrgaoGeradorUf");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("OrgaoGeradorUf", 2));

            ValidationRules.AddRule(CommonRules.StringRequired, "ConstrucaoCivilCodigoObra");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ConstrucaoCivilCodigoObra", 15));

            ValidationRules.AddRule(CommonRules.StringRequired, "ConstrucaoCivilArt");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ConstrucaoCivilArt", 15));

        }


        /// <summary>
        /// CSLA calls this override when the object's rules are set up; it must register rules
        /// before CheckRules is used. The common rules are added first, then the custom ones.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion


        #region Autorização

        /// <summary>
        /// These four static checks only test ApplicationContext.User against fixed role names.
        /// Nothing in this class calls them, so New, Get and Delete run whether or not the user
        /// holds the role, and any enforcement has to happen in the caller.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("NotaFiscalEViewGroup");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("NotaFiscalEAddGroup");
        }

        public static bool CanEditObject()
        {
            return ApplicationContext.User.IsInRole("NotaFiscalEEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("NotaFiscalEDeleteGroup");
        }

        #endregion


        #region Construtores

        /// <summary>
        /// Protected so that instances are created only by the data portal, through New and Get,
        /// which also run the proper Create and Fetch initialisation.
        /// </summary>
        protected NotaFiscalE()
        { /* Prevent direct create */ }

        #endregion


        #region Factory Methods

        /// <summary>
        /// Goes through DataPortal.Create, which runs DataPortal_Create locally because of
        /// RunLocal. No database is read, so a number that already exists is only detected on save,
        /// as a PK_Fiscal_Nfse violation.
        /// </summary>
        public static NotaFiscalE New(string numero)
        {
            return DataPortal.Create<NotaFiscalE>(new Criteria(numero));
        }

        /// <summary>
        /// Goes through DataPortal.Fetch to DataPortal_Fetch. A number with no row raises
        /// RowNotFoundException rather than returning null.
        /// </summary>
        public static NotaFiscalE Get(string numero)
        {
            return DataPortal.Fetch<NotaFiscalE>(new Criteria(numero));
        }

        /// <summary>
        /// Loads the object first, so an unknown number throws RowNotFoundException before any
        /// delete is attempted. The call opens two connections in sequence: one for the fetch and
        /// one for the delete.
        /// </summary>
        public static void Delete(string numero)
        {
            NotaFiscalE obj = NotaFiscalE.Get(numero);

            // Delete marks the object for deletion. ApplyEdit then closes any open edit level so
            // that Save is not refused for an object still being edited, and Save routes the
            // deleted object to DataPortal_DeleteSelf.
            obj.Delete();
            obj.ApplyEdit();
            obj.Save();
        }
        #endregion


        #region Data Access

        /// <summary>
        /// Serializable because the data portal may pass it across a process boundary to reach the
        /// DataPortal_ methods. It carries only the key string, which may be null or empty as given
        /// by the caller.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public string Numero;

            public Criteria(string numero)
            {
                this.Numero = numero;
            }
        }

        /// <summary>
        /// RunLocal keeps creation on the client with no server round trip. Only the key is set
        /// here; every other field keeps its declared initialiser. CheckRules runs at once so the
        /// new object reports its broken required rules before anything is edited.
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(Criteria criteria)
        {
            // Inicializar as variáveis de chave aqui.

            _numero = criteria.Numero;

            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // The using block disposes the connection even when ExecuteFetch throws, for example
            // with RowNotFoundException.
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // An open failure is wrapped with the connection so the caller receives a
                    // DatabaseConnectionException instead of the raw exception.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "Fiscal_Nfse_Get";
                cm.Parameters.AddWithValue("@Numero", criteria.Numero);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    // FetchObject writes the fields directly and bypasses the setters, which means
                    // no rule runs during loading. This full CheckRules makes the broken-rule
                    // state match the loaded data, for example flagging a required column that
                    // came back empty.
                    ValidationRules.CheckRules();

                    // Receives the reader already positioned after the first row that FetchObject
                    // read.
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Reads only the first row of the first result set; any further rows are ignored. Loaded
        /// strings are not trimmed, unlike values assigned through the setters.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            if (!dr.Read())
            {
                // Raised when the procedure returns no row for the number, which is how Get and
                // the static Delete fail on an unknown key.
                throw new RowNotFoundException();
            }

            // Column names must match the procedure's result set. A missing column or a type
            // mismatch throws inside this try and is rethrown as DataReaderException wrapping the
            // original exception. SafeDataReader turns NULL columns into defaults, so a NULL
            // string becomes "" and will later break its StringRequired rule.
            try
            {
                // Carregar os valores dos campos
                _numero = dr.GetString("Numero");
                _numeroAbreviado = dr.GetString("NumeroAbreviado");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _rpsId = dr.GetGuid("RpsId");
                _rpsLoteId = dr.GetGuid("RpsLoteId");
                _codigoVerificacao = dr.GetString("CodigoVerificacao");
                // Passing the field's current EmptyIsMin keeps the same empty convention as the
                // initialiser. A NULL column gives an empty SmartDate, so DataEmissaoString reads
                // "" and its required rule breaks after CheckRules.
                _dataEmissao = dr.GetSmartDate("DataEmissao", _dataEmissao.EmptyIsMin, DateTimeKind.Local);
                _rpsSerie = dr.GetString("RpsSerie");
                _rpsNumero = dr.GetInt32("RpsNumero");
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
                // A NULL send time loads as an empty SmartDate, which is written back as NULL on
                // the next update, so a note with no send time keeps none.
                _emailEnviadoDataHora = dr.GetSmartDate("EmailEnviadoDataHora", _emailEnviadoDataHora.EmptyIsMin, DateTimeKind.Local);
                _cancelado = dr.GetBoolean("Cancelado");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr) {
        
        }

        /// <summary>
        /// The data portal calls this during Save when the object is new. The insert and the child
        /// update share one open connection, and the using block closes it afterwards.
        /// </summary>
        protected override void DataPortal_Insert(){
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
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

        /// <summary>
        /// A SqlException is always passed to CheckDataBaseRules, which ends in a throw on every
        /// path. A failed insert therefore never returns normally, and Save sees the exception.
        /// </summary>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "Fiscal_Nfse_Add";
                AddInsertParameters(cm);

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

        /// <summary>
        /// Parameter names must match Fiscal_Nfse_Add exactly, and this list must stay in step with
        /// AddUpdateParameters. AddWithValue infers each SQL type from the CLR type of the field:
        /// string becomes nvarchar, decimal becomes decimal, byte becomes tinyint and bool becomes
        /// bit.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Numero", _numero);
            cm.Parameters.AddWithValue("@NumeroAbreviado", _numeroAbreviado);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            
            // An empty Guid is sent as NULL. For example, a note with no RpsId produces @RpsId =
            // NULL, not the all-zero identifier.
            if (_rpsId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@RpsId", _rpsId);
            }
            else
            {
                // The type is set explicitly because a DBNull value gives AddWithValue no CLR type
                // to infer uniqueidentifier from.
                cm.Parameters.Add("@RpsId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
            }
            
            if (_rpsLoteId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@RpsLoteId", _rpsLoteId);
            }
            else
            {
                cm.Parameters.Add("@RpsLoteId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
            }
            
            cm.Parameters.AddWithValue("@CodigoVerificacao", _codigoVerificacao);
            // SmartDate.DBValue gives DBNull for an empty date and the DateTime otherwise, so no
            // separate null check is needed for the date fields.
            cm.Parameters.AddWithValue("@DataEmissao", _dataEmissao.DBValue);
            cm.Parameters.AddWithValue("@RpsSerie", _rpsSerie);
            cm.Parameters.AddWithValue("@RpsNumero", _rpsNumero);
            cm.Parameters.AddWithValue("@RpsTipo", _rpsTipo);
            cm.Parameters.AddWithValue("@RpsDataEmissao", _rpsDataEmissao.DBValue);
            cm.Parameters.AddWithValue("@CodigoNaturezaOperacao", _codigoNaturezaOperacao);
            cm.Parameters.AddWithValue("@CodigoRegimeEspecialTributacao", _codigoRegimeEspecialTributacao);
            cm.Parameters.AddWithValue("@OptanteSimplesNacional", _optanteSimplesNacional);
            cm.Parameters.AddWithValue("@IncentivadorCultural", _incentivadorCultural);
            cm.Parameters.AddWithValue("@Competencia", _competencia.DBValue);
            cm.Parameters.AddWithValue("@NfseSubstituida", _nfseSubstituida);
            cm.Parameters.AddWithValue("@OutrasInformacoes", _outrasInformacoes);
            cm.Parameters.AddWithValue("@ValorServicos", _valorServicos);
            cm.Parameters.AddWithValue("@ValorDeducoes", _valorDeducoes);
            cm.Parameters.AddWithValue("@ValorPis", _valorPis);
            cm.Parameters.AddWithValue("@ValorCofins", _valorCofins);
            cm.Parameters.AddWithValue("@ValorInss", _valorInss);
            cm.Parameters.AddWithValue("@ValorIr", _valorIr);
            cm.Parameters.AddWithValue("@ValorCsll", _valorCsll);
            cm.Parameters.AddWithValue("@IssRetido", _issRetido);
            cm.Parameters.AddWithValue("@ValorIss", _valorIss);
            cm.Parameters.AddWithValue("@OutrasRetencoes", _outrasRetencoes);
            cm.Parameters.AddWithValue("@BaseCalculo", _baseCalculo);
            cm.Parameters.AddWithValue("@ValorLiquidoNfse", _valorLiquidoNfse);
            cm.Parameters.AddWithValue("@ValorIssRetido", _valorIssRetido);
            cm.Parameters.AddWithValue("@DescontoCondicionado", _descontoCondicionado);
            cm.Parameters.AddWithValue("@DescontoIncondicionado", _descontoIncondicionado);
            cm.Parameters.AddWithValue("@CodigoCnae", _codigoCnae);
            cm.Parameters.AddWithValue("@CodigoItemListaServico", _codigoItemListaServico);
            cm.Parameters.AddWithValue("@Discriminacao", _discriminacao);
            cm.Parameters.AddWithValue("@ServicoCodigoMunicipioIBGE", _servicoCodigoMunicipioIBGE);
            cm.Parameters.AddWithValue("@PrestadorCnpj", _prestadorCnpj);
            cm.Parameters.AddWithValue("@PrestadorInscricaoMunicipal", _prestadorInscricaoMunicipal);
            cm.Parameters.AddWithValue("@TomadorCpfCnpj", _tomadorCpfCnpj);
            cm.Parameters.AddWithValue("@TomadorInscricaoMunicipal", _tomadorInscricaoMunicipal);
            cm.Parameters.AddWithValue("@TomadorRazaoSocial", _tomadorRazaoSocial);
            cm.Parameters.AddWithValue("@TomadorEndereco", _tomadorEndereco);
            cm.Parameters.AddWithValue("@TomadorNumero", _tomadorNumero);
            cm.Parameters.AddWithValue("@TomadorComplemento", _tomadorComplemento);
            cm.Parameters.AddWithValue("@TomadorBairro", _tomadorBairro);
            cm.Parameters.AddWithValue("@TomadorCodigoMunicipioIBGE", _tomadorCodigoMunicipioIBGE);
            cm.Parameters.AddWithValue("@TomadorUf", _tomadorUf);
            cm.Parameters.AddWithValue("@TomadorCep", _tomadorCep);
            cm.Parameters.AddWithValue("@TomadorTelefone", _tomadorTelefone);
            cm.Parameters.AddWithValue("@TomadorEmail", _tomadorEmail);
            cm.Parameters.AddWithValue("@IntermediarioRazaoSocial", _intermediarioRazaoSocial);
            cm.Parameters.AddWithValue("@IntermediarioCpfCnpj", _intermediarioCpfCnpj);
            cm.Parameters.AddWithValue("@IntermediarioInscricaoMunicipal", _intermediarioInscricaoMunicipal);
            cm.Parameters.AddWithValue("@OrgaoGeradorCodigoMunicipioIBGE", _orgaoGeradorCodigoMunicipioIBGE);
            cm.Parameters.AddWithValue("@OrgaoGeradorUf", _orgaoGeradorUf);
            cm.Parameters.AddWithValue("@ConstrucaoCivilCodigoObra", _construcaoCivilCodigoObra);
            cm.Parameters.AddWithValue("@ConstrucaoCivilArt", _construcaoCivilArt);
            cm.Parameters.AddWithValue("@EnviarEmail", _enviarEmail);
            cm.Parameters.AddWithValue("@EmailEnviado", _emailEnviado);
            cm.Parameters.AddWithValue("@EmailEnviadoDataHora", _emailEnviadoDataHora.DBValue);
            cm.Parameters.AddWithValue("@Cancelado", _cancelado);
        }


        /// <summary>
        /// The data portal calls this during Save for an existing object. The IsDirty check skips
        /// the UPDATE when no property has changed since the fetch, but UpdateChildren still runs
        /// on the open connection.
        /// </summary>
        protected override void DataPortal_Update() {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                
                if (this.IsDirty)
                {
                    ExecuteUpdate(cn);
                }

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "Fiscal_Nfse_Update";
                AddUpdateParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Routed through the same mapping as inserts, so an update that breaks the
                    // Principal_Empresas foreign key is reported with the same message.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Sends the same parameters as AddInsertParameters, with the same NULL mapping for empty
        /// Guids and empty dates. A new column must be added to both builders.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Numero", _numero);
            cm.Parameters.AddWithValue("@NumeroAbreviado", _numeroAbreviado);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            
            if (_rpsId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@RpsId", _rpsId);
            }
            else
            {
                cm.Parameters.Add("@RpsId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
            }
            
            if (_rpsLoteId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@RpsLoteId", _rpsLoteId);
            }
            else
            {
                cm.Parameters.Add("@RpsLoteId", SqlDbType.UniqueIdentifier).Value = DBNull.Value;
            }
            
            cm.Parameters.AddWithValue("@CodigoVerificacao", _codigoVerificacao);
            cm.Parameters.AddWithValue("@DataEmissao", _dataEmissao.DBValue);
            cm.Parameters.AddWithValue("@RpsSerie", _rpsSerie);
            cm.Parameters.AddWithValue("@RpsNumero", _rpsNumero);
            cm.Parameters.AddWithValue("@RpsTipo", _rpsTipo);
            cm.Parameters.AddWithValue("@RpsDataEmissao", _rpsDataEmissao.DBValue);
            cm.Parameters.AddWithValue("@CodigoNaturezaOperacao", _codigoNaturezaOperacao);
            cm.Parameters.AddWithValue("@CodigoRegimeEspecialTributacao", _codigoRegimeEspecialTributacao);
            cm.Parameters.AddWithValue("@OptanteSimplesNacional", _optanteSimplesNacional);
            cm.Parameters.AddWithValue("@IncentivadorCultural", _incentivadorCultural);
            cm.Parameters.AddWithValue("@Competencia", _competencia.DBValue);
            cm.Parameters.AddWithValue("@NfseSubstituida", _nfseSubstituida);
            cm.Parameters.AddWithValue("@OutrasInformacoes", _outrasInformacoes);
            cm.Parameters.AddWithValue("@ValorServicos", _valorServicos);
            cm.Parameters.AddWithValue("@ValorDeducoes", _valorDeducoes);
            cm.Parameters.AddWithValue("@ValorPis", _valorPis);
            cm.Parameters.AddWithValue("@ValorCofins", _valorCofins);
            cm.Parameters.AddWithValue("@ValorInss", _valorInss);
            cm.Parameters.AddWithValue("@ValorIr", _valorIr);
            cm.Parameters.AddWithValue("@ValorCsll", _valorCsll);
            cm.Parameters.AddWithValue("@IssRetido", _issRetido);
            cm.Parameters.AddWithValue("@ValorIss", _valorIss);
            cm.Parameters.AddWithValue("@OutrasRetencoes", _outrasRetencoes);
            cm.Parameters.AddWithValue("@BaseCalculo", _baseCalculo);
            cm.Parameters.AddWithValue("@ValorLiquidoNfse", _valorLiquidoNfse);
            cm.Parameters.AddWithValue("@ValorIssRetido", _valorIssRetido);
            cm.Parameters.AddWithValue("@DescontoCondicionado", _descontoCondicionado);
            cm.Parameters.AddWithValue("@DescontoIncondicionado", _descontoIncondicionado);
            cm.Parameters.AddWithValue("@CodigoCnae", _codigoCnae);
            cm.Parameters.AddWithValue("@CodigoItemListaServico", _codigoItemListaServico);
            cm.Parameters.AddWithValue("@Discriminacao", _discriminacao);
            cm.Parameters.AddWithValue("@ServicoCodigoMunicipioIBGE", _servicoCodigoMunicipioIBGE);
            cm.Parameters.AddWithValue("@PrestadorCnpj", _prestadorCnpj);
            cm.Parameters.AddWithValue("@PrestadorInscricaoMunicipal", _prestadorInscricaoMunicipal);
            cm.Parameters.AddWithValue("@TomadorCpfCnpj", _tomadorCpfCnpj);
            cm.Parameters.AddWithValue("@TomadorInscricaoMunicipal", _tomadorInscricaoMunicipal);
            cm.Parameters.AddWithValue("@TomadorRazaoSocial", _tomadorRazaoSocial);
            cm.Parameters.AddWithValue("@TomadorEndereco", _tomadorEndereco);
            cm.Parameters.AddWithValue("@TomadorNumero", _tomadorNumero);
            cm.Parameters.AddWithValue("@TomadorComplemento", _tomadorComplemento);
            cm.Parameters.AddWithValue("@TomadorBairro", _tomadorBairro);
            cm.Parameters.AddWithValue("@TomadorCodigoMunicipioIBGE", _tomadorCodigoMunicipioIBGE);
            cm.Parameters.AddWithValue("@TomadorUf", _tomadorUf);
            cm.Parameters.AddWithValue("@TomadorCep", _tomadorCep);
            cm.Parameters.AddWithValue("@TomadorTelefone", _tomadorTelefone);
            cm.Parameters.AddWithValue("@TomadorEmail", _tomadorEmail);
            cm.Parameters.AddWithValue("@IntermediarioRazaoSocial", _intermediarioRazaoSocial);
            cm.Parameters.AddWithValue("@IntermediarioCpfCnpj", _intermediarioCpfCnpj);
            cm.Parameters.AddWithValue("@IntermediarioInscricaoMunicipal", _intermediarioInscricaoMunicipal);
            cm.Parameters.AddWithValue("@OrgaoGeradorCodigoMunicipioIBGE", _orgaoGeradorCodigoMunicipioIBGE);
            cm.Parameters.AddWithValue("@OrgaoGeradorUf", _orgaoGeradorUf);
            cm.Parameters.AddWithValue("@ConstrucaoCivilCodigoObra", _construcaoCivilCodigoObra);
            cm.Parameters.AddWithValue("@ConstrucaoCivilArt", _construcaoCivilArt);
            cm.Parameters.AddWithValue("@EnviarEmail", _enviarEmail);
            cm.Parameters.AddWithValue("@EmailEnviado", _emailEnviado);
            cm.Parameters.AddWithValue("@EmailEnviadoDataHora", _emailEnviadoDataHora.DBValue);
            cm.Parameters.AddWithValue("@Cancelado", _cancelado);
        }
        private void UpdateChildren(SqlConnection cn) { 
        
        }

        /// <summary>
        /// The data portal calls this during Save when the object is marked deleted. It builds a
        /// Criteria from the object's own key so that both delete routes share DataPortal_Delete.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_numero));
        }

        /// <summary>
        /// Also the target the data portal would use for a criteria-based delete. It opens its own
        /// connection, wrapping open failures like Fetch and Insert do.
        /// </summary>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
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

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "Fiscal_Nfse_Delete";
                // Only the key is sent. When other rows still reference this note, the resulting
                // SqlException is translated by CheckDataBaseRules.
                cm.Parameters.AddWithValue("@Numero", criteria.Numero);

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

        /// <summary>
        /// Returns the object that base.Save returns. Callers must continue with that returned
        /// instance, because the data portal can hand back a different object than the one saved.
        /// </summary>
        public override NotaFiscalE Save()
        {
            NotaFiscalE retorno = base.Save();

            return retorno;
        }

        /// <summary>
        /// Matches constraint names as substrings of the SqlException message, so the constraint
        /// names in the database must keep these exact spellings. The checks run in order and the
        /// first match throws, which means every path out of this method is a throw.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex) {
            //Chave Primaria NotaFiscalE
            if (ex.Message.Contains("PK_Fiscal_Nfse"))
            {
                // A duplicate key on insert lands here, and _numero becomes the format argument of
                // the resource message. For example, adding a second note with number "123" yields
                // a validation message built with "123".
                throw new DatabaseValidationException(string.Format(MensagemRestricao.PK_Fiscal_Nfse, _numero));
            }

            //Relacionamento com Principal_Empresas
            if (ex.Message.Contains("FK_Fiscal_Nfse_Principal_Empresas"))
            {
                // Uses the same numero argument as the primary key case, so the message can name
                // the note whose company reference failed.
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_Fiscal_Nfse_Principal_Empresas_Cadastro, _numero));
            }


            //Relacionamento com Fiscal_Servicos
            if (ex.Message.Contains("FK_Fiscal_Servicos_Fiscal_Servicos"))
            {
                // These messages take no format arguments. This one is reported when a delete is
                // blocked by the named constraint.
                throw new DatabaseValidationException(MensagemRestricao.FK_Fiscal_Servicos_Fiscal_Servicos_Exclusao);
            }

            //Relacionamento com SIVPP_OrdensServico
            if (ex.Message.Contains("FK_SIVPP_OrdensServico_Fiscal_Nfse"))
            {
                // Reported when the named constraint rejects the delete, for example when rows in
                // that table still point to this note.
                throw new DatabaseValidationException(MensagemRestricao.FK_SIVPP_OrdensServico_Fiscal_Nfse_Exclusao);
            }

            //RaiseError no BD
            if (ex.Number == 50000)
            {
                // SQL Server gives number 50000 to errors raised by RAISERROR with a message
                // string, so the procedure's own message text reaches the caller unchanged as a
                // validation error.
                throw new DatabaseValidationException(ex.Message);
            }

            // Any other database error, such as a timeout or an unknown constraint, is rethrown as
            // the original SqlException.
            throw ex;
        }


        #endregion

    }
}
