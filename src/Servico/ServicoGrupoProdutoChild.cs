/*
 * Represents one product group linked to a service, as an editable child holding the group's
 * order, four numeric bands (T10 to T20) and its incompatible groups. New takes a group name and
 * copies the order and band values from the first matching group record. Get fills every field
 * from a reader row and marks the item as stored. The owning list saves it through stored
 * procedures with an open connection and the parent Servico, and only the Id, the parent Id and
 * the group name are written.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using CoreLibrary.Business;
using PrincipalLibrary.Historicos;

namespace SIVPP.Library.Servico
{
    [Serializable()]
    public class ServicoGrupoProdutoChild : HistoricoBusinessBase<ServicoGrupoProdutoChild>, SIVPP.Library.GrupoProduto.IGrupoProduto
    {
        #region Campos

        /// <summary>
        /// A fresh Guid is created for each new item and replaced by the stored Id when fetched.
        /// </summary>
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
                // This is the only settable property; a different value marks the object dirty.
                if (!_sIVPP_ServicosId.Equals(value))
                {
                    _sIVPP_ServicosId = value;
                    PropertyHasChanged("SIVPP_ServicosId");
                }
            }
        }
        #endregion

        #region Grupo

        private string _grupo = String.Empty;
        /// <summary>
        /// There is no setter, so the name is fixed at construction or fetch.
        /// </summary>
        public string Grupo
        {
            get { return _grupo; }
        }
        #endregion
        #region Ordem

        private int _ordem = 0;
        public int Ordem
        {
            get { return _ordem; }
        }
        #endregion
        #region T10

        private int _t10 = 0;
        public int T10
        {
            get { return _t10; }
        }
        #endregion
        #region T10A15

        private int _t10A15 = 0;
        public int T10A15
        {
            get { return _t10A15; }
        }
        #endregion
        #region T15A20

        private int _t15A20 = 0;
        public int T15A20
        {
            get { return _t15A20; }
        }
        #endregion
        #region T20

        private int _t20 = 0;
        public int T20
        {
            get { return _t20; }
        }
        #endregion
        #region GruposProdutosIncompativeis

        /// <summary>
        /// Filled only from a reader row; PreencherGrupos does not set it, so a new item has it
        /// empty.
        /// </summary>
        private string _gruposProdutosIncompativeis = String.Empty;
        public string GruposProdutosIncompativeis
        {
            get { return _gruposProdutosIncompativeis; }
        }
        #endregion
        #endregion

        #region Metodos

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
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "Grupo");
            // Grupo is required and limited to 50 characters, and both construction paths check
            // these rules.
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Grupo", 50));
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

        private ServicoGrupoProdutoChild(string grupo)
        {
            _grupo = grupo;
            // The group lookup runs before CheckRules, so construction needs database access; the
            // name is stored as given, without trimming.
            PreencherGrupos();

            ValidationRules.CheckRules();
        }   
     
        private ServicoGrupoProdutoChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Factory Methods

        internal static ServicoGrupoProdutoChild New(string grupo)
        {
            return new ServicoGrupoProdutoChild(grupo);
        }

        internal static ServicoGrupoProdutoChild Get(SafeDataReader dr)
        {
            return new ServicoGrupoProdutoChild(dr);
        }

        #endregion

        #region Data Access - Fetch

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            // MarkOld runs before the rule check: the item counts as stored and clean, yet it
            // still reports broken rules for bad data.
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
                _grupo = dr.GetString("Grupo");
                _ordem = dr.GetInt32("Ordem");
                _t10 = dr.GetInt32("T10");
                _t10A15 = dr.GetInt32("T10A15");
                _t15A20 = dr.GetInt32("T15A20");
                _t20 = dr.GetInt32("T20");
                _gruposProdutosIncompativeis = dr.GetString("GruposProdutosIncompativeis");
            }
            catch (Exception ex)
            {
                // Any read failure, such as a missing column or an unexpected column type, is
                // wrapped in DataReaderException.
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
                cm.CommandText = "SIVPP_ServicosGruposProdutos_Add";
                AddInsertParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        private void AddInsertParameters(SqlCommand cm, Servico parent)
        {
            //// Adiciona parâmetros de chave primária
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@SIVPP_ServicosId", parent.Id);
            // Ordem, the T bands and GruposProdutosIncompativeis are not sent; only Id, the parent
            // Id and Grupo are written.
            cm.Parameters.AddWithValue("@Grupo", _grupo);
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
                cm.CommandText = "SIVPP_ServicosGruposProdutos_Update";
                AddUpdateParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        private void AddUpdateParameters(SqlCommand cm, Servico parent)
        {
            //// Adiciona parâmetros de chave primária
            cm.Parameters.AddWithValue("@Id", _id);
            // The parent's Id is sent, not the SIVPP_ServicosId field.
            cm.Parameters.AddWithValue("@SIVPP_ServicosId", parent.Id);
            cm.Parameters.AddWithValue("@Grupo", _grupo);
        }
        #endregion

        #region Data Access - Update Child Lists

        private void UpdateChildren(SqlConnection cn)
        {
        }
        #endregion

        #region Data Access - Delete

        /// <summary>
        /// Only items that are dirty and already stored are deleted; MarkNew afterwards records
        /// that the row no longer exists.
        /// </summary>
        internal void DeleteSelf(SqlConnection cn)
        {
            // if we're not dirty then don't update the database
            if (!IsDirty) return;

            // if we're new then don't update the database
            if (IsNew) return;

            ExecuteDelete(cn);
            MarkNew();
        }

        private void ExecuteDelete(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ServicosGruposProdutos_Delete";
                cm.Parameters.AddWithValue("@Id", _id);
                cm.ExecuteNonQuery();
            }
        }

        #endregion

        #region Metodos

        private void PreencherGrupos()
        {
            SIVPP.Library.GrupoProduto.GrupoProdutoViewListInfo grupoProdutoViewList = SIVPP.Library.GrupoProduto.GrupoProdutoViewListInfo.GetByNome(_grupo);

            // With no match, the order and band values keep their default of 0; with several
            // matches, the first one returned wins.
            if (grupoProdutoViewList.Count > 0)
            {
                _ordem = grupoProdutoViewList[0].Ordem;
                _t10 = grupoProdutoViewList[0].T10;
                _t10A15 = grupoProdutoViewList[0].T10A15;
                _t15A20 = grupoProdutoViewList[0].T15A20;
                _t20 = grupoProdutoViewList[0].T20;
            }
        }
        #endregion
    }
}
