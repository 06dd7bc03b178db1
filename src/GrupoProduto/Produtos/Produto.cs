/*
 * Represents one dangerous-product record as an editable CSLA business object that belongs to a
 * product group and is stored through stored procedures. Callers get instances only through the
 * static New, Get and Delete factories, which go through DataPortal to DataPortal_Create,
 * DataPortal_Fetch and the delete handlers. Save, inherited from the base, then runs insert,
 * update or self-delete depending on the object's state. Each data handler opens its own
 * connection and wraps open failures in DatabaseConnectionException. SQL errors from writes pass
 * through CheckDataBaseRules, which turns known constraint violations into
 * DatabaseValidationException with a resource message.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;
using PrincipalLibrary.Historicos;
using SIVPP_Mensagens.ResourcesFile;

namespace SIVPP.Library.GrupoProduto.Produtos
{
    /// <summary>
    /// Responsável por manipular Produtos
    /// </summary>
    [Serializable]
    public class Produto : HistoricoBusinessBase<Produto>
    {
        #region Business Methods

        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Set only by DataPortal_Create from the factory's grupoId or by FetchObject; with no
        /// setter, the owning group cannot be reassigned through this class.
        /// </summary>
        private Guid _sIVPP_GruposProdutosPerigososId = Guid.Empty;
        private string _nome = string.Empty;
        private bool _situacao;

        /// <summary>
        /// Read-only key, marked as the primary key for data-bound controls (key true, identity
        /// false).
        /// </summary>
        [NotNotifyPropertyChange]
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        [NotNotifyPropertyChange]
        public Guid SIVPP_GruposProdutosPerigososId
        {
            get { return _sIVPP_GruposProdutosPerigososId; }
        }

        /// <summary>
        /// Gets and sets the Nome value
        /// </summary>
        public string Nome
        {
            get { return _nome; }
            set
            {
                // Null becomes empty and surrounding spaces are trimmed before the comparison, so
                // assigning "  Ácido " stores "Ácido", and assigning the same text again marks
                // nothing dirty.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    // PropertyHasChanged marks the object dirty and rechecks the Nome rules, which
                    // is what lets IsDirty decide whether DataPortal_Update runs the update
                    // procedure.
                    PropertyHasChanged("Nome");
                }
            }
        }

        /// <summary>
        /// Gets and sets the Situacao value
        /// </summary>
        public bool Situacao
        {
            get { return _situacao; }
            set
            {
                // The change is raised only when the value differs, so reassigning the current
                // state leaves the object clean.
                if (!_situacao.Equals(value))
                {
                    _situacao = value;
                    PropertyHasChanged("Situacao");
                }
            }
        }

        /// <summary>
        /// Retorna uma chave primária
        /// </summary>
        /// <returns>Chave primária</returns>
        protected override object GetIdValue()
        {
            // The base class uses this key for identity comparisons between Produto instances.
            return _id;
        }

        #endregion

        #region Business Rules

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // An empty Nome fails here, including one the setter trimmed down to nothing; the next
            // rule rejects names longer than 100 characters.
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 100));
        }

        /// <summary>
        /// Called by the base class to register rules; AddCommonRules holds the field constraints
        /// and AddCustomRules runs after them.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();

            AddCustomRules();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Protected so that instances come from New or Get through DataPortal instead of direct
        /// construction.
        /// </summary>
        protected Produto()
        { 
            /* Require use of factory method */ 
        }

        /// <summary>
        /// Cria um novo objeto Produto.
        /// </summary>
        /// <returns>Objeto Produto criado</returns>
        public static Produto New(Guid grupoId)
        {
            // grupoId travels in CreateCriteria to DataPortal_Create, which stores it as the
            // owning group.
            return DataPortal.Create<Produto>(new CreateCriteria(grupoId));
        }

        /// <summary>
        /// Retorna um objeto Produto existente.
        /// </summary>
        /// <param name="id">Id de Produto</param>
        /// <returns>Objeto Produto existente.</returns>
        public static Produto Get(Guid id)
        {
            return DataPortal.Fetch<Produto>(new Criteria(id));
        }

        public static void Delete(Guid id)
        {
            // The record is loaded first, so an unknown id raises RowNotFoundException from the
            // fetch before anything is deleted; it is then marked deleted, its edits committed,
            // and Save reaches DataPortal_DeleteSelf.
            Produto totalView = Get(id);
            totalView.Delete();
            totalView.ApplyEdit();
            totalView.Save();
        }
        
        /// <summary>
        /// RunLocal keeps creation on the calling side because it touches no database. ApplyEdit
        /// commits the initial state, and CheckRules evaluates the rules at once, so a new object
        /// starts out invalid while Nome is empty.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            _sIVPP_GruposProdutosPerigososId = criteria.GrupoId;

            ApplyEdit();

            ValidationRules.CheckRules();
        } 

        /// <summary>
        /// Each Can* method is a role check on ApplicationContext's current user, one role per
        /// operation.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("ProdutoViewGroup");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("ProdutoAddGroup");
        }

        public static bool CanEditObject()
        {
            return ApplicationContext.User.IsInRole("ProdutoEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("ProdutoDeleteGroup");
        }

        #endregion

        #region Data Access

        #region Criteria

        /// <summary>
        /// Serializable so the criteria can travel with the DataPortal request.
        /// </summary>
        [Serializable]
        protected class CreateCriteria
        {
            public Guid GrupoId;

            public CreateCriteria(Guid grupoId)
            {
                GrupoId = grupoId;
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

        #endregion

        #region Data Access Portal

        private void DataPortal_Fetch(Criteria criteria)
        {
            // Only the connection open is wrapped in DatabaseConnectionException; errors from
            // running the query leave ExecuteFetch unwrapped.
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

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ProdutosPerigosos_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);

                    // Rules are checked after the row is loaded, so a stored Nome that breaks a
                    // rule, such as one over 100 characters, makes the fetched object report
                    // itself invalid; children are then read from the same reader.
                    ValidationRules.CheckRules();

                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is used. With no row the id does not exist and
            // RowNotFoundException is thrown, while a missing column or wrong type is wrapped in
            // DataReaderException.
            if (dr.Read())
            {
                try
                {
                    _id = dr.GetGuid("Id");
                    _sIVPP_GruposProdutosPerigososId = dr.GetGuid("SIVPP_GruposProdutosPerigososId");
                    _nome = dr.GetString("Nome");
                    _situacao = dr.GetBoolean("Situacao");
                }
                catch (Exception ex)
                {
                    throw new DataReaderException(ex);
                }
            }
            else
            {
                throw new RowNotFoundException();
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Save runs this for a new object; the connection opened here is shared by the insert and
        /// by UpdateChildren.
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

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ProdutosPerigosos_Add";

                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules ends in a throw on every path, so a failed insert always
                    // propagates, either translated or as the original exception.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Parameter names must match those of SIVPP_ProdutosPerigosos_Add; all four fields are
        /// sent, including the Id generated in memory.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@SIVPP_GruposProdutosPerigososId", _sIVPP_GruposProdutosPerigososId);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Situacao", _situacao);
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
                // The update procedure runs only when a property actually changed, while
                // UpdateChildren is called either way.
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
                cm.CommandText = "SIVPP_ProdutosPerigosos_Update";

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
            cm.Parameters.AddWithValue("@SIVPP_GruposProdutosPerigososId", _sIVPP_GruposProdutosPerigososId);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Situacao", _situacao);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        protected override void DataPortal_DeleteSelf()
        {
            // Reuses DataPortal_Delete by wrapping this object's own key in a Criteria.
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Deleta um objeto Produto.
        /// </summary>
        /// <param name="criteria">Objeto Produto a ser deletado</param>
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
                cm.CommandText = "SIVPP_ProdutosPerigosos_Delete";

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

        public override Produto Save()
        {
            // The base Save chooses DataPortal_Insert, DataPortal_Update or DataPortal_DeleteSelf
            // according to whether the object is new or marked deleted.
            return base.Save();
        }

        #endregion

        #region Database RuleViolation

        private void CheckDataBaseRules(SqlException ex)
        {
            // Known constraints are recognized by name inside the error text; the
            // IX_ProdutoPerigoso message is formatted with the current Nome.
            if (ex.Message.Contains("IX_ProdutoPerigoso"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_ProdutoPerigoso, _nome));
            }
            if (ex.Message.Contains("FK_GrupoProdutoPerigoso_ProdutoPerigoso"))
            {
                throw new DatabaseValidationException(String.Format(MensagemRestricao.FK_GrupoProdutoPerigoso_ProdutoPerigoso_Cadastro));
            }
            // SQL Server gives error number 50000 to errors raised with an ad hoc message text, so
            // that text from the stored procedure is passed on as a validation message; anything
            // else is rethrown.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);    
            }
            throw ex;
        }

        #endregion

        #endregion
    }
}
