/*
 * Holds ServicoGrupoProdutoChild rows, each identified by its Grupo string, as a CSLA child list
 * that is saved under a Servico parent. The public Get overloads go through DataPortal.Fetch,
 * which builds the list with the private constructor and calls DataPortal_Fetch. That method opens
 * a connection, and ExecuteFetch turns the criteria into a SELECT on
 * dbo.SIVPP_ServicosGruposProdutos_View with an optional WHERE, ORDER BY and row range. The
 * internal Get(dr) path instead loads from a reader that the caller already holds. Assign and
 * Remove edit the list by Grupo, and Update then writes the deletions, inserts and updates on the
 * parent's connection, while the TryGet methods report fetch failures as a Mensagem instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using OtimizaCsla;
using OtimizaCoreSF;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Servico
{
    /// <summary>
    /// Busines Class List for property table ServicoGrupoProduto in Servico (server side).
    /// </summary>
    [Serializable()]
    public class ServicoGrupoProdutoList: BusinessListBase<ServicoGrupoProdutoList, ServicoGrupoProdutoChild>
    {
        #region Factory Methods

        /// <summary>
        /// Creates an empty child list; children are added later through Assign.
        /// </summary>
        internal static ServicoGrupoProdutoList New()
        {
            return new ServicoGrupoProdutoList();
        }

        /// <summary>
        /// Builds the list from a reader the caller has already positioned on this result set;
        /// every remaining row is consumed, and the reader is not disposed here.
        /// </summary>
        internal static ServicoGrupoProdutoList Get(Csla.Data.SafeDataReader dr)
        {
            return new ServicoGrupoProdutoList(dr);
        }

        public static ServicoGrupoProdutoList Get( string filter)
        {
            return Get(filter, string.Empty );
        }

        /// <summary>
        /// Unpaged: rowStart and rowEnd of 0 reach ExecuteFetch, where RowEnd 0 selects every
        /// matching row.
        /// </summary>
        public static ServicoGrupoProdutoList Get( string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// The sort order passes through FilterParser.Parse before it is stored, while the filter
        /// is kept as given and placed after WHERE; rowStart and rowEnd form an inclusive, 1-based
        /// range handled in ExecuteFetch.
        /// </summary>
        public static ServicoGrupoProdutoList Get( string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<ServicoGrupoProdutoList>(new FilterCriteria( filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// MarkAsChild makes CSLA treat the list as owned by a parent, so it is saved through the
        /// parent's Update; the data portal also creates instances through this constructor before
        /// calling DataPortal_Fetch.
        /// </summary>
        private ServicoGrupoProdutoList() 
        {
            MarkAsChild();
        }

        private ServicoGrupoProdutoList( SafeDataReader dr)
        {
            MarkAsChild();
            Fetch(dr);
        }

        #endregion

        #region Data Access Portal

        private void Fetch(SafeDataReader dr)
        {
            // Events are suspended during the bulk load so listeners are not notified once per
            // added row, and they are restored once the reader is exhausted.
            this.RaiseListChangedEvents = false;
            while (dr.Read())
            {
                this.Add(ServicoGrupoProdutoChild.Get(dr));
            }
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Runs on the parent's already open connection and passes the parent to each child's
        /// Insert and Update.
        /// </summary>
        internal void Update(SqlConnection cn, Library.Servico.Servico parent)
        {
            this.RaiseListChangedEvents = false;
            // Children removed from the list (CSLA moves saved ones to DeletedList) are deleted
            // first; clearing DeletedList afterwards keeps a second Update from deleting them
            // again.
            foreach (ServicoGrupoProdutoChild o in this.DeletedList)
            {
                o.DeleteSelf(cn);
            }
            base.DeletedList.Clear();
            foreach (ServicoGrupoProdutoChild o in this)
            {
                // IsNew picks the statement: children created by Assign are inserted, and those
                // loaded from the database are updated.
                if (o.IsNew)
                {
                    o.Insert(cn, parent);
                }
                else
                {
                    o.Update(cn, parent);
                }
            }
            this.RaiseListChangedEvents = true;
        }

        #endregion

        #region Fetch

        /// <summary>
        /// Carries the filter, sort order and row range to DataPortal_Fetch; it is serializable so
        /// the data portal can send it across a process boundary.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public int RowStart;
            public int RowEnd;
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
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

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    // A failure to open is rethrown as DatabaseConnectionException wrapping the
                    // connection and the original exception; errors from the query itself
                    // propagate unchanged.
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {            
            #region FilterParser
            string cmdFilter = string.Empty;
            // An empty filter leaves out the WHERE clause entirely.
            if (criteria.Filter != string.Empty)
            {
                cmdFilter = " WHERE " + criteria.Filter;
            }
            #endregion
            #region FilterParser
            string cmdSortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                cmdSortOrder = " ORDER BY " + criteria.SortOrder;
            }
            #endregion
            #region RowNumber
            string cmdText = string.Empty;
            // RowEnd 0, the value used by the shorter Get overloads, means no paging.
            if (criteria.RowEnd > 0)
            {
                // A range starting at row 1 only needs TOP; for example, RowStart 1 and RowEnd 25
                // give SELECT TOP 25 with the filter and order.
                if (criteria.RowStart == 1)
                {
                    cmdText = string.Format("SELECT TOP {0} * FROM dbo.SIVPP_ServicosGruposProdutos_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, cmdFilter, cmdSortOrder);
                }
                else
                {
                    // Later ranges number the filtered rows with ROW_NUMBER and keep the inclusive
                    // span, so RowStart 26 and RowEnd 50 keep rows 26 to 50. ROW_NUMBER requires
                    // an ORDER BY, so without a sort order ORDER BY (SELECT NULL) is used and the
                    // numbering follows no defined order.
                    cmdText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_ServicosGruposProdutos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", cmdSortOrder != string.Empty ? cmdSortOrder : " ORDER BY (SELECT NULL)", cmdFilter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                cmdText = string.Format("SELECT * FROM dbo.SIVPP_ServicosGruposProdutos_View WITH (NOLOCK) {0}{1}", cmdFilter, cmdSortOrder);
            }
            #endregion
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = cmdText;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Rows are appended to whatever the list already holds; DataPortal_Fetch has
                    // already turned RaiseListChangedEvents off.
                    while (dr.Read())
                    {
                        this.Add(ServicoGrupoProdutoChild.Get(dr));
                    }
                }
            }
        }

        #endregion

        #region Standart Methods

        #region General Methods

        /// <summary>
        /// Compares Grupo with ==, an ordinal string comparison; Assign relies on this to avoid
        /// adding a Grupo twice.
        /// </summary>
        public bool Contains(string grupo)
        {
            foreach (ServicoGrupoProdutoChild child in this)
            {
                if (child.Grupo == grupo) return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first child whose Grupo matches, or null when none does.
        /// </summary>
        public ServicoGrupoProdutoChild GetBy(string grupo)
        {
            foreach (ServicoGrupoProdutoChild child in this)
            {
                #region Looking for unique key                
                if (child.Grupo.Equals(grupo))
                {
                    return child;
                }                
                #endregion
            }            
            return null;
        }

        /// <summary>
        /// A Grupo already in the list is ignored, so repeated calls keep one child per Grupo.
        /// </summary>
        public void Assign(string grupo)
        {
            if (!Contains(grupo))
            {
                ServicoGrupoProdutoChild child = ServicoGrupoProdutoChild.New(grupo);
                this.Add(child);
                this.RaiseListChangedEvents = true;
            }
        }

        /// <summary>
        /// A missing Grupo does nothing. Removing through the base Remove lets CSLA move an already
        /// saved child into DeletedList, so the next Update deletes it from the database.
        /// </summary>
        public void Remove(string grupo)
        {
            ServicoGrupoProdutoChild child = this.GetBy(grupo);
            if (child != null)
            {
                this.Remove(child);
            }
        }

        #endregion

        #region Try

        #region Get

        /// <summary>
        /// Fetch errors are not thrown: on failure businessObject stays null and CatchGetBlock
        /// records the exception in the returned Mensagem.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, out ServicoGrupoProdutoList businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = ServicoGrupoProdutoList.Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }
        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out ServicoGrupoProdutoList businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = ServicoGrupoProdutoList.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }
        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out ServicoGrupoProdutoList businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = ServicoGrupoProdutoList.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetByListaGrupos(string[] grupos, Guid servicoId, out ServicoGrupoProdutoList businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                // Each group has its single quotes doubled and null becomes empty before joining,
                // so {"A", "O'B"} gives Grupo in ('A','O''B') AND SIVPP_ServicosId =
                // '<servicoId>'. An empty array makes Aggregate throw, which lands in the catch
                // with businessObject null.
                string filter = string.Format("Grupo in ('{0}') AND SIVPP_ServicosId = '{1}'", grupos.Select(g => (g ?? string.Empty).Replace("'", "''")).Aggregate((s1, s2) => s1 + "','" + s2), servicoId);
                // Results are sorted by Grupo.
                businessObject = ServicoGrupoProdutoList.Get(filter, "Grupo");
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        #endregion
        

        #endregion

        #endregion
    }
}
