/*
 * Stores one record of a deleted video file: its path, file name, deletion moment and company id,
 * keyed by a Guid. The static factories and the Try wrappers go through the CSLA DataPortal, which
 * calls the DataPortal methods. Each of those opens its own SqlConnection and runs one stored
 * procedure with every field as a parameter. Setters normalize input and call PropertyHasChanged,
 * which reruns the rules registered in AddBusinessRules and marks the object dirty.
 * DataPortal_Update writes only when the object is dirty. GetChild and DeleteChild let a caller
 * load and remove records over a reader or connection it already holds.
 */
using System;
using System.Data.SqlClient;

using System.Text;


using System.Security.Principal;

using Csla;
using Csla.Data;
using Csla.Validation;
using System.ComponentModel;


using SIVPP.Library;
using TalberiaCoreSF;


namespace SIVPP.Library.RegistrosExclusaoArquivoDeVideo
{
    [Serializable()]
    public class RegistroExclusaoArquivosDeVideoHistorico : BusinessBase<RegistroExclusaoArquivosDeVideoHistorico>
    {
        #region Atributos

        /// <summary>
        /// Each instance gets a new key, so a record created with New already has the Id that the
        /// insert procedure receives. FetchObject replaces it with the stored value.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private string _caminhoArquivo = string.Empty;
        private string _nomeArquivo = string.Empty;
        /// <summary>
        /// New records start with the time from Talberia.InternalDateTime.Now at construction. This
        /// single SmartDate backs both DataExclusao and DataExclusaoString, so the two properties
        /// read and write the same field.
        /// </summary>
        private SmartDate _dataExclusao = new SmartDate(Talberia.InternalDateTime.Now);
        private Guid _empresaId = Guid.Empty;

        #endregion

        #region Propriedades

        [DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        public string CaminhoArquivo
        {
            get
            {
                return _caminhoArquivo;
            }
            set
            {
                // Null becomes empty and the value is trimmed before the comparison. Setting "
                // a.mp4 " stores "a.mp4", and setting that text again, with or without spaces,
                // fires no PropertyHasChanged.
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!_caminhoArquivo.Equals(value))
                {
                    _caminhoArquivo = value;
                    PropertyHasChanged("CaminhoArquivo");
                }
            }
        }

        public string NomeArquivo
        {
            get
            {
                return _nomeArquivo;
            }
            set
            {
                // Uses the same normalization as CaminhoArquivo: null becomes empty and the text
                // is trimmed, so only a real change is reported.
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!_nomeArquivo.Equals(value))
                {
                    _nomeArquivo = value;
                    PropertyHasChanged("NomeArquivo");
                }
            }
        }

        public DateTime DataExclusao
        {
            get
            {
                return _dataExclusao.Date;
            }
            set
            {
                // The comparison uses SmartDate.Date, so assigning the same instant does nothing.
                // A different value replaces the SmartDate with a new one built from it.
                if (!_dataExclusao.Date.Equals(value))
                {
                    _dataExclusao = new SmartDate(value);
                    PropertyHasChanged("DataExclusao");
                }
            }
        }

        public string DataExclusaoString
        {
            get
            {
                return _dataExclusao.Text;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                // The text is assigned to the existing SmartDate rather than a new one. The change
                // is reported under DataExclusaoString, and the dependency registered in
                // AddCommonRules links it to DataExclusao.
                if (!_dataExclusao.Equals(value))
                {
                    _dataExclusao.Text = value;
                    PropertyHasChanged("DataExclusaoString");
                }
            }
        }

        public Guid EmpresaId
        {
            get
            {
                return _empresaId;
            }
            set
            {
                if (!_empresaId.Equals(value))
                {
                    _empresaId = value;
                    PropertyHasChanged("EmpresaId");
                }
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// CSLA uses this value as the object's identity for equality, so it has to stay the record
        /// key.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Validação

        private void AddCustomRules()
        {
		}


        private void AddCommonRules()
        {
            // Both text columns are required and capped at 255 characters. Because the setters
            // trim, a value made only of spaces becomes empty and breaks StringRequired.
            ValidationRules.AddRule(CommonRules.StringRequired, "CaminhoArquivo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CaminhoArquivo", 255));
            ValidationRules.AddRule(CommonRules.StringRequired, "NomeArquivo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeArquivo", 255));
            // The date is required through its text form, since DataExclusao as a DateTime has no
            // empty state for StringRequired to test.
            ValidationRules.AddRule(CommonRules.StringRequired, "DataExclusaoString");
            // Registered with true, so it works both ways: changing either DataExclusao or
            // DataExclusaoString rechecks the rules of the other.
            ValidationRules.AddDependantProperty("DataExclusao", "DataExclusaoString", true);
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
		}

