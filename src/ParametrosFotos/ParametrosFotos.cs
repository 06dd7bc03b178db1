/*
 * Reads photo and video parameters from the dbo.SIVPP_ParametrosFotos_View view, read-only. The
 * list type builds SQL text from a filter, an optional sort order and an optional row range, and
 * runs it on its own connection. It turns each returned row into a child object through the
 * child's internal Get, then records a total row count for paging. Two private commands run scalar
 * queries on the same view to get one Id or a row count, and GetCount is reused by the list fetch.
 * The partial class adds a lookup by company Id and Try wrappers that hand any exception to
 * TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock and return a Mensagem instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.ParametrosFotos
{
  #region Class: ParametrosFotosViewChildInfo
  /// <summary>
  /// Auto generated base class from SIVPPCodeGeneratorPlus (Business Class - ChildInfo).<br />
  /// </summary>
  [Serializable()]
  public class ParametrosFotosViewChildInfo : ReadOnlyBase<ParametrosFotosViewChildInfo>
  {
    #region Business Methods

    /// <summary>
    /// Only FetchObject assigns these fields, and it runs from the constructor, so they do not
    /// change after construction; if any column read fails, the constructor throws and no partly
    /// loaded object reaches callers.
    /// </summary>
    private Guid _id = Guid.Empty;
    private Guid _principal_EmpresaId = Guid.Empty;
    private string _fotoPadraoCIV = string.Empty;
    private bool _validarVideos;
    private string _pastaCopiaVideos = string.Empty;
    private int _tamanhoMinimoVideo;
    private string _pastaFotos = string.Empty;
    private bool _validarFotos;
    private int _minutosAntesAbertura;
    private int _minutosAposAbertura;
    private bool _copiarApenasVideosVinculados;
    private int _diasNotificacaoGravacao;
    private int _tempoMaximoExecucao;
    private bool _excluirSomenteVideosCopiados;
    private bool _monitorarPastasGravacao;
    private bool _estimarDiasEspacoGravacao;
    private bool _copiarVideosAoValidar;

    /// <summary>
    /// Gets the Id.
    /// </summary>
    /// <value>The Id.</value>
    [System.ComponentModel.DataObjectField(true, false)]
    public Guid Id
    {
      // This is the value GetIdValue returns and the value FindBy matches on.
      get { return _id; }
    }

    /// <summary>
    /// Gets the Principal_EmpresaId.
    /// </summary>
    /// <value>The Principal_EmpresaId.</value>
    public Guid Principal_EmpresaId
    {
      get { return _principal_EmpresaId; }
    }

    /// <summary>
    /// Gets the FotoPadraoCIV.
    /// </summary>
    /// <value>The FotoPadraoCIV.</value>
    public string FotoPadraoCIV
    {
      get { return _fotoPadraoCIV; }
    }

    /// <summary>
    /// Gets the ValidarVideos.
    /// </summary>
    /// <value>The ValidarVideos.</value>
    public bool ValidarVideos
    {
      get { return _validarVideos; }
    }

    /// <summary>
    /// Gets the PastaCopiaVideos.
    /// </summary>
    /// <value>The PastaCopiaVideos.</value>
    public string PastaCopiaVideos
    {
      get { return _pastaCopiaVideos; }
    }

    /// <summary>
    /// Gets the TamanhoMinimoVideo.
    /// </summary>
    /// <value>The TamanhoMinimoVideo.</value>
    public int TamanhoMinimoVideo
    {
      get { return _tamanhoMinimoVideo; }
    }

    /// <summary>
    /// Gets the PastaFotos.
    /// </summary>
    /// <value>The PastaFotos.</value>
    public string PastaFotos
    {
      get { return _pastaFotos; }
    }

    /// <summary>
    /// Gets the ValidarFotos.
    /// </summary>
    /// <value>The ValidarFotos.</value>
    public bool ValidarFotos
    {
      get { return _validarFotos; }
    }

    /// <summary>
    /// Gets the MinutosAntesAbertura.
    /// </summary>
    /// <value>The MinutosAntesAbertura.</value>
    public int MinutosAntesAbertura
    {
      get { return _minutosAntesAbertura; }
    }

    /// <summary>
    /// Gets the MinutosAposAbertura.
    /// </summary>
    /// <value>The MinutosAposAbertura.</value>
    public int MinutosAposAbertura
    {
      get { return _minutosAposAbertura; }
    }

    /// <summary>
    /// Gets the CopiarApenasVideosVinculados.
    /// </summary>
    /// <value>The CopiarApenasVideosVinculados.</value>
    public bool CopiarApenasVideosVinculados
    {
      get { return _copiarApenasVideosVinculados; }
    }

    /// <summary>
    /// Gets the DiasNotificacaoGravacao.
    /// </summary>
    /// <value>The DiasNotificacaoGravacao.</value>
    public int DiasNotificacaoGravacao
    {
      get { return _diasNotificacaoGravacao; }
    }

    /// <summary>
    /// Gets the TempoMaximoExecucao.
    /// </summary>
    /// <value>The TempoMaximoExecucao.</value>
    public int TempoMaximoExecucao
    {
      get { return _tempoMaximoExecucao; }
    }

    /// <summary>
    /// Gets the ExcluirSomenteVideosCopiados.
    /// </summary>
    /// <value>The ExcluirSomenteVideosCopiados.</value>
    public bool ExcluirSomenteVideosCopiados
    {
      get { return _excluirSomenteVideosCopiados; }
    }

    /// <summary>
    /// Gets the MonitorarPastasGravacao.
    /// </summary>
    /// <value>The MonitorarPastasGravacao.</value>
    public bool MonitorarPastasGravacao
    {
      get { return _monitorarPastasGravacao; }
    }

    /// <summary>
    /// Gets the EstimarDiasEspacoGravacao.
    /// </summary>
    /// <value>The EstimarDiasEspacoGravacao.</value>
    public bool EstimarDiasEspacoGravacao
    {
      get { return _estimarDiasEspacoGravacao; }
    }

    /// <summary>
    /// Gets the CopiarVideosAoValidar.
    /// </summary>
    /// <value>The CopiarVideosAoValidar.</value>
    public bool CopiarVideosAoValidar
    {
      get { return _copiarVideosAoValidar; }
    }

    /// <summary>
    /// Returns the object Id value
    /// </summary>
    protected override object GetIdValue()
    {
      // The CSLA base class uses this value as the object's identity, so two instances read from
      // rows with the same Id are treated as the same object.
      return _id;
    }

    #endregion

    #region Factory Methods

    /// <summary>
    /// Factory method. Loads a <see cref="ParametrosFotosViewChildInfo"/> object from the given DataReader.
    /// </summary>
    /// <param name="dr">The SafeDataReader to use.</param>
    /// <returns>A reference to the fetched <see cref="ParametrosFotosViewChildInfo"/> object.</returns>
    internal static ParametrosFotosViewChildInfo Get(SafeDataReader dr)
    {
      // Does not call Read: the caller must already have moved the reader onto a row, as
      // ExecuteFetch does in its while loop.
      return new ParametrosFotosViewChildInfo(dr);
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="dr">The SafeDataReader to use.</param>
    private ParametrosFotosViewChildInfo(SafeDataReader dr)
    {
      // Load from DataReader
      Fetch(dr);
    }

    #endregion

    #region Data Access Methods

    /// <summary>
    /// Loads values from the given DataReader and checks for children
    /// </summary>
    /// <param name="dr">The SafeDataReader to use.</param>
    private void Fetch(SafeDataReader dr)
    {
      // Both steps read the same current row; FetchChildren has no body, so all state comes from
      // FetchObject.
      FetchObject(dr);
      FetchChildren(dr);
    }


    /// <summary>
    /// Loads the current values from the given SafeDataReader
    /// </summary>
    /// <param name="dr">The SafeDataReader to use.</param>
    private void FetchObject(SafeDataReader dr)
    {
      try
      {
        // Column names must match the view exactly; a missing column or a type that does not fit
        // the Get call ends in the catch below.
        _id = dr.GetGuid("Id");
        _principal_EmpresaId = dr.GetGuid("Principal_EmpresaId");
        _fotoPadraoCIV = dr.GetString("FotoPadraoCIV");
        _validarVideos = dr.GetBoolean("ValidarVideos");
        _pastaCopiaVideos = dr.GetString("PastaCopiaVideos");
        _tamanhoMinimoVideo = dr.GetInt32("TamanhoMinimoVideo");
        _pastaFotos = dr.GetString("PastaFotos");
        _validarFotos = dr.GetBoolean("ValidarFotos");
        _minutosAntesAbertura = dr.GetInt32("MinutosAntesAbertura");
        _minutosAposAbertura = dr.GetInt32("MinutosAposAbertura");
        _copiarApenasVideosVinculados = dr.GetBoolean("CopiarApenasVideosVinculados");
        _diasNotificacaoGravacao = dr.GetInt32("DiasNotificacaoGravacao");
        _tempoMaximoExecucao = dr.GetInt32("TempoMaximoExecucao");
        _excluirSomenteVideosCopiados = dr.GetBoolean("ExcluirSomenteVideosCopiados");
        _monitorarPastasGravacao = dr.GetBoolean("MonitorarPastasGravacao");
        _estimarDiasEspacoGravacao = dr.GetBoolean("EstimarDiasEspacoGravacao");
        _copiarVideosAoValidar = dr.GetBoolean("CopiarVideosAoValidar");
      }
      catch (Exception ex)
      {
        // Wraps any read error so callers get a single exception type, with the original kept as
        // the inner exception.
        throw new DataReaderException(ex);
      }
    }

    private void FetchChildren(SafeDataReader dr)
    {
    }

    #endregion
  }
  #endregion

  #region Class: ParametrosFotosViewListInfo
  /// <summary>
  /// Auto generated base class from SIVPPCodeGeneratorPlus (Business Class - ReadOnlyListBase).<br />
  /// </summary>
  [Serializable()]
  public partial class ParametrosFotosViewListInfo : ReadOnlyListBase<ParametrosFotosViewListInfo, ParametrosFotosViewChildInfo>, Csla.Core.IReportTotalRowCount
  {
    #region Factory Methods

    /// <summary>
    /// Private, so instances come only from the static Get overloads through the data portal.
    /// </summary>
    private ParametrosFotosViewListInfo()
    { /* require use of factory method */
    }

    /// <summary>
    /// Loads a ParametrosFotos_ViewList collection.
    /// </summary>
    public static ParametrosFotosViewListInfo Get(string filter)
    {
      // The overloads chain Get(filter) to Get(filter, "") and then to Get(filter, "", 0, 0); a
      // rowEnd of 0 means no paging, so every matching row is loaded.
      return Get(filter, string.Empty);
    }

    /// <summary>
    /// Loads a ParametrosFotos_ViewList collection.
    /// </summary>
    public static ParametrosFotosViewListInfo Get(string filter, string sortOrder)
    {
      return Get(filter, sortOrder, 0, 0);
    }

    /// <summary>
    /// Loads a ParametrosFotos_ViewList collection.
    /// </summary>
    public static ParametrosFotosViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
      // The sort order goes through FilterParser.Parse before it becomes the ORDER BY text, while
      // the filter is passed on as given. This path always asks for the total row count.
      return DataPortal.Fetch<ParametrosFotosViewListInfo>(new FilterCriteria(filter, TalberiaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
    }

    /// <summary>
    /// Loads a ParametrosFotos_ViewList collection.
    /// </summary>
    public static ParametrosFotosViewListInfo GetById(Guid id)
    {
      // Returns a list, not a single item; it is empty when no row has that Id.
      return Get(TalberiaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
    }


    /// <summary>
    /// Gets a value that indicates an unique identifier for the object that matches the determined criterias.
    /// </summary>
    public static Guid GetId(string filter)
    {
      // Runs the command through the data portal and returns Guid.Empty when no row matches.
      return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
    }

    [Serializable()]
    private class GetIdCommand : CommandBase
    {
      private string _filter;
      public Guid Id
      {
        get { return _id; }
      }
      /// <summary>
      /// Stays Guid.Empty unless the query returns a row.
      /// </summary>
      private Guid _id = Guid.Empty;

      public GetIdCommand(string filter)
      {
        _filter = filter;
      }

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
          using (SqlCommand cm = cn.CreateCommand())
          {
            // An empty filter leaves out the WHERE clause, so the query scans the whole view. With
            // no ORDER BY, when several rows match, the query does not fix which Id comes first.
            string sqlCommand = "SELECT Id FROM dbo.SIVPP_ParametrosFotos_View WITH (NOLOCK)";
            if (_filter != string.Empty)
              sqlCommand += " WHERE " + _filter;

            cm.CommandType = CommandType.Text;
            cm.CommandText = sqlCommand;

            // ExecuteScalar returns the first column of the first row, or null when the query
            // returns no rows.
            object id = cm.ExecuteScalar();
            if (id != null)
              _id = (Guid)id;
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// Gets the object count.
    /// </summary>
    public static int GetCount(string filter)
    {
      // ExecuteFetch also uses this to get the total for a paged fetch, with the same filter.
      return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
    }

    [Serializable()]
    private class GetCountCommand : CommandBase
    {

      private int _count;
      public int Count
      {
        get { return _count; }
      }

      private string _filter = string.Empty;
      public GetCountCommand(string filter)
      {
        _filter = filter;
      }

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
          using (SqlCommand cm = cn.CreateCommand())
          {
            // count(*) always returns exactly one row holding an int, which is what the cast below
            // expects.
            string sqlCommand = "SELECT count(*) FROM dbo.SIVPP_ParametrosFotos_View WITH (NOLOCK)";
            if (_filter != string.Empty)
              sqlCommand += " WHERE " + _filter;

            cm.CommandType = CommandType.Text;
            cm.CommandText = sqlCommand;

            object count = cm.ExecuteScalar();
            if (count != null)
              _count = (int)count;
          }
        }
      }
    }

    /// <summary>
    /// Gets a SortedList collection that's associated with this collection.
    /// </summary>
    public SortedBindingList<ParametrosFotosViewChildInfo> GetSortedList()
    {
      // Wraps this list in a sorted view; sorting the view does not reorder this list.
      return new SortedBindingList<ParametrosFotosViewChildInfo>(this);
    }

    #region Data Access - Fetch

    [Serializable()]
    private class FilterCriteria
    {
      public string Filter = string.Empty;
      public string SortOrder = string.Empty;
      /// <summary>
      /// RowStart and RowEnd are inclusive row numbers counted from 1. A RowEnd of 0 or less turns
      /// paging off.
      /// </summary>
      public int RowStart;
      public int RowEnd;
      public bool RetrieveTotalRowCount;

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
    /// Adding items is only allowed while IsReadOnly is false. List-changed events are switched off
    /// so bound consumers do not get one notification per added row; both flags are set back after
    /// loading.
    /// </summary>
    private void DataPortal_Fetch(FilterCriteria criteria)
    {
      this.RaiseListChangedEvents = false;
      IsReadOnly = false;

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
        ExecuteFetch(cn, criteria);
      }

      IsReadOnly = true;
      this.RaiseListChangedEvents = true;
    }

    /// <summary>
    /// Load a ParametrosFotos_ViewListInfoCollection collection from the database.
    /// </summary>
    /// <param name="cn">The SqlConnection connection.</param>
    /// <param name="filter">The filter criteria.</param>
    /// <param name="sortOrder">The sort order criteria.</param>
    /// <param name="rowStart">The firs row retrieved.</param>
    /// <param name="rowEnd">The last row retrieved.</param>
    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
      // The filter is used as raw SQL after WHERE; nothing here checks it.
      string where = string.Empty;
      if (criteria.Filter != string.Empty)
      {
        where = @" WHERE " + criteria.Filter;
      }

      string orderBy = string.Empty;
      if (criteria.SortOrder != string.Empty)
      {
        orderBy = @" ORDER BY " + criteria.SortOrder;
      }

      // Modelo:SIVPP Implementada paginacao
      string sqlCommand = string.Empty;
      // Paging example: rows 1 to 20 become SELECT TOP 20 with the WHERE and ORDER BY applied
      // directly. Rows 21 to 40 use the ROW_NUMBER branch and keep Row 21 through 40, so TOP 40
      // never limits the result. A RowStart of 0 also uses that branch and returns rows 1 through
      // RowEnd.
      if (criteria.RowEnd > 0)
      {
        if (criteria.RowStart == 1)
        {
          sqlCommand = string.Format(@"SELECT TOP {0} * " +
                                     @"FROM dbo.SIVPP_ParametrosFotos_View WITH (NOLOCK) " +
                                     @"{1}{2}",
                                     criteria.RowEnd, where, orderBy);
        }
        else
        {
          sqlCommand = string.Format(@"SELECT TOP {3} * FROM (" +
                                    @"SELECT ROW_NUMBER() OVER ({0}) AS Row, * " +
                                    @"FROM dbo.SIVPP_ParametrosFotos_View WITH (NOLOCK) {1}) as Result " +
                                    @"WHERE Row >= {2} AND Row <= {3}",
                                    orderBy != string.Empty ? orderBy : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);

        }
      }
      else
      {
        // Without paging, every row matching the filter is returned in the requested order.
        sqlCommand = string.Format(@"SELECT * " +
                                  @"FROM dbo.SIVPP_ParametrosFotos_View WITH (NOLOCK) {0}{1}",
                                  where, orderBy);
      }

      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.Text;
        cm.CommandText = sqlCommand;
        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          while (dr.Read())
          {
            // Each row is read in place by the child constructor before the loop moves on to the
            // next row.
            Add(ParametrosFotosViewChildInfo.Get(dr));
          }
        }
      }

      // When paged, the total comes from a separate count query on the same filter, ignoring the
      // row range. For example, 45 matching rows fetched as rows 21 to 40 give Count 20 and
      // TotalRowCount 45. If the count is not requested, the total stays 0. When not paged, the
      // total is simply the number of rows loaded.
      if (criteria.RowEnd > 0)
      {
        if (criteria.RetrieveTotalRowCount)
        {
          _totalRowCount = GetCount(criteria.Filter);
        }
      }
      else
        _totalRowCount = this.Count;
    }

    /// <summary>
    /// Finds an element by it's "Id" property. (IsDirty = false)
    /// </summary>
    public ParametrosFotosViewChildInfo FindBy(Guid id)
    {
      // A linear scan over the loaded items only; a row that exists in the view but is outside the
      // fetched page is not found.
      foreach (ParametrosFotosViewChildInfo item in this)
      {
        if (item.Id.Equals(id))
        {
          return item;
        }
      }
      // Throws instead of returning null, so callers must catch the exception or be sure the Id is
      // present.
      throw new ArgumentException("Elemento não encontrado na lista");
    }

    #endregion

    #region IReportTotalRowCount Members
    /// <summary>
    /// Set only in ExecuteFetch; exposed through IReportTotalRowCount so callers can compute the
    /// number of pages.
    /// </summary>
    private int _totalRowCount;
    public int TotalRowCount
    {
      get { return _totalRowCount; }
    }


    #endregion
  }
  #endregion

  public partial class ParametrosFotosViewListInfo
  {
    /// <summary>
    /// Gets a value that indicates an unique identifier for the object that matches the determined criterias.
    /// </summary>
    public static ParametrosFotosViewListInfo GetByEmpresaId(Guid empresaId)
    {
      // Returns every row for the company, possibly none, through the unpaged Get(filter) path.
      return Get(TalberiaCsla.FilterParser.Format("Principal_EmpresaId = '{0}'", empresaId.ToString()));
    }

    /// <summary>
    /// businessObject is set to null before the call, so it is null whenever the call fails;
    /// callers check the returned Mensagem, which CatchGetBlock receives by reference when an
    /// exception is caught.
    /// </summary>
    public static TalberiaCoreSF.Mensagem TryGet(string filter, out ParametrosFotosViewListInfo businessObject)
    {
      TalberiaCoreSF.Mensagem mensagem = new TalberiaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(filter);
      }
      catch (Exception ex)
      {
        TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    /// <summary>
    /// Same pattern as TryGet, built on GetByEmpresaId.
    /// </summary>
    public static TalberiaCoreSF.Mensagem TryGetByEmpresaId(Guid empresaId, out ParametrosFotosViewListInfo businessObject)
    {
      TalberiaCoreSF.Mensagem mensagem = new TalberiaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        businessObject = GetByEmpresaId(empresaId);
      }
      catch (Exception ex)
      {
        TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    /// <summary>
    /// Same pattern, passing the sort order on to the two-argument Get.
    /// </summary>
    public static TalberiaCoreSF.Mensagem TryGet(string filter, string sortOrder, out ParametrosFotosViewListInfo businessObject)
    {
      TalberiaCoreSF.Mensagem mensagem = new TalberiaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(filter, sortOrder);
      }
      catch (Exception ex)
      {
        TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    /// <summary>
    /// Same pattern for a paged fetch; the result carries TotalRowCount when it succeeds.
    /// </summary>
    public static TalberiaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out ParametrosFotosViewListInfo businessObject)
    {
      TalberiaCoreSF.Mensagem mensagem = new TalberiaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(filter, sortOrder, rowStart, rowEnd);
      }
      catch (Exception ex)
      {
        TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    /// <summary>
    /// Same pattern over GetById, which returns a list that may be empty rather than failing when
    /// the Id is absent.
    /// </summary>
    public static TalberiaCoreSF.Mensagem TryGetById(Guid id, out ParametrosFotosViewListInfo businessObject)
    {
      TalberiaCoreSF.Mensagem mensagem = new TalberiaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        businessObject = GetById(id);
      }
      catch (Exception ex)
      {
        TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    /// <summary>
    /// count is 0 both on failure and when no row matches, so only the returned Mensagem tells the
    /// two cases apart.
    /// </summary>
    public static TalberiaCoreSF.Mensagem TryGetCount(string filter, out int count)
    {
      TalberiaCoreSF.Mensagem mensagem = new TalberiaCoreSF.Mensagem();
      count = 0;
      try
      {
        count = GetCount(filter);
      }
      catch (Exception ex)
      {
        TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }
      return mensagem;
    }
  }
}
