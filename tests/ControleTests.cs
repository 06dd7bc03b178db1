/*
 * Exercises the number stocks for CIPP, CIV, film poses, seals and equipment numbers against the
 * database, using the company and inspector that TesteBase supplies. Each test registers a small
 * run under a random prefix, film name or number, so its rows are separate from other data. It
 * then checks listing, counting, the next available number, a status change saved through the
 * business object, and the grouped ranges from GetConsultaProcessada. It also checks that
 * duplicate and out-of-range runs are rejected. Every test deletes what it registered in a finally
 * block, so cleanup runs even after a failed assertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using NUnit.Framework;
using SIVPP.Library.Controle;
using SIVPP.Library.Controle.ControleCIPP;
using SIVPP.Library.Controle.ControleCIV;
using SIVPP.Library.Controle.ControleFilme;
using SIVPP.Library.Controle.ControleLacre;
using SIVPP.Library.Controle.ControleNumeroEquipamento;
using SIVPP_Mensagens.ResourcesFile;

namespace SIVPP.Library.Tests
{
    /// <summary>Number stocks: CIPP, CIV, films, seals, equipment numbers, status list.</summary>
    public class ControleTests : TesteBase
    {
        /// <summary>
        /// Shared generator behind Letras and Numero; values differ between runs, so collisions
        /// with earlier data are unlikely but not excluded.
        /// </summary>
        static readonly Random Sorteio = new Random();

        /// <summary>n letters (no digits: the number's prefix ends at the first digit).</summary>
        public static string Letras(int n)
        {
            // 'A' plus Next(26) gives a code from 'A' to 'Z', so a call such as Letras(3) can give
            // "QKD".
            return new string(Enumerable.Range(0, n).Select(i => (char)('A' + Sorteio.Next(26))).ToArray());
        }

        /// <summary>
        /// Next's upper bound is exclusive, so Numero(100000, 899999) yields at most 899998.
        /// </summary>
        public static int Numero(int de, int ate) { return Sorteio.Next(de, ate); }

        /// <summary>Deletes what a test registered, so the next available number is again the stock's own.</summary>
        public static void Limpar(IEnumerable<Guid> ids, Action<Guid> excluir)
        {
            // ToList runs a lazy query of ids once, before any row is deleted.
            foreach (Guid id in ids.ToList()) excluir(id);
        }

        [Test]
        public void ControleCipp_SequenciaProximoDisponivelBaixaEFaixas()
        {
            // The three-letter prefix is also the search's GenericFilter, so every list below sees
            // only this test's CIPPs.
            string p = Letras(3);
            ControleCIPPPesquisa pesquisa = ControleCIPPPesquisa.New();
            pesquisa.Principal_EmpresasId = Empresa;
            pesquisa.GenericFilter = p;
            try
            {
                ControleCIPPInclusaoSequencia seq = ControleCIPPInclusaoSequencia.New(Empresa);
                // Typed as p+"1" to p+"3"; the listing below shows the digits are padded to six,
                // giving p000001 to p000003.
                seq.CippInicial = p + "1";
                seq.CippFinal = p + "3";
                Assert.IsTrue(seq.IncluirSequencia(Empresa));
                ControleCIPPViewListInfo lista = ControleCIPPViewListInfo.Get(pesquisa, "Numero");
                CollectionAssert.AreEqual(new[] { p + "000001", p + "000002", p + "000003" }, lista.Select(x => x.Numero));
                Assert.AreEqual(3, ControleCIPPViewListInfo.GetCount(pesquisa));
                // Sequential numbers of one run are consecutive: the first plus 2 is the third.
                Assert.AreEqual(lista[0].NumeroSequencial + 2, lista[2].NumeroSequencial);
                Assert.AreEqual(lista[2].NumeroSequencial, ControleCIPPViewListInfo.ObterUltimoCadastrado(Empresa));
                // The test expects this prefix's first CIPP to be the company's lowest available
                // one.
                Assert.AreEqual(p + "000001", ControleCIPPViewListInfo.ObterProximoCippDisponivel(Empresa)[0].Numero);

                ControleCIPP usado = ControleCIPP.Get(lista[0].Id);
                usado.Estado = StatusControleEnum.Utilizado;
                // Saved with spaces around it and read back as "Emitido", so the reason is trimmed
                // on save.
                usado.Motivo = " Emitido ";
                usado.SIVPP_ResponsaveisInspecaoId = Inspetor;
                usado.Save();
                Assert.AreEqual("Emitido", ControleCIPP.Get(lista[0].Id).Motivo);
                // Once 000001 is used, the next available moves to 000002, and the used number
                // disappears from the available lookup but not from the plain one.
                Assert.AreEqual(p + "000002", ControleCIPPViewListInfo.ObterProximoCippDisponivel(Empresa)[0].Numero);
                Assert.AreEqual(0, ControleCIPPViewListInfo.GetByNumeroCIPPDisponivel(Empresa, p + "000001").Count);
                Assert.AreEqual("Inspetor Padrão", ControleCIPPViewListInfo.GetByNumeroCIPP(Empresa, p + "000001")[0].Inspetor);

                // An empty Estado removes the state filter; with the default filter only available
                // rows come back, as the film test shows.
                pesquisa.Estado = string.Empty;
                pesquisa.Numero = p + "000002";
                Assert.AreEqual(lista[1].Id, ControleCIPPViewListInfo.GetId(pesquisa));
                pesquisa.Numero = string.Empty;
                var faixas = ControleCIPPViewListInfo.GetConsultaProcessada(pesquisa);
                // Consecutive numbers with the same state fold into one range: used 000001 alone,
                // then available 000002 to 000003.
                CollectionAssert.AreEqual(new[] { "Utilizado " + p + "000001-" + p + "000001", "Disponivel " + p + "000002-" + p + "000003" },
                    faixas.Select(f => f.EstadoString + " " + f.NumeroInicial + "-" + f.NumeroFinal));

                // A longer typed number keeps its width; a repeated number stops the run there.
                seq = ControleCIPPInclusaoSequencia.New(Empresa);
                seq.CippInicial = p + "3";
                seq.CippFinal = p + "4";
                // The run p3..p4 hits the existing p000003, and the message is formatted with that
                // padded number.
                var ex = Assert.Throws<DatabaseValidationException>(() => seq.IncluirSequencia(Empresa));
                Assert.AreEqual(string.Format(MensagemRestricao.IX_SIVPP_ControlesCIPP_Numero, p + "000003"), ex.Message);
                seq.CippInicial = p + "0000004";
                seq.CippFinal = p + "0000005";
                // Seven typed digits are stored as seven digits, so p0000005 is found only under
                // that exact text.
                Assert.IsTrue(seq.IncluirSequencia(Empresa));
                Assert.AreEqual(1, ControleCIPPViewListInfo.GetByNumeroCIPP(Empresa, p + "0000005").Count);

                seq.CippFinal = "X" + p + "9";
                // "X"+p has a different prefix from p, so the run is refused before anything
                // reaches the database.
                StringAssert.Contains("O prefixo do CIPP final precisa ser igual ao prefixo do CIPP inicial.",
                    Assert.Throws<InvalidOperationException>(() => seq.IncluirSequencia(Empresa)).Message);
                seq.CippFinal = p + "2000";
                // From p0000004 to p2000 is 1997 numbers, above the 1000 limit.
                StringAssert.Contains("Não é permitido incluir sequência maior que 1000 CIPP",
                    Assert.Throws<InvalidOperationException>(() => seq.IncluirSequencia(Empresa)).Message);

                ControleCIPP avulso = ControleCIPP.New(Empresa);
                // A new CIPP has no number yet, so the required-number rule is broken from the
                // start.
                StringAssert.Contains("Informe o número para cadastro de CIPP", avulso.BrokenRulesCollection.ToString());
                avulso.NumeroSequencial = Numero(10000000, 99999999);
                avulso.Estado = StatusControleEnum.Disponivel;
                Assert.IsTrue(avulso.IsValid);
                avulso = avulso.Save();
                // With no prefix, the stored Numero is just the decimal text of the sequential
                // number.
                Assert.AreEqual(avulso.NumeroSequencial.ToString(), ControleCIPP.Get(avulso.Id).Numero);
                ControleCIPP.Delete(avulso.Id);
            }
            finally
            {
                // The state filter is cleared again in case an assertion failed before the earlier
                // reset, so used rows are deleted as well.
                pesquisa.Estado = string.Empty;
                Limpar(ControleCIPPViewListInfo.Get(pesquisa).Select(x => x.Id), ControleCIPP.Delete);
            }
        }

        [Test]
        public void ControleCiv_SequenciaProximoDisponivelECancelamento()
        {
            // The prefix again narrows the search to this test's CIVs through GenericFilter.
            string p = Letras(3);
            ControleCIVPesquisa pesquisa = ControleCIVPesquisa.New();
            pesquisa.Principal_EmpresasId = Empresa;
            pesquisa.GenericFilter = p;
            try
            {
                ControleCivInclusaoSequencia seq = ControleCivInclusaoSequencia.New(Empresa);
                seq.CivInicial = p + "0000010";
                seq.CivFinal = p + "0000011";
                Assert.IsTrue(seq.IncluirSequencia(Empresa));
                // Seven-digit numbers such as 0000010 keep their width when listed.
                Assert.AreEqual(new[] { p + "0000010", p + "0000011" }, ControleCIVViewListInfo.Get(pesquisa, "Numero").Select(x => x.Numero).ToArray());
                ControleCIVViewListInfo proximo = ControleCIVViewListInfo.ObterProximoCivDisponivel(Empresa);
                Assert.AreEqual(p + "0000010", proximo[0].Numero);

                ControleCIV cancelado = ControleCIV.Get(proximo[0].Id);
                cancelado.Estado = StatusControleEnum.Cancelado;
                cancelado.Motivo = "Rasurado";
                cancelado.SIVPP_ResponsaveisInspecaoId = Inspetor;
                cancelado.Save();
                // Cancelling 0000010 makes 0000011 the next available CIV.
                Assert.AreEqual(p + "0000011", ControleCIVViewListInfo.ObterProximoCivDisponivel(Empresa)[0].Numero);
                Assert.AreEqual(1, ControleCIVViewListInfo.GetByNumeroCIVDisponivel(Empresa, p + "0000011").Count);
                Assert.AreEqual(StatusControleEnum.Cancelado, ControleCIVViewListInfo.GetByNumeroCIV(Empresa, p + "0000010")[0].Estado);
                // The count includes the cancelled CIV, so both rows are still counted.
                Assert.AreEqual(2, ControleCIVViewListInfo.GetCount(pesquisa));
                // The cancelled run keeps its reason and inspector, before an available CIV and as the last run.
                CollectionAssert.AreEqual(new[] { "Cancelado Rasurado Inspetor Padrão", "Disponivel  " },
                    ControleCIVViewListInfo.GetConsultaProcessada(pesquisa).Select(f => f.EstadoString + " " + f.Motivo + " " + f.Inspetor));
                // A number filter narrows the ranges to the single cancelled one.
                pesquisa.Numero = p + "0000010";
                Assert.AreEqual("Rasurado", ControleCIVViewListInfo.GetConsultaProcessada(pesquisa).Single().Motivo);
                pesquisa.Numero = string.Empty;

                // With CivInicial still p0000010, a final of p9 is below the start and is refused.
                seq.CivFinal = p + "9";
                StringAssert.Contains("O número do CIV final não pode ser menor que o inicial",
                    Assert.Throws<InvalidOperationException>(() => seq.IncluirSequencia(Empresa)).Message);
            }
            finally
            {
                Limpar(ControleCIVViewListInfo.Get(pesquisa).Select(x => x.Id), ControleCIV.Delete);
            }
        }

        [Test]
        public void ControleFilme_PosesEmSequenciaEExcesso()
        {
            // A film name of "F" plus six letters keeps this film's poses apart from other films.
            string filme = "F" + Letras(6);
            ControleFilmeInclusaoSequencia seq = ControleFilmeInclusaoSequencia.New();
            seq.NumeroFilme = filme;
            seq.NumeroPoses = 3;
            try
            {
                // The second call on the same film continues numbering, so 3 poses and then 2 give
                // poses 1 to 5.
                Assert.IsTrue(seq.IncluirSequencia(Empresa));
                seq.NumeroPoses = 2;
                Assert.IsTrue(seq.IncluirSequencia(Empresa));
                Assert.AreEqual(5, ControleFilmeViewListInfo.GetByNumeroFilmeCount(filme));
                Assert.AreEqual(5, ControleFilmeViewListInfo.GetUltimoNumeroFilme(filme));
                Assert.AreEqual(5, ControleFilmeViewListInfo.GetByNumeroFilmeDisponivel(filme).Count);

                ControleFilme pose = ControleFilme.Get(ControleFilmeViewListInfo.GetByNumeroFilmeNumeroPose(Empresa, filme, 2)[0].Id);
                pose.Estado = StatusControleEnum.Utilizado;
                pose.Save();
                // Using pose 2 leaves 4 available poses.
                Assert.AreEqual(4, ControleFilmeViewListInfo.GetByNumeroFilmeDisponivel(filme).Count);
                ControleFilmePesquisa pesquisa = ControleFilmePesquisa.New();
                pesquisa.Numero = filme;
                // The default search shows only available ranges, so used pose 2 is left out and
                // splits 1-5 into 1-1 and 3-5.
                Assert.AreEqual(new[] { "Disponivel 1-1", "Disponivel 3-5" },
                    ControleFilmeViewListInfo.GetConsultaProcessada(pesquisa).Select(f => f.EstadoString + " " + f.NumeroPoseInicial + "-" + f.NumeroPoseFinal).ToArray());
                pesquisa.Estado = string.Empty;
                // With the state filter cleared, the used pose appears as its own range between
                // the two available ones.
                Assert.AreEqual(new[] { "Disponivel 1-1", "Utilizado 2-2", "Disponivel 3-5" },
                    ControleFilmeViewListInfo.GetConsultaProcessada(pesquisa).Select(f => f.EstadoString + " " + f.NumeroPoseInicial + "-" + f.NumeroPoseFinal).ToArray());
                // A search with no filter at all lists every film.
                ControleFilmePesquisa semFiltro = ControleFilmePesquisa.New();
                semFiltro.Estado = string.Empty;
                // For films NumeroInicial holds the film name, so the three ranges of this film
                // are counted among all films.
                Assert.AreEqual(3, ControleFilmeViewListInfo.GetConsultaProcessada(semFiltro).Count(f => f.NumeroInicial == filme));

                seq.NumeroPoses = 32;
                // 32 poses passes the range check but is refused by the database, with a message
                // built from the film, its 5 poses and 1.
                Assert.AreEqual(string.Format(MensagemErro.ExcessoNumeroFilme, filme, 5, 1),
                    Assert.Throws<DatabaseValidationException>(() => seq.IncluirSequencia(Empresa)).Message);
                seq.NumeroPoses = 37;
                // 37 is outside the accepted range and is refused before any insert.
                StringAssert.Contains("O número de poses deve ser maior que 0 e menor que 36",
                    Assert.Throws<InvalidOperationException>(() => seq.IncluirSequencia(Empresa)).Message);
                // Neither refused call added poses; the film still has 5.
                Assert.AreEqual(5, ControleFilmeViewListInfo.GetByNumeroFilmeCount(filme));
            }
            finally
            {
                ControleFilmePesquisa todos = ControleFilmePesquisa.New();
                todos.Numero = filme;
                todos.Estado = string.Empty;
                // The name filter plus an empty state selects every pose of this film, used or
                // not.
                Limpar(ControleFilmeViewListInfo.Get(todos).Select(x => x.Id), ControleFilme.Delete);
            }
        }

        [Test]
        public void ControleLacre_SequenciaEProximoDisponivel()
        {
            // A random six-digit start keeps this run apart from other seals; start plus 3 stays
            // within six digits.
            int inicial = Numero(100000, 899999);
            try
            {
                ControleLacreInclusaoSequencia seq = ControleLacreInclusaoSequencia.New(Empresa);
                seq.LacreInicial = inicial;
                seq.LacreFinal = inicial + 2;
                Assert.IsTrue(seq.IncluirSequencia(Empresa));
                // Seals are looked up by number as text, while the run takes integers.
                ControleLacreViewListInfo lacre = ControleLacreViewListInfo.GetByNumeroLacre(Empresa, inicial.ToString());
                Assert.AreEqual(inicial, lacre[0].NumeroSequencial);
                Assert.AreEqual(1, ControleLacreViewListInfo.GetByNumeroLacreDisponivel((inicial + 2).ToString()).Count);

                ControleLacre usado = ControleLacre.Get(lacre[0].Id);
                usado.Estado = StatusControleEnum.Utilizado;
                usado.Save();
                Assert.AreEqual(0, ControleLacreViewListInfo.GetByNumeroLacreDisponivel(inicial.ToString()).Count);
                // The test expects start plus 1 to be the lowest available seal, since this lookup
                // takes no company.
                Assert.AreEqual((inicial + 1).ToString(), ControleLacreViewListInfo.ObterProximoLacreDisponivel()[0].Numero);
                // A search with no filter at all lists every seal.
                ControleLacrePesquisa semFiltro = ControleLacrePesquisa.New();
                semFiltro.Estado = string.Empty;
                // The unfiltered ranges contain this run's used start and its available remainder,
                // which begins at start plus 1.
                Assert.AreEqual(new[] { "Utilizado", "Disponivel" },
                    ControleLacreViewListInfo.GetConsultaProcessada(semFiltro).Where(f => f.NumeroInicial == inicial.ToString() || f.NumeroInicial == (inicial + 1).ToString()).Select(f => f.EstadoString).ToArray());

                seq.LacreInicial = inicial + 2;
                seq.LacreFinal = inicial + 3;
                // Start plus 2 already exists; unlike CIPP, this message is used without
                // formatting.
                Assert.AreEqual(MensagemRestricao.IX_SIVPP_ControlesLacre_Numero,
                    Assert.Throws<DatabaseValidationException>(() => seq.IncluirSequencia(Empresa)).Message);
                // From start to start plus 1000 is refused as a run longer than 1000 seals.
                seq.LacreFinal = seq.LacreInicial + 1000;
                StringAssert.Contains("Não é permitido incluir sequência maior que 1000 Lacres",
                    Assert.Throws<InvalidOperationException>(() => seq.IncluirSequencia(Empresa)).Message);
            }
            finally
            {
                // Start to start plus 3 covers every seal either run could have inserted.
                Limpar(Enumerable.Range(inicial, 4).SelectMany(n => ControleLacreViewListInfo.GetByNumeroLacre(Empresa, n.ToString())).Select(x => x.Id), ControleLacre.Delete);
            }
        }

        [Test]
        public void ControleNumeroEquipamento_SequenciaPorLetraEProximo()
        {
            // A random two-letter code separates this test's equipment numbers.
            string letra = Letras(2);
            ControleNumeroEquipamentoPesquisa pesquisa = ControleNumeroEquipamentoPesquisa.New();
            pesquisa.Principal_EmpresasId = Empresa;
            pesquisa.LetraInicial = letra;
            // Cleared so the listing and the final cleanup include numbers in any state.
            pesquisa.Estado = string.Empty;
            try
            {
                ControleNumeroEquipamentoInclusaoSequencia seq = ControleNumeroEquipamentoInclusaoSequencia.New(Empresa);
                seq.Letra = letra;
                seq.NumeroEquipamentoInicial = 1;
                seq.NumeroEquipamentoFinal = 3;
                Assert.IsTrue(seq.IncluirSequencia(Empresa));
                // Numbers 1 to 3 are stored as the letters plus five digits.
                Assert.AreEqual(new[] { letra + "00001", letra + "00002", letra + "00003" },
                    ControleNumeroEquipamentoViewListInfo.Get(pesquisa, "Numero").Select(x => x.Numero).ToArray());
                Assert.AreEqual(3, ControleNumeroEquipamentoViewListInfo.GetCount(pesquisa));
                Assert.AreEqual(3, ControleNumeroEquipamentoViewListInfo.ObterContaRegistro(Empresa, letra));
                Assert.AreEqual(3, ControleNumeroEquipamentoViewListInfo.ObterUltimoCadastrado(Empresa, letra));
                // A number made by a run is flagged as sequential.
                Assert.IsTrue(ControleNumeroEquipamentoViewListInfo.GetByNumero(letra + "00002")[0].Sequencial);

                ControleNumeroEquipamento usado = ControleNumeroEquipamento.Get(ControleNumeroEquipamentoViewListInfo.GetByNumero(Empresa, letra + "00001")[0].Id);
                usado.Estado = StatusControleEnum.Baixado;
                usado.Motivo = "Placa perdida";
                usado.Save();
                // After being written off, the number no longer appears in the company lookup.
                Assert.AreEqual(0, ControleNumeroEquipamentoViewListInfo.GetByNumero(Empresa, letra + "00001").Count);
                // The next-number lookup returns entries per letter code, so this code's entry is
                // picked out; it skips the written-off 00001.
                Assert.AreEqual(letra + "00002", ControleNumeroEquipamentoViewListInfo.GetProximoNumeroByEmpresaId(Empresa)
                    .First(x => x.LetraInicial == letra).Numero);
                // Searching from sequential number 3 finds only 00003 for this code.
                Assert.AreEqual(1, ControleNumeroEquipamentoViewListInfo.GetDisponiveisByNumeroSequencial(Empresa, 3).Count(x => x.LetraInicial == letra));
                // A search with no filter at all lists every number.
                ControleNumeroEquipamentoPesquisa semFiltro = ControleNumeroEquipamentoPesquisa.New();
                semFiltro.Estado = string.Empty;
                // The ranges are written-off 00001 alone and available 00002 onward, so their
                // starts are 00001 and 00002.
                Assert.AreEqual(new[] { letra + "00001", letra + "00002" },
                    ControleNumeroEquipamentoViewListInfo.GetConsultaProcessada(semFiltro).Where(f => f.LetraInicial == letra).Select(f => f.NumeroInicial).ToArray());

                seq.NumeroEquipamentoInicial = 3;
                seq.NumeroEquipamentoFinal = 4;
                // Number 3 already exists under this code, so the database refuses the run.
                Assert.AreEqual(MensagemRestricao.IX_SIVPP_ControlesNumerosEquipamento_Numero,
                    Assert.Throws<DatabaseValidationException>(() => seq.IncluirSequencia(Empresa)).Message);
                seq.NumeroEquipamentoInicial = 0;
                // A start of zero is refused before the database is reached.
                StringAssert.Contains("O numero deve ser maior que zero.",
                    Assert.Throws<InvalidOperationException>(() => seq.IncluirSequencia(Empresa)).Message);
            }
            finally
            {
                Limpar(ControleNumeroEquipamentoViewListInfo.Get(pesquisa).Select(x => x.Id), ControleNumeroEquipamento.Delete);
            }
        }
    }
}
