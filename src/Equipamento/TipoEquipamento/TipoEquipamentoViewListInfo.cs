namespace SIVPP.Library.Equipamento.TipoEquipamento {
    using System;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Data;
    using OtimizaCsla;

    /// <summary>
    /// TipoEquipamentoViewList (list of <see cref="TipoEquipamentoViewChildInfo"/>).<br/>
    /// This is a generated <see cref="TipoEquipamentoViewListInfo"/> business object.
    /// </summary>
    /// <remarks>
    /// This class contains one or more <see cref="TipoEquipamentoViewChildInfo"/> objects.<br/>
    /// The items contained in this collection are
    /// not tracked or managed by CSLA .NET,
    /// in particular there is no concept of a parent object
    /// and the classes are not
    /// derived from <see cref="Csla.Core.IEditableBusinessObject"/> while
    /// the objects contained in this collection must be <see cref="Csla.Core.IEditableBusinessObject"/>.
    /// <para>
    /// This collection is designed specifically
    /// to optimize downloading of data for the purpose
    /// of presenting that data for display to the user.
    /// </para>
    /// </remarks>
    [Serializable]
    public class TipoEquipamentoViewListInfo : ReadOnlyListBase<TipoEquipamentoViewListInfo, TipoEquipamentoViewChildInfo>, Csla.Core.IReportTotalRowCount {
        
        #region Business Properties and Methods

        private int _totalRowCount = default(int);

        /// <summary>
        /// Returns the total count of rows.
        /// </summary>
        public int TotalRowCount {
            get { return _totalRowCount; }
        }

        public TipoEquipamentoViewChildInfo FindBy(Guid id) {
            foreach (TipoEquipamentoViewChildInfo item in this) {
                if (item.Id.Equals(id)) {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Loads a <see cref="TipoEquipamentoViewListInfo"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="TipoEquipamentoViewListInfo"/> collection.</returns>
        public static TipoEquipamentoViewListInfo Get(ISearchBase searchObject) {
            return Get(searchObject.GetFilter(), string.Empty);
        }

        /// <summary>
        /// Factory method. Loads a <see cref="TipoEquipamentoViewListInfo"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="TipoEquipamentoViewListInfo"/> collection.</returns>
        public static TipoEquipamentoViewListInfo Get(ISearchBase searchObject, string sortOrder) {
            return Get(searchObject.GetFilter(), sortOrder);
        }

        /// <summary>
        /// Factory method. Loads a <see cref="TipoEquipamentoViewListInfo"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="TipoEquipamentoViewListInfo"/> collection.</returns>
        public static TipoEquipamentoViewListInfo Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd) {
            return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
        }

        /// <summary>
        /// Returns a Csla.SortedBindingList.
        /// </summary>
        public Csla.SortedBindingList<TipoEquipamentoViewChildInfo> GetSortedList() {
            return new SortedBindingList<TipoEquipamentoViewChildInfo>(this);
        }

        /// <summary>
        /// Factory method. Returns the current ApplicationDb.TipoEquipamentoView record count.
        /// </summary>
        /// <returns>A Int32 value - the current TipoEquipamentoView record count.</returns>
        public static int GetCount(ISearchBase searchObject) {
            return GetCount(searchObject.GetFilter());
        }

        public static Guid GetId(ISearchBase searchObject) {
            return GetId(searchObject.GetFilter());
        }

        public static TipoEquipamentoViewListInfo GetById(Guid id) {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static TipoEquipamentoViewListInfo GetByNome(string nome) {
            return Get(FilterParser.Format("Nome like '%{0}%'", nome));
        }

        public static TipoEquipamentoViewListInfo GetByNomeAtivo(string nome) {
            return Get(FilterParser.Format("Nome like '%{0}%' AND Ativo=1", nome));
        }

        private TipoEquipamentoViewListInfo() { }

        /// <summary>
        /// Factory method. Loads a <see cref="TipoEquipamentoViewListInfo"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="TipoEquipamentoViewListInfo"/> collection.</returns>
        private static TipoEquipamentoViewListInfo Get(string filter) {
            return Get(filter, string.Empty);

        }

        /// <summary>
        /// Factory method. Returns the current ApplicationDb.TipoEquipamentoView record count.
        /// </summary>
        /// <returns>A Int32 value - the current TipoEquipamentoView record count.</returns>
        private static int GetCount(string filter) {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        private static Guid GetId(string filter) {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        /// <summary>
        /// Factory method. Loads a <see cref="TipoEquipamentoViewListInfo"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="TipoEquipamentoViewListInfo"/> collection.</returns>
        private static TipoEquipamentoViewListInfo Get(string filter, string sortOrder) {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Factory method. Loads a <see cref="TipoEquipamentoViewListInfo"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="TipoEquipamentoViewListInfo"/> collection.</returns>
        private static TipoEquipamentoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd) {
            return DataPortal.Fetch<TipoEquipamentoViewListInfo>(
                new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Loads a <see cref="TipoEquipamentoViewListInfo"/> collection from the database, based on given criteria.
        /// </summary>
        /// <param name="criteria">The fetch criteria.</param>
        private void DataPortal_Fetch(FilterCriteria criteria) {
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new SqlConnection(Database.SivppConnection)) {
                try {
                    cn.Open();
                } catch (Exception ex) {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria) {
            string cmdTextFilter = string.Empty;
            if (criteria.Filter != string.Empty) {
                cmdTextFilter = " WHERE " + criteria.Filter;
            }

            string cmdTextOrder = string.Empty;
            if (criteria.SortOrder != string.Empty) {
                cmdTextOrder = " ORDER BY " + criteria.SortOrder;
            }

            string cmdTextQuery = string.Empty;
            if (criteria.RowEnd > 0) {
                if (criteria.RowStart == 1) {
                    cmdTextQuery = string.Format(
                        "SELECT TOP {0} * FROM dbo.SIVPP_TiposEquipamento_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, cmdTextFilter, cmdTextOrder);
                } else {
                    cmdTextQuery = string.Format(
                        "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_TiposEquipamento_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        cmdTextOrder != string.Empty ? cmdTextOrder : " ORDER BY (SELECT NULL)", cmdTextFilter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else {
                cmdTextQuery = string.Format(
                    "SELECT * FROM dbo.SIVPP_TiposEquipamento_View WITH (NOLOCK) {0}{1}",
                    cmdTextFilter, cmdTextOrder);
            }

            using (var cm = cn.CreateCommand()) {

                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = cmdTextQuery;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader())) {
                    while (dr.Read()) {
                        Add(TipoEquipamentoViewChildInfo.Get(dr));
                    }
                }
            }

            if (criteria.RowEnd > 0) {
                if (criteria.RetrieveTotalRowCount) {
                    this._totalRowCount = GetCount(criteria.Filter);
                }
            }
            else {
                this._totalRowCount = this.Count;
            }
        }

        #endregion

        #region Criteria

        [Serializable]
        private class FilterCriteria {
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public string Filter = string.Empty;
            public string SortOrder = string.Empty;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount) {
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #endregion

        #region Command
        /// <summary>
        /// This is the command object executes the proper procedure
        /// to retrieve the total row count for the table.
        /// </summary>
        [Serializable]
        class GetCountCommand : CommandBase {
            private int _count;
            public int Count {
                get { return _count; }
            }

            private string _filter = string.Empty;

            public GetCountCommand(string filter) {
                this._filter = filter;
            }

            protected override void DataPortal_Execute() {
                using (SqlConnection cn = new SqlConnection(Database.SivppConnection)) {
                    try {
                        cn.Open();
                    } catch (Exception ex) {
                        throw new DatabaseConnectionException(cn, ex);
                    }
                    using (SqlCommand cm = cn.CreateCommand()) {
                        string cmdText = "SELECT count(*) FROM dbo.SIVPP_TiposEquipamento_View WITH (NOLOCK)";
                        if (this._filter != string.Empty) {
                            cmdText += " WHERE " + this._filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = cmdText;
                        object temp = cm.ExecuteScalar();
                        if (temp != null) {
                            this._count = (int)temp;
                        }
                    }
                }
            }
        }

        [Serializable]
        private class GetIdCommand : CommandBase {
            private Guid _id = Guid.Empty;
            public Guid Id {
                get { return _id; }
            }
            private string _filter;
            public GetIdCommand(string filter) {
                this._filter = filter;
            }
            protected override void DataPortal_Execute() {
                using (var cn = new SqlConnection(Database.SivppConnection)) {
                    try {
                        cn.Open();
                    } catch (Exception ex) {
                        throw new DatabaseConnectionException(cn, ex);
                    }
                    using (SqlCommand cm = cn.CreateCommand()) {
                        string cmdText = "SELECT Id FROM dbo.SIVPP_TiposEquipamento_View WITH (NOLOCK)";
                        if (_filter != string.Empty) {
                            cmdText += " WHERE " + _filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = cmdText;

                        object temp = cm.ExecuteScalar();
                        if (temp != null) {
                            this._id = (Guid)temp;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
