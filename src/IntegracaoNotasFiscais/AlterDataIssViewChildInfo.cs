/*
 * Loads one row of a data reader into private fields and exposes each field as a string of fixed
 * width, padded with zeros or spaces and in some cases cut to length, so that a caller can join
 * the properties into a fixed-position text record. Control enters through the internal static
 * Get, which runs the private constructor, then Fetch, then FetchObject (which reads every column)
 * and FetchChildren (which is empty). The raw column values are stored unformatted, and the
 * getters format them again on each read. After loading, the only way to change the data is
 * AlteraDiscriminacaoServico, which appends text to the service description.
 */
using System;
using System.Text;
using System.ComponentModel;
using Csla;
using Csla.Data;

namespace SIVPP.Library.IntegracaoNotasFiscais
{
    /// <summary>
    /// Read-only CSLA object with no public constructor. Serializable lets the framework copy it
    /// across the data portal. The identity the base class uses comes from GetIdValue.
    /// </summary>
    [Serializable()]
    public class AlterDataIssViewChildInfo : ReadOnlyBase<AlterDataIssViewChildInfo>
    {

        /// <summary>
        /// Every string field starts as an empty string and every number starts at zero, so each
        /// getter can pad or cut without a null check. FetchObject overwrites all of them from the
        /// reader.
        /// </summary>
        private string _identificadorNotaISS = string.Empty;
        private string _codigoEmpresa = string.Empty;
        /// <summary>
        /// Created with emptyIsMin set to true. FetchObject passes this flag to GetSmartDate, so
        /// the field must be set up before the read.
        /// </summary>
        private SmartDate _data = new SmartDate(true);
        private int _numeroNota;
        private string _serie = string.Empty;
        private decimal _valorNota;
        private string _valorIsentoNota = string.Empty;
        private decimal _aliquotaISS;
        private decimal _valorImposto;
        private string _valorMaterial = string.Empty;
        private decimal _valorBaseServicoPrestadoTerceiros;
        private decimal _aliquotaImpostoServicoTerceiros;
        private decimal _valorImpostoRetidoServicoTerceiros;
        private string _codigoContabilClientePlanoContas = string.Empty;
        private string _codigoLancamentoAutomaticoValorNota = string.Empty;
        private string _codigoLancamentoAutomaticoValorISS = string.Empty;
        private string _codigoLancamentoAutomaticoValorMaterial = string.Empty;
        private string _codigoLancamentoAutomaticoValorIRRF = string.Empty;
        private string _registroSequencial = string.Empty;
        private string _codigoCNPJCliente = string.Empty;
        private string _nome = string.Empty;
        private string _endereco = string.Empty;
        private string _bairro = string.Empty;
        private string _inscricaoEstadual = string.Empty;
        private string _cidade = string.Empty;
        private string _cep = string.Empty;
        private string _uf = string.Empty;
        private string _aliquotaInssRetido = string.Empty;
        private decimal _baseInssRetido;
        private string _telefone = string.Empty;
        private string _cnpjCpf = string.Empty;
        private string _conta = string.Empty;
        private string _valorInssRetido = string.Empty;
        private string _valorDeducao = string.Empty;
        private string _valorIssRetido = string.Empty;
        private string _cancelamento = string.Empty;
        private string _tipoNotaRecibo = string.Empty;
        private string _codigoLancamentoAutomaticoValorPIS = string.Empty;
        private string _codigoLancamentoAutomaticoValorCOFINS = string.Empty;
        private string _codigoLancAutomaticoValorCSLL = string.Empty;
        private decimal _valorPISRetido;
        private decimal _valorCOFINSRetido;
        private decimal _valorCSLLRetido;
        private string _codigoServicoSP = string.Empty;
        private string _codigoLancamentoAutomaticoSubempreitada = string.Empty;
        private string _valorSubempreitada = string.Empty;
        private string _codigoLancamentoAutomaticoISSRetido = string.Empty;
        private string _codigoLancamentoAutomaticoINSSRetido = string.Empty;
        private string _codigoModelo = string.Empty;
        private string _tipoRecolhimento = string.Empty;
        private string _numeroAIDF = string.Empty;
        private string _anoAIDF = string.Empty;
        private string _baseComDeducao = string.Empty;
        private string _codigoOperacao = string.Empty;
        private string _statusdaNotaDIEFRJ = string.Empty;
        private string _numeroInicialFormularioDIEFRJ = string.Empty;
        private string _numeroFinalFormularioDIEFRJ = string.Empty;
        private string _dataExtravioCancelamentoDIEFRJ = string.Empty;
        private string _situacaoNotaCanceladaDIEFRJ = string.Empty;
        private string _valorBaseDIEFRJ = string.Empty;
        private string _valorIsentasDIEFRJ = string.Empty;
        private string _valorDeducoesDIEFRJ = string.Empty;
        private string _aliquotaDIEFRJ = string.Empty;
        private string _valorISSDIEFRJ = string.Empty;
        private string _valorISSRetidoDIEFRJ = string.Empty;
        private string _numeroDocumentoFiscalSubstituidoDIEFRJ = string.Empty;
        private string _motivoCancelamentoDIEFRJ = string.Empty;
        private string _codigoServico = string.Empty;
        private decimal _basePISRetido;
        private decimal _aliquotaPISRetido;
        private decimal _baseCOFINSRetido;
        private decimal _aliquotaCOFINSRetido;
        private decimal _baseCSSLRetido;
        private decimal _aliquotaCSSLRetido;
        private string _situacaoDocumento = string.Empty;
        private string _notaFiscalEletronica = string.Empty;
        private string _codigoVerificacao = string.Empty;
        private string _discriminacaoServico = string.Empty;
        private string _codigoSituacaoDocumento = string.Empty;
        private string _codigoFiscalServico = string.Empty;
        private string _modeloNota = string.Empty;
        private string _subserie = string.Empty;
        private int _codigoMunicipio;
        private string _codigoPais = string.Empty;
        private string _inscricaoSuframa = string.Empty;
        private int _codigoMunicipioIBGE;
        private string _codigoTipoReceita = string.Empty;
        private string _naturezaOperacao = string.Empty;
        private string _codigoCentroCusto = string.Empty;
        /// <summary>
        /// Filled from the same NumeroNota column as _numeroNota. Only the NumeroNotaMais6Digitos
        /// getter uses it, to lay out note numbers longer than six digits.
        /// </summary>
        private int _numeroNotaMais6Digitos;


