/*
 * Exercises the catalog records (areas, checklists, job titles and lining applicators) through
 * their library save, search, list and delete calls against the database. Each test builds its
 * records under a name from Unico. It then narrows searches by that name, so the counts and orders
 * it asserts depend only on its own rows, and it deletes those rows at the end so that a final
 * zero count proves removal. Duplicate saves are checked against the restriction text from
 * MensagemRestricao, formatted with the repeated name. Area validation rules and the folder path
 * built from a date are tested apart from persistence.
 */
using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using SIVPP.Library.AplicadorRevestimento;
using SIVPP.Library.Areas;
using SIVPP.Library.Cargos;
using SIVPP.Library.CheckLists;
using SIVPP_Mensagens.ResourcesFile;

namespace SIVPP.Library.Tests
{
    using AplicadorRevestimento = SIVPP.Library.AplicadorRevestimento.AplicadorRevestimento;

    /// <summary>Areas, checklists, job titles and tank-lining applicators.</summary>
    public class CatalogoTests : TesteBase
    {
        /// <summary>
        /// Builds an unsaved area for the shared Empresa with only name and video folder set;
        /// callers save it themselves, so validation tests can use it without touching the
        /// database.
        /// </summary>
        private static Area NovaArea(string nome, string pasta)
        {
            Area area = Area.New(Empresa);
            area.NomeArea = nome;
            area.PastaVideos = pasta;
            return area;
        }

        [Test]
        public void Areas_CadastroPesquisaListaENomeRepetido()
        {
            string nome = Unico("Camera");
            // Both names share the prefix in nome, so the NomeArea filter below expects exactly
            // these two rows.
            Area a = NovaArea(nome + " A", "/videos/" + nome + "/a"), b = NovaArea(nome + " B", "/videos/" + nome + "/b");
            // Only b gets a duration and a decimal folder size, so reading 12.5 back later shows
            // the decimal survives a save and reload.
            b.DuracaoPadraoVideo = 30;
            b.TamanhoMaximoPastaVideos = 12.5m;
            // TrySave takes the area by ref and replaces the variable with the saved instance,
            // whose Id the later lookups use.
            Assert.IsTrue(Area.TrySave(ref a).Sucesso);
            Assert.IsTrue(Area.TrySave(ref b).Sucesso);

            AreaPesquisa pesquisa = AreaPesquisa.New();
            pesquisa.NomeArea = nome;
            // With NomeArea DESC, the name ending in " B" sorts before the one ending in " A", so
            // b is expected first.
            AreasViewListInfo lista = AreasViewListInfo.Get(pesquisa.GetFilter(), "NomeArea DESC");
            CollectionAssert.AreEqual(new[] { b.Id, a.Id }, lista.Select(x => x.Id));
            Assert.AreEqual(2, AreasViewListInfo.GetCount(pesquisa.GetFilter()));
            Assert.AreEqual(a.Id, AreasViewListInfo.GetByName(nome + " A")[0].Id);
            // GetId takes raw filter text, with the name placed between single quotes.
            Assert.AreEqual(b.Id, AreasViewListInfo.GetId(string.Format("NomeArea = '{0} B'", nome)));
            Assert.AreEqual(12.5m, AreasViewListInfo.GetById(b.Id)[0].TamanhoMaximoPastaVideos);
            // Get(null) applies no filter and may return other areas, so only containment is
            // checked.
            Assert.That(AreasViewListInfo.Get(null).Select(x => x.Id), Does.Contain(a.Id).And.Contain(b.Id));
            // The company's active list may hold other areas; Where keeps just these two ids in
            // the library's order, which must put A before B.
            CollectionAssert.AreEqual(new[] { a.Id, b.Id }, AreasViewListInfo.GetAtivasPorEmpresaId(Empresa).Select(x => x.Id).Where(new[] { a.Id, b.Id }.Contains), "ordenadas pelo nome");

            // b is reloaded before the edit so the deactivation is applied to the stored record.
            b = Area.Get(b.Id);
            b.Ativo = false;
            Assert.IsTrue(Area.TrySave(ref b).Sucesso);
            Assert.IsFalse(Area.Get(b.Id).Ativo);
            var ativas = AreasViewListInfo.GetAtivasPorEmpresaId(Empresa).Select(x => x.Id).ToList();
            Assert.That(ativas, Does.Contain(a.Id).And.Not.Contain(b.Id));
            // AreasListValue takes a leading label plus the company, and maps each area id to its
            // name.
            Assert.AreEqual(nome + " A", AreasListValue.Get("(todas)", Empresa).Single(x => x.Key == a.Id).Value);

            // The name repeats a's, and the folder differs, so the failure can only come from the
            // name restriction.
            Area repetida = NovaArea(nome + " A", "/videos/" + nome + "/c");
            OtimizaCoreSF.Mensagem m = Area.TrySave(ref repetida);
            Assert.IsFalse(m.Sucesso);
            StringAssert.Contains(string.Format(MensagemRestricao.IX_SIVPP_Areas_NomeArea, nome + " A"), m.Descricao);

            // TryDelete reports through a Mensagem while Delete is called directly; after both,
            // the name filter must count zero.
            Assert.IsTrue(Area.TryDelete(a.Id).Sucesso);
            Area.Delete(b.Id);
            Assert.AreEqual(0, AreasViewListInfo.GetCount(pesquisa.GetFilter()));
        }

