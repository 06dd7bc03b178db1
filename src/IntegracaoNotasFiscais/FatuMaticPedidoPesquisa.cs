/*
 * Holds search criteria for a set of records, mostly as strings plus one Guid, and turns them into
 * a text filter expression made of LIKE, range and equality clauses over named columns. Callers
 * create an instance with New, set whichever criteria they need, then call GetFilter. GetFilter
 * walks the fields in a fixed order and adds one clause for each criterion that is not empty. It
 * joins these clauses with AND, then adds an optional parenthesized OR group built from
 * GenericFilter. It stores the finished string in the field that Filter returns. The setters turn
 * null into empty and notify Csla only on a real change, so the empty string means "not set"
 * everywhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Data;
using OtimizaCsla;
using System.Globalization;
using System.Text;
using System.Data.SqlClient;


namespace SIVPP.Library.IntegracaoNotasFiscais
{
    /// <summary>
    /// Serializable lets Csla serialize or clone the criteria object. Every field is either a
    /// string or a Guid, and both of those serialize without extra work.
    /// </summary>
    [Serializable]
    public class FatuMaticPedidoPesquisa : Csla.Core.BusinessBase, OtimizaCsla.ISearchBase
    {
        #region Membros de ISearchBase

        /// <summary>
        /// Returns the string that GetFilter stored most recently. It stays empty until GetFilter
        /// runs the first time. After that it does not follow later changes to the criteria until
        /// GetFilter is called again. This is the member required by ISearchBase.
        /// </summary>
        public string Filter
        {
            get{return _filter;}
        }

        #endregion

        #region Atributos internos

		/// <summary>
		/// Only GetFilter writes this field. No property setter resets it, so changing a criterion
		/// leaves the previous filter text in place until the next GetFilter call.
		/// </summary>
		private string _filter = string.Empty;
        /// <summary>
        /// Every criterion field starts as the empty string, and every setter replaces null with
        /// empty, so these fields are never null. That lets the setters call Equals on them
        /// directly, and lets GetFilter treat empty as "criterion not set".
        /// </summary>
        private string _informe = string.Empty;
        private string _tipoServico = string.Empty;
        private string _numeroPedidoCIPP = string.Empty;
        private string _numeroPedidoCIV = string.Empty;
        private string _numeroPedidoOutros = string.Empty;
        private string _numeroOrcamento = string.Empty;
        private string _dataOrcamento = string.Empty;
        private string _dataFechamentoOrcamento = string.Empty;
        private string _codDepartamento = string.Empty;
        /// <summary>
        /// Kept as the text the caller entered. GetFilter only tries to read it as a date while
        /// building the filter, so text that does not parse is stored without complaint and simply
        /// produces no clause.
        /// </summary>
        private string _dataPedidoDe = string.Empty;
        /// <summary>
        /// Kept as entered text, like the lower bound. GetFilter turns it into an end-of-day upper
        /// limit only when DateTime.TryParse succeeds on it.
        /// </summary>
        private string _dataPedidoAte = string.Empty;
        private string _tipoContratante = string.Empty;
        private string _cpfCnpjContratante = string.Empty;
        private string _codVendedor = string.Empty;
        private string _comissaoVendedor = string.Empty;
        private string _dataEntrega = string.Empty;
        private string _codViaTransporte = string.Empty;
        private string _codTransportadora = string.Empty;
        private string _codRedespacho = string.Empty;
        private string _descRedespachante = string.Empty;
        private string _placaRedespachante = string.Empty;
        private string _uFPlacaRedescpachante = string.Empty;
        private string _observacaoPedido = string.Empty;
        private string _fechado = string.Empty;
        private string _exportarFinanceiro = string.Empty;
        private string _totalProduto = string.Empty;
        private string _totalIPI = string.Empty;
        private string _totalICMS = string.Empty;
        private string _totalServico = string.Empty;
        private string _totalComissao = string.Empty;
        private string _totalPedido = string.Empty;
        private string _codCondPag = string.Empty;
        private string _observacao1 = string.Empty;
        private string _observacao2 = string.Empty;
        private string _codListaPreco = string.Empty;
        private string _codBanco = string.Empty;
        private string _codTipoCobranca = string.Empty;
        private string _codCentroCusto = string.Empty;
        private string _valorDesconto = string.Empty;
        private string _totalPeso = string.Empty;
        private string _totalComissaoIPI = string.Empty;
        private string _observacao3 = string.Empty;
        private string _observacao4 = string.Empty;
        private string _observacao5 = string.Empty;
        private string _observacao6 = string.Empty;
        private string _observacao7 = string.Empty;
        private string _observacao8 = string.Empty;
        private string _razaoSocialCliente = string.Empty;
        private string _logradouroEntrega = string.Empty;
        private string _numeroEntrega = string.Empty;
        private string _enderecoEntrega = string.Empty;
        private string _cidadeEntrega = string.Empty;
        private string _uFEntrega = string.Empty;
        private string _cEPEntrega = string.Empty;
        private string _bairroEntrega = string.Empty;
        private string _logradouroCobranca = string.Empty;
        private string _numeroCobranca = string.Empty;
        private string _enderecoCobranca = string.Empty;
        private string _municipioCobranca = string.Empty;
        private string _uFCobranca = string.Empty;
        private string _cEPCobranca = string.Empty;
        private string _bairroCobranca = string.Empty;
        private string _iCMSIPI = string.Empty;
        private string _nomeContato = string.Empty;
        private string _frete = string.Empty;
        private string _freteConta = string.Empty;
        private string _percentualFrete = string.Empty;
        private string _valorFrete = string.Empty;
        private string _somarFrete = string.Empty;
        private string _somarSeguroFrete = string.Empty;
        private string _valorSeguroFrete = string.Empty;
        private string _tipoFrete = string.Empty;
        private string _placaVeiculoTransportadora = string.Empty;
        private string _uFPlacaVeiculoTransportadora = string.Empty;
        private string _placaCarretaTransportadora = string.Empty;
        private string _uFPlacaCarretaTransportadora = string.Empty;
        private string _placaTreminhaoTransportadora = string.Empty;
        private string _uFPlacaTreminhaoTransportadora = string.Empty;
        private string _codMotorista = string.Empty;
        private string _valorComissao = string.Empty;
        private string _percentualDesconto = string.Empty;
        private string _tipoDesconto = string.Empty;
        private string _alterarDados = string.Empty;
        /// <summary>
        /// Lower bound for the DataVencimento column, stored as text and parsed only inside
        /// GetFilter.
        /// </summary>
        private string _dataVencimentoDe = string.Empty;
        /// <summary>
        /// Upper bound for the DataVencimento column, stored as text and extended to the end of the
        /// parsed day inside GetFilter.
        /// </summary>
        private string _dataVencimentoAte = string.Empty;
        /// <summary>
        /// Guid.Empty means no contact id is selected, and GetFilter adds no equality clause in
        /// that case.
        /// </summary>
        private Guid _principal_ContatosContratanteId = Guid.Empty;
        private string _notaFiscalCancelada = string.Empty;
        /// <summary>
        /// Free text that GetFilter searches across many columns at once. Its OR group is
        /// independent of the per-field criteria and is combined with them by AND.
        /// </summary>
        private string _genericFilter = string.Empty;
        #endregion

        #region Propriedades

        /// <summary>
        /// Every string criterion follows the same setter pattern. Null becomes empty. Only when
        /// the new text differs from the stored one is it stored and PropertyHasChanged called,
        /// which in Csla marks the object dirty and raises PropertyChanged. Assigning the same text
        /// twice therefore notifies once. GetFilter matches Informe as a contains pattern,
        /// '%term%'.
        /// </summary>
        public string Informe
        {
            get { return _informe; }
            set
            {
                // Null is folded into empty before the comparison. Assigning null to a criterion
                // that is already empty is therefore not a change and raises nothing.
                if (value == null) value = string.Empty;

                // string.Equals here is ordinal and case-sensitive, so changing "abc" to "ABC"
                // counts as a change and is notified.
                if (!_informe.Equals(value))
                {
                    _informe = value;
                    PropertyHasChanged("Informe");
                }
            }
        }
        /// <summary>
        /// Searched by GetFilter as a contains match on the TipoServico column, so any fragment of
        /// the stored text is enough to match.
        /// </summary>
        public string TipoServico
        {
            get { return _tipoServico; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_tipoServico.Equals(value))
                {
                    _tipoServico = value;
                    PropertyHasChanged("TipoServico");
                }
            }
        }
        /// <summary>
        /// Contains match in GetFilter. A partial number, for example a run of its last digits,
        /// matches every row whose NumeroPedidoCIPP contains that run.
        /// </summary>
        public string NumeroPedidoCIPP
        {
            get { return _numeroPedidoCIPP; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_numeroPedidoCIPP.Equals(value))
                {
                    _numeroPedidoCIPP = value;
                    PropertyHasChanged("NumeroPedidoCIPP");
                }
            }
        }
        /// <summary>
        /// Contains match on NumeroPedidoCIV, handled the same way as the CIPP number above.
        /// </summary>
        public string NumeroPedidoCIV
        {
            get { return _numeroPedidoCIV; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_numeroPedidoCIV.Equals(value))
                {
                    _numeroPedidoCIV = value;
                    PropertyHasChanged("NumeroPedidoCIV");
                }
            }
        }
        /// <summary>
        /// Unlike the other order-number criteria, GetFilter adds no % wildcards around this term.
        /// The column must therefore equal the parsed term as a whole, unless the term itself
        /// carries wildcard characters.
        /// </summary>
        public string NumeroPedidoOutros
        {
            get { return _numeroPedidoOutros; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_numeroPedidoOutros.Equals(value))
                {
                    _numeroPedidoOutros = value;
                    PropertyHasChanged("NumeroPedidoOutros");
                }
            }
        }
        /// <summary>
        /// Contains match on the NumeroOrcamento column.
        /// </summary>
        public string NumeroOrcamento
        {
            get { return _numeroOrcamento; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_numeroOrcamento.Equals(value))
                {
                    _numeroOrcamento = value;
                    PropertyHasChanged("NumeroOrcamento");
                }
            }
        }
        /// <summary>
        /// Treated as plain text, not parsed as a date. GetFilter applies a contains LIKE to
        /// DataOrcamento, so whether it matches depends on how that column reads as text.
        /// </summary>
        public string DataOrcamento
        {
            get { return _dataOrcamento; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_dataOrcamento.Equals(value))
                {
                    _dataOrcamento = value;
                    PropertyHasChanged("DataOrcamento");
                }
            }
        }
        /// <summary>
        /// Plain text like DataOrcamento. GetFilter applies a contains LIKE with no date parsing
        /// and no range logic.
        /// </summary>
        public string DataFechamentoOrcamento
        {
            get { return _dataFechamentoOrcamento; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_dataFechamentoOrcamento.Equals(value))
                {
                    _dataFechamentoOrcamento = value;
                    PropertyHasChanged("DataFechamentoOrcamento");
                }
            }
        }
        /// <summary>
        /// Contains match on the CodDepartamento column.
        /// </summary>
        public string CodDepartamento
        {
            get { return _codDepartamento; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_codDepartamento.Equals(value))
                {
                    _codDepartamento = value;
                    PropertyHasChanged("CodDepartamento");
                }
            }
        }
        /// <summary>
        /// Lower bound on the DataPedido column. GetFilter parses it with DateTime.TryParse under
        /// the current culture. Text that fails to parse adds no clause at all, so the result set
        /// widens instead of the call failing.
        /// </summary>
        public string DataPedidoDe
        {
            get { return _dataPedidoDe; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_dataPedidoDe.Equals(value))
                {
                    _dataPedidoDe = value;
                    PropertyHasChanged("DataPedidoDe");
                }
            }
        }
        /// <summary>
        /// Upper bound on DataPedido. GetFilter moves it to the last millisecond of the parsed day
        /// before formatting, so a value with no time part includes that whole day.
        /// </summary>
        public string DataPedidoAte
        {
            get { return _dataPedidoAte; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_dataPedidoAte.Equals(value))
                {
                    _dataPedidoAte = value;
                    PropertyHasChanged("DataPedidoAte");
                }
            }
        }
        /// <summary>
        /// Contains match on the TipoContratante column.
        /// </summary>
        public string TipoContratante
        {
            get { return _tipoContratante; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_tipoContratante.Equals(value))
                {
                    _tipoContratante = value;
                    PropertyHasChanged("TipoContratante");
                }
            }
        }
        /// <summary>
        /// Contains match on the CpfCnpjContratante column. The parsed term must appear inside the
        /// stored text character for character.
        /// </summary>
        public string CpfCnpjContratante
        {
            get { return _cpfCnpjContratante; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_cpfCnpjContratante.Equals(value))
                {
                    _cpfCnpjContratante = value;
                    PropertyHasChanged("CpfCnpjContratante");
                }
            }
        }
        /// <summary>
        /// Contains match on the CodVendedor column.
        /// </summary>
        public string CodVendedor
        {
            get { return _codVendedor; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_codVendedor.Equals(value))
                {
                    _codVendedor = value;
                    PropertyHasChanged("CodVendedor");
                }
            }
        }
        /// <summary>
        /// Matched in GetFilter without added % wildcards, so the whole ComissaoVendedor value must
        /// equal the parsed term.
        /// </summary>
        public string ComissaoVendedor
        {
            get { return _comissaoVendedor; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_comissaoVendedor.Equals(value))
                {
                    _comissaoVendedor = value;
                    PropertyHasChanged("ComissaoVendedor");
                }
            }
        }
        /// <summary>
        /// Plain text despite the name. GetFilter uses a contains LIKE on DataEntrega rather than a
        /// date range.
        /// </summary>
        public string DataEntrega
        {
            get { return _dataEntrega; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_dataEntrega.Equals(value))
                {
                    _dataEntrega = value;
                    PropertyHasChanged("DataEntrega");
                }
            }
        }
        /// <summary>
        /// Contains match on the CodViaTransporte column.
        /// </summary>
        public string CodViaTransporte
        {
            get { return _codViaTransporte; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_codViaTransporte.Equals(value))
                {
                    _codViaTransporte = value;
                    PropertyHasChanged("CodViaTransporte");
                }
            }
        }
        /// <summary>
        /// Contains match on the CodTransportadora column.
        /// </summary>
        public string CodTransportadora
        {
            get { return _codTransportadora; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_codTransportadora.Equals(value))
                {
                    _codTransportadora = value;
                    PropertyHasChanged("CodTransportadora");
                }
            }
        }
        /// <summary>
        /// Contains match on the CodRedespacho column.
        /// </summary>
        public string CodRedespacho
        {
            get { return _codRedespacho; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_codRedespacho.Equals(value))
                {
                    _codRedespacho = value;
                    PropertyHasChanged("CodRedespacho");
                }
            }
        }
        /// <summary>
        /// Contains match on the DescRedespachante column.
        /// </summary>
        public string DescRedespachante
        {
            get { return _descRedespachante; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_descRedespachante.Equals(value))
                {
                    _descRedespachante = value;
                    PropertyHasChanged("DescRedespachante");
                }
            }
        }
        /// <summary>
        /// Contains match on the PlacaRedespachante column, so part of a plate is enough.
        /// </summary>
        public string PlacaRedespachante
        {
            get { return _placaRedespachante; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_placaRedespachante.Equals(value))
                {
                    _placaRedespachante = value;
                    PropertyHasChanged("PlacaRedespachante");
                }
            }
        }
        /// <summary>
        /// The property name, the PropertyHasChanged string and the column name in GetFilter are
        /// all spelled exactly this way. Renaming only one of them changes either the notification
        /// or the filter.
        /// </summary>
        public string UFPlacaRedescpachante
        {
            get { return _uFPlacaRedescpachante; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_uFPlacaRedescpachante.Equals(value))
                {
                    _uFPlacaRedescpachante = value;
                    PropertyHasChanged("UFPlacaRedescpachante");
                }
            }
        }
        /// <summary>
        /// Contains match on the ObservacaoPedido column.
        /// </summary>
        public string ObservacaoPedido
        {
            get { return _observacaoPedido; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_observacaoPedido.Equals(value))
                {
                    _observacaoPedido = value;
                    PropertyHasChanged("ObservacaoPedido");
                }
            }
        }
        /// <summary>
        /// Contains match on the Fechado column, so any stored value that contains the term
        /// matches, not only an exact one.
        /// </summary>
        public string Fechado
        {
            get { return _fechado; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_fechado.Equals(value))
                {
                    _fechado = value;
                    PropertyHasChanged("Fechado");
                }
            }
        }
        /// <summary>
        /// Contains match on the ExportarFinanceiro column.
        /// </summary>
        public string ExportarFinanceiro
        {
            get { return _exportarFinanceiro; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_exportarFinanceiro.Equals(value))
                {
                    _exportarFinanceiro = value;
                    PropertyHasChanged("ExportarFinanceiro");
                }
            }
        }
        /// <summary>
        /// The totals criteria from here through TotalPedido are matched without added % wildcards.
        /// The column must equal the parsed term as a whole.
        /// </summary>
        public string TotalProduto
        {
            get { return _totalProduto; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_totalProduto.Equals(value))
                {
                    _totalProduto = value;
                    PropertyHasChanged("TotalProduto");
                }
            }
        }
        /// <summary>
        /// Whole-value match on TotalIPI, like TotalProduto.
        /// </summary>
        public string TotalIPI
        {
            get { return _totalIPI; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_totalIPI.Equals(value))
                {
                    _totalIPI = value;
                    PropertyHasChanged("TotalIPI");
                }
            }
        }
        /// <summary>
        /// Whole-value match on TotalICMS.
        /// </summary>
        public string TotalICMS
        {
            get { return _totalICMS; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_totalICMS.Equals(value))
                {
                    _totalICMS = value;
                    PropertyHasChanged("TotalICMS");
                }
            }
        }
        /// <summary>
        /// Whole-value match on TotalServico.
        /// </summary>
        public string TotalServico
        {
            get { return _totalServico; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_totalServico.Equals(value))
                {
                    _totalServico = value;
                    PropertyHasChanged("TotalServico");
                }
            }
        }
        /// <summary>
        /// Whole-value match on TotalComissao.
        /// </summary>
        public string TotalComissao
        {
            get { return _totalComissao; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_totalComissao.Equals(value))
                {
                    _totalComissao = value;
                    PropertyHasChanged("TotalComissao");
                }
            }
        }
        /// <summary>
        /// Whole-value match on TotalPedido.
        /// </summary>
        public string TotalPedido
        {
            get { return _totalPedido; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_totalPedido.Equals(value))
                {
                    _totalPedido = value;
                    PropertyHasChanged("TotalPedido");
                }
            }
        }
        /// <summary>
        /// Contains match on the CodCondPag column.
        /// </summary>
        public string CodCondPag
        {
            get { return _codCondPag; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_codCondPag.Equals(value))
                {
                    _codCondPag = value;
                    PropertyHasChanged("CodCondPag");
                }
            }
        }
        /// <summary>
        /// Contains match on Observacao1. Each of the eight Observacao criteria is matched
        /// independently against its own column.
        /// </summary>
        public string Observacao1
        {
            get { return _observacao1; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_observacao1.Equals(value))
                {
                    _observacao1 = value;
                    PropertyHasChanged("Observacao1");
                }
            }
        }
        /// <summary>
        /// Contains match on Observacao2.
        /// </summary>
        public string Observacao2
        {
            get { return _observacao2; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_observacao2.Equals(value))
                {
                    _observacao2 = value;
                    PropertyHasChanged("Observacao2");
                }
            }
        }
        /// <summary>
        /// Contains match on the CodListaPreco column.
        /// </summary>
        public string CodListaPreco
        {
            get { return _codListaPreco; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_codListaPreco.Equals(value))
                {
                    _codListaPreco = value;
                    PropertyHasChanged("CodListaPreco");
                }
            }
        }
        /// <summary>
        /// Contains match on the CodBanco column.
        /// </summary>
        public string CodBanco
        {
            get { return _codBanco; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_codBanco.Equals(value))
                {
                    _codBanco = value;
                    PropertyHasChanged("CodBanco");
                }
            }
        }
        /// <summary>
        /// Contains match on the CodTipoCobranca column.
        /// </summary>
        public string CodTipoCobranca
        {
            get { return _codTipoCobranca; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_codTipoCobranca.Equals(value))
                {
                    _codTipoCobranca = value;
                    PropertyHasChanged("CodTipoCobranca");
                }
            }
        }
        /// <summary>
        /// Contains match on the CodCentroCusto column.
        /// </summary>
        public string CodCentroCusto
        {
            get { return _codCentroCusto; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_codCentroCusto.Equals(value))
                {
                    _codCentroCusto = value;
                    PropertyHasChanged("CodCentroCusto");
                }
            }
        }
        /// <summary>
        /// Whole-value match on ValorDesconto, with no % wildcards added.
        /// </summary>
        public string ValorDesconto
        {
            get { return _valorDesconto; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_valorDesconto.Equals(value))
                {
                    _valorDesconto = value;
                    PropertyHasChanged("ValorDesconto");
                }
            }
        }
        /// <summary>
        /// Whole-value match on TotalPeso.
        /// </summary>
        public string TotalPeso
        {
            get { return _totalPeso; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_totalPeso.Equals(value))
                {
                    _totalPeso = value;
                    PropertyHasChanged("TotalPeso");
                }
            }
        }
        /// <summary>
        /// Whole-value match on TotalComissaoIPI.
        /// </summary>
        public string TotalComissaoIPI
        {
            get { return _totalComissaoIPI; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_totalComissaoIPI.Equals(value))
                {
                    _totalComissaoIPI = value;
                    PropertyHasChanged("TotalComissaoIPI");
                }
            }
        }
        /// <summary>
        /// Contains match on Observacao3.
        /// </summary>
        public string Observacao3
        {
            get { return _observacao3; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_observacao3.Equals(value))
                {
                    _observacao3 = value;
                    PropertyHasChanged("Observacao3");
                }
            }
        }
        /// <summary>
        /// Contains match on Observacao4.
        /// </summary>
        public string Observacao4
        {
            get { return _observacao4; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_observacao4.Equals(value))
                {
                    _observacao4 = value;
                    PropertyHasChanged("Observacao4");
                }
            }
        }
        /// <summary>
        /// Contains match on Observacao5.
        /// </summary>
        public string Observacao5
        {
            get { return _observacao5; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_observacao5.Equals(value))
                {
                    _observacao5 = value;
                    PropertyHasChanged("Observacao5");
                }
            }
        }
        /// <summary>
        /// Contains match on Observacao6.
        /// </summary>
        public string Observacao6
        {
            get { return _observacao6; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_observacao6.Equals(value))
                {
                    _observacao6 = value;
                    PropertyHasChanged("Observacao6");
                }
            }
        }
        /// <summary>
        /// Contains match on Observacao7.
        /// </summary>
        public string Observacao7
        {
            get { return _observacao7; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_observacao7.Equals(value))
                {
                    _observacao7 = value;
                    PropertyHasChanged("Observacao7");
                }
            }
        }
        /// <summary>
        /// Contains match on Observacao8.
        /// </summary>
        public string Observacao8
        {
            get { return _observacao8; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_observacao8.Equals(value))
                {
                    _observacao8 = value;
                    PropertyHasChanged("Observacao8");
                }
            }
        }
        /// <summary>
        /// Contains match on RazaoSocialCliente, so a fragment of the name is enough.
        /// </summary>
        public string RazaoSocialCliente
        {
            get { return _razaoSocialCliente; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_razaoSocialCliente.Equals(value))
                {
                    _razaoSocialCliente = value;
                    PropertyHasChanged("RazaoSocialCliente");
                }
            }
        }
        /// <summary>
        /// Delivery address criteria from here through BairroEntrega are each a contains match on
        /// the column of the same name.
        /// </summary>
        public string LogradouroEntrega
        {
            get { return _logradouroEntrega; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_logradouroEntrega.Equals(value))
                {
                    _logradouroEntrega = value;
                    PropertyHasChanged("LogradouroEntrega");
                }
            }
        }
        /// <summary>
        /// Contains match on NumeroEntrega. Because this is a contains match, a term of "1" also
        /// matches 10, 21 and so on.
        /// </summary>
        public string NumeroEntrega
        {
            get { return _numeroEntrega; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_numeroEntrega.Equals(value))
                {
                    _numeroEntrega = value;
                    PropertyHasChanged("NumeroEntrega");
                }
            }
        }
        /// <summary>
        /// Contains match on EnderecoEntrega.
        /// </summary>
        public string EnderecoEntrega
        {
            get { return _enderecoEntrega; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_enderecoEntrega.Equals(value))
                {
                    _enderecoEntrega = value;
                    PropertyHasChanged("EnderecoEntrega");
                }
            }
        }
        /// <summary>
        /// Contains match on CidadeEntrega.
        /// </summary>
        public string CidadeEntrega
        {
            get { return _cidadeEntrega; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_cidadeEntrega.Equals(value))
                {
                    _cidadeEntrega = value;
                    PropertyHasChanged("CidadeEntrega");
                }
            }
        }
        /// <summary>
        /// Contains match on UFEntrega.
        /// </summary>
        public string UFEntrega
        {
            get { return _uFEntrega; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_uFEntrega.Equals(value))
                {
                    _uFEntrega = value;
                    PropertyHasChanged("UFEntrega");
                }
            }
        }
        /// <summary>
        /// Contains match on CEPEntrega, so a leading part of the postal code is enough.
        /// </summary>
        public string CEPEntrega
        {
            get { return _cEPEntrega; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_cEPEntrega.Equals(value))
                {
                    _cEPEntrega = value;
                    PropertyHasChanged("CEPEntrega");
                }
            }
        }
        /// <summary>
        /// Contains match on BairroEntrega.
        /// </summary>
        public string BairroEntrega
        {
            get { return _bairroEntrega; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_bairroEntrega.Equals(value))
                {
                    _bairroEntrega = value;
                    PropertyHasChanged("BairroEntrega");
                }
            }
        }
        /// <summary>
        /// Billing address criteria from here through BairroCobranca are each a contains match on
        /// the column of the same name.
        /// </summary>
        public string LogradouroCobranca
        {
            get { return _logradouroCobranca; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_logradouroCobranca.Equals(value))
                {
                    _logradouroCobranca = value;
                    PropertyHasChanged("LogradouroCobranca");
                }
            }
        }
        /// <summary>
        /// Contains match on NumeroCobranca.
        /// </summary>
        public string NumeroCobranca
        {
            get { return _numeroCobranca; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_numeroCobranca.Equals(value))
                {
                    _numeroCobranca = value;
                    PropertyHasChanged("NumeroCobranca");
                }
            }
        }
        /// <summary>
        /// Contains match on EnderecoCobranca.
        /// </summary>
        public string EnderecoCobranca
        {
            get { return _enderecoCobranca; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_enderecoCobranca.Equals(value))
                {
                    _enderecoCobranca = value;
                    PropertyHasChanged("EnderecoCobranca");
                }
            }
        }
        /// <summary>
        /// Contains match on MunicipioCobranca.
        /// </summary>
        public string MunicipioCobranca
        {
            get { return _municipioCobranca; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_municipioCobranca.Equals(value))
                {
                    _municipioCobranca = value;
                    PropertyHasChanged("MunicipioCobranca");
                }
            }
        }
        /// <summary>
        /// Contains match on UFCobranca.
        /// </summary>
        public string UFCobranca
        {
            get { return _uFCobranca; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_uFCobranca.Equals(value))
                {
                    _uFCobranca = value;
                    PropertyHasChanged("UFCobranca");
                }
            }
        }
        /// <summary>
        /// Contains match on CEPCobranca.
        /// </summary>
        public string CEPCobranca
        {
            get { return _cEPCobranca; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_cEPCobranca.Equals(value))
                {
                    _cEPCobranca = value;
                    PropertyHasChanged("CEPCobranca");
                }
            }
        }
        /// <summary>
        /// Contains match on BairroCobranca.
        /// </summary>
        public string BairroCobranca
        {
            get { return _bairroCobranca; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_bairroCobranca.Equals(value))
                {
                    _bairroCobranca = value;
                    PropertyHasChanged("BairroCobranca");
                }
            }
        }
        /// <summary>
        /// Contains match on the ICMSIPI column.
        /// </summary>
        public string ICMSIPI
        {
            get { return _iCMSIPI; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_iCMSIPI.Equals(value))
                {
                    _iCMSIPI = value;
                    PropertyHasChanged("ICMSIPI");
                }
            }
        }
        /// <summary>
        /// Contains match on NomeContato.
        /// </summary>
        public string NomeContato
        {
            get { return _nomeContato; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_nomeContato.Equals(value))
                {
                    _nomeContato = value;
                    PropertyHasChanged("NomeContato");
                }
            }
        }
        /// <summary>
        /// Contains match on the Frete column.
        /// </summary>
        public string Frete
        {
            get { return _frete; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_frete.Equals(value))
                {
                    _frete = value;
                    PropertyHasChanged("Frete");
                }
            }
        }
        /// <summary>
        /// Contains match on the FreteConta column.
        /// </summary>
        public string FreteConta
        {
            get { return _freteConta; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_freteConta.Equals(value))
                {
                    _freteConta = value;
                    PropertyHasChanged("FreteConta");
                }
            }
        }
        /// <summary>
        /// Whole-value match on PercentualFrete, with no % wildcards added.
        /// </summary>
        public string PercentualFrete
        {
            get { return _percentualFrete; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_percentualFrete.Equals(value))
                {
                    _percentualFrete = value;
                    PropertyHasChanged("PercentualFrete");
                }
            }
        }
        /// <summary>
        /// Whole-value match on ValorFrete.
        /// </summary>
        public string ValorFrete
        {
            get { return _valorFrete; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_valorFrete.Equals(value))
                {
                    _valorFrete = value;
                    PropertyHasChanged("ValorFrete");
                }
            }
        }
        /// <summary>
        /// Contains match on SomarFrete.
        /// </summary>
        public string SomarFrete
        {
            get { return _somarFrete; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_somarFrete.Equals(value))
                {
                    _somarFrete = value;
                    PropertyHasChanged("SomarFrete");
                }
            }
        }
        /// <summary>
        /// Contains match on SomarSeguroFrete.
        /// </summary>
        public string SomarSeguroFrete
        {
            get { return _somarSeguroFrete; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_somarSeguroFrete.Equals(value))
                {
                    _somarSeguroFrete = value;
                    PropertyHasChanged("SomarSeguroFrete");
                }
            }
        }
        /// <summary>
        /// Whole-value match on ValorSeguroFrete.
        /// </summary>
        public string ValorSeguroFrete
        {
            get { return _valorSeguroFrete; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_valorSeguroFrete.Equals(value))
                {
                    _valorSeguroFrete = value;
                    PropertyHasChanged("ValorSeguroFrete");
                }
            }
        }
        /// <summary>
        /// Contains match on TipoFrete.
        /// </summary>
        public string TipoFrete
        {
            get { return _tipoFrete; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_tipoFrete.Equals(value))
                {
                    _tipoFrete = value;
                    PropertyHasChanged("TipoFrete");
                }
            }
        }
        /// <summary>
        /// The six plate and plate-state criteria from here on are contains matches, each on its
        /// own column.
        /// </summary>
        public string PlacaVeiculoTransportadora
        {
            get { return _placaVeiculoTransportadora; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_placaVeiculoTransportadora.Equals(value))
                {
                    _placaVeiculoTransportadora = value;
                    PropertyHasChanged("PlacaVeiculoTransportadora");
                }
            }
        }
        /// <summary>
        /// Contains match on UFPlacaVeiculoTransportadora.
        /// </summary>
        public string UFPlacaVeiculoTransportadora
        {
            get { return _uFPlacaVeiculoTransportadora; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_uFPlacaVeiculoTransportadora.Equals(value))
                {
                    _uFPlacaVeiculoTransportadora = value;
                    PropertyHasChanged("UFPlacaVeiculoTransportadora");
                }
            }
        }
        /// <summary>
        /// Contains match on PlacaCarretaTransportadora.
        /// </summary>
        public string PlacaCarretaTransportadora
        {
            get { return _placaCarretaTransportadora; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_placaCarretaTransportadora.Equals(value))
                {
                    _placaCarretaTransportadora = value;
                    PropertyHasChanged("PlacaCarretaTransportadora");
                }
            }
        }
        /// <summary>
        /// Contains match on UFPlacaCarretaTransportadora.
        /// </summary>
        public string UFPlacaCarretaTransportadora
        {
            get { return _uFPlacaCarretaTransportadora; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_uFPlacaCarretaTransportadora.Equals(value))
                {
                    _uFPlacaCarretaTransportadora = value;
                    PropertyHasChanged("UFPlacaCarretaTransportadora");
                }
            }
        }
        /// <summary>
        /// Contains match on PlacaTreminhaoTransportadora.
        /// </summary>
        public string PlacaTreminhaoTransportadora
        {
            get { return _placaTreminhaoTransportadora; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_placaTreminhaoTransportadora.Equals(value))
                {
                    _placaTreminhaoTransportadora = value;
                    PropertyHasChanged("PlacaTreminhaoTransportadora");
                }
            }
        }
        /// <summary>
        /// Contains match on UFPlacaTreminhaoTransportadora.
        /// </summary>
        public string UFPlacaTreminhaoTransportadora
        {
            get { return _uFPlacaTreminhaoTransportadora; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_uFPlacaTreminhaoTransportadora.Equals(value))
                {
                    _uFPlacaTreminhaoTransportadora = value;
                    PropertyHasChanged("UFPlacaTreminhaoTransportadora");
                }
            }
        }
        /// <summary>
        /// Contains match on CodMotorista.
        /// </summary>
        public string CodMotorista
        {
            get { return _codMotorista; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_codMotorista.Equals(value))
                {
                    _codMotorista = value;
                    PropertyHasChanged("CodMotorista");
                }
            }
        }
        /// <summary>
        /// Whole-value match on ValorComissao, with no % wildcards added.
        /// </summary>
        public string ValorComissao
        {
            get { return _valorComissao; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_valorComissao.Equals(value))
                {
                    _valorComissao = value;
                    PropertyHasChanged("ValorComissao");
                }
            }
        }
        /// <summary>
        /// Whole-value match on PercentualDesconto.
        /// </summary>
        public string PercentualDesconto
        {
            get { return _percentualDesconto; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_percentualDesconto.Equals(value))
                {
                    _percentualDesconto = value;
                    PropertyHasChanged("PercentualDesconto");
                }
            }
        }
        /// <summary>
        /// Contains match on TipoDesconto.
        /// </summary>
        public string TipoDesconto
        {
            get { return _tipoDesconto; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_tipoDesconto.Equals(value))
                {
                    _tipoDesconto = value;
                    PropertyHasChanged("TipoDesconto");
                }
            }
        }
        /// <summary>
        /// Contains match on AlterarDados.
        /// </summary>
        public string AlterarDados
        {
            get { return _alterarDados; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_alterarDados.Equals(value))
                {
                    _alterarDados = value;
                    PropertyHasChanged("AlterarDados");
                }
            }
        }
        /// <summary>
        /// Lower bound on the DataVencimento column. It is parsed and skipped on failure exactly as
        /// DataPedidoDe is.
        /// </summary>
        public string DataVencimentoDe
        {
            get { return _dataVencimentoDe; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_dataVencimentoDe.Equals(value))
                {
                    _dataVencimentoDe = value;
                    PropertyHasChanged("DataVencimentoDe");
                }
            }
        }
        /// <summary>
        /// Upper bound on DataVencimento, extended to the end of the parsed day exactly as
        /// DataPedidoAte is.
        /// </summary>
        public string DataVencimentoAte
        {
            get { return _dataVencimentoAte; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_dataVencimentoAte.Equals(value))
                {
                    _dataVencimentoAte = value;
                    PropertyHasChanged("DataVencimentoAte");
                }
            }
        }
        /// <summary>
        /// Guid is a value type, so this setter has no null step. Equals compares the Guid by
        /// value, so assigning the same id again raises no notification.
        /// </summary>
        public Guid Principal_ContatosContratanteId
        {
            get { return _principal_ContatosContratanteId; }
            set
            {
                // Assigning Guid.Empty clears the criterion, because GetFilter adds the equality
                // clause only for a non-empty id.
                if (!_principal_ContatosContratanteId.Equals(value))
                {
                    _principal_ContatosContratanteId = value;
                    PropertyHasChanged("Principal_ContatosContratanteId");
                }
            }
        }
        /// <summary>
        /// Whole-value match on NotaFiscalCancelada, with no % wildcards added.
        /// </summary>
        public string NotaFiscalCancelada
        {
            get { return _notaFiscalCancelada; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_notaFiscalCancelada.Equals(value))
                {
                    _notaFiscalCancelada = value;
                    PropertyHasChanged("NotaFiscalCancelada");
                }
            }
        }
        /// <summary>
        /// Like the other criteria, GetFilter parses this term without changing the field.
        /// </summary>
        public string GenericFilter
        {
            get { return _genericFilter; }
            set 
            {
                // The null-to-empty step matters here because GetFilter tests this field with !=
                // string.Empty rather than IsNullOrEmpty.
                if (value == null) value = string.Empty;

                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                } 
            }
        }
        #endregion	

        #region Construtores

        /// <summary>
        /// Private, so code outside the class creates instances only through New.
        /// </summary>
        private FatuMaticPedidoPesquisa() 
        { 
            /* require use of factory methods */ 
        }
		
        #endregion
       
        #region Factory Methods

        /// <summary>
        /// Returns a new criteria object with every string empty and the contact id set to
        /// Guid.Empty. Calling GetFilter on it straight away yields the empty string.
        /// </summary>
        public static FatuMaticPedidoPesquisa New()
        {
            return new FatuMaticPedidoPesquisa();
        }	
        #endregion
        #region Métodos
		/// <summary>
		/// Builds the filter in a fixed order. First come the per-field clauses in field order,
		/// each ending in " AND ". Then comes an optional OR group for GenericFilter. Finally the
		/// trailing connector is stripped and the result is stored in _filter and returned. It
		/// reads the fields rather than the properties and writes only _filter, so repeated calls
		/// with unchanged criteria return the same string.
		/// </summary>
		public string GetFilter()
		{
            CultureInfo USCulture = new CultureInfo("en-US");

            // Every clause appended below ends with a connector, " AND " or " OR ". Only the
            // connector left at the very end is removed once all clauses are in.
            StringBuilder sb = new StringBuilder();

            // With a parsed term P, this appends "Informe LIKE '%P%' AND ". The term always passes
            // through FilterParser.Parse before it is placed between the quotes.
            if (!string.IsNullOrEmpty(_informe))
            {
                sb.Append(string.Format("Informe LIKE '%{0}%' AND ", FilterParser.Parse(_informe)));
            }
            if (!string.IsNullOrEmpty(_tipoServico))
            {
                sb.Append(string.Format("TipoServico LIKE '%{0}%' AND ", FilterParser.Parse(_tipoServico)));
            }
            if (!string.IsNullOrEmpty(_numeroPedidoCIPP))
            {
                sb.Append(string.Format("NumeroPedidoCIPP LIKE '%{0}%' AND ", FilterParser.Parse(_numeroPedidoCIPP)));
            }
            if (!string.IsNullOrEmpty(_numeroPedidoCIV))
            {
                sb.Append(string.Format("NumeroPedidoCIV LIKE '%{0}%' AND ", FilterParser.Parse(_numeroPedidoCIV)));
            }
            // No % wildcards here. With a parsed term P the clause is "NumeroPedidoOutros LIKE 'P'
            // AND ", which matches only a whole value equal to P.
            if (!string.IsNullOrEmpty(_numeroPedidoOutros))
            {
                sb.Append(string.Format("NumeroPedidoOutros LIKE '{0}' AND ", FilterParser.Parse(_numeroPedidoOutros)));
            }
            if (!string.IsNullOrEmpty(_numeroOrcamento))
            {
                sb.Append(string.Format("NumeroOrcamento LIKE '%{0}%' AND ", FilterParser.Parse(_numeroOrcamento)));
            }
            if (!string.IsNullOrEmpty(_dataOrcamento))
            {
                sb.Append(string.Format("DataOrcamento LIKE '%{0}%' AND ", FilterParser.Parse(_dataOrcamento)));
            }
            if (!string.IsNullOrEmpty(_dataFechamentoOrcamento))
            {
                sb.Append(string.Format("DataFechamentoOrcamento LIKE '%{0}%' AND ", FilterParser.Parse(_dataFechamentoOrcamento)));
            }
            if (!string.IsNullOrEmpty(_codDepartamento))
            {
                sb.Append(string.Format("CodDepartamento LIKE '%{0}%' AND ", FilterParser.Parse(_codDepartamento)));
            }
            // Date bounds are not passed through FilterParser. Instead they are parsed to DateTime
            // and written back in a fixed format.
            if (!string.IsNullOrEmpty(_dataPedidoDe))
            {
                // TryParse overwrites this initial value. On failure it sets the out value to
                // DateTime.MinValue, which is why the check below can detect text that did not
                // parse.
                DateTime data = DateTime.MinValue;
                DateTime.TryParse(_dataPedidoDe, out data);
                // Skips the clause both when parsing failed and when the text parsed to
                // DateTime.MinValue itself.
                if (data != DateTime.MinValue)
                {
                    // The "s" format is the culture-independent sortable pattern
                    // yyyy-MM-ddTHH:mm:ss. A time typed with the date is kept, and a date-only
                    // input is written as midnight.
                    sb.Append(string.Format("DataPedido >= '{0}' AND ", data.ToString("s")));
                }
            }
            // Both bounds constrain the same DataPedido column. Setting both gives an inclusive
            // range, and setting one leaves the other side open.
            if (!string.IsNullOrEmpty(_dataPedidoAte))
            {
                DateTime data = DateTime.MinValue;
                // The end-of-day step runs only when parsing succeeds. A failed parse leaves
                // MinValue, and the check below then drops the clause.
                if (DateTime.TryParse(_dataPedidoAte, out data))
                {
                    // Para contabilizar o dia completo
                    data = data.AddDays(1).AddMilliseconds(-1);
                }

                // For a date-only input of day D the value becomes D at 23:59:59.999, and "s"
                // writes it as D at 23:59:59. An input of D at 10:00 becomes the next day at
                // 09:59:59.999, because a full day is added whatever the time part is.
                if (data != DateTime.MinValue)
                {
                    // Uses <= so the upper limit itself is included. The milliseconds are dropped
                    // by the "s" format.
                    sb.Append(string.Format("DataPedido <= '{0}' AND ", data.ToString("s")));
                }
            }
            // Contains match on TipoContratante.
            if (!string.IsNullOrEmpty(_tipoContratante))
            {
                sb.Append(string.Format("TipoContratante LIKE '%{0}%' AND ", FilterParser.Parse(_tipoContratante)));
            }
            if (!string.IsNullOrEmpty(_cpfCnpjContratante))
            {
                sb.Append(string.Format("CpfCnpjContratante LIKE '%{0}%' AND ", FilterParser.Parse(_cpfCnpjContratante)));
            }
            if (!string.IsNullOrEmpty(_codVendedor))
            {
                sb.Append(string.Format("CodVendedor LIKE '%{0}%' AND ", FilterParser.Parse(_codVendedor)));
            }
            // Whole-value LIKE with no % wildcards, the same shape as NumeroPedidoOutros.
            if (!string.IsNullOrEmpty(_comissaoVendedor))
            {
                sb.Append(string.Format("ComissaoVendedor LIKE '{0}' AND ", FilterParser.Parse(_comissaoVendedor)));
            }
            // DataEntrega is filtered as text with a contains pattern and is not parsed as a date.
            if (!string.IsNullOrEmpty(_dataEntrega))
            {
                sb.Append(string.Format("DataEntrega LIKE '%{0}%' AND ", FilterParser.Parse(_dataEntrega)));
            }
            if (!string.IsNullOrEmpty(_codViaTransporte))
            {
                sb.Append(string.Format("CodViaTransporte LIKE '%{0}%' AND ", FilterParser.Parse(_codViaTransporte)));
            }
            if (!string.IsNullOrEmpty(_codTransportadora))
            {
                sb.Append(string.Format("CodTransportadora LIKE '%{0}%' AND ", FilterParser.Parse(_codTransportadora)));
            }
            if (!string.IsNullOrEmpty(_codRedespacho))
            {
                sb.Append(string.Format("CodRedespacho LIKE '%{0}%' AND ", FilterParser.Parse(_codRedespacho)));
            }
            if (!string.IsNullOrEmpty(_descRedespachante))
            {
                sb.Append(string.Format("DescRedespachante LIKE '%{0}%' AND ", FilterParser.Parse(_descRedespachante)));
            }
            if (!string.IsNullOrEmpty(_placaRedespachante))
            {
                sb.Append(string.Format("PlacaRedespachante LIKE '%{0}%' AND ", FilterParser.Parse(_placaRedespachante)));
            }
            // The column name is written with the same spelling as the property, so the two must
            // be changed together.
            if (!string.IsNullOrEmpty(_uFPlacaRedescpachante))
            {
                sb.Append(string.Format("UFPlacaRedescpachante LIKE '%{0}%' AND ", FilterParser.Parse(_uFPlacaRedescpachante)));
            }
            if (!string.IsNullOrEmpty(_observacaoPedido))
            {
                sb.Append(string.Format("ObservacaoPedido LIKE '%{0}%' AND ", FilterParser.Parse(_observacaoPedido)));
            }
            if (!string.IsNullOrEmpty(_fechado))
            {
                sb.Append(string.Format("Fechado LIKE '%{0}%' AND ", FilterParser.Parse(_fechado)));
            }
            if (!string.IsNullOrEmpty(_exportarFinanceiro))
            {
                sb.Append(string.Format("ExportarFinanceiro LIKE '%{0}%' AND ", FilterParser.Parse(_exportarFinanceiro)));
            }
            // From TotalProduto to TotalPedido every clause omits the % wildcards. With a parsed
            // term P, each reads "Column LIKE 'P' AND ".
            if (!string.IsNullOrEmpty(_totalProduto))
            {
                sb.Append(string.Format("TotalProduto LIKE '{0}' AND ", FilterParser.Parse(_totalProduto)));
            }
            if (!string.IsNullOrEmpty(_totalIPI))
            {
                sb.Append(string.Format("TotalIPI LIKE '{0}' AND ", FilterParser.Parse(_totalIPI)));
            }
            if (!string.IsNullOrEmpty(_totalICMS))
            {
                sb.Append(string.Format("TotalICMS LIKE '{0}' AND ", FilterParser.Parse(_totalICMS)));
            }
            if (!string.IsNullOrEmpty(_totalServico))
            {
                sb.Append(string.Format("TotalServico LIKE '{0}' AND ", FilterParser.Parse(_totalServico)));
            }
            if (!string.IsNullOrEmpty(_totalComissao))
            {
                sb.Append(string.Format("TotalComissao LIKE '{0}' AND ", FilterParser.Parse(_totalComissao)));
            }
            if (!string.IsNullOrEmpty(_totalPedido))
            {
                sb.Append(string.Format("TotalPedido LIKE '{0}' AND ", FilterParser.Parse(_totalPedido)));
            }
            // Contains clauses resume here for the codes and observations.
            if (!string.IsNullOrEmpty(_codCondPag))
            {
                sb.Append(string.Format("CodCondPag LIKE '%{0}%' AND ", FilterParser.Parse(_codCondPag)));
            }
            if (!string.IsNullOrEmpty(_observacao1))
            {
                sb.Append(string.Format("Observacao1 LIKE '%{0}%' AND ", FilterParser.Parse(_observacao1)));
            }
            if (!string.IsNullOrEmpty(_observacao2))
            {
                sb.Append(string.Format("Observacao2 LIKE '%{0}%' AND ", FilterParser.Parse(_observacao2)));
            }
            if (!string.IsNullOrEmpty(_codListaPreco))
            {
                sb.Append(string.Format("CodListaPreco LIKE '%{0}%' AND ", FilterParser.Parse(_codListaPreco)));
            }
            if (!string.IsNullOrEmpty(_codBanco))
            {
                sb.Append(string.Format("CodBanco LIKE '%{0}%' AND ", FilterParser.Parse(_codBanco)));
            }
            if (!string.IsNullOrEmpty(_codTipoCobranca))
            {
                sb.Append(string.Format("CodTipoCobranca LIKE '%{0}%' AND ", FilterParser.Parse(_codTipoCobranca)));
            }
            if (!string.IsNullOrEmpty(_codCentroCusto))
            {
                sb.Append(string.Format("CodCentroCusto LIKE '%{0}%' AND ", FilterParser.Parse(_codCentroCusto)));
            }
            // ValorDesconto, TotalPeso and TotalComissaoIPI below are whole-value clauses with no
            // % wildcards.
            if (!string.IsNullOrEmpty(_valorDesconto))
            {
                sb.Append(string.Format("ValorDesconto LIKE '{0}' AND ", FilterParser.Parse(_valorDesconto)));
            }
            if (!string.IsNullOrEmpty(_totalPeso))
            {
                sb.Append(string.Format("TotalPeso LIKE '{0}' AND ", FilterParser.Parse(_totalPeso)));
            }
            if (!string.IsNullOrEmpty(_totalComissaoIPI))
            {
                sb.Append(string.Format("TotalComissaoIPI LIKE '{0}' AND ", FilterParser.Parse(_totalComissaoIPI)));
            }
            if (!string.IsNullOrEmpty(_observacao3))
            {
                sb.Append(string.Format("Observacao3 LIKE '%{0}%' AND ", FilterParser.Parse(_observacao3)));
            }
            if (!string.IsNullOrEmpty(_observacao4))
            {
                sb.Append(string.Format("Observacao4 LIKE '%{0}%' AND ", FilterParser.Parse(_observacao4)));
            }
            if (!string.IsNullOrEmpty(_observacao5))
            {
                sb.Append(string.Format("Observacao5 LIKE '%{0}%' AND ", FilterParser.Parse(_observacao5)));
            }
            if (!string.IsNullOrEmpty(_observacao6))
            {
                sb.Append(string.Format("Observacao6 LIKE '%{0}%' AND ", FilterParser.Parse(_observacao6)));
            }
            if (!string.IsNullOrEmpty(_observacao7))
            {
                sb.Append(string.Format("Observacao7 LIKE '%{0}%' AND ", FilterParser.Parse(_observacao7)));
            }
            if (!string.IsNullOrEmpty(_observacao8))
            {
                sb.Append(string.Format("Observacao8 LIKE '%{0}%' AND ", FilterParser.Parse(_observacao8)));
            }
            // Contains match on RazaoSocialCliente.
            if (!string.IsNullOrEmpty(_razaoSocialCliente))
            {
                sb.Append(string.Format("RazaoSocialCliente LIKE '%{0}%' AND ", FilterParser.Parse(_razaoSocialCliente)));
            }
            // The delivery and billing address clauses that follow are all contains matches, in
            // the same order as the fields.
            if (!string.IsNullOrEmpty(_logradouroEntrega))
            {
                sb.Append(string.Format("LogradouroEntrega LIKE '%{0}%' AND ", FilterParser.Parse(_logradouroEntrega)));
            }
            if (!string.IsNullOrEmpty(_numeroEntrega))
            {
                sb.Append(string.Format("NumeroEntrega LIKE '%{0}%' AND ", FilterParser.Parse(_numeroEntrega)));
            }
            if (!string.IsNullOrEmpty(_enderecoEntrega))
            {
                sb.Append(string.Format("EnderecoEntrega LIKE '%{0}%' AND ", FilterParser.Parse(_enderecoEntrega)));
            }
            if (!string.IsNullOrEmpty(_cidadeEntrega))
            {
                sb.Append(string.Format("CidadeEntrega LIKE '%{0}%' AND ", FilterParser.Parse(_cidadeEntrega)));
            }
            if (!string.IsNullOrEmpty(_uFEntrega))
            {
                sb.Append(string.Format("UFEntrega LIKE '%{0}%' AND ", FilterParser.Parse(_uFEntrega)));
            }
            if (!string.IsNullOrEmpty(_cEPEntrega))
            {
                sb.Append(string.Format("CEPEntrega LIKE '%{0}%' AND ", FilterParser.Parse(_cEPEntrega)));
            }
            if (!string.IsNullOrEmpty(_bairroEntrega))
            {
                sb.Append(string.Format("BairroEntrega LIKE '%{0}%' AND ", FilterParser.Parse(_bairroEntrega)));
            }
            if (!string.IsNullOrEmpty(_logradouroCobranca))
            {
                sb.Append(string.Format("LogradouroCobranca LIKE '%{0}%' AND ", FilterParser.Parse(_logradouroCobranca)));
            }
            if (!string.IsNullOrEmpty(_numeroCobranca))
            {
                sb.Append(string.Format("NumeroCobranca LIKE '%{0}%' AND ", FilterParser.Parse(_numeroCobranca)));
            }
            if (!string.IsNullOrEmpty(_enderecoCobranca))
            {
                sb.Append(string.Format("EnderecoCobranca LIKE '%{0}%' AND ", FilterParser.Parse(_enderecoCobranca)));
            }
            if (!string.IsNullOrEmpty(_municipioCobranca))
            {
                sb.Append(string.Format("MunicipioCobranca LIKE '%{0}%' AND ", FilterParser.Parse(_municipioCobranca)));
            }
            if (!string.IsNullOrEmpty(_uFCobranca))
            {
                sb.Append(string.Format("UFCobranca LIKE '%{0}%' AND ", FilterParser.Parse(_uFCobranca)));
            }
            if (!string.IsNullOrEmpty(_cEPCobranca))
            {
                sb.Append(string.Format("CEPCobranca LIKE '%{0}%' AND ", FilterParser.Parse(_cEPCobranca)));
            }
            if (!string.IsNullOrEmpty(_bairroCobranca))
            {
                sb.Append(string.Format("BairroCobranca LIKE '%{0}%' AND ", FilterParser.Parse(_bairroCobranca)));
            }
            // Contains match on ICMSIPI.
            if (!string.IsNullOrEmpty(_iCMSIPI))
            {
                sb.Append(string.Format("ICMSIPI LIKE '%{0}%' AND ", FilterParser.Parse(_iCMSIPI)));
            }
            if (!string.IsNullOrEmpty(_nomeContato))
            {
                sb.Append(string.Format("NomeContato LIKE '%{0}%' AND ", FilterParser.Parse(_nomeContato)));
            }
            if (!string.IsNullOrEmpty(_frete))
            {
                sb.Append(string.Format("Frete LIKE '%{0}%' AND ", FilterParser.Parse(_frete)));
            }
            if (!string.IsNullOrEmpty(_freteConta))
            {
                sb.Append(string.Format("FreteConta LIKE '%{0}%' AND ", FilterParser.Parse(_freteConta)));
            }
            // PercentualFrete and ValorFrete are whole-value clauses, while SomarFrete and
            // SomarSeguroFrete after them are contains clauses.
            if (!string.IsNullOrEmpty(_percentualFrete))
            {
                sb.Append(string.Format("PercentualFrete LIKE '{0}' AND ", FilterParser.Parse(_percentualFrete)));
            }
            if (!string.IsNullOrEmpty(_valorFrete))
            {
                sb.Append(string.Format("ValorFrete LIKE '{0}' AND ", FilterParser.Parse(_valorFrete)));
            }
            if (!string.IsNullOrEmpty(_somarFrete))
            {
                sb.Append(string.Format("SomarFrete LIKE '%{0}%' AND ", FilterParser.Parse(_somarFrete)));
            }
            if (!string.IsNullOrEmpty(_somarSeguroFrete))
            {
                sb.Append(string.Format("SomarSeguroFrete LIKE '%{0}%' AND ", FilterParser.Parse(_somarSeguroFrete)));
            }
            // Whole-value clause for ValorSeguroFrete.
            if (!string.IsNullOrEmpty(_valorSeguroFrete))
            {
                sb.Append(string.Format("ValorSeguroFrete LIKE '{0}' AND ", FilterParser.Parse(_valorSeguroFrete)));
            }
            if (!string.IsNullOrEmpty(_tipoFrete))
            {
                sb.Append(string.Format("TipoFrete LIKE '%{0}%' AND ", FilterParser.Parse(_tipoFrete)));
            }
            // Plate and plate-state clauses, all contains matches.
            if (!string.IsNullOrEmpty(_placaVeiculoTransportadora))
            {
                sb.Append(string.Format("PlacaVeiculoTransportadora LIKE '%{0}%' AND ", FilterParser.Parse(_placaVeiculoTransportadora)));
            }
            if (!string.IsNullOrEmpty(_uFPlacaVeiculoTransportadora))
            {
                sb.Append(string.Format("UFPlacaVeiculoTransportadora LIKE '%{0}%' AND ", FilterParser.Parse(_uFPlacaVeiculoTransportadora)));
            }
            if (!string.IsNullOrEmpty(_placaCarretaTransportadora))
            {
                sb.Append(string.Format("PlacaCarretaTransportadora LIKE '%{0}%' AND ", FilterParser.Parse(_placaCarretaTransportadora)));
            }
            if (!string.IsNullOrEmpty(_uFPlacaCarretaTransportadora))
            {
                sb.Append(string.Format("UFPlacaCarretaTransportadora LIKE '%{0}%' AND ", FilterParser.Parse(_uFPlacaCarretaTransportadora)));
            }
            if (!string.IsNullOrEmpty(_placaTreminhaoTransportadora))
            {
                sb.Append(string.Format("PlacaTreminhaoTransportadora LIKE '%{0}%' AND ", FilterParser.Parse(_placaTreminhaoTransportadora)));
            }
            if (!string.IsNullOrEmpty(_uFPlacaTreminhaoTransportadora))
            {
                sb.Append(string.Format("UFPlacaTreminhaoTransportadora LIKE '%{0}%' AND ", FilterParser.Parse(_uFPlacaTreminhaoTransportadora)));
            }
            if (!string.IsNullOrEmpty(_codMotorista))
            {
                sb.Append(string.Format("CodMotorista LIKE '%{0}%' AND ", FilterParser.Parse(_codMotorista)));
            }
            // ValorComissao and PercentualDesconto are whole-value clauses with no % wildcards.
            if (!string.IsNullOrEmpty(_valorComissao))
            {
                sb.Append(string.Format("ValorComissao LIKE '{0}' AND ", FilterParser.Parse(_valorComissao)));
            }
            if (!string.IsNullOrEmpty(_percentualDesconto))
            {
                sb.Append(string.Format("PercentualDesconto LIKE '{0}' AND ", FilterParser.Parse(_percentualDesconto)));
            }
            if (!string.IsNullOrEmpty(_tipoDesconto))
            {
                sb.Append(string.Format("TipoDesconto LIKE '%{0}%' AND ", FilterParser.Parse(_tipoDesconto)));
            }
            if (!string.IsNullOrEmpty(_alterarDados))
            {
                sb.Append(string.Format("AlterarDados LIKE '%{0}%' AND ", FilterParser.Parse(_alterarDados)));
            }
            // Mirrors the DataPedido lower bound, this time against the DataVencimento column.
            if (!string.IsNullOrEmpty(_dataVencimentoDe))
            {
                DateTime data = DateTime.MinValue;
                // As above, a failed parse leaves DateTime.MinValue and the clause is skipped.
                DateTime.TryParse(_dataVencimentoDe, out data);
                if (data != DateTime.MinValue)
                {
                    // Written with the "s" pattern, so the text does not depend on the current
                    // culture even though the parse did.
                    sb.Append(string.Format("DataVencimento >= '{0}' AND ", data.ToString("s")));
                }
            }
            // Mirrors the DataPedido upper bound against DataVencimento.
            if (!string.IsNullOrEmpty(_dataVencimentoAte))
            {
                DateTime data = DateTime.MinValue;
                if (DateTime.TryParse(_dataVencimentoAte, out data))
                {
                    // Para contabilizar o dia completo
                    data = data.AddDays(1).AddMilliseconds(-1);
                }

                // Reached with MinValue only when parsing failed, and in that case no clause is
                // added.
                if (data != DateTime.MinValue)
                {
                    sb.Append(string.Format("DataVencimento <= '{0}' AND ", data.ToString("s")));
                }
            }
            // The only equality clause in the filter. The Guid is written in its default
            // hyphenated 36-character form and is not passed through FilterParser.
            if (_principal_ContatosContratanteId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_ContatosContratanteId = '{0}' AND ", _principal_ContatosContratanteId));
            }
            // Whole-value clause for NotaFiscalCancelada, the last per-field criterion before the
            // free-text group.
            if (!string.IsNullOrEmpty(_notaFiscalCancelada))
            {
                sb.Append(string.Format("NotaFiscalCancelada LIKE '{0}' AND ", FilterParser.Parse(_notaFiscalCancelada)));
            }
            // The setter never stores null, so comparing with string.Empty is enough to tell
            // whether free text was entered.
            if (_genericFilter != string.Empty)
            {
                // The parsed form is kept in a local, so the field keeps the text as entered.
                string genericFilter = FilterParser.Parse(_genericFilter);
                // The parentheses make the OR group act as one unit after the AND clauses, as in
                // "A AND B AND (x OR y)". Without them, AND would bind more tightly than OR and
                // only B would be tied to x.
                sb.Append("(");
                // The group has one clause for each text criterion, 82 in all, in field order and
                // with that criterion's own pattern shape. The two date ranges and the contact id
                // are left out.
                sb.Append(string.Format("Informe LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("TipoServico LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("NumeroPedidoCIPP LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("NumeroPedidoCIV LIKE '%{0}%' OR ", genericFilter));
                // Keeps the whole-value shape used by the NumeroPedidoOutros criterion, so the
                // free text must equal that column to match here.
                sb.Append(string.Format("NumeroPedidoOutros LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("NumeroOrcamento LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("DataOrcamento LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("DataFechamentoOrcamento LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("CodDepartamento LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("TipoContratante LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("CpfCnpjContratante LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("CodVendedor LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("ComissaoVendedor LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("DataEntrega LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("CodViaTransporte LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("CodTransportadora LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("CodRedespacho LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("DescRedespachante LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("PlacaRedespachante LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("UFPlacaRedescpachante LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("ObservacaoPedido LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Fechado LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("ExportarFinanceiro LIKE '%{0}%' OR ", genericFilter));
                // These whole-value clauses match only when the free text equals the column,
                // unlike the surrounding contains clauses.
                sb.Append(string.Format("TotalProduto LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("TotalIPI LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("TotalICMS LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("TotalServico LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("TotalComissao LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("TotalPedido LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("CodCondPag LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Observacao1 LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Observacao2 LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("CodListaPreco LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("CodBanco LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("CodTipoCobranca LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("CodCentroCusto LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("ValorDesconto LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("TotalPeso LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("TotalComissaoIPI LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("Observacao3 LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Observacao4 LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Observacao5 LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Observacao6 LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Observacao7 LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Observacao8 LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("RazaoSocialCliente LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("LogradouroEntrega LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("NumeroEntrega LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("EnderecoEntrega LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("CidadeEntrega LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("UFEntrega LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("CEPEntrega LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("BairroEntrega LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("LogradouroCobranca LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("NumeroCobranca LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("EnderecoCobranca LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("MunicipioCobranca LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("UFCobranca LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("CEPCobranca LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("BairroCobranca LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("ICMSIPI LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("NomeContato LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Frete LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("FreteConta LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("PercentualFrete LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("ValorFrete LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("SomarFrete LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("SomarSeguroFrete LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("ValorSeguroFrete LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("TipoFrete LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("PlacaVeiculoTransportadora LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("UFPlacaVeiculoTransportadora LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("PlacaCarretaTransportadora LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("UFPlacaCarretaTransportadora LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("PlacaTreminhaoTransportadora LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("UFPlacaTreminhaoTransportadora LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("CodMotorista LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("ValorComissao LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("PercentualDesconto LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("TipoDesconto LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("AlterarDados LIKE '%{0}%' OR ", genericFilter));
                // The last clause also ends with " OR ". That trailing connector, directly before
                // the closing parenthesis, is removed further down.
                sb.Append(string.Format("NotaFiscalCancelada LIKE '{0}' OR ", genericFilter));
                // Closing the group means the string now ends in " OR )" instead of " AND ". This
                // selects the second trimming branch below.
                sb.Append(")");
            }


            // At this point the string is either empty, or ends with " AND " when there is no free
            // text, or ends with " OR )" when there is.
            string str = sb.ToString();

            // An empty result, meaning no criteria at all, skips both trims and becomes the empty
            // filter.
            if (str != string.Empty)
            {
                // Every appended fragment is longer than five characters, so a non-empty string
                // always has the five characters this reads. For example "CodBanco LIKE '%P%' AND
                // " becomes "CodBanco LIKE '%P%'".
                if (str.Substring(str.Length - 5, 5) == " AND ")
                    str = str.Remove(str.Length - 5, 5);
            }

            // When the free-text group is present, the " AND " check above fails because the
            // string ends in ")". This second check handles that case.
            if (str != string.Empty)
            {
                // Removes four characters starting five from the end. That deletes " OR " and
                // keeps ")". For example "(... NotaFiscalCancelada LIKE 'P' OR )" becomes "(...
                // NotaFiscalCancelada LIKE 'P')", and any AND clauses before the parenthesis stay
                // as they were.
                if (str.Substring(str.Length - 5, 5) == " OR )")
                    str = str.Remove(str.Length - 5, 4);
            }

            // Stored so that Filter returns this same string until the next call.
            _filter = str;
            return _filter;
		}
        #endregion
    }
}
