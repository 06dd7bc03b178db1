/*
 * Holds the criteria of a video search and turns them into one text filter expression. A caller
 * creates an instance with New, sets any of the criteria properties, then calls GetFilter.
 * GetFilter appends one condition for each criterion that is set, joins them with AND, and stores
 * the result so the read-only Filter property returns it afterwards. A criterion adds nothing when
 * it is an empty Guid, an empty string or a date that does not parse. The inspection-opening and
 * service-order-opening date ranges count only while their enable flags are on.
 */
using System;
using TalberiaCsla;

namespace SIVPP.Library.Videos
{
	/// <summary>
	/// Serializable because CSLA business objects are serialized when they are cloned or sent
	/// through the data portal.
	/// </summary>
	[Serializable()]
	public class VideoPesquisa : Csla.Core.BusinessBase, TalberiaCsla.ISearchBase
	{

    /// <summary>
    /// Result of the last GetFilter call. It stays empty until GetFilter runs and is not rebuilt
    /// when criteria change later.
    /// </summary>
    private string _filter = string.Empty;
    /// <summary>
    /// While false, GetFilter ignores OrdemServicoAberturaDataHoraDe and
    /// OrdemServicoAberturaDataHoraAte even when they hold values.
    /// </summary>
    private bool _habilitarPesquisaDataOS = false;
    /// <summary>
    /// While false, GetFilter ignores InspecaoAberturaDataHoraDe and InspecaoAberturaDataHoraAte
    /// even when they hold values.
    /// </summary>
    private bool _habilitarPesquisaDataInspecao = false;
    /// <summary>
    /// For every Guid criterion, Guid.Empty means the criterion is off and GetFilter writes no
    /// condition for it.
    /// </summary>
    private Guid _id = Guid.Empty;
    private Guid _sIVPP_InspecaoId = Guid.Empty;
    private Guid _sIVPP_IncluidoUsuarioId = Guid.Empty;
    private Guid _sIVPP_AreaId = Guid.Empty;
    /// <summary>
    /// For every string criterion, an empty string means the criterion is off. The setters turn
    /// null into empty, so GetFilter's checks and the setters' Equals calls never meet null.
    /// </summary>
    private string _videoNome = string.Empty;
    private string _subPasta = string.Empty;
    private string _hash = string.Empty;
    /// <summary>
    /// Date bounds are kept as the text the user entered. GetFilter parses them with the current
    /// culture, because DateTime.TryParse is called without a format provider.
    /// </summary>
    private string _incluidoDataHoraDe = string.Empty;
    private string _incluidoDataHoraAte = string.Empty;
    private string _dataHoraInicioDe = string.Empty;
    private string _dataHoraInicioAte = string.Empty;
    private string _dataHoraTerminoDe = string.Empty;
    private string _dataHoraTerminoAte = string.Empty;
    private string _nomeArea = string.Empty;
    private string _pastaVideos = string.Empty;
    private string _inspecaoAberturaDataHoraDe = string.Empty;
    private string _inspecaoAberturaDataHoraAte = string.Empty;
    private string _inspecaoConclusaoDataHoraDe = string.Empty;
    private string _inspecaoConclusaoDataHoraAte = string.Empty;
    private string _tipoServico = string.Empty;
    private string _ordemServicoAberturaDataHoraDe = string.Empty;
    private string _ordemServicoAberturaDataHoraAte = string.Empty;
    private string _numeroOs = string.Empty;
    private Guid _principal_EmpresasId = Guid.Empty;
    /// <summary>
    /// Free text that GetFilter matches against seven text columns at once, joined by OR instead of
    /// AND.
    /// </summary>
    private string _genericFilter = string.Empty;

    #region Propriedades

      /// <summary>
      /// DataObjectField(true, false) marks Id as the key, and not an identity column, for
      /// data-bound designers.
      /// </summary>
      [System.ComponentModel.DataObjectField(true, false)]
      public Guid Id
      {
          get
          {
              return _id;
          }
          set
          {
              // Setters store the value and call PropertyHasChanged only when it really differs,
              // so setting the same value again leaves the object's changed state and
              // notifications as they were.
              if (!_id.Equals(value))
              {
                  _id = value;
                  PropertyHasChanged("Id");
              }
          }
      }

