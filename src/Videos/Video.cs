/*
 * Represents one recorded video that is linked to an inspection, a user and an area, and stores it
 * in SQL Server through CSLA's data portal and stored procedures. Callers get instances only
 * through New, Get or the Try wrappers. New sets the three foreign keys and runs the rules
 * locally, Get opens a connection and loads every column from SIVPP_Videos_Get, and Save sends the
 * object to insert, update or delete according to its state. Setters normalise their input and
 * call PropertyHasChanged, so DataPortal_Update writes only when something changed. Database
 * errors pass through CheckDataBaseRules, and static helpers hash a file and build the dated
 * subfolder path.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text;

using Csla;
using Csla.Data;
using Csla.Validation;
using System.Security.Cryptography;
using System.IO;
using Talberia;
using TalberiaCoreSF;
using CoreLibrary;
using PrincipalLibrary;
using SIVPP.Library.Areas;

namespace SIVPP.Library.Videos
{
    [Serializable()]
    public class Video : BusinessBase<Video>
    {
        /// <summary>
        /// Each instance gets a fresh GUID, so a new video has its key before the insert;
        /// FetchObject overwrites it with the stored Id.
        /// </summary>
        private Guid _id = System.Guid.NewGuid();
        private Guid _sivpp_InspecaoId = System.Guid.Empty;
        private Guid _sivpp_IncluidoUsuarioId = System.Guid.Empty;
        private Guid _sivpp_AreaId = System.Guid.Empty;
        private string _videoNome = string.Empty;
        private string _subPasta = string.Empty;
        private string _hash = string.Empty;
        private DateTime _dataHoraInicio = DateTime.MinValue;
        private DateTime _dataHoraTermino = DateTime.MinValue;
        /// <summary>
        /// Starts at InternalDateTime.Now, so a new video carries its inclusion time without the
        /// caller setting it; a fetch replaces it with the stored value.
        /// </summary>
        private SmartDate _incluidoDataHora = new SmartDate(InternalDateTime.Now);
        private string _arquivoCaminhoOrigem = string.Empty;
        private string _arquivoDuracao = string.Empty;
        private double _segundosGastosCopia = 0;
        private double _tamanhoArquivo = 0;
        /// <summary>
        /// Built with emptyIsMin set to true, so while unset it reads back as DateTime.MinValue and
        /// its DBValue sends DBNull, which stores NULL.
        /// </summary>
        private SmartDate _arquivoCopiadoDataHora = new SmartDate(true);

        #region Business Properties and Methods

        /// <summary>
        /// DataObjectField(true, false) marks Id to data-binding designers as the primary key and
        /// not an identity column; it has no setter because the key is fixed at creation or fetch.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public System.Guid Id
        {
            get { return _id; }
        }

        public System.Guid SIVPP_InspecaoId
        {
            get { return _sivpp_InspecaoId; }
            set
            {
                // Every setter in this class uses the same guard: assigning an equal value does
                // nothing, so it cannot mark the object dirty; otherwise the field is stored and
                // PropertyHasChanged flags the object dirty, re-runs that property's rules and
                // notifies bindings.
                if (!_sivpp_InspecaoId.Equals(value))
                {
                    _sivpp_InspecaoId = value;
                    PropertyHasChanged("SIVPP_InspecaoId");
                }
            }
        }

        public System.Guid SIVPP_IncluidoUsuarioId
        {
            get { return _sivpp_IncluidoUsuarioId; }
            set
            {
                if (!_sivpp_IncluidoUsuarioId.Equals(value))
                {
                    _sivpp_IncluidoUsuarioId = value;
                    PropertyHasChanged("SIVPP_IncluidoUsuarioId");
                }
            }
        }

        public System.Guid SIVPP_AreaId
        {
            get { return _sivpp_AreaId; }
            set
            {
                if (!_sivpp_AreaId.Equals(value))
                {
                    _sivpp_AreaId = value;
                    PropertyHasChanged("SIVPP_AreaId");
                }
            }
        }

        public string VideoNome
        {
            get { return _videoNome; }
            set
            {
                // Null becomes empty and whitespace is trimmed before the comparison, so "  a.mp4
                // " and "a.mp4" count as the same value and the StringRequired rule sees an empty
                // string instead of null.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_videoNome.Equals(value))
                {
                    _videoNome = value;
                    PropertyHasChanged("VideoNome");
                }
            }
        }

        public string SubPasta
        {
            get { return _subPasta; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_subPasta.Equals(value))
                {
                    _subPasta = value;
                    PropertyHasChanged("SubPasta");
                }
            }
        }

        public string Hash
        {
            get { return _hash; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_hash.Equals(value))
                {
                    _hash = value;
                    PropertyHasChanged("Hash");
                }
            }
        }

        public DateTime IncluidoDataHora
        {
            // The same SmartDate also backs IncluidoDataHoraString, so a change through either
            // property shows in both.
            get { return _incluidoDataHora.Date; }
            set
            {
                if (!_incluidoDataHora.Date.Equals(value))
                {
                    // A new SmartDate is built from the value instead of changing the existing one
                    // in place.
                    _incluidoDataHora = new SmartDate(value);
                    PropertyHasChanged("IncluidoDataHora");
                }
            }
        }

        public string IncluidoDataHoraString
        {
            get
            {
                // SmartDate's Text gives the formatted date, or an empty string when no date is
                // set; the StringRequired rule is attached to this string form.
                return _incluidoDataHora.Text;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_incluidoDataHora.Equals(value))
                {
                    // Assigning Text makes SmartDate parse the string; an empty string gives an
                    // empty date, which then fails the StringRequired rule registered in
                    // AddCommonRules.
                    _incluidoDataHora.Text = value;
                    PropertyHasChanged("IncluidoDataHoraString");
                }
            }
        }

        public DateTime DataHoraInicio
        {
            get { return _dataHoraInicio; }
            set
            {
                if (!_dataHoraInicio.Equals(value))
                {
                    _dataHoraInicio = value;
                    PropertyHasChanged("DataHoraInicio");
                }
            }
        }

        public DateTime DataHoraTermino
        {
            get { return _dataHoraTermino; }
            set
            {
                if (!_dataHoraTermino.Equals(value))
                {
                    _dataHoraTermino = value;
                    PropertyHasChanged("DataHoraTermino");
                }
            }
        }

        public string ArquivoDuracao
        {
            get { return _arquivoDuracao; }
            set
            {
                // Unlike the other string setters, this one does not trim, so surrounding spaces
                // stay in the stored duration text.
                if (value == null) value = string.Empty;
                if (!_arquivoDuracao.Equals(value))
                {
                    _arquivoDuracao = value;
                    PropertyHasChanged("ArquivoDuracao");
                }
            }
        }

        public double SegundosGastosCopia
        {
            get { return _segundosGastosCopia; }
            set
            {
                if (!_segundosGastosCopia.Equals(value))
                {
                    _segundosGastosCopia = value;
                    PropertyHasChanged("SegundosGastosCopia");
                }
            }
        }

        public double TamanhoArquivo
        {
            get { return _tamanhoArquivo; }
            set
            {
                if (!_tamanhoArquivo.Equals(value))
                {
                    _tamanhoArquivo = value;
                    PropertyHasChanged("TamanhoArquivo");
                }
            }
        }

        public string ArquivoCaminhoOrigem
        {
            get
            {
                // A stored path takes precedence and is always returned in absolute form through
                // Path.GetFullPath.
                if (!String.IsNullOrEmpty(_arquivoCaminhoOrigem))
                {
                    return Path.GetFullPath(_arquivoCaminhoOrigem);
                }
                else
                {
                    try
                    {
                        Area area;
                        // Only the out parameter is used; any exception raised while finding the
                        // area or building the path below is caught, and the property returns an
                        // empty string.
                        Area.TryGet(SIVPP_AreaId, out area);
                        // Builds PastaVideos\SubPasta\VideoNome after removing every occurrence of
                        // the area GUID's first segment from the name, which undoes the prefix
                        // that VideoDisponivelChild adds. For example, an area id starting
                        // "1a2b3c4d-" and a VideoNome of "1a2b3c4dcam01.mp4" give the file name
                        // "cam01.mp4".
                        return Path.GetFullPath(string.Format("{0}\\{1}\\{2}", area.PastaVideos, _subPasta, _videoNome.Replace(_sivpp_AreaId.ToString().Split('-')[0], string.Empty)));
                    }
                    catch
                    {
                        return string.Empty;
                    }
                }
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                // The trimmed input is compared with the stored value, but what gets stored is its
                // absolute form, so assigning the same relative path again still differs and is
                // reported as a change.
                if (!_arquivoCaminhoOrigem.Equals(value))
                {
                    _arquivoCaminhoOrigem = Path.GetFullPath(value);
                    PropertyHasChanged("ArquivoCaminhoOrigem");
                }
            }
        }

        public DateTime ArquivoCopiadoDataHora
        {
            get { return _arquivoCopiadoDataHora.Date; }
            set
            {
                if (!_arquivoCopiadoDataHora.Date.Equals(value))
                {
                    // Sets the date inside the existing SmartDate, so the emptyIsMin setting from
                    // the field initializer is kept.
                    _arquivoCopiadoDataHora.Date = value;
                    PropertyHasChanged("ArquivoCopiadoDataHora");
                }
            }
        }

        /// <summary>
        /// CSLA's base class uses this value as the object's identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // VideoNome is required and limited to 100 characters; SubPasta may be empty but is
            // capped at 255.
            ValidationRules.AddRule(CommonRules.StringRequired, "VideoNome");
            ValidationRules.AddRule(
              CommonRules.StringMaxLength,
              new CommonRules.MaxLengthRuleArgs("VideoNome", 100));

            ValidationRules.AddRule(
              CommonRules.StringMaxLength,
              new CommonRules.MaxLengthRuleArgs("SubPasta", 255));

            // The required rule sits on the string form of the date, because that is the property
            // users edit as text.
            ValidationRules.AddRule(CommonRules.StringRequired, "IncluidoDataHoraString");
            // Because of this dependency, a change to IncluidoDataHora also re-checks the rules of
            // IncluidoDataHoraString; the true argument makes the link work in both directions.
            ValidationRules.AddDependantProperty("IncluidoDataHora", "IncluidoDataHoraString", true);
        }

        /// <summary>
        /// User-defined shared business rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// User-defined authorization rules.
        /// </summary>
        public static bool CanGetObject()
        {
            // Each Can* method only tests one role name on the current principal; none of the
            // factory or Try methods in this class call them.
            return ApplicationContext.User.IsInRole("VideoGet");
        }

        /// <summary>
        /// User-defined authorization rules.
        /// </summary>
        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("VideoAdd");
        }

        /// <summary>
        /// User-defined authorization rules.
        /// </summary>
        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("VideoUpdate");
        }

        /// <summary>
        /// User-defined authorization rules.
        /// </summary>
        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("VideoDelete");
        }

        /// <summary>
        /// The bulk copy and bulk delete permissions use their own group role names, separate from
        /// the per-object Get, Add, Update and Delete roles.
        /// </summary>
        public static bool CanCopiarVideos()
        {
            return ApplicationContext.User.IsInRole("CopiarVideosExecuteGroup");
        }

        public static bool CanExcluirVideos()
        {
            return ApplicationContext.User.IsInRole("ExcluirVideosExecuteGroup");
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Construtor protegido para prevenir o uso do operador new. 
        /// O uso de New é promovido pelo uso de métodos Factory.
        /// </summary>
        protected Video()
        { /* require use of factory methods */ }

        /// <summary>
        /// Método Factory. Cria um novo objeto e retorna-o.
        /// </summary>
        public static Video New(System.Guid sivpp_InspecaoId, System.Guid sivpp_IncluidoUsuarioId, System.Guid sivpp_AreaId)
        {
            // DataPortal.Create calls DataPortal_Create with these criteria; because that method
            // is marked RunLocal, it runs in the calling process.
            return DataPortal.Create<Video>(new CreateCriteria(sivpp_InspecaoId, sivpp_IncluidoUsuarioId, sivpp_AreaId));
        }

        /// <summary>
        /// Método Factory. Carrega um objeto já existente.
        /// </summary>
        public static Video Get(System.Guid id)
        {
            // The fetch ends in DataPortal_Fetch. If no row matches, the returned object still
            // exists and keeps its default field values.
            return DataPortal.Fetch<Video>(new Criteria(id));
        }

        /// <summary>
        /// Método Factory. Exclui um objeto já existente.
        /// </summary>
        public static void Delete(System.Guid id)
        {
            // Deletes by id without loading the object, through the private DataPortal_Delete
            // overload.
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region Factory Helpers

        /// <summary>
        /// Carries the three foreign keys through the data portal; it is serializable so the portal
        /// can move it between processes.
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            public System.Guid SIVPP_InspecaoId;
            public System.Guid SIVPP_IncluidoUsuarioId;
            public System.Guid SIVPP_AreaId;

            public CreateCriteria(System.Guid sivpp_InspecaoId, System.Guid sivpp_IncluidoUsuarioId, System.Guid sivpp_AreaId)
            {
                this.SIVPP_AreaId = sivpp_AreaId;
                this.SIVPP_InspecaoId = sivpp_InspecaoId;
                this.SIVPP_IncluidoUsuarioId = sivpp_IncluidoUsuarioId;
            }
        }

        /// <summary>
        /// Carries only the key, for fetching and deleting.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public System.Guid Id;

            public Criteria(System.Guid id)
            {
                Id = id;
            }
        }

        #endregion

        #region Data Access

        [RunLocal()]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            // Only the keys are set; every other field keeps its initializer value, including the
            // random Id and the current inclusion time.
            _sivpp_AreaId = criteria.SIVPP_AreaId;
            _sivpp_IncluidoUsuarioId = criteria.SIVPP_IncluidoUsuarioId;
            _sivpp_InspecaoId = criteria.SIVPP_InspecaoId;
            // Running the rules at once makes the new object report VideoNome as required, so
            // IsValid stays false until a name is set.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Busca co DataReader.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            // Esta chamada irá recuperar um objeto ligado a um banco de dados específico
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failure to open is wrapped so callers get a DatabaseConnectionException
                    // that carries the connection; the using block still disposes it.
                    throw new DatabaseConnectionException(cn, ex);
                }

                // Executa a consulta
                ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// Carrega um objeto a partir de um SqlCommand.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Videos_Get";
                // The id is the only parameter of the read procedure.
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                // Abre um reader
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Se não encontramos nada, apenas verifica as regras
                    if (!ReadData(dr))
                    {
                        // When ReadData returns false, the fields keep their defaults and only the
                        // rule state is refreshed.
                        ValidationRules.CheckRules();
                        return;
                    }
                    // Carrega este objeto
                    FetchObject(dr);
                    // Carrega as listas fracas
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Loads object fields.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // Carrega os campos de valor do objeto
            try
            {
                // Column names must match the result set of SIVPP_Videos_Get; SafeDataReader
                // returns empty or zero values for NULL columns instead of throwing.
                _id = dr.GetGuid("Id");
                _sivpp_InspecaoId = dr.GetGuid("SIVPP_InspecaoId");
                _sivpp_IncluidoUsuarioId = dr.GetGuid("SIVPP_IncluidoUsuarioId");
                _sivpp_AreaId = dr.GetGuid("SIVPP_AreaId");
                _videoNome = dr.GetString("VideoNome");
                _subPasta = dr.GetString("SubPasta");
                _hash = dr.GetString("Hash");
                // The current field's EmptyIsMin setting is reused, so the loaded date treats an
                // empty value the same way, and the value is marked as local time.
                _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, System.DateTimeKind.Local);
                _dataHoraInicio = dr.GetDateTime("DataHoraInicio");
                _dataHoraTermino = dr.GetDateTime("DataHoraTermino");
                _arquivoCaminhoOrigem = dr.GetString("ArquivoCaminhoOrigem");
                _segundosGastosCopia = dr.GetDouble("SegundosGastosCopia");
                _tamanhoArquivo = dr.GetDouble("TamanhoArquivo");
                _arquivoDuracao = dr.GetString("ArquivoDuracao");
                _arquivoCopiadoDataHora = dr.GetSmartDate("ArquivoCopiadoDataHora", _arquivoCopiadoDataHora.EmptyIsMin, System.DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                // Any read or conversion failure, such as a missing column, reaches the caller as
                // a DataReaderException.
                throw new DataReaderException(ex);
            }

            // The rules are re-run after loading, so broken-rule state matches the stored data.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Carrega os objetos filhos quando necessário.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Insere um novo objeto no banco de dados.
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

                // Salva o objeto e seus filhos fracos
                ExecuteInsert(cn);
                // UpdateChildren is empty, so an insert is a single stored-procedure call.
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Insere um novo objeto a partir do SqlCommand.
        /// </summary>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Videos_Add";

                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on every path, so a failed insert never returns
                    // normally.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Adiciona os parâmetros do insert.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            // Parameter names must match SIVPP_Videos_Add. The SmartDate fields pass DBValue, so
            // an empty date becomes NULL, while the plain DateTime fields are sent as they are.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@SIVPP_InspecaoId", _sivpp_InspecaoId);
            cm.Parameters.AddWithValue("@SIVPP_IncluidoUsuarioId", _sivpp_IncluidoUsuarioId);
            cm.Parameters.AddWithValue("@SIVPP_AreaId", _sivpp_AreaId);
            cm.Parameters.AddWithValue("@VideoNome", _videoNome);
            cm.Parameters.AddWithValue("@SubPasta", _subPasta);
            cm.Parameters.AddWithValue("@Hash", _hash);
            cm.Parameters.AddWithValue("@IncluidoDataHora", _incluidoDataHora.DBValue);
            cm.Parameters.AddWithValue("@DataHoraInicio", _dataHoraInicio);
            cm.Parameters.AddWithValue("@DataHoraTermino", _dataHoraTermino);
            cm.Parameters.AddWithValue("@ArquivoCaminhoOrigem", _arquivoCaminhoOrigem);
            cm.Parameters.AddWithValue("@ArquivoDuracao", _arquivoDuracao);
            cm.Parameters.AddWithValue("@SegundosGastosCopia", _segundosGastosCopia);
            cm.Parameters.AddWithValue("@TamanhoArquivo", _tamanhoArquivo);
            cm.Parameters.AddWithValue("@ArquivoCopiadoDataHora", _arquivoCopiadoDataHora.DBValue);
        }

        /// <summary>
        /// Metodo que realiza o update no banco de dados.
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

                // Se estamos modificados, executa um update
                if (IsDirty)
                {
                    ExecuteUpdate(cn);
                }

                // atualiza os filhos fracos
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Atualiza o objeto a partir do SqlCommand.
        /// </summary>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Videos_Update";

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
        /// Parâmetros para o update.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            // Uses the same parameter list as AddInsertParameters; the procedure receives @Id
            // together with all the other fields.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@SIVPP_InspecaoId", _sivpp_InspecaoId);
            cm.Parameters.AddWithValue("@SIVPP_IncluidoUsuarioId", _sivpp_IncluidoUsuarioId);
            cm.Parameters.AddWithValue("@SIVPP_AreaId", _sivpp_AreaId);
            cm.Parameters.AddWithValue("@VideoNome", _videoNome);
            cm.Parameters.AddWithValue("@SubPasta", _subPasta);
            cm.Parameters.AddWithValue("@Hash", _hash);
            cm.Parameters.AddWithValue("@IncluidoDataHora", _incluidoDataHora.DBValue);
            cm.Parameters.AddWithValue("@DataHoraInicio", _dataHoraInicio);
            cm.Parameters.AddWithValue("@DataHoraTermino", _dataHoraTermino);
            cm.Parameters.AddWithValue("@ArquivoCaminhoOrigem", _arquivoCaminhoOrigem);
            cm.Parameters.AddWithValue("@ArquivoDuracao", _arquivoDuracao);
            cm.Parameters.AddWithValue("@SegundosGastosCopia", _segundosGastosCopia);
            cm.Parameters.AddWithValue("@TamanhoArquivo", _tamanhoArquivo);
            cm.Parameters.AddWithValue("@ArquivoCopiadoDataHora", _arquivoCopiadoDataHora.DBValue);
        }

        /// <summary>
        /// Atualiza os objetos filhos.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Deleta o objeto da base de dados.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Passes this object's Id to the criteria overload, so deleting an instance and
            // deleting by id run the same code.
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Deleta o objeto da base de dados.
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

                // Executa o delete SQL
                ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Deleta o objeto a partir do SqlCommand.
        /// </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Videos_Delete";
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
        /// The base Save chooses DataPortal_Insert, DataPortal_Update or DataPortal_DeleteSelf from
        /// IsNew and IsDeleted, and returns the object the portal hands back; callers must use that
        /// returned instance.
        /// </summary>
        public override Video Save()
        {
            return base.Save();
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // A violation of IX_SIVPP_VideoNome_Inspecao becomes a resource message that includes
            // the video name. Error number 50000, the number SQL Server gives RAISERROR messages
            // that have no message id, passes the procedure's own text through. Any other
            // SqlException is rethrown.
            if (ex.Message.Contains("IX_SIVPP_VideoNome_Inspecao"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_VideoNome_Inspecao, this._videoNome.ToString()));
            else if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);
            else
                throw ex;
        }

        #endregion

        #region Métodos "Try" Estáticos

        public static Mensagem TryGet(Guid id, out Video businessObject)
        {
            // Exceptions from Get go to ExceptionHandlerBlock, which fills the returned Mensagem;
            // businessObject stays null in that case.
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryNew(Guid sivpp_InspecaoId, Guid sivpp_IncluidoUsuarioId, Guid sivpp_AreaId, out Video businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                // Mirrors TryGet, with the exceptions from New handed to the matching handler.
                businessObject = New(sivpp_InspecaoId, sivpp_IncluidoUsuarioId, sivpp_AreaId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryDelete(Guid id)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                // Mirrors TryGet for deletion by id; nothing is returned except the Mensagem.
                Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TrySave(ref Video businessObject)
        {
            Mensagem mensagem = new Mensagem();
            try
            {
                // A null argument is reported in a Mensagem that includes the stack trace, and
                // nothing is saved.
                if (businessObject == null) throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                // An invalid object is never sent to the database; the message lists its broken
                // rules.
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }

                // ApplyEdit commits any pending edit level before saving. Save can return a
                // different instance, which is why businessObject is passed by ref and reassigned.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchSaveBlock(exception, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Opens the file read-only with FileShare.Read, so a file that another process has open
        /// for reading can still be hashed; a missing file throws to the caller.
        /// </summary>
        public static string CalcularHash(string caminhoArquivo)
        {
            byte[] hash;
            using (FileStream stream = new FileStream(caminhoArquivo, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                // MD5 over the whole stream yields 16 bytes.
                hash = md5.ComputeHash(stream);
            }

            string hashString = string.Empty;
            foreach (byte hashByte in hash)
            {
                // Each byte becomes two lowercase hex digits, for example 0x0A becomes "0a", so
                // the result is 32 characters long.
                hashString += String.Format("{0:x2}", hashByte);
            }

            return hashString;
        }

        public static string ObterCaminhoSubPasta(DateTime dataCriacaoVideo, string nomeArea)
        {
            // The result has leading and trailing backslashes. For an area named "A1" it is
            // \yyyy\MM\dd\A1\, with a four-digit year and a two-digit month and day.
            return string.Format("\\{0}\\{1}\\{2}\\{3}\\", dataCriacaoVideo.ToString("yyyy"), dataCriacaoVideo.ToString("MM"), dataCriacaoVideo.ToString("dd"), nomeArea);
        }

        #endregion

    }
}
