/*
 * Tests the company-related business objects: access points, alerts, extra data, accreditation
 * data, web-service login, operating parameters and photo parameters. EmpresasTesteBase gives each
 * fixture fresh companies inserted directly into the companies table with SQL, random digit
 * strings and check-digit-valid CPFs. Each test creates its own rows, drives them through the
 * objects' New, TrySave, Get, delete and list methods, and checks the values read back. Parametro
 * and ParametrosFoto keep a current instance between calls, and tests that change it call
 * RenovarInstancia afterwards. The access-point test saves a parameter that, as ParametrosTests
 * shows, becomes that instance.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Csla;
using NUnit.Framework;
using SIVPP.Library.Acessos;
using SIVPP.Library.Alertas;
using SIVPP.Library.Empresas.DadosAdicionais;
using SIVPP.Library.Empresas.EmpresasDadosGarraria;
using SIVPP.Library.Empresas.EmpresasWebServiceLogin;
using SIVPP.Library.Parametros;
using SIVPP.Library.ParametrosFotos;
using SIVPP_Mensagens.ResourcesFile;

namespace SIVPP.Library.Tests
{
    /// <summary>Base of the company fixtures: companies of their own and CPFs.</summary>
    public abstract class EmpresasTesteBase : TesteBase
    {
        private static readonly Random Sorteio = new Random();

        protected static string Digitos(int n)
        {
            // Any length works; leading zeros are kept because the result is a string.
            return string.Concat(Enumerable.Range(0, n).Select(i => Sorteio.Next(10)));
        }

        /// <summary>A company (written by PrincipalLibrary, not by this library) of the seed group; its CNPJ in cnpj.</summary>
        protected static Guid NovaEmpresa(out string cnpj)
        {
            Guid id = Guid.NewGuid();
            // Shaped like a masked CNPJ with branch 0001, but all other digits, including the last
            // two, are random.
            cnpj = Digitos(2) + "." + Digitos(3) + "." + Digitos(3) + "/0001-" + Digitos(2);
            // Raw SQL insert under the base class's Grupo; the same generated name fills both the
            // short name and the legal name.
            Sql("INSERT INTO Principal_Empresas (Id, Principal_GruposGerenciaisId, NomeIdentificacaoRapida, NomeRazaoSocial, CpfCnpj, DataCadastro) " +
                "VALUES (@Id, @Grupo, @Nome, @Nome, @Cnpj, @Data)", "@Id", id, "@Grupo", Grupo, "@Nome", Unico("Empresa"), "@Cnpj", cnpj, "@Data", DateTime.Now);
            return id;
        }

        /// <summary>
        /// Overload for callers that don't need the CNPJ.
        /// </summary>
        protected static Guid NovaEmpresa() { string cnpj; return NovaEmpresa(out cnpj); }

        protected static string NovoCpf()
        {
            int[] d = new int[11];
            // Nine random digits, followed by two computed check digits.
            for (int i = 0; i < 9; i++) d[i] = Sorteio.Next(10);
            for (int j = 9; j < 11; j++)
            {
                int s = 0;
                // Weights for check digit j run from j+1 down to 2. The digit is the sum times 10,
                // mod 11, mod 10, so a remainder of 10 becomes 0. For example, 123456789 sums to
                // 210 and 2100 mod 11 = 10, giving 0; then 255 and 2550 mod 11 = 9, giving
                // 123.456.789-09.
                for (int i = 0; i < j; i++) s += d[i] * (j + 1 - i);
                d[j] = s * 10 % 11 % 10;
            }
            return string.Format("{0}{1}{2}.{3}{4}{5}.{6}{7}{8}-{9}{10}", d.Cast<object>().ToArray());
        }
    }

    /// <summary>Access points: query and reachability.</summary>
    public class AcessosTests : EmpresasTesteBase
    {
        /// <summary>
        /// Inserts an access-point row directly. The region is "Regiao " plus the priority, the
        /// protocol is http, and the news flag is set only when the row is inactive.
        /// </summary>
        private static Guid NovoAcesso(string endereco, int prioridade, bool ativo, bool webService, bool storage)
        {
            Guid id = Guid.NewGuid();
            Sql("INSERT INTO SIVPP_Acessos (AcessoId, Regiao, Nome, Protocolo, Endereco, Prioridade, Situacao, WSStorage, SIVPPWebService, AcessoSIVPPNews) " +
                "VALUES (@Id, @Regiao, @Nome, 'http', @Endereco, @Prioridade, @Ativo, @Storage, @Web, @News)", "@Id", id, "@Regiao", "Regiao " + prioridade,
                "@Nome", Unico("Acesso"), "@Endereco", endereco, "@Prioridade", prioridade, "@Ativo", ativo, "@Storage", storage, "@Web", webService, "@News", !ativo);
            return id;
        }

        [Test]
        public void Acessos_ConsultaPorTipoPrioridadeEDisponibilidade()
        {
            // Port 0 lets the OS pick a free loopback port. The first listener stays up for the
            // whole test so its address answers. The second is started only to learn a free port
            // and is then stopped, leaving no listener on that address.
            var aberta = new TcpListener(IPAddress.Loopback, 0);
            var fechada = new TcpListener(IPAddress.Loopback, 0);
            aberta.Start();
            fechada.Start();
            int portaFechada = ((IPEndPoint)fechada.LocalEndpoint).Port;
            fechada.Stop();
            // a is listening, priority 90001, active and web service only; b is on the closed
            // port, priority 90000, active and storage only; the third row is inactive and has
            // both flags.
            Guid a = NovoAcesso("127.0.0.1:" + ((IPEndPoint)aberta.LocalEndpoint).Port, 90001, true, true, false);
            Guid b = NovoAcesso("127.0.0.1:" + portaFechada, 90000, true, false, true);
            Guid inativo = NovoAcesso("127.0.0.1:1", 89999, false, true, true);
            try
            {
                var meus = new[] { a, b, inativo };
                // Rows from other data are filtered out with meus. The active list leaves out the
                // inactive row and puts b (90000) before a (90001), so it is ordered by ascending
                // priority.
                CollectionAssert.AreEqual(new[] { b, a }, AcessoViewListInfo.GetAcessosAtivos().Select(x => x.AcessoId).Where(meus.Contains));
                // The web-service and storage lists also drop the inactive row, even though it has
                // both flags set.
                CollectionAssert.AreEqual(new[] { a }, AcessoViewListInfo.GetAcessosSIVPPWebService().Select(x => x.AcessoId).Where(meus.Contains));
                CollectionAssert.AreEqual(new[] { b }, AcessoViewListInfo.GetAcessosWSStorage().Select(x => x.AcessoId).Where(meus.Contains));
                // Lookup by id returns the row whatever its status.
                CollectionAssert.AreEqual(new[] { inativo }, AcessoViewListInfo.GetByAcessoId(inativo).Select(x => x.AcessoId));
                // Only the inactive row has the news flag, and the news list does not return it.
                Assert.IsFalse(AcessoViewListInfo.GetAcessosSIVPPNews().Any(x => meus.Contains(x.AcessoId)));
                Assert.AreEqual("Regiao 90001", AcessoViewListInfo.GetRegiao(string.Format("AcessoId = '{0}'", a)));
                Assert.AreEqual(1, AcessoViewListInfo.GetCount(string.Format("AcessoId = '{0}'", a)));
                AcessoViewListInfo lista = AcessoViewListInfo.GetAcessosAtivos();
                // The returned list starts with the given id.
                Assert.AreEqual(a, AcessoViewListInfo.OrdenarPorAcessoId(a, lista)[0].AcessoId);
                // The formatted address is the protocol, "://", the stored address and a trailing
                // slash.
                Assert.AreEqual("http://127.0.0.1:" + portaFechada + "/", lista.FindBy(b).EnderecoFormatado);

                // The company's access point is marked; only the listening address answers.
                Parametro parametro = Parametro.New(NovaEmpresa());
                parametro.SIVPP_AcessoId = a;
                Ok(Parametro.TrySave(ref parametro));
                AcessosList acessos = AcessosList.Get();
                AcessosChild ca = acessos.Single(x => x.Id == a), cb = acessos.Single(x => x.Id == b);
                // a answers, so its response time is positive; b has no listener and shows the
                // no-answer text.
                Assert.IsTrue(ca.Selecionado && ca.TempoResposta > 0);
                Assert.IsFalse(cb.Selecionado);
                Assert.AreEqual("Sem resposta", cb.TempoRespostaString);
                double tempo;
                // A bare string with no protocol is reported as unavailable.
                Assert.IsFalse(DisponibilidadeAcesso.VerificarDisponibilidade("endereco-sem-protocolo", out tempo));
                Assert.IsTrue(DisponibilidadeAcesso.VerificarDisponibilidade(lista.FindBy(a), out tempo), "o acesso dá o endereço com protocolo");
                Assert.IsFalse(DisponibilidadeAcesso.VerificarDisponibilidade(lista.FindBy(b), out tempo));
            }
            finally
            {
                // Runs even when an assertion fails: restores the parameter instance changed
                // above, removes the three access rows and closes the open listener.
                Parametro.RenovarInstancia();
                Sql("DELETE FROM SIVPP_Acessos WHERE AcessoId IN (@A, @B, @C)", "@A", a, "@B", b, "@C", inativo);
                aberta.Stop();
            }
        }
    }

    /// <summary>Alerts of a company.</summary>
    public class AlertasTests : EmpresasTesteBase
    {
        private static Alerta Salvar(Guid empresa, string origem, DateTime validade)
        {
            // Saves an alert for the company with a unique description; the origin and validity
            // decide which views list it.
            Alerta alerta = Alerta.New();
            alerta.EmpresaId = empresa;
            alerta.Descricao = Unico("Alerta " + origem);
            alerta.CriadoNomeMaquina = Environment.MachineName;
            alerta.ValidadeDataHora = validade;
            alerta.Origem = origem;
            Ok(Alerta.TrySave(ref alerta));
            return alerta;
        }

        [Test]
        public void Alertas_PendentesDoDiaReconhecimentoEExclusaoDosVencidos()
        {
            Guid empresa = NovaEmpresa();
            // mv and ws are valid until tomorrow; the VG alert expired yesterday.
            Alerta mv = Salvar(empresa, "MV", DateTime.Now.AddDays(1)), ws = Salvar(empresa, "WS", DateTime.Now.AddDays(1));
            Alerta vencido = Salvar(empresa, "VG", DateTime.Now.AddDays(-1));

            // The pending list holds only the MV alert, without ws or the expired one.
            CollectionAssert.AreEqual(new[] { mv.Id }, AlertaViewListInfo.GetAlertarPendentesByEmpresaId(empresa).Select(x => x.Id));
            AlertaViewListInfo lista;
            // The WS-of-the-day list holds only ws, and the active list holds both unexpired
            // alerts, while GetByEmpresaId below returns all three.
            Assert.IsTrue(AlertaViewListInfo.TryGetAlertasWSDoDia(empresa, out lista).Sucesso);
            CollectionAssert.AreEqual(new[] { ws.Id }, lista.Select(x => x.Id));
            Assert.IsTrue(AlertaViewListInfo.TryGetAtivosByEmpresaId(empresa, out lista).Sucesso);
            CollectionAssert.AreEquivalent(new[] { mv.Id, ws.Id }, lista.Select(x => x.Id));
            Assert.AreEqual(3, AlertaViewListInfo.GetByEmpresaId(empresa).Count);

            // Acknowledging mv removes it from the pending list.
            mv = Alerta.Get(mv.Id);
            mv.Reconhecido = true;
            mv.ReconhecidoUsuarioNome = Usuario;
            Ok(Alerta.TrySave(ref mv));
            Assert.IsTrue(Alerta.Get(mv.Id).Reconhecido);
            Assert.AreEqual(0, AlertaViewListInfo.GetAlertarPendentesByEmpresaId(empresa).Count);

            // With no company and no description, the save fails.
            Alerta semDescricao = Alerta.New();
            semDescricao.CriadoNomeMaquina = Environment.MachineName;
            Assert.IsFalse(Alerta.TrySave(ref semDescricao).Sucesso);

            // Deletes alerts expired as of now across all companies, so other data can push the
            // count above one. Afterwards this company keeps mv, which is acknowledged, and ws,
            // and loses only the expired alert.
            Assert.GreaterOrEqual(Alerta.Delete(DateTime.Now), 1);
            CollectionAssert.AreEquivalent(new[] { mv.Id, ws.Id }, AlertaViewListInfo.GetByEmpresaId(empresa).Select(x => x.Id));
        }

        [Test]
        public void Alertas_ExclusaoPeloProprioAlertaRemoveSoEle()
        {
            Guid empresa = NovaEmpresa();
            Alerta alerta = Salvar(empresa, "MV", DateTime.Now.AddDays(1)), outro = Salvar(empresa, "MV", DateTime.Now.AddDays(1));

            alerta = Alerta.Get(alerta.Id);
            // Marks the fetched object for deletion; the row is removed only when Save runs, and
            // the company's other alert stays.
            alerta.Delete();
            alerta.Save();
            CollectionAssert.AreEqual(new[] { outro.Id }, AlertaViewListInfo.GetByEmpresaId(empresa).Select(x => x.Id));
        }
    }

    /// <summary>Company extra data, accreditation data and web-service login.</summary>
    public class EmpresasTests : EmpresasTesteBase
    {
        [Test]
        public void Empresas_DadosAdicionaisPorUnidade()
        {
            Guid e1 = NovaEmpresa(), e2 = NovaEmpresa();
            foreach (Guid e in new[] { e1, e2 })
            {
                // Extra data is keyed by the company id: New, Get and TryDelete all take it.
                EmpresaDadosAdicionais dados = EmpresaDadosAdicionais.New(e);
                // The value differs per company (the first four characters of its id), so the
                // read-back below proves the right row came back.
                dados.Explosimetro = "EXP " + e.ToString().Substring(0, 4);
                dados.ExplosimetroUltimaCalibracao = new DateTime(2024, 3, 1);
                Ok(EmpresaDadosAdicionais.TrySave(ref dados));
            }
            Assert.AreEqual(2, EmpresaDadosAdicionaisViewListInfo.GetCount(string.Format("UnidadeOrganizacionalId IN ('{0}', '{1}')", e1, e2)));
            var item = EmpresaDadosAdicionaisViewListInfo.GetByUnidadeOrganizacionalId(e2).Single();
            Assert.AreEqual("EXP " + e2.ToString().Substring(0, 4), item.Explosimetro);
            // The filter selects e1's row, and the method returns its unit id.
            Assert.AreEqual(e1, EmpresaDadosAdicionaisViewListInfo.GetUnidadeOrganizacionalId(string.Format("UnidadeOrganizacionalId = '{0}'", e1)));

            EmpresaDadosAdicionais d1 = EmpresaDadosAdicionais.Get(e1);
            Assert.AreEqual(new DateTime(2024, 3, 1), d1.ExplosimetroUltimaCalibracao);
            d1.Caldeira = "Caldeira 2";
            Ok(EmpresaDadosAdicionais.TrySave(ref d1));
            Assert.AreEqual("Caldeira 2", EmpresaDadosAdicionais.Get(e1).Caldeira);
            // A 101-character value breaks a rule, so TrySave reports failure.
            d1.Oximetro = new string('x', 101);
            Assert.IsFalse(EmpresaDadosAdicionais.TrySave(ref d1).Sucesso);

            Ok(EmpresaDadosAdicionais.TryDelete(e2));
            EmpresaDadosAdicionais apagado;
            // After deletion, TryGet reports failure instead of returning the record.
            Assert.IsFalse(EmpresaDadosAdicionais.TryGet(e2, out apagado).Sucesso);
        }

        [Test]
        public void Empresas_DadosGarrariaRegrasNumeroRepetidoEConsultaComFinanceiro()
        {
            // Random OIAPP and OIVA numbers keep the unique-number checks from clashing with
            // existing rows.
            string cnpj2, oiapp = Digitos(8), oiva = Digitos(8);
            Guid e1 = NovaEmpresa(), e2 = NovaEmpresa(out cnpj2);
            OtimizaCoreSF.Mensagem m;
            EmpresaDadoGarraria g1 = EmpresaDadoGarraria.New(e1);
            g1.Oiapp = true;
            g1.NumeroOiapp = oiapp;
            // Validation rules: OIAPP requires LI, and the OS digit count must be positive (0 and
            // -1 are refused).
            Assert.IsFalse(g1.IsValid, "OIAPP sem LI");
            g1.Li = true;
            g1.NumeroLi = "LI-1";
            g1.PrefixoOs = "OS-";
            g1.SufixoOs = "/A";
            g1.NumeroDigitosOs = 0;
            Assert.IsFalse(g1.IsValid, "0 dígitos");
            g1.NumeroDigitosOs = -1;
            Assert.IsFalse(g1.IsValid, "-1 dígitos");
            g1.NumeroDigitosOs = 6;
            // With prefix OS-, suffix /A and six digits, the expected OS number is OS-000006/A; g2
            // below, with five digits, no prefix and suffix -B, gives 00005-B.
            Assert.AreEqual("OS-000006/A", g1.NumeroOs);
            // On failure the assertion shows the description from the out message.
            Assert.IsTrue(EmpresaDadoGarraria.TrySave(ref g1, out m), m == null ? "" : m.Descricao);
            EmpresaDadoGarraria g2 = EmpresaDadoGarraria.New(e2);
            // OIVA alone, without LI, is accepted.
            g2.Oiva = true;
            g2.NumeroOiva = oiva;
            g2.NumeroDigitosOs = 5;
            Assert.IsTrue(EmpresaDadoGarraria.TrySave(ref g2, out m));

            // The view with financial data returns one row per company, carrying the id of its
            // accreditation record.
            var comFinanceiro = EmpresaDadoGarrariaComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(e1).Single();
            Assert.AreEqual(g1.Id, comFinanceiro.DadosGarrariaId);
            Assert.AreEqual(oiapp, comFinanceiro.NumeroOiapp);
            // CpfCnpj matches in the masked form it was inserted with.
            Assert.AreEqual(oiva, EmpresaDadoGarrariaComFinanceiroViewListInfo.GetByCpfCnpj(cnpj2).Single().NumeroOiva);
            Assert.AreEqual(e2, EmpresaDadoGarrariaComFinanceiroViewListInfo.GetPrincipal_EmpresasId(string.Format("CpfCnpj = '{0}'", cnpj2)));

            // Another company with g2's OIVA number: the unique index rejects it, and the message
            // includes that number.
            EmpresaDadoGarraria repetido = EmpresaDadoGarraria.New(NovaEmpresa());
            repetido.Oiva = true;
            repetido.NumeroOiva = oiva;
            repetido.NumeroDigitosOs = 4;
            Assert.IsFalse(EmpresaDadoGarraria.TrySave(ref repetido, out m));
            StringAssert.Contains(string.Format(MensagemRestricao.IX_SIVPP_EmpresasDadosGarraria_Oiva, oiva), m.Descricao);

            g2 = EmpresaDadoGarraria.Get(g2.Id);
            g2.SufixoOs = "-B";
            Assert.IsTrue(EmpresaDadoGarraria.TrySave(ref g2, out m));
            Assert.AreEqual("00005-B", EmpresaDadoGarraria.Get(g2.Id).NumeroOs);
            EmpresaDadoGarraria.Delete(g1.Id);
            // After g1 is deleted, the company still appears in the view with an empty
            // accreditation id.
            Assert.AreEqual(Guid.Empty, EmpresaDadoGarrariaComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(e1).Single().DadosGarrariaId);
        }

        [Test]
        public void Empresas_LoginWebServiceGuardaSenhaCodificadaUmaVez()
        {
            Guid e1 = NovaEmpresa(), e2 = NovaEmpresa();
            string login = Unico("ws");
            EmpresaWebServiceLogin w1 = EmpresaWebServiceLogin.New(e1), w2 = EmpresaWebServiceLogin.New(e2);
            w1.Login = login;
            w1.Senha = "segredo";
            w1 = w1.Save();
            w2.Login = Unico("ws");
            w2.Senha = "outra";
            w2.Save();
            // The stored password is the encoded form of the plain text that was set.
            Assert.AreEqual(Otimiza.Cryptography.EncodePassword("segredo"), EmpresaWebServiceLogin.Get(e1).Senha);

            w1 = EmpresaWebServiceLogin.Get(e1);
            // Saving with an empty password leaves the stored encoded value as it was, so it is
            // not encoded a second time, while the login change is saved.
            w1.Senha = "";
            w1.Login = login + "x";
            w1 = w1.Save();
            Assert.AreEqual(Otimiza.Cryptography.EncodePassword("segredo"), EmpresaWebServiceLogin.Get(e1).Senha);
            Assert.AreEqual(login + "x", EmpresaWebServiceLogin.Get(e1).Login);

            // A login already used by another company is refused by the database.
            EmpresaWebServiceLogin repetido = EmpresaWebServiceLogin.New(NovaEmpresa());
            repetido.Login = w2.Login;
            repetido.Senha = "x";
            Assert.Throws<DatabaseValidationException>(() => repetido.Save());

            EmpresaWebServiceLogin.Delete(e1);
            // After Delete, Get throws RowNotFoundException.
            Assert.Throws<RowNotFoundException>(() => EmpresaWebServiceLogin.Get(e1));
        }
    }

    /// <summary>Operating parameters and access-point parameters.</summary>
    public class ParametrosTests : EmpresasTesteBase
    {
        [Test]
        public void Parametros_UmPorEmpresaInstanciaEEmpresaInexistente()
        {
            Guid e1 = NovaEmpresa(), e2 = NovaEmpresa();
            // Id of the current parameter instance before the test; it is checked again after
            // RenovarInstancia.
            Guid seed = Parametro.Parametros.Id;
            try
            {
                Parametro p1 = Parametro.New(e1), p2 = Parametro.New(e2);
                // New records start with a default NFS-e description template.
                StringAssert.StartsWith("01 Inspecao {OSItem.TipoServico}", p1.DescricaoPadraoNfse);
                p1.NotaFiscalTipoEmissao = ParametroListValue.GetCodigo(ParametrosTipos.NO);
                // Null, then bytes: the saved logo is the last bytes given.
                p1.AtualizarLogoMarca(null);
                p1.AtualizarLogoMarca(new byte[] { 1, 2, 3 });
                p2.FraseCippRetido = "Retido";
                Ok(Parametro.TrySave(ref p1));
                Ok(Parametro.TrySave(ref p2));
                // Each save sets the current instance, so after two saves it is p2.
                Assert.AreEqual(p2.Id, Parametro.Parametros.Id, "o último salvo fica como instância");

                Assert.AreEqual(p1.Id, ParametroViewListInfo.GetByEmpresaId(e1).Single().Id);
                ParametroPesquisa pesquisa = ParametroPesquisa.New();
                pesquisa.Principal_EmpresasId = e2;
                Assert.AreEqual(1, ParametroViewListInfo.GetCount(pesquisa));
                Assert.AreEqual(p2.Id, ParametroViewListInfo.GetId(pesquisa));
                CollectionAssert.AreEqual(new byte[] { 1, 2, 3 }, Parametro.Get(p1.Id).Logomarca);
                // Code and enum convert both ways through ParametroListValue, and GetValor gives
                // the display text.
                Assert.AreEqual(ParametrosTipos.NO, ParametroListValue.GetEnum(Parametro.Get(p1.Id).NotaFiscalTipoEmissao));
                Assert.AreEqual("Emissão de nota fiscal em papel", ParametroListValue.GetValor(ParametrosTipos.NP));

                p2 = Parametro.Get(p2.Id);
                p2.FraseCippRetido = "Retido 2";
                Ok(Parametro.TrySave(ref p2));
                Assert.AreEqual("Retido 2", ParametroViewListInfo.GetById(p2.Id).Single().FraseCippRetido);

                // A random company id has no company row, so the save fails on the foreign key and
                // reports the constraint's message.
                Parametro semEmpresa = Parametro.New(Guid.NewGuid());
                var m = Parametro.TrySave(ref semEmpresa);
                Assert.IsFalse(m.Sucesso);
                StringAssert.Contains(MensagemRestricao.FK_SIVPP_Parametros_Principal_Empresas_Cadastro, m.Descricao);

                Parametro.Delete(p1.Id);
                Assert.AreEqual(0, ParametroViewListInfo.GetByEmpresaId(e1).Count);
                Assert.AreEqual(p2.Id, Parametro.Parametros.Id, "a exclusão não troca a instância");
            }
            finally
            {
                // Reloads the instance; the check after the block expects the id read at the
                // start.
                Parametro.RenovarInstancia();
            }
            Assert.AreEqual(seed, Parametro.Parametros.Id);
        }

        [Test]
        public void Parametros_AcessosUmRegistroSemExclusao()
        {
            // A single shared record: fetched if it exists, otherwise created, and left changed
            // after the test.
            ParametrosAcessos acessos = ParametrosAcessos.Get();
            if (!acessos.HasData)
                acessos = ParametrosAcessos.New();
            acessos.ServicoWSStorage = "http://storage.local/ws";
            acessos.ServicoSIVPPWebService = "http://sivpp.local/ws";
            acessos.CaminhoRelativoSIVPPNews = Unico("news");
            acessos = acessos.Save();
            // TryGet reads the record into the out parameter and reports success.
            Assert.IsTrue(ParametrosAcessos.TryGet(out acessos).Sucesso);
            Assert.AreEqual("http://sivpp.local/ws", acessos.ServicoSIVPPWebService);

            acessos.CaminhoRelativoSIVPPNews = "/news/";
            acessos = acessos.Save();
            Assert.AreEqual("/news/", ParametrosAcessos.Get().CaminhoRelativoSIVPPNews);
            // An empty storage service address makes the object invalid.
            acessos.ServicoWSStorage = "";
            Assert.IsFalse(acessos.IsValid);
            // Assert.Throws requires the exact type, so deletion must throw Exception itself and
            // not a subclass.
            Assert.Throws<Exception>(() => ParametrosAcessos.Delete());
        }
    }

    /// <summary>Photo/video parameters of a company.</summary>
    public class ParametrosFotosTests : EmpresasTesteBase
    {
        [Test]
        public void ParametrosFotos_PorEmpresaIntervaloMaximoEInstancia()
        {
            Guid e1 = NovaEmpresa(), e2 = NovaEmpresa();
            // Photo parameters are per company; both records get the same settings except the
            // photo folder, which includes the company id.
            ParametrosFoto f1 = ParametrosFoto.New(e1), f2 = ParametrosFoto.New(e2);
            foreach (ParametrosFoto f in new[] { f1, f2 })
            {
                f.FotoPadraoCIV = "01";
                f.PastaFotos = "/tmp/fotos/" + f.Principal_EmpresaId;
                f.PastaCopiaVideos = "/tmp/videos/";
                f.MinutosAntesAbertura = 30;
                f.MinutosAposAbertura = 60;
            }
            Ok(ParametrosFoto.TrySave(ref f1));
            Ok(ParametrosFoto.TrySave(ref f2));

            Assert.AreEqual(f2.Id, ParametrosFotosViewListInfo.GetByEmpresaId(e2).Single().Id);
            ParametrosFotosPesquisa pesquisa = ParametrosFotosPesquisa.New();
            pesquisa.Principal_EmpresaId = e1;
            // The search object builds the filter string passed to GetId and GetCount.
            Assert.AreEqual(f1.Id, ParametrosFotosViewListInfo.GetId(pesquisa.GetFilter()));
            Assert.AreEqual(1, ParametrosFotosViewListInfo.GetCount(pesquisa.GetFilter()));

            f1 = ParametrosFoto.Get(f1.Id);
            Assert.AreEqual("/tmp/fotos/" + e1, f1.PastaFotos);
            // 30 minutes before plus 2880 after totals 2910 and is refused with the 48-hour
            // message; with 0 before, the total is 2880 and the save succeeds, which fits a cap on
            // the combined window.
            f1.MinutosAposAbertura = 2880;
            var m = ParametrosFoto.TrySave(ref f1);
            Assert.IsFalse(m.Sucesso);
            StringAssert.Contains("48 horas", m.Descricao);
            f1.MinutosAntesAbertura = 0;
            Ok(ParametrosFoto.TrySave(ref f1));
            Assert.AreEqual(2880, ParametrosFotosViewListInfo.GetById(f1.Id).Single().MinutosAposAbertura);

            // After renewal, the instance belongs to Empresa from the base class, not to either
            // company created here.
            ParametrosFoto.RenovarInstancia();
            Assert.AreEqual(Empresa, ParametrosFoto.Instance.Principal_EmpresaId);
            // TryDelete removes f2, and the by-company view then returns nothing for e2.
            Ok(ParametrosFoto.TryDelete(f2.Id));
            Assert.AreEqual(0, ParametrosFotosViewListInfo.GetByEmpresaId(e2).Count);
        }
    }
}
