using System;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

namespace SIVPP.Library.TipoServico
{
	/// <summary>
	/// TipoServicoListValue (read only list).<br/>
	/// This is a generated <see cref="TipoServicoTipoListValue"/> business object.
	/// </summary>
    [Serializable()]
    public class TipoServicoTipoListValue : NameValueListBase<int, string>
    {
        #region Factory Methods

        /// <summary>
        /// Prevents a default instance of the <see cref="TipoServicoTipoListValue"/> class from being created.
        /// </summary>
        private TipoServicoTipoListValue() { /* require use of factory method */ }

        /// <summary>
        /// Factory method. Loads a <see cref="TipoServicoTipoListValue"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="TipoServicoTipoListValue"/> collection.</returns>
        public static TipoServicoTipoListValue Get()
        {
            // Without an initial value the list holds only rows from the database.
            return DataPortal.Fetch<TipoServicoTipoListValue>(new FilterCriteria());
        }

        /// <summary>
        /// Factory method. Loads a <see cref="TipoServicoTipoListValue"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="TipoServicoTipoListValue"/> collection.</returns>
        public static TipoServicoTipoListValue Get(string initialValue)
        {
            return DataPortal.Fetch<TipoServicoTipoListValue>(new FilterCriteria(initialValue));
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Must be serializable because it crosses the data portal.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            public bool InitialValueEnabled = false;
            public string InitialValue = string.Empty;

            public FilterCriteria(string initialValue)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
            }

            public FilterCriteria()
            {
            }
        }

        /// <summary>
        /// Loads a <see cref="TipoServicoTipoListValue"/> collection from the database.
        /// </summary>
        /// <param name="criteria">The fetch criteria.</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            using (SqlConnection connection = new SqlConnection(Database.SivppConnection))
            {
                using (SqlCommand command = connection.CreateCommand())
                {
                    // The connection is opened before the command runs; it is disposed with the
                    // using block.
                    connection.Open();
                    command.CommandType = System.Data.CommandType.StoredProcedure;
                    command.CommandText = "TipoServico_GetList_Value";

                    using (SafeDataReader dr = new SafeDataReader(command.ExecuteReader()))
                    {
                        // The list is read-only to callers, so it is opened only while being
                        // filled and closed again afterwards.
                        IsReadOnly = false;
                        if (criteria.InitialValueEnabled)
                        {
                            // The initial entry uses key 0, so it goes first and shares the key
                            // with any database row whose Id is 0.
                            Add(new NameValuePair(0, criteria.InitialValue));
                        }
                        while (dr.Read())
                        {
                            // Rows are added in the order the procedure returns them.
                            Add(new NameValuePair(dr.GetInt32("Id"), dr.GetString("Descricao")));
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
