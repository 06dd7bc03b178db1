/*
 * Checks report templates and their margins against the logged-in company through the library's
 * business objects. Templates are created with `Novo`, then searched, listed, edited, deactivated
 * and deleted. The tests check the template-type lists, the unique name-and-type rule, field
 * validation, foreign-key errors with their resource messages, and export of the company's
 * templates to the report folder. Margins are saved, searched, edited and checked for a missing
 * template. Each test deletes the templates and margins it made.
 */
using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using SIVPP.Library.Listas;
using SIVPP_Mensagens.ResourcesFile;
using Rel = SIVPP.Library.Relatorio.Relatorio;
using RelLista = SIVPP.Library.Relatorio.RelatorioViewListInfo;
using RelPesquisa = SIVPP.Library.Relatorio.RelatorioPesquisa;
using RelTipos = SIVPP.Library.Relatorio.RelatorioTipoListValue;
using Margem = SIVPP.Library.Relatorio.MargemRelatorio.MargemRelatorio;
using MargemLista = SIVPP.Library.Relatorio.MargemRelatorio.MargemRelatorioViewListInfo;
using MargemPesquisa = SIVPP.Library.Relatorio.MargemRelatorio.MargemRelatorioPesquisa;

namespace SIVPP.Library.Tests
{
    /// <summary>Report templates, their export and margins.</summary>
    public class RelatoriosTests : TesteBase
    {
        /// <summary>
        /// Fills the required fields and returns the object `Save` gives back, whose Id the tests
        /// use. A null content argument leaves `Binario` null.
        /// </summary>
        private static Rel Novo(string nome, string tipo, params byte[] binario)
        {
            Rel r = Rel.New(Empresa);
            r.Nome = nome; r.TipoRelatorio = tipo; r.Descricao = "Modelo " + nome; r.Binario = binario;
            return r.Save();
        }

        [Test]
        public void Relatorios_CadastroPesquisaListaENomeRepetido()
        {
            string nome = Unico("Rel");
            // Both names share the prefix, so a search by the prefix finds exactly these two.
            Rel a = Novo(nome + "a", "CP", 1, 2, 3), b = Novo(nome + "b", "CP", 4);
            RelPesquisa pesquisa = RelPesquisa.New();
            pesquisa.Principal_EmpresasId = Empresa;
            pesquisa.Nome = nome;
            Assert.AreEqual(2, RelLista.GetCount(pesquisa));
            // Descending name order puts the "b" template first.
            CollectionAssert.AreEqual(new[] { b.Id, a.Id }, RelLista.Get(pesquisa, "Nome DESC").Select(x => x.Id));
            // The stored content is returned byte for byte.
            CollectionAssert.AreEqual(new byte[] { 1, 2, 3 }, RelLista.GetById(a.Id)[0].Binario);
            // The full name narrows the search to one match, so `GetId` returns b.
            pesquisa.Nome = nome + "b";
            Assert.AreEqual(b.Id, RelLista.GetId(pesquisa));

            // The template is re-read before deactivating and changing its description.
            b = Rel.Get(b.Id);
            b.Situacao = false; b.Descricao = "Inativo";
            b.Save();
            Assert.AreEqual("Inativo", Rel.Get(b.Id).Descricao);
            // The list pairs template Id with name, so a's value is its name. Only active CIPP
            // templates of the company appear.
            var lista = RelTipos.Get("(nenhum)", Empresa, TipoRelatorioEnum.CIPP);
            Assert.AreEqual(nome + "a", lista.Single(x => x.Key == a.Id).Value);
            Assert.IsFalse(lista.Any(x => x.Key == b.Id), "inativo fora da lista");
            // A "CP" template does not appear in the CIV list.
            Assert.IsFalse(RelTipos.Get(Empresa, TipoRelatorioEnum.CIV).Any(x => x.Key == a.Id));

            // Same name and same type "CP" break the unique index. The message is the resource
            // text formatted with name and type.
            var ex = Assert.Throws<Csla.DatabaseValidationException>(() => Novo(nome + "a", "CP", 9));
            Assert.AreEqual(string.Format(MensagemRestricao.IX_SIVPP_Relatorios_Nome_TipoRelatorio, nome + "a", "CP"), ex.Message);
            // The same name with type "CV" is accepted, because uniqueness is per name-and-type
            // pair.
            Novo(nome + "a", "CV", 9);

            Rel c = Rel.Get(Novo(nome + "c", "CV", null).Id); // saved with no content
            Assert.IsNull(c.Binario);
            // This change is never saved and is lost when the row is deleted by Id.
            c.Binario = new byte[] { 5 };
            Rel.Delete(c.Id);

            Rel.Delete(a.Id); Rel.Delete(b.Id);
            pesquisa.Nome = nome;
            // Only the "a"-named CV template saved above still matches the prefix.
            Assert.AreEqual(1, RelLista.GetCount(pesquisa));
        }

