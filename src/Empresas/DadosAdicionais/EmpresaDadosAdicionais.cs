/*
 * Keeps one organizational unit's additional equipment data as an editable CSLA business object
 * keyed by the unit id. That data is explosimeter, oximeter and gas detector texts with their last
 * calibration dates, a boiler text, and the last communication id and time. The static New, Get
 * and Delete factories go through the CSLA DataPortal, which calls the matching DataPortal_
 * method, and each of those opens its own SqlConnection and runs one stored procedure. Property
 * setters call PropertyHasChanged, which marks the object dirty and reruns the length and date
 * rules registered in AddBusinessRules. The Try* wrappers turn exceptions into a Mensagem result,
 * and GetChild and DeleteChild let a parent load or remove the object over its own reader or
 * connection.
 */
using System;
using System.Linq;
using System.Text;
using SIVPP.Library.Empresas.DadosAdicionais;
using Otimiza;
using OtimizaCoreSF;
using OtimizaCsla;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.ComponentModel;
using Csla.Validation;

namespace SIVPP.Library.Empresas.DadosAdicionais
{
    [Serializable]
    public class EmpresaDadosAdicionais : PrincipalLibrary.Historicos.HistoricoBusinessBase<EmpresaDadosAdicionais>
    {
        #region Criteria

        /// <summary>
        /// Carries the unit id from the factories through the DataPortal to DataPortal_Create,
        /// DataPortal_Fetch and DataPortal_Delete. It is serializable so it can cross the data
        /// portal.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            public Guid UnidadeOrganizacionalId;

            public Criteria(Guid unidadeOrganizacionalId)
            {
                UnidadeOrganizacionalId = unidadeOrganizacionalId;
            }
        }
        #endregion

        #region Business Methods

        /// <summary>
        /// Starts as a fresh random Guid. DataPortal_Create replaces it with the criteria id and
        /// FetchObject with the stored value. The property has no setter, so those are the only
        /// paths that change it.
        /// </summary>
        private Guid _unidadeOrganizacionalId = Guid.NewGuid();
        /// <summary>
        /// The arguments mark this as the primary key but not an identity column for data-binding
        /// tools.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid UnidadeOrganizacionalId
        {
            get { return _unidadeOrganizacionalId; }
        }

