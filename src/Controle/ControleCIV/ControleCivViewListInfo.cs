/*
 * Loads read-only lists of CIV rows from the SIVPP_ControlesCIV_View view through CSLA's
 * DataPortal. The public factories take an ISearchBase, call its GetFilter, and pass the resulting
 * WHERE text to a private Get. That Get wraps the filter, the sort order and an optional row range
 * in FilterCriteria. DataPortal_Fetch opens a connection, and ExecuteFetch builds either a plain
 * SELECT or a ROW_NUMBER page and then fills the list from a SafeDataReader. Small command classes
 * run separate COUNT and Id queries with the same filter text. ProcessarConsulta reloads matching
 * rows in sequence order and merges runs of consecutive CIVs into summary rows, each covering a
 * first-to-last number range.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using TalberiaCsla;

namespace SIVPP.Library.Controle.ControleCIV
{
    /// <summary>
    /// Classe que representa uma lista de objetos ControleCIVViewChildInfo.
    /// Esta Classe é somente leitura não possui transactional methods
    /// </summary>
    [Serializable()]
    public class ControleCIVViewListInfo : Csla.ReadOnlyListBase<ControleCIVViewListInfo, ControleCIVViewChildInfo>, Csla.Core.IReportTotalRowCount
    {

        #region Construtores e Factory Methods e Data Access

        #region Factory Methods

        /// <summary>
        /// Retorna uma lista somente leitura com base nos parâmetros de pesquisa.
        /// </summary>
        public static ControleCIVViewListInfo Get(ISearchBase searchObject)
        {
            // Every call rebuilds the filter from the search object's current values, so changes
            // made after an earlier query are picked up.
            return ControleCIVViewListInfo.Get(searchObject.GetFilter(), string.Empty);
        }

        /// <summary>
        /// Retorna uma lista somente leitura com base nos parâmetros de pesquisa.
        /// </summary>
        public static ControleCIVViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return ControleCIVViewListInfo.Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// Retorna um objeto ControleCIVViewListInfo.
        /// </summary>
        /// <remarks>sortOrder pode ter mais de um campo de ordenação separado por vírgulas</remarks>
        /// <param name="searchObject">Objeto com o filtro utilizado na pesquisa</param>
        /// <param name="sortOrder">Ordem de classificação dos itens retornados</param>
        /// <param name="rowStart">primeira linha da página de dados que deseja carregar</param>
        /// <param name="rowEnd">última linha da página de dados que deseja carregar</param>
        /// <returns>Retorna uma lista somente leitura</returns> 
        public static ControleCIVViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            // rowStart and rowEnd are 1-based and inclusive, because the SQL below selects Row >=
            // rowStart AND Row <= rowEnd.
            return ControleCIVViewListInfo.Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        public Csla.SortedBindingList<ControleCIVViewChildInfo> GetSortedList()
        {
            // Returns a sortable binding view that wraps this list instead of a reordered copy.
            return new Csla.SortedBindingList<ControleCIVViewChildInfo>(this);
        }

        /// <summary>
        /// Retorna o total de objetos retornados na pesquisa
        /// </summary>
        /// <param name="searchObject">Objeto com o filtro utilizado na pesquisa</param>
        /// <returns>Retorna a quantidade de registros</returns> 
        public static int GetCount(ISearchBase searchObject)
        {
            // Runs only a COUNT query with the search object's filter and loads no rows.
            return ControleCIVViewListInfo.GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Retorna o Id do objeto retornado na pesquisa
        /// </summary>
        public static Guid GetId(ISearchBase searchObject)
        {
            // Returns the Id of the first row the query returns, or Guid.Empty when nothing
            // matches.
            return ControleCIVViewListInfo.GetId(searchObject.GetFilter());
        }

        /// <summary>
        /// Esse construtor privado deverá ser utilizado somente através dos métodos Factory da classe.
        /// </summary>
        private ControleCIVViewListInfo()
        {
        }

        private static ControleCIVViewListInfo Get(string filter)
        {
            return ControleCIVViewListInfo.Get(filter, string.Empty);
        }

        private static int GetCount(string filter)
        {
            // DataPortal.Execute runs the command's DataPortal_Execute and returns the executed
            // command, and the result is read from that command.
            GetCountCommand cmd = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return cmd.Count;
        }

        private static Guid GetId(string filter)
        {
            GetIdCommand cmd = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
            return cmd.Id;
        }

        private static ControleCIVViewListInfo Get(string filter, string sortOrder)
        {
            // Passing 0 and 0 means no paging, because ExecuteFetch treats RowEnd <= 0 as "return
            // every row".
            return ControleCIVViewListInfo.Get(filter, sortOrder, 0, 0);
        }

        private static ControleCIVViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Only the sort order goes through FilterParser.Parse here; the filter arrives already
            // built. The total-count flag is always true in this path.
            return DataPortal.Fetch<ControleCIVViewListInfo>(new FilterCriteria(filter, TalberiaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Classe utilizada para passar parâmetros para a DataPortal criar um objeto de um tipo especial
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// This class is marked Serializable because it is carried through the DataPortal to
            /// DataPortal_Fetch.
            /// </summary>
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Busca objetos de acordo com os critérios passados.
        /// </summary>
        /// <param name="criteria">Critério que contém o filtro para retornar a lista correta</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events are suspended and the read-only lock is lifted while rows are
            // added. Both settings are restored after the fill.
            this.RaiseListChangedEvents = false;

            this.IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    // A failed Open is rethrown as DatabaseConnectionException, so callers see one
                    // exception type for connection problems.
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // trata a exceção e converte para uma DatabaseConnectionException
                    // vai ser tratado pelo proxy ou DataSource
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }

            this.IsReadOnly = true;

            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string where = string.Empty;
            // An empty filter produces no WHERE clause, so every row of the view is returned.
            if (criteria.Filter != string.Empty)
            {
                where = " WHERE " + criteria.Filter;
            }
            string order_by = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                order_by = " ORDER BY " + criteria.SortOrder;
            }

            string commandText = string.Empty;
            // A positive RowEnd switches to paging. Otherwise the query returns every row.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    // A page that starts at row 1 needs only TOP RowEnd, followed by the optional
                    // WHERE and ORDER BY.
                    commandText = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_ControlesCIV_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, where, order_by);
                }
                else
                {
                    // For later pages, rows are numbered with ROW_NUMBER and then cut to the
                    // range. For example, RowStart 21 and RowEnd 30 keep Row 21 to 30. ROW_NUMBER
                    // needs an ORDER BY, so ORDER BY (SELECT NULL) is used when no sort order was
                    // given. Here the sort order appears only inside OVER.
                    commandText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_ControlesCIV_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", order_by != string.Empty ? order_by : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                commandText = string.Format("SELECT * FROM dbo.SIVPP_ControlesCIV_View WITH (NOLOCK) {0}{1}", where, order_by);
            }

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = commandText;

                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row becomes a child through the child's own Fetch, which rethrows
                        // read errors as DataReaderException.
                        this.Add(ControleCIVViewChildInfo.Get(dr));
                    }
                }
            }

            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    // When paging, the total is fetched by a second query with the same filter,
                    // run through GetCountCommand on its own connection.
                    this._totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                // Without paging, the loaded rows are the whole result, so their count is the
                // total.
                this._totalRowCount = this.Count;
            }
        }
        #endregion

        #endregion

        #region Properties e Methods para uma Lista somente leitura

        /// <summary>
        /// Procura um objeto filho da lista baseado no valor da chave primária
        /// </summary>
        /// <param name="id">Chave primária</param>
        /// <returns>Retorna o objeto filho procurado</returns>
        public ControleCIVViewChildInfo FindBy(Guid id)
        {
            // Linear search that returns the first child whose Id matches.
            foreach (ControleCIVViewChildInfo obj in this)
            {
                if (obj.Id.Equals(id))
                {
                    return obj;
                }
            }

            // When no child matches, this throws instead of returning null, so callers must know
            // the Id is present.
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Set only by ExecuteFetch. Lists built another way, such as the one from
        /// ProcessarConsulta, keep 0.
        /// </summary>
        private int _totalRowCount = 0;
        /// <summary>
        /// Retorna a quantidade de registros da pesquisa (somente quando a paginação é utilizada).
        /// </summary>
        /// <remarks>Retorna a quantidade de registros da pesquisa (somente quando a paginação é utilizada).</remarks>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Métodos Utilitários

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private string _filter = string.Empty;
            private int _count = 0;

            public int Count
            {
                get { return _count; }
            }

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
                        // trata a exceção e converte para uma DatabaseConnectionException
                        throw new DatabaseConnectionException(cn, ex);
                    }
                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string commandText = "SELECT count(*) FROM dbo.SIVPP_ControlesCIV_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandText = commandText + " WHERE " + _filter;
                        }

                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = commandText;
                        // COUNT(*) comes back from ExecuteScalar as an int, which allows the
                        // direct cast below.
                        object obj = cmd.ExecuteScalar();
                        if (obj != null)
                        {
                            _count = (int)obj;
                        }
                    }
                }
            }
        }

        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private string _filter;
            private Guid _id = Guid.Empty;

            public Guid Id
            {
                get { return _id; }
            }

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
                        // trata a exceção e converte para uma DatabaseConnectionException
                        throw new DatabaseConnectionException(cn, ex);
                    }
                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string commandText = "SELECT Id FROM dbo.SIVPP_ControlesCIV_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandText = commandText + " WHERE " + _filter;
                        }

                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = commandText;
                        // ExecuteScalar returns the first column of the first row. When no row
                        // matches it returns null and Id stays Guid.Empty. When several rows
                        // match, the one the server returns first is used.
                        object obj = cmd.ExecuteScalar();
                        if (obj != null)
                        {
                            _id = (Guid)obj;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retorna a lista contendo o item que possue o Id informado.
        /// </summary>
        public static ControleCIVViewListInfo GetById(Guid id)
        {
            // The Id is put into the filter through FilterParser.Format, not through
            // string.Format.
            return ControleCIVViewListInfo.Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        //Obtem o proximo CIV disponivel para uso
        public static ControleCIVViewListInfo ObterProximoCivDisponivel(Guid empresaId)
        {
            // The range 1 to 1 runs as TOP 1 ordered by Numero ascending. The result is the
            // lowest-sorting available CIV number for the company, or an empty list when there is
            // none.
            return ControleCIVViewListInfo.Get(string.Format("Principal_EmpresasId = '{0}' and Estado = '{1}'",
                                                    empresaId,
                                                    StatusControleListValue.GetCodigo(StatusControleEnum.Disponivel)),
                                                    "Numero asc",
                                                    1,
                                                    1);
        }

        //retorna o ultimo numero seqüencial de CIV cadastrado para a empresa
        public static int ObterUltimoCadastrado(Guid empresaId)
        {
            // Sorting by NumeroSequencial descending with TOP 1 returns the company's highest
            // sequence number.
            ControleCIVViewListInfo civList = ControleCIVViewListInfo.Get(string.Format("Principal_EmpresasId = '{0}'", empresaId), "NumeroSequencial DESC", 1, 1);

            // A company with no CIV records gets 0.
            if (civList.Count == 0)
                return 0;

            return civList[0].NumeroSequencial;
        }

        public static ControleCIVViewListInfo GetByNumeroCIV(Guid principal_EmpresasId, string numeroCiv)
        {
            return ControleCIVViewListInfo.Get(string.Format("Principal_EmpresasId = '{0}' and Numero = '{1}'", principal_EmpresasId, FilterParser.Parse(numeroCiv)));
        }

        public static ControleCIVViewListInfo GetByNumeroCIVDisponivel(Guid empresaId, string numeroCiv)
        {
            // The state is matched with the literal code 'D' here, while ObterProximoCivDisponivel
            // gets its code from StatusControleListValue.
            return ControleCIVViewListInfo.Get(string.Format("Principal_EmpresasId = '{0}' and Numero = '{1}' and Estado = 'D'",
                                                empresaId,
                                                FilterParser.Parse(numeroCiv)));
        }

        //Obter Listagem do CIV
        public static ControleCIVViewListInfo GetConsultaProcessada(ISearchBase searchObject)
        {
            return ProcessarConsulta(searchObject.GetFilter());
        }
        private static ControleCIVViewListInfo ProcessarConsulta(string filter)
        {
            // The result list is created directly, not through DataPortal, so its TotalRowCount
            // stays 0. It must be unlocked before rows can be added.
            ControleCIVViewListInfo retorno = new ControleCIVViewListInfo();
            retorno.RaiseListChangedEvents = false;
            retorno.IsReadOnly = false;

            ControleCIVViewListInfo documentos = null;

            // Ascending sequence order places each CIV next to the one it may continue, which the
            // run detection below depends on.
            documentos = ControleCIVViewListInfo.Get(filter, "NumeroSequencial ASC");

            // inicial is the Numero that opens the current run, and ultimoDocumento is the
            // previous row, which is the current end of that run.
            string inicial = "0";
            ControleCIVViewChildInfo ultimoDocumento = null;

            foreach (ControleCIVViewChildInfo documento in documentos)
            {
                if (ultimoDocumento == null)
                { 
                    ultimoDocumento = documento;
                    inicial = documento.Numero;                
                }
                else
                {
                    // Each Numero is split into a prefix and a numeric part so that numeric
                    // continuity can be checked within the same prefix.
                    string numeroPrefixoDocumento = ControleCivInclusaoSequencia.EncontrarPrefixoNumeroCiv(documento.Numero.ToCharArray());
                    string numeroPrefixoUltimoDocumento = ControleCivInclusaoSequencia.EncontrarPrefixoNumeroCiv(ultimoDocumento.Numero.ToCharArray());

                    // Only the first occurrence of the prefix is removed, and the rest is parsed
                    // with Convert.ToInt32. A remainder that is not numeric throws a
                    // FormatException.
                    int numeroAtualDocumento = Convert.ToInt32(documento.Numero.Remove(documento.Numero.IndexOf(numeroPrefixoDocumento), numeroPrefixoDocumento.Length));
                    int numeroAtualUltimoDocumento = Convert.ToInt32(ultimoDocumento.Numero.Remove(ultimoDocumento.Numero.IndexOf(numeroPrefixoUltimoDocumento), numeroPrefixoUltimoDocumento.Length));

                    // The rules for continuing a run depend on the previous row's state.
                    // Disponivel and Utilizado runs ignore Motivo and Inspetor.
                    if(ultimoDocumento.Estado == StatusControleEnum.Disponivel || ultimoDocumento.Estado == StatusControleEnum.Utilizado)
                    {
                        // A run breaks on any change of company, prefix, state or entry day
                        // (compared as dd/MM/yyyy, so the time is ignored), or on a gap in either
                        // number. For example, numeric parts 7, 8 and 10 with sequences 7, 8 and 9
                        // give the range 7–8, and a new run then starts at 10.
                        if (documento.Principal_EmpresasId != ultimoDocumento.Principal_EmpresasId
                            || numeroPrefixoDocumento != numeroPrefixoUltimoDocumento
                            || numeroAtualDocumento != numeroAtualUltimoDocumento + 1
                            || documento.NumeroSequencial != ultimoDocumento.NumeroSequencial + 1
                            || documento.Estado != ultimoDocumento.Estado
                            || documento.DataEntrada.ToString("dd/MM/yyyy") != ultimoDocumento.DataEntrada.ToString("dd/MM/yyyy"))
                        {
                            // Closes the run from inicial to the previous Numero, using the
                            // state's enum name and blank Inspetor and Motivo. The child pads both
                            // numbers to six characters when they are read.
                            retorno.Add(ControleCIVViewChildInfo.Get(inicial,
                                                           ultimoDocumento.Numero,
                                                           ultimoDocumento.Estado.ToString(),
                                                           string.Empty,
                                                           ultimoDocumento.SIVPP_ResponsaveisInspecaoId,
                                                           ultimoDocumento.DataEntradaString,
                                                           string.Empty));
                            // The current row opens the next run.
                            inicial = documento.Numero;
                        }
                    }
                    else
                    {
                        // For other states, a change in Motivo or Inspetor also breaks the run, so
                        // each summary row carries a single reason and inspector.
                        if (documento.Principal_EmpresasId != ultimoDocumento.Principal_EmpresasId
                            || numeroPrefixoDocumento != numeroPrefixoUltimoDocumento
                            || numeroAtualDocumento != numeroAtualUltimoDocumento + 1
                            || documento.NumeroSequencial != ultimoDocumento.NumeroSequencial + 1
                            || documento.Estado != ultimoDocumento.Estado
                            || documento.DataEntrada.ToString("dd/MM/yyyy") != ultimoDocumento.DataEntrada.ToString("dd/MM/yyyy")
                            || documento.Motivo != ultimoDocumento.Motivo
                            || documento.Inspetor != ultimoDocumento.Inspetor)
                        {
                            // Closes the run and keeps the previous row's inspector and reason,
                            // because every row in this run shares them.
                            retorno.Add(ControleCIVViewChildInfo.Get(inicial,
                                                           ultimoDocumento.Numero,
                                                           ultimoDocumento.Estado.ToString(),
                                                           ultimoDocumento.Inspetor,
                                                           ultimoDocumento.SIVPP_ResponsaveisInspecaoId,
                                                           ultimoDocumento.DataEntradaString,
                                                           ultimoDocumento.Motivo));
                            inicial = documento.Numero;
                        }
                    }
                    
                    // The current row becomes the end of the open run for the next comparison.
                    ultimoDocumento = documento;
                }
            }


            // The loop leaves the last run open, so it is added here. The check on Count skips
            // this when there were no rows, in which case ultimoDocumento would still be null.
            if (documentos.Count > 0)
                retorno.Add(ControleCIVViewChildInfo.Get(inicial,
                                                           ultimoDocumento.Numero,
                                                           ultimoDocumento.Estado.ToString(),
                                                           ultimoDocumento.Inspetor,
                                                           ultimoDocumento.SIVPP_ResponsaveisInspecaoId,
                                                           ultimoDocumento.DataEntradaString,
                                                           ultimoDocumento.Motivo));

            // The lock and list-changed events are restored only after all summary rows have been
            // added.
            retorno.IsReadOnly = true;
            retorno.RaiseListChangedEvents = true;
            return retorno;
        }
        #endregion
    }
}
