/*
 * Represents one compartment of a decontamination record as a CSLA business object that writes
 * history entries through its base class. Callers use the static factories or the Try* wrappers.
 * DataPortal then routes each call to the matching DataPortal_* method, which opens its own
 * SqlConnection and runs a SIVPP_DescontaminacaoCompartimentos_* stored procedure. String setters
 * turn null into an empty string and trim the value, and they call PropertyHasChanged only when
 * the stored value really changes. The Try* methods catch failures and report them as a Mensagem
 * instead of throwing, so a caller checks the returned message rather than catching exceptions.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;
using PrincipalLibrary;
using OtimizaCoreSF;
using PrincipalLibrary.Historicos;

namespace SIVPP.Library.Descontaminacoes.Compartimentos
{
	/// <summary>
	/// Type: BusinessClass
	/// </summary>
	[Serializable]
	public class CompartimentoChild : HistoricoBusinessBase<CompartimentoChild>
	{
        #region Novo

        /// <summary>
        /// Label used for history log entries. For example, compartment 3 is logged as
        /// "Compartimento - 3".
        /// </summary>
        public override string HistoryLogObjectName
        {
            get { return string.Format("Compartimento - {0}", _numeroCompartimento); }
        }

        #endregion
            
        #region Membros de dados

        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Stays Guid.Empty until DataPortal_Create or FetchObject assigns the parent
        /// decontamination.
        /// </summary>
        private Guid _descontaminacaoId = Guid.Empty;
		private int _numeroCompartimento;
		private string _volume = string.Empty; 
		private string _ultimoProduto = string.Empty; 
		private string _numeroONU = string.Empty; 
		private string _classeRisco = string.Empty; 
		private string _pressaoVapor = string.Empty; 
		private string _tempo = string.Empty; 
		private string _massaVapor = string.Empty; 
		private string _volumeAr = string.Empty; 
		private string _neutralizante = string.Empty; 
		private string _numeroLacre = string.Empty; 

        #endregion

        #region Novo. Na edição da geração automática, não deve ser alterado.

        #region Propriedades
		
        /// <summary>
        /// Marked as the key field for data-binding tools. It has no setter, so only construction
        /// or FetchObject can change it.
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public Guid DescontaminacaoId
        {
            get { return _descontaminacaoId; }
            set
            {
                // Comparing first means that assigning the current value again does not mark the
                // object dirty or rerun its rules.
                if (!_descontaminacaoId.Equals(value))
                {
                    _descontaminacaoId = value;
                    PropertyHasChanged("DescontaminacaoId");
                }
            }
        }

		public int NumeroCompartimento
		{
			get { return _numeroCompartimento; }
			set
			{
                if (!_numeroCompartimento.Equals(value))
                {
                    _numeroCompartimento = value;
                    PropertyHasChanged("NumeroCompartimento");
                }
			}
		}

		public string Volume
		{
			get { return _volume; }
			set
			{
				// Null is stored as an empty string, and the value is trimmed before the
				// comparison, so "  12 " and "12" count as the same value. Every string setter
				// below follows this pattern.
				if(value == null) value = string.Empty;
				value = value.Trim();
                if(!_volume.Equals(value))
                {
                    _volume = value;
                    PropertyHasChanged("Volume");
                }
			}
		}

		public string UltimoProduto
		{
			get { return _ultimoProduto; }
			set
			{
				if(value == null) value = string.Empty;
				value = value.Trim();
                if(!_ultimoProduto.Equals(value))
                {
                    _ultimoProduto = value;
                    PropertyHasChanged("UltimoProduto");
                }
			}
		}

		public string NumeroONU
		{
			get { return _numeroONU; }
			set
			{
				if(value == null) value = string.Empty;
				value = value.Trim();
                if(!_numeroONU.Equals(value))
                {
                    _numeroONU = value;
                    PropertyHasChanged("NumeroONU");
                }
			}
		}

		public string ClasseRisco
		{
			get { return _classeRisco; }
			set
			{
				if(value == null) value = string.Empty;
				value = value.Trim();
                if(!_classeRisco.Equals(value))
                {
                    _classeRisco = value;
                    PropertyHasChanged("ClasseRisco");
                }
			}
		}

		public string PressaoVapor
		{
			get { return _pressaoVapor; }
			set
			{
				if(value == null) value = string.Empty;
				value = value.Trim();
                if(!_pressaoVapor.Equals(value))
                {
                    _pressaoVapor = value;
                    PropertyHasChanged("PressaoVapor");
                }
			}
		}

		public string Tempo
		{
			get { return _tempo; }
			set
			{
				if(value == null) value = string.Empty;
				value = value.Trim();
                if(!_tempo.Equals(value))
                {
                    _tempo = value;
                    PropertyHasChanged("Tempo");
                }
			}
		}

		public string MassaVapor
		{
			get { return _massaVapor; }
			set
			{
				if(value == null) value = string.Empty;
				value = value.Trim();
                if(!_massaVapor.Equals(value))
                {
                    _massaVapor = value;
                    PropertyHasChanged("MassaVapor");
                }
			}
		}

		public string VolumeAr
		{
			get { return _volumeAr; }
			set
			{
				if(value == null) value = string.Empty;
				value = value.Trim();
                if(!_volumeAr.Equals(value))
                {
                    _volumeAr = value;
                    PropertyHasChanged("VolumeAr");
                }
			}
		}

		public string Neutralizante
		{
			get { return _neutralizante; }
			set
			{
				if(value == null) value = string.Empty;
				value = value.Trim();
                if(!_neutralizante.Equals(value))
                {
                    _neutralizante = value;
                    PropertyHasChanged("Neutralizante");
                }
			}
		}

		public string NumeroLacre
		{
			get { return _numeroLacre; }
			set
			{
				if(value == null) value = string.Empty;
				value = value.Trim();
                if(!_numeroLacre.Equals(value))
                {
                    _numeroLacre = value;
                    PropertyHasChanged("NumeroLacre");
                }
			}
		}

        #endregion

        #region Regras de negócio

        /// <summary>
        /// Retorna o Id do objeto que alterou o atual pelo valor da propriedade ParentId
        /// </summary>
        protected override object GetIdValue()
        {
            // Returns the parent decontamination id, not _id, so all compartments of the same
            // decontamination report the same id value.
            return _descontaminacaoId;
        }
        /// <summary>
        /// Holds no rules yet; AddBusinessRules calls it after the common rules, so any rule added
        /// here is registered last.
        /// </summary>
        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // Limits each text property to 20 characters. Because the setters trim first, a
            // 22-character input with one leading and one trailing space is checked as 20
            // characters and passes. NumeroCompartimento and the Guid fields have no rules.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Volume", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Volume", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("UltimoProduto", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NumeroONU", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ClasseRisco", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("PressaoVapor", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Tempo", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("MassaVapor", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("VolumeAr", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Neutralizante", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NumeroLacre", 20));
        }

        /// <summary>
        /// CSLA calls this to register rules, and DataPortal_Create and FetchObject later run them
        /// with CheckRules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Protected so that instances come only from DataPortal through the factory methods.
        /// </summary>
        protected CompartimentoChild()
        {
            /* require use of factory methods */
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// DataPortal.Create wraps the arguments in a CreateCriteria and dispatches to
        /// DataPortal_Create. That method copies the two values into the fields and makes no
        /// database call.
        /// </summary>
        public static CompartimentoChild New(Guid descontaminacaoId, int numeroCompartimento)
        {
            return DataPortal.Create<CompartimentoChild>(new CreateCriteria(descontaminacaoId, numeroCompartimento));
        }

        /// <summary>
        /// Builds an object from the current row of an open reader without opening a connection.
        /// CompartimentoList.ExecuteFetch calls it once for each row it reads.
        /// </summary>
        internal static CompartimentoChild Get(SafeDataReader dr)
        {
            return DataPortal.Fetch<CompartimentoChild>(dr);
        }

        /// <summary>
        /// Dispatches to DataPortal_Fetch(Criteria), which opens its own connection and loads the
        /// row by id.
        /// </summary>
        public static CompartimentoChild Get(Guid id)
        {
            return DataPortal.Fetch<CompartimentoChild>(new Criteria(id));
        }

        /// <summary>
        /// Deletes by id without loading the object first, through DataPortal_Delete.
        /// </summary>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// RunLocal keeps creation on the client. CheckRules runs right away so a new object
        /// already reports its validity; with all strings empty, the max-length rules pass.
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(CreateCriteria criteria)
        {
            /* Do anything required creating a new object */
            _numeroCompartimento = criteria.NumeroCompartimento;
            _descontaminacaoId = criteria.DescontaminacaoId;
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// A failure to open the connection is wrapped in DatabaseConnectionException. Errors
        /// raised later while reading propagate unchanged, and the using block disposes the
        /// connection either way.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (var cn = new SqlConnection(Database.SivppConnection))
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

        private void DataPortal_Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_DescontaminacaoCompartimentos_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData returns false, the object keeps its default field values.
                    // TryGet with verificarHasData then reports the record as not found when
                    // HasData is false.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }
                    // Fields are loaded first and then FetchChildren runs on the same reader;
                    // FetchChildren is currently empty.
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Reads columns by name straight into the fields, so no trimming is applied and the object
        /// is not marked changed. A missing column or a type mismatch is wrapped in
        /// DataReaderException before the rules run.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                    _id = dr.GetGuid("Id");
                    _descontaminacaoId = dr.GetGuid("DescontaminacaoId");
                    _numeroCompartimento = dr.GetInt32("NumeroCompartimento");
                    _volume = dr.GetString("Volume");
                    _ultimoProduto = dr.GetString("UltimoProduto");
                    _numeroONU = dr.GetString("NumeroONU");
                    _classeRisco = dr.GetString("ClasseRisco");
                    _pressaoVapor = dr.GetString("PressaoVapor");
                    _tempo = dr.GetString("Tempo");
                    _massaVapor = dr.GetString("MassaVapor");
                    _volumeAr = dr.GetString("VolumeAr");
                    _neutralizante = dr.GetString("Neutralizante");
                    _numeroLacre = dr.GetString("NumeroLacre");
            }
            catch (Exception ex)
            {
                        throw new DataReaderException(ex);
            }
            // Runs all rules against the loaded values, so a stored value longer than 20
            // characters shows up as a broken rule rather than an error.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Has nothing to load; no child collections hang off a compartment.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Runs when a new object is saved. The insert and UpdateChildren share one open
        /// connection, and UpdateChildren does nothing yet.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using (var cn = new SqlConnection(Database.SivppConnection))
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
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_DescontaminacaoCompartimentos_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch(SqlException sqlException)
                {
                    // Only a SqlException goes through CheckDataBaseRules; any other exception
                    // leaves the method as thrown.
                    CheckDataBaseRules(sqlException);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@DescontaminacaoId", _descontaminacaoId);
            cm.Parameters.AddWithValue("@NumeroCompartimento", _numeroCompartimento);
            cm.Parameters.AddWithValue("@Volume", _volume);
            cm.Parameters.AddWithValue("@UltimoProduto", _ultimoProduto);
            cm.Parameters.AddWithValue("@NumeroONU", _numeroONU);
            cm.Parameters.AddWithValue("@ClasseRisco", _classeRisco);
            cm.Parameters.AddWithValue("@PressaoVapor", _pressaoVapor);
            cm.Parameters.AddWithValue("@Tempo", _tempo);
            cm.Parameters.AddWithValue("@MassaVapor", _massaVapor);
            cm.Parameters.AddWithValue("@VolumeAr", _volumeAr);
            cm.Parameters.AddWithValue("@Neutralizante", _neutralizante);
            cm.Parameters.AddWithValue("@NumeroLacre", _numeroLacre);
        }

        /// <summary>
        /// Skips the update statement when nothing changed (IsDirty false) but still calls
        /// UpdateChildren.
        /// </summary>
        protected override void DataPortal_Update()
        {
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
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
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_DescontaminacaoCompartimentos_Update";
                AddUpdateParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch(SqlException sqlException)
                {
                    CheckDataBaseRules(sqlException);
                }
            }
        }

        /// <summary>
        /// Uses the same parameter set as the insert, including DescontaminacaoId, so an update can
        /// also move the row to another parent.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@DescontaminacaoId", _descontaminacaoId);
            cm.Parameters.AddWithValue("@NumeroCompartimento", _numeroCompartimento);
            cm.Parameters.AddWithValue("@Volume", _volume);
            cm.Parameters.AddWithValue("@UltimoProduto", _ultimoProduto);
            cm.Parameters.AddWithValue("@NumeroONU", _numeroONU);
            cm.Parameters.AddWithValue("@ClasseRisco", _classeRisco);
            cm.Parameters.AddWithValue("@PressaoVapor", _pressaoVapor);
            cm.Parameters.AddWithValue("@Tempo", _tempo);
            cm.Parameters.AddWithValue("@MassaVapor", _massaVapor);
            cm.Parameters.AddWithValue("@VolumeAr", _volumeAr);
            cm.Parameters.AddWithValue("@Neutralizante", _neutralizante);
            cm.Parameters.AddWithValue("@NumeroLacre", _numeroLacre);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Runs when a deleted object is saved and reuses the by-id delete path with this object's
        /// _id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Opens its own connection, wrapping an open failure in DatabaseConnectionException, and
        /// disposes the connection through using.
        /// </summary>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (var cn = new SqlConnection(Database.SivppConnection))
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
                cm.CommandText = "SIVPP_DescontaminacaoCompartimentos_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch(SqlException sqlException)
                {
                    CheckDataBaseRules(sqlException);
                }
            }
        }

        /// <summary>
        /// Factory method. Saves a Object on the database.
        /// Obs: (To check the Valid)
        /// </summary>
        public override CompartimentoChild Save()
        {

            // CSLA's Save chooses insert, update or delete from the object's state and returns the
            // saved instance, which callers must keep in place of the old one.
            return base.Save();
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server reports 50000 for a RAISERROR given plain message text, so such errors
            // from the procedures become DatabaseValidationException with the procedure's message.
            // Any other number is rethrown.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            throw ex;
        }

        #endregion

        #region Criteria

        /// <summary>
        /// Carries only the row id for fetch and delete, and is serializable so it can cross the
        /// data portal.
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

        /// <summary>
        /// Carries the two values New receives into DataPortal_Create.
        /// </summary>
        [Serializable]
        protected class CreateCriteria
        {
            public Guid DescontaminacaoId;
            public int NumeroCompartimento;
            public CreateCriteria(Guid descontaminacaoId, int numeroCompartimento)
            {
                DescontaminacaoId = descontaminacaoId;
                NumeroCompartimento = numeroCompartimento;
            }
        }

        #endregion

        #region Metodos Estaticos

        /// <summary>
        /// Never throws for a failed Get. The exception becomes the returned Mensagem and
        /// businessObject stays null. With verificarHasData set and no data loaded, the object is
        /// still returned, along with a not-found message naming the type, CompartimentoChild. On
        /// success an empty Mensagem is returned.
        /// </summary>
        public static Mensagem TryGet(Guid id, out CompartimentoChild businessObject, bool verificarHasData)
        {
            Mensagem mensagemResultado = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemResultado);
                return mensagemResultado;
            }

            if (verificarHasData && businessObject.HasData == false)
            {
                mensagemResultado = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagemResultado;
            }
            return mensagemResultado;
        }


        /// <summary>
        /// Defaults to checking HasData, so a missing record is reported as not found.
        /// </summary>
        public static Mensagem TryGet(Guid id, out CompartimentoChild businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// On failure the exception is turned into the returned Mensagem and businessObject stays
        /// null.
        /// </summary>
        public static Mensagem TryNew(Guid descontaminacaoId, int numeroCompartimento, out CompartimentoChild businessObject)
        {
            Mensagem mensagemResultado = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = New(descontaminacaoId, numeroCompartimento);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagemResultado);
            }
            return mensagemResultado;
        }

        /// <summary>
        /// Deletes without loading; any failure comes back as the returned Mensagem.
        /// </summary>
        public static Mensagem TryDelete(Guid id)
        {
            Mensagem mensagemResultado = new Mensagem();

            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagemResultado);
            }
            return mensagemResultado;
        }

        /// <summary>
        /// Checks in order: a null argument returns an ArgumentoNulo message built from the stack
        /// trace; an invalid object returns ObjetoNaoValido with its broken rules and is not saved.
        /// Otherwise the object is saved and the ref argument is replaced with the returned
        /// instance. If Save throws, the caller keeps the old reference and gets the error as a
        /// Mensagem.
        /// </summary>
        public static Mensagem TrySave(ref CompartimentoChild businessObject)
        {
            Mensagem mensagemResultado = new Mensagem();
            try
            {
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                mensagemResultado = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagemResultado;
            }

            try
            {
                if (businessObject.IsValid == false)
                {
                    mensagemResultado = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagemResultado;
                }

                // Commits any open edit session before Save runs.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagemResultado);
            }
            return mensagemResultado;
        }

        #endregion

        #endregion
	}
}
