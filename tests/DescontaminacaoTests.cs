/*
 * Exercises the decontaminator and decontamination business objects against the database through
 * their static factory, save, delete and list methods. DescontaminadorTests builds companies with
 * Novo, which uses a fresh check-digit-valid CNPJ from Cnpj and fills the address by CEP lookup.
 * It then checks how saved values read back formatted, how the search and active-only list views
 * filter, and how a repeated CNPJ is refused. DescontaminacaoTests creates a type, two purposes
 * and an inspection, then follows one decontamination's compartments, purposes and sequential
 * number through creation, reload, editing and deletion.
 */
using System;
using System.Linq;
using Csla;
using NUnit.Framework;
using SIVPP.Library.Descontaminacoes;
using SIVPP.Library.Descontaminadores;
using SIVPP.Library.FinalidadesDescontaminacao;
using SIVPP.Library.TiposDescontaminacao;
using SIVPP_Mensagens.ResourcesFile;

namespace SIVPP.Library.Tests
{
    /// <summary>Decontaminating companies.</summary>
    public class DescontaminadorTests : TesteBase
    {
        /// <summary>
        /// Shared by every Cnpj call so that values drawn in quick succession come from one
        /// sequence.
        /// </summary>
        static readonly Random Sorteio = new Random();

        /// <summary>A CNPJ with right check digits, new on each call.</summary>
        public static string Cnpj()
        {
            // Builds the 12 base digits: eight random ones followed by 0, 0, 0, 1, so every value
            // has the branch block 0001.
            int[] d = Enumerable.Range(0, 12).Select(i => i < 8 ? Sorteio.Next(10) : i == 11 ? 1 : 0).ToArray();
            // Runs twice, first over the 12 base digits and then over 13 to include the first
            // check digit. Weights go 2 to 9 and restart at 2, counted from the rightmost digit
            // leftward.
            foreach (int n in new[] { 12, 13 })
            {
                int soma = 0;
                for (int i = 0; i < n; i++) soma += d[n - 1 - i] * (2 + i % 8);
                // A remainder of 0 or 1 gives check digit 0; otherwise the digit is 11 minus the
                // remainder. With eight zero digits the base 000000000001 sums to 2 (remainder 2,
                // digit 9), then 1*3 + 9*2 = 21 (remainder 10, digit 1), giving 00000000000191.
                d = d.Concat(new[] { soma % 11 < 2 ? 0 : 11 - soma % 11 }).ToArray();
            }
            // Digits only, with no punctuation; the test expects the stored value back in masked
            // form, see MaskedCnpj.
            return string.Concat(d);
        }

        /// <summary>
        /// Unsaved company with a fixed risk class, validity period and CEP. Name, register number
        /// and CNPJ vary per call so callers can build distinct or deliberately clashing records.
        /// </summary>
        static Descontaminador Novo(string razao, string registro, string cnpj)
        {
            Descontaminador d = Descontaminador.New();
            d.NumeroRegistro = registro;
            d.RazaoSocial = razao;
            d.CNPJ = cnpj;
            d.ClasseRisco = "3";
            d.InicioValidade = new DateTime(2024, 1, 1);
            d.FimValidade = new DateTime(2030, 12, 31);
            d.CEP = "01310-100";
            // The test later reads street, district and state back from the saved record, so this
            // lookup must fill them; a failed lookup stops the test here rather than at the save.
            Assert.IsTrue(d.ConsultarCep());
            d.Ativo = true;
            return d;
        }

