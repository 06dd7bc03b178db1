/*
 * Represents one inspection-document standard (norma) linked to a service, as an editable child
 * object saved through stored procedures. New builds an item from a norma name and looks that
 * document up to copy its NormasDeContrucao flag. Get builds one from a reader row and marks it as
 * already stored. The owning list calls Insert, Update or DeleteSelf with an open connection and
 * the parent Servico, whose Id is written as the foreign key.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;
using CoreLibrary.Business;
using PrincipalLibrary.Historicos;

namespace SIVPP.Library.Servico
{
    [Serializable()]
    public class ServicoDocumentoInspecaoChild : HistoricoBusinessBase<ServicoDocumentoInspecaoChild>
    {
        #region Campos

        private Guid _id = Guid.NewGuid();
        [System.ComponentModel.DataObjectField(true, false)]
        [NotNotifyPropertyChange()]
        public Guid Id
        {
            get { return _id; }
        }
        #region SIVPP_ServicosId

        private Guid _sIVPP_ServicosId = Guid.Empty;

        [NotNotifyPropertyChange()]
        public Guid SIVPP_ServicosId
        {
            get { return _sIVPP_ServicosId; }
            set
            {
                // Only a different value marks the object dirty through PropertyHasChanged.
                if (!_sIVPP_ServicosId.Equals(value))
                {
                    _sIVPP_ServicosId = value;
                    PropertyHasChanged("SIVPP_ServicosId");
                }
            }
        }
        #endregion

        #region Norma

        private string _norma = String.Empty;
        public string Norma
        {
            get { return _norma; }
            set
            {
                // Null becomes empty and whitespace is trimmed before the comparison, so setting "
                // X " over "X" changes nothing.
                if (value == null)
                    value = String.Empty;
                value = value.Trim();
                if (!_norma.Equals(value))
                {
                    _norma = value;
                    PropertyHasChanged("Norma");
                }
            }
        }
        #endregion

        #region NormasDeContrucao

        private bool _normasDeContrucao = false;
        public bool NormasDeContrucao
        {
            get { return _normasDeContrucao; }
            set
            {
                if (!_normasDeContrucao.Equals(value))
                {
                    _normasDeContrucao = value;
                    PropertyHasChanged("NormasDeContrucao");
                }
            }
        }
        #endregion
        #endregion

        #region Metodos

        /// <summary>
        /// CSLA uses this value as the object's identity; here it is the row Id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion

        #region Validacao

        private void AddCustomRules()
        {
        }
        private void AddCommonRules()
        {
            //Adiciona regras de validacao declarativas
            ValidationRules.AddRule(CommonRules.StringRequired, "Norma");
            // Norma is required and limited to 50 characters. Both constructors check these rules,
            // so an empty or over-long Norma leaves the object invalid.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Norma", 50));
        }
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Critérios

        #endregion

        #region Construtores

        /// <summary>
        /// The norma is stored untrimmed here, unlike in the setter. AtualizaNorma runs a database
        /// lookup before the rules are checked, so construction needs database access.
        /// </summary>
        private ServicoDocumentoInspecaoChild(string norma)
        {
            _norma = norma;
            AtualizaNorma();

            ValidationRules.CheckRules();
        }   
     
        private ServicoDocumentoInspecaoChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Factory Methods

        internal static ServicoDocumentoInspecaoChild New(string norma)
        {
            return new ServicoDocumentoInspecaoChild(norma);
        }

        internal static ServicoDocumentoInspecaoChild Get(SafeDataReader dr)
        {
            return new ServicoDocumentoInspecaoChild(dr);
        }

        #endregion

        #region Data Access - Fetch

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            // MarkOld marks the item as existing and clean, so a later save updates rather than
            // inserts. Rules are checked afterwards, so a stored row that breaks them shows as
            // invalid.
            MarkOld();
            ValidationRules.CheckRules();
            FetchChildren(dr);
        }
       
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _sIVPP_ServicosId = dr.GetGuid("SIVPP_ServicosId");
                _norma = dr.GetString("Norma");
                _normasDeContrucao = dr.GetBoolean("NormasDeContrucao");
            }
            catch (Exception ex)
            {
                // Any read failure, such as a missing column, is wrapped in DataReaderException.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion

        #region Data Access - Insert

        internal void Insert(SqlConnection cn, Servico parent)
        {
            // A newly created item is dirty, so it passes this check and is inserted.
            if (!IsDirty) return;

            ExecuteInsert(cn, parent);
            MarkOld();
            UpdateChildren(cn);
        }

        private void ExecuteInsert(SqlConnection cn, Servico parent)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ServicosDocumentosInspecoes_Add";
                AddInsertParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        private void AddInsertParameters(SqlCommand cm, Servico parent)
        {
            //// Adiciona parâmetros de chave primária
            cm.Parameters.AddWithValue("@Id", _id);
            // The parent's Id is sent, not _sIVPP_ServicosId, so on insert and update the stored
            // link follows the parent passed in.
            cm.Parameters.AddWithValue("@SIVPP_ServicosId", parent.Id);
            cm.Parameters.AddWithValue("@Norma", _norma);
            cm.Parameters.AddWithValue("@NormasDeContrucao", _normasDeContrucao);
        }
        #endregion

        #region Data Access - Update

        internal void Update(SqlConnection cn, Servico parent)
        {
            // Clean items write nothing and skip UpdateChildren.
            if (!IsDirty) 
                return;

            if (this.IsDirty)
            {
                ExecuteUpdate(cn, parent);
                MarkOld();
            }

             UpdateChildren(cn);
        }
        
        private void ExecuteUpdate(SqlConnection cn, Servico parent)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ServicosDocumentosInspecoes_Update";
                AddUpdateParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        private void AddUpdateParameters(SqlCommand cm, Servico parent)
        {
            //// Adiciona parâmetros de chave primária
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@SIVPP_ServicosId", parent.Id);
            cm.Parameters.AddWithValue("@Norma", _norma);
            cm.Parameters.AddWithValue("@NormasDeContrucao", _normasDeContrucao);
        }
        #endregion

        #region Data Access - Update Child Lists

        private void UpdateChildren(SqlConnection cn)
        {
        }
        #endregion

        #region Data Access - Delete

        /// <summary>
        /// Clean items return before the IsNew check. New items never reached the database, so
        /// there is nothing to delete for them.
        /// </summary>
        internal void DeleteSelf(SqlConnection cn)
        {
            // if we're not dirty then don't update the database
            if (!IsDirty) return;

            // if we're new then don't update the database
            if (IsNew) return;

            ExecuteDelete(cn);
            // MarkNew records that the item no longer has a stored row.
            MarkNew();
        }

        private void ExecuteDelete(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ServicosDocumentosInspecoes_Delete";
                cm.Parameters.AddWithValue("@Id", _id);
                cm.ExecuteNonQuery();
            }
        }

        #endregion

        #region Metodos

        private void AtualizaNorma()
        {
            // Takes the first document whose name matches _norma; with no match,
            // _normasDeContrucao keeps its value, false for a new item.
            SIVPP.Library.DocumentoInspecao.DocumentoInspecaoListValueViewListInfo documentoInspecaoList = SIVPP.Library.DocumentoInspecao.DocumentoInspecaoListValueViewListInfo.GetDocumentoInspecaoByNome(_norma);

            if (documentoInspecaoList.Count > 0)
            {
                _normasDeContrucao = documentoInspecaoList[0].NormasDeContrucao;
            }
        }
        #endregion
    }
}
