/*
 * Collects optional criteria for the pending-send view rows of a company, a Guid plus strings for
 * the failure code and a failure-date range, and turns them into a SQL WHERE fragment using the
 * same rules as InspecaoPendenteCancelamentoPorEmpresaPesquisa. GetFilter builds the clauses,
 * trims the last joiner and caches the text that Filter returns. Filter is empty until GetFilter
 * runs. The columns it uses are ones that InspecaoPendenteEnvioPorEmpresaViewChildInfo reads.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using Csla;
using Csla.Data;

using TalberiaCsla;

namespace SIVPP.Library.InspecoesFotosPendentesPorEmpresa
{
	[Serializable()]
	public class InspecaoPendenteEnvioPorEmpresaPesquisa : Csla.Core.BusinessBase, ISearchBase
	{

		#region Propriedades put/get

		private string _filter = string.Empty;

		public string Filter
		{
		  get { return _filter; }
		} 
		
		private Guid _empresaId = Guid.Empty;
		
		public Guid EmpresaId
		{
		  get { return _empresaId; }
		  set
		  {
			if (!_empresaId.Equals(value))
			{
			  _empresaId = value;
			  PropertyHasChanged("EmpresaId");
			}
		  }
		} 
		
		private string _codigoFalha = string.Empty;
		
		public string CodigoFalha 
		{
		  get { return _codigoFalha; }
		  set 
		  {
			// Null becomes an empty string, so GetFilter's emptiness check skips this criterion.
			if (value == null) value = string.Empty;
			if (!_codigoFalha.Equals(value))
			{
			  _codigoFalha = value;
			  PropertyHasChanged("CodigoFalha");
			}
		  }
		} 
		
		private string _dataFalhaDe = string.Empty;
		
		public string DataFalhaDe 
		{
		  get { return _dataFalhaDe; }
		  set 
		  {
			if (value == null) value = string.Empty;
			if (!_dataFalhaDe.Equals(value))
			{
			  _dataFalhaDe = value;
			  PropertyHasChanged("DataFalhaDe");
			}
		  }
		} 
		
		private string _dataFalhaAte = string.Empty;
		
		public string DataFalhaAte 
		{
		  get { return _dataFalhaAte; }
		  set 
		  {
			if (value == null) value = string.Empty;
			if (!_dataFalhaAte.Equals(value))
			{
			  _dataFalhaAte = value;
			  PropertyHasChanged("DataFalhaAte");
			}
		  }
		} 
		
		private string _genericFilter = string.Empty;
		
		public string GenericFilter 
		{
		  get { return _genericFilter; }
		  set 
		  {
			if (value == null) value = string.Empty;
			if (!_genericFilter.Equals(value))
			{
			  _genericFilter = value;
			  PropertyHasChanged("GenericFilter");
			}
		  }
		} 
		#endregion

		private InspecaoPendenteEnvioPorEmpresaPesquisa()
		{
			/* require use of factory method */
		}

		#region Factory Methods

		public static InspecaoPendenteEnvioPorEmpresaPesquisa New()
		{
			return new InspecaoPendenteEnvioPorEmpresaPesquisa();
		}

		#endregion

		public string GetFilter()
		{
			CultureInfo enUS = new CultureInfo("en-US");
		 
			StringBuilder filterBuilder = new StringBuilder();

			if (_empresaId != Guid.Empty)
				filterBuilder.Append(string.Format("EmpresaId = '{0}' AND ", _empresaId));

			
			if (!string.IsNullOrEmpty(_codigoFalha))
				filterBuilder.Append(string.Format("CodigoFalha LIKE '{0}' AND ", FilterParser.Parse(_codigoFalha)));

			if (!string.IsNullOrEmpty(_dataFalhaDe))
			{
				DateTime dataFalhaDe = DateTime.MinValue;
				// An unparseable date leaves DateTime.MinValue, so no lower bound is added.
				// Parsing uses the current culture.
				DateTime.TryParse(_dataFalhaDe, out dataFalhaDe);
				if (dataFalhaDe != DateTime.MinValue)
					filterBuilder.Append(string.Format("DataFalha >= '{0}' AND ", dataFalhaDe.ToString("s")));
			}
			
			if (!string.IsNullOrEmpty(_dataFalhaAte))
			{
				DateTime dataFalhaAte = DateTime.MinValue;
				// The end date is moved to one millisecond before the next day, so a date-only
				// input covers its whole day. A failed parse leaves MinValue, and no upper bound
				// is added.
				if (DateTime.TryParse(_dataFalhaAte, out dataFalhaAte))
					dataFalhaAte = dataFalhaAte.AddDays(1).AddMilliseconds(-1);

				if (dataFalhaAte != DateTime.MinValue)
					filterBuilder.Append(string.Format("DataFalha <= '{0}' AND ", dataFalhaAte.ToString("s")));
			}
			

			// The generic text is matched only against CodigoFalha. The trailing-OR trim below
			// turns "(CodigoFalha LIKE 'x' OR )" into "(CodigoFalha LIKE 'x')".
			if (_genericFilter != string.Empty)
			{
				string genericFilter = FilterParser.Parse(_genericFilter);
				
				filterBuilder.Append("(");

				filterBuilder.Append(string.Format("CodigoFalha LIKE '{0}' OR ", genericFilter));

				filterBuilder.Append(")");
			}

			string filter = filterBuilder.ToString();

			// Removes the final " AND " left by the last plain clause. When the generic group
			// comes last, the string ends with ")" and the ANDs before it stay as joiners.
			if (filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " AND ")
				filter = filter.Remove(filter.Length - 5, 5);

			if (filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " OR )")
				filter = filter.Remove(filter.Length - 5, 4);

			_filter = filter;

			return _filter;
		}

	}
}
