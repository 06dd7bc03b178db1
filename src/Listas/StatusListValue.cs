using System;
using Csla;
using System.Data.SqlClient;

namespace SIVPP.Library.Listas
{
    /// <summary>
    /// A list of view options (ReadOnly).
    /// </summary>
    [Serializable()]
    public class StatusListValue : NameValueListBase<string, string>
    {
        #region " Métodos Construtor "
        /// <summary>
        /// Constructor.
        /// </summary>
        private StatusListValue(string valorInicial)
        {
            // Fixed active/blocked list; indices line up with StatusEnum, with the blank entry at
            // index 0.
            AddItems(valorInicial);
        }

        
        /// <summary>
        /// Obtém uma lista de status.
        /// </summary>
        public static StatusListValue Get()
        {
            return new StatusListValue(string.Empty);
        }

        /// <summary>
        /// Obtém uma lista de status.
        /// </summary>
        public static StatusListValue Get(string valorInicial)
        {
            return new StatusListValue(valorInicial);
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

            this.Add(new NameValuePair("A", "Ativo"));
            this.Add(new NameValuePair("B", "Bloqueado"));            

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
        #endregion

        #region " Métodos Estáticos "
        /// <summary>
        /// Retorna o código do valor solicitado.
        /// </summary>
        public static string GetCodigo(StatusEnum tipo)
        {
            return StatusListValue.Get()[(int)tipo].Key;
        }

        /// <summary>
        /// Retorna o valor correspondente ao tipo de situação.
        /// </summary>
        public static string GetValor(StatusEnum tipo)
        {
            return StatusListValue.Get()[(int)tipo].Value;
        }

        /// <summary>
        /// Retorna o enum da situação
        /// </summary>
        public static StatusEnum GetEnum(string codigo)
        {
            string codigoBuscar = string.Empty;

            // Any code other than "A", including an empty one, is treated as "B"; a null code
            // throws here.
            if (codigo.Equals("A"))
            {
                codigoBuscar = "A";
            }
            else
            {
                codigoBuscar = "B";
            }
                      

            // Because the search code is always A or B, the loop always finds a match and ND is
            // not reached in practice.
            StatusListValue retorno = StatusListValue.Get();

            for (int i = 0; i < retorno.Count; i++)
            {
                if (retorno[i].Key == codigoBuscar)
                {
                    return (StatusEnum)i;
                }
            }

            return StatusEnum.ND;
        }
        #endregion
    }
}
