/*
 * Loads rows of the SIVPP_RegistroExclusaoArquivoDeVideo_View database view into a read-only CSLA
 * list, with optional sorting, paging and a total row count. The three Get overloads end in one
 * DataPortal.Fetch call with a FilterCriteria. CSLA routes that call to DataPortal_Fetch, which
 * opens a connection and passes it to ExecuteFetch to build and run the SELECT. Counting and Id
 * lookups run as separate CSLA commands, each with its own connection. The TryGet family wraps
 * these calls and reports failures through a Mensagem instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Core;
using Csla.Data;
using TalberiaCsla;
using TalberiaCoreSF;
using Talberia;

namespace SIVPP.Library.RegistrosExclusaoArquivoDeVideo
{
    [Serializable()]
    public class RegistroExclusaoArquivosDeVideoViewListInfo : ReadOnlyListBase<RegistroExclusaoArquivosDeVideoViewListInfo, RegistroExclusaoArquivosDeVideoViewChildInfo>, IReportTotalRowCount
    {
        #region Propriedades

        /// <summary>
        /// Total number of matching rows, not just the rows loaded. A paged fetch gets it from a
        /// separate count query; otherwise it equals the number of items read.
        /// </summary>
        private int _totalRowCount = 0;

        #endregion

        #region Construtores

        private RegistroExclusaoArquivosDeVideoViewListInfo() { /* Require use of factory methods */ }

        #endregion

        #region Métodos Estáticos

        /// <summary>
        /// An empty sort order and zero row bounds give an unpaged query in whatever order the view
        /// returns.
        /// </summary>
        public static RegistroExclusaoArquivosDeVideoViewListInfo Get(string filter)
        {
            return Get(filter, System.String.Empty);
        }

        public static RegistroExclusaoArquivosDeVideoViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        public static RegistroExclusaoArquivosDeVideoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Only the sort order goes through FilterParser.Parse here; the filter is inserted
            // after WHERE as given. RetrieveTotalRowCount is always true, so every paged fetch
            // also runs a count query.
            return DataPortal.Fetch<RegistroExclusaoArquivosDeVideoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static RegistroExclusaoArquivosDeVideoViewListInfo GetById(Guid id)
        {
            // Returns a list rather than a single item. The list is empty when no row has that Id.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static Guid GetId(string filter)
        {
            // ExecuteScalar returns the first column of the first row. With several matches, the
            // Id comes from whichever row the database returns first; with none, the result is
            // Guid.Empty.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Checks whether the current CSLA user has the role named for getting this list. The fetch
        /// methods shown here do not call it.
        /// </summary>
        public static bool CanGetObject()
        {
           return Csla.ApplicationContext.User.IsInRole("RegistroExclusaoArquivosDeVideoViewListInfoGet");
        }

        #endregion

        #region Métodos Instanciados

        public SortedBindingList<RegistroExclusaoArquivosDeVideoViewChildInfo> GetSortedList()
        {
            // The sorted view wraps this list, so sorting the view does not reorder the list
            // itself.
            return new SortedBindingList<RegistroExclusaoArquivosDeVideoViewChildInfo>(this);
        }
        #endregion

        #region Métodos de Acesso a Base de Dados

    	private void DataPortal_Fetch(FilterCriteria criteria)
    	{
            // Change events are muted and the read-only flag is lifted only while rows are being
            // added. Both are restored after the connection closes.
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
    				// An open failure is rethrown as DatabaseConnectionException, which receives
    				// the connection and the original exception.
    				throw new DatabaseConnectionException(cn, ex);
    			}
                ExecuteFetch(cn, criteria);
    		}
    		IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = System.String.Empty;
            if (criteria.Filter != System.String.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }
            string sortOrder = System.String.Empty;
            if (criteria.SortOrder != System.String.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }
            string commandText = System.String.Empty;
            // A RowEnd above zero turns on paging. Rows are numbered from 1, and both bounds are
            // inclusive.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    // Starting at row 1 needs no numbering, because TOP RowEnd already returns
                    // rows 1 through RowEnd.
                    commandText = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_RegistroExclusaoArquivoDeVideo_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    // Other pages number the rows with ROW_NUMBER over the sort order. When there
                    // is no sort, it falls back to ORDER BY (SELECT NULL), because ROW_NUMBER
                    // requires an ORDER BY. For RowStart 21 and RowEnd 30 it keeps rows 21 to 30;
                    // the outer TOP 30 never cuts further, since at most ten rows qualify.
                    commandText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_RegistroExclusaoArquivoDeVideo_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != System.String.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                commandText = string.Format("SELECT * FROM dbo.SIVPP_RegistroExclusaoArquivoDeVideo_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = commandText;
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row is turned into an item by the child type's Get factory, reading
                        // from the same SafeDataReader.
                        this.Add(RegistroExclusaoArquivosDeVideoViewChildInfo.Get(dr));
                    }
                }
            }
            // A paged result holds only one page, so the total comes from GetCount over the same
            // filter. An unpaged result is complete, so its Count is the total.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = RegistroExclusaoArquivosDeVideoViewListInfo.GetCount(criteria.Filter);
                }
            }
            else
            {
                _totalRowCount = this.Count;
            }
        }
        #endregion

        #region Métodos de Acesso

        public RegistroExclusaoArquivosDeVideoViewChildInfo FindBy(Guid id)
        {
            foreach (RegistroExclusaoArquivosDeVideoViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }
            // Throws ArgumentException when no item has the Id. If several items share it, the
            // first one found is returned.
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region Propriedades

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Controle de Serialização
        /// <summary>
        /// Runs SELECT count(*) on the view, with the filter when one is given, on the data portal
        /// side and exposes the number through Count.
        /// </summary>
        [Serializable()]
    	private class GetCountCommand : CommandBase
    	{
            #region Propriedades

            private int _count;
            public int Count
    		{
    			get { return _count; }
    		}

            private string _filter = string.Empty;

            #endregion

            #region Construtores

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            #endregion

            #region Métodos Instanciados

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
                        string commandText = "SELECT count(*) FROM dbo.SIVPP_RegistroExclusaoArquivoDeVideo_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandText = commandText + " WHERE " + _filter;
                        }
    					cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;
                        object _countObject = cm.ExecuteScalar();
    					if (_countObject != null)
    					{
                            // count(*) yields an int, so the unboxing cast matches. The null check
                            // leaves Count at 0 if no value comes back.
                            _count = (int) _countObject;
    					}
    				}
    			}
    		}
            #endregion
        } 

    	[Serializable()]
    	private class GetIdCommand : CommandBase
    	{
            #region Propriedades

            private Guid _id = Guid.Empty;
    		public Guid Id
    		{
    			get { return _id; }
    		}

            private string _filter;

            #endregion

            #region Construtores

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            #endregion

            #region Métodos Instanciados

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
                        // Reads the Id column of the first row the filter matches. An empty filter
                        // reads from the whole view.
                        string commandText = "SELECT Id FROM dbo.SIVPP_RegistroExclusaoArquivoDeVideo_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandText = commandText + " WHERE " + _filter;
                        }
    					cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;
                        object _idObject = cm.ExecuteScalar();
    					if (_idObject != null)
    					{
    						_id = (Guid) _idObject;
    					}
    				}
    			}
    		}
            #endregion
        }

        /// <summary>
        /// Serializable so the data portal can carry the fetch arguments through to
        /// DataPortal_Fetch.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
    	{
            #region Propriedades

            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
    		public int RowStart;
    		public int RowEnd;
    		public bool RetrieveTotalRowCount;

            #endregion

            #region Construtores

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
    		{
                Filter = filter;
                SortOrder = sortOrder;
    			RowStart = rowStart;
    			RowEnd = rowEnd;
    			RetrieveTotalRowCount = retrieveTotalRowCount;
    		}

            #endregion
        }

        #endregion Serialização

    	#region Métodos Estáticos

    	/// <summary>
    	/// Returns a Mensagem that ExceptionHandlerBlock.CatchGetBlock fills in when Get throws. On
    	/// failure businessObject stays null, so callers check both.
    	/// </summary>
    	public static Mensagem TryGet(string filter, out RegistroExclusaoArquivosDeVideoViewListInfo businessObject)
    	{
            Mensagem message = new Mensagem();
    		businessObject = null;
    		try
    		{
    			businessObject = RegistroExclusaoArquivosDeVideoViewListInfo.Get(filter);
    		}
    		catch (Exception e)
    		{
    			ExceptionHandlerBlock.CatchGetBlock(e, ref message);
    		}
    		return message;
    	}

    	public static Mensagem TryGet(string filter, string sortOrder, out RegistroExclusaoArquivosDeVideoViewListInfo businessObject)
    	{
            Mensagem message = new Mensagem();
    		businessObject = null;
    		try
    		{
                businessObject = RegistroExclusaoArquivosDeVideoViewListInfo.Get(filter, sortOrder);
    		}
    		catch (Exception e)
    		{
    			ExceptionHandlerBlock.CatchGetBlock(e, ref message);
    		}
    		return message;
    	}

    	public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out RegistroExclusaoArquivosDeVideoViewListInfo businessObject)
    	{
            Mensagem message = new Mensagem();
    		businessObject = null;
    		try
    		{
                businessObject = RegistroExclusaoArquivosDeVideoViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
    		}
    		catch (Exception e)
    		{
    			ExceptionHandlerBlock.CatchGetBlock(e, ref message);
    		}
    		return message;
    	}

        public static Mensagem TryGetById(System.Guid id, out RegistroExclusaoArquivosDeVideoViewListInfo businessObject)
        {
            Mensagem message = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = RegistroExclusaoArquivosDeVideoViewListInfo.GetById(id);
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref message);
            }
            return message;
    	}

    	public static Mensagem TryGetUltimoRegistro(System.Guid empresaId, out RegistroExclusaoArquivosDeVideoViewListInfo businessObject)
    	{
            Mensagem message = new Mensagem();
    		businessObject = null;
    		try
    		{
                // Gets the newest record for the company among rows with
                // ExcluirSomenteVideosCopiados = 0, sorted by RegistroDataHora descending.
                // RowStart and RowEnd of 1 take the TOP 1 path, and because paging is on, a count
                // query runs as well.
                businessObject = RegistroExclusaoArquivosDeVideoViewListInfo.Get(string.Format("EmpresaId = '{0}' AND ExcluirSomenteVideosCopiados = 0", empresaId), "RegistroDataHora desc", 1, 1);
    		}
    		catch (Exception e)
    		{
    			ExceptionHandlerBlock.CatchGetBlock(e, ref message);
    		}
            return message;
    	}

    	public static Mensagem TryGetCount(string filter, out int count)
    	{
            Mensagem message = new Mensagem();
            // Count stays 0 when the query fails, the same value an empty result gives; the
            // returned Mensagem tells the two cases apart.
            count = 0;
            try
    		{
                count = RegistroExclusaoArquivosDeVideoViewListInfo.GetCount(filter);
    		}
            catch (Exception e)
    		{
                ExceptionHandlerBlock.CatchGetBlock(e, ref message);
    		}
            return message;
    	}

        #endregion
    }
}
