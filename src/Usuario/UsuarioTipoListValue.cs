/*
 * Loads a read-only list of user Id/name pairs for one company from the
 * SIVPP_Usuarios_GetList_Value stored procedure through the CSLA data portal. The two Get
 * overloads differ only in whether a first entry, keyed by Guid.Empty with caller-given text,
 * comes before the rows. FilterCriteria carries that choice and the company Id to
 * DataPortal_Fetch.
 */
using System;
using Csla;
using System.Data.SqlClient;
using Otimiza;
using Csla.Data;
using Csla.Validation;

namespace SIVPP.Library.Usuario
{
	[Serializable]
	public class UsuarioTipoListValue : NameValueListBase<Guid, String>
	{
		#region Construtores

		private UsuarioTipoListValue() { }

		#endregion		
		
		#region Factory Methods
		
		public static UsuarioTipoListValue Get(Guid empresaId)
		{
			return (UsuarioTipoListValue)DataPortal.Fetch<UsuarioTipoListValue>(new FilterCriteria(empresaId));
		}
		
		public static UsuarioTipoListValue Get(String initialValue, Guid empresaId)
		{
			return (UsuarioTipoListValue)DataPortal.Fetch<UsuarioTipoListValue>(new FilterCriteria(initialValue, empresaId));
		}

		#endregion

		#region DataPortal

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// List change events are switched off while filling and switched back on at the end.
			this.RaiseListChangedEvents = false;

			using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
			{
				using (SqlCommand cm = cn.CreateCommand())
				{
					cn.Open();
					cm.CommandType = System.Data.CommandType.StoredProcedure;
					cm.CommandText = "SIVPP_Usuarios_GetList_Value";
					cm.Parameters.AddWithValue("@Principal_EmpresasId", criteria.EmpresaId);
					
					using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
					{
						// The list is unlocked only while adding items and locked again once the
						// rows are read.
						this.IsReadOnly = false;
						if (criteria.InitialValueEnabled)
							Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
						while (dr.Read())
						{
							// Each row adds one pair in the order the procedure returns them.
							Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Nome")));
						}
						this.IsReadOnly = true;
					}
				}
			}
			
			this.RaiseListChangedEvents = true;
		}

		#endregion
		
		#region Criteria
		
		[Serializable]
		private class FilterCriteria
		{
			/// <summary>
			/// Only the two-argument constructor sets InitialValueEnabled to true.
			/// </summary>
			public bool InitialValueEnabled = false;
			public string InitialValue = string.Empty;
			public Guid EmpresaId;
			
			public FilterCriteria(string initialValue, Guid empresaId)
			{
				this.InitialValue = initialValue;
				this.InitialValueEnabled = true;
				EmpresaId = empresaId;
			}
			
			public FilterCriteria(Guid empresaId)
			{
				EmpresaId = empresaId;
			}
		}
		
		#endregion
	}
}
