/*
 * Runs each simple catalogue entity against the database. Each test saves two records and checks
 * the search, count, list-value and lookup methods against them. It then forces a duplicate save
 * and compares the DatabaseValidationException message, or the TrySave result text, with the
 * matching MensagemRestricao format, and finally deletes what it created. Two save styles appear:
 * Save, which throws, and TryNew/TrySave/TryDelete, which return a result with Sucesso and
 * Descricao. The TiposServico test also checks that RegistroVersao follows each save and that
 * saving a stale copy fails, while Unico and Empresa come from TesteBase.
 */
using System;
using System.Linq;
using NUnit.Framework;
using SIVPP.Library.Equipamento.TipoEquipamento;
using SIVPP.Library.EspeciesTiposVeiculo;
using SIVPP.Library.EvidenciasNaoConformidades;
using SIVPP.Library.Fabricante;
using SIVPP.Library.FinalidadesDescontaminacao;
using SIVPP.Library.MarcaModelo;
using SIVPP.Library.NaoConformidade;
using SIVPP.Library.TipoIndicacao;
using SIVPP.Library.TiposDescontaminacao;
using SIVPP.Library.TipoServico;
using SIVPP.Library.Versoes;
using Csla;
using SIVPP_Mensagens.ResourcesFile;

namespace SIVPP.Library.Tests
{
    using Fabricante = SIVPP.Library.Fabricante.Fabricante;
    using MarcaModelo = SIVPP.Library.MarcaModelo.MarcaModelo;
    using NaoConformidade = SIVPP.Library.NaoConformidade.NaoConformidade;
    using TipoIndicacao = SIVPP.Library.TipoIndicacao.TipoIndicacao;
    using TipoServico = SIVPP.Library.TipoServico.TipoServico;

    /// <summary>The simple catalogues.</summary>
    public class CatalogoCadastrosTests : TesteBase
    {
        [Test]
        public void TiposEquipamento_CadastroPesquisaListaENomeRepetido()
        {
            // Both names start with the Unico text and the search filters by that text, so the
            // count of 2 holds only if no other row contains it; the a/b suffixes keep the two
            // names apart for the unique index.
            string nome = Unico("TE");
            // b keeps its default Ativo, and the test later expects GetByNomeAtivo to return only
            // a, so that default has to be inactive.
            TipoEquipamento a = TipoEquipamento.New(), b = TipoEquipamento.New();
            a.Nome = nome + "a"; a.Ativo = true;
            b.Nome = nome + "b";
            a.Save(); b.Save();
            TipoEquipamentoPesquisa p = TipoEquipamentoPesquisa.New();
            p.Nome = nome;
            Assert.AreEqual(2, TipoEquipamentoViewListInfo.GetCount(p));
            // GetByNomeAtivo matches the same text but keeps active rows only, so Single fails if
            // b also comes back or a is missing.
            Assert.AreEqual(a.Id, TipoEquipamentoViewListInfo.GetByNomeAtivo(nome).Single().Id);
            Assert.AreEqual(2, TipoEquipamentoViewListInfo.GetByNome(nome).Count);
            Assert.IsTrue(TipoEquipamentoTipoListValue.Get().Any(x => x.Key == a.Id));
            // c repeats a's name, so the save is expected to fail on the unique index, and the
            // message must equal the restriction format filled with the repeated name.
            TipoEquipamento c = TipoEquipamento.New();
            c.Nome = nome + "a";
            Assert.AreEqual(string.Format(MensagemRestricao.IX_TiposEquipamento_Nome, nome + "a"),
                Assert.Throws<DatabaseValidationException>(() => c.Save()).Message);
            // GetCount counted the inactive b before, so a count of 0 with the same search object
            // shows both rows were removed, not just deactivated.
            TipoEquipamento.Delete(a.Id); TipoEquipamento.Delete(b.Id);
            Assert.AreEqual(0, TipoEquipamentoViewListInfo.GetCount(p));
        }

