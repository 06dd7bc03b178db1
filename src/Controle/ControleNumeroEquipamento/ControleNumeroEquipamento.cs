/*
 * Represents one equipment-number control record for a company and persists it through CSLA data
 * portal methods. Each of these methods opens a SQL Server connection and calls a
 * SIVPP_ControlesNumerosEquipamento stored procedure (Get, Add, Update or Delete). The factory
 * methods New, Get and Delete go through DataPortal, which dispatches to the matching DataPortal_
 * method. Insert and update build the stored number from LetraInicial and NumeroSequencial, not
 * from Numero. SQL errors from Add, Update and Delete pass through CheckDataBaseRules, which turns
 * known constraint violations into DatabaseValidationException, and the nested
 * IncluirSequenciaCommand inserts a whole range of numbers in one data portal call.
 */
using SIVPP_Mensagens;
using SIVPP_Mensagens.ResourcesFile;
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using Otimiza;
using PrincipalLibrary.Historicos;

namespace SIVPP.Library.Controle.ControleNumeroEquipamento
{
	[Serializable]
	public class ControleNumeroEquipamento : HistoricoBusinessBase<ControleNumeroEquipamento>
	{

		#region Attributes

		/// <summary>
		/// Generated on construction; FetchObject overwrites it with the stored Id, and GetIdValue
		/// returns it as the CSLA identity.
		/// </summary>
		private Guid _id = Guid.NewGuid();
		private Guid _principal_EmpresasId = Guid.Empty;
		private string _numero = string.Empty;
		/// <summary>
		/// Starts at the current time from InternalDateTime, so a new record already has an entry
		/// date.
		/// </summary>
		private SmartDate _dataEntrada = new SmartDate(InternalDateTime.Now);
		private bool _sequencial;
		private StatusControleEnum _estado;
		private string _letraInicial = string.Empty;
		private int _numeroSequencial;
		private Guid _sIVPP_ResponsaveisInspecaoId = Guid.Empty;
		private string _motivo = string.Empty;

		#endregion

		#region "Propriedades de Gerenciamento"

		#endregion

		#region Business Properties

		#region Id

