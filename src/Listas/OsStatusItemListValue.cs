using System;
using Csla;
using System.Data.SqlClient;

namespace SIVPP.Library.Listas
{
    /// <summary>
    /// A list of view options (ReadOnly).
    /// </summary>
    [Serializable()]
    public class OsStatusItemListValue : NameValueListBase<string, string>
    {
        #region " Métodos Construtor "
        /// <summary>
        /// Constructor.
        /// </summary>
        private OsStatusItemListValue(string valorInicial)
        {
            AddItems(valorInicial);
        }

        /// <summary>
        /// Obtém uma lista de situações dos itens da ordem de serviço.
        /// </summary>
        public static OsStatusItemListValue Get()
        {
            return new OsStatusItemListValue(string.Empty);
        }

        /// <summary>
        /// Obtém uma lista de situações dos itens da ordem de serviço.
        /// </summary>
        public static OsStatusItemListValue Get(string valorInicial)
        {
            return new OsStatusItemListValue(valorInicial);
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
                // Without a caption the first entry has key "T" instead of empty, so callers
                // filtering by code receive "T" for all.
                this.Add(new NameValuePair("T", "(TODOS)"));
            }

            // With the first entry at index 0, AP is index 1, R index 2 and CA index 3, matching
            // SituacaoOrdemServicoItemEnum.
            this.Add(new NameValuePair("AP", "Aprovado"));
            this.Add(new NameValuePair("R", "Reprovado"));
            this.Add(new NameValuePair("CA", "Cancelado"));

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
        #endregion

        #region " Métodos Estáticos "
        /// <summary>
        /// Retorna o código do valor solicitado.
        /// </summary>
        public static string GetCodigo(SituacaoOrdemServicoItemEnum tipo)
        {
            // Because Get() is captionless, GetCodigo for index 0 returns "T", not an empty
            // string.
            return OsStatusItemListValue.Get()[(int)tipo].Key;
        }

        /// <summary>
        /// Retorna o valor correspondente ao tipo de situação.
        /// </summary>
        public static string GetValor(SituacaoOrdemServicoItemEnum tipo)
        {
            return OsStatusItemListValue.Get()[(int)tipo].Value;
        }

        /// <summary>
        /// Retorna o enum do status
        /// </summary>
        public static SituacaoOrdemServicoItemEnum GetEnum(string codigo)
        {
            OsStatusItemListValue retorno = OsStatusItemListValue.Get();

            for (int i = 0; i < retorno.Count; i++)
            {
                if (retorno[i].Key == codigo)
                {
                    return (SituacaoOrdemServicoItemEnum)i;
                }
            }

            // Unknown codes map to ND; note "T" maps to index 0 as well.
            return SituacaoOrdemServicoItemEnum.ND;
        }
        #endregion
    }
}
