/*
 * Loads a read-only list of rows from a list-value view, optionally filtered, sorted and paged.
 * Every Get overload funnels into Get(filter, sortOrder, rowStart, rowEnd), which sends a
 * FilterCriteria through the DataPortal. ExecuteFetch builds the SQL text from the criteria, adds
 * one child per row and sets TotalRowCount. GetCount and GetId run command objects through the
 * DataPortal against the same view, using the same filter text. The filter is placed into the SQL
 * as given, and the helpers at the end double single quotes in their values.
 */
using System;
using Csla;
using Csla.Data;
using OtimizaCsla;
using System.Data.SqlClient;using System.Data;


namespace SIVPP.Library.DocumentoInspecao
{
	[Serializable()]
	public class DocumentoInspecaoListValueViewListInfo : ReadOnlyListBase<DocumentoInspecaoListValueViewListInfo, DocumentoInspecaoListValueViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		
		
		/// <summary>
		/// Holds the number of matching rows in the view. For a paged fetch it comes from a
		/// separate count query; otherwise it is this list's own count.
		/// </summary>
		private int _totalRowCount = 0;
		private DocumentoInspecaoListValueViewListInfo()
		{ 
			/* Require use of factory methods */
		}
		public static DocumentoInspecaoListValueViewListInfo  Get(ISearchBase searchObject)
		{
			// These overloads turn the search object into a filter string via GetFilter.
			return Get(searchObject.GetFilter(), String.Empty);
		}
		
		public static DocumentoInspecaoListValueViewListInfo  Get(ISearchBase searchObject, string sortOrder)
		{
			return Get(searchObject.GetFilter(), sortOrder);
		}
		
		public static DocumentoInspecaoListValueViewListInfo  Get(ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
		{
			return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
		}
		
		public SortedBindingList<DocumentoInspecaoListValueViewChildInfo> GetSortedList()
		{
			// Wraps this list in a sorted view without copying its items.
			return new SortedBindingList<DocumentoInspecaoListValueViewChildInfo>(this);
		}
		
		public static int GetCount(ISearchBase searchObject)
		{
			return GetCount(searchObject.GetFilter());
		}
		
		public static Guid GetId(ISearchBase searchObject)
		{
			return GetId(searchObject.GetFilter());
		}
		
		public static DocumentoInspecaoListValueViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}
		
		public static int GetCount(string filter)
		{
			GetCountCommand cmd = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
			return cmd.Count;
		}
		
		public static Guid GetId(string filter)
		{
			GetIdCommand cmd = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
			return cmd.Id;
		}
		
		public static DocumentoInspecaoListValueViewListInfo Get(string filter, string sortOrder)
		{
			// RowStart and RowEnd of 0 mean no paging, so the whole result is returned.
			return Get(filter,sortOrder,0,0);
		}
		
		public static DocumentoInspecaoListValueViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			// The sort order goes through FilterParser.Parse first, and the total row count is
			// always requested.
			return DataPortal.Fetch<DocumentoInspecaoListValueViewListInfo  >(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}
		
