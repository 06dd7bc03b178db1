/*
 * Keeps a CIV record as a CSLA business object tied to an inspection, a service order and one of
 * its items, and loads, inserts, updates and deletes it through stored procedures on the SIVPP
 * connection. Creation copies the linked ids, looks up the vehicle and owner, derives the expiry
 * date from the vehicle's age and joins the service's norms into the reference-document text.
 * Changing the number sets the changed flag, so the number rule checks it against the CIV control
 * list and earlier inspections. After a save, the control entry for the number is marked used and
 * a replaced number is made available again. Static Try methods wrap fetch and save and report
 * failures as a message instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using OtimizaCsla;
using Csla;
using Otimiza;
using FinanceiroLibrary.ResponsaveisInspecao;
using System.Data.SqlClient;
using Csla.Data;
using PrincipalLibrary.Contatos;
using SIVPP.Library.Veiculo;
using SIVPP.Library.Controle.ControleCIV;
using SIVPP.Library.OrdemServico;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.Controle;
using SIVPP.Library.Servico;
using SIVPP.Library.Inspecoes;
using SIVPP_Mensagens.ResourcesFile;
using PrincipalLibrary.Historicos;
using OtimizaCoreSF;

namespace SIVPP.Library.CIV
{
    /// <summary>
    /// Serializable so the CSLA data portal can move the object between client and server. The
    /// history base class supplies the save, edit and validation machinery used below.
    /// </summary>
    [Serializable()]
    public class CIV : HistoricoBusinessBase<CIV>
    {
        #region [ Campos ]

        /// <summary>
        /// A new id is generated at construction. For an existing record, FetchObject overwrites it
        /// with the stored one.
        /// </summary>
        private Guid _id = System.Guid.NewGuid();
        /// <summary>
        /// The link ids stay empty until DataPortal_Create copies them from the criteria or
        /// FetchObject reads them. They have no public setters apart from the owner id.
        /// </summary>
        private Guid _principal_EmpresasId = System.Guid.Empty;
        private Guid _sIVPP_InspecaoId = System.Guid.Empty; 
        private Guid _sIVPP_OrdensServicoId = System.Guid.Empty; 
        private Guid _sIVPP_OrdensServicoItensId = System.Guid.Empty; 
        private Guid _principal_ContatosProprietarioId = System.Guid.Empty; 
        /// <summary>
        /// Holds the number as typed or as stored. The public NumeroCIV getter returns a formatted
        /// form of it instead.
        /// </summary>
        private string _numeroCIV = string.Empty;
        /// <summary>
        /// The number as it was when loaded. AtualizarNumeroCiv compares it with the current number
        /// to decide whether an older control entry must be released.
        /// </summary>
        private string _numeroCIVOriginal = string.Empty;
        private string _frotaNumero = string.Empty;
        /// <summary>
        /// All three dates start at the moment the object is built. The expiry date keeps that
        /// value unless CalcularDataVencimanto finds the vehicle.
        /// </summary>
        private SmartDate _dataVencimento = new SmartDate(InternalDateTime.Now);
        private SmartDate _dataInspecao = new SmartDate(InternalDateTime.Now);
        private SmartDate _dataEmissao = new SmartDate(InternalDateTime.Now);
        private string _documentoReferenciaNome = string.Empty;
        /// <summary>
        /// Only the id is persisted. The name in _inspetor is looked up from it and is display data
        /// only.
        /// </summary>
        private Guid _sIVPP_ResponsaveisInspecaoInsId = System.Guid.Empty; // Inspetor
        private string _inspetor = string.Empty;
        private Guid _sIVPP_ResponsaveisInspecaoRTId = System.Guid.Empty; // Responsável Técnico
        private string _responsavelTecnico = string.Empty;
        private string _observacao = string.Empty;
        private string _proprietario = string.Empty;
        /// <summary>
        /// Default used when no creation criteria set it. DataPortal_Create replaces it, and it is
        /// sent only on insert.
        /// </summary>
        private string _criadoVersaoPonta = "NI";
        private string _motivoTrocaValidade = string.Empty;

        /// <summary>
        /// Filled by PreencherDadosVeiculo from the service order. It stays null when no vehicle is
        /// found, and CalcularDataVencimanto then leaves the expiry date unchanged.
        /// </summary>
        private VeiculoViewChildInfo _veiculoChild;
        /// <summary>
        /// Set by the NumeroCIV setter. It makes NumeroCivRule check the number again even on an
        /// existing record.
        /// </summary>
        private bool _alterado;
        #endregion

        #region [ Propriedades ]

        /// <summary>
        /// Marks Id as the key for data binding. It has no setter because the id comes only from
        /// construction or fetch.
        /// </summary>
        [DataObjectField(true, false)]
        [NotNotifyPropertyChange()]
        public Guid Id
        {
            get { return _id; }
        }

        [NotNotifyPropertyChange()]
        public Guid Principal_EmpresasId
        {
            get
            {
                return _principal_EmpresasId;
            }
        }

        [NotNotifyPropertyChange()]
        public Guid SIVPP_InspecaoId
        {
            get
            {
                return _sIVPP_InspecaoId;
            }
        }

        [NotNotifyPropertyChange()]
        public Guid SIVPP_OrdensServicoId
        {
            get
            {
                return _sIVPP_OrdensServicoId;
            }
        }

        [NotNotifyPropertyChange()]
        public Guid SIVPP_OrdensServicoItensId
        {
            get
            {
                return _sIVPP_OrdensServicoItensId;
            }
        }

        /// <summary>
        /// The setter reports a change only when the value really differs, so setting the same id
        /// leaves the object clean.
        /// </summary>
        [NotNotifyPropertyChange()]
        public Guid Principal_ContatosProprietarioId
        {
            get { return _principal_ContatosProprietarioId; }
            set
            {
                if (!_principal_ContatosProprietarioId.Equals(value))
                {
                    _principal_ContatosProprietarioId = value;
                    PropertyHasChanged("Principal_ContatosProprietarioId");
                }
            }
        }

        /// <summary>
        /// Returns the prefix plus the numeric part padded to six digits. For example, if the
        /// prefix found were "AB" and the stored value "AB123", the result would be "AB000123". An
        /// empty number is returned as is.
        /// </summary>
        public string NumeroCIV
        {
            get
            {
                if (!string.IsNullOrEmpty(_numeroCIV))
                {
                    return NumeroCIVPrefixo + NumeroCIVInt.PadLeft(6, '0');
                }
                return _numeroCIV;
            }
            set
            {
                // Null becomes empty and spaces are trimmed before comparing, so "  12 " and "12"
                // count as the same number.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_numeroCIV.Equals(value))
                {
                    _numeroCIV = value;
                    // Flags the number as changed so NumeroCivRule checks it against the control
                    // list again.
                    _alterado = true;
                    PropertyHasChanged("NumeroCIV");
                }
            }
        }

        /// <summary>
        /// Same formatting as the NumeroCIV getter. It is the form sent to the database on insert
        /// and update.
        /// </summary>
        private string NumeroFormatado
        {
            get
            {
                if (_numeroCIV.Equals(string.Empty))
                {
                    return _numeroCIV;
                }
                else
                {
                    return NumeroCIVPrefixo + NumeroCIVInt.PadLeft(6, '0');
                }
            }
        }


        public string FrotaNumero
        {
            get { return _frotaNumero; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_frotaNumero.Equals(value))
                {
                    _frotaNumero = value;
                    PropertyHasChanged("FrotaNumero");
                }
            }
        }

        /// <summary>
        /// Assigns through the SmartDate's Date property. DataPortal_Create and FetchObject also
        /// set it, and CalcularDataVencimanto overwrites it whenever the inspection date changes.
        /// </summary>
        public DateTime DataVencimento
        {
            get { return _dataVencimento.Date; }
            set
            {
                if (!_dataVencimento.Date.Equals(value))
                {
                    _dataVencimento.Date = value;
                    PropertyHasChanged("DataVencimento");
                }
            }
        }

        public string DataVencimentoString
        {
            // Shows month and year only, with the month abbreviated by the current culture and
            // upper-cased. It is the property the required-string rule watches for the expiry
            // date.
            get { return _dataVencimento.Date.ToString("MMM/yyyy").ToUpper(); }
        }

        public DateTime DataInspecao
        {
            get { return _dataInspecao.Date; }
            set
            {
                if (!_dataInspecao.Date.Equals(value))
                {
                    // The expiry date is recalculated before the change is announced, so listeners
                    // already see the matching due date.
                    _dataInspecao = new SmartDate(value);
                    CalcularDataVencimanto();
                    PropertyHasChanged("DataInspecao");
                }
            }
        }

        public string DataInspecaoString
        {
            get { return _dataInspecao.Text; }
            set
            {
                if (value == null) value = string.Empty;
                // The text typed in is parsed by SmartDate when assigned, and the expiry date is
                // then recalculated in the same way as in the DateTime setter.
                if (!_dataInspecao.Equals(value))
                {
                    _dataInspecao.Text = value;
                    CalcularDataVencimanto();
                    PropertyHasChanged("DataInspecaoString");
                }
            }
        }

        public DateTime DataEmissao
        {
            get { return _dataEmissao.Date; }
            set
            {
                if (!_dataEmissao.Date.Equals(value))
                {
                    // Only the issue date changes here; unlike the inspection date, it does not
                    // affect the expiry date.
                    _dataEmissao = new SmartDate(value);
                    PropertyHasChanged("DataEmissao");
                }
            }
        }

        public string DataEmissaoString
        {
            get { return _dataEmissao.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataEmissao.Equals(value))
                {
                    _dataEmissao.Text = value;
                    PropertyHasChanged("DataEmissaoString");
                }
            }
        }

        /// <summary>
        /// Read-only: it is built by PreencherNorma on creation or read from the database on fetch.
        /// </summary>
        public string DocumentoReferenciaNome
        {
            get { return _documentoReferenciaNome; }
        }

        [NotNotifyPropertyChange()]
        public Guid SIVPP_ResponsaveisInspecaoInsId
        {
            get { return _sIVPP_ResponsaveisInspecaoInsId; }
            // Changing the inspector id refreshes the displayed name at once. If the lookup finds
            // nothing, the previous name stays.
            set
            {
                if (!_sIVPP_ResponsaveisInspecaoInsId.Equals(value))
                {
                    _sIVPP_ResponsaveisInspecaoInsId = value;
                    RetornarInspetorNome();
                    PropertyHasChanged("SIVPP_ResponsaveisInspecaoInsId");
                }
            }
        }

        public string Inspetor
        {
            get { return _inspetor; }
        }

        [NotNotifyPropertyChange()]
        public Guid SIVPP_ResponsaveisInspecaoRTId
        {
            get { return _sIVPP_ResponsaveisInspecaoRTId; }
            // Same pattern as the inspector: the technical-responsible name is reloaded whenever
            // the id changes.
            set
            {
                if (!_sIVPP_ResponsaveisInspecaoRTId.Equals(value))
                {
                    _sIVPP_ResponsaveisInspecaoRTId = value;
                    RetornarResponsavelTecnicoNome();
                    PropertyHasChanged("SIVPP_ResponsaveisInspecaoRTId");
                }
            }
        }

        public string ResponsavelTecnico
        {
            get { return _responsavelTecnico; }
        }

        public string Observacao
        {
            get { return _observacao; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_observacao.Equals(value))
                {
                    _observacao = value;
                    PropertyHasChanged("Observacao");
                }
            }
        }

        public string Proprietario
        {
            get { return _proprietario; }
        }

        public VeiculoViewChildInfo VeiculoChild
        {
            get { return _veiculoChild; }
        }

        /// <summary>
        /// Public so callers can also reset the flag, for example after they have checked the
        /// number themselves.
        /// </summary>
        public bool Alterado
        {
            get
            {
                return _alterado;
            }
            set
            {
                if (!_alterado.Equals(value))
                {
                    _alterado = value;
                    PropertyHasChanged("Alterado");
                }
            }
        }

        public string MotivoTrocaValidade
        {
            get { return _motivoTrocaValidade; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_motivoTrocaValidade.Equals(value))
                {
                    _motivoTrocaValidade = value;
                    PropertyHasChanged("MotivoTrocaValidade");
                }
            }
        }

        /// <summary>
        /// The prefix is worked out by the CIV control sequence helper from the stored characters,
        /// not stored separately.
        /// </summary>
        public string NumeroCIVPrefixo
        {
            get
            {
                return ControleCivInclusaoSequencia.EncontrarPrefixoNumeroCiv(_numeroCIV.ToCharArray());
            }
        }

        public string NumeroCIVInt
        {
            get
            {
                // Removes the first occurrence of the prefix, leaving the numeric part. With an
                // empty prefix, IndexOf returns 0 and nothing is removed.
                return _numeroCIV.Remove(_numeroCIV.IndexOf(NumeroCIVPrefixo), NumeroCIVPrefixo.Length);
            }
        }
        #endregion

        #region [ Metodos ]

        /// <summary>
        /// CSLA uses this value to tell objects apart, so two instances with the same id count as
        /// the same object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #region [ Validacao ]

        /// <summary>
        /// Instance rules are registered per object because they call instance methods that read
        /// this object's fields.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            base.AddInstanceBusinessRules();
            ValidationRules.AddInstanceRule(NumeroCivRule, "NumeroCIV", "O campo 'Número do CIV' é obrigatório");
            ValidationRules.AddInstanceRule(ValidarDataInspecaoRule, "DataInspecao", "O campo 'Data da Inspeção' não pode ser maior do que a data atual");
            ValidationRules.AddInstanceRule(ValidarDataEmissaoRule, "DataEmissao", "O campo 'Data da Emissão' não pode ser maior do que a data atual");
        }

        /// <summary>
        /// Valida se o CIV está entre os disponíveis do controle de civ
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool NumeroCivRule(object target, Csla.Validation.RuleArgs e)
        {
            // An empty number passes this rule. Only a filled number is checked against the
            // control list.
            if (string.IsNullOrEmpty(_numeroCIV))
            {
                return true; 
            }

            // Existing records whose number was not edited skip the lookup, so loading a saved
            // record does not fail because its own number is already in use.
            if (this.IsNew || Alterado)
            {
                if (!(VerificaCivExistente()))
                {
                    e.Description = "Número do CIV não existe ou já foi utilizado, favor verifique o cadastro de controle de civ.";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Valida se a data da Inspeção está no futuro
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool ValidarDataInspecaoRule(object target, Csla.Validation.RuleArgs e)
        {
            // The shared check applies only in the cases DataInspecaoEmissaoInvalida decides; the
            // messages here replace the ones given at registration.
            if (DataInspecaoEmissaoInvalida(this._dataInspecao))
            {
                e.Description = "A data da inspeção não pode ser superior à data atual.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Valida se a data da Emissão está no futuro
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool ValidarDataEmissaoRule(object target, Csla.Validation.RuleArgs e)
        {

            if (DataInspecaoEmissaoInvalida(this._dataEmissao))
            {
                e.Description = "A data da emissão não pode ser superior à data atual.";
                return false;
            }
                

            return true;
        }

        /// <summary>
        /// Holds no rules; AddBusinessRules still calls it after the common rules.
        /// </summary>
        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // Type-level rules: length limits, required date texts and required inspector and
            // technical-responsible ids.
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("NumeroCIV", 15));
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("FrotaNumero", 15));

            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "DataVencimentoString");
            // Ties each DateTime property to its string form, so a change to either reruns the
            // rules of the other.
            this.ValidationRules.AddDependantProperty("DataVencimento", "DataVencimentoString", true);

            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "DataInspecaoString");
            this.ValidationRules.AddDependantProperty("DataInspecao", "DataInspecaoString", true);

            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "DataEmissaoString");
            this.ValidationRules.AddDependantProperty("DataEmissao", "DataEmissaoString", true);

            // The reference-document name is required and limited to five characters; both rules
            // run on the text PreencherNorma builds.
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "DocumentoReferenciaNome");
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("DocumentoReferenciaNome", 5));

            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Observacao", 300));

            // GuidRequired rejects Guid.Empty, which is the default of both responsible ids until
            // they are set or fetched.
            ValidationRules.AddRule(Csla.Validation.CommonRules.GuidRequired, "SIVPP_ResponsaveisInspecaoInsId", "O campo 'Inspetor' é obrigatório");
            ValidationRules.AddRule(Csla.Validation.CommonRules.GuidRequired, "SIVPP_ResponsaveisInspecaoRTId", "O campo 'Responsável Técnico' é obrigatório");
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("MotivoTrocaValidade", 255));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region [ Permissões ]

        /// <summary>
        /// Each permission check is a role test on the current CSLA user, one role per operation.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CIVViewGroup");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CIVAddGroup");
        }

        public static bool CanEditObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CIVEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CIVDeleteGroup");
        }

        /// <summary>
        /// A separate role controls changing the validity, which goes with the MotivoTrocaValidade
        /// reason field.
        /// </summary>
        public static bool CanMudarValidadeObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CIVMudarValidadeExecuteGroup");
        }
        #endregion

        #region [ Criação ]

        /// <summary>
        /// Protected so instances come only from the New, Get and data portal paths.
        /// </summary>
        protected CIV()
        { /* require use of factory method */ }

        public static CIV New
            (System.Guid empresaId
            ,System.Guid inspecaoId
            , System.Guid ordemServicoId
            , System.Guid ordemServicoItemId
            , System.Guid proprietarioId
            , string criadoVersaoPonta)
        {
            // Passes every link through CreateCriteria to DataPortal_Create, which fills the rest
            // of the object.
            return DataPortal.Create<CIV>(new CreateCriteria(empresaId, inspecaoId, ordemServicoId, ordemServicoItemId, proprietarioId, criadoVersaoPonta));
        }
        #endregion

        #region [ Buscar ]

        public static CIV Get(System.Guid id)
        {
            // Fetches through the data portal. A missing row surfaces as the RowNotFoundException
            // raised in FetchObject.
            return DataPortal.Fetch<CIV>(new Criteria(id));
        }

        #endregion

        #region [ Deletar ]

        public static void Delete(System.Guid id)
        {
            // Loads the record first so the delete goes through the normal object path. Delete
            // marks it, ApplyEdit closes the edit, and Save runs DataPortal_DeleteSelf.
            CIV tmp = CIV.Get(id);
            tmp.Delete();
            tmp.ApplyEdit();
            tmp.Save();
        }
        #endregion

        #region [ DataPortal ]

        #region [ Create ]

        /// <summary>
        /// Carries the creation links through the data portal, so it must be serializable.
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            public Guid EmpresaId;
            public Guid OrdemServicoId;
            public Guid OrdemServicoItemId;
            public Guid ProprietarioId;
            public Guid InspecaoId;
            public string CriadoVersaoPonta;


            public CreateCriteria
                (Guid empresaId
                ,Guid inspecaoId
                ,Guid ordemServicoId
                , Guid ordemServicoItemId
                , Guid proprietarioId
                , string criadoVersaoPonta)
            {
                EmpresaId = empresaId;
                OrdemServicoId = ordemServicoId;
                OrdemServicoItemId = ordemServicoItemId;
                ProprietarioId = proprietarioId;
                InspecaoId = inspecaoId;
                CriadoVersaoPonta = criadoVersaoPonta;
            }

        }
        /// <summary>
        /// RunLocal makes creation run on the calling side without a trip to the server, although
        /// the lookups it calls still reach the data layer.
        /// </summary>
        [Csla.RunLocal()]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            _principal_ContatosProprietarioId = criteria.ProprietarioId;
            _principal_EmpresasId = criteria.EmpresaId;
            _sIVPP_OrdensServicoId = criteria.OrdemServicoId;
            _sIVPP_OrdensServicoItensId = criteria.OrdemServicoItemId;
            _sIVPP_InspecaoId = criteria.InspecaoId;

            _criadoVersaoPonta = criteria.CriadoVersaoPonta;

            // The vehicle must be loaded before the expiry calculation, which does nothing while
            // _veiculoChild is null.
            PreencherDadosVeiculo();
            CalcularDataVencimanto();
            PreencherNorma();
           
            // Closes the edit level opened during creation and then runs every rule, so a new
            // object starts with its broken rules already known.
            base.ApplyEdit();
            base.ValidationRules.CheckRules();
        }

        #endregion

        #region [ Fetch ]

        [Serializable()]
        protected class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        /// <summary>
        /// Opens the connection separately so an open failure is raised as
        /// DatabaseConnectionException rather than a plain SQL error.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection((Database.SivppConnection)))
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
                cm.CommandText = "SIVPP_CIV_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // The order matters: the fields must be read before the vehicle and owner
                    // lookups, which use the ids just loaded, and before the rules, which read
                    // those fields.
                    FetchObject(dr);
                    PreencherDadosVeiculo();
                    ValidationRules.CheckRules();
                    // Runs after the reader's single result has been used; it only reloads names
                    // from the responsible ids.
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // An empty result means no CIV has the requested id.
            if (!dr.Read())
                throw new RowNotFoundException();

            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _sIVPP_InspecaoId = dr.GetGuid("SIVPP_InspecaoId");
                _sIVPP_OrdensServicoId = dr.GetGuid("SIVPP_OrdensServicoId");
                _sIVPP_OrdensServicoItensId = dr.GetGuid("SIVPP_OrdensServicoItensId");
                _principal_ContatosProprietarioId = dr.GetGuid("Principal_ContatosProprietarioId");
                _numeroCIV = dr.GetString("NumeroCIV");
                _frotaNumero = dr.GetString("FrotaNumero");
                // Dates use the existing SmartDate's empty-is-min setting and are read as local
                // time.
                _dataVencimento = dr.GetSmartDate("DataVencimento", _dataVencimento.EmptyIsMin, DateTimeKind.Local);
                _dataInspecao = dr.GetSmartDate("DataInspecao", _dataInspecao.EmptyIsMin, DateTimeKind.Local);
                _dataEmissao = dr.GetSmartDate("DataEmissao", _dataEmissao.EmptyIsMin, DateTimeKind.Local);
                _documentoReferenciaNome = dr.GetString("DocumentoReferenciaNome");
                _sIVPP_ResponsaveisInspecaoInsId = dr.GetGuid("SIVPP_ResponsaveisInspecaoInsId");
                _sIVPP_ResponsaveisInspecaoRTId = dr.GetGuid("SIVPP_ResponsaveisInspecaoRTId");
                _observacao = dr.GetString("Observacao");
                // Stores the loaded number as the baseline that AtualizarNumeroCiv compares
                // against after a save.
                _numeroCIVOriginal = _numeroCIV;
                _motivoTrocaValidade = dr.GetString("MotivoTrocaValidade");
            }
            catch (Exception ex)
            {
                // Any column read error is wrapped, so callers see one exception type for a bad
                // row shape.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
            RetornarInspetorNome();
            RetornarResponsavelTecnicoNome();
        }
        #endregion

        #region [ Insert ]

        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection((Database.SivppConnection)))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                // UpdateChildren runs on the same open connection after the main row is written.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_CIV_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // SQL errors are turned into readable validation messages by
                    // CheckDataBaseRules, or thrown again if none matches.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@SIVPP_InspecaoId", _sIVPP_InspecaoId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoItensId", _sIVPP_OrdensServicoItensId);
            cm.Parameters.AddWithValue("@Principal_ContatosProprietarioId", _principal_ContatosProprietarioId);
            // The formatted number (prefix plus six padded digits) is what gets stored, not the
            // raw text typed in.
            cm.Parameters.AddWithValue("@NumeroCIV", NumeroFormatado);
            cm.Parameters.AddWithValue("@FrotaNumero", _frotaNumero);
            cm.Parameters.AddWithValue("@DataVencimento", _dataVencimento.DBValue);
            cm.Parameters.AddWithValue("@DataInspecao", _dataInspecao.DBValue);
            cm.Parameters.AddWithValue("@DataEmissao", _dataEmissao.DBValue);
            cm.Parameters.AddWithValue("@DocumentoReferenciaNome", _documentoReferenciaNome);
            cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoInsId", _sIVPP_ResponsaveisInspecaoInsId);
            cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoRTId", _sIVPP_ResponsaveisInspecaoRTId);
            cm.Parameters.AddWithValue("@Observacao", _observacao);
            // The creating version is written only here; AddUpdateParameters does not send it, so
            // it keeps its first value.
            cm.Parameters.AddWithValue("@CriadoVersaoPonta", _criadoVersaoPonta);
            cm.Parameters.AddWithValue("@MotivoTrocaValidade", _motivoTrocaValidade);
        }
        #endregion

        #region [ Update ]

        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection((Database.SivppConnection)))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                // A clean object sends no update, yet UpdateChildren still runs.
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
                cm.CommandText = "SIVPP_CIV_Update";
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
            cm.Parameters.AddWithValue("@SIVPP_InspecaoId", _sIVPP_InspecaoId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoItensId", _sIVPP_OrdensServicoItensId);
            cm.Parameters.AddWithValue("@Principal_ContatosProprietarioId", _principal_ContatosProprietarioId);
            cm.Parameters.AddWithValue("@NumeroCIV", NumeroFormatado);
            cm.Parameters.AddWithValue("@FrotaNumero", _frotaNumero);
            cm.Parameters.AddWithValue("@DataVencimento", _dataVencimento.DBValue);
            cm.Parameters.AddWithValue("@DataInspecao", _dataInspecao.DBValue);
            cm.Parameters.AddWithValue("@DataEmissao", _dataEmissao.DBValue);
            cm.Parameters.AddWithValue("@DocumentoReferenciaNome", _documentoReferenciaNome);
            cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoInsId", _sIVPP_ResponsaveisInspecaoInsId);
            cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoRTId", _sIVPP_ResponsaveisInspecaoRTId);
            cm.Parameters.AddWithValue("@Observacao", _observacao);
            // Sends the same fields as insert apart from the creating version.
            cm.Parameters.AddWithValue("MotivoTrocaValidade", _motivoTrocaValidade);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }
        #endregion

        #region [ DeleteSelf ]

        /// <summary>
        /// Reached when Save is called on an object marked for deletion; it reuses the
        /// criteria-based delete with this object's id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }
        #endregion

        #region [ Delete ]

        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection((Database.SivppConnection)))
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
                cm.CommandText = "SIVPP_CIV_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Delete errors such as photo rows still pointing at this CIV come back as
                    // validation messages.
                    CheckDataBaseRules(ex);
                }
            }
        }
        #endregion

        #region [ Save ]

        /// <summary>
        /// Wraps the CSLA save so control-list upkeep follows a successful save.
        /// </summary>
        public override CIV Save()
        {
            CIV retorno = base.Save();

            // A freshly saved object is clean, so it reports not savable; in that case the control
            // entries are updated for the saved number.
            if (!retorno.IsSavable)
            {
                AtualizarNumeroCiv(retorno);
            }

            return retorno;
        }
        #endregion
        #endregion

        #region [ Regras ]

        private void CheckDataBaseRules(SqlException ex)
        {
            // Matches constraint names inside the SQL message text. The first match wins, and each
            // throws a validation exception with a stored message, some with the CIV number filled
            // in.
            if (ex.Message.Contains("IX_SIVPP_CIV_Numero"))
            {
                throw new DatabaseValidationException(MensagemRestricao.IX_SIVPP_CIV_Numero);
            }
            if (ex.Message.Contains("FK_SIVPP_CIV_Principal_Contatos"))
            {
                throw new DatabaseValidationException(String.Format(MensagemRestricao.FK_SIVPP_CIV_Principal_Contatos_Exclusao, NumeroCIV));
            }
            if (ex.Message.Contains("FK_SIVPP_CIV_Principal_Empresas"))
            {
                throw new DatabaseValidationException(String.Format(MensagemRestricao.FK_SIVPP_CIV_Principal_Empresas_Cadastro, NumeroCIV));
            }
            if (ex.Message.Contains("FK_SIVPP_CIV_SIVPP_OrdensServico"))
            {
                throw new DatabaseValidationException(String.Format(MensagemRestricao.FK_SIVPP_CIV_SIVPP_OrdensServico_Cadastro, NumeroCIV));
            }
            if (ex.Message.Contains("FK_SIVPP_CIV_SIVPP_ResponsaveisInspecaoIns"))
            {
                throw new DatabaseValidationException(String.Format(MensagemRestricao.FK_SIVPP_CIV_SIVPP_ResponsaveisInspecaoIns_Cadastro));
            }
            if (ex.Message.Contains("FK_SIVPP_CIV_SIVPP_OrdensServicoItens"))
            {
                throw new DatabaseValidationException(String.Format(MensagemRestricao.FK_SIVPP_CIV_SIVPP_OrdensServicoItens_Cadastro));
            }
            if (ex.Message.Contains("FK_SIVPP_CIV_SIVPP_ResponsaveisInspecaoRT"))
            {
                throw new DatabaseValidationException(String.Format(MensagemRestricao.FK_SIVPP_CIV_SIVPP_ResponsaveisInspecaoRT_Cadastro));
            }
            if (ex.Message.Contains("FK_SIVPP_CIV_SIVPP_Veiculos"))
            {
                throw new DatabaseValidationException(String.Format(MensagemRestricao.FK_SIVPP_CIV_SIVPP_Veiculos_Cadastro));
            }
            if (ex.Message.Contains("FK_SIVPP_FotosManual_SIVPP_CIV"))
            {
                throw new DatabaseValidationException(String.Format(MensagemRestricao.FK_SIVPP_FotosManual_SIVPP_CIV_Exclusao));
            }
            // Error number 50000 is the default for errors raised without a number, here used for
            // trigger errors, so their text is passed on unchanged.
            if (ex.Number == 50000)  // Erros lançados por TRIGGERS
            {
                throw new DatabaseValidationException(ex.Message);
            }				
            // Anything not recognised is thrown again to the caller.
            throw ex;
        }

        /// <summary>
        /// Sets the expiry date from the vehicle's age in the inspection year. At 10 years or less
        /// it adds 12 months, from 11 to 20 years it adds 6 months, and above 20 it adds 4 months.
        /// For example, a vehicle made 15 years before the inspection year gets an inspection date
        /// plus 6 months.
        /// </summary>
        public void CalcularDataVencimanto()
        {
            if (_veiculoChild != null)
            {
                int vidaUtil;

                // Only the calendar years are compared, so the month of manufacture plays no part.
                vidaUtil = DataInspecao.Date.Year - _veiculoChild.AnoFabricacao;

                if (vidaUtil <= 10)
                {
                    _dataVencimento = new SmartDate(_dataInspecao.Date.AddMonths(12));
                }
                else if (vidaUtil > 10 && vidaUtil <= 20)
                {
                    _dataVencimento = new SmartDate(_dataInspecao.Date.AddMonths(6));
                }
                else
                {
                    _dataVencimento = new SmartDate(_dataInspecao.Date.AddMonths(4));
                }
            }
        }

        private void PreencherDadosVeiculo()
        {
            // Uses the first vehicle returned for the service order. If the list is empty,
            // _veiculoChild keeps its previous value.
            VeiculoViewListInfo ordemServicolist = VeiculoViewListInfo.GetByOrdemServicoId(_sIVPP_OrdensServicoId);
            if (ordemServicolist.Count > 0)
            {
                _veiculoChild = ordemServicolist[0];
            }

            // The owner is looked up each time the vehicle is, so fetch and create both show the
            // owner's name.
            PreencherDadosProprietarioVeiculo();
        }


        private void PreencherDadosProprietarioVeiculo()
        {
            // Only the first contact returned is used; with no match, the owner name stays as it
            // was.
            ContatoViewListInfo contatoInfo = ContatoViewListInfo.GetById(_principal_ContatosProprietarioId);
            if (contatoInfo.Count > 0)
            {
                _proprietario = contatoInfo[0].NomeRazaoSocial;
            }
        }

        /// <summary>
        /// Builds a comma-separated list of the norms of the service linked to the order item.
        /// Nothing is set if the item is not found.
        /// </summary>
        private void PreencherNorma()
        {
            var osItemlist = OrdemServicoItemViewListInfo.GetById(_sIVPP_OrdensServicoItensId);

            if (osItemlist.Count > 0)
            {
                var serv = Servico.Servico.Get(osItemlist[0].SIVPP_ServicosId);
                
                foreach (ServicoDocumentoInspecaoChild doc in serv.Normas)
                {
                    // Each norm is followed by ", ", so the text always ends with a trailing
                    // separator while the loop runs.
                    _documentoReferenciaNome = _documentoReferenciaNome + doc.Norma + ", ";
                }

                if (_documentoReferenciaNome.Length > 0)
                {
                    // Trim drops the final space, and Remove then cuts from the original length
                    // minus two, which drops the final comma. For norms "N1" and "N2", "N1, N2, "
                    // (8 characters) becomes "N1, N2," and then "N1, N2".
                    _documentoReferenciaNome = _documentoReferenciaNome.Trim().Remove(_documentoReferenciaNome.Length - 2);
                }
            }   
        }

        /// <summary>
        /// Fills the number with the next available control number for the company. Going through
        /// the property setter marks the object as changed, so the number rule checks it.
        /// </summary>
        public void PreencherNumeroCiv()
        {
            var controleCivCivViewListInfo = ControleCIVViewListInfo.ObterProximoCivDisponivel(_principal_EmpresasId);
            if (controleCivCivViewListInfo.Count > 0)
            {
                NumeroCIV = controleCivCivViewListInfo[0].Numero.ToString();
            }
        }

        /// <summary>
        /// Keeps the control list in step with the saved record, and only when the service order is
        /// found. The new number is marked used with a reason naming the inspection date and order
        /// number. If the number changed since loading, the old one is marked available again with
        /// its reason and inspector cleared.
        /// </summary>
        private void AtualizarNumeroCiv(CIV obj)
        {
            var osList = OrdemServicoViewListInfo.GetById(obj.SIVPP_OrdensServicoId);

            if (osList.Count > 0)
            {
                // Both numbers are padded to six characters before the lookups. A new record has
                // an empty original, which pads to "000000" and so always differs from the saved
                // number.
                string numeroCIV = obj.NumeroCIV.PadLeft(6, '0');
                string numeroCIVOriginal = obj._numeroCIVOriginal.PadLeft(6, '0');

                var controleCIVViewListInfo = ControleCIVViewListInfo.GetByNumeroCIV(obj.Principal_EmpresasId, numeroCIV);
                if (controleCIVViewListInfo.Count > 0)
                {
                    var controleInfo = Controle.ControleCIV.ControleCIV.Get(controleCIVViewListInfo[0].Id);
                    controleInfo.Estado = SIVPP.Library.Controle.StatusControleEnum.Utilizado;
                    // The date in the reason comes from this instance, while the number and
                    // inspector come from the saved copy passed in.
                    controleInfo.Motivo = "Utilizado no dia " + DataInspecaoString + ", na Os de nº " + osList[0].Numero;
                    controleInfo.SIVPP_ResponsaveisInspecaoId = obj.SIVPP_ResponsaveisInspecaoInsId;
                    controleInfo.ApplyEdit();
                    controleInfo.Save();
                }

                if (numeroCIVOriginal != numeroCIV)
                {
                    controleCIVViewListInfo = ControleCIVViewListInfo.GetByNumeroCIV(obj.Principal_EmpresasId, numeroCIVOriginal);
                    if (controleCIVViewListInfo.Count > 0)
                    {
                        var controleInfo = Controle.ControleCIV.ControleCIV.Get(controleCIVViewListInfo[0].Id);
                        controleInfo.Estado = SIVPP.Library.Controle.StatusControleEnum.Disponivel;
                        controleInfo.Motivo = string.Empty; 
                        controleInfo.SIVPP_ResponsaveisInspecaoId = Guid.Empty;
                        controleInfo.ApplyEdit();
                        controleInfo.Save();
                    }
                }
                // Sets the baseline on this instance to the current number so a later change is
                // compared against it.
                _numeroCIVOriginal = NumeroCIV;
            }
        }

        /// <summary>
        /// Valida se o CIV está entre os disponíveis do controle de civ
        /// </summary>
        /// <returns></returns>
        public bool VerificaCivExistente()
        {
            // Accepts the number if it is free in the control list. Otherwise it may be reused
            // only when every other active inspection using it belongs to the same order item, is
            // not open and was not approved, which allows a repeat inspection of a failed item.
            string strNumeroCIV = NumeroCIV.PadLeft(6, '0');
            var vControleCIV = ControleCIVViewListInfo.GetByNumeroCIVDisponivel(Principal_EmpresasId, strNumeroCIV);
            if (vControleCIV.Count > 0)
            {
                return true;
            }

            // Looks for inspections already using the number and not in situation 'CA'. Single
            // quotes are doubled because the number is placed inside a text filter.
            var vInspecao = InspecoesViewListInfo.Get(string.Format("NumeroCIV = '{0}' AND Situacao <> 'CA'", strNumeroCIV.Replace("'", "''")));
            // At this point the control lookup was empty, so the answer depends only on whether
            // any inspection was found.
            if (vInspecao.Count == 0 && vControleCIV.Count == 0)    
            {
                return false;
            }
            else
            { 
                foreach (InspecoesViewChildInfo i in vInspecao)
                {
                    // The inspection this CIV belongs to is skipped, so editing its own record
                    // never blocks the number.
                    if (i.Id != _sIVPP_InspecaoId)
                    {
                        if (i.SIVPP_OrdemServicoItemId != _sIVPP_OrdensServicoItensId)
                        {
                            return false;
                        }
                        else
                        {
                            if (i.Situacao == Listas.SituacaoInspecaoEnum.Aberta)
                            {
                                return false;
                            }
                            if (i.Aprovado)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Both name lookups take the first match and leave the old name unchanged when the id
        /// finds nothing, including Guid.Empty.
        /// </summary>
        private void RetornarInspetorNome()
        {
            ResponsavelInspecaoViewListInfo infoInspetor = ResponsavelInspecaoViewListInfo.GetById(_sIVPP_ResponsaveisInspecaoInsId);
            if (infoInspetor.Count > 0)
            {
                _inspetor = infoInspetor[0].Nome;
            }
        }

        private void RetornarResponsavelTecnicoNome()
        {
            ResponsavelInspecaoViewListInfo InfoResponsavelTecnico = ResponsavelInspecaoViewListInfo.GetById(_sIVPP_ResponsaveisInspecaoRTId);

            if (InfoResponsavelTecnico.Count > 0)
            {
                _responsavelTecnico = InfoResponsavelTecnico[0].Nome;
            }
        }

        /// <summary>
        /// Reports a date in the future, compared by calendar day against the system's internal
        /// clock. It checks only when the linked inspection is found, and only for an existing CIV
        /// or for a new one whose inspection is still open, so other new CIVs always pass.
        /// </summary>
        private bool DataInspecaoEmissaoInvalida(SmartDate data)
        {
            var vCivInspecao = InspecoesViewListInfo.GetById(this._sIVPP_InspecaoId);

            if (vCivInspecao.Count > 0)
	        {
                if (!IsNew || vCivInspecao[0].Situacao == Listas.SituacaoInspecaoEnum.Aberta)
		        {
                    if (data.Date.Date > Otimiza.InternalDateTime.Now.Date)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion

        #region [ Factory Methods ]

        /// <summary>
        /// Retorna o Id de CIV de acordo com o filtro.
        /// </summary>
        public static System.Guid GetScalarIdFilter(string filter)
        {
            // Runs the command through the data portal and returns the id it found, or Guid.Empty
            // when there was no row.
            return Csla.DataPortal.Execute<GetItemCommand>(new GetItemCommand(filter)).Id;
        }

        /// <summary>
        /// Gets a CIV.
        /// </summary>
        /// <param name="id">System.Guid contendo o Id de CIV</param>
        /// <param name="businessObject">SIVPP.Library.CIV.CIV contendo CIV buscado</param>
        /// <returns>Retorna Mensagem caso ocorra algum erro</returns>
        public static OtimizaCoreSF.Mensagem TryGet(System.Guid id, out CIV businessObject)
        {
            OtimizaCoreSF.Mensagem retorno = new OtimizaCoreSF.Mensagem();
            // The out value is null unless the fetch succeeds, so callers must check the returned
            // message before using it.
            businessObject = null;

            try
            {
                businessObject = CIV.Get(id);
            }
            catch (Exception ex)
            {
                // The handler turns the exception into the returned message instead of throwing.
                ExceptionHandlerBlock.CatchGetBlock(ex, ref retorno);
            }

            return retorno;
        }

        /// <summary>
        /// Save CIV
        /// </summary>
        /// <param name="businessObject">CIV.CIV contendo CIV a ser salva.</param>
        /// <returns>Retorna a entidade salva</returns>
        public static OtimizaCoreSF.Mensagem TrySave(ref CIV businessObject)
        {
            OtimizaCoreSF.Mensagem retorno = new OtimizaCoreSF.Mensagem();

            try
            {
                // A null argument is reported through the message, with the stack trace in its
                // text, rather than as a thrown exception.
                if (businessObject == null) { throw new ArgumentNullException("businessObject"); }
            }
            catch (Exception e)
            {
                retorno = new OtimizaCoreSF.Mensagem(String.Format(MensagemDefeitoSF.ArgumentoNulo, e.StackTrace));
                return retorno;
            }

            try 
            { 
                // An invalid object is not saved. The message lists the broken rules so the caller
                // can show them.
                if (!businessObject.IsValid)
                {
                    retorno = new OtimizaCoreSF.Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return retorno;
                }

                businessObject.ApplyEdit();
                // The ref argument is replaced with the instance returned by Save, since CSLA may
                // return a new copy after saving.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref retorno);
            }

            return retorno;
        }
        #endregion

        #region [ GetItemCommand ]

        /// <summary>
        /// Looks up a CIV id by a filter on the CIV table, for GetScalarIdFilter.
        /// </summary>
        [Serializable()]
        private class GetItemCommand : CommandBase
        {
            private string _filter;
            private Guid _id = Guid.Empty;

            public Guid Id
            {
                get { return _id; }
            }

            public GetItemCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection((Database.SivppConnection)))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        // NOLOCK reads without waiting on locks, so uncommitted rows may be seen.
                        string sql = "SELECT Id FROM dbo.SIVPP_CIV WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            // The filter is added as the WHERE clause exactly as given. An empty
                            // filter leaves the query open to every row.
                            sql = sql + " WHERE " + _filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;
                        // ExecuteScalar gives the first column of the first row; when there are
                        // several matches, which one comes first is not fixed because there is no
                        // ORDER BY.
                        object resultado = cm.ExecuteScalar();
                        if (resultado != null)
                        {
                            _id = (Guid)resultado;
                        }
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
