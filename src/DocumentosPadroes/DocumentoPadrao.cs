using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using OtimizaCsla;
namespace SIVPP.Library.DocumentosPadroes
{
    /// <summary>
    /// Objeto de negócio DocumentoPadrao.<br/>
    /// Este é um objeto gerado.
    /// </summary>
    [Serializable()]
    public class DocumentoPadrao : PrincipalLibrary.Historicos.HistoricoBusinessBase<DocumentoPadrao>
    {
        #region Atributos de Classe.

        #region Instâncias.

        private Guid _id = Guid.NewGuid();
        private Guid _principal_GrupoGerencialId = Guid.Empty;
        private string _tipo = string.Empty;
        private string _titulo = string.Empty;
        private bool _possuiVencimento;

        #endregion // Instâncias.

        #endregion // Atributos de Classe.

        #region Propriedades de Classe.

        #region Clave Primaria

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        #endregion // Clave Primaria

        #region Chaves Estrangeiras.

        public Guid Principal_GrupoGerencialId
        {
            get { return _principal_GrupoGerencialId; }
            set
            {
                if (_principal_GrupoGerencialId != value)
                {
                    _principal_GrupoGerencialId = value;
                    PropertyHasChanged("Principal_GrupoGerencialId");
                }
            }
        }

        #endregion // Chaves Estrangeiras.

        #region Campos de Banco de Dados.

        public string Tipo
        {
            get { return _tipo; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (_tipo != value)
                {
                    _tipo = value;
                    PropertyHasChanged("Tipo");
                }
            }
        }

        public string Titulo
        {
            get { return _titulo; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (_titulo != value)
                {
                    _titulo = value;
                    PropertyHasChanged("Titulo");
                }
            }
        }

        public bool PossuiVencimento
        {
            get { return _possuiVencimento; }
            set
            {
                if (_possuiVencimento != value)
                {
                    _possuiVencimento = value;
                    PropertyHasChanged("PossuiVencimento");
                }
            }
        }

        #endregion // Campos de Banco de Dados.

        #endregion

        #region Métodos de Classe.

        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Preenche os relacionamentos de 1-n e n-n após o preenchimento do objeto.
        /// </summary>
        /// <param name="dr">Ponteiro para leitura do banco de dados.</param>
        private void FetchChildren(Csla.Data.SafeDataReader dr)
        {
        }

        #endregion // Métodos de Classe.

        #region Overrides & Métodos de Classe CSLA.

        #region ValidationRules / Validações de Negócio.

        /// <summary>
        /// Método responsável por validar regras customizadas da classe.
        /// </summary>
        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Carrega regras de validação dinâmicas.<br/>
        /// Classes que necessitem de regras dinâmicas necessitam
        /// apenas redefinir (override) o método.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
        }

        private bool TipoRule(object target, Csla.Validation.RuleArgs e)
        {
            if (_tipo.ToLower().Equals(".jpg") ||
                _tipo.ToLower().Equals(".jpeg") ||
                _tipo.ToLower().Equals(".pdf") ||
                _tipo.ToLower().Equals("jpg") ||
                _tipo.ToLower().Equals("jpeg") ||
                _tipo.ToLower().Equals("pdf"))
            {
                return true;
            }

            e.Description = "Tipo documento inválido. Tipos permitidos: jpg - pdf - jpeg";
            
            return false;
        }

