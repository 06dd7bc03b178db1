/*
 * Loads, validates, inserts, updates and deletes one record through CSLA's data portal and SQL
 * Server stored procedures. The record has an integer Id, a description and an active flag. The
 * static factories call DataPortal, which runs the matching DataPortal_ method. Each of those
 * methods opens its own connection, rethrows an open failure as DatabaseConnectionException, and
 * passes the connection to an Execute step. Insert reads the new Id from an output parameter, and
 * SqlExceptions from insert, update and delete go through CheckDataBaseRules. Rules are checked on
 * create and after each fetch, so broken rules reflect the data the object holds.
 */
using System;
using System.Text;

using Csla;
using Csla.Data;
using Csla.Validation;
using System.Data.SqlClient;
using System.Data;
using System.Transactions;

namespace SIVPP.Library.MarcaModelo
{
    /// <summary>
    /// Serializable so the data portal can move the object and its field state between client and
    /// server.
    /// </summary>
    [Serializable()]
    public class MarcaModelo : BusinessBase<MarcaModelo>
    {
        #region Variáveis
        int _id = default(int);
        /// <summary>
        /// Starts empty and the setter never stores null, so the setter can call Equals on it
        /// directly.
        /// </summary>
        string _descricao = string.Empty;
        bool _ativo = default(bool);
        #endregion

        #region Propriedades
        /// <summary>
        /// Getter only: just FetchObject and ExecuteInsert write _id, so callers cannot change the
        /// key that update and delete send.
        /// </summary>
        [TalberiaCsla.NotNotifyPropertyChange()]
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get
            {
                return _id;
            }
        }
        /// <summary>
        /// The setter normalizes before comparing: null becomes empty and whitespace is trimmed.
        /// Setting " ABC " on an object holding "ABC" therefore changes nothing and does not mark
        /// it dirty.
        /// </summary>
        public string Descricao
        {
            get
            {
                return _descricao;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }
        /// <summary>
        /// PropertyHasChanged runs only on a real change, so reassigning the same flag leaves the
        /// object clean.
        /// </summary>
        public bool Ativo
        {
            get
            {
                return _ativo;
            }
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

        #region Métodos

        /// <summary>
        /// Identity value handed to CSLA; every unsaved object returns 0 here until the insert
        /// assigns its Id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Add custom validation rules to the rule engine.
        /// </summary>
        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Add common validation rules to the rule engine.
        /// </summary>
        private void AddCommonRules()
        {
            // The setter trims first, so a description of only spaces also breaks this rule.
            ValidationRules.AddRule(CommonRules.StringRequired, "Descricao", "O campo 'Descrição' é obrigatório");
            // The 72-character limit is measured after trimming, so "  " plus 72 letters passes.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Descricao", 72));
        }

        /// <summary>
        /// Registers the common and the custom validation rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Common rules are registered before the custom ones.
            AddCommonRules();
            AddCustomRules();
        }

        #region Authorization Rules

        /// <summary>
        /// Each of these four methods reports whether the principal in Csla.ApplicationContext.User
        /// belongs to one named role.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("MarcaModeloViewGroup");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("MarcaModeloAddGroup");
        }

