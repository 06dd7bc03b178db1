/*
 * Read-only list of order-service item rows loaded from the view
 * dbo.SIVPP_OrdensServicoItens_View, with optional paging, sorting and running totals. Public
 * factories take a search object's GetFilter text, or a filter built here, and pack it into
 * FilterCriteria. They go through DataPortal.Fetch to DataPortal_Fetch, which opens the connection
 * and hands off to ExecuteFetch. ExecuteFetch builds the SELECT, turns each row into a child
 * through OrdemServicoItemViewChildInfo.Get and adds its amounts to the Totalizador. Two command
 * classes run single-value queries on the same view, one for a row count and one for an Id; the
 * count query also fills TotalRowCount for paged loads.
 */
using System;
using System.Data;
using System.Data.SqlClient;



using Csla;
using Csla.Data;

using OtimizaCsla;
using OtimizaCoreSF;

namespace SIVPP.Library.OrdemServico.OrdemServicoItem
{
	/// <summary>
	/// Exposes TotalRowCount through Csla.Core.IReportTotalRowCount, giving the number of matching
	/// rows independent of the page loaded.
	/// </summary>
	[Serializable]
	public class OrdemServicoItemViewListInfo : Csla.ReadOnlyListBase<OrdemServicoItemViewListInfo, OrdemServicoItemViewChildInfo>
        , Csla.Core.IReportTotalRowCount
    {
        #region Authorization Rules

        #endregion

        #region Member Variables

        #endregion Member Variables

        #region Total Variables
        private int _totalRowCount = 0;
        /// <summary>
        /// Created with the list and added to during ExecuteFetch. It holds sums of the loaded rows
        /// only, so a paged fetch totals just the current page.
        /// </summary>
        private OrdemServicoItemTotalizador _totalizador = new OrdemServicoItemTotalizador();

        #endregion Total Variables

        #region Filter Variables & Object

        /// <summary>
        /// Carries the query parameters through the DataPortal, so it must be serializable. A
        /// RowEnd of zero means an unpaged load.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #endregion Filter Variables & Object

        #region Filter Properties

        public OrdemServicoItemTotalizador Totalizador
        {
            get
            {
                return _totalizador;
            }
        }

        #endregion Filter Properties

        #region Factory Methods

        /// <summary>
        /// Each overload calls GetFilter on the search object, which also refreshes that object's
        /// Filter property.
        /// </summary>
        public static OrdemServicoItemViewListInfo Get(ISearchBase searchObject)
        {
            return Get(searchObject.GetFilter(), string.Empty);
        }
        public static OrdemServicoItemViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }
        public static OrdemServicoItemViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Returns a sorted view over this list without reordering the list itself.
        /// </summary>
        public Csla.SortedBindingList<OrdemServicoItemViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<OrdemServicoItemViewChildInfo>(this);
        }

        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        public static Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }

        private static OrdemServicoItemViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }
        /// <summary>
        /// Runs GetCountCommand through the DataPortal. ExecuteFetch also uses it for the paged
        /// total.
        /// </summary>
        private static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Returns the Id of the first row the view gives for the filter, or Guid.Empty when no row
        /// matches.
        /// </summary>
        private static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        [Serializable]
        private class GetCountCommand : CommandBase
        {
            #region Member Variables
            private string _filter = string.Empty;

            private int _count;
            #endregion Member Variables

            #region Record Properties
            public int Count
            {
                get
                {
                    return _count;
                }
            }
            #endregion Record Properties

            #region Constructor

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            #endregion Constructor

            #region DataPortal Execute Methods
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
                        // Connection failures are rethrown as Csla.DatabaseConnectionException,
                        // carrying the connection and the original error.
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        // An empty filter counts every row. NOLOCK reads without taking shared
                        // locks, so the count can include uncommitted changes.
                        string sql = "SELECT count(*) FROM dbo.SIVPP_OrdensServicoItens_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            // count(*) returns an int, so the direct cast holds.
                            _count = (int)result;
                        }
                    }
                }
            }
            #endregion DataPortal Execute Method
        }

        [Serializable]
        private class GetIdCommand : CommandBase
        {
            #region Record Properties
            private string _filter;
            public Guid Id
            {
                get
                {
                    return _id;
                }
            }

            #endregion Record Properties

            #region Constructor

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            private Guid _id = Guid.Empty;

            #endregion Constructor

            #region DataPortal Execute Methods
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
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        // No ordering is applied, so when several rows match, ExecuteScalar
                        // returns the Id of whichever row the server returns first.
                        string sql = "SELECT Id FROM dbo.SIVPP_OrdensServicoItens_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            // With no matching row, ExecuteScalar returns null and _id stays
                            // Guid.Empty.
                            _id = (Guid)result;
                        }
                    }
                }
            }
            #endregion DataPortal Execute Method
        }

        private OrdemServicoItemViewListInfo()
        {
            /* Force Use of Factory Methods */
        }
        
        private static OrdemServicoItemViewListInfo Get(string filter, string sortOrder)
        {
            // RowStart and RowEnd of 0 select the unpaged branch in ExecuteFetch.
            return Get(filter, sortOrder, 0, 0);
        }

        private static OrdemServicoItemViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort text is passed through FilterParser.Parse, while the filter is used as
            // given. RetrieveTotalRowCount is always true from here.
            return DataPortal.Fetch<OrdemServicoItemViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // ReadOnlyListBase rejects Add while IsReadOnly is true. Loading therefore unlocks the
            // list and mutes change events, then restores both once all rows are added.
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Composes the query from the criteria. The filter and sort become WHERE and ORDER BY
        /// clauses only when they are non-empty.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string sqlCommand = string.Empty;
            if (criteria.RowEnd > 0)
            {
                // A page that starts at row 1 needs no numbering: TOP RowEnd with the normal ORDER
                // BY gives rows 1 to RowEnd.
                if (criteria.RowStart == 1)
                {
                    sqlCommand = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_OrdensServicoItens_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    // Other pages number the filtered rows with ROW_NUMBER, which needs an ORDER
                    // BY inside OVER; that is why ORDER BY (SELECT NULL) is used when no sort is
                    // given. Example: RowStart 21 and RowEnd 40 keep Row 21 to 40, which is twenty
                    // rows, and TOP 40 is only an upper bound. A RowStart of 0 keeps rows 1 to
                    // RowEnd.
                    sqlCommand = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_OrdensServicoItens_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // A RowEnd of 0 or less loads every matching row.
                sqlCommand = string.Format("SELECT * FROM dbo.SIVPP_OrdensServicoItens_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = sqlCommand;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        OrdemServicoItemViewChildInfo ordemServicoItemViewChildInfo = OrdemServicoItemViewChildInfo.Get(dr);
                        this.Add(ordemServicoItemViewChildInfo);

                        #region Totalizador
                        // Totals are updated as each row is added. ValorDesconto adds each child's
                        // Valor minus its ValorLiquido.
                        _totalizador.ValorDesconto += ordemServicoItemViewChildInfo.DescontoEmMoeda;
                        _totalizador.ValorTotal += ordemServicoItemViewChildInfo.Valor;
                        _totalizador.ValorLiquido += ordemServicoItemViewChildInfo.ValorLiquido;
                        #endregion
                    }
                }
            }

            // A paged load gets the full match count from a separate count query with the same
            // filter. An unpaged load already holds every match, so its Count is the total.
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

        #endregion Factory Methods

        #region Foward Methods

        /// <summary>
        /// Linear search through the loaded rows. Throws ArgumentException, rather than returning
        /// null, when no row has the given Id.
        /// </summary>
        public OrdemServicoItemViewChildInfo FindBy(Guid id)
        {
            foreach (OrdemServicoItemViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion Foward Methods

        #region Other Properties

        /// <summary>
        /// Especificamos que o totalRowCount é a quantidade total de linhas sem o paging
        /// </summary>
        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }
        #endregion Other Properties

        #region De/Serialization Notification

        #endregion De/Serialization Notification

        /// <summary>
        /// Obtém a instância de OrdemServicoItemViewChildInfo de acordo com o Id.
        /// </summary>
        public static OrdemServicoItemViewListInfo GetById(Guid id)
        {
            // Unpaged, unsorted load of the rows matching one Id.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static OrdemServicoItemViewListInfo GetByOrdemServicoId(Guid OrdemServicoId, Listas.TipoServicoGarrariaEnum tipoServicoGarraria)
        {
            // The enum's member name is compared as text with the TipoServico column.
            return Get(string.Format("SIVPP_OrdensServicoId = '{0}' AND TipoServico = '{1}'", OrdemServicoId.ToString(), tipoServicoGarraria.ToString()));
        }

        public static OrdemServicoItemViewListInfo GetByOrdemServicoId(Guid OrdemServicoId)
        {
            // Loads all items of one order, sorted by service type, then due date, then status.
            return Get(string.Format("SIVPP_OrdensServicoId = '{0}'", OrdemServicoId.ToString()), "TipoServico, DataVencimento, Situacao");
        }

        /// <summary>
        /// Sums Valor over the rows currently in the list on each call.
        /// </summary>
        public decimal ObterValorTotalServicos()
        {
            decimal valorTotal = decimal.Zero;

            foreach (OrdemServicoItemViewChildInfo item in this)
            {
                valorTotal += item.Valor;
            }

            return valorTotal;
        }
        /// <summary>
        /// Sums ValorLiquido over the rows currently in the list on each call.
        /// </summary>
        public decimal ObterValorLiquidoTotalServicos()
        {
            decimal valorLiquido = decimal.Zero;

            foreach (OrdemServicoItemViewChildInfo item in this)
            {
                valorLiquido += item.ValorLiquido;
            }

            return valorLiquido;
        }

        #region Try Try Catch Pattern

        /// <summary>
        /// Tenta recuperar o objeto da business layer através do ordemServicoId passado como parâmetro, dessa maneira
        /// evitando problemas referente a exceptions lançadas na hora do fetch, caso não ocorra nenhum erro retorna uma 
        /// mensagem com sucesso igual a true caso contrário retorna uma mensagem com sucesso igual a false e com a descrição
        /// do motivo da falha. Além disso, o objeto só é instanciado caso o método tenha êxito.
        /// </summary>
        /// <param name="ordemServicoId"></param>
        /// <returns>Retorna um objeto do tipo OtimizaCoreSF.Mensagem(sucesso (bool), descrição(string)) de acordo com o êxito do método.</returns>
        public static OtimizaCoreSF.Mensagem TryGetByOrdemServicoId(Guid ordemServicoId, out OrdemServicoItemViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            // Set to null first, so the out parameter is null whenever the fetch throws.
            businessObject = null;
            try
            {
                businessObject = GetByOrdemServicoId(ordemServicoId);
            }
            catch (Exception exception)
            {
                // The exception is passed to CatchGetBlock along with the message by reference;
                // this method itself never rethrows.
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exception, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Tenta instanciar o objeto através da business layer, dessa maneira evitando problemas referente a exceptions lançadas
        /// na hora do fetch, caso não ocorra nenhum erro retorna uma mensagem com sucesso igual a true caso contrário retorna uma 
        /// mensagem com sucesso igual a false e com a descrição do motivo da falha. Além disso, o objeto só é instanciado caso o 
        /// método tenha êxito.
        /// </summary>
        /// <param name="ordemServicoNumero"></param>
        /// <returns>Retorna um objeto do tipo OtimizaCoreSF.Mensagem(sucesso (bool), descrição(string)) de acordo com o êxito do método.</returns>
        public static OtimizaCoreSF.Mensagem TryGetByOrdemServicoNumero(string ordemServicoNumero, out OrdemServicoItemViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                // Null becomes empty and each single quote is doubled so the number fits inside a
                // SQL string literal. The match is exact equality, not LIKE.
                businessObject = OrdemServicoItemViewListInfo.Get(string.Format("SIVPP_OrdensServicoNumero = '{0}'", (ordemServicoNumero ?? string.Empty).Replace("'", "''")));
            }
            catch (Exception exception)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exception, ref mensagem);
            }
            return mensagem;
        }

        #endregion
    }
}
