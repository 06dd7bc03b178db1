/*
 * Models one referral record as a CSLA editable business object with history support. Each field
 * is exposed through a property whose setter normalises the input and calls PropertyHasChanged
 * only when the value really changes. Static factories go through the CSLA DataPortal, which
 * routes into the DataPortal_ methods; these call the SIVPP_Indicacoes_ stored procedures and open
 * a new connection for each operation. Validation combines shared rules (required, maximum length,
 * CPF/CNPJ and e-mail format) with per-instance phone rules whose related fields are linked as
 * dependent properties. SQL errors from saves and deletes are translated into
 * DatabaseValidationException messages, and ConsultarCep fills the address from a postal-code
 * lookup.
 */
using System;
using OtimizaCsla;
using OtimizaCsla.Validation;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using Otimiza;
using PrincipalLibrary.Historicos;
using SIVPP.Library.Enderecos;

namespace SIVPP.Library.Indicacao
{
    /// <summary>
    /// Serializable so the DataPortal can move the object between client and server; the nested
    /// criteria classes carry the same attribute for the same reason.
    /// </summary>
    [Serializable()]
    public class Indicacao : HistoricoBusinessBase<Indicacao>
    {

        #region Fields

        /// <summary>
        /// A new key is generated when the object is constructed, so an object returned by New
        /// already has its final Id; FetchObject overwrites it with the stored key.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Owning company id; the property has no setter, so only DataPortal_Create and FetchObject
        /// assign it.
        /// </summary>
        private Guid _principal_EmpresasId = Guid.Empty;
        private Guid _sIVPP_TiposIndicacaoId = Guid.Empty;
        private string _cPF_CNPJ = string.Empty;
        private string _nome_RazaoSocial = string.Empty;
        private string _cep = string.Empty;
        private string _logradouro = string.Empty;
        private string _numero = string.Empty;
        private string _complemento = string.Empty;
        private string _bairro = string.Empty;
        private string _municipio = string.Empty;
        private string _uF = string.Empty;
        /// <summary>
        /// Phone type ids: Guid.Empty means no type chosen, which the phone rules treat as an empty
        /// phone and the save methods send as DBNull.
        /// </summary>
        private Guid _telefoneTipo1 = Guid.Empty;
        private string _telefone1DDD = string.Empty;
        private string _telefone1 = string.Empty;
        private Guid _telefoneTipo2 = Guid.Empty;
        private string _telefone2DDD = string.Empty;
        private string _telefone2 = string.Empty;
        private Guid _telefoneTipo3 = Guid.Empty;
        private string _telefone3DDD = string.Empty;
        private string _telefone3 = string.Empty;
        private string _email = string.Empty;
        private string _observacao = string.Empty;
        /// <summary>
        /// Commission values; any nonzero value here makes EditarPagamentoIndicacao return false.
        /// </summary>
        private decimal _comissaoPorc = 0;
        private decimal _comissaoValor = 0;
        private Boolean _pagamentoFatura = false;
        /// <summary>
        /// New referrals start with Situacao true until it is changed or a fetched value replaces
        /// it.
        /// </summary>
        private Boolean _situacao = true;

        #endregion

        #region Properties

