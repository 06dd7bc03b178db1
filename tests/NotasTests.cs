/*
 * Provides shared SQL and library builders for contacts, services, orders, order items, invoices
 * and NFS-e, then tests the invoice, NFS-e, status and parameter classes on top of them. Rows the
 * library only reads go in by raw SQL with fixed addresses, dates and amounts. The NFS-e is saved
 * through the library so that its validation and constraint handling run. Every test creates its
 * own company and contact, and it checks results by filtering on them rather than on global
 * counts. Constraint failures are checked against the library's localized restriction messages,
 * either as DatabaseValidationException or in a TrySave result description.
 */
using System;
using System.Linq;
using Csla;
using NUnit.Framework;
using SIVPP.Library.NotaFiscal;
using SIVPP.Library.NotaFiscalE;
using SIVPP.Library.ParametrosAlterData;
using SIVPP.Library.ParametrosFatuMatic;
using SIVPP_Mensagens.ResourcesFile;
using Nfse = SIVPP.Library.NotaFiscalE.NotaFiscalE;

namespace SIVPP.Library.Tests
{
    /// <summary>Invoices, orders, services and contacts of a test's own (rows the library reads but does not write go in by SQL).</summary>
    public abstract class NotasTesteBase : EmpresasTesteBase
    {
        /// <summary>
        /// Phone is stored as DDD 13 plus 32221111, which TelefoneString formats as "(13)
        /// 32221111". The document is a generated CPF, so the contact is a natural person.
        /// </summary>
        protected static Guid NovoContato(string nome)
        {
            Guid id = Guid.NewGuid();
            Sql("INSERT INTO Principal_Contatos (Id, Principal_GrupoGerencialId, CPF_CNPJ, Nome_RazaoSocial, Logradouro, Numero, Bairro, " +
                "Municipio, UF, CEP, Telefone1DDD, Telefone1, Email, InscricaoEstadual) VALUES (@Id, @Grupo, @Cpf, @Nome, 'Rua Sé', '12', 'Centro', " +
                "'Santos', 'SP', '11010-000', '13', '32221111', 'c@x.com', 'ISENTO')", "@Id", id, "@Grupo", Grupo, "@Cpf", NovoCpf(), "@Nome", nome);
            return id;
        }

        /// <summary>
        /// Procedimentos is inserted empty; the type string (CIPP, CIV, OUTROS) decides which
        /// certificate table, if any, the exports join.
        /// </summary>
        protected static Guid NovoServico(Guid empresa, string tipo, string descricao, decimal valor)
        {
            Guid id = Guid.NewGuid();
            Sql("INSERT INTO SIVPP_Servicos (Id, Principal_EmpresasId, TipoServico, Descricao, Procedimentos, Valor) " +
                "VALUES (@Id, @Empresa, @Tipo, @Descricao, '', @Valor)", "@Id", id, "@Empresa", empresa, "@Tipo", tipo, "@Descricao", descricao, "@Valor", valor);
            return id;
        }

        /// <summary>An order with number n of the company, invoiced by an NFS-e (by number) or an invoice (by id), or neither.</summary>
        protected static Guid NovaOs(Guid empresa, Guid contato, int n, string nfse, object nota)
        {
            // Order n gets NumeroSequencialOs n and NumeroOs "OS-n". The opening and due dates are
            // fixed, so exported dates are predictable.
            Guid id = Guid.NewGuid();
            // A null nfse or nota is sent as DBNull so the foreign key columns stay NULL; the
            // (object) cast lets the string join the ?? with DBNull.
            Sql("INSERT INTO SIVPP_OrdensServico (Id, Principal_EmpresasId, SIVPP_UsuariosId, Principal_ContatosContratanteId, SIVPP_NotasFiscaisId, " +
                "Fiscal_NfseNumero, Placa, DataAbertura, DataVencimento, Situacao, NumeroSequencialOs, NumeroOs, Observacao) VALUES (@Id, @Empresa, " +
                "@Usuario, @Contato, @Nota, @Nfse, 'ABC1234', '2024-03-05', '2024-04-05', 'AB', @N, @Numero, 'Obs')",
                "@Id", id, "@Empresa", empresa, "@Usuario", UsuarioId, "@Contato", contato, "@Nota", nota ?? DBNull.Value, "@Nfse", (object)nfse ?? DBNull.Value,
                "@N", n, "@Numero", "OS-" + n);
            return id;
        }

