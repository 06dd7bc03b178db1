using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using Talberia;
using TalberiaCoreSF;
using PrincipalLibrary;
using PrincipalLibrary.Historicos;

namespace SIVPP.Library.Alertas
{
    /// <summary>
    /// Alertas (editable root object).<br/>
    /// This is a generated <see cref="Alerta"/> business object.
    /// This class is a root object.
    /// </summary>
    [Serializable()]
    public class Alerta : HistoricoBusinessBase<Alerta>
    {
        #region Properties

        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Gets a value indicating the Id.
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private Guid _empresaId = Guid.Empty;
        /// <summary>
        /// Gets or sets the EmpresaId.
        /// </summary>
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

        private bool _reconhecido = false;
        /// <summary>
        /// Gets or sets the Reconhecido.
        /// </summary>
        public bool Reconhecido
        {
            get { return _reconhecido; }
            set
            {
                if (!_reconhecido.Equals(value))
                {
                    _reconhecido = value;
                    PropertyHasChanged("Reconhecido");
                }
            }
        }

        private string _descricao = string.Empty;
        /// <summary>
        /// Gets or sets the Descricao.
        /// </summary>
        public string Descricao
        {
            get { return _descricao; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }

        private string _criadoNomeMaquina = string.Empty;
        /// <summary>
        /// Gets or sets the CriadoNomeMaquina.
        /// </summary>
        public string CriadoNomeMaquina
        {
            get { return _criadoNomeMaquina; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_criadoNomeMaquina.Equals(value))
                {
                    _criadoNomeMaquina = value;
                    PropertyHasChanged("CriadoNomeMaquina");
                }
            }
        }

        private SmartDate _criadoDataHora = new SmartDate(InternalDateTime.Now);
        /// <summary>
        /// Gets or sets the CriadoDataHora.
        /// </summary>
        public DateTime CriadoDataHora
        {
            get { return _criadoDataHora.Date; }
            set
            {
                if (!_criadoDataHora.Date.Equals(value))
                {
                    _criadoDataHora = new SmartDate(value);
                    PropertyHasChanged("CriadoDataHora");
                }
            }
        }

        /// <summary>
        /// Gets or sets the CriadoDataHora as a string value. 
        /// Validations will be automatically processed by 
        /// CriadoDataHora property.
        /// </summary>
        public string CriadoDataHoraString
        {
            get { return _criadoDataHora.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_criadoDataHora.Equals(value))
                {
                    _criadoDataHora.Text = value;
                    PropertyHasChanged("CriadoDataHoraString");
                }
            }
        }

        private SmartDate _reconhecidoDataHora = new SmartDate(true);
        /// <summary>
        /// Gets or sets the ReconhecidoDataHora.
        /// </summary>
        public DateTime ReconhecidoDataHora
        {
            get { return _reconhecidoDataHora.Date; }
            set
            {
                if (!_reconhecidoDataHora.Date.Equals(value))
                {
                    _reconhecidoDataHora = new SmartDate(value);
                    PropertyHasChanged("ReconhecidoDataHora");
                }
            }
        }

