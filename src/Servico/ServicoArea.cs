/*
 * Editable CSLA business object for one row holding two Guid keys, ServicoId and AreaId, and an
 * integer Ordem, persisted through the SIVPP_ServicosAreas_* stored procedures. Instances come
 * from New, Get or GetChild. Save goes through the data portal to DataPortal_Insert,
 * DataPortal_Update or DataPortal_DeleteSelf, and each of these opens its own connection and calls
 * an Execute method. SQL errors with number 50000 become DatabaseValidationException. The Try
 * methods wrap the factories and Save so callers receive an OtimizaCoreSF.Mensagem instead of an
 * exception.
 */
#region Imports

using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCoreSF;
using OtimizaCsla;

#endregion

namespace SIVPP.Library.Servico
{
    [Serializable()]
    public class ServicoArea : BusinessBase<ServicoArea>
    {
        #region Business Methods

        /// <summary>
        /// Every new instance gets a fresh Guid at construction, so a new object already has its
        /// key before it is inserted. FetchObject overwrites it when loading.
        /// </summary>
        private System.Guid _id = System.Guid.NewGuid();
        private System.Guid _servicoId = System.Guid.Empty;
        private System.Guid _areaId = System.Guid.Empty;
        private int _ordem = 0;

        [DataObjectField(true, false)]
        public System.Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Indica a que serviço esta configuração se refere
        /// </summary>

        public System.Guid ServicoId
        {
            get
            {
                return _servicoId;
            }
            set
            {
                // Assigning the same value does nothing, so IsDirty and PropertyHasChanged fire
                // only on a real change; AreaId and Ordem follow the same rule.
                if (!_servicoId.Equals(value))
                {
                    _servicoId = value;
                    PropertyHasChanged("ServicoId");
                }
            }
        }

        /// <summary>
        /// Área ao qual esta configuração se refere
        /// </summary>

        public System.Guid AreaId
        {
            get
            {
                return _areaId;
            }
            set
            {
                if (!_areaId.Equals(value))
                {
                    _areaId = value;
                    PropertyHasChanged("AreaId");
                }
            }
        }

        /// <summary>
        /// Ordem a qual deve ser apresentado
        /// </summary>

        public int Ordem
        {
            get
            {
                return _ordem;
            }
            set
            {
                if (!_ordem.Equals(value))
                {
                    _ordem = value;
                    PropertyHasChanged("Ordem");
                }
            }
        }

        /// <summary>
        /// Returns the Guid key as the identity value CSLA uses for this object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        private void AddCustomRules()
        { }

        private void AddCommonRules()
        { }

        /// <summary>
        /// Both rule methods are empty, so this class registers no validation rules of its own.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// Each Can method checks a separate role name against the current CSLA user.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ServicoAreaGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ServicoAreaAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ServicoAreaUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ServicoAreaDelete");
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Protected, so instances are created through the factories, GetChild or a subclass.
        /// </summary>
        protected ServicoArea() { /* require use of factory methods */ }

        public static ServicoArea New()
        {
            return DataPortal.Create<ServicoArea>();
        }

        public static ServicoArea Get(System.Guid id)
        {
            return DataPortal.Fetch<ServicoArea>(new Criteria(id));
        }

        public static void Delete(System.Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        [Serializable()]
        protected class Criteria
        {
            public System.Guid Id;

            public Criteria(System.Guid id)
            {
                Id = id;
            }
        }

        #endregion

        #region Data Access

        /// <summary>
        /// RunLocal keeps creation on the calling machine, because it only runs the validation
        /// rules and needs no database.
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
                try
                {
                    cn.Open();
                }
                catch (System.Exception e)
                {
                    throw new Csla.DatabaseConnectionException(cn, e);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {

                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ServicosAreas_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData(dr) returns false, the fields keep their constructor values,
                    // including the fresh Guid Id, and only the rules are checked.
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
                // Any reader error is wrapped in DataReaderException. The rules are checked only
                // after all four fields are set.
                _id = dr.GetGuid("Id");
                _servicoId = dr.GetGuid("ServicoId");
                _areaId = dr.GetGuid("AreaId");
                _ordem = dr.GetInt32("Ordem");
            }
            catch (Exception e)
            {
                throw new DataReaderException(e);
            }
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        { }

        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }
                ExecuteInsert(cn);
                // The insert and the child step share one open connection; UpdateChildren has no
                // body in this class.
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {

                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ServicosAreas_Add";

                // The insert sends Id, ServicoId and AreaId, and the parameter names must match
                // those of the stored procedure.
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Every SqlException goes to CheckDataBaseRules, which always throws, so a
                    // failed insert always surfaces to the caller.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@AreaId", _areaId);
        }

        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }
                // An unchanged object skips the UPDATE call but still goes on to UpdateChildren.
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

                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ServicosAreas_Update";

