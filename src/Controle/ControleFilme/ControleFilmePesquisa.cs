/*
 * Builds a SQL WHERE expression for searching film control records from a set of optional,
 * bindable criteria. Each setter turns null strings into empty ones and calls PropertyHasChanged
 * only when the value really changes. GetFilter turns every non-empty criterion into a clause and
 * joins them with AND. It can also add an OR group for the generic text, then stores the result in
 * Filter and returns it. Callers set the properties first and call GetFilter afterwards, because
 * Filter is not refreshed until GetFilter runs again. Instances come only from New.
 */
#region Diretivas using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Csla;
using OtimizaCsla;
using Csla.Data;
using System.Data.SqlClient;
using System.ComponentModel;

#endregion

namespace SIVPP.Library.Controle.ControleFilme
{
    /// <summary>
    /// Parâmetro para a busca do ControleFilme.
    /// </summary>
    [Serializable]
    public class ControleFilmePesquisa : Csla.Core.BusinessBase, ISearchBase
    {


        #region Business Properties and Methods

        // define the fields
        string _filter = string.Empty;
        System.Guid _id = System.Guid.Empty;
        System.Guid _principal_EmpresasId = System.Guid.Empty;
        string _numero = string.Empty;
        string _dataEntradaDe = string.Empty;
        string _dataEntradaAte = string.Empty;
        string _numeroPoses = string.Empty;
        /// <summary>
        /// Starts as the code for Disponivel, not empty, so a new search already limits results to
        /// that state. Set Estado to null or empty to search every state.
        /// </summary>
        string _estado = StatusControleListValue.GetCodigo(StatusControleEnum.Disponivel);
        System.Guid _sIVPP_ResponsaveisInspecaoId = System.Guid.Empty;
        string _motivo = string.Empty;
        string _inspetor = string.Empty;
        /// <summary>
        /// While false, GetFilter ignores DataEntradaDe and DataEntradaAte entirely, even if they
        /// hold text.
        /// </summary>
        bool _habilitarPesquisaData = false;
        /// <summary>
        /// Text matched against several columns at once, inside one parenthesized OR group that
        /// GetFilter appends after the per-field clauses.
        /// </summary>
        string _genericFilter = string.Empty;

        /// <summary>
        /// Retorna a expressão usada para filtragem.
        /// </summary>
        public string Filter
        {
            // Returns the expression cached by the last GetFilter call. Changing a property does
            // not update it, and it stays empty until GetFilter has run.
            get { return _filter; }
        }

        /// <summary>
        /// Obtém ou define o Id do ControleFilmePesquisa.
        /// </summary>
        [DataObjectField(true, false)]
        public System.Guid Id
        {
            get { return _id; }
            set
            {
                // Every setter follows this pattern: compare before assigning, so that
                // PropertyHasChanged marks the object dirty and raises change notification only
                // for a real change.
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        /// <summary>
        /// Obtém ou define a Principal_Empresa do ControleFilmePesquisa.
        /// </summary>
        public System.Guid Principal_EmpresasId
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
        /// Obtém ou define o Numero do ControleFilmePesquisa.
        /// </summary>
        public string Numero
        {
            get { return _numero; }
            set
            {
                // Null is turned into an empty string so the Equals call on the field never meets
                // null, and GetFilter treats a cleared value as no criterion.
                if (value == null)
                    value = string.Empty;

                if (!_numero.Equals(value))
                {
                    _numero = value;
                    PropertyHasChanged("Numero");
                }
            }
        }

        /// <summary>
        /// Obtém ou define o DataEntradaDe do ControleFilmePesquisa.
        /// </summary>
        public string DataEntradaDe
        {
            // Kept as free text and parsed into a date only inside GetFilter, so invalid text is
            // accepted here and then ignored there.
            get { return _dataEntradaDe; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_dataEntradaDe.Equals(value))
                {
                    _dataEntradaDe = value;
                    PropertyHasChanged("DataEntradaDe");
                }
            }
        }

        /// <summary>
        /// Obtém ou define o DataEntradaAte do ControleFilmePesquisa.
        /// </summary>
        public string DataEntradaAte
        {
            get { return _dataEntradaAte; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_dataEntradaAte.Equals(value))
                {
                    _dataEntradaAte = value;
                    PropertyHasChanged("DataEntradaAte");
                }
            }
        }

        /// <summary>
        /// Obtém ou define a numeroPoses do ControleFilmePesquisa.
        /// </summary>
        public string NumeroPoses
        {
            get { return _numeroPoses; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_numeroPoses.Equals(value))
                {
                    _numeroPoses = value;
                    PropertyHasChanged("NumeroPoses");
                }
            }
        }

        /// <summary>
        /// Obtém ou define a Estado do ControleFilmePesquisa.
        /// Pendente = P, Disponível = D, Utilizado = U, Contaminado = C, Trmido = T, Saida CT = A, Retorno CT = R.
        /// </summary>
        public string Estado
        {
            get { return _estado; }
            set
            {
                // Null becomes empty, which makes GetFilter drop the Estado clause and overrides
                // the Disponivel default.
                if (value == null)
                    value = string.Empty;

                if (!_estado.Equals(value))
                {
                    _estado = value;
                    PropertyHasChanged("Estado");
                }
            }
        }

        /// <summary>
        /// Obtém ou define o Inspetor  do ControleFilmePesquisa.
        /// </summary>
        public System.Guid SIVPP_ResponsaveisInspecaoId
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

