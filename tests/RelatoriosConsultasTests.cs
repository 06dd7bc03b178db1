/*
 * Checks report views and the monthly report against rows that the RelatorioDados helpers insert
 * directly, each test with a company of its own. Companies, contacts, services with their norms,
 * orders with a fixed opening time, items with value, discount and state code, and then
 * inspections, certificates or indications are stacked up. Each report's totals can then be traced
 * from those few rows. Most reports are read through a search object whose filter is checked for
 * counts and single values. The tests also check that text dates which do not parse, and the "all"
 * choices, add no condition. The monthly report fills a shared static list, so its test clears
 * that list before each fetch it checks.
 */
using System;
using System.IO;
using System.Linq;
using Csla;
using NUnit.Framework;
using SIVPP.Library.Listas;
using SIVPP.Library.Relatorio.InspecoesPorEscopo;
using SIVPP.Library.Relatorio.InspecoesVencer;
using SIVPP.Library.Relatorio.ServicosRealizados;
using SIVPP.Library.Relatorio.ServicosRealizadosIndicacao;
using SIVPP.Library.RelatoriosMensal;
using D = SIVPP.Library.Tests.RelatorioDados;
using Antigas = SIVPP.Library.Relatorio.InspecoesReprovadas;
using Novas = SIVPP.Library.Relatorio.InspecoesReprovadasNovo;

namespace SIVPP.Library.Tests
{
    /// <summary>Report views and the monthly procedure, each on orders of a company of its own.</summary>
    public class RelatoriosConsultasTests : TesteBase
    {
        /// <summary>
        /// A fixed opening time, so that filters by period give the same answer on every run.
        /// </summary>
        static readonly DateTime Maio = new DateTime(2024, 5, 10, 9, 0, 0);

        [Test]
        public void InspecoesPorEscopo_ContagensEPercentuaisPorNorma()
        {
            Guid e = D.Empresa(), c = D.Contato("Cliente Escopo");
            // The first service covers norms RTQ 5 and RTQ 7c, the second only RTQ 5. So RTQ 5
            // sees all three items and RTQ 7c only the first.
            Guid s1 = D.Servico(e, "CIPP", "Tanque", "RTQ 5", "RTQ 7c"), s2 = D.Servico(e, "CIPP", "Tanque 2", "RTQ 5");
            string n1 = D.Numero(), n2 = D.Numero();
            Guid os1 = D.Os(e, n1, Maio, c, "ABC1234"), os2 = D.Os(e, n2, Maio.AddDays(20), c, "ABC1235");
            D.Item(os1, n1, s1, "CIPP", 100, 0, "AP"); D.Item(os1, n1, s2, "CIPP", 100, 0, "R"); D.Item(os2, n2, s2, "CIPP", 100, 0, "AP");

            var lista = InspecoesPorEscopoViewListInfo.GetByPrincipal_EmpresasId(e);
            var r5 = lista.Single(x => x.Norma == "RTQ 5");
            // RTQ 5 has 3 items, 2 approved and 1 failed. The shares are 1/3 = 33.33 and 2/3 =
            // 66.67, rounded to two places.
            Assert.AreEqual(new object[] { 3, 2, 1, 0, 33.33m, 66.67m },
                new object[] { r5.Inspecoes, r5.Aprovadas, r5.Reprovadas, r5.Abertas, r5.PorcentagemReprovadas, r5.PorcentagemAprovadas });
            Assert.AreEqual(100m, lista.Single(x => x.Norma == "RTQ 7c").PorcentagemAprovadas);

            var p = InspecoesPorEscopoPesquisa.New();
            // The period ends before the second order, which opens 20 days after Maio. With only
            // approved items, the first item remains, under its two norms.
            p.EmpresasId = e; p.DataInicio = "2024-05-01"; p.DataFim = "2024-05-15"; p.Situacao.Add("AP");
            Assert.AreEqual(2, InspecoesPorEscopoViewListInfo.GetCount(p));
            Assert.IsTrue(InspecoesPorEscopoViewListInfo.Get(p).All(x => x.Inspecoes == 1 && x.Aprovadas == 1));
            Assert.AreEqual(e, InspecoesPorEscopoViewListInfo.GetPrincipal_EmpresasId(p));

            // A date that does not parse and the "all" choices put no condition.
            p.DataFim = "não é data"; p.Norma = "(TODAS)"; p.Situacao.Add("(TODOS)");
            Assert.AreEqual(4, InspecoesPorEscopoViewListInfo.GetCount(p));

            // Sorted, and a page of one norm out of two.
            Assert.AreEqual("RTQ 7c", InspecoesPorEscopoViewListInfo.Get(p, "Norma DESC")[0].Norma);
            // Sorted with RTQ 5 (3 inspections) ahead of RTQ 7c (1), this page holds only RTQ 7c.
            // TotalRowCount still reports both norms.
            var pagina = InspecoesPorEscopoViewListInfo.Get(p, "Inspecoes DESC", 2, 2);
            Assert.AreEqual(new object[] { "RTQ 7c", 2 }, new object[] { pagina.Single().Norma, pagina.TotalRowCount });
        }