        [Test]
        public void Areas_RegrasDeDuracaoSubPastaENomeDeArquivo()
        {
            // A new area with only a name and a folder passes validation.
            Area area = NovaArea(Unico("Regra"), "/videos/regra");
            Assert.IsTrue(area.IsValid);
            // A duration of 60 is rejected and 59 is accepted, so the allowed maximum is 59.
            area.DuracaoPadraoVideo = 60;
            Assert.IsFalse(area.IsValid);
            area.DuracaoPadraoVideo = 59;
            // Turning on SubPastaEspecifica makes DescricaoSubPasta required.
            area.SubPastaEspecifica = true;
            Assert.IsFalse(area.IsValid, "sub-pasta específica sem descrição");
            area.DescricaoSubPasta = "yyyy-MM";
            area.NomeArquivoEspecifico = true;
            area.DescricaoNomeArquivo = "HHmm";
            Assert.IsTrue(area.IsValid);
            // The preview formats the sub-folder pattern with Otimiza.InternalDateTime.Now, so it
            // follows that clock and not DateTime.Now.
            Assert.AreEqual(Otimiza.InternalDateTime.Now.ToString("yyyy-MM"), area.VisualizaDescricaoSubPasta);
            // Turning the flag off clears the stored sub-folder pattern.
            area.SubPastaEspecifica = false;
            Assert.AreEqual(string.Empty, area.DescricaoSubPasta);
            // Setting the creation-date file pattern to null and then to a pattern must leave the
            // area valid.
            area.NomeDoArquivoPorDataCriacao = null;
            area.NomeDoArquivoPorDataCriacao = "yyyyMMdd";
            Assert.IsTrue(area.IsValid);

            // An empty name passes the earlier checks, but the save fails and the message names
            // the field "Nome da Câmera".
            area.NomeArea = "";
            OtimizaCoreSF.Mensagem m = Area.TrySave(ref area);
            Assert.IsFalse(m.Sucesso);
            StringAssert.Contains("Nome da Câmera", m.Descricao);
        }

        [Test]
        public void Areas_CaminhoCompletoUsaSubPastaOuMesEDia()
        {
            string nome = Unico("Caminho");
            Area a = NovaArea(nome + " A", "/v/" + nome + "/a"), b = NovaArea(nome + " B", "/v/" + nome + "/b");
            // Only b has a specific sub-folder, with pattern "yyyy".
            b.SubPastaEspecifica = true;
            b.DescricaoSubPasta = "yyyy";
            a.Save(); b.Save();
            DateTime data = new DateTime(2024, 5, 7);
            // With no specific sub-folder, the path adds month and day as MMdd: month 5, day 7
            // gives "\0507". b's "yyyy" pattern gives the year instead.
            Assert.AreEqual(a.PastaVideos + "\\0507", AreasViewListInfo.GetById(a.Id)[0].ObterCaminhoCompleto(data));
            Assert.AreEqual(b.PastaVideos + "\\2024", AreasViewListInfo.GetById(b.Id)[0].ObterCaminhoCompleto(data));
            Area.Delete(a.Id); Area.Delete(b.Id);
        }

