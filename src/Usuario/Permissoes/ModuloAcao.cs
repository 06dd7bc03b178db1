using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using PrincipalLibrary;
using OtimizaCsla;

namespace SIVPP.Library.Usuario.Permissoes
{
    /// <summary>
    /// Contém propriedades de uma ação do modulo
    /// </summary>
    [Serializable]
    public class ModuloAcao
    {
        #region Propriedades
        /// <summary>
        /// Propriedade do nome do privilégio
        /// </summary>
        public string Nome
        {
            get { return _nome; }

            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_nome.Equals(value))
                {
                    _nome = value;
                }
            }
        }
        private string _nome = string.Empty;

        /// <summary>
        /// Se o usuário tem permissão para visualizar o modulo
        /// </summary>
        public bool Ativo
        {
            get { return _ativo; }

            set
            {
                if (!_ativo.Equals(value))
                {
                    _ativo = value;
                }
            }
        }
        private bool _ativo;

        /// <summary>
        /// Se o usuário tem poder de mudar o atributo ativo no privilégio
        /// </summary>
        public bool PermiteAlterar
        {
            get { return _permiteAlterar; }

            set
            {
                if (!_permiteAlterar.Equals(value))
                {
                    _permiteAlterar = value;
                }
            }
        }
        private bool _permiteAlterar = true;
        #endregion

        #region Construtor
        /// <summary>
        /// Construtor da classe modulo ação
        /// </summary>
        public ModuloAcao()
        {
        }
        #endregion
    }
}