        [Test]
        public void InspecoesReprovadasAntigo_NaoConformidadesDoRncPorOs()
        {
            Guid e = D.Empresa(), c = D.Contato("Cliente RNC");
            Guid s = D.Servico(e, "CIPP", "Tanque RNC", "RTQ 5");
            string n = D.Numero();
            // Value 300 with discount 50 gives the receipt value 250 checked below.
            Guid os = D.Os(e, n, Maio, c, "RNC1234"), item = D.Item(os, n, s, "CIPP", 300, 50, "R");
            // A failed inspection followed by a passing one, so the order shows one reinspection.
            D.Inspecao(item, false, Maio.AddHours(2)); D.Inspecao(item, true, Maio.AddDays(5));
            Guid rnc = (Guid)D.Ins("SIVPP_DadosRNCCIPP", "Id", Guid.NewGuid(), "Principal_EmpresasId", e, "SIVPP_OrdensServicoId", os,
                "SIVPP_OrdensServicoItensId", item, "CippNumero", "CP-77", "DataEmissao", Maio);
            foreach (string desc in new[] { "Amassado", "Vazamento" })
            {
                // Each nonconformity needs unique item and description texts. The report then
                // shows the DescricaoAdicional of the linking row.
                Guid nc = (Guid)D.Ins("SIVPP_NaoConformidades", "Id", Guid.NewGuid(), "Norma", "RTQ 5", "Item", D.TesteUnico("I"), "Descricao", D.TesteUnico(desc));
                D.Ins("SIVPP_DadosRncNaoConformidades", "Id", Guid.NewGuid(), "SIVPP_DadosRNCCIPPId", rnc, "SIVPP_NaoConformidadesId", nc,
                    "DescricaoAdicional", desc, "DocumentoInspecao", "RTQ 5");
            }

            var p = Antigas.InspecoesReprovadasPesquisa.New();
            p.Principal_ContatosContratanteId = c;
            // One row for each of the two nonconformities in the order's RNC.
            Assert.AreEqual(2, Antigas.InspecoesReprovadasViewListInfo.GetCount(p));
            Assert.AreEqual(n, Antigas.InspecoesReprovadasViewListInfo.GetNumeroOs(p));
            var linhas = Antigas.InspecoesReprovadasViewListInfo.GetByNumeroOs(n);
            CollectionAssert.AreEquivalent(new[] { "Amassado", "Vazamento" }, linhas.Select(x => x.DescricaoAdicional));
            var l = linhas[0];
            // The chassis is read past its first three characters, which leaves the plate.
            Assert.AreEqual(new object[] { "CP-77", "Cliente RNC", 250m, 1, "RNC1234" }, new object[] { l.CippNumero, l.Contratante, l.RecebimentoValor, l.Reinspecao, l.Chassi.Substring(3) });

            p.DescricaoAdicional = "Vaza";
            Assert.AreEqual("Vazamento", Antigas.InspecoesReprovadasViewListInfo.Get(p).Single().DescricaoAdicional);
            p.DataEmissaoDe = "31/31/2024"; // not a date: no condition
            // The description filter still applies, so the count stays at the single match.
            Assert.AreEqual(1, Antigas.InspecoesReprovadasViewListInfo.GetCount(p));

            // Switching the date search off announces the two cleared dates, as switching it on does.
            var ouvidos = new System.Collections.Generic.List<string>();
            p.PropertyChanged += (o, ev) => ouvidos.Add(ev.PropertyName);
            p.HabilitarPesquisaData = true; p.HabilitarPesquisaData = false;
            CollectionAssert.AreEqual(new[] { "DataEmissaoDe", "DataEmissaoAte", "HabilitarPesquisaData", "DataEmissaoDe", "DataEmissaoAte", "HabilitarPesquisaData" }, ouvidos);
            Assert.AreEqual(new[] { "", "" }, new[] { p.DataEmissaoDe, p.DataEmissaoAte });
        }

