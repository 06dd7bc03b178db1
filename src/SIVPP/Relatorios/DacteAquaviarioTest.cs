/*
 * NUnit fixture marked Ignore, so the test runner skips it.
 */
using NUnit.Framework;
using SIVPP.Library;

namespace SIVPP.Relatorios
{
    [Ignore]
    [TestFixture]
    public class DacteAquaviarioTest
    {
    }
}
