/*
 * Loads every pending document returned by a stored procedure into a read-only list. Get goes
 * through DataPortal.Fetch, which runs DataPortal_Fetch: it unlocks the list, opens a connection
 * and lets ExecuteFetch turn each reader row into a child. TryGet wraps Get and reports failures
 * through a Mensagem.
 */
using Csla;
using Csla.Data;
using TalberiaCoreSF;
using System;
using System.Data.SqlClient;

namespace SIVPP.Library.DocumentosPendenteEnvio
{
    [Serializable]
    public class DocumentoPendenteEnvioList : ReadOnlyListBase<DocumentoPendenteEnvioList, DocumentoPendenteEnvioChild>
    {
        #region ... Factory Methods ...
        private DocumentoPendenteEnvioList()
        {
            //Construtor
        }

        public static DocumentoPendenteEnvioList Get()
        {
            return DataPortal.Fetch<DocumentoPendenteEnvioList>();
        }

        private void DataPortal_Fetch()
        {
            // List events are silenced and IsReadOnly lifted only while rows are added, because
            // Add is refused on a read-only list; both are restored after the load.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                cn.Open();
                  ExecuteFetch(cn);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ProcessarEmissoesPendentes_GetList";

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Each row becomes one child in reader order; with no rows the list stays
                    // empty.
                    while (dr.Read())
                    {
                        Add(DocumentoPendenteEnvioChild.Get(dr));
                    }
                }
            }
        }

        /// <summary>
        /// On an exception businessObject stays null and the error is recorded in the returned
        /// Mensagem instead of being thrown.
        /// </summary>
        public static Mensagem TryGet(out DocumentoPendenteEnvioList businessObject)
        {
            businessObject = null;
            Mensagem mensagem = new Mensagem();
            try
            {
                businessObject = Get();
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchNewBlock(exc, ref mensagem);
            }
            return mensagem;
        }
        #endregion
    }
}
