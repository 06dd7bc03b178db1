/*
 * Exercises non-conformity reports for CIPP, which carry a child list of non-conformities, and for
 * CIV, where each record holds one non-conformity. Setup writes catalogue entries and a CIPP row
 * with plain SQL and takes inspections and orders from InspecoesTests and OsTeste. The tests check
 * the defaults filled by New, the validation rules, saving and reading back, the view queries,
 * moving a report to another inspection, and the delete rules. A random prefix in catalogue items
 * and numbers keeps each test's searches to its own rows.
 */
using System;
using System.Linq;
using Csla;
using NUnit.Framework;
using SIVPP.Library.DadoRNC.DadoRncCipp;
using SIVPP.Library.DadoRNC.DadoRncCiv;
using SIVPP.Library.Inspecoes;
using SIVPP_Mensagens.ResourcesFile;

namespace SIVPP.Library.Tests
{
    /// <summary>Non-conformity reports of CIPP (with their list of non-conformities) and of CIV.</summary>
    public class DadoRncTests : TesteBase
    {
        /// <summary>A non-conformity of the catalogue (norm N-01), item and text given.</summary>
        static Guid NovaNaoConformidade(string item, string descricao)
        {
            // The id is generated here and returned, so callers can link reports to this catalogue
            // entry.
            Guid id = Guid.NewGuid();
            Sql("INSERT INTO SIVPP_NaoConformidades (Id, Norma, Item, Descricao) VALUES (@Id, 'N-01', @Item, @Descricao)",
                "@Id", id, "@Item", item, "@Descricao", descricao);
            return id;
        }

        static DadoRncCippNaoConformidadeChild Nc(Guid naoConformidade, string adicional)
        {
            // Every child gets the same document and disposition; only the catalogue entry and the
            // extra text vary.
            DadoRncCippNaoConformidadeChild nc = DadoRncCippNaoConformidadeChild.New();
            nc.SIVPP_NaoConformidadesId = naoConformidade;
            nc.DescricaoAdicional = adicional;
            nc.DocumentoInspecao = "N-01";
            nc.Disposicao = "Reparar";
            return nc;
        }

