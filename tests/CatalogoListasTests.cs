/*
 * Checks the read-only lists against seed data and in-memory code lists. It looks up body types,
 * fuels, colours and towns by description, id, code and UF, including a paged query driven by a
 * custom search object, and reads the norma list. It also round-trips each code enum through its
 * string code. The IdaEVolta helper turns each enum value into its code and back and asserts it
 * gets the same value. The expected counts, ids and orders depend on the seed rows in the test
 * database.
 */
using System;
using System.Linq;
using NUnit.Framework;
using SIVPP.Library.Listas;
using SIVPP.Library.Listas.Carrocarias;
using SIVPP.Library.Listas.Combustiveis;
using SIVPP.Library.Listas.Cores;
using SIVPP.Library.Listas.Municipios;

namespace SIVPP.Library.Tests
{
    /// <summary>The fixed lists of Listas: seed tables and in-memory code lists.</summary>
    public class CatalogoListasTests : TesteBase
    {
        [Test]
        public void Carrocarias_Combustiveis_Cores_PorDescricaoIdENomeValor()
        {
            // GetByDescricao matches the text as a fragment ("Ba" finds Baú), and only one seed
            // row may match.
            var bau = CarrocariaViewListInfo.GetByDescricao("Ba");
            Assert.AreEqual("Baú", bau.Single().Descricao);
            Assert.AreEqual("Baú", CarrocariaViewListInfo.GetById(bau[0].Id)[0].Descricao);
            // The text passed to Get becomes the first entry, ahead of the descriptions in
            // alphabetical order.
            Assert.AreEqual(new[] { "(selecione)", "Aberta", "Baú", "Graneleiro", "Tanque" }, CarrocariaTipoListValue.Get("(selecione)").Select(x => x.Value));

            Assert.AreEqual(3, CombustivelViewListInfo.GetByDescricao("Diesel").Single().Id);
            Assert.AreEqual("Álcool", CombustivelViewListInfo.GetById(2)[0].Descricao);
            Assert.AreEqual(4, CombustivelTipoListValue.Get().Count);

            // A colour missing from the seed gives an empty list, not an exception.
            Assert.AreEqual(0, CorViewListInfo.GetByDescricao("Amarela").Count);
            Assert.AreEqual("Prata", CorViewListInfo.GetById(3)[0].Descricao);
            Assert.AreEqual("Vermelha", CorTipoListValue.Get().Single(x => x.Key == 4).Value);
        }

        [Test]
        public void Municipios_PorCodigoUfENome()
        {
            Assert.AreEqual("Campinas", MunicipioViewListInfo.GetByCodigo(3509502).Single().MunicipioNome);
            // "San" matches Santos but not São Paulo, whose accented letter makes the text differ.
            var sp = MunicipioViewListInfo.GetByMunicipios("SP", "San");
            Assert.AreEqual(3548500, sp.Single().Codigo);
            // An empty name returns every SP town in the seed, ordered by name.
            Assert.AreEqual(new[] { "Campinas", "Santos", "São Paulo" }, MunicipioViewListInfo.GetByMunicipios("SP", "").Select(x => x.MunicipioNome));
            // GetByUF matches a fragment of the UF, and exactly one seed town is expected in RJ.
            Assert.AreEqual(new[] { "RJ" }, MunicipioViewListInfo.GetByUF("J").Select(x => x.UF));
            Assert.AreEqual(0, MunicipioViewListInfo.GetByUF("XX").Count);
            // Sorted by name, the SP towns are Campinas, Santos and São Paulo; the call with 2, 3
            // and false is expected to drop Campinas, while TotalRowCount still counts all three.
            var pagina = MunicipioViewListInfo.Get(new MunicipiosDeSp(), "MunicipioNome", 2, 3, false); // ROW_NUMBER query
            Assert.AreEqual(new[] { "Santos", "São Paulo" }, pagina.Select(x => x.MunicipioNome));
            Assert.AreEqual(3, pagina.TotalRowCount);

            // The UF list is expected to hold 27 entries starting with AC; when a text is passed,
            // it becomes the first entry.
            UfListValue ufs = UfListValue.GetUfListValue();
            Assert.AreEqual(27, ufs.Count);
            Assert.AreEqual("AC", ufs[0].Key);
            Assert.AreEqual("(UF)", UfListValue.GetUfListValue("(UF)")[0].Value);
        }

        [Test]
        public void Normas_NomeValor()
        {
            // Passing a text adds a leading entry, whose key here is empty, ahead of the norms.
            Assert.AreEqual(new[] { "", "NIT 21", "RTQ 5", "RTQ 6", "RTQ 7c" }, NormasListValue.Get("").Select(x => x.Key));
            Assert.AreEqual("RTQ 5", NormasListValue.Get().Single(x => x.Key == "RTQ 5").Value);
        }

