/*
 * Holds one read-only row of a service-order listing, filled from a SafeDataReader that a caller
 * has already positioned on a row. The internal Get factory calls the private constructor, which
 * calls Fetch; Fetch runs FetchObject to copy every column into the private fields, then calls
 * FetchChildren, which does nothing. Most properties return a field as read. A few build display
 * text: Placa, the CPF/CNPJ and telephone properties apply or check masks through MaskedString,
 * and Endereco joins the contratante address parts with commas. Any failure while reading a column
 * is rethrown as a DataReaderException.
 */
using System;
using Csla;
using Csla.Data;
using Otimiza;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using SIVPP.Library.Listas;

namespace SIVPP.Library.OrdemServico
{
    /// <summary>
    /// Serializable so the CSLA data portal can move instances between tiers; being a ReadOnlyBase,
    /// nothing here writes back to the database.
    /// </summary>
    [Serializable]
    public class OrdemServicoPorTipoViewChildInfo : ReadOnlyBase<OrdemServicoPorTipoViewChildInfo>
    {
        /// <summary>
        /// DataObjectField(true, false) marks Id as the primary key and not an identity column for
        /// data-bound designers.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
        }

        public Guid SIVPP_UsuariosId
        {
            get { return _sivpp_UsuariosId; }
        }

        public Guid Principal_ContatosContratanteId
        {
            get { return _principal_ContatosContratanteId; }
        }

        public Guid Principal_ContatosProprietarioId
        {
            get { return _principal_ContatosProprietarioId; }
        }

        public Guid Principal_ContatosCondutorId
        {
            get { return _principal_ContatosCondutorId; }
        }

        public Guid SIVPP_IndicacoesId
        {
            get { return _sivpp_IndicacoesId; }
        }

        public Guid SIVPP_NotasFiscaisId
        {
            get { return _sivpp_NotasFiscaisId; }
        }

        public string Fiscal_NfseNumero
        {
            get { return _fiscal_NfseNumero; }
        }

        public string Placa
        {
            get 
            {
                // When MaskedString.RemoveMask yields null or empty text, string.Empty is reported
                // instead of the stored value; otherwise the stored value is returned as read,
                // mask included.
                if (!String.IsNullOrEmpty(MaskedString.RemoveMask(_placa)))
                    return _placa;
                return string.Empty;
            }
        }

        public string Chassi
        {
            get { return _chassi; }
        }

        private int _prisma = 0;
        public int Prisma
        {
            get { return _prisma; }
        }

        public DateTime DataAbertura
        {
            // The date fields start as SmartDate(true), so an empty date reports DateTime.MinValue
            // here and empty text from the matching String property.
            get { return _dataAbertura.Date; }
        }

        public string DataAberturaString
        {
            get { return _dataAbertura.Text; }
        }

        public DateTime DataRetorno
        {
            get { return _dataRetorno.Date; }
        }

        public string DataRetornoString
        {
            get { return _dataRetorno.Text; }
        }

        public DateTime DataVencimento
        {
            get { return _dataVencimento.Date; }
        }

        public string DataVencimentoString
        {
            get { return _dataVencimento.Text; }
        }

        public string Observacao
        {
            get { return _observacao; }
        }

        private StatusOrdemServicoEnum _situacao;
        public StatusOrdemServicoEnum Situacao
        {
            get { return _situacao; }
        }

        public string SituacaoValor
        {
            // Turns the enum back into its list text through StatusOrdemServicoListValue, the
            // reverse of the GetEnum call FetchObject uses on the Situacao column.
            get { return StatusOrdemServicoListValue.GetValor(_situacao); }
        }

        private bool _cancelado;
        public bool Cancelado
        {
            get { return _cancelado; }
        }

        public string CanceladoMotivo
        {
            get { return _canceladoMotivo; }
        }

        public string CanceladoPor
        {
            get { return _canceladoPor; }
        }

        private bool _emitirNotaFiscal = false;
        public bool EmitirNotaFiscal
        {
            get { return _emitirNotaFiscal; }
        }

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

        public string Numero
        {
            get { return _numero; }
        }

        public string Arrendatario
        {
            get { return _arrendatario; }
        }

        private decimal _recebimentoValor;
        public decimal RecebimentoValor
        {
            get { return _recebimentoValor; }
        }

        public Guid Principal_GruposGerenciaisId
        {
            get { return _principal_GruposGerenciaisId; }
        }

        public string CpfCnpj
        {
            get { return _cpfCnpj; }
        }

        public string CpfCnpjFormatado
        {
            get 
            {
                // Overwrites _cpfCnpj with its unmasked form, so after this getter runs, CpfCnpj
                // also returns the unmasked text. Both an 11-digit pattern and a 14-digit pattern
                // are passed to RenderMask.
                if (!_cpfCnpj.Equals(string.Empty))
                {
                    _cpfCnpj = MaskedString.RemoveMask(_cpfCnpj);
                    return MaskedString.RenderMask(_cpfCnpj, "###.###.###-##", "##.###.###/####-##");
                }
                else
                    return string.Empty;
            }
        }

