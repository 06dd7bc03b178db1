using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Core;
using Csla.Data;
using Otimiza;

using OtimizaCsla;
using OtimizaCoreSF;

using Mensagens = SIVPP_Mensagens.ResourcesFile;
namespace SIVPP.Library.Areas
{
    /// <summary>
    /// View SIVPP_Areas_View
    /// </summary>
    /// <remarks>
    /// Relação de áreas 
    ///   
    /// </remarks>
    [Serializable()]
    public class AreasViewListInfo : ReadOnlyListBase<AreasViewListInfo, AreasViewChildInfo>, IReportTotalRowCount 
    {
        private int _totalRowCount;

        /// <summary>
        /// Construtor Padrão
        /// <remarks>
        /// Construtor padrão da classe
        /// </remarks>
        /// </summary>
        private AreasViewListInfo()
        {
        }

        /// <summary>
        /// Lista filtrada
        /// <remarks>
        /// Lista dos objetos com o filtro informado
        /// </remarks>
        /// </summary>
        /// <param name="filter">Filtro desejado. Null resulta na consulta normal.</param>
        /// <returns>Retorna AreasViewListInfo</returns>
        public static AreasViewListInfo Get(string filter)
        {

            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Obtém as áreas ativas da empresa informada, ordenadas pelo nome
        /// </summary>
        /// <param name="empresaId">Id da empresa</param>
        /// <returns>Retorna AreasViewListInfo</returns>
        public static AreasViewListInfo GetAtivasPorEmpresaId(Guid empresaId)
        {
            return Get(String.Format(" Ativo = 1 AND Principal_EmpresaId = '{0}' ", empresaId), " NomeArea");
        }

        /// <summary>
        /// Recupera uma lista de AreasViewListInfo do servidor.
        /// </summary>
        /// <remarks>
        /// Verifica se o usuário tem autorizações para executar métodos dos objetos
        /// </remarks>
        /// <param name="filter">Filtro para ser utilizado.</param>
        /// <param name="sortOrder">Ordenação desejada.</param>
        /// <returns>Retorna AreasViewListInfo</returns>
        public static AreasViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Recupera uma lista de AreasViewListInfo do servidor.
        /// <remarks>
        /// Verifica se o usuário tem autorizações para executar métodos dos objetos
        /// </remarks>
        /// </summary>
        /// <param name="filter">Filtro para ser utilizado.</param>
        /// <param name="sortOrder">Ordenação desejada</param>
        /// <param name="rowStart">Representa o número da primeira linha desejada. Valores inferiores a 1 será tratado como 1</param>
        /// <param name="rowEnd">Representa o número da última linha desejada. Valores inferiores a 1 será tratado como zero e retornará todos os registros</param>
        /// <returns>Retorna AreasViewListInfo</returns>
        public static AreasViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<AreasViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Obtém a lista contendo a área com o Id informado.
        /// </summary>
        /// <param name="id">Id desejado</param>
        /// <returns>Retorna AreasViewListInfo</returns>
        public static AreasViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Obtém o Id do registro que atende ao filtro informado
        /// </summary>
        /// <param name="filter">Filtro para ser utilizado.</param>
        /// <returns>Retorna o Id encontrado ou Guid.Empty</returns>
        public static Guid GetId(string filter)
        {
            var projection = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
            return projection.Id;
        }

        /// <summary>
        /// Obtém a quantidade de registros que atendem ao filtro informado
        /// </summary>
        /// <param name="filter">Filtro para ser utilizado.</param>
        /// <returns>Retorna a quantidade de registros</returns>
        public static int GetCount(string filter)
        {
            var projection = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return projection.Count;
        }

        /// <summary>
        /// Obtém a lista de forma ordenada
        /// </summary>
        /// <returns>Retorna SortedBindingList com AreasViewChildInfo</returns>
        public SortedBindingList<AreasViewChildInfo> GetSortedList()
        {
            return new Csla.SortedBindingList<AreasViewChildInfo>(this);
        }

        /// <summary>
        /// Fetch para os métodos estáticos de recuperar a lista do servidor
        /// </summary>
        /// <param name="criteria">Critério de busca, onde o conteúdo deve ser subclasse de FilterCriteria</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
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
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Método para processar o select de busca com base no critério
        /// </summary>
        /// <param name="cn">SqlConnection</param>
        /// <param name="criteria">Critério de busca</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            if (!string.IsNullOrEmpty(criteria.Filter))
            {
                filter = " WHERE " + criteria.Filter;
            }

            string order = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                order = " ORDER BY " + criteria.SortOrder;
            }
            string selectSql = string.Empty;
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    selectSql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_Areas_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, order);
                }
                else
                {
                    selectSql = string.Format("SELECT TOP {3} * FROM " +
                                                    "(SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Areas_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                                                    order != string.Empty ? order : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                selectSql = string.Format("SELECT * FROM dbo.SIVPP_Areas_View WITH (NOLOCK) {0}{1}", filter, order);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = selectSql;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(AreasViewChildInfo.Get(dr));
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
            else
            {
                _totalRowCount = this.Count;
            }
        }

        /// <summary>
        /// Retorna o child da lista com base no Id
        /// </summary>
        /// <param name="id">ID desejado</param>
        public AreasViewChildInfo FindBy(Guid id)
        {
            foreach (AreasViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Obtém o total dos registros sendo considerados no filtro.
        /// </summary>
        /// <value>Valor da propriedade TotalRowCount</value>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        /// <summary>
        /// Critério utilizado para fazer parte do Filtro 
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart = 0;
            public int RowEnd = 0;
            public bool RetrieveTotalRowCount = false;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private string _filter = string.Empty;
            public int Count
            {
                get { return _count; }
            }
            private int _count;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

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

                    using(SqlCommand cm = cn.CreateCommand())
                    {
                        string selectSql = "SELECT count(*) FROM dbo.SIVPP_Areas_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            selectSql += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = selectSql;

                        object result = cm.ExecuteScalar();

                        if (result != null)//quando erro `retorna null
                        {
                            _count = (int) result;
                        }
                    }
                }
           }
        }

        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private string _filter;

            public Guid Id
            {
                get { return _id; }
            }
            private Guid _id = Guid.Empty;

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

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

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string selectSql = "SELECT Id FROM dbo.SIVPP_Areas_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            selectSql += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = selectSql;

                        object result = cm.ExecuteScalar();

                        if (result != null)//quando erro `retorna null
                        {
                            _id = (Guid)result;
                        }
                    }
                }
            }
        }

        #region Os métodos abaixo utilizam na lista padrão de resultados da SIVPP
        /// <summary>
        /// Obtém as áreas ativas da empresa informada, retornando a mensagem do processamento
        /// </summary>

        public static Mensagem TryGetAtivasPorEmpresaId(Guid empresaId, out AreasViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetAtivasPorEmpresaId(empresaId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }
        /// <summary>
        /// Obtém a lista com base no filtro informado
        /// </summary>

        public static Mensagem TryGet(string filter, out AreasViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGet(string filter, string sortOrder, out AreasViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out AreasViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGetById(Guid id, out AreasViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem mensagem = new Mensagem();
            count = 0;
            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion

        /// <summary>
        /// Obtém a lista das áreas com o nome informado
        /// </summary>
        public static AreasViewListInfo GetByName(string name)
        {
            return Get(string.Format("NomeArea = '{0}'", name == null ? null : name.Replace("'", "''")));
        }
    }
}
