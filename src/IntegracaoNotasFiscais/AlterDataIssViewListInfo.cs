/*
 * Loads rows of the view dbo.Integracao_Alterdata_ISS_View into a read-only CSLA list, merges rows
 * that share a note number, and writes the merged notes to a text file, one record per note. The
 * static Get overloads go through DataPortal.Fetch to DataPortal_Fetch and ExecuteFetch, which
 * build the SQL from a FilterCriteria. GetCount and GetIdentificadorNota run single scalar queries
 * through private command objects. ExportarArquivo builds each record with MontarRegistro, which
 * strips accents and uppercases the text through RemoverAcentos.
 */
using System;
using System.Windows;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Globalization;
using Csla;
using Csla.Data;
using TalberiaCsla;

namespace SIVPP.Library.IntegracaoNotasFiscais {
  [Serializable()]
  public class AlterDataIssViewListInfo : ReadOnlyListBase<AlterDataIssViewListInfo, AlterDataIssViewChildInfo>, Csla.Core.IReportTotalRowCount {

    #region " Business Methods "

    /// <summary>
    /// Set by ExecuteFetch and exposed through TotalRowCount for IReportTotalRowCount.
    /// </summary>
    private int _totalRowCount;

    #endregion

    #region " Factory Methods "

    private AlterDataIssViewListInfo() { /* require use of factory methods */ }

    public static AlterDataIssViewListInfo Get(string filter)
    {
      // An empty sort order is passed on to the next overload.
      return Get(filter, string.Empty);
    }

    public static AlterDataIssViewListInfo Get(string filter, string sortOrder)
    {
      // RowStart and RowEnd of 0 turn paging off, so every matching row is loaded.
      return Get(filter, sortOrder, 0, 0);
    }

    public static AlterDataIssViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
      // The total row count is always requested. With paging on, this runs a second count query
      // after the page loads.
      return DataPortal.Fetch<AlterDataIssViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
    }

    public static string GetIdentificadorNota(string filter)
    {
      // The filter is appended after WHERE unchanged. The first column of the first row becomes
      // the result, or it stays empty if the query returns nothing.
      GetIdentificadorNotaCommand client = DataPortal.Execute<GetIdentificadorNotaCommand>(new GetIdentificadorNotaCommand(filter));
      return client.IdentificadorNota;
    }

    public static int GetCount(string filter)
    {
      // Counts view rows, not merged notes, so it can be higher than the number of list items.
      GetCountCommand client = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
      return client.Count;
    }

    public Csla.SortedBindingList<AlterDataIssViewChildInfo> GetSortedList()
    {
      // Gives callers a sortable view that wraps this list.
      return new Csla.SortedBindingList<AlterDataIssViewChildInfo>(this);
    }

    #endregion

    #region " Data Access "

    [Serializable()]
    private class GetCountCommand : Csla.CommandBase
    {
      private int _count;

      public int Count
      {
        get { return _count; }
      }

      private string _filter = string.Empty;

      public GetCountCommand(string filter)
      {
        this._filter = filter;
      }

      /// <summary>
      /// Opens its own connection and wraps any open failure in DatabaseConnectionException, the
      /// same pattern used by the other data access methods here.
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

