/*
 * Builds a WHERE-clause fragment for searching CIPP control records from criteria a caller sets on
 * this object. Each property setter normalizes and stores one criterion. GetFilter turns the
 * non-empty criteria into conditions joined with AND, optionally followed by a parenthesized OR
 * group for the free-text GenericFilter, and caches the text in Filter. Callers create the object
 * only through New, set criteria, and pass it as an ISearchBase to list classes that call
 * GetFilter and place the result after WHERE. An empty result means no criterion was set.
 */
using System;
using Csla;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using OtimizaCsla;
using System.Globalization;

namespace SIVPP.Library.Controle.ControleCIPP
{
    [Serializable]
    public class ControleCIPPPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region Private Attributes.

        /// <summary>
        /// Holds the last text produced by GetFilter. It stays empty until GetFilter runs and is
        /// not rebuilt when properties change afterwards.
        /// </summary>
        string _filter = string.Empty;
        Guid _id = Guid.Empty;
        Guid _principal_EmpresasId = Guid.Empty;
        string _numero = string.Empty;
        int _numeroSequencial = 0;
        string _dataEntradaDe = string.Empty;
        string _dataEntradaAte = string.Empty;
        /// <summary>
        /// Starts as the status code for Disponivel, so a fresh search already filters by that
        /// status unless Estado is set to empty or null.
        /// </summary>
        string _estado = StatusControleListValue.GetCodigo(StatusControleEnum.Disponivel);
        string _motivo = string.Empty;
        Guid _sIVPP_ResponsaveisInspecaoId = Guid.Empty;
        string _inspetor = string.Empty;
        /// <summary>
        /// Gates both date bounds: while this is false, GetFilter ignores DataEntradaDe and
        /// DataEntradaAte even when they are filled.
        /// </summary>
        bool _habilitarPesquisaData = false;
        string _genericFilter = string.Empty;

        #endregion

        #region Construtores

        /// <summary>
        /// Private so that instances come only from New.
        /// </summary>
        private ControleCIPPPesquisa()
        {
        
        }

        #endregion

        #region Public Methods.

        public static ControleCIPPPesquisa New()
        {
            return new ControleCIPPPesquisa();
        }
        
