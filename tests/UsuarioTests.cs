/*
 * Integration tests that drive the library's business objects against the database through the
 * base class's shared company, module, group and logged-in user. Each test builds records with
 * Unico-based names so its searches match only its own rows. It saves them, reads them back
 * through search objects and view lists, checks validation rules, and deletes them at the end. The
 * user test logs in as a new user and then back in with the base credentials, because later steps
 * read the current principal.
 */
using System;
using System.Linq;
using Csla;
using NUnit.Framework;
using SIVPP.Library.DocumentosPadroes;
using SIVPP.Library.NotificacoesSmtp;
using SIVPP.Library.RecuperarSenhas;
using SIVPP.Library.Security;
using SIVPP.Library.Usuario;
using SIVPP.Library.Usuario.Permissoes;
using SIVPP_Mensagens.ResourcesFile;
using UsuarioBO = SIVPP.Library.Usuario.Usuario;

namespace SIVPP.Library.Tests
{
    /// <summary>Users, their permissions and the permission matrix.</summary>
    public class UsuarioTests : EmpresasTesteBase
    {
        /// <summary>
        /// Fixed position id given to every test user; the test expects CargoNome "Administrador"
        /// for it, so the database must already hold a position row with this id.
        /// </summary>
        public static readonly Guid CargoSeed = new Guid("33333333-3333-3333-3333-333333333333");

        /// <summary>
        /// Builds an unsaved user for Empresa with a fresh CPF, a random email and a unique login.
        /// The password goes into both Senha and ConfirmaSenha because a mismatch makes the object
        /// invalid.
        /// </summary>
        private static UsuarioBO NovoUsuario(string nome, string senha)
        {
            UsuarioBO u = UsuarioBO.New(Empresa);
            u.CargoId = CargoSeed;
            u.Cpf = NovoCpf();
            u.Nome = nome;
            u.Email = Guid.NewGuid().ToString("N") + "@teste.local";
            // Removes any spaces from the unique value, so the login contains none.
            u.Login = Unico("login").Replace(" ", "");
            u.Senha = senha;
            u.ConfirmaSenha = senha;
            return u;
        }