        [Test]
        public void InspecoesReprovadas_InspecoesNaoAprovadasPorNormaEAgrupamento()
        {
            Guid e = D.Empresa(), c = D.Contato("Dono Reprovado");
            Guid s = D.Servico(e, "CIPP", "Tanque R", "RTQ 5", "RTQ 7c");
            // An odd minute and second make this opening time belong to os1 alone, so the search
            // by time below cannot pick up other rows.
            DateTime abertura = Maio.AddMinutes(new Random().Next(1, 50000)).AddSeconds(17); // no other order opens then
            string n1 = D.Numero(), n2 = D.Numero();
            Guid os1 = D.Os(e, n1, abertura, c, "REP0001"), os2 = D.Os(e, n2, Maio, c, "REP0002");
            // The service carries two norms, so each failed inspection of i1 can appear once per
            // norm.
            Guid i1 = D.Item(os1, n1, s, "CIPP", 100, 0, "R"), i2 = D.Item(os2, n2, s, "CIPP", 100, 0, "AP");
            Guid reprovada = D.Inspecao(i1, false, Maio.AddHours(3));
            // Item i2 gets a failed inspection with no conclusion time and a later failed one.
            D.Inspecao(i1, true, Maio.AddHours(4)); D.Inspecao(i2, false, null); D.Inspecao(i2, false, Maio.AddHours(5));

            var p = Novas.InspecoesReprovadasPesquisa.New();
            p.Principal_EmpresasId = e;
            Assert.AreEqual(4, Novas.InspecoesReprovadasViewListInfo.GetCount(p.GetFilter()));
            // Narrowing to one norm and one order leaves the failed inspection of i1. The code "R"
            // comes back formatted as "Reprovada".
            p.Norma = "RTQ 7c"; p.NumeroOs = n1;
            var linha = Novas.InspecoesReprovadasViewListInfo.Get(p.GetFilter()).Single();
            Assert.AreEqual(new object[] { reprovada, i1, "Dono Reprovado", "Reprovada", false },
                new object[] { linha.InspecaoId, linha.ItemId, linha.NomeProprietario, linha.SituacaoFormatada, linha.Aprovado });

            var porData = Novas.InspecoesReprovadasViewListInfo.GetByDataAberturaServico(new SmartDate(abertura));
            // Two rows, both for n1: the one failed inspection of i1 under each of its service's
            // two norms.
            CollectionAssert.AreEqual(new[] { n1, n1 }, porData.Select(x => x.NumeroOs)); // os2's reproved one is not of that time
            Assert.AreEqual(abertura, Novas.InspecoesReprovadasViewListInfo.GetDataAberturaServico(p.GetFilter()).Date);
            Novas.InspecoesReprovadasViewListInfo lista;
            Assert.IsTrue(Novas.InspecoesReprovadasViewListInfo.TryGet(p.GetFilter(), "Norma", out lista).Sucesso);
            // A filter naming an unknown column makes the query fail. TryGet reports no success
            // and leaves the list null.
            Assert.IsFalse(Novas.InspecoesReprovadasViewListInfo.TryGet("ColunaQueNaoExiste = 1", out lista).Sucesso);
            Assert.IsNull(lista);

            // The in-memory grouping the screen builds: one child per item and norm.
            var grupo = Novas.InspecoesReprovadasList.New();
            grupo.Itens.Add(Novas.InspecoesReprovadasChild.New(i1, reprovada, "RTQ 5", abertura, abertura.AddDays(30), Maio, n1, "R", "Dono", "333"));
            // From three inspections the child derives two reinspections, since the first one is
            // not counted.
            grupo.Itens[0].QuantidadeInspecoes = 3;
            Assert.AreEqual(2, grupo.Itens[0].QuantidadeReInspecoes);
            Assert.AreEqual("333 - Dono", grupo.Itens[0].ProprietarioFormatado);
        }

