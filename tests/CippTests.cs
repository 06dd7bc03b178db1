/*
 * Covers CIPP certificates and their second copies. A CIPP takes its number and seal from
 * per-company stock ranges, computes expiry from the tank's age and the selected product groups,
 * and marks the stock it uses. NovosGrupos inserts a norm and two groups with SQL. NovoCipp builds
 * an order item whose tank has a given age, saves its inspection and returns an unsaved CIPP
 * holding both groups. The main test wraps its work in try/finally, so the CIPPs and the number
 * and seal stock made under the random prefix are deleted even when an assertion fails.
 */
using System;
using System.Linq;
using Csla;
using NUnit.Framework;
using SIVPP.Library.CIPP;
using SIVPP.Library.Controle;
using SIVPP.Library.Controle.ControleCIPP;
using SIVPP.Library.Controle.ControleLacre;
using SIVPP.Library.Inspecoes;

namespace SIVPP.Library.Tests
{
    using CIPP = SIVPP.Library.CIPP.CIPP;

    /// <summary>CIPP certificates with their product groups, and their second copies.</summary>
    public class CippTests : TesteBase
    {
        /// <summary>Two product groups of a new norm: "{p}1" (seal, 24 months up to 10 years, 18 up to 15)
        /// and "{p}2" (12 and 6 months).</summary>
        static void NovosGrupos(string p)
        {
            // Norma and Nome both receive p, and group names start with p, so rows from other runs
            // do not mix in.
            Guid doc = Guid.NewGuid();
            Sql("INSERT INTO SIVPP_DocumentosInspecoes (Id, Norma, Nome, Descricao) VALUES (@Id, @Nome, @Nome, 'Norma de teste')",
                "@Id", doc, "@Nome", p);
            // T15A20 and T20 are fixed at 3 for both groups; only the first group requires a seal.
            foreach (var g in new[] { new { Nome = p + "1", T10 = 24, T15 = 18, Lacre = true }, new { Nome = p + "2", T10 = 12, T15 = 6, Lacre = false } })
                Sql("INSERT INTO SIVPP_GruposProdutosPerigosos (Id, SIVPP_DocumentosInspecoesId, Nome, T10, T10A15, T15A20, T20, UtilizaLacre) " +
                    "VALUES (@Id, @Doc, @Nome, @T10, @T15, 3, 3, @Lacre)", "@Id", Guid.NewGuid(), "@Doc", doc, "@Nome", g.Nome,
                    "@T10", g.T10, "@T15", g.T15, "@Lacre", g.Lacre);
        }

        /// <summary>A CIPP for a new order whose tank was built anos years ago, with its open inspection.</summary>
        static CIPP NovoCipp(int anos, string p, out Inspecao inspecao)
        {
            // NovoItem returns the item id and hands back the order and owner ids, which the CIPP
            // is built from.
            Guid os, proprietario, item = OsTeste.NovoItem("CIPP", OsTeste.Placa(), out os, out proprietario);
            // The tank's build date sets its age at the inspection date, and that age picks which
            // group column applies.
            OsTeste.NovoEquipamento(os, "EQ" + p + anos, DateTime.Today.AddYears(-anos));
            inspecao = Inspecao.New(item, UsuarioId, "1.0");
            // The inspection is saved first so the CIPP can reference its Id, and lookups by
            // inspection can find it later.
            Assert.IsTrue(Inspecao.TrySave(ref inspecao).Sucesso);
            CIPP cipp = CIPP.New(Empresa, inspecao.Id, os, item, proprietario, os, "1.0");
            // Groups are assigned in the order 2 then 1, yet read back as 1, 2, and Grupos shows
            // "p1/p2".
            cipp.GruposList.Assign(p + "2");
            cipp.GruposList.Assign(p + "1");
            // Seal and decontamination are derived from the assigned groups, then the
            // selected-group text is rebuilt; Grupos and Normas below depend on these two calls.
            cipp.VerificarLacreeDescontaminacao();
            cipp.AtualizarGruposSelecionados();
            cipp.SIVPP_ResponsaveisInspecaoInsId = Inspetor;
            cipp.SIVPP_ResponsaveisInspecaoRTId = Responsavel;
            cipp.NumeroCIPPAnterior = "000123";
            cipp.IsentoCIV = true;
            return cipp;
        }

