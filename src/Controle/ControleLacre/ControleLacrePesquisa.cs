/*
 * Collects search values for seal control records and turns them into one filter expression text
 * through GetFilter. Each setter only stores its value, replacing null with an empty string for
 * text fields, and raises a change notice when the value differs; nothing is sent to a database
 * here. GetFilter adds a condition for each field that holds a value and joins them with AND. It
 * then optionally appends an OR group for a free-text term, trims the trailing joiner and keeps
 * the result in Filter. New builds an instance directly, without the data portal.
 */
namespace SIVPP.Library.Controle.ControleLacre
{
    using System;
    using System.Text;
    using System.Globalization;

    using Csla;
    using Talberia;
    using TalberiaCsla;

    /// <summary> Objeto não editável do Entidade => SIVPP_ControlesLacre </summary>
	[Serializable()]
    public class ControleLacrePesquisa : Csla.Core.BusinessBase, ISearchBase
    {
	    #region Métodos
		#region Atributos

        /// <summary>
        /// Holds the last text built by GetFilter; it stays empty until GetFilter runs and does not
        /// follow later property changes.
        /// </summary>
        private string _filter = string.Empty;
        /// <summary> Get e Set do campo Filter </summary>
        public string Filter
        {
            get { return _filter; }
        }

        #region _id
        private System.Guid _id = Guid.Empty;
        
        /// <summary> Get e Set do campo Id </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public System.Guid Id
        {
            get { return _id; }
			set
			{
				if(!_id.Equals(value))
				{
					_id = value;
					PropertyHasChanged("Id");
				}
			}
        }
        #endregion

        #region _principal_EmpresasId
        private System.Guid _principal_EmpresasId = Guid.Empty;
        /// <summary> Get e Set do campo Principal_EmpresasId </summary>
        public System.Guid Principal_EmpresasId
        {
            get { return _principal_EmpresasId; }
			set
			{
				if(!_principal_EmpresasId.Equals(value))
				{
					_principal_EmpresasId = value;
					PropertyHasChanged("Principal_EmpresasId");
				}
			}
        }
        #endregion

        #region _numero
        private string _numero = string.Empty;
        /// <summary> Get e Set do campo Numero </summary>
        public string Numero
        {
            get { return _numero; }
			set
			{
                if (value == null)
                    value = string.Empty;
					
				if(!_numero.Equals(value))
				{
					_numero = value;
					PropertyHasChanged("Numero");
				}
			}
        }
        #endregion

        #region _numeroSequencial
        private int _numeroSequencial = 0;
        /// <summary> Get e Set do campo NumeroSequencial </summary>
        public int NumeroSequencial
        {
            get { return _numeroSequencial; }
			set
			{
				if(!_numeroSequencial.Equals(value))
				{
					_numeroSequencial = value;
					PropertyHasChanged("NumeroSequencial");
				}
			}
        }
        #endregion

        #region _dataEntradaDe
        private string _dataEntradaDe = string.Empty;
        /// <summary> Get e Set do campo DataEntradaDe </summary>
        public string DataEntradaDe
        {
            get { return _dataEntradaDe; }
            set
            {
                if (value == null)
                    value = string.Empty;
					
				if(!_dataEntradaDe.Equals(value))
				{
					_dataEntradaDe = value;
					PropertyHasChanged("DataEntradaDe");
				}
			}
        }
        #endregion

        #region _dataEntradaAte
        private string _dataEntradaAte = string.Empty;
        /// <summary> Get e Set do campo DataEntradaAte </summary>
        public string DataEntradaAte
        {
            get { return _dataEntradaAte; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_dataEntradaAte.Equals(value))
                {
                    _dataEntradaAte = value;
                    PropertyHasChanged("DataEntradaAte");
                }
			}
        }
        #endregion

        #region _estado
        /// <summary>
        /// Starts with the code of the Disponivel state, so a new search filters on that state
        /// unless Estado is set to an empty string or null, which becomes empty.
        /// </summary>
        private string _estado = StatusControleListValue.GetCodigo(StatusControleEnum.Disponivel);
        /// <summary> Get e Set do campo Estado </summary>
        public string Estado
        {
            get { return _estado; }
			set
			{
                if (value == null)
                    value = string.Empty;
					
				if(!_estado.Equals(value))
				{
					_estado = value;
					PropertyHasChanged("Estado");
				}
			}
        }
        #endregion

