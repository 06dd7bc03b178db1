/*
 * Exercises service orders against the database, giving each test a company of its own so that
 * numbering and counts start fresh. The helpers build on one another. A company gets optional
 * numbering settings, a contact is made, an order is saved for that contact, and an item for a
 * service is saved on that order. The tests check order numbering, validation, search,
 * cancellation and deletion, and the rules for deleting a receipt. They also cover item discounts,
 * due dates and totals, and the reports of orders due, overdue orders, inspections per norm and
 * the consultation search. Grupo, UsuarioId and Empresa are members of the base class.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using NUnit.Framework;
using SIVPP.Library.Empresas.EmpresasDadosGarraria;
using SIVPP.Library.Inspecoes;
using SIVPP.Library.Listas;
using SIVPP.Library.OrdemServico;
using SIVPP.Library.OrdemServico.ConsultaOrdemServico;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.OrdemServico.OrdensServicoAVencer;
using SIVPP.Library.OrdemServico.OsVencida;
using SIVPP_Mensagens.ResourcesFile;
using Os = SIVPP.Library.OrdemServico.OrdemServico;

namespace SIVPP.Library.Tests
{
    /// <summary>Service orders, their items, consultations and reports.</summary>
    public class OrdemServicoTests : TesteBase
    {
        /// <summary>A company of its own, numbering its orders as "OS" + 5 digits + "-A" when numerada.</summary>
        internal static Guid NovaEmpresa(bool numerada)
        {
            // Inserts the row directly with a unique quick name, so companies made by different
            // tests never clash on it.
            Guid id = (Guid)RelatorioDados.Ins("Principal_Empresas", "Id", Guid.NewGuid(), "Principal_GruposGerenciaisId", Grupo,
                "NomeIdentificacaoRapida", Unico("E"), "NomeRazaoSocial", "Empresa de teste");
            // Only a numbered company gets prefix, suffix and digit count. With them the first
            // order becomes "OS00001-A", as the first test asserts.
            if (numerada)
            {
                var dados = EmpresaDadoGarraria.New(id);
                dados.PrefixoOs = "OS"; dados.SufixoOs = "-A"; dados.NumeroDigitosOs = 5;
                dados.Save();
            }
            return id;
        }

        /// <summary>
        /// Random.Next excludes its upper bound, so the document number is a nine-digit value from
        /// 100000000 to 999999998 followed by "-00".
        /// </summary>
        internal static Guid NovoContato(string nome)
        {
            return (Guid)RelatorioDados.Ins("Principal_Contatos", "Id", Guid.NewGuid(), "Principal_GrupoGerencialId", Grupo,
                "CPF_CNPJ", new Random().Next(100000000, 999999999) + "-00", "Nome_RazaoSocial", nome);
        }

        internal static Os NovaOs(Guid empresa, Guid contratante, string placa, DateTime? vencimento = null)
        {
            // The chassis is the plate with "9BW" in front. The final false means the order is not
            // equipment-only.
            Os os = Os.New(empresa, UsuarioId, placa, "9BW" + placa, false);
            // A new order is not valid without a contractor, so the contractor must be set before
            // the save. The same contact is also used as owner.
            os.Principal_ContatosContratanteId = contratante;
            os.Principal_ContatosProprietarioId = contratante;
            if (vencimento.HasValue) os.DataVencimento = vencimento.Value;
            // Asserting the save here makes a failing setup stop the test at once, before anything
            // is checked.
            Assert.IsTrue(Os.TrySave(ref os).Sucesso);
            return os;
        }

        internal static OrdemServicoItem NovoItem(Os os, Servico.Servico servico, decimal descontoReais)
        {
            // The item takes the order's id and its number. The order must already be saved, or it
            // has no number yet.
            var item = OrdemServicoItem.New(os.Id, os.Numero);
            item.TipoServico = servico.TipoServico;
            item.SIVPP_ServicosId = servico.Id;
            // Must run after the service id is set, because it copies that service's data into the
            // item for the given contractor. The discount is applied afterwards, on top of that
            // data.
            item.AtualizarDadosServico(os.Principal_ContatosContratanteId);
            item.DescontoReais = descontoReais;
            return item.Save();
        }

        [Test]
        public void Os_NumeroPrismaContratanteEPesquisa()
        {
            Guid empresa = NovaEmpresa(true), contratante = NovoContato("Transportes Alfa");
            // Only a company with an order digit count set passes this check. The company made
            // without numbering fails it.
            Assert.IsTrue(Os.ValidaNumeroGigitosOs(empresa));
            Assert.IsFalse(Os.ValidaNumeroGigitosOs(NovaEmpresa(false)));

            Os a = Os.New(empresa, UsuarioId, "ABC1234", "9BWABC1234", false);
            // The Prisma number is assigned as soon as the order is created, before any save: 1
            // here and 2 for the second order of the same company.
            Assert.AreEqual(1, a.Prisma);
            StringAssert.Contains("O contratante deve ser selecionado", a.BrokenRulesCollection.ToString());
            // The last argument of New marks the order as equipment-only.
            Assert.IsTrue(Os.New(empresa, UsuarioId, "EQP1234", "9BWEQP1234", true).ApenasEquipamento);
            a.Principal_ContatosContratanteId = contratante;
            Assert.IsTrue(Os.TrySave(ref a).Sucesso);
            Os b = NovaOs(empresa, contratante, "XYZ9876");
            // The first saved order gets sequence 1, padded to five digits between prefix and
            // suffix. The second gets sequence 2, so it becomes "OS00002-A".
            Assert.AreEqual("OS00001-A", a.Numero);
            Assert.AreEqual(2, b.NumeroSequencialOs);
            Assert.AreEqual("OS00002-A", b.Numero);
            Assert.AreEqual(2, b.Prisma);
            // Read back from the database, the contractor name is shown with something in front of
            // the contact's name and " - " between them.
            StringAssert.EndsWith(" - Transportes Alfa", Os.Get(b.Id).ContratanteNome);

            Assert.AreEqual(2, OrdemServicoViewListInfo.GetByEmpresaId(empresa).Count);
            Assert.AreEqual(b.Id, OrdemServicoViewListInfo.GetAbertaByPlacaChassi(empresa, "XYZ9876", "").Single().Id);
            // An open order for another company, with a plate of its own. It lets the next line
            // show that a search with empty plate and chassis still keeps to this company.
            NovaOs(NovaEmpresa(true), contratante, "OUT1234");
            Assert.AreEqual(2, OrdemServicoViewListInfo.GetAbertaByPlacaChassi(empresa, "", "").Count, "só as abertas da empresa");
            OrdemServicoViewListInfo lista;
            Assert.IsTrue(OrdemServicoViewListInfo.TryGetPorNumeroOs("OS00001-A", out lista).Sucesso);
            Assert.IsTrue(lista.Any(x => x.Id == a.Id));
            var pesquisa = OrdemServicoPesquisa.New(Grupo);
            pesquisa.Principal_EmpresasId = empresa; pesquisa.Contratante = "Alfa";
            // The contractor filter matches part of the name: "Alfa" finds both orders of this
            // contact.
            Assert.AreEqual(2, OrdemServicoViewListInfo.GetCount(pesquisa));
            Assert.AreEqual("Transportes Alfa", OrdemServicoViewListInfo.GetById(a.Id)[0].Contratante);

            b.Cancelado = true;
            // Cancelling makes a motive required, so the order is invalid until one is given.
            Assert.IsFalse(b.IsValid, "cancelada sem motivo");
            b.CanceladoMotivo = "Desistência";
            a.Situacao = StatusOrdemServicoEnum.Concluida;
            Assert.IsTrue(Os.TrySave(ref b).Sucesso);
            Assert.IsTrue(Os.TrySave(ref a).Sucesso);
            // Only order a was set to Concluida. The cancelled order b is not counted.
            Assert.AreEqual(1, OrdemServicoViewListInfo.GetCountConcluidas(empresa));
            Assert.IsTrue(Os.Get(b.Id).Cancelado);

            // The second argument decides the result: 0 lets the cancel go ahead, while 2 returns
            // the message telling the user to delete the entries first.
            Assert.IsTrue(Os.VerificaSePodeCancelarOS(b, 0).Sucesso);
            Assert.AreEqual(MensagemAlerta.SIVPPExcluirLancamentosAntesDeCancelarOS, Os.VerificaSePodeCancelarOS(b, 2).Descricao);

            // With no items on b, the delete succeeds and the view returns nothing for its id.
            Os.Delete(b.Id);
            Assert.AreEqual(0, OrdemServicoViewListInfo.GetById(b.Id).Count);
        }

        [Test]
        public void Os_RecebimentoSoExcluidoForaDeContaDeCapitalSemBoletoAtivo()
        {
            // Two accounts, a capital one and a checking one, and two entries: sequence 7 on the
            // checking account with a boleto, and sequence 8 on the capital account.
            Guid capital = Guid.NewGuid(), corrente = Guid.NewGuid(), l1 = Guid.NewGuid(), l2 = Guid.NewGuid();
            using (var cn = new SqlConnection(Database.FinanceiroConnection))
            using (SqlCommand cm = cn.CreateCommand())
            {
                // Written directly to the financial database, since these rows only exist there.
                // Parameters are bound by name from the tuple list below.
                cm.CommandText = "INSERT INTO Financeiro_Contas (Id, ContaTipo) VALUES (@C, 'ContaCapital'), (@D, 'ContaCorrente'); " +
                    "INSERT INTO Financeiro_Lancamentos (Id, Principal_EmpresasId, Sequencia, ContaControleId) VALUES (@L1, @E, 7, @D), (@L2, @E, 8, @C); " +
                    "INSERT INTO Financeiro_LancamentosBoletos (Id, LancamentoId) VALUES (@B, @L1)";
                foreach (var p in new[] { Tuple.Create("@C", capital), Tuple.Create("@D", corrente), Tuple.Create("@L1", l1),
                    Tuple.Create("@L2", l2), Tuple.Create("@E", Empresa), Tuple.Create("@B", Guid.NewGuid()) })
                    cm.Parameters.AddWithValue(p.Item1, p.Item2);
                cn.Open();
                cm.ExecuteNonQuery();
            }
            // The entry on the capital account is refused, and the message carries its sequence 8.
            Assert.AreEqual(string.Format(MensagemAlerta.SIVPPNaoExcluiLancamentoEmContaDeCapital, "Não é possível excluir", 8, ""),
                Os.VerificaSePodeExcluirRecebimentoSIVPP(l2).Descricao);
            // A random id matches no entry, so the check fails.
            Assert.IsFalse(Os.VerificaSePodeExcluirRecebimentoSIVPP(Guid.NewGuid()).Sucesso, "título inexistente");
            // With the financial system switched off, an active boleto does not block the delete.
            // Switched on, the same entry is refused with its sequence 7.
            Parametros.Parametro.Parametros.UtilizaSistemaFinanceiro = false;
            Assert.IsTrue(Os.VerificaSePodeExcluirRecebimentoSIVPP(l1).Sucesso, "boleto ativo sem o sistema financeiro");
            Parametros.Parametro.Parametros.UtilizaSistemaFinanceiro = true;
            try
            {
                Assert.AreEqual(string.Format(MensagemAlerta.SIVPPNaoExcluiLancamentoComBoletoAtivo, "Não é possível excluir", 7, ""),
                    Os.VerificaSePodeExcluirRecebimentoSIVPP(l1).Descricao);
            }
            finally
            {
                // The parameter flags are one shared instance. Renewing it in finally keeps the
                // changed flag from leaking into later tests, even when the assert fails.
                Parametros.Parametro.RenovarInstancia();
            }
        }

        [Test]
        public void Itens_ValoresDescontosVencimentoTotaisEServicoRepetido()
        {
            Guid empresa = NovaEmpresa(true), contratante = NovoContato("Cliente Itens");
            Os os = NovaOs(empresa, contratante, "ITE1000");
            var s1 = ServicoTests.NovoServico(Unico("Lavagem"), "OUTROS").Save();
            var s2 = ServicoTests.NovoServico(Unico("Vistoria"), "OUTROS");
            // A validity of 0 days and 1 month gives this service's items a due date one calendar
            // month after the order opens.
            s2.Valor = 150m; s2.ValidadeDia = 0; s2.ValidadeMes = 1;
            s2 = s2.Save();

            // An unsaved item that takes the first service's data. A 25 discount breaks the rule,
            // and the message names R$ 20 as the limit.
            var acima = OrdemServicoItem.New(os.Id, os.Numero);
            acima.TipoServico = "OUTROS"; acima.SIVPP_ServicosId = s1.Id;
            acima.AtualizarDadosServico(contratante);
            acima.DescontoReais = 25m;
            StringAssert.Contains("R$ 20", acima.BrokenRulesCollection.ToString());
            var a = NovoItem(os, s1, 20m);
            var b = NovoItem(os, s2, 0m);
            // The net value 180 after a 20 discount means a gross value of 200. Desconto reads
            // back as 10, that is 20 of 200 as a percentage.
            Assert.AreEqual(180m, a.ValorLiquido);
            Assert.AreEqual(10m, OrdemServicoItem.Get(a.Id).Desconto);
            // The service's limit is changed behind the item. Reloaded, the saved item is checked
            // against the new limit of 5 and is invalid.
            Sql("UPDATE SIVPP_Servicos SET DescontoMaximo = 5 WHERE Id = @Id", "@Id", s1.Id);
            Assert.IsFalse(OrdemServicoItem.Get(a.Id).IsValid, "desconto acima do limite atual do serviço");
            // The first service keeps its default validity, which gives 30 days. The second gives
            // one month, from its settings above.
            Assert.AreEqual(os.DataAbertura.AddDays(30).Date, a.DataVencimento.Date);
            Assert.AreEqual(os.DataAbertura.AddMonths(1).Date, b.DataVencimento.Date);

            var itens = OrdemServicoItemViewListInfo.GetByOrdemServicoId(os.Id);
            // The gross total is 200 + 150 = 350. The net total takes off the 20 discount, giving
            // 330.
            Assert.AreEqual(350m, itens.ObterValorTotalServicos());
            Assert.AreEqual(330m, itens.ObterValorLiquidoTotalServicos());
            Assert.AreEqual(s2.Descricao, OrdemServicoItemViewListInfo.GetById(b.Id)[0].NomeServico);
            OrdemServicoItemViewListInfo porNumero;
            Assert.IsTrue(OrdemServicoItemViewListInfo.TryGetByOrdemServicoNumero(os.Numero, out porNumero).Sucesso);

            // Totals per service over today and tomorrow. Each item counts once under its service
            // name.
            var totais = OrdemServicoItemTotalViewListInfo.GetBy(empresa, DateTime.Today, DateTime.Today.AddDays(1));
            Assert.AreEqual(180m, totais.Single(x => x.NomeServico == s1.Descricao).Valor);
            Assert.AreEqual(1, totais.Single(x => x.NomeServico == s2.Descricao).Quantidade);

            // A second item for the same service on the same order. The unique index rejects it on
            // save, and that message is turned into a DatabaseValidationException.
            var repetido = OrdemServicoItem.New(os.Id, os.Numero);
            repetido.TipoServico = "OUTROS"; repetido.SIVPP_ServicosId = s1.Id;
            StringAssert.Contains(MensagemRestricao.IX_SIVPP_OrdensServicoItens_Servico,
                Assert.Throws<Csla.DatabaseValidationException>(() => repetido.Save()).Message);
            // An order that still has items cannot be deleted. The foreign key message includes
            // the order number.
            StringAssert.Contains(string.Format(MensagemRestricao.FK_SIVPP_OrdensServicoItens_SIVPP_OrdensServico_Exclusao, os.Numero),
                Assert.Throws<Csla.DatabaseValidationException>(() => Os.Delete(os.Id)).Message);

            b = OrdemServicoItem.Get(b.Id);
            // With the item cancelled and its value zeroed, only item a's 180 is left in the
            // order's receipt value.
            b.DescontoReais = 10m; b.Valor = 0m;
            b.Situacao = StatusOrdemServicoItemEnum.Cancelada;
            b.Save();
            Assert.AreEqual(180m, OrdemServicoViewListInfo.GetById(os.Id)[0].RecebimentoValor);
            // Both items are deleted, so the list by order comes back empty.
            OrdemServicoItem.Delete(a.Id); OrdemServicoItem.Delete(b.Id);
            Assert.AreEqual(0, OrdemServicoItemViewListInfo.GetByOrdemServicoId(os.Id).Count);
        }

        /// <summary>
        /// The due date is written with ToString and read back as text, so the culture is fixed for
        /// the parse to be the same on every machine.
        /// </summary>
        [Test, SetCulture("pt-BR")]
        public void Relatorios_AVencerVencidasEInspecoesPorNorma()
        {
            Guid empresa = NovaEmpresa(true), contratante = NovoContato("Cliente Prazo");
            Os vence = NovaOs(empresa, contratante, "VEN1000", DateTime.Today.AddDays(20));
            // Due three days ago, so it is the only overdue order of this company.
            Os vencida = NovaOs(empresa, contratante, "VEN2000", DateTime.Today.AddDays(-3));
            var cipp = ServicoTests.NovoServico(Unico("Cipp"), "OUTROS");
            cipp.Normas.Assign("RTQ 7c");
            cipp = cipp.Save();
            var civ = ServicoTests.NovoServico(Unico("Civ"), "CIV");
            // A CIV service with a norm and a group. AtualizarValidacao is called after both are
            // assigned and before the save.
            civ.Normas.Assign("RTQ 1c"); civ.Grupos.Assign("G"); civ.AtualizarValidacao();
            civ = civ.Save();
            var i1 = NovoItem(vence, cipp, 0m);
            var i2 = NovoItem(vence, civ, 0m);

            var pesquisa = OrdemServicoAVencerPesquisa.New(empresa);
            // The filter takes the due date as text. Orders due in the same month are selected,
            // and this order's two items count 2.
            pesquisa.Vencimento = vence.DataVencimento.ToString();
            RelatorioOrdemServicoAVencer relatorio;
            Assert.IsTrue(RelatorioOrdemServicoAVencer.GetOrdemServicoAVencerItens(pesquisa, out relatorio).Sucesso);
            var linha = relatorio.RelatorioItensOrdemServicoAVencer.Single();
            Assert.AreEqual(vence.Numero, linha.NumeroOs);
            // The order's value sums both of its items, and PossuiCiv is set because one of them
            // is a CIV service.
            Assert.AreEqual(400m, linha.ValorOs);
            Assert.IsTrue(linha.PossuiCiv);
            Assert.AreEqual(2, OrdemServicoAVencerViewListInfo.GetCount(pesquisa.GetFilter()));
            Assert.AreEqual(vence.Numero, OrdemServicoAVencerViewListInfo.GetNumeroOs(pesquisa.GetFilter()));
            // The first day of the month after the due month. An order due then stays out of the
            // first month's count and is the only one found when the filter moves to that month.
            DateTime proximoMes = new DateTime(vence.DataVencimento.Year, vence.DataVencimento.Month, 1).AddMonths(1);
            Os dia1 = NovaOs(empresa, NovoContato("Cliente Dia 1"), "VEN3000", proximoMes);
            NovoItem(dia1, cipp, 0m);
            Assert.AreEqual(2, OrdemServicoAVencerViewListInfo.GetCount(pesquisa.GetFilter()), "vence no dia 1 do mês seguinte");
            pesquisa.Vencimento = proximoMes.ToString();
            Assert.AreEqual(dia1.Numero, OrdemServicoAVencerViewListInfo.GetNumeroOs(pesquisa.GetFilter()));
            pesquisa.Vencimento = "março"; // not a date: no condition, as with the other dates
            // With no date condition, the three items of the company's orders are counted. The
            // overdue order has no items.
            Assert.AreEqual(3, OrdemServicoAVencerViewListInfo.GetCount(pesquisa.GetFilter()));

            var vencidas = OsVencidaPesquisa.New();
            vencidas.Principal_EmpresasId = empresa;
            Assert.AreEqual(vencida.Id, OsVencidaViewListInfo.Get(vencidas).Single().Id);
            Assert.AreEqual(vencida.Numero, OsVencidaViewListInfo.GetById(vencida.Id)[0].NumeroOs);

            // Item i1, of the 7c service, is approved and item i2, of the 1c CIV service, is
            // failed. This gives one approval and one failure in the per-norm counts below.
            foreach (var par in new[] { Tuple.Create(i1, true), Tuple.Create(i2, false) })
            {
                Inspecao ins = Inspecao.New(par.Item1.Id, UsuarioId, "1.0");
                ins.Situacao = SituacaoInspecaoEnum.Finalizada; ins.Aprovado = par.Item2;
                ins.ConclusaoDataHora = DateTime.Now; ins.SIVPP_UsuarioConclusaoId = UsuarioId;
                Assert.IsTrue(Inspecao.TrySave(ref ins).Sucesso);
            }
            int mes = DateTime.Now.Month, ano = DateTime.Now.Year;
            // Asks for one month range in one year, which yields a single row for the company.
            var qtde = RelatorioInspecaoQtdeViewListInfo.GetByPeriodo(empresa, mes, mes, ano, ano).Single();
            Assert.AreEqual(1, qtde.Rtq7cAprovado);
            Assert.AreEqual(1, qtde.Rtq1cReprovado);
            Assert.AreEqual(0, qtde.Rtq1cAprovado);
            Assert.AreEqual(1, qtde.TotalAprovadas);
            Assert.AreEqual(1, qtde.TotalReprovadas);
            // A period across a year: December of last year to January of next year holds this month.
            Assert.AreEqual(1, RelatorioInspecaoQtdeViewListInfo.GetByPeriodo(empresa, 12, 1, ano - 1, ano + 1).Count);

            // The contractor filter "Prazo" matches only this test's first contact. The order made
            // for another contact is left out.
            var consulta = ConsultaOrdemServicoPesquisa.New(Grupo);
            consulta.Principal_EmpresasId = empresa; consulta.Contratante = "Prazo";
            // The overdue order was created after the one still due, so it has the higher sequence
            // and comes first in descending order.
            CollectionAssert.AreEqual(new[] { vencida.Id, vence.Id }, ConsultaOrdemServicoViewListInfo.Get(consulta.GetFilter(), "NumeroSequencialOs DESC").Select(x => x.Id));
            Assert.AreEqual(vence.NumeroSequencialOs, ConsultaOrdemServicoViewListInfo.GetById(vence.Id).Single().NumeroSequencialOs);
            // Page 1 with one row per page. TotalRowCount still reports both matching orders.
            var pagina = ConsultaOrdemServicoViewListInfo.Get(consulta.GetFilter(), "NumeroSequencialOs DESC", 1, 1);
            Assert.AreEqual(1, pagina.Count);
            Assert.AreEqual(2, pagina.TotalRowCount);
            string numeroCiv = Unico("CIV");
            // A vehicle is attached to the order first, then a CIV row linking order, item and
            // inspector. The CIV number filter then finds only this order.
            OsTeste.NovoVeiculo(vence.Id);
            RelatorioDados.Ins("SIVPP_CIV", "Id", Guid.NewGuid(), "Principal_EmpresasId", empresa, "SIVPP_OrdensServicoId", vence.Id, "SIVPP_OrdensServicoItensId", i2.Id,
                "NumeroCIV", numeroCiv, "SIVPP_ResponsaveisInspecaoInsId", Inspetor, "SIVPP_ResponsaveisInspecaoRTId", Inspetor);
            consulta.NumeroCIV = numeroCiv;
            Assert.AreEqual(vence.Id, ConsultaOrdemServicoViewListInfo.Get(consulta.GetFilter()).Single().Id);
            string avisada = null;
            // The handler records the last property name raised. Setting Numero must raise it
            // under "Numero".
            consulta.PropertyChanged += (s, e) => avisada = e.PropertyName;
            consulta.Numero = vence.Numero;
            Assert.AreEqual("Numero", avisada);
        }
    }
}
