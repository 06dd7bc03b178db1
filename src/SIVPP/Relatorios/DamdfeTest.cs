/*
 * NUnit test that builds the MDF-e document for a fixed id through Damdfe.New and calls Throw when
 * the returned Mensagem reports failure, failing the test.
 */
using System;
using NUnit.Framework;
using SIVPP.Library;
using NfseLibrary;
using SIVPP.Library.Logistica.LogisticaConhecimento;

namespace SIVPP.Relatorios
{
    [TestFixture]
    public class DamdfeTest
    {
        [Test]
        public void ImprimirMdfe()
        {
            Mensagem mensagem;
            mensagem = Damdfe.New(new Guid("FD1168FD-9AC2-4375-A832-888A2D8AD65E"));
            if (mensagem.Sucesso == false) mensagem.Throw();
        }
    }
}
