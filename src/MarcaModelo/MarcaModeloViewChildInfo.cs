/*
 * Holds a read-only Id and description copied from the current row of a data reader. Instances
 * come only from the internal Get, which reads the row without advancing the reader, so the caller
 * must call Read first. A missing or mistyped column surfaces as DataReaderException.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;
using Csla.Validation;
using TalberiaCsla;


namespace SIVPP.Library.MarcaModelo
{
    [Serializable()]
    public class MarcaModeloViewChildInfo : ReadOnlyBase<MarcaModeloViewChildInfo>
    {
        #region Atributos
        private int _id;
        private string _descricao = string.Empty;
        #endregion
        #region Propriedades
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get
            {
                return _id;
            }
        }
        public string Descricao
        {
            get
            {
                return _descricao;
            }
        }
        #endregion
        #region Métodos
        /// <summary>
        /// Identity value CSLA asks for; two items with the same Id give the same value.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        /// <summary>
        /// Internal, so only code in this assembly can create items, and only from a reader already
        /// positioned on a row.
        /// </summary>
        internal static MarcaModeloViewChildInfo Get(SafeDataReader dr)
        {
            return new MarcaModeloViewChildInfo(dr);
        }
        private MarcaModeloViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        /// <summary>
        /// Value fields are read before any child data, all from the same row.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            // get child objects
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // enforce taking critical data from the resultset
            try
            {
                // Only these two columns are taken from the row.
                _id = dr.GetInt32("Id");
                _descricao = dr.GetString("Descricao");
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
