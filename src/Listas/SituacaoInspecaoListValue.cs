using Csla;
using System.Data.SqlClient;

namespace SIVPP.Library.Listas
{
    /// <summary>
    /// A list of view options (ReadOnly).
    /// </summary>
    public class SituacaoInspecaoListValue : NameValueListBase<string, string>
    {
        #region " Métodos Construtor "
        /// <summary>
        /// Constructor.
        /// </summary>
        private SituacaoInspecaoListValue()
        {
            // The parameterless constructor is never called by the Get methods shown.
            AddItems(string.Empty);
        }

        
        /// <summary>
        /// Constructor.
        /// </summary>
        private SituacaoInspecaoListValue(string valorInicial)
        {
            AddItems(valorInicial);
        }

        /// <summary>
        /// Obtém uma lista de situações da inspeção.
        /// </summary>
        public static SituacaoInspecaoListValue Get()
        {
            return new SituacaoInspecaoListValue(string.Empty);
        }
      
        /// <summary>
        /// Obtém uma lista de situações da inspeção.
        /// </summary>
        public static SituacaoInspecaoListValue Get(string valorInicial)
        {
            return new SituacaoInspecaoListValue(valorInicial);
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
                // A caption shifts every code up one index, so the enum casts assume lists built
                // with Get().
                this.Add(new NameValuePair(string.Empty, valorInicial));
            }

            this.Add(new NameValuePair("A", "Aberta"));
            this.Add(new NameValuePair("FI", "Finalizada"));
            this.Add(new NameValuePair("EC", "Em Correção"));
            this.Add(new NameValuePair("CA", "Cancelada"));

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
        #endregion

        #region " Métodos Estáticos "
        /// <summary>
        /// Retorna o código do valor solicitado.
        /// </summary>
        public static string GetCodigo(SituacaoInspecaoEnum tipo)
        {
            // Uses the captionless list, so the enum value is the direct index of the code, e.g.
            // FI is index 1.
            return SituacaoInspecaoListValue.Get()[(int)tipo].Key;
        }

        /// <summary>
        /// Retorna o valor correspondente ao tipo de situação.
        /// </summary>
        public static string GetValor(SituacaoInspecaoEnum tipo)
        {
            return SituacaoInspecaoListValue.Get()[(int)tipo].Value;
        }

        /// <summary>
        /// Retorna o enum do status
        /// </summary>
        public static SituacaoInspecaoEnum GetEnum(string codigo)
        {
            SituacaoInspecaoListValue retorno = SituacaoInspecaoListValue.Get();

            for (int i = 0; i < retorno.Count; i++)
            {
                if (retorno[i].Key == codigo)
                {
                    return (SituacaoInspecaoEnum)i;
                }
            }

            //Retorno padrão
            return SituacaoInspecaoEnum.Aberta;
        }
        #endregion
    }
}
