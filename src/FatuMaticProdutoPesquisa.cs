/*
 * Holds product search criteria as strings and turns them into one filter expression. Each
 * criterion property turns null into empty text and reports real changes through CSLA's
 * PropertyHasChanged, so the object acts as an editable business object while a search form is
 * filled in. GetFilter reads the backing fields and writes one LIKE or date-range clause for each
 * non-empty criterion, joined by AND. It can add a parenthesized OR group that matches the generic
 * text against many columns, trims the trailing connector, and caches the result for the Filter
 * property. Instances come only from New, and Filter stays stale until GetFilter runs again.
 */
using System;
using System.Xml.Serialization;
using System.Globalization;
using System.Security.Principal;
using System.Text;
using Otimiza;

namespace SIVPP.Library
{
    namespace IntegracaoNotasFiscais
    {
        /// <summary>
        /// Every criterion is kept as text, including values that look numeric or date-like. Only
        /// the registration-date pair is parsed. Each other criterion is compared with LIKE against
        /// the column whose name equals the property name. The Serializable attribute lets the
        /// whole object, including the cached filter, be copied or transported through .NET
        /// serialization.
        /// </summary>
        [Serializable]
        public class FatuMaticProdutoPesquisa : Csla.Core.BusinessBase, OtimizaCsla.ISearchBase
        {
            #region Atributos

            /// <summary>
            /// Holds the last expression built by GetFilter. It starts empty and the setters never
            /// touch it, so it reflects the criteria as they stood at the latest GetFilter call,
            /// not the current ones.
            /// </summary>
            string _filter = string.Empty;
			/// <summary>
			/// The criterion fields all start as string.Empty, and every setter turns null into
			/// empty, so none of them is ever null. GetFilter depends on this: an empty value means
			/// the criterion is skipped, and _genericFilter is tested with an instance Equals call
			/// that would throw on null.
			/// </summary>
			string _informe = string.Empty;
			string _codigoProduto = string.Empty;
			string _descricaoProduto = string.Empty;
			string _codigoGrupoProduto = string.Empty;
			string _codigoSubGrupoProduto = string.Empty;
			string _unidadeMedida = string.Empty;
			string _valorProduto = string.Empty;
			string _tipoProduto = string.Empty;
			string _pesoLiquidoProduto = string.Empty;
			string _codigoEmbalagem = string.Empty;
			string _margemLucro = string.Empty;
			string _produtoFinal = string.Empty;
			string _materiaPrima = string.Empty;
			string _comissao = string.Empty;
			string _pesoEmbalagem = string.Empty;
			string _itensEmbalagem = string.Empty;
			string _quantidadeEmbalagens = string.Empty;
			/// <summary>
			/// Lower bound text for the registration date. GetFilter parses it with
			/// DateTime.TryParse instead of matching it with LIKE, and the clause targets the
			/// DataCadastramento column, not a column named after this field.
			/// </summary>
			string _dataCadastramentoDe = string.Empty;
			/// <summary>
			/// Upper bound text for the same DataCadastramento column. GetFilter extends a parsed
			/// value by one day minus one millisecond before comparing, so the bound is inclusive.
			/// </summary>
			string _dataCadastramentoAte = string.Empty;
			string _codigoClassificacao = string.Empty;
			string _codigoTributacao = string.Empty;
			string _situacaoTributariaTabelaA = string.Empty;
			string _situacaoTributariaTabelaB = string.Empty;
			string _aliquotaIPIProduto = string.Empty;
			string _aliquotaICMSProduto = string.Empty;
			string _reducaoBaseICMS = string.Empty;
			string _reducaoICMSProduto = string.Empty;
			string _reducaoINSSProduto = string.Empty;
			string _substituicaoTributaria = string.Empty;
			string _preencherComespacos = string.Empty;
			string _precoMedio = string.Empty;
			string _estoqueMinimo = string.Empty;
			string _estoqueMaximo = string.Empty;
			string _pontoPedido = string.Empty;
			string _loteMinimoCompra = string.Empty;
			string _ultimoCusto = string.Empty;
			string _valorUnitario = string.Empty;
			string _diasEntrega = string.Empty;
			string _complemento1 = string.Empty;
			string _complemento2 = string.Empty;
			string _complemento3 = string.Empty;
			string _complemento4 = string.Empty;
			string _complemento5 = string.Empty;
			string _complemento6 = string.Empty;
			string _complemento7 = string.Empty;
			string _complemento8 = string.Empty;
			string _complemento9 = string.Empty;
			string _complemento10 = string.Empty;
			string _complemento11 = string.Empty;
			string _complemento12 = string.Empty;
			string _complemento13 = string.Empty;
			string _complemento14 = string.Empty;
			string _complemento15 = string.Empty;
			string _fichaTecnica = string.Empty;
			/// <summary>
			/// Unlike the registration-date pair, this field and _dataFinal are never parsed as
			/// dates. They are matched as plain text with LIKE, both alone and inside the generic
			/// OR group.
			/// </summary>
			string _dataInicial = string.Empty;
			string _dataFinal = string.Empty;
			string _alterarDados = string.Empty;
			/// <summary>
			/// Free text searched across columns at once. GetFilter wraps its matches in one OR
			/// group and ANDs that group with whatever specific criteria are set.
			/// </summary>
			string _genericFilter = string.Empty;

