using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;

namespace SIVPP.Library.Usuario.Permissoes
{
    /// <summary>
    /// Summary description for UsuarioPermissaoList.
    /// </summary>
    [Serializable]
    public class UsuarioPermissaoList : BusinessListBase<UsuarioPermissaoList, UsuarioPermissaoChild>
    {
        #region FACTORY NEW METHOD

        /// <summary>
        /// Create a new <see cref="UsuarioPermissaoList"/> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="UsuarioPermissaoList"/> object.</returns>
        public static UsuarioPermissaoList New()
        {
            return new UsuarioPermissaoList();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Loads a <see cref="UsuarioPermissaoList"/> object from the given safedatareader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        /// <returns>A reference to the fetched <see cref="UsuarioPermissaoList"/> object.</returns>
        internal static UsuarioPermissaoList Get(SafeDataReader dr)
        {
            return new UsuarioPermissaoList(dr);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Prevents a default instance of the <see cref="UsuarioPermissaoList"/> class from being created.
        /// </summary>
        private UsuarioPermissaoList()
        {
            /* require use of factory method */
            MarkAsChild();
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="UsuarioPermissaoList"/> class from being created.
        /// </summary>
        /// <param name="dr">The dr.</param>
        private UsuarioPermissaoList(SafeDataReader dr)
        {
            // The list is a child of Usuario and is saved through its Update method with the
            // parent's connection, not by its own data portal call.
            MarkAsChild();
            Fetch(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Loads a <see cref="UsuarioPermissaoList"/> collection from the database.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void Fetch(SafeDataReader dr)
        {
            // Change events are off while loading so a large result set does not raise one
            // notification per row.
            RaiseListChangedEvents = false;
            while (dr.Read())
            {
                // Reads until the reader is exhausted; an empty result set gives an empty list,
                // not null.
                Add(UsuarioPermissaoChild.Get(dr));
            }
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Updates all changes made to an <see cref="UsuarioPermissaoList"/> collection, inserting new 
        /// <see cref="UsuarioPermissaoChild"/> objects, updating changed <see cref="UsuarioPermissaoChild"/> objects, 
        /// and deleting removed <see cref="UsuarioPermissaoChild"/> objects.
        /// </summary>
        /// <param name="cn">The cn.</param>
        /// <param name="parent">The parent.</param>
        internal void Update(SqlConnection cn, Usuario parent)
        {
            // Deletes run before inserts and updates so a permission removed and re-added with the
            // same values does not clash with the old row.
            RaiseListChangedEvents = false;

            // update (delete) any deleted child objects
            foreach (var deletedChild in DeletedList)
            {
                deletedChild.DeleteSelf(cn);
            }
            // now that they are deleted, remove them from memory too
            DeletedList.Clear();

            // add/update any current child objects
            foreach (var child in this)
            {
                // New children are inserted and existing ones updated; each child skips itself
                // when it has no changes.
                if (child.IsNew)
                {
                    child.Insert(cn, parent);
                }
                else
                {
                    child.Update(cn, parent);
                }
            }

            RaiseListChangedEvents = true;
        }
        

        #endregion

        #region Permissions

        /// <summary>
        /// Determines whether this instance can view object.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance can view object; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanViewObject()
        {
            return Csla.ApplicationContext.User.IsInRole("UsuarioPermissaoViewGroup");
        }

        /// <summary>
        /// Determines whether this instance can add object.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance can add object; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("UsuarioPermissaoAddGroup");
        }

        /// <summary>
        /// Determines whether this instance can edit object.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance can edit object; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanEditObject()
        {
            return Csla.ApplicationContext.User.IsInRole("UsuarioPermissaoEditGroup");
        }

        public bool Contains(string permissao, string modulo)
        {
            foreach (UsuarioPermissaoChild item in this)
            {
                // Both values must match exactly and case-sensitively; a null stored value throws
                // here instead of being treated as unequal.
                if (item.Permissao.Equals(permissao) && item.Modulo.Equals(modulo))
                    return true;
            }
            return false;
        }

        public UsuarioPermissaoChild GetBy(string permissao, string modulo)
        {
            foreach (UsuarioPermissaoChild item in this)
            {
                if (item.Permissao.Equals(permissao) && item.Modulo.Equals(modulo))
                    return item;
            }
            return null;
        }

        public void Assign(string permissao, string modulo)
        {
            // Keeps at most one entry per permission and module pair, so assigning an existing
            // pair is a no-op.
            if (!Contains(permissao, modulo))
            {
                UsuarioPermissaoChild item = UsuarioPermissaoChild.New();
                item.Modulo = modulo;
                item.Permissao = permissao;
                this.Add(item);
            }
        }

        public void Remove(string permissao, string modulo)
        {
            UsuarioPermissaoChild item = this.GetBy(permissao, modulo);
            if (item != null)
            {
                // Removing through the list moves an existing child to DeletedList, so its row is
                // deleted on the next Update.
                this.Remove(item);
            }
        }
        #endregion
    }
}
