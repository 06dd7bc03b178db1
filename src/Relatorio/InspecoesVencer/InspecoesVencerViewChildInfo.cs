/*
 * Read-only snapshot of one row of the SIVPP_InspecoesVencer_View report, built through the
 * internal Get from an open SafeDataReader, as the list class does for each row. The private
 * constructor calls Fetch, which copies every column by name into the fields; any read error is
 * rethrown as DataReaderException. Besides the raw values it exposes display helpers: one chosen
 * expiry text and two formatted phone numbers.
 */
using System;
using System.Linq;
using System.Text;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using OtimizaCsla;
using Otimiza;

namespace SIVPP.Library.Relatorio.InspecoesVencer
{
    /// <summary>
    /// Serializable for the data portal; the CSLA read-only base leaves no way to edit the values
    /// after the fetch.
    /// </summary>
    [Serializable()]
    public class InspecoesVencerViewChildInfo : ReadOnlyBase<InspecoesVencerViewChildInfo>
    {
        #region Atributos

        private string _tipoServico = string.Empty;
        private string _descricao = string.Empty;
        /// <summary>
        /// SmartDate(true) treats an empty date as DateTime.MinValue, which the Vencimento property
        /// relies on to tell a missing CIPP expiry from a real one.
        /// </summary>
        private SmartDate _vencimentoCIPP = new SmartDate(true);
        private SmartDate _vencimentoCIV = new SmartDate(true);
        private Guid _inspetorId = Guid.Empty;
        private string _contratanteNome = string.Empty;
        private string _telefone1DDD = string.Empty;
        private string _telefone1 = string.Empty;
        private string _telefone2 = string.Empty;
        private string _telefone2DDD = string.Empty;
        private string _telefone3DDD = string.Empty;
        private string _telefone3 = string.Empty;
        private string _email = string.Empty;
        private string _placa = string.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private string _inspetorNome = string.Empty;

        #endregion

        #region Propriedades

        /// <summary>
        /// Marks TipoServico as the key for data-bound designers, matching the identity returned by
        /// GetIdValue.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public string TipoServico
        {
            get
            {
                return _tipoServico;
            }
        }

        public string Descricao
        {
            get
            {
                return _descricao;
            }
        }

        public DateTime VencimentoCIPP
        {
            get
            {
                return _vencimentoCIPP.Date;
            }
        }

        /// <summary>
        /// Text form of the SmartDate; an empty date gives an empty string rather than the text of
        /// DateTime.MinValue.
        /// </summary>
        public string VencimentoCIPPString
        {
            get
            {
                return _vencimentoCIPP.Text;
            }
        }

        public string Vencimento
        {
            // Prefers the CIPP expiry and falls back to the CIV text only when CIPP is empty
            // (MinValue); if both are empty, the CIV text, also empty, is returned.
            get
            {
                if (_vencimentoCIPP.Date != DateTime.MinValue)
                    return _vencimentoCIPP.Text;
                else return _vencimentoCIV.Text;
            }
        }

        public DateTime VencimentoCIV
        {
            get
            {
                return _vencimentoCIV.Date;
            }
        }

        public string VencimentoCIVString
        {
            get
            {
                return _vencimentoCIV.Text;
            }
        }

        public Guid InspetorId
        {
            get
            {
                return _inspetorId;
            }
        }

        public string ContratanteNome
        {
            get
            {
                return _contratanteNome;
            }
        }

        public string Telefone1DDD
        {
            get
            {
                return _telefone1DDD;
            }
        }

        public string Telefone1
        {
            get
            {
                return _telefone1;
            }
        }

        public string Telefone2
        {
            get
            {
                return _telefone2;
            }
        }

