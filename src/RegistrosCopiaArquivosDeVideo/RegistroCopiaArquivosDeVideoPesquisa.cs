/*
 * Collects the search criteria for video file copy records and converts them into a SQL
 * WHERE-clause fragment. The criteria are Guid identifiers, three pairs of date bounds and several
 * text columns. Each string setter replaces null with empty, and every setter signals CSLA only on
 * a real change. GetFilter reads each field in a fixed order, appends a condition for each one
 * that is set, removes the trailing connector and caches the text for Filter. Instances come only
 * from New, and Filter stays empty until GetFilter has run.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using Csla;
using TalberiaCsla;
using TalberiaCoreSF;
using Talberia;

namespace SIVPP.Library.RegistrosCopiaArquivosDeVideo
{
    [Serializable()]
    public class RegistroCopiaArquivosDeVideoPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region Propriedades

        /// <summary>
        /// Returns whatever the latest GetFilter call produced. Changing a criterion afterwards has
        /// no effect here until GetFilter is called again.
        /// </summary>
        private string _filter = string.Empty;
        public string Filter
        {
            get { return _filter; }
        }
        #region Id
        private System.Guid _id = System.Guid.Empty;
        /// <summary>
        /// Primary-key flag for data binding. GetFilter treats the empty Guid as no Id restriction.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public System.Guid Id
        {
            get { return _id; }
            set
            {
                // Skips both the assignment and the notification when the value is unchanged, so
                // rebinding the same Id does not mark the object as changed.
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }
        #endregion
        #region RegistroDataHoraDe
        /// <summary>
        /// Lower bound for RegistroDataHora, kept as raw text. GetFilter uses it only when
        /// DateTime.TryParse accepts it under the current culture.
        /// </summary>
        private string _registroDataHoraDe = string.Empty;
        public string RegistroDataHoraDe
        {
            get { return _registroDataHoraDe; }
            set
            {
                // Replacing null with empty keeps the field non-null, which GetFilter relies on
                // when it treats empty as "not set".
                if (value == null)
                    value = string.Empty;
                if (!_registroDataHoraDe.Equals(value))
                {
                    _registroDataHoraDe = value;
                    PropertyHasChanged("RegistroDataHoraDe");
                }
            }
        }
        #endregion
        #region RegistroDataHoraAte
        /// <summary>
        /// Upper bound for RegistroDataHora. GetFilter pushes a parsed value forward by one day
        /// minus one millisecond, so the named day is included.
        /// </summary>
        private string _registroDataHoraAte = string.Empty;
        public string RegistroDataHoraAte
        {
            get { return _registroDataHoraAte; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_registroDataHoraAte.Equals(value))
                {
                    _registroDataHoraAte = value;
                    PropertyHasChanged("RegistroDataHoraAte");
                }
            }
        }
        #endregion
        #region UsuarioId
        /// <summary>
        /// User restriction. Guid.Empty leaves all users unfiltered.
        /// </summary>
        private System.Guid _usuarioId = System.Guid.Empty;
        public System.Guid UsuarioId
        {
            get { return _usuarioId; }
            set
            {
                if (!_usuarioId.Equals(value))
                {
                    _usuarioId = value;
                    PropertyHasChanged("UsuarioId");
                }
            }
        }
        #endregion
        #region EmpresaId
        private System.Guid _empresaId = System.Guid.Empty;
        public System.Guid EmpresaId
        {
            get { return _empresaId; }
            set
            {
                if (!_empresaId.Equals(value))
                {
                    _empresaId = value;
                    PropertyHasChanged("EmpresaId");
                }
            }
        }
        #endregion
        #region NomeComputador
        /// <summary>
        /// Matched as a substring with LIKE '%...%' in GetFilter. It is also one of the two columns
        /// GenericFilter searches.
        /// </summary>
        private string _nomeComputador = string.Empty;
        public string NomeComputador
        {
            get { return _nomeComputador; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_nomeComputador.Equals(value))
                {
                    _nomeComputador = value;
                    PropertyHasChanged("NomeComputador");
                }
            }
        }
        #endregion
        #region DataInicialUltimaCopiaDe
        /// <summary>
        /// Opens the DataInicialUltimaCopia and DataFinalUltimaCopia bound pairs. Each pair follows
        /// the same parse-then-bound rules as RegistroDataHora.
        /// </summary>
        private string _dataInicialUltimaCopiaDe = string.Empty;
        public string DataInicialUltimaCopiaDe
        {
            get { return _dataInicialUltimaCopiaDe; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_dataInicialUltimaCopiaDe.Equals(value))
                {
                    _dataInicialUltimaCopiaDe = value;
                    PropertyHasChanged("DataInicialUltimaCopiaDe");
                }
            }
        }
        #endregion
        #region DataInicialUltimaCopiaAte
        private string _dataInicialUltimaCopiaAte = string.Empty;
        public string DataInicialUltimaCopiaAte
        {
            get { return _dataInicialUltimaCopiaAte; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_dataInicialUltimaCopiaAte.Equals(value))
                {
                    _dataInicialUltimaCopiaAte = value;
                    PropertyHasChanged("DataInicialUltimaCopiaAte");
                }
            }
        }
        #endregion
        #region DataFinalUltimaCopiaDe
        private string _dataFinalUltimaCopiaDe = string.Empty;
        public string DataFinalUltimaCopiaDe
        {
            get { return _dataFinalUltimaCopiaDe; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_dataFinalUltimaCopiaDe.Equals(value))
                {
                    _dataFinalUltimaCopiaDe = value;
                    PropertyHasChanged("DataFinalUltimaCopiaDe");
                }
            }
        }
        #endregion
        #region DataFinalUltimaCopiaAte
        private string _dataFinalUltimaCopiaAte = string.Empty;
        public string DataFinalUltimaCopiaAte
        {
            get { return _dataFinalUltimaCopiaAte; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_dataFinalUltimaCopiaAte.Equals(value))
                {
                    _dataFinalUltimaCopiaAte = value;
                    PropertyHasChanged("DataFinalUltimaCopiaAte");
                }
            }
        }
        #endregion
        #region TodosArquivosCopiados
        /// <summary>
        /// Unlike most text criteria, this value goes into LIKE without surrounding % signs. It
        /// therefore has to match the whole column value, not a substring.
        /// </summary>
        private string _todosArquivosCopiados = string.Empty;
        public string TodosArquivosCopiados
        {
            get { return _todosArquivosCopiados; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_todosArquivosCopiados.Equals(value))
                {
                    _todosArquivosCopiados = value;
                    PropertyHasChanged("TodosArquivosCopiados");
                }
            }
        }
        #endregion
        #region CopiarApenasVideosVinculados
        /// <summary>
        /// Also compared with LIKE and no % wrapping, so only the full column value matches, apart
        /// from any wildcard characters that remain in the value.
        /// </summary>
        private string _copiarApenasVideosVinculados = string.Empty;
        public string CopiarApenasVideosVinculados
        {
            get { return _copiarApenasVideosVinculados; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_copiarApenasVideosVinculados.Equals(value))
                {
                    _copiarApenasVideosVinculados = value;
                    PropertyHasChanged("CopiarApenasVideosVinculados");
                }
            }
        }
        #endregion
        #region HoraInicial
        /// <summary>
        /// Compared as text with LIKE '%...%', not as a time, so "10" matches any stored value that
        /// contains those two characters.
        /// </summary>
        private string _horaInicial = string.Empty;
        public string HoraInicial
        {
            get { return _horaInicial; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_horaInicial.Equals(value))
                {
                    _horaInicial = value;
                    PropertyHasChanged("HoraInicial");
                }
            }
        }
        #endregion
        #region HoraFinal
        private string _horaFinal = string.Empty;
        public string HoraFinal
        {
            get { return _horaFinal; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_horaFinal.Equals(value))
                {
                    _horaFinal = value;
                    PropertyHasChanged("HoraFinal");
                }
            }
        }
        #endregion
        #region TempoGasto
        /// <summary>
        /// Another plain substring criterion; the value is not parsed as a number or a time.
        /// </summary>
        private string _tempoGasto = string.Empty;
        public string TempoGasto
        {
            get { return _tempoGasto; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_tempoGasto.Equals(value))
                {
                    _tempoGasto = value;
                    PropertyHasChanged("TempoGasto");
                }
            }
        }
        #endregion
        #region UsuarioNome
        /// <summary>
        /// Substring criterion on UsuarioNome, a column that GenericFilter searches as well.
        /// </summary>
        private string _usuarioNome = string.Empty;
        public string UsuarioNome
        {
            get { return _usuarioNome; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_usuarioNome.Equals(value))
                {
                    _usuarioNome = value;
                    PropertyHasChanged("UsuarioNome");
                }
            }
        }
        #endregion
        #region GenericFilter
        /// <summary>
        /// Free-text term searched across NomeComputador and UsuarioNome at once. Any other
        /// criteria that are set still apply with AND.
        /// </summary>
        private string _genericFilter = string.Empty;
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

        #region Construtores

        private RegistroCopiaArquivosDeVideoPesquisa() { /* Require use of factory methods */ }

        #endregion

        #region Métodos Estáticos

        /// <summary>
        /// The only way to get an instance, since the constructor is private. The new object starts
        /// with every criterion empty.
        /// </summary>
        public static RegistroCopiaArquivosDeVideoPesquisa New()
        {
            RegistroCopiaArquivosDeVideoPesquisa _registro = new RegistroCopiaArquivosDeVideoPesquisa();
            return _registro;
        }

        #endregion

        #region Métodos Instanciados

        /// <summary>
        /// Produces a WHERE body without the WHERE keyword. Guid fields use equality, date bounds
        /// use &gt;= and &lt;= on "s"-formatted values, and text fields use LIKE after
        /// FilterParser.Parse. Every condition ends in " AND " until the final trim. For example,
        /// UsuarioId set and HoraInicial "08" give UsuarioId = '&lt;guid&gt;' AND HoraInicial LIKE
        /// '%08%'.
        /// </summary>
        public string GetFilter()
        {
            System.Globalization.CultureInfo us = new System.Globalization.CultureInfo("en-US");
            StringBuilder _filter = new StringBuilder();
            #region Id

            if (_id != System.Guid.Empty)
            {
                _filter.Append(string.Format("Id = '{0}' AND ", _id));
            }
            #endregion
            #region RegistroDataHoraDe

            if (!string.IsNullOrEmpty(_registroDataHoraDe))
            {
                DateTime _registroDataHoraDeDateTime = DateTime.MinValue;
                // The return value is ignored. A failed parse leaves MinValue, and the next test
                // treats MinValue as "no bound".
                DateTime.TryParse(_registroDataHoraDe, out _registroDataHoraDeDateTime);
                if (_registroDataHoraDeDateTime != DateTime.MinValue)
                {
                    _filter.Append(string.Format("RegistroDataHora >= '{0}' AND ", _registroDataHoraDeDateTime.ToString("s")));
                }
            }
            #endregion
            #region RegistroDataHoraAte

            if (!string.IsNullOrEmpty(_registroDataHoraAte))
            {
                DateTime _registroDataHoraAteDateTime = DateTime.MinValue;
                if (DateTime.TryParse(_registroDataHoraAte, out _registroDataHoraAteDateTime))
                {
                    // Makes the bound cover the whole day. A midnight value becomes 23:59:59.999
                    // and is written as 23:59:59, because the "s" format has no fractional
                    // seconds.
                    _registroDataHoraAteDateTime = _registroDataHoraAteDateTime.AddDays(1).AddMilliseconds(-1); ;
                }
                // MinValue can reach this test only when the parse failed, so unreadable text adds
                // no condition.
                if (_registroDataHoraAteDateTime != DateTime.MinValue)
                {
                    _filter.Append(string.Format("RegistroDataHora <= '{0}' AND ", _registroDataHoraAteDateTime.ToString("s")));
                }
            }
            #endregion
            #region UsuarioId

            if (_usuarioId != System.Guid.Empty)
            {
                _filter.Append(string.Format("UsuarioId = '{0}' AND ", _usuarioId));
            }
            #endregion
            #region EmpresaId

            if (_empresaId != System.Guid.Empty)
            {
                _filter.Append(string.Format("EmpresaId = '{0}' AND ", _empresaId));
            }
            #endregion
            #region NomeComputador

            if (!string.IsNullOrEmpty(_nomeComputador))
            {
                _filter.Append(string.Format("NomeComputador LIKE '%{0}%' AND ", FilterParser.Parse(_nomeComputador)));
            }
            #endregion
            #region DataInicialUltimaCopiaDe

            if (!string.IsNullOrEmpty(_dataInicialUltimaCopiaDe))
            {
                DateTime _dataInicialUltimaCopiaDeDateTime = DateTime.MinValue;
                // Same lower-bound rule as RegistroDataHoraDe, applied to DataInicialUltimaCopia.
                DateTime.TryParse(_dataInicialUltimaCopiaDe, out _dataInicialUltimaCopiaDeDateTime);
                if (_dataInicialUltimaCopiaDeDateTime != DateTime.MinValue)
                {
                    _filter.Append(string.Format("DataInicialUltimaCopia >= '{0}' AND ", _dataInicialUltimaCopiaDeDateTime.ToString("s")));
                }
            }
            #endregion
            #region DataInicialUltimaCopiaAte

            if (!string.IsNullOrEmpty(_dataInicialUltimaCopiaAte))
            {
                DateTime _dataInicialUltimaCopiaAteDateTime = DateTime.MinValue;
                if (DateTime.TryParse(_dataInicialUltimaCopiaAte, out _dataInicialUltimaCopiaAteDateTime))
                {
                    // Same end-of-day extension. A value typed with a time of 18:30 ends at
                    // 18:29:59 on the next day.
                    _dataInicialUltimaCopiaAteDateTime = _dataInicialUltimaCopiaAteDateTime.AddDays(1).AddMilliseconds(-1); ;
                }
                if (_dataInicialUltimaCopiaAteDateTime != DateTime.MinValue)
                {
                    _filter.Append(string.Format("DataInicialUltimaCopia <= '{0}' AND ", _dataInicialUltimaCopiaAteDateTime.ToString("s")));
                }
            }
            #endregion
            #region DataFinalUltimaCopiaDe

            if (!string.IsNullOrEmpty(_dataFinalUltimaCopiaDe))
            {
                DateTime _dataFinalUltimaCopiaDeDateTime = DateTime.MinValue;
                DateTime.TryParse(_dataFinalUltimaCopiaDe, out _dataFinalUltimaCopiaDeDateTime);
                if (_dataFinalUltimaCopiaDeDateTime != DateTime.MinValue)
                {
                    _filter.Append(string.Format("DataFinalUltimaCopia >= '{0}' AND ", _dataFinalUltimaCopiaDeDateTime.ToString("s")));
                }
            }
            #endregion
            #region DataFinalUltimaCopiaAte

            if (!string.IsNullOrEmpty(_dataFinalUltimaCopiaAte))
            {
                DateTime _dataFinalUltimaCopiaAteDateTime = DateTime.MinValue;
                if (DateTime.TryParse(_dataFinalUltimaCopiaAte, out _dataFinalUltimaCopiaAteDateTime))
                {
                    // Applied to DataFinalUltimaCopia. The two copy-date ranges can be narrowed
                    // independently and combine with AND.
                    _dataFinalUltimaCopiaAteDateTime = _dataFinalUltimaCopiaAteDateTime.AddDays(1).AddMilliseconds(-1); ;
                }
                if (_dataFinalUltimaCopiaAteDateTime != DateTime.MinValue)
                {
                    _filter.Append(string.Format("DataFinalUltimaCopia <= '{0}' AND ", _dataFinalUltimaCopiaAteDateTime.ToString("s")));
                }
            }
            #endregion
            #region TodosArquivosCopiados

            if (!string.IsNullOrEmpty(_todosArquivosCopiados))
            {
                // No % wrapping here. An input such as "1" matches only rows whose column is
                // exactly that text, unlike the substring searches further down.
                _filter.Append(string.Format("TodosArquivosCopiados LIKE '{0}' AND ", FilterParser.Parse(_todosArquivosCopiados)));
            }
            #endregion
            #region CopiarApenasVideosVinculados

            if (!string.IsNullOrEmpty(_copiarApenasVideosVinculados))
            {
                _filter.Append(string.Format("CopiarApenasVideosVinculados LIKE '{0}' AND ", FilterParser.Parse(_copiarApenasVideosVinculados)));
            }
            #endregion
            #region HoraInicial

            if (!string.IsNullOrEmpty(_horaInicial))
            {
                _filter.Append(string.Format("HoraInicial LIKE '%{0}%' AND ", FilterParser.Parse(_horaInicial)));
            }
            #endregion
            #region HoraFinal

            if (!string.IsNullOrEmpty(_horaFinal))
            {
                _filter.Append(string.Format("HoraFinal LIKE '%{0}%' AND ", FilterParser.Parse(_horaFinal)));
            }
            #endregion
            #region TempoGasto

            if (!string.IsNullOrEmpty(_tempoGasto))
            {
                _filter.Append(string.Format("TempoGasto LIKE '%{0}%' AND ", FilterParser.Parse(_tempoGasto)));
            }
            #endregion
            #region UsuarioNome

            if (!string.IsNullOrEmpty(_usuarioNome))
            {
                _filter.Append(string.Format("UsuarioNome LIKE '%{0}%' AND ", FilterParser.Parse(_usuarioNome)));
            }
            #endregion
            #region GenericFilter

            // Uses != instead of IsNullOrEmpty. The setter already keeps the field non-null, so
            // the two tests agree.
            if (_genericFilter != string.Empty)
            {
                // The parentheses keep the OR group together as one condition next to the ANDed
                // criteria before it.
                _filter.Append(string.Format("("));
                string genericFilter = FilterParser.Parse(_genericFilter);
                {
                    _filter.Append(string.Format("NomeComputador LIKE '%{0}%' OR ", genericFilter));
                    _filter.Append(string.Format("UsuarioNome LIKE '%{0}%' OR ", genericFilter));
                }
                _filter.Append(string.Format(")"));
            }
            #endregion
            string sReturn = _filter.ToString();
            if (sReturn != string.Empty)
            {
                // A non-empty result ends with only one kind of connector. It is either the " AND
                // " of the last ANDed criterion or, when GenericFilter was set, the " OR )"
                // handled next.
                if (sReturn.Substring(sReturn.Length - 5, 5) == " AND ")
                {
                    sReturn = sReturn.Remove(sReturn.Length - 5, 5);
                }
                if (sReturn.Substring(sReturn.Length - 5, 5) == " OR )")
                {
                    // Removes " OR " (four characters starting five from the end) and keeps the
                    // closing parenthesis. So "(NomeComputador LIKE '%x%' OR UsuarioNome LIKE
                    // '%x%' OR )" ends as "... LIKE '%x%')".
                    sReturn = sReturn.Remove(sReturn.Length - 5, 4);
                }
            }

            // Stores the text so Filter can return it later without rebuilding it.
            this._filter = sReturn;
            return this._filter;
        }

        #endregion
    }
}
