/*
 * Read-only snapshot of one payment row, built by the internal Get from a SafeDataReader that the
 * caller has already moved onto the row. It never calls Read itself, so a list loader can call Get
 * once per row. FetchObject copies the six columns into fields exposed only through getters. Any
 * read failure is wrapped in DataReaderException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using Csla;
using Csla.Data;
using OtimizaCoreSF;

namespace SIVPP.Library.Indicacao.IndicacaoPagamento
{
  /// <summary>
  /// IndicacaoPagamentoView (read only object).<br/>Este é um objeto autogerado do Layered Architecture Genarator.
  /// </summary>
  /// <remarks>Este é um objeto somente leitura. Para carregar as listas, utilizar o objeto IndicacaoPagamentoViewList</remarks>
  [Serializable()]
  public class IndicacaoPagamentoViewChildInfo : ReadOnlyBase<IndicacaoPagamentoViewChildInfo>
  {
    #region _ReadOnly_ Attributes and Properties

    private Guid _id = Guid.Empty;
    private Guid _sIVPP_IndicacoesId = Guid.Empty;
    private Guid _sIVPP_RecebimentosId = Guid.Empty;
    private decimal _valor = 0;
    /// <summary>
    /// Starts empty with EmptyIsMin true, and FetchObject passes that flag on, so a null
    /// DataPagamento column gives an empty date and empty DataPagamentoString text.
    /// </summary>
    private SmartDate _dataPagamento = new SmartDate(true);
    private string _situacao = string.Empty;

        [global::System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public Guid SIVPP_IndicacoesId
        {
            get { return _sIVPP_IndicacoesId; }
        }

        public Guid SIVPP_RecebimentosId
        {
            get { return _sIVPP_RecebimentosId; }
        }

        public decimal Valor
        {
            get { return _valor; }
        }

        public DateTime DataPagamento
        {
            get { return _dataPagamento.Date; }
        }

        public string DataPagamentoString
        {
            get { return _dataPagamento.Text; }
        }

        public string Situacao
        {
            get { return _situacao; }
        }

    #endregion

    #region _ReadOnly_ Methods

    /// <summary>
    /// Propriedade de Objeto. Obtém o valor da propriedade da Chave Primária
    /// </summary>
    protected override object GetIdValue()
    {
      return _id;
    }

    #endregion

    #region _ReadOnly_ Factory Methods

    /// <summary>
    /// Internal, so only code in this assembly builds these rows.
    /// </summary>
    internal static IndicacaoPagamentoViewChildInfo Get(SafeDataReader dr)
    {
        return new IndicacaoPagamentoViewChildInfo(dr);
    }

    #endregion

    #region _ReadOnly_ Constructor

    private IndicacaoPagamentoViewChildInfo(SafeDataReader dr)
    {
      Fetch(dr);
    }

    #endregion

    #region _ReadOnly_ Data Access

    private void Fetch(SafeDataReader dr)
    {
      FetchObject(dr);
      FetchChildren(dr);
    }

    private void FetchObject(SafeDataReader dr)
    {
      //Carrega os atributos
      try
      {
        _id = dr.GetGuid("Id");
        _sIVPP_IndicacoesId = dr.GetGuid("SIVPP_IndicacoesId");
        _sIVPP_RecebimentosId = dr.GetGuid("SIVPP_RecebimentosId");
        _valor = dr.GetDecimal("Valor");
        _dataPagamento = dr.GetSmartDate("DataPagamento", _dataPagamento.EmptyIsMin, DateTimeKind.Local);
        _situacao = dr.GetString("Situacao");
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