        [Test]
        public void Cipp_GruposVencimentoNumeroDoEstoqueELacreUtilizados()
        {
            // A random three-letter prefix and seal number keep this run's stock apart from other
            // data.
            string p = ControleTests.Letras(3);
            int lacre = ControleTests.Numero(100000, 899999);
            NovosGrupos(p);
            // Used only in finally, to find this prefix's number stock for deletion.
            ControleCIPPPesquisa estoque = ControleCIPPPesquisa.New();
            estoque.Principal_EmpresasId = Empresa;
            estoque.GenericFilter = p;
            estoque.Estado = string.Empty;
            CIPP a = null, b = null;
            Inspecao ia, ib;
            try
            {
                // A range from p1 to p2 yields the numbers p + "000001" and p + "000002", padded
                // to six digits.
                ControleCIPPInclusaoSequencia seq = ControleCIPPInclusaoSequencia.New(Empresa);
                seq.CippInicial = p + "1";
                seq.CippFinal = p + "2";
                Assert.IsTrue(seq.IncluirSequencia(Empresa));
                ControleLacreInclusaoSequencia lacres = ControleLacreInclusaoSequencia.New(Empresa);
                // The seal range holds the single number in lacre.
                lacres.LacreInicial = lacres.LacreFinal = lacre;
                Assert.IsTrue(lacres.IncluirSequencia(Empresa));

                // An order with no tank: the inspection date still changes, with no expiry to work out.
                Guid osSem, donoSem, itemSem = OsTeste.NovoItem("CIPP", OsTeste.Placa(), out osSem, out donoSem);
                CIPP semTanque = CIPP.New(Empresa, Guid.NewGuid(), osSem, itemSem, donoSem, osSem, "1.0");
                semTanque.DataInspecao = DateTime.Today.AddDays(-1);
                Assert.AreEqual(0, semTanque.MesesInseridosParaVencimento);

                // A 5-year tank falls in the up-to-10-years band, where group 1 gives 24 months
                // and group 2 gives 12; the shorter, 12, is used.
                a = NovoCipp(5, p, out ia);
                Assert.AreEqual("N-01", a.Normas);
                Assert.AreEqual(p + "1/" + p + "2", a.Grupos);
                Assert.AreEqual(a.DataInspecao.AddMonths(12).Date, a.DataVencimento.Date);
                Assert.AreEqual(12, a.MesesInseridosParaVencimento);
                // The first free stock number is taken: p + "000001".
                a.ObterNumeroCIPPDisponivel();
                Assert.AreEqual(p + "000001", a.NumeroCIPP);
                // Group 1 uses a seal, so the seal number is required and the save fails until a
                // stock seal is set.
                StringAssert.Contains("O campo 'Nº do Lacre' é obrigatório", a.BrokenRulesCollection.ToString());
                Assert.IsFalse(CIPP.TrySave(ref a).Sucesso);
                a.NumeroLacre = lacre.ToString();
                Assert.IsTrue(CIPP.TrySave(ref a).Sucesso, a.BrokenRulesCollection.ToString());
                // Saving marks both the CIPP number and the seal in stock as Utilizado.
                Assert.AreEqual(StatusControleEnum.Utilizado, ControleCIPPViewListInfo.GetByNumeroCIPP(Empresa, p + "000001")[0].Estado);
                Assert.AreEqual(StatusControleEnum.Utilizado, ControleLacreViewListInfo.GetByNumeroLacre(Empresa, lacre.ToString())[0].Estado);

                // A 12-year tank falls in the 10-to-15 band: 18 months against 6, so 6 is used.
                b = NovoCipp(12, p, out ib);
                Assert.AreEqual(b.DataInspecao.AddMonths(6).Date, b.DataVencimento.Date);
                DateTime inspecaoB = b.DataInspecao;
                // A date typed three years earlier makes the tank 9 years old on that date, moving
                // it back to the 12-month band counted from that date.
                b.DataInspecaoString = inspecaoB.AddYears(-3).ToShortDateString();
                Assert.AreEqual(inspecaoB.AddYears(-3).AddMonths(12).Date, b.DataVencimento.Date, "tanque de 9 anos na data digitada");
                // The date is restored before choosing a number.
                b.DataInspecao = inspecaoB;
                // p + "1" is not a stock number (stock numbers take the p + "000001" form), so the
                // number rule is broken.
                b.NumeroCIPP = p + "1";
                StringAssert.Contains("não existe ou já foi utilizado", b.BrokenRulesCollection.ToString());
                // The next free number is p + "000002".
                b.ObterNumeroCIPPDisponivel();
                b.NumeroLacre = "L-" + p;
                Assert.IsTrue(CIPP.TrySave(ref b).Sucesso, b.BrokenRulesCollection.ToString());

                CIPP lido = CIPP.Get(a.Id);
                Assert.AreEqual(new[] { p + "1", p + "2" }, lido.GruposList.Select(g => g.Grupo).ToArray());
                Assert.AreEqual("Inspetor Padrão", lido.Inspetor);
                // Removing group p1 leaves only p2, and seal and decontamination are worked out
                // again before saving.
                lido.GruposList.Remove(lido.GruposList.First());
                lido.VerificarLacreeDescontaminacao();
                lido.Observacao = "Sem o grupo " + p + "1";
                Assert.IsTrue(CIPP.TrySave(ref lido).Sucesso, lido.BrokenRulesCollection.ToString());
                lido = CIPP.Get(a.Id);
                Assert.AreEqual(new[] { p + "2" }, lido.GruposList.Select(g => g.Grupo).ToArray());
                Assert.AreEqual(p + "2", lido.Grupos);

                CIPP porItem;
                Assert.IsTrue(CIPP.TryGetByOSItem(b.SIVPP_OrdensServicoItensId, out porItem).Sucesso);
                Assert.AreEqual(b.Id, porItem.Id);
                Assert.IsTrue(CIPP.TryGetByInspecaoId(ia.Id, out porItem).Sucesso);
                Assert.AreEqual(a.Id, porItem.Id);
                Assert.AreEqual("Responsável Técnico Padrão", CIPPViewListInfo.GetByCippNumero(p + "000002").Single().ResponsavelTecnicoNome);
                Assert.AreEqual(a.Id, CIPPViewListInfo.GetByLacreNumero(lacre.ToString()).Single().Id);
                Assert.AreEqual("EQ" + p + "12", CIPPViewListInfo.GetByInspecaoId(ib.Id).Single().EquipamentoNumero);
                CIPPPesquisa pesquisa = CIPPPesquisa.New();
                pesquisa.GenericFilter = p;
                // Sorting NumeroCIPP descending puts b's 000002 ahead of a's 000001.
                Assert.AreEqual(new[] { b.Id, a.Id }, CIPPViewListInfo.Get(pesquisa, "NumeroCIPP DESC").Select(x => x.Id).ToArray());
                // GetCount takes raw filter text, here a LIKE on the prefix.
                Assert.AreEqual(2, CIPP.GetCount(string.Format("NumeroCIPP LIKE '{0}%'", p)));
            }
            finally
            {
                // Only CIPPs that reached the database are deleted; null or IsNew means the save
                // never happened.
                foreach (CIPP c in new[] { a, b }.Where(x => x != null && !x.IsNew)) CIPP.Delete(c.Id);
                ControleTests.Limpar(ControleCIPPViewListInfo.Get(estoque).Select(x => x.Id), ControleCIPP.Delete);
                ControleTests.Limpar(ControleLacreViewListInfo.GetByNumeroLacre(Empresa, lacre.ToString()).Select(x => x.Id), ControleLacre.Delete);
            }
            // Runs after cleanup, so no CIPP may remain for a's inspection.
            Assert.AreEqual(0, CIPPViewListInfo.GetByInspecaoId(ia.Id).Count);
        }

