/*
 * Keeps one attached-document record for a company as a CSLA editable business object: setters
 * trim and track changes, validation rules guard field lengths and the due date, and static role
 * checks are offered to callers. New, Get and Delete go through DataPortal to the matching
 * DataPortal_ methods, each of which opens its own connection and calls a SIVPP_DocumentosAnexos
 * stored procedure. The file contents live on disk, not in the row. AtribuirDocumento writes the
 * bytes under a caller-given root folder and rewrites CaminhoRelativo and ArquivoNome, so Save
 * must follow it for the row to point at the new file. TryObterDocumentoAnexo reads the file back
 * from that same path.
 */
namespace SIVPP.Library.DocumentosAnexos
{
    using Csla;
    using Csla.Data;
    using Csla.Validation;
    using Otimiza;
    using PrincipalLibrary;
    using PrincipalLibrary.Historicos;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;

    [Serializable]
    public class DocumentoAnexo : HistoricoBusinessBase<DocumentoAnexo>
    {
        #region "Attributes"

        private Guid _id = Guid.NewGuid();
        private Guid _principal_EmpresasId = Guid.Empty;
        private String _tipo = String.Empty;
        private String _titulo = String.Empty;
        private String _caminhoRelativo = String.Empty;
        private String _arquivoNome = String.Empty;
        private Boolean _possuiVencimento = false;
        /// <summary>
        /// Starts as an empty date whose empty value counts as DateTime.MinValue.
        /// DataVencimentoRule relies on that minimum to detect a missing due date, and FetchObject
        /// reuses this EmptyIsMin setting for null columns.
        /// </summary>
        private SmartDate _vencimentoData = new SmartDate(true);
        /// <summary>
        /// Defaults to the current time from InternalDateTime, so a new record already satisfies
        /// the required IncluidoDataHoraString rule.
        /// </summary>
        private SmartDate _incluidoDataHora = new SmartDate(InternalDateTime.Now);
        private String _incluidoPor = String.Empty;
        /// <summary>
        /// Bytes last assigned by AtribuirDocumento or the DocumentoAnexoBytes setter; no stored
        /// procedure call here sends or reads them, and only SalvarDocumentoAnexo writes them to
        /// disk.
        /// </summary>
        private Byte[] _documentoAnexo;
        /// <summary>
        /// Set by AtribuirDocumento and cleared only after a successful file write;
        /// SalvarDocumentoAnexo returns without doing anything while it is false.
        /// </summary>
        private Boolean _documentoAnexoModificado;

        #endregion

        #region "Properties"

        /// <summary>
        /// Read-only: with no setter, the key changes only at construction or in FetchObject.
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
            set
            {
                if (!_principal_EmpresasId.Equals(value))
                {
                    _principal_EmpresasId = value;
                    PropertyHasChanged("Principal_EmpresasId");
                }
            }
        }

