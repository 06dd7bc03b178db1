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
    public class LaudoTipoListValue : NameValueListBase<string, string>
    {
        #region " Métodos Construtor "
        /// <summary>
        /// Constructor.
        /// </summary>
        private LaudoTipoListValue(string valorInicial)
        {
            // Builds a fixed list of report kinds; its indices line up with LaudoTipoEnum.
            AddItems(valorInicial);
        }

        /// <summary>
        /// Obtém uma lista de tipos de laudo.
        /// </summary>
        public static LaudoTipoListValue Get()
        {
            return new LaudoTipoListValue(string.Empty);
        }

        public static LaudoTipoListValue Get(string valorInicial)
        {
            return new LaudoTipoListValue(valorInicial);
        }
        #endregion

        #region " Métodos Auxiliares "
        /// <summary>
        /// Adiciona os dados para mostrar a lista
        /// </summary>
        private void AddItems(string valorInicial)
        {
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;

            // Always added, even when the caption is empty, so V stays at index 1 and P at index 2
            // for the enum casts.
            this.Add(new NameValuePair(string.Empty, valorInicial));
            this.Add(new NameValuePair("V", "CIV"));
            this.Add(new NameValuePair("P", "CIPP"));

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
        #endregion

        #region " Métodos Estáticos "
        /// <summary>
        /// Retorna o código do tipo de laudo.
        /// </summary>
        public static string GetCodigo(LaudoTipoEnum tipo)
        {
            // Casting the enum to an index means the enum order must match the order of the Add
            // calls.
            return LaudoTipoListValue.Get()[(int)tipo].Key;
        }

        /// <summary>
        /// Retorna o valor do tipo de laudo.
        /// </summary>
        public static string GetValor(LaudoTipoEnum tipo)
        {
            return LaudoTipoListValue.Get()[(int)tipo].Value;
        }

        /// <summary>
        /// Retorna o enum do tipo de laudo
        /// </summary>
        public static LaudoTipoEnum GetEnum(string codigo)
        {
            LaudoTipoListValue retorno = LaudoTipoListValue.Get();

            for (int i = 0; i < retorno.Count; i++)
            {
                if (retorno[i].Key == codigo)
                {
                    return (LaudoTipoEnum)i;
                }
            }

            // Unknown codes map to ND; an empty code matches the blank first entry.
            return LaudoTipoEnum.ND;
        }
        #endregion
    }
}
