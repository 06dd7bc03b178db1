using System;
using System.Data.SqlClient;
using System.Configuration;
using CoreLibrary.Connector;

namespace SIVPP.Library
{
    /// <summary>
    /// Classe responsável pela manupulação dos bancos de dados de toda a solução.
    /// </summary>
    [Serializable]
    public class Database
    {
        // The runtime's AppSettings are read-only (Mono gives a new copy at each read): they are read once into this copy, which the setters write to.
        private static class ConfigurationManager { public static readonly System.Collections.Specialized.NameValueCollection AppSettings = new System.Collections.Specialized.NameValueCollection(System.Configuration.ConfigurationManager.AppSettings); }

        #region Atributos

        /// <summary>
        /// Armazena o OtmSqlConnector do Banco SIVPP.
        /// </summary>
        private static OtmSqlConnector _sivpp;

        /// <summary>
        /// Armazena a Connection String do banco Historico.
        /// </summary>
        private static string _historicoConnection = string.Empty;

        /// <summary>
        /// Armazena a Connection String da Base de CEP´s.
        /// </summary>
        private static string _cepConnection = string.Empty;

        #endregion Atributos

        #region Propriedades

        /// <summary>
        /// Armazena a Connection String do Log gravado na tabela SqlLog.
        /// </summary>
        public static string SqlLogConnection
        {
            // Writes go only to the in-memory AppSettings of this process, not to the
            // configuration file.
            get { return ConfigurationManager.AppSettings["SqlLogConnectionString"]; }
            set { ConfigurationManager.AppSettings["SqlLogConnectionString"] = value; }
        }

        /// <summary>
        /// Armazena a Connection string do banco SIVPP.
        /// </summary>
        public static string SivppConnection
        {
            get
            {
                return ConfigurationManager.AppSettings["SIVPP2ConnectionString"];
            }

            set
            {
                ConfigurationManager.AppSettings["SIVPP2ConnectionString"] = value;
            }
        }

        /// <summary>
        /// Armazena a Connection string do banco SIVPP Historico.
        /// </summary>
        public static string SivppHistoricoConnection
        {
            get
            {
                return ConfigurationManager.AppSettings["SIVPP2HistoricoConnectionString"];
            }

            set
            {
                ConfigurationManager.AppSettings["SIVPP2HistoricoConnectionString"] = value;
            }
        }

        /// <summary>
        /// Armazena a Connection String da Base de CEP´s.
        /// </summary>
        public static string CepConnection
        {
            get
            {
                // Cached after the first read; if the setting is missing the cache stays null and
                // is never retried.
                if (_cepConnection == string.Empty)
                {
                    _cepConnection = ConfigurationManager.AppSettings["CepConnectionString"];
                }

                return _cepConnection;
            }
        }

        /// <summary>
        /// Armazena a Connection string do Banco Financeiro.
        /// </summary>
        public static string FinanceiroConnection
        {
            get
            {
                return ConfigurationManager.AppSettings["FinanceiroConnectionString"];
            }

            set
            {
                ConfigurationManager.AppSettings["FinanceiroConnectionString"] = value;
            }
        }

        /// <summary>
        /// Armazena a Connection string do Banco Financeiro Historico.
        /// </summary>
        public static string FinanceiroHistoricoConnection
        {
            get
            {
                return ConfigurationManager.AppSettings["HistoricoConnectionString"];
            }

            set
            {
                ConfigurationManager.AppSettings["HistoricoConnectionString"] = value;
            }
        }

        /// <summary>
        /// Propriedade que armazena a string de conexão com banco de dados SqlLog.
        /// </summary>
        public static string SqlLogConnectionString
        {
            get
            {
                    return ConfigurationManager.AppSettings["SqlLogConnectionString"];
            }
            set
            {
                ConfigurationManager.AppSettings["SqlLogConnectionString"] = value;
            }

        }

        /// <summary>
        /// Reads and writes the same setting as RestWSLogConnections.
        /// </summary>
        public static string RestWSLogConnection
        {
            get
            {
                return RestWSLogConnections;
            }

            set
            {
                ConfigurationManager.AppSettings["RestWSLogConnectionString"] = value;
            }

        }
        /// <summary>
        /// Propriedade que armazena a string de conexão com banco de dados de log do RestWS.
        /// </summary>
        public static string RestWSLogConnections
        {
            get
            {
                return ConfigurationManager.AppSettings["RestWSLogConnectionString"];
            }
        }
        /// <summary>
        /// Armazena a Connection string do Banco ITL.
        /// </summary>
        public static string ITLConnection
        {
            get
            {
                return ConfigurationManager.AppSettings["ITLConnectionString"];
            }

            set
            {
                ConfigurationManager.AppSettings["ITLConnectionString"] = value;
            }
        }

        /// <summary>
        /// Estrutura de dados para acesso as tabelas do Banco de dados SIVPP.
        /// </summary>
        public static OtmSqlConnector SIVPP
        {
            // Created once from the connection string current at first use; later changes to
            // SivppConnection do not affect this instance.
            get 
            {
                //Caso ainda não tenha sido inicializado.
                if (_sivpp == null)
                {
                    _sivpp = new OtmSqlConnector(SivppConnection);
                }

                return _sivpp; 
            }
        }

        /// <summary>
        /// Armazena a Connection String do banco Historico.
        /// </summary>
        public static string HistoricoConnection
        {
            // Shares the "HistoricoConnectionString" setting with FinanceiroHistoricoConnection,
            // and this is also the connection the update uses for the Historico database.
            get
            {
                // Cached once non-empty; a value from the setter replaces both the cache and the
                // setting.
                if (_historicoConnection == string.Empty)
                {
                    _historicoConnection = ConfigurationManager.AppSettings["HistoricoConnectionString"];
                }

                return _historicoConnection;
            }
            set
            {
                _historicoConnection = value;
                ConfigurationManager.AppSettings["HistoricoConnectionString"] = _historicoConnection;
            }
        }

        #endregion Propriedades
    }
}