        protected static Guid NovoItem(Guid os, Guid servico, string tipo, decimal valor, decimal liquido)
        {
            Guid id = Guid.NewGuid();
            // The order number column is left empty; items are found through the order id.
            Sql("INSERT INTO SIVPP_OrdensServicoItens (Id, SIVPP_OrdensServicoId, SIVPP_OrdensServicoNumero, TipoServico, SIVPP_ServicosId, " +
                "Valor, ValorLiquido, Situacao) VALUES (@Id, @Os, '', @Tipo, @Servico, @Valor, @Liquido, 'AB')",
                "@Id", id, "@Os", os, "@Tipo", tipo, "@Servico", servico, "@Valor", valor, "@Liquido", liquido);
            return id;
        }

        protected static Guid NovaNota(Guid empresa, Guid contato, Guid modelo, int numero, decimal pis, bool cancelada)
        {
            Guid id = Guid.NewGuid();
            // Series 'U', services and total 150 and ISS 7.5 are fixed for every invoice; only
            // number, PIS withheld and the cancelled flag vary.
            Sql("INSERT INTO SIVPP_NotasFiscais (Id, Principal_EmpresasId, SIVPP_ModelosNotasFiscaisId, Principal_ContatosContratanteId, Serie, " +
                "Numero, DataEmissao, DataVencimento, ValorServicos, ValorISS, RetencaoPIS, ValorTotal, NotaFiscalCancelada) VALUES (@Id, @Empresa, " +
                "@Modelo, @Contato, 'U', @Numero, '2024-03-10', '2024-04-10', 150, 7.5, @Pis, 150, @Cancelada)", "@Id", id, "@Empresa", empresa,
                "@Modelo", modelo, "@Contato", contato, "@Numero", numero, "@Pis", pis, "@Cancelada", cancelada);
            return id;
        }

        /// <summary>An NFS-e with every field the rules require, saved through the library.</summary>
        protected static Nfse NovaNfse(Guid empresa, string numero, string abreviado, decimal valor)
        {
            // Every required field is filled so the save passes the rules. ISS is valor / 20: 200
            // gives 10, 230 gives 11.50.
            Nfse n = Nfse.New(numero);
            n.Principal_EmpresasId = empresa; n.NumeroAbreviado = abreviado; n.CodigoVerificacao = "AB12CD34";
            n.DataEmissao = new DateTime(2024, 3, 10); n.Competencia = new DateTime(2024, 3, 1); n.RpsSerie = "A1";
            n.OutrasInformacoes = "-"; n.CodigoItemListaServico = "14.01"; n.Discriminacao = "Inspeção";
            n.PrestadorCnpj = "11222333000181"; n.PrestadorInscricaoMunicipal = "123"; n.TomadorCpfCnpj = "52998224725";
            n.TomadorInscricaoMunicipal = "0"; n.TomadorRazaoSocial = "Cliente"; n.TomadorEndereco = "Rua Sé"; n.TomadorNumero = "12";
            n.TomadorComplemento = "-"; n.TomadorBairro = "Centro"; n.TomadorUf = "SP"; n.TomadorTelefone = "1332221111";
            n.TomadorEmail = "c@x.com"; n.IntermediarioRazaoSocial = "-"; n.IntermediarioCpfCnpj = "0"; n.IntermediarioInscricaoMunicipal = "0";
            n.OrgaoGeradorUf = "SP"; n.ConstrucaoCivilCodigoObra = "0"; n.ConstrucaoCivilArt = "0"; n.TomadorCodigoMunicipioIBGE = 3548500;
            n.ValorServicos = valor; n.BaseCalculo = valor; n.ValorIss = valor / 20; n.ValorLiquidoNfse = valor;
            // Save returns the persisted object; callers that care use the returned instance.
            return n.Save();
        }

