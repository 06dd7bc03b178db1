using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Talberia;
using Csla.Validation;
using TalberiaCsla;
using SIVPP.Library.Controle;
using SIVPP.Library.Controle.ControleCIPP;

namespace SIVPP.Library.CIPP
{
	[Serializable]
	public class CIPPSegundaVia : PrincipalLibrary.Historicos.HistoricoBusinessBase<CIPPSegundaVia>
	{
		#region  Business Methods

		private bool _segundaViaLacre;

		/// <summary>
		/// Gets the SIVPP_CIPPSegundasViasId value.
		/// </summary>
		[System.ComponentModel.DataObjectField(true, false)]
		[NotNotifyPropertyChange]
		public Guid Id
		{
			get { return _id; }
		}

		/// <summary>
		/// Gets and sets the Principal_EmpresasId value.
		/// </summary>
		[NotNotifyPropertyChange]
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

		/// <summary>
		/// Gets the SIVPP_InspecaoId value.
		/// </summary>
		[NotNotifyPropertyChange]
		public Guid SIVPP_InspecaoId
		{
			get { return _sIVPP_InspecaoId; }
		}

		/// <summary>
		/// Gets and sets the SIVPP_OrdensServicoItensId value.
		/// </summary>
		[NotNotifyPropertyChange]
		public Guid SIVPP_OrdensServicoItensId
		{
			get { return _sivpp_OrdensServicoItensId; }
			set
			{
				if (!_sivpp_OrdensServicoItensId.Equals(value))
				{
					_sivpp_OrdensServicoItensId = value;
					PropertyHasChanged("SIVPP_OrdensServicoItensId");
				}
			}
		}

		/// <summary>
		/// Gets and sets the SIVPP_UsuariosId value.
		/// </summary>
		[NotNotifyPropertyChange]
		public Guid SIVPP_UsuariosId
		{
			get { return _sivpp_UsuariosId; }
			set
			{
				if (!_sivpp_UsuariosId.Equals(value))
				{
					_sivpp_UsuariosId = value;
					PropertyHasChanged("SIVPP_UsuariosId");
				}
			}
		}

		/// <summary>
		/// Gets and sets the CIPPNumeroAntigo value.
		/// </summary>
		public string CIPPNumeroAntigo
		{
			get { return _cippnumeroAntigo; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_cippnumeroAntigo.Equals(value))
				{
					_cippnumeroAntigo = value;
					PropertyHasChanged("CIPPNumeroAntigo");
				}
			}
		}

