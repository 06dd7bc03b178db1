using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Csla;
using CoreLibrary;
using Csla.Validation;

namespace SIVPP.Library.IntegracaoNotasFiscais
{
    /// <summary>
    /// Parâmetros de pesquisa de ItemPedido
    /// </summary>
    [Serializable()]
    public class FatuMaticItemPedidoPesquisa : Csla.Core.BusinessBase, OtimizaCsla.ISearchBase
    {
        #region Atributos

        private string _filter = string.Empty;
        private string _informe = string.Empty;
        private string _tipoServico = string.Empty;
        private string _numeroPedidoCIPP = string.Empty;
        private string _numeroPedidoCIV = string.Empty;
        private string _numeroPedidoOutros = string.Empty;
        private string _numeroOrcamento = string.Empty;
        private string _codDepartamento = string.Empty;
        private string _codProduto = string.Empty;
        private string _possuiComplemento = string.Empty;
        private string _itemNumero = string.Empty;
        private string _quantItem = string.Empty;
        private string _dataEntregaDe = string.Empty;
        private string _dataEntregaAte = string.Empty;
        private string _quantItemBaixada = string.Empty;
        private string _unidadeMedida = string.Empty;
        private string _descProduto = string.Empty;
        private string _valorProduto = string.Empty;
        private string _valorDesconto = string.Empty;
        private string _valorTotal = string.Empty;
        private string _iPIPercent = string.Empty;
        private string _valorIPI = string.Empty;
        private string _iCMSPercent = string.Empty;
        private string _reducaoICMS = string.Empty;
        private string _substTributria = string.Empty;
        private string _valorICMS = string.Empty;
        private string _codTributacao = string.Empty;
        private string _codClassFiscal = string.Empty;
        private string _situacaoTrib1 = string.Empty;
        private string _situacaoTrib2 = string.Empty;
        private string _fechado = string.Empty;
        private string _percentComissao = string.Empty;
        private string _valorComissao = string.Empty;
        private string _dataVendaDe = string.Empty;
        private string _dataVendaAte = string.Empty;
        private string _complemento1 = string.Empty;
        private string _complemento2 = string.Empty;
        private string _complemento3 = string.Empty;
        private string _complemento4 = string.Empty;
        private string _complemento5 = string.Empty;
        private string _complemento6 = string.Empty;
        private string _complemento7 = string.Empty;
        private string _complemento8 = string.Empty;
        private string _complemento9 = string.Empty;
        private string _complemento10 = string.Empty;
        private string _complemento11 = string.Empty;
        private string _complemento12 = string.Empty;
        private string _complemento13 = string.Empty;
        private string _complemento14 = string.Empty;
        private string _complemento15 = string.Empty;
        private string _comissaoValor = string.Empty;
        private string _alterarDados = string.Empty;
        private string _placa = string.Empty;
        private string _dataVencimentoDe = string.Empty;
        private string _dataVencimentoAte = string.Empty;
        private Guid _principal_ContatosContratanteId = Guid.Empty;
        private string _notaFiscalCancelada = string.Empty;
        private string _genericFilter = string.Empty;
        #endregion Atributos

        #region Propriedades

