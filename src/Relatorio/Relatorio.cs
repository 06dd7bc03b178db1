/*
 * Defines an editable report record: a typed name, a description, a binary payload and an active
 * flag, all tied to one company, which it loads, validates and saves through CSLA stored-procedure
 * calls. `New` and `Get` go through the data portal to `DataPortal_Create` or `DataPortal_Fetch`.
 * `Save` then goes to `DataPortal_Insert`, `DataPortal_Update` or `DataPortal_DeleteSelf`,
 * depending on the object's state. Every database call opens its own connection. SQL errors from
 * insert, update and delete pass through `CheckDataBaseRules`, which turns known constraint names
 * into validation exceptions. A static helper writes each stored payload of a company to a file on
 * disk.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using System.ComponentModel;
using Csla.Validation;

namespace SIVPP.Library.Relatorio
{
    [Serializable()]
    public class Relatorio : PrincipalLibrary.Historicos.HistoricoBusinessBase<Relatorio>
    {
        Guid _id = Guid.NewGuid();
        /// <summary>
        /// This field has no setter. It is assigned only by `DataPortal_Create` from the factory's
        /// company id, or by `FetchObject` from the row.
        /// </summary>
        Guid _principal_EmpresasId = Guid.Empty;
        String _tipoRelatorio = String.Empty;
        String _nome = String.Empty;
        String _descricao = String.Empty;
        /// <summary>
        /// A new object starts with a one-element array rather than null, so it inserts a one-byte
        /// payload unless `Binario` is assigned first.
        /// </summary>
        Byte[] _binario = new byte[1];
        Boolean _situacao = true;

        protected override Object GetIdValue()
        {
            return _id;
        }

        private void AddCustomRules()
        {
        }

        /// <summary>
        /// The rules see the trimmed values the setters store. For example, a `TipoRelatorio` of `"
        /// ABC "` is stored as `"ABC"`, which still breaks the 2-character limit.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "TipoRelatorio", "O campo 'Tipo de Relatório' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TipoRelatorio", 2));
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome", "O campo 'Nome' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 50));
            ValidationRules.AddRule(CommonRules.StringRequired, "Descricao", "O campo 'Descrição' é obrigatório");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 255));
        }

        [NotNotifyPropertyChange()]
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        [NotNotifyPropertyChange()]
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        public String TipoRelatorio
        {
            get { return _tipoRelatorio; }
            set
            {
                // Null becomes empty and the value is trimmed before the comparison. A
                // whitespace-only input such as `"   "` therefore becomes `""` and breaks the
                // required rule. Assigning the current value again does not mark the object dirty.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_tipoRelatorio.Equals(value))
                {
                    _tipoRelatorio = value;
                    PropertyHasChanged("TipoRelatorio");
                }
            }
        }

        public String Nome
        {
            get { return _nome; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        public String Descricao
        {
            get { return _descricao; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }

        [NotNotifyPropertyChange()]
        public Byte[] Binario
        {
            get { return _binario; }
            set
            {
                // Equals on an array compares references, so a new array with the same bytes still
                // marks the object dirty. A null on either side is compared without throwing.
                if (!object.Equals(_binario, value))
                {
                    _binario = value;
                    PropertyHasChanged("Binario");
                }
            }
        }

        public Boolean Situacao
        {
            get { return _situacao; }
            set
            {
                if (!_situacao.Equals(value))
                {
                    _situacao = value;
                    PropertyHasChanged("Situacao");
                }
            }
        }

        /// <summary>
        /// This is true only while the object has not yet been saved or fetched, because it just
        /// reports CSLA's `IsNew` flag.
        /// </summary>
        public Boolean TipoServicoHabilitado
        {
            get { return IsNew; }
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// The constructor is protected so instances come from the data portal factory methods
        /// below.
        /// </summary>
        protected Relatorio()
        { /* Require use of factory methods */ }

        public static Relatorio New(Guid empresaId)
        {
            // `DataPortal.Create` routes to `DataPortal_Create` with the company id wrapped in
            // `CreateCriteria`.
            return DataPortal.Create<Relatorio>(new CreateCriteria(empresaId));
        }

        public static Relatorio Get(Guid id)
        {
            return DataPortal.Fetch<Relatorio>(new Criteria(id));
        }

        /// <summary>
        /// Deleting by id fetches the record first, then marks it deleted. `Save` on a deleted
        /// object runs `DataPortal_DeleteSelf`, so the deletion needs one round trip to load and
        /// one to delete.
        /// </summary>
        public static void Delete(Guid id)
        {
            Relatorio obj = Relatorio.Get(id);
            obj.Delete();
            obj.ApplyEdit();
            obj.Save();
        }

        [Serializable()]
        protected class CreateCriteria
        {
            public Guid EmpresaId;
            public CreateCriteria(Guid empresaId)
            {
                EmpresaId = empresaId;
            }
        }

        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            // This method runs on the client because of `RunLocal`. It only sets the company id;
            // the other fields keep their initial defaults.
            _principal_EmpresasId = criteria.EmpresaId;
            ApplyEdit();
            // Checking the rules right away makes a new record invalid until `TipoRelatorio`,
            // `Nome` and `Descricao` are filled in.
            ValidationRules.CheckRules();
        }

        [Serializable()]
        protected class Criteria
        {
            public Guid Id;
            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // Only a failed `Open` is wrapped in `DatabaseConnectionException`. Errors while
            // reading surface from `FetchObject` instead.
            using(SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {    
                    cn.Open();
                }
                catch(Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using(SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Relatorios_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // The rules are checked after the fields are loaded, so the broken rules
                    // reflect the stored data. Child loading comes after and reuses the same
                    // reader.
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // An id with no matching row raises `RowNotFoundException` before any field is
            // touched.
            if (!dr.Read()) throw new RowNotFoundException();

            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _tipoRelatorio = dr.GetString("TipoRelatorio");
                _nome = dr.GetString("Nome");
                _descricao = dr.GetString("Descricao");
                // A NULL Binario column is loaded as a null array.
                _binario = dr["Binario"] as Byte[];
                _situacao = dr.GetBoolean("Situacao");
            }
            catch (Exception ex)
            {
                // Any column read or cast failure is rethrown as `DataReaderException`, with the
                // original exception passed along.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// An insert runs the stored procedure and then the child update, both on the one
        /// connection opened here.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using(SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch(Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using(SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Relatorios_Add";
                AddInsertParameters(cm);
                
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Every `SqlException` from the insert goes through `CheckDataBaseRules`,
                    // which always throws. Either a mapped validation exception or the original
                    // error reaches the caller.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@TipoRelatorio", _tipoRelatorio);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            // `AddWithValue` with a null value would leave the parameter unset. For a null
            // payload, the code therefore declares an explicit `varbinary(max)` parameter (size
            // -1) holding `DBNull`, so SQL NULL is sent.
            if (_binario != null)
                cm.Parameters.AddWithValue("@Binario", _binario);
            else
                cm.Parameters.Add("@Binario", SqlDbType.VarBinary, -1).Value = System.DBNull.Value;
            cm.Parameters.AddWithValue("@Situacao", _situacao);
        }

        protected override void DataPortal_Update()
        {
            using(SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch(Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                // A clean object skips the update statement but still runs `UpdateChildren`.
                if (IsDirty)
                {
                    ExecuteUpdate(cn);
                }

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using(SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Relatorios_Update";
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
            cm.Parameters.AddWithValue("@Principal_EmpresasId", _principal_EmpresasId);
            cm.Parameters.AddWithValue("@TipoRelatorio", _tipoRelatorio);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            if (_binario != null)
                cm.Parameters.AddWithValue("@Binario", _binario);
            else
                cm.Parameters.Add("@Binario", SqlDbType.VarBinary, -1).Value = System.DBNull.Value;
            cm.Parameters.AddWithValue("@Situacao", _situacao);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        protected override void DataPortal_DeleteSelf()
        {
            // Self-deletion reuses the criteria-based delete with the object's own id.
            DataPortal_Delete(new Criteria(_id)); 
        }

        private void DataPortal_Delete(Criteria criteria)
        {
            using(SqlConnection cn = new SqlConnection(Database.SivppConnection))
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
            using(SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_Relatorios_Delete";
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

        public override Relatorio Save()
        {
            return base.Save();
        }

        /// <summary>
        /// These permission checks test the current CSLA principal for a fixed role name each. They
        /// are static, so they can be asked before any instance exists.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RelatorioViewGroup");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RelatorioAddGroup");
        }

        public static bool CanEditObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RelatorioEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RelatorioDeleteGroup");
        }

        /// <summary>
        /// The error text is matched against known constraint names, and the first match picks a
        /// resource message formatted with the record's name and, for the unique index, its type.
        /// Error number 50000 is SQL Server's default number for a user `RAISERROR`, so its text is
        /// passed through as is. Anything else is rethrown.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("IX_SIVPP_Relatorios_Principal_EmpresasId_Nome_TipoRelatorio"))
                throw new DatabaseValidationException(String.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_Relatorios_Nome_TipoRelatorio, this._nome, this._tipoRelatorio));
            else if (ex.Message.Contains("FK_SIVPP_Relatorios_Principal_UnidadesOrganizacionais"))
                throw new DatabaseValidationException(String.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_Relatorios_Principal_Empresas_Cadastro, this._nome));
            else if (ex.Message.Contains("FK_SIVPP_Servico_SIVPP_Relatorios"))
                throw new DatabaseValidationException(String.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_Servico_SIVPP_Relatorios_Exclusao, this._nome));
            else if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);
            else
                throw ex;
        }

        /// <summary>
        /// This method loads the company's reports through a search with only the company id set.
        /// It writes each non-null payload to the report folder, using a file named by the report
        /// id with no extension. An existing file with that name is replaced (`FileMode.Create`).
        /// </summary>
        public static void ExportarRelatoriosTemp(Guid empresaId)
        {
            try
            {
                #region "Exporta os relatórios para a pasta do usuário"

                RelatorioPesquisa relatorioPesquisa = RelatorioPesquisa.New();
                relatorioPesquisa.Principal_EmpresasId = empresaId;
                RelatorioViewListInfo relatorios = RelatorioViewListInfo.Get(relatorioPesquisa);

                foreach (RelatorioViewChildInfo relatorio in relatorios)
                {
                    if (relatorio.Binario != null)
                    {
                        System.IO.FileStream fs = new System.IO.FileStream(SIVPPParametros.CaminhoRelatorio + "\\" + relatorio.Id.ToString(), System.IO.FileMode.Create, System.IO.FileAccess.Write);
                        System.IO.MemoryStream ms = new System.IO.MemoryStream(relatorio.Binario);
                        // The `MemoryStream` wraps the same array, so its length equals
                        // `relatorio.Binario.Length`, and the whole payload is written.
                        fs.Write(relatorio.Binario, 0, (int)ms.Length);
                        fs.Close();
                        ms.Close();
                        fs.Dispose();
                        ms.Dispose();
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Any failure is reported as a plain `Exception` whose message combines a fixed
                // text, a blank line and the inner exception's message.
                throw new Exception("Ocorreu um erro ao exportar o relatório." + "\r\n\r\n" + ex.Message);
            }
        }
    }
}
