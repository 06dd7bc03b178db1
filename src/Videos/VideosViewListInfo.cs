/*
 * Loads read-only lists of rows from the dbo.SIVPP_Videos_View view, and answers counts and single
 * ids against it. Every Get overload funnels into the four-argument Get, which sends a
 * FilterCriteria through DataPortal.Fetch to DataPortal_Fetch. DataPortal_Fetch opens a connection
 * and hands it to ExecuteFetch, which builds one SELECT from the filter text, sort text and row
 * window and adds one VideosViewChildInfo per row. GetId and GetCount run their own queries
 * through small CSLA commands. The TryGet wrappers turn exceptions into a Mensagem result, and the
 * methods at the end filter or scan a list already loaded in memory.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIVPP.Library.Videos
{
    /// <summary>
    ///VideosViewListInfo (read only list).<br/>
    /// This is a generated <see cref="VideosViewListInfo"/> business object. This class is a root collection.
    /// </summary>
    /// <remarks>
    /// The items of the collection are <see cref="VideosViewChildInfo"/> objects.
    /// </remarks>
    [Serializable]
    public class VideosViewListInfo : ReadOnlyListBase<VideosViewListInfo, VideosViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        /// <summary>
        /// Set by ExecuteFetch. When a row window was requested it holds a separate count of all
        /// matching rows; otherwise it holds the number of items loaded. Lists built in memory by
        /// ObterListaPorCameraId keep 0.
        /// </summary>
        private int _totalRowCount;

        /// <summary>
        /// Private, so lists come from the static factories through the data portal;
        /// ObterListaPorCameraId also uses it to build an empty list that it fills itself.
        /// </summary>
        private VideosViewListInfo()
        {
        }

    #region Methods

        #region Factory Methods
    
        /// <summary>
        /// Obtém um objeto VideosViewListInfo pelo filter passado como parâmetro.
        /// </summary>
        /// <param name="filter">Filtro dos dados. Ex.:"SIVPP_AreaId = 'XXXX'"</param>
        public static VideosViewListInfo Get(string filter)
        {
            // An empty sort order means ExecuteFetch adds no ORDER BY, so row order is whatever
            // the server returns.
            return VideosViewListInfo.Get(filter, string.Empty);
        }

        /// <summary>
        /// Obtém um objeto VideosViewListInfo pelo filter passado como parâmetro.
        /// </summary>
        /// <param name="filter">Filtro dos dados. Ex.:"SIVPP_AreaId = 'XXXX'"</param>
        /// <param name="sortOrder">Expressão que informa a ordenação da lista. Ex.:"NomeArea ASC, NumeroOs DESC"</param>
        public static VideosViewListInfo Get(string filter, string sortOrder)
        {
            // Row bounds of 0 and 0 mean no window: every matching row is read, and TotalRowCount
            // is then just the loaded count.
            return VideosViewListInfo.Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Obtém um objeto VideosViewListInfo pelo filter passado como parâmetro.
        /// </summary>
        /// <param name="filter">Filtro de dados. Ex.:"SIVPP_AreaId = 'XXXX'"</param>
        /// <param name="sortOrder">Expressão que informa a ordenação da lista. Ex.:"NomeArea ASC, NumeroOs DESC"</param>
        /// <param name="rowStart">Informa a linha de início dos registros que deverão ser retornados</param>
        /// <param name="rowEnd">Informa a linha de fim dos registros que deverão ser retornados</param>
        public static VideosViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort text goes through FilterParser.Parse before it is stored, while the filter
            // is stored as given. The final true asks ExecuteFetch to run a separate count
            // whenever a window is used.
            return DataPortal.Fetch<VideosViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Obtém um objeto VideosViewListInfo pelo filter passado como parâmetro.
        /// </summary>
        /// <param name="id">ID do registro de VideosViewListInfo</param>
        public static VideosViewListInfo GetById(Guid id)
        {
            // Returns a list, not a single item; the list is empty when no row has that Id.
            return VideosViewListInfo.Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Obtém um único objeto VideosViewListInfo referente ao ID passado por parâmetro.
        /// </summary>
        /// <param name="filter">Filtro dos dados. Ex.:"SIVPP_AreaId = 'XXXX'"</param>
        public static Guid GetId(string filter)
        {
            // Guid.Empty comes back when no row matches. If several rows match, the query has no
            // ORDER BY, so the Id is taken from whichever row the server returns first.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        /// <summary>
        /// Obtém a quantidade de registros de VideosViewListInfo a partir de um filtro.
        /// </summary>
        /// <param name="filter">Filtro dos dados. Ex.:"SIVPP_AreaId = 'XXXX'"</param>
        public static int GetCount(string filter)
        {
            // Counts with the filter alone; sort order and row window play no part.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Obtém a lista de VideosViewListInfo ordenada de acordo com os critérios passados como parâmetros.
        /// </summary>
        public Csla.SortedBindingList<VideosViewChildInfo> GetSortedList()
        {
            // The sorted view takes this list as its source rather than filling a new list, so
            // sorting it leaves this list's own order unchanged.
            return new Csla.SortedBindingList<VideosViewChildInfo>(this);
        }
    
        /// <summary>
        /// Carrega a coleção VideosViewListInfo a partir dos critérios passados como parâmetro.
        /// </summary>
        /// <param name="criteria">Critérios de carregamento da lista de VideosViewListInfo</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events are muted and the read-only lock is lifted so that ExecuteFetch
            // can call Add for each row; both are put back once ExecuteFetch returns.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    // A failure to open is rethrown as DatabaseConnectionException, carrying the
                    // connection and the original error. Failures after opening propagate as they
                    // are.
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                // The connection stays open for the whole read. When a total is needed, GetCount
                // opens a second connection through its own command while this one is still open.
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // Critério para filtrar os registros
            string filterWhere = string.Empty;
            // The filter is pasted into the SQL as raw condition text. When no sort order and no
            // window are given nothing follows it, which is why TryGetByInspecaoId can carry its
            // own ORDER BY inside the filter.
            if (criteria.Filter != string.Empty)
            {
                filterWhere = " WHERE " + criteria.Filter;
            }
            // Critério para ordenar os registros
            string orderStatement = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                orderStatement = " ORDER BY " + criteria.SortOrder;
            }

            string cmdText = string.Empty;
            // There are three shapes of query. RowEnd of 0 or less reads all rows; a RowStart of 1
            // reads the first RowEnd rows with TOP; any other start numbers the rows with
            // ROW_NUMBER and keeps rows RowStart through RowEnd inclusive.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    cmdText = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_Videos_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filterWhere, orderStatement);
                }
                else
                {
                    // ROW_NUMBER needs an ordering, so Id is used when no sort order was given.
                    // Example: RowStart 11 and RowEnd 20 number the filtered rows and return rows
                    // 11 to 20 in Row order, and TOP 20 only caps the result. A RowStart of 0
                    // behaves like 1 here.
                    cmdText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Videos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3} ORDER BY Row", orderStatement == string.Empty ? " ORDER BY Id" : orderStatement, filterWhere, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                cmdText = string.Format("SELECT * FROM dbo.SIVPP_Videos_View WITH (NOLOCK) {0}{1}", filterWhere, orderStatement);
            }
            

            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = cmdText;
                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each reader row becomes one child through VideosViewChildInfo.Get,
                        // reading from the SafeDataReader wrapper rather than the raw reader.
                        Add(VideosViewChildInfo.Get(dr));
                    }
                }
            }

            // With a window, the loaded count is only one page, so the full total is fetched by
            // GetCount with the same filter. Without a window, the loaded count is already the
            // total.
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

        /// <summary>
        /// Carries the query settings across the data portal, which is why it is Serializable; its
        /// constructor fills every field once.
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
        #region Comandos de consulta ao banco

        /// <summary>
        /// Looks up the Id of one matching row on the data portal side and exposes it through Id.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : Csla.CommandBase
        {
            private string _filter;

            private Guid _id = Guid.Empty;
            public Guid Id
            {
                get
                {
                    return _id;
                }
            }

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }
            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();

                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }
                    using (var cmd = cn.CreateCommand())
                    {
                        // Only the Id column is selected, and the filter is appended as raw
                        // condition text, the same way ExecuteFetch does it.
                        string cmdText = "SELECT Id FROM dbo.SIVPP_Videos_View WITH (NOLOCK)";
                        // Monta a clausula WHERE do SQL
                        if (_filter != string.Empty)
                        {
                            cmdText = cmdText + " WHERE " + _filter;
                        }
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = cmdText;
                        // ExecuteScalar yields the first column of the first row, or null when no
                        // row matches; in that case _id stays Guid.Empty.
                        object guidResult = cmd.ExecuteScalar();
                        if (guidResult != null)
                            _id = (Guid)guidResult;
                    }

                }
            }

        }

        /// <summary>
        /// Counts matching rows on the data portal side and exposes the number through Count.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : Csla.CommandBase
        {
            private string _filter = string.Empty;

            private int _count;
            public int Count
            {
                get
                {
                    return _count;
                }
            }

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }
            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();

                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (var cmd = cn.CreateCommand())
                    {
                        string cmdText = "SELECT count(*) FROM dbo.SIVPP_Videos_View WITH (NOLOCK)";
                        // Monta a clausula WHERE do SQL
                        if (_filter != string.Empty)
                        {
                            cmdText = cmdText + " WHERE " + _filter;
                        }
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = cmdText;
                        // count(*) comes back as a single SQL int value, so the cast to int holds,
                        // and the result is 0 when no row matches.
                        object count = cmd.ExecuteScalar();
                        if (count != null)
                        {
                            _count = (int)count;
                        }
                    }

                }
            }

        }

        #endregion

        #endregion

    #endregion

    #region Factory Method Implementation

        /// <summary>
        /// Return total number of rows that would have been returned without paging.
        /// </summary>
        public int TotalRowCount
        {
            get
            {
                return this._totalRowCount;
            }
        }

        /// <summary>
        /// Devolve o objeto que bate com a chave passada como parâmetro.
        /// </summary>
        /// <param name="id">ID do objeto</param>
        public VideosViewChildInfo FindBy(Guid id)
        {
            // Linear scan over the loaded items, in which the first item with a matching Id wins.
            // A missing id throws ArgumentException rather than returning null.
            foreach (VideosViewChildInfo obj in this)
            {
                if (obj.Id.Equals(id))
                    return obj;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #region ReadOnlyListCollection<VideosViewListInfo>

        public static Mensagem TryGetNaoCopiados(out VideosViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            // Selects rows whose SubPasta is null or empty, with no sort order and no window.
            string filter = " SubPasta IS NULL OR SubPasta = '' ";

            try
            {
                // Exceptions are not rethrown. They are handed, together with msg, to
                // ExceptionHandlerBlock.CatchGetBlock, and businessObject stays null, so callers
                // check both the returned Mensagem and the out value; every TryGet below follows
                // this pattern.
                businessObject = Get(filter);
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchGetBlock(exception, ref msg);
            }

            return msg;
        }

        public static Mensagem TryGet(String filter, out VideosViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = VideosViewListInfo.Get(filter);
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchGetBlock(exception, ref msg);
            }

            return msg;
        }

        public static Mensagem TryGet(String filter, String sortOrder, out VideosViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = VideosViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchGetBlock(exception, ref msg);
            }

            return msg;
        }

        public static Mensagem TryGet(String filter, String sortOrder, Int32 rowStart, Int32 rowEnd, out VideosViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                // Forwards the row window, so when rowEnd is above 0 the returned list's
                // TotalRowCount comes from a separate count query.
                businessObject = VideosViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchGetBlock(exception, ref msg);
            }

            return msg;
        }

        public static Mensagem TryGetById(Guid id, out VideosViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = VideosViewListInfo.GetById(id);
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchGetBlock(exception, ref msg);
            }

            return msg;
        }

        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem msg = new Mensagem();
            // count is 0 both when nothing matches and when the lookup failed; only the returned
            // Mensagem tells the two apart.
            count = 0;

            try
            {
                count = VideosViewListInfo.GetCount(filter);
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchGetBlock(exception, ref msg);
            }

            return msg;
        }

        public static Mensagem TryGetByInspecaoId(Guid inspecaoId, out VideosViewListInfo obj)
        {
            Mensagem msg = new Mensagem();
            obj = null;
            try
            {
                // The ORDER BY travels inside the filter text. With no sort order and no window,
                // ExecuteFetch places it right after the WHERE condition, so rows come back sorted
                // by NomeArea and then DataHoraInicio.
                obj = VideosViewListInfo.Get(string.Format("SIVPP_InspecaoId = '{0}' ORDER BY NomeArea, DataHoraInicio", inspecaoId));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGetByInspecaoArea(Guid inspecaoId, Guid areaId, out VideosViewListInfo obj)
        {
            Mensagem msg = new Mensagem();
            obj = null;
            try
            {
                // Uses the same filter-borne ORDER BY as TryGetByInspecaoId, with the area id
                // added to the condition.
                obj = VideosViewListInfo.Get(string.Format("SIVPP_InspecaoId = '{0}' AND SIVPP_AreaId = '{1}' ORDER BY NomeArea, DataHoraInicio", inspecaoId, areaId));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGetOrderByNumeroOs(string filter, out VideosViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                // NumeroOs is passed as the sort order, so it goes through FilterParser.Parse
                // before it becomes the ORDER BY.
                businessObject = VideosViewListInfo.Get(filter, "NumeroOs");
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchGetBlock(exception, ref msg);
            }

            return msg;
        }

        #endregion ReadOnlyListCollection<VideosViewListInfo>
	
        #endregion
    
        #region HostSync/GetOlderData

        /// <summary>
        /// Builds a new list from items already loaded, keeping those whose SIVPP_AreaId equals the
        /// given camera id. No query runs, both lists share the same item objects, and the new
        /// list's TotalRowCount stays 0.
        /// </summary>
        public VideosViewListInfo ObterListaPorCameraId(Guid cameraGravacaoId)
        {
            VideosViewListInfo videos = new VideosViewListInfo();
            // The new list is unlocked only while Add is used and is locked again before it is
            // returned.
            videos.IsReadOnly = false;
            foreach (VideosViewChildInfo item in this)
 	        {
                if (item.SIVPP_AreaId == cameraGravacaoId)
                {
                    videos.Add(item);
                }
 	        }
            videos.IsReadOnly = true;

            return videos;
        }

        public bool ObterChildPorNome(string nomeArquivo, Guid cameraGravacaoId, out VideosViewChildInfo item)
        {
            item = null;

            // The stored name must start with the first dash-separated group of the camera Guid.
            // For example, id 1a2b3c4d-... and name "video01.avi" make the search use
            // "1a2b3c4dvideo01.avi", the same prefix that
            // VideoSelecionadoChild.CaminhoDestinoCompleto puts before a copied file's name.
            string subPasta = cameraGravacaoId.ToString().Split('-')[0];
            if (!nomeArquivo.StartsWith(subPasta))
            {
                nomeArquivo = string.Format("{0}{1}", subPasta, nomeArquivo);
            }

            foreach (VideosViewChildInfo child in this)
            {
                // Names match case-insensitively under the current culture, and the area id must
                // also match; the first such child is returned through item.
                if ((child.VideoNome.Equals(nomeArquivo, StringComparison.CurrentCultureIgnoreCase)) && child.SIVPP_AreaId == cameraGravacaoId)
                {
                    item = child;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Scans every item for the earliest DataHoraInicio and the latest DataHoraTermino, and
        /// returns true in all cases. On an empty list the outputs keep DateTime.MaxValue and
        /// DateTime.MinValue, so callers must read those as "no videos".
        /// </summary>
        public bool ObterDataArquivos(out DateTime dataHoraPrimeiroVideo, out DateTime dataHoraUltimoVideo)
        {
            dataHoraPrimeiroVideo = DateTime.MaxValue;
            dataHoraUltimoVideo = DateTime.MinValue;

            foreach (VideosViewChildInfo child in this)
            {
                if (child.DataHoraInicio < dataHoraPrimeiroVideo)
                {
                    dataHoraPrimeiroVideo = child.DataHoraInicio;
                }

                if (child.DataHoraTermino > dataHoraUltimoVideo)
                {
                    dataHoraUltimoVideo = child.DataHoraTermino;
                }
            }

            return true;
        }

        #endregion
    }
}
