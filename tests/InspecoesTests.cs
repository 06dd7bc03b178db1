/*
 * Helpers and tests for inspections. OsTeste inserts the service-order rows that inspections
 * depend on straight into the tables with TesteBase.Sql: a contact, a service with one inspection
 * document, an order, an item, and, when needed, the order's vehicle and tank. InspecoesTests
 * opens and concludes inspections on those items and checks the lists used for reinspection,
 * emission, cancellation and the latest inspections per plate. InspecoesMensagensTests logs
 * emission messages and purges old ones, and InspecoesTests reuses its NovaMensagem. The photo
 * test inserts photo rows directly and searches them by failure message and failure time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using SIVPP.Library.Inspecoes;
using SIVPP.Library.InspecoesEmissao;
using SIVPP.Library.InspecoesFotosPendentesPorEmpresa;
using SIVPP.Library.InspecoesMensagens;
using SIVPP.Library.Listas;

namespace SIVPP.Library.Tests
{
    /// <summary>
    /// Service orders the inspection tests hang on (the servicos module's tables), made by direct
    /// inserts: a contact, a service, an order and one item per call.
    /// </summary>
    public static class OsTeste
    {
        public static Guid NovoContato(string nome)
        {
            Guid id = Guid.NewGuid();
            // The contact is created under TesteBase.Grupo. Its Guid is made here and returned for
            // use as a foreign key.
            TesteBase.Sql("INSERT INTO Principal_Contatos (Id, Principal_GrupoGerencialId, Nome_RazaoSocial) VALUES (@Id, @Grupo, @Nome)",
                "@Id", id, "@Grupo", TesteBase.Grupo, "@Nome", nome);
            return id;
        }

        /// <summary>An order for the plate, with its owner, and one item of a new service of the type (norm N-01).</summary>
        public static Guid NovoItem(string tipoServico, string placa, out Guid os, out Guid proprietario)
        {
            Guid servico = Guid.NewGuid(), item = Guid.NewGuid();
            os = Guid.NewGuid();
            proprietario = NovoContato("Proprietário " + placa);
            // Adding the service Guid in "N" form (32 hex digits) makes each service description
            // distinct.
            TesteBase.Sql("INSERT INTO SIVPP_Servicos (Id, Principal_EmpresasId, TipoServico, Descricao, Procedimentos) VALUES (@Id, @Empresa, @Tipo, @Descricao, '')",
                "@Id", servico, "@Empresa", TesteBase.Empresa, "@Tipo", tipoServico, "@Descricao", tipoServico + " " + servico.ToString("N"));
            TesteBase.Sql("INSERT INTO SIVPP_ServicosDocumentosInspecoes (Id, SIVPP_ServicosId, Norma) VALUES (@Id, @Servico, 'N-01')",
                "@Id", Guid.NewGuid(), "@Servico", servico);
            // The order number is the company's highest NumeroSequencialOs plus one, stored in
            // both number columns. If the highest is 41 the new order gets 42, and a company with
            // no orders gets IFNULL(…, 0) + 1 = 1. The new contact is both the contracting party
            // and the owner.
            TesteBase.Sql("INSERT INTO SIVPP_OrdensServico (Id, Principal_EmpresasId, SIVPP_UsuariosId, Principal_ContatosContratanteId, " +
                "Principal_ContatosProprietarioId, Placa, DataAbertura, Situacao, NumeroSequencialOs, NumeroOs) " +
                "SELECT @Id, @Empresa, @Usuario, @Contato, @Contato, @Placa, NOW(3), 'A', IFNULL(MAX(NumeroSequencialOs), 0) + 1, " +
                "IFNULL(MAX(NumeroSequencialOs), 0) + 1 FROM SIVPP_OrdensServico WHERE Principal_EmpresasId = @Empresa",
                "@Id", os, "@Empresa", TesteBase.Empresa, "@Usuario", TesteBase.UsuarioId, "@Contato", proprietario, "@Placa", placa);
            // The item is saved as number '1' with situation 'A', and it is tied to the new
            // service.
            TesteBase.Sql("INSERT INTO SIVPP_OrdensServicoItens (Id, SIVPP_OrdensServicoId, SIVPP_OrdensServicoNumero, TipoServico, SIVPP_ServicosId, Situacao) " +
                "VALUES (@Id, @Os, '1', @Tipo, @Servico, 'A')", "@Id", item, "@Os", os, "@Tipo", tipoServico, "@Servico", servico);
            return item;
        }

        /// <summary>
        /// Overload for callers that do not need the owner's id.
        /// </summary>
        public static Guid NovoItem(string tipoServico, string placa, out Guid os)
        {
            Guid proprietario;
            return NovoItem(tipoServico, placa, out os, out proprietario);
        }

        /// <summary>The order's vehicle (its plate and owner), unless it has one: tanks and CIVs refer to it.</summary>
        public static void NovoVeiculo(Guid os)
        {
            // NOT EXISTS makes a repeated call insert nothing. The owner falls back to the
            // contracting contact when the order has no owner.
            TesteBase.Sql("INSERT INTO SIVPP_Veiculos (SIVPP_OrdensServicoId, Principal_EmpresasId, Principal_ContatosProprietarioId, Placa, Chassi) " +
                "SELECT Id, Principal_EmpresasId, COALESCE(Principal_ContatosProprietarioId, Principal_ContatosContratanteId), Placa, '' " +
                "FROM SIVPP_OrdensServico WHERE Id = @Os AND NOT EXISTS (SELECT 1 FROM SIVPP_Veiculos WHERE SIVPP_OrdensServicoId = @Os)", "@Os", os);
        }

        /// <summary>The order's tank (of a new manufacturer and type), built on the given date, on the order's vehicle.</summary>
        public static void NovoEquipamento(Guid os, string numero, DateTime construcao)
        {
            // Each call creates its own manufacturer and equipment type. The type name keeps only
            // the first 20 hex digits of its Guid.
            Guid fabricante = Guid.NewGuid(), tipo = Guid.NewGuid();
            NovoVeiculo(os);
            TesteBase.Sql("INSERT INTO SIVPP_Fabricantes (Id, Nome) VALUES (@Id, @Nome)", "@Id", fabricante, "@Nome", "Fab " + fabricante);
            TesteBase.Sql("INSERT INTO SIVPP_TiposEquipamento (Id, Nome) VALUES (@Id, @Nome)", "@Id", tipo, "@Nome", "Tipo " + tipo.ToString("N").Substring(0, 20));
            TesteBase.Sql("INSERT INTO SIVPP_Equipamentos (SIVPP_OrdensServicoId, Principal_EmpresasId, NumeroEquipamento, SIVPP_FabricantesId, " +
                "DataConstrucao, SIVPP_TiposEquipamentoId, CriadoDataHora, AtualizadoDataHora) VALUES (@Os, @Empresa, @Numero, @Fab, @Data, @Tipo, NOW(3), NOW(3))",
                "@Os", os, "@Empresa", TesteBase.Empresa, "@Numero", numero, "@Fab", fabricante, "@Data", construcao, "@Tipo", tipo);
        }

        /// <summary>
        /// A plate built from ControleTests.Letras(3) followed by a number from
        /// ControleTests.Numero(1000, 9999).
        /// </summary>
        public static string Placa() { return ControleTests.Letras(3) + ControleTests.Numero(1000, 9999); }
    }

    /// <summary>Inspections, their emission messages and the monitoring lists.</summary>
    public class InspecoesTests : TesteBase
    {
        /// <summary>A saved open inspection of a new CIPP order item.</summary>
        public static Inspecao NovaInspecao()
        {
            Guid os;
            return NovaInspecao(out os);
        }

        public static Inspecao NovaInspecao(out Guid os)
        {
            return Abrir(OsTeste.NovoItem("CIPP", OsTeste.Placa(), out os));
        }

        static Inspecao Abrir(Guid item)
        {
            // Opens a new inspection on the item, version "1.0", and fails the test if the save
            // does not succeed.
            Inspecao inspecao = Inspecao.New(item, UsuarioId, "1.0");
            Assert.IsTrue(Inspecao.TrySave(ref inspecao).Sucesso);
            return inspecao;
        }

        /// <summary>
        /// Marks the inspection as finished with the given approval, the current time and the test
        /// user, then saves it.
        /// </summary>
        public static Inspecao Concluir(Inspecao inspecao, bool aprovado)
        {
            inspecao.Situacao = SituacaoInspecaoEnum.Finalizada;
            inspecao.Aprovado = aprovado;
            inspecao.ConclusaoDataHora = DateTime.Now;
            inspecao.SIVPP_UsuarioConclusaoId = UsuarioId;
            Assert.IsTrue(Inspecao.TrySave(ref inspecao).Sucesso);
            return inspecao;
        }

        [Test]
        public void Inspecao_ReprovadaReinspecaoAprovadaEmitidaECancelada()
        {
            string placa = OsTeste.Placa();
            Guid os, item = OsTeste.NovoItem("CIPP", placa, out os);
            Inspecao a = Abrir(item);
            InspecoesViewListInfo lista;
            Assert.IsTrue(InspecoesViewListInfo.TryObterUltimaInspecao(item, out lista).Sucesso);
            Assert.AreEqual(new[] { a.Id }, lista.Select(x => x.Id).ToArray());
            Assert.AreEqual(placa, lista[0].Placa);
            // While a is open, the service counts as open and a reinspection may not be opened.
            Assert.IsTrue(lista.PossuiServicoAberto(TipoServicoGarrariaEnum.CIPP));
            Assert.IsFalse(lista.PermiteAbrirReInspecao(TipoServicoGarrariaEnum.CIPP));

            // Once a is concluded as failed, it becomes the latest failed inspection, and a
            // reinspection is allowed.
            a = Concluir(a, false);
            Assert.IsTrue(InspecoesViewListInfo.TryObterUltimaInspecaoReprovada(os, "CIPP", out lista).Sucesso);
            Assert.AreEqual(a.Id, lista.Single().Id);
            Assert.IsTrue(lista.PermiteAbrirReInspecao(TipoServicoGarrariaEnum.CIPP));
            Assert.IsTrue(lista.PossuiInspecaoConcluida("CIPP"));

            // b is a reinspection on the same item. Its report number is filled before it is
            // concluded as approved.
            Inspecao b = Abrir(item);
            b.LaudoNumero = "123";
            b.LaudoDigitoVerificador = "4";
            b = Concluir(b, true);
            Assert.IsTrue(InspecoesViewListInfo.TryObterUltimaInspecaoValida(item, "CIPP", out lista).Sucesso);
            // The valid-inspection list returns both inspections, newest first.
            Assert.AreEqual(new[] { b.Id, a.Id }, lista.Select(x => x.Id).ToArray());
            Assert.IsTrue(lista.PossuiServicoFinalizaAprovado());
            // The number is padded to nine digits and the check digit to two: 123 and 4 give
            // "000000123-04".
            Assert.AreEqual("000000123-04", lista[0].LaudoNumeroFormatado);
            Assert.AreEqual(b.Id, Inspecao.GetOrdemServicoItemId(item).Id);
            // With an empty filter, the not-emitted list holds the approved b but not the failed
            // a.
            Assert.IsTrue(InspecoesViewListInfo.TryObterInspecoesNaoEmitidas(string.Empty, out lista).Sucesso);
            Assert.That(lista.Select(x => x.Id), Does.Contain(b.Id).And.Not.Contain(a.Id));

            b.DocumentoEmitidoWS = true;
            Assert.IsTrue(Inspecao.TrySave(ref b).Sucesso);
            Assert.IsTrue(InspecoesViewListInfo.TryObterInspecoesEmitidas(out lista).Sucesso);
            Assert.That(lista.Select(x => x.Id), Does.Contain(b.Id));

            // A cancelled inspection needs a reason. Until MotivoCancelamento is set the rule is
            // broken and the save fails.
            b.Situacao = SituacaoInspecaoEnum.Cancelada;
            StringAssert.Contains("Favor informar o motivo do cancelamento.", b.BrokenRulesCollection.ToString());
            Assert.IsFalse(Inspecao.TrySave(ref b).Sucesso);
            b.MotivoCancelamento = "Placa errada";
            b.PendenteCancelamentoWS = true;
            Assert.IsTrue(Inspecao.TrySave(ref b).Sucesso);
            Assert.IsTrue(InspecoesViewListInfo.TryObterInspecoesPedenteCancelamentoPorEmpresa(Empresa, out lista).Sucesso);
            Assert.That(lista.Select(x => x.Id), Does.Contain(b.Id));
            Assert.AreEqual("Placa errada", Inspecao.Get(b.Id).MotivoCancelamento);

            InspecaoPesquisa pesquisa = InspecaoPesquisa.New();
            pesquisa.SIVPP_OrdensServicoId = os;
            Assert.AreEqual(2, InspecoesViewListInfo.GetCount(pesquisa.GetFilter()));
            // "CA" is the search value that matches the cancelled situation.
            pesquisa.Situacao = "CA";
            Assert.AreEqual(b.Id, InspecoesViewListInfo.GetId(pesquisa.GetFilter()));
            Assert.AreEqual(SituacaoInspecaoEnum.Cancelada, InspecoesViewListInfo.GetById(b.Id)[0].Situacao);

            Assert.IsTrue(Inspecao.TryDelete(a.Id).Sucesso);
            Assert.AreEqual(0, InspecoesViewListInfo.GetById(a.Id).Count);
        }

        [Test]
        public void Inspecoes_CanceladasPendentesUltimasDaPlacaENaoEmitidas()
        {
            // The company's current pending-cancellation count. FirstOrDefault gives 0 when the
            // company has no row yet.
            int antes = InspecaoPendenteCancelamentoPorEmpresaViewListInfo.GetByEmpresaId(Empresa).Select(x => x.Quantidade).FirstOrDefault();
            string placa = OsTeste.Placa();
            Guid os;
            // A CIV and a CIPP inspection on two different orders with the same plate, both
            // concluded as approved.
            Inspecao a = Concluir(Abrir(OsTeste.NovoItem("CIV", placa, out os)), true);
            Inspecao b = Concluir(Abrir(OsTeste.NovoItem("CIPP", placa, out os)), true);

            List<InspecoesUltimasListInfo> ultimas;
            // The number caps the rows returned, newest first: 1 returns only the CIPP, and 5
            // returns b and then a.
            Assert.IsTrue(InspecoesUltimasListInfo.TryObterUltimaInspecosPorServico(placa, 1, out ultimas).Sucesso);
            Assert.AreEqual(new[] { "CIPP" }, ultimas.Select(x => x.TipoServico).ToArray());
            Assert.IsTrue(InspecoesUltimasListInfo.TryObterUltimaInspecosPorServico(placa, 5, out ultimas).Sucesso);
            Assert.AreEqual(new[] { b.Id, a.Id }, ultimas.Select(x => x.Id).ToArray());

            // Not emitted: listed by company only once an emission message gave them a resource value.
            InspecoesNaoEmitidasViewListInfo naoEmitidas;
            Assert.IsTrue(InspecoesNaoEmitidasViewListInfo.TryGetByEmpresaId(Empresa, out naoEmitidas).Sucesso);
            Assert.That(naoEmitidas.Select(x => x.InspecaoId), Does.Not.Contain(a.Id));
            // The date is an upper bound on the conclusion time. Inspections concluded today are
            // included with tomorrow's date but not with today's midnight.
            Assert.IsTrue(InspecoesNaoEmitidasViewListInfo.TryGetByEmpresaIdDataConclusao(Empresa, DateTime.Today.AddDays(1), out naoEmitidas).Sucesso);
            Assert.That(naoEmitidas.Select(x => x.InspecaoId), Does.Contain(a.Id).And.Contain(b.Id));
            Assert.IsTrue(InspecoesNaoEmitidasViewListInfo.TryGetByEmpresaIdDataConclusao(Empresa, DateTime.Today, out naoEmitidas).Sucesso);
            Assert.That(naoEmitidas.Select(x => x.InspecaoId), Does.Not.Contain(a.Id));
            InspecoesMensagem falha = InspecoesMensagensTests.NovaMensagem(a.Id, false);
            Assert.IsTrue(InspecoesNaoEmitidasViewListInfo.TryGetByEmpresaId(Empresa, out naoEmitidas).Sucesso);
            Assert.AreEqual(falha.ResourceValue, naoEmitidas.Single(x => x.InspecaoId == a.Id).ResourceValue);
            // Unlike the two-argument call above, this overload with an order lists a, which now
            // has a message, and leaves out b, which has none.
            Assert.IsTrue(InspecoesNaoEmitidasViewListInfo.TryGetByEmpresaIdDataConclusao(Empresa, DateTime.Today.AddDays(1), "ConclusaoDataHora DESC", out naoEmitidas).Sucesso);
            Assert.That(naoEmitidas.Select(x => x.InspecaoId), Does.Contain(a.Id).And.Not.Contain(b.Id));
            Assert.AreEqual("CIV", InspecoesNaoEmitidasViewListInfo.GetByInspecaoId(a.Id)[0].TipoServico);
            InspecaoPendenteEnvioPorEmpresaViewListInfo envio = InspecaoPendenteEnvioPorEmpresaViewListInfo.GetByEmpresaId(Empresa);
            // One row per inspection still to be sent: a with its failure, b with code 0.
            Assert.That(envio.Select(x => x.CodigoFalha + " " + x.DescricaoFalha), Does.Contain(falha.Codigo + " " + falha.Descricao).And.Contain("0 "));

            // Both inspections are cancelled with a reason containing the plate, so the cancelled
            // list can be narrowed to this test's rows.
            foreach (Inspecao i in new[] { a, b })
            {
                Inspecao c = i;
                c.Situacao = SituacaoInspecaoEnum.Cancelada;
                c.MotivoCancelamento = "Cancelada " + placa;
                c.PendenteCancelamentoWS = true;
                Assert.IsTrue(Inspecao.TrySave(ref c).Sucesso);
            }
            InspecoesCanceladasListInfo canceladas;
            Assert.IsTrue(InspecoesCanceladasListInfo.TryGet(out canceladas).Sucesso);
            var minhas = canceladas.Where(x => x.MotivoCancelamento == "Cancelada " + placa).ToList();
            // The types are sorted, so the check does not depend on the order the list returns.
            Assert.AreEqual(new[] { "CIPP", "CIV" }, minhas.Select(x => x.TipoServicoGarraria).OrderBy(x => x).ToArray());
            Assert.AreEqual(Empresa, minhas[0].EmpresaId);
            InspecoesCanceladasContadorListInfo contador;
            Assert.IsTrue(InspecoesCanceladasContadorListInfo.TryGet(out contador).Sucesso);
            // The counter row for this CNPJ grew by the two cancellations made here.
            Assert.AreEqual(antes + 2, contador.Single(x => x.EmpresaCnpj == "11.222.333/0001-81").Quantidade);
            InspecaoPendenteCancelamentoPorEmpresaViewListInfo cancelamento = InspecaoPendenteCancelamentoPorEmpresaViewListInfo.GetByEmpresaId(Empresa);
            Assert.AreEqual(antes + 2, cancelamento.Single().Quantidade);
            // The pending-cancellation row carries the code of a's failure message.
            Assert.AreEqual(falha.Codigo, cancelamento.Single().Codigo);

            // Each inspection is reloaded before the flag is cleared, and the count then returns
            // to its starting value.
            foreach (Inspecao i in new[] { a, b })
            {
                Inspecao c = Inspecao.Get(i.Id);
                c.PendenteCancelamentoWS = false;
                Assert.IsTrue(Inspecao.TrySave(ref c).Sucesso);
            }
            Assert.AreEqual(antes, InspecaoPendenteCancelamentoPorEmpresaViewListInfo.GetByEmpresaId(Empresa).Select(x => x.Quantidade).FirstOrDefault());
        }
    }

    /// <summary>Emission messages of an inspection: log, list, oldest date, purge.</summary>
    public class InspecoesMensagensTests : TesteBase
    {
        /// <summary>
        /// Saves an emission message with a random code from 100 to 999. Its resource value is "R-"
        /// plus ten hex digits, so each message has its own value.
        /// </summary>
        public static InspecoesMensagem NovaMensagem(Guid inspecao, bool sucesso)
        {
            InspecoesMensagem m = InspecoesMensagem.New(inspecao);
            m.Codigo = ControleTests.Numero(100, 999);
            m.Descricao = sucesso ? "Emitido" : "Falha de comunicação";
            m.MensagemTipo = sucesso ? "Info" : "Erro";
            m.ResourceValue = "R-" + Guid.NewGuid().ToString("N").Substring(0, 10);
            m.Sucesso = sucesso;
            Assert.IsTrue(InspecoesMensagem.TrySave(ref m).Sucesso);
            return m;
        }

        [Test]
        public void InspecoesMensagem_RegistroListaEExclusaoDasAntigas()
        {
            Guid inspecao = InspecoesTests.NovaInspecao().Id;
            InspecoesMensagem a = NovaMensagem(inspecao, false);
            System.Threading.Thread.Sleep(10); // b after a even at a datetime's 1/300 s
            InspecoesMensagem b = NovaMensagem(inspecao, true);
            // A message dated in 2001, older than the others, used for the date and purge checks.
            InspecoesMensagem antiga = InspecoesMensagem.New(inspecao);
            antiga.Descricao = "Antiga";
            antiga.MensagemTipo = "Info";
            antiga.RegistroDataHora = new DateTime(2001, 2, 3, 4, 5, 6);
            // ResourceValue is required, so the first save fails and the second, with a value,
            // succeeds.
            StringAssert.Contains("ResourceValue", antiga.BrokenRulesCollection.ToString());
            Assert.IsFalse(InspecoesMensagem.TrySave(ref antiga).Sucesso);
            antiga.ResourceValue = "R-antiga";
            Assert.IsTrue(InspecoesMensagem.TrySave(ref antiga).Sucesso);

            InspecoesMensagemPesquisa pesquisa = InspecoesMensagemPesquisa.New();
            pesquisa.SIVPP_InspecaoId = inspecao;
            Assert.AreEqual(3, InspecoesMensagemViewListInfo.GetCount(pesquisa.GetFilter()));
            // In ascending time order, the 2001 message comes first, followed by a and then b.
            Assert.AreEqual(new[] { antiga.Id, a.Id, b.Id }, InspecoesMensagemViewListInfo.Get(pesquisa.GetFilter(), "RegistroDataHora").Select(x => x.Id).ToArray());
            Assert.AreEqual("Falha de comunicação", InspecoesMensagem.Get(a.Id).Descricao);
            Assert.IsFalse(InspecoesMensagemViewListInfo.GetById(a.Id)[0].Sucesso);

            // Here the date returned for purging equals the 2001 message's date.
            Assert.AreEqual(antiga.RegistroDataHora, InspecoesMensagem.ObterDataParaExclusao());
            // Purging up to one second after 04:05:06 removes the 2001 message and keeps a and b.
            InspecoesMensagem.MensagensExclusao(antiga.RegistroDataHora.AddSeconds(1));
            Assert.AreEqual(new[] { a.Id, b.Id }, InspecoesMensagemViewListInfo.Get(pesquisa.GetFilter(), "RegistroDataHora").Select(x => x.Id).ToArray());

            Assert.IsTrue(InspecoesMensagem.TryDelete(a.Id).Sucesso);
            // After a is deleted, b is the only message left for the inspection.
            Assert.AreEqual(b.Id, InspecoesMensagemViewListInfo.GetId(pesquisa.GetFilter()));
        }
    }

    /// <summary>Photos waiting to be sent, with the time of their last failure.</summary>
    public class InspecoesFotosPendentesTests : TesteBase
    {
        [Test]
        public void FotoPendenteEnvio_PesquisaPorMensagemEPelaHoraDaFalha()
        {
            Guid inspecao = InspecoesTests.NovaInspecao().Id;
            string mensagem = Unico("Timeout");
            // A random second keeps the failure time from matching rows left by earlier runs.
            DateTime falha = new DateTime(2020, 5, 6, 7, 8, ControleTests.Numero(0, 59));
            Guid[] fotos = { Guid.NewGuid(), Guid.NewGuid() };
            // Two unsent photos with the same unique message, failing at falha and at falha plus
            // one minute.
            for (int i = 0; i < 2; i++)
                Sql("INSERT INTO SIVPP_Fotos (Id, SIVPP_InspecaoId, SIVPP_IncluidoUsuarioId, LocalizacaoCodigo, IncluidoDataHora, " +
                    "MensagemEmissaoFotoWS, FalhaEnvioDataHora) VALUES (@Id, @Inspecao, @Usuario, 'F1', NOW(3), @Mensagem, @Falha)",
                    "@Id", fotos[i], "@Inspecao", inspecao, "@Usuario", UsuarioId, "@Mensagem", mensagem, "@Falha", falha.AddMinutes(i));

            FotoPendenteEnvioPesquisa pesquisa = FotoPendenteEnvioPesquisa.New();
            pesquisa.MensagemEmissaoFotoWS = mensagem;
            pesquisa.EmpresaId = Empresa;
            FotoPendenteEnvioViewListInfo lista;
            Assert.IsTrue(FotoPendenteEnvioViewListInfo.TryGet(pesquisa.GetFilter(), "FalhaEnvioDataHora DESC", out lista).Sucesso);
            Assert.AreEqual(new[] { falha.AddMinutes(1), falha }, lista.Select(x => x.FalhaEnvioDataHora).ToArray());
            Assert.AreEqual(Empresa, lista[0].EmpresaId);
            Assert.AreEqual(2, FotoPendenteEnvioViewListInfo.GetCount(pesquisa.GetFilter()));
            // A lower bound one second after falha, in sortable "s" format, leaves only the later
            // photo. Its time is what GetFalhaEnvioDataHora returns.
            pesquisa.FalhaEnvioDataHoraDe = falha.AddSeconds(1).ToString("s");
            Assert.AreEqual(falha.AddMinutes(1), FotoPendenteEnvioViewListInfo.GetFalhaEnvioDataHora(pesquisa.GetFilter()).Date);
            // Searching by the exact first failure time returns only the first photo.
            Assert.IsTrue(FotoPendenteEnvioViewListInfo.TryGetByFalhaEnvioDataHora(new Csla.SmartDate(falha), out lista).Sucesso);
            Assert.AreEqual(falha, lista.Single().FalhaEnvioDataHora);

            // Once the later photo is marked as sent it drops out. The lower bound still excludes
            // the first photo, so the count is 0.
            Sql("UPDATE SIVPP_Fotos SET Enviada = TRUE WHERE Id = @Id", "@Id", fotos[1]);
            Assert.AreEqual(0, FotoPendenteEnvioViewListInfo.GetCount(pesquisa.GetFilter()));
            // The photo rows were inserted directly, so they are also removed directly.
            Sql("DELETE FROM SIVPP_Fotos WHERE SIVPP_InspecaoId = @Inspecao", "@Inspecao", inspecao);
        }
    }
}