		/// <summary>
		/// Read-only: only construction and FetchObject set the identity. The attribute marks it as
		/// the primary key for data binding.
		/// </summary>
		[OtimizaCsla.NotNotifyPropertyChange()]
		[System.ComponentModel.DataObjectFieldAttribute(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		#endregion
		#region Principal_EmpresasId

		[OtimizaCsla.NotNotifyPropertyChange()]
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

		#endregion
		#region Numero
		public string Numero
		{
			get
			{
				// Padding is applied only on read, so the field keeps the trimmed input. For
				// example, "42" reads as "00042", while a value of five or more characters comes
				// back unchanged.
				return _numero.PadLeft(5, '0');
			}
			set
			{
				// Null becomes empty and whitespace is trimmed before comparing, so assigning " 42
				// " after "42" raises no change notification.
				if (value == null) value = string.Empty;
				value = value.Trim();

				if (!_numero.Equals(value))
				{
					_numero = value;
					PropertyHasChanged("Numero");
				}
			}
		}

		#endregion

		#region DataEntrada
		public DateTime DataEntrada
		{
			get { return _dataEntrada.Date; }
			set
			{
				// Comparing on Date first avoids marking the object dirty when the same date is
				// assigned again; a change replaces the whole SmartDate.
				if (!_dataEntrada.Date.Equals(value))
				{
					_dataEntrada = new SmartDate(value);
					PropertyHasChanged("DataEntrada");
				}
			}
		}

		/// <summary>
		/// Text view of the same SmartDate that backs DataEntrada. The required-date rule is
		/// attached to this property.
		/// </summary>
		public string DataEntradaString
		{
			get { return _dataEntrada.Text; }
			set
			{
				if (value == null) value = string.Empty;

				if (!_dataEntrada.Equals(value))
				{
					_dataEntrada.Text = value;
					PropertyHasChanged("DataEntradaString");
				}
			}
		}

		#endregion

		#region Sequencial

		public bool Sequencial
		{
			get { return _sequencial; }
			set
			{
				if (!_sequencial.Equals(value))
				{
					_sequencial = value;
					PropertyHasChanged("Sequencial");
				}
			}
		}

		#endregion
		#region Estado
		public StatusControleEnum Estado
		{
			get { return _estado; }
			set
			{
				if (!_estado.Equals(value))
				{
					_estado = value;
					PropertyHasChanged("Estado");
				}
			}
		}

		public string EstadoCodigo
		{
			get { return StatusControleListValue.GetCodigo(_estado); }
			set
			{
				var estado = StatusControleListValue.GetEnum(value);
				if (!_estado.Equals(estado))
				{
					_estado = StatusControleListValue.GetEnum(value);
					PropertyHasChanged("EstadoCodigo");
				}
			}
		}


		/// <summary>
		/// Read-only display value for the current Estado, with no setter.
		/// </summary>
		public string EstadoValor
		{
			get { return StatusControleListValue.GetValor(_estado); }
		}

		#endregion

		#region LetraInicial

		public string LetraInicial
		{
			get { return _letraInicial; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();

				if (!_letraInicial.Equals(value))
				{
					_letraInicial = value;
					PropertyHasChanged("LetraInicial");
				}
			}
		}

		#endregion

		#region NumeroSequencial

		public int NumeroSequencial
		{
			get { return _numeroSequencial; }
			set
			{
				if (!_numeroSequencial.Equals(value))
				{
					_numeroSequencial = value;
					PropertyHasChanged("NumeroSequencial");
				}
			}
		}

		#endregion

		#region SIVPP_ResponsaveisInspecaoId
		[OtimizaCsla.NotNotifyPropertyChange()]
		public Guid SIVPP_ResponsaveisInspecaoId
		{
			get { return _sIVPP_ResponsaveisInspecaoId; }
			set
			{
				if (!_sIVPP_ResponsaveisInspecaoId.Equals(value))
				{
					_sIVPP_ResponsaveisInspecaoId = value;
					PropertyHasChanged("SIVPP_ResponsaveisInspecaoId");
				}
			}
		}
		#endregion

		#region Motivo
		public string Motivo
		{
			get
			{
				return _motivo;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();

				if (!_motivo.Equals(value))
				{
					_motivo = value;
					PropertyHasChanged("Motivo");
				}
			}
		}
		#endregion

		#endregion

		#region ValidationRules & AuthorizationRules

		protected override object GetIdValue()
		{
			return _id;
		}

		void AddCustomRules()
		{
		}

		/// <summary>
		/// Rules are keyed by property-name strings, so renaming a property means updating these
		/// names.
		/// </summary>
		private void AddCommonRules()
		{
			ValidationRules.AddRule(CommonRules.StringRequired, "Numero", "Número inicial é obrigatório");
			ValidationRules.AddRule(CommonRules.StringRequired, "DataEntradaString", "Data de entrada é obrigatório");
			// The rules sit only on the string properties, so these links re-run them when
			// DataEntrada or Estado changes.
			ValidationRules.AddDependantProperty("DataEntrada", "DataEntradaString", true);
			ValidationRules.AddDependantProperty("Estado", "EstadoCodigo", true);
			ValidationRules.AddRule(CommonRules.StringRequired, "EstadoCodigo");
			// Estado codes may be at most one character.
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("EstadoCodigo", 1));
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Motivo", 255, "Motivo excedeu 255 caracteres"));
		}

		protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();
		}

		#endregion


		#region Authorization Rules

		/// <summary>
		/// Each Can* method tests membership in a fixed role name on the current CSLA principal.
		/// Nothing in this class calls them, so enforcing them is left to callers.
		/// </summary>
		public static bool CanGetObject()
		{
			return ApplicationContext.User.IsInRole("ControleNumeroEquipamentoViewGroup");
		}

		public static bool CanAddObject()
		{
			return ApplicationContext.User.IsInRole("ControleNumeroEquipamentoAddGroup");
		}

		public static bool CanEditObject()
		{
			return ApplicationContext.User.IsInRole("ControleNumeroEquipamentoEditGroup");
		}

		public static bool CanDeleteObject()
		{
			return ApplicationContext.User.IsInRole("ControleNumeroEquipamentoDeleteGroup");
		}

		public static bool CanExecuteObject()
		{
			return ApplicationContext.User.IsInRole("ControleNumeroEquipamentoExecuteGroup");
		}

		#endregion


		#region Factory Methods

		protected ControleNumeroEquipamento()
		{/* require use of factory methods */ }

		/// <summary>
		/// Builds a new, unsaved record for the given company; DataPortal.Create invokes
		/// DataPortal_Create with a CreateCriteria.
		/// </summary>
		public static ControleNumeroEquipamento New(Guid empresaId)
		{
			return DataPortal.Create<ControleNumeroEquipamento>(new CreateCriteria(empresaId));
		}

		public static ControleNumeroEquipamento Get(Guid id)
		{
			return DataPortal.Fetch<ControleNumeroEquipamento>(new Criteria(id));
		}

