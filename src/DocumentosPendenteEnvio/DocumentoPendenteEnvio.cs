/*
 * Holds one queued document request: a company and inspection id, an XML request body, a send
 * order and a flag for whether the service is processing it. Static factories go through the CSLA
 * DataPortal, which calls the matching DataPortal_* method. Each of those methods opens its own
 * connection, wraps a failed open in DatabaseConnectionException and runs one stored procedure.
 * SqlExceptions from insert, update and delete go through CheckDataBaseRules, which turns them
 * into validation exceptions where it can. The Try* methods catch every exception and return it as
 * a Mensagem, leaving the out or ref object null or unchanged.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Security.Principal;
using Csla;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;
using SIVPP_Mensagens;

namespace SIVPP.Library.DocumentosPendenteEnvio
{
	/// <summary>
	/// DocumentoPendenteEnvio (editable root object).<br/>
	/// </summary>
	[Serializable()]
	public class DocumentoPendenteEnvio : BusinessBase<DocumentoPendenteEnvio>
	{
		#region Business Properties

		/// <summary>
		/// Read-only key; it starts as a new Guid and is replaced only when FetchObject reads a
		/// stored row.
		/// </summary>
		[DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		public Guid EmpresaId
		{
			get
			{
				return _empresaId;
			}
			set
			{
				if (!_empresaId.Equals(value))
				{
					_empresaId = value;
					PropertyHasChanged("EmpresaId");
				}

			}
		}

		public Guid InspecaoId
		{
			get
			{
				return _inspecaoId;
			}
			set
			{
				if (!_inspecaoId.Equals(value))
				{
					_inspecaoId = value;
					PropertyHasChanged("InspecaoId");
				}

			}
		}

		public string XmlSolicitacao
		{
			get
			{
				return _xmlSolicitacao;
			}
			set
			{
				// Null becomes empty and the value is trimmed before comparison, so the field is
				// never null. Setting " abc " when "abc" is stored does not mark the object dirty.
				if (value == null) value = string.Empty;
				value = value.Trim();

				if (!_xmlSolicitacao.Equals(value))
				{
					_xmlSolicitacao = value;
					PropertyHasChanged("XmlSolicitacao");
				}

			}
		}

        private int _ordemEnvio;
		public int OrdemEnvio
		{
			get
			{
				return _ordemEnvio;
			}
			set
			{
				if (!_ordemEnvio.Equals(value))
				{
					_ordemEnvio = value;
					PropertyHasChanged("OrdemEnvio");
				}

			}
		}

		private bool _servicoRealizandoProcessamento;
		public bool ServicoRealizandoProcessamento
		{
			get
			{
				return _servicoRealizandoProcessamento;
			}
			set
			{
				if (!_servicoRealizandoProcessamento.Equals(value))
				{
					_servicoRealizandoProcessamento = value;
					PropertyHasChanged("ServicoRealizandoProcessamento");
				}

			}
		}

		#endregion
		#region Business Methods

		private Guid _id = System.Guid.NewGuid();
		private Guid _empresaId = Guid.Empty;
		private Guid _inspecaoId = Guid.Empty;
		private string _xmlSolicitacao = string.Empty;

		protected override object GetIdValue()
		{
			return _id;
		}

		#region Validation Rules
		private void AddCustomRules()
		{
		}

		private void AddCommonRules()
		{
		}

		/// <summary>
		/// Both helpers are empty, so no validation rules are registered here.
		/// </summary>
		protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();
		}
		#endregion
		#endregion
		#region Factory Methods

		/// <summary>
		/// Protected so that callers go through New, Get or GetChild.
		/// </summary>
		protected DocumentoPendenteEnvio() { /* Require use of factory methods */ }

		public static DocumentoPendenteEnvio New()
		{
			// DataPortal_Create is marked RunLocal, so creation runs in the calling process
			// without a database call.
			return DataPortal.Create<DocumentoPendenteEnvio>();
		}

		public static DocumentoPendenteEnvio Get(Guid id)
		{
			return DataPortal.Fetch<DocumentoPendenteEnvio>(new Criteria(id));
		}

		public static void Delete(Guid id)
		{
			DataPortal.Delete(new Criteria(id));
		}

		[RunLocal()]
		protected override void DataPortal_Create()
		{
			ValidationRules.CheckRules();
		}

		#endregion
		#region Data Access
		#region Criteria
		/// <summary>
		/// Serializable because the data portal may pass it across process boundaries with the
		/// request.
		/// </summary>
		[Serializable()]
		protected class Criteria
		{
			public Guid Id;
			public Criteria(Guid id)
			{
				this.Id = id;
			}
		}
		#endregion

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
				// The connection is already open here; ExecuteFetch only runs the command on it.
				ExecuteFetch(cn, criteria);
			}
		}

		private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_DocumentosPendenteEnvio_Get";
				cm.Parameters.AddWithValue("@Id", criteria.Id);
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					// When ReadData returns false, no fields are loaded: the object keeps its
					// defaults, including its freshly generated Id, and only the rules are
					// checked.
					if (!this.ReadData(dr))
					{
						ValidationRules.CheckRules();
						return;
					}  
					FetchObject(dr);
					FetchChildren(dr);
				}
			}
		}

		/// <summary>
		/// Also used by GetChild on a row the caller has already positioned; any reader failure is
		/// rethrown as DataReaderException.
		/// </summary>
		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				_id = dr.GetGuid("Id");
				_empresaId = dr.GetGuid("EmpresaId");
				_inspecaoId = dr.GetGuid("InspecaoId");
        	    _xmlSolicitacao = dr.GetString("XmlSolicitacao");
				_ordemEnvio = dr.GetInt32("OrdemEnvio");
				_servicoRealizandoProcessamento = dr.GetBoolean("ServicoRealizandoProcessamento");
			}
			catch(Exception ex)
			{
				throw new DataReaderException(ex);
			}
			ValidationRules.CheckRules();
		}

		private void FetchChildren(SafeDataReader dr)
		{
		}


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
				// UpdateChildren is empty, so an insert writes only this row.
				UpdateChildren(cn);
			}
		}

		private void ExecuteInsert(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_DocumentosPendenteEnvio_Add";
				AddInsertParameters(cm);
				try
				{
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					// CheckDataBaseRules throws in every case, so the output read below runs only
					// after a successful insert.
					CheckDataBaseRules(ex);
				}
                // Output parameters are filled only after ExecuteNonQuery, so the send order the
                // database assigned is read at this point.
                _ordemEnvio = (int)cm.Parameters["@OrdemEnvio"].Value;
			}
		}

		private void AddInsertParameters(SqlCommand cm)
		{
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@EmpresaId", _empresaId);
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            cm.Parameters.AddWithValue("@XmlSolicitacao", _xmlSolicitacao);
            cm.Parameters.AddWithValue("@ServicoRealizandoProcessamento", _servicoRealizandoProcessamento);
            // No input value is given; the procedure fills it and ExecuteInsert copies it into
            // _ordemEnvio.
            cm.Parameters.Add("@OrdemEnvio", SqlDbType.Int);
			cm.Parameters["@OrdemEnvio"].Direction = ParameterDirection.Output;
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
				// An unchanged object sends no update, but UpdateChildren still runs.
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
				cm.CommandText = "SIVPP_DocumentosPendenteEnvio_Update";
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
		    cm.Parameters.AddWithValue("@EmpresaId", _empresaId);
		    cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
		    cm.Parameters.AddWithValue("@XmlSolicitacao", _xmlSolicitacao);
		    // Unlike insert, update sends the current send order as an input value.
		    cm.Parameters.AddWithValue("@OrdemEnvio", _ordemEnvio);
 		    cm.Parameters.AddWithValue("@ServicoRealizandoProcessamento", _servicoRealizandoProcessamento);
		}

		private void UpdateChildren(SqlConnection cn)
		{
		}

		/// <summary>
		/// Deletes by this object's own Id through the same path as the static Delete, on a new
		/// connection.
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
				cm.CommandText = "SIVPP_DocumentosPendenteEnvio_Delete";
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

		#region Exists

		/// <summary>
		/// Builds an instance from the current reader row without the data portal; MarkOld makes a
		/// later save run DataPortal_Update rather than insert.
		/// </summary>
		internal static DocumentoPendenteEnvio GetChild(SafeDataReader dr)
		{
			DocumentoPendenteEnvio child = new DocumentoPendenteEnvio();
			child.FetchObject(dr);
			child.MarkOld();
			return child;
		}

		/// <summary>
		/// Does nothing for an unchanged object or one never stored; otherwise deletes its row on
		/// the caller's connection and marks it new, so saving it again would insert it.
		/// </summary>
		internal void DeleteChild(SqlConnection cn)
		{
			if (!this.IsDirty)
			{ return; }
			if (this.IsNew)
			{ return; }
			ExecuteDelete(cn, new Criteria(_id));
			MarkNew();
		}

		#endregion

		#region Save Overrides

		public override DocumentoPendenteEnvio Save()
		{
			return base.Save();
		}

		#endregion

		/// <summary>
		/// A message naming the unique index becomes a fixed resource message, error number 50000
		/// passes the server's text through, and any other SqlException is rethrown as is.
		/// </summary>
		private void CheckDataBaseRules(SqlException ex)
		{
			if (ex.Message.Contains("IX_SIVPP_DocumentosPendenteEnvio_InspecaoId_ServicoProcessando"))
			{ throw new DatabaseValidationException(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_DocumentosPendenteEnvio_InspecaoId_ServicoProcessando); }
			else if (ex.Number == 50000)
			{ throw new DatabaseValidationException(ex.Message); }
			else
			{ throw ex; }
		}
		#region TryMethods
		#region TryGet
		/// <summary>
		/// On any exception businessObject stays null and the message comes from CatchGetBlock.
		/// With verificarHasData true and HasData false, a not-found message built from the type
		/// name is returned, but businessObject is still set.
		/// </summary>
		public static OtimizaCoreSF.Mensagem TryGet(Guid id,
			out DocumentoPendenteEnvio businessObject,
			bool verificarHasData
			)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			businessObject = null;
			try
			{
				businessObject = DocumentoPendenteEnvio.Get(id
				);
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
				return mensagem;
			}
			if (verificarHasData && !businessObject.HasData)
			{
				mensagem = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
				return mensagem;
			}
			return mensagem;
		}

		public static OtimizaCoreSF.Mensagem TryGet(Guid id,
			out DocumentoPendenteEnvio businessObject
			)
		{
			// This overload always asks for the HasData check.
			return TryGet(id, out businessObject, true);
		}

		#endregion
		#region TryNew
		public static OtimizaCoreSF.Mensagem TryNew(out DocumentoPendenteEnvio businessObject)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			businessObject = null;
			try
			{
				businessObject = DocumentoPendenteEnvio.New();
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
			}
			return mensagem;
		}
		#endregion

		#region TryDelete
		public static OtimizaCoreSF.Mensagem TryDelete(Guid id)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			try
			{
				DocumentoPendenteEnvio.Delete(id);
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
			}
			return mensagem;
		}
		#endregion
		#region TrySave
		/// <summary>
		/// Returns without saving when the reference is null or the object is invalid; the invalid
		/// case lists the broken rules. Save returns the saved object, and the ref parameter then
		/// points at it, so callers must keep using the reference they passed in.
		/// </summary>
		public static OtimizaCoreSF.Mensagem TrySave(ref DocumentoPendenteEnvio businessObject)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			try
			{
				if (businessObject == null)
				{
					throw new ArgumentNullException("businessObject");
				}
			}
			catch (Exception ex)
			{
				mensagem = new Mensagem(String.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
				return mensagem;
			}
			try
			{
				if (!businessObject.IsValid)
				{
					mensagem = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
					return mensagem;
				}
				businessObject.ApplyEdit();
				businessObject = businessObject.Save();
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
			}
			return mensagem;
		}
		#endregion
		#region TryDiminuirPrioridade
		public static OtimizaCoreSF.Mensagem TryDiminuirPrioridade(Guid id)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			try
			{
				// Calls the static method directly rather than through the DataPortal, so it runs
				// in the calling process, and its SqlExceptions skip CheckDataBaseRules.
				DocumentoPendenteEnvio.DataPortal_DiminuirPrioridade(id);
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
			}
			return mensagem;
		}
		
		/// <summary>
		/// Sends only the Id; the new priority is worked out entirely by the stored procedure.
		/// </summary>
		private static void DataPortal_DiminuirPrioridade(Guid id)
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
				using (SqlCommand cm = cn.CreateCommand())
				{
					cm.CommandType = CommandType.StoredProcedure;
					cm.CommandText = "SIVPP_DocumentosPendenteEnvio_DiminuirPrioridade";
					cm.Parameters.AddWithValue("@Id", id);
					cm.ExecuteNonQuery();
				}
			}
		}
		#endregion
		#endregion

	}
}