        [Test]
        public void CheckLists_CadastroPesquisaListaENomeRepetido()
        {
            string nome = Unico("CL");
            // Checklists belong to Empresa, and Documento is required (see the broken rule below),
            // so both get bytes before saving.
            CheckList a = CheckList.New(Empresa), b = CheckList.New(Empresa);
            a.Nome = nome + "a"; a.Descricao = "Primeiro"; a.Documento = new byte[] { 1, 2, 3 }; a.Ativo = true;
            b.Nome = nome + "b"; b.Descricao = "Segundo"; b.Documento = new byte[] { 9 }; b.Ativo = true;
            a = a.Save(); b = b.Save();

            CheckListPesquisa pesquisa = CheckListPesquisa.New();
            pesquisa.Nome = nome;
            // Checklist counts take the Pesquisa object itself, while areas pass GetFilter().
            Assert.AreEqual(2, CheckListViewListInfo.GetCount(pesquisa));
            // The document bytes must come back unchanged from the view.
            CollectionAssert.AreEqual(new byte[] { 1, 2, 3 }, CheckListViewListInfo.GetById(a.Id)[0].Documento);
            // The list-value view also answers raw filter text, with the name quoted.
            Assert.AreEqual(b.Id, CheckListListValueViewListInfo.GetId(string.Format("Nome = '{0}b'", nome)));
            Assert.AreEqual(nome + "b", CheckListTipoListValue.Get(Empresa).Single(x => x.Key == b.Id).Value);

            // b is reloaded so the description change is saved over the stored record.
            b = CheckList.Get(b.Id);
            b.Descricao = "Alterado";
            b.Save();
            Assert.AreEqual("Alterado", CheckList.Get(b.Id).Descricao);

            CheckList repetido = CheckList.New(Empresa);
            repetido.Nome = nome + "a"; repetido.Descricao = "x";
            // Without Documento the rule is broken before any database call; the name duplicate is
            // only caught on save.
            StringAssert.Contains("O campo 'Documento' é obrigatório", repetido.BrokenRulesCollection.ToString());
            repetido.Documento = new byte[] { 5 };
            // Save, unlike TrySave, reports the name restriction by throwing
            // DatabaseValidationException with the formatted message.
            var ex = Assert.Throws<Csla.DatabaseValidationException>(() => repetido.Save());
            Assert.AreEqual(string.Format(MensagemRestricao.IX_SIVPP_CheckList_Nome, nome + "a"), ex.Message);

            CheckList.Delete(a.Id); CheckList.Delete(b.Id);
            Assert.AreEqual(0, CheckListViewListInfo.GetCount(pesquisa));
        }

        [Test]
        public void CheckLists_ExportaOsDocumentosDaEmpresaParaAPastaDeRelatorios()
        {
            // The library makes the report folder itself.
            Directory.Delete(SIVPPParametros.CaminhoRelatorio, true);
            // The report folder was deleted just above, so the export must create it before
            // writing.
            string nome = Unico("Exp");
            CheckList a = CheckList.New(Empresa), b = CheckList.New(Empresa);
            a.Nome = nome + "a"; a.Descricao = "d"; a.Documento = new byte[] { 10, 20 };
            b.Nome = nome + "b"; b.Descricao = "d"; b.Documento = new byte[] { 30 };
            a.Save(); b.Save();

            // The export writes each document of the company to a file named by its Id under
            // CaminhoRelatorio.
            CheckList.ExportarCheckListTemp(Empresa);
            // Paths are joined with a backslash, as the library builds them.
            Func<Guid, string> arquivo = id => SIVPPParametros.CaminhoRelatorio + @"\" + id;
            CollectionAssert.AreEqual(new byte[] { 10, 20 }, File.ReadAllBytes(arquivo(a.Id)));
            CollectionAssert.AreEqual(new byte[] { 30 }, File.ReadAllBytes(arquivo(b.Id)));
            CheckListPesquisa daEmpresa = CheckListPesquisa.New();
            daEmpresa.Principal_EmpresaId = Empresa;
            // Every checklist of the company is compared, not only the two made here, and each
            // file is removed afterwards.
            foreach (CheckListViewChildInfo c in CheckListViewListInfo.Get(daEmpresa))
            {
                CollectionAssert.AreEqual(c.Documento, File.ReadAllBytes(arquivo(c.Id)));
                File.Delete(arquivo(c.Id));
            }
            CheckList.Delete(a.Id); CheckList.Delete(b.Id);
        }

