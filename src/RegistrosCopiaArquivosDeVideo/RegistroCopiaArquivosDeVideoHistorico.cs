/*
 * Holds one stored record of a video file copy as an editable CSLA business object: company,
 * folder path, file name and copy date. The static factories and Try wrappers go through the
 * DataPortal, which calls the DataPortal_* methods here. The fetch, insert, update and delete
 * paths each open their own SqlConnection and run a stored procedure with the fields as
 * parameters. Property setters normalize input and mark the object dirty, and the rules registered
 * in AddCommonRules decide IsValid, which TrySave checks before ApplyEdit and Save. SQL errors
 * numbered 50000 become DatabaseValidationException and all other SQL errors are rethrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.ComponentModel;
using Otimiza;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIVPP.Library.RegistrosCopiaArquivosDeVideo
{
	[Serializable]
	public class RegistroCopiaArquivosDeVideoHistorico : BusinessBase<RegistroCopiaArquivosDeVideoHistorico>
	{
        #region Properties

        private Guid _id = Guid.NewGuid();
		/// <summary>
		/// Marks Id as the primary key for data-binding tools, with isIdentity false because the
		/// key is a Guid made in code rather than by the database.
		/// </summary>
		[System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private Guid _empresaId = Guid.Empty;
        public Guid EmpresaId
        {
            get { return _empresaId; }
            set
            {
                // Assigning an equal value skips PropertyHasChanged, so the object stays clean and
                // no rules rerun.
                if (!_empresaId.Equals(value))
                {
                    _empresaId = value;
                    PropertyHasChanged("EmpresaId");
                }
            }
        }

        private string _caminhoArquivo = string.Empty;
        public string CaminhoArquivo
        {
            get { return _caminhoArquivo; }
            set
            {
                // Null becomes empty and whitespace is trimmed before the comparison. A value of "
                // " therefore stores an empty string, which then fails StringRequired, and setting
                // " a " when "a" is stored counts as no change.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_caminhoArquivo.Equals(value))
                {
                    _caminhoArquivo = value;
                    PropertyHasChanged("CaminhoArquivo");
                }
            }
        }

        private string _nomeArquivo = string.Empty;
        public string NomeArquivo
        {
            get { return _nomeArquivo; }
            set
            {
                // Same normalization as CaminhoArquivo: null becomes empty and the value is
                // trimmed before comparing.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_nomeArquivo.Equals(value))
                {
                    _nomeArquivo = value;
                    PropertyHasChanged("NomeArquivo");
                }
            }
        }

        /// <summary>
        /// Starts at InternalDateTime.Now, so a new record has a copy date unless the caller sets
        /// one. DataCopia and DataCopiaString both read and write this single SmartDate.
        /// </summary>
        private SmartDate _dataCopia = new SmartDate(InternalDateTime.Now);
        public DateTime DataCopia
        {
            get { return _dataCopia.Date; }
            set
            {
                if (!_dataCopia.Date.Equals(value))
                {
                    // Replaces the SmartDate with one built from the DateTime, so
                    // DataCopiaString's text follows the new value.
                    _dataCopia = new SmartDate(value);
                    PropertyHasChanged("DataCopia");
                }
            }
        }
        public string DataCopiaString
        {
            get { return _dataCopia.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataCopia.Equals(value))
                {
                    // Setting Text makes SmartDate parse the string. An empty string gives an
                    // empty date, whose text is empty and fails the StringRequired rule, and a
                    // string SmartDate cannot parse makes it throw.
                    _dataCopia.Text = value;
                    PropertyHasChanged("DataCopiaString");
                }
            }
        }

		/// <summary>
		/// CSLA uses this value as the object's identity when comparing business objects, so two
		/// instances with the same Id are treated as the same record.
		/// </summary>
		protected override object GetIdValue()
		{
			return _id;
		}
		
        #endregion

		#region Validation Rules

		private void AddCustomRules()
		{
		}

		private void AddCommonRules()
		{
            // Lengths are measured after the setters trim, so a 255-character path passes and a
            // 256-character one breaks the rule.
            ValidationRules.AddRule(CommonRules.StringRequired, "CaminhoArquivo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CaminhoArquivo", 255));
            ValidationRules.AddRule(CommonRules.StringRequired, "NomeArquivo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeArquivo", 255));
            ValidationRules.AddRule(CommonRules.StringRequired, "DataCopiaString");
            // Both date properties share _dataCopia, so a change made through DataCopia must also
            // recheck the required rule that is registered under DataCopiaString.
            ValidationRules.AddDependantProperty("DataCopia", "DataCopiaString", true);
		}

		protected override void AddBusinessRules()
		{
			// Common rules are registered first, then AddCustomRules, which adds none.
			AddCommonRules();
			AddCustomRules();
		}

		#endregion

		#region Authorization Rules

		/// <summary>
		/// Carries only the key. The DataPortal routes to DataPortal_Fetch or DataPortal_Delete by
		/// this parameter type, and the class must stay Serializable to cross the portal.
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
		/// Each Can* method asks the current CSLA user whether it is in a role named after this
		/// class plus the action.
		/// </summary>
		public static bool CanGetObject()
		{
            return ApplicationContext.User.IsInRole("RegistroCopiaArquivosDeVideoHistoricoGet");
		}

		public static bool CanAddObject()
		{
            return ApplicationContext.User.IsInRole("RegistroCopiaArquivosDeVideoHistoricoAdd");
		}

		public static bool CanUpdateObject()
		{
            return ApplicationContext.User.IsInRole("RegistroCopiaArquivosDeVideoHistoricoUpdate");
		}

		public static bool CanDeleteObject()
		{
            return ApplicationContext.User.IsInRole("RegistroCopiaArquivosDeVideoHistoricoDelete");
		}

		#endregion

		#region Factory Methods

        /// <summary>
        /// Protected, so instances are made through the DataPortal or GetChild rather than by
        /// callers.
        /// </summary>
        protected RegistroCopiaArquivosDeVideoHistorico() { }

        /// <summary>
        /// Retorna uma nova RegistroCopiaArquivosDeVideoHistorico
        /// </summary>
        /// <returns>Nova RegistroCopiaArquivosDeVideoHistorico</returns>
        public static RegistroCopiaArquivosDeVideoHistorico New()
		{
            // The DataPortal runs DataPortal_Create, which only checks rules on the defaults, so a
            // new object starts invalid until a path and a name are set.
            return DataPortal.Create<RegistroCopiaArquivosDeVideoHistorico>();
		}

        /// <summary>
        /// Retorna RegistroCopiaArquivosDeVideoHistorico de acordo com a chave
        /// </summary>
        /// <param name="id">Chave da RegistroCopiaArquivosDeVideoHistorico</param>
        /// <returns>RegistroCopiaArquivosDeVideoHistorico</returns>
        public static RegistroCopiaArquivosDeVideoHistorico Get(Guid id)
		{
            return DataPortal.Fetch<RegistroCopiaArquivosDeVideoHistorico>(new Criteria(id));
		}

        /// <summary>
        /// Deleta um RegistroCopiaArquivosDeVideoHistorico de acordo com a chave
        /// </summary>
        /// <param name="id">Chave da RegistroCopiaArquivosDeVideoHistorico</param>
        public static void Delete(Guid id)
		{
            // Deletes by key without loading the object first; the DataPortal sends the Criteria
            // to DataPortal_Delete.
            DataPortal.Delete(new Criteria(id));
		}

        /// <summary>
        /// Salva a RegistroCopiaArquivosDeVideoHistorico no banco de dados.
        /// </summary>
        /// <returns>Saved RegistroCopiaArquivosDeVideoHistorico.</returns>
        public override RegistroCopiaArquivosDeVideoHistorico Save()
        {
            // The base Save picks insert, update or self-delete from IsNew and IsDeleted and
            // returns the saved instance, which can be a different object, so callers must keep
            // the returned reference.
            return base.Save();
        }

		#endregion

		#region Data Access

		#region Fetch

		/// <summary>
		/// RunLocal keeps creation on the client, since it only checks rules and needs no database.
		/// </summary>
		[RunLocal]
		protected override void DataPortal_Create()
		{
			ValidationRules.CheckRules();
		}

		/// <summary>
		/// A failure to open the connection is wrapped in DatabaseConnectionException together with
		/// the connection; the using block closes the connection after ExecuteFetch.
		/// </summary>
		private void DataPortal_Fetch(Criteria criteria)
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

                ExecuteFetch(cn, criteria);
			}
		}

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_RegistroCopiaArquivosDeVideoHistorico_Get";

                #region Parameters

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                #endregion

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData reports false, the rules are checked and the method returns
                    // with every field left at its default, so a missing row gives an object
                    // rather than an exception.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }
                    // FetchObject runs before FetchChildren so the fields are set first;
                    // FetchChildren reads nothing.
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
		{
            // Any column read failure, such as a missing column, is wrapped in
            // DataReaderException, and the rules are checked only after all five fields have
            // loaded.
            try
            {
				_id = dr.GetGuid("Id");
				_empresaId = dr.GetGuid("EmpresaId");
				_caminhoArquivo = dr.GetString("CaminhoArquivo");
				_nomeArquivo = dr.GetString("NomeArquivo");
				// Reuses the EmptyIsMin flag of the current date, so a null DataCopia column reads
				// as an empty SmartDate of the same kind, and dates are marked Local.
				_dataCopia = dr.GetSmartDate("DataCopia", _dataCopia.EmptyIsMin, DateTimeKind.Local);
			}
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }

            // Direct field writes bypass PropertyHasChanged, so the rules must be rechecked here
            // or IsValid would reflect the defaults.
            ValidationRules.CheckRules();
		}

        private void FetchChildren(SafeDataReader dr)
        {
        }
			
		#endregion

		#region Insert

		/// <summary>
		/// Reached from Save when IsNew is true. It runs the insert and then UpdateChildren, which
		/// does nothing, on the same open connection.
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

                ExecuteInsert(cn);
                UpdateChildren(cn);
			}
		}

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_RegistroCopiaArquivosDeVideoHistorico_Add";
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so a failed insert never returns normally
                    // and Save does not mark the object old.
                    CheckDataBaseRules(ex);
                }
            }
        }

		/// <summary>
		/// Adiciona os valores de uma RegistroCopiaArquivosDeVideoHistorico
		/// </summary>
		/// <param name="cm">SqlCommand</param>
		private void AddInsertParameters(SqlCommand cm)
		{
			#region Parameters

			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@EmpresaId", _empresaId);
			cm.Parameters.AddWithValue("@CaminhoArquivo", _caminhoArquivo);
			cm.Parameters.AddWithValue("@NomeArquivo", _nomeArquivo);
			// DBValue gives the database form of the SmartDate, so an empty date is sent as DBNull
			// rather than as a minimum date.
			cm.Parameters.AddWithValue("@DataCopia", _dataCopia.DBValue);

			#endregion
		}
			
		#endregion

		#region Update

		/// <summary>
		/// Reached from Save for an existing object that is not marked for deletion.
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

              // The update procedure runs only when something changed; UpdateChildren receives the
              // connection in both cases.
              if (IsDirty) ExecuteUpdate(cn);
                UpdateChildren(cn);
			}
		}

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_RegistroCopiaArquivosDeVideoHistorico_Update";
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

		/// <summary>
		/// Adiciona os valores de uma RegistroCopiaArquivosDeVideoHistorico
		/// </summary>
		/// <param name="cm">SqlCommand</param>
		private void AddUpdateParameters(SqlCommand cm)
		{
			#region Parameters

			// Sends all five fields, including unchanged ones, with the same parameter names as
			// the insert.
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@EmpresaId", _empresaId);
			cm.Parameters.AddWithValue("@CaminhoArquivo", _caminhoArquivo);
			cm.Parameters.AddWithValue("@NomeArquivo", _nomeArquivo);
			cm.Parameters.AddWithValue("@DataCopia", _dataCopia.DBValue);

			#endregion
		}

        private void UpdateChildren(SqlConnection cn)
        {
        }
			
		#endregion

		#region Delete

        /// <summary>
        /// Save on an object marked for deletion ends here and deletes the row by the object's own
        /// _id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
		{
            DataPortal_Delete(new Criteria(_id));
		}

        /// <summary>
        /// Also the target of the static Delete, which the DataPortal selects by the Criteria
        /// parameter.
        /// </summary>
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

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_RegistroCopiaArquivosDeVideoHistorico_Delete";

                #region Parameters

				cm.Parameters.AddWithValue("@Id", criteria.Id);

                #endregion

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
		/// Builds an item from the reader's current row, so the caller must already have positioned
		/// the reader on a row. MarkOld makes a later Save update the row instead of inserting it.
		/// </summary>
		internal static RegistroCopiaArquivosDeVideoHistorico GetChild(SafeDataReader dr)
		{
            RegistroCopiaArquivosDeVideoHistorico child = new RegistroCopiaArquivosDeVideoHistorico();
			child.FetchObject(dr);
			child.MarkOld();
			return child;
		}

		/// <summary>
		/// Returns early for objects that are unchanged or were never stored. Otherwise it deletes
		/// the row by _id on the caller's connection and marks the object new, since the row no
		/// longer exists.
		/// </summary>
		internal void DeleteChild(SqlConnection cn)
		{
			if (!IsDirty) return;
		    if (IsNew) return;

            ExecuteDelete(cn, new Criteria(_id));
            MarkNew();
		}

        private void CheckDataBaseRules(SqlException ex)
        {
            // Number 50000 is what SQL Server reports for messages raised without a message id,
            // and it becomes DatabaseValidationException carrying that text. Every other
            // SqlException is rethrown, so this method never returns.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            else
            {
                throw ex;
            }
        }

		#endregion

        #region Try

		/// <summary>
		/// Tenta retorna RegistroCopiaArquivosDeVideoHistorico de acordo com a chave
		/// </summary>
		/// <param name="id">Chave da RegistroCopiaArquivosDeVideoHistorico</param>
		/// <param name="businessObject">Conterá as informações do objeto</param>
		/// <returns>Vazio em caso de sucesso e Mensagem da exceção em caso de defeitos</returns>
        public static Mensagem TryGet(Guid id, out RegistroCopiaArquivosDeVideoHistorico businessObject, bool verificarHasData)
        {
            // An empty Mensagem means success; each failure path returns a filled message instead
            // of throwing.
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                // On exception businessObject stays null and CatchGetBlock fills the message.
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }
            // A fetch that found no row still succeeds, so when verificarHasData is set, HasData
            // false is turned into a not-found message that carries the type name.
            if (verificarHasData && (!businessObject.HasData))
            {
                msg = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return msg;
            }

            return msg;
        }

        /// <summary>
        /// Tenta retorna RegistroCopiaArquivosDeVideoHistorico de acordo com a chave
        /// </summary>
        /// <param name="id">Chave da RegistroCopiaArquivosDeVideoHistorico</param>
        /// <param name="businessObject">Conterá as informações do objeto</param>
        /// <returns>Vazio em caso de sucesso e Mensagem da exceção em caso de defeitos</returns>
        public static Mensagem TryGet(Guid id, out RegistroCopiaArquivosDeVideoHistorico businessObject)
        {
            // Requires data by default, so a missing row is reported as an error.
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Tenta retorna nova RegistroCopiaArquivosDeVideoHistorico
        /// </summary>
        /// <returns>Vazio em caso de sucesso e Mensagem da exceção em caso de defeitos</returns>
        public static Mensagem TryNew(out RegistroCopiaArquivosDeVideoHistorico businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                // On failure businessObject stays null and CatchNewBlock fills the message.
                businessObject = New();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// Tenta deletar RegistroCopiaArquivosDeVideoHistorico de acordo com a chave
        /// </summary>
        /// <param name="id">Chave da RegistroCopiaArquivosDeVideoHistorico</param>
        /// <returns>Vazio em caso de sucesso e Mensagem da exceção em caso de defeitos</returns>
        public static Mensagem TryDelete(Guid id)
        {
            Mensagem msg = new Mensagem();
            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// Tenta salvar RegistroCopiaArquivosDeVideoHistorico
        /// </summary>
        /// <param name="businessObject">RegistroCopiaArquivosDeVideoHistorico</param>
        /// <returns>Vazio em caso de sucesso e Mensagem da exceção em caso de defeitos</returns>
        public static Mensagem TrySave(ref RegistroCopiaArquivosDeVideoHistorico businessObject)
        {
            Mensagem msg = new Mensagem();

            try
            {
                // The null check throws and catches immediately so that the message can include
                // the stack trace.
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                msg = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return msg;
            }

            try
            {
                // An invalid object is not sent to the database; the message lists
                // BrokenRulesCollection and the caller's reference is left unchanged.
                if (!businessObject.IsValid)
                {
                    msg = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection));
                    return msg;
                }

                // ApplyEdit commits any open edit levels, since CSLA refuses to save an object
                // that is still being edited. The saved instance then replaces the caller's
                // reference.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref msg);
            }
            return msg;
        }

		#endregion
	}
}
