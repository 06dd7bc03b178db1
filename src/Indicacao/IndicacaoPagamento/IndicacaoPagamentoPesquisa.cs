/*
 * Holds payment search criteria and turns them into the body of a SQL WHERE clause through
 * GetFilter. Each property that is set (a non-empty Guid or a non-empty string) adds one
 * condition, and conditions are joined with AND. The two date texts form a range on DataPagamento,
 * and GenericFilter adds a parenthesised OR group over Valor and Situacao. GetFilter also stores
 * its result in Filter, so Filter is current only after GetFilter has run. Instances come only
 * from New, because the constructor is private.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;

namespace SIVPP.Library.Indicacao.IndicacaoPagamento
{
  /// <summary>
  /// IndicacaoPagamentoPesquisa (Select Criteria).<br/>
  /// Este é um objeto autogerado do Layered Architecture Genarator.
  /// </summary>
  [Serializable()]
  public class IndicacaoPagamentoPesquisa : Csla.Core.BusinessBase, ISearchBase
  {
    #region _Bussines_ Attributes and Properties

    // _Bussines_ Atributos e Propriadades das propriedades que estarão na tela

    private string _filter = string.Empty;
    /// <summary>
    /// Guid.Empty here and in the next two fields means no condition.
    /// </summary>
    private Guid _id = Guid.Empty;
    private Guid _indicacaoId = Guid.Empty;
    private Guid _recebimentoId = Guid.Empty;
    /// <summary>
    /// Kept as text rather than decimal so it can be matched with LIKE.
    /// </summary>
    private string _valor = string.Empty;
    /// <summary>
    /// Free-text dates; GetFilter skips any that do not parse.
    /// </summary>
    private string _dataPagamentoDe = string.Empty;
    private string _dataPagamentoAte = string.Empty;
    private string _situacao = string.Empty;

    [global::System.ComponentModel.DataObjectField(true, false)]
    public Guid Id
    {
      get { return _id; }
      set
      {
        if (!_id.Equals(value))
        {
          _id = value;
          PropertyHasChanged("Id");
        }
      }
    }

    public Guid IndicacaoId
    {
      get { return _indicacaoId; }
      set
      {
        if (!_indicacaoId.Equals(value))
        {
          _indicacaoId = value;
          PropertyHasChanged("IndicacaoId");
        }
      }
    }

    public Guid RecebimentoId
    {
      get { return _recebimentoId; }
      set
      {
        if (!_recebimentoId.Equals(value))
        {
          _recebimentoId = value;
          PropertyHasChanged("RecebimentoId");
        }
      }
    }

    public string Valor
    {
      get { return _valor; }
      set
      {
        if (value == null) { value = string.Empty; }
        if (!_valor.Equals(value))
        {
          _valor = value;
          PropertyHasChanged("Valor");
        }
      }
    }
    
    public string DataPagamentoDe
    {
    get { return _dataPagamentoDe; }
    set
      {
          if (value == null) { value = string.Empty; }
          if (!_dataPagamentoDe.Equals(value))
          {
              _dataPagamentoDe = value;
              PropertyHasChanged("DataPagamentoDe");
          }
      }
    }
    
    public string DataPagamentoAte
    {
    get { return _dataPagamentoAte; }
    set
      {
          if (value == null) { value = string.Empty; }
          if (!_dataPagamentoAte.Equals(value))
          {
              _dataPagamentoAte = value;
              PropertyHasChanged("DataPagamentoAte");
          }
      }
    }

    public string Situacao
    {
      get { return _situacao; }
      set
      {
        if (value == null) { value = string.Empty; }
        if (!_situacao.Equals(value))
        {
          _situacao = value;
          PropertyHasChanged("Situacao");
        }
      }
    }

    // _Bussines_ Atributo e Propriedade para a pesquisa genérica
    private string _genericFilter = string.Empty;
    public string GenericFilter
    {
      get { return _genericFilter; }
      set
      {
        if (value == null) { value = string.Empty; }
        if (!_genericFilter.Equals(value))
        {
          _genericFilter = value;
          PropertyHasChanged("GenericFilter");
        }
      }
    }

    /// <summary>
    /// Read-only copy of the last GetFilter result, empty until GetFilter runs.
    /// </summary>
    public string Filter
    {
      get { return _filter; }
    }

    #endregion

    #region _Bussines_ Methods

    #region Get Filter

        /// <summary>
        /// Método de Instance. Obtém a Expressão de filtro (WHERE) gerado pela pesquisa.
        /// </summary>
        /// <returns>Expressao de Filtro (WHERE)</returns>
        public string GetFilter()
        {
            // Cria um string builder para montar a expressão
            System.Text.StringBuilder pesquisa = new System.Text.StringBuilder();

            // Id
            if (!(_id == Guid.Empty))
            {
                // Every condition ends with ' AND ', and the last one is cut off at the end. For
                // example, setting IndicacaoId and Situacao gives "IndicacaoId = '<guid>' AND
                // Situacao LIKE '<parsed>'".
                pesquisa.Append(String.Format("Id = '{0}' AND ", _id));
            }

            // IndicacaoId
            if (!(_indicacaoId == Guid.Empty))
            {
                pesquisa.Append(String.Format("IndicacaoId = '{0}' AND ", _indicacaoId));
            }

            // RecebimentoId
            if (!(_recebimentoId == Guid.Empty))
            {
                pesquisa.Append(String.Format("RecebimentoId = '{0}' AND ", _recebimentoId));
            }

            // Valor
            if (!String.IsNullOrEmpty(_valor))
            {
                pesquisa.Append(String.Format("Valor LIKE '{0}' AND ", FilterParser.Parse(_valor)));
            }

            // DataPagamento - DataPagamentoDe
            if (!String.IsNullOrEmpty(_dataPagamentoDe))
            {
                DateTime dataValida = DateTime.MinValue;
                // A failed TryParse leaves MinValue, which the next check treats as no lower
                // bound.
                DateTime.TryParse(_dataPagamentoDe, out dataValida);
                if (dataValida != DateTime.MinValue)
                {
                    // The 's' format writes the sortable form yyyy-MM-ddTHH:mm:ss.
                    pesquisa.Append(String.Format("DataPagamento >= '{0}' AND ", dataValida.ToString("s")));
                }
            }

            // DataPagamento - DataPagamentoAte
            if (!String.IsNullOrEmpty(_dataPagamentoAte))
            {
                DateTime dataValida = DateTime.MinValue;
                // On success the bound moves to the last millisecond of that day, so the whole day
                // is included. Because 's' drops milliseconds, a midnight input is written as
                // 23:59:59 of the same day.
                if (DateTime.TryParse(_dataPagamentoAte, out dataValida))
                {
                    // Caso ocorra sucesso na validação da data soma o dia com um milessegundo a menos
                    // para considerar o dia todo
                    dataValida = dataValida.AddDays(1).AddMilliseconds(-1);
                }
                if (dataValida != DateTime.MinValue)
                {
                    pesquisa.Append(String.Format("DataPagamento <= '{0}' AND ", dataValida.ToString("s")));
                }
            }

            // Situacao
            if (!String.IsNullOrEmpty(_situacao))
            {
                pesquisa.Append(String.Format("Situacao LIKE '{0}' AND ", FilterParser.Parse(_situacao)));
            }

            // Filtro Genérico - (Campo1 or Campo2 or ...)
            if (_genericFilter != string.Empty)
            {
                // Parsed once and reused in both OR terms.
                string genericFilter = FilterParser.Parse(_genericFilter);
                pesquisa.Append("(");
                pesquisa.Append(String.Format("Valor LIKE '{0}' OR ", genericFilter));
                pesquisa.Append(String.Format("Situacao LIKE '{0}' OR ", genericFilter));
                // Earlier conditions join this group through their own trailing ' AND ', giving "X
                // AND (Valor LIKE ... OR Situacao LIKE ...)" after trimming.
                pesquisa.Append(")");
            }

            // Tira do and no final do filtro
            String filtroFinal = pesquisa.ToString();
            // The AND trim applies only when the generic group is absent, because otherwise the
            // text ends with ')'.
            if (filtroFinal != string.Empty && filtroFinal.Substring(filtroFinal.Length - 5, 5) == " AND ")
            {
                filtroFinal = filtroFinal.Remove(filtroFinal.Length - 5, 5);
            }
            if (filtroFinal != string.Empty && filtroFinal.Substring(filtroFinal.Length - 5, 5) == " OR )")
            {
                // Removes four characters starting five from the end, which is the ' OR ' before
                // ')': "(Valor LIKE 'a' OR Situacao LIKE 'a' OR )" becomes "(Valor LIKE 'a' OR
                // Situacao LIKE 'a')".
                filtroFinal = filtroFinal.Remove(filtroFinal.Length - 5, 4);
            }
            // With nothing set, the result is an empty string, which means no filter.
            _filter = filtroFinal;

            return _filter;
        }
        #endregion
        #endregion

        #region _Bussines_ Factory Methods

        /// <summary>
        /// Método de Class. Cria uma classe nova de IndicacaoPagamentoPesquisa
        /// </summary>
        public static IndicacaoPagamentoPesquisa New()
        {
            return new IndicacaoPagamentoPesquisa();
        }
        #endregion

        #region _Bussines_ Constructor

        /// <summary>
        /// Construtor da Classe de IndicacaoPagamentoPesquisa
        /// </summary>
        private IndicacaoPagamentoPesquisa() { }

        #endregion
    }
}