        [Test]
        public void CippSegundaVia_ReemissoesDaInspecaoESegundaViaDeLacre()
        {
            // A saved inspection from InspecoesTests, whose order item both second copies
            // reference.
            Inspecao inspecao = InspecoesTests.NovaInspecao();
            Guid item = inspecao.SIVPP_OrdemServicoItemId;
            CIPPSegundaVia a = CIPPSegundaVia.New(Empresa, inspecao.Id, item, UsuarioId);
            a.CIPPNumeroAntigo = "AB000010";
            a.CIPPNovoNumero = "AB000011";
            // Without a reissue reason the record is invalid.
            StringAssert.Contains("O campo 'Motivo Reemissão' é obrigatório", a.BrokenRulesCollection.ToString());
            a.MotivoReemissao = "Rasura";
            // a is dated one day earlier, so b comes first in the newest-first lists below.
            a.DataAlteracao = DateTime.Today.AddDays(-1);
            // The prefix is the leading letters of the new number: "AB000011" gives "AB".
            Assert.AreEqual("AB", a.CIPPNovoNumeroPrefixo);
            a = a.Save();
            CIPPSegundaVia b = CIPPSegundaVia.New(Empresa, inspecao.Id, item, UsuarioId);
            // Eleven characters exceeds the 10-character limit.
            b.CIPPNovoNumero = "12345678901";
            StringAssert.Contains("não pode ser maior de 10 caracteres", b.BrokenRulesCollection.ToString());
            // Marking a seal-only second copy clears the new number and makes b valid with no
            // reason set.
            b.SegundaViaLacre = true;
            Assert.IsTrue(b.IsValid);
            Assert.AreEqual(string.Empty, b.CIPPNovoNumero);
            b = b.Save();

            Assert.AreEqual(new[] { b.Id, a.Id }, CIPPSegundaViaViewListInfo.ObterPorOrdemServicoItem(item).Select(x => x.Id).ToArray());
            Assert.AreEqual(new[] { b.Id, a.Id }, CIPPSegundaViaViewListInfo.GetByInspecaoId(inspecao.Id).OrderByDescending(x => x.DataAlteracao).Select(x => x.Id).ToArray());
            Assert.AreEqual("AB000011", CIPPSegundaVia.Get(a.Id).CIPPNovoNumero);
            Assert.AreEqual(a.Id, CIPPSegundaViaViewListInfo.GetId(string.Format("CIPPNovoNumero = 'AB000011' AND SIVPP_InspecaoId = '{0}'", inspecao.Id)));
            // The inspection cannot be deleted while second copies point to it; the exception
            // carries the foreign-key restriction text.
            var ex = Assert.Throws<DatabaseValidationException>(() => Inspecao.Delete(inspecao.Id));
            Assert.AreEqual(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIPPSegundasVias_SIVPP_Inspecoes, ex.Message);
            CIPPSegundaVia.Delete(a.Id);
            CIPPSegundaVia.Delete(b.Id);
            Assert.AreEqual(0, CIPPSegundaViaViewListInfo.GetCount(string.Format("SIVPP_InspecaoId = '{0}'", inspecao.Id)));
        }
    }
}
