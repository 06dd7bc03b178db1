/*
 * Exercises five kinds of records against the database: the single-row master election, the
 * service heartbeat, application events, change history and camera-area monitoring runs. Each test
 * works through the library's static factories (Get, New, TryGet, TrySave, TryDelete) and reads
 * the result back through list and count queries. Most tests run as one sequence in which each
 * step depends on the state the step before it left in the database. Rows are kept apart from
 * other data by unique method names, fresh Guids and the base class's company and group. The
 * election steps also rely on static state of ControleExecucao (IsMaster, IdentificadorExecucao)
 * that carries over from one call to the next.
 */
using System;
using System.Linq;
using NUnit.Framework;
using OtimizaCsla.HistoryLogging;
using SIVPP.Library.ControleExecucoes;
using SIVPP.Library.Eventos;
using SIVPP.Library.Historicos;
using SIVPP.Library.MonitoramentoServico;
using SIVPP.Library.RegistroMonitoramentoAreas;

namespace SIVPP.Library.Tests
{
    /// <summary>Master election.</summary>
    public class ControleExecucoesTests : TesteBase
    {
        // The stored row, replaced by one of another machine that last ran "minutos" ago.
        private static void OutroMaster(int minutos)
        {
            // Get takes no key, so the control is handled as one stored row; HasData covers the
            // case where none exists yet, and deleting it first leaves the new row as the only one
            // VerificarMaster can read.
            ControleExecucao atual = ControleExecucao.Get();
            if (atual.HasData) ControleExecucao.Delete(atual.Id);
            ControleExecucao c = ControleExecucao.New();
            c.NomeComputadorMaster = "OUTRA";
            c.IdentificacaoExecucaoComputadorMaster = Guid.NewGuid();
            // A negative argument puts the timestamp in the future; the election test passes -5
            // for exactly that case.
            c.AtualizadoDataHora = DateTime.Now.AddMinutes(-minutos);
            c.Save();
        }

        [Test]
        public void ControleExecucoes_EleicaoLiberacaoEVersao()
        {
            // A row only 3 minutes old keeps the other machine as master; the later release step's
            // message puts the limit at 10 minutes, so 3 is under it and 11 is over it.
            OutroMaster(3);
            Ok(ControleExecucao.VerificarMaster());
            Assert.IsFalse(ControleExecucao.IsMaster, "outro computador executou há 3 minutos");
            Assert.AreEqual("OUTRA", ControleExecucao.IdentificadorInstanciaMaster);

            // An 11-minute-old row counts as a stopped master, so this machine takes over.
            OutroMaster(11);
            Ok(ControleExecucao.VerificarMaster());
            Assert.IsTrue(ControleExecucao.IsMaster, "o master parou há 11 minutos");
            Assert.AreEqual(Environment.MachineName, ControleExecucao.IdentificadorInstanciaMaster);
            // Taking over writes this run's IdentificadorExecucao and the current time, which is
            // why MinutosUltimaExecucao reads back as 0.
            ControleExecucao lido = ControleExecucao.Get();
            Assert.AreEqual(ControleExecucao.IdentificadorExecucao, lido.IdentificacaoExecucaoComputadorMaster);
            Assert.AreEqual(0, lido.MinutosUltimaExecucao);
            // A second check by the same execution finds its own identifier in the row and stays
            // master.
            Ok(ControleExecucao.VerificarMaster());
            Assert.IsTrue(ControleExecucao.IsMaster, "a mesma execução continua master");

            // LiberarMaster both clears IsMaster and replaces IdentificadorExecucao. The row
            // written under the old identifier is still recent, so the next check sees it as
            // another live master and does not take over.
            Guid execucao = ControleExecucao.IdentificadorExecucao;
            ControleExecucao.LiberarMaster();
            Assert.IsFalse(ControleExecucao.IsMaster);
            Assert.AreNotEqual(execucao, ControleExecucao.IdentificadorExecucao);
            Ok(ControleExecucao.VerificarMaster());
            Assert.IsFalse(ControleExecucao.IsMaster, "a execução anterior gravou há menos de 10 minutos");

            // A row dated 5 minutes ahead is still taken over, as the "data futura" message shows.
            OutroMaster(-5);
            Ok(ControleExecucao.VerificarMaster());
            Assert.IsTrue(ControleExecucao.IsMaster, "data futura");

            // Both copies carry the same row version. Saving a changes that version, so saving b
            // afterwards throws and the stored name stays "A".
            ControleExecucao a = ControleExecucao.Get(), b = ControleExecucao.Get();
            a.NomeComputadorMaster = "A";
            a.Save();
            b.NomeComputadorMaster = "B";
            Assert.That(() => b.Save(), Throws.Exception, "versão do registro já alterada");
            Assert.AreEqual("A", ControleExecucao.Get().NomeComputadorMaster);

            // A fresh record with no computer name fails validation, and the broken rule names
            // NomeComputadorMaster.
            ControleExecucao vazio = ControleExecucao.New();
            Assert.IsFalse(vazio.IsValid);
            StringAssert.Contains("NomeComputadorMaster", vazio.BrokenRulesCollection.ToString());
        }
    }

