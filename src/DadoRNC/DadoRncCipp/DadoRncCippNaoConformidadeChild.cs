/*
 * Holds one nonconformity entry of a CIPP RNC record as an editable CSLA child object, with the
 * chosen nonconformity id, an extra description, a disposition and an inspection document. Item
 * and Descricao are not stored in this row: ObterNaoConformidade copies them from
 * NaoConformidadeViewListInfo whenever the nonconformity id is set or the row is fetched. The
 * owning list creates children with New or Get(SafeDataReader), then calls Insert, Update or
 * DeleteSelf with an open SqlConnection and the parent DadoRncCipp. Each of those runs one stored
 * procedure and then adjusts the CSLA new/old state.
 */
using System;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.ComponentModel;
using OtimizaCsla;

using System.Data;
using System.Data.SqlClient;

using Library = PrincipalLibrary;
using PrincipalLibrary;
using PrincipalLibrary.Historicos;

namespace SIVPP.Library.DadoRNC.DadoRncCipp
{
    [Serializable]
    public class DadoRncCippNaoConformidadeChild : HistoricoBusinessBase<DadoRncCippNaoConformidadeChild>
    {
        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Only FetchObject fills this field; inserts and updates send parent.Id instead, so on a
        /// new child it stays Guid.Empty in memory.
        /// </summary>
        private Guid _sIVPP_DadosRNCCIPPId = Guid.Empty;
        private Guid _sIVPP_NaoConformidadesId = Guid.Empty;
        private string _descricaoAdicional = string.Empty;
        /// <summary>
        /// Item and Descricao are never read from this child's own row and are never saved; they
        /// come only from the nonconformity lookup.
        /// </summary>
        private string _item = string.Empty;
        private string _descricao = string.Empty;
        private string _disposicao = string.Empty;
        private string _documentoInspecao = string.Empty;

        #region Business Properties and Methods 

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="Id"/>.
        /// </summary>
        [NotNotifyPropertyChange]
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Obtém o valor para a propriedade <see cref="SIVPP_DadosRNCCIPPId"/>.
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid SIVPP_DadosRNCCIPPId
        {
            get { return _sIVPP_DadosRNCCIPPId; }
        }

        /// <summary>
        /// Obtém ou define o valor para a propriedade <see cref="SIVPP_NaoConformidadesId"/>.
        /// </summary>
        /// <value>The SIVPP_ NaoConformidades Id.</value>
        [NotNotifyPropertyChange]
        public Guid SIVPP_NaoConformidadesId
        {
            get { return _sIVPP_NaoConformidadesId; }
            set
            {
                // Assigning the current id again does nothing: no lookup, no dirty mark and no
                // rule recheck.
                if (!_sIVPP_NaoConformidadesId.Equals(value))
                {
                    _sIVPP_NaoConformidadesId = value;

                    // Runs before PropertyHasChanged, so Item and Descricao already match the new
                    // id when change listeners run.
                    ObterNaoConformidade();

                    PropertyHasChanged("SIVPP_NaoConformidadesId");
                }
            }
        }

        /// <summary>
        /// Obtém ou define o valor para a propriedade <see cref="DescricaoAdicional"/>.
        /// </summary>
        /// <value>The Descricao Adicional.</value>
        public string DescricaoAdicional
        {
            get { return _descricaoAdicional; }
            set
            {
                // Null becomes empty and outer spaces are dropped, so "  abc " is stored as "abc",
                // and a value that differs only by outer spaces counts as unchanged; Disposicao
                // and DocumentoInspecao normalise the same way.
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_descricaoAdicional.Equals(value))
                {
                    _descricaoAdicional = value;
                    PropertyHasChanged("DescricaoAdicional");
                }
            }
        }

        public string Item
        {
            get 
            {
                return _item;
            }
        }

        public string Descricao
        {
            get
            {
                return _descricao;
            }
        }

