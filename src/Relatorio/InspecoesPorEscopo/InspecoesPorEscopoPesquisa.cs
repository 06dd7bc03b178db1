/*
 * Holds the search inputs for the per-scope inspection report and turns them into a SQL WHERE
 * fragment. Callers set company, standard, contractor name, statuses, date range and free text,
 * then call GetFilter. GetFilter appends one condition per filled input, trims the trailing
 * connector and caches the text in Filter. The list class below inserts that text directly after
 * WHERE.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Data;
using System.Linq;
using Csla;
using System.Collections.Generic;
using OtimizaCsla;
using Otimiza;
namespace SIVPP.Library.Relatorio.InspecoesPorEscopo
{
  [Serializable()]
  public class InspecoesPorEscopoPesquisa : Csla.Core.BusinessBase, ISearchBase
  {
    #region Private Fields
    private string _filter = string.Empty;
    Guid _empresaId = Guid.Empty;
    /// <summary>
    /// The default "(TODAS)" contains TODAS, so GetFilter adds no Norma condition until a specific
    /// standard is set.
    /// </summary>
    string _norma = "(TODAS)";
    string _nomeRazaoSocial = string.Empty;
    /// <summary>
    /// The default range runs from 31 days before InternalDateTime.Now to now. It is stored as
    /// culture-formatted text, which GetFilter parses back with DateTime.TryParse.
    /// </summary>
    string _dataInicio = (InternalDateTime.Now.AddDays(-31)).ToString();
    string _dataFim = (InternalDateTime.Now).ToString();
    string _genericFilter = string.Empty;
    IList<String> _situacao;
    #endregion

    #region Public Properties

    /// <summary>
    /// Holds only the text produced by the last GetFilter call, and is empty until then.
    /// </summary>
    public string Filter
    {
      get
      {
        return _filter;
      }
    }

    public Guid EmpresasId
    {
      get
      {
        return _empresaId;
      }
      set
      {
        if (_empresaId.Equals(value) == false)
        {
          _empresaId = value;
          PropertyHasChanged("EmpresasId");
        }
      }
    }

    public string Norma
    {
      get
      {
        return _norma;
      }
      set
      {
        if (value == null)
          value = string.Empty;

        if (_norma.Equals(value) == false)
        {
          _norma = value;
          PropertyHasChanged("Norma");
        }
      }
    }

    /// <summary>
    /// Created lazily, so GetFilter can read Count and index without a null check. If the setter
    /// assigns null, the next get replaces it with an empty list.
    /// </summary>
    public IList<String> Situacao
    {
      get
      {
        if (_situacao == null)
        {
          _situacao = new List<String>();
        }
        return _situacao;
      }
      set
      {
        _situacao = value;
      }
    }
    public string ContratanteNomeRazaoSocial
    {
      get
      {
        return _nomeRazaoSocial;
      }
      set
      {
        _nomeRazaoSocial = value;
      }
    }

    public string DataInicio
    {
      get
      {
        return _dataInicio;
      }
      set
      {
        _dataInicio = value;
      }
    }

    public string DataFim
    {
      get
      {
        return _dataFim;
      }
      set
      {
        _dataFim = value;
      }
    }

    public string GenericFilter
    {
      get
      {
        return _genericFilter;
      }
      set
      {
        if (value == null)
          value = string.Empty;

        if (_genericFilter.Equals(value) == false)
        {
          _genericFilter = value;
          PropertyHasChanged("GenericFilter");
        }
      }
    }
    #endregion

    #region Factory Methods

    private InspecoesPorEscopoPesquisa()
    {
      // Preencher aqui apenas valores padrões para propriedades primitivas.

    }

    public static InspecoesPorEscopoPesquisa New()
    {
      return new InspecoesPorEscopoPesquisa();
    }
    #endregion

    public string GetFilter()
    {
      System.Globalization.CultureInfo usProvider = new System.Globalization.CultureInfo("en-US");
      StringBuilder aStr = new StringBuilder();

      if (_empresaId != Guid.Empty)
      {
        aStr.Append(String.Format("EmpresaId = '{0}' AND ", _empresaId));
      }

      if (!String.IsNullOrEmpty(_norma))
      {
        if (!_norma.Contains("TODAS") && !_norma.Contains("TODOS"))
          aStr.Append(String.Format("Norma LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_norma)));
      }

      if (!String.IsNullOrEmpty(_nomeRazaoSocial))
      {
        aStr.Append(String.Format("NomeRazaoSocial LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_nomeRazaoSocial)));
      }

      // Because of the upper-casing, any entry containing "tod" in any case counts as all statuses
      // and suppresses the status clause.
      bool situacaoTodos = Situacao.Where(o => o.ToUpper().Contains("TOD")).Any();

      if (Situacao.Count > 0 && situacaoTodos == false)
      {
        // For statuses a and b this emits "(Situacao LIKE 'a' OR Situacao LIKE 'b') AND ", with
        // each value first passed through FilterParser.Parse.
        for (int i = 0; i < Situacao.Count; i++)
        {
          if (i == 0)
            aStr.Append("(");
          aStr.Append(String.Format("Situacao LIKE '{0}'", OtimizaCsla.FilterParser.Parse(Situacao[i])));
          if (i == Situacao.Count - 1)
            aStr.Append(") AND ");
          else
            aStr.Append(" OR ");
        }
      }

      if (_dataInicio != String.Empty)
      {
        DateTime dataInicio = DateTime.MinValue;
        // On failure TryParse leaves MinValue, so unparsable text drops the lower bound without
        // error.
        DateTime.TryParse(_dataInicio, out dataInicio);

        if (dataInicio != DateTime.MinValue)
        {
          aStr.Append(String.Format("AberturaDataHora >= '{0}' AND ", dataInicio.ToString("s")));
        }

      }

      if (_dataFim != String.Empty)
      {
        DateTime dataFim = DateTime.MinValue;
        DateTime.TryParse(_dataFim, out dataFim);

        if (dataFim != DateTime.MinValue)
        {
          // Adding a day minus a second makes the bound inclusive: a date parsed at midnight
          // becomes 23:59:59 of that day. The "s" format writes it as yyyy-MM-ddTHH:mm:ss.
          aStr.Append(String.Format("AberturaDataHora <= '{0}' AND ", dataFim.AddDays(1).AddSeconds(-1).ToString("s")));
        }
      }

      if (_genericFilter != String.Empty)
      {
        // The free-text clause is written as "(Norma LIKE '%x%' OR )". The cleanup below removes
        // the dangling " OR ", leaving "(Norma LIKE '%x%')".
        string genericFilter = FilterParser.Parse(_genericFilter);
        aStr.Append("(");
        aStr.Append(String.Format("Norma LIKE '%{0}%' OR ", genericFilter));
        aStr.Append(")");

      }

      string aResult = aStr.ToString();
      // Every clause before the free-text one ends with " AND ", so the last connector is cut off.
      // Each appended clause is longer than five characters, so the Substring call cannot run
      // short.
      if (aResult != String.Empty && aResult.Substring(aResult.Length - 5, 5) == " AND ")
      {
        aResult = aResult.Remove(aResult.Length - 5, 5);
      }
      if (aResult != String.Empty && aResult.Substring(aResult.Length - 5, 5) == " OR )")
      {
        aResult = aResult.Remove(aResult.Length - 5, 4);
      }
      _filter = aResult;

      return _filter;
    }
  }
}
