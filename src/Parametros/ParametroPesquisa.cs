/*
 * Collects optional search values for the parameters table and turns them into a SQL WHERE
 * condition for the parameter list queries. Callers create an instance through New, set any
 * properties, then call GetFilter. Each property left at Guid.Empty or an empty string adds
 * nothing to the condition. GetFilter joins the specific conditions with AND and appends a
 * parenthesised OR group when GenericFilter is set. It then trims the trailing connector and
 * caches the result in the field read by Filter. String setters turn null into an empty string and
 * report a change only when the stored value really differs.
 */
namespace SIVPP.Library.Parametros
{
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using Csla;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;

    /// <summary>
    /// Class used for set the search parameters criteria.
    /// </summary>
    [Serializable()]
    public class ParametroPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        /// <summary>
        /// Holds the text produced by the most recent GetFilter call; it stays empty until
        /// GetFilter runs and is not rebuilt when properties change afterwards.
        /// </summary>
        private string _filter = string.Empty;

        public string Filter { get { return _filter; } }

        #region Properties
        

        /// <summary>
        /// Marks Id as the key for data-binding designers. Guid.Empty, the default, means GetFilter
        /// writes no Id condition.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            set
            {
                // Comparing first means assigning the same Guid again neither overwrites the field
                // nor calls PropertyHasChanged, so the object is not marked as changed for
                // nothing.
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }
        

        /// <summary>
        /// Guid.Empty leaves the company out of the filter; any other value becomes an exact
        /// equality test in GetFilter.
        /// </summary>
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

        public string ContratoOrdemServico
        {
            get { return _contratoOrdemServico; }
            set
            {
                // Null becomes an empty string so the field is never null, which the Equals call
                // on the field relies on in every later set, and so that clearing the value drops
                // this condition from GetFilter.
                if (value == null) { value = string.Empty; }
                if (!_contratoOrdemServico.Equals(value))
                {
                    _contratoOrdemServico = value;
                    PropertyHasChanged("ContratoOrdemServico");
                }
            }
        }

