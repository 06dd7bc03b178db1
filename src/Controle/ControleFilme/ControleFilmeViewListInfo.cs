/*
 * Loads lists of film control rows from the dbo.SIVPP_ControlesFilme_View view and offers counts,
 * lookups and a grouped summary. Public factories either turn an ISearchBase into a WHERE
 * expression with GetFilter or build one inline. They all funnel into the private Get(filter,
 * sortOrder, rowStart, rowEnd), which goes through DataPortal to DataPortal_Fetch and
 * ExecuteFetch. ExecuteFetch composes the SELECT, adds one ControleFilmeViewChildInfo per row and
 * sets TotalRowCount, running GetCountCommand for paged reads. GetIdCommand and GetCountCommand
 * run scalar queries against the same view, and ProcessarConsulta collapses consecutive poses into
 * range entries.
 */
#region Diretivas Using

using System;
using System.Linq;
using Csla;
using OtimizaCsla;
using Csla.Data;
using System.Data.SqlClient;

#endregion

namespace SIVPP.Library.Controle.ControleFilme
{
    using System;
    using Csla;
    using Csla.Data;
    using System.Data.SqlClient;


    /// <summary>
    /// Lista de ControleFilmeViewInfo.
    /// </summary>
    [Serializable]
    public class ControleFilmeViewListInfo : ReadOnlyListBase<ControleFilmeViewListInfo, ControleFilmeViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Business Properties and Methods

        /// <summary>
        /// Number of rows matching the filter regardless of paging: the separate count for paged
        /// reads, or simply the loaded count otherwise.
        /// </summary>
        int _totalRowCount;
        #endregion

        #region Métodos de Fábrica

        /// <summary>
        /// Retorna uma lista de ControleFilmeViewInfo contendo os elementos encontrados 
        /// na consulta.
        /// </summary>
        public static ControleFilmeViewListInfo Get(ISearchBase searchObject)
        {
            // When the search object is a ControleFilmePesquisa, calling GetFilter here also
            // refreshes its Filter property.
            return ControleFilmeViewListInfo.Get(searchObject.GetFilter(), string.Empty);
        }

        /// <summary>
        /// Retorna uma lista de ControleFilmeViewInfo contendo os elementos encontrados 
        /// na consulta.
        /// </summary>
        public static ControleFilmeViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return ControleFilmeViewListInfo.Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// Retorna uma lista de ControleFilmeViewInfo contendo os elementos encontrados 
        /// na consulta de uma página.
        /// </summary>
        public static ControleFilmeViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            // rowStart and rowEnd are 1-based row numbers of the page; passing 0 for rowEnd loads
            // every matching row.
            return ControleFilmeViewListInfo.Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Retorna uma lista ordenável.
        /// </summary>
        public SortedBindingList<ControleFilmeViewChildInfo> GetSortedList()
        {
            // Returns a SortedBindingList over this list, so callers can sort for display while
            // the list itself stays read-only.
            return new SortedBindingList<ControleFilmeViewChildInfo>(this);
        }

