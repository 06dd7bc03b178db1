/*
 * Decides which running instance is master using one shared database row that holds the master
 * machine name, that process's execution Guid and the age of the last update in minutes.
 * VerificarMaster reads the row through TryGet and claims mastership when the row is old or
 * already ours. It then saves the row back through TrySave. Static fields hold this process's
 * execution Guid and master state for all callers. LiberarMaster gives up mastership by changing
 * that Guid. The business object itself loads and saves through stored procedures, tracks a row
 * version, and turns SQL error 50000 into a DatabaseValidationException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCoreSF;

namespace SIVPP.Library.ControleExecucoes
{
	[Serializable]
	public class ControleExecucao : BusinessBase<ControleExecucao>
	{
		#region Singleton

		/// <summary>
		/// Created once for the process and compared with the Guid stored in the row to tell
		/// whether this process is the master.
		/// </summary>
		private static Guid _identificadorExecucao = Guid.NewGuid();

		/// <summary>
		/// Set only by VerificarMaster and LiberarMaster.
		/// </summary>
		private static bool _isMaster = false;

		/// <summary>
		/// Machine name of the known master, or "Não identificado" while VerificarMaster has not
		/// resolved it.
		/// </summary>
		private static string _identificadorIntanciaMaster = string.Empty;

		/// <summary>
		/// A new Guid stops matching the one stored in the row. The next VerificarMaster then
		/// reclaims mastership only once the row is at least 10 minutes old.
		/// </summary>
		public static void LiberarMaster()
		{
			if (_isMaster)
			{
				_identificadorExecucao = Guid.NewGuid();
				_isMaster = false;
			}
		}

		public static Guid IdentificadorExecucao
		{
			get { return _identificadorExecucao; }
		}

		public static bool IsMaster
		{
			get { return _isMaster; }
		}

		public static string IdentificadorInstanciaMaster
		{
			get { return _identificadorIntanciaMaster; }
		}

		public static string NomeInstanciaAtual
		{
			get { return String.Format("{0}", System.Environment.MachineName); }
		}
		#endregion

		#region Informações

		/// <summary>
		/// Replaced by the stored Id when the object is fetched.
		/// </summary>
		private Guid _id = Guid.NewGuid();
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		private string _nomeComputadorMaster = string.Empty;

		public string NomeComputadorMaster
		{
			get { return _nomeComputadorMaster; }
			set
			{
				// Null becomes empty and the value is trimmed before comparing, so " A " after "A"
				// marks nothing as changed.
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_nomeComputadorMaster.Equals(value))
				{
					_nomeComputadorMaster = value;
					PropertyHasChanged("NomeComputadorMaster");
				}
			}
		}

		private Guid _identificacaoExecucaoComputadorMaster = Guid.Empty;

		public Guid IdentificacaoExecucaoComputadorMaster
		{
			get { return _identificacaoExecucaoComputadorMaster; }
			set
			{
				if (!_identificacaoExecucaoComputadorMaster.Equals(value))
				{
					_identificacaoExecucaoComputadorMaster = value;
					PropertyHasChanged("IdentificacaoExecucaoComputadorMaster");
				}
			}
		}

		/// <summary>
		/// Starts at the value of Otimiza.InternalDateTime.Now. A fetch replaces it.
		/// </summary>
		private SmartDate _atualizadoDataHora = new SmartDate(Otimiza.InternalDateTime.Now);

		public DateTime AtualizadoDataHora
		{
			get { return _atualizadoDataHora.Date; }
			set
			{
				if (!_atualizadoDataHora.Date.Equals(value))
				{
					_atualizadoDataHora = new SmartDate(value);
					PropertyHasChanged("AtualizadoDataHora");
				}
			}
		}
		/// <summary>
		/// Text view of the same SmartDate as AtualizadoDataHora. The dependant-property rule keeps
		/// the required-string rule checked when either changes.
		/// </summary>
		public string AtualizadoDataHoraString
		{ 
			get { return _atualizadoDataHora.Text; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_atualizadoDataHora.Equals(value))
				{
					_atualizadoDataHora.Text = value;
					PropertyHasChanged("AtualizadoDataHoraString");
				}
			}
		}

		/// <summary>
		/// Read-only here and loaded only from the MinutosUltimaExecucao column. VerificarMaster
		/// uses it to judge whether the master row is old.
		/// </summary>
		private int _minutosUltimaExecucao = 0;

		public int MinutosUltimaExecucao
		{
			get { return _minutosUltimaExecucao; }
		}
		#endregion

		#region Campos de Controle

		private byte[] _registroVersao;

		public byte[] RegistroVersao
		{
			get { return _registroVersao; }
		}
		#endregion

		#region Regras

		protected override object GetIdValue()
		{
			return _id;
		}
		private void AddCustomRules()
		{
		}
		private void AddCommonRules()
		{
			// A name is required and may be at most 255 characters, so a new object with an empty
			// name starts invalid.
			base.ValidationRules.AddRule(CommonRules.StringRequired, "NomeComputadorMaster");
			base.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeComputadorMaster", 255));
			
			base.ValidationRules.AddRule(CommonRules.StringRequired, "AtualizadoDataHoraString");
			
			// The true argument makes the dependency run both ways between the DateTime and string
			// properties.
			base.ValidationRules.AddDependantProperty("AtualizadoDataHora", "AtualizadoDataHoraString", true);

		}

		protected override void AddBusinessRules()
		{
			this.AddCommonRules();
			this.AddCustomRules();
		}
		#endregion

		#region Autorizações

		/// <summary>
		/// Each of these four methods returns whether the current user has the matching role.
		/// </summary>
		public static bool CanGetObject()
		{
			return ApplicationContext.User.IsInRole("ControleExecucaoGet");
		}

		public static bool CanAddObject()
		{
			return ApplicationContext.User.IsInRole("ControleExecucaoAdd");
		}

		public static bool CanUpdateObject()
		{
			return ApplicationContext.User.IsInRole("ControleExecucaoUpdate");
		}

		public static bool CanDeleteObject()
		{
			return ApplicationContext.User.IsInRole("ControleExecucaoDelete");
		}
		#endregion

		/// <summary>
		/// Carries the Id used by DataPortal_Delete.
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

		/// <summary>
		/// Protected so callers go through New, Get or GetChild.
		/// </summary>
		protected ControleExecucao()
		{
			/* Define o construtor como protegido para evitar a criação de instâncias. */
		}

		#region Recuperação

		public static ControleExecucao New()
		{
			return DataPortal.Create<ControleExecucao>();
		}

		public static ControleExecucao Get()
		{
			// No criteria are passed, so the parameterless DataPortal_Fetch runs. The procedure
			// takes no parameters, so one row serves every instance.
			return DataPortal.Fetch<ControleExecucao>();
		}
		#endregion

		#region Remoção

		public static void Delete(Guid id)
		{
			DataPortal.Delete(new Criteria(id));
		}
		#endregion

		#region Criação

		/// <summary>
		/// RunLocal keeps creation on the client with no database access. It only runs the rules,
		/// so a new object reports the empty name as broken.
		/// </summary>
		[RunLocal]
		protected override void DataPortal_Create()
		{
			ValidationRules.CheckRules();
		}
		#endregion

		#region Comandos - Recuperação

		private void DataPortal_Fetch()
		{
			using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception e)
				{
					// Connection failures are wrapped with the connection in a
					// DatabaseConnectionException.
					throw new DatabaseConnectionException(cn, e);
				}
				ExecuteFetch(cn);
			}
		}

		private void ExecuteFetch(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_ControleExecucao_Get";

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					// When ReadData reports false, the fields keep their defaults and only the
					// rules are checked.
					if (!ReadData(dr))
					{
						ValidationRules.CheckRules();
						return;
					}
					FetchObject(dr);
					FetchChildren(dr);
				}
			}
		}

		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				_id = dr.GetGuid("Id");
				_nomeComputadorMaster = dr.GetString("NomeComputadorMaster");
				_minutosUltimaExecucao = dr.GetInt32("MinutosUltimaExecucao");
				_identificacaoExecucaoComputadorMaster = dr.GetGuid("IdentificacaoExecucaoComputadorMaster");
				// The stored date is read as local time, and the current EmptyIsMin setting is
				// kept.
				_atualizadoDataHora = dr.GetSmartDate("AtualizadoDataHora", _atualizadoDataHora.EmptyIsMin, DateTimeKind.Local);
				// The direct cast makes a null version column throw, and that surfaces as a
				// DataReaderException.
				_registroVersao = (byte[])dr["RegistroVersao"];
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
			// Rules are checked after loading, so stored values that break them show up as broken
			// rules.
			ValidationRules.CheckRules();
		}

		private void FetchChildren(SafeDataReader dr)
		{
		}
		#endregion

		#region Comandos - Atualização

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
				// UpdateChildren has an empty body, so only the row itself is written.
				UpdateChildren(cn);
			}
		}

		private void ExecuteInsert(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "ControleExecucao_Add";
				AddInsertParameters(cm);

				try
				{
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					// CheckDataBaseRules always throws, so the version is read only after a
					// successful insert.
					CheckDataBaseRules(ex);
				}
				_registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
			}
		}

		private void AddInsertParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@NomeComputadorMaster", _nomeComputadorMaster);
			cm.Parameters.AddWithValue("@IdentificacaoExecucaoComputadorMaster", _identificacaoExecucaoComputadorMaster);
			cm.Parameters.AddWithValue("@AtualizadoDataHora", _atualizadoDataHora.DBValue);
			// Output timestamp parameter that receives the version the database gives the new row.
			cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
			cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
		}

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

				// A clean object skips the update command, so its row version stays as it was.
				if (IsDirty)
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
				cm.CommandText = "SIVPP_ControleExecucao_Update";
				AddUpdateParameters(cm);

				try
				{
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					CheckDataBaseRules(ex);
				}
				_registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
			}
		}

		private void AddUpdateParameters(SqlCommand cm)
		{
			// Unlike insert, no AtualizadoDataHora parameter is sent. The version read earlier
			// goes with the request for a new one.
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@NomeComputadorMaster", _nomeComputadorMaster);
			cm.Parameters.AddWithValue("@IdentificacaoExecucaoComputadorMaster", _identificacaoExecucaoComputadorMaster);
			cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
			cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
			cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
		}

		private void UpdateChildren(SqlConnection cn)
		{
		}
		#endregion

		#region Comandos - Remoção

		protected override void DataPortal_DeleteSelf()
		{
			// Deletes by this object's own Id through the same path as the static Delete.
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
				catch (Exception e)
				{
					throw new DatabaseConnectionException(cn, e);
				}
				ExecuteDelete(cn, criteria);
			}
		}

		private void ExecuteDelete(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "ControleExecucao_Delete";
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

		#region Descendente

		internal static ControleExecucao GetChild(SafeDataReader dr)
		{
			ControleExecucao child = new ControleExecucao();
			child.FetchObject(dr);
			// MarkOld makes a later save an update instead of an insert.
			child.MarkOld();
			return child;
		}

		internal void DeleteChild(SqlConnection cn)
		{
			// Returns without deleting when the object is not dirty or was never stored.
			if (!IsDirty) return;
			if (IsNew) return;
			ExecuteDelete(cn, new Criteria(this._id));
			// After deletion the object counts as new, so a later save inserts it again.
			MarkNew();
		}
		#endregion

		#region Save
		public override ControleExecucao Save()
		{
			// Callers must use the returned object, as TrySave does, because it carries the saved
			// state and new version.
			return base.Save();
		}

		#endregion

		#region Tratamentos Especiais
		private void CheckDataBaseRules(SqlException ex)
		{
			// SQL Server reports errors raised with message text and no message id as number
			// 50000. Those become validation exceptions, and any other error is rethrown.
			if (ex.Number == 50000)
			{
				throw new DatabaseValidationException(ex.Message);
			}
			else
			{
				throw ex;
			}
		}
		#endregion

		#region TryMethods

		/// <summary>
		/// Tentar obter os dados, tratando as exceções.
		/// </summary>
		/// <param name="businessObject">Objeto de negócio</param>
		/// <param name="verificarHasData">Flag de Ação</param>
		/// <remarks>
		/// verificarHasData
		/// true - Verificar o objeto.HasData
		/// false - Não verificar o objeto.HasData
		/// </remarks>
		/// <returns></returns>
		public static Mensagem TryGet(out ControleExecucao businessObject, bool verificarHasData)
		{
			// A failure inside Get is turned into the returned Mensagem, and businessObject stays
			// null in that case.
			Mensagem mensagem = new Mensagem();
			businessObject = null;

			try
			{
				businessObject = Get();
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
				return mensagem;
			}

			// A fetch that found no row still returns the object, together with a
			// RegistroNaoEncontrado message that names the type.
			if (verificarHasData && !businessObject.HasData)
			{
				mensagem = new Mensagem(String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
				return mensagem;
			}            

			return mensagem;
		}

		public static Mensagem TryGet(out ControleExecucao businessObject)
		{
			// Always requires data, so VerificarMaster gets an error message when the control row
			// does not exist.
			return TryGet(out businessObject, true);
		}

		/// <summary>
		/// Tentar salvar os dados, tratando as exceções.
		/// </summary>
		/// <param name="businessObject">Objeto de negócio</param>
		/// <returns></returns>
		private static Mensagem TrySave(ref ControleExecucao businessObject)
		{
			// The null check throws and catches at once so that the stack trace can go into the
			// message.
			Mensagem mensagem = new Mensagem();

			try
			{
				if (businessObject == null) throw new ArgumentNullException("businessObject");
			}
			catch (Exception exArgNull)
			{
				mensagem = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, exArgNull.StackTrace));
				return mensagem;
			}

			try
			{
				// An invalid object is not saved. Its broken rules are formatted into the message
				// instead.
				if (!businessObject.IsValid)
				{
					mensagem = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection));
					return mensagem;
				}

				// ApplyEdit commits any open edit level before Save. The ref parameter hands the
				// saved instance back to the caller.
				businessObject.ApplyEdit();
				businessObject = businessObject.Save();
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
			}

			return mensagem;
		}
		#endregion

		#region Métodos
		/// <summary>
		/// Examples: at 12 minutes, or a negative value, this instance claims mastership whoever
		/// holds it. At 3 minutes it stays master only if the row holds this machine name and this
		/// process's IdentificadorExecucao. Otherwise it records the other machine as master and
		/// does not save.
		/// </summary>
		public static Mensagem VerificarMaster()
		{
			Mensagem mensagem = new Mensagem();

			// Desconhecido
			_identificadorIntanciaMaster = "Não identificado";

			ControleExecucao controleMaster;

			mensagem = TryGet(out controleMaster);

			// When the row cannot be read, the name stays "Não identificado" and _isMaster keeps
			// its previous value.
			if (!mensagem.Sucesso)
			{
				return mensagem;
			}

			bool isMaster = false;

			if (controleMaster.MinutosUltimaExecucao >= 10 || controleMaster.MinutosUltimaExecucao < 0)
			{
				isMaster = true;
			}
			else
			{
				if (controleMaster.NomeComputadorMaster == Environment.MachineName && controleMaster.IdentificacaoExecucaoComputadorMaster == ControleExecucao.IdentificadorExecucao)
				{
					isMaster = true;
				}
				else
				{
					isMaster = false;
				}
			}

			if (isMaster)
			{
				// The row is stamped with this machine and process before saving, which renews the
				// claim.
				controleMaster.NomeComputadorMaster = Environment.MachineName;
				controleMaster.IdentificacaoExecucaoComputadorMaster = ControleExecucao.IdentificadorExecucao;

				controleMaster.AttributesHaveChanged();

				// Definir a instância de máster se salvar
				mensagem = TrySave(ref controleMaster);

				// Mastership holds only if the save succeeds. A failed save leaves this process
				// non-master and returns the failure message.
				_isMaster = mensagem.Sucesso;

				if (_isMaster)
				{
					_identificadorIntanciaMaster = NomeInstanciaAtual;
				}
			}
			else
			{
				_isMaster = false;
				// Records which machine currently holds the row.
				_identificadorIntanciaMaster = controleMaster.NomeComputadorMaster;
			}

			return mensagem;
		}
		#endregion
    }
}
