using System;
using System.Configuration;
using System.Data.SqlClient;
using NUnit.Framework;
using SIVPP.Library.Security;

namespace SIVPP.Library.Tests
{
    /// <summary>
    /// Base dos testes que usam o banco: entra com o administrador da carga inicial
    /// (db/SIVPP/10_login.sql), como um usuário da biblioteca faria.
    /// </summary>
    public abstract class TesteBase
    {
        public const string Usuario = "admin";
        public const string Senha = "admin";
        public const string Modulo = "SIVPP";

        /// <summary>Grupo gerencial, empresa e id do administrador da carga inicial (db/SIVPP/10_login.sql).</summary>
        public static readonly Guid Grupo = new Guid("11111111-1111-1111-1111-111111111111");
        public static readonly Guid Empresa = new Guid("22222222-2222-2222-2222-222222222222");
        public static readonly Guid UsuarioId = new Guid("44444444-4444-4444-4444-444444444444");

        /// <summary>Inspetor e responsável técnico da carga inicial (db/SIVPP/50_inspecoes.sql).</summary>
        public static readonly Guid Inspetor = new Guid("55555555-5555-5555-5555-555555555551");
        public static readonly Guid Responsavel = new Guid("55555555-5555-5555-5555-555555555552");

        [SetUp]
        public void Entrar()
        {
            Assert.IsTrue(SivppPrincipal.Login(Usuario, Senha, Modulo), "login do administrador da carga inicial");
        }

        /// <summary>Executa SQL no banco SIVPP, com os parâmetros (@) em pares nome/valor; null vai como NULL.</summary>
        public static void Sql(string sql, params object[] pares)
        {
            using (var cn = new SqlConnection(ConfigurationManager.AppSettings["SIVPP2ConnectionString"]))
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandText = sql;
                for (int i = 0; i < pares.Length; i += 2)
                    cm.Parameters.AddWithValue((string)pares[i], pares[i + 1] ?? DBNull.Value);
                cn.Open();
                cm.ExecuteNonQuery();
            }
        }

        protected static void Ok(TalberiaCoreSF.Mensagem m)
        {
            Assert.IsTrue(m.Sucesso, m.Descricao);
        }

        /// <summary>Texto único por execução, para nomes que o banco exige únicos.</summary>
        protected static string Unico(string prefixo)
        {
            return prefixo + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }
}
