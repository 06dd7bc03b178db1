/*
 * Holds one monitoring-area run record (start and end times, machine name, application and module
 * versions, time spent, company id) as an editable CSLA object stored through stored procedures.
 * The static New, Get and Delete factories go through DataPortal, which calls DataPortal_Create,
 * DataPortal_Fetch, DataPortal_Insert, DataPortal_Update or DataPortal_Delete. Each data method
 * opens its own connection and passes it to an Execute helper that runs one procedure. Property
 * setters normalize input, mark changes and re-run validation, and TrySave checks those rules
 * before saving. The Try methods wrap the factories and return a Mensagem instead of letting
 * exceptions escape.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCoreSF;
using Otimiza;

namespace SIVPP.Library.RegistroMonitoramentoAreas
{
    [Serializable()]
	public class RegistroMonitoramentoArea : BusinessBase<RegistroMonitoramentoArea>
    {
        #region Variáveis de controle de estado

        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Both dates start at InternalDateTime.Now, so a freshly created object already has
        /// non-empty date text and passes the required-date rules.
        /// </summary>
        private SmartDate _dataHoraInicio = new SmartDate(InternalDateTime.Now);
        private SmartDate _dataHoraFinalizacao = new SmartDate(InternalDateTime.Now);
        private string _nomeMaquinaExecucao = string.Empty;
        private string _versaoAplicacaoExecucao = string.Empty;
        private string _versaoModuloSIVPPExecucao = string.Empty;
        private string _tempoGastoVerificacao = string.Empty;
        /// <summary>
        /// Starts as Guid.Empty, and no validation rule requires it to be set before saving.
        /// </summary>
        private Guid _empresaId = Guid.Empty;
        
        #endregion

        #region Propriedades

        /// <summary>
        /// Marks Id as the primary key and not an identity column for data-binding tools. There is
        /// no setter; only FetchObject replaces the value.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
        {
            get { return _id; }
        }

		public DateTime DataHoraInicio
        {
            get { return _dataHoraInicio.Date; }
            // The SmartDate is replaced only when the date really differs, so assigning the same
            // value does not mark the object dirty. PropertyHasChanged marks it dirty and
            // re-checks this property's rules.
            set
            {
                if (!_dataHoraInicio.Date.Equals(value))
                {
                    _dataHoraInicio = new SmartDate(value);
                    PropertyHasChanged("DataHoraInicio");
                }
            }
        }

		public string DataHoraInicioString
        {
            get { return _dataHoraInicio.Text; }
            // Null becomes an empty string, and the SmartDate is compared against the text before
            // Text is assigned. Assigning Text parses the string in place on the field, and empty
            // text leaves an empty date that fails the required rule.
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataHoraInicio.Equals(value))
                {
                    _dataHoraInicio.Text = value;
                    PropertyHasChanged("DataHoraInicioString");
                }
            }
        }

		public DateTime DataHoraFinalizacao
        {
            get { return _dataHoraFinalizacao.Date; }
            // Works the same way as the DataHoraInicio setter: the SmartDate is replaced only on a
            // real change.
            set
            {
                if (!_dataHoraFinalizacao.Date.Equals(value))
                {
                    _dataHoraFinalizacao = new SmartDate(value);
                    PropertyHasChanged("DataHoraFinalizacao");
                }
            }
        }

		public string DataHoraFinalizacaoString
        {
            get { return _dataHoraFinalizacao.Text; }
            // Works the same way as the DataHoraInicioString setter: null becomes empty, and the
            // text is parsed into the field.
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataHoraFinalizacao.Equals(value))
                {
                    _dataHoraFinalizacao.Text = value;
                    PropertyHasChanged("DataHoraFinalizacaoString");
                }
            }
        }

		public string NomeMaquinaExecucao
        {
            get { return _nomeMaquinaExecucao; }
            // The value is trimmed before the comparison, so "  PC01 " and "PC01" count as the
            // same and do not mark the object dirty. The 50-character limit then applies to the
            // trimmed text.
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_nomeMaquinaExecucao.Equals(value))
                {
                    _nomeMaquinaExecucao = value;
                    PropertyHasChanged("NomeMaquinaExecucao");
                }
            }
        }

		public string VersaoAplicacaoExecucao
        {
            get { return _versaoAplicacaoExecucao; }
            // Null becomes empty and surrounding spaces are removed before the compare and the
            // 20-character rule.
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_versaoAplicacaoExecucao.Equals(value))
                {
                    _versaoAplicacaoExecucao = value;
                    PropertyHasChanged("VersaoAplicacaoExecucao");
                }
            }
        }

		public string VersaoModuloSIVPPExecucao
        {
            get { return _versaoModuloSIVPPExecucao; }
            // Null becomes empty and the value is trimmed before the comparison and the
            // 20-character limit.
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_versaoModuloSIVPPExecucao.Equals(value))
                {
                    _versaoModuloSIVPPExecucao = value;
                    PropertyHasChanged("VersaoModuloSIVPPExecucao");
                }
            }
        }

		public string TempoGastoVerificacao
        {
            get { return _tempoGastoVerificacao; }
            // Trimmed like the other strings. This is the only text field that may stay empty,
            // because it has a length rule but no required rule.
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_tempoGastoVerificacao.Equals(value))
                {
                    _tempoGastoVerificacao = value;
                    PropertyHasChanged("TempoGastoVerificacao");
                }
            }
        }

		public Guid EmpresaId
        {
            get { return _empresaId; }
            set
            {
                // Raises a change only when the Guid differs, so re-assigning the same company
                // does not dirty the object.
                if (!_empresaId.Equals(value))
                {
                    _empresaId = value;
                    PropertyHasChanged("EmpresaId");
                }
            }
        }

        #endregion

        #region Reglas de negócio

        /// <summary>
        /// CSLA uses this value for object identity and equality, so two instances with the same Id
        /// compare as equal.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Each date's text is required. AddDependantProperty with true links the DateTime and
        /// string properties in both directions, so a change through either one re-checks the
        /// required rule. Limits: machine name 50, both versions 20, time spent 20 characters.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "DataHoraInicioString");
            ValidationRules.AddDependantProperty("DataHoraInicio", "DataHoraInicioString", true);
            ValidationRules.AddRule(CommonRules.StringRequired, "DataHoraFinalizacaoString");
            ValidationRules.AddDependantProperty("DataHoraFinalizacao", "DataHoraFinalizacaoString", true);
            ValidationRules.AddRule(CommonRules.StringRequired, "NomeMaquinaExecucao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeMaquinaExecucao", 50));
            ValidationRules.AddRule(CommonRules.StringRequired, "VersaoAplicacaoExecucao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("VersaoAplicacaoExecucao", 20));
            ValidationRules.AddRule(CommonRules.StringRequired, "VersaoModuloSIVPPExecucao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("VersaoModuloSIVPPExecucao", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TempoGastoVerificacao", 20));
        }

        /// <summary>
        /// CSLA calls this to register rules. The common rules are added first, and AddCustomRules
        /// currently adds nothing.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Autorizações

        /// <summary>
        /// These only report whether the current principal holds the named role. None of the
        /// factory, data or Try methods in this class call them.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("RegistroMonitoramentoAreaGet");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("RegistroMonitoramentoAreaAdd");
        }

        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("RegistroMonitoramentoAreaUpdate");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("RegistroMonitoramentoAreaDelete");
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Being protected, the constructor forces instances to come from New, Get or GetChild.
        /// </summary>
        protected RegistroMonitoramentoArea()
		{ /* Require use of factory methods */}

		public static RegistroMonitoramentoArea New()
        {
            return DataPortal.Create<RegistroMonitoramentoArea>();
        }

		public static RegistroMonitoramentoArea Get(Guid id)
        {
            return DataPortal.Fetch<RegistroMonitoramentoArea>(new Criteria(id));
		}

		public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
		}

		/// <summary>
		/// RunLocal keeps creation in the calling process with no database access. Checking rules
		/// here makes broken rules visible as soon as the object exists.
		/// </summary>
		[RunLocal()]
        protected override void DataPortal_Create()
        {
			ValidationRules.CheckRules();
		}
		
		/// <summary>
		/// A failure to open is wrapped in DatabaseConnectionException. The using block closes the
		/// connection after ExecuteFetch, even when ExecuteFetch throws.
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
                cm.CommandText = "SIVPP_RegistroMonitoramentoAreas_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData returns false, no column is read. The object keeps its
                    // constructor defaults (a new random Id, the current dates, empty strings) and
                    // only its rules are evaluated.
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

        /// <summary>
        /// Any reader error, such as a missing column, becomes a DataReaderException. Rules run
        /// after loading, so stored data such as a 60-character machine name shows up as a broken
        /// rule on the loaded object.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                // Passing the field's current EmptyIsMin keeps the same empty-date convention when
                // the column is null.
                _dataHoraInicio = dr.GetSmartDate("DataHoraInicio", _dataHoraInicio.EmptyIsMin, DateTimeKind.Local);
                _dataHoraFinalizacao = dr.GetSmartDate("DataHoraFinalizacao", _dataHoraFinalizacao.EmptyIsMin, DateTimeKind.Local);
                _nomeMaquinaExecucao = dr.GetString("NomeMaquinaExecucao");
                _versaoAplicacaoExecucao = dr.GetString("VersaoAplicacaoExecucao");
                _versaoModuloSIVPPExecucao = dr.GetString("VersaoModuloSIVPPExecucao");
                _tempoGastoVerificacao = dr.GetString("TempoGastoVerificacao");
                _empresaId = dr.GetGuid("EmpresaId");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Runs the add procedure and then UpdateChildren on the same open connection;
        /// UpdateChildren currently does nothing.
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
                cm.CommandText = "SIVPP_RegistroMonitoramentoAreas_Add";
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws in every case, so no SqlException is swallowed
                    // here.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            // DBValue lets an empty SmartDate go to the procedure as a database null instead of a
            // date.
            cm.Parameters.AddWithValue("@DataHoraInicio", _dataHoraInicio.DBValue);
            cm.Parameters.AddWithValue("@DataHoraFinalizacao", _dataHoraFinalizacao.DBValue);
            cm.Parameters.AddWithValue("@NomeMaquinaExecucao", _nomeMaquinaExecucao);
            cm.Parameters.AddWithValue("@VersaoAplicacaoExecucao", _versaoAplicacaoExecucao);
            cm.Parameters.AddWithValue("@VersaoModuloSIVPPExecucao", _versaoModuloSIVPPExecucao);
            cm.Parameters.AddWithValue("@TempoGastoVerificacao", _tempoGastoVerificacao);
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

                // A fetched object with no changes skips the update procedure entirely, while
                // UpdateChildren still runs.
                if (IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                // Sends the same eight parameters as the insert, keyed by @Id.
                cm.CommandText = "SIVPP_RegistroMonitoramentoAreas_Update";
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
            cm.Parameters.AddWithValue("@DataHoraInicio", _dataHoraInicio.DBValue);
            cm.Parameters.AddWithValue("@DataHoraFinalizacao", _dataHoraFinalizacao.DBValue);
            cm.Parameters.AddWithValue("@NomeMaquinaExecucao", _nomeMaquinaExecucao);
            cm.Parameters.AddWithValue("@VersaoAplicacaoExecucao", _versaoAplicacaoExecucao);
            cm.Parameters.AddWithValue("@VersaoModuloSIVPPExecucao", _versaoModuloSIVPPExecucao);
            cm.Parameters.AddWithValue("@TempoGastoVerificacao", _tempoGastoVerificacao);
            cm.Parameters.AddWithValue("@EmpresaId", _empresaId);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }
		
		/// <summary>
		/// Builds a Criteria from the object's own Id, so deleting a loaded object and deleting by
		/// id share one path.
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
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_RegistroMonitoramentoAreas_Delete";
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

        #region Factory Methods for child objects

        /// <summary>
        /// Reads the row the caller's reader is already positioned on. FetchObject also runs the
        /// rules, and MarkOld flags the object as existing and unchanged, so a later save takes the
        /// update path.
        /// </summary>
        internal static RegistroMonitoramentoArea GetChild(SafeDataReader dr)
        {
            RegistroMonitoramentoArea registroMonitoramentoAreaChild = new RegistroMonitoramentoArea();
            registroMonitoramentoAreaChild.FetchObject(dr);
            registroMonitoramentoAreaChild.MarkOld();
            return registroMonitoramentoAreaChild;
        }

        /// <summary>
        /// Returns without touching the database unless the object is dirty and not new. After the
        /// row is deleted, MarkNew makes the object count as not stored, so a later save would
        /// insert it again.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!IsDirty) return;
            if (IsNew) return;
            
            ExecuteDelete(cn, new Criteria(_id));
            MarkNew();
        }

        #endregion

        #region Save

        /// <summary>
        /// Delegates to base.Save and returns the object handed back by the data portal.
        /// </summary>
        public override RegistroMonitoramentoArea Save()
        {
            return base.Save();
        }

        #endregion

        #region DataPortal verificações das regras do lado do servidor

        /// <summary>
        /// SQL Server reports RAISERROR calls that use message text with error number 50000. The
        /// procedures' own validation messages therefore become DatabaseValidationException
        /// carrying that text, and any other SqlException is thrown again.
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

        #region Try Methods

        /// <summary>
        /// An exception from Get becomes a message from CatchGetBlock, with businessObject left
        /// null. When verificarHasData is true and HasData is false, a not-found message naming the
        /// type is returned and the loaded object is still handed out. Otherwise a default Mensagem
        /// is returned.
        /// </summary>
        public static Mensagem TryGet(Guid id, out RegistroMonitoramentoArea businessObject, bool verificarHasData)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }
            if (verificarHasData && !businessObject.HasData)
            {
                mensagem = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagem;
            }
            return mensagem;
        }

        /// <summary>
        /// This overload always requests the HasData check.
        /// </summary>
        public static Mensagem TryGet(Guid id, out RegistroMonitoramentoArea businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// On failure businessObject stays null and the message is filled by CatchNewBlock.
        /// </summary>
        public static Mensagem TryNew(out RegistroMonitoramentoArea businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = New();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Deletes by id without loading the object first; errors become a message from
        /// CatchDeleteBlock.
        /// </summary>
        public static Mensagem TryDelete(Guid id)
        {
            Mensagem mensagem = new Mensagem();
            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// A null argument returns a message built from the stack trace of the thrown
        /// ArgumentNullException. An invalid object returns a message listing its broken rules and
        /// is not saved. Otherwise ApplyEdit commits pending edits, and the ref is replaced with
        /// the object Save returns; if the save fails, the caller keeps the old reference.
        /// </summary>
        public static Mensagem TrySave(ref RegistroMonitoramentoArea businessObject)
        {
            Mensagem mensagem = new Mensagem();
            try
            {
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        #endregion

        #region Embedded Class

        /// <summary>
        /// Serializable so the data portal can carry it to the data methods. It holds only the
        /// record Id.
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

        #endregion
    }
}
