using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Listas
{
    /// <summary>
    /// A list of view options (ReadOnly) pulled from the database.
    /// </summary>
    [Serializable()]
    public class NormasListValue : NameValueListBase<string, string>
    {
        #region " Métodos Construtor "
        /// <summary>
        /// Constructor.
        /// </summary>
        private NormasListValue()
        { /*Empty*/ }

        /// <summary>
        /// Retorna uma lista de Normas.
        /// </summary>
        public static NormasListValue Get()
        {
            // Goes through the CSLA data portal, which creates the object and calls
            // DataPortal_Fetch with these criteria.
            return DataPortal.Fetch<NormasListValue>(new FilterCriteria());
        }

        /// <summary>
        /// Retorna uma lista de Normas.
        /// </summary>
        public static NormasListValue Get(string initialValue)
        {
            // This overload turns on the leading caption entry, even if the given text is empty.
            return DataPortal.Fetch<NormasListValue>(new FilterCriteria(initialValue));
        }
        #endregion

        #region " Buscar Dados "
        /// <summary>
        /// Criteria class to support dataportal.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            //Public Values
            public bool InitialValueEnabled = false;
            /// <summary>
            /// The default constructor leaves this off, so Get() returns only database rows.
            /// </summary>
            public string InitialValue = string.Empty;

            //Construtor com valor inicial.
            public FilterCriteria(string initialValue)
            {
                this.InitialValue = initialValue;
                // The flag, not the text, decides whether the caption entry is added.
                this.InitialValueEnabled = true;
            }

            //Construtor normal.
            public FilterCriteria()
            { /*Empty*/ }
        }

        /// <summary>
        /// Load factory data.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Events stay off for the whole load and are turned back on only after the connection
            // is closed.
            this.RaiseListChangedEvents = false;

            using (SqlConnection cnn = new SqlConnection(Database.SivppConnection))
            {
                using (SqlCommand cmd = cnn.CreateCommand())
                {
                    // The connection opens only after the command is created from it.
                    cnn.Open();

                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "SIVPP_Normas_GetList_Value";

                    //Executa o comando SQL.
                    using (SafeDataReader reader = new SafeDataReader(cmd.ExecuteReader()))
                    {
                        // The list is unlocked only while the reader is open and locked again
                        // before it closes.
                        this.IsReadOnly = false;

                        //Caso tenha valor inicial, marca no combo.
                        if (criteria.InitialValueEnabled)
                        {
                            this.Add(new NameValuePair(string.Empty, criteria.InitialValue));
                        }

                        while (reader.Read())
                        {
                            // The Norma column serves as both key and text, so repeated names in
                            // the result give repeated entries.
                            this.Add(new NameValuePair(reader.GetString("Norma"), reader.GetString("Norma")));
                        }

                        this.IsReadOnly = true;
                    }
                }
            }

            this.RaiseListChangedEvents = true;
        }
        #endregion
    }
}