        [Test]
        public void InspecoesVencer_CertificadosPorVencimentoETipo()
        {
            Guid e = D.Empresa(), c = D.Contato("Cliente Vencer"), insp = D.Inspetor("Inspetor Vencer");
            // Cut to ten characters so the text fits the service type.
            string tipo = D.TesteUnico("V").Substring(0, 10);
            Guid s1 = D.Servico(e, "CIPP", "Tanque V"), s2 = D.Servico(e, tipo, "Veicular V");
            string n1 = D.Numero(), n2 = D.Numero(), n3 = D.Numero();
            Guid os1 = D.Os(e, n1, Maio, c, "VEN0001"), os2 = D.Os(e, n2, Maio, c, "VEN0002"), os3 = D.Os(e, n3, Maio, c, "VEN0003");
            Guid i1 = D.Item(os1, n1, s1, "CIPP", 10, 0, "AP"), i2 = D.Item(os2, n2, s2, tipo, 10, 0, "AP");
            // The third order has no certificate, so it never appears in this report.
            D.Item(os3, n3, s1, "CIPP", 10, 0, "A");
            D.Veiculo(e, os1, c, "VEN0001"); D.Equipamento(e, os1, "EQ-VEN0001"); D.Veiculo(e, os2, c, "VEN0002");
            // A CIPP certificate for the first order and a CIV certificate for the second, each
            // with its own due date.
            D.Certificado("CP", e, os1, i1, null, insp, D.TesteUnico("P"), new DateTime(2025, 3, 15));
            D.Certificado("CV", e, os2, i2, null, insp, D.TesteUnico("V"), new DateTime(2025, 4, 10));

            var p = InspecoesVencerPesquisa.New();
            p.Principal_EmpresasId = e; p.Vencimento = ""; // it starts at the current month
            Assert.AreEqual(2, InspecoesVencerViewListInfo.GetCount(p));
            // The first day of the CIPP certificate's month selects only that certificate's row,
            // with inspector, contractor and e-mail.
            p.Vencimento = "2025-03-01";
            var linha = InspecoesVencerViewListInfo.Get(p).Single();
            Assert.AreEqual(new object[] { "VEN0001", new DateTime(2025, 3, 15), insp, "Inspetor Vencer", "Cliente Vencer", "contato@teste" },
                new object[] { linha.Placa, linha.VencimentoCIPP, linha.InspetorId, linha.InspetorNome, linha.ContratanteNome, linha.Email });
            // With the CIPP date cleared, the CIV range around the second certificate selects only
            // the second order's service type.
            p.Vencimento = ""; p.VencimentoCIVDe = "2025-04-01"; p.VencimentoCIVAte = "2025-04-10";
            Assert.AreEqual(tipo, InspecoesVencerViewListInfo.GetTipoServico(p));
            Assert.AreEqual("VEN0002", InspecoesVencerViewListInfo.GetByTipoServico(tipo).Single().Placa);

            p.Vencimento = "março"; // not a date: no condition, as with the other dates
            // The unparsable CIPP date adds nothing, while the CIV range still applies, so only
            // VEN0002 remains.
            Assert.AreEqual("VEN0002", InspecoesVencerViewListInfo.Get(p).Single().Placa);
        }

