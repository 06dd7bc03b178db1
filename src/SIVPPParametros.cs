using System;
using System.IO;
using System.Security.Permissions;
using System.Configuration;

namespace SIVPP.Library
{
    [Serializable]
    public class SIVPPParametros
    {
        /// <summary>
        /// Retorna o nome da Aplicação SIVPP.
        /// </summary>
        public static string NomeAplicacaoSIVPP
        {
            get
            {
                return "SIVPP";
            }
        }

        /// <summary>
        /// Retorna o caminho da pasta da fotos.
        /// </summary>
        public static string PastaFotos
        {
            get
            {
                return ConfigurationManager.AppSettings["FotosCiv"];
            }
        }

        /// <summary>
        /// Retorna o link das fotos.
        /// </summary>
        public static string Http
        {
            get
            {
                return ConfigurationManager.AppSettings["FotosCipp"];
            }
        }

        /// <summary>
        /// Retorna o link da home page de notícias.
        /// </summary>
        public static string SIVPPNews
        {
            get
            {
                return ConfigurationManager.AppSettings["SIVPPNews"];
            }
        }

        /// <summary>
        /// Retorna o caminho onde o relatório será exportado.
        /// </summary>
        public static string CaminhoRelatorio
        {
            get
            {
                // Always ends with a separator, so a file name can be appended directly.
                string caminho = Path.GetTempPath() + "SIVPP\\";
                Directory.CreateDirectory(caminho);
                return caminho;
            }
        }

        /// <summary>
        /// Retorna o tamanho da pesquisa do componente intelligent.
        /// </summary>
        public static int TamanhoBuscaAutoComplete
        {
            get
            {
                int retorno = 0;

                // Throws NullReferenceException if the setting is missing; a non-numeric value
                // gives zero.
                int.TryParse(ConfigurationManager.AppSettings["TamanhoBuscaAutoComplete"].ToString(), out retorno);

                return retorno;
            }
        }

        /// <summary>
        /// Retorna o caminho da Internet Explorer para atendimento online para Cliente.
        /// </summary>
        public static string CaminhoUrlAtendimentoOnlineCliente
        {
            get
            {
                return ConfigurationManager.AppSettings["CaminhoUrlAtendimentoOnlineCliente"].ToString();
            }
        }

        /// <summary>
        /// Retorna o caminho da Internet Explorer para atendimento online para Empresa.
        /// </summary>
        public static string CaminhoUrlAtendimentoOnlineEmpresa
        {
            get
            {
                return ConfigurationManager.AppSettings["CaminhoUrlAtendimentoOnlineEmpresa"].ToString();
            }
        }

        /// <summary>
        /// Informam para o sistema que acesso da Foto é por meio de autenticação.
        /// </summary>
        public static bool PastaFotosRequerAutenticacao
        {
            get
            {
                bool retorno = false;

                // Missing or invalid values are read as false.
                bool.TryParse(ConfigurationManager.AppSettings["PastaFotosRequerAutenticacao"], out retorno);

                return retorno;
            }
        }

        /// <summary>
        /// Informam para o sistema o dominio acesso do diretorio das Fotos
        /// </summary>
        public static string PastaFotosDominio
        {
            get
            {
                return ConfigurationManager.AppSettings["PastaFotosDominio"];
            }
        }

        /// <summary>
        /// Informam para o sistema o usuário acesso do diretorio das Fotos
        /// </summary>
        public static string PastaFotosUsuario
        {
            get
            {
                return ConfigurationManager.AppSettings["PastaFotosUsuario"];
            }
        }

        /// <summary>
        /// Informam para o sistema a senha acesso do diretorio das Fotos
        /// </summary>
        public static string PastaFotosSenha
        {
            get
            {
                return ConfigurationManager.AppSettings["PastaFotosSenha"];
            }
        }

        /// <summary>
        /// Determina se a foto será tarjada na captura manual
        /// </summary>
        public static bool TarjarFotoManual
        {
            get
            {
                bool retorno = false;

                bool.TryParse(ConfigurationManager.AppSettings["TarjarFotoManual"], out retorno);

                return retorno;
            }
        }
    }
}
