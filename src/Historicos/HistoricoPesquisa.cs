/*
 * Collects optional search criteria for history records and turns them into the text of a SQL
 * WHERE condition. New creates the object with a group id, and the caller fills its properties.
 * GetFilter then appends one condition for each non-empty criterion, removes the final connector,
 * and stores the result in _filter, which Filter returns afterwards. It implements ISearchBase,
 * whose GetFilter the list classes call before building their SELECT. Setters report changes
 * through PropertyHasChanged, but no rules are registered here.
 */
using System;
using System.Collections.Generic;
using System.Text;
using OtimizaCsla;
using Csla;

namespace SIVPP.Library.Historicos
{
    [Serializable]
    public class HistoricoPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region Atributos

        /// <summary>
        /// Last text produced by GetFilter. It stays empty until GetFilter runs and is not
        /// refreshed when properties change afterwards.
        /// </summary>
        private string _filter = string.Empty;
        private Guid _id = Guid.Empty;
        private Guid _principal_GruposGerenciais_Id = Guid.Empty;
        private string[] _objetoArray;
        private Guid _identificador = Guid.Empty;
        /// <summary>
        /// Both date bounds are kept as raw text and parsed only in GetFilter, so an unparsable
        /// value just leaves that bound out of the filter.
        /// </summary>
        private string _registroDataHoraDe = string.Empty;
        private string _registroDataHoraAte = string.Empty;
        private string _operacao = string.Empty;
        private string _usuario = string.Empty;
        private string _propriedadeNome = string.Empty;
        private string _campoNome = string.Empty;
        private string _valorAnterior = string.Empty;
        private string _valorAtual = string.Empty;
        private string _genericFilter = string.Empty;
        private List<Guid> _listaIdentificadorExtra;

        #endregion

        #region Propriedades

        public string Filter
        {
            get { return _filter; }
        }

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

        public Guid Principal_GruposGerenciais_Id
        {
            get { return _principal_GruposGerenciais_Id; }
            set
            {
                if (!_principal_GruposGerenciais_Id.Equals(value))
                {
                    _principal_GruposGerenciais_Id = value;
                    PropertyHasChanged("Principal_GruposGerenciais_Id");
                }
            }
        }

        /// <summary>
        /// Set without change notification. A null or empty array adds no Objeto condition.
        /// </summary>
        public string[] ObjetoArray
        {
            get { return _objetoArray; }
            set { _objetoArray = value; }
        }

        public Guid Identificador
        {
            get { return _identificador; }
            set
            {
                if (!_identificador.Equals(value))
                {
                    _identificador = value;
                    PropertyHasChanged("Identificador");
                }
            }
        }

