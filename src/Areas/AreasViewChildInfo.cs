using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;

using Csla;
using Csla.Core;
using Csla.Data;

namespace SIVPP.Library.Areas
{
    /// <summary>
    /// View SIVPP_Areas_View
    /// </summary>
    /// <remarks>
    /// Relação de áreas 
    /// 
    /// </remarks>
    [Serializable()]
    public class AreasViewChildInfo : ReadOnlyBase<AreasViewChildInfo>
    {
        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresaId = Guid.Empty;
        private string _nomeArea = string.Empty;
        private string _pastaVideos = string.Empty;
        private bool _ativo;
        private bool _subPastaEspecifica;
        private string _descricaoSubPasta = string.Empty;
        private bool _nomeArquivoEspecifico;
        private string _descricaoNomeArquivo = string.Empty;
        private decimal _tamanhoMaximoPastaVideos;
        private bool _obterDataCriacaoDoNomeDoArquivo;
        private int _duracaoPadraoVideo;
        private string _nomeDoArquivoPorDataCriacao = string.Empty;

        /// <summary>
        /// Obtém o id.
        /// </summary>
        /// <value>Valor da propriedade Id</value>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Obtém o principal_ empresa id.
        /// </summary>
        /// <value>Valor da propriedade Principal_EmpresaId</value>
        public Guid Principal_EmpresaId
        {
            get { return _principal_EmpresaId; }
        }

        /// <summary>
        /// Obtém o nome area.
        /// </summary>
        /// <value>Valor da propriedade NomeArea</value>
        public string NomeArea
        {
            get { return _nomeArea; }
        }

        /// <summary>
        /// Obtém o pasta videos.
        /// </summary>
        /// <value>Valor da propriedade PastaVideos</value>
        public string PastaVideos
        {
            get { return _pastaVideos; }
        }

        /// <summary>
        /// Obtém o ativo.
        /// </summary>
        /// <value>Valor da propriedade Ativo</value>
        public bool Ativo
        {
            get { return _ativo; }
        }

        /// <summary>
        /// Obtém o sub pasta especifica.
        /// </summary>
        /// <value>Valor da propriedade SubPastaEspecifica</value>
        public bool SubPastaEspecifica
        {
            get { return _subPastaEspecifica; }
        }

        /// <summary>
        /// Obtém a descricao sub pasta.
        /// </summary>
        /// <value>Valor da propriedade DescricaoSubPasta</value>
        public string DescricaoSubPasta
        {
            get { return _descricaoSubPasta; }
        }

        /// <summary>
        /// Obtém o nome arquivo especifico.
        /// </summary>
        /// <value>Valor da propriedade NomeArquivoEspecifico</value>
        public bool NomeArquivoEspecifico
        {
            get { return _nomeArquivoEspecifico; }
        }

        /// <summary>
        /// Obtém a descricao nome arquivo.
        /// </summary>
        /// <value>Valor da propriedade DescricaoNomeArquivo</value>
        public string DescricaoNomeArquivo
        {
            get { return _descricaoNomeArquivo; }
        }

        /// <summary>
        /// Obtém o tamanho maximo pasta videos.
        /// </summary>
        /// <value>Valor da propriedade TamanhoMaximoPastaVideos</value>
        public decimal TamanhoMaximoPastaVideos
        {
            get { return _tamanhoMaximoPastaVideos; }
        }

        /// <summary>
        /// Obtém o obter data criacao do nome do arquivo.
        /// </summary>
        /// <value>Valor da propriedade ObterDataCriacaoDoNomeDoArquivo</value>
        public bool ObterDataCriacaoDoNomeDoArquivo
        {
            get { return _obterDataCriacaoDoNomeDoArquivo; }
        }

        /// <summary>
        /// Obtém o duracao padrao video.
        /// </summary>
        /// <value>Valor da propriedade DuracaoPadraoVideo</value>
        public int DuracaoPadraoVideo
        {
            get { return _duracaoPadraoVideo; }
        }

        /// <summary>
        /// Obtém o nome do arquivo por data criacao.
        /// </summary>
        /// <value>Valor da propriedade NomeDoArquivoPorDataCriacao</value>
        public string NomeDoArquivoPorDataCriacao
        {
            get { return _nomeDoArquivoPorDataCriacao; }
        }


        /// <summary>
        /// Retorna o valor do Id do objeto. Será utilizado pelos métodos: Equals, GetHashCode e ToString
        /// </summary>
        /// <returns>Retorna o valor da propriedade Id</returns>
        protected override object GetIdValue()
        {
            return _id;
        }

        internal static AreasViewChildInfo Get(SafeDataReader dr)
        {
            return new AreasViewChildInfo(dr);
        }

        /// <summary>
        /// Somente os objetos de negócio da própria biblioteca poderão fazer uso do construtor do objeto. 
        /// </summary>
        /// <param name="dr">SafeDataReader</param>
        private AreasViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        /// <summary>
        /// Método que carrega as propriedades do objeto (this) com o conteúdo do SafeDataReader
        /// </summary>
        /// <param name="dr">SafeDataReader com os valores a serem carregados no objeto</param>
        private void Fetch(SafeDataReader dr)
        {
            // Carrega os campos do objeto
            FetchObject(dr);
            // Carrega os objetos filhos
            FetchChildren(dr);
        }
        /// <summary>
        /// Método que carrega as propriedades do objeto (this) com o conteúdo do SafeDataReader
        /// </summary>
        /// <param name="dr">SafeDataReader com os valores a serem carregados no objeto</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresaId = dr.GetGuid("Principal_EmpresaId");
                _nomeArea = dr.GetString("NomeArea");
                _pastaVideos = dr.GetString("PastaVideos");
                _ativo = dr.GetBoolean("Ativo");
                _subPastaEspecifica = dr.GetBoolean("SubPastaEspecifica");
                _descricaoSubPasta = dr.GetString("DescricaoSubPasta");
                _nomeArquivoEspecifico = dr.GetBoolean("NomeArquivoEspecifico");
                _descricaoNomeArquivo = dr.GetString("DescricaoNomeArquivo");
                _tamanhoMaximoPastaVideos = dr.GetDecimal("TamanhoMaximoPastaVideos");
                _obterDataCriacaoDoNomeDoArquivo = dr.GetBoolean("ObterDataCriacaoDoNomeDoArquivo");
                _duracaoPadraoVideo = dr.GetInt32("DuracaoPadraoVideo");
                _nomeDoArquivoPorDataCriacao = dr.GetString("NomeDoArquivoPorDataCriacao");

            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Carrega os objetos filhos
        /// </summary>
        /// <param name="dr">SafeDataReader</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Retorna o caminho completo de acordo com a pasta de vídeos da área e com a data de criação desejada
        /// </summary>
        /// <param name="data">Data de criação desejada</param>
        public string ObterCaminhoCompleto(DateTime data)
        {
            string caminho = _subPastaEspecifica ? _descricaoSubPasta : "MMdd";
            return string.Format("{0}\\{1}", _pastaVideos, data.ToString(caminho));
        }
    }
}
