/*
 * Logs in as the test administrator, checks the identity and roles on ApplicationContext.User,
 * logs out, then checks that a wrong password is refused and leaves the user unauthenticated.
 */
using Csla;
using NUnit.Framework;
using SIVPP.Library.Security;

namespace SIVPP.Library.Tests
{
    [TestFixture]
    public class SecurityTests
    {
        [Test]
        public void LoginDoAdministradorDaPapeisESenhaErradaRecusa()
        {
            // The four-argument Login is used for the valid login and the three-argument overload
            // for the refused one.
            Assert.IsTrue(SivppPrincipal.Login("MATRIZ", TesteBase.Usuario, TesteBase.Senha, TesteBase.Modulo));
            Assert.IsTrue(ApplicationContext.User.Identity.IsAuthenticated);
            Assert.AreEqual(TesteBase.Usuario, ApplicationContext.User.Identity.Name);
            // The administrator holds a role that exists and lacks a made-up one.
            Assert.IsTrue(ApplicationContext.User.IsInRole("AreaAddGroup"));
            Assert.IsFalse(ApplicationContext.User.IsInRole("PapelQueNaoExiste"));

            SivppPrincipal.Logout();
            Assert.IsFalse(ApplicationContext.User.Identity.IsAuthenticated);

            Assert.IsFalse(SivppPrincipal.Login(TesteBase.Usuario, "errada", TesteBase.Modulo));
            Assert.IsFalse(ApplicationContext.User.Identity.IsAuthenticated);
        }
    }
}
