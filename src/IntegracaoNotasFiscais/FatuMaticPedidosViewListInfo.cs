/*
 * Loads rows of the view dbo.IntegracaoFatuMatic_Pedidos_View into a read-only CSLA list,
 * optionally filtered, sorted and paged, and exports them to three .FSI text files. The static Get
 * overloads pack their arguments into a FilterCriteria and hand it to the data portal, which calls
 * DataPortal_Fetch. That method opens the connection, and ExecuteFetch builds the SELECT, turns
 * each row into a child and sets the total row count. Two nested commands run scalar queries on
 * the same view, one for an Informe value and one for a row count. ExportarArquivo writes a
 * company record, one line per order merged by NumeroPedidoOutros, and one line per item, with
 * accents stripped from each line.
 */
using OtimizaCsla;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace SIVPP.Library.IntegracaoNotasFiscais
{
    
    /// <summary>
    /// Read-only list of view rows; TotalRowCount satisfies IReportTotalRowCount, so callers that
    /// page through the data can learn how many rows match the whole filter.
    /// </summary>
    [Serializable()]
    public class FatuMaticPedidosViewListInfo : Csla.ReadOnlyListBase<FatuMaticPedidosViewListInfo, FatuMaticPedidosViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Criteria

        /// <summary>
        /// Carries the fetch arguments through the data portal, so it is marked serializable like
        /// the list itself.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Raw SQL condition without the WHERE keyword; an empty string means no condition.
            /// </summary>
            public string Filter = string.Empty;
            /// <summary>
            /// SQL ordering without ORDER BY; empty means no ordering, except in a paged query,
            /// where a neutral ordering is put in its place.
            /// </summary>
            public string SortOrder = string.Empty;
            public int RowStart = 0;
            /// <summary>
            /// Last row to return, counted from 1; zero or less turns paging off, and the whole
            /// filtered result is read.
            /// </summary>
            public int RowEnd = 0;
            /// <summary>
            /// Only honoured for paged fetches, where it triggers a second query that counts every
            /// row matching the filter.
            /// </summary>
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

        #endregion

        #region Construtores e Métodos Auxiliares

        /// <summary>
        /// Rows matching the filter, not only the rows loaded; ExecuteFetch sets it from a count
        /// query when paging and from Count otherwise.
        /// </summary>
        private int _totalRowCount = 0;

        /// <summary>
        /// Private so that instances come only from the data portal or from code inside this class.
        /// </summary>
        private FatuMaticPedidosViewListInfo() { }

        /// <summary>
        /// Same as Get(filter, sortOrder) with an empty sort order, so it ends in an unpaged fetch.
        /// </summary>
        public static FatuMaticPedidosViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Passes rowEnd 0, which turns paging off, so every matching row is loaded and
        /// TotalRowCount equals Count.
        /// </summary>
        public static FatuMaticPedidosViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        public static FatuMaticPedidosViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort order is run through FilterParser.Parse before fetching, and
            // RetrieveTotalRowCount is always true on this path.
            return Csla.DataPortal.Fetch<FatuMaticPedidosViewListInfo >(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Runs its own query rather than reading the loaded list, so the value can differ from
        /// what the list holds.
        /// </summary>
        public static string GetInforme(string filter)
        {
            GetInformeCommand command = Csla.DataPortal.Execute<GetInformeCommand>(new GetInformeCommand(filter));
            return command.Informe;
        }        

        /// <summary>
        /// Runs a COUNT(*) query on the view with the same raw filter syntax that Get accepts.
        /// </summary>
        public static int GetCount(string filter)
        {
            GetCountCommand nro = Csla.DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return nro.Count;
        }

        /// <summary>
        /// Wraps this list in a sorted binding view; the list itself keeps its order and stays
        /// read-only.
        /// </summary>
        public Csla.SortedBindingList<FatuMaticPedidosViewChildInfo> GetSortedList()
        {
            return new Csla.SortedBindingList<FatuMaticPedidosViewChildInfo>(this);
        }

        #endregion

        #region DataPortal

        /// <summary>
        /// Called by the data portal with the criteria built in Get.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-change events are muted and the read-only flag is lifted so that ExecuteFetch
            // can call Add; both are restored once loading ends.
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
                    // Wraps the open failure in CSLA's connection exception, with the connection
                    // attached, so that callers can tell connection failures apart from query
                    // failures.
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Chooses one of three SELECT shapes from RowStart and RowEnd, reads the rows into the
        /// list, and then sets _totalRowCount.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sort = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sort = " ORDER BY " + criteria.SortOrder;
            }

            string sql = string.Empty;

            // A positive RowEnd means a paged request.
            if (criteria.RowEnd > 0)
            {
                // When paging starts at row 1, TOP alone is enough, and the caller's ORDER BY
                // stays on the outer query.
                if (criteria.RowStart == 1)
                {
                    sql = string.Format("SELECT TOP {0} * FROM dbo.IntegracaoFatuMatic_Pedidos_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sort);
                }
                else
                {                        
                    // ROW_NUMBER needs an ORDER BY inside OVER, so an empty sort becomes ORDER BY
                    // (SELECT NULL). Example: RowStart 11 and RowEnd 20 keep rows 11 to 20, which
                    // is ten rows. RowStart 0 acts like 1 because row numbers start at 1.
                    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.IntegracaoFatuMatic_Pedidos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sort != string.Empty ? sort : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // No paging: every row that matches the filter, in the caller's order when one is
                // given.
                sql = string.Format("SELECT * FROM dbo.IntegracaoFatuMatic_Pedidos_View WITH (NOLOCK) {0}{1}", filter, sort);
            }

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = sql;

                // SafeDataReader wraps the reader that FatuMaticPedidosViewChildInfo.Get reads
                // each row from.
                using (Csla.Data.SafeDataReader dr = new Csla.Data.SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        FatuMaticPedidosViewChildInfo data = FatuMaticPedidosViewChildInfo.Get(dr);
                        this.Add(data);
                    }
                }
            }

            // A paged list holds only one page, so the total needs a separate count with the same
            // filter. Unpaged, the loaded Count already is the total.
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

        #endregion

        #region Public Methods

        /// <summary>
        /// Linear search by Informe that returns the first match.
        /// </summary>
        public FatuMaticPedidosViewChildInfo FindBy(string informe)
        {
            foreach (FatuMaticPedidosViewChildInfo child in this)
            {
                if (child.Informe.Equals(informe))
                    return child;
            }

            // A missing value is an error here and not a null result, so callers must be sure the
            // Informe is in the list.
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region Reporting

        /// <summary>
        /// Set only during a fetch; it stays 0 on a list built by FatuMaticPedidosList's
        /// constructor call.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region CommandBase

        /// <summary>
        /// Executed through the data portal; it returns its result in _informe after
        /// DataPortal_Execute runs.
        /// </summary>
        [Serializable()]
        private class GetInformeCommand : Csla.CommandBase
        {            
            private string _informe = string.Empty;
            private string _filter;

            public string Informe
            {
                get { return _informe; }
            }

            public GetInformeCommand(string filter)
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
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        // Without a filter this reads the Informe column over the whole view.
                        string sql = "SELECT Informe FROM dbo.IntegracaoFatuMatic_Pedidos_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }

                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = sql;

                        // ExecuteScalar gives the first column of the first row, or null when no
                        // row matches; in that case Informe stays empty.
                        object obj = cmd.ExecuteScalar();
                        if (obj != null)
                            _informe = (string)obj;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as GetInformeCommand, but it returns a COUNT(*) so that paged fetches can
        /// report the full total.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : Csla.CommandBase
        {
            private int _count = 0;
            private string _filter = string.Empty;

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
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string sql = "SELECT count(*) FROM dbo.IntegracaoFatuMatic_Pedidos_View WITH (NOLOCK)";
                        
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }

                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = sql;

                        // COUNT(*) comes back from SQL Server as int, which matches the cast.
                        object obj = cmd.ExecuteScalar();
                        if (obj != null)
                            _count = (int)obj;
                    }
                }
            }
        }

        #endregion

        #region Exportar Arquivo

        /// <summary>
        /// fileName is used as a folder: the three files EMPRESA.FSI, PEDIDO1.FSI and PEDIDO2.FSI
        /// are built inside it. Returns false without touching anything when it is null or empty,
        /// and true after all three are written.
        /// </summary>
        public bool ExportarArquivo(FatuMaticItemPedidoViewListInfo pedidosItensList, string fileName, string codigoEmpresa)
        {            
            try
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    string arquivoEmpresa = string.Format("{0}\\EMPRESA.FSI", fileName);
                    string arquivoPedido1 = string.Format("{0}\\PEDIDO1.FSI", fileName);
                    string arquivoItensPedido2 = string.Format("{0}\\PEDIDO2.FSI", fileName);

                    // The writers below open in append mode, so any old files are deleted first;
                    // otherwise a second export would add to the last one.
                    if (System.IO.File.Exists(arquivoEmpresa))
                    {
                        System.IO.File.Delete(arquivoEmpresa);
                    }
                    if (System.IO.File.Exists(arquivoPedido1))
                    {
                        System.IO.File.Delete(arquivoPedido1);
                    }
                    if (System.IO.File.Exists(arquivoItensPedido2))
                    {
                        System.IO.File.Delete(arquivoItensPedido2);
                    }

                    System.IO.StreamWriter sw = new System.IO.StreamWriter(arquivoEmpresa, true);
                    // One record: "F", then "001", then the company code left-padded with zeros to
                    // five characters. For example, code "42" gives "F00100042". A code longer
                    // than five is not cut.
                    sw.WriteLine(string.Format("F{0}{1}", "001", codigoEmpresa.PadLeft(5, '0')));
                    sw.Flush();
                    sw.Close();

                    // Orders are taken after merging duplicates by NumeroPedidoOutros, so each
                    // order appears once in PEDIDO1 and the item lines can look up its
                    // NumeroPedido.
                    var pedidosList = FatuMaticPedidosList();

                    foreach (FatuMaticPedidosViewChildInfo fatuMaticPedidosChild in pedidosList)
                    {
                        // The file is opened, appended to and closed once per order, with ASCII
                        // encoding. Any character still outside ASCII after accent removal is
                        // written as '?'.
                        System.IO.StreamWriter sw1 = new System.IO.StreamWriter(arquivoPedido1, true, System.Text.Encoding.ASCII);
                        sw1.WriteLine(MontarRegistroPedidos(fatuMaticPedidosChild));
                        sw1.Flush();
                        sw1.Close();
                    }

                    // Items come from the caller's list, not from this one. Each item line still
                    // needs pedidosList to find its order number.
                    foreach (FatuMaticItemPedidoViewChildInfo fatuMaticItemPedidosChild in pedidosItensList)
                    {
                        System.IO.StreamWriter sw2 = new System.IO.StreamWriter(arquivoItensPedido2, true, System.Text.Encoding.ASCII);
                        sw2.WriteLine(MontarRegistroItensPedidos(pedidosList, fatuMaticItemPedidosChild));
                        sw2.Flush();
                        sw2.Close();
                    }
                    return true;
                }
                return false;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds one order line by joining the properties in a fixed order with no separator, so
        /// each field's column position depends on the length of every value before it. The order
        /// of the appends is the record layout.
        /// </summary>
        private string MontarRegistroPedidos(FatuMaticPedidosViewChildInfo child)
        {
            System.Text.StringBuilder line = new System.Text.StringBuilder();
            
            line.Append(child.Informe);
            line.Append(child.NumeroPedido);
            line.Append(child.NumeroOrcamento);
            line.Append(child.DataOrcamento);
            line.Append(child.CodDepartamento);
            line.Append(child.DataPedido);
            line.Append(child.DataFechamentoOrcamento);
            line.Append(child.TipoContratante);
            line.Append(child.CpfCnpjContratante);
            line.Append(child.CodVendedor);
            line.Append(child.ComissaoVendedor);
            line.Append(child.DataEntrega);
            line.Append(child.CodViaTransporte);
            line.Append(child.CodTransportadora);
            line.Append(child.CodRedespacho);
            line.Append(child.DescRedespachante);
            line.Append(child.PlacaRedespachante);
            line.Append(child.UFPlacaRedescpachante);
            line.Append(child.ObservacaoPedido);
            line.Append(child.Fechamento);
            line.Append(child.ExportarFinanceiro);
            line.Append(child.TotalProduto);
            line.Append(child.TotalIPI);
            line.Append(child.TotalICMS);
            line.Append(child.TotalServico);
            line.Append(child.TotalComissao);
            line.Append(child.TotalPedido);
            line.Append(child.CodCondPag);
            line.Append(child.Observacao1);
            line.Append(child.Observacao2);
            line.Append(child.CodListaPreco);
            line.Append(child.CodBanco);
            line.Append(child.CodTipoCobranca);
            line.Append(child.CodCentroCusto);
            line.Append(child.ValorDesconto);
            line.Append(child.TotalPeso);
            line.Append(child.TotalComissaoIPI);
            line.Append(child.Observacao3);
            line.Append(child.Observacao4);
            line.Append(child.Observacao5);
            line.Append(child.Observacao6);
            line.Append(child.Observacao7);
            line.Append(child.Observacao8);
            line.Append(child.RazaoSocialCliente);
            line.Append(child.EnderecoEntrega);
            line.Append(child.CidadeEntrega);
            line.Append(child.UFEntrega);
            line.Append(child.CEPEntrega);
            line.Append(child.BairroEntrega);
            line.Append(child.EnderecoCobranca);
            line.Append(child.MunicipioCobranca);
            line.Append(child.UFCobranca);
            line.Append(child.CEPCobranca);
            line.Append(child.BairroCobranca);
            line.Append(child.ICMSIPI);
            line.Append(child.NomeContato);
            line.Append(child.Frete);
            line.Append(child.FreteConta);
            line.Append(child.PercentualFrete);
            line.Append(child.ValorFrete);
            line.Append(child.SomarFrete);
            line.Append(child.SomarSeguroFrete);
            line.Append(child.ValorSeguroFrete);
            line.Append(child.TipoFrete);
            line.Append(child.PlacaVeiculoTransportadora);
            line.Append(child.UFPlacaVeiculoTransportadora);
            line.Append(child.PlacaCarretaTransportadora);
            line.Append(child.UFPlacaCarretaTransportadora);
            line.Append(child.PlacaTreminhaoTransportadora);
            line.Append(child.UFPlacaTreminhaoTransportadora);
            line.Append(child.CodMotorista);
            line.Append(child.ValorComissao);
            line.Append(child.PercentualDesconto);
            line.Append(child.TipoDesconto);
            line.Append(child.AlterarDados);

            return RemoverAcentos(line.ToString());
        }

        /// <summary>
        /// Builds one item line in the same way as an order line. The order number comes from the
        /// merged order list, matched on NumeroPedidoOutros.
        /// </summary>
        private string MontarRegistroItensPedidos(List<FatuMaticPedidosViewChildInfo> listaPedidos, FatuMaticItemPedidoViewChildInfo child)
        {
            System.Text.StringBuilder line = new System.Text.StringBuilder();
            string numPedido = string.Empty;
            // The loop does not stop at a match, so the last matching order wins. If no order
            // matches, an empty order number is written.
            foreach (FatuMaticPedidosViewChildInfo pedidosChild in listaPedidos)
            {
                if(pedidosChild.NumeroPedidoOutros == child.NumeroPedidoOutros)
                {
                    numPedido = pedidosChild.NumeroPedido;
                }
            }
            line.Append(child.Informe);
            line.Append(numPedido);
            line.Append(child.NumeroOrcamento);
            line.Append(child.CodDepartamento);
            line.Append(child.CodProduto);
            line.Append(child.PossuiComplemento);
            line.Append(child.ItemNumero);
            line.Append(child.QuantItem);
            line.Append(child.DataEntrega);
            line.Append(child.QuantItemBaixada);
            line.Append(child.UnidadeMedida);
            line.Append(child.DescProduto);
            line.Append(child.ValorProduto);
            line.Append(child.ValorDesconto);
            line.Append(child.ValorTotal);
            line.Append(child.IPIPercent);
            line.Append(child.ValorIPI);
            line.Append(child.ICMSPercent);
            line.Append(child.ReducaoICMS);
            line.Append(child.SubstTributria);
            line.Append(child.ValorICMS);
            line.Append(child.CodTributacao);
            line.Append(child.CodClassFiscal);
            line.Append(child.SituacaoTrib1);
            line.Append(child.SituacaoTrib2);
            line.Append(child.Fechado);
            line.Append(child.PercentComissao);
            line.Append(child.ValorComissao);
            line.Append(child.DataVenda);
            line.Append(child.Complemento1);
            line.Append(child.Complemento2);
            line.Append(child.Complemento3);
            line.Append(child.Complemento4);
            line.Append(child.Complemento5);
            line.Append(child.Complemento6);
            line.Append(child.Complemento7);
            line.Append(child.Complemento8);
            line.Append(child.Complemento9);
            line.Append(child.Complemento10);
            line.Append(child.Complemento11);
            line.Append(child.Complemento12);
            line.Append(child.Complemento13);
            line.Append(child.Complemento14);
            line.Append(child.Complemento15);
            line.Append(child.ComissaoValor);
            line.Append(child.CSOSNSimplesNacional);
            line.Append(child.AlterarDados);

            return RemoverAcentos(line.ToString());
        }

        /// <summary>
        /// Splits each character into its base letter and its combining marks (Unicode form D) and
        /// then drops the marks. For example, "ção" becomes "c" plus a cedilla, "a" plus a tilde,
        /// and "o", which leaves "cao". Characters that have no decomposition pass through
        /// unchanged.
        /// </summary>
        private string RemoverAcentos(string texto)
        {
            string textoNormalizado = texto.Normalize(System.Text.NormalizationForm.FormD);
            System.Text.StringBuilder saida = new System.Text.StringBuilder();
            for(int k = 0; k < textoNormalizado.Length; k++ )
            {
                System.Globalization.UnicodeCategory uc = System.Globalization.CharUnicodeInfo.GetUnicodeCategory(textoNormalizado[k]);
                // Only non-spacing marks, the separated accents, are dropped; base letters and all
                // other characters are kept.
                if(uc != System.Globalization.UnicodeCategory.NonSpacingMark)
                {
                    saida.Append(textoNormalizado[k]);
                }
            }
            return saida.ToString();
        }

        #endregion

        /// <summary>
        /// Returns this list's rows with one entry per NumeroPedidoOutros, keeping the first row
        /// seen for each value and the order in which they first appear. Blank CIPP and CIV numbers
        /// on the kept row are filled from later duplicates.
        /// </summary>
        public List<FatuMaticPedidosViewChildInfo> FatuMaticPedidosList()
        {
            // Seeded from a new, unfetched list, so it starts empty.
            List<FatuMaticPedidosViewChildInfo> list = new List<FatuMaticPedidosViewChildInfo>(new FatuMaticPedidosViewListInfo());
            var itemEncontrada = false;
            foreach (FatuMaticPedidosViewChildInfo child1 in this)
            {
                itemEncontrada = false;
                // Scans everything kept so far for each row, so the work grows with the square of
                // the row count.
                foreach (FatuMaticPedidosViewChildInfo child2 in list)
                {                    
                    if (child2.NumeroPedidoOutros == child1.NumeroPedidoOutros)
                    {
                        // A blank number is filled only once, from the first later duplicate that
                        // has one. For example, kept row (CIPP "", CIV "X") and a duplicate (CIPP
                        // "P1", CIV "Y") give CIPP "P1", and CIV stays "X".
                        if (child2.NumeroPedidoCIPP.Equals(string.Empty) && (!child1.NumeroPedidoCIPP.Equals(string.Empty)))
                        {
                            child2.AlteraNumeroPedidoCIPP(child1.NumeroPedidoCIPP);
                        }
                        if(child2.NumeroPedidoCIV.Equals(string.Empty) && (!child1.NumeroPedidoCIV.Equals(string.Empty)))
                        {
                            child2.AlteraNumeroPedidoCIV(child1.NumeroPedidoCIV);
                        }
                        itemEncontrada = true;
                    }
                }
                // Only a row whose NumeroPedidoOutros is not yet present is added; duplicates add
                // nothing beyond the numbers merged above.
                if(!itemEncontrada)
                    list.Add(child1);
            }
            return list;
        }
    }
}
