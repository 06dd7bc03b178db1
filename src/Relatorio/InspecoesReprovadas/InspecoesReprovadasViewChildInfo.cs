/*
 * Holds one read-only row of the failed-inspections report, copied column by column from a CSLA
 * SafeDataReader when the row is created. Code in the same assembly calls Get with a reader
 * already on a row. The private constructor then runs Fetch, which fills the fields in FetchObject
 * and afterwards calls FetchChildren, which loads nothing. From then on the values come out only
 * through getters: dates are exposed both as DateTime and as text, and the status is also mapped
 * through a list lookup.
 */
using System;
using System.Data;
using Csla;
using Csla.Data;
using System.ComponentModel;

namespace SIVPP.Library.Relatorio.InspecoesReprovadas
{
  [Serializable]
  public class InspecoesReprovadasViewChildInfo : ReadOnlyBase<InspecoesReprovadasViewChildInfo>
  {
    #region Business Methods

    #region Propriedades

    private string _numeroOs = string.Empty;
    /// <summary>
    /// DataObjectField(true, false) marks NumeroOs as the key column for binding tools, and
    /// GetIdValue returns the same value as the row's identity.
    /// </summary>
    [System.ComponentModel.DataObjectField(true, false)]
    public string NumeroOs
    {
      get { return this._numeroOs; }
    }

    private string _cippNumero = string.Empty;
    public string CippNumero
    {
      get { return this._cippNumero; }
    }

    private string _documentoInspecao = string.Empty;
    public string DocumentoInspecao
    {
      get { return this._documentoInspecao; }
    }

    private string _item = string.Empty;
    public string Item
    {
      get { return this._item; }
    }

    private string _descricao = string.Empty;
    public string Descricao
    {
      get { return this._descricao; }
    }

    private string _descricaoAdicional = string.Empty;
    public string DescricaoAdicional
    {
      get { return this._descricaoAdicional; }
    }

    /// <summary>
    /// SmartDate(true) treats an empty date as the minimum value, so a row with no emission date
    /// gives DateTime.MinValue from DataEmissao and empty text from DataEmissaoString.
    /// </summary>
    private SmartDate _dataEmissao = new SmartDate(true);
    public DateTime DataEmissao
    {
      get { return this._dataEmissao.Date; }
    }

    public string DataEmissaoString
    {
      get { return this._dataEmissao.Text; }
    }

    private bool _emitirNotaFiscal = false;
    public bool EmitirNotaFiscal
    {
      get { return this._emitirNotaFiscal; }
    }

    private string _canceladoPor = string.Empty;
    public string CanceladoPor
    {
      get { return this._canceladoPor; }
    }

    private string _canceladoMotivo = string.Empty;
    public string CanceladoMotivo
    {
      get { return this._canceladoMotivo; }
    }

    private bool _cancelado = false;
    public bool Cancelado
    {
      get { return this._cancelado; }
    }

    private string _situacao = string.Empty;
    public string Situacao
    {
      get { return this._situacao; }
    }

    /// <summary>
    /// Recupera o valor o(a) Situacao na tabela Sivpp.OrdemServico
    /// para a ordem de serviço atual.
    /// </summary>
    public string SituacaoValor
    {
      // Not stored: each read maps the stored Situacao text through
      // StatusOrdemServicoListValue.GetValorStatus.
      get { return SIVPP.Library.Listas.StatusOrdemServicoListValue.GetValorStatus(this._situacao); }
    }

    private string _observacao = string.Empty;
    public string Observacao
    {
      get { return this._observacao; }
    }

    private SmartDate _dataVencimento = new SmartDate(true);
    public DateTime DataVencimento
    {
      get { return this._dataVencimento.Date; }
    }

    public string DataVencimentoString
    {
      get { return this._dataVencimento.Text; }
    }

    private SmartDate _dataRetorno = new SmartDate(true);
    public DateTime DataRetorno
    {
      get { return this._dataRetorno.Date; }
    }

    public string DataRetornoString
    {
      get { return this._dataRetorno.Text; }
    }

    private SmartDate _dataAbertura = new SmartDate(true);
    public DateTime DataAbertura
    {
      get { return this._dataAbertura.Date; }
    }

    public string DataAberturaString
    {
      get { return this._dataAbertura.Text; }
    }

    /// <summary>
    /// Read as an int from the reader, while the search class filters this column as text.
    /// </summary>
    private int _prisma = 0;
    public int Prisma
    {
      get { return this._prisma; }
    }

    private string _chassi = string.Empty;
    public string Chassi
    {
      get { return this._chassi; }
    }

