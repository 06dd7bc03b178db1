/*
 * Collects search values for report margins and turns them into a SQL WHERE fragment through
 * GetFilter. MargemRelatorioViewListInfo runs that fragment against SIVPP_MargensRelatorios_View.
 * Fields left empty add no condition. The Id and report-key fields give exact matches. The four
 * margin strings and GenericFilter give LIKE conditions on the margin columns, after passing
 * through FilterParser.Parse.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.Relatorio.MargemRelatorio
{
    [Serializable]
    public class MargemRelatorioPesquisa : Csla.Core.BusinessBase, ISearchBase 
    {
		#region Business Properties

		/// <summary>
		/// Holds the last string GetFilter built. It stays empty until GetFilter is called.
		/// </summary>
		private string _filter = string.Empty;
		/// <summary>
		/// Guid.Empty and empty strings mean "no condition" for that column in GetFilter.
		/// </summary>
		private Guid _id = Guid.Empty;
		private Guid _sIVPP_RelatoriosId = Guid.Empty;
		/// <summary>
		/// The margins are strings here, though decimals in the entity, so they can be used as LIKE
		/// patterns.
		/// </summary>
		private string _superior = string.Empty;
		private string _inferior = string.Empty;
		private string _esquerda = string.Empty;
		private string _direita = string.Empty;

		public string Filter
		{
			get { return _filter; }
		}

		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
			set
			{
				if (!_id.Equals(value))
				{
					_id = value;
					PropertyHasChanged("Id");
				}
			}
		}
		
		public Guid SIVPP_RelatoriosId
		{
			get { return _sIVPP_RelatoriosId; }
			set
			{
				if (!_sIVPP_RelatoriosId.Equals(value))
				{
					_sIVPP_RelatoriosId = value;
					PropertyHasChanged("SIVPP_RelatoriosId");
				}
			}
		}
		
		public string Superior
		{
			get { return _superior; }
			set
			{
                // Null becomes empty, so the Equals call never sees null and GetFilter treats the
                // field as unset.
                if (value == null) value = string.Empty;

                if (!_superior.Equals(value))
                {
                    _superior = value; 
					PropertyHasChanged("Superior");
				}
			}
		}
		
		public string Inferior
		{
			get { return _inferior; }
			set
			{
                if (value == null) value = string.Empty;

                if (!_inferior.Equals(value))
                {
                    _inferior = value; 
					PropertyHasChanged("Inferior");
				}
			}
		}
		
		public string Esquerda
		{
			get { return _esquerda; }
			set
			{
                if (value == null) value = string.Empty;

                if (!_esquerda.Equals(value))
                {
                    _esquerda = value; 
					PropertyHasChanged("Esquerda");
				}
			}
		}
		
		public string Direita
		{
			get { return _direita; }
			set
			{
                if (value == null) value = string.Empty;

                if (!_direita.Equals(value))
                {
                    _direita = value; 
					PropertyHasChanged("Direita");
				}
			}
		}

		#endregion

        /// <summary>
        /// Private so that instances come only from New.
        /// </summary>
        private MargemRelatorioPesquisa() { /* require use of the factory method */ }

		#region Factory Properties and Methods

		/// <summary>
		/// When set, it matches any of the four margin columns, ORed together in one parenthesised
		/// group.
		/// </summary>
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
		
		/// <summary>
		/// Builds the object in memory only; no data portal call is made.
		/// </summary>
		public static MargemRelatorioPesquisa New()
        {
            return new MargemRelatorioPesquisa();
        }

		/// <summary>
		/// Each set field adds a fragment ending in " AND ", then the generic group is appended.
		/// Trailing separators are cut afterwards. The result is stored in _filter and returned. An
		/// object with no fields set returns an empty string.
		/// </summary>
		public string GetFilter()
		{
			// format the dynamic filter
			System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
			
			StringBuilder builder = new StringBuilder();
			
		    // Filter by Id
			if (_id != Guid.Empty)
			{
				builder.Append(String.Format("Id = '{0}' AND ", _id));
			}

			// Filter by SIVPP_RelatoriosId
			if (_sIVPP_RelatoriosId != Guid.Empty)
			{
				builder.Append(String.Format("SIVPP_RelatoriosId = '{0}' AND ", _sIVPP_RelatoriosId));
			}

			// Filter by Superior
			if (!string.IsNullOrEmpty(_superior))
			{
				builder.Append(String.Format("Superior LIKE '{0}' AND ", FilterParser.Parse(_superior)));
			}

			// Filter by Inferior
			if (!string.IsNullOrEmpty(_inferior))
			{
				builder.Append(String.Format("Inferior LIKE '{0}' AND ", FilterParser.Parse(_inferior)));
			}

			// Filter by Esquerda
			if (!string.IsNullOrEmpty(_esquerda))
			{
				builder.Append(String.Format("Esquerda LIKE '{0}' AND ", FilterParser.Parse(_esquerda)));
			}

			// Filter by Direita
			if (!string.IsNullOrEmpty(_direita))
			{
				builder.Append(String.Format("Direita LIKE '{0}' AND ", FilterParser.Parse(_direita)));
			}
			
			// Filter by Generic Filter
			if (_genericFilter != string.Empty)
			{
			    string genericFilter = FilterParser.Parse(_genericFilter);

                builder.Append("(");
				builder.Append(String.Format("Superior LIKE '{0}' OR ", genericFilter));		
				builder.Append(String.Format("Inferior LIKE '{0}' OR ", genericFilter));		
				builder.Append(String.Format("Esquerda LIKE '{0}' OR ", genericFilter));		
				builder.Append(String.Format("Direita LIKE '{0}' OR ", genericFilter));		
				builder.Append(")");
			}

			// Output the final filter
			string result = builder.ToString();
			
			// The trailing " AND " is cut only when the generic group is absent. With the group
			// present, the string ends in " OR )" instead.
			if (result != string.Empty)
			{
				if (result.Substring(result.Length - 5, 5) == " AND ") // Remove Last AND
				{
					result = result.Remove(result.Length - 5, 5);
				}
			}

			// Example: only GenericFilter is set, to p after parsing. The string ends "...Direita
			// LIKE 'p' OR )". Remove(Length-5, 4) deletes " OR " and keeps the ")".
			if (result != string.Empty)
			{
				if (result.Substring(result.Length - 5, 5) == " OR )") // Remove empty parameter on generic filter
				{
					result = result.Remove(result.Length - 5, 4);
				}
			}

			_filter = result;

			return _filter;
		}
		
		#endregion
	}
}
