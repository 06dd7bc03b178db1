/*
 * Loads, edits and saves a single version record: an application version string, an update
 * timestamp, a machine name, a Guid and a download link. It is a CSLA editable root object. The
 * static factories New, Get and Delete go through DataPortal, which calls DataPortal_Create,
 * DataPortal_Fetch or DataPortal_Delete. Save calls DataPortal_Insert, DataPortal_Update or
 * DataPortal_DeleteSelf. Each of these opens its own SqlConnection and runs one of the
 * SIVPP_Versoes_* stored procedures. Property setters normalise their input and call
 * PropertyHasChanged, which marks the object dirty and re-runs the rules registered in
 * AddCommonRules. The Try* wrappers turn exceptions into a Mensagem instead of throwing.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using Otimiza;
using OtimizaCoreSF;
using OtimizaCsla;
using Csla;
using Csla.Data;
using Csla.Validation;
using Csla.Core;

namespace SIVPP.Library.Versoes
{
    /// <summary>
    /// Versao (editable root object).<br />
    /// This is a generated base class of <see cref="Versao"/> business object.
    /// </summary>
    [Serializable]
    public class Versao : BusinessBase<Versao>
    {

        #region Business Properties and Methods

        #region Properties

        // Fields holding the variable values
        private int _id;

        /// <summary>
        /// Gets the Id.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            // Read-only to callers; the value is set only by FetchObject or from the @NewId output
            // parameter after an insert.
            get { return _id; }
        }

        /// <summary>
        /// Starts as an empty string rather than null, so the Equals call in the setter always has
        /// a non-null receiver.
        /// </summary>
        private string _versaoAplicacao = string.Empty;

        /// <summary>
        /// Gets and sets the VersaoAplicacao value.
        /// </summary>
        public string VersaoAplicacao
        {
            get { return _versaoAplicacao; }
            set
            {
                // Null is stored as an empty string and the value is trimmed, so " 1.2 " and "1.2"
                // count as the same value and do not mark the object dirty.
                if (value == null) value = string.Empty;
                value = value.Trim();

                // The field is assigned and a change is raised only when the normalised value
                // differs, which keeps IsDirty false for no-op assignments.
                if (!_versaoAplicacao.Equals(value))
                {
                    _versaoAplicacao = value;
                    // In CSLA, PropertyHasChanged marks the object dirty, checks the rules for
                    // this property name and raises PropertyChanged.
                    PropertyHasChanged("VersaoAplicacao");
                }
            }
        }

        /// <summary>
        /// New objects start with the time returned by InternalDateTime.Now rather than an empty
        /// date, so the required rule on AtualizadoDataHoraString passes from creation.
        /// </summary>
        private SmartDate _atualizadoDataHora = new SmartDate(InternalDateTime.Now);

        /// <summary>
        /// Gets and sets the AtualizadoDataHora value.
        /// </summary>
        public DateTime AtualizadoDataHora
        {
            get { return _atualizadoDataHora.Date; }
            set
            {
                // Compares the full DateTime value, so a change of only the time of day still
                // counts as a change.
                if (!_atualizadoDataHora.Date.Equals(value))
                {
                    // SmartDate is a struct, so the whole field is replaced with a new value built
                    // from the DateTime.
                    _atualizadoDataHora = new SmartDate(value);
                    PropertyHasChanged("AtualizadoDataHora");
                }
            }
        }

        /// <summary>
        /// Gets and sets the AtualizadoDataHora value.
        /// </summary>
        public string AtualizadoDataHoraString
        {
            // Text view of the same SmartDate field that backs AtualizadoDataHora, so writing
            // through either property changes what both return.
            get { return _atualizadoDataHora.Text; }
            set
            {
                if (value == null) value = string.Empty;

                // Compares the stored date with the incoming text, so assigning the text already
                // shown does not mark the object dirty.
                if (!_atualizadoDataHora.Equals((object)value))
                {
                    // Setting Text makes SmartDate parse the string into its date, which
                    // AtualizadoDataHora then returns.
                    _atualizadoDataHora.Text = value;
                    PropertyHasChanged("AtualizadoDataHoraString");
                }
            }
        }

        private string _atualizadoNomeMaquina = string.Empty;

        /// <summary>
        /// Gets and sets the AtualizadoNomeMaquina value.
        /// </summary>
        public string AtualizadoNomeMaquina
        {
            get { return _atualizadoNomeMaquina; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_atualizadoNomeMaquina.Equals(value))
                {
                    _atualizadoNomeMaquina = value;
                    PropertyHasChanged("AtualizadoNomeMaquina");
                }
            }
        }

        /// <summary>
        /// Defaults to Guid.Empty, and no rule in AddCommonRules checks this property, so an empty
        /// Guid passes validation and is sent to the procedures as is.
        /// </summary>
        private Guid _sivpp_PrincipalEmpresaId = Guid.Empty;

        /// <summary>
        /// Gets and sets the SIVPP_PrincipalEmpresaId value.
        /// </summary>
        public Guid SIVPP_PrincipalEmpresaId
        {
            get { return _sivpp_PrincipalEmpresaId; }
            set
            {
                if (!_sivpp_PrincipalEmpresaId.Equals(value))
                {
                    _sivpp_PrincipalEmpresaId = value;
                    PropertyHasChanged("SIVPP_PrincipalEmpresaId");
                }
            }
        }

        private string _linkDownloadAplicacao = string.Empty;

        /// <summary>
        /// Gets and sets the LinkDownloadAplicacao value.
        /// </summary>
        public string LinkDownloadAplicacao
        {
            get { return _linkDownloadAplicacao; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_linkDownloadAplicacao.Equals(value))
                {
                    _linkDownloadAplicacao = value;
                    PropertyHasChanged("LinkDownloadAplicacao");
                }
            }
        }


        /// <summary>
        /// Returns the primary key.
        /// </summary>
        protected override object GetIdValue()
        {
            // CSLA uses this value as the object's identity when comparing and hashing business
            // objects.
            return _id;
        }


        #endregion

        #region Validation Rules

        // Add custom rules for the target object
        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Registers the declarative rules; a rule broken here makes IsValid false, and TrySave
        /// then refuses to save.
        /// </summary>
        private void AddCommonRules()
        {
            // VersaoAplicacao

            ValidationRules.AddRule(CommonRules.StringRequired, "VersaoAplicacao");
            // Rejects values longer than 15 characters. For example, "1.2.3.4567" (10 characters)
            // passes.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("VersaoAplicacao", 15));

            // AtualizadoDataHora

            ValidationRules.AddRule(CommonRules.StringRequired, "AtualizadoDataHoraString");
            // The true argument makes the link two-way: a change to either date property re-runs
            // the rules of the other, so the required rule on the string view also runs when the
            // DateTime is set.
            ValidationRules.AddDependantProperty("AtualizadoDataHora", "AtualizadoDataHoraString", true);

            // AtualizadoNomeMaquina

            ValidationRules.AddRule(CommonRules.StringRequired, "AtualizadoNomeMaquina");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("AtualizadoNomeMaquina", 255));

            // LinkDownloadAplicacao

            ValidationRules.AddRule(CommonRules.StringRequired, "LinkDownloadAplicacao");
            // The download link is required and limited to 255 characters, the same limit as the
            // machine name.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("LinkDownloadAplicacao", 255));
        }

        protected override void AddBusinessRules()
        {
            // Common rules are added before custom rules, so both sets are checked by every
            // CheckRules call.
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        /// <summary>
        /// Factory method. Loads a <see cref="Versao"/> object from the database.
        /// </summary>
        /// <param name="id">Value of the primary key.</param>
        /// <returns>A reference to the fetched <see cref="Versao"/> object.</returns>
        public static Versao Get(int id)
        {
            // DataPortal.Fetch calls DataPortal_Fetch with this Criteria; the object is created by
            // the data portal, not by the caller.
            return DataPortal.Fetch<Versao>(new Criteria(id));
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Versao"/> class.
        /// </summary>
        /// <remarks> Do not use to create a Versao. Use DataPortal.Create() instead.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected Versao()
        {
            /* Prevent direct creation */
        }

        #endregion

        #region Data Access - Create

        /// <summary>
        /// Factory method. Creates a new <see cref="Versao"/> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="Versao"/> object.</returns>
        public static Versao New()
        {
            // DataPortal.Create calls DataPortal_Create, which is marked RunLocal and so runs in
            // the caller's process.
            return DataPortal.Create<Versao>();
        }

        /// <summary>
        /// Factory method. Deletes a <see cref="Versao"/> object, based on given parameters.
        /// </summary>
        /// <param name="id">The Id of the object to delete.</param>
        public static void Delete(int id)
        {
            // Deletes by key through DataPortal_Delete without first loading the object.
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Creates a new <see cref="Versao"/> object.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            // Checks the rules right away so a new object reports its broken rules. For example,
            // an empty VersaoAplicacao makes IsValid false until it is filled.
            ValidationRules.CheckRules();
        }

        #endregion

        #region Data Access - Fetch

        /// <summary>
        /// Loads a <see cref="Versao"/> object from the database, based on given criteria.
        /// </summary>
        /// <param name="criteria">The Id parameter of the Versao to fetch.</param>
        private void DataPortal_Fetch(Criteria criteria)
        {
            // The connection lives only for this fetch and is disposed when the using block ends,
            // including when an exception is thrown.
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failure to open is wrapped in DatabaseConnectionException together with
                    // the connection, instead of surfacing the raw exception.
                    throw new DatabaseConnectionException(cn, ex);
                }

                // The fetch runs while the connection is still open, inside the using block.
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Versoes_Get";
                // The key travels as a typed parameter of the stored procedure.
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData reports no row, the fields keep their defaults and only the
                    // rules run, so Get returns an object whose Id is 0 instead of throwing.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }

                    // Scalar fields are loaded first, then FetchChildren runs on the same reader.
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Value properties
                _id = dr.GetInt32("Id");
                // CSLA's SafeDataReader returns an empty string for a NULL column, so the string
                // fields never hold null after a fetch.
                _versaoAplicacao = dr.GetString("VersaoAplicacao");
                // Passes the current field's EmptyIsMin setting so the loaded SmartDate keeps the
                // same empty-value behaviour, and reads the value as local time.
                _atualizadoDataHora = dr.GetSmartDate("AtualizadoDataHora", _atualizadoDataHora.EmptyIsMin, DateTimeKind.Local);
                _atualizadoNomeMaquina = dr.GetString("AtualizadoNomeMaquina");
                _sivpp_PrincipalEmpresaId = dr.GetGuid("SIVPP_PrincipalEmpresaId");
                _linkDownloadAplicacao = dr.GetString("LinkDownloadAplicacao");
            }
            catch (Exception ex)
            {
                // Any read or conversion error, such as a missing column, is wrapped in
                // DataReaderException.
                throw new DataReaderException(ex);
            }
            // Rules are re-checked after loading so IsValid reflects the stored values, which may
            // break rules added later, such as a longer VersaoAplicacao.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }


        #endregion

        #region Data Access - Insert

        /// <summary>
        /// Inserts a new <see cref="Versao"/> object in the database.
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

                // The insert runs first so _id holds the new key before UpdateChildren uses the
                // same open connection.
                ExecuteInsert(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                // The key is produced by the stored procedure and comes back through @NewId.
                cm.CommandText = "SIVPP_Versoes_Add";
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on every path, so the @NewId read below runs only
                    // after ExecuteNonQuery succeeds.
                    CheckDataBaseRules(ex);
                }

                // Takes the key filled in by the procedure's output parameter; from here on the
                // object is addressed by this Id.
                _id = (int)cm.Parameters["@NewId"].Value;
                
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            // Primary Key Parameter
            // No primary key parameter to add

            // Other parameters
            cm.Parameters.AddWithValue("@VersaoAplicacao", _versaoAplicacao);
            // DBValue turns an empty SmartDate into DBNull, so the column gets NULL rather than a
            // minimum date.
            cm.Parameters.AddWithValue("@AtualizadoDataHora", _atualizadoDataHora.DBValue);
            cm.Parameters.AddWithValue("@AtualizadoNomeMaquina", _atualizadoNomeMaquina);
            cm.Parameters.AddWithValue("@SIVPP_PrincipalEmpresaId", _sivpp_PrincipalEmpresaId);
            cm.Parameters.AddWithValue("@LinkDownloadAplicacao", _linkDownloadAplicacao);

            // Declared as an output parameter so the procedure can return the generated Id, which
            // ExecuteInsert reads after execution.
            cm.Parameters.Add("@NewId", SqlDbType.Int).Direction = ParameterDirection.Output;
        }

        #endregion
        #region Data Access - Update
        /// <summary>
        /// Updates in the database all changes made to the <see cref="Versao"/> object.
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
                
                // if we're not dirty then don't update the database
                if (IsDirty)
                {
                    // Only the UPDATE call is skipped for a clean object; UpdateChildren still
                    // runs either way.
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
                cm.CommandText = "SIVPP_Versoes_Update";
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
            // Primary key parameter
            cm.Parameters.AddWithValue("@Id", _id);

            // Other parameters
            cm.Parameters.AddWithValue("@VersaoAplicacao", _versaoAplicacao);
            cm.Parameters.AddWithValue("@AtualizadoDataHora", _atualizadoDataHora.DBValue);
            cm.Parameters.AddWithValue("@AtualizadoNomeMaquina", _atualizadoNomeMaquina);
            cm.Parameters.AddWithValue("@SIVPP_PrincipalEmpresaId", _sivpp_PrincipalEmpresaId);
            cm.Parameters.AddWithValue("@LinkDownloadAplicacao", _linkDownloadAplicacao);
        }

        #endregion
        #region Children Updates

        private void UpdateChildren(SqlConnection cn)
        {
        }

        #endregion

        #region Data Access - Delete

        /// <summary>
        /// Deletes the <see cref="Versao"/> object from database.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Save calls this for an object marked deleted; it reuses the by-key delete path with
            // the object's own Id.
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Deletes the <see cref="Versao"/> object from database based on given criteria.
        /// </summary>
        /// <param name="criteria">The delete criteria.</param>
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
                cm.CommandText = "SIVPP_Versoes_Delete";
                // Deletes by the Id carried in the criteria, the same way for Delete(id),
                // DeleteSelf and DeleteChild.
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // A SqlException raised by the delete procedure goes through the same
                    // conversion as in insert and update.
                    CheckDataBaseRules(ex);
                }
            }
        }

        #endregion

        #region Factory Methods
        internal static Versao NewChild()
        {
            // Goes through DataPortal.Create like New, so a child also starts with its rules
            // already checked.
            return Versao.New();
        }

        internal static Versao GetChild(SafeDataReader dr)
        {
            // Built directly with the protected constructor, bypassing the data portal, and loaded
            // from the parent's current reader row.
            Versao obj = new Versao();
            obj.FetchObject(dr);
            // MarkOld sets IsNew and IsDirty to false, so the loaded child is treated as an
            // unchanged existing row.
            obj.MarkOld();
            return obj;
        }
        internal void InsertChild(SqlConnection cn)
        {
            ExecuteInsert(cn);
            // After the insert the object is marked old and clean, so a later UpdateChild uses the
            // key just read from @NewId.
            MarkOld();
        }

        internal void UpdateChild(SqlConnection cn)
        {
            ExecuteUpdate(cn);
            MarkOld();
        }

        internal void DeleteChild(SqlConnection cn)
        {
            // Returns without deleting when the object is not dirty.
            if (!IsDirty) return;

            // A new object has no row in the database, so there is nothing to delete.
            if (IsNew) return;

            ExecuteDelete(cn, new Criteria(_id));
            // After the row is removed the object is marked new, so saving it again would insert
            // it instead of updating it.
            MarkNew();
        }


        #endregion

        #region Exception Handlers

        public override Versao Save()
        {
            // Returns the instance produced by base.Save; callers must keep using the returned
            // reference, as TrySave does.
            return base.Save();
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server reports error number 50000 for messages raised with ad hoc text, as a
            // stored procedure does with RAISERROR. Those become DatabaseValidationException
            // carrying the procedure's message.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            else
            {
                // Every other SqlException is rethrown, so this method never returns normally.
                throw ex;
            }
        }

        #endregion

        #region Static Exception Handlers
        public static Mensagem TryGet(int id, out Versao businessObject)
        {
            Mensagem retorna = new Mensagem();
            // The out value stays null when Get throws; the handler records the error in retorna.
            businessObject = null;

            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref retorna);
            }

            return retorna;
        }

        public static Mensagem TryNew(out Versao businessObject)
        {
            Mensagem retorna = new Mensagem();
            // The out value stays null when creation fails.
            businessObject = null;

            try
            {
                businessObject = Versao.New();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref retorna);
            }

            return retorna;
        }

        public static Mensagem TryDelete(int id)
        {
            Mensagem retorna = new Mensagem();

            try
            {
                Versao.Delete(id);
            }
            catch (Exception ex)
            {
                // Errors from Delete, including DatabaseValidationException raised by
                // CheckDataBaseRules, become a Mensagem instead of propagating.
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref retorna);
            }

            return retorna;
        }

        public static Mensagem TrySave(ref Versao businessObject)
        {
            Mensagem retorna = new Mensagem();

            try
            {
                // Throws and immediately catches so the stack trace can be formatted into the
                // returned message.
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                retorna = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return retorna;
            }

            try
            {
                // An invalid object is never sent to the database; the message lists the broken
                // rules through BrokenRulesCollection.
                if (!businessObject.IsValid)
                {
                    retorna = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return retorna;
                }

                // ApplyEdit commits any edit level left open by BeginEdit before the object is
                // saved.
                businessObject.ApplyEdit();
                // Save returns a new instance, which is written back through the ref parameter so
                // the caller holds the saved object with its new Id.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref retorna);
            }

            return retorna;
        }

        #endregion

        #region Nested Class
        /// <summary>
        /// Serializable so the data portal can carry the criteria to wherever the DataPortal_*
        /// methods run.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public int Id;

            public Criteria(int id)
            {
                this.Id = id;
            }
        }
        #endregion
    }
}
