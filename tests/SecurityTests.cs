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
            Assert.IsTrue(SivppPrincipal.Login("MATRIZ", "admin", "admin", "SIVPP"));
            Assert.IsTrue(ApplicationContext.User.Identity.IsAuthenticated);
            Assert.AreEqual("admin", ApplicationContext.User.Identity.Name);
            Assert.IsTrue(ApplicationContext.User.IsInRole("AreaAddGroup"));
            Assert.IsFalse(ApplicationContext.User.IsInRole("PapelQueNaoExiste"));

            SivppPrincipal.Logout();
            Assert.IsFalse(ApplicationContext.User.Identity.IsAuthenticated);

            Assert.IsFalse(SivppPrincipal.Login("admin", "errada", "SIVPP"));
            Assert.IsFalse(ApplicationContext.User.Identity.IsAuthenticated);
        }
    }
}
