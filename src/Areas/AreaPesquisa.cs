/*
 * Holds optional search values for areas and turns them into a filter expression string. GetFilter
 * adds one condition for each value that is set, joined by AND, and then an OR group over
 * NomeArea, PastaVideos and Ativo built from GenericFilter. It removes the trailing connector and
 * stores the result in Filter. Setters only turn null into empty, without trimming, and call
 * PropertyHasChanged when the value really changes.
 */
using System;
using System.Text;
using PrincipalLibrary.Historicos;

namespace SIVPP.Library.Areas
{
    [Serializable()]
    public class AreaPesquisa : Csla.Core.BusinessBase, OtimizaCsla.ISearchBase
    {
        #region Propriedades e Atributos
        /// <summary>
        /// Holds the string built by the last GetFilter call; it stays empty until that method
        /// runs.
        /// </summary>
        private string _filter = String.Empty;
        public String Filter
        {
            get { return _filter; }
        }

        private Guid _id = Guid.Empty;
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

        private Guid _principal_EmpresaId = Guid.Empty;
        public Guid Principal_EmpresaId
        {
            get { return _principal_EmpresaId; }
            set
            {
                if (!_principal_EmpresaId.Equals(value))
                {
                    _principal_EmpresaId = value;
                    PropertyHasChanged("Principal_EmpresaId");
                }
            }
        }

        private string _nomeArea = String.Empty;
        public string NomeArea
        {
            get { return _nomeArea; }
            set
            {
                if (value == null) value = String.Empty;
                
                if (!_nomeArea.Equals(value))
                {
                    _nomeArea = value;
                    PropertyHasChanged("NomeArea");
                }
            }
        }

        private string _pastaVideos = String.Empty;
        public string PastaVideos
        {
            get { return _pastaVideos; }
            set
            {
                if (value == null) value = String.Empty;
                
                if (!_pastaVideos.Equals(value))
                {
                    _pastaVideos = value;
                    PropertyHasChanged("PastaVideos");
                }
            }
        }

        /// <summary>
        /// A string rather than a bool, so an empty value can mean "do not filter on Ativo".
        /// </summary>
        private string _ativo = String.Empty;
        public string Ativo
        {
            get { return _ativo; }
            set
            {
                if (value == null) value = String.Empty;
                
                if (!_ativo.Equals(value))
                {
                    _ativo = value;
                    PropertyHasChanged("Ativo");
                }
            }
        }

        private String _genericFilter = String.Empty;
        public String GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if (value == null) value = String.Empty;
                
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        #endregion

        private AreaPesquisa() { }

        /// <summary>
        /// Builds the object directly, with no DataPortal or database call.
        /// </summary>
        public static AreaPesquisa New()
        {
            return new AreaPesquisa();
        }

        /// <summary>
        /// Guid.Empty and empty strings mean "not set" and are skipped. For example, with NomeArea
        /// and Ativo set and parsed to p and q, the builder holds "NomeArea LIKE '%p%' AND Ativo
        /// LIKE 'q' AND ", and the trailing " AND " is then removed.
        /// </summary>
        public string GetFilter()
        {
            StringBuilder sb = new StringBuilder();
            if (_id != System.Guid.Empty)
            {
                sb.Append(string.Format("Id = '{0}' AND ", _id));
            }
            if (_principal_EmpresaId != System.Guid.Empty)
            {
                sb.Append(string.Format("Principal_EmpresaId = '{0}' AND ", _principal_EmpresaId));
            }
            if (!string.IsNullOrEmpty(_nomeArea))
            {
                sb.Append(string.Format("NomeArea LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_nomeArea)));
            }
            if (!string.IsNullOrEmpty(_pastaVideos))
            {
                sb.Append(string.Format("PastaVideos LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_pastaVideos)));
            }
            if (!string.IsNullOrEmpty(_ativo))
            {
                // Unlike the name and folder conditions, no % wildcards are added, so the parsed
                // value must match the whole column as a LIKE pattern.
                sb.Append(string.Format("Ativo LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_ativo)));
            }
            // The group follows any specific conditions, whose trailing " AND " then joins them to
            // it, so the result reads "... AND (A OR B OR C)".
            if (_genericFilter != String.Empty)
            {
                // The parsed form is kept in a local, so the field keeps the text as entered.
                string genericFilter = OtimizaCsla.FilterParser.Parse(_genericFilter);
                sb.Append("(");
                sb.Append(string.Format("NomeArea LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("PastaVideos LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Ativo LIKE '{0}' OR ", genericFilter));
                sb.Append(")");
            }
            string newFilter = sb.ToString();
            // Removes the last five characters " AND " left by the final specific condition when
            // no generic group follows.
            if (newFilter != string.Empty && newFilter.Substring(newFilter.Length - 5, 5) == " AND ")
            {
                newFilter = newFilter.Remove(newFilter.Length - 5, 5);
            }
            // With a generic group the text ends in " OR )"; removing four characters from Length
            // - 5 drops " OR " and keeps ")", so "... Ativo LIKE 'x' OR )" becomes "... Ativo LIKE
            // 'x')".
            if (newFilter != string.Empty && newFilter.Substring(newFilter.Length - 5, 5) == " OR )")
            {
                newFilter = newFilter.Remove(newFilter.Length - 5, 4);
            }
            _filter = newFilter;
            return _filter;
        }

    }
}