            #endregion

            #region Propriedades

            /// <summary>
            /// Read-only view of the cached expression. Reading it rebuilds nothing, so callers
            /// must call GetFilter after changing criteria to see the change. Before the first
            /// GetFilter call it returns an empty string.
            /// </summary>
            public string Filter
            {   
                get { return _filter; }
            }
			
			/// <summary>
			/// Every criterion property uses this setter pattern. Null is stored as empty, and
			/// PropertyHasChanged runs only when the stored text actually differs. Assigning an
			/// empty string clears the criterion, because GetFilter skips empty fields.
			/// </summary>
			public string Informe
            {
            	get { return _informe; }
                set
                {
                    // Normalizing here keeps the field non-null, which the Equals call below and
                    // the emptiness checks in GetFilter both need.
                    if (value == null) { value = string.Empty; }
                    // string.Equals compares ordinally and is case-sensitive. Changing only the
                    // letter case therefore counts as a change, while assigning the same text
                    // again raises no notification and leaves the dirty state alone.
                    if (!_informe.Equals(value))
                    {
                        _informe = value;
                        // CSLA's PropertyHasChanged marks the object dirty and raises change
                        // notification for the named property. The string must equal the property
                        // name exactly for bindings and rules keyed on that name to respond.
                        PropertyHasChanged("Informe");
                    }
                }
            }
			
			/// <summary>
			/// Same setter pattern as Informe. GetFilter wraps the parsed value in % wildcards on
			/// both sides for the CodigoProduto column, and the same column also appears in the
			/// generic OR group.
			/// </summary>
			public string CodigoProduto
            {
            	get { return _codigoProduto; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_codigoProduto.Equals(value))
                    {
                        _codigoProduto = value;
                        PropertyHasChanged("CodigoProduto");
                    }
                }
            }
			
			public string DescricaoProduto
            {
            	get { return _descricaoProduto; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_descricaoProduto.Equals(value))
                    {
                        _descricaoProduto = value;
                        PropertyHasChanged("DescricaoProduto");
                    }
                }
            }
			
