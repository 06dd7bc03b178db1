using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

using Csla;
using Csla.Data;
using Csla.Validation;

using OtimizaCsla;
using Otimiza;

using Mensagens = SIVPP_Mensagens.ResourcesFile;

using PrincipalLibrary.Historicos;
namespace SIVPP.Library.AplicadorRevestimento
{
    [Serializable()]
    public class AplicadorRevestimento : HistoricoBusinessBase<AplicadorRevestimento>
    {

        #region Propriedades

        private Guid _id = Guid.NewGuid();

        private string _descricao = string.Empty;
        private bool _ativo = default(bool);
		private string _cpfCnpj = string.Empty;



        /// <summary>
        /// Propriedade Id que representa o campo Id
        /// </summary>
        [NotNotifyPropertyChange]
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }


        /// <summary>
        /// Propriedade Descricao que representa o campo Descricao
        /// </summary>
        public string Descricao
        {
            get { return _descricao; }
            set 
            {
                // Quando for o caso, trata o texto informado pelo usuário
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();

                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }

        /// <summary>
        /// Propriedade Ativo que representa o campo Ativo
        /// </summary>
        public bool Ativo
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

		/// <summary>
		/// Propriedade CpfCnpj que representa o campo CpfCnpj
		/// </summary>
		public string CpfCnpj
		{
			get { return _cpfCnpj; }
			set 
			{
				if (value == null)
				{
					value = string.Empty;
				}
				value = value.Trim();

				if (!string.IsNullOrEmpty(value))
				{
					value = MaskedString.RemoveMask(value);
					value = MaskedString.RenderMask(value, "##.###.###/####-##");
				}

				if (!_cpfCnpj.Equals(value))
				{
					_cpfCnpj = value;
					PropertyHasChanged("CpfCnpj");
				}
			}
		}


        #region Eventos Para Regras de Campos

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion
		#endregion

		#region Regras de Negócio
		protected override void AddInstanceBusinessRules()
		{
			ValidationRules.AddInstanceRule(CnpjRule, "CpfCnpj");
		}

		private bool CnpjRule(object target, RuleArgs e)
		{
			if ((Otimiza.MaskedString.RemoveMask(_descricao)).ToUpper() != "NA" && !Otimiza.Validations.CnpjValid(_cpfCnpj))
			{
				e.Description = string.Format("O campo 'Cnpj' não foi informado ou é inválido");
				return false;
			}
			return true;
		}

        /// <summary>
        /// Regras customizadas devem ser adicionadas aqui
        /// </summary>
        private void AddCustomRules()
        {
            // Nenhuma regra customizada é necesária para esse objeto.
        }

        /// <summary>
        /// Regras genéricas ou não customizadas devem ser adicionadas aqui
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Descricao", "O campo 'Descrição' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 255));

			ValidationRules.AddDependantProperty("Descricao", "CpfCnpj", true);
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CpfCnpj", 20));
        }

        /// <summary>
        /// Executa (chama) o método que adiciona as regras (Common, Custom, Custom Authorization)
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Authorization Rules

        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("AplicadorRevestimentoViewGroup");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("AplicadorRevestimentoAddGroup");
        }

        public static bool CanEditObject()
        {
            return ApplicationContext.User.IsInRole("AplicadorRevestimentoEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("AplicadorRevestimentoDeleteGroup");
        }
        #endregion

        #region Construtores

        /// <summary>
        /// Construtor utilizado para o DataPortal Csla. Previne quem objetos de negócio sejam criados utilizando new.
        /// </summary>
        protected AplicadorRevestimento()
        {
        }
        #endregion

        #region Métodos de Obtenção de Objetos
        /// <summary>
        /// Cria um novo objeto do tipo AplicadorRevestimento do servidor.
        /// </summary>
        /// <remarks>
        /// Verifica se o usuário tem autorização para executar o método
        /// </remarks>
        /// <returns>Retorna AplicadorRevestimento</returns>
        public static AplicadorRevestimento New()
        {
            return DataPortal.Create<AplicadorRevestimento>();
        }

        /// <summary>
        /// Obtém um objeto do tipo AplicadorRevestimento do servidor
        /// </summary>
        /// <remarks>
        /// Verifica se o usuário tem autorização para executar o método
        /// </remarks>
        /// <returns>Retorna AplicadorRevestimento</returns>
        public static AplicadorRevestimento Get(Guid id)
        {
            return DataPortal.Fetch<AplicadorRevestimento>(new Criteria(id));
        }


        /// <summary>
        /// Exclui um objeto do tipo AplicadorRevestimento do servidor
        /// </summary>
        /// <remarks>
        /// Verifica se o usuário tem autorização para executar o método
        /// </remarks>
        /// <returns>Não há retorno</returns>
        public static void Delete(Guid id)
        {
            AplicadorRevestimento obj = AplicadorRevestimento.Get(id);
            obj.Delete();
            obj.ApplyEdit();
            obj.Save();
        }
        #endregion

        #region Métodos Csla

        /// <summary>
        /// Método utilizado pelo Csla para criar uma instância do objeto do tipo AplicadorRevestimento no cliente.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            // usado para inicializar as propriedades com estados default, caso seja necessário
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// DataPortal_Fetch. Utilizado para obter um AplicadorRevestimento do servidor. Este método é chamado quando o cliente chama DataPortal.Fetch.
        /// </summary>
        /// <param name="criteria">Critério desejado para a busca no formato subclasse de Criteria</param>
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

        /// <summary>
        /// Utilizado para executar o fetch do objeto e posteriormente fazer o fetch dos objetos filhos
        /// </summary>
        /// <param name="cn">SqlConnection</param>
        /// <param name="criteria">Critério desejado para a busca no formato subclasse de Criteria</param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_AplicadorRevestimentos_Get";
             
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
		/// Utilizado internamente para obter os dados a seres utilizados no objeto
        /// </summary>
        /// <param name="dr">SafeDataReader utilizado para obter os dados.</param>
        private void FetchObject(SafeDataReader dr)
        {

            if (!dr.Read())
                throw new RowNotFoundException();

            try
            {
                _id = dr.GetGuid("Id");
                _descricao = dr.GetString("Descricao");
                _ativo = dr.GetBoolean("Ativo");
				_cpfCnpj = dr.GetString("CpfCnpj");

            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }

            
        }

        /// <summary>
        /// Utilizado internamente para obter os objetos filhos.
        /// </summary>
        /// <param name="dr">SafeDataReader utilizado para obter os dados.</param>
        private void FetchChildren(SafeDataReader dr)
        {

		}

        /// <summary>
        /// Método que insere um novo registro no Banco de Dados (DataPortal)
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

        /// <summary>
        /// Utilizado internamente para executar o insert do objeto e posteriormente inserir os objetos filhos.
        /// Verifica o erro de chave primária e gera uma mensagem amigável caso essa exceção seja identificada
        /// </summary>
        /// <param name="cn">SqlConnection</param>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_AplicadorRevestimentos_Add";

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

        /// <summary>
        /// Utilizado internamente para obter adicionar os campos a serem utilizados ao salvar um novo registro.
        /// </summary>
        /// <param name="cm">SqlCommand</param>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);

            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
			cm.Parameters.AddWithValue("@CpfCnpj", _cpfCnpj);
        }

        /// <summary>
        /// DataPortal_Update. Utilizado para atualizar as alterações no banco de dados. Este método é chamado quando o cliente chama DataPortal.Update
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

                if (base.IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }
        
        /// <summary>
        /// Utilizado internamente para executar o update do objeto e posteriormente atualizar os dados dos objetos filhos.
        /// Verifica o erro de restrição de chave única e gera uma mensagem amigável caso essa exceção seja identificada
        /// </summary>
        /// <param name="cn">SqlConnection</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_AplicadorRevestimentos_Update";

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
        /// Utilizado internamente para obter os campos a serem utilizados ao atualizar os dados no bd.
        /// </summary>
        /// <param name="cm">SqlCommand</param>
        private void AddUpdateParameters(SqlCommand cm)

        {
            cm.Parameters.AddWithValue("@Id", _id);
            
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
			cm.Parameters.AddWithValue("@CpfCnpj", _cpfCnpj);
        }

        /// <summary>
        /// Utilizado internamente para salvar as alterações dos objetos filhos.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// DataPortal_DeleteSelf. Utilizado para excluir o objeto no banco de dados. Este método é chamado quando o cliente chama objeto.Delete() e objeto.Save().
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        ///  DataPortal_Delete. Utilizado para excluir o objeto no banco de dados. Este método é chamado quando o cliente chama DataPortal.Update().
        /// </summary>
        /// <param name="criteria">Critério desejado para exclusão dos dados.</param>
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
        /// Utilizado internamente para executar o delete do objeto. 
        /// Verifica o erro de restrição de chave estrangeira e gera uma mensagem
        ///  amigável caso essa exceção seja identificada
        /// </summary>
        /// <param name="cn">SqlConnection</param>
        /// <param name="criteria">Critério desejado para exclusão dos dados</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_AplicadorRevestimentos_Delete";

                // Utilizar AddWithValue somente quando não houver um tipo de parâmetro "object"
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





        public override AplicadorRevestimento Save()
        {
            return base.Save();
        }
        #endregion

        #region Tratamento de Exceções de Banco de dados

        /// <summary>
        /// Método que trata as exceções do banco de dados enviando mensagens específicas para a interface com o usuário
        /// </summary>
        /// <param name="ex">SQLException que será tratado pelo método</param>
        private void CheckDataBaseRules(SqlException ex)
        {
			if (ex.Message.Contains("IX_SIVPP_AplicadorRevestimentos_Descricao"))
            {
                throw new DatabaseValidationException(string.Format(Mensagens.MensagemRestricao.IX_AplicadorRevestimentos_Nome, _descricao));
            }
            else if (ex.Message.Contains("FK_SIVPP_Equipamentos_SIVPP_AplicadorRevestimentos"))
            {
                throw new DatabaseValidationException(string.Format(Mensagens.MensagemRestricao.FK_SIVPP_Equipamentos_SIVPP_AplicadorRevestimentos_Exclusao, _descricao));
            }
            else if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            else
            {
                throw ex;
            }
        }
        #endregion

        #region Subclasses

        /// <summary>
        /// Critério utilizado como parâmetro do fetch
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


    }
}