        #region _sIVPP_ResponsaveisInspecaoId
        private System.Guid _sIVPP_ResponsaveisInspecaoId = Guid.Empty;
        /// <summary> Get e Set do campo SIVPP_ResponsaveisInspecaoId </summary>
        public System.Guid SIVPP_ResponsaveisInspecaoId
        {
            get { return _sIVPP_ResponsaveisInspecaoId; }
			set
			{
				if(!_sIVPP_ResponsaveisInspecaoId.Equals(value))
				{
					_sIVPP_ResponsaveisInspecaoId = value;
					PropertyHasChanged("SIVPP_ResponsaveisInspecaoId");
				}
			}
        }
        #endregion

        #region _motivo
        private string _motivo = string.Empty;
        /// <summary> Get e Set do campo Motivo </summary>
        public string Motivo
        {
            get { return _motivo; }
			set
			{
                if (value == null)
                    value = string.Empty;
					
				if(!_motivo.Equals(value))
				{
					_motivo = value;
					PropertyHasChanged("Motivo");
				}
			}
        }
        #endregion

        #region _inspetor
        private string _inspetor = string.Empty;
        /// <summary> Get e Set do campo Inspetor </summary>
        public string Inspetor
        {
            get { return _inspetor; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_inspetor.Equals(value))
                {
                    _inspetor = value;
                    PropertyHasChanged("Inspetor");
                }
            }
        }
        #endregion

        #region _habilitarPesquisaData
        /// <summary>
        /// The date bounds in DataEntradaDe and DataEntradaAte take part in the filter only while
        /// this is true; otherwise they are kept but ignored.
        /// </summary>
        private bool _habilitarPesquisaData = false;
        /// <summary> Get e Set do campo HabilitarPesquisaData </summary>
        public bool HabilitarPesquisaData
        {
            get { return _habilitarPesquisaData; }
            set
            {
                if (!_habilitarPesquisaData.Equals(value))
                {
                    _habilitarPesquisaData = value;
                    PropertyHasChanged("HabilitarPesquisaData");
                }
            }
        }
        #endregion

        #region _genericFilter
        /// <summary>
        /// Free text matched against Numero, Motivo and Inspetor at once, as an OR group built in
        /// GetFilter.
        /// </summary>
        private string _genericFilter = string.Empty;
        /// <summary> Get e Set do campo GenericFilter </summary>
        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }
        #endregion

		#endregion

        #region Construtor

        /// <summary>
        /// Private, so instances come only from New.
        /// </summary>
        private ControleLacrePesquisa()
		{
		}
        #endregion

        #region New

        public static ControleLacrePesquisa New()
        {
            return new ControleLacrePesquisa();
        }
        #endregion

        #region Filtro

        /// <summary>Filtro da tabela SIVPP_ControlesLacreBusinessBase </summary>
        public string GetFilter()
        {
            CultureInfo enUS = new CultureInfo("en-US");
            // Every condition is appended with a trailing " AND ", so any combination of fields
            // can be added; the last joiner is removed at the end.
            StringBuilder strBuilder = new StringBuilder();
		    // Guids are written in quotes in their default hyphenated form; Guid.Empty adds no
		    // condition, here and for the other Guid fields.
		    if (_id != Guid.Empty) 
			    strBuilder.Append(string.Format("Id = '{0}' AND ", _id));
		    if (_principal_EmpresasId != Guid.Empty) 
			    strBuilder.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
		    // Numero is matched exactly, while Motivo and Inspetor below use LIKE with wildcards
		    // on both sides.
		    if (!string.IsNullOrEmpty(_numero)) 
			    strBuilder.Append(string.Format("Numero = '{0}' AND ", FilterParser.Parse(_numero)));
		    // A sequence number of zero or below adds no condition.
		    if (_numeroSequencial > 0) 
			    strBuilder.Append(string.Format("NumeroSequencial = {0} AND ", _numeroSequencial));
            if (_habilitarPesquisaData)
            {
                if (_dataEntradaDe != string.Empty)
                {
                    DateTime dataTime = DateTime.MinValue;
                    // Text that does not parse leaves MinValue, and the bound is skipped. Parsing
                    // uses the current culture, not enUS.
                    DateTime.TryParse(_dataEntradaDe, out dataTime);
                    // The start bound is written in the sortable "s" format and keeps the parsed
                    // time, which is midnight when only a day is given.
                    if (dataTime != DateTime.MinValue)
                        strBuilder.Append(string.Format("DataEntrada >= '{0}' AND ", dataTime.ToString("s")));
                }

                if (_dataEntradaAte != string.Empty)
                {
                    DateTime dataTime = DateTime.MinValue;
                    DateTime.TryParse(_dataEntradaAte, out dataTime);
                    // Adding one day and taking off one second moves a midnight value to 23:59:59
                    // of the same day, so records entered at any time on the end day still match.
                    if (dataTime != DateTime.MinValue)
                        strBuilder.Append(string.Format("DataEntrada <= '{0}' AND ", dataTime.AddDays(1).AddSeconds(-1).ToString("s")));
                }
            }
		    // Estado is compared as text against the code held here, not against an enum value.
		    if (!string.IsNullOrEmpty(_estado)) 
			    strBuilder.Append(string.Format("Estado = '{0}' AND ", FilterParser.Parse(_estado)));
            if (_sIVPP_ResponsaveisInspecaoId != Guid.Empty)
                strBuilder.Append(string.Format("SIVPP_ResponsaveisInspecaoId = '{0}' AND ", _sIVPP_ResponsaveisInspecaoId));
		    if (!string.IsNullOrEmpty(_motivo)) 
			    strBuilder.Append(string.Format("Motivo LIKE '%{0}%' AND ", FilterParser.Parse(_motivo)));
            if (!string.IsNullOrEmpty(_inspetor))
                strBuilder.Append(string.Format("Inspetor LIKE '%{0}%' AND ", FilterParser.Parse(_inspetor)));
            // The OR group is appended without an AND of its own; it follows the joiner left by
            // any earlier condition and is always the last part of the text.
            if (_genericFilter != string.Empty)
            {
                // The parsed form is kept in a local, so the field keeps the text as entered.
                string genericFilter = FilterParser.Parse(_genericFilter);
                strBuilder.Append("(");
                strBuilder.Append(string.Format("Numero LIKE '%{0}%' OR ", genericFilter));
                // Matching the term padded to six digits with zeros as well lets a short number
                // such as 42 find a stored Numero of 000042, the padded form ControleLacre writes.
                strBuilder.Append(string.Format("Numero LIKE '%{0}%' OR ", genericFilter.PadLeft(6, '0')));
                strBuilder.Append(string.Format("Motivo LIKE '%{0}%' OR ", genericFilter));
                strBuilder.Append(string.Format("Inspetor LIKE '%{0}%' OR ", genericFilter));
                strBuilder.Append(")");
            }
            string criteriaBase = strBuilder.ToString();
            // A non-empty result always holds at least one full condition, so its last five
            // characters exist; when they are " AND ", all five are removed.
            if (!String.IsNullOrEmpty(criteriaBase) && criteriaBase.Substring(criteriaBase.Length - 5, 5) == " AND ")
                criteriaBase = criteriaBase.Remove(criteriaBase.Length - 5, 5);
            // When the OR group ends the text, it ends in " OR )"; removing four characters
            // starting five from the end drops " OR " and keeps the parenthesis, so "Inspetor LIKE
            // '%x%' OR )" becomes "Inspetor LIKE '%x%')".
            if (!String.IsNullOrEmpty(criteriaBase) && criteriaBase.Substring(criteriaBase.Length - 5, 5) == " OR )")
                criteriaBase = criteriaBase.Remove(criteriaBase.Length - 5, 4);
            // The result is kept in Filter as well as returned.
            _filter = criteriaBase;
            return _filter;
        }
        #endregion

	    #endregion
    }
}