		/// <summary>
		/// Loads the record, marks it deleted and saves it, so the delete runs through
		/// DataPortal_DeleteSelf. An unknown Id fails during the fetch, before anything is deleted.
		/// </summary>
		public static void Delete(Guid id)
		{
			var objeto = Get(id);
			objeto.Delete();
			objeto.ApplyEdit();
			objeto.Save();
		}

		/// <summary>
		/// A separate criteria type lets the data portal tell creation apart from fetch and delete,
		/// which take Criteria.
		/// </summary>
		[Serializable]
		protected class CreateCriteria
		{
			public Guid EmpresaId;
			public CreateCriteria(Guid empresaId)
			{
				EmpresaId = empresaId;
			}
		}


		/// <summary>
		/// RunLocal keeps creation on the calling side. The company id is written to the field
		/// directly, so no change notification is raised; ApplyEdit and CheckRules then make broken
		/// rules visible at once.
		/// </summary>
		[RunLocal()]
		protected void DataPortal_Create(CreateCriteria criteria)
		{
			_principal_EmpresasId = criteria.EmpresaId;
			ApplyEdit();
			ValidationRules.CheckRules();
		}

		[Serializable]
		protected class Criteria
		{
			public Guid Id;

			public Criteria(Guid id)
			{
				Id = id;
			}

		}

