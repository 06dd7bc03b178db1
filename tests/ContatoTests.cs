/*
 * Tests contact-related records: contacts with CPF masking and a duplicate check, per-contact
 * service prices, order vehicles that copy data from earlier entries with the same plate or
 * chassis, address lookup by CEP, and referrers with commission payments. Each class derives from
 * EmpresasTesteBase. NovoContato is shared by the other classes to make a saved contact, while
 * services and service orders are inserted with raw SQL. Duplicate saves and blocked deletions are
 * checked against restriction messages from MensagemRestricao.
 */
using System;
using System.Linq;
using NUnit.Framework;
using SIVPP.Library.Contato;
using SIVPP.Library.Contato.ContatosServicos;
using SIVPP.Library.Contato.ContatoSivpp;
using SIVPP.Library.Enderecos;
using SIVPP.Library.Indicacao;
using SIVPP.Library.Indicacao.IndicacaoPagamento;
using SIVPP.Library.TipoIndicacao;
using SIVPP.Library.Veiculo;
using SIVPP_Mensagens.ResourcesFile;
using Tipo = SIVPP.Library.Contato.TipoContato.ContatoTipo;

namespace SIVPP.Library.Tests
{
    /// <summary>Contacts in the Financeiro database.</summary>
    public class ContatoTests : EmpresasTesteBase
    {
        /// <summary>
        /// Saves a contact of the given type in Grupo and returns the instance that TrySave put
        /// back through ref.
        /// </summary>
        public static ContatoSivpp NovoContato(Tipo tipo, string cpf)
        {
            ContatoSivpp contato = ContatoSivpp.New(Grupo, tipo);
            contato.CpfCnpj = cpf;
            contato.NomeRazaoSocial = Unico("Contato");
            Ok(ContatoSivpp.TrySave(ref contato));
            return contato;
        }

        [Test]
        public void Contato_CadastroPorTipoCpfRepetidoEBuscaPorCpf()
        {
            string cpf = NovoCpf();
            // Dots and hyphen are stripped, and the stored value must come back in the masked form
            // NovoCpf produced.
            ContatoSivpp condutor = NovoContato(Tipo.Condutor, cpf.Replace(".", "").Replace("-", ""));
            Assert.AreEqual(cpf, condutor.CpfCnpj);
            ContatoSivpp contratante = ContatoSivpp.New(Grupo, Tipo.Contratante);
            contratante.CpfCnpj = NovoCpf();
            contratante.NomeRazaoSocial = Unico("Contratante");
            // A contracting party needs an address; name and CPF alone do not make it valid.
            Assert.IsFalse(contratante.IsValid, "contratante sem endereço");
            contratante.Logradouro = "Praça da Sé";
            contratante.Numero = "1";
            contratante.Municipio = "São Paulo";
            contratante.Uf = "SP";
            contratante.ContatoTipo = new Guid("a1000000-0000-0000-0000-000000000001");
            Ok(ContatoSivpp.TrySave(ref contratante));

            ContatoSivpp achado;
            Assert.IsTrue(ContatoSivpp.ObterPorCpfCnpj(cpf, Tipo.Condutor, out achado));
            Assert.AreEqual(condutor.Id, achado.Id);
            // A CPF not on file returns false.
            Assert.IsFalse(ContatoSivpp.ObterPorCpfCnpj(NovoCpf(), Tipo.Condutor, out achado));
            // The display name joins the CPF and the name with " - ".
            Assert.AreEqual(cpf + " - " + condutor.NomeRazaoSocial, ContatoSivpp.ObterNome(condutor.Id, Tipo.Condutor));
            contratante = ContatoSivpp.Get(contratante.Id, Tipo.Contratante);
            Assert.AreEqual("Cliente", contratante.ContatoTipoString);
            // Endereco joins street and number with a comma.
            Assert.AreEqual("Praça da Sé, 1", contratante.Endereco);

            // A two-digit area code and a nine-digit number are shown as "(DD) NNNNN-NNNN".
            contratante.Telefone1DDD = "11";
            contratante.Telefone1 = "912345678";
            Ok(ContatoSivpp.TrySave(ref contratante));
            Assert.AreEqual("(11) 91234-5678", ContatoSivpp.Get(contratante.Id, Tipo.Contratante).TelefoneCompleto1);

            // The same CPF under the same type is refused at save, with a message quoting the
            // masked CPF.
            ContatoSivpp repetido = ContatoSivpp.New(Grupo, Tipo.Condutor);
            repetido.CpfCnpj = cpf;
            repetido.NomeRazaoSocial = "Outro";
            var m = ContatoSivpp.TrySave(ref repetido);
            Assert.IsFalse(m.Sucesso);
            StringAssert.Contains(string.Format("O CPF/CNPJ '{0}' já existe no sistema.", cpf), m.Descricao);

            Ok(ContatoSivpp.TryDelete(contratante.Id, Tipo.Contratante));
            // After deletion the contact can no longer be loaded.
            Assert.IsFalse(ContatoSivpp.TryGet(contratante.Id, Tipo.Contratante, out achado).Sucesso);
        }
    }