        [Test]
        public void EspeciesTiposVeiculo_CadastroPesquisaPorAtivoEDescricaoRepetida()
        {
            string nome = Unico("Especie");
            EspecieTipoVeiculo a = EspecieTipoVeiculo.New(), b = EspecieTipoVeiculo.New();
            a.Descricao = nome + " A"; a.Ativo = true;
            b.Descricao = nome + " B";
            a.Save(); b.Save();
            EspecieTipoVeiculoPesquisa p = EspecieTipoVeiculoPesquisa.New();
            p.Descricao = nome;
            Assert.AreEqual(2, EspecieTipoVeiculoViewListInfo.Get(p).Count);
            // Ativo is a string filter on the search object; "1" keeps active rows only, so GetId
            // has to return a's id.
            p.Ativo = "1";
            Assert.AreEqual(a.Id, EspecieTipoVeiculoViewListInfo.GetId(p));
            Assert.AreEqual(nome + " B", EspecieTipoVeiculoViewListInfo.GetById(b.Id)[0].Descricao);
            Assert.IsTrue(EspecieTipoVeiculoTipoListValue.Get().Any(x => x.Key == a.Id));
            // b is reloaded with Get and then given a's description, so it is an update, not an
            // insert, that hits the unique index.
            b = EspecieTipoVeiculo.Get(b.Id);
            b.Descricao = nome + " A";
            Assert.AreEqual(string.Format(MensagemRestricao.IX_SIVPP_EspeciesTiposVeiculo_Descricao, nome + " A"),
                Assert.Throws<DatabaseValidationException>(() => b.Save()).Message);
            EspecieTipoVeiculo.Delete(a.Id); EspecieTipoVeiculo.Delete(b.Id);
        }

        [Test]
        public void EvidenciasNaoConformidades_CadastroPorItemEEvidenciaRepetida()
        {
            // Substring throws if Unico returns fewer than ten characters; both evidences share
            // this item, which GetByItem then counts.
            string item = Unico("I").Substring(0, 10);
            NaoConformidadeEvidencia a = NaoConformidadeEvidencia.New("RTQ 5", item), b = NaoConformidadeEvidencia.New("RTQ 5", item);
            a.Evidencia = "Trinca " + item; b.Evidencia = "Corrosão " + item;
            a.Save(); b.Save();
            Assert.AreEqual(2, NaoConformidadeEvidenciaViewListInfo.GetByItem(item).Count);
            NaoConformidadeEvidenciaPesquisa p = NaoConformidadeEvidenciaPesquisa.New();
            p.Evidencia = "Trinca " + item;
            Assert.AreEqual(a.Id, NaoConformidadeEvidenciaViewListInfo.GetId(p));
            Assert.AreEqual(b.Evidencia, NaoConformidadeEvidenciaListValue.Get().Single(x => x.Key == b.Id).Value);
            NaoConformidadeEvidencia c = NaoConformidadeEvidencia.New("RTQ 5", item);
            c.Evidencia = a.Evidencia;
            // The restriction message takes both the evidence text and the item as arguments.
            Assert.AreEqual(string.Format(MensagemRestricao.IX_SIVPP_NaoConformidadesEvidencias_Evidencia, a.Evidencia, item),
                Assert.Throws<DatabaseValidationException>(() => c.Save()).Message);
            // An empty evidence is checked through IsValid alone, without saving.
            c.Evidencia = "";
            Assert.IsFalse(c.IsValid);
            NaoConformidadeEvidencia.Delete(a.Id); NaoConformidadeEvidencia.Delete(b.Id);
            Assert.AreEqual(0, NaoConformidadeEvidenciaViewListInfo.GetByItem(item).Count);
        }

        [Test]
        public void Fabricantes_CadastroPesquisaListaENomeRepetido()
        {
            string nome = Unico("Fab");
            Fabricante a = Fabricante.New(), b = Fabricante.New();
            a.Nome = nome + " A"; a.Ativo = true;
            b.Nome = nome + " B";
            a.Save(); b.Save();
            FabricantePesquisa p = FabricantePesquisa.New();
            p.Nome = nome;
            Assert.AreEqual(2, FabricanteViewListInfo.GetCount(p));
            // Ativo "0" narrows the same name search to inactive rows, where only b is expected.
            p.Ativo = "0";
            Assert.AreEqual(b.Id, FabricanteViewListInfo.Get(p).Single().Id);
            Assert.IsTrue(FabricanteListValue.Get().Any(x => x.Key == a.Id));
            // FabricanteListValue must hold the active a but not the inactive b.
            Assert.IsFalse(FabricanteListValue.Get().Any(x => x.Key == b.Id), "só os ativos");
            Fabricante c = Fabricante.New();
            c.Nome = nome + " B";
            Assert.AreEqual(string.Format(MensagemRestricao.IX_SIVPP_Fabricantes_Nome, nome + " B"),
                Assert.Throws<DatabaseValidationException>(() => c.Save()).Message);
            Fabricante.Delete(a.Id); Fabricante.Delete(b.Id);
        }