        public string Contratante
        {
            get { return _contratante; }
        }

        public Guid Nfse_NfseId
        {
            get { return _nfse_NfseId; }
        }

        public string NfseNumero
        {
            get { return _nfseNumero; }
        }

        public string TipoServico
        {
            get { return _tipoServico; }
        }

        public string ContratanteTelefone1DDD
        {
            get { return _contratanteTelefone1DDD; }
        }

        public string ContratanteTelefone1
        {
            get { return _contratanteTelefone1; }
        }

        public string ContratanteTelefone1String 
        {
            get
            {
                // The mask is applied only when the stored number has no hyphen; a value that
                // already contains "-" is returned unchanged. Patterns for 8 and 9 digits are
                // passed to RenderMask.
                if (!_contratanteTelefone1.Contains("-"))
                {
                    return MaskedString.RenderMask(_contratanteTelefone1, "####-####", "#####-####");
                }
                else
                    return _contratanteTelefone1;

            }
        }

        public string ContratanteTelefone1Completo
        {            
            get
            {
                // Needs both the DDD and the formatted number to be non-empty, otherwise it
                // returns string.Empty. Example: DDD "11" with stored number "1234-5678", which
                // already has a hyphen and passes through unchanged, gives "(11) 1234-5678".
                if (!string.IsNullOrEmpty(_contratanteTelefone1DDD) && !string.IsNullOrEmpty(ContratanteTelefone1String))
                    return string.Format("({0}) {1}", _contratanteTelefone1DDD, ContratanteTelefone1String);
                else 
                    return string.Empty;
            }
        }

        public string ContratanteLogadouro
        {
            get { return _contratanteLogadouro; }
        }

        public string ContratanteNumero
        {
            get { return _contratanteNumero; }
        }

        public string ContratanteComplemento
        {
            get { return _contratanteComplemento; }
        }

        public string ContratanteCEP
        {
            get { return _contratanteCEP; }
        }

        public string ContratanteBairro
        {
            get { return _contratanteBairro; }
        }

        public string ContratanteMunicipio
        {
            get { return _contratanteMunicipio; }
        }

        public string ContratanteUF
        {
            get { return _contratanteUF; }
        }

        public string Endereco
        {
            get 
            {
                // Joins logradouro, número, complemento, bairro, município and UF in that fixed
                // order, separated by ", ". The CEP is not included.
                string endereco = string.Format("{0}, {1}, {2}, {3}, {4}, {5}", _contratanteLogadouro, _contratanteNumero,
                    _contratanteComplemento, _contratanteBairro, _contratanteMunicipio, _contratanteUF);

                // Each ", ," that an empty middle part leaves behind is replaced with ", ".
                if (endereco.Contains(", ,"))
                    endereco = endereco.Replace(", ,", ", ");

                // An empty first part leaves a leading separator, and only that one separator is
                // cut. Example: logradouro empty with "10", "Apto 1", "Centro", "Campinas", "SP"
                // gives ", 10, Apto 1, Centro, Campinas, SP", which becomes "10, Apto 1, Centro,
                // Campinas, SP".
                if (endereco.StartsWith(", "))
                {   
                    int tamanho = endereco.Length;                    
                    endereco = endereco.Substring(2, tamanho - 2);
                }
                // An empty UF leaves a trailing ", ", and only that one separator is trimmed.
                if (endereco.EndsWith(", "))
                {                   
                    int tamanho = endereco.Length;
                    endereco = endereco.Substring(0, tamanho - 2);
                }
                 
                return endereco; 

            }
        }

        /// <summary>
        /// CSLA uses this value to identify and compare read-only instances, so two rows with the
        /// same Id are treated as equal.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Entry point for the parent code that walks the reader. It reads the row the reader is
        /// currently on and never calls Read itself.
        /// </summary>
        internal static OrdemServicoPorTipoViewChildInfo Get(SafeDataReader dr)
        {
            return new OrdemServicoPorTipoViewChildInfo(dr);
        }

