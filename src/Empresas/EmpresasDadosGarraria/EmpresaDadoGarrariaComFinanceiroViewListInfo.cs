using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Csla;
using Csla.Core;
using Csla.Data;
using TalberiaCsla;
using TalberiaCoreSF;

namespace SIVPP.Library.Empresas.EmpresasDadosGarraria
{
    [Serializable()]
    public class EmpresaDadoGarrariaComFinanceiroViewListInfo : ReadOnlyListBase<EmpresaDadoGarrariaComFinanceiroViewListInfo, EmpresaDadoGarrariaComFinanceiroViewChildInfo>, IReportTotalRowCount
    {
        #region Propriedades

        #region [Private]

        private int _totalRowCount;

        #endregion

        #region [Public]

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #endregion

        #region Construtores

        private EmpresaDadoGarrariaComFinanceiroViewListInfo()
        { }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Classe que retorna uma lista, que possuem os itens que respeitam os critérios do filtro passado como parâmetro.
        /// </summary>
        /// <param name="filter">Expressão lambda que será decodificada pelo FilterParser</param>
        /// <returns>Retorna uma lista (instância de EmpresaDadoGarrariaComFinanceiroViewListInfo), que possuem os itens que respeitam os critérios do filtro passado como parâmetro.</returns>
        public static EmpresaDadoGarrariaComFinanceiroViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Classe que retorna uma lista, que possuem os itens que respeitam os critérios do filtro passado como parâmetro.
        /// </summary>
        /// <param name="filter">Expressão lambda que será decodificada pelo FilterParser</param>
        /// <param name="sortOrder">Expressão contendo o campo da tabela pelo qual deseja ordenar o retorno e também os valores possíveis são ASC e DESC para determinar se a ordenção será crescente ou decrescente</param>
        /// <returns>Retorna uma lista (instância de EmpresaDadoGarrariaComFinanceiroViewListInfo), que possuem os itens que respeitam os critérios do filtro passado como parâmetro.</returns>
        public static EmpresaDadoGarrariaComFinanceiroViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Classe que retorna uma lista, que possuem os itens que respeitam os critérios do filtro passado como parâmetro.
        /// </summary>
        /// <param name="filter">Expressão lambda que será decodificada pelo FilterParser</param>
        /// <param name="sortOrder">Expressão contendo o campo da tabela pelo qual deseja ordenar o retorno e também os valores possíveis são ASC e DESC para determinar se a ordenção será crescente ou decrescente</param>
        /// <param name="rowStart">Índice da primeira linha a ser retornada da consulta</param>
        /// <param name="rowEnd">Índice da última linha a ser retornada da consulta</param>
        /// <returns>Retorna uma lista (instância de EmpresaDadoGarrariaComFinanceiroViewListInfo), que respeitam os critérios do filtro passado como parâmetro.</returns>
        public static EmpresaDadoGarrariaComFinanceiroViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<EmpresaDadoGarrariaComFinanceiroViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Essa classe retorna uma lista que contém os itens que estão contidos com o filtro passado como parâmetro.
        /// </summary>
        /// <param name="principal_EmpresasId">Identificador da pessoa física ou pessoa jurídica</param>
        /// <returns>Retorna a lista filtrada (instância de EmpresaDadoGarrariaComFinanceiroViewListInfo), contendo os itens correspondentes</returns>
        public static EmpresaDadoGarrariaComFinanceiroViewListInfo GetByPrincipal_EmpresasId(Guid principal_EmpresasId)
        {
            return Get(FilterParser.Format("Principal_EmpresasId = '{0}'", principal_EmpresasId.ToString()));
        }

        /// <summary>
        /// Essa classe retorna uma lista que contém os itens que estão contidos com o filtro passado como parâmetro.
        /// </summary>
        /// <param name="cpfCnpj">CPF ou CNPJ da pessoa física ou pessoa jurídica</param>
        /// <returns>Retorna a lista filtrada (instância de EmpresaDadoGarrariaComFinanceiroViewListInfo), contendo os itens correspondentes</returns>
        public static EmpresaDadoGarrariaComFinanceiroViewListInfo GetByCpfCnpj(string cpfCnpj)
        {
            return Get(FilterParser.Format("CpfCnpj = '{0}'", cpfCnpj));
        }

