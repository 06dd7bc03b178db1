using Csla;
using Csla.Core;
using Csla.Data;
using TalberiaCsla;
using TalberiaCoreSF;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace SIVPP.Library.DocumentosPendenteEnvio
{
    [Serializable()]
    public class DocumentoPendenteEnvioViewListInfo : ReadOnlyListBase<DocumentoPendenteEnvioViewListInfo, DocumentoPendenteEnvioViewChildInfo>, IReportTotalRowCount
    {
        #region >>> FilterCriteria <<<
        [Serializable]
        class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #endregion
        #region >>> Factory Methods <<<

        private DocumentoPendenteEnvioViewListInfo()
        {
            //Construtor.
        }

        /// <summary>
        /// Executa a seleção de todos os registros da coleção e permite realizar uma filtragem através de um text Sql filter.
        /// </summary>
        /// <param name="filter">Filtro do SQL a ser aplicado.</param>
        /// <returns>Uma instância da coleção que foi processada.</returns>
        public static DocumentoPendenteEnvioViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Executa a seleção de todos os registros da coleção e permite realizar uma filtragem através de um text Sql filter.
        /// </summary>
        /// <param name="filter">Filtro do SQL a ser aplicado.</param>
        /// <param name="sortOrder">Ordem de apresentação da lista.</param>
        /// <returns>Uma instância da coleção que foi processada.</returns>
        public static DocumentoPendenteEnvioViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Executa a seleção de todos os registros da coleção e permite realizar uma filtragem através de um text Sql filter.
        /// </summary>
        /// <param name="filter">Filtro do SQL a ser aplicado.</param>
        /// <param name="sortOrder">Ordem de apresentação da lista.</param>
        /// <returns>Uma instância da coleção que foi processada.</returns>
        public static DocumentoPendenteEnvioViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<DocumentoPendenteEnvioViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Seleciona um registro através do seu Id.
        /// </summary>
        /// <param name="id">Id do registro.</param>
        /// <returns>Objeto selecionado.</returns>
        public static DocumentoPendenteEnvioViewListInfo GetById(Guid id)
        {
            return DocumentoPendenteEnvioViewListInfo.Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }


        /// <summary>
        /// Seleciona o Id de um registro através de uma condição filter.
        /// </summary>
        /// <param name="filter">Fitro do SQL que será aplicado para retornar apenas um registro.</param>
        /// <returns>Id da entidade retornada.</returns>
        public static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        /// <summary>
        /// Retorna o total de registros através de uma condição filter.
        /// </summary>
        /// <param name="filter">Fitro do SQL que será aplicado.</param>
        /// <returns>Total de registros.</returns>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Retorna um Sorted que dará suporte as colunas que permitirão/usam ordenação.
        /// </summary>
        /// <returns>Retorna um Sorted que dará suporte as colunas que permitirão/usam ordenação.</returns>
        public SortedBindingList<DocumentoPendenteEnvioViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<DocumentoPendenteEnvioViewChildInfo>(this);
        }
        #endregion

        #region >>> Data Access - Fetch <<<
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

            string sql = string.Empty;
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    sql = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_DocumentosPendenteEnvio_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_DocumentosPendenteEnvio_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                sql = string.Format("SELECT * FROM dbo.SIVPP_DocumentosPendenteEnvio_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = sql;

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(DocumentoPendenteEnvioViewChildInfo.Get(dr));
                    }
                }
            }

            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = DocumentoPendenteEnvioViewListInfo.GetCount(criteria.Filter);
                }
            }
            else
            {
                _totalRowCount = Count;
            }
        }

        #endregion

        #region >>> GetCommands <<<
        [Serializable]
        class GetCountCommand : CommandBase
        {
            private string _filter = string.Empty;
            private int _count;

            public int Count
            {
                get { return _count; }
            }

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

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sql = "SELECT count(*) FROM dbo.SIVPP_DocumentosPendenteEnvio_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;
                        object count = cm.ExecuteScalar();

                        if (count != null)
                        {
                            this._count = (int)count;
                        }
                    }
                }
            }
        }

        [Serializable]
        class GetIdCommand : CommandBase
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
                        string sql = "SELECT Id FROM dbo.SIVPP_DocumentosPendenteEnvio_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;
                        object id = cm.ExecuteScalar();

                        if (id != null)
                        {
                            this._id = (Guid)id;
                        }
                    }
                }
            }
        }
        #endregion

        #region >>> Talberia List framework settings <<<
        /// <summary>
        /// Total de registros processados pelo Data Portal.
        /// </summary>
        private int _totalRowCount;

        /// <summary>
        /// Seleciona um registro da lista de resultado pesquisado pelo Data Portal, devido a criteria Id.
        /// </summary>
        /// <param name="id">Id a ser pesquisado(a).</param>
        /// <returns>Registro selecionado.</returns>
        public DocumentoPendenteEnvioViewChildInfo FindBy(Guid id)
        {
            foreach (DocumentoPendenteEnvioViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Indica o total de registros processados pelo Data Portal, quando o mesmo trata de paginação.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        #endregion

        #region >>> Metodos TryGetXXX <<<
        /// <summary>
        /// Execute a seleção de todos os registros da coleção e permite realizar uma filtragem através de um text Sql filter.
        /// </summary>
        /// <param name="filter">Filtro do SQL a ser aplicado.</param>
        /// <param name="businessObject">Retorno de uma instância classe que foi processada.</param>
        /// <returns>Objeto de mensagem instanciado no entidade UI.</returns>
        public static Mensagem TryGet(string filter, out DocumentoPendenteEnvioViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = DocumentoPendenteEnvioViewListInfo.Get(filter);
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Executa a seleção de todos os registros da coleção e permite realizar uma filtragem através de um text Sql filter.
        /// </summary>
        /// <param name="filter">Filtro do SQL a ser aplicado.</param>
        /// <param name="sortOrder">Ordem de apresentação da lista.</param>
        /// <param name="businessObject">Retorno de uma instância classe que foi processada.</param>
        /// <returns>Objeto de mensagem instanciado no entidade UI.</returns>
        public static Mensagem TryGet(string filter, string sortOrder, out DocumentoPendenteEnvioViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = DocumentoPendenteEnvioViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Executa a seleção dos registros da coleção e permite realizar uma filtragem através de um text Sql filter e também de um range.
        /// </summary>
        /// <param name="filter">Filtro do SQL a ser aplicado.</param>
        /// <param name="rowStart">Início do range.</param>
        /// <param name="rowEnd">Término do range.</param>
        /// <param name="sortOrder">Ordem de apresentação da lista.</param>
        /// <param name="businessObject">Retorno de uma instância classe que foi processada.</param>
        /// <returns>Objeto de mensagem instanciado no entidade UI.</returns>
        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out DocumentoPendenteEnvioViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = DocumentoPendenteEnvioViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Seleciona um registro através do seu Id.
        /// </summary>
        /// <param name="id">Id do registro.</param>
        /// <param name="businessObject">Retorno de uma instância classe que foi processada.</param>
        /// <returns>Objeto de mensagem instanciado no entidade UI.</returns>
        public static Mensagem TryGetById(Guid id, out DocumentoPendenteEnvioViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = DocumentoPendenteEnvioViewListInfo.GetById(id);
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Seleciona o total de registros através de uma condição filter.
        /// </summary>
        /// <param name="filter">Fitro do SQL que será aplicado.</param>
        /// <param name="count">Total de registros encontrados.</param>
        /// <returns>Objeto de mensagem instanciado no entidade UI.</returns>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem mensagem = new Mensagem();
            count = 0;
            try
            {
                count = DocumentoPendenteEnvioViewListInfo.GetCount(filter);
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
            }
            return mensagem;
        }

        static DocumentoPendenteEnvioViewListInfo GetByInspecaoId(Guid inspecaoId)
        {
            return DocumentoPendenteEnvioViewListInfo.Get(String.Format(" InspecaoId = '{0}' ", inspecaoId));
        }
        
        /// <summary>
        /// Seleciona o objeto através do id da inspeção.
        /// </summary>
        /// <param name="inspecaoId">id da inspeção.</param>
        /// <param name="obj">Retorna o objeto localizado.</param>
        /// <returns>Retorna a mensagem de erro.</returns>
        public static Mensagem TryGetByInspecaoId(Guid inspecaoId, out DocumentoPendenteEnvioViewListInfo obj)
        {
            Mensagem mensagem = new Mensagem();
            obj = null;
            try
            {
                obj = DocumentoPendenteEnvioViewListInfo.GetByInspecaoId(inspecaoId);
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
            }
            return mensagem;
        }

        static DocumentoPendenteEnvioViewListInfo GetByEmpresaId(Guid empresaId)
        {
            return DocumentoPendenteEnvioViewListInfo.Get(String.Format(" EmpresaId = '{0}' ", empresaId));
        }

        public static Mensagem TryGetByEmpresaId(Guid empresaId, out DocumentoPendenteEnvioViewListInfo obj)
        {
            Mensagem mensagem = new Mensagem();
            obj = null;
            try
            {
                obj = DocumentoPendenteEnvioViewListInfo.GetByEmpresaId(empresaId);
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
            }
            return mensagem;
        }
        #endregion
    }
}