        /// <summary>
        /// These defaults last only until FetchObject assigns them. If a read fails, the
        /// constructor throws, so no half-filled instance reaches a caller.
        /// </summary>
        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private Guid _sivpp_UsuariosId = Guid.Empty;
        private Guid _principal_ContatosContratanteId = Guid.Empty;
        private Guid _principal_ContatosProprietarioId = Guid.Empty;
        private Guid _principal_ContatosCondutorId = Guid.Empty;
        private Guid _sivpp_IndicacoesId = Guid.Empty;
        private Guid _sivpp_NotasFiscaisId = Guid.Empty;
        private string _fiscal_NfseNumero = string.Empty;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        /// <summary>
        /// Built with emptyIsMin true; FetchObject passes this same EmptyIsMin flag to GetSmartDate
        /// so that a null column keeps that convention.
        /// </summary>
        private SmartDate _dataAbertura = new SmartDate(true);
        private SmartDate _dataRetorno = new SmartDate(true);
        private SmartDate _dataVencimento = new SmartDate(true);
        private string _observacao = string.Empty;
        private string _canceladoMotivo = string.Empty;
        private string _canceladoPor = string.Empty;
        private string _contratanteReferencia = string.Empty;
        private string _numero = string.Empty;
        private string _arrendatario = string.Empty;
        private Guid _principal_GruposGerenciaisId = Guid.Empty;
        private string _cpfCnpj = string.Empty;
        private string _contratante = string.Empty;
        private Guid _nfse_NfseId = Guid.Empty;
        private string _nfseNumero = string.Empty;
        private string _tipoServico = string.Empty;
        private string _contratanteTelefone1DDD = string.Empty;
        private string _contratanteTelefone1 = string.Empty;
        private string _contratanteLogadouro = string.Empty;
        private string _contratanteNumero = string.Empty;
        private string _contratanteComplemento = string.Empty;
        private string _contratanteCEP = string.Empty;
        private string _contratanteBairro = string.Empty;
        private string _contratanteUF = string.Empty;
        private string _contratanteMunicipio = string.Empty;

        private OrdemServicoPorTipoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        /// <summary>
        /// Scalar columns are read first, then children; FetchChildren has no body, so only
        /// FetchObject fills state.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Columns are read by name, so a missing column or a type mismatch raises here and is
            // wrapped in DataReaderException by the catch below.
            try
            {
                    _id = dr.GetGuid("Id");
                    _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                    _sivpp_UsuariosId = dr.GetGuid("SIVPP_UsuariosId");
                    _principal_ContatosContratanteId = dr.GetGuid("Principal_ContatosContratanteId");
                    _principal_ContatosProprietarioId = dr.GetGuid("Principal_ContatosProprietarioId");
                    _principal_ContatosCondutorId = dr.GetGuid("Principal_ContatosCondutorId");
                    _sivpp_IndicacoesId = dr.GetGuid("SIVPP_IndicacoesId");
                    _sivpp_NotasFiscaisId = dr.GetGuid("SIVPP_NotasFiscaisId");
                    _fiscal_NfseNumero = dr.GetString("Fiscal_NfseNumero");
                    _placa = dr.GetString("Placa");
                    _chassi = dr.GetString("Chassi");
                    _prisma = dr.GetInt32("Prisma");
                    _dataAbertura = dr.GetSmartDate("DataAbertura", _dataAbertura.EmptyIsMin, DateTimeKind.Local);
                    _dataRetorno = dr.GetSmartDate("DataRetorno", _dataRetorno.EmptyIsMin, DateTimeKind.Local);
                    _dataVencimento = dr.GetSmartDate("DataVencimento", _dataVencimento.EmptyIsMin, DateTimeKind.Local);
                    _observacao = dr.GetString("Observacao");
                    // The Situacao column holds text, which StatusOrdemServicoListValue.GetEnum
                    // converts into the enum.
                    _situacao = StatusOrdemServicoListValue.GetEnum(dr.GetString("Situacao"));
                    _cancelado = dr.GetBoolean("Cancelado");
                    _canceladoMotivo = dr.GetString("CanceladoMotivo");
                    _canceladoPor = dr.GetString("CanceladoPor");
                    _emitirNotaFiscal = dr.GetBoolean("EmitirNotaFiscal");
                    _contratanteReferencia = dr.GetString("ContratanteReferencia");
                    _notaFiscal = dr.GetInt32("NotaFiscal");
                    _numeroSequencialOs = dr.GetInt32("NumeroSequencialOs");
                    // The Numero property is fed from the column named NumeroOs, not a column
                    // named Numero.
                    _numero = dr.GetString("NumeroOs");
                    _arrendatario = dr.GetString("Arrendatario");
                    _recebimentoValor = dr.GetDecimal("RecebimentoValor");
                    _principal_GruposGerenciaisId = dr.GetGuid("Principal_GruposGerenciaisId");
                    _cpfCnpj = dr.GetString("CpfCnpj");
                    _contratante = dr.GetString("Contratante");
                    _nfse_NfseId = dr.GetGuid("Nfse_NfseId");
                    _nfseNumero = dr.GetString("NfseNumero");
                    _tipoServico = dr.GetString("TipoServico");
                    _contratanteTelefone1DDD = dr.GetString("ContratanteTelefone1DDD");
                    _contratanteTelefone1 = dr.GetString("ContratanteTelefone1");
                    _contratanteLogadouro = dr.GetString("ContratanteLogadouro");
                    _contratanteNumero = dr.GetString("ContratanteNumero");
                    _contratanteComplemento = dr.GetString("ContratanteComplemento");
                    _contratanteCEP = dr.GetString("ContratanteCEP");
                    _contratanteBairro = dr.GetString("ContratanteBairro");
                    _contratanteMunicipio = dr.GetString("ContratanteMunicipio");
                    _contratanteUF = dr.GetString("ContratanteUF");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
    }
}
