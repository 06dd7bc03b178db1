/*
 * Collects optional search criteria for the pending-cancellation view rows of a company, as a Guid
 * and free-text strings, and turns them into a SQL WHERE fragment. Callers set the properties and
 * then call GetFilter, which appends one clause per filled criterion, trims the trailing joiner
 * and caches the text so that Filter returns it afterwards. Filter stays empty until GetFilter has
 * run. The column names match those that InspecaoPendenteCancelamentoPorEmpresaViewListInfo reads,
 * and its Get methods take the fragment as their filter argument.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;

using Csla;
using Csla.Data;

using TalberiaCsla;

namespace SIVPP.Library.InspecoesFotosPendentesPorEmpresa
{
	[Serializable()]
	public class InspecaoPendenteCancelamentoPorEmpresaPesquisa : Csla.Core.BusinessBase, ISearchBase
	{

		#region Propriedades put/get

		private string _filter = string.Empty;

		public string Filter
		{
		  get { return _filter; }
		} 
		
		private Guid _empresaId = Guid.Empty;
		
		[System.ComponentModel.DataObjectField(true, false)]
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
		
		private string _quantidade = string.Empty;
		
		public string Quantidade 
		{
		  get { return _quantidade; }
		  set 
		  {
			// Null is stored as an empty string, so the Equals comparison below and the
			// IsNullOrEmpty checks in GetFilter never meet null.
			if (value == null) value = string.Empty;
			if (!_quantidade.Equals(value))
			{
			  _quantidade = value;
			  PropertyHasChanged("Quantidade");
			}
		  }
		} 
		
		private string _registroDataHoraDe = string.Empty;
		
		public string RegistroDataHoraDe 
		{
		  get { return _registroDataHoraDe; }
		  set 
		  {
			if (value == null) value = string.Empty;
			if (!_registroDataHoraDe.Equals(value))
			{
			  _registroDataHoraDe = value;
			  PropertyHasChanged("RegistroDataHoraDe");
			}
		  }
		} 
		
		private string _registroDataHoraAte = string.Empty;
		
		public string RegistroDataHoraAte 
		{
		  get { return _registroDataHoraAte; }
		  set 
		  {
			if (value == null) value = string.Empty;
			if (!_registroDataHoraAte.Equals(value))
			{
			  _registroDataHoraAte = value;
			  PropertyHasChanged("RegistroDataHoraAte");
			}
		  }
		} 
		
		private string _codigo = string.Empty;
		
		public string Codigo 
		{
		  get { return _codigo; }
		  set 
		  {
			if (value == null) value = string.Empty;
			if (!_codigo.Equals(value))
			{
			  _codigo = value;
			  PropertyHasChanged("Codigo");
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

		private InspecaoPendenteCancelamentoPorEmpresaPesquisa()
		{
			/* require use of factory method */
		}

		#region Factory Methods

		public static InspecaoPendenteCancelamentoPorEmpresaPesquisa New()
		{
			return new InspecaoPendenteCancelamentoPorEmpresaPesquisa();
		}

		#endregion

		/// <summary>
		/// Each filled criterion adds a clause ending in " AND ". Text criteria go through
		/// FilterParser.Parse and are matched with LIKE, while EmpresaId is compared for equality
		/// and skipped when it is Guid.Empty.
		/// </summary>
		public string GetFilter()
		{
			CultureInfo enUS = new CultureInfo("en-US");
		 
			StringBuilder filterBuilder = new StringBuilder();

			if (_empresaId != Guid.Empty)
				filterBuilder.Append(string.Format("EmpresaId = '{0}' AND ", _empresaId));

			
			if (!string.IsNullOrEmpty(_quantidade))
				filterBuilder.Append(string.Format("Quantidade LIKE '{0}' AND ", FilterParser.Parse(_quantidade)));

			if (!string.IsNullOrEmpty(_registroDataHoraDe))
			{
				DateTime registroDataHoraDe = DateTime.MinValue;
				// The result of TryParse is not checked. An unparseable string leaves the out
				// value at DateTime.MinValue, which the next test treats as no lower bound.
				// Parsing uses the current culture.
				DateTime.TryParse(_registroDataHoraDe, out registroDataHoraDe);
				if (registroDataHoraDe != DateTime.MinValue)
					filterBuilder.Append(string.Format("RegistroDataHora >= '{0}' AND ", registroDataHoraDe.ToString("s")));
			}
			
			if (!string.IsNullOrEmpty(_registroDataHoraAte))
			{
				DateTime registroDataHoraAte = DateTime.MinValue;
				// A parsed end date is moved to one millisecond before the next day, so a
				// date-only input at midnight covers its whole day. The "s" format then writes it
				// as that day's 23:59:59. A failed parse leaves MinValue, and no upper bound is
				// added.
				if (DateTime.TryParse(_registroDataHoraAte, out registroDataHoraAte))
					registroDataHoraAte = registroDataHoraAte.AddDays(1).AddMilliseconds(-1);

				if (registroDataHoraAte != DateTime.MinValue)
					filterBuilder.Append(string.Format("RegistroDataHora <= '{0}' AND ", registroDataHoraAte.ToString("s")));
			}
			
			if (!string.IsNullOrEmpty(_codigo))
				filterBuilder.Append(string.Format("Codigo LIKE '{0}' AND ", FilterParser.Parse(_codigo)));

			// The generic text is matched against Quantidade and Codigo as one parenthesised OR
			// group, placed after any AND clauses.
			if (_genericFilter != string.Empty)
			{
				string genericFilter = FilterParser.Parse(_genericFilter);
				
				filterBuilder.Append("(");

				filterBuilder.Append(string.Format("Quantidade LIKE '{0}' OR ", genericFilter));
				filterBuilder.Append(string.Format("Codigo LIKE '{0}' OR ", genericFilter));

				filterBuilder.Append(")");
			}

			string filter = filterBuilder.ToString();

			// Every clause was appended with a trailing joiner, so the last one is cut here. When
			// the string ends with a plain clause, the final " AND " is cut. When it ends with the
			// generic group, the final " OR " inside the parenthesis is removed and ")" is kept,
			// e.g. "(Quantidade LIKE 'x' OR Codigo LIKE 'x' OR )" becomes "(Quantidade LIKE 'x' OR
			// Codigo LIKE 'x')". In that case any earlier "… AND " stays as the joiner to the
			// group.
			if (filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " AND ")
				filter = filter.Remove(filter.Length - 5, 5);

			if (filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " OR )")
				filter = filter.Remove(filter.Length - 5, 4);

			_filter = filter;

			return _filter;
		}

	}
}
