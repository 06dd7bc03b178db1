/*
 * Represents one read-only row of the inspection document view, built from the current record of a
 * SafeDataReader. The list class calls Get once per row. The private constructor runs Fetch, which
 * copies every column into fields through FetchObject and then calls FetchChildren. The properties
 * only expose these fields; a few add display text for the date, the boolean flag and the document
 * link.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.ComponentModel;
using System.Text;
using System.Security.Cryptography;
using OtimizaCsla;

namespace SIVPP.Library.DocumentoInspecao
{
    #region [ ReadOnlyChildInfo DocumentoInspecaoViewChildInfo ]
	
    [Serializable()]
    public class DocumentoInspecaoViewChildInfo : ReadOnlyBase<DocumentoInspecaoViewChildInfo>
    {

		#region [ Atributos ]

		        private Guid _id = Guid.Empty;
		        private string _norma = string.Empty;
		        private string _nome = string.Empty;
		        private string _descricao = string.Empty;
		        /// <summary>
		        /// Raw document bytes, read straight from the Documento column.
		        /// </summary>
		        private byte[] _documento;
		        private int _ordenacao;
		        /// <summary>
		        /// Starts as an empty date that counts as the minimum value; the same empty rule is
		        /// passed to GetSmartDate when the column is read.
		        /// </summary>
		        private SmartDate _dataAtualizacao = new SmartDate(true);
		        private string _tipoServico = string.Empty;
		        private string _normasCompativeis = string.Empty;
		        private bool _normasDeContrucao;

		#endregion

        #region [ Propriedades ]

		        [System.ComponentModel.DataObjectField(true, false)]
		        public Guid Id
		        {
			        get { return _id; }
		        }
		
		        public string Norma
		        {
			        get { return _norma; }
		        }
		
		        public string Nome
		        {
			        get { return _nome; }
		        }
		
		        public string Descricao
		        {
			        get { return _descricao; }
		        }
		
		        public byte[] Documento
		        {
			        get { return _documento; }
		        }
		
		        public int Ordenacao
		        {
			        get { return _ordenacao; }
		        }
		
		        public DateTime DataAtualizacao
		        {
			        get { return _dataAtualizacao.Date; }
		        }
		
		        public string DataAtualizacaoString
		        {
			        // Text form of the date; an empty SmartDate gives empty text here.
			        get { return _dataAtualizacao.Text; }
		        }
		
		        public string TipoServico
		        {
			        get { return _tipoServico; }
		        }
		
		        public string NormasCompativeis
		        {
			        get { return _normasCompativeis; }
		        }
		
		        public bool NormasDeContrucao
		        {
			        get { return _normasDeContrucao; }
		        }
		
		        public string NormasDeContrucaoString
		        {
			        get
			        {
				        // Display text for the flag: Sim when true, Não otherwise.
				        if (_normasDeContrucao) return "Sim";
				        return "Não";
			        }
		        }
		
		        public string NomeLinkLabel
		        {
			        get
			        {
				        // The link text is Abrir only when the stored document holds more than 23
				        // bytes; shorter content gets empty text.
				        if (_documento.Length > 23)
					        return "Abrir";
				        else
					        return string.Empty;
			        }
		        }

        #endregion

        #region [ Business Methods ]

        /// <summary>
        /// Id is the object's identity, which CSLA uses when comparing instances.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

		#endregion
		
		#region [ Factory Methods ]
        
        /// <summary>
        /// Internal so only code in this library, such as the list fetch, creates items; the reader
        /// must already be on a row.
        /// </summary>
        internal static DocumentoInspecaoViewChildInfo Get(SafeDataReader dr)
		{
			return new DocumentoInspecaoViewChildInfo(dr);
        }

		private DocumentoInspecaoViewChildInfo(SafeDataReader dr)
		{
			this.Fetch(dr);
		}
		
		/// <summary>
		/// Carrega objeto do banco de dados
		/// </summary>
		/// <param name="dr">Data Reader</param>
		private void Fetch(SafeDataReader dr)
		{
			// Item
			this.FetchObject(dr);
			// carrega propriedades de objetos filhos
			this.FetchChildren(dr);
		}

		/// <summary>
		/// Método Child
		/// </summary>
		/// <param name="dr">DataReader</param>
        private void FetchObject(SafeDataReader dr)
        {
            // Carrega informação do objeto
				try
				{
                    // Columns are read by name, so the view must expose each of them; any read or
                    // cast failure is rethrown as a DataReaderException wrapping the original.
                    _id = dr.GetGuid("Id");
                    _norma = dr.GetString("Norma");
                    _nome = dr.GetString("Nome");
                    _descricao = dr.GetString("Descricao");
                    // Read through the indexer and cast, so the column value must be a byte array.
                    _documento = (byte[])dr["Documento"];
                    _ordenacao = dr.GetInt32("Ordenacao");
                    // Reads the date as local time, keeping the field's empty-is-minimum rule.
                    _dataAtualizacao = dr.GetSmartDate("DataAtualizacao", _dataAtualizacao.EmptyIsMin, DateTimeKind.Local);
                    _tipoServico = dr.GetString("TipoServico");
                    _normasCompativeis = dr.GetString("NormasCompativeis");
                    _normasDeContrucao = dr.GetBoolean("NormasDeContrucao");
				}
				catch (Exception ex)
				{
					throw new Csla.DataReaderException(ex);
				}
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
		#endregion
    }
	
	#endregion
	
}
