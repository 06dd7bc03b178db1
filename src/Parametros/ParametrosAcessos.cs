using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCoreSF;

namespace SIVPP.Library.Parametros
{
    [Serializable]
    public class ParametrosAcessos : BusinessBase<ParametrosAcessos>
    {
        #region Propriedades

        /// <summary>Private field <see cref="Id">Id</> for property <see cref="Id" />. </summary>
        private Guid _id = Guid.NewGuid();
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>Private field <see cref="ServicoWSStorage">ServicoWSStorage</> for property <see cref="ServicoWSStorage" />. </summary>
        private string _servicoWSStorage = string.Empty;
        /// <summary>
        /// Public property <see cref="Nome">Nome</see> that represents o endereco de acesso ao web service Storage
        /// </summary>
        public string ServicoWSStorage
        {
            get { return _servicoWSStorage; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_servicoWSStorage.Equals(value))
                {
                    _servicoWSStorage = value;
                    PropertyHasChanged("ServicoWSStorage");
                }
            }
        }

        /// <summary>Private field <see cref="_servicoSIVPPWebService">ServicoSIVPPWebService</> for property <see cref="ServicoSIVPPWebService" />. </summary>
        private string _servicoSIVPPWebService = string.Empty;
        /// <summary>
        /// Public property <see cref="Nome">Nome</see> that represents o endereco de acesso ao web service do SIVPP
        /// </summary>
        public string ServicoSIVPPWebService
        {
            get { return _servicoSIVPPWebService; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_servicoSIVPPWebService.Equals(value))
                {
                    _servicoSIVPPWebService = value;
                    PropertyHasChanged("ServicoSIVPPWebService");
                }
            }
        }

        /// <summary>Private field <see cref="_caminhoRelativoSIVPPNews">CaminhoRelativoSIVPPNews</> for property <see cref="CaminhoRelativoSIVPPNews" />. </summary>
        private string _caminhoRelativoSIVPPNews = string.Empty;
        /// <summary>
        /// Public property <see cref="Nome">Nome</see> that represents o caminho relativo do weservice do SIVPP
        /// </summary>
        public string CaminhoRelativoSIVPPNews
        {
            get { return _caminhoRelativoSIVPPNews; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_caminhoRelativoSIVPPNews.Equals(value))
                {
                    _caminhoRelativoSIVPPNews = value;
                    PropertyHasChanged("CaminhoRelativoSIVPPNews");
                }
            }
        }

        #endregion

        #region Metodos de atualização do ID
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion

        #region Validacao
        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            base.ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "ServicoWSStorage");
            base.ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("ServicoWSStorage", 255));

            base.ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "ServicoSIVPPWebService");
            base.ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("ServicoSIVPPWebService", 255));

            base.ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "CaminhoRelativoSIVPPNews");
            base.ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("CaminhoRelativoSIVPPNews", 255));

        }

        /// <summary>
        /// Adiciona as regras de validação ao objeto. 
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Autorização

        /// <summary>
        /// Retorna <see langword="true"/> se o usuario logado tem acesso para recuperar o objeto.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ParametrosAcessosGet");
        }

        /// <summary>
        /// Retorna <see langword="true"/> se o usuario logado tem acesso para incluir o objeto.
        /// </summary>
        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ParametrosAcessosAdd");
        }

        /// <summary>
        /// Retorna <see langword="true"/> se o usuario logado tem acesso para atualizar o objeto.
        /// </summary>
        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ParametrosAcessosUpdate");
        }

        /// <summary>
        /// Retorna <see langword="true"/> se o usuario logado tem acesso para deletar o objeto.
        /// </summary>
        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ParametrosAcessosDelete");
        }
        #endregion

        #region Constructor(s)

        /// <summary>
        /// Requer o uso de métodos fábrica para carregar o objeto.
        /// </summary>
        protected ParametrosAcessos() { }

        #endregion

        #region Factory Methods

        /// <summary>
        /// A pedido do pacote System.Data, reaproveitando os metodos definidos no objeto 
        /// DataSource, este metodo, por restrição do objeto DataSource, deve retornar um objeto
        /// Tipo do objeto atual.
        /// </summary>
        public static ParametrosAcessos New()
        {
            return DataPortal.Create<ParametrosAcessos>();
        }

        public static ParametrosAcessos Get()
        {
            return DataPortal.Fetch<ParametrosAcessos>();
        }

        /// <summary>
        /// Nao implementado pois o acesso nao pode ser nem inserido nem atualizado diretamente
        /// </summary>
        public static void Delete()
        {
            throw new Exception("Operacao não implementada");
        }

        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }
        #endregion

        #region Data Access [Implementacao]

        private void DataPortal_Fetch()
        {

            /// Cria a conexão com o banco de dados
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                /// Execuca a procedure que popula o objeto 
                ExecuteFetch(cn);
            }
        }

        private void ExecuteFetch(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ParametrosAcessos_Get";

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    if (ReadData(dr))
                    {
                        FetchObject(dr);
                        FetchChildren(dr);
                    }
                    else
                    {
                       ValidationRules.CheckRules();
                    }
                }
            }
        }

        /// <summary>
        /// Configura os dados vindos do Banco nas propridades do objeto
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _servicoWSStorage = dr.GetString("ServicoWSStorage");
                _servicoSIVPPWebService = dr.GetString("ServicoSIVPPWebService");
                _caminhoRelativoSIVPPNews = dr.GetString("CaminhoRelativoSIVPPNews");
            }
            catch (Exception ex)
            {
                throw new Csla.DataReaderException(ex);
            }
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr) {}

        protected override void DataPortal_Insert()
        {
            /// Cria a conexão com o banco de dados
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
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
                cm.CommandText = "ParametrosAcessos_Add";
                AddInsertParameters(cm);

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
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@ServicoWSStorage", _servicoWSStorage);
            cm.Parameters.AddWithValue("@ServicoSIVPPWebService", _servicoSIVPPWebService);
            cm.Parameters.AddWithValue("@CaminhoRelativoSIVPPNews", _caminhoRelativoSIVPPNews);
        }

        protected override void DataPortal_Update()
        {
            /// Cria a conexão com o banco de dados
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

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
                cm.CommandText = "ParametrosAcessos_Update";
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
            cm.Parameters.AddWithValue("@ServicoWSStorage", _servicoWSStorage);
            cm.Parameters.AddWithValue("@ServicoSIVPPWebService", _servicoSIVPPWebService);
            cm.Parameters.AddWithValue("@CaminhoRelativoSIVPPNews", _caminhoRelativoSIVPPNews);
        }

        private void UpdateChildren(SqlConnection cn) { }

        protected override void DataPortal_DeleteSelf()
        {
            throw new Exception("Operação não implementada");
        }

        private void DataPortal_Delete()
        {
            throw new Exception("Operação não implementada");
        }

        private void ExecuteDelete(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "ParametrosAcessos_Delete";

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

        #region Data Access [Suporte]

        /// <summary>
        /// Obtem um objeto do repositorio de dados para ser usado como filho do Mestre
        /// </summary>
        internal static ParametrosAcessos GetChild(SafeDataReader dr)
        {
            ParametrosAcessos parametrosAcessos = new ParametrosAcessos();
            parametrosAcessos.FetchObject(dr);
            parametrosAcessos.MarkOld();
            return parametrosAcessos;
        }

        /// <summary>
        /// Apaga os dados do banco
        /// </summary>
        /// <param name="cn">Objeto <see cref="SqlConnection"/> que sera usado para apagar o objeto do repositorio</param>
        internal void DeleteChild(SqlConnection cn)
        {
            /// Se o objeto estiver marcado como alterado, então
            if (!this.IsDirty)
                return;

            /// Se o objeto for novo, então
            if (this.IsNew)
                return;

            /// Força a marcação para que quando o objeto mestre salvar, realiza os passos para marcar o 
            /// objeto como novo
            MarkNew();
        }
        #endregion

        #region Sobrescritas

        public override ParametrosAcessos Save()
        {
            return base.Save();
        }
        #endregion

        #region Tratamento de Exceção

        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
                throw new Csla.DatabaseValidationException(ex.Message);
            else
                throw ex;
        }
        #endregion

        #region TryMetodos

        /// <summary>
        /// Obtem os parametros de acesso sem lancar excecao
        /// </summary>
        /// <returns>Retorna um objeto <see cref="Mensagem"/> com as informacoes adquiridas durante a execucao do metodo</returns>
        /// <param name="businessObject">Objeto carregado do banco de dados</param>
        /// <param name="verificarHasData">Indica se deve verificar se o objeto contem dados</param>
        public static Mensagem TryGet(out ParametrosAcessos businessObject, bool verificarHasData)
        {
            Mensagem result = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get();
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

        /// <summary>
        /// Obtem os parametros de acesso sem lancar excecao, verificando se o objeto contem dados
        /// </summary>
        /// <returns>Retorna um objeto <see cref="Mensagem"/> com as informacoes adquiridas durante a execucao do metodo</returns>
        /// <param name="businessObject">Objeto carregado do banco de dados</param>
        public static Mensagem TryGet(out ParametrosAcessos businessObject)
        {
            return TryGet(out businessObject, true);
        }
        #endregion

    }
}