        /// <summary>
        /// Retorna o número de ocorrências deste ControleFilme.
        /// </summary>
        public static int GetCount(ISearchBase searchObject)
        {
            return ControleFilmeViewListInfo.GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Retorna o primeiro Id deste ControleFilme.
        /// </summary>
        public static System.Guid GetId(ISearchBase searchObject)
        {
            // Returns the Id of whichever matching row the database returns first, or Guid.Empty
            // when nothing matches. No ORDER BY is sent, so with several matches the row chosen is
            // not fixed.
            return ControleFilmeViewListInfo.GetId(searchObject.GetFilter());
        }

        #endregion

        #region Métodos Privados

        private ControleFilmeViewListInfo() 
        { 
            /* require use of factory methods */
        }

        private static ControleFilmeViewListInfo Get(string filter)
        {
            return ControleFilmeViewListInfo.Get(filter, string.Empty);
        }

        private static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        private static System.Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        private static ControleFilmeViewListInfo Get(string filter, string sortOrder)
        {
            // RowStart and RowEnd of 0 select the unpaged branch of ExecuteFetch.
            return ControleFilmeViewListInfo.Get(filter, sortOrder, 0, 0);
        }

        private static ControleFilmeViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Every fetch here asks for the total row count, which for paged reads costs an extra
            // count query.
            return DataPortal.Fetch<ControleFilmeViewListInfo>(
                new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        private static string EscaparValor(string valor)
        {
            // Doubles single quotes so a value can sit inside a SQL string literal: a'b becomes
            // a''b, and null becomes an empty string.
            return (valor ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Serializable because DataPortal carries it to DataPortal_Fetch, which CSLA selects by
        /// this parameter type.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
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

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are suspended and the read-only flag is lifted so ExecuteFetch can Add
            // items. Both are restored after the connection is disposed.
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
                    // Open failures are wrapped in DatabaseConnectionException together with the
                    // connection.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string whereStatement = string.Empty;
            // The filter is inserted verbatim after WHERE, so it must already be a valid SQL
            // condition. GetUltimoNumeroFilme relies on this by ending its filter with ORDER BY.
            if (criteria.Filter != string.Empty)
                whereStatement = " WHERE " + criteria.Filter;

            string orderStatement = string.Empty;
            if (criteria.SortOrder != string.Empty)
                orderStatement = " ORDER BY " + criteria.SortOrder;

            string cmdText = string.Empty;
            // RowEnd > 0 means a page was requested; otherwise every matching row is read. Pages
            // after the first number the rows with ROW_NUMBER over the sort order, or over (SELECT
            // NULL) when none is given, because OVER needs an ORDER BY. They keep rows RowStart
            // through RowEnd: for rowStart 21 and rowEnd 30, rows 21 to 30 remain, and TOP 30 only
            // caps the count.
            if (criteria.RowEnd > 0)
            {
                // A page starting at row 1 needs no numbering, so TOP RowEnd with the normal WHERE
                // and ORDER BY is enough.
                if (criteria.RowStart == 1)
                    cmdText = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_ControlesFilme_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd,
                        whereStatement,
                        orderStatement);
                else
                    cmdText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_ControlesFilme_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        orderStatement != string.Empty ? orderStatement : " ORDER BY (SELECT NULL)",
                        whereStatement,
                        criteria.RowStart,
                        criteria.RowEnd);
            }
            else
            {
                // Unpaged read: the whole filtered view in the requested order.
                cmdText = string.Format("SELECT * FROM dbo.SIVPP_ControlesFilme_View WITH (NOLOCK) {0}{1}",
                    whereStatement,
                    orderStatement);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = cmdText;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row becomes a ControleFilmeViewChildInfo that copies the current
                        // reader row.
                        this.Add(ControleFilmeViewChildInfo.Get(dr));
                    }
                }
            }

