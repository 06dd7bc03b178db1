/*
 * Represents one read-only row of a count of cancelled inspections per company: the company CNPJ,
 * its corporate name and a quantity. The list class creates each instance through Get while its
 * reader sits on a row, and the private constructor fills the three fields from that row by way of
 * Fetch. Any error while reading the columns is wrapped in a DataReaderException. The CNPJ serves
 * as the object's identity.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;

using Csla;
using Csla.Data;

namespace SIVPP.Library.Inspecoes
{
    /// <summary>
    /// Nome da classe: InspecoesCanceladasContadorChildInfo (READ ONLY object). <br />
    /// </summary>
    [global::System.Serializable]
    public class InspecoesCanceladasContadorChildInfo : ReadOnlyBase<InspecoesCanceladasContadorChildInfo>
    {
        #region Propriedades do Business Object

        /// <summary>
        /// Marks EmpresaCnpj as the primary key (and not an identity column) for data-binding
        /// tools, matching the value returned by GetIdValue.
        /// </summary>
        [global::System.ComponentModel.DataObjectField(true, false)]
        public string EmpresaCnpj
        {
            get { return this._empresaCnpj; }
        }

        public string EmpresaNomeRazaoSocial
        {
            get { return this._empresaNomeRazaoSocial; }
        }

        public int Quantidade
        {
            get { return this._quantidade; }
        }

        #endregion // Propriedades do Business Object

        #region Identity

        /// <summary>
        /// The CNPJ is the identity, so two rows with the same CNPJ compare as the same object in
        /// CSLA identity checks.
        /// </summary>
        protected override object GetIdValue()
        {
            return _empresaCnpj;
        }

        #endregion // Identity

        #region Factory Methods

        /// <summary>
        /// Reads only the current row and never advances the reader; the caller's Read loop moves
        /// it.
        /// </summary>
        internal static InspecoesCanceladasContadorChildInfo Get(SafeDataReader dr)
        {
            return new InspecoesCanceladasContadorChildInfo(dr);
        }        

        #endregion // Factory Methods

        #region Constructor

        /// <summary>
        /// Fields start empty so the properties never return null before Fetch runs.
        /// </summary>
        string _empresaCnpj = string.Empty;
        string _empresaNomeRazaoSocial = string.Empty;

        private int _quantidade;

        private InspecoesCanceladasContadorChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion // Constructor
        
        #region Data Access

        /// <summary>
        /// Carrega todas as propriedades de <see cref="InspecoesCanceladasContadorChildInfo"/>.
        /// </summary>

        private void Fetch(SafeDataReader dr)
        {
            // Carrega o objeto.
            FetchObject(dr);
            // Carrega os objetos filhos.
            FetchChildren(dr);

        }
        
        /// <summary>
        /// Carrega as propriedades do objeto de negócio atual.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // Valores do objeto.
            try
            {
                this._empresaCnpj = dr.GetString("EmpresaCnpj");
                this._empresaNomeRazaoSocial = dr.GetString("EmpresaNomeRazaoSocial");
                // SafeDataReader yields an empty string or 0 for null columns, while a missing
                // column or wrong type still throws and is wrapped below.
                this._quantidade = dr.GetInt32("Quantidade");
            }
            catch (Exception ex)
            { throw new DataReaderException(ex); }
        }

        /// <summary>
        /// Left empty because this object has no children to load.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion //Data Access
    }
}
