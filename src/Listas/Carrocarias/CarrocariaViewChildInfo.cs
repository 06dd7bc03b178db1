/*
 * Holds one read-only row of the carrocaria view, an Id and a Descricao, built by the list's fetch
 * from the reader's current row. The Id doubles as the identity value the base class asks for.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Listas.Carrocarias
{
    [Serializable()]
    public class CarrocariaViewChildInfo : ReadOnlyBase<CarrocariaViewChildInfo>
    {
        #region Business Methods

        private int _id = 0;

        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }

        private string _descricao = string.Empty;

        public string Descricao
        {
            get { return _descricao; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static CarrocariaViewChildInfo Get(SafeDataReader dr)
        {
            return new CarrocariaViewChildInfo(dr);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Construction and loading happen together: the object is filled from the current row
        /// only, and the caller moves the reader.
        /// </summary>
        private CarrocariaViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Column names must match the view; SafeDataReader turns database nulls into 0 and
                // an empty string.
                _id = dr.GetInt32("Id");
                _descricao = dr.GetString("Descricao");
            }
            catch (Exception ex)
            {
                // Any read failure, such as a missing column or a type mismatch, is rethrown
                // wrapped with the original exception inside.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        { }

        #endregion
    }
}
