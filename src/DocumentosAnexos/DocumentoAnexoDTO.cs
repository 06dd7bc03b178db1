/*
 * Holds the same attached-document fields as DocumentoAnexo in a plain serializable object, with
 * no validation, change notification or data access, plus two read-only text flags. Setters turn
 * null strings into empty ones and trim them, and the dates use SmartDate, so each DateTime
 * property and its String counterpart show one value. Unlike the business object, Id starts as
 * Guid.Empty and has a public setter, so a new instance carries no key until one is assigned.
 */
using System;
using Csla;
using Otimiza;

namespace SIVPP.Library.DocumentosAnexos
{
    [Serializable]
    public class DocumentoAnexoDTO
    {
        #region "Attributes"

        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private String _tipo = String.Empty;
        private String _titulo = String.Empty;
        private String _caminhoRelativo = String.Empty;
        private String _arquivoNome = String.Empty;
        private Boolean _possuiVencimento = false;
        /// <summary>
        /// Empty date whose empty value counts as the minimum, so VencimentoData reads
        /// DateTime.MinValue until it is set.
        /// </summary>
        private SmartDate _vencimentoData = new SmartDate(true);
        /// <summary>
        /// Defaults to the current time from InternalDateTime, as in the business object.
        /// </summary>
        private SmartDate _incluidoDataHora = new SmartDate(InternalDateTime.Now);
        private String _incluidoPor = String.Empty;

        #endregion

        public DocumentoAnexoDTO() { }

        #region "Properties"

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
            set
            {
                if (!_principal_EmpresasId.Equals(value))
                {
                    _principal_EmpresasId = value;
                }
            }
        }

        /// <summary>
        /// Null becomes empty and the value is trimmed, matching DocumentoAnexo's setters; the
        /// equality check only skips a redundant assignment, since nothing is notified.
        /// </summary>
        public String Tipo
        {
            get { return _tipo; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_tipo.Equals(value))
                {
                    _tipo = value;
                }
            }
        }

        public String Titulo
        {
            get { return _titulo; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_titulo.Equals(value))
                {
                    _titulo = value;
                }
            }
        }

        public String CaminhoRelativo
        {
            get { return _caminhoRelativo; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_caminhoRelativo.Equals(value))
                {
                    _caminhoRelativo = value;
                }
            }
        }

        public String ArquivoNome
        {
            get { return _arquivoNome; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_arquivoNome.Equals(value))
                {
                    _arquivoNome = value;
                }
            }
        }

        public Boolean PossuiVencimento
        {
            get { return _possuiVencimento; }
            set
            {
                if (!_possuiVencimento.Equals(value))
                {
                    _possuiVencimento = value;
                }
            }
        }

        /// <summary>
        /// Text form of PossuiVencimento: "Sim" when true and "Não" when false.
        /// </summary>
        public String PossuiVencimentoString
        {
            get 
            {
                return _possuiVencimento ? "Sim" : "Não";
            }
        }

        public DateTime VencimentoData
        {
            get { return _vencimentoData.Date; }
            set
            {
                if (!_vencimentoData.Date.Equals(value))
                {
                    _vencimentoData = new SmartDate(value);
                }
            }
        }

        /// <summary>
        /// Setting text parses it into the same SmartDate that VencimentoData reads, so the two
        /// properties always agree.
        /// </summary>
        public String VencimentoDataString
        {
            get { return _vencimentoData.Text; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_vencimentoData.Equals(value))
                {
                    _vencimentoData.Text = value;
                }
            }
        }

        /// <summary>
        /// Replaces the whole SmartDate, so text set earlier through IncluidoDataHoraString is
        /// overwritten by this date.
        /// </summary>
        public DateTime IncluidoDataHora
        {
            get { return _incluidoDataHora.Date; }
            set
            {
                if (!_incluidoDataHora.Date.Equals(value))
                {
                    _incluidoDataHora = new SmartDate(value);
                }
            }
        }

        public String IncluidoDataHoraString
        {
            get { return _incluidoDataHora.Text; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_incluidoDataHora.Equals(value))
                {
                    _incluidoDataHora.Text = value;
                }
            }
        }

        public String IncluidoPor
        {
            get { return _incluidoPor; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_incluidoPor.Equals(value))
                {
                    _incluidoPor = value;
                }
            }
        }
        /// <summary>
        /// Returns "Sim" whenever ArquivoNome is non-empty and "Não" otherwise; it looks only at
        /// the name, not at whether a file exists on disk.
        /// </summary>
        public String Carregado
        {
            get 
            {
                if (!String.IsNullOrEmpty(_arquivoNome))
                {
                    return "Sim";
                }
                else
                {
                    return "Não";
                }
            }
        }
        #endregion
    }
}