                // The update sends all four fields, including Ordem.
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
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@AreaId", _areaId);
            cm.Parameters.AddWithValue("@Ordem", _ordem);
        }

        private void UpdateChildren(SqlConnection cn)
        { }

        protected override void DataPortal_DeleteSelf()
        {
            // Deleting through Save reuses the criteria path with this object's own Id.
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
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }
                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ServicosAreas_Delete";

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

        #region Child Data Access

        /// <summary>
        /// Builds a child from the current reader row and marks it old, so a later save runs an
        /// update instead of an insert. The reader must already be on a row.
        /// </summary>
        internal static ServicoArea GetChild(SafeDataReader dr)
        {
            ServicoArea child = new ServicoArea();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }

        /// <summary>
        /// Deletes only an object that is dirty and not new; otherwise it returns without touching
        /// the database. After the delete, MarkNew flags the object as new, so a later save would
        /// insert it again.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!this.IsDirty)
            {
                return;
            }

            if (this.IsNew)
            {
                return;
            }

            ExecuteDelete(cn, new Criteria(_id));
            this.MarkNew();
        }
        #endregion
        #region Save

        /// <summary>
        /// Only delegates to the base Save and returns its typed result.
        /// </summary>
        public override ServicoArea Save()
        {
            return base.Save();
        }
        #endregion
        #region Database Rules and Validation

        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server assigns number 50000 to RAISERROR calls made with a message text, so
            // these become validation exceptions carrying the procedure's message. Any other
            // SqlException is rethrown.
            if (ex.Number == 50000)
            {
                // Code for RAISERROR execution
                throw new Csla.DatabaseValidationException(ex.Message);
            }

            // Generic error handling
            throw ex;
        }

        #endregion
        #region TryPattern

        /// <summary>
        /// On an exception, CatchGetBlock fills the message and the out object stays null. When
        /// verificarHasData is true and the loaded object has no data, a not-found message naming
        /// the type is returned and the object stays assigned.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(System.Guid id, out ServicoArea businessObject, bool verificarHasData)
        {
            OtimizaCoreSF.Mensagem message = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
                return message;
            }
            if (verificarHasData && !businessObject.HasData)
            {
                message = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return message;
            }
            return message;
        }

        public static OtimizaCoreSF.Mensagem TryGet(System.Guid id, out ServicoArea businessObject)
        {
            // This overload always checks HasData.
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Errors from New go through CatchNewBlock, and businessObject stays null in that case.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryNew(out ServicoArea businessObject)
        {
            OtimizaCoreSF.Mensagem message = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = New();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref message);
            }
            return message;
        }
        /// <summary>
        /// Errors from Delete go through CatchDeleteBlock. On success the default message is
        /// returned.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryDelete(System.Guid id)
        {
            OtimizaCoreSF.Mensagem message = new OtimizaCoreSF.Mensagem();
            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref message);
            }
            return message;
        }
        public static OtimizaCoreSF.Mensagem TrySave(ref ServicoArea businessObject)
        {
            OtimizaCoreSF.Mensagem message = new OtimizaCoreSF.Mensagem();
            try
            {
                // The null check throws and catches its own exception so the message can carry the
                // stack trace through the ArgumentoNulo format.
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                message = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return message;
            }
            try
            {
                // An invalid object is not saved, and the message lists its broken rules.
                if (!businessObject.IsValid)
                {
                    message = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return message;
                }
                // ApplyEdit commits any open edit level before saving. The object returned by Save
                // then replaces the caller's reference through the ref parameter.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref message);
            }
            return message;
        }
        #endregion
    }
}
