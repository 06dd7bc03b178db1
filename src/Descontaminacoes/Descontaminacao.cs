/*
 * Creates, loads, saves and deletes one decontamination record belonging to an inspection, using
 * CSLA data portal methods that call SQL Server stored procedures. New goes through
 * DataPortal_Create, which prepares nine numbered compartments and an empty purpose list, and
 * reads a provisional next number. Get goes through DataPortal_Fetch, which reads the record and
 * then two more result sets for the child lists. Save stores the record itself through the insert
 * or update path, then saves the compartment and purpose lists of the instance it returns. The Try
 * methods wrap each factory call and report failures in a message object instead of throwing.
 */
namespace SIVPP.Library.Descontaminacoes
{
    using System;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Data;
    using Csla.Validation;
    using Otimiza;
    using OtimizaCsla;
    using PrincipalLibrary.Historicos;
    using SIVPP.Library.Descontaminacoes.Compartimentos;
    using SIVPP.Library.Descontaminacoes.Finalidades;

    [Serializable()]
    public class Descontaminacao : HistoricoBusinessBase<Descontaminacao>
    {
        #region Atributos
        #region Chaves
        /// <summary>
        /// The id is generated at construction so that the children built in DataPortal_Create can
        /// carry it already; FetchObject overwrites it with the stored value.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Stays empty until DataPortal_Create copies it from the criteria or FetchObject reads it;
        /// with no setter, the inspection cannot be changed afterwards.
        /// </summary>
        private Guid _inspecaoId = Guid.Empty;
        private Guid _tipoDescontaminacaoId = Guid.Empty;
        /// <summary>
        /// Guid.Empty breaks the GuidRequired rule added in AddCommonRules, so a new record is
        /// invalid until a user is assigned; the same holds for the type id above.
        /// </summary>
        private Guid _usuarioId = Guid.Empty;
        #endregion

        /// <summary>
        /// Stays 0 until ObterProximoNumero or FetchObject assigns it.
        /// </summary>
        private int _numeroDescontaminacao = 0;
        /// <summary>
        /// A new record starts with the current date; both date properties read and write this
        /// single SmartDate.
        /// </summary>
        private SmartDate _dataDescontaminacao = new SmartDate(InternalDateTime.Now);
        private string _observacoes = string.Empty;

        /// <summary>
        /// Both lists stay null until Create or Fetch fills them. Save reads them without a null
        /// check.
        /// </summary>
        private CompartimentoList _listaCompartimentos = null;
        private FinalidadeList _listaFinalidades = null;
        #endregion

        #region Propriedades
        #region Chaves
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        [NotNotifyPropertyChange]
        public Guid InspecaoId
        {
            get { return _inspecaoId; }
        }

        [NotNotifyPropertyChange]
        public Guid TipoDescontaminacaoId
        {
            get { return _tipoDescontaminacaoId; }
            set
            {
                // Only a real change calls PropertyHasChanged, which marks the object dirty and
                // reruns this property's rules; assigning the same value leaves IsDirty as it was.
                if (!_tipoDescontaminacaoId.Equals(value))
                {
                    _tipoDescontaminacaoId = value;
                    PropertyHasChanged("TipoDescontaminacaoId");
                }
            }
        }

        [NotNotifyPropertyChange]
        public Guid UsuarioId
        {
            get { return _usuarioId; }
            set
            {
                if (!_usuarioId.Equals(value))
                {
                    _usuarioId = value;
                    PropertyHasChanged("UsuarioId");
                }
            }
        }
        #endregion

        public int NumeroDescontaminacao
        {
            get
            {
                return _numeroDescontaminacao;
            }
            set
            {
                if (!_numeroDescontaminacao.Equals(value))
                {
                    _numeroDescontaminacao = value;
                    PropertyHasChanged("NumeroDescontaminacao");
                }
            }
        }

        public DateTime DataDescontaminacao
        {
            get { return _dataDescontaminacao.Date; }
            set
            {
                if (!_dataDescontaminacao.Date.Equals(value))
                {
                    _dataDescontaminacao = new SmartDate(value);
                    PropertyHasChanged("DataDescontaminacao");
                }
            }
        }

        [NotNotifyPropertyChange]
        public string DataDescontaminacaoString
        {
            get { return _dataDescontaminacao.Text; }
            set
            {
                // Null is stored as empty text, which gives an empty date and breaks the
                // StringRequired rule on this property.
                if (value == null) value = string.Empty;
                if (!_dataDescontaminacao.Equals(value))
                {
                    // Setting Text parses the string into the same SmartDate, so
                    // DataDescontaminacao returns the new value afterwards.
                    _dataDescontaminacao.Text = value;
                    PropertyHasChanged("DataDescontaminacaoString");
                }
            }
        }

