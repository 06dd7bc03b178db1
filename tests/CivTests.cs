/*
 * Covers CIV certificates and their second copies. A CIV takes its number from a per-company stock
 * range, and its expiry depends on the vehicle's manufacture year at the inspection date. NovoCiv
 * inserts a vehicle for a new order with SQL, saves an inspection and returns an unsaved CIV
 * carrying inspector and technical manager. The main test keeps its CIVs and number stock inside
 * try/finally, so they are removed whichever assertion fails; the last check confirms no CIV
 * remains for the first inspection.
 */
using System;
using System.Linq;
using NUnit.Framework;
using SIVPP.Library.CIV;
using SIVPP.Library.Controle;
using SIVPP.Library.Controle.ControleCIV;
using SIVPP.Library.Inspecoes;

namespace SIVPP.Library.Tests
{
    using CIV = SIVPP.Library.CIV.CIV;

    /// <summary>CIV certificates and their second copies.</summary>
    public class CivTests : TesteBase
    {
        /// <summary>A CIV for a new order whose vehicle was made anosVeiculo years ago, with its open inspection.</summary>
        static CIV NovoCiv(int anosVeiculo, out Inspecao inspecao)
        {
            Guid os, proprietario, item = OsTeste.NovoItem("CIV", OsTeste.Placa(), out os, out proprietario);
            // AnoFabricacao is the current year minus anosVeiculo, so age is counted in calendar
            // years.
            Sql("INSERT INTO SIVPP_Veiculos (SIVPP_OrdensServicoId, Principal_EmpresasId, Principal_ContatosProprietarioId, Chassi, AnoFabricacao) " +
                "VALUES (@Os, @Empresa, @Proprietario, '9BW', @Ano)", "@Os", os, "@Empresa", Empresa, "@Proprietario", proprietario,
                "@Ano", DateTime.Today.Year - anosVeiculo);
            inspecao = Inspecao.New(item, UsuarioId, "1.0");
            Assert.IsTrue(Inspecao.TrySave(ref inspecao).Sucesso);
            CIV civ = CIV.New(Empresa, inspecao.Id, os, item, proprietario, "1.0");
            civ.SIVPP_ResponsaveisInspecaoInsId = Inspetor;
            civ.SIVPP_ResponsaveisInspecaoRTId = Responsavel;
            return civ;
        }

        [Test]
        public void Civ_NumeroDoEstoqueVencimentoPelaIdadeDoVeiculoEBaixaDoNumero()
        {
            string p = ControleTests.Letras(3);
            ControleCIVPesquisa estoque = ControleCIVPesquisa.New();
            estoque.Principal_EmpresasId = Empresa;
            estoque.GenericFilter = p;
            Inspecao ia, ib;
            CIV a = null, b = null;
            try
            {
                ControleCivInclusaoSequencia seq = ControleCivInclusaoSequencia.New(Empresa);
                seq.CivInicial = p + "1";
                seq.CivFinal = p + "2";
                // A range from p1 to p2 yields the numbers p + "000001" and p + "000002".
                Assert.IsTrue(seq.IncluirSequencia(Empresa));

                // A 5-year vehicle gets 12 months from the inspection date.
                a = NovoCiv(5, out ia);
                Assert.AreEqual(a.DataInspecao.AddMonths(12), a.DataVencimento);
                a.PreencherNumeroCiv();
                Assert.AreEqual(p + "000001", a.NumeroCIV);
                Assert.IsTrue(CIV.TrySave(ref a).Sucesso);
                // The used stock entry records the state, a reason starting with the inspection
                // date and the inspector's id.
                ControleCIVViewChildInfo usado = ControleCIVViewListInfo.GetByNumeroCIV(Empresa, p + "000001")[0];
                Assert.AreEqual(StatusControleEnum.Utilizado, usado.Estado);
                StringAssert.StartsWith("Utilizado no dia " + a.DataInspecaoString, usado.Motivo);
                Assert.AreEqual(Inspetor, usado.SIVPP_ResponsaveisInspecaoId);

                // A 15-year vehicle gets 6 months.
                b = NovoCiv(15, out ib);
                Assert.AreEqual(b.DataInspecao.AddMonths(6), b.DataVencimento);
                DateTime inspecaoB = b.DataInspecao;
                // A date typed six years earlier makes the vehicle 9 years old on that date,
                // giving 12 months from the typed date, counted from midnight.
                b.DataInspecaoString = inspecaoB.AddYears(-6).ToShortDateString();
                Assert.AreEqual(inspecaoB.AddYears(-6).Date.AddMonths(12), b.DataVencimento, "veículo de 9 anos na data digitada");
                b.DataInspecao = inspecaoB;
                // Reusing a's number breaks the stock rule, and TrySave refuses it.
                b.NumeroCIV = p + "000001";
                StringAssert.Contains("não existe ou já foi utilizado", b.BrokenRulesCollection.ToString());
                Assert.IsFalse(CIV.TrySave(ref b).Sucesso);
                // Filling the number again takes the next free one, p + "000002".
                b.PreencherNumeroCiv();
                Assert.AreEqual(p + "000002", b.NumeroCIV);
                Assert.IsTrue(CIV.TrySave(ref b).Sucesso);

                CIV lido = CIV.Get(a.Id);
                Assert.AreEqual(p + "000001", lido.NumeroCIV);
                Assert.AreEqual("Inspetor Padrão", lido.Inspetor);
                // Only the dates are compared after the reload.
                Assert.AreEqual(a.DataVencimento.Date, lido.DataVencimento.Date);
                lido.Observacao = "Revisado";
                lido.MotivoTrocaValidade = "Frota nova";
                Assert.IsTrue(CIV.TrySave(ref lido).Sucesso);
                Assert.AreEqual("Frota nova", CIV.Get(a.Id).MotivoTrocaValidade);
                Assert.AreEqual(b.Id, CIVViewListInfo.GetByInspecaoId(ib.Id).Single().Id);
                Assert.AreEqual(a.Id, CIVViewListInfo.GetByOrdemServicoItemId(a.SIVPP_OrdensServicoItensId).Single().Id);
                CIVViewListInfo porNumero = CIVViewListInfo.GetByNumeroCIV(p + "000002");
                Assert.AreEqual("Responsável Técnico Padrão", porNumero.Single().ResponsavelTecnicoNome);
                CIVPesquisa pesquisa = CIVPesquisa.New();
                pesquisa.GenericFilter = p;
                Assert.AreEqual(new[] { b.Id, a.Id }, CIVViewListInfo.Get(pesquisa, "NumeroCIV DESC").Select(x => x.Id).ToArray());
                Assert.AreEqual(2, CIVViewListInfo.GetCount(pesquisa));
                // The number search with p + "2" still finds b's p + "000002", so this filter is
                // not an exact match.
                pesquisa.GenericFilter = string.Empty;
                pesquisa.NumeroCIV = p + "2";
                Assert.AreEqual(b.Id, CIVViewListInfo.GetId(pesquisa));
                Assert.AreEqual(a.Id, CIV.GetScalarIdFilter(string.Format("NumeroCIV = '{0}000001'", p)));
            }
            finally
            {
                // Only saved CIVs are deleted, then the number stock for the prefix.
                foreach (CIV c in new[] { a, b }.Where(x => x != null && !x.IsNew)) CIV.Delete(c.Id);
                ControleTests.Limpar(ControleCIVViewListInfo.Get(estoque).Select(x => x.Id), ControleCIV.Delete);
            }
            Assert.AreEqual(0, CIVViewListInfo.GetByInspecaoId(ia.Id).Count);
        }

