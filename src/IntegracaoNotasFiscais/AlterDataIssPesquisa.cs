/*
 * Collects search criteria as plain strings and turns them into the text of a SQL-style condition
 * over columns such as NumeroNota, Data, ValorNota and CnpjCpf. Each public property turns null
 * into an empty string and reports a change to the CSLA base only when the text really differs.
 * GetFilter reads the backing fields in declaration order and appends one condition per non-empty
 * criterion, joined by AND. It then adds an optional parenthesised OR group for the free-text
 * term, trims the trailing connector, caches the result and returns it. Filter only returns that
 * cache, so GetFilter must run after the criteria are set, and again after any change.
 */
#region Diretivas Using

using System;
using System.Collections.Generic;
using System.Text;
using Csla;
using Csla.Data;
using OtimizaCsla;

#endregion

namespace SIVPP.Library.IntegracaoNotasFiscais
{
	/// <summary>
	/// AlterDataIssPesquisa Classe de Pesquisa para o Business Object AlterDataIss
	///</summary>
	[Serializable]
	public class AlterDataIssPesquisa : BusinessBase<AlterDataIssPesquisa>, ISearchBase
	{
		#region Atributos

    /// <summary>
    /// Cache of the text last built by GetFilter. It is empty until the first call and is not
    /// refreshed when a criterion changes later; only another GetFilter call rewrites it.
    /// </summary>
    private String _filter = string.Empty;
    /// <summary>
    /// Every criterion field starts as an empty string, and its setter turns null into empty.
    /// GetFilter can therefore test them with IsNullOrEmpty, or compare with empty, without meeting
    /// null. An empty field adds no condition at all; it does not search for empty columns.
    /// </summary>
    private string _identificadorNotaISS = String.Empty;
    private string _codigoEmpresa = String.Empty;
    /// <summary>
    /// The date bounds are held as free text. GetFilter parses them with the current culture and
    /// silently drops a bound that does not parse, so the setters accept any text.
    /// </summary>
    private string _dataDe = string.Empty;
    private string _dataAte = string.Empty;
    private string _numeroNota = String.Empty;
    private string _serie = String.Empty;
    private string _valorNota = String.Empty;
    private string _valorIsentoNota = String.Empty;
    private string _aliquotaISS = String.Empty;
    private string _valorImposto = String.Empty;
    private string _valorMaterial = String.Empty;
    private string _valorBaseServicoPrestadoTerceiros = String.Empty;
    private string _aliquotaImpostoServicoTerceiros = String.Empty;
    private string _valorImpostoRetidoServicoTerceiros = String.Empty;
    private string _codigoContabilClientePlanoContas = String.Empty;
    private string _codigoLancamentoAutomaticoValorNota = String.Empty;
    private string _codigoLancamentoAutomaticoValorISS = String.Empty;
    private string _codigoLancamentoAutomaticoValorMaterial = String.Empty;
    private string _codigoLancamentoAutomaticoValorIRRF = String.Empty;
    private string _registroSequencial = String.Empty;
    private string _codigoCNPJCliente = String.Empty;
    private string _nome = String.Empty;
    private string _endereco = String.Empty;
    private string _bairro = String.Empty;
    private string _inscricaoEstadual = String.Empty;
    private string _cidade = String.Empty;
    private string _cEP = String.Empty;
    private string _uF = String.Empty;
    private string _baseInssRetido = String.Empty;
    private string _telefone = String.Empty;
    private string _cnpjCpf = String.Empty;
    private string _conta = String.Empty;
    private string _valorInssRetido = String.Empty;
    private string _valorDeducao = String.Empty;
    private string _valorIssRetido = String.Empty;
    /// <summary>
    /// Unlike every other criterion, this one is matched with equality. GetFilter escapes it by
    /// doubling single quotes instead of passing it through FilterParser.
    /// </summary>
    private string _principal_ContatosContratanteId = String.Empty;
    private string _cancelamento = String.Empty;
    private string _tipoNotaRecibo = String.Empty;
    private string _aliquotaInssRetido = String.Empty;
    private string _codigoLancamentoAutomaticoValorPIS = String.Empty;
    private string _codigoLancamentoAutomaticoValorCOFINS = String.Empty;
    private string _codigoLancAutomaticoValorCSLL = String.Empty;
    private string _valorPISRetido = String.Empty;
    private string _valorCOFINSRetido = String.Empty;
    private string _valorCSLLRetido = String.Empty;
    private string _codigoServicoSP = String.Empty;
    private string _codigoLancamentoAutomaticoSubempreitada = String.Empty;
    private string _valorSubempreitada = String.Empty;
    private string _codigoLancamentoAutomaticoISSRetido = String.Empty;
    private string _codigoLancamentoAutomaticoINSSRetido = String.Empty;
    private string _codigoModelo = String.Empty;
    private string _tipoRecolhimento = String.Empty;
    private string _numeroAIDF = String.Empty;
    private string _anoAIDF = String.Empty;
    private string _baseComDeducao = String.Empty;
    private string _codigoOperacao = String.Empty;
    private string _statusdaNotaDIEFRJ = String.Empty;
    private string _numeroInicialFormularioDIEFRJ = String.Empty;
    private string _numeroFinalFormularioDIEFRJ = String.Empty;
    /// <summary>
    /// Although named like a date, this criterion is matched as text with a contains LIKE. It is
    /// never parsed into a range.
    /// </summary>
    private string _dataExtravioCancelamentoDIEFRJ = String.Empty;
    private string _situacaoNotaCanceladaDIEFRJ = String.Empty;
    private string _valorBaseDIEFRJ = String.Empty;
    private string _valorIsentasDIEFRJ = String.Empty;
    private string _valorDeducoesDIEFRJ = String.Empty;
    private string _aliquotaDIEFRJ = String.Empty;
    private string _valorISSDIEFRJ = String.Empty;
    private string _valorISSRetidoDIEFRJ = String.Empty;
    private string _numeroDocumentoFiscalSubstituidoDIEFRJ = String.Empty;
    private string _motivoCancelamentoDIEFRJ = String.Empty;
    private string _codigoServico = String.Empty;
    private string _basePISRetido = String.Empty;
    private string _aliquotaPISRetido = String.Empty;
    private string _baseCOFINSRetido = String.Empty;
    private string _aliquotaCOFINSRetido = String.Empty;
    private string _baseCSSLRetido = String.Empty;
    private string _aliquotaCSSLRetido = String.Empty;
    private string _situacaoDocumento = String.Empty;
    private string _notaFiscalEletronica = String.Empty;
    private string _codigoVerificacao = String.Empty;
    private string _discriminacaoServico = String.Empty;
    private string _codigoSituacaoDocumento = String.Empty;
    private string _codigoFiscalServico = String.Empty;
    private string _modeloNota = String.Empty;
    private string _subserie = String.Empty;
    private string _codigoMunicipio = String.Empty;
    private string _codigoPais = String.Empty;
    private string _inscricaoSuframa = String.Empty;
    private string _codigoMunicipioIBGE = String.Empty;
    private string _codigoTipoReceita = String.Empty;
    private string _naturezaOperacao = String.Empty;
    private string _codigoCentroCusto = String.Empty;
    /// <summary>
    /// Due-date bounds. They follow exactly the parse-or-skip and end-of-day rules of _dataDe and
    /// _dataAte, but apply to the DataVencimento column.
    /// </summary>
    private string _dataVencimentoDe = String.Empty;
    private string _dataVencimentoAte = String.Empty;
    /// <summary>
    /// Free-text term. When it is non-empty, GetFilter turns it into one parenthesised OR group
    /// over five columns, placed after all other conditions.
    /// </summary>
    private String _genericFilter = String.Empty;

		#endregion

		#region Construtores

		/// <summary>
		/// Private, so code outside the class has to obtain instances through New.
		/// </summary>
		private AlterDataIssPesquisa()
        { 
            /* require new methods to create objects */
        }

		#endregion

		#region Factory Methods

		/// <summary>
		/// Returns a fresh instance with every criterion empty, so calling GetFilter on it straight
		/// away yields an empty string.
		/// </summary>
		public static AlterDataIssPesquisa New()
		{
			// Each call creates a separate object, so criteria and the cached filter are never
			// shared between two searches.
			return new AlterDataIssPesquisa();
		}

		#endregion

		#region Métodos

