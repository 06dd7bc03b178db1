/*
 * Holds one report row as an in-memory, read-only value built by New, which passes every value on
 * to the private constructor. Most properties only return what was passed in; Situcao,
 * QuantidadeInspecoes and DataUltimaInspecao can be changed afterwards. The derived properties
 * format values for display instead of storing extra state.
 */
using System;
using Csla.Data;

namespace SIVPP.Library.Relatorio.InspecoesReprovadasNovo
{
	public partial class InspecoesReprovadasChild
	{
		#region Fields

		private string _norma = string.Empty;
		private string _nomeProprietario = string.Empty;
		private string _cpfcnpjProprietario = string.Empty;
		private string _situacao = string.Empty;
		private string _numeroServico = string.Empty;
		/// <summary>
		/// Starts at 1, so QuantidadeReInspecoes reads 0 until a caller sets QuantidadeInspecoes.
		/// </summary>
		private int _quantInspecoes = 1;
		private Guid _itemId = Guid.Empty;
		private Guid _inspecaoId = Guid.Empty;
		/// <summary>
		/// The date fields default to DateTime.MinValue, and the constructor overwrites all three
		/// with whatever it is given.
		/// </summary>
		private DateTime _servicoAberturaDataHora = DateTime.MinValue;
		private DateTime _servicoDataLimiteRetorno = DateTime.MinValue;
		private DateTime _dataUltimaInspecao = DateTime.MinValue;

		#endregion

		#region Properties

		public string Norma
		{
			get { return _norma; }
		}

		public string NomeProprietario
		{
			get { return _nomeProprietario; }
		}

		public string CpfCnpjProprietario
		{
			get { return _cpfcnpjProprietario; }
		}

		/// <summary>
		/// Joins document and name as "document - name"; an empty document still leaves the leading
		/// separator.
		/// </summary>
		public string ProprietarioFormatado
		{
			get { return string.Format("{0} - {1}", _cpfcnpjProprietario, _nomeProprietario); }
		}

		public string Situcao
		{
			get { return _situacao; }
			set { _situacao = value; }
		}

		public string NumeroServico
		{
			get { return _numeroServico; }
		}

		/// <summary>
		/// Every inspection after the first counts as a reinspection: 3 inspections give 2, and
		/// setting QuantidadeInspecoes to 0 gives -1.
		/// </summary>
		public int QuantidadeReInspecoes
		{
			get { return _quantInspecoes - 1; }
		}

		public int QuantidadeInspecoes
		{
			get { return _quantInspecoes; }
			set { _quantInspecoes = value; }
		}

		public Guid ItemId
		{
			get { return _itemId; }
		}

		public Guid InspecaoId
		{
			get { return _inspecaoId; }
		}

		public DateTime ServicoAberturaDataHora
		{
			get { return _servicoAberturaDataHora; }
		}

		public string ServicoAberturaDataHoraString
		{
			// Formats with the general "G" pattern of the current culture, so the text follows the
			// thread culture; an unset date prints DateTime.MinValue.
			get { return _servicoAberturaDataHora.ToString("G"); }
		}

		public DateTime ServicoDataLimiteRetorno
		{
			get { return _servicoDataLimiteRetorno; }
		}

		public string ServicoDataLimiteRetornoString
		{
			get { return _servicoDataLimiteRetorno.ToString("G"); }
		}

		public DateTime DataUltimaInspecao
		{
			get { return _dataUltimaInspecao; }
			set { _dataUltimaInspecao = value; }
		}

		public string DataUltimaInspecaoString
		{
			get { return _dataUltimaInspecao.ToString("G"); }
		}

		#endregion

		#region Contructors

		/// <summary>
		/// Private so callers go through New. QuantidadeInspecoes is not a parameter and keeps its
		/// default of 1.
		/// </summary>
		private InspecoesReprovadasChild(Guid itemId, Guid inspecaoId, string norma, DateTime dataAberturaServico, DateTime dataRetornoServico, DateTime dataUltimaInspecao, string numeroServico, string situacao, string nomeProprietario, string cpfcnpjProprietario)
		{
			_itemId = itemId;
			_norma = norma;
			_inspecaoId = inspecaoId;
			_servicoAberturaDataHora = dataAberturaServico;
			_servicoDataLimiteRetorno = dataRetornoServico;
			_dataUltimaInspecao = dataUltimaInspecao;
			_numeroServico = numeroServico;
			_situacao = situacao;
			_nomeProprietario = nomeProprietario;
			_cpfcnpjProprietario = cpfcnpjProprietario;
		}

		#endregion

		#region Factory Methods

		public static InspecoesReprovadasChild New(Guid itemId, Guid inspecaoId, string norma, DateTime dataAberturaServico, DateTime dataRetornoServico, DateTime dataUltimaInspecao, string numeroServico, string situacao, string nomeProprietario, string cpfcnpjProprietario)
		{
			return new InspecoesReprovadasChild(itemId, inspecaoId, norma, dataAberturaServico, dataRetornoServico, dataUltimaInspecao, numeroServico, situacao, nomeProprietario, cpfcnpjProprietario);
		}

		#endregion
	}
}
