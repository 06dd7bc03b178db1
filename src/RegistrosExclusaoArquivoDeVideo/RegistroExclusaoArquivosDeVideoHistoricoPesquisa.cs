/*
 * Holds search criteria for deletion history records. Callers set any of the properties, then
 * GetFilter turns the non-empty ones into a SQL WHERE style expression joined by AND and stores
 * it, so Filter returns the last expression built. Text fields become LIKE patterns after
 * FilterParser.Parse. The date range is parsed from strings, with the upper bound widened to the
 * end of its day. GenericFilter adds an OR group over path and file name. Nothing is read from the
 * database here.
 */
using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Csla;
using Csla.Validation;

using TalberiaCsla;

namespace SIVPP.Library.RegistrosExclusaoArquivoDeVideo
{
    [Serializable()]
    public class RegistroExclusaoArquivosDeVideoHistoricoPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region Atributos

        /// <summary>
        /// Holds the result of the latest GetFilter call. Changing a property does not rebuild it,
        /// so it stays stale until GetFilter runs again.
        /// </summary>
        private string _filter = String.Empty;
        private Guid _id = Guid.Empty;
        private string _caminhoArquivo = string.Empty;
        private string _nomeArquivo = string.Empty;
        /// <summary>
        /// The date bounds are kept as raw text and only parsed inside GetFilter, so text that does
        /// not parse is silently left out of the filter instead of raising an error here.
        /// </summary>
        private string _dataExclusaoDe = string.Empty;
        private string _dataExclusaoAte = string.Empty;
        private Guid _empresaId = Guid.Empty;

        private string _genericFilter = string.Empty;

        #endregion

        #region Propriedades

        public string Filter
        {
            get
            {
                return _filter;
            }
        }

        [DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        public string CaminhoArquivo
        {
            get
            {
                return _caminhoArquivo;
            }
            set
            {
                // Unlike the stored record, text here is not trimmed, so surrounding spaces become
                // part of the LIKE pattern.
                if (value == null)
                    value = string.Empty;
                if (!_caminhoArquivo.Equals(value))
                {
                    _caminhoArquivo = value;
                    PropertyHasChanged("CaminhoArquivo");
                }
            }
        }

        public string NomeArquivo
        {
            get
            {
                return _nomeArquivo;
            }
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

        public string DataExclusaoDe
        {
            get
            {
                return _dataExclusaoDe;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_dataExclusaoDe.Equals(value))
                {
                    _dataExclusaoDe = value;
                    PropertyHasChanged("DataExclusaoDe");
                }
            }
        }

        public string DataExclusaoAte
        {
            get
            {
                return _dataExclusaoAte;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_dataExclusaoAte.Equals(value))
                {
                    _dataExclusaoAte = value;
                    PropertyHasChanged("DataExclusaoAte");
                }
            }
        }

        public Guid EmpresaId
        {
            get
            {
                return _empresaId;
            }
            set
            {
                if (!_empresaId.Equals(value))
                {
                    _empresaId = value;
                    PropertyHasChanged("EmpresaId");
                }
            }
        }

        public string GenericFilter
        {
            get
            {
                return _genericFilter;
            }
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
        #region Construtor

        private RegistroExclusaoArquivosDeVideoHistoricoPesquisa() { }

        #endregion

        #region Factory Methods

        public static RegistroExclusaoArquivosDeVideoHistoricoPesquisa New()
        {
            return new RegistroExclusaoArquivosDeVideoHistoricoPesquisa();
        }

        #endregion

        #region Metodos
        public string GetFilter()
        {
            CultureInfo ciEN = new CultureInfo("en-US");

            StringBuilder filter = new StringBuilder();


            // Every condition ends with " AND " so that pieces can be appended in any combination.
            // The trailing connector is removed at the end.
            if (_id != Guid.Empty)
            {
                filter.Append(String.Format("Id = '{0}' AND ", _id));
            }

            if (!string.IsNullOrEmpty(_caminhoArquivo))
            {
                filter.Append(String.Format("CaminhoArquivo LIKE '%{0}%' AND ", FilterParser.Parse(_caminhoArquivo)));
            }
            if (!string.IsNullOrEmpty(_nomeArquivo))
            {
                filter.Append(String.Format("NomeArquivo LIKE '%{0}%' AND ", FilterParser.Parse(_nomeArquivo)));
            }
            if (!string.IsNullOrEmpty(_dataExclusaoDe))
            {
                DateTime dataDe = DateTime.MinValue;
                // DateTime.TryParse uses the current culture. A failed parse leaves dataDe at
                // DateTime.MinValue, so the check below skips both unparsable text and a parsed
                // minimum date. The bound is written in the culture-neutral sortable "s" pattern.
                DateTime.TryParse(_dataExclusaoDe, out dataDe);
                if (dataDe != DateTime.MinValue)
                {
                    filter.Append(String.Format("DataExclusao >= '{0}' AND ", dataDe.ToString("s")));
                }
            }
            if (!string.IsNullOrEmpty(_dataExclusaoAte))
            {
                DateTime dataAte = DateTime.MinValue;
                if (DateTime.TryParse(_dataExclusaoAte, out dataAte))
                {
                    // Makes the upper bound cover the whole day: a day parsed as midnight becomes
                    // 23:59:59.999 of that day, which the "s" pattern writes as 23:59:59.
                    dataAte = dataAte.AddDays(1).AddMilliseconds(-1);
                } 
                // A failed parse leaves dataAte at MinValue, so no upper bound is added.
                if (dataAte != DateTime.MinValue)
                {
                    filter.Append(String.Format("DataExclusao <= '{0}' AND ", dataAte.ToString("s")));
                }
            }
            if (_empresaId != Guid.Empty)
            {
                filter.Append(String.Format("EmpresaId = '{0}' AND ", _empresaId));
            }
            if (_genericFilter != String.Empty)
            {
                // The generic text is parsed once and matched against both text columns inside
                // parentheses. Each term ends with " OR ", which is cleaned up below.
                String genericFilter = FilterParser.Parse(_genericFilter);

                filter.Append("(");
                filter.Append(String.Format("CaminhoArquivo LIKE '%{0}%' OR ", genericFilter));
                filter.Append(String.Format("NomeArquivo LIKE '%{0}%' OR ", genericFilter));
                filter.Append(")");
            }

            String temp = filter.ToString();
            if (temp != String.Empty)
            {
                // Strips the " AND " left by the last condition. When the generic group was
                // appended last, the string ends in " OR )" instead, and this check does not
                // match.
                if (temp.Substring(temp.Length - 5, 5) == " AND ")
                    temp = temp.Remove(temp.Length - 5, 5);
            }
            if (temp != String.Empty)
            {
                // Removes the four characters " OR " before the closing parenthesis. For example,
                // "(CaminhoArquivo LIKE '%x%' OR NomeArquivo LIKE '%x%' OR )" becomes
                // "(CaminhoArquivo LIKE '%x%' OR NomeArquivo LIKE '%x%')". Any " AND " before the
                // group stays, joining it to the earlier conditions.
                if (temp.Substring(temp.Length - 5, 5) == " OR )")
                    temp = temp.Remove(temp.Length - 5, 4);
            }
            // With no criteria set, the result and Filter are both an empty string.
            _filter = temp;
            return _filter;
        }
        #endregion
    }
}
