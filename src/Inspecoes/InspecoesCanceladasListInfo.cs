using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using TalberiaCoreSF;

namespace SIVPP.Library.Inspecoes
{
	/// <summary>
	/// Coleção de inspeções com cancelamento pendente
	/// </summary>
	[Serializable()]
	public class InspecoesCanceladasListInfo : ReadOnlyListBase<InspecoesCanceladasListInfo, InspecoesCanceladasChildInfo>
	{
		#region Construtores
		/// <summary>
		/// Construtor padrão
		/// </summary>
		private InspecoesCanceladasListInfo() 
		{
		}

		#region Criteria

        /// <summary>
        /// Classe que define o critério de filtro das informações
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public Guid EmpresaId;

        }

		#endregion

		#endregion

		#region Factory Methods
        
        /// <summary>
        /// Faz uma busca por todas as instâncias do banco de dados
        /// </summary>
        private static InspecoesCanceladasListInfo Get()
		{
            return DataPortal.Fetch<InspecoesCanceladasListInfo>(new FilterCriteria());
        }
        
        #endregion

		#region Data Access

        /// <summary>
        /// Método para carregar os dados de DataPortal
        /// </summary>
        /// <param name="criteria">O critério de filtro</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try{ cn.Open(); }
                catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); } 
                ExecuteFetch(cn,criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Executa o processo de necessário para retornar os dados e popular a coleção
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ProcessarCancelamentosPendentes_GetList";

                // Executa a procedure e preenche o datareader
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                       Add(InspecoesCanceladasChildInfo.Get(dr));
                }
            }
        }

		#endregion

        #region TryCatch

        /// <summary>
        /// Tenta retornar as inspeções que tenham pendência de cancelamento
        /// </summary>
        /// <param name="obj">Coleção com as inspeções pendentes de cancelamento</param>
        /// <returns>Mensagem de sucesso ou erro</returns>
        public static Mensagem TryGet(out InspecoesCanceladasListInfo obj)
        {
            Mensagem msg = new Mensagem();
            obj = null;

            try
            {
                obj = InspecoesCanceladasListInfo.Get();
            }
            catch (Exception ex) 
            { ExceptionHandlerBlock.CatchGetBlock(ex, ref msg); }

            return msg;
        }

        #endregion
    }
}