        public string RegistroDataHoraDe
        {
            get { return _registroDataHoraDe; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_registroDataHoraDe.Equals(value))
                {
                    _registroDataHoraDe = value;
                    PropertyHasChanged("RegistroDataHoraDe");
                }
            }
        }

        public string RegistroDataHoraAte
        {
            get { return _registroDataHoraAte; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_registroDataHoraAte.Equals(value))
                {
                    _registroDataHoraAte = value;
                    PropertyHasChanged("RegistroDataHoraAte");
                }
            }
        }

        public string Operacao
        {
            get { return _operacao; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_operacao.Equals(value))
                {
                    _operacao = value;
                    PropertyHasChanged("Operacao");
                }
            }
        }

        public string Usuario
        {
            get { return _usuario; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_usuario.Equals(value))
                {
                    _usuario = value;
                    PropertyHasChanged("Usuario");
                }
            }
        }

        public string PropriedadeNome
        {
            get { return _propriedadeNome; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_propriedadeNome.Equals(value))
                {
                    _propriedadeNome = value;
                    PropertyHasChanged("PropriedadeNome");
                }
            }
        }

        public string CampoNome
        {
            get { return _campoNome; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_campoNome.Equals(value))
                {
                    _campoNome = value;
                    PropertyHasChanged("CampoNome");
                }
            }
        }

        public string ValorAnterior
        {
            get { return _valorAnterior; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_valorAnterior.Equals(value))
                {
                    _valorAnterior = value;
                    PropertyHasChanged("ValorAnterior");
                }
            }
        }

        public string ValorAtual
        {
            get { return _valorAtual; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_valorAtual.Equals(value))
                {
                    _valorAtual = value;
                    PropertyHasChanged("ValorAtual");
                }
            }
        }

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

        /// <summary>
        /// Extra identifiers that are OR-ed together with Identificador in one group. It is set
        /// without change notification, and null or empty adds nothing.
        /// </summary>
        public List<Guid> ListaIdentificadorExtra
        {
            get { return _listaIdentificadorExtra; }
            set { _listaIdentificadorExtra = value; }
        }

        #endregion

        #region Construtores

        /// <summary>
        /// HistoricoSearch
        /// </summary>
        private HistoricoPesquisa(Guid gruposGerenciaisId)
        {
            // On a fresh object the group id is the only active criterion. For a group id g,
            // GetFilter returns just Principal_GruposGerenciais_Id = 'g'.
            _principal_GruposGerenciais_Id = gruposGerenciaisId;
        }

        /// <summary>
        /// Factory Method
        /// </summary>
        public static HistoricoPesquisa New(Guid gruposGerenciaisId)
        {
            return new HistoricoPesquisa(gruposGerenciaisId);
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Retorna um sql filter
        /// </summary>
        public string GetFilter()
        {
            StringBuilder sb = new StringBuilder();

            // Each clause ends in " AND ", so clauses can be combined in any mix. Only the final
            // connector is trimmed after all the checks.
            if (_id != Guid.Empty)
            {
                sb.Append(string.Format("Id = '{0}' AND ", _id));
            }

            if (_principal_GruposGerenciais_Id != Guid.Empty)
            {
                sb.Append(string.Format("Principal_GruposGerenciais_Id = '{0}' AND ", _principal_GruposGerenciais_Id));
            }

            if (_objetoArray != null && _objetoArray.Length > 0)
            {
                string strValues = string.Empty;
                // Each entry is run through FilterParser.Parse and quoted. If Parse returns p1 and
                // p2, this builds 'p1','p2', and dropping the trailing comma gives Objeto IN
                // ('p1','p2') AND .
                foreach (string s in _objetoArray)
                {
                    strValues += string.Format("'{0}',", OtimizaCsla.FilterParser.Parse(s));
                }
                strValues = strValues.Remove(strValues.Length - 1, 1);
                sb.Append(string.Format("Objeto IN ({0}) AND ", strValues));
            }

            if (_listaIdentificadorExtra != null && _listaIdentificadorExtra.Count > 0)
            {
                // Extras and Identificador share one parenthesised OR group. With extras A and B
                // and Identificador C the result is (Identificador = 'A' OR Identificador = 'B' OR
                // Identificador = 'C') AND .
                sb.Append("(");
                foreach (Guid g in _listaIdentificadorExtra)
                {
                    sb.Append(string.Format("Identificador = '{0}' OR ", g));
                }
                if (_identificador != Guid.Empty)
                {
                    sb.Append(string.Format("Identificador = '{0}') AND ", _identificador));
                }
                else
                {
                    // Without Identificador the group ends in " OR ". Cutting those 4 characters
                    // gives (Identificador = 'A' OR Identificador = 'B') AND .
                    sb.Remove(sb.Length - 4, 4);
                    sb.Append(") AND ");
                }
            }
            else if (_identificador != Guid.Empty)
            {
                sb.Append(string.Format("Identificador = '{0}' AND ", _identificador));
            }

            if (!string.IsNullOrEmpty(_registroDataHoraDe))
            {
                DateTime date = DateTime.MinValue;
                // A failed parse leaves date at DateTime.MinValue, which the next check treats as
                // having no lower bound.
                DateTime.TryParse(_registroDataHoraDe, out date);
                if (date != DateTime.MinValue)
                {
                    // Format "s" writes the sortable form yyyy-MM-ddTHH:mm:ss.
                    sb.Append(string.Format("RegistroDataHora >= '{0}' AND ", date.ToString("s")));
                }
            }

            if (!string.IsNullOrEmpty(_registroDataHoraAte))
            {
                DateTime date = DateTime.MinValue;
                // The upper bound moves to the last millisecond of the given day, so a date with
                // no time part covers the whole day. Midnight plus one day minus 1 ms is
                // 23:59:59.999, which "s" writes as 23:59:59.
                if (DateTime.TryParse(_registroDataHoraAte, out date))
                {
                    date = date.AddDays(1);
                    date = date.AddMilliseconds(-1);
                }

                if (date != DateTime.MinValue)
                {
                    sb.Append(string.Format("RegistroDataHora <= '{0}' AND ", date.ToString("s")));
                }
            }

            // Operacao, Usuario, PropriedadeNome and CampoNome match as substrings: the value is
            // passed through FilterParser.Parse and wrapped in %...%.
            if (!string.IsNullOrEmpty(_operacao))
            {
                sb.Append(string.Format("Operacao LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_operacao)));
            }

            if (!string.IsNullOrEmpty(_usuario))
            {
                sb.Append(string.Format("Usuario LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_usuario)));
            }

            if (!string.IsNullOrEmpty(_propriedadeNome))
            {
                sb.Append(string.Format("PropriedadeNome LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_propriedadeNome)));
            }

            if (!string.IsNullOrEmpty(_campoNome))
            {
                sb.Append(string.Format("CampoNome LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_campoNome)));
            }

            if (!string.IsNullOrEmpty(_valorAnterior))
            {
                // ValorAnterior and ValorAtual use LIKE with no added wildcards. They match the
                // whole column unless the parsed value itself contains wildcard characters.
                sb.Append(string.Format("ValorAnterior LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_valorAnterior)));
            }

            if (!string.IsNullOrEmpty(_valorAtual))
            {
                sb.Append(string.Format("ValorAtual LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_valorAtual)));
            }

            // The generic text is searched across seven columns in one OR group. This group is
            // appended last, so the filter then ends in " OR )" instead of " AND ".
            if (_genericFilter != string.Empty)
            {
                string genericFilter = OtimizaCsla.FilterParser.Parse(_genericFilter);
                sb.Append("(");
                sb.Append(string.Format("Objeto LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Operacao LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("Usuario LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("PropriedadeNome LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("CampoNome LIKE '%{0}%' OR ", genericFilter));
                sb.Append(string.Format("ValorAnterior LIKE '{0}' OR ", genericFilter));
                sb.Append(string.Format("ValorAtual LIKE '{0}' OR ", genericFilter));
                sb.Append(")");
            }

            _filter = sb.ToString();

            // Removes the trailing " AND " left by the last clause. This applies when there is no
            // generic group.
            if (_filter != string.Empty && _filter.Substring(_filter.Length - 5, 5) == " AND ")
            {
                _filter = _filter.Remove(_filter.Length - 5, 5);
            }

            // Removes 4 of the last 5 characters: " OR " is dropped and the closing parenthesis
            // kept, so ...ValorAtual LIKE 'x' OR ) becomes ...ValorAtual LIKE 'x').
            if (_filter != string.Empty && _filter.Substring(_filter.Length - 5, 5) == " OR )")
            {
                _filter = _filter.Remove(_filter.Length - 5, 4);
            }

            return _filter;
        }

        #endregion
    }
}