        [Test]
        public void FinalidadesDescontaminacao_CadastroListaEDescricaoRepetida()
        {
            string nome = Unico("Fin");
            FinalidadeDescontaminacao a, b;
            // The result of TryNew is not checked; a and b are used as the out parameters return
            // them.
            FinalidadeDescontaminacao.TryNew(out a); FinalidadeDescontaminacao.TryNew(out b);
            a.Descricao = nome + " A"; b.Descricao = nome + " B";
            // TrySave takes the object by ref, so after a successful save a and b refer to the
            // saved instances whose Id the later lookups use.
            Assert.IsTrue(FinalidadeDescontaminacao.TrySave(ref a).Sucesso);
            Assert.IsTrue(FinalidadeDescontaminacao.TrySave(ref b).Sucesso);
            var lista = FinalidadeDescontaminacaoTipoListValue.Get();
            Assert.AreEqual(nome + " B", lista.Single(x => x.Key == b.Id).Value);
            FinalidadeDescontaminacaoPesquisa p = FinalidadeDescontaminacaoPesquisa.New();
            p.Descricao = nome;
            // GetFilter builds the SQL condition text itself; with only Descricao set it wraps the
            // text in wildcards on both sides, e.g. a Unico value of FinX gives Descricao LIKE
            // '%FinX%'.
            Assert.AreEqual(string.Format("Descricao LIKE '%{0}%'", nome), p.GetFilter());
            FinalidadeDescontaminacao.TryGet(b.Id, out b);
            b.Descricao = nome + " A";
            // On the duplicate, TrySave reports failure through Descricao, which must contain the
            // restriction message, instead of throwing.
            StringAssert.Contains(string.Format(MensagemRestricao.IX_SIVPP_FinalidadeDescontaminacao_Descricao, nome + " A"),
                FinalidadeDescontaminacao.TrySave(ref b).Descricao);
            // a is removed with TryDelete and b with Delete, so both delete paths run.
            Assert.IsTrue(FinalidadeDescontaminacao.TryDelete(a.Id).Sucesso);
            FinalidadeDescontaminacao.Delete(b.Id);
        }

        [Test]
        public void MarcasModelos_IdDoBancoPesquisaPorAtivaEDescricaoRepetida()
        {
            string nome = Unico("MM");
            MarcaModelo a = MarcaModelo.New(), b = MarcaModelo.New();
            a.Descricao = nome + "/GOL"; a.Ativo = true;
            b.Descricao = nome + "/UNO";
            // Save returns the saved object, and that one is kept so Id holds the value from the
            // database; the assertion expects ids to grow in save order.
            a = a.Save(); b = b.Save();
            Assert.That(a.Id > 0 && b.Id > a.Id, "ids do banco");
            Assert.AreEqual(nome + "/UNO", MarcaModelo.Get(b.Id).Descricao);
            Assert.AreEqual(2, ((MarcaModeloViewListInfo)MarcaModeloViewListInfo.GetByDescricao(nome)).Count);
            Assert.AreEqual(a.Id, ((MarcaModeloViewListInfo)MarcaModeloViewListInfo.GetByDescricaoAtiva(nome)).Single().Id);
            MarcaModeloPesquisa p = MarcaModeloPesquisa.New();
            // The search text /UNO can match rows from outside this test, so the result is
            // narrowed to descriptions starting with the Unico text before Single.
            p.Descricao = "/UNO";
            Assert.AreEqual(b.Id, MarcaModeloViewListInfo.Get(p).Single(x => x.Descricao.StartsWith(nome)).Id);
            Assert.IsTrue(MarcaModeloTipoListValue.Get().Any(x => x.Key == a.Id));
            // b is already saved, so renaming it to a's description makes its update collide with
            // the unique index.
            b.Descricao = nome + "/GOL";
            Assert.AreEqual(string.Format(MensagemRestricao.IX_TabelaMarcasModelosVersoes, nome + "/GOL"),
                Assert.Throws<DatabaseValidationException>(() => b.Save()).Message);
            MarcaModelo.Delete(a.Id); MarcaModelo.Delete(b.Id);
            // The search text is set back to the Unico text to confirm both rows are gone.
            p.Descricao = nome;
            Assert.AreEqual(0, MarcaModeloViewListInfo.GetCount(p));
        }

