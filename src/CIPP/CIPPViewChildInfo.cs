/*
 * Holds one read-only row of the CIPP view, built from a data reader positioned on that row. The
 * list class calls the internal Get factory once per row; the private constructor runs Fetch,
 * which copies every column into a private field through FetchObject and then calls FetchChildren,
 * which loads nothing. After construction the fields are not changed, and the properties only read
 * them. Date columns are kept as SmartDate values, so each date has both a DateTime and a text
 * form. Two properties format stored document numbers through MaskedString.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;
using Otimiza;
using OtimizaCsla;

namespace SIVPP.Library.CIPP
{
    /// <summary>
    /// Serializable so the CSLA data portal can copy the fetched object between server and client.
    /// </summary>
    [Serializable()]
    public class CIPPViewChildInfo : ReadOnlyBase<CIPPViewChildInfo>
    {
        #region Business Methods

        /// <summary>
        /// Key of the row; stays Guid.Empty only if Fetch never assigns it.
        /// </summary>
        private Guid _id = Guid.Empty;

        /// <summary>
        /// Marks Id as the primary key and not an identity column, for designers and data-bound
        /// controls that read DataObjectField.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }
        /// <summary>
        /// Guid columns read through SafeDataReader come back as Guid.Empty when the database value
        /// is null, so callers test for Guid.Empty rather than null.
        /// </summary>
        private Guid _principal_EmpresasLlId = Guid.Empty;

        public Guid Principal_EmpresasLlId
        {
            get { return _principal_EmpresasLlId; }
        }
        private Guid _sIVPP_InspecaoId = Guid.Empty;

        public Guid SIVPP_InspecaoId
        {
            get { return _sIVPP_InspecaoId; }
        }
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;

        public Guid SIVPP_OrdensServicoId
        {
            get { return _sIVPP_OrdensServicoId; }
        }
        private Guid _sIVPP_OrdensServicoItensId = Guid.Empty;

        public Guid SIVPP_OrdensServicoItensId
        {
            get { return _sIVPP_OrdensServicoItensId; }
        }
        private Guid _principal_ContatosProprietarioId = Guid.Empty;

        public Guid Principal_ContatosProprietarioId
        {
            get { return _principal_ContatosProprietarioId; }
        }
        /// <summary>
        /// String fields start as string.Empty, and SafeDataReader.GetString also turns a null
        /// column into string.Empty, so these properties do not return null.
        /// </summary>
        private string _numeroCIPP = string.Empty;

        public string NumeroCIPP
        {
            get { return _numeroCIPP; }
        }
        private string _numeroCIPPAnterior = string.Empty;

        public string NumeroCIPPAnterior
        {
            get { return _numeroCIPPAnterior; }
        }
        private string _equipamentoNumero = string.Empty;

        public string EquipamentoNumero
        {
            get { return _equipamentoNumero; }
        }
        private Guid _sIVPP_ResponsaveisInspecaoRTId = Guid.Empty;

        public Guid SIVPP_ResponsaveisInspecaoRTId
        {
            get { return _sIVPP_ResponsaveisInspecaoRTId; }
        }
        private Guid _sIVPP_ResponsaveisInspecaoInsId = Guid.Empty;

        public Guid SIVPP_ResponsaveisInspecaoInsId
        {
            get { return _sIVPP_ResponsaveisInspecaoInsId; }
        }
        /// <summary>
        /// SmartDate(true) treats an empty date as DateTime.MinValue, so a null DataInspecao reads
        /// back as MinValue and not as MaxValue.
        /// </summary>
        private SmartDate _dataInspecao = new SmartDate(true);

        public DateTime DataInspecao
        {
            // Returns DateTime.MinValue for an empty date, because the field was built with
            // empty-is-min set to true.
            get { return _dataInspecao.Date; }
        }

        public string DataInspecaoString
        {
            // Text form of the same SmartDate; an empty date gives an empty string instead of a
            // formatted MinValue, which suits display.
            get { return _dataInspecao.Text; }
        }
        /// <summary>
        /// Same empty-is-min rule as _dataInspecao; the flag is passed on again when the column is
        /// read in FetchObject.
        /// </summary>
        private SmartDate _dataProximaInspecao = new SmartDate(true);

        public DateTime DataProximaInspecao
        {
            get { return _dataProximaInspecao.Date; }
        }

        public string DataProximaInspecaoString
        {
            get { return _dataProximaInspecao.Text; }
        }
        private string _numeroRNC = string.Empty;

        public string NumeroRNC
        {
            get { return _numeroRNC; }
        }
        private string _numeroLacre = string.Empty;

        public string NumeroLacre
        {
            get { return _numeroLacre; }
        }
        private string _frotaNumero = string.Empty;

        public string FrotaNumero
        {
            get { return _frotaNumero; }
        }
        private string _numeroFilme = string.Empty;

        public string NumeroFilme
        {
            get { return _numeroFilme; }
        }
        /// <summary>
        /// Integer column; SafeDataReader.GetInt32 gives 0 for a null, so 0 can mean either no
        /// value or a real zero.
        /// </summary>
        private int _poses = 0;

        public int Poses
        {
            get { return _poses; }
        }
        private string _certificadoDescontaminacaoNumero = string.Empty;

        public string CertificadoDescontaminacaoNumero
        {
            get { return _certificadoDescontaminacaoNumero; }
        }
        /// <summary>
        /// Same empty-is-min handling as the other SmartDate fields.
        /// </summary>
        private SmartDate _certificadoDescontaminacaoDataEmissao = new SmartDate(true);

        public DateTime CertificadoDescontaminacaoDataEmissao
        {
            get { return _certificadoDescontaminacaoDataEmissao.Date; }
        }

        public string CertificadoDescontaminacaoDataEmissaoString
        {
            get { return _certificadoDescontaminacaoDataEmissao.Text; }
        }
        private string _descontaminadorNome = string.Empty;

        public string DescontaminadorNome
        {
            get { return _descontaminadorNome; }
        }
        private string _numeroCIV = string.Empty;

        public string NumeroCIV
        {
            get { return _numeroCIV; }
        }
        private string _observacao = string.Empty;

        public string Observacao
        {
            get { return _observacao; }
        }
        /// <summary>
        /// Same empty-is-min handling; DataVencimentoString is empty when the column is null.
        /// </summary>
        private SmartDate _dataVencimento = new SmartDate(true);

        public DateTime DataVencimento
        {
            get { return _dataVencimento.Date; }
        }

        public string DataVencimentoString
        {
            get { return _dataVencimento.Text; }
        }
        private string _normas = string.Empty;

        public string Normas
        {
            get { return _normas; }
        }
        private string _grupos = string.Empty;

        public string Grupos
        {
            get { return _grupos; }
        }
        private string _proprietario = string.Empty;

        public string Proprietario
        {
            get { return _proprietario; }
        }
        private string _inspetorNome = string.Empty;

        public string InspetorNome
        {
            get { return _inspetorNome; }
        }
        private string _responsavelTecnicoNome = string.Empty;

        public string ResponsavelTecnicoNome
        {
            get { return _responsavelTecnicoNome; }
        }
        private string _inspetorCarimbo = string.Empty;

        public string InspetorCarimbo
        {
            get { return _inspetorCarimbo; }
        }
        private string _responsavelTecnicoCarimbo = string.Empty;

        public string ResponsavelTecnicoCarimbo
        {
            get { return _responsavelTecnicoCarimbo; }
        }
        private string _inspetorEmail = string.Empty;

        public string InspetorEmail
        {
            get { return _inspetorEmail; }
        }
        private string _responsavelInspecaoEmail = string.Empty;

        public string ResponsavelInspecaoEmail
        {
            get { return _responsavelInspecaoEmail; }
        }
        /// <summary>
        /// Raw digits as stored; InspetorCPFFormatado applies the display mask on each read.
        /// </summary>
        private string _inspetorCPF = string.Empty;

        public string InspetorCPF
        {
            get { return _inspetorCPF; }
        }

        public string InspetorCPFFormatado
        {
            get 
            { 
                // Passes two masks, one with 11 digit places and one with 14;
                // MaskedString.RenderMask decides which one fits the stored value.
                return MaskedString.RenderMask(this._inspetorCPF, new string[] { @"###.###.###-##", @"##.###.###/####-##" }); 
            }
        }
        private string _inspetorCrea = string.Empty;

        public string InspetorCrea
        {
            get { return _inspetorCrea; }
        }
        private string _responsavelTecnicoCPF = string.Empty;

        public string ResponsavelTecnicoCPF
        {
            get { return _responsavelTecnicoCPF; }
        }

        public string ResponsavelTecnicoCPFFormatado
        {
            get
            {
                // Same pair of masks as InspetorCPFFormatado, applied to the technical
                // responsible's stored number.
                return MaskedString.RenderMask(this._responsavelTecnicoCPF, new string[] { @"###.###.###-##", @"##.###.###/####-##" });
            }
        }
        private string _responsavelTecnicoCrea = string.Empty;

        public string ResponsavelTecnicoCrea
        {
            get { return _responsavelTecnicoCrea; }
        }
        /// <summary>
        /// Bit columns read through SafeDataReader give false for a null, so false also covers a
        /// missing value.
        /// </summary>
        private bool _primeiraInspecao = false;

        public bool PrimeiraInspecao
        {
            get { return _primeiraInspecao; }
        }
        private bool _isentoCIV = false;

        public bool IsentoCIV
        {
            get { return _isentoCIV; }
        }
        private string _motivoTrocaValidade = string.Empty;

        public string MotivoTrocaValidade
        {
            get { return _motivoTrocaValidade; }
        }

        /// <summary>
        /// The CSLA base class uses this value as the object's identity, so two instances with the
        /// same Id count as the same row.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }   
        #endregion
        #region Factory Methods

        /// <summary>
        /// Reader must already be on a row (dr.Read() returned true); called by
        /// CIPPViewListInfo.ExecuteFetch once per row.
        /// </summary>
        internal static CIPPViewChildInfo Get(SafeDataReader dr)
        {
            return new CIPPViewChildInfo(dr);
        }

        /// <summary>
        /// Private so instances come only from Get, always filled from a reader.
        /// </summary>
        private CIPPViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }   
        #endregion
        #region Data Access

        /// <summary>
        /// Values first, then children; FetchChildren is empty, so the object is complete after
        /// FetchObject.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);

            // load child objects
            FetchChildren(dr);
        }

        /// <summary>
        /// Every named column must exist in the reader's result set; a missing or wrongly typed
        /// column throws, and the catch below wraps it.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                
                _id = dr.GetGuid("Id");
                _principal_EmpresasLlId = dr.GetGuid("Principal_EmpresasLlId");
                _sIVPP_InspecaoId = dr.GetGuid("SIVPP_InspecaoId");
                _sIVPP_OrdensServicoId = dr.GetGuid("SIVPP_OrdensServicoId");
                _sIVPP_OrdensServicoItensId = dr.GetGuid("SIVPP_OrdensServicoItensId");
                _principal_ContatosProprietarioId = dr.GetGuid("Principal_ContatosProprietarioId");
                _numeroCIPP = dr.GetString("NumeroCIPP");
                _numeroCIPPAnterior = dr.GetString("NumeroCIPPAnterior");
                _equipamentoNumero = dr.GetString("EquipamentoNumero");
                _sIVPP_ResponsaveisInspecaoRTId = dr.GetGuid("SIVPP_ResponsaveisInspecaoRTId");
                _sIVPP_ResponsaveisInspecaoInsId = dr.GetGuid("SIVPP_ResponsaveisInspecaoInsId");
                // Passes the field's own EmptyIsMin flag so the fetched SmartDate keeps the
                // empty-is-min rule of the initializer, and marks the DateTime as local time.
                _dataInspecao = dr.GetSmartDate("DataInspecao", _dataInspecao.EmptyIsMin, DateTimeKind.Local);
                _dataProximaInspecao = dr.GetSmartDate("DataProximaInspecao", _dataProximaInspecao.EmptyIsMin, DateTimeKind.Local);
                _numeroRNC = dr.GetString("NumeroRNC");
                _numeroLacre = dr.GetString("NumeroLacre");
                _frotaNumero = dr.GetString("FrotaNumero");
                _numeroFilme = dr.GetString("NumeroFilme");
                // Must be an int column in the view; another numeric type makes GetInt32 throw.
                _poses = dr.GetInt32("Poses");
                _certificadoDescontaminacaoNumero = dr.GetString("CertificadoDescontaminacaoNumero");
                _certificadoDescontaminacaoDataEmissao = dr.GetSmartDate("CertificadoDescontaminacaoDataEmissao", _certificadoDescontaminacaoDataEmissao.EmptyIsMin, DateTimeKind.Local);
                _descontaminadorNome = dr.GetString("DescontaminadorNome");
                _numeroCIV = dr.GetString("NumeroCIV");
                _observacao = dr.GetString("Observacao");
                _dataVencimento = dr.GetSmartDate("DataVencimento", _dataVencimento.EmptyIsMin, DateTimeKind.Local);
                _normas = dr.GetString("Normas");
                _grupos = dr.GetString("Grupos");
                _proprietario = dr.GetString("Proprietario");
                _inspetorNome = dr.GetString("InspetorNome");
                _responsavelTecnicoNome = dr.GetString("ResponsavelTecnicoNome");
                _inspetorCarimbo = dr.GetString("InspetorCarimbo");
                _responsavelTecnicoCarimbo = dr.GetString("ResponsavelTecnicoCarimbo");
                _inspetorEmail = dr.GetString("InspetorEmail");
                _responsavelInspecaoEmail = dr.GetString("ResponsavelInspecaoEmail");
                _inspetorCPF = dr.GetString("InspetorCPF");
                _inspetorCrea = dr.GetString("InspetorCrea");
                _responsavelTecnicoCPF = dr.GetString("ResponsavelTecnicoCPF");
                _responsavelTecnicoCrea = dr.GetString("ResponsavelTecnicoCrea");
                _primeiraInspecao = dr.GetBoolean("PrimeiraInspecao");
                _isentoCIV = dr.GetBoolean("IsentoCIV");
                _motivoTrocaValidade = dr.GetString("MotivoTrocaValidade");
            }
            catch (Exception ex)
            {
                // Any read failure surfaces as DataReaderException, with the original error passed
                // in, instead of the raw reader exception.
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Loads nothing; this row type has no child objects.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }   
        #endregion
    }
}
