using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using Otimiza;
using OtimizaCoreSF;

namespace SIVPP.Library.MonitoramentoServico
{
    /// <summary>
    /// SIVPP_ServicoTempoExecucao (editable root object).<br/>
    /// This is a generated base class of <see cref="ServicoTempoExecucao"/> business object.
    /// </summary>
    [Serializable]
    public class ServicoTempoExecucao : BusinessBase<ServicoTempoExecucao>
    {
        #region Business Methods

        private Guid _id = Guid.NewGuid();
        private SmartDate _dataHoraUltimaAtualizacao = new SmartDate(InternalDateTime.Now);
        private int _intervaloExecucaoServico;
        private bool _notificacaoServicoParadoEnviada;
        private SmartDate _notificacaoEnviadaDataHora = new SmartDate(DateTime.MinValue);

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public DateTime DataHoraUltimaAtualizacao
        {
            get { return _dataHoraUltimaAtualizacao.Date; }
            set
            {
                if (!_dataHoraUltimaAtualizacao.Date.Equals(value))
                {
                    _dataHoraUltimaAtualizacao = new SmartDate(value);
                    PropertyHasChanged("DataHoraUltimaAtualizacao");
                }
            }
        }

        public string DataHoraUltimaAtualizacaoString
        {
            get { return _dataHoraUltimaAtualizacao.Text; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_dataHoraUltimaAtualizacao.Equals(value))
                {
                    _dataHoraUltimaAtualizacao.Text = value;
                    PropertyHasChanged("DataHoraUltimaAtualizacaoString");
                }
            }
        }

        public int IntervaloExecucaoServico
        {
            get { return _intervaloExecucaoServico; }
            set
            {
                if (!_intervaloExecucaoServico.Equals(value))
                {
                    _intervaloExecucaoServico = value;
                    PropertyHasChanged("IntervaloExecucaoServico");
                }
            }
        }

        public bool NotificacaoServicoParadoEnviada
        {
            get { return _notificacaoServicoParadoEnviada; }
            set
            {
                if (!_notificacaoServicoParadoEnviada.Equals(value))
                {
                    _notificacaoServicoParadoEnviada = value;
                    PropertyHasChanged("NotificacaoServicoParadoEnviada");
                }
            }
        }

        public DateTime NotificacaoEnviadaDataHora
        {
            get { return _notificacaoEnviadaDataHora.Date; }
            set
            {
                if (!_notificacaoEnviadaDataHora.Date.Equals(value))
                {
                    _notificacaoEnviadaDataHora = new SmartDate(value);
                    PropertyHasChanged("NotificacaoEnviadaDataHora");
                }
            }
        }