        [Test]
        public void NaoConformidades_CadastroPesquisasPorNormaItemEDescricao()
        {
            string norma = Unico("N").Substring(0, 10);
            NaoConformidade a = NaoConformidade.New(), b = NaoConformidade.New();
            // a has the lower item but the higher Ordenacao, so the two orders disagree.
            a.Norma = norma; a.Item = "1.1"; a.Ordenacao = 2; a.Descricao = "Tanque amassado"; a.Ativo = true;
            b.Norma = norma; b.Item = "1.2"; b.Ordenacao = 1; b.Descricao = "Válvula solta"; b.Ativo = true;
            a.Save(); b.Save();
            // The expected order is b then a, which follows Ordenacao (1 before 2) rather than the
            // item text, where 1.1 would come first; "1." matches both items.
            CollectionAssert.AreEqual(new[] { b.Id, a.Id }, NaoConformidadeViewListInfo.GetByNormaDescricao(norma, "1.").Select(x => x.Id));
            Assert.AreEqual(2, NaoConformidadeViewListInfo.GetByNorma(norma).Count);
            NaoConformidadePesquisa p = NaoConformidadePesquisa.New();
            p.Norma = norma; p.Descricao = "amassado";
            Assert.AreEqual(a.Id, NaoConformidadeViewListInfo.GetId(p));
            NaoConformidade c = NaoConformidade.New();
            // c shares norma and item 1.1 with a, and the restriction message is formatted with
            // the item only.
            c.Norma = norma; c.Item = "1.1"; c.Descricao = "Outra";
            Assert.AreEqual(string.Format(MensagemRestricao.IX_SIVPP_NaoConformidades_Item, "1.1"),
                Assert.Throws<DatabaseValidationException>(() => c.Save()).Message);
            NaoConformidade.Delete(a.Id); NaoConformidade.Delete(b.Id);
            Assert.AreEqual(0, NaoConformidadeViewListInfo.GetByNorma(norma).Count);
        }

        [Test]
        public void TiposIndicacao_CadastroPesquisaListaENomeRepetido()
        {
            string nome = Unico("Ind");
            // Records are created for the Empresa of the test base, and the list value below is
            // read for the same Empresa.
            TipoIndicacao a = TipoIndicacao.New(Empresa), b = TipoIndicacao.New(Empresa);
            a.Nome = nome + " A"; b.Nome = nome + " B"; b.Situacao = false;
            a.Save(); b.Save();
            TipoIndicacaoPesquisa p = TipoIndicacaoPesquisa.New();
            p.Nome = nome;
            Assert.AreEqual(2, TipoIndicacaoViewListInfo.GetCount(p));
            Assert.IsFalse(TipoIndicacaoViewListInfo.GetById(b.Id)[0].Situacao);
            var lista = TipoIndicacaoTipoListValue.Get(Empresa);
            // The list for the Empresa must include a and leave out b, whose Situacao is false.
            Assert.IsTrue(lista.Any(x => x.Key == a.Id) && !lista.Any(x => x.Key == b.Id));
            TipoIndicacao c = TipoIndicacao.New(Empresa);
            c.Nome = nome + " A";
            Assert.AreEqual(string.Format(MensagemRestricao.IX_SIVPP_TiposIndicacao_Nome, nome + " A"),
                Assert.Throws<DatabaseValidationException>(() => c.Save()).Message);
            TipoIndicacao.Delete(a.Id); TipoIndicacao.Delete(b.Id);
        }

        [Test]
        public void TiposDescontaminacao_CadastroPesquisaListaEDescricaoRepetida()
        {
            string nome = Unico("TD");
            TipoDescontaminacao a, b;
            TipoDescontaminacao.TryNew(out a); TipoDescontaminacao.TryNew(out b);
            a.Descricao = nome + " A"; b.Descricao = nome + " B"; b.Ativo = false;
            Assert.IsTrue(TipoDescontaminacao.TrySave(ref a).Sucesso);
            Assert.IsTrue(TipoDescontaminacao.TrySave(ref b).Sucesso);
            TipoDescontaminacaoPesquisa p = TipoDescontaminacaoPesquisa.New();
            p.Descricao = nome;
            // GetCount and Get take the condition string from GetFilter here, not the search
            // object.
            Assert.AreEqual(2, TipoDescontaminacaoViewListInfo.GetCount(p.GetFilter()));
            p.Ativo = "1";
            Assert.AreEqual(a.Id, TipoDescontaminacaoViewListInfo.Get(p.GetFilter()).Single().Id);
            Assert.IsTrue(TipoDescontaminacaoTipoListValue.Get().Any(x => x.Key == a.Id));
            TipoDescontaminacao c;
            TipoDescontaminacao.TryNew(out c);
            // c copies the description of the inactive b, so the unique check is expected to fail
            // even though the clash is with an inactive row.
            c.Descricao = nome + " B";
            StringAssert.Contains(string.Format(MensagemRestricao.IX_SIVPP_TipoDescontaminacao_Descricao, nome + " B"),
                TipoDescontaminacao.TrySave(ref c).Descricao);
            Assert.IsTrue(TipoDescontaminacao.TryDelete(a.Id).Sucesso);
            TipoDescontaminacao.Delete(b.Id);
        }

