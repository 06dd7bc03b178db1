/*
 * Holds one service linked to a contact, with its price and a discount kept both as a percentage
 * and as an amount, and loads, inserts, updates and deletes it through the SIVPP_ContatosServicos
 * stored procedures. The New, Get and Delete factories go through DataPortal to the DataPortal_
 * methods, and Save sends a changed object to DataPortal_Insert, DataPortal_Update or
 * DataPortal_DeleteSelf. The Valor, DescontoMaximo and DescontoReais setters call the
 * Ajusta/Ajustar helpers, so a change to one recomputes the other discount field.
 * AtualizarDadosServico copies all three from the chosen service through those setters. SQL errors
 * from writes pass through CheckDataBaseRules, which turns known constraint names into user
 * messages.
 */
using System.Data.SqlClient;
using System.Data;
using Csla;
using Csla.Data;

using Csla.Validation;
using OtimizaCsla;
using System;
using SIVPP_Mensagens.ResourcesFile;
using PrincipalLibrary.Historicos;
using SIVPP.Library.Servico;

namespace SIVPP.Library.Contato.ContatosServicos
{
    [Serializable()]
    public class ContatoServicos : HistoricoBusinessBase<ContatoServicos>
    {

        #region Business Methods

        private Guid _id = Guid.NewGuid();
        [NotNotifyPropertyChange]
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Set only by DataPortal_Create from the contact passed to New, or by FetchObject;
        /// PovoarContato uses it to look up CpfCnpj and NomeContato.
        /// </summary>
        private Guid _principal_ContatosId = Guid.Empty;
        [NotNotifyPropertyChange]
        public Guid Principal_ContatosId
        {
            get { return _principal_ContatosId; }
        }

        private string _tipoServico = string.Empty;
        public string TipoServico
        {
            get { return _tipoServico; }
            set
            {
                // Null becomes empty and surrounding spaces are dropped before comparing, so
                // setting " X " over "X" raises no change.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_tipoServico.Equals(value))
                {
                    _tipoServico = value;
                    PropertyHasChanged("TipoServico");
                }
            }
        }

        private Guid _sIVPP_ServicosId = Guid.Empty;
        [NotNotifyPropertyChange]
        public Guid SIVPP_ServicosId
        {
            get { return _sIVPP_ServicosId; }
            set
            {
                if (!_sIVPP_ServicosId.Equals(value))
                {
                    _sIVPP_ServicosId = value;
                    PropertyHasChanged("SIVPP_ServicosId");
                }
            }
        }

        private decimal _valor = decimal.Zero;
        public decimal Valor
        {
            get { return _valor; }
            set
            {
                if (!_valor.Equals(value))
                {
                    // Order matters: the amount discount is rescaled while _valor still holds the
                    // old price, and then the percentage is recomputed from the new price.
                    // Example: price 200 with 20.00 off set to 300 gives 300*20/200 = 30.00 off,
                    // then 30*100/300 = 10.00%, so the percentage is unchanged.
                    AjustaNovoValorPorProporcao(value);
                    _valor = value;
                    AjustarValorDescontoPorcento();
                    PropertyHasChanged("Valor");
                }
            }
        }

        private decimal _descontoMaximo = decimal.Zero;
        public decimal DescontoMaximo
        {
            get { return _descontoMaximo; }
            set
            {
                if (!_descontoMaximo.Equals(value))
                {
                    _descontoMaximo = value;
                    // Changing the percentage recomputes the amount from the current price, so
                    // notifications are raised for both fields. Example: price 200 at 10% gives
                    // 200*0.10 = 20.00.
                    AjustarValorDescontoReais();
                    PropertyHasChanged("DescontoMaximo");
                    PropertyHasChanged("DescontoReais");
                }
            }
        }

        private decimal _descontoReais = decimal.Zero;
        public decimal DescontoReais
        {
            get { return _descontoReais; }
            set
            {
                if (!_descontoReais.Equals(value))
                {
                    _descontoReais = value;
                    // Changing the amount recomputes the percentage from the current price; with
                    // price 200 and 30.00 off, DescontoMaximo becomes 30*100/200 = 15.00.
                    AjustarValorDescontoPorcento();
                    PropertyHasChanged("DescontoReais");
                    PropertyHasChanged("DescontoMaximo");
                }
            }
        }

        private bool _situacao = true;
        public bool Situacao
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
        /// Display-only data about the linked contact, filled by PovoarContato; the insert and
        /// update parameters do not include it.
        /// </summary>
        private string _cpfCnpj = string.Empty;
        public string CpfCnpj { get { return _cpfCnpj; } }

        private string _nomeContato = string.Empty;
        public string NomeContato { get { return _nomeContato; } }

        /// <summary>
        /// CSLA uses this value as the object's identity, which is the Id key.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Validation Rules

