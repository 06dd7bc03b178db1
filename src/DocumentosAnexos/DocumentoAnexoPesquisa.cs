/*
 * Collects optional search criteria for attached documents and turns them into SQL filter text for
 * the list query. Each setter turns null into an empty string and raises PropertyHasChanged only
 * when the value really changes. An empty string or Guid.Empty therefore means the criterion is
 * left out. GetFilter reads every field and appends one condition per filled criterion, joined
 * with AND, plus an OR group for the generic text. It then trims the trailing joiner and stores
 * the result in Filter, which stays empty until GetFilter is called and afterwards holds the text
 * from the latest call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Security.Permissions;
using System.Globalization;
using TalberiaCsla;

namespace SIVPP.Library.DocumentosAnexos
{
    #region DocumentosAnexoPesquisa

    [Serializable()]
    public class DocumentoAnexoPesquisa : Csla.Core.BusinessBase, TalberiaCsla.ISearchBase
    {

        #region [ Atributos ]

        /// <summary>
        /// Cache of the last text built by GetFilter; no other member writes it.
        /// </summary>
        private string _filter = string.Empty;

        public string Filter
        {
            get
            {
                return this._filter;
            }
        }

        #endregion

        #region Atributos de Mapeamento com o Banco de Dados

        /// <summary>
        /// Guid.Empty means no restriction on Id; any other value adds an exact-match condition in
        /// GetFilter.
        /// </summary>
        private Guid _id = Guid.Empty;

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            set
            {
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        private Guid _principal_EmpresasId = Guid.Empty;
        public Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
            set
            {
                if (!_principal_EmpresasId.Equals(value))
                {
                    _principal_EmpresasId = value;
                    PropertyHasChanged("Principal_EmpresasId");
                }
            }
        }

        private string _tipo = string.Empty;
        public string Tipo
        {
            get { return _tipo; }
            set
            {
                // Keeps the field from ever holding null, so the getter always returns a string
                // and an empty value means no criterion.
                if (value == null) value = string.Empty;
                if (!_tipo.Equals(value))
                {
                    _tipo = value;
                    PropertyHasChanged("Tipo");
                }
            }
        }

        private string _titulo = string.Empty;
        public string Titulo
        {
            get { return _titulo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_titulo.Equals(value))
                {
                    _titulo = value;
                    PropertyHasChanged("Titulo");
                }
            }
        }

        private string _caminhoRelativo = string.Empty;
        public string CaminhoRelativo
        {
            get { return _caminhoRelativo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_caminhoRelativo.Equals(value))
                {
                    _caminhoRelativo = value;
                    PropertyHasChanged("CaminhoRelativo");
                }
            }
        }

        private string _arquivoNome = string.Empty;
        public string ArquivoNome
        {
            get { return _arquivoNome; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_arquivoNome.Equals(value))
                {
                    _arquivoNome = value;
                    PropertyHasChanged("ArquivoNome");
                }
            }
        }

        /// <summary>
        /// Unlike the other text criteria, GetFilter matches this one with LIKE but no surrounding
        /// % wildcards, so it does not match part of a stored value.
        /// </summary>
        private string _possuiVencimento = string.Empty;
        public string PossuiVencimento
        {
            get { return _possuiVencimento; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_possuiVencimento.Equals(value))
                {
                    _possuiVencimento = value;
                    PropertyHasChanged("PossuiVencimento");
                }
            }
        }

        /// <summary>
        /// Kept as raw text; GetFilter parses it with DateTime.TryParse and leaves it out if it
        /// does not parse.
        /// </summary>
        private string _vencimentoDataDe = string.Empty;

        public string VencimentoDataDe
        {
            get { return _vencimentoDataDe; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_vencimentoDataDe.Equals(value))
                {
                    _vencimentoDataDe = value;
                    PropertyHasChanged("VencimentoDataDe");
                }
            }
        }

        /// <summary>
        /// GetFilter widens an end date given as a plain day so that it covers the whole of that
        /// day.
        /// </summary>
        private string _vencimentoDataAte = string.Empty;

        public string VencimentoDataAte
        {
            get { return _vencimentoDataAte; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_vencimentoDataAte.Equals(value))
                {
                    _vencimentoDataAte = value;
                    PropertyHasChanged("VencimentoDataAte");
                }
            }
        }

        private string _incluidoDataHoraDe = string.Empty;

        public string IncluidoDataHoraDe
        {
            get { return _incluidoDataHoraDe; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_incluidoDataHoraDe.Equals(value))
                {
                    _incluidoDataHoraDe = value;
                    PropertyHasChanged("IncluidoDataHoraDe");
                }
            }
        }

        private string _incluidoDataHoraAte = string.Empty;

        public string IncluidoDataHoraAte
        {
            get { return _incluidoDataHoraAte; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_incluidoDataHoraAte.Equals(value))
                {
                    _incluidoDataHoraAte = value;
                    PropertyHasChanged("IncluidoDataHoraAte");
                }
            }
        }

        private string _incluidoPor = string.Empty;
        public string IncluidoPor
        {
            get { return _incluidoPor; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_incluidoPor.Equals(value))
                {
                    _incluidoPor = value;
                    PropertyHasChanged("IncluidoPor");
                }
            }
        }

        private string _principal_EmpresaNome = string.Empty;
        public string Principal_EmpresaNome
        {
            get { return _principal_EmpresaNome; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_principal_EmpresaNome.Equals(value))
                {
                    _principal_EmpresaNome = value;
                    PropertyHasChanged("Principal_EmpresaNome");
                }
            }
        }

        #endregion

        #region [ Pesquisa Genérica ]

        /// <summary>
        /// Free text searched across several text columns at once, and combined with the other
        /// criteria by AND.
        /// </summary>
        private string _genericFilter = string.Empty;
        public string GenericFilter
        {
            get { return this._genericFilter; }
            set
            {
                if (value == null) value = string.Empty;
                if (!this._genericFilter.Equals(value))
                {
                    this._genericFilter = value;
                    this.PropertyHasChanged("GenericFilter");
                }
            }
        }

        #endregion

        #region [ Construtor ]

        private DocumentoAnexoPesquisa()
        { /* Force creation through factory methods */ }

        #endregion

        #region Factory Methods

        public static DocumentoAnexoPesquisa New()
        {
            return new DocumentoAnexoPesquisa();
        }

        #endregion

        #region GetFilter

        /// <summary>
        /// Retorna o filtro para aplicar na busca do List
        /// </summary>
        public string GetFilter()
        {
            CultureInfo enUS = new CultureInfo("en-US");

            StringBuilder resultado = new StringBuilder();

            // Each condition ends with " AND " so the next one can follow; the last joiner is
            // trimmed at the end. The Guid is written in its default dashed form inside quotes.
            if (_id.Equals(Guid.Empty) == false) resultado.Append(String.Format("Id = '{0}' AND ", this._id));

            if (_principal_EmpresasId.Equals(Guid.Empty) == false) resultado.Append(String.Format("Principal_EmpresasId = '{0}' AND ", this._principal_EmpresasId));

            // Text criteria go through FilterParser.Parse before being placed inside the quoted
            // LIKE pattern, and the % on both sides matches the text anywhere in the column.
            if (!(String.IsNullOrEmpty(this._tipo))) resultado.Append(String.Format("Tipo LIKE '%{0}%' AND ", FilterParser.Parse(this._tipo)));

            if (!(String.IsNullOrEmpty(this._titulo))) resultado.Append(String.Format("Titulo LIKE '%{0}%' AND ", FilterParser.Parse(this._titulo)));

            if (!(String.IsNullOrEmpty(this._caminhoRelativo))) resultado.Append(String.Format("CaminhoRelativo LIKE '%{0}%' AND ", FilterParser.Parse(this._caminhoRelativo)));

            if (!(String.IsNullOrEmpty(this._arquivoNome))) resultado.Append(String.Format("ArquivoNome LIKE '%{0}%' AND ", FilterParser.Parse(this._arquivoNome)));

            if (!(String.IsNullOrEmpty(this._possuiVencimento))) resultado.Append(String.Format("PossuiVencimento LIKE '{0}' AND ", FilterParser.Parse(this._possuiVencimento)));

            if (!(String.IsNullOrEmpty(this._vencimentoDataDe)))
            {
                DateTime valorDe = DateTime.MinValue;
                // A failed parse leaves valorDe at its default, DateTime.MinValue, so an
                // unreadable date adds no condition and raises no error.
                DateTime.TryParse(this._vencimentoDataDe, out valorDe);
                // The "s" format writes the sortable form yyyy-MM-ddTHH:mm:ss, which does not
                // depend on the current culture.
                if (valorDe != DateTime.MinValue) resultado.Append(String.Format("VencimentoData >= '{0}' AND ", valorDe.ToString("s")));
            }

            if (!(String.IsNullOrEmpty(this._vencimentoDataAte)))
            {
                DateTime valorAte = DateTime.MinValue;
                if (DateTime.TryParse(this._vencimentoDataAte, out valorAte))
                {
                    // Moves the bound to the last millisecond of the parsed day. A plain day
                    // becomes that day at 23:59:59.999, and because the "s" format drops
                    // milliseconds the condition reads up to 23:59:59. A value that already
                    // carries a time is also moved one day forward, less one millisecond.
                    valorAte = valorAte.AddDays(1).AddMilliseconds(-1);
                }
                // If parsing failed, valorAte is still MinValue and no condition is added.
                if (valorAte != DateTime.MinValue) resultado.Append(String.Format("VencimentoData <= '{0}' AND ", valorAte.ToString("s")));
            }

            if (!(String.IsNullOrEmpty(this._incluidoDataHoraDe)))
            {
                DateTime valorDe = DateTime.MinValue;
                DateTime.TryParse(this._incluidoDataHoraDe, out valorDe);
                if (valorDe != DateTime.MinValue) resultado.Append(String.Format("IncluidoDataHora >= '{0}' AND ", valorDe.ToString("s")));
            }

            if (!(String.IsNullOrEmpty(this._incluidoDataHoraAte)))
            {
                DateTime valorAte = DateTime.MinValue;
                if (DateTime.TryParse(this._incluidoDataHoraAte, out valorAte))
                {
                    // Same whole-day widening as for the due-date end bound.
                    valorAte = valorAte.AddDays(1).AddMilliseconds(-1);
                }
                if (valorAte != DateTime.MinValue) resultado.Append(String.Format("IncluidoDataHora <= '{0}' AND ", valorAte.ToString("s")));
            }

            if (!(String.IsNullOrEmpty(this._incluidoPor))) resultado.Append(String.Format("IncluidoPor LIKE '%{0}%' AND ", FilterParser.Parse(this._incluidoPor)));

            if (!(String.IsNullOrEmpty(this._principal_EmpresaNome))) resultado.Append(String.Format("Principal_EmpresaNome LIKE '%{0}%' AND ", FilterParser.Parse(this._principal_EmpresaNome)));

            // All generic clauses are wrapped in one parenthesized OR group, so after the
            // AND-joined criteria the group acts as a single condition.
            if (this._genericFilter != String.Empty)
            {
                string genericFilter = FilterParser.Parse(this._genericFilter);
                resultado.Append("(");
                resultado.Append(String.Format("Tipo LIKE '%{0}%' OR ", genericFilter));
                resultado.Append(String.Format("Titulo LIKE '%{0}%' OR ", genericFilter));
                resultado.Append(String.Format("CaminhoRelativo LIKE '%{0}%' OR ", genericFilter));
                resultado.Append(String.Format("ArquivoNome LIKE '%{0}%' OR ", genericFilter));
                resultado.Append(String.Format("PossuiVencimento LIKE '{0}' OR ", genericFilter));
                resultado.Append(String.Format("IncluidoPor LIKE '%{0}%' OR ", genericFilter));
                resultado.Append(String.Format("Principal_EmpresaNome LIKE '%{0}%' OR ", genericFilter));
                resultado.Append(")");
            }

            String strRetorno = resultado.ToString();
            // Without generic text the last piece ends with " AND ", and removing those five
            // characters turns "Tipo LIKE '%x%' AND " into "Tipo LIKE '%x%'". The empty check
            // skips both trims when no criterion is set, and the result is then an empty string.
            if (strRetorno != String.Empty && strRetorno.Substring(strRetorno.Length - 5, 5) == " AND ") strRetorno = strRetorno.Remove(strRetorno.Length - 5, 5);
            // With generic text the string ends in " OR )". Remove(length - 5, 4) takes out only "
            // OR " and keeps the closing parenthesis, so "... LIKE '%y%' OR )" becomes "... LIKE
            // '%y%')".
            if (strRetorno != String.Empty && strRetorno.Substring(strRetorno.Length - 5, 5) == " OR )") strRetorno = strRetorno.Remove(strRetorno.Length - 5, 4);

            // Stores the result so Filter can return it without rebuilding.
            this._filter = strRetorno;

            return this._filter;
        }
        #endregion
    }

    #endregion
}