        /// <summary>
        /// A fixed prefix plus Digitos(11) gives a 15-character number whose varying part comes
        /// from Digitos.
        /// </summary>
        protected static string NumeroNfse() { return "2024" + Digitos(11); }
    }

    /// <summary>Issued invoices by filter, order and customer, model; issued / PCC-withheld report lists.</summary>
    public class NotaFiscalTests : NotasTesteBase
    {
        [Test]
        public void NotaFiscal_ConsultaPorContratanteOsEModeloERelatorios()
        {
            // A fresh model id is used only as a foreign value on the invoices, so GetByModeloId
            // can look it up.
            Guid empresa = NovaEmpresa(), contato = NovoContato(Unico("Cliente")), modelo = Guid.NewGuid();
            // Invoice 501 withholds 6.5 PIS and is live; 502 withholds nothing and is cancelled.
            Guid nota1 = NovaNota(empresa, contato, modelo, 501, 6.5m, false), nota2 = NovaNota(empresa, contato, modelo, 502, 0, true);
            Guid os1 = NovaOs(empresa, contato, 1, null, nota1);
            // Invoice 501 covers orders 1 and 2 and invoice 502 covers order 3, so the joined view
            // has three rows.
            NovaOs(empresa, contato, 2, null, nota1);
            NovaOs(empresa, contato, 3, null, nota2);

            NotaFiscalPesquisa pesquisa = NotaFiscalPesquisa.New();
            pesquisa.Principal_ContatosContratanteId = contato;
            NotaFiscalViewListInfo lista = NotaFiscalViewListInfo.Get(pesquisa, "Numero, NumeroOs");
            Assert.AreEqual(3, lista.Count, "uma linha por nota e OS");
            Assert.AreEqual(3, NotaFiscalViewListInfo.GetCount(pesquisa));
            // Sorted by number, the last row is invoice 502, whose cancelled flag shows as
            // "Cancelada".
            Assert.AreEqual("Cancelada", lista.Last().Situacao);
            Assert.AreEqual("(13) 32221111", lista[0].TelefoneString);

            // The issued-invoices report groups rows by invoice and joins the order numbers with
            // commas: 3 rows give 2 entries.
            var emitidas = lista.NotasFiscaisEmitidasRelatorio(false);
            Assert.AreEqual(2, emitidas.Count);
            Assert.AreEqual("OS-1,OS-2", emitidas[0].NumeroOsRelacionadas);
            Assert.AreEqual("OS-3", emitidas[1].NumeroOsRelacionadas);
            // With the PCC flag only invoices with withholding remain: 501 with its 6.5, while 502
            // with 0 is dropped.
            var pcc = NotaFiscalViewListInfo.Get(pesquisa, "Numero, NumeroOs").NotasFiscaisEmitidasRelatorio(true);
            Assert.AreEqual(1, pcc.Count);
            Assert.AreEqual(501, pcc[0].Numero);
            Assert.AreEqual(6.5m, pcc[0].ValorTotalPCC);

            Assert.AreEqual(1, NotaFiscalViewListInfo.GetByServicoClienteId(os1, contato).Count);
            Assert.AreEqual(0, NotaFiscalViewListInfo.GetByServicoClienteId(os1, Guid.NewGuid()).Count);
            Assert.AreEqual(1, NotaFiscalViewListInfo.GetByModeloId(modelo).Count);
            // GetById returns one row per linked order, so invoice 501 gives 2.
            Assert.AreEqual(2, NotaFiscalViewListInfo.GetById(nota1).Count);
            // A number filter narrows the search to the one invoice whose id GetId returns.
            pesquisa.Numero = "502";
            Assert.AreEqual(nota2, NotaFiscalViewListInfo.GetId(pesquisa));
            string avisada = null;
            // Captures the last PropertyChanged name, to show the search object raises change
            // notification for the flag.
            pesquisa.PropertyChanged += (s, e) => avisada = e.PropertyName;
            pesquisa.NotaFiscalAvulsa = true;
            Assert.AreEqual("NotaFiscalAvulsa", avisada);
            // None of the created invoices is standalone, so the flag alone filters everything
            // out.
            Assert.AreEqual(0, NotaFiscalViewListInfo.GetCount(pesquisa), "nenhuma avulsa");
        }
    }