		/// <summary>
		/// Gets and sets the CIPPNovoNumero value.
		/// </summary>
		public string CIPPNovoNumero
		{
			get 
			{
                if (!string.IsNullOrEmpty(_cippnovoNumero))
                    return CIPPNovoNumeroPrefixo + CIPPNovoNumeroInt.PadLeft(6, '0');
                
                return _cippnovoNumero; 
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_cippnovoNumero.Equals(value))
				{
					_cippnovoNumero = value;
					PropertyHasChanged("SegundaViaLacre");
					PropertyHasChanged("CIPPNovoNumero");
					PropertyHasChanged("MotivoReemissao");
				}
			}
		}

		/// <summary>
		/// Gets and sets the MotivoReemissao value.
		/// </summary>
		public string MotivoReemissao
		{
			get { return _motivoReemissao; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_motivoReemissao.Equals(value))
				{
					_motivoReemissao = value;
					PropertyHasChanged("SegundaViaLacre");
					PropertyHasChanged("CIPPNovoNumero");
					PropertyHasChanged("MotivoReemissao");
				}
			}
		}

		/// <summary>
		/// Gets and sets the DataAlteracao value.
		/// </summary>
        public DateTime DataAlteracao
		{
			get { return _dataAlteracao.Date; }
			set
			{
				if (!_dataAlteracao.Date.Equals(value))
				{
					_dataAlteracao = new SmartDate(value);
					PropertyHasChanged("DataAlteracao");
				}
			}
		}

		/// <summary>
		/// Gets and sets the DataAlteracao value.
		/// </summary>
		public string DataAlteracaoString
		{
			get { return _dataAlteracao.Text; }
			set
			{
				if (value == null) value = string.Empty;
				if (!_dataAlteracao.Equals(value))
				{
					_dataAlteracao.Text = value;
					PropertyHasChanged("DataAlteracaoString");
				}
			}
		}

		public bool SegundaViaLacre
		{
			get { return _segundaViaLacre; }
			set
			{
				if (!_segundaViaLacre.Equals(value))
				{
					_segundaViaLacre = value;
					PropertyHasChanged("SegundaViaLacre");
					PropertyHasChanged("CIPPNovoNumero");
					PropertyHasChanged("MotivoReemissao");
				}
			} 
		}

		public string CIPPNovoNumeroPrefixo
        {
            get
            {
                return ControleCIPPInclusaoSequencia.EncontrarPrefixoNumeroCipp(_cippnovoNumero.ToCharArray());
            }
	    }

		public string CIPPNovoNumeroInt
        {
            get
            {
                return _cippnovoNumero.Remove(_cippnovoNumero.IndexOf(CIPPNovoNumeroPrefixo), CIPPNovoNumeroPrefixo.Length);
            }
	    }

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

		protected override void AddBusinessRules()
		{
            AddCommonRules();
            AddCustomRules();
        }

		protected override void AddInstanceBusinessRules()
		{
			base.AddInstanceBusinessRules();
			ValidationRules.AddInstanceRule(SegundaViaLacreRule, "SegundaViaLacre");
			ValidationRules.AddInstanceRule(CIPPNomeNumeroRule, "CIPPNovoNumero");
			ValidationRules.AddInstanceRule(MotivoReemissaoRule, "MotivoReemissao");
		}

        private bool SegundaViaLacreRule(object target, RuleArgs e)
		{
			return true;
		}

		private bool CIPPNomeNumeroRule(object target, RuleArgs e)
		{
			if (_segundaViaLacre)
			{
				_cippnovoNumero = string.Empty;
				_motivoReemissao = string.Empty;
				return true;
			}

			if (string.IsNullOrEmpty(_cippnovoNumero))
			{
				e.Description = string.Format("O campo '{0}' é obrigatório", "Novo Número CIPP");
				return false;
			}

			if (_cippnovoNumero.Length > 10)
			{
				e.Description = string.Format("O campo '{0}' não pode ser maior de {1} caracteres", "Novo Número CIPP", 10);
				return false;
			}
			
			return true;
		}

		private bool MotivoReemissaoRule(object target, RuleArgs e)
		{
			if (_segundaViaLacre)
			{
				_cippnovoNumero = string.Empty;
				_motivoReemissao = string.Empty;
				return true;
			}

			if (string.IsNullOrEmpty(_motivoReemissao))
			{
				e.Description = string.Format("O campo '{0}' é obrigatório", "Motivo Reemissão");
				return false;
			}
			return true;
		}
        #endregion

        #region Authorization Rules

        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("CIPPSegundaViaViewGroup");
        }

		public static bool CanAddObject()
		{
            return ApplicationContext.User.IsInRole("CIPPSegundaViaAddGroup");
		}

		public static bool CanEditObject()
		{
            return ApplicationContext.User.IsInRole("CIPPSegundaViaEditGroup");
		}

		public static bool CanDeleteObject()
		{
            return ApplicationContext.User.IsInRole("CIPPSegundaViaDeleteGroup");
		}

        public static bool CanExecuteObject()
        {
            return ApplicationContext.User.IsInRole("CIPPSegundaViaExecuteGroup");
        }
        #endregion

        #endregion

        #region Factory Methods

        private Guid _id = Guid.NewGuid();
		private Guid _principal_EmpresasId = Guid.Empty;
		private Guid _sIVPP_InspecaoId = Guid.Empty;
		private Guid _sivpp_OrdensServicoItensId = Guid.Empty;
		private Guid _sivpp_UsuariosId = Guid.Empty;
		private string _cippnumeroAntigo = string.Empty;
		private string _cippnovoNumero = string.Empty;
        private string _motivoReemissao = string.Empty;
		private SmartDate _dataAlteracao = new SmartDate(InternalDateTime.Now);

		/// <summary>
		/// Creates a new CIPPSegundaVia.
		/// </summary>
		protected CIPPSegundaVia() 
		{
		}


		/// <summary>
		/// Creates a new CIPPSegundaVia.
		/// </summary>
		/// <returns>A reference to the newly created CIPPSegundaVia.</returns>
		public static CIPPSegundaVia New(Guid empresaId, Guid inspecaoId, Guid ordemServicoItemId, Guid usuarioId)
		{
			return DataPortal.Create<CIPPSegundaVia>(new CreateCriteria(empresaId, inspecaoId, ordemServicoItemId, usuarioId));
		}

		/// <summary>
		/// Gets a CIPPSegundaVia from the database.
		/// </summary>
		/// <returns>A reference to the fetched CIPPSegundaVia.</returns>
		public static CIPPSegundaVia Get(Guid id)
		{
			return DataPortal.Fetch<CIPPSegundaVia>(new Criteria(id));
		}

		/// <summary>
		/// Deletes a CIPPSegundaVia from the database.
		/// </summary>
		public static void Delete(Guid id)
		{
			DataPortal.Delete(new Criteria(id));
		}

		#endregion

		#region Data Access

		[Serializable]
		protected class CreateCriteria
		{
			public Guid EmpresaId;
			public Guid OrdemServicoItemId;
			public Guid UsuarioId;
			public Guid InspecaoId;

			public CreateCriteria(Guid empresaId, Guid inspecaoId, Guid ordemServicoItemId, Guid usuarioId)
			{
				EmpresaId = empresaId;
				OrdemServicoItemId = ordemServicoItemId;
				UsuarioId = usuarioId;
				InspecaoId = inspecaoId;
			}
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

		/// <summary>
		/// Called when a new CIPPSegundaVia object is being created.  
		/// Loads default values from the database, and other instance 
		/// initialization tasks.
		/// </summary>
		[RunLocal]
		protected void DataPortal_Create(CreateCriteria criteria)
		{
			_principal_EmpresasId = criteria.EmpresaId;
			_sivpp_OrdensServicoItensId = criteria.OrdemServicoItemId;
			_sivpp_UsuariosId = criteria.UsuarioId;
			_sIVPP_InspecaoId = criteria.InspecaoId;

			ApplyEdit();
			ValidationRules.CheckRules();
		}

		/// <summary>
		/// Loads a CIPPSegundaVia object from the database, based on the given criteria.
		/// </summary>
		/// <param name="criteria">The Id of the CIPPSegundaVia to fetch.</param>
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
		/// Loads a CIPPSegundaVia object from the database, based on the given criteria.
		/// </summary>
		/// <param name="cn">The open connection to be used.</param>
		/// <param name="criteria">The Id of the CIPPSegundaVia to fetch.</param>
		private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;

				cm.CommandText = "SIVPP_CIPPSegundasVias_Get";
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
		/// Loads a CIPPSegundaVia object from the given SafeDataReader.
		/// </summary>
		/// <param name="dr">The SafeDataReader to use.</param>
		private void FetchObject(SafeDataReader dr)
		{
			// Value properties
			if (!dr.Read())
				throw new RowNotFoundException();
			
			try
			{
				_id = dr.GetGuid("Id");
				_principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
				_sIVPP_InspecaoId = dr.GetGuid("SIVPP_InspecaoId");
				_sivpp_OrdensServicoItensId = dr.GetGuid("SIVPP_OrdensServicoItensId");
				_sivpp_UsuariosId = dr.GetGuid("SIVPP_UsuariosId");
				_cippnumeroAntigo = dr.GetString("CIPPNumeroAntigo");
				_cippnovoNumero = dr.GetString("CIPPNovoNumero");
				_motivoReemissao = dr.GetString("MotivoReemissao");
				_dataAlteracao = dr.GetSmartDate("DataAlteracao", _dataAlteracao.EmptyIsMin, DateTimeKind.Local);
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

		/// <summary>
		/// Loads a CIPPSegundaVia object children from the given SafeDataReader.
		/// </summary>
		/// <param name="dr">The SafeDataReader to use.</param>
		private void FetchChildren(SafeDataReader dr)
		{
		}

		/// <summary>
		/// Inserts a new CIPPSegundaVia object in the database.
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
		/// Inserts a new CIPPSegundaVia object in the database.
		/// </summary>
		/// <param name="cn">The open connection to be used.</param>
		private void ExecuteInsert(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_CIPPSegundasVias_Add";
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
			cm.Parameters.AddWithValue("@SIVPP_InspecaoId", _sIVPP_InspecaoId);
			cm.Parameters.AddWithValue("@SIVPP_OrdensServicoItensId", _sivpp_OrdensServicoItensId);
			cm.Parameters.AddWithValue("@SIVPP_UsuariosId", _sivpp_UsuariosId);
			cm.Parameters.AddWithValue("@CIPPNumeroAntigo", _cippnumeroAntigo);
            cm.Parameters.AddWithValue("@CIPPNovoNumero", CIPPNovoNumero);
            cm.Parameters.AddWithValue("@MotivoReemissao", _motivoReemissao);
			cm.Parameters.AddWithValue("@DataAlteracao", _dataAlteracao.DBValue);
		}

		/// <summary>
		/// Updates in the database all changes made to the CIPPSegundaVia object.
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

				if (IsDirty)
				{
					ExecuteUpdate(cn);
				}
				UpdateChildren(cn);
			}
		}

		/// <summary>
		/// Updates in the database all changes made to the CIPPSegundaVia object.
		/// </summary>
		/// <param name="cn">The open connection to be used.</param>
		private void ExecuteUpdate(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_CIPPSegundasVias_Update";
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
			cm.Parameters.AddWithValue("@SIVPP_InspecaoId", _sIVPP_InspecaoId);
			cm.Parameters.AddWithValue("@SIVPP_OrdensServicoItensId", _sivpp_OrdensServicoItensId);
			cm.Parameters.AddWithValue("@SIVPP_UsuariosId", _sivpp_UsuariosId);
			cm.Parameters.AddWithValue("@CIPPNumeroAntigo", _cippnumeroAntigo);
            cm.Parameters.AddWithValue("@CIPPNovoNumero", CIPPNovoNumero);
            cm.Parameters.AddWithValue("@MotivoReemissao", _motivoReemissao);
			cm.Parameters.AddWithValue("@DataAlteracao", _dataAlteracao.DBValue);
		}

		private void UpdateChildren(SqlConnection cn)
		{
		}

		/// <summary>
		/// Self deletes the CIPPSegundaVia object from database.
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

		/// <summary>
		/// Self deletes the CIPPSegundaVia object from database.
		/// </summary>
		/// <param name="cn">The open connection to be used.</param>
		/// <param name="criteria">The Criteria of the CIPPSegundaVia to delete.</param>
		private void ExecuteDelete(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_CIPPSegundasVias_Delete";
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

		public override CIPPSegundaVia Save()
		{
            return base.Save();
		}

		private void CheckDataBaseRules(SqlException ex)
		{
			if (ex.Message.Contains("PK_SIVPP_CIPPSegundasVias"))
				throw new DatabaseValidationException(string.Format("A chave primária '{0}' já existe no sistema.", _id.ToString()));
			else if (ex.Number == 50000)
				throw new DatabaseValidationException(ex.Message);
			else
				throw ex;
		}
		#endregion
	}
}
