/*
 * Collects optional search values for services and turns them into a SQL WHERE-clause fragment.
 * Each setter stores its value and raises a property change only when the value differs, and the
 * string setters turn null into empty so the emptiness checks in GetFilter hold. GetFilter adds
 * one condition per non-empty field: Guid fields become equality tests and string fields become
 * LIKE tests, with each value first passed through FilterParser.Parse. It joins these conditions
 * with AND, appends a grouped OR search over three text columns for GenericFilter, and caches the
 * text in Filter. ServicoViewListInfo calls GetFilter through ISearchBase and places the result
 * after WHERE.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using Csla;
using Csla.Core;
using Csla.Data;
using Otimiza;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIVPP.Library.Servico
{
	#region Business Object

	[Serializable()]
	public class ServicoPesquisa : BusinessBase, ISearchBase
	{
		/// <summary>
		/// Holds the last text produced by GetFilter. It stays empty until GetFilter runs and is
		/// not refreshed when properties change afterwards.
		/// </summary>
		private string _filter = string.Empty;
	
		#region Business Properties and Methods
				
		#region Primary Key
	
		/// <summary>
		/// Returns the cached result of the most recent GetFilter call, so call GetFilter first to
		/// see the current criteria.
		/// </summary>
		public string Filter
		{
			get { return _filter; }
		}

		private Guid _id = Guid.Empty;
		/// <summary>
		/// Marks Id as the primary key, not an identity column, for data-binding designers.
		/// Guid.Empty leaves Id out of the filter.
		/// </summary>
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get
			{
				return _id;
			}

			set
			{
				// Because of this comparison, assigning the same Guid again raises no change
				// notification.
				if (!_id.Equals(value))
				{
					_id = value;
					PropertyHasChanged("Id");
				}
			}
		}
		#endregion
		

			
		#region SIVPP_DocumentosInspecoesId

		/// <summary>
		/// Guid.Empty leaves this column out of GetFilter, and any other value becomes an exact
		/// equality condition. The same holds for the other Guid properties.
		/// </summary>
		private Guid _sIVPP_DocumentosInspecoesId = Guid.Empty;
		public Guid SIVPP_DocumentosInspecoesId
		{
			get
			{
				return _sIVPP_DocumentosInspecoesId;
			}

			set
			{
				if (!_sIVPP_DocumentosInspecoesId.Equals(value))
				{
					_sIVPP_DocumentosInspecoesId = value;
					PropertyHasChanged("SIVPP_DocumentosInspecoesId");
				}
			}
		}
		#endregion
			
		#region Principal_EmpresasId

		private Guid _principal_EmpresasId = Guid.Empty;
		public Guid Principal_EmpresasId
		{
			get
			{
				return _principal_EmpresasId;
			}

			set
			{
				if (!_principal_EmpresasId.Equals(value))
				{
					_principal_EmpresasId = value;
					PropertyHasChanged("Principal_EmpresasId");
				}
			}
		}
		#endregion
			
		#region SIVPP_RelatoriosId

		private Guid _sIVPP_RelatoriosId = Guid.Empty;
		public Guid SIVPP_RelatoriosId
		{
			get
			{
				return _sIVPP_RelatoriosId;
			}

			set
			{
				if (!_sIVPP_RelatoriosId.Equals(value))
				{
					_sIVPP_RelatoriosId = value;
					PropertyHasChanged("SIVPP_RelatoriosId");
				}
			}
		}
		#endregion
			
		#region SIVPP_CheckListId

		private Guid _sIVPP_CheckListId = Guid.Empty;
		public Guid SIVPP_CheckListId
		{
			get
			{
				return _sIVPP_CheckListId;
			}

			set
			{
				if (!_sIVPP_CheckListId.Equals(value))
				{
					_sIVPP_CheckListId = value;
					PropertyHasChanged("SIVPP_CheckListId");
				}
			}
		}
		#endregion
			
		#region TipoServico

		private string _tipoServico = string.Empty;
		public string TipoServico
		{
			get
			{
				return _tipoServico;
			}

			set
			{
				// Null becomes empty, so the Equals call below cannot throw and GetFilter treats
				// the field as having no condition.
				if (value == null) 
					value = string.Empty;
				if (!_tipoServico.Equals(value))
				{
					_tipoServico = value;
					PropertyHasChanged("TipoServico");
				}
			}
		}
		#endregion
			
		#region Descricao

		private string _descricao = string.Empty;
		public string Descricao
		{
			get
			{
				return _descricao;
			}

			set
			{
				if (value == null) 
					value = string.Empty;
				if (!_descricao.Equals(value))
				{
					_descricao = value;
					PropertyHasChanged("Descricao");
				}
			}
		}
		#endregion
			
		#region Procedimentos

		private string _procedimentos = string.Empty;
		public string Procedimentos
		{
			get
			{
				return _procedimentos;
			}

			set
			{
				if (value == null) 
					value = string.Empty;
				if (!_procedimentos.Equals(value))
				{
					_procedimentos = value;
					PropertyHasChanged("Procedimentos");
				}
			}
		}
		#endregion
					
		#region ValidadeMes

		/// <summary>
		/// Kept as text and compared with LIKE in GetFilter, with no % added around it here, unlike
		/// the numeric column it is matched against in the view.
		/// </summary>
		private string _validadeMes = string.Empty;
		public string ValidadeMes
		{
			get
			{
				return _validadeMes;
			}

			set
			{
				if (value == null) 
					value = string.Empty;
				if (!_validadeMes.Equals(value))
				{
					_validadeMes = value;
					PropertyHasChanged("ValidadeMes");
				}
			}
		}
		#endregion
					
		#region ValidadeDia

		private string _validadeDia = string.Empty;
		public string ValidadeDia
		{
			get
			{
				return _validadeDia;
			}

			set
			{
				if (value == null) 
					value = string.Empty;
				if (!_validadeDia.Equals(value))
				{
					_validadeDia = value;
					PropertyHasChanged("ValidadeDia");
				}
			}
		}
		#endregion
					
		#region Valor

		/// <summary>
		/// The money fields are also text here and are compared with LIKE without added wildcards.
		/// </summary>
		private string _valor = string.Empty;
		public string Valor
		{
			get
			{
				return _valor;
			}

			set
			{
				if (value == null) 
					value = string.Empty;
				if (!_valor.Equals(value))
				{
					_valor = value;
					PropertyHasChanged("Valor");
				}
			}
		}
		#endregion
					
		#region DescontoMaximo

		private string _descontoMaximo = string.Empty;
		public string DescontoMaximo
		{
			get
			{
				return _descontoMaximo;
			}

			set
			{
				if (value == null) 
					value = string.Empty;
				if (!_descontoMaximo.Equals(value))
				{
					_descontoMaximo = value;
					PropertyHasChanged("DescontoMaximo");
				}
			}
		}
		#endregion
					
		#region DescontoReais

		private string _descontoReais = string.Empty;
		public string DescontoReais
		{
			get
			{
				return _descontoReais;
			}

			set
			{
				if (value == null) 
					value = string.Empty;
				if (!_descontoReais.Equals(value))
				{
					_descontoReais = value;
					PropertyHasChanged("DescontoReais");
				}
			}
		}
		#endregion
					
		#region Situacao

		private string _situacao = string.Empty;
		public string Situacao
		{
			get
			{
				return _situacao;
			}

			set
			{
				if (value == null) 
					value = string.Empty;
				if (!_situacao.Equals(value))
				{
					_situacao = value;
					PropertyHasChanged("Situacao");
				}
			}
		}
		#endregion

		#region RelatorioNome

		private string _relatorioNome = string.Empty;
		public string RelatorioNome
		{
			get
			{
				return _relatorioNome;
			}

			set
			{
				if (value == null) 
					value = string.Empty;
				if (!_relatorioNome.Equals(value))
				{
					_relatorioNome = value;
					PropertyHasChanged("RelatorioNome");
				}
			}
		}
		#endregion

		#region Norma

		private string _norma = string.Empty;
		public string Norma
		{
			get
			{
				return _norma;
			}

			set
			{
				if (value == null) 
					value = string.Empty;
				if (!_norma.Equals(value))
				{
					_norma = value;
					PropertyHasChanged("Norma");
				}
			}
		}
		#endregion

		#region GenericFilter

		/// <summary>
		/// A single free-text value that GetFilter searches across TipoServico, Descricao and
		/// Procedimentos at once, joined by OR.
		/// </summary>
		private string _genericFilter = string.Empty;
		public string GenericFilter
		{
			get
			{
				return _genericFilter;
			}

			set
			{
				if (value == null)
					value = string.Empty;

				if (!_genericFilter.Equals(value))
				{
					_genericFilter = value;
					PropertyHasChanged("GenericFilter");
				}
			}
		}
		#endregion

		#endregion //Business Properties and Methods
	
		#region Factory Methods

		/// <summary>
		/// Private so that instances come only from New.
		/// </summary>
		private ServicoPesquisa()
		{/* require use of factory method */ }

		public static ServicoPesquisa New()
		{
			return new ServicoPesquisa();
		}

		/// <summary>
		/// Builds conditions in a fixed field order, each ending in " AND ", and cuts the trailing
		/// separator once at the end. Example: TipoServico "X" and Descricao "y" give TipoServico
		/// LIKE 'X' AND Descricao LIKE '%y%', after each value passes through FilterParser.Parse.
		/// When no field is set it returns empty, which ServicoViewListInfo reads as no WHERE
		/// clause.
		/// </summary>
		public string GetFilter()
		{
			CultureInfo culture = new CultureInfo("en-US");

			StringBuilder filter = new StringBuilder();
			if (this._id != Guid.Empty)
			{
				filter.Append(string.Format("Id = '{0}' AND ", this._id));
			}
			if (this._sIVPP_DocumentosInspecoesId != Guid.Empty)
			{
				filter.Append(string.Format("SIVPP_DocumentosInspecoesId = '{0}' AND ", this._sIVPP_DocumentosInspecoesId));
			}
			if (this._principal_EmpresasId != Guid.Empty)
			{
				filter.Append(string.Format("Principal_EmpresasId = '{0}' AND ", this._principal_EmpresasId));
			}
			if (this._sIVPP_RelatoriosId != Guid.Empty)
			{
				filter.Append(string.Format("SIVPP_RelatoriosId = '{0}' AND ", this._sIVPP_RelatoriosId));
			}
			if (this._sIVPP_CheckListId != Guid.Empty)
			{
				filter.Append(string.Format("SIVPP_CheckListId = '{0}' AND ", this._sIVPP_CheckListId));
			}
			if (!string.IsNullOrEmpty(this._tipoServico))
			{
				filter.Append(string.Format("TipoServico LIKE '{0}' AND ", FilterParser.Parse(this._tipoServico)));
			}
			if (!string.IsNullOrEmpty(this._descricao))
			{
				// Descricao, Procedimentos, RelatorioNome and Norma are wrapped in % so they match
				// anywhere in the column. The other string fields get no added wildcards.
				filter.Append(string.Format("Descricao LIKE '%{0}%' AND ", FilterParser.Parse(this._descricao)));
			}
			if (!string.IsNullOrEmpty(this._procedimentos))
			{
				filter.Append(string.Format("Procedimentos LIKE '%{0}%' AND ", FilterParser.Parse(this._procedimentos)));
			}
			if (!string.IsNullOrEmpty(this._validadeMes))
			{
				filter.Append(string.Format("ValidadeMes LIKE '{0}' AND ", FilterParser.Parse(this._validadeMes)));
			}
			if (!string.IsNullOrEmpty(this._validadeDia))
			{
				filter.Append(string.Format("ValidadeDia LIKE '{0}' AND ", FilterParser.Parse(this._validadeDia)));
			}
			if (!string.IsNullOrEmpty(this._valor))
			{
				filter.Append(string.Format("Valor LIKE '{0}' AND ", FilterParser.Parse(this._valor)));
			}
			if (!string.IsNullOrEmpty(this._descontoMaximo))
			{
				filter.Append(string.Format("DescontoMaximo LIKE '{0}' AND ", FilterParser.Parse(this._descontoMaximo)));
			}
			if (!string.IsNullOrEmpty(this._descontoReais))
			{
				filter.Append(string.Format("DescontoReais LIKE '{0}' AND ", FilterParser.Parse(this._descontoReais)));
			}
			if (!string.IsNullOrEmpty(this._situacao))
			{
				filter.Append(string.Format("Situacao LIKE '{0}' AND ", FilterParser.Parse(this._situacao)));
			}
			if (!string.IsNullOrEmpty(this._relatorioNome))
			{
				filter.Append(string.Format("RelatorioNome LIKE '%{0}%' AND ", FilterParser.Parse(this._relatorioNome)));
			}
			if (!string.IsNullOrEmpty(this._norma))
			{
				filter.Append(string.Format("Norma LIKE '%{0}%' AND ", FilterParser.Parse(this._norma)));
			}
			// GenericFilter comes after the AND-terminated field conditions, so an earlier " AND "
			// links directly to the opening parenthesis.
			if (this._genericFilter != string.Empty)
			{
				string genericFilter = FilterParser.Parse(this._genericFilter);
				filter.Append("(");
				// Each OR term ends in " OR ", which leaves " OR )" at the end for the trim below.
				filter.Append(string.Format("TipoServico LIKE '{0}' OR ", genericFilter));
				filter.Append(string.Format("Descricao LIKE '%{0}%' OR ", genericFilter));
				filter.Append(string.Format("Procedimentos LIKE '%{0}%' OR ", genericFilter));
				filter.Append(")");
			}

			string result = filter.ToString();
			// Only filters without GenericFilter end in " AND ". Removing the last five characters
			// drops that separator.
			if (result != string.Empty && result.Substring(result.Length - 5, 5) == " AND ")
			{
				result = result.Remove(result.Length - 5, 5);
			}
			// With GenericFilter the text ends in " OR )". Removing four characters starting five
			// from the end drops " OR " and keeps the parenthesis, giving (... OR Procedimentos
			// LIKE '%g%').
			if (result != string.Empty && result.Substring(result.Length - 5, 5) == " OR )")
			{
				result = result.Remove(result.Length - 5, 4);
			}
				
			// Cached so that Filter returns this same text later.
			this._filter = result;
			return this._filter;
		}
		
		#endregion
	}

	#endregion
}
