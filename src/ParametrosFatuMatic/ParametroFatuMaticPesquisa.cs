/*
 * Builds a WHERE-clause fragment for dbo.SIVPP_Parametros_FatuMatic_View from the criteria a
 * caller sets on its properties. A caller gets an instance from New, assigns any of the setters,
 * then calls GetFilter. GetFilter joins one condition per non-empty criterion with AND and appends
 * an OR group for GenericFilter. The result is also stored in the field behind Filter, so Filter
 * reflects the criteria only as of the last GetFilter call. ParametroFatuMaticViewListInfo reaches
 * this through ISearchBase.GetFilter and puts the text after WHERE.
 */
using System;
using System.Data.SqlClient;

using Csla;
using Csla.Core;
using Csla.Data;

using OtimizaCsla;

using Csla.Validation;

namespace SIVPP.Library.ParametrosFatuMatic
{
    [Serializable()]
    public class ParametroFatuMaticPesquisa : BusinessBase, ISearchBase
    {
        #region _fields

        /// <summary>
        /// Holds the last string produced by GetFilter; it stays empty until GetFilter has run at
        /// least once.
        /// </summary>
        private string _filter = string.Empty;
        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private string _codigoEmpresa = string.Empty;
        private string _icmsSobreIPI = string.Empty;
        private string _exportaParaFinanceiro = string.Empty;
        private string _freteConta = string.Empty;
        private string _tipoDesconto = string.Empty;
        /// <summary>
        /// A free-text term that is tested against all five text-style columns at once, OR-ed
        /// together, instead of against a single column.
        /// </summary>
        private string _genericFilter = string.Empty;

        #endregion
        #region Propriedades informativas 

        /// <summary>
        /// Read-only; returns the stored result of the most recent GetFilter call, not a freshly
        /// built filter.
        /// </summary>
        public string Filter
        {
            get
            { return _filter; }
        } // Filter


        #endregion
        #region Propriedades comportamentais



        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            // Guid.Empty means "no Id condition" and GetFilter skips it. PropertyHasChanged is
            // raised only when the new value differs from the stored one.
            set
            {
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        } // Id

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
        } // Principal_EmpresasId

        public string CodigoEmpresa
        {
            get { return _codigoEmpresa; }
            set
            {
                // Null is stored as empty so that the Equals call below and GetFilter's
                // IsNullOrEmpty check never see null. An empty value means this column is not
                // filtered.
                if (value == null) value = string.Empty;
                if (!_codigoEmpresa.Equals(value))
                {
                    _codigoEmpresa = value;
                    PropertyHasChanged("CodigoEmpresa");
                }
            }
        } // CodigoEmpresa

