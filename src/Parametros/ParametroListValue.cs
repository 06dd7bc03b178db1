using System;
using System.Data.SqlClient;
using Csla;
using OtimizaCsla;
using Csla.Data;

namespace SIVPP.Library.Parametros
{
    /// <summary>
    /// Class <see cref="ParametroListValue" />
    /// </summary>
    [Serializable]
    public class ParametroListValue : NameValueListBase<string, string>
    {
        private static ParametroListValue _instance;
        private ParametroListValue()
        {
            /// Carrega a lista com os tipos de nota
            AddItems();
        }

        public static ParametroListValue Get()
        {
            if (_instance == null)
                _instance = new ParametroListValue();

            return _instance;
        }

        /// <summary>
        /// Retorna o código referência acional a enumeração de tipos de nota fiscal
        /// </summary>
        public static string GetCodigo(ParametrosTipos nfTipo)
        {
            return Get()[(int)nfTipo].Key;
        }

        /// <summary>
        /// Retorna o texto descritivo referência a enumeração de tipos de nota fiscal
        /// </summary>
        public static string GetValor(ParametrosTipos nfTipo)
        {
            return Get()[(int)nfTipo].Value;
        }

        /// <summary>
        /// Retorna o valor enum relacionado a chave passado no parametro
        /// </summary>
        public static ParametrosTipos GetEnum(string chave)
        {
            ParametroListValue listaNotaFiscalTipo = Get();
            for (int i = 0; i < listaNotaFiscalTipo.Count; i++)
                if (listaNotaFiscalTipo[i].Key == chave)
                    return (ParametrosTipos)i;

            throw new Exception("Tipo de nota fiscal não permitido.");
        }

        /// <summary>
        /// Adiciona itens ao collection
        /// </summary>
        private void AddItems()
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            /// Cria um par key->value na collection com valores iguais aos da enumeração Tipos de 
            /// nota fiscal
            Add(new NameValuePair("NO", "Emissão de NFS-e"));
            Add(new NameValuePair("NP", "Emissão de nota fiscal em papel"));

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }
    }
}