        #region Propriedades

        /// <summary>
        /// Marks this property as the primary key and not an identity column for data-binding tools
        /// in System.ComponentModel.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public string IdentificadorNotaISS
        {
            // Pads on the right to 3 characters with spaces. A longer identifier is not cut, so
            // the width is only a minimum.
            get { return _identificadorNotaISS.PadRight(3, ' '); }
        }
        public string CodigoEmpresa
        {
            // Right-aligns the company code in 5 digits, so "12" becomes "00012". Longer codes
            // pass through whole.
            get { return _codigoEmpresa.PadLeft(5, '0'); }
        }
        public string Data
        {
            // Formats the date as day, month and two-digit year, so 5 March 2024 becomes "050324".
            get { return _data.ToString("ddMMyy"); }
        }
        public string NumeroNota
        {
            get
            {
                // Picks the layout by digit count. With 6 digits or fewer, the zero-padded number
                // is written twice to fill 12 characters, so 1234 becomes "001234001234". With 7
                // or more digits, it is left-aligned and padded with spaces, so 1234567 becomes
                // "1234567     ". The same long number also appears in NumeroNotaMais6Digitos.
                if (_numeroNota.ToString().Length > 6)
                    return _numeroNota.ToString().PadRight(12, ' ');
                else
                    return _numeroNota.ToString().PadLeft(6, '0') + _numeroNota.ToString().PadLeft(6, '0');
            }
        }
        public string Serie
        {
            get
            {
                // Cuts to 5 characters or pads with spaces on the right, so the result is always
                // exactly 5 characters. Many text getters below follow this cut-or-pad pattern,
                // each with its own width.
                if (_serie.Length > 5)
                    return _serie.Substring(0, 5);
                else
                    return _serie.PadRight(5, ' ');
            }
        }
        public string ValorNota
        {
            // Turns the decimal into digits with no separator. ToString uses the current culture
            // and only commas are removed. Under a comma culture, 1234.50m gives "1234,50", then
            // "123450", then "000000123450". The decimal's stored scale decides how many digits
            // follow the point: 1234.5m gives "12345". Longer values are not cut.
            get { return _valorNota.ToString().Replace(",", "").PadLeft(12, '0'); }
        }
        public string ValorIsentoNota
        {
            // The column is read as a string, so this getter only removes commas and zero-pads to
            // 12. Any other characters in the source text stay in place.
            get { return _valorIsentoNota.ToString().Replace(",", "").PadLeft(12, '0'); }
        }
        public string AliquotaISS
        {
            // Four-character rate with the separator removed. Under a comma culture, 5.00m gives
            // "5,00", then "500", then "0500".
            get { return _aliquotaISS.ToString().Replace(",", "").PadLeft(4, '0'); }
        }
        public string ValorImposto
        {
            get { return _valorImposto.ToString().Replace(",", "").PadLeft(12, '0'); }
        }
        public string ValorMaterial
        {
            // Raw column text zero-padded on the left to 12. Unlike ValorNota, no commas are
            // removed here.
            get { return _valorMaterial.PadLeft(12, '0'); }
        }
        public string ValorBaseServicoPrestadoTerceiros
        {
            get { return _valorBaseServicoPrestadoTerceiros.ToString().Replace(",", "").PadLeft(12, '0'); }
        }
        public string AliquotaImpostoServicoTerceiros
        {
            get { return _aliquotaImpostoServicoTerceiros.ToString().Replace(",", "").PadLeft(4, '0'); }
        }
        public string ValorImpostoRetidoServicoTerceiros
        {
            get { return _valorImpostoRetidoServicoTerceiros.ToString().Replace(",", "").PadLeft(12, '0'); }
        }
        public string CodigoContabilClientePlanoContas
        {
            get
            {
                if (_codigoContabilClientePlanoContas.Length > 5)
                    return _codigoContabilClientePlanoContas.Substring(0, 5);
                else
                    return _codigoContabilClientePlanoContas.PadRight(5, ' ');
            }
        }
        public string CodigoLancamentoAutomaticoValorNota
        {
            get
            {
                if (_codigoLancamentoAutomaticoValorNota.Length > 5)
                    return _codigoLancamentoAutomaticoValorNota.Substring(0, 5);
                else
                    return _codigoLancamentoAutomaticoValorNota.PadRight(5, ' ');
            }
        }
        public string CodigoLancamentoAutomaticoValorISS
        {
            get
            {
                if (_codigoLancamentoAutomaticoValorISS.Length > 5)
                    return _codigoLancamentoAutomaticoValorISS.Substring(0, 5);
                else
                    return _codigoLancamentoAutomaticoValorISS.PadRight(5, ' ');
            }
        }
        public string CodigoLancamentoAutomaticoValorMaterial
        {
            // Removes commas and pads with spaces on the right to at least 5 characters. There is
            // no cut, so a longer code makes the field wider.
            get { return _codigoLancamentoAutomaticoValorMaterial.ToString().Replace(",", "").PadRight(5, ' '); }
        }
        public string CodigoLancamentoAutomaticoValorIRRF
        {
            get { return _codigoLancamentoAutomaticoValorIRRF.ToString().Replace(",", "").PadRight(5, ' '); }
        }
        public string RegistroSequencial
        {
            // The sequence number arrives as text and is right-aligned in 6 zero-filled digits, so
            // "42" becomes "000042".
            get { return _registroSequencial.ToString().Replace(",", "").PadLeft(6, '0'); }
        }
        public string CodigoCNPJCliente
        {
            // Zero-padded on the left to 16 characters. This is a different width from CnpjCpf,
            // which pads to 14.
            get { return _codigoCNPJCliente.PadLeft(16, '0'); }
        }
        public string Nome
        {
            get
            {
                if (_nome.Length > 40)
                    return _nome.Substring(0, 40);
                else
                    return _nome.PadRight(40, ' ');
            }
        }
        public string Endereco
        {
            get
            {   
                // A stored value that is exactly ", " (comma and space) is written as 40 spaces.
                // Any other value, even an empty one, goes through the usual cut-or-pad to 40.
                if(!_endereco.Equals(", "))
                {
                 
                    if (_endereco.Length > 40)
                        return _endereco.Substring(0, 40);
                    else
                        return _endereco.PadRight(40, ' ');
                }
                else
                    return string.Empty.PadRight(40, ' ');
                
            }
        }
        public string Bairro
        {
            get
            {
                if (_bairro.Length > 15)
                    return _bairro.Substring(0, 15);
                else
                    return _bairro.PadRight(15, ' ');
            }
        }
        public string Cidade
        {
            get
            {
                if (_cidade.Length > 15)
                    return _cidade.Substring(0, 15);
                else
                    return _cidade.PadRight(15, ' ');
            }
        }
        public string InscricaoEstadual
        {
            get
            {
                if (_inscricaoEstadual.Length > 16)
                    return _inscricaoEstadual.Substring(0, 16);
                else
                    return _inscricaoEstadual.PadRight(16, ' ');
            }
        }
        public string CEP
        {
            // A missing CEP comes from the reader as an empty string and becomes "00000000".
            get { return _cep.PadLeft(8, '0'); }
        }
        public string Uf
        {
            get
            {
                if (_uf.Length > 2)
                    return _uf.Substring(0, 2);
                else
                    return _uf.PadRight(2, ' ');
            }
        }
        public string Conta
        {
            get
            {
                if (_conta.Length > 10)
                    return _conta.Substring(0, 10);
                else
                    return _conta.PadRight(10, ' ');
            }
        }
        public string AliquotaInssRetido
        {
            // Read as a string and zero-padded on the left to 4. No commas are removed here,
            // unlike AliquotaISS.
            get { return _aliquotaInssRetido.ToString().PadLeft(4, '0'); }
        }
        public string BaseInssRetido
        {
            get { return _baseInssRetido.ToString().Replace(",", "").PadLeft(12, '0'); }
        }
        public string Telefone
        {
            get
            {
                if (_telefone.Length > 12)
                    return _telefone.Substring(0, 12);
                else
                    return _telefone.PadRight(12, ' ');
            }
        }
        public string CnpjCpf
        {
            // Removes commas and zero-pads on the left to 14. Other punctuation in the source
            // text, such as dots or slashes, is kept.
            get { return _cnpjCpf.ToString().Replace(",", "").PadLeft(14, '0'); }
        }
        public string ValorInssRetido
        {
            // The retention values in this group are stored as text and only zero-padded on the
            // left to 12. They are not changed in any other way.
            get { return _valorInssRetido.PadLeft(12, '0'); }
        }
        public string ValorDeducao
        {
            get { return _valorDeducao.PadLeft(12, '0'); }
        }
        public string ValorIssRetido
        {
            get { return _valorIssRetido.PadLeft(12, '0'); }
        }
        public string Cancelamento
        {
            // Ensures at least one character, so an empty flag becomes a single space. A value of
            // more than one character is kept whole.
            get { return _cancelamento.PadRight(1, ' '); }
        }
        public string TipoNotaRecibo
        {
            get { return _tipoNotaRecibo.PadRight(1, ' '); }
        }
        public string CodigoLancamentoAutomaticoValorPIS
        {
            get
            {
                if (_codigoLancamentoAutomaticoValorPIS.Length > 5)
                    return _codigoLancamentoAutomaticoValorPIS.Substring(0, 5);
                else
                    return _codigoLancamentoAutomaticoValorPIS.PadRight(5, ' ');
            }
        }
        public string CodigoLancamentoAutomaticoValorCOFINS
        {
            get
            {
                if (_codigoLancamentoAutomaticoValorCOFINS.Length > 5)
                    return _codigoLancamentoAutomaticoValorCOFINS.Substring(0, 5);
                else
                    return _codigoLancamentoAutomaticoValorCOFINS.PadRight(5, ' ');
            }
        }
        public string CodigoLancAutomaticoValorCSLL
        {
            get
            {
                if (_codigoLancAutomaticoValorCSLL.Length > 5)
                    return _codigoLancAutomaticoValorCSLL.Substring(0, 5);
                else
                    return _codigoLancAutomaticoValorCSLL.PadRight(5, ' ');
            }
        }
        public string ValorPISRetido
        {
            get { return _valorPISRetido.ToString().Replace(",", "").PadLeft(12, '0'); }
        }
        public string ValorCOFINSRetido
        {
            get { return _valorCOFINSRetido.ToString().Replace(",", "").PadLeft(12, '0'); }
        }
        public string ValorCSLLRetido
        {
            get { return _valorCSLLRetido.ToString().Replace(",", "").PadLeft(12, '0'); }
        }
        public string CodigoServicoSP
        {
            // Zero-pads on the left to 4 characters with no cut, so "701" becomes "0701".
            get { return _codigoServicoSP.PadLeft(4, '0'); }
        }
        public string CodigoLancamentoAutomaticoSubempreitada
        {
            get
            {
                if (_codigoLancamentoAutomaticoSubempreitada.Length > 5)
                    return _codigoLancamentoAutomaticoSubempreitada.Substring(0, 5);
                else
                    return _codigoLancamentoAutomaticoSubempreitada.PadRight(5, ' ');
            }
        }
        public string ValorSubempreitada
        {
            get { return _valorSubempreitada.PadLeft(12, '0'); }
        }
        public string CodigoLancamentoAutomaticoISSRetido
        {
            get
            {
                if (_codigoLancamentoAutomaticoISSRetido.Length > 5)
                    return _codigoLancamentoAutomaticoISSRetido.Substring(0, 5);
                else
                    return _codigoLancamentoAutomaticoISSRetido.PadRight(5, ' ');
            }
        }
        public string CodigoLancamentoAutomaticoINSSRetido
        {
            get
            {
                if (_codigoLancamentoAutomaticoINSSRetido.Length > 5)
                    return _codigoLancamentoAutomaticoINSSRetido.Substring(0, 5);
                else
                    return _codigoLancamentoAutomaticoINSSRetido.PadRight(5, ' ');
            }
        }
        public string CodigoModelo
        {
            get
            {
                if (_codigoModelo.Length > 5)
                    return _codigoModelo.Substring(0, 5);
                else
                    return _codigoModelo.PadRight(5, ' ');
            }
        }
        public string TipoRecolhimento
        {
            get
            {
                if (_tipoRecolhimento.Length > 3)
                    return _tipoRecolhimento.Substring(0, 3);
                else
                    return _tipoRecolhimento.PadRight(3, ' ');
            }
        }
        public string NumeroAIDF
        {
            get
            {
                if (_numeroAIDF.Length > 20)
                    return _numeroAIDF.Substring(0, 20);
                else
                    return _numeroAIDF.PadRight(20, ' ');
            }
        }
        public string AnoAIDF
        {
            // Zero-pads the year text on the left to 4, so an empty value gives "0000".
            get { return _anoAIDF.PadLeft(4, '0'); }
        }
        public string BaseComDeducao
        {
            get { return _baseComDeducao.PadRight(1, ' '); }
        }
        public string CodigoOperacao
        {
            // Right-aligns the operation code in 3 zero-filled characters, so "1" becomes "001".
            get { return _codigoOperacao.PadLeft(3, '0'); }
        }
        public string StatusdaNotaDIEFRJ
        {
            get { return _statusdaNotaDIEFRJ.PadRight(1, ' '); }
        }
        public string NumeroInicialFormularioDIEFRJ
        {
            get { return _numeroInicialFormularioDIEFRJ.PadLeft(6, '0'); }
        }
        public string NumeroFinalFormularioDIEFRJ
        {
            get { return _numeroFinalFormularioDIEFRJ.PadLeft(6, '0'); }
        }
        public string DataExtravioCancelamentoDIEFRJ
        {
            // The date is already stored as text. It is only zero-padded on the left to 8 and is
            // not reformatted like Data.
            get { return _dataExtravioCancelamentoDIEFRJ.PadLeft(8, '0'); }
        }
        public string SituacaoNotaCanceladaDIEFRJ
        {
            get { return _situacaoNotaCanceladaDIEFRJ.PadRight(1, ' '); }
        }
        public string ValorBaseDIEFRJ
        {
            get { return _valorBaseDIEFRJ.PadLeft(12, '0'); }
        }
        public string ValorIsentasDIEFRJ
        {
            get { return _valorIsentasDIEFRJ.PadLeft(12, '0'); }
        }
        public string ValorDeducoesDIEFRJ
        {
            get { return _valorDeducoesDIEFRJ.PadLeft(12, '0'); }
        }
        public string AliquotaDIEFRJ
        {
            get { return _aliquotaDIEFRJ.PadLeft(4, '0'); }
        }
        public string ValorISSDIEFRJ
        {
            get { return _valorISSDIEFRJ.PadLeft(12, '0'); }
        }
        public string ValorISSRetidoDIEFRJ
        {
            get { return _valorISSRetidoDIEFRJ.PadLeft(12, '0'); }
        }
        public string NumeroDocumentoFiscalSubstituidoDIEFRJ
        {
            // Zero-pads on the left to 6 characters. An empty value gives "000000".
            get { return _numeroDocumentoFiscalSubstituidoDIEFRJ.PadLeft(6, '0'); }
        }
        public string MotivoCancelamentoDIEFRJ
        {
            get
            {
                // The longest free-text field apart from DiscriminacaoServico. It is cut to 100
                // characters or padded with spaces on the right.
                if (_motivoCancelamentoDIEFRJ.Length > 100)
                    return _motivoCancelamentoDIEFRJ.Substring(0, 100);
                else
                    return _motivoCancelamentoDIEFRJ.PadRight(100, ' ');
            }
        }
        public string CodigoServico
        {
            // Zero-pads on the left to 9 characters with no cut.
            get { return _codigoServico.PadLeft(9, '0'); }
        }
        public string BasePISRetido
        {
            // Same decimal treatment as ValorNota: the culture's comma separator is removed and
            // the digits are zero-padded to 12. The matching rate getters use width 4.
            get { return _basePISRetido.ToString().Replace(",", "").PadLeft(12, '0'); }
        }
        public string AliquotaPISRetido
        {
            get { return _aliquotaPISRetido.ToString().Replace(",", "").PadLeft(4, '0'); }
        }
        public string BaseCOFINSRetido
        {
            get { return _baseCOFINSRetido.ToString().Replace(",", "").PadLeft(12, '0'); }
        }
        public string AliquotaCOFINSRetido
        {
            get { return _aliquotaCOFINSRetido.ToString().Replace(",", "").PadLeft(4, '0'); }
        }
        public string BaseCSSLRetido
        {
            get { return _baseCSSLRetido.ToString().Replace(",", "").PadLeft(12, '0'); }
        }
        public string AliquotaCSSLRetido
        {
            get { return _aliquotaCSSLRetido.ToString().Replace(",", "").PadLeft(4, '0'); }
        }
        public string SituacaoDocumento
        {
            get
            {
                if (_situacaoDocumento.Length > 20)
                    return _situacaoDocumento.Substring(0, 20);
                else
                    return _situacaoDocumento.PadRight(20, ' ');
            }
        }
        public string NotaFiscalEletronica
        {
            get { return _notaFiscalEletronica.PadRight(1, ' '); }
        }
        public string CodigoVerificacao
        {
            get
            {
                if (_codigoVerificacao.Length > 8)
                    return _codigoVerificacao.Substring(0, 8);
                else
                    return _codigoVerificacao.PadRight(8, ' ');
            }
        }
        public string DiscriminacaoServico
        {
            get
            {
                // Cuts or pads to 255 characters. Text appended by AlteraDiscriminacaoServico
                // beyond that length is dropped here.
                if (_discriminacaoServico.Length > 255)
                    return _discriminacaoServico.Substring(0, 255);
                else
                    return _discriminacaoServico.PadRight(255, ' ');
            }
        }
        public string CodigoSituacaoDocumento
        {
            get
            {
                if (_codigoSituacaoDocumento.Length > 2)
                    return _codigoSituacaoDocumento.Substring(0, 2);
                else
                    return _codigoSituacaoDocumento.PadRight(2, ' ');
            }
        }
        public string CodigoFiscalServico
        {
            // Pads with spaces on the right to at least 4 characters. Longer codes are not cut.
            get { return _codigoFiscalServico.PadRight(4, ' ') ; }
        }
        public string ModeloNota
        {
            get 
            {
                if (_modeloNota.Length > 2)
                    return _modeloNota.Substring(0, 2);
                else
                    return _modeloNota.PadRight(2, ' '); 
            }
        }
        public string Subserie
        {
            get
            {
                if (_subserie.Length > 5)
                    return _subserie.Substring(0, 5);
                else
                    return _subserie.PadRight(5, ' ');
            }
        }
        public string CodigoMunicipio
        {
            // The municipality number is left-aligned and padded with spaces to 7, so 12345
            // becomes "12345  ". Removing commas has no effect on an int's ToString.
            get { return _codigoMunicipio.ToString().Replace(",", "").PadRight(7, ' '); }
        }
        public string CodigoPais
        {
            // Zero-pads the country code on the left to 5 characters.
            get { return _codigoPais.PadLeft(5, '0'); }
        }
        public string InscricaoSuframa
        {
            get { return _inscricaoSuframa.PadLeft(14, '0'); }
        }
        public string CodigoMunicipioIBGE
        {
            // Unlike CodigoMunicipio, this is right-aligned with zeros, so 12345 becomes
            // "0012345".
            get { return _codigoMunicipioIBGE.ToString().Replace(",", "").PadLeft(7, '0'); }        
        }
        public string CodigoTipoReceita
        {
            get
            {
                if (_codigoTipoReceita.Length > 3)
                    return _codigoTipoReceita.Substring(0, 3);
                else
                    return _codigoTipoReceita.PadRight(3, ' ');
            }
        }
        public string NaturezaOperacao
        {
            get
            {
                if (_naturezaOperacao.Length > 3)
                    return _naturezaOperacao.Substring(0, 3);
                else
                    return _naturezaOperacao.PadRight(3, ' ');
            }
        }
        public string CodigoCentroCusto
        {
            get
            {
                // Unlike the other text fields, a short code is padded with spaces on the left, so
                // it is right-aligned: "ABC" becomes "     ABC". Codes longer than 8 are cut.
                if (_codigoCentroCusto.Length > 8)
                    return _codigoCentroCusto.Substring(0, 8);
                else
                    return _codigoCentroCusto.PadLeft(8, ' ');
            }
        }
        public string NumeroNotaMais6Digitos
        {
            get
            {
                // Always returns at least 30 characters. A number of 7 or more digits is
                // zero-padded on the left: 1234567 becomes 23 zeros followed by "1234567". For 6
                // digits or fewer, the field is 30 zeros, because that number is already written
                // into NumeroNota.
                string valorzerado = string.Empty;
                if (_numeroNotaMais6Digitos.ToString().Length > 6)
                    return _numeroNotaMais6Digitos.ToString().PadLeft(30, '0');
                else
                    return valorzerado.ToString().PadLeft(30, '0');

            }
        }
        #endregion

