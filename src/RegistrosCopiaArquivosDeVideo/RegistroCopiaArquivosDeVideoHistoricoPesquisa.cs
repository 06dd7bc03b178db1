/*
 * Holds the search criteria for the video file copy history screen and turns them into a SQL
 * WHERE-clause fragment. Each string setter replaces null with an empty string, and every setter
 * reports a change through CSLA only when the value actually differs. GetFilter walks the fields
 * in a fixed order and appends one condition for each field that is set. It then trims the
 * trailing connector and stores the text in the field that Filter reads. Instances come only from
 * New, and Filter returns an empty string until GetFilter has run.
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
    public class RegistroCopiaArquivosDeVideoHistoricoPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region Propriedades

        /// <summary>
        /// Holds the text built by the last GetFilter call. It stays empty until that method runs,
        /// and changing a property later does not refresh it.
        /// </summary>
        private string _filter = string.Empty;
        public string Filter
        {
            get { return _filter; }
        }
        #region Id
        private System.Guid _id = System.Guid.Empty;
        /// <summary>
        /// Marks Id as the primary key, not an identity column, for data-bound designers.
        /// Guid.Empty means GetFilter adds no Id condition.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public System.Guid Id
        {
            get { return _id; }
            set
            {
                // Comparing first means that assigning the same value again neither marks the
                // object changed nor raises a notification.
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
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
        #region CaminhoArquivo
        private string _caminhoArquivo = string.Empty;
        public string CaminhoArquivo
        {
            get { return _caminhoArquivo; }
            set
            {
                // Null becomes the empty string, so the stored value is never null and empty
                // always means "not set" in GetFilter.
                if (value == null)
                    value = string.Empty;
                if (!_caminhoArquivo.Equals(value))
                {
                    _caminhoArquivo = value;
                    PropertyHasChanged("CaminhoArquivo");
                }
            }
        }
        #endregion
        #region NomeArquivo
        private string _nomeArquivo = string.Empty;
        public string NomeArquivo
        {
            get { return _nomeArquivo; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_nomeArquivo.Equals(value))
                {
                    _nomeArquivo = value;
                    PropertyHasChanged("NomeArquivo");
                }
            }
        }
        #endregion
        #region DataCopiaDe
        /// <summary>
        /// Kept as text rather than DateTime, so whatever was typed is stored as is. GetFilter
        /// parses it and ignores it when it cannot be read as a date.
        /// </summary>
        private string _dataCopiaDe = string.Empty;
        public string DataCopiaDe
        {
            get { return _dataCopiaDe; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_dataCopiaDe.Equals(value))
                {
                    _dataCopiaDe = value;
                    PropertyHasChanged("DataCopiaDe");
                }
            }
        }
        #endregion
        #region DataCopiaAte
        private string _dataCopiaAte = string.Empty;
        public string DataCopiaAte
        {
            get { return _dataCopiaAte; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_dataCopiaAte.Equals(value))
                {
                    _dataCopiaAte = value;
                    PropertyHasChanged("DataCopiaAte");
                }
            }
        }
        #endregion
        #region GenericFilter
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

        private RegistroCopiaArquivosDeVideoHistoricoPesquisa() { /* Require use of factory methods */ }

        #endregion

        #region Métodos Estáticos

        public static RegistroCopiaArquivosDeVideoHistoricoPesquisa New()
        {
            RegistroCopiaArquivosDeVideoHistoricoPesquisa _registro = new RegistroCopiaArquivosDeVideoHistoricoPesquisa();
            return _registro;
        }

        #endregion

        #region Métodos Instanciados

        /// <summary>
        /// Builds the WHERE body without the WHERE keyword. Each set criterion is followed by " AND
        /// ". Guids use equality, text fields use LIKE '%...%' with the value first run through
        /// FilterParser.Parse, and date bounds are written in the sortable "s" format. For example,
        /// EmpresaId set and NomeArquivo "cam" give EmpresaId = '&lt;guid&gt;' AND NomeArquivo LIKE
        /// '%cam%'.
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
            #region EmpresaId

            if (_empresaId != System.Guid.Empty)
            {
                _filter.Append(string.Format("EmpresaId = '{0}' AND ", _empresaId));
            }
            #endregion
            #region CaminhoArquivo

            if (!string.IsNullOrEmpty(_caminhoArquivo))
            {
                _filter.Append(string.Format("CaminhoArquivo LIKE '%{0}%' AND ", FilterParser.Parse(_caminhoArquivo)));
            }
            #endregion
            #region NomeArquivo

            if (!string.IsNullOrEmpty(_nomeArquivo))
            {
                _filter.Append(string.Format("NomeArquivo LIKE '%{0}%' AND ", FilterParser.Parse(_nomeArquivo)));
            }
            #endregion
            #region DataCopiaDe

            if (!string.IsNullOrEmpty(_dataCopiaDe))
            {
                DateTime _dataCopiaDeDateTime = DateTime.MinValue;
                // The TryParse result is not checked. A failed parse leaves MinValue in the
                // variable, so the test below drops non-date text instead of throwing.
                DateTime.TryParse(_dataCopiaDe, out _dataCopiaDeDateTime);
                if (_dataCopiaDeDateTime != DateTime.MinValue)
                {
                    _filter.Append(string.Format("DataCopia >= '{0}' AND ", _dataCopiaDeDateTime.ToString("s")));
                }
            }
            #endregion
            #region DataCopiaAte

            if (!string.IsNullOrEmpty(_dataCopiaAte))
            {
                DateTime _dataCopiaAteDateTime = DateTime.MinValue;
                if (DateTime.TryParse(_dataCopiaAte, out _dataCopiaAteDateTime))
                {
                    // Moves the upper bound to the last millisecond of the given day so the whole
                    // day is included. A value parsed as midnight becomes 23:59:59.999, which the
                    // "s" format writes as 23:59:59. A value typed with a time of 10:00 ends at
                    // 09:59:59 on the following day.
                    _dataCopiaAteDateTime = _dataCopiaAteDateTime.AddDays(1).AddMilliseconds(-1); ;
                }
                if (_dataCopiaAteDateTime != DateTime.MinValue)
                {
                    _filter.Append(string.Format("DataCopia <= '{0}' AND ", _dataCopiaAteDateTime.ToString("s")));
                }
            }
            #endregion
            #region GenericFilter

            // The free-text term is matched against both text columns with OR inside parentheses,
            // placed after any AND conditions already built.
            if (_genericFilter != string.Empty)
            {
                _filter.Append(string.Format("("));
                string genericFilter = FilterParser.Parse(_genericFilter);
                {
                    _filter.Append(string.Format("CaminhoArquivo LIKE '%{0}%' OR ", genericFilter));
                    _filter.Append(string.Format("NomeArquivo LIKE '%{0}%' OR ", genericFilter));
                }
                _filter.Append(string.Format(")"));
            }
            #endregion
            string sReturn = _filter.ToString();
            if (sReturn != string.Empty)
            {
                // Drops the " AND " left by the last ANDed condition. Every appended fragment is
                // longer than five characters, so these Substring calls stay in range once the
                // string is non-empty.
                if (sReturn.Substring(sReturn.Length - 5, 5) == " AND ")
                {
                    sReturn = sReturn.Remove(sReturn.Length - 5, 5);
                }
                // When the generic filter came last, the string ends with " OR )". Removing four
                // characters starting five from the end deletes " OR " and keeps the parenthesis,
                // so "(A OR B OR )" becomes "(A OR B)".
                if (sReturn.Substring(sReturn.Length - 5, 5) == " OR )")
                {
                    sReturn = sReturn.Remove(sReturn.Length - 5, 4);
                }
            }

            this._filter = sReturn;
            return this._filter;
        }

        #endregion
    }
}
