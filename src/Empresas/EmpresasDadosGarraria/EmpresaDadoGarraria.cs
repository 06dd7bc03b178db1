/*
 * Holds one company's garage registration data as a CSLA-style editable business object: three
 * flags (Oiapp, Oiva, Li), each paired with a number, three stamp strings, and the parts used to
 * compose a service-order number. Property setters normalize strings and report changes, and
 * validation rules tie each flag to its number and Li to Oiapp. DataPortal calls route create,
 * fetch, insert, update and delete to stored procedures, each over its own SqlConnection. SQL
 * constraint errors become DatabaseValidationException messages, and static Try* helpers wrap the
 * factory calls so callers get a bool and a Mensagem instead of an exception.
 */
using System;
using System.Linq;
using System.Text;
using OtimizaCsla;
using System.Data.SqlClient;
using Csla.Validation;
using Csla.Data;
using Csla;
using Otimiza;
using OtimizaCoreSF;

namespace SIVPP.Library.Empresas.EmpresasDadosGarraria
{
    /// <summary>
    /// Identity is the client-generated _id (see GetIdValue). NumeroOs is derived state: it is
    /// never sent to the database and is rebuilt by MontarNumeroOs after a fetch and after any
    /// change to its three parts.
    /// </summary>
    [Serializable()]
    public class EmpresaDadoGarraria : PrincipalLibrary.Historicos.HistoricoBusinessBase<EmpresaDadoGarraria>
    {
        #region Business Properties and Methods

        #region Campos

        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Stays Guid.Empty until DataPortal_Create(CreateCriteria) or the setter supplies the
        /// owning company's id.
        /// </summary>
        private Guid _principal_EmpresasId = Guid.Empty;
        private bool _oiapp = false;
        private bool _oiva = false;
        private bool _li = false;
        private string _numeroOiapp = string.Empty;
        private string _numeroOiva = string.Empty;
        private string _numeroLi = string.Empty;
        private string _carimboCIV = string.Empty;
        private string _carimboCIPP = string.Empty;
        private string _carimboCIVCIPP = string.Empty;
        private string _prefixoOs = string.Empty;
        private string _sufixoOs = string.Empty;
        /// <summary>
        /// The default of 6 passes both the greater-than-zero rule and the maximum of 10 registered
        /// for NumeroDigitosOs.
        /// </summary>
        private int _numeroDigitosOs = 6;
        /// <summary>
        /// Composed by MontarNumeroOs from prefix, digit count and suffix. It is not among the
        /// insert or update parameters and is not read by FetchObject.
        /// </summary>
        private string _numeroOs = string.Empty;

        #endregion

        #region Propriedades

        /// <summary>
        /// DataObjectField(true, false) marks this as a primary key that is not an identity column.
        /// The property is read-only, so only construction and FetchObject set the value.
        /// </summary>
        [NotNotifyPropertyChange]
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        [NotNotifyPropertyChange]
        public Guid Principal_EmpresasId
        {
            get
            {
                return _principal_EmpresasId;
            }
            set
            {
                // The equality guard keeps a repeated assignment of the same value from calling
                // PropertyHasChanged, so an unchanged value neither marks the object dirty nor
                // reruns rules. The boolean, int and string setters below use the same guard.
                if (!_principal_EmpresasId.Equals(value))
                {
                    _principal_EmpresasId = value;
                    PropertyHasChanged("Principal_EmpresasId");
                }
            }
        }

        public bool Oiapp
        {
            get
            {
                return _oiapp;
            }
            set
            {
                if (!_oiapp.Equals(value))
                {
                    _oiapp = value;
                    PropertyHasChanged("Oiapp");
                }
            }
        }

        public bool Oiva
        {
            get
            {
                return _oiva;
            }
            set
            {
                if (!_oiva.Equals(value))
                {
                    _oiva = value;
                    PropertyHasChanged("Oiva");
                }
            }
        }



        public bool Li
        {
            get
            {
                return _li;
            }
            set
            {
                if (!_li.Equals(value))
                {
                    _li = value;
                    PropertyHasChanged("Li");
                }
            }
        }

