/*
 * Loads the per-company counts of cancelled inspections into a read-only list and exposes their
 * sum. TryGet is the public entry: it calls Get, which goes through the CSLA DataPortal to
 * DataPortal_Fetch. DataPortal_Fetch opens the connection and hands it to ExecuteFetch, which runs
 * the stored procedure and adds one child per returned row. Exceptions never leave TryGet; they
 * are turned into a returned message instead. QuantidadeTotal adds up the loaded quantities.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

namespace SIVPP.Library.Inspecoes
{
    /// <summary>
    /// Nome da classe: InspecoesCanceladasContadorListInfo (READ ONLY object). <br />
    /// </summary>
    [global::System.Serializable]
    public class InspecoesCanceladasContadorListInfo : ReadOnlyListBase<InspecoesCanceladasContadorListInfo, InspecoesCanceladasContadorChildInfo>
    {
        #region Factory Methods

        /// <summary>
        /// Private so instances come only from DataPortal, via Get.
        /// </summary>
        private InspecoesCanceladasContadorListInfo()
        { /* Força uso do factory method. */ }

        /// <summary>
        /// Retorna a lista <see cref="InspecoesCanceladasContadorListInfo"/>.<br />
        /// </summary>
        private static InspecoesCanceladasContadorListInfo Get()
        {
            // DataPortal picks DataPortal_Fetch by the FilterCriteria parameter type, and the new
            // criteria carries its default EmpresaId.
            return DataPortal.Fetch<InspecoesCanceladasContadorListInfo>(new FilterCriteria());
        }

        #endregion // Factory Methods

        #region Data Access

        /// <summary>
        /// Carrega todas as propriedades de <see cref="InspecoesCanceladasContadorListInfo"/>.
        /// </summary>
        /// <param name="criteria">The Criteria.</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // The list is read-only and silent while loading so Add works without firing a change
            // event per row; both flags are restored after ExecuteFetch returns.
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                // A failed Open is rethrown as DatabaseConnectionException carrying the
                // connection.
                try
                { cn.Open(); }
                catch (Exception ex)
                { throw new DatabaseConnectionException(cn, ex); }
                
                this.ExecuteFetch(cn, criteria);
            }
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                // No parameters are added, so the list holds every row the procedure returns.
                cm.CommandText = "SIVPP_Inspecoes_GetCanceladasContador";
                
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // One child per row, in the order the procedure returns them.
                    while (dr.Read())
                        this.Add(InspecoesCanceladasContadorChildInfo.Get(dr));
                }
            }
        }

        /// <summary>
        /// Loads a <see cref="InspecoesCanceladasContadorListInfo"/> collection.
        /// </summary>
        public static TalberiaCoreSF.Mensagem TryGet(out InspecoesCanceladasContadorListInfo businessObject)
        {
            TalberiaCoreSF.Mensagem msg = new TalberiaCoreSF.Mensagem();
            // Set before the try so the caller sees null whenever loading fails.
            businessObject = null;

            try
            {
                businessObject = Get();
            }
            catch (Exception ex)
            {
                // The exception is recorded in msg, so callers must inspect msg and the null
                // object rather than catch.
                TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        #endregion // Data Access

        #region Critérios

        /// <summary>
        /// Classe de critério de pesquisa de <see cref="InspecoesCanceladasContadorListInfo"/>.
        /// </summary>
        [global::System.Serializable]
        private class FilterCriteria
        {
            public Guid EmpresaId;
        }
        #endregion Critérios

         #region Totais

        public int QuantidadeTotal
        {
            get
            {
                // An empty list gives 0.
                int retorno = 0;
                foreach (InspecoesCanceladasContadorChildInfo _Contador in this)
                {
                    // For example, rows with quantities 3 and 5 give a total of 8.
                    retorno = retorno + _Contador.Quantidade;
                }
                return retorno;
            }
        }

        #endregion //Totais
    }
}