        [Test]
        public void Relatorios_CamposObrigatoriosELimitesEEmpresaInexistente()
        {
            Rel r = Rel.New(Empresa);
            // A new template is invalid until its required fields are set.
            Assert.IsFalse(r.IsValid);
            r.Nome = "  Nome  "; r.TipoRelatorio = "CPX"; r.Descricao = "d";
            // The name is trimmed on assignment.
            Assert.AreEqual("Nome", r.Nome);
            Assert.IsFalse(r.IsValid, "tipo com mais de 2 letras");
            r.TipoRelatorio = "CP";
            Assert.IsTrue(r.IsValid);

            // A random company Id passes validation but fails the company foreign key on save.
            Rel semEmpresa = Rel.New(Guid.NewGuid());
            semEmpresa.Nome = Unico("X"); semEmpresa.TipoRelatorio = "OU"; semEmpresa.Descricao = "d";
            var ex = Assert.Throws<Csla.DatabaseValidationException>(() => semEmpresa.Save());
            Assert.AreEqual(string.Format(MensagemRestricao.FK_SIVPP_Relatorios_Principal_Empresas_Cadastro, semEmpresa.Nome), ex.Message);

            // A template a service prints with cannot be deleted.
            Rel usado = Novo(Unico("Usado"), "CP", 1);
            // A service row that points to the template makes deleting the template fail.
            RelatorioDados.Ins("SIVPP_Servicos", "Id", Guid.NewGuid(), "Principal_EmpresasId", Empresa, "SIVPP_RelatoriosId", usado.Id,
                "TipoServico", "CIPP", "Descricao", RelatorioDados.TesteUnico("Serviço"), "Procedimentos", "");
            ex = Assert.Throws<Csla.DatabaseValidationException>(() => Rel.Delete(usado.Id));
            Assert.AreEqual(string.Format(MensagemRestricao.FK_SIVPP_Servico_SIVPP_Relatorios_Exclusao, usado.Nome), ex.Message);
        }

        [Test]
        public void Relatorios_ExportaOsModelosDaEmpresaParaAPastaDeRelatorios()
        {
            // The library makes the report folder itself.
            Directory.Delete(SIVPPParametros.CaminhoRelatorio, true);
            string nome = Unico("Exp");
            Rel a = Novo(nome + "a", "OR", 10, 20), b = Novo(nome + "b", "RC", 30);
            // Writes each of the company's templates to the report folder as a file named by its
            // Id.
            Rel.ExportarRelatoriosTemp(Empresa);
            foreach (Rel r in new[] { a, b })
            {
                string arquivo = SIVPPParametros.CaminhoRelatorio + "\\" + r.Id;
                // The file's bytes must equal the template content, and both file and template are
                // removed afterwards.
                CollectionAssert.AreEqual(r.Binario, File.ReadAllBytes(arquivo));
                File.Delete(arquivo);
                Rel.Delete(r.Id);
            }
        }

        [Test]
        public void Margens_CadastroPesquisaERelatorioInexistente()
        {
            Rel r = Novo(Unico("Mg"), "CV", 1);
            // Two margins on one template: a sets all four sides, b only the top.
            Margem a = Margem.New(r.Id), b = Margem.New(r.Id);
            a.Superior = 1.5m; a.Inferior = 2; a.Esquerda = 0.5m; a.Direita = 0.75m;
            b.Superior = 3;
            a = a.Save(); b = b.Save();
            Assert.AreEqual(2, MargemLista.GetByRelatorioId(r.Id).Count);
            MargemPesquisa pesquisa = MargemPesquisa.New();
            pesquisa.SIVPP_RelatoriosId = r.Id;
            Assert.AreEqual(2, MargemLista.GetCount(pesquisa));
            // Reading by Id returns the saved fractional value 0.75.
            Assert.AreEqual(0.75m, MargemLista.GetById(a.Id)[0].Direita);

            // Re-read before the edit; the new bottom margin is then read back.
            b = Margem.Get(b.Id);
            b.Inferior = 4.25m;
            b.Save();
            Assert.AreEqual(4.25m, Margem.Get(b.Id).Inferior);

            // A margin for a missing template fails the foreign key. This message takes no format
            // arguments.
            var ex = Assert.Throws<Csla.DatabaseValidationException>(() => Margem.New(Guid.NewGuid()).Save());
            Assert.AreEqual(MensagemRestricao.FK_SIVPP_MargensRelatorios_SIVPP_Relatorios_Cadastro, ex.Message);
            // The margins are deleted before the template they point to, and the count then drops
            // to zero.
            Margem.Delete(a.Id); Margem.Delete(b.Id);
            Assert.AreEqual(0, MargemLista.GetCount(pesquisa));
            Rel.Delete(r.Id);
        }
    }
}
