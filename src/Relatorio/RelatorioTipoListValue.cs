/*
 * Loads a read-only list of report id and name pairs for one company and one report type, for use
 * as a pick list. Both overloads convert the type enum to its stored code through
 * `TipoRelatorioListValue.GetCodigo` and pass it, with the company id, to a stored procedure. The
 * second overload puts a pair keyed by `Guid.Empty` at the top of the list, carrying the caller's
 * text.
 */
using System;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;
using SIVPP.Library.Listas;

namespace SIVPP.Library.Relatorio
{
    [Serializable()]
    public class RelatorioTipoListValue : NameValueListBase<Guid, String>
    {
        private RelatorioTipoListValue() { }

        public static RelatorioTipoListValue Get(Guid empresaId, TipoRelatorioEnum tipoRelatorio)
        {
            return DataPortal.Fetch<RelatorioTipoListValue>(new FilterCriteria(empresaId, tipoRelatorio));
        }

        public static RelatorioTipoListValue Get(String initialValue, Guid empresaId, TipoRelatorioEnum tipoRelatorio)
        {
            return DataPortal.Fetch<RelatorioTipoListValue>(new FilterCriteria(initialValue, empresaId, tipoRelatorio));
        }

        [Serializable]
        private class FilterCriteria
        {
            /// <summary>
            /// This flag is set only by the constructor that takes an initial value. It decides
            /// whether the `Guid.Empty` entry is added before the rows.
            /// </summary>
            public Boolean InitialValueEnabled = false;
            public String InitialValue = string.Empty;
            public Guid EmpresaId = Guid.Empty;
            public String TipoRelatorio = string.Empty;

            public FilterCriteria(String initialValue, Guid empresaId, TipoRelatorioEnum tipoRelatorio)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
                EmpresaId = empresaId;
                TipoRelatorio = TipoRelatorioListValue.GetCodigo(tipoRelatorio);
            }

            public FilterCriteria(Guid empresaId, TipoRelatorioEnum tipoRelatorio)
            {
                EmpresaId = empresaId;
                TipoRelatorio = TipoRelatorioListValue.GetCodigo(tipoRelatorio);
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events stay off while the list fills, so bound controls are not notified once
            // per row. They are turned back on after the connection is closed.
            RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SIVPP_Relatorios_GetList_Value";
                    cm.Parameters.AddWithValue("@Principal_EmpresasId", criteria.EmpresaId);
                    cm.Parameters.AddWithValue("@TipoRelatorio", criteria.TipoRelatorio);

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // The list must be writable for `Add` to work. It is locked again after
                        // the last row, so callers receive it read-only.
                        IsReadOnly = false;
                        if (criteria.InitialValueEnabled)
                            Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
                        while (dr.Read())
                            Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Nome")));
                        IsReadOnly = true;
                    }
                }
            }
            RaiseListChangedEvents = true;
        }
    }
}