        [Test]
        public void TiposServico_IdEVersaoDoBancoEConflitoDeVersao()
        {
            string nome = Unico("TS");
            TipoServico a = TipoServico.New(), b = TipoServico.New();
            a.Descricao = nome + " A"; b.Descricao = nome + " B"; b.Situacao = false;
            a.Save(); b.Save();
            Assert.That(a.Id > 0 && b.Id > a.Id, "ids do banco");
            TipoServicoPesquisa p = TipoServicoPesquisa.New();
            p.Descricao = nome;
            Assert.AreEqual(2, TipoServicoViewListInfo.GetCount(p.GetFilter()));
            // With the two rows ordered by Descricao (A, then B), the call with 2 and 2 is
            // expected to return only b, the second row.
            Assert.AreEqual(b.Id, TipoServicoViewListInfo.Get(p.GetFilter(), "Descricao", 2, 2).Single().Id);
            Assert.IsTrue(TipoServicoTipoListValue.Get().Any(x => x.Key == a.Id));

            // copia is a second load of a and must hold the same RegistroVersao bytes.
            TipoServico copia = TipoServico.Get(a.Id);
            CollectionAssert.AreEqual(a.RegistroVersao, copia.RegistroVersao);
            // After saving a, its RegistroVersao in memory must match the one read back, so Save
            // has to bring the new version back into the object.
            a.Descricao = nome + " A1";
            a.Save();
            CollectionAssert.AreEqual(a.RegistroVersao, TipoServico.Get(a.Id).RegistroVersao);
            // copia still carries the old version, so its save is expected to fail; only the
            // exception type is checked, not the message.
            copia.Descricao = nome + " A2";
            Assert.Throws<DatabaseValidationException>(() => copia.Save(), "versão antiga");

            // b now clashes with a's new description A1, so the unique check sees the updated
            // value.
            b.Descricao = nome + " A1";
            Assert.AreEqual(string.Format(MensagemRestricao.IX_TipoServico_Descricao, nome + " A1"),
                Assert.Throws<DatabaseValidationException>(() => b.Save()).Message);
            TipoServico.Delete(a.Id); TipoServico.Delete(b.Id);
        }

        [Test]
        public void Versoes_RegistroEVerificacaoDaDataDeAtualizacao()
        {
            Versao a, b;
            Versao.TryNew(out a); Versao.TryNew(out b);
            // Both versions get the same machine name, download link and Empresa; only
            // VersaoAplicacao and the update time differ.
            foreach (Versao v in new[] { a, b })
            {
                v.AtualizadoNomeMaquina = "PC-TESTE"; v.LinkDownloadAplicacao = "http://sivpp.local/setup";
                v.SIVPP_PrincipalEmpresaId = Empresa;
            }
            a.VersaoAplicacao = "7.1.0"; a.AtualizadoDataHora = new DateTime(2024, 1, 10, 8, 0, 0);
            b.VersaoAplicacao = "8.2.0"; b.AtualizadoDataHora = new DateTime(2024, 3, 20, 9, 30, 0);
            Assert.IsTrue(Versao.TrySave(ref a).Sucesso);
            Assert.IsTrue(Versao.TrySave(ref b).Sucesso);
            Assert.AreEqual("7.1.0", Versao.Get(a.Id).VersaoAplicacao);
            Assert.AreEqual(b.Id, VersaoViewListInfo.GetById(b.Id)[0].Id);

            DateTime data;
            // A version below the saved 8.2.0 returns true and gives b's update time through data.
            Assert.IsTrue(VersaoViewListInfo.VerificarDataAtualizacao("8.0.0", out data));
            Assert.AreEqual(new DateTime(2024, 3, 20, 9, 30, 0), data);
            // A version above every saved one returns false, yet data is still assigned, and the
            // test expects a fixed value there.
            Assert.IsFalse(VersaoViewListInfo.VerificarDataAtualizacao("9.0.0", out data), "versão maior que a do banco");
            Assert.AreEqual(new DateTime(2018, 2, 5), data);

            // An empty VersaoAplicacao makes TrySave return Sucesso false; the row saved earlier
            // stays, so TryDelete still finds b's id.
            b.VersaoAplicacao = "";
            Assert.IsFalse(Versao.TrySave(ref b).Sucesso);
            Assert.IsTrue(Versao.TryDelete(b.Id).Sucesso);
            Versao.Delete(a.Id);
            // The raw filter lists both ids, e.g. Id IN (10, 11), and must count 0 after the
            // deletes.
            Assert.AreEqual(0, VersaoViewListInfo.GetCount(string.Format("Id IN ({0}, {1})", a.Id, b.Id)));
        }
    }
}
