/*
 * Holds the search fields for an equipment-number control query and turns them into a SQL WHERE
 * fragment. Each setter stores null strings as empty and calls PropertyHasChanged only when the
 * value actually differs. GetFilter reads the fields and appends one condition for each field that
 * is set, joined by AND. It then adds an OR group for GenericFilter when that is filled, trims the
 * trailing connector and caches the text in Filter. The list class's Get, GetCount and GetId
 * overloads call GetFilter through ISearchBase and place its text directly after WHERE.
 */
using System;
using System.Text;
using System.ComponentModel;
using Csla;
using OtimizaCsla;

namespace SIVPP.Library.Controle.ControleNumeroEquipamento
{
    [Serializable()]
    public class ControleNumeroEquipamentoPesquisa : BusinessBase<ControleNumeroEquipamentoPesquisa>, ISearchBase
    {
        #region Propriedades extras de pesquisa

        /// <summary>
        /// Gates both DataEntrada bounds: while false, GetFilter ignores DataEntradaDe and
        /// DataEntradaAte even when they are filled.
        /// </summary>
        bool _habilitarPesquisaData;
        #endregion

        #region Propriedades

        /// <summary>
        /// Returns the text cached by the last GetFilter call. It stays empty until GetFilter runs
        /// and is not rebuilt when a property changes.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
        }
        string _filter = string.Empty;

        [DataObjectField(true, false)]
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
        Guid _id = Guid.Empty;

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
        Guid _principal_EmpresasId = Guid.Empty;

        public string Numero
        {
            get { return _numero; }
            set
            {
                // Null is stored as empty so the Equals call below cannot throw and GetFilter
                // treats the field as unset.
                if (value == null) value = string.Empty;
                if (!_numero.Equals(value))
                {
                    _numero = value;
                    PropertyHasChanged("Numero");
                }
            }
        }

        string _numero = string.Empty;

