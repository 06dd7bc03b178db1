/*
 * Represents one editable area record of a company as a CSLA business object, holding its video
 * folder, naming patterns, size limit and default video duration. Setters normalise input and call
 * PropertyHasChanged so that validation runs again. The rule methods check required text, lengths,
 * numeric ranges and date-format patterns. The static factories go through DataPortal, which picks
 * DataPortal_Create, DataPortal_Fetch or DataPortal_Delete by criteria type, while Save reaches
 * Insert, Update or DeleteSelf. Each data method opens its own SqlConnection, calls one
 * SIVPP_Areas_* stored procedure, and sends SQL failures to CheckDataBaseRules. The Try* methods
 * wrap the factories and Save and return an OtimizaCoreSF.Mensagem instead of throwing.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Otimiza;
using Csla;
using Csla.Data;
using Csla.Validation;
using PrincipalLibrary.Historicos;

namespace SIVPP.Library.Areas
{
    /// <summary>
    /// Serializable so the DataPortal can carry the whole object, fields included, between client
    /// and server.
    /// </summary>
    [Serializable()]
    public class Area : HistoricoBusinessBase<Area>
    {
        #region Attributes
        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Set by DataPortal_Create from the criteria, by FetchObject, or through the property;
        /// Guid.Empty until one of those runs.
        /// </summary>
        private Guid _principal_EmpresaId = Guid.Empty;
        private String _nomeArea = String.Empty;
        private String _pastaVideos = String.Empty;
        private Boolean _ativo = true;
        /// <summary>
        /// When true, DescricaoSubPasta must hold a non-empty, formattable date pattern (see
        /// DescricaoSubPastaRule).
        /// </summary>
        private Boolean _subPastaEspecifica;
        private String _descricaoSubPasta = String.Empty;
        /// <summary>
        /// When true, DescricaoNomeArquivo must hold a non-empty, formattable date pattern (see
        /// DescricaoNomeArquivoRule).
        /// </summary>
        private Boolean _nomeArquivoEspecifico;
        private String _descricaoNomeArquivo = String.Empty;
        private Decimal _tamanhoMaximoPastaVideos;
        private Boolean _obterDataCriacaoDoNomeDoArquivo;
        /// <summary>
        /// Defaults to 5, which lies inside the 1 to 59 range that AddCommonRules enforces, so a
        /// new object passes that rule.
        /// </summary>
        private Int32 _duracaoPadraoVideo = 5;
        private String _nomeDoArquivoPorDataCriacao = String.Empty;
        #endregion

        #region Properties

        /// <summary>
        /// Read-only; DataObjectField(true, false) marks it as the key, not an identity column, for
        /// data-binding tools.
        /// </summary>
        [OtimizaCsla.NotNotifyPropertyChangeAttribute]
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        [OtimizaCsla.NotNotifyPropertyChangeAttribute]
        public Guid Principal_EmpresaId
        {
            get { return _principal_EmpresaId; }
            set
            {
                // The value is compared before assigning, so PropertyHasChanged (which marks the
                // object dirty, reruns this property's rules and raises PropertyChanged) fires
                // only on a real change.
                if (!_principal_EmpresaId.Equals(value))
                {
                    _principal_EmpresaId = value;
                    PropertyHasChanged("Principal_EmpresaId");
                }
            }
        }

        public String NomeArea
        {
            get { return _nomeArea; }
            set
            {
                // Null becomes empty and surrounding spaces are trimmed before the comparison, so
                // setting " Cam 1 " over "Cam 1" raises no change and the stored text never
                // carries outer whitespace.
                if (value == null) value = String.Empty;
                value = value.Trim();

                if (!_nomeArea.Equals(value))
                {
                    _nomeArea = value;
                    PropertyHasChanged("NomeArea");
                }
            }
        }

        public String PastaVideos
        {
            get { return _pastaVideos; }
            set
            {
                if (value == null) value = String.Empty;
                value = value.Trim();

                if (!_pastaVideos.Equals(value))
                {
                    _pastaVideos = value;
                    PropertyHasChanged("PastaVideos");
                }
            }
        }

        public Boolean Ativo
        {
            get { return _ativo; }
            set
            {
                if (!_ativo.Equals(value))
                {
                    _ativo = value;
                    PropertyHasChanged("Ativo");
                }
            }
        }

        public Boolean SubPastaEspecifica
        {
            get { return _subPastaEspecifica; }
            set
            {
                if (!_subPastaEspecifica.Equals(value))
                {
                    _subPastaEspecifica = value;
                    // The field is already false here, so clearing the pattern through the
                    // property raises its own change, and DescricaoSubPastaRule passes because the
                    // flag is off; the old pattern is not kept while the option is disabled.
                    if (!value) DescricaoSubPasta = String.Empty;
                    PropertyHasChanged("SubPastaEspecifica");
                }
            }
        }

        public String DescricaoSubPasta
        {
            get { return _descricaoSubPasta; }
            set
            {
                if (value == null) value = String.Empty;
                value = value.Trim();

                if (!_descricaoSubPasta.Equals(value))
                {
                    _descricaoSubPasta = value;
                    PropertyHasChanged("DescricaoSubPasta");
                }
            }
        }

        /// <summary>
        /// Formats the current time from Otimiza.InternalDateTime.Now with the stored pattern, for
        /// example "yyyyMM" gives year and month as six digits. An empty pattern is returned as is,
        /// because formatting with an empty string would produce the default full date text
        /// instead.
        /// </summary>
        public string VisualizaDescricaoSubPasta
        {
            get
            {
                if (_descricaoSubPasta == string.Empty)
                    return _descricaoSubPasta;

                return Otimiza.InternalDateTime.Now.ToString(_descricaoSubPasta);
            }
        }

        public Boolean NomeArquivoEspecifico
        {
            get { return _nomeArquivoEspecifico; }
            set
            {
                if (!_nomeArquivoEspecifico.Equals(value))
                {
                    _nomeArquivoEspecifico = value;
                    // Same order as SubPastaEspecifica: the flag is cleared first, so the cascade
                    // into DescricaoNomeArquivo leaves DescricaoNomeArquivoRule satisfied.
                    if (!value) DescricaoNomeArquivo = String.Empty;
                    PropertyHasChanged("NomeArquivoEspecifico");
                }
            }
        }

        public String DescricaoNomeArquivo
        {
            get { return _descricaoNomeArquivo; }
            set
            {
                if (value == null) value = String.Empty;
                value = value.Trim();

                if (!_descricaoNomeArquivo.Equals(value))
                {
                    _descricaoNomeArquivo = value;
                    PropertyHasChanged("DescricaoNomeArquivo");
                }
            }
        }

        /// <summary>
        /// Same preview as VisualizaDescricaoSubPasta, applied to the file-name pattern; empty
        /// stays empty.
        /// </summary>
        public string VisualizaDescricaoNomeArquivo
        {
            get
            {
                if (_descricaoNomeArquivo == string.Empty)
                    return _descricaoNomeArquivo;

                return Otimiza.InternalDateTime.Now.ToString(_descricaoNomeArquivo);
            }
        }

        /// <summary>
        /// AddCommonRules keeps this between 0 and 999999.99 inclusive.
        /// </summary>
        public Decimal TamanhoMaximoPastaVideos
        {
            get { return _tamanhoMaximoPastaVideos; }
            set
            {
                if (!_tamanhoMaximoPastaVideos.Equals(value))
                {
                    _tamanhoMaximoPastaVideos = value;
                    PropertyHasChanged("TamanhoMaximoPastaVideos");
                }
            }
        }

        public Boolean ObterDataCriacaoDoNomeDoArquivo
        {
            get { return _obterDataCriacaoDoNomeDoArquivo; }
            set
            {
                if (!_obterDataCriacaoDoNomeDoArquivo.Equals(value))
                {
                    _obterDataCriacaoDoNomeDoArquivo = value;
                    PropertyHasChanged("ObterDataCriacaoDoNomeDoArquivo");
                }
            }
        }

        public Int32 DuracaoPadraoVideo
        {
            get { return _duracaoPadraoVideo; }
            set
            {
                if (!_duracaoPadraoVideo.Equals(value))
                {
                    _duracaoPadraoVideo = value;
                    PropertyHasChanged("DuracaoPadraoVideo");
                }
            }
        }

        public String NomeDoArquivoPorDataCriacao
        {
            get { return _nomeDoArquivoPorDataCriacao; }
            set
            {
                // Unlike the other string setters, this one does not trim.
                if (value == null) value = String.Empty;
                if (!_nomeDoArquivoPorDataCriacao.Equals(value))
                {
                    _nomeDoArquivoPorDataCriacao = value;
                    PropertyHasChanged("NomeDoArquivoPorDataCriacao");
                }
            }
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Protected so callers use New or Get, which let the DataPortal build and initialise the
        /// instance.
        /// </summary>
        protected Area() { /* Force use of Factory Methods */ }

        /// <summary>
        /// Reaches DataPortal_Create, which is RunLocal, so no database call is made and the object
        /// comes back with its rules already checked.
        /// </summary>
        public static Area New(Guid empresaId)
        {
            return DataPortal.Create<Area>(new CreateCriteria(empresaId));
        }

        /// <summary>
        /// Reaches DataPortal_Fetch; a missing row surfaces as an exception rather than a null
        /// result.
        /// </summary>
        public static Area Get(Guid id)
        {
            return DataPortal.Fetch<Area>(new Criteria(id));
        }

        /// <summary>
        /// Deletes by key without loading the object first, through the private
        /// DataPortal_Delete(Criteria).
        /// </summary>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        /// <summary>
        /// The framework uses this key as the object's identity, so two instances with the same _id
        /// count as the same area.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #region Business Methods

        private void AddCustomRules()
        {
            //DescricaoSubPastaRule and DescricaoNomeArquivoRule are instance rules
            //Thus calling AddInstanceBusinessRules()
        }

        /// <summary>
        /// Added as instance rules because both delegates are bound to this object and read its
        /// private fields directly, ignoring the target argument.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            ValidationRules.AddInstanceRule(DescricaoSubPastaRule, "DescricaoSubPasta");
            ValidationRules.AddInstanceRule(DescricaoNomeArquivoRule, "DescricaoNomeArquivo");
        }

        /// <summary>
        /// Each rule is attached to a property name, so it runs whenever PropertyHasChanged reports
        /// that name; the Portuguese texts are the messages that users see.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "NomeArea", "O campo 'Nome da Câmera' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeArea", 50));
            ValidationRules.AddRule(CommonRules.StringRequired, "PastaVideos", "O campo 'Pasta Padrão' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("PastaVideos", 255));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DescricaoSubPasta", 50));
            // The true argument links the two properties both ways: toggling SubPastaEspecifica
            // reruns DescricaoSubPasta's rules, so switching the flag on with an empty pattern
            // breaks the rule at once.
            ValidationRules.AddDependantProperty("SubPastaEspecifica","DescricaoSubPasta", true);

            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DescricaoNomeArquivo", 50));
            ValidationRules.AddDependantProperty("NomeArquivoEspecifico", "DescricaoNomeArquivo", true);

            // Together with the next rule, this bounds the size to 0 through 999999.99; a negative
            // value or 1000000 breaks a rule.
            ValidationRules.AddRule(CommonRules.DecimalMinValue, new CommonRules.DecimalMinValueRuleArgs("TamanhoMaximoPastaVideos", 0));
            ValidationRules.AddRule(CommonRules.DecimalMaxValue, new CommonRules.DecimalMaxValueRuleArgs("TamanhoMaximoPastaVideos", 999999.99m));

            // Together with the next rule, this allows 1 through 59, so 0 and 60 are both
            // rejected.
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("DuracaoPadraoVideo", 1));
            ValidationRules.AddRule(CommonRules.IntegerMaxValue, new CommonRules.IntegerMaxValueRuleArgs("DuracaoPadraoVideo", 59));

            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeDoArquivoPorDataCriacao", 255));
        }

        /// <summary>
        /// Registers the shared rules first; AddCustomRules adds nothing, because the pattern rules
        /// live in AddInstanceBusinessRules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// Passes when the option is off. When it is on, an empty pattern fails first. Otherwise
        /// the current time is formatted with the pattern, the result is thrown away, and a
        /// FormatException marks the pattern as invalid.
        /// </summary>
        private bool DescricaoSubPastaRule(object target, RuleArgs e)
        {
            if (_subPastaEspecifica)
            {
                if (_descricaoSubPasta == string.Empty)
                {
                    e.Description = "A descrição da SubPasta do vídeo deve ser informada";
                    return false;
                }
                try
                {
                    InternalDateTime.Now.ToString(_descricaoSubPasta);
                }
                catch (FormatException)
                {
                    e.Description = "A descrição da SubPasta não esta em um formato valido";
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Mirrors DescricaoSubPastaRule for the file-name pattern: it is skipped when
        /// NomeArquivoEspecifico is false, required when true, and must format without a
        /// FormatException.
        /// </summary>
        private bool DescricaoNomeArquivoRule(object target, RuleArgs e)
        {
            if (_nomeArquivoEspecifico)
            {
                if (_descricaoNomeArquivo == string.Empty)
                {
                    e.Description = "A descrição do nome do arquivo de vídeo deve ser informado";
                    return false;
                }

                try
                {
                    InternalDateTime.Now.ToString(_descricaoNomeArquivo);
                }
                catch (FormatException)
                {
                    e.Description = "A descrição do nome do arquivo não esta em um formato valido";
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Authorization Rules

        /// <summary>
        /// Static so the UI can check the current user's role before calling a factory; the next
        /// three methods follow the same pattern with their own role names.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("AreaViewGroup");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("AreaAddGroup");
        }

        public static bool CanEditObject()
        {
            return ApplicationContext.User.IsInRole("AreaEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("AreaDeleteGroup");
        }

        #endregion

        #region Criteria

        /// <summary>
        /// A distinct type from Criteria, so DataPortal.Create routes it to DataPortal_Create;
        /// Serializable because the portal may send it to a server.
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            public Guid EmpresaId;
            public CreateCriteria(Guid empresaId)
            {
                EmpresaId = empresaId;
            }
        }


        /// <summary>
        /// Carries only the key; DataPortal_Fetch and DataPortal_Delete both take this type.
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

        #region Data Access

        /// <summary>
        /// RunLocal keeps creation on the client. The company id goes straight into the field,
        /// raising no change. CheckRules then runs every rule, so a new object already reports the
        /// empty NomeArea and PastaVideos as broken.
        /// </summary>
        [RunLocal()]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            _principal_EmpresaId = criteria.EmpresaId;

            ApplyEdit();
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Open failures are wrapped together with the connection, so callers get one
                    // exception type for connectivity problems.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Areas_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                // SafeDataReader turns database nulls into defaults such as empty strings,
                // Guid.Empty, false and zero, so the Get* calls in FetchObject do not fail on
                // nulls.
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    // Needed because FetchObject writes the fields directly and skips the setters'
                    // rule checks; without this step, stored data that breaks a rule would look
                    // valid.
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Reads only the first row; no row raises RowNotFoundException, and any conversion or
        /// missing-column error is wrapped in DataReaderException. The values bypass the setters,
        /// so they are not trimmed and do not mark the object dirty.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            if (!dr.Read())
            {
                throw new RowNotFoundException();
            }
            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresaId = dr.GetGuid("Principal_EmpresaId");
                _nomeArea = dr.GetString("NomeArea");
                _pastaVideos = dr.GetString("PastaVideos");
                _ativo = dr.GetBoolean("Ativo");
                _subPastaEspecifica = dr.GetBoolean("SubPastaEspecifica");
                _descricaoSubPasta = dr.GetString("DescricaoSubPasta");
                _nomeArquivoEspecifico = dr.GetBoolean("NomeArquivoEspecifico");
                _descricaoNomeArquivo = dr.GetString("DescricaoNomeArquivo");
                _tamanhoMaximoPastaVideos = dr.GetDecimal("TamanhoMaximoPastaVideos");
                _obterDataCriacaoDoNomeDoArquivo = dr.GetBoolean("ObterDataCriacaoDoNomeDoArquivo");
                _duracaoPadraoVideo = dr.GetInt32("DuracaoPadraoVideo");
                _nomeDoArquivoPorDataCriacao = dr.GetString("NomeDoArquivoPorDataCriacao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Called with the reader still open after the first row; it does nothing as written.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Runs when Save is called on a new object; ExecuteInsert runs before UpdateChildren on
        /// the same open connection.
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
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Areas_Add";
                // Sends all thirteen fields, the client-generated _id included, under names that
                // match the procedure's parameters.
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on every path, so a failed insert never returns
                    // normally from here.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresaId", _principal_EmpresaId);
            cm.Parameters.AddWithValue("@NomeArea", _nomeArea);
            cm.Parameters.AddWithValue("@PastaVideos", _pastaVideos);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
            cm.Parameters.AddWithValue("@SubPastaEspecifica", _subPastaEspecifica);
            cm.Parameters.AddWithValue("@DescricaoSubPasta", _descricaoSubPasta);
            cm.Parameters.AddWithValue("@NomeArquivoEspecifico", _nomeArquivoEspecifico);
            cm.Parameters.AddWithValue("@DescricaoNomeArquivo", _descricaoNomeArquivo);
            cm.Parameters.AddWithValue("@TamanhoMaximoPastaVideos", _tamanhoMaximoPastaVideos);
            cm.Parameters.AddWithValue("@ObterDataCriacaoDoNomeDoArquivo", _obterDataCriacaoDoNomeDoArquivo);
            cm.Parameters.AddWithValue("@DuracaoPadraoVideo", _duracaoPadraoVideo);
            cm.Parameters.AddWithValue("@NomeDoArquivoPorDataCriacao", _nomeDoArquivoPorDataCriacao);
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
                    throw new DatabaseConnectionException(cn, ex);
                }
                // Skips the stored procedure when nothing changed, while UpdateChildren still
                // runs.
                if (base.IsDirty)
                {
                    ExecuteUpdate(cn);
                }

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Areas_Update";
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
            cm.Parameters.AddWithValue("@Principal_EmpresaId", _principal_EmpresaId);
            cm.Parameters.AddWithValue("@NomeArea", _nomeArea);
            cm.Parameters.AddWithValue("@PastaVideos", _pastaVideos);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
            cm.Parameters.AddWithValue("@SubPastaEspecifica", _subPastaEspecifica);
            cm.Parameters.AddWithValue("@DescricaoSubPasta", _descricaoSubPasta);
            cm.Parameters.AddWithValue("@NomeArquivoEspecifico", _nomeArquivoEspecifico);
            cm.Parameters.AddWithValue("@DescricaoNomeArquivo", _descricaoNomeArquivo);
            cm.Parameters.AddWithValue("@TamanhoMaximoPastaVideos", _tamanhoMaximoPastaVideos);
            cm.Parameters.AddWithValue("@ObterDataCriacaoDoNomeDoArquivo", _obterDataCriacaoDoNomeDoArquivo);
            cm.Parameters.AddWithValue("@DuracaoPadraoVideo", _duracaoPadraoVideo);
            cm.Parameters.AddWithValue("@NomeDoArquivoPorDataCriacao", _nomeDoArquivoPorDataCriacao);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Runs when Save is called on an object marked for deletion; it reuses the by-key delete
        /// path with this object's own _id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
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
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Areas_Delete";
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
        /// Returns the saved copy produced by the DataPortal; callers must switch to it, which is
        /// what TrySave does through its ref parameter.
        /// </summary>
        public override Area Save()
        {
            return base.Save();
        }

        /// <summary>
        /// Matches known constraint names inside the SQL message, in order. For example, a
        /// duplicate name on IX_SIVPP_Areas_NomeArea gives the resource text filled with _nomeArea,
        /// and the two foreign keys give fixed texts. Error number 50000 is what SQL Server uses
        /// for RAISERROR with a message string, so the procedure's own text is passed on. Any other
        /// error is rethrown; this method always throws.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("IX_SIVPP_Areas_NomeArea"))
                throw new DatabaseValidationException(String.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_Areas_NomeArea, _nomeArea));

            if (ex.Message.Contains("IX_SIVPP_Areas_Pasta"))
                throw new DatabaseValidationException(String.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_Areas_Pasta, _pastaVideos));

            if (ex.Message.Contains("FK_SIVPP_Videos_SIVPP_Areas"))
                throw new DatabaseValidationException(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_Videos_SIVPP_Areas);

            if (ex.Message.Contains("FK_SIVPP_ServicosAreas_SIVPP_Areas"))
                throw new DatabaseValidationException(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_ServicosAreas_SIVPP_Areas);

            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);

            throw ex;
        }
        #endregion

        #region Try/Retorna Mensagem de Erro

        /// <summary>
        /// On failure the out object stays null and CatchGetBlock puts the error into the message;
        /// on success a fresh Mensagem is returned.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out Area businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Same shape as TryGet, for creation; the out object stays null if New throws.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryNew(Guid empresaId, out Area businessObject)
        {
            businessObject = null;
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            try
            {
                businessObject = New(empresaId);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Deletes by key and reports any exception through CatchDeleteBlock instead of throwing
        /// it.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryDelete(Guid id)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TrySave(ref Area businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            try
            {
                // The null check throws inside the try so that the message can be built from the
                // exception's stack trace, and the method returns before saving.
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                mensagem = new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                // An invalid object is not saved: the message lists the broken rules and the
                // caller's reference is left unchanged.
                if (!businessObject.IsValid)
                {
                    mensagem = new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }
                businessObject.ApplyEdit();
                // Replaces the caller's reference with the saved instance returned by Save, so
                // later edits go to the current copy.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }
            return mensagem;
        }
        #endregion
    }
}