		/// <summary>
		/// Builds the condition text from the backing fields, not the properties, in declaration
		/// order. Each non-empty criterion appends "Column op value AND ", and the tail is trimmed
		/// at the end. The result has no leading WHERE keyword and is also stored in the filter
		/// field. With nothing set, the result is an empty string.
		/// </summary>
		public String GetFilter()
		{
			var cultInfoUS = new System.Globalization.CultureInfo("en-US");

			// All conditions accumulate here. Every piece ends with " AND ", so the next piece can
			// be appended without checking whether it is the first one.
			var strWhere = new StringBuilder();

			// Contains match: the parsed term is wrapped in % on both sides, so a term found
			// anywhere in IdentificadorNotaISS qualifies the row.
			if (!string.IsNullOrEmpty(_identificadorNotaISS))
			{
				strWhere.Append(string.Format("IdentificadorNotaISS LIKE '%{0}%' AND ", FilterParser.Parse(_identificadorNotaISS)));
			}
			// Also a contains match, so a short code such as 12 selects stored codes 123 and 512
			// as well.
			if (!string.IsNullOrEmpty(_codigoEmpresa))
			{
				strWhere.Append(string.Format("CodigoEmpresa LIKE '%{0}%' AND ", FilterParser.Parse(_codigoEmpresa)));
			}
			// Lower bound on Data. TryParse uses the current culture. On failure it leaves dataDe
			// at MinValue, which the next test treats as "no bound", so unparsable text is ignored
			// without raising an error.
			if (!string.IsNullOrEmpty(_dataDe))
			{
				var dataDe = DateTime.MinValue;
				DateTime.TryParse(_dataDe, out dataDe);
				// Text that parses to exactly MinValue is dropped as well, because it cannot be
				// told apart from a failed parse.
				if (dataDe != DateTime.MinValue)
				{
					// The sortable "s" format writes yyyy-MM-ddTHH:mm:ss, which does not depend on
					// the culture that parsed the input.
					strWhere.Append(string.Format("Data >= '{0}' AND ", dataDe.ToString("s")));
				}
			}
			// Upper bound on Data, made inclusive of the whole day that was entered.
			if (!string.IsNullOrEmpty(_dataAte))
			{
				var dataAte = DateTime.MinValue;
				if (DateTime.TryParse(_dataAte, out dataAte))
				{
					// Moving to one millisecond before the next midnight makes a bare date include
					// its whole day: midnight becomes 23:59:59.999 of the same day, and "s" then
					// prints 23:59:59 because it drops milliseconds. Text that carries a time of
					// day is shifted too, so 10:30 becomes 10:29:59.999 on the following day.
					// Input on the last representable day makes AddDays throw
					// ArgumentOutOfRangeException.
					dataAte = dataAte.AddDays(1).AddMilliseconds(-1);
				}
				// dataAte is still MinValue only when parsing failed, so an unparsable upper bound
				// adds no condition.
				if (dataAte != DateTime.MinValue)
				{
					strWhere.Append(string.Format("Data <= '{0}' AND ", dataAte.ToString("s")));
				}
			}

            // Whole-pattern match: no % is added, so NumeroNota must match the parsed term as an
            // entire pattern. With a term free of wildcards this acts like equality, so 15 does
            // not select 150.
            if (!string.IsNullOrEmpty(_numeroNota))
            {
                strWhere.Append(string.Format("NumeroNota LIKE '{0}' AND ", FilterParser.Parse(_numeroNota)));
            }
            // Serie uses a contains match, unlike NumeroNota just above.
            if (!string.IsNullOrEmpty(_serie))
            {
                strWhere.Append(string.Format("Serie LIKE '%{0}%' AND ", FilterParser.Parse(_serie)));
            }
            // Whole-pattern match, so a partial amount such as 10 does not select a stored 105
            // unless the term carries wildcards.
            if (!string.IsNullOrEmpty(_valorNota))
            {
                strWhere.Append(string.Format("ValorNota LIKE '{0}' AND ", FilterParser.Parse(_valorNota)));
            }
            // Contains match, in contrast with ValorNota, so any stored value whose text contains
            // the term qualifies.
            if (!string.IsNullOrEmpty(_valorIsentoNota))
            {
                strWhere.Append(string.Format("ValorIsentoNota LIKE '%{0}%' AND ", FilterParser.Parse(_valorIsentoNota)));
            }
            // Whole-pattern match on AliquotaISS; a partial rate does not select rows.
            if (!string.IsNullOrEmpty(_aliquotaISS))
            {
                strWhere.Append(string.Format("AliquotaISS LIKE '{0}' AND ", FilterParser.Parse(_aliquotaISS)));
            }
            // Whole-pattern match on ValorImposto, the same form as ValorNota.
            if (!string.IsNullOrEmpty(_valorImposto))
            {
                strWhere.Append(string.Format("ValorImposto LIKE '{0}' AND ", FilterParser.Parse(_valorImposto)));
            }
            // Contains match on ValorMaterial, unlike the whole-pattern ValorImposto before it.
            if (!string.IsNullOrEmpty(_valorMaterial))
            {
                strWhere.Append(string.Format("ValorMaterial LIKE '%{0}%' AND ", FilterParser.Parse(_valorMaterial)));
            }
            // The three ServicoTerceiros conditions here all use the whole-pattern form, without
            // %.
            if (!string.IsNullOrEmpty(_valorBaseServicoPrestadoTerceiros))
            {
                strWhere.Append(string.Format("ValorBaseServicoPrestadoTerceiros LIKE '{0}' AND ", FilterParser.Parse(_valorBaseServicoPrestadoTerceiros)));
            }
            if (!string.IsNullOrEmpty(_aliquotaImpostoServicoTerceiros))
            {
                strWhere.Append(string.Format("AliquotaImpostoServicoTerceiros LIKE '{0}' AND ", FilterParser.Parse(_aliquotaImpostoServicoTerceiros)));
            }
            if (!string.IsNullOrEmpty(_valorImpostoRetidoServicoTerceiros))
            {
                strWhere.Append(string.Format("ValorImpostoRetidoServicoTerceiros LIKE '{0}' AND ", FilterParser.Parse(_valorImpostoRetidoServicoTerceiros)));
            }
            // Contains match. From here on, conditions use the %term% form unless noted otherwise.
            if (!string.IsNullOrEmpty(_codigoContabilClientePlanoContas))
            {
                strWhere.Append(string.Format("CodigoContabilClientePlanoContas LIKE '%{0}%' AND ", FilterParser.Parse(_codigoContabilClientePlanoContas)));
            }
            // The CodigoLancamentoAutomatico conditions here and further down each add an
            // independent contains condition. Setting two of them therefore requires a row to
            // match both.
            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoValorNota))
            {
                strWhere.Append(string.Format("CodigoLancamentoAutomaticoValorNota LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoValorNota)));
            }
            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoValorISS))
            {
                strWhere.Append(string.Format("CodigoLancamentoAutomaticoValorISS LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoValorISS)));
            }
            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoValorMaterial))
            {
                strWhere.Append(string.Format("CodigoLancamentoAutomaticoValorMaterial LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoValorMaterial)));
            }
            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoValorIRRF))
            {
                strWhere.Append(string.Format("CodigoLancamentoAutomaticoValorIRRF LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoValorIRRF)));
            }
            // Contains match on a text column, not a numeric comparison, so 5 also selects 15 and
            // 50.
            if (!string.IsNullOrEmpty(_registroSequencial))
            {
                strWhere.Append(string.Format("RegistroSequencial LIKE '%{0}%' AND ", FilterParser.Parse(_registroSequencial)));
            }
            // CodigoCNPJCliente is also one of the columns that the generic term searches. When
            // both are set, both conditions must hold.
            if (!string.IsNullOrEmpty(_codigoCNPJCliente))
            {
                strWhere.Append(string.Format("CodigoCNPJCliente LIKE '%{0}%' AND ", FilterParser.Parse(_codigoCNPJCliente)));
            }
            // Nome, Endereco, Bairro, InscricaoEstadual, Cidade, CEP and UF that follow are all
            // contains matches.
            if (!string.IsNullOrEmpty(_nome))
            {
                strWhere.Append(string.Format("Nome LIKE '%{0}%' AND ", FilterParser.Parse(_nome)));
            }
            if (!string.IsNullOrEmpty(_endereco))
            {
                strWhere.Append(string.Format("Endereco LIKE '%{0}%' AND ", FilterParser.Parse(_endereco)));
            }
            if (!string.IsNullOrEmpty(_bairro))
            {
                strWhere.Append(string.Format("Bairro LIKE '%{0}%' AND ", FilterParser.Parse(_bairro)));
            }
            if (!string.IsNullOrEmpty(_inscricaoEstadual))
            {
                strWhere.Append(string.Format("InscricaoEstadual LIKE '%{0}%' AND ", FilterParser.Parse(_inscricaoEstadual)));
            }
            if (!string.IsNullOrEmpty(_cidade))
            {
                strWhere.Append(string.Format("Cidade LIKE '%{0}%' AND ", FilterParser.Parse(_cidade)));
            }
            if (!string.IsNullOrEmpty(_cEP))
            {
                strWhere.Append(string.Format("CEP LIKE '%{0}%' AND ", FilterParser.Parse(_cEP)));
            }
            if (!string.IsNullOrEmpty(_uF))
            {
                strWhere.Append(string.Format("UF LIKE '%{0}%' AND ", FilterParser.Parse(_uF)));
            }
            // BaseInssRetido is a whole-pattern match, whereas ValorInssRetido and
            // AliquotaInssRetido further down are contains matches.
            if (!string.IsNullOrEmpty(_baseInssRetido))
            {
                strWhere.Append(string.Format("BaseInssRetido LIKE '{0}' AND ", FilterParser.Parse(_baseInssRetido)));
            }
            if (!string.IsNullOrEmpty(_telefone))
            {
                strWhere.Append(string.Format("Telefone LIKE '%{0}%' AND ", FilterParser.Parse(_telefone)));
            }
            // CnpjCpf is also searched by the generic term, with the same contains form.
            if (!string.IsNullOrEmpty(_cnpjCpf))
            {
                strWhere.Append(string.Format("CnpjCpf LIKE '%{0}%' AND ", FilterParser.Parse(_cnpjCpf)));
            }
            if (!string.IsNullOrEmpty(_conta))
            {
                strWhere.Append(string.Format("Conta LIKE '%{0}%' AND ", FilterParser.Parse(_conta)));
            }
            if (!string.IsNullOrEmpty(_valorInssRetido))
            {
                strWhere.Append(string.Format("ValorInssRetido LIKE '%{0}%' AND ", FilterParser.Parse(_valorInssRetido)));
            }
            if (!string.IsNullOrEmpty(_valorDeducao))
            {
                strWhere.Append(string.Format("ValorDeducao LIKE '%{0}%' AND ", FilterParser.Parse(_valorDeducao)));
            }
            if (!string.IsNullOrEmpty(_valorIssRetido))
            {
                strWhere.Append(string.Format("ValorIssRetido LIKE '%{0}%' AND ", FilterParser.Parse(_valorIssRetido)));
            }
            // Uses = instead of LIKE and skips FilterParser. The raw text only has each single
            // quote doubled, so it stays inside the SQL literal: a'b is written as 'a''b'. Only an
            // exact stored value selects rows.
            if (!string.IsNullOrEmpty(_principal_ContatosContratanteId))
            {
                strWhere.Append(string.Format("Principal_ContatosContratanteId = '{0}' AND ", _principal_ContatosContratanteId.Replace("'", "''")));
            }
            if (!string.IsNullOrEmpty(_cancelamento))
            {
                strWhere.Append(string.Format("Cancelamento LIKE '%{0}%' AND ", FilterParser.Parse(_cancelamento)));
            }
            if (!string.IsNullOrEmpty(_tipoNotaRecibo))
            {
                strWhere.Append(string.Format("TipoNotaRecibo LIKE '%{0}%' AND ", FilterParser.Parse(_tipoNotaRecibo)));
            }
            if (!string.IsNullOrEmpty(_aliquotaInssRetido))
            {
                strWhere.Append(string.Format("AliquotaInssRetido LIKE '%{0}%' AND ", FilterParser.Parse(_aliquotaInssRetido)));
            }
            // The PIS, COFINS and CSLL posting codes are contains matches. The CSLL column is
            // written with the shorter name CodigoLancAutomaticoValorCSLL.
            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoValorPIS))
            {
                strWhere.Append(string.Format("CodigoLancamentoAutomaticoValorPIS LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoValorPIS)));
            }
            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoValorCOFINS))
            {
                strWhere.Append(string.Format("CodigoLancamentoAutomaticoValorCOFINS LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoValorCOFINS)));
            }
            if (!string.IsNullOrEmpty(_codigoLancAutomaticoValorCSLL))
            {
                strWhere.Append(string.Format("CodigoLancAutomaticoValorCSLL LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancAutomaticoValorCSLL)));
            }
            // The three retained-value conditions for PIS, COFINS and CSLL are whole-pattern
            // matches, unlike ValorIssRetido and ValorInssRetido above.
            if (!string.IsNullOrEmpty(_valorPISRetido))
            {
                strWhere.Append(string.Format("ValorPISRetido LIKE '{0}' AND ", FilterParser.Parse(_valorPISRetido)));
            }
            if (!string.IsNullOrEmpty(_valorCOFINSRetido))
            {
                strWhere.Append(string.Format("ValorCOFINSRetido LIKE '{0}' AND ", FilterParser.Parse(_valorCOFINSRetido)));
            }
            if (!string.IsNullOrEmpty(_valorCSLLRetido))
            {
                strWhere.Append(string.Format("ValorCSLLRetido LIKE '{0}' AND ", FilterParser.Parse(_valorCSLLRetido)));
            }
            if (!string.IsNullOrEmpty(_codigoServicoSP))
            {
                strWhere.Append(string.Format("CodigoServicoSP LIKE '%{0}%' AND ", FilterParser.Parse(_codigoServicoSP)));
            }
            // The Subempreitada code and value and the ISSRetido and INSSRetido codes that follow
            // all use contains matches.
            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoSubempreitada))
            {
                strWhere.Append(string.Format("CodigoLancamentoAutomaticoSubempreitada LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoSubempreitada)));
            }
            if (!string.IsNullOrEmpty(_valorSubempreitada))
            {
                strWhere.Append(string.Format("ValorSubempreitada LIKE '%{0}%' AND ", FilterParser.Parse(_valorSubempreitada)));
            }
            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoISSRetido))
            {
                strWhere.Append(string.Format("CodigoLancamentoAutomaticoISSRetido LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoISSRetido)));
            }
            if (!string.IsNullOrEmpty(_codigoLancamentoAutomaticoINSSRetido))
            {
                strWhere.Append(string.Format("CodigoLancamentoAutomaticoINSSRetido LIKE '%{0}%' AND ", FilterParser.Parse(_codigoLancamentoAutomaticoINSSRetido)));
            }
            if (!string.IsNullOrEmpty(_codigoModelo))
            {
                strWhere.Append(string.Format("CodigoModelo LIKE '%{0}%' AND ", FilterParser.Parse(_codigoModelo)));
            }
            if (!string.IsNullOrEmpty(_tipoRecolhimento))
            {
                strWhere.Append(string.Format("TipoRecolhimento LIKE '%{0}%' AND ", FilterParser.Parse(_tipoRecolhimento)));
            }
            if (!string.IsNullOrEmpty(_numeroAIDF))
            {
                strWhere.Append(string.Format("NumeroAIDF LIKE '%{0}%' AND ", FilterParser.Parse(_numeroAIDF)));
            }
            // AnoAIDF is matched as text, not as a numeric range, so a term of 20 selects any
            // stored text containing 20.
            if (!string.IsNullOrEmpty(_anoAIDF))
            {
                strWhere.Append(string.Format("AnoAIDF LIKE '%{0}%' AND ", FilterParser.Parse(_anoAIDF)));
            }
            if (!string.IsNullOrEmpty(_baseComDeducao))
            {
                strWhere.Append(string.Format("BaseComDeducao LIKE '%{0}%' AND ", FilterParser.Parse(_baseComDeducao)));
            }
            if (!string.IsNullOrEmpty(_codigoOperacao))
            {
                strWhere.Append(string.Format("CodigoOperacao LIKE '%{0}%' AND ", FilterParser.Parse(_codigoOperacao)));
            }
            // Every DIEFRJ condition in this block is a contains match, including the
            // numeric-looking ones such as ValorBaseDIEFRJ and AliquotaDIEFRJ.
            if (!string.IsNullOrEmpty(_statusdaNotaDIEFRJ))
            {
                strWhere.Append(string.Format("StatusdaNotaDIEFRJ LIKE '%{0}%' AND ", FilterParser.Parse(_statusdaNotaDIEFRJ)));
            }
            // The initial and final form numbers are separate contains matches, not a range
            // between them.
            if (!string.IsNullOrEmpty(_numeroInicialFormularioDIEFRJ))
            {
                strWhere.Append(string.Format("NumeroInicialFormularioDIEFRJ LIKE '%{0}%' AND ", FilterParser.Parse(_numeroInicialFormularioDIEFRJ)));
            }
            if (!string.IsNullOrEmpty(_numeroFinalFormularioDIEFRJ))
            {
                strWhere.Append(string.Format("NumeroFinalFormularioDIEFRJ LIKE '%{0}%' AND ", FilterParser.Parse(_numeroFinalFormularioDIEFRJ)));
            }
            // The column name refers to a date, but the value is matched as text with a contains
            // LIKE and is not parsed.
            if (!string.IsNullOrEmpty(_dataExtravioCancelamentoDIEFRJ))
            {
                strWhere.Append(string.Format("DataExtravioCancelamentoDIEFRJ LIKE '%{0}%' AND ", FilterParser.Parse(_dataExtravioCancelamentoDIEFRJ)));
            }
            if (!string.IsNullOrEmpty(_situacaoNotaCanceladaDIEFRJ))
            {
                strWhere.Append(string.Format("SituacaoNotaCanceladaDIEFRJ LIKE '%{0}%' AND ", FilterParser.Parse(_situacaoNotaCanceladaDIEFRJ)));
            }
            if (!string.IsNullOrEmpty(_valorBaseDIEFRJ))
            {
                strWhere.Append(string.Format("ValorBaseDIEFRJ LIKE '%{0}%' AND ", FilterParser.Parse(_valorBaseDIEFRJ)));
            }
            if (!string.IsNullOrEmpty(_valorIsentasDIEFRJ))
            {
                strWhere.Append(string.Format("ValorIsentasDIEFRJ LIKE '%{0}%' AND ", FilterParser.Parse(_valorIsentasDIEFRJ)));
            }
            if (!string.IsNullOrEmpty(_valorDeducoesDIEFRJ))
            {
                strWhere.Append(string.Format("ValorDeducoesDIEFRJ LIKE '%{0}%' AND ", FilterParser.Parse(_valorDeducoesDIEFRJ)));
            }
            if (!string.IsNullOrEmpty(_aliquotaDIEFRJ))
            {
                strWhere.Append(string.Format("AliquotaDIEFRJ LIKE '%{0}%' AND ", FilterParser.Parse(_aliquotaDIEFRJ)));
            }
            if (!string.IsNullOrEmpty(_valorISSDIEFRJ))
            {
                strWhere.Append(string.Format("ValorISSDIEFRJ LIKE '%{0}%' AND ", FilterParser.Parse(_valorISSDIEFRJ)));
            }
            if (!string.IsNullOrEmpty(_valorISSRetidoDIEFRJ))
            {
                strWhere.Append(string.Format("ValorISSRetidoDIEFRJ LIKE '%{0}%' AND ", FilterParser.Parse(_valorISSRetidoDIEFRJ)));
            }
            if (!string.IsNullOrEmpty(_numeroDocumentoFiscalSubstituidoDIEFRJ))
            {
                strWhere.Append(string.Format("NumeroDocumentoFiscalSubstituidoDIEFRJ LIKE '%{0}%' AND ", FilterParser.Parse(_numeroDocumentoFiscalSubstituidoDIEFRJ)));
            }
            if (!string.IsNullOrEmpty(_motivoCancelamentoDIEFRJ))
            {
                strWhere.Append(string.Format("MotivoCancelamentoDIEFRJ LIKE '%{0}%' AND ", FilterParser.Parse(_motivoCancelamentoDIEFRJ)));
            }
            if (!string.IsNullOrEmpty(_codigoServico))
            {
                strWhere.Append(string.Format("CodigoServico LIKE '%{0}%' AND ", FilterParser.Parse(_codigoServico)));
            }
            // The base and rate conditions for PIS, COFINS and CSSL below are all whole-pattern
            // matches. The CSSL spelling is written into the column names exactly as it stands.
            if (!string.IsNullOrEmpty(_basePISRetido))
            {
                strWhere.Append(string.Format("BasePISRetido LIKE '{0}' AND ", FilterParser.Parse(_basePISRetido)));
            }
            if (!string.IsNullOrEmpty(_aliquotaPISRetido))
            {
                strWhere.Append(string.Format("AliquotaPISRetido LIKE '{0}' AND ", FilterParser.Parse(_aliquotaPISRetido)));
            }
            if (!string.IsNullOrEmpty(_baseCOFINSRetido))
            {
                strWhere.Append(string.Format("BaseCOFINSRetido LIKE '{0}' AND ", FilterParser.Parse(_baseCOFINSRetido)));
            }
            if (!string.IsNullOrEmpty(_aliquotaCOFINSRetido))
            {
                strWhere.Append(string.Format("AliquotaCOFINSRetido LIKE '{0}' AND ", FilterParser.Parse(_aliquotaCOFINSRetido)));
            }
            if (!string.IsNullOrEmpty(_baseCSSLRetido))
            {
                strWhere.Append(string.Format("BaseCSSLRetido LIKE '{0}' AND ", FilterParser.Parse(_baseCSSLRetido)));
            }
            if (!string.IsNullOrEmpty(_aliquotaCSSLRetido))
            {
                strWhere.Append(string.Format("AliquotaCSSLRetido LIKE '{0}' AND ", FilterParser.Parse(_aliquotaCSSLRetido)));
            }
            if (!string.IsNullOrEmpty(_situacaoDocumento))
            {
                strWhere.Append(string.Format("SituacaoDocumento LIKE '%{0}%' AND ", FilterParser.Parse(_situacaoDocumento)));
            }
            if (!string.IsNullOrEmpty(_notaFiscalEletronica))
            {
                strWhere.Append(string.Format("NotaFiscalEletronica LIKE '%{0}%' AND ", FilterParser.Parse(_notaFiscalEletronica)));
            }
            if (!string.IsNullOrEmpty(_codigoVerificacao))
            {
                strWhere.Append(string.Format("CodigoVerificacao LIKE '%{0}%' AND ", FilterParser.Parse(_codigoVerificacao)));
            }
            if (!string.IsNullOrEmpty(_discriminacaoServico))
            {
                strWhere.Append(string.Format("DiscriminacaoServico LIKE '%{0}%' AND ", FilterParser.Parse(_discriminacaoServico)));
            }
            if (!string.IsNullOrEmpty(_codigoSituacaoDocumento))
            {
                strWhere.Append(string.Format("CodigoSituacaoDocumento LIKE '%{0}%' AND ", FilterParser.Parse(_codigoSituacaoDocumento)));
            }
            if (!string.IsNullOrEmpty(_codigoFiscalServico))
            {
                strWhere.Append(string.Format("CodigoFiscalServico LIKE '%{0}%' AND ", FilterParser.Parse(_codigoFiscalServico)));
            }
            if (!string.IsNullOrEmpty(_modeloNota))
            {
                strWhere.Append(string.Format("ModeloNota LIKE '%{0}%' AND ", FilterParser.Parse(_modeloNota)));
            }
            if (!string.IsNullOrEmpty(_subserie))
            {
                strWhere.Append(string.Format("Subserie LIKE '%{0}%' AND ", FilterParser.Parse(_subserie)));
            }
            // CodigoMunicipio and CodigoMunicipioIBGE are whole-pattern matches, while CodigoPais
            // between them is a contains match.
            if (!string.IsNullOrEmpty(_codigoMunicipio))
            {
                strWhere.Append(string.Format("CodigoMunicipio LIKE '{0}' AND ", FilterParser.Parse(_codigoMunicipio)));
            }
            if (!string.IsNullOrEmpty(_codigoPais))
            {
                strWhere.Append(string.Format("CodigoPais LIKE '%{0}%' AND ", FilterParser.Parse(_codigoPais)));
            }
            if (!string.IsNullOrEmpty(_inscricaoSuframa))
            {
                strWhere.Append(string.Format("InscricaoSuframa LIKE '%{0}%' AND ", FilterParser.Parse(_inscricaoSuframa)));
            }
            if (!string.IsNullOrEmpty(_codigoMunicipioIBGE))
            {
                strWhere.Append(string.Format("CodigoMunicipioIBGE LIKE '{0}' AND ", FilterParser.Parse(_codigoMunicipioIBGE)));
            }
            if (!string.IsNullOrEmpty(_codigoTipoReceita))
            {
                strWhere.Append(string.Format("CodigoTipoReceita LIKE '%{0}%' AND ", FilterParser.Parse(_codigoTipoReceita)));
            }
            if (!string.IsNullOrEmpty(_naturezaOperacao))
            {
                strWhere.Append(string.Format("NaturezaOperacao LIKE '%{0}%' AND ", FilterParser.Parse(_naturezaOperacao)));
            }
            if (!string.IsNullOrEmpty(_codigoCentroCusto))
            {
                strWhere.Append(string.Format("CodigoCentroCusto LIKE '%{0}%' AND ", FilterParser.Parse(_codigoCentroCusto)));
            }
            // Due-date lower bound, with the same parse-or-skip rule as the Data lower bound:
            // unparsable text or MinValue adds nothing.
            if (!string.IsNullOrEmpty(_dataVencimentoDe))
            {
                DateTime dataDe = DateTime.MinValue;
                DateTime.TryParse(_dataVencimentoDe, out dataDe);
                if (dataDe != DateTime.MinValue)
                {
                    strWhere.Append(string.Format("DataVencimento >= '{0}' AND ", dataDe.ToString("s")));
                }
            }
            if (!string.IsNullOrEmpty(_dataVencimentoAte))
            {
                DateTime dataAte = DateTime.MinValue;
                // Same end-of-day widening as the Data upper bound, so midnight becomes
                // 23:59:59.999 of that day, and "s" prints it without milliseconds.
                if (DateTime.TryParse(_dataVencimentoAte, out dataAte))
                {
                    dataAte = dataAte.AddDays(1).AddMilliseconds(-1);
                }
                if (dataAte != DateTime.MinValue)
                {
                    strWhere.Append(string.Format("DataVencimento <= '{0}' AND ", dataAte.ToString("s")));
                }
            }

            // The setter never stores null, so comparing with empty is enough here. The group is
            // appended only after all field conditions, so any earlier " AND " now links those
            // conditions to the group.
            if (_genericFilter != string.Empty)
            {
                // The parsed form is kept in a local, so the field keeps the text as entered.
                string genericFilter = FilterParser.Parse(_genericFilter);
                // The opening parenthesis keeps the OR alternatives together. Without it, AND
                // would bind tighter, and the earlier conditions would only restrict the first
                // alternative.
                strWhere.Append("(");
                // NumeroNota and ValorNota use the same whole-pattern form as their own criteria,
                // while Serie, CodigoCNPJCliente and CnpjCpf use contains.
                strWhere.Append(string.Format("NumeroNota LIKE '{0}' OR ", genericFilter));
                strWhere.Append(string.Format("Serie LIKE '%{0}%' OR ", genericFilter));
                strWhere.Append(string.Format("ValorNota LIKE '{0}' OR ", genericFilter));
                strWhere.Append(string.Format("CodigoCNPJCliente LIKE '%{0}%' OR ", genericFilter));
                strWhere.Append(string.Format("CnpjCpf LIKE '%{0}%' OR ", genericFilter));
                // Closing right after the last " OR " leaves " OR )" at the end; the second trim
                // below removes that connector.
                strWhere.Append(")");
            }


			// Every criterion piece ends with " AND ", and the generic group ends with " OR )". At
			// most one of the two trims below can match, depending on whether the generic term was
			// set.
			var filter = strWhere.ToString();
			// The empty check guards Substring: any non-empty text holds at least one full
			// condition and is longer than five characters. Example: with only Nome set, the text
			// ends in " AND ", which is cut, leaving just the Nome condition.
			if (filter != String.Empty && filter.Substring(filter.Length - 5, 5) == " AND ")
			{
				filter = filter.Remove(filter.Length - 5, 5);
			}
            // When the generic group was added, the AND trim above did not match, because the text
            // ends with " OR )". This trim handles that case instead.
            if (filter != String.Empty && filter.Substring(filter.Length - 5, 5) == " OR )")
            {
                // Removes four characters starting five from the end, which is " OR " but not the
                // closing parenthesis. "... CnpjCpf LIKE '%t%' OR )" becomes "... CnpjCpf LIKE
                // '%t%')".
                filter = filter.Remove(filter.Length - 5, 4);
            }


            // Cached so that Filter returns the same text until GetFilter runs again.
            this._filter = filter;

            return this._filter;
		}

        #endregion


        #region Properties

        /// <summary>
        /// Returns the text from the latest GetFilter call, or an empty string before any call. It
        /// does not rebuild, so changes to the criteria show up here only after GetFilter is called
        /// again.
        /// </summary>
        public String Filter
        {
            get
            {
                return this._filter;
            }
        }

        /// <summary>
        /// Setter pattern shared by every criterion below: null becomes empty, and an unchanged
        /// value is skipped. Only a real change calls PropertyHasChanged, which in CSLA marks the
        /// object dirty, checks the property's rules and raises PropertyChanged. This one feeds the
        /// contains match on IdentificadorNotaISS.
        /// </summary>
        public string IdentificadorNotaISS
        {
            get { return this._identificadorNotaISS; }
            set
            {
                // Turning null into empty keeps the field non-null, which both the Equals call
                // below and GetFilter's emptiness tests rely on.
                if (value == null)
                {
                    value = String.Empty;
                }

                // Equals is called on the current field, which is never null, so the comparison
                // cannot throw. It is ordinal, so a change of letter case alone counts as a
                // change.
                if (!this._identificadorNotaISS.Equals(value))
                {
                    this._identificadorNotaISS = value;
                    this.PropertyHasChanged("IdentificadorNotaISS");
                }
            }
        }

        /// <summary>
        /// Feeds the contains match on CodigoEmpresa. Setting it back to empty removes the
        /// condition on the next GetFilter call.
        /// </summary>
        public string CodigoEmpresa
        {
            get { return this._codigoEmpresa; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoEmpresa.Equals(value))
                {
                    this._codigoEmpresa = value;
                    this.PropertyHasChanged("CodigoEmpresa");
                }
            }
        }

        /// <summary>
        /// Lower date bound as free text. It is parsed only inside GetFilter, so an invalid value
        /// is accepted here and later ignored without an error.
        /// </summary>
        public string DataDe
        {
            get { return this._dataDe; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                // Comparing before assigning keeps a repeated assignment of the same date text
                // from marking the object dirty.
                if (!this._dataDe.Equals(value))
                {
                    this._dataDe = value;
                    this.PropertyHasChanged("DataDe");
                }
            }
        }

        /// <summary>
        /// Upper date bound as text. GetFilter widens a bare date to the last moment of that day,
        /// so the day given is included.
        /// </summary>
        public string DataAte
        {
            get { return this._dataAte; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._dataAte.Equals(value))
                {
                    this._dataAte = value;
                    this.PropertyHasChanged("DataAte");
                }
            }
        }

        /// <summary>
        /// Used twice by GetFilter: as its own whole-pattern condition and, independently, inside
        /// the generic OR group when GenericFilter is set.
        /// </summary>
        public string NumeroNota
        {
            get { return this._numeroNota; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._numeroNota.Equals(value))
                {
                    this._numeroNota = value;
                    this.PropertyHasChanged("NumeroNota");
                }
            }
        }

