/*
 * Loads a read-only list of Guid keys and Descricao texts from the stored procedure
 * SIVPP_ServicosRelatorios_GetList_Value for one group id. Both Get overloads go through
 * DataPortal.Fetch to DataPortal_Fetch. The overload that takes initialValue also places an entry
 * with key Guid.Empty and that text ahead of the fetched rows.
 */
using System;

using Csla;
using Csla.Data;

namespace SIVPP.Library.Servico 
{	
    [Serializable()]
	public class ServicoRelatorioTipoListValue : NameValueListBase<Guid, string>
	{
		#region Factory Methods

		public static ServicoRelatorioTipoListValue Get(Guid grupoId)
		{
		    return DataPortal.Fetch<ServicoRelatorioTipoListValue>(new FilterCriteria(grupoId));
		}

        public static ServicoRelatorioTipoListValue Get(string initialValue, Guid grupoId)
        {
            return DataPortal.Fetch<ServicoRelatorioTipoListValue>(new FilterCriteria(initialValue, grupoId));
        }

		private ServicoRelatorioTipoListValue() {}

		#endregion

		#region Data Access

		#region Fetch

        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Set only by the two-argument constructor; it tells DataPortal_Fetch to add the
            /// Guid.Empty entry first.
            /// </summary>
            public bool InitialValueEnabled = false;
            public Guid SIVPP_GruposEmpresasId = Guid.Empty;
            public string InitialValue = string.Empty;

            public FilterCriteria(string initialValue, Guid sIVPP_GruposEmpresasId)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
                SIVPP_GruposEmpresasId = sIVPP_GruposEmpresasId;
            }

            public FilterCriteria(Guid sIVPP_GruposEmpresasId)
            {
                SIVPP_GruposEmpresasId = sIVPP_GruposEmpresasId;
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(Database.SivppConnection))
            {
                using (System.Data.SqlClient.SqlCommand cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "SIVPP_ServicosRelatorios_GetList_Value";                    
                    // The criteria's SIVPP_GruposEmpresasId is the value sent as
                    // @Principal_GruposGerenciaisId.
                    cm.Parameters.AddWithValue("@Principal_GruposGerenciaisId", criteria.SIVPP_GruposEmpresasId);
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // NameValueListBase refuses additions while read-only, so the flag is
                        // lifted for the load and set again afterwards.
                        this.IsReadOnly = false;
                        if (criteria.InitialValueEnabled) this.Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
                        while (dr.Read()) this.Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Descricao")));
                        this.IsReadOnly = true;
                    }
                }
            }
            this.RaiseListChangedEvents = true;
        }
				
		#endregion
		
		#endregion
	}
}
