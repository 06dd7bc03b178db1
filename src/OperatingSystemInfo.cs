using System;
using System.Management;
using Otimiza;
using System.Collections.ObjectModel;
namespace SIVPP.Library
{
    /// <summary>
    /// Classe que armazena informações do Sistema Operacional.
    /// </summary>
    public class OperatingSystemInfo : CustomDictionary<string, string>
    {
        #region Atributos
        
        /// <summary>
        /// Armazena o nome do SO.
        /// </summary>
        private static string _nomeSistemaOperacional = string.Empty;

        /// <summary>
        /// Armazena a Versão do SO.
        /// </summary>
        private static string _versaoSistemaOperacional = string.Empty;
        
        #endregion Atributos

        #region Propriedades
        
        /// <summary>
        /// Propriedade que retorna o Nome do Sistema Operacional.
        /// </summary>
        public static string NomeSistemaOperacional
        {
            get
            {
                return _nomeSistemaOperacional;
            }
        }

        /// <summary>
        /// Propriedade que retorna a Versão do Sistema Operacional.
        /// </summary>
        public static string VersaoSistemaOperacional
        {
            get
            {
                return _versaoSistemaOperacional;
            }
        }
        
        #endregion Propriedades
        
        #region Métodos

        /// <summary>
        /// Inicializa os dados estáticos da classe.
        /// </summary>
        public static void Inicializar()
        {
            // Any WMI failure is ignored, leaving name and version as empty strings.
            try
            {
                // Keys are WMI property names of Win32_OperatingSystem, such as "Caption" and
                // "Version".
                KeyedCollection<string, System.Collections.Generic.KeyValuePair<string, string>> dados = new OperatingSystemInfo();

                _nomeSistemaOperacional = dados["Caption"].Value;
                _versaoSistemaOperacional = dados["Version"].Value;
            }
            catch
            {
                
            }
        }
        
        #endregion Métodos
        
        #region Construtores
        
        /// <summary>
        /// Construtor padrão.
        /// </summary>
        public OperatingSystemInfo()
        {
            // Only properties with a non-null value are added, so a key looked up later may be
            // missing.
            ManagementClass mc = new ManagementClass("Win32_OperatingSystem");

            // With more than one instance, a repeated property name would be added twice.
            foreach (ManagementObject mo in mc.GetInstances())
            {
                foreach (PropertyData properties in mo.Properties)
                {
                    if (properties.Value != null)
                    {
                        this.Add(properties.Name, properties.Value.ToString());
                    }
                }
            }
        }
        
        #endregion Construtores
    }
}
