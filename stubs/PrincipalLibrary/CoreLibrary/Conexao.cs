// Stands in for the maker's CoreLibrary connection layer: OtmSqlConnection / OtmSqlCommand (thin
// wrappers over System.Data.SqlClient with one pending transaction), CoreLibrary.CoreDatabase and
// CoreLibrary.Config.Database (connection settings). Written from the callers in src.
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using CoreLibrary.Connector;

namespace CoreLibrary
{
    public class OtmSqlConnection : IDisposable
    {
        private SqlTransaction _transacao;

        public OtmSqlConnection(string connectionString) { SqlConnection = new SqlConnection(connectionString); }

        public SqlConnection SqlConnection { get; private set; }

        public void Open() { SqlConnection.Open(); }

        public void BeginTransaction() { _transacao = SqlConnection.BeginTransaction(); }

        public void CommitTransaction()
        {
            _transacao.Commit();
            _transacao = null;
        }

        // Commands join the pending transaction, as SqlClient requires.
        public OtmSqlCommand CreateCommand()
        {
            SqlCommand cm = SqlConnection.CreateCommand();
            cm.Transaction = _transacao;
            return new OtmSqlCommand(cm);
        }

        // A transaction still pending here was not committed: it is rolled back.
        public void Dispose()
        {
            if (_transacao != null) _transacao.Dispose();
            SqlConnection.Dispose();
        }
    }

    public class OtmSqlCommand : IDisposable
    {
        private readonly SqlCommand _comando;

        internal OtmSqlCommand(SqlCommand comando) { _comando = comando; }

        internal SqlCommand Comando { get { return _comando; } }

        public string CommandText { get { return _comando.CommandText; } set { _comando.CommandText = value; } }
        public CommandType CommandType { get { return _comando.CommandType; } set { _comando.CommandType = value; } }
        public SqlParameterCollection Parameters { get { return _comando.Parameters; } }

        public int ExecuteNonQuery() { return _comando.ExecuteNonQuery(); }
        public SqlDataReader ExecuteReader() { return _comando.ExecuteReader(); }

        // Copies the rows of table into tableName on this command's connection and transaction.
        public void BulkCopy(SqlBulkCopyOptions options, string tableName, DataTable table, int timeoutSeconds)
        {
            using (var bulk = new SqlBulkCopy(_comando.Connection, options, _comando.Transaction))
            {
                bulk.DestinationTableName = tableName;
                bulk.BulkCopyTimeout = timeoutSeconds;
                bulk.WriteToServer(table);
            }
        }

        public void Dispose() { _comando.Dispose(); }
    }

    public static class CoreDatabase
    {
        private static OtmSqlConnector _principal;

        // Without PrincipalConnections set, the application's main connection setting is used.
        public static OtmSqlConnector Principal
        {
            get
            {
                if (_principal == null)
                    _principal = new OtmSqlConnector(PrincipalConnections != null && PrincipalConnections.Length > 0
                        ? PrincipalConnections[0] : ConfigurationManager.AppSettings[PrincipalLibrary.Dados.Sivpp]);
                return _principal;
            }
        }

        private static string[] _principalConnections;

        public static string[] PrincipalConnections
        {
            get { return _principalConnections; }
            set { _principalConnections = value; _principal = null; }
        }

        public static string[] HistoricoConnections { get; set; }
    }
}

namespace CoreLibrary.Config
{
    public static class Database
    {
        public static string SivppConnection { get { return ConfigurationManager.AppSettings[PrincipalLibrary.Dados.Sivpp]; } }
    }
}
