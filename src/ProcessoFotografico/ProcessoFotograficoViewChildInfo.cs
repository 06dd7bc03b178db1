using System;
using System.Data;
using System.Data.SqlClient;
using SIVPP_Mensagens;
using Otimiza;
using System.ComponentModel;
using Csla;
using Csla.Data;
using Csla.Validation;
using SIVPP.Library;
using PrincipalLibrary;

namespace SIVPP.Library.ProcessoFotografico
{
	/// <summary>
	/// ProcessoFotograficoViewChildInfo (read only object).<br/>
	/// This is a generated <see cref="ProcessoFotograficoViewChildInfo"/> business object.
	/// This class is a read only child object.
	/// </summary>
	/// <remarks>
	/// This class is a read only child object.<br/>
	/// The items of the <see cref="ProcessoFotograficoViewListInfo"/> collection
	/// are instances of the <see cref="ProcessoFotograficoViewChildInfo"/> business object.
	/// </remarks>
	[Serializable]
	public class ProcessoFotograficoViewChildInfo
		: ReadOnlyBase<ProcessoFotograficoViewChildInfo>
	{
		#region Properties and Methods

		#region Business Properties

		/// <summary>
		/// Obtém o valor do campo Id.
		/// </summary>
		private int _id;
		[System.ComponentModel.DataObjectField(true, false)]
		public int Id
		{
			get { return _id; }
		}

		/// <summary>
		/// Obtém o valor do campo Ordem Servico Id.
		/// </summary>
		private int _ordemServicoId;
		public int OrdemServicoId
		{
			get { return _ordemServicoId; }
		}

		/// <summary>
		/// Obtém o valor do campo Numero CIV.
		/// </summary>
		private string _numeroCIV = string.Empty;
		public string NumeroCIV
		{
			get { return _numeroCIV; }
		}

		/// <summary>
		/// Obtém o valor do campo Veiculo Id.
		/// </summary>
		private int _veiculoId;
		public int VeiculoId
		{
			get { return _veiculoId; }
		}

		/// <summary>
		/// Obtém o valor do campo Descricao Foto.
		/// </summary>
		private string _descricaoFoto = string.Empty;
		public string DescricaoFoto
		{
			get { return _descricaoFoto; }
		}

		/// <summary>
		/// Obtém o valor do campo Posicao Imagem.
		/// </summary>
		private string _posicaoImagem = string.Empty;
		public string PosicaoImagem
		{
			get { return _posicaoImagem; }
		}

		/// <summary>
		/// Obtém o valor do campo Imagem Formato.
		/// </summary>
		private string _imagemFormato = string.Empty;
		public string ImagemFormato
		{
			get { return _imagemFormato; }
		}

		/// <summary>
		/// Obtém o valor do campo SubPasta.
		/// </summary>
		private string _subPasta = string.Empty;
		public string SubPasta
		{
			get { return _subPasta; }
		}

		/// <summary>
		/// Obtém o valor do campo Largura.
		/// </summary>
		private int _largura;
		public int Largura
		{
			get { return _largura; }
		}

		/// <summary>
		/// Obtém o valor do campo Altura.
		/// </summary>
		private int _altura;
		public int Altura
		{
			get { return _altura; }
		}

		/// <summary>
		/// Obtém o valor do campo Data Entrada do objeto <see cref="ProcessoFotograficoViewChildInfo"/> atual.
		/// </summary>
		private SmartDate _dataEntrada = new SmartDate(false);
		public DateTime DataEntrada
		{
			get { return _dataEntrada.Date; }
		}

		/// <summary>
		/// Obtém um valor de texto representando o valor do campo Data Entrada.
		/// </summary>
		public string DataEntradaString
		{
			get { return _dataEntrada.Text; }
		}

		/// <summary>
		/// Obtém o valor do campo Situacao.
		/// </summary>
		private bool _situacao;
		public bool Situacao
		{
			get { return _situacao; }
		}

		#endregion

		#region Custom

		protected override object GetIdValue()
		{
			return _id;
		}

		/// <summary>
		/// Carrega um objeto <see cref="ProcessoFotograficoViewChildInfo"/>, baseado nos valores pré-carregados<see cref="SafeDataReader"/>.
		/// </summary>
		/// <param name="dr">O conjunto de registros a ser carregado em memória.</param>
		internal static ProcessoFotograficoViewChildInfo Get(SafeDataReader dr)
		{
			return new ProcessoFotograficoViewChildInfo(dr);
		}

		/// <summary>
		/// Cria uma nova instância do objeto <see cref="ProcessoFotograficoViewChildInfo"/>.
		/// </summary>
		/// <param name="dr">O conjunto de registros a ser carregado em memória.</param>
		private ProcessoFotograficoViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		#endregion

		#endregion

		#region Data Access

		/// <summary>
		/// Carrega um objeto <see cref="ProcessoFotograficoViewChildInfo" /> a partir do <paramref name="dr" /> passado.
		/// </summary>
		private void Fetch(SafeDataReader dr)
		{
			FetchObject(dr);
			FetchChildren(dr);
		}

		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				_id = dr.GetInt32("Id");
				_ordemServicoId = dr.GetInt32("OrdemServicoId");
				_numeroCIV = dr.GetString("NumeroCIV");
				_veiculoId = dr.GetInt32("VeiculoId");
				_descricaoFoto = dr.GetString("DescricaoFoto");
				_posicaoImagem = dr.GetString("PosicaoImagem");
				_imagemFormato = dr.GetString("ImagemFormato");
				_subPasta = dr.GetString("SubPasta");
				_largura = dr.GetInt32("Largura");
				_altura = dr.GetInt32("Altura");
				_dataEntrada = dr.GetSmartDate("DataEntrada", _dataEntrada.EmptyIsMin);
				_situacao = dr.GetBoolean("Situacao");
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{
		}

		#endregion
	}
}