        [Test]
        public void Usuario_PermissoesLoginPesquisaMatrizEEmailRepetido()
        {
            string nome = Unico("Usuario");
            UsuarioBO a = NovoUsuario(nome + " A", "abc123"), b = NovoUsuario(nome + " B", "xyz");
            a.Permissoes.Assign("AreaViewGroup", Modulo);
            a.Permissoes.Assign("AreaAddGroup", Modulo);
            // TrySave takes the object by ref, so the variable holds the saved instance whose Id
            // and Login are read later.
            Ok(UsuarioBO.TrySave(ref a));
            Ok(UsuarioBO.TrySave(ref b));

            // Logging in as user a replaces ApplicationContext.User, so IsInRole sees only the two
            // groups assigned above.
            Assert.IsTrue(SivppPrincipal.Login(a.Login, "abc123", Modulo));
            Assert.IsTrue(ApplicationContext.User.IsInRole("AreaAddGroup"));
            Assert.IsFalse(ApplicationContext.User.IsInRole("UsuarioAddGroup"));
            // Logs back in with the base credentials so that the later steps run as that user.
            Assert.IsTrue(SivppPrincipal.Login(Usuario, Senha, Modulo));

            UsuarioPesquisa pesquisa = UsuarioPesquisa.New();
            pesquisa.Nome = nome;
            // Both names start with the same unique prefix, so the search finds exactly A and B;
            // sorting by Nome puts " A" before " B".
            CollectionAssert.AreEqual(new[] { a.Id, b.Id }, UsuarioViewListInfo.Get(pesquisa, "Nome").GetSortedList().Select(x => x.Id));
            Assert.AreEqual(2, UsuarioViewListInfo.GetCount(pesquisa));
            Assert.AreEqual(b.Id, UsuarioViewListInfo.GetByLogin(b.Login).Single().Id);
            Assert.AreEqual(a.Id, UsuarioViewListInfo.GetByCpf(a.Cpf).Single().Id);
            Assert.AreEqual("Administrador", UsuarioViewListInfo.GetByEmail(a.Email).Single().CargoNome);
            Assert.AreEqual(nome + " B", UsuarioTipoListValue.Get(Empresa).Single(x => x.Key == b.Id).Value);

            // Builds the per-module permission grid from the reloaded user's permission set. Its
            // AreaViewGroup row shows Visualizar and Incluir because both groups were assigned,
            // and Excluir stays false.
            ModuloPermissaoList matriz = new ModuloPermissaoList(UsuarioBO.Get(a.Id).Permissoes, a.Id);
            ModuloPermissao areas = matriz.Single(x => x.VisualizarPermissaoNome == "AreaViewGroup");
            Assert.IsTrue(areas.Visualizar && areas.Incluir && !areas.Excluir);
            // MarcarTodos changes the same row objects, so the areas reference now reports
            // Excluir.
            matriz.MarcarTodos();
            Assert.IsTrue(areas.Excluir);
            // Grid over the logged-in user's own permissions; the assertion message states that
            // DesmarcarTodos does not remove one's own permissions.
            ModuloPermissaoList propria = new ModuloPermissaoList(UsuarioBO.Get(SivppPrincipal.UserIdentity.Id).Permissoes, SivppPrincipal.UserIdentity.Id);
            propria.DesmarcarTodos();
            Assert.IsTrue(propria.Single(x => x.VisualizarPermissaoNome == "AreaViewGroup").Visualizar, "não tira as próprias permissões");

            // The reloaded user has no password set, yet the old one still logs in after saving.
            a = UsuarioBO.Get(a.Id);
            a.Permissoes.Remove("AreaAddGroup", Modulo);
            a.Observacao = "sem inclusão";
            Ok(UsuarioBO.TrySave(ref a));
            Assert.IsTrue(SivppPrincipal.Login(a.Login, "abc123", Modulo), "senha em branco mantém a anterior");
            Assert.IsFalse(ApplicationContext.User.IsInRole("AreaAddGroup"));
            Assert.IsTrue(SivppPrincipal.Login(Usuario, Senha, Modulo));

            UsuarioBO c = NovoUsuario(nome + " C", "abc");
            // A confirmation that differs from the password makes the object invalid before any
            // save.
            c.ConfirmaSenha = "outra";
            Assert.IsFalse(c.IsValid);
            c.ConfirmaSenha = "abc";
            // Reuses a's email, so the save fails on the unique email index and the description
            // contains the formatted restriction message.
            c.Email = a.Email;
            var m = UsuarioBO.TrySave(ref c);
            Assert.IsFalse(m.Sucesso);
            StringAssert.Contains(string.Format(MensagemRestricao.IX_Principal_Usuarios_Email, a.Email), m.Descricao);

            b = UsuarioBO.Get(b.Id);
            // A last visit one day ahead makes b the most recent, so TryGetUltimoLogado returns b
            // as its single item.
            b.UltimaVisita = DateTime.Now.AddDays(1);
            Ok(UsuarioBO.TrySave(ref b));
            UsuarioViewListInfo ultimo;
            Ok(UsuarioViewListInfo.TryGetUltimoLogado(out ultimo));
            Assert.AreEqual(b.Id, ultimo.Single().Id);
            b = UsuarioBO.Get(b.Id);
            // The string "0" maps to Ativo false, as the reload confirms.
            b.AtivoString = "0";
            Ok(UsuarioBO.TrySave(ref b));
            Assert.IsFalse(UsuarioBO.Get(b.Id).Ativo);

            Ok(UsuarioBO.TryDelete(b.Id));
            Assert.AreEqual(0, UsuarioViewListInfo.GetById(b.Id).Count);
        }
    }

    /// <summary>Password-recovery requests.</summary>
    public class RecuperarSenhasTests : EmpresasTesteBase
    {
        [Test]
        public void RecuperarSenhas_PedidosPorUsuarioEValidade()
        {
            Guid admin = SivppPrincipal.UserIdentity.Id;
            RecuperarSenha ativo = RecuperarSenha.New(), vencido = RecuperarSenha.New();
            // Both requests belong to the current user, so a search by that user can return either
            // one.
            ativo.SIVPP_UsuarioId = vencido.SIVPP_UsuarioId = admin;
            ativo.Ativo = true;
            ativo.DataValidade = DateTime.Today.AddDays(1);
            // Both dates lie in the past, so filtering from today's date, formatted as a
            // short-date string, excludes this request and keeps the one that expires tomorrow.
            vencido.DataSolicitacao = new DateTime(2020, 1, 1);
            vencido.DataValidade = new DateTime(2020, 1, 2);
            ativo = ativo.Save();
            vencido = vencido.Save();

            RecuperarSenhaPesquisa pesquisa = RecuperarSenhaPesquisa.New();
            pesquisa.SIVPP_UsuarioId = admin;
            pesquisa.DataValidadeDe = DateTime.Today.ToString("d");
            CollectionAssert.Contains(RecuperarSenhaViewListInfo.Get(pesquisa).Select(x => x.Id), ativo.Id);
            CollectionAssert.DoesNotContain(RecuperarSenhaViewListInfo.Get(pesquisa).Select(x => x.Id), vencido.Id);
            // GetId takes a raw filter expression rather than a search object.
            Assert.AreEqual(vencido.Id, RecuperarSenhaViewListInfo.GetId(string.Format("Id = '{0}'", vencido.Id)));

            ativo = RecuperarSenha.Get(ativo.Id);
            Assert.AreEqual(DateTime.Today.AddDays(1), ativo.DataValidade);
            ativo.Ativo = false;
            ativo = ativo.Save();
            Assert.IsFalse(RecuperarSenhaViewListInfo.GetById(ativo.Id).Single().Ativo);
            // An empty validity date fails validation.
            ativo.DataValidadeString = "";
            Assert.IsFalse(ativo.IsValid);

            RecuperarSenha.Delete(vencido.Id);
            Assert.AreEqual(0, RecuperarSenhaViewListInfo.GetCount(string.Format("Id = '{0}'", vencido.Id)));
        }
    }

