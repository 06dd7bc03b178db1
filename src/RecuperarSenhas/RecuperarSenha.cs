using System;
using System.ComponentModel;
using Csla;
using System.Data.SqlClient;
using Csla.Data;
using Talberia;
using System.Data;
using TalberiaCsla;
using TalberiaCoreSF;
using System.Linq.Expressions;
using System.Security.Permissions;
using Csla.Core;

namespace SIVPP.Library.RecuperarSenhas
{
    /// <summary>
    /// Edit (editável) da classe RecuperarSenha do namespace SIVPP.Library.RecuperarSenhas
    /// </summary>
	[Serializable()]
	public class RecuperarSenha : TalberiaCsla.HistoryLogging.HistoryLogBusinessBase<RecuperarSenha>
	{

		#region Propriedades / Variáveis

		private Guid _id = Guid.NewGuid();
		private Guid _sIVPP_UsuarioId = Guid.Empty;
		private SmartDate _dataSolicitacao = new SmartDate(InternalDateTime.Now);
		private SmartDate _dataValidade = new SmartDate(InternalDateTime.Now);
		private bool _ativo;

		[System.ComponentModel.DataObjectField(true, false), TalberiaCsla.NotNotifyPropertyChange()]
		public Guid Id { 
			get{ return _id;}
		}

		[TalberiaCsla.NotNotifyPropertyChange()]
		public Guid SIVPP_UsuarioId { 
			get{ return _sIVPP_UsuarioId;}
			set
			{
				if (!_sIVPP_UsuarioId.Equals(value))
				{
					_sIVPP_UsuarioId = value;
					PropertyHasChanged("SIVPP_UsuarioId");
				}
			}
		}

		public DateTime DataSolicitacao { 
			get{ return _dataSolicitacao.Date;}
			set
			{
				if (!_dataSolicitacao.Date.Equals(value))
				{
					_dataSolicitacao = new SmartDate(value);
					PropertyHasChanged("DataSolicitacao");
				}
			}
		}

		public string DataSolicitacaoString
		{ 
		get{ return _dataSolicitacao.Text;}
			set
			{
				if(value == null)
				{
					value = string.Empty;
				}
				if (!_dataSolicitacao.Equals(value))
				{
					_dataSolicitacao.Text = value;
					PropertyHasChanged("DataSolicitacaoString");
				}
			}
		}

		public DateTime DataValidade { 
			get{ return _dataValidade.Date;}
			set
			{
				if (!_dataValidade.Date.Equals(value))
				{
					_dataValidade = new SmartDate(value);
					PropertyHasChanged("DataValidade");
				}
			}
		}

		public string DataValidadeString
		{ 
		get{ return _dataValidade.Text;}
			set
			{
				if(value == null)
				{
					value = string.Empty;
				}
				if (!_dataValidade.Equals(value))
				{
					_dataValidade.Text = value;
					PropertyHasChanged("DataValidadeString");
				}
			}
		}

		public bool Ativo { 
			get{ return _ativo;}
			set
			{
				if (!_ativo.Equals(value))
				{
					_ativo = value;
					PropertyHasChanged("Ativo");
				}
			}
		}


		
		#endregion

		#region Método para retornar o ID do Objeto.
		protected override object GetIdValue()
		{
			return _id;
		}

        #endregion

		private void AddCustomRules()
		{
		}

