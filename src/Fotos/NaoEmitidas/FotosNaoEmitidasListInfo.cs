/*
 * Loads every pending photo row, across all inspections, from the stored procedure
 * SIVPP_ProcessarFotosPendentes_GetList into a read-only list of FotosNaoEmitidasChildInfo. Get
 * goes through the DataPortal to DataPortal_Fetch and ExecuteFetch. TryGet turns exceptions into a
 * Mensagem through CatchNewBlock and leaves the list null on failure.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using PrincipalLibrary;
using CoreLibrary.Connector;
using System.Data;
using OtimizaCoreSF;

namespace SIVPP.Library.Fotos.NaoEmitidas
{
    [Serializable()]
    public class FotosNaoEmitidasListInfo : ReadOnlyListBase<FotosNaoEmitidasListInfo, FotosNaoEmitidasChildInfo> 
    {
        #region Busca - Fetch

        private FotosNaoEmitidasListInfo() { /* require use of factory method */ }

        /// <summary>
        /// Busca uma lista de FotosNaoEmitidasListInfo
        /// </summary>
        public static FotosNaoEmitidasListInfo Get()
        {
            return DataPortal.Fetch<FotosNaoEmitidasListInfo>();
        }
        
        private void DataPortal_Fetch()
        {
            this.RaiseListChangedEvents = false;
            // The list is writable and silent only while rows are added.
            IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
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
                // The procedure is called with no parameters, so the server alone decides which
                // photos are returned.
                cm.CommandText = "SIVPP_ProcessarFotosPendentes_GetList";

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(FotosNaoEmitidasChildInfo.Get(dr));
                    }
                }
            }
        }

        #endregion

        #region Busca Customizada
        
        /// <summary>
        /// Retorna uma lista de fotos não emitidas no sistema.
        /// </summary>
        public static Mensagem TryGet(out FotosNaoEmitidasListInfo businessObject)
        {
            businessObject = null;
            Mensagem msg = new Mensagem { };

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
    }


}
