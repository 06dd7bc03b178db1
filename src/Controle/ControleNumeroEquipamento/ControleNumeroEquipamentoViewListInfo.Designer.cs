using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.Controle.ControleNumeroEquipamento
{
    /// <summary>
    /// ControleNumeroEquipamentoViewListInfo (read only list).<br />
    /// This is a generated <see cref="ControleNumeroEquipamentoViewListInfo"/> business object.
    /// </summary>
    /// <remarks>
    /// This class contains <see cref="ControleNumeroEquipamentoViewChildInfo"/> objects.
    /// </remarks>
    [Serializable()]
    public partial class ControleNumeroEquipamentoViewListInfo : ReadOnlyListBase<ControleNumeroEquipamentoViewListInfo, ControleNumeroEquipamentoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Static methods

        /// <summary>
        /// Gets the ControleNumeroEquipamentoViewListInfo list.
        /// </summary>
        public static ControleNumeroEquipamentoViewListInfo Get(ISearchBase searchObject)
        {
            return Get(searchObject.GetFilter(), String.Empty);
        }

        /// <summary>
        /// Gets the ControleNumeroEquipamentoViewListInfo list for datagrid bind expression.
        /// </summary>
        public static ControleNumeroEquipamentoViewListInfo Get(ISearchBase searchObject, String sortOrder)
        {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// Gets the ControleNumeroEquipamentoViewListInfo list for datagrid bind expression with paging options.
        /// </summary>
        public static ControleNumeroEquipamentoViewListInfo Get(ISearchBase searchObject, String sortOrder, Int32 rowStart, Int32 rowEnd)
        {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        #endregion

        #region Sorted list

        /// <summary>
        /// Returns a Csla.SortedBindingList&lt;ControleNumeroEquipamentoViewChildInfo&gt; with the list of ControleNumeroEquipamentoViewChildInfo objects.
        /// </summary>
        /// <returns></returns>
        public Csla.SortedBindingList<ControleNumeroEquipamentoViewChildInfo> GetSortedList()
        {
            return new Csla.SortedBindingList<ControleNumeroEquipamentoViewChildInfo>(this);
        }

        #endregion

        #region Count methods

        /// <summary>
        /// Gets the ControleNumeroEquipamentoViewListInfo count.
        /// </summary>
        public static Int32 GetCount(ISearchBase searchObject)
        {
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Gets the first ControleNumeroEquipamentoViewListInfo id.
        /// </summary>
        public static Guid GetId(ISearchBase searchObject)
        {
            return GetId(searchObject.GetFilter());
        }

        #endregion

        #region Constructor

        private ControleNumeroEquipamentoViewListInfo()
        { /* require use of factory methods */ }

        #endregion

        #region Factory methods (internal level)

        private static ControleNumeroEquipamentoViewListInfo Get(string filter)
        {
            return Get(filter, String.Empty);
        }

        private static Int32 GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        private static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        private static ControleNumeroEquipamentoViewListInfo Get(string filter, String sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        private static ControleNumeroEquipamentoViewListInfo Get(string filter, String sortOrder, Int32 rowStart, Int32 rowEnd)
        {
            return DataPortal.Fetch<ControleNumeroEquipamentoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        #endregion

        #region Data Access (fetch)

        /// <summary>
        /// Initializes a new instance of the <see cref="ControleNumeroEquipamentoViewListInfo"/> class.
        /// </summary>
        /// <remarks>Uses inline SQL to load data from the database.</remarks>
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
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            if (criteria.Filter != string.Empty) { filter = " WHERE " + criteria.Filter; }

            string orderby = string.Empty;
            if (criteria.SortOrder != string.Empty) { orderby = " ORDER BY " + criteria.SortOrder; }

            string comando = string.Empty;

            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    comando = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_ControlesNumerosEquipamento_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, orderby);
                }
                else
                {
                    comando = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_ControlesNumerosEquipamento_View WITH (NOLOCK) {1}) as Result " +
                                "WHERE Row >= {2} AND Row <= {3}", orderby != string.Empty ? orderby : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                comando = string.Format("SELECT * FROM dbo.SIVPP_ControlesNumerosEquipamento_View WITH (NOLOCK) {0}{1}", filter, orderby);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = comando;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(ControleNumeroEquipamentoViewChildInfo.Get(dr));
                    }
                }
            }

            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    this._totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                this._totalRowCount = Count;
            }
        }

        #endregion

        #region Find methods

        /// <summary>
        /// Finds an ControleNumeroEquipamentoViewChildInfo object.
        /// </summary>
        /// <param name="id">The Id.</param>
        /// <exception cref="System.Exception">When an ControleNumeroEquipamentoViewChildInfo with the same Id doesn't exists.</exception>
        public ControleNumeroEquipamentoViewChildInfo FindBy(Guid id)
        {
            foreach(ControleNumeroEquipamentoViewChildInfo item in this)
            {
                if (item.Id.Equals(id)) return item;
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region Support methods

        private int _totalRowCount = 0;

        /// <summary>
        /// Gets the total row count.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        #endregion

        #region Criteria

        [Serializable()]
        private class FilterCriteria
        {
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #endregion

        #region Commands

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
                        string comando = "SELECT count(*) FROM dbo.SIVPP_ControlesNumerosEquipamento_View WITH (NOLOCK)";
                        if (_filter != string.Empty) { comando = comando + " WHERE " + _filter; }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = comando;

                        object resultado = cm.ExecuteScalar();
                        if (resultado != null)
                        {
                            _count = (int)resultado;
                        }
                    }
                }
            }
        }

        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private string _filter;

            public Guid Id
            {
                get { return _id; }
            }

            private Guid _id = Guid.Empty;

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
                        string comando = "SELECT Id FROM dbo.SIVPP_ControlesNumerosEquipamento_View WITH (NOLOCK)";
                        if (_filter != string.Empty) { comando = comando + " WHERE " + _filter; }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = comando;

                        object resultado = cm.ExecuteScalar();
                        if (resultado != null)
                        {
                            _id = (Guid)resultado;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
