/*
 * Read-only CSLA object exposing only the id, registration number and company name of a record,
 * plus a combined display text. It is built only through the internal Get from a SafeDataReader
 * the caller has already moved to a row, since Fetch never calls Read.
 */
using System;
using System.ComponentModel;

using Csla;
using Csla.Data;

namespace SIVPP.Library.Descontaminadores
{
  [Serializable()]
  public class DescontaminadorListValueViewChildInfo : ReadOnlyBase<DescontaminadorListValueViewChildInfo>
  {
    #region Variables
    private Guid _id = Guid.Empty;
    private string _numeroRegistro = String.Empty;
    private string _razaoSocial = String.Empty;

    #endregion

    #region Propriedades

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "id", Justification = "Property name matches column name")]
    [System.ComponentModel.DataObjectField(true, false)]
    public Guid Id
    {
      get { return _id; }
    }


    public string NumeroRegistro
    {
      get { return _numeroRegistro; }
    }
    public string RazaoSocial
    {
      get { return _razaoSocial; }
    }
    /// <summary>
    /// Same format as the editable object's RegistroRazaoSocial, e.g. "7 - Alfa".
    /// </summary>
    public string RegistroRazaoSocial
    {
      get { return string.Format("{0} - {1}", _numeroRegistro, _razaoSocial); }
    }
    #endregion

    #region Business Methods

    protected override object GetIdValue()
    {
      return _id;
    }

    #endregion

    #region Factory Methods

    /// <summary>
    /// The constructor is private, so this reader-based factory is the only way to create an
    /// instance.
    /// </summary>
    internal static DescontaminadorListValueViewChildInfo Get(SafeDataReader dr)
    {
      return new DescontaminadorListValueViewChildInfo(dr);
    }

    private DescontaminadorListValueViewChildInfo(SafeDataReader dr)
    {
      Fetch(dr);
    }

    private void Fetch(SafeDataReader dr)
    {
      // Value properties
      FetchObject(dr);

      // load child collections
      FetchChildren(dr);
    }

    /// <summary>
    /// Any column read failure is wrapped in DataReaderException; a missing Id column therefore
    /// fails the whole row.
    /// </summary>
    private void FetchObject(SafeDataReader dr)
    {
      try
      {
        _id = dr.GetGuid("Id");
        _numeroRegistro = dr.GetString("NumeroRegistro");
        _razaoSocial = dr.GetString("RazaoSocial");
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
}
