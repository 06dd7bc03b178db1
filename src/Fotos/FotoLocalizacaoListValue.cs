/*
 * Loads a code-to-description lookup of photo locations from SQL Server and searches it in both
 * directions. Get and TryGet hand a FilterCriteria to the CSLA data portal. The portal then runs
 * DataPortal_Fetch, which picks a stored procedure by service type, can put a blank-keyed entry
 * first, fills the list and locks it read-only. GetCodigo and GetDescricao then search the loaded
 * pairs in order. TryGet wraps Get so that a failure comes back as a message instead of an
 * exception.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;

namespace SIVPP.Library.Fotos
{
    public class FotoLocalizacaoListValue : NameValueListBase<string, string>
    {
        /// <summary>
        /// Private so that instances come only from the data portal, through the factory methods.
        /// </summary>
        private FotoLocalizacaoListValue() { /* Require use of factory methods */ }

        public static FotoLocalizacaoListValue Get(SIVPP.Library.Listas.TipoServicoGarrariaEnum tipoServico)
        {
            return DataPortal.Fetch<FotoLocalizacaoListValue>(new FilterCriteria(tipoServico));
        }

        public static FotoLocalizacaoListValue Get(string initialValue, SIVPP.Library.Listas.TipoServicoGarrariaEnum tipoServico)
        {
            return DataPortal.Fetch<FotoLocalizacaoListValue>(new FilterCriteria(initialValue, tipoServico));
        }

        /// <summary>
        /// Serializable because the data portal may carry criteria across a process boundary; the
        /// portal finds DataPortal_Fetch by matching this parameter type.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Only the two-argument constructor sets this; with the one-argument constructor it
            /// stays false and no leading pair is added.
            /// </summary>
            public bool InitialValueEnabled;
            public string InitialValue = string.Empty;
            public SIVPP.Library.Listas.TipoServicoGarrariaEnum TipoServico;

            public FilterCriteria(string initialValue, SIVPP.Library.Listas.TipoServicoGarrariaEnum tipoServico)
            {
                this.InitialValue = initialValue;
                this.InitialValueEnabled = true;
                this.TipoServico = tipoServico;
            }

            public FilterCriteria(Listas.TipoServicoGarrariaEnum tipoServico)
            {
                this.TipoServico = tipoServico;
            }
        }

        /// <summary>
        /// List-changed events are switched off so that adding rows raises no notification per row;
        /// they come back on only after the connection has been closed.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    cn.Open();

                    cmd.CommandType = CommandType.StoredProcedure;

                    // CIPP, CIV and Descontaminacao each have their own procedure; any other
                    // service type falls through to the general list procedure.
                    if (criteria.TipoServico == SIVPP.Library.Listas.TipoServicoGarrariaEnum.CIPP)
                    {
                        cmd.CommandText = "SIVPP_FotosLocalizacoes_GetServicoCIPP";
                    }
                    else if (criteria.TipoServico == SIVPP.Library.Listas.TipoServicoGarrariaEnum.CIV)
                    {
                        cmd.CommandText = "SIVPP_FotosLocalizacoes_GetServicoCIV";
                    }
                    else if (criteria.TipoServico == SIVPP.Library.Listas.TipoServicoGarrariaEnum.Descontaminacao)
                    {
                        cmd.CommandText = "SIVPP_FotosLocalizacoes_GetServicoDescontaminacao";
                    }
                    else
                    {
                        cmd.CommandText = "SIVPP_FotosLocalizacoes_GetList";
                    }

                    
                    using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                    {
                        // The list is writable only while rows are added and is locked again once
                        // the reader is done.
                        this.IsReadOnly = false;

                        // The initial pair goes in first with an empty key, so Get("--", CIV)
                        // yields ("", "--") followed by the procedure's rows.
                        if (criteria.InitialValueEnabled)
                            this.Add(new NameValuePair(string.Empty, criteria.InitialValue));

                        while (dr.Read())
                        {
                            this.Add(new NameValuePair(dr.GetString("Codigo"), dr.GetString("Descricao")));
                        }

                        this.IsReadOnly = true;
                    }
                }
            }

            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Scans in order and returns the key of the first pair whose value matches. An empty
        /// string comes back both when nothing matches and when the match is the blank-keyed
        /// initial entry.
        /// </summary>
        public string GetCodigo(string descricao)
        {
            foreach (NameValuePair item in this)
            {
                if (item.Value == descricao) return item.Key;
            }

            return string.Empty;
        }

        /// <summary>
        /// Same scan by key: the first pair with that code wins, and an unknown code yields an
        /// empty string.
        /// </summary>
        public string GetDescricao(string codigo)
        {
            foreach (NameValuePair item in this)
            {
                if (item.Key == codigo) return item.Value;
            }

            return string.Empty;
        }

        #region Overloads

        /// <summary>
        /// Does not throw what Get throws: businessObject stays null, and the exception goes to
        /// CatchGetBlock along with the message, which is returned in either case.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(SIVPP.Library.Listas.TipoServicoGarrariaEnum tipoServico, out FotoLocalizacaoListValue businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(tipoServico);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string initialValue, SIVPP.Library.Listas.TipoServicoGarrariaEnum tipoServico, out FotoLocalizacaoListValue businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(initialValue, tipoServico);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }
        #endregion

    }
}
