/*
 * Loads a read-only list of service Guid keys and descriptions for a contractor, service type and
 * company by calling a stored procedure through the CSLA data portal. The Get overloads build a
 * FilterCriteria, and DataPortal.Fetch routes it to DataPortal_Fetch, which fills the list. The
 * four-argument Get adds a first entry with key Guid.Empty before the database rows.
 * ListaServicosListValue is a separate key/value holder with a list property.
 */
using System;
using Csla;
using Csla.Data;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;


namespace SIVPP.Library.Contato.ContatosServicos
{
    [Serializable]
    public class ContatoServicoListValue : NameValueListBase<Guid, string>
    {
        #region Construtores
        /// <summary>
        /// Private so instances are only created by the data portal through Get.
        /// </summary>
        private ContatoServicoListValue()
        {
        }
        #endregion

        #region Recuperação
        public static ContatoServicoListValue Get(Guid contratanteId, string tipoServico, Guid empresaId)
        {
            // No leading entry is added, so the list holds only database rows.
            return DataPortal.Fetch<ContatoServicoListValue>(new FilterCriteria(contratanteId, tipoServico, empresaId));
        }

        public static ContatoServicoListValue Get(string initialValue, Guid contratanteId, string tipoServico, Guid empresaId)
        {
            // initialValue becomes the first entry with key Guid.Empty, ahead of all database
            // rows.
            return DataPortal.Fetch<ContatoServicoListValue>(new FilterCriteria(initialValue, contratanteId, tipoServico, empresaId));
        }
        #endregion

        #region Critério do Filtro
        [Serializable]
        private class FilterCriteria
        {
            /// <summary>
            /// Only the four-argument constructor sets this to true, and that makes
            /// DataPortal_Fetch insert InitialValue first.
            /// </summary>
            public bool InitialValueEnabled = false;
            public string InitialValue = string.Empty;
            public Guid ContratanteId;
            public string TipoServico = string.Empty;
            public Guid EmpresaId;

            public FilterCriteria(string initialValue, Guid gruposEmpresaId, string tipoServico, Guid empresaId)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
                
                ContratanteId = gruposEmpresaId;
                TipoServico = tipoServico;
                EmpresaId = empresaId;
            }

            public FilterCriteria(Guid gruposEmpresaId, string tipoServico, Guid empresaId)
            {
                ContratanteId = gruposEmpresaId;
                TipoServico = tipoServico;
                EmpresaId = empresaId;
            }
        }
        #endregion

        #region DataPortal
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List change events stay off while the list is filled and are turned back on at the
            // end.
            RaiseListChangedEvents = false;
            using (var cn = new SqlConnection(Database.SivppConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SIVPP_ContatosServicos_GetList_Value2";

                    cm.Parameters.AddWithValue("@Principal_ContatosId", criteria.ContratanteId);
                    cm.Parameters.AddWithValue("@TipoServico", criteria.TipoServico);
                    cm.Parameters.AddWithValue("@Principal_EmpresaId", criteria.EmpresaId);

                    using (var dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // The base list is read-only, so this flag must be cleared before Add and
                        // is set back once loading ends.
                        IsReadOnly = false;
                        if (criteria.InitialValueEnabled)
                        {
                            this.Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
                        }
                        while (dr.Read())
                        {
                            // SafeDataReader returns default values for database nulls instead of
                            // failing.
                            this.Add(new NameValuePair(dr.GetGuid("SIVPP_ServicosId"), dr.GetString("Descricao")));
                        }
                        IsReadOnly = true;
                    }
                }
            }
            RaiseListChangedEvents = true;
        }
        #endregion

    }

    [Serializable]
    public class ListaServicosListValue
    {
        private Guid _key;
        private string _value;
        private List<ListaServicosListValue> _listaObjeto;

        public Guid Key
        {
            get { return _key; }
        }

        public string Value
        {
            get { return _value; }
        }

        public List<ListaServicosListValue> ListaObjeto
        {
            get { return _listaObjeto; }
        }

        public ListaServicosListValue(Guid key, string value)
        {
            // _listaObjeto is still null in a new instance, so the else branch runs and each
            // instance ends with a one-item list that holds only itself.
            _key = key;
            _value = value;

            if (_listaObjeto != null)
            {
                _listaObjeto.Add(this);
            }
            else
            {
                _listaObjeto = new List<ListaServicosListValue>();
                _listaObjeto.Add(this);
            }
        }
    }
}