        [Test]
        public void Descontaminador_CadastroCepPesquisaListaECnpjRepetido()
        {
            string razao = Unico("Descontamina");
            string cnpj = Cnpj();
            // a is saved active with register 7; b is saved inactive so the active-only views
            // below can be told apart from the full view.
            Descontaminador a = Novo(razao + " A", "7", cnpj).Save();
            Descontaminador b = Novo(razao + " B", "12345", Cnpj());
            b.Ativo = false;
            b = b.Save();

            // Reloads from the database so the checks below see what was stored.
            a = Descontaminador.Get(a.Id);
            // The register number comes back left-padded to three digits (7 becomes 007), the CNPJ
            // comes back masked and the CEP without its hyphen.
            Assert.AreEqual("007", a.NumeroRegistro);
            Assert.AreEqual(MaskedCnpj(cnpj), a.CNPJ);
            Assert.AreEqual("Avenida Paulista", a.Endereco);
            Assert.AreEqual("Bela Vista", a.Bairro);
            Assert.AreEqual("SP", a.Estado);
            Assert.AreEqual("01310100", a.CEP);
            Assert.AreEqual(new DateTime(2030, 12, 31), a.FimValidade);

            DescontaminadorPesquisa pesquisa = DescontaminadorPesquisa.New();
            pesquisa.RazaoSocial = razao;
            // The name filter matches both companies; sorted by RazaoSocial, the A suffix comes
            // before B.
            Assert.AreEqual(new[] { a.Id, b.Id }, DescontaminadorViewListInfo.Get(pesquisa, "RazaoSocial").Select(x => x.Id).ToArray());
            Assert.AreEqual(2, DescontaminadorViewListInfo.GetCount(pesquisa));
            // Narrowing the name to the B suffix leaves one match, and GetId returns its Id.
            pesquisa.RazaoSocial = razao + " B";
            Assert.AreEqual(b.Id, DescontaminadorViewListInfo.GetId(pesquisa));
            Assert.AreEqual("Bela Vista", DescontaminadorViewListInfo.GetById(a.Id)[0].Bairro);

            // The list-value view shows only active companies.
            Assert.AreEqual(new[] { a.Id }, DescontaminadorListValueViewListInfo.GetByRegistroRazaoSocial(razao).Select(x => x.Id).ToArray());
            // b matches this name too, yet the result is empty.
            Assert.AreEqual(0, DescontaminadorListValueViewListInfo.GetByRazaoSocial(razao + " B").Count);
            Assert.AreEqual("007", DescontaminadorListValueViewListInfo.GetById(a.Id)[0].NumeroRegistro);

            // Same CNPJ as a: the unique index rejects the save, and the message is the resource
            // text filled with the masked CNPJ.
            Descontaminador repetido = Novo(razao + " C", "9", cnpj);
            var ex = Assert.Throws<DatabaseValidationException>(() => repetido.Save());
            Assert.AreEqual(string.Format(MensagemRestricao.IX_SIVPP_Descontaminadores_CNPJ, MaskedCnpj(cnpj)), ex.Message);

            // Never saved: broken rules are read right after setting a CNPJ that fails validation,
            // with the company name still empty.
            Descontaminador vazio = Descontaminador.New();
            vazio.CNPJ = "11.111.111/1111-11";
            StringAssert.Contains("O campo 'Razão Social' é obrigatório", vazio.BrokenRulesCollection.ToString());
            StringAssert.Contains("não é um CPF ou CNPJ válido", vazio.BrokenRulesCollection.ToString());

            Descontaminador.Delete(a.Id);
            Descontaminador.Delete(b.Id);
            // After both companies are deleted, the same search counts zero.
            Assert.AreEqual(0, DescontaminadorViewListInfo.GetCount(pesquisa));
        }

        /// <summary>
        /// Formats 14 digits as 2.3.3/4-2, for example 00000000000191 becomes 00.000.000/0001-91.
        /// </summary>
        static string MaskedCnpj(string c)
        {
            return string.Format("{0}.{1}.{2}/{3}-{4}", c.Substring(0, 2), c.Substring(2, 3), c.Substring(5, 3), c.Substring(8, 4), c.Substring(12));
        }
    }