        [Test]
        public void DadoRncCipp_NaoConformidadesSalvasComORelatorioEExclusao()
        {
            string p = ControleTests.Letras(5);
            // Items and descriptions carry the prefix, so searches by item or description match
            // only these two entries.
            Guid nc1 = NovaNaoConformidade(p + ".1", "Corrosão " + p), nc2 = NovaNaoConformidade(p + ".2", "Vazamento " + p);
            Guid os;
            Inspecao inspecao = InspecoesTests.NovaInspecao(out os);
            Guid item = inspecao.SIVPP_OrdemServicoItemId;
            OsTeste.NovoEquipamento(os, "EQ" + p, DateTime.Today.AddYears(-3));
            // The item's CIPP, by the seed inspector and technical responsible.
            Sql("INSERT INTO SIVPP_CIPP (Id, Principal_EmpresasLlId, SIVPP_OrdensServicoId, SIVPP_OrdensServicoItensId, " +
                "SIVPP_ResponsaveisInspecaoInsId, SIVPP_ResponsaveisInspecaoRTId) VALUES (UUID(), @E, @Os, @I, @Ins, @Rt)", "@E", Empresa,
                "@Os", os, "@I", item, "@Ins", Inspetor, "@Rt", Responsavel);

            // The stamps passed in are kept as given, and the vehicle plate is taken from the
            // inspection.
            DadoRncCipp rnc = DadoRncCipp.New(Empresa, os, item, "Carimbo Inspetor", "Carimbo RT", os, p + "000001", "RNC-" + p, inspecao.Id);
            Assert.AreEqual(new[] { "Carimbo Inspetor", "Carimbo RT" }, new[] { rnc.CarimboInspetor, rnc.CarimboResponsavelTecnico });
            Assert.AreEqual(InspecoesViewListInfo.GetById(inspecao.Id)[0].Placa, rnc.VeiculoPlaca);
            // A new report starts without a representative name and is invalid until one is set.
            StringAssert.Contains("Nome do representante deve ser informado.", rnc.BrokenRulesCollection.ToString());
            rnc.InspecaoRepresentanteNome = "Motorista";
            rnc.InspecaoLocalidadeData = "São Paulo, hoje";
            Assert.IsTrue(rnc.DadosNaoConforme.Assign(Nc(nc1, "Costado")));
            Assert.IsTrue(rnc.DadosNaoConforme.Assign(Nc(nc2, "Válvula")));
            // The same catalogue entry with text differing only in case counts as a duplicate, so
            // Assign returns false.
            Assert.IsFalse(rnc.DadosNaoConforme.Assign(Nc(nc1, "COSTADO")), "mesma não conformidade e texto");
            Assert.IsTrue(rnc.IsValid, rnc.BrokenRulesCollection.ToString());
            rnc = rnc.Save();

            // The order's driver is only the default of a new report: a read keeps the saved name.
            Sql("UPDATE SIVPP_OrdensServico SET Principal_ContatosCondutorId = @C WHERE Id = @Os", "@C", OsTeste.NovoContato("Condutor " + p), "@Os", os);
            DadoRncCipp lido = DadoRncCipp.Get(rnc.Id);
            Assert.AreEqual("Motorista", lido.InspecaoRepresentanteNome);
            // Children read back carry the catalogue item and description along with their own
            // text.
            Assert.AreEqual(new[] { p + ".1", p + ".2" }, lido.DadosNaoConforme.Select(x => x.Item).ToArray());
            Assert.AreEqual("Vazamento " + p, lido.DadosNaoConforme[1].Descricao);
            Assert.AreEqual("Válvula", lido.DadosNaoConforme[1].DescricaoAdicional);
            Assert.AreEqual("RNC-" + p, lido.Numero);
            // Inspector and technical-responsible names come from the people on the item's CIPP
            // row inserted above.
            Assert.AreEqual(new[] { "Carimbo Inspetor", "Carimbo RT", "Inspetor Padrão", "Responsável Técnico Padrão" },
                new[] { lido.CarimboInspetor, lido.CarimboResponsavelTecnico, lido.InspetorNome, lido.ResponsavelTecnicoNome });
            // The CIPP number given to New finds this report through the view.
            DadoRncCippViewChildInfo v = DadoRncCippViewListInfo.GetByCippNumero(p + "000001").Single();
            Assert.AreEqual(rnc.Id, v.Id);
            Assert.AreEqual(new[] { "Inspetor Padrão", "SP-1001", "39053344705", "inspetor@sivpp.local" },
                new[] { v.InspetorNome, v.InspetorCrea, v.InspetorCpf, v.InspetorEmail });
            Assert.AreEqual(new[] { "Responsável Técnico Padrão", "SP-2002", "11144477735", "rt@sivpp.local" },
                new[] { v.ResponsavelTecnicoNome, v.ResponsavelTecnicoCrea, v.ResponsavelTecnicoCpf, v.ResponsavelTecnicoEmail });
            Assert.AreEqual(rnc.Id, DadoRncCippViewListInfo.GetByOSItemInspecaoId(item, inspecao.Id).Single().Id);
            // A random inspection id returns nothing, so the inspection filter is applied together
            // with the order.
            Assert.AreEqual(0, DadoRncCippViewListInfo.GetByOrdemServicoIdInspecaoId(os, Guid.NewGuid()).Count);
            Assert.AreEqual(rnc.Id, DadoRncCippViewListInfo.GetByOrdemServicoIdInspecaoId(os, inspecao.Id).Single().Id);
            DadosRncCippPesquisa pesquisa = DadosRncCippPesquisa.New();
            pesquisa.Numero = "RNC-" + p;
            Assert.AreEqual(rnc.Id, DadoRncCippViewListInfo.GetId(pesquisa));
            Assert.AreEqual(1, DadoRncCippViewListInfo.GetCount(pesquisa));
            // Changing only the inspection is saved.
            Guid outra = InspecoesTests.NovaInspecao().Id;
            lido.InspecaoId = outra;
            lido = lido.Save();
            Assert.AreEqual(outra, DadoRncCipp.Get(rnc.Id).InspecaoId);

            // The report cannot go while it has non-conformities; without them it can.
            var ex = Assert.Throws<DatabaseValidationException>(() => DadoRncCipp.Delete(rnc.Id));
            Assert.AreEqual(string.Format(MensagemRestricao.FK_DadosRNCCIPP_DadosRncNaoConformidade_Exclusao, "RNC-" + p), ex.Message);
            // Removing one child and editing the other are both saved in a single Save.
            lido.DadosNaoConforme.Remove(lido.DadosNaoConforme[0].Id);
            lido.DadosNaoConforme[0].Disposicao = "Substituir";
            lido = lido.Save();
            lido = DadoRncCipp.Get(rnc.Id);
            Assert.AreEqual(new[] { "Substituir" }, lido.DadosNaoConforme.Select(x => x.Disposicao).ToArray());
            lido.DadosNaoConforme.Remove(lido.DadosNaoConforme[0].Id);
            lido.Save();
            // With no children left, the delete succeeds and the view no longer finds the report.
            DadoRncCipp.Delete(rnc.Id);
            Assert.AreEqual(0, DadoRncCippViewListInfo.GetById(rnc.Id).Count);
        }

