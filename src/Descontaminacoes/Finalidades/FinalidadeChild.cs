/*
 * Represents one decontamination purpose linked to a decontamination record: the purpose type Id,
 * its description and a Selecionado flag. It is stored through the
 * SIVPP_DescontaminacaoFinalidades_* stored procedures. New runs DataPortal_Create locally with
 * Selecionado false; FetchObject marks every loaded row as selected. Insert, update and delete
 * each open their own connection and call one procedure, and SQL errors numbered 50000 become
 * DatabaseValidationException. DeleteChild lets a parent list remove the stored row over the
 * list's connection and then treat the object as new again.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCoreSF;
using OtimizaCsla;
using PrincipalLibrary;
using SIVPP.Library.FinalidadesDescontaminacao;

namespace SIVPP.Library.Descontaminacoes.Finalidades
{
		
	[Serializable()]
	public class FinalidadeChild : PrincipalLibrary.Historicos.HistoricoBusinessBase<FinalidadeChild>
	{
	
		#region Variaveis

		/// <summary>
		/// Each instance gets a fresh Guid, so a new object already holds the key that
		/// ExecuteInsert sends; fetches overwrite it.
		/// </summary>
		private Guid _id = Guid.NewGuid();
		private Guid _descontaminacaoId = Guid.Empty;
		private Guid _finalidadeDescontaminacaoId = Guid.Empty;
		private string _finalidadeDescricao = string.Empty;
		private bool _selecionado;

		#endregion

		#region Propriedades

		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		/// <summary>
		/// Setting this does not call MarkDirty; FinalidadeList assigns it just before it saves
		/// selected items.
		/// </summary>
		[NotNotifyPropertyChange]
		public Guid DescontaminacaoId
		{
			get { return _descontaminacaoId; }
			set { _descontaminacaoId = value; }
		}

		[NotNotifyPropertyChange]
		public Guid FinalidadeDescontaminacaoId
		{
			get { return _finalidadeDescontaminacaoId; }
		}

		public string FinalidadeDescricao
		{
			get { return _finalidadeDescricao; }
		}

		[NotNotifyPropertyChange]
		public bool Selecionado
		{
			get { return _selecionado; }
			// Marks the object dirty on every assignment, even to the same value, so a selection
			// change shows up in IsDirty.
			set { _selecionado = value; MarkDirty(); }
		}

		public override string HistoryLogObjectName
		{
			// Name used for the history log: a description X gives "Finalidade - X".
			get { return "Finalidade" + " - " + _finalidadeDescricao; }
		}

		#endregion

		#region Metodos

		protected override object GetIdValue()
		{
			return _descontaminacaoId;
		}

		#region Regras de Negocio - Comuns

		private void AddCustomRules()
		{		
		}

		private void AddCommonRules()
		{
		}

		protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();	
		}

		#endregion

		#endregion

		#region Autorizacoes

		protected FinalidadeChild()
		{
		}

		#endregion

		#region Factory Methods

		public static FinalidadeChild New(Guid descontaminacaoId, Guid finalidadeDescontaminacaoId, string finalidadeDescricao)
		{
			// Goes through the DataPortal so that DataPortal_Create fills the fields; the new item
			// starts unselected.
			return DataPortal.Create<FinalidadeChild>(new CreateCriteria(descontaminacaoId, finalidadeDescontaminacaoId, finalidadeDescricao));
		}


		/// <summary>
		/// Builds an item from the reader's current row; the caller owns the reader and advances
		/// it.
		/// </summary>
		internal static FinalidadeChild Get(SafeDataReader dr)
		{
			return DataPortal.Fetch<FinalidadeChild>(dr);
		}

		public static FinalidadeChild Get(Guid id)
		{
			return DataPortal.Fetch<FinalidadeChild>(new Criteria(id));
		}


		public static void Delete(Guid id)
		{ 
			DataPortal.Delete(new Criteria(id));	
		}

		#endregion

		#region DataPortal

		#region Create

		/// <summary>
		/// RunLocal keeps creation on the client, since it only copies criteria values.
		/// </summary>
		[RunLocal()]
		private void DataPortal_Create(CreateCriteria criteria)
		{
			_descontaminacaoId = criteria.DescontaminacaoId;
			_finalidadeDescontaminacaoId = criteria.FinalidadeDescontaminacaoId;
			_finalidadeDescricao = criteria.FinalidadeDescricao;
			_selecionado = false;
			ValidationRules.CheckRules();
		}

		#endregion

		#region Fetch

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

		private void DataPortal_Fetch(SafeDataReader dr)
		{
    		FetchObject(dr);
		}


		private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_DescontaminacaoFinalidades_Get";
				cm.Parameters.AddWithValue("@Id", criteria.Id);
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					// When ReadData returns false, the fields keep their defaults, only the rules
					// are checked, and the object returns with its generated Id.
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
				_descontaminacaoId = dr.GetGuid("DescontaminacaoId");
				_finalidadeDescontaminacaoId = dr.GetGuid("FinalidadeDescontaminacaoId");
				_finalidadeDescricao = dr.GetString("FinalidadeDescricao");		
				// A stored row always counts as selected; FinalidadeList adds unselected purposes
				// only as new, unsaved items.
				_selecionado = true;
			}
			catch (Exception ex)
			{
				// Any reader failure, such as a missing column, is wrapped in DataReaderException.
				throw new DataReaderException(ex);
			}

			ValidationRules.CheckRules();
		}


		private void FetchChildren(SafeDataReader dr)
		{
		}

		#endregion

		#region Insert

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

		private void ExecuteInsert(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_DescontaminacaoFinalidades_Add";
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
		/// Only the Ids are sent; FinalidadeDescricao is not written by insert or update.
		/// </summary>
		private void AddInsertParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@DescontaminacaoId", _descontaminacaoId);
			cm.Parameters.AddWithValue("@FinalidadeDescontaminacaoId", _finalidadeDescontaminacaoId);
		}

		#endregion

		#region Update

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

				// The update procedure runs only when the object has changes; UpdateChildren runs
				// in either case.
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
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_DescontaminacaoFinalidades_Update";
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
			cm.Parameters.AddWithValue("@DescontaminacaoId", _descontaminacaoId);
			cm.Parameters.AddWithValue("@FinalidadeDescontaminacaoId", _finalidadeDescontaminacaoId);
		}

		#endregion

		#region UpdateChildren

		private void UpdateChildren(SqlConnection cn)
		{
		}

		#endregion

		#region Delete

		protected override void DataPortal_DeleteSelf()
		{
			// Deletes by this object's own Id, the same path the static Delete takes.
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
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_DescontaminacaoFinalidades_Delete";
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

		internal void DeleteChild(SqlConnection cn)
		{
			// A new object has no stored row, so there is nothing to delete.
			if (this.IsNew)
			{
				return;	
			}

			ExecuteDelete(cn, new Criteria(_id));
			
			// With its row gone, the object is marked new, so a later Save inserts it again with
			// the same Id.
			MarkNew();
			NotifyDeleted();
			StoreFields();
		}

		#endregion

		#endregion

		#region SaveOverride

		public override FinalidadeChild Save()
		{
			return base.Save();
		}

		#endregion

		#region Tratamento de erro de regra no SQL

		private void CheckDataBaseRules(SqlException ex)
		{
			// 50000 is the error number SQL Server gives to RAISERROR calls made with a message
			// text; such errors become DatabaseValidationException, and any other SqlException is
			// rethrown.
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

		#region Try Methods

		public static Mensagem TryGet(Guid id, out FinalidadeChild businessObject, bool verificarHasData)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;

			try
			{
				businessObject = FinalidadeChild.Get(id);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
				return msg;
			}

			// With verificarHasData, a fetch where HasData is false becomes a not-found message,
			// although businessObject is still assigned.
			if (verificarHasData && !businessObject.HasData)
			{
				msg = new Mensagem(String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
				return msg;
			}

			return msg;
		}
		
		public static Mensagem TryGet(Guid id, out FinalidadeChild businessObject)
		{
			// This overload always checks HasData.
			return TryGet(id, out businessObject, true);
		}

		public static Mensagem TryNew(Guid descontaminacaoId, Guid finalidadeDescontaminacaoId, string finalidadeDescricao, out FinalidadeChild businessObject)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;

			try
			{
				businessObject = FinalidadeChild.New(descontaminacaoId, finalidadeDescontaminacaoId, finalidadeDescricao);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchNewBlock(ex, ref msg);
			}
			return msg;
		}

		public static Mensagem TryDelete(Guid id)
		{
			Mensagem msg = new Mensagem();

			try
			{
				FinalidadeChild.Delete(id);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
			}
			return msg;
		}

		public static Mensagem TrySave(ref FinalidadeChild businessObject)
		{
			Mensagem msg = new Mensagem();

			try
			{
				// A null argument is reported as a message containing the stack trace instead of
				// escaping as an exception.
				if (businessObject == null)
				{
					throw new ArgumentNullException("businessObject");
				}
			}
			catch (Exception ex)
			{
				msg = new Mensagem(String.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
				return msg;
			}

			try
			{
				// An invalid object is not saved; the message lists its broken rules.
				if (!businessObject.IsValid)
				{
					msg = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
					return msg;
				}

				businessObject.ApplyEdit();
				// Save returns a new instance, so the ref parameter is replaced with it.
				businessObject = businessObject.Save();
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchSaveBlock(ex, ref msg);
			}

			return msg;
		}

		#endregion

		#region Nested classes

		/// <summary>
		/// Serializable because criteria travel through the DataPortal.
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

		[Serializable()]
		protected class CreateCriteria
		{
			public Guid DescontaminacaoId;
			public Guid FinalidadeDescontaminacaoId;
			public string FinalidadeDescricao;
			public CreateCriteria(Guid descontaminacaoId, Guid finalidadeDescontaminacaoId, string finalidadeDescricao)
			{
				this.DescontaminacaoId = descontaminacaoId;
				this.FinalidadeDescontaminacaoId = finalidadeDescontaminacaoId;
				this.FinalidadeDescricao = finalidadeDescricao;
			}
		}

		#endregion

	}
}