    /// <summary>Decontaminations of an inspection with compartments and purposes.</summary>
    public class DescontaminacaoTests : TesteBase
    {
        [Test]
        public void Descontaminacao_CompartimentosFinalidadesENumeroSeguinte()
        {
            string nome = Unico("Desc");
            TipoDescontaminacao tipo = TipoDescontaminacao.New();
            tipo.Descricao = nome;
            Assert.IsTrue(TipoDescontaminacao.TrySave(ref tipo).Sucesso);
            FinalidadeDescontaminacao f1 = FinalidadeDescontaminacao.New(), f2 = FinalidadeDescontaminacao.New();
            f1.Descricao = nome + " limpeza";
            f2.Descricao = nome + " reparo";
            Assert.IsTrue(FinalidadeDescontaminacao.TrySave(ref f1).Sucesso);
            Assert.IsTrue(FinalidadeDescontaminacao.TrySave(ref f2).Sucesso);
            Guid inspecao = InspecoesTests.NovaInspecao().Id;

            Descontaminacao a = Descontaminacao.New(inspecao);
            // The number is assigned at creation; after the save and reload it must still be the
            // same.
            int numero = a.NumeroDescontaminacao;
            // A new record with no type and no responsible user fails validation, and the message
            // checked is the one for the type rule.
            Assert.IsFalse(Descontaminacao.TrySave(ref a).Sucesso, "sem tipo nem responsável");
            StringAssert.Contains("O tipo da descontaminação deve ser informado!", a.BrokenRulesCollection.ToString());
            a.TipoDescontaminacaoId = tipo.Id;
            a.UsuarioId = Inspetor;
            a.ListaCompartimentos[0].Volume = "5000";
            a.ListaCompartimentos[1].NumeroLacre = "L-77";
            // The second purpose is marked by its upper-cased description and still appears in the
            // stored list, so marking ignores case.
            a.ListaFinalidades.MarcarItem(f1.Descricao);
            a.ListaFinalidades.MarcarItem(f2.Descricao.ToUpper());
            Assert.IsTrue(Descontaminacao.TrySave(ref a).Sucesso);

            Descontaminacao lida = Descontaminacao.Get(a.Id);
            Assert.AreEqual(numero, lida.NumeroDescontaminacao);
            // The reloaded record has nine compartments even though only the first two were
            // edited.
            Assert.AreEqual(9, lida.ListaCompartimentos.Count);
            Assert.AreEqual("5000", lida.ListaCompartimentos[0].Volume);
            Assert.AreEqual("L-77", lida.ListaCompartimentos[1].NumeroLacre);
            // Purposes come back as their stored descriptions joined by " ;", in the order f1 then
            // f2.
            Assert.AreEqual(f1.Descricao + " ;" + f2.Descricao, lida.ListaFinalidades.ObterFinalidades());

            // Clearing all purposes and marking only f2 before saving must leave only f2 after the
            // reload, so the save replaces the stored purposes rather than adding to them.
            lida.ListaFinalidades.DesmarcarTodos();
            lida.ListaFinalidades.MarcarItem(f2.Descricao);
            lida.ListaCompartimentos[0].Volume = "4000";
            lida.Observacoes = "Revisada";
            Assert.IsTrue(Descontaminacao.TrySave(ref lida).Sucesso);
            lida = Descontaminacao.Get(a.Id);
            Assert.AreEqual(f2.Descricao, lida.ListaFinalidades.ObterFinalidades());
            Assert.AreEqual("4000", lida.ListaCompartimentos[0].Volume);
            Assert.AreEqual("Revisada", lida.Observacoes);

            Descontaminacao b = Descontaminacao.New(inspecao), c = Descontaminacao.New(inspecao);
            // a is already saved, so the next new decontamination of this inspection is numbered
            // numero + 1.
            Assert.AreEqual(numero + 1, b.NumeroDescontaminacao);
            b.TipoDescontaminacaoId = c.TipoDescontaminacaoId = tipo.Id;
            b.UsuarioId = c.UsuarioId = Inspetor;
            Assert.IsTrue(Descontaminacao.TrySave(ref b).Sucesso);
            // c was opened before b was saved: it takes the number after b's when it is saved.
            Assert.IsTrue(Descontaminacao.TrySave(ref c).Sucesso);
            Assert.AreEqual(numero + 2, Descontaminacao.Get(c.Id).NumeroDescontaminacao);
            Descontaminacao.Delete(c.Id);
            // Only a and b remain after c is deleted; sorting by number makes the comparison
            // independent of the view's own order.
            Assert.AreEqual(new[] { a.Id, b.Id }, DescontaminacaoViewListInfo.GetByInspecaoId(inspecao).OrderBy(x => x.NumeroDescontaminacao).Select(x => x.Id).ToArray());
            string filtro = string.Format("InspecaoId = '{0}'", inspecao);
            // GetCount and GetId take a filter expression string here, not a search object.
            Assert.AreEqual(2, DescontaminacaoViewListInfo.GetCount(filtro));
            Assert.AreEqual(b.Id, DescontaminacaoViewListInfo.GetId(string.Format("Id = '{0}'", b.Id)));

            // TryDelete reports the outcome through Sucesso; afterwards only b is listed for the
            // inspection.
            Assert.IsTrue(Descontaminacao.TryDelete(a.Id).Sucesso);
            Assert.AreEqual(new[] { b.Id }, DescontaminacaoViewListInfo.GetByInspecaoId(inspecao).Select(x => x.Id).ToArray());
            Descontaminacao.Delete(b.Id);
        }
    }
}
