/*
 * Exercises the photo side of the library: legacy photographic-process rows and manual photos of a
 * CIV/CIPP, inspection photos queried by many filters and converted to JPEG, the photo-position
 * catalogue per service type, the queues and counters of photos and documents still to send,
 * per-company notification counts, and bulk MERGE through ProcessamentoLotes. Photo rows are
 * inserted with raw SQL by NovaFoto, the way the photo application records them, so each query can
 * be given exact flags and dates. Counters cover the whole shared database, so they are read
 * before and after and only the difference is asserted. The JPEG test swaps the folder on the
 * ParametrosFoto singleton and restores it in a finally block, so later tests see the original
 * folder again. Inspections, orders and companies come from helpers of other test classes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using NUnit.Framework;
using SIVPP.Library.Core;
using SIVPP.Library.DocumentosPendenteEnvio;
using SIVPP.Library.Fotos;
using SIVPP.Library.Fotos.NaoEmitidas;
using SIVPP.Library.FotosLocalizacao;
using SIVPP.Library.Historicos;
using SIVPP.Library.Listas;
using SIVPP.Library.NotificacaoLaudosFotosPendentes;
using SIVPP.Library.ParametrosFotos;
using SIVPP.Library.ProcessoFotografico;

namespace SIVPP.Library.Tests
{
    /// <summary>Legacy photographic process and manual photos of a CIV/CIPP.</summary>
    public class ProcessoFotograficoTests : TesteBase
    {
        [Test]
        public void ProcessoFotografico_CadastroListaPorOsEVersao()
        {
            // A random order number of at least 100000 keeps these two rows apart from other data
            // filtered by OrdemServicoId.
            int os = new Random().Next(100000, int.MaxValue);
            ProcessoFotografico.ProcessoFotografico a = ProcessoFotografico.ProcessoFotografico.New(), b = ProcessoFotografico.ProcessoFotografico.New();
            foreach (var p in new[] { a, b })
            {
                p.OrdemServicoId = os; p.NumeroCIV = "CIV-1"; p.VeiculoId = 7; p.SubPasta = "2024\\01";
                p.Largura = 640; p.Altura = 480;
            }
            a.DescricaoFoto = "Frente"; a.PosicaoImagem = "F";
            b.DescricaoFoto = "Traseira"; b.PosicaoImagem = "T"; b.ImagemFormato = "jpg";
            a = a.Save(); b = b.Save();
            // Ids grow with insertion, so the later save gets the larger Id.
            Assert.Greater(b.Id, a.Id);

            var lista = ProcessoFotograficoViewListInfo.GetByOrdemServicoId(os);
            // The order of the list is not relied on, hence the sort before comparing.
            Assert.AreEqual(new[] { "Frente", "Traseira" }, lista.Select(p => p.DescricaoFoto).OrderBy(d => d).ToArray());
            // GetCount and GetId take raw filter text, here built by concatenating the order
            // number.
            Assert.AreEqual(2, ProcessoFotograficoViewListInfo.GetCount("OrdemServicoId = " + os));
            Assert.AreEqual(b.Id, ProcessoFotograficoViewListInfo.GetId("OrdemServicoId = " + os + " AND PosicaoImagem = 'T'"));

            // The copy is read before a's second save, so it holds the older row version and its
            // own save must throw.
            ProcessoFotografico.ProcessoFotografico copia = ProcessoFotografico.ProcessoFotografico.Get(a.Id);
            a.Largura = 800;
            a = a.Save();
            Assert.AreEqual(800, ProcessoFotografico.ProcessoFotografico.Get(a.Id).Largura);
            copia.Altura = 1;
            Assert.That(() => copia.Save(), Throws.Exception, "versão do registro já alterada");

            ProcessoFotografico.ProcessoFotografico.Delete(a.Id);
            ProcessoFotografico.ProcessoFotografico.Delete(b.Id);
            Assert.AreEqual(0, ProcessoFotograficoViewListInfo.GetByOrdemServicoId(os).Count);

            // b is changed only in memory after deletion: an empty position and a "jpeg2k" format
            // each break a rule, while "jpg" was accepted when saving.
            b.PosicaoImagem = "";
            b.ImagemFormato = "jpeg2k";
            Assert.IsFalse(b.IsValid);
            StringAssert.Contains("PosicaoImagem", b.BrokenRulesCollection.ToString());
            StringAssert.Contains("ImagemFormato", b.BrokenRulesCollection.ToString());
        }

        [Test]
        public void ProcessoFotografico_FotosManuaisDoCivEDoCipp()
        {
            // RelatorioOsCompleta supplies the order together with its CIV and CIPP.
            var dados = new RelatorioOsCompleta(); // the order, its CIV and CIPP the photos refer to
            Guid civ = dados.Civ, cipp = dados.Cipp, os = dados.Os;
            FotoManualList lista = FotoManualList.New();
            string[] nomes = { "Placa", "Lateral", "Tanque" };
            foreach (string nome in nomes)
            {
                FotoManualChild f = lista.AddNew();
                f.Principal_EmpresasId = Empresa; f.SIVPP_OrdensServicoId = os;
                // The last image byte is the name's length, so the Tanque photo stores {1, 2, 6}.
                f.Nome = nome; f.Descricao = "Foto " + nome; f.Imagem = new byte[] { 1, 2, (byte)nome.Length };
                // Tanque is linked to the CIPP and the other two to the CIV; only Lateral is
                // hidden (Exibir false).
                if (nome == "Tanque") f.SIVPP_CIPPId = cipp; else f.SIVPP_CIVId = civ;
                f.Exibir = nome != "Lateral";
            }
            // One Save on the list inserts all three children.
            lista.Save();

            // A true second argument reads by CIV and a false one by CIPP; a true third argument
            // keeps only the photos with Exibir set.
            FotoManualList doCiv = FotoManualList.Get(civ, true);
            Assert.AreEqual(new[] { "Lateral", "Placa" }, doCiv.Select(f => f.Nome).OrderBy(n => n).ToArray());
            Assert.AreEqual(new[] { "Placa" }, FotoManualList.Get(civ, true, true).Select(f => f.Nome).ToArray(), "só as exibidas");
            FotoManualChild tanque = FotoManualList.Get(cipp, false).Single();
            Assert.AreEqual(new byte[] { 1, 2, 6 }, tanque.Imagem);
            // The CIV link was never set on Tanque, so it reads back as Guid.Empty.
            Assert.AreEqual(Guid.Empty, tanque.SIVPP_CIVId);

            FotoManualChild placa = doCiv.Single(f => f.Nome == "Placa");
            placa.Descricao = "Placa nova";
            FotoManualChild lateral = doCiv.Single(f => f.Nome == "Lateral");
            // Removing a child from the list and saving deletes it, and the same Save also updates
            // Placa's description.
            doCiv.Remove(lateral);
            doCiv.Save();
            FotoManualChild lida = FotoManualList.Get(civ, true).Single();
            Assert.AreEqual("Placa nova", lida.Descricao);
            // The change history keeps "Foto Placa" as the previous description, and the removed
            // child's single entry carries code "E".
            Assert.AreEqual("Foto Placa", HistoricoViewListInfo.GetByIdentificador(lida.Id)
                .Single(h => h.PropriedadeNome == "Descricao").ValorAnterior);
            Assert.AreEqual("E", HistoricoViewListInfo.GetByIdentificador(lateral.Id).Single().OperacaoCodigo);

            // Blanking the name touches only the object in memory: the CIV's list in the database
            // is still not empty, while the object fails the Nome rule.
            lida.Nome = "";
            Assert.IsFalse(FotoManualList.Get(civ, true).IsEmpty);
            Assert.IsFalse(lida.IsValid);
            StringAssert.Contains("Nome", lida.BrokenRulesCollection.ToString());
        }
    }

    /// <summary>Inspection photos, the photo-position catalog and the photos still to send.</summary>
    public class FotosTests : TesteBase
    {
        // A photo of the inspection as the photo application records it.
        public static Guid NovaFoto(Guid inspecao, string local, int numero, bool corrigida, bool enviada, string arquivo,
            DateTime incluida, string falha = null)
        {
            // The file name is written to both ImagemNome and NomeArquivo. The hash is "h" plus
            // the id without dashes, so it is unique per photo. SubPasta is always "ins\".
            Guid id = Guid.NewGuid();
            // The arguments after the SQL are name/value pairs. With no failure text, both
            // MensagemEmissaoFotoWS and FalhaEnvioDataHora get DBNull; otherwise they get the text
            // and the current time.
            Sql("INSERT INTO SIVPP_Fotos (Id, SIVPP_InspecaoId, SIVPP_IncluidoUsuarioId, LocalizacaoCodigo, ImagemNome, Hash, " +
                "IncluidoDataHora, Corrigida, Enviada, SubPasta, NomeArquivo, NumeroFoto, MensagemEmissaoFotoWS, FalhaEnvioDataHora) " +
                "VALUES (@Id, @Inspecao, @Usuario, @Local, @Arquivo, @Hash, @Incluida, @Corrigida, @Enviada, @SubPasta, @Arquivo, @Numero, @Falha, @FalhaData)",
                "@Id", id, "@SubPasta", "ins\\", "@Inspecao", inspecao, "@Usuario", UsuarioId, "@Local", local, "@Arquivo", arquivo, "@Hash", "h" + id.ToString("N"),
                "@Incluida", incluida, "@Corrigida", corrigida, "@Enviada", enviada, "@Numero", numero,
                "@Falha", (object)falha ?? DBNull.Value, "@FalhaData", falha == null ? (object)DBNull.Value : DateTime.Now);
            return id;
        }

        [Test]
        public void Fotos_ConsultasDaInspecaoEImagemEmJpeg()
        {
            Guid inspecao = InspecoesTests.NovaInspecao().Id;
            DateTime agora = DateTime.Now;
            // Three photos of one inspection: the current front photo, an older corrected front
            // photo, and an extra photo that was already sent.
            Guid frente = NovaFoto(inspecao, "FRE", 1, false, false, "fre.png", agora);
            Guid antiga = NovaFoto(inspecao, "FRE", 1, true, false, "fre0.png", agora.AddMinutes(-1));
            Guid extra = NovaFoto(inspecao, "FEX", 2, false, true, "fex.png", agora);
            string pasta = Path.Combine(Path.GetTempPath(), Unico("fotos").Replace(' ', '_'));
            // Only fre.png is written, as a 3x2 PNG under the "ins" subfolder, so the extra
            // photo's file is missing on purpose.
            Directory.CreateDirectory(Path.Combine(pasta, "ins"));
            using (var bmp = new Bitmap(3, 2))
            using (var png = new MemoryStream())
            {
                bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                File.WriteAllBytes(Path.Combine(pasta, "ins", "fre.png"), png.ToArray());
            }
            ParametrosFoto parametros = ParametrosFoto.Instance;
            string pastaFotos = parametros.PastaFotos;
            // PastaFotos lives on the shared singleton, so it is restored in finally even if an
            // assertion fails.
            parametros.PastaFotos = pasta;
            try
            {
                FotoViewListInfo fotos;
                Ok(FotoViewListInfo.TryGetByInspecaoId(inspecao, out fotos));
                // Corrected photos are left out. Ordering by "f == frente" sorts false before
                // true, giving a fixed order of extra then frente.
                Assert.AreEqual(new[] { extra, frente }, fotos.Select(f => f.Id).OrderBy(f => f == frente).ToArray(), "sem a corrigida");
                FotoViewChildInfo foto = fotos.Single(f => f.Id == frente);
                Assert.AreEqual("Administrador", foto.IncluidoUsuarioNome);
                Assert.IsNotEmpty(foto.NumeroOs);
                Assert.IsTrue(fotos.FindByLocalizacaoCodigo("FEX"));
                // ObterImagem returns image bytes that Bitmap can read, and the 3x2 size survives
                // the conversion from PNG.
                using (var jpeg = new Bitmap(new MemoryStream(foto.ObterImagem())))
                    Assert.AreEqual(new[] { 3, 2 }, new[] { jpeg.Width, jpeg.Height });
                CollectionAssert.AreEqual(foto.ObterImagem(), foto.Imagem);
                // With no file on disk, ObterImagem returns null instead of throwing.
                Assert.IsNull(fotos.Single(f => f.Id == extra).ObterImagem(), "arquivo ausente");

                Ok(FotoViewListInfo.TryGetByLocalizacaoId(inspecao, "FRE", out fotos));
                Assert.AreEqual(frente, fotos.Single().Id);
                Ok(FotoViewListInfo.TryGetFotosExtra(inspecao, out fotos));
                Assert.AreEqual(extra, fotos.Single().Id);
                // Photos to send include the corrected one but not the extra photo that was
                // already sent; the next query, limited to unsent photos of the inspection, leaves
                // out the corrected one as well.
                Ok(FotoViewListInfo.TryGetFotosParaEnvio(inspecao, out fotos));
                Assert.AreEqual(new[] { antiga, frente }, fotos.Select(f => f.Id).OrderBy(f => f == frente).ToArray());
                Ok(FotoViewListInfo.TryGetFotosNaoEnviadasDaInspecao(inspecao, out fotos));
                Assert.AreEqual(frente, fotos.Single().Id);
                Ok(FotoViewListInfo.TryGetByNomeArquivo("fex.png", out fotos));
                Assert.AreEqual(extra, fotos[0].Id);
                Assert.AreEqual(antiga, FotoViewListInfo.GetByHash("h" + antiga.ToString("N")).Single().Id);
                FotoPesquisa p = FotoPesquisa.New();
                p.SIVPP_InspecaoId = inspecao;
                // The search flags are strings: Enviada "0" counts the two unsent photos, and
                // adding Corrigida "1" narrows them to the older one.
                p.Enviada = "0";
                Assert.AreEqual(2, FotoViewListInfo.GetCount(p.GetFilter()));
                p.Corrigida = "1";
                Assert.AreEqual(antiga, FotoViewListInfo.GetId(p.GetFilter()));
            }
            finally
            {
                parametros.PastaFotos = pastaFotos;
                Directory.Delete(pasta, true);
            }
        }

        [Test]
        public void Fotos_CatalogoDeLocalizacoes()
        {
            FotoLocalizacaoListValue civ = FotoLocalizacaoListValue.Get(TipoServicoGarrariaEnum.CIV);
            // GetCodigo maps a description to its code and GetDescricao a code to its description;
            // TAN is not a CIV position, so its description comes back empty.
            Assert.AreEqual("PLA", civ.GetCodigo("Placa"));
            Assert.AreEqual("Foto extra", civ.GetDescricao("FEX"));
            Assert.AreEqual(string.Empty, civ.GetDescricao("TAN"));
            FotoLocalizacaoListValue cipp;
            // "(todas)" again adds an empty-key entry at index 0.
            Ok(FotoLocalizacaoListValue.TryGet("(todas)", TipoServicoGarrariaEnum.CIPP, out cipp));
            Assert.AreEqual(string.Empty, cipp[0].Key);
            Assert.IsTrue(cipp.Any(x => x.Key == "TAN"));
            Assert.AreEqual(new[] { "DES", "FEX", "FRE", "TRA" }, FotoLocalizacaoListValue.Get(TipoServicoGarrariaEnum.Descontaminacao).Select(x => x.Key).OrderBy(k => k).ToArray());
            Assert.AreEqual(8, FotoLocalizacaoListValue.Get(TipoServicoGarrariaEnum.OUTROS).Count);

            FotosLocalizacoesViewListInfo lista;
            Ok(FotosLocalizacoesViewListInfo.TryGetCIV(out lista));
            Assert.AreEqual(new[] { "FRE", "LDI", "LES", "PLA", "TRA" }, lista.Select(l => l.Codigo).OrderBy(c => c).ToArray());
            // Each list entry narrows the positions returned for the service type; these asserts
            // show the effect of the list contents without explaining them.
            Ok(FotosLocalizacoesViewListInfo.TryGetPorTipoServico(TipoServicoGarrariaEnum.CIPP, new List<string> { "6", "7c" }, out lista));
            Assert.AreEqual(new[] { "FRE", "LDI", "LES", "TAN", "TRA" }, lista.Select(l => l.Codigo).OrderBy(c => c).ToArray());
            Assert.AreEqual(1080, lista.FindBy("TRA").AlturaMaxima);
            // The "ComExtra" variant with only "7c" returns just FEX and TAN, and FEX is flagged
            // as a repeatable photo.
            Ok(FotosLocalizacoesViewListInfo.TryGetPorTipoServicoComExtra(TipoServicoGarrariaEnum.CIPP, new List<string> { "7c" }, out lista));
            Assert.AreEqual(new[] { "FEX", "TAN" }, lista.Select(l => l.Codigo).OrderBy(c => c).ToArray());
            Assert.IsTrue(lista.FindBy("FEX").RepeteFoto);
            Ok(FotosLocalizacoesViewListInfo.TryGetCIPP(out lista));
            Assert.AreEqual(6, lista.Count);
            Assert.AreEqual("TAN", FotosLocalizacoesViewListInfo.GetByCodigo("TAN").Single().Codigo);
            Assert.AreEqual("PLA", FotosLocalizacoesViewListInfo.GetCodigo("Descricao = 'Placa'"));
            // FindBy throws ArgumentException for a code that is not in the list, rather than
            // returning null.
            Assert.Throws<ArgumentException>(() => lista.FindBy("XYZ"));

            Guid servico = Guid.NewGuid();
            // The service gets PLA as optional and TAN as required. Reading it as a CIV returns
            // only PLA, with the service's own flag.
            Ok(ServicoFotoLocalizacao.AtualizarServicoFotoLocalizacaoMerge(new List<FotoLocalizacaoDTO> {
                new FotoLocalizacaoDTO { SIVPP_ServicoId = servico, FotoCodigo = "PLA", FotoObrigatoria = false },
                new FotoLocalizacaoDTO { SIVPP_ServicoId = servico, FotoCodigo = "TAN", FotoObrigatoria = true } }));
            Ok(FotosLocalizacoesViewListInfo.TryGetByServicoId(servico, TipoServicoGarrariaEnum.CIV, out lista));
            Assert.AreEqual("PLA", lista.Single().Codigo);
            Assert.IsFalse(lista.Single().FotoObrigatoria, "the service's flag, not the catalogue's");
            // Read as Descontaminacao, the same service returns both of its positions.
            Ok(FotosLocalizacoesViewListInfo.TryGetByServicoId(servico, TipoServicoGarrariaEnum.Descontaminacao, out lista));
            Assert.AreEqual(2, lista.Count);
        }

        [Test]
        public void Fotos_PendentesDeEnvioEContadores()
        {
            FotosNaoEmitidasContadorListInfo antes;
            Ok(FotosNaoEmitidasContadorListInfo.TryGet(out antes));
            var inspecao = InspecoesTests.NovaInspecao();
            // A laudo number is set so that the pending-photo row has one to show.
            Sql("UPDATE SIVPP_Inspecoes SET LaudoNumero = '123', LaudoDigitoVerificador = '4' WHERE Id = @Id", "@Id", inspecao.Id);
            // Only this photo is pending: the corrected one and the one already sent are not
            // listed.
            Guid pendente = NovaFoto(inspecao.Id, "FRE", 1, false, false, "a.jpg", DateTime.Now);
            NovaFoto(inspecao.Id, "FRE", 1, true, false, "b.jpg", DateTime.Now);
            NovaFoto(inspecao.Id, "TRA", 2, false, true, "c.jpg", DateTime.Now);

            FotosNaoEmitidasListInfo fotos;
            Ok(FotosNaoEmitidasListInfo.TryGet(out fotos));
            FotosNaoEmitidasChildInfo foto = fotos.Single(f => f.SIVPP_InspecaoId == inspecao.Id);
            Assert.AreEqual(pendente, foto.Id);
            Assert.AreEqual("11.222.333/0001-81", foto.EmpresaCnpj);
            Assert.AreEqual("MATRIZ", foto.EmpresaNomeIdentificacaoRapida);
            Assert.AreEqual("123", foto.LaudoNumero);
            Assert.AreEqual("Administrador", foto.IncluidoUsuarioNome);
            // The full path joins PastaFotos, "\", SubPasta "ins\", "\" and the name, which gives
            // "...\ins\\a.jpg".
            Assert.AreEqual(ParametrosFoto.Instance.PastaFotos + "\\ins\\\\a.jpg", foto.CaminhoArquivoCompleto);

            FotosNaoEmitidasContadorListInfo depois;
            Ok(FotosNaoEmitidasContadorListInfo.TryGet(out depois));
            // The counters cover the whole database, so only the increase of 1, in total and for
            // the test company's CNPJ, is asserted.
            Assert.AreEqual(antes.QuantidadeTotal + 1, depois.QuantidadeTotal);
            Assert.AreEqual(1, depois.Single(c => c.EmpresaCnpj == "11.222.333/0001-81").Quantidade
                - antes.Where(c => c.EmpresaCnpj == "11.222.333/0001-81").Sum(c => c.Quantidade));
        }

        [Test]
        public void NotificacaoLaudosFotosPendentes_ContagensDaEmpresa()
        {
            NotificacaoLaudoFotoPendente antes, depois;
            // Counts are read before and after so that rows left by other tests cancel out.
            Ok(NotificacaoLaudoFotoPendente.TryGet(Empresa, out antes));
            Guid inspecao = InspecoesTests.NovaInspecao().Id;
            // a.jpg is unsent with no failure. b and c failed today with "Tempo esgotado". d has
            // an old inclusion date. e was sent, so its failure text is not counted.
            NovaFoto(inspecao, "FRE", 1, false, false, "a.jpg", DateTime.Now);
            NovaFoto(inspecao, "TRA", 2, false, false, "b.jpg", DateTime.Now, "Tempo esgotado");
            NovaFoto(inspecao, "LDI", 3, false, false, "c.jpg", DateTime.Now, "Tempo esgotado");
            NovaFoto(inspecao, "LES", 4, false, false, "d.jpg", new DateTime(2010, 1, 1));
            NovaFoto(inspecao, "PLA", 5, false, true, "e.jpg", DateTime.Now, "Enviada depois");
            // Laudos: one approved inspection still to be sent, two whose sending failed today.
            InspecoesTests.Concluir(InspecoesTests.NovaInspecao(), true);
            // Two more approved inspections each get a message from the helper with false;
            // afterwards both count as failed today, described as "Falha de comunicação".
            for (int i = 0; i < 2; i++)
                InspecoesMensagensTests.NovaMensagem(InspecoesTests.Concluir(InspecoesTests.NovaInspecao(), true).Id, false);
            string alerta = Unico("Câmera parada");
            // The alert is unrecognised and valid until tomorrow, so its unique description should
            // appear in AlertaMonitoramento; it is deleted afterwards.
            Sql("INSERT INTO SIVPP_Alertas (Id, EmpresaId, Reconhecido, Descricao, CriadoNomeMaquina, CriadoDataHora, ValidadeDataHora, Origem) " +
                "VALUES (UUID(), @Empresa, FALSE, @Descricao, 'PC', NOW(3), @Validade, 'MV')", "@Empresa", Empresa,
                "@Descricao", alerta, "@Validade", DateTime.Now.AddDays(1));

            Ok(NotificacaoLaudoFotoPendente.TryGet(Empresa, out depois));
            Assert.AreEqual(1, depois.LaudosPendentesEnvio - antes.LaudosPendentesEnvio);
            Assert.AreEqual(2, depois.LaudosPendentesErro - antes.LaudosPendentesErro);
            Assert.AreEqual(2, depois.LaudosPendentesErroDia - antes.LaudosPendentesErroDia);
            Assert.AreEqual("Falha de comunicação", depois.LaudosPendentesErroDiaDescricao);
            Assert.AreEqual(1, depois.FotosPendentesEnvio - antes.FotosPendentesEnvio);
            Assert.AreEqual(2, depois.FotosPendentesErro - antes.FotosPendentesErro);
            Assert.AreEqual(2, depois.FotosPendentesErroDia - antes.FotosPendentesErroDia);
            Assert.AreEqual("Tempo esgotado", depois.FotosPendentesErroDiaDescricao);
            // The assertion message links this counter to the photo included long before, the one
            // with the old inclusion date.
            Assert.AreEqual(1, depois.FotosPendentesEnvioSivppService - antes.FotosPendentesEnvioSivppService, "incluída antes da versão 9.0.0");
            Assert.AreEqual("11.222.333/0001-81 - Empresa Matriz", depois.EmpresaNomeFormatado);
            StringAssert.Contains(alerta, depois.AlertaMonitoramento);
            Sql("DELETE FROM SIVPP_Alertas WHERE Descricao = @Descricao", "@Descricao", alerta);

            // Cancellations waiting are those of the company asked for, not of the user's company.
            Guid outra = OrdemServicoTests.NovaEmpresa(false), vazia = OrdemServicoTests.NovaEmpresa(false), os;
            // The cancelled inspection is still waiting for cancellation at the web service;
            // moving its order to the other company makes it count there and not for the empty
            // company.
            var cancelada = InspecoesTests.Concluir(InspecoesTests.NovaInspecao(out os), true);
            cancelada.DocumentoEmitidoWS = true; cancelada.Situacao = SituacaoInspecaoEnum.Cancelada;
            cancelada.MotivoCancelamento = "Outra empresa"; cancelada.PendenteCancelamentoWS = true;
            Assert.IsTrue(Inspecoes.Inspecao.TrySave(ref cancelada).Sucesso);
            Sql("UPDATE SIVPP_OrdensServico SET Principal_EmpresasId = @Empresa WHERE Id = @Os", "@Empresa", outra, "@Os", os);
            Ok(NotificacaoLaudoFotoPendente.TryGet(outra, out depois));
            Assert.AreEqual(1, depois.LaudosCanceladosPendentesErro);
            Ok(NotificacaoLaudoFotoPendente.TryGet(vazia, out depois));
            Assert.AreEqual(0, depois.LaudosCanceladosPendentesErro);

            NotificacaoLaudoFotoPendente nenhuma;
            // An unknown company fails through Sucesso and leaves the out value null.
            Assert.IsFalse(NotificacaoLaudoFotoPendente.TryGet(Guid.NewGuid(), out nenhuma).Sucesso);
            Assert.IsNull(nenhuma);
        }
    }

    /// <summary>Documents waiting to be sent to the web service.</summary>
    public class DocumentosPendenteEnvioTests : TesteBase
    {
        /// <summary>
        /// Fills the minimum fields without saving, so callers decide when TrySave runs.
        /// </summary>
        private static DocumentoPendenteEnvio Novo(Guid inspecao, string xml)
        {
            DocumentoPendenteEnvio d;
            Ok(DocumentoPendenteEnvio.TryNew(out d));
            d.EmpresaId = Empresa; d.InspecaoId = inspecao; d.XmlSolicitacao = xml;
            return d;
        }

        [Test]
        public void DocumentosPendenteEnvio_FilaPrioridadeEContadores()
        {
            DocumentoPendenteEnvioContadorListInfo contagem;
            Ok(DocumentoPendenteEnvioContadorListInfo.TryGet(out contagem));
            int antes = contagem.QuantidadeTotal;
            Guid i1 = InspecoesTests.NovaInspecao().Id, i2 = InspecoesTests.NovaInspecao().Id;
            // Laudo 77 with check digit 1 reads back as "000000077-01": the number is padded to
            // nine digits and the digit to two.
            Sql("UPDATE SIVPP_Inspecoes SET LaudoNumero = '77', LaudoDigitoVerificador = '1' WHERE Id = @Id", "@Id", i1);
            DocumentoPendenteEnvio a = Novo(i1, "<a/>"), b = Novo(i2, "<b/>");
            Ok(DocumentoPendenteEnvio.TrySave(ref a));
            Ok(DocumentoPendenteEnvio.TrySave(ref b));
            // Each save takes the next send order, so b follows a by exactly one.
            Assert.AreEqual(a.OrdemEnvio + 1, b.OrdemEnvio);

            DocumentoPendenteEnvioViewListInfo doA;
            Ok(DocumentoPendenteEnvioViewListInfo.TryGetByInspecaoId(i1, out doA));
            Assert.AreEqual("000000077-01", doA.Single().LaudoNumeroFormatado);
            Assert.AreEqual("CIPP", doA[0].TipoServico);
            Assert.Greater(doA[0].NumeroSequencialOs, 0);
            Assert.AreEqual(b.Id, DocumentoPendenteEnvioViewListInfo.GetId(string.Format("InspecaoId = '{0}'", i2)));

            // Lowering a's priority moves it behind b, and the queue read afterwards lists b
            // before a.
            Ok(DocumentoPendenteEnvio.TryDiminuirPrioridade(a.Id));
            Assert.Greater(DocumentoPendenteEnvio.Get(a.Id).OrdemEnvio, b.OrdemEnvio);
            DocumentoPendenteEnvioList fila;
            Ok(DocumentoPendenteEnvioList.TryGet(out fila));
            Assert.AreEqual(new[] { b.Id, a.Id }, fila.Where(d => d.Id == a.Id || d.Id == b.Id).Select(d => d.Id).ToArray());
            DocumentoPendenteEnvioChild item = fila.Single(d => d.Id == a.Id);
            Assert.AreEqual("77", item.LaudoNumero);
            Assert.AreEqual("Empresa Matriz Ltda", item.EmpresaNomeRazaoSocial);
            Ok(DocumentoPendenteEnvioContadorListInfo.TryGet(out contagem));
            Assert.AreEqual(antes + 2, contagem.QuantidadeTotal);

            b = DocumentoPendenteEnvio.Get(b.Id);
            // Once a service marks b as being processed, b leaves the queue.
            b.ServicoRealizandoProcessamento = true;
            Ok(DocumentoPendenteEnvio.TrySave(ref b));
            DocumentoPendenteEnvioList.TryGet(out fila);
            Assert.IsFalse(fila.Any(d => d.Id == b.Id), "já em processamento");
            // A second document for i1, whose first document is still queued, is refused with the
            // message tied to that index.
            DocumentoPendenteEnvio outro = Novo(i1, "<c/>");
            var m = DocumentoPendenteEnvio.TrySave(ref outro);
            Assert.IsFalse(m.Sucesso);
            StringAssert.Contains(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_DocumentosPendenteEnvio_InspecaoId_ServicoProcessando, m.Descricao);

            Ok(DocumentoPendenteEnvio.TryDelete(a.Id));
            DocumentoPendenteEnvio.Delete(b.Id);
            Assert.AreEqual(0, DocumentoPendenteEnvioViewListInfo.GetCount(string.Format("InspecaoId IN ('{0}', '{1}')", i1, i2)));
        }
    }

    /// <summary>Bulk MERGE through a staging table in one transaction.</summary>
    public class FotosLocalizacaoTests : TesteBase
    {
        /// <summary>
        /// Builds one staging row for the MERGE calls.
        /// </summary>
        private static FotoLocalizacaoDTO Dto(Guid servico, string codigo, bool obrigatoria)
        {
            return new FotoLocalizacaoDTO { SIVPP_ServicoId = servico, FotoCodigo = codigo, FotoObrigatoria = obrigatoria };
        }

        [Test]
        public void FotosLocalizacao_ConfigurarPorServicoComMerge()
        {
            Guid servico = Guid.NewGuid();
            Ok(ServicoFotoLocalizacao.AtualizarServicoFotoLocalizacaoMerge(new List<FotoLocalizacaoDTO> {
                Dto(servico, "FRE", true), Dto(servico, "PLA", false), Dto(servico, "TAN", true) }));
            List<ServicoFotoLocalizacao> lista;
            // The type filter keeps the positions that belong to it: "CIV" drops TAN and
            // "Descontaminacao" keeps all three. FotoNome comes from the catalogue.
            Ok(ServicoFotoLocalizacao.TryGetByServicoIdTipo(servico, "CIV", out lista));
            Assert.AreEqual(new[] { "FRE", "PLA" }, lista.Select(f => f.FotoCodigo).OrderBy(c => c).ToArray());
            Ok(ServicoFotoLocalizacao.TryGetByServicoIdTipo(servico, "Descontaminacao", out lista));
            Assert.AreEqual(3, lista.Count);
            Assert.AreEqual("Placa", lista.Single(f => f.FotoCodigo == "PLA").FotoNome);

            // The merge inserts LES, updates FRE and leaves PLA and TAN untouched, so rows missing
            // from a batch are never deleted; an empty type returns all four.
            Ok(ServicoFotoLocalizacao.AtualizarServicoFotoLocalizacaoMerge(new List<FotoLocalizacaoDTO> {
                Dto(servico, "FRE", false), Dto(servico, "LES", true) }));
            Ok(ServicoFotoLocalizacao.TryGetByServicoIdTipo(servico, "", out lista));
            Assert.AreEqual(new[] { "FRE:False", "LES:True", "PLA:False", "TAN:True" },
                lista.Select(f => f.FotoCodigo + ":" + f.FotoObrigatoria).OrderBy(c => c).ToArray());

            ServicoFotoLocalizacao placa = lista.Single(f => f.FotoCodigo == "PLA");
            placa.FotoObrigatoria = true;
            // A single-row save goes through the change history, which records "True" as the new
            // flag value.
            placa = placa.Save();
            Ok(ServicoFotoLocalizacao.TryGetByServicoIdTipo(servico, "CIV", out lista));
            Assert.IsTrue(lista.Single(f => f.FotoCodigo == "PLA").FotoObrigatoria);
            Assert.AreEqual("True", HistoricoViewListInfo.GetByIdentificador(placa.Id).Single(h => h.PropriedadeNome == "FotoObrigatoria").ValorAtual);

            // "FEXX" is too long for the column, so the whole batch fails and DES is not inserted
            // either; the count stays at 4.
            var m = ServicoFotoLocalizacao.AtualizarServicoFotoLocalizacaoMerge(new List<FotoLocalizacaoDTO> {
                Dto(servico, "DES", true), Dto(servico, "FEXX", true) });
            Assert.IsFalse(m.Sucesso, "código maior que a coluna");
            Ok(ServicoFotoLocalizacao.TryGetByServicoIdTipo(servico, "", out lista));
            Assert.AreEqual(4, lista.Count, "nada aplicado do lote com erro");
        }

        [Test]
        public void Core_LotesComMergeDoChamadorEmUmaTransacao()
        {
            Guid servico = Guid.NewGuid();
            DataTable tabela = new DataTable();
            tabela.Columns.Add("SIVPP_ServicoId", typeof(Guid));
            tabela.Columns.Add("FotoCodigo", typeof(string));
            tabela.Columns.Add("FotoObrigatoria", typeof(bool));
            foreach (string codigo in new[] { "FRE", "TRA", "LDI" })
                tabela.Rows.Add(servico, codigo, codigo != "LDI");
            // The MERGE names [TABLENAME] and [TEMPTABLE] instead of real tables, with TableName
            // and Table given separately. OUTPUT $action collects one row per INSERT or UPDATE,
            // and the final SELECT groups them into the counts returned.
            string merge = "DECLARE @R TABLE (Action varchar(50)); MERGE [TABLENAME] AS T USING [TEMPTABLE] AS S " +
                "ON (S.SIVPP_ServicoId = T.SIVPP_ServicoId AND S.FotoCodigo = T.FotoCodigo) " +
                "WHEN NOT MATCHED BY TARGET THEN INSERT (Id, SIVPP_ServicoId, FotoCodigo, FotoObrigatoria) VALUES (NEWID(), S.SIVPP_ServicoId, S.FotoCodigo, S.FotoObrigatoria) " +
                "WHEN MATCHED THEN UPDATE SET FotoObrigatoria = S.FotoObrigatoria OUTPUT $action INTO @R; " +
                "SELECT Action, COUNT(Action) AS Qty FROM @R GROUP BY Action";
            var config = new MergeTableConfig { TableName = "SIVPP_ServicosFotosLocalizacoes", Table = tabela, MergeSql = merge };
            int inseridos, alterados, excluidos;
            Ok(ProcessamentoLotes.TryApplyTargetInsertUpdateDelete(config, out inseridos, out alterados, out excluidos));
            // First run: all three codes are new, giving 3 inserted.
            Assert.AreEqual(new[] { 3, 0, 0 }, new[] { inseridos, alterados, excluidos });

            // Second run: LES is new (1 inserted), and WHEN MATCHED updates every matched row,
            // changed or not (FRE, TRA, LDI, 3 updated).
            tabela.Rows[2]["FotoObrigatoria"] = true;
            tabela.Rows.Add(servico, "LES", false);
            Ok(ProcessamentoLotes.TryApplyTargetInsertUpdateDelete(config, out inseridos, out alterados, out excluidos));
            Assert.AreEqual(new[] { 1, 3, 0 }, new[] { inseridos, alterados, excluidos });

            DataTable outra = tabela.Clone();
            outra.Rows.Add(Guid.NewGuid(), "PLA", true);
            // The second table's SQL groups by a column that does not exist, so the batch fails
            // after the first table has already merged.
            var ruim = new MergeTableConfig { TableName = "SIVPP_ServicosFotosLocalizacoes", Table = outra, MergeSql = merge.Replace("GROUP BY Action", "GROUP BY Nenhuma") };
            var m = ProcessamentoLotes.TryApplyTargetInsertUpdateDelete(new List<MergeTableConfig> {
                new MergeTableConfig { TableName = config.TableName, Table = outra, MergeSql = merge }, ruim }, out inseridos, out alterados, out excluidos);
            Assert.IsFalse(m.Sucesso);
            StringAssert.Contains("SIVPP_ServicosFotosLocalizacoes", m.Descricao);
            List<ServicoFotoLocalizacao> lista;
            Ok(ServicoFotoLocalizacao.TryGetByServicoIdTipo((Guid)outra.Rows[0][0], "", out lista));
            // Both tables share one transaction, so the first table's insert is rolled back and
            // the service's rows keep their earlier state.
            Assert.AreEqual(0, lista.Count, "a primeira tabela do lote também é desfeita");
            Ok(ServicoFotoLocalizacao.TryGetByServicoIdTipo(servico, "", out lista));
            Assert.AreEqual("FRE:True LDI:True LES:False TRA:True", string.Join(" ", lista.Select(f => f.FotoCodigo + ":" + f.FotoObrigatoria).OrderBy(c => c)));

            // Both tables succeed: config's four rows all match (4 updated) and outra's new
            // service row is inserted (1), and the counts are summed across the batch.
            Ok(ProcessamentoLotes.TryApplyTargetInsertUpdateDelete(new List<MergeTableConfig> {
                config, new MergeTableConfig { TableName = config.TableName, Table = outra, MergeSql = merge } }, out inseridos, out alterados, out excluidos));
            Assert.AreEqual(new[] { 1, 4, 0 }, new[] { inseridos, alterados, excluidos }, "somadas as tabelas do lote");
        }
    }
}
