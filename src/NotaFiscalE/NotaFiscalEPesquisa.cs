/*
 * Collects search criteria as change-tracked CSLA properties and turns them into the text of a
 * SQL-style WHERE clause. Callers create an instance with New, set any mix of properties, then
 * call GetFilter. GetFilter reads the backing fields, appends one condition per non-empty
 * criterion joined by AND, and optionally appends a parenthesised OR group built from
 * GenericFilter. It then strips the trailing joiner and caches the result in the field that Filter
 * returns. Empty strings and Guid.Empty mean "no condition", so an untouched instance yields an
 * empty clause. Text values pass through FilterParser.Parse before being quoted, and date bounds
 * are parsed and rewritten in sortable ISO form.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using System.Text;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIVPP.Library.NotaFiscalE
{
	#region NotaFiscalEPesquisa
	
	/// <summary>
	/// NotaFiscalEPesquisa object.
	/// </summary>
	[Serializable()]
	public class NotaFiscalEPesquisa : BusinessBase<NotaFiscalEPesquisa>, ISearchBase
	{

		#region Search Properties
		
		/// <summary>
		/// Filter string.
		/// </summary>
		private string _filter = string.Empty;
		
		/// <summary>
		/// Gets the where string.
		/// </summary>
		public string Filter
		{
			// Returns whatever the last GetFilter call stored. It stays empty until GetFilter
			// runs, and it is not refreshed when properties change afterwards, so GetFilter must
			// be called again after editing criteria.
			get { return _filter; }
		}
		
		/// <summary>
		/// Numero 
		/// </summary>
		private string _numero = string.Empty;
		/// <summary>
		/// DataObjectField(true, false) marks Numero as a primary-key, non-identity field for
		/// designers that read DataObjectFieldAttribute; it has no effect on GetFilter. GetFilter
		/// matches Numero as a substring (LIKE '%value%'), both on its own and inside the
		/// GenericFilter OR group.
		/// </summary>
		[System.ComponentModel.DataObjectField(true, false)]
		public string Numero 
		{
			get 
			{
				return _numero;
			}
			set 
			{
				// Null is turned into an empty string so the field never holds null. The Equals
				// call below and the IsNullOrEmpty tests in GetFilter rely on that, and assigning
				// null simply clears this criterion.
				if (value == null) { value = string.Empty; }
				// PropertyHasChanged is called only on a real change, so assigning the same value
				// again does not mark the object dirty or raise change notification.
				if (!_numero.Equals(value)) 
				{ 
					_numero = value; 
					PropertyHasChanged("Numero");
				}
			}
		}

		/// <summary>
		/// NumeroAbreviado 
		/// </summary>
		private string _numeroAbreviado = string.Empty;
		/// <summary>
		/// Follows the same null-to-empty and change-check pattern as Numero, and is matched the
		/// same way: as a substring, individually and in the generic OR group.
		/// </summary>
		public string NumeroAbreviado 
		{
			get 
			{
				return _numeroAbreviado;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_numeroAbreviado.Equals(value)) 
				{ 
					_numeroAbreviado = value; 
					PropertyHasChanged("NumeroAbreviado");
				}
			}
		}

		/// <summary>
		/// Guid.Empty is the "no filter" value. GetFilter adds an exact Principal_EmpresasId =
		/// '&lt;guid&gt;' condition only when this field differs from it, and the generic group
		/// never searches this column.
		/// </summary>
		private Guid _principal_EmpresasId = Guid.Empty;
		public Guid Principal_EmpresasId 
		{
			get 
			{
				return _principal_EmpresasId;
			}
			set 
			{
				// Guid is a value type, so unlike the string setters there is no null
				// normalisation; equality alone decides whether change notification fires.
				if (!_principal_EmpresasId.Equals(value)) 
				{ 
					_principal_EmpresasId = value; 
					PropertyHasChanged("Principal_EmpresasId");
				}
			}
		}

		/// <summary>
		/// Matched by exact equality when not Guid.Empty. Like the other Guid criteria, it is not
		/// part of the GenericFilter OR group.
		/// </summary>
		private Guid _rpsId = Guid.Empty;
		public Guid RpsId 
		{
			get 
			{
				return _rpsId;
			}
			set 
			{
				if (!_rpsId.Equals(value)) 
				{ 
					_rpsId = value; 
					PropertyHasChanged("RpsId");
				}
			}
		}

		/// <summary>
		/// Exact-equality criterion; it is skipped while it holds Guid.Empty and is never included
		/// in the generic search.
		/// </summary>
		private Guid _rpsLoteId = Guid.Empty;
		public Guid RpsLoteId 
		{
			get 
			{
				return _rpsLoteId;
			}
			set 
			{
				if (!_rpsLoteId.Equals(value)) 
				{ 
					_rpsLoteId = value; 
					PropertyHasChanged("RpsLoteId");
				}
			}
		}

		/// <summary>
		/// CodigoVerificacao 
		/// </summary>
		private string _codigoVerificacao = string.Empty;
		/// <summary>
		/// Matched as a substring with % on both sides, both on its own and within the generic OR
		/// group.
		/// </summary>
		public string CodigoVerificacao 
		{
			get 
			{
				return _codigoVerificacao;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_codigoVerificacao.Equals(value)) 
				{ 
					_codigoVerificacao = value; 
					PropertyHasChanged("CodigoVerificacao");
				}
			}
		}

		/// <summary>
		/// DataEmissao De
		/// </summary>
		private string _dataEmissaoDe = string.Empty;
		/// <summary>
		/// Free text that GetFilter parses with DateTime.TryParse under the current culture. A
		/// value that fails to parse is dropped without any error. A parsed value becomes the
		/// inclusive lower bound DataEmissao &gt;= value, with any time of day kept as entered.
		/// </summary>
		public string DataEmissaoDe
		{
			get
			{
				return _dataEmissaoDe;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_dataEmissaoDe.Equals(value)) 
				{ 
					_dataEmissaoDe = value; 
					PropertyHasChanged("DataEmissaoDe");
				}
			}
		}
		
		/// <summary>
		/// DataEmissao Até
		/// </summary>
		private string _dataEmissaoAte = string.Empty;
		/// <summary>
		/// Parsed like DataEmissaoDe, but GetFilter widens it to the last millisecond of that day.
		/// A date-only entry therefore still includes records from later in the same day.
		/// </summary>
		public string DataEmissaoAte
		{
			get
			{
				return _dataEmissaoAte;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_dataEmissaoAte.Equals(value)) 
				{ 
					_dataEmissaoAte = value; 
					PropertyHasChanged("DataEmissaoAte");
				}
			}
		}

		/// <summary>
		/// RpsSerie 
		/// </summary>
		private string _rpsSerie = string.Empty;
		/// <summary>
		/// Substring criterion, used both individually and in the generic OR group.
		/// </summary>
		public string RpsSerie 
		{
			get 
			{
				return _rpsSerie;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_rpsSerie.Equals(value)) 
				{ 
					_rpsSerie = value; 
					PropertyHasChanged("RpsSerie");
				}
			}
		}

		/// <summary>
		/// RpsNumero 
		/// </summary>
		private string _rpsNumero = string.Empty;
		/// <summary>
		/// Wrapped in quotes with no surrounding %, so LIKE matches the whole column value unless
		/// the text returned by FilterParser.Parse itself carries LIKE wildcards.
		/// </summary>
		public string RpsNumero 
		{
			get 
			{
				return _rpsNumero;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_rpsNumero.Equals(value)) 
				{ 
					_rpsNumero = value; 
					PropertyHasChanged("RpsNumero");
				}
			}
		}

		/// <summary>
		/// RpsTipo 
		/// </summary>
		private string _rpsTipo = string.Empty;
		/// <summary>
		/// Whole-value LIKE criterion; it appears in the generic group with the same no-wildcard
		/// pattern.
		/// </summary>
		public string RpsTipo 
		{
			get 
			{
				return _rpsTipo;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_rpsTipo.Equals(value)) 
				{ 
					_rpsTipo = value; 
					PropertyHasChanged("RpsTipo");
				}
			}
		}
		
		/// <summary>
		/// RpsDataEmissao De
		/// </summary>
		private string _rpsDataEmissaoDe = string.Empty;
		/// <summary>
		/// Lower bound for RpsDataEmissao, parsed and formatted in the same way as DataEmissaoDe;
		/// unparsable text adds no condition.
		/// </summary>
		public string RpsDataEmissaoDe
		{
			get
			{
				return _rpsDataEmissaoDe;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_rpsDataEmissaoDe.Equals(value)) 
				{ 
					_rpsDataEmissaoDe = value; 
					PropertyHasChanged("RpsDataEmissaoDe");
				}
			}
		}
		
		/// <summary>
		/// RpsDataEmissao Até
		/// </summary>
		private string _rpsDataEmissaoAte = string.Empty;
		/// <summary>
		/// Upper bound for RpsDataEmissao, pushed to the end of the given day before being
		/// formatted.
		/// </summary>
		public string RpsDataEmissaoAte
		{
			get
			{
				return _rpsDataEmissaoAte;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_rpsDataEmissaoAte.Equals(value)) 
				{ 
					_rpsDataEmissaoAte = value; 
					PropertyHasChanged("RpsDataEmissaoAte");
				}
			}
		}

		/// <summary>
		/// CodigoNaturezaOperacao 
		/// </summary>
		private string _codigoNaturezaOperacao = string.Empty;
		/// <summary>
		/// Whole-value LIKE criterion, also tried against the generic search text.
		/// </summary>
		public string CodigoNaturezaOperacao 
		{
			get 
			{
				return _codigoNaturezaOperacao;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_codigoNaturezaOperacao.Equals(value)) 
				{ 
					_codigoNaturezaOperacao = value; 
					PropertyHasChanged("CodigoNaturezaOperacao");
				}
			}
		}

		/// <summary>
		/// CodigoRegimeEspecialTributacao 
		/// </summary>
		private string _codigoRegimeEspecialTributacao = string.Empty;
		/// <summary>
		/// Whole-value LIKE criterion held as free text; GetFilter does no code lookup or
		/// validation on it.
		/// </summary>
		public string CodigoRegimeEspecialTributacao 
		{
			get 
			{
				return _codigoRegimeEspecialTributacao;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_codigoRegimeEspecialTributacao.Equals(value)) 
				{ 
					_codigoRegimeEspecialTributacao = value; 
					PropertyHasChanged("CodigoRegimeEspecialTributacao");
				}
			}
		}

		/// <summary>
		/// OptanteSimplesNacional 
		/// </summary>
		private string _optanteSimplesNacional = string.Empty;
		/// <summary>
		/// Kept as a string rather than a bool, so whatever text is entered is compared through
		/// LIKE without wildcards.
		/// </summary>
		public string OptanteSimplesNacional 
		{
			get 
			{
				return _optanteSimplesNacional;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_optanteSimplesNacional.Equals(value)) 
				{ 
					_optanteSimplesNacional = value; 
					PropertyHasChanged("OptanteSimplesNacional");
				}
			}
		}

		/// <summary>
		/// IncentivadorCultural 
		/// </summary>
		private string _incentivadorCultural = string.Empty;
		/// <summary>
		/// String flag compared as a whole value through LIKE, like OptanteSimplesNacional.
		/// </summary>
		public string IncentivadorCultural 
		{
			get 
			{
				return _incentivadorCultural;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_incentivadorCultural.Equals(value)) 
				{ 
					_incentivadorCultural = value; 
					PropertyHasChanged("IncentivadorCultural");
				}
			}
		}

		/// <summary>
		/// Competencia De
		/// </summary>
		private string _competenciaDe = string.Empty;
		/// <summary>
		/// Lower bound for the Competencia column, parsed with the current culture; an unparsable
		/// value adds no condition.
		/// </summary>
		public string CompetenciaDe
		{
			get
			{
				return _competenciaDe;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_competenciaDe.Equals(value)) 
				{ 
					_competenciaDe = value; 
					PropertyHasChanged("CompetenciaDe");
				}
			}
		}
		
		/// <summary>
		/// Competencia Até
		/// </summary>
		private string _competenciaAte = string.Empty;
		/// <summary>
		/// Upper bound for Competencia, widened to the last millisecond of the parsed day.
		/// </summary>
		public string CompetenciaAte
		{
			get
			{
				return _competenciaAte;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_competenciaAte.Equals(value)) 
				{ 
					_competenciaAte = value; 
					PropertyHasChanged("CompetenciaAte");
				}
			}
		}

		/// <summary>
		/// NfseSubstituida 
		/// </summary>
		private string _nfseSubstituida = string.Empty;
		/// <summary>
		/// Whole-value LIKE criterion, also part of the generic OR group.
		/// </summary>
		public string NfseSubstituida 
		{
			get 
			{
				return _nfseSubstituida;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_nfseSubstituida.Equals(value)) 
				{ 
					_nfseSubstituida = value; 
					PropertyHasChanged("NfseSubstituida");
				}
			}
		}

		/// <summary>
		/// OutrasInformacoes 
		/// </summary>
		private string _outrasInformacoes = string.Empty;
		/// <summary>
		/// One of the few long-text criteria matched as a substring, so any fragment of the stored
		/// text matches.
		/// </summary>
		public string OutrasInformacoes 
		{
			get 
			{
				return _outrasInformacoes;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_outrasInformacoes.Equals(value)) 
				{ 
					_outrasInformacoes = value; 
					PropertyHasChanged("OutrasInformacoes");
				}
			}
		}

		/// <summary>
		/// ValorServicos 
		/// </summary>
		private string _valorServicos = string.Empty;
		/// <summary>
		/// Monetary amount held as text. GetFilter does no numeric parsing or range comparison; it
		/// puts the text into a whole-value LIKE, so matching depends on how the column renders as
		/// text.
		/// </summary>
		public string ValorServicos 
		{
			get 
			{
				return _valorServicos;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_valorServicos.Equals(value)) 
				{ 
					_valorServicos = value; 
					PropertyHasChanged("ValorServicos");
				}
			}
		}

		/// <summary>
		/// ValorDeducoes 
		/// </summary>
		private string _valorDeducoes = string.Empty;
		/// <summary>
		/// Text amount compared through a whole-value LIKE, like ValorServicos.
		/// </summary>
		public string ValorDeducoes 
		{
			get 
			{
				return _valorDeducoes;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_valorDeducoes.Equals(value)) 
				{ 
					_valorDeducoes = value; 
					PropertyHasChanged("ValorDeducoes");
				}
			}
		}

		/// <summary>
		/// ValorPis 
		/// </summary>
		private string _valorPis = string.Empty;
		/// <summary>
		/// Text amount matched through a whole-value LIKE.
		/// </summary>
		public string ValorPis 
		{
			get 
			{
				return _valorPis;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_valorPis.Equals(value)) 
				{ 
					_valorPis = value; 
					PropertyHasChanged("ValorPis");
				}
			}
		}

		/// <summary>
		/// ValorCofins 
		/// </summary>
		private string _valorCofins = string.Empty;
		/// <summary>
		/// Text amount matched through a whole-value LIKE.
		/// </summary>
		public string ValorCofins 
		{
			get 
			{
				return _valorCofins;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_valorCofins.Equals(value)) 
				{ 
					_valorCofins = value; 
					PropertyHasChanged("ValorCofins");
				}
			}
		}

		/// <summary>
		/// ValorInss 
		/// </summary>
		private string _valorInss = string.Empty;
		/// <summary>
		/// Text amount matched through a whole-value LIKE.
		/// </summary>
		public string ValorInss 
		{
			get 
			{
				return _valorInss;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_valorInss.Equals(value)) 
				{ 
					_valorInss = value; 
					PropertyHasChanged("ValorInss");
				}
			}
		}

		/// <summary>
		/// ValorIr 
		/// </summary>
		private string _valorIr = string.Empty;
		/// <summary>
		/// Text amount matched through a whole-value LIKE.
		/// </summary>
		public string ValorIr 
		{
			get 
			{
				return _valorIr;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_valorIr.Equals(value)) 
				{ 
					_valorIr = value; 
					PropertyHasChanged("ValorIr");
				}
			}
		}

		/// <summary>
		/// ValorCsll 
		/// </summary>
		private string _valorCsll = string.Empty;
		/// <summary>
		/// Text amount matched through a whole-value LIKE.
		/// </summary>
		public string ValorCsll 
		{
			get 
			{
				return _valorCsll;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_valorCsll.Equals(value)) 
				{ 
					_valorCsll = value; 
					PropertyHasChanged("ValorCsll");
				}
			}
		}

		/// <summary>
		/// IssRetido 
		/// </summary>
		private string _issRetido = string.Empty;
		/// <summary>
		/// Kept as a string and compared through a whole-value LIKE, like the other flag-style
		/// criteria.
		/// </summary>
		public string IssRetido 
		{
			get 
			{
				return _issRetido;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_issRetido.Equals(value)) 
				{ 
					_issRetido = value; 
					PropertyHasChanged("IssRetido");
				}
			}
		}

		/// <summary>
		/// ValorIss 
		/// </summary>
		private string _valorIss = string.Empty;
		/// <summary>
		/// Text amount matched through a whole-value LIKE.
		/// </summary>
		public string ValorIss 
		{
			get 
			{
				return _valorIss;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_valorIss.Equals(value)) 
				{ 
					_valorIss = value; 
					PropertyHasChanged("ValorIss");
				}
			}
		}

		/// <summary>
		/// OutrasRetencoes 
		/// </summary>
		private string _outrasRetencoes = string.Empty;
		/// <summary>
		/// Text amount matched through a whole-value LIKE.
		/// </summary>
		public string OutrasRetencoes 
		{
			get 
			{
				return _outrasRetencoes;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_outrasRetencoes.Equals(value)) 
				{ 
					_outrasRetencoes = value; 
					PropertyHasChanged("OutrasRetencoes");
				}
			}
		}

		/// <summary>
		/// BaseCalculo 
		/// </summary>
		private string _baseCalculo = string.Empty;
		/// <summary>
		/// Text amount matched through a whole-value LIKE.
		/// </summary>
		public string BaseCalculo 
		{
			get 
			{
				return _baseCalculo;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_baseCalculo.Equals(value)) 
				{ 
					_baseCalculo = value; 
					PropertyHasChanged("BaseCalculo");
				}
			}
		}

		/// <summary>
		/// ValorLiquidoNfse 
		/// </summary>
		private string _valorLiquidoNfse = string.Empty;
		/// <summary>
		/// Text amount matched through a whole-value LIKE.
		/// </summary>
		public string ValorLiquidoNfse 
		{
			get 
			{
				return _valorLiquidoNfse;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_valorLiquidoNfse.Equals(value)) 
				{ 
					_valorLiquidoNfse = value; 
					PropertyHasChanged("ValorLiquidoNfse");
				}
			}
		}

		/// <summary>
		/// ValorIssRetido 
		/// </summary>
		private string _valorIssRetido = string.Empty;
		/// <summary>
		/// Text amount matched through a whole-value LIKE.
		/// </summary>
		public string ValorIssRetido 
		{
			get 
			{
				return _valorIssRetido;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_valorIssRetido.Equals(value)) 
				{ 
					_valorIssRetido = value; 
					PropertyHasChanged("ValorIssRetido");
				}
			}
		}

		/// <summary>
		/// DescontoCondicionado 
		/// </summary>
		private string _descontoCondicionado = string.Empty;
		/// <summary>
		/// Text amount matched through a whole-value LIKE.
		/// </summary>
		public string DescontoCondicionado 
		{
			get 
			{
				return _descontoCondicionado;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_descontoCondicionado.Equals(value)) 
				{ 
					_descontoCondicionado = value; 
					PropertyHasChanged("DescontoCondicionado");
				}
			}
		}

		/// <summary>
		/// DescontoIncondicionado 
		/// </summary>
		private string _descontoIncondicionado = string.Empty;
		/// <summary>
		/// Text amount matched through a whole-value LIKE.
		/// </summary>
		public string DescontoIncondicionado 
		{
			get 
			{
				return _descontoIncondicionado;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_descontoIncondicionado.Equals(value)) 
				{ 
					_descontoIncondicionado = value; 
					PropertyHasChanged("DescontoIncondicionado");
				}
			}
		}

		/// <summary>
		/// CodigoCnae 
		/// </summary>
		private string _codigoCnae = string.Empty;
		/// <summary>
		/// Whole-value LIKE criterion; partial codes match only if the parsed text contains
		/// wildcards.
		/// </summary>
		public string CodigoCnae 
		{
			get 
			{
				return _codigoCnae;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_codigoCnae.Equals(value)) 
				{ 
					_codigoCnae = value; 
					PropertyHasChanged("CodigoCnae");
				}
			}
		}

		/// <summary>
		/// CodigoItemListaServico 
		/// </summary>
		private string _codigoItemListaServico = string.Empty;
		/// <summary>
		/// Matched as a substring, unlike CodigoCnae, so a partial code matches anywhere in the
		/// column.
		/// </summary>
		public string CodigoItemListaServico 
		{
			get 
			{
				return _codigoItemListaServico;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_codigoItemListaServico.Equals(value)) 
				{ 
					_codigoItemListaServico = value; 
					PropertyHasChanged("CodigoItemListaServico");
				}
			}
		}

		/// <summary>
		/// Discriminacao 
		/// </summary>
		private string _discriminacao = string.Empty;
		/// <summary>
		/// Compared as a whole value with no surrounding %, unlike the other free-text fields such
		/// as OutrasInformacoes, so only an exact text matches unless wildcards are supplied.
		/// </summary>
		public string Discriminacao 
		{
			get 
			{
				return _discriminacao;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_discriminacao.Equals(value)) 
				{ 
					_discriminacao = value; 
					PropertyHasChanged("Discriminacao");
				}
			}
		}

		/// <summary>
		/// ServicoCodigoMunicipioIBGE 
		/// </summary>
		private string _servicoCodigoMunicipioIBGE = string.Empty;
		/// <summary>
		/// Whole-value LIKE criterion.
		/// </summary>
		public string ServicoCodigoMunicipioIBGE 
		{
			get 
			{
				return _servicoCodigoMunicipioIBGE;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_servicoCodigoMunicipioIBGE.Equals(value)) 
				{ 
					_servicoCodigoMunicipioIBGE = value; 
					PropertyHasChanged("ServicoCodigoMunicipioIBGE");
				}
			}
		}

		/// <summary>
		/// PrestadorCnpj 
		/// </summary>
		private string _prestadorCnpj = string.Empty;
		/// <summary>
		/// Substring criterion, so a fragment of the number is enough to match.
		/// </summary>
		public string PrestadorCnpj 
		{
			get 
			{
				return _prestadorCnpj;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_prestadorCnpj.Equals(value)) 
				{ 
					_prestadorCnpj = value; 
					PropertyHasChanged("PrestadorCnpj");
				}
			}
		}

		/// <summary>
		/// PrestadorInscricaoMunicipal 
		/// </summary>
		private string _prestadorInscricaoMunicipal = string.Empty;
		/// <summary>
		/// Substring criterion, used individually and in the generic OR group.
		/// </summary>
		public string PrestadorInscricaoMunicipal 
		{
			get 
			{
				return _prestadorInscricaoMunicipal;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_prestadorInscricaoMunicipal.Equals(value)) 
				{ 
					_prestadorInscricaoMunicipal = value; 
					PropertyHasChanged("PrestadorInscricaoMunicipal");
				}
			}
		}

		/// <summary>
		/// TomadorCpfCnpj 
		/// </summary>
		private string _tomadorCpfCnpj = string.Empty;
		/// <summary>
		/// Substring criterion, so partial numbers match.
		/// </summary>
		public string TomadorCpfCnpj 
		{
			get 
			{
				return _tomadorCpfCnpj;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_tomadorCpfCnpj.Equals(value)) 
				{ 
					_tomadorCpfCnpj = value; 
					PropertyHasChanged("TomadorCpfCnpj");
				}
			}
		}

		/// <summary>
		/// TomadorInscricaoMunicipal 
		/// </summary>
		private string _tomadorInscricaoMunicipal = string.Empty;
		/// <summary>
		/// Substring criterion.
		/// </summary>
		public string TomadorInscricaoMunicipal 
		{
			get 
			{
				return _tomadorInscricaoMunicipal;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_tomadorInscricaoMunicipal.Equals(value)) 
				{ 
					_tomadorInscricaoMunicipal = value; 
					PropertyHasChanged("TomadorInscricaoMunicipal");
				}
			}
		}

		/// <summary>
		/// TomadorRazaoSocial 
		/// </summary>
		private string _tomadorRazaoSocial = string.Empty;
		/// <summary>
		/// Substring criterion, so any part of the name matches.
		/// </summary>
		public string TomadorRazaoSocial 
		{
			get 
			{
				return _tomadorRazaoSocial;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_tomadorRazaoSocial.Equals(value)) 
				{ 
					_tomadorRazaoSocial = value; 
					PropertyHasChanged("TomadorRazaoSocial");
				}
			}
		}

		/// <summary>
		/// TomadorEndereco 
		/// </summary>
		private string _tomadorEndereco = string.Empty;
		/// <summary>
		/// Substring criterion.
		/// </summary>
		public string TomadorEndereco 
		{
			get 
			{
				return _tomadorEndereco;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_tomadorEndereco.Equals(value)) 
				{ 
					_tomadorEndereco = value; 
					PropertyHasChanged("TomadorEndereco");
				}
			}
		}

		/// <summary>
		/// TomadorNumero 
		/// </summary>
		private string _tomadorNumero = string.Empty;
		/// <summary>
		/// Substring criterion; it searches the TomadorNumero column, not the Numero column that
		/// the Numero property filters.
		/// </summary>
		public string TomadorNumero 
		{
			get 
			{
				return _tomadorNumero;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_tomadorNumero.Equals(value)) 
				{ 
					_tomadorNumero = value; 
					PropertyHasChanged("TomadorNumero");
				}
			}
		}

		/// <summary>
		/// TomadorComplemento 
		/// </summary>
		private string _tomadorComplemento = string.Empty;
		/// <summary>
		/// Substring criterion.
		/// </summary>
		public string TomadorComplemento 
		{
			get 
			{
				return _tomadorComplemento;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_tomadorComplemento.Equals(value)) 
				{ 
					_tomadorComplemento = value; 
					PropertyHasChanged("TomadorComplemento");
				}
			}
		}

		/// <summary>
		/// TomadorBairro 
		/// </summary>
		private string _tomadorBairro = string.Empty;
		/// <summary>
		/// Substring criterion.
		/// </summary>
		public string TomadorBairro 
		{
			get 
			{
				return _tomadorBairro;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_tomadorBairro.Equals(value)) 
				{ 
					_tomadorBairro = value; 
					PropertyHasChanged("TomadorBairro");
				}
			}
		}

		/// <summary>
		/// TomadorCodigoMunicipioIBGE 
		/// </summary>
		private string _tomadorCodigoMunicipioIBGE = string.Empty;
		/// <summary>
		/// Whole-value LIKE criterion, unlike the substring-matched address fields around it.
		/// </summary>
		public string TomadorCodigoMunicipioIBGE 
		{
			get 
			{
				return _tomadorCodigoMunicipioIBGE;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_tomadorCodigoMunicipioIBGE.Equals(value)) 
				{ 
					_tomadorCodigoMunicipioIBGE = value; 
					PropertyHasChanged("TomadorCodigoMunicipioIBGE");
				}
			}
		}

		/// <summary>
		/// TomadorUf 
		/// </summary>
		private string _tomadorUf = string.Empty;
		/// <summary>
		/// Matched as a substring, so a single character already matches every value that contains
		/// it.
		/// </summary>
		public string TomadorUf 
		{
			get 
			{
				return _tomadorUf;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_tomadorUf.Equals(value)) 
				{ 
					_tomadorUf = value; 
					PropertyHasChanged("TomadorUf");
				}
			}
		}

		/// <summary>
		/// TomadorCep 
		/// </summary>
		private string _tomadorCep = string.Empty;
		/// <summary>
		/// Whole-value LIKE criterion, so the text must match the stored value exactly unless
		/// wildcards are supplied.
		/// </summary>
		public string TomadorCep 
		{
			get 
			{
				return _tomadorCep;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_tomadorCep.Equals(value)) 
				{ 
					_tomadorCep = value; 
					PropertyHasChanged("TomadorCep");
				}
			}
		}

		/// <summary>
		/// TomadorTelefone 
		/// </summary>
		private string _tomadorTelefone = string.Empty;
		/// <summary>
		/// Substring criterion.
		/// </summary>
		public string TomadorTelefone 
		{
			get 
			{
				return _tomadorTelefone;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_tomadorTelefone.Equals(value)) 
				{ 
					_tomadorTelefone = value; 
					PropertyHasChanged("TomadorTelefone");
				}
			}
		}

		/// <summary>
		/// TomadorEmail 
		/// </summary>
		private string _tomadorEmail = string.Empty;
		/// <summary>
		/// Substring criterion, so a fragment of the address matches.
		/// </summary>
		public string TomadorEmail 
		{
			get 
			{
				return _tomadorEmail;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_tomadorEmail.Equals(value)) 
				{ 
					_tomadorEmail = value; 
					PropertyHasChanged("TomadorEmail");
				}
			}
		}

		/// <summary>
		/// IntermediarioRazaoSocial 
		/// </summary>
		private string _intermediarioRazaoSocial = string.Empty;
		/// <summary>
		/// Substring criterion.
		/// </summary>
		public string IntermediarioRazaoSocial 
		{
			get 
			{
				return _intermediarioRazaoSocial;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_intermediarioRazaoSocial.Equals(value)) 
				{ 
					_intermediarioRazaoSocial = value; 
					PropertyHasChanged("IntermediarioRazaoSocial");
				}
			}
		}

		/// <summary>
		/// IntermediarioCpfCnpj 
		/// </summary>
		private string _intermediarioCpfCnpj = string.Empty;
		/// <summary>
		/// Substring criterion.
		/// </summary>
		public string IntermediarioCpfCnpj 
		{
			get 
			{
				return _intermediarioCpfCnpj;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_intermediarioCpfCnpj.Equals(value)) 
				{ 
					_intermediarioCpfCnpj = value; 
					PropertyHasChanged("IntermediarioCpfCnpj");
				}
			}
		}

		/// <summary>
		/// IntermediarioInscricaoMunicipal 
		/// </summary>
		private string _intermediarioInscricaoMunicipal = string.Empty;
		/// <summary>
		/// Substring criterion.
		/// </summary>
		public string IntermediarioInscricaoMunicipal 
		{
			get 
			{
				return _intermediarioInscricaoMunicipal;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_intermediarioInscricaoMunicipal.Equals(value)) 
				{ 
					_intermediarioInscricaoMunicipal = value; 
					PropertyHasChanged("IntermediarioInscricaoMunicipal");
				}
			}
		}

		/// <summary>
		/// OrgaoGeradorCodigoMunicipioIBGE 
		/// </summary>
		private string _orgaoGeradorCodigoMunicipioIBGE = string.Empty;
		/// <summary>
		/// Whole-value LIKE criterion.
		/// </summary>
		public string OrgaoGeradorCodigoMunicipioIBGE 
		{
			get 
			{
				return _orgaoGeradorCodigoMunicipioIBGE;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_orgaoGeradorCodigoMunicipioIBGE.Equals(value)) 
				{ 
					_orgaoGeradorCodigoMunicipioIBGE = value; 
					PropertyHasChanged("OrgaoGeradorCodigoMunicipioIBGE");
				}
			}
		}

		/// <summary>
		/// OrgaoGeradorUf 
		/// </summary>
		private string _orgaoGeradorUf = string.Empty;
		/// <summary>
		/// Substring criterion.
		/// </summary>
		public string OrgaoGeradorUf 
		{
			get 
			{
				return _orgaoGeradorUf;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_orgaoGeradorUf.Equals(value)) 
				{ 
					_orgaoGeradorUf = value; 
					PropertyHasChanged("OrgaoGeradorUf");
				}
			}
		}

		/// <summary>
		/// ConstrucaoCivilCodigoObra 
		/// </summary>
		private string _construcaoCivilCodigoObra = string.Empty;
		/// <summary>
		/// Substring criterion.
		/// </summary>
		public string ConstrucaoCivilCodigoObra 
		{
			get 
			{
				return _construcaoCivilCodigoObra;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_construcaoCivilCodigoObra.Equals(value)) 
				{ 
					_construcaoCivilCodigoObra = value; 
					PropertyHasChanged("ConstrucaoCivilCodigoObra");
				}
			}
		}

		/// <summary>
		/// ConstrucaoCivilArt 
		/// </summary>
		private string _construcaoCivilArt = string.Empty;
		/// <summary>
		/// Substring criterion.
		/// </summary>
		public string ConstrucaoCivilArt 
		{
			get 
			{
				return _construcaoCivilArt;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_construcaoCivilArt.Equals(value)) 
				{ 
					_construcaoCivilArt = value; 
					PropertyHasChanged("ConstrucaoCivilArt");
				}
			}
		}

		/// <summary>
		/// EnviarEmail 
		/// </summary>
		private string _enviarEmail = string.Empty;
		/// <summary>
		/// Flag held as text and compared through a whole-value LIKE.
		/// </summary>
		public string EnviarEmail 
		{
			get 
			{
				return _enviarEmail;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_enviarEmail.Equals(value)) 
				{ 
					_enviarEmail = value; 
					PropertyHasChanged("EnviarEmail");
				}
			}
		}

		/// <summary>
		/// EmailEnviado 
		/// </summary>
		private string _emailEnviado = string.Empty;
		/// <summary>
		/// Flag held as text and compared through a whole-value LIKE.
		/// </summary>
		public string EmailEnviado 
		{
			get 
			{
				return _emailEnviado;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_emailEnviado.Equals(value)) 
				{ 
					_emailEnviado = value; 
					PropertyHasChanged("EmailEnviado");
				}
			}
		}
		
		/// <summary>
		/// EmailEnviadoDataHora De
		/// </summary>
		private string _emailEnviadoDataHoraDe = string.Empty;
		/// <summary>
		/// Lower bound for EmailEnviadoDataHora. Any time of day in the parsed value is kept, so
		/// the bound can be narrower than a whole day.
		/// </summary>
		public string EmailEnviadoDataHoraDe
		{
			get
			{
				return _emailEnviadoDataHoraDe;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_emailEnviadoDataHoraDe.Equals(value)) 
				{ 
					_emailEnviadoDataHoraDe = value; 
					PropertyHasChanged("EmailEnviadoDataHoraDe");
				}
			}
		}
		
		/// <summary>
		/// EmailEnviadoDataHora Até
		/// </summary>
		private string _emailEnviadoDataHoraAte = string.Empty;
		/// <summary>
		/// Upper bound for EmailEnviadoDataHora. Even when a time is given, GetFilter adds one day
		/// minus one millisecond to the parsed value, so the bound ends almost a full day after the
		/// entered moment.
		/// </summary>
		public string EmailEnviadoDataHoraAte
		{
			get
			{
				return _emailEnviadoDataHoraAte;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_emailEnviadoDataHoraAte.Equals(value)) 
				{ 
					_emailEnviadoDataHoraAte = value; 
					PropertyHasChanged("EmailEnviadoDataHoraAte");
				}
			}
		}

		/// <summary>
		/// Cancelado 
		/// </summary>
		private string _cancelado = string.Empty;
		/// <summary>
		/// Flag held as text and compared through a whole-value LIKE.
		/// </summary>
		public string Cancelado 
		{
			get 
			{
				return _cancelado;
			}
			set 
			{
				if (value == null) { value = string.Empty; }
				if (!_cancelado.Equals(value)) 
				{ 
					_cancelado = value; 
					PropertyHasChanged("Cancelado");
				}
			}
		}
		
		/// <summary>
		/// Generic Filter.
		/// </summary>
		private string _genericFilter = string.Empty;
		/// <summary>
		/// Single search text that GetFilter tries against many text columns at once, combined with
		/// OR inside parentheses and then ANDed with any individual criteria.
		/// </summary>
		public string GenericFilter
		{
			get
			{
				return _genericFilter;
			}
			set
			{
				if (value == null) { value = string.Empty; }
				if (!_genericFilter.Equals(value))
				{
					_genericFilter = value;
					PropertyHasChanged("GenericFilter");
				}
			}
		}
		#endregion

		#region Factory Methods
		/// <summary>
		/// Private, so callers outside the class go through New.
		/// </summary>
		private NotaFiscalEPesquisa()
		{
		}

		/// <summary>
		/// Factory method. Cria um novo objeto do tipo <see cref="NotaFiscalEPesquisa"/>.
		/// </summary>
		/// <returns>Um objeto do tipo <see cref="NotaFiscalEPesquisa"/>.</returns>
		public static NotaFiscalEPesquisa New()
		{
			// Builds the instance directly with new, so every criterion starts at its empty
			// default and Filter is empty.
			return new NotaFiscalEPesquisa();
		}
		#endregion

		#region Metodos de apoio
		/// <summary>
		/// Rotina que retorna a clausula where a partir dos filtros do objeto.
		/// </summary>
		public string GetFilter()
		{
			System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");
			// Each condition is appended with a trailing " AND ", so conditions chain without
			// tracking whether one came before; the last joiner is stripped once all conditions
			// are in.
			StringBuilder strWhere = new StringBuilder();
			string where;


			// filtros
			if (!string.IsNullOrEmpty(_numero))
				strWhere.Append(string.Format("Numero LIKE '%{0}%' AND ", FilterParser.Parse(_numero)));

			// Each string criterion is skipped when empty and otherwise passed through
			// FilterParser.Parse before being placed between quotes; the % signs around {0} decide
			// substring versus whole-value matching.
			if (!string.IsNullOrEmpty(_numeroAbreviado))
				strWhere.Append(string.Format("NumeroAbreviado LIKE '%{0}%' AND ", FilterParser.Parse(_numeroAbreviado)));

			// Guid values are formatted with their default hyphenated text and quoted. They skip
			// FilterParser because a Guid's text holds only hex digits and hyphens.
			if (_principal_EmpresasId != Guid.Empty)
				strWhere.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));

			if (_rpsId != Guid.Empty)
				strWhere.Append(string.Format("RpsId = '{0}' AND ", _rpsId));

			if (_rpsLoteId != Guid.Empty)
				strWhere.Append(string.Format("RpsLoteId = '{0}' AND ", _rpsLoteId));

			if (!string.IsNullOrEmpty(_codigoVerificacao))
				strWhere.Append(string.Format("CodigoVerificacao LIKE '%{0}%' AND ", FilterParser.Parse(_codigoVerificacao)));

			// Lower-bound date pattern, repeated for each range below. The TryParse result is
			// ignored because a failed parse sets dt to DateTime.MinValue, which the next check
			// treats as "no value".
			if (!string.IsNullOrEmpty(_dataEmissaoDe))
			{
				DateTime dt = DateTime.MinValue;
				DateTime.TryParse(_dataEmissaoDe, out dt);
				// A parse that yields exactly DateTime.MinValue is also skipped. The "s" format
				// writes yyyy-MM-ddTHH:mm:ss regardless of culture, without fractional seconds.
				if (dt != DateTime.MinValue)
					strWhere.Append(string.Format("DataEmissao >= '{0}' AND ", dt.ToString("s")));
			}
			
			if (!string.IsNullOrEmpty(_dataEmissaoAte))
			{
				DateTime dt = DateTime.MinValue;
				// For an input on day D at midnight, AddDays(1) gives D+1 at 00:00, and
				// AddMilliseconds(-1) gives D at 23:59:59.999, which "s" writes as D at 23:59:59.
				// Only a successful parse is shifted, so a failure stays at MinValue.
				if (DateTime.TryParse(_dataEmissaoAte, out dt))
					dt = dt.AddDays(1).AddMilliseconds(-1);

				// A failed parse leaves dt at MinValue, so no upper bound is added for unparsable
				// text.
				if (dt != DateTime.MinValue)
					strWhere.Append(string.Format("DataEmissao <= '{0}' AND ", dt.ToString("s")));
			}
			
			if (!string.IsNullOrEmpty(_rpsSerie))
				strWhere.Append(string.Format("RpsSerie LIKE '%{0}%' AND ", FilterParser.Parse(_rpsSerie)));

			// No % here, so RpsNumero must match whole, in contrast with the substring match on
			// RpsSerie just above.
			if (!string.IsNullOrEmpty(_rpsNumero))
				strWhere.Append(string.Format("RpsNumero LIKE '{0}' AND ", FilterParser.Parse(_rpsNumero)));

			if (!string.IsNullOrEmpty(_rpsTipo))
				strWhere.Append(string.Format("RpsTipo LIKE '{0}' AND ", FilterParser.Parse(_rpsTipo)));

			// Same lower-bound pattern, applied to RpsDataEmissao.
			if (!string.IsNullOrEmpty(_rpsDataEmissaoDe))
			{
				DateTime dt = DateTime.MinValue;
				DateTime.TryParse(_rpsDataEmissaoDe, out dt);
				if (dt != DateTime.MinValue)
					strWhere.Append(string.Format("RpsDataEmissao >= '{0}' AND ", dt.ToString("s")));
			}
			
			// Same end-of-day upper-bound pattern, applied to RpsDataEmissao.
			if (!string.IsNullOrEmpty(_rpsDataEmissaoAte))
			{
				DateTime dt = DateTime.MinValue;
				if (DateTime.TryParse(_rpsDataEmissaoAte, out dt))
					dt = dt.AddDays(1).AddMilliseconds(-1);

				if (dt != DateTime.MinValue)
					strWhere.Append(string.Format("RpsDataEmissao <= '{0}' AND ", dt.ToString("s")));
			}
			
			if (!string.IsNullOrEmpty(_codigoNaturezaOperacao))
				strWhere.Append(string.Format("CodigoNaturezaOperacao LIKE '{0}' AND ", FilterParser.Parse(_codigoNaturezaOperacao)));

			if (!string.IsNullOrEmpty(_codigoRegimeEspecialTributacao))
				strWhere.Append(string.Format("CodigoRegimeEspecialTributacao LIKE '{0}' AND ", FilterParser.Parse(_codigoRegimeEspecialTributacao)));

			if (!string.IsNullOrEmpty(_optanteSimplesNacional))
				strWhere.Append(string.Format("OptanteSimplesNacional LIKE '{0}' AND ", FilterParser.Parse(_optanteSimplesNacional)));

			if (!string.IsNullOrEmpty(_incentivadorCultural))
				strWhere.Append(string.Format("IncentivadorCultural LIKE '{0}' AND ", FilterParser.Parse(_incentivadorCultural)));

			// Competencia range, built the same way as the DataEmissao bounds.
			if (!string.IsNullOrEmpty(_competenciaDe))
			{
				DateTime dt = DateTime.MinValue;
				DateTime.TryParse(_competenciaDe, out dt);
				if (dt != DateTime.MinValue)
					strWhere.Append(string.Format("Competencia >= '{0}' AND ", dt.ToString("s")));
			}
			
			// Competencia upper bound, widened to the end of the parsed day.
			if (!string.IsNullOrEmpty(_competenciaAte))
			{
				DateTime dt = DateTime.MinValue;
				if (DateTime.TryParse(_competenciaAte, out dt))
					dt = dt.AddDays(1).AddMilliseconds(-1);

				if (dt != DateTime.MinValue)
					strWhere.Append(string.Format("Competencia <= '{0}' AND ", dt.ToString("s")));
			}
			
			if (!string.IsNullOrEmpty(_nfseSubstituida))
				strWhere.Append(string.Format("NfseSubstituida LIKE '{0}' AND ", FilterParser.Parse(_nfseSubstituida)));

			if (!string.IsNullOrEmpty(_outrasInformacoes))
				strWhere.Append(string.Format("OutrasInformacoes LIKE '%{0}%' AND ", FilterParser.Parse(_outrasInformacoes)));

			// The amount criteria from here on are plain text in a whole-value LIKE; no decimal
			// parsing happens, so the culture-specific number format of the entered text is not
			// normalised.
			if (!string.IsNullOrEmpty(_valorServicos))
				strWhere.Append(string.Format("ValorServicos LIKE '{0}' AND ", FilterParser.Parse(_valorServicos)));

			if (!string.IsNullOrEmpty(_valorDeducoes))
				strWhere.Append(string.Format("ValorDeducoes LIKE '{0}' AND ", FilterParser.Parse(_valorDeducoes)));

			if (!string.IsNullOrEmpty(_valorPis))
				strWhere.Append(string.Format("ValorPis LIKE '{0}' AND ", FilterParser.Parse(_valorPis)));

			if (!string.IsNullOrEmpty(_valorCofins))
				strWhere.Append(string.Format("ValorCofins LIKE '{0}' AND ", FilterParser.Parse(_valorCofins)));

			if (!string.IsNullOrEmpty(_valorInss))
				strWhere.Append(string.Format("ValorInss LIKE '{0}' AND ", FilterParser.Parse(_valorInss)));

			if (!string.IsNullOrEmpty(_valorIr))
				strWhere.Append(string.Format("ValorIr LIKE '{0}' AND ", FilterParser.Parse(_valorIr)));

			if (!string.IsNullOrEmpty(_valorCsll))
				strWhere.Append(string.Format("ValorCsll LIKE '{0}' AND ", FilterParser.Parse(_valorCsll)));

			if (!string.IsNullOrEmpty(_issRetido))
				strWhere.Append(string.Format("IssRetido LIKE '{0}' AND ", FilterParser.Parse(_issRetido)));

			if (!string.IsNullOrEmpty(_valorIss))
				strWhere.Append(string.Format("ValorIss LIKE '{0}' AND ", FilterParser.Parse(_valorIss)));

			if (!string.IsNullOrEmpty(_outrasRetencoes))
				strWhere.Append(string.Format("OutrasRetencoes LIKE '{0}' AND ", FilterParser.Parse(_outrasRetencoes)));

			if (!string.IsNullOrEmpty(_baseCalculo))
				strWhere.Append(string.Format("BaseCalculo LIKE '{0}' AND ", FilterParser.Parse(_baseCalculo)));

			if (!string.IsNullOrEmpty(_valorLiquidoNfse))
				strWhere.Append(string.Format("ValorLiquidoNfse LIKE '{0}' AND ", FilterParser.Parse(_valorLiquidoNfse)));

			if (!string.IsNullOrEmpty(_valorIssRetido))
				strWhere.Append(string.Format("ValorIssRetido LIKE '{0}' AND ", FilterParser.Parse(_valorIssRetido)));

			if (!string.IsNullOrEmpty(_descontoCondicionado))
				strWhere.Append(string.Format("DescontoCondicionado LIKE '{0}' AND ", FilterParser.Parse(_descontoCondicionado)));

			if (!string.IsNullOrEmpty(_descontoIncondicionado))
				strWhere.Append(string.Format("DescontoIncondicionado LIKE '{0}' AND ", FilterParser.Parse(_descontoIncondicionado)));

			if (!string.IsNullOrEmpty(_codigoCnae))
				strWhere.Append(string.Format("CodigoCnae LIKE '{0}' AND ", FilterParser.Parse(_codigoCnae)));

			// One of the code criteria that is matched as a substring; the neighbouring code
			// criteria use whole-value patterns.
			if (!string.IsNullOrEmpty(_codigoItemListaServico))
				strWhere.Append(string.Format("CodigoItemListaServico LIKE '%{0}%' AND ", FilterParser.Parse(_codigoItemListaServico)));

			if (!string.IsNullOrEmpty(_discriminacao))
				strWhere.Append(string.Format("Discriminacao LIKE '{0}' AND ", FilterParser.Parse(_discriminacao)));

			if (!string.IsNullOrEmpty(_servicoCodigoMunicipioIBGE))
				strWhere.Append(string.Format("ServicoCodigoMunicipioIBGE LIKE '{0}' AND ", FilterParser.Parse(_servicoCodigoMunicipioIBGE)));

			// The party identification and address criteria from here on mostly use substring
			// patterns; the IBGE codes and TomadorCep are the whole-value exceptions.
			if (!string.IsNullOrEmpty(_prestadorCnpj))
				strWhere.Append(string.Format("PrestadorCnpj LIKE '%{0}%' AND ", FilterParser.Parse(_prestadorCnpj)));

			if (!string.IsNullOrEmpty(_prestadorInscricaoMunicipal))
				strWhere.Append(string.Format("PrestadorInscricaoMunicipal LIKE '%{0}%' AND ", FilterParser.Parse(_prestadorInscricaoMunicipal)));

			if (!string.IsNullOrEmpty(_tomadorCpfCnpj))
				strWhere.Append(string.Format("TomadorCpfCnpj LIKE '%{0}%' AND ", FilterParser.Parse(_tomadorCpfCnpj)));

			if (!string.IsNullOrEmpty(_tomadorInscricaoMunicipal))
				strWhere.Append(string.Format("TomadorInscricaoMunicipal LIKE '%{0}%' AND ", FilterParser.Parse(_tomadorInscricaoMunicipal)));

			if (!string.IsNullOrEmpty(_tomadorRazaoSocial))
				strWhere.Append(string.Format("TomadorRazaoSocial LIKE '%{0}%' AND ", FilterParser.Parse(_tomadorRazaoSocial)));

			if (!string.IsNullOrEmpty(_tomadorEndereco))
				strWhere.Append(string.Format("TomadorEndereco LIKE '%{0}%' AND ", FilterParser.Parse(_tomadorEndereco)));

			if (!string.IsNullOrEmpty(_tomadorNumero))
				strWhere.Append(string.Format("TomadorNumero LIKE '%{0}%' AND ", FilterParser.Parse(_tomadorNumero)));

			if (!string.IsNullOrEmpty(_tomadorComplemento))
				strWhere.Append(string.Format("TomadorComplemento LIKE '%{0}%' AND ", FilterParser.Parse(_tomadorComplemento)));

			if (!string.IsNullOrEmpty(_tomadorBairro))
				strWhere.Append(string.Format("TomadorBairro LIKE '%{0}%' AND ", FilterParser.Parse(_tomadorBairro)));

			if (!string.IsNullOrEmpty(_tomadorCodigoMunicipioIBGE))
				strWhere.Append(string.Format("TomadorCodigoMunicipioIBGE LIKE '{0}' AND ", FilterParser.Parse(_tomadorCodigoMunicipioIBGE)));

			if (!string.IsNullOrEmpty(_tomadorUf))
				strWhere.Append(string.Format("TomadorUf LIKE '%{0}%' AND ", FilterParser.Parse(_tomadorUf)));

			if (!string.IsNullOrEmpty(_tomadorCep))
				strWhere.Append(string.Format("TomadorCep LIKE '{0}' AND ", FilterParser.Parse(_tomadorCep)));

			if (!string.IsNullOrEmpty(_tomadorTelefone))
				strWhere.Append(string.Format("TomadorTelefone LIKE '%{0}%' AND ", FilterParser.Parse(_tomadorTelefone)));

			if (!string.IsNullOrEmpty(_tomadorEmail))
				strWhere.Append(string.Format("TomadorEmail LIKE '%{0}%' AND ", FilterParser.Parse(_tomadorEmail)));

			if (!string.IsNullOrEmpty(_intermediarioRazaoSocial))
				strWhere.Append(string.Format("IntermediarioRazaoSocial LIKE '%{0}%' AND ", FilterParser.Parse(_intermediarioRazaoSocial)));

			if (!string.IsNullOrEmpty(_intermediarioCpfCnpj))
				strWhere.Append(string.Format("IntermediarioCpfCnpj LIKE '%{0}%' AND ", FilterParser.Parse(_intermediarioCpfCnpj)));

			if (!string.IsNullOrEmpty(_intermediarioInscricaoMunicipal))
				strWhere.Append(string.Format("IntermediarioInscricaoMunicipal LIKE '%{0}%' AND ", FilterParser.Parse(_intermediarioInscricaoMunicipal)));

			if (!string.IsNullOrEmpty(_orgaoGeradorCodigoMunicipioIBGE))
				strWhere.Append(string.Format("OrgaoGeradorCodigoMunicipioIBGE LIKE '{0}' AND ", FilterParser.Parse(_orgaoGeradorCodigoMunicipioIBGE)));

			if (!string.IsNullOrEmpty(_orgaoGeradorUf))
				strWhere.Append(string.Format("OrgaoGeradorUf LIKE '%{0}%' AND ", FilterParser.Parse(_orgaoGeradorUf)));

			if (!string.IsNullOrEmpty(_construcaoCivilCodigoObra))
				strWhere.Append(string.Format("ConstrucaoCivilCodigoObra LIKE '%{0}%' AND ", FilterParser.Parse(_construcaoCivilCodigoObra)));

			if (!string.IsNullOrEmpty(_construcaoCivilArt))
				strWhere.Append(string.Format("ConstrucaoCivilArt LIKE '%{0}%' AND ", FilterParser.Parse(_construcaoCivilArt)));

			if (!string.IsNullOrEmpty(_enviarEmail))
				strWhere.Append(string.Format("EnviarEmail LIKE '{0}' AND ", FilterParser.Parse(_enviarEmail)));

			if (!string.IsNullOrEmpty(_emailEnviado))
				strWhere.Append(string.Format("EmailEnviado LIKE '{0}' AND ", FilterParser.Parse(_emailEnviado)));

			// Lower bound for EmailEnviadoDataHora, built the same way as the other date ranges.
			if (!string.IsNullOrEmpty(_emailEnviadoDataHoraDe))
			{
				DateTime dt = DateTime.MinValue;
				DateTime.TryParse(_emailEnviadoDataHoraDe, out dt);
				if (dt != DateTime.MinValue)
					strWhere.Append(string.Format("EmailEnviadoDataHora >= '{0}' AND ", dt.ToString("s")));
			}
			
			// Upper bound for EmailEnviadoDataHora, shifted by one day minus one millisecond after
			// a successful parse.
			if (!string.IsNullOrEmpty(_emailEnviadoDataHoraAte))
			{
				DateTime dt = DateTime.MinValue;
				if (DateTime.TryParse(_emailEnviadoDataHoraAte, out dt))
					dt = dt.AddDays(1).AddMilliseconds(-1);

				if (dt != DateTime.MinValue)
					strWhere.Append(string.Format("EmailEnviadoDataHora <= '{0}' AND ", dt.ToString("s")));
			}
			
			// Last individual criterion; everything appended so far ends in " AND ", so a generic
			// group added next is joined to the earlier conditions with AND.
			if (!string.IsNullOrEmpty(_cancelado))
				strWhere.Append(string.Format("Cancelado LIKE '{0}' AND ", FilterParser.Parse(_cancelado)));

			// filtro generico
			if (this._genericFilter != string.Empty)
			{
				// Parsed once and reused in every OR term below, so each column sees the same
				// text.
				string genericFilter = FilterParser.Parse(this._genericFilter);
				strWhere.Append("(");
				// The OR terms cover the text criteria with the same substring or whole-value
				// patterns as the individual filters. The Guid ids and the date ranges are left
				// out, so the generic text never matches them.
				strWhere.Append(string.Format("Numero LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("NumeroAbreviado LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("CodigoVerificacao LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("RpsSerie LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("RpsNumero LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("RpsTipo LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("CodigoNaturezaOperacao LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("CodigoRegimeEspecialTributacao LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("OptanteSimplesNacional LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("IncentivadorCultural LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("NfseSubstituida LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("OutrasInformacoes LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("ValorServicos LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("ValorDeducoes LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("ValorPis LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("ValorCofins LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("ValorInss LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("ValorIr LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("ValorCsll LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("IssRetido LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("ValorIss LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("OutrasRetencoes LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("BaseCalculo LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("ValorLiquidoNfse LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("ValorIssRetido LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("DescontoCondicionado LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("DescontoIncondicionado LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("CodigoCnae LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("CodigoItemListaServico LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("Discriminacao LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("ServicoCodigoMunicipioIBGE LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("PrestadorCnpj LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("PrestadorInscricaoMunicipal LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("TomadorCpfCnpj LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("TomadorInscricaoMunicipal LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("TomadorRazaoSocial LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("TomadorEndereco LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("TomadorNumero LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("TomadorComplemento LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("TomadorBairro LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("TomadorCodigoMunicipioIBGE LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("TomadorUf LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("TomadorCep LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("TomadorTelefone LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("TomadorEmail LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("IntermediarioRazaoSocial LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("IntermediarioCpfCnpj LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("IntermediarioInscricaoMunicipal LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("OrgaoGeradorCodigoMunicipioIBGE LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("OrgaoGeradorUf LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("ConstrucaoCivilCodigoObra LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("ConstrucaoCivilArt LIKE '%{0}%' OR ", genericFilter));
				strWhere.Append(string.Format("EnviarEmail LIKE '{0}' OR ", genericFilter));
				strWhere.Append(string.Format("EmailEnviado LIKE '{0}' OR ", genericFilter));
				// Like every term before it, this one ends with " OR ", so the group closes as "
				// OR )", which the trimming step below relies on.
				strWhere.Append(string.Format("Cancelado LIKE '{0}' OR ", genericFilter));
				// Closing the group before trimming is what produces the " OR )" suffix checked
				// below.
				strWhere.Append(")");
			}
			
			// remove delimitadores do final do where
			where = strWhere.ToString();
			// Drops the dangling " AND " left by the last individual condition, so "Numero LIKE
			// '%12%' AND " becomes "Numero LIKE '%12%'". Every appended fragment is longer than
			// five characters, so Substring stays in range whenever where is non-empty.
			if (where != string.Empty && where.Substring(where.Length - 5, 5) == " AND ")
				where = where.Remove(where.Length - 5, 5);
			// Remove(Length - 5, 4) deletes " OR " but keeps ")", so "... Cancelado LIKE 'x' OR )"
			// becomes "... Cancelado LIKE 'x')". At most one of the two trims applies, because the
			// text ends in ")" exactly when the generic group was added.
			if (where != string.Empty && where.Substring(where.Length - 5, 5) == " OR )")
				where = where.Remove(where.Length - 5, 4);
			
			// Caches the clause so Filter returns it until the next GetFilter call; an empty
			// string means no conditions were set.
			this._filter = where;

			// Returns the same text that Filter now exposes.
			return this._filter;
		}
		#endregion
	}
	#endregion
}