        private void AddCustomRules()
        {
            //Regras Customizadas
        }

        /// <summary>
        /// TipoServico must be non-empty and at most 20 characters, a service must be chosen
        /// (non-empty Guid) and the percentage discount may not exceed 100; the messages are in
        /// Portuguese.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(
                CommonRules.StringRequired, "TipoServico", "O campo 'Tipo Serviço' é obrigatório");
            ValidationRules.AddRule(
                CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TipoServico", 20));

            ValidationRules.AddRule(
                CommonRules.GuidRequired, "SIVPP_ServicosId", "O campo 'Serviço' é obrigatório");

            ValidationRules.AddRule
                 (CommonRules.DecimalMaxValue,
                 new CommonRules.DecimalMaxValueRuleArgs("DescontoMaximo",
                     100.00M, "O desconto máx. não pode ultrapassar 100%"));

        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Each Can method checks the current CSLA user for one role; the factory methods below do
        /// not call them.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("ContatoServicosViewGroup");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("ContatoServicosAddGroup");
        }

        public static bool CanEditObject()
        {
            return ApplicationContext.User.IsInRole("ContatoServicosEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("ContatoServicosDeleteGroup");
        }

        protected ContatoServicos() { }

        /// <summary>
        /// Creates a new, unsaved link for the given contact through DataPortal_Create.
        /// </summary>
        public static ContatoServicos New(Guid contatoId)
        {
            return DataPortal.Create<ContatoServicos>(
                new CreateCriteria(contatoId));
        }

        public static ContatoServicos Get(Guid id)
        {
            return DataPortal.Fetch<ContatoServicos>(
                new Criteria(id));
        }

        /// <summary>
        /// The row is loaded first, marked deleted and saved, so Save reaches
        /// DataPortal_DeleteSelf; an unknown Id fails already in the fetch with
        /// RowNotFoundException.
        /// </summary>
        public static void Delete(Guid id)
        {
            ContatoServicos obj = ContatoServicos.Get(id);
            obj.Delete();
            obj.ApplyEdit();
            obj.Save();
        }

        #endregion

        #region Data Access

        [Serializable()]
        protected class CreateCriteria
        {
            public Guid ContatoId;

            public CreateCriteria(Guid contatoId)
            {
                this.ContatoId = contatoId;
            }
        }

        /// <summary>
        /// RunLocal keeps creation on the client; apart from the contact lookup in PovoarContato,
        /// nothing reads the database here.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            _principal_ContatosId = criteria.ContatoId;
            PovoarContato();
            // Rules are checked after ApplyEdit so a new object starts with its broken rules
            // listed, as TipoServico and the service are still empty.
            ApplyEdit();
            // check all object rules and property rules
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Carries the key for fetch and delete; only Id is read by the methods here.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public Guid Id;
            public Guid ContatoId;

            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // A failure to open is wrapped in DatabaseConnectionException; errors after opening
            // propagate as thrown.
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (System.Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }

        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ContatosServicos_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Rules are checked right after the row is loaded, then the contact details
                    // are looked up from the loaded Principal_ContatosId; FetchChildren has an
                    // empty body.
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                    PovoarContato();
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read; an empty result raises RowNotFoundException, and any
            // error while reading the fields becomes DataReaderException.
            if (!dr.Read())
                throw new RowNotFoundException();
            try
            {
                // value properties
                _id = dr.GetGuid("Id");
                // Fields are assigned directly, so the setters' discount recalculation and change
                // notifications do not run and the stored values are kept exactly.
                _principal_ContatosId = dr.GetGuid("Principal_ContatosId");
                _tipoServico = dr.GetString("TipoServico");
                _sIVPP_ServicosId = dr.GetGuid("SIVPP_ServicosId");
                _valor = dr.GetDecimal("Valor");
                _descontoMaximo = dr.GetDecimal("DescontoMaximo");
                _descontoReais = dr.GetDecimal("DescontoReais");
                _situacao = dr.GetBoolean("Situacao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {

        }

        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (System.Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                // The insert sends every field, including the Id made on the client;
                // UpdateChildren has an empty body.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ContatosServicos_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // A SqlException from the procedure is translated or rethrown by
                    // CheckDataBaseRules.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_ContatosId", _principal_ContatosId);
            cm.Parameters.AddWithValue("@TipoServico", _tipoServico);
            cm.Parameters.AddWithValue("@SIVPP_ServicosId", _sIVPP_ServicosId);
            cm.Parameters.AddWithValue("@Valor", _valor);
            cm.Parameters.AddWithValue("@DescontoMaximo", _descontoMaximo);
            cm.Parameters.AddWithValue("@DescontoReais", _descontoReais);
            cm.Parameters.AddWithValue("@Situacao", _situacao);
        }

        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (System.Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                // The update procedure runs only when the object has pending changes; a clean
                // object still opens a connection.
                if (base.IsDirty)
                    ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ContatosServicos_Update";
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
            cm.Parameters.AddWithValue("@Principal_ContatosId", _principal_ContatosId);
            cm.Parameters.AddWithValue("@TipoServico", _tipoServico);
            cm.Parameters.AddWithValue("@SIVPP_ServicosId", _sIVPP_ServicosId);
            cm.Parameters.AddWithValue("@Valor", _valor);
            cm.Parameters.AddWithValue("@DescontoMaximo", _descontoMaximo);
            cm.Parameters.AddWithValue("@DescontoReais", _descontoReais);
            cm.Parameters.AddWithValue("@Situacao", _situacao);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        protected override void DataPortal_DeleteSelf()
        {
            // Deletes by this object's own key, taking the same Criteria path that the static
            // Delete reaches through Save.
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
                catch (System.Exception ex)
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
                cm.CommandText = "SIVPP_ContatosServicos_Delete";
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

        public override ContatoServicos Save()
        {
            return base.Save();
        }

        /// <summary>
        /// Looks for known constraint names in the error text in the order below and throws
        /// DatabaseValidationException with the matching MensagemRestricao message; the first match
        /// wins.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            // Caso entre em alguma 'trigger' de regra, lançar mensagem
            if (ex.Message.Contains("IX_SIVPP_ContatosServicos"))
                throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_SIVPP_ContatosServicos));

            if (ex.Message.Contains("FK_SIVPP_ContatosServicos_Principal_Contatos"))
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_ContatosServicos_Principal_Contatos_Cadastro));

