using System;
using Csla.Data;
using System.Data.SqlClient;
using Csla;
using System.ComponentModel;
using PrincipalLibrary.Historicos;
using Csla.Validation;

namespace SIVPP.Library.Usuario.Permissoes
{
    /// <summary>
    /// UsuarioPermissaoChild (editable child object).<br/>
    /// This is a generated base class of <see cref="UsuarioPermissaoChild"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is an item of <see cref="UsuarioPermissaoList"/> collection.
    /// </remarks>
    [Serializable]
    public class UsuarioPermissaoChild : HistoricoBusinessBase<UsuarioPermissaoChild>
    {
        #region Business Properties

        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Stays empty until loaded from a reader or set by the two-argument constructor; inserts
        /// and updates send the parent's Id instead of this field.
        /// </summary>
        private Guid _sivpp_UsuariosId = Guid.Empty;
        private string _permissao = string.Empty;
        private string _modulo = string.Empty;

        /// <summary>
        /// Interno único.
        /// </summary>
        /// <value>The Interno único.</value>
        [OtimizaCsla.NotNotifyPropertyChangeAttribute]
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        { get { return _id; } }

        /// <summary>
        /// Gets the Interno único do Usuário.
        /// </summary>
        /// <value>The Interno único do Usuário.</value>
        [OtimizaCsla.NotNotifyPropertyChangeAttribute]
        public Guid Sivpp_UsuariosId
        { get { return _sivpp_UsuariosId; } }

