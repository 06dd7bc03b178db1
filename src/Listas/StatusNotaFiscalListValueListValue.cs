using System;
using Csla;

namespace SIVPP.Library.Listas
{
    /// <summary>
    /// Invoice state list; the codes are not in numeric order, so the index, not the code value, is
    /// the enum value.
    /// </summary>
    [Serializable()]
    public class StatusNotaFiscalListValueListValue : NameValueListBase<string, string>
    {
        #region " Métodos Construtor "
        /// <summary>
        /// Constructor.
        /// </summary>
        private StatusNotaFiscalListValueListValue(string valorInicial)
        {
            AddItems(valorInicial);
        }

        /// <summary>
        /// Obtém uma lista de situações da nota fiscal.
        /// </summary>
        public static StatusNotaFiscalListValueListValue Get()
        {
            return new StatusNotaFiscalListValueListValue(string.Empty);
        }

        /// <summary>
        /// Obtém uma lista de situações da nota fiscal.
        /// </summary>
        public static StatusNotaFiscalListValueListValue Get(string valorInicial)
        {
            return new StatusNotaFiscalListValueListValue(valorInicial);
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


            if (valorInicial != string.Empty)
            {
                this.Add(new NameValuePair(string.Empty, valorInicial));
            }
            else
            {
                this.Add(new NameValuePair(string.Empty, "(TODOS)"));
            }
            

            // Code "1" comes before "0"; moving these lines would change what each
            // SituacaoNotaEnum value maps to.
            this.Add(new NameValuePair("1", "Cancelada"));
            this.Add(new NameValuePair("0", "Emitida"));
            this.Add(new NameValuePair("2", "Não Disponivel"));

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
        #endregion

        #region " Métodos Estáticos "
        /// <summary>
        /// Retorna o código do valor solicitado.
        /// </summary>
        public static string GetCodigo(SituacaoNotaEnum tipo)
        {
            return StatusNotaFiscalListValueListValue.Get()[(int)tipo].Key;
        }

        /// <summary>
        /// Retorna o valor correspondente ao tipo de situação.
        /// </summary>
        public static string GetValor(SituacaoNotaEnum tipo)
        {
            return StatusNotaFiscalListValueListValue.Get()[(int)tipo].Value;
        }

        /// <summary>
        /// Retorna o enum da situação
        /// </summary>
        public static SituacaoNotaEnum GetEnum(bool codigo)
        {
            string codigoBuscar = string.Empty;

            // True means cancelled ("1") and false means issued ("0"); "2" can never be reached
            // from a bool.
            if (codigo)
            {
                codigoBuscar = "1";
            }
            else
            {
                codigoBuscar = "0";
            }

            StatusNotaFiscalListValueListValue retorno = StatusNotaFiscalListValueListValue.Get();

            for (int i = 0; i < retorno.Count; i++)
            {
                if (retorno[i].Key == codigoBuscar)
                {
                    return (SituacaoNotaEnum)i;
                }
            }

            // Fallback if neither code is found in the list.
            return SituacaoNotaEnum.Emitida;
        }
        #endregion
    }
}
