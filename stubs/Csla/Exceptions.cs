// Stands in for the exception and attribute types of the customised CSLA .NET 3.x fork
// (DatabaseConnectionException, DatabaseValidationException, DataReaderException,
// RowNotFoundException, DataPortalException, NotUndoableAttribute) and Csla.ApplicationContext.
using System;
using System.Data.SqlClient;
using System.Security.Principal;

namespace Csla
{
    [Serializable]
    public class DatabaseConnectionException : Exception
    {
        public DatabaseConnectionException(SqlConnection connection, Exception innerException)
            : base(string.Format("Não foi possível conectar ao banco de dados '{0}' em '{1}': {2}",
                connection == null ? "" : connection.Database, connection == null ? "" : connection.DataSource,
                innerException == null ? "" : innerException.Message), innerException) { }
    }

    [Serializable]
    public class DatabaseValidationException : Exception
    {
        public DatabaseValidationException(string message) : base(message) { }
    }

    [Serializable]
    public class DataReaderException : Exception
    {
        public DataReaderException(Exception innerException)
            : base("Erro ao ler os dados: " + innerException.Message, innerException) { }
    }

    [Serializable]
    public class RowNotFoundException : Exception
    {
        public RowNotFoundException() : base("Registro não encontrado") { }
    }

    [Serializable]
    public class DataPortalException : Exception
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NotUndoableAttribute : Attribute { }

    public static class ApplicationContext
    {
        /// <summary>
        /// One static principal is shared by every thread here, unlike CSLA, which keeps the user
        /// in Thread.CurrentPrincipal or the HTTP context.
        /// </summary>
        private static IPrincipal _user = new GenericPrincipal(new GenericIdentity(string.Empty), new string[0]);

        // The principal of the logged-in user; an unauthenticated one before the login.
        public static IPrincipal User
        {
            get { return _user; }
            set { _user = value; }
        }
    }
}
