/*
 * Exercises the service catalogue, the camera areas linked to services and the attached documents
 * against the database, with TesteBase logging in before each test. NovoServico builds an unsaved
 * service whose four report templates are created once per run and kept in static fields, and the
 * equipment tests reuse it. Each test creates its own rows under unique names from Unico. It then
 * checks saving, validation rules, list and search queries and unique-index messages. Finally it
 * deletes what it made, so the search counts drop back to zero. The attachment test writes its
 * files under a temporary root folder, which a finally block removes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NUnit.Framework;
using SIVPP.Library.Areas;
using SIVPP.Library.DocumentosAnexos;
using SIVPP.Library.FotosLocalizacao;
using SIVPP.Library.Servico;
using SIVPP_Mensagens.ResourcesFile;
using Rel = SIVPP.Library.Relatorio.Relatorio;

namespace SIVPP.Library.Tests
{
    /// <summary>The service catalogue and its camera areas.</summary>
    public class ServicoTests : TesteBase
    {
        /// <summary>
        /// Template ids shared by every service that NovoServico builds; while _relatorio is
        /// Guid.Empty none exist yet, so they are created once per test process and then reused.
        /// </summary>
        private static Guid _relatorio, _os, _recibo, _rnc;

        /// <summary>
        /// Saves an active report template of the given type code, with a unique name so repeated
        /// runs do not collide, and returns its new id.
        /// </summary>
        private static Guid NovoRelatorio(string tipo)
        {
            Rel r = Rel.New(Empresa);
            r.TipoRelatorio = tipo; r.Nome = Unico("Modelo"); r.Descricao = "Modelo " + tipo; r.Situacao = true;
            return r.Save().Id;
        }

        /// <summary>A service with its report templates; a CIPP or CIV one needs its groups before saving.</summary>
        internal static Servico.Servico NovoServico(string descricao, string tipo)
        {
            // Checking _relatorio alone is enough because all four ids are assigned together in
            // the next statement.
            if (_relatorio == Guid.Empty)
            {
                // Each of the four template ids fills one of the four report fields that are set
                // on the service below, in the same order.
                _relatorio = NovoRelatorio("CP"); _os = NovoRelatorio("OR"); _recibo = NovoRelatorio("RC"); _rnc = NovoRelatorio("RN");
            }
            Servico.Servico s = Servico.Servico.New(Empresa);
            s.TipoServico = tipo; s.Descricao = descricao; s.Procedimentos = "Procedimento " + tipo;
            s.SIVPP_RelatoriosId = _relatorio; s.OrdemServicoId = _os; s.ReciboId = _recibo; s.RNCId = _rnc;
            // DescontoMaximo works as a percentage of Valor: 10 of 200 gives DescontoReais 20, as
            // the first test asserts.
            s.Valor = 200m; s.DescontoMaximo = 10m;
            return s;
        }

        [Test]
        public void Servicos_CadastroComNormasGruposListasEDescricaoRepetida()
        {
            // The groups below hang off this CIPP document, and its Nome is what a service's
            // Normas refers to.
            var doc = DocumentoInspecaoTests.NovoDocumento(DocumentoInspecaoTests.Curto("S"), "CIPP", 1);
            string nome = Unico("Servico");
            var g1 = GrupoProdutoTests.NovoGrupo(doc.Id, nome + " G1", 1);
            var g2 = GrupoProdutoTests.NovoGrupo(doc.Id, nome + " G2", 2);

            var a = NovoServico(nome + " CIPP", "CIPP");
            a.Normas.Assign(doc.Nome);
            // AtualizarValidacao re-runs the rules after the collections change: a CIPP service
            // with a norm but no product group stays invalid until a group is assigned.
            a.AtualizarValidacao();
            Assert.IsFalse(a.IsValid, "CIPP sem grupo de produtos");
            a.Grupos.Assign(g1.Nome);
            a.AtualizarValidacao();
            Assert.IsTrue(a.IsValid);
            // 10 percent of Valor 200 gives 20.
            Assert.AreEqual(20m, a.DescontoReais);
            a = a.Save();
            var b = NovoServico(nome + " Outros", "OUTROS");
            b.Normas.Assign(doc.Nome); b.Grupos.Assign(g2.Nome);
            b = b.Save();

            a = Servico.Servico.Get(a.Id);
            Assert.AreEqual(doc.Nome, a.Normas.Single().Norma);
            // The reloaded group row carries the T20 value of 6 that NovoGrupo set on the group.
            Assert.AreEqual(6, a.Grupos.GetBy(g1.Nome).T20);
            // g2 belongs to the same document but is not linked to a, so it appears among the
            // groups still available.
            CollectionAssert.Contains(a.GruposNaoSelecionados, g2.Nome);
            var pesquisa = ServicoPesquisa.New();
            pesquisa.Descricao = nome;
            // Both services start with nome, so the prefix search finds 2; the full " CIPP"
            // description narrows it to a single id.
            Assert.AreEqual(2, ServicoViewListInfo.GetCount(pesquisa));
            pesquisa.Descricao = nome + " CIPP";
            Assert.AreEqual(a.Id, ServicoViewListInfo.GetId(pesquisa));
            pesquisa.Descricao = nome;
            Assert.IsNotEmpty(ServicoViewListInfo.GetById(a.Id)[0].RelatorioNome);
            Assert.AreEqual(nome + " Outros", ServicoTipoListValue.Get(Empresa, "OUTROS").Single(x => x.Key.Equals(b.Id)).Value);
            Assert.IsTrue(ServicoRelatorioTipoListValue.Get(Grupo).Any(x => x.Key.Equals(a.SIVPP_RelatoriosId)));
            ServicoGrupoProdutoList grupos;
            // Only g1 is linked to a, so asking for both names returns g1 alone.
            Assert.IsTrue(ServicoGrupoProdutoList.TryGetByListaGrupos(new[] { g1.Nome, g2.Nome }, a.Id, out grupos).Sucesso);
            Assert.AreEqual(g1.Nome, grupos.Single().Grupo);

            // A saved service is saved again only with its photo locations (FotosLocalizacao) loaded.
            a.Grupos.Assign(g2.Nome);
            a.AtualizarValidacao();
            Assert.IsFalse(a.IsValid);
            // Removing the last norm and the last group of a saved service removes their rows.
            b = Servico.Servico.Get(b.Id);
            b.Normas.Remove(doc.Nome); b.Grupos.Remove(g2.Nome);
            // The merge creates one photo location row with code PLA for b. The lookup with an
            // empty type reads it back, and assigning it to FotosLocalizacao lets the save below
            // get through.
            ServicoFotoLocalizacao.AtualizarServicoFotoLocalizacaoMerge(new List<FotoLocalizacaoDTO> { new FotoLocalizacaoDTO { SIVPP_ServicoId = b.Id, FotoCodigo = "PLA" } });
            List<ServicoFotoLocalizacao> fotos;
            ServicoFotoLocalizacao.TryGetByServicoIdTipo(b.Id, "", out fotos);
            b.FotosLocalizacao = fotos;
            b = b.Save();
            b = Servico.Servico.Get(b.Id);
            // After the reload neither list has rows left.
            Assert.AreEqual(0, b.Normas.Count);
            Assert.AreEqual(0, b.Grupos.Count);

            // The duplicate reuses b's description, so the database unique index rejects the save,
            // and its message is built from the resource text with that description.
            var repetido = NovoServico(b.Descricao, "OUTROS");
            StringAssert.Contains(string.Format(MensagemRestricao.IX_SIVPP_Servicos_Descricao, b.Descricao),
                Assert.Throws<Csla.DatabaseValidationException>(() => repetido.Save()).Message);

            Servico.Servico.Delete(a.Id);
            Servico.Servico.Delete(b.Id);
            // The search still filters by the nome prefix and finds nothing once both services are
            // gone.
            Assert.AreEqual(0, ServicoViewListInfo.GetCount(pesquisa));
            // The groups and the document are deleted last, after the services that referred to
            // them.
            GrupoProduto.GrupoProduto.Delete(g1.Id); GrupoProduto.GrupoProduto.Delete(g2.Id);
            DocumentoInspecao.DocumentoInspecao.Delete(doc.Id);
        }

        [Test]
        public void Servicos_DescontoEmReaisEPercentualEValidade()
        {
            var s = NovoServico(Unico("Desconto"), "OUTROS");
            s.Valor = 250m;
            s.DescontoMaximo = 12.5m;
            // 12.5 percent of 250 is 31.25.
            Assert.AreEqual(31.25m, s.DescontoReais);
            // Setting the amount works back to the percentage: 50 of 250 is 20 percent.
            s.DescontoReais = 50m;
            Assert.AreEqual(20m, s.DescontoMaximo);
            // A percentage above 100 breaks a rule without any save.
            s.DescontoMaximo = 101m;
            Assert.IsFalse(s.IsValid, "desconto acima de 100%");
            var civ = NovoServico(Unico("Validade"), "CIV");
            // A CIV service with both validity day and month at zero gets a broken rule that asks
            // for the validity.
            civ.ValidadeDia = 0; civ.ValidadeMes = 0;
            StringAssert.Contains("Informe a validade", civ.BrokenRulesCollection.ToString());
        }

        [Test]
        public void ServicosAreas_VinculoOrdemEListaPorServico()
        {
            // The service is saved first so the area links can point at its Id.
            var servico = NovoServico(Unico("Areas"), "OUTROS").Save();
            Area c1 = Area.New(Empresa), c2 = Area.New(Empresa);
            // Each camera area gets a unique name and a video folder derived from that name.
            c1.NomeArea = Unico("Cam"); c1.PastaVideos = "/v/" + c1.NomeArea;
            c2.NomeArea = Unico("Cam"); c2.PastaVideos = "/v/" + c2.NomeArea;
            c1 = c1.Save(); c2 = c2.Save();

            ServicoArea a, b;
            // Both the Try forms, which return a result with Sucesso, and the plain New and Save
            // are used to create links.
            Assert.IsTrue(ServicoArea.TryNew(out a).Sucesso);
            a.ServicoId = servico.Id; a.AreaId = c1.Id;
            Assert.IsTrue(ServicoArea.TrySave(ref a).Sucesso);
            b = ServicoArea.New(); b.ServicoId = servico.Id; b.AreaId = c2.Id;
            b = b.Save();

            ServicoAreaViewListInfo lista;
            Assert.IsTrue(ServicoAreaViewListInfo.TryGetPorServicoId(servico.Id, out lista).Sucesso);
            // Ordem is assigned as 1 and 2 in the order the links were saved.
            CollectionAssert.AreEqual(new[] { 1, 2 }, lista.Select(x => x.Ordem));
            Assert.AreEqual(c2.NomeArea, lista.FindByAreaId(c2.Id).NomeArea);
            // An unknown area id gives null rather than an exception.
            Assert.IsNull(lista.FindByAreaId(Guid.NewGuid()));

            // Setting b's Ordem to 0 puts it ahead of a, so the filter ending in ORDER BY Ordem
            // returns b's id first.
            b = ServicoArea.Get(b.Id); b.Ordem = 0; b.Save();
            Assert.AreEqual(b.Id, ServicoAreaViewListInfo.GetId(string.Format("ServicoId = '{0}' ORDER BY Ordem", servico.Id)));
            var s = Servico.Servico.Get(servico.Id);
            // The keys of AreasSelecionadas are the link ids, not the area ids.
            CollectionAssert.AreEquivalent(new[] { a.Id, b.Id }, s.AreasSelecionadas.Select(x => x.Key));

            // A link without AreaId fails to save.
            var semArea = ServicoArea.New(); semArea.ServicoId = servico.Id;
            Assert.IsFalse(ServicoArea.TrySave(ref semArea).Sucesso);

            // Only a is deleted explicitly; the zero count after the service delete shows that b
            // went with the service.
            Assert.IsTrue(ServicoArea.TryDelete(a.Id).Sucesso);
            Servico.Servico.Delete(servico.Id);
            Assert.AreEqual(0, ServicoAreaViewListInfo.GetCount(string.Format("ServicoId = '{0}'", servico.Id)));
            Area.Delete(c1.Id); Area.Delete(c2.Id);
        }
    }

    /// <summary>Documents attached to records, kept as files under a root folder.</summary>
    public class DocumentoAnexoTests : TesteBase
    {
        [Test]
        public void Anexos_ArquivoNaPastaRaizPesquisaEFormatoInvalido()
        {
            // A root folder unique to this run keeps its files apart from other runs and is
            // removed in the finally block.
            string raiz = Path.Combine(Path.GetTempPath(), "sivpp-anexos-" + Guid.NewGuid().ToString("N"));
            string titulo = Unico("Alvara");
            try
            {
                DocumentoAnexo a = DocumentoAnexo.New(Empresa), b = DocumentoAnexo.New(Empresa);
                a.Tipo = "ALV"; a.Titulo = titulo + " A"; a.IncluidoPor = "admin";
                b.Tipo = "LIC"; b.Titulo = titulo + " B"; b.IncluidoPor = "admin";
                b.PossuiVencimento = true; b.VencimentoData = new DateTime(2030, 1, 31);
                // Extensions are accepted with or without the leading dot and in either case.
                a.AtribuirDocumento(new byte[] { 1, 2, 3 }, "pdf", raiz);
                b.AtribuirDocumento(new byte[] { 9, 8 }, ".JPG", raiz);
                a = a.Save(); b = b.Save();

                // Files go under a relative yyyyMM\dd folder for the current date; the URL form
                // uses forward slashes and appends the file name.
                string pasta = DateTime.Now.ToString("yyyyMM") + "\\" + DateTime.Now.ToString("dd");
                Assert.AreEqual(pasta, a.CaminhoRelativo);
                Assert.AreEqual(pasta.Replace('\\', '/') + "/" + a.ArquivoNome, a.DocumentoAnexoUrlCaminhoRelativo);
                Assert.IsTrue(File.Exists(Path.Combine(raiz, DateTime.Now.ToString("yyyyMM"), DateTime.Now.ToString("dd"), a.ArquivoNome)));
                byte[] lido;
                // Reading back through the same root returns the stored bytes, while a different
                // root returns false.
                Assert.IsTrue(DocumentoAnexo.Get(b.Id).TryObterDocumentoAnexo(raiz, out lido));
                CollectionAssert.AreEqual(new byte[] { 9, 8 }, lido);
                Assert.IsFalse(DocumentoAnexo.Get(b.Id).TryObterDocumentoAnexo(raiz + "-outra", out lido));
                // The file can still be read while another stream holds it open for reading.
                using (File.OpenRead(Path.Combine(raiz, DateTime.Now.ToString("yyyyMM"), DateTime.Now.ToString("dd"), b.ArquivoNome)))
                    Assert.IsTrue(DocumentoAnexo.Get(b.Id).TryObterDocumentoAnexo(raiz, out lido), "another reader has the file open");

                var pesquisa = DocumentoAnexoPesquisa.New();
                pesquisa.Titulo = titulo;
                // Both attachments share the titulo prefix, so the filter built by GetFilter
                // counts 2.
                Assert.AreEqual(2, DocumentoAnexoViewListInfo.GetCount(pesquisa.GetFilter()));
                var lidoB = DocumentoAnexoViewListInfo.GetById(b.Id)[0];
                Assert.AreEqual(new DateTime(2030, 1, 31), lidoB.VencimentoData);
                Assert.IsNotEmpty(lidoB.Principal_EmpresaNome);

                var c = DocumentoAnexo.New(Empresa);
                c.Tipo = "TXT"; c.Titulo = titulo + " C"; c.IncluidoPor = "admin";
                // A txt file is refused with an exception whose message says the format is
                // invalid, and ArquivoNome stays empty.
                StringAssert.Contains("formato inválido", Assert.Throws<Exception>(() => c.AtribuirDocumento(new byte[] { 1 }, "txt", raiz)).Message);
                Assert.IsEmpty(c.ArquivoNome, "a refused format leaves the file name as it was");
                var semArquivo = DocumentoAnexo.New(Empresa);
                semArquivo.Tipo = "TXT"; semArquivo.Titulo = titulo + " D"; semArquivo.IncluidoPor = "admin";
                // An attachment without any file fails validation on save.
                Assert.Throws<Csla.Validation.ValidationException>(() => semArquivo.Save());

                b = DocumentoAnexo.Get(b.Id);
                b.Titulo = titulo + " B2";
                b.Save();
                Assert.AreEqual(titulo + " B2", DocumentoAnexoViewListInfo.GetById(b.Id)[0].Titulo);
                DocumentoAnexo.Delete(a.Id); DocumentoAnexo.Delete(b.Id);
                Assert.AreEqual(0, DocumentoAnexoViewListInfo.GetCount(pesquisa.GetFilter()));
            }
            finally
            {
                // The folder and every file under it are removed even when an assertion fails.
                if (Directory.Exists(raiz)) Directory.Delete(raiz, true);
            }
        }
    }
}