    /// <summary>Electronic service invoices: CRUD by number, list and search, status list.</summary>
    public class NotaFiscalETests : NotasTesteBase
    {
        [Test]
        public void NotaFiscalE_CadastroPorNumeroListaERestricoes()
        {
            Guid empresa = NovaEmpresa();
            string numero1 = NumeroNfse(), numero2 = NumeroNfse();
            // Two NFS-e of 200 and 300 for one company; the stored ISS of the first is 200 / 20 =
            // 10.
            Nfse n1 = NovaNfse(empresa, numero1, "11", 200m);
            NovaNfse(empresa, numero2, "12", 300m);

            n1 = Nfse.Get(numero1);
            Assert.AreEqual(10m, n1.ValorIss);
            Assert.AreEqual(new DateTime(2024, 3, 10), n1.DataEmissao);
            // Setting the cancelled flag and saving must persist; the reread confirms it.
            n1.Cancelado = true;
            n1.Save();
            Assert.IsTrue(Nfse.Get(numero1).Cancelado);

            NotaFiscalEPesquisa pesquisa = NotaFiscalEPesquisa.New();
            pesquisa.Principal_EmpresasId = empresa;
            Assert.AreEqual(2, NotaFiscalEViewListInfo.GetCount(pesquisa));
            Assert.AreEqual(2, NotaFiscalEViewListInfo.Get(pesquisa).Count);
            pesquisa.Numero = numero2;
            Assert.AreEqual(numero2, NotaFiscalEViewListInfo.GetNumero(pesquisa));
            Assert.AreEqual(300m, NotaFiscalEViewListInfo.GetByNumero(numero2)[0].ValorServicos);

            // A new NFS-e with only its number fails the required-field rules before any save.
            Nfse vazia = Nfse.New(NumeroNfse());
            Assert.IsFalse(vazia.IsValid, "campos obrigatórios vazios");
            // Saving an existing number again surfaces as the primary-key message formatted with
            // that number, not as a raw database error.
            Assert.AreEqual(string.Format(MensagemRestricao.PK_Fiscal_Nfse, numero1),
                Assert.Throws<DatabaseValidationException>(() => NovaNfse(empresa, numero1, "1", 1m)).Message);
            string semEmpresa = NumeroNfse();
            // An unknown company id gives the company foreign-key message, formatted with the
            // NFS-e number.
            Assert.AreEqual(string.Format(MensagemRestricao.FK_Fiscal_Nfse_Principal_Empresas_Cadastro, semEmpresa),
                Assert.Throws<DatabaseValidationException>(() => NovaNfse(Guid.NewGuid(), semEmpresa, "1", 1m)).Message);

            // An order referencing numero1 by NFS-e number blocks its deletion with the order
            // foreign-key message; numero2 is unreferenced and deletes.
            NovaOs(empresa, NovoContato(Unico("Cliente")), 1, numero1, null);
            Assert.AreEqual(MensagemRestricao.FK_SIVPP_OrdensServico_Fiscal_Nfse_Exclusao,
                Assert.Throws<DatabaseValidationException>(() => Nfse.Delete(numero1)).Message);
            Nfse.Delete(numero2);
            Assert.AreEqual(0, NotaFiscalEViewListInfo.GetByNumero(numero2).Count);
        }

        [Test]
        public void NotaFiscalE_StatusPelaPosicaoNaLista()
        {
            // The status list has four entries. Code, text and enum map both ways, and an empty or
            // unknown code maps to ND.
            Assert.AreEqual(4, StatusNotaFiscal.Get().Count);
            Assert.AreEqual("C", StatusNotaFiscal.GetCodigo(StatusNotaFiscalEnum.Cancelado));
            Assert.AreEqual("Emitido", StatusNotaFiscal.GetValor(StatusNotaFiscalEnum.Emitido));
            Assert.AreEqual(StatusNotaFiscalEnum.Vencido, StatusNotaFiscal.GetEnum("V"));
            Assert.AreEqual(StatusNotaFiscalEnum.ND, StatusNotaFiscal.GetEnum(""));
            Assert.AreEqual(StatusNotaFiscalEnum.ND, StatusNotaFiscal.GetEnum("X"));
        }
    }

