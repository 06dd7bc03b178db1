/*
 * Turns the text a user types into search fields into a filter expression over message-log
 * columns. Each property setter normalises its value and raises a change notification only when
 * the value really differs. GetFilter reads every field, adds one condition per non-empty field
 * joined by AND, and may add one OR group for the generic text. It then trims the trailing
 * separator and caches the result in the Filter property. Nothing here touches the database; the
 * caller must call GetFilter before reading Filter.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Security.Principal;

using Csla;
using Csla.Data;
using Otimiza;
using OtimizaCsla;

namespace SIVPP.Library.InspecoesMensagens
{
    /// <summary>
    /// InspecoesMensaNGemEmissaoPesquisa (type: BusinessObject)<br />
    /// </summary>
	[Serializable()]
    public class InspecoesMensagemPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region Public and private variables

        /// <summary>
        /// Holds the last expression built by GetFilter; it stays empty until GetFilter runs and is
        /// not refreshed when a property changes afterwards.
        /// </summary>
        private string _filter = string.Empty;
        /// <summary>
        /// Guid.Empty means "no condition on this column", so only a non-empty Id adds an equality
        /// test.
        /// </summary>
        private Guid _id = Guid.Empty;
        private Guid _sIVPP_InspecaoId = Guid.Empty;
        /// <summary>
        /// Numeric and boolean columns are held as text so that an empty string can mean "not
        /// filtered" and any typed pattern can go into a LIKE.
        /// </summary>
        private string _codigo = string.Empty;
        private string _descricao = string.Empty;
        private string _exception = string.Empty;
        private string _mensagemTipo = string.Empty;
        private string _resourceValue = string.Empty;
        private string _severidade = string.Empty;
        private string _stackTrace = string.Empty;
        private string _sucesso = string.Empty;
        /// <summary>
        /// The date range is kept as raw text and only parsed inside GetFilter, so an unparsable
        /// entry is accepted here and just produces no condition later.
        /// </summary>
        private string _registroDataHoraDe = string.Empty;
        private string _registroDataHoraAte = string.Empty;
        /// <summary>
        /// Free text matched against several columns at once in an OR group, as opposed to the
        /// per-column fields above.
        /// </summary>
        private string _genericFilter = string.Empty;

        /// <summary>
        /// Read-only; the only way to change it is to call GetFilter.
        /// </summary>
        public string Filter 
        { 
            get
            {
                return _filter;
            } 
        }
        
        #endregion

        #region Public properties

        /// <summary>
        /// Campo Id here.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            { 
                return _id;
            }
            set
            {
                if (! _id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        /// <summary>
        /// Campo SIVPP_InspecaoId here.
        /// </summary>
        public Guid SIVPP_InspecaoId
        {
            get
            { 
                return _sIVPP_InspecaoId;
            }
            set
            {
                if (! _sIVPP_InspecaoId.Equals(value))
                {
                    _sIVPP_InspecaoId = value;
                    PropertyHasChanged("SIVPP_InspecaoId");
                }
            }
        }

        /// <summary>
        /// Campo Codigo here.
        /// </summary>
        public string Codigo
        {
            get
            { 
                return _codigo;
            }
            set
            {
                // Same rule in every string setter except GenericFilter: null becomes empty and
                // spaces are trimmed, so a blank entry counts as "not filtered" and
                // PropertyHasChanged fires only on a real change.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (! _codigo.Equals(value))
                {
                    _codigo = value;
                    PropertyHasChanged("Codigo");
                }
            }
        }

        /// <summary>
        /// Campo Descricao here.
        /// </summary>
        public string Descricao
        {
            get
            { 
                return _descricao;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (! _descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }

        /// <summary>
        /// Campo Exception here.
        /// </summary>
        public string Exception
        {
            get
            { 
                return _exception;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (! _exception.Equals(value))
                {
                    _exception = value;
                    PropertyHasChanged("Exception");
                }
            }
        }

        /// <summary>
        /// Campo MensagemTipo here.
        /// </summary>
        public string MensagemTipo
        {
            get
            { 
                return _mensagemTipo;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (! _mensagemTipo.Equals(value))
                {
                    _mensagemTipo = value;
                    PropertyHasChanged("MensagemTipo");
                }
            }
        }

        /// <summary>
        /// Campo ResourceValue here.
        /// </summary>
        public string ResourceValue
        {
            get
            { 
                return _resourceValue;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (! _resourceValue.Equals(value))
                {
                    _resourceValue = value;
                    PropertyHasChanged("ResourceValue");
                }
            }
        }

        /// <summary>
        /// Campo Severidade here.
        /// </summary>
        public string Severidade
        {
            get
            { 
                return _severidade;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (! _severidade.Equals(value))
                {
                    _severidade = value;
                    PropertyHasChanged("Severidade");
                }
            }
        }

        /// <summary>
        /// Campo StackTrace here.
        /// </summary>
        public string StackTrace
        {
            get
            { 
                return _stackTrace;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (! _stackTrace.Equals(value))
                {
                    _stackTrace = value;
                    PropertyHasChanged("StackTrace");
                }
            }
        }

        /// <summary>
        /// Campo Sucesso here.
        /// </summary>
        public string Sucesso
        {
            get
            { 
                return _sucesso;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (! _sucesso.Equals(value))
                {
                    _sucesso = value;
                    PropertyHasChanged("Sucesso");
                }
            }
        }

        /// <summary>
        /// Campo RegistroDataHora here.
        /// </summary>
        public string RegistroDataHoraDe
        {
            get
            { 
                return _registroDataHoraDe;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (! _registroDataHoraDe.Equals(value))
                {
                    _registroDataHoraDe = value;
                    PropertyHasChanged("RegistroDataHoraDe");
                }
            }
        }

        /// <summary>
        /// Campo RegistroDataHora here.
        /// </summary>
        public string RegistroDataHoraAte
        {
            get
            { 
                return _registroDataHoraAte;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (! _registroDataHoraAte.Equals(value))
                {
                    _registroDataHoraAte = value;
                    PropertyHasChanged("RegistroDataHoraAte");
                }
            }
        }

        /// <summary>
        /// Campo GenericFilter here.
        /// </summary>
        public string GenericFilter
        {
            get
            { 
                return _genericFilter;
            }
            set
            {
                // Unlike the other setters, this value is not trimmed, so leading or trailing
                // spaces reach FilterParser and the LIKE patterns unchanged.
                if (value == null) value = string.Empty;
                if (! _genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Creates a new <see cref="InspecoesMensagemPesquisa"/> object.
        /// </summary>
        private InspecoesMensagemPesquisa()
        { }

        /// <summary>
        /// Factory method. Creates a new <see cref="InspecoesMensagemPesquisa"/> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="InspecoesMensagemPesquisa"/> object.</returns>
        public static InspecoesMensagemPesquisa New()
        {
			// Built with a plain constructor rather than the data portal, so no data access or
			// rule checks run on creation.
			return new InspecoesMensagemPesquisa();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Cria a Expressão múltipla para filtragem do Objeto de negócio.
        /// </summary>
        /// <returns>Returns expression filter</returns>
        public string GetFilter()
        {
            // Every per-column condition ends with " AND ", and the trailing one is cut off at the
            // end of the method.
            StringBuilder filter = new StringBuilder();

            if (_id != Guid.Empty)
            {
                filter.Append(string.Format("Id = '{0}' AND ", _id));
            }

            if (_sIVPP_InspecaoId != Guid.Empty)
            {
                filter.Append(string.Format("SIVPP_InspecaoId = '{0}' AND ", _sIVPP_InspecaoId));
            }

            if (!string.IsNullOrEmpty(_codigo))
            {
                // Codigo, Severidade and Sucesso get no surrounding % wildcards, so they match
                // only what the parsed pattern itself allows; the text columns below are wrapped
                // in %...% for a contains-style match.
                filter.Append(string.Format("Codigo LIKE '{0}' AND ", FilterParser.Parse(_codigo)));
            }

            if (!string.IsNullOrEmpty(_descricao))
            {
                filter.Append(string.Format("Descricao LIKE '%{0}%' AND ", FilterParser.Parse(_descricao)));
            }

            if (!string.IsNullOrEmpty(_exception))
            {
                filter.Append(string.Format("Exception LIKE '%{0}%' AND ", FilterParser.Parse(_exception)));
            }

            if (!string.IsNullOrEmpty(_mensagemTipo))
            {
                filter.Append(string.Format("MensagemTipo LIKE '%{0}%' AND ", FilterParser.Parse(_mensagemTipo)));
            }

            if (!string.IsNullOrEmpty(_resourceValue))
            {
                filter.Append(string.Format("ResourceValue LIKE '%{0}%' AND ", FilterParser.Parse(_resourceValue)));
            }

            if (!string.IsNullOrEmpty(_severidade))
            {
                filter.Append(string.Format("Severidade LIKE '{0}' AND ", FilterParser.Parse(_severidade)));
            }

            if (!string.IsNullOrEmpty(_stackTrace))
            {
                filter.Append(string.Format("StackTrace LIKE '%{0}%' AND ", FilterParser.Parse(_stackTrace)));
            }

            if (!string.IsNullOrEmpty(_sucesso))
            {
                filter.Append(string.Format("Sucesso LIKE '{0}' AND ", FilterParser.Parse(_sucesso)));
            }

            if (!string.IsNullOrEmpty(_registroDataHoraDe))
            {
                DateTime dt = DateTime.MinValue;
                // Text that fails to parse is skipped silently, and a parsed DateTime.MinValue is
                // also left out, so no lower bound is added in either case.
                if (DateTime.TryParse(_registroDataHoraDe, out dt))
                {
                    if (dt != DateTime.MinValue)
                    {
                        // The "s" sortable format gives a yyyy-MM-ddTHH:mm:ss literal that does
                        // not depend on the current culture.
                        filter.Append(string.Format("RegistroDataHora >= '{0}' AND ", dt.ToString("s")));
                    }
                }
            }

            if (!string.IsNullOrEmpty(_registroDataHoraAte))
            {
                DateTime dt = DateTime.MinValue;
                if (DateTime.TryParse(_registroDataHoraAte, out dt))
                {
                    // Makes the upper bound inclusive of the whole day: a date typed without a
                    // time parses to midnight, becomes 23:59:59.999 of that same day, and "s" then
                    // writes it as 23:59:59.
                    dt = dt.AddDays(1).AddMilliseconds(-1);
                    if (dt != DateTime.MinValue)
                    {
                        filter.Append(string.Format("RegistroDataHora <= '{0}' AND ", dt.ToString("s")));
                    }
                }
            }

            // When set, the OR group comes after any AND conditions, for example "Id = '…' AND
            // (Codigo LIKE 'x' OR … Sucesso LIKE 'x' OR )"; its stray trailing " OR " is removed
            // below.
            if (_genericFilter != string.Empty)
            {
                // The parsed text is reused unchanged in all eight column tests.
                string value = FilterParser.Parse(_genericFilter);

                filter.Append("(");
                filter.Append(string.Format("Codigo LIKE '{0}' OR ", value));
                filter.Append(string.Format("Descricao LIKE '%{0}%' OR ", value));
                filter.Append(string.Format("Exception LIKE '%{0}%' OR ", value));
                filter.Append(string.Format("MensagemTipo LIKE '%{0}%' OR ", value));
                filter.Append(string.Format("ResourceValue LIKE '%{0}%' OR ", value));
                filter.Append(string.Format("Severidade LIKE '{0}' OR ", value));
                filter.Append(string.Format("StackTrace LIKE '%{0}%' OR ", value));
                filter.Append(string.Format("Sucesso LIKE '{0}' OR ", value));
                filter.Append(")");
            }

            string retorno = filter.ToString();

            // Only applies when there is no generic group, since that group ends with ")"; for
            // example "Descricao LIKE '%a%' AND " becomes "Descricao LIKE '%a%'".
            if ((retorno != string.Empty) && (retorno.Substring(retorno.Length - 5, 5) == " AND "))
            {
                retorno = retorno.Remove(retorno.Length - 5, 5);
            }

            // Remove starts five characters from the end but takes only four, so " OR )" loses "
            // OR " and keeps ")": "(… Sucesso LIKE 'x' OR )" becomes "(… Sucesso LIKE 'x')".
            if ((retorno != string.Empty) && (retorno.Substring(retorno.Length - 5, 5) == " OR )"))
            {
                retorno = retorno.Remove(retorno.Length - 5, 4);
            }

            // Cached so callers can read the same expression again through Filter without
            // rebuilding it.
            _filter = retorno;

            return _filter;
        }

 		#endregion
    }
}
