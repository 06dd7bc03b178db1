/*
 * Loads a read-only list of Guid-to-description pairs for one company and service type through the
 * SIVPP_Servicos_GetList_Value stored procedure. The static Get overloads pack their arguments
 * into FilterCriteria and pass it to DataPortal.Fetch, which runs DataPortal_Fetch. The overload
 * taking initialValue puts an extra pair, keyed Guid.Empty and holding that text, ahead of the
 * fetched rows.
 */
using System;
using System.Collections.Generic;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using System.Data;

namespace SIVPP.Library.Servico
{
	#region NameValue List
	
	[Serializable()]
	public class ServicoTipoListValue : NameValueListBase<System.Guid, string>
	{
		private ServicoTipoListValue()
		{ /* require use of factory methods */ }

        public static ServicoTipoListValue Get(System.Guid empresaId, string tipoServico)
        {
            return DataPortal.Fetch<ServicoTipoListValue>(new FilterCriteria(empresaId, tipoServico));
        }

        public static ServicoTipoListValue Get(string initialValue, System.Guid empresaId, string tipoServico)
        {
            return DataPortal.Fetch<ServicoTipoListValue>(new FilterCriteria(initialValue, empresaId, tipoServico));
        }

	    private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// List-change events are off during the load so that bound controls are not notified
			// once per added item.
			this.RaiseListChangedEvents = false;

            using (var connection = new SqlConnection(Database.SivppConnection))
			{
                using (SqlCommand command = connection.CreateCommand())
				{
					connection.Open();

					command.CommandType = CommandType.StoredProcedure;
                    command.CommandText = "SIVPP_Servicos_GetList_Value";
                    command.Parameters.AddWithValue("@Principal_EmpresaId", criteria.EmpresaId);
                    command.Parameters.AddWithValue("@TipoServico", criteria.TipoServico);

                    using (var dataReader = new SafeDataReader(command.ExecuteReader()))
					{
                        // The list is writable only while rows are added, and it is locked again
                        // once the reader is done.
                        IsReadOnly = false;

                        if (criteria.InitialValueEnabled)
						{
                            // Added before any fetched row so it appears first. Its Guid.Empty key
                            // distinguishes it from the Ids read from the database.
                            Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
                        }

                        while (dataReader.Read())
                        {
                            Add(new NameValuePair(dataReader.GetGuid("Id"), dataReader.GetString("Descricao")));
						}

                        IsReadOnly = true;
					}					
				}
			}

			this.RaiseListChangedEvents = true;
		}

		#region FilterCriteria

		[Serializable()]
		private class FilterCriteria
		{
		    /// <summary>
		    /// True only when built through the three-argument constructor. The two-argument
		    /// constructor leaves it false and InitialValue empty.
		    /// </summary>
		    public bool InitialValueEnabled;
            public string InitialValue = string.Empty;
		    public Guid EmpresaId;
            public string TipoServico = string.Empty;

            public FilterCriteria(string initialValue,Guid empresaId, string tipoServico)
		    {
                InitialValue = initialValue;
                InitialValueEnabled = true;
                EmpresaId = empresaId;
                TipoServico = tipoServico;
		    }

            public FilterCriteria(Guid empresaId, string tipoServico)
            {
                EmpresaId = empresaId;
                TipoServico = tipoServico;
            }
        }

		#endregion //FilterCriteria
	}

	#endregion
}
