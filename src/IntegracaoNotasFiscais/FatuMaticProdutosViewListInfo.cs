/*
 * Reads rows of dbo.IntergracaoFatuMatic_Produtos_View into read-only CSLA objects and writes them
 * out as a fixed-width text file named PRODUTOS.FSI. FatuMaticProdutosViewListInfo.Get builds a
 * criteria object, and the data portal passes it to DataPortal_Fetch, which opens a connection and
 * runs ExecuteFetch. Each reader row becomes one FatuMaticProdutosViewChildInfo through its
 * private constructor. The child keeps the raw column values, and its public string properties
 * turn each one into a padded field of set width. ExportarArquivo joins those fields in one fixed
 * order per product, strips combining accent marks, upper-cases the line and appends it to the
 * file.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.IntegracaoNotasFiscais
{
  /// <summary>
  /// One product row, held as the raw values read from the view. Each public property returns one
  /// value as a fixed-width field of the export record, so the order in which
  /// MontarRegistroProdutos appends them decides the column layout.
  /// </summary>
  [Serializable]
  public class FatuMaticProdutosViewChildInfo : ReadOnlyBase<FatuMaticProdutosViewChildInfo>
  {
    /// <summary>
    /// Read with GetInt32, so a TipoProduto column that is not an integer makes FetchObject throw.
    /// It is the only field rendered through ToString; the other fields are text except
    /// _dataCadastramento.
    /// </summary>
    private int _tipoProduto;

    /// <summary>
    /// Marks Informe as the key column for data binding. The getter pads the raw value to four
    /// characters, so "7" becomes "7   ". GetIdValue uses the raw value instead, and FindBy
    /// compares against this padded form. PadRight only widens, so a longer value comes back
    /// unchanged.
    /// </summary>
    [System.ComponentModel.DataObjectField(true, false)]
    public string Informe
    {
      get { return _informe.PadRight(4, ' '); }
    }

    public string CodigoProduto
    {
      // Unlike most fields, this one is cut as well as padded. A 35-character code keeps its first
      // 30 characters, and a 5-character code gets 25 trailing spaces, so the field is always
      // exactly 30 wide.
      get { if (_codigoProduto.Length > 30) return _codigoProduto.Substring(0, 30); else return _codigoProduto.PadRight(30, ' '); }
    }

    public string DescricaoProduto
    {
      // Same rule at 60 characters, so the description can neither push later fields to the right
      // nor leave them short.
      get { if (_descricaoProduto.Length > 60) return _descricaoProduto.Substring(0, 60); else return _descricaoProduto.PadRight(60, ' '); }
    }

    public string CodigoGrupoProduto
    {
      // Numeric fields follow one pattern: remove every comma, then left-pad with zeros. For "1,5"
      // this gives "15" and then "0000000015". The digits after the comma are kept, so the field
      // carries the value without its separator.
      get { return _codigoGrupoProduto.Replace(",", "").PadLeft(10, '0'); }
    }

    public string CodigoSubGrupoProduto
    {
      get { return _codigoSubGrupoProduto.Replace(",", "").PadLeft(10, '0'); }
    }

    public string UnidadeMedida
    {
      get { return _unidadeMedida.PadRight(3, ' '); }
    }

    public string ValorProduto
    {
      // At 14 wide, "12,50" becomes "1250" and then "00000000001250". Only commas are removed, so
      // a dot separator would stay in the output.
      get { return _valorProduto.Replace(",", "").PadLeft(14, '0'); }
    }

    public string TipoProduto
    {
      // Values 0 through 9 give one character, and PadRight(1) adds nothing to them. A value such
      // as 12 or -1 gives two characters.
      get { return _tipoProduto.ToString().PadRight(1, ' '); }
    }

    public string PesoLiquidoProduto
    {
      get { return _pesoLiquidoProduto.Replace(",", "").PadLeft(14, '0'); }
    }

    public string CodigoEmbalagem
    {
      get { return _codigoEmbalagem.Replace(",", "").PadLeft(3, '0'); }
    }

    public string MargemLucro
    {
      // Kept as text: commas are not removed, and padding is on the right with spaces, unlike the
      // comma-stripped numeric fields.
      get { return _margemLucro.PadRight(7, ' '); }
    }

    public string ProdutoFinal
    {
      get { return _produtoFinal.PadRight(1, ' '); }
    }

    public string MateriaPrima
    {
      get { return _materiaPrima.PadRight(1, ' '); }
    }

    public string Comissao
    {
      get { return _comissao.Replace(",", "").PadLeft(7, '0'); }
    }

    public string PesoEmbalagem
    {
      get { return _pesoEmbalagem.Replace(",", "").PadLeft(7, '0'); }
    }

    public string ItensEmbalagem
    {
      get { return _itensEmbalagem.Replace(",", "").PadLeft(7, '0'); }
    }

    public string QuantidadeEmbalagens
    {
      get { return _quantidadeEmbalagens.Replace(",", "").PadLeft(7, '0'); }
    }

    public string DataCadastramento
    {
      // Rendered as a two-digit day, two-digit month and four-digit year, with no separators, for
      // eight characters in all.
      get { return _dataCadastramento.ToString("ddMMyyyy"); }

    }

    public string CodigoClassificacao
    {
      get { return _codigoClassificacao.PadRight(3, ' '); }
    }

    public string CodigoTributacao
    {
      get { return _codigoTributacao.PadRight(2, ' '); }
    }

    public string SituacaoTributariaTabelaA
    {
      // Width 1 with zero padding, so an empty value becomes "0" and a one-digit value is kept as
      // it is.
      get { return _situacaoTributariaTabelaA.Replace(",", "").PadLeft(1, '0'); }
    }

    public string SituacaoTributariaTabelaB
    {
      get { return _situacaoTributariaTabelaB.Replace(",", "").PadLeft(2, '0'); }
    }

    public string AliquotaIPIProduto
    {
      get { return _aliquotaIPIProduto.Replace(",", "").PadLeft(14, '0'); }
    }

    public string AliquotaICMSProduto
    {
      get { return _aliquotaICMSProduto.Replace(",", "").PadLeft(14, '0'); }
    }

    public string ReducaoBaseICMS
    {
      get { return _reducaoBaseICMS.PadRight(1, ' '); }
    }

    public string ReducaoICMSProduto
    {
      get { return _reducaoICMSProduto.Replace(",", "").PadLeft(14, '0'); }
    }

    public string ReducaoINSSProduto
    {
      get { return _reducaoINSSProduto.Replace(",", "").PadLeft(14, '0'); }
    }

    public string SubstituicaoTributaria
    {
      get { return _substituicaoTributaria.Replace(",", "").PadLeft(14, '0'); }
    }

    public string PreencherComespacos
    {
      // Commas are stripped as in the numeric fields, but padding is on the right with spaces, so
      // an empty value yields fourteen blanks.
      get { return _preencherComespacos.Replace(",", "").PadRight(14, ' '); }
    }

    public string PrecoMedio
    {
      get { return _precoMedio.Replace(",", "").PadLeft(14, '0'); }
    }

    public string EstoqueMinimo
    {
      get { return _estoqueMinimo.Replace(",", "").PadLeft(14, '0'); }
    }

    public string EstoqueMaximo
    {
      get { return _estoqueMaximo.Replace(",", "").PadLeft(14, '0'); }
    }

    public string PontoPedido
    {
      get { return _pontoPedido.Replace(",", "").PadLeft(14, '0'); }
    }

    public string LoteMinimoCompra
    {
      get { return _loteMinimoCompra.Replace(",", "").PadLeft(14, '0'); }
    }

    public string UltimoCusto
    {
      get { return _ultimoCusto.Replace(",", "").PadLeft(14, '0'); }
    }

    public string ValorUnitario
    {
      get { return _valorUnitario.Replace(",", "").PadLeft(14, '0'); }
    }

    public string DiasEntrega
    {
      // Zero-padded to 8 without removing commas, unlike the other zero-padded fields around it.
      get { return _diasEntrega.PadLeft(8, '0'); }
    }

    public string Complemento1
    {
      // Each of the fifteen Complemento fields is padded with spaces to 50, which makes 750
      // characters together. They are not cut, so a value longer than 50 comes back whole.
      get { return _complemento1.PadRight(50, ' '); }
    }

    public string Complemento2
    {
      get { return _complemento2.PadRight(50, ' '); }
    }

    public string Complemento3
    {
      get { return _complemento3.PadRight(50, ' '); }
    }

    public string Complemento4
    {
      get { return _complemento4.PadRight(50, ' '); }
    }

    public string Complemento5
    {
      get { return _complemento5.PadRight(50, ' '); }
    }

    public string Complemento6
    {
      get { return _complemento6.PadRight(50, ' '); }
    }

    public string Complemento7
    {
      get { return _complemento7.PadRight(50, ' '); }
    }

    public string Complemento8
    {
      get { return _complemento8.PadRight(50, ' '); }
    }

    public string Complemento9
    {
      get { return _complemento9.PadRight(50, ' '); }
    }

    public string Complemento10
    {
      get { return _complemento10.PadRight(50, ' '); }
    }

    public string Complemento11
    {
      get { return _complemento11.PadRight(50, ' '); }
    }

    public string Complemento12
    {
      get { return _complemento12.PadRight(50, ' '); }
    }

    public string Complemento13
    {
      get { return _complemento13.PadRight(50, ' '); }
    }

    public string Complemento14
    {
      get { return _complemento14.PadRight(50, ' '); }
    }

    public string Complemento15
    {
      get { return _complemento15.PadRight(50, ' '); }
    }

    public string FichaTecnica
    {
      get { return _fichaTecnica.PadRight(140, ' '); }
    }

    public string DataInicial
    {
      // DataInicial and DataFinal arrive as text and are only padded to 8. They are not formatted
      // the way DataCadastramento is.
      get { return _dataInicial.PadRight(8, ' '); }
    }

    public string DataFinal
    {
      get { return _dataFinal.PadRight(8, ' '); }
    }

    public string SituacaoTributariaCOFINS
    {
      // The three tax-situation codes are zero-padded to 2 without removing commas. The record
      // writes PIS before COFINS, even though COFINS is declared first here.
      get { return _situacaoTributariaCOFINS.PadLeft(2, '0'); }
    }

    public string SituacaoTributariaPIS
    {
      get { return _situacaoTributariaPIS.PadLeft(2, '0'); }
    }

    public string SituacaoTributariaIPI
    {
      get { return _situacaoTributariaIPI.PadLeft(2, '0'); }
    }

    public string CSOSNSimplesNacional
    {
      get { return _cSOSNSimplesNacional.PadLeft(3, '0'); }
    }

    public string AlterarDados
    {
      get { return _alterarDados.PadRight(1, ' '); }
    }

    /// <summary>
    /// CSLA uses this value as the object's identity. It is the raw Informe, not the padded
    /// property.
    /// </summary>
    protected override object GetIdValue()
    {
      return _informe;
    }

    /// <summary>
    /// Called by ExecuteFetch once per reader row. The reader must already be positioned on a row.
    /// </summary>
    internal static FatuMaticProdutosViewChildInfo Get(SafeDataReader dr)
    {
      return new FatuMaticProdutosViewChildInfo(dr);
    }

    #region Constructor

    /// <summary>
    /// Every text field starts empty, and SafeDataReader.GetString returns an empty string for a
    /// database null. The getters can therefore call Replace and PadRight without null checks.
    /// </summary>
    private string _informe = string.Empty;
    private string _codigoProduto = string.Empty;
    private string _descricaoProduto = string.Empty;
    private string _codigoGrupoProduto = string.Empty;
    private string _codigoSubGrupoProduto = string.Empty;
    private string _unidadeMedida = string.Empty;
    private string _valorProduto = string.Empty;
    private string _pesoLiquidoProduto = string.Empty;
    private string _codigoEmbalagem = string.Empty;
    private string _margemLucro = string.Empty;
    private string _produtoFinal = string.Empty;
    private string _materiaPrima = string.Empty;
    private string _comissao = string.Empty;
    private string _pesoEmbalagem = string.Empty;
    private string _itensEmbalagem = string.Empty;
    private string _quantidadeEmbalagens = string.Empty;
    /// <summary>
    /// SmartDate(true) sets EmptyIsMin, and FetchObject passes that flag back when reading, so a
    /// null DataCadastramento is treated as the minimum date.
    /// </summary>
    private Csla.SmartDate _dataCadastramento = new Csla.SmartDate(true);
    private string _codigoClassificacao = string.Empty;
    private string _codigoTributacao = string.Empty;
    private string _situacaoTributariaTabelaA = string.Empty;
    private string _situacaoTributariaTabelaB = string.Empty;
    private string _aliquotaIPIProduto = string.Empty;
    private string _aliquotaICMSProduto = string.Empty;
    private string _reducaoBaseICMS = string.Empty;
    private string _reducaoICMSProduto = string.Empty;
    private string _reducaoINSSProduto = string.Empty;
    private string _substituicaoTributaria = string.Empty;
    private string _preencherComespacos = string.Empty;
    private string _precoMedio = string.Empty;
    private string _estoqueMinimo = string.Empty;
    private string _estoqueMaximo = string.Empty;
    private string _pontoPedido = string.Empty;
    private string _loteMinimoCompra = string.Empty;
    private string _ultimoCusto = string.Empty;
    private string _valorUnitario = string.Empty;
    private string _diasEntrega = string.Empty;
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
    private string _fichaTecnica = string.Empty;
    private string _dataInicial = string.Empty;
    private string _dataFinal = string.Empty;
    private string _situacaoTributariaPIS = string.Empty;
    private string _situacaoTributariaCOFINS = string.Empty;
    private string _situacaoTributariaIPI = string.Empty;
    private string _cSOSNSimplesNacional = string.Empty;
    private string _alterarDados = string.Empty;

    /// <summary>
    /// Private, so rows are only created through Get(SafeDataReader).
    /// </summary>
    private FatuMaticProdutosViewChildInfo(SafeDataReader dr)
    {
      Fetch(dr);
    }
    #endregion

    #region Fetch

    /// <summary>
    /// Reads the row's own columns first and then any child collections. FetchChildren reads
    /// nothing.
    /// </summary>
    private void Fetch(SafeDataReader dr)
    {
      // Fetch data for this object
      FetchObject(dr);
      // Fetch child collections
      FetchChildren(dr);
    }

    private void FetchObject(SafeDataReader dr)
    {
      // Every column is read by name, so a column missing from the view or of an unexpected type
      // fails here and is rethrown as a DataReaderException.
      try
      {
          _informe = dr.GetString("Informe");
 					_codigoProduto = dr.GetString("CodigoProduto");
 					_descricaoProduto = dr.GetString("DescricaoProduto");
 					_codigoGrupoProduto = dr.GetString("CodigoGrupoProduto");
 					_codigoSubGrupoProduto = dr.GetString("CodigoSubGrupoProduto");
 					_unidadeMedida = dr.GetString("UnidadeMedida");
 					_valorProduto = dr.GetString("ValorProduto");
 					_tipoProduto = dr.GetInt32("TipoProduto");
 					_pesoLiquidoProduto = dr.GetString("PesoLiquidoProduto");
 					_codigoEmbalagem = dr.GetString("CodigoEmbalagem");
 					_margemLucro = dr.GetString("MargemLucro");
 					_produtoFinal = dr.GetString("ProdutoFinal");
 					_materiaPrima = dr.GetString("MateriaPrima");
 					_comissao = dr.GetString("Comissao");
 					_pesoEmbalagem = dr.GetString("PesoEmbalagem");
 					_itensEmbalagem = dr.GetString("ItensEmbalagem");
 					_quantidadeEmbalagens = dr.GetString("QuantidadeEmbalagens");
 					_dataCadastramento = dr.GetSmartDate("DataCadastramento", _dataCadastramento.EmptyIsMin, DateTimeKind.Local);
 					_codigoClassificacao = dr.GetString("CodigoClassificacao");
 					_codigoTributacao = dr.GetString("CodigoTributacao");
 					_situacaoTributariaTabelaA = dr.GetString("SituacaoTributariaTabelaA");
 					_situacaoTributariaTabelaB = dr.GetString("SituacaoTributariaTabelaB");
 					_aliquotaIPIProduto = dr.GetString("AliquotaIPIProduto");
 					_aliquotaICMSProduto = dr.GetString("AliquotaICMSProduto");
 					_reducaoBaseICMS = dr.GetString("ReducaoBaseICMS");
 					_reducaoICMSProduto = dr.GetString("ReducaoICMSProduto");
 					_reducaoINSSProduto = dr.GetString("ReducaoINSSProduto");
 					_substituicaoTributaria = dr.GetString("SubstituicaoTributaria");
 					_preencherComespacos = dr.GetString("PreencherComespacos");
 					_precoMedio = dr.GetString("PrecoMedio");
 					_estoqueMinimo = dr.GetString("EstoqueMinimo");
 					_estoqueMaximo = dr.GetString("EstoqueMaximo");
 					_pontoPedido = dr.GetString("PontoPedido");
 					_loteMinimoCompra = dr.GetString("LoteMinimoCompra");
 					_ultimoCusto = dr.GetString("UltimoCusto");
 					_valorUnitario = dr.GetString("ValorUnitario");
 					_diasEntrega = dr.GetString("DiasEntrega");
 					_complemento1 = dr.GetString("Complemento1");
 					_complemento2 = dr.GetString("Complemento2");
 					_complemento3 = dr.GetString("Complemento3");
 					_complemento4 = dr.GetString("Complemento4");
 					_complemento5 = dr.GetString("Complemento5");
 					_complemento6 = dr.GetString("Complemento6");
 					_complemento7 = dr.GetString("Complemento7");
 					_complemento8 = dr.GetString("Complemento8");
 					_complemento9 = dr.GetString("Complemento9");
 					_complemento10 = dr.GetString("Complemento10");
 					_complemento11 = dr.GetString("Complemento11");
 					_complemento12 = dr.GetString("Complemento12");
 					_complemento13 = dr.GetString("Complemento13");
 					_complemento14 = dr.GetString("Complemento14");
 					_complemento15 = dr.GetString("Complemento15");
 					_fichaTecnica = dr.GetString("FichaTecnica");
 					_dataInicial = dr.GetString("DataInicial");
 					_dataFinal = dr.GetString("DataFinal");
 					_situacaoTributariaPIS = dr.GetString("SituacaoTributariaPIS");
 					_situacaoTributariaCOFINS = dr.GetString("SituacaoTributariaCOFINS");
 					_situacaoTributariaIPI = dr.GetString("SituacaoTributariaIPI");
 					_cSOSNSimplesNacional = dr.GetString("CSOSNSimplesNacional");
 					_alterarDados = dr.GetString("AlterarDados");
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

  /// <summary>
  /// Read-only collection of product rows, filled only inside DataPortal_Fetch, plus the file
  /// export. It implements Csla.Core.IReportTotalRowCount so a pager can learn how many rows match
  /// the filter even when only one page was loaded.
  /// </summary>
  [Serializable]
  public class FatuMaticProdutosViewListInfo : ReadOnlyListBase<FatuMaticProdutosViewListInfo, FatuMaticProdutosViewChildInfo>,
                                                Csla.Core.IReportTotalRowCount
  {
    #region  Business Methods 
    /// <summary>
    /// Set by ExecuteFetch. For a paged load it holds the full match count; otherwise it holds the
    /// number of rows loaded. It stays 0 for a paged load that does not request the count.
    /// </summary>
    private int _totalRowCount = 0;

    /// <summary>
    /// Linear scan that returns the first child whose padded Informe equals the argument. Callers
    /// must pass the four-character form, such as "7   " rather than "7". With duplicates, the
    /// earliest in list order wins. When nothing matches, it throws ArgumentException instead of
    /// returning null.
    /// </summary>
    public FatuMaticProdutosViewChildInfo FindBy(string informe)
    {
      foreach (FatuMaticProdutosViewChildInfo child in this)
      {
        if (child.Informe.Equals(informe))
          return child;
      }
      throw new ArgumentException("Elemento não encontrado na lista");
    }

    public int TotalRowCount
    {
      get { return _totalRowCount; }
    }
    #endregion
    #region Factory Methods

    private FatuMaticProdutosViewListInfo()
    {
    }

    /// <summary>
    /// The overloads chain down: a missing sort becomes an empty sort order, and rowStart 0 with
    /// rowEnd 0 means no paging, so every matching row is loaded.
    /// </summary>
    public static FatuMaticProdutosViewListInfo Get(string filter)
    {
      return Get(filter, string.Empty);
    }

    public static FatuMaticProdutosViewListInfo Get(string filter, string sortOrder)
    {
      return Get(filter, sortOrder, 0, 0);
    }

    public static FatuMaticProdutosViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
      // Goes through the CSLA data portal, which calls DataPortal_Fetch with this criteria. The
      // sort text passes through FilterParser.Parse first, and the total row count is always
      // requested.
      return DataPortal.Fetch<FatuMaticProdutosViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
    }

    /// <summary>
    /// Returns the Informe of the first row the filter selects, or an empty string when no row
    /// matches.
    /// </summary>
    public static string GetInforme(string filter)
    {
      GetInformeCommand cmd = DataPortal.Execute<GetInformeCommand>(new GetInformeCommand(filter));
      return cmd.Informe;
    }

    /// <summary>
    /// Runs its own COUNT query, independent of any list already loaded.
    /// </summary>
    public static int GetCount(string filter)
    {
      GetCountCommand cmd = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
      return cmd.Count;
    }

    public Csla.SortedBindingList<FatuMaticProdutosViewChildInfo> GetSortedList()
    {
      // Returns a sorted view over this list and leaves the list's own order as loaded.
      return new Csla.SortedBindingList<FatuMaticProdutosViewChildInfo>(this);
    }
    #endregion

    #region Data Access

    /// <summary>
    /// Carries the query parameters to DataPortal_Fetch. It is serializable so the data portal can
    /// send it to wherever the fetch runs.
    /// </summary>
    [Serializable()]
    private class FilterCriteria
    {
      /// <summary>
      /// RowEnd of 0 means no paging; a positive RowEnd turns paging on in ExecuteFetch.
      /// </summary>
      public int RowStart;
      public int RowEnd;
      public bool RetrieveTotalRowCount;
      public string Filter = string.Empty;
      public string SortOrder = string.Empty;

      public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
      {
        Filter = filter;
        SortOrder = sortOrder;
        RowStart = rowStart;
        RowEnd = rowEnd;
        RetrieveTotalRowCount = retrieveTotalRowCount;
      }
    }
    /// <summary>
    /// ReadOnlyListBase refuses Add while IsReadOnly is true, so the flag is lowered for the fill
    /// and raised again afterwards. List-changed events are muted so bound controls do not react to
    /// every added row.
    /// </summary>
    private void DataPortal_Fetch(FilterCriteria criteria)
    {
      RaiseListChangedEvents = false;
      IsReadOnly = false;
      using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
      {
        try
        {
          cn.Open();
        }
        catch (Exception ex)
        {
          // Only a failure to open the connection is wrapped here. Errors from running the query
          // surface from ExecuteFetch and are not caught by this handler.
          throw new DatabaseConnectionException(cn, ex);
        }
        ExecuteFetch(cn, criteria);
      }
      IsReadOnly = true;
      RaiseListChangedEvents = true;
    }

    /// <summary>
    /// Builds the SELECT text from the criteria, fills the list row by row and then sets the total
    /// row count. The filter text goes verbatim after WHERE and the sort text after ORDER BY, so
    /// both must already be valid SQL fragments for this view.
    /// </summary>
    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
      string filter = string.Empty;
      if (criteria.Filter != string.Empty)
      {
        filter = string.Format(" WHERE {0}", criteria.Filter);
      }
      string sortOrder = string.Empty;
      if (criteria.SortOrder != string.Empty)
      {
        sortOrder = string.Format(" ORDER BY {0}", criteria.SortOrder);
      }
      string sql = string.Empty;
      // A positive RowEnd turns on paging. RowStart and RowEnd are 1-based and inclusive.
      if (criteria.RowEnd > 0)
      { 
        if (criteria.RowStart == 1)
        {
          // The first page needs no row numbering: TOP RowEnd with the filter and sort gives rows
          // 1 to RowEnd directly.
          sql = string.Format("SELECT TOP {0} * FROM dbo.IntergracaoFatuMatic_Produtos_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
        }
        else
        {
            // Later pages number the filtered rows with ROW_NUMBER and keep those from RowStart
            // through RowEnd, so RowStart 11 and RowEnd 20 give ten rows. ROW_NUMBER requires an
            // ORDER BY inside OVER, so ORDER BY (SELECT NULL) is supplied when no sort is given,
            // and rows are then numbered in no defined order. A RowStart of 0 also lands here and,
            // since Row starts at 1, returns rows 1 to RowEnd.
            sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.IntergracaoFatuMatic_Produtos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                                                                                                                                                  sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)",
                                                                                                                                                  filter,
                                                                                                                                                  criteria.RowStart,
                                                                                                                                                  criteria.RowEnd);
        }
      }
      else
      {
        // Without paging, every row matching the filter is returned in the requested order.
        sql = string.Format("SELECT * FROM dbo.IntergracaoFatuMatic_Produtos_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
      }
      using (SqlCommand cmd = cn.CreateCommand())
      {
        cmd.CommandType = CommandType.Text;
        cmd.CommandText = sql;
        using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
        {
          while (dr.Read())
          {
            // Add works here only because DataPortal_Fetch lowered IsReadOnly before calling this
            // method.
            Add(FatuMaticProdutosViewChildInfo.Get(dr));
          }
        }
      }
      // A paged load holds one page at most, so the total comes from a second COUNT query with the
      // same filter. Without paging, the loaded count is already the total.
      if (criteria.RowEnd > 0)
      {
        if (criteria.RetrieveTotalRowCount == true)
        {
          _totalRowCount = GetCount(criteria.Filter);
        }
      }
      else
      {
        _totalRowCount = this.Count;
      }
    }

    /// <summary>
    /// Command object run through the data portal. Count is read from the executed instance that
    /// DataPortal.Execute returns.
    /// </summary>
    [Serializable()]
    private class GetCountCommand : CommandBase
    {
      private int _count = 0;
      public int Count
      {
        get { return _count; }
      }

      private string _filter = string.Empty;

      public GetCountCommand(string filter)
      {
        _filter = filter;
      }

      /// <summary>
      /// Opens its own connection, separate from the one used to fill the list.
      /// </summary>
      protected override void DataPortal_Execute()
      {
        using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
        {
          try
          {
            cn.Open();
          }
          catch (Exception ex)
          {
            throw new DatabaseConnectionException(cn, ex);
          }
          using (SqlCommand cmd = cn.CreateCommand())
          {
            string sql = "SELECT count(*) FROM dbo.IntergracaoFatuMatic_Produtos_View WITH (NOLOCK)";
            if (_filter != string.Empty)
            {
              sql = string.Format("{0} WHERE {1}", sql, _filter);
            }
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sql;
            // SQL Server returns COUNT(*) as an int, which matches the cast. A null result leaves
            // Count at 0.
            object result = cmd.ExecuteScalar();
            if (result != null)
            {
              _count = (int)result;
            }
          }
        }
      }
    }

    [Serializable]
    private class GetInformeCommand : CommandBase
    {
      private string _informe = string.Empty;

      private string _filter = String.Empty;

      public string Informe
      {
        get { return _informe; }
      }

      public GetInformeCommand(string filter)
      {
        _filter = filter;
      }

      /// <summary>
      /// ExecuteScalar returns the first column of the first row. When the filter selects several
      /// rows, only the first in the server's order is kept. With no rows the result is null, and
      /// Informe stays empty.
      /// </summary>
      protected override void DataPortal_Execute()
      {
        using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
        {
          try
          {
            cn.Open();
          }
          catch (Exception ex)
          {

            throw new DatabaseConnectionException(cn, ex);
          }
          using (SqlCommand cmd = cn.CreateCommand())
          {
            string sql = "SELECT Informe FROM dbo.IntergracaoFatuMatic_Produtos_View WITH (NOLOCK)";
            if (_filter != string.Empty)
            {
              sql = string.Format("{0} WHERE {1}", sql, _filter);
            }
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sql;

            object result = cmd.ExecuteScalar();
            if (result != null)
            {
              _informe = (string)result;
            }
          }
        }
      }
    }
    #endregion

    #region Exporta TXT

    /// <summary>
    /// fileName is used as a folder, and the output is always PRODUTOS.FSI inside it. When fileName
    /// is null or empty, it returns false without touching the disk. Otherwise it deletes any
    /// existing file, writes one line per child in list order and returns true, so an empty list
    /// leaves no file at all.
    /// </summary>
    public bool ExportarArquivo(string fileName, string codigoEmpresa)
    {
      try
      {
        if (!string.IsNullOrEmpty(fileName))
        {
          string path = string.Format(@"{0}\PRODUTOS.FSI", fileName);
          if (File.Exists(path))
            File.Delete(path);

          foreach (FatuMaticProdutosViewChildInfo child in this)
          {
            // The writer is opened in append mode for each child, so lines build up in list order.
            // ASCII encoding turns characters outside its range into '?', which is why each line
            // goes through RemoverAcentos first.
            StreamWriter F = new StreamWriter(path, true, Encoding.ASCII);
            F.WriteLine(MontarRegistroProdutos(child));
            F.Flush();
            F.Close();
          }
          return true;
        }
        else
          return false;
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Joins the fields in the file's column order, so moving or adding an Append shifts every
    /// later column. When every value fits its width and the date gives eight digits, the line is
    /// 1309 characters long.
    /// </summary>
    private string MontarRegistroProdutos(FatuMaticProdutosViewChildInfo child)
    {
      StringBuilder registro = new StringBuilder();
      registro.Append(child.Informe);
      registro.Append(child.CodigoProduto);
      registro.Append(child.DescricaoProduto);
      registro.Append(child.CodigoGrupoProduto);
      registro.Append(child.CodigoSubGrupoProduto);
      registro.Append(child.UnidadeMedida);
      registro.Append(child.ValorProduto);
      registro.Append(child.TipoProduto);
      registro.Append(child.PesoLiquidoProduto);
      registro.Append(child.CodigoEmbalagem);
      registro.Append(child.MargemLucro);
      registro.Append(child.ProdutoFinal);
      registro.Append(child.MateriaPrima);
      registro.Append(child.Comissao);
      registro.Append(child.PesoEmbalagem);
      registro.Append(child.ItensEmbalagem);
      registro.Append(child.QuantidadeEmbalagens);
      registro.Append(child.DataCadastramento);
      registro.Append(child.CodigoClassificacao);
      registro.Append(child.CodigoTributacao);
      registro.Append(child.SituacaoTributariaTabelaA);
      registro.Append(child.SituacaoTributariaTabelaB);
      registro.Append(child.AliquotaIPIProduto);
      registro.Append(child.AliquotaICMSProduto);
      registro.Append(child.ReducaoBaseICMS);
      registro.Append(child.ReducaoICMSProduto);
      registro.Append(child.ReducaoINSSProduto);
      registro.Append(child.SubstituicaoTributaria);
      registro.Append(child.PreencherComespacos);
      registro.Append(child.PrecoMedio);
      registro.Append(child.EstoqueMinimo);
      registro.Append(child.EstoqueMaximo);
      registro.Append(child.PontoPedido);
      registro.Append(child.LoteMinimoCompra);
      registro.Append(child.UltimoCusto);
      registro.Append(child.ValorUnitario);
      registro.Append(child.DiasEntrega);
      registro.Append(child.Complemento1);
      registro.Append(child.Complemento2);
      registro.Append(child.Complemento3);
      registro.Append(child.Complemento4);
      registro.Append(child.Complemento5);
      registro.Append(child.Complemento6);
      registro.Append(child.Complemento7);
      registro.Append(child.Complemento8);
      registro.Append(child.Complemento9);
      registro.Append(child.Complemento10);
      registro.Append(child.Complemento11);
      registro.Append(child.Complemento12);
      registro.Append(child.Complemento13);
      registro.Append(child.Complemento14);
      registro.Append(child.Complemento15);
      registro.Append(child.FichaTecnica);
      registro.Append(child.DataInicial);
      registro.Append(child.DataFinal);
      registro.Append(child.SituacaoTributariaPIS);
      registro.Append(child.SituacaoTributariaCOFINS);
      registro.Append(child.SituacaoTributariaIPI);
      registro.Append(child.CSOSNSimplesNacional);
      registro.Append(child.AlterarDados);

      // Padding happens before accent removal. A precomposed accented letter counted as one
      // character when padded and is still one character after its mark is dropped, so field
      // widths hold.
      return RemoverAcentos(registro.ToString());
    }

    /// <summary>
    /// Decomposes the text to Unicode form D, where an accented letter becomes its base letter
    /// followed by combining marks. It then drops those marks and upper-cases the rest. "Ação"
    /// decomposes to A, c, combining cedilla, a, combining tilde, o and comes back as "ACAO".
    /// </summary>
    private string RemoverAcentos(String texto)
    {
      var textoNormalizado = texto.Normalize(NormalizationForm.FormD);

      StringBuilder sbReturn = new StringBuilder();
      for (int i = 0; i < textoNormalizado.Length; i++)
        if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(textoNormalizado[i]) != System.Globalization.UnicodeCategory.NonSpacingMark)
          sbReturn.Append(textoNormalizado[i]);

      return sbReturn.ToString().ToUpper();
    }
    #endregion
  }
}