        /// <summary>
        /// Null becomes empty and the value is trimmed before comparing, so assigning "  ab " over
        /// "ab" raises no change notification; the other string setters follow the same pattern.
        /// </summary>
        public String Tipo
        {
            get { return _tipo; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_tipo.Equals(value))
                {
                    _tipo = value;
                    PropertyHasChanged("Tipo");
                }
            }
        }

        public String Titulo
        {
            get { return _titulo; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_titulo.Equals(value))
                {
                    _titulo = value;
                    PropertyHasChanged("Titulo");
                }
            }
        }

        public String CaminhoRelativo
        {
            get { return _caminhoRelativo; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_caminhoRelativo.Equals(value))
                {
                    _caminhoRelativo = value;
                    PropertyHasChanged("CaminhoRelativo");
                }
            }
        }

        public String ArquivoNome
        {
            get { return _arquivoNome; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_arquivoNome.Equals(value))
                {
                    _arquivoNome = value;
                    PropertyHasChanged("ArquivoNome");
                }
            }
        }

        public Boolean PossuiVencimento
        {
            get { return _possuiVencimento; }
            set
            {
                if (!_possuiVencimento.Equals(value))
                {
                    _possuiVencimento = value;
                    PropertyHasChanged("PossuiVencimento");
                }
            }
        }

        /// <summary>
        /// Assigning DateTime.MinValue stores a date equal to the empty minimum, which
        /// DataVencimentoRule then reports as missing when PossuiVencimento is true.
        /// </summary>
        public DateTime VencimentoData
        {
            get { return _vencimentoData.Date; }
            set
            {
                if (!_vencimentoData.Date.Equals(value))
                {
                    _vencimentoData = new SmartDate(value);
                    PropertyHasChanged("VencimentoData");
                }
            }
        }

        /// <summary>
        /// Text form of the same SmartDate that VencimentoData reads, so both always show one
        /// value; setting text parses it into that date, and null is treated as empty text.
        /// </summary>
        public String VencimentoDataString
        {
            get { return _vencimentoData.Text; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_vencimentoData.Equals(value))
                {
                    _vencimentoData.Text = value;
                    PropertyHasChanged("VencimentoDataString");
                }
            }
        }

        public DateTime IncluidoDataHora
        {
            get { return _incluidoDataHora.Date; }
            set
            {
                if (!_incluidoDataHora.Date.Equals(value))
                {
                    _incluidoDataHora = new SmartDate(value);
                    PropertyHasChanged("IncluidoDataHora");
                }
            }
        }

        /// <summary>
        /// Text view of IncluidoDataHora; this string, not the DateTime, carries the required rule,
        /// and the dependant-property link makes a change to either property recheck the other's
        /// rules.
        /// </summary>
        public String IncluidoDataHoraString
        {
            get { return _incluidoDataHora.Text; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_incluidoDataHora.Equals(value))
                {
                    _incluidoDataHora.Text = value;
                    PropertyHasChanged("IncluidoDataHoraString");
                }
            }
        }

        public String IncluidoPor
        {
            get { return _incluidoPor; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_incluidoPor.Equals(value))
                {
                    _incluidoPor = value;
                    PropertyHasChanged("IncluidoPor");
                }
            }
        }

        /// <summary>
        /// Raises PropertyHasChanged on every assignment, even of the same array, and does not set
        /// _documentoAnexoModificado, so assigning here does not cause SalvarDocumentoAnexo to
        /// write a file.
        /// </summary>
        public Byte[] DocumentoAnexoBytes
        {
            get { return _documentoAnexo; }
            set
            {
                _documentoAnexo = value;
                PropertyHasChanged("DocumentoAnexoBytes");
            }
        }

        #endregion

        #region "Primary Key"

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region "Business Rules"

        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Registered as an instance rule because it reads two fields of this object; it is
        /// attached to VencimentoData only, with no dependant-property link to PossuiVencimento.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            ValidationRules.AddInstanceRule(DataVencimentoRule, "VencimentoData");
        }

        /// <summary>
        /// Fails only when a due date is required and the date is still the empty minimum; with
        /// PossuiVencimento false, any date, including an empty one, passes.
        /// </summary>
        private bool DataVencimentoRule(object target, RuleArgs e)
        {
            if (_possuiVencimento && (_vencimentoData.Date == DateTime.MinValue))
            {
                e.Description = "O campo 'Data Vencimento' é obrigatório";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Required and maximum-length rules per field; for example, a six-character Tipo breaks
        /// its 5-character limit. ArquivoNome is capped at 50, and the generated name of at most 22
        /// characters plus an extension fits within that.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Tipo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Tipo", 5));

            ValidationRules.AddRule(CommonRules.StringRequired, "Titulo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Titulo", 255));

            ValidationRules.AddRule(CommonRules.StringRequired, "CaminhoRelativo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CaminhoRelativo", 255));

            ValidationRules.AddRule(CommonRules.StringRequired, "ArquivoNome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ArquivoNome", 50));

            // IncluidoDataHora has no rule of its own; the bidirectional link lets the required
            // check run when either the date or its text changes.
            ValidationRules.AddRule(CommonRules.StringRequired, "IncluidoDataHoraString");            
            ValidationRules.AddDependantProperty("IncluidoDataHora", "IncluidoDataHoraString", true);

            ValidationRules.AddRule(CommonRules.StringRequired, "IncluidoPor");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("IncluidoPor", 50));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region "Authorization Rules"

        /// <summary>
        /// Each static check asks the current CSLA user for one role name. Nothing inside this
        /// class calls them, so callers decide when to enforce them.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("DocumentoAnexoViewGroup");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("DocumentoAnexoAddGroup");
        }

        public static bool CanEditObject()
        {
            return ApplicationContext.User.IsInRole("DocumentoAnexoEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("DocumentoAnexoDeleteGroup");
        }

        #endregion

        #region "Factory Methods"

        /// <summary>
        /// Protected so instances come only from New, Get or DataPortal, which needs a non-public
        /// parameterless constructor.
        /// </summary>
        protected DocumentoAnexo() { }

        #region "Create"

        /// <summary>
        /// Carries the company id to DataPortal_Create; it is serializable so DataPortal can pass
        /// it across a boundary.
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            public Guid EmpresasId;
            public CreateCriteria(Guid empresasId)
            {
                this.EmpresasId = empresasId;
            }
        }

        /// <summary>
        /// Returns a new, unsaved object bound to the given company, with its id already generated.
        /// </summary>
        public static DocumentoAnexo New(Guid empresasId)
        {
            return DataPortal.Create<DocumentoAnexo>(new CreateCriteria(empresasId));
        }

        #endregion 	

        #region "Fetch"

        /// <summary>
        /// Shared by Get and Delete; DataPortal dispatches to DataPortal_Fetch or DataPortal_Delete
        /// according to the operation, with this type as the argument.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public Guid Id;
            public Criteria(Guid id)
            {
                this.Id = id;
            }
        }

        /// <summary>
        /// Fails with RowNotFoundException, raised in FetchObject, when no row matches the id.
        /// </summary>
        public static DocumentoAnexo Get(Guid id)
        {
            return DataPortal.Fetch<DocumentoAnexo>(new Criteria(id));
        }  

        #endregion

        #region "Delete"

        /// <summary>
        /// Deletes the row by id without loading it first; the file on disk is not removed here.
        /// </summary>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #endregion

        #region "Create"

        /// <summary>
        /// RunLocal keeps creation on the calling side, since it touches no database.
        /// </summary>
        [RunLocalAttribute]
        protected void DataPortal_Create(CreateCriteria createCriteria)
        {
            // Assigned through the field, so no PropertyHasChanged is raised for the company id
            // during creation.
            _principal_EmpresasId = createCriteria.EmpresasId;

            //Esse método ApplyEdit() tem que ser chamado no DataPortal_Create() 
            //para que ocorra o vinculo desse objeto com o estado de edição
            ApplyEdit();
            //chama TODAS as validações para atualizar os valores de _isValid e _brokenRules
            ValidationRules.CheckRules();
        }

        #endregion

        #region "Fetch"

        /// <summary>
        /// An open failure is rethrown as DatabaseConnectionException wrapping the connection and
        /// the cause; the using block closes the connection on every path.
        /// </summary>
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

                cm.CommandText = "SIVPP_DocumentosAnexos_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                // SafeDataReader returns default values instead of DBNull, so null text columns
                // load as empty strings.
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    // Rules are checked right after loading because FetchObject writes the fields
                    // directly and no setter has run them; FetchChildren reads nothing here.
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Reads only the first row. Any read or conversion error becomes DataReaderException, and
        /// an empty result becomes RowNotFoundException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            if (dr.Read())
            {
                try
                {
                    _id = dr.GetGuid("Id");
                    _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                    _tipo = dr.GetString("Tipo");
                    _titulo = dr.GetString("Titulo");
                    _caminhoRelativo = dr.GetString("CaminhoRelativo");
                    _arquivoNome = dr.GetString("ArquivoNome");
                    _possuiVencimento = dr.GetBoolean("PossuiVencimento");
                    // A null due date loads as an empty SmartDate using the field's EmptyIsMin
                    // setting, which keeps the minimum-date check in DataVencimentoRule working
                    // for fetched rows.
                    _vencimentoData = dr.GetSmartDate("VencimentoData", _vencimentoData.EmptyIsMin, DateTimeKind.Local);
                    _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
                    _incluidoPor = dr.GetString("IncluidoPor");	
                }
                catch (Exception ex)
                {
                    throw new DataReaderException(ex);
                }
            }
            else
                throw new RowNotFoundException();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion

        #region "Insert"

        /// <summary>
        /// Runs on Save for a new object; the insert and the child update share one open
        /// connection.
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

                cm.CommandText = "SIVPP_DocumentosAnexos_Add";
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
        /// Parameter names must match SIVPP_DocumentosAnexos_Add; this list is identical to
        /// AddUpdateParameters.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@Tipo", _tipo);
            cm.Parameters.AddWithValue("@Titulo", _titulo);
            cm.Parameters.AddWithValue("@CaminhoRelativo", _caminhoRelativo);
            cm.Parameters.AddWithValue("@ArquivoNome", _arquivoNome);
            cm.Parameters.AddWithValue("@PossuiVencimento", _possuiVencimento);

            // When no due date is required, the column gets NULL even if a date was entered, so a
            // later fetch returns an empty date; otherwise DBValue itself yields DBNull for an
            // empty SmartDate.
            if (_possuiVencimento)
            {
                cm.Parameters.AddWithValue("@VencimentoData", _vencimentoData.DBValue);
            }
            else
            {
                cm.Parameters.AddWithValue("@VencimentoData", DBNull.Value);
            }

            cm.Parameters.AddWithValue("@IncluidoDataHora", _incluidoDataHora.DBValue);
            cm.Parameters.AddWithValue("@IncluidoPor", _incluidoPor);
        }

        #endregion

        #region "Update"

        /// <summary>
        /// Runs on Save for an existing object. The update statement is skipped when nothing is
        /// dirty, while UpdateChildren is still called.
        /// </summary>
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

                cm.CommandText = "SIVPP_DocumentosAnexos_Update";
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
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@Tipo", _tipo);
            cm.Parameters.AddWithValue("@Titulo", _titulo);
            cm.Parameters.AddWithValue("@CaminhoRelativo", _caminhoRelativo);
            cm.Parameters.AddWithValue("@ArquivoNome", _arquivoNome);
            cm.Parameters.AddWithValue("@PossuiVencimento", _possuiVencimento);

            // Same NULL rule for the due date as on insert.
            if (_possuiVencimento)
            {
                cm.Parameters.AddWithValue("@VencimentoData", _vencimentoData.DBValue);
            }
            else
            {
                cm.Parameters.AddWithValue("@VencimentoData", DBNull.Value);
            }

            cm.Parameters.AddWithValue("@IncluidoDataHora", _incluidoDataHora.DBValue);
            cm.Parameters.AddWithValue("@IncluidoPor", _incluidoPor);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        #endregion

        #region "Self Deletion"

        /// <summary>
        /// Reached when a loaded object is marked deleted and then saved; it reuses the id-based
        /// delete path.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        #endregion

        #region "Delete"

        /// <summary>
        /// Same connection handling as DataPortal_Fetch.
        /// </summary>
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

                cm.CommandText = "SIVPP_DocumentosAnexos_Delete";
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

        /// <summary>
        /// Returns the object CSLA hands back from the save, which can be a different instance from
        /// this one, so callers should keep the returned reference.
        /// </summary>
        public override DocumentoAnexo Save()
        {
            return base.Save();
        }

        /// <summary>
        /// Error number 50000 becomes a DatabaseValidationException carrying the server message,
        /// and any other SqlException is rethrown; every path throws.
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

        #region "Methods"

        /// <summary>
        /// Builds a forward-slash path for links: "a\\b" and "x.pdf" give "a/b/x.pdf". Only the
        /// folder part has its backslashes replaced.
        /// </summary>
        internal static String ObterDocumentoAnexoUrlCaminhoRelativo(String documentoAnexoCaminhoRelativo, String documentoAenoxoArquivoNome)
        {
            return String.Format("{0}/{1}", documentoAnexoCaminhoRelativo.Replace('\\', '/'), documentoAenoxoArquivoNome);
        }

        public String DocumentoAnexoUrlCaminhoRelativo
        {
            get
            {
                return ObterDocumentoAnexoUrlCaminhoRelativo(_caminhoRelativo, _arquivoNome);
            }
        }

        /// <summary>
        /// Reads the whole file at root\CaminhoRelativo\ArquivoNome into the out array. Any
        /// exception while opening or reading returns false instead of propagating.
        /// </summary>
        public Boolean TryObterDocumentoAnexo(String pastaDocumentoAnexo, out Byte[] documentoAnexo)
        {
            documentoAnexo = null;
            String documentoAnexoPasta = String.Format("{0}\\{1}", pastaDocumentoAnexo, _caminhoRelativo);
            String documentoAnexoCaminhoEArquivo = String.Format("{0}\\{1}", documentoAnexoPasta, _arquivoNome);
            try
            {
                try
                {
                    using (var documentoAnexoStream = new FileStream(documentoAnexoCaminhoEArquivo, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        documentoAnexoStream.Position = 0;
                        // The array is sized from the stream length, so a 1,024-byte file gets a
                        // 1,024-byte array, filled by a single Read call.
                        documentoAnexo = new Byte[documentoAnexoStream.Length];
                        documentoAnexoStream.Read(documentoAnexo, 0, (Int32)documentoAnexoStream.Length);
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }

            return true;
        }

        /// <summary>
        /// Stores the bytes, marks them modified and writes them at once. CaminhoRelativo and
        /// ArquivoNome change as a side effect, and a following Save persists the new location.
        /// </summary>
        public void AtribuirDocumento(Byte[] documentoAnexo, String extension, String pastaDocumentoAnexo)
        {
            _documentoAnexo = documentoAnexo;
            _documentoAnexoModificado = true;
            SalvarDocumentoAnexo(extension, pastaDocumentoAnexo);
        }

        private void SalvarDocumentoAnexo(String extension, String pastaDocumentoAnexo)
        {
            // Null bytes, or no new assignment since the last write, cause an early return, so two
            // calls after one assignment write the file only once.
            if (!_documentoAnexoModificado || _documentoAnexo == null)
            {
                return;
            }

            // Accepts the extension with or without its dot and in any case: "PDF" becomes ".pdf"
            // and passes, while ".png" throws before any field or file is touched.
            var extensaoVerificada = (extension.Contains(".") ? extension : "." + extension).ToLower();
            if (extensaoVerificada != ".jpg" && extensaoVerificada != ".jpeg" && extensaoVerificada != ".pdf")
            {
                throw new Exception("Documento anexo em formato inválido");
            }

            // Change caminho relativo
            var now = InternalDateTime.Now;
            // Files are grouped under a year-and-month folder and then a day folder, taken from
            // InternalDateTime rather than from IncluidoDataHora.
            _caminhoRelativo = String.Format("{0}\\{1}", now.ToString("yyyyMM"), now.ToString("dd"));

            // Change arquivo nome
            var internalArquivoNome = Convert.ToBase64String(_id.ToByteArray());
            // A 16-byte Guid encodes to 24 Base64 characters ending in two '=' signs. Stripping
            // every non-alphanumeric character leaves 22 or fewer, and the cap keeps the name at
            // most 22. Because the name comes from _id, a later document for the same record
            // reuses the same base name.
            internalArquivoNome = Regex.Replace(internalArquivoNome, "[^a-zA-Z0-9]", "");
            if (internalArquivoNome.Length > 22)
            {
                internalArquivoNome = internalArquivoNome.Substring(0, 22);
            }
            // The name keeps the caller's casing, so "PDF" yields a file ending in ".PDF", even
            // though the check above ignored case.
            if (!extension.Contains("."))
            {
                extension = "." + extension;
            }
            _arquivoNome = string.Format("{0}{1}", internalArquivoNome, extension);

            // Both fields were assigned directly, bypassing the setters, so no PropertyHasChanged
            // ran for them; the base-class change hook is called instead.
            AttributesHaveChanged();

            String documentoAnexoPasta = String.Format("{0}\\{1}", pastaDocumentoAnexo, _caminhoRelativo);
            String documentoAnexoCaminhoEArquivo = String.Format("{0}\\{1}", documentoAnexoPasta, _arquivoNome);

            try
            {
                // Creates the dated folder on first use; CreateDirectory also builds any missing
                // parent folders.
                if (!Directory.Exists(documentoAnexoPasta))
                {
                    Directory.CreateDirectory(documentoAnexoPasta);
                }

                try
                {
                    var extensaoMinuscula = extension.ToLower();
                    if (extensaoMinuscula == ".jpg" || extensaoMinuscula == ".jpeg" || extensaoMinuscula == ".pdf")
                    {
                        // FileMode.Create replaces any existing file with the same name.
                        using (var documentoAnexoStream = new FileStream(documentoAnexoCaminhoEArquivo, FileMode.Create))
                        {
                            documentoAnexoStream.Write(_documentoAnexo, 0, _documentoAnexo.Length);
                            documentoAnexoStream.Flush();
                        }
                    }
                    else
                    {
                        throw new Exception("Documento anexo em formato inválido");
                    }
                }
                catch (Exception ex)
                {
                    // Failures surface as an Exception with the original message and the cause as
                    // the inner exception, and CaminhoRelativo and ArquivoNome keep the new values
                    // set above.
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }

            // Cleared only after a successful write, so a failed write leaves the bytes marked for
            // another attempt.
            _documentoAnexoModificado = false;
        }

        #endregion
    }
}
