// Stands in for the maker's CoreLibrary.Connector (OtmSqlConnector, QueryOptions) and
// CoreLibrary.Connector.Core (OtmSqlSchemaParameterCollection): runs a view query or a procedure on
// its connection string and fills one object per row from the columns of the same name.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CoreLibrary.Connector.Core;

namespace CoreLibrary.Connector
{
    public class QueryOptions
    {
        public string OrderBy { get; set; }
    }

    public class OtmSqlConnector
    {
        public OtmSqlConnector(string connectionString) { ConnectionString = connectionString; }

        public string ConnectionString { get; private set; }

        // Runs the procedure with the given parameters. The third argument is not read by any caller here.
        public List<T> ProcedureQuery<T>(string procedure, OtmSqlSchemaParameterCollection parameters, OtmSqlConnection conexao)
        {
            return Query<T>(procedure, CommandType.StoredProcedure, parameters);
        }

        internal List<T> Query<T>(string texto, CommandType tipo, IEnumerable<KeyValuePair<string, object>> parameters)
        {
            using (var cn = new SqlConnection(ConnectionString))
            using (SqlCommand cm = cn.CreateCommand())
            {
                cn.Open();
                return Query<T>(cm, texto, tipo, parameters);
            }
        }

        private static List<T> Query<T>(SqlCommand cm, string texto, CommandType tipo, IEnumerable<KeyValuePair<string, object>> parameters)
        {
            cm.CommandText = texto;
            cm.CommandType = tipo;
            Parametros(cm, parameters);
            return PrincipalLibrary.Dados.Ler<T>(cm);
        }

        internal static void Parametros(SqlCommand cm, IEnumerable<KeyValuePair<string, object>> parameters)
        {
            if (parameters == null) return;
            foreach (KeyValuePair<string, object> p in parameters)
                cm.Parameters.AddWithValue(p.Key.StartsWith("@") ? p.Key : "@" + p.Key, p.Value ?? DBNull.Value);
        }
    }
}

namespace CoreLibrary.Connector.Core
{
    public class OtmSqlSchemaParameterCollection : List<KeyValuePair<string, object>>
    {
        public void Add(string name, object value) { Add(new KeyValuePair<string, object>(name, value)); }
    }
}
