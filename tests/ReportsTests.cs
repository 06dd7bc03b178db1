/*
 * Checks the report builders against orders made by RelatorioOsCompleta, which supplies the CIPP
 * and CIV items, plate, numbers, inspections and services each test reads back. Each test calls a
 * builder's static factory or constructor, checks the object's properties, then passes the report
 * to Esquema, which writes its XSD and hands back the DataSet whose first rows Linha reads. The
 * SQL helpers from TesteBase change stored rows between the build and the read, so what a report
 * shows can be traced to a single column. Most tests also build from a missing or partial order to
 * check the defaults that are left in place.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using NUnit.Framework;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.Reports;
using D = SIVPP.Library.Tests.RelatorioDados;

namespace SIVPP.Library.Tests
{
    /// <summary>The Reports DataSet builders on an order of their own.</summary>
    public class ReportsTests : TesteBase
    {
        /// <summary>
        /// Returns the first row of the named table, so each call expects that table to have at
        /// least one row; an empty table makes the indexer throw.
        /// </summary>
        static DataRow Linha(DataSet ds, string tabela) { return ds.Tables[tabela].Rows[0]; }

        /// <summary>The schema is written to a file of its own and the DataSet is returned.</summary>
        static DataSet Esquema(IDataReport relatorio)
        {
            // The unique name keeps schema files from different tests or runs from colliding in
            // the shared temp folder.
            string xsd = Path.Combine(Path.GetTempPath(), D.TesteUnico("rel") + ".xsd");
            DataSet ds = relatorio.SaveXmlSchema(xsd);
            // The DataSet name must appear in the written text, which shows the file holds this
            // report's schema.
            StringAssert.Contains(ds.DataSetName, File.ReadAllText(xsd));
            File.Delete(xsd);
            return ds;
        }

        [Test]
        public void CippFrente_CamposDoCertificadoEPortaria397()
        {
            var os = new RelatorioOsCompleta();
            DataSet ds = Esquema(CippFrente.GetCippFrente(os.Os));
            DataRow r = Linha(ds, "Cipp");
            // Both arrays are compared element by element, so the order of fields must match the
            // order of the expected values; the inspector field is the stamp text, not the
            // inspector's name.
            Assert.AreEqual(new object[] { os.NumeroCipp, "Transportadora Relatório", os.Placa, "Randon", "Carimbo Inspetor Relatório", "MAR/19" },
                new[] { r["Campo33NumeroCipp"], r["Campo03RazaoSocial"], r["Campo08Placa"], r["Campo15FabricanteEquipamento"], r["Campo30Inspetor"], r["Campo16DataConstrucao"] });
            // The CIPP's remarks field carries the order's CIV number as well.
            StringAssert.Contains(os.NumeroCiv, (string)r["Campo31DescricaoObservacoes"]);
            Assert.AreEqual(os.Placa, Linha(ds, "Cipp_Portaria397")["Placa"]);

            // The Portaria 397 builder fills a "Cipp" table with unprefixed column names, not the
            // numbered Campo columns.
            DataRow p = Linha(Esquema(CippFrente_Portaria397.GetCippFrente(os.Os)), "Cipp");
            Assert.AreEqual(new object[] { os.NumeroCipp, os.Placa, "Randon" }, new[] { p["NumeroCipp"], p["Placa"], p["FabricanteEquipamento"] });

            // An order that does not exist leaves every field at its default.
            Assert.AreEqual("", Linha(Esquema(CippFrente.GetCippFrente(Guid.NewGuid())), "Cipp")["Campo33NumeroCipp"]);
            // An order with no CIPP item still gets the Portaria 397 table.
            Guid semCipp = D.Os(D.Empresa(), D.Numero(), new DateTime(2024, 5, 10), D.Contato("Sem CIPP"), "SCP0001");
            // Exactly one row is expected, so the Portaria 397 table is filled even when the CIPP
            // fields have nothing to read.
            Assert.AreEqual(1, Esquema(CippFrente.GetCippFrente(semCipp)).Tables["Cipp_Portaria397"].Rows.Count);
        }

        [Test]
        public void CippVerso_ObservacoesComCivEmAnexo()
        {
            var os = new RelatorioOsCompleta();
            // Unlike the front page, the back page is built from the CIPP's id, not the order's.
            DataRow r = Linha(Esquema(CippVerso.GetCippVerso(os.Cipp)), "CippVerso");
            string obs = (string)r["Campo31Observacoes"];
            StringAssert.StartsWith("Obs " + os.NumeroCipp, obs);
            StringAssert.Contains("CIV N.º " + os.NumeroCiv + ", EM ANEXO.", obs);
        }
    
        [Test]
        public void InspecoesRealizadasRel_ItensDaOsComTotais()
        {
            var os = new RelatorioOsCompleta();
            // With the caps thickness set to 4, the item's minimum-thickness text at the last
            // check of this block reads "Calotas 4 mm".
            Sql("UPDATE SIVPP_Equipamentos SET Calotas = 4 WHERE SIVPP_OrdensServicoId = @Os", "@Os", os.Os);
            var p = OrdemServicoItemPesquisa.New();
            // Situation "AP" and a one-day opening window that holds this order's items.
            p.SIVPP_OrdensServicoNumero = os.Numero; p.Situacao = "AP"; p.DataAberturaDe = "2024-05-10"; p.DataAberturaAte = "2024-05-10";
            var rel = InspecoesRealizadasRel.GetInspecoesRealizadas(p);
            // Totals: one CIPP worth 270 plus one CIV worth 150 gives a count of 2 and a value of
            // 420; Situacao keeps the code that was passed in.
            Assert.AreEqual(new object[] { 1, 1, 2, 270m, 150m, 420m, "AP" },
                new object[] { rel.QtdCipp, rel.QtdCiv, rel.QtdTotal, rel.ValorCipp, rel.ValorCiv, rel.ValorTotal, rel.Situacao });
            DataSet ds = Esquema(rel);
            // The item rows hold the CIPP and CIV document numbers, in any order.
            CollectionAssert.AreEquivalent(new[] { os.NumeroCipp, os.NumeroCiv }, ds.Tables["InspecoesItens"].Rows.Cast<DataRow>().Select(r => r["NumeroDocumento"]));
            Assert.AreEqual("Carimbo CIV", Linha(ds, "Inspecoes")["EmpresaCarimbo"]);
            Assert.AreEqual("Calotas 4 mm", Linha(ds, "InspecoesItens")["EquipamentoEspessuraMinima"]);

            p.Situacao = "T"; // all: "Todos" on the header and no condition on the items
            p.DataAberturaDe = "não é data"; // the period is then taken as "now" for the totaliser only
            rel = InspecoesRealizadasRel.GetInspecoesRealizadas(p);
            // The header still counts 2 items, while the item list, cut to the current moment,
            // holds none of this order's services.
            Assert.AreEqual(new object[] { "Todos", 2, 0 }, new object[] { rel.Situacao, rel.QtdTotal, rel.ListaItem.Count(x => os.Servicos.Contains(x.NomeServico)) });

            os.Descontaminacao(); // neither CIPP nor CIV: counted in the totals only
            rel = InspecoesRealizadasRel.GetInspecoesRealizadas(p);
            // The added item raises QtdTotal from 2 to 3 and ValorTotal from 420 to 500, while the
            // CIPP and CIV counts and the CIV value stay as before.
            Assert.AreEqual(new object[] { 1, 1, 3, 150m, 500m }, new object[] { rel.QtdCipp, rel.QtdCiv, rel.QtdTotal, rel.ValorCiv, rel.ValorTotal });
        }

        [Test]
        public void OrdemServicoItemRel_TotaisETotalizadorDoPeriodo()
        {
            var os = new RelatorioOsCompleta();
            var p = OrdemServicoItemPesquisa.New();
            // Filters by the order's id, not its number, over a two-day window.
            p.SIVPP_OrdensServicoId = os.Os; p.Situacao = "AP"; p.DataAberturaDe = "2024-05-10"; p.DataAberturaAte = "2024-05-11";
            var rel = OrdemServicoItemRel.GetOrdemServico(p);
            // Total less discount gives the net value: 450 - 30 = 420.
            Assert.AreEqual(new object[] { 450m, 420m, 30m, "AP" }, new object[] { rel.Total, rel.TotalLiquido, rel.TotalDesconto, rel.Situacao });
            DataSet ds = Esquema(rel);
            Assert.AreEqual(2, ds.Tables["OrdemServicoListaItemRel"].Rows.Count);
            Assert.AreEqual(450m, Linha(ds, "OrdemServicoItemRel")["Total"]);
            // The period columns keep the filter's date strings exactly as they were given.
            Assert.AreEqual(new object[] { "2024-05-10", "2024-05-11" }, new[] { Linha(ds, "OrdemServicoItemRel")["DataAberturaInicial"], Linha(ds, "OrdemServicoItemRel")["DataAberturaFinal"] });
            var meus = rel.ListaItem.Where(x => os.Servicos.Contains(x.NomeServico)).ToList();
            // The two services of this order appear with their own values, 270 and 150.
            CollectionAssert.AreEquivalent(new[] { 270m, 150m }, meus.Select(x => x.Valor));

            p.DataAberturaAte = ""; // no end date: the totaliser runs from the start date to now
            Assert.IsTrue(OrdemServicoItemRel.GetOrdemServico(p).ListaItem.Any(x => os.Servicos.Contains(x.NomeServico)));
            p.DataAberturaDe = ""; // no start date: the totaliser covers just the current moment
            Assert.IsFalse(OrdemServicoItemRel.GetOrdemServico(p).ListaItem.Any(x => os.Servicos.Contains(x.NomeServico)));
        }

        [Test]
        public void RelatorioInspecaoQtd_AprovacoesPorNormaNoPeriodo()
        {
            // Counts taken before and after adding an order in a month far from other test data,
            // so only the difference is checked and data left by earlier runs does not matter.
            var antes = RelatorioInspecaoQtd.GetOrdemServico(3, 3, 1990, 1990);
            new RelatorioOsCompleta(new DateTime(1990, 3, 15, 9, 0, 0));
            var rel = RelatorioInspecaoQtd.GetOrdemServico(3, 3, 1990, 1990);
            // The added order gives one approval under each of the two norms, so the total grows
            // by 2.
            Assert.AreEqual(antes.Rtq5AprovadoTotal + 1, rel.Rtq5AprovadoTotal);
            Assert.AreEqual(antes.Rtq7cAprovadoTotal + 1, rel.Rtq7cAprovadoTotal);
            Assert.AreEqual(antes.TotalAprovados + 2, rel.TotalAprovados);
            Assert.AreEqual("MAR/1990", rel.MesAnoInicial);
            DataSet ds = Esquema(rel);
            // One row per month: the period covers a single month.
            Assert.AreEqual(1, ds.Tables["RelatorioInspecaoQtdItensRel"].Rows.Count);

            // A period with no inspection: no header filled.
            Assert.AreEqual(string.Empty, RelatorioInspecaoQtd.GetOrdemServico(1, 1, 1900, 1900).MesAnoInicial ?? string.Empty);
        }
    
        [Test]
        public void Civ_CertificadoDoVeiculoComFotos()
        {
            var os = new RelatorioOsCompleta();
            // One photo on the CIV inspection, read back as one row of FotosCIV.
            os.Foto(os.InspecaoCiv, "T");
            // The CIV service's own procedure and the order's invoice number, as text too.
            D.Ins("SIVPP_DocumentosInspecoes", "Id", Guid.NewGuid(), "Norma", "Portaria CIV", "Nome", DocumentoInspecaoTests.Curto("C"),
                "Descricao", "Portaria CIV", "TipoServico", "CIV");
            // The procedure text of the CIV item's own service is what follows " - " in
            // OsServicoCIVProcedimento.
            Sql("UPDATE SIVPP_Servicos SET Procedimentos = 'P1' WHERE Id = (SELECT SIVPP_ServicosId FROM SIVPP_OrdensServicoItens WHERE Id = @Id)", "@Id", os.ItemCiv);
            // An invoice with number 4321, linked to the order just below, is read back both as a
            // number and as text.
            Guid nota = (Guid)D.Ins("SIVPP_NotasFiscais", "Id", Guid.NewGuid(), "Principal_EmpresasId", Empresa,
                "Principal_ContatosContratanteId", os.Contato, "Numero", 4321);
            Sql("UPDATE SIVPP_OrdensServico SET SIVPP_NotasFiscaisId = @N WHERE Id = @Id", "@N", nota, "@Id", os.Os);
            Civ civ = Civ.GetCiv(os.Os);
            StringAssert.EndsWith(" - P1", civ.OsServicoCIVProcedimento);
            Assert.AreEqual(new[] { "4321", "4321" }, new[] { civ.NotaFiscalNumero, civ.NotaFiscalNumeroString });
            DataSet ds = Esquema(civ);
            DataRow r = Linha(ds, "Laudo");
            // The Laudo row joins the order, the owner, the vehicle model, the CIV remarks and
            // both stamps.
            Assert.AreEqual(new object[] { os.Numero, "Transportadora Relatório", "VW/Constellation", "Obs " + os.NumeroCiv, "Carimbo CIV", "Carimbo Inspetor Relatório" },
                new[] { r["OrdemServicoNumero"], r["ProprietarioNomeRazaosocial"], r["CaracteristicaMarcaModeloCRLV"], r["CivObservacao"], r["OrgaoCarimbo"], r["CivInspetorCarimbo"] });
            Assert.AreEqual(1, ds.Tables["FotosCIV"].Rows.Count);

            // An order with no CIV item gives a certificate with no CIV data.
            Guid semCiv = D.Os(D.Empresa(), D.Numero(), new DateTime(2024, 5, 10), D.Contato("Sem CIV"), "SCV0001");
            // Built from an order with no CIV item, the certificate keeps an empty order number.
            Assert.AreEqual("", Civ.GetCiv(semCiv).OrdemServicoNumero);
        }

        [Test]
        public void ListaFotograficaCivCipp_FotosEServicoDaInspecao()
        {
            var os = new RelatorioOsCompleta();
            // Two photos on the CIPP inspection, giving two rows in the Fotos table.
            os.Foto(os.InspecaoCipp, "T"); os.Foto(os.InspecaoCipp, "LD");
            DataSet ds = Esquema(ListaFotograficaCivCipp.GetListaFotograficaCivCipp(os.InspecaoCipp));
            Assert.AreEqual(2, ds.Tables["Fotos"].Rows.Count);
            DataRow r = Linha(ds, "DadosServico");
            // The service row names the inspection's type, its first service and the order number.
            Assert.AreEqual(new object[] { "CIPP", os.Servicos[0], os.Numero }, new[] { r["TipoServico"], r["NomeServico"], r["NumeroOs"] });

            // Without an inspection only the (empty) photo list is read.
            Assert.AreEqual("", Linha(Esquema(ListaFotograficaCivCipp.GetListaFotograficaCivCipp(Guid.Empty)), "DadosServico")["NumeroOs"]);
        }

        [Test]
        public void DescontaminacaoRel_CertificadoCompartimentosEFinalidades()
        {
            var os = new RelatorioOsCompleta();
            // Adds a decontamination item and returns its certificate number for the comparison
            // below.
            int numero = os.Descontaminacao();
            var rel = new DescontaminacaoRel(os.Os);
            // Volumes are text values, while the certificate number and date keep their own types.
            Assert.AreEqual(new object[] { numero, "Inspetor Relatório", "5000", "10000", "Diesel", os.Abertura },
                new object[] { rel.NumeroCertificado, rel.ResponsavelNome, rel.Comp1Volume, rel.Comp2Volume, rel.Comp1UltimoProduto, rel.Data });
            StringAssert.StartsWith("Reparo ", rel.Finalidades);
            StringAssert.StartsWith("Vapor ", rel.Tipo);

            // An order with no decontamination item keeps the defaults.
            Assert.AreEqual(0, new DescontaminacaoRel(new RelatorioOsCompleta().Os).NumeroCertificado);
        }

        [Test]
        public void OrdemServicoRel_OsCompletaComCertificadosEDescontaminacao()
        {
            var os = new RelatorioOsCompleta();
            int numero = os.Descontaminacao();
            os.Foto(os.InspecaoCipp, "T");
            var rel = OrdemServicoRel.GetOrdemServico(os.Os);
            Assert.AreEqual(new object[] { os.Numero, os.Placa, "Administrador", os.NumeroCipp, os.NumeroCiv, "Transportadora Relatório" },
                new object[] { rel.OsNumero, rel.OsPlaca, rel.OsAtendente, rel.OsCippNumeroCIPP, rel.OsCivNumeroCIV, rel.OsContratanteNomeRazaoSocial });
            DataSet ds = Esquema(rel);
            // Three item rows: the CIPP, the CIV and the decontamination.
            Assert.AreEqual(3, ds.Tables["OrdemServicoItem"].Rows.Count);
            Assert.AreEqual(numero, Linha(ds, "Descontaminacao")["NumeroCertificado"]);
            Assert.AreEqual(1, ds.Tables["FotosCipp"].Rows.Count);

            // Limited to the CIV inspection: the CIPP is not the inspection's.
            rel = OrdemServicoRel.GetOrdemServico(os.Os, os.InspecaoCiv);
            // Limited to the CIV inspection, the CIPP number comes back empty while the CIV number
            // stays.
            Assert.AreEqual(new object[] { "", os.NumeroCiv }, new object[] { rel.OsCippNumeroCIPP, rel.OsCivNumeroCIV });
        }

        [Test]
        public void OutrosRel_OsComItensECertificados()
        {
            var os = new RelatorioOsCompleta();
            // Gives the inspector a CPF so the RNC built from the CIPP has one to copy.
            Sql("UPDATE SIVPP_ResponsaveisInspecao SET CPF = '12345678901' WHERE Id = @Id", "@Id", os.Inspetor);
            var rel = OutrosRel.GetOrdemServico(os.Os);
            Assert.AreEqual(new object[] { os.Numero, os.Placa, "Administrador", os.NumeroCipp, os.NumeroCiv },
                new object[] { rel.OsNumero, rel.OsPlaca, rel.OsAtendente, rel.OsCippNumeroCIPP, rel.OsCivNumeroCIV });
            // The RNC put together from the CIPP takes the inspector's CPF, not the stamp.
            Assert.AreEqual("12345678901", rel.OsDadosRncCippInspetorCpf);
            DataSet ds = Esquema(rel);
            // Two item rows, since no decontamination was added to this order.
            Assert.AreEqual(2, ds.Tables["OrdemServicoItem"].Rows.Count);
            Assert.AreEqual(os.Numero, Linha(ds, "OrdemServicoRel")["OsNumero"]);
            // The RNC place built from the CIPP: "Li-municipality/UF-date", as a saved RNC holds it.
            StringAssert.Contains("-São Paulo/SP-", rel.OsDadosRncCippInspecaoLocalidadeData);
        }
    }
}
