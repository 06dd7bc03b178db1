/*
 * Holds the search criteria for pending-photo send failures and turns them into a SQL WHERE
 * fragment. The setters store null as empty and raise PropertyHasChanged only when the value
 * really changes. GetFilter adds one clause per filled criterion, each ending in " AND ". It then
 * trims the last connector and saves the text in _filter. Filter is empty until GetFilter runs,
 * and then it returns that last result. Instances come only from New, because the constructor is
 * private.
 */
using System;
using Csla;

namespace SIVPP.Library.InspecoesFotosPendentesPorEmpresa
{
    [Serializable]
    public class FotoPendenteEnvioPesquisa : Csla.Core.BusinessBase, OtimizaCsla.ISearchBase
    {
        #region Properties

        private string _filter = string.Empty;
        public string Filter
        {
            get { return _filter; }

        }
        private string _falhaEnvioDataHoraDe = string.Empty;
        public string FalhaEnvioDataHoraDe
        {
            get { return _falhaEnvioDataHoraDe; }
            set
            {
                // Null is stored as empty, so the field is never null and the empty checks in
                // GetFilter treat both the same way.
                if (value == null) value = string.Empty;
                if (!_falhaEnvioDataHoraDe.Equals(value))
                {
                    _falhaEnvioDataHoraDe = value;
                    this.PropertyHasChanged("FalhaEnvioDataHoraDe");
                }
            }
        }

        private string _falhaEnvioDataHoraAte = string.Empty;
        public string FalhaEnvioDataHoraAte
        {
            get { return _falhaEnvioDataHoraAte; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_falhaEnvioDataHoraAte.Equals(value))
                {
                    _falhaEnvioDataHoraAte = value;
                    this.PropertyHasChanged("FalhaEnvioDataHoraAte");
                }
            }
        }
        private string _mensagemEmissaoFotoWS = string.Empty;
        public string MensagemEmissaoFotoWS
        {
            get { return _mensagemEmissaoFotoWS; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_mensagemEmissaoFotoWS.Equals(value))
                {
                    _mensagemEmissaoFotoWS = value;
                    this.PropertyHasChanged("MensagemEmissaoFotoWS");
                }
            }
        }

        private Guid _empresaId = Guid.Empty;
        /// <summary>
        /// Id da empresa ou entidade.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid EmpresaId
        {
            get { return _empresaId; }
            set
            {
                if (!_empresaId.Equals(value))
                {
                    _empresaId = value;
                    this.PropertyHasChanged("EmpresaId");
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
                    this.PropertyHasChanged("GenericFilter");
                }
            }
        }

        #endregion
        #region Constructors

        // recomendado que os construtores sejam privados para forçar o uso
        // dos métodos Factory/Centralização.
        private FotoPendenteEnvioPesquisa() { }
        #endregion
        #region Factory Methods

        /// <summary>
        /// Returns a new instance with every criterion empty, so GetFilter on it yields an empty
        /// string.
        /// </summary>
        public static FotoPendenteEnvioPesquisa New()
        {
            return new FotoPendenteEnvioPesquisa();
        }

        #endregion
        public string GetFilter()
        {
            var culture = new System.Globalization.CultureInfo("en-US");

            System.Text.StringBuilder tmp = new System.Text.StringBuilder();

            if (!string.IsNullOrEmpty(_falhaEnvioDataHoraDe))
            {
                DateTime data = DateTime.MinValue;
                // If parsing fails, data stays at MinValue and the start-date clause is skipped.
                // The text is parsed with the current culture.
                DateTime.TryParse(_falhaEnvioDataHoraDe, out data);
                if (data != DateTime.MinValue)
                {
                    tmp.Append(string.Format("FalhaEnvioDataHora >= '{0}' AND ", data.ToString("s")));
                }
            }

            if (!string.IsNullOrEmpty(_falhaEnvioDataHoraAte))
            {
                DateTime data = DateTime.MinValue;
                if (DateTime.TryParse(_falhaEnvioDataHoraAte, out data))
                    data = data.AddDays(1.0).AddMilliseconds(-1.0);
                if (data != DateTime.MinValue)
                {
                    tmp.Append(string.Format("FalhaEnvioDataHora <= '{0}' AND ", data.ToString("s")));
                }
            }
            if (!string.IsNullOrEmpty(_mensagemEmissaoFotoWS))
            {
                tmp.Append(string.Format("MensagemEmissaoFotoWS LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_mensagemEmissaoFotoWS)));
            }



            // An empty Guid means no company restriction.
            if (_empresaId != Guid.Empty)
            {
                tmp.Append(string.Format("EmpresaId = '{0}' AND ",
                                         _empresaId));
            }

            if (_genericFilter != string.Empty)
            {
                string filter = OtimizaCsla.FilterParser.Parse(_genericFilter);
                // The generic group is appended last and has no trailing AND. Any earlier clause's
                // " AND " therefore joins it, as in "EmpresaId = '…' AND (…)".
                tmp.Append("(");
                tmp.Append(string.Format("MensagemEmissaoFotoWS LIKE '%{0}%' OR ", filter));
                tmp.Append(")");
            }

            string resultado = tmp.ToString();

            // Every non-empty result ends in " AND " or " OR )", so it is at least 5 characters
            // long and Substring cannot go out of range.
            if (resultado != string.Empty && resultado.Substring(resultado.Length - 5, 5) == " AND ")
                resultado = resultado.Remove(resultado.Length - 5, 5);

            // Removes only the 4 characters " OR " and keeps the ")". For example,
            // "(MensagemEmissaoFotoWS LIKE '%a%' OR )" becomes "(MensagemEmissaoFotoWS LIKE
            // '%a%')".
            if (resultado != string.Empty && resultado.Substring(resultado.Length - 5, 5) == " OR )")
                resultado = resultado.Remove(resultado.Length - 5, 4);

            // Cached so that the Filter property returns this same text.
            this._filter = resultado;
            return this._filter;
        }
    }
}
