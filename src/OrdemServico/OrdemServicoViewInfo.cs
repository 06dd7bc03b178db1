/*
 * Reads service-order rows from the SQL view dbo.SIVPP_OrdensServico_View into read-only,
 * serializable Csla objects. The list class turns a filter string, an optional sort order and an
 * optional row range into one SQL SELECT, runs it through the Csla data portal, and creates one
 * child per reader row; the child's FetchObject copies each column into a field. The child exposes
 * those fields, plus derived display values such as a masked CpfCnpj, a formatted phone and a
 * comma-joined address. Two command objects run count and single-Id queries against the same view.
 * The Try methods wrap lookups so that errors come back in a Mensagem instead of being thrown.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Otimiza;

namespace SIVPP.Library.OrdemServico
{
    /// <summary>
    /// One row of the view. Every field is set only in FetchObject and read through getters, so an
    /// instance does not change after loading, except that reading CpfCnpjFormatado rewrites
    /// _cpfCnpj.
    /// </summary>
    [Serializable()]
    public class OrdemServicoViewChildInfo : ReadOnlyBase<OrdemServicoViewChildInfo>
    {
        #region Business Properties and Methods

        //declare members
        private Guid _id = Guid.Empty;
        /// <summary>
        /// Id (get only).
        /// </summary>
        /// <value>The Id.</value>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// The Guid fields below hold key values read from the view. Each one stays Guid.Empty on a
        /// blank object, and SafeDataReader.GetGuid yields Guid.Empty when the column is database
        /// null.
        /// </summary>
        private Guid _principal_EmpresasId = Guid.Empty;
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        private Guid _sivpp_UsuariosId = Guid.Empty;
        public Guid SIVPP_UsuariosId
        {
            get { return _sivpp_UsuariosId; }
        }

        private Guid _principal_ContatosContratanteId = Guid.Empty;
        public Guid Principal_ContatosContratanteId
        {
            get { return _principal_ContatosContratanteId; }
        }

        private Guid _principal_ContatosProprietarioId = Guid.Empty;
        public Guid Principal_ContatosProprietarioId
        {
            get { return _principal_ContatosProprietarioId; }
        }

        private Guid _principal_ContatosCondutorId = Guid.Empty;
        public Guid Principal_ContatosCondutorId
        {
            get { return _principal_ContatosCondutorId; }
        }

        private Guid _sIVPP_IndicacoesId = Guid.Empty;
        public Guid SIVPP_IndicacoesId
        {
            get { return _sIVPP_IndicacoesId; }
        }

        private Guid _sIVPP_NotasFiscaisId = Guid.Empty;
        public Guid SIVPP_NotasFiscaisId
        {
            get { return _sIVPP_NotasFiscaisId; }
        }

        private Guid _nfse_NfseId = Guid.Empty;
        public Guid Nfse_NfseId
        {
            get { return _nfse_NfseId; }
        }

        private Guid _principal_GruposGerenciaisId = Guid.Empty;
        public Guid Principal_GruposGerenciaisId
        {
            get { return _principal_GruposGerenciaisId; }
        }

        /// <summary>
        /// String fields start as string.Empty, and SafeDataReader.GetString returns an empty
        /// string for a database null, so these getters do not hand out null after a fetch.
        /// </summary>
        private string _fiscal_NfseNumero = string.Empty;
        public string Fiscal_NfseNumero
        {
            get { return _fiscal_NfseNumero; }
        }

        /// <summary>
        /// Filled from the NumeroOs column; the view has no column read as Numero.
        /// </summary>
        private string _numero = string.Empty;
        public string Numero
        {
            get { return _numero; }
        }

        private string _placa = string.Empty;
        public string Placa
        {
            get 
            {
                // Returns the stored plate only when removing its mask leaves some characters; a
                // value made only of mask characters is reported as empty.
                if (!string.IsNullOrEmpty(MaskedString.RemoveMask(_placa)))
                    return _placa;
                else
                    return string.Empty;                
            }
        }

        private string _chassi = string.Empty;
        public string Chassi
        {
            get { return _chassi; }
        }

        /// <summary>
        /// Prisma and the other int fields read 0 when the column is null, through SafeDataReader.
        /// </summary>
        private int _prisma;

        public int Prisma
        {
            get {return _prisma; }
        }

        /// <summary>
        /// SmartDate(true) treats an empty date as DateTime.MinValue. FetchObject passes EmptyIsMin
        /// back in so the flag survives loading, and the matching *String getter returns the
        /// SmartDate text, which is empty for an empty date.
        /// </summary>
        private SmartDate _dataAbertura = new SmartDate(true);
        public DateTime DataAbertura
        {
            get { return _dataAbertura.Date; }
        }

        public string DataAberturaString
        {
            get { return _dataAbertura.Text; }
        }

        private SmartDate _dataRetorno = new SmartDate(true);
        public DateTime DataRetorno
        {
            get { return _dataRetorno.Date; }
        }

        public string DataRetornoString
        {
            get { return _dataRetorno.Text; }
        }

        private SmartDate _dataVencimento = new SmartDate(true);
        public DateTime DataVencimento
        {
            get { return _dataVencimento.Date; }
        }

        public string DataVencimentoString
        {
            get { return _dataVencimento.Text; }
        }

        private string _observacao = string.Empty;
        public string Observacao
        {
            get { return _observacao; }
        }

        /// <summary>
        /// Parsed in FetchObject from the view's text code. SituacaoCodigo and SituacaoValor map
        /// the enum back through StatusOrdemServicoListValue on each read.
        /// </summary>
        private SIVPP.Library.Listas.StatusOrdemServicoEnum _situacao;
        public SIVPP.Library.Listas.StatusOrdemServicoEnum Situacao
        {
            get { return _situacao; }
        }

        public string SituacaoCodigo
        {
            get { return SIVPP.Library.Listas.StatusOrdemServicoListValue.GetCodigo(_situacao); }
        }

        public string SituacaoValor
        {
            get { return SIVPP.Library.Listas.StatusOrdemServicoListValue.GetValor(_situacao); }
        }

        private bool _cancelado;
        public bool Cancelado
        {
            get { return _cancelado; }
        }

        private string _canceladoMotivo = string.Empty;
        public string CanceladoMotivo
        {
            get { return _canceladoMotivo; }
        }

        private string _canceladoPor = string.Empty;
        public string CanceladoPor
        {
            get { return _canceladoPor; }
        }

        private bool _emitirNotaFiscal;
        public bool EmitirNotaFiscal
        {
            get { return _emitirNotaFiscal; }
        }

        private string _cpfCnpj = string.Empty;
        public string CpfCnpj
        {
            get { return _cpfCnpj; }
        }
        /// <summary>
        /// Formats the stored value with whichever of the two masks RenderMask chooses, one shaped
        /// for 11 digits and one for 14.
        /// </summary>
        public string CpfCnpjFormatado
        {
            get
            {
                if (!_cpfCnpj.Equals(string.Empty))
                {
                    // Overwrites the field with the unmasked value, so after the first read of
                    // this property CpfCnpj also returns the digits without mask.
                    _cpfCnpj = MaskedString.RemoveMask(_cpfCnpj);
                    return MaskedString.RenderMask(_cpfCnpj, new string[] { "###.###.###-##", "##.###.###/####-##" });
                }
                else
                    return string.Empty;
            }
        }

        private string _contratante = string.Empty;
        public string Contratante
        {
            get { return _contratante; }
        }

        private string _contratanteReferencia = string.Empty;
        public string ContratanteReferencia
        {
            get { return _contratanteReferencia; }
        }

        private int _notaFiscal;
        public int NotaFiscal
        {
            get { return _notaFiscal; }
        }

        private int _numeroSequencialOs;
        public int NumeroSequencialOs
        {
            get { return _numeroSequencialOs; }
        }

        private decimal _recebimentoValor;
        public decimal RecebimentoValor
        {
            get { return _recebimentoValor; }
        }

        private string _arrendatario = string.Empty;
        public string Arrendatario
        {
            get { return _arrendatario; }
        }

        /// <summary>
        /// Read from the NfseNumero column, which is separate from Fiscal_NfseNumero.
        /// </summary>
        private string _nfse_NfseNumero = string.Empty;
        public string Nfse_NfseNumero
        {
            get { return _nfse_NfseNumero; }
        }

        private string _numeroEquipamento = string.Empty;
        public string NumeroEquipamento
        {
            get { return _numeroEquipamento; }
        }

        private string _proprietarioNome = string.Empty;
        public string ProprietarioNome
        {
            get { return _proprietarioNome; }
        }

        private string _ordemServicoConcluidaUsuarioNome = string.Empty;
        public string OrdemServicoConcluidaUsuarioNome
        {
            get { return _ordemServicoConcluidaUsuarioNome; }
        }

        //contratante
        private string _contratanteLogadouro = string.Empty;
        public string ContratanteLogadouro
        {
            get { return _contratanteLogadouro; }
        }

        private string _contratanteNumero = string.Empty;
        public string ContratanteNumero
        {
            get { return _contratanteNumero; }
        }

        private string _contratanteComplemento = string.Empty;
        public string ContratanteComplemento
        {
            get { return _contratanteComplemento; }
        }

        private string _contratanteCEP = string.Empty;
        public string ContratanteCEP
        {
            get { return _contratanteCEP; }
        }

        private string _contratanteBairro = string.Empty;
        public string ContratanteBairro
        {
            get { return _contratanteBairro; }
        }

        private string _contratanteUF = string.Empty;
        public string ContratanteUF
        {
            get { return _contratanteUF; }
        }

        private string _contratanteMunicipio = string.Empty;
        public string ContratanteMunicipio
        {
            get { return _contratanteMunicipio; }
        }

        private string _contratanteTelefone1DDD = string.Empty;
        public string ContratanteTelefone1DDD
        {
            get { return _contratanteTelefone1DDD; }
        }

        private string _contratanteTelefone1 = string.Empty;
        public string ContratanteTelefone1
        {
            get { return _contratanteTelefone1; }
        }

        public string ContratanteTelefone1String
        {
            get 
            {
                // A value that already contains a hyphen is treated as formatted and returned
                // unchanged; otherwise RenderMask applies one of the two phone masks, one shaped
                // for eight digits and one for nine.
                if (!_contratanteTelefone1.Contains("-"))                
                    return MaskedString.RenderMask(_contratanteTelefone1, new string[] { "####-####", "#####-####" });
                else
                    return _contratanteTelefone1;
            }
        }

        public string ContratanteTelefone1Completo
        {
            // Both the DDD and the formatted number must be non-empty. For example, DDD "11" and
            // phone "1234-5678", which already holds a hyphen and so is used as is, give "(11)
            // 1234-5678"; a missing DDD gives an empty string.
            get { return !string.IsNullOrEmpty(_contratanteTelefone1DDD) && !string.IsNullOrEmpty(ContratanteTelefone1String) ? string.Format("({0}) {1}", _contratanteTelefone1DDD, ContratanteTelefone1String) : string.Empty; }
        }

        public string Endereco
        {
            get
            {
                // Joins the six address parts with ", " even when some parts are empty, and the
                // steps below trim the separators that empty parts leave.
                string endereco = string.Format("{0}, {1}, {2}, {3}, {4}, {5}", _contratanteLogadouro, _contratanteNumero, _contratanteComplemento, _contratanteBairro, _contratanteMunicipio, _contratanteUF);
                
                // Replace collapses each ", ," left by an empty middle part into a single ", ".
                if(endereco.Contains(", ,"))
                    endereco = endereco.Replace(", ,", ", ");

                // An empty Logadouro leaves a leading separator. For example ", 10, A, Centro,
                // Cidade, SP" loses its first two characters and becomes "10, A, Centro, Cidade,
                // SP".
                if (endereco.StartsWith(", "))
                {
                    int size = endereco.Length;
                    endereco = endereco.Substring(2, size - 2);
                }
                // An empty UF leaves a trailing ", ", which is cut off the same way from the end.
                if (endereco.EndsWith(", "))
                {
                    int size = endereco.Length;
                    endereco = endereco.Substring(0, size - 2);
                }

                return endereco;
            }
        }

        private bool _servicoIntegradoAlterdata;
        public bool ServicoIntegradoAlterdata
        {
            get { return _servicoIntegradoAlterdata; }
        }

        #region Overrides

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Shows the row by its Id Guid.
            return _id.ToString();
        }

        #endregion

        #endregion

        #region Factory Methods

        /// <summary>
        /// Gets the id value.
        /// </summary>
        /// <returns>System.Object.</returns>
        protected override object GetIdValue()
        {
            // Csla's ReadOnlyBase uses this value for equality, so the Contains check in
            // ExecuteFetch treats two rows with the same Id as the same item.
            return _id;
        }
        /// <summary>
        /// Used by the list's ExecuteFetch, once per reader row, while the reader is positioned on
        /// that row.
        /// </summary>
        internal static OrdemServicoViewChildInfo Get(SafeDataReader dr)
        {
            return new OrdemServicoViewChildInfo(dr);
        }

        /// <summary>
        /// Private, so instances come only from Get or GetBlankObject.
        /// </summary>
        private OrdemServicoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        /// <summary>
        /// Gets a new Child object.
        /// </summary>
        public static OrdemServicoViewChildInfo GetBlankObject()
        {
            // Passing null makes Fetch return at once, so every field keeps its initializer:
            // Guid.Empty, string.Empty, zero, false and empty SmartDates.
            return new OrdemServicoViewChildInfo(null);
        }

        /// <summary>
        /// Loads a <see cref="OrdemServicoViewChildInfo"/> object from the database row.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void Fetch(SafeDataReader dr)
        {
            // This null guard is what makes GetBlankObject possible.
            if (dr == null)
                return;

            // Scalar columns are loaded first; FetchChildren is an empty hook that runs on the
            // same reader row.
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Loads a <see cref="OrdemServicoViewChildInfo"/> object from the database row.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void FetchObject(SafeDataReader dr)
        {
            // Each column name must exist in the view's result set; a missing or mistyped column
            // raises an exception here.
            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _sivpp_UsuariosId = dr.GetGuid("SIVPP_UsuariosId");
                _principal_ContatosContratanteId = dr.GetGuid("Principal_ContatosContratanteId");
                _principal_ContatosProprietarioId = dr.GetGuid("Principal_ContatosProprietarioId");
                _principal_ContatosCondutorId = dr.GetGuid("Principal_ContatosCondutorId");
                _sIVPP_IndicacoesId = dr.GetGuid("SIVPP_IndicacoesId");
                _sIVPP_NotasFiscaisId = dr.GetGuid("SIVPP_NotasFiscaisId");
                _nfse_NfseId = dr.GetGuid("Nfse_NfseId");
                _principal_GruposGerenciaisId = dr.GetGuid("Principal_GruposGerenciaisId");
                _fiscal_NfseNumero = dr.GetString("Fiscal_NfseNumero");                
                _placa = dr.GetString("Placa");
                _chassi = dr.GetString("Chassi");
                _prisma = dr.GetInt32("Prisma");
                // Reads the column as a SmartDate with the same EmptyIsMin flag as the initializer
                // and marks the date as local time.
                _dataAbertura = dr.GetSmartDate("DataAbertura", _dataAbertura.EmptyIsMin, DateTimeKind.Local);
                _dataRetorno = dr.GetSmartDate("DataRetorno", _dataRetorno.EmptyIsMin, DateTimeKind.Local);
                _dataVencimento = dr.GetSmartDate("DataVencimento", _dataVencimento.EmptyIsMin, DateTimeKind.Local);
                _observacao = dr.GetString("Observacao");
                // The view returns the status as text, and GetEnum converts it to
                // StatusOrdemServicoEnum.
                _situacao = SIVPP.Library.Listas.StatusOrdemServicoListValue.GetEnum(dr.GetString("Situacao"));
                _cancelado = dr.GetBoolean("Cancelado");
                _canceladoMotivo = dr.GetString("CanceladoMotivo");
                _canceladoPor = dr.GetString("CanceladoPor");
                _emitirNotaFiscal = dr.GetBoolean("EmitirNotaFiscal");
                _cpfCnpj = dr.GetString("CpfCnpj");
                _contratante = dr.GetString("Contratante");
                _contratanteReferencia = dr.GetString("ContratanteReferencia");
                _notaFiscal = dr.GetInt32("NotaFiscal");
                _numeroSequencialOs = dr.GetInt32("NumeroSequencialOs");
                // NumeroOs feeds Numero, while NumeroSequencialOs on the line above is the integer
                // sequence.
                _numero = dr.GetString("NumeroOs");
                _recebimentoValor = dr.GetDecimal("RecebimentoValor");
                _arrendatario = dr.GetString("Arrendatario");
                _nfse_NfseNumero = dr.GetString("NfseNumero");
                _numeroEquipamento = dr.GetString("NumeroEquipamento");
                _proprietarioNome = dr.GetString("ProprietarioNome");
                _ordemServicoConcluidaUsuarioNome = dr.GetString("OrdemServicoConcluidaUsuarioNome");

                //contratante
                _contratanteLogadouro = dr.GetString("ContratanteLogadouro");
                _contratanteNumero = dr.GetString("ContratanteNumero");
                _contratanteComplemento = dr.GetString("ContratanteComplemento");
                _contratanteCEP = dr.GetString("ContratanteCEP");
                _contratanteBairro = dr.GetString("ContratanteBairro");
                _contratanteMunicipio = dr.GetString("ContratanteMunicipio");
                _contratanteUF = dr.GetString("ContratanteUF");
                _contratanteTelefone1DDD = dr.GetString("ContratanteTelefone1DDD");
                _contratanteTelefone1 = dr.GetString("ContratanteTelefone1");
                _servicoIntegradoAlterdata = dr.GetBoolean("ServicoIntegradoAlterdata");
            }
            catch (Exception ex)
            {
                // Any failure while reading a column is wrapped in DataReaderException, so callers
                // see a single exception type for reader problems.
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Loads child objects from the database row.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
 
    }

     /// <summary>
     /// Read-only list of OrdemServicoViewChildInfo. Csla.Core.IReportTotalRowCount lets paging
     /// controls read TotalRowCount, the size of the full filtered result and not just the loaded
     /// page.
     /// </summary>
     [Serializable()]
    public class OrdemServicoViewListInfo : ReadOnlyListBase<OrdemServicoViewListInfo, OrdemServicoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Factory Methods

         /// <summary>
         /// Carrega uma lista de objetos a parir e uma <see cref="ISearchBase"/>
         /// </summary>
         /// <param name="searchObject"></param>
         /// <returns></returns>
         public static OrdemServicoViewListInfo Get(OtimizaCsla.ISearchBase searchObject)
         {
             // Each search overload takes the filter from the search object and passes it on, so
             // all loads end in the private Get that takes a filter, sort order and row range.
             return Get(searchObject.GetFilter(), string.Empty);
         }
         public static OrdemServicoViewListInfo Get(OtimizaCsla.ISearchBase searchObject, string sortOrder)
         {
             return Get(searchObject.GetFilter(), sortOrder);
         }
         public static OrdemServicoViewListInfo Get(OtimizaCsla.ISearchBase searchObject, string sortOrder, int rowStart, int rowEnd)
         {
             return Get(searchObject.GetFilter(), sortOrder, rowStart, rowEnd);
         }

         /// <summary>
         /// Criteria that DataPortal.Fetch carries to DataPortal_Fetch. It is marked Serializable
         /// so the data portal can send it between tiers.
         /// </summary>
         [Serializable()]
         private class FilterCriteria
         {
             public string Filter = string.Empty;
             public string SortOrder = string.Empty;
             public int RowStart = 0;
             public int RowEnd = 0;
             /// <summary>
             /// Set only by the four-argument Get, which always passes true. It matters only for
             /// paged loads, where it causes a second query for the total.
             /// </summary>
             public bool RetrieveTotalRowCount = false;

             public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
             {
                 Filter = filter;
                 SortOrder = sortOrder;
                 RowStart = rowStart;
                 RowEnd = rowEnd;
                 RetrieveTotalRowCount = retrieveTotalRowCount;
             }
         }

        /// <summary>
        /// Recupera uma <see cref="Csla.SortedBindingList"/>.
        /// </summary>
        /// <returns></returns>
        public Csla.SortedBindingList<OrdemServicoViewChildInfo> GetSortedList()
        {
            // Returns a sorted view over this list rather than a reordered list.
            return new Csla.SortedBindingList<OrdemServicoViewChildInfo>(this);
        }

        /// <summary>
        /// Recupera um <see cref="Int32"/> com a quantidade de registros.
        /// </summary>
        /// <param name="searchObject">SearchObject</param>
        /// <returns></returns>
        public static int GetCount(OtimizaCsla.ISearchBase searchObject)
        {
            // Counts matching rows in the database without loading them.
            return GetCount(searchObject.GetFilter());
        }

        /// <summary>
        /// Recupera um <see cref="Guid"/> com o identificador único do registro.
        /// </summary>
        /// <param name="searchObject">SearchObject</param>
        /// <returns></returns>
        public static Guid GetId(OtimizaCsla.ISearchBase searchObject)
        {
            // Returns the Id of one row that matches the filter, or Guid.Empty if no row matches.
            return GetId(searchObject.GetFilter());
        }

        #endregion

        #region Criteria

        /// <summary>
        /// Set only in ExecuteFetch, either to the database count or to the number of items loaded.
        /// </summary>
        private int _totalRowCount = 0;

        #endregion

        #region Business Methods

        /// <summary>
        /// Determines whether a <see cref="OrdemServicoViewChildInfo"/> item is in the collection.
        /// </summary>
        /// <param name="id">The Id.</param>
        /// <returns><c>true</c> if the item is a member of the collection; otherwise, <c>false</c>.</returns>
        public OrdemServicoViewChildInfo FindBy(Guid id)
        {
            // Linear scan in list order; the first child whose Id matches is returned.
            foreach (OrdemServicoViewChildInfo child in this)
            {
                if (child.Id.Equals(id))
                    return child;
            }

            // A missing Id throws instead of returning null, so callers that are unsure the Id is
            // present must catch ArgumentException.
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Recupero o número total de registro para paginação.
        /// </summary>
        public int TotalRowCount
        {
            get { return this._totalRowCount; }
        }

        #endregion

        #region Factory Methods   

        /// <summary>
        /// The private constructor forces creation through the factory methods and the data portal.
        /// </summary>
        private OrdemServicoViewListInfo() { /* require use of factory method */ }

        /// <summary>
        /// Data-portal command that runs SELECT count(*) on the view. Its Count is read after
        /// DataPortal.Execute returns the executed copy.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            public int Count
            {
                get { return _count; }
            }

            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }
            /// <summary>
            /// Redefine o DataPortal_Execute
            /// </summary>
            protected override void DataPortal_Execute()
            {
                // Opens its own connection for each execution and closes it when the using block
                // ends.
                using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        // A failure to open is rethrown as DatabaseConnectionException together
                        // with the connection.
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string commandText = "SELECT count(*) FROM dbo.SIVPP_OrdensServico_View WITH (NOLOCK)";
                        // An empty filter counts every row in the view. A non-empty filter is
                        // appended as raw SQL after WHERE.
                        if (_filter != string.Empty)
                            commandText = commandText + " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;
                        
                        object returnValue = cm.ExecuteScalar();
                        // count(*) returns an int, which fits the unboxing cast; if the result is
                        // null, Count stays 0.
                        if (returnValue != null)
                            _count = (int)returnValue;
                    }
                }
            }
        }
        /// <summary>
        /// Loads the full filtered list in the view's default order, with no paging.
        /// </summary>
        private static OrdemServicoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        private static int GetCount(string filter)
        {
            // Execute returns the command object after DataPortal_Execute has run, so Count is
            // read from that returned instance.
            return Csla.DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Data-portal command returning the Id column of the first row that matches the filter.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private Guid _id = Guid.Empty;
            public Guid Id
            {
                get { return _id; }
            }

            private string _filter;
            public GetIdCommand(string filter)
            {
                _filter = filter;
            }
            /// <summary>
            /// Redefine o DataPortal_Execute
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string commandText = "SELECT Id FROM dbo.SIVPP_OrdensServico_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            commandText = commandText + " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;

                        // ExecuteScalar returns only the first column of the first row. With
                        // several matches and no ORDER BY, which Id comes back is not fixed.
                        object returnValue = cm.ExecuteScalar();
                        // No matching row leaves Id at Guid.Empty.
                        if (returnValue != null)
                            _id = (Guid)returnValue;
                    }
                }
            }
        }
        private static Guid GetId(string filter)
        {
            // As with GetCount, the Id is read from the instance that Execute returns.
            return Csla.DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        private static OrdemServicoViewListInfo Get(string filter, string sortOrder)
        {
            // Row range 0 and 0 means no paging: ExecuteFetch loads every matching row.
            return Get(filter, sortOrder, 0, 0);
        }
        private static OrdemServicoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort order goes through FilterParser.Parse before it reaches the criteria, while
            // the filter is passed unchanged.
            return DataPortal.Fetch<OrdemServicoViewListInfo>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        } 
        #endregion

        #region SQL Sub-Methods
        /// <summary>
        /// Carrega os dados da lista de objetos no bando de dados.
        /// </summary>
        /// <param name="criteria"></param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Csla read-only lists must be unlocked before Add works, and change events are muted
            // while the rows are added.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                // The connection stays open through ExecuteFetch, including the reader loop.
                ExecuteFetch(cn, criteria);
            }
            // Locks the list again and turns events back on once loading is complete.
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Executa o bloco de comando SQL.
        /// </summary>
        /// <param name="cn"></param>
        /// <param name="criteria"></param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // Both clauses keep their leading keyword, so an empty criteria value adds nothing to
            // the SQL.
            string _filter = string.Empty;
            if (criteria.Filter != string.Empty)
                _filter = " WHERE " + criteria.Filter;

            string _sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
                _sortOrder = " ORDER BY " + criteria.SortOrder;

            string commandText = string.Empty;
            // A positive RowEnd turns on paging, and RowEnd is the inclusive last row number,
            // counted from 1.
            if (criteria.RowEnd > 0)
            {
                // Starting at row 1 needs only TOP. Any other start uses ROW_NUMBER over the sort
                // order, falling back to ORDER BY (SELECT NULL) because OVER needs an ORDER BY.
                // For example, RowStart 21 and RowEnd 40 return rows 21 through 40; RowStart 0
                // behaves like 1.
                if (criteria.RowStart == 1)
                    commandText = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_OrdensServico_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, _filter, _sortOrder);
                else
                    commandText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_OrdensServico_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", _sortOrder != string.Empty ? _sortOrder : " ORDER BY (SELECT NULL)", _filter, criteria.RowStart, criteria.RowEnd);
            }
            else
                commandText = string.Format("SELECT * FROM dbo.SIVPP_OrdensServico_View WITH (NOLOCK) {0}{1}", _filter, _sortOrder);

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = commandText;

                // SafeDataReader converts database nulls into default values for the Get calls in
                // FetchObject.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        OrdemServicoViewChildInfo child = OrdemServicoViewChildInfo.Get(dr);
                        // Contains uses the child's Id-based equality, so a later row with an Id
                        // already in the list is skipped.
                        if (!this.Contains(child))
                            this.Add(child);
                    }
                }
            }
            // For a page, the total comes from a second, unpaged count query with the same filter.
            // Without paging, it is the number of items kept after duplicates are skipped.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
                _totalRowCount = this.Count;
        }
        #endregion
        
        #region public static membersGetIdCommand

        /// <summary>
        /// Pega uma lista com todos elementos correspondentes aos critérios informados.
        /// </summary>
        /// <returns></returns>
        public static OrdemServicoViewListInfo GetById(Guid id)
        {
            // Returns a list, not one item, so callers take the child from the list or find it
            // empty.
            return Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static OrdemServicoViewListInfo GetAbertaByPlacaChassi(Guid empresaId, string placa, string chassi)
        {
            // Restricts the search to status code 'A' within one company.
            string filter = OtimizaCsla.FilterParser.Format("Situacao = 'A' AND Principal_EmpresasId = '{0}' ", empresaId);
            // A plate that still has characters once its mask is removed takes priority, and the
            // chassi is used only when no plate is given. If both are empty, the result is every
            // 'A' order of the company.
            if (!string.IsNullOrEmpty(MaskedString.RemoveMask(placa)))
            {
                filter += OtimizaCsla.FilterParser.Format("and Placa = '{0}'", placa);
            }
            else if (!string.IsNullOrEmpty(chassi))
            {
                filter += OtimizaCsla.FilterParser.Format("and Chassi = '{0}'", chassi);
            }

            return Get(filter);
        }

        public static OrdemServicoViewListInfo GetByEmpresaId(Guid empresaId)
        {
            return Get(OtimizaCsla.FilterParser.Format("Principal_EmpresasId = '{0}'", empresaId.ToString()));
        }

        public static int GetCountConcluidas(Guid empresaId)
        {
            // Counts orders in status code 'C' for the company, without loading them.
            return GetCount(OtimizaCsla.FilterParser.Format("Principal_EmpresasId = '{0}'" + "and Situacao = 'C'", empresaId.ToString()));
        }

        public static OtimizaCoreSF.Mensagem TryGetPorNumeroSequencialOs(int numeroSequencialOs, out OrdemServicoViewListInfo businessObject)
        {
            // Every Try method follows the same pattern: it sets the out value to a default first,
            // then lets CatchGetBlock record any exception in the returned Mensagem instead of
            // throwing it.
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                // The integer is written straight into the filter, without quotes.
                businessObject = Get(string.Format("NumeroSequencialOs = {0}", numeroSequencialOs));
            }
            catch (Exception e)
            {
                // On failure businessObject stays null, so callers check the Mensagem before using
                // it.
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref result);
            }

            return result;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, out OrdemServicoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter);
            }
            catch (Exception e)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref result);
            }

            return result;
        }

        public static OtimizaCoreSF.Mensagem TryGetByNotaFiscalId(Guid id, out OrdemServicoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(string.Format("SIVPP_NotasFiscaisId = '{0}'", id));
            }
            catch (Exception e)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref result);
            }

            return result;
        }

        public static OtimizaCoreSF.Mensagem TryGetPorNumeroOs(string numeroOs, out OrdemServicoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                // Null becomes an empty string, and each apostrophe is doubled so the value stays
                // inside the SQL string literal.
                businessObject = Get(string.Format("NumeroOs = '{0}'", (numeroOs ?? string.Empty).Replace("'", "''")));
            }
            catch (Exception e)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref result);
            }

            return result;
        }

        /// <summary>
        /// Same pattern as the other Try methods, returning the 'C' count through
        /// GetCountConcluidas.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetCountConcluidasByEmpresaId(Guid empresaId, out int quantidadeOsConcluidas)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();
            quantidadeOsConcluidas = 0;

            try
            {
                // On failure the out value stays 0, so callers check the Mensagem to tell a real
                // zero from an error.
                quantidadeOsConcluidas = GetCountConcluidas(empresaId);
            }
            catch (Exception e)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref result);
            }

            return result;
        }

        #endregion
     }
}