        /// <summary>
        /// Gets or sets the Permissao.
        /// </summary>
        /// <value>The Permissao.</value>
        public string Permissao
        {
            get { return _permissao; }
            set
            {
                // Equals is called on the current value, so this field must never be null;
                // assigning null is compared, not rejected, and a later set would then throw.
                if (!_permissao.Equals(value))
                {
                    _permissao = value;
                    // Marks the object dirty and re-runs the rules for Permissao, which is what
                    // lets Insert and Update pass their IsDirty checks.
                    PropertyHasChanged("Permissao");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Modulo.
        /// </summary>
        /// <value>The Modulo.</value>
        public string Modulo
        {
            get { return _modulo; }
            set
            {
                // Same rule as Permissao: the stored value must not be null or the next assignment
                // throws on Equals.
                if (!_modulo.Equals(value))
                {
                    _modulo = value;
                    PropertyHasChanged("Modulo");
                }
            }
        }

        #endregion

        #region OBJECT IDENTITY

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

        #region VALIDATION RULES

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // Both fields are required and capped at 50 and 255 characters; the caps are assumed
            // to match the column sizes behind the stored procedures.
            ValidationRules.AddRule(CommonRules.StringRequired, "Permissao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Permissao", 50));
            ValidationRules.AddRule(CommonRules.StringRequired, "Modulo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Modulo", 255));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region FACTORY NEW METHOD

        /// <summary>
        /// Create a new <see cref="UsuarioPermissaoChild"/> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="UsuarioPermissaoChild"/> object.</returns>
        internal static UsuarioPermissaoChild New()
        {
            return new UsuarioPermissaoChild();
        }

        public static UsuarioPermissaoChild NewUsuarioPermissaoChild(Guid usuarioId, string permissao)
        {
            return new UsuarioPermissaoChild(usuarioId, permissao);
        }

        #endregion

        #region Factory Methods

            /// <summary>
            /// Factory method. Loads a <see cref="UsuarioPermissaoChild"/> object from the given SafeDataReader.
            /// </summary>
            /// <param name="dr">The SafeDataReader to use.</param>
            /// <returns>A reference to the fetched <see cref="UsuarioPermissaoChild"/> object.</returns>
            internal static UsuarioPermissaoChild Get(SafeDataReader dr)
            {
                return new UsuarioPermissaoChild(dr);
            }

        #endregion

        #region Constructor

        /// <summary>
        /// Prevents a default instance of the <see cref="UsuarioPermissaoChild"/> class from being created.
        /// </summary>
        private UsuarioPermissaoChild()
        {
            /* Require use of factory methods */
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UsuarioPermissaoChild"/> class.
        /// </summary>
        /// <param name="usuarioId">The usuario id.</param>
        /// <param name="permissao">The permissao.</param>
        private UsuarioPermissaoChild(Guid usuarioId, string permissao)
        {
            // Modulo is not set here, so an object built this way stays invalid on the Modulo
            // required rule until it is assigned.
            _sivpp_UsuariosId = usuarioId;
            _permissao = permissao;

            // Rules are checked at construction so a new object reports missing fields before any
            // property is touched.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="UsuarioPermissaoChild"/> class from being created.
        /// </summary>
        /// <param name="dr">The dr.</param>
        private UsuarioPermissaoChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Loads a <see cref="UsuarioPermissaoChild"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            // MarkOld must follow the field loads, so a freshly read row is neither new nor dirty
            // and is not written back on the next save.
            MarkOld();
            ValidationRules.CheckRules();
            // check all object rules and property rules
            FetchChildren(dr);
        }

        /// <summary>
        /// Loads a <see cref="UsuarioPermissaoChild"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void FetchObject(SafeDataReader dr)
        {
            // Any reader failure, such as a missing column or wrong type, is wrapped as
            // DataReaderException so callers see one error type for bad rows.
            try
            {
                _id = dr.GetGuid("Id");
                _sivpp_UsuariosId = dr.GetGuid("SIVPP_UsuariosId");
                _permissao = dr.GetString("Permissao");
                _modulo = dr.GetString("Modulo");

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
        /// Inserts a new <see cref="UsuarioPermissaoChild"/> object in the database.
        /// </summary>
        /// <param name="cn">The cn.</param>
        /// <param name="parent">The parent.</param>
        internal void Insert(SqlConnection cn, Usuario parent)
        {
            // Clean objects are skipped, so a new object that was never changed or validated is
            // not inserted.
            if (!IsDirty) return;

            ExecuteInsert(cn, parent);
            // After a successful insert the object is old, so the next save goes through Update
            // rather than inserting the same Id again.
            MarkOld();
            UpdateChildren(cn);
        }

        /// <summary>
        /// Executes the insert.
        /// </summary>
        /// <param name="cn">The cn.</param>
        /// <param name="parent">The parent.</param>
        private void ExecuteInsert(SqlConnection cn, Usuario parent)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_UsuariosPermissoes_Add";

                AddInsertParameters(cm, parent);

                cm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Adds the insert parameters.
        /// </summary>
        /// <param name="cm">The cm.</param>
        /// <param name="parent">The parent.</param>
        private void AddInsertParameters(SqlCommand cm, Usuario parent)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            // The parent's Id is sent, not the stored user id, so a child always saves under the
            // Usuario that owns the list.
            cm.Parameters.AddWithValue("@SIVPP_UsuariosId", parent.Id);
            cm.Parameters.AddWithValue("@Permissao", _permissao);
            cm.Parameters.AddWithValue("@Modulo", _modulo);
        }

        /// <summary>
        /// Updates in the database all changes made to the <see cref="UsuarioPermissaoChild"/> object.
        /// </summary>
        /// <param name="cn">The cn.</param>
        /// <param name="parent">The parent.</param>
        internal void Update(SqlConnection cn, Usuario parent)
        {
            if (!IsDirty) return;

            // IsDirty may also cover child objects, while base.IsDirty covers only this object's
            // own fields; only the latter needs the update procedure.
            if (base.IsDirty)  
            {
                ExecuteUpdate(cn, parent);
                MarkOld();
            }
            UpdateChildren(cn);
        }

        /// <summary>
        /// Executes the update.
        /// </summary>
        /// <param name="cn">The cn.</param>
        /// <param name="parent">The parent.</param>
        private void ExecuteUpdate(SqlConnection cn, Usuario parent)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_UsuariosPermissoes_Update";

                AddUpdateParameters(cm, parent);

                cm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Adds the update parameters.
        /// </summary>
        /// <param name="cm">The cm.</param>
        /// <param name="parent">The parent.</param>
        private void AddUpdateParameters(SqlCommand cm, Usuario parent)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@SIVPP_UsuariosId", parent.Id);
            cm.Parameters.AddWithValue("@Permissao", _permissao);
            cm.Parameters.AddWithValue("@Modulo", _modulo);
        }

        /// <summary>
        /// Updates the children.
        /// </summary>
        /// <param name="cn">The cn.</param>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Deletes the self.
        /// </summary>
        /// <param name="cn">The cn.</param>
        internal void DeleteSelf(SqlConnection cn)
        {
            // A deleted child that was never changed since load returns here and no delete is sent
            // for it.
            if (!IsDirty) return;

            // A child added and removed before any save never reached the database, so there is
            // nothing to delete.
            if (this.IsNew) return;

            // do the actual delete operation
            ExecuteDelete(cn);
            // Marking it new afterwards means a later save of this object would insert it again
            // instead of updating a missing row.
            MarkNew();
        }

        /// <summary>
        /// Executes the delete.
        /// </summary>
        /// <param name="cn">The cn.</param>
        private void ExecuteDelete(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_UsuariosPermissoes_Delete";

                cm.Parameters.AddWithValue("@Id", _id);

                cm.ExecuteNonQuery();
            }
        }

        #endregion
    }
}
