/*
 * Holds one manually added photo row, linked through Principal_EmpresasId, SIVPP_OrdensServicoId
 * and, when not empty, SIVPP_CIVId and SIVPP_CIPPId, and moves it to and from the database through
 * stored procedures. Objects come only from New, which checks rules at once so an empty Nome and
 * Descricao are already broken, or from Get, which loads one reader row and marks the object old.
 * The owning FotoManualList drives saving: it calls Insert for new objects, Update for existing
 * ones and DeleteSelf for removed ones, all on a connection it opens. Insert and Update share the
 * same parameter mapping, where empty optional ids and images of one byte or less reach the
 * database as NULL.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Core;
using Csla.Data;

using OtimizaCsla;

using PrincipalLibrary.Historicos;

namespace SIVPP.Library.ProcessoFotografico
{
    /// <summary>
    /// Serializable so the object can cross the CSLA data portal together with its owning list.
    /// </summary>
    [Serializable()]
    public class FotoManualChild : HistoricoBusinessBase<FotoManualChild>
    {
        #region Atributos de Business

        private bool _exibir = false;
        /// <summary>
        /// A new object gets a fresh Guid here; Fetch overwrites it with the stored Id, and this
        /// value is the key for insert, update, delete and GetIdValue.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private Guid _principal_EmpresasId = Guid.Empty;
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;
        private Guid _sIVPP_CIVId = Guid.Empty;
        private Guid _sIVPP_CIPPId = Guid.Empty;
        private string _nome = string.Empty;
        private string _descricao = string.Empty;
        /// <summary>
        /// New objects default to the current time from InternalDateTime; this one SmartDate backs
        /// both InclusaoDataHora and InclusaoDataHoraString.
        /// </summary>
        private SmartDate _inclusaoDataHora = new SmartDate(Otimiza.InternalDateTime.Now);
        /// <summary>
        /// Defaults to a one-byte array, which the insert and update mappings treat as no image and
        /// send as NULL, because only arrays longer than one byte are written.
        /// </summary>
        private byte[] _imagem = new byte[1];

        #endregion

        #region Business Properties and Methods

        /// <summary>       
        /// Registro da propriedade Id.
        /// </summary>
        [NotNotifyPropertyChange()]
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            // Read-only; with no setter the key only changes through the field in Fetch.
            get { return _id; }
        }

        /// <summary>       
        /// Registro da propriedade Principal_EmpresasId.
        /// </summary>
        [NotNotifyPropertyChange()]
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
            set
            {
                // Only a real change marks the object dirty and raises notification, so assigning
                // the same Guid leaves IsDirty untouched; the other setters follow the same
                // pattern.
                if (!_principal_EmpresasId.Equals(value))
                {
                    _principal_EmpresasId = value;
                    PropertyHasChanged("Principal_EmpresasId");
                }
            }
        }
        
        /// <summary>       
        /// Registro da propriedade SIVPP_OrdensServicoId.
        /// </summary>
        [NotNotifyPropertyChange()]
        public Guid SIVPP_OrdensServicoId
        {
            get { return _sIVPP_OrdensServicoId; }
            set
            {
                if (!_sIVPP_OrdensServicoId.Equals(value))
                {
                    _sIVPP_OrdensServicoId = value;
                    PropertyHasChanged("SIVPP_OrdensServicoId");
                }
            }
        }
        
        /// <summary>       
        /// Registro da propriedade SIVPP_CIVId.
        /// </summary>
        [NotNotifyPropertyChange()]
        public Guid SIVPP_CIVId
        {
            get { return _sIVPP_CIVId; }
            set
            {
                if (!_sIVPP_CIVId.Equals(value))
                {
                    _sIVPP_CIVId = value;
                    PropertyHasChanged("SIVPP_CIVId");
                }
            }
        }
        
        /// <summary>       
        /// Registro da propriedade SIVPP_CIPPId.
        /// </summary>
        [NotNotifyPropertyChange()]
        public Guid SIVPP_CIPPId
        {
            get { return _sIVPP_CIPPId; }
            set
            {
                if (!_sIVPP_CIPPId.Equals(value))
                {
                    _sIVPP_CIPPId = value;
                    PropertyHasChanged("SIVPP_CIPPId");
                }
            }
        }
        
        /// <summary>       
        /// Registro da propriedade Nome.
        /// </summary>
        public string Nome
        {
            get { return _nome; }
            set
            {
                // Null is stored as an empty string and surrounding spaces are removed before
                // comparing, so setting " abc " while the value is "abc" is no change and does not
                // mark the object dirty.
                if (value == null)
                    value = string.Empty;
                
                value = value.Trim();    
                
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }
        
        /// <summary>       
        /// Registro da propriedade Descricao.
        /// </summary>
        public string Descricao
        {
            get { return _descricao; }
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
        /// Registro da propriedade Exibir.
        /// </summary>
        public bool Exibir
        {
            get { return _exibir; }
            set
            {
                if (!_exibir.Equals(value))
                {
                    _exibir = value;
                    PropertyHasChanged("Exibir");
                }
            }
        }
        
        /// <summary>       
        /// Registro da propriedade InclusaoDataHora.
        /// </summary>
        public DateTime InclusaoDataHora
        {
            // Returns the date held by the SmartDate; setting it replaces the whole SmartDate, so
            // InclusaoDataHoraString then reads the new date as text.
            get{ return _inclusaoDataHora.Date; }
            set
            {
                if (!_inclusaoDataHora.Date.Equals(value))
                {
                    _inclusaoDataHora = new SmartDate(value);
                    PropertyHasChanged("InclusaoDataHora");
                }
            }
        }

        public string InclusaoDataHoraString
        {
            get
            {
                // Text form of the same SmartDate used by InclusaoDataHora; setting Text parses
                // into that shared value, so both properties read the new date.
                return _inclusaoDataHora.Text;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                
                if (!_inclusaoDataHora.Equals(value))
                {
                    _inclusaoDataHora.Text = value;
                    PropertyHasChanged("InclusaoDataHoraString");
                }
            }
        }

        /// <summary>       
        /// Registro da propriedade Imagem.
        /// </summary>
        public byte[] Imagem
        {
            get { return _imagem; }
            set
            {
                // object.Equals compares array references, not contents, so assigning a different
                // array with the same bytes still counts as a change.
                if (!object.Equals(_imagem, value))
                {
                    _imagem = value;
                    PropertyHasChanged("Imagem");
                }
            }
        }
        
        
        
        protected override object GetIdValue()
        {
            // CSLA uses the value returned here to identify the object, so it is the same Guid
            // that keys the database row.
            return _id;
        }

        #endregion

        #region Business Rules

        private void AddCustomRules()
        {
            
        }

        private void AddCommonRules()
        {
            // Nome must be non-empty and at most 64 characters; because the setter trims, a value
            // of only spaces counts as empty.
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Nome", 64)); 
            // Descricao follows the same pattern with a 255-character limit.
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "Descricao");
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Descricao", 255)); 
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "InclusaoDataHoraString");
            // Bidirectional dependency: a change through either InclusaoDataHora or
            // InclusaoDataHoraString rechecks the other's rules, so the required-text rule follows
            // date changes made through either property.
            ValidationRules.AddDependantProperty("InclusaoDataHora", "InclusaoDataHoraString", true); 
        }
        
        protected override void AddBusinessRules()
        {
            // Common rules are registered first, then AddCustomRules, which adds none.
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Used by FotoManualList.AddNewCore; the object starts as new with rules already checked.
        /// </summary>
        internal static FotoManualChild New()
        {
            return new FotoManualChild();
        }

        /// <summary>
        /// Builds one item per reader row during FotoManualList.ExecuteFetch.
        /// </summary>
        internal static FotoManualChild Get(SafeDataReader dr)
        {
            return new FotoManualChild(dr);
        }

        private FotoManualChild()
        {  
            
            // Checking rules at construction makes a fresh object invalid until Nome and Descricao
            // are filled, even before any property is set.
            ValidationRules.CheckRules();
        }

        private FotoManualChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            // MarkOld after loading so a fetched row is neither new nor dirty; the list then
            // routes it to Update instead of Insert.
            MarkOld();

            // Rules run after the fields are loaded so broken rules reflect the stored values; a
            // stored Nome longer than 64 characters makes the object invalid right away.
            ValidationRules.CheckRules();

            FetchChildren(dr);
            StoreFields();
        }
        
        private void FetchObject(SafeDataReader dr)
        {
            // Any read or cast failure, such as a missing column, is rethrown as
            // DataReaderException carrying the original exception.
            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _sIVPP_OrdensServicoId = dr.GetGuid("SIVPP_OrdensServicoId");
                _sIVPP_CIVId = dr.GetGuid("SIVPP_CIVId");
                _sIVPP_CIPPId = dr.GetGuid("SIVPP_CIPPId");
                _nome = dr.GetString("Nome");
                _descricao = dr.GetString("Descricao");
                _exibir = dr.GetBoolean("Exibir");
                // Keeps the EmptyIsMin setting of the default SmartDate and marks the read value
                // as local time.
                _inclusaoDataHora = dr.GetSmartDate("InclusaoDataHora", _inclusaoDataHora.EmptyIsMin, DateTimeKind.Local);
                _imagem = (byte[])dr["Imagem"];
            }
            catch(Exception ex)
            {
                throw new Csla.DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
            
        }
        
        internal void Insert(SqlConnection cn, FotoManualList parent)
        {
            // A clean object is skipped, so no row is added for it.
            if (!IsDirty)
                return;

            ExecuteInsert(cn, parent);

            
            // MarkOld turns the object into an existing, clean one, so the next save of the list
            // calls Update instead of inserting the same Id again.
            MarkOld();

            UpdateChildren(cn);
        }

        private void ExecuteInsert(SqlConnection cn, FotoManualList parent)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_FotosManual_Add";
                AddInsertParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        private void AddInsertParameters(SqlCommand cm, FotoManualList parent)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
            
            // CIV and CIPP links are optional: Guid.Empty is sent as DBNull, while
            // Principal_EmpresasId and SIVPP_OrdensServicoId are sent as given even when empty.
            if (_sIVPP_CIVId != System.Guid.Empty)
                cm.Parameters.AddWithValue("@SIVPP_CIVId", _sIVPP_CIVId);
            else
                cm.Parameters.Add("@SIVPP_CIVId", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            
            if (_sIVPP_CIPPId != System.Guid.Empty)
                cm.Parameters.AddWithValue("@SIVPP_CIPPId", _sIVPP_CIPPId);
            else
                cm.Parameters.Add("@SIVPP_CIPPId", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@Exibir", _exibir);
            // DBValue gives DBNull when the SmartDate is empty, otherwise the date.
            cm.Parameters.AddWithValue("@InclusaoDataHora", _inclusaoDataHora.DBValue);
            
            // Null, empty and one-byte arrays, including the default placeholder, become a NULL
            // image; a two-byte array is the smallest one sent as data.
            if (_imagem != null && _imagem.Length > 1)
                cm.Parameters.AddWithValue("@Imagem", _imagem);
            else
                cm.Parameters.Add("@Imagem", SqlDbType.Image).Value = DBNull.Value;
        }
        
        internal void Update(SqlConnection cn, FotoManualList parent)
        {
            if (!IsDirty)
                return;

            // Only a change to the object's own fields runs the update procedure; UpdateChildren
            // and NotifyUpdated run whenever the IsDirty check above passed.
            if (base.IsDirty)
            {
                ExecuteUpdate(cn, parent);
                // Marking old resets IsDirty after a successful update; if ExecuteNonQuery throws,
                // the object stays dirty and will be sent again on the next save.
                MarkOld();
            }

            UpdateChildren(cn);

            NotifyUpdated();
        }

        private void ExecuteUpdate(SqlConnection cn, FotoManualList parent)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_FotosManual_Update";

                AddUpdateParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        private void AddUpdateParameters(SqlCommand cm, FotoManualList parent)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
            
            if (_sIVPP_CIVId != System.Guid.Empty)
                cm.Parameters.AddWithValue("@SIVPP_CIVId", _sIVPP_CIVId);
            else
                cm.Parameters.Add("@SIVPP_CIVId", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            
            if (_sIVPP_CIPPId != System.Guid.Empty)
                cm.Parameters.AddWithValue("@SIVPP_CIPPId", _sIVPP_CIPPId);
            else
                cm.Parameters.Add("@SIVPP_CIPPId", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@Exibir", _exibir);
            cm.Parameters.AddWithValue("@InclusaoDataHora", _inclusaoDataHora.DBValue);
            
            if (_imagem != null && _imagem.Length > 1)
                cm.Parameters.AddWithValue("@Imagem", _imagem);
            else
                cm.Parameters.Add("@Imagem", SqlDbType.Image).Value = DBNull.Value;
        }

        private void UpdateChildren(SqlConnection cn)
        {
            
        }

        internal void DeleteSelf(SqlConnection cn)
        {
            if (!IsDirty)
                return;

            // A new object has no row yet, so removing it needs no delete.
            if (base.IsNew)
                return;

            ExecuteDelete(cn);

            // MarkNew after the delete leaves the object treated as unsaved, matching that its row
            // no longer exists.
            MarkNew();

            NotifyDeleted();
        }

        private void ExecuteDelete(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_FotosManual_Delete";
            
                // Only the Id is passed to pick the row to delete.
                cm.Parameters.AddWithValue("@Id", _id);                
                cm.ExecuteNonQuery();
            }
        }
        #endregion
    }
}
