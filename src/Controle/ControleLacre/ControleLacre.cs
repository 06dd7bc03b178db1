namespace SIVPP.Library.Controle.ControleLacre
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    
    using Csla;
    using Csla.Data;
    using Csla.Validation;
    using Talberia;
    using PrincipalLibrary.Historicos;

    /// <summary>Classe SIVPP_ControlesLacreBusinessBase que implementa SIVPP_ControlesLacreBusinessBase (Objeto de Negócio).</summary>
	[Serializable()]
	public class ControleLacre : HistoricoBusinessBase<ControleLacre>
	{
    	#region Atributos
        
		#region _id
        private System.Guid _id = System.Guid.NewGuid();
        [TalberiaCsla.NotNotifyPropertyChange]
        [System.ComponentModel.DataObjectField(true, false)]
        
        /// <summary> Get do campo Id </summary>
        public System.Guid Id
        {
            get { return _id; }
        }
        #endregion
		
		#region _principal_EmpresasId
        private System.Guid _principal_EmpresasId = System.Guid.Empty;
		[TalberiaCsla.NotNotifyPropertyChange]
        /// <summary> Get e Set do campo Principal_EmpresasId </summary>
        public System.Guid Principal_EmpresasId
        {
            get { return  _principal_EmpresasId; }
			set
			{
				if(!_principal_EmpresasId.Equals(value))
				{
					_principal_EmpresasId = value;
					PropertyHasChanged("Principal_EmpresasId");
				}
			}
        }
        #endregion
		
		#region _numero
        private string _numero = string.Empty;
        /// <summary> Get e Set do campo Numero </summary>
        public string Numero
        {
            get { return  _numero; }
			set
			{
                if (value == null)
                    value = string.Empty;
					
				if(!_numero.Equals(value))
				{
					_numero = value;
					PropertyHasChanged("Numero");
				}
			}
        }
        #endregion
		
		#region _numeroSequencial
        private int _numeroSequencial = 0;
        /// <summary> Get e Set do campo NumeroSequencial </summary>
        public int NumeroSequencial
        {
            get { return  _numeroSequencial; }
			set
			{
				if(!_numeroSequencial.Equals(value))
				{
					_numeroSequencial = value;
                    // Numero is always rewritten from the sequence number, zero-padded to six
                    // digits: 42 becomes "000042", and 1234567 stays "1234567" because PadLeft
                    // never truncates.
                    this.Numero = value.ToString().PadLeft(6, '0');
					PropertyHasChanged("NumeroSequencial");
				}
			}
        }
        #endregion
		
		#region _dataEntrada
        /// <summary>
        /// A new seal is dated at creation time, so DataEntradaString starts non-empty and passes
        /// the required-field rule without input.
        /// </summary>
        private SmartDate _dataEntrada = new SmartDate(InternalDateTime.Now);
        /// <summary> Get e Set do campo DataEntrada </summary>
        public DateTime DataEntrada
        {
            get { return _dataEntrada.Date; }
			set
			{
				if(!_dataEntrada.Date.Equals(value))
				{
					_dataEntrada = new SmartDate(value);
					PropertyHasChanged("DataEntrada");
				}
			}
        }
        
        /// <summary> Get e Set do campo DataEntradaString </summary>
        public string DataEntradaString
        {
            get { return _dataEntrada.Text; }
			set
			{
				if(value == null)
                    value = string.Empty;
					
				// This compares the SmartDate with the text value, so the text is assigned again
				// whenever the setter is called.
				if(!_dataEntrada.Equals(value))
				{
					_dataEntrada.Text = value;
					PropertyHasChanged("DataEntradaString");
				}
			}
        }
        #endregion
		
		#region _estado
        private StatusControleEnum _estado = StatusControleEnum.Disponivel;
        /// <summary> Get e Set do campo Estado </summary>
        public StatusControleEnum Estado
        {
            get { return _estado; }
			set
			{
				if(!_estado.Equals(value))
				{
					_estado = value;
					PropertyHasChanged("Estado");
				}
			}
        }
        
        /// <summary> Get e Set do campo EstadoCodigo </summary>
        public string EstadoCodigo
        {
            get { return StatusControleListValue.GetCodigo(_estado); }
			set
			{
			    // An unknown code maps to whatever enum value GetEnum returns for it, and the
			    // change check is made against that mapped value.
			    StatusControleEnum valorAuxiliar = StatusControleListValue.GetEnum(value);
				if(!_estado.Equals(valorAuxiliar))
				{
					_estado = StatusControleListValue.GetEnum(value);
					PropertyHasChanged("EstadoCodigo");
				}
			}
        }
        
        /// <summary> Get e Set do campo EstadoValor </summary>
        public string EstadoValor
        {
            get { return StatusControleListValue.GetValor(_estado); }
        }
        #endregion
		
		#region _sIVPP_ResponsaveisInspecaoId
        private System.Guid _sIVPP_ResponsaveisInspecaoId = System.Guid.Empty;
		[TalberiaCsla.NotNotifyPropertyChange]
        /// <summary> Get e Set do campo SIVPP_ResponsaveisInspecaoId </summary>
        public System.Guid SIVPP_ResponsaveisInspecaoId
        {
            get { return  _sIVPP_ResponsaveisInspecaoId; }
			set
			{
				if(!_sIVPP_ResponsaveisInspecaoId.Equals(value))
				{
					_sIVPP_ResponsaveisInspecaoId = value;
					PropertyHasChanged("SIVPP_ResponsaveisInspecaoId");
				}
			}
        }
        #endregion
		
		#region _motivo
        private string _motivo = string.Empty;
        /// <summary> Get e Set do campo Motivo </summary>
        public string Motivo
        {
            get { return  _motivo; }
			set
			{
                if (value == null)
                    value = string.Empty;

                // Motivo is trimmed before comparison, so input that differs only in leading or
                // trailing spaces raises no change notification.
                value = value.Trim();
					
				if(!_motivo.Equals(value))
				{
					_motivo = value;
					PropertyHasChanged("Motivo");
				}
			}
        }
        #endregion
		
		
		#region IEdicaoBase
        
        /// <summary> Obtém o Identificador </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion
        
        #endregion

        #region Autorização
        
        #region Regras de Negócio
        
        /// <summary> Adiciona Regras de Validacao específicas </summary>
        private void AddCustomRules()
        {
        }
        
        /// <summary> Adiciona Regras de validacao comuns </summary>
        private void AddCommonRules()
        {
            // NumeroSequencial must be 1 or more. A new object starts at 0, so it is invalid until
            // a number is set.
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("NumeroSequencial", 1, "Informe um número inicial"));
            ValidationRules.AddRule(CommonRules.StringRequired, "DataEntradaString");
            // Changing DataEntrada also runs the rules on DataEntradaString, so the required check
            // sees the new date.
            ValidationRules.AddDependantProperty("DataEntrada", "DataEntradaString", true);
            ValidationRules.AddDependantProperty("Estado", "EstadoCodigo", true);
            ValidationRules.AddRule(CommonRules.StringRequired, "EstadoCodigo", "O campo 'Estado' é obrigatório");
            // Status codes are exactly one character, so anything longer that
            // StatusControleListValue returns fails validation.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("EstadoCodigo", 1));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Motivo", 255, "Motivo excedeu 255 caracteres"));
        }
        
        /// <summary> Adiciona as regras de negócios comuns e específicas para o objeto </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Métodos de Autorização
        
        /// <summary> Verifica se o usuário atual pode obter o objeto </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ControleLacreViewGroup");
        }
        
        /// <summary> Verifica se o usuário atual pode inserir o objeto </summary>
        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ControleLacreAddGroup");
        }
        
        /// <summary> Verifica se o usuário atual pode alterar o objeto </summary>
        public static bool CanEditObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ControleLacreEditGroup");
        }
        
        /// <summary> Verifica se o usuário atual pode excluir o objeto </summary>
        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ControleLacreDeleteGroup");
        }
        
        /// <summary> Verifica se o usuário atual pode executar o objeto </summary>
        public static bool CanExecuteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ControleLacreExecuteGroup");
        }
        #endregion
        
        #endregion

        #region Construtores e Métodos
        
		#region Construtores
		
		/// <summary> Construtor SIVPP_ControlesLacreBusinessBase </summary>
        protected ControleLacre()
		{
		}
		
		#region New
		
		/// <summary> Método de Inserção do SIVPP_ControlesLacreBusinessBase </summary>
        public static ControleLacre New(System.Guid empresaId)
        {
		    return DataPortal.Create<ControleLacre>(new CreateCriteria(empresaId));
		}
		#endregion
		
		#region Get
		
		/// <summary> Método de Consulta do SIVPP_ControlesLacreBusinessBase </summary>
		/// <param name='id'>id</param>
        public static ControleLacre Get(System.Guid id)
		{
			return DataPortal.Fetch<ControleLacre>(new Criteria(id));
		}
		#endregion
		
		#region Delete
		
		/// <summary> Método de Alteração SIVPP_ControlesLacreBusinessBase </summary>
        /// <param name='id'> Identificador </param>
		public static void Delete(System.Guid id)
		{
            // The seal is loaded first, so deleting an id with no row raises RowNotFoundException
            // from the fetch rather than deleting nothing.
            ControleLacre controleLacre = ControleLacre.Get(id);
			controleLacre.Delete();
            // ApplyEdit has to come before Save, or an open edit level would keep the object from
            // saving.
            controleLacre.ApplyEdit();
			controleLacre.Save();
		}
		#endregion
		
		#endregion

        #region Parâmetros e Criadores de Parâmetros

        /// <summary> Criador de parametros para DataPortal_Create </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            public Guid EmpresaId;

            public CreateCriteria(Guid empresaId)
            {
                this.EmpresaId = empresaId;
            }
        }

        /// <summary> Criador de parametros </summary>
    	[Serializable()]
		protected class Criteria
		{
			public System.Guid Id;
			
			public Criteria(System.Guid id)
			{
				this.Id = id;
			}
		}
		
        #endregion

		#region Implementação de Métodos do BusinessBase
		
		#region DataPortal_Create
		
		/// <summary> Método para fazer inserção de novo objeto </summary>
        /// <param name='criteria'> Parametros que vão servir de base para popular o objeto </param>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            // Only the company is copied from the criteria. Every other field keeps its
            // field-initializer default: a new Id, the current date and the Disponivel status.
            this._principal_EmpresasId = criteria.EmpresaId;
            ApplyEdit();
            // Rules run right after creation so the UI shows the broken NumeroSequencial rule at
            // once.
            ValidationRules.CheckRules();
		}
		#endregion
		
		#region DataPortal_Fetch
		
        /// <summary> Método de execuçãao da consulta do objeto </summary>
        /// <param name='criteria'> Parametros que vão servir de base para popular o objeto </param>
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

        /// <summary> Método para popular o objeto </summary>
        /// <param name='cn'> Connection </param>
        /// <param name='criteria'> Parametros que vão ser usados na SP </param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
		        cm.CommandText = "SIVPP_ControlesLacre_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
				    FetchObject(dr);
                    // Rules run after loading so a row saved under older rules shows as invalid
                    // instead of being silently accepted.
                    ValidationRules.CheckRules();
				    FetchChildren(dr);
					return;
				}
			}
		}

        /// <summary> Parse dos campos vindo no banco de dados </summary>
        /// <param name='dr'> Data reader </param>
        private void FetchObject(SafeDataReader dr)
        {
            // An empty result set means the id does not exist. Only the first row is read.
            if (!dr.Read())
			{
				throw new RowNotFoundException();
			}

			try
			{
				this._id = dr.GetGuid("Id");
				this._principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
				this._numero = dr.GetString("Numero");
				// Numero and NumeroSequencial are loaded separately here, so a stored Numero that
				// differs from the padded sequence is kept as stored.
				this._numeroSequencial = dr.GetInt32("NumeroSequencial");
				this._dataEntrada = dr.GetSmartDate("DataEntrada", _dataEntrada.EmptyIsMin, System.DateTimeKind.Local);
				this._estado = StatusControleListValue.GetEnum(dr.GetString("Estado"));
				this._sIVPP_ResponsaveisInspecaoId = dr.GetGuid("SIVPP_ResponsaveisInspecaoId");
				this._motivo = dr.GetString("Motivo");
			}
			catch (Exception ex)
			{
				// Any read or conversion failure, such as a missing column or a NULL in a
				// non-nullable field, is wrapped so the caller sees one exception type.
				throw new DataReaderException(ex);
            }
        }

        /// <summary> Parse dos campos filhos vindos do banco de dados </summary>
        /// <param name='dr'> Data reader </param>
        private void FetchChildren(SafeDataReader dr)
        {
        }
		#endregion
		
		#region DataPortal_Insert 
		
		/// <summary> Método de Inclusão do SIVPP_ControlesLacreBusinessBase </summary>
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
			    return;
			}
		}

        /// <summary> Método executa a query de inclusão de ExecuteInsert SIVPP_ControlesLacreBusinessBase </summary>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
		        cm.CommandText = "SIVPP_ControlesLacre_Add";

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

        /// <summary> Adiciona os parametros de ExecuteInsert na tabela SIVPP_ControlesLacreBusinessBase </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
			cm.Parameters.AddWithValue("@Numero", _numero);
			cm.Parameters.AddWithValue("@NumeroSequencial", _numeroSequencial);
			cm.Parameters.AddWithValue("@DataEntrada", _dataEntrada.DBValue);
			cm.Parameters.AddWithValue("@Estado", EstadoCodigo);
            // An empty Guid means no inspector, so SQL NULL is sent. Sending Guid.Empty would
            // break the inspector foreign key.
            if (_sIVPP_ResponsaveisInspecaoId != Guid.Empty) 
            {
			    cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoId", _sIVPP_ResponsaveisInspecaoId);
            }
            else 
            {
                cm.Parameters.Add("@SIVPP_ResponsaveisInspecaoId", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            }
			cm.Parameters.AddWithValue("@Motivo", _motivo);
			
        }

		#endregion
		
		#region DataPortal_Update

        /// <summary> Método de Alteração do SIVPP_ControlesLacreBusinessBase </summary>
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

                // The connection is opened even when nothing is dirty, because UpdateChildren
                // still runs.
                if (base.IsDirty)
                {
                    ExecuteUpdate(cn);
                }

                UpdateChildren(cn);
            }
            return;
        }

        /// <summary> Método que executa atualizações do SIVPP_ControlesLacreBusinessBase </summary>
        /// <param name='cn'> SQL Connection </param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ControlesLacre_Update";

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

        /// <summary> Adiciona os parametros de atualização do SIVPP_ControlesLacreBusinessBase </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
			cm.Parameters.AddWithValue("@Numero", _numero);
			cm.Parameters.AddWithValue("@NumeroSequencial", _numeroSequencial);
			cm.Parameters.AddWithValue("@DataEntrada", _dataEntrada.DBValue);
			cm.Parameters.AddWithValue("@Estado", EstadoCodigo);
            if (_sIVPP_ResponsaveisInspecaoId != Guid.Empty) 
            {
			    cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoId", _sIVPP_ResponsaveisInspecaoId);
            }
            else 
            {
                cm.Parameters.Add("@SIVPP_ResponsaveisInspecaoId", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            }
			cm.Parameters.AddWithValue("@Motivo", _motivo);
        }

        /// <summary> Atualiza tabelas filhas </summary>
        /// <param name='cn'> SQL Connection </param>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        #endregion
		
		#region DataPortal_Delete
		
		/// <summary> Executa a cehamada a execução de delete </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }
        
        /// <summary> Método de Exclusão do SIVPP_ControlesLacreBusinessBase </summary>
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
			    return;
			}
		}

        /// <summary> Método que executa a exclusão do SIVPP_ControlesLacreBusinessBase </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
		        cm.CommandText = "SIVPP_ControlesLacre_Delete";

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

        /// <summary> Salva o objeto </summary>
        /// <returns> Retorna a instância do objeto </returns>
        public override ControleLacre Save()
        {
            return base.Save();
        }

        /// <summary> Verifica os erros de regras de restrição do Banco de dados </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            // Constraint violations are recognized by the constraint name in the message text.
            // Renaming an index or foreign key in the database stops this mapping.
            if (ex.Message.Contains("IX_SIVPP_ControlesLacre_Numero"))
            {
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_ControlesLacre_Numero));
            }
            if (ex.Message.Contains("FK_SIVPP_ControlesLacre_Principal_UnidadesOrganizacionais"))
            {
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_ControlesLacre_Principal_Empresas_Cadastro));
            }
            if (ex.Message.Contains("FK_SIVPP_ControlesLacre_SIVPP_ResponsaveisInspecao"))
            {
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_ControlesLacre_SIVPP_ResponsaveisInspecao_Cadastro));
            }
            // Error number 50000 is what RAISERROR produces when given a message string, so the
            // procedure's own message is passed on to the user.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            // "throw ex" resets the stack trace to this point.
            throw ex;
        }

        /// <summary>
        /// Inserts every number from lacreInicial to lacreFinal inclusive. It returns false only if
        /// the last attempted insert failed, and in that case an exception is normally thrown
        /// first.
        /// </summary>
        public static bool IncluirSequencia(int lacreInicial, int lacreFinal, Guid empresaId)
        {
            var command = DataPortal.Execute<IncluirSequenciaCommand>(new IncluirSequenciaCommand(lacreInicial, lacreFinal, empresaId));
            return command.Retorno;
        }

		#endregion

        #endregion

        #region Command

        [Serializable()]
        private class IncluirSequenciaCommand : CommandBase
        {
            private int _numeroSequencial;
            public int NumeroSequencial
            {
                get { return _numeroSequencial; }
            }

            private int _lacreInicial;
            public int LacreInicial
            {
                get { return _lacreInicial; }
            }

            public int _lacreFinal;
            public int LacreFinal
            {
                get { return _lacreFinal; }
            }

            private Guid _principal_EmpresasId;
            public Guid Principal_EmpresasId
            {
                get { return _principal_EmpresasId; }
            }

            private bool _retorno;
            public bool Retorno
            {
                get { return _retorno; }
            }

            public IncluirSequenciaCommand(int lacreInicial, int lacreFinal, Guid empresaId)
            {
                this._lacreInicial = lacreInicial;
                this._lacreFinal = lacreFinal;
                this._principal_EmpresasId = empresaId;
            }

            /// <summary> Adiciona os parametros de ExecuteInsert na tabela SIVPP_ControlesLacreBusinessBase </summary>
            private void AddInsertParametersComand(SqlCommand cm)
            {
                cm.Parameters.AddWithValue("@Id", Guid.NewGuid());
                cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
                // The padding must match NumeroSequencial's setter: 7 is stored as "000007", so
                // the unique index on Numero catches any number that already exists.
                cm.Parameters.AddWithValue("@Numero", _numeroSequencial.ToString().PadLeft(6, '0'));
                cm.Parameters.AddWithValue("@NumeroSequencial", _numeroSequencial);
                cm.Parameters.AddWithValue("@DataEntrada", InternalDateTime.Now);
                cm.Parameters.AddWithValue("@Estado", StatusControleListValue.GetCodigo(StatusControleEnum.Disponivel));
                cm.Parameters.AddWithValue("@Motivo", string.Empty);
                cm.Parameters.Add("@SIVPP_ResponsaveisInspecaoId", SqlDbType.UniqueIdentifier, -1).Value = DBNull.Value;
            }


            /// <summary> Método de Inclusão do SIVPP_ControlesLacreBusinessBase </summary>
            protected override void DataPortal_Execute()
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

                    // Each number is inserted in its own command with no transaction. If a later
                    // number fails, the seals already inserted stay saved.
                    for (int i = _lacreInicial; i <= _lacreFinal; i++)
                    {
                        using (var cm = cn.CreateCommand())
                        {
                            // The command's state is read by AddInsertParametersComand, so
                            // _numeroSequencial must be set before the parameters are built.
                            _numeroSequencial = i;
                            cm.CommandType = CommandType.StoredProcedure;
                            cm.CommandText = "SIVPP_ControlesLacre_Add";

                            AddInsertParametersComand(cm);
                            try
                            {
                                cm.ExecuteScalar();
                                _retorno = true;
                            }
                            catch (SqlException ex)
                            {
                                _retorno = false;
                                CheckDataBaseRules(ex);
                                // CheckDataBaseRules always throws, so this break is never
                                // reached.
                                break;
                            }
                        }
                    }
                }
            }

            /// <summary> Verifica os erros de regras de restrição do Banco de dados </summary>
            private void CheckDataBaseRules(SqlException ex)
            {
                if (ex.Message.Contains("IX_SIVPP_ControlesLacre_Numero"))
                {
                    throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_ControlesLacre_Numero));
                }
                if (ex.Message.Contains("FK_SIVPP_ControlesLacre_Principal_UnidadesOrganizacionais"))
                {
                    throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_ControlesLacre_Principal_Empresas_Cadastro));
                }
                if (ex.Message.Contains("FK_SIVPP_ControlesLacre_SIVPP_ResponsaveisInspecao"))
                {
                    throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_ControlesLacre_SIVPP_ResponsaveisInspecao_Cadastro));
                }
                if (ex.Number == 50000)
                {
                    throw new DatabaseValidationException(ex.Message);
                }
                throw ex;
            }
        }

        #endregion
    }
}
