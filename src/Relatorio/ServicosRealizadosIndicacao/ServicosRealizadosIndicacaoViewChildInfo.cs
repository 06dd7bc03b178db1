/*
 * Read-only CSLA item holding one row of a view of services performed with referrals; it is filled
 * once from a SafeDataReader and not changed afterwards. Get is the only way in: it calls the
 * private constructor, which runs Fetch, which copies every column in FetchObject and then calls
 * FetchChildren. The properties ending in String turn the stored values into display text.
 */
using System;
using System.Data.SqlClient;
using System.ComponentModel;
using Csla.Data;
using Csla;
using Otimiza;
using OtimizaCsla;
using SIVPP.Library.Indicacao;

namespace SIVPP.Library.Relatorio.ServicosRealizadosIndicacao
{
    [Serializable()]
    public class ServicosRealizadosIndicacaoViewChildInfo : ReadOnlyBase<ServicosRealizadosIndicacaoViewChildInfo>
    {
        #region Variáveis

        private Guid _sivpp_IndicacoesId = Guid.Empty;
        private string _nomeIndicacao = string.Empty;
        private decimal _valorServico = 0;
        private string _numeroOs = string.Empty;
        private int _numeroNF = 0;
        private string _placa = string.Empty;
        private decimal _valorComissao = 0;
        private string _tipoIndicacao = string.Empty;
        private bool _pagamentoFatura = false;
        private string _tipoServico = string.Empty;
        private string _cpf_CNPJ = string.Empty;
        /// <summary>
        /// SmartDate(true) treats an empty date as the minimum value; the same EmptyIsMin setting
        /// is passed to GetSmartDate when reading, so a null DataAbertura keeps that meaning.
        /// </summary>
        private SmartDate _dataAbertura = new SmartDate(true);
        private string _contratante = string.Empty;

        #endregion
        #region Propriedades

        /// <summary>
        /// DataObjectField marks SIVPP_IndicacoesId as the key field for data-bound controls.
        /// </summary>
        [DataObjectField(true, false)]
        public Guid SIVPP_IndicacoesId
        {
            get { return _sivpp_IndicacoesId; }
        }

        public string NomeIndicacao
        {
            get { return _nomeIndicacao; }
        }

        public decimal ValorServico
        {
            get { return _valorServico; }
        }

        public string ValorServicoString
        {
            // The "c" format uses the current thread culture's currency symbol and separators.
            get { return _valorServico.ToString("c"); }
        }

        public string NumeroOs
        {
            get { return _numeroOs; }
        }

        public int NumeroNF
        {
            get { return _numeroNF; }
        }

        public string Placa
        {
            get { return _placa; }
        }

        public decimal ValorComissao
        {
            get { return _valorComissao; }
        }

        public string ValorComissaoString
        {
            get { return _valorComissao.ToString("c"); }
        }

        public string TipoIndicacao
        {
            get { return _tipoIndicacao; }
        }

        public bool PagamentoFatura
        {
            get { return _pagamentoFatura; }
        }

        public string PagamentoFaturaString
        {
            get
            {
                if (_pagamentoFatura)
                    return "Sim";
                return "Não";
            }
        }

        public string TipoServico
        {
            get { return _tipoServico; }
        }

        public string TipoServicoString
        {
            get
            {
                // The stored code goes through TipoServicoGarrariaListValue.GetEnum and then
                // GetValor to produce its display text.
                return SIVPP.Library.Listas.TipoServicoGarrariaListValue.GetValor(Listas.TipoServicoGarrariaListValue.GetEnum(_tipoServico));
            }
        }

        public string CPF_CNPJ
        {
            get { return _cpf_CNPJ; }
        }

        public string Contratante
        {
            get { return _contratante; }
        }

        public string CPF_CNPJString
        {
            get
            {
                // Passes two masks to RenderMask, one with 11 digit placeholders and one with 14;
                // RenderMask decides which of them to apply to the stored value.
                return MaskedString.RenderMask(_cpf_CNPJ, new string[] { "###.###.###-##", "##.###.###/####-##" });
            }
        }

        public DateTime DataAbertura
        {
            get { return _dataAbertura.Date; }
        }

        public string DataAberturaString
        {
            // SmartDate's Text, so an empty date shows as an empty string rather than the minimum
            // date.
            get { return _dataAbertura.Text; }
        }

        #endregion
        #region Identidade do Objeto

        protected override object GetIdValue()
        {
            // The referral id is reported to CSLA as this object's identity.
            return _sivpp_IndicacoesId;
        }

        #endregion
        #region Factory Methods

        internal static ServicosRealizadosIndicacaoViewChildInfo Get(SafeDataReader dr)
        {
            return new ServicosRealizadosIndicacaoViewChildInfo(dr);
        }

        #endregion
        #region Construtores

        private ServicosRealizadosIndicacaoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion
        #region Métodos Internos

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Column names must match the view's columns exactly; the opening date is read
                // with DateTimeKind.Local.
                this._sivpp_IndicacoesId = dr.GetGuid("SIVPP_IndicacoesId");
                this._nomeIndicacao = dr.GetString("NomeIndicacao");
                this._valorServico = dr.GetDecimal("ValorServico");
                this._numeroOs = dr.GetString("NumeroOs");
                this._numeroNF = dr.GetInt32("NumeroNF");
                this._placa = dr.GetString("Placa");
                this._valorComissao = dr.GetDecimal("ValorComissao");
                this._tipoIndicacao = dr.GetString("TipoIndicacao");
                this._pagamentoFatura = dr.GetBoolean("PagamentoFatura");
                this._tipoServico = dr.GetString("TipoServico");
                this._cpf_CNPJ = dr.GetString("CPF_CNPJ");
                this._dataAbertura = dr.GetSmartDate("DataAbertura", _dataAbertura.EmptyIsMin, DateTimeKind.Local);
                this._contratante = dr.GetString("Contratante");
            }
            catch (Exception X)
            {
                // Any read error, such as a missing column or a type mismatch, is rethrown wrapped
                // in DataReaderException.
                throw new DataReaderException(X);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}
