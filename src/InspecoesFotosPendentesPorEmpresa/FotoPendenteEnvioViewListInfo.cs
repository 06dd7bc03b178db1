using System;
#if !SILVERLIGHT
using System.Data.SqlClient;
#endif
using Csla;
using Csla.Data;
using SIVPP.Library;

namespace SIVPP.Library.InspecoesFotosPendentesPorEmpresa
{
    [Serializable]
    public class FotoPendenteEnvioViewListInfo : ReadOnlyListBase<FotoPendenteEnvioViewListInfo, FotoPendenteEnvioViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Constructors
        private FotoPendenteEnvioViewListInfo()
        {
            // require use of factory methods
        }
        #endregion
        #region Fields

        private int _totalRowCount;

        #endregion
        #region Factory Methods

        /// <summary>
        /// Obtém uma lista de FotoPendenteEnvioViewListInfo
        ///  a partir do filtro indicado
        /// </summary>
        /// <param name="filter">O filtro a ser usado</param>
        public static FotoPendenteEnvioViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Obtém uma lista de FotoPendenteEnvioViewListInfo
        ///  a partir do filtro indicado
        /// </summary>
        /// <param name="filter">O filtro a ser usado</param>
        /// <param name="sortOrder">A string que indica a ordenação da lista</param>
        public static FotoPendenteEnvioViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Obtém uma lista de FotoPendenteEnvioViewListInfo a partir do filtro indicado
        /// </summary>
        /// <param name="filter">O filtro a ser usado</param>
        /// <param name="sortOrder">A string que indica a ordenação da lista</param>
        /// <param name="rowStart">Linha de onde os dados deverão ser recuperados</param>
        /// <param name="rowEnd">Limite de linhas a serem retornadas</param>
        public static FotoPendenteEnvioViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            sortOrder = OtimizaCsla.FilterParser.Parse(sortOrder);
            return DataPortal.Fetch<FotoPendenteEnvioViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// Obtém um FotoPendenteEnvioViewListInfo a partir do FalhaEnvioDataHora
        /// </summary>
        /// <param name="falhaEnvioDataHora">O FalhaEnvioDataHora a ser usado</param>
        public static FotoPendenteEnvioViewListInfo GetByFalhaEnvioDataHora(Csla.SmartDate falhaEnvioDataHora)
        {
            string filter = OtimizaCsla.FilterParser.Format("FalhaEnvioDataHora = '{0}'", falhaEnvioDataHora.Date.ToString("s"));
            return Get(filter);
        }

        /// <summary>
        /// Obtém o FalhaEnvioDataHora do FotoPendenteEnvioViewListInfo cujo filtro foi passado
        /// </summary>
        /// <param name="filter">O filtro a ser usado</param>
        public static Csla.SmartDate GetFalhaEnvioDataHora(string filter)
        {
            return DataPortal.Execute<GetFalhaEnvioDataHoraCommand>(new GetFalhaEnvioDataHoraCommand(filter)).FalhaEnvioDataHora;
        }

        /// <summary>
        /// Obtém o número de FotoPendenteEnvioViewListInfo cujo filtro foi passado
        /// </summary>
        /// <param name="filter">O filtro a ser usado</param>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Obtém uma SortedBindingList<FotoPendenteEnvioViewChildInfo>
        /// </summary>
        public SortedBindingList<FotoPendenteEnvioViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<FotoPendenteEnvioViewChildInfo>(this);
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
                    strSQL = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_FotosPendenteEnvio_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, strWhere, strOrder);
                }
                else
                {
                    strSQL = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_FotosPendenteEnvio_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", strOrder != string.Empty ? strOrder : " ORDER BY (SELECT NULL)", strWhere, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                strSQL = string.Format("SELECT * FROM dbo.SIVPP_FotosPendenteEnvio_View WITH (NOLOCK) {0}{1}", strWhere, strOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {

                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = strSQL;

                using (Csla.Data.SafeDataReader dr = new Csla.Data.SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(FotoPendenteEnvioViewChildInfo.Get(dr));
                    }
                }
            }
            _totalRowCount = this.Count;
            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
            {
                if (criteria.RowEnd - criteria.RowStart + 1 == this.Count)
                {
                    if (criteria.RetrieveTotalRowCount)
                        this._totalRowCount = GetCount(criteria.Filter);
                }
                else
                    this._totalRowCount = this.Count + criteria.RowStart - 1;
            }
        }

        /// <summary>
        /// Recupera o objeto a partir da chave indicada
        /// </summary>
        /// <param name="falhaEnvioDataHora">Data e hora da falha do objeto</param>
        /// <returns>Objeto da chave informada</returns>
        public FotoPendenteEnvioViewChildInfo FindBy(Csla.SmartDate falhaEnvioDataHora)
        {
            foreach (FotoPendenteEnvioViewChildInfo obj in this)
                if (obj.FalhaEnvioDataHora.Equals(falhaEnvioDataHora.Date))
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

        public static OtimizaCoreSF.Mensagem TryGet(string filter, out FotoPendenteEnvioViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = FotoPendenteEnvioViewListInfo.Get(filter);
            }
            catch (Exception e)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
            }
            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out FotoPendenteEnvioViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = FotoPendenteEnvioViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception e)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
            }
            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out FotoPendenteEnvioViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = FotoPendenteEnvioViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception e)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
            }
            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetByFalhaEnvioDataHora(Csla.SmartDate falhaEnvioDataHora, out FotoPendenteEnvioViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = FotoPendenteEnvioViewListInfo.GetByFalhaEnvioDataHora(falhaEnvioDataHora);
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
                count = FotoPendenteEnvioViewListInfo.GetCount(filter);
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
                        string strSQL = "SELECT count(*) FROM dbo.SIVPP_FotosPendenteEnvio_View WITH (NOLOCK)";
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
        #region GetFalhaEnvioDataHora

        [Serializable()]
        private class GetFalhaEnvioDataHoraCommand : CommandBase
        {
            private string _filter = string.Empty;

            private Csla.SmartDate _falhaEnvioDataHora = new Csla.SmartDate(true);
            public Csla.SmartDate FalhaEnvioDataHora
            {
                get { return _falhaEnvioDataHora; }
            }

            public GetFalhaEnvioDataHoraCommand(string filter)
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
                        string strSQL = "SELECT FalhaEnvioDataHora FROM dbo.SIVPP_FotosPendenteEnvio_View WITH (NOLOCK)";
                        if (this._filter != string.Empty)
                        {
                            strSQL += " WHERE " + this._filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = strSQL;

                        object o = cm.ExecuteScalar();
                        if (o is DateTime)
                            this._falhaEnvioDataHora = new Csla.SmartDate((DateTime)o);
                    }
                }
            }
        }

        #endregion
#endif
    }
}
