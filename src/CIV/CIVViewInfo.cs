/*
 * Loads read-only CIV rows from the dbo.SIVPP_CIV_View database view. Every list-returning factory
 * of CIVViewListInfo, whether it takes a search object's GetFilter text or builds a filter from an
 * id or CIV number, ends in DataPortal.Fetch with a FilterCriteria. DataPortal_Fetch opens the
 * connection, and ExecuteFetch builds a SELECT with an optional WHERE, ORDER BY and row-number
 * paging, creating one CIVViewChildInfo per row through its Get and Fetch path. Two nested
 * commands run a COUNT query and an Id query with the same filter text. The Try methods turn
 * exceptions into a Mensagem instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
using Csla;
using Csla.Data;
using System.ComponentModel;
using OtimizaCsla;
using OtimizaCoreSF;
using Mensagens;
using SIVPP.Library;
using SIVPP.Library.Controle.ControleCIV;

namespace SIVPP.Library.CIV
{
    /// <summary>
    /// One row of the view; its values are set only while reading from the data reader and are
    /// exposed through read-only properties.
    /// </summary>
    [Serializable()]
    public class CIVViewChildInfo : ReadOnlyBase<CIVViewChildInfo>
    {

        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;
        private Guid _sIVPP_OrdensServicoItensId = Guid.Empty;
        private Guid _principal_ContatosProprietarioId = Guid.Empty;
        private string _numeroCIV = string.Empty;
        private string _frotaNumero = string.Empty;
        /// <summary>
        /// SmartDate(true) treats an empty date as the earliest value, so DataVencimento returns
        /// DateTime.MinValue for an empty date while DataVencimentoString returns its Text.
        /// </summary>
        private SmartDate _dataVencimento = new SmartDate(true);
        private SmartDate _dataInspecao = new SmartDate(true);
        private SmartDate _dataEmissao = new SmartDate(true);
        private string _documentoReferenciaNome = string.Empty;
        private Guid _sIVPP_ResponsaveisInspecaoInsId = Guid.Empty;
        private Guid _sIVPP_ResponsaveisInspecaoRTId = Guid.Empty;
        private string _observacao = string.Empty;
        private string _inspetorNome = string.Empty;
        private string _inspetorCarimbo = string.Empty;
        private string _responsavelTecnicoNome = string.Empty;
        private string _responsavelTecnicoCarimbo = string.Empty;
        private Guid _sIVPP_InspecaoId = Guid.Empty;

        

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        public Guid SIVPP_OrdensServicoId
        {
            get { return _sIVPP_OrdensServicoId; }
        }

        public Guid SIVPP_OrdensServicoItensId
        {
            get { return _sIVPP_OrdensServicoItensId; }
        }

        public Guid Principal_ContatosProprietarioId
        {
            get { return _principal_ContatosProprietarioId; }
        }

        public string NumeroCIV
        {
            get { return _numeroCIV; }
        }

        public string FrotaNumero
        {
            get { return _frotaNumero; }
        }

        public DateTime DataVencimento
        {
            get { return _dataVencimento.Date; }
        }

        public string DataVencimentoString
        {
            get { return _dataVencimento.Text; }
        }

        public DateTime DataInspecao
        {
            get { return _dataInspecao.Date; }
        }

        public string DataInspecaoString
        {
            get { return _dataInspecao.Text; }
        }

        public DateTime DataEmissao
        {
            get { return _dataEmissao.Date; }
        }

        public string DataEmissaoString
        {
            get { return _dataEmissao.Text; }
        }

        public string DocumentoReferenciaNome
        {
            get { return _documentoReferenciaNome; }
        }

        public Guid SIVPP_ResponsaveisInspecaoInsId
        {
            get { return _sIVPP_ResponsaveisInspecaoInsId; }
        }

        public Guid SIVPP_ResponsaveisInspecaoRTId
        {
            get { return _sIVPP_ResponsaveisInspecaoRTId; }
        }

        public string Observacao
        {
            get { return _observacao; }
        }

        public string InspetorNome
        {
            get { return _inspetorNome; }
        }

        public string InspetorCarimbo
        {
            get { return _inspetorCarimbo; }
        }

        public string ResponsavelTecnicoNome
        {
            get { return _responsavelTecnicoNome; }
        }

        public string ResponsavelTecnicoCarimbo
        {
            get { return _responsavelTecnicoCarimbo; }
        }

        /// <summary>
        /// CSLA uses this value to identify the object, so two instances with the same Id count as
        /// equal.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        public Guid SIVPP_InspecaoId
        {
            get { return _sIVPP_InspecaoId; }
        }



        /// <summary>
        /// Called by CIVViewListInfo.ExecuteFetch once per row, with the reader already positioned
        /// on that row.
        /// </summary>
        internal static CIVViewChildInfo Get(SafeDataReader dr)
        {
            return new CIVViewChildInfo(dr);
        }

        private CIVViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        /// <summary>
        /// Reads the row's scalar columns first; FetchChildren has no body, so only FetchObject
        /// loads data.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // CSLA's SafeDataReader turns database nulls into empty strings or default values. Any
            // other failure, such as a missing column, is wrapped in DataReaderException, so the
            // view must expose every column read here.
            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _sIVPP_OrdensServicoId = dr.GetGuid("SIVPP_OrdensServicoId");
                _sIVPP_OrdensServicoItensId = dr.GetGuid("SIVPP_OrdensServicoItensId");
                _principal_ContatosProprietarioId = dr.GetGuid("Principal_ContatosProprietarioId");
                _numeroCIV = dr.GetString("NumeroCIV");
                _frotaNumero = dr.GetString("FrotaNumero");
                // Passing the field's current EmptyIsMin keeps the same empty-date handling as the
                // initial SmartDate(true); dates are tagged as local time.
                _dataVencimento = dr.GetSmartDate("DataVencimento", _dataVencimento.EmptyIsMin, DateTimeKind.Local);
                _dataInspecao = dr.GetSmartDate("DataInspecao", _dataInspecao.EmptyIsMin, DateTimeKind.Local);
                _dataEmissao = dr.GetSmartDate("DataEmissao", _dataEmissao.EmptyIsMin, DateTimeKind.Local);
                _documentoReferenciaNome = dr.GetString("DocumentoReferenciaNome");
                _sIVPP_ResponsaveisInspecaoInsId = dr.GetGuid("SIVPP_ResponsaveisInspecaoInsId");
                _sIVPP_ResponsaveisInspecaoRTId = dr.GetGuid("SIVPP_ResponsaveisInspecaoRTId");
                _observacao = dr.GetString("Observacao");
                _inspetorNome = dr.GetString("InspetorNome");
                _inspetorCarimbo = dr.GetString("InspetorCarimbo");
                _responsavelTecnicoNome = dr.GetString("ResponsavelTecnicoNome");
                _responsavelTecnicoCarimbo = dr.GetString("ResponsavelTecnicoCarimbo");
                _sIVPP_InspecaoId = dr.GetGuid("SIVPP_InspecaoId");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

    }

    /// <summary>
    /// IReportTotalRowCount exposes TotalRowCount, so a paging UI can know the full match count
    /// while the list holds only one page.
    /// </summary>
    [Serializable()]
    public class CIVViewListInfo : ReadOnlyListBase<CIVViewListInfo, CIVViewChildInfo>, Csla.Core.IReportTotalRowCount
    {

        #region Factory Methods

        /// <summary>
        /// GetFilter is called on every fetch, so the list always reflects the search object's
        /// current criteria.
        /// </summary>
        public static CIVViewListInfo Get(ISearchBase searchObject)
        {
            return Get(searchObject.GetFilter(), string.Empty);
        }

        public static CIVViewListInfo Get(ISearchBase searchObject, string sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// rowStart and rowEnd are 1-based and inclusive. For example, 21 and 40 load rows 21 to 40
        /// of the ordered result; a rowEnd of 0 loads everything.
        /// </summary>
        public static CIVViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        public SortedBindingList<CIVViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<CIVViewChildInfo>(this);
        }

        public static int GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Returns Guid.Empty when nothing matches; see GetIdCommand.
        /// </summary>
        public static Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }

        #endregion

        #region Factory Methods

        private CIVViewListInfo() { 
            /* require use of factory methods */ 
        }

        private static CIVViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        private static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        /// <summary>
        /// A rowEnd of 0 selects the unpaged branch in ExecuteFetch.
        /// </summary>
        private static CIVViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Only sortOrder passes through FilterParser.Parse; the filter text goes to SQL as given.
        /// The total row count is always requested here.
        /// </summary>
        private static CIVViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // caso coloque algo no campo ordenação a vírgula vai aparecer escapada,
            // parseamos
            return DataPortal.Fetch<CIVViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Change events are suspended so each Add does not notify bound controls, and IsReadOnly
        /// is lifted because a read-only list refuses Add; both flags are restored once loading has
        /// finished.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Failures while opening the connection are wrapped together with the
                    // connection object.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // monta o filtro completo (passa filtro passado pelo objeto de pesquisa)
            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            // monta a ordenação
            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            // monta o comando
            string cmd = string.Empty;
            // RowEnd greater than 0 means paging; a start of 1 only needs TOP, and TOP uses RowEnd
            // because that is also the number of rows.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    cmd = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_CIV_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    // ROW_NUMBER requires an ORDER BY inside OVER, so "(SELECT NULL)" stands in
                    // when no sort was given, and the row order is then whatever the server
                    // chooses. Rows RowStart to RowEnd are kept; TOP RowEnd is just an upper
                    // bound.
                    cmd = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_CIV_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                cmd = string.Format("SELECT * FROM dbo.SIVPP_CIV_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = cmd;
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(CIVViewChildInfo.Get(dr));
                    }
                }
            }

            // When paged, the loaded rows are only one page, so the total comes from a separate
            // COUNT with the same filter; unpaged, the loaded count is the total.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                _totalRowCount = this.Count;
            }
        }

        #endregion

        #region ReadOnlyPaginatedList<T> Members

        //Custom Find Method Below from ReadOnlyBindingList<T>
        public CIVViewChildInfo FindBy(System.Guid id)
        {
            // Linear scan over the loaded rows; a missing id throws ArgumentException rather than
            // returning null.
            foreach (CIVViewChildInfo info in this)
            {
                if (info.Id.Equals(id))
                {
                    return info;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        private int _totalRowCount;

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Carries the fetch parameters through the CSLA DataPortal, and is serializable so it can
        /// cross to a remote data portal.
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
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;

                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            public int Count
            {
                get { return _count; }
            }

            private string _filter = string.Empty;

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

                    using (var cm = cn.CreateCommand())
                    {
                        // select
                        string cmd = "SELECT count(*) FROM dbo.SIVPP_CIV_View WITH (NOLOCK)";
                        // filtro
                        if (_filter != string.Empty)
                        {
                            cmd = cmd + " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = cmd;
                        // COUNT(*) comes back as an int, so the direct cast holds; the null check
                        // leaves the count at 0 otherwise.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            _count = (int)result;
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

                    using (var cm = cn.CreateCommand())
                    {
                        // select
                        string cmd = "SELECT Id FROM dbo.SIVPP_CIV_View WITH (NOLOCK)";
                        // filtro
                        if (_filter != string.Empty)
                        {
                            cmd = cmd + " WHERE " + this._filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = cmd;
                        // ExecuteScalar returns the Id of the first row returned, or null when no
                        // row matches, which leaves Guid.Empty. With no ORDER BY, which matching
                        // row comes first is up to the server.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            _id = (Guid)result;
                        }
                    }
                }
            }
        }

        #endregion

        #region External Methods

        public static CIVViewListInfo GetById(Guid id)
        {
            // Builds the filter with FilterParser.Format, while the other lookups below use
            // string.Format directly.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static CIVViewListInfo GetByOrdemServicoItemId(Guid ordemServicoItemId)
        {
            return Get(string.Format("SIVPP_OrdensServicoItensId = '{0}'", ordemServicoItemId.ToString()));
        }

        public static CIVViewListInfo GetByInspecaoId(Guid inspecaoId)
        {
            return Get(string.Format("SIVPP_InspecaoId = '{0}'", inspecaoId));
        }

        public static CIVViewListInfo GetByOrdemServicoId(Guid ordemServicoId)
        {
            string filter = string.Format("SIVPP_OrdensServicoId = '{0}'", ordemServicoId.ToString());
            // Sorts by AberturaDataHora, a view column this row class does not read, which works
            // because the query selects every column; the newest records come first.
            string sort = " AberturaDataHora desc, DataInspecao desc ";
            return Get(filter, sort);
        }

        public static CIVViewListInfo GetByNumeroCIV(string numeroCIV)
        {
            string civNumeroApenasNumerico;

            // A number starting with a digit is converted to int and back to drop leading zeros,
            // for example "000123" gives "123". An empty string fails at [0], and text that is not
            // numeric fails in Convert.ToInt32.
            if (char.IsNumber(numeroCIV.ToCharArray()[0]))
            {
                civNumeroApenasNumerico = Convert.ToInt32(numeroCIV).ToString();
            }
            else
            {
                string civPrefixo = ControleCivInclusaoSequencia.EncontrarPrefixoNumeroCiv(numeroCIV.ToCharArray());
                // Otherwise the prefix is removed, the rest is stripped of leading zeros and the
                // prefix is put back; with a prefix "AB", "AB000123" gives "AB123". The search
                // then matches either spelling.
                civNumeroApenasNumerico = civPrefixo + Convert.ToInt32(numeroCIV.Remove(numeroCIV.IndexOf(civPrefixo), civPrefixo.Length)).ToString();
            }

            return Get(FilterParser.Format("NumeroCIV like '%{0}%' Or NumeroCIV like '%{1}%'", numeroCIV, civNumeroApenasNumerico), "DataInspecao");
        }

        /// <summary>
        /// On success the list is returned through businessObject and the Mensagem is left as
        /// created; on any exception businessObject stays null and CatchGetBlock fills the
        /// Mensagem.
        /// </summary>
        public static Mensagem TryGetByNumeroCIV(string numeroCIV, out CIVViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = CIVViewListInfo.GetByNumeroCIV(numeroCIV);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            return mensagem;
        }


        /// <summary>
        /// Same exception-to-Mensagem wrapping as TryGetByNumeroCIV, around GetByInspecaoId.
        /// </summary>
        public static Mensagem TryGetByInspecaoId(Guid inspecaoId, out CIVViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = CIVViewListInfo.GetByInspecaoId(inspecaoId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            return mensagem;
        }

        #endregion

    }
}
