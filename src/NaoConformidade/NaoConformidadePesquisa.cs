/*
 * Holds search criteria as string fields and a Guid, and turns them into one SQL-style condition
 * text. Each setter stores null as empty and raises a change only when the value differs.
 * GetFilter reads the fields and joins the set ones with AND. It adds an optional parenthesised OR
 * group for the generic text, trims the trailing joiner and keeps the result for the Filter
 * property.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.Data.SqlClient;
using SIVPP_Mensagens.ResourcesFile;
using OtimizaCsla;

namespace SIVPP.Library.NaoConformidade 
{
	/// <summary>
	/// NaoConformidadePesquisa (editable root object).<br/>
	/// This is a generated <see cref="NaoConformidadePesquisa"/> business object.
	/// </summary>
	[Serializable()]
  public class NaoConformidadePesquisa : Csla.Core.BusinessBase, ISearchBase
	{
		#region Business Methods

    /// <summary>
    /// Set only by GetFilter, so it stays empty until that runs and keeps the old text after a
    /// property changes until GetFilter is called again.
    /// </summary>
    private string _filter = string.Empty;

    public string Filter
    {
      get { return _filter; }
    }

		/// <summary>
		/// Gets or sets the Id.
		/// </summary>
		/// <value>The Id.</value>
    [DataObjectField(true, false)]
    public Guid Id
		{
			get { return _id; }
			set
			{
				// Guid.Empty, the starting value, leaves Id out of the filter; assigning the same
				// value raises no change notification.
				if (!_id.Equals(value))
				{
					_id = value;
					PropertyHasChanged("Id");
				}
			}
		}

    private string _norma = string.Empty;

    /// <value>The Norma.</value>
    public string Norma
    {
      get { return _norma; }
      set
      {
        // Null is stored as empty so the Equals call below and the IsNullOrEmpty test in GetFilter
        // never meet null; the other string setters follow the same steps.
        if (value == null) 
					value = string.Empty;
        if (!_norma.Equals(value))
        {
          _norma = value;
          PropertyHasChanged("Norma");
        }
      }
    }
    private string _item = string.Empty;

    /// <value>The Item.</value>
    public string Item
    {
      get { return _item; }
      set
      {
        if (value == null) 
					value = string.Empty;
        if (!_item.Equals(value))
        {
          _item = value;
          PropertyHasChanged("Item");
        }
      }
    }
    private string _ordenacao = string.Empty;

    /// <value>The Ordenacao.</value>
    public string Ordenacao
    {
      get { return _ordenacao; }
      set
      {
        if (value == null) 
					value = string.Empty;
        if (!_ordenacao.Equals(value))
        {
          _ordenacao = value;
          PropertyHasChanged("Ordenacao");
        }
      }
    }
    private string _descricao = string.Empty;

    /// <value>The Descricao.</value>
    public string Descricao
    {
      get { return _descricao; }
      set
      {
        if (value == null) 
					value = string.Empty;
        if (!_descricao.Equals(value))
        {
          _descricao = value;
          PropertyHasChanged("Descricao");
        }
      }
    }
    private string _itemDeAgrupamento = string.Empty;

    /// <value>The ItemDeAgrupamento.</value>
    public string ItemDeAgrupamento
    {
      get { return _itemDeAgrupamento; }
      set
      {
        if (value == null) 
					value = string.Empty;
        if (!_itemDeAgrupamento.Equals(value))
        {
          _itemDeAgrupamento = value;
          PropertyHasChanged("ItemDeAgrupamento");
        }
      }
    }
    private string _grupoInspecao = string.Empty;

    /// <value>The GrupoInspecao.</value>
    public string GrupoInspecao
    {
      get { return _grupoInspecao; }
      set
      {
        if (value == null) 
					value = string.Empty;
        if (!_grupoInspecao.Equals(value))
        {
          _grupoInspecao = value;
          PropertyHasChanged("GrupoInspecao");
        }
      }
    }

    private string _genericFilter = string.Empty;

    public string GenericFilter
    {
      get { return _genericFilter; }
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

    #region Factory Methods

    private NaoConformidadePesquisa()
    { /* require use of factory methods */ }

    public static NaoConformidadePesquisa New()
    {
      // Builds the object directly, without going through the data portal.
      return new NaoConformidadePesquisa();
    }

    #endregion

		#region Private Fields
    private Guid _id = Guid.Empty;
		#endregion

    #region Implementacao da interface ISearchBase

    public string GetFilter()
    {
      // Every condition is appended with its joiner after it, and the last joiner is cut off at
      // the end instead of being placed only between conditions.
      System.Text.StringBuilder filter = new System.Text.StringBuilder();

      if (_id != Guid.Empty)
      {
        filter.Append(string.Format(@"Id = '{0}' AND ", _id));
      }

      if (!String.IsNullOrEmpty(_norma))
      {
        // Norma, Item and Descricao match anywhere in the column ('%value%'); Ordenacao,
        // ItemDeAgrupamento and GrupoInspecao below use the value as the whole pattern. Each value
        // goes through FilterParser.Parse before it is placed between the quotes.
        filter.Append(string.Format(@"Norma LIKE '%{0}%' AND ", FilterParser.Parse(_norma)));
      }

      if (!String.IsNullOrEmpty(_item))
      {
        filter.Append(string.Format(@"Item LIKE '%{0}%' AND ", FilterParser.Parse(_item)));
      }

      if (!String.IsNullOrEmpty(_ordenacao))
      {
        filter.Append(string.Format(@"Ordenacao LIKE '{0}' AND ", FilterParser.Parse(_ordenacao)));
      }

      if (!String.IsNullOrEmpty(_descricao))
      {
        filter.Append(string.Format(@"Descricao LIKE '%{0}%' AND ", FilterParser.Parse(_descricao)));
      }

      if (!String.IsNullOrEmpty(_itemDeAgrupamento))
      {
        filter.Append(string.Format(@"ItemDeAgrupamento LIKE '{0}' AND ", FilterParser.Parse(_itemDeAgrupamento)));
      }

      if (!String.IsNullOrEmpty(_grupoInspecao))
      {
        filter.Append(string.Format(@"GrupoInspecao LIKE '{0}' AND ", FilterParser.Parse(_grupoInspecao)));
      }

      // Comparing with string.Empty is enough because the setter never stores null. The OR group
      // comes after any AND conditions, so the last ' AND ' joins it: Norma and GenericFilter both
      // set give Norma LIKE '%…%' AND (Norma LIKE '%…%' OR … OR GrupoInspecao LIKE '…').
      if (_genericFilter != string.Empty)
      {
        string genericFilter = FilterParser.Parse(_genericFilter);
        filter.Append(@"(");
        filter.Append(string.Format(@"Norma LIKE '%{0}%' OR ", genericFilter));
        filter.Append(string.Format(@"Item LIKE '%{0}%' OR ", genericFilter));
        filter.Append(string.Format(@"Ordenacao LIKE '{0}' OR ", genericFilter));
        filter.Append(string.Format(@"Descricao LIKE '%{0}%' OR ", genericFilter));
        filter.Append(string.Format(@"ItemDeAgrupamento LIKE '{0}' OR ", genericFilter));
        filter.Append(string.Format(@"GrupoInspecao LIKE '{0}' OR ", genericFilter));
        filter.Append(@")");
      }

      string result = filter.ToString();
      // The empty check comes first because Substring(Length - 5, 5) on an empty result would
      // throw; with no criteria set the result stays empty. A trailing ' AND ' remains only when
      // GenericFilter is empty.
      if (result != String.Empty)
      {
        if (result.Substring(result.Length - 5, 5) == " AND ")
          result = result.Remove(result.Length - 5, 5);
      }

      if (result != String.Empty)
      {
        // With the OR group the text ends in ' OR )': removing 4 of those 5 characters drops ' OR
        // ' and keeps the closing parenthesis.
        if (result.Substring(result.Length - 5, 5) == " OR )")
          result = result.Remove(result.Length - 5, 4);
      }
      // Kept so the Filter property returns this same text without rebuilding it.
      _filter = result;
      return result;
    }

    #endregion

  }
}
