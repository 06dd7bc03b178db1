/*
 * Editable CSLA business object for a decontamination type with Id, Descricao and Ativo, stored
 * through the SIVPP_TipoDescontaminacao_* stored procedures. New, Get and Delete go through the
 * data portal, which runs DataPortal_Create, Fetch, Insert/Update or Delete. Each of those opens
 * its own connection and hands it to an Execute method. Errors from writes pass through
 * CheckDataBaseRules, which turns known constraint names and procedure-raised errors into
 * DatabaseValidationException. The Try methods wrap the factories and Save so that failures come
 * back as a Mensagem. GetChild and DeleteChild let a parent load from its reader and delete on its
 * own connection.
 */
using System;
using System.Text;
using Otimiza;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using System.Reflection.Emit;
using OtimizaCsla;
using OtimizaCoreSF;
using Mensagens;
using Csla.Validation;


namespace SIVPP.Library.TiposDescontaminacao
{
    /// <summary>
    /// Tipo de Descontaminação (business object)
    /// </summary>
    [Serializable()]
	public class TipoDescontaminacao : PrincipalLibrary.Historicos.HistoricoBusinessBase<TipoDescontaminacao>
	{
		#region Attributes
        private Guid _id = System.Guid.NewGuid();
        private string _descricao = string.Empty;
        private bool _ativo = true;
		#endregion

		#region Business Properties and Methods

		[System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return this._id;
            }
        }

        public string Descricao
        {
            get
            {
                return this._descricao;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                // A null value becomes empty and the value is trimmed before the comparison.
                // Assigning " abc " over "abc" is no change and leaves the object clean.
                value = value.Trim();
                if (!this._descricao.Equals(value))
                {
                    _descricao = value;
                    this.PropertyHasChanged("Descricao");
                }
            }
        }
        
        public bool Ativo
        {
            get
            {
                return this._ativo;
            }
            set
            {
                // Only a real change calls PropertyHasChanged, which marks the object dirty and
                // rechecks that property's rules.
                if (!this._ativo.Equals(value))
                {
                    _ativo = value;
                    this.PropertyHasChanged("Ativo");
                }
            }
        }

		/// <summary>
		/// Returns the id value of business object
		/// </summary>
		/// <returns></returns>
		protected override object GetIdValue()
		{
			// The key CSLA uses for this object's identity.
			return _id;
		}

		#endregion

		#region Validation Rules
        
		#region Custom Validation Rules

        private void AddCustomRules()
        {
        }
		#endregion

		#region Common Validation Rules