        [Test]
        public void ServicosRealizados_PorNumeroPeriodoEPesquisa()
        {
            Guid e = D.Empresa(), c = D.Contato("Cliente Realizado");
            Guid s1 = D.Servico(e, "CIPP", "Tanque SR"), s2 = D.Servico(e, "CIV", "Veículo SR");
            string n1 = D.Numero(), n2 = D.Numero();
            Guid os1 = D.Os(e, n1, Maio, c, "SRE0001"), os2 = D.Os(e, n2, new DateTime(2024, 6, 2), c, "SRE0002");
            // The first order has an approved CIPP (100 less 10) and a cancelled CIV. The June
            // order has an item in state "A".
            D.Item(os1, n1, s1, "CIPP", 100, 10, "AP"); D.Item(os1, n1, s2, "CIV", 50, 0, "CA"); D.Item(os2, n2, s1, "CIPP", 70, 0, "A");

            var daOs = RelatorioServicosRealizadosViewListInfo.GetBySIVPP_OrdensServicoNumero(n1);
            var cipp = daOs.Single(x => x.TipoServico == "CIPP");
            Assert.AreEqual(new object[] { 100m, 10m, 90m, 90m, StatusOrdemServicoItemEnum.Aprovada, "SRE0001" },
                new object[] { cipp.Valor, cipp.Desconto, cipp.ValorLiquido, cipp.ValorLiquidoSomatorio, cipp.Situacao, cipp.Placa });
            // The cancelled item is listed but adds 0 to the sums. The net sum of 90 therefore
            // comes from the CIPP item alone.
            Assert.AreEqual(0m, daOs.Single(x => x.TipoServico == "CIV").ValorBrutoSomatorio, "cancelado fora das somas");

            // The period covers only the month of Maio, which holds both items of n1 and nothing
            // of the June order.
            var maio = RelatorioServicosRealizadosViewListInfo.ObterPorPeriodo(new DateTime(2024, 5, 1), new DateTime(2024, 5, 31));
            Assert.AreEqual(2, maio.Count(x => x.SIVPP_OrdensServicoNumero == n1));
            Assert.IsFalse(maio.Any(x => x.SIVPP_OrdensServicoNumero == n2));

            var p = RelatorioServicosRealizadosPesquisa.New();
            p.SIVPP_PrincipalEmpresaId = e; p.DataAbertura = true; p.DataAberturaDe = new DateTime(2024, 6, 1); p.DataAberturaAte = new DateTime(2024, 6, 2);
            Assert.AreEqual(1, RelatorioServicosRealizadosViewListInfo.GetCount(p.GetFilter()));
            Assert.AreEqual(n2, RelatorioServicosRealizadosViewListInfo.GetSIVPP_OrdensServicoNumero(p.GetFilter()));
            p.DataAbertura = false; // the dates are kept but not applied
            // All three items of the company are counted once the date range is switched off.
            Assert.AreEqual(3, RelatorioServicosRealizadosViewListInfo.GetCount(p.GetFilter()));
        }

        [Test]
        public void ServicosRealizadosIndicacao_ComissaoPorIndicacao()
        {
            Guid e = D.Empresa(), c = D.Contato("Cliente Indicado");
            Guid tipo = (Guid)D.Ins("SIVPP_TiposIndicacao", "Id", Guid.NewGuid(), "Principal_EmpresasId", e, "Nome", "Despachante");
            string nome1 = D.TesteUnico("Ind"), nome2 = D.TesteUnico("Ind");
            // This indication pays a 10 percent commission. The next one pays a fixed 25 and is
            // paid by invoice.
            Guid d1 = (Guid)D.Ins("SIVPP_Indicacoes", "Id", Guid.NewGuid(), "Principal_EmpresasId", e, "SIVPP_TiposIndicacaoId", tipo,
                "CPF_CNPJ", "1", "Nome_RazaoSocial", nome1, "ComissaoPorc", 10m);
            D.Ins("SIVPP_Indicacoes", "Id", Guid.NewGuid(), "Principal_EmpresasId", e, "SIVPP_TiposIndicacaoId", tipo,
                "CPF_CNPJ", "2", "Nome_RazaoSocial", nome2, "ComissaoValor", 25m, "PagamentoFatura", true);
            Guid nota = (Guid)D.Ins("SIVPP_NotasFiscais", "Id", Guid.NewGuid(), "Principal_EmpresasId", e, "Principal_ContatosContratanteId", c, "Numero", 4321);
            Guid s = D.Servico(e, "CIPP", "Tanque Ind");
            string n1 = D.Numero(), n2 = D.Numero();
            // The order carries the 10 percent indication and invoice 4321.
            Guid os1 = D.Os(e, n1, Maio, c, "IND0001", d1, nota);
            // A cancelled item is added beside the approved one and stays out of the commission.
            D.Item(os1, n1, s, "CIPP", 200, 20, "AP"); D.Item(os1, n1, D.Servico(e, "CIV", "Cancelado"), "CIV", 100, 0, "CA");
            D.Os(e, n2, Maio, c, "IND0002", (Guid)D.Ins("SIVPP_Indicacoes", "Id", Guid.NewGuid(), "Principal_EmpresasId", e,
                "SIVPP_TiposIndicacaoId", tipo, "CPF_CNPJ", "3", "Nome_RazaoSocial", D.TesteUnico("Outra")));

            var p = ServicosRealizadosPesquisa.New();
            p.SIVPP_IndicacoesId = d1; p.DataAberturaDe = "2024-05-01"; p.DataAberturaAte = "2024-05-31";
            var linha = ServicosRealizadosIndicacaoViewListInfo.Get(p.GetFilter()).Single();
            // Net service value 200 − 20 = 180, so the commission at 10 percent is 18.
            Assert.AreEqual(new object[] { 180m, 18m, 4321, "Despachante", "Cliente Indicado", n1 },
                new object[] { linha.ValorServico, linha.ValorComissao, linha.NumeroNF, linha.TipoIndicacao, linha.Contratante, linha.NumeroOs });
            Assert.AreEqual(nome1, ServicosRealizadosIndicacaoViewListInfo.GetNomeIndicacao(p.GetFilter()));

            // A third order for the same indication, looked up through its name, with an approved
            // item of 40. It adds a second row within the same period.
            D.Item(D.Os(e, D.Numero(), Maio, c, "IND0003", ServicosRealizadosIndicacaoViewListInfo.GetByNomeIndicacao(nome1)[0].SIVPP_IndicacoesId),
                "x", s, "CIPP", 40, 0, "AP");
            Assert.AreEqual(2, ServicosRealizadosIndicacaoViewListInfo.GetCount(p.GetFilter()));
            p.DataAberturaDe = ""; p.DataAberturaAte = ""; p.SIVPP_IndicacoesId = Guid.Empty; p.NomeIndicacao = nome2;
            // The second indication has no orders, so filtering by its name alone finds nothing.
            Assert.AreEqual(0, ServicosRealizadosIndicacaoViewListInfo.GetCount(p.GetFilter()), "indicação sem itens");
        }

