/*
 * Loads, validates and saves one product group record in the SIVPP database through CSLA's data
 * portal. Callers get objects only from New, Get or Delete, since the constructor is protected.
 * New runs DataPortal_Create locally. Get runs DataPortal_Fetch. Save dispatches to
 * DataPortal_Insert, DataPortal_Update or DataPortal_DeleteSelf according to the object's new or
 * deleted state. Each database step opens its own connection and calls a stored procedure whose
 * columns and parameters match the private fields one to one, and write errors pass through
 * CheckDataBaseRules, which turns known constraint names into validation messages.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.ComponentModel;
using Csla;
using Csla.Data;
using TalberiaCsla;
using FiscalLibrary;
using System.IO;
using ClientDeployment;
using PrincipalLibrary.Historicos;

using SIVPP_Mensagens.ResourcesFile;
using Csla.Validation;

namespace SIVPP.Library.GrupoProduto
{
    /// <summary>
    /// Serializable because the data portal may copy the whole object, fields included, to and from
    /// the server side.
    /// </summary>
    [Serializable()]
    public class GrupoProduto : HistoricoBusinessBase<GrupoProduto>
    {
        #region Business Methods

        private Guid _id = Guid.NewGuid();
        [NotNotifyPropertyChange()]
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        [NotNotifyPropertyChange()]
        public Guid SIVPP_DocumentosInspecoesId
        {
            get { return _sIVPP_DocumentosInspecoesId; }
            set
            {
                // As in the other setters, PropertyHasChanged runs only when the value really
                // differs, so assigning the current value again leaves the object clean and skips
                // rule rechecks.
                if (!_sIVPP_DocumentosInspecoesId.Equals(value))
                {
                    _sIVPP_DocumentosInspecoesId = value;
                    PropertyHasChanged("SIVPP_DocumentosInspecoesId");
                }
            }
        }
        private Guid _sIVPP_DocumentosInspecoesId = Guid.Empty;

        private string _nome = string.Empty;
        public string Nome
        {
            get { return _nome; }
            set
            {
                // Null becomes empty and surrounding spaces are dropped before comparing, so "
                // Tanques " and "Tanques" count as the same value; the 50-character rule in
                // AddCommonRules therefore measures the trimmed text.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        private int _ordem;
        public int Ordem
        {
            get { return _ordem; }
            set
            {
                if (!_ordem.Equals(value))
                {
                    _ordem = value;
                    PropertyHasChanged("Ordem");
                }
            }
        }

        private bool _situacao;
        public bool Situacao
        {
            get { return _situacao; }
            set
            {
                if (!_situacao.Equals(value))
                {
                    _situacao = value;
                    PropertyHasChanged("Situacao");
                }
            }
        }

        private int _t10;
        public int T10
        {
            get { return _t10; }
            set
            {
                if (!_t10.Equals(value))
                {
                    _t10 = value;
                    PropertyHasChanged("T10");
                }
            }
        }

        private int _t10A15;
        public int T10A15
        {
            get { return _t10A15; }
            set
            {
                if (!_t10A15.Equals(value))
                {
                    _t10A15 = value;
                    PropertyHasChanged("T10A15");
                }
            }
        }

        private int _t15A20;
        public int T15A20
        {
            get { return _t15A20; }
            set
            {
                if (!_t15A20.Equals(value))
                {
                    _t15A20 = value;
                    PropertyHasChanged("T15A20");
                }
            }
        }

        private int _t20;
        public int T20
        {
            get { return _t20; }
            set
            {
                if (!_t20.Equals(value))
                {
                    _t20 = value;
                    PropertyHasChanged("T20");
                }
            }
        }

        private bool _utilizaLacre;
        public bool UtilizaLacre
        {
            get { return _utilizaLacre; }
            set
            {
                if (!_utilizaLacre.Equals(value))
                {
                    _utilizaLacre = value;
                    PropertyHasChanged("UtilizaLacre");
                }
            }
        }

        private bool _exigeDescontaminacao;
        public bool ExigeDescontaminacao
        {
            get { return _exigeDescontaminacao; }
            set
            {
                if (!_exigeDescontaminacao.Equals(value))
                {
                    _exigeDescontaminacao = value;
                    PropertyHasChanged("ExigeDescontaminacao");
                }
            }
        }

        private string _gruposProdutosIncompativeis = string.Empty;
        public string GruposProdutosIncompativeis
        {
            get { return _gruposProdutosIncompativeis; }
            set
            {
                // Normalized the same way as Nome, so this field never holds null and is sent to
                // the database as an empty string at minimum.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_gruposProdutosIncompativeis.Equals(value))
                {
                    _gruposProdutosIncompativeis = value;
                    PropertyHasChanged("GruposProdutosIncompativeis");
                }
            }
        }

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
            // Rules are bound by property name string, so renaming Nome needs these strings
            // changed too; an empty Nome fails StringRequired, and a 51-character one fails
            // StringMaxLength.
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 50));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion
        #region Authorization Rules

        /// <summary>
        /// Each check only asks whether the current user holds one fixed role; nothing in this
        /// class calls them, so callers must test the matching check before using a factory method
        /// or Save.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("GrupoProdutoViewGroup");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("GrupoProdutoAddGroup");
        }

        public static bool CanEditObject()
        {
            return ApplicationContext.User.IsInRole("GrupoProdutoEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("GrupoProdutoDeleteGroup");
        }

        #endregion
        #region Factory Methods

        protected GrupoProduto()
        {
            /* Construtores são marcados como Protected para forçar o uso do Factory Methods. */
        }

        public static GrupoProduto New()
        {
            // Goes through DataPortal_Create, so the returned object is new and its rules are
            // already evaluated; with the default empty Nome it starts out invalid.
            return DataPortal.Create<GrupoProduto>();
        }

        public static GrupoProduto Get(Guid id)
        {
            // Wraps the Id in Criteria so the data portal routes to DataPortal_Fetch; an Id with
            // no row ends in RowNotFoundException.
            return DataPortal.Fetch<GrupoProduto>(new Criteria(id));
        }

        public static void Delete(Guid id)
        {
            // The record is loaded first, so an unknown Id fails in Get before anything is
            // deleted, and DataPortal_DeleteSelf later has both _id and _nome for its error
            // messages; Delete marks the object, ApplyEdit closes any open edit level, and Save
            // then runs the delete.
            GrupoProduto objeto = GrupoProduto.Get(id);
            objeto.Delete();
            objeto.ApplyEdit();
            objeto.Save();
        }

        #endregion
        #region DataPortal

        /// <summary>
        /// RunLocal keeps creation on the calling side without a server round trip; no database is
        /// touched, and CheckRules fills in the broken rules for the default values.
        /// </summary>
        [RunLocal()]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        #region DataPortal_Fetch

        private void DataPortal_Fetch(Criteria criteria)
        {
            // The using block disposes the connection whether the fetch succeeds or throws.
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Only failures while opening are wrapped with the connection; errors raised
                    // later by the procedure or the reader propagate as they are.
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
                cm.CommandText = "SIVPP_GruposProdutosPerigosos_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                // The procedure is expected to return the group's row first; FetchObject consumes
                // it and FetchChildren receives the same reader.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    // FetchObject writes the fields directly and bypasses the setters, so rules
                    // are rerun here; a stored Nome of 60 characters therefore loads as an invalid
                    // object instead of failing.
                    ValidationRules.CheckRules();

                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // An empty result raises RowNotFoundException rather than leaving a default object
            // with a random Id.
            if (!dr.Read())
            {
                throw new RowNotFoundException();
            }

            try
            {
                _id = dr.GetGuid("Id");
                _sIVPP_DocumentosInspecoesId = dr.GetGuid("SIVPP_DocumentosInspecoesId");
                _nome = dr.GetString("Nome");
                _ordem = dr.GetInt32("Ordem");
                _situacao = dr.GetBoolean("Situacao");
                _t10 = dr.GetInt32("T10");
                _t10A15 = dr.GetInt32("T10A15");
                _t15A20 = dr.GetInt32("T15A20");
                _t20 = dr.GetInt32("T20");
                _utilizaLacre = dr.GetBoolean("UtilizaLacre");
                _exigeDescontaminacao = dr.GetBoolean("ExigeDescontaminacao");
                _gruposProdutosIncompativeis = dr.GetString("GruposProdutosIncompativeis");
            }
            catch (Exception ex)
            {
                // Any column read failure, such as a missing column or a type mismatch, surfaces
                // as DataReaderException.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion

        #region DataPortal_Insert

        /// <summary>
        /// Incluir objeto Grupo do Produto no banco de dados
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

                // Insert and children share the one open connection; CheckDataBaseRules always
                // throws, so a failed insert never reaches UpdateChildren.
                ExecuteInsert(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_GruposProdutosPerigosos_Add";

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
            // Parameter names must match those of the stored procedure, and the full field set is
            // sent, including the client-generated Id.
            cm.Parameters.AddWithValue("@Id", this._id);
            cm.Parameters.AddWithValue("@SIVPP_DocumentosInspecoesId", this._sIVPP_DocumentosInspecoesId);
            cm.Parameters.AddWithValue("@Nome", this._nome);
            cm.Parameters.AddWithValue("@Ordem", this._ordem);
            cm.Parameters.AddWithValue("@Situacao", this._situacao);
            cm.Parameters.AddWithValue("@T10", this._t10);
            cm.Parameters.AddWithValue("@T10A15", this._t10A15);
            cm.Parameters.AddWithValue("@T15A20", this._t15A20);
            cm.Parameters.AddWithValue("@T20", this._t20);
            cm.Parameters.AddWithValue("@UtilizaLacre", this._utilizaLacre);
            cm.Parameters.AddWithValue("@ExigeDescontaminacao", this._exigeDescontaminacao);
            cm.Parameters.AddWithValue("@GruposProdutosIncompativeis", this._gruposProdutosIncompativeis);
        }

        #endregion

        #region DataPortal_Update

        /// <summary>
        /// Atualiza informações referente Grupo do Produto no banco de dados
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
                    throw new DatabaseConnectionException( cn, ex );
                }

                // If nothing on the object itself changed, the row update is skipped, but
                // UpdateChildren still runs on the same connection.
                if( base.IsDirty )
                {
                    ExecuteUpdate( cn );
                }

                UpdateChildren( cn );
            }
        }

        private void ExecuteUpdate( SqlConnection cn )
        {
            using( SqlCommand cm = cn.CreateCommand() )
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_GruposProdutosPerigosos_Update";

                AddUpdateParameters( cm );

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
            // This list mirrors AddInsertParameters and FetchObject, so a new field has to be
            // added in all three places to round-trip.
            cm.Parameters.AddWithValue("@Id", this._id);
            cm.Parameters.AddWithValue("@SIVPP_DocumentosInspecoesId", this._sIVPP_DocumentosInspecoesId);
            cm.Parameters.AddWithValue("@Nome", this._nome);
            cm.Parameters.AddWithValue("@Ordem", this._ordem);
            cm.Parameters.AddWithValue("@Situacao", this._situacao);
            cm.Parameters.AddWithValue("@T10", this._t10);
            cm.Parameters.AddWithValue("@T10A15", this._t10A15);
            cm.Parameters.AddWithValue("@T15A20", this._t15A20);
            cm.Parameters.AddWithValue("@T20", this._t20);
            cm.Parameters.AddWithValue("@UtilizaLacre", this._utilizaLacre);
            cm.Parameters.AddWithValue("@ExigeDescontaminacao", this._exigeDescontaminacao);
            cm.Parameters.AddWithValue("@GruposProdutosIncompativeis", this._gruposProdutosIncompativeis);
        }

        private void UpdateChildren( SqlConnection cn )
        {
        }

        #endregion

        #region DataPortal_DeleteSelf

        /// <summary>
        /// Exclui Grupo do Produto do banco de dados
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Builds Criteria from the object's own Id, so deleting a loaded object runs the same
            // delete procedure as the criteria path.
            DataPortal_Delete(new Criteria(this._id));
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
                cm.CommandText = "SIVPP_GruposProdutosPerigosos_Delete";
                // If the procedure fails because of a constraint, CheckDataBaseRules turns the
                // error into a message that includes the loaded _nome.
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

        /// <summary>
        /// Callers should keep the returned object, because CSLA's Save may hand back a different
        /// instance from the one it was called on.
        /// </summary>
        public override GrupoProduto Save()
        {
            return base.Save();
        }

        /// <summary>
        /// Checks the server message text against constraint names in order, and the first name
        /// found decides the message; every branch throws, so this never returns. For example,
        /// inserting a second group named Tanques makes the server name
        /// IX_GrupoProdutoPerigoso_Nome, and the caller gets a DatabaseValidationException
        /// formatted with Tanques.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("IX_GrupoProdutoPerigoso_Nome"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_GrupoProdutoPerigoso_Nome, _nome));
            }

            if (ex.Message.Contains("FK_DocumentoInspecao_GrupoProdutoPerigoso"))
            {
                // Unlike the other branches, this message is formatted with no name argument.
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_DocumentoInspecao_GrupoProdutoPerigoso_Cadastro));
            }

            if (ex.Message.Contains("FK_GrupoProdutoPerigoso_CIPPDocumentoInspecao"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_GrupoProdutoPerigoso_CIPPDocumentoInspecao_Exclusao, _nome));
            }

            if (ex.Message.Contains("FK_SIVPP_InspetoresGruposProdutos_SIVPP_GruposProdutosPerigosos"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_InspetoresGruposProdutos_SIVPP_GruposProdutosPerigosos_Exclusao, _nome));
            }

            if (ex.Message.Contains("FK_GrupoProdutoPerigoso_ProdutoPerigoso"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_GrupoProdutoPerigoso_ProdutoPerigoso_Exclusao, _nome));
            }

            // Errors numbered 50000 have their server text passed through as the validation
            // message; any other SqlException is rethrown unchanged.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }

            throw ex;
        }

        #endregion

        #region Criteria

        /// <summary>
        /// Serializable so the data portal can carry it across, and its type is what selects
        /// DataPortal_Fetch or DataPortal_Delete.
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
