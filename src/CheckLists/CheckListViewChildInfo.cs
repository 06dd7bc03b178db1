/*
 * Holds one read-only row of check-list data taken from a SafeDataReader, including the Documento
 * bytes. Get is internal, so only code in the same assembly can create instances. It reads the
 * columns of the reader's current row, so the caller must already have moved the reader forward
 * with Read.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.CheckLists
{
    [Serializable()]
    public class CheckListViewChildInfo : ReadOnlyBase<CheckListViewChildInfo>
    {
        #region "Initialize"

        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresaId = Guid.Empty;
        private string _nome = string.Empty;
        private string _descricao = string.Empty;
        private Byte[] _documento;

        #endregion

        #region "Property Access Methods"

        /// <summary>
        /// Id
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id { get { return _id; } }

        /// <summary>
        /// Principal_EmpresaId
        /// </summary>
        public Guid Principal_EmpresaId { get { return _principal_EmpresaId; } }

        /// <summary>
        /// Nome
        /// </summary>
        public string Nome { get { return _nome; } }

        /// <summary>
        /// Descricao
        /// </summary>
        public string Descricao { get { return _descricao; } }

        /// <summary>
        /// Documento
        /// </summary>
        public Byte[] Documento { get { return _documento; } }
        #endregion

        /// <summary>
        /// Utilizado para comparação de valores
        /// </summary>
        /// <returns>Valor do identificador do membro</returns>
        protected override object GetIdValue()
        {
            // Identity is the Id column alone, so two instances with the same Id count as the same
            // element whatever their other values.
            return _id;
        }

        #region "Factory Methods"

        internal static CheckListViewChildInfo Get(SafeDataReader dr)
        {
            return new CheckListViewChildInfo(dr);
        }

        /// <summary>
        /// Cria instância pré-carregada com os dados presentes no objeto SafeDataReader
        /// </summary>
        private CheckListViewChildInfo(SafeDataReader dr)
        {
            // Reads from the reader's current position without calling Read, so one reader can
            // feed a whole list one row at a time.
            Fetch(dr);
        }

        #endregion

        #region "Database Access"

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Any failure while reading or converting a column, such as a missing column name or a
            // value of another type, surfaces as DataReaderException.
            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresaId = dr.GetGuid("Principal_EmpresaId");
                _nome = dr.GetString("Nome");
                _descricao = dr.GetString("Descricao");
                _documento = (Byte[])dr["Documento"];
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