        [Test]
        public void RelatorioQtdMes_TotaisPorMesServicoESituacao()
        {
            Guid e = D.Empresa(), c = D.Contato("Cliente Mensal");
            string desc = D.TesteUnico("Mensal");
            Guid s = D.Servico(e, "CIPP", desc);
            foreach (var d in new[] { Maio, Maio.AddDays(1), new DateTime(2024, 6, 3) })
            {
                string n = D.Numero();
                // Two orders in May are approved and the June order is failed, all on the same
                // uniquely described service.
                D.Item(D.Os(e, n, d, c, "MES0001"), n, s, "CIPP", 10, 0, d.Month == 5 ? "AP" : "R");
            }
            // The list is static and shared, so it is emptied before the fetch whose rows are
            // checked.
            RelatorioQtdMes.ListaRelatorioQtdMes.Clear();
            RelatorioQtdMes.Get(new DateTime(2024, 5, 1), new DateTime(2024, 6, 30));
            var meus = RelatorioQtdMes.ListaRelatorioQtdMes.Where(x => x.Descricao == desc).ToList();
            // Rows are grouped by month number, situation and service, giving 2 approved in month
            // 5 and 1 failed in month 6.
            Assert.AreEqual(new[] { "5 Aprovada 2", "6 Reprovada 1" }, meus.Select(x => x.Mes + " " + x.Situacao + " " + x.Total));
            RelatorioQtdMes.Get(new DateTime(2024, 5, 1), new DateTime(2024, 6, 30)); // a second fetch replaces the rows
            Assert.AreEqual(2, RelatorioQtdMes.ListaRelatorioQtdMes.Count(x => x.Descricao == desc));

            string xsd = Path.Combine(Path.GetTempPath(), D.TesteUnico("mes") + ".xsd");
            // Writes the schema to a temporary file and returns the dataset, whose table holds
            // this service's two rows. The file is removed once it has been read.
            var ds = RelatorioQtdMes.SaveXmlSchema(xsd);
            Assert.AreEqual("RelatorioInspecaoMesDataSet", ds.DataSetName);
            Assert.AreEqual(2, ds.Tables["RelatorioInspecaoMes"].Select("Descricao = '" + desc + "'").Length);
            StringAssert.Contains("RelatorioInspecaoMes", File.ReadAllText(xsd));
            File.Delete(xsd);

            RelatorioQtdMes.ListaRelatorioQtdMes.Clear();
            // With the start after the end, nothing of this service is returned.
            RelatorioQtdMes.Get(new DateTime(2024, 6, 30), new DateTime(2024, 5, 1));
            Assert.IsFalse(RelatorioQtdMes.ListaRelatorioQtdMes.Any(x => x.Descricao == desc), "período invertido");
        }
    }
}
