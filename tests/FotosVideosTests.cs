/*
 * NUnit tests for the video copy and deletion run records and their per-file history rows, for the
 * inspection videos, for the files read from camera folders, and for the list used to select and
 * copy videos. Most tests follow the same path: they save two records, read them back through a
 * search object's GetFilter with the view list classes, check order and counts, edit and reload,
 * delete, and then try to save an invalid object to check the validation text. Shared values such
 * as Empresa, UsuarioId, Unico, Ok and Sql come from TesteBase. VideosTests works inside a
 * temporary folder that is created before each test and removed after it.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using NUnit.Framework;
using SIVPP.Library.Areas;
using SIVPP.Library.ParametrosFotos;
using SIVPP.Library.Videos;
using SIVPP.Library.VideosInspecao;
using SIVPP.Library.RegistrosCopiaArquivosDeVideo;
using SIVPP.Library.RegistrosExclusaoArquivoDeVideo;

namespace SIVPP.Library.Tests
{
    /// <summary>Video copy runs and their per-file history.</summary>
    public class RegistrosCopiaArquivosDeVideoTests : TesteBase
    {
        [Test]
        public void RegistrosCopiaArquivosDeVideo_CadastroPesquisaEUltimoRegistro()
        {
            // Every search below filters on this machine name, so the counts of 2 and 0 depend on
            // no other row using it.
            string maquina = Unico("PC");
            RegistroCopiaArquivosDeVideo a, b;
            Ok(RegistroCopiaArquivosDeVideo.TryNew(out a));
            Ok(RegistroCopiaArquivosDeVideo.TryNew(out b));
            foreach (var r in new[] { a, b })
            {
                r.EmpresaId = Empresa; r.UsuarioId = UsuarioId; r.NomeComputador = maquina;
                r.HoraInicial = "08:00"; r.HoraFinal = "09:30"; r.TempoGasto = "00:05:00";
            }
            // Dating a five minutes back makes "RegistroDataHora DESC" list b before a.
            a.RegistroDataHora = DateTime.Now.AddMinutes(-5);
            // Only b copies just the linked videos. This lets the "1" filter further down pick b
            // alone, and it keeps b out of TryGetUltimoRegistro.
            b.CopiarApenasVideosVinculados = true;
            Ok(RegistroCopiaArquivosDeVideo.TrySave(ref a));
            Ok(RegistroCopiaArquivosDeVideo.TrySave(ref b));

            RegistroCopiaArquivosDeVideoPesquisa p = RegistroCopiaArquivosDeVideoPesquisa.New();
            p.NomeComputador = maquina;
            // The user behind UsuarioId appears in the view as "Administrador", so this name
            // filter keeps both rows.
            p.UsuarioNome = "Administrador";
            var lista = RegistroCopiaArquivosDeVideoViewListInfo.Get(p.GetFilter(), "RegistroDataHora DESC");
            Assert.AreEqual(new[] { b.Id, a.Id }, lista.Select(r => r.Id).ToArray());
            Assert.AreEqual("Administrador", lista[0].UsuarioNome);
            Assert.AreEqual(2, RegistroCopiaArquivosDeVideoViewListInfo.GetCount(p.GetFilter()));
            // This search field takes the flag as the text "1", not as a bool.
            p.CopiarApenasVideosVinculados = "1";
            Assert.AreEqual(b.Id, RegistroCopiaArquivosDeVideoViewListInfo.GetId(p.GetFilter()));

            RegistroCopiaArquivosDeVideoViewListInfo ultimo;
            // TryGetUltimoRegistro looks at the whole company, yet it returns only a, because b
            // copied only the linked videos.
            Ok(RegistroCopiaArquivosDeVideoViewListInfo.TryGetUltimoRegistro(Empresa, out ultimo));
            Assert.AreEqual(a.Id, ultimo.Single().Id, "o último registro que não copiou só os vinculados");

            // b is reloaded from the database before the edit, so the change is saved on top of
            // the stored state.
            b = RegistroCopiaArquivosDeVideo.Get(b.Id);
            b.TodosArquivosCopiados = true;
            Ok(RegistroCopiaArquivosDeVideo.TrySave(ref b));
            Assert.IsTrue(RegistroCopiaArquivosDeVideoViewListInfo.GetById(b.Id)[0].TodosArquivosCopiados);
            Ok(RegistroCopiaArquivosDeVideo.TryDelete(b.Id));
            // Delete and TryDelete are each used once. The raw filter string then confirms that
            // neither row remains.
            RegistroCopiaArquivosDeVideo.Delete(a.Id);
            Assert.AreEqual(0, RegistroCopiaArquivosDeVideoViewListInfo.GetCount(string.Format("NomeComputador = '{0}'", maquina)));

            // The deleted object a is reused only for validation. A start time written with
            // seconds and an empty machine name are both rejected, and the failure text names both
            // fields.
            a.HoraInicial = "08:00:00";
            a.NomeComputador = "";
            var m = RegistroCopiaArquivosDeVideo.TrySave(ref a);
            Assert.IsFalse(m.Sucesso);
            StringAssert.Contains("HoraInicial", m.Descricao);
            StringAssert.Contains("NomeComputador", m.Descricao);
        }

        [Test]
        public void RegistrosCopiaArquivosDeVideo_HistoricoPorArquivo()
        {
            // A unique folder path separates this test's history rows from any others.
            string pasta = "/videos/" + Unico("copia");
            RegistroCopiaArquivosDeVideoHistorico a = RegistroCopiaArquivosDeVideoHistorico.New(), b = RegistroCopiaArquivosDeVideoHistorico.New();
            a.EmpresaId = b.EmpresaId = Empresa;
            a.CaminhoArquivo = b.CaminhoArquivo = pasta;
            a.NomeArquivo = "cam1.avi"; b.NomeArquivo = "cam2.avi";
            // Only b gets a DataCopia on 2024-06-01. The range from 2024-06-01 to 2024-06-01,
            // written as yyyy-MM-dd strings, therefore matches b and not a.
            b.DataCopia = new DateTime(2024, 6, 1, 10, 0, 0);
            Ok(RegistroCopiaArquivosDeVideoHistorico.TrySave(ref a));
            Ok(RegistroCopiaArquivosDeVideoHistorico.TrySave(ref b));

            RegistroCopiaArquivosDeVideoHistoricoPesquisa p = RegistroCopiaArquivosDeVideoHistoricoPesquisa.New();
            p.CaminhoArquivo = pasta;
            Assert.AreEqual(2, RegistroCopiaArquivosDeVideoHistoricoViewListInfo.GetCount(p.GetFilter()));
            p.DataCopiaDe = "2024-06-01";
            p.DataCopiaAte = "2024-06-01";
            Assert.AreEqual(b.Id, RegistroCopiaArquivosDeVideoHistoricoViewListInfo.Get(p.GetFilter()).Single().Id);
            Assert.AreEqual(b.Id, RegistroCopiaArquivosDeVideoHistoricoViewListInfo.GetId(p.GetFilter()));

            a = RegistroCopiaArquivosDeVideoHistorico.Get(a.Id);
            a.NomeArquivo = "cam1b.avi";
            Ok(RegistroCopiaArquivosDeVideoHistorico.TrySave(ref a));
            Assert.AreEqual("cam1b.avi", RegistroCopiaArquivosDeVideoHistoricoViewListInfo.GetById(a.Id)[0].NomeArquivo);
            Ok(RegistroCopiaArquivosDeVideoHistorico.TryDelete(a.Id));
            Ok(RegistroCopiaArquivosDeVideoHistorico.TryDelete(b.Id));
            RegistroCopiaArquivosDeVideoHistorico lido;
            // Once a row is deleted, TryGet reports failure instead of returning the row.
            Assert.IsFalse(RegistroCopiaArquivosDeVideoHistorico.TryGet(a.Id, out lido).Sucesso);

            // The rule on CaminhoArquivo is checked through IsValid and BrokenRulesCollection,
            // without saving.
            a.CaminhoArquivo = "";
            Assert.IsFalse(a.IsValid);
            StringAssert.Contains("CaminhoArquivo", a.BrokenRulesCollection.ToString());
        }
    }

    /// <summary>Video deletion runs and their per-file history.</summary>
    public class RegistrosExclusaoArquivoDeVideoTests : TesteBase
    {
        [Test]
        public void RegistrosExclusaoArquivoDeVideo_CadastroPesquisaEUltimoRegistro()
        {
            string maquina = Unico("PC");
            RegistroExclusaoArquivosDeVideo a = RegistroExclusaoArquivosDeVideo.New(), b = RegistroExclusaoArquivosDeVideo.New();
            foreach (var r in new[] { a, b })
            {
                r.EmpresaId = Empresa; r.UsuarioId = UsuarioId; r.NomeComputador = maquina; r.TempoGasto = "00:01:00";
            }
            // Dating a a day ahead makes it the newest row. Ascending "RegistroDataHora" order
            // then lists b first, and TryGetUltimoRegistro returns a.
            a.RegistroDataHora = DateTime.Now.AddDays(1);
            // Only b sets these two fields, so the HoraInicialUltimaExclusao check and the "1"
            // filter both single out b.
            b.HoraInicialUltimaExclusao = "07:00"; b.TodosVideosExcluidos = true;
            Ok(RegistroExclusaoArquivosDeVideo.TrySave(ref a));
            Ok(RegistroExclusaoArquivosDeVideo.TrySave(ref b));

            RegistroExclusaoArquivosDeVideoPesquisa p = RegistroExclusaoArquivosDeVideoPesquisa.New();
            p.NomeComputador = maquina;
            Assert.AreEqual(2, RegistroExclusaoArquivosDeVideoViewListInfo.GetCount(p.GetFilter()));
            var lista = RegistroExclusaoArquivosDeVideoViewListInfo.Get(p.GetFilter(), "RegistroDataHora");
            Assert.AreEqual(new[] { b.Id, a.Id }, lista.Select(r => r.Id).ToArray());
            Assert.AreEqual("07:00", lista[0].HoraInicialUltimaExclusao);
            Assert.AreEqual("Administrador", lista[1].UsuarioNome);
            p.TodosVideosExcluidos = "1";
            Assert.AreEqual(b.Id, RegistroExclusaoArquivosDeVideoViewListInfo.GetId(p.GetFilter()));

            RegistroExclusaoArquivosDeVideoViewListInfo ultimo;
            Ok(RegistroExclusaoArquivosDeVideoViewListInfo.TryGetUltimoRegistro(Empresa, out ultimo));
            Assert.AreEqual(a.Id, ultimo[0].Id);

            a = RegistroExclusaoArquivosDeVideo.Get(a.Id);
            a.ExcluirSomenteVideosCopiados = true;
            Ok(RegistroExclusaoArquivosDeVideo.TrySave(ref a));
            Assert.IsTrue(RegistroExclusaoArquivosDeVideoViewListInfo.GetById(a.Id)[0].ExcluirSomenteVideosCopiados);
            Ok(RegistroExclusaoArquivosDeVideo.TryDelete(a.Id));
            RegistroExclusaoArquivosDeVideo.Delete(b.Id);
            Assert.AreEqual(0, RegistroExclusaoArquivosDeVideoViewListInfo.GetCount(string.Format("NomeComputador = '{0}'", maquina)));

            // "00:01:00" saves, but a three-digit hour part makes TempoGasto invalid.
            b.TempoGasto = "000:01:00";
            var m = RegistroExclusaoArquivosDeVideo.TrySave(ref b);
            Assert.IsFalse(m.Sucesso);
            StringAssert.Contains("TempoGasto", m.Descricao);
        }

        [Test]
        public void RegistrosExclusaoArquivoDeVideo_HistoricoPorArquivo()
        {
            string pasta = "/videos/" + Unico("exclusao");
            RegistroExclusaoArquivosDeVideoHistorico a = RegistroExclusaoArquivosDeVideoHistorico.New(), b = RegistroExclusaoArquivosDeVideoHistorico.New();
            a.EmpresaId = b.EmpresaId = Empresa;
            a.CaminhoArquivo = b.CaminhoArquivo = pasta;
            a.NomeArquivo = "cam1.avi"; b.NomeArquivo = "cam2.avi";
            Ok(RegistroExclusaoArquivosDeVideoHistorico.TrySave(ref a));
            Ok(RegistroExclusaoArquivosDeVideoHistorico.TrySave(ref b));

            RegistroExclusaoArquivosDeVideoHistoricoPesquisa p = RegistroExclusaoArquivosDeVideoHistoricoPesquisa.New();
            p.CaminhoArquivo = pasta;
            Assert.AreEqual(2, RegistroExclusaoArquivosDeVideoHistoricoViewListInfo.GetCount(p.GetFilter()));
            // "cam2" is only part of the name, and it still selects cam2.avi and leaves out
            // cam1.avi.
            p.NomeArquivo = "cam2";
            Assert.AreEqual(b.Id, RegistroExclusaoArquivosDeVideoHistoricoViewListInfo.Get(p.GetFilter()).Single().Id);
            Assert.AreEqual(b.Id, RegistroExclusaoArquivosDeVideoHistoricoViewListInfo.GetId(p.GetFilter()));

            b = RegistroExclusaoArquivosDeVideoHistorico.Get(b.Id);
            // A date with no time part is stored and read back unchanged.
            b.DataExclusao = new DateTime(2023, 2, 3);
            Ok(RegistroExclusaoArquivosDeVideoHistorico.TrySave(ref b));
            Assert.AreEqual(new DateTime(2023, 2, 3), RegistroExclusaoArquivosDeVideoHistoricoViewListInfo.GetById(b.Id)[0].DataExclusao);
            Ok(RegistroExclusaoArquivosDeVideoHistorico.TryDelete(a.Id));
            RegistroExclusaoArquivosDeVideoHistorico.Delete(b.Id);
            Assert.AreEqual(0, RegistroExclusaoArquivosDeVideoHistoricoViewListInfo.GetCount(string.Format("CaminhoArquivo = '{0}'", pasta)));

            // An empty NomeArquivo fails the save, and the failure text names that field.
            a.NomeArquivo = "";
            var m = RegistroExclusaoArquivosDeVideoHistorico.TrySave(ref a);
            Assert.IsFalse(m.Sucesso);
            StringAssert.Contains("NomeArquivo", m.Descricao);
        }
    }

    /// <summary>Inspection videos, the files of camera folders and their selection and copy.</summary>
    public class VideosTests : TesteBase
    {
        /// <summary>
        /// Full path of this test's temporary folder. It is set in CriarPasta and removed, with its
        /// contents, in ApagarPasta.
        /// </summary>
        private string _pasta;

        /// <summary>
        /// Unico's result has its spaces replaced with underscores before it becomes a folder name.
        /// </summary>
        [SetUp]
        public void CriarPasta() { _pasta = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Unico("videos").Replace(' ', '_'))).FullName; }

        [TearDown]
        public void ApagarPasta() { Directory.Delete(_pasta, true); }

        /// <summary>
        /// Writes a file of tamanho bytes whose byte i is i*7 cut to 8 bits (i = 37 gives 259,
        /// which is stored as 3). The name may include a subfolder, and the full path is returned.
        /// </summary>
        private string Arquivo(string nome, int tamanho)
        {
            string caminho = Path.Combine(_pasta, nome);
            File.WriteAllBytes(caminho, Enumerable.Range(0, tamanho).Select(i => (byte)(i * 7)).ToArray());
            return caminho;
        }

        /// <summary>
        /// Hashes the whole file with MD5 and returns 32 lowercase hex characters. The tests use it
        /// to compare file contents.
        /// </summary>
        private static string Md5(string caminho)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(File.ReadAllBytes(caminho)).Select(b => b.ToString("x2")));
        }

        [Test]
        public void Videos_CadastroPesquisaHashECaminho()
        {
            Area area = Area.New(Empresa);
            area.NomeArea = Unico("Cam");
            area.PastaVideos = _pasta;
            Ok(Area.TrySave(ref area));
            Guid inspecao = InspecoesTests.NovaInspecao().Id;
            // First group of the area's Guid: "1b2c3d4e-…" gives "1b2c3d4e". Video names stored
            // for the area start with it.
            string prefixo = area.Id.ToString().Split('-')[0];
            string origem = Arquivo("cam1.avi", 3000);
            DateTime inicio = new DateTime(2024, 5, 7, 10, 0, 0);

            Video a, b;
            Ok(Video.TryNew(inspecao, UsuarioId, area.Id, out a));
            Ok(Video.TryNew(inspecao, UsuarioId, area.Id, out b));
            a.VideoNome = prefixo + "cam1.avi"; a.Hash = Video.CalcularHash(origem); a.ArquivoCaminhoOrigem = origem;
            a.DataHoraInicio = inicio; a.DataHoraTermino = inicio.AddMinutes(15); a.TamanhoArquivo = 3000;
            // ObterCaminhoSubPasta builds "\yyyy\MM\dd\<area name>\" from the start time. For
            // 2024-05-07 that gives "\2024\05\07\<area>\".
            b.VideoNome = prefixo + "cam2.avi"; b.SubPasta = Video.ObterCaminhoSubPasta(inicio, area.NomeArea);
            b.DataHoraInicio = inicio.AddMinutes(15); b.DataHoraTermino = inicio.AddMinutes(30); b.SegundosGastosCopia = 1.5;
            Ok(Video.TrySave(ref a));
            Ok(Video.TrySave(ref b));
            Assert.AreEqual(Md5(origem), a.Hash);
            Assert.AreEqual("\\2024\\05\\07\\" + area.NomeArea + "\\", b.SubPasta);

            VideosViewListInfo lista, naoCopiados;
            Ok(VideosViewListInfo.TryGetByInspecaoId(inspecao, out lista));
            Assert.AreEqual(new[] { a.Id, b.Id }, lista.Select(v => v.Id).ToArray());
            Assert.AreEqual(area.NomeArea, lista[0].NomeArea);
            Assert.AreEqual(1.5, lista[1].SegundosGastosCopia);
            string numeroOs = lista[0].NumeroOs;
            Assert.IsNotEmpty(numeroOs);
            DateTime primeiro, ultimo;
            // Gives the earliest start (10:00) and the latest end (10:30) over all videos in the
            // list.
            lista.ObterDataArquivos(out primeiro, out ultimo);
            Assert.AreEqual(new[] { inicio, inicio.AddMinutes(30) }, new[] { primeiro, ultimo });
            VideosViewChildInfo achado;
            // Searching with the name without its prefix, plus the area id, still finds b, whose
            // stored name carries the prefix.
            Assert.IsTrue(lista.ObterChildPorNome("cam2.avi", area.Id, out achado));
            Assert.AreEqual(b.Id, achado.Id);
            Assert.AreEqual(2, lista.ObterListaPorCameraId(area.Id).Count);
            // The variable naoCopiados is reused here. Searching by inspection and area returns
            // both videos of this area.
            Ok(VideosViewListInfo.TryGetByInspecaoArea(inspecao, area.Id, out naoCopiados));
            Assert.AreEqual(2, naoCopiados.Count);
            // a has no copy, so its path is the origin file it was saved with.
            Assert.AreEqual(origem, lista[0].ObterCaminhoArquivo(), "sem cópia, o arquivo de origem");

            // Only a is listed as not copied. What sets b apart is that it carries a SubPasta and
            // a SegundosGastosCopia.
            Ok(VideosViewListInfo.TryGetNaoCopiados(out naoCopiados));
            Assert.That(naoCopiados.Select(v => v.Id), Does.Contain(a.Id).And.Not.Contain(b.Id));
            VideoPesquisa p = VideoPesquisa.New();
            p.NumeroOs = numeroOs;
            p.NomeArea = area.NomeArea;
            Assert.AreEqual(2, VideosViewListInfo.GetCount(p.GetFilter()));
            p.VideoNome = "cam2";
            Assert.AreEqual(b.Id, VideosViewListInfo.GetId(p.GetFilter()));
            // A quote in the search text must leave the stored text as it is. GetFilter must also
            // give the same result when called twice, rather than escaping again.
            p.GenericFilter = "cam2'";
            Assert.AreEqual(p.GetFilter(), p.GetFilter(), "o texto não é escapado de novo");
            Assert.AreEqual("cam2'", p.GenericFilter);
            // This overload takes a raw SQL filter instead of a search object.
            Ok(VideosViewListInfo.TryGetOrderByNumeroOs(string.Format("SIVPP_InspecaoId = '{0}'", inspecao), out lista));
            Assert.AreEqual(2, lista.Count);

            // A second video with the same name in the same inspection breaks a unique index.
            // TrySave reports the index's message, formatted with the video name.
            Video repetido;
            Video.TryNew(inspecao, UsuarioId, area.Id, out repetido);
            repetido.VideoNome = a.VideoNome;
            repetido.DataHoraInicio = repetido.DataHoraTermino = inicio;
            var m = Video.TrySave(ref repetido);
            Assert.IsFalse(m.Sucesso);
            StringAssert.Contains(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_VideoNome_Inspecao, a.VideoNome), m.Descricao);
            // While videos still refer to the area, deleting the area fails with the foreign-key
            // message. Once they are deleted, the delete succeeds.
            StringAssert.Contains(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_Videos_SIVPP_Areas, Area.TryDelete(area.Id).Descricao);

            b = Video.Get(b.Id);
            b.Hash = "abc";
            Ok(Video.TrySave(ref b));
            Assert.AreEqual("abc", VideosViewListInfo.GetById(b.Id)[0].Hash);
            Ok(Video.TryDelete(a.Id));
            Video.Delete(b.Id);
            Ok(Area.TryDelete(area.Id));
        }

        [Test]
        public void Videos_ArquivosDaPastaDaCamera()
        {
            string padrao = "yyyyMMdd_HHmmss";
            // The first two names carry a start time in the yyyyMMdd_HHmmss pattern. camera.avi
            // has none, so its start time must come from the file itself.
            string longo = Arquivo("20240507_101530.avi", 2048), curto = Arquivo("20240507_103000.avi", 100), semData = Arquivo("camera.avi", 10);
            DateTime inicio = new DateTime(2024, 5, 7, 10, 15, 30);
            // curto's last write is set five minutes after the time in its name. That is why its
            // end time and its "05:00" duration are read from the file.
            File.SetLastWriteTime(curto, new DateTime(2024, 5, 7, 10, 35, 0));

            // longo was just written, so its last write time lies far from 10:15:30. ArquivoVideo
            // then takes the end as the start plus the default 15 minutes.
            var a = new ArquivoVideo(longo, padrao, DateTime.Today, 15);
            Assert.AreEqual(inicio, a.DataCriacaoArquivo);
            Assert.AreEqual(inicio.AddMinutes(15), a.DataUltimaModificacaoArquivo, "modificação muito distante: início + duração padrão");
            Assert.AreEqual(2048, a.TamanhoArquivo);
            Assert.AreEqual(_pasta, a.Diretorio);
            var b = new ArquivoVideo(curto, padrao, DateTime.Today, 15);
            Assert.AreEqual(new DateTime(2024, 5, 7, 10, 35, 0), b.DataUltimaModificacaoArquivo);
            // A two-digit year pattern also parses: "240507_103000" gives 2024-05-07 10:30:00.
            Assert.AreEqual(new DateTime(2024, 5, 7, 10, 30, 0), new ArquivoVideo(Arquivo("240507_103000.avi", 1), "yyMMdd_HHmmss", DateTime.Today, 15).DataCriacaoArquivo);
            // The nine underscores skip "20240507_", so only the time 10:30:00 is read, and the
            // date comes from the DateTime argument (today).
            Assert.AreEqual(DateTime.Today.AddHours(10).AddMinutes(30), new ArquivoVideo(curto, "_________HHmmss", DateTime.Today, 0).DataCriacaoArquivo);
            // When no date can be read from the name, the start time is the file's creation time.
            Assert.AreEqual(new FileInfo(semData).CreationTime, new ArquivoVideo(semData, padrao, DateTime.Today, 0).DataCriacaoArquivo);

            // Duracao is the end minus the start as mm:ss: 10:35:00 − 10:30:00 = "05:00".
            // DataDuracao puts the start and that duration together.
            var novo = new ArquivoVideoNovo(curto, padrao, DateTime.Today, 15, true);
            Assert.AreEqual("05:00", novo.Duracao);
            Assert.AreEqual("07/05/2024 10:30:00 - 05:00", novo.DataDuracao);
            Assert.AreEqual(curto, novo.CaminhoArquivo);

            // ParametrosFoto.Instance is shared state. The minimum size is set to 1 only while it
            // is needed and is restored afterwards, so other tests see the original value.
            ParametrosFoto parametros = ParametrosFoto.Instance;
            int minimo = parametros.TamanhoMinimoVideo;
            parametros.TamanhoMinimoVideo = 1;
            Guid areaId = Guid.NewGuid();
            VideoDisponivelList disponiveis = VideoDisponivelList.NewVideoDisponivelList();
            disponiveis.Itens.Add(VideoDisponivelChild.New(a.DataCriacaoArquivo, a.DataUltimaModificacaoArquivo, a.NomeArquivo, "Cam", _pasta, "", a.TamanhoArquivo, areaId));
            disponiveis.Itens.Add(VideoDisponivelChild.New(b.DataCriacaoArquivo, b.DataUltimaModificacaoArquivo, b.NomeArquivo, "Cam", _pasta, "", b.TamanhoArquivo, areaId));
            parametros.TamanhoMinimoVideo = minimo;
            VideoDisponivelChild v = disponiveis.Itens[0];
            // The file name gets the first group of the area's Guid as a prefix. The origin path
            // is the folder, a backslash, and the unprefixed name.
            Assert.AreEqual(areaId.ToString().Split('-')[0] + "20240507_101530.avi", v.NomeArquivo);
            Assert.AreEqual(_pasta + "\\20240507_101530.avi", v.CaminhoArquivoOrigem);
            // The duration is the 15 minutes from 10:15:30 to 10:30:30, shown as mm:ss. The start
            // hour is shown as HH:mm.
            Assert.AreEqual("15:00", v.DuracaoFormatada);
            Assert.AreEqual("10:15", v.HoraInicioString);
            parametros.TamanhoMinimoVideo = 1;
            // ArquivoValido reads the minimum when it is evaluated, and the assertion message
            // treats the minimum as 1 KB: 2048 bytes passes and 100 bytes fails.
            Assert.AreEqual(new[] { true, false }, disponiveis.Itens.Select(x => x.ArquivoValido).ToArray(), "mínimo de 1 KB");
            parametros.TamanhoMinimoVideo = minimo;
        }

        [Test]
        public void VideosInspecao_SelecaoTotaisECopia()
        {
            string origem = Directory.CreateDirectory(Path.Combine(_pasta, "origem")).FullName;
            string destino = Directory.CreateDirectory(Path.Combine(_pasta, "destino")).FullName;
            // Only v0.avi exists in the origin folder. The missing v1.avi is used further down for
            // the origin-not-found message.
            Arquivo("origem\\v0.avi", 500);
            var lista = new VideoSelecionadoList();
            DateTime t = new DateTime(2024, 5, 7, 8, 0, 0);
            // Four five-minute videos start ten minutes apart (08:00–08:05, 08:10–08:15, and so
            // on), and only index 1 starts selected.
            for (int i = 0; i < 4; i++)
                lista.AddNew(Guid.Empty, i == 1, false, destino, origem, "v" + i + ".avi", t.AddMinutes(10 * i), t.AddMinutes(10 * i + 5), Guid.Empty, 500);
            Assert.AreEqual(1, lista.QuantidadeTotalSelecionados);
            Assert.AreEqual("00:05:00", lista.DuracaoTotalSelecionadosFormatada);
            // Deselecting the only selected item leaves nothing selected. It is then selected
            // again so the range test below starts from index 1.
            lista.AlterarSelecao(1, false);
            Assert.AreEqual(0, lista.QuantidadeTotalSelecionados, "desmarca o único selecionado");
            lista.AlterarSelecao(1, true);

            // Selecting index 3 while index 1 is selected selects 1 through 3, giving 3 × 5 = 15
            // minutes in total.
            lista.AlterarSelecao(3, true);
            Assert.AreEqual(new[] { false, true, true, true }, lista.ListaItens.Select(v => v.VideoSelecionado).ToArray(), "seleciona o intervalo");
            Assert.AreEqual(3, lista.QuantidadeTotalSelecionados);
            Assert.AreEqual(TimeSpan.FromMinutes(15), lista.DuracaoTotalSelecionados);
            // With indexes 1–3 selected, the call with -1 returns 1 and the call with 3 returns 2.
            Assert.AreEqual(1, lista.ObterPrimeiroVideoSelecionado(-1));
            Assert.AreEqual(2, lista.ObterUltimoVideoSelecionado(3));
            // Deselecting index 2 inside the range also clears index 3, leaving only index 1.
            lista.AlterarSelecao(2, false);
            Assert.AreEqual(new[] { false, true, false, false }, lista.ListaItens.Select(v => v.VideoSelecionado).ToArray());
            // Selecting index 0 next to index 1 brings the count to two.
            lista.AlterarSelecao(0, true);
            Assert.IsTrue(lista.PossuiSelecionado());
            Assert.AreEqual(2, lista.QuantidadeTotalSelecionados);

            VideoSelecionadoChild v0, v1;
            Assert.IsTrue(lista.ObterChildPorNome("v0.avi", out v0));
            // v0's content reaches the destination, and its origin file still exists afterwards,
            // because its MD5 is read after the call.
            Ok(v0.MoverArquivoParaDestino());
            Assert.AreEqual(Md5(origem + "\\v0.avi"), Md5(v0.CaminhoDestinoCompleto));
            // A second move of the same file fails because the destination file already exists.
            Assert.IsFalse(v0.MoverArquivoParaDestino().Sucesso, "o destino já existe");
            lista.ObterChildPorNome("v1.avi", out v1);
            StringAssert.Contains("arquivo de origem não existe", v1.MoverArquivoParaDestino().Descricao);
            // Pointing the destination at a folder that does not exist gives a message about the
            // destination directory.
            v1.CaminhoArquivoDestino = Path.Combine(_pasta, "nenhum");
            StringAssert.Contains("diretorio de destino", v1.MoverArquivoParaDestino().Descricao);
            // LimparLista empties the list, so nothing remains selected.
            lista.LimparLista();
            Assert.IsFalse(lista.PossuiSelecionado());
        }
    }
}