        public string NumeroOiapp
        {
            get
            {
                return _numeroOiapp;
            }
            set
            {
                // Null becomes empty and whitespace is trimmed before the comparison, so a value
                // of only spaces is stored as "" and counts as missing for NumeroOiappRules. Every
                // string setter below normalizes its value the same way.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_numeroOiapp.Equals(value))
                {
                    _numeroOiapp = value;
                    PropertyHasChanged("NumeroOiapp");
                }
            }
        }

        public string NumeroOiva
        {
            get
            {
                return _numeroOiva;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_numeroOiva.Equals(value))
                {
                    _numeroOiva = value;
                    PropertyHasChanged("NumeroOiva");
                }
            }
        }

        public string NumeroLi
        {
            get
            {
                return _numeroLi;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_numeroLi.Equals(value))
                {
                    _numeroLi = value;
                    PropertyHasChanged("NumeroLi");
                }
            }
        }

        public string CarimboCIV
        {
            get
            {
                return _carimboCIV;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_carimboCIV.Equals(value))
                {
                    _carimboCIV = value;
                    PropertyHasChanged("CarimboCIV");
                }
            }
        }

        public string CarimboCIPP
        {
            get
            {
                return _carimboCIPP;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_carimboCIPP.Equals(value))
                {
                    _carimboCIPP = value;
                    PropertyHasChanged("CarimboCIPP");
                }
            }
        }

        public string CarimboCIVCIPP
        {
            get
            {
                return _carimboCIVCIPP;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_carimboCIVCIPP.Equals(value))
                {
                    _carimboCIVCIPP = value;
                    PropertyHasChanged("CarimboCIVCIPP");
                }
            }
        }

        public string PrefixoOs
        {
            get
            {
                return _prefixoOs;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_prefixoOs.Equals(value))
                {
                    _prefixoOs = value;
                    // MontarNumeroOs runs before PropertyHasChanged, so NumeroOs already holds the
                    // new composition when notification fires. NumeroOs itself raises no change
                    // notification here.
                    MontarNumeroOs();
                    PropertyHasChanged("PrefixoOs");
                }
            }
        }

        public string SufixoOs
        {
            get
            {
                return _sufixoOs;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_sufixoOs.Equals(value))
                {
                    _sufixoOs = value;
                    MontarNumeroOs();
                    PropertyHasChanged("SufixoOs");
                }
            }
        }

        public int NumeroDigitosOs
        {
            get
            {
                return _numeroDigitosOs;
            }
            set
            {
                if (!_numeroDigitosOs.Equals(value))
                {
                    _numeroDigitosOs = value;
                    // The setter has no range check. Values of 0 or above 10 are stored and
                    // composed, and only the validation rules mark them as broken.
                    MontarNumeroOs();
                    PropertyHasChanged("NumeroDigitosOs");
                }
            }
        }

        public string NumeroOs
        {
            get
            {
                return _numeroOs;
            }
            set
            {
                // A value set here lasts only until PrefixoOs, SufixoOs or NumeroDigitosOs changes
                // or the object is fetched, because MontarNumeroOs then overwrites _numeroOs.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_numeroOs.Equals(value))
                {
                    _numeroOs = value;
                    PropertyHasChanged("NumeroOs");
                }
            }
        }

        #endregion

        #region Regras de Negócios

        /// <summary>
        /// Supplies _id to the CSLA base as the object's identity, so two unsaved instances still
        /// have distinct keys.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// These are instance rules because each rule method reads this object's private fields
        /// rather than the target argument. Each rule is attached to the property named, and the
        /// dependencies declared in AddCommonRules make a change to a flag recheck the rule on its
        /// number.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            base.AddInstanceBusinessRules();

            ValidationRules.AddInstanceRule(NumeroLiRules, "NumeroLi", "O campo 'Nº do LI' é obrigatório");
            
            ValidationRules.AddInstanceRule(NumeroOiappRules, "NumeroOiapp", "O campo 'Nº do OIAPP' é obrigatório");
 
            ValidationRules.AddInstanceRule(NumeroOivaRules, "NumeroOiva", "O campo 'Nº do OIVA' é obrigatório");

            ValidationRules.AddInstanceRule(LIRules, "Li", "Informar a LI do OIAPP");

            ValidationRules.AddInstanceRule(OIAPPRules, "Oiapp", "Informar o OIAPP da LI");

            // Together with DigitosOsRules, this limits NumeroDigitosOs to 1 through 10. For
            // example, 0 breaks DigitosOsRules and 11 breaks IntegerMaxValue.
            ValidationRules.AddRule(CommonRules.IntegerMaxValue, new CommonRules.IntegerMaxValueRuleArgs("NumeroDigitosOs", 10));

            ValidationRules.AddInstanceRule(DigitosOsRules, "NumeroDigitosOs", "O número de digitos da Ordem de Serviço deve ser maior que 0.");

        }

        private bool NumeroLiRules(object target, RuleArgs e)
        {
            // With Li true and NumeroLi "", the rule is broken. With Li false, no number is
            // required whatever NumeroLi holds.
            if(_li && string.IsNullOrEmpty(_numeroLi))
            {
                // obrigatoriedade de numero da li para Licenças para instalações mini e micro geração distribuida
                return false;
            }

            return true;
        }

        private bool NumeroOiappRules(object target, RuleArgs e)
        {
            // Same pattern as NumeroLiRules: the number is checked only while its flag is true.
            if(_oiapp && string.IsNullOrEmpty(_numeroOiapp))
            {
                //obrigatoriedade de numero do oiapp somente quando estiver marcado como true;
                return false;
            }

            return true;
        }

        private bool NumeroOivaRules(object target, RuleArgs e)
        {
            if (_oiva && string.IsNullOrEmpty(_numeroOiva))
            {
                //obrigatoriedade de numero do oiva somente quando estiver marcado como true;
                return false;
            }

            return true;
        }

        private bool LIRules(object target, RuleArgs e)
        {
            // Together with OIAPPRules, this makes Oiapp and Li valid only when they are equal.
            // Oiapp=true with Li=false breaks this rule on Li, and Oiapp=false with Li=true breaks
            // OIAPPRules on Oiapp.
            if (_oiapp && !_li)
            {
                // licença para instalação do oiapp é obrigatória
                return false;
            }

            return true;
        }

        private bool OIAPPRules(object target, RuleArgs e)
        {
            if (!_oiapp && _li)
            {
                // licença para instalação do oiapp só se existir o oiapp.
                return false;
            }

            return true;
        }

        private bool DigitosOsRules(object target, RuleArgs e)
        {
            // For example, the default 6 passes, while 0 or a negative count is broken.
            if (_numeroDigitosOs > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Empty. AddBusinessRules calls it after AddCommonRules.
        /// </summary>
        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Registers shared rules: 10-character limits on the three numbers, and bidirectional
        /// dependencies so that changing a flag rechecks its number's rules, and Li and Oiapp
        /// recheck each other.
        /// </summary>
        private void AddCommonRules()
        {
            // A trimmed 11-character NumeroOiapp breaks this limit even while Oiapp is false.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NumeroOiapp", 10));
            
            ValidationRules.AddDependantProperty("Li", "NumeroLi", true);

            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NumeroOiva", 10));

            ValidationRules.AddDependantProperty("Oiapp", "NumeroOiapp", true);

            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NumeroLi", 10));

            ValidationRules.AddDependantProperty("Oiva", "NumeroOiva", true);

            ValidationRules.AddDependantProperty("Li", "Oiapp", true);

        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Each check tests only the role of the current ApplicationContext.User. None of the
        /// factory methods in this class call these checks.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("EmpresaDadoGarrariaViewGroup");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("EmpresaDadoGarrariaAddGroup");
        }

        public static bool CanEditObject()
        {
            return ApplicationContext.User.IsInRole("EmpresaDadoGarrariaEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("EmpresaDadoGarrariaDeleteGroup");
        }


        /// <summary>
        /// Protected so that instances come through New, Get or the data portal.
        /// </summary>
        protected EmpresaDadoGarraria()
        {
            // Prevent direct creation
        }

        //criteria para construção de Empresas
        [Serializable()]
        protected class CreateCriteria
        {
            /// <summary>
            /// Carries the owning company id into DataPortal_Create(CreateCriteria).
            /// </summary>
            public Guid EmpresaId;

            public CreateCriteria(Guid empresaId)
            {
                EmpresaId = empresaId;
            }
        }


        /// <summary>
        /// The criteria type selects the DataPortal_Create overload that presets
        /// Principal_EmpresasId. New() below uses the parameterless overload and leaves it as
        /// Guid.Empty.
        /// </summary>
        public static EmpresaDadoGarraria New(Guid empresaId)
        {
            return DataPortal.Create<EmpresaDadoGarraria>(new CreateCriteria(empresaId));
        }

        public static EmpresaDadoGarraria New()
        {
            return DataPortal.Create<EmpresaDadoGarraria>();
        }

        [Serializable()]
        protected class Criteria
        {
            /// <summary>
            /// The key used on the fetch and delete paths. The class is serializable so it can
            /// travel through the data portal.
            /// </summary>
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        public static EmpresaDadoGarraria Get(System.Guid id)
        {
            return DataPortal.Fetch<EmpresaDadoGarraria>(new Criteria(id));
        }


        /// <summary>
        /// Takes two round trips: Get loads the row, then Save on the object marked for deletion
        /// routes to DataPortal_DeleteSelf. An id with no row throws RowNotFoundException from
        /// FetchObject before anything is deleted.
        /// </summary>
        public static void Delete(System.Guid id)
        {
            EmpresaDadoGarraria objeto = EmpresaDadoGarraria.Get(id);
            objeto.Delete();
            // Save refuses an object that is still inside an edit level, so ApplyEdit closes any
            // open edit first.
            objeto.ApplyEdit();
            objeto.Save();

        }

        //método construtor de criação de empresas
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            //carrega dado
            _principal_EmpresasId = criteria.EmpresaId;
            // The field is set directly, bypassing PropertyHasChanged. CheckRules then evaluates
            // every rule, and all pass for the defaults (all flags false, 6 digits). NumeroOs
            // stays "" until one of its parts changes.
            ApplyEdit();
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// RunLocal keeps this create on the client without a server trip. Apart from the field
        /// defaults, nothing is set, so Principal_EmpresasId remains Guid.Empty.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            //Recupera a connection
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    // A failure to open is rethrown as DatabaseConnectionException wrapping the
                    // connection and the cause. The using block disposes the connection on every
                    // path.
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                // Runs inside the using block so that the connection is still open for the command
                // and its reader.
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using ( SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_EmpresasDadosGarraria_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Order matters here. Fields load first, then rules are checked on the loaded
                    // values, so a stored row that violates them comes back with broken rules.
                    // MontarNumeroOs runs last to rebuild NumeroOs from the loaded parts.
                    // FetchChildren is empty.
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                    MontarNumeroOs();
                    return;
                }

            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read. A missing row raises RowNotFoundException before any
            // field changes.
            if (!dr.Read()) { throw new RowNotFoundException(); }
            try
            {

                // Fields are assigned directly, so loading triggers no notification or dirty
                // marking, and values are not trimmed as the setters would trim them.
                // SafeDataReader returns "" for null strings, and any read error is wrapped in
                // DataReaderException.
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _oiapp = dr.GetBoolean("Oiapp");
                _oiva = dr.GetBoolean("Oiva");
                _li = dr.GetBoolean("Li");
                _numeroOiapp = dr.GetString("NumeroOiapp");
                _numeroOiva = dr.GetString("NumeroOiva");
                _numeroLi = dr.GetString("NumeroLi");
                _carimboCIV = dr.GetString("CarimboCIV");
                _carimboCIPP = dr.GetString("CarimboCIPP");
                _carimboCIVCIPP = dr.GetString("CarimboCIVCIPP");
                _prefixoOs = dr.GetString("PrefixoOs");
                _sufixoOs = dr.GetString("SufixoOs");
                _numeroDigitosOs = dr.GetInt32("NumeroDigitosOs");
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
        /// Reached through Save on a new object. It inserts the row, then calls the empty
        /// UpdateChildren on the same open connection.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn,ex);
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
                cm.CommandText = "SIVPP_EmpresasDadosGarraria_Add";
                AddInsertParameters(cm);
                try
                {
                    // A SqlException goes to CheckDataBaseRules, which throws on every path, so
                    // the return below is reached only on success.
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
                return;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            // Fourteen parameters, one per persisted field. NumeroOs is not sent.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@Oiapp", _oiapp);
            cm.Parameters.AddWithValue("@Oiva", _oiva);
            cm.Parameters.AddWithValue("@Li", _li);
            cm.Parameters.AddWithValue("@NumeroOiapp", _numeroOiapp);
            cm.Parameters.AddWithValue("@NumeroOiva", _numeroOiva);
            cm.Parameters.AddWithValue("@NumeroLi", _numeroLi);
            cm.Parameters.AddWithValue("@CarimboCIV", _carimboCIV);
            cm.Parameters.AddWithValue("@CarimboCIPP", _carimboCIPP);
            cm.Parameters.AddWithValue("@CarimboCIVCIPP", _carimboCIVCIPP);
            cm.Parameters.AddWithValue("@PrefixoOs", _prefixoOs);
            cm.Parameters.AddWithValue("@SufixoOs", _sufixoOs);
            cm.Parameters.AddWithValue("@NumeroDigitosOs", _numeroDigitosOs);
        }

        protected override void DataPortal_Update()
        {
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();

                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn,ex);
                }

                // A saved object that is not dirty skips the update statement but still runs
                // UpdateChildren.
                if (this.IsDirty)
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
                cm.CommandText = "SIVPP_EmpresasDadosGarraria_Update";
                AddUpdateParameters(cm);

                //Verifica se ocorreu erro restrição do SQL e levanta uma CslaDatabaseValidationException
                try
                {
                    // As in ExecuteInsert, a SqlException never returns from CheckDataBaseRules.
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
                return;
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            // Sends the same fourteen values as AddInsertParameters. Stored-procedure parameters
            // are bound by name, so the swapped order of the CarimboCIPP and CarimboCIV lines has
            // no effect.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@Oiapp", _oiapp);
            cm.Parameters.AddWithValue("@Oiva", _oiva);
            cm.Parameters.AddWithValue("@Li", _li);
            cm.Parameters.AddWithValue("@NumeroOiapp", _numeroOiapp);
            cm.Parameters.AddWithValue("@NumeroOiva", _numeroOiva);
            cm.Parameters.AddWithValue("@NumeroLi", _numeroLi);
            cm.Parameters.AddWithValue("@CarimboCIPP", _carimboCIPP);
            cm.Parameters.AddWithValue("@CarimboCIV", _carimboCIV);
            cm.Parameters.AddWithValue("@CarimboCIVCIPP", _carimboCIVCIPP);
            cm.Parameters.AddWithValue("@PrefixoOs", _prefixoOs);
            cm.Parameters.AddWithValue("@SufixoOs", _sufixoOs);
            cm.Parameters.AddWithValue("@NumeroDigitosOs", _numeroDigitosOs);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        protected override void DataPortal_DeleteSelf()
        {
            // Deletes by the object's current _id through the same path a criteria-based delete
            // would take.
            DataPortal_Delete(new Criteria(_id));
        }


        private void DataPortal_Delete(Criteria criteria)
        {
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn,ex);
                }

                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_EmpresasDadosGarraria_Delete";

                cm.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    // Constraint errors raised by the delete are translated by CheckDataBaseRules
                    // in the same way as for insert and update.
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
                return;
            }
        }

        /// <summary>
        /// Only delegates to base.Save. Callers should continue with the returned object, as
        /// TrySave does.
        /// </summary>
        public override EmpresaDadoGarraria Save()
        {
            return base.Save(); 
        }

        #endregion

        #endregion

        #region Verificador de Restrições da Base

        /// <summary>
        /// Maps a SqlException to a DatabaseValidationException by searching the message for
        /// constraint names, and the first match wins. The Oiva and Oiapp messages are formatted
        /// with the number being saved, for example the duplicate NumeroOiva.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("FK_SIVPP_EmpresasDadosGarraria_Principal_UnidadesOrganizacionais"))
            {
                throw new DatabaseValidationException(
                    string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_EmpresasDadosGarraria_Principal_Empresas_Cadastro));
            }

            if (ex.Message.Contains("IX_SIVPP_EmpresasDadosGarraria_Oiva"))
            {
                throw new DatabaseValidationException(
                    string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_EmpresasDadosGarraria_Oiva, _numeroOiva));
            }

            if (ex.Message.Contains("IX_SIVPP_EmpresasDadosGarraria_Oiapp"))
            {
                throw new DatabaseValidationException(
                    string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_EmpresasDadosGarraria_Oiapp, _numeroOiapp));
            }

            //executa as instruções retornadas no throw do SQL Procedures
            if (ex.Number == 50000)
            {
                // SQL Server assigns number 50000 to RAISERROR with ad hoc message text, so the
                // procedure's own message is passed on as-is.
                throw new DatabaseValidationException(ex.Message);
            }

            // Any other SQL error is rethrown.
            throw ex;
        }
        #endregion

        private void MontarNumeroOs()
        {
            // The zero-padded value is the digit count itself. Prefix "A-", 6 digits and suffix
            // "/B" give "6".PadLeft(6,'0') = "000006", hence "A-000006/B"; with 10 digits the
            // middle is "0000000010". Math.Max keeps the pad width from going negative, which
            // PadLeft would reject, so -2 yields "-2".
            _numeroOs = _prefixoOs + _numeroDigitosOs.ToString().PadLeft(Math.Max(_numeroDigitosOs, 0), '0') + _sufixoOs;
        }

        #region Métodos de Ajuda
        /// <summary>
        /// On any exception, including a missing row, it returns false with mensagem filled by
        /// CatchGetBlock, and businessObject stays null.
        /// </summary>
        public static bool TryGet(Guid id, out EmpresaDadoGarraria businessObject, out Mensagem mensagem)
        {
            businessObject = null;
            mensagem = null;

            try
            {
                businessObject = Get(id);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, out mensagem);
                return false;
            }
        }

        /// <summary>
        /// On failure it returns false with businessObject null and mensagem filled by
        /// CatchNewBlock.
        /// </summary>
        public static bool TryNew(Guid empresaId, out EmpresaDadoGarraria businessObject, out Mensagem mensagem)
        {
            businessObject = null;
            mensagem = null;

            try
            {
                businessObject = New(empresaId);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, out mensagem);
                return false;
            }
        }

        /// <summary>
        /// Any failure in the fetch, delete or save step of Delete is reported through mensagem
        /// instead of being thrown.
        /// </summary>
        public static bool TryDelete(Guid id, out Mensagem mensagem)
        {
            mensagem = null;

            try
            {
                Delete(id);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, out mensagem);
                return false;
            }
        }

        public static bool TrySave(ref EmpresaDadoGarraria businessObject, out Mensagem mensagem)
        {
            mensagem = null;

            try
            {
                // Throwing and catching at once gives the exception a stack trace, which is
                // formatted into the ArgumentoNulo message.
                if (businessObject == null) throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(
                    String.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return false;
            }

            try
            {
                // Broken rules stop the save before the data portal is reached. The broken-rule
                // text is formatted into the ObjetoNaoValido message.
                if (businessObject.IsValid == false)
                {
                    mensagem = new Mensagem(
                        String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return false;
                }

                // Saving a clone means the caller's reference is replaced only when Save returns.
                // If Save throws, businessObject still points at the unsaved original with its
                // state intact.
                EmpresaDadoGarraria objeto = businessObject.Clone();
                objeto.ApplyEdit();

                businessObject = objeto.Save();

                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, out mensagem);
                return false;
            }
        }
        #endregion
    }
}
