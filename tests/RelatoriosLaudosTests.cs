/*
 * Builds one order in a new company and checks the customised-certificate data the library derives
 * from it. The order has accreditation, a contact, a vehicle with species, a driver, a road tank,
 * CIPP and CIV certificates with no inspection, and a payment entry. The test loads the order,
 * writes the data's XSD schema to a temp file and reads the DataSet row and typed properties. It
 * then checks that an order with no vehicle yields an empty plate.
 */
using System;
using System.Data;
using System.IO;
using NUnit.Framework;
using SIVPP.Library.Relatorio;
using D = SIVPP.Library.Tests.RelatorioDados;
using Os = SIVPP.Library.OrdemServico.OrdemServico;

namespace SIVPP.Library.Tests
{
    /// <summary>Customised certificates of an order, as a DataSet and its schema.</summary>
    public class RelatoriosLaudosTests : TesteBase
    {
        /// <summary>
        /// The fields asserted cover contacts, vehicle, equipment, both certificates and payment.
        /// </summary>
        [Test]
        public void LaudosPersonalizados_DadosDaOsContatosEVeiculo()
        {
            Guid e = D.Empresa(), c = D.Contato("Cliente Laudo");
            D.Garraria(e);
            string n = D.Numero();
            Guid os = D.Os(e, n, new DateTime(2024, 5, 10, 14, 35, 0), c, "LAU0001");
            D.Veiculo(e, os, c, "LAU0001");
            string especie = D.TesteUnico("Carga ");
            // The species row is inserted inline and linked to the vehicle by order Id, because
            // `Veiculo` sets no species.
            Sql("UPDATE SIVPP_Veiculos SET SIVPP_EspeciesTiposVeiculoId = @T WHERE SIVPP_OrdensServicoId = @Os",
                "@T", D.Ins("SIVPP_EspeciesTiposVeiculo", "Id", Guid.NewGuid(), "Descricao", especie), "@Os", os);
            Guid condutor = D.Contato("Motorista Laudo"), inspetor = D.Inspetor("Inspetor Laudo");
            // The driver is set by update because `Os` fills only contracting party and owner.
            Sql("UPDATE SIVPP_OrdensServico SET Principal_ContatosCondutorId = @C WHERE Id = @Os", "@C", condutor, "@Os", os);
            D.Equipamento(e, os, "EQ-LAU");
            // Both certificates pass a null inspection. The CIPP is due 2025-05-10, so its
            // inspection date is 2024-05-10.
            D.Certificado("CP", e, os, D.Item(os, n, D.Servico(e, "CIPP", D.TesteUnico("Tanque ")), "CIPP", 300, 0, "AP"), null, inspetor,
                "4321", new DateTime(2025, 5, 10));
            D.Certificado("CV", e, os, D.Item(os, n, D.Servico(e, "CIV", D.TesteUnico("Veículo ")), "CIV", 150, 0, "AP"), null, inspetor,
                "8765", new DateTime(2025, 5, 11));
            // The payment is linked by order number and company, not by order Id. It supplies the
            // 450 and bank "341" asserted below.
            Sql("INSERT INTO Financeiro.Financeiro_Lancamentos (Id, Principal_EmpresasId, OsNumero, Sistema, Valor, Banco) VALUES (@Id, @E, @N, 'SIVPP', 450, '341')",
                "@Id", Guid.NewGuid(), "@E", e, "@N", n);

            var laudo = LaudosPersonalizados.GetLaudosPersonalizados(Os.Get(os));
            // A unique temp file name keeps runs from overwriting each other's schema.
            string xsd = Path.Combine(Path.GetTempPath(), D.TesteUnico("laudo") + ".xsd");
            DataSet ds = laudo.SaveXmlSchema(xsd);
            Assert.AreEqual("LaudoPersonalizadoDataSet", ds.DataSetName);
            DataRow r = ds.Tables["OrdemServico"].Rows[0];
            // The address joins the contact's "Rua A", "10" and "Centro" as "street, number -
            // district". "ND" appears where the contact has no mobile and the vehicle no colour.
            Assert.AreEqual(new object[] { "LAU0001", "Rua A, 10 - Centro", "ND", "VW/Constellation", "ND" },
                new[] { r["OsPlaca"], r["ContratanteEnderecoCompleto"], r["ContratanteCelular"], r["VeiculoMarcaModeloVersao"], r["VeiculoCor"] });
            // The opening was 14:35, and only the date is expected.
            Assert.AreEqual(new DateTime(2024, 5, 10), laudo.OsDataAbertura, "só a data da abertura");
            Assert.AreEqual(especie, laudo.VeiculoEspecieVeiculo);
            Assert.AreEqual(new object[] { "Cliente Laudo", "Cliente Laudo", "Motorista Laudo" },
                new[] { r["ContratanteNomeRazaosocial"], r["ProprietarioNomeRazaosocial"], r["CondutorNomeRazaosocial"] });
            // Certificate numbers "4321" and "8765" are expected zero-padded to six digits. The
            // equipment number and "Randon" come from `Equipamento`.
            Assert.AreEqual(new object[] { "004321", "Obs 4321", "ND", "008765", "Obs 8765", "EQ-LAU", "Randon" },
                new[] { r["CippNumeroCIPP"], r["CippObservacao"], r["CippNumeroLacre"], r["CivNumerioCIV"], r["CivObservacao"],
                    r["EquipamentoNumeroEquipamento"], r["EquipamentoFabricante"] });
            // The inspection date is one year before the 2025-05-10 due date.
            Assert.AreEqual(new DateTime(2024, 5, 10), laudo.CippDataInspecao.Date);
            Assert.AreEqual(new DateTime(2025, 5, 11), laudo.CivDataVencimento.Date);
            Assert.AreEqual(new object[] { 450m, "341" }, new[] { r["RecebimentoItensValor"], r["RecebimentoItensBancoCodigo"] }, "o pagamento da OS");
            // The schema file must name the derived address column, and it is deleted after the
            // check.
            StringAssert.Contains("ContratanteEnderecoCompleto", File.ReadAllText(xsd));
            File.Delete(xsd);

            // With no vehicle the record stops before the vehicle fields.
            Guid semVeiculo = D.Os(e, D.Numero(), new DateTime(2024, 5, 11), c, "LAU0002");
            // `Os` alone creates no vehicle row, so this order has no vehicle data.
            Assert.AreEqual("", LaudosPersonalizados.GetLaudosPersonalizados(Os.Get(semVeiculo)).VeiculoPlaca);
        }
    }
}