        /// <summary>
        /// Marks Id as the primary key for data-bound controls; the second argument marks it as not
        /// database-generated, which fits the Guid created in the field initializer.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        [NotNotifyPropertyChange()]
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
        public Guid SIVPP_TiposIndicacaoId
        {
            get { return _sIVPP_TiposIndicacaoId; }
            set
            {
                // Comparing first keeps a repeated assignment of the same value from marking the
                // object dirty or rerunning its rules; every setter below follows this pattern.
                if (!_sIVPP_TiposIndicacaoId.Equals(value))
                {
                    _sIVPP_TiposIndicacaoId = value;
                    PropertyHasChanged("SIVPP_TiposIndicacaoId");
                }
            }
        }
        /// <summary>
        /// Input is trimmed, stripped of any mask and re-rendered with one of two patterns, with 11
        /// digit slots or 14; the longer pattern is 18 characters, matching the StringMaxLength set
        /// in AddCommonRules.
        /// </summary>
        public string CPF_CNPJ
        {
            get { return _cPF_CNPJ; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                // Rendering is skipped for empty input, which is stored as an empty string and
                // left for the StringRequired rule to report.
                if (!string.IsNullOrEmpty(value))
                    value = MaskedString.RenderMask(MaskedString.RemoveMask(value), new string[] { "###.###.###-##", "##.###.###/####-##" });

                // The comparison uses the normalised value, so the change check and the stored
                // field agree on a single format.
                if (!_cPF_CNPJ.Equals(value))
                {
                    _cPF_CNPJ = value;
                    PropertyHasChanged("CPF_CNPJ");
                }
            }
        }
        /// <summary>
        /// Null becomes empty and surrounding spaces are cut before the comparison, so
        /// whitespace-only input ends up empty and breaks the StringRequired rule for the name.
        /// </summary>
        public string Nome_RazaoSocial
        {
            get { return _nome_RazaoSocial; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_nome_RazaoSocial.Equals(value))
                {
                    _nome_RazaoSocial = value;
                    PropertyHasChanged("Nome_RazaoSocial");
                }
            }
        }
        /// <summary>
        /// Kept as typed after trimming; the mask is removed only when the value goes to the
        /// database or to the ConsultarCep lookup, and the 9-character limit applies to the stored
        /// form.
        /// </summary>
        public string Cep
        {
            get { return _cep; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_cep.Equals(value))
                {
                    _cep = value;
                    PropertyHasChanged("Cep");
                }
            }
        }
        public string Logradouro
        {
            get { return _logradouro; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_logradouro.Equals(value))
                {
                    _logradouro = value;
                    PropertyHasChanged("Logradouro");
                }
            }
        }
        public string Numero
        {
            get { return _numero; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_numero.Equals(value))
                {
                    _numero = value;
                    PropertyHasChanged("Numero");
                }
            }
        }
        public string Complemento
        {
            get { return _complemento; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_complemento.Equals(value))
                {
                    _complemento = value;
                    PropertyHasChanged("Complemento");
                }
            }
        }
        public string Bairro
        {
            get { return _bairro; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_bairro.Equals(value))
                {
                    _bairro = value;
                    PropertyHasChanged("Bairro");
                }
            }
        }
        public string Municipio
        {
            get { return _municipio; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_municipio.Equals(value))
                {
                    _municipio = value;
                    PropertyHasChanged("Municipio");
                }
            }
        }
        /// <summary>
        /// Limited to 2 characters by AddCommonRules; ConsultarCep also fills it from the lookup
        /// result.
        /// </summary>
        public string UF
        {
            get { return _uF; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_uF.Equals(value))
                {
                    _uF = value;
                    PropertyHasChanged("UF");
                }
            }
        }
        /// <summary>
        /// Changing the type reruns the Telefone1 rule, because AddCommonRules links the two as
        /// dependent properties.
        /// </summary>
        public Guid TelefoneTipo1
        {
            get { return _telefoneTipo1; }
            set
            {
                if (!_telefoneTipo1.Equals(value))
                {
                    _telefoneTipo1 = value;
                    PropertyHasChanged("TelefoneTipo1");
                }
            }
        }
        /// <summary>
        /// Must be exactly 2 characters when a number is present, or empty when the whole phone is
        /// empty.
        /// </summary>
        public string Telefone1DDD
        {
            get { return _telefone1DDD; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_telefone1DDD.Equals(value))
                {
                    _telefone1DDD = value;
                    PropertyHasChanged("Telefone1DDD");
                }
            }
        }
        /// <summary>
        /// Holds the number without its area code; the Telefone1 rule allows at most 9 characters.
        /// </summary>
        public string Telefone1
        {
            get { return _telefone1; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_telefone1.Equals(value))
                {
                    _telefone1 = value;
                    PropertyHasChanged("Telefone1");
                }
            }
        }
        /// <summary>
        /// The second phone follows the same three-field rules as the first, checked by
        /// ValidaTelefone2.
        /// </summary>
        public Guid TelefoneTipo2
        {
            get { return _telefoneTipo2; }
            set
            {
                if (!_telefoneTipo2.Equals(value))
                {
                    _telefoneTipo2 = value;
                    PropertyHasChanged("TelefoneTipo2");
                }
            }
        }
        public string Telefone2DDD
        {
            get { return _telefone2DDD; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_telefone2DDD.Equals(value))
                {
                    _telefone2DDD = value;
                    PropertyHasChanged("Telefone2DDD");
                }
            }
        }
        public string Telefone2
        {
            get { return _telefone2; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_telefone2.Equals(value))
                {
                    _telefone2 = value;
                    PropertyHasChanged("Telefone2");
                }
            }
        }
        /// <summary>
        /// The third phone follows the same three-field rules, checked by ValidaTelefone3.
        /// </summary>
        public Guid TelefoneTipo3
        {
            get { return _telefoneTipo3; }
            set
            {
                if (!_telefoneTipo3.Equals(value))
                {
                    _telefoneTipo3 = value;
                    PropertyHasChanged("TelefoneTipo3");
                }
            }
        }
        public string Telefone3DDD
        {
            get { return _telefone3DDD; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_telefone3DDD.Equals(value))
                {
                    _telefone3DDD = value;
                    PropertyHasChanged("Telefone3DDD");
                }
            }
        }
        public string Telefone3
        {
            get { return _telefone3; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_telefone3.Equals(value))
                {
                    _telefone3 = value;
                    PropertyHasChanged("Telefone3");
                }
            }
        }
        /// <summary>
        /// Checked for format by EmailValidate and limited to 40 characters by AddCommonRules.
        /// </summary>
        public string Email
        {
            get { return _email; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_email.Equals(value))
                {
                    _email = value;
                    PropertyHasChanged("Email");
                }
            }
        }
        /// <summary>
        /// No validation rule is registered for this property.
        /// </summary>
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
        public decimal ComissaoPorc
        {
            get { return _comissaoPorc; }
            set
            {
                if (!_comissaoPorc.Equals(value))
                {
                    _comissaoPorc = value;
                    PropertyHasChanged("ComissaoPorc");
                }
            }
        }
        public decimal ComissaoValor
        {
            get { return _comissaoValor; }
            set
            {
                if (!_comissaoValor.Equals(value))
                {
                    _comissaoValor = value;
                    PropertyHasChanged("ComissaoValor");
                }
            }
        }
        /// <summary>
        /// When true, EditarPagamentoIndicacao returns false regardless of the commission values.
        /// </summary>
        public Boolean PagamentoFatura
        {
            get { return _pagamentoFatura; }
            set
            {
                if (!_pagamentoFatura.Equals(value))
                {
                    _pagamentoFatura = value;
                    PropertyHasChanged("PagamentoFatura");
                }
            }
        }
        public Boolean Situacao
        {
            get { return _situacao; }
            set
            {
                if (!_situacao.Equals(value))
                {
                    _situacao = value;
                    PropertyHasChanged("Situacao");
                }
            }
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// CSLA uses this value as the object's identity for equality and hashing, so two instances
        /// with the same _id compare equal.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Phone rules are added per instance because their handlers are instance methods that read
        /// this object's fields directly rather than the target argument; calling base first keeps
        /// whatever instance rules the base class adds.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            base.AddInstanceBusinessRules();
            ValidationRules.AddInstanceRule(new Csla.Validation.RuleHandler(ValidaTelefone1), "Telefone1");
            ValidationRules.AddInstanceRule(new Csla.Validation.RuleHandler(ValidaTelefone2), "Telefone2");
            ValidationRules.AddInstanceRule(new Csla.Validation.RuleHandler(ValidaTelefone3), "Telefone3");
        }

        /// <summary>
        /// Passes when the phone is either complete (number present, type chosen, DDD of exactly 2
        /// characters, number of at most 9) or completely empty; any mix fails. Example: DDD "11",
        /// a type set and an empty number gives valorValido false and valorTodosCamposVazio false,
        /// so the rule breaks with the message below.
        /// </summary>
        private bool ValidaTelefone1(object target, Csla.Validation.RuleArgs e)
        {
            // Lengths normally come from trimmed setter values, but fetched values go straight
            // into the fields and are checked as read.
            bool valorValido = !string.IsNullOrEmpty(_telefone1) && _telefoneTipo1 != Guid.Empty && _telefone1DDD.Length == 2 && _telefone1.Length <= 9;
            bool valorTodosCamposVazio = string.IsNullOrEmpty(_telefone1) && _telefoneTipo1 == Guid.Empty && _telefone1DDD.Length == 0;

            // A 10-character number with everything else filled also fails here, since it is
            // neither complete by these limits nor empty.
            if (!valorValido && !valorTodosCamposVazio)
            {
                e.Description = "Telefone 1 está inválido, favor verificar se todos os campos do telefone foram preenchidos corretamente.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same logic as ValidaTelefone1, applied to the second phone's fields.
        /// </summary>
        private bool ValidaTelefone2(object target, Csla.Validation.RuleArgs e)
        {
            bool valorValido = !string.IsNullOrEmpty(_telefone2) && _telefoneTipo2 != Guid.Empty && _telefone2DDD.Length == 2 && _telefone2.Length <= 9;
            bool valorTodosCamposVazio = string.IsNullOrEmpty(_telefone2) && _telefoneTipo2 == Guid.Empty && _telefone2DDD.Length == 0;

            if (!valorValido && !valorTodosCamposVazio)
            {
                e.Description = "Telefone 2 está inválido, favor verificar se todos os campos do telefone foram preenchidos corretamente.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same logic applied to the third phone; the rule is bound to Telefone3, so a broken state
        /// is reported on that property even when the DDD or type caused it.
        /// </summary>
        private bool ValidaTelefone3(object target, Csla.Validation.RuleArgs e)
        {
            bool valorValido = !string.IsNullOrEmpty(_telefone3) && _telefoneTipo3 != Guid.Empty && _telefone3DDD.Length == 2 && _telefone3.Length <= 9;
            bool valorTodosCamposVazio = string.IsNullOrEmpty(_telefone3) && _telefoneTipo3 == Guid.Empty && _telefone3DDD.Length == 0;
            
            if (!valorValido && !valorTodosCamposVazio)
            {
                e.Description = "Telefone 3 está inválido, favor verificar se todos os campos do telefone foram preenchidos corretamente.";
                return false;
            }
            return true;
        }


        /// <summary>
        /// Format rules from OtimizaCsla for the document number and the e-mail; they run alongside
        /// the required and length rules registered on the same properties.
        /// </summary>
        private void AddCustomRules()
        {
            ValidationRules.AddRule(OtimizaCsla.Validation.Rules.CpfCnpjValidate, new Csla.Validation.RuleArgs("CPF_CNPJ"));
            //--- Regra de validacao de email ---
            ValidationRules.AddRule(OtimizaCsla.Validation.Rules.EmailValidate, new Csla.Validation.RuleArgs("Email"));
        }

        /// <summary>
        /// Shared per-type rules: required checks for document, name and type, and maximum lengths
        /// that match the setter output, such as 18 for the longer CPF/CNPJ pattern.
        /// </summary>
        private void AddCommonRules()
        {
            this.ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "CPF_CNPJ", "O campo 'CPF/CNPJ' é obrigatório");
            this.ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("CPF_CNPJ", 18));

            this.ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "Nome_RazaoSocial", "O campo 'Nome' é obrigatório");
            this.ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Nome_RazaoSocial", 72));

            // GuidRequired breaks while the type is Guid.Empty, the field's initial value, so
            // every new object starts invalid until a type is chosen.
            this.ValidationRules.AddRule(Csla.Validation.CommonRules.GuidRequired, "SIVPP_TiposIndicacaoId", "O campo 'Tipo de Indicação' é obrigatório");

            this.ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Cep", 9));
            this.ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Logradouro", 72));
            this.ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Numero", 15));
            this.ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Complemento", 40));
            this.ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Bairro", 72));
            this.ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Municipio", 72));
            this.ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("UF", 2));
            this.ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Email", 40));

            // Bidirectional links: changing the DDD or type reruns the phone rule and vice versa,
            // so the error on the number stays current while the user fills the other two fields.
            ValidationRules.AddDependantProperty("Telefone1", "Telefone1DDD", true);
            ValidationRules.AddDependantProperty("Telefone1", "TelefoneTipo1", true);
            ValidationRules.AddDependantProperty("Telefone2", "Telefone2DDD", true);
            ValidationRules.AddDependantProperty("Telefone2", "TelefoneTipo2", true);
            ValidationRules.AddDependantProperty("Telefone3", "Telefone3DDD", true);
            ValidationRules.AddDependantProperty("Telefone3", "TelefoneTipo3", true);
        }

        /// <summary>
        /// CSLA calls this for the type's shared rules; the phone rules are registered separately
        /// in AddInstanceBusinessRules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// Role checks against the current CSLA user, each testing one group name; the factories
        /// below do not consult them, so callers decide whether to check before creating, fetching,
        /// editing or deleting.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("IndicacaoViewGroup");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("IndicacaoAddGroup");
        }

        public static bool CanEditObject()
        {
            return Csla.ApplicationContext.User.IsInRole("IndicacaoEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("IndicacaoDeleteGroup");
        }

        #endregion
        #region Factory Methods

        /// <summary>
        /// Protected so instances come from the factories, with the DataPortal creating them
        /// through this constructor.
        /// </summary>
        protected Indicacao() { }

        /// <summary>
        /// Runs DataPortal_Create locally because of RunLocal; the returned object has a new Id,
        /// the given company id, and its rules already evaluated.
        /// </summary>
        public static Indicacao New(Guid empresaId)
        {
            return DataPortal.Create<Indicacao>(new CreateCriteria(empresaId));
        }

        /// <summary>
        /// Fetches by id through the DataPortal; throws RowNotFoundException from FetchObject when
        /// no row matches.
        /// </summary>
        public static Indicacao Get(Guid id)
        {
            return DataPortal.Fetch<Indicacao>(new Criteria(id));
        }

        /// <summary>
        /// Loads the record first and marks it for deletion, so Save routes to
        /// DataPortal_DeleteSelf and the loaded name is available to the messages in
        /// CheckDataBaseRules.
        /// </summary>
        public static void Delete(Guid id)
        {
            Indicacao obj = Indicacao.Get(id);
            obj.Delete();
            // ApplyEdit closes any open edit level, which CSLA requires before a root object can
            // be saved.
            obj.ApplyEdit();
            obj.Save();
        }

        #endregion Factory Methods

        #region Criteria

        /// <summary>
        /// Carries the company id to DataPortal_Create; the DataPortal picks that method by this
        /// criteria type.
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
        /// Carries the record id for fetch and delete; DataPortal_DeleteSelf also builds one from
        /// the current object's Id.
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

        #endregion Criteria

        #region ObtemObjeto
        /// <summary>
        /// RunLocal keeps creation on the calling side, since this method does no database work.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            this._principal_EmpresasId = criteria.EmpresaId;

            ApplyEdit();
            // Rules are checked at once, so required-field errors are visible on a new object
            // before the user edits it.
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // The using block closes the connection after each operation; failures while opening
            // are wrapped in DatabaseConnectionException, while errors after opening propagate as
            // thrown.
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }

                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                // Only the first row returned by the procedure is read.
                cm.CommandText = "SIVPP_Indicacoes_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);

                    // Rules run after loading because FetchObject sets the fields directly and
                    // bypasses the setters that would otherwise trigger them.
                    ValidationRules.CheckRules();

                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// SafeDataReader returns empty strings, Guid.Empty, zero and false for database nulls, so
        /// null phone-type columns come back as Guid.Empty and are written back as DBNull on save.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // verifica se o select não retornou nenhum registro - Otimização
            if (!dr.Read()) throw new RowNotFoundException();

            // Any read error, such as a missing column or a wrong type, is wrapped in
            // DataReaderException; fields assigned before the failure keep their new values.
            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _sIVPP_TiposIndicacaoId = dr.GetGuid("SIVPP_TiposIndicacaoId");
                _cPF_CNPJ = dr.GetString("CPF_CNPJ");
                _nome_RazaoSocial = dr.GetString("Nome_RazaoSocial");
                _cep = dr.GetString("Cep");
                _logradouro = dr.GetString("Logradouro");
                _numero = dr.GetString("Numero");
                _complemento = dr.GetString("Complemento");
                _bairro = dr.GetString("Bairro");
                _municipio = dr.GetString("Municipio");
                _uF = dr.GetString("UF");
                _telefoneTipo1 = dr.GetGuid("TelefoneTipo1");
                _telefone1DDD = dr.GetString("Telefone1DDD");
                _telefone1 = dr.GetString("Telefone1");
                _telefoneTipo2 = dr.GetGuid("TelefoneTipo2");
                _telefone2DDD = dr.GetString("Telefone2DDD");
                _telefone2 = dr.GetString("Telefone2");
                _telefoneTipo3 = dr.GetGuid("TelefoneTipo3");
                _telefone3DDD = dr.GetString("Telefone3DDD");
                _telefone3 = dr.GetString("Telefone3");
                _email = dr.GetString("Email");
                _observacao = dr.GetString("Observacao");
                _comissaoPorc = dr.GetDecimal("ComissaoPorc");
                _comissaoValor = dr.GetDecimal("ComissaoValor");
                _pagamentoFatura = dr.GetBoolean("PagamentoFatura");
                _situacao = dr.GetBoolean("Situacao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }


        #endregion ObtemObjeto

        #region Save

        /// <summary>
        /// CSLA Save takes this path for a new object; the child update reuses the same open
        /// connection.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }

                ExecuteInsert(cn);

                //--- Update any child objects ---
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// A SqlException from the procedure goes through CheckDataBaseRules, which throws on every
        /// path, so a failed insert never returns normally.
        /// </summary>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                // identifica que é uma procedure
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Indicacoes_Add";

                AddInsertParameters(cm);

                // tenta inserir o registro no banco de dados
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
        /// Parameter names must match the SIVPP_Indicacoes_Add procedure; strings are sent as
        /// stored, using empty strings rather than nulls.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@SIVPP_TiposIndicacaoId", _sIVPP_TiposIndicacaoId);
            // The document is normalised again and written back to the field before sending, so
            // the object and the row agree even when the field was set without the setter, as
            // FetchObject does.
            string cpfCnpj = MaskedString.RemoveMask(_cPF_CNPJ);
            _cPF_CNPJ = MaskedString.RenderMask(cpfCnpj, new string[] { "###.###.###-##", "##.###.###/####-##" });
            cm.Parameters.AddWithValue("@CPF_CNPJ", _cPF_CNPJ);
            cm.Parameters.AddWithValue("@Nome_RazaoSocial", _nome_RazaoSocial);
            // Only the postal code has its mask removed on the way out; the other address parts
            // are sent as typed.
            cm.Parameters.AddWithValue("@Cep", MaskedString.RemoveMask(_cep));
            cm.Parameters.AddWithValue("@Logradouro", _logradouro);
            cm.Parameters.AddWithValue("@Numero", _numero);
            cm.Parameters.AddWithValue("@Complemento", _complemento);
            cm.Parameters.AddWithValue("@Bairro", _bairro);
            cm.Parameters.AddWithValue("@Municipio", _municipio);
            cm.Parameters.AddWithValue("@UF", _uF);
            // An unset phone type is sent as DBNull, typed explicitly as UniqueIdentifier, so the
            // column holds null instead of Guid.Empty; the same applies to the other two phones.
            if (_telefoneTipo1 != Guid.Empty) cm.Parameters.AddWithValue("@TelefoneTipo1", _telefoneTipo1);
            else cm.Parameters.Add("@TelefoneTipo1", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            cm.Parameters.AddWithValue("@Telefone1DDD", _telefone1DDD);
            cm.Parameters.AddWithValue("@Telefone1", _telefone1);
            if (_telefoneTipo2 != Guid.Empty) cm.Parameters.AddWithValue("@TelefoneTipo2", _telefoneTipo2);
            else cm.Parameters.Add("@TelefoneTipo2", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            cm.Parameters.AddWithValue("@Telefone2DDD", _telefone2DDD);
            cm.Parameters.AddWithValue("@Telefone2", _telefone2);
            if (_telefoneTipo3 != Guid.Empty) cm.Parameters.AddWithValue("@TelefoneTipo3", _telefoneTipo3);
            else cm.Parameters.Add("@TelefoneTipo3", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            cm.Parameters.AddWithValue("@Telefone3DDD", _telefone3DDD);
            cm.Parameters.AddWithValue("@Telefone3", _telefone3);
            cm.Parameters.AddWithValue("@Email", _email);
            cm.Parameters.AddWithValue("@Observacao", _observacao);
            cm.Parameters.AddWithValue("@ComissaoPorc", _comissaoPorc);
            cm.Parameters.AddWithValue("@ComissaoValor", _comissaoValor);
            cm.Parameters.AddWithValue("@PagamentoFatura", _pagamentoFatura);
            cm.Parameters.AddWithValue("@Situacao", _situacao);
        }

        /// <summary>
        /// Update path for an existing object: the procedure runs only when the object is dirty,
        /// while UpdateChildren is called either way.
        /// </summary>
        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }

                if (this.IsDirty)
                {
                    ExecuteUpdate(cn);
                }

                //--- Update any child objects ---
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Errors are routed through CheckDataBaseRules in the same way as for the insert.
        /// </summary>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                // identifica que é uma procedure
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Indicacoes_Update";

                AddUpdateParameters(cm);

                // tenta alterar o registro no banco de dados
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
        /// Same parameter set as the insert, except that the document is sent as the field holds
        /// it, without the re-rendering step.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@SIVPP_TiposIndicacaoId", _sIVPP_TiposIndicacaoId);
            cm.Parameters.AddWithValue("@CPF_CNPJ", _cPF_CNPJ);
            cm.Parameters.AddWithValue("@Nome_RazaoSocial", _nome_RazaoSocial);
            cm.Parameters.AddWithValue("@Cep", MaskedString.RemoveMask(_cep));
            cm.Parameters.AddWithValue("@Logradouro", _logradouro);
            cm.Parameters.AddWithValue("@Numero", _numero);
            cm.Parameters.AddWithValue("@Complemento", _complemento);
            cm.Parameters.AddWithValue("@Bairro", _bairro);
            cm.Parameters.AddWithValue("@Municipio", _municipio);
            cm.Parameters.AddWithValue("@UF", _uF);
            if (_telefoneTipo1 != Guid.Empty) cm.Parameters.AddWithValue("@TelefoneTipo1", _telefoneTipo1);
            else cm.Parameters.Add("@TelefoneTipo1", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            cm.Parameters.AddWithValue("@Telefone1DDD", _telefone1DDD);
            cm.Parameters.AddWithValue("@Telefone1", _telefone1);

            if (_telefoneTipo2 != Guid.Empty) cm.Parameters.AddWithValue("@TelefoneTipo2", _telefoneTipo2);
            else cm.Parameters.Add("@TelefoneTipo2", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            cm.Parameters.AddWithValue("@Telefone2DDD", _telefone2DDD);
            cm.Parameters.AddWithValue("@Telefone2", _telefone2);
            if (_telefoneTipo3 != Guid.Empty) cm.Parameters.AddWithValue("@TelefoneTipo3", _telefoneTipo3);
            else cm.Parameters.Add("@TelefoneTipo3", System.Data.SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            cm.Parameters.AddWithValue("@Telefone3DDD", _telefone3DDD);
            cm.Parameters.AddWithValue("@Telefone3", _telefone3);
            cm.Parameters.AddWithValue("@Email", _email);
            cm.Parameters.AddWithValue("@Observacao", _observacao);
            cm.Parameters.AddWithValue("@ComissaoPorc", _comissaoPorc);
            cm.Parameters.AddWithValue("@ComissaoValor", _comissaoValor);
            cm.Parameters.AddWithValue("@PagamentoFatura", _pagamentoFatura);
            cm.Parameters.AddWithValue("@Situacao", _situacao);
            
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        #endregion Save

        #region Delete

        /// <summary>
        /// CSLA calls this when Save runs on an object marked as deleted; it reuses the
        /// criteria-based delete with this object's Id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Opens its own connection, as the fetch and save paths do.
        /// </summary>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }

                ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Errors such as the foreign keys from payments or service orders that still reference
        /// this record are turned into readable messages by CheckDataBaseRules.
        /// </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                // identifica que é uma procedure
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Indicacoes_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                // tenta excluir o registro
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

        #endregion Delete

        #region Save Override

        /// <summary>
        /// Overridden to return the typed result of the base Save; callers must keep the returned
        /// object, since CSLA may return a new instance.
        /// </summary>
        public override Indicacao Save()
        {
            return base.Save();
        }

        #endregion Save Override

        #region Check Database Rules
        /// <summary>
        /// Tests constraint names against the SQL error text in order and throws a
        /// DatabaseValidationException for the first match, filled with this object's document or
        /// name. Error number 50000, which SQL Server uses for RAISERROR with custom text, passes
        /// its message through; anything else is rethrown.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            // Unique index on the document: the message quotes the duplicated CPF/CNPJ.
            if (ex.Message.Contains("IX_SIVPP_Indicacoes_CpfCnpj"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_Indicacoes_CpfCnpj,
                        this._cPF_CNPJ));

            // Payments still reference this record, so the delete is rejected with a message
            // naming the referral.
            if (ex.Message.Contains("FK_SIVPP_IndicacoesPagamentos_SIVPP_Indicacoes"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_IndicacoesPagamentos_SIVPP_Indicacoes_Exclusao,
                    this._nome_RazaoSocial));

            if (ex.Message.Contains("FK_SIVPP_Indicacoes_SIVPP_TiposIndicacao"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_Indicacoes_SIVPP_TiposIndicacao_Cadastro,
                            this._nome_RazaoSocial));

            if (ex.Message.Contains("FK_SIVPP_Indicacoes_Principal_UnidadesOrganizacionais"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_Indicacoes_Principal_Empresas_Cadastro,
                            this._nome_RazaoSocial));

            if (ex.Message.Contains("FK_SIVPP_OrdensServico_SIVPP_Indicacoes"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_OrdensServico_SIVPP_Indicacoes_Exclusao,
                    this._nome_RazaoSocial));

            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);

            throw ex;
        }
        #endregion

        
        /// <summary>
        /// True only when the referral is not paid by invoice and both commission values are zero;
        /// for example, ComissaoPorc 5 with everything else zero gives false.
        /// </summary>
        public bool EditarPagamentoIndicacao
        {
            get
            {
                if (this.PagamentoFatura == true || this.ComissaoValor != 0 || this.ComissaoPorc != 0)
                    return false;
                return true;
            }
        }
        
        public bool ConsultarCep()
        {
            // The lookup uses the postal code without its mask.
            Endereco endereco = Enderecos.Enderecos.Consultar(MaskedString.RemoveMask(Cep));
            if (endereco != null)
            {
                // These assignments go through the setters, so they trim the values, mark the
                // object dirty and rerun the length rules.
                this.Logradouro = endereco.Logradouro;
                // If Bairro already equals BairroInicial and a BairroFinal exists, the final one
                // is used instead, so repeated calls for the same postal code switch Bairro
                // between the two values.
                if (Bairro == endereco.BairroInicial && endereco.BairroFinal != string.Empty)
                    this.Bairro = endereco.BairroFinal;
                else
                    this.Bairro = endereco.BairroInicial;
                
                this.Municipio = endereco.Localidade;
                this.UF = endereco.Uf;
            }
            // Returns whether Logradouro is now non-empty; when the lookup returns null nothing
            // changes, and the result reflects whatever Logradouro already held.
            return Logradouro != string.Empty;
        }
    }
}
