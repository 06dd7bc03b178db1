/*
 * Holds one row of an order view as a read-only object whose getters turn each stored value into a
 * fixed-width text field. Text is cut or padded with spaces on the right to a set width, decimals
 * lose their commas and are padded with zeros on the left to 14 characters, and dates are written
 * as ddMMyyyy. An instance is built only through the internal Get factory, which runs Fetch once
 * to copy every column from the SafeDataReader into the private fields. After loading, only
 * AlteraNumeroPedidoCIPP and AlteraNumeroPedidoCIV change state from outside. The Observacao1 and
 * Observacao2 getters also write into the next observation field, so the order in which a caller
 * reads the observation properties changes what Observacao2 and Observacao3 return.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Data;
using Csla.Core;
using Otimiza;

namespace SIVPP.Library.IntegracaoNotasFiscais
{
	/// <summary>
	/// Serializable CSLA read-only object. Its only public state is the getters below, apart from
	/// the two Altera methods at the end that overwrite order numbers.
	/// </summary>
	[Serializable]
	public class FatuMaticPedidosViewChildInfo : ReadOnlyBase<FatuMaticPedidosViewChildInfo>
	{
		#region Business Methods

		/// <summary>
		/// Every string field starts as an empty string, so the getters' Length, Substring and
		/// PadRight calls have a non-null value even before Fetch runs. Fetch then replaces each
		/// field with the value read from the SafeDataReader.
		/// </summary>
		private string _informe = string.Empty;
		private string _tipoServico = string.Empty;
		private string _numeroPedidoCIPP = string.Empty;
		private string _numeroPedidoCIV = string.Empty;
		/// <summary>
		/// Kept as an int. NumeroPedido turns it into text only when it needs it as the order
		/// number.
		/// </summary>
		private int _numeroPedidoOutros;
		private string _numeroOrcamento = string.Empty;
		/// <summary>
		/// SmartDate(true) marks an empty date as the minimum value. Fetch passes that EmptyIsMin
		/// flag back into GetSmartDate, so a missing column value loads the same way.
		/// </summary>
		private SmartDate _dataOrcamento = new SmartDate(true);
		private string _dataFechamentoOrcamento = string.Empty;
		private string _codDepartamento = string.Empty;
		private SmartDate _dataPedido = new SmartDate(true);
		private string _tipoContratante = string.Empty;
		private string _cpfCnpjContratante = string.Empty;
		private string _codVendedor = string.Empty;
		private decimal _comissaoVendedor;
		private SmartDate _dataEntrega = new SmartDate(true);
		private string _codViaTransporte = string.Empty;
		private string _codTransportadora = string.Empty;
		private string _codRedespacho = string.Empty;
		private string _descRedespachante = string.Empty;
		private string _placaRedespachante = string.Empty;
		private string _ufplacaRedescpachante = string.Empty;
		private string _observacaoPedido = string.Empty;
		/// <summary>
		/// Filled from the column named "Fechado", not "Fechamento", in FetchObject.
		/// </summary>
		private string _fechamento = string.Empty;
		private string _exportarFinanceiro = string.Empty;
		private decimal _totalProduto;
		private decimal _totalIPI;
		private decimal _totalICMS;
		private decimal _totalServico;
		private decimal _totalComissao;
		private decimal _totalPedido;
		private string _codCondPag = string.Empty;
		private string _observacao1 = string.Empty;
		private string _observacao2 = string.Empty;
		private string _codListaPreco = string.Empty;
		private string _codBanco = string.Empty;
		private string _codTipoCobranca = string.Empty;
		private string _codCentroCusto = string.Empty;
		private decimal _valorDesconto;
		private decimal _totalPeso;
		private decimal _totalComissaoIPI;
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
		private string _ufentrega = string.Empty;
		private string _cepentrega = string.Empty;
		private string _bairroEntrega = string.Empty;
		private string _logradouroCobranca = string.Empty;
		private string _numeroCobranca = string.Empty;
		private string _enderecoCobranca = string.Empty;
		private string _municipioCobranca = string.Empty;
		private string _ufcobranca = string.Empty;
		private string _cepcobranca = string.Empty;
		private string _bairroCobranca = string.Empty;
		private string _icmsipi = string.Empty;
		private string _nomeContato = string.Empty;
		private string _frete = string.Empty;
		private string _freteConta = string.Empty;
		private decimal _percentualFrete;
		private decimal _valorFrete;
		private string _somarFrete = string.Empty;
		private string _somarSeguroFrete = string.Empty;
		private decimal _valorSeguroFrete;
		private string _tipoFrete = string.Empty;
		private string _placaVeiculoTransportadora = string.Empty;
		private string _ufplacaVeiculoTransportadora = string.Empty;
		private string _placaCarretaTransportadora = string.Empty;
		private string _ufplacaCarretaTransportadora = string.Empty;
		private string _placaTreminhaoTransportadora = string.Empty;
		private string _ufplacaTreminhaoTransportadora = string.Empty;
		private string _codMotorista = string.Empty;
		private decimal _valorComissao;
		private decimal _percentualDesconto;
		private string _tipoDesconto = string.Empty;
		private string _alterarDados = string.Empty;
		private int _numeroNotaFiscal;
		private string _serieNotaFiscal = string.Empty;

		/// <summary>
		/// Gets the Informe value.
		/// </summary>
		[DataObjectField(true, false)]
		public string Informe
		{
			// Pads to at least 4 characters but never cuts, so a longer stored value is returned
			// whole.
			get { return _informe.PadRight(4, ' '); }
		}

		/// <summary>
		/// Gets the Tipo Servico (CIV/CONV) value.
		/// </summary>
		public string TipoServico
		{
            get { return _tipoServico; }
		}

        /// <summary>
        /// Gets the NumeroPedido value.
        /// </summary>
        public string NumeroPedido
        {
            get
            {
                // The choice depends on the current TipoServico value. AlteraNumeroPedidoCIV sets
                // it to "CIV", so calling that method moves this getter onto the CIV branch.
                switch (this.TipoServico)
                {
                    case "CIV":
                        {
                            // A CIV order with no CIV number falls back to the NumeroPedidoOutros
                            // integer. For example, an empty CIV number and Outros = 42 give
                            // "000042".
                            if (_numeroPedidoCIV.Equals(string.Empty))
                            {
                                return _numeroPedidoOutros.ToString().PadLeft(6, '0');
                            }
                            else
                            {
                                // A CIV number of "1234" gives "001234". PadLeft never cuts, so a
                                // CIV number longer than 6 characters comes back unchanged.
                                return _numeroPedidoCIV.PadLeft(6, '0');
                            }
                        }
                    default:
                        {
                            // Any TipoServico other than "CIV", including an empty one, uses the
                            // integer. For example, 7 gives "000007", while 1234567 stays
                            // "1234567" because PadLeft does not shorten it.
                            return _numeroPedidoOutros.ToString().PadLeft(6, '0');
                        }
                }
            }
        }

		/// <summary>
		/// Gets the NumeroPedidoCIPP value.
		/// </summary>
		public string NumeroPedidoCIPP
		{
			get { return _numeroPedidoCIPP; }
		}

		/// <summary>
		/// Gets the NumeroPedidoCIV value.
		/// </summary>
		public string NumeroPedidoCIV
		{
			get { return _numeroPedidoCIV; }
		}

		/// <summary>
		/// Gets the NumeroPedidoOutros value.
		/// </summary>
		public int NumeroPedidoOutros
		{
			get { return _numeroPedidoOutros; }
		}		
		
		/// <summary>
		/// Gets the NumeroOrcamento value.
		/// </summary>
		public string NumeroOrcamento
		{
			get
            {
                // Fixed-width text pattern used by most string getters: values longer than the
                // width are cut to their first characters, and shorter ones are padded with
                // trailing spaces. With width 6, "12345678" gives "123456", "12" gives "12" plus
                // four spaces, and empty gives six spaces.
                if (_numeroOrcamento.Length > 6)
                    return _numeroOrcamento.Substring(0, 6);

                return _numeroOrcamento.PadRight(6, ' '); 
            }
		}
        
        /// <summary>
        /// Gets the DataOrcamento value.
        /// </summary>
        public string DataOrcamento
        {
            // A set date gives 8 digits: two for the day, two for the month, four for the year.
            get { return _dataOrcamento.ToString("ddMMyyyy"); }
        }

		/// <summary>
		/// Gets the DataFechamentoOrcamento value.
		/// </summary>
		public string DataFechamentoOrcamento
		{
            // Stored as plain text, not a SmartDate. It is padded to 8 characters but not cut, so
            // a longer value passes through at its full length.
            get { return _dataFechamentoOrcamento.PadRight(8, ' '); }
		}

		/// <summary>
		/// Gets the CodDepartamento value.
		/// </summary>
		public string CodDepartamento
		{
			get
			{
                // Same cut-or-pad rule as NumeroOrcamento, with a width of 20.
                if (_codDepartamento.Length > 20)
                    return _codDepartamento.Substring(0, 20);

                return _codDepartamento.PadRight(20, ' '); 
			}
		}
        
        /// <summary>
        /// Gets the DataPedido value.
        /// </summary>
        public string DataPedido
        {
            get { return _dataPedido.ToString("ddMMyyyy"); }
        }

		/// <summary>
		/// Gets a TipoContratante value.
		/// </summary>
		public string TipoContratante
		{
            get
            {
                // The result comes only from how long the contratante document renders under the
                // 14-character mask. The loaded _tipoContratante field is not consulted. A
                // rendered length of exactly 14 gives "Fisica" plus two spaces, and any other
                // length gives "Juridica". Both results are exactly 8 characters.
                if (MaskedString.RenderMask(_cpfCnpjContratante, "###.###.###-##").Length == 14)
                    return "Fisica".PadRight(8, ' ');
                else
                    return "Juridica".PadRight(8, ' ');
            }
		}

		/// <summary>
		/// Gets the CpfCnpjContratante value.
		/// </summary>
		public string CpfCnpjContratante
		{
			get
            {
                // RenderMask is given both masks, and its output is padded to 18 characters but
                // never cut. A rendering shorter than 18, such as a 14-character one, ends in
                // trailing spaces.
                return MaskedString.RenderMask(_cpfCnpjContratante, "##.###.###/####-##", "###.###.###-##").PadRight(18, ' '); 
            }
		}

		/// <summary>
		/// Gets the CodVendedor value.
		/// </summary>
		public string CodVendedor
		{
			get 
			{
                // Same cut-or-pad rule as the other code fields, with a width of 3.
                if (_codVendedor.Length > 3)
                    return _codVendedor.Substring(0, 3);

                return _codVendedor.PadRight(3, ' '); 
			}
		}

		/// <summary>
		/// Gets the ComissaoVendedor value.
		/// </summary>
		public string ComissaoVendedor
		{
            // Decimal-to-field rule shared by every money, percentage and weight getter. The
            // current culture's ToString runs first, then any comma is removed, then zeros are
            // added on the left up to 14 characters. Under a comma-decimal culture, 12.50m becomes
            // "12,50", then "1250", then "00000000001250". A culture that uses a point keeps the
            // point. Results longer than 14 characters are not shortened.
            get { return _comissaoVendedor.ToString().Replace(",", "").PadLeft(14, '0'); }
		}
        
        /// <summary>
        /// Gets the DataEntrega value.
        /// </summary>
        public string DataEntrega
        {
            // Same ddMMyyyy text as DataOrcamento, taken from the delivery date loaded in
            // FetchObject.
            get { return _dataEntrega.ToString("ddMMyyyy"); }
        }

		/// <summary>
		/// Gets the CodViaTransporte value.
		/// </summary>
		public string CodViaTransporte
		{
			get 
			{
                if (_codViaTransporte.Length > 3)
                    return _codViaTransporte.Substring(0, 3);

                return _codViaTransporte.PadRight(3, ' '); 
			}
		}

		/// <summary>
		/// Gets the CodTransportadora value.
		/// </summary>
		public string CodTransportadora
		{
			get 
			{
                // Same cut-or-pad rule, with a width of 4.
                if (_codTransportadora.Length > 4)
                    return _codTransportadora.Substring(0, 4);

                return _codTransportadora.PadRight(4, ' '); 
			}
		}

		/// <summary>
		/// Gets the CodRedespacho value.
		/// </summary>
		public string CodRedespacho
		{
			get
			{
                if (_codRedespacho.Length > 4)
                    return _codRedespacho.Substring(0, 4);

                return _codRedespacho.PadRight(4, ' '); 
			}
		}

		/// <summary>
		/// Gets the DescRedespachante value.
		/// </summary>
		public string DescRedespachante
		{
			get
			{
                // Same cut-or-pad rule, with a width of 30.
                if (_descRedespachante.Length > 30)
                    return _descRedespachante.Substring(0, 30);

                return _descRedespachante.PadRight(30, ' '); 
			}
		}

		/// <summary>
		/// Gets the PlacaRedespachante value.
		/// </summary>
		public string PlacaRedespachante
		{
			get
			{
                // Same cut-or-pad rule, with a width of 8.
                if (_placaRedespachante.Length > 8)
                    return _placaRedespachante.Substring(0, 8);

                return _placaRedespachante.PadRight(8, ' '); 
			}
		}

		/// <summary>
		/// Gets the UFPlacaRedescpachante value.
		/// </summary>
		public string UFPlacaRedescpachante
		{
			get
			{
                // Same cut-or-pad rule, with a width of 2.
                if (_ufplacaRedescpachante.Length > 2)
                    return _ufplacaRedescpachante.Substring(0, 2);

                return _ufplacaRedescpachante.PadRight(2, ' '); 
			}
		}

		/// <summary>
		/// Gets the ObservacaoPedido value.
		/// </summary>
		public string ObservacaoPedido
		{
			get
			{
                if (_observacaoPedido.Length > 20)
                    return _observacaoPedido.Substring(0, 20);

                return _observacaoPedido.PadRight(20, ' '); 
			}
		}

		/// <summary>
		/// Gets the Fechamento value.
		/// </summary>
		public string Fechamento
		{
			// PadRight(1) only turns an empty value into a single space. A value of more than one
			// character is returned whole, not cut to one.
			get { return _fechamento.PadRight(1, ' '); }
		}

		/// <summary>
		/// Gets the ExportarFinanceiro value.
		/// </summary>
		public string ExportarFinanceiro
		{
			get { return _exportarFinanceiro.PadRight(1, ' '); }
		}

		/// <summary>
		/// Gets the TotalProduto value.
		/// </summary>
		public string TotalProduto
		{
			// The decimal's scale carries through, because decimal.ToString keeps trailing zeros.
			// Under a comma culture, 12.5m gives "125" while 12.50m gives "1250", so the implied
			// number of decimal places depends on how the value was stored.
			get { return _totalProduto.ToString().Replace(",", "").PadLeft(14, '0'); }
		}

		/// <summary>
		/// Gets the TotalIPI value.
		/// </summary>
		public string TotalIPI
		{
			get { return _totalIPI.ToString().Replace(",", "").PadLeft(14, '0'); }
		}

		/// <summary>
		/// Gets the TotalICMS value.
		/// </summary>
		public string TotalICMS
		{
			get { return _totalICMS.ToString().Replace(",", "").PadLeft(14, '0'); }
		}

		/// <summary>
		/// Gets the TotalServico value.
		/// </summary>
		public string TotalServico
		{
			get { return _totalServico.ToString().Replace(",", "").PadLeft(14, '0'); }
		}

		/// <summary>
		/// Gets the TotalComissao value.
		/// </summary>
		public string TotalComissao
		{
			get { return _totalComissao.ToString().Replace(",", "").PadLeft(14, '0'); }
		}

		/// <summary>
		/// Gets the TotalPedido value.
		/// </summary>
		public string TotalPedido
		{
			get { return _totalPedido.ToString().Replace(",", "").PadLeft(14, '0'); }
		}

		/// <summary>
		/// Gets the CodCondPag value.
		/// </summary>
		public string CodCondPag
		{
			get
			{
                // Same cut-or-pad rule, with a width of 3.
                if (_codCondPag.Length > 3)
                    return _codCondPag.Substring(0, 3);

                return _codCondPag.PadRight(3, ' '); 
			}
		}

		/// <summary>
		/// Gets the Observacao1 value.
		/// </summary>
		public string Observacao1
		{
			get
            {
                if (_observacao1.Length > 60)
                {
                    // Reading this property has a side effect. When the text is over 60
                    // characters and no Observacao2 was loaded, it fills Observacao2 with
                    // characters 60 to 119 of Observacao1. A loaded Observacao2 is kept. The order
                    // of reads matters: read Observacao1 before Observacao2, or the overflow is
                    // missed. Anything past 120 characters is dropped.
                    if (_observacao2.Length == 0)
                        _observacao2 = _observacao1.Substring(60, Math.Min(60, _observacao1.Length - 60));
                    // Only the first 60 characters go in this field. The rest is moved into
                    // Observacao2 only when that field was empty.
                    return _observacao1.Substring(0, 60);
                }
                
                // Text of 60 characters or fewer is padded with spaces to exactly 60. No overflow
                // is moved in this case.
                return _observacao1.PadRight(60, ' '); 
            }
		}

		/// <summary>
		/// Gets the Observacao2 value.
		/// </summary>
		public string Observacao2
		{
			get
            {
                // Overflow past 60 characters here is copied into _observacao3. This can include
                // text that Observacao1 just moved in, but only when that moved text is itself
                // longer than 60, which a 60-character slice never is.
                if (_observacao2.Length > 60)
                {
                    // Replaces whatever FetchObject loaded for Observacao3, without checking
                    // whether it was empty. Characters 60 to 119 are taken, and anything beyond is
                    // dropped. For a 130-character value, Substring(60, 60) is kept and the last
                    // 10 characters are lost.
                    _observacao3 = _observacao2.Substring(60, Math.Min(60, _observacao2.Length - 60));
                    // Only the first 60 characters are returned. The overflow reaches the output
                    // only if Observacao3 is read after this getter.
                    return _observacao2.Substring(0, 60);
                }
                
                // Padded with spaces to 60. If Observacao1 was read first and moved text here,
                // that moved text is what gets padded.
                return _observacao2.PadRight(60, ' '); 
            }
		}

		/// <summary>
		/// Gets the CodListaPreco value.
		/// </summary>
		public string CodListaPreco
		{
			get
			{
                if (_codListaPreco.Length > 4)
                    return _codListaPreco.Substring(0, 4);

                return _codListaPreco.PadRight(4, ' '); 
			}
		}

		/// <summary>
		/// Gets the CodBanco value.
		/// </summary>
		public string CodBanco
		{
			get
			{
                if (_codBanco.Length > 4)
                    return _codBanco.Substring(0, 4);

                return _codBanco.PadRight(4, ' '); 
			}
		}

		/// <summary>
		/// Gets the CodTipoCobranca value.
		/// </summary>
		public string CodTipoCobranca
		{
			get
			{
                if (_codTipoCobranca.Length > 3)
                    return _codTipoCobranca.Substring(0, 3);

                return _codTipoCobranca.PadRight(3, ' '); 
			}
		}

		/// <summary>
		/// Gets the CodCentroCusto value.
		/// </summary>
		public string CodCentroCusto
		{
			get
			{
                if (_codCentroCusto.Length > 10)
                    return _codCentroCusto.Substring(0, 10);

                return _codCentroCusto.PadRight(10, ' '); 
			}
		}

		/// <summary>
		/// Gets the ValorDesconto value.
		/// </summary>
		public string ValorDesconto
		{
			get { return _valorDesconto.ToString().Replace(",", "").PadLeft(14, '0'); }
		}

		/// <summary>
		/// Gets the TotalPeso value.
		/// </summary>
		public string TotalPeso
		{
			get { return _totalPeso.ToString().Replace(",", "").PadLeft(14, '0'); }
		}

		/// <summary>
		/// Gets the TotalComissaoIPI value.
		/// </summary>
		public string TotalComissaoIPI
		{
			get { return _totalComissaoIPI.ToString().Replace(",", "").PadLeft(14, '0'); }
		}	

		/// <summary>
		/// Gets the Observacao3 value.
		/// </summary>
		public string Observacao3
		{
			get
            {
                // Reflects text moved in by the Observacao2 getter only when Observacao2 was read
                // before this property. Otherwise it shows the loaded value, cut or padded to 60.
                if (_observacao3.Length > 60)
                    return _observacao3.Substring(0, 60);

                return _observacao3.PadRight(60, ' '); 
            }
		}

		/// <summary>
		/// Gets the Observacao4 value.
		/// </summary>
		public string Observacao4
		{
			get
            {
                // Observacao4 to Observacao8 never receive moved text. Each only cuts or pads its
                // own loaded value to 60.
                if (_observacao4.Length > 60)
                    return _observacao4.Substring(0, 60);

                return _observacao4.PadRight(60, ' '); 
            }
		}

		/// <summary>
		/// Gets the Observacao5 value.
		/// </summary>
		public string Observacao5
		{
			get
            {
                if (_observacao5.Length > 60)
                    return _observacao5.Substring(0, 60);

                return _observacao5.PadRight(60, ' '); 
            }
		}

		/// <summary>
		/// Gets the Observacao6 value.
		/// </summary>
		public string Observacao6
		{
			get
            {
                if (_observacao6.Length > 60)
                    return _observacao6.Substring(0, 60);

                return _observacao6.PadRight(60, ' '); 
            }
		}

		/// <summary>
		/// Gets the Observacao7 value.
		/// </summary>
		public string Observacao7
		{
			get
            {
                if (_observacao7.Length > 60)
                    return _observacao7.Substring(0, 60);

                return _observacao7.PadRight(60, ' '); 
            }
		}

		/// <summary>
		/// Gets the Observacao8 value.
		/// </summary>
		public string Observacao8
		{
			get
            {
                if (_observacao8.Length > 60)
                    return _observacao8.Substring(0, 60);

                return _observacao8.PadRight(60, ' '); 
            }
		}

		/// <summary>
		/// Gets the RazaoSocialCliente value.
		/// </summary>
		public string RazaoSocialCliente
		{
			get
			{
                // Same cut-or-pad rule, with a width of 50.
                if (_razaoSocialCliente.Length > 50)
                    return _razaoSocialCliente.Substring(0, 50);

                return _razaoSocialCliente.PadRight(50, ' '); 
			}
		}        

		/// <summary>
		/// Gets the LogradouroCobranca value.
		/// </summary>
		public string LogradouroCobranca
		{
			// Returned raw, with no padding or cutting, unlike the fixed-width fields.
			// EnderecoCobranca builds the padded billing address from this value.
			get { return _logradouroCobranca; }
		}

		/// <summary>
		/// Gets the NumeroCobranca value.
		/// </summary>
		public string NumeroCobranca
		{
			get { return _numeroCobranca; }
		}

		/// <summary>
		/// Gets the EnderecoEntrega value.
		/// </summary>
		public string EnderecoEntrega
		{
			get
            {
                // The delivery address is built from the street and number fields. The separate
                // EnderecoEntrega column loaded in FetchObject is not read here.
                if (_logradouroEntrega.Length > 0)
                {
                    // Street and number are joined as "street - number", padded to 50, then cut to
                    // 50. A street "Rua A" with number "10" gives "Rua A - 10" followed by 40
                    // spaces. With an empty number the result still ends in " - " before the
                    // padding.
                    string endereco = string.Format("{0} - {1}", _logradouroEntrega, _numeroEntrega).PadRight(50, ' ');

                    if (endereco.Length > 50)
                        return endereco.Substring(0, 50);
                    else
                        return endereco;

                }
                else
                    return _logradouroEntrega.PadRight(50, ' '); 
            }
		}

		/// <summary>
		/// Gets the CidadeEntrega value.
		/// </summary>
		public string CidadeEntrega
		{
			get
			{
                if (_cidadeEntrega.Length > 30)
                    return _cidadeEntrega.Substring(0, 30);

                return _cidadeEntrega.PadRight(30, ' '); 
			}
		}

		/// <summary>
		/// Gets the UFEntrega value.
		/// </summary>
		public string UFEntrega
		{
			get
			{
                if (_ufentrega.Length > 2)
                    return _ufentrega.Substring(0, 2);

                return _ufentrega.PadRight(2, ' '); 
			}
		}

		/// <summary>
		/// Gets the CEPEntrega value.
		/// </summary>
		public string CEPEntrega
		{
			get
			{
                // Same cut-or-pad rule, with a width of 9.
                if (_cepentrega.Length > 9)
                    return _cepentrega.Substring(0, 9);

                return _cepentrega.PadRight(9, ' '); 
			}
		}

		/// <summary>
		/// Gets the BairroEntrega value.
		/// </summary>
		public string BairroEntrega
		{
			get
			{
                if (_bairroEntrega.Length > 30)
                    return _bairroEntrega.Substring(0, 30);

                return _bairroEntrega.PadRight(30, ' '); 
			}
		}

		/// <summary>
		/// Gets the LogradouroEntrega value.
		/// </summary>
		public string LogradouroEntrega
		{
			// Raw value, unpadded, and also the input EnderecoEntrega tests and formats.
			get { return _logradouroEntrega; }
		}

		/// <summary>
		/// Gets the NumeroEntrega value.
		/// </summary>
		public string NumeroEntrega
		{
			get { return _numeroEntrega; }
		}

		/// <summary>
		/// Gets the EnderecoCobranca value.
		/// </summary>
		public string EnderecoCobranca
		{
			get
            {
                // Same build as EnderecoEntrega, using the billing street and number. The loaded
                // EnderecoCobranca column is not used. The result is always exactly 50 characters.
                if (_logradouroCobranca.Length > 0)
                {
                    string endereco = string.Format("{0} - {1}", _logradouroCobranca, _numeroCobranca).PadRight(50, ' ');

                    if (endereco.Length > 50)
                        return endereco.Substring(0, 50);
                    else
                        return endereco;

                }
                else
                    return _logradouroCobranca.PadRight(50, ' '); 
            }
		}

		/// <summary>
		/// Gets the MunicipioCobranca value.
		/// </summary>
		public string MunicipioCobranca
		{
			get
			{
                // Same cut-or-pad rule, with a width of 30.
                if (_municipioCobranca.Length > 30)
                    return _municipioCobranca.Substring(0, 30);

                return _municipioCobranca.PadRight(30, ' '); 
			}
		}

		/// <summary>
		/// Gets the UFCobranca value.
		/// </summary>
		public string UFCobranca
		{
			get
			{
                if (_ufcobranca.Length > 2)
                    return _ufcobranca.Substring(0, 2);

                return _ufcobranca.PadRight(2, ' '); 
			}
		}

		/// <summary>
		/// Gets the CEPCobranca value.
		/// </summary>
		public string CEPCobranca
		{
			get
			{
                if (_cepcobranca.Length > 9)
                    return _cepcobranca.Substring(0, 9);

                return _cepcobranca.PadRight(9, ' '); 
			}
		}

		/// <summary>
		/// Gets the BairroCobranca value.
		/// </summary>
		public string BairroCobranca
		{
			get
			{
                if (_bairroCobranca.Length > 30)
                    return _bairroCobranca.Substring(0, 30);

                return _bairroCobranca.PadRight(30, ' '); 
			}
		}

		/// <summary>
		/// Gets the ICMSIPI value.
		/// </summary>
		public string ICMSIPI
		{
			get
			{
                // Same cut-or-pad rule, with a width of 10.
                if (_icmsipi.Length > 10)
                    return _icmsipi.Substring(0, 10);

                return _icmsipi.PadRight(10, ' '); 
			}
		}

		/// <summary>
		/// Gets the NomeContato value.
		/// </summary>
		public string NomeContato
		{
			get
			{
                if (_nomeContato.Length > 30)
                    return _nomeContato.Substring(0, 30);

                return _nomeContato.PadRight(30, ' '); 
			}
		}

		/// <summary>
		/// Gets the Frete value.
		/// </summary>
		public string Frete
		{
			get
			{
                if (_frete.Length > 10)
                    return _frete.Substring(0, 10);

                return _frete.PadRight(10, ' '); 
			}
		}

		/// <summary>
		/// Gets the FreteConta value.
		/// </summary>
		public string FreteConta
		{
			get
			{
                if (_freteConta.Length > 10)
                    return _freteConta.Substring(0, 10);

                return _freteConta.PadRight(10, ' '); 
			}
		}

		/// <summary>
		/// Gets the PercentualFrete value.
		/// </summary>
		public string PercentualFrete
		{
			// Same 14-character decimal rule. Under a comma culture, 2.5m gives "25", then
			// "00000000000025", so the field carries no marker for where the decimal point was.
			get { return _percentualFrete.ToString().Replace(",", "").PadLeft(14, '0'); }
		}

		/// <summary>
		/// Gets the ValorFrete value.
		/// </summary>
		public string ValorFrete
		{
			get { return _valorFrete.ToString().Replace(",", "").PadLeft(14, '0'); }
		}

		/// <summary>
		/// Gets the SomarFrete value.
		/// </summary>
		public string SomarFrete
		{
			get
			{
                if (_somarFrete.Length > 10)
                    return _somarFrete.Substring(0, 10);

                return _somarFrete.PadRight(10, ' '); 
			}
		}

		/// <summary>
		/// Gets the SomarSeguroFrete value.
		/// </summary>
		public string SomarSeguroFrete
		{
			get
			{
                if (_somarSeguroFrete.Length > 10)
                    return _somarSeguroFrete.Substring(0, 10);

                return _somarSeguroFrete.PadRight(10, ' '); 
			}
		}

		/// <summary>
		/// Gets the ValorSeguroFrete value.
		/// </summary>
		public string ValorSeguroFrete
		{
			get { return _valorSeguroFrete.ToString().Replace(",", "").PadLeft(14, '0'); }
		}

		/// <summary>
		/// Gets the TipoFrete value.
		/// </summary>
		public string TipoFrete
		{
			// Like Fechamento, this only guarantees a minimum of one character and does not cut
			// longer values.
			get { return _tipoFrete.PadRight(1, ' '); }
		}

		/// <summary>
		/// Gets the PlacaVeiculoTransportadora value.
		/// </summary>
		public string PlacaVeiculoTransportadora
		{
			get
			{
                if (_placaVeiculoTransportadora.Length > 8)
                    return _placaVeiculoTransportadora.Substring(0, 8);

                return _placaVeiculoTransportadora.PadRight(8, ' '); 
			}
		}

		/// <summary>
		/// Gets the UFPlacaVeiculoTransportadora value.
		/// </summary>
		public string UFPlacaVeiculoTransportadora
		{
			get
			{
                if (_ufplacaVeiculoTransportadora.Length > 2)
                    return _ufplacaVeiculoTransportadora.Substring(0, 2);

                return _ufplacaVeiculoTransportadora.PadRight(2, ' '); 
			}
		}

		/// <summary>
		/// Gets the PlacaCarretaTransportadora value.
		/// </summary>
		public string PlacaCarretaTransportadora
		{
			get
			{
                if (_placaCarretaTransportadora.Length > 8)
                    return _placaCarretaTransportadora.Substring(0, 8);

                return _placaCarretaTransportadora.PadRight(8, ' '); 
			}
		}

		/// <summary>
		/// Gets the UFPlacaCarretaTransportadora value.
		/// </summary>
		public string UFPlacaCarretaTransportadora
		{
			get
			{
                if (_ufplacaCarretaTransportadora.Length > 2)
                    return _ufplacaCarretaTransportadora.Substring(0, 2);

                return _ufplacaCarretaTransportadora.PadRight(2, ' '); 
			}
		}

		/// <summary>
		/// Gets the PlacaTreminhaoTransportadora value.
		/// </summary>
		public string PlacaTreminhaoTransportadora
		{
			get
			{
                if (_placaTreminhaoTransportadora.Length > 8)
                    return _placaTreminhaoTransportadora.Substring(0, 8);

                return _placaTreminhaoTransportadora.PadRight(8, ' '); 
			}
		}

		/// <summary>
		/// Gets the UFPlacaTreminhaoTransportadora value.
		/// </summary>
		public string UFPlacaTreminhaoTransportadora
		{
			get
			{
                if (_ufplacaTreminhaoTransportadora.Length > 2)
                    return _ufplacaTreminhaoTransportadora.Substring(0, 2);

                return _ufplacaTreminhaoTransportadora.PadRight(2, ' '); 
			}
		}

		/// <summary>
		/// Gets the CodMotorista value.
		/// </summary>
		public string CodMotorista
		{
			get
			{
                // Same cut-or-pad rule, with a width of 3.
                if (_codMotorista.Length > 3)
                    return _codMotorista.Substring(0, 3);

                return _codMotorista.PadRight(3, ' '); 
			}
		}

		/// <summary>
		/// Gets the ValorComissao value.
		/// </summary>
		public string ValorComissao
		{
			get { return _valorComissao.ToString().Replace(",", "").PadLeft(14, '0'); }
		}

		/// <summary>
		/// Gets the PercentualDesconto value.
		/// </summary>
		public string PercentualDesconto
		{
			get { return _percentualDesconto.ToString().Replace(",", "").PadLeft(14, '0'); }
		}

		/// <summary>
		/// Gets the TipoDesconto value.
		/// </summary>
		public string TipoDesconto
		{
			get { return _tipoDesconto.PadRight(1, ' '); }
		}

		/// <summary>
		/// Gets the AlterarDados value.
		/// </summary>
		public string AlterarDados
		{
			// Minimum one character, with no cutting.
			get { return _alterarDados.PadRight(1, ' '); }
		}

		/// <summary>
		/// Gets the NumeroNotaFiscal value.
		/// </summary>
		public int NumeroNotaFiscal
		{
			// Returned as the loaded integer, with no fixed-width formatting.
			get { return _numeroNotaFiscal; }
		}

		/// <summary>
		/// Gets the SerieNotaFiscal value.
		/// </summary>
		public string SerieNotaFiscal
		{
			// Returned raw, with no padding or cutting.
			get { return _serieNotaFiscal; }
		}      

		/// <summary>
		/// Returns the value of the Id property of the given
		/// child data. This allows Shared methods in the base class
        /// to manipulate child objects in a generic way.
		/// </summary>
		protected override object GetIdValue()
		{
			// The id is the formatted NumeroPedido, so it depends on TipoServico. After
			// AlteraNumeroPedidoCIV runs, the id returned here changes to the new padded CIV
			// number.
			return this.NumeroPedido;
		}

		#endregion

		#region Factory Methods

        /// <summary>
        /// The only way to create an instance. It is internal, so only code in this assembly can
        /// build one, and the reader must already be on the row to load.
        /// </summary>
        internal static FatuMaticPedidosViewChildInfo Get(SafeDataReader dr)
        {
            return new FatuMaticPedidosViewChildInfo(dr);
        }

        /// <summary>
        /// Private, so construction always goes through Get and always fully loads the object from
        /// the reader.
        /// </summary>
        private FatuMaticPedidosViewChildInfo(SafeDataReader dr)
        {
          Fetch(dr);
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Column values are loaded before FetchChildren runs. FetchChildren reads nothing at
        /// present.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            FetchChildren(dr);
        }


        /// <summary>
        /// Loads all cloneable related properties
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // Every field is loaded inside one try block. A failure on any column, such as a name
            // the reader does not have, stops the load at that column and surfaces as a single
            // DataReaderException.
            try
            {
                // SafeDataReader returns defaults instead of DBNull, such as an empty string or
                // zero, so the getters never see null from these reads.
                _informe = dr.GetString("Informe");
                _tipoServico = dr.GetString("TipoServico");
                _numeroPedidoCIPP = dr.GetString("NumeroPedidoCIPP");
                _numeroPedidoCIV = dr.GetString("NumeroPedidoCIV");
                _numeroPedidoOutros = dr.GetInt32("NumeroPedidoOutros");
                _numeroOrcamento = dr.GetString("NumeroOrcamento");
                // The field's own EmptyIsMin flag is passed in, so a null database date becomes an
                // empty SmartDate treated as the minimum.
                _dataOrcamento = dr.GetSmartDate("DataOrcamento", _dataOrcamento.EmptyIsMin);
                _dataFechamentoOrcamento = dr.GetString("DataFechamentoOrcamento");
                _codDepartamento = dr.GetString("CodDepartamento");
                _dataPedido = dr.GetSmartDate("DataPedido", _dataPedido.EmptyIsMin);
                _tipoContratante = dr.GetString("TipoContratante");
                _cpfCnpjContratante = dr.GetString("CpfCnpjContratante");
                _codVendedor = dr.GetString("CodVendedor");
                _comissaoVendedor = dr.GetInt32("ComissaoVendedor");
                _dataEntrega = dr.GetSmartDate("DataEntrega", _dataEntrega.EmptyIsMin);
                _codViaTransporte = dr.GetString("CodViaTransporte");
                _codTransportadora = dr.GetString("CodTransportadora");
                _codRedespacho = dr.GetString("CodRedespacho");
                _descRedespachante = dr.GetString("DescRedespachante");
                _placaRedespachante = dr.GetString("PlacaRedespachante");
                _ufplacaRedescpachante = dr.GetString("UFPlacaRedescpachante");
                _observacaoPedido = dr.GetString("ObservacaoPedido");
                // The source column is "Fechado", while the field and property are named
                // Fechamento.
                _fechamento = dr.GetString("Fechado");
                _exportarFinanceiro = dr.GetString("ExportarFinanceiro");
                _totalProduto = dr.GetDecimal("TotalProduto");
                _totalIPI = dr.GetDecimal("TotalIPI");
                _totalICMS = dr.GetDecimal("TotalICMS");
                _totalServico = dr.GetDecimal("TotalServico");
                _totalComissao = dr.GetDecimal("TotalComissao");
                _totalPedido = dr.GetDecimal("TotalPedido");
                _codCondPag = dr.GetString("CodCondPag");
                // The observation fields are stored here exactly as read. Splitting and moving
                // text over 60 characters happens later, in the Observacao1 and Observacao2
                // getters.
                _observacao1 = dr.GetString("Observacao1");
                _observacao2 = dr.GetString("Observacao2");
                _codListaPreco = dr.GetString("CodListaPreco");
                _codBanco = dr.GetString("CodBanco");
                _codTipoCobranca = dr.GetString("CodTipoCobranca");
                _codCentroCusto = dr.GetString("CodCentroCusto");
                _valorDesconto = dr.GetDecimal("ValorDesconto");
                _totalPeso = dr.GetDecimal("TotalPeso");
                _totalComissaoIPI = dr.GetDecimal("TotalComissaoIPI");
                _observacao3 = dr.GetString("Observacao3");
                _observacao4 = dr.GetString("Observacao4");
                _observacao5 = dr.GetString("Observacao5");
                _observacao6 = dr.GetString("Observacao6");
                _observacao7 = dr.GetString("Observacao7");
                _observacao8 = dr.GetString("Observacao8");
                _razaoSocialCliente = dr.GetString("RazaoSocialCliente");
                _logradouroCobranca = dr.GetString("LogradouroCobranca");
                _numeroCobranca = dr.GetString("NumeroCobranca");
                _enderecoEntrega = dr.GetString("EnderecoEntrega");
                _cidadeEntrega = dr.GetString("CidadeEntrega");
                _ufentrega = dr.GetString("UFEntrega");
                _cepentrega = dr.GetString("CEPEntrega");
                _bairroEntrega = dr.GetString("BairroEntrega");
                // The street and number columns are loaded here. EnderecoEntrega formats them
                // together on demand.
                _logradouroEntrega = dr.GetString("LogradouroEntrega");
                _numeroEntrega = dr.GetString("NumeroEntrega");
                _enderecoCobranca = dr.GetString("EnderecoCobranca");
                _municipioCobranca = dr.GetString("MunicipioCobranca");
                _ufcobranca = dr.GetString("UFCobranca");
                _cepcobranca = dr.GetString("CEPCobranca");
                _bairroCobranca = dr.GetString("BairroCobranca");
                _icmsipi = dr.GetString("ICMSIPI");
                _nomeContato = dr.GetString("NomeContato");
                _frete = dr.GetString("Frete");
                _freteConta = dr.GetString("FreteConta");
                _percentualFrete = dr.GetDecimal("PercentualFrete");
                _valorFrete = dr.GetDecimal("ValorFrete");
                _somarFrete = dr.GetString("SomarFrete");
                _somarSeguroFrete = dr.GetString("SomarSeguroFrete");
                _valorSeguroFrete = dr.GetDecimal("ValorSeguroFrete");
                _tipoFrete = dr.GetString("TipoFrete");
                _placaVeiculoTransportadora = dr.GetString("PlacaVeiculoTransportadora");
                _ufplacaVeiculoTransportadora = dr.GetString("UFPlacaVeiculoTransportadora");
                _placaCarretaTransportadora = dr.GetString("PlacaCarretaTransportadora");
                _ufplacaCarretaTransportadora = dr.GetString("UFPlacaCarretaTransportadora");
                _placaTreminhaoTransportadora = dr.GetString("PlacaTreminhaoTransportadora");
                _ufplacaTreminhaoTransportadora = dr.GetString("UFPlacaTreminhaoTransportadora");
                _codMotorista = dr.GetString("CodMotorista");
                _valorComissao = dr.GetDecimal("ValorComissao");
                _percentualDesconto = dr.GetDecimal("PercentualDesconto");
                _tipoDesconto = dr.GetString("TipoDesconto");
                _alterarDados = dr.GetString("AlterarDados");
                _numeroNotaFiscal = dr.GetInt32("NumeroNotaFiscal");
                _serieNotaFiscal = dr.GetString("SerieNotaFiscal");
            }
            catch (Exception ex)
            {
                // The original exception is passed into DataReaderException, so the first failing
                // read is kept for the caller.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
            
        }

        #endregion

        /// <summary>
        /// Overwrites only the CIPP number. TipoServico, NumeroPedido and the id from GetIdValue
        /// stay as they were.
        /// </summary>
        public void AlteraNumeroPedidoCIPP(string numeroCipp)
        {
            _numeroPedidoCIPP = numeroCipp;
        }

        /// <summary>
        /// Sets the CIV number and forces TipoServico to "CIV" together. From then on NumeroPedido
        /// and GetIdValue return this number padded to 6, or the Outros number if an empty string
        /// is passed.
        /// </summary>
        public void AlteraNumeroPedidoCIV(string numeroCiv)
        {
            _numeroPedidoCIV = numeroCiv;
            // Done after the assignment. Any TipoServico loaded earlier is replaced, so the
            // default branch of NumeroPedido is no longer reachable for this instance.
            _tipoServico = "CIV";
        }
	}
}