            // A paged read holds only one page, so the total comes from a second query with the
            // same filter. An unpaged read already holds every match.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                _totalRowCount = this.Count;
            }
        }
        #endregion

        #region FindBy

        /// <summary>
        /// Retorna o ControleFilmeViewInfo de um determinado Id contido nesta lista.
        /// Caso o Id não seja encontrado, o sistema lança um exceção do tipo ArgumentException.
        /// </summary>
        /// <param name="id">Id do ControleFilme a ser recuperado.</param>
        /// <returns>ControleFilmeViewInfo do ControleFilme desejado.</returns>
        /// <exception cref="ArgumentException">ArgumentException caso o Id não seja encontrado.</exception>
        public ControleFilmeViewChildInfo FindBy(System.Guid id)
        {
            // Linear scan over the loaded items, so it finds only rows present in this list or
            // page.
            foreach (ControleFilmeViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                    return item;
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion

        #region Contágem de Linhas

        /// <summary>
        /// Retorna a quantidade total de registros que satisfazem ao parâmetro de consulta.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        #endregion

        /// <summary>
        /// Retorna uma coleção de ControleFilmeViewInfo com o ControleFilmeId informado.
        /// </summary>
        public static ControleFilmeViewListInfo GetById(System.Guid id)
        {
            return ControleFilmeViewListInfo.Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Retorna uma coleção de ControleFilmeViewInfo com o Numero informado.
        /// </summary>
        public static ControleFilmeViewListInfo GetByNumeroFilme(System.Guid principal_EmpresasId, string numeroFilme, int numeroPoses)
        {
            // Partial match on Numero through LIKE '%...%', combined with an exact company and
            // pose count. Only the number is quote-escaped; the Guid and the int are formatted
            // directly.
            return ControleFilmeViewListInfo.Get(string.Format("Principal_EmpresasId = '{0}' and Numero like '%{1}%' and NumeroPoses = {2}", principal_EmpresasId, EscaparValor(numeroFilme), numeroPoses));
        }

        /// <summary>
        /// Retorna uma coleção de ControleFilmeViewInfo com o Numero informado.
        /// </summary>
        public static ControleFilmeViewListInfo GetByNumeroFilmeNumeroPose(System.Guid principal_EmpresasId, string numeroFilme, int numeroPoses)
        {
            // Same as GetByNumeroFilme, except that Numero must match exactly.
            return ControleFilmeViewListInfo.Get(string.Format("Principal_EmpresasId = '{0}' and Numero ='{1}' and NumeroPoses = {2}", principal_EmpresasId, EscaparValor(numeroFilme), numeroPoses));
        }

        /// <summary>
        /// Retorna uma coleção de ControleFilmeViewInfo com o Numero informado.
        /// </summary>
        public static ControleFilmeViewListInfo GetByNumeroFilmeDisponivel(string numeroFilme)
        {
            // Restricts to state code 'D', written directly in the filter.
            return ControleFilmeViewListInfo.Get(string.Format("Numero = '{0}' and Estado = 'D'", EscaparValor(numeroFilme)));
        }

        public static int GetByNumeroFilmeCount(string numeroFilme)
        {
            // Counts rows with exactly this Numero in any state, running GetCountCommand directly
            // without loading any rows.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(string.Format("Numero = '{0}'", EscaparValor(numeroFilme)))).Count;
        }

        /// <summary>
        /// Retorna o último número do filme pesquisado
        /// </summary>
        public static int GetUltimoNumeroFilme(string numeroFilme)
        {
            // The ORDER BY is part of the filter string. With an empty sort order, ExecuteFetch
            // places it right after the WHERE condition, giving WHERE Numero = '...' ORDER BY
            // NumeroPoses DESC, so item 0 holds the highest pose number.
            ControleFilmeViewListInfo ControleFilmeViewListInfo = ControleFilmeViewListInfo.Get(string.Format("Numero = '{0}' ORDER BY NumeroPoses DESC", EscaparValor(numeroFilme)));

            if (ControleFilmeViewListInfo.Count > 0)
            {
                // Returns that highest pose number only when between one and 36 rows exist; no
                // rows and more than 36 rows both give 0.
                if (ControleFilmeViewListInfo.Count <= 36)
                {
                    return ControleFilmeViewListInfo[0].NumeroPoses;
                }
            }

            return 0;
        }

        public static ControleFilmeViewListInfo GetConsultaProcessada(ISearchBase searchObject)
        {
            // Returns range summaries rather than one item per row.
            return ProcessarConsulta(searchObject.GetFilter());
        }

        #region Métodos Privados

        /// <summary>
        /// Walks the rows sorted by Numero and NumeroPoses and collapses each run of consecutive
        /// poses that share company, number, state and entry day into one range object. For
        /// example, Disponivel rows A/1, A/2, A/3 and A/5 on the same day give two ranges, 1 to 3
        /// and 5 to 5, because 5 is not 3 + 1. For states other than Utilizado and Disponivel, a
        /// change of Inspetor or Motivo also ends a run.
        /// </summary>
        static ControleFilmeViewListInfo ProcessarConsulta(string filter)
        {
            // Built directly with the private constructor instead of through DataPortal, so the
            // flags must be lifted by hand before Add is allowed.
            ControleFilmeViewListInfo listaProcessada = new ControleFilmeViewListInfo();

            listaProcessada.RaiseListChangedEvents = false;
            listaProcessada.IsReadOnly = false;

            ControleFilmeViewListInfo lista = null;

            // The sort order is required, because runs are detected only between neighbouring
            // rows.
            lista = ControleFilmeViewListInfo.Get(filter, "Numero, NumeroPoses ASC");


            //Captura dos Intervalos
            string numeroInicial = string.Empty;
            int numeroPoseInicial = 0;
            ControleFilmeViewChildInfo controleFilmeViewChildInfoAnterior = null;

            foreach (ControleFilmeViewChildInfo aux in lista)
            {
                // The first row opens the first run and becomes the previous row.
                if (controleFilmeViewChildInfoAnterior == null)
                {
                    controleFilmeViewChildInfoAnterior = aux;
                    numeroInicial = aux.Numero;
                    numeroPoseInicial = aux.NumeroPoses;
                }
                else
                {

                    // For Utilizado and Disponivel runs, inspector and reason are not compared,
                    // and a range closed here carries empty Inspetor and Motivo.
                    if (controleFilmeViewChildInfoAnterior.Estado == StatusControleEnum.Utilizado || controleFilmeViewChildInfoAnterior.Estado == StatusControleEnum.Disponivel)
                    {
                        // Entry days are compared as dd/MM/yyyy text, so only the calendar day
                        // counts, not the time.
                        if (aux.Principal_EmpresasId != controleFilmeViewChildInfoAnterior.Principal_EmpresasId ||
                            aux.Numero != controleFilmeViewChildInfoAnterior.Numero ||
                            aux.NumeroPoses != controleFilmeViewChildInfoAnterior.NumeroPoses + 1 ||
                            aux.Estado != controleFilmeViewChildInfoAnterior.Estado ||
                            aux.DataEntrada.ToString("dd/MM/yyyy") != controleFilmeViewChildInfoAnterior.DataEntrada.ToString("dd/MM/yyyy")
                            )
                        {
                            // Closes the current run, using the previous row as its end, then
                            // starts a new run at the current row.
                            listaProcessada.Add(ControleFilmeViewChildInfo.Get(numeroInicial, controleFilmeViewChildInfoAnterior.Numero, controleFilmeViewChildInfoAnterior.Estado.ToString(), string.Empty, controleFilmeViewChildInfoAnterior.SIVPP_ResponsaveisInspecaoId, numeroPoseInicial, controleFilmeViewChildInfoAnterior.NumeroPoses, string.Empty, controleFilmeViewChildInfoAnterior.DataEntrada));

                            numeroInicial = aux.Numero;
                            numeroPoseInicial = aux.NumeroPoses;
                        }
                    }
                    else
                    {
                        // Same break test plus Inspetor and Motivo, which are copied into the
                        // range.
                        if (aux.Principal_EmpresasId != controleFilmeViewChildInfoAnterior.Principal_EmpresasId ||
                            aux.Numero != controleFilmeViewChildInfoAnterior.Numero ||
                            aux.NumeroPoses != controleFilmeViewChildInfoAnterior.NumeroPoses + 1 ||
                            aux.Estado != controleFilmeViewChildInfoAnterior.Estado ||
                            aux.DataEntrada.ToString("dd/MM/yyyy") != controleFilmeViewChildInfoAnterior.DataEntrada.ToString("dd/MM/yyyy") ||
                            aux.Inspetor != controleFilmeViewChildInfoAnterior.Inspetor ||
                            aux.Motivo != controleFilmeViewChildInfoAnterior.Motivo)
                        {
                            listaProcessada.Add(ControleFilmeViewChildInfo.Get(numeroInicial, controleFilmeViewChildInfoAnterior.Numero, controleFilmeViewChildInfoAnterior.Estado.ToString(), controleFilmeViewChildInfoAnterior.Inspetor, controleFilmeViewChildInfoAnterior.SIVPP_ResponsaveisInspecaoId, numeroPoseInicial, controleFilmeViewChildInfoAnterior.NumeroPoses, controleFilmeViewChildInfoAnterior.Motivo, controleFilmeViewChildInfoAnterior.DataEntrada));

                            numeroInicial = aux.Numero;
                            numeroPoseInicial = aux.NumeroPoses;
                        }
                    }

                    // Advanced only after the comparison, so the next iteration compares against
                    // this row.
                    controleFilmeViewChildInfoAnterior = aux;
                }
            }

            // The last open run is never closed inside the loop, so it is added here with the last
            // row's Inspetor and Motivo whatever its state. An empty result adds nothing.
            if (lista.Count > 0)
            {
                listaProcessada.Add(ControleFilmeViewChildInfo.Get(numeroInicial, controleFilmeViewChildInfoAnterior.Numero, controleFilmeViewChildInfoAnterior.Estado.ToString(), controleFilmeViewChildInfoAnterior.Inspetor, controleFilmeViewChildInfoAnterior.SIVPP_ResponsaveisInspecaoId, numeroPoseInicial, controleFilmeViewChildInfoAnterior.NumeroPoses, controleFilmeViewChildInfoAnterior.Motivo, controleFilmeViewChildInfoAnterior.DataEntrada));
            }



            // Restores the read-only state that DataPortal_Fetch restores on the DataPortal path.
            listaProcessada.IsReadOnly = true;
            listaProcessada.RaiseListChangedEvents = true;

            return listaProcessada;
        }

        #region GetById

        /// <summary>
        /// Runs through DataPortal.Execute; the filter is stored at construction, and Id is read
        /// back after execution.
        /// </summary>
        [Serializable]
        private class GetIdCommand : CommandBase
        {
            private string _filter;
            System.Guid _id = System.Guid.Empty;
            public System.Guid Id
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
                        throw new DatabaseConnectionException(cn, ex);

                    }
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sql = "SELECT Id FROM dbo.SIVPP_ControlesFilme_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            sql += " WHERE " + _filter;


                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;


                        // ExecuteScalar returns the first column of the first row, or null when
                        // there is no row, in which case Id stays Guid.Empty.
                        object retorno = cm.ExecuteScalar();
                        if (retorno != null)
                            _id = ((System.Guid)retorno);
                    }
                }
            }
        }

        #endregion

        #region GetCount

        /// <summary>
        /// Retorna o número de ocorrências do ControleFilme.
        /// </summary>
        [Serializable]
        private class GetCountCommand : CommandBase
        {
            private string _filter = string.Empty;
            private int _count;
            public int Count
            {
                get { return _count; }
            }

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Same connection handling as GetIdCommand; the filter is appended verbatim after
            /// WHERE.
            /// </summary>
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
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string cmdText = "SELECT count(*) FROM dbo.SIVPP_ControlesFilme_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            cmdText += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = cmdText;

                        object retorno = cm.ExecuteScalar();
                        // count(*) yields an int in SQL Server, which matches the cast.
                        if (retorno != null)
                            _count = (int)retorno;
                    }
                }

            }
        }

        #endregion

        #endregion

    }
}
