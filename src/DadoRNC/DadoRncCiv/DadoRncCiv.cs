/*
 * Editable CSLA business object for one DadoRncCiv record, stored through the
 * SIVPP_DadosRNCCIV_Get, _Add, _Update and _Delete stored procedures. New runs DataPortal_Create
 * locally, and that method only copies the CreateCriteria values into fields. Get reaches
 * DataPortal_Fetch. Save sends a new object to DataPortal_Insert, a changed one to
 * DataPortal_Update and a deleted one to DataPortal_DeleteSelf. Item and Descricao are never
 * saved: ObterNaoConformidadeNome copies them from NaoConformidadeViewListInfo after a fetch and
 * whenever SIVPP_NaoConformidadesId changes. Every SqlException from an insert, update or delete
 * goes through CheckDataBaseRules, which turns known constraint names into
 * DatabaseValidationException.
 */
namespace SIVPP.Library.DadoRNC.DadoRncCiv
{
	using System;
	using System.Data.SqlClient;
	using Csla;
	using Csla.Data;
    using Csla.Validation;
    using PrincipalLibrary.Historicos;
    using Otimiza;
    using OtimizaCsla;
    using SIVPP.Library.NaoConformidade;
	
	/// <summary>
	/// A  business object.
	/// </summary>
	[Serializable()]
	public class DadoRncCiv : HistoricoBusinessBase<DadoRncCiv>
	{
		#region Propriedades
		
		private Guid _id = Guid.NewGuid();
		[NotNotifyPropertyChange]
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id 
		{ 
			get
			{ 
				return _id;
			}
		}

		/// <summary>
		/// Has no setter; DataPortal_Create and FetchObject are the only places that assign it, and
		/// the same holds for the two order fields below.
		/// </summary>
		private Guid _principal_EmpresasId = Guid.Empty;
		[NotNotifyPropertyChange]
		public Guid Principal_EmpresasId 
		{ 
			get
			{ 
				return _principal_EmpresasId;
			}
		}

		private Guid _sIVPP_OrdensServicoId = Guid.Empty;
		[NotNotifyPropertyChange]
		public Guid SIVPP_OrdensServicoId 
		{ 
			get
			{ 
				return _sIVPP_OrdensServicoId;
			}
		}

		private Guid _sIVPP_OrdensServicoItensId = Guid.Empty;
		[NotNotifyPropertyChange]
		public Guid SIVPP_OrdensServicoItensId 
		{ 
			get
			{ 
				return _sIVPP_OrdensServicoItensId;
			}
		}

		private Guid _sIVPP_NaoConformidadesId = Guid.Empty;
		[NotNotifyPropertyChange]
		public Guid SIVPP_NaoConformidadesId 
		{ 
			get
			{
				return _sIVPP_NaoConformidadesId;
			}
			set 
			{ 
				// Nothing happens when the value is unchanged. Otherwise ObterNaoConformidadeNome
				// refreshes _item and _descricao before PropertyHasChanged, so code reacting to
				// the change already sees the new Item and Descricao.
				if (!_sIVPP_NaoConformidadesId.Equals(value))
				{
					_sIVPP_NaoConformidadesId = value;
                    ObterNaoConformidadeNome();
					PropertyHasChanged("SIVPP_NaoConformidadesId");
				}
			}
		}

        /// <summary>
        /// Filled only by ObterNaoConformidadeNome and never sent to the database;
        /// CheckDataBaseRules puts it into the unique index message.
        /// </summary>
        private string _item = string.Empty;
        public string Item
        {
            get
            {
                return _item;
            }
        }

        private string _descricao = string.Empty;
        public string Descricao
        {
            get
            {
                return _descricao;
            }
        }

        public string ItemDescricao
        {
            get
            {
                // Joins the looked-up fields: for example, Item "A1" and Descricao "Solda" give
                // "A1 - Solda", and before any lookup the result is " - ".
                return String.Format("{0} - {1}", _item, _descricao);
            }
        }

		private string _descricaoAdicional = string.Empty;
		public string DescricaoAdicional 
		{ 
			get
			{
				return _descricaoAdicional;
			}
			set 
			{ 
				// Null becomes empty, so the Equals call below cannot throw and the StringRequired
				// rule sees an empty value.
				if (value == null)
					value = string.Empty;
				if (!_descricaoAdicional.Equals(value))
				{
					_descricaoAdicional = value;
					PropertyHasChanged("DescricaoAdicional");
				}
			}
		}