        /// <summary>
        /// Appends one condition per set criterion, each ending in " AND ", then strips the final "
        /// AND " so the text can follow WHERE directly. A Guid criterion counts as set when it is
        /// not Guid.Empty, NumeroSequencial when it is above zero, and a string when it is
        /// non-empty. For example, Numero "12" and NumeroSequencial 5 with the default Estado give
        /// "Numero = '...' AND NumeroSequencial = 5 AND Estado = '...'". String values pass through
        /// FilterParser.Parse before they are quoted.
        /// </summary>
        public string GetFilter()
        {
            CultureInfo culture = new CultureInfo("en-US");
            
            StringBuilder sb = new StringBuilder();
            
            if (_id != Guid.Empty)
            {
                sb.Append(string.Format("Id = '{0}' AND ", _id));
            }
            
            if (_principal_EmpresasId != Guid.Empty)
            {
                sb.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));
            }
            
            if (!string.IsNullOrEmpty(_numero))
            {
				sb.Append(string.Format("Numero = '{0}' AND ", FilterParser.Parse(_numero)));
            }

            // A value of zero or less means there is no filter on the sequence number.
            if (_numeroSequencial > 0)
            {
                sb.Append(string.Format("NumeroSequencial = {0} AND ", _numeroSequencial));
            }
            
            if (_habilitarPesquisaData)
            {
                if (_dataEntradaDe != string.Empty)
                {
                    DateTime tmpDataInicial = DateTime.MinValue;
                    // TryParse uses the current culture. On failure it leaves MinValue, which the
                    // next check treats as no lower bound.
                    DateTime.TryParse(_dataEntradaDe, out tmpDataInicial);

                    if (tmpDataInicial != DateTime.MinValue)
                    {
                        sb.Append(string.Format("DataEntrada >= '{0}' AND ", tmpDataInicial.ToString("s")));
                    }
                }

                if (_dataEntradaAte != string.Empty)
                {
                    DateTime dataFinal = DateTime.MinValue;
                    DateTime.TryParse(_dataEntradaAte, out dataFinal);

                    if (dataFinal != DateTime.MinValue)
                    {
                        // The upper bound covers the whole day: a date parsed at midnight becomes
                        // 23:59:59 of that same day after adding one day and subtracting one
                        // second. The "s" format writes the sortable yyyy-MM-ddTHH:mm:ss form.
                        sb.Append(string.Format("DataEntrada <= '{0}' AND ", dataFinal.AddDays(1).AddSeconds(-1).ToString("s")));
                    }
                }
            }
            
            if (!string.IsNullOrEmpty(_estado))
            {
				sb.Append(string.Format("Estado = '{0}' AND ", FilterParser.Parse(_estado)));
            }
            
            if (!string.IsNullOrEmpty(_motivo))
            {
				// Motivo and Inspetor match as substrings through LIKE with % on both sides,
				// unlike Numero and Estado, which need exact equality.
				sb.Append(string.Format("Motivo LIKE '%{0}%' AND ", FilterParser.Parse(_motivo)));
            }
            
            if (_sIVPP_ResponsaveisInspecaoId != Guid.Empty)
            {
                sb.Append(string.Format("SIVPP_ResponsaveisInspecaoId = '{0}' AND ", _sIVPP_ResponsaveisInspecaoId));
            }
            
            if (!string.IsNullOrEmpty(_inspetor))
            {
				sb.Append(string.Format("Inspetor LIKE '%{0}%' AND ", FilterParser.Parse(_inspetor)));
            }

			// The free-text term is tried against several columns at once. The group is appended
			// last, so the earlier conditions connect to it through their trailing " AND ".
			if (_genericFilter != string.Empty)
			{
				string genericFilter = FilterParser.Parse(_genericFilter);
				
				sb.Append("(");
				sb.Append(string.Format("Numero LIKE '%{0}%' OR ", genericFilter));
				// Also matches numbers stored with leading zeros: the term "42" becomes "000042",
				// and terms of six or more characters stay unchanged.
				sb.Append(string.Format("Numero LIKE '%{0}%' OR ", genericFilter.PadLeft(6, '0')));
				sb.Append(string.Format("Motivo LIKE '%{0}%' OR ", genericFilter));
				sb.Append(string.Format("Inspetor LIKE '%{0}%' OR ", genericFilter));
				sb.Append(string.Format("NumeroSequencial LIKE '%{0}%'", genericFilter));
				sb.Append(")");
			} // if (_genericFilter != string.Empty)
			
			// Removendo AND ou OR extras.
			string tmpSql = sb.ToString();
			
			// Skipping empty text avoids calling Substring on a string shorter than five
			// characters; every fragment appended above is longer than that.
			if (tmpSql != string.Empty)
			{
				// The trailing " AND " is present only when no generic group was added, because
				// that group ends with ")".
				if (tmpSql.Substring(tmpSql.Length - 5, 5) == " AND ")
				{
					tmpSql = tmpSql.Remove(tmpSql.Length - 5, 5);
				}
				
				if (tmpSql.Substring(tmpSql.Length - 5, 5) == " OR )")
				{
					// Removes four characters starting five from the end, which drops " OR " and
					// keeps the closing parenthesis.
					tmpSql = tmpSql.Remove(tmpSql.Length - 5, 4);
				}
			}
			
			// Salvando as alterações dos filtros.
			_filter = tmpSql;
			            
            return _filter;
        }

        #endregion

        #region Propriedades.

        /// <summary>
        /// Returns the cached result of the last GetFilter call without rebuilding it.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
        }

        /// <summary>
        /// Marks Id as the primary key for data-bound controls.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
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
        
        /// <summary>
        /// Like the other string setters, this turns null into an empty string, so later Equals
        /// calls and GetFilter's emptiness checks do not meet null. It raises PropertyHasChanged
        /// only when the value actually changes.
        /// </summary>
        public string Numero
        {
            get { return _numero; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                
                if (!_numero.Equals(value))
                {
                    _numero = value;
                    PropertyHasChanged("Numero");
                }
            }
        }

        /// <summary>
        /// Setters for value types compare with Equals and notify only on change; they need no null
        /// handling.
        /// </summary>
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
                {
                    value = string.Empty;
                }
                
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
                {
                    value = string.Empty;
                }
                
                if (!_dataEntradaAte.Equals(value))
                {
                    _dataEntradaAte = value;
                    PropertyHasChanged("DataEntradaAte");
                }
            }
        }
        
        /// <summary>
        /// Setting this to null or empty removes the default status condition from the filter.
        /// </summary>
        public string Estado
        {
            get { return _estado; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                
                if (!_estado.Equals(value))
                {
                    _estado = value;
                    PropertyHasChanged("Estado");
                }
            }
        }
        
        public string Motivo
        {
            get { return _motivo; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                
                if (!_motivo.Equals(value))
                {
                    _motivo = value;
                    PropertyHasChanged("Motivo");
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
        
        public string Inspetor
        {
            get { return _inspetor; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                
                if (!_inspetor.Equals(value))
                {
                    _inspetor = value;
                    PropertyHasChanged("Inspetor");
                }
            }
        }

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
        /// Holds the free-text term that GetFilter spreads over Numero, Motivo, Inspetor and
        /// NumeroSequencial.
        /// </summary>
        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        #endregion
    }
}
