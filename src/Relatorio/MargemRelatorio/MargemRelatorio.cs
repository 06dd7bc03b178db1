/*
 * Holds one set of page margins (top, bottom, left, right) tied to a report through
 * SIVPP_RelatoriosId, and loads and saves it through the CSLA data portal. New builds the object
 * locally with a fresh key, and Get loads one row through a stored procedure. When saved, the data
 * portal calls DataPortal_Insert, DataPortal_Update or DataPortal_DeleteSelf. Each of these opens
 * its own connection and calls a stored procedure. SQL errors from the insert, update and delete
 * calls all go through CheckDataBaseRules, which turns known constraint and user-raised errors
 * into DatabaseValidationException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using PrincipalLibrary.Historicos;

using OtimizaCsla;

namespace SIVPP.Library.Relatorio.MargemRelatorio
{
    /// <summary>
    /// Serializable so the data portal can send the object between client and server.
    /// </summary>
    [Serializable]
    public class MargemRelatorio : HistoricoBusinessBase<MargemRelatorio>
    {
        /// <summary>
        /// Read-only key. DataObjectField(true, false) marks it as the primary key for data
        /// binding. It starts as a new Guid and is replaced by the stored value on fetch.
        /// </summary>
        [NotNotifyPropertyChange]
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Parent report key. It has no setter, so it changes only in DataPortal_Create or
        /// FetchObject. Guid.Empty means none is set, and it is then saved as NULL.
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid SIVPP_RelatoriosId
        {
            get { return _sIVPP_RelatoriosId; }
        }
        
        /// <summary>
        /// Each setter changes state only when the value differs. This keeps IsDirty false after a
        /// no-op assignment, so DataPortal_Update skips the update call.
        /// </summary>
        public decimal Superior
        {
            get { return _superior; }
            set
            {
                if (!_superior.Equals(value))
                {
                    _superior = value;
                    PropertyHasChanged("Superior");
                }
            }
        }

        public decimal Inferior
        {
            get { return _inferior; }
            set
            {
                if (!_inferior.Equals(value))
                {
                    _inferior = value;
                    PropertyHasChanged("Inferior");
                }
            }
        }

        public decimal Esquerda
        {
            get { return _esquerda; }
            set
            {
                if (!_esquerda.Equals(value))
                {
                    _esquerda = value;
                    PropertyHasChanged("Esquerda");
                }
            }
        }

        public decimal Direita
        {
            get { return _direita; }
            set
            {
                if (!_direita.Equals(value))
                {
                    _direita = value;
                    PropertyHasChanged("Direita");
                }
            }
        }

		#region Business Rules

		/// <summary>
		/// The value returned here is the object's identity for CSLA equality and lookups.
		/// </summary>
		protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Empty hook for object-specific rules; AddBusinessRules calls it after AddCommonRules.
        /// </summary>
        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {

        }
        
        /// <summary>
        /// No rules are registered, so the CheckRules calls after create and fetch find no broken
        /// rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
			// Apply Common Rules
        	AddCommonRules();			
			
			// Apply Custom Rules
            AddCustomRules();
        }

		#endregion

		#region Authorization Rules

		/// <summary>
		/// The four Can* checks each test the current user against one fixed role name.
		/// </summary>
		public static bool CanGetObject()
		{
			return ApplicationContext.User.IsInRole("MargemRelatorioViewGroup");
		}

		public static bool CanAddObject()
		{
			return ApplicationContext.User.IsInRole("MargemRelatorioAddGroup");
		}

		public static bool CanEditObject()
		{
			return ApplicationContext.User.IsInRole("MargemRelatorioEditGroup");
		}

		public static bool CanDeleteObject()
		{
			return ApplicationContext.User.IsInRole("MargemRelatorioDeleteGroup");
		}

		#endregion

		#region Factory Methods

		private Guid _id = Guid.NewGuid();
		private Guid _sIVPP_RelatoriosId = Guid.Empty;
		private decimal _superior;
		private decimal _inferior;
		private decimal _esquerda;
		private decimal _direita;

		/// <summary>
		/// Protected so that instances come only from New or Get through the data portal.
		/// </summary>
		protected MargemRelatorio() 
		{ /* require use of factory method */ 
		}
		
		/// <summary>
		/// Runs DataPortal_Create with the given report key; because of RunLocal, nothing touches
		/// the database.
		/// </summary>
		public static MargemRelatorio New(Guid relatorioId)
        {
			return DataPortal.Create<MargemRelatorio>(new CreateCriteria(relatorioId));
		}

		/// <summary>
		/// Throws RowNotFoundException (from FetchObject) when no row matches the id.
		/// </summary>
		public static MargemRelatorio Get(Guid id)
        {
			return DataPortal.Fetch<MargemRelatorio>(new Criteria(id));
		}
			
		/// <summary>
		/// The order matters: the row must be fetched first so the object is not new, then marked
		/// deleted, then ApplyEdit commits the edit, so that Save routes to DataPortal_DeleteSelf.
		/// </summary>
		public static void Delete(Guid id)
		{
			MargemRelatorio margemRelatorio = MargemRelatorio.Get(id);
			
            margemRelatorio.Delete();
            margemRelatorio.ApplyEdit();
            margemRelatorio.Save();
        }

		#endregion

		#region Data Access

        /// <summary>
        /// Carries the parent report key into DataPortal_Create.
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
			public Guid RelatorioId;
			
            public CreateCriteria(Guid relatorioId)
            {
                RelatorioId = relatorioId;
			}
        }
		
        /// <summary>
        /// Carries the row key for fetch and delete.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
			public Guid Id;
			
            public Criteria(Guid id)
            {
                Id = id;
			}
        }
                
		/// <summary>
		/// RunLocal keeps creation on the caller's side, since it only sets fields.
		/// </summary>
		[RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
		{
		    // The parent key is set before CheckRules so that any rule sees it.
		    _sIVPP_RelatoriosId = criteria.RelatorioId;

			// Add validation rules for properties
            ApplyEdit();

            ValidationRules.CheckRules();
		}

        /// <summary>
        /// Open failures are wrapped in DatabaseConnectionException. Errors after opening come from
        /// ExecuteFetch unchanged.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
        	// Execute stored procedure or SQL query
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}
				
				ExecuteFetch(cn, criteria);
			}        	
        }

        /// <summary>
        /// Reads the single row from SIVPP_MargensRelatorios_Get. Rules are checked after the
        /// fields load and before FetchChildren, which currently does nothing.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_MargensRelatorios_Get"; 

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    
                    ValidationRules.CheckRules();

                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // An empty result set is an error, not an empty object.
            if (!dr.Read())
            {
                throw new RowNotFoundException();
            }

            // Load Object
            try
            {
                // Any read or cast failure, such as a missing column, is rethrown as
                // DataReaderException.
                _id = dr.GetGuid("Id");
                _sIVPP_RelatoriosId = dr.GetGuid("SIVPP_RelatoriosId");
                _superior = dr.GetDecimal("Superior");
                _inferior = dr.GetDecimal("Inferior");
                _esquerda = dr.GetDecimal("Esquerda");
                _direita = dr.GetDecimal("Direita");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Inserts the row, then calls UpdateChildren on the same open connection. UpdateChildren
        /// is currently empty.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            // Execute stored procedure or SQL query
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}
				
				ExecuteInsert(cn);
				UpdateChildren(cn);
			}
        }
		
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_MargensRelatorios_Add";
                
                AddInsertParameters(cm);
				                	
                // Only SqlException is handed to CheckDataBaseRules. That method always throws, so
                // a failed insert never returns normally.
                try
				{
					cm.ExecuteNonQuery();
				}
                catch (SqlException ex)
				{
					CheckDataBaseRules(ex);
				}
            }
        }

        /// <summary>
        /// A Guid.Empty parent key is sent as a typed NULL UniqueIdentifier instead of the all-zero
        /// Guid. Decimals are sent as they are, and their default is 0.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            
            if (_sIVPP_RelatoriosId != Guid.Empty)
            {
					cm.Parameters.AddWithValue("@SIVPP_RelatoriosId", _sIVPP_RelatoriosId);
            }
            else
            {
                cm.Parameters.Add("@SIVPP_RelatoriosId", SqlDbType.UniqueIdentifier).Value = System.DBNull.Value;
            }
            
            cm.Parameters.AddWithValue("@Superior", _superior);
            cm.Parameters.AddWithValue("@Inferior", _inferior);
            cm.Parameters.AddWithValue("@Esquerda", _esquerda);
            cm.Parameters.AddWithValue("@Direita", _direita);
        }	

        /// <summary>
        /// The connection is opened even when IsDirty is false, because UpdateChildren still runs
        /// then.
        /// </summary>
        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}
				
            	// If value object was modified
                if (IsDirty)
                {
                	ExecuteUpdate(cn);
				}
				
                // Update Child Properties
                UpdateChildren(cn);
			}        	
        }
		
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_MargensRelatorios_Update";
                
                AddUpdateParameters(cm);
	
				try
				{
					cm.ExecuteNonQuery();
				}
                catch (SqlException ex)
				{
					CheckDataBaseRules(ex);
				}
			}
        }
        
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            
            if (_sIVPP_RelatoriosId != Guid.Empty)
            {
					cm.Parameters.AddWithValue("@SIVPP_RelatoriosId", _sIVPP_RelatoriosId);
            }
            else
            {
                cm.Parameters.Add("@SIVPP_RelatoriosId", SqlDbType.UniqueIdentifier).Value = System.DBNull.Value;
            }
            
            cm.Parameters.AddWithValue("@Superior", _superior);
            cm.Parameters.AddWithValue("@Inferior", _inferior);
            cm.Parameters.AddWithValue("@Esquerda", _esquerda);
            cm.Parameters.AddWithValue("@Direita", _direita);
        }

		private void UpdateChildren(SqlConnection cn)
		{
		}

        /// <summary>
        /// Deletes by this object's own key through the same path as a criteria delete.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}
                	
                ExecuteDelete(cn, criteria);
			}        	
        }
		
        /// <summary>
        /// Errors from SIVPP_MargensRelatorios_Delete, including foreign key violations, go through
        /// CheckDataBaseRules.
        /// </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_MargensRelatorios_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

				try
				{
					cm.ExecuteNonQuery();
				}
                catch (SqlException ex)
				{
					CheckDataBaseRules(ex);
				}
            }
        }
		
		#endregion 
		
		/// <summary>
		/// Override that returns the base result typed as MargemRelatorio. Callers must use the
		/// returned instance.
		/// </summary>
		public override MargemRelatorio Save()
		{
			return base.Save();
		}
		
    	#region Custom Exceptions
    	
		/// <summary>
		/// Checks run in order. First, a message naming the
		/// FK_SIVPP_MargensRelatorios_SIVPP_Relatorios constraint becomes a validation error with a
		/// fixed resource message. Next, error number 50000, which SQL Server uses for RAISERROR
		/// with message text, becomes a validation error with the server's message. Anything else
		/// is rethrown. For example, a RAISERROR('Margem inválida') from the procedure reaches the
		/// caller as DatabaseValidationException("Margem inválida").
		/// </summary>
		private void CheckDataBaseRules(SqlException ex)
		{
		    if (ex.Message.Contains("FK_SIVPP_MargensRelatorios_SIVPP_Relatorios"))
		    {
		        throw new DatabaseValidationException(String.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_MargensRelatorios_SIVPP_Relatorios_Cadastro));
		    }
		    
			if (ex.Number == 50000)
			{
				throw new DatabaseValidationException(ex.Message);
			} 

			throw ex;
		}

		// End Of - Check Database Constraint Rules
        #endregion

	}
}
