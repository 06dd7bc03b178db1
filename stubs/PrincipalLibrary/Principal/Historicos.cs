// Stands in for the maker's PrincipalLibrary.Historicos (HistoricoBusinessBase<T>,
// HistoricoOtmBusinessBase<T>): editable bases that write the change history the way SIVPP's own
// Historicos.Historico does, through the Historicos_Add procedure of the history database
// (SIVPP2HistoricoConnectionString; nothing is written when that setting is absent). Save writes one
// row for an insert or a delete and, for an update, one row per property changed since StoreFields
// (one row without property when no fields were stored); NotifyUpdated / NotifyDeleted do the same for
// child objects, which are saved by their parent. Properties marked [NotNotifyPropertyChange] are
// not compared.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using Csla;
using OtimizaCsla.HistoryLogging;

namespace PrincipalLibrary.Historicos
{
    [Serializable]
    public abstract class HistoricoBusinessBase<T> : BusinessBase<T> where T : HistoricoBusinessBase<T>
    {
        private Dictionary<string, string> _campos;

        public virtual string HistoryLogObjectName { get { return typeof(T).Name; } }

        // Keeps the current values, against which the next update is compared.
        protected void StoreFields() { _campos = RegistroHistorico.Campos(this); }

        protected void NotifyUpdated()
        {
            RegistroHistorico.Alteracoes(this, HistoryLogObjectName, GetIdValue(), _campos);
            StoreFields();
        }

        protected void NotifyDeleted() { RegistroHistorico.Gravar(this, HistoryLogObjectName, GetIdValue(), OperationTypes.Delete, null, null, null); }

        public override T Save()
        {
            OperationTypes? operacao = !IsDirty ? (OperationTypes?)null : IsDeleted ? (IsNew ? (OperationTypes?)null : OperationTypes.Delete) : IsNew ? OperationTypes.Insert : OperationTypes.Update;
            T salvo = base.Save();
            if (operacao == OperationTypes.Update)
                salvo.NotifyUpdated();
            else if (operacao != null)
                RegistroHistorico.Gravar(salvo, HistoryLogObjectName, GetIdValue(), operacao.Value, null, null, null);
            return salvo;
        }
    }

    [Serializable]
    public abstract class HistoricoOtmBusinessBase<T> : CoreLibrary.Business.OtmBusinessBase<T> where T : HistoricoOtmBusinessBase<T>
    {
        private Dictionary<string, string> _campos;

        public virtual string HistoryLogObjectName { get { return typeof(T).Name; } }

        // Objects read through TrySelect are compared with the values they were read with.
        protected override void MarkOld()
        {
            base.MarkOld();
            _campos = RegistroHistorico.Campos(this);
        }

        public override T Save()
        {
            OperationTypes? operacao = !IsDirty ? (OperationTypes?)null : IsDeleted ? (IsNew ? (OperationTypes?)null : OperationTypes.Delete) : IsNew ? OperationTypes.Insert : OperationTypes.Update;
            Dictionary<string, string> campos = _campos;
            T salvo = base.Save();
            if (operacao == OperationTypes.Update)
                RegistroHistorico.Alteracoes(salvo, HistoryLogObjectName, GetIdValue(), campos);
            else if (operacao != null)
                RegistroHistorico.Gravar(salvo, HistoryLogObjectName, GetIdValue(), operacao.Value, null, null, null);
            return salvo;
        }
    }

    internal static class RegistroHistorico
    {
        // Public simple-typed properties the business class itself declares, as text.
        public static Dictionary<string, string> Campos(object obj)
        {
            var campos = new Dictionary<string, string>();
            foreach (PropertyInfo p in obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                Type t = p.PropertyType;
                if (!p.CanRead || p.GetIndexParameters().Length > 0 || !(t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(Guid)))
                    continue;
                if (Array.Exists(p.GetCustomAttributes(true), a => a.GetType().Name == "NotNotifyPropertyChangeAttribute"))
                    continue;
                try { campos[p.Name] = Convert.ToString(p.GetValue(obj, null)); }
                catch (Exception) { /* a computed property that cannot be read now is not compared */ }
            }
            return campos;
        }

        public static void Alteracoes(object obj, string objeto, object id, Dictionary<string, string> anteriores)
        {
            if (anteriores == null)
            {
                Gravar(obj, objeto, id, OperationTypes.Update, null, null, null);
                return;
            }
            foreach (KeyValuePair<string, string> atual in Campos(obj))
            {
                string anterior;
                if (anteriores.TryGetValue(atual.Key, out anterior) && anterior != atual.Value)
                    Gravar(obj, objeto, id, OperationTypes.Update, atual.Key, anterior, atual.Value);
            }
        }

        // The same parameters as SIVPP.Library.Historicos.Historico.AddInsertParameters.
        public static void Gravar(object obj, string objeto, object id, OperationTypes operacao, string propriedade, string anterior, string atual)
        {
            string conexao = Dados.Conexao(Dados.Historico);
            if (string.IsNullOrEmpty(conexao))
                return;
            var identidade = ApplicationContext.User == null ? null : ApplicationContext.User.Identity;
            var principal = identidade as Security.PrincipalIdentity;
            string campo = propriedade;
            if (propriedade != null)
            {
                var nome = (DisplayNameAttribute)Attribute.GetCustomAttribute(obj.GetType().GetProperty(propriedade), typeof(DisplayNameAttribute));
                if (nome != null) campo = nome.DisplayName;
            }
            Version versao = (Assembly.GetEntryAssembly() ?? obj.GetType().Assembly).GetName().Version;
            using (var cn = new SqlConnection(conexao))
            using (SqlCommand cm = Dados.Comando(cn, "Historicos_Add", new object[]
            {
                "@Id", Guid.NewGuid(),
                "@Principal_GruposGerenciais_Id", principal != null && principal.GrupoGerencialId != Guid.Empty ? (object)principal.GrupoGerencialId : null,
                "@Objeto", objeto,
                "@Identificador", id is Guid ? id : Guid.Empty,
                "@RegistroDataHora", DateTime.Now,
                "@Operacao", OperationTypeListValue.GetKey(operacao),
                "@Usuario", identidade == null ? string.Empty : identidade.Name,
                "@PropriedadeNome", propriedade ?? string.Empty,
                "@CampoNome", campo ?? string.Empty,
                "@ValorAnterior", anterior ?? string.Empty,
                "@ValorAtual", atual ?? string.Empty,
                "@VersaoAplicacao", versao.ToString()
            }))
            {
                cm.CommandType = CommandType.StoredProcedure;
                cn.Open();
                cm.ExecuteNonQuery();
            }
        }
    }
}