      /// <summary>
      /// Read-only. Its value comes only from GetFilter, so call GetFilter first to get a filter
      /// that matches the current criteria.
      /// </summary>
      public string Filter
      {
          get
          {
              return _filter;
          }
      }

      public Guid SIVPP_InspecaoId
      {
          get
          {
              return _sIVPP_InspecaoId;
          }
          set
          {
              if (!_sIVPP_InspecaoId.Equals(value))
              {
                  _sIVPP_InspecaoId = value;
                  PropertyHasChanged("SIVPP_InspecaoId");
              }
          }
      }

      public Guid SIVPP_IncluidoUsuarioId
      {
          get
          {
              return _sIVPP_IncluidoUsuarioId;
          }
          set
          {
              if (!_sIVPP_IncluidoUsuarioId.Equals(value))
              {
                  _sIVPP_IncluidoUsuarioId = value;
                  PropertyHasChanged("SIVPP_IncluidoUsuarioId");
              }
          }
      }

      public Guid SIVPP_AreaId
      {
          get
          {
              return _sIVPP_AreaId;
          }
          set
          {
              if (!_sIVPP_AreaId.Equals(value))
              {
                  _sIVPP_AreaId = value;
                  PropertyHasChanged("SIVPP_AreaId");
              }
          }
      }

      public string VideoNome
      {
          get
          {
              return _videoNome;
          }
          set
          {
              // Null becomes empty before the comparison. Otherwise _videoNome could become null
              // and the Equals call on the next set would fail.
              if (value == null)
                  value = string.Empty;
              if (!_videoNome.Equals(value))
              {
                  _videoNome = value;
                  PropertyHasChanged("VideoNome");
              }
          }
      }

      public string SubPasta
      {
          get
          {
              return _subPasta;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_subPasta.Equals(value))
              {
                  _subPasta = value;
                  PropertyHasChanged("SubPasta");
              }
          }
      }

