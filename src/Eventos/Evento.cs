using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Eventos
{
	/// <summary>
	/// Classe gerada otc.exe.
	/// Fonte básico, inclui propriedades, get e new.
	/// Fica a cargo do desenvolvedor as ampliações solicitadas.
	/// Modificar as regras de negócio no método 'AddCustomRules'
	/// LEMBRE-SE: Esta classe deve ser simples, apenas única responsável pelo objeto em questão!
	/// </summary>
	[Serializable()]
	public class Evento : BusinessBase<Evento>
	{
		#region Atributos privados

		/// <summary>
		/// A fresh Guid is assigned at construction, so a new event already has its key before
		/// insert; a fetch overwrites it with the stored Id.
		/// </summary>
		private System.Guid _id = System.Guid.NewGuid();
		private System.Guid _empresaId = System.Guid.Empty;
        private string _computadorOrigem = string.Empty;
        /// <summary>
        /// New events default to the current time from Talberia.InternalDateTime, not the machine
        /// clock, so timestamps agree with the rest of the system.
        /// </summary>
        private SmartDate _dataHoraOcorrencia = new SmartDate(Talberia.InternalDateTime.Now);
        private string _descricao = string.Empty;
        private string _exception = string.Empty;
        private string _metodo = string.Empty;
        private string _operacao = string.Empty;
        private string _stackTrace = string.Empty;
        private string _tela = string.Empty;
        private string _tipo = string.Empty;
        private string _usuarioLogado = string.Empty;
        private string _nomeAplicacao = string.Empty;
        private string _versaoAplicacao = string.Empty;
        private string _versaoBanco = string.Empty;
        private string _versaoBancoHistoricos = string.Empty;
		#endregion

		#region Propriedades

		[System.ComponentModel.DataObjectField(true, false)]
		public System.Guid Id
		{
			get { return _id; }
		}

		public System.Guid EmpresaId
		{
			get { return _empresaId; }
            set
            {
				if (!_empresaId.Equals(value))
                {
                    _empresaId = value;
                    PropertyHasChanged("EmpresaId");
				}
			}
		}

        public string ComputadorOrigem
        {
            get { return _computadorOrigem; }
            set
            {
                // Null is stored as an empty string and values are trimmed, so the fields never
                // hold null. The equality check below then keeps whitespace-only changes from
                // marking the object dirty.
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_computadorOrigem.Equals(value))
                {
                    _computadorOrigem = value;
                    PropertyHasChanged("ComputadorOrigem");
                }
            }
        }

        public DateTime DataHoraOcorrencia
        {
            get { return _dataHoraOcorrencia.Date; }
            set
            {
                // The SmartDate is replaced only when the full DateTime differs, so assigning the
                // same instant does not make the object dirty.
                if (!_dataHoraOcorrencia.Date.Equals(value))
                {
                    _dataHoraOcorrencia = new SmartDate(value);
                    PropertyHasChanged("DataHoraOcorrencia");
                }
            }
        }

        public string DataHoraOcorrenciaString
        {
            // The text form follows the SmartDate's own formatting; an empty SmartDate yields an
            // empty string, not a date.
            get { return _dataHoraOcorrencia.Text; }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_dataHoraOcorrencia.Equals(value))
                {
                    _dataHoraOcorrencia.Text = value;
                    PropertyHasChanged("DataHoraOcorrenciaString");
                }
            }
        }

        public string Descricao
        {
            get { return _descricao; }
            set
            {
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }

        public string Exception
        {
            get { return _exception; }
            set
            {
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_exception.Equals(value))
                {
                    _exception = value;
                    PropertyHasChanged("Exception");
                }
            }
        }

        public string Metodo
        {
            get { return _metodo; }
            set
            {
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_metodo.Equals(value))
                {
                    _metodo = value;
                    PropertyHasChanged("Metodo");
                }
            }
        }

        public string Operacao
        {
            get { return _operacao; }
            set
            {
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_operacao.Equals(value))
                {
                    _operacao = value;
                    PropertyHasChanged("Operacao");
                }
            }
        }

        public string StackTrace
        {
            get { return _stackTrace; }
            set
            {
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_stackTrace.Equals(value))
                {
                    _stackTrace = value;
                    PropertyHasChanged("StackTrace");
                }
            }
        }

        public string Tela
        {
            get { return _tela; }
            set
            {
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_tela.Equals(value))
                {
                    _tela = value;
                    PropertyHasChanged("Tela");
                }
            }
        }

        public string Tipo
        {
            get { return _tipo; }
            set
            {
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_tipo.Equals(value))
                {
                    _tipo = value;
                    PropertyHasChanged("Tipo");
                }
            }
        }

        public string UsuarioLogado
        {
            get { return _usuarioLogado; }
            set
            {
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_usuarioLogado.Equals(value))
                {
                    _usuarioLogado = value;
                    PropertyHasChanged("UsuarioLogado");
                }
            }
        }

        public string NomeAplicacao
        {
            get { return _nomeAplicacao; }
            set
            {
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_nomeAplicacao.Equals(value))
                {
                    _nomeAplicacao = value;
                    PropertyHasChanged("NomeAplicacao");
                }
            }
        }

        public string VersaoAplicacao
        {
            get { return _versaoAplicacao; }
            set
            {
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_versaoAplicacao.Equals(value))
                {
                    _versaoAplicacao = value;
                    PropertyHasChanged("VersaoAplicacao");
                }
            }
        }

        public string VersaoBanco
        {
            get { return _versaoBanco; }
            set
            {
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_versaoBanco.Equals(value))
                {
                    _versaoBanco = value;
                    PropertyHasChanged("VersaoBanco");
                }
            }
        }

        public string VersaoBancoHistoricos
        {
            get { return _versaoBancoHistoricos; }
            set
            {
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_versaoBancoHistoricos.Equals(value))
                {
                    _versaoBancoHistoricos = value;
                    PropertyHasChanged("VersaoBancoHistoricos");
                }
            }
        }
        #endregion

        #region Métodos de tela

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
        }

        /// <summary>
        /// Aplica/atualiza regras de validação dos campos.
        /// </summary>
        /// <example>
        /// ValidationRules.AddRule(OperacaoCommon.MaxValue, new OperacaoCommon.MaxValueRuleArgs("Id", 1000));
        /// ValidationRules.AddRule(OperacaoCommon.MinValue, new OperacaoCommon.MinValueRuleArgs("Id", 100));
        /// ValidationRules.AddRule(StringMinLength, new StringMinLengthRuleArgs(DescricaoProperty, 100));
        /// </example>
        protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();
        }

        #endregion

        #region Pode adicionar, editar, consultar e excluir?

		/// <summary>
		/// Gets a value indicating whether the current user is authorized to get a Evento.
		/// </summary>
		/// <returns><c>true</c> if the current user can get a <see cref="Evento"/> object; 
		/// otherwise, <c>false</c>.</returns>
		public static bool CanGetObject()
		{
			// Authorization is purely role based: the current principal must hold the role with
			// this exact name.
			return ApplicationContext.User.IsInRole("EventoGet");
		}

		/// <summary>
		/// Gets a value indicating whether the current user is authorized to create a Evento.
		/// </summary>
		/// <returns><c>true</c> if the current user can create new <see cref="Evento"/> objects; 
		/// otherwise, <c>false</c>.</returns>
		public static bool CanAddObject()
		{
			return ApplicationContext.User.IsInRole("EventoAdd");
		}

		/// <summary>
		/// Gets a value indicating whether the current user is authorized to create or change a Evento.
		/// </summary>
		/// <returns><c>true</c> if the current user can create or change a <see cref="Evento"/> object; 
		/// otherwise, <c>false</c>.</returns>
		public static bool CanUpdateObject()
		{
			return ApplicationContext.User.IsInRole("EventoUpdate");
		}

		/// <summary>
		/// Gets a value indicating whether the current user is authorized to delete a Evento.
		/// </summary>
		/// <returns><c>true</c> if the current user can delete <see cref="Evento"/> objects; 
		/// otherwise, <c>false</c>.</returns>
		public static bool CanDeleteObject()
		{
			return ApplicationContext.User.IsInRole("EventoDelete");
        }

        #endregion

        #region Gerais

		/// <summary>
		/// Para a geração do fonte. 
		/// </summary>
		/// <remarks>Obrigratorio em businnes objects.</remarks>
		protected Evento()
		{
			/* require use of factory methods */
		}

		/// <summary>
		/// Inicializa um novo objeto, com valores padrão.
		/// </summary>
		/// <returns>*</returns>
		public static Evento New()
		{
			// DataPortal_Create runs locally, so creating an event needs no server round trip.
			return DataPortal.Create<Evento>();
		}

		/// <summary>
		/// Retorna a instância de acordo com o critério, o mesmo pode ser: id.
		/// </summary>
		/// <param name="id"></param>
		/// <returns>*</returns>
		public static Evento Get(Guid id)
		{
			return DataPortal.Fetch<Evento>(new Criteria(id));
		}

		/// <summary>
		/// Exclui a instância de acordo com o critério, o mesmo pode ser: dataReferencia.
		/// </summary>
		/// <param name="dataReferencia"></param>
		/// <returns>*</returns>
		private static int Delete(DateTime dataReferencia)
		{
			// ExecuteDelete's row count is the number of events removed for the reference date; it
			// is 0 when none matched.
			return DataPortal_Delete(new Criteria(dataReferencia));
		}

		#endregion

        #region Create (DataPortal)

		/// <summary>
		/// Carrega os valores default e metadata da classe.
		/// </summary>
		/// <remarks>Chamado dinamicamente pelo 'DataPortal'.</remarks>
		[Csla.RunLocal()]
		protected override void DataPortal_Create()
		{
			/* Para carregar valores default, inclua em 'AddCustomRules'. */
			ValidationRules.CheckRules();
		}

        #endregion

		#region Criteria

        /// <summary>
        /// Representa os critérios de carga possíveis. 
        /// </summary>
        [Serializable()]
		protected class Criteria
		{
			public System.Guid Id;
			public System.DateTime DataReferencia;

			public Criteria(System.Guid id)
			{ Id = id; }

			public Criteria(System.DateTime dataReferencia)
			{
				DataReferencia = dataReferencia;
			}
		}

		#endregion

        #region Fetch (DataPortal)

		/// <summary>
		/// Carrega o objeto, de acordo com o critério esque por Id.
		/// </summary>
		/// <remarks>Chamado dinamicamente pelo 'DataPortal'.</remarks>
		/// <param name="criteria"></param>
		private void DataPortal_Fetch(Criteria criteria)
		{
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                try
                { cn.Open(); }
                catch (Exception ex)
                { throw new DatabaseConnectionException(cn, ex); }
                ExecuteFetch(cn, criteria);
            }
		}

		/// <summary>
		/// Chama a StoredProcedure de carga.
		/// </summary>
		/// <remarks>*</remarks>
		/// <param name="cn"></param>
		/// <param name="criteria"></param>
		private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using (var cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_Eventos_Get";
				cm.Parameters.AddWithValue("@Id", criteria.Id);
				using (var dr = new SafeDataReader(cm.ExecuteReader()))
				{
					// When ReadData reports no row, the fields keep their construction defaults
					// (new Guid, current time, empty strings) and only the rules are checked.
					if (! ReadData(dr))
					{
						ValidationRules.CheckRules();
						return;
					}
					// Scalar fields are loaded before children, so child loading can rely on _id
					// holding the stored key.
					FetchObject(dr);
					FetchChildren(dr);
				}
			}
		}

		/// <summary>
		///  Carrega os valores da propriedades.
		/// </summary>
		/// <remarks>Recebe qualquer SqlDataReader como parâmetro.</remarks>
		/// <param name="dr"></param>
		private void FetchObject(SafeDataReader dr)
		{
            try
            {
                _id = dr.GetGuid("Id");
				_empresaId = dr.GetGuid("EmpresaId");
				_computadorOrigem = dr.GetString("ComputadorOrigem");
				// The current EmptyIsMin setting is kept, and the value is read as local time so
				// it compares directly with InternalDateTime.Now.
				_dataHoraOcorrencia = dr.GetSmartDate("DataHoraOcorrencia", _dataHoraOcorrencia.EmptyIsMin, DateTimeKind.Local);
				_descricao = dr.GetString("Descricao");
				_exception = dr.GetString("Exception");
				_metodo = dr.GetString("Metodo");
				_operacao = dr.GetString("Operacao");
				_stackTrace = dr.GetString("StackTrace");
				_tela = dr.GetString("Tela");
				_tipo = dr.GetString("Tipo");
				_usuarioLogado = dr.GetString("UsuarioLogado");
				_nomeAplicacao = dr.GetString("NomeAplicacao");
				_versaoAplicacao = dr.GetString("VersaoAplicacao");
				_versaoBanco = dr.GetString("VersaoBanco");
				_versaoBancoHistoricos = dr.GetString("VersaoBancoHistoricos");
            }
            catch (Exception ex)
            { throw new DataReaderException(ex); }

            // Rules are re-run after loading so BrokenRules reflects the stored data, not the
            // defaults.
            ValidationRules.CheckRules();
		}

		/// <summary>
		///  Carrega os valores de outros businness.
		/// </summary>
		/// <remarks>Recebe qualquer SqlDataReader como parâmetro.</remarks>
		/// <param name="dr"></param>
		private void FetchChildren(SafeDataReader dr)
		{
		}
		#endregion

        #region Insert (DataPortal)

		/// <summary>
		/// Insere o objeto 'INSERT'.
		/// </summary>
		protected override void DataPortal_Insert()
		{
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                try
                { cn.Open(); }
                catch (Exception ex)
                { throw new DatabaseConnectionException(cn, ex); }
                // The insert runs before the children, so any child rows can reference an event
                // row that already exists on the same open connection.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
		}

		/// <summary>
		/// Incluido pelo Template:  StoredProcedures.Insert.cst
		/// </summary>
		/// <param name="cn"></param>
		private void ExecuteInsert(SqlConnection cn)
		{
			using (var cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_Eventos_Add";
				AddInsertParameters(cm);

                    try
                    { cm.ExecuteNonQuery(); }
                    catch (SqlException ex)
                    { CheckDataBaseRules(ex); }

			}
		}

		/// <summary>
		/// Atribui os valores das propriedades na chamada da StoredProcedure
		/// </summary>
		/// <param name="cm"></param>
		private void AddInsertParameters(SqlCommand cm)
		{
			// add parameter Id
			cm.Parameters.AddWithValue("@Id", _id);
			// add parameter EmpresaId
			if (_empresaId == System.Guid.Empty)
			{ cm.Parameters.AddWithValue("@EmpresaId", DBNull.Value); }
			else
			{ cm.Parameters.AddWithValue("@EmpresaId", _empresaId); }
			// add parameter ComputadorOrigem
			cm.Parameters.AddWithValue("@ComputadorOrigem", _computadorOrigem);
			// add parameter DataHoraOcorrencia
			cm.Parameters.AddWithValue("@DataHoraOcorrencia", _dataHoraOcorrencia.DBValue);
			// add parameter Descricao
			cm.Parameters.AddWithValue("@Descricao", _descricao);
			// add parameter Exception
			cm.Parameters.AddWithValue("@Exception", _exception);
			// add parameter Metodo
			cm.Parameters.AddWithValue("@Metodo", _metodo);
			// add parameter Operacao
			cm.Parameters.AddWithValue("@Operacao", _operacao);
			// add parameter StackTrace
			cm.Parameters.AddWithValue("@StackTrace", _stackTrace);
			// add parameter Tela
			cm.Parameters.AddWithValue("@Tela", _tela);
			// add parameter Tipo
			cm.Parameters.AddWithValue("@Tipo", _tipo);
			// add parameter UsuarioLogado
			cm.Parameters.AddWithValue("@UsuarioLogado", _usuarioLogado);
			// add parameter NomeAplicacao
			cm.Parameters.AddWithValue("@NomeAplicacao", _nomeAplicacao);
			// add parameter VersaoAplicacao
			cm.Parameters.AddWithValue("@VersaoAplicacao", _versaoAplicacao);
			// add parameter VersaoBanco
			cm.Parameters.AddWithValue("@VersaoBanco", _versaoBanco);
			// add parameter VersaoBancoHistoricos
			cm.Parameters.AddWithValue("@VersaoBancoHistoricos", _versaoBancoHistoricos);
		}
		#endregion

        #region Update (DataPortal)

		/// <summary>
		/// Atualiza o objeto 'UPDATE'.
		/// </summary>
		protected override void DataPortal_Update()
		{
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                try
                { cn.Open(); }
                catch (Exception ex)
                { throw new DatabaseConnectionException(cn, ex); }

                // The Update procedure is skipped when nothing changed. Children are still
                // processed, because they can be dirty while this object is not.
                if (IsDirty)
                    ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
		}

		/// <summary>
		/// Incluido pelo Template:  StoredProcedures.Update.cst
		/// </summary>
		/// <param name="cn"></param>
		private void ExecuteUpdate(SqlConnection cn)
		{
			using (var cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_Eventos_Update";
				AddUpdateParameters(cm);

                    try
                    { cm.ExecuteNonQuery(); }
                    catch (SqlException ex)
                    { CheckDataBaseRules(ex); }

			}
		}

		/// <summary>
		/// Atribui os valores das propriedades na chamada da StoredProcedure
		/// </summary>
		/// <param name="cm"></param>
		private void AddUpdateParameters(SqlCommand cm)
		{
			// add parameter Id
			cm.Parameters.AddWithValue("@Id", _id);
			// add parameter EmpresaId
			if (_empresaId == System.Guid.Empty)
			{ cm.Parameters.AddWithValue("@EmpresaId", DBNull.Value); }
			else
			{ cm.Parameters.AddWithValue("@EmpresaId", _empresaId); }
			// add parameter ComputadorOrigem
			cm.Parameters.AddWithValue("@ComputadorOrigem", _computadorOrigem);
			// add parameter DataHoraOcorrencia
			cm.Parameters.AddWithValue("@DataHoraOcorrencia", _dataHoraOcorrencia.DBValue);
			// add parameter Descricao
			cm.Parameters.AddWithValue("@Descricao", _descricao);
			// add parameter Exception
			cm.Parameters.AddWithValue("@Exception", _exception);
			// add parameter Metodo
			cm.Parameters.AddWithValue("@Metodo", _metodo);
			// add parameter Operacao
			cm.Parameters.AddWithValue("@Operacao", _operacao);
			// add parameter StackTrace
			cm.Parameters.AddWithValue("@StackTrace", _stackTrace);
			// add parameter Tela
			cm.Parameters.AddWithValue("@Tela", _tela);
			// add parameter Tipo
			cm.Parameters.AddWithValue("@Tipo", _tipo);
			// add parameter UsuarioLogado
			cm.Parameters.AddWithValue("@UsuarioLogado", _usuarioLogado);
			// add parameter NomeAplicacao
			cm.Parameters.AddWithValue("@NomeAplicacao", _nomeAplicacao);
			// add parameter VersaoAplicacao
			cm.Parameters.AddWithValue("@VersaoAplicacao", _versaoAplicacao);
			// add parameter VersaoBanco
			cm.Parameters.AddWithValue("@VersaoBanco", _versaoBanco);
			// add parameter VersaoBancoHistoricos
			cm.Parameters.AddWithValue("@VersaoBancoHistoricos", _versaoBancoHistoricos);
		}

        private void UpdateChildren(SqlConnection cn)
        {
        }

		#endregion

        #region Delete (DataPortal)

		/// <summary>
		/// Exclui o objeto 'DELETE', chamado pela propria instância.
		/// </summary>
		protected override void DataPortal_DeleteSelf()
		{
			DataPortal_Delete(new Criteria(_id));
		}

		/// <summary>
		/// Exclui o objeto 'DELETE'.
		/// </summary>
		/// <param name="criteria"></param>
		/// <returns></returns>
		private static int DataPortal_Delete(Criteria criteria)
		{
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                try
                { cn.Open(); }
                catch (Exception ex)
                { throw new DatabaseConnectionException(cn, ex); }
                // Returning inside the using block still disposes and closes the connection after
                // the row count is obtained.
                return ExecuteDelete(cn, criteria);
            }
		}

		/// <summary>
		/// Incluido pelo Template:  StoredProcedures.Delete.cst
		/// </summary>
		/// <param name="cn"></param>
		/// <param name="criteria"></param>
		/// <returns></returns>
		private static int ExecuteDelete(SqlConnection cn, Criteria criteria)
		{
			int rowsAffected = 0;
			using (var cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "SIVPP_Eventos_Delete";
				if (criteria.Id == System.Guid.Empty)
				{ cm.Parameters.AddWithValue("@DataReferencia", criteria.DataReferencia); }
				else
				{ cm.Parameters.AddWithValue("@Id", criteria.Id); }

                    // A SqlException never falls through: CheckDataBaseRules always throws. So
                    // rowsAffected is returned only after the command succeeds.
                    try
                    { rowsAffected = cm.ExecuteNonQuery(); }
                    catch (SqlException ex)
                    { CheckDataBaseRules(ex); }

			}
			return rowsAffected;
		}
		#endregion

        #region Child

		/// <summary>
		///  Carrega o objeto 'Child' de acordo com a chamada do objeto 'SELECT'.
		/// </summary>
		/// <param name="dr"></param>
		/// <returns></returns>
		internal static Evento GetChild(SafeDataReader dr)
		{
			// The private constructor is used directly, bypassing DataPortal, so the caller's open
			// reader supplies the row.
			Evento child = new Evento();
			child.FetchObject(dr);
			// MarkOld makes a later save issue an update instead of inserting a duplicate Id.
			child.MarkOld();
			return child;
		}

		/// <summary>
		/// Exclui o objeto 'Child' de acordo com a chamada do objeto pai.
		/// </summary>
		/// <param name="cn"></param>
		internal void DeleteChild(SqlConnection cn)
		{
			// Clean children and children that were never saved have no row to remove, so both
			// return without touching the database.
			if (!IsDirty)
				return;

			if (IsNew)
				return;

			ExecuteDelete(cn, new Criteria(_id));
			// After deletion the object is marked new, so saving it again inserts it rather than
			// updating a missing row.
			MarkNew();
		}

		#endregion

        #region Save / Overrides / Finais

		/// <remarks>*</remarks>
		public override Evento Save()
		{
			return base.Save();
		}

        private static void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server gives error number 50000 to messages raised with custom text (RAISERROR
            // with a string). These become DatabaseValidationException carrying the procedure's
            // message; any other number is rethrown.
            if (ex.Number == 50000)
            { throw new DatabaseValidationException(ex.Message); }
            throw ex;
        }

        #endregion

        #region Versão interna para a framework

        /// <summary>
        /// Pesquisa uma instância na base de dados, de acordo com o critério.
        /// É possível definir se a própria ação deverá verificar se a instância foi encontrada ou não.
        /// O método não lança exceções ao atingir o 'catch', atualiza a variável 'mensagem'.
        /// </summary>
        public static TalberiaCoreSF.Mensagem TryGet(System.Guid id, out Evento businessObject, bool verificarHasData)
        {
            // A new Mensagem starts as the success result; it is replaced only on failure.
            TalberiaCoreSF.Mensagem mensagem = new TalberiaCoreSF.Mensagem();
            businessObject = null;

            try
            { businessObject = Get(id); }
            catch (Exception ex)
            {
                // Any exception from the fetch is turned into the returned message, so callers
                // never see a throw. businessObject stays null in that case.
                TalberiaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            // With verificarHasData, a missing row counts as a failure even though Get did not
            // throw. The message names the type, for example "Evento". businessObject is still
            // returned, filled with defaults.
            if (verificarHasData && !businessObject.HasData)
            {
                mensagem = new TalberiaCoreSF.Mensagem(string.Format(TalberiaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagem;
            }

            return mensagem;
        }

        /// <summary>
        /// Pesquisa uma instância na base de dados, de acordo com o critério.
        /// O método não lança exceções ao atingir o 'catch', atualiza a variável 'mensagem'.
        /// A propriedade HasData será testada pela própria ação.
        /// </summary>
        public static TalberiaCoreSF.Mensagem TryGet(System.Guid id, out Evento businessObject)
        {
            // This overload always treats a missing row as an error.
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Inicializa uma nova instância.
        /// O método não lança exceções ao atingir o 'catch', atualiza a variável 'mensagem'.
        /// </summary>
        public static TalberiaCoreSF.Mensagem TryNew(out Evento businessObject)
        {
            TalberiaCoreSF.Mensagem mensagem = new TalberiaCoreSF.Mensagem();
            businessObject = null;

            // On failure businessObject stays null, so callers must check Sucesso before using it.
            try
            { businessObject = New(); }
            catch (Exception ex)
            { TalberiaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem); }

            return mensagem;
        }

        /// <summary>
        /// Exclui uma instância na base de dados, de acordo com o critério.
        /// O método não lança exceções ao atingir o 'catch', atualiza a variável 'mensagem'.
        /// </summary>
        public static TalberiaCoreSF.Mensagem TryDelete(System.DateTime dataReferencia)
        {
            TalberiaCoreSF.Mensagem mensagem = new TalberiaCoreSF.Mensagem();

            try
            { Delete(dataReferencia); }
            catch (Exception ex)
            { TalberiaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem); }

            return mensagem;
        }

        /// <summary>
        /// Grava uma instância na base de dados.
        /// O método não lança exceções ao atingir o 'catch', atualiza a variável 'mensagem'.
        /// </summary>
        public static TalberiaCoreSF.Mensagem TrySave(ref Evento businessObject)
        {
            TalberiaCoreSF.Mensagem mensagem = new TalberiaCoreSF.Mensagem();

            try
            {
                // The null check sits inside try/catch only to capture a stack trace for the
                // ArgumentoNulo message.
                if (businessObject == null)
                { throw new ArgumentNullException("businessObject"); }
            }
            catch (Exception ex)
            {
                mensagem = new TalberiaCoreSF.Mensagem(string.Format(TalberiaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                // An invalid object is returned unsaved, with the broken rules listed in the
                // message.
                if (!businessObject.IsValid)
                {
                    mensagem = new TalberiaCoreSF.Mensagem(string.Format(TalberiaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }

                // ApplyEdit commits any open edit level first, because CSLA does not allow saving
                // while edits are pending.
                businessObject.ApplyEdit();
                // Save returns a new instance (the DataPortal may serialize the object).
                // Reassigning through ref keeps the caller's reference on the saved copy.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            { TalberiaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem); }

            return mensagem;
        }

        /// <summary>
        /// *.
        /// </summary>
        public static void RegistrarEvento(TalberiaCoreSF.Mensagem mensagem, System.Guid empresaId, OperacaoEventoEnum operacao, string metodo, string nomeAplicacao, string tela, string usuario, string versaoAplicacao, string versaoBanco, string versaoHistoricos)
        {
            Evento evento = null;
            // If creation fails the event is dropped silently, so logging never interrupts the
            // caller.
            if (!TryNew(out evento).Sucesso)
            { return; }

            evento.EmpresaId = empresaId;
            evento.ComputadorOrigem = System.Environment.MachineName;
            // The occurrence time is reset here, not left at creation time, to record the moment
            // of registration.
            evento.DataHoraOcorrencia = Talberia.InternalDateTime.Now;
            evento.Descricao = mensagem.Descricao;

            // Only the exception's full type name is stored. Message and trace come from the
            // Mensagem fields, and a null exception leaves the field empty.
            if (mensagem.Exception != null)
            { evento.Exception = mensagem.Exception.GetType().FullName; }

            evento.Metodo = metodo;
            evento.NomeAplicacao = nomeAplicacao;
            // The enum name is stored as text, so values match the ones offered by
            // EventoOperacaoList.
            evento.Operacao = operacao.ToString();
            evento.StackTrace = mensagem.StackTrace;
            evento.Tela = tela;

            evento.Tipo = mensagem.MensagemTipo.ToString();
            
            evento.UsuarioLogado = usuario;
            evento.VersaoAplicacao = versaoAplicacao;
            evento.VersaoBanco = versaoBanco;
            evento.VersaoBancoHistoricos = versaoHistoricos;

            // The save result is ignored; a failed save is lost without being reported.
            TrySave(ref evento);
        }
        #endregion

    }
}
