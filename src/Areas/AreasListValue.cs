/*
 * Loads a read-only lookup of area ids and names for one company from SIVPP_Areas_GetList_Value.
 * The overload that takes an initial value puts a Guid.Empty entry with that text first, ahead of
 * the rows in the order the procedure returns them. Both factories go through DataPortal.Fetch
 * with a FilterCriteria.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Otimiza;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Areas
{
    public class AreasListValue : NameValueListBase<Guid, string>
    {
        #region Factory Methods

        private AreasListValue() { /* require use of factory method */ }

        public static AreasListValue Get(Guid empresaId)
        {
            return DataPortal.Fetch<AreasListValue>(new FilterCriteria(empresaId));
        }

        public static AreasListValue Get(string initialValue, Guid empresaId)
        {
            return DataPortal.Fetch<AreasListValue>(new FilterCriteria(initialValue, empresaId));
        }
        #endregion
       
        #region Data Access
        /// <summary>
        /// Serializable so the DataPortal can carry it; InitialValueEnabled records which
        /// constructor was used, so an empty InitialValue is still added when it was passed
        /// explicitly.
        /// </summary>
        [Serializable()]
        private class FilterCriteria 
        {
            public bool InitialValueEnabled = false;
            public string InitialValue = String.Empty;
            public Guid EmpresaId;

            public FilterCriteria(string initialValue, Guid empresaId)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
                EmpresaId = empresaId;
            }

            public FilterCriteria(Guid empresaId)
            {
                EmpresaId = empresaId;
            }
        }
        
        /// <summary>
        /// List-changed events are switched off and IsReadOnly is lifted only while loading, so Add
        /// works without notifying bound controls; both are restored at the end.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                using (var cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SIVPP_Areas_GetList_Value";

                    cm.Parameters.AddWithValue("@Principal_EmpresaId", criteria.EmpresaId);

                    using (var dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        IsReadOnly = false;
                        if (criteria.InitialValueEnabled)
                            Add(new NameValuePair(Guid.Empty, criteria.InitialValue));

                        while (dr.Read())
                        {
                            Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("NomeArea")));
                        }
                        IsReadOnly = true;
                    }
                }
            }
            RaiseListChangedEvents = true;
        }
        #endregion
    }
}