    /// <summary>Prices of services agreed with a contact.</summary>
    public class ContatoServicosTests : EmpresasTesteBase
    {
        /// <summary>
        /// Inserts a CIV service for the given company, priced at 150 with a maximum discount of
        /// 10.
        /// </summary>
        private static Guid NovoServico(Guid empresa, string descricao)
        {
            Guid id = Guid.NewGuid();
            Sql("INSERT INTO SIVPP_Servicos (Id, Principal_EmpresasId, TipoServico, Descricao, Procedimentos, Valor, DescontoMaximo) " +
                "VALUES (@Id, @Empresa, 'CIV', @Descricao, '-', 150, 10)", "@Id", id, "@Empresa", empresa, "@Descricao", descricao);
            return id;
        }

        private static ContatoServicos Novo(Guid contato, Guid servico)
        {
            // AtualizarDadosServico copies the chosen service's data into the price record; the
            // test expects the contact's name and the service price of 150.
            ContatoServicos preco = ContatoServicos.New(contato);
            preco.TipoServico = "CIV";
            preco.SIVPP_ServicosId = servico;
            preco.AtualizarDadosServico();
            return preco;
        }

        [Test]
        public void ContatoServicos_PrecosDoContatoListaPorTipoERepetido()
        {
            Guid empresa = NovaEmpresa(), s1 = NovoServico(empresa, "Servico A"), s2 = NovoServico(empresa, "Servico B");
            ContatoSivpp contato = ContatoTests.NovoContato(Tipo.Condutor, NovoCpf());
            ContatoServicos a = Novo(contato.Id, s1), b = Novo(contato.Id, s2);
            Assert.AreEqual(contato.NomeRazaoSocial, a.NomeContato);
            Assert.AreEqual(150m, a.Valor);
            // The copied price can be overridden before saving.
            a.Valor = 120m;
            a = a.Save();
            // A maximum discount above 100 is invalid.
            b.DescontoMaximo = 101m;
            Assert.IsFalse(b.IsValid);
            b.DescontoMaximo = 5m;
            b = b.Save();

            // The contact's CIV services for the company are listed by description, A then B.
            CollectionAssert.AreEqual(new[] { "Servico A", "Servico B" }, ContatoServicoListValue.Get(contato.Id, "CIV", empresa).Select(x => x.Value));
            Assert.AreEqual(120m, ContatoServicosViewListInfo.GetByContatoIdServicoId(contato.Id, s1).Single().Valor);
            ContatoServicosPesquisa pesquisa = ContatoServicosPesquisa.New();
            pesquisa.Servico = "Servico B";
            pesquisa.Principal_ContatosId = contato.Id;
            Assert.AreEqual(b.Id, ContatoServicosViewListInfo.GetId(pesquisa));
            Assert.AreEqual(2, ContatoServicosViewListInfo.GetByContatoId(contato.Id).Count);

            // A second price for the same contact and service breaks the unique index.
            var e = Assert.Throws<Csla.DatabaseValidationException>(() => Novo(contato.Id, s1).Save());
            Assert.AreEqual(MensagemRestricao.IX_SIVPP_ContatosServicos, e.Message);

            b = ContatoServicos.Get(b.Id);
            // An inactive price drops out of the list, leaving only s1.
            b.Situacao = false;
            b.Save();
            Assert.AreEqual(s1, ContatoServicoListValue.Get(contato.Id, "CIV", empresa).Single().Key);
            ContatoServicos.Delete(a.Id);
            Assert.AreEqual(0, ContatoServicosViewListInfo.GetById(a.Id).Count);
        }
    }