        /// <summary>
        /// Kept as text, unlike the bool of the same name in ParametroViewChildInfo, because
        /// GetFilter feeds it to a LIKE comparison after FilterParser.Parse.
        /// </summary>
        public string EmitirNotaFiscalLaudos
        {
            get { return _emitirNotaFiscalLaudos; }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_emitirNotaFiscalLaudos.Equals(value))
                {
                    _emitirNotaFiscalLaudos = value;
                    PropertyHasChanged("EmitirNotaFiscalLaudos");
                }
            }
        }

        public string EmitirDeclaracaoRecebimento
        {
            get { return _emitirDeclaracaoRecebimento; }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_emitirDeclaracaoRecebimento.Equals(value))
                {
                    _emitirDeclaracaoRecebimento = value;
                    PropertyHasChanged("EmitirDeclaracaoRecebimento");
                }
            }
        }

        public string ImprimirDuasViasRecibo
        {
            get { return _imprimirDuasViasRecibo; }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_imprimirDuasViasRecibo.Equals(value))
                {
                    _imprimirDuasViasRecibo = value;
                    PropertyHasChanged("ImprimirDuasViasRecibo");
                }
            }
        }

        /// <summary>
        /// Searched as text with LIKE here, while ParametroViewChildInfo exposes the same column as
        /// a byte array.
        /// </summary>
        public string Logomarca
        {
            get { return _logomarca; }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_logomarca.Equals(value))
                {
                    _logomarca = value;
                    PropertyHasChanged("Logomarca");
                }
            }
        }

        public string RevisaoDocumentoContrato
        {
            get { return _revisaoDocumentoContrato; }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_revisaoDocumentoContrato.Equals(value))
                {
                    _revisaoDocumentoContrato = value;
                    PropertyHasChanged("RevisaoDocumentoContrato");
                }
            }
        }
        
        // Filtro genérico para buscas.
        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                // Empty means no generic group; any other text is matched against seven of the
                // text columns at once in GetFilter.
                if (value == null) { value = string.Empty; }
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        /// <summary>
        /// Para informar o prefixo para geração do número da O.S.
        /// </summary>
        public string PrefixoOs
        {
            get { return _prefixoOs; }
            set
            {
                if (value == null) { value = string.Empty; }
                // Trimming before the comparison means ' OS ' and 'OS' count as the same value, so
                // padding alone never raises PropertyHasChanged and never reaches the filter.
                value = value.Trim();
                
                if (!_prefixoOs.Equals(value))
                {
                    _prefixoOs = value;
                    PropertyHasChanged("PrefixoOs");
                }
            }
        }
        
        /// <summary>
        /// NotificarOsAVencer takes part only in its own AND condition; GetFilter leaves it out of
        /// the generic OR group.
        /// </summary>
        public string NotificarOsAVencer
        {
            get { return _notificarOsAVencer; }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_notificarOsAVencer.Equals(value))
                {
                    _notificarOsAVencer = value;
                    PropertyHasChanged("NotificarOsAVencer");
                }
            }
        }
        #endregion

        #region Fields
        
        /// <summary>
        /// These defaults mark every criterion as unset, which is exactly what GetFilter tests for,
        /// so a fresh object yields an empty filter.
        /// </summary>
        private Guid _id = Guid.Empty;
        private Guid _principal_EmpresasId = Guid.Empty;
        private string _contratoOrdemServico = string.Empty;
        private string _emitirNotaFiscalLaudos = string.Empty;
        private string _emitirDeclaracaoRecebimento = string.Empty;
        private string _imprimirDuasViasRecibo = string.Empty;
        private string _logomarca = string.Empty;
        private string _revisaoDocumentoContrato = string.Empty;
        private string _prefixoOs = string.Empty;
        private string _notificarOsAVencer = string.Empty;

        // para uso da página de pesquisa.
        private string _genericFilter = string.Empty;
        // Fim para uso da página de pesquisa.

        #endregion

        #region Construtor

        private ParametroPesquisa()
        { } // Prevent direct creation.

        #endregion
        
        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="ParametroPesquisa"/> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="ParametroPesquisa"/> object.</returns>
        public static ParametroPesquisa New()
        {
            // With the constructor private this is the only way to get an instance, and the result
            // starts with all criteria unset.
            return new ParametroPesquisa();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Return a string with search parameters which is sent to the proc
        /// </summary>
        /// <returns></returns>
        public string GetFilter()
        {
            CultureInfo cultureInfo = new CultureInfo("en-US");
            // This local builder shadows the _filter field; the field is written only at the end,
            // with the finished string.
            StringBuilder _filter = new StringBuilder();

            // Each condition is written with a trailing ' AND ' so conditions can be appended
            // without checking what came before; the last connector is cut off after all appends.
            if (_id != Guid.Empty)
                _filter.Append(string.Format("Id = '{0}' AND ", _id));

            if (_principal_EmpresasId != Guid.Empty)
                _filter.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
            
            // Text criteria go through FilterParser.Parse and are placed between quotes in a LIKE
            // test, giving for example ContratoOrdemServico LIKE '<parsed text>' AND.
            if (!string.IsNullOrEmpty(_contratoOrdemServico))
                _filter.Append(string.Format("ContratoOrdemServico LIKE '{0}' AND ", FilterParser.Parse(_contratoOrdemServico)));

            if (!string.IsNullOrEmpty(_emitirNotaFiscalLaudos))
                _filter.Append(string.Format("EmitirNotaFiscalLaudos LIKE '{0}' AND ", FilterParser.Parse(_emitirNotaFiscalLaudos)));

            if (!string.IsNullOrEmpty(_emitirDeclaracaoRecebimento))
                _filter.Append(string.Format("EmitirDeclaracaoRecebimento LIKE '{0}' AND ", FilterParser.Parse(_emitirDeclaracaoRecebimento)));

            if (!string.IsNullOrEmpty(_imprimirDuasViasRecibo))
                _filter.Append(string.Format("ImprimirDuasViasRecibo LIKE '{0}' AND ", FilterParser.Parse(_imprimirDuasViasRecibo)));

            if (!string.IsNullOrEmpty(_logomarca))
                _filter.Append(string.Format("Logomarca LIKE '{0}' AND ", FilterParser.Parse(_logomarca)));

            if (!string.IsNullOrEmpty(_revisaoDocumentoContrato))
                _filter.Append(string.Format("RevisaoDocumentoContrato LIKE '{0}' AND ", FilterParser.Parse(_revisaoDocumentoContrato)));

            if (!string.IsNullOrEmpty(_prefixoOs))
                _filter.Append(string.Format("PrefixoOs LIKE '{0}' AND ", FilterParser.Parse(_prefixoOs)));

            if (!string.IsNullOrEmpty(_notificarOsAVencer))
                _filter.Append(string.Format("NotificarOsAVencer LIKE '{0}' AND ", FilterParser.Parse(_notificarOsAVencer)));

            /* Filtro genérico para todos os campos da tabela.
             **/
            if (_genericFilter != string.Empty)
            {
                // Parsed once and reused for every column. Each column test ends in ' OR ', so the
                // group ends as PrefixoOs LIKE 'x' OR ) until the trim below.
                string genericFilter = FilterParser.Parse(_genericFilter);
                _filter.Append("(");
                _filter.Append(string.Format("ContratoOrdemServico LIKE '{0}' OR ", genericFilter));
                _filter.Append(string.Format("EmitirNotaFiscalLaudos LIKE '{0}' OR ", genericFilter));
                _filter.Append(string.Format("EmitirDeclaracaoRecebimento LIKE '{0}' OR ", genericFilter));
                _filter.Append(string.Format("ImprimirDuasViasRecibo LIKE '{0}' OR ", genericFilter));
                _filter.Append(string.Format("Logomarca LIKE '{0}' OR ", genericFilter));
                _filter.Append(string.Format("RevisaoDocumentoContrato LIKE '{0}' OR ", genericFilter));
                _filter.Append(string.Format("PrefixoOs LIKE '{0}' OR ", genericFilter));
                _filter.Append(")");
            }
            // Fim da geração do filtro genérico.

            string sqlWhere = _filter.ToString();

            // Both trims are skipped for an empty result, which also keeps Substring from being
            // called on a string shorter than five characters.
            if (sqlWhere != string.Empty)
            { 
                // A trailing ' AND ' exists only when GenericFilter is empty; with the generic
                // group present the text ends in ' OR )' instead, and the AND before the group is
                // kept, as in Id = 'g' AND (A LIKE 'x' OR B LIKE 'x').
                if (sqlWhere.Substring(sqlWhere.Length - 5, 5) == " AND ")
                    sqlWhere = sqlWhere.Remove(sqlWhere.Length - 5, 5);
            
                // Remove with a count of four deletes ' OR ' but keeps the closing parenthesis, so
                // (A LIKE 'x' OR ) becomes (A LIKE 'x').
                if (sqlWhere.Substring(sqlWhere.Length - 5, 5) == " OR )")
                    sqlWhere = sqlWhere.Remove(sqlWhere.Length - 5, 4);
            }

            // Caches the result so the Filter property returns it without rebuilding.
            this._filter = sqlWhere;

            return this._filter;
        }
        #endregion
    }
}
