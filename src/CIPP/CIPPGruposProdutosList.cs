/*
 * Keeps the editable child list of a CIPP's product groups, loading it from a data reader and
 * saving it through the parent's open connection. Assign adds a group only when no entry already
 * holds the same text. Update first deletes removed entries and then inserts new ones.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.CIPP
{
    /// <summary>
    /// Lista editável (filha do CIPP) dos grupos de produtos perigosos do CIPP.
    /// </summary>
    [Serializable()]
    public class CIPPGruposProdutosList : BusinessListBase<CIPPGruposProdutosList, CIPPGruposProdutosChild>
    {
        #region Factory Methods

        internal static CIPPGruposProdutosList New()
        {
            return new CIPPGruposProdutosList();
        }

        internal static CIPPGruposProdutosList Get(SafeDataReader dr)
        {
            return new CIPPGruposProdutosList(dr);
        }

        private CIPPGruposProdutosList()
        {
            MarkAsChild();
        }

        /// <summary>
        /// Consumes every remaining row of the reader, so the caller must have it positioned on the
        /// groups result set. List change events are muted while the list fills.
        /// </summary>
        private CIPPGruposProdutosList(SafeDataReader dr)
        {
            MarkAsChild();
            this.RaiseListChangedEvents = false;
            while (dr.Read())
            {
                this.Add(CIPPGruposProdutosChild.Get(dr));
            }
            this.RaiseListChangedEvents = true;
        }

        #endregion

        #region Data Access

        internal void Update(SqlConnection cn, CIPP parent)
        {
            this.RaiseListChangedEvents = false;
            foreach (CIPPGruposProdutosChild o in this.DeletedList)
            {
                o.DeleteSelf(cn);
            }
            // Clearing the deleted list keeps the next save from trying to delete the same rows
            // again.
            base.DeletedList.Clear();
            // Only new children are written here, since a stored child's Grupo cannot change.
            foreach (CIPPGruposProdutosChild o in this)
            {
                if (o.IsNew)
                {
                    o.Insert(cn, parent);
                }
            }
            this.RaiseListChangedEvents = true;
        }

        #endregion

        #region General Methods

        public void Assign(string grupo)
        {
            foreach (CIPPGruposProdutosChild child in this)
            {
                // The == comparison is ordinal and case-sensitive, so "A" and "a" are both added
                // as separate groups.
                if (child.Grupo == grupo) return;
            }
            this.Add(CIPPGruposProdutosChild.New(grupo));
        }

        #endregion
    }
}