        /// <summary>
        /// Essa classe retorna o campo que possui o campo id do item que pertence a lista
        /// e que é correspondente.
        /// </summary>
        /// <param name="filter">Expressão lambda que será decodificada pelo FilterParser</param>
        /// <returns>Retorna o campo Principal_EmpresasId (Guid) do item que pertence a lista e é correspondente ao id passado como parâmetro</returns>
        public static Guid GetPrincipal_EmpresasId(string filter)
        {
            return DataPortal.Execute<GetPrincipal_EmpresasIdCommand>(new GetPrincipal_EmpresasIdCommand(filter)).Principal_EmpresasId;
        }

        /// <summary>
        /// Essa classe retorna a quantidade de itens presentes na lista que é correspondente aos critérios do filtro passado como parâmetro
        /// </summary>
        /// <param name="filter">Expressão lambda que será decodificada pelo FilterParser</param>
        /// <returns>Retorna a quantidade de itens presentes na lista que é correspondente aos critérios do filtro passado como parâmetro</returns>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Essa classe, cria uma lista de elementos que podem ser ordenados e depois fazer o Data Bind.
        /// </summary>
        /// <returns>Retorna uma lista ordenada de elementos (instância de Csla.SortedBindingList), que está habilitada para fazer Bind da lista utilizando a classe DataGridView.</returns>
        public SortedBindingList<EmpresaDadoGarrariaComFinanceiroViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<EmpresaDadoGarrariaComFinanceiroViewChildInfo>(this);
        }

