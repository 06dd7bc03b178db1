/*
 * Tests inspection documents, the dangerous-product groups under them, their products and the
 * family table read through TrySelect. NovoDocumento, Curto and NovoGrupo are helpers that the
 * service tests also use. Each test cleans up children before parents: products, then groups, then
 * documents. This is because a group that still has products cannot be deleted. The export test
 * deletes the report folder first and checks that the library rebuilds it.
 */
using System;
using System.IO;
using System.Linq;
using Csla.Validation;
using NUnit.Framework;
using SIVPP.Library.DocumentoInspecao;
using SIVPP.Library.GrupoProduto;
using SIVPP.Library.GrupoProduto.Produtos;
using SIVPP_Mensagens.ResourcesFile;

namespace SIVPP.Library.Tests
{
    /// <summary>Inspection documents.</summary>
    public class DocumentoInspecaoTests : TesteBase
    {
        /// <summary>
        /// Saves the document at once and returns the saved instance, with Norma and Descricao
        /// derived from the name.
        /// </summary>
        internal static DocumentoInspecao.DocumentoInspecao NovoDocumento(string nome, string tipo, int ordem)
        {
            var d = DocumentoInspecao.DocumentoInspecao.New();
            d.Nome = nome; d.Norma = "Norma " + nome; d.Descricao = "Regulamento " + nome; d.TipoServico = tipo;
            // The last byte of the content is the order value, so each document's bytes differ;
            // the order-2 document is later read back ending in 2.
            d.Ordenacao = ordem; d.Documento = new byte[] { 37, 80, 68, 70, (byte)ordem };
            return d.Save();
        }

        /// <summary>Nome holds at most 10 characters: a letter and 8 hex digits.</summary>
        internal static string Curto(string letra) { return letra + Guid.NewGuid().ToString("N").Substring(0, 8); }

        [Test]
        public void Documentos_CadastroPesquisaListasENormaObrigatoria()
        {
            // A fresh type code means the type lists hold only this test's two documents.
            string tipo = Curto("T");
            var a = NovoDocumento(Curto("A"), tipo, 2);
            var b = NovoDocumento(Curto("B"), tipo, 1);

            // Documents of a type are listed by Ordenacao: b (1) before a (2).
            CollectionAssert.AreEqual(new[] { b.Id, a.Id }, DocumentoInspecaoViewListInfo.GetDocumentoInspecaoByTipoServico(tipo).Select(x => x.Id));
            var pesquisa = DocumentoInspecaoPesquisa.New();
            pesquisa.TipoServico = tipo;
            Assert.AreEqual(2, DocumentoInspecaoViewListInfo.GetCount(pesquisa));
            Assert.AreEqual(a.Id, DocumentoInspecaoViewListInfo.GetDocumentoInspecaoByNome(a.Nome).Single().Id);
            CollectionAssert.AreEqual(new byte[] { 37, 80, 68, 70, 2 }, DocumentoInspecaoViewListInfo.GetById(a.Id)[0].Documento);
            Assert.AreEqual("Norma " + b.Nome, DocumentoInspecaoListValueViewListInfo.GetDocumentoInspecaoByNome(b.Nome)[0].Norma);
            Assert.AreEqual(2, DocumentoInspecaoListValueViewListInfo.GetDocumentoInspecaoByTipoServico(tipo).Count);
            Assert.AreEqual(b.Nome, DocumentoInspecaoTipoListValue.Get().Single(x => x.Key.Equals(b.Id)).Value);

            a = DocumentoInspecao.DocumentoInspecao.Get(a.Id);
            // The construction-norms flag and compatible norms are saved on an existing document
            // and read back.
            a.NormasDeContrucao = true; a.NormasCompativeis = "RTQ 7c";
            a.Save();
            Assert.IsTrue(DocumentoInspecao.DocumentoInspecao.Get(a.Id).NormasDeContrucao);

            a = DocumentoInspecao.DocumentoInspecao.Get(a.Id);
            // An empty Norma makes the document invalid, so Save throws ValidationException.
            a.Norma = "";
            Assert.IsFalse(a.IsValid);
            Assert.Throws<ValidationException>(() => a.Save());

            DocumentoInspecao.DocumentoInspecao.Delete(a.Id);
            DocumentoInspecao.DocumentoInspecao.Delete(b.Id);
            // The search by the fresh type finds nothing once both documents are deleted.
            Assert.AreEqual(0, DocumentoInspecaoViewListInfo.GetCount(pesquisa));
        }