		private void DataPortal_Fetch(FilterCriteria criteria)
		{this.RaiseListChangedEvents = false;
			IsReadOnly=false;
			using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
			{	try{
				cn.Open();
				}
				catch(Exception ex)
				{	
					throw new DatabaseConnectionException(cn,ex);
				}
				ExecuteFetch(cn, criteria);
			}
			IsReadOnly=true;
			this.RaiseListChangedEvents = true;
		}
		
		
		
		
		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string sqlWhere = string.Empty;
			// An empty filter or sort order leaves out the WHERE or ORDER BY clause.
			if (criteria.Filter != string.Empty)
			{
				sqlWhere = " WHERE " + criteria.Filter;
			}
			string orderBy = string.Empty;
			if (criteria.SortOrder != string.Empty)
			{
				orderBy = " ORDER BY " + criteria.SortOrder;
			}
			string commandText = string.Empty;
			// Paging applies only when RowEnd > 0. With RowStart 1, a plain TOP RowEnd suffices.
			// Otherwise ROW_NUMBER is used: RowStart 11 and RowEnd 20 give rows 11–20. ROW_NUMBER
			// needs an ORDER BY, so "(SELECT NULL)" stands in when no sort order is given; the
			// built orderBy text already starts with "ORDER BY", so it fits inside OVER().
			// RowStart 0 behaves like 1, because Row starts at 1.
			if (criteria.RowEnd > 0)
			{
				if (criteria.RowStart == 1)
				{
					commandText = string.Format(
						"SELECT TOP {0} * FROM dbo.SIVPP_DocumentosInspecoesListValue_View WITH (NOLOCK) {1}{2}", 
						criteria.RowEnd, sqlWhere, orderBy);
				}
				else
				{
					commandText = string.Format(
						"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_DocumentosInspecoesListValue_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", 
						orderBy != string.Empty ? orderBy : " ORDER BY (SELECT NULL)",sqlWhere,criteria.RowStart, criteria.RowEnd);
				}
			}
			else
			{
				commandText = string.Format(
					"SELECT * FROM dbo.SIVPP_DocumentosInspecoesListValue_View WITH (NOLOCK) {0}{1}",
					sqlWhere, orderBy);
			}
			using(SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = commandText;
                
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						Add(DocumentoInspecaoListValueViewChildInfo.Get(dr));
					}
				}
			}
			// For paged results, a second DataPortal round trip with the same filter counts all
			// matches.
			if (criteria.RowEnd>0)
			{
				if (criteria.RetrieveTotalRowCount)
				{
					_totalRowCount=GetCount(criteria.Filter);
				}
			}
			else
			{
				_totalRowCount=this.Count;
			}
		}
		
		[Serializable()]
		private class GetCountCommand : CommandBase
		{
			private string _filter = string.Empty;
			private int _count;
			public int Count { get { return _count; } }
			public GetCountCommand(string filter)
			{
				_filter = filter;
			}
			protected override void DataPortal_Execute()
			{
				using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
				{
                	try{
                    cn.Open();
                    }
        			catch(Exception ex)
			        {	
				        throw new DatabaseConnectionException(cn,ex);
			        }
					using (SqlCommand cm = cn.CreateCommand())
					{
						string commandText = "SELECT count(*) FROM dbo.SIVPP_DocumentosInspecoesListValue_View WITH (NOLOCK)";
						if (_filter != string.Empty)
						{
							commandText += " WHERE " +_filter;
						}
						cm.CommandType = CommandType.Text;
						cm.CommandText = commandText;
						object returnValue = cm.ExecuteScalar();
						if (returnValue != null)
						{
							// count(*) returns an int in SQL Server, so the direct cast holds.
							// With no value returned, the count stays 0.
							_count = (int)returnValue;
						}
					}
				}
			}
		}
		
		[Serializable()]
		private class GetIdCommand : CommandBase
		{
			private string _filter;
			public Guid Id { get { return _id; } }
			private Guid _id = Guid.Empty;
			public GetIdCommand(string filter)
			{
				_filter = filter;
			}
			protected override void DataPortal_Execute()
			{
				using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
				{
                	try{
                    cn.Open();
                    }
        			catch(Exception ex)
			        {	
				        throw new DatabaseConnectionException(cn,ex);
			        }
					using (SqlCommand cm = cn.CreateCommand())
					{
						string commandText = "SELECT Id FROM dbo.SIVPP_DocumentosInspecoesListValue_View WITH (NOLOCK)";
						if (_filter != string.Empty)
						{
							commandText += " WHERE " + _filter;
						}
						cm.CommandType = CommandType.Text;
						cm.CommandText = commandText;
						// ExecuteScalar returns the first column of the first row, so several
						// matches yield whichever Id comes first in the result. No match leaves
						// Guid.Empty.
						object returnValue = cm.ExecuteScalar();
						if (returnValue != null)
						{
							_id = (Guid)returnValue;
						}
					}
				}
			}
		}
		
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
		public DocumentoInspecaoListValueViewChildInfo  FindBy(Guid id)
		{
			// Performs a linear scan, and a missing id throws ArgumentException instead of
			// returning null.
			foreach (DocumentoInspecaoListValueViewChildInfo item in this)
			{
				if (item.Id.Equals(id))
				{
					return item;
				}
			}
			throw new ArgumentException("Elemento não encontrado na lista");
		}
		
		public int TotalRowCount
		{
			get
			{
				return _totalRowCount;
			}
		}
		
		
		public static DocumentoInspecaoListValueViewListInfo GetById(Guid id)
		{
			return
				DocumentoInspecaoListValueViewListInfo.Get(FilterParser.Format("Id = '{0}'", id.ToString()));
		}
		public static DocumentoInspecaoListValueViewListInfo GetDocumentoInspecaoByNome(string nome)
		{
			return
				DocumentoInspecaoListValueViewListInfo.Get(string.Format("Nome like '{0}%'", (nome ?? string.Empty).Replace("'", "''")));
		}
		public static DocumentoInspecaoListValueViewListInfo GetDocumentoInspecaoByTipoServico(string tipoServico)
		{
			return
				DocumentoInspecaoListValueViewListInfo.Get(string.Format("TipoServico = '{0}'", (tipoServico ?? string.Empty).Replace("'", "''")), "Ordenacao");
		}
	}
}
