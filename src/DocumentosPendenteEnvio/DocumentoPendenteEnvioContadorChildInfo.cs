/*
 * Holds one read-only row of a per-company count: a CNPJ, a company name and a quantity.
 * DocumentoPendenteEnvioContadorListInfo creates it from the current row of its reader through the
 * internal Get factory.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using Csla;
using Csla.Data;

namespace SIVPP.Library.DocumentosPendenteEnvio
{
	/// <summary>
	/// DocumentoPendenteEnvioContadorChildInfo (read only object).<br/>
	/// This class is an item of <see cref="DocumentoPendenteEnvioContadorListInfo"/> collection.
	/// </summary>
	[Serializable()]
	public class DocumentoPendenteEnvioContadorChildInfo : ReadOnlyBase<DocumentoPendenteEnvioContadorChildInfo>
	{
        #region Business Properties

		/// <summary>
		/// Marked as the key for data binding, and GetIdValue also returns it, so two rows with the
		/// same CNPJ count as equal.
		/// </summary>
		[DataObjectField(true, false)]
        public string EmpresaCnpj
        {
            get { return _empresaCnpj; }
        }

        public string EmpresaNomeRazaoSocial
        {
            get { return _empresaNomeRazaoSocial; }
        }

        public int Quantidade
        {
            get { return _quantidade; }
        }

        #endregion
        #region Business Methods

        private string _empresaCnpj = string.Empty;
        private string _empresaNomeRazaoSocial = string.Empty;
		private int _quantidade;

        protected override object GetIdValue()
        {
            return _empresaCnpj;
        }

        #endregion
		#region Factory Methods

		/// <summary>
		/// The caller must have already advanced the reader to a row; this reads that row and does
		/// not move the reader.
		/// </summary>
		internal static DocumentoPendenteEnvioContadorChildInfo Get(SafeDataReader dr)
		{
			return new DocumentoPendenteEnvioContadorChildInfo(dr);
		}

		private DocumentoPendenteEnvioContadorChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		#endregion
		#region Data Access

		private void Fetch(SafeDataReader dr)
		{
			// Value properties
			FetchObject(dr);
			// load child objects
            FetchChildren(dr);
		}
		/// <summary>
		/// Any missing column or wrong type is rethrown as DataReaderException, and the object is
		/// not created.
		/// </summary>
		private void FetchObject(SafeDataReader dr)
		{
			try
			{
        	    _empresaCnpj = dr.GetString("EmpresaCnpj");
                _empresaNomeRazaoSocial = dr.GetString("EmpresaNomeRazaoSocial");
				_quantidade = dr.GetInt32("Quantidade");
			}
			catch(Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

        /// <summary>
        /// Empty; this object has no children.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }
		#endregion
	}
}