        public string DescricaoDescricaoAdicional
        {
            get
            {
                return String.Format("{0} - {1}", _descricao, _descricaoAdicional);
            }
        }

		/// <summary>
		/// A new object defaults to the current time from InternalDateTime.Now; FetchObject
		/// replaces it with the stored date.
		/// </summary>
		private SmartDate _dataEmissao = new SmartDate(InternalDateTime.Now);
		public DateTime DataEmissao
		{
			get
			{
				return _dataEmissao.Date;
			}
			set 
			{ 
				if (!_dataEmissao.Date.Equals(value))
				{
					// A new SmartDate replaces the old one, and the dependency added in
					// AddCommonRules then rechecks DataEmissaoString.
					_dataEmissao = new SmartDate(value);
					PropertyHasChanged("DataEmissao");
				}
			}
		}

		public string DataEmissaoString
		{
			get
			{
				return _dataEmissao.Text;
			}
			set 
			{ 
				if (value == null)
					value = string.Empty;
				if (!_dataEmissao.Equals(value))
				{
					// Assigning Text makes the SmartDate parse the string, so DataEmissao changes
					// along with it.
					_dataEmissao.Text = value;
					PropertyHasChanged("DataEmissaoString");
				}
			}
		}

		/// <summary>
		/// Set only from CreateCriteria or from the database row; the 15 character limit in
		/// AddCommonRules is checked when CheckRules runs after create and fetch.
		/// </summary>
		private string _civNumero = string.Empty;
		public string CivNumero 
		{ 
			get
			{
				return _civNumero;
			}
        }

		private string _disposicao = string.Empty;
		public string Disposicao 
		{ 
			get
			{
				return _disposicao;
			}
			set 
			{ 
				if (value == null)
					value = string.Empty;
				// Trimming before the comparison makes "  abc " equal to "abc", so padding alone
				// does not mark the object dirty.
				value = value.Trim();
				if (!_disposicao.Equals(value))
				{
					_disposicao = value;
					PropertyHasChanged("Disposicao");
				}
			}
		}

		private Guid _inspecaoId = Guid.Empty;
		[NotNotifyPropertyChange]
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

		#endregion

		#region Regras de Validação

        /// <summary>
        /// Retorna o Id a ser usado para setar a propriedade ID do ReportParameter na exibição do relatório.
        /// Em objetos filhos, retornar o ID do objeto pai.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

		private void AddCustomRules()
		{
        }

		private void AddCommonRules()
		{
            // GuidRequired fails on Guid.Empty, so an object from New stays invalid until a
            // SIVPP_NaoConformidadesId is chosen and DescricaoAdicional is filled.
            ValidationRules.AddRule(CommonRules.GuidRequired, "SIVPP_NaoConformidadesId", "O campo 'Não Conformidade' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringRequired, "DescricaoAdicional", "O campo 'Descrição Adicional' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringRequired, "DataEmissaoString");
			// The true flag makes the link two-way, so a change to either date property also
			// reruns the rules of the other.
			ValidationRules.AddDependantProperty("DataEmissao", "DataEmissaoString", true);
            // For example, a CivNumero of 16 characters breaks this rule and makes the object
            // invalid.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CivNumero", 15));
        }

		protected override void AddBusinessRules()
		{
			// Common rules are added before custom rules; AddCustomRules adds none.
			AddCommonRules();
			AddCustomRules();
		}
		
		#endregion

		#region Authorization

		public static bool CanGetObject()
		{
			// Each Can method asks only whether ApplicationContext.User is in one fixed role name
			// and does not look at the object's data.
			return ApplicationContext.User.IsInRole("DadoRncCivViewGroup");
		}

		public static bool CanAddObject()
		{
			return ApplicationContext.User.IsInRole("DadoRncCivAddGroup");
		}

		public static bool CanEditObject()
		{
			return ApplicationContext.User.IsInRole("DadoRncCivEditGroup");
		}

		public static bool CanDeleteObject()
		{
			return ApplicationContext.User.IsInRole("DadoRncCivDeleteGroup");
		}
		
		#endregion

		#region Factory Methods

		protected DadoRncCiv()
		{
			/* Force use of Factory Methods */
		}

