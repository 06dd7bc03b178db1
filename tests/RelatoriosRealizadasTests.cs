/*
 * Checks the inspections-performed report for one order with three items. The items are an
 * approved CIPP at 120 less 20, a reproved CIV at 80 and a cancelled CIV at 10, and only the first
 * two get certificates. The search filters by order number and situation, and the test asserts
 * count, ordering, formatted due dates, lookup by Id and lookup by filter. It then builds the flat
 * DTO for the first item and finally relaxes the filters to count again.
 */
using System;
using System.Linq;
using NUnit.Framework;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.Relatorio.InspecoesRealizadas;
using D = SIVPP.Library.Tests.RelatorioDados;

namespace SIVPP.Library.Tests
{
    /// <summary>Inspections performed: the list and search, and the row with the customers' data.</summary>
    public class RelatoriosRealizadasTests : TesteBase
    {
        /// <summary>
        /// The cancelled item has neither certificate nor inspection.
        /// </summary>
        [Test]
        public void InspecoesRealizadas_ListaPesquisaECertificadoDoItem()
        {
            Guid e = D.Empresa(), c = D.Contato("Cliente Realizadas"), insp = D.Inspetor("Inspetor IR");
            string n = D.Numero(), cipp = D.TesteUnico("P"), civ = D.TesteUnico("V");
            Guid os = D.Os(e, n, new DateTime(2024, 5, 10), c, "IRE0001");
            D.Veiculo(e, os, c, "IRE0001");
            D.Equipamento(e, os, "EQ-IRE0001");
            Guid i1 = D.Item(os, n, D.Servico(e, "CIPP", "Tanque IR"), "CIPP", 120, 20, "AP");
            Guid i2 = D.Item(os, n, D.Servico(e, "CIV", "Veículo IR"), "CIV", 80, 0, "R");
            D.Item(os, n, D.Servico(e, "CIV", "Cancelado IR"), "CIV", 10, 0, "CA");
            D.Certificado("CP", e, os, i1, null, insp, cipp, new DateTime(2025, 5, 10));
            D.Certificado("CV", e, os, i2, null, insp, civ, new DateTime(2025, 6, 11));

            var p = InspecoesRealizadasPesquisar.New();
            p.OrdemServicoNumero = n; p.Situacao = "T"; // approved or reproved
            // Situation "T" leaves out the cancelled item, so 2 of the 3 rows count.
            Assert.AreEqual(2, InspecoesRealizadasListInfo.GetCount(p.GetFilter()));
            var lista = InspecoesRealizadasListInfo.Get(p.GetFilter(), "Valor DESC", 0, 0);
            // Sorting by value descending puts i1 (120) before i2 (80).
            Assert.AreEqual(new[] { i1, i2 }, lista.Select(x => x.Id));
            // Net value 100 is 120 less 20. The due date 2025-05-10 is shown as day/month/year
            // text.
            Assert.AreEqual(new object[] { cipp, 100m, "Tanque IR", "Cliente Realizadas", "10/05/2025" },
                new object[] { lista[0].NumeroCIPP, lista[0].ValorLiquido, lista[0].Servico, lista[0].Contratante, lista[0].VencimentoInspecao });
            Assert.AreEqual("11/06/2025", lista.FindBy(i2).VencimentoInspecao);
            Assert.AreEqual(civ, InspecoesRealizadasListInfo.GetById(i2)[0].NumerioCIV);
            p.Situacao = "R";
            // Situation "R" matches only the reproved item, so lookup by filter returns i2.
            Assert.AreEqual(i2, InspecoesRealizadasListInfo.GetId(p.GetFilter()));

            // The flat report row of an item, with the order's customers.
            var dto = InspecoesRealizadasDTO.New(OrdemServicoItemViewListInfo.GetById(i1)[0]);
            // The document number is the CIPP number. Gross and net are 120 and 100.
            Assert.AreEqual(new object[] { n, cipp, 120m, 100m, "IRE0001" },
                new object[] { dto.OrdemServicoNumeroDto, dto.NumeroDocumento, dto.ValorDto, dto.ValorLiquidoDto, dto.PlacaDto });
            // The contact fills both contracting party and owner, and the model comes from
            // `Veiculo`.
            Assert.AreEqual(new object[] { "Cliente Realizadas", "VW/Constellation", "Cliente Realizadas" },
                new object[] { dto.ContratanteNomeRazaoSocial, dto.MarcaModeloVersaoDto, dto.ProprietarioNomeRazaoSocial });

            p.Situacao = ""; p.DataAberturaDe = "nunca"; // not a date: no condition
            // With no situation filter, the cancelled item is counted too, giving 3.
            Assert.AreEqual(3, InspecoesRealizadasListInfo.GetCount(p.GetFilter()));
            p.VerificadorTela = "S"; p.DataVencimentoDe = "2025-01-01"; // no end date: open at the top
            // With these two extra filters, the expected count falls from three to two.
            Assert.AreEqual(2, InspecoesRealizadasListInfo.GetCount(p.GetFilter()));
        }
    }
}
