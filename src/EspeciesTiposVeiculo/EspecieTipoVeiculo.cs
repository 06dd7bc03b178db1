/*
 * Represents one vehicle-type species record that can be created, loaded, edited and deleted
 * through the CSLA data portal, with each database operation calling a stored procedure over its
 * own SqlConnection. The factory methods lead to DataPortal_Create or DataPortal_Fetch, or to
 * Save. CSLA then dispatches Save to insert, update or DeleteSelf according to whether the object
 * is new, dirty or deleted. Property setters mark changes through PropertyHasChanged, which
 * re-checks the rules registered in AddBusinessRules for that property. SqlExceptions from writes
 * always end in CheckDataBaseRules, which turns known constraint and raised errors into
 * DatabaseValidationException.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using OtimizaCsla;
using System.ComponentModel;
using Csla;
using Csla.Validation;
using Csla.Data;
using Csla.Core;
using SIVPP_Mensagens.ResourcesFile;
using Mensagens.ResourcesFile;

namespace SIVPP.Library.EspeciesTiposVeiculo
{
    [Serializable()]
    public class EspecieTipoVeiculo : PrincipalLibrary.Historicos.HistoricoBusinessBase<EspecieTipoVeiculo>
    {
        private Guid _id = Guid.NewGuid();
        private string _descricao = string.Empty;
        private Boolean _ativo;

        #region Propriedades

        /// <summary>
        /// Marked as the primary key for data binding, with no setter, because the key only comes
        /// from construction or FetchObject.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false), NotNotifyPropertyChange()]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        public string Descricao
        {
            get
            {
                return _descricao;
            }
            set
            {
                // Null becomes empty and the value is trimmed before the comparison, so assigning
                // " abc " when the field holds "abc" neither changes the field nor marks the
                // object dirty.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }

        public Boolean Ativo
        {
            get
            {
                return _ativo;
            }
            set
            {
                // The field and the dirty state change only on a real change of value.
                if (!_ativo.Equals(value))
                {
                    _ativo = value;
                    PropertyHasChanged("Ativo");
                }
            }
        }

        #region Children

        #endregion

        #endregion

        #region Busines Methods

        /// <summary>
        /// CSLA uses this value for object identity, so two instances with the same _id count as
        /// the same object.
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
            // Descricao must be non-empty and at most 255 characters; because the setter trims, a
            // value made only of spaces fails the required rule.
            ValidationRules.AddRule(CommonRules.StringRequired, "Descricao", "O campo 'Descrição' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 255));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #region Authorization Rules

        /// <summary>
        /// Each check asks the current CSLA principal for one role, one role per operation.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("EspecieTipoVeiculoViewGroup");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("EspecieTipoVeiculoAddGroup");
        }

        public static bool CanEditObject()
        {
            return Csla.ApplicationContext.User.IsInRole("EspecieTipoVeiculoEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("EspecieTipoVeiculoDeleteGroup");
        }

        #endregion

        #endregion

        #region Factory Methods

        /// <summary>
        /// Protected so that instances come only from New, Get or the data portal.
        /// </summary>
        protected EspecieTipoVeiculo()
        { /* Require use of factory methods */ }

        public static EspecieTipoVeiculo New()
        {
            // Going through the portal runs DataPortal_Create, so the new object has its rules
            // already checked.
            return Csla.DataPortal.Create<EspecieTipoVeiculo>();
        }

        public static EspecieTipoVeiculo Get(Guid id)
        {
            return DataPortal.Fetch<EspecieTipoVeiculo>(new Criteria(id));
        }

        /// <summary>
        /// Loads the record first, then marks it deleted, commits pending edits with ApplyEdit and
        /// saves, which reaches DataPortal_DeleteSelf; an unknown id fails in Get with
        /// RowNotFoundException before any delete runs.
        /// </summary>
        public static void Delete(Guid id)
        {
            EspecieTipoVeiculo obj = Get(id);
            obj.Delete();
            obj.ApplyEdit();
            obj.Save();
        }

        #region DataPortal

        /// <summary>
        /// RunLocal keeps creation on the calling side with no database access; checking the rules
        /// here leaves a new object invalid until Descricao is filled, since the required rule
        /// fails on the empty string.
        /// </summary>
        [RunLocal()]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                // A failure to open is wrapped in DatabaseConnectionException together with the
                // connection; the using block closes the connection whether the fetch succeeds or
                // throws.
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
                cm.CommandText = "SIVPP_EspeciesTiposVeiculo_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                // Only the first row is read, and the rules are checked after loading so that
                // broken rules reflect the stored values; for example, a stored description longer
                // than 255 characters leaves the fetched object invalid.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // An empty result means no record with this Id; any read or conversion error on the
            // columns is rethrown as DataReaderException.
            if (!dr.Read()) throw new RowNotFoundException();
            try
            {
                _id = dr.GetGuid("Id");
                _descricao = dr.GetString("Descricao");
                _ativo = dr.GetBoolean("Ativo");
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

                // The object row and then the children are written on the same open connection;
                // UpdateChildren has an empty body.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_EspeciesTiposVeiculo_Add";
                AddInsertParameters(cm);

                // CheckDataBaseRules throws on every path, so a failed insert never returns
                // normally.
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
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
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

                // The stored procedure is skipped when nothing changed, but UpdateChildren still
                // runs.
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
                cm.CommandText = "SIVPP_EspeciesTiposVeiculo_Update";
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
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Save on an object marked deleted lands here; it builds a Criteria from the object's own
        /// key, so the static Delete and an edited instance share ExecuteDelete.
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
                cm.CommandText = "SIVPP_EspeciesTiposVeiculo_Delete";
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

        /// <summary>
        /// Callers must keep the returned instance, because the CSLA data portal can return a
        /// different object than the one that was saved.
        /// </summary>
        public override EspecieTipoVeiculo Save()
        {
            return base.Save();
        }

        /// <summary>
        /// A message naming the description index becomes a localized message formatted with the
        /// current _descricao, as on a duplicate description. Error 50000, the number SQL Server
        /// gives to RAISERROR with a message text, passes its message on as a validation failure.
        /// Any other SqlException is rethrown.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("IX_SIVPP_EspeciesTiposVeiculo_Descricao"))
            {
                throw new DatabaseValidationException(String.Format(MensagemRestricao.IX_SIVPP_EspeciesTiposVeiculo_Descricao, _descricao));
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

        #region Nested Class Criteria

        /// <summary>
        /// Serializable so it can travel through the data portal; it carries the key used by fetch
        /// and delete.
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

        #endregion
    }
}