        public string Telefone1String
        {
            get
            {
                // Both DDD and number must be present, or an empty string is returned. A number
                // without a hyphen is run through the '####-####' mask, while one that already
                // holds a hyphen is shown as stored. The DDD always gets the two-digit mask and is
                // wrapped in parentheses with no space before the number.
                if (!string.IsNullOrEmpty(_telefone1DDD) && !string.IsNullOrEmpty(_telefone1) && !_telefone1.Contains("-"))
                {
                    return string.Format("({0}){1}", Otimiza.MaskedString.RenderMask(_telefone1DDD, "##"), Otimiza.MaskedString.RenderMask(_telefone1, "####-####"));
                }
                else if (!string.IsNullOrEmpty(_telefone1DDD) && !string.IsNullOrEmpty(_telefone1) && _telefone1.Contains("-"))
                {
                    return string.Format("({0}){1}", Otimiza.MaskedString.RenderMask(_telefone1DDD, "##"), _telefone1);
                }
                return string.Empty;
            }
        }

        public string Telefone2DDD
        {
            get
            {
                return _telefone2DDD;
            }
        }

        public string Telefone3DDD
        {
            get
            {
                return _telefone3DDD;
            }
        }

        public string Telefone2String
        {
            get
            {
                // Same rules as Telefone1String, applied to the second phone.
                if (!string.IsNullOrEmpty(_telefone2DDD) && !string.IsNullOrEmpty(_telefone2) && !_telefone2.Contains("-"))
                {
                    return string.Format("({0}){1}", Otimiza.MaskedString.RenderMask(_telefone2DDD, "##"), Otimiza.MaskedString.RenderMask(_telefone2, "####-####"));
                }
                else if (!string.IsNullOrEmpty(_telefone2DDD) && !string.IsNullOrEmpty(_telefone2) && _telefone2.Contains("-"))
                {
                    return string.Format("({0}){1}", Otimiza.MaskedString.RenderMask(_telefone2DDD, "##"), _telefone2);
                }
                return string.Empty;
            }
        }

        public string Telefone3
        {
            get
            {
                return _telefone3;
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }
        }

        public string Placa
        {
            get
            {
                return _placa;
            }
        }

        public Guid Principal_EmpresasId
        {
            get
            {
                return _principal_EmpresasId;
            }
        }

        public string InspetorNome
        {
            get
            {
                return _inspetorNome;
            }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Reads from the reader's current row, so the caller must already have advanced it with
        /// Read.
        /// </summary>
        internal static InspecoesVencerViewChildInfo Get(SafeDataReader dr)
        {
            return new InspecoesVencerViewChildInfo(dr);
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Construtor da classe InspecoesVencerViewChildInfo.
        /// </summary>
        private InspecoesVencerViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Métodos e rotinas administrativas

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _tipoServico = dr.GetString("TipoServico");
                _descricao = dr.GetString("Descricao");
                // Keeps the field's own empty-is-min setting when reading, and marks the value as
                // local time.
                _vencimentoCIPP = dr.GetSmartDate("VencimentoCIPP", _vencimentoCIPP.EmptyIsMin, DateTimeKind.Local);
                _vencimentoCIV = dr.GetSmartDate("VencimentoCIV", _vencimentoCIV.EmptyIsMin, DateTimeKind.Local);
                _inspetorId = dr.GetGuid("InspetorId");
                _contratanteNome = dr.GetString("ContratanteNome");
                _telefone1DDD = dr.GetString("Telefone1DDD");
                _telefone1 = dr.GetString("Telefone1");
                _telefone2 = dr.GetString("Telefone2");
                _telefone2DDD = dr.GetString("Telefone2DDD");
                _telefone3DDD = dr.GetString("Telefone3DDD");
                _telefone3 = dr.GetString("Telefone3");
                _email = dr.GetString("Email");
                _placa = dr.GetString("Placa");
                _principal_EmpresasId = dr.GetGuid("Principal_EmpresasId");
                _inspetorNome = dr.GetString("InspetorNome");
            }
            catch (Exception ex)
            {
                // Wraps any failure, such as a missing column, so callers see a single exception
                // type.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion

        #region Identificador

        /// <summary>
        /// CSLA uses this as the object's identity, so rows with the same TipoServico share an id
        /// even if their other columns differ.
        /// </summary>
        protected override object GetIdValue()
        {
            return _tipoServico;
        }

        #endregion
    }
}
