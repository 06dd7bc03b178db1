using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Listas.Cores
{

	/// <summary>
	/// CorTipoListValue (read only list).<br/>
	/// Import dados para constru\E7\E3o de objetos de sele\E7\E3o.
	/// </summary>
	[Serializable()]
	public class CorTipoListValue : NameValueListBase<int, string>
	{        
        #region Factory Methods

        private CorTipoListValue()
        { /* Require use of factory method */ }

		/// <summary>
        /// Recupera uma cole\E7\E3o de objetos CorTipoListValue.
		/// </summary>        
		public static CorTipoListValue Get()
		{
			return DataPortal.Fetch<CorTipoListValue>(
                                                new FilterCriteria(
                                                    )
                                                    );
		}

        /// <summary>
        /// Recupera uma cole\E7\E3o de objetos CorTipoListValue.
        /// </summary>
        /// <param name="initialValue">Informa\E7\E3o que ser\E1 exibida como primeira posi\E7\E3o da lista.</param>
        public static CorTipoListValue Get(string initialValue)
        {
            return DataPortal.Fetch<CorTipoListValue>(
                                                new FilterCriteria(
                                                    initialValue
                                                    )
                                                    );
        }
		#endregion

        #region Data Access - Fetch

		/// <summary>
		/// Recupera a lista de objetos CorTipoListValue.
		/// </summary>
		/// <param name="criteria">Recupera o crit\E9rio da consulta realizada.</param>
		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Desabilitar mudanças na lista durante o carregamento
			RaiseListChangedEvents = false;

			using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
			{
				using (SqlCommand cm = cn.CreateCommand())
				{
					cn.Open();
					cm.CommandType = CommandType.StoredProcedure;
					cm.CommandText = "SIVPP_Cores_GetList_Value";

					using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
					{
						// Abrindo o modo de alteração da lista
						IsReadOnly = false;

						// Validando a propriedade InitialValueEnabled
						if (criteria.InitialValueEnabled)
						{
							// Adicionando primeiro elemento da lista
						    Add(new NameValuePair(0, criteria.InitialValue));
						}

						// Adicionando os demais elementos da lista                        
						while (dr.Read())
						{
							Add(new NameValuePair(
							        dr.GetInt32("Id"),
							        dr.GetString("Descricao")));
						}

						// Fechando o modo de alteração da lista
						IsReadOnly = true;
					}
				}
			}

			// Re-habilitando as alterações na lista
			RaiseListChangedEvents = true;
		}

		#endregion

		#region Enum Definition

		#region FilterCriteria
		[Serializable()]
		private class FilterCriteria
		{            
			#region Variáveis
			public bool InitialValueEnabled = false;
			public string InitialValue = string.Empty;
			#endregion

			#region Construtor
        
			public FilterCriteria(string initialValue)
			{
				InitialValue = initialValue;
				InitialValueEnabled = true;
			}

			public FilterCriteria()
			{            
			}
			#endregion
		}
		#endregion

		#endregion
	}
}