        public string NotificacaoEnviadaDataHoraString
        {
            get { return _notificacaoEnviadaDataHora.Text; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_notificacaoEnviadaDataHora.Equals(value))
                {
                    _notificacaoEnviadaDataHora.Text = value;
                    PropertyHasChanged("NotificacaoEnviadaDataHoraString");
                }
            }
        }

        /// <summary>
        /// Gets the unique business object identifier.
        /// </summary>
        protected override object GetIdValue()
        {

            return _id;

        }
        #endregion

        #region Validation Rules

        #region Campos a serem considerados únicos

        /// <summary>
        /// Método que inclui as validações de campo de preenchimento obrigatório, 
        /// máximo tamanho de campos de texto, reserva de memória de vetores, etc
        /// </summary>
        private void AddCustomRules()
        {
        }
        #endregion
        #region Regras Customizáveis

        /// <summary>
        /// Método que inclui as validações de campo de preenchimento obrigatório, 
        /// máximo tamanho de campos de texto, reserva de memória de vetores, etc
        /// </summary>
        private void AddCommonRules()
        {

        }
        #endregion

        /// <summary>
        /// Allows the set up of validation rules for this business object.
        /// </summary>
        /// <remarks>
        /// If overriding this method, make sure this base method is called
        /// first by your implementation.
        /// </remarks>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="ServicoTempoExecucao"/> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="ServicoTempoExecucao"/> object.</returns>
        public static ServicoTempoExecucao New()
        {
            return DataPortal.Create<ServicoTempoExecucao>();
        }

        /// <summary>
        /// Factory method. Loads a <see cref="ServicoTempoExecucao"/> object.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="ServicoTempoExecucao"/> object.</returns>
        public static ServicoTempoExecucao Get()
        {
            return DataPortal.Fetch<ServicoTempoExecucao>();
        }

        /// <summary>
        /// Factory method. Deletes a <see cref="ServicoTempoExecucao"/> object, based on given parameters.
        /// </summary>
        /// <param name="id">The Id parameter of the ServicoTempoExecucao to be deleted.</param>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Creates a new <see cref="ServicoTempoExecucao"/> object.
        /// </summary>
        /// <remarks>Constructor. This constructor is protected.</remarks>
        protected ServicoTempoExecucao()
        {
            /* require use of factory methods */
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Loads default values for the <see cref="ServicoTempoExecucao"/> object properties.
        /// </summary>

        [RunLocal()]
        protected override void DataPortal_Create()
        {
            throw new NotImplementedException("Operação não disponivel");
        }

        /// <summary>
        /// Loads a <see cref="ServicoTempoExecucao"/> object from the database.
        /// </summary>

        private void DataPortal_Fetch()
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
                ExecuteFetch(cn);
            }
        }

        /// <summary>
        /// Loads a <see cref="ServicoTempoExecucao"/> object from the database, based on given SqlConnection.
        /// </summary>
        /// <param name="cn">The SqlConnection to be used.</param>
        private void ExecuteFetch(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ServicoTempoExecucao_Get";
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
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
            // Value properties
            try
            {
                _id = dr.GetGuid("Id");
                _dataHoraUltimaAtualizacao = dr.GetSmartDate("DataHoraUltimaAtualizacao", _dataHoraUltimaAtualizacao.EmptyIsMin, DateTimeKind.Local);
                _intervaloExecucaoServico = dr.GetInt32("IntervaloExecucaoServico");
                _notificacaoServicoParadoEnviada = dr.GetBoolean("NotificacaoServicoParadoEnviada");
                _notificacaoEnviadaDataHora = dr.GetSmartDate("NotificacaoEnviadaDataHora", _dataHoraUltimaAtualizacao.EmptyIsMin, DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }

            ValidationRules.CheckRules();
        }

        /// <summary>Load child objects.</summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Inserts a new <see cref="ServicoTempoExecucao"/> object in the database.
        /// </summary>

        protected override void DataPortal_Insert()
        {
            throw new NotImplementedException("Operação não disponivel");
        }

        /// <summary>
        /// Insert a new <see cref="ServicoTempoExecucao"/> object in the database, based on given SqlConnection.
        /// </summary>
        /// <param name="cn">SqlConnection to be used.</param>

        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ServicoTempoExecucao_Add";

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

        /// <summary>
        /// Add the set parameters to the insert operation of a <see cref="ServicoTempoExecucao"/> object.
        /// </summary>
        /// <param name="cm">A reference to a SqlCommand object.</param>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@DataHoraUltimaAtualizacao", _dataHoraUltimaAtualizacao.DBValue);
            cm.Parameters.AddWithValue("@IntervaloExecucaoServico", _intervaloExecucaoServico);
            cm.Parameters.AddWithValue("@NotificacaoServicoParadoEnviada", _notificacaoServicoParadoEnviada);
            cm.Parameters.AddWithValue("@NotificacaoEnviadaDataHora", _notificacaoEnviadaDataHora.DBValue);

        }

        /// <summary>
        /// Updates in the database all changes made to the <see cref="ServicoTempoExecucao"/> object.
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
                if (this.IsDirty)
                {
                    ExecuteUpdate(cn);
                }

                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Update in the database all changes made to the <see cref="ServicoTempoExecucao"/> object.
        /// </summary>
        /// <param name="cn">SqlConnection to be used.</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ServicoTempoExecucao_Update";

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

        /// <summary>
        /// Add the set parameters to the update operation of a <see cref="ServicoTempoExecucao"/> object.
        /// </summary>
        /// <param name="cm">A reference to a SqlCommand object.</param>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@DataHoraUltimaAtualizacao", _dataHoraUltimaAtualizacao.DBValue);
            cm.Parameters.AddWithValue("@IntervaloExecucaoServico", _intervaloExecucaoServico);
            cm.Parameters.AddWithValue("@NotificacaoServicoParadoEnviada", _notificacaoServicoParadoEnviada);
            cm.Parameters.AddWithValue("@NotificacaoEnviadaDataHora", _notificacaoEnviadaDataHora.DBValue);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Self deletes the <see cref="ServicoTempoExecucao"/> object from database.
        /// </summary>

        protected override void DataPortal_DeleteSelf()
        {
            throw new NotImplementedException("Operação não disponivel");
        }

        /// <summary>
        /// Deletes the <see cref="ServicoTempoExecucao"/> object from database.
        /// </summary>
        /// <param name="criteria">The delete criteria.</param>

        private void DataPortal_Delete(Criteria criteria)
        {
            throw new NotImplementedException("Operação não disponivel");
        }

        /// <summary>
        /// Delete the <see cref="ServicoTempoExecucao"/> object from database, based on given criteria.
        /// </summary>
        /// <param name="cn">The SqlConnection to be used.</param> 
        /// <param name="criteria">The delete criteria.</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ServicoTempoExecucao_Delete";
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

        internal static ServicoTempoExecucao GetChild(SafeDataReader dr)
        {
            ServicoTempoExecucao child = new ServicoTempoExecucao();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }

        internal void DeleteChild(SqlConnection cn)
        {
            if (!IsDirty)
                return;

            if (IsNew)
                return;

            ExecuteDelete(cn, new Criteria(_id));
            MarkNew();
        }

        #endregion

        #region Save Overrides

        public override ServicoTempoExecucao Save()
        {
            return base.Save();
        }
        #endregion

        #region Check Database Rules

        private void CheckDataBaseRules(SqlException ex)
        {
            // Processa as exceçoes de banco de dados levantadas pelos Triggers
            if (ex.Number == 50000) // Trigger raiserror
                throw new DatabaseValidationException(ex.Message);

            // Envia para o código superior caso seja um exceção não de regra de negócio
            throw ex;
        }
        #endregion

        #region Criteria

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

        #region WebServices

        public static Mensagem TryGet(out ServicoTempoExecucao businessObject, bool verificarHasData)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            if (verificarHasData && !businessObject.HasData)
            {
                mensagem = new Mensagem(String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagem;
            }

            return mensagem;
        }

        public static Mensagem TryGet(out ServicoTempoExecucao businessObject)
        {
            return TryGet(out businessObject, true);
        }

        public static Mensagem TryNew(out ServicoTempoExecucao businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = New();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryDelete(Guid id)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TrySave(ref ServicoTempoExecucao businessObject)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception exception)
            {
                mensagem = new Mensagem(String.Format(MensagemDefeitoSF.ArgumentoNulo, exception.StackTrace));
                return mensagem;
            }

            try
            {
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }

                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryNotificarFuncionamento(int tempoExecucao)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                DataPortal_NotificarFuncionamento(tempoExecucao);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        private static void DataPortal_NotificarFuncionamento(int tempoExecucao)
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

                using (var cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SIVPP_ServicoTempoExecucao_NotificarFuncionamento";
                    cm.Parameters.AddWithValue("@IntervaloExecucaoServico", tempoExecucao);

                    cm.ExecuteNonQuery();
                }
            }
        }

        #endregion

    }
}
