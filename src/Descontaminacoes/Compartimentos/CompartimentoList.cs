using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Descontaminacoes.Compartimentos
{
	/// <summary>
	/// Type: CollectionClass
	/// </summary>
	[Serializable]
	public class CompartimentoList : BusinessListBase<CompartimentoList, CompartimentoChild>
	{
		#region Construtores

		private CompartimentoList()
		{ 
			/* require use of factory methods */ 
		}

		#endregion

		#region Factory Methods

		public static CompartimentoList New()
		{
			return new CompartimentoList();
		}

		public static CompartimentoList Get(SafeDataReader dr)
		{
			return DataPortal.Fetch<CompartimentoList>(dr);
		}

		#region DataPortal

		private void DataPortal_Fetch(SafeDataReader dr)
		{
            // List change events are turned off while rows are added, so bound controls are not
            // refreshed for each row.
            RaiseListChangedEvents = false;
			ExecuteFetch(dr);
            RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SafeDataReader dr)
		{
			while (dr.Read())
			{
				// Each row is read by the child from the same reader, so the reader must carry
				// every column that FetchObject reads.
				Add(CompartimentoChild.Get(dr));
			}
		}

		protected override void DataPortal_Update()
		{
			RaiseListChangedEvents = false;
			using (var cn = new SqlConnection(Database.SivppConnection))
			{
				// Each child opens its own connection when it saves, so this connection is not
				// used by the children.
				cn.Open();
				// loop through each deleted child object and call its Delete() method
                foreach (CompartimentoChild child in DeletedList)
				{
					// Removed children are deleted before the others are saved, and the deleted
					// list is cleared afterwards so they are not deleted a second time.
					child.Delete();
				}

				// then clear the list of deleted objects
				DeletedList.Clear();

				// loop through each non-deleted child object and save it
				for (int i = 0; i < Count; i++)
				{
					CompartimentoChild child = this[i];
					if (child.IsSavable)
					{
						child.ApplyEdit();
                        Items[i] = child.Save();
					}
				}
			}
			RaiseListChangedEvents = true;
        }

        #endregion

        #endregion

        #region CustomMethods

        /// <summary>
        /// Factory method. Saves a Object on the database.
        /// Obs: (To check the Valid)
        /// </summary>
        public override CompartimentoList Save()
        {
            return base.Save();
        }

        public SortedBindingList<CompartimentoChild> GetSortedList()
        {
            return new SortedBindingList<CompartimentoChild>(this);
        }

        /// <summary>
        /// Encontra o filho pelo guid.
        /// </summary>
    	public CompartimentoChild FindBy(Guid id)
        {
            foreach (var item in this)
                if (item.Id.Equals(id))
                    return item;

            // An Id that is not in the list throws, so callers never get null back.
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion
	}
}
