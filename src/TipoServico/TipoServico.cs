using System;
using System.Data.SqlClient;

using Csla;
using Csla.Data;
using Csla.Validation;

using SIVPP.Library.Listas;

namespace SIVPP.Library.TipoServico
{
    /// <summary>
    /// TipoServico (editable business object).<br/>
    /// This is a generated base class of <see cref="TipoServico"/> business object.
    /// </summary>
    [Serializable]
    public class TipoServico : BusinessBase<TipoServico>
    {
        #region Business Properties

        private int _id;
        private string _descricao = string.Empty;
        /// <summary>
        /// New service types start active.
        /// </summary>
        private bool _situacao = true;

        /// <summary>
        /// Interno único.
        /// </summary>
        /// <value>Gets the id.</value>
        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Descricao.
        /// </summary>
        /// <value>Gets or sets the Descricao.</value>
        public string Descricao
        {
            get
            {
                return _descricao;
            }
            set
            {
                // Null is stored as an empty string, so the required rule reports the field
                // instead of Equals throwing later.
                if (value == null) value = string.Empty;
                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }

        /// <summary>
        /// Situacao.
        /// </summary>
        /// <value>Gets or sets the Situacao.</value>
        public bool Situacao
        {
            get
            {
                return _situacao;
            }
            set
            {
                if (!_situacao.Equals(value))
                {
                    _situacao = value;
                    PropertyHasChanged("Situacao");
                }
            }
        }

        #endregion

        #region Business Methods

        /// <summary>
        /// Row version read on fetch and renewed on every save; it is sent back on update so the
        /// procedure can detect a row changed by someone else.
        /// </summary>
        private byte[] _registroVersao;

        /// <summary>
        /// Gets the Registro Versao.
        /// </summary>
        /// <value>Registro Versao.</value>
        public byte[] RegistroVersao
        {
            get { return _registroVersao; }
        }

        /// <summary>
        /// Returns the key value of the object.
        /// </summary>
        /// <value>The Id value.</value>
        /// <returns>Interno único.</returns>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Validation Rules

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Descricao", "O campo Nome é obrigatório");
            // The 72-character cap is assumed to match the Descricao column size.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 72));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Authorization Rules

        /// <summary>
        /// Can the get object.
        /// </summary>
        /// <returns></returns>
        public static bool CanGetObject()
        {
            if (ApplicationContext.User.IsInRole("TipoServicoViewGroup"))
                return true;

            return false;
        }

        /// <summary>
        /// Can the add object.
        /// </summary>
        /// <returns></returns>
        public static bool CanAddObject()
        {
            if (ApplicationContext.User.IsInRole("TipoServicoAddGroup"))
                return true;

            return false;
        }

        /// <summary>
        /// Can the edit object.
        /// </summary>
        /// <returns></returns>
        public static bool CanEditObject()
        {
            if (ApplicationContext.User.IsInRole("TipoServicoEditGroup"))
                return true;

            return false;
        }

        /// <summary>
        /// Can the delete object.
        /// </summary>
        /// <returns></returns>
        public static bool CanDeleteObject()
        {
            if (ApplicationContext.User.IsInRole("TipoServicoDeleteGroup"))
                return true;

            return false;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Prevents a default instance of the <see cref="TipoServico"/> class from being created.
        /// </summary>
        protected TipoServico() { /* Require use of factory methods */ }

        /// <summary>
        /// Factory method. Creates a new <see cref="TipoServico"/> object and returns the new object.
        /// </summary>
        /// <returns>A reference to the created <see cref="TipoServico"/> object.</returns>
        public static TipoServico New()
        {
            // Goes through the data portal so DataPortal_Create runs and validation state is set
            // before the object is returned.
            return DataPortal.Create<TipoServico>();
        }

        /// <summary>
        /// Factory method. Loads a <see cref="TipoServico"/> object from the database.
        /// </summary>
        /// <param name="id">The Id.</param>
        /// <returns>A reference to the fetched <see cref="TipoServico"/> object.</returns>
        public static TipoServico Get(int id)
        {
            return DataPortal.Fetch<TipoServico>(new Criteria(id));
        }

        /// <summary>
        /// Factory method. Deletes a <see cref="TipoServico"/> object, based on given parameters.
        /// </summary>
        /// <param name="id">The Id of the TipoServico to delete.</param>
        public static void Delete(int id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Criteria for the <see cref="TipoServico"/> object.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            public int Id;

            public Criteria(int id)
            {
                Id = id;
            }
        }

        /// <summary>
        /// Loads default values for the <see cref="TipoServico"/> object properties.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            // Checks rules up front so a blank new object already reports the required Descricao.
            base.ValidationRules.CheckRules();
        }

        /// <summary>
        /// Loads a <see cref="TipoServico"/> object from the database, based on given criteria.
        /// </summary>
        /// <param name="criteria">The Id.</param>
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
                    // Open failures are wrapped with the connection, so they are told apart from
                    // errors in the procedure call.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// Executes the fetch.
        /// </summary>
        /// <param name="cn">The cn.</param>
        /// <param name="criteria">The criteria.</param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "TipoServico_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // FetchObject throws RowNotFoundException when the procedure returns no row,
                    // so a missing Id never yields an empty object.
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                    return;
                }
            }
        }

        /// <summary>
        /// Loads a <see cref="TipoServico"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read; any further rows the procedure returns are ignored.
            if (!(dr.Read()))
                throw new RowNotFoundException();
            try
            {
                _id = dr.GetInt32("Id");
                _descricao = dr.GetString("Descricao");
                _situacao = dr.GetBoolean("Situacao");
                // Read with a direct cast, so a null RegistroVersao in the row throws and is
                // wrapped as DataReaderException.
                _registroVersao = (byte[])dr["RegistroVersao"];

            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Fetches the children.
        /// </summary>
        /// <param name="dr">The dr.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Inserts the new <see cref="TipoServico"/> object in the database.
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
        /// Executes the insert.
        /// </summary>
        /// <param name="cn">The cn.</param>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "TipoServico_Add";

                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so the output values below are only read
                    // after a successful call.
                    CheckDataBaseRules(ex);
                }
                
                // The database assigns the Id and the first row version; both come back in output
                // parameters.
                _id = (int)cm.Parameters["@NewId"].Value;
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        /// <summary>
        /// Adds the insert parameters.
        /// </summary>
        /// <param name="cm">The cm.</param>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@Situacao", _situacao);

            // The output parameters must be declared with their SQL types or ADO.NET cannot return
            // the values.
            cm.Parameters.Add("@NewId", System.Data.SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = System.Data.ParameterDirection.Output;

            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;

        }

        /// <summary>
        /// Updates in the database all changes made to the <see cref="TipoServico"/> object.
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
                // An unchanged object sends no update, so its row version is left as it was.
                if (IsDirty)
                    ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Executes the update.
        /// </summary>
        /// <param name="cn">The cn.</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "TipoServico_Update";

                AddUpdateParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }

                // The new row version replaces the old one so the next update from this object is
                // not taken as a conflict.
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;                
            }
        }

        /// <summary>
        /// Adds the update parameters.
        /// </summary>
        /// <param name="cm">The cm.</param>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@Situacao", _situacao);

            // The row version last read is sent so the procedure can refuse the update if the row
            // changed since then.
            cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);

            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
        }

        /// <summary>
        /// Updates the children.
        /// </summary>
        /// <param name="cn">The cn.</param>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Self deletes the <see cref="TipoServico"/> object from database.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Deletes by the current Id; for a never-saved object that Id is zero.
            this.DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Factory method. Deletes a <see cref="TipoServico"/> object, based on given parameters.
        /// </summary>
        /// <param name="criteria">The delete criteria.</param>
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
        /// Executes the delete.
        /// </summary>
        /// <param name="cn">The cn.</param>
        /// <param name="criteria">The criteria.</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "TipoServico_Delete";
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

        #region Save Overrides

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public override TipoServico Save()
        {
            return base.Save();
        }

        private void CheckDataBaseRules(System.Data.SqlClient.SqlException ex)
        {
            // Constraint errors are matched by name in the SQL Server message and turned into
            // readable messages that include the description.
            if (ex.Message.Contains("IX_TipoServico_Descricao"))
            {
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_TipoServico_Descricao, _descricao));
            }
            // The foreign key checks cover a delete refused because other records still use this
            // service type.
            if (ex.Message.Contains("FK_SIVPP_ContatosServicos_SIVPP_TiposServico"))
            {
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_ContatosServicos_SIVPP_TiposServico_Exclusao, _descricao));
            }
            if (ex.Message.Contains("FK_SIVPP_OrdensServicoItens_SIVPP_TiposServico"))
            {
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_OrdensServicoItens_SIVPP_TiposServico_Exclusao, _descricao));
            }
            if (ex.Message.Contains("FK_TipoServico_Servico"))
            {
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_TipoServico_Servico_Exclusao, _descricao));
            }

            // Trigger
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);

            // Any other database error is rethrown unchanged in type.
            throw ex;
        }

        #endregion
    }
}
