using System;

using System.Text;
using Csla;
using Csla.Validation;
using Csla.Data;
using System.ComponentModel;
using SIVPP_Mensagens;

#if(!SILVERLIGHT)
using System.Data.SqlClient;
using System.Data;
using OtimizaCsla;
#endif

namespace SIVPP.Library.EvidenciasNaoConformidades
{
    /// <summary>
    /// This is a generated <see cref="NaoConformidadeEvidencia"/> business object.
    /// This class is a root object.
    /// </summary>
    /// <remarks>
    /// This class has no child classes.<br/>
    /// </remarks>
    [Serializable()]
    public class NaoConformidadeEvidencia : PrincipalLibrary.Historicos.HistoricoBusinessBase<NaoConformidadeEvidencia>
    {
        #region Business Properties

        private Guid _id = Guid.NewGuid();
        [System.ComponentModel.DataObjectField(true, false)]
        [NotNotifyPropertyChange]
        public Guid Id
        {
            get { return _id; }
        }

        private string _norma = string.Empty;
		public string Norma
		{
			get
			{
				return _norma;
			}
			set
			{
			    if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_norma.Equals(value))
				{
					_norma = value;
					PropertyHasChanged("Norma");
				}
			}
		}

		private string _item = string.Empty;
		public string Item
		{
			get
			{
				return _item;
			}
			set
			{
			    if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_item.Equals(value))
				{
					_item = value;
					PropertyHasChanged("Item");
				}
			}
		}

		private string _evidencia = string.Empty;
		public string Evidencia
		{
			get
			{
				return _evidencia;
			}
			set
			{
			    if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_evidencia.Equals(value))
				{
					_evidencia = value.ToUpper();
					PropertyHasChanged("Evidencia");
				}
			}
		}
        #endregion

        #region Factory Methods

        /// <summary>
        /// Retorna uma instância do tipo <see cref="NaoConformidadeEvidencia"/>.
        /// </summary>
        public static NaoConformidadeEvidencia New(string norma, string item)
        {
            return DataPortal.Create<NaoConformidadeEvidencia>(new
                CreateCriteria(norma, item));
        }


        // called to get an existing object
        public static NaoConformidadeEvidencia Get(Guid id)
        {
            return DataPortal.Fetch<NaoConformidadeEvidencia>(new Criteria(id));
        }

        // called to delete an existing object
        public static void Delete(Guid id)
        {
            var obj = NaoConformidadeEvidencia.Get(id);
            obj.Delete();
            obj.ApplyEdit();
            obj.Save();
        }

        #endregion

        #region Business Methods

        /// <summary>
        /// The primary key value. Used mostly as a hint as to whether
        /// the object has been persisted to the database.
        /// </summary>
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
            // Add validation rules for properties
            ValidationRules.AddRule(CommonRules.StringRequired, "Norma");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Norma", 10));

            // Add validation rules for properties
            ValidationRules.AddRule(CommonRules.StringRequired, "Item");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Item", 20));

            // Add validation rules for properties
            ValidationRules.AddRule(CommonRules.StringRequired, "Evidencia", "O campo 'Evidência' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Evidencia", 255));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Authorization Rules

        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("NaoConformidadeEvidenciaViewGroup");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("NaoConformidadeEvidenciaAddGroup");
        }

        public static bool CanEditObject()
        {
            return ApplicationContext.User.IsInRole("NaoConformidadeEvidenciaEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("NaoConformidadeEvidenciaDeleteGroup");
        }

        #endregion
        #endregion

        #region Constructor

        /// <summary>
        /// Initialize the object with default values and rules.
        /// </summary>
        protected NaoConformidadeEvidencia()
        { /* require use of factory method */ }

        #endregion

        #region Data Access portal

        /// <summary>
        /// Creates a new object.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria createCriteria)
        {
            _norma = createCriteria.Norma;
            _item = createCriteria.Item;

            ApplyEdit();
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Loads an object from the database.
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_NaoConformidadesEvidencias_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // load current object
            if (!dr.Read()) throw new RowNotFoundException();

            try
            {
                #region Load data values
				    
                    _id = dr.GetGuid("Id");
					_norma = dr.GetString("Norma");
					_item = dr.GetString("Item");
					_evidencia = dr.GetString("Evidencia");
                #endregion

            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        [Serializable]
        protected class CreateCriteria
        {
            public string Norma;
            public string Item;

            public CreateCriteria(string norma, string item)
            {
                Norma = norma;
                Item = item;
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

        private void FetchChildren(SafeDataReader dr)
        {
            
        }

        #endregion

        #region DataPortal Insert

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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                

                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_NaoConformidadesEvidencias_Add";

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

        private void CheckDataBaseRules(SqlException ex)
        {
            #region SQL DataBase Validations

            if (ex.Message.Contains("IX_SIVPP_NaoConformidadesEvidencias_Evidencia"))
                throw new Csla.DatabaseValidationException(
                    string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_NaoConformidadesEvidencias_Evidencia,
                        _evidencia, _item));

            if (ex.Number == 50000)
            {
                throw new Csla.DatabaseValidationException(ex.Message);
            }
            throw ex;

            #endregion
        }

        private void AddInsertParameters(SqlCommand cm)
        {

            cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@Norma", _norma);
			cm.Parameters.AddWithValue("@Item", _item);
			cm.Parameters.AddWithValue("@Evidencia", _evidencia);
        }

		#endregion

		#region DataPortal Update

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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                

                if (IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                
                UpdateChildren(cn);
            }
        }
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_NaoConformidadesEvidencias_Update";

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
			cm.Parameters.AddWithValue("@Norma", _norma);
			cm.Parameters.AddWithValue("@Item", _item);
			cm.Parameters.AddWithValue("@Evidencia", _evidencia);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }
        #endregion

		#region DataPortal DeleteSelf
        
#pragma warning disable 612
        protected override void DataPortal_DeleteSelf()
#pragma warning restore 612
        {
            DataPortal_Delete(new Criteria(_id));
        }

        #endregion

        #region DataPortal Delete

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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                

                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete
            (SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_NaoConformidadesEvidencias_Delete";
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

        #region Save override

	    /// <summary>
		/// Saves the object to the database.
		/// </summary>
        public override NaoConformidadeEvidencia Save()
        {
            return base.Save();
        }

	    #endregion
    }
}
