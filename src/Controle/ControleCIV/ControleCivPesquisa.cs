/*
 * Collects search parameters for CIV records and turns them into a SQL WHERE fragment that
 * ControleCIVViewListInfo can use. Each setter stores its value and calls PropertyHasChanged only
 * when the value actually differs. GetFilter then reads every field and appends one condition for
 * each field that holds a value, joined with AND. The result is also stored in _filter, so the
 * Filter property only shows something after GetFilter has run. Date bounds are used only while
 * HabilitarPesquisaData is true, and GenericFilter adds one parenthesised OR group that searches
 * several columns with the same text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.ComponentModel;

using Csla;
using TalberiaCsla;

namespace SIVPP.Library.Controle.ControleCIV
{
    /// <summary>
    /// Classe que contém os parâmetros de pesquisa para acesso aos objetos ControleCIVViewListInfo
    /// </summary>
    [Serializable()]
    public class ControleCIVPesquisa : Csla.Core.BusinessBase, TalberiaCsla.ISearchBase
    {
        #region Mapeamentos para occursObject

        /// <summary>
        /// Holds the text built by the last GetFilter call. It stays empty until GetFilter runs,
        /// and it keeps the old value if properties change afterwards.
        /// </summary>
        private string _filter = string.Empty;
        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private string _numero = string.Empty;
        private int _numeroSequencial = 0;
        private string _dataEntradaDe = string.Empty;
        private string _dataEntradaAte = string.Empty;
        private string _estado = string.Empty;
        private Guid _sIVPP_ResponsaveisInspecaoId = Guid.Empty;
        private string _motivo = string.Empty;
        private string _inspetor = string.Empty;

        #endregion

        #region Mapeamentos para propriedades

        /// <summary>
        /// Retorna o filtro gerado por esse objeto para ser utilizado pelo objeto filho.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
        }

        /// <summary>
        /// The attribute marks Id as the primary key of the object for data binding, and not as an
        /// identity column.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            // The value is stored and PropertyHasChanged is raised only when it differs, so
            // assigning the same Guid again leaves the object unchanged. Guid.Empty means that
            // GetFilter will not filter on this field.
            set
            {
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }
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
        public string Numero
        {
            get { return _numero; }
            set
            {
                // A null value is turned into an empty string, so the Equals call below never runs
                // on null and GetFilter treats the field as "not filtered".
                if (value == null)
                    value = string.Empty;
                if (!_numero.Equals(value))
                {
                    _numero = value;
                    PropertyHasChanged("Numero");
                }
            }
        }
        public int NumeroSequencial
        {
            get { return _numeroSequencial; }
            set
            {
                if (!_numeroSequencial.Equals(value))
                {
                    _numeroSequencial = value;
                    PropertyHasChanged("NumeroSequencial");
                }
            }
        }
        public string DataEntradaDe
        {
            get { return _dataEntradaDe; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_dataEntradaDe.Equals(value))
                {
                    _dataEntradaDe = value;
                    PropertyHasChanged("DataEntradaDe");
                }
            }
        }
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
        public string Estado
        {
            get { return _estado; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_estado.Equals(value))
                {
                    _estado = value;
                    PropertyHasChanged("Estado");
                }
            }
        }
        public Guid SIVPP_ResponsaveisInspecaoId
        {
            get { return _sIVPP_ResponsaveisInspecaoId; }
            set
            {
                if (!_sIVPP_ResponsaveisInspecaoId.Equals(value))
                {
                    _sIVPP_ResponsaveisInspecaoId = value;
                    PropertyHasChanged("SIVPP_ResponsaveisInspecaoId");
                }
            }
        }
        public string Motivo
        {
            get { return _motivo; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_motivo.Equals(value))
                {
                    _motivo = value;
                    PropertyHasChanged("Motivo");
                }
            }
        }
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

        /// <summary>
        /// Gates both date bounds. While this is false, DataEntradaDe and DataEntradaAte are
        /// ignored by GetFilter even when they hold text.
        /// </summary>
        private bool _habilitarPesquisaData = false;
        /// <summary>
        /// Habilita a pesquisa pelos campos: DataEntradaDe, DataEntradaAte
        /// </summary>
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

        /// <summary>
        /// Filtro utilizado em várias propriedades do objeto.
        /// </summary>
        private string _genericFilter = string.Empty;
        /// <summary>
        /// Free text that GetFilter matches against Numero, Estado, Motivo and Inspetor at once,
        /// using OR between them. The same null-to-empty rule as the other string setters applies.
        /// </summary>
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

        #region Construtores e Factory Methods

        /// <summary>
        /// Construtor privado para forçar a utilização do Factory Method.
        /// </summary>
        private ControleCIVPesquisa()
        {
        }

        /// <summary>
        /// Factory Method para criar uma nova instância da classe.
        /// </summary>
        /// <returns>Retorna uma nova instância da classe</returns>
        public static ControleCIVPesquisa New()
        {
            // The constructor is private, so New is the only way to create an instance from
            // outside the class.
            return new ControleCIVPesquisa();
        }
        #endregion

        /// <summary>
        /// Gera a string de filtro que sera utilizada pelo objeto ControleCIVViewListInfo.
        /// </summary>
        /// <returns>Retorna a string com o conteúdo do filtro gerado</returns>
        public string GetFilter()
        {
            CultureInfo cultura = new CultureInfo("en-US");

            // Each condition is appended as "condition AND ". The last separator is cut off after
            // all fields have been processed.
            StringBuilder criteria = new StringBuilder();

            // Gerar pesquisa por objectos
            if (_id != Guid.Empty)
            {
                // Each Guid field follows the same rule: Guid.Empty adds no condition, and any
                // other value is matched exactly.
                criteria.Append(string.Format("Id = '{0}' AND ", _id));
            }

            if (_principal_EmpresasId != Guid.Empty)
            {
                criteria.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
            }

            if (!string.IsNullOrEmpty(_numero))
            {
                // Numero must match exactly. Like every free-text value here, it goes through
                // FilterParser.Parse before it is placed inside the quotes.
                criteria.Append(string.Format("Numero = '{0}' AND ", FilterParser.Parse(_numero)));
            }

            // Zero or a negative number adds no condition, so a sequence number can only be
            // searched for when it is positive.
            if (_numeroSequencial > 0)
            {
                criteria.Append(string.Format("NumeroSequencial = {0} AND ", _numeroSequencial));
            }

            if (_habilitarPesquisaData == true)
            {
                if (_dataEntradaDe != string.Empty)
                {
                    DateTime dataEntradaDeFormat = DateTime.MinValue;

                    // TryParse uses the current culture. When the text cannot be parsed, the out
                    // value is DateTime.MinValue, so the check below skips the bound instead of
                    // failing.
                    DateTime.TryParse(_dataEntradaDe, out dataEntradaDeFormat);

                    if (dataEntradaDeFormat != DateTime.MinValue)
                    {
                        // The "s" format writes the sortable yyyy-MM-ddTHH:mm:ss form, which does
                        // not depend on culture.
                        criteria.Append(string.Format("DataEntrada >= '{0}' AND ", dataEntradaDeFormat.ToString("s")));
                    }
                }

                if (_dataEntradaAte != string.Empty)
                {
                    DateTime dataEntradaAteFormat = DateTime.MinValue;

                    DateTime.TryParse(_dataEntradaAte, out dataEntradaAteFormat);

                    if (dataEntradaAteFormat != DateTime.MinValue)
                    {
                        // This makes the upper bound cover the whole day. A date parsed as
                        // midnight, plus one day, minus one second, becomes 23:59:59 of that same
                        // day, so entries made during that day still match.
                        criteria.Append(string.Format("DataEntrada <= '{0}' AND ", dataEntradaAteFormat.AddDays(1).AddSeconds(-1).ToString("s")));
                    }
                }
            }

            if (!string.IsNullOrEmpty(_estado))
            {
                criteria.Append(string.Format("Estado = '{0}' AND ", FilterParser.Parse(_estado)));
            }

            if (_sIVPP_ResponsaveisInspecaoId != Guid.Empty)
            {
                criteria.Append(string.Format("SIVPP_ResponsaveisInspecaoId = '{0}' AND ", _sIVPP_ResponsaveisInspecaoId));
            }

            if (!string.IsNullOrEmpty(_motivo))
            {
                // Motivo and Inspetor match anywhere in the column, through LIKE with % on both
                // sides.
                criteria.Append(string.Format("Motivo LIKE '%{0}%' AND ", FilterParser.Parse(_motivo)));
            }

            if (!string.IsNullOrEmpty(_inspetor))
            {
                criteria.Append(string.Format("Inspetor LIKE '%{0}%' AND ", FilterParser.Parse(_inspetor)));
            }

            // The generic text is wrapped in parentheses so that its OR terms stay together when
            // the group follows other AND conditions.
            if (_genericFilter != string.Empty)
            {
                string genericFilter = FilterParser.Parse(_genericFilter);

                criteria.Append("(");

                criteria.Append(string.Format("Numero LIKE '%{0}%' OR ", genericFilter));
                // Padded form of the text: for example, "42" also searches for "000042". Text of
                // six or more characters is left unchanged.
                criteria.Append(string.Format("Numero LIKE '%{0}%' OR ", genericFilter.PadLeft(6, '0')));
                // Estado has to match the generic text exactly, unlike the LIKE terms around it.
                criteria.Append(string.Format("Estado = '{0}' OR ", genericFilter));
                criteria.Append(string.Format("Motivo LIKE '%{0}%' OR ", genericFilter));
                criteria.Append(string.Format("Inspetor LIKE '%{0}%' OR ", genericFilter));

                criteria.Append(")");
            }

            _filter = criteria.ToString();
            // Remover ultimo AND da string
            if (_filter != string.Empty && _filter.Substring(_filter.Length - 5, 5) == " AND ")
            {
                // Drops the final " AND " (five characters). This applies only when the filter
                // does not end with the generic group.
                _filter = _filter.Remove(_filter.Length - 5, 5);
            }
            // When the generic group is last, the text ends with " OR )". Removing four characters
            // from position Length-5 takes out " OR " and keeps the closing parenthesis. Any " AND
            // " in front of "(" stays, because it joins the group to the earlier conditions.
            if (_filter != string.Empty && _filter.Substring(_filter.Length - 5, 5) == " OR )")
            {
                _filter = _filter.Remove(_filter.Length - 5, 4);
            }

            // An empty string is returned when no field holds a value, and callers then omit the
            // WHERE clause.
            return _filter;
        }
    }
}