		private void DataPortal_Fetch(Criteria criteria)
		{
			// Failures to open the connection are wrapped in DatabaseConnectionException. The
			// using block disposes the connection even when the fetch throws.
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
				cm.CommandText = "SIVPP_ControlesNumerosEquipamento_Get";
				cm.Parameters.AddWithValue("@Id", criteria.Id);
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					// FetchObject must run first because it advances the reader to the row. The
					// rules are checked afterwards so that a loaded object reports stored values
					// that break them.
					FetchObject(dr);
					ValidationRules.CheckRules();
					FetchChildren(dr);
				}
			}
		}

		private void FetchObject(SafeDataReader dr)
		{
			// An empty result means no record has that Id; only the first row is read.
			if (!dr.Read())
				throw new RowNotFoundException();

			// Any read failure, such as a missing column or an unexpected type, is rethrown as
			// DataReaderException.
			try
			{
				_id = dr.GetGuid("Id");
				_principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
				_numero = dr.GetString("Numero");
				_dataEntrada = dr.GetSmartDate("DataEntrada", _dataEntrada.EmptyIsMin, DateTimeKind.Local);
				_sequencial = dr.GetBoolean("Sequencial");
				// The stored code is mapped back to the enum through the same list used by
				// EstadoCodigo.
				_estado = StatusControleListValue.GetEnum(dr.GetString("Estado"));
				_letraInicial = dr.GetString("LetraInicial");
				_numeroSequencial = dr.GetInt32("NumeroSequencial");
				_sIVPP_ResponsaveisInspecaoId = dr.GetGuid("SIVPP_ResponsaveisInspecaoId");
				_motivo = dr.GetString("Motivo");
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{
		}

		protected override void DataPortal_Insert()
		{
			// Insert opens its own connection, then runs UpdateChildren on that connection after
			// the main row.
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
		/// Errors from the Add procedure go to CheckDataBaseRules, which throws in every branch, so
		/// a failed insert never returns normally.
		/// </summary>
		private void ExecuteInsert(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_ControlesNumerosEquipamento_Add";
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
			cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);

			// @Numero is rebuilt from LetraInicial and NumeroSequencial. The digits are padded to
			// 5 when the letter part has more than one character and to 6 otherwise: "A" with 42
			// gives "A000042", "AB" with 42 gives "AB00042", and an empty letter gives "000042".
			// PadLeft never truncates, so longer numbers pass through whole.
			if (_letraInicial.Length > 1)
			{
				cm.Parameters.AddWithValue("@Numero", string.Format(@"{0}{1}", _letraInicial, _numeroSequencial.ToString().PadLeft(5, '0')));
			}
			else
			{
				cm.Parameters.AddWithValue("@Numero", string.Format(@"{0}{1}", _letraInicial, _numeroSequencial.ToString().PadLeft(6, '0')));
			}

			// DBValue sends an empty SmartDate as a database null instead of a sentinel date.
			cm.Parameters.AddWithValue("@DataEntrada", _dataEntrada.DBValue);
			cm.Parameters.AddWithValue("@Sequencial", _sequencial);
			cm.Parameters.AddWithValue("@Estado", EstadoCodigo);
			cm.Parameters.AddWithValue("@LetraInicial", _letraInicial);
			cm.Parameters.AddWithValue("@NumeroSequencial", _numeroSequencial);
			// Guid.Empty stands for no inspection responsible and is sent as a typed NULL instead
			// of an empty id.
			if (_sIVPP_ResponsaveisInspecaoId != Guid.Empty)
			{
				cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoId", _sIVPP_ResponsaveisInspecaoId);
			}
			else
			{
				cm.Parameters.Add("@SIVPP_ResponsaveisInspecaoId", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
			}
			cm.Parameters.AddWithValue("@Motivo", _motivo);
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
				// The Update procedure runs only when the object has changes, but UpdateChildren
				// is still called.
				if (this.IsDirty)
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
				cm.CommandText = "SIVPP_ControlesNumerosEquipamento_Update";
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

			if (_letraInicial.Length > 1)
			{
				cm.Parameters.AddWithValue("@Numero", string.Format(@"{0}{1}", _letraInicial, _numeroSequencial.ToString().PadLeft(5, '0')));
			}
			else
			{
				cm.Parameters.AddWithValue("@Numero", string.Format(@"{0}{1}", _letraInicial, _numeroSequencial.ToString().PadLeft(6, '0')));
			}

			cm.Parameters.AddWithValue("@DataEntrada", _dataEntrada.DBValue);
			cm.Parameters.AddWithValue("@Sequencial", _sequencial);
			cm.Parameters.AddWithValue("@Estado", EstadoCodigo);
			cm.Parameters.AddWithValue("@LetraInicial", _letraInicial);
			cm.Parameters.AddWithValue("@NumeroSequencial", _numeroSequencial);
			if (_sIVPP_ResponsaveisInspecaoId != Guid.Empty)
			{
				cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoId", _sIVPP_ResponsaveisInspecaoId);
			}
			else
			{
				cm.Parameters.Add("@SIVPP_ResponsaveisInspecaoId", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
			}
			cm.Parameters.AddWithValue("@Motivo", _motivo);
		}

		private void UpdateChildren(SqlConnection cn)
		{
		}

		/// <summary>
		/// Deletes by this object's own id through the same path as a criteria delete.
		/// </summary>
		protected override void DataPortal_DeleteSelf()
		{
			DataPortal_Delete(new Criteria(_id));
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
				cm.CommandText = "SIVPP_ControlesNumerosEquipamento_Delete";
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

		public override ControleNumeroEquipamento Save()
		{
			return base.Save();
		}

		/// <summary>
		/// Finds the unique index on Numero or one of two foreign keys by searching the SQL message
		/// for the constraint name, and raises the matching resource message.
		/// </summary>
		private void CheckDataBaseRules(SqlException ex)
		{
			if (ex.Message.Contains("IX_SIVPP_ControlesNumerosEquipamento_Numero"))
			{
				throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_SIVPP_ControlesNumerosEquipamento_Numero));
			}
			else if (ex.Message.Contains("FK_SIVPP_ControlesNumerosEquipamento_SIVPP_ResponsaveisInspecao"))
			{
				throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_ControlesNumerosEquipamento_SIVPP_ResponsaveisInspecao_Cadastro));
			}
			else if (ex.Message.Contains("FK_SIVPP_ControlesNumerosEquipamento_Principal_UnidadesOrganizacionais"))
			{
				throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_ControlesNumerosEquipamento_Principal_Empresas_Cadastro));
			}
			else if (ex.Number == 50000)
			{
				// 50000 is the number SQL Server gives to RAISERROR messages passed as text, so
				// such messages are shown verbatim as validation errors.
				throw new DatabaseValidationException(ex.Message);
			}
			// Any other SQL error is rethrown.
			throw ex;
		}

		#endregion

		#region Command

		/// <summary>
		/// Runs inside the data portal as one call, inserting one record per number in the range
		/// and reporting the result through Retorno. A nested object cannot use the record's
		/// instance methods, so it carries its own parameter builder and error mapping.
		/// </summary>
		[Serializable()]
		private class IncluirSequenciaCommand : Csla.CommandBase
		{
			private int _numeroSequencial;
			private int _numeroEquipamentoInicial;
			private int _numeroEquipamentoFinal;
			private string _letra;
			private System.Guid _principal_EmpresasId;
			private bool _retorno;

			public int NumeroSequencial
			{
				get { return _numeroSequencial; }
			}

			public int NumeroEquipamentoInicial
			{
				get { return _numeroEquipamentoInicial; }
			}

			public int NumeroEquipamentoFinal
			{
				get { return _numeroEquipamentoFinal; }
			}

			public string Letra
			{
				get { return _letra; }
			}

			public Guid Principal_EmpresasId
			{
				get { return _principal_EmpresasId; }
			}

			public bool Retorno
			{
				get { return _retorno; }
			}

			public IncluirSequenciaCommand(int numeroInicial, int numeroFinal, string letra, Guid empresaId)
			{
				_numeroEquipamentoInicial = numeroInicial;
				_numeroEquipamentoFinal = numeroFinal;
				_letra = letra;
				_principal_EmpresasId = empresaId;
			}

			/// <summary>
			/// Each row gets a new Guid, the current time, state Disponivel, no inspection
			/// responsible and an empty reason. The number uses the same 5-or-6-digit padding rule
			/// as the record class.
			/// </summary>
			private void AddInsertParametersComand(SqlCommand cm)
			{
				cm.Parameters.AddWithValue("@Id", Guid.NewGuid());
				cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);

				if (_letra.Length > 1)
				{
					cm.Parameters.AddWithValue("@Numero", string.Format(@"{0}{1}", _letra, _numeroSequencial.ToString().PadLeft(5, '0')));
				}
				else
				{
					cm.Parameters.AddWithValue("@Numero", string.Format(@"{0}{1}", _letra, _numeroSequencial.ToString().PadLeft(6, '0')));
				}

				cm.Parameters.AddWithValue("@DataEntrada", Otimiza.InternalDateTime.Now);
				cm.Parameters.AddWithValue("@Sequencial", _numeroSequencial);
				cm.Parameters.AddWithValue("@Estado", StatusControleListValue.GetCodigo(StatusControleEnum.Disponivel));
				cm.Parameters.AddWithValue("@LetraInicial", _letra);
				cm.Parameters.AddWithValue("@NumeroSequencial", _numeroSequencial);
				cm.Parameters.Add("@SIVPP_ResponsaveisInspecaoId", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
				cm.Parameters.AddWithValue("@Motivo", string.Empty);
			}

			protected override void DataPortal_Execute()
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

					// Inclusive loop on one open connection: 10 to 12 inserts 10, 11 and 12. If
					// the start is above the end, nothing is inserted and Retorno stays false.
					for (int i = _numeroEquipamentoInicial; i <= _numeroEquipamentoFinal; i++)
					{
						using (SqlCommand cm = cn.CreateCommand())
						{
							// Must be set before the parameters are built, because
							// AddInsertParametersComand reads this field.
							_numeroSequencial = i;
							cm.CommandType = CommandType.StoredProcedure;
							cm.CommandText = "SIVPP_ControlesNumerosEquipamento_Add";
							AddInsertParametersComand(cm);
							try
							{
								cm.ExecuteScalar();
								_retorno = true;
							}
							catch (SqlException ex)
							{
								// The mapping call throws and ends the run. Nothing here rolls
								// back rows added by earlier iterations.
								_retorno = false;
								CheckDataBaseRules(ex);
								return;
							}
						}
					}
				}
			}

			/// <summary>
			/// Same mapping as the outer class's CheckDataBaseRules; every branch throws.
			/// </summary>
			private void CheckDataBaseRules(SqlException ex)
			{
				if (ex.Message.Contains("IX_SIVPP_ControlesNumerosEquipamento_Numero"))
				{
					throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_SIVPP_ControlesNumerosEquipamento_Numero));
				}
				else if (ex.Message.Contains("FK_SIVPP_ControlesNumerosEquipamento_SIVPP_ResponsaveisInspecao"))
				{
					throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_ControlesNumerosEquipamento_SIVPP_ResponsaveisInspecao_Cadastro));
				}
				else if (ex.Message.Contains("FK_SIVPP_ControlesNumerosEquipamento_Principal_UnidadesOrganizacionais"))
				{
					throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_ControlesNumerosEquipamento_Principal_Empresas_Cadastro));
				}
				else if (ex.Number == 50000)
				{
					throw new DatabaseValidationException(ex.Message);
				}
				throw ex;
			}
		}

		/// <summary>
		/// Returns true when the range finished inserting. A failing insert reaches the caller as
		/// an exception from the data portal, not as false.
		/// </summary>
		public static bool IncluirSequencia(int lacreInicial, int lacreFinal, string letra, Guid empresaId)
		{
			return DataPortal.Execute<IncluirSequenciaCommand>(new IncluirSequenciaCommand(lacreInicial, lacreFinal, letra, empresaId)).Retorno;
		}

		#endregion
	}
}
