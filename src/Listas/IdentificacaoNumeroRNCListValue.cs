/*
 * Builds a fixed, read-only list of code and description pairs for a number identification. The
 * list also acts as the lookup table for IdentificacaoNumeroRNCEnum. Every Get call builds a new
 * list. The static helpers find entries by position: an enum value picks a list position, and a
 * code is turned back into the position where it sits. So the enum's numeric values must follow
 * the order in which AddItems adds the entries.
 */
using System;
using Csla;

namespace SIVPP.Library.Listas
{
    [Serializable()]
    public class IdentificacaoNumeroRNCListValue : NameValueListBase<string, string>
    {
        #region " Métodos Construtor "
        /// <summary>
        /// Constructor.
        /// </summary>
        private IdentificacaoNumeroRNCListValue(string valorInicial)
        {
            // The constructor is private, so instances come only from the Get overloads.
            AddItems(valorInicial);
        }

        /// <summary>
        /// Obtém uma lista da NCR.
        /// </summary>
        public static IdentificacaoNumeroRNCListValue Get()
        {
            return new IdentificacaoNumeroRNCListValue(string.Empty);
        }

        /// <summary>
        /// Obtém uma lista da NCR.
        /// </summary>
        public static IdentificacaoNumeroRNCListValue Get(string valorInicial)
        {
            return new IdentificacaoNumeroRNCListValue(valorInicial);
        }
        #endregion

        #region " Métodos Estáticos "
        /// <summary>
        /// Retorna o código da identificação do número.
        /// </summary>
        public static string GetCodigo(IdentificacaoNumeroRNCEnum tipo)
        {
            // The enum's numeric value is used as a list index. For example, a value of 1 selects
            // position 1, whose key is "CI". A value outside 0–3 makes the indexer throw.
            return IdentificacaoNumeroRNCListValue.Get()[(int)tipo].Key;
        }

        /// <summary>
        /// Retorna o valor da identificação do número.
        /// </summary>
        public static string GetValor(IdentificacaoNumeroRNCEnum tipo)
        {
            return IdentificacaoNumeroRNCListValue.Get()[(int)tipo].Value;
        }

        /// <summary>
        /// Retorna a descrição do valoir do status.
        /// </summary>
        public static string GetValorStatus(string codigo)
        {
            IdentificacaoNumeroRNCListValue retorno = IdentificacaoNumeroRNCListValue.Get();

            for (int i = 0; i < retorno.Count; i++)
            {
                if (retorno[i].Key == codigo)
                {
                    return retorno[i].Value;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Retorna o enum do status
        /// </summary>
        public static IdentificacaoNumeroRNCEnum GetEnum(string codigo)
        {
            IdentificacaoNumeroRNCListValue retorno = IdentificacaoNumeroRNCListValue.Get();

            for (int i = 0; i < retorno.Count; i++)
            {
                if (retorno[i].Key == codigo)
                {
                    // The matching position is cast to the enum. For example, "OS" is at position
                    // 2, so it returns (IdentificacaoNumeroRNCEnum)2.
                    return (IdentificacaoNumeroRNCEnum)i;
                }
            }

            // ND is returned only when no key matches.
            return IdentificacaoNumeroRNCEnum.ND;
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
            
            // The order of these three adds fixes positions 1–3, which GetCodigo, GetValor and
            // GetEnum depend on.
            this.Add(new NameValuePair("CI", "Número do CIPP"));
            this.Add(new NameValuePair("OS", "Número da Ordem de Serviço"));
            this.Add(new NameValuePair("CL", "Número do Cliente"));

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
        #endregion
    }
}