          using (SqlCommand cm = cn.CreateCommand())
          {
            string sql = "SELECT count(*) FROM dbo.Integracao_Alterdata_ISS_View WITH (NOLOCK)";
            // An empty filter counts the whole view.
            if (this._filter != string.Empty) sql += " WHERE " + this._filter;
            cm.CommandType = CommandType.Text;
            cm.CommandText = sql;

            object obj = cm.ExecuteScalar();
            if (obj != null)
            {
              // SQL Server's count(*) returns int, so the unboxing cast matches.
              this._count = (int)obj;
            }
          }
        }
      }
    }

    [Serializable()]
    private class GetIdentificadorNotaCommand : Csla.CommandBase
    {
      private string _identificadorNota = string.Empty;

      public string IdentificadorNota
      {
        get { return _identificadorNota; }
      }

      private string _filter;

      public GetIdentificadorNotaCommand(string filter)
      {
        this._filter = filter;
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
            string sql = "SELECT IdentificadorNota FROM dbo.Integracao_Alterdata_ISS_View WITH (NOLOCK)";
            if (this._filter != string.Empty) sql += " WHERE " + this._filter;
            cm.CommandType = CommandType.Text;
            cm.CommandText = sql;

            object obj = cm.ExecuteScalar();
            if (obj != null)
            {
              this._identificadorNota = (string)obj;
            }
          }
        }
      }
    }

    /// <summary>
    /// Change notification is paused and the list made writable so that Add works while loading.
    /// Both are restored only after the fetch succeeds.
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
        // The connection stays open for the whole read and closes when the using block ends.
        ExecuteFetch(cn, criteria);
      }
      IsReadOnly = true;
      this.RaiseListChangedEvents = true;
    }

    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
      string filter = string.Empty;
      if (criteria.Filter != string.Empty) filter = " WHERE " + criteria.Filter;

      string sort = string.Empty;
      if (criteria.SortOrder != string.Empty) sort = " ORDER BY " + criteria.SortOrder;

      string sql = string.Empty;
      // A positive RowEnd turns paging on, and RowStart is then 1-based.
      if (criteria.RowEnd > 0)
      {
        // The first page needs no row numbering. For example, rows 1 to 20 become SELECT TOP 20
        // with the filter and sort.
        if (criteria.RowStart == 1)
        {
          sql = string.Format("SELECT TOP {0} * FROM dbo.Integracao_Alterdata_ISS_View WITH (NOLOCK) {1}{2}",
                              criteria.RowEnd, filter, sort);
        }
        else
        {
          // ROW_NUMBER requires an ORDER BY, so ORDER BY (SELECT NULL) is used when no sort is
          // given. For RowStart 21 and RowEnd 40, rows numbered 21 to 40 are returned. A RowStart
          // of 0 behaves like 1 because Row begins at 1.
          sql = string.Format("SELECT TOP {3} * FROM " +
                "(SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.Integracao_Alterdata_ISS_View WITH (NOLOCK) {1}) as Result " +
                "WHERE Row >= {2} AND Row <= {3}"
                , sort != string.Empty ? sort : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
        }
      }
      else
      {
        // Without paging, the whole filtered and sorted view is read.
        sql = string.Format("SELECT * FROM dbo.Integracao_Alterdata_ISS_View WITH (NOLOCK) {0}{1}", filter, sort);
      }

      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.Text;
        cm.CommandText = sql;
        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          while (dr.Read())
          {
            // Merging happens after paging, so a page of N rows can give fewer than N items.
            AlterDataIssViewChildInfo child = AlterDataIssViewChildInfo.Get(dr);

            #region Rotina para verificar se a nota que será agora inserida no List já existe,
            // caso exista a discriminação do serviço é acrescentada à existente e a nota não é inserida novamente na lista.

            Boolean notaExistente = false;
            // Every existing item is scanned, so all items with the same NumeroNota receive the
            // text.
            foreach (AlterDataIssViewChildInfo item in this)
            {
              if (item.NumeroNota == child.NumeroNota)
              {
                // The trimmed description is appended only if it does not already appear anywhere
                // inside the existing text, since this is a substring test.
                if (!item.DiscriminacaoServico.Contains(child.DiscriminacaoServico.Trim()))
                {
                  item.AlteraDiscriminacaoServico(child.DiscriminacaoServico.Trim());
                }
                notaExistente = true;
              }
            }
            if (!notaExistente)
              this.Add(child);
            #endregion
          }
        }
      }
            
      if (criteria.RowEnd > 0)
      {
        // With paging, the total comes from a separate count query over the same filter.
        if (criteria.RetrieveTotalRowCount)
          _totalRowCount = GetCount(criteria.Filter);
      }
      else
      {
        // Without paging, the total is the number of merged items, not the number of rows read.
        _totalRowCount = this.Count;
      }
    }

    [Serializable()]
    private class FilterCriteria
    {
      public string Filter = string.Empty;
      public string SortOrder = string.Empty;
      public int RowStart;
      public int RowEnd;
      public bool RetrieveTotalRowCount;

      public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
      {
        this.Filter = filter;
        this.SortOrder = sortOrder;
        this.RowStart = rowStart;
        this.RowEnd = rowEnd;
        this.RetrieveTotalRowCount = retrieveTotalRowCount;
      }
    }

    #endregion

    #region " Additional Info "
    public int TotalRowCount
    {
      get { return _totalRowCount; }
    }

    /// <summary>
    /// Returns the first child whose IdentificadorNotaISS matches exactly, and throws
    /// ArgumentException if there is none.
    /// </summary>
    public AlterDataIssViewChildInfo FindBy(string identificadorNotaIss)
    {
      foreach (AlterDataIssViewChildInfo child in this)
      {
        if (child.IdentificadorNotaISS.Equals(identificadorNotaIss))
        {
          return child;
        }
      }
      throw new ArgumentException("Elemento não encontrado na lista");
    }

    #endregion

    #region " Exportar Arquivo "

    /// <summary>
    /// Returns false without touching the file system for a null or empty name. An empty list
    /// deletes any existing file, creates none, and still returns true.
    /// </summary>
    public bool ExportarArquivo(string fileName)
    {
      try
      {
        if (!string.IsNullOrEmpty(fileName))
        {
          // Deleting first is required because each record is then written in append mode.
          if (File.Exists(fileName))
            File.Delete(fileName);

          // Numbers the records from 1, padded to six digits. For example, the seventh note gets
          // 000007.
          int registroSeqencial = 0;
          foreach (AlterDataIssViewChildInfo child in this)
          {
            registroSeqencial ++;
            // A new writer is opened in append mode for each record. ASCII encoding turns any
            // non-ASCII character left after RemoverAcentos into '?'.
            StreamWriter sw = new StreamWriter(fileName, true, Encoding.ASCII);
            sw.WriteLine(MontarRegistro(child, registroSeqencial.ToString().PadLeft(6, '0')));
            sw.Flush();
            sw.Close();
          }
          return true;
        }
        return false;
      }
      catch (Exception e)
      {
        throw e;
      }
    }

    /// <summary>
    /// Appends the fields with no separator, so the order of the Append calls is the record layout.
    /// Each value is written as its ToString text.
    /// </summary>
    private string MontarRegistro(AlterDataIssViewChildInfo child, string registroSeqüencial)
    {
      StringBuilder sb = new StringBuilder();

      sb.Append(child.IdentificadorNotaISS);
      sb.Append(child.CodigoEmpresa);
      sb.Append(child.Data);
      sb.Append(child.NumeroNota);
      sb.Append(child.Serie);
      sb.Append(child.ValorNota);
      sb.Append(child.ValorIsentoNota);
      sb.Append(child.AliquotaISS);
      sb.Append(child.ValorImposto);
      sb.Append(child.ValorMaterial);
      sb.Append(child.ValorBaseServicoPrestadoTerceiros);
      sb.Append(child.AliquotaImpostoServicoTerceiros);
      sb.Append(child.ValorImpostoRetidoServicoTerceiros);
      sb.Append(child.CodigoContabilClientePlanoContas);
      sb.Append(child.CodigoLancamentoAutomaticoValorNota);
      sb.Append(child.CodigoLancamentoAutomaticoValorISS);
      sb.Append(child.CodigoLancamentoAutomaticoValorMaterial);
      sb.Append(child.CodigoLancamentoAutomaticoValorIRRF);
      // The six-digit sequence number sits between the IRRF posting code and the client CNPJ code.
      sb.Append(registroSeqüencial);
      sb.Append(child.CodigoCNPJCliente);
      sb.Append(child.Nome);
      sb.Append(child.Endereco);
      sb.Append(child.Bairro);
      sb.Append(child.Cidade);
      sb.Append(child.CEP);
      sb.Append(child.Uf);
      sb.Append(child.Telefone);
      sb.Append(child.CnpjCpf);
      sb.Append(child.InscricaoEstadual);
      sb.Append(child.Conta);
      sb.Append(child.BaseInssRetido);
      sb.Append(child.AliquotaInssRetido);
      sb.Append(child.ValorInssRetido);
      sb.Append(child.ValorDeducao);
      sb.Append(child.ValorIssRetido);
      sb.Append(child.Cancelamento);
      sb.Append(child.TipoNotaRecibo);

      sb.Append(child.CodigoLancamentoAutomaticoValorPIS);
      sb.Append(child.CodigoLancamentoAutomaticoValorCOFINS);
      sb.Append(child.CodigoLancAutomaticoValorCSLL);
      sb.Append(child.ValorPISRetido);
      sb.Append(child.ValorCOFINSRetido);
      sb.Append(child.ValorCSLLRetido);
      sb.Append(child.CodigoServicoSP);
      sb.Append(child.CodigoLancamentoAutomaticoSubempreitada);
      sb.Append(child.ValorSubempreitada);
      sb.Append(child.CodigoLancamentoAutomaticoISSRetido);
      sb.Append(child.CodigoLancamentoAutomaticoINSSRetido);
      sb.Append(child.CodigoModelo);
      sb.Append(child.TipoRecolhimento);
      sb.Append(child.NumeroAIDF);
      sb.Append(child.AnoAIDF);
      sb.Append(child.BaseComDeducao);
      sb.Append(child.CodigoOperacao);
      sb.Append(child.StatusdaNotaDIEFRJ);
      sb.Append(child.NumeroInicialFormularioDIEFRJ);
      sb.Append(child.NumeroFinalFormularioDIEFRJ);
      sb.Append(child.DataExtravioCancelamentoDIEFRJ);
      sb.Append(child.SituacaoNotaCanceladaDIEFRJ);
      sb.Append(child.ValorBaseDIEFRJ);
      sb.Append(child.ValorIsentasDIEFRJ);
      sb.Append(child.ValorDeducoesDIEFRJ);
      sb.Append(child.AliquotaDIEFRJ);
      sb.Append(child.ValorISSDIEFRJ);
      sb.Append(child.ValorISSRetidoDIEFRJ);
      sb.Append(child.NumeroDocumentoFiscalSubstituidoDIEFRJ);
      sb.Append(child.MotivoCancelamentoDIEFRJ);
      sb.Append(child.CodigoServico);
      sb.Append(child.BasePISRetido);
      sb.Append(child.AliquotaPISRetido);
      sb.Append(child.BaseCOFINSRetido);
      sb.Append(child.AliquotaCOFINSRetido);
      sb.Append(child.BaseCSSLRetido);
      sb.Append(child.AliquotaCSSLRetido);
      sb.Append(child.SituacaoDocumento);
      sb.Append(child.NotaFiscalEletronica);
      sb.Append(child.CodigoVerificacao);
      sb.Append(child.DiscriminacaoServico);
      sb.Append(child.CodigoSituacaoDocumento);
      sb.Append(child.CodigoFiscalServico);
      sb.Append(child.ModeloNota);
      sb.Append(child.Subserie);
      sb.Append(child.CodigoMunicipio);
      sb.Append(child.CodigoPais);
      sb.Append(child.InscricaoSuframa);
      sb.Append(child.CodigoMunicipioIBGE);
      sb.Append(child.CodigoTipoReceita);
      sb.Append(child.NaturezaOperacao);
      sb.Append(child.CodigoCentroCusto);
      sb.Append(child.NumeroNotaMais6Digitos);

      // Accent removal and uppercasing apply to the whole record, numbers included.
      return RemoverAcentos(sb.ToString());
    }

    private string RemoverAcentos(string texto)
    {
      // FormD splits accented letters into a base letter plus combining marks. For example, "ç"
      // becomes "c" followed by a combining cedilla.
      string normalizedString = texto.Normalize(NormalizationForm.FormD);
      StringBuilder stringBuilder = new StringBuilder();

      for (int i = 0; i < normalizedString.Length; i++)
      {
        // Dropping non-spacing marks leaves only the base letters, so "São" becomes "Sao" and then
        // "SAO".
        if (CharUnicodeInfo.GetUnicodeCategory(normalizedString[i]) != UnicodeCategory.NonSpacingMark)
        {
          stringBuilder.Append(normalizedString[i]);
        }
      }

      return stringBuilder.ToString().ToUpper();
    }

    #endregion

  }
}
