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
    public class TipoEmissaoListValue : NameValueListBase<string, string>
    {
        #region " Métodos Construtor "
        /// <summary>
        /// Constructor.
        /// </summary>
        private TipoEmissaoListValue()
        {
            AddItems();
        }

        /// <summary>
        /// Single shared instance created on first use; the list never changes after construction,
        /// so every caller shares it.
        /// </summary>
        private static TipoEmissaoListValue _instance;

        /// <summary>
        /// Obtém uma lista de tipos de emissão.
        /// </summary>
        public static TipoEmissaoListValue Get()
        {
            // Unsynchronised lazy creation; two first calls at the same time may each build a
            // list, and either one is kept.
            if (_instance == null)
            {
                _instance = new TipoEmissaoListValue();
            }

            return _instance;
        }
        #endregion

        #region " Métodos Auxiliares "
        /// <summary>
        /// Adiciona os dados para mostrar a lista
        /// </summary>
        private void AddItems()
        {
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;

            // No blank entry, so E is index 0 and V index 1, matching TipoEmissaoEnum.
            this.Add(new NameValuePair("E", "Data de Emissão"));
            this.Add(new NameValuePair("V", "Data de Vencimento"));            
            
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
        #endregion

        #region " Métodos Estáticos "
        /// <summary>
        /// Retorna o código do TipoEmissao solicitado.
        /// </summary>
        public static string GetCodigo(TipoEmissaoEnum tipo)
        {
            return TipoEmissaoListValue.Get()[(int)tipo].Key;
        }

        /// <summary>
        /// Retorna o valor correspondente ao TipoEmissao.
        /// </summary>
        public static string GetValor(TipoEmissaoEnum tipo)
        {
            return TipoEmissaoListValue.Get()[(int)tipo].Value;
        }

        /// <summary>
        /// Retorna o enum do TipoEmissao
        /// </summary>
        public static TipoEmissaoEnum GetEnum(string tipo)
        {
            TipoEmissaoListValue retorno = TipoEmissaoListValue.Get();

            for (int i = 0; i < retorno.Count; i++)
            {
                if (retorno[i].Key == tipo)
                {
                    return (TipoEmissaoEnum)i;
                }
            }
    
            // An unknown code falls back to issue date.
            return TipoEmissaoEnum.DataEmissão;
        }
        #endregion
    }
}
