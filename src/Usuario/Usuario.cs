/*
 * Represents one user record as a CSLA editable business object. It holds the user's fields,
 * normalizes text when values are assigned, validates them through shared and per-instance rules,
 * and persists them through SQL Server stored procedures. The static factory and Try methods go
 * through the CSLA DataPortal, which calls the DataPortal_Create, Fetch, Insert, Update and
 * DeleteSelf methods below; each of those opens its own connection and passes it to Execute and
 * child-update helpers. A UsuarioPermissaoList child is read from a second result set on fetch and
 * written on the same connection after the user row, and its state feeds IsValid and IsDirty. The
 * password is never loaded back from the database; it is sent encoded on insert, and on update
 * only when a new, confirmed value was typed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using Csla;
using Csla.Core;
using Csla.Validation;
using Csla.Data;
using Talberia;
using TalberiaCoreSF;
using TalberiaCsla;
using TalberiaCsla.Validation;
using PrincipalLibrary.Historicos;
using SIVPP.Library.Usuario.Permissoes;
using SIVPP_Mensagens.ResourcesFile;
namespace SIVPP.Library.Usuario
{
    [Serializable()]
    public class Usuario : HistoricoBusinessBase<Usuario>
        {
        #region Attributes
        /// <summary>
        /// Each instance gets a fresh Guid, so a new user already has its key before insert;
        /// FetchObject replaces it with the stored Id.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Stays Guid.Empty unless it is set by the CreateCriteria overload of DataPortal_Create,
        /// by the property, or by FetchObject.
        /// </summary>
        private Guid _principal_EmpresasId = Guid.Empty;
        private Guid _cargoId = Guid.Empty;
        private string _cpf = string.Empty;
        private string _nome = string.Empty;
        private Int32 _contadorLogin = 0;
        /// <summary>
        /// New objects are stamped with the current InternalDateTime value for creation and last
        /// change; fetched objects take the stored values instead.
        /// </summary>
        private SmartDate _dataCriacao = new SmartDate(InternalDateTime.Now);
        /// <summary>
        /// SmartDate(true) starts the birth date empty, so DataNascimentoString returns empty text
        /// rather than a date until one is set or fetched.
        /// </summary>
        private SmartDate _dataNascimento = new SmartDate(true);
        private string _email = string.Empty;
        /// <summary>
        /// Holds the text the user typed. FetchObject never reads it, so after Get it stays empty
        /// until it is set again.
        /// </summary>
        private string _senha = string.Empty;
        private string _observacao = string.Empty;
        private Guid _telefone1Tipo = Guid.Empty;
        private string _telefone1 = string.Empty;
        private string _telefone1DDD = string.Empty;
        private Guid _telefone2Tipo = Guid.Empty;
        private string _telefone2 = string.Empty;
        private string _telefone2DDD = string.Empty;
        private SmartDate _ultimaAlteracao = new SmartDate(InternalDateTime.Now);
        /// <summary>
        /// Starts empty like the birth date, so a new user has no recorded visit.
        /// </summary>
        private SmartDate _ultimaVisita = new SmartDate(true);
        private bool _ativo = true;
        private bool _excluido = false;
        /// <summary>
        /// Read only by ConfirmaSenhaRule and SenhaAlterada, which compare it with _senha; it is
        /// never sent as a procedure parameter.
        /// </summary>
        private string _confirmaSenha = string.Empty;
        private string _login = string.Empty;
        private string _senhaWebService = string.Empty;

        /// <summary>
        /// Null until DataPortal_Create or FetchChildren assigns it. IsValid, IsDirty and
        /// UpdateChildren all dereference it, so a usable instance must come from one of those
        /// paths.
        /// </summary>
        private UsuarioPermissaoList _permissoes;
        #endregion

        #region Properties

        [TalberiaCsla.NotNotifyPropertyChange]
        [DataObjectField(true, false)]
        public Guid Id
        {
            // There is no setter: the key changes only through the field initializer or
            // FetchObject.
            get
            {
                return _id;
            }
        }
        
        [TalberiaCsla.NotNotifyPropertyChange]
        public Guid Principal_EmpresasId
        {
            get
            {
                return _principal_EmpresasId;
            }
            set
            {
                // Every setter in this class calls PropertyHasChanged only when the value really
                // differs. In CSLA that marks the object dirty, rechecks the rules for that
                // property and raises change notification, so assigning the same value again
                // leaves IsDirty untouched.
                if (!_principal_EmpresasId.Equals(value))
                {
                    _principal_EmpresasId = value;
                    PropertyHasChanged("Principal_EmpresasId");
                }
            }
        }
        
        [TalberiaCsla.NotNotifyPropertyChange]
        public Guid CargoId
        {
            get
            {
                return _cargoId;
            }
            set
            {
                if (!_cargoId.Equals(value))
                {
                    _cargoId = value;
                    PropertyHasChanged("CargoId");
                }
            }
        }
        
        public string Cpf
        {
            get
            {
                return _cpf;
            }
            set
            {
                // Null becomes empty and the text is trimmed before masking, so input that is only
                // whitespace clears the value and then fails the StringRequired rule on Cpf.
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();

                if (!string.IsNullOrEmpty(value))
                {
                    // The mask is removed and applied again, so input is stored in the
                    // ###.###.###-## layout whether or not the user typed the punctuation. That
                    // pattern is 14 characters (3+1+3+1+3+1+2), the same as the StringMaxLength
                    // limit registered for Cpf.
                    value = MaskedString.RenderMask(MaskedString.RemoveMask(value), "###.###.###-##");
                }

                // The comparison uses the normalized value, so typing the same number again with
                // different punctuation does not mark the object dirty.
                if (!_cpf.Equals(value))
                {
                    _cpf = value;
                    PropertyHasChanged("Cpf");
                }
            }
        }
        
        public string Nome
        {
            get
            {
                return _nome;
            }
            set
            {
                // Null becomes empty and spaces are trimmed, so padding does not count toward the
                // 72-character limit, and a name made only of spaces fails the required check.
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        public Int32 ContadorLogin
        {
            get { return _contadorLogin; }
            set 
            {
                if (!_contadorLogin.Equals(value))
                {
                    _contadorLogin = value;
                    PropertyHasChanged("ContadorLogin");
                }
            }
        }
        
        public DateTime DataCriacao
        {
            get
            {
                // Returns the SmartDate as a DateTime. DataCriacaoString is the text form of the
                // same field, and both setters change _dataCriacao.
                return _dataCriacao.Date;
            }
            set
            {
                // Only the DateTime values are compared, so setting the same instant again raises
                // no change.
                if (!_dataCriacao.Date.Equals(value))
                {
                    _dataCriacao = new SmartDate(value);
                    PropertyHasChanged("DataCriacao");
                }
            }
        }
        
        public string DataCriacaoString
        {
            get
            {
                return _dataCriacao.Text;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                // Compares the current SmartDate with the incoming text, then assigns Text so
                // SmartDate parses the string in place. This works because _dataCriacao is a field
                // of a struct type, not a copy.
                if (!_dataCriacao.Equals(value))
                {
                    _dataCriacao.Text = value;
                    PropertyHasChanged("DataCriacaoString");
                }
            }
        }

        public DateTime DataNascimento
        {
            get
            {
                return _dataNascimento.Date;
            }
            set
            {
                if (!_dataNascimento.Date.Equals(value))
                {
                    _dataNascimento = new SmartDate(value);
                    PropertyHasChanged("DataNascimento");
                }
            }
        }
        
        public string DataNascimentoString
        {
            get
            {
                return _dataNascimento.Text;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                else if (string.IsNullOrEmpty(MaskedString.RemoveMask(value).Trim()))
                {
                    value = string.Empty;
                }
                if (!_dataNascimento.Equals(value))
                {
                    _dataNascimento.Text = value;
                    PropertyHasChanged("DataNascimentoString");
                }
            }
        }
        
        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                // Trimmed before it is stored, so the email shown in the duplicate-email message
                // from CheckDataBaseRules is the trimmed value.
                value = value.Trim();

                if (!_email.Equals(value))
                {
                    _email = value;
                    PropertyHasChanged("Email");
                }
            }
        }

        [TalberiaCsla.NotNotifyPropertyChange]
        public string Senha
        {
            get
            {
                return _senha;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                // A password made only of spaces becomes empty. SenhaRule rejects that for a new
                // user, and SenhaAlterada treats it as no new password.
                value = value.Trim();

                if (!_senha.Equals(value))
                {
                    _senha = value;
                    // Senha and ConfirmaSenha are linked by AddDependantProperty, so this change
                    // also reruns ConfirmaSenhaRule.
                    PropertyHasChanged("Senha");
                }
            }
        }
        
        public string Observacao
        {
            get
            {
                return _observacao;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();

                if (!_observacao.Equals(value))
                {
                    _observacao = value;
                    PropertyHasChanged("Observacao");
                }
            }
        }
        
        public Guid Telefone1Tipo
        {
            get
            {
                return _telefone1Tipo;
            }
            set
            {
                if (!_telefone1Tipo.Equals(value))
                {
                    _telefone1Tipo = value;
                    PropertyHasChanged("Telefone1Tipo");
                }
            }
        }
        
        public string Telefone1
        {
            get
            {
                return _telefone1;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                // The trimmed value is what ValidaTelefone1 checks: the number must be non-empty
                // and at most 10 characters when a DDD is given, or empty along with the DDD.
                value = value.Trim();

                if (!_telefone1.Equals(value))
                {
                    _telefone1 = value;
                    PropertyHasChanged("Telefone1");
                }
            }
        }
        
        public string Telefone1DDD
        {
            get
            {
                return _telefone1DDD;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                // A DDD made only of spaces trims to empty. Together with an empty number, that is
                // the valid case of no phone in ValidaTelefone1.
                value = value.Trim();
                if (!_telefone1DDD.Equals(value))
                {
                    _telefone1DDD = value;
                    // Through AddDependantProperty, changing the DDD or Telefone1Tipo reruns the
                    // Telefone1 rules, so the error on Telefone1 appears or clears as soon as the
                    // pair changes.
                    PropertyHasChanged("Telefone1DDD");
                }
            }
        }
        
        public Guid Telefone2Tipo
        {
            get
            {
                return _telefone2Tipo;
            }
            set
            {
                if (!_telefone2Tipo.Equals(value))
                {
                    _telefone2Tipo = value;
                    PropertyHasChanged("Telefone2Tipo");
                }
            }
        }
        
        public string Telefone2
        {
            get
            {
                return _telefone2;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                // Trimmed for the same reasons as Telefone1; ValidaTelefone2 applies the same
                // length and pairing checks to this field and Telefone2DDD.
                value = value.Trim();
                if (!_telefone2.Equals(value))
                {
                    _telefone2 = value;
                    PropertyHasChanged("Telefone2");
                }
            }
        }
        
        public string Telefone2DDD
        {
            get
            {
                return _telefone2DDD;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                // Changing this DDD reruns the Telefone2 rules through the dependency registered
                // in AddCommonRules.
                if (!_telefone2DDD.Equals(value))
                {
                    _telefone2DDD = value;
                    PropertyHasChanged("Telefone2DDD");
                }
            }
        }
        
        public DateTime UltimaAlteracao
        {
            get
            {
                return _ultimaAlteracao.Date;
            }
            set
            {
                if (!_ultimaAlteracao.Date.Equals(value))
                {
                    _ultimaAlteracao = new SmartDate(value);
                    PropertyHasChanged("UltimaAlteracao");
                }
            }
        }
        
        public string UltimaAlteracaoString
        {
            get
            {
                return _ultimaAlteracao.Text;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_ultimaAlteracao.Equals(value))
                {
                    _ultimaAlteracao.Text = value;
                    PropertyHasChanged("UltimaAlteracaoString");
                }
            }
        }
        
        public DateTime UltimaVisita
        {
            get
            {
                return _ultimaVisita.Date;
            }
            set
            {
                if (!_ultimaVisita.Date.Equals(value))
                {
                    _ultimaVisita = new SmartDate(value);
                    PropertyHasChanged("UltimaVisita");
                }
            }
        }
        
        public string UltimaVisitaString
        {
            get
            {
                return _ultimaVisita.Text;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_ultimaVisita.Equals(value))
                {
                    _ultimaVisita.Text = value;
                    PropertyHasChanged("UltimaVisitaString");
                }
            }
        }
        
        public bool Ativo
        {
            get
            {
                return _ativo;
            }
            set
            {
                if (!_ativo.Equals(value))
                {
                    _ativo = value;
                    PropertyHasChanged("Ativo");
                }
            }
        }

        public string AtivoString
        {
            get
            {
                // Returns "1" or "0", the same text the setter treats as active or inactive, so
                // the string form round-trips.
                if (_ativo)
                {
                    return "1";
                }
                return "0";
            }
            set
            {
                // Only "1" means active; any other string turns the flag off. A null value throws.
                // The flag is set through Ativo, so a change marks the object dirty.
                if (value.Equals("1"))
                    Ativo = true;
                else
                    Ativo = false;
            }
        }
        
        public bool Excluido
        {
            get
            {
                return _excluido;
            }
            set
            {
                if (!_excluido.Equals(value))
                {
                    _excluido = value;
                    PropertyHasChanged("Excluido");
                }
            }
        }

        [TalberiaCsla.NotNotifyPropertyChange]
        public string ConfirmaSenha
        {
            get
            {
                return _confirmaSenha;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_confirmaSenha.Equals(value))
                {
                    _confirmaSenha = value;
                    PropertyHasChanged("ConfirmaSenha");
                }
            }
        }

        public string Login
        {
            get
            {
                return _login;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_login.Equals(value))
                {
                    _login = value;
                    PropertyHasChanged("Login");
                }
            }
        }

        public bool ObjetoNovo
        {
            get
            {
                // Exposes CSLA's IsNew as an ordinary property. It stays true until a save returns
                // an object that CSLA has marked as old.
                return IsNew;
            }
        }

        public bool SenhaAlterada
        {
            get
            {
                // True only when a non-empty password was typed and the confirmation equals it.
                // Because FetchObject never loads Senha, a fetched user reports false until both
                // fields are filled. Example: Senha "abc" with ConfirmaSenha "abc" gives true;
                // Senha "abc" with an empty confirmation gives false.
                return _senha != string.Empty && _senha.Equals(_confirmaSenha);
            }
        }
                
        #region UsuarioPermissaoList
        [TalberiaCsla.NotNotifyPropertyChange]
        public UsuarioPermissaoList Permissoes
        {
            get
            {
                return _permissoes;
            }
            set
            {
                // Replacing the list marks the user dirty; from then on the new list's state
                // drives IsValid and IsDirty.
                if (!_permissoes.Equals(value))
                {
                    _permissoes = value;
                    PropertyHasChanged("Permissoes");
                }
            }
        }
        #endregion

        #endregion

        #region IsValid
        /// <summary>
        /// Configura o IsValid do objeto de negócio para
        /// prover a informação apropriada quando existirem objetos Filho.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // The user is valid only when its own rules pass and the permission list is valid
                // as well. TrySave checks this before saving, so a broken child blocks the save.
                return base.IsValid && _permissoes.IsValid;
            }
        }
        #endregion

        #region IsDirty
        /// <summary>
        /// Configura o IsDirty do objeto de negócio para
        /// prover a informação apropriada quando existirem objetos Filho.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                // Because the child state is included, changing only permissions still counts as
                // dirty, so DataPortal_Update also runs ExecuteUpdate for the user row.
                return base.IsDirty || _permissoes.IsDirty;
            }
        }
        #endregion

        #region GetIdValue
        /// <summary>
        /// Retorna o identificador do objeto.
        /// </summary>
        protected override object GetIdValue()
        {
            // CSLA uses this Guid as the object's identity, so two instances with the same Id are
            // treated as the same user.
            return _id;
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Adiciona uma nova instância de <see cref="Usuario"/> ao sistema filtrando por uma determinada empresa.
        /// </summary>
        /// <returns>Uma nova instância de <see cref="Usuario"/>.</returns>
        public static Usuario New(Guid empresaId)
        {
            // The CreateCriteria argument routes DataPortal.Create to the
            // DataPortal_Create(CreateCriteria) overload, which also sets the company id.
            return DataPortal.Create<Usuario>(new CreateCriteria(empresaId));
        }
        /// <summary>
        /// Adiciona uma nova instância de <see cref="Usuario"/> ao sistema.
        /// </summary>
        /// <returns>Uma nova instância de <see cref="Usuario"/>.</returns>
        public static Usuario New()
        {
            // Without criteria, the parameterless DataPortal_Create runs and Principal_EmpresasId
            // stays Guid.Empty until it is set.
            return DataPortal.Create<Usuario>();
        }

        /// <summary>
        /// Recupera uma única instância de <see cref="Usuario"/> através da identificação.
        /// </summary>
        /// <param name="id">O identificador do objeto.</param>
        /// <returns>Uma instância de <see cref="Usuario"/>.</returns>
        public static Usuario Get(Guid id)
        {
            // Runs DataPortal_Fetch. An Id with no row ends in RowNotFoundException from
            // FetchObject.
            return DataPortal.Fetch<Usuario>(new Criteria(id));
        }        
      
        /// <summary>
        /// Exclui uma única instância de <see cref="Usuario"/> através da identificação.
        /// </summary>
        /// <param name="id">O identificador do objeto.</param>
        public static void Delete(Guid id)
        {
            // Loads the user, marks it for deletion, commits the edit and saves. Save then reaches
            // DataPortal_DeleteSelf, which deletes by the loaded Id. An unknown Id fails in Get
            // before any delete runs.
            Usuario businessObject = Get(id);
            businessObject.Delete();
            businessObject.ApplyEdit();
            businessObject.Save();
        }
        #endregion

        #region Validation
        /// <summary>
        /// Adiciona regras de validações em instâncias, com possibilidade de verificação de conteúdos de campos.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            // Instance rules are registered per object, so SenhaRule and the other rule methods
            // below read this object's fields directly and ignore target.
            base.AddInstanceBusinessRules();
            ValidationRules.AddInstanceRule(SenhaRule, "Senha");
            ValidationRules.AddInstanceRule(ConfirmaSenhaRule, "ConfirmaSenha");
            ValidationRules.AddInstanceRule(ValidaTelefone1, "Telefone1");
            ValidationRules.AddInstanceRule(ValidaTelefone2, "Telefone2");
        }

        /// <summary>
        /// Verificar se o campo senha esta peenchido caso seja um novo usuario!.
        /// </summary>
        /// <param name="target">O objeto a ser verificado.</param>
        /// <param name="e">O evento de validação.</param>
        private bool SenhaRule(object target, RuleArgs e)
        {
            // Applies only to a new user. An existing user may leave Senha empty, and
            // AddUpdateParameters then sends an empty @Senha instead of an encoded one.
            if (IsNew && _senha == string.Empty)
            {
                e.Description = "O campo 'Senha' é obrigatório.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Verificar se o campo senha e confirmar senha são iguais.
        /// </summary>
        /// <param name="target">O objeto a ser verificado.</param>
        /// <param name="e">O evento de validação.</param>
        private bool ConfirmaSenhaRule(object target, RuleArgs e)
        {
            // Skipped while a web-service password is set. Otherwise an empty Senha always passes,
            // and a non-empty one must equal ConfirmaSenha exactly; for example, Senha "abc" with
            // ConfirmaSenha "abd" breaks the rule.
            if (_senhaWebService.Equals(string.Empty) && _senha != string.Empty && !_senha.Equals(_confirmaSenha))
            {
                e.Description = "As senhas não são iguais.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Verificar se o telefone 1 informado é válido.
        /// </summary>
        /// <param name="target">O objeto a ser verificado.</param>
        /// <param name="e">O evento de validação.</param>
        private bool ValidaTelefone1(object target, RuleArgs e)
        {
            // The phone is valid when the number is filled, the DDD is exactly 2 characters and
            // the number is at most 10 characters, or when both number and DDD are empty. Example:
            // DDD "11" with a 9-character number passes; DDD "11" with no number fails; an
            // 11-character number fails here even though StringMaxLength allows 20. Telefone1Tipo
            // is not checked. The single & evaluates every part but gives the same result as &&.
            bool success1 = !string.IsNullOrEmpty(_telefone1) & _telefone1DDD.Length == 2 & _telefone1.Length <= 10;
            bool success2 = string.IsNullOrEmpty(_telefone1) & _telefone1DDD.Length == 0;

            if (!(success1 || success2))
            {
                e.Description = "Telefone 1 está inválido, favor verificar se todos os campos do telefone foram preenchidos corretamente.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Verificar se o telefone 2 informado é válido.
        /// </summary>
        /// <param name="target">O objeto a ser verificado.</param>
        /// <param name="e">O evento de validação.</param>
        private bool ValidaTelefone2(object target, RuleArgs e)
        {
            // Same test as ValidaTelefone1 applied to the second phone: either a filled number of
            // at most 10 characters with a 2-character DDD, or both fields empty.
            bool success1 = !string.IsNullOrEmpty(_telefone2) & _telefone2DDD.Length == 2 & _telefone2.Length <= 10;
            bool success2 = string.IsNullOrEmpty(_telefone2) & _telefone2DDD.Length == 0;

            if (!(success1 || success2))
            {
                e.Description = "Telefone 2 está inválido, favor verificar se todos os campos do telefone foram preenchidos corretamente.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adiciona regras de validação personalizadas.
        /// </summary>
        private void AddCustomRules()
        {
            // These run alongside the required and maximum-length rules that AddCommonRules
            // registers for the same two properties.
            ValidationRules.AddRule(Rules.CpfCnpjValidate, new RuleArgs("Cpf"));
            ValidationRules.AddRule(Rules.EmailValidate, new RuleArgs("Email"));
        }

        /// <summary>
        /// Adiciona regras de validação comuns.
        /// </summary>
        private void AddCommonRules()
        {
            // A Guid.Empty CargoId breaks this rule, so CargoId must be set to a non-empty Guid
            // before the user is valid.
            ValidationRules.AddRule(CommonRules.GuidRequired, "CargoId", "O campo 'Cargo' é obrigatório");

            ValidationRules.AddRule(CommonRules.StringRequired, "Cpf", "O campo 'CPF' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Cpf", 14));
            
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome", "O campo 'Nome' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 72));
            
            ValidationRules.AddRule(CommonRules.StringRequired, "Email", "O campo 'Email' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Email", 255));
            
            // Senha has only a length limit here; the requirement that a new user has a password
            // comes from SenhaRule.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Senha", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Observacao", 4000));
            
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Telefone1", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Telefone1DDD", 2));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Telefone2", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Telefone2DDD", 2));


            // Each dependency is registered as bidirectional, so a change to either property
            // reruns the rules of the other. That is how a DDD or type change rechecks
            // ValidaTelefone1 and ValidaTelefone2, and how a ConfirmaSenha change rechecks the
            // password rules.
            ValidationRules.AddDependantProperty("Telefone1", "Telefone1DDD", true);
            ValidationRules.AddDependantProperty("Telefone1", "Telefone1Tipo", true);
            ValidationRules.AddDependantProperty("Telefone2", "Telefone2DDD", true);
            ValidationRules.AddDependantProperty("Telefone2", "Telefone2Tipo", true);
            ValidationRules.AddDependantProperty("Senha", "ConfirmaSenha", true);

            // Links the text and DateTime forms of the same birth date field, so rules on either
            // are rechecked when the other changes.
            ValidationRules.AddDependantProperty("DataNascimentoString", "DataNascimento", true);

            // Login is required and limited to 50 characters. Uniqueness within a company is left
            // to the database and reported through CheckDataBaseRules.
            ValidationRules.AddRule(CommonRules.StringRequired, "Login", "O campo 'Login' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Login", 50));
        }

        /// <summary>
        /// Adiciona regras de validações no objeto.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // These rules are shared by all instances, unlike the per-object rules in
            // AddInstanceBusinessRules.
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Authorization Rules
        /// <summary>
        /// Determina se o usuário corrente está autorizado a instanciar o objeto.
        /// </summary>
        /// <returns>Se o usuário pode utilizar o objeto ou não.</returns>
        public static bool CanGetObject()
        {
            // The four authorization checks are static and test only the role name on
            // ApplicationContext.User, so a caller can run them before loading any object.
            return ApplicationContext.User.IsInRole("UsuarioViewGroup");
        }

        /// <summary>
        /// Determina se o usuário corrente está autorizado a criar um novo objeto.
        /// </summary>
        /// <returns>Se o usuário pode criar um novo objeto ou não.</returns>
        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("UsuarioAddGroup");
        }

        /// <summary>
        /// Determina se o usuário corrente está autorizado a alterar o objeto.
        /// </summary>
        /// <returns>Se o usuário pode alterar o objeto ou não.</returns>
        public static bool CanEditObject()
        {
            return ApplicationContext.User.IsInRole("UsuarioEditGroup");
        }

        /// <summary>
        /// Determina se o usuário corrente está autorizado a deletar o objeto.
        /// </summary>
        /// <returns>Se o usuário pode deletar o objeto ou não.</returns>
        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("UsuarioDeleteGroup");
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        protected Usuario()
        {
        }

        #endregion

        #region Common Data Access

        #region Data Access - Create
        /// <summary>
        /// Adiciona uma nova instância de <see cref="Usuario"/> ao sistema filtrando por uma determinada empresa.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            // The company id is written to the field directly, without PropertyHasChanged, while
            // the new object is still being set up.
            _principal_EmpresasId = criteria.EmpresaId;
            // The permission list must exist before ApplyEdit and CheckRules, because IsValid and
            // IsDirty read it. CheckRules then records the broken required rules, so a blank new
            // user reports itself invalid straight away.
            _permissoes = UsuarioPermissaoList.New();
            ApplyEdit();
            ValidationRules.CheckRules();
        }
        /// <summary>
        /// Adiciona uma nova instância de <see cref="Usuario"/> ao sistema.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            // Same setup as the CreateCriteria overload, without assigning a company id.
            _permissoes = UsuarioPermissaoList.New();
            ApplyEdit();
            ValidationRules.CheckRules();
        }
        #endregion

        #region Data Access - Fetch
        /// <summary>
        /// Busca uma instância de <see cref="Usuario"/> no banco de dados.
        /// </summary>
        /// <param name="criteria">Objeto seletor de intância.</param>
        private void DataPortal_Fetch(Criteria criteria)
        {
            // Each data access method opens its own connection. A failure to open is wrapped in
            // DatabaseConnectionException together with the connection; errors after that come
            // from the Execute helpers.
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

        /// <summary>
        /// Executa a busca no banco de dados.
        /// </summary>
        /// <param name="cn">Objeto <see cref="SqlConnection"/> que representa a conexão com o banco de dados.</param>
        /// <param name="criteria">Objeto seletor de intância.</param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Usuarios_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                // The procedure returns the user row first and the permission rows in a second
                // result set. Rules are checked after the user fields load and before
                // FetchChildren moves the reader on.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Atribui os valores de uma instância de <see cref="SafeDataReader" /> a uma instância da classe <see cref="Usuario" />.
        /// </summary>
        /// <param name="dr">Objeto <see cref="SafeDataReader" /> contendo os valores de uma único Usuario.</param>
        private void FetchObject(SafeDataReader dr)
        {
            // If no row matches the Id, the fetch ends with RowNotFoundException, and any error
            // while reading columns is wrapped in DataReaderException. Senha is not read, so the
            // password field stays empty.
            if (!dr.Read())
                throw new RowNotFoundException();
            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _cargoId = dr.GetGuid("CargoId");
                _cpf = dr.GetString("Cpf");
                _nome = dr.GetString("Nome");
                _contadorLogin = dr.GetInt32("ContadorLogin");
                // The fields' own EmptyIsMin settings are passed to the reader, so fetched dates
                // treat empty values the same way the initializers do.
                _dataCriacao = dr.GetSmartDate("DataCriacao", _dataCriacao.EmptyIsMin, DateTimeKind.Local);
                _dataNascimento = dr.GetSmartDate("DataNascimento", _dataNascimento.EmptyIsMin, DateTimeKind.Local);
                _email = dr.GetString("Email");
                _observacao = dr.GetString("Observacao");
                _telefone1Tipo = dr.GetGuid("Telefone1Tipo");
                _telefone1 = dr.GetString("Telefone1");
                _telefone1DDD = dr.GetString("Telefone1DDD");
                _telefone2Tipo = dr.GetGuid("Telefone2Tipo");
                _telefone2 = dr.GetString("Telefone2");
                _telefone2DDD = dr.GetString("Telefone2DDD");
                _ultimaAlteracao = dr.GetSmartDate("UltimaAlteracao", _ultimaAlteracao.EmptyIsMin, DateTimeKind.Local);
                _ultimaVisita = dr.GetSmartDate("UltimaVisita", _ultimaVisita.EmptyIsMin, DateTimeKind.Local);
                _ativo = dr.GetBoolean("Ativo");
                _excluido = dr.GetBoolean("Excluido");
                _login = dr.GetString("Login");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }
        
        private void FetchChildren(SafeDataReader dr)
        {
            // Moves to the second result set; UsuarioPermissaoList.Get reads its rows from the
            // same reader.
            dr.NextResult();
            _permissoes = UsuarioPermissaoList.Get(dr);
        }
        #endregion

        #region Data Access - Insert
        /// <summary>
        /// Adiciona uma instância na base de dados.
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
                // The user row is inserted first; the children are then written on the same open
                // connection, with this object passed as their parent.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Adiciona uma instância na base de dados.
        /// </summary>
        /// <param name="cn">Objeto <see cref="SqlConnection"/> que representa a conexão com o banco de dados.</param>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Usuarios_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, either a translated
                    // DatabaseValidationException or the original error, so a failed insert never
                    // reaches UpdateChildren.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Atribui os parâmetros para objeto <see cref="SqlCommand" /> que será utilizado para inserir uma instância no banco de dados.
        /// </summary>
        /// <param name="cm">Objeto <see cref="SqlCommand"/> que representa o comando.</param>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@CargoId", _cargoId);
            // The mask is applied again and written back to _cpf before sending, so the stored
            // value has the setter's layout even when the field was filled by FetchObject.
            String cpf = MaskedString.RemoveMask(_cpf);
            _cpf = MaskedString.RenderMask(cpf, @"###.###.###-##");
            cm.Parameters.AddWithValue("@Cpf", _cpf);
            cm.Parameters.AddWithValue("@Nome", _nome);

            cm.Parameters.AddWithValue("@ContadorLogin", _contadorLogin);
            cm.Parameters.AddWithValue("@DataCriacao", _dataCriacao.DBValue);
            cm.Parameters.AddWithValue("@DataNascimento", _dataNascimento.DBValue);
            cm.Parameters.AddWithValue("@Email", _email);
            
            // Verfica para não criptografar a senha no webService.
            if (!_senhaWebService.Equals(string.Empty))
            {
                cm.Parameters.AddWithValue("@Senha", _senhaWebService);
            }
            else
            {
                // The typed password goes through Cryptography.EncodePassword. For a new user,
                // SenhaRule has already required that it is not empty.
                cm.Parameters.AddWithValue("@Senha", Cryptography.EncodePassword(_senha));
            }
            
            cm.Parameters.AddWithValue("@Observacao", _observacao);
            cm.Parameters.AddWithValue("@Telefone1Tipo", _telefone1Tipo);
            cm.Parameters.AddWithValue("@Telefone1", _telefone1);
            cm.Parameters.AddWithValue("@Telefone1DDD", _telefone1DDD);
            cm.Parameters.AddWithValue("@Telefone2Tipo", _telefone2Tipo);
            cm.Parameters.AddWithValue("@Telefone2", _telefone2);
            cm.Parameters.AddWithValue("@Telefone2DDD", _telefone2DDD);
            cm.Parameters.AddWithValue("@UltimaAlteracao", _ultimaAlteracao.DBValue);
            cm.Parameters.AddWithValue("@UltimaVisita", _ultimaVisita.DBValue);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
            cm.Parameters.AddWithValue("@Excluido", _excluido);
            cm.Parameters.AddWithValue("@Login", _login);
        }
        #endregion

        #region Data Access - Update
        /// <summary>
        /// Altera uma instância na base de dados.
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
                // The update procedure runs only for a dirty object, and IsDirty includes the
                // permission list. UpdateChildren is called in either case.
                if (IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Altera uma instância na base de dados.
        /// </summary>
        /// <param name="cn">Objeto <see cref="SqlConnection"/> que representa a conexão com o banco de dados.</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Usuarios_Update";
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
        /// Atribui os parâmetros para objeto <see cref="SqlCommand" /> que será utilizado para alterar uma instância no banco de dados.
        /// </summary>
        /// <param name="cm">Objeto <see cref="SqlCommand"/> que representa o comando.</param>
        private void AddUpdateParameters(SqlCommand cm)
        {
           
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@CargoId", _cargoId);
            // Unlike insert, Cpf is sent as held, which is the masked form set by the setter or
            // loaded by FetchObject.
            cm.Parameters.AddWithValue("@Cpf", _cpf);

            cm.Parameters.AddWithValue("@Nome", _nome);

            cm.Parameters.AddWithValue("@ContadorLogin", _contadorLogin);
            cm.Parameters.AddWithValue("@DataCriacao", _dataCriacao.DBValue);
            cm.Parameters.AddWithValue("@DataNascimento", _dataNascimento.DBValue);
            cm.Parameters.AddWithValue("@Email", _email);

            // Example: a fetched user whose Senha and ConfirmaSenha were both set to "nova" sends
            // the encoded "nova". If either field is empty or they differ, @Senha is sent as an
            // empty string.
            if (SenhaAlterada)
            {
                cm.Parameters.AddWithValue("@Senha", Cryptography.EncodePassword(_senha));
            }
            else
            {
                cm.Parameters.AddWithValue("@Senha", string.Empty);
            }

            cm.Parameters.AddWithValue("@Observacao", _observacao);
            cm.Parameters.AddWithValue("@Telefone1Tipo", _telefone1Tipo);
            cm.Parameters.AddWithValue("@Telefone1", _telefone1);
            cm.Parameters.AddWithValue("@Telefone1DDD", _telefone1DDD);
            cm.Parameters.AddWithValue("@Telefone2Tipo", _telefone2Tipo);
            cm.Parameters.AddWithValue("@Telefone2", _telefone2);
            cm.Parameters.AddWithValue("@Telefone2DDD", _telefone2DDD);
            cm.Parameters.AddWithValue("@UltimaAlteracao", _ultimaAlteracao.DBValue);
            cm.Parameters.AddWithValue("@UltimaVisita", _ultimaVisita.DBValue);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
            cm.Parameters.AddWithValue("@Excluido", _excluido);
            cm.Parameters.AddWithValue("@Login", _login);
        }

        /// <summary>
        /// Atualiza os objetos filhos.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
            // Passes the open connection and this user to the child list, which writes its own
            // rows.
            _permissoes.Update(cn,this);
        }
        #endregion

        #region Data Access - Delete
        /// <summary>
        /// Exclui uma instância da base de dados.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Reached from Save when the object is marked for deletion; it deletes by the object's
            // own Id through the criteria overload.
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Exclui uma instância da base de dados.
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
                ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Exclui uma instância da com os dados do critério informado nos parâmetros.
        /// </summary>
        /// <param name="cn">Objeto <see cref="SqlConnection"/> que representa a conexão com o banco de dados.</param>
        /// <param name="criteria">Os dados passados como parâmetro para realizar a exclusão.</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Usuarios_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // When another table still points at this user, the delete fails with a
                    // foreign-key error, which CheckDataBaseRules turns into a message naming the
                    // user.
                    CheckDataBaseRules(ex);
                }
            }
        }
        #endregion

        #region Data Access - Save
        /// <summary>
        /// Método chamado para salvar uma instância no banco de dados.
        /// </summary>
        /// <remarks>
        /// Utilize este método para salvar uma instância no banco de dados.
        /// <code>
        /// <br />
        /// Usuario businessObject = Usuario.New(); // Realiza a criação de uma nova instância de Usuario.  <br />
        /// Usuario businessObject = Usuario.Get(id); // Realiza a recuperação de uma instância de Usuario. <br />
        /// <br />
        /// businessObject = businessObject.Save(); // Salva no banco de dados.
        /// </code> <br />
        /// </remarks>
        /// <returns>Uma nova instância de <see cref="Usuario"/> atualizada.</returns>
        public override Usuario Save()
        {
            // Delegates to the base Save. As with any CSLA save, callers must keep the returned
            // object, which replaces the one they held.
            return base.Save();
        }
        #endregion

        #region Data Access - CheckDataBaseRules

        /// <summary>
        /// Método para verificar as regras no Banco de Dados.
        /// </summary>
        /// <param name="ex">Exceção de banco de dados para verificação do tipo repassado no Catch.</param>
        private void CheckDataBaseRules(SqlException ex)
        {
            // Finds which constraint failed by searching the SQL error text for its name; the
            // first name that matches decides the message, which includes the offending value
            // (_email, _login, _cpf or _nome) where one applies. Every branch throws, so callers
            // never continue after this call.
            if (ex.Message.Contains("IX_SIVPP_Usuarios_Email"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_Principal_Usuarios_Email, _email));
            }
            else if (ex.Message.Contains("IX_SIVPP_Usuarios_Principal_EmpresaId_Login"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_Principal_Usuarios_Principal_EmpresaId_Login, _login));
            }
            else if (ex.Message.Contains("IX_SIVPP_Usuarios_Cpf"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_SIVPP_Usuarios_Cpf, _cpf));
            }
            else if (ex.Message.Contains("FK_SIVPP_OrdensServico_Principal_Usuarios"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_OrdensServico_Principal_Usuarios_Exclusao, _nome));
            }
            else if (ex.Message.Contains("FK_SIVPP_Usuarios_Principal_UnidadesOrganizacionais"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_Principal_Usuarios_Principal_Empresas_Cadastro, _nome));
            }
            else if (ex.Message.Contains("FK_SIVPP_RegistroCopiaArquivosDeVideo_SIVPP_Usuarios"))
            {
                throw new DatabaseValidationException(MensagemRestricao.FK_SIVPP_RegistroCopiaArquivosDeVideo_SIVPP_Usuarios);
            }
            else if (ex.Message.Contains("FK_SIVPP_RegistroExclusaoArquivoDeVideo_SIVPP_Usuarios"))
            {
                throw new DatabaseValidationException(MensagemRestricao.FK_SIVPP_RegistroExclusaoArquivoDeVideo_SIVPP_Usuarios);
            }
            //Caso for erro enviado pelo Banco de Dados, relança a Exceção.
            else if (ex.Number == 50000)
            {
                // SQL Server uses error number 50000 for messages raised with custom text, so that
                // text is passed to the user as a validation error. Any other error is rethrown
                // unchanged.
                throw new DatabaseValidationException(ex.Message);
            }
            //Relança a exceção
            else
            {
                throw ex;
            }
        }
        #endregion

        #region Data Access - Critério

        /// <summary>
        /// Critério para acessar uma determinada instância.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            /// <summary>
            /// O identificador do objeto a ser utilizado como filtro.
            /// </summary>
            public Guid Id;

            /// <summary>
            /// Cria um critério para a classe <see cref="Usuario"/>.
            /// </summary>
            /// <param name="id">O identificador do objeto a ser utilizado como filtro.</param>
            public Criteria(Guid id)
            {
                // Serializable so it can pass through the DataPortal; its Id selects the row for
                // fetch and delete.
                Id = id;
            }
        }

        /// <summary>
        /// Critério para criar uma nova instância.
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            /// <summary>
            /// O identificador da Empresa ao Qual o usuario Pertence.
            /// </summary>
            public Guid EmpresaId;

            /// <summary>
            /// Cria um critério para a classe <see cref="Usuario"/>.
            /// </summary>
            /// <param name="empresaId">O identificador da empresa para criar usuario.</param>
            public CreateCriteria(Guid empresaId)
            {
                // Carries only the company id; DataPortal.Create chooses the DataPortal_Create
                // overload by the type of this criteria object.
                EmpresaId = empresaId;
            }
        }
        #endregion

        #endregion
        
        #region Auxiliar para webServerSivpp

        public void InsereSenhaWebService(string senha)
        {
            // Stores a password to be sent as given, then sets Senha to a non-empty placeholder so
            // SenhaRule passes for a new user. While _senhaWebService is set, ConfirmaSenhaRule is
            // skipped, and AddInsertParameters sends _senhaWebService instead of encoding the
            // placeholder. On update, SenhaAlterada compares the placeholder with ConfirmaSenha as
            // usual.
            _senhaWebService = senha;
            Senha = "senha";
        }

        #endregion


        #region Metodos estaticos

        #region TryGet
        /// <summary>
        /// Each Try method wraps a static call. On failure the out object stays null and the
        /// returned Mensagem carries the error built by ExceptionHandlerBlock, so callers check the
        /// message instead of catching exceptions.
        /// </summary>
        public static Mensagem TryGet(Guid id, out Usuario businessObject)
        {
            businessObject = null;
            Mensagem retorno = new Mensagem();
            try
            {
                businessObject = Usuario.Get(id);
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref retorno);
            }
            return retorno;
        }
        #endregion

        #region TryNew
        public static Mensagem TryNew(out Usuario businessObject)
        {
            businessObject = null;
            Mensagem retorno = new Mensagem();
            try
            {
                // Uses the parameterless New, so the user created here has no company id.
                businessObject = Usuario.New();
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchNewBlock(e, ref retorno);
            }
            return retorno;
        }
        #endregion

        #region TryDelete
        public static Mensagem TryDelete(Guid id)
        {
            Mensagem retorno = new Mensagem();
            try
            {
                // Any failure in Get, Delete or Save, including an unknown Id, ends up in the
                // returned Mensagem through CatchDeleteBlock.
                Usuario.Delete(id);
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(e, ref retorno);
            }
            return retorno;
        }
        #endregion

        #region TrySave
        public static Mensagem TrySave(ref Usuario businessObject)
        {
            Mensagem retorno = new Mensagem();
            try
            {
                // A null argument becomes a Mensagem built from ArgumentoNulo and the stack trace,
                // returned before any validation or database work.
                if (businessObject == null) throw new ArgumentNullException("businessObject");
            }
            catch (Exception e)
            {
                retorno = new Mensagem(
                    string.Format(MensagemDefeitoSF.ArgumentoNulo, e.StackTrace)
                    );
                return retorno;
            }
            try
            {
                // IsValid includes the permission list. An invalid user returns a message listing
                // BrokenRulesCollection without touching the database.
                if (!businessObject.IsValid)
                {
                    retorno = new Mensagem(
                        string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString())
                        );
                    return retorno;
                }
                // The clone is saved instead of the caller's object, and businessObject is
                // reassigned only when Save returns. After a failure, the caller still holds the
                // unsaved original with its edits.
                Usuario tempObject = businessObject.Clone();
                tempObject.ApplyEdit();
                businessObject = tempObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref retorno);
            }
            return retorno;
        }
        #endregion

        #endregion

    } // Fim
}