        /// <summary>
        /// Filtro gerado pelo Formulário de Pesquisa de ItemPedido
        /// </summary>
        public string Filter
        {
            // This returns the expression from the most recent GetFilter call only. Setting
            // criteria afterwards does not update it until GetFilter runs again.
            get { return _filter; }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Informe do ItemPedido
        /// </summary>
        public string Informe
        {
            get { return _informe; }
            set
            {
                // Null is turned into an empty string. This keeps the field non-null, so Equals
                // below and the IsNullOrEmpty checks in GetFilter never meet null. Assigning null
                // and assigning "" count as the same value.
                if (value == null)
                    value = string.Empty;
                // CSLA is told of a change only when the value really differs. Assigning the same
                // text again does not mark the object dirty or raise PropertyChanged.
                if (!_informe.Equals(value))
                {
                    _informe = value;
                    // The name passed must match the property name exactly, because CSLA uses it
                    // for rule checks and change notifications.
                    PropertyHasChanged("Informe");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de TipoServico do ItemPedido
        /// </summary>
        public string TipoServico
        {
            get { return _tipoServico; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_tipoServico.Equals(value))
                {
                    _tipoServico = value;
                    PropertyHasChanged("TipoServico");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de NumeroPedidoCIPP do ItemPedido
        /// </summary>
        public string NumeroPedidoCIPP
        {
            get { return _numeroPedidoCIPP; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_numeroPedidoCIPP.Equals(value))
                {
                    _numeroPedidoCIPP = value;
                    PropertyHasChanged("NumeroPedidoCIPP");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de NumeroPedidoCIV do ItemPedido
        /// </summary>
        public string NumeroPedidoCIV
        {
            get { return _numeroPedidoCIV; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_numeroPedidoCIV.Equals(value))
                {
                    _numeroPedidoCIV = value;
                    PropertyHasChanged("NumeroPedidoCIV");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de NumeroPedidoOutros do ItemPedido
        /// </summary>
        public string NumeroPedidoOutros
        {
            get { return _numeroPedidoOutros; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_numeroPedidoOutros.Equals(value))
                {
                    _numeroPedidoOutros = value;
                    PropertyHasChanged("NumeroPedidoOutros");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de NumeroOrcamento do ItemPedido
        /// </summary>
        public string NumeroOrcamento
        {
            get { return _numeroOrcamento; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_numeroOrcamento.Equals(value))
                {
                    _numeroOrcamento = value;
                    PropertyHasChanged("NumeroOrcamento");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de CodDepartamento do ItemPedido
        /// </summary>
        public string CodDepartamento
        {
            get { return _codDepartamento; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_codDepartamento.Equals(value))
                {
                    _codDepartamento = value;
                    PropertyHasChanged("CodDepartamento");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de CodProduto do ItemPedido
        /// </summary>
        public string CodProduto
        {
            get { return _codProduto; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_codProduto.Equals(value))
                {
                    _codProduto = value;
                    PropertyHasChanged("CodProduto");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de PossuiComplemento do ItemPedido
        /// </summary>
        public string PossuiComplemento
        {
            get { return _possuiComplemento; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_possuiComplemento.Equals(value))
                {
                    _possuiComplemento = value;
                    PropertyHasChanged("PossuiComplemento");
                }
            }
        }
                        
        /// <summary>
        /// Parâmetro de pesquisa de ItemNumero do ItemPedido
        /// </summary>
        public string ItemNumero
        {
            get { return _itemNumero; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_itemNumero.Equals(value))
                {
                    _itemNumero = value;
                    PropertyHasChanged("ItemNumero");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de QuantItem do ItemPedido
        /// </summary>
        public string QuantItem
        {
            get { return _quantItem; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_quantItem.Equals(value))
                {
                    _quantItem = value;
                    PropertyHasChanged("QuantItem");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de DataEntrega do ItemPedido de
        /// </summary>
        public string DataEntregaDe
        {
            get { return _dataEntregaDe; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_dataEntregaDe.Equals(value))
                {
                    _dataEntregaDe = value;
                    PropertyHasChanged("DataEntregaDe");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de DataEntrega do ItemPedido até
        /// </summary>
        public string DataEntregaAte
        {
            get { return _dataEntregaAte; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_dataEntregaAte.Equals(value))
                {
                    _dataEntregaAte = value;
                    PropertyHasChanged("DataEntregaAte");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Placa do ItemPedido
        /// </summary>
        public string Placa
        {
            get { return _placa; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_placa.Equals(value))
                {
                    _placa = value;
                    PropertyHasChanged("Placa");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de QuantItemBaixada do ItemPedido
        /// </summary>
        public string QuantItemBaixada
        {
            get { return _quantItemBaixada; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_quantItemBaixada.Equals(value))
                {
                    _quantItemBaixada = value;
                    PropertyHasChanged("QuantItemBaixada");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de UnidadeMedida do ItemPedido
        /// </summary>
        public string UnidadeMedida
        {
            get { return _unidadeMedida; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_unidadeMedida.Equals(value))
                {
                    _unidadeMedida = value;
                    PropertyHasChanged("UnidadeMedida");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de DescProduto do ItemPedido
        /// </summary>
        public string DescProduto
        {
            get { return _descProduto; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_descProduto.Equals(value))
                {
                    _descProduto = value;
                    PropertyHasChanged("DescProduto");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de ValorProduto do ItemPedido
        /// </summary>
        public string ValorProduto
        {
            get { return _valorProduto; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_valorProduto.Equals(value))
                {
                    _valorProduto = value;
                    PropertyHasChanged("ValorProduto");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de ValorDesconto do ItemPedido
        /// </summary>
        public string ValorDesconto
        {
            get { return _valorDesconto; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_valorDesconto.Equals(value))
                {
                    _valorDesconto = value;
                    PropertyHasChanged("ValorDesconto");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de ValorTotal do ItemPedido
        /// </summary>
        public string ValorTotal
        {
            get { return _valorTotal; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_valorTotal.Equals(value))
                {
                    _valorTotal = value;
                    PropertyHasChanged("ValorTotal");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de IPIPercent do ItemPedido
        /// </summary>
        public string IPIPercent
        {
            get { return _iPIPercent; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_iPIPercent.Equals(value))
                {
                    _iPIPercent = value;
                    PropertyHasChanged("IPIPercent");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de ValorIPI do ItemPedido
        /// </summary>
        public string ValorIPI
        {
            get { return _valorIPI; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_valorIPI.Equals(value))
                {
                    _valorIPI = value;
                    PropertyHasChanged("ValorIPI");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de ICMSPercent do ItemPedido
        /// </summary>
        public string ICMSPercent
        {
            get { return _iCMSPercent; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_iCMSPercent.Equals(value))
                {
                    _iCMSPercent = value;
                    PropertyHasChanged("ICMSPercent");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de ReducaoICMS do ItemPedido
        /// </summary>
        public string ReducaoICMS
        {
            get { return _reducaoICMS; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_reducaoICMS.Equals(value))
                {
                    _reducaoICMS = value;
                    PropertyHasChanged("ReducaoICMS");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de SubstTributria do ItemPedido
        /// </summary>
        public string SubstTributria
        {
            get { return _substTributria; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_substTributria.Equals(value))
                {
                    _substTributria = value;
                    PropertyHasChanged("SubstTributria");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de ValorICMS do ItemPedido
        /// </summary>
        public string ValorICMS
        {
            get { return _valorICMS; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_valorICMS.Equals(value))
                {
                    _valorICMS = value;
                    PropertyHasChanged("ValorICMS");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de CodTributacao do ItemPedido
        /// </summary>
        public string CodTributacao
        {
            get { return _codTributacao; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_codTributacao.Equals(value))
                {
                    _codTributacao = value;
                    PropertyHasChanged("CodTributacao");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de CodClassFiscal do ItemPedido
        /// </summary>
        public string CodClassFiscal
        {
            get { return _codClassFiscal; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_codClassFiscal.Equals(value))
                {
                    _codClassFiscal = value;
                    PropertyHasChanged("CodClassFiscal");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de SituacaoTrib1 do ItemPedido
        /// </summary>
        public string SituacaoTrib1
        {
            get { return _situacaoTrib1; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_situacaoTrib1.Equals(value))
                {
                    _situacaoTrib1 = value;
                    PropertyHasChanged("SituacaoTrib1");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de SituacaoTrib2 do ItemPedido
        /// </summary>
        public string SituacaoTrib2
        {
            get { return _situacaoTrib2; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_situacaoTrib2.Equals(value))
                {
                    _situacaoTrib2 = value;
                    PropertyHasChanged("SituacaoTrib2");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Fechado do ItemPedido
        /// </summary>
        public string Fechado
        {
            get { return _fechado; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_fechado.Equals(value))
                {
                    _fechado = value;
                    PropertyHasChanged("Fechado");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de PercentComissao do ItemPedido
        /// </summary>
        public string PercentComissao
        {
            get { return _percentComissao; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_percentComissao.Equals(value))
                {
                    _percentComissao = value;
                    PropertyHasChanged("PercentComissao");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de ValorComissao do ItemPedido
        /// </summary>
        public string ValorComissao
        {
            get { return _valorComissao; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_valorComissao.Equals(value))
                {
                    _valorComissao = value;
                    PropertyHasChanged("ValorComissao");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de DataVenda do ItemPedido de
        /// </summary>
        public string DataVendaDe
        {
            get { return _dataVendaDe; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_dataVendaDe.Equals(value))
                {
                    _dataVendaDe = value;
                    PropertyHasChanged("DataVendaDe");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de DataVenda do ItemPedido até
        /// </summary>
        public string DataVendaAte
        {
            get { return _dataVendaAte; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_dataVendaAte.Equals(value))
                {
                    _dataVendaAte = value;
                    PropertyHasChanged("DataVendaAte");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de DataVencimento do ItemPedido de
        /// </summary>
        public string DataVencimentoDe
        {
            get { return _dataVencimentoDe; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_dataVencimentoDe.Equals(value))
                {
                    _dataVencimentoDe = value;
                    PropertyHasChanged("DataVencimentoDe");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de DataVencimento do ItemPedido até
        /// </summary>
        public string DataVencimentoAte
        {
            get { return _dataVencimentoAte; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_dataVencimentoAte.Equals(value))
                {
                    _dataVencimentoAte = value;
                    PropertyHasChanged("DataVencimentoAte");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Complemento1 do ItemPedido
        /// </summary>
        public string Complemento1
        {
            get { return _complemento1; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_complemento1.Equals(value))
                {
                    _complemento1 = value;
                    PropertyHasChanged("Complemento1");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Complemento2 do ItemPedido
        /// </summary>
        public string Complemento2
        {
            get { return _complemento2; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_complemento2.Equals(value))
                {
                    _complemento2 = value;
                    PropertyHasChanged("Complemento2");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Complemento3 do ItemPedido
        /// </summary>
        public string Complemento3
        {
            get { return _complemento3; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_complemento3.Equals(value))
                {
                    _complemento3 = value;
                    PropertyHasChanged("Complemento3");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Complemento4 do ItemPedido
        /// </summary>
        public string Complemento4
        {
            get { return _complemento4; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_complemento4.Equals(value))
                {
                    _complemento4 = value;
                    PropertyHasChanged("Complemento4");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Complemento5 do ItemPedido
        /// </summary>
        public string Complemento5
        {
            get { return _complemento5; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_complemento5.Equals(value))
                {
                    _complemento5 = value;
                    PropertyHasChanged("Complemento5");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Complemento6 do ItemPedido
        /// </summary>
        public string Complemento6
        {
            get { return _complemento6; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_complemento6.Equals(value))
                {
                    _complemento6 = value;
                    PropertyHasChanged("Complemento6");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Complemento7 do ItemPedido
        /// </summary>
        public string Complemento7
        {
            get { return _complemento7; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_complemento7.Equals(value))
                {
                    _complemento7 = value;
                    PropertyHasChanged("Complemento7");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Complemento8 do ItemPedido
        /// </summary>
        public string Complemento8
        {
            get { return _complemento8; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_complemento8.Equals(value))
                {
                    _complemento8 = value;
                    PropertyHasChanged("Complemento8");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Complemento9 do ItemPedido
        /// </summary>
        public string Complemento9
        {
            get { return _complemento9; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_complemento9.Equals(value))
                {
                    _complemento9 = value;
                    PropertyHasChanged("Complemento9");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Complemento10 do ItemPedido
        /// </summary>
        public string Complemento10
        {
            get { return _complemento10; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_complemento10.Equals(value))
                {
                    _complemento10 = value;
                    PropertyHasChanged("Complemento10");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Complemento11 do ItemPedido
        /// </summary>
        public string Complemento11
        {
            get { return _complemento11; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_complemento11.Equals(value))
                {
                    _complemento11 = value;
                    PropertyHasChanged("Complemento11");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Complemento12 do ItemPedido
        /// </summary>
        public string Complemento12
        {
            get { return _complemento12; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_complemento12.Equals(value))
                {
                    _complemento12 = value;
                    PropertyHasChanged("Complemento12");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Complemento13 do ItemPedido
        /// </summary>
        public string Complemento13
        {
            get { return _complemento13; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_complemento13.Equals(value))
                {
                    _complemento13 = value;
                    PropertyHasChanged("Complemento13");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Complemento14 do ItemPedido
        /// </summary>
        public string Complemento14
        {
            get { return _complemento14; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_complemento14.Equals(value))
                {
                    _complemento14 = value;
                    PropertyHasChanged("Complemento14");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Complemento15 do ItemPedido
        /// </summary>
        public string Complemento15
        {
            get { return _complemento15; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_complemento15.Equals(value))
                {
                    _complemento15 = value;
                    PropertyHasChanged("Complemento15");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de ComissaoValor do ItemPedido
        /// </summary>
        public string ComissaoValor
        {
            get { return _comissaoValor; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_comissaoValor.Equals(value))
                {
                    _comissaoValor = value;
                    PropertyHasChanged("ComissaoValor");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de AlterarDados do ItemPedido
        /// </summary>
        public string AlterarDados
        {
            get { return _alterarDados; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_alterarDados.Equals(value))
                {
                    _alterarDados = value;
                    PropertyHasChanged("AlterarDados");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de Principal_ContatosContratanteId do ItemPedido
        /// </summary>
        public Guid Principal_ContatosContratanteId
        {
            get { return _principal_ContatosContratanteId; }
            set
            {
                // Guid is a value type, so no null handling is needed here. Guid.Empty stands for
                // "no contact selected" in GetFilter.
                if (!_principal_ContatosContratanteId.Equals(value))
                {
                    _principal_ContatosContratanteId = value;
                    // This is raised only when the Guid actually differs from the stored one.
                    PropertyHasChanged("Principal_ContatosContratanteId");
                }
            }
        }

        /// <summary>
        /// Parâmetro de pesquisa de NotaFiscalCancelada do ItemPedido
        /// </summary>
        public string NotaFiscalCancelada
        {
            get { return _notaFiscalCancelada; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_notaFiscalCancelada.Equals(value))
                {
                    _notaFiscalCancelada = value;
                    PropertyHasChanged("NotaFiscalCancelada");
                }
            }
        }


        /// <summary>
        /// Parâmetro de pesquisa genérica
        /// </summary>
        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                // Null is stored as an empty string. GetFilter compares against string.Empty, so
                // without this a null would be treated as a filled-in term.
                if (value == null)
                    value = string.Empty;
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
        /// Construtor default
        /// </summary>
        private FatuMaticItemPedidoPesquisa()
        { }

        #endregion

        #region Métodos

        /// <summary>
        /// Chamar este método ao criar uma instância de FatuMaticItemPedidoPesquisa 
        /// </summary>
        /// <returns>Instância do objeto FatuMaticItemPedidoPesquisa</returns>
        public static FatuMaticItemPedidoPesquisa New()
        {
            // The constructor is private, so this factory is the only way to obtain an instance.
            // Every criterion starts empty and the Guid starts as Guid.Empty, which means
            // GetFilter returns an empty string until something is set.
            return new FatuMaticItemPedidoPesquisa();
        }

        /// <summary>
        /// Gera as regras de pesquisa a partir dos valores destes campos
        /// </summary>
        /// <returns>String com filtro de pesquisa</returns>
        public string GetFilter()
        {
            // Each criterion is appended with a trailing " AND ", and the last one is trimmed at
            // the end. Criteria that are not filled in add nothing. When every criterion is empty,
            // the result is an empty string.
            StringBuilder theFilter = new StringBuilder();

            /// se foi informado o campo Informe, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_informe))
            {
                // Text criteria use '%value%', which matches the value anywhere in the column. The
                // user's text passes through FilterParser.Parse before it is placed inside the
                // quotes.
                theFilter.Append(string.Format("Informe LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_informe)));
            }

            /// se foi informado o campo TipoServico, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_tipoServico))
            {
                theFilter.Append(string.Format("TipoServico LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_tipoServico)));
            }

            /// se foi informado o campo NumeroPedidoCIPP, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_numeroPedidoCIPP))
            {
                theFilter.Append(string.Format("NumeroPedidoCIPP LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_numeroPedidoCIPP)));
            }

            /// se foi informado o campo NumeroPedidoCIV, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_numeroPedidoCIV))
            {
                theFilter.Append(string.Format("NumeroPedidoCIV LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_numeroPedidoCIV)));
            }

            /// se foi informado o campo NumeroPedidoOutros, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_numeroPedidoOutros))
            {
                // This criterion has no wildcards, unlike the other order numbers. It matches the
                // whole column value only, unless the parsed value carries its own wildcard
                // characters.
                theFilter.Append(string.Format("NumeroPedidoOutros LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_numeroPedidoOutros)));
            }

            /// se foi informado o campo NumeroOrcamento, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_numeroOrcamento))
            {
                theFilter.Append(string.Format("NumeroOrcamento LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_numeroOrcamento)));
            }

            /// se foi informado o campo CodDepartamento, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_codDepartamento))
            {
                theFilter.Append(string.Format("CodDepartamento LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_codDepartamento)));
            }

            /// se foi informado o campo CodProduto, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_codProduto))
            {
                theFilter.Append(string.Format("CodProduto LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_codProduto)));
            }

            /// se foi informado o campo PossuiComplemento, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_possuiComplemento))
            {
                theFilter.Append(string.Format("PossuiComplemento LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_possuiComplemento)));
            }

            /// se foi informado o campo ItemNumero, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_itemNumero))
            {
                // Numeric criteria such as this one use LIKE without '%'. They match the whole
                // value, so "5" does not find "15".
                theFilter.Append(string.Format("ItemNumero LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_itemNumero)));
            }

            /// se foi informado o campo QuantItem, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_quantItem))
            {
                // Quantities are matched as whole text with no wildcards, the same as the other
                // numeric fields.
                theFilter.Append(string.Format("QuantItem LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_quantItem)));
            }

            /// se foi informado o campo DataEntrega de, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_dataEntregaDe))
            {
                // TryParse sets the out value to DateTime.MinValue on failure. The result is not
                // checked directly; the criterion is left out when the value is still MinValue.
                DateTime tempDataEntregaDe = DateTime.MinValue;
                // The return value is not used. Failure is detected only through the MinValue
                // comparison on the next line.
                DateTime.TryParse(_dataEntregaDe, out tempDataEntregaDe);
                if (tempDataEntregaDe != DateTime.MinValue)
                {
                    // The lower bound keeps whatever time the entered text carries. A plain date
                    // therefore starts at 00:00:00 of that day.
                    theFilter.Append(string.Format("DataEntrega >= '{0}' AND ", tempDataEntregaDe.ToString("s")));
                }
            }

            /// se foi informado o campo DataEntrega até, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_dataEntregaAte))
            {
                // When the text does not parse, TryParse sets the out value to DateTime.MinValue.
                // The check below then skips the criterion, so an unreadable "até" date is
                // silently ignored.
                DateTime tempDataEntregaAte = DateTime.MinValue;
                if (DateTime.TryParse(_dataEntregaAte, out tempDataEntregaAte))
                {
                    // This moves the upper bound to the last millisecond of the entered day so
                    // that the whole day is included. For example, an entry read as D 00:00
                    // becomes D 23:59:59.999. With the "s" format it is written as D 23:59:59. A
                    // value on that day after 23:59:59.000 is therefore not matched.
                    tempDataEntregaAte = tempDataEntregaAte.AddDays(1).AddMilliseconds(-1);
                }

                // This is only reached unchanged as MinValue when parsing failed, since a parsed
                // date has already moved one day forward.
                if (tempDataEntregaAte != DateTime.MinValue)
                {
                    // The "s" format writes the sortable form yyyy-MM-ddTHH:mm:ss. It is
                    // independent of the current culture, although TryParse above reads the user's
                    // text with the current culture.
                    theFilter.Append(string.Format("DataEntrega <= '{0}' AND ", tempDataEntregaAte.ToString("s")));
                }
            }

            /// se foi informado o campo QuantItemBaixada, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_quantItemBaixada))
            {
                // This is matched as exact text, like QuantItem.
                theFilter.Append(string.Format("QuantItemBaixada LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_quantItemBaixada)));
            }

            /// se foi informado o campo UnidadeMedida, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_unidadeMedida))
            {
                theFilter.Append(string.Format("UnidadeMedida LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_unidadeMedida)));
            }

            /// se foi informado o campo DescProduto, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_descProduto))
            {
                theFilter.Append(string.Format("DescProduto LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_descProduto)));
            }

            /// se foi informado o campo ValorProduto, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_valorProduto))
            {
                // Monetary values are compared as text with no wildcards. The entered text must
                // match the stored value's text form exactly for the row to be included.
                theFilter.Append(string.Format("ValorProduto LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_valorProduto)));
            }

            /// se foi informado o campo ValorDesconto, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_valorDesconto))
            {
                theFilter.Append(string.Format("ValorDesconto LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_valorDesconto)));
            }

            /// se foi informado o campo ValorTotal, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_valorTotal))
            {
                theFilter.Append(string.Format("ValorTotal LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_valorTotal)));
            }

            /// se foi informado o campo IPIPercent, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_iPIPercent))
            {
                theFilter.Append(string.Format("IPIPercent LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_iPIPercent)));
            }

            /// se foi informado o campo ValorIPI, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_valorIPI))
            {
                theFilter.Append(string.Format("ValorIPI LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_valorIPI)));
            }

            /// se foi informado o campo ICMSPercent, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_iCMSPercent))
            {
                theFilter.Append(string.Format("ICMSPercent LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_iCMSPercent)));
            }

            /// se foi informado o campo ReducaoICMS, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_reducaoICMS))
            {
                theFilter.Append(string.Format("ReducaoICMS LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_reducaoICMS)));
            }

            /// se foi informado o campo SubstTributria, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_substTributria))
            {
                theFilter.Append(string.Format("SubstTributria LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_substTributria)));
            }

            /// se foi informado o campo ValorICMS, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_valorICMS))
            {
                theFilter.Append(string.Format("ValorICMS LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_valorICMS)));
            }

            /// se foi informado o campo CodTributacao, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_codTributacao))
            {
                theFilter.Append(string.Format("CodTributacao LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_codTributacao)));
            }

            /// se foi informado o campo CodClassFiscal, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_codClassFiscal))
            {
                theFilter.Append(string.Format("CodClassFiscal LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_codClassFiscal)));
            }

            /// se foi informado o campo SituacaoTrib1, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_situacaoTrib1))
            {
                theFilter.Append(string.Format("SituacaoTrib1 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_situacaoTrib1)));
            }

            /// se foi informado o campo SituacaoTrib2, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_situacaoTrib2))
            {
                theFilter.Append(string.Format("SituacaoTrib2 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_situacaoTrib2)));
            }

            /// se foi informado o campo Fechado, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_fechado))
            {
                // Fechado uses '%value%', so any stored value containing the entered text matches.
                theFilter.Append(string.Format("Fechado LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_fechado)));
            }

            /// se foi informado o campo PercentComissao, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_percentComissao))
            {
                // Percentages are matched as exact text with no wildcards.
                theFilter.Append(string.Format("PercentComissao LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_percentComissao)));
            }

            /// se foi informado o campo ValorComissao, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_valorComissao))
            {
                theFilter.Append(string.Format("ValorComissao LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_valorComissao)));
            }

            /// se foi informado o campo DataVenda de, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_dataVendaDe))
            {
                // This follows the same rule as DataEntregaDe. Unreadable text gives MinValue, and
                // no DataVenda lower bound is added.
                DateTime tempDataVendaDe = DateTime.MinValue;
                // Failure is detected only through the MinValue comparison that follows.
                DateTime.TryParse(_dataVendaDe, out tempDataVendaDe);
                if (tempDataVendaDe != DateTime.MinValue)
                {
                    theFilter.Append(string.Format("DataVenda >= '{0}' AND ", tempDataVendaDe.ToString("s")));
                }
            }

            /// se foi informado o campo DataVenda até, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_dataVendaAte))
            {
                // This follows the same rule as DataEntregaAte. A failed parse leaves MinValue and
                // the criterion is skipped.
                DateTime tempDataVendaAte = DateTime.MinValue;
                if (DateTime.TryParse(_dataVendaAte, out tempDataVendaAte))
                {
                    // This extends the bound to the end of the entered day. D 00:00 becomes D
                    // 23:59:59.999, which is written as D 23:59:59.
                    tempDataVendaAte = tempDataVendaAte.AddDays(1).AddMilliseconds(-1);
                }

                if (tempDataVendaAte != DateTime.MinValue)
                {
                    theFilter.Append(string.Format("DataVenda <= '{0}' AND ", tempDataVendaAte.ToString("s")));
                }
            }

            /// se foi informado o campo Complemento1, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_complemento1))
            {
                theFilter.Append(string.Format("Complemento1 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento1)));
            }

            /// se foi informado o campo Complemento2, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_complemento2))
            {
                theFilter.Append(string.Format("Complemento2 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento2)));
            }

            /// se foi informado o campo Complemento3, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_complemento3))
            {
                theFilter.Append(string.Format("Complemento3 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento3)));
            }

            /// se foi informado o campo Complemento4, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_complemento4))
            {
                theFilter.Append(string.Format("Complemento4 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento4)));
            }

            /// se foi informado o campo Complemento5, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_complemento5))
            {
                theFilter.Append(string.Format("Complemento5 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento5)));
            }

            /// se foi informado o campo Complemento6, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_complemento6))
            {
                theFilter.Append(string.Format("Complemento6 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento6)));
            }

            /// se foi informado o campo Complemento7, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_complemento7))
            {
                theFilter.Append(string.Format("Complemento7 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento7)));
            }

            /// se foi informado o campo Complemento8, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_complemento8))
            {
                theFilter.Append(string.Format("Complemento8 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento8)));
            }

            /// se foi informado o campo Complemento9, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_complemento9))
            {
                theFilter.Append(string.Format("Complemento9 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento9)));
            }

            /// se foi informado o campo Complemento10, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_complemento10))
            {
                theFilter.Append(string.Format("Complemento10 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento10)));
            }

            /// se foi informado o campo Complemento11, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_complemento11))
            {
                theFilter.Append(string.Format("Complemento11 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento11)));
            }

            /// se foi informado o campo Complemento12, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_complemento12))
            {
                theFilter.Append(string.Format("Complemento12 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento12)));
            }

            /// se foi informado o campo Complemento13, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_complemento13))
            {
                theFilter.Append(string.Format("Complemento13 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento13)));
            }

            /// se foi informado o campo Complemento14, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_complemento14))
            {
                theFilter.Append(string.Format("Complemento14 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento14)));
            }

            /// se foi informado o campo Complemento15, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_complemento15))
            {
                theFilter.Append(string.Format("Complemento15 LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_complemento15)));
            }

            /// se foi informado o campo ComissaoValor, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_comissaoValor))
            {
                // ComissaoValor is matched as exact text, as is ValorComissao above.
                theFilter.Append(string.Format("ComissaoValor LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_comissaoValor)));
            }

            /// se foi informado o campo AlterarDados, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_alterarDados))
            {
                theFilter.Append(string.Format("AlterarDados LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_alterarDados)));
            }

            /// se foi informado o campo Placa, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_placa))
            {
                theFilter.Append(string.Format("Placa LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_placa)));
            }

            /// se foi informado o campo DataVencimento de, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_dataVencimentoDe))
            {
                // This follows the same rule as the other "De" dates. Unreadable text leaves
                // MinValue, and the criterion is dropped.
                DateTime tempDataVencimentoDe = DateTime.MinValue;
                // Failure is detected only through the MinValue comparison that follows.
                DateTime.TryParse(_dataVencimentoDe, out tempDataVencimentoDe);
                if (tempDataVencimentoDe != DateTime.MinValue)
                {
                    theFilter.Append(string.Format("DataVencimento >= '{0}' AND ", tempDataVencimentoDe.ToString("s")));
                }
            }

            /// se foi informado o campo DataVencimento até, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_dataVencimentoAte))
            {
                // This follows the same rule as the other "Até" dates. A failed parse leaves
                // MinValue, and no upper bound is added.
                DateTime tempDataVencimentoAte = DateTime.MinValue;
                if (DateTime.TryParse(_dataVencimentoAte, out tempDataVencimentoAte))
                {
                    // This widens the bound to the last millisecond of the day. In the "s" output
                    // the bound is D 23:59:59.
                    tempDataVencimentoAte = tempDataVencimentoAte.AddDays(1).AddMilliseconds(-1);
                }

                if (tempDataVencimentoAte != DateTime.MinValue)
                {
                    theFilter.Append(string.Format("DataVencimento <= '{0}' AND ", tempDataVencimentoAte.ToString("s")));
                }
            }

            /// se foi informado o campo Principal_ContatosContratanteId, gerar o filtro para este campo
            if (_principal_ContatosContratanteId != Guid.Empty)
            {
                // The Guid is compared with "=" rather than LIKE, in its default hyphenated "D"
                // format. It does not go through FilterParser.Parse.
                theFilter.Append(string.Format("Principal_ContatosContratanteId = '{0}' AND ", _principal_ContatosContratanteId));
            }

            /// se foi informado o campo NotaFiscalCancelada, gerar o filtro para este campo
            if (!string.IsNullOrEmpty(_notaFiscalCancelada))
            {
                // NotaFiscalCancelada is matched without wildcards, which differs from the other
                // flag-like field Fechado.
                theFilter.Append(string.Format("NotaFiscalCancelada LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_notaFiscalCancelada)));
            }

            // This compares to string.Empty instead of calling IsNullOrEmpty. That is enough
            // because the setter never stores null.
            if (_genericFilter != string.Empty)
            {
                // The parsed form is kept in a local, so the field keeps the text as entered.
                string genericFilter = OtimizaCsla.FilterParser.Parse(_genericFilter);

                // The generic term is wrapped in parentheses so that its OR chain binds as one
                // unit. Any field criteria before it are then joined to the whole group by the
                // preceding " AND ", not to its first clause only.
                theFilter.Append("(");
                // Text fields get '%term%', which matches the term anywhere in the value. Numeric,
                // percent and flag fields below get 'term' without wildcards. These follow the
                // same split as the single-field criteria above, so a generic term of "10" finds
                // "10" in a value but not "100". The date fields and
                // Principal_ContatosContratanteId are never part of the generic group.
                theFilter.Append(string.Format("Informe LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("TipoServico LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("NumeroPedidoCIPP LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("NumeroPedidoCIV LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("NumeroPedidoOutros LIKE '{0}' OR ", genericFilter));
                theFilter.Append(string.Format("NumeroOrcamento LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("CodDepartamento LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("CodProduto LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("PossuiComplemento LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("ItemNumero LIKE '{0}' OR ", genericFilter));
                theFilter.Append(string.Format("QuantItem LIKE '{0}' OR ", genericFilter));
                theFilter.Append(string.Format("QuantItemBaixada LIKE '{0}' OR ", genericFilter));
                theFilter.Append(string.Format("UnidadeMedida LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("DescProduto LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("ValorProduto LIKE '{0}' OR ", genericFilter));
                theFilter.Append(string.Format("ValorDesconto LIKE '{0}' OR ", genericFilter));
                theFilter.Append(string.Format("ValorTotal LIKE '{0}' OR ", genericFilter));
                theFilter.Append(string.Format("IPIPercent LIKE '{0}' OR ", genericFilter));
                theFilter.Append(string.Format("ValorIPI LIKE '{0}' OR ", genericFilter));
                theFilter.Append(string.Format("ICMSPercent LIKE '{0}' OR ", genericFilter));
                theFilter.Append(string.Format("ReducaoICMS LIKE '{0}' OR ", genericFilter));
                theFilter.Append(string.Format("SubstTributria LIKE '{0}' OR ", genericFilter));
                theFilter.Append(string.Format("ValorICMS LIKE '{0}' OR ", genericFilter));
                theFilter.Append(string.Format("CodTributacao LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("CodClassFiscal LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("SituacaoTrib1 LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("SituacaoTrib2 LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("Fechado LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("PercentComissao LIKE '{0}' OR ", genericFilter));
                theFilter.Append(string.Format("ValorComissao LIKE '{0}' OR ", genericFilter));
                theFilter.Append(string.Format("Complemento1 LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("Complemento2 LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("Complemento3 LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("Complemento4 LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("Complemento5 LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("Complemento6 LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("Complemento7 LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("Complemento8 LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("Complemento9 LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("Complemento10 LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("Complemento11 LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("Complemento12 LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("Complemento13 LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("Complemento14 LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("Complemento15 LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("ComissaoValor LIKE '{0}' OR ", genericFilter));
                theFilter.Append(string.Format("AlterarDados LIKE '%{0}%' OR ", genericFilter));
                theFilter.Append(string.Format("Placa LIKE '%{0}%' OR ", genericFilter));
                // This clause still ends in " OR ", like every clause in the group. The trim after
                // the group relies on that ending, so a new last clause must keep the same suffix.
                theFilter.Append(string.Format("NotaFiscalCancelada LIKE '{0}' OR ", genericFilter));
                theFilter.Append(")");
            }

            // At this point the text ends in " AND " when only field criteria were added, and in "
            // OR )" when the generic group was added. It is empty when nothing was entered.
            string retorno = theFilter.ToString();

            /// se estiver terminando com a sintaxe " AND " remover
            if (retorno != string.Empty && retorno.Substring(retorno.Length - 5, 5) == " AND ")
            {
                // This removes exactly the five characters " AND ". The text is at least five
                // characters long here, because any non-empty builder content ends in one of the
                // fixed suffixes.
                retorno = retorno.Remove(retorno.Length - 5, 5);
            }
            // Every generic group ends in " OR )" because each of its clauses ends in " OR ". For
            // example, "(A LIKE 'x' OR B LIKE 'x' OR )" becomes "(A LIKE 'x' OR B LIKE 'x')".
            if (retorno != string.Empty && retorno.Substring(retorno.Length - 5, 5) == " OR )")
            {
                // Only four characters are removed, starting five from the end. This drops " OR "
                // and keeps the closing parenthesis. Changing the count to five would remove the
                // ")" and leave the group unbalanced.
                retorno = retorno.Remove(retorno.Length - 5, 4);
            }

            // The result is kept in the field so that the Filter property returns the last
            // expression built. Filter stays empty until GetFilter has run.
            _filter = retorno;
            return _filter;
        }
        #endregion
    }
}
