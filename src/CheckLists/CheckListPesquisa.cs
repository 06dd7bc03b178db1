/*
 * Collects optional check-list search values and turns them into SQL condition text, without the
 * WHERE keyword, which list classes such as CheckListListValueViewListInfo get through
 * ISearchBase.GetFilter and append after WHERE. Each non-empty field adds one clause joined by
 * AND, and GenericFilter adds a bracketed OR group across Nome, Descricao and Documento.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.CheckLists
{
  ///<summary>
  ///CheckList Pesquisa
  ///</summary>
  [Serializable()]
  public class CheckListPesquisa : Csla.Core.BusinessBase, TalberiaCsla.ISearchBase
  {

    /// <summary>
    /// Holds the text from the last GetFilter call. It stays empty until GetFilter runs, and
    /// changing properties later does not refresh it.
    /// </summary>
    private string _filter = string.Empty;
    public string Filter { get { return _filter; } }

    #region "Initialize"

    private Guid _id = Guid.Empty;
    private Guid _principal_EmpresaId = Guid.Empty;
    private string _nome = string.Empty;
    private string _descricao = string.Empty;
    private string _documento = string.Empty;
    private string _genericFilter = string.Empty;

    /// <summary>
    /// Private, so instances come only from New.
    /// </summary>
    private CheckListPesquisa() { }

    #endregion

    #region "Property Access Methods"

    /// <summary>
    ///Id
    ///</summary>
    [System.ComponentModel.DataObjectField(true, false)]
    public Guid Id { get { return _id; } set { if (!_id.Equals(value)) { _id = value; PropertyHasChanged("Id"); } } }

    /// <summary>
    ///Principal_EmpresaId
    ///</summary>
    public Guid Principal_EmpresaId { get { return _principal_EmpresaId; } set { if (!_principal_EmpresaId.Equals(value)) { _principal_EmpresaId = value; PropertyHasChanged("Principal_EmpresaId"); } } }

    /// <summary>
    ///Nome
    ///</summary>
    public string Nome { get { return _nome; } set { if (value == null) value = string.Empty; if (!_nome.Equals(value)) { _nome = value; PropertyHasChanged("Nome"); } } }

    /// <summary>
    ///Descricao
    ///</summary>
    public string Descricao { get { return _descricao; } set { if (value == null) value = string.Empty; if (!_descricao.Equals(value)) { _descricao = value; PropertyHasChanged("Descricao"); } } }

    /// <summary>
    ///Documento
    ///</summary>
    public string Documento { get { return _documento; } set { if (value == null) value = string.Empty; if (!_documento.Equals(value)) { _documento = value; PropertyHasChanged("Documento"); } } }

    /// <summary>
    /// Filtro genérico
    /// </summary>
    public string GenericFilter { get { return _genericFilter; } set { if (value == null) value = string.Empty; if (!_genericFilter.Equals(value)) { _genericFilter = value; PropertyHasChanged("GenericFilter"); } } }

    #endregion

    #region "Busca de Filtros"

    public static CheckListPesquisa New()
    {
      return new CheckListPesquisa();
    }

    /// <summary>
    /// Recuperar os filtros de busca da tela
    /// </summary>
    public string GetFilter()
    {
      // Each clause is appended with a trailing ' AND ', which is trimmed once at the end.
      StringBuilder sqlCommand = new StringBuilder();

      // Guid.Empty and empty strings mean 'no restriction', so an untouched object yields an empty
      // filter and list queries return every row.
      if (this._id != Guid.Empty) { sqlCommand.Append(string.Format("Id = '{0}' AND ", _id)); };
      if (this._principal_EmpresaId != Guid.Empty) { sqlCommand.Append(string.Format("Principal_EmpresaId = '{0}' AND ", _principal_EmpresaId)); };
      if (!string.IsNullOrEmpty(_nome)) { sqlCommand.Append(string.Format("Nome LIKE '%{0}%' AND ", TalberiaCsla.FilterParser.Parse(_nome))); };
      if (!string.IsNullOrEmpty(_descricao)) { sqlCommand.Append(string.Format("Descricao LIKE '%{0}%' AND ", TalberiaCsla.FilterParser.Parse(_descricao))); };
      // Unlike Nome and Descricao, this clause adds no % wildcards, so Documento must match the
      // given LIKE pattern as a whole.
      if (!string.IsNullOrEmpty(_documento)) { sqlCommand.Append(string.Format("Documento LIKE '{0}' AND ", TalberiaCsla.FilterParser.Parse(_documento))); };

      if (_genericFilter != string.Empty)
      {
        string genericFilter = TalberiaCsla.FilterParser.Parse(_genericFilter);
        // The group comes after any AND clauses, so the last of those ends in ' AND (' and the
        // trailing-AND trim below leaves it alone.
        sqlCommand.Append("(");
        sqlCommand.Append(string.Format("Nome LIKE '%{0}%' OR ", genericFilter));
        sqlCommand.Append(string.Format("Descricao LIKE '%{0}%' OR ", genericFilter));
        sqlCommand.Append(string.Format("Documento LIKE '{0}' OR ", genericFilter));
        sqlCommand.Append(")");
      }

      string strWhere = sqlCommand.ToString();

      // Example: with only Nome = 'abc' the text is "Nome LIKE '%abc%' AND ", and dropping the
      // last five characters leaves "Nome LIKE '%abc%'".
      if (strWhere != string.Empty && strWhere.Substring(strWhere.Length - 5, 5) == " AND ") { strWhere = strWhere.Remove(strWhere.Length - 5, 5); }
      // Removes only the four characters ' OR ' before the final ')', so "(... OR Documento LIKE
      // 'x' OR )" becomes "(... OR Documento LIKE 'x')".
      if (strWhere != string.Empty && strWhere.Substring(strWhere.Length - 5, 5) == " OR )") { strWhere = strWhere.Remove(strWhere.Length - 5, 4); }

      _filter = strWhere;
      return _filter;
    }

    #endregion
  }
}
