/*
 * Holds the nonconformity children of one CIPP RNC record as a CSLA child list, loaded row by row
 * from a reader and saved through the parent's connection. Update first deletes removed children,
 * then inserts new ones and updates the rest. Contains, GetBy, Assign and Remove(Guid) scan the
 * list linearly, matching by nonconformity id or by child Id.
 */
using System;
using Csla;
using Csla.Data;
using ClientDeployment.Library;


using System.Data.SqlClient;
using PrincipalLibrary;
using OtimizaCsla;
using Library = PrincipalLibrary;

namespace SIVPP.Library.DadoRNC.DadoRncCipp
{
    [Serializable]
    public class DadoRncCippNaoConformidadeList : BusinessListBase<DadoRncCippNaoConformidadeList, DadoRncCippNaoConformidadeChild>
    {

        #region Factory Methods

        internal static DadoRncCippNaoConformidadeList New()
        {
            return new DadoRncCippNaoConformidadeList();
        }

        internal static DadoRncCippNaoConformidadeList Get(SafeDataReader dr)
        {
            return new DadoRncCippNaoConformidadeList(dr);
        }

        private DadoRncCippNaoConformidadeList()
        {
            // Marks the list as a child, so it is saved only through its parent and not on its
            // own.
            MarkAsChild();
        }

        private DadoRncCippNaoConformidadeList(SafeDataReader dr)
        {
            MarkAsChild();
            Fetch(dr);
        }

        #endregion

        #region Data Access - Fetch

        private void Fetch(SafeDataReader dr)
        {
            // List-change events stay off while each reader row becomes a child, and are turned
            // back on after the last row.
            RaiseListChangedEvents = false;
            while (dr.Read())
            {
                Add(DadoRncCippNaoConformidadeChild.Get(dr));
            }
            RaiseListChangedEvents = true;
        }

        #endregion

        #region Data Access - Update

        internal void Update(SqlConnection cn, DadoRncCipp parent)
        {
            RaiseListChangedEvents = false;

            // percorre a lista de objetos excluidos
            foreach (DadoRncCippNaoConformidadeChild item in DeletedList)
            {
                // Deletions run before inserts and updates, so each removed row is gone before any
                // remaining child is written.
                item.DeleteSelf(cn);
            }
            // limpa a lista de objetos excluidos
            DeletedList.Clear();

            //percorre os demais objetos da lista
            foreach (DadoRncCippNaoConformidadeChild item in this)
            {
                if (item.IsNew)
                {
                    item.Insert(cn, parent);
                }
                else
                {
                    item.Update(cn, parent);
                }
            }

            RaiseListChangedEvents = true;
        }

        #endregion

        #region "Métodos"
        public bool Contains(Guid itemNc)
        {
            foreach(var item in this)
                if (item.SIVPP_NaoConformidadesId.Equals(itemNc)) return true;

            return false;
        }

        /// <summary>
        /// A duplicate has the same nonconformity id and the same DescricaoAdicional ignoring case,
        /// but a different Id, so an item never matches itself. For example, "abc" and "ABC" under
        /// one nonconformity id with different Ids count as duplicates.
        /// </summary>
        public bool Contains(DadoRncCippNaoConformidadeChild itemNc)
        {
            foreach (var item in this)
                if (item.SIVPP_NaoConformidadesId.Equals(itemNc.SIVPP_NaoConformidadesId)
                    && item.DescricaoAdicional.ToUpper().Equals(itemNc.DescricaoAdicional.ToUpper()))
                    if(!item.Id.Equals(itemNc.Id))
                        return true;
            return false;
        }

        public DadoRncCippNaoConformidadeChild GetBy(Guid id)
        {
            foreach (var item in this)
                if (item.Id.Equals(id)) return item;
            return null;
        }

        /// <summary>
        /// Returns false and leaves the list unchanged when Contains finds a duplicate; otherwise
        /// it adds the item and returns true.
        /// </summary>
        public bool Assign(DadoRncCippNaoConformidadeChild item)
        {
            //verifica se o objeto já está na lista
            if (!Contains(item))
                Add(item);
            else
                return false;

            return true;
        }

        public void Remove(Guid id)
        {
            DadoRncCippNaoConformidadeChild item = this.GetBy(id);
            // An unknown id does nothing. A found child goes through the list's Remove, which in
            // CSLA moves it to DeletedList for the next Update.
            if (item != null)
                Remove(item);
        }
        #endregion
    }
}
