/*
 * Holds one row of the order-item view, read through a SafeDataReader, and exposes most columns as
 * fixed-width text for an export layout. The list class calls the internal Get factory once per
 * row, and the constructor runs Fetch, which copies every column into private fields inside one
 * try block. Getters then format those fields. Text is cut or space-padded to a set width, numbers
 * lose commas and are zero-padded to 14 characters, and dates print as ddMMyyyy. The Complemento
 * getters share state: one that finds more than 60 characters writes the overflow into the next
 * complement field, so they are meant to be read in order from 1 to 15.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.ComponentModel;

namespace SIVPP.Library.IntegracaoNotasFiscais
{
    /// <summary>
    /// Read-only CSLA object; Serializable lets the data portal carry it back to the caller once it
    /// has been fetched.
    /// </summary>
    [Serializable()]
    public class FatuMaticItemPedidoViewChildInfo : ReadOnlyBase<FatuMaticItemPedidoViewChildInfo>
    {
        #region "Campos"

        /// <summary>
        /// Raw column values start as empty or zero, and SafeDataReader hands back empty string or
        /// zero for NULL columns, so the getters' Length and Pad calls work on real values.
        /// </summary>
        private string _informe = string.Empty;
        private string _tipoServico = string.Empty;
        private string _numeroPedidoCIPP = string.Empty;
        private string _numeroPedidoCIV = string.Empty;
        private int _numeroPedidoOutros = 0;
        private string _numeroOrcamento = string.Empty;
        private string _codDepartamento = string.Empty;
        private string _codProduto = string.Empty;
        private string _possuiComplemento = string.Empty;
        private int _itemNumero = 0;
        private decimal _quantItem = 0;
        /// <summary>
        /// SmartDate(true) treats an empty date as DateTime.MinValue.
        /// </summary>
        private SmartDate _dataEntrega = new SmartDate(true);
        private int _quantItemBaixada = 0;
        private string _unidadeMedida = string.Empty;
        private string _descProduto = string.Empty;
        private decimal _valorProduto = 0;
        private decimal _valorDesconto = 0;
        private decimal _valorTotal = 0;
        private decimal _ipipercent = 0;
        private decimal _valorIPI = 0;
        private decimal _icmspercent = 0;
        private decimal _reducaoICMS = 0;
        private decimal _substTributria = 0;
        private decimal _valorICMS = 0;
        private string _codTributacao = string.Empty;
        private string _codClassFiscal = string.Empty;
        private string _situacaoTrib1 = string.Empty;
        private string _situacaoTrib2 = string.Empty;
        private string _fechado = string.Empty;
        private decimal _percentComissao = 0;
        private decimal _valorComissao = 0;
        private SmartDate _dataVenda = new SmartDate(true);
        /// <summary>
        /// These fields are first loaded from the row, but the Complemento getters can overwrite
        /// them: Complemento1 replaces its own text, and each later field can receive overflow from
        /// the one before it.
        /// </summary>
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
        private decimal _comissaoValor = 0;
        private string _alterarDados = string.Empty;
        /// <summary>
        /// Has no getter of its own; it reaches the output only inside the text that Complemento1
        /// builds.
        /// </summary>
        private string _placa = string.Empty;
        private int _numeroNotaFiscal = 0;
        private string _serieNotaFiscal = string.Empty;
        private string _cSOSNSimplesNacional = string.Empty;


        #endregion

        #region "Propriedades"
        
        /// <summary>
        /// Marks Informe as the key field for data-binding tools. The getter pads to 4 characters
        /// with trailing spaces but never truncates, so a longer value comes back whole, and FindBy
        /// in the list must be given the padded form.
        /// </summary>
        [DataObjectField(true, false)]
        public string Informe
        {
            get { return this._informe.PadRight(4, ' '); }
        }

        public string TipoServico
        {
            get { return this._tipoServico; }
        }

        public string NumeroPedidoCIPP
        {
            get { return this._numeroPedidoCIPP; }
        }

        public string NumeroPedidoCIV
        {
            get { return this._numeroPedidoCIV; }
        }

        public int NumeroPedidoOutros
        {
            get { return this._numeroPedidoOutros; }
        }

        /// <summary>
        /// Chooses the order number to print from the service type. With TipoServico "CIV" and
        /// NumeroPedidoCIV "123" the result is "000123". With NumeroPedidoCIV empty and
        /// NumeroPedidoOutros 45 it is "000045". Any other type, including null or a different
        /// letter case, uses NumeroPedidoOutros. PadLeft never shortens, so numbers over 6 digits
        /// print in full.
        /// </summary>
        public string NumeroPedido
        {
            get
            {
                switch (TipoServico)
                {
                    case "CIV":

                        if (this._numeroPedidoCIV.Equals(string.Empty))
                            return this._numeroPedidoOutros.ToString().PadLeft(6, '0');
                        else
                            return this._numeroPedidoCIV.PadLeft(6, '0');

                    default:

                        return this._numeroPedidoOutros.ToString().PadLeft(6, '0'); 
                }
                
            }
        }

        /// <summary>
        /// Fits the value to exactly 6 characters: longer values are cut to the first 6, and
        /// shorter ones get trailing spaces, so "12" becomes "12" plus 4 spaces. CodDepartamento
        /// (20), CodProduto (30), UnidadeMedida (3), DescProduto (60), CodTributacao (2),
        /// CodClassFiscal (3) and SituacaoTrib2 (2) follow the same cut-or-pad rule with their own
        /// widths.
        /// </summary>
        public string NumeroOrcamento
        {
            get
            {
                if (this._numeroOrcamento.Length > 6)
                    return this._numeroOrcamento.Substring(0, 6);
                else
                    return this._numeroOrcamento.PadRight(6, ' ');
            }
        }

        public string CodDepartamento
        {
            get
            {
                if (this._codDepartamento.Length > 20)
                    return this._codDepartamento.Substring(0, 20);
                else
                    return this._codDepartamento.PadRight(20, ' ');
            }
        }

        public string CodProduto
        {
            get
            {
                if (this._codProduto.Length > 30)
                    return this._codProduto.Substring(0, 30);
                else
                    return this._codProduto.PadRight(30, ' ');
            }
        }

        /// <summary>
        /// Single-character flags are only padded: an empty value becomes one space, but a longer
        /// value is returned whole rather than cut to one character. SituacaoTrib1, Fechado and
        /// AlterarDados behave the same way.
        /// </summary>
        public string PossuiComplemento
        {
            get { return this._possuiComplemento.PadRight(1,' '); }
        }

        /// <summary>
        /// Integer counters are written as 14 characters with leading zeros, so 7 becomes
        /// 00000000000007; a plain int string has no comma for Replace to strip.
        /// </summary>
        public string ItemNumero
        {
            get { return this._itemNumero.ToString().Replace(",", "").PadLeft(14, '0'); }
        }

        /// <summary>
        /// The decimal is turned into text with the current culture, every comma is removed, and
        /// the result is zero-padded to 14. Under a culture with a comma decimal separator, 12.50m
        /// prints as "12,50", becomes "1250" and is sent as "00000000001250". The implied decimal
        /// places therefore follow the scale stored in the value, and a culture that uses a point
        /// keeps the point in the output.
        /// </summary>
        public string QuantItem
        {
            get { return this._quantItem.ToString().Replace(",", "").PadLeft(14, '0'); }
        }

        /// <summary>
        /// Eight characters: two-digit day, two-digit month and four-digit year, with no
        /// separators.
        /// </summary>
        public string DataEntrega
        {
            get { return this._dataEntrega.ToString("ddMMyyyy"); }
        }

        public string QuantItemBaixada
        {
            get { return this._quantItemBaixada.ToString().Replace(",", "").PadLeft(14, '0'); }
        }

        public string UnidadeMedida
        {
            get
            {
                if (this._unidadeMedida.Length > 3)
                    return this._unidadeMedida.Substring(0, 3);
                else
                    return this._unidadeMedida.PadRight(3, ' ');
            }
        }

        public string DescProduto
        {
            get
            {
                if (this._descProduto.Length > 60)
                    return this._descProduto.Substring(0, 60);
                else
                    return this._descProduto.PadRight(60, ' ');
            }
        }

        /// <summary>
        /// ValorProduto through ValorICMS, PercentComissao, ValorComissao and ComissaoValor all use
        /// the same comma-stripped, 14-character zero-padded layout as QuantItem.
        /// </summary>
        public string ValorProduto
        {
            get { return this._valorProduto.ToString().Replace(",", "").PadLeft(14, '0'); }
        }

        public string ValorDesconto
        {
            get { return this._valorDesconto.ToString().Replace(",", "").PadLeft(14, '0'); }
        }

        public string ValorTotal
        {
            get { return this._valorTotal.ToString().Replace(",", "").PadLeft(14, '0'); }
        }

        public string IPIPercent
        {
            get { return this._ipipercent.ToString().Replace(",", "").PadLeft(14, '0'); }
        }

        public string ValorIPI
        {
            get { return this._valorIPI.ToString().Replace(",", "").PadLeft(14, '0'); }
        }

        public string ICMSPercent
        {
            get { return this._icmspercent.ToString().Replace(",", "").PadLeft(14, '0'); }
        }

        public string ReducaoICMS
        {
            get { return this._reducaoICMS.ToString().Replace(",", "").PadLeft(14, '0');}
        }

        public string SubstTributria
        {
            get { return this._substTributria.ToString().Replace(",", "").PadLeft(14, '0'); }
        }

        public string ValorICMS
        {
            get { return this._valorICMS.ToString().Replace(",", "").PadLeft(14, '0');  }
        }

        public string CodTributacao
        {
            get {
                if (this._codTributacao.Length > 2)
                    return this._codTributacao.Substring(0, 2);
                else
                    return this._codTributacao.PadRight(2, ' ');
            }
        }

        public string CodClassFiscal
        {
            get {
                if (this._codClassFiscal.Length > 3)
                    return this._codClassFiscal.Substring(0, 3);
                else
                    return this._codClassFiscal.PadRight(3, ' ');
            }
        }

        public string SituacaoTrib1
        {
            get { return this._situacaoTrib1.PadRight(1,' '); }
        }

        public string SituacaoTrib2
        {
            get
            {
                if (this._situacaoTrib2.Length > 2)
                    return this._situacaoTrib2.Substring(0, 2);
                else
                    return this._situacaoTrib2.PadRight(2, ' ');
            }
        }

        public string Fechado
        {
            get { return this._fechado.PadRight(1,' '); }
        }

        public string PercentComissao
        {
            get { return this._percentComissao.ToString().Replace(",", "").PadLeft(14, '0'); }
        }

        public string ValorComissao
        {
            get { return this._valorComissao.ToString().Replace(",", "").PadLeft(14, '0'); }
        }

        public string DataVenda
        {
            get { return this._dataVenda.ToString("ddMMyyyy"); }
        }

        /// <summary>
        /// Discards the fetched Complemento1 value and rebuilds the text from placa,
        /// NumeroPedidoOutros, TipoServico and NumeroPedido, storing it back in the field. With
        /// placa "AAA0000", 15, "CIV" and an empty CIV number, the text is "VEIC.PLACA AAA0000 OS
        /// 15 CIV 000015 ", 36 characters, padded to 60. Beyond 60 characters, positions 60 to 119
        /// move into _complemento2 only when that field is empty, so fetched Complemento2 text is
        /// kept; characters past 120 are not carried.
        /// </summary>
        public string Complemento1
        {
            get {
                this._complemento1 = string.Format("VEIC.PLACA {0} OS {1} {2} {3} ", this._placa, _numeroPedidoOutros, _tipoServico, NumeroPedido);

                if (this._complemento1.Length > 60)
                {
                    if (this._complemento2.Length == 0)
                        this._complemento2 = this._complemento1.Substring(60, Math.Min(60, this._complemento1.Length - 60));
                    return this._complemento1.Substring(0, 60);
                }
                else
                    return this._complemento1.PadRight(60, ' ');
            }
        }

        /// <summary>
        /// Unlike Complemento1, this getter overwrites _complemento3 whenever its own text passes
        /// 60 characters, replacing the fetched value. Complemento3 to Complemento14 repeat the
        /// step for the next field, so a complement shows carried overflow only after the earlier
        /// getters have run; reading Complemento3 before Complemento2 shows the fetched value.
        /// </summary>
        public string Complemento2
        {
            get
            {
                if (this._complemento2.Length > 60)
                {
                    this._complemento3 = this._complemento2.Substring(60, Math.Min(60, this._complemento2.Length - 60));
                    return this._complemento2.Substring(0, 60);
                }
                else
                    return this._complemento2.PadRight(60, ' ');
            }
        }

        public string Complemento3
        {
            get
            {
                if (this._complemento3.Length > 60)
                {
                    this._complemento4 = this._complemento3.Substring(60, Math.Min(60, this._complemento3.Length - 60));
                    return this._complemento3.Substring(0, 60);
                }
                else
                    return this._complemento3.PadRight(60, ' ');
            }
        }

        public string Complemento4
        {
            get
            {
                if (this._complemento4.Length > 60)
                {
                    this._complemento5 = this._complemento4.Substring(60, Math.Min(60, this._complemento4.Length - 60));
                    return this._complemento4.Substring(0, 60);
                }
                else
                    return this._complemento4.PadRight(60, ' ');
            }
        }

        public string Complemento5
        {
            get
            {
                if (this._complemento5.Length > 60)
                {
                    this._complemento6 = this._complemento5.Substring(60, Math.Min(60, this._complemento5.Length - 60));
                    return this._complemento5.Substring(0, 60);
                }
                else
                    return this._complemento5.PadRight(60, ' ');
            }
        }

        public string Complemento6
        {
            get
            {
                if (this._complemento6.Length > 60)
                {
                    this._complemento7 = this._complemento6.Substring(60, Math.Min(60, this._complemento6.Length - 60));
                    return this._complemento6.Substring(0, 60);
                }
                else
                    return this._complemento6.PadRight(60, ' ');
            }
        }

        public string Complemento7
        {
            get
            {
                if (this._complemento7.Length > 60)
                {
                    this._complemento8 = this._complemento7.Substring(60, Math.Min(60, this._complemento7.Length - 60));
                    return this._complemento7.Substring(0, 60);
                }
                else
                    return this._complemento7.PadRight(60, ' ');
            }
        }

        public string Complemento8
        {
            get
            {
                if (this._complemento8.Length > 60)
                {
                    this._complemento9 = this._complemento8.Substring(60, Math.Min(60, this._complemento8.Length - 60));
                    return this._complemento8.Substring(0, 60);
                }
                else
                    return this._complemento8.PadRight(60, ' ');
            }
        }

        public string Complemento9
        {
            get
            {
                if (this._complemento9.Length > 60)
                {
                    this._complemento10 = this._complemento9.Substring(60, Math.Min(60, this._complemento9.Length - 60));
                    return this._complemento9.Substring(0, 60);
                }
                else
                    return this._complemento9.PadRight(60, ' ');
            }
        }

        public string Complemento10
        {
            get
            {
                if (this._complemento10.Length > 60)
                {
                    this._complemento11 = this._complemento10.Substring(60, Math.Min(60, this._complemento10.Length - 60));
                    return this._complemento10.Substring(0, 60);
                }
                else
                    return this._complemento10.PadRight(60, ' ');
            }
        }

        public string Complemento11
        {
            get
            {
                if (this._complemento11.Length > 60)
                {
                    this._complemento12 = this._complemento11.Substring(60, Math.Min(60, this._complemento11.Length - 60));
                    return this._complemento11.Substring(0, 60);
                }
                else
                    return this._complemento11.PadRight(60, ' ');
            }
        }

        public string Complemento12
        {
            get
            {
                if (this._complemento12.Length > 60)
                {
                    this._complemento13 = this._complemento12.Substring(60, Math.Min(60, this._complemento12.Length - 60));
                    return this._complemento12.Substring(0, 60);
                }
                else
                    return this._complemento12.PadRight(60, ' ');
            }
        }

        public string Complemento13
        {
            get
            {
                if (this._complemento13.Length > 60)
                {
                    this._complemento14 = this._complemento13.Substring(60, Math.Min(60, this._complemento13.Length - 60));
                    return this._complemento13.Substring(0, 60);
                }
                else
                    return this._complemento13.PadRight(60, ' ');
            }
        }

        public string Complemento14
        {
            get
            {
                if (this._complemento14.Length > 60)
                {
                    this._complemento15 = this._complemento14.Substring(60, Math.Min(60, this._complemento14.Length - 60));
                    return this._complemento14.Substring(0, 60);
                }
                else
                    return this._complemento14.PadRight(60, ' ');
            }
        }

        /// <summary>
        /// Last link of the chain: text past 60 characters is cut, with no further field to receive
        /// it.
        /// </summary>
        public string Complemento15
        {
            get
            {
                if (this._complemento15.Length > 60)
                    return this._complemento15.Substring(0, 60);
                else
                    return this._complemento15.PadRight(60, ' ');
            }
        }

        public string ComissaoValor
        {
            get { return this._comissaoValor.ToString().Replace(",", "").PadLeft(14, '0'); }
        }

        public string AlterarDados
        {
            get { return this._alterarDados.PadRight(1, ' '); }
        }

        public int NumeroNotaFiscal
        {
            get { return this._numeroNotaFiscal; }
        }

        public string SerieNotaFiscal
        {
            get { return this._serieNotaFiscal; }
        }

        /// <summary>
        /// Left-pads with zeros to 3 characters, so "1" becomes "001" and an empty value becomes
        /// "000"; longer values are not cut.
        /// </summary>
        public string CSOSNSimplesNacional
        {
            get { return this._cSOSNSimplesNacional.PadLeft(3, '0'); }
        }

        #endregion

        #region Override Methods
        
        /// <summary>
        /// CSLA uses this as the object's identity, so rows that format to the same NumeroPedido
        /// share one id value.
        /// </summary>
        protected override object GetIdValue()
        {
            return this.NumeroPedido;
        }

        #endregion
        
        #region Construtores

        /// <summary>
        /// Private, so instances come only from Get, which the list calls with the reader already
        /// on a row.
        /// </summary>
        private FatuMaticItemPedidoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Factory Methods
        
        /// <summary>
        /// Builds one object from the reader's current row and leaves advancing the reader to the
        /// caller.
        /// </summary>
        internal static FatuMaticItemPedidoViewChildInfo Get(SafeDataReader dr)
        {
            return new FatuMaticItemPedidoViewChildInfo(dr);
        }
        
        #endregion

        #region Acesso a Dados



        /// <summary>
        /// Loads the column values first, then runs FetchChildren with the same reader.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            this.FetchObject(dr);
            this.FetchChildren(dr);
        }
        
        /// <summary>
        /// Columns are read by name, so their order in the view does not matter, but every named
        /// column must exist in the result. Any failure, such as a missing column or a type that
        /// GetInt32 or GetDecimal cannot read, is rethrown as DataReaderException; fields read
        /// before the failure keep their new values.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                this._informe = dr.GetString("Informe");
                this._tipoServico = dr.GetString("TipoServico");
                this._numeroPedidoCIPP = dr.GetString("NumeroPedidoCIPP");
                this._numeroPedidoCIV = dr.GetString("NumeroPedidoCIV");
                this._numeroPedidoOutros = dr.GetInt32("NumeroPedidoOutros");
                this._numeroOrcamento = dr.GetString("NumeroOrcamento");
                this._codDepartamento = dr.GetString("CodDepartamento");
                this._codProduto = dr.GetString("CodProduto");
                this._possuiComplemento = dr.GetString("PossuiComplemento");
                this._itemNumero = dr.GetInt32("ItemNumero");
                this._quantItem = dr.GetDecimal("QuantItem");
                // Passes the field's own EmptyIsMin setting, so an empty or NULL date keeps the
                // same meaning as the initial value.
                this._dataEntrega = dr.GetSmartDate("DataEntrega", this._dataEntrega.EmptyIsMin, DateTimeKind.Local);
                this._quantItemBaixada = dr.GetInt32("QuantItemBaixada");
                this._unidadeMedida = dr.GetString("UnidadeMedida");
                this._descProduto = dr.GetString("DescProduto");
                this._valorProduto = dr.GetDecimal("ValorProduto");
                this._valorDesconto = dr.GetDecimal("ValorDesconto");
                this._valorTotal = dr.GetDecimal("ValorTotal");
                this._ipipercent = dr.GetDecimal("IPIPercent");
                this._valorIPI = dr.GetDecimal("ValorIPI");
                this._icmspercent = dr.GetDecimal("ICMSPercent");
                this._reducaoICMS = dr.GetDecimal("ReducaoICMS");
                this._substTributria = dr.GetDecimal("SubstTributria");
                this._valorICMS = dr.GetDecimal("ValorICMS");
                this._codTributacao = dr.GetString("CodTributacao");
                this._codClassFiscal = dr.GetString("CodClassFiscal");
                this._situacaoTrib1 = dr.GetString("SituacaoTrib1");
                this._situacaoTrib2 = dr.GetString("SituacaoTrib2");
                this._fechado = dr.GetString("Fechado");
                this._percentComissao = dr.GetDecimal("PercentComissao");
                this._valorComissao = dr.GetDecimal("ValorComissao");
                this._dataVenda = dr.GetSmartDate("DataVenda", this._dataVenda.EmptyIsMin, DateTimeKind.Local);
                this._complemento1 = dr.GetString("Complemento1");
                this._complemento2 = dr.GetString("Complemento2");
                this._complemento3 = dr.GetString("Complemento3");
                this._complemento4 = dr.GetString("Complemento4");
                this._complemento5 = dr.GetString("Complemento5");
                this._complemento6 = dr.GetString("Complemento6");
                this._complemento7 = dr.GetString("Complemento7");
                this._complemento8 = dr.GetString("Complemento8");
                this._complemento9 = dr.GetString("Complemento9");
                this._complemento10 = dr.GetString("Complemento10");
                this._complemento11 = dr.GetString("Complemento11");
                this._complemento12 = dr.GetString("Complemento12");
                this._complemento13 = dr.GetString("Complemento13");
                this._complemento14 = dr.GetString("Complemento14");
                this._complemento15 = dr.GetString("Complemento15");
                this._comissaoValor = dr.GetDecimal("ComissaoValor");
                this._alterarDados = dr.GetString("AlterarDados");
                // Read only for the text that Complemento1 builds.
                this._placa = dr.GetString("Placa");
                this._numeroNotaFiscal = dr.GetInt32("NumeroNotaFiscal");
                this._serieNotaFiscal = dr.GetString("SerieNotaFiscal");
                this._cSOSNSimplesNacional = dr.GetString("CSOSNSimplesNacional");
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