    /// <summary>Service heartbeat.</summary>
    public class MonitoramentoServicoTests : TesteBase
    {
        [Test]
        public void MonitoramentoServico_NotificarFuncionamentoEAtualizar()
        {
            // The heartbeat stores the interval, resets the stopped-service flag and stamps the
            // update time, here checked to within one minute of now.
            Ok(ServicoTempoExecucao.TryNotificarFuncionamento(30));
            ServicoTempoExecucao s;
            Ok(ServicoTempoExecucao.TryGet(out s));
            Assert.AreEqual(30, s.IntervaloExecucaoServico);
            Assert.IsFalse(s.NotificacaoServicoParadoEnviada);
            Assert.That(s.DataHoraUltimaAtualizacao, Is.EqualTo(DateTime.Now).Within(1).Minutes);

            // Flags set directly on the object and saved through TrySave persist, which shows they
            // can be stored apart from the heartbeat.
            s.NotificacaoServicoParadoEnviada = true;
            s.NotificacaoEnviadaDataHora = new DateTime(2024, 3, 4, 5, 6, 7);
            Ok(ServicoTempoExecucao.TrySave(ref s));
            ServicoTempoExecucao.TryGet(out s);
            Assert.IsTrue(s.NotificacaoServicoParadoEnviada);
            Assert.AreEqual(new DateTime(2024, 3, 4, 5, 6, 7), s.NotificacaoEnviadaDataHora);

            // The next heartbeat overwrites the interval with 45 and clears the flag set above,
            // because the service reported again.
            Ok(ServicoTempoExecucao.TryNotificarFuncionamento(45));
            ServicoTempoExecucao.TryGet(out s);
            Assert.AreEqual(45, s.IntervaloExecucaoServico);
            Assert.IsFalse(s.NotificacaoServicoParadoEnviada, "o serviço voltou a funcionar");

            // Creating or deleting the heartbeat record through TryNew and TryDelete is refused,
            // and each answer's Descricao carries the "Operação não disponivel" text.
            ServicoTempoExecucao novo;
            StringAssert.Contains("Operação não disponivel", ServicoTempoExecucao.TryNew(out novo).Descricao);
            StringAssert.Contains("Operação não disponivel", ServicoTempoExecucao.TryDelete(s.Id).Descricao);
        }
    }