        /// <summary>
        /// Obtém ou define o Motivo do ControleFilmePesquisa.
        /// </summary>
        public string Motivo
        {
            get { return _motivo; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_motivo.Equals(value))
                {
                    _motivo = value;
                    PropertyHasChanged("Motivo");
                }
            }
        }

        /// <summary>
        /// Obtém ou define o Inspetor Responsavel da Inspeção do ControleFilmePesquisa.
        /// </summary>
        public string Inspetor
        {
            get { return _inspetor; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_inspetor.Equals(value))
                {
                    _inspetor = value;
                    PropertyHasChanged("Inspetor");
                }
            }
        }

        /// <summary>
        /// Obtém ou define o campo que indica se serão levados em consideração os campos da data.
        /// </summary>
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
        /// Obtém ou define o filtro genérico usado para busca em múltiplos campos do ControleFilme.
        /// </summary>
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

        #region Factory Methods

        private ControleFilmePesquisa()
        { /* require use of factory methods */ }

        /// <summary>
        /// Retorna uma instância de ControleFilmePesquisa.
        /// </summary>
        public static ControleFilmePesquisa New()
        {
            return new ControleFilmePesquisa();
        }

        #endregion

        #region Métodos Privados

        /// <summary>
        /// Gera expressão WHERE usada para filtrar.
        /// </summary>
        public string GetFilter()
        {
            // Each criterion that is set appends a clause ending in " AND ", and the trailing
            // separator is trimmed at the end. The order of these blocks therefore only decides
            // the order of clauses in the text.
            StringBuilder filter = new StringBuilder();

            // Guid.Empty means "no criterion" for the Guid fields, so an empty key is never turned
            // into a clause.
            if (_id != System.Guid.Empty)
                filter.Append(string.Format("Id = '{0}' AND ", _id));

            if (_principal_EmpresasId != System.Guid.Empty)
                filter.Append(string.Format("Principal_EmpresasId = '{0}' AND ", _principal_EmpresasId));

            // Numero matches as a substring through LIKE with % on both sides. The user text goes
            // through FilterParser.Parse before it is placed inside the quotes.
            if (!string.IsNullOrEmpty(_numero))
                filter.Append(string.Format("Numero LIKE '%{0}%' AND ", FilterParser.Parse(_numero)));

            if (_habilitarPesquisaData)
            {
                if (_dataEntradaDe != string.Empty)
                {
                    DateTime date = DateTime.MinValue;
                    // TryParse uses the current culture. When parsing fails, date is set to
                    // DateTime.MinValue, so the check below skips the clause instead of throwing.
                    DateTime.TryParse(_dataEntradaDe, out date);
                    if (date != DateTime.MinValue)
                        filter.Append(string.Format("DataEntrada >= '{0}' AND ", date.ToString("s")));
                }

                if (_dataEntradaAte != string.Empty)
                {
                    DateTime date = DateTime.MinValue;
                    DateTime.TryParse(_dataEntradaAte, out date);
                    // The upper bound is widened to the last second of the given day: a date-only
                    // input parsed as midnight becomes 23:59:59 of that same day, so records
                    // entered at any time that day match. Format "s" writes the sortable
                    // yyyy-MM-ddTHH:mm:ss form.
                    if (date != DateTime.MinValue)
                        filter.Append(string.Format("DataEntrada <= '{0}' AND ", date.AddDays(1).AddSeconds(-1).ToString("s")));
                }
            }

            // Unlike Numero, this LIKE adds no % wildcards, so for text without its own wildcards
            // it acts as a whole-value match.
            if (!string.IsNullOrEmpty(_numeroPoses))
                filter.Append(string.Format("NumeroPoses LIKE '{0}' AND ", FilterParser.Parse(_numeroPoses)));

            if (!string.IsNullOrEmpty(_estado))
                filter.Append(string.Format("Estado = '{0}' AND ", FilterParser.Parse(_estado)));

            if (_sIVPP_ResponsaveisInspecaoId != System.Guid.Empty)
                filter.Append(string.Format("SIVPP_ResponsaveisInspecaoId = '{0}' AND ", _sIVPP_ResponsaveisInspecaoId));

            if (!string.IsNullOrEmpty(_motivo))
                filter.Append(string.Format("Motivo LIKE '%{0}%' AND ", FilterParser.Parse(_motivo)));

            if (!string.IsNullOrEmpty(_inspetor))
                filter.Append(string.Format("Inspetor LIKE '%{0}%' AND ", FilterParser.Parse(_inspetor)));

            // Builds "(A OR B OR ... OR )", and the dangling " OR " before the closing parenthesis
            // is removed further down. The group is appended last and gets no trailing AND, so it
            // must stay the final block for the trimming below to work.
            if (_genericFilter != string.Empty)
            {
                string genericFilter = FilterParser.Parse(_genericFilter);
                filter.Append("(");
                filter.Append(string.Format("Numero LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("NumeroPoses LIKE '{0}' OR ", genericFilter));
                filter.Append(string.Format("Estado = '{0}' OR ", genericFilter));
                filter.Append(string.Format("Motivo LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Inspetor LIKE '%{0}%' OR ", genericFilter));
                filter.Append(")");
            }

            // Removes the separator left by the last per-field clause: when the text ends in " AND
            // ", those five characters are cut. An empty builder skips both checks and yields an
            // empty filter.
            string aux = filter.ToString();
            if (aux != string.Empty)
                if (aux.Substring(aux.Length - 5, 5) == " AND ")
                    aux = aux.Remove(aux.Length - 5, 5);

            // When the generic group was added, the text ends in " OR )". Removing four characters
            // starting at Length-5 deletes " OR " and keeps ")". For example, "(... OR Inspetor
            // LIKE '%a%' OR )" becomes "(... OR Inspetor LIKE '%a%')".
            if (aux != string.Empty)
                if (aux.Substring(aux.Length - 5, 5) == " OR )")
                    aux = aux.Remove(aux.Length - 5, 4);

            _filter = aux;
            return _filter;
        }
        #endregion

    }
}