        public string Observacoes
        {
            get { return _observacoes; }
            set
            {
                // Null becomes empty text and surrounding spaces are trimmed before the
                // comparison, so assigning " abc " when "abc" is stored does not mark the object
                // dirty.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_observacoes.Equals(value))
                {
                    _observacoes = value;
                    PropertyHasChanged("Observacoes");
                }
            }
        }

        /// <summary>
        /// Returns the list instance itself so callers edit it in place; Save later replaces the
        /// field with the list that the list's own Save returns.
        /// </summary>
        [NotNotifyPropertyChange]
        public CompartimentoList ListaCompartimentos
        {
            get { return _listaCompartimentos; }
        }

        [NotNotifyPropertyChange]
        public FinalidadeList ListaFinalidades
        {
            get { return _listaFinalidades; }
        }
        #endregion

        #region Validação
        [NotNotifyPropertyChange]
        public override bool IsDirty
        {
            // Only the compartment list is added to the object's own dirty flag; the purpose list
            // is not consulted here.
            get { return base.IsDirty || (_listaCompartimentos != null && _listaCompartimentos.IsDirty); }
        }

        [NotNotifyPropertyChange]
        public override bool IsValid
        {
            // A null list counts as valid, so before Create or Fetch the object is judged on its
            // own rules alone; after that both lists must be valid as well.
            get { return base.IsValid && (_listaFinalidades == null || _listaFinalidades.IsValid) && (_listaCompartimentos == null || _listaCompartimentos.IsValid); }
        }
        #endregion

        #region Generic Methods
        /// <summary>
        /// CSLA uses this value to compare and hash business objects, so two instances with the
        /// same id count as equal.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion

        #region Regras de Validação
        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // These messages appear in BrokenRulesCollection, which TrySave puts into its
            // ObjetoNaoValido message.
            ValidationRules.AddRule(CommonRules.GuidRequired, "UsuarioId", "O responsavel pela inspeção deve ser informado!");
            ValidationRules.AddRule(CommonRules.GuidRequired, "TipoDescontaminacaoId", "O tipo da descontaminação deve ser informado!");
            ValidationRules.AddRule(CommonRules.StringRequired, "DataDescontaminacaoString");
            // The last argument makes the link two-way, so a change through either date property
            // reruns the rules of the other and the required-text rule stays current.
            ValidationRules.AddDependantProperty("DataDescontaminacao", "DataDescontaminacaoString", true);
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Construtores
        // impede a criação sem o uso dos métodos New ou Get do Factory Method
        protected Descontaminacao() { }

        /// <summary>
        /// Returns an unsaved object whose number has already been read from the database.
        /// </summary>
        public static Descontaminacao New(Guid inspecaoId)
        {
            return DataPortal.Create<Descontaminacao>(new CreateCriteria(inspecaoId));
        }

        /// <summary>
        /// If no row matches the id, ExecuteFetch returns early: the object keeps its generated id
        /// and default fields, and both lists stay null; TryGet detects this case through HasData.
        /// </summary>
        public static Descontaminacao Get(Guid id)
        {
            return DataPortal.Fetch<Descontaminacao>(new Criteria(id));
        }

        /// <summary>
        /// Deletes by id through DataPortal_Delete without loading the object first.
        /// </summary>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }
        #endregion

        #region DataPortal
        /// <summary>
        /// RunLocal keeps creation on the client side, even though ObterProximoNumero still opens a
        /// database connection from here.
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(CreateCriteria criteria)
        {
            _inspecaoId = criteria.InspecaoId;
            _listaCompartimentos = CompartimentoList.New();
            _listaFinalidades = FinalidadeList.New(_id);
            InicializarListaCompartimentos();
            // The number read here is shown until the record is saved. The insert reads it again,
            // so two records created before either is saved receive different numbers.
            ObterProximoNumero();
            // Rules are checked after the lists and the number are in place, so the new object
            // starts with broken rules for the required user and type ids.
            ValidationRules.CheckRules();
        }

        #region Fetch
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                // A failure to open the connection is rethrown as DatabaseConnectionException
                // carrying the connection; the same pattern is repeated in every data portal
                // method below.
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
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Descontaminacao_Get";
                // The procedure is expected to return three result sets in order, the record, its
                // compartments and its purposes, and FetchChildren moves through them with
                // NextResult.
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData finds no row, rules are checked against the defaults and the
                    // lists are left null.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }

