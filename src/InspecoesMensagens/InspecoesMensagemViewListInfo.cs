using System;
#if !SILVERLIGHT
using System.Data.SqlClient;
#endif
using Csla;
using Csla.Data;
using SIVPP.Library;

namespace SIVPP.Library.InspecoesMensagens
{
    [Serializable]
    public class InspecoesMensagemViewListInfo : ReadOnlyListBase<InspecoesMensagemViewListInfo, InspecoesMensagemViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Constructors
        private InspecoesMensagemViewListInfo()
        {
            // require use of factory methods
        }
        #endregion
        #region Fields

        private int _totalRowCount;

        #endregion
        #region Factory Methods

        /// <summary>
        /// Obtém uma lista de InspecoesMensagemViewListInfo
        ///  a partir do filtro indicado
        /// </summary>
        /// <param name="filter">O filtro a ser usado</param>
        public static InspecoesMensagemViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Obtém uma lista de InspecoesMensagemViewListInfo
        ///  a partir do filtro indicado
        /// </summary>
        /// <param name="filter">O filtro a ser usado</param>
        /// <param name="sortOrder">A string que indica a ordenação da lista</param>
        public static InspecoesMensagemViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Obtém uma lista de InspecoesMensagemViewListInfo a partir do filtro indicado
        /// </summary>
        /// <param name="filter">O filtro a ser usado</param>
        /// <param name="sortOrder">A string que indica a ordenação da lista</param>
        /// <param name="rowStart">Linha de onde os dados deverão ser recuperados</param>
        /// <param name="rowEnd">Limite de linhas a serem retornadas</param>
        public static InspecoesMensagemViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            sortOrder = OtimizaCsla.FilterParser.Parse(sortOrder);
            return DataPortal.Fetch<InspecoesMensagemViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// Obtém um InspecoesMensagemViewListInfo a partir do Id
        /// </summary>
        /// <param name="id">O Id a ser usado</param>
        public static InspecoesMensagemViewListInfo GetById(Guid id)
        {
            string filter = OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString());
            return Get(filter);
        }

        /// <summary>
        /// Obtém o Id do InspecoesMensagemViewListInfo cujo filtro foi passado
        /// </summary>
        /// <param name="filter">O filtro a ser usado</param>
        public static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        /// <summary>
        /// Obtém o número de InspecoesMensagemViewListInfo cujo filtro foi passado
        /// </summary>
        /// <param name="filter">O filtro a ser usado</param>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Obtém uma SortedBindingList<InspecoesMensagemViewChildInfo>
        /// </summary>
        public SortedBindingList<InspecoesMensagemViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<InspecoesMensagemViewChildInfo>(this);
        }

        #endregion
        #region Data Access Portal
#if !SILVERLIGHT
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

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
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
                this.ExecuteFetch(cn, criteria);
            }

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {

            string strWhere = string.Empty;
            if (criteria.Filter != string.Empty)
                strWhere = " WHERE " + criteria.Filter;

            string strOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
                strOrder = " ORDER BY " + criteria.SortOrder;

            string strSQL = String.Empty;
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    strSQL = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_InspecoesMensagemEmissao_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, strWhere, strOrder);
                }
                else
                {
                    strSQL = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_InspecoesMensagemEmissao_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", strOrder != string.Empty ? strOrder : " ORDER BY (SELECT NULL)", strWhere, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                strSQL = string.Format("SELECT * FROM dbo.SIVPP_InspecoesMensagemEmissao_View WITH (NOLOCK) {0}{1}", strWhere, strOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {

                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = strSQL;

                using (Csla.Data.SafeDataReader dr = new Csla.Data.SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(InspecoesMensagemViewChildInfo.Get(dr));
                    }
                }
            }

            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    this._totalRowCount = GetCount(criteria.Filter);
            }
            else
                this._totalRowCount = this.Count;
        }

        /// <summary>
        /// Recupera o objeto a partir do Id indicado
        /// </summary>
        /// <param name="id">Id do objeto</param>
        public InspecoesMensagemViewChildInfo FindBy(Guid id)
        {
            foreach (InspecoesMensagemViewChildInfo obj in this)
                if (obj.Id.Equals(id))
                    return obj;
            throw new System.ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Total linhas que satisfazem um determinado filtro, ignorando
        /// rowStart e rowEnd, obtidas durante o processo de recuperação da lista.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

#endif
        #endregion
        #region Operation control methods

        public static OtimizaCoreSF.Mensagem TryGet(string filter, out InspecoesMensagemViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = InspecoesMensagemViewListInfo.Get(filter);
            }
            catch (Exception e)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
            }
            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out InspecoesMensagemViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = InspecoesMensagemViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception e)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
            }
            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out InspecoesMensagemViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = InspecoesMensagemViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception e)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
            }
            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetById(Guid id, out InspecoesMensagemViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = InspecoesMensagemViewListInfo.GetById(id);
            }
            catch (Exception e)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
            }
            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            count = 0;
            try
            {
                count = InspecoesMensagemViewListInfo.GetCount(filter);
            }
            catch (Exception e)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
            }
            return mensagem;
        }

        #endregion
#if !SILVERLIGHT
        #region Count

        [Serializable()]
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

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception e)
                    {
                        throw new DatabaseConnectionException(cn, e);
                    }
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string strSQL = "SELECT count(*) FROM dbo.SIVPP_InspecoesMensagemEmissao_View WITH (NOLOCK)";
                        if (this._filter != string.Empty)
                        {
                            strSQL += " WHERE " + this._filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = strSQL;

                        object o = cm.ExecuteScalar();
                        if (o != null)
                            this._count = (int)o;
                    }
                }
            }
        }

        #endregion
        #region GetId

        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private string _filter = string.Empty;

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
                    catch (Exception e)
                    {
                        throw new DatabaseConnectionException(cn, e);
                    }
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string strSQL = "SELECT Id FROM dbo.SIVPP_InspecoesMensagemEmissao_View WITH (NOLOCK)";
                        if (this._filter != string.Empty)
                        {
                            strSQL += " WHERE " + this._filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = strSQL;

                        object o = cm.ExecuteScalar();
                        if (o != null)
                            this._id = (Guid)o;
                    }
                }
            }
        }

        #endregion
#endif
    }
}