        /// <summary>
        /// Returns the raw identifier as read, without the padding the IdentificadorNotaISS getter
        /// adds. The CSLA base class uses this value as the object's identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return _identificadorNotaISS;
        }

        /// <summary>
        /// The only way to build an instance from outside. The caller must have the reader
        /// positioned on a row. Each call reads that current row and does not advance the reader.
        /// </summary>
        internal static AlterDataIssViewChildInfo Get(SafeDataReader dr)
        {
            return new AlterDataIssViewChildInfo(dr);
        }


        #region Construtor com leitura
        /// <summary>
        /// Construtor - Objeto de leitura. Não susceptível a alterações.
        /// </summary>
        private AlterDataIssViewChildInfo(SafeDataReader dr)
        {
            // Popula o objeto com os valores do DataReader através do método Fetch.
            Fetch(dr);
        }
        #endregion

        #region Fetch
        /// <summary>
        /// Reads the columns first, then gives FetchChildren its turn. FetchChildren has no body,
        /// so all loading happens in FetchObject.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }
        /// <summary>
        /// Carrega os dados do DataReader dentro do objeto.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // Aviso do framework / Repassa o controle para o wrapper de exceções (try / catch).
            try
            {
                // SafeDataReader turns database nulls into an empty string or zero. A null column
                // therefore reaches the getters as "" or 0 and comes out as spaces or zeros.
                _identificadorNotaISS = dr.GetString("IdentificadorNotaISS");
                _codigoEmpresa = dr.GetString("CodigoEmpresa");
                // Uses the EmptyIsMin flag from the field's initial value, and marks the loaded
                // date as local time.
                _data = dr.GetSmartDate("Data", _data.EmptyIsMin, System.DateTimeKind.Local);
                // The column must hold a value the reader can return as Int32. Otherwise the read
                // throws and is wrapped below.
                _numeroNota = dr.GetInt32("NumeroNota");
                _serie = dr.GetString("Serie");
                _valorNota = dr.GetDecimal("ValorNota");
                _valorIsentoNota = dr.GetString("ValorIsentoNota");
                _aliquotaISS = dr.GetDecimal("AliquotaISS");
                _valorImposto = dr.GetDecimal("ValorImposto");
                _valorMaterial = dr.GetString("ValorMaterial");
                _valorBaseServicoPrestadoTerceiros = dr.GetDecimal("ValorBaseServicoPrestadoTerceiros");
                _aliquotaImpostoServicoTerceiros = dr.GetDecimal("AliquotaImpostoServicoTerceiros");
                _valorImpostoRetidoServicoTerceiros = dr.GetDecimal("ValorImpostoRetidoServicoTerceiros");
                _codigoContabilClientePlanoContas = dr.GetString("CodigoContabilClientePlanoContas");
                _codigoLancamentoAutomaticoValorNota = dr.GetString("CodigoLancamentoAutomaticoValorNota");
                _codigoLancamentoAutomaticoValorISS = dr.GetString("CodigoLancamentoAutomaticoValorISS");
                _codigoLancamentoAutomaticoValorMaterial = dr.GetString("CodigoLancamentoAutomaticoValorMaterial");
                _codigoLancamentoAutomaticoValorIRRF = dr.GetString("CodigoLancamentoAutomaticoValorIRRF");
                _registroSequencial = dr.GetString("RegistroSequencial");
                _codigoCNPJCliente = dr.GetString("CodigoCNPJCliente");
                _nome = dr.GetString("Nome");
                _endereco = dr.GetString("Endereco");
                _bairro = dr.GetString("Bairro");
                _inscricaoEstadual = dr.GetString("InscricaoEstadual");
                _cidade = dr.GetString("Cidade");
                _cep = dr.GetString("CEP");
                _uf = dr.GetString("UF");
                // This rate is read as a string, while the PIS, COFINS and CSLL rates are read as
                // decimals. That is why the getters treat them differently.
                _aliquotaInssRetido = dr.GetString("AliquotaInssRetido");
                _baseInssRetido = dr.GetDecimal("BaseInssRetido");
                _telefone = dr.GetString("Telefone");
                _cnpjCpf = dr.GetString("CnpjCpf");
                _conta = dr.GetString("Conta");
                _valorInssRetido = dr.GetString("ValorInssRetido");
                _valorDeducao = dr.GetString("ValorDeducao");
                _valorIssRetido = dr.GetString("ValorIssRetido");
                _cancelamento = dr.GetString("Cancelamento");
                _tipoNotaRecibo = dr.GetString("TipoNotaRecibo");
                _codigoLancamentoAutomaticoValorPIS = dr.GetString("CodigoLancamentoAutomaticoValorPIS");
                _codigoLancamentoAutomaticoValorCOFINS = dr.GetString("CodigoLancamentoAutomaticoValorCOFINS");
                _codigoLancAutomaticoValorCSLL = dr.GetString("CodigoLancAutomaticoValorCSLL");
                _valorPISRetido = dr.GetDecimal("ValorPISRetido");
                _valorCOFINSRetido = dr.GetDecimal("ValorCOFINSRetido");
                _valorCSLLRetido = dr.GetDecimal("ValorCSLLRetido");
                _codigoServicoSP = dr.GetString("CodigoServicoSP");
                _codigoLancamentoAutomaticoSubempreitada = dr.GetString("CodigoLancamentoAutomaticoSubempreitada");
                _valorSubempreitada = dr.GetString("ValorSubempreitada");
                _codigoLancamentoAutomaticoISSRetido = dr.GetString("CodigoLancamentoAutomaticoISSRetido");
                _codigoLancamentoAutomaticoINSSRetido = dr.GetString("CodigoLancamentoAutomaticoINSSRetido");
                _codigoModelo = dr.GetString("CodigoModelo");
                _tipoRecolhimento = dr.GetString("TipoRecolhimento");
                _numeroAIDF = dr.GetString("NumeroAIDF");
                _anoAIDF = dr.GetString("AnoAIDF");
                _baseComDeducao = dr.GetString("BaseComDeducao");
                _codigoOperacao = dr.GetString("CodigoOperacao");
                _statusdaNotaDIEFRJ = dr.GetString("StatusdaNotaDIEFRJ");
                _numeroInicialFormularioDIEFRJ = dr.GetString("NumeroInicialFormularioDIEFRJ");
                _numeroFinalFormularioDIEFRJ = dr.GetString("NumeroFinalFormularioDIEFRJ");
                _dataExtravioCancelamentoDIEFRJ = dr.GetString("DataExtravioCancelamentoDIEFRJ");
                _situacaoNotaCanceladaDIEFRJ = dr.GetString("SituacaoNotaCanceladaDIEFRJ");
                _valorBaseDIEFRJ = dr.GetString("ValorBaseDIEFRJ");
                _valorIsentasDIEFRJ = dr.GetString("ValorIsentasDIEFRJ");
                _valorDeducoesDIEFRJ = dr.GetString("ValorDeducoesDIEFRJ");
                _aliquotaDIEFRJ = dr.GetString("AliquotaDIEFRJ");
                _valorISSDIEFRJ = dr.GetString("ValorISSDIEFRJ");
                _valorISSRetidoDIEFRJ = dr.GetString("ValorISSRetidoDIEFRJ");
                _numeroDocumentoFiscalSubstituidoDIEFRJ = dr.GetString("NumeroDocumentoFiscalSubstituidoDIEFRJ");
                _motivoCancelamentoDIEFRJ = dr.GetString("MotivoCancelamentoDIEFRJ");
                _codigoServico = dr.GetString("CodigoServico");
                _basePISRetido = dr.GetDecimal("BasePISRetido");
                _aliquotaPISRetido = dr.GetDecimal("AliquotaPISRetido");
                _baseCOFINSRetido = dr.GetDecimal("BaseCOFINSRetido");
                _aliquotaCOFINSRetido = dr.GetDecimal("AliquotaCOFINSRetido");
                _baseCSSLRetido = dr.GetDecimal("BaseCSSLRetido");
                _aliquotaCSSLRetido = dr.GetDecimal("AliquotaCSSLRetido");
                _situacaoDocumento = dr.GetString("SituacaoDocumento");
                _notaFiscalEletronica = dr.GetString("NotaFiscalEletronica");
                _codigoVerificacao = dr.GetString("CodigoVerificacao");
                _discriminacaoServico = dr.GetString("DiscriminacaoServico");
                _codigoSituacaoDocumento = dr.GetString("CodigoSituacaoDocumento");
                _codigoFiscalServico = dr.GetString("CodigoFiscalServico");
                _modeloNota = dr.GetString("ModeloNota");
                _subserie = dr.GetString("Subserie");
                // Both municipality codes are read as Int32, so any leading zeros in the source
                // are lost. The getters then rebuild the width, with spaces for one and zeros for
                // the other.
                _codigoMunicipio = dr.GetInt32("CodigoMunicipio");
                _codigoPais = dr.GetString("CodigoPais");
                _inscricaoSuframa = dr.GetString("InscricaoSuframa");
                _codigoMunicipioIBGE = dr.GetInt32("CodigoMunicipioIBGE");
                _codigoTipoReceita = dr.GetString("CodigoTipoReceita");
                _naturezaOperacao = dr.GetString("NaturezaOperacao");
                _codigoCentroCusto = dr.GetString("CodigoCentroCusto");

                // Reads the NumeroNota column a second time into the field that
                // NumeroNotaMais6Digitos formats.
                _numeroNotaMais6Digitos = dr.GetInt32("NumeroNota");
            }
            // Aviso do framework.
            catch (Exception ex)
            {
                // Any failure while reading a column, such as a missing name or a wrong type, ends
                // the load. The original exception is passed to DataReaderException. Because the
                // private constructor then throws, Get returns no partly filled object.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion

        /// <summary>
        /// Appends a description to the one loaded from the row, trimming both sides and joining
        /// them with one space. For example, "Consultoria " plus "  mensal" gives "Consultoria
        /// mensal". When the current text is empty, the result starts with a space, as in "
        /// mensal". Repeated calls keep growing the text, and the DiscriminacaoServico getter later
        /// cuts it at 255.
        /// </summary>
        public void AlteraDiscriminacaoServico(string novaDiscriminacao)
        {
            // Calls Trim on the argument, so passing null throws before the field is changed.
            _discriminacaoServico = _discriminacaoServico.Trim() + " " + novaDiscriminacao.Trim();
        }
    }
}