        private void AddCommonRules()
        {
            // Descricao must be non-empty and at most 50 characters. The setter trims first, so a
            // value of only spaces fails the required rule.
            ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 50));
        }
		#endregion

		

        /// <summary>
        /// Allows to add custom rules, shared rules or override common rules
        /// </summary>
		protected override void AddBusinessRules()
		{
			AddCommonRules();
            AddCustomRules();
		}


		#endregion
		#region Authorization Rules

		public static bool CanGetObject()
		{
			// These static checks only report role membership of the current CSLA principal.
			// Nothing in this class calls them.
			return Csla.ApplicationContext.User.IsInRole("TipoDescontaminacaoGet");
		}

        public static bool CanAddObject()
		{
			return Csla.ApplicationContext.User.IsInRole("TipoDescontaminacaoAdd");
		}

        public static bool CanUpdateObject()
        {
			return Csla.ApplicationContext.User.IsInRole("TipoDescontaminacaoUpdate");
        }

        public static bool CanDeleteObject()
		{
			return Csla.ApplicationContext.User.IsInRole("TipoDescontaminacaoDelete");
		}
		#endregion

		#region Factory Methods

		/// <summary>
		/// Protected, so instances come from the data portal or from GetChild.
		/// </summary>
		protected TipoDescontaminacao() {}

        /// <summary>
        /// Returns a new object of TipoDescontaminacao type
        /// </summary>
        public static TipoDescontaminacao New()
        {
            // DataPortal_Create is marked RunLocal, so creation runs in the caller's process
            // without touching the database.
            return DataPortal.Create<TipoDescontaminacao>();
        }

        /// <summary>
        /// Returns an existent object of TipoDescontaminacao type
        /// </summary>
        /// <param name="id">parameter</param>
        public static TipoDescontaminacao Get(Guid id)
        {
            return DataPortal.Fetch<TipoDescontaminacao>(new Criteria(id));
        }

        /// <summary>
        /// Deletes an object of TipoDescontaminacao type
        /// </summary>
        /// <param name="id">parameter</param>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Creates a new object 
        /// </summary>
        [RunLocal()]
        protected override void DataPortal_Create()
        {
            // Checking at creation makes a new object start invalid until a Descricao is set.
            base.ValidationRules.CheckRules();
        }

        /// <summary>
        /// Loads some instance property values
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection connection = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(connection, ex);
                }
                // Load object
                this.ExecuteFetch(connection, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand command = cn.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.CommandText = "SIVPP_TipoDescontaminacao_Get";
                command.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(command.ExecuteReader()))
                {
                    // When ReadData reports false, nothing is copied from the reader and the
                    // object keeps its defaults, including the Guid from construction.
                    if (base.ReadData(dr) == false)
                    {
                        base.ValidationRules.CheckRules();
                        return;
                    }

                    // load child object(s)
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Loads some instance property values
        /// </summary>
        /// <param name="dr"></param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Any read failure, such as a missing column, is wrapped in DataReaderException.
                _id = dr.GetGuid("Id");
                this._descricao = dr.GetString("Descricao");
                this._ativo = dr.GetBoolean("Ativo");
            }
            catch(Exception ex)
            {
                throw new DataReaderException(ex);
            }

            // Rules are rechecked after loading, so the broken rules reflect the stored values.
            base.ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

		/// <summary>
		/// Inserts the object into the database
		/// </summary>
		protected override void DataPortal_Insert()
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

				// The insert and child updates share one open connection. UpdateChildren has no
				// body here.
				this.ExecuteInsert(cn);
				this.UpdateChildren(cn);
			}
        }

		private void ExecuteInsert(SqlConnection cn)
		{
			using (SqlCommand command = cn.CreateCommand())
			{
				command.CommandType = System.Data.CommandType.StoredProcedure;
                command.CommandText = "SIVPP_TipoDescontaminacao_Add";

				AddInsertParameters(command);
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on every path, so a failed insert always ends in
                    // an exception, either translated or the original SqlException.
                    CheckDataBaseRules(ex); 
                }
			}
		}

        private void AddInsertParameters(SqlCommand cm)
        {
            // Copy all fields to command object
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
        }
        
		/// <summary>
		/// Updates the object in the database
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

                // The update procedure runs only for a dirty object, but children are still
                // processed.
                if (this.IsDirty)
                {
                    this.ExecuteUpdate(cn);
                }
                this.UpdateChildren(cn);
			}
        }

		private void ExecuteUpdate(SqlConnection cn)
		{
			using (SqlCommand command = cn.CreateCommand())
			{
				command.CommandType = System.Data.CommandType.StoredProcedure;
                command.CommandText = "SIVPP_TipoDescontaminacao_Update";
                
                AddUpdateParameters(command);
                try
                {
                    command.ExecuteNonQuery();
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
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
		}

        private void UpdateChildren(SqlConnection cn)
        {
        }


		/// <summary>
		/// Called from DataPortal_Delete
		/// </summary>
		protected override void DataPortal_DeleteSelf()
		{
            // Reuses the criteria-based delete with this object's own Id, so a new connection is
            // opened.
            this.DataPortal_Delete(new Criteria(_id));
		}

        /// <summary>
        /// Deletes an object of TipoDescontaminacao type
        /// </summary>
        /// <param name="criteria">parameter</param>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection connection = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(connection, ex);
                }
                this.ExecuteDelete(connection, criteria);
            }
        }

		private void ExecuteDelete(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand command = cn.CreateCommand())
			{
				command.CommandType = System.Data.CommandType.StoredProcedure;
                command.CommandText = "SIVPP_TipoDescontaminacao_Delete";
                command.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
			}
		}

		internal static TipoDescontaminacao GetChild(SafeDataReader dr)
		{
			TipoDescontaminacao child = new TipoDescontaminacao();
			// Loads from the parent's reader without opening a connection. MarkOld then makes a
			// later save run the update procedure instead of the insert.
			child.FetchObject(dr);
            // A call to MarkOld is done for an object only when that object 
            // represents a pre-existing state of some persistent information
            child.MarkOld();
			return child;
			}

		internal void DeleteChild(SqlConnection cn)
		{
			// Only a dirty object that is already stored issues the delete. A clean object, or one
			// never inserted, returns without touching the database.
			if (!this.IsDirty)
			{
				return;
			}

			if(this.IsNew == true)
			{
				return;
			} 

            // After the row is removed, MarkNew makes a later save insert it again.
            this.ExecuteDelete(cn, new Criteria(_id));
            // We don't call ExecuteUpdate.. instead we call MarkNew method to mark the
            // object as a new instance (as if it was never persisted).
            this.MarkNew();
		}

		/// <summary>
		/// Saves the object to the database.
		/// </summary>
		public override TipoDescontaminacao Save()
		{
			return base.Save();
		}

        private void CheckDataBaseRules(SqlException ex)
        {
            // Errors are matched by searching the message for constraint names. The unique index
            // on Descricao becomes a resource message formatted with the conflicting description,
            // and the foreign key from Descontaminacao gets its own resource message.
            if (ex.Message.Contains("IX_SIVPP_TipoDescontaminacao_Descricao"))
            {
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_TipoDescontaminacao_Descricao, _descricao.ToString()));
            }

            if (ex.Message.Contains("FK_SIVPP_Descontaminacao_SIVPP_TipoDescontaminacao"))
            {
                throw new DatabaseValidationException(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_Descontaminacao_SIVPP_TipoDescontaminacao);
            }

            // SQL Server uses number 50000 for RAISERROR with a message string, so errors raised
            // by the procedures pass through with their own text.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }

            throw ex;
        }

		#endregion 
		#region FactoryMethods

            [Serializable()]
            protected class Criteria
            {
                /// <summary>
                /// Serializable so the key can travel through a remote data portal.
                /// </summary>
                public Guid Id;

                public Criteria(Guid id)
                {
                    this.Id = id;
                }
            }

        /// <summary>
        /// Cria e carrega um business object ( TipoDescontaminacao ) sem lançar exceptions
        /// </summary>
        /// <param name="id">identificador unico do object</param>
        /// <param name="businessObject">business object</param>
        /// <returns>retorna mensagem</returns>
        public static Mensagem TryGet(Guid id, out TipoDescontaminacao businessObject, bool verificarHasData)
        {
            Mensagem resultado = new Mensagem();
            businessObject = null;
            try
            {
                // Any exception from Get is turned into the message by CatchGetBlock, and
                // businessObject stays null.
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
                return resultado;
            }

            // With verificarHasData set, an object that loaded but reports no data gives a
            // not-found message naming the type. businessObject is still returned in that case.
            if (verificarHasData && !businessObject.HasData)
            {
                resultado = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return resultado;
            }

            return resultado;
        }

        /// <summary>
        /// Cria e carrega um business object ( TipoDescontaminacao ) sem lançar exceptions
        /// </summary>
        /// <param name="id">identificador unico do object</param>
        /// <param name="businessObject">business object</param>
        /// <returns>retorna mensagem</returns>
        public static Mensagem TryGet(Guid id, out TipoDescontaminacao businessObject)
        {
            // Defaults to checking HasData.
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Cria um objeto ( TipoDescontaminacao ) sem lançar exceptions
        /// </summary>
        /// <param name="businessObject">business object</param>
        /// <returns>retorna mensagem</returns>
        public static Mensagem TryNew(out TipoDescontaminacao businessObject)
        {
            Mensagem resultado = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = TipoDescontaminacao.New();
            }
            catch (Exception ex)
            {
                // On failure businessObject stays null and the message carries the error.
                ExceptionHandlerBlock.CatchNewBlock(ex, ref resultado);
            }
            return resultado;
        }

        /// <summary>
        /// Exclui um objeto ( TipoDescontaminacao ) sem lançar exceptions
        /// </summary>
        /// <param name="id">identificador unico do object</param>
        /// <returns>retorna mensagem</returns>
        public static Mensagem TryDelete(Guid id)
        {
            Mensagem resultado = new Mensagem();
            try
            {
                TipoDescontaminacao.Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref resultado);
            }

            return resultado;
        }

        /// <summary>
        /// Grava um business object
        /// </summary>
        /// <param name="businessObject">business object</param>
        /// <returns>retorna mensagem</returns>
        public static Mensagem TrySave(ref TipoDescontaminacao businessObject)
        {
            #region Validações Previas
            Mensagem resultado = new Mensagem();
            try
            {
                // The throw is caught at once, so a null argument comes back as a message holding
                // the stack trace rather than an exception.
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                resultado = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return resultado;
            }
            #endregion

            try
            {
                // An invalid object is never saved, and the message lists its broken rules.
                if (!businessObject.IsValid)
                {
                    resultado = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return resultado;
                }

                // ApplyEdit commits any open edit level before saving.
                businessObject.ApplyEdit();
                // Save returns the updated object, which may be a new instance, so it is written
                // back through ref. If Save fails, the caller keeps the old reference.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref resultado);
            }

            return resultado;
        }
		#endregion
	}
    }