        /// <summary>
        /// Gets or sets the ReconhecidoDataHora as a string value. 
        /// Null values will be automatically converted to empty string.
        /// Validations will be automatically processed by 
        /// ReconhecidoDataHora property.
        /// </summary>
        public string ReconhecidoDataHoraString
        {
            get { return _reconhecidoDataHora.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_reconhecidoDataHora.Equals(value))
                {
                    _reconhecidoDataHora.Text = value;
                    PropertyHasChanged("ReconhecidoDataHoraString");
                }
            }
        }

        private string _reconhecidoUsuarioNome = string.Empty;
        /// <summary>
        /// Gets or sets the ReconhecidoUsuarioNome.
        /// </summary>
        public string ReconhecidoUsuarioNome
        {
            get { return _reconhecidoUsuarioNome; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_reconhecidoUsuarioNome.Equals(value))
                {
                    _reconhecidoUsuarioNome = value;
                    PropertyHasChanged("ReconhecidoUsuarioNome");
                }
            }
        }

        private SmartDate _validadeDataHora = new SmartDate(InternalDateTime.Now);
        /// <summary>
        /// Gets or sets the ValidadeDataHora.
        /// </summary>
        public DateTime ValidadeDataHora
        {
            get { return _validadeDataHora.Date; }
            set
            {
                if (!_validadeDataHora.Date.Equals(value))
                {
                    _validadeDataHora = new SmartDate(value);
                    PropertyHasChanged("ValidadeDataHora");
                }
            }
        }

        /// <summary>
        /// Gets or sets the ValidadeDataHora as a string value. 
        /// Null values will be automatically converted to empty string.
        /// Validations will be automatically processed by 
        /// ValidadeDataHora property.
        /// </summary>
        public string ValidadeDataHoraString
        {
            get { return _validadeDataHora.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_validadeDataHora.Equals(value))
                {
                    _validadeDataHora.Text = value;
                    PropertyHasChanged("ValidadeDataHoraString");
                }
            }
        }

        private string _origem = string.Empty;
        /// <summary>
        /// Gets or sets the Origem.
        /// </summary>
        public string Origem
        {
            get { return _origem; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_origem.Equals(value))
                {
                    _origem = value;
                    PropertyHasChanged("Origem");
                }
            }
        }

        #endregion

        #region Validation Rules

        /// <summary>
        /// Returns the Value for the IBusinessObject.Id used by business properties.
        /// This must correspond to the Id value returned in the Criteria object.
        /// </summary>
        /// <returns>The Id Value.</returns>
        protected override object GetIdValue()
        {
            return this._id;
        }

        /// <summary>
        /// Business/validation rules that must be executed after the common rules.
        /// </summary>
        private void AddCustomRules()
        {

        }

        /// <summary>
        /// Rules that must be executed for all instances.
        /// </summary>
        private void AddCommonRules()
        {
            base.ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
            base.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 255));

            base.ValidationRules.AddRule(CommonRules.StringRequired, "CriadoNomeMaquina");
            base.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CriadoNomeMaquina", 50));

            base.ValidationRules.AddRule(CommonRules.StringRequired, "CriadoDataHoraString");
            base.ValidationRules.AddDependantProperty("CriadoDataHora", "CriadoDataHoraString", true); // depende de ter sido preenchida

            base.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ReconhecidoUsuarioNome", 255));

            base.ValidationRules.AddRule(CommonRules.StringRequired, "ValidadeDataHoraString");
            base.ValidationRules.AddDependantProperty("ValidadeDataHora", "ValidadeDataHoraString", true); // depende de ter sido preenchida

            base.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Origem", 2));

        }

        /// <summary>
        /// Business/validation rules that must be executed after the common rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();

            AddCustomRules();
        }

        #endregion

        #region Security Methods

        /// <summary>
        /// Determines whether the current user can get this object.
        /// </summary>
        /// <returns><value>true</value> if the user has permission.</returns>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("AlertaGet");
        }

        /// <summary>
        /// Determines whether the current user can add this object.
        /// </summary>
        /// <returns><value>true</value> if the user has permission.</returns>
        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("AlertaAdd");
        }

        /// <summary>
        /// Determines whether the current user can update this object.
        /// </summary>
        /// <returns><value>true</value> if the user has permission.</returns>
        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("AlertaUpdate");
        }

        /// <summary>
        /// Determines whether the current user can delete this object.
        /// </summary>
        /// <returns><value>true</value> if the user has permission.</returns>
        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("AlertaDelete");
        }

        /// <summary>
        /// Determines whether the current user can acknowledge alerts.
        /// </summary>
        /// <returns><value>true</value> if the user has permission.</returns>
        public static bool CanReconhecerAlertas()
        {
            return ApplicationContext.User.IsInRole("AlertasExecute");
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="Alerta"/> object, which is saved to the database when 
        /// <see cref="BusinessBase.Save()"/> is called.
        /// </summary>
        /// <returns>A reference to the created <see cref="Alerta"/> object.</returns>
        public static Alerta New()
        {
            return DataPortal.Create<Alerta>();
        }

        /// <summary>
        /// Factory method. Loads an existing <see cref="Alerta"/> object from the database, based on given criteria.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>A reference to the fetched <see cref="Alerta"/> object.</returns>
        public static Alerta Get(Guid id)
        {
            return DataPortal.Fetch<Alerta>(new Criteria(id));
        }

        /// <summary>
        /// Factory method. Exclui os alertas conforme a data de referencia.
        /// </summary>
        public static int Delete(DateTime dataReferencia)
        {
            return DataPortal_Delete(new Criteria(dataReferencia));
        }

        /// <summary>
        /// Factory method. Loads a <see cref="Alerta"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        /// <returns>A reference to the fetched <see cref="Alerta"/> object.</returns>
        internal static Alerta GetChild(SafeDataReader dr)
        {
            Alerta obj = new Alerta();
            obj.FetchObject(dr);
            obj.MarkOld();
            return obj;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Alerta"/> class.
        /// </summary>
        /// <remarks> Do not use to create a Csla object. Use factory methods instead.</remarks>
        protected Alerta()
        { 
            /* require use of factory methods */ 
        }

        #endregion

        #region Data Access

        #region Root Data Access

        /// <summary>
        /// Called when a new <see cref="Alerta"/> object is created, to provide
        /// initial default values for the object's properties.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            base.ValidationRules.CheckRules();
        }

        /// <summary>
        /// Loads a <see cref="Alerta"/> object from the database, based on given criteria.
        /// </summary>
        /// <param name="criteria">The select criteria.</param>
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
                cm.CommandText = "SIVPP_Alertas_Get";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    if (ReadData(dr))
                    {
                        FetchObject(dr);
                        FetchChildren(dr);
                    }
                    else
                        ValidationRules.CheckRules();
                }
            }
        }

        /// <summary>
        /// Loads a <see cref="Alerta"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                this._id = dr.GetGuid("Id");
                this._empresaId = dr.GetGuid("EmpresaId");
                this._reconhecido = dr.GetBoolean("Reconhecido");
                this._descricao = dr.GetString("Descricao");
                this._criadoNomeMaquina = dr.GetString("CriadoNomeMaquina");
                this._criadoDataHora = dr.GetSmartDate("CriadoDataHora", this._criadoDataHora.EmptyIsMin, DateTimeKind.Local);
                this._reconhecidoDataHora = dr.GetSmartDate("ReconhecidoDataHora", this._reconhecidoDataHora.EmptyIsMin, DateTimeKind.Local);
                this._reconhecidoUsuarioNome = dr.GetString("ReconhecidoUsuarioNome");
                this._validadeDataHora = dr.GetSmartDate("ValidadeDataHora", this._validadeDataHora.EmptyIsMin, DateTimeKind.Local);
                this._origem = dr.GetString("Origem");
            }
            catch (Exception ex)
            {
                throw new Csla.DataReaderException(ex);
            }
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Loads all <see cref="Alerta"/> collection items from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Inserts a new <see cref="Alerta"/> object in the database.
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
                cm.CommandText = "SIVPP_Alertas_Add";
                this.AddInsertParameters(cm);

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

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", this._id);
            cm.Parameters.AddWithValue("@EmpresaId", this._empresaId);
            cm.Parameters.AddWithValue("@Reconhecido", this._reconhecido);
            cm.Parameters.AddWithValue("@Descricao", this._descricao);
            cm.Parameters.AddWithValue("@CriadoNomeMaquina", this._criadoNomeMaquina);
            cm.Parameters.AddWithValue("@CriadoDataHora", this._criadoDataHora.DBValue);
            cm.Parameters.AddWithValue("@ReconhecidoDataHora", this._reconhecidoDataHora.DBValue);
            cm.Parameters.AddWithValue("@ReconhecidoUsuarioNome", this._reconhecidoUsuarioNome);
            cm.Parameters.AddWithValue("@ValidadeDataHora", this._validadeDataHora.DBValue);
            cm.Parameters.AddWithValue("@Origem", this._origem);
        }

        /// <summary>
        /// Updates in the database all changes made to the <see cref="Alerta"/> object.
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
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Alertas_Update";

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
            cm.Parameters.AddWithValue("@Id", this._id);
            cm.Parameters.AddWithValue("@EmpresaId", this._empresaId);
            cm.Parameters.AddWithValue("@Reconhecido", this._reconhecido);
            cm.Parameters.AddWithValue("@Descricao", this._descricao);
            cm.Parameters.AddWithValue("@CriadoNomeMaquina", this._criadoNomeMaquina);
            cm.Parameters.AddWithValue("@CriadoDataHora", this._criadoDataHora.DBValue);
            cm.Parameters.AddWithValue("@ReconhecidoDataHora", this._reconhecidoDataHora.DBValue);
            cm.Parameters.AddWithValue("@ReconhecidoUsuarioNome", this._reconhecidoUsuarioNome);
            cm.Parameters.AddWithValue("@ValidadeDataHora", this._validadeDataHora.DBValue);
            cm.Parameters.AddWithValue("@Origem", this._origem);
        }

        /// <summary>
        /// Update all <see cref="Alerta"/> object's children from the database.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Self deletes the <see cref="Alerta"/> object from database.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Deletes <see cref="Alerta"/> objects in the database.
        /// </summary>
        private static int DataPortal_Delete(Criteria criteria)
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

                return ExecuteDelete(cn, criteria);
            }
        }

        private static int ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            int linhasAfetadas = 0;
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Alertas_Delete";

                if (criteria.Id == Guid.Empty)
                    cm.Parameters.AddWithValue("@DataReferencia", criteria.DataReferencia);
                else
                    cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    linhasAfetadas = cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }

            return linhasAfetadas;
        }

        ///<summary>
        /// Delete a single <see cref="Alerta"/> object using the given connection.
        ///</summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!this.IsDirty)
                return;

            if (this.IsNew)
                return;

            ExecuteDelete(cn, new Criteria(_id));
            this.MarkNew();
        }

        #endregion

        #endregion

        #region Save

        /// <summary>
        /// Saves the <see cref="Alerta"/> object to the database.
        /// </summary>
        public override Alerta Save()
        {
            return base.Save();
        }

        private static void CheckDataBaseRules(SqlException ex)
        {
            //se ocorreu algum erro no stored procedure devido a validacoes de negocio...
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            throw ex;
        }

        #endregion

        #region Criteria

        /// <summary>
        /// Criteria for fetching and deleting alerts
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public Guid Id;
            public DateTime DataReferencia;

            public Criteria(Guid id)
            {
                Id = id;
            }

            public Criteria(DateTime dataReferencia)
            {
                DataReferencia = dataReferencia;
            }
        }

        #endregion

        #region TryCatchBlock's

        public static Mensagem TryGet(Guid id, out Alerta businessObject, bool verificarHasData)
        {
            Mensagem result = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Alerta.Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
                return result;
            }

            if (verificarHasData)
            {
                if (!businessObject.HasData)
                {
                    result = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                    return result;
                }
            }

            return result;
        }

        public static Mensagem TryGet(Guid id, out Alerta businessObject)
        {
            return Alerta.TryGet(id, out businessObject, true);
        }

        public static Mensagem TryNew(out Alerta businessObject)
        {
            Mensagem result = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Alerta.New();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref result);
            }

            return result;
        }

        public static Mensagem TryDelete(DateTime dataReferencia)
        {
            Mensagem result = new Mensagem();

            try
            {
                Alerta.Delete(dataReferencia);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref result);
            }

            return result;
        }

        public static Mensagem TrySave(ref Alerta businessObject)
        {
            Mensagem result = new Mensagem();

            try
            {
                if (businessObject == null) throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                result = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return result;
            }

            try
            {
                if (businessObject.IsValid == false)
                {
                    result = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return result;
                }

                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref result);
            }

            return result;
        }

        #endregion
    }
}
