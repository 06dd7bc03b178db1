/*
 * Loads the per-company counts of pending photos from the stored procedure
 * SIVPP_FotosNaoEmitidasContador_GetList and adds them up. Get goes through the CSLA DataPortal to
 * DataPortal_Fetch, which opens the connection, lets ExecuteFetch add one
 * FotosNaoEmitidasContadorChildInfo per row, and then locks the list again. TryGet wraps Get,
 * passes exceptions to CatchNewBlock, and leaves the out list null on failure.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.Data;
using OtimizaCoreSF;

namespace SIVPP.Library.Fotos.NaoEmitidas
{
    [Serializable()]
    public class FotosNaoEmitidasContadorListInfo : ReadOnlyListBase<FotosNaoEmitidasContadorListInfo, FotosNaoEmitidasContadorChildInfo> 
    {
        #region Busca - Fetch

        private FotosNaoEmitidasContadorListInfo() { /* require use of factory method */ }

        /// <summary>
        /// Busca uma lista de FotosNaoEmitidasContadorListInfo
        /// </summary>
        public static FotosNaoEmitidasContadorListInfo Get()
        {
            return DataPortal.Fetch<FotosNaoEmitidasContadorListInfo>();
        }
        
        private void DataPortal_Fetch()
        {
            // Notifications are off and the list is writable only while rows are added.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                // A failed Open is not wrapped here, so the raw exception reaches the caller, or
                // TryGet's handler.
                cn.Open();
                ExecuteFetch(cn);
            }

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_FotosNaoEmitidasContador_GetList";

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(FotosNaoEmitidasContadorChildInfo.Get(dr));
                    }
                }
            }
        }

        #endregion

        #region Busca Customizada

        /// <summary>
        /// Retorna uma lista com a quantidade de fotos não emitidas (agrupada pela empresa) no sistema.
        /// </summary>
        public static Mensagem TryGet(out FotosNaoEmitidasContadorListInfo businessObject)
        {
            businessObject = null;
            Mensagem msg = new Mensagem();
            
            try
            {
                businessObject = Get();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref msg);
            }

            return msg;

        }

        #endregion

        #region Propriedades Customizadas

        /// <summary>
        /// Retorna a quantidade total de fotos não emitidas
        /// </summary>
        public int QuantidadeTotal
        {
            get
            {
                // Recomputed on every read by summing each company's Quantidade; an empty list
                // gives 0, and counts of 3 and 5 give 8.
                int quantidade = 0;

                foreach (FotosNaoEmitidasContadorChildInfo item in this) 
                {
                    quantidade += item.Quantidade;
                }

                return quantidade;
            }
        }

        #endregion
    }


}