		/// <summary>
		/// Passes the arguments through CreateCriteria to DataPortal_Create, which runs locally and
		/// does not touch the database.
		/// </summary>
		public static DadoRncCiv New(Guid empresaId, Guid ordemServicoId, Guid ordemServicoItemId, string civNumero, Guid inspecaoId)
		{
            return DataPortal.Create<DadoRncCiv>(new CreateCriteria(empresaId, ordemServicoId, ordemServicoItemId, civNumero, inspecaoId));
		}

		public static DadoRncCiv Get(Guid id)
		{
			return DataPortal.Fetch<DadoRncCiv>(new Criteria(id));
		}

		public static void Delete(Guid id)
		{
			// The record is loaded first, so an unknown id fails with RowNotFoundException before
			// anything is deleted.
			DadoRncCiv obj = DadoRncCiv.Get(id);
			obj.Delete();
			// Delete only marks the object. ApplyEdit closes open edit levels so that Save is
			// accepted and routes to DataPortal_DeleteSelf.
			obj.ApplyEdit();
			obj.Save();
		}

		#endregion

		#region Factory Methods (DataAccess Partial Methods)

		[RunLocal]
		protected void DataPortal_Create(CreateCriteria criteria)
		{
            _principal_EmpresasId = criteria.EmpresaId;
            _sIVPP_OrdensServicoId = criteria.OrdemServicoId;
            _sIVPP_OrdensServicoItensId = criteria.OrdemServicoItemId;
            _civNumero = criteria.CivNumero;
            _inspecaoId = criteria.InspecaoId;
			// Running ApplyEdit and then CheckRules lists the broken rules at once, for example an
			// empty SIVPP_NaoConformidadesId and DescricaoAdicional, so IsValid is false from the
			// start.
			ApplyEdit();
			ValidationRules.CheckRules();
		}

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
					// An open failure is wrapped together with the connection in
					// DatabaseConnectionException; insert, update and delete handle it the same
					// way.
					throw new DatabaseConnectionException(cn, ex);
				}