		private void AddCommonRules()
		{
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "DataSolicitacaoString");
			ValidationRules.AddDependantProperty("DataSolicitacao", "DataSolicitacaoString", true);
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "DataValidadeString");
			ValidationRules.AddDependantProperty("DataValidade", "DataValidadeString", true);
		}

		protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();
		}

		#region Verifica se o Usuário possui acesso a classe RecuperarSenha.

        /// <summary>
        /// Verifica se o Usuário possui acesso a classe
        /// </summary>
        /// <returns>Possui acesso.</returns>
		public static bool CanGetObject()
		{
	        return Csla.ApplicationContext.User.IsInRole("RecuperarSenhaViewGroup");
		}

        /// <summary>
        /// Verifica se o Usuário possui acesso a 
        /// </summary>
        /// <returns>Possui acesso.</returns>
		public static bool CanAddObject()
		{
	        return Csla.ApplicationContext.User.IsInRole("RecuperarSenhaAddGroup");
		}

        /// <summary>
        /// Verifica se o Usuário possui acesso a 
        /// </summary>
        /// <returns>Possui acesso.</returns>
		public static bool CanEditObject()
		{
	        return Csla.ApplicationContext.User.IsInRole("RecuperarSenhaEditGroup");
		}

        /// <summary>
        /// Verifica se o Usuário possui acesso a 
        /// </summary>
        /// <returns>Possui acesso.</returns>
		public static bool CanDeleteObject()
		{
	        return Csla.ApplicationContext.User.IsInRole("RecuperarSenhaDeleteGroup");
		}
        #endregion

        #region Construtor padrão..

        /// <summary>
        /// Construtor padrão..
        /// </summary>
        protected RecuperarSenha()
        { 
            
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Usuário quer um novo objeto.
        /// </summary>
        /// <returns>Objeto RecuperarSenha.</returns>
		public static RecuperarSenha New()
		{
			return DataPortal.Create<RecuperarSenha>();
		}
        
        /// <summary>
        /// Usuário busca objeto de acordo com o Id informado.
        /// </summary>
        /// <param name="id">Id do objeto que será feita a busca.</param>
        /// <returns>Objeto RecuperarSenha.</returns>
		public static RecuperarSenha Get(Guid id)
		{
			return DataPortal.Fetch<RecuperarSenha>(new Criteria(id));
		}
        
        /// <summary>
        /// Método para deletar o objeto.
        /// </summary>
        /// <param name="id">Id do objeto que será deletado.</param>
		public static void Delete(Guid id)
		{
			RecuperarSenha tmp = Get(id);
			tmp.Delete();
			tmp.ApplyEdit();
			tmp.Save();
		}
        
        #endregion

        #region "Server Side Code"

#if (!SILVERLIGHT)

        /// <summary>
        /// Cria um novo objeto.
        /// </summary>
        [RunLocal()]
		protected override void DataPortal_Create()
		{
			ValidationRules.CheckRules();
		}

        /// <summary>
        /// Busca um objeto por meio do Id informado.
        /// </summary>
        /// <param name="criteria">Classe com o Id do objeto.</param>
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
					throw new Csla.DatabaseConnectionException(cn, ex);
				}

				ExecuteFetch(cn, criteria);
			}
		}
        
        /// <param name="cn">Conexão com a base de dados.</param>
        /// <param name="criteria">Classe com o Id do objeto.</param>
		private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using(SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_RecuperarSenhas_Get";
				cm.Parameters.AddWithValue("@Id", criteria.Id);
				using (var dr = new SafeDataReader(cm.ExecuteReader()))
				{
					FetchObject(dr);
					ValidationRules.CheckRules();
					FetchChildren(dr);
				}
			}
		}
        
        /// <param name="dr">Variável com os dados capturados na base de dados.</param>
		private void FetchObject(SafeDataReader dr)
		{
			if (!dr.Read())
				throw new Csla.RowNotFoundException();
			try
			{
				_id = dr.GetGuid("Id");
				_sIVPP_UsuarioId = dr.GetGuid("SIVPP_UsuarioId");
				_dataSolicitacao = dr.GetSmartDate("DataSolicitacao", _dataSolicitacao.EmptyIsMin, System.DateTimeKind.Local);
				_dataValidade = dr.GetSmartDate("DataValidade", _dataValidade.EmptyIsMin, System.DateTimeKind.Local);
				_ativo = dr.GetBoolean("Ativo");
			}
			catch (Exception e)
			{
				throw new Csla.DataReaderException(e);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{
		}

#endif
        #endregion

        #region "Server Side Code"

#if (!SILVERLIGHT)
        /// <summary>
        /// Insere um objeto na base de dados.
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
					throw new Csla.DatabaseConnectionException(cn, ex);
				}

				ExecuteInsert(cn);
				UpdateChildren(cn);
			}
		}

        /// <summary>
        /// Cria objeto SqlCommand para inserção na tabela.
        /// </summary>
        /// <param name="cn">Conexão com a base de dados.</param>
		private void ExecuteInsert(SqlConnection cn)
		{
			using(SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_RecuperarSenhas_Add";
				AddInsertParameters(cm);
				try
				{
					cm.ExecuteNonQuery();
				}
				catch(SqlException ex)
				{
					CheckDataBaseRules(ex);
				}
			}
		}
        
        /// <param name="cm">Objeto SqlCommand para inserção na tabela.</param>
		private void AddInsertParameters(SqlCommand cm)
		{			
			cm.Parameters.AddWithValue("@Id", _id != null ? _id : (object) DBNull.Value);
			cm.Parameters.AddWithValue("@SIVPP_UsuarioId", _sIVPP_UsuarioId != null ? _sIVPP_UsuarioId : (object) DBNull.Value);
			cm.Parameters.AddWithValue("@DataSolicitacao", _dataSolicitacao.DBValue != null ? _dataSolicitacao.DBValue : (object) DBNull.Value);
			cm.Parameters.AddWithValue("@DataValidade", _dataValidade.DBValue != null ? _dataValidade.DBValue : (object) DBNull.Value);
			cm.Parameters.AddWithValue("@Ativo", _ativo != null ? _ativo : (object) DBNull.Value);
		}

        /// <summary>
        /// Atualiza objeto na base de dados.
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
					throw new Csla.DatabaseConnectionException(cn, ex);
				}

				if (this.IsDirty)
				{
					ExecuteUpdate(cn);
				}
				UpdateChildren(cn);
			}
		}

        /// <summary>
        /// Cria objeto SqlCommand para atualização na tabela.
        /// </summary>
        /// <param name="cn">Conexão com a base de dados.</param>
		private void ExecuteUpdate(SqlConnection cn)
		{
			using(SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_RecuperarSenhas_Update";
				AddUpdateParameters(cm);
				try
				{
					cm.ExecuteNonQuery();
				}
				catch(SqlException ex)
				{
					CheckDataBaseRules(ex);
				}
			}
		}
        
        /// <param name="cm">Objeto SqlCommand para atualização na tabela.</param>
		private void AddUpdateParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id != null ? _id : (object) DBNull.Value);
			cm.Parameters.AddWithValue("@SIVPP_UsuarioId", _sIVPP_UsuarioId != null ? _sIVPP_UsuarioId : (object) DBNull.Value);
			cm.Parameters.AddWithValue("@DataSolicitacao", _dataSolicitacao.DBValue != null ? _dataSolicitacao.DBValue : (object) DBNull.Value);
			cm.Parameters.AddWithValue("@DataValidade", _dataValidade.DBValue != null ? _dataValidade.DBValue : (object) DBNull.Value);
			cm.Parameters.AddWithValue("@Ativo", _ativo != null ? _ativo : (object) DBNull.Value);
		}

		private void UpdateChildren(SqlConnection cn)
		{
		}

		protected override void DataPortal_DeleteSelf()
		{
			DataPortal_Delete(new Criteria(_id));
		}

        /// <summary>
        /// Deleta o objeto de acordo com o Id informado.
        /// </summary>
        /// <param name="criteria">Classe que representa o Id do objeto.</param>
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
					throw new Csla.DatabaseConnectionException(cn, ex);
				}

				ExecuteDelete(cn, criteria);
			}
		}
        
        /// <param name="cn">Conexão com a base de dados.</param>
        /// <param name="criteria">Classe que representa o Id do objeto.</param>
		private void ExecuteDelete(SqlConnection cn, Criteria criteria)
		{
			using(SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_RecuperarSenhas_Delete";
				cm.Parameters.AddWithValue("@Id", criteria.Id);
				try
				{
					cm.ExecuteNonQuery();	
				}
				catch(SqlException ex)
				{
					CheckDataBaseRules(ex);
				}
			}
		}

#endif
        #endregion

        /// <summary>
        /// Método que faz o tratamento de erro, para atualizar o objeto.
        /// </summary>
        /// <returns>Objeto RecuperarSenha.</returns>
		public override RecuperarSenha Save()
		{	
			return base.Save();
		}

        /// <summary>
        /// Método que faz o tratamento de erro na base de dados.
        /// </summary>
		private void CheckDataBaseRules(SqlException ex)
		{
			if (ex.Number == 50000)
			{
				throw new DatabaseValidationException(ex.Message);
			}
			throw ex;
		}

        [Serializable()]
		protected class Criteria
		{
			public Guid Id;
			/// <summary>
			/// Classe para usar o Id do objeto no filtro da base de dados.
			/// </summary>
			public Criteria(Guid id)
			{
				Id = id;
			}
		}
	}
}