        [Test]
        public void Documentos_ExportadosParaPdfNaPastaDeRelatorios()
        {
            var d = NovoDocumento(Curto("E"), Curto("T"), 3);
            // The library makes the report folder itself.
            Directory.Delete(SIVPPParametros.CaminhoRelatorio, true);
            // The export writes each document as its id with a .pdf extension under a SIVPP folder
            // in the temp path.
            string arquivo = Path.Combine(Path.GetTempPath(), "SIVPP", d.Id + ".pdf");
            try
            {
                // The exported file must hold exactly the bytes stored on the document.
                DocumentoInspecao.DocumentoInspecao.ExportarDocumentosTemp();
                CollectionAssert.AreEqual(d.Documento, File.ReadAllBytes(arquivo));
            }
            finally
            {
                // The document and the exported file are removed even when the export or the
                // comparison fails.
                DocumentoInspecao.DocumentoInspecao.Delete(d.Id);
                File.Delete(arquivo);
            }
        }
    }

    /// <summary>Dangerous-product groups and their products.</summary>
    public class GrupoProdutoTests : TesteBase
    {
        /// <summary>
        /// Saves an active group with T10 3 and T20 6, values the service tests read back through
        /// the service's groups.
        /// </summary>
        internal static GrupoProduto.GrupoProduto NovoGrupo(Guid documentoId, string nome, int ordem)
        {
            var g = GrupoProduto.GrupoProduto.New();
            g.SIVPP_DocumentosInspecoesId = documentoId; g.Nome = nome; g.Ordem = ordem; g.Situacao = true;
            g.T10 = 3; g.T20 = 6;
            return g.Save();
        }

        [Test]
        public void Grupos_CadastroPesquisaPorNormaDocumentoENomeRepetido()
        {
            var doc = DocumentoInspecaoTests.NovoDocumento(DocumentoInspecaoTests.Curto("G"), "CIPP", 1);
            string nome = Unico("Grupo");
            var a = NovoGrupo(doc.Id, nome + " A", 2);
            var b = NovoGrupo(doc.Id, nome + " B", 1);
            // Incompatible groups are stored as a text of group names.
            b.GruposProdutosIncompativeis = a.Nome;
            b = b.Save();

            // All three queries sort by Ordem, so b (1) comes before a (2).
            CollectionAssert.AreEqual(new[] { b.Id, a.Id }, GrupoProdutoViewListInfo.GetByDocumentoInspecaoId(doc.Id).Select(x => x.Id));
            CollectionAssert.AreEqual(new[] { b.Id, a.Id }, GrupoProdutoViewListInfo.GetByNorma(doc.Norma).Select(x => x.Id));
            CollectionAssert.AreEqual(new[] { b.Id, a.Id }, GrupoProdutoViewListInfo.GetByListaNomes(new[] { a.Nome, b.Nome }).Select(x => x.Id));
            var pesquisa = GrupoProdutoPesquisa.New();
            pesquisa.Nome = nome;
            Assert.AreEqual(2, GrupoProdutoViewListInfo.GetCount(pesquisa));
            var lido = GrupoProdutoViewListInfo.GetByNome(b.Nome)[0];
            Assert.AreEqual(doc.Norma, lido.Norma);
            Assert.AreEqual(a.Nome, lido.GruposProdutosIncompativeis);
            Assert.AreEqual(6, GrupoProduto.GrupoProduto.Get(b.Id).T20);
            Assert.AreEqual(a.Nome, GrupoProdutoTipoListValue.Get().Single(x => x.Key.Equals(a.Id)).Value);

            var repetido = GrupoProduto.GrupoProduto.New();
            repetido.SIVPP_DocumentosInspecoesId = doc.Id; repetido.Nome = a.Nome;
            // The same name under the same document is rejected by the unique index, and the
            // message includes the name.
            var ex = Assert.Throws<Csla.DatabaseValidationException>(() => repetido.Save());
            StringAssert.Contains(string.Format(MensagemRestricao.IX_GrupoProdutoPerigoso_Nome, a.Nome), ex.Message);

            GrupoProduto.GrupoProduto.Delete(a.Id);
            GrupoProduto.GrupoProduto.Delete(b.Id);
            // The name search counts zero after both deletes, before the document itself is
            // removed.
            Assert.AreEqual(0, GrupoProdutoViewListInfo.GetCount(pesquisa));
            DocumentoInspecao.DocumentoInspecao.Delete(doc.Id);
        }

