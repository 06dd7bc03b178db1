/*
 * Editable business object for one FinalidadeDescontaminacao row (Id, Descricao, Ativo), read and
 * written through the CSLA data portal by stored procedures. The static New, Get and Delete
 * methods call DataPortal, which runs the matching DataPortal_ method. Each of those methods opens
 * its own SqlConnection, wraps a failed open in DatabaseConnectionException and passes the open
 * connection to an Execute helper. SQL errors from insert, update and delete go to
 * CheckDataBaseRules, which turns known constraint names into user messages. The Try* methods wrap
 * these calls and report failures as a Mensagem instead of throwing.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using CoreLibrary;
using System.ComponentModel;
using Csla.Validation;
using TalberiaCoreSF;
using SIVPP_Mensagens.ResourcesFile;
using TalberiaCsla;

namespace SIVPP.Library.FinalidadesDescontaminacao
{
    /// <summary>
    /// FinalidadeDescontaminacao (editable root object).
    /// </summary>
    [Serializable()]
    public class FinalidadeDescontaminacao : PrincipalLibrary.Historicos.HistoricoBusinessBase<FinalidadeDescontaminacao>
    {
        #region Properties

        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public string Descricao
        {
            get { return _descricao; }
            // Null becomes empty and the value is trimmed before the comparison, so setting "  abc
            // " over "abc" is not a change. Only a real change updates the field and calls
            // PropertyHasChanged.
            set { if (value == null) value = string.Empty; value = value.Trim(); if (!_descricao.Equals(value)) { _descricao = value; PropertyHasChanged("Descricao"); } }
        }

        public bool Ativo
        {
            get { return _ativo; }
            set { if (!_ativo.Equals(value)) { _ativo = value; PropertyHasChanged("Ativo"); } }
        }

        #endregion

        #region Methods

        protected override object GetIdValue()
        {
            return _id;
        }

        #region AddBusinessRules

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // Descricao must be non-empty and at most 50 characters. Because the setter trims, a
            // value made only of spaces becomes empty and fails the required rule.
            ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 50));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        public static bool CanGetObject()
        {
            // Each Can* method checks the current CSLA user for one role built from the entity and
            // action name. None of the factory methods in this class calls them.
            return Csla.ApplicationContext.User.IsInRole("FinalidadeDescontaminacaoGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("FinalidadeDescontaminacaoAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("FinalidadeDescontaminacaoUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("FinalidadeDescontaminacaoDelete");
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// A new object gets a fresh Guid when it is constructed, so the Id sent to the Add
        /// procedure is made here and not by the database. A fetch overwrites it with the stored
        /// Id.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private string _descricao = string.Empty;
        private bool _ativo = true;

        /// <summary>
        /// Protected, so instances come from New, Get or GetChild rather than from direct
        /// construction elsewhere.
        /// </summary>
        protected FinalidadeDescontaminacao() { }

        public static FinalidadeDescontaminacao New()
        {
            return DataPortal.Create<FinalidadeDescontaminacao>();
        }

        public static FinalidadeDescontaminacao Get(Guid id)
        {
            return DataPortal.Fetch<FinalidadeDescontaminacao>(new Criteria(id));
        }

        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        [RunLocal]
        protected override void DataPortal_Create()
        {
            // Runs locally with no database call. Checking the rules at once marks the empty
            // Descricao as broken, so a new object stays invalid until a description is set.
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
                    // The open failure is wrapped together with the connection, and no fetch is
                    // attempted.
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
                cm.CommandText = "SIVPP_FinalidadeDescontaminacao_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData reports no row, the object keeps its defaults (new Guid, empty
                    // Descricao, Ativo true). The rules are checked and no exception is raised, so
                    // an unknown Id yields an object rather than an error.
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
                // Any reader error, such as a missing column, is rethrown as DataReaderException.
                // The rules run only after all three fields have loaded.
                _id = dr.GetGuid("Id");
                _descricao = dr.GetString("Descricao");
                _ativo = dr.GetBoolean("Ativo");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            // Verificação das RN e CC dos atributos do objeto.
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
                // The insert runs before UpdateChildren on the same open connection;
                // UpdateChildren has an empty body.
                ExecuteInsert(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_FinalidadeDescontaminacao_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on every path, so a SQL failure never returns
                    // normally from here.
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

                // An unchanged object skips the Update procedure, but UpdateChildren still runs.
                if (IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_FinalidadeDescontaminacao_Update";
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

        protected override void DataPortal_DeleteSelf()
        {
            // Deleting through Save uses the same path as the static Delete, keyed by this
            // object's Id.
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
                cm.CommandText = "SIVPP_FinalidadeDescontaminacao_Delete";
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
        /// Builds an object from the current row of a reader the caller already holds, without
        /// opening a connection. MarkOld flags it as existing, so a later save updates it instead
        /// of inserting it.
        /// </summary>
        internal static FinalidadeDescontaminacao GetChild(SafeDataReader dr)
        {
            FinalidadeDescontaminacao child = new FinalidadeDescontaminacao();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }

        internal void DeleteChild(SqlConnection cn)
        {
            // Uses the caller's open connection. Only an object that is both dirty and not new
            // gets deleted.
            if (!IsDirty)
                return;

            if (IsNew)
                return;

            ExecuteDelete(cn, new Criteria(_id));
            // After the delete, the object is flagged as new again.
            MarkNew();
        }

        /// <summary>
        /// Serializable because it travels through the data portal to DataPortal_Fetch and
        /// DataPortal_Delete.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            public Guid Id;
            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        #endregion

        #region Save

        public override FinalidadeDescontaminacao Save()
        {
            return base.Save();
        }

        #endregion

        #region check dabase rules

        private void CheckDataBaseRules(SqlException ex)
        {
            // Matches constraint names inside the SQL error text. A clash on the Descricao unique
            // index becomes a message that includes the offending description; the foreign-key
            // clash becomes a fixed message.
            if (ex.Message.Contains("IX_SIVPP_FinalidadeDescontaminacao_Descricao"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_SIVPP_FinalidadeDescontaminacao_Descricao, _descricao.ToString()));
            }
            if (ex.Message.Contains("FK_SIVPP_DescontaminacaoFinalidades_SIVPP_FinalidadeDescontaminacao"))
            {
                throw new DatabaseValidationException(MensagemRestricao.FK_SIVPP_DescontaminacaoFinalidades_SIVPP_FinalidadeDescontaminacao);
            }

            // Error number 50000 is passed on as a validation exception carrying the server's own
            // message text. Any other SqlException is rethrown.
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);

            throw ex;
        }

        #endregion

        #region Try

        /// <summary>
        /// Fetch errors are turned into a Mensagem by CatchGetBlock, and businessObject stays null.
        /// When verificarHasData is set and HasData is false, a not-found message naming the type
        /// is returned, while businessObject still holds the fetched object. Otherwise a default
        /// Mensagem is returned.
        /// </summary>
        public static Mensagem TryGet(Guid id, out FinalidadeDescontaminacao businessObject, bool verificarHasData)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = FinalidadeDescontaminacao.Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }

            if (verificarHasData && !businessObject.HasData)
            {
                msg = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return msg;
            }

            return msg;
        }

        public static Mensagem TryGet(Guid id, out FinalidadeDescontaminacao businessObject)
        {
            // This overload always asks for the HasData check.
            return TryGet(id, out businessObject, true);
        }

        public static Mensagem TryNew(out FinalidadeDescontaminacao businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = FinalidadeDescontaminacao.New();
            }
            catch (Exception ex)
            {
                // On failure businessObject stays null and CatchNewBlock fills the message.
                ExceptionHandlerBlock.CatchNewBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryDelete(Guid id)
        {
            Mensagem msg = new Mensagem();
            try
            {
                FinalidadeDescontaminacao.Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TrySave(ref FinalidadeDescontaminacao businessObject)
        {
            Mensagem msg = new Mensagem();
            try
            {
                // A null argument produces a message built from the stack trace of the thrown
                // ArgumentNullException, and nothing is saved.
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                msg = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return msg;
            }
            try
            {
                // An invalid object returns a message listing its broken rules and is never passed
                // to Save.
                if (!businessObject.IsValid)
                {
                    msg = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return msg;
                }

                // ApplyEdit commits any pending BeginEdit, so Save does not reject an object that
                // is still being edited.
                businessObject.ApplyEdit();

                // The ref parameter is replaced by the object that Save returns. If Save throws,
                // the caller keeps the original reference and CatchSaveBlock fills the message.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref msg);
            }

            return msg;
        }

        #endregion
    }
}