    /// <summary>SMTP notification settings.</summary>
    public class NotificacoesSmtpTests : EmpresasTesteBase
    {
        [Test]
        public void NotificacoesSmtp_CadastroPesquisaEAssuntoLongo()
        {
            string remetente = Unico("SIVPP");
            // Saves one setting per port under one unique sender; authentication is required only
            // for port 587.
            foreach (int porta in new[] { 25, 587 })
            {
                NotificacaoSmtp n = NotificacaoSmtp.New();
                n.Remetente = remetente;
                n.Email = "avisos@teste.local";
                n.Login = "avisos";
                n.Senha = "s";
                n.ServidorSmtp = "smtp.teste.local";
                n.PortaSmtp = porta;
                n.RequerAutenticacao = porta == 587;
                n.Mensagem = "Laudos pendentes";
                n.Assunto = "Aviso " + porta;
                n.Save();
            }
            NotificacaoSmtpPesquisa pesquisa = NotificacaoSmtpPesquisa.New();
            pesquisa.Remetente = remetente;
            // Descending port order returns 587 first, then 25.
            NotificacaoSmtpViewListInfo lista = NotificacaoSmtpViewListInfo.Get(pesquisa, "PortaSmtp DESC");
            CollectionAssert.AreEqual(new[] { 587, 25 }, lista.Select(x => x.PortaSmtp));
            Assert.IsTrue(lista[0].RequerAutenticacao);
            Assert.AreEqual(2, NotificacaoSmtpViewListInfo.GetCount(pesquisa));

            NotificacaoSmtp smtp = NotificacaoSmtp.Get(lista[1].Id);
            // A 51-character subject fails validation.
            smtp.Assunto = new string('a', 51);
            Assert.IsFalse(smtp.IsValid);
            smtp.Assunto = "Novo assunto";
            smtp.Save();
            Assert.AreEqual("Novo assunto", NotificacaoSmtpViewListInfo.GetById(smtp.Id).Single().Assunto);

            // Removing the port-25 entry leaves only the 587 entry, so GetId on the same search
            // returns it.
            NotificacaoSmtp.Delete(smtp.Id);
            Assert.AreEqual(lista[0].Id, NotificacaoSmtpViewListInfo.GetId(pesquisa));
        }
    }

    /// <summary>Standard documents of a management group.</summary>
    public class DocumentosPadroesTests : EmpresasTesteBase
    {
        [Test]
        public void DocumentosPadroes_CadastroPesquisaETipoLongo()
        {
            string titulo = Unico("Documento");
            // Both documents belong to the base class's Grupo, whose name the list reports as
            // "Grupo Principal".
            DocumentoPadrao a = DocumentoPadrao.New(Grupo), b = DocumentoPadrao.New(Grupo);
            a.Tipo = "CNH";
            a.Titulo = titulo + " A";
            a.PossuiVencimento = true;
            b.Tipo = "RG";
            b.Titulo = titulo + " B";
            a = a.Save();
            b = b.Save();

            DocumentoPadraoPesquisa pesquisa = DocumentoPadraoPesquisa.New();
            pesquisa.Titulo = titulo;
            // The list takes the search's filter text and sorts by Titulo, so A comes before B.
            DocumentoPadraoViewListInfo lista = DocumentoPadraoViewListInfo.Get(pesquisa.GetFilter(), "Titulo");
            CollectionAssert.AreEqual(new[] { a.Id, b.Id }, lista.Select(x => x.Id));
            Assert.AreEqual("Grupo Principal", lista[0].Principal_GrupoGerencialNome);
            Assert.AreEqual(b.Id, DocumentoPadraoViewListInfo.GetId(string.Format("Titulo = '{0} B'", titulo)));

            b = DocumentoPadrao.Get(b.Id);
            // "PASSAPORTE" fails validation on length while the four-letter "PASS" passes.
            b.Tipo = "PASSAPORTE";
            Assert.IsFalse(b.IsValid);
            b.Tipo = "PASS";
            b.PossuiVencimento = true;
            b = b.Save();
            Assert.IsTrue(DocumentoPadraoViewListInfo.GetById(b.Id).Single().PossuiVencimento);

            DocumentoPadrao.Delete(a.Id);
            // After a is deleted, only b still matches the title filter.
            Assert.AreEqual(1, DocumentoPadraoViewListInfo.GetCount(pesquisa.GetFilter()));
        }
    }
}
