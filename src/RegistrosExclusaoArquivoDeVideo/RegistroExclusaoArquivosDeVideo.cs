/*
 * Keeps one editable record of a video file deletion run: company and user ids, computer name,
 * flags, the start and end dates and times of the last deletion, and the time spent. It is
 * persisted through stored procedures. Static factory and Try methods go through the CSLA
 * DataPortal, which calls the DataPortal_Create, Fetch, Insert, Update and Delete handlers; each
 * handler opens its own connection and hands it to an Execute method. Property setters mark the
 * object dirty and feed the validation rules, and those rules gate TrySave. SQL errors raised with
 * number 50000 come back as DatabaseValidationException, and the Try wrappers turn any exception
 * into a Mensagem for the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;
using Csla.Core;

using Otimiza;
using Otimiza.Windows;
using Csla.Validation;

using PrincipalLibrary;
using OtimizaCoreSF;

namespace SIVPP.Library.RegistrosExclusaoArquivoDeVideo
{
    [Serializable()]
    public class RegistroExclusaoArquivosDeVideo : BusinessBase<RegistroExclusaoArquivosDeVideo>
    {
        #region Variáveis de estado

        /// <summary>
        /// A new key is generated at construction, so an inserted record carries an id made on the
        /// client rather than one assigned by the database.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Defaults to the value of InternalDateTime.Now when the object is constructed, so a new
        /// record already satisfies the required-string rule on RegistroDataHoraString.
        /// </summary>
        private SmartDate _registroDataHora = new SmartDate(InternalDateTime.Now);
        private Guid _empresaId = Guid.Empty;
        private Guid _usuarioId = Guid.Empty;
        private String _nomeComputador = string.Empty;
        private bool _todosVideosExcluidos = false;
        private bool _excluirSomenteVideosCopiados = false;
        /// <summary>
        /// SmartDate(true) makes an empty date behave as DateTime.MinValue; DBValue then sends it
        /// to the database as DBNull.
        /// </summary>
        private SmartDate _dataInicialUltimaExclusao = new SmartDate(true);
        private SmartDate _dataFinalUltimaExclusao = new SmartDate(true);
        private String _horaInicialUltimaExclusao = string.Empty;
        private String _horaFinalUltimaExclusao = string.Empty;
        private String _tempoGasto = string.Empty;
        #endregion

        #region Propriedades

        /// <summary>
        /// Marks Id as primary key and not identity for data-bound designers. Id has no setter; it
        /// changes only in FetchObject.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public DateTime RegistroDataHora
        {
            get { return _registroDataHora.Date; }
            set
            {
                // A new SmartDate is built and PropertyHasChanged is called only when the date
                // differs, so setting the same value leaves IsDirty untouched.
                if (!_registroDataHora.Date.Equals(value))
                {
                    _registroDataHora = new SmartDate(value);
                    PropertyHasChanged("RegistroDataHora");
                }
            }
        }

        public string RegistroDataHoraString
        {
            get { return _registroDataHora.Text; }
            set
            {
                // Null becomes empty text. SmartDate is a struct, so setting Text on the field
                // parses the string in place; empty text yields an empty date.
                if (value == null)
                    value = String.Empty;
                if (!_registroDataHora.Equals(value))
                {
                    _registroDataHora.Text = value;
                    PropertyHasChanged("RegistroDataHoraString");
                }
            }
        }

        public Guid EmpresaId
        {
            get { return _empresaId; }
            set
            {
                if (!_empresaId.Equals(value))
                {
                    _empresaId = value;
                    PropertyHasChanged("EmpresaId");
                }
            }
        }

        public Guid UsuarioId
        {
            get { return _usuarioId; }
            set
            {
                if (!_usuarioId.Equals(value))
                {
                    _usuarioId = value;
                    PropertyHasChanged("UsuarioId");
                }
            }
        }

        public String NomeComputador
        {
            get { return _nomeComputador; }
            set
            {
                // Null becomes empty and the value is trimmed before comparing. For example, "
                // PC01 " is stored as "PC01", and a later set to "PC01 " raises no change.
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!_nomeComputador.Equals(value))
                {
                    _nomeComputador = value;
                    PropertyHasChanged("NomeComputador");
                }
            }
        }

        public bool TodosVideosExcluidos
        {
            get { return _todosVideosExcluidos; }
            set
            {
                if (!_todosVideosExcluidos.Equals(value))
                {
                    _todosVideosExcluidos = value;
                    PropertyHasChanged("TodosVideosExcluidos");
                }
            }
        }

        public bool ExcluirSomenteVideosCopiados
        {
            get { return _excluirSomenteVideosCopiados; }
            set
            {
                if (!_excluirSomenteVideosCopiados.Equals(value))
                {
                    _excluirSomenteVideosCopiados = value;
                    PropertyHasChanged("ExcluirSomenteVideosCopiados");
                }
            }
        }

        public DateTime DataInicialUltimaExclusao
        {
            get { return _dataInicialUltimaExclusao.Date; }
            set
            {
                if (!_dataInicialUltimaExclusao.Date.Equals(value))
                {
                    _dataInicialUltimaExclusao = new SmartDate(value);
                    PropertyHasChanged("DataInicialUltimaExclusao");
                }
            }
        }

        public string DataInicialUltimaExclusaoString
        {
            get { return _dataInicialUltimaExclusao.Text; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_dataInicialUltimaExclusao.Equals(value))
                {
                    _dataInicialUltimaExclusao.Text = value;
                    PropertyHasChanged("DataInicialUltimaExclusaoString");
                }
            }
        }

        public DateTime DataFinalUltimaExclusao
        {
            get { return _dataFinalUltimaExclusao.Date; }
            set
            {
                if (!_dataFinalUltimaExclusao.Date.Equals(value))
                {
                    _dataFinalUltimaExclusao = new SmartDate(value);
                    PropertyHasChanged("DataFinalUltimaExclusao");
                }
            }
        }

        public string DataFinalUltimaExclusaoString
        {
            get { return _dataFinalUltimaExclusao.Text; }
            set
            {
                if (value == null)
                    value = String.Empty;
                if (!_dataFinalUltimaExclusao.Equals(value))
                {
                    _dataFinalUltimaExclusao.Text = value;
                    PropertyHasChanged("DataFinalUltimaExclusaoString");
                }
            }
        }

        public String HoraInicialUltimaExclusao
        {
            get { return _horaInicialUltimaExclusao; }
            set
            {
                // Normalised like NomeComputador. After trimming, an empty result is what
                // AddInsertParameters and AddUpdateParameters send as DBNull.
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!_horaInicialUltimaExclusao.Equals(value))
                {
                    _horaInicialUltimaExclusao = value;
                    PropertyHasChanged("HoraInicialUltimaExclusao");
                }
            }
        }

        public String HoraFinalUltimaExclusao
        {
            get { return _horaFinalUltimaExclusao; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!_horaFinalUltimaExclusao.Equals(value))
                {
                    _horaFinalUltimaExclusao = value;
                    PropertyHasChanged("HoraFinalUltimaExclusao");
                }
            }
        }

        public String TempoGasto
        {
            get { return _tempoGasto; }
            set
            {
                // Trimmed like the other strings, but unlike the two hour fields an empty result
                // is sent to the database as an empty string, not as NULL.
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!_tempoGasto.Equals(value))
                {
                    _tempoGasto = value;
                    PropertyHasChanged("TempoGasto");
                }
            }
        }

        #endregion

        #region Métodos de identidade
        /// <summary>
        /// CSLA uses this value for object identity, so two instances with the same _id are treated
        /// as the same record.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion

        #region Regras de negócio e validação
        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // The required check is on the string form. The dependant-property link below is
            // bidirectional, so setting RegistroDataHora also re-runs this rule on
            // RegistroDataHoraString.
            ValidationRules.AddRule(CommonRules.StringRequired, "RegistroDataHoraString");
            ValidationRules.AddDependantProperty("RegistroDataHora", "RegistroDataHoraString", true);
            ValidationRules.AddRule(CommonRules.StringRequired, "NomeComputador");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeComputador", 255));
            // Hour fields are capped at 5 characters, so "12:30" passes and "12:30:00" breaks the
            // rule. TempoGasto below is capped at 8, which "12:30:00" just fits.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("HoraInicialUltimaExclusao", 5));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("HoraFinalUltimaExclusao", 5));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TempoGasto", 8));
        }

        protected override void AddBusinessRules()
        {
            // Called by CSLA when rules are set up for the type. Common rules run first, then the
            // custom set, which is empty.
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Autorização
        public static bool CanGetObject()
        {
            // Each Can method only reports whether the current ApplicationContext.User holds the
            // named role; nothing in this class calls them.
            return (ApplicationContext.User.IsInRole("RegistroExclusaoArquivoDeVideoGet"));
        }

        public static bool CanAddObject()
        {
            return (ApplicationContext.User.IsInRole("RegistroExclusaoArquivoDeVideoAdd"));
        }

        public static bool CanUpdateObject()
        {
            return (ApplicationContext.User.IsInRole("RegistroExclusaoArquivoDeVideoUpdate"));
        }

        public static bool CanDeleteObject()
        {
            return (ApplicationContext.User.IsInRole("RegistroExclusaoArquivoDeVideoDelete"));
        }
        #endregion

        #region Construtor
        /// <summary>
        /// Protected so instances come from New, Get or GetChild, which go through the DataPortal
        /// or mark state properly.
        /// </summary>
        protected RegistroExclusaoArquivosDeVideo() { /* Require use of factory methods */ }
        #endregion //Construtor

        #region Métodos de fábrica

        public static RegistroExclusaoArquivosDeVideo New()
        {
            // DataPortal.Create leads to DataPortal_Create, which leaves the field defaults in
            // place and checks the rules.
            return DataPortal.Create<RegistroExclusaoArquivosDeVideo>();
        }

        public static RegistroExclusaoArquivosDeVideo Get(Guid id)
        {
            // Wraps the id in Criteria so DataPortal routes the call to
            // DataPortal_Fetch(Criteria).
            return DataPortal.Fetch<RegistroExclusaoArquivosDeVideo>(new Criteria(id));
        }

        public static void Delete(Guid id)
        {
            // Deletes by id without loading the object. DataPortal routes this to
            // DataPortal_Delete(Criteria).
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// RunLocal keeps creation on the calling side, since it needs no database access.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }
        #endregion // Métodos de fábrica

        #region Data Access - Fetch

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
                    // A failed Open is wrapped with the connection in DatabaseConnectionException;
                    // the using block still disposes the connection.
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
                cm.CommandText = "SIVPP_RegistroExclusaoArquivoDeVideo_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData returns false, the object keeps its constructor defaults,
                    // rules are checked so the broken rules reflect that, and FetchObject is
                    // skipped.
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
                _id = dr.GetGuid("Id");
                // Each date keeps the EmptyIsMin setting of the current field, so a NULL column
                // yields an empty date that behaves the same as a fresh one. Values are read as
                // local time.
                _registroDataHora = dr.GetSmartDate("RegistroDataHora", _registroDataHora.EmptyIsMin, DateTimeKind.Local);
                _empresaId = dr.GetGuid("EmpresaId");
                _usuarioId = dr.GetGuid("UsuarioId");
                _nomeComputador = dr.GetString("NomeComputador");
                _todosVideosExcluidos = dr.GetBoolean("TodosVideosExcluidos");
                _excluirSomenteVideosCopiados = dr.GetBoolean("ExcluirSomenteVideosCopiados");
                _dataInicialUltimaExclusao = dr.GetSmartDate("DataInicialUltimaExclusao", _dataInicialUltimaExclusao.EmptyIsMin, DateTimeKind.Local);
                _dataFinalUltimaExclusao = dr.GetSmartDate("DataFinalUltimaExclusao", _dataFinalUltimaExclusao.EmptyIsMin, DateTimeKind.Local);
                _horaInicialUltimaExclusao = dr.GetString("HoraInicialUltimaExclusao");
                _horaFinalUltimaExclusao = dr.GetString("HoraFinalUltimaExclusao");
                _tempoGasto = dr.GetString("TempoGasto");
            }
            catch (Exception ex)
            {
                // Any read or cast failure on a column is wrapped in DataReaderException, and
                // CheckRules below is then not reached.
                throw new DataReaderException(ex);
            }
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Called after FetchObject with the same reader, but it reads nothing.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion // Data Access - Fetch

        #region Data Access - Insert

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
                // Insert then children, on the same open connection; UpdateChildren is empty.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_RegistroExclusaoArquivoDeVideo_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so a failed insert never returns normally.
                    CheckDataBaseRules(ex);
                }
            }           
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            // DBValue sends DBNull for an empty SmartDate and the date otherwise.
            cm.Parameters.AddWithValue("@RegistroDataHora", _registroDataHora.DBValue);
            cm.Parameters.AddWithValue("@EmpresaId", _empresaId);
            cm.Parameters.AddWithValue("@UsuarioId", _usuarioId);
            cm.Parameters.AddWithValue("@NomeComputador", _nomeComputador);
            cm.Parameters.AddWithValue("@TodosVideosExcluidos", _todosVideosExcluidos);
            cm.Parameters.AddWithValue("@ExcluirSomenteVideosCopiados", _excluirSomenteVideosCopiados);
            cm.Parameters.AddWithValue("@DataInicialUltimaExclusao", _dataInicialUltimaExclusao.DBValue);
            cm.Parameters.AddWithValue("@DataFinalUltimaExclusao", _dataFinalUltimaExclusao.DBValue);
            // An empty hour is sent as a typed VarChar(max) NULL. AddWithValue with DBNull would
            // give no type information, so the type is set here.
            if (_horaInicialUltimaExclusao.Length > 0)
                cm.Parameters.AddWithValue("@HoraInicialUltimaExclusao", _horaInicialUltimaExclusao);
            else
                cm.Parameters.Add("@HoraInicialUltimaExclusao", SqlDbType.VarChar, -1).Value = DBNull.Value;
            if (_horaFinalUltimaExclusao.Length > 0)
                cm.Parameters.AddWithValue("@HoraFinalUltimaExclusao", _horaFinalUltimaExclusao);
            else
                cm.Parameters.Add("@HoraFinalUltimaExclusao", SqlDbType.VarChar, -1).Value = DBNull.Value;
            cm.Parameters.AddWithValue("@TempoGasto", _tempoGasto);
        }
        #endregion // Data Access - Insert

        #region Data Access - Update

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
                // The update procedure runs only when something changed, but UpdateChildren is
                // called either way.
                if (IsDirty)
                    ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_RegistroExclusaoArquivoDeVideo_Update";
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
        /// Sends the same parameters, in the same order and with the same NULL handling, as
        /// AddInsertParameters. A change to one list needs the same change in the other.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@RegistroDataHora", _registroDataHora.DBValue);
            cm.Parameters.AddWithValue("@EmpresaId", _empresaId);
            cm.Parameters.AddWithValue("@UsuarioId", _usuarioId);
            cm.Parameters.AddWithValue("@NomeComputador", _nomeComputador);
            cm.Parameters.AddWithValue("@TodosVideosExcluidos", _todosVideosExcluidos);
            cm.Parameters.AddWithValue("@ExcluirSomenteVideosCopiados", _excluirSomenteVideosCopiados);
            cm.Parameters.AddWithValue("@DataInicialUltimaExclusao", _dataInicialUltimaExclusao.DBValue);
            cm.Parameters.AddWithValue("@DataFinalUltimaExclusao", _dataFinalUltimaExclusao.DBValue);
            if (_horaInicialUltimaExclusao.Length > 0)
                cm.Parameters.AddWithValue("@HoraInicialUltimaExclusao", _horaInicialUltimaExclusao);
            else
                cm.Parameters.Add("@HoraInicialUltimaExclusao", SqlDbType.VarChar, -1).Value = DBNull.Value;
            if (_horaFinalUltimaExclusao.Length > 0)
                cm.Parameters.AddWithValue("@HoraFinalUltimaExclusao", _horaFinalUltimaExclusao);
            else
                cm.Parameters.Add("@HoraFinalUltimaExclusao", SqlDbType.VarChar, -1).Value = DBNull.Value;
            cm.Parameters.AddWithValue("@TempoGasto", _tempoGasto);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }
        #endregion // Data Access - Update

        #region Data Access - Delete

        protected override void DataPortal_DeleteSelf()
        {
            // Used when a loaded object is marked for deletion and saved; it deletes by the
            // object's own id through the same path as the static Delete.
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
                cm.CommandText = "SIVPP_RegistroExclusaoArquivoDeVideo_Delete";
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
        #endregion // Data Access - Delete

        #region Data Access - Child

        /// <summary>
        /// Builds an instance straight from a reader row that the caller has already positioned.
        /// MarkOld flags it as existing and clean, so a later save runs the update rather than the
        /// insert.
        /// </summary>
        internal static RegistroExclusaoArquivosDeVideo GetChild(SafeDataReader dr)
        {
            RegistroExclusaoArquivosDeVideo item = new RegistroExclusaoArquivosDeVideo();
            item.FetchObject(dr);
            item.MarkOld();
            return item;
        }

        /// <summary>
        /// Runs a delete only for an object that is both dirty and already stored. A clean object
        /// or one never saved returns without touching the database. After deleting it is marked
        /// new, so a later save would insert it again.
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
        #endregion // Data Access - Child

        public override RegistroExclusaoArquivosDeVideo Save()
        {
            // Only forwards to the CSLA Save; TrySave is the wrapper that checks validity first.
            return base.Save();
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server uses error number 50000 for RAISERROR given a message string, so messages
            // raised that way by the procedures reach the caller as DatabaseValidationException.
            // Any other SqlException is rethrown.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            throw ex;
        }

        #region Criteria

        [Serializable()]
        protected class Criteria
        {
            public Guid Id;
            public Criteria(Guid id)
            {
                Id = id;
            }
        }
        #endregion // Criteria

		#region Métodos Try

		/// <summary>
		/// An empty Mensagem means success. On an exception, ExceptionHandlerBlock fills msg and
		/// businessObject stays null. If verificarHasData is set and HasData is false, a not-found
		/// message with the type name is returned, but businessObject still holds the loaded
		/// instance.
		/// </summary>
		public static Mensagem TryGet(Guid id, out RegistroExclusaoArquivosDeVideo businessObject, bool verificarHasData)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = Get(id);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
				return msg;
			}
			if (verificarHasData && !businessObject.HasData)
			{
				msg = new Mensagem(String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
				return msg;
			}
			return msg;
		}

		public static Mensagem TryGet(Guid id, out RegistroExclusaoArquivosDeVideo businessObject)
		{
			// Defaults to checking HasData, so a missing record is reported as not found.
			return TryGet(id, out businessObject, true);
		}

        public static Mensagem TryNew(out RegistroExclusaoArquivosDeVideo businessObject)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = New();
			}
			catch (Exception ex)
			{
				// On failure businessObject stays null and msg carries the handled error.
				ExceptionHandlerBlock.CatchNewBlock(ex, ref msg);
			}
			return msg;
		}

		public static Mensagem TryDelete(Guid id)
		{
			Mensagem msg = new Mensagem();
			try
			{
				Delete(id);
			}
			catch (Exception ex)
			{
				// Failures of the delete, including a DatabaseValidationException, are turned into
				// msg rather than thrown.
				ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
			}
			return msg;
		}

		public static Mensagem TrySave(ref RegistroExclusaoArquivosDeVideo businessObject)
		{
			Mensagem msg = new Mensagem();
			try
			{
				// The null check sits inside try so it can be caught at once and turned into a
				// message that carries the stack trace.
				if (businessObject == null)
					throw new System.ArgumentNullException("businessObject");
			}
			catch (Exception ex)
			{
				msg = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
				return msg;
			}
			try
			{
				// Broken rules stop the save before any database call and are reported as text,
				// for example an empty NomeComputador or a TempoGasto longer than 8 characters.
				if (!businessObject.IsValid)
				{
					msg = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
					return msg;
				}
				// ApplyEdit commits any pending edit level before saving. Save returns the object
				// produced by the data portal, so the ref is replaced; if Save throws, the caller
				// keeps the previous reference and msg holds the error.
				businessObject.ApplyEdit();
				businessObject = businessObject.Save();
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchSaveBlock(ex, ref msg);
			}
			return msg;
		}
		#endregion //Métodos Try
    }
}