				ExecuteFetch(cn, criteria);
			}
		}

		private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_DadosRNCCIV_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					// The order matters: the row is loaded first, rules are checked against the
					// loaded values, and only then does a second query fill in Item and Descricao.
					FetchObject(dr);
					ValidationRules.CheckRules();
					FetchChildren(dr);
				}
			}
		}


		private void FetchObject(SafeDataReader dr)
		{
			// Only the first row is read; an empty result throws RowNotFoundException.
			if (!dr.Read())
				throw new RowNotFoundException();
			try
			{
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _sIVPP_OrdensServicoId = dr.GetGuid("SIVPP_OrdensServicoId");
                _sIVPP_OrdensServicoItensId = dr.GetGuid("SIVPP_OrdensServicoItensId");
                // Reuses the current field's EmptyIsMin setting and reads the value as local time.
                _dataEmissao = dr.GetSmartDate("DataEmissao", _dataEmissao.EmptyIsMin, DateTimeKind.Local);
                _civNumero = dr.GetString("CivNumero");
                _sIVPP_NaoConformidadesId = dr.GetGuid("SIVPP_NaoConformidadesId");
                _descricaoAdicional = dr.GetString("DescricaoAdicional");
                _disposicao = dr.GetString("Disposicao");
                _inspecaoId = dr.GetGuid("InspecaoId");

			}
			catch (Exception ex)
			{
				// Any error while reading a column, such as a missing column name, is wrapped in
				// DataReaderException.
				throw new DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{
            // Reads nothing from the reader; it only runs the lookup for Item and Descricao.
            ObterNaoConformidadeNome();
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

				// The insert and UpdateChildren share one open connection, and UpdateChildren does
				// nothing.
				ExecuteInsert(cn);

				UpdateChildren(cn);
			}
		}

		private void ExecuteInsert(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_DadosRNCCIV_Add";

				AddInsertParameters(cm);

				try
				{
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					// CheckDataBaseRules throws on every path, so a SqlException never lets the
					// insert end normally.
					CheckDataBaseRules(ex);
				}
			}
		}

		private void AddInsertParameters(SqlCommand cm)
		{
            // The insert and the update send the same ten values; _item and _descricao are left
            // out because they come from the lookup.
            cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
			cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
			cm.Parameters.AddWithValue("@SIVPP_OrdensServicoItensId", _sIVPP_OrdensServicoItensId);
			// DBValue sends DBNull for an empty date instead of a DateTime.
			cm.Parameters.AddWithValue("@DataEmissao", _dataEmissao.DBValue);
			cm.Parameters.AddWithValue("@CivNumero", _civNumero);
			cm.Parameters.AddWithValue("@SIVPP_NaoConformidadesId", _sIVPP_NaoConformidadesId);
			cm.Parameters.AddWithValue("@DescricaoAdicional", _descricaoAdicional);
			cm.Parameters.AddWithValue("@Disposicao", _disposicao);
			cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);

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

				// An unchanged object skips the update procedure, though UpdateChildren still
				// runs.
				if (base.IsDirty)
					ExecuteUpdate(cn);

				UpdateChildren(cn);
			}
		}

		private void ExecuteUpdate(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_DadosRNCCIV_Update";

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
			cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
			cm.Parameters.AddWithValue("@SIVPP_OrdensServicoItensId", _sIVPP_OrdensServicoItensId);
			cm.Parameters.AddWithValue("@DataEmissao", _dataEmissao.DBValue);
			cm.Parameters.AddWithValue("@CivNumero", _civNumero);
			cm.Parameters.AddWithValue("@SIVPP_NaoConformidadesId", _sIVPP_NaoConformidadesId);
			cm.Parameters.AddWithValue("@DescricaoAdicional", _descricaoAdicional);
			cm.Parameters.AddWithValue("@Disposicao", _disposicao);
			cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);

        }

		private void UpdateChildren(SqlConnection cn)
		{
		}

		protected override void DataPortal_DeleteSelf()
		{
            // Deleting the object itself goes through the same path as a delete by id, using this
            // object's _id.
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
				cm.CommandText = "SIVPP_DadosRNCCIV_Delete";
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

		#region Save

		public override DadoRncCiv Save()
		{
			return base.Save();
		}

		#endregion

        #region Banco de Dados - Chaves estrangeiras

        /// <summary>
        /// Matches the SQL error text against known constraint names in order, and the first match
        /// throws a DatabaseValidationException with its resource message. For example, text
        /// containing FK_SIVPP_DadosRNCCIV_Principal_Empresas gives the Principal_Empresas message.
        /// The unique index message is formatted with _item.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("FK_SIVPP_DadosRNCCIPP_SIVPP_OrdensServico"))
            {
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_DadosRNCCIPP_SIVPP_OrdensServico_Cadastro));
            }
            if (ex.Message.Contains("FK_SIVPP_DadosRNCCIPP_SIVPP_OrdensServicoItens"))
            {
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_DadosRNCCIPP_SIVPP_OrdensServicoItens_Cadastro));
            }
            if (ex.Message.Contains("FK_SIVPP_DadosRNCCIV_SIVPP_ResponsaveisInspecao"))
            {
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_DadosRNCCIV_SIVPP_ResponsaveisInspecao_Cadastro));
            }
            if (ex.Message.Contains("FK_SIVPP_DadosRNCCIV_Principal_Empresas"))
            {
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_DadosRNCCIV_Principal_Empresas_Cadastro));
            }
            if (ex.Message.Contains("IX_SIVPP_DadosRNCCIV_Item"))
            {
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_DadosRNCCIV_Item, _item));
            }
            // 50000 is the number SQL Server gives a RAISERROR that carries message text, so that
            // text becomes the validation message; any other error is rethrown to the caller.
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

        #region Outros Métodos

        private void ObterNaoConformidadeNome()
        {
            // Runs one query per call. When nothing matches, _item and _descricao keep their
            // previous values, which are empty strings on a new object.
            NaoConformidadeViewListInfo dados = NaoConformidadeViewListInfo.GetById(_sIVPP_NaoConformidadesId);
            if (dados.Count > 0)
            {
                _item = dados[0].Item;
                _descricao = dados[0].Descricao;
            }
        }

        #endregion

		#region Criteria

		/// <summary>
		/// Serializable so it can cross the data portal; it carries the values that New copies into
		/// the read-only fields.
		/// </summary>
		[Serializable()]
		protected class CreateCriteria
		{
			public Guid EmpresaId;
			public Guid OrdemServicoId;
			public Guid OrdemServicoItemId;
			public Guid InspecaoId;
			public string CivNumero;

			public CreateCriteria(Guid empresaId, Guid ordemServicoId, Guid ordemServicoItemId, string civNumero, Guid inspecaoId)
			{
				EmpresaId = empresaId;
				OrdemServicoId = ordemServicoId;
				OrdemServicoItemId = ordemServicoItemId;
				CivNumero = civNumero;
				InspecaoId = inspecaoId;
			}
		}

		/// <summary>
		/// Holds only the Id used by Get and by both delete paths.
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