    /// <summary>Application events.</summary>
    public class EventosTests : TesteBase
    {
        [Test]
        public void Eventos_RegistrarPesquisarEExcluirAntigos()
        {
            // Both events share a unique method name, so the search below returns only these two.
            string metodo = Unico("Metodo");
            // This event carries an exception and the test company; the next has an empty Mensagem
            // and Guid.Empty as its company.
            Evento.RegistrarEvento(new OtimizaCoreSF.Mensagem("falhou", new InvalidOperationException("x")), Empresa,
                OperacaoEventoEnum.CopiarVideos, metodo, "SIVPP", "Tela", "admin", "1.0", "2.0", "3.0");
            Evento.RegistrarEvento(new OtimizaCoreSF.Mensagem(), Guid.Empty, OperacaoEventoEnum.EnviarFoto, metodo, "SIVPP", "", "", "", "", "");

            // The filter sets the test company, yet the results still include the event registered
            // with Guid.Empty, so events without a company pass the company condition.
            EventoPesquisa p = EventoPesquisa.New();
            p.Metodo = metodo;
            p.EmpresaId = Empresa;
            EventoViewListInfo lista = EventoViewListInfo.Get(p.GetFilter(), "Operacao");
            // Sorting by "Operacao" puts CopiarVideos first. The event with an exception reads
            // back as "Defeito" and stores the exception's full type name; the empty message reads
            // back as "Sucesso".
            Assert.AreEqual(new[] { "CopiarVideos", "EnviarFoto" }, lista.Select(e => e.Operacao).ToArray());
            Assert.AreEqual(new[] { "Defeito", "Sucesso" }, lista.Select(e => e.Tipo).ToArray());
            Assert.AreEqual(typeof(InvalidOperationException).FullName, lista[0].Exception);
            Assert.AreEqual(Guid.Empty, lista[1].EmpresaId);
            Assert.AreEqual(Environment.MachineName, lista[0].ComputadorOrigem);
            Assert.AreEqual(2, EventoViewListInfo.GetCount(p.GetFilter()));
            // The partial text "Copiar" is enough to match the CopiarVideos operation, so GetId
            // returns that event.
            p.Operacao = "Copiar";
            Assert.AreEqual(lista[0].Id, EventoViewListInfo.GetId(p.GetFilter()));

            // The second event is back-dated and saved so that the purge by date below removes it.
            Evento antigo = Evento.Get(lista[1].Id);
            antigo.DataHoraOcorrencia = new DateTime(2001, 1, 1);
            Ok(Evento.TrySave(ref antigo));
            // Saved again, an event of no company keeps no company (NULL), as when it was registered.
            Assert.AreEqual(1, EventoViewListInfo.GetCount(string.Format("Id = '{0}' AND EmpresaId IS NULL", antigo.Id)));
            Assert.AreEqual("SIVPP", EventoViewListInfo.GetById(antigo.Id)[0].NomeAplicacao);
            // TryDelete with a date removes the events that occurred before it: the back-dated
            // event goes and the recent CopiarVideos event stays.
            Ok(Evento.TryDelete(new DateTime(2002, 1, 1)));
            Assert.AreEqual(0, EventoViewListInfo.GetById(antigo.Id).Count);
            Assert.AreEqual(1, EventoViewListInfo.GetById(lista[0].Id).Count);

            Evento nenhum;
            // Reading the purged event fails through the Sucesso flag rather than by throwing.
            Assert.IsFalse(Evento.TryGet(antigo.Id, out nenhum).Sucesso);
            // Asking with "(todas)" adds an entry with an empty key at index 0, so the enum values
            // start further down; the test expects CopiarVideos at index 2.
            EventoOperacaoList operacoes = EventoOperacaoList.GetIndicacaoListValue("(todas)");
            Assert.AreEqual(string.Empty, operacoes[0].Key);
            Assert.AreEqual("CopiarVideos", operacoes[2].Value);
        }

