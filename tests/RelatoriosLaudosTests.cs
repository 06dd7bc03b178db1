using System;
using System.Data;
using System.IO;
using NUnit.Framework;
using SIVPP.Library.Relatorio;
using D = SIVPP.Library.Tests.RelatorioDados;
using Os = SIVPP.Library.OrdemServico.OrdemServico;

namespace SIVPP.Library.Tests
{
    /// <summary>Customised certificates of an order, as a DataSet and its schema (job 116).</summary>
    public class RelatoriosLaudosTests : TesteBase
    {
        [Test]
        public void LaudosPersonalizados_DadosDaOsContatosEVeiculo()
        {
            Guid e = D.Empresa(), c = D.Contato("Cliente Laudo");
            D.Garraria(e);
            string n = D.Numero();
            Guid os = D.Os(e, n, new DateTime(2024, 5, 10, 14, 35, 0), c, "LAU0001");
            D.Veiculo(e, os, c, "LAU0001");

            var laudo = LaudosPersonalizados.GetLaudosPersonalizados(Os.Get(os));
            string xsd = Path.Combine(Path.GetTempPath(), D.TesteUnico("laudo") + ".xsd");
            DataSet ds = laudo.SaveXmlSchema(xsd);
            Assert.AreEqual("LaudoPersonalizadoDataSet", ds.DataSetName);
            DataRow r = ds.Tables["OrdemServico"].Rows[0];
            Assert.AreEqual(new object[] { "LAU0001", "Rua A, 10 - Centro", "ND", "VW/Constellation", "ND" },
                new[] { r["OsPlaca"], r["ContratanteEnderecoCompleto"], r["ContratanteCelular"], r["VeiculoMarcaModeloVersao"], r["VeiculoCor"] });
            Assert.AreEqual(new DateTime(2024, 5, 10), laudo.OsDataAbertura, "só a data da abertura");
            StringAssert.Contains("ContratanteEnderecoCompleto", File.ReadAllText(xsd));
            File.Delete(xsd);

            // With no vehicle the record stops before the vehicle fields.
            Guid semVeiculo = D.Os(e, D.Numero(), new DateTime(2024, 5, 11), c, "LAU0002");
            Assert.AreEqual("", LaudosPersonalizados.GetLaudosPersonalizados(Os.Get(semVeiculo)).VeiculoPlaca);
        }
    }
}
