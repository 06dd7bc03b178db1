using System;
using System.Collections.Generic;
using Csla;
using OtimizaCsla;

#if (!SILVERLIGHT)
using System.Data.SqlClient;
using System.Text;
using System.Globalization;

#endif

namespace SIVPP.Library.EvidenciasNaoConformidades
{
    /// <summary>
    /// This is a generated <see cref="NaoConformidadeEvidenciaPesquisa"/> business object.
    /// </summary>
    /// <remarks>
    /// This class has no child classes.<br/>
    /// </remarks>
    [Serializable()]
    public class NaoConformidadeEvidenciaPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region Event Handlers, Helper Methods
        private string _filter = string.Empty;
#pragma warning disable 1591

        public string Filter
        {
            get { return _filter; }
        }
#pragma warning restore 1591
        #endregion

        #region Business Properties

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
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

        private string _norma = string.Empty;
        public string Norma
        {
            get
            {
                return _norma;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_norma.Equals(value))
                {
                    _norma = value;
                    PropertyHasChanged("Norma");
                }
            }
        }

        private string _item = string.Empty;
        public string Item
        {
            get
            {
                return _item;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_item.Equals(value))
                {
                    _item = value;
                    PropertyHasChanged("Item");
                }
            }
        }

        private string _evidencia = string.Empty;
        public string Evidencia
        {
            get
            {
                return _evidencia;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_evidencia.Equals(value))
                {
                    _evidencia = value;
                    PropertyHasChanged("Evidencia");
                }
            }
        }
        private string _genericFilter = string.Empty;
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

        #endregion

        #region Factory Methods

        public static NaoConformidadeEvidenciaPesquisa New()
        {
            return new NaoConformidadeEvidenciaPesquisa();
        }

        #endregion

        #region Constructor

        private NaoConformidadeEvidenciaPesquisa()
        {
            /* require use of factory methods */
        }

        #endregion

        #region Methods
#pragma warning disable 1591
#pragma warning disable 1574

        /// <summary>
        /// Este método indica o Where da procedure responsável pela busca.
        /// </summary>
        public string GetFilter()
        {
            #region Configura

            CultureInfo enUS = new CultureInfo("en-US");
            StringBuilder f = new StringBuilder();

            #endregion
            #region Filtros Específicos

			
			if (_id != Guid.Empty)
            {
                f.Append(string.Format("Id = '{0}' AND ", _id));
            }
			if (!string.IsNullOrEmpty(_norma))
            {
                f.Append(string.Format("Norma LIKE '%{0}%' AND ", FilterParser.Parse(_norma)));
            }
			if (!string.IsNullOrEmpty(_item))
            {
                f.Append(string.Format("Item LIKE '%{0}%' AND ", FilterParser.Parse(_item)));
            }
			if (!string.IsNullOrEmpty(_evidencia))
            {
                f.Append(string.Format("Evidencia LIKE '%{0}%' AND ", FilterParser.Parse(_evidencia)));
            }

            if (_genericFilter != string.Empty)
            {
                // Configura a Filter de filtragem genérica
                string genericFilter = FilterParser.Parse(_genericFilter);
                f.Append("(");

				f.Append(string.Format("Norma LIKE '%{0}%' OR ", genericFilter));
				f.Append(string.Format("Item LIKE '%{0}%' OR ", genericFilter));
				f.Append(string.Format("Evidencia LIKE '%{0}%' OR ", genericFilter));
                f.Append(")");
            }

            #endregion
            #region Finaliza

            string resultado = f.ToString();
            if (resultado != string.Empty && resultado.Substring(resultado.Length - 5, 5) == " AND ")
            {
                resultado = resultado.Remove(resultado.Length - 5, 5);
            }
            if (resultado != string.Empty && resultado.Substring(resultado.Length - 5, 5) == " OR )")
            {
                resultado = resultado.Remove(resultado.Length - 5, 4);
            }
            // Salva o filter utilizado
            _filter = resultado;

            return _filter;
            #endregion
        }

#pragma warning restore 1591
#pragma warning restore 1574
        #endregion
    }
}
