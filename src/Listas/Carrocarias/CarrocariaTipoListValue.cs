using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
#if(!SILVERLIGHT)
#endif

namespace SIVPP.Library.Listas.Carrocarias
{
	[Serializable]
	public class CarrocariaTipoListValue : NameValueListBase<int, string>
	{

		#region Constructors

		private CarrocariaTipoListValue() { 
			/* require use of factory methods */ }

		#endregion

		#region Factory Methods

		/// <summary>
		/// Provide access to the list of Carrocaria
		/// </summary>
		public static CarrocariaTipoListValue Get()
		{
			return DataPortal.Fetch<CarrocariaTipoListValue>(new FilterCriteria());
		}

		public static CarrocariaTipoListValue Get(string initialValue)
		{
			return DataPortal.Fetch<CarrocariaTipoListValue>(new FilterCriteria(initialValue));
		}
		
		#endregion
		#region Data Access

		[Serializable()]
		private class FilterCriteria
		{
			public string InitialValue = string.Empty;
			
			public bool InitialValueEnabled;
			
			public FilterCriteria(string initialValue)
			{
				InitialValue = initialValue;
				InitialValueEnabled = true;
			}

			public FilterCriteria()
			{
				
			}
		}

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			this.RaiseListChangedEvents = false;
			#region LOCAL

			using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
			{
				using (SqlCommand cm = cn.CreateCommand())
				{
					cn.Open();
					cm.CommandType = CommandType.StoredProcedure;
					cm.CommandText = "SIVPP_Carrocarias_GetList_Value";

					using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
					{
						IsReadOnly = false;
						
						if(criteria.InitialValueEnabled)
							this.Add(new NameValuePair(0, criteria.InitialValue));
								
						while (dr.Read())
							this.Add(new NameValuePair(dr.GetInt32("Id"), dr.GetString("Descricao")));

						IsReadOnly = true;			
					}
				}
			}

			#endregion

			this.RaiseListChangedEvents = true;
		}

		#endregion
	}
}