            if (ex.Message.Contains("FK_SIVPP_ContatosServicos_SIVPP_Servicos"))
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_ContatosServicos_SIVPP_Servicos_Cadastro));

            if (ex.Message.Contains("FK_SIVPP_ContatosServicos_SIVPP_TiposServico"))
                throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_SIVPP_ContatosServicos_SIVPP_TiposServico_Cadastro));

            // SQL Server gives number 50000 to RAISERROR messages raised as plain text, so such
            // procedure messages reach the user as they are; any other error is rethrown.
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);


            throw ex;
        }

        private void AjustarValorDescontoReais()
        {
            // Rounded to 2 decimal places; price 150 at 12.5% gives 150*0.125 = 18.75.
            _descontoReais = Math.Round(_valor * (_descontoMaximo / 100M), 2);
        }

        private void AjustarValorDescontoPorcento()
        {
            // A zero price would divide by zero, so the percentage is set to 0 instead.
            if (_valor == 0)
                _descontoMaximo = 0;
            else
                _descontoMaximo = Math.Round(_descontoReais * 100M / _valor, 2);
        }

        private void AjustaNovoValorPorProporcao(decimal novoValor)
        {
            // Rescales only when both the old and the new price are positive; otherwise the amount
            // is reset through the DescontoReais property, which also recomputes the percentage
            // and raises its notifications.
            if (novoValor > decimal.Zero && _valor > decimal.Zero)
                _descontoReais = (novoValor * _descontoReais) / _valor;
            else
                this.DescontoReais = decimal.Zero;
        }

        private void PovoarContato()
        {
            // If no contact matches, CpfCnpj and NomeContato keep their previous values.
            PrincipalLibrary.Contatos.ContatoViewListInfo contatos = PrincipalLibrary.Contatos.ContatoViewListInfo.GetById(_principal_ContatosId);
            if (contatos.Count > 0)
            {
                _cpfCnpj = contatos[0].CpfCnpj;
                _nomeContato = contatos[0].NomeRazaoSocial;
            }
        }

        /// <summary>
        /// Call after SIVPP_ServicosId is set: the service's price and discounts go through the
        /// setters, so each step recomputes the other field and the last assignment decides.
        /// Example: service price 100, 10% and 8.00 off gives 10.00 off after DescontoMaximo, then
        /// 8.00 off and 8.00% after DescontoReais. With no matching service all three become zero.
        /// </summary>
        public void AtualizarDadosServico()
        {
            SIVPP.Library.Servico.ServicoViewListInfo servicos = SIVPP.Library.Servico.ServicoViewListInfo.GetById(_sIVPP_ServicosId);
            if (servicos.Count == 0)
            {
                this.Valor = decimal.Zero;
                this.DescontoMaximo = decimal.Zero;
                this.DescontoReais = decimal.Zero;
            }
            else
            {
                SIVPP.Library.Servico.ServicoViewChildInfo servico = servicos[0];

                this.Valor = servico.Valor;
                this.DescontoMaximo = servico.DescontoMaximo;
                this.DescontoReais = servico.DescontoReais;
            }
        }

        #endregion

    }
}
