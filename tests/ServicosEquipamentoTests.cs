/*
 * Tests equipment records of service orders: numbers taken from a per-company sequence, data
 * copied from an earlier inspection of the same number, certificate fields and product groups, and
 * searches by number and order. NovaOsCipp builds a saved order with one CIPP item and a vehicle.
 * NovoEquipamento builds unsaved equipment whose manufacturer and type are created once per run.
 * Chamar runs a stored procedure directly to write certificate groups that the library only reads.
 * The order of steps matters: the first equipment must be saved before the second one copies from
 * it by the same number.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using NUnit.Framework;
using SIVPP.Library.Controle.ControleNumeroEquipamento;
using SIVPP.Library.Equipamento;
using SIVPP.Library.OrdemServico.ConsultaOrdemServico;
using Os = SIVPP.Library.OrdemServico.OrdemServico;

namespace SIVPP.Library.Tests
{
    /// <summary>Equipment (road tanks) of service orders.</summary>
    public class EquipamentoTests : TesteBase
    {
        /// <summary>
        /// Manufacturer and type ids created on the first call and reused; Guid.Empty means not yet
        /// created.
        /// </summary>
        private static Guid _fabricante, _tipo;

        /// <summary>An order of a company of its own with one CIPP item, whose service asks for the equipment number.</summary>
        private static Os NovaOsCipp(Guid empresa, string placa)
        {
            // The order belongs to the given company and gets a new contact named after the plate.
            Os os = OrdemServicoTests.NovaOs(empresa, OrdemServicoTests.NovoContato("Dono " + placa), placa);
            var servico = ServicoTests.NovoServico(Unico("Tanque"), "CIPP");
            // The group is assigned by name and the rules are re-run, so the CIPP service passes
            // validation before it is saved and added at price 0.
            servico.Grupos.Assign("Inflamáveis");
            servico.AtualizarValidacao();
            OrdemServicoTests.NovoItem(os, servico.Save(), 0m);
            OsTeste.NovoVeiculo(os.Id);
            return os;
        }

        /// <summary>
        /// Returns unsaved equipment for the order; an empty number is allowed here so the test can
        /// then request one from the sequence.
        /// </summary>
        private static Equipamento.Equipamento NovoEquipamento(Guid empresa, Os os, string numero)
        {
            if (_fabricante == Guid.Empty)
            {
                var f = Fabricante.Fabricante.New(); f.Nome = Unico("Randon"); f.Ativo = true;
                var t = Equipamento.TipoEquipamento.TipoEquipamento.New(); t.Nome = Unico("Tanque"); t.Ativo = true;
                _fabricante = f.Save().Id; _tipo = t.Save().Id;
            }
            var e = Equipamento.Equipamento.New(empresa, os.Id);
            e.NumeroEquipamento = numero; e.SIVPP_FabricantesId = _fabricante; e.SIVPP_TiposEquipamentoId = _tipo;
            // Built in March 2015, which the view later shows as month "03" and year 2015.
            e.DataConstrucao = new DateTime(2015, 3, 1); e.Calotas = 4.5; e.QuantidadeCompartimentos = 3;
            return e;
        }

        [Test]
        public void Equipamentos_NumeroDisponivelInspecaoSeguintePesquisaEGrupos()
        {
            Guid empresa = OrdemServicoTests.NovaEmpresa(true);
            var sorteio = new Random();
            // Three random letters A to Z form the sequence prefix, so runs are unlikely to reuse
            // the same numbers.
            string letra = new string(new[] { sorteio.Next(26), sorteio.Next(26), sorteio.Next(26) }.Select(i => (char)('A' + i)).ToArray());
            var seq = ControleNumeroEquipamentoInclusaoSequencia.New(empresa);
            // A range of 1 to 2 yields two numbers: letra + "00001" and letra + "00002".
            seq.Letra = letra; seq.NumeroEquipamentoInicial = 1; seq.NumeroEquipamentoFinal = 2;
            Assert.IsTrue(seq.IncluirSequencia(empresa));

            Os os1 = NovaOsCipp(empresa, "TAN1000"), os2 = NovaOsCipp(empresa, "TAN2000");
            var a = NovoEquipamento(empresa, os1, "");
            // The CIPP service makes the number required, so the empty number breaks a rule.
            Assert.IsTrue(a.NumeroEquipamentoObrigatorio);
            StringAssert.Contains("Nº do Equipamento", a.BrokenRulesCollection.ToString());
            // Takes the first free number in the company's sequence, padded to five digits.
            a.RecuperarNumeroEquipamentoDisponivel(empresa);
            Assert.AreEqual(letra + "00001", a.NumeroEquipamento);
            // Equipment without earlier inspections starts at "01".
            Assert.AreEqual("01", a.QtdInspecaoString);
            // A cleared field gives 0 inspections for the rules to report, not an exception.
            a.QtdInspecaoString = "";
            Assert.AreEqual(0, a.QtdInspecao);
            a.QtdInspecaoString = "03";
            a.QuantidadeCompartimentos = 10;
            // More than 9 compartments breaks a rule.
            StringAssert.Contains("maior que 9", a.BrokenRulesCollection.ToString());
            a.QuantidadeCompartimentos = 3;
            a = a.Save();
            // The number used in the order leaves the available ones.
            Assert.AreEqual(letra + "00002", ControleNumeroEquipamentoViewListInfo.GetProximoNumeroByEmpresaId(empresa)[0].Numero);

            // b reuses a's number on the second order, so it counts as a later inspection of the
            // same tank.
            var b = NovoEquipamento(empresa, os2, a.NumeroEquipamento);
            b.Calotas = 0;
            // Fills b from the saved equipment with the same number: a had "03" inspections, so b
            // gets 4, and Calotas, cleared to 0, returns as 4.5.
            b.PreencherEquipamento();
            Assert.AreEqual(4, b.QtdInspecao);
            Assert.AreEqual(4.5, b.Calotas);
            // Replaces the helper's 2015 date with the first day of the current month, three years
            // before the current year.
            b.CalcularDataConstrucaoEquipamento();
            Assert.AreEqual(new DateTime(DateTime.Now.Year - 3, DateTime.Now.Month, 1), b.DataConstrucao);
            b.PossuiCTPP = true;
            // Marking the certificate makes its number and the other certificate fields required.
            StringAssert.Contains("Nº do CTPP", b.BrokenRulesCollection.ToString());
            b.CTPPNumero = "CT-1"; b.CTPPOrganismoCertificadorProduto = "OCP"; b.CTPPDataVencimento = new DateTime(2031, 5, 1);
            b.CTPPFamilia = "L4BN"; b.CTPPEquipamentoUF = "SP"; b.CTPPEquipamentoMunicipio = "Campinas";
            b = b.Save();

            // Equipment with this number is listed newest order first: os2, then os1.
            CollectionAssert.AreEqual(new[] { os2.Id, os1.Id }, EquipamentoViewListInfo.GetByNumeroEquipamento(a.NumeroEquipamento).Select(x => x.SIVPP_OrdensServicoId));
            var lido = EquipamentoViewListInfo.GetByOrdemServicoId(os1.Id).Single();
            Assert.AreEqual("TAN1000", lido.Placa);
            Assert.AreEqual(os1.Numero, lido.NumeroOs);
            Assert.AreEqual(new object[] { "03", 2015 }, new object[] { lido.Mes, lido.Ano }, "mês e ano da construção");
            var pesquisa = EquipamentoPesquisa.New();
            pesquisa.Principal_EmpresasId = empresa; pesquisa.NumeroEquipamento = a.NumeroEquipamento;
            Assert.AreEqual(2, EquipamentoViewListInfo.GetCount(pesquisa));
            pesquisa.SIVPP_OrdensServicoId = os2.Id;
            // Adding the order id narrows the two matches to b.
            Assert.AreEqual(os2.Id, EquipamentoViewListInfo.GetId(pesquisa));
            Assert.AreEqual(2, ConsultaOrdemServicoViewListInfo.GetByNumeroEquipamento(a.NumeroEquipamento).Count);

            // The product groups of the certificate are written by the inspection application.
            foreach (var grupo in new[] { Tuple.Create("Corrosivos", 2), Tuple.Create("Inflamáveis", 1) })
                Chamar("SIVPP_EquipamentosGruposProdutosPerigosos_Add", "@Id", Guid.NewGuid(), "@SIVPP_OrdemServicoId", os2.Id,
                    "@Grupo", grupo.Item1, "@Ordem", grupo.Item2);
            // Get takes the order id, not an equipment id.
            b = Equipamento.Equipamento.Get(os2.Id);
            // Groups come back sorted by Ordem: Inflamáveis (1) before Corrosivos (2).
            CollectionAssert.AreEqual(new[] { "Inflamáveis", "Corrosivos" }, b.CTPPGruposList.Select(x => x.Grupo));
            Assert.AreEqual("L4BN", b.CTPPFamilia);
            Assert.AreEqual(2, EquipamentoViewListInfo.GetByOrdemServicoId(os2.Id)[0].CTPPGruposList.Count);
            // Unmarking the certificate deletes its groups when the equipment is saved, not while it is edited.
            b.PossuiCTPP = false;
            Assert.AreEqual(2, EquipamentoViewListInfo.GetByOrdemServicoId(os2.Id)[0].CTPPGruposList.Count);
            b = b.Save();
            b = Equipamento.Equipamento.Get(os2.Id);
            b.PossuiCTPP = true;
            // After saving with the certificate unmarked and reloading, marking it again shows no
            // groups left.
            Assert.AreEqual(0, b.CTPPGruposList.Count);

            Equipamento.Equipamento.Delete(os2.Id);
            // Deleting by order id removes the equipment row.
            Assert.AreEqual(0, EquipamentoViewListInfo.GetByOsId(os2.Id).Count);
        }

        /// <summary>
        /// Runs a stored procedure with parameters given as name/value pairs; unlike Sql in
        /// TesteBase it sets CommandType.StoredProcedure and passes null values unchanged.
        /// </summary>
        private static void Chamar(string procedimento, params object[] pares)
        {
            using (var cn = new SqlConnection(ConfigurationManager.AppSettings["SIVPP2ConnectionString"]))
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = procedimento;
                // pares must hold an even count: names at even indexes, values right after them.
                for (int i = 0; i < pares.Length; i += 2) cm.Parameters.AddWithValue((string)pares[i], pares[i + 1]);
                cn.Open();
                cm.ExecuteNonQuery();
            }
        }
    }
}
