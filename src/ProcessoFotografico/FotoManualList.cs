/*
 * Keeps the FotoManualChild items for one CIV or CIPP record and loads and saves them as a group.
 * Get goes through the CSLA data portal with a FilterCriteria, and ExecuteFetch picks the stored
 * procedure from the Civ flag and adds one child per reader row. DataPortal_Update opens one
 * connection, deletes removed items first, then inserts new items and updates existing ones.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

using OtimizaCsla;

namespace SIVPP.Library.ProcessoFotografico
{
    [Serializable()]
    public class FotoManualList : BusinessListBase<FotoManualList, FotoManualChild>
    {
        #region Business Methods

        /// <summary>
        /// Called when a bound list adds a row; returns the new child so the caller can edit it.
        /// </summary>
        protected override object AddNewCore()
        {
            FotoManualChild item = FotoManualChild.New();
            Add(item);
            return item;
        }
        
        /// <summary>
        /// True only when the list holds no items; removed items waiting in DeletedList do not
        /// count.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
				if (this.Count == 0)
					return true;
				return false;
            }
        }
        #endregion

        #region Factory Methods

        private FotoManualList()
        {
        }

        public static FotoManualList New()
        {
            return new FotoManualList();
        }

        public static FotoManualList Get(Guid civId, bool civ)
        {
            return DataPortal.Fetch<FotoManualList>(new FilterCriteria(civId, civ));
        }

        public static FotoManualList Get(Guid civId, bool exibir, bool civ)
        {
            return DataPortal.Fetch<FotoManualList>(new FilterCriteria(civId, exibir, civ));
        }

        #endregion

        #region Data Access

        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Used as the CIV id when Civ is true and as the CIPP id otherwise.
            /// </summary>
            public Guid CivId = System.Guid.Empty;

            public bool Exibir = false;
            public bool Civ = true;

            public FilterCriteria(Guid civId, bool civ)
            { CivId = civId; Civ = civ; }

            public FilterCriteria(Guid civId, bool exibir, bool civ)
            { CivId = civId; Exibir = exibir; Civ = civ; }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-change events are suppressed while rows are added and turned back on
            // afterwards, so bound controls are not notified once per row.
            this.RaiseListChangedEvents = false;           
            
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);                
            }
            
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                // Civ true queries by @SIVPP_CIVId, false by @SIVPP_CIPPId; both pass Exibir.
                if (criteria.Civ)
                {
                    cm.CommandText = "SIVPP_FotoManual_PorCiv_Get";
                    cm.Parameters.AddWithValue("@SIVPP_CIVId", criteria.CivId);
                    cm.Parameters.AddWithValue("@Exibir", criteria.Exibir);
                }
                else
                {
                    cm.CommandText = "SIVPP_FotoManual_PorCipp_Get";
                    cm.Parameters.AddWithValue("@SIVPP_CIPPId", criteria.CivId);
                    cm.Parameters.AddWithValue("@Exibir", criteria.Exibir);
                }
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(FotoManualChild.Get(dr));
                    }
                }
            }
        }              

        #endregion      

        #region DataPortal_Update

        protected override void DataPortal_Update()
        {
            this.RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                cn.Open();

                // Removed items are deleted first and DeletedList is cleared, so a later save does
                // not delete them again.
                foreach (FotoManualChild child in this.DeletedList)
                {
                    child.DeleteSelf(cn); 
                }
                
                this.DeletedList.Clear();

                foreach (FotoManualChild child in this)
                {
                    // IsNew routes each remaining item: new ones are inserted, fetched or already
                    // saved ones updated; each child skips the write when it is not dirty.
                    if (child.IsNew)
                    {
                        child.Insert(cn, this);
                    }
                    else
                    {
                        child.Update(cn, this);
                    }
                }
            }

            this.RaiseListChangedEvents = true;
        }
        #endregion
    }
}