        [Test]
        public void DadoRncCiv_UmaLinhaPorNaoConformidadeEItemRepetido()
        {
            string p = ControleTests.Letras(5);
            Guid nc1 = NovaNaoConformidade(p + ".1", "Pneu " + p), nc2 = NovaNaoConformidade(p + ".2", "Farol " + p);
            Guid os;
            Inspecao inspecao = InspecoesTests.NovaInspecao(out os);
            Guid item = inspecao.SIVPP_OrdemServicoItemId;
            // Each call builds a separate CIV record for the same item and CIV number, differing
            // only in non-conformity and text.
            Func<Guid, string, DadoRncCiv> novo = (nc, texto) =>
            {
                DadoRncCiv d = DadoRncCiv.New(Empresa, os, item, p + "000001", inspecao.Id);
                d.SIVPP_NaoConformidadesId = nc;
                d.DescricaoAdicional = texto;
                d.Disposicao = "Trocar";
                return d;
            };
            DadoRncCiv vazio = DadoRncCiv.New(Empresa, os, item, p + "000001", inspecao.Id);
            // A record without a catalogue entry breaks the required non-conformity rule.
            StringAssert.Contains("O campo 'Não Conformidade' é obrigatório", vazio.BrokenRulesCollection.ToString());
            DadoRncCiv a = novo(nc1, "Dianteiro").Save(), b = novo(nc2, "Esquerdo").Save();
            // After saving, the record carries the catalogue item of its non-conformity.
            Assert.AreEqual(p + ".1", a.Item);

            var ex = Assert.Throws<DatabaseValidationException>(() => novo(nc1, "Traseiro").Save());
            // A second record for the same catalogue entry, even with other text, violates the
            // unique item rule, and the message names the item.
            Assert.AreEqual(string.Format(MensagemRestricao.IX_SIVPP_DadosRNCCIV_Item, p + ".1"), ex.Message);

            Assert.AreEqual("Esquerdo", DadoRncCiv.Get(b.Id).DescricaoAdicional);
            // The view joins item and disposition as "item - disposition".
            Assert.AreEqual(p + ".2 - Trocar", DadoRncCivViewListInfo.GetById(b.Id).Single().ItemDisposicao);
            // Sorted in the test so the check does not depend on the query's order.
            Assert.AreEqual(new[] { p + ".1", p + ".2" }, DadoRncCivViewListInfo.GetByOrdemServicoItemId(item).Select(x => x.Item).OrderBy(x => x).ToArray());
            Assert.AreEqual(2, DadoRncCivViewListInfo.GetByNumeroCiv(p + "000001").Count);
            Assert.AreEqual(2, DadoRncCivViewListInfo.GetByOSItemInspecaoId(item, inspecao.Id).Count);
            Assert.AreEqual(2, DadoRncCivViewListInfo.GetByOrdemServicoIdInspecaoId(os, inspecao.Id).Count);
            DadosRncCivPesquisa pesquisa = DadosRncCivPesquisa.New();
            pesquisa.Descricao = "Farol " + p;
            // The search by catalogue description finds only record b.
            Assert.AreEqual(b.Id, DadoRncCivViewListInfo.GetId(pesquisa));
            Assert.AreEqual(1, DadoRncCivViewListInfo.GetCount(pesquisa));
            // Changing only the inspection is saved.
            Guid outra = InspecoesTests.NovaInspecao().Id;
            DadoRncCiv movido = DadoRncCiv.Get(b.Id);
            movido.InspecaoId = outra;
            movido.Save();
            Assert.AreEqual(outra, DadoRncCiv.Get(b.Id).InspecaoId);

            DadoRncCiv.Delete(a.Id);
            DadoRncCiv.Delete(b.Id);
            // Both deletes leave no record for the item, including b after its move to another
            // inspection.
            Assert.AreEqual(0, DadoRncCivViewListInfo.GetByOrdemServicoItemId(item).Count);
        }
    }
}