        [Test]
        public void CivSegundaVia_ReemissoesDoItemEMotivoObrigatorio()
        {
            // A saved inspection from InspecoesTests, whose order item both second copies
            // reference.
            Inspecao inspecao = InspecoesTests.NovaInspecao();
            Guid item = inspecao.SIVPP_OrdemServicoItemId;
            CIVSegundaVia a = CIVSegundaVia.New(Empresa, inspecao.Id, item, UsuarioId);
            a.CIVNumeroAntigo = "000010";
            a.CIVNovoNumero = "000011";
            StringAssert.Contains("O campo 'Motivo da Reemissão' é obrigatório", a.BrokenRulesCollection.ToString());
            a.MotivoReemissao = "Rasura";
            // a is dated a day earlier, so b, saved later, is listed first.
            a.DataAlteracao = DateTime.Today.AddDays(-1);
            a = a.Save();
            CIVSegundaVia b = CIVSegundaVia.New(Empresa, inspecao.Id, item, UsuarioId);
            b.CIVNumeroAntigo = "000011";
            b.CIVNovoNumero = "000012";
            b.MotivoReemissao = "Extravio";
            b = b.Save();

            Assert.AreEqual(new[] { b.Id, a.Id }, CIVSegundaViaViewListInfo.ObterPorOrdemServicoItem(item).Select(x => x.Id).ToArray());
            Assert.AreEqual("Rasura", CIVSegundaVia.Get(a.Id).MotivoReemissao);
            Assert.AreEqual("000012", CIVSegundaViaViewListInfo.GetById(b.Id)[0].CIVNovoNumero);
            // Raw filter text on the order item; both second copies match it.
            string filtro = string.Format("SIVPP_OrdensServicoItensId = '{0}'", item);
            Assert.AreEqual(2, CIVSegundaViaViewListInfo.GetCount(filtro));

            // The inspection cannot be deleted while second copies reference it, and the
            // foreign-key restriction text is thrown.
            var ex = Assert.Throws<Csla.DatabaseValidationException>(() => Inspecao.Delete(inspecao.Id));
            Assert.AreEqual(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIVSegundasVias_SIVPP_Inspecoes, ex.Message);
            CIVSegundaVia.Delete(a.Id);
            CIVSegundaVia.Delete(b.Id);
            Assert.AreEqual(0, CIVSegundaViaViewListInfo.GetCount(filtro));
        }
    }
}