    /// <summary>Vehicles of service orders.</summary>
    public class VeiculoTests : EmpresasTesteBase
    {
        /// <summary>
        /// Inserts a service order with a random eight-digit number, used for both the sequential
        /// and the display number.
        /// </summary>
        private static Guid NovaOs(Guid empresa, Guid contato)
        {
            Guid id = Guid.NewGuid();
            Sql("INSERT INTO SIVPP_OrdensServico (Id, Principal_EmpresasId, SIVPP_UsuariosId, Principal_ContatosContratanteId, Situacao, NumeroSequencialOs, NumeroOs) " +
                "VALUES (@Id, @Empresa, @Usuario, @Contato, 'AB', @Numero, @Numero)", "@Id", id, "@Empresa", empresa,
                "@Usuario", UsuarioId, "@Contato", contato, "@Numero", int.Parse(Digitos(8)));
            return id;
        }

        [Test]
        public void Veiculo_DadosCopiadosPelaPlacaOuChassiPesquisaEOsInexistente()
        {
            Guid empresa = NovaEmpresa();
            ContatoSivpp dono = ContatoTests.NovoContato(Tipo.Proprietario, NovoCpf());
            Guid os1 = NovaOs(empresa, dono.Id), os2 = NovaOs(empresa, dono.Id), os3 = NovaOs(empresa, dono.Id);
            string placa = "TST" + Digitos(4), chassi = "9BW" + Digitos(14);
            Veiculo.Veiculo v1 = Veiculo.Veiculo.New(empresa, os1, dono.Id, placa, chassi);
            v1.Renavam = Digitos(11);
            v1.MarcaModeloVersao = "VW/GOL";
            v1.AnoFabricacao = 2020;
            // Potencia accepts only a number, "NA" or "ND".
            v1.Potencia = "abc";
            Assert.IsFalse(v1.IsValid, "potência só número, NA ou ND");
            v1.Potencia = "ND";
            // A tare above the gross weight is invalid; with 1500 and 1000, load capacity is 1500
            // - 1000 = 500.
            v1.Pbt = 1500;
            v1.Tara = 1600;
            Assert.IsFalse(v1.IsValid, "tara maior que o PBT");
            v1.Tara = 1000;
            Assert.AreEqual(500, v1.CapacidadeCarga);
            v1 = v1.Save();

            // A new vehicle with the same plate and chassis copies Renavam and year from the one
            // saved before.
            Veiculo.Veiculo v2 = Veiculo.Veiculo.New(empresa, os2, dono.Id, placa, chassi);
            Assert.AreEqual(v1.Renavam, v2.Renavam);
            Assert.AreEqual(2020, v2.AnoFabricacao);
            v2.CorDescricao = "Branca"; v2.CarrocariaDescricao = "Tanque"; v2.CombustivelDescricao = "Diesel";
            v2.Save();
            // An empty plate marks a zero-km vehicle, and its data is still copied by chassis.
            Veiculo.Veiculo zeroKm = Veiculo.Veiculo.New(empresa, os3, dono.Id, "", chassi);
            Assert.IsTrue(zeroKm.VerificaCarro0);
            Assert.AreEqual("VW/GOL", zeroKm.MarcaModeloVersao);

            CollectionAssert.AreEquivalent(new[] { os1, os2 }, VeiculoViewListInfo.GetByPlaca(placa).Select(x => x.SIVPP_OrdensServicoId));
            Assert.AreEqual(dono.NomeRazaoSocial, VeiculoViewListInfo.GetByOrdemServicoId(os2).Single().NomeRazaoSocial);
            VeiculoPesquisa pesquisa = VeiculoPesquisa.New();
            pesquisa.Chassi = chassi;
            pesquisa.Cor = "Branca";
            // GetId returns the service order id of the matching vehicle, not a vehicle id.
            Assert.AreEqual(os2, VeiculoViewListInfo.GetId(pesquisa));
            pesquisa.SIVPP_CoresId = 1; pesquisa.SIVPP_CarrocariasId = 3; pesquisa.SIVPP_CombustiveisId = 3;
            Assert.AreEqual(os2, VeiculoViewListInfo.GetId(pesquisa));
            Assert.AreEqual(2, VeiculoViewListInfo.GetByChassi(chassi).Count);

            // A random order id breaks the foreign key, and the message is formatted with the
            // plate.
            Veiculo.Veiculo semOs = Veiculo.Veiculo.New(empresa, Guid.NewGuid(), dono.Id, "SEM" + Digitos(4), chassi);
            semOs.Renavam = "1";
            var e = Assert.Throws<Csla.DatabaseValidationException>(() => semOs.Save());
            Assert.AreEqual(string.Format(MensagemRestricao.FK_SIVPP_Veiculos_SIVPP_OrdensServico_Cadastro, semOs.Placa), e.Message);

            // Vehicles are deleted by their service order id.
            Veiculo.Veiculo.Delete(os2);
            Assert.AreEqual(0, VeiculoViewListInfo.GetByOrdemServicoId(os2).Count);
        }
    }

