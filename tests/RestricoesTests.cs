/*
 * Checks that deleting a vehicle, an inspection or a decontamination type still linked to other
 * rows throws DatabaseValidationException carrying the message from MensagemRestricao for the
 * foreign key involved. Each link is made first, through RelatorioOsCompleta, a new photo or a
 * direct SQL insert, and the delete is tried afterwards.
 */
using System;
using Csla;
using NUnit.Framework;
using SIVPP.Library.Inspecoes;
using SIVPP.Library.TiposDescontaminacao;
using M = SIVPP_Mensagens.ResourcesFile.MensagemRestricao;

namespace SIVPP.Library.Tests
{
    /// <summary>Deletes refused by the foreign keys of db/SIVPP/95_restricoes.sql, with the classes' own messages.</summary>
    public class RestricoesTests : TesteBase
    {
        [Test]
        public void Restricoes_ExclusoesRecusadasPelosVinculos()
        {
            var os = new RelatorioOsCompleta();
            // The vehicle of a complete order is referenced by its CIV, and the message is
            // formatted with the plate.
            var ex = Assert.Throws<DatabaseValidationException>(() => Veiculo.Veiculo.Delete(os.Os));
            Assert.AreEqual(string.Format(M.FK_SIVPP_CIV_SIVPP_Veiculos_Exclusao, os.Placa), ex.Message);

            Guid inspecao = InspecoesTests.NovaInspecao().Id;
            // A photo on a new inspection is enough to block deleting that inspection.
            FotosTests.NovaFoto(inspecao, "F", 1, false, false, "f.jpg", DateTime.Now);
            ex = Assert.Throws<DatabaseValidationException>(() => Inspecao.Delete(inspecao));
            Assert.AreEqual(M.FK_SIVPP_Fotos_SIVPP_Inspecoes, ex.Message);

            TipoDescontaminacao tipo = TipoDescontaminacao.New();
            tipo.Descricao = Unico("Tipo");
            tipo = tipo.Save();
            // The decontamination row is inserted directly so that it references the new type and
            // blocks its deletion.
            Sql("INSERT INTO SIVPP_Descontaminacao (Id, InspecaoId, TipoDescontaminacaoId, UsuarioId, NumeroDescontaminacao) " +
                "VALUES (@Id, @Inspecao, @Tipo, @Usuario, 1)", "@Id", Guid.NewGuid(), "@Inspecao", inspecao, "@Tipo", tipo.Id, "@Usuario", UsuarioId);
            ex = Assert.Throws<DatabaseValidationException>(() => TipoDescontaminacao.Delete(tipo.Id));
            Assert.AreEqual(M.FK_SIVPP_Descontaminacao_SIVPP_TipoDescontaminacao, ex.Message);
        }
    }
}