		#endregion

        #region Criteria

        [Serializable()]
        protected class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                this.Id = id;
            }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Each check asks ApplicationContext.User for a role named after this type and the action.
        /// No factory or Try method in this class calls these checks, so callers must do it
        /// themselves before acting.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("RegistroExclusaoArquivoDeVideoHistoricoGet");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("RegistroExclusaoArquivoDeVideoHistoricoAdd");
        }

        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("RegistroExclusaoArquivoDeVideoHistoricoUpdate");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("RegistroExclusaoArquivoDeVideoHistoricoDelete");
        }

        #endregion

        #region Construtor

        /// <summary>
        /// Protected, so instances come from the DataPortal factories or GetChild and not from
        /// outside construction.
        /// </summary>
        protected RegistroExclusaoArquivosDeVideoHistorico() {}

		#endregion

        #region Factory Methods

        public static RegistroExclusaoArquivosDeVideoHistorico New()
        {
            return DataPortal.Create<RegistroExclusaoArquivosDeVideoHistorico>();
        }

        /// <summary>
        /// Runs DataPortal_Fetch with a Criteria that wraps the id. An id with no matching row
        /// still returns an object holding its defaults (see ExecuteFetch).
        /// </summary>
        public static RegistroExclusaoArquivosDeVideoHistorico Get(Guid id)
        {
            return DataPortal.Fetch<RegistroExclusaoArquivosDeVideoHistorico>(new Criteria(id));
        }

        /// <summary>
        /// Deletes by key without loading the object first, through DataPortal_Delete.
        /// </summary>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region DataAccess

        /// <summary>
        /// RunLocal keeps creation on the calling side with no database call. Checking rules here
        /// makes a new object start invalid until CaminhoArquivo and NomeArquivo are filled, since
        /// both start empty.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
		{
            ValidationRules.CheckRules();
		}        

		/// <summary>
		/// Any failure while opening is wrapped in DatabaseConnectionException. Connection problems
		/// can then be told apart from row-reading errors, which FetchObject wraps in
		/// DataReaderException.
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_RegistroExclusaoArquivoDeVideoHistorico_Get";

				cm.Parameters.AddWithValue("@Id", criteria.Id);


				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					// When ReadData returns false, the object keeps its constructor defaults,
					// including a fresh Id, and only has its rules checked. Otherwise the current
					// row is copied into the fields.
					if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
						return;
                    }
					FetchObject(dr);
				    FetchChildren(dr);
				}

			}
		}

		private void FetchObject(SafeDataReader dr)
        {
			try
			{
 				// These column names must match the result set of the Get procedure. Any read
 				// failure is rethrown as DataReaderException wrapping the original exception.
 				_id = dr.GetGuid("Id");
                _caminhoArquivo = dr.GetString("CaminhoArquivo");
                _nomeArquivo = dr.GetString("NomeArquivo");
                // Passes the current field's EmptyIsMin setting, so a null column follows the same
                // empty-date convention, and reads the value as local time.
                _dataExclusao = dr.GetSmartDate("DataExclusao", _dataExclusao.EmptyIsMin, DateTimeKind.Local);
                _empresaId = dr.GetGuid("EmpresaId");
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}

            // Rules run after loading so that broken rules reflect the stored data, for example a
            // stored file name longer than 255 characters.
            ValidationRules.CheckRules();
		}

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// CSLA's Save calls this for new objects and DataPortal_Update for existing ones. Both
        /// pass the open connection to UpdateChildren after the row is written.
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_RegistroExclusaoArquivoDeVideoHistorico_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Only a SqlException goes to CheckDataBaseRules. Other exceptions propagate
                    // unchanged.
                    CheckDataBaseRules(ex);
                }
            }
		}

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@CaminhoArquivo", _caminhoArquivo);
            cm.Parameters.AddWithValue("@NomeArquivo", _nomeArquivo);
            // DBValue turns an empty SmartDate into DBNull, so an empty date reaches the procedure
            // as NULL and not as a minimum DateTime.
            cm.Parameters.AddWithValue("@DataExclusao", _dataExclusao.DBValue);
            cm.Parameters.AddWithValue("@EmpresaId", _empresaId);
        }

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
                // An unchanged object skips the stored procedure, but the connection is still
                // opened and UpdateChildren still runs.
                if (IsDirty)
                    ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

		private void ExecuteUpdate(SqlConnection cn)
		{
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_RegistroExclusaoArquivoDeVideoHistorico_Update";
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
            cm.Parameters.AddWithValue("@CaminhoArquivo", _caminhoArquivo);
            cm.Parameters.AddWithValue("@NomeArquivo", _nomeArquivo);
            cm.Parameters.AddWithValue("@DataExclusao", _dataExclusao.DBValue);
            cm.Parameters.AddWithValue("@EmpresaId", _empresaId);
        }


        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Calls DataPortal_Delete with the object's own key, so deleting a loaded object and
        /// calling Delete(id) run the same procedure.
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

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
		{
            using (SqlCommand cm = cn.CreateCommand())
			{
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_RegistroExclusaoArquivoDeVideoHistorico_Delete";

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

        /// <summary>
        /// Builds an object from the row the caller's reader is already on, without the DataPortal.
        /// FetchObject also runs the rules. MarkOld makes a later save go to DataPortal_Update
        /// instead of DataPortal_Insert.
        /// </summary>
        internal static RegistroExclusaoArquivosDeVideoHistorico GetChild(SafeDataReader dr)
        {
            RegistroExclusaoArquivosDeVideoHistorico child = new RegistroExclusaoArquivosDeVideoHistorico();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }

        /// <summary>
        /// Deletes only when the object is dirty and already stored. MarkNew afterwards flags it as
        /// absent from the database, so saving it again would go through the insert path.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!IsDirty)
                return;
            if (IsNew)
                return;
            ExecuteDelete(cn, new Criteria(_id));
            MarkNew();
        }

        public override RegistroExclusaoArquivosDeVideoHistorico Save()
        {
            return base.Save();
        }

        /// <summary>
        /// SQL Server gives error number 50000 to messages raised by RAISERROR with text. Those
        /// become DatabaseValidationException carrying the procedure's message, and any other
        /// SqlException is rethrown.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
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

        #region Controller Methods

        /// <summary>
        /// Errors come back as a Mensagem instead of being thrown. A failed Get goes to
        /// CatchGetBlock and returns with businessObject null. With verificarHasData, a fetched
        /// object whose HasData is false produces a not-found message naming the type, while
        /// businessObject stays assigned.
        /// </summary>
        public static Mensagem TryGet(Guid id, out RegistroExclusaoArquivosDeVideoHistorico businessObject, bool verificarHasData)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = RegistroExclusaoArquivosDeVideoHistorico.Get(id);
            }
            catch (Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            if (verificarHasData && !businessObject.HasData)
            {
                mensagem = new Mensagem(String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagem;
            }

            return mensagem;
        }

        /// <summary>
        /// This overload always asks for the HasData check.
        /// </summary>
        public static Mensagem TryGet(Guid id, out RegistroExclusaoArquivosDeVideoHistorico businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// On failure, businessObject stays null and the message comes from CatchNewBlock.
        /// </summary>
        public static Mensagem TryNew(out RegistroExclusaoArquivosDeVideoHistorico businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = RegistroExclusaoArquivosDeVideoHistorico.New();
            }
            catch (Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryDelete(Guid id)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                RegistroExclusaoArquivosDeVideoHistorico.Delete(id);
            }
            catch (Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// The ref parameter is replaced by what Save returns, because CSLA hands back the saved
        /// object from the data portal. An invalid object is not saved, and the message lists its
        /// broken rules.
        /// </summary>
        public static Mensagem TrySave(ref RegistroExclusaoArquivosDeVideoHistorico businessObject)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                // The null case is thrown and caught right away so that its stack trace can go
                // into the ArgumentoNulo message.
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(String.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }

                // ApplyEdit commits any pending edit level first, because CSLA refuses to save an
                // object that is still being edited.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                TalberiaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion
    }
}