        public string IcmsSobreIPI
        {
            get { return _icmsSobreIPI; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_icmsSobreIPI.Equals(value))
                {
                    _icmsSobreIPI = value;
                    PropertyHasChanged("IcmsSobreIPI");
                }
            }
        } // IcmsSobreIPI

        public string ExportaParaFinanceiro
        {
            get { return _exportaParaFinanceiro; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_exportaParaFinanceiro.Equals(value))
                {
                    _exportaParaFinanceiro = value;
                    PropertyHasChanged("ExportaParaFinanceiro");
                }
            }
        } // ExportaParaFinanceiro

        public string FreteConta
        {
            get { return _freteConta; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_freteConta.Equals(value))
                {
                    _freteConta = value;
                    PropertyHasChanged("FreteConta");
                }
            }
        } // FreteConta

        public string TipoDesconto
        {
            get { return _tipoDesconto; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_tipoDesconto.Equals(value))
                {
                    _tipoDesconto = value;
                    PropertyHasChanged("TipoDesconto");
                }
            }
        } // TipoDesconto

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
        } // GenericFilter




        #endregion
        #region DataPortal methods

        private ParametroFatuMaticPesquisa()
        { /* require use of factory methods */ }

        #endregion
        #region Factory Methods

        /// <summary>
        /// The constructor is private, so this is the only way to get an instance. All criteria
        /// start empty, so a fresh instance yields an empty filter and an unfiltered query.
        /// </summary>
        public static ParametroFatuMaticPesquisa New()
        {
            return new ParametroFatuMaticPesquisa();
        }

        #endregion

        #region Outros Métodos

        /// <summary>
        /// Each criterion that is set appends "condition AND ", and the trailing separator is
        /// trimmed at the end. With Id set and CodigoEmpresa "12", the result is "Id =
        /// '&lt;guid&gt;' AND CodigoEmpresa LIKE '%x%'", where x is what FilterParser.Parse returns
        /// for "12". With nothing set, the result is empty.
        /// </summary>
        public string GetFilter()
        {
            System.Globalization.CultureInfo enUS = new System.Globalization.CultureInfo("en-US");

            System.Text.StringBuilder sbuilder = new System.Text.StringBuilder();

            if (_id != Guid.Empty)
            {
                sbuilder.Append(string.Format("Id = '{0}' AND ", _id));
            }

            if (_principal_EmpresasId != Guid.Empty)
            {
                sbuilder.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
            }

            if (!string.IsNullOrEmpty(_codigoEmpresa))
            {
                // The % on both sides makes this a contains match. IcmsSobreIPI and
                // ExportaParaFinanceiro below have no %, so their LIKE compares against the whole
                // value.
                sbuilder.Append(string.Format("CodigoEmpresa LIKE '%{0}%' AND ", FilterParser.Parse(_codigoEmpresa)));
            }

            if (!string.IsNullOrEmpty(_icmsSobreIPI))
            {
                sbuilder.Append(string.Format("IcmsSobreIPI LIKE '{0}' AND ", FilterParser.Parse(_icmsSobreIPI)));
            }

            if (!string.IsNullOrEmpty(_exportaParaFinanceiro))
            {
                sbuilder.Append(string.Format("ExportaParaFinanceiro LIKE '{0}' AND ", FilterParser.Parse(_exportaParaFinanceiro)));
            }

            if (!string.IsNullOrEmpty(_freteConta))
            {
                sbuilder.Append(string.Format("FreteConta LIKE '%{0}%' AND ", FilterParser.Parse(_freteConta)));
            }

            if (!string.IsNullOrEmpty(_tipoDesconto))
            {
                sbuilder.Append(string.Format("TipoDesconto LIKE '%{0}%' AND ", FilterParser.Parse(_tipoDesconto)));
            }

            // This compares with string.Empty instead of calling IsNullOrEmpty; the setter already
            // guarantees the field is never null.
            if (_genericFilter != string.Empty)
            {
                string genericFilter = FilterParser.Parse(_genericFilter);

                // Each alternative ends with " OR ", so the group closes as "... OR )" and the
                // trim below removes that last " OR ". Criteria appended earlier stay joined to
                // the group by their own trailing " AND ".
                sbuilder.Append("(");
                sbuilder.Append(string.Format("CodigoEmpresa LIKE '%{0}%' OR ", genericFilter));
                sbuilder.Append(string.Format("IcmsSobreIPI LIKE '{0}' OR ", genericFilter));
                sbuilder.Append(string.Format("ExportaParaFinanceiro LIKE '{0}' OR ", genericFilter));
                sbuilder.Append(string.Format("FreteConta LIKE '%{0}%' OR ", genericFilter));
                sbuilder.Append(string.Format("TipoDesconto LIKE '%{0}%' OR ", genericFilter));

                sbuilder.Append(")");
            }

            string result = sbuilder.ToString();

            // This matches only when GenericFilter is empty, because otherwise the text ends with
            // ")". Removing the last 5 characters turns "Id = 'g' AND " into "Id = 'g'".
            if (result != string.Empty && result.Substring(result.Length - 5, 5) == " AND ")
            {
                result = result.Remove(result.Length - 5, 5);
            }

            // This removes 4 characters starting 5 from the end, which takes out " OR " but keeps
            // ")". So "(A OR B OR )" becomes "(A OR B)".
            if (result != string.Empty && result.Substring(result.Length - 5, 5) == " OR )")
            {
                result = result.Remove(result.Length - 5, 4);
            }

            _filter = result;

            return _filter;
        }

        #endregion
    }
}
