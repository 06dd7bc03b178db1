/*
 * Loads a read-only, optionally paged list of inspection report rows from the
 * dbo.RelatorioInspecoesRealizadasView view through the CSLA data portal. The public Get overloads
 * pack the filter, sort order and row window into a FilterCriteria and call DataPortal.Fetch,
 * which reaches DataPortal_Fetch. DataPortal_Fetch opens a connection and passes it to
 * ExecuteFetch, which builds the SELECT text, adds one child per row and records a total row
 * count. GetCount and GetId instead run small command objects that send a scalar query over the
 * same view with the same filter text. Filter and sort strings are appended as written to the SQL,
 * as WHERE and ORDER BY clauses.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Core;
using Csla.Data;

namespace SIVPP.Library.Relatorio.InspecoesRealizadas
{
    [Serializable]
    public class InspecoesRealizadasListInfo : ReadOnlyListBase<InspecoesRealizadasListInfo, InspecoesRealizadasChildInfo>, IReportTotalRowCount
    {
        #region Business Methods

        /// <summary>
        /// Scans the loaded children in order and returns the first with a matching Id; a missing
        /// Id throws ArgumentException rather than returning null.
        /// </summary>
        public InspecoesRealizadasChildInfo FindBy(Guid id)
        {
            foreach (InspecoesRealizadasChildInfo child in this)
            {
                if (child.Id.Equals(id))
                {
                    return child;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        [Serializable]
        private class FilterCriteria
        {
        	public int RowStart = 0;
        	public int RowEnd = 0;
        	public bool RetrieveTotalRowCount = false;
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

        /// <summary>
        /// Set by ExecuteFetch: with paging, the count of all matching rows across pages (or 0 if
        /// that count was not requested); without paging, the number of rows loaded.
        /// </summary>
        private int _totalRowCount;

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Get Methods

        public static InspecoesRealizadasListInfo GetById(Guid id)
        {
            return Get(string.Format("Id = '{0}'", id.ToString()));
        }

        public static InspecoesRealizadasListInfo Get(string filter) 
        {
            // A rowEnd of 0 turns paging off, so every matching row is loaded, with no ORDER BY
            // because the sort order is empty.
            return Get(filter, string.Empty, 0, 0);
        }

        public static InspecoesRealizadasListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // RetrieveTotalRowCount is always true here, so a paged fetch also runs the extra
            // count query.
            return DataPortal.Fetch<InspecoesRealizadasListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        public static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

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
            
            protected override void DataPortal_Execute()
            {
                // Opens its own connection inside the command, so a failed open is reported as
                // DatabaseConnectionException before any SQL runs.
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
                        string sql = @"SELECT count(*) FROM dbo.RelatorioInspecoesRealizadasView WITH (NOLOCK)";
                        if (_filter != string.Empty) { sql += " WHERE " + _filter; }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;
                        // count(*) always returns one row, so the cast to int runs whenever a
                        // result comes back; an empty filter counts the whole view.
                        object o = cm.ExecuteScalar();
                        if (o != null)
                            _count = (int)o;
                    }
                }
            }
        }

        [Serializable]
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
                    catch (Exception e)
                    {
                        throw new DatabaseConnectionException(cn, e);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sql = @"SELECT Id FROM dbo.RelatorioInspecoesRealizadasView WITH (NOLOCK)";
                        if (_filter != string.Empty) { sql += " WHERE " + _filter; }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;
                        // ExecuteScalar reads the first column of the first row, so when several
                        // rows match only one Id comes back, with no ORDER BY deciding which. When
                        // no row matches it returns null and Id stays Guid.Empty.
                        object o = cm.ExecuteScalar();
                        if (o != null)
                            _id = (Guid)o;
                    }
                }
            }
        }
        
        #endregion

        #region Data Access

        private InspecoesRealizadasListInfo()
        {}

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Events are muted and the list is unlocked so that Add can run during the load; both
            // flags are set back after the fetch, in reverse order.
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;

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

                ExecuteFetch(cn, criteria);
            }

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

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

			string sql = string.Empty;
        	// Example: RowStart 1 and RowEnd 20 take the first branch and produce SELECT TOP 20
        	// with the filter and sort order applied directly.
        	if (criteria.RowEnd > 0)
        	{
        		if (criteria.RowStart == 1)
        		{
        			sql = string.Format(@"SELECT TOP {0} * FROM dbo.RelatorioInspecoesRealizadasView WITH (NOLOCK) {1}{2}",
        			                    criteria.RowEnd, filter, sortOrder);
        		}
        		else
        		{
        			// Example: RowStart 21 and RowEnd 40 number the filtered rows with ROW_NUMBER
        			// in the sort order and keep rows 21 to 40; TOP uses RowEnd, which is never
        			// smaller than the window. ROW_NUMBER needs an ORDER BY, so a missing sort
        			// order is replaced by ORDER BY (SELECT NULL). A RowStart of 0 also lands here
        			// and starts from the first row.
        			sql = string.Format(@"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RelatorioInspecoesRealizadasView WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
        			                    sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
        		}
        	}
        	else
        	{
        		// With RowEnd of 0 or less, the whole filtered view is read in one query.
        		sql = string.Format(@"SELECT * FROM dbo.RelatorioInspecoesRealizadasView WITH (NOLOCK) {0}{1}", filter, sortOrder);
        	}

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = sql;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each child is built by InspecoesRealizadasChildInfo.Get from the
                        // reader's current row.
                        Add(InspecoesRealizadasChildInfo.Get(dr));
                    }
                }
            }
            
            // A paged load holds only one page, so the total comes from a separate GetCount call
            // with the same filter, which goes through the data portal on a new connection. An
            // unpaged load already holds every matching row, so its Count is the total.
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
    }
}