        /// <summary>
        /// Feeds the contains match on Serie; the generic term also searches Serie in the same
        /// form.
        /// </summary>
        public string Serie
        {
            get { return this._serie; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._serie.Equals(value))
                {
                    this._serie = value;
                    this.PropertyHasChanged("Serie");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match on ValorNota, so a partial amount does not select rows. The
        /// generic term also searches this column.
        /// </summary>
        public string ValorNota
        {
            get { return this._valorNota; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorNota.Equals(value))
                {
                    this._valorNota = value;
                    this.PropertyHasChanged("ValorNota");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match, unlike ValorNota, so any stored value containing the text
        /// qualifies.
        /// </summary>
        public string ValorIsentoNota
        {
            get { return this._valorIsentoNota; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorIsentoNota.Equals(value))
                {
                    this._valorIsentoNota = value;
                    this.PropertyHasChanged("ValorIsentoNota");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match on AliquotaISS.
        /// </summary>
        public string AliquotaISS
        {
            get { return this._aliquotaISS; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._aliquotaISS.Equals(value))
                {
                    this._aliquotaISS = value;
                    this.PropertyHasChanged("AliquotaISS");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match on ValorImposto; an empty value adds nothing rather than
        /// matching empty columns.
        /// </summary>
        public string ValorImposto
        {
            get { return this._valorImposto; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorImposto.Equals(value))
                {
                    this._valorImposto = value;
                    this.PropertyHasChanged("ValorImposto");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on ValorMaterial.
        /// </summary>
        public string ValorMaterial
        {
            get { return this._valorMaterial; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorMaterial.Equals(value))
                {
                    this._valorMaterial = value;
                    this.PropertyHasChanged("ValorMaterial");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match; all three ServicoTerceiros criteria use this form.
        /// </summary>
        public string ValorBaseServicoPrestadoTerceiros
        {
            get { return this._valorBaseServicoPrestadoTerceiros; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorBaseServicoPrestadoTerceiros.Equals(value))
                {
                    this._valorBaseServicoPrestadoTerceiros = value;
                    this.PropertyHasChanged("ValorBaseServicoPrestadoTerceiros");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match on AliquotaImpostoServicoTerceiros.
        /// </summary>
        public string AliquotaImpostoServicoTerceiros
        {
            get { return this._aliquotaImpostoServicoTerceiros; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._aliquotaImpostoServicoTerceiros.Equals(value))
                {
                    this._aliquotaImpostoServicoTerceiros = value;
                    this.PropertyHasChanged("AliquotaImpostoServicoTerceiros");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match on ValorImpostoRetidoServicoTerceiros.
        /// </summary>
        public string ValorImpostoRetidoServicoTerceiros
        {
            get { return this._valorImpostoRetidoServicoTerceiros; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorImpostoRetidoServicoTerceiros.Equals(value))
                {
                    this._valorImpostoRetidoServicoTerceiros = value;
                    this.PropertyHasChanged("ValorImpostoRetidoServicoTerceiros");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoContabilClientePlanoContas.
        /// </summary>
        public string CodigoContabilClientePlanoContas
        {
            get { return this._codigoContabilClientePlanoContas; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoContabilClientePlanoContas.Equals(value))
                {
                    this._codigoContabilClientePlanoContas = value;
                    this.PropertyHasChanged("CodigoContabilClientePlanoContas");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match. Each CodigoLancamentoAutomatico criterion is a separate AND
        /// condition, so setting several of them narrows the result.
        /// </summary>
        public string CodigoLancamentoAutomaticoValorNota
        {
            get { return this._codigoLancamentoAutomaticoValorNota; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoLancamentoAutomaticoValorNota.Equals(value))
                {
                    this._codigoLancamentoAutomaticoValorNota = value;
                    this.PropertyHasChanged("CodigoLancamentoAutomaticoValorNota");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoLancamentoAutomaticoValorISS.
        /// </summary>
        public string CodigoLancamentoAutomaticoValorISS
        {
            get { return this._codigoLancamentoAutomaticoValorISS; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoLancamentoAutomaticoValorISS.Equals(value))
                {
                    this._codigoLancamentoAutomaticoValorISS = value;
                    this.PropertyHasChanged("CodigoLancamentoAutomaticoValorISS");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoLancamentoAutomaticoValorMaterial.
        /// </summary>
        public string CodigoLancamentoAutomaticoValorMaterial
        {
            get { return this._codigoLancamentoAutomaticoValorMaterial; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoLancamentoAutomaticoValorMaterial.Equals(value))
                {
                    this._codigoLancamentoAutomaticoValorMaterial = value;
                    this.PropertyHasChanged("CodigoLancamentoAutomaticoValorMaterial");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoLancamentoAutomaticoValorIRRF.
        /// </summary>
        public string CodigoLancamentoAutomaticoValorIRRF
        {
            get { return this._codigoLancamentoAutomaticoValorIRRF; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoLancamentoAutomaticoValorIRRF.Equals(value))
                {
                    this._codigoLancamentoAutomaticoValorIRRF = value;
                    this.PropertyHasChanged("CodigoLancamentoAutomaticoValorIRRF");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on text, so 5 also selects 15 or 50.
        /// </summary>
        public string RegistroSequencial
        {
            get { return this._registroSequencial; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._registroSequencial.Equals(value))
                {
                    this._registroSequencial = value;
                    this.PropertyHasChanged("RegistroSequencial");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match. When GenericFilter is also set, both this condition and the
        /// generic group must hold, since they are joined by AND.
        /// </summary>
        public string CodigoCNPJCliente
        {
            get { return this._codigoCNPJCliente; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoCNPJCliente.Equals(value))
                {
                    this._codigoCNPJCliente = value;
                    this.PropertyHasChanged("CodigoCNPJCliente");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on Nome, so any fragment of the stored text selects the row.
        /// </summary>
        public string Nome
        {
            get { return this._nome; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._nome.Equals(value))
                {
                    this._nome = value;
                    this.PropertyHasChanged("Nome");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on Endereco.
        /// </summary>
        public string Endereco
        {
            get { return this._endereco; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._endereco.Equals(value))
                {
                    this._endereco = value;
                    this.PropertyHasChanged("Endereco");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on Bairro.
        /// </summary>
        public string Bairro
        {
            get { return this._bairro; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._bairro.Equals(value))
                {
                    this._bairro = value;
                    this.PropertyHasChanged("Bairro");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on InscricaoEstadual.
        /// </summary>
        public string InscricaoEstadual
        {
            get { return this._inscricaoEstadual; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._inscricaoEstadual.Equals(value))
                {
                    this._inscricaoEstadual = value;
                    this.PropertyHasChanged("InscricaoEstadual");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on Cidade.
        /// </summary>
        public string Cidade
        {
            get { return this._cidade; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._cidade.Equals(value))
                {
                    this._cidade = value;
                    this.PropertyHasChanged("Cidade");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CEP, so a prefix or any run of inner digits selects rows.
        /// </summary>
        public string CEP
        {
            get { return this._cEP; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._cEP.Equals(value))
                {
                    this._cEP = value;
                    this.PropertyHasChanged("CEP");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on UF; a single letter selects every stored UF containing it.
        /// </summary>
        public string UF
        {
            get { return this._uF; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._uF.Equals(value))
                {
                    this._uF = value;
                    this.PropertyHasChanged("UF");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match, unlike ValorInssRetido and AliquotaInssRetido, which are
        /// contains matches.
        /// </summary>
        public string BaseInssRetido
        {
            get { return this._baseInssRetido; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._baseInssRetido.Equals(value))
                {
                    this._baseInssRetido = value;
                    this.PropertyHasChanged("BaseInssRetido");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on Telefone.
        /// </summary>
        public string Telefone
        {
            get { return this._telefone; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._telefone.Equals(value))
                {
                    this._telefone = value;
                    this.PropertyHasChanged("Telefone");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CnpjCpf; the generic term searches this column too.
        /// </summary>
        public string CnpjCpf
        {
            get { return this._cnpjCpf; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._cnpjCpf.Equals(value))
                {
                    this._cnpjCpf = value;
                    this.PropertyHasChanged("CnpjCpf");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on Conta.
        /// </summary>
        public string Conta
        {
            get { return this._conta; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._conta.Equals(value))
                {
                    this._conta = value;
                    this.PropertyHasChanged("Conta");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on ValorInssRetido.
        /// </summary>
        public string ValorInssRetido
        {
            get { return this._valorInssRetido; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorInssRetido.Equals(value))
                {
                    this._valorInssRetido = value;
                    this.PropertyHasChanged("ValorInssRetido");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on ValorDeducao.
        /// </summary>
        public string ValorDeducao
        {
            get { return this._valorDeducao; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorDeducao.Equals(value))
                {
                    this._valorDeducao = value;
                    this.PropertyHasChanged("ValorDeducao");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on ValorIssRetido.
        /// </summary>
        public string ValorIssRetido
        {
            get { return this._valorIssRetido; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorIssRetido.Equals(value))
                {
                    this._valorIssRetido = value;
                    this.PropertyHasChanged("ValorIssRetido");
                }
            }
        }

        /// <summary>
        /// The only criterion compared with =. GetFilter escapes it by doubling single quotes
        /// instead of using FilterParser, so the text must be the exact stored value.
        /// </summary>
        public string Principal_ContatosContratanteId
        {
            get { return this._principal_ContatosContratanteId; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                // An id that differs only in letter case still counts as a change, because the
                // comparison is ordinal.
                if (!this._principal_ContatosContratanteId.Equals(value))
                {
                    this._principal_ContatosContratanteId = value;
                    this.PropertyHasChanged("Principal_ContatosContratanteId");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on Cancelamento.
        /// </summary>
        public string Cancelamento
        {
            get { return this._cancelamento; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._cancelamento.Equals(value))
                {
                    this._cancelamento = value;
                    this.PropertyHasChanged("Cancelamento");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on TipoNotaRecibo.
        /// </summary>
        public string TipoNotaRecibo
        {
            get { return this._tipoNotaRecibo; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._tipoNotaRecibo.Equals(value))
                {
                    this._tipoNotaRecibo = value;
                    this.PropertyHasChanged("TipoNotaRecibo");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on AliquotaInssRetido.
        /// </summary>
        public string AliquotaInssRetido
        {
            get { return this._aliquotaInssRetido; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._aliquotaInssRetido.Equals(value))
                {
                    this._aliquotaInssRetido = value;
                    this.PropertyHasChanged("AliquotaInssRetido");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoLancamentoAutomaticoValorPIS.
        /// </summary>
        public string CodigoLancamentoAutomaticoValorPIS
        {
            get { return this._codigoLancamentoAutomaticoValorPIS; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoLancamentoAutomaticoValorPIS.Equals(value))
                {
                    this._codigoLancamentoAutomaticoValorPIS = value;
                    this.PropertyHasChanged("CodigoLancamentoAutomaticoValorPIS");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoLancamentoAutomaticoValorCOFINS.
        /// </summary>
        public string CodigoLancamentoAutomaticoValorCOFINS
        {
            get { return this._codigoLancamentoAutomaticoValorCOFINS; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoLancamentoAutomaticoValorCOFINS.Equals(value))
                {
                    this._codigoLancamentoAutomaticoValorCOFINS = value;
                    this.PropertyHasChanged("CodigoLancamentoAutomaticoValorCOFINS");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match; GetFilter writes the shorter column name
        /// CodigoLancAutomaticoValorCSLL exactly as the property is named.
        /// </summary>
        public string CodigoLancAutomaticoValorCSLL
        {
            get { return this._codigoLancAutomaticoValorCSLL; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoLancAutomaticoValorCSLL.Equals(value))
                {
                    this._codigoLancAutomaticoValorCSLL = value;
                    this.PropertyHasChanged("CodigoLancAutomaticoValorCSLL");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match on ValorPISRetido.
        /// </summary>
        public string ValorPISRetido
        {
            get { return this._valorPISRetido; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorPISRetido.Equals(value))
                {
                    this._valorPISRetido = value;
                    this.PropertyHasChanged("ValorPISRetido");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match on ValorCOFINSRetido.
        /// </summary>
        public string ValorCOFINSRetido
        {
            get { return this._valorCOFINSRetido; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorCOFINSRetido.Equals(value))
                {
                    this._valorCOFINSRetido = value;
                    this.PropertyHasChanged("ValorCOFINSRetido");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match on ValorCSLLRetido.
        /// </summary>
        public string ValorCSLLRetido
        {
            get { return this._valorCSLLRetido; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorCSLLRetido.Equals(value))
                {
                    this._valorCSLLRetido = value;
                    this.PropertyHasChanged("ValorCSLLRetido");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoServicoSP, separate from the CodigoServico condition.
        /// </summary>
        public string CodigoServicoSP
        {
            get { return this._codigoServicoSP; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoServicoSP.Equals(value))
                {
                    this._codigoServicoSP = value;
                    this.PropertyHasChanged("CodigoServicoSP");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoLancamentoAutomaticoSubempreitada.
        /// </summary>
        public string CodigoLancamentoAutomaticoSubempreitada
        {
            get { return this._codigoLancamentoAutomaticoSubempreitada; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoLancamentoAutomaticoSubempreitada.Equals(value))
                {
                    this._codigoLancamentoAutomaticoSubempreitada = value;
                    this.PropertyHasChanged("CodigoLancamentoAutomaticoSubempreitada");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on ValorSubempreitada.
        /// </summary>
        public string ValorSubempreitada
        {
            get { return this._valorSubempreitada; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorSubempreitada.Equals(value))
                {
                    this._valorSubempreitada = value;
                    this.PropertyHasChanged("ValorSubempreitada");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoLancamentoAutomaticoISSRetido.
        /// </summary>
        public string CodigoLancamentoAutomaticoISSRetido
        {
            get { return this._codigoLancamentoAutomaticoISSRetido; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoLancamentoAutomaticoISSRetido.Equals(value))
                {
                    this._codigoLancamentoAutomaticoISSRetido = value;
                    this.PropertyHasChanged("CodigoLancamentoAutomaticoISSRetido");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoLancamentoAutomaticoINSSRetido.
        /// </summary>
        public string CodigoLancamentoAutomaticoINSSRetido
        {
            get { return this._codigoLancamentoAutomaticoINSSRetido; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoLancamentoAutomaticoINSSRetido.Equals(value))
                {
                    this._codigoLancamentoAutomaticoINSSRetido = value;
                    this.PropertyHasChanged("CodigoLancamentoAutomaticoINSSRetido");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoModelo, separate from ModeloNota.
        /// </summary>
        public string CodigoModelo
        {
            get { return this._codigoModelo; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoModelo.Equals(value))
                {
                    this._codigoModelo = value;
                    this.PropertyHasChanged("CodigoModelo");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on TipoRecolhimento.
        /// </summary>
        public string TipoRecolhimento
        {
            get { return this._tipoRecolhimento; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._tipoRecolhimento.Equals(value))
                {
                    this._tipoRecolhimento = value;
                    this.PropertyHasChanged("TipoRecolhimento");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on NumeroAIDF.
        /// </summary>
        public string NumeroAIDF
        {
            get { return this._numeroAIDF; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._numeroAIDF.Equals(value))
                {
                    this._numeroAIDF = value;
                    this.PropertyHasChanged("NumeroAIDF");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on text, not a numeric range.
        /// </summary>
        public string AnoAIDF
        {
            get { return this._anoAIDF; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._anoAIDF.Equals(value))
                {
                    this._anoAIDF = value;
                    this.PropertyHasChanged("AnoAIDF");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on BaseComDeducao.
        /// </summary>
        public string BaseComDeducao
        {
            get { return this._baseComDeducao; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._baseComDeducao.Equals(value))
                {
                    this._baseComDeducao = value;
                    this.PropertyHasChanged("BaseComDeducao");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoOperacao.
        /// </summary>
        public string CodigoOperacao
        {
            get { return this._codigoOperacao; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoOperacao.Equals(value))
                {
                    this._codigoOperacao = value;
                    this.PropertyHasChanged("CodigoOperacao");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on StatusdaNotaDIEFRJ.
        /// </summary>
        public string StatusdaNotaDIEFRJ
        {
            get { return this._statusdaNotaDIEFRJ; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._statusdaNotaDIEFRJ.Equals(value))
                {
                    this._statusdaNotaDIEFRJ = value;
                    this.PropertyHasChanged("StatusdaNotaDIEFRJ");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on text. It is not a lower bound, even though a final-number
        /// criterion exists alongside it.
        /// </summary>
        public string NumeroInicialFormularioDIEFRJ
        {
            get { return this._numeroInicialFormularioDIEFRJ; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._numeroInicialFormularioDIEFRJ.Equals(value))
                {
                    this._numeroInicialFormularioDIEFRJ = value;
                    this.PropertyHasChanged("NumeroInicialFormularioDIEFRJ");
                }
            }
        }

        /// <summary>
        /// Feeds its own contains match and is not combined with the initial number into a range.
        /// </summary>
        public string NumeroFinalFormularioDIEFRJ
        {
            get { return this._numeroFinalFormularioDIEFRJ; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._numeroFinalFormularioDIEFRJ.Equals(value))
                {
                    this._numeroFinalFormularioDIEFRJ = value;
                    this.PropertyHasChanged("NumeroFinalFormularioDIEFRJ");
                }
            }
        }

        /// <summary>
        /// Held and matched as text with a contains LIKE; GetFilter does not parse it as a date.
        /// </summary>
        public string DataExtravioCancelamentoDIEFRJ
        {
            get { return this._dataExtravioCancelamentoDIEFRJ; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._dataExtravioCancelamentoDIEFRJ.Equals(value))
                {
                    this._dataExtravioCancelamentoDIEFRJ = value;
                    this.PropertyHasChanged("DataExtravioCancelamentoDIEFRJ");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on SituacaoNotaCanceladaDIEFRJ.
        /// </summary>
        public string SituacaoNotaCanceladaDIEFRJ
        {
            get { return this._situacaoNotaCanceladaDIEFRJ; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._situacaoNotaCanceladaDIEFRJ.Equals(value))
                {
                    this._situacaoNotaCanceladaDIEFRJ = value;
                    this.PropertyHasChanged("SituacaoNotaCanceladaDIEFRJ");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match, unlike the whole-pattern base criteria for PIS, COFINS and CSSL.
        /// </summary>
        public string ValorBaseDIEFRJ
        {
            get { return this._valorBaseDIEFRJ; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorBaseDIEFRJ.Equals(value))
                {
                    this._valorBaseDIEFRJ = value;
                    this.PropertyHasChanged("ValorBaseDIEFRJ");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on ValorIsentasDIEFRJ.
        /// </summary>
        public string ValorIsentasDIEFRJ
        {
            get { return this._valorIsentasDIEFRJ; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorIsentasDIEFRJ.Equals(value))
                {
                    this._valorIsentasDIEFRJ = value;
                    this.PropertyHasChanged("ValorIsentasDIEFRJ");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on ValorDeducoesDIEFRJ.
        /// </summary>
        public string ValorDeducoesDIEFRJ
        {
            get { return this._valorDeducoesDIEFRJ; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorDeducoesDIEFRJ.Equals(value))
                {
                    this._valorDeducoesDIEFRJ = value;
                    this.PropertyHasChanged("ValorDeducoesDIEFRJ");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match, unlike the whole-pattern AliquotaISS.
        /// </summary>
        public string AliquotaDIEFRJ
        {
            get { return this._aliquotaDIEFRJ; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._aliquotaDIEFRJ.Equals(value))
                {
                    this._aliquotaDIEFRJ = value;
                    this.PropertyHasChanged("AliquotaDIEFRJ");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on ValorISSDIEFRJ.
        /// </summary>
        public string ValorISSDIEFRJ
        {
            get { return this._valorISSDIEFRJ; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorISSDIEFRJ.Equals(value))
                {
                    this._valorISSDIEFRJ = value;
                    this.PropertyHasChanged("ValorISSDIEFRJ");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on ValorISSRetidoDIEFRJ.
        /// </summary>
        public string ValorISSRetidoDIEFRJ
        {
            get { return this._valorISSRetidoDIEFRJ; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._valorISSRetidoDIEFRJ.Equals(value))
                {
                    this._valorISSRetidoDIEFRJ = value;
                    this.PropertyHasChanged("ValorISSRetidoDIEFRJ");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on NumeroDocumentoFiscalSubstituidoDIEFRJ.
        /// </summary>
        public string NumeroDocumentoFiscalSubstituidoDIEFRJ
        {
            get { return this._numeroDocumentoFiscalSubstituidoDIEFRJ; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._numeroDocumentoFiscalSubstituidoDIEFRJ.Equals(value))
                {
                    this._numeroDocumentoFiscalSubstituidoDIEFRJ = value;
                    this.PropertyHasChanged("NumeroDocumentoFiscalSubstituidoDIEFRJ");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on MotivoCancelamentoDIEFRJ.
        /// </summary>
        public string MotivoCancelamentoDIEFRJ
        {
            get { return this._motivoCancelamentoDIEFRJ; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._motivoCancelamentoDIEFRJ.Equals(value))
                {
                    this._motivoCancelamentoDIEFRJ = value;
                    this.PropertyHasChanged("MotivoCancelamentoDIEFRJ");
                }
            }
        }

        /// <summary>
        /// Feeds its own contains match, independent of CodigoServicoSP and CodigoFiscalServico;
        /// each of them adds a separate condition.
        /// </summary>
        public string CodigoServico
        {
            get { return this._codigoServico; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoServico.Equals(value))
                {
                    this._codigoServico = value;
                    this.PropertyHasChanged("CodigoServico");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match on BasePISRetido.
        /// </summary>
        public string BasePISRetido
        {
            get { return this._basePISRetido; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._basePISRetido.Equals(value))
                {
                    this._basePISRetido = value;
                    this.PropertyHasChanged("BasePISRetido");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match on AliquotaPISRetido.
        /// </summary>
        public string AliquotaPISRetido
        {
            get { return this._aliquotaPISRetido; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._aliquotaPISRetido.Equals(value))
                {
                    this._aliquotaPISRetido = value;
                    this.PropertyHasChanged("AliquotaPISRetido");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match on BaseCOFINSRetido.
        /// </summary>
        public string BaseCOFINSRetido
        {
            get { return this._baseCOFINSRetido; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._baseCOFINSRetido.Equals(value))
                {
                    this._baseCOFINSRetido = value;
                    this.PropertyHasChanged("BaseCOFINSRetido");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match on AliquotaCOFINSRetido.
        /// </summary>
        public string AliquotaCOFINSRetido
        {
            get { return this._aliquotaCOFINSRetido; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._aliquotaCOFINSRetido.Equals(value))
                {
                    this._aliquotaCOFINSRetido = value;
                    this.PropertyHasChanged("AliquotaCOFINSRetido");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match; the column name is written with the same CSSL spelling as
        /// the property.
        /// </summary>
        public string BaseCSSLRetido
        {
            get { return this._baseCSSLRetido; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._baseCSSLRetido.Equals(value))
                {
                    this._baseCSSLRetido = value;
                    this.PropertyHasChanged("BaseCSSLRetido");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match on AliquotaCSSLRetido.
        /// </summary>
        public string AliquotaCSSLRetido
        {
            get { return this._aliquotaCSSLRetido; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._aliquotaCSSLRetido.Equals(value))
                {
                    this._aliquotaCSSLRetido = value;
                    this.PropertyHasChanged("AliquotaCSSLRetido");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on SituacaoDocumento, separate from CodigoSituacaoDocumento.
        /// </summary>
        public string SituacaoDocumento
        {
            get { return this._situacaoDocumento; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._situacaoDocumento.Equals(value))
                {
                    this._situacaoDocumento = value;
                    this.PropertyHasChanged("SituacaoDocumento");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on NotaFiscalEletronica.
        /// </summary>
        public string NotaFiscalEletronica
        {
            get { return this._notaFiscalEletronica; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._notaFiscalEletronica.Equals(value))
                {
                    this._notaFiscalEletronica = value;
                    this.PropertyHasChanged("NotaFiscalEletronica");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoVerificacao.
        /// </summary>
        public string CodigoVerificacao
        {
            get { return this._codigoVerificacao; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoVerificacao.Equals(value))
                {
                    this._codigoVerificacao = value;
                    this.PropertyHasChanged("CodigoVerificacao");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match, so any word or fragment of the stored description selects the
        /// row.
        /// </summary>
        public string DiscriminacaoServico
        {
            get { return this._discriminacaoServico; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._discriminacaoServico.Equals(value))
                {
                    this._discriminacaoServico = value;
                    this.PropertyHasChanged("DiscriminacaoServico");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoSituacaoDocumento.
        /// </summary>
        public string CodigoSituacaoDocumento
        {
            get { return this._codigoSituacaoDocumento; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoSituacaoDocumento.Equals(value))
                {
                    this._codigoSituacaoDocumento = value;
                    this.PropertyHasChanged("CodigoSituacaoDocumento");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoFiscalServico.
        /// </summary>
        public string CodigoFiscalServico
        {
            get { return this._codigoFiscalServico; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoFiscalServico.Equals(value))
                {
                    this._codigoFiscalServico = value;
                    this.PropertyHasChanged("CodigoFiscalServico");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on ModeloNota.
        /// </summary>
        public string ModeloNota
        {
            get { return this._modeloNota; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._modeloNota.Equals(value))
                {
                    this._modeloNota = value;
                    this.PropertyHasChanged("ModeloNota");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match independent of Serie; when both are set, both must match.
        /// </summary>
        public string Subserie
        {
            get { return this._subserie; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._subserie.Equals(value))
                {
                    this._subserie = value;
                    this.PropertyHasChanged("Subserie");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match on CodigoMunicipio, so a partial code does not select rows.
        /// </summary>
        public string CodigoMunicipio
        {
            get { return this._codigoMunicipio; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoMunicipio.Equals(value))
                {
                    this._codigoMunicipio = value;
                    this.PropertyHasChanged("CodigoMunicipio");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoPais.
        /// </summary>
        public string CodigoPais
        {
            get { return this._codigoPais; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoPais.Equals(value))
                {
                    this._codigoPais = value;
                    this.PropertyHasChanged("CodigoPais");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on InscricaoSuframa.
        /// </summary>
        public string InscricaoSuframa
        {
            get { return this._inscricaoSuframa; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._inscricaoSuframa.Equals(value))
                {
                    this._inscricaoSuframa = value;
                    this.PropertyHasChanged("InscricaoSuframa");
                }
            }
        }

        /// <summary>
        /// Feeds a whole-pattern match on CodigoMunicipioIBGE, the same form as CodigoMunicipio.
        /// </summary>
        public string CodigoMunicipioIBGE
        {
            get { return this._codigoMunicipioIBGE; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoMunicipioIBGE.Equals(value))
                {
                    this._codigoMunicipioIBGE = value;
                    this.PropertyHasChanged("CodigoMunicipioIBGE");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoTipoReceita.
        /// </summary>
        public string CodigoTipoReceita
        {
            get { return this._codigoTipoReceita; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoTipoReceita.Equals(value))
                {
                    this._codigoTipoReceita = value;
                    this.PropertyHasChanged("CodigoTipoReceita");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on NaturezaOperacao.
        /// </summary>
        public string NaturezaOperacao
        {
            get { return this._naturezaOperacao; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._naturezaOperacao.Equals(value))
                {
                    this._naturezaOperacao = value;
                    this.PropertyHasChanged("NaturezaOperacao");
                }
            }
        }

        /// <summary>
        /// Feeds a contains match on CodigoCentroCusto.
        /// </summary>
        public string CodigoCentroCusto
        {
            get { return this._codigoCentroCusto; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._codigoCentroCusto.Equals(value))
                {
                    this._codigoCentroCusto = value;
                    this.PropertyHasChanged("CodigoCentroCusto");
                }
            }
        }

        /// <summary>
        /// Lower bound for DataVencimento, held as text. GetFilter parses it with the current
        /// culture and ignores it when parsing fails.
        /// </summary>
        public string DataVencimentoDe
        {
            get { return this._dataVencimentoDe; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._dataVencimentoDe.Equals(value))
                {
                    this._dataVencimentoDe = value;
                    this.PropertyHasChanged("DataVencimentoDe");
                }
            }
        }

        /// <summary>
        /// Upper bound for DataVencimento. GetFilter extends a bare date to the end of that day, so
        /// the day entered is included.
        /// </summary>
        public string DataVencimentoAte
        {
            get { return this._dataVencimentoAte; }
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }

                if (!this._dataVencimentoAte.Equals(value))
                {
                    this._dataVencimentoAte = value;
                    this.PropertyHasChanged("DataVencimentoAte");
                }
            }
        }

        /// <summary>
        /// Changing it does not affect Filter until GetFilter runs. GetFilter then ORs it across
        /// NumeroNota, Serie, ValorNota, CodigoCNPJCliente and CnpjCpf, and ANDs that group with
        /// all other criteria.
        /// </summary>
        public String GenericFilter
        {
            get { return this._genericFilter; }
            // Holds the free-text term searched across several columns, as entered.
            set
            {
                if (value == null)
                {
                    value = String.Empty;
                }
                // Because null was turned into empty just above, GetFilter's plain comparison with
                // empty is enough to detect that no term is set.
                if (!this._genericFilter.Equals(value))
                {
                    this._genericFilter = value;
                    this.PropertyHasChanged("GenericFilter");
                }
            }
        }

		#endregion

	}
}