                    // FetchObject has to run first because the reader is on the row of the first
                    // result set; FetchChildren then moves it forward.
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _inspecaoId = dr.GetGuid("InspecaoId");
                _tipoDescontaminacaoId = dr.GetGuid("TipoDescontaminacaoId");
                _usuarioId = dr.GetGuid("UsuarioId");
                _numeroDescontaminacao = dr.GetInt32("NumeroDescontaminacao");
                // Passing the field's current EmptyIsMin keeps the same convention for an empty
                // value, and the date is read as local time.
                _dataDescontaminacao = dr.GetSmartDate("DataDescontaminacao", _dataDescontaminacao.EmptyIsMin, DateTimeKind.Local);
                _observacoes = dr.GetString("Observacoes");
            }
            catch (Exception ex)
            {
                // Any failure while reading or converting a column is reported as a single
                // DataReaderException.
                throw new DataReaderException(ex);
            }

            // Rules run on the loaded values so that IsValid reflects the stored data straight
            // away.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
            // Moves from the record's result set to the compartments.
            dr.NextResult();
            _listaCompartimentos = CompartimentoList.Get(dr);
            // A record stored without compartments receives the default nine, so every loaded
            // record shows compartments 1 to 9.
            if (_listaCompartimentos.Count == 0)
            {
                InicializarListaCompartimentos();
            }

