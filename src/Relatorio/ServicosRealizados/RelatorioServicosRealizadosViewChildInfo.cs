/*
 * Read-only row for the services-performed report. Each row holds one service item of an order,
 * with values, discount, status and opening and closing dates read from a data reader. The
 * *Somatorio properties repeat the item's values only when the item is not cancelled. Totals
 * summed over these properties therefore leave cancelled items out, while Valor, Desconto and
 * ValorLiquido still show them.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIVPP.Library.Listas;

namespace SIVPP.Library.Relatorio.ServicosRealizados
{
    [Serializable]
    public class RelatorioServicosRealizadosViewChildInfo : ReadOnlyBase<RelatorioServicosRealizadosViewChildInfo>
    {
        #region Business Properties

        private string _sivpp_OrdensServicoNumero = string.Empty;
        private string _placa = string.Empty;
        private string _tipoServico = string.Empty;
        private string _descricao = string.Empty;
        private decimal _valor;
        private decimal _desconto;
        private decimal _valorLiquido;
        /// <summary>
        /// These stay 0 for cancelled items. Only FetchObject sets them, from the item's own
        /// values.
        /// </summary>
        private decimal _valorLiquidoSomatorio = 0;
        private decimal _valorBrutoSomatorio = 0;
        private decimal _descontoSomatorio = 0;
        private StatusOrdemServicoItemEnum _situacao;
        /// <summary>
        /// SmartDate(true) treats an empty date as the minimum value. That setting is passed on to
        /// GetSmartDate below.
        /// </summary>
        private Csla.SmartDate _dataAbertura = new Csla.SmartDate(true);
        private Csla.SmartDate _dataConclusao = new Csla.SmartDate(true);

        /// <summary>
        /// The order number is the row key for data binding and for GetIdValue. Several items of
        /// one order share it.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public string SIVPP_OrdensServicoNumero
        {
            get { return _sivpp_OrdensServicoNumero; }
        }

        public string Placa
        {
            get { return _placa; }
        }

        public string TipoServico
        {
            get { return _tipoServico; }
        }

        /// <summary>
        /// Turns the stored service-type code into its display text in two steps, GetEnum then
        /// GetValor, through TipoServicoGarrariaListValue.
        /// </summary>
        public string TipoServicoString
        {
            get { return Listas.TipoServicoGarrariaListValue.GetValor(Listas.TipoServicoGarrariaListValue.GetEnum(_tipoServico)); }
        }
        
        public string Descricao
        {
            get { return _descricao; }
        }

        public decimal Valor
        {
            get { return _valor; }
        }

        public decimal Desconto
        {
            get { return _desconto; }
        }

        public decimal ValorLiquido
        {
            get { return _valorLiquido; }
        }
        
        public decimal ValorLiquidoSomatorio
        {
            get { return _valorLiquidoSomatorio; }
        }

        public decimal ValorBrutoSomatorio
        {
            get { return _valorBrutoSomatorio; }
        }
        
        public decimal DescontoSomatorio
        {
            get { return _descontoSomatorio; }
        }

        public StatusOrdemServicoItemEnum Situacao
        {
            get { return _situacao; }
        }
        
        /// <summary>
        /// For an empty date this returns DateTime.MinValue, because the field treats empty as the
        /// minimum.
        /// </summary>
        public DateTime DataAbertura
        {
            get { return _dataAbertura.Date; }
        }

        /// <summary>
        /// Gives an empty string when the date is empty, unlike DataAbertura.
        /// </summary>
        public string DataAberturaString
        {
            get { return _dataAbertura.Text; }
        }

        public DateTime DataConclusao
        {
            get { return _dataConclusao.Date; }
        }

        public string DataConclusaoString
        {
            get { return _dataConclusao.Text; }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Identity is the order number, so items from the same order compare as equal in CSLA.
        /// </summary>
        protected override object GetIdValue()
        {
            return _sivpp_OrdensServicoNumero;
        }

        internal static RelatorioServicosRealizadosViewChildInfo Get(SafeDataReader dr)
        {
            return new RelatorioServicosRealizadosViewChildInfo(dr);
        }
						
		private RelatorioServicosRealizadosViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion
        
        #region Data Access

		private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }
	
		/// <summary>
		/// The reader must already be positioned on a row. Any read or conversion failure,
		/// including an unknown Situacao text, is rethrown as DataReaderException.
		/// </summary>
		private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _sivpp_OrdensServicoNumero = dr.GetString("SIVPP_OrdensServicoNumero");
            	_placa = dr.GetString("Placa");
            	_tipoServico = dr.GetString("TipoServico");
            	_descricao = dr.GetString("Descricao");
            	_valor = dr.GetDecimal("Valor");
            	_desconto = dr.GetDecimal("Desconto");
            	_valorLiquido = dr.GetDecimal("ValorLiquido");
            	_situacao = StatusOrdemServicoItemListValue.GetEnum(dr.GetString("Situacao"));
                
                // Somatórios
	            if (_situacao != StatusOrdemServicoItemEnum.Cancelada)
	            {
	                _valorLiquidoSomatorio = _valorLiquido;
                    _valorBrutoSomatorio = _valor;
                    _descontoSomatorio = _desconto;
	            }
            	
            	// A null date stays empty, keeping EmptyIsMin. Values are marked as
            	// DateTimeKind.Local.
            	_dataAbertura = dr.GetSmartDate("DataAbertura", _dataAbertura.EmptyIsMin, DateTimeKind.Local);
            	_dataConclusao = dr.GetSmartDate("DataConclusao", _dataConclusao.EmptyIsMin, DateTimeKind.Local);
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
