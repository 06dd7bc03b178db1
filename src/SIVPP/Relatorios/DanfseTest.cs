/*
 * NUnit fixture in the report tests namespace declaring the ImprimirNfse and ConsultarRPS test
 * methods.
 */
using NUnit.Framework;
using SIVPP.Library;
using NfseLibrary;
using SIVPP.Library.Logistica.LogisticaConhecimento;

namespace SIVPP.Relatorios
{
    [TestFixture]
    public class DanfseTest
    {
        [Test]
        public void ImprimirNfse()
        {
        }

        [Test]
        public void ConsultarRPS()
        {
        }
    }

}