    private string _fiscal_NfseNumero = string.Empty;
    public string Fiscal_NfseNumero
    {
      get { return this._fiscal_NfseNumero; }
    }

    private string _cpfCnpj = string.Empty;
    public string CpfCnpj
    {
      get { return this._cpfCnpj; }
    }

    private string _contratante = string.Empty;
    public string Contratante
    {
      get { return this._contratante; }
    }

    private int _numeroNotaFiscal = 0;
    public int NumeroNotaFiscal
    {
      get { return this._numeroNotaFiscal; }
    }

    private decimal _recebimentoValor = 0;
    public decimal RecebimentoValor
    {
      get { return this._recebimentoValor; }
    }

    private int _reinspecao = 0;
    public int Reinspecao
    {
      get { return this._reinspecao; }
    }

    private Guid _principal_ContatosContratanteId = Guid.Empty;
    public Guid Principal_ContatosContratanteId
    {
      get { return this._principal_ContatosContratanteId; }
    }

    #endregion
    #region Metodos

    protected override object GetIdValue()
    {
      // The order number is the identity value, so two rows with the same NumeroOs share one
      // identity.
      return this._numeroOs;
    }

    #endregion

    #region Factory Methods

    /// <summary>
    /// The reader must already be on the row to copy, because FetchObject reads the current record
    /// and never advances it.
    /// </summary>
    internal static InspecoesReprovadasViewChildInfo Get(SafeDataReader dr)
    {
      return new InspecoesReprovadasViewChildInfo(dr);
    }

    private InspecoesReprovadasViewChildInfo(SafeDataReader dr)
    {
      Fetch(dr);
    }

    #endregion

    #region CSLA DataPortal

    private void Fetch(SafeDataReader dr)
    {
      FetchObject(dr);
      FetchChildren(dr);
    }

    private void FetchObject(SafeDataReader dr)
    {
      try
      {
        // SafeDataReader returns empty strings, zero, false or Guid.Empty for null columns, so
        // these fields hold those defaults instead of null.
        this._numeroOs = dr.GetString("NumeroOs");
        this._cippNumero = dr.GetString("CippNumero");
        this._documentoInspecao = dr.GetString("DocumentoInspecao");
        this._item = dr.GetString("Item");
        this._descricao = dr.GetString("Descricao");
        this._descricaoAdicional = dr.GetString("DescricaoAdicional");
        // Passing the field's own EmptyIsMin keeps the empty-date rule chosen at declaration, and
        // the value is tagged as local time.
        this._dataEmissao = dr.GetSmartDate("DataEmissao", this._dataEmissao.EmptyIsMin, DateTimeKind.Local);
        this._emitirNotaFiscal = dr.GetBoolean("EmitirNotaFiscal");
        this._canceladoPor = dr.GetString("CanceladoPor");
        this._canceladoMotivo = dr.GetString("CanceladoMotivo");
        this._cancelado = dr.GetBoolean("Cancelado");
        this._situacao = dr.GetString("Situacao");
        this._observacao = dr.GetString("Observacao");
        this._dataVencimento = dr.GetSmartDate("DataVencimento", this._dataVencimento.EmptyIsMin, DateTimeKind.Local);
        this._dataRetorno = dr.GetSmartDate("DataRetorno", this._dataRetorno.EmptyIsMin, DateTimeKind.Local);
        this._dataAbertura = dr.GetSmartDate("DataAbertura", this._dataAbertura.EmptyIsMin, DateTimeKind.Local);
        this._prisma = dr.GetInt32("Prisma");
        this._chassi = dr.GetString("Chassi");
        this._fiscal_NfseNumero = dr.GetString("Fiscal_NfseNumero");
        this._cpfCnpj = dr.GetString("CpfCnpj");
        this._contratante = dr.GetString("Contratante");
        this._numeroNotaFiscal = dr.GetInt32("NumeroNotaFiscal");
        this._recebimentoValor = dr.GetDecimal("RecebimentoValor");
        this._reinspecao = dr.GetInt32("Reinspecao");
        this._principal_ContatosContratanteId = dr.GetGuid("Principal_ContatosContratanteId");
      }
      catch (Exception ex)
      {
        // Any failure, such as a missing column or a type mismatch, is rethrown as a
        // DataReaderException, with the original exception kept as the inner one.
        throw new Csla.DataReaderException(ex);
      }
    }

    /// <summary>
    /// Runs after FetchObject but loads nothing, so a row has no child objects.
    /// </summary>
    private void FetchChildren(SafeDataReader dr)
    {
    }

    #endregion
    #endregion
  }
}