        [Test]
        public void Cargos_CadastroListaENomeRepetido()
        {
            string nome = Unico("Cargo");
            // Job titles belong to Grupo rather than Empresa.
            Cargo a = Cargo.New(Grupo), b = Cargo.New(Grupo);
            a.Nome = nome + " A"; a.Ativo = true;
            b.Nome = nome + " B"; b.Ativo = true;
            // Cargo's TrySave returns a bool and hands the message back through an out
            // TalberiaCoreSF.Mensagem, unlike Area's return value.
            TalberiaCoreSF.Mensagem m;
            Assert.IsTrue(Cargo.TrySave(ref a, out m));
            Assert.IsTrue(Cargo.TrySave(ref b, out m));
            var lista = CargoTipoListValue.Get(Grupo);
            Assert.IsTrue(lista.Any(x => x.Key == a.Id) && lista.Any(x => x.Key == b.Id));

            // TryGet's result is not checked; b is replaced by the loaded instance before
            // renaming.
            Cargo.TryGet(b.Id, out b, out m);
            b.Nome = nome + " C";
            Assert.IsTrue(Cargo.TrySave(ref b, out m));
            Assert.AreEqual(nome + " C", Cargo.Get(b.Id).Nome);

            Cargo repetido = Cargo.New(Grupo);
            repetido.Nome = nome + " A";
            // Reusing a's name makes the save return false, with the formatted restriction in
            // m.Descricao.
            Assert.IsFalse(Cargo.TrySave(ref repetido, out m));
            StringAssert.Contains(string.Format(MensagemRestricao.IX_Principal_Cargos_Nome, nome + " A"), m.Descricao);

            Assert.IsTrue(Cargo.TryDelete(a.Id, out m));
            Cargo.Delete(b.Id);
            // After both deletions, neither id may appear in the group's list.
            Assert.IsFalse(CargoTipoListValue.Get(Grupo).Any(x => x.Key == a.Id || x.Key == b.Id));
        }

        [Test]
        public void AplicadorRevestimento_CadastroPesquisaListaECnpj()
        {
            string nome = Unico("Aplicador");
            AplicadorRevestimento a = AplicadorRevestimento.New(), b = AplicadorRevestimento.New();
            // a gets fourteen bare digits and b an already masked value; the setter must store a's
            // in the masked form.
            a.Descricao = nome + " A"; a.CpfCnpj = "11222333000181"; a.Ativo = true;
            b.Descricao = nome + " B"; b.CpfCnpj = "11.444.777/0001-61"; b.Ativo = true;
            Assert.AreEqual("11.222.333/0001-81", a.CpfCnpj);
            a = a.Save(); b = b.Save();

            AplicadorRevestimentoPesquisa pesquisa = AplicadorRevestimentoPesquisa.New();
            pesquisa.Descricao = nome;
            // The description filter plus "Descricao" sort must find exactly the two rows sharing
            // nome.
            Assert.AreEqual(2, AplicadorRevestimentoViewListInfo.Get(pesquisa, "Descricao").Count);
            // The Descricao search field also matches the masked CNPJ text, so a CNPJ fragment
            // finds b.
            pesquisa.Descricao = "11.444.777";
            Assert.AreEqual(b.Id, AplicadorRevestimentoViewListInfo.GetId(pesquisa));
            Assert.IsTrue(AplicadorRevestimentoTipoListValue.Get().Any(x => x.Key == a.Id));

            a = AplicadorRevestimento.Get(a.Id);
            // These edits to a are never saved; the database keeps the " A" description and the
            // original CNPJ.
            a.CpfCnpj = "123";
            Assert.IsFalse(a.IsValid, "CNPJ inválido");
            // A description of "NA" lifts the CNPJ rule, so "123" no longer makes the record
            // invalid.
            a.Descricao = "NA";
            Assert.IsTrue(a.IsValid, "descrição NA dispensa o CNPJ");

            AplicadorRevestimento repetido = AplicadorRevestimento.New();
            // Both the description (b's) and the CNPJ (a's) repeat, and the exception reports the
            // name restriction.
            repetido.Descricao = nome + " B"; repetido.CpfCnpj = "11222333000181";
            var ex = Assert.Throws<Csla.DatabaseValidationException>(() => repetido.Save());
            Assert.AreEqual(string.Format(MensagemRestricao.IX_AplicadorRevestimentos_Nome, nome + " B"), ex.Message);

            AplicadorRevestimento.Delete(a.Id); AplicadorRevestimento.Delete(b.Id);
            pesquisa.Descricao = nome;
            Assert.AreEqual(0, AplicadorRevestimentoViewListInfo.GetCount(pesquisa));
        }
    }
}