    /// <summary>AlterData parameters of a company: CRUD, search, interval and use of the integration.</summary>
    public class ParametrosAlterDataTests : NotasTesteBase
    {
        [Test]
        public void ParametrosAlterData_CadastroRegrasDaIntegracaoEIntervalo()
        {
            // Permission checks come first; saving below assumes the user may add.
            Assert.IsTrue(ParametroAlterData.RelatorioAlterDataExecutar() && ParametroAlterData.CanAddObject());
            Guid empresa1 = NovaEmpresa(), empresa2 = NovaEmpresa();
            ParametroAlterData p1 = ParametroAlterData.New(empresa1);
            p1.CodigoOperacao = "5";
            p1.CodigoLancamentoAutomaticoValorNota = "12";
            Assert.IsTrue(ParametroAlterData.TrySave(ref p1).Sucesso);
            // Reread from the database to show codes are padded on save: "5" becomes "005" and
            // "12" becomes "00012".
            p1 = ParametroAlterData.Get(p1.Id);
            Assert.AreEqual("005", p1.CodigoOperacao);
            Assert.AreEqual("00012", p1.CodigoLancamentoAutomaticoValorNota);

            ParametroAlterData p2 = ParametroAlterData.New(empresa2);
            // Turning the integration on makes the web-service fields required, so the first
            // TrySave fails and reports the missing URL.
            p2.UtilizarIntegracao = true;
            StringAssert.Contains("Url de Acesso API é obrigatório", ParametroAlterData.TrySave(ref p2).Descricao);
            p2.CodigoEmpresa = "7"; p2.UrlAcessoWebservice = "http://api"; p2.AplicacaoNome = "SIVPP"; p2.AplicacaoIdentificador = "1";
            // Notification days are ';'-separated and each must be 1 to 30, so 40 is rejected.
            p2.AplicacaoUsuario = "u"; p2.AplicacaoSenha = "s"; p2.IntegrarDadosIntervaloMinutos = 30; p2.NotificacaoDias = "5;15;40";
            StringAssert.Contains("Utilize os valores 1 a 30", ParametroAlterData.TrySave(ref p2).Descricao);
            p2.NotificacaoDias = "5;15";
            // The interval is in minutes and capped at one day: 1441 exceeds 1440 and invalidates
            // the object.
            p2.IntegrarDadosIntervaloMinutos = 1441;
            Assert.IsFalse(p2.IsValid, "mais de um dia");
            p2.IntegrarDadosIntervaloMinutos = 30;
            Assert.IsTrue(ParametroAlterData.TrySave(ref p2).Sucesso);

            ParametroAlterDataViewListInfo lista2 = ParametroAlterDataViewListInfo.GetByEmpresaId(empresa2);
            Assert.IsTrue(lista2.UtilizaIntegracao());
            // IntegrarDadosIntervalo converts minutes to milliseconds: 30 * 60 * 1000 = 1,800,000.
            Assert.AreEqual(30 * 60 * 1000, lista2.IntegrarDadosIntervalo());
            // Company 1 never enabled the integration, so its list reports it unused.
            Assert.IsFalse(ParametroAlterDataViewListInfo.GetByEmpresaId(empresa1).UtilizaIntegracao());
            ParametroAlterDataPesquisa pesquisa = ParametroAlterDataPesquisa.New();
            pesquisa.Principal_EmpresasId = empresa1;
            Assert.AreEqual(1, ParametroAlterDataViewListInfo.GetCount(pesquisa));
            Assert.AreEqual(p1.Id, ParametroAlterDataViewListInfo.GetId(pesquisa));

            // TrySave reports the missing company in its result description instead of throwing.
            ParametroAlterData orfao = ParametroAlterData.New(Guid.NewGuid());
            StringAssert.Contains(MensagemRestricao.FK_SIVPP_Parametros_AlterData_Principal_Empresas, ParametroAlterData.TrySave(ref orfao).Descricao);
            // After deletion TryGet reports failure rather than returning the row.
            Assert.IsTrue(ParametroAlterData.TryDelete(p1.Id).Sucesso);
            Assert.IsFalse(ParametroAlterData.TryGet(p1.Id, out p1).Sucesso);
        }