        [Test]
        public void Produtos_CadastroPorGrupoNomeRepetidoEGrupoComProdutos()
        {
            var doc = DocumentoInspecaoTests.NovoDocumento(DocumentoInspecaoTests.Curto("P"), "CIPP", 1);
            var grupo = NovoGrupo(doc.Id, Unico("Inflamáveis"), 1);
            // Both products are saved under the same group.
            var a = Produto.New(grupo.Id); a.Nome = "UN 1203 Gasolina"; a.Situacao = true; a = a.Save();
            var b = Produto.New(grupo.Id); b.Nome = "UN 1202 Diesel"; b.Situacao = true; b = b.Save();

            CollectionAssert.AreEquivalent(new[] { a.Id, b.Id }, ProdutoViewListInfo.GetByGrupoId(grupo.Id).Select(x => x.Id));
            var pesquisa = ProdutoPesquisa.New();
            // The name filter "Diesel" matches part of the full product name.
            pesquisa.GrupoId = grupo.Id; pesquisa.Nome = "Diesel";
            Assert.AreEqual(b.Id, ProdutoViewListInfo.GetId(pesquisa));
            Assert.AreEqual("UN 1203 Gasolina", Produto.Get(a.Id).Nome);

            var repetido = Produto.New(grupo.Id); repetido.Nome = a.Nome;
            // A second product with the same name is rejected by a unique index whose message
            // names the product.
            var ex = Assert.Throws<Csla.DatabaseValidationException>(() => repetido.Save());
            StringAssert.Contains(string.Format(MensagemRestricao.IX_ProdutoPerigoso, a.Nome), ex.Message);
            // A group that still has products is not deleted.
            ex = Assert.Throws<Csla.DatabaseValidationException>(() => GrupoProduto.GrupoProduto.Delete(grupo.Id));
            // The refusal message includes the group's name.
            StringAssert.Contains(string.Format(MensagemRestricao.FK_GrupoProdutoPerigoso_ProdutoPerigoso_Exclusao, grupo.Nome), ex.Message);

            // The products go first so that the group delete below succeeds.
            Produto.Delete(a.Id); Produto.Delete(b.Id);
            Assert.AreEqual(0, ProdutoViewListInfo.GetByGrupoId(grupo.Id).Count);
            GrupoProduto.GrupoProduto.Delete(grupo.Id);
            DocumentoInspecao.DocumentoInspecao.Delete(doc.Id);
        }
    }

    /// <summary>Product-family table read through the CoreLibrary mapping.</summary>
    public class TabelaFamiliasTests : TesteBase
    {
        [Test]
        public void TabelaFamilias_LidaPelaViewComCriterio()
        {
            string a = DocumentoInspecaoTests.Curto("F"), b = DocumentoInspecaoTests.Curto("F");
            // The rows are written directly with Sql, one with two comma-separated groups and one
            // with a single group.
            Sql("INSERT INTO SIVPP_TabelaFamilias (Id, IncluidoDataHora, Familia, GruposProdutosCompativeis) VALUES (@Id1, @Data, @A, 'G1,G2'), (@Id2, @Data, @B, 'G3')",
                "@Id1", Guid.NewGuid(), "@Id2", Guid.NewGuid(), "@Data", DateTime.Now, "@A", a, "@B", b);
            System.Collections.Generic.List<TabelaFamilias.TabelaFamiliaInfo> lista;
            // TrySelect takes a where clause whose ? placeholders are filled in order by the
            // following arguments.
            Assert.IsTrue(TabelaFamilias.TabelaFamiliaInfo.TrySelect(out lista, "Familia = ? OR Familia = ?", a, b).Sucesso);
            CollectionAssert.AreEquivalent(new[] { "G1,G2", "G3" }, lista.Select(x => x.GruposProdutosCompativeis));
            // An unknown column is reported as Sucesso false rather than as an exception reaching
            // the test.
            Assert.IsFalse(TabelaFamilias.TabelaFamiliaInfo.TrySelect(out lista, "ColunaQueNaoExiste = ?", a).Sucesso);
        }
    }
}
