/*
 * Runs the three file exports against one shared scenario and pins their exact output: the
 * AlterData ISS text file, the FatuMatic order, item and company files, and the FatuMatic product
 * file. Cenario builds fresh data under a unique contact and a unique service prefix. It switches
 * the thread culture to pt-BR and creates a private temporary folder, and Limpar undoes both after
 * every test. Each test filters by that contact or prefix, so rows left by other tests do not
 * change the counts. It then checks row counts, merged lines and fixed-width fields traced from
 * the setup values.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using NUnit.Framework;
using SIVPP.Library.IntegracaoNotasFiscais;
using SIVPP.Library.ParametrosAlterData;
using SIVPP.Library.ParametrosFatuMatic;

namespace SIVPP.Library.Tests
{
    /// <summary>Exports to AlterData and FatuMatic of a company's own orders: order 1 (a CIPP and a CIV
    /// item, NFS-e "1234"), order 2 (one other item, 50.00 less 5.00, cancelled invoice 1234567); files in a folder of the test's own.</summary>
    public class IntegracaoNotasFiscaisTests : NotasTesteBase
    {
        /// <summary>
        /// Ids of the company and customer contact created per test; every filter below is keyed on
        /// the contact (or the service prefix) so that only this scenario's rows match.
        /// </summary>
        private Guid _empresa, _contato;
        /// <summary>
        /// _prefixo starts every service description and is the product filter. _nfse is the
        /// generated NFS-e number linked to order 1. _pasta is the per-test output folder.
        /// </summary>
        private string _prefixo, _nfse, _pasta;
        /// <summary>
        /// Culture in force before Cenario, restored in Limpar so the pt-BR switch does not leak
        /// into later tests on the same thread.
        /// </summary>
        private CultureInfo _cultura;

        /// <summary>
        /// Order 1 has two items, CIPP 150 and CIV 80, both invoiced by one NFS-e of 230 (150 +
        /// 80). Order 2 has one item of 50, net 45, billed by cancelled invoice 1234567. The CIPP
        /// and CIV rows give order 1 the document numbers 777 and 456 that the FatuMatic export
        /// reads.
        /// </summary>
        [SetUp]
        public void Cenario()
        {
            // Saved before changing it; Limpar depends on this value being set first.
            _cultura = Thread.CurrentThread.CurrentCulture;
            // The expected strings below are written for pt-BR formatting, so the culture is fixed
            // rather than taken from the machine.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            _empresa = NovaEmpresa();
            _contato = NovoContato(Unico("José Cliente"));
            _prefixo = Unico("Serv");
            Guid s1 = NovoServico(_empresa, "CIPP", _prefixo + " Inspeção A", 150m), s2 = NovoServico(_empresa, "CIV", _prefixo + " Inspeção B", 80m);
            Guid s3 = NovoServico(_empresa, "OUTROS", _prefixo + " Lavagem", 50m);
            _nfse = NumeroNfse();
            // The short number "1234" and the 230 total reappear padded in the ISS line; NovaNfse
            // sets ISS to valor / 20, i.e. 11.50 here.
            NovaNfse(_empresa, _nfse, "1234", 230m);
            Guid os1 = NovaOs(_empresa, _contato, 1, _nfse, null);
            Guid i1 = NovoItem(os1, s1, "CIPP", 150m, 150m), i2 = NovoItem(os1, s2, "CIV", 80m, 80m);
            // Order 2 gets no NFS-e, only a cancelled invoice with no PIS withheld. Its item of 50
            // with net 45 gives the 4500 amount in PEDIDO1.FSI.
            NovoItem(NovaOs(_empresa, _contato, 2, null, NovaNota(_empresa, _contato, Guid.NewGuid(), 1234567, 0, true)), s3, "OUTROS", 50m, 45m);
            Guid r = Guid.NewGuid();
            // Both CIPP and CIV rows need a responsible person; the same id serves as technical
            // lead and inspector.
            Sql("INSERT INTO SIVPP_ResponsaveisInspecao (Id, Nome) VALUES (@R, 'Responsável')", "@R", r);
            OsTeste.NovoEquipamento(os1, "EQ1", DateTime.Today);
            Sql("INSERT INTO SIVPP_CIPP (Id, Principal_EmpresasLlId, SIVPP_OrdensServicoId, SIVPP_OrdensServicoItensId, NumeroCIPP, " +
                "SIVPP_ResponsaveisInspecaoRTId, SIVPP_ResponsaveisInspecaoInsId) VALUES (UUID(), @E, @Os, @I, '777', @R, @R)", "@E", _empresa, "@Os", os1, "@I", i1, "@R", r);
            Sql("INSERT INTO SIVPP_CIV (Id, Principal_EmpresasId, SIVPP_OrdensServicoId, SIVPP_OrdensServicoItensId, NumeroCIV, " +
                "SIVPP_ResponsaveisInspecaoRTId, SIVPP_ResponsaveisInspecaoInsId) VALUES (UUID(), @E, @Os, @I, '456', @R, @R)", "@E", _empresa, "@Os", os1, "@I", i2, "@R", r);
            // A GUID-named folder keeps parallel or repeated runs from sharing output files;
            // Limpar deletes it recursively.
            _pasta = Path.Combine(Path.GetTempPath(), "sivpp-notas-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_pasta);
        }

        [TearDown]
        public void Limpar()
        {
            Thread.CurrentThread.CurrentCulture = _cultura;
            Directory.Delete(_pasta, true);
        }

        [Test]
        public void IntegracaoNotasFiscais_AlterDataIssUneServicosDaNotaEGravaLarguraFixa()
        {
            // The AlterData export needs a saved parameter row for the company. Code 7 and posting
            // code 101 appear zero-padded in the file.
            ParametroAlterData p = ParametroAlterData.New(_empresa);
            p.CodigoEmpresa = "7";
            p.CodigoLancamentoAutomaticoValorNota = "101";
            Assert.IsTrue(ParametroAlterData.TrySave(ref p).Sucesso);
            AlterDataIssPesquisa pesquisa = AlterDataIssPesquisa.New();
            pesquisa.Principal_ContatosContratanteId = _contato.ToString();
            string filtro = pesquisa.GetFilter();
            // GetCount counts raw rows, one per order item (2 + 1 = 3), before any merging.
            Assert.AreEqual(3, AlterDataIssViewListInfo.GetCount(filtro), "uma linha por item");
            Assert.AreEqual(_nfse, AlterDataIssViewListInfo.GetIdentificadorNota(filtro + " AND NotaFiscalEletronica = 'S'"));

            // Get merges items of the same invoice: order 1's two items become one line, so 3 rows
            // give 2 lines, sorted by invoice number.
            AlterDataIssViewListInfo lista = AlterDataIssViewListInfo.Get(filtro, "NumeroNota, DiscriminacaoServico");
            Assert.AreEqual(2, lista.Count, "os itens da mesma nota numa linha");
            // The merged description joins the service descriptions with spaces, in item order.
            StringAssert.StartsWith(_prefixo + " Inspeção A " + _prefixo + " Inspeção B ", lista[0].DiscriminacaoServico);
            Assert.AreEqual("S", lista[0].NotaFiscalEletronica);
            Assert.AreEqual("S", lista[1].Cancelamento);
            // An empty path makes the export fail and return false rather than throw.
            Assert.IsFalse(lista.ExportarArquivo(""));
            string arquivo = Path.Combine(_pasta, "ISS.TXT");
            Assert.IsTrue(lista.ExportarArquivo(arquivo));

            string[] linhas = File.ReadAllLines(arquivo);
            Assert.AreEqual(2, linhas.Length);
            Assert.AreEqual(linhas[0].Length, linhas[1].Length, "largura fixa");
            // Traced from setup: company 7 as 00007, short number 1234 twice, RPS series A1, and
            // 230.00 as 000000023000. The tail ends in 1150, the 11.50 ISS.
            StringAssert.StartsWith("ISS00007100324001234001234A1   000000023000" + new string('0', 12) + "0500000000001150", linhas[0]);
            // The cancelled-invoice line carries its number 1234567, series U and the invoice's
            // fixed 150 services value as 000000015000.
            StringAssert.StartsWith("ISS000071003241234567     U    000000015000", linhas[1]);
            // Posting code "101" is zero-padded to five digits at a fixed offset.
            Assert.AreEqual("00101", linhas[0].Substring(116, 5));
            // Each line ends its fixed part with a running sequence number, 1 and 2, padded to six
            // digits.
            Assert.AreEqual("000001", linhas[0].Substring(136, 6));
            Assert.AreEqual("000002", linhas[1].Substring(136, 6));
            // The description is written upper-case with accents removed ("Inspeção" becomes
            // "INSPECAO").
            StringAssert.Contains(_prefixo.ToUpper() + " INSPECAO A " + _prefixo.ToUpper() + " INSPECAO B", linhas[0]);
            // The last 30 characters hold the invoice number: zeros on the NFS-e line, 1234567
            // left-padded on the cancelled-invoice line.
            StringAssert.EndsWith(new string('0', 30), linhas[0]);
            StringAssert.EndsWith("1234567".PadLeft(30, '0'), linhas[1]);
            // Exporting twice to the same path must give identical lines, proving the second run
            // overwrites instead of appending.
            Assert.IsTrue(lista.ExportarArquivo(arquivo));
            CollectionAssert.AreEqual(linhas, File.ReadAllLines(arquivo), "o arquivo é refeito, não acrescido");
        }

        [Test]
        public void IntegracaoNotasFiscais_FatuMaticPedidosUneItensDaOsEGravaArquivos()
        {
            // FatuMatic export reads the company's parameter row, so it is saved before any query.
            ParametroFatuMatic f = ParametroFatuMatic.New(_empresa);
            f.CodigoEmpresa = "3";
            f.Save();
            FatuMaticPedidoPesquisa pesquisa = FatuMaticPedidoPesquisa.New();
            pesquisa.Principal_ContatosContratanteId = _contato;
            FatuMaticPedidosViewListInfo pedidos = FatuMaticPedidosViewListInfo.Get(pesquisa.GetFilter(), "NumeroPedidoOutros, TipoServico");
            // As with ISS, the raw count is per item (3), while FatuMaticPedidosList below merges
            // per order.
            Assert.AreEqual(3, FatuMaticPedidosViewListInfo.GetCount(pesquisa.GetFilter()));
            Assert.AreEqual("I", FatuMaticPedidosViewListInfo.GetInforme(pesquisa.GetFilter()));
            FatuMaticItemPedidoPesquisa pesquisaItens = FatuMaticItemPedidoPesquisa.New();
            pesquisaItens.Principal_ContatosContratanteId = _contato;
            FatuMaticItemPedidoViewListInfo itens = FatuMaticItemPedidoViewListInfo.Get(pesquisaItens.GetFilter(), "NumeroPedidoOutros, ItemNumero");
            Assert.AreEqual(3, itens.Count);

            // Merging gives one entry per order. Order 1 takes CIV number 456, padded to 000456,
            // as its order number and keeps CIPP 777 separately. Order 2 has neither and falls
            // back to its order number 2, padded to 000002.
            var unidos = pedidos.FatuMaticPedidosList();
            Assert.AreEqual(2, unidos.Count, "uma linha por OS");
            Assert.AreEqual("777", unidos[0].NumeroPedidoCIPP);
            Assert.AreEqual("000456", unidos[0].NumeroPedido, "OS com CIV leva o número do CIV");
            Assert.AreEqual("000002", unidos[1].NumeroPedido);

            // An empty folder makes the export fail; the "3" argument is the company code written
            // into EMPRESA.FSI.
            Assert.IsFalse(pedidos.ExportarArquivo(itens, "", "3"));
            Assert.IsTrue(pedidos.ExportarArquivo(itens, _pasta, "3"));
            // EMPRESA.FSI holds a single line ending in company code 3 padded to 00003.
            Assert.AreEqual(new[] { "F00100003" }, File.ReadAllLines(Path.Combine(_pasta, "EMPRESA.FSI")));
            string[] pedido1 = File.ReadAllLines(Path.Combine(_pasta, "PEDIDO1.FSI"));
            // PEDIDO1.FSI has one header line per merged order. Order 1's line totals 230.00
            // (00000000023000) and order 2's uses its net 45.00 (00000000004500).
            Assert.AreEqual(2, pedido1.Length);
            // Order number, then the OS number padded to six and the order's opening date as
            // ddMMyyyy. The contact was created with a CPF, and the line carries "Fisica".
            StringAssert.StartsWith("I   000456OS-1  05032024" + new string(' ', 20) + "05032024" + new string(' ', 8) + "Fisica  ", pedido1[0]);
            StringAssert.Contains("00000000023000", pedido1[0]);
            StringAssert.Contains("00000000004500", pedido1[1]);
            string[] pedido2 = File.ReadAllLines(Path.Combine(_pasta, "PEDIDO2.FSI"));
            // PEDIDO2.FSI has one line per item (3), each repeating its order's number; accents
            // are dropped but case is kept here.
            Assert.AreEqual(3, pedido2.Length);
            StringAssert.StartsWith("I   000456OS-1  " + new string(' ', 20) + (_prefixo + " Inspecao A").PadRight(30) + "S00000000000001", pedido2[0]);
            StringAssert.StartsWith("I   000002OS-2  ", pedido2[2]);
        }

        [Test]
        public void IntegracaoNotasFiscais_FatuMaticProdutosGravaServicos()
        {
            // Filtering by description prefix picks exactly the three services made in Cenario,
            // whatever other tests inserted.
            FatuMaticProdutoPesquisa pesquisa = FatuMaticProdutoPesquisa.New();
            pesquisa.DescricaoProduto = _prefixo;
            FatuMaticProdutosViewListInfo produtos = FatuMaticProdutosViewListInfo.Get(pesquisa.GetFilter(), "CodigoProduto");
            Assert.AreEqual(3, produtos.Count);
            Assert.AreEqual(3, FatuMaticProdutosViewListInfo.GetCount(pesquisa.GetFilter()));
            // An empty folder is rejected, as in the other exports.
            Assert.IsFalse(produtos.ExportarArquivo("", "3"));
            Assert.IsTrue(produtos.ExportarArquivo(_pasta, "3"));

            string[] linhas = File.ReadAllLines(Path.Combine(_pasta, "PRODUTOS.FSI"));
            Assert.AreEqual(3, linhas.Length);
            string nome = (_prefixo + " INSPECAO A").ToUpper();
            // Product lines carry the upper-case, accent-free name padded to 30 and again to 60,
            // then the unit "UN" and the service's 150 value in a padded field.
            StringAssert.StartsWith("I   " + nome.PadRight(30) + nome.PadRight(60) + new string('0', 20) + "UN 000000000150001", linhas[0]);
            // The line also carries the current day as ddMMyyyy, so this assertion follows the
            // clock.
            StringAssert.Contains(DateTime.Today.ToString("ddMMyyyy"), linhas[0]);
            // Lines are ordered by product code; the third is the "Lavagem" service.
            StringAssert.StartsWith("I   " + (_prefixo + " LAVAGEM").ToUpper(), linhas[2]);
        }
    }
}