        /// <summary>
        /// Kept as text. GetFilter parses it with DateTime.TryParse using the current culture and
        /// drops the bound when parsing fails.
        /// </summary>
        public string DataEntradaDe
        {
            get { return _dataEntradaDe; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataEntradaDe.Equals(value))
                {
                    _dataEntradaDe = value;
                    PropertyHasChanged("DataEntradaDe");
                }
            }
        }
        string _dataEntradaDe = string.Empty;

        public string DataEntradaAte
        {
            get { return _dataEntradaAte; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataEntradaAte.Equals(value))
                {
                    _dataEntradaAte = value;
                    PropertyHasChanged("DataEntradaAte");
                }
            }
        }
        string _dataEntradaAte = string.Empty;

        public string Sequencial
        {
            get { return _sequencial; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_sequencial.Equals(value))
                {
                    _sequencial = value;
                    PropertyHasChanged("Sequencial");
                }
            }
        }

        string _sequencial = string.Empty;

        public string Estado
        {
            get { return _estado; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_estado.Equals(value))
                {
                    _estado = value;
                    PropertyHasChanged("Estado");
                }
            }
        }
        /// <summary>
        /// Starts as the code StatusControleListValue gives for StatusControleEnum.Disponivel, so a
        /// fresh search is restricted by Estado unless the caller sets it to empty.
        /// </summary>
        string _estado = StatusControleListValue.GetCodigo(StatusControleEnum.Disponivel);

        public string LetraInicial
        {
            get { return _letraInicial; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_letraInicial.Equals(value))
                {
                    _letraInicial = value;
                    PropertyHasChanged("LetraInicial");
                }
            }
        }

        string _letraInicial = string.Empty;

        public string NumeroSequencial
        {
            get { return _numeroSequencial; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_numeroSequencial.Equals(value))
                {
                    _numeroSequencial = value;
                    PropertyHasChanged("NumeroSequencial");
                }
            }
        }

        string _numeroSequencial = string.Empty;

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
        Guid _sIVPP_ResponsaveisInspecaoId = Guid.Empty;

        public string Motivo
        {
            get { return _motivo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_motivo.Equals(value))
                {
                    _motivo = value;
                    PropertyHasChanged("Motivo");
                }
            }
        }

        string _motivo = string.Empty;

        public string Inspetor
        {
            get { return _inspetor; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_inspetor.Equals(value))
                {
                    _inspetor = value;
                    PropertyHasChanged("Inspetor");
                }
            }
        }

        string _inspetor = string.Empty;

        /// <summary>
        /// Free text matched against several columns at once, in an OR group appended after all the
        /// AND conditions.
        /// </summary>
        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        string _genericFilter = string.Empty;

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

        #region Construtores

        /// <summary>
        /// Private so that instances are created through New.
        /// </summary>
        private ControleNumeroEquipamentoPesquisa() { }
        #endregion

        #region Fábrica

        public static ControleNumeroEquipamentoPesquisa New()
        {
            return new ControleNumeroEquipamentoPesquisa();
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Every condition is written with a trailing " AND " so any combination can be
        /// concatenated, and the last connector is trimmed at the end. Guid fields count as unset
        /// when they equal Guid.Empty, and strings count as unset when empty.
        /// </summary>
        public string GetFilter()
        {
            StringBuilder where = new StringBuilder();

            if (_id != Guid.Empty)
            {
                where.Append(string.Format("Id = '{0}' AND ", _id));
            }

            if (_principal_EmpresasId != Guid.Empty)
            {
                where.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
            }

            // Substring match: the parsed value is wrapped in % on both sides.
            if (!string.IsNullOrEmpty(_numero))
            {
                where.Append(string.Format("Numero LIKE '%{0}%' AND ", FilterParser.Parse(_numero)));
            }

            string filtro;
            if (_habilitarPesquisaData)
            {
                if (_dataEntradaDe != string.Empty)
                {
                    DateTime dataRetira = DateTime.MinValue;
                    // When parsing fails, TryParse sets dataRetira to DateTime.MinValue, and the
                    // check below then skips the bound.
                    DateTime.TryParse(_dataEntradaDe, out dataRetira);

                    // The "s" format writes a sortable yyyy-MM-ddTHH:mm:ss text for SQL to
                    // compare.
                    if (dataRetira != DateTime.MinValue)
                    {
                        where.Append(string.Format("DataEntrada >= '{0}' AND ", dataRetira.ToString("s")));
                    }
                }

                if (_dataEntradaAte != string.Empty)
                {
                    DateTime dataRetira = DateTime.MinValue;
                    DateTime.TryParse(_dataEntradaAte, out dataRetira);

                    // The upper bound is moved to the last second of the given day. A day D
                    // therefore becomes D 23:59:59, and rows entered at any time on D are
                    // included.
                    if (dataRetira != DateTime.MinValue)
                    {
                        where.Append(string.Format("DataEntrada <= '{0}' AND ", dataRetira.AddDays(1).AddSeconds(-1).ToString("s")));
                    }
                }
            }

            // No % wildcards here, unlike Numero: Sequencial and NumeroSequencial are compared
            // with LIKE against the value as given.
            if (!string.IsNullOrEmpty(_sequencial))
            {
                where.Append(string.Format("Sequencial LIKE '{0}' AND ", FilterParser.Parse(_sequencial)));
            }

            // Uses equality rather than LIKE. With the default Estado, this condition appears in
            // every filter until Estado is set to empty.
            if (!string.IsNullOrEmpty(_estado))
            {
                where.Append(string.Format("Estado = '{0}' AND ", FilterParser.Parse(_estado)));
            }

            if (!string.IsNullOrEmpty(_letraInicial))
            {
                where.Append(string.Format("LetraInicial LIKE '%{0}%' AND ", FilterParser.Parse(_letraInicial)));
            }

            if (!string.IsNullOrEmpty(_numeroSequencial))
            {
                where.Append(string.Format("NumeroSequencial LIKE '{0}' AND ", FilterParser.Parse(_numeroSequencial)));
            }

            if (_sIVPP_ResponsaveisInspecaoId != Guid.Empty)
            {
                where.Append(string.Format("SIVPP_ResponsaveisInspecaoId = '{0}' AND ", _sIVPP_ResponsaveisInspecaoId));
            }

            if (!string.IsNullOrEmpty(_motivo))
            {
                where.Append(string.Format("Motivo LIKE '%{0}%' AND ", FilterParser.Parse(_motivo)));
            }

            if (!string.IsNullOrEmpty(_inspetor))
            {
                where.Append(string.Format("Inspetor LIKE '%{0}%' AND ", FilterParser.Parse(_inspetor)));
            }

            // Each alternative ends with " OR " and the group closes with ")", which leaves " OR
            // )" for the cleanup below. Numero is tried both as typed and left-padded with zeros
            // to seven characters, so "42" also matches text containing "0000042".
            if (_genericFilter != string.Empty)
            {
                string genericFilter = FilterParser.Parse(_genericFilter);

                where.Append("(");

                where.Append(string.Format("Numero LIKE '%{0}%' OR ", genericFilter));
                where.Append(string.Format("Numero LIKE '%{0}%' OR ", genericFilter.PadLeft(7, '0')));
                where.Append(string.Format("Estado = '{0}' OR ", genericFilter));
                where.Append(string.Format("LetraInicial LIKE '%{0}%' OR ", genericFilter));
                where.Append(string.Format("NumeroSequencial LIKE '{0}' OR ", genericFilter));

                where.Append(string.Format("Motivo LIKE '%{0}%' OR ", genericFilter));
                where.Append(string.Format("Inspetor LIKE '%{0}%' OR ", genericFilter));

                where.Append(")");
            }

            filtro = where.ToString();

            // Drops the last " AND " when no generic group was appended.
            if (filtro != string.Empty && filtro.Substring(filtro.Length - 5, 5) == " AND ") { filtro = filtro.Remove(filtro.Length - 5, 5); }
            // Removes four characters starting five from the end, which deletes " OR " and keeps
            // the closing parenthesis. Any AND conditions before the group keep their connector,
            // e.g. "Estado = 'X' AND (Numero LIKE '%a%' OR ... Inspetor LIKE '%a%')".
            if (filtro != string.Empty && filtro.Substring(filtro.Length - 5, 5) == " OR )") { filtro = filtro.Remove(filtro.Length - 5, 4); }

            // Cached so that Filter returns the same text without rebuilding it.
            _filter = filtro;
            return _filter;
        }
        #endregion
    }
}
