/*
 * Stores and lists records that link the Principal_EmpresasId, SIVPP_InspecaoId,
 * SIVPP_OrdensServicoItensId and SIVPP_UsuariosId ids to an old and a new CIV number, a
 * MotivoReemissao and a change date, all through the CSLA data portal. CIVSegundaVia is the
 * editable record: its factory methods pass criteria objects to DataPortal, and the matching
 * DataPortal_ handlers open a SQL connection and call stored procedures. When a procedure raises
 * error 50000, that error becomes a DatabaseValidationException. CIVSegundaViaViewListInfo builds
 * text queries against a database view, optionally paged by row number, and fills itself with
 * read-only CIVSegundaViaViewChildInfo rows. Two private commands return a row count or a single
 * Id for a filter, and the count fills TotalRowCount for paged results.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using Csla.Validation;
using Otimiza;
using SIVPP.Library;
using OtimizaCsla;
using PrincipalLibrary.Historicos;

namespace SIVPP.Library.CIV
{
	/// <summary>
	/// Editable record that can only be built through New or Get. The Guid in _id is its identity
	/// in the database and in CSLA equality.
	/// </summary>
	[Serializable]
	public class CIVSegundaVia : HistoricoBusinessBase<CIVSegundaVia>
	{
		#region Variaveis Privadas

		/// <summary>
		/// The key is generated when the object is constructed, so a new record already has the Id
		/// that the insert sends. FetchObject overwrites it with the stored value.
		/// </summary>
		private Guid _id = Guid.NewGuid();
		private Guid _principal_EmpresasId = Guid.Empty;
		private Guid _sIVPP_InspecaoId = Guid.Empty;
		private Guid _sivpp_OrdensServicoItensId = Guid.Empty;
		private Guid _sivpp_UsuariosId = Guid.Empty;
		private string _civnumeroAntigo = string.Empty;
		private string _civnovoNumero = string.Empty;
		private string _motivoReemissao = string.Empty;
		/// <summary>
		/// A new record's change date starts at InternalDateTime.Now, not empty.
		/// </summary>
		private SmartDate _dataAlteracao = new SmartDate(InternalDateTime.Now);

		#endregion

		#region Propriedades

		/// <summary>
		/// Marks Id as the primary key and not a database-generated identity, for data-binding
		/// tools.
		/// </summary>
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			// There is no setter, so only construction and FetchObject decide the Id.
			get { return _id; }
		}

		public Guid Principal_EmpresasId
		{
			get { return _principal_EmpresasId; }
			set
			{
				// Setters mark the object dirty only when the value really differs, so assigning
				// the current value leaves IsDirty unchanged.
				if (!this._principal_EmpresasId.Equals(value))
				{
					this._principal_EmpresasId = value;
					PropertyHasChanged("Principal_EmpresasId");
				}
			}
		}

		/// <summary>
		/// There is no setter, so this id is fixed by DataPortal_Create or FetchObject.
		/// </summary>
		public Guid SIVPP_InspecaoId
		{
			get { return _sIVPP_InspecaoId; }
		}

		public Guid SIVPP_OrdensServicoItensId
		{
			get { return _sivpp_OrdensServicoItensId; }
			set
			{
				if (!this._sivpp_OrdensServicoItensId.Equals(value))
				{
					this._sivpp_OrdensServicoItensId = value;
					PropertyHasChanged("SIVPP_OrdensServicoItensId");
				}
			}
		}

		public Guid SIVPP_UsuariosId
		{
			get { return _sivpp_UsuariosId; }
			set
			{
				if (!this._sivpp_UsuariosId.Equals(value))
				{
					this._sivpp_UsuariosId = value;
					PropertyHasChanged("SIVPP_UsuariosId");
				}
			}
		}

		public string CIVNumeroAntigo
		{
			get { return _civnumeroAntigo; }
			set
			{
				// Null becomes empty and the text is trimmed before comparing. An input of null or
				// "  " therefore stores an empty string.
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!this._civnumeroAntigo.Equals(value))
				{
					this._civnumeroAntigo = value;
					PropertyHasChanged("CIVNumeroAntigo");
				}
			}
		}

		public string CIVNovoNumero
		{
			get
			{
				// When a number is stored, it is rebuilt as the prefix plus the remaining digits
				// left-padded to six places. For example, if the prefix found for "AB123" is "AB",
				// this returns "AB000123". An empty number returns empty, so the required rule
				// fails.
				if (!String.IsNullOrEmpty(_civnovoNumero))
					return CIVNovoNumeroPrefixo + CIVNovoNumeroInt.PadLeft(6, '0');

				return _civnovoNumero;
			}
			set
			{
				// The setter keeps the trimmed raw text, not the padded form. The getter reapplies
				// the padding on every read.
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!this._civnovoNumero.Equals(value))
				{
					this._civnovoNumero = value;
					PropertyHasChanged("CIVNovoNumero");
				}
			}
		}

		public string MotivoReemissao
		{
			get { return _motivoReemissao; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!this._motivoReemissao.Equals(value))
				{
					this._motivoReemissao = value;
					PropertyHasChanged("MotivoReemissao");
				}
			}
		}

		public DateTime DataAlteracao
		{
			get { return _dataAlteracao.Date; }
			set
			{
				// The comparison covers the full DateTime, time included. A change replaces the
				// SmartDate rather than mutating it.
				if (!this._dataAlteracao.Date.Equals(value))
				{
					this._dataAlteracao = new SmartDate(value);
					PropertyHasChanged("DataAlteracao");
				}
			}
		}

		public string DataAlteracaoString
		{
			get { return _dataAlteracao.Text; }
			set
			{
				if (value == null) value = string.Empty;
				if (!this._dataAlteracao.Equals(value))
				{
					// Assigning Text makes SmartDate parse the string, so DataAlteracao then
					// reflects the parsed date.
					this._dataAlteracao.Text = value;
					PropertyHasChanged("DataAlteracaoString");
				}
			}
		}

		public string CIVNovoNumeroPrefixo
		{
			// The prefix is worked out from the raw stored number on every access, by scanning its
			// characters in ControleCivInclusaoSequencia.
			get { return SIVPP.Library.Controle.ControleCIV.ControleCivInclusaoSequencia.EncontrarPrefixoNumeroCiv(_civnovoNumero.ToCharArray()); }
		}

		public string CIVNovoNumeroInt
		{
			// Removes the first occurrence of the prefix and leaves the rest. For "AB123" with
			// prefix "AB", the result is "123". With an empty prefix, IndexOf returns 0 and
			// Remove(0, 0) keeps the whole string.
			get { return _civnovoNumero.Remove(_civnovoNumero.IndexOf(CIVNovoNumeroPrefixo), CIVNovoNumeroPrefixo.Length); }
		}
		
		#endregion

		#region Metodos

		/// <summary>
		/// CSLA uses this value for identity and equality between instances.
		/// </summary>
		protected override object GetIdValue()
		{
			return _id;
		}

		#endregion

		#region Regras de Negocio

		private void AddCustomRules()
		{
		}

		/// <summary>
		/// The rules read CIVNovoNumero through its getter, so the 10-character limit applies to
		/// the padded form. For example, prefix "AB" plus six digits gives 8 characters.
		/// </summary>
		private void AddCommonRules()
		{
			ValidationRules.AddRule(CommonRules.StringRequired, "CIVNovoNumero", "O campo 'Novo Número' é obrigatório");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CIVNovoNumero", 10));
			ValidationRules.AddRule(CommonRules.StringRequired, "MotivoReemissao", "O campo 'Motivo da Reemissão' é obrigatório");
		}

		/// <summary>
		/// CSLA calls this to register the rules. The common rules are added first, then the custom
		/// ones, which are currently empty.
		/// </summary>
		protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();
		}

		#endregion
		
		#region Autorização

		/// <summary>
		/// Each check tests the current CSLA user against one role. The factory methods here do not
		/// call these checks themselves.
		/// </summary>
		public static bool CanGetObject()
		{
			return Csla.ApplicationContext.User.IsInRole("CIVSegundaViaViewGroup");
		}

		public static bool CanAddObject()
		{
			return Csla.ApplicationContext.User.IsInRole("CIVSegundaViaAddGroup");
		}

		public static bool CanEditObject()
		{
			return Csla.ApplicationContext.User.IsInRole("CIVSegundaViaEditGroup");
		}


		public static bool CanDeleteObject()
		{
			return Csla.ApplicationContext.User.IsInRole("CIVSegundaViaDeleteGroup");
		}


		public static bool CanExecuteObject()
		{
			return Csla.ApplicationContext.User.IsInRole("CIVSegundaViaExecuteGroup");
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Protected so callers must go through New or Get, while DataPortal can still instantiate
		/// the class.
		/// </summary>
		protected CIVSegundaVia()
		{ /* Require use of factory methods */ }

		/// <summary>
		/// DataPortal.Create picks DataPortal_Create(CreateCriteria) by the criteria's type, so the
		/// four ids arrive there.
		/// </summary>
		public static CIVSegundaVia New(Guid empresaId, Guid inspecaoId, Guid ordemServicoItemId, Guid usuarioId)
		{
			return DataPortal.Create<CIVSegundaVia>(new CreateCriteria(empresaId, inspecaoId, ordemServicoItemId, usuarioId));
		}

		/// <summary>
		/// Ends in DataPortal_Fetch(Criteria). It throws RowNotFoundException when the procedure
		/// returns no row.
		/// </summary>
		public static CIVSegundaVia Get(Guid id)
		{
			return DataPortal.Fetch<CIVSegundaVia>(new Criteria(id));
		}

		/// <summary>
		/// Deletes by id through DataPortal_Delete without loading the record first.
		/// </summary>
		public static void Delete(Guid id)
		{
			DataPortal.Delete(new Criteria(id));
		}

		#region Criteria

		/// <summary>
		/// Serializable so it can travel to a remote data portal. Its fields are copied straight
		/// into the new record.
		/// </summary>
		[Serializable()]
		protected class CreateCriteria
		{
			public Guid EmpresaId;
			public Guid OrdemServicoItemId;
			public Guid UsuarioId;
			public Guid InspecaoId;

			public CreateCriteria(Guid empresaId, Guid inspecaoId, Guid ordemServicoItemId, Guid usuarioId )
			{
				this.EmpresaId = empresaId;
				this.OrdemServicoItemId = ordemServicoItemId;
				this.UsuarioId = usuarioId;
				this.InspecaoId = inspecaoId;
			}
		}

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

		#region Create

		/// <summary>
		/// RunLocal keeps creation on the client, since nothing here touches the database. The ids
		/// go into fields directly, bypassing the setters and their change notifications.
		/// </summary>
		[RunLocal]
		protected void DataPortal_Create(CreateCriteria criteria)
		{
			this._principal_EmpresasId = criteria.EmpresaId;
			this._sivpp_OrdensServicoItensId = criteria.OrdemServicoItemId;
			this._sivpp_UsuariosId = criteria.UsuarioId;
			this._sIVPP_InspecaoId = criteria.InspecaoId;

			//Em novos objetos marque sempre como dirty
			this.ApplyEdit();

			//Executa a validacao da checagem simples das regras inplementadas no objeto
			this.ValidationRules.CheckRules();
		}

		#endregion

		#region Fetch

		/// <summary>
		/// A failure to open the connection is wrapped in DatabaseConnectionException. The using
		/// block closes the connection after the fetch.
		/// </summary>
		private void DataPortal_Fetch(Criteria criteria)
		{
			using (var cn = new SqlConnection(Database.SivppConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}

				this.ExecuteFetch(cn, criteria);
			}
		}

		private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using (var cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_CIVSegundasVias_Get";
				cm.Parameters.AddWithValue("@Id", criteria.Id);

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					// The rules are checked after loading, so a fetched record exposes any broken
					// rules in the stored data. FetchChildren currently reads nothing.
					this.FetchObject(dr);
					this.ValidationRules.CheckRules();
					this.FetchChildren(dr);
				}
			}
		}

		void FetchObject(SafeDataReader dr)
		{
			// With no row, the method throws before reading any column. Any error while reading a
			// column is wrapped in DataReaderException.
			if (!dr.Read())
				throw new RowNotFoundException();

			try
			{
				this._id = dr.GetGuid("Id");
				this._principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
				this._sIVPP_InspecaoId = dr.GetGuid("SIVPP_InspecaoId");
				this._sivpp_OrdensServicoItensId = dr.GetGuid("SIVPP_OrdensServicoItensId");
				this._sivpp_UsuariosId = dr.GetGuid("SIVPP_UsuariosId");
				this._civnumeroAntigo = dr.GetString("CIVNumeroAntigo");
				this._civnovoNumero = dr.GetString("CIVNovoNumero");
				this._motivoReemissao = dr.GetString("MotivoReemissao");
				// The empty-date convention comes from the current field (EmptyIsMin), and the
				// value is read as local time.
				this._dataAlteracao = dr.GetSmartDate("DataAlteracao", this._dataAlteracao.EmptyIsMin, DateTimeKind.Local);
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

		void FetchChildren(SafeDataReader dr)
		{
		}

		#endregion

		#region Insert

		/// <summary>
		/// The insert and the empty UpdateChildren share one open connection, which is disposed
		/// after both.
		/// </summary>
		protected override void DataPortal_Insert()
		{
			using (var cn = new SqlConnection(Database.SivppConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}

				this.ExecuteInsert(cn);
				this.UpdateChildren(cn);
			}
		}

		void ExecuteInsert(SqlConnection cn)
		{
			using (var cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_CIVSegundasVias_Add";
				this.AddInsertParameters(cm);
				try
				{
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					// Only SqlException is translated by CheckDataBaseRules. Other exceptions
					// propagate unchanged.
					this.CheckDataBaseRules(ex);
				}
			}
		}

		/// <summary>
		/// CIVNovoNumero is read through its getter, so the padded form is what gets stored.
		/// DBValue sends DBNull for an empty date.
		/// </summary>
		void AddInsertParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@Principal_EmpresasId", this._principal_EmpresasId);
			cm.Parameters.AddWithValue("@SIVPP_InspecaoId", this._sIVPP_InspecaoId);
			cm.Parameters.AddWithValue("@SIVPP_OrdensServicoItensId", this._sivpp_OrdensServicoItensId);
			cm.Parameters.AddWithValue("@SIVPP_UsuariosId", this._sivpp_UsuariosId);
			cm.Parameters.AddWithValue("@CIVNumeroAntigo", this._civnumeroAntigo);
			cm.Parameters.AddWithValue("@CIVNovoNumero", this.CIVNovoNumero);
			cm.Parameters.AddWithValue("@MotivoReemissao", this._motivoReemissao);
			cm.Parameters.AddWithValue("@DataAlteracao", this._dataAlteracao.DBValue);
		}

		#endregion

		#region Update

		protected override void DataPortal_Update()
		{
			using (var cn = new SqlConnection(Database.SivppConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}

				// The update procedure runs only when something changed. UpdateChildren is called
				// either way.
				if (base.IsDirty)
                {
					this.ExecuteUpdate(cn);
                }

				this.UpdateChildren(cn);
			}
		}

		void ExecuteUpdate(SqlConnection cn)
		{
			using (var cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_CIVSegundasVias_Update";
				this.AddUpdateParameters(cm);
				try
				{
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					this.CheckDataBaseRules(ex);
				}
			}
		}

		void AddUpdateParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", this._id);
			cm.Parameters.AddWithValue("@Principal_EmpresasId", this._principal_EmpresasId);
			cm.Parameters.AddWithValue("@SIVPP_InspecaoId", this._sIVPP_InspecaoId);
			cm.Parameters.AddWithValue("@SIVPP_OrdensServicoItensId", this._sivpp_OrdensServicoItensId);
			cm.Parameters.AddWithValue("@SIVPP_UsuariosId", this._sivpp_UsuariosId);
			cm.Parameters.AddWithValue("@CIVNumeroAntigo", this._civnumeroAntigo);
			cm.Parameters.AddWithValue("@CIVNovoNumero", this.CIVNovoNumero);
			cm.Parameters.AddWithValue("@MotivoReemissao", this._motivoReemissao);
			cm.Parameters.AddWithValue("@DataAlteracao", this._dataAlteracao.DBValue);
		}

		void UpdateChildren(SqlConnection cn)
		{
		}

		#endregion

		#region DeleteSelf

		/// <summary>
		/// Deletes the loaded record by reusing the criteria-based delete with its own Id.
		/// </summary>
		protected override void DataPortal_DeleteSelf()
		{
			DataPortal_Delete(new Criteria(_id));
		}

		#endregion

		#region Delete

		private void DataPortal_Delete(Criteria criteria)
		{
			using (var cn = new SqlConnection(Database.SivppConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}

				this.ExecuteDelete(cn, criteria);
			}
		}

		void ExecuteDelete(SqlConnection cn, Criteria criteria)
		{
			using (var cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_CIVSegundasVias_Delete";
				cm.Parameters.AddWithValue("@Id", criteria.Id);
				try
				{
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					this.CheckDataBaseRules(ex);
				}
			}
		}

		#endregion

		#endregion

		#region Save Overloads

		/// <summary>
		/// The base Save returns the object produced by the data portal. Callers should keep the
		/// returned instance.
		/// </summary>
		public override CIVSegundaVia Save()
		{
			return base.Save();
		}

		#endregion

		#region Exceções

		/// <summary>
		/// Error 50000 is the number SQL Server gives to errors raised with custom message text.
		/// Those become DatabaseValidationException carrying the procedure's message, and any other
		/// number is rethrown.
		/// </summary>
		private void CheckDataBaseRules(SqlException ex)
		{
			// Exceções disparadas a partir das
			//stored procedures.
			switch (ex.Number)
			{
				case 50000:
					throw new DatabaseValidationException(ex.Message);
			}

			throw ex;
		}

		#endregion

	}

	/// <summary>
	/// Read-only snapshot of one view row, built only from a reader the list has already positioned
	/// with Read.
	/// </summary>
	[Serializable()]
	public class CIVSegundaViaViewChildInfo : ReadOnlyBase<CIVSegundaViaViewChildInfo>
	{
		#region Variáveis Privadas

		private Guid _id = Guid.Empty;
		private Guid _principal_EmpresasId = Guid.Empty;
		private Guid _sIVPP_InspecaoId = Guid.Empty;
		private Guid _sivpp_OrdensServicoItensId = Guid.Empty;
		private Guid _sivpp_UsuariosId = Guid.Empty;
		private string _civnumeroAntigo = string.Empty;
		private string _civnovoNumero = string.Empty;
		private string _motivoReemissao = string.Empty;
		/// <summary>
		/// Starts as an empty date that counts as the minimum value, until a fetch sets it.
		/// </summary>
		private SmartDate _dataAlteracao = new SmartDate(true);

		#endregion

		#region Propriedades

		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		public Guid Principal_EmpresasId
		{
			get { return _principal_EmpresasId; }
		}

		public Guid SIVPP_InspecaoId
		{
			get { return _sIVPP_InspecaoId; }
		}

		public Guid SIVPP_OrdensServicoItensId
		{
			get { return _sivpp_OrdensServicoItensId; }
		}

		public Guid SIVPP_UsuariosId
		{
			get { return _sivpp_UsuariosId; }
		}

		public string CIVNumeroAntigo
		{
			get { return _civnumeroAntigo; }
		}

		public string CIVNovoNumero
		{
			get { return _civnovoNumero; }
		}

		public string MotivoReemissao
		{
			get { return _motivoReemissao; }
		}

		public DateTime DataAlteracao
		{
			get { return _dataAlteracao.Date; }
		}

		public string DataAlteracaoString
		{
			get { return _dataAlteracao.Text; }
		}
		
		#endregion

		#region Metodos

		protected override object GetIdValue()
		{
			return _id;
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Reads the current row without advancing the reader. The caller drives Read.
		/// </summary>
		internal static CIVSegundaViaViewChildInfo Get(SafeDataReader dr)
		{
			return new CIVSegundaViaViewChildInfo(dr);
		}

		private CIVSegundaViaViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		#endregion

		#region Fetch

		private void Fetch(SafeDataReader dr)
		{
			// Value properties
			FetchObject(dr);
			// load child object
			FetchChildren(dr);
		}

		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				this._id = dr.GetGuid("Id");
				this._principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
				this._sIVPP_InspecaoId = dr.GetGuid("SIVPP_InspecaoId");
				this._sivpp_OrdensServicoItensId = dr.GetGuid("SIVPP_OrdensServicoItensId");
				this._sivpp_UsuariosId = dr.GetGuid("SIVPP_UsuariosId");
				this._civnumeroAntigo = dr.GetString("CIVNumeroAntigo");
				this._civnovoNumero = dr.GetString("CIVNovoNumero");
				this._motivoReemissao = dr.GetString("MotivoReemissao");
				this._dataAlteracao = dr.GetSmartDate("DataAlteracao", this._dataAlteracao.EmptyIsMin, DateTimeKind.Local);
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{
		}

		#endregion
	}


	/// <summary>
	/// Read-only list of view rows that implements IReportTotalRowCount, so paged screens can show
	/// the full row count alongside one page.
	/// </summary>
	[Serializable()]
	public class CIVSegundaViaViewListInfo : ReadOnlyListBase<CIVSegundaViaViewListInfo, CIVSegundaViaViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		#region Variaveis Privadas

		/// <summary>
		/// After a fetch this holds the count-query result when paging is on, or the number of
		/// loaded rows when it is off.
		/// </summary>
		int _totalRowCount;

		#endregion

		#region Factory Methods

		private CIVSegundaViaViewListInfo()
		{/* Require use of factory methods */}

		/// <summary>
		/// Retorna uma listagem com os itens filtrados
		/// </summary>
		/// <returns>Lista</returns>
		public static CIVSegundaViaViewListInfo Get(string filter)
		{
			// Chains to the full overload with no sort and rowStart and rowEnd of 0, which
			// disables paging.
			return Get(filter, String.Empty);
		}

		public static CIVSegundaViaViewListInfo Get(string filter, string sortOrder)
		{
			return Get(filter, sortOrder, 0, 0);
		}

		/// <summary>
		/// Retorna uma listagem dado um número determinado de intervalos
		/// </summary>
		/// <param name="filter">Parâmetro para filtragem dos dados, usar o método <code>Csla.Library.OtimizaCsla.FilterParser.Format(string filter, object[] parameters)</code> para poder filtrar com o padrão Query String da Otimiza Framework.</param>
		/// <param name="rowStart">Linha inicial da query</param>
		/// <param name="rowEnd">Linha final da query</param>
		/// <returns></returns>
		public static CIVSegundaViaViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			// The sort text passes through FilterParser.Parse before being stored. The total row
			// count is always requested.
			return DataPortal.Fetch<CIVSegundaViaViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

		public static CIVSegundaViaViewListInfo GetById(Guid id)
		{
			// Builds a filter that matches the Id column as a quoted string.
			string filter = FilterParser.Format("Id = '{0}'", id.ToString());
			return Get(filter);
		}

		/// <summary>
		/// Returns the first Id matching the filter, or Guid.Empty when none matches.
		/// </summary>
		public static Guid GetId(string filter)
		{
			return DataPortal.Execute(new GetIdCommand(filter)).Id;
		}

		public static int GetCount(string filter)
		{
			return DataPortal.Execute(new GetCountCommand(filter)).Count;
		}

		/// <summary>
		/// Wraps this list in a sortable view for binding, without changing the read-only list.
		/// </summary>
		public SortedBindingList<CIVSegundaViaViewChildInfo> GetSortedList()
		{
			return new SortedBindingList<CIVSegundaViaViewChildInfo>(this);
		}

		[Serializable()]
		private class FilterCriteria
		{
			public string Filter = string.Empty;
			public string SortOrder = string.Empty;
			public int RowStart;
			public int RowEnd;
			public bool RetrieveTotalRowCount;

			public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
			{
				this.Filter = filter;
				this.SortOrder = sortOrder;
				this.RowStart = rowStart;
				this.RowEnd = rowEnd;
				this.RetrieveTotalRowCount = retrieveTotalRowCount;
			}
		}

		#endregion

		#region Fetch

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// The list is unlocked and its change events are silenced while rows are added, then
			// both are restored after loading.
			this.RaiseListChangedEvents = false;
			this.IsReadOnly = false;

			using (var cn = new SqlConnection(Database.SivppConnection))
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
			this.IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			///
			/// Criando SqlQuery
			///
			string filterString = string.Empty;
			// An empty filter or sort adds no WHERE or ORDER BY clause.
			if (criteria.Filter != string.Empty)
			{
				filterString = " WHERE " + criteria.Filter;
			}
			string sortString = string.Empty;
			if (criteria.SortOrder != string.Empty)
			{
				sortString = " ORDER BY " + criteria.SortOrder;
			}

			string sqlQuery = string.Empty;
			// A positive RowEnd turns on paging. RowStart 1 uses TOP RowEnd. For example, rows 1
			// to 20 give "SELECT TOP 20".
			if (criteria.RowEnd > 0)
			{
				if (criteria.RowStart == 1)
				{
					sqlQuery = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_CIVSegundasVias_View WITH (NOLOCK) {1}{2}",
						criteria.RowEnd, filterString, sortString);
				}
				else
				{
					// Numbers the rows and keeps those between RowStart and RowEnd. For example,
					// rows 11 to 20 give Row >= 11 AND Row <= 20, while RowStart 0 gives rows 1 to
					// RowEnd. ROW_NUMBER needs an ORDER BY, hence the (SELECT NULL) default. The
					// string array binds to Format's object array, so {0} to {3} are the sort,
					// filter, start and end.
					sqlQuery = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_CIVSegundasVias_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
						new[]{	sortString != string.Empty ? sortString : " ORDER BY (SELECT NULL)", 
										filterString,
										criteria.RowStart.ToString(),
										criteria.RowEnd.ToString()});
				}
			}
			else
			{
				// Without paging, the whole filtered and sorted view is read.
				sqlQuery = string.Format("SELECT * FROM dbo.SIVPP_CIVSegundasVias_View WITH (NOLOCK) {0}{1}",
					filterString, sortString);
			}

			/// FIM Criando SqlQuery

			using (var cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = sqlQuery;

				using (var dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						// Each row becomes one child read from the reader's current position.
						this.Add(CIVSegundaViaViewChildInfo.Get(dr));
					}
				}
			}

			// Paged results get their total from a separate count query with the same filter.
			// Unpaged results simply count what was loaded.
			if (criteria.RowEnd > 0)
			{
				if (criteria.RetrieveTotalRowCount)
				{
					_totalRowCount = GetCount(criteria.Filter);
				}
			}
			else
			{
				_totalRowCount = this.Count;
			}
		}

		/// <summary>
		/// A linear search that throws ArgumentException when no item has the id.
		/// </summary>
		public CIVSegundaViaViewChildInfo FindBy(Guid id)
		{
			foreach (var item in this)
				if (item.Id.Equals(id))
					return item;
			throw new ArgumentException("Elemento não encontrado na lista");
		}

		#endregion

		#region TotalRowCount

		public int TotalRowCount
		{
			get { return this._totalRowCount; }
		}

		#endregion

		#region GetCountCommand

		/// <summary>
		/// Counts the view's rows for a filter, using the same WHERE fragment as the list query.
		/// </summary>
		[Serializable()]
		private class GetCountCommand : CommandBase
		{
			#region Variaveis Privadas

			private int _count;

			#endregion

			#region Propriedades

			public int Count
			{
				get { return _count; }
			}

			#endregion

			#region Variaveis Privadas

			string _filter = string.Empty;

			#endregion

			#region Construtor

			public GetCountCommand(string filter)
			{
				this._filter = filter;
			}

			#endregion

			#region Metodo DataPortal_Execute

			protected override void DataPortal_Execute()
			{
				using (var cn = new SqlConnection(Database.SivppConnection))
				{
					try
					{
						cn.Open();
					}
					catch (Exception ex)
					{
						throw new DatabaseConnectionException(cn, ex);
					}

					using (var cm = cn.CreateCommand())
					{
						string sqlQuery = "SELECT count(*) FROM dbo.SIVPP_CIVSegundasVias_View WITH (NOLOCK)";

						if (this._filter != string.Empty)
						{
							sqlQuery += " WHERE " + this._filter;
						}

						cm.CommandType = CommandType.Text;
						cm.CommandText = sqlQuery;
						object result = cm.ExecuteScalar();

						if (result != null)
						{
							// count(*) comes back as an int, and the field stays 0 if no result is
							// returned.
							this._count = (int)result;
						}
					}
				}
			}

			#endregion
		}

		#endregion

		#region GetIdCommand

		[Serializable()]
		private class GetIdCommand : CommandBase
		{
			#region Variaveis Privadas

			private Guid _id = Guid.Empty;
			private string _filter;

			#endregion

			#region Propriedades

			public Guid Id
			{
				get { return _id; }
			}

			#endregion

			#region Construtor

			public GetIdCommand(string filter)
			{
				_filter = filter;
			}

			#endregion

			#region Metodo DataPortal_Execute

			/// <summary>
			/// Reads the Id of the first row the server returns for the filter.
			/// </summary>
			protected override void DataPortal_Execute()
			{
				using (var cn = new SqlConnection(Database.SivppConnection))
				{
					try
					{
						cn.Open();
					}
					catch (Exception ex)
					{
						throw new DatabaseConnectionException(cn, ex);
					}

					using (var cm = cn.CreateCommand())
					{
						string sqlQuery = "SELECT Id FROM dbo.SIVPP_CIVSegundasVias_View WITH (NOLOCK)";

						if (_filter != string.Empty)
						{
							sqlQuery += " WHERE " + _filter;
						}

						cm.CommandType = CommandType.Text;
						cm.CommandText = sqlQuery;
						object result = cm.ExecuteScalar();

						if (result != null)
						{
							// With no matching row, ExecuteScalar returns null and Id stays
							// Guid.Empty.
							_id = (Guid)result;
						}
					}
				}
			}

			#endregion
		}

		#endregion


		#region ObterPorOrdemServicoItem
		/// <summary>
		/// Obtem os dados das segundas vias de CIV para o item da ordem de serviço
		/// </summary>
		/// <param name="ordemServicoItemId">Identificador do item da ordem de serviço</param>
		/// <returns>Lista de segundas vias</returns>
		public static CIVSegundaViaViewListInfo ObterPorOrdemServicoItem(Guid ordemServicoItemId)
		{
			// Unpaged list for one SIVPP_OrdensServicoItensId, newest DataAlteracao first.
			return CIVSegundaViaViewListInfo.Get(
				string.Format(@"SIVPP_OrdensServicoItensId = '{0}'", ordemServicoItemId),
				"DataAlteracao Desc"
				);
		}

		#endregion

	}
}
