using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

using PrincipalLibrary;
using OtimizaCsla;

namespace SIVPP.Library.Usuario.Permissoes
{
    /// <summary>
    /// Permissões conforme um módulo
    /// </summary>
    [Serializable()]
    public class ModuloPermissao : Csla.Core.BusinessBase
    {
        #region PROPRIEDADES

        /// <summary>
        /// Armazena o grupo ao qual o módulo pertence
        /// </summary>
        public string Grupo
        {
            get
            {
                return _grupo;
            }

            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_grupo.Equals(value))
                {
                    _grupo = value;
                    PropertyHasChanged("Grupo");
                }
            }
        }
        private string _grupo = string.Empty;

        /// <summary>
        /// Armazena o nome do módulo
        /// </summary>
        public string Modulo
        {
            get
            {
                return _modulo;
            }

            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_modulo.Equals(value))
                {
                    _modulo = value;
                    PropertyHasChanged("Modulo");
                }
            }
        }
        private string _modulo = string.Empty;

        /// <summary>
        /// Armazena lista de ações do módulo
        /// </summary>
        private List<ModuloAcao> _listaAcoes = new List<ModuloAcao>();
        public List<ModuloAcao> ListaAcoes
        {
            get { return _listaAcoes; }
        }

        /// <summary>
        /// Armazena as informações do privilégio para ação de visualização
        /// </summary>
        private ModuloAcao _visualizacao = new ModuloAcao();
        public ModuloAcao Visualizacao
        {
            get
            {
                return _visualizacao;
            }
        }

        /// <summary>
        /// Armazena se a ação de visualização é ativa ou não para determinado usuário
        /// </summary>
        public bool Visualizar
        {
            get
            {
                return _visualizacao.Ativo;
            }

            set
            {
                if (!_visualizacao.Ativo.Equals(value))
                {
                    _visualizacao.Ativo = value;
                    PropertyHasChanged("Visualizar");
                }
            }
        }

        /// <summary>
        /// Armazena se a ação de visualização existe dentro do módulo
        /// </summary>
        public bool VisualizarExiste
        {
            get
            {
                return !string.IsNullOrEmpty(_visualizacao.Nome);
            }
        }

        /// <summary>
        /// Armazena se a propriedade Visualizar pode ser alterada na interface
        /// </summary>
        public bool VisualizarPermiteAlterar
        {
            get
            {
                return _visualizacao.PermiteAlterar;
            }

            set
            {
                if (!_visualizacao.PermiteAlterar.Equals(value))
                {
                    _visualizacao.PermiteAlterar = value;
                    PropertyHasChanged("VisualizarPermiteAlterar");
                }
            }
        }

        public string VisualizarPermissaoNome
        {
            get
            {
                return _visualizacao.Nome;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_visualizacao.Nome.Equals(value))
                {
                    _visualizacao.Nome = value;
                    PropertyHasChanged("VisualizarPermissaoNome");
                }
            }
        }

        /// <summary>
        /// Armazena as informações do privilégio para ação de inclusão
        /// </summary>
        private ModuloAcao _inclusao = new ModuloAcao();
        public ModuloAcao Inclusao
        {
            get
            {
                return _inclusao;
            }
        }

        /// <summary>
        /// Armazena se a ação de inclusão é ativa ou não para determinado usuário
        /// </summary>
        public bool Incluir
        {
            get
            {
                return _inclusao.Ativo;
            }

            set
            {
                if (!_inclusao.Ativo.Equals(value))
                {
                    _inclusao.Ativo = value;
                    PropertyHasChanged("Incluir");
                }
            }
        }

        /// <summary>
        /// Armazena se a ação de inclusão existe dentro do módulo
        /// </summary>
        public bool IncluirExiste
        {
            get
            {
                return !string.IsNullOrEmpty(_inclusao.Nome);
            }
        }

        /// <summary>
        /// Armazena se a propriedade Incluir pode ser alterada na interface
        /// </summary>
        public bool IncluirPermiteAlterar
        {
            get
            {
                return _inclusao.PermiteAlterar;
            }

            set
            {
                if (!_inclusao.PermiteAlterar.Equals(value))
                {
                    _inclusao.PermiteAlterar = value;
                    PropertyHasChanged("IncluirPermiteAlterar");
                }
            }
        }

        public string IncluirPermissaoNome
        {
            get
            {
                return _inclusao.Nome;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_inclusao.Nome.Equals(value))
                {
                    _inclusao.Nome = value;
                    PropertyHasChanged("IncluirPermissaoNome");
                }
            }
        }

        /// <summary>
        /// Armazena as informações do privilégio para ação de edição
        /// </summary>
        private ModuloAcao _edicao = new ModuloAcao();
        public ModuloAcao Edicao
        {
            get
            {
                return _edicao;
            }
        }

        /// <summary>
        /// Armazena se a ação de edição é ativa ou não para determinado usuário
        /// </summary>
        public bool Editar
        {
            get
            {
                return _edicao.Ativo;
            }

            set
            {
                if (!_edicao.Ativo.Equals(value))
                {
                    _edicao.Ativo = value;
                    PropertyHasChanged("Editar");
                }
            }
        }

        /// <summary>
        /// Armazena se a ação de edição existe dentro do módulo
        /// </summary>
        public bool EditarExiste
        {
            get
            {
                return !string.IsNullOrEmpty(_edicao.Nome);
            }
        }

        /// <summary>
        /// Armazena se a propriedade Editar pode ser alterada na interface
        /// </summary>
        public bool EditarPermiteAlterar
        {
            get
            {
                return _edicao.PermiteAlterar;
            }

            set
            {
                if (!_edicao.PermiteAlterar.Equals(value))
                {
                    _edicao.PermiteAlterar = value;
                    PropertyHasChanged("EditarPermiteAlterar");
                }
            }
        }

        public string EditarPermissaoNome
        {
            get
            {
                return _edicao.Nome;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_edicao.Nome.Equals(value))
                {
                    _edicao.Nome = value;
                    PropertyHasChanged("EditarPermissaoNome");
                }
            }
        }

        /// <summary>
        /// Armazena as informações do privilégio para ação de exclusão
        /// </summary>
        private ModuloAcao _exclusao = new ModuloAcao();
        public ModuloAcao Exclusao
        {
            get
            {
                return _exclusao;
            }
        }

        /// <summary>
        /// Armazena se a ação de exclusão é ativa ou não para determinado usuário
        /// </summary>
        public bool Excluir
        {
            get
            {
                return _exclusao.Ativo;
            }

            set
            {
                if (!_exclusao.Ativo.Equals(value))
                {
                    _exclusao.Ativo = value;
                    PropertyHasChanged("Excluir");
                }
            }
        }

        /// <summary>
        /// Armazena se a ação de exclusão existe dentro do módulo
        /// </summary>
        public bool ExcluirExiste
        {
            get
            {
                return !string.IsNullOrEmpty(_exclusao.Nome);
            }
        }

        /// <summary>
        /// Armazena se a propriedade Excluir pode ser alterada na interface
        /// </summary>
        public bool ExcluirPermiteAlterar
        {
            get
            {
                return _exclusao.PermiteAlterar;
            }

            set
            {
                if (!_exclusao.PermiteAlterar.Equals(value))
                {
                    _exclusao.PermiteAlterar = value;
                    PropertyHasChanged("ExcluirPermiteAlterar");
                }
            }
        }

        public string ExcluirPermissaoNome
        {
            get
            {
                return _exclusao.Nome;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_exclusao.Nome.Equals(value))
                {
                    _exclusao.Nome = value;
                    PropertyHasChanged("ExcluirPermissaoNome");
                }
            }
        }

        /// <summary>
        /// Armazena as informações do privilégio para ação de execução
        /// </summary>
        private ModuloAcao _execucao = new ModuloAcao();
        
        /// <summary>
        /// Armazena se a ação de execução é ativa ou não para determinado usuário
        /// </summary>
        public bool Executar
        {
            get
            {
                return _execucao.Ativo;
            }

            set
            {
                _execucao.Ativo = value;
                PropertyHasChanged("Executar");
            }
        }

        /// <summary>
        /// Armazena se a ação de Execução existe dentro do módulo
        /// </summary>
        public bool ExecutarExiste
        {
            get
            {
                return !string.IsNullOrEmpty(_execucao.Nome);
            }
        }

        /// <summary>
        /// Armazena se a propriedade Executar pode ser alterada na interface
        /// </summary>
        public bool ExecutarPermiteAlterar
        {
            get
            {
                return _execucao.PermiteAlterar;
            }

            set
            {
                if (!_execucao.PermiteAlterar.Equals(value))
                {
                    _execucao.PermiteAlterar = value;
                    PropertyHasChanged("ExecutarPermiteAlterar");
                }
            }
        }

        public string ExecutarPermissaoNome
        {
            get
            {
                return _execucao.Nome;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_execucao.Nome.Equals(value))
                {
                    _execucao.Nome = value;
                    PropertyHasChanged("ExecutarPermissaoNome");
                }
            }
        }

        #endregion

        #region CONSTRUTORES

        /// <summary>
        /// Construtor da classe ModuloPermissao
        /// </summary>
        /// <param name="grupo">grupo em que o módulo se encontra</param>
        public ModuloPermissao(string grupo)
        {
            _grupo = grupo;
            
            _listaAcoes.Add(_visualizacao);
            _listaAcoes.Add(_inclusao);
            _listaAcoes.Add(_edicao);
            _listaAcoes.Add(_exclusao);
            _listaAcoes.Add(_execucao);
        }

        #endregion
    }
}