        /// <summary>A screen's search object: the towns of SP.</summary>
        private class MunicipiosDeSp : OtimizaCsla.ISearchBase
        {
            /// <summary>
            /// Get places this raw SQL condition into its query.
            /// </summary>
            public string GetFilter() { return "UF = 'SP'"; }
        }

        /// <summary>
        /// With no values given, every value of the enum is tried; values passed in limit the
        /// check, as StatusEnum does with two. The failure message names the enum and the value.
        /// </summary>
        private static void IdaEVolta<E>(Func<E, string> codigo, Func<string, E> enumDe, params E[] valores)
        {
            foreach (E valor in valores.Length > 0 ? valores : (E[])Enum.GetValues(typeof(E)))
                Assert.AreEqual(valor, enumDe(codigo(valor)), typeof(E).Name + "." + valor);
        }

        [Test]
        public void ListasDeCodigos_EnumCodigoEDescricao()
        {
            IdaEVolta<IdentificacaoNumeroRNCEnum>(IdentificacaoNumeroRNCListValue.GetCodigo, IdentificacaoNumeroRNCListValue.GetEnum);
            IdaEVolta<TipoRelatorioEnum>(TipoRelatorioListValue.GetCodigo, TipoRelatorioListValue.GetEnum);
            IdaEVolta<SituacaoOrdemServicoItemEnum>(OsStatusItemListValue.GetCodigo, OsStatusItemListValue.GetEnum);
            IdaEVolta<SituacaoInspecaoEnum>(SituacaoInspecaoListValue.GetCodigo, SituacaoInspecaoListValue.GetEnum);
            IdaEVolta<StatusEnum>(StatusListValue.GetCodigo, StatusListValue.GetEnum, StatusEnum.Ativo, StatusEnum.Bloqueado);
            IdaEVolta<StatusOrdemServicoEnum>(StatusOrdemServicoListValue.GetCodigo, StatusOrdemServicoListValue.GetEnum);
            IdaEVolta<StatusOrdemServicoItemEnum>(StatusOrdemServicoItemListValue.GetCodigo, StatusOrdemServicoItemListValue.GetEnum);
            IdaEVolta<TipoEmissaoEnum>(TipoEmissaoListValue.GetCodigo, TipoEmissaoListValue.GetEnum);
            IdaEVolta<TipoServicoGarrariaEnum>(TipoServicoGarrariaListValue.GetCodigo, TipoServicoGarrariaListValue.GetEnum);
            IdaEVolta<LaudoTipoEnum>(LaudoTipoListValue.GetCodigo, LaudoTipoListValue.GetEnum);

            Assert.AreEqual("Em Correção", StatusOrdemServicoListValue.GetValorStatus("CO"));
            // An unknown status code gives an empty string, not an exception.
            Assert.AreEqual(string.Empty, StatusOrdemServicoListValue.GetValorStatus("ZZ"));
            Assert.AreEqual("Número do Cliente", IdentificacaoNumeroRNCListValue.GetValor(IdentificacaoNumeroRNCEnum.ClienteNumero));
            // SituacaoListValue maps true to Ativo and false to the value whose code is "0".
            Assert.AreEqual(SituacaoEnum.Ativo, SituacaoListValue.GetEnum(true));
            Assert.AreEqual("0", SituacaoListValue.GetCodigo(SituacaoListValue.GetEnum(false)));
            // For the invoice status, true maps to Cancelada and false to Emitida.
            Assert.AreEqual("Cancelada", StatusNotaFiscalListValueListValue.GetValor(StatusNotaFiscalListValueListValue.GetEnum(true)));
            Assert.AreEqual(new[] { "Emitida", "Cancelada" }, new[] { SituacaoNotaEnum.Emitida, SituacaoNotaEnum.Cancelada }.Select(StatusNotaFiscalListValueListValue.GetValor));
            Assert.AreEqual(SituacaoNotaEnum.Emitida, StatusNotaFiscalListValueListValue.GetEnum(false));
            // The first entry comes from the text passed to Get, so after skipping it the codes
            // are expected in this order.
            Assert.AreEqual(new[] { "CIPP", "OUTROS", "Descontaminacao" },
                TipoServicoGarrariaListValue.Get("Todos", true).Skip(1).Select(x => x.Key));
            Assert.AreEqual("Dezembro", MesesListValue.Get().Single(x => x.Key == 12).Value);
        }
    }
}
