/*
 * Holds one DadoRncCipp record as a CSLA root editable object with a child list of non-conformity
 * entries, and moves it to and from SQL Server through stored procedures. New builds the object in
 * memory from company, service-order, contact and equipment lookups. Get reads the main row and
 * then the child rows from a second result set. Save either inserts or updates the root row and,
 * in both cases, then passes the same open connection to the child list. Most text setters turn
 * null into empty, trim, and signal a change only when the value really differs, which drives
 * dirty tracking and rule checks. SQL errors from the procedures are turned into
 * DatabaseValidationException messages taken from resources.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.Data.SqlClient;
using System.Linq;
using System.Data;
using Otimiza;
using OtimizaCsla;

using PrincipalLibrary.Historicos;
using SIVPP.Library.Empresas.EmpresasDadosGarraria;

using SIVPP.Library.Equipamento;
using PrincipalLibrary.Contatos;
using SIVPP.Library.OrdemServico;

namespace SIVPP.Library.DadoRNC.DadoRncCipp
{
    ///<summary>
    /// Objeto Negócio: DadoRNCCIPP (read/write).<br/>
    /// Este é um objeto [Root].<br/>
    /// </summary>
    [Serializable]
    public class DadoRncCipp : HistoricoBusinessBase<DadoRncCipp>
    {
        #region Atributos Business

        /// <summary>
        /// A new Guid is made for every instance, so a new record has its key before it is
        /// inserted. FetchObject overwrites it with the stored Id, and GetIdValue and the delete
        /// Criteria both use it.
        /// </summary>
        private System.Guid _id = System.Guid.NewGuid();
        private System.Guid _principal_EmpresasId = System.Guid.Empty;
        private System.Guid _sIVPP_OrdensServicoId = System.Guid.Empty;
        private System.Guid _sIVPP_OrdensServicoItensId = System.Guid.Empty;
        private string _carimboResponsavelTecnico = string.Empty;
        private string _carimboInspetor = string.Empty;
        /// <summary>
        /// A new object defaults its issue date to InternalDateTime.Now at construction. A fetched
        /// row replaces this value.
        /// </summary>
        private Csla.SmartDate _dataEmissao = new SmartDate(InternalDateTime.Now);
        private string _numero = string.Empty;
        private string _cippNumero = string.Empty;
        private string _veiculoPlaca = string.Empty;
        /// <summary>
        /// No setter exposes this flag. It comes only from the equipment's VerificaCarro0 at create
        /// time or from the fetched row.
        /// </summary>
        private bool _veiculoPlacaAguardando = false;
        private string _espessuraMinimaLocalizacao = string.Empty;
        private bool _localMedidasNoRelatorio = false;
        private string _inspecaoRepresentanteNome = string.Empty;
        private string _inspecaoLocalidadeData = string.Empty;
        private string _reinspecaoRepresentanteNome = string.Empty;
        private string _reinspecaoLocalidadeData = string.Empty;
        private string _observacao = string.Empty;
        private bool _documentoImpresso = false;
        private System.Guid _inspecaoId = System.Guid.Empty;

        /// <summary>
        /// _localInspecaoNome and _localReinspecaoNome are filled from the company lookup, while
        /// _inspetorNome and _responsavelTecnicoNome are filled only by FetchObject. None of these
        /// four is sent to the insert or update procedures.
        /// </summary>
        private string _localInspecaoNome = string.Empty;
        private string _localReinspecaoNome = string.Empty;
        private string _inspetorNome = string.Empty;
        private string _responsavelTecnicoNome = string.Empty;
        /// <summary>
        /// The child list is created empty in DataPortal_Create and replaced in FetchChildren.
        /// IsValid, IsDirty and UpdateChildren all dereference it without a check, so one of those
        /// two paths must have run first.
        /// </summary>
        private DadoRncCippNaoConformidadeList _dadosNaoConforme;

        #endregion
        #region Propriedades Business

        [NotNotifyPropertyChange]
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        [NotNotifyPropertyChange]
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        [NotNotifyPropertyChange]
        public Guid SIVPP_OrdensServicoId
        {
            get { return _sIVPP_OrdensServicoId; }
        }

        [NotNotifyPropertyChange]
        public Guid SIVPP_OrdensServicoItensId
        {
            get { return _sIVPP_OrdensServicoItensId; }
        }

        /// <summary>
        /// All trimmed text properties follow this pattern: null becomes empty, the value is
        /// trimmed, and PropertyHasChanged fires only when the trimmed value differs. For example,
        /// setting "  X " over a stored "X" marks nothing dirty.
        /// </summary>
        public string CarimboResponsavelTecnico
        {
            get { return this._carimboResponsavelTecnico; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._carimboResponsavelTecnico.Equals(value))
                {
                    this._carimboResponsavelTecnico = value;
                    this.PropertyHasChanged("CarimboResponsavelTecnico");
                }
            }
        }

        public string CarimboInspetor
        {
            get { return this._carimboInspetor; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._carimboInspetor.Equals(value))
                {
                    this._carimboInspetor = value;
                    this.PropertyHasChanged("CarimboInspetor");
                }
            }
        }



        /// <summary>
        /// DataEmissao and DataEmissaoString share the same SmartDate field. This setter compares
        /// only the Date part and replaces the whole SmartDate when it differs.
        /// </summary>
        public DateTime DataEmissao
        {
            get { return this._dataEmissao.Date; }
            set
            {
                if (!this._dataEmissao.Date.Equals(value))
                {
                    this._dataEmissao = new SmartDate(value);
                    this.PropertyHasChanged("DataEmissao");
                }
            }
        }

        /// <summary>
        /// This is the text view of the same SmartDate, and assigning Text lets SmartDate parse the
        /// string. The StringRequired rule on this name reports an empty date text.
        /// </summary>
        public string DataEmissaoString
        {
            get { return this._dataEmissao.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!this._dataEmissao.Equals(value))
                {
                    this._dataEmissao.Text = value;
                    this.PropertyHasChanged("DataEmissaoString");
                }
            }
        }

        public string Numero
        {
            get { return this._numero; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._numero.Equals(value))
                {
                    this._numero = value;
                    this.PropertyHasChanged("Numero");
                }
            }
        }

        public string CippNumero
        {
            get { return this._cippNumero; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._cippNumero.Equals(value))
                {
                    this._cippNumero = value;
                    this.PropertyHasChanged("CippNumero");
                }
            }
        }

        /// <summary>
        /// This property is read-only. When the stored plate is empty it returns "AGD-PLACA", which
        /// is nine characters and so fits the length limit of 9. Because the getter never returns
        /// empty, the StringRequired rule on VeiculoPlaca does not fail. Insert and update send the
        /// raw field, so an empty plate is stored as empty.
        /// </summary>
        public string VeiculoPlaca
        {
            get
            {
                if (this._veiculoPlaca == string.Empty)
                {
                    return "AGD-PLACA";
                }
                else
                {
                    return this._veiculoPlaca;
                }
            }
        }

        public bool VeiculoPlacaAguardando
        {
            get { return this._veiculoPlacaAguardando; }
        }

        public string EspessuraMinimaLocalizacao
        {
            get { return this._espessuraMinimaLocalizacao; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._espessuraMinimaLocalizacao.Equals(value))
                {
                    this._espessuraMinimaLocalizacao = value;
                    this.PropertyHasChanged("EspessuraMinimaLocalizacao");
                }
            }
        }

        /// <summary>
        /// The bool setters compare with Equals, so only a real flip marks the object dirty and
        /// rechecks rules.
        /// </summary>
        public bool LocalMedidasNoRelatorio
        {
            get { return this._localMedidasNoRelatorio; }
            set
            {
                if (!this._localMedidasNoRelatorio.Equals(value))
                {
                    this._localMedidasNoRelatorio = value;
                    this.PropertyHasChanged("LocalMedidasNoRelatorio");
                }
            }
        }

        public string InspecaoRepresentanteNome
        {
            get { return this._inspecaoRepresentanteNome; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._inspecaoRepresentanteNome.Equals(value))
                {
                    this._inspecaoRepresentanteNome = value;
                    this.PropertyHasChanged("InspecaoRepresentanteNome");
                }
            }
        }

        public string InspecaoLocalidadeData
        {
            get { return this._inspecaoLocalidadeData; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._inspecaoLocalidadeData.Equals(value))
                {
                    this._inspecaoLocalidadeData = value;
                    this.PropertyHasChanged("InspecaoLocalidadeData");
                }
            }
        }

        public string ReinspecaoRepresentanteNome
        {
            get { return this._reinspecaoRepresentanteNome; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._reinspecaoRepresentanteNome.Equals(value))
                {
                    this._reinspecaoRepresentanteNome = value;
                    this.PropertyHasChanged("ReinspecaoRepresentanteNome");
                }
            }
        }

        public string ReinspecaoLocalidadeData
        {
            get { return this._reinspecaoLocalidadeData; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._reinspecaoLocalidadeData.Equals(value))
                {
                    this._reinspecaoLocalidadeData = value;
                    this.PropertyHasChanged("ReinspecaoLocalidadeData");
                }
            }
        }

        public string Observacao
        {
            get { return this._observacao; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._observacao.Equals(value))
                {
                    this._observacao = value;
                    this.PropertyHasChanged("Observacao");
                }
            }
        }

        /// <summary>
        /// Stays empty until PreencherLocalReinspecao finds a company row.
        /// </summary>
        public string LocalReinspecaoNome
        {
            get { return this._localReinspecaoNome; }
        }
        /// <summary>
        /// Filled only during create by PreencherLocalInspecao. FetchObject does not read it, so on
        /// a fetched object it is empty.
        /// </summary>
        public string LocalInspecaoNome
        {
            get { return this._localInspecaoNome; }
        }

        /// <summary>
        /// Only FetchObject sets this name and InspetorNome, so on a newly created object both
        /// return empty.
        /// </summary>
        public string ResponsavelTecnicoNome
        {
            get { return this._responsavelTecnicoNome; }
        }
        public string InspetorNome
        {
            get { return this._inspetorNome; }
        }

        /// <summary>
        /// There is no setter. The list is replaced only by create and fetch, and callers edit its
        /// entries in place.
        /// </summary>
        public DadoRncCippNaoConformidadeList DadosNaoConforme
        {
            get { return this._dadosNaoConforme; }
        }

        public bool DocumentoImpresso
        {
            get { return this._documentoImpresso; }
            set
            {
                if (!this._documentoImpresso.Equals(value))
                {
                    this._documentoImpresso = value;
                    this.PropertyHasChanged("DocumentoImpresso");
                }
            }
        }

        /// <summary>
        /// Changing this marks the root dirty, and its value is saved with both the insert and the
        /// update procedures.
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid InspecaoId
        {
            get { return this._inspecaoId; }
            set
            {
                if (!this._inspecaoId.Equals(value))
                {
                    this._inspecaoId = value;
                    this.PropertyHasChanged("InspecaoId");
                }
            }
        }


        #endregion
        #region Validação Business

        /// <summary>
        /// The object is valid only when its own rules and the child list are both valid. A broken
        /// child entry therefore stops Save just like a broken root property does.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return base.IsValid
                   && _dadosNaoConforme.IsValid;
            }
        }
        /// <summary>
        /// A change made only inside the child list also counts as dirty, so Save still reaches
        /// DataPortal_Update. There, base.IsDirty decides whether the root row is written.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return base.IsDirty
                   || _dadosNaoConforme.IsDirty;
            }
        }
        /// <summary>
        /// CSLA identifies this object by the record Guid.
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
            //Rotina comum do MDC, exemplo: campos requiridos, campos de tamanho de caracteres e campos de Inteiros não negativos.
            base.ValidationRules.AddRule(CommonRules.StringRequired, "DataEmissaoString", "Informe a data de emissão do documento");
            // The dependency runs in both directions, so setting DataEmissao also reruns the
            // StringRequired rule attached to DataEmissaoString, and the reverse.
            base.ValidationRules.AddDependantProperty("DataEmissao", "DataEmissaoString", true);
            // Length limits: Numero may hold 30 characters and CippNumero 20.
            base.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Numero", 30));
            base.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CippNumero", 20));

            base.ValidationRules.AddRule(CommonRules.StringRequired, "VeiculoPlaca", "Informe a placa do veículo");
            base.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("VeiculoPlaca", 9));
            base.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("EspessuraMinimaLocalizacao", 255, "Espessura mínima excedeu número máximo de 255 caracteres"));

            // Both inspection fields are required and limited to 255 characters. The reinspection
            // fields are only length-limited, so they may stay empty.
            base.ValidationRules.AddRule(CommonRules.StringRequired, "InspecaoRepresentanteNome", "Nome do representante deve ser informado.");
            base.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("InspecaoRepresentanteNome", 255));
            base.ValidationRules.AddRule(CommonRules.StringRequired, "InspecaoLocalidadeData", "Localidade e data excedeu número máximo de 255 caracteres");
            base.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("InspecaoLocalidadeData", 255));
            base.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ReinspecaoRepresentanteNome", 255, "Nome do representante ma inspeção excedeu número máximo de 255 caracteres"));
            base.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ReinspecaoLocalidadeData", 255, "Localidade e data da reinspeção excedeu número máximo de 255 caracteres"));
        }

        /// <summary>
        /// CSLA calls this to register the rules for the type. The common rules are added first,
        /// then the custom ones.
        /// </summary>
        protected override void AddBusinessRules()
        {
            //Adição das regras do programador para o MDC RuleHandler.
            AddCommonRules();

            AddCustomRules();
        }

        #endregion
        #region Autorização Business

        /// <summary>
        /// Each permission check asks the current principal for one fixed role name. Nothing in
        /// this class calls these checks, so they guard nothing unless a caller uses them.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("DadoRncCippViewGroup");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("DadoRncCippAddGroup");
        }

        public static bool CanEditObject()
        {
            return ApplicationContext.User.IsInRole("DadoRncCippEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("DadoRncCippDeleteGroup");
        }
        #endregion
        #region Factory Methods Business

        protected DadoRncCipp()
        {
            /* force use of factory methods */
        }

        /// <summary>
        /// Cria um novo objeto do tipo <see cref="DadoRncCipp"/>.
        /// </summary>
        /// <returns>Retorna o novo objeto do tipo <see cref="DadoRncCipp"/>.</returns>
        /// <seealso cref="CreateCriteria"/>
        public static DadoRncCipp New(System.Guid empresaId, System.Guid ordemServicoId, Guid ordemServicoItemId, string carimboInspetor, string carimboResponsavelTecnico, System.Guid equipamentoId, string cippNumero, string numeroRNC, Guid inspecaoId)
        {
            // Wraps every argument in a CreateCriteria so the data portal routes the call to
            // DataPortal_Create(CreateCriteria).
            return DataPortal.Create<DadoRncCipp>(new CreateCriteria(empresaId, ordemServicoId, ordemServicoItemId, carimboInspetor, carimboResponsavelTecnico, equipamentoId, cippNumero, numeroRNC, inspecaoId));
        }

        /// <summary>
        /// Carrega o objeto através do Id.
        /// </summary>
        /// <param name="id">Id do objeto</param>
        /// <returns>Retorna o objeto <see cref="DadoRncCipp"/> carregado.</returns>
        public static DadoRncCipp Get(System.Guid id)
        {
            // Routes to DataPortal_Fetch. An Id with no row ends in RowNotFoundException from
            // FetchObject.
            return DataPortal.Fetch<DadoRncCipp>(new Criteria(id));
        }

        /// <summary>
        /// Exclui o objeto através do Id.
        /// </summary>
        /// <param name="id">Id do objeto</param>
        public static void Delete(System.Guid id)
        {
            // Needs two round trips: the record is loaded first, then marked for deletion.
            // ApplyEdit commits the edit level, and Save runs DataPortal_DeleteSelf, which calls
            // the delete procedure with the loaded Id.
            DadoRncCipp obj = DadoRncCipp.Get(id);
            obj.Delete();
            obj.ApplyEdit();
            obj.Save();
        }

        /// <summary>
        /// RunLocal makes CSLA run this create in the caller's process. The lookups in the
        /// Preencher methods still query through their own list objects.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {

            // Fields are written directly rather than through setters, so building a new object
            // raises no change notices.
            this._principal_EmpresasId = criteria.EmpresaId;
            this._sIVPP_OrdensServicoId = criteria.OrdemServicoId;
            this._sIVPP_OrdensServicoItensId = criteria.OrdemServicoItemId;
            _carimboInspetor = criteria.CarimboInspetor;
            _carimboResponsavelTecnico = criteria.CarimboResponsavelTecnico;
            _cippNumero = criteria.CippNumero;
            _numero = criteria.NumeroRNC;
            // The empty list must exist before IsValid or IsDirty are read, including the rule
            // check at the end of this method.
            _dadosNaoConforme = DadoRncCippNaoConformidadeList.New();
            _inspecaoId = criteria.inspecaoId;
            // The company and service-order ids are assigned above because the lookups below read
            // them. The order is: company-based inspection place, then the representative, then
            // the equipment data.
            PreencherLocalInspecao();
            PreencherRepresentante();
            PreencherDadosEquipamento(criteria);

            // Rules are checked only after all lookups have filled the fields. That way a new
            // object shows broken rules at once, for example an empty representative name when no
            // contact was found.
            base.ApplyEdit();
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // Each data portal call opens its own connection. Only a failure to open is wrapped in
            // DatabaseConnectionException; later errors propagate as they are.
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
                // The procedure returns the main row as the first result set and the
                // non-conformity rows as the second.
                cm.CommandText = "SIVPP_DadosRNCCIPP_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Order matters here. The main row is read and validated first. Then the
                    // reader moves to the second result set for the non-conformity children.
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }


        }

        private void FetchObject(SafeDataReader dr)
        {
            // With zero rows the fetch throws RowNotFoundException. Only the first row is read.
            if (!dr.Read())
            {
                throw new RowNotFoundException();
            }
            try
            {
                // Any error while reading columns, such as a missing column or a wrong type, is
                // rethrown as DataReaderException wrapping the original.
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _sIVPP_OrdensServicoId = dr.GetGuid("SIVPP_OrdensServicoId");
                _sIVPP_OrdensServicoItensId = dr.GetGuid("SIVPP_OrdensServicoItensId");
                _carimboInspetor = dr.GetString("CarimboInspetor");
                _carimboResponsavelTecnico = dr.GetString("CarimboResponsavelTecnico");
                // Passing EmptyIsMin keeps the default field's empty-date mode for the loaded
                // value, and the value is read as local time.
                _dataEmissao = dr.GetSmartDate("DataEmissao", _dataEmissao.EmptyIsMin, DateTimeKind.Local);
                _numero = dr.GetString("Numero");
                _cippNumero = dr.GetString("CippNumero");
                _veiculoPlaca = dr.GetString("VeiculoPlaca");
                _veiculoPlacaAguardando = dr.GetBoolean("VeiculoPlacaAguardando");
                _espessuraMinimaLocalizacao = dr.GetString("EspessuraMinimaLocalizacao");
                _localMedidasNoRelatorio = dr.GetBoolean("LocalMedidasNoRelatorio");
                _inspecaoRepresentanteNome = dr.GetString("InspecaoRepresentanteNome");
                _inspecaoLocalidadeData = dr.GetString("InspecaoLocalidadeData");
                _reinspecaoRepresentanteNome = dr.GetString("ReinspecaoRepresentanteNome");
                _reinspecaoLocalidadeData = dr.GetString("ReinspecaoLocalidadeData");
                _observacao = dr.GetString("Observacao");
                _documentoImpresso = dr.GetBoolean("DocumentoImpresso");
                _inspecaoId = dr.GetGuid("InspecaoId");
                _inspetorNome = dr.GetString("InspetorNome");
                _responsavelTecnicoNome = dr.GetString("ResponsavelTecnicoNome");
            }
            catch (Exception e)
            {
                throw new DataReaderException(e);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
            // Moves the reader to the second result set, which the child list then reads.
            dr.NextResult();
            this._dadosNaoConforme = DadoRncCippNaoConformidadeList.Get(dr);
        }

        /// <summary>
        /// On insert the root row is written first and the children after it, on the same
        /// connection, so the parent row exists before any child row is saved.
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
                cm.CommandText = "SIVPP_DadosRNCCIPP_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on every path, so a failed insert always ends in
                    // an exception.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Sends 20 parameters that match AddUpdateParameters one for one. The plate goes as the
        /// raw field, not the "AGD-PLACA" text from the getter.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoItensId", _sIVPP_OrdensServicoItensId);
            cm.Parameters.AddWithValue("@CarimboInspetor", _carimboInspetor);
            cm.Parameters.AddWithValue("@CarimboResponsavelTecnico", _carimboResponsavelTecnico);
            // DBValue lets an empty SmartDate go to the database as a null.
            cm.Parameters.AddWithValue("@DataEmissao", this._dataEmissao.DBValue);
            cm.Parameters.AddWithValue("@Numero", _numero);
            cm.Parameters.AddWithValue("@CippNumero", _cippNumero);
            cm.Parameters.AddWithValue("@VeiculoPlaca", _veiculoPlaca);
            cm.Parameters.AddWithValue("@VeiculoPlacaAguardando", _veiculoPlacaAguardando);
            cm.Parameters.AddWithValue("@EspessuraMinimaLocalizacao", _espessuraMinimaLocalizacao);
            cm.Parameters.AddWithValue("@LocalMedidasNoRelatorio", _localMedidasNoRelatorio);
            cm.Parameters.AddWithValue("@InspecaoRepresentanteNome", _inspecaoRepresentanteNome);
            cm.Parameters.AddWithValue("@InspecaoLocalidadeData", _inspecaoLocalidadeData);
            cm.Parameters.AddWithValue("@ReinspecaoRepresentanteNome", _reinspecaoRepresentanteNome);
            cm.Parameters.AddWithValue("@ReinspecaoLocalidadeData", _reinspecaoLocalidadeData);
            cm.Parameters.AddWithValue("@Observacao", _observacao);
            cm.Parameters.AddWithValue("@DocumentoImpresso", _documentoImpresso);
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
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
                // base.IsDirty covers only the root's own fields, unlike the overridden IsDirty.
                // When only children changed, the update procedure is skipped, but the children
                // are still saved.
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
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_DadosRNCCIPP_Update";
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
        /// Holds the same parameter set as the insert. Any new column must be added to both lists
        /// and to both procedures.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoItensId", _sIVPP_OrdensServicoItensId);
            cm.Parameters.AddWithValue("@CarimboInspetor", _carimboInspetor);
            cm.Parameters.AddWithValue("@CarimboResponsavelTecnico", _carimboResponsavelTecnico);
            cm.Parameters.AddWithValue("@DataEmissao", this._dataEmissao.DBValue);
            cm.Parameters.AddWithValue("@Numero", _numero);
            cm.Parameters.AddWithValue("@CippNumero", _cippNumero);
            cm.Parameters.AddWithValue("@VeiculoPlaca", _veiculoPlaca);
            cm.Parameters.AddWithValue("@VeiculoPlacaAguardando", _veiculoPlacaAguardando);
            cm.Parameters.AddWithValue("@EspessuraMinimaLocalizacao", _espessuraMinimaLocalizacao);
            cm.Parameters.AddWithValue("@LocalMedidasNoRelatorio", _localMedidasNoRelatorio);
            cm.Parameters.AddWithValue("@InspecaoRepresentanteNome", _inspecaoRepresentanteNome);
            cm.Parameters.AddWithValue("@InspecaoLocalidadeData", _inspecaoLocalidadeData);
            cm.Parameters.AddWithValue("@ReinspecaoRepresentanteNome", _reinspecaoRepresentanteNome);
            cm.Parameters.AddWithValue("@ReinspecaoLocalidadeData", _reinspecaoLocalidadeData);
            cm.Parameters.AddWithValue("@Observacao", _observacao);
            cm.Parameters.AddWithValue("@DocumentoImpresso", _documentoImpresso);
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
        }

        /// <summary>
        /// Passes the open connection and this object as parent, so the children are written
        /// through the same connection.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
            _dadosNaoConforme.Update(cn, this);
        }

        protected override void DataPortal_DeleteSelf()
        {
            // Deletes by the object's own Id through the same path that Criteria-based deletion
            // uses.
            DataPortal_Delete(new Criteria(this._id));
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
                cm.CommandText = "SIVPP_DadosRNCCIPP_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // If the delete procedure is blocked by existing non-conformity rows,
                    // CheckDataBaseRules reports that with this record's Numero.
                    CheckDataBaseRules(ex);
                }
            }
        }


        /// <summary>
        /// As with any CSLA Save, the data portal returns the saved object, so callers should keep
        /// working with the returned instance.
        /// </summary>
        public override DadoRncCipp Save()
        {
            return base.Save();
        }

        #endregion
        #region Métodos Complementares

        /// <summary>
        /// Looks for constraint names inside the SQL error message and throws the matching resource
        /// message; the first match wins. For example, a delete refused by
        /// FK_DadosRNCCIPP_DadosRncNaoConformidade produces the exclusion message formatted with
        /// _numero. An error numbered 50000 passes its own message on, and any other error is
        /// rethrown, so this method never returns normally.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("FK_CIPP_DadosRNCCIPP"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_CIPP_DadosRNCCIPP_Cadastro));
            if (ex.Message.Contains("FK_DadosRNCCIPP_DadosRncNaoConformidade"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_DadosRNCCIPP_DadosRncNaoConformidade_Exclusao, _numero));
            if (ex.Message.Contains("FK_SIVPP_DadosRNCCIPP_SIVPP_ResponsaveisInspecaoIns"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_DadosRNCCIPP_SIVPP_ResponsaveisInspecaoIns_Cadastro));
            if (ex.Message.Contains("FK_LocalInspecao_DadosRNCCIPP"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_LocalInspecao_DadosRNCCIPP_Cadastro));
            if (ex.Message.Contains("FK_SIVPP_DadosRNCCIV_SIVPP_OrdensServicoItens"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_DadosRNCCIV_SIVPP_OrdensServicoItens_Cadastro));
            if (ex.Message.Contains("FK_SIVPP_DadosRNCCIPP_SIVPP_ResponsaveisInspecaoRT"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_DadosRNCCIPP_SIVPP_ResponsaveisInspecaoRT_Cadastro));
            // SQL Server gives the number 50000 to errors raised with a message text, so such
            // procedure messages reach the user as they are.
            if (ex.Number == 50000) //Mensagens de erro lançados por SP's
                throw new DatabaseValidationException(ex.Message);
            throw ex;
        }


        private void PreencherLocalInspecao()
        {
            // Only the first company row is used. If no row is found, both the place name and the
            // place/date text stay empty, and the required rule on InspecaoLocalidadeData then
            // reports it.
            EmpresaDadoGarrariaComFinanceiroViewListInfo listaEmpresa = EmpresaDadoGarrariaComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(_principal_EmpresasId);
            if (listaEmpresa.Count > 0)
            {
                _localInspecaoNome = listaEmpresa[0].NomeRazaoSocial;

                _inspecaoLocalidadeData = FormatarLocalInspecaoData(listaEmpresa[0]);
            }
        }

        public void PreencherLocalReinspecao()
        {
            // This method is public and writes through the ReinspecaoLocalidadeData setter, so
            // unlike the create-time fill it trims, marks the object dirty and reruns rules. The
            // representative is filled even when no company row is found.
            EmpresaDadoGarrariaComFinanceiroViewListInfo listaEmpresa = EmpresaDadoGarrariaComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(_principal_EmpresasId);
            if (listaEmpresa.Count > 0)
            {
                _localReinspecaoNome = listaEmpresa[0].NomeRazaoSocial;
                this.ReinspecaoLocalidadeData = FormatarLocalInspecaoData(listaEmpresa[0]);
            }

            this.PreencherRepresentanteReinspecao();
        }

        private string FormatarLocalInspecaoData(EmpresaDadoGarrariaComFinanceiroViewChildInfo empresa)
        {
            // Takes the first equipment row of the service order and expects at least one to
            // exist. When PossuiCTPP is true, the CTPP city and state are used; otherwise the
            // company's are.
            EquipamentoViewChildInfo equipamento = SIVPP.Library.Equipamento.EquipamentoViewListInfo.GetByOrdemServicoId(_sIVPP_OrdensServicoId)[0];
            string municipio = equipamento.PossuiCTPP == true ? equipamento.CTPPEquipamentoMunicipio : empresa.Municipio;
            string uf = equipamento.PossuiCTPP == true ? equipamento.CTPPEquipamentoUf : empresa.UF;

            // NumeroLi is left-padded with zeros to four characters. For example, NumeroLi "7"
            // with PossuiCTPP false gives "0007-" plus the company's city, "/", its UF, "-" and
            // today's date as dd/MM/yyyy. The current date is used, not DataEmissao.
            return empresa.NumeroLi.PadLeft(4, '0') + "-" + municipio + "/" + uf + "-" + InternalDateTime.Now.Date.ToString("dd/MM/yyyy");
        }

        private void PreencherRepresentante()
        {
            // The name follows a chain from the service order to its driver contact id to that
            // contact's NomeRazaoSocial. If either lookup is empty, the name stays empty and
            // StringRequired flags it.
            OrdemServicoViewListInfo listaOS = OrdemServicoViewListInfo.GetById(_sIVPP_OrdensServicoId);
            if (listaOS.Count > 0)
            {
                ContatoViewListInfo listaContatos = ContatoViewListInfo.GetById(listaOS[0].Principal_ContatosCondutorId);
                if (listaContatos.Count > 0)
                {
                    _inspecaoRepresentanteNome = listaContatos[0].NomeRazaoSocial;

                }
            }
        }

        private void PreencherRepresentanteReinspecao()
        {
            // Uses the same lookup chain as PreencherRepresentante, but assigns through the
            // ReinspecaoRepresentanteNome setter, so the value is trimmed and the object marked
            // dirty.
            OrdemServicoViewListInfo listaOS = OrdemServicoViewListInfo.GetById(_sIVPP_OrdensServicoId);
            if (listaOS.Count > 0)
            {
                ContatoViewListInfo listaContatos = ContatoViewListInfo.GetById(listaOS[0].Principal_ContatosCondutorId);
                if (listaContatos.Count > 0)
                {
                    this.ReinspecaoRepresentanteNome = listaContatos[0].NomeRazaoSocial;

                }
            }
        }


        private void PreencherDadosEquipamento(CreateCriteria criteria)
        {
            // Builds the minimum-thickness text only from values greater than zero. With no
            // equipment row the text stays empty.
            string espessuraMinimaLocalizacao = string.Empty;
            EquipamentoViewListInfo listaEquipamento = EquipamentoViewListInfo.GetByOsId(criteria.EquipamentoId);
            if (listaEquipamento.Count > 0)
            {
                // For example, Calotas 3, Costados 4 and QuebraOndas 0 give "Calotas: 3 mm,
                // Costados: 4 mm, ", while all zeros give an empty string.
                if (listaEquipamento[0].Calotas > 0)
                    espessuraMinimaLocalizacao = espessuraMinimaLocalizacao + "Calotas: " + listaEquipamento[0].Calotas.ToString() + " mm, ";
                if (listaEquipamento[0].Costados > 0)
                    espessuraMinimaLocalizacao = espessuraMinimaLocalizacao + "Costados: " + listaEquipamento[0].Costados.ToString() + " mm, ";
                if (listaEquipamento[0].QuebraOndas > 0)
                    espessuraMinimaLocalizacao = espessuraMinimaLocalizacao + "Quebra Ondas: " + listaEquipamento[0].QuebraOndas.ToString() + " mm";

                // "NA" replaces whatever text was built above.
                if (listaEquipamento[0].EspessuraMinimaNaoAplicavel)
                {
                    espessuraMinimaLocalizacao = "NA";
                }



                // If no equipment row exists, these fields keep their defaults; the empty plate
                // then shows as "AGD-PLACA".
                _localMedidasNoRelatorio = listaEquipamento[0].LocalizarMedidasEspessura;
                _espessuraMinimaLocalizacao = espessuraMinimaLocalizacao;
                _veiculoPlaca = listaEquipamento[0].Placa;
                _veiculoPlacaAguardando = listaEquipamento[0].VerificaCarro0;
            }

        }
        #endregion
        #region ClassesInternas

        [Serializable()]
        protected class CreateCriteria
        {
            /// <summary>
            /// Carries every argument of New through the data portal to DataPortal_Create. It is
            /// Serializable so it can cross the portal.
            /// </summary>
            public Guid EmpresaId;
            public Guid OrdemServicoId;
            public Guid OrdemServicoItemId;
            public Guid EquipamentoId;
            public Guid inspecaoId;
            public string CippNumero;
            public string CarimboInspetor;
            public string CarimboResponsavelTecnico;
            public string NumeroRNC;

            public CreateCriteria(Guid empresaId, Guid ordemServicoId, Guid ordemServicoItemId, string carimboInspetor, string carimboResponsavelTecnico, Guid equipamentoId, string cippNumero, string numeroRNC, Guid inspecaoId)
            {
                EmpresaId = empresaId;
                OrdemServicoId = ordemServicoId;
                OrdemServicoItemId = ordemServicoItemId;
                CarimboInspetor = carimboInspetor;
                CarimboResponsavelTecnico = carimboResponsavelTecnico;
                EquipamentoId = equipamentoId;
                CippNumero = cippNumero;
                NumeroRNC = numeroRNC;
                this.inspecaoId = inspecaoId;
            }

        }

        [Serializable()]
        protected class Criteria
        {
            /// <summary>
            /// Holds only the record key. Fetch and delete both use it.
            /// </summary>
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }
        }
        #endregion
    }
}
