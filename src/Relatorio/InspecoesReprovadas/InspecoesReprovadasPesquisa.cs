/*
 * Holds the search criteria for the failed-inspections report as strings, with dates kept as
 * De/Ate pairs, and turns them into one text filter expression. Each setter turns null into an
 * empty string and raises a change notification only when the value really differs, so an empty
 * field means "no condition". GetFilter walks the fields in a fixed order and appends one "column
 * op value AND " clause for each filled field. It then adds an optional parenthesized OR group for
 * the generic text, trims the trailing connector, and stores the result that Filter returns.
 * Instances come only from New, since the constructor is private.
 */
using System;
using System.Globalization;
using System.Security;
using Csla;
using Csla.Data;
using System.Text;
using System.Data.SqlClient;
using OtimizaCsla;

namespace SIVPP.Library.Relatorio.InspecoesReprovadas
{
  /// <summary>
  /// InspecoesReprovadasPesquisa
  /// </summary>
  [Serializable]
  public class InspecoesReprovadasPesquisa : Csla.Core.BusinessBase, ISearchBase
  {
    #region Business Methods

    #region Atributos

    /// <summary>
    /// Cache of the last expression built by GetFilter. It stays empty until GetFilter runs and is
    /// not rebuilt when a criterion changes later, so callers must call GetFilter before reading
    /// Filter.
    /// </summary>
    private string _filter = string.Empty;

    /// <summary>
    /// Each criterion field starts empty, and GetFilter reads empty as "no condition for this
    /// column".
    /// </summary>
    private string _numeroOs = string.Empty;
    private string _cippNumero = string.Empty;
    /// <summary>
    /// Starts as "(TODAS)", which GetFilter skips because it contains "TODAS", so a new search adds
    /// no DocumentoInspecao condition until another value is chosen.
    /// </summary>
    private string _documentoInspecao = "(TODAS)";
    private string _item = string.Empty;
    private string _descricao = string.Empty;
    private string _descricaoAdicional = string.Empty;
    /// <summary>
    /// Date bounds are kept as text; GetFilter parses them with DateTime.TryParse under the current
    /// culture and ignores any text that doesn't parse.
    /// </summary>
    private string _dataEmissaoDe = string.Empty;
    private string _dataEmissaoAte = string.Empty;
    private string _emitirNotaFiscal = string.Empty;
    private string _canceladoPor = string.Empty;
    private string _canceladoMotivo = string.Empty;
    private string _cancelado = string.Empty;
    private string _situacao = string.Empty;
    private string _observacao = string.Empty;
    private string _dataVencimentoDe = string.Empty;
    private string _dataVencimentoAte = string.Empty;
    private string _dataRetornoDe = string.Empty;
    private string _dataRetornoAte = string.Empty;
    private string _dataAberturaDe = string.Empty;
    private string _dataAberturaAte = string.Empty;
    /// <summary>
    /// Prisma, NumeroNotaFiscal, RecebimentoValor and Reinspecao are held as text, although
    /// InspecoesReprovadasViewChildInfo reads them as numbers; GetFilter compares them with LIKE
    /// against the text as given.
    /// </summary>
    private string _prisma = string.Empty;
    private string _chassi = string.Empty;
    private string _fiscal_NfseNumero = string.Empty;
    private string _cpfCnpj = string.Empty;
    private string _contratante = string.Empty;
    private string _numeroNotaFiscal = string.Empty;
    private string _recebimentoValor = string.Empty;
    private string _reinspecao = string.Empty;
    /// <summary>
    /// Guid.Empty means no contractor-contact condition; any other value becomes an equality
    /// clause.
    /// </summary>
    private Guid _principal_ContatosContratanteId = Guid.Empty;
    /// <summary>
    /// Free text that GetFilter matches against many text columns at once inside an OR group; empty
    /// means no group is added.
    /// </summary>
    private string _genericFilter = string.Empty;

    /// <summary>
    /// Only tracks the toggle: GetFilter never reads it, so the emission-date condition depends
    /// solely on DataEmissaoDe and DataEmissaoAte.
    /// </summary>
    private bool _habilitarPesquisaData = false;

    #endregion

    #region Propriedades

    /// <summary>
    /// Recupera o filtro que foi criado.
    /// </summary>
    public string Filter
    {
      // Returns whatever the last GetFilter call stored, not a fresh build of the current
      // criteria.
      get { return this._filter; }
    }