        [Test]
        public void Eventos_ExclusaoPeloProprioEventoRemoveSoEle()
        {
            string metodo = Unico("Metodo");
            Evento.RegistrarEvento(new OtimizaCoreSF.Mensagem(), Empresa, OperacaoEventoEnum.CopiarVideos, metodo, "SIVPP", "", "", "", "", "");
            Evento.RegistrarEvento(new OtimizaCoreSF.Mensagem(), Empresa, OperacaoEventoEnum.EnviarFoto, metodo, "SIVPP", "", "", "", "", "");
            EventoPesquisa p = EventoPesquisa.New();
            p.Metodo = metodo;
            EventoViewListInfo lista = EventoViewListInfo.Get(p.GetFilter(), "Operacao");

            // Deleting through the instance means marking it with Delete and then calling Save;
            // only that event goes, and its sibling under the same method remains.
            Evento evento = Evento.Get(lista[0].Id);
            evento.Delete();
            evento.Save();
            Assert.AreEqual(new[] { lista[1].Id }, EventoViewListInfo.Get(p.GetFilter()).Select(e => e.Id).ToArray());
        }
    }

    /// <summary>Change history in the Historico database.</summary>
    public class HistoricosTests : TesteBase
    {
        [Test]
        public void Historicos_GravarPesquisarEExcluir()
        {
            Guid objeto = Guid.NewGuid();
            // Both entries describe the same object in the test's group. a is an insert and b a
            // field change from "X" to "Y".
            Historico a = Historico.New(Grupo), b = Historico.New(Grupo);
            foreach (Historico h in new[] { a, b })
            {
                h.Objeto = "Area"; h.Identificador = objeto; h.Usuario = "admin"; h.VersaoAplicacao = "1.0";
            }
            a.Operacao = OperationTypes.Insert;
            b.OperacaoCodigo = "A"; b.PropriedadeNome = "NomeArea"; b.CampoNome = "Nome"; b.ValorAnterior = "X"; b.ValorAtual = "Y";
            // b is stamped 5 seconds after a, so the descending sort below puts b first.
            b.RegistroDataHora = a.RegistroDataHora.AddSeconds(5);
            a = a.Save(); b = b.Save();
            Historico relido = Historico.Get(b.Id);
            // RegistroDataHora is compared in the "s" format, which keeps whole seconds only.
            // IsNew must be false for an entry read back from the database.
            Assert.AreEqual(new object[] { b.Id, Grupo, "Area", objeto, b.RegistroDataHora.ToString("s"), "A", "admin", "NomeArea", "Nome", "X", "Y", "1.0", false },
                new object[] { relido.Id, relido.Principal_GruposGerenciais_Id, relido.Objeto, relido.Identificador, relido.RegistroDataHora.ToString("s"), relido.OperacaoCodigo,
                    relido.Usuario, relido.PropriedadeNome, relido.CampoNome, relido.ValorAnterior, relido.ValorAtual, relido.VersaoAplicacao, relido.IsNew });

            HistoricoPesquisa p = HistoricoPesquisa.New(Grupo);
            p.Identificador = objeto;
            // "Outro" matches nothing here; the array lets several object names be searched in one
            // filter.
            p.ObjetoArray = new[] { "Area", "Outro" };
            Assert.AreEqual(new[] { b.Id, a.Id }, HistoricoViewListInfo.Get(p, "RegistroDataHora DESC").Select(h => h.Id).ToArray());
            // The count and the id read Historico_View where the list does, on the history database: SIVPP has no such view.
            Assert.AreEqual(HistoricoViewListInfo.Get(p).Count, HistoricoViewListInfo.GetCount(p));
            Assert.AreEqual(2, HistoricoViewListInfo.GetCount(p));
            // Narrowing by operation code "A" leaves only b.
            p.Operacao = "A";
            Assert.AreEqual(b.Id, HistoricoViewListInfo.GetId(p));
            // Extra identifiers alone make a condition of their own.
            HistoricoPesquisa extras = HistoricoPesquisa.New(Grupo);
            extras.ListaIdentificadorExtra = new System.Collections.Generic.List<Guid> { objeto };
            Assert.AreEqual(2, HistoricoViewListInfo.GetCount(extras));
            // The first entry returned is b's, whose code "A" is shown as "Alteração".
            var lido = HistoricoViewListInfo.GetByIdentificador(objeto)[0];
            Assert.AreEqual("Alteração", lido.OperacaoValor);
            Assert.AreEqual("Y", lido.ValorAtual);

            Historico.Delete(a.Id);
            Assert.AreEqual(1, HistoricoViewListInfo.GetByIdentificador(objeto).Count);

            // With no Objeto and a 16-character version, two rules break at once, and both
            // property names appear in the broken rules.
            Historico errado = Historico.New(Guid.Empty);
            errado.VersaoAplicacao = "1234567890123456";
            Assert.IsFalse(errado.IsValid);
            StringAssert.Contains("Objeto", errado.BrokenRulesCollection.ToString());
            StringAssert.Contains("VersaoAplicacao", errado.BrokenRulesCollection.ToString());
        }
    }