        [Test]
        public void ParametrosAlterData_CodigoDaEmpresaNumericoENaoZeroSoComIntegracao()
        {
            // The company code is checked only while the integration is on. "abc" passes until the
            // flag is set, then is rejected as non-numeric. "000" counts as missing.
            ParametroAlterData p = ParametroAlterData.New(NovaEmpresa());
            p.CodigoEmpresa = "abc";
            Assert.IsTrue(p.IsValid, "sem integração o código não é conferido");
            p.UtilizarIntegracao = true;
            StringAssert.Contains("Informe somente números neste campo", p.BrokenRulesCollection.ToString());
            p.CodigoEmpresa = "000";
            StringAssert.Contains("Código da empresa é obrigatório", p.BrokenRulesCollection.ToString());
        }
    }

    /// <summary>FatuMatic parameters of a company: CRUD, search.</summary>
    public class ParametrosFatuMaticTests : NotasTesteBase
    {
        [Test]
        public void ParametrosFatuMatic_CadastroPesquisaERestricoes()
        {
            // Permission checks for reporting and editing come first.
            Assert.IsTrue(ParametroFatuMatic.RelatorioFatuMaticExecutar() && ParametroFatuMatic.CanEditObject());
            Guid empresa1 = NovaEmpresa(), empresa2 = NovaEmpresa();
            ParametroFatuMatic p1 = ParametroFatuMatic.New(empresa1);
            p1.CodigoEmpresa = "12";
            // Save returns the saved instance, which is kept for its Id.
            p1 = p1.Save();
            ParametroFatuMatic p2 = ParametroFatuMatic.New(empresa2);
            // FatuMatic freight account must be exactly one character: empty and "NN" both
            // invalidate, and "S" is accepted.
            p2.FreteConta = "";
            Assert.IsFalse(p2.IsValid, "frete obrigatório");
            p2.FreteConta = "NN";
            Assert.IsFalse(p2.IsValid, "frete de um caractere");
            p2.FreteConta = "S";
            p2.IcmsSobreIPI = true;
            p2.Save();

            // After rereading, the company code is padded to five digits ("12" becomes "00012").
            // The discount type, never set here, reads "V".
            p1 = ParametroFatuMatic.Get(p1.Id);
            Assert.AreEqual("00012", p1.CodigoEmpresa);
            Assert.AreEqual("V", p1.TipoDesconto);
            // Changing the flag on the reread object and saving must show up through GetById.
            p1.ExportaParaFinanceiro = true;
            p1.Save();
            ParametroFatuMaticPesquisa pesquisa = ParametroFatuMaticPesquisa.New();
            pesquisa.Principal_EmpresasId = empresa1;
            Assert.AreEqual(1, ParametroFatuMaticViewListInfo.GetCount(pesquisa));
            Assert.AreEqual(p1.Id, ParametroFatuMaticViewListInfo.GetId(pesquisa));
            Assert.IsTrue(ParametroFatuMaticViewListInfo.GetById(p1.Id)[0].ExportaParaFinanceiro);
            Assert.AreEqual("S", ParametroFatuMaticViewListInfo.GetByEmpresaId(empresa2)[0].FreteConta);

            // Unlike the AlterData TrySave, Save here throws DatabaseValidationException carrying
            // the company foreign-key message.
            Assert.AreEqual(MensagemRestricao.FK_SIVPP_Parametros_FatuMatic_Principal_Empresas,
                Assert.Throws<DatabaseValidationException>(() => ParametroFatuMatic.New(Guid.NewGuid()).Save()).Message);
            // Delete by id removes the only row for company 1, so its list becomes empty.
            ParametroFatuMatic.Delete(p1.Id);
            Assert.AreEqual(0, ParametroFatuMaticViewListInfo.GetByEmpresaId(empresa1).Count);
        }
    }
}
