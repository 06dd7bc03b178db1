using System;
using System.Text;

using Csla;
using Csla.Data;

using System.Data;
using System.Data.SqlClient;

namespace SIVPP.Library.AplicadorRevestimento
{
    /// <summary>
    /// Lista de valores dos aplicadores de revestimento
    /// </summary>
    /// <remarks>
    /// Relação de aplicadores de revestimento
    ///   
    /// </remarks>
    [Serializable()]
    public class AplicadorRevestimentoTipoListValue : NameValueListBase<System.Guid, string>
    {
        /// <summary>
        /// Construtor Padrão
        /// <remarks>
        /// Construtor padrão da classe
        /// </remarks>
        /// </summary>
        private AplicadorRevestimentoTipoListValue()
        {
        }

        /// <summary>
        /// Lista filtrada
        /// <remarks>
        /// Lista dos objetos com o filtro informado
        /// </remarks>
        /// </summary>
        /// <returns>Retorna AplicadorRevestimentoTipoListValue</returns>
        public static AplicadorRevestimentoTipoListValue Get()
        {
            return DataPortal.Fetch<AplicadorRevestimentoTipoListValue>(new FilterCriteria());
        }
        /// <summary>
        /// Lista filtrada
        /// <remarks>
        /// Lista dos objetos com o filtro informado
        /// </remarks>
        /// </summary>
        /// <param name="initialValue">Um valor inicial a ser adicionado antes dos valores</param>
        /// <returns>Retorna AplicadorRevestimentoTipoListValue</returns>
        public static AplicadorRevestimentoTipoListValue Get(string initialValue)
        {
            return DataPortal.Fetch<AplicadorRevestimentoTipoListValue>(new FilterCriteria(initialValue));
        }



        /// <summary>
        /// Fetch para os métodos estáticos de recuperar a lista do servidor
        /// </summary>
        /// <param name="criteria">Critério de busca, onde o conteúdo deve ser subclasse de FilterCriteria</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SIVPP_AplicadorRevestimentos_GetList_Value";
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        IsReadOnly = false;
                        if (criteria.InitialValueEnabled)
                        {
                            Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
                        }

                        while (dr.Read())
                        {
                            Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Descricao")));
                        }
                        IsReadOnly = true;
                    }
                }
            }
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Critério utilizado para fazer parte do Filtro 
        /// </summary>
        [Serializable()]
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
    }
}
