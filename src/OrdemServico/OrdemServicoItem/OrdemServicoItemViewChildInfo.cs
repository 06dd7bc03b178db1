/*
 * Read-only projection of one row of the order-service item view, filled from a SafeDataReader by
 * the list that owns it. Get passes the reader to the private constructor. The constructor's Fetch
 * copies each column into a field inside a try block that wraps any read error in a
 * Csla.DataReaderException. The due date is not read from the row but computed from the opening
 * date plus the validity months and days. Several properties derive display text or amounts from
 * the stored fields. GetBlankObject gives an instance with every field at its default.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;

using Csla.Data;

namespace SIVPP.Library.OrdemServico.OrdemServicoItem
{
	[Serializable]
	public class OrdemServicoItemViewChildInfo : Csla.ReadOnlyBase<OrdemServicoItemViewChildInfo>
	{
        #region Attributes

        private Guid _id = Guid.Empty;
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;
        private string _sIVPP_OrdensServicoNumero = string.Empty;
        private string _tipoServico = string.Empty;
        private Guid _sIVPP_ServicosId = Guid.Empty;
        private decimal _valor = 0;
        private decimal _desconto = 0;
        private decimal _descontoMaximo = 0;
        private decimal _valorLiquido = 0;
        private Listas.StatusOrdemServicoItemEnum _situacao;
        private string _nomeServico = string.Empty;
        private int _validadeDias = 0;
        private int _validadeMes = 0;
        /// <summary>
        /// SmartDate(true) treats an empty date as the minimum value. The DataAbertura fetch reuses
        /// this EmptyIsMin setting.
        /// </summary>
        private Csla.SmartDate _dataVencimento = new Csla.SmartDate(true);
        private Csla.SmartDate _dataAbertura = new Csla.SmartDate(true);
        private Guid _principal_EmpresasId = Guid.Empty;
        /// <summary>
        /// Defaults to true, so a blank object reports an initial inspection.
        /// </summary>
        private bool _inspecao = true;
        private bool _emitiuSegundaVia = false;
        private DateTime _dataConclusao = DateTime.MinValue;
        private bool _documentoImpresso = false;
        private bool _numeroEquipamentoObrigatorio = false;
        private bool _permitePrimeiraInspecao = false;
        #endregion Attributes

        #region Get & Set
        
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        public Guid SIVPP_OrdensServicoId
        {
            get
            {
                return _sIVPP_OrdensServicoId;
            }
        }

        public string SIVPP_OrdensServicoNumero
        {
            get
            {
                return _sIVPP_OrdensServicoNumero;
            }
        }

        public string TipoServico
        {
            get
            {
                return _tipoServico;
            }
        }

        /// <summary>
        /// Converts the stored TipoServico code to its enum through the Listas lookup, then to the
        /// lookup's display text.
        /// </summary>
        public string TipoServicoString
        {
            get
            {
                return Listas.TipoServicoGarrariaListValue.GetValor(Listas.TipoServicoGarrariaListValue.GetEnum(_tipoServico));
            }
        }

        public Guid SIVPP_ServicosId
        {
            get
            {
                return _sIVPP_ServicosId;
            }
        }

        public decimal Valor
        {
            get
            {
                return _valor;
            }
        }

        public decimal Desconto
        {
            get
            {
                return _desconto;
            }
        }

        public decimal DescontoMaximo
        {
            get
            {
                return _descontoMaximo;
            }
        }

        /// <summary>
        /// The discount as a money amount, that is the gap between the gross and net values. Valor
        /// 100 and ValorLiquido 85 give 15.
        /// </summary>
        public decimal DescontoEmMoeda
        {
            get
            {
                return _valor - _valorLiquido;
            }
        }

        public decimal ValorLiquido
        {
            get
            {
                return _valorLiquido;
            }
        }

        public Listas.StatusOrdemServicoItemEnum Situacao
        {
            get
            {
                return _situacao;
            }
        }

        /// <summary>
        /// SituacaoCodigo and SituacaoValor map the same enum through the same Listas lookup: one
        /// returns the stored code, the other the display text.
        /// </summary>
        public string SituacaoCodigo
        {
            get
            {
                return Listas.StatusOrdemServicoItemListValue.GetCodigo(_situacao);
            }
        }

        public string SituacaoValor
        {
            get
            {
                return Listas.StatusOrdemServicoItemListValue.GetValor(_situacao);
            }
        }

        public string NomeServico
        {
            get
            {
                return _nomeServico;
            }
        }

        public int ValidadeDias
        {
            get
            {
                return _validadeDias;
            }
        }

        public int ValidadeMes
        {
            get
            {
                return _validadeMes;
            }
        }

        /// <summary>
        /// Date part of the computed due date; see FetchObject for how it is derived.
        /// </summary>
        public DateTime DataVencimento
        {
            get
            {
                return _dataVencimento.Date;
            }
        }

        /// <summary>
        /// The SmartDate text, which is empty when the date is empty.
        /// </summary>
        public string DataVencimentoString
        {
            get
            {
                return _dataVencimento.Text;
            }
        }

        public DateTime DataAbertura
        {
            get
            {
                return _dataAbertura.Date;
            }
        }

        public string DataAberturaString
        {
            get
            {
                return _dataAbertura.Text;
            }
        }

        public Guid Principal_EmpresasId
        {
            get
            {
                return _principal_EmpresasId;
            }
        }

        public bool Inspecao
        {
            get
            {
                return _inspecao;
            }
        }

        public bool EmitiuSegundaVia
        {
            get
            {
                return _emitiuSegundaVia;
            }
        }

        public DateTime DataConclusao
        {
            get
            {
                return _dataConclusao;
            }
        }

        /// <summary>
        /// Maps the flag to display text: true gives "Inicial" and false gives "Reinspeção".
        /// </summary>
        public string InspecaoString
        {
            get
            {
                if (_inspecao)
                    return "Inicial";
                else
                    return "Reinspeção";
            }
        }

        public bool DocumentoImpresso
        {
            get
            {
                return _documentoImpresso;
            }
        }

        public bool NumeroEquipamentoObrigatorio
        {
            get
            {
                return _numeroEquipamentoObrigatorio;
            }
        }

        public bool PermitePrimeiraInspecao
        {
            get
            {
                return _permitePrimeiraInspecao;
            }
        }
        #endregion Get & Set

        #region Factory Methods

        /// <summary>
        /// Returns the row Id as the identity value CSLA uses for this object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Called by the list for each row while its reader is positioned on that row. The reader
        /// is not advanced here.
        /// </summary>
        internal static OrdemServicoItemViewChildInfo Get(SafeDataReader dr)
        {
            return new OrdemServicoItemViewChildInfo(dr);
        }

        #endregion Factory Methods

        #region System.Object Overrides

        #endregion System.Object Overrides

        #region Constructor

        private OrdemServicoItemViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion Constructor

        #region Data Access - Fetch

        /// <summary>
        /// Passes null, so Fetch returns at once and all fields keep their initial values: empty
        /// Guids, zero amounts and empty dates.
        /// </summary>
        public static OrdemServicoItemViewChildInfo GetBlankObject()
        {
            return new OrdemServicoItemViewChildInfo(null);
        }

        /// <summary>
        /// A null reader is the blank-object case. Otherwise the current row is copied field by
        /// field.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            if (dr == null)
            {
                return;
            }
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                this._id = dr.GetGuid("Id");
                this._sIVPP_OrdensServicoId = dr.GetGuid("SIVPP_OrdensServicoId");
                this._sIVPP_OrdensServicoNumero = dr.GetString("SIVPP_OrdensServicoNumero");
                this._tipoServico = dr.GetString("TipoServico");
                this._sIVPP_ServicosId = dr.GetGuid("SIVPP_ServicosId");
                this._valor = dr.GetDecimal("Valor");
                this._desconto = dr.GetDecimal("Desconto");
                this._descontoMaximo = dr.GetDecimal("DescontoMaximo");
                this._valorLiquido = dr.GetDecimal("ValorLiquido");
                // The stored Situacao code is converted to the enum through the Listas lookup.
                this._situacao = Listas.StatusOrdemServicoItemListValue.GetEnum(dr.GetString("Situacao"));
                this._nomeServico = dr.GetString("NomeServico");
                this._validadeDias = dr.GetInt32("ValidadeDia");
                this._validadeMes = dr.GetInt32("ValidadeMes");
                // The due date is derived rather than read, with months added first and then days.
                // Example: ValidadeMes 1 and ValidadeDias 10 give one calendar month after opening
                // plus ten days. AddMonths clamps to the last day of a shorter month before the
                // days are added.
                DateTime date = dr.GetDateTime("DataAbertura");
                date = date.AddMonths(this._validadeMes);
                this._dataVencimento = new Csla.SmartDate(date.AddDays(this._validadeDias));
                // Read as a SmartDate with Local kind, keeping the empty-is-min setting of the
                // field's initial value.
                this._dataAbertura = dr.GetSmartDate("DataAbertura", this._dataAbertura.EmptyIsMin, DateTimeKind.Local);
                this._principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                this._inspecao = dr.GetBoolean("Inspecao");
                this._emitiuSegundaVia = dr.GetBoolean("EmitiuSegundaVia");
                // Read as a plain DateTime, so no SmartDate empty handling applies.
                this._dataConclusao = dr.GetDateTime("DataConclusao");
                this._documentoImpresso = dr.GetBoolean("DocumentoImpresso");
                this._numeroEquipamentoObrigatorio = dr.GetBoolean("NumeroEquipamentoObrigatorio");
                this._permitePrimeiraInspecao = dr.GetBoolean("PermitePrimeiraInspecao");
            }
            catch (Exception ex)
            {
                // Any failure while reading or converting a column is rethrown as
                // Csla.DataReaderException, wrapping the original exception.
                throw new Csla.DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion Data Access - Fetch
    }
}