			public string CodigoGrupoProduto
            {
            	get { return _codigoGrupoProduto; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_codigoGrupoProduto.Equals(value))
                    {
                        _codigoGrupoProduto = value;
                        PropertyHasChanged("CodigoGrupoProduto");
                    }
                }
            }
			
			public string CodigoSubGrupoProduto
            {
            	get { return _codigoSubGrupoProduto; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_codigoSubGrupoProduto.Equals(value))
                    {
                        _codigoSubGrupoProduto = value;
                        PropertyHasChanged("CodigoSubGrupoProduto");
                    }
                }
            }
			
			public string UnidadeMedida
            {
            	get { return _unidadeMedida; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_unidadeMedida.Equals(value))
                    {
                        _unidadeMedida = value;
                        PropertyHasChanged("UnidadeMedida");
                    }
                }
            }
			
			/// <summary>
			/// Kept and matched as text. A numeric-looking value is therefore compared by LIKE
			/// against the column, never by numeric equality or range.
			/// </summary>
			public string ValorProduto
            {
            	get { return _valorProduto; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_valorProduto.Equals(value))
                    {
                        _valorProduto = value;
                        PropertyHasChanged("ValorProduto");
                    }
                }
            }
			
			/// <summary>
			/// Unlike the other LIKE criteria, GetFilter adds no % wildcards around this value, in
			/// the specific clause and in the generic OR group alike. Unless the parsed text
			/// carries wildcards of its own, it has to match the whole column value rather than a
			/// part of it.
			/// </summary>
			public string TipoProduto
            {
            	get { return _tipoProduto; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_tipoProduto.Equals(value))
                    {
                        _tipoProduto = value;
                        PropertyHasChanged("TipoProduto");
                    }
                }
            }
			
			public string PesoLiquidoProduto
            {
            	get { return _pesoLiquidoProduto; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_pesoLiquidoProduto.Equals(value))
                    {
                        _pesoLiquidoProduto = value;
                        PropertyHasChanged("PesoLiquidoProduto");
                    }
                }
            }
			
			public string CodigoEmbalagem
            {
            	get { return _codigoEmbalagem; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_codigoEmbalagem.Equals(value))
                    {
                        _codigoEmbalagem = value;
                        PropertyHasChanged("CodigoEmbalagem");
                    }
                }
            }
			
			public string MargemLucro
            {
            	get { return _margemLucro; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_margemLucro.Equals(value))
                    {
                        _margemLucro = value;
                        PropertyHasChanged("MargemLucro");
                    }
                }
            }
			
			public string ProdutoFinal
            {
            	get { return _produtoFinal; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_produtoFinal.Equals(value))
                    {
                        _produtoFinal = value;
                        PropertyHasChanged("ProdutoFinal");
                    }
                }
            }
			
			public string MateriaPrima
            {
            	get { return _materiaPrima; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_materiaPrima.Equals(value))
                    {
                        _materiaPrima = value;
                        PropertyHasChanged("MateriaPrima");
                    }
                }
            }
			
			public string Comissao
            {
            	get { return _comissao; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_comissao.Equals(value))
                    {
                        _comissao = value;
                        PropertyHasChanged("Comissao");
                    }
                }
            }
			
			public string PesoEmbalagem
            {
            	get { return _pesoEmbalagem; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_pesoEmbalagem.Equals(value))
                    {
                        _pesoEmbalagem = value;
                        PropertyHasChanged("PesoEmbalagem");
                    }
                }
            }
			
			public string ItensEmbalagem
            {
            	get { return _itensEmbalagem; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_itensEmbalagem.Equals(value))
                    {
                        _itensEmbalagem = value;
                        PropertyHasChanged("ItensEmbalagem");
                    }
                }
            }
			
			public string QuantidadeEmbalagens
            {
            	get { return _quantidadeEmbalagens; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_quantidadeEmbalagens.Equals(value))
                    {
                        _quantidadeEmbalagens = value;
                        PropertyHasChanged("QuantidadeEmbalagens");
                    }
                }
            }
			
			/// <summary>
			/// This text only takes effect if it parses as a date under the current culture. Text
			/// that fails to parse is still stored and still raises change notification, but it
			/// produces no clause.
			/// </summary>
			public string DataCadastramentoDe
            {
            	get { return _dataCadastramentoDe; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_dataCadastramentoDe.Equals(value))
                    {
                        _dataCadastramentoDe = value;
                        PropertyHasChanged("DataCadastramentoDe");
                    }
                }
            }
			
			/// <summary>
			/// Inclusive end of the registration range. Through GetFilter's adjustment, a date-only
			/// entry covers that whole day up to its last second.
			/// </summary>
			public string DataCadastramentoAte
            {
            	get { return _dataCadastramentoAte; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_dataCadastramentoAte.Equals(value))
                    {
                        _dataCadastramentoAte = value;
                        PropertyHasChanged("DataCadastramentoAte");
                    }
                }
            }
			
			public string CodigoClassificacao
            {
            	get { return _codigoClassificacao; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_codigoClassificacao.Equals(value))
                    {
                        _codigoClassificacao = value;
                        PropertyHasChanged("CodigoClassificacao");
                    }
                }
            }
			
			public string CodigoTributacao
            {
            	get { return _codigoTributacao; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_codigoTributacao.Equals(value))
                    {
                        _codigoTributacao = value;
                        PropertyHasChanged("CodigoTributacao");
                    }
                }
            }
			
			public string SituacaoTributariaTabelaA
            {
            	get { return _situacaoTributariaTabelaA; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_situacaoTributariaTabelaA.Equals(value))
                    {
                        _situacaoTributariaTabelaA = value;
                        PropertyHasChanged("SituacaoTributariaTabelaA");
                    }
                }
            }
			
			public string SituacaoTributariaTabelaB
            {
            	get { return _situacaoTributariaTabelaB; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_situacaoTributariaTabelaB.Equals(value))
                    {
                        _situacaoTributariaTabelaB = value;
                        PropertyHasChanged("SituacaoTributariaTabelaB");
                    }
                }
            }
			
			public string AliquotaIPIProduto
            {
            	get { return _aliquotaIPIProduto; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_aliquotaIPIProduto.Equals(value))
                    {
                        _aliquotaIPIProduto = value;
                        PropertyHasChanged("AliquotaIPIProduto");
                    }
                }
            }
			
			public string AliquotaICMSProduto
            {
            	get { return _aliquotaICMSProduto; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_aliquotaICMSProduto.Equals(value))
                    {
                        _aliquotaICMSProduto = value;
                        PropertyHasChanged("AliquotaICMSProduto");
                    }
                }
            }
			
			public string ReducaoBaseICMS
            {
            	get { return _reducaoBaseICMS; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_reducaoBaseICMS.Equals(value))
                    {
                        _reducaoBaseICMS = value;
                        PropertyHasChanged("ReducaoBaseICMS");
                    }
                }
            }
			
			public string ReducaoICMSProduto
            {
            	get { return _reducaoICMSProduto; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_reducaoICMSProduto.Equals(value))
                    {
                        _reducaoICMSProduto = value;
                        PropertyHasChanged("ReducaoICMSProduto");
                    }
                }
            }
			
			public string ReducaoINSSProduto
            {
            	get { return _reducaoINSSProduto; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_reducaoINSSProduto.Equals(value))
                    {
                        _reducaoINSSProduto = value;
                        PropertyHasChanged("ReducaoINSSProduto");
                    }
                }
            }
			
			public string SubstituicaoTributaria
            {
            	get { return _substituicaoTributaria; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_substituicaoTributaria.Equals(value))
                    {
                        _substituicaoTributaria = value;
                        PropertyHasChanged("SubstituicaoTributaria");
                    }
                }
            }
			
			public string PreencherComespacos
            {
            	get { return _preencherComespacos; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_preencherComespacos.Equals(value))
                    {
                        _preencherComespacos = value;
                        PropertyHasChanged("PreencherComespacos");
                    }
                }
            }
			
			public string PrecoMedio
            {
            	get { return _precoMedio; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_precoMedio.Equals(value))
                    {
                        _precoMedio = value;
                        PropertyHasChanged("PrecoMedio");
                    }
                }
            }
			
			public string EstoqueMinimo
            {
            	get { return _estoqueMinimo; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_estoqueMinimo.Equals(value))
                    {
                        _estoqueMinimo = value;
                        PropertyHasChanged("EstoqueMinimo");
                    }
                }
            }
			
			public string EstoqueMaximo
            {
            	get { return _estoqueMaximo; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_estoqueMaximo.Equals(value))
                    {
                        _estoqueMaximo = value;
                        PropertyHasChanged("EstoqueMaximo");
                    }
                }
            }
			
			public string PontoPedido
            {
            	get { return _pontoPedido; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_pontoPedido.Equals(value))
                    {
                        _pontoPedido = value;
                        PropertyHasChanged("PontoPedido");
                    }
                }
            }
			
			public string LoteMinimoCompra
            {
            	get { return _loteMinimoCompra; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_loteMinimoCompra.Equals(value))
                    {
                        _loteMinimoCompra = value;
                        PropertyHasChanged("LoteMinimoCompra");
                    }
                }
            }
			
			public string UltimoCusto
            {
            	get { return _ultimoCusto; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_ultimoCusto.Equals(value))
                    {
                        _ultimoCusto = value;
                        PropertyHasChanged("UltimoCusto");
                    }
                }
            }
			
			public string ValorUnitario
            {
            	get { return _valorUnitario; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_valorUnitario.Equals(value))
                    {
                        _valorUnitario = value;
                        PropertyHasChanged("ValorUnitario");
                    }
                }
            }
			
			public string DiasEntrega
            {
            	get { return _diasEntrega; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_diasEntrega.Equals(value))
                    {
                        _diasEntrega = value;
                        PropertyHasChanged("DiasEntrega");
                    }
                }
            }
			
			/// <summary>
			/// Complemento1 through Complemento15 follow the Informe pattern. Each maps to the
			/// column of the same name, both as its own AND clause and inside the generic OR group.
			/// </summary>
			public string Complemento1
            {
            	get { return _complemento1; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_complemento1.Equals(value))
                    {
                        _complemento1 = value;
                        PropertyHasChanged("Complemento1");
                    }
                }
            }
			
			public string Complemento2
            {
            	get { return _complemento2; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_complemento2.Equals(value))
                    {
                        _complemento2 = value;
                        PropertyHasChanged("Complemento2");
                    }
                }
            }
			
			public string Complemento3
            {
            	get { return _complemento3; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_complemento3.Equals(value))
                    {
                        _complemento3 = value;
                        PropertyHasChanged("Complemento3");
                    }
                }
            }
			
			public string Complemento4
            {
            	get { return _complemento4; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_complemento4.Equals(value))
                    {
                        _complemento4 = value;
                        PropertyHasChanged("Complemento4");
                    }
                }
            }
			
			public string Complemento5
            {
            	get { return _complemento5; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_complemento5.Equals(value))
                    {
                        _complemento5 = value;
                        PropertyHasChanged("Complemento5");
                    }
                }
            }
			
			public string Complemento6
            {
            	get { return _complemento6; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_complemento6.Equals(value))
                    {
                        _complemento6 = value;
                        PropertyHasChanged("Complemento6");
                    }
                }
            }
			
			public string Complemento7
            {
            	get { return _complemento7; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_complemento7.Equals(value))
                    {
                        _complemento7 = value;
                        PropertyHasChanged("Complemento7");
                    }
                }
            }
			
			public string Complemento8
            {
            	get { return _complemento8; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_complemento8.Equals(value))
                    {
                        _complemento8 = value;
                        PropertyHasChanged("Complemento8");
                    }
                }
            }
			
			public string Complemento9
            {
            	get { return _complemento9; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_complemento9.Equals(value))
                    {
                        _complemento9 = value;
                        PropertyHasChanged("Complemento9");
                    }
                }
            }
			
			public string Complemento10
            {
            	get { return _complemento10; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_complemento10.Equals(value))
                    {
                        _complemento10 = value;
                        PropertyHasChanged("Complemento10");
                    }
                }
            }
			
			public string Complemento11
            {
            	get { return _complemento11; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_complemento11.Equals(value))
                    {
                        _complemento11 = value;
                        PropertyHasChanged("Complemento11");
                    }
                }
            }
			
			public string Complemento12
            {
            	get { return _complemento12; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_complemento12.Equals(value))
                    {
                        _complemento12 = value;
                        PropertyHasChanged("Complemento12");
                    }
                }
            }
			
			public string Complemento13
            {
            	get { return _complemento13; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_complemento13.Equals(value))
                    {
                        _complemento13 = value;
                        PropertyHasChanged("Complemento13");
                    }
                }
            }
			
			public string Complemento14
            {
            	get { return _complemento14; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_complemento14.Equals(value))
                    {
                        _complemento14 = value;
                        PropertyHasChanged("Complemento14");
                    }
                }
            }
			
			public string Complemento15
            {
            	get { return _complemento15; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_complemento15.Equals(value))
                    {
                        _complemento15 = value;
                        PropertyHasChanged("Complemento15");
                    }
                }
            }
			
			public string FichaTecnica
            {
            	get { return _fichaTecnica; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_fichaTecnica.Equals(value))
                    {
                        _fichaTecnica = value;
                        PropertyHasChanged("FichaTecnica");
                    }
                }
            }
			
			public string DataInicial
            {
            	get { return _dataInicial; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_dataInicial.Equals(value))
                    {
                        _dataInicial = value;
                        PropertyHasChanged("DataInicial");
                    }
                }
            }
			
			public string DataFinal
            {
            	get { return _dataFinal; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_dataFinal.Equals(value))
                    {
                        _dataFinal = value;
                        PropertyHasChanged("DataFinal");
                    }
                }
            }
			
			public string AlterarDados
            {
            	get { return _alterarDados; }
                set
                {
                    if (value == null) { value = string.Empty; }
                    if (!_alterarDados.Equals(value))
                    {
                        _alterarDados = value;
                        PropertyHasChanged("AlterarDados");
                    }
                }
            }
			
            /// <summary>
            /// Any non-empty value, whitespace included, adds the OR group to the next GetFilter
            /// result, because GetFilter tests this field only against string.Empty.
            /// </summary>
            public string GenericFilter
            {
                get { return _genericFilter; }
                set
                {
                    if (value == null) { value = string.Empty; }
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
            /// Private, so callers must use New. A new object has every criterion empty, which
            /// makes GetFilter return an empty string until something is set.
            /// </summary>
            private FatuMaticProdutoPesquisa() { /* require use of factory methods */ }

            #endregion

            #region Fábricas

            /// <summary>
            /// Returns a fresh instance with all criteria empty. No data access or defaults are
            /// involved, so calling it again is the simplest way to start a clean search.
            /// </summary>
            public static FatuMaticProdutoPesquisa New()
            {
                return new FatuMaticProdutoPesquisa();
            }

            #endregion

            /// <summary>
            /// Clauses come out in a fixed order: the first LIKE criteria, then the
            /// registration-date bounds, then the remaining LIKE criteria, then the generic OR
            /// group. The output follows code order, not the order the properties were set. Each
            /// clause ends with its own connector, and the tail is cleaned once at the end instead
            /// of tracking which clause comes first. Example with parsed values p and t: setting
            /// CodigoProduto and TipoProduto gives CodigoProduto LIKE '%p%' AND TipoProduto LIKE
            /// 't'.
            /// </summary>
            public string GetFilter()
            {
                CultureInfo usCulture = new CultureInfo("en-US");

            	// Every appended clause ends in ' AND ', or in ' OR ' inside the generic group, so
            	// no clause needs to know whether another one came before it.
            	StringBuilder sb = new StringBuilder();
				// IsNullOrEmpty skips only empty criteria, so whitespace-only text still produces
				// a clause. Each value passes through OtimizaCsla.FilterParser.Parse, and the
				// result is placed between single quotes by string formatting.
				if (!string.IsNullOrEmpty(_informe)) 
				{ 
					// If Parse turns Informe into p, the clause is Informe LIKE '%p%' AND, with
					// the trailing connector left for the next clause or for the cleanup step.
					sb.Append(string.Format("Informe LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_informe))); 				} 
					if (!string.IsNullOrEmpty(_codigoProduto)) 
				{ 
					sb.Append(string.Format("CodigoProduto LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_codigoProduto))); 				} 
					if (!string.IsNullOrEmpty(_descricaoProduto)) 
				{ 
					sb.Append(string.Format("DescricaoProduto LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_descricaoProduto))); 				} 
					if (!string.IsNullOrEmpty(_codigoGrupoProduto)) 
				{ 
					sb.Append(string.Format("CodigoGrupoProduto LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_codigoGrupoProduto))); 				} 
					if (!string.IsNullOrEmpty(_codigoSubGrupoProduto)) 
				{ 
					sb.Append(string.Format("CodigoSubGrupoProduto LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_codigoSubGrupoProduto))); 				} 
					if (!string.IsNullOrEmpty(_unidadeMedida)) 
				{ 
					sb.Append(string.Format("UnidadeMedida LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_unidadeMedida))); 				} 
					if (!string.IsNullOrEmpty(_valorProduto)) 
				{ 
					sb.Append(string.Format("ValorProduto LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_valorProduto))); 				} 
					if (!string.IsNullOrEmpty(_tipoProduto)) 
				{ 
					// No % around the value here, unlike the neighbouring clauses, so the
					// comparison covers the whole TipoProduto value.
					sb.Append(string.Format("TipoProduto LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_tipoProduto))); 				} 
					if (!string.IsNullOrEmpty(_pesoLiquidoProduto)) 
				{ 
					sb.Append(string.Format("PesoLiquidoProduto LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_pesoLiquidoProduto))); 				} 
					if (!string.IsNullOrEmpty(_codigoEmbalagem)) 
				{ 
					sb.Append(string.Format("CodigoEmbalagem LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_codigoEmbalagem))); 				} 
					if (!string.IsNullOrEmpty(_margemLucro)) 
				{ 
					sb.Append(string.Format("MargemLucro LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_margemLucro))); 				} 
					if (!string.IsNullOrEmpty(_produtoFinal)) 
				{ 
					sb.Append(string.Format("ProdutoFinal LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_produtoFinal))); 				} 
					if (!string.IsNullOrEmpty(_materiaPrima)) 
				{ 
					sb.Append(string.Format("MateriaPrima LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_materiaPrima))); 				} 
					if (!string.IsNullOrEmpty(_comissao)) 
				{ 
					sb.Append(string.Format("Comissao LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_comissao))); 				} 
					if (!string.IsNullOrEmpty(_pesoEmbalagem)) 
				{ 
					sb.Append(string.Format("PesoEmbalagem LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_pesoEmbalagem))); 				} 
					if (!string.IsNullOrEmpty(_itensEmbalagem)) 
				{ 
					sb.Append(string.Format("ItensEmbalagem LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_itensEmbalagem))); 				} 
					if (!string.IsNullOrEmpty(_quantidadeEmbalagens)) 
				{ 
					sb.Append(string.Format("QuantidadeEmbalagens LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_quantidadeEmbalagens))); 				} 
					
				// The two registration-date bounds are checked independently and both target
				// DataCadastramento. Setting only one of them gives an open-ended range on that
				// side.
				if (!string.IsNullOrEmpty(_dataCadastramentoDe))
                {
                    DateTime campoDataDe = DateTime.MinValue;

                    // TryParse without a culture argument uses the current culture, so the text
                    // formats it accepts follow the thread's culture. On failure it sets the out
                    // value to DateTime.MinValue, which is why the check below can ignore the
                    // boolean result.
                    DateTime.TryParse(_dataCadastramentoDe, out campoDataDe);
                    // A value that parses to exactly DateTime.MinValue cannot be told apart from a
                    // failed parse, so it also produces no clause.
                    if (campoDataDe != DateTime.MinValue)
                    {
                        // The "s" format writes yyyy-MM-ddTHH:mm:ss, with no offset and no
                        // fractional seconds, whatever the culture. A date-only entry parses to
                        // midnight, so the lower bound includes the whole starting day.
                        sb.Append(string.Format("DataCadastramento >= '{0}' AND ", campoDataDe.ToString("s")));
                    }                    
                }
				if (!string.IsNullOrEmpty(_dataCadastramentoAte))
                {
                    DateTime campoDataAte = DateTime.MinValue;

                    // Here the TryParse result is checked, so the day extension applies only to a
                    // value that actually parsed. A failed parse leaves MinValue in place and, by
                    // the check below, no clause.
                    if (DateTime.TryParse(_dataCadastramentoAte, out campoDataAte))
                    {
                        // Adding a day and subtracting one millisecond turns a midnight entry into
                        // 23:59:59.999 of the same day, which the "s" format prints as 23:59:59.
                        // An entry with a time shifts too: 10:00 becomes 09:59:59.999 of the
                        // following day. A value parsed on the last representable day makes
                        // AddDays throw ArgumentOutOfRangeException.
                        campoDataAte = campoDataAte.AddDays(1).AddMilliseconds(-1);
                    }
                    if (campoDataAte != DateTime.MinValue)
                    {
                        // With the end-of-day value, <= makes the upper bound inclusive of the
                        // named day, to whole-second precision.
                        sb.Append(string.Format("DataCadastramento <= '{0}' AND ", campoDataAte.ToString("s")));
                    }                                        
                }
				
					if (!string.IsNullOrEmpty(_codigoClassificacao)) 
				{ 
					sb.Append(string.Format("CodigoClassificacao LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_codigoClassificacao))); 				} 
					if (!string.IsNullOrEmpty(_codigoTributacao)) 
				{ 
					sb.Append(string.Format("CodigoTributacao LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_codigoTributacao))); 				} 
					if (!string.IsNullOrEmpty(_situacaoTributariaTabelaA)) 
				{ 
					sb.Append(string.Format("SituacaoTributariaTabelaA LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_situacaoTributariaTabelaA))); 				} 
					if (!string.IsNullOrEmpty(_situacaoTributariaTabelaB)) 
				{ 
					sb.Append(string.Format("SituacaoTributariaTabelaB LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_situacaoTributariaTabelaB))); 				} 
					if (!string.IsNullOrEmpty(_aliquotaIPIProduto)) 
				{ 
					sb.Append(string.Format("AliquotaIPIProduto LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_aliquotaIPIProduto))); 				} 
					if (!string.IsNullOrEmpty(_aliquotaICMSProduto)) 
				{ 
					sb.Append(string.Format("AliquotaICMSProduto LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_aliquotaICMSProduto))); 				} 
					if (!string.IsNullOrEmpty(_reducaoBaseICMS)) 
				{ 
					sb.Append(string.Format("ReducaoBaseICMS LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_reducaoBaseICMS))); 				} 
					if (!string.IsNullOrEmpty(_reducaoICMSProduto)) 
				{ 
					sb.Append(string.Format("ReducaoICMSProduto LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_reducaoICMSProduto))); 				} 
					if (!string.IsNullOrEmpty(_reducaoINSSProduto)) 
				{ 
					sb.Append(string.Format("ReducaoINSSProduto LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_reducaoINSSProduto))); 				} 
					if (!string.IsNullOrEmpty(_substituicaoTributaria)) 
				{ 
					sb.Append(string.Format("SubstituicaoTributaria LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_substituicaoTributaria))); 				} 
					if (!string.IsNullOrEmpty(_preencherComespacos)) 
				{ 
					sb.Append(string.Format("PreencherComespacos LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_preencherComespacos))); 				} 
					if (!string.IsNullOrEmpty(_precoMedio)) 
				{ 
					sb.Append(string.Format("PrecoMedio LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_precoMedio))); 				} 
					if (!string.IsNullOrEmpty(_estoqueMinimo)) 
				{ 
					sb.Append(string.Format("EstoqueMinimo LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_estoqueMinimo))); 				} 
					if (!string.IsNullOrEmpty(_estoqueMaximo)) 
				{ 
					sb.Append(string.Format("EstoqueMaximo LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_estoqueMaximo))); 				} 
					if (!string.IsNullOrEmpty(_pontoPedido)) 
				{ 
					sb.Append(string.Format("PontoPedido LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_pontoPedido))); 				} 
					if (!string.IsNullOrEmpty(_loteMinimoCompra)) 
				{ 
					sb.Append(string.Format("LoteMinimoCompra LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_loteMinimoCompra))); 				} 
					if (!string.IsNullOrEmpty(_ultimoCusto)) 
				{ 
					sb.Append(string.Format("UltimoCusto LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_ultimoCusto))); 				} 
					if (!string.IsNullOrEmpty(_valorUnitario)) 
				{ 
					sb.Append(string.Format("ValorUnitario LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_valorUnitario))); 				} 
					if (!string.IsNullOrEmpty(_diasEntrega)) 
				{ 
					sb.Append(string.Format("DiasEntrega LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_diasEntrega))); 				} 
					if (!string.IsNullOrEmpty(_complemento1)) 
				{ 
					sb.Append(string.Format("Complemento1 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento1))); 				} 
					if (!string.IsNullOrEmpty(_complemento2)) 
				{ 
					sb.Append(string.Format("Complemento2 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento2))); 				} 
					if (!string.IsNullOrEmpty(_complemento3)) 
				{ 
					sb.Append(string.Format("Complemento3 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento3))); 				} 
					if (!string.IsNullOrEmpty(_complemento4)) 
				{ 
					sb.Append(string.Format("Complemento4 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento4))); 				} 
					if (!string.IsNullOrEmpty(_complemento5)) 
				{ 
					sb.Append(string.Format("Complemento5 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento5))); 				} 
					if (!string.IsNullOrEmpty(_complemento6)) 
				{ 
					sb.Append(string.Format("Complemento6 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento6))); 				} 
					if (!string.IsNullOrEmpty(_complemento7)) 
				{ 
					sb.Append(string.Format("Complemento7 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento7))); 				} 
					if (!string.IsNullOrEmpty(_complemento8)) 
				{ 
					sb.Append(string.Format("Complemento8 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento8))); 				} 
					if (!string.IsNullOrEmpty(_complemento9)) 
				{ 
					sb.Append(string.Format("Complemento9 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento9))); 				} 
					if (!string.IsNullOrEmpty(_complemento10)) 
				{ 
					sb.Append(string.Format("Complemento10 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento10))); 				} 
					if (!string.IsNullOrEmpty(_complemento11)) 
				{ 
					sb.Append(string.Format("Complemento11 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento11))); 				} 
					if (!string.IsNullOrEmpty(_complemento12)) 
				{ 
					sb.Append(string.Format("Complemento12 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento12))); 				} 
					if (!string.IsNullOrEmpty(_complemento13)) 
				{ 
					sb.Append(string.Format("Complemento13 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento13))); 				} 
					if (!string.IsNullOrEmpty(_complemento14)) 
				{ 
					sb.Append(string.Format("Complemento14 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento14))); 				} 
					if (!string.IsNullOrEmpty(_complemento15)) 
				{ 
					sb.Append(string.Format("Complemento15 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento15))); 				} 
					if (!string.IsNullOrEmpty(_fichaTecnica)) 
				{ 
					sb.Append(string.Format("FichaTecnica LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_fichaTecnica))); 				} 
					if (!string.IsNullOrEmpty(_dataInicial)) 
				{ 
					sb.Append(string.Format("DataInicial LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_dataInicial))); 				} 
					if (!string.IsNullOrEmpty(_dataFinal)) 
				{ 
					sb.Append(string.Format("DataFinal LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_dataFinal))); 				} 
					if (!string.IsNullOrEmpty(_alterarDados)) 
				{ 
					sb.Append(string.Format("AlterarDados LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_alterarDados))); 				}                	
                // The setter's null normalization keeps _genericFilter non-null, so comparing with
                // string.Empty acts like the IsNullOrEmpty checks above. Text of spaces only still
                // builds the group.
                if (!_genericFilter.Equals(string.Empty))
                {
                    // The parsed form is kept in a local, so the field keeps the text as entered.
                    string genericFilter = OtimizaCsla.FilterParser.Parse(_genericFilter);
                    // The group opens without a leading connector. It relies on the last specific
                    // clause having ended in ' AND ', so the result is specific clauses AND
                    // (column OR column ...). With no specific clause, the group stands alone. The
                    // text is parsed once and reused for every column.
                    sb.Append("(");
                    	// Every column that an individual criterion matches with LIKE appears in
                    	// this group with the same parsed text. The DataCadastramento range has no
                    	// counterpart here, so free text never matches the registration date.
                    	sb.Append(string.Format("Informe LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("CodigoProduto LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("DescricaoProduto LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("CodigoGrupoProduto LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("CodigoSubGrupoProduto LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("UnidadeMedida LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("ValorProduto LIKE '%{0}%' OR ", genericFilter));
					// TipoProduto keeps its whole-value comparison inside the group as well,
					// without % wildcards.
					sb.Append(string.Format("TipoProduto LIKE '{0}' OR ", genericFilter));
					sb.Append(string.Format("PesoLiquidoProduto LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("CodigoEmbalagem LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("MargemLucro LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("ProdutoFinal LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("MateriaPrima LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("Comissao LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("PesoEmbalagem LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("ItensEmbalagem LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("QuantidadeEmbalagens LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("CodigoClassificacao LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("CodigoTributacao LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("SituacaoTributariaTabelaA LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("SituacaoTributariaTabelaB LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("AliquotaIPIProduto LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("AliquotaICMSProduto LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("ReducaoBaseICMS LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("ReducaoICMSProduto LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("ReducaoINSSProduto LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("SubstituicaoTributaria LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("PreencherComespacos LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("PrecoMedio LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("EstoqueMinimo LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("EstoqueMaximo LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("PontoPedido LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("LoteMinimoCompra LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("UltimoCusto LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("ValorUnitario LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("DiasEntrega LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("Complemento1 LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("Complemento2 LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("Complemento3 LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("Complemento4 LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("Complemento5 LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("Complemento6 LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("Complemento7 LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("Complemento8 LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("Complemento9 LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("Complemento10 LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("Complemento11 LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("Complemento12 LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("Complemento13 LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("Complemento14 LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("Complemento15 LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("FichaTecnica LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("DataInicial LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("DataFinal LIKE '%{0}%' OR ", genericFilter));
					sb.Append(string.Format("AlterarDados LIKE '%{0}%' OR ", genericFilter));
                    // The group closes right after a trailing ' OR ', so the text ends in ' OR )'
                    // until the second cleanup check below removes that connector.
                    sb.Append(")");
                }
                // At this point the text ends in ' AND ' when no generic group was added, ends in
                // ' OR )' when one was, or is empty when no criterion is set.
                string filter = sb.ToString();

                // Drops the final ' AND ' (five characters). Both checks test for emptiness first
                // because Substring at Length - 5 would throw on a shorter string. Any non-empty
                // result here is longer than five characters, since even the shortest clause is.
                if (filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " AND ") { filter = filter.Remove(filter.Length - 5, 5); }
                // Removes four characters starting five from the end, which is the ' OR ' before
                // the closing parenthesis, and keeps the ')'. For example, LIKE '%g%' OR ) becomes
                // LIKE '%g%'). The two endings exclude each other, so at most one of these checks
                // changes the text.
                if (filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " OR )") { filter = filter.Remove(filter.Length - 5, 4); }

                // Caching before returning keeps the Filter property equal to the value just
                // returned, until the next GetFilter call.
                _filter = filter;
                return _filter;
            }
        }
    }
}