            // The third result set holds the purposes.
            dr.NextResult();
            _listaFinalidades = FinalidadeList.Get(dr);
        }

        /// <summary>
        /// Opens its own connection because DataPortal_Create has none; DataPortal_Insert calls
        /// ExecuteFetchProximoNumero directly on the connection it already has open.
        /// </summary>
        private void ObterProximoNumero()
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

                ExecuteFetchProximoNumero(cn);
            }
        }
        
        private void ExecuteFetchProximoNumero(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Descontaminacao_GetProximoNumero";

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    if (!ReadData(dr))
                    {
                        // Rules are checked on this path as well, so the broken-rule state is
                        // current whether or not a row came back.
                        ValidationRules.CheckRules();
                        return;
                    }

                    FetchObjectProximoNumero(dr);
                }
            }
        }

        private void FetchObjectProximoNumero(SafeDataReader dr)
        {
            try
            {
                // The stored procedure must return a column named ProximoNumero. If no row comes
                // back, _numeroDescontaminacao is left as it was (0 on a new record).
                _numeroDescontaminacao = dr.GetInt32("ProximoNumero");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            ValidationRules.CheckRules();
        }
        #endregion

        #region Insert
        /// <summary>
        /// The order matters: the number has to be in _numeroDescontaminacao before
        /// AddInsertParameters copies it into the command.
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

                ExecuteFetchProximoNumero(cn);
                ExecuteInsert(cn);
                // The child lists are not written through this connection; Save stores them after
                // the data portal call has returned.
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Descontaminacao_Add";
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // SqlExceptions from the procedure go to CheckDataBaseRules, which turns error
                    // number 50000 into a validation exception and rethrows every other error.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            cm.Parameters.AddWithValue("@TipoDescontaminacaoId", _tipoDescontaminacaoId);
            cm.Parameters.AddWithValue("@UsuarioId", _usuarioId);
            cm.Parameters.AddWithValue("@NumeroDescontaminacao", _numeroDescontaminacao);
            // DBValue sends DBNull for an empty date instead of a minimum or maximum DateTime.
            cm.Parameters.AddWithValue("@DataDescontaminacao", _dataDescontaminacao.DBValue);
            cm.Parameters.AddWithValue("@Observacoes", _observacoes);
        }
        #endregion

        #region Update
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

                // base.IsDirty leaves out the compartment list that the overridden IsDirty adds,
                // so a change made only to compartments does not run the update procedure.
                if (base.IsDirty)
                {
                    ExecuteUpdate(cn);
                }

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Descontaminacao_Update";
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
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            cm.Parameters.AddWithValue("@TipoDescontaminacaoId", _tipoDescontaminacaoId);
            cm.Parameters.AddWithValue("@UsuarioId", _usuarioId);
            cm.Parameters.AddWithValue("@NumeroDescontaminacao", _numeroDescontaminacao);
            cm.Parameters.AddWithValue("@DataDescontaminacao", _dataDescontaminacao.DBValue);
            cm.Parameters.AddWithValue("@Observacoes", _observacoes);
        }
        #endregion

        private void UpdateChildren(SqlConnection cn)
        {
        }

        #region Delete
        /// <summary>
        /// Deferred deletion reuses the criteria path with this object's id, so both kinds of
        /// deletion run the same procedure.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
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
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Descontaminacao_Delete";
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
        /// Builds an instance from the reader's current row for use inside a parent list. MarkOld
        /// flags it as already stored, so a later save updates it instead of inserting it. Its
        /// lists stay null because FetchChildren is not called.
        /// </summary>
        internal static Descontaminacao GetChild(SafeDataReader dr)
        {
            Descontaminacao descontaminacao = new Descontaminacao();
            descontaminacao.FetchObject(dr);
            descontaminacao.MarkOld();
            return descontaminacao;
        }

        /// <summary>
        /// Returns early when the object is not dirty or is new; after the delete, the instance is
        /// marked new, so saving it again would insert it.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!this.IsDirty) return;
            if (this.IsNew) return;

            ExecuteDelete(cn, new Criteria(_id));
            this.MarkNew();
        }
        #endregion

        public override Descontaminacao Save()
        {
            // base.Save can return a new instance. The lists saved below are those of result,
            // the instance returned to the caller.
            Descontaminacao result = base.Save();

            // ApplyEdit commits any pending edit on the list before it is saved, and the field
            // then holds the list that Save returns.
            result._listaCompartimentos.ApplyEdit();
            result._listaCompartimentos = result._listaCompartimentos.Save();

            // The purpose list receives the id of the saved instance before its own save, so its
            // rows refer to the record just stored.
            result._listaFinalidades.DescontaminacaoId = result.Id;
            result._listaFinalidades.ApplyEdit();
            result._listaFinalidades = result._listaFinalidades.Save();

            return result;
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server uses error number 50000 for RAISERROR with message text and no message
            // id, so messages raised that way by the procedures reach the caller as a
            // DatabaseValidationException with their text.
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);

            throw ex;
        }
        
        #region Criteria
        /// <summary>
        /// Both criteria classes are serializable because the data portal may send them across
        /// process boundaries: this one carries the record id, and CreateCriteria carries the
        /// parent inspection id.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            public Guid Id;
            public Criteria(Guid id)
            {
                this.Id = id;
            }
        }

        [Serializable]
        protected class CreateCriteria
        {
            public Guid InspecaoId;

            public CreateCriteria(Guid inspecaoId)
            {
                this.InspecaoId = inspecaoId;
            }
        }
        #endregion
        
        #region TryMethods
        /// <summary>
        /// Returns an empty message on success; after an exception, CatchGetBlock fills the message
        /// and businessObject stays null. When verificarHasData is true and the fetch found no row,
        /// the object is still returned, but together with a not-found message naming its type.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out Descontaminacao businessObject, bool verificarHasData)
        {
            var msg = new OtimizaCoreSF.Mensagem();

            businessObject = null;
            try
            {
                businessObject = SIVPP.Library.Descontaminacoes.Descontaminacao.Get(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }

            if (verificarHasData && !businessObject.HasData)
            {
                msg = new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return msg;
            }

            return msg;
        }

        /// <summary>
        /// This overload always checks HasData.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out Descontaminacao businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// After a failure, businessObject stays null and the message comes from CatchNewBlock;
        /// otherwise the message is empty.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryNew(Guid inspecaoId, out Descontaminacao businessObject)
        {
            var msg = new OtimizaCoreSF.Mensagem();

            businessObject = null;
            try
            {
                businessObject = SIVPP.Library.Descontaminacoes.Descontaminacao.New(inspecaoId);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref msg);
            }

            return msg;
        }

        public static OtimizaCoreSF.Mensagem TryDelete(Guid id)
        {
            var msg = new OtimizaCoreSF.Mensagem();

            try
            {
                SIVPP.Library.Descontaminacoes.Descontaminacao.Delete(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// businessObject is passed by ref because Save can return another instance, and the
        /// caller's variable is replaced only when the save succeeds. A null argument or an invalid
        /// object returns a message without saving; in the invalid case the message lists the
        /// broken rules.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TrySave(ref Descontaminacao businessObject)
        {
            var msg = new OtimizaCoreSF.Mensagem();

            try
            {
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                msg = new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return msg;
            }

            try
            {
                if (!businessObject.IsValid)
                {
                    msg = new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                return msg;
                }

                // ApplyEdit closes any open edit level before the save.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref msg);
            }

            return msg;
        }
        #endregion

        /// <summary>
        /// Requires _listaCompartimentos to exist already, which both callers ensure. It adds
        /// compartments numbered 1 to 9 inclusive, each tied to this record's id.
        /// </summary>
        private void InicializarListaCompartimentos()
        {
            for (int numero = 1; numero <= 9; numero++)
            {
                CompartimentoChild compartimento = CompartimentoChild.New(_id, numero);
                _listaCompartimentos.Add(compartimento);
            }
        }
    }
}
