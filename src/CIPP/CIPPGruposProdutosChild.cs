/*
 * Holds one hazardous-products group text of a CIPP as a CSLA child object and writes it with
 * stored procedures over a connection the caller has already opened. An instance comes from New,
 * with a fresh Guid and the group text, or from Get, which reads a data reader row and marks the
 * object as already stored. The owning list calls Insert for new entries and DeleteSelf for
 * removed ones. There is no update path, because Grupo has no setter and cannot change after
 * construction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.CIPP
{
    /// <summary>
    /// Um grupo de produtos perigosos do CIPP (item de CIPPGruposProdutosList).
    /// </summary>
    [Serializable()]
    public class CIPPGruposProdutosChild : BusinessBase<CIPPGruposProdutosChild>
    {
        #region Campos

        private Guid _id = Guid.NewGuid();
        private string _grupo = String.Empty;

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public string Grupo
        {
            get { return _grupo; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Construtores

        private CIPPGruposProdutosChild(string grupo)
        {
            // Marking as child means the object is saved only through its parent list's Update,
            // never on its own.
            MarkAsChild();
            _grupo = grupo;
        }

        private CIPPGruposProdutosChild(SafeDataReader dr)
        {
            MarkAsChild();
            try
            {
                _id = dr.GetGuid("Id");
                _grupo = dr.GetString("Grupo");
            }
            catch (Exception ex)
            {
                // Any missing column or wrong type is wrapped, so callers see a single exception
                // type for read failures.
                throw new DataReaderException(ex);
            }
            // Marking old after loading keeps the row out of the list's insert pass, which only
            // inserts new children.
            MarkOld();
        }

        #endregion

        #region Factory Methods

        internal static CIPPGruposProdutosChild New(string grupo)
        {
            return new CIPPGruposProdutosChild(grupo);
        }

        internal static CIPPGruposProdutosChild Get(SafeDataReader dr)
        {
            return new CIPPGruposProdutosChild(dr);
        }

        #endregion

        #region Data Access

        internal void Insert(SqlConnection cn, CIPP parent)
        {
            // A freshly created child is dirty, so this early return only skips children that were
            // already saved.
            if (!IsDirty) return;

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_CIPPGruposProdutos_Add";
                cm.Parameters.AddWithValue("@Id", _id);
                cm.Parameters.AddWithValue("@SIVPP_CIPPId", parent.Id);
                cm.Parameters.AddWithValue("@Grupo", _grupo);
                cm.ExecuteNonQuery();
            }
            MarkOld();
        }

        internal void DeleteSelf(SqlConnection cn)
        {
            // A child that was never stored has no row to delete.
            if (IsNew) return;

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_CIPPGruposProdutos_Delete";
                cm.Parameters.AddWithValue("@Id", _id);
                cm.ExecuteNonQuery();
            }
            // After the row is gone the object counts as new again, so a later save would insert
            // it.
            MarkNew();
        }

        #endregion
    }
}