        /// <summary>
        /// Método responsável por validar regras comuns para compor as regras da classe.<br/>
        /// E aplicar máscaras de valores para os campos (trim para strings, truncar números e datas, etc).
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "Tipo");
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Tipo", 5));
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "Titulo");
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Titulo", 255));
        }

        /// <summary>
        /// Carrega regras de validação deste objeto.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules(); // Regras de Banco de dados.
            AddCustomRules(); // Regras de Negócios.
        }

        #endregion  // ValidationRules / Validações de Negócio.

        #region Authorization Rules / Segurança.

        /// <summary>
        /// Verifica se as permissões são atendidas para acessar os dados do Objeto.
        /// </summary>
        public static bool CanGetObject()
        {
            return (Csla.ApplicationContext.User.IsInRole("DocumentoPadraoViewGroup"));
        }

        /// <summary>
        /// Verifica se as permissões são atendidas para acessar as opções de criação de Objeto.
        /// </summary>
        public static bool CanAddObject()
        {
            return (Csla.ApplicationContext.User.IsInRole("DocumentoPadraoAddGroup"));
        }

        /// <summary>
        /// Verifica se as permissões são atendidas para acessar as opções de edição de Objeto.
        /// </summary>
        public static bool CanEditObject()
        {
            return (Csla.ApplicationContext.User.IsInRole("DocumentoPadraoEditGroup"));
        }

        /// <summary>
        /// Verifica se as permissões são atendidas para acessar as opções de exclusão de Objeto.
        /// </summary>
        public static bool CanDeleteObject()
        {
            return (Csla.ApplicationContext.User.IsInRole("DocumentoPadraoDeleteGroup"));
        }

        #endregion // Authorization Rules / Segurança.

        #region Construtores / Factory Methods.

        /// <summary>
        /// Construtor default deste objeto de negócio.
        /// </summary>
        protected DocumentoPadrao() { /* Evita o uso direto deste método. */ }

        /// <summary>
        /// Cria um novo objeto deste tipo, com a estrutura padrão criada.<br/>
        /// Este método instancia a classe.
        /// </summary>
        public static DocumentoPadrao New(Guid grupoGerencialId)
        {
            return DataPortal.Create<DocumentoPadrao>(new CreateCriteria(grupoGerencialId));
        }

        /// <summary>
        /// Recupera o objeto com o Id informado.
        /// </summary>
        public static DocumentoPadrao Get(Guid id)
        {
            // Instancia o criteria de retorno do popular do DataPortal.
            // A função Fetch retorna o objeto de negócio criado.
            return DataPortal.Fetch<DocumentoPadrao>(new Criteria(id));
        }

        /// <summary>
        /// Exclui o objeto pelo Id informado.
        /// </summary>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new DocumentoPadrao.Criteria(id));
        }

        #endregion // Construtores / Factory Methods.

        #region Operações de Banco de Dados.

        #region DataPortal_Create (Local).

        /// <summary>
        /// Cria um novo objeto com a estrutura padrão e retorna o mesmo para ser editado.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria createCriteria)
        {
            _principal_GrupoGerencialId = createCriteria.GrupoGerencialId;
            // Mantém a integridade do objeto.
            ApplyEdit();
            ValidationRules.CheckRules();
        }

        #endregion // DataPortal_Create (Local).

        #region DataPortal_Fetch.

        /// <summary>
        /// Recupera o registro na base de dados que contém as informações referentes aos parâmetros informados no dataport (criteria).
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new Csla.DatabaseConnectionException(cn, ex); }

                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "Principal_DocumentosPadroes_Get";

                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (var dr = new Csla.Data.SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);

                    // Revalida informações vindas do banco de dados.
                    ValidationRules.CheckRules();

                    // Recupera os dados dos objetos filhos.
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(Csla.Data.SafeDataReader dr)
        {
            if (!dr.Read()) throw new Csla.RowNotFoundException();
            try
            {
                // Campo Chave Primária.
                _id = dr.GetGuid("Id");
                _principal_GrupoGerencialId = dr.GetGuid("Principal_GrupoGerencialId");
                _tipo = dr.GetString("Tipo");
                _titulo = dr.GetString("Titulo");
                _possuiVencimento = dr.GetBoolean("PossuiVencimento");

            }
            catch (Exception ex)
            {
                throw new Csla.DataReaderException(ex);
            }
        }

        #endregion // DataPortal_Fetch.

        #region DataPortal_Insert.

        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new Csla.DatabaseConnectionException(cn, ex); }

                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "Principal_DocumentosPadroes_Add";

                AddInsertParameters(cm);

                try { cm.ExecuteNonQuery(); }
                catch (SqlException ex) { CheckDataBaseRules(ex); }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            // Chave primária.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_GrupoGerencialId", _principal_GrupoGerencialId);
            cm.Parameters.AddWithValue("@Tipo", _tipo);
            cm.Parameters.AddWithValue("@Titulo", _titulo);
            cm.Parameters.AddWithValue("@PossuiVencimento", _possuiVencimento);
        }

        #endregion // DataPortal_Insert.

        #region DataPortal_Update.

        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new Csla.DatabaseConnectionException(cn, ex); }

                if (IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "Principal_DocumentosPadroes_Update";

                AddUpdateParameters(cm);

                try { cm.ExecuteNonQuery(); }
                catch (SqlException ex) { CheckDataBaseRules(ex); }
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            // Chave primária.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_GrupoGerencialId", _principal_GrupoGerencialId);
            cm.Parameters.AddWithValue("@Tipo", _tipo);
            cm.Parameters.AddWithValue("@Titulo", _titulo);
            cm.Parameters.AddWithValue("@PossuiVencimento", _possuiVencimento);
        }

        #endregion // DataPortal_Update.

        /// <summary>
        /// Atualiza os relacionamentos 1-n e n-n referentes a este objeto.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        #region DataPortal_Delete.

        /// <summary>
        /// Remove o objeto por ele mesmo.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Forçando a exclusão utilizando o critério da própria classe.
            DataPortal_Delete(new DocumentoPadrao.Criteria(_id));
        }

        /// <summary>
        /// Remove o objeto da base de dados através do critério.
        /// </summary>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new Csla.DatabaseConnectionException(cn, ex); }

                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "Principal_DocumentosPadroes_Delete";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                // Quando existir restrições de banco de dados este método tomará conta.
                try { cm.ExecuteNonQuery(); }
                catch (SqlException ex) { CheckDataBaseRules(ex); }
            }
        }

        #endregion // DataPortal_Delete.

        #region Métodos Tratamento BD.

        public override DocumentoPadrao Save()
        {
            return base.Save();
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
            {
                throw new Csla.DatabaseValidationException(ex.Message);
            }
            else
            {
                throw ex;
            }
        }

        #endregion // Métodos Tratamento BD.

        #endregion // Operações de Banco de Dados.

        #region Critérias.

        // Specify the criteria used to create a new type.
        [Serializable()]
        protected class CreateCriteria
        {
            public Guid GrupoGerencialId;

            public CreateCriteria(Guid grupoGerencialId)
            {
                GrupoGerencialId = grupoGerencialId;
            }
        }

        // Specify the criteria to fetch Object.
        [Serializable()]
        protected class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        #endregion // Critérias.

        #endregion // Overrides & Métodos de Classe CSLA.

    }
}
