// Shared helper of this stand-in for the maker's libraries (PrincipalLibrary, CoreLibrary,
// FinanceiroLibrary, FiscalLibrary): runs parameterised SQL through System.Data.SqlClient on a
// connection string from appSettings and copies each row's columns into the properties of the
// same name (case and underscores ignored: CPF_CNPJ fills CpfCnpj).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;

namespace PrincipalLibrary
{
    internal static class Dados
    {
        public const string Sivpp = "SIVPP2ConnectionString";
        public const string Financeiro = "FinanceiroConnectionString";
        public const string Historico = "SIVPP2HistoricoConnectionString";

        public static string Conexao(string chave) { return ConfigurationManager.AppSettings[chave]; }

        // parametros: name, value, name, value...
        public static List<T> Ler<T>(string chave, string sql, params object[] parametros)
        {
            using (var cn = new SqlConnection(Conexao(chave)))
            using (SqlCommand cm = Comando(cn, sql, parametros))
            {
                cn.Open();
                return Ler<T>(cm);
            }
        }

        public static object Escalar(string chave, string sql, params object[] parametros)
        {
            using (var cn = new SqlConnection(Conexao(chave)))
            using (SqlCommand cm = Comando(cn, sql, parametros))
            {
                cn.Open();
                object valor = cm.ExecuteScalar();
                return valor == DBNull.Value ? null : valor;
            }
        }

        public static SqlCommand Comando(SqlConnection cn, string sql, object[] parametros)
        {
            SqlCommand cm = cn.CreateCommand();
            cm.CommandText = sql;
            for (int i = 0; i + 1 < parametros.Length; i += 2)
                cm.Parameters.AddWithValue((string)parametros[i], parametros[i + 1] ?? DBNull.Value);
            return cm;
        }

        // One object per row, made through its (possibly non-public) parameterless constructor.
        public static List<T> Ler<T>(SqlCommand cm)
        {
            var lista = new List<T>();
            using (SqlDataReader dr = cm.ExecuteReader())
                while (dr.Read())
                {
                    T item = (T)Activator.CreateInstance(typeof(T), true);
                    Preencher(item, dr);
                    lista.Add(item);
                }
            return lista;
        }

        public static void Preencher(object obj, IDataRecord dr)
        {
            var propriedades = new Dictionary<string, PropertyInfo>();
            for (Type t = obj.GetType(); t != null; t = t.BaseType)
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (p.GetSetMethod(true) != null && p.GetIndexParameters().Length == 0 && !Ignorada(p) && !propriedades.ContainsKey(Chave(p.Name)))
                        propriedades[Chave(p.Name)] = p;

            for (int i = 0; i < dr.FieldCount; i++)
            {
                PropertyInfo p;
                if (!propriedades.TryGetValue(Chave(dr.GetName(i)), out p)) continue;
                if (!dr.IsDBNull(i))
                    p.SetValue(obj, Converter(dr.GetValue(i), p.PropertyType), null);
                else if (p.PropertyType == typeof(string))
                    p.SetValue(obj, string.Empty, null);
            }
        }

        private static string Chave(string nome) { return nome.Replace("_", string.Empty).ToLowerInvariant(); }

        private static bool Ignorada(PropertyInfo p) { return p.IsDefined(typeof(CoreLibrary.Business.IgnoreAttribute), true); }

        public static string Data(DateTime data) { return data == DateTime.MinValue ? string.Empty : data.ToString("dd/MM/yyyy"); }

        // Puts the digits of valor into the mask ('#' = digit) whose digit count matches, e.g. CPF/CNPJ.
        public static string Mascara(string valor, params string[] mascaras)
        {
            string digitos = string.Concat(Array.FindAll((valor ?? string.Empty).ToCharArray(), char.IsDigit));
            foreach (string m in mascaras)
                if (m.Split('#').Length - 1 == digitos.Length)
                {
                    var r = new System.Text.StringBuilder();
                    int i = 0;
                    foreach (char c in m) r.Append(c == '#' ? digitos[i++] : c);
                    return r.ToString();
                }
            return valor ?? string.Empty;
        }

        public static object Converter(object valor, Type tipo)
        {
            tipo = Nullable.GetUnderlyingType(tipo) ?? tipo;
            if (tipo.IsInstanceOfType(valor)) return valor;
            if (tipo.IsEnum) return valor is string ? Enum.Parse(tipo, (string)valor, true) : Enum.ToObject(tipo, valor);
            if (tipo == typeof(Guid)) return valor is byte[] ? new Guid((byte[])valor) : new Guid(valor.ToString());
            return Convert.ChangeType(valor, tipo);
        }
    }
}
