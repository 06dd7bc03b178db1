/*
 * Loads read-only lists of rows from the SIVPP_NaoConformidades_View view, selected by SQL filter
 * text and an optional sort order. The public Get overloads take the filter from an ISearchBase,
 * and the GetBy* methods build one with FilterParser.Format. Both paths funnel into the private
 * four-argument Get, which packs everything into FilterCriteria and calls DataPortal.Fetch, which
 * reaches DataPortal_Fetch and then ExecuteFetch. ExecuteFetch composes the SELECT text, adds one
 * NaoConformidadeViewChildInfo per row and sets TotalRowCount. GetCountCommand and GetIdCommand
 * are separate DataPortal commands that open their own connections for count and single-Id
 * queries.
 */
using System;
using System.Linq;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;
using Otimiza;

namespace SIVPP.Library.NaoConformidade
{
	/// <summary>
	/// SIVPP_NaoConformidades_View (read only list).<br/>
	/// This is a generated base class of <see cref="NaoConformidadeViewListInfo"/> business object.
	/// </summary>
    /// This class is a root collection.
	[Serializable]
	public class NaoConformidadeViewListInfo : ReadOnlyListBase<NaoConformidadeViewListInfo, NaoConformidadeViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		#region Business Methods

        /// <summary>
        /// Reported through IReportTotalRowCount; ExecuteFetch sets it either from a separate count
        /// query or from the number of rows loaded.
        /// </summary>
        private int _totalRowCount = 0;

		/// <summary>
		/// Factory method. Loads a <see cref="NaoConformidadeViewListInfo"/> collection.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="NaoConformidadeViewListInfo"/> collection.</returns>
		public static NaoConformidadeViewListInfo Get(OtimizaCsla.ISearchBase searchObject)
		{
			// Goes through the two-argument private Get, which passes rowStart and rowEnd of 0, so
			// this fetch is never paged.
			return Get(searchObject.GetFilter(),String.Empty);
		}

		public static NaoConformidadeViewListInfo Get(OtimizaCsla.ISearchBase searchObject, string sortOrder)
		{
			return Get(searchObject.GetFilter(),sortOrder);
		}

		/// <summary>
		/// rowStart and rowEnd are 1-based and inclusive: rowStart 11 and rowEnd 20 ask for the
		/// eleventh through twentieth rows in sort order.
		/// </summary>
		public static NaoConformidadeViewListInfo Get(OtimizaCsla.ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
		{
			return Get(searchObject.GetFilter(), sortOrder,rowStart,rowEnd);
		}

        public SortedBindingList<NaoConformidadeViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<NaoConformidadeViewChildInfo>(this);
        }

		public static Int32 GetCount(OtimizaCsla.ISearchBase searchObject)
		{
			return GetCount(searchObject.GetFilter());
		}

		public static Guid GetId(OtimizaCsla.ISearchBase searchObject)
		{
			return GetId(searchObject.GetFilter());
		}

		#endregion

		#region Factory Methods

		private NaoConformidadeViewListInfo()
		{ /* require use of factory methods */ }

        private static NaoConformidadeViewListInfo Get(string filter)
		{
			return Get(filter,String.Empty);
		}

		private static Int32 GetCount(string filter)
		{
			// DataPortal.Execute returns the executed command, and Count is read from that
			// returned instance.
			return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
		}

        private static Guid GetId(string filter)
		{
			// The result is Guid.Empty when no row matches; when several rows match, only the
			// first one returned is used.
			return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
		}

		private static NaoConformidadeViewListInfo Get(string filter, string sortOrder)
		{
			return Get(filter, sortOrder,0,0);
		}

