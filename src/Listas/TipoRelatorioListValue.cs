using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Listas
{
    /// <summary>
    /// A list of view options (ReadOnly).
    /// </summary>
    [Serializable()]
    public class TipoRelatorioListValue : NameValueListBase<string, string>
    {
        #region " Métodos Construtor "
        /// <summary>
        /// Constructor.
        /// </summary>
        private TipoRelatorioListValue(FilterCriteria filterCriteria)
        {
            // The criteria object only carries the caption; Get() always passes the default, so
            // the first entry is "(SELECIONE)".
            AddItems(filterCriteria);
        }

        /// <summary>
        /// Obtém uma lista de tipos de relatório.
        /// </summary>
        public static TipoRelatorioListValue Get()
        {
            return new TipoRelatorioListValue(new FilterCriteria());
        }
        #endregion

        #region " Métodos Auxiliares "
        /// <summary>
        /// Adiciona os dados para mostrar a lista
        /// </summary>
        private void AddItems(FilterCriteria filterCriteria)
        {
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;

            // Condição de carregamento do valor inicial .
            if (!string.IsNullOrEmpty(filterCriteria.InitialValue))
            {
                // IsNullOrEmpty also covers null here, unlike the plain empty check used by the
                // other lists.
                this.Add(new NameValuePair(string.Empty, filterCriteria.InitialValue));
            }
            else
            {
                this.Add(new NameValuePair(string.Empty, "(SELECIONE)"));
            }

            // The order sets the enum mapping: with the blank at 0, CP is index 1 and DE index 7;
            // new codes must be appended in the same order as TipoRelatorioEnum.
            this.Add(new NameValuePair("CP", "CIPP"));
            this.Add(new NameValuePair("CV", "CIV"));                
            this.Add(new NameValuePair("OU", "Outros"));
            this.Add(new NameValuePair("OR", "Ordem de Serviço"));
            this.Add(new NameValuePair("RC", "Recibo"));
            this.Add(new NameValuePair("RN", "Relatório de Não Conformidades"));
            this.Add(new NameValuePair("DE", "Descontaminação"));

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
        #endregion

        #region " Métodos Estáticos "
        /// <summary>
        /// Retorna o código do tipo de relatório solicitado.
        /// </summary>
        public static string GetCodigo(TipoRelatorioEnum tipo)
        {            
            // A new list is built on every call, so each lookup repeats the full fill.
            return TipoRelatorioListValue.Get()[(int)tipo].Key;
        }

        /// <summary>
        /// Retorna o valor correspondente ao tipo de relatório.
        /// </summary>
        public static string GetValor(TipoRelatorioEnum tipo)
        {            
            return TipoRelatorioListValue.Get()[(int)tipo].Value;
        }

        /// <summary>
        /// Retorna o enum do tipo de relatório
        /// </summary>
        public static TipoRelatorioEnum GetEnum(string codigo)
        {
            TipoRelatorioListValue retorno = TipoRelatorioListValue.Get();

            for (int i = 0; i < retorno.Count; i++)
            {
                if (retorno[i].Key == codigo)
                {
                    return (TipoRelatorioEnum)i;
                }
            }

            // Unknown codes map to ND; an empty code matches the blank entry at index 0.
            return TipoRelatorioEnum.ND;
        }
        #endregion
        
        #region " Construtores "
        /// <summary>
        /// Criteria class to support dataportal.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            //Public Values
            public bool InitialValueEnabled = false;
            /// <summary>
            /// Only InitialValue is read by AddItems; the enabled flag has no effect on the items.
            /// </summary>
            public string InitialValue = string.Empty;

            //Construtor com valor inicial.
            public FilterCriteria(string initialValue, bool emitirCiv, bool emitirCipp)
            {                
                // The emitirCiv and emitirCipp parameters are not stored, so they do not change
                // the list.
                this.InitialValue = initialValue;
                this.InitialValueEnabled = true;                
            }

            //Construtor normal.
            public FilterCriteria()
            { /*Empty*/ }
        }
        #endregion
    }
}
