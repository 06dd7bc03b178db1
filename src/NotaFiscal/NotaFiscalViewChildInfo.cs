/*
 * Read-only CSLA row for an invoice listing, filled from one SafeDataReader row and then only
 * read. Get is the entry point: it calls the private constructor, which runs Fetch. Fetch copies
 * the columns in FetchObject and then calls the empty FetchChildren. Most properties return the
 * stored field unchanged. A few derive display values from it: the masked CpfCnpj, Situacao,
 * TelefoneString and the PCC total and flag. NumeroOsRelacionadas changes after loading only
 * through acrecentaOsRelacionada.
 */
using System;
using System.Text;

using Csla;
using Csla.Data;
using Otimiza;

namespace SIVPP.Library.NotaFiscal
{
    [Serializable()]
    public class NotaFiscalViewChildInfo :
        ReadOnlyBase<NotaFiscalViewChildInfo>
    {
        #region Business Properties

        Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        Guid _principal_EmpresasId = Guid.Empty;
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        Guid _sIVPP_ModelosNotasFiscaisId = Guid.Empty;
        public Guid SIVPP_ModelosNotasFiscaisId
        {
            get { return _sIVPP_ModelosNotasFiscaisId; }
        }

        Guid _principal_ContatosContratanteId = Guid.Empty;
        public Guid Principal_ContatosContratanteId
        {
            get { return _principal_ContatosContratanteId; }
        }

        string _serie = string.Empty;
        public string Serie
        {
            get { return _serie; }
        }

        int _numero = 0;
        public int Numero
        {
            get { return _numero; }
        }

        /// <summary>
        /// SmartDate(true) treats an empty date as the minimum value. FetchObject passes this
        /// instance's EmptyIsMin setting to GetSmartDate, so a loaded date keeps the same
        /// convention.
        /// </summary>
        SmartDate _dataEmissao = new SmartDate(true);
        public DateTime DataEmissao
        {
            get { return _dataEmissao.Date; }
        }

        /// <summary>
        /// Text form of the date from SmartDate.Text, which is an empty string for an empty date
        /// instead of a minimum-date string.
        /// </summary>
        public string DataEmissaoString
        {
            get { return _dataEmissao.Text; }
        }

        SmartDate _dataVencimento = new SmartDate(true);
        public DateTime DataVencimento
        {
            get { return _dataVencimento.Date; }
        }

        public string DataVencimentoString
        {
            get { return _dataVencimento.Text; }
        }

        string _condicoesPagamento = string.Empty;
        public string CondicoesPagamento
        {
            get { return _condicoesPagamento; }
        }

        decimal _valorServicos = 0;
        public decimal ValorServicos
        {
            get { return _valorServicos; }
        }

        bool _iSSRetido = false;
        public bool ISSRetido
        {
            get { return _iSSRetido; }
        }

        decimal _valorISS = 0;
        public decimal ValorISS
        {
            get { return _valorISS; }
        }

        decimal _retencaoIR = 0;
        public decimal RetencaoIR
        {
            get { return _retencaoIR; }
        }

        decimal _retencaoPIS = 0;
        public decimal RetencaoPIS
        {
            get { return _retencaoPIS; }
        }

        decimal _retencaoCOFINS = 0;
        public decimal RetencaoCOFINS
        {
            get { return _retencaoCOFINS; }
        }

        decimal _retencaoCS = 0;
        public decimal RetencaoCS
        {
            get { return _retencaoCS; }
        }

        bool _retencaoConforme459 = false;
        public bool RetencaoConforme459
        {
            get { return _retencaoConforme459; }
        }

        decimal _valorTotal = 0;
        public decimal ValorTotal
        {
            get { return _valorTotal; }
        }

        bool _imprimirDadosBancario = false;
        public bool ImprimirDadosBancario
        {
            get { return _imprimirDadosBancario; }
        }

        bool _notaFiscalImpressa = false;
        public bool NotaFiscalImpressa
        {
            get { return _notaFiscalImpressa; }
        }

        bool _notaFiscalCancelada = false;
        public bool NotaFiscalCancelada
        {
            get { return _notaFiscalCancelada; }
        }

        string _motivoCancelamento = string.Empty;
        public string MotivoCancelamento
        {
            get { return _motivoCancelamento; }
        }

        string _cpfCnpj = string.Empty;
        public string CpfCnpj
        {
            get 
            {
                // Formats the raw column through MaskedString.RenderMask with two patterns, one
                // with 11 digit slots and one with 14. RenderMask decides which one applies. The
                // field itself keeps the unformatted value.
                return MaskedString.RenderMask(_cpfCnpj, new string[] { "###.###.###-##", "##.###.###/####-##" });
            }
        }

        string _nomeRazaoSocial = string.Empty;
        public string NomeRazaoSocial
        {
            get { return _nomeRazaoSocial; }
        }

        Guid _ordemServicoId = Guid.Empty;
        public Guid OrdemServicoId
        {
            get { return _ordemServicoId; }
        }

        int _numeroSequencialOs = 0;
        public int NumeroSequencialOs
        {
            get { return _numeroSequencialOs; }
        }
       
        string _numeroOs = string.Empty;
        public string NumeroOs
        {
            get { return _numeroOs; }
        }

        /// <summary>
        /// Not read from the data reader. It starts empty and changes only through
        /// acrecentaOsRelacionada.
        /// </summary>
        string _numeroOsRelacionadas = string.Empty;
        public string NumeroOsRelacionadas
        {
            get { return _numeroOsRelacionadas; }
        }

        public string Situacao
        {
            get 
			{
                // Depends on NotaFiscalCancelada alone. True gives "Cancelada"; otherwise
                // "Emitida", whatever the printed flag says.
                if (_notaFiscalCancelada)
                {
                    return "Cancelada";
                }
                else
                {
                    return "Emitida";
                }
			}
        }

        bool _notaFiscalAvulsa = false;
        public bool NotaFiscalAvulsa
        {
            get { return _notaFiscalAvulsa; }
        }

        string _email = string.Empty;
        public string Email
        {
            get { return _email; }
        }

        string _telefoneDDD = string.Empty;
        public string TelefoneDDD 
        {
            get { return _telefoneDDD; }
        }

        string _telefone = string.Empty;
        public string Telefone
        {
            get { return _telefone; }
        }

        public string TelefoneString
        {
            get 
            {
                // Both parts must be non-empty. For example DDD "11" and number "5555-0000" give
                // "(11) 5555-0000". If either part is empty the result is empty rather than a
                // partial number.
                if ((!_telefoneDDD.Equals(string.Empty)) && (!_telefone.Equals(string.Empty)))
                {
                    return string.Format("({0}) {1}", _telefoneDDD, _telefone);
                }
                else
                {
                    return string.Empty;
                }
                
            }
        }

        #endregion

        #region Acrecentos

        public decimal ValorTotalPCC
        {
            get
            {
                // Sums only the PIS, COFINS and CS retentions; RetencaoIR and ValorISS are left
                // out. Example: 10 + 4.6 + 0 = 14.6.
                return _retencaoPIS + _retencaoCOFINS + _retencaoCS;
            }
        }

        public bool NotaRetevePCC
        {
            get
            {
                // True only for a strictly positive total. Three zero retentions give false, and
                // so do values that add up to zero or less.
                if (ValorTotalPCC > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion

        #region Factory Methods

        /// <summary>                                      
        /// Factory method. Loads a NotaFiscalViewChildInfo object from the given data reader.
        /// </summary>
        /// <param name="dr">SafeDataReader positioned at the row to load.</param>
        /// <returns>A reference to the loaded NotaFiscalViewChildInfo object.</returns>
        internal static NotaFiscalViewChildInfo Get(SafeDataReader dr)
        {
            return new NotaFiscalViewChildInfo(dr);
        }

        #endregion

        #region Constructor


        /// <summary>
        /// Create a new instance of the NotaFiscalViewChildInfo object, populates it with data
        /// from the DataReader pointed at appropriate resultset.
        /// </summary>
        /// <param name="dr">SafeDataReader positioned at correct result set.</param>
        private NotaFiscalViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Children load after the row's own fields. FetchChildren currently reads nothing, so
        /// every value comes from FetchObject.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            // Load our object's fields and properties
            // from our datasource.
            FetchObject(dr);
            // load child collection
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // value properties
            try
            {
                // Columns are read by name, so the result set must supply each of them.
                // SafeDataReader returns empty or default values for database nulls instead of
                // throwing.
                _id = dr.GetGuid("Id");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _sIVPP_ModelosNotasFiscaisId = dr.GetGuid("SIVPP_ModelosNotasFiscaisId");
                _principal_ContatosContratanteId = dr.GetGuid("Principal_ContatosContratanteId");
                _serie = dr.GetString("Serie");
                _numero = dr.GetInt32("Numero");
                _dataEmissao = dr.GetSmartDate("DataEmissao", _dataEmissao.EmptyIsMin, DateTimeKind.Local);
                _dataVencimento = dr.GetSmartDate("DataVencimento", _dataVencimento.EmptyIsMin, DateTimeKind.Local);
                _condicoesPagamento = dr.GetString("CondicoesPagamento");
                _valorServicos = dr.GetDecimal("ValorServicos");
                _iSSRetido = dr.GetBoolean("ISSRetido");
                _valorISS = dr.GetDecimal("ValorISS");
                _retencaoIR = dr.GetDecimal("RetencaoIR");
                _retencaoPIS = dr.GetDecimal("RetencaoPIS");
                _retencaoCOFINS = dr.GetDecimal("RetencaoCOFINS");
                _retencaoCS = dr.GetDecimal("RetencaoCS");
                _retencaoConforme459 = dr.GetBoolean("RetencaoConforme459");
                _valorTotal = dr.GetDecimal("ValorTotal");
                _imprimirDadosBancario = dr.GetBoolean("ImprimirDadosBancario");
                _notaFiscalImpressa = dr.GetBoolean("NotaFiscalImpressa");
                _notaFiscalCancelada = dr.GetBoolean("NotaFiscalCancelada");
                _motivoCancelamento = dr.GetString("MotivoCancelamento");
                _cpfCnpj = dr.GetString("CpfCnpj");
                _nomeRazaoSocial = dr.GetString("NomeRazaoSocial");
                _ordemServicoId = dr.GetGuid("OrdemServicoId");
                // NumeroSequencialOs is read as Int32 here, while the search class handles the
                // same criterion as text.
                _numeroSequencialOs = dr.GetInt32("NumeroSequencialOs");
                _numeroOs = dr.GetString("NumeroOs");
                _notaFiscalAvulsa = dr.GetBoolean("NotaFiscalAvulsa");
                _email = dr.GetString("Email");
                _telefoneDDD = dr.GetString("TelefoneDDD");
                _telefone = dr.GetString("Telefone");
            }
            catch (Exception ex)
            {
                // Any read failure, such as a missing column or a type mismatch, is rethrown
                // wrapped in DataReaderException. Fields read before the failure keep their new
                // values.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion

        protected override object GetIdValue()
        {
            // Returns the row Id as the identity value handed to the CSLA base class, so objects
            // loaded from rows with the same Id share that identity.
            return _id;
        }

        #region Metodos Acrecentados

        public void acrecentaOsRelacionada(string numeroOs)
        {
            // Appends with no separator: calls with "A" then "B" give "AB". The caller must
            // therefore include any delimiter in numeroOs.
            _numeroOsRelacionadas += numeroOs;
        }

        #endregion
    }
}