    /// <summary>Address by CEP.</summary>
    public class EnderecosTests : EmpresasTesteBase
    {
        [Test]
        public void Enderecos_ConsultaComESemMascaraECepInexistente()
        {
            // Lookup accepts a CEP with or without the hyphen, and returns null for one it cannot
            // find.
            Endereco se = Enderecos.Enderecos.Consultar("01001-000");
            Assert.AreEqual("Praça da Sé", se.Logradouro);
            Assert.AreEqual("SP", se.Uf);
            Assert.AreEqual("São Paulo", se.Localidade);
            Assert.AreEqual("Centro", Enderecos.Enderecos.Consultar("20040020").BairroInicial);
            Assert.IsNull(Enderecos.Enderecos.Consultar("99999-999"));
        }
    }

    /// <summary>Referrers and their commission payments.</summary>
    public class IndicacaoTests : EmpresasTesteBase
    {
        [Test]
        public void Indicacao_CadastroCepBuscaPagamentosEExclusaoBloqueada()
        {
            TipoIndicacao.TipoIndicacao tipo = TipoIndicacao.TipoIndicacao.New(Empresa);
            tipo.Nome = Unico("Tipo");
            tipo = tipo.Save();
            string nome = Unico("Indicador");
            Indicacao.Indicacao a = Indicacao.Indicacao.New(Empresa), b = Indicacao.Indicacao.New(Empresa);
            // Both referrers share type, name prefix and 5% commission; their CPFs keep the hyphen
            // but lose the dots.
            foreach (var i in new[] { a, b })
            {
                i.SIVPP_TiposIndicacaoId = tipo.Id;
                i.CPF_CNPJ = NovoCpf().Replace(".", "");
                i.Nome_RazaoSocial = nome + (i == a ? " A" : " B");
                i.ComissaoPorc = 5;
            }
            // ConsultarCep fills street and district from the CEP, and later reads show the city
            // too.
            a.Cep = "01310-100";
            Assert.IsTrue(a.ConsultarCep());
            Assert.AreEqual("Avenida Paulista", a.Logradouro);
            Assert.AreEqual("Bela Vista", a.Bairro);
            a = a.Save();
            b = b.Save();

            var lista = IndicacaoViewListInfo.GetByCpfCnpjNomeRazaoSocial(Grupo, nome, "Nome_RazaoSocial", 0, 0);
            // Sorted by Nome_RazaoSocial, A comes before B.
            CollectionAssert.AreEqual(new[] { a.Id, b.Id }, lista.Select(x => x.Id));
            Assert.AreEqual(tipo.Nome, lista[0].TipoIndicacao);
            Assert.AreEqual(b.Id, IndicacaoListValueViewListInfo.GetByCpfCnpjNomeRazaoSocial(Grupo, b.CPF_CNPJ).Single().Id);
            Assert.AreEqual("São Paulo", IndicacaoViewListInfo.GetById(a.Id).Single().Municipio);

            Indicacao.Indicacao repetida = Indicacao.Indicacao.New(Empresa);
            repetida.SIVPP_TiposIndicacaoId = tipo.Id;
            repetida.CPF_CNPJ = a.CPF_CNPJ;
            repetida.Nome_RazaoSocial = "Repetida";
            // A second referrer with a's CPF breaks a database restriction on save.
            Assert.Throws<Csla.DatabaseValidationException>(() => repetida.Save());

            // A payment takes a receipt id, a referrer and a value, and fills the referrer's name
            // from the id.
            IndicacaoPagamento pagamento = IndicacaoPagamento.New(Guid.NewGuid(), a.Id, 12.5m);
            Assert.AreEqual(a.Nome_RazaoSocial, pagamento.SIVPP_IndicacoesNome);
            pagamento.Situacao = "Pago";
            pagamento = pagamento.Save();
            Assert.AreEqual(a.Nome_RazaoSocial, IndicacaoPagamento.Get(pagamento.Id).SIVPP_IndicacoesNome);
            // A second payment on the same receipt, so both show up under that receipt.
            IndicacaoPagamento outro = IndicacaoPagamento.New(pagamento.SIVPP_RecebimentosId, b.Id, 7m);
            // An empty payment date string leaves the payment invalid until a date is set.
            outro.DataPagamentoString = "";
            Assert.IsFalse(outro.IsValid);
            outro.DataPagamento = DateTime.Today;
            outro = outro.Save();
            CollectionAssert.AreEquivalent(new[] { pagamento.Id, outro.Id },
                IndicacaoPagamentoViewListInfo.GetPorRecebimentoId(pagamento.SIVPP_RecebimentosId).Select(x => x.Id));
            IndicacaoPagamentoPesquisa pesquisa = IndicacaoPagamentoPesquisa.New();
            pesquisa.IndicacaoId = a.Id;
            Assert.AreEqual(12.5m, IndicacaoPagamentoViewListInfo.Get(pesquisa).Single().Valor);

            // A referrer with payments cannot be deleted, and the message names it; deleting the
            // payment first allows it.
            var e = Assert.Throws<Csla.DatabaseValidationException>(() => Indicacao.Indicacao.Delete(a.Id));
            Assert.AreEqual(string.Format(MensagemRestricao.FK_SIVPP_IndicacoesPagamentos_SIVPP_Indicacoes_Exclusao, a.Nome_RazaoSocial), e.Message);
            IndicacaoPagamento.Delete(pagamento.Id);
            Indicacao.Indicacao.Delete(a.Id);
            Assert.AreEqual(0, IndicacaoViewListInfo.GetById(a.Id).Count);
        }
    }
}