        private string _explosimetro = string.Empty;
        /// <summary>
        /// Null becomes empty and whitespace is trimmed before comparing. So assigning "  X " while
        /// the field holds "X" is not a change and leaves the object clean, and the 100-character
        /// rule is checked on the trimmed text.
        /// </summary>
        public string Explosimetro
        {
            get { return _explosimetro; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_explosimetro.Equals(value))
                {
                    _explosimetro = value;
                    PropertyHasChanged("Explosimetro");
                }
            }
        }

        /// <summary>
        /// A new object starts with the InternalDateTime.Now value taken at construction, so it
        /// shows that moment as the last calibration until edited.
        /// </summary>
        private SmartDate _explosimetroUltimaCalibracao = new SmartDate(InternalDateTime.Now);
        /// <summary>
        /// Exposes the date as a DateTime. ExplosimetroUltimaCalibracaoString edits the same
        /// SmartDate as text, and the dependency in AddCommonRules reruns rules for both names
        /// whichever one is set.
        /// </summary>
        public DateTime ExplosimetroUltimaCalibracao
        {
            get { return _explosimetroUltimaCalibracao.Date; }
            set
            {
                if (!_explosimetroUltimaCalibracao.Date.Equals(value))
                {
                    _explosimetroUltimaCalibracao = new SmartDate(value);
                    PropertyHasChanged("ExplosimetroUltimaCalibracao");
                }
            }
        }

        /// <summary>
        /// Text view of the SmartDate behind ExplosimetroUltimaCalibracao. The setter assigns Text
        /// on the field itself, so the DateTime property sees the parsed result. Null is turned
        /// into empty text before the comparison.
        /// </summary>
        [NotNotifyPropertyChange()]
        public string ExplosimetroUltimaCalibracaoString
        {
            get { return _explosimetroUltimaCalibracao.Text; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_explosimetroUltimaCalibracao.Equals(value))
                {
                    _explosimetroUltimaCalibracao.Text = value;
                    PropertyHasChanged("ExplosimetroUltimaCalibracaoString");
                }
            }
        }

        private string _oximetro = string.Empty;
        /// <summary>
        /// Same null-to-empty and trim handling as Explosimetro, with the same 100-character limit.
        /// </summary>
        public string Oximetro
        {
            get { return _oximetro; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_oximetro.Equals(value))
                {
                    _oximetro = value;
                    PropertyHasChanged("Oximetro");
                }
            }
        }

        private SmartDate _oximetroUltimaCalibracao = new SmartDate(InternalDateTime.Now);
        public DateTime OximetroUltimaCalibracao
        {
            get { return _oximetroUltimaCalibracao.Date; }
            set
            {
                if (!_oximetroUltimaCalibracao.Date.Equals(value))
                {
                    _oximetroUltimaCalibracao = new SmartDate(value);
                    PropertyHasChanged("OximetroUltimaCalibracao");
                }
            }
        }

        /// <summary>
        /// Text twin of OximetroUltimaCalibracao; it parses into the same SmartDate field.
        /// </summary>
        [NotNotifyPropertyChange()]
        public string OximetroUltimaCalibracaoString
        {
            get { return _oximetroUltimaCalibracao.Text; }
            set
            {
                if (value == null) value = string.Empty;

                if (!_oximetroUltimaCalibracao.Equals(value))
                {
                    _oximetroUltimaCalibracao.Text = value;
                    PropertyHasChanged("OximetroUltimaCalibracaoString");
                }
            }
        }

        private string _detectorGases = string.Empty;
        /// <summary>
        /// Same null-to-empty and trim handling as Explosimetro, with the same 100-character limit.
        /// </summary>
        public string DetectorGases
        {
            get { return _detectorGases; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_detectorGases.Equals(value))
                {
                    _detectorGases = value;
                    PropertyHasChanged("DetectorGases");
                }
            }
        }

        private SmartDate _detectorGasesUltimaCalibracao = new SmartDate(InternalDateTime.Now);
        public DateTime DetectorGasesUltimaCalibracao
        {
            get { return _detectorGasesUltimaCalibracao.Date; }
            set
            {
                if (!_detectorGasesUltimaCalibracao.Date.Equals(value))
                {
                    _detectorGasesUltimaCalibracao = new SmartDate(value);
                    PropertyHasChanged("DetectorGasesUltimaCalibracao");
                }
            }
        }

        /// <summary>
        /// Text twin of DetectorGasesUltimaCalibracao; it parses into the same SmartDate field.
        /// </summary>
        [NotNotifyPropertyChange()]
        public string DetectorGasesUltimaCalibracaoString
        {
            get { return _detectorGasesUltimaCalibracao.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_detectorGasesUltimaCalibracao.Equals(value))
                {
                    _detectorGasesUltimaCalibracao.Text = value;
                    PropertyHasChanged("DetectorGasesUltimaCalibracaoString");
                }
            }
        }

        private string _caldeira = string.Empty;
        /// <summary>
        /// Same null-to-empty and trim handling as Explosimetro, with the same 100-character limit.
        /// </summary>
        public string Caldeira
        {
            get { return _caldeira; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_caldeira.Equals(value))
                {
                    _caldeira = value;
                    PropertyHasChanged("Caldeira");
                }
            }
        }

        private Guid _ultimaComunicacaoId = Guid.Empty;
        [NotNotifyPropertyChange()]
        public Guid UltimaComunicacaoId
        {
            get { return _ultimaComunicacaoId; }
            set
            {
                // The equality check keeps a repeated assignment of the same Guid from marking the
                // object dirty.
                if (!_ultimaComunicacaoId.Equals(value))
                {
                    _ultimaComunicacaoId = value;
                    PropertyHasChanged("UltimaComunicacaoId");
                }
            }
        }

        /// <summary>
        /// Unlike the calibration dates, this starts at DateTime.MinValue rather than the current
        /// time.
        /// </summary>
        private SmartDate _ultimaComunicacaoDataHora = new SmartDate(DateTime.MinValue);
        [NotNotifyPropertyChange()]
        public DateTime UltimaComunicacaoDataHora
        {
            get { return _ultimaComunicacaoDataHora.Date; }
            set
            {
                if (!_ultimaComunicacaoDataHora.Date.Equals(value))
                {
                    // Assigns Date on the existing SmartDate instead of building a new one, so the
                    // field keeps its empty-date setting.
                    _ultimaComunicacaoDataHora.Date = value ;
                    PropertyHasChanged("UltimaComunicacaoDataHora");
                }
            }
        }

        /// <summary>
        /// Returns the value identifying this object.
        /// </summary>
        protected override object GetIdValue()
        {
            // CSLA uses this value for object identity and equality, so two instances for the same
            // unit id compare equal.
            return _unidadeOrganizacionalId;
        }

        /// <summary>
        /// Empty. AddBusinessRules calls it after AddCommonRules.
        /// </summary>
        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Caps each of the four text fields at 100 characters; a 101-character Caldeira, for
        /// example, breaks the rule and makes IsValid false, which TrySave reports instead of
        /// saving. The dependency calls with true link each DateTime calibration property to its
        /// String twin in both directions, so rules are rechecked for both names when either is
        /// edited.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Explosimetro", 100));

            ValidationRules.AddDependantProperty("ExplosimetroUltimaCalibracao", "ExplosimetroUltimaCalibracaoString", true);

            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Oximetro", 100));

            ValidationRules.AddDependantProperty("OximetroUltimaCalibracao", "OximetroUltimaCalibracaoString", true);

            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DetectorGases", 100));

            ValidationRules.AddDependantProperty("DetectorGasesUltimaCalibracao", "DetectorGasesUltimaCalibracaoString", true);

            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Caldeira", 100));

        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Protected so callers go through New, Get or GetChild; the DataPortal and GetChild
        /// construct instances through it.
        /// </summary>
        protected EmpresaDadosAdicionais()
        { }

        /// <summary>
        /// Factory method. Creates a new <see cref="EmpresaDadosAdicionais"/> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="EmpresaDadosAdicionais"/> object.</returns>
        public static EmpresaDadosAdicionais New(Guid unidadeOrganizacionalId)
        {
            // DataPortal.Create runs DataPortal_Create, which only copies the id, so every other
            // field keeps its initializer default.
            return DataPortal.Create<EmpresaDadosAdicionais>(new Criteria(unidadeOrganizacionalId));
        }

        /// <summary>
        /// Factory method. Loads a <see cref="EmpresaDadosAdicionais"/> object.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="EmpresaDadosAdicionais"/> object.</returns>
        public static EmpresaDadosAdicionais Get(Guid unidadeOrganizacionalId)
        {
            // DataPortal.Fetch runs DataPortal_Fetch. If ReadData returns false, the object comes
            // back with default values instead of raising an exception, which is why TryGet can
            // check HasData.
            return DataPortal.Fetch<EmpresaDadosAdicionais>(new Criteria(unidadeOrganizacionalId));
        }

        /// <summary>
        /// Factory method. Deletes a <see cref="EmpresaDadosAdicionais"/> object, based on given parameters.
        /// </summary>
        /// <param name="unidadeOrganizacionalId">The UnidadeOrganizacionalId parameter of the EmpresaDadosAdicionais to delete.</param>
        public static void Delete(Guid unidadeOrganizacionalId)
        {
            // Runs DataPortal_Delete with the id directly, without loading the object first.
            DataPortal.Delete(new Criteria(unidadeOrganizacionalId));
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Loads default values for the <see cref="EmpresaDadosAdicionais"/> object properties.
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(Criteria criteria)
        {
            // RunLocal keeps this on the client and no database call is made. Only the id is
            // copied from the criteria.
            _unidadeOrganizacionalId = criteria.UnidadeOrganizacionalId;
            // Checking rules right after creation makes IsValid and the broken rules reflect the
            // defaults straight away.
            ValidationRules.CheckRules();
        }
        private void DataPortal_Fetch(Criteria criteria)
        {
            // The connection is disposed when the using block ends. A failure to open is wrapped
            // in DatabaseConnectionException, and reader failures are wrapped later inside
            // FetchObject.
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
                cm.CommandText = "SIVPP_UnidadesOrganizacionais_DadosAdicionais_Get";
                cm.Parameters.AddWithValue("@UnidadeOrganizacionalId", criteria.UnidadeOrganizacionalId);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData returns false, rules are still checked so IsValid is current.
                    // FetchObject is skipped, so the fields keep their defaults, including the
                    // random initial id.
                    if (!ReadData(dr)) 
                    {
                        ValidationRules.CheckRules();
                        return;
                    }
                    // FetchObject reads columns by name, so their order in the procedure's result
                    // does not matter.
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // These fields are assigned directly rather than through the setters, so no dirty
                // marking or trimming happens during the load.
                _unidadeOrganizacionalId = dr.GetGuid("UnidadeOrganizacionalId");
                _explosimetro = dr.GetString("Explosimetro");
                // Passing the field's current EmptyIsMin keeps the empty-date convention the field
                // was created with when a null column is read.
                _explosimetroUltimaCalibracao = dr.GetSmartDate("ExplosimetroUltimaCalibracao", _explosimetroUltimaCalibracao.EmptyIsMin, System.DateTimeKind.Local); 
                _oximetro = dr.GetString("Oximetro");
                _oximetroUltimaCalibracao = dr.GetSmartDate("OximetroUltimaCalibracao", _oximetroUltimaCalibracao.EmptyIsMin, System.DateTimeKind.Local);
                _detectorGases = dr.GetString("DetectorGases");
                _detectorGasesUltimaCalibracao = dr.GetSmartDate("DetectorGasesUltimaCalibracao", _detectorGasesUltimaCalibracao.EmptyIsMin, System.DateTimeKind.Local);
                _caldeira = dr.GetString("Caldeira");
                _ultimaComunicacaoDataHora = dr.GetSmartDate("UltimaComunicacaoDataHora", _ultimaComunicacaoDataHora.EmptyIsMin, System.DateTimeKind.Local);
                _ultimaComunicacaoId = dr.GetGuid("UltimaComunicacaoId");
            }
            catch (Exception ex)
            {
                // Any read failure, such as a missing column, is wrapped in DataReaderException.
                throw new DataReaderException(ex);
            }
            // Rules are run once after loading because the direct field assignments above did not
            // trigger them.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Does nothing. ExecuteFetch calls it after FetchObject with the same reader.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Inserts a new <see cref="EmpresaDadosAdicionais"/> object in the database.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            // The insert and UpdateChildren share this one connection, which is disposed at the
            // end. No transaction is opened here.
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
                cm.CommandText = "SIVPP_UnidadesOrganizacionais_DadosAdicionais_Add";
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
            // Parameters are bound by name. SmartDate.DBValue sends DBNull for an empty date
            // instead of a date value.
            cm.Parameters.AddWithValue("@UnidadeOrganizacionalId", _unidadeOrganizacionalId);
            cm.Parameters.AddWithValue("@Explosimetro", _explosimetro);
            cm.Parameters.AddWithValue("@ExplosimetroUltimaCalibracao", _explosimetroUltimaCalibracao.DBValue);
            cm.Parameters.AddWithValue("@Oximetro", _oximetro);
            cm.Parameters.AddWithValue("@OximetroUltimaCalibracao", _oximetroUltimaCalibracao.DBValue);
            cm.Parameters.AddWithValue("@DetectorGases", _detectorGases);
            cm.Parameters.AddWithValue("@DetectorGasesUltimaCalibracao", _detectorGasesUltimaCalibracao.DBValue);
            cm.Parameters.AddWithValue("@Caldeira", _caldeira);
            cm.Parameters.AddWithValue("@UltimaComunicacaoDataHora", _ultimaComunicacaoDataHora.DBValue);
            cm.Parameters.AddWithValue("@UltimaComunicacaoId", _ultimaComunicacaoId);
        }

        /// <summary>
        /// Updates in the database all changes made to the <see cref="EmpresaDadosAdicionais"/> object.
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
                // Only a dirty object runs the update procedure. UpdateChildren runs either way.
                if (base.IsDirty)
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_UnidadesOrganizacionais_DadosAdicionais_Update";
                AddUpdateParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();

                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so a failed update never returns normally.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            // Same parameter set and DBValue handling as AddInsertParameters.
            cm.Parameters.AddWithValue("@UnidadeOrganizacionalId", _unidadeOrganizacionalId);
            cm.Parameters.AddWithValue("@Explosimetro", _explosimetro);
            cm.Parameters.AddWithValue("@ExplosimetroUltimaCalibracao", _explosimetroUltimaCalibracao.DBValue);
            cm.Parameters.AddWithValue("@Oximetro", _oximetro);
            cm.Parameters.AddWithValue("@OximetroUltimaCalibracao", _oximetroUltimaCalibracao.DBValue);
            cm.Parameters.AddWithValue("@DetectorGases", _detectorGases);
            cm.Parameters.AddWithValue("@DetectorGasesUltimaCalibracao", _detectorGasesUltimaCalibracao.DBValue);
            cm.Parameters.AddWithValue("@Caldeira", _caldeira);
            cm.Parameters.AddWithValue("@UltimaComunicacaoDataHora", _ultimaComunicacaoDataHora.DBValue);
            cm.Parameters.AddWithValue("@UltimaComunicacaoId", _ultimaComunicacaoId);
        }

        /// <summary>
        /// Does nothing. It is called from both DataPortal_Insert and DataPortal_Update with their
        /// open connection.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Self deletes the <see cref="EmpresaDadosAdicionais"/> object from database.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Reuses DataPortal_Delete with the object's own id, so the self-delete opens its own
            // connection.
            DataPortal_Delete(new Criteria(_unidadeOrganizacionalId));
        }

        /// <summary>
        /// Deletes the <see cref="EmpresaDadosAdicionais"/> object from database.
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_UnidadesOrganizacionais_DadosAdicionais_Delete";
                cm.Parameters.AddWithValue("@UnidadeOrganizacionalId", criteria.UnidadeOrganizacionalId);

                try
                {
                    cm.ExecuteNonQuery();

                }
                catch (SqlException ex)
                {
                    // A procedure error is rethrown as a validation error or as the original
                    // SqlException.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Builds an instance from the reader's current row, so the parent must have positioned the
        /// reader first. FetchObject also checks rules. MarkOld flags the result as existing and
        /// clean, so a later save updates it instead of inserting it.
        /// </summary>
        internal static EmpresaDadosAdicionais GetChild(SafeDataReader dr)
        {
            EmpresaDadosAdicionais child = new EmpresaDadosAdicionais();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }

        /// <summary>
        /// Uses the caller's connection. It returns without deleting when the object is clean, or
        /// when it is new and so was never stored.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!IsDirty)
                return;

            // if we're new then don't update.
            if (this.IsNew)
                return;

            // Deletes by the object's own id through the same procedure as the static Delete.
            ExecuteDelete(cn, new Criteria(_unidadeOrganizacionalId));

            // tell the object it's no longer in the database
            this.MarkNew();
        }

        #endregion

        /// <summary>
        /// Overrides only to return the typed result of the base Save. Callers must use the
        /// returned instance.
        /// </summary>
        public override EmpresaDadosAdicionais Save()
        {
            return base.Save();
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server reports RAISERROR with a message text as error number 50000. Those errors
            // become DatabaseValidationException carrying the procedure's message, and any other
            // SqlException is rethrown.
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);
            else
                throw ex;
        }

        /// <summary>
        /// Returns an empty Mensagem on success. If the fetch throws, CatchGetBlock fills the
        /// message and businessObject stays null. With verificarHasData true, an object whose
        /// HasData is false yields a not-found message formatted with the type name
        /// "EmpresaDadosAdicionais", while businessObject still holds that empty object.
        /// </summary>
        public static Mensagem TryGet(Guid unidadeOrganizacionalId, out EmpresaDadosAdicionais businessObject, bool verificarHasData)
        {
            Mensagem mensagem = new Mensagem(); businessObject = null;
            try { businessObject = EmpresaDadosAdicionais.Get(unidadeOrganizacionalId); }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
                return mensagem;
            }
            if (verificarHasData)
            {
                if (businessObject.HasData == false)
                {
                    mensagem = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado,businessObject.GetType().Name));
                    return mensagem;
                }
            }
            return mensagem;
        }

        public static Mensagem TryGet(Guid unidadeOrganizacionalId, out EmpresaDadosAdicionais businessObject)
        {
            // This overload always asks for the HasData check.
            return TryGet(unidadeOrganizacionalId, out businessObject, true);
        }

        /// <summary>
        /// On failure businessObject stays null and CatchNewBlock builds the message.
        /// </summary>
        public static Mensagem TryNew(Guid unidadeOrganizacionalId, out EmpresaDadosAdicionais businessObject)
        {
            Mensagem mensagem = new Mensagem(); businessObject = null;
            try { businessObject = EmpresaDadosAdicionais.New(unidadeOrganizacionalId); }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Deletes without loading the object first. Any exception is turned into a message by
        /// CatchDeleteBlock.
        /// </summary>
        public static Mensagem TryDelete(Guid unidadeOrganizacionalId)
        {
            Mensagem mensagem = new Mensagem();
            try { EmpresaDadosAdicionais.Delete(unidadeOrganizacionalId); }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// A null reference gives a message containing the stack trace and never reaches the
        /// database. An invalid object returns its broken rules text and is not saved. Otherwise
        /// the saved instance replaces the caller's reference; on an exception the caller keeps the
        /// old one and CatchSaveBlock builds the message.
        /// </summary>
        public static Mensagem TrySave(ref EmpresaDadosAdicionais businessObject)
        {
            Mensagem mensagem = new Mensagem();
            try
            {
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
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
                // ApplyEdit commits any open edit level before Save runs.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }
            return mensagem;
        } 

    }
}
