/*
 * Holds the norma children of a service as a CSLA child collection, loaded from a reader and saved
 * on the parent Servico's connection. Update first deletes removed items, then inserts or updates
 * the current ones. Assign and Remove edit the list by norma name. NormasValidas checks a
 * candidate name against the known inspection documents and the norms already present.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using CoreLibrary.Business;

namespace SIVPP.Library.Servico
{
    [Serializable()]
    public class ServicoDocumentoInspecaoList : BusinessListBase<ServicoDocumentoInspecaoList, ServicoDocumentoInspecaoChild>
    {
        #region Factory Methods

        internal static ServicoDocumentoInspecaoList New()
        {
            return new ServicoDocumentoInspecaoList();
        }

        internal static ServicoDocumentoInspecaoList Get(SafeDataReader dr)
        {
            return new ServicoDocumentoInspecaoList(dr);
        }

        #endregion

        #region Construtores

        private ServicoDocumentoInspecaoList()
        {
            // MarkAsChild means the list is saved through its parent, not on its own.
            MarkAsChild();
        }

        private ServicoDocumentoInspecaoList(SafeDataReader dr)
        {
            MarkAsChild();
            Fetch(dr);
        }

        #endregion

        #region Data Access - Fetch

        private void Fetch(SafeDataReader dr)
        {
            RaiseListChangedEvents = false;
            // Reads every remaining row of the reader, one child per row, with list-change events
            // muted meanwhile.
            while (dr.Read())
            {
                this.Add(ServicoDocumentoInspecaoChild.Get(dr));
            }
            RaiseListChangedEvents = true;
        }
        #endregion

        #region Data Access - Update

        internal void Update(SqlConnection cn, Servico parent)
        {
            // update (thus deleting) any deleted child objects
            RaiseListChangedEvents = false;
            // Deletions run first. DeletedList is cleared only after the loop, so if a delete
            // throws, the list is not cleared.
            foreach (ServicoDocumentoInspecaoChild child in this.DeletedList)
            {
                child.DeleteSelf(cn);
            }
            
            // now that they are deleted, remove them from memory too
            DeletedList.Clear();

            // add/update any current child objects
            foreach (ServicoDocumentoInspecaoChild child in this)
            {
                // New children are inserted and the rest updated; each one skips the database when
                // it is not dirty.
                if (child.IsNew)
                    child.Insert(cn, parent);
                else
                    child.Update(cn, parent);
            }
            RaiseListChangedEvents = true;
        }
        #endregion

        #region Migrado do nível 1/2

        public bool Contains(string norma)
        {
            foreach (ServicoDocumentoInspecaoChild item in this)
            {
                // The comparison is exact and case-sensitive.
                if (item.Norma == norma)
                {
                    return true;
                }
            }
            return false;
        }

        public ServicoDocumentoInspecaoChild GetBy(string norma)
        {
            foreach (ServicoDocumentoInspecaoChild item in this)
            {
                if (item.Norma.Equals(norma))
                {
                    return item;
                }
            }
            return null;
        }

        public void Assign(string norma)
        {
            // Prevents duplicate names: a norma already present is left alone.
            if (!Contains(norma))
            {
                ServicoDocumentoInspecaoChild item = ServicoDocumentoInspecaoChild.New(norma);
                this.Add(item);
            }

        }

        public void Remove(string norma)
        {
            ServicoDocumentoInspecaoChild item = GetBy(norma);
            if (item != null)
            {
                // Calls the collection's own Remove for the first matching item; a name not in the
                // list does nothing.
                this.Remove(item);
            }
        }   
        #endregion

        #region Metodos

        public bool NormasValidas(string norma)
        {
            SIVPP.Library.DocumentoInspecao.DocumentoInspecaoListValueViewListInfo documentoInspecaoList = SIVPP.Library.DocumentoInspecao.DocumentoInspecaoListValueViewListInfo.GetDocumentoInspecaoByNome(norma);

            // An unknown norma is rejected, and with an empty list any known norma is accepted.
            // Otherwise it passes only if the first matching document's NormasCompativeis contains
            // some norma already in the list. For example, with the list ["A"], a candidate "B"
            // whose compatible entries include "A" returns true.
            if (documentoInspecaoList.Count == 0)
            {
                return false;
            }

            if (Count == 0)
            {
                return true;
            }

            foreach (ServicoDocumentoInspecaoChild item in this)
            {
                if (documentoInspecaoList[0].NormasCompativeis.Contains(item.Norma))
                {
                    return true;
                }
            }

            return false;        
        }
        #endregion
    }
}