        public static bool CanEditObject()
        {
            return Csla.ApplicationContext.User.IsInRole("MarcaModeloEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("MarcaModeloDeleteGroup");
        }

        #endregion

        #endregion

        #region Construtores

        /// <summary>
        /// Protected, so instances come from the factory methods through the data portal rather
        /// than from callers using new.
        /// </summary>
        protected MarcaModelo() { }

        #endregion

        #region Data Access

        #region Criteria

        /// <summary>
        /// Carries the key to DataPortal_Fetch and DataPortal_Delete; it is Serializable because
        /// the portal may send it to another process.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public int Id;

            public Criteria(int id)
            {
                Id = id;
            }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// DataPortal_Create runs locally and only checks rules, so the new object has Id 0 and
        /// stays invalid until Descricao is set.
        /// </summary>
        public static MarcaModelo New()
        {
            return DataPortal.Create<MarcaModelo>();
        }

        public static MarcaModelo Get(int id)
        {
            // Routed to DataPortal_Fetch, which fails with RowNotFoundException, raised through
            // the data portal, when no row has this id.
            return DataPortal.Fetch<MarcaModelo>(new Criteria(id));
        }

        public static void Delete(int id)
        {
            // Fetching first means a missing id fails before any delete runs. Delete() then marks
            // the object deleted, so Save() routes to DataPortal_DeleteSelf.
            MarcaModelo objeto = MarcaModelo.Get(id);
            objeto.Delete();
            objeto.ApplyEdit();
            objeto.Save();
        }

        #endregion

        #region DataPortal

        #region Create

        /// <summary>
        /// RunLocal keeps creation on the calling side with no database call; CheckRules flags the
        /// empty Descricao right away.
        /// </summary>
        [RunLocal()]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        #endregion

        #region Fetch

        private void DataPortal_Fetch(Criteria criteria)
        {
            // The connection lives only for this fetch and is disposed by the using block even
            // when reading throws.
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Keeps the connection and the original error together in one exception type
                    // that callers can catch.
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
                cm.CommandText = "SIVPP_MarcasModelos_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Order matters: fields are loaded first, then rules are checked against the
                    // loaded values, then children are read from the same reader.
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Reads only the first row; if there is none, RowNotFoundException is thrown before any
        /// field changes.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // Carregando os valores
            if (!dr.Read())
                throw new RowNotFoundException();

            // enforce taking critical data from the resultset
            try
            {
                // A missing column or type mismatch becomes DataReaderException, and fields
                // assigned before the failing one keep their new values.
                _id = dr.GetInt32("Id");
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

                // UpdateChildren runs once the parent row exists and _id already holds its new
                // value.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_MarcasModelos_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on every path, so the line after the catch runs
                    // only when the insert succeeded.
                    CheckDataBaseRules(ex);
                }
                // Reads the Id the procedure wrote to the output parameter; a row created as 57
                // sets _id to 57.
                _id = (int)cm.Parameters["@NewId"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            // Output parameter declared without a value; the procedure fills it with the new Id.
            cm.Parameters.Add("@NewId", SqlDbType.Int);
            cm.Parameters.AddWithValue("@Ativo", _ativo);

            // Parameters of a stored procedure command are matched by name, so the Add order does
            // not matter.
            cm.Parameters["@NewId"].Direction = System.Data.ParameterDirection.Output;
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

                // A clean object skips the update procedure but still reaches UpdateChildren.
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
                cm.CommandText = "SIVPP_MarcasModelos_Update";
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
            // @Id picks the row to change; @Descricao and @Ativo carry the new values.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
        }

        #endregion

        #region Update Children

        private void UpdateChildren(SqlConnection cn)
        {
        }
        #endregion

        #region Delete

        protected override void DataPortal_DeleteSelf()
        {
            // Reuses the criteria path with this object's _id, so a marked-deleted save and a
            // delete by key run the same procedure.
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
                cm.CommandText = "SIVPP_MarcasModelos_Delete";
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

        /// <summary>
        /// Only forwards to base.Save, which chooses insert, update or delete from the object's
        /// state and returns the object produced by the data portal.
        /// </summary>
        public override MarcaModelo Save()
        {
            return base.Save();
        }

        #endregion

        #region CheckBanco

        private void CheckDataBaseRules(SqlException ex)
        {
            // A message naming this index becomes a DatabaseValidationException built from the
            // resource text, with the current Descricao as argument {0}.
            if (ex.Message.Contains("IX_TabelaMarcasModelosVersoes"))
            {
                throw new Csla.DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_TabelaMarcasModelosVersoes, this._descricao));
            }
            else if (ex.Number == 50000)
            {
                // SQL Server uses number 50000 for RAISERROR messages given as text, so the
                // procedure's own message is passed on as a validation error.
                throw new Csla.DatabaseValidationException(ex.Message);
            }
            else
            {
                // Any other SqlException goes back to the caller unchanged in type.
                throw ex;
            }
        }
        #endregion

        #endregion

        #endregion
    }
}
