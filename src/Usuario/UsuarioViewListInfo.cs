/*
 * Loads a read-only list of user rows from the dbo.SIVPP_Usuarios_View view through the CSLA data
 * portal, selected by a SQL filter string that comes either from a search object or from a
 * single-column equality format. The public Get overloads reduce the search object to its filter
 * and step down to one private Get. That Get packs the filter, parsed sort order, row window and a
 * count flag into FilterCriteria; DataPortal_Fetch then opens the connection and ExecuteFetch
 * builds the SELECT and fills the list. Two nested commands run a count query and a first-Id query
 * against the same view. The Try methods call these loaders, turn any exception into a Mensagem
 * through ExceptionHandlerBlock, and report success as a flag.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Core;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;
using Mensagens;
using Otimiza;

namespace SIVPP.Library.Usuario
{
    /// <summary>
    /// Lista de  usuários
    /// </summary>
    [Serializable()]
    public class UsuarioViewListInfo : ReadOnlyListBase<UsuarioViewListInfo, UsuarioViewChildInfo>, IReportTotalRowCount
    {
        #region Factory Methods

        /// <summary>
        /// Retorna a lista completa de  usuários
        /// </summary>
        public static UsuarioViewListInfo Get(ISearchBase searchObject)
        {
            // The search object only supplies its filter string, and the private string overloads
            // do all of the querying.
            return Get(searchObject.GetFilter());
        }

        /// <summary>
        /// Retorna a lista completa ordenada de  usuários
        /// </summary>
        public static UsuarioViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// Retorna a lista de  usuários obedecendo ao limite de linhas especificado
        /// </summary>
        public static UsuarioViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Returns a new SortedBindingList built over this list, so callers can sort in that
        /// wrapper while this list itself stays read-only.
        /// </summary>
        public SortedBindingList<UsuarioViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<UsuarioViewChildInfo>(this);
        }

        /// <summary>
        /// Retorna a quantidade de registros da lista
        /// </summary>
        public static int GetCount(ISearchBase searchObject)
        {
            // The count comes from a separate COUNT(*) query run by GetCountCommand, not from
            // loading any rows.
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Retorna o id do primeiro registro
        /// </summary>
        public static Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }

        /// <summary>
        /// Construtor
        /// </summary>
        UsuarioViewListInfo()
        { /* require use of factory method */ }

        static UsuarioViewListInfo Get(string filter)
        {
            // Passes an empty sort order down the chain, so the only difference from the sorted
            // overload is that no sort is requested.
            return Get(filter, string.Empty);
        }

        static int GetCount(string filter)
        {
            // Executes the command through the data portal and reads Count once it has run; Count
            // stays 0 when the query returns no scalar.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        static Guid GetId(string filter)
        {
            // Id stays Guid.Empty when the query returns no row.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        static UsuarioViewListInfo Get(string filter, string sortOrder)
        {
            // A window of 0 and 0 means RowEnd is not greater than zero, so ExecuteFetch loads
            // every matching row and TotalRowCount becomes the number of rows loaded.
            return Get(filter, sortOrder, 0, 0);
        }

        static UsuarioViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort text goes through FilterParser.Parse before it is stored in the criteria.
            // This is the only place that builds FilterCriteria, and it always sets the count flag
            // to true, so each windowed fetch also runs a count query.
            return DataPortal.Fetch<UsuarioViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Turns off change notifications and the read-only lock because Add is refused on a
            // read-only list; both are set back at the end of the method.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failure to open the connection is rethrown as DatabaseConnectionException,
                    // which carries both the connection and the original exception.
                    throw new DatabaseConnectionException(cn, ex);
                }

                // The same open connection is passed on, so the select runs on it, and the count
                // query in ExecuteFetch may open a connection of its own.
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            // Filter and sort arrive as bare SQL fragments, and the WHERE and ORDER BY keywords
            // are added only when the fragment is not empty.
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sort = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sort = " ORDER BY " + criteria.SortOrder;
            }

            string commandText = string.Empty;

            // seleciona todas linhas com limit
            if (criteria.RowEnd > 0)
            {
                // With RowStart 1, a plain TOP gives the first window without any numbering; for
                // example, rows 1 to 20 become SELECT TOP 20 * with the filter and sort appended.
                if (criteria.RowStart == 1)
                {
                    commandText = string.Format(
                        "SELECT TOP {0} * FROM dbo.SIVPP_Usuarios_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, filter, sort);
                }
                else
                {
                    // Any other start numbers the matching rows with ROW_NUMBER in sort order and
                    // keeps Row from RowStart to RowEnd inclusive. When there is no sort, ORDER BY
                    // (SELECT NULL) is used because OVER requires an ORDER BY. For example, start
                    // 21 and end 40 keep 20 rows, and start 0 with end 10 keeps rows 1 to 10.
                    commandText = string.Format(
                        "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Usuarios_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        sort != string.Empty ? sort : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            // seleciona todas linhas sem limit
            else
            {
                // A RowEnd of zero or less means no window at all, so every row that matches the
                // filter is selected.
                commandText = string.Format(
                    "SELECT * FROM dbo.SIVPP_Usuarios_View WITH (NOLOCK) {0}{1}",
                    filter, sort);
            }

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = commandText;
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                    while (dr.Read())
                    {
                        // Each reader row becomes one child item through UsuarioViewChildInfo.Get,
                        // and items are added in the order the reader returns them.
                        this.Add(UsuarioViewChildInfo.Get(dr));
                    }
            }

            // For a windowed load, TotalRowCount holds the count of every row that matches the
            // filter, not only the page. For example, a page of 20 rows out of 135 matches reports
            // 135. If the flag were false, the field would keep its default of 0.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                // Without a window, the loaded rows are all the matches, so their count is the
                // total.
                _totalRowCount = this.Count;
            }
        }

        /// <summary>
        /// Busca o usuário na lista pelo id informado
        /// </summary>
        public UsuarioViewChildInfo FindBy(Guid id)
        {
            // Scans the list linearly and returns the first item with an equal Id.
            foreach (UsuarioViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }

            // A missing id raises an ArgumentException instead of returning null, so callers have
            // to be sure the id is in the list.
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        [Serializable()]
        class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #region Commands

        [Serializable()]
        class GetCountCommand : CommandBase
        {
            public int Count
            {
                get
                {
                    return _count;
                }
            }
            private int _count;

            /// <summary>
            /// The filter is stored at construction and used only inside DataPortal_Execute.
            /// </summary>
            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        // Uses the same view and the same WHERE rule as ExecuteFetch, so the count
                        // agrees with the rows a full fetch would load.
                        string commandText = "SELECT count(*) FROM dbo.SIVPP_Usuarios_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            commandText = commandText + " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = commandText;

                        Object objCount = cmd.ExecuteScalar();
                        if (objCount != null)
                        {
                            // In SQL Server, COUNT(*) returns int, which lets the boxed scalar be
                            // unboxed straight to int.
                            _count = (int)objCount;
                        }
                    }

                }
            }
        }

        [Serializable()]
        class GetIdCommand : CommandBase
        {
            public Guid Id
            {
                get
                {
                    return _id;
                }
            }
            private Guid _id = Guid.Empty;

            private string _filter;
            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        // ExecuteScalar reads only the first column of the first row. With no
                        // ORDER BY, which Id comes back when several rows match depends on the row
                        // order the server happens to use.
                        string commandText = "SELECT Id FROM dbo.SIVPP_Usuarios_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            commandText = commandText + " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = commandText;

                        Object obj = cmd.ExecuteScalar();
                        if (obj != null)
                        {
                            // The unboxing cast expects the Id column to come back as a
                            // uniqueidentifier value.
                            _id = (Guid)obj;
                        }
                    }

                }
            }
        }

        #endregion
        #endregion

        #region Custom Get

        /// <summary>
        /// Exposes the total set by ExecuteFetch, as required by IReportTotalRowCount.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        private int _totalRowCount;

        /// <summary>
        /// Busca o usuarios informado no codigo label
        /// </summary>
        /// <param name="id">id do usuario</param>        
        /// <returns>Lista de usuarios</returns>
        public static UsuarioViewListInfo GetById(Guid id)
        {
            // Builds a single equality filter through FilterParser.Format and loads every match
            // with no sort. The result is a list that may be empty or hold several rows, and
            // GetByEmail, GetByLogin and GetByCpf follow the same pattern.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Busca o usuarios informado no codigo label
        /// </summary>
        /// <param name="email">email do usuario</param>        
        /// <returns>Lista de usuarios</returns>
        public static UsuarioViewListInfo GetByEmail(string email)
        {
            return Get(FilterParser.Format("Email = '{0}'", email));
        }

        /// <summary>
        /// Busca o usuarios informado no codigo login
        /// </summary>
        /// <param name="login">login do usuario</param>        
        /// <returns>Lista de usuarios</returns>
        public static UsuarioViewListInfo GetByLogin(string login)
        {
            return Get(FilterParser.Format("Login = '{0}'", login));
        }

        /// <summary>
        /// Busca o usuario informado no cpf
        /// </summary>
        /// <param name="cpf">cpf do usuario</param>        
        /// <returns>Lista de usuario</returns>
        public static UsuarioViewListInfo GetByCpf(string cpf)
        {
            return Get(FilterParser.Format("Cpf = '{0}'", cpf));
        }

        /// <summary>
        /// Retorna uma instancia de UsuarioViewListInfo
        /// </summary>
        public static bool TryGet(ISearchBase searchObject, out UsuarioViewListInfo obj, out Mensagem mensagem)
        {
            // Both out parameters are cleared first, so on failure obj is null and mensagem is
            // whatever CatchGetBlock puts into it.
            obj = null;
            mensagem = null;

            try
            {
                obj = Get(searchObject);
                return true;
            }
            catch (Exception ex)
            {
                // The exception is passed to CatchGetBlock to fill the message, and false is
                // returned in place of the exception.
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return false;
            }
        }

        /// <summary>
        /// Retorna uma instancia de UsuarioViewListInfo
        /// </summary>
        public static bool TryGet(ISearchBase searchObject, string sortOrder, out UsuarioViewListInfo obj, out Mensagem mensagem)
        {
            obj = null;
            mensagem = null;

            try
            {
                obj = Get(searchObject, sortOrder);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return false;
            }
        }

        /// <summary>
        /// Retorna uma instancia de UsuarioViewListInfo
        /// </summary>
        public static bool TryGet(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd, out UsuarioViewListInfo obj, out Mensagem mensagem)
        {
            obj = null;
            mensagem = null;

            try
            {
                obj = Get(searchObject, sortOrder, rowStart, rowEnd);
                return true;
            }
            catch (Exception ex)
            {
                // busca a critica do erro
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return false;
            }
        }

        /// <summary>
        /// Retorna a quantidade de registros da lista
        /// </summary>
        public static bool TryGetCount(ISearchBase searchObject, out int count, out Mensagem mensagem)
        {
            // On failure, count stays 0, which the caller can only tell apart from a real zero by
            // the returned flag.
            count = 0;
            mensagem = null;

            try
            {
                count = GetCount(searchObject);
                return true;
            }
            catch (Exception ex)
            {
                // busca a critica do erro
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return false;
            }
        }

        /// <summary>
        /// Retorna uma instancia de UsuarioViewListInfo
        /// </summary>
        public static bool TryGetById(Guid id, out UsuarioViewListInfo obj, out Mensagem mensagem)
        {
            obj = null;
            mensagem = null;

            try
            {
                obj = GetById(id);
                return true;
            }
            catch (Exception ex)
            {
                // busca a critica do erro
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return false;
            }
        }



        /// <summary>
        /// Busca o usuario no Banco de Dados através do cpf informado
        /// </summary>
        /// <param name="cpf">cpf do usuario</param>        
        /// <param name="obj">objeto da consulta</param>
        /// <param name="mensagem">mensagem da consulta</param>
        /// <returns>true se concluiu a operação com sucesso, false caso contrário</returns>
        public static bool TryGetByCpf(string cpf, out UsuarioViewListInfo obj, out Mensagem mensagem)
        {
            obj = null;
            mensagem = null;

            try
            {
                obj = GetByCpf(cpf);
                return true;
            }
            catch (Exception ex)
            {
                // busca a critica do erro
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return false;
            }
        }

        /// <summary>
        /// Busca o último operador do sistema que realizou o login
        /// </summary>
        /// <param name="businessObject">objeto da consulta</param>
        /// <returns>Mensagem da consulta</returns>
        public static Mensagem TryGetUltimoLogado(out UsuarioViewListInfo businessObject)
        {
            // Unlike the other Try methods, this one returns the Mensagem itself and no success
            // flag. On success it is a newly created, untouched Mensagem, so callers have to check
            // businessObject or the message contents.
            Mensagem message = new Mensagem();
            businessObject = null;
            try
            {
                // With an empty filter, a descending UltimaVisita sort and the window 1 to 1,
                // ExecuteFetch takes the TOP 1 path, giving the row with the latest UltimaVisita.
                // Because the count flag is always true, this call also runs a count over the
                // whole view.
                businessObject = Get(string.Empty, "UltimaVisita DESC", 1, 1);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
                return message;
            }
            return message;
        }
        #endregion
    }
}
