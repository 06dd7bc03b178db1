// Stands in for the maker's CoreLibrary.Business: the attribute mapping ([View], [Procedures],
// [PrimaryKey], [Ignore], [IgnoreUpdate], [GetOnly], [StringMaxLength]) and the bases OtmBusinessBase<T>
// (select through the view, insert/update/delete through the named procedures with one parameter per
// mapped property) and OtmReadOnlyBase<T>. Written from the callers in src.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Validation;
using CoreLibrary.Connector;
using OtimizaCoreSF;

namespace CoreLibrary.Business
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ViewAttribute : Attribute
    {
        public ViewAttribute(string nome) { Nome = nome; }
        public string Nome { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ProceduresAttribute : Attribute
    {
        public string Add { get; set; }
        public string Get { get; set; }
        public string Update { get; set; }
        public string Delete { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)] public class PrimaryKeyAttribute : Attribute { }
    // Not a column: neither read nor written.
    [AttributeUsage(AttributeTargets.Property)] public class IgnoreAttribute : Attribute { }
    // Read and inserted, not sent to the update procedure.
    [AttributeUsage(AttributeTargets.Property)] public class IgnoreUpdateAttribute : Attribute { }
    // Only read.
    [AttributeUsage(AttributeTargets.Property)] public class GetOnlyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class StringMaxLengthAttribute : Attribute
    {
        public StringMaxLengthAttribute(int tamanho) { Tamanho = tamanho; }
        public int Tamanho { get; private set; }
    }

    public class CheckDatabaseRulesEventArgs : EventArgs
    {
        public CheckDatabaseRulesEventArgs(SqlException exception) { Exception = exception; }
        public SqlException Exception { get; private set; }
    }

    [Serializable]
    public abstract class OtmReadOnlyBase<T> : ReadOnlyBase<T> where T : OtmReadOnlyBase<T>
    {
        public abstract OtmSqlConnector GetConnector();

        // criterio: SQL condition on the view's columns with one '?' per value, in order.
        public static Mensagem TrySelect(out List<T> lista, string criterio, params object[] valores)
        {
            lista = new List<T>();
            var view = (ViewAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(ViewAttribute), true);
            return Selecao.TrySelect(((T)Activator.CreateInstance(typeof(T), true)).GetConnector(), view.Nome, ref lista, null, criterio, valores);
        }
    }

    // The SELECT on a class's view that both bases run: each '?' of the condition becomes a parameter.
    internal static class Selecao
    {
        public static Mensagem TrySelect<T>(OtmSqlConnector conector, string view, ref List<T> lista, QueryOptions opcoes, string criterio, object[] valores)
        {
            var mensagem = new Mensagem();
            try
            {
                var parametros = new List<KeyValuePair<string, object>>();
                string[] partes = (criterio ?? string.Empty).Split('?');
                string onde = partes[0];
                for (int i = 1; i < partes.Length; i++)
                {
                    parametros.Add(new KeyValuePair<string, object>("@p" + i, valores[i - 1]));
                    onde += "@p" + i + partes[i];
                }
                string sql = "SELECT * FROM " + view
                    + (onde.Trim().Length > 0 ? " WHERE " + onde : string.Empty)
                    + (opcoes != null && !string.IsNullOrEmpty(opcoes.OrderBy) ? " ORDER BY " + opcoes.OrderBy : string.Empty);
                lista = conector.Query<T>(sql, CommandType.Text, parametros);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }
    }

    [Serializable]
    public abstract class OtmBusinessBase<T> : BusinessBase<T> where T : OtmBusinessBase<T>
    {
        public abstract OtmSqlConnector GetConnector();

        // A SQL error of a procedure: number 50000 and the rest as the class decides.
        protected virtual void CheckDataBaseRules(CheckDatabaseRulesEventArgs e) { throw e.Exception; }

        protected void SetValue<V>(V value, ref V field, string propertyName)
        {
            if (Equals(field, value)) return;
            field = value;
            PropertyHasChanged(propertyName);
        }

        protected void SetValue(string value, ref string field, bool trim, string propertyName)
        {
            value = value ?? string.Empty;
            SetValue(trim ? value.Trim() : value, ref field, propertyName);
        }

        protected void SetValue(DateTime value, ref SmartDate field, string propertyName) { SetValue(new SmartDate(value), ref field, propertyName); }

        protected void SetValue(string value, ref SmartDate field, string propertyName)
        {
            var data = new SmartDate(field.Date);
            data.Text = value;
            SetValue(data, ref field, propertyName);
        }

        protected override void AddBusinessRules()
        {
            foreach (PropertyInfo p in Mapeadas())
                foreach (StringMaxLengthAttribute a in p.GetCustomAttributes(typeof(StringMaxLengthAttribute), true))
                    ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs(p.Name, a.Tamanho));
        }

        // criterio: SQL condition on the view's columns with one '?' per value, in order.
        public static Mensagem TrySelect(out List<T> lista, string criterio, params object[] valores)
        {
            lista = new List<T>();
            return TrySelect(ref lista, null, criterio, valores);
        }

        public static Mensagem TrySelect(ref List<T> lista, QueryOptions opcoes, string criterio, params object[] valores)
        {
            Mensagem mensagem = Selecao.TrySelect(Novo().GetConnector(), Atributo<ViewAttribute>().Nome, ref lista, opcoes, criterio, valores);
            foreach (T item in lista) item.MarkOld();
            return mensagem;
        }

        // The second argument is not read by any caller here (src passes null).
        public static Mensagem TryDelete(Guid id, OtmSqlConnection conexao)
        {
            var mensagem = new Mensagem();
            try
            {
                Novo().Executar(Atributo<ProceduresAttribute>().Delete, new[] { new KeyValuePair<string, object>("@" + Mapeadas().First(Chave).Name, id) });
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        protected override void DataPortal_Insert() { Gravar(Atributo<ProceduresAttribute>().Add, p => true); }

        protected override void DataPortal_Update() { Gravar(Atributo<ProceduresAttribute>().Update, p => !p.IsDefined(typeof(IgnoreUpdateAttribute), true)); }

        protected override void DataPortal_DeleteSelf() { Gravar(Atributo<ProceduresAttribute>().Delete, Chave); }

        private void Gravar(string procedure, Func<PropertyInfo, bool> filtro)
        {
            var parametros = Mapeadas().Where(p => !p.IsDefined(typeof(GetOnlyAttribute), true) && filtro(p))
                .Select(p => new KeyValuePair<string, object>("@" + p.Name, Valor(p.GetValue(this, null))));
            Executar(procedure, parametros);
        }

        private void Executar(string procedure, IEnumerable<KeyValuePair<string, object>> parametros)
        {
            using (var cn = new OtmSqlConnection(GetConnector().ConnectionString))
            {
                cn.Open();
                using (OtmSqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandText = procedure;
                    cm.CommandType = CommandType.StoredProcedure;
                    OtmSqlConnector.Parametros(cm.Comando, parametros);
                    try
                    {
                        cm.ExecuteNonQuery();
                    }
                    catch (SqlException ex)
                    {
                        CheckDataBaseRules(new CheckDatabaseRulesEventArgs(ex));
                    }
                }
            }
        }

        // An empty date goes to the database as NULL.
        private static object Valor(object valor) { return valor is DateTime && (DateTime)valor == DateTime.MinValue ? null : valor; }

        private static bool Chave(PropertyInfo p) { return p.IsDefined(typeof(PrimaryKeyAttribute), true); }

        // The properties the class itself declares, except [Ignore] ones.
        private static IEnumerable<PropertyInfo> Mapeadas()
        {
            return typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                .Where(p => p.GetIndexParameters().Length == 0 && !p.IsDefined(typeof(IgnoreAttribute), true));
        }

        private static A Atributo<A>() where A : Attribute { return (A)Attribute.GetCustomAttribute(typeof(T), typeof(A), true); }

        private static T Novo() { return (T)Activator.CreateInstance(typeof(T), true); }
    }
}