        /// <summary>
        /// Esse membro, recupera os dados do banco de dados (tabela), e os converte em elementos dessa lista, que conterá
        /// todos os elementos retornados. Como se estivesse executando um SELECT sobre a tabela de parâmetro.
        /// </summary>
        /// <param name="criteria">Parâmetro interno que funciona juntamente com o comando SELECT.</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Esse membro, executa o comando do SQL, que irá buscar os elementos no banco de dados, de acordo
        /// com o filtro passado como parâmetro a esse método. Já existem funções para esta finalidade (GetByXxxx), que chamam esse
        /// método. No caso do SELECT ser executado com parâmetros <> de vazio, então a opção escolhida será a paginação com o comando TOP.
        /// Caso seja passado o número de página e sendo <> de vazio, será utilizado o comando TOP.
        /// Caso não sejam passados nenhum parâmetro, então será montado apenas o comando SELECT sem filtrar a busca no banco de dados.
        /// </summary>
        /// <param name="cn">Conexão com o banco de dados</param>
        /// <param name="criteria">Expressão contendo o filtro a ser utilizado na pesquisa</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;

            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sortOrder = string.Empty;

            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string commandText = string.Empty;

            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    commandText = "SELECT TOP {3} * FROM dbo.SIVPP_EmpresasDadosGarrariaComFinanceiro_View WITH (NOLOCK) {1}{0}";
                }
                else
                {
                    commandText = "SELECT TOP {3} * FROM (" +
                                  "SELECT ROW_NUMBER() OVER (" + (sortOrder != string.Empty ? "{0}" : " ORDER BY (SELECT NULL)") + ") AS Row, * FROM dbo.SIVPP_EmpresasDadosGarrariaComFinanceiro_View WITH (NOLOCK) {1}) as Result " +
                                  "WHERE Row >= {2} AND Row <= {3}";
                }
                commandText = String.Format(commandText, sortOrder, filter, criteria.RowStart, criteria.RowEnd);
            }
            else commandText = String.Format("SELECT * FROM dbo.SIVPP_EmpresasDadosGarrariaComFinanceiro_View WITH (NOLOCK) {0}{1}", filter, sortOrder);

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = commandText;

                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(EmpresaDadoGarrariaComFinanceiroViewChildInfo.Get(dr));
                    }
                }
            }

            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else _totalRowCount = this.Count;
        }

        /// <summary>
        /// Esse membro procura por um elemento na lista de acordo com os parâmetros passados a ele.
        /// </summary>
        /// <param name="principal_EmpresasId">Identificador da pessoa física ou pessoa jurídica</param>
        /// <returns>Retorna o elemento que está contido na coleção (ou lançar uma exceção caso não exista)</returns>
        public EmpresaDadoGarrariaComFinanceiroViewChildInfo FindBy(Guid principal_EmpresasId)
        {
            foreach (EmpresaDadoGarrariaComFinanceiroViewChildInfo item in this)
            {
                if (item.Principal_EmpresasId.Equals(principal_EmpresasId))
                {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region Seção de métodos compartilhados de maneira estática

        #region Try Catch

        #region Get

        /// <summary>
        /// Tenta retornar uma lista, que possuem os itens que respeitam os critérios do filtro passado como parâmetro.
        /// </summary>
        /// <param name="filter">Expressão lambda que será decodificada pelo FilterParser</param>
        /// <param name="businessObject">Retorna o elemento através do parâmetro de saída se possível.</param>
        /// <returns>Se o elemento for encontrado, então não será nulo</returns>
        public static Mensagem TryGet(string filter, out EmpresaDadoGarrariaComFinanceiroViewListInfo businessObject)
        {
            Mensagem m = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter);
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref m);
            }

            return m;
        }

        /// <summary>
        /// Tenta retornar uma lista, que possuem os itens que respeitam os critérios do filtro passado como parâmetro.
        /// </summary>
        /// <param name="filter">Expressão lambda que será decodificada pelo FilterParser</param>
        /// <param name="sortOrder">Expressão contendo o campo da tabela pelo qual deseja ordenar o retorno e também os valores possíveis são ASC e DESC para determinar se a ordenção será crescente ou decrescente</param>
        /// <param name="businessObject">Retorna o elemento através do parâmetro de saída se possível.</param>
        /// <param name="mensagem">Retorna null se não houve nenhuma exceção. Caso contrário, retornará a mensagem</param>
        /// <returns>Se o elemento for encontrado, retornará verdadeiro; caso contrário, será falso.</returns>
        public static bool TryGet(string filter, string sortOrder, out EmpresaDadoGarrariaComFinanceiroViewListInfo businessObject, out Mensagem mensagem)
        {
            mensagem = null;
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder);
                return true;
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
                return false;
            }
        }

        /// <summary>
        /// Tenta retornar uma lista, que possuem os itens que respeitam os critérios do filtro passado como parâmetro.
        /// </summary>
        /// <param name="filter">Expressão lambda que será decodificada pelo FilterParser</param>
        /// <param name="sortOrder">Expressão contendo o campo da tabela pelo qual deseja ordenar o retorno e também os valores possíveis são ASC e DESC para determinar se a ordenção será crescente ou decrescente</param>
        /// <param name="rowStart">Índice da primeira linha a ser retornada da consulta</param>
        /// <param name="rowEnd">Índice da última linha a ser retornada da consulta</param>
        /// <param name="businessObject">Retorna o elemento através do parâmetro de saída se possível.</param>
        /// <param name="mensagem">Retorna null se não houve nenhuma exceção. Caso contrário, retornará a mensagem</param>
        /// <returns>Se o elemento for encontrado, retornará verdadeiro; caso contrário, será falso.</returns>
        public static bool TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out EmpresaDadoGarrariaComFinanceiroViewListInfo businessObject, out Mensagem mensagem)
        {
            mensagem = null;
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
                return true;
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
                return false;
            }
        }

        #endregion

        #region GetByPrincipal_EmpresasId

        /// <summary>
        /// Tenta retornar uma lista que contém os itens que estão contidos com o filtro passado como parâmetro.
        /// </summary>
        /// <param name="businessObject">Retorna o elemento através do parâmetro de saída se possível.</param>
        /// <param name="principal_EmpresasId">Identificador da pessoa física ou pessoa jurídica</param>
        /// <param name="mensagem">Retorna null se não houve nenhuma exceção. Caso contrário, retornará a mensagem</param>
        /// <returns>Se o elemento for encontrado, retornará verdadeiro; caso contrário, será falso.</returns>
        public static bool TryGetByPrincipal_EmpresasId(Guid principal_EmpresasId, out EmpresaDadoGarrariaComFinanceiroViewListInfo businessObject, out Mensagem mensagem)
        {
            mensagem = null;
            businessObject = null;

            try
            {
                businessObject = GetByPrincipal_EmpresasId(principal_EmpresasId);
                return true;
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
                return false;
            }
        }

        #endregion

        #region GetCount

        /// <summary>
        /// Tenta retornar a quantidade de itens presentes na lista que é correspondente aos critérios do filtro passado como parâmetro
        /// </summary>
        /// <param name="filter">Expressão lambda que será decodificada pelo FilterParser</param>
        /// <param name="count">Retorna a quantidade de itens através do parâmetro de saída se possível.</param>
        /// <param name="mensagem">Retorna null se não houve nenhuma exceção. Caso contrário, retornará a mensagem</param>
        /// <returns>Se o elemento for encontrado, retornará verdadeiro; caso contrário, será falso.</returns>
        public static bool TryGetCount(string filter, out int count, out Mensagem mensagem)
        {
            mensagem = null;
            count = 0;

            try
            {
                count = GetCount(filter);
                return true;
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
                return false;
            }
        }

        #endregion

        #region GetByCpfCnpj

        /// <summary>
        /// Tenta retornar uma lista que contém os itens que estão contidos com o filtro passado como parâmetro.
        /// </summary>
        /// <param name="filter">Expressão lambda que será decodificada pelo FilterParser</param>
        /// <param name="businessObject">Retorna o elemento através do parâmetro de saída se possível.</param>
        /// <returns>Se o elemento for encontrado, não será nulo</returns>
        public static Mensagem TryGetByCpfCnpj(string filter, out EmpresaDadoGarrariaComFinanceiroViewListInfo businessObject)
        {
            Mensagem m = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetByCpfCnpj(filter);
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref m);
            }

            return m;
        }

        #endregion

        #endregion

        #endregion

        #region Classes auxiliares

        /// <summary>
        /// Classe criada para auxiliar na filtragem da lista que será passada para busca no banco de dados.
        /// O servidor de dados, receberá esse valor como parâmetro.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            /// <summary>
            /// Essa é o construtor da classe auxiliar FilterCriteria. Essa classe, server como auxiliar,
            /// nas ações de filtragem de dados
            /// </summary>
            /// <param name="filter">Expressão que será utilizada para realizar a filtragem dos dados</param>
            /// <param name="rowStart">Número da primeira linha a ser retornada pelo sistema</param>
            /// <param name="rowEnd">Número da última linha a ser retornada pelo sistema</param>
            /// <param name="retrieveTotalRowCount">Determina se haverá a busca do número total de linhas desconsiderando a paginação (parâmetros rowStart e rowEnd).</param>
            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        /// <summary>
        /// Encapsula o processo de contagem de itens da tabela SIVPP_EmpresasDadosGarrariaComFinanceiro_View
        /// por meio de uma classe para posterior chamada via comando ao DataPortal.
        /// </summary>
        [Serializable]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            public int Count { get { return _count; } }

            private string _filter = string.Empty;

            /// <summary>
            /// Construtor padrão da classe GetCountCommand.
            /// </summary>
            /// <param name="filter">Filtro a ser aplicado na pesquisa.</param>
            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Executa o comando de contagem no banco de dados.
            /// </summary>
            protected override void DataPortal_Execute()
            {

                using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string commandText = "SELECT count(*) FROM dbo.SIVPP_EmpresasDadosGarrariaComFinanceiro_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = commandText;

                        object result = cmd.ExecuteScalar();

                        if (result != null)
                        {
                            _count = (int)result;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Encapsula o processo de obtenção do número de identificação do item da tabela SIVPP_EmpresasDadosGarrariaComFinanceiro_View
        /// por meio de uma classe para posterior chamada via comando ao DataPortal.
        /// </summary>
        [Serializable]
        private class GetPrincipal_EmpresasIdCommand : CommandBase
        {
            private string _filter;

            private Guid _principal_EmpresasId = Guid.Empty;
            public Guid Principal_EmpresasId { get { return _principal_EmpresasId; } }

            /// <summary>
            /// Construtor padrão da classe GetPrincipal_EmpresasIdCommand.
            /// </summary>
            /// <param name="filter">Filtro a ser aplicado na pesquisa.</param>
            public GetPrincipal_EmpresasIdCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Executa o comando de obtenção do identificador no banco de dados.
            /// </summary>
            protected override void DataPortal_Execute()
            {

                using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string commandText = "SELECT Principal_EmpresasId FROM dbo.SIVPP_EmpresasDadosGarrariaComFinanceiro_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = commandText;

                        object result = cmd.ExecuteScalar();

                        if (result != null)
                        {
                            _principal_EmpresasId = (Guid)result;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