        public string Disposicao
        {
            get
            {
                return _disposicao;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_disposicao.Equals(value))
                {
                    _disposicao = value;
                    PropertyHasChanged("Disposicao");
                }
            }
        }

        public string DocumentoInspecao
        {
            get
            {
                return _documentoInspecao;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_documentoInspecao.Equals(value))
                {
                    _documentoInspecao = value;
                    PropertyHasChanged("DocumentoInspecao");
                }
            }
        }

        /// <summary>
        /// Atributos da propriedade Item / Descrição + Descrção Adicional
        /// </summary>
        public string DescricaoDescricaoAdicional
        {
            get
            {
                // Always joins with " - ": a Descricao of "abc" and an extra description of "def"
                // give "abc - def", and with both empty the result is " - ".
                return string.Format("{0} - {1}", _descricao, _descricaoAdicional);
            }
        }

        #endregion

        #region Identity

        /// <summary>
        /// Retorna o valor da propriedade Id.
        /// </summary>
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
            // Regras Comúns Validation Rules

            // Rule  SIVPP_NaoConformidadesId
            ValidationRules.AddRule(CommonRules.GuidRequired, "SIVPP_NaoConformidadesId", "O campo 'Nao Confomidade' é obrigatório");

            // Rule  DescricaoAdicional
            ValidationRules.AddRule(CommonRules.StringRequired, "DescricaoAdicional", "O campo 'Descrição Adicional' é obrigatório");
            // DescricaoAdicional must be non-empty and at most 255 characters; because the setter
            // trims, a value made only of spaces fails the required rule.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DescricaoAdicional", 255));

            // Rule  DocumentoInspecao
            ValidationRules.AddRule(CommonRules.StringRequired, "DocumentoInspecao", "O campo 'Documento de Inspeção' é obrigatório");
            // DocumentoInspecao is required and limited to 10 characters, while Disposicao may be
            // empty but is capped at 255.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DocumentoInspecao", 10));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Disposicao", 255));
            
        }


        /// <summary>
        /// Valida as propriedades de negócio.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Cria um objeto novo.
        /// </summary>
        public static DadoRncCippNaoConformidadeChild New()
        {
            return new DadoRncCippNaoConformidadeChild();
        }

        internal static DadoRncCippNaoConformidadeChild Get(SafeDataReader dr)
        {
            return new DadoRncCippNaoConformidadeChild(dr);
        }

        private DadoRncCippNaoConformidadeChild()
        {
            // Runs every rule at creation, so a new child starts invalid until a nonconformity id,
            // an extra description and an inspection document are set.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Carregando um objeto existente via SafeDataReader.
        /// </summary>
        /// <param name="dr">O SafeDataReader para carregar valores.</param>
        private DadoRncCippNaoConformidadeChild(SafeDataReader dr)
        {
            // Reached only through Get, which the list calls once per row; the reader must already
            // be positioned on that row.
            Fetch(dr);
        }

        #endregion

        #region Data Access - Fetch


        /// <summary>
        /// Carrega os valores do objeto a partir do SafeDataReader.
        /// </summary>
        /// <param name="dr">O SafeDataReader para carregar valores.</param>
        private void Fetch(SafeDataReader dr)
        {
            // prova o dado
            this.FetchObject(dr);
            // FetchObject assigned the fields directly, bypassing the setters, so marking old here
            // leaves a freshly loaded child neither new nor dirty. CheckRules then records broken
            // rules for the stored values; for example, a row with an empty DocumentoInspecao
            // loads as invalid.
            this.MarkOld();
            ValidationRules.CheckRules();

            //Método responsavel por carregar todos os dados filhos
            this.FetchChildren(dr);

            // Runs last, after Item and Descricao have been filled by the lookup.
            base.StoreFields();
        }

        /// <summary>
        /// Obtém as propriedades do objeto.
        /// </summary>
        /// <param name="dr">O SafeDataReader para carregar valores.</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _sIVPP_DadosRNCCIPPId = dr.GetGuid("SIVPP_DadosRNCCIPPId");
                _sIVPP_NaoConformidadesId = dr.GetGuid("SIVPP_NaoConformidadesId");
                _descricaoAdicional = dr.GetString("DescricaoAdicional");
                _disposicao = dr.GetString("Disposicao");
                _documentoInspecao = dr.GetString("DocumentoInspecao");
            }

            catch (Exception e)
            {
                // Any failure while reading a column is rethrown wrapped in DataReaderException.
                throw new DataReaderException(e);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
            // The only child data is the nonconformity's Item and Descricao, looked up by the id
            // just read.
            ObterNaoConformidade();
        }

        #endregion

        #region Data Access - Insert


        /// <summary>
        /// Insere um novo objeto em outro objeto filho.
        /// </summary>
        /// <param name="parent">The parent object.</param>
        /// <param name="cn">SqlConnection passada pelo <see cref="DataPortal"/>.</param>
        internal void Insert(SqlConnection cn, DadoRncCipp parent)
        {
            // Returns without writing when nothing changed; the list calls Insert only for
            // children whose IsNew flag is set.
            if (!IsDirty)
                return;

            //inclui um dado pai
            ExecuteInsert(cn, parent);

            //marca como old
            MarkOld();

            //inclui os dados filhos relacionados
            UpdateChildren(cn);
        }

        private void ExecuteInsert(SqlConnection cn, DadoRncCipp parent)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_DadosRncNaoConformidades_Add";
                //popula os parametros
                AddInsertParameters(cm, parent);
                cm.ExecuteNonQuery();

            }
        }

        private void AddInsertParameters(SqlCommand cm, DadoRncCipp parent)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            // The foreign key comes from the parent passed in, so the child is saved under
            // whichever DadoRncCipp is saving it.
            cm.Parameters.AddWithValue("@SIVPP_DadosRNCCIPPId", parent.Id);
            cm.Parameters.AddWithValue("@SIVPP_NaoConformidadesId", _sIVPP_NaoConformidadesId);
            cm.Parameters.AddWithValue("@DescricaoAdicional", _descricaoAdicional);
            cm.Parameters.AddWithValue("@Disposicao", _disposicao);
            cm.Parameters.AddWithValue("@DocumentoInspecao", _documentoInspecao);    
        }

        #endregion

        #region Data Access - Update

        /// <summary>
        /// Atualiza o objeto de negócio.
        /// </summary>
        /// <param name="cn">SqlConnection passada pelo <see cref="DataPortal"/>.</param>
        internal void Update(SqlConnection cn, DadoRncCipp parent)
        {
            if (!IsDirty)
                return;

            // Checks the base class's dirty flag separately from IsDirty. The row is written only
            // when that flag is set, while UpdateChildren and NotifyUpdated run whenever IsDirty
            // is true.
            if (base.IsDirty)
            {
                ExecuteUpdate(cn, parent);

                //marca o objeto como old
                MarkOld();
            }

            UpdateChildren(cn);

            NotifyUpdated();
        }

        private void ExecuteUpdate(SqlConnection cn, DadoRncCipp parent)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_DadosRncNaoConformidades_Update";
                //popula os parametros
                AddUpdateParameters(cm, parent);
                cm.ExecuteNonQuery();

            }
        }

        private void AddUpdateParameters(SqlCommand cm, DadoRncCipp parent)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            // Sends the same six parameters as the insert, again with the parent key taken from
            // parent.Id.
            cm.Parameters.AddWithValue("@SIVPP_DadosRNCCIPPId", parent.Id);
            cm.Parameters.AddWithValue("@SIVPP_NaoConformidadesId", _sIVPP_NaoConformidadesId);
            cm.Parameters.AddWithValue("@DescricaoAdicional", _descricaoAdicional);
            cm.Parameters.AddWithValue("@Disposicao", _disposicao);
            cm.Parameters.AddWithValue("@DocumentoInspecao", _documentoInspecao);

        }

        /// <summary>
        /// Has no body; Insert and Update still call it after writing the row.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
            
        }

        #endregion

        #region Data Access - DeleteSelf

       /// <summary>
        /// Exclui o objeto de negócio.
        /// </summary>
        /// <param name="cn">SqlConnection passada pelo <see cref="DataPortal"/>.</param>
        internal void DeleteSelf(SqlConnection cn)
        {
            if (!IsDirty)
                return;

            // A child that was never saved has no row to remove, so it returns before any database
            // call.
            if (IsNew)
                return;

            // Deletes by Id only. Afterwards MarkNew flags the object as new, so saving it again
            // would go through Insert rather than Update.
            ExecuteDelete(cn);

            // marca o objeto novo
            MarkNew();
            NotifyDeleted();
        }

        private void ExecuteDelete(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_DadosRncNaoConformidades_Delete";
                cm.Parameters.AddWithValue("@Id", _id);
                cm.ExecuteNonQuery();

            }
        }

        #endregion

        #region "Métodos"
        private void ObterNaoConformidade()
        {
            // Each call runs a fresh lookup for the current id; Guid.Empty also triggers one.
            var naoConformidade = NaoConformidade.NaoConformidadeViewListInfo.GetById(_sIVPP_NaoConformidadesId);
            // Only the first row returned is used. If there are no rows, _item and _descricao keep
            // their previous values.
            if (naoConformidade.Count > 0)
            {
                _item = naoConformidade[0].Item;
                _descricao = naoConformidade[0].Descricao;
            }
                
        }
        #endregion
    }

}
