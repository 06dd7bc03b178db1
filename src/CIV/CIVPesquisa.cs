/*
 * Holds the criteria a user fills in to search CIV records and turns them into the text of a SQL
 * WHERE condition. Each criterion is a property whose setter turns null into an empty string and
 * calls CSLA's PropertyHasChanged only when the value really differs. GetFilter reads the backing
 * fields and appends one condition for each field that is not empty, joined with AND. It then adds
 * an OR group for the free-text GenericFilter, trims the trailing connector and caches the result
 * in Filter. A freshly created object, with every Guid at Guid.Empty and every string empty,
 * produces an empty filter.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
using Csla;
using Csla.Validation;
using System.ComponentModel;
using System.Globalization;
using OtimizaCsla;
using Mensagens;
using SIVPP.Library.Controle.ControleCIV;

namespace SIVPP.Library.CIV
{
    /// <summary>
    /// Implements ISearchBase so the list factories in CIVViewListInfo can call GetFilter on it
    /// without knowing the concrete search type.
    /// </summary>
    [Serializable()]
    public class CIVPesquisa : Csla.Core.BusinessBase, ISearchBase
    {

    #region Constructors

        private CIVPesquisa()
        { /* require use of factory method */ }

        /// <summary>
        /// The only way to obtain an instance, because the constructor is private; every field
        /// starts at its "no filter" default.
        /// </summary>
        public static CIVPesquisa New()
        {
            return new CIVPesquisa();
        }

    #endregion
       
    #region Methods

        /// <summary>
        /// Every condition is appended ending in " AND ", so the next one can follow without
        /// tracking position, and the surplus trailer is cut off at the end. Guid criteria use
        /// equality, text criteria use LIKE '%...%' containment, and date criteria become inclusive
        /// ranges. The result is also stored in _filter, which the Filter property returns.
        /// </summary>
        public string GetFilter()
        {
            CultureInfo en_us = new CultureInfo("en-US");
            StringBuilder filter = new StringBuilder();

            // Guid.Empty means "not filtering on this column", so an unset Guid adds nothing to
            // the filter.
            if( _id != Guid.Empty )
            {
                filter.Append(string.Format("Id = '{0}' AND ", _id));
            }
            if( _principal_EmpresasId != Guid.Empty )
            {
                filter.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
            }
            if( _sIVPP_OrdensServicoId != Guid.Empty )
            {
                filter.Append(string.Format("SIVPP_OrdensServicoId = '{0}' AND ", _sIVPP_OrdensServicoId));
            }
            if( _sIVPP_OrdensServicoItensId != Guid.Empty )
            {
                filter.Append(string.Format("SIVPP_OrdensServicoItensId = '{0}' AND ", _sIVPP_OrdensServicoItensId));
            }
            if( _principal_ContatosProprietarioId != Guid.Empty )
            {
                filter.Append(string.Format("Principal_ContatosProprietarioId = '{0}' AND ", _principal_ContatosProprietarioId));
            }

            // The emptiness test uses the raw _numeroCIV, but the searched text is
            // NumeroCIVFormatado, so the prefix and zero-padded number built from it are what LIKE
            // looks for.
            if( !string.IsNullOrEmpty(_numeroCIV) )
            {
                filter.Append(string.Format("NumeroCIV LIKE '%{0}%' AND ", FilterParser.Parse(this.NumeroCIVFormatado)));
            }
            if( !string.IsNullOrEmpty(_frotaNumero) )
            {
                filter.Append(string.Format("FrotaNumero LIKE '%{0}%' AND ", FilterParser.Parse(_frotaNumero)));
            }
            if( !string.IsNullOrEmpty(_dataVencimentoDe) )
            {
                // DateTime.TryParse reads the text with the current culture; on failure it sets
                // the out value to DateTime.MinValue, so the check below silently skips invalid
                // text.
                DateTime data = DateTime.MinValue;
                DateTime.TryParse(_dataVencimentoDe, out data);
                if( data != DateTime.MinValue )
                {
                    // The "s" format writes yyyy-MM-ddTHH:mm:ss, which does not depend on the
                    // culture when it is compared as a date string in SQL Server.
                    filter.Append(string.Format("DataVencimento >= '{0}' AND ", data.ToString("s")));
                }
            }
            if( !string.IsNullOrEmpty(_dataVencimentoAte) )
            {
                DateTime data = DateTime.MinValue;
                // The "Ate" (upper) bound is parsed the same way, but a successful parse is pushed
                // to the end of that day.
                if( DateTime.TryParse(_dataVencimentoAte, out data) )
                {
                    // For example, "2020-03-10" becomes 2020-03-10 23:59:59.999 and is written as
                    // '2020-03-10T23:59:59', so records from any hour of that day pass the <=
                    // test.
                    data = data.AddDays(1).AddMilliseconds(-1);
                }
                // When parsing failed, data is still MinValue and the bound is left out.
                if( data != DateTime.MinValue )
                {
                    filter.Append(string.Format("DataVencimento <= '{0}' AND ", data.ToString("s")));
                }
            }
            if( !string.IsNullOrEmpty(_dataInspecaoDe) )
            {
                DateTime data = DateTime.MinValue;
                // Same lower-bound handling as DataVencimentoDe, applied to DataInspecao.
                DateTime.TryParse(_dataInspecaoDe, out data);
                if( data != DateTime.MinValue )
                {
                    filter.Append(string.Format("DataInspecao >= '{0}' AND ", data.ToString("s")));
                }
            }
            if( !string.IsNullOrEmpty(_dataInspecaoAte) )
            {
                DateTime data = DateTime.MinValue;
                // Same end-of-day upper bound as DataVencimentoAte, applied to DataInspecao.
                if( DateTime.TryParse(_dataInspecaoAte, out data) )
                {
                    data = data.AddDays(1).AddMilliseconds(-1);
                }
                if( data != DateTime.MinValue )
                {
                    filter.Append(string.Format("DataInspecao <= '{0}' AND ", data.ToString("s")));
                }
            }
            if( !string.IsNullOrEmpty(_dataEmissaoDe) )
            {
                DateTime data = DateTime.MinValue;
                // Same lower-bound handling, applied to DataEmissao.
                DateTime.TryParse(_dataEmissaoDe, out data);
                if( data != DateTime.MinValue )
                {
                    filter.Append(string.Format("DataEmissao >= '{0}' AND ", data.ToString("s")));
                }
            }
            if( !string.IsNullOrEmpty(_dataEmissaoAte) )
            {
                DateTime data = DateTime.MinValue;
                // Same end-of-day upper bound, applied to DataEmissao.
                if( DateTime.TryParse(_dataEmissaoAte, out data) )
                {
                    data = data.AddDays(1).AddMilliseconds(-1);
                }
                if( data != DateTime.MinValue )
                {
                    filter.Append(string.Format("DataEmissao <= '{0}' AND ", data.ToString("s")));
                }
            }
            if( !string.IsNullOrEmpty(_documentoReferenciaNome) )
            {
                filter.Append(string.Format("DocumentoReferenciaNome LIKE '%{0}%' AND ", FilterParser.Parse(_documentoReferenciaNome)));
            }
            if( _sIVPP_ResponsaveisInspecaoInsId != Guid.Empty )
            {
                filter.Append(string.Format("SIVPP_ResponsaveisInspecaoInsId = '{0}' AND ", _sIVPP_ResponsaveisInspecaoInsId));
            }
            if( _sIVPP_ResponsaveisInspecaoRTId != Guid.Empty )
            {
                filter.Append(string.Format("SIVPP_ResponsaveisInspecaoRTId = '{0}' AND ", _sIVPP_ResponsaveisInspecaoRTId));
            }
            if( !string.IsNullOrEmpty(_observacao) )
            {
                filter.Append(string.Format("Observacao LIKE '%{0}%' AND ", FilterParser.Parse(_observacao)));
            }

            // The free-text search matches if any of four text columns contains the text. The
            // group is wrapped in parentheses and placed after the AND-joined conditions, so it is
            // ANDed with them as a whole.
            if( _genericFilter != string.Empty )
            {
                string genericFilter = FilterParser.Parse(_genericFilter);

                filter.Append("(");
                filter.Append(string.Format("NumeroCIV LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("FrotaNumero LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("DocumentoReferenciaNome LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Observacao LIKE '%{0}%' OR ", genericFilter));
                // Each OR term ends in " OR ", so the group closes as " OR )"; the second trimming
                // step below removes that dangling OR.
                filter.Append(")");
            }
            
            string filterFormatted = filter.ToString();
            // Runs when the last thing appended was a specific condition and there is no generic
            // group; the final five characters " AND " are removed.
            if( filterFormatted != string.Empty && filterFormatted.Substring(filterFormatted.Length - 5, 5) == " AND " )
            {
                filterFormatted = filterFormatted.Remove(filterFormatted.Length - 5, 5);
            }
            // For example, "(NumeroCIV LIKE '%x%' OR ... Observacao LIKE '%x%' OR )" ends in " OR
            // )". Removing 4 characters starting 5 from the end drops " OR " and keeps ")", which
            // gives "...Observacao LIKE '%x%')".
            if( filterFormatted != string.Empty && filterFormatted.Substring(filterFormatted.Length - 5, 5) == " OR )" )
            {
                filterFormatted = filterFormatted.Remove(filterFormatted.Length - 5, 4);
            }

            // Cached so the Filter property can return the last built text without rebuilding it.
            this._filter = filterFormatted;

            return this._filter;
        }

    #endregion

    #region Fields

        /// <summary>
        /// Holds only what the most recent GetFilter call produced; changing a criterion does not
        /// update it.
        /// </summary>
        private string _filter = string.Empty;

        /// <summary>
        /// Guid criteria use Guid.Empty as "unset", and GetFilter tests for exactly that value.
        /// </summary>
        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;
        private Guid _sIVPP_OrdensServicoItensId = Guid.Empty;
        private Guid _principal_ContatosProprietarioId = Guid.Empty;
        /// <summary>
        /// String criteria start empty, never null, so the setters' Equals calls and GetFilter's
        /// emptiness tests are always safe to run.
        /// </summary>
        private string _numeroCIV = string.Empty;
        private string _frotaNumero = string.Empty;
        
        // Faixa de datas
        private String _dataVencimentoDe = string.Empty;
        /// <summary>
        /// Date ranges are kept as the user's raw text and parsed only inside GetFilter, so text
        /// that cannot be parsed is accepted here and ignored there.
        /// </summary>
        private String _dataVencimentoAte = string.Empty;
        private String _dataInspecaoDe = string.Empty;
        private String _dataInspecaoAte = string.Empty;
        private String _dataEmissaoDe = string.Empty;
        private String _dataEmissaoAte = string.Empty;
        
        private string _documentoReferenciaNome = string.Empty;
        private Guid _sIVPP_ResponsaveisInspecaoInsId = Guid.Empty;
        private Guid _sIVPP_ResponsaveisInspecaoRTId = Guid.Empty;
        private string _observacao = string.Empty;
        /// <summary>
        /// Free text searched across several columns at once, as an OR group built in GetFilter.
        /// </summary>
        private string _genericFilter = string.Empty;

    #endregion
        
    #region Properties

        /// <summary>
        /// Empty until GetFilter has run at least once.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
        }

        /// <summary>
        /// Marks Id as the key field for designer and data-binding tools that read DataObjectField
        /// metadata.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            // Compares before assigning so PropertyHasChanged, which in CSLA marks the object
            // dirty, runs validation rules and raises PropertyChanged, only fires on a real
            // change.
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
            // Same change-only pattern as Id; the other Guid criteria below follow it too.
            set
            {
                if (!_principal_EmpresasId.Equals(value))
                {
                    _principal_EmpresasId = value;
                    PropertyHasChanged("Principal_EmpresasId");
                }
            }
        }

        public Guid SIVPP_OrdensServicoId
        {
            get { return _sIVPP_OrdensServicoId; }
            set
            {
                if (!_sIVPP_OrdensServicoId.Equals(value))
                {
                    _sIVPP_OrdensServicoId = value;
                    PropertyHasChanged("SIVPP_OrdensServicoId");
                }
            }
        }

        public Guid SIVPP_OrdensServicoItensId
        {
            get { return _sIVPP_OrdensServicoItensId; }
            set
            {
                if (!_sIVPP_OrdensServicoItensId.Equals(value))
                {
                    _sIVPP_OrdensServicoItensId = value;
                    PropertyHasChanged("SIVPP_OrdensServicoItensId");
                }
            }
        }

        public Guid Principal_ContatosProprietarioId
        {
            get { return _principal_ContatosProprietarioId; }
            set
            {
                if (!_principal_ContatosProprietarioId.Equals(value))
                {
                    _principal_ContatosProprietarioId = value;
                    PropertyHasChanged("Principal_ContatosProprietarioId");
                }
            }
        }

        public string NumeroCIV
        {
            get { return _numeroCIV; }
            set
            {
                // Turning null into an empty string keeps the field non-null, which the Equals
                // call on the next line and GetFilter both rely on.
                if (value == null) value = string.Empty;
                if (!_numeroCIV.Equals(value))
                {
                    _numeroCIV = value;
                    PropertyHasChanged("NumeroCIV");
                }
            }
        }

        public string FrotaNumero
        {
            get { return _frotaNumero; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_frotaNumero.Equals(value))
                {
                    _frotaNumero = value;
                    PropertyHasChanged("FrotaNumero");
                }
            }
        }

        /// <summary>
        /// Raw text of the lower due-date bound; it is not validated here, and GetFilter decides
        /// whether it parses.
        /// </summary>
        public string DataVencimentoDe
        {
            get { return _dataVencimentoDe; }
            set 
            {
                if( value == null ) value = string.Empty;
                if( !_dataVencimentoDe.Equals( value ) )
                {
                    _dataVencimentoDe = value;
                    PropertyHasChanged("DataVencimentoDe");
                }
            }
        }

        /// <summary>
        /// Raw text of the upper due-date bound; GetFilter extends it to the end of the given day.
        /// </summary>
        public string DataVencimentoAte
        {
            get { return _dataVencimentoAte; }
            set 
            {
                if( value == null ) value = string.Empty;
                if( !_dataVencimentoAte.Equals( value ) )
                {
                    _dataVencimentoAte = value;
                    PropertyHasChanged("DataVencimentoAte");
                }
            }
        }

        /// <summary>
        /// Same raw-text storage as the due-date bounds, for the inspection-date range.
        /// </summary>
        public string DataInspecaoDe
        {
            get { return _dataInspecaoDe; }
            set 
            {
                if (value == null) value = string.Empty;
                if (!_dataInspecaoDe.Equals(value))
                {
                    _dataInspecaoDe = value;
                    PropertyHasChanged("DataInspecaoDe");
                }
            }
        }

        public string DataInspecaoAte
        {
            get { return _dataInspecaoAte; }
            set 
            {
                if( value == null ) value = string.Empty;
                if( !_dataInspecaoAte.Equals( value ) )
                {
                    _dataInspecaoAte = value;
                    PropertyHasChanged("DataInspecaoAte");
                }
            }
        }

        /// <summary>
        /// Same raw-text storage, for the emission-date range.
        /// </summary>
        public string DataEmissaoDe
        {
            get { return _dataEmissaoDe; }
            set
            {
                if( value == null ) value = string.Empty;
                if( !_dataEmissaoDe.Equals( value ) )
                {
                    _dataEmissaoDe = value;
                    PropertyHasChanged("DataEmissaoDe");
                }
            }
        }

        public string DataEmissaoAte
        {
            get { return _dataEmissaoAte; }
            set
            {
                if( value == null ) value = string.Empty;
                if( !_dataEmissaoAte.Equals( value ) )
                {
                    _dataEmissaoAte = value;
                    PropertyHasChanged("DataEmissaoAte");
                }
            }
        }

        /// <summary>
        /// Searched with LIKE containment when it is not empty.
        /// </summary>
        public string DocumentoReferenciaNome
        {
            get { return _documentoReferenciaNome; }
            set 
            {
                if( value == null ) value = string.Empty;
                if( !_documentoReferenciaNome.Equals( value ) )
                {
                    _documentoReferenciaNome = value;
                    PropertyHasChanged("DocumentoReferenciaNome");
                }
            }
        }

        public Guid SIVPP_ResponsaveisInspecaoInsId
        {
            get { return _sIVPP_ResponsaveisInspecaoInsId; }
            set
            {
                if (!_sIVPP_ResponsaveisInspecaoInsId.Equals(value))
                {
                    _sIVPP_ResponsaveisInspecaoInsId = value;
                    PropertyHasChanged("SIVPP_ResponsaveisInspecaoInsId");
                }
            }
        }

        public Guid SIVPP_ResponsaveisInspecaoRTId
        {
            get { return _sIVPP_ResponsaveisInspecaoRTId; }
            set
            {
                if (!_sIVPP_ResponsaveisInspecaoRTId.Equals(value))
                {
                    _sIVPP_ResponsaveisInspecaoRTId = value;
                    PropertyHasChanged("SIVPP_ResponsaveisInspecaoRTId");
                }
            }
        }

        /// <summary>
        /// Searched with LIKE containment, and also one of the columns the generic text is matched
        /// against.
        /// </summary>
        public string Observacao
        {
            get { return _observacao; }
            set 
            {
                if( value == null ) value = string.Empty;
                if( !_observacao.Equals( value ) )
                {
                    _observacao = value;
                    PropertyHasChanged("Observacao");
                }
            }
        }

        /// <summary>
        /// Setting this adds the OR group to GetFilter's output; an empty value adds nothing.
        /// </summary>
        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if( value == null ) value = string.Empty;
                if( !_genericFilter.Equals( value ) )
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        /// <summary>
        /// Rebuilds the CIV number as prefix plus a six-digit, zero-padded numeric part. For
        /// example, if the prefix found were "AB" and the typed value "AB123", the result would be
        /// "AB000123". Numeric parts already six digits or longer are left as they are.
        /// </summary>
        public string NumeroCIVFormatado
        {
            get
            {
                return NumeroCIVPrefixo + NumeroCIVInt.PadLeft(6, '0');
            }
        }

        /// <summary>
        /// The prefix is computed on every read by
        /// ControleCivInclusaoSequencia.EncontrarPrefixoNumeroCiv from the characters of the typed
        /// number.
        /// </summary>
        public string NumeroCIVPrefixo
        {
            get
            {
                return ControleCivInclusaoSequencia.EncontrarPrefixoNumeroCiv(this._numeroCIV.ToCharArray());
            }
        }

        public string NumeroCIVInt
        {
            get
            {
                string prefixo = this.NumeroCIVPrefixo;
                // Removes the first occurrence of the prefix found in the typed number, leaving
                // the remaining characters as the numeric part, for example "AB123" minus "AB"
                // gives "123".
                string numeroInt = this._numeroCIV.Remove(this._numeroCIV.IndexOf(prefixo), prefixo.Length);

                return numeroInt;
            }
        }

    #endregion

    }
}