		private static NaoConformidadeViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			// retrieveTotalRowCount is always passed as true, so every paged fetch also runs the
			// count query.
			FilterCriteria criteria = new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true);
			return DataPortal.Fetch<NaoConformidadeViewListInfo>(criteria);
		}


		#endregion

		#region Data Access

		/// <summary>
		/// Load a NaoConformidadeViewListInfo collection from its corresponding datasource.
		/// </summary>
		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Add is refused while the list is read only, so the flag is lifted for the load and
			// set again afterwards; list-changed events are held off so binding does not react to
			// each row.
			RaiseListChangedEvents = false;
            IsReadOnly = false;
			using (SqlConnection connection = new SqlConnection(Database.SivppConnection))
			{
				try
				{
					connection.Open();
				}
				catch (Exception ex)
				{
					throw new Csla.DatabaseConnectionException(connection, ex);
				}
				ExecuteFetch(connection, criteria);
			}
            IsReadOnly = true;
			RaiseListChangedEvents = true;
		}

		/// <summary>
		/// Execute the Fetch command.
		/// </summary>
		/// <param name="cn">Connection to use.</param>
		/// <param name="criteria">Criteria to use.</param>
		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string filter = String.Empty;
			// An empty filter produces no WHERE clause, so every row in the view is selected.
			if (criteria.Filter != String.Empty)
				filter = " WHERE " + criteria.Filter;

			string orderBy = String.Empty;
            if (criteria.SortOrder != String.Empty)
                orderBy = " ORDER BY " + criteria.SortOrder;

			string selectStr = String.Empty;
			// RowEnd 0 (the default) selects all matching rows. RowStart 1 with RowEnd 20 becomes
			// SELECT TOP 20 with the ORDER BY applied directly. RowStart 21 with RowEnd 40 numbers
			// the rows with ROW_NUMBER over the sort order and keeps Row 21 to 40. ROW_NUMBER
			// requires an ORDER BY, so ORDER BY (SELECT NULL) is used when no sort order is given.
			// A RowStart of 0 also takes the ROW_NUMBER branch and returns rows 1 through RowEnd.
			if(criteria.RowEnd > 0)
			{
				if(criteria.RowStart == 1)
				{
					//se o intervalo começar no primeiro regitrsto, organiza apenas no select
					selectStr = String.Format(
						"SELECT TOP {0} * FROM dbo.SIVPP_NaoConformidades_View WITH (NOLOCK) {1}{2}",
						criteria.RowEnd, filter, orderBy);
				}
				else
				{
					//se intervalo nao começar no primeiro, foarça organizar na query
					selectStr = String.Format(
						"SELECT TOP {3} * FROM (" +
						"SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_NaoConformidades_View WITH (NOLOCK) {1}) as Result " +
						"WHERE Row >= {2} AND Row <= {3}", 
						orderBy != String.Empty ? orderBy : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
				}
			}
			else
			{
				selectStr = string.Format(
					"SELECT * FROM dbo.SIVPP_NaoConformidades_View WITH (NOLOCK) {0}{1}",
					filter, orderBy);
			}
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = selectStr;
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
          				// The child reads the columns by name from the current row; a missing or
          				// mistyped column surfaces as a DataReaderException.
          				Add(NaoConformidadeViewChildInfo.Get(dr));
					}
				}
			}
			//retrieve the total row count for pagination
			if(criteria.RowEnd > 0)
			{
				if (criteria.RetrieveTotalRowCount == true)
				{
					// GetCount runs a COUNT query with the same filter through the DataPortal on
					// its own connection, so in a paged fetch TotalRowCount can be larger than
					// Count.
					_totalRowCount = GetCount(criteria.Filter);
				}
			}
			else
			{
				// In an unpaged fetch every matching row is already loaded, so the total is simply
				// the number of items.
				_totalRowCount = this.Count;
			}
		} 

        /// <summary>
        /// Linear search by Id; an Id that is not in the list raises ArgumentException instead of
        /// returning null.
        /// </summary>
        public NaoConformidadeViewChildInfo FindBy(Guid id)
        {
			foreach (NaoConformidadeViewChildInfo item in this)
			{
				if(item.Id.Equals(id))
				{
					return item;
				}
			}
			throw new ArgumentException("Elemento não encontrado na lista");
        }

        #region Commands

        /// <summary>
        /// Marked serializable so the DataPortal can carry the criteria to wherever
        /// DataPortal_Fetch runs.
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

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            /// <summary>
            /// Gets the count.
            /// </summary>
            /// <value>The count.</value>
            public int Count
            {
                get { return _count; }
            }

            private string _filter = String.Empty;
            /// <summary>
            /// Recebe um filtro de SQL para ser inserido na clausula WHERE
            /// </summary>
            /// <param name="filter"></param>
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
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string selectStr = "SELECT count(*) FROM dbo.SIVPP_NaoConformidades_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            selectStr += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = selectStr;
                        Object obj = cm.ExecuteScalar();
                        if (obj != null)
                        {
                            // COUNT(*) returns a SQL int, which arrives as a boxed Int32, so this
                            // unboxing cast matches the type.
                            _count = (int)obj;
                        }                       
                    }
                }
            }
        }

        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private Guid _id = Guid.Empty;
            public Guid Id
            {
                get { return _id; }
            }

            private string _filter;

            /// <summary>
            /// Recebe um filtro de SQL para ser inserido na clausula WHERE
            /// </summary>
            /// <param name="filter"></param>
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
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string selectStr = "SELECT Id FROM dbo.SIVPP_NaoConformidades_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            selectStr += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = selectStr;
                        Object obj = cm.ExecuteScalar();
                        if (obj != null)
                        {
                            // ExecuteScalar takes the Id column of the first row returned; with no
                            // rows the field keeps Guid.Empty.
                            _id = (Guid)obj;
                        }
                    }
                }
            }
        }

        #endregion

		/// <summary>
		/// Número total de registros da consulta (pode ser mais que o retornado)
		/// </summary>
		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}	
		
		#endregion

		#region Factory Methods Especiais

		/// <summary>
		/// Factory method. Loads a <see cref="NaoConformidadeViewListInfo"/> collection.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="NaoConformidadeViewListInfo"/> collection.</returns>
		public static NaoConformidadeViewListInfo GetById(Guid id)
		{
            // This and the other GetBy* methods use the one-argument Get, so they are unpaged and
            // unsorted unless a sort order is passed or the filter text carries its own ORDER BY.
            return Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
		}
        public static NaoConformidadeViewListInfo GetByItem(string item)
        {
            return Get(OtimizaCsla.FilterParser.Format("Item like '{0}%'", item));
        }
        public static NaoConformidadeViewListInfo GetByItemIdentity(string item)
        {
            return Get(OtimizaCsla.FilterParser.Format("Item = '{0}'", item));
        }
        public static NaoConformidadeViewListInfo GetByItemDescricao(string descricao)
        {
            // The ORDER BY here is part of the filter text, so in the fetch query it lands right
            // after the WHERE conditions.
            return Get(OtimizaCsla.FilterParser.Format("Descricao LIKE '%{0}%' or Item like '%{0}%' ORDER BY Ordenacao ASC ", descricao));
        }
        public static NaoConformidadeViewListInfo GetByDescricao(string descricao)
        {
            // Item and Descricao are both matched as substrings, and the rows are sorted by
            // Ordenacao through the sortOrder argument.
            return Get(OtimizaCsla.FilterParser.Format("Item like '%{0}%' or Descricao LIKE '%{0}%'", descricao), "Ordenacao");
        }
        public static NaoConformidadeViewListInfo GetByNorma(string norma)
        {
            return Get(OtimizaCsla.FilterParser.Format("Norma like '%{0}%'", norma));
        }
        public static NaoConformidadeViewListInfo GetByNormaDescricao(string norma, string filtro)
        {
            // The parentheses keep the OR between Item and Descricao inside the Norma and Ativo
            // conditions; without them a Descricao match would return rows from any norma, whether
            // active or not.
            return Get(OtimizaCsla.FilterParser.Format(@"Norma = '{0}' AND Ativo=1 AND (Item like '%{1}%' or Descricao LIKE '%{1}%')", norma, filtro), " Ordenacao ");
        }

		#endregion
	}
}