    /// <public>
    /// Habilita os campos (DataEmissaoDe) / (DataEmissaoAte) para o apontador de dados funcionar.
    /// </public>
    public bool HabilitarPesquisaData
    {
      get { return _habilitarPesquisaData; }
      set 
      {
        // Acts only on a real change, so setting the same value again leaves any dates the user
        // edited in place.
        if (!this._habilitarPesquisaData.Equals(value))
        {
          if (value)
          {
            // Switching on fills both bounds with today's date as dd/MM/yyyy text, so GetFilter
            // produces a range covering all of today, from midnight to 23:59:59.
            DataEmissaoDe = DateTime.Today.ToString("dd/MM/yyyy");
            DataEmissaoAte = DateTime.Today.ToString("dd/MM/yyyy");
          }
          else
          {
            // Cleared through the property setters too, so the two dates announce their change.
            DataEmissaoDe = string.Empty;
            DataEmissaoAte = string.Empty;
          }

          // The flag is stored after the dates change, so listeners notified for DataEmissaoDe and
          // DataEmissaoAte still see the old flag value.
          this._habilitarPesquisaData = value;
          this.PropertyHasChanged("HabilitarPesquisaData");
        }
      }
    }

    /// <summary>
    /// (R4) Recupera/Informa o(a) NumeroOs que será filtrado.
    /// </summary>
    public string NumeroOs
    {
      get { return this._numeroOs; }
      set 
      {
         // Null is folded to empty so the field is never null: the Equals call below can't throw,
         // and GetFilter treats null the same as "no condition".
         if (value == null)
             value = string.Empty;

         // PropertyHasChanged runs only when the text differs, so re-setting an identical value
         // doesn't mark the object dirty or raise a notification; every string property below
         // follows this same pattern.
         if (!this._numeroOs.Equals(value))
         {
             this._numeroOs = value;
             this.PropertyHasChanged("NumeroOs");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) CippNumero que será filtrado.
    /// </summary>
    public string CippNumero
    {
      get { return this._cippNumero; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._cippNumero.Equals(value))
         {
             this._cippNumero = value;
             this.PropertyHasChanged("CippNumero");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) DocumentoInspecao que será filtrado.
    /// </summary>
    public string DocumentoInspecao
    {
      get { return this._documentoInspecao; }
      set 
      {
         if (value == null)
             value = string.Empty;

         // Assigning an empty string also replaces the default "(TODAS)", and GetFilter reads that
         // as no condition too.
         if (!this._documentoInspecao.Equals(value))
         {
             this._documentoInspecao = value;
             this.PropertyHasChanged("DocumentoInspecao");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) Item que será filtrado.
    /// </summary>
    public string Item
    {
      get { return this._item; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._item.Equals(value))
         {
             this._item = value;
             this.PropertyHasChanged("Item");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) Descricao que será filtrado.
    /// </summary>
    public string Descricao
    {
      get { return this._descricao; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._descricao.Equals(value))
         {
             this._descricao = value;
             this.PropertyHasChanged("Descricao");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) DescricaoAdicional que será filtrado.
    /// </summary>
    public string DescricaoAdicional
    {
      get { return this._descricaoAdicional; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._descricaoAdicional.Equals(value))
         {
             this._descricaoAdicional = value;
             this.PropertyHasChanged("DescricaoAdicional");
         }
      }
    }

    /// <summary>
    /// (R4) Recupera/Informa o(a) DataEmissao que será filtrado.
    /// </summary>
    public string DataEmissaoDe
    {
      get { return this._dataEmissaoDe; }
      set 
      {
         // Setting a date directly doesn't touch HabilitarPesquisaData, so the flag and the date
         // values can disagree.
         if (value == null)
             value = string.Empty;

         if (!this._dataEmissaoDe.Equals(value))
         {
             this._dataEmissaoDe = value;
             this.PropertyHasChanged("DataEmissaoDe");
         }
      }
    }

    /// <summary>
    /// (R4) Recupera a/Informa DataEmissao que será filtrado.
    /// </summary>
    public string DataEmissaoAte
    {
      get { return this._dataEmissaoAte; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._dataEmissaoAte.Equals(value))
         {
             this._dataEmissaoAte = value;
             this.PropertyHasChanged("DataEmissaoAte");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) EmitirNotaFiscal que será filtrado.
    /// </summary>
    public string EmitirNotaFiscal
    {
      // GetFilter wraps this value in LIKE without surrounding %, so it is matched against the
      // whole column value rather than as a substring.
      get { return this._emitirNotaFiscal; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._emitirNotaFiscal.Equals(value))
         {
             this._emitirNotaFiscal = value;
             this.PropertyHasChanged("EmitirNotaFiscal");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) CanceladoPor que será filtrado.
    /// </summary>
    public string CanceladoPor
    {
      get { return this._canceladoPor; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._canceladoPor.Equals(value))
         {
             this._canceladoPor = value;
             this.PropertyHasChanged("CanceladoPor");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) CanceladoMotivo que será filtrado.
    /// </summary>
    public string CanceladoMotivo
    {
      get { return this._canceladoMotivo; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._canceladoMotivo.Equals(value))
         {
             this._canceladoMotivo = value;
             this.PropertyHasChanged("CanceladoMotivo");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) Cancelado que será filtrado.
    /// </summary>
    public string Cancelado
    {
      // Like EmitirNotaFiscal, this is matched without surrounding %, so the whole column must
      // match.
      get { return this._cancelado; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._cancelado.Equals(value))
         {
             this._cancelado = value;
             this.PropertyHasChanged("Cancelado");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) Situacao que será filtrado.
    /// </summary>
    public string Situacao
    {
      get { return this._situacao; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._situacao.Equals(value))
         {
             this._situacao = value;
             this.PropertyHasChanged("Situacao");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) Observacao que será filtrado.
    /// </summary>
    public string Observacao
    {
      get { return this._observacao; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._observacao.Equals(value))
         {
             this._observacao = value;
             this.PropertyHasChanged("Observacao");
         }
      }
    }

    /// <summary>
    /// (R4) Recupera/Informa o(a) DataVencimento que será filtrado.
    /// </summary>
    public string DataVencimentoDe
    {
      // Follows the same parse-and-skip rule in GetFilter as the emission-date bounds, applied to
      // the DataVencimento column.
      get { return this._dataVencimentoDe; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._dataVencimentoDe.Equals(value))
         {
             this._dataVencimentoDe = value;
             this.PropertyHasChanged("DataVencimentoDe");
         }
      }
    }

    /// <summary>
    /// (R4) Recupera a/Informa DataVencimento que será filtrado.
    /// </summary>
    public string DataVencimentoAte
    {
      get { return this._dataVencimentoAte; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._dataVencimentoAte.Equals(value))
         {
             this._dataVencimentoAte = value;
             this.PropertyHasChanged("DataVencimentoAte");
         }
      }
    }

    /// <summary>
    /// (R4) Recupera/Informa o(a) DataRetorno que será filtrado.
    /// </summary>
    public string DataRetornoDe
    {
      get { return this._dataRetornoDe; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._dataRetornoDe.Equals(value))
         {
             this._dataRetornoDe = value;
             this.PropertyHasChanged("DataRetornoDe");
         }
      }
    }

    /// <summary>
    /// (R4) Recupera a/Informa DataRetorno que será filtrado.
    /// </summary>
    public string DataRetornoAte
    {
      get { return this._dataRetornoAte; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._dataRetornoAte.Equals(value))
         {
             this._dataRetornoAte = value;
             this.PropertyHasChanged("DataRetornoAte");
         }
      }
    }

    /// <summary>
    /// (R4) Recupera/Informa o(a) DataAbertura que será filtrado.
    /// </summary>
    public string DataAberturaDe
    {
      get { return this._dataAberturaDe; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._dataAberturaDe.Equals(value))
         {
             this._dataAberturaDe = value;
             this.PropertyHasChanged("DataAberturaDe");
         }
      }
    }

    /// <summary>
    /// (R4) Recupera a/Informa DataAbertura que será filtrado.
    /// </summary>
    public string DataAberturaAte
    {
      get { return this._dataAberturaAte; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._dataAberturaAte.Equals(value))
         {
             this._dataAberturaAte = value;
             this.PropertyHasChanged("DataAberturaAte");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) Prisma que será filtrado.
    /// </summary>
    public string Prisma
    {
      get { return this._prisma; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._prisma.Equals(value))
         {
             this._prisma = value;
             this.PropertyHasChanged("Prisma");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) Chassi que será filtrado.
    /// </summary>
    public string Chassi
    {
      get { return this._chassi; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._chassi.Equals(value))
         {
             this._chassi = value;
             this.PropertyHasChanged("Chassi");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) Fiscal_NfseNumero que será filtrado.
    /// </summary>
    public string Fiscal_NfseNumero
    {
      get { return this._fiscal_NfseNumero; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._fiscal_NfseNumero.Equals(value))
         {
             this._fiscal_NfseNumero = value;
             this.PropertyHasChanged("Fiscal_NfseNumero");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) CpfCnpj que será filtrado.
    /// </summary>
    public string CpfCnpj
    {
      get { return this._cpfCnpj; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._cpfCnpj.Equals(value))
         {
             this._cpfCnpj = value;
             this.PropertyHasChanged("CpfCnpj");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) Contratante que será filtrado.
    /// </summary>
    public string Contratante
    {
      get { return this._contratante; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._contratante.Equals(value))
         {
             this._contratante = value;
             this.PropertyHasChanged("Contratante");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) NumeroNotaFiscal que será filtrado.
    /// </summary>
    public string NumeroNotaFiscal
    {
      get { return this._numeroNotaFiscal; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._numeroNotaFiscal.Equals(value))
         {
             this._numeroNotaFiscal = value;
             this.PropertyHasChanged("NumeroNotaFiscal");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) RecebimentoValor que será filtrado.
    /// </summary>
    public string RecebimentoValor
    {
      get { return this._recebimentoValor; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._recebimentoValor.Equals(value))
         {
             this._recebimentoValor = value;
             this.PropertyHasChanged("RecebimentoValor");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o(a) Reinspecao que será filtrado.
    /// </summary>
    public string Reinspecao
    {
      get { return this._reinspecao; }
      set 
      {
         if (value == null)
             value = string.Empty;

         if (!this._reinspecao.Equals(value))
         {
             this._reinspecao = value;
             this.PropertyHasChanged("Reinspecao");
         }
      }
    }

    /// <summary>
    /// (R5) Recupera/Informa o(a) Principal_ContatosContratanteId que será filtrado.
    /// </summary>
    public Guid Principal_ContatosContratanteId
    {
      get { return this._principal_ContatosContratanteId; }
      set 
      {
         // No null normalization is needed for a Guid; Equals compares the full value, so only a
         // different Guid raises the notification.
         if (!this._principal_ContatosContratanteId.Equals(value))
         {
             this._principal_ContatosContratanteId = value;
             this.PropertyHasChanged("Principal_ContatosContratanteId");
         }
      }
    }

    /// <summary>
    /// Recupera/Informa o Filtro Generico.
    /// </summary>
    public string GenericFilter
    {
      get { return this._genericFilter; }
      set
      {
        // Null is normalized here as well, which lets GetFilter test this field with !=
        // string.Empty instead of IsNullOrEmpty.
        if (value == null)
          value = string.Empty;

        if (!this._genericFilter.Equals(value))
        {
          this._genericFilter = value;
          this.PropertyHasChanged("GenericFilter");
        }
      }
    }

    #endregion

    #region Construtor

    /// <summary>
    /// Construtor Privado.
    /// </summary>
    private InspecoesReprovadasPesquisa() { }

    #endregion

    #region Factory Methods

    /// <summary>
    /// Devolve um InspecoesReprovadasPesquisa.
    /// </summary>
    public static InspecoesReprovadasPesquisa New()
    {
      // The only way to create an instance outside the class, since the constructor is private;
      // every field starts at its declared default.
      return new InspecoesReprovadasPesquisa();
    }
    #endregion

    #region Data Access
    
    /// <summary>
    /// Recupera o filtro que será utilizado para recuperar a lista InspecoesReprovadasViewList
    /// </summary>
    public string GetFilter()
    {
      CultureInfo enUS = new CultureInfo("en-US");

      // Each filled criterion appends its clause with a trailing " AND ", so clauses can be joined
      // without tracking whether one came before; the extra connector is cut off at the end.
      StringBuilder fb = new StringBuilder();

      if (!string.IsNullOrEmpty(this._numeroOs))
      {
        // Text criteria use LIKE '%value%', which matches the value anywhere in the column; the
        // value goes through FilterParser.Parse first.
        fb.Append(string.Format("NumeroOs LIKE '%{0}%' AND ", FilterParser.Parse(this._numeroOs)));
      }

      if (!string.IsNullOrEmpty(this._cippNumero))
      {
        fb.Append(string.Format("CippNumero LIKE '%{0}%' AND ", FilterParser.Parse(this._cippNumero)));
      }

      if (!string.IsNullOrEmpty(this._documentoInspecao) && !this._documentoInspecao.Contains("TODAS") && !this._documentoInspecao.Contains("TODOS"))
      {
        fb.Append(string.Format("DocumentoInspecao LIKE '%{0}%' AND ", FilterParser.Parse(this._documentoInspecao)));
      }

      if (!string.IsNullOrEmpty(this._item))
      {
        fb.Append(string.Format("Item LIKE '%{0}%' AND ", FilterParser.Parse(this._item)));
      }

      if (!string.IsNullOrEmpty(this._descricao))
      {
        fb.Append(string.Format("Descricao LIKE '%{0}%' AND ", FilterParser.Parse(this._descricao)));
      }

      if (!string.IsNullOrEmpty(this._descricaoAdicional))
      {
        fb.Append(string.Format("DescricaoAdicional LIKE '%{0}%' AND ", FilterParser.Parse(this._descricaoAdicional)));
      }

      if (!string.IsNullOrEmpty(this._dataEmissaoDe))
      {
        DateTime _dateDe = DateTime.MinValue;

        // The return value is ignored: a failed parse sets _dateDe to DateTime.MinValue, which the
        // next test treats as absent. A date-only text parses to midnight, so the lower bound
        // starts at the beginning of that day.
        DateTime.TryParse(this._dataEmissaoDe, out _dateDe);

        if (_dateDe != DateTime.MinValue)
        {
          // Format "s" writes yyyy-MM-ddTHH:mm:ss whatever the current culture is, so the
          // expression doesn't depend on the culture's date layout.
          fb.Append(string.Format("DataEmissao >= '{0}' AND ", _dateDe.ToString("s")));
        }
      }

      if (!string.IsNullOrEmpty(this._dataEmissaoAte))
      {
        DateTime _dateAte = DateTime.MinValue;

        // Only a successful parse is moved to the end of its day; a failed one stays at MinValue
        // and is dropped below.
        if (DateTime.TryParse(this._dataEmissaoAte, out _dateAte))
        {
          // Turns the inclusive day into its last instant. A date D parsed as 00:00:00 becomes D+1
          // 00:00:00 minus 1 ms, that is D 23:59:59.999, and "s" then prints D 23:59:59, so rows
          // stamped at any second of D pass the <= test.
          _dateAte = _dateAte.AddDays(1).AddMilliseconds(-1);
        }

        if (_dateAte != DateTime.MinValue)
        {
          fb.Append(string.Format("DataEmissao <= '{0}' AND ", _dateAte.ToString("s")));
        }
      }

      if (!string.IsNullOrEmpty(this._emitirNotaFiscal))
      {
        // No % around the value here, so the whole column must match the pattern; Cancelado,
        // Prisma, NumeroNotaFiscal, RecebimentoValor and Reinspecao use the same form.
        fb.Append(string.Format("EmitirNotaFiscal LIKE '{0}' AND ", FilterParser.Parse(this._emitirNotaFiscal)));
      }

      if (!string.IsNullOrEmpty(this._canceladoPor))
      {
        fb.Append(string.Format("CanceladoPor LIKE '%{0}%' AND ", FilterParser.Parse(this._canceladoPor)));
      }

      if (!string.IsNullOrEmpty(this._canceladoMotivo))
      {
        fb.Append(string.Format("CanceladoMotivo LIKE '%{0}%' AND ", FilterParser.Parse(this._canceladoMotivo)));
      }

      if (!string.IsNullOrEmpty(this._cancelado))
      {
        fb.Append(string.Format("Cancelado LIKE '{0}' AND ", FilterParser.Parse(this._cancelado)));
      }

      if (!string.IsNullOrEmpty(this._situacao))
      {
        fb.Append(string.Format("Situacao LIKE '%{0}%' AND ", FilterParser.Parse(this._situacao)));
      }

      if (!string.IsNullOrEmpty(this._observacao))
      {
        fb.Append(string.Format("Observacao LIKE '%{0}%' AND ", FilterParser.Parse(this._observacao)));
      }

      // Same rule as the DataEmissao lower bound: empty or unparsable text adds no DataVencimento
      // clause.
      if (!string.IsNullOrEmpty(this._dataVencimentoDe))
      {
        DateTime _dateDe = DateTime.MinValue;

        DateTime.TryParse(this._dataVencimentoDe, out _dateDe);

        if (_dateDe != DateTime.MinValue)
        {
          fb.Append(string.Format("DataVencimento >= '{0}' AND ", _dateDe.ToString("s")));
        }
      }

      // Same end-of-day widening as DataEmissaoAte, so the named due date itself is included.
      if (!string.IsNullOrEmpty(this._dataVencimentoAte))
      {
        DateTime _dateAte = DateTime.MinValue;

        if (DateTime.TryParse(this._dataVencimentoAte, out _dateAte))
        {
          _dateAte = _dateAte.AddDays(1).AddMilliseconds(-1);
        }

        if (_dateAte != DateTime.MinValue)
        {
          fb.Append(string.Format("DataVencimento <= '{0}' AND ", _dateAte.ToString("s")));
        }
      }

      // DataRetorno bounds repeat the De/Ate pattern: the lower bound starts at the parsed
      // instant, and the upper bound is pushed to the end of its day.
      if (!string.IsNullOrEmpty(this._dataRetornoDe))
      {
        DateTime _dateDe = DateTime.MinValue;

        DateTime.TryParse(this._dataRetornoDe, out _dateDe);

        if (_dateDe != DateTime.MinValue)
        {
          fb.Append(string.Format("DataRetorno >= '{0}' AND ", _dateDe.ToString("s")));
        }
      }

      if (!string.IsNullOrEmpty(this._dataRetornoAte))
      {
        DateTime _dateAte = DateTime.MinValue;

        if (DateTime.TryParse(this._dataRetornoAte, out _dateAte))
        {
          _dateAte = _dateAte.AddDays(1).AddMilliseconds(-1);
        }

        if (_dateAte != DateTime.MinValue)
        {
          fb.Append(string.Format("DataRetorno <= '{0}' AND ", _dateAte.ToString("s")));
        }
      }

      // DataAbertura bounds follow the same pattern; an Ate earlier than its De yields two clauses
      // that no row can satisfy together.
      if (!string.IsNullOrEmpty(this._dataAberturaDe))
      {
        DateTime _dateDe = DateTime.MinValue;

        DateTime.TryParse(this._dataAberturaDe, out _dateDe);

        if (_dateDe != DateTime.MinValue)
        {
          fb.Append(string.Format("DataAbertura >= '{0}' AND ", _dateDe.ToString("s")));
        }
      }

      if (!string.IsNullOrEmpty(this._dataAberturaAte))
      {
        DateTime _dateAte = DateTime.MinValue;

        if (DateTime.TryParse(this._dataAberturaAte, out _dateAte))
        {
          _dateAte = _dateAte.AddDays(1).AddMilliseconds(-1);
        }

        if (_dateAte != DateTime.MinValue)
        {
          fb.Append(string.Format("DataAbertura <= '{0}' AND ", _dateAte.ToString("s")));
        }
      }

      if (!string.IsNullOrEmpty(this._prisma))
      {
        fb.Append(string.Format("Prisma LIKE '{0}' AND ", FilterParser.Parse(this._prisma)));
      }

      if (!string.IsNullOrEmpty(this._chassi))
      {
        fb.Append(string.Format("Chassi LIKE '%{0}%' AND ", FilterParser.Parse(this._chassi)));
      }

      if (!string.IsNullOrEmpty(this._fiscal_NfseNumero))
      {
        fb.Append(string.Format("Fiscal_NfseNumero LIKE '%{0}%' AND ", FilterParser.Parse(this._fiscal_NfseNumero)));
      }

      if (!string.IsNullOrEmpty(this._cpfCnpj))
      {
        fb.Append(string.Format("CpfCnpj LIKE '%{0}%' AND ", FilterParser.Parse(this._cpfCnpj)));
      }

      if (!string.IsNullOrEmpty(this._contratante))
      {
        fb.Append(string.Format("Contratante LIKE '%{0}%' AND ", FilterParser.Parse(this._contratante)));
      }

      if (!string.IsNullOrEmpty(this._numeroNotaFiscal))
      {
        fb.Append(string.Format("NumeroNotaFiscal LIKE '{0}' AND ", FilterParser.Parse(this._numeroNotaFiscal)));
      }

      if (!string.IsNullOrEmpty(this._recebimentoValor))
      {
        fb.Append(string.Format("RecebimentoValor LIKE '{0}' AND ", FilterParser.Parse(this._recebimentoValor)));
      }

      if (!string.IsNullOrEmpty(this._reinspecao))
      {
        fb.Append(string.Format("Reinspecao LIKE '{0}' AND ", FilterParser.Parse(this._reinspecao)));
      }


      // The Guid is printed in its default hyphenated form and compared with =, not LIKE, so only
      // an exact id matches.
      if (this._principal_ContatosContratanteId != Guid.Empty)
      {
        fb.Append(string.Format("Principal_ContatosContratanteId = '{0}' AND ", this._principal_ContatosContratanteId));
      }

      // Comes last, so every clause before it already ends in " AND " and the group is ANDed with
      // them; with no other criteria, the expression is just the group.
      if (this._genericFilter != string.Empty)
      {
        // The parsed form is kept in a local, so the field keeps the text as entered.
        string genericFilter = FilterParser.Parse(this._genericFilter);
        
        // The parentheses keep the OR alternatives together, so the earlier AND clauses apply to
        // the whole group rather than only to its first term.
        fb.Append("(");

        // The generic text is tried against twenty text columns, each in the same %-wrapped or
        // exact form that the column's own criterion uses; dates and the contact Guid are not part
        // of the group.
        fb.Append(string.Format("NumeroOs LIKE '%{0}%' OR ", genericFilter));
        fb.Append(string.Format("CippNumero LIKE '%{0}%' OR ", genericFilter));
        fb.Append(string.Format("DocumentoInspecao LIKE '%{0}%' OR ", genericFilter));
        fb.Append(string.Format("Item LIKE '%{0}%' OR ", genericFilter));
        fb.Append(string.Format("Descricao LIKE '%{0}%' OR ", genericFilter));
        fb.Append(string.Format("DescricaoAdicional LIKE '%{0}%' OR ", genericFilter));
        fb.Append(string.Format("EmitirNotaFiscal LIKE '{0}' OR ", genericFilter));
        fb.Append(string.Format("CanceladoPor LIKE '%{0}%' OR ", genericFilter));
        fb.Append(string.Format("CanceladoMotivo LIKE '%{0}%' OR ", genericFilter));
        fb.Append(string.Format("Cancelado LIKE '{0}' OR ", genericFilter));
        fb.Append(string.Format("Situacao LIKE '%{0}%' OR ", genericFilter));
        fb.Append(string.Format("Observacao LIKE '%{0}%' OR ", genericFilter));
        fb.Append(string.Format("Prisma LIKE '{0}' OR ", genericFilter));
        fb.Append(string.Format("Chassi LIKE '%{0}%' OR ", genericFilter));
        fb.Append(string.Format("Fiscal_NfseNumero LIKE '%{0}%' OR ", genericFilter));
        fb.Append(string.Format("CpfCnpj LIKE '%{0}%' OR ", genericFilter));
        fb.Append(string.Format("Contratante LIKE '%{0}%' OR ", genericFilter));
        fb.Append(string.Format("NumeroNotaFiscal LIKE '{0}' OR ", genericFilter));
        fb.Append(string.Format("RecebimentoValor LIKE '{0}' OR ", genericFilter));
        fb.Append(string.Format("Reinspecao LIKE '{0}' OR ", genericFilter));

        fb.Append(")");
      }

      string filter = fb.ToString();

      // Without a generic group the string ends in " AND "; removing the last five characters
      // drops it, so "NumeroOs LIKE '%12%' AND " becomes "NumeroOs LIKE '%12%'". Every clause is
      // longer than five characters, so Substring never starts before index 0.
      if (filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " AND ")
        filter = filter.Remove(filter.Length - 5, 5);

      // With a generic group the string ends in " OR )"; Remove(Length - 5, 4) deletes only " OR "
      // and keeps the parenthesis, so "... Reinspecao LIKE 'x' OR )" becomes "... Reinspecao LIKE
      // 'x')".
      if (filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " OR )")
        filter = filter.Remove(filter.Length - 5, 4);

      // Stored so that Filter returns this exact text until the next call; an empty string means
      // no criteria were set.
      this._filter = filter;

      return this._filter;
    }
    #endregion

    #endregion
  }
}