      public string Hash
      {
          get
          {
              return _hash;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_hash.Equals(value))
              {
                  _hash = value;
                  PropertyHasChanged("Hash");
              }
          }
      }

      /// <summary>
      /// Gate for the service-order opening date range. See how GetFilter reads it.
      /// </summary>
      public bool HabilitarPesquisaDataOS
      {
          get
          {
              return _habilitarPesquisaDataOS;
          }
          set
          {
              if (!_habilitarPesquisaDataOS.Equals(value))
              {
                  _habilitarPesquisaDataOS = value;
                  PropertyHasChanged("HabilitarPesquisaDataOS");
              }
          }
      }

      /// <summary>
      /// Gate for the inspection opening date range. See how GetFilter reads it.
      /// </summary>
      public bool HabilitarPesquisaDataInspecao
      {
          get
          {
              return _habilitarPesquisaDataInspecao;
          }
          set
          {
              if (!_habilitarPesquisaDataInspecao.Equals(value))
              {
                  _habilitarPesquisaDataInspecao = value;
                  PropertyHasChanged("HabilitarPesquisaDataInspecao");
              }
          }
      }

      /// <summary>
      /// Lower bound. GetFilter turns it into an inclusive "&gt;=" test on IncluidoDataHora.
      /// </summary>
      public string IncluidoDataHoraDe
      {
          get
          {
              return _incluidoDataHoraDe;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_incluidoDataHoraDe.Equals(value))
              {
                  _incluidoDataHoraDe = value;
                  PropertyHasChanged("IncluidoDataHoraDe");
              }
          }
      }

      /// <summary>
      /// Upper bound. GetFilter moves it to the last millisecond of the parsed day before the
      /// "&lt;=" test.
      /// </summary>
      public string IncluidoDataHoraAte
      {
          get
          {
              return _incluidoDataHoraAte;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_incluidoDataHoraAte.Equals(value))
              {
                  _incluidoDataHoraAte = value;
                  PropertyHasChanged("IncluidoDataHoraAte");
              }
          }
      }

      public string DataHoraInicioDe
      {
          get
          {
              return _dataHoraInicioDe;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_dataHoraInicioDe.Equals(value))
              {
                  _dataHoraInicioDe = value;
                  PropertyHasChanged("DataHoraInicioDe");
              }
          }
      }

      public string DataHoraInicioAte
      {
          get
          {
              return _dataHoraInicioAte;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_dataHoraInicioAte.Equals(value))
              {
                  _dataHoraInicioAte = value;
                  PropertyHasChanged("DataHoraInicioAte");
              }
          }
      }

      public string DataHoraTerminoDe
      {
          get
          {
              return _dataHoraTerminoDe;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_dataHoraTerminoDe.Equals(value))
              {
                  _dataHoraTerminoDe = value;
                  PropertyHasChanged("DataHoraTerminoDe");
              }
          }
      }

      public string DataHoraTerminoAte
      {
          get
          {
              return _dataHoraTerminoAte;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_dataHoraTerminoAte.Equals(value))
              {
                  _dataHoraTerminoAte = value;
                  PropertyHasChanged("DataHoraTerminoAte");
              }
          }
      }

      public string NomeArea
      {
          get
          {
              return _nomeArea;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_nomeArea.Equals(value))
              {
                  _nomeArea = value;
                  PropertyHasChanged("NomeArea");
              }
          }
      }

      public string PastaVideos
      {
          get
          {
              return _pastaVideos;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_pastaVideos.Equals(value))
              {
                  _pastaVideos = value;
                  PropertyHasChanged("PastaVideos");
              }
          }
      }

      public string InspecaoAberturaDataHoraDe
      {
          get
          {
              return _inspecaoAberturaDataHoraDe;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_inspecaoAberturaDataHoraDe.Equals(value))
              {
                  _inspecaoAberturaDataHoraDe = value;
                  PropertyHasChanged("InspecaoAberturaDataHoraDe");
              }
          }
      }

      public string InspecaoAberturaDataHoraAte
      {
          get
          {
              return _inspecaoAberturaDataHoraAte;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_inspecaoAberturaDataHoraAte.Equals(value))
              {
                  _inspecaoAberturaDataHoraAte = value;
                  PropertyHasChanged("InspecaoAberturaDataHoraAte");
              }
          }
      }

      public string InspecaoConclusaoDataHoraDe
      {
          get
          {
              return _inspecaoConclusaoDataHoraDe;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_inspecaoConclusaoDataHoraDe.Equals(value))
              {
                  _inspecaoConclusaoDataHoraDe = value;
                  PropertyHasChanged("InspecaoConclusaoDataHoraDe");
              }
          }
      }

      public string InspecaoConclusaoDataHoraAte
      {
          get
          {
              return _inspecaoConclusaoDataHoraAte;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_inspecaoConclusaoDataHoraAte.Equals(value))
              {
                  _inspecaoConclusaoDataHoraAte = value;
                  PropertyHasChanged("InspecaoConclusaoDataHoraAte");
              }
          }
      }

      public string TipoServico
      {
          get
          {
              return _tipoServico;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_tipoServico.Equals(value))
              {
                  _tipoServico = value;
                  PropertyHasChanged("TipoServico");
              }
          }
      }

      public string OrdemServicoAberturaDataHoraDe
      {
          get
          {
              return _ordemServicoAberturaDataHoraDe;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_ordemServicoAberturaDataHoraDe.Equals(value))
              {
                  _ordemServicoAberturaDataHoraDe = value;
                  PropertyHasChanged("OrdemServicoAberturaDataHoraDe");
              }
          }
      }

      public string OrdemServicoAberturaDataHoraAte
      {
          get
          {
              return _ordemServicoAberturaDataHoraAte;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_ordemServicoAberturaDataHoraAte.Equals(value))
              {
                  _ordemServicoAberturaDataHoraAte = value;
                  PropertyHasChanged("OrdemServicoAberturaDataHoraAte");
              }
          }
      }

      public string NumeroOs
      {
          get
          {
              return _numeroOs;
          }
          set
          {
              if (value == null)
                  value = string.Empty;
              if (!_numeroOs.Equals(value))
              {
                  _numeroOs = value;
                  PropertyHasChanged("NumeroOs");
              }
          }
      }

      /// <summary>
      /// Matched exactly, like the other Guid criteria, and not with LIKE.
      /// </summary>
      public Guid Principal_EmpresasId
      {
          get
          {
              return _principal_EmpresasId;
          }
          set
          {
              if (!_principal_EmpresasId.Equals(value))
              {
                  _principal_EmpresasId = value;
                  PropertyHasChanged("Principal_EmpresasId");
              }
          }
      }

      /// <summary>
      /// When not empty, GetFilter adds it as a group in parentheses that matches any one of seven
      /// text columns.
      /// </summary>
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
              if (!_genericFilter.Equals(value))
              {
                  _genericFilter = value;
                  PropertyHasChanged("GenericFilter");
              }
          }
      }

      #endregion

    #region Construtores

    /// <summary>
    /// Private, so new instances come from New.
    /// </summary>
    private VideoPesquisa()
    { /* Require use of factory methods */ }

    #endregion

    #region Factory Methods

    /// <summary>
    /// Returns a fresh instance with every criterion off. Calling GetFilter on it gives an empty
    /// string.
    /// </summary>
    public static VideoPesquisa New()
        {
            return new VideoPesquisa();
        }

    #endregion

    /// <summary>
    /// Builds the filter by testing each criterion in a fixed order and appending a condition with
    /// a trailing " AND ". It then trims the last separator, stores the text in _filter and returns
    /// it. No field other than _filter is changed.
    /// </summary>
    public string GetFilter() 
    {
      System.Globalization.CultureInfo cin 
          = new System.Globalization.CultureInfo("en-US"); 
      // Guid criteria become equality tests with the Guid written in quotes in its default
      // hyphenated form, for example "SIVPP_InspecaoId = '<guid>' AND ".
      System.Text.StringBuilder filter = new System.Text.StringBuilder();

      // Verificar os campos para montagem do filtro

      #region Where
      if (_id != Guid.Empty)
          filter.Append(string.Format("Id = '{0}' AND ", _id));
      if (_sIVPP_InspecaoId != Guid.Empty)
          filter.Append(string.Format("SIVPP_InspecaoId = '{0}' AND ", _sIVPP_InspecaoId));
      if (_sIVPP_IncluidoUsuarioId != Guid.Empty)
          filter.Append(string.Format("SIVPP_IncluidoUsuarioId = '{0}' AND ", _sIVPP_IncluidoUsuarioId));
      if (_sIVPP_AreaId != Guid.Empty)
          filter.Append(string.Format("SIVPP_AreaId = '{0}' AND ", _sIVPP_AreaId));
      // Text criteria become "contains" matches: the value is run through FilterParser.Parse and
      // then placed between % wildcards inside LIKE.
      if (!string.IsNullOrEmpty(_videoNome))
          filter.Append(string.Format("VideoNome LIKE '%{0}%' AND ", FilterParser.Parse(_videoNome)));
      if (!string.IsNullOrEmpty(_subPasta))
          filter.Append(string.Format("SubPasta LIKE '%{0}%' AND ", FilterParser.Parse(_subPasta)));
      if (!string.IsNullOrEmpty(_hash))
          filter.Append(string.Format("Hash LIKE '%{0}%' AND ", FilterParser.Parse(_hash)));
      // Lower bounds: when TryParse fails, its out value is the default DateTime, which equals
      // MinValue, so no clause is added. Parsed values are written in the sortable "s" pattern.
      if (!string.IsNullOrEmpty(_incluidoDataHoraDe))
      {
        DateTime dataHoraF = DateTime.MinValue;
                    DateTime.TryParse(_incluidoDataHoraDe, out dataHoraF);
        if (dataHoraF != DateTime.MinValue)
          filter.Append(string.Format("IncluidoDataHora >= '{0}' AND ", dataHoraF.ToString("s")));
      }
      if (!string.IsNullOrEmpty(_incluidoDataHoraAte))
      {
        DateTime dataHoraF = DateTime.MinValue;
                    // Upper bounds add one day and subtract one millisecond only when parsing
                    // succeeds. A date-only input D becomes D 23:59:59.999, and "s" writes it as D
                    // T23:59:59 because that pattern drops fractions. An input with a time of day
                    // is shifted the same way, to one millisecond before the same time on the next
                    // day.
                    if(DateTime.TryParse(_incluidoDataHoraAte, out dataHoraF))
            dataHoraF = dataHoraF.AddDays(1.0).AddMilliseconds(-1.0);
        if (dataHoraF != DateTime.MinValue)
          filter.Append(string.Format("IncluidoDataHora <= '{0}' AND ", dataHoraF.ToString("s")));
      }
      // Start-time range: same parse, MinValue test and "s" formatting as the inclusion range
      // above.
      if (!string.IsNullOrEmpty(_dataHoraInicioDe))
      {
        DateTime dataHoraF = DateTime.MinValue;
                    DateTime.TryParse(_dataHoraInicioDe, out dataHoraF);
        if (dataHoraF != DateTime.MinValue)
          filter.Append(string.Format("DataHoraInicio >= '{0}' AND ", dataHoraF.ToString("s")));
      }
      if (!string.IsNullOrEmpty(_dataHoraInicioAte))
      {
        DateTime dataHoraF = DateTime.MinValue;
                    if(DateTime.TryParse(_dataHoraInicioAte, out dataHoraF))
            dataHoraF = dataHoraF.AddDays(1.0).AddMilliseconds(-1.0);
        if (dataHoraF != DateTime.MinValue)
          filter.Append(string.Format("DataHoraInicio <= '{0}' AND ", dataHoraF.ToString("s")));
      }
      // End-time range, built the same way as the start-time range.
      if (!string.IsNullOrEmpty(_dataHoraTerminoDe))
      {
        DateTime dataHoraF = DateTime.MinValue;
                    DateTime.TryParse(_dataHoraTerminoDe, out dataHoraF);
        if (dataHoraF != DateTime.MinValue)
          filter.Append(string.Format("DataHoraTermino >= '{0}' AND ", dataHoraF.ToString("s")));
      }
      if (!string.IsNullOrEmpty(_dataHoraTerminoAte))
      {
        DateTime dataHoraF = DateTime.MinValue;
                    if(DateTime.TryParse(_dataHoraTerminoAte, out dataHoraF))
            dataHoraF = dataHoraF.AddDays(1.0).AddMilliseconds(-1.0);
        if (dataHoraF != DateTime.MinValue)
          filter.Append(string.Format("DataHoraTermino <= '{0}' AND ", dataHoraF.ToString("s")));
      }
      if (!string.IsNullOrEmpty(_nomeArea))
          filter.Append(string.Format("NomeArea LIKE '%{0}%' AND ", FilterParser.Parse(_nomeArea)));
      if (!string.IsNullOrEmpty(_pastaVideos))
          filter.Append(string.Format("PastaVideos LIKE '%{0}%' AND ", FilterParser.Parse(_pastaVideos)));
      // Both inspection opening bounds are read only while HabilitarPesquisaDataInspecao is true.
      // Otherwise the values are kept but ignored.
      if (_habilitarPesquisaDataInspecao)
      {
        if (!string.IsNullOrEmpty(_inspecaoAberturaDataHoraDe))
        {
          DateTime inspecaoDataHoraF = DateTime.MinValue;
                        DateTime.TryParse(_inspecaoAberturaDataHoraDe, out inspecaoDataHoraF);
          if (inspecaoDataHoraF != DateTime.MinValue)
              filter.Append(string.Format("InspecaoAberturaDataHora >= '{0}' AND ", inspecaoDataHoraF.ToString("s")));
        }
        if (!string.IsNullOrEmpty(_inspecaoAberturaDataHoraAte))
        {
          DateTime inspecaoDataHoraF = DateTime.MinValue;
                        if(DateTime.TryParse(_inspecaoAberturaDataHoraAte, out inspecaoDataHoraF))
                            inspecaoDataHoraF = inspecaoDataHoraF.AddDays(1.0).AddMilliseconds(-1.0);
          if (inspecaoDataHoraF != DateTime.MinValue)
              filter.Append(string.Format("InspecaoAberturaDataHora <= '{0}' AND ", inspecaoDataHoraF.ToString("s")));
        }
      }
      if (!string.IsNullOrEmpty(_tipoServico))
          filter.Append(string.Format("TipoServico LIKE '%{0}%' AND ", FilterParser.Parse(_tipoServico)));
      // Both service-order opening bounds are read only while HabilitarPesquisaDataOS is true. The
      // ">=" and "<=" handling is the same as for the other date pairs.
      if (_habilitarPesquisaDataOS)
      {
        if (!string.IsNullOrEmpty(_ordemServicoAberturaDataHoraDe))
        {
          DateTime inspecaoDataHoraF = DateTime.MinValue;
                        DateTime.TryParse(_ordemServicoAberturaDataHoraDe, out inspecaoDataHoraF);
          if (inspecaoDataHoraF != DateTime.MinValue)
              filter.Append(string.Format("OrdemServicoAberturaDataHora >= '{0}' AND ", inspecaoDataHoraF.ToString("s")));
        }
        if (!string.IsNullOrEmpty(_ordemServicoAberturaDataHoraAte))
        {
          DateTime inspecaoDataHoraF = DateTime.MinValue;
                        if(DateTime.TryParse(_ordemServicoAberturaDataHoraAte, out inspecaoDataHoraF))
                            inspecaoDataHoraF = inspecaoDataHoraF.AddDays(1.0).AddMilliseconds(-1.0);
          if (inspecaoDataHoraF != DateTime.MinValue)
              filter.Append(string.Format("OrdemServicoAberturaDataHora <= '{0}' AND ", inspecaoDataHoraF.ToString("s")));
        }
      }
      if (!string.IsNullOrEmpty(_numeroOs))
          filter.Append(string.Format("NumeroOs LIKE '%{0}%' AND ", FilterParser.Parse(_numeroOs)));
      // The company criterion is the last AND condition, so it comes before the OR group that may
      // follow.
      if (_principal_EmpresasId != Guid.Empty)
          filter.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
      // Comparing with string.Empty is enough here because the setter never stores null.
      if (_genericFilter != string.Empty) 
      {
          // The parsed form is kept in a local, so the field keeps the text as entered.
          string genericFilter = FilterParser.Parse(_genericFilter);

          // The group always ends in " OR )", for example "(VideoNome LIKE '%x%' OR ... NumeroOs
          // LIKE '%x%' OR )". Because it comes last, a filter that has the group never ends in "
          // AND ".
          filter.Append("(");
          filter.Append(string.Format("VideoNome LIKE '%{0}%' OR ", genericFilter));
          filter.Append(string.Format("SubPasta LIKE '%{0}%' OR ", genericFilter));
          filter.Append(string.Format("Hash LIKE '%{0}%' OR ", genericFilter));
          filter.Append(string.Format("NomeArea LIKE '%{0}%' OR ", genericFilter));
          filter.Append(string.Format("PastaVideos LIKE '%{0}%' OR ", genericFilter));
          filter.Append(string.Format("TipoServico LIKE '%{0}%' OR ", genericFilter));
          filter.Append(string.Format("NumeroOs LIKE '%{0}%' OR ", genericFilter));
          filter.Append(")");
      } 
      #endregion

      string sql = filter.ToString();
      // Each piece that can be appended is longer than five characters, so a non-empty sql always
      // allows Substring(Length - 5). Example: "Hash LIKE '%a%' AND " loses its last five
      // characters and becomes "Hash LIKE '%a%'".
      if ( sql != string.Empty && sql.Substring(sql.Length - 5, 5) == " AND " )
          sql = sql.Remove(sql.Length - 5, 5);
      // Removes four characters starting five from the end, so " OR )" becomes ")". Example: "(A
      // OR B OR )" becomes "(A OR B)".
      if ( sql != string.Empty && sql.Substring(sql.Length - 5, 5) == " OR )" )
          sql = sql.Remove(sql.Length - 5, 4);

      // Stored so that Filter returns this text until the next GetFilter call.
      _filter = sql;

      return _filter;
    }

	
  }
}