    /// <summary>Camera-area monitoring runs.</summary>
    public class RegistroMonitoramentoAreasTests : TesteBase
    {
        [Test]
        public void RegistroMonitoramentoAreas_CadastroERegras()
        {
            RegistroMonitoramentoArea a, b;
            // Records are created through TryNew and filled before the first save. a keeps its
            // default start time, while b gets an explicit one that is checked after reading back.
            RegistroMonitoramentoArea.TryNew(out a);
            RegistroMonitoramentoArea.TryNew(out b);
            foreach (var r in new[] { a, b })
            {
                r.EmpresaId = Empresa; r.NomeMaquinaExecucao = "PC1"; r.VersaoAplicacaoExecucao = "1.2";
                r.VersaoModuloSIVPPExecucao = "3.4"; r.TempoGastoVerificacao = "00:01:02";
            }
            b.DataHoraInicio = new DateTime(2024, 1, 2, 3, 4, 5);
            Ok(RegistroMonitoramentoArea.TrySave(ref a));
            Ok(RegistroMonitoramentoArea.TrySave(ref b));

            RegistroMonitoramentoArea lido;
            Ok(RegistroMonitoramentoArea.TryGet(b.Id, out lido));
            Assert.AreEqual(new DateTime(2024, 1, 2, 3, 4, 5), lido.DataHoraInicio);
            // TempoGastoVerificacao is a plain string, so the edited value reads back unchanged.
            lido.TempoGastoVerificacao = "00:09:09";
            Ok(RegistroMonitoramentoArea.TrySave(ref lido));
            Assert.AreEqual("00:09:09", RegistroMonitoramentoArea.Get(b.Id).TempoGastoVerificacao);
            Assert.AreEqual("PC1", RegistroMonitoramentoArea.Get(a.Id).NomeMaquinaExecucao);

            // After TryDelete, TryGet of the same Id reports failure through Sucesso.
            Ok(RegistroMonitoramentoArea.TryDelete(b.Id));
            Assert.IsFalse(RegistroMonitoramentoArea.TryGet(b.Id, out lido).Sucesso);

            // 51 characters break a length rule, and TrySave returns the failure with the property
            // name in Descricao instead of throwing.
            a.NomeMaquinaExecucao = new string('x', 51);
            var m = RegistroMonitoramentoArea.TrySave(ref a);
            Assert.IsFalse(m.Sucesso);
            StringAssert.Contains("NomeMaquinaExecucao", m.Descricao);

            var pastas = new PastasList { new TamanhoPastaItem { NomePasta = "Cam1" }, new TamanhoPastaItem { NomePasta = "Cam2" } };
            // The lookup by folder name ignores letter case ("CAM2" finds "Cam2") and returns null
            // when nothing matches.
            Assert.AreSame(pastas[1], pastas.ObterPastaPorNome("CAM2"));
            Assert.IsNull(pastas.ObterPastaPorNome("Cam3"));
        }
    }
}
