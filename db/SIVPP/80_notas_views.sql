-- Views of 70_notas.sql's modules: the columns their reader classes read and their search filters
-- name. The export views (AlterData ISS book, FatuMatic orders, order items and products) are built
-- from the service orders, their items and services, the contracting contact (Principal_Contatos),
-- the order's invoice (Fiscal_Nfse by Fiscal_NfseNumero, else SIVPP_NotasFiscais) and the company's
-- integration parameters; columns the sources do not hold come out empty (or zero), and the money
-- values the readers take as text come out in cents. Each export row is one order item: the
-- readers join the rows of one invoice (AlterData) or one order (FatuMatic) themselves.

CREATE OR REPLACE VIEW SIVPP_Parametros_AlterData_View AS
SELECT Id, Principal_EmpresasId, CodigoEmpresa, CodigoOperacao, CodigoLancamentoAutomaticoValorNota,
       CodigoLancamentoAutomaticoValorISS, CodigoLancamentoAutomaticoSubempreitada, CodigoLancamentoAutomaticoValorMaterial,
       CodigoLancamentoAutomaticoValorIRRF, CodigoLancamentoAutomaticoINSSRetido, CodigoLancamentoAutomaticoISSRetido,
       CodigoLancAutomaticoValorCSLL, CodigoLancamentoAutomaticoValorCOFINS, CodigoLancamentoAutomaticoValorPIS,
       UtilizarIntegracao, UrlAcessoWebservice, AplicacaoNome, AplicacaoIdentificador, AplicacaoUsuario, AplicacaoSenha,
       CadastrarBairro, CadastrarCidade, NotificacaoEmail, NotificacaoTentativasNumero, NotificacaoDias, UltimaNotificacao,
       IntegrarDadosIntervaloMinutos, PermitirIntegrarSemNotaFiscal, AtualizarContato, ConexaoTimeout,
       RotinaAutomaticaEmExecucaoSivWin, RotinaAutomaticaEmExecucaoSivpp, HabilitarLogConsulta, HabilitarLogCadastro,
       StatusNotaFiscalEletronica, TipoLogradouroIdentificador, NaturezaLancamentoIdentificadorSivWin,
       NaturezaLancamentoIdentificadorSivpp
  FROM SIVPP_Parametros_AlterData;

CREATE OR REPLACE VIEW SIVPP_Parametros_FatuMatic_View AS
SELECT Id, Principal_EmpresasId, CodigoEmpresa, IcmsSobreIPI, ExportaParaFinanceiro, FreteConta, TipoDesconto
  FROM SIVPP_Parametros_FatuMatic;

CREATE OR REPLACE VIEW Fiscal_Nfse_View AS
SELECT Numero, NumeroAbreviado, Principal_EmpresasId, RpsId, RpsLoteId, CodigoVerificacao, DataEmissao, RpsSerie, RpsNumero,
       RpsTipo, RpsDataEmissao, CodigoNaturezaOperacao, CodigoRegimeEspecialTributacao, OptanteSimplesNacional,
       IncentivadorCultural, Competencia, NfseSubstituida, OutrasInformacoes, ValorServicos, ValorDeducoes, ValorPis, ValorCofins,
       ValorInss, ValorIr, ValorCsll, IssRetido, ValorIss, OutrasRetencoes, BaseCalculo, ValorLiquidoNfse, ValorIssRetido,
       DescontoCondicionado, DescontoIncondicionado, CodigoCnae, CodigoItemListaServico, Discriminacao, ServicoCodigoMunicipioIBGE,
       PrestadorCnpj, PrestadorInscricaoMunicipal, TomadorCpfCnpj, TomadorInscricaoMunicipal, TomadorRazaoSocial, TomadorEndereco,
       TomadorNumero, TomadorComplemento, TomadorBairro, TomadorCodigoMunicipioIBGE, TomadorUf, TomadorCep, TomadorTelefone,
       TomadorEmail, IntermediarioRazaoSocial, IntermediarioCpfCnpj, IntermediarioInscricaoMunicipal,
       OrgaoGeradorCodigoMunicipioIBGE, OrgaoGeradorUf, ConstrucaoCivilCodigoObra, ConstrucaoCivilArt, EnviarEmail, EmailEnviado,
       EmailEnviadoDataHora, Cancelado
  FROM Fiscal_Nfse;

-- One row an invoice and order of it (an invoice of two orders gives two rows).
CREATE OR REPLACE VIEW SIVPP_NotasFiscais_View AS
SELECT nf.Id, nf.Principal_EmpresasId, nf.SIVPP_ModelosNotasFiscaisId, nf.Principal_ContatosContratanteId, nf.Serie, nf.Numero,
       nf.DataEmissao, nf.DataVencimento, nf.CondicoesPagamento, nf.ValorServicos, nf.ISSRetido, nf.ValorISS, nf.RetencaoIR,
       nf.RetencaoPIS, nf.RetencaoCOFINS, nf.RetencaoCS, nf.RetencaoConforme459, nf.ValorTotal, nf.ImprimirDadosBancario,
       nf.NotaFiscalImpressa, nf.NotaFiscalCancelada, nf.MotivoCancelamento, c.CPF_CNPJ AS CpfCnpj,
       c.Nome_RazaoSocial AS NomeRazaoSocial, os.Id AS OrdemServicoId, os.NumeroSequencialOs, os.NumeroOs, nf.NotaFiscalAvulsa,
       c.Email, c.Telefone1DDD AS TelefoneDDD, c.Telefone1 AS Telefone
  FROM SIVPP_NotasFiscais nf
  LEFT JOIN Principal_Contatos c ON c.Id = nf.Principal_ContatosContratanteId
  LEFT JOIN SIVPP_OrdensServico os ON os.SIVPP_NotasFiscaisId = nf.Id;

-- AlterData ISS fiscal book: one row an item of an invoiced order. IdentificadorNotaISS is the
-- record type, IdentificadorNota the invoice's number.
CREATE OR REPLACE VIEW Integracao_Alterdata_ISS_View AS
SELECT 'ISS' AS IdentificadorNotaISS, COALESCE(n.Numero, CAST(nf.Numero AS CHAR)) AS IdentificadorNota,
       IFNULL(p.CodigoEmpresa, '') AS CodigoEmpresa, COALESCE(n.DataEmissao, nf.DataEmissao) AS Data,
       CAST(COALESCE(n.NumeroAbreviado, nf.Numero) AS INTEGER) AS NumeroNota, COALESCE(n.RpsSerie, nf.Serie) AS Serie,
       COALESCE(n.ValorServicos, nf.ValorServicos) AS ValorNota, '' AS ValorIsentoNota,
       CAST(IFNULL(COALESCE(n.ValorIss, nf.ValorISS) * 100 / NULLIF(COALESCE(n.BaseCalculo, nf.ValorServicos), 0), 0) AS DECIMAL(5,2)) AS AliquotaISS,
       COALESCE(n.ValorIss, nf.ValorISS) AS ValorImposto, '' AS ValorMaterial,
       CAST(0 AS DECIMAL(18,2)) AS ValorBaseServicoPrestadoTerceiros, CAST(0 AS DECIMAL(5,2)) AS AliquotaImpostoServicoTerceiros,
       CAST(0 AS DECIMAL(18,2)) AS ValorImpostoRetidoServicoTerceiros, '' AS CodigoContabilClientePlanoContas,
       IFNULL(p.CodigoLancamentoAutomaticoValorNota, '') AS CodigoLancamentoAutomaticoValorNota,
       IFNULL(p.CodigoLancamentoAutomaticoValorISS, '') AS CodigoLancamentoAutomaticoValorISS,
       IFNULL(p.CodigoLancamentoAutomaticoValorMaterial, '') AS CodigoLancamentoAutomaticoValorMaterial,
       IFNULL(p.CodigoLancamentoAutomaticoValorIRRF, '') AS CodigoLancamentoAutomaticoValorIRRF, '' AS RegistroSequencial,
       REGEXP_REPLACE(IFNULL(c.CPF_CNPJ, ''), '[^0-9]', '') AS CodigoCNPJCliente, IFNULL(c.Nome_RazaoSocial, '') AS Nome,
       CONCAT(IFNULL(c.Logradouro, ''), ', ', IFNULL(c.Numero, '')) AS Endereco, IFNULL(c.Bairro, '') AS Bairro,
       IFNULL(c.InscricaoEstadual, '') AS InscricaoEstadual, IFNULL(c.Municipio, '') AS Cidade,
       REGEXP_REPLACE(IFNULL(c.CEP, ''), '[^0-9]', '') AS CEP, IFNULL(c.UF, '') AS UF, '' AS AliquotaInssRetido,
       CAST(0 AS DECIMAL(18,2)) AS BaseInssRetido, CONCAT(IFNULL(c.Telefone1DDD, ''), IFNULL(c.Telefone1, '')) AS Telefone,
       REGEXP_REPLACE(IFNULL(c.CPF_CNPJ, ''), '[^0-9]', '') AS CnpjCpf, '' AS Conta,
       CAST(ROUND(IFNULL(n.ValorInss, 0) * 100) AS CHAR) AS ValorInssRetido,
       CAST(ROUND(IFNULL(n.ValorDeducoes, 0) * 100) AS CHAR) AS ValorDeducao,
       CAST(ROUND(IFNULL(n.ValorIssRetido, IF(nf.ISSRetido, nf.ValorISS, 0)) * 100) AS CHAR) AS ValorIssRetido,
       IF(COALESCE(n.Cancelado, nf.NotaFiscalCancelada), 'S', 'N') AS Cancelamento, 'N' AS TipoNotaRecibo,
       IFNULL(p.CodigoLancamentoAutomaticoValorPIS, '') AS CodigoLancamentoAutomaticoValorPIS,
       IFNULL(p.CodigoLancamentoAutomaticoValorCOFINS, '') AS CodigoLancamentoAutomaticoValorCOFINS,
       IFNULL(p.CodigoLancAutomaticoValorCSLL, '') AS CodigoLancAutomaticoValorCSLL,
       COALESCE(n.ValorPis, nf.RetencaoPIS) AS ValorPISRetido, COALESCE(n.ValorCofins, nf.RetencaoCOFINS) AS ValorCOFINSRetido,
       COALESCE(n.ValorCsll, nf.RetencaoCS) AS ValorCSLLRetido,
       REGEXP_REPLACE(IFNULL(n.CodigoItemListaServico, ''), '[^0-9]', '') AS CodigoServicoSP,
       IFNULL(p.CodigoLancamentoAutomaticoSubempreitada, '') AS CodigoLancamentoAutomaticoSubempreitada, '' AS ValorSubempreitada,
       IFNULL(p.CodigoLancamentoAutomaticoISSRetido, '') AS CodigoLancamentoAutomaticoISSRetido,
       IFNULL(p.CodigoLancamentoAutomaticoINSSRetido, '') AS CodigoLancamentoAutomaticoINSSRetido, '' AS CodigoModelo,
       '' AS TipoRecolhimento, '' AS NumeroAIDF, '' AS AnoAIDF, 'N' AS BaseComDeducao, IFNULL(p.CodigoOperacao, '') AS CodigoOperacao,
       '' AS StatusdaNotaDIEFRJ, '' AS NumeroInicialFormularioDIEFRJ, '' AS NumeroFinalFormularioDIEFRJ,
       '' AS DataExtravioCancelamentoDIEFRJ, '' AS SituacaoNotaCanceladaDIEFRJ, '' AS ValorBaseDIEFRJ, '' AS ValorIsentasDIEFRJ,
       '' AS ValorDeducoesDIEFRJ, '' AS AliquotaDIEFRJ, '' AS ValorISSDIEFRJ, '' AS ValorISSRetidoDIEFRJ,
       '' AS NumeroDocumentoFiscalSubstituidoDIEFRJ, '' AS MotivoCancelamentoDIEFRJ, '' AS CodigoServico,
       CAST(0 AS DECIMAL(18,2)) AS BasePISRetido, CAST(0 AS DECIMAL(5,2)) AS AliquotaPISRetido,
       CAST(0 AS DECIMAL(18,2)) AS BaseCOFINSRetido, CAST(0 AS DECIMAL(5,2)) AS AliquotaCOFINSRetido,
       CAST(0 AS DECIMAL(18,2)) AS BaseCSSLRetido, CAST(0 AS DECIMAL(5,2)) AS AliquotaCSSLRetido,
       IF(COALESCE(n.Cancelado, nf.NotaFiscalCancelada), 'Cancelado', 'Normal') AS SituacaoDocumento,
       IF(n.Numero IS NULL, 'N', 'S') AS NotaFiscalEletronica, IFNULL(n.CodigoVerificacao, '') AS CodigoVerificacao,
       s.Descricao AS DiscriminacaoServico, IF(COALESCE(n.Cancelado, nf.NotaFiscalCancelada), '02', '00') AS CodigoSituacaoDocumento,
       '' AS CodigoFiscalServico, '' AS ModeloNota, '' AS Subserie, IFNULL(n.ServicoCodigoMunicipioIBGE, 0) AS CodigoMunicipio,
       '1058' AS CodigoPais, '' AS InscricaoSuframa, IFNULL(n.TomadorCodigoMunicipioIBGE, 0) AS CodigoMunicipioIBGE,
       '' AS CodigoTipoReceita, IFNULL(CAST(n.CodigoNaturezaOperacao AS CHAR), '') AS NaturezaOperacao, '' AS CodigoCentroCusto,
       os.Principal_ContatosContratanteId, COALESCE(nf.DataVencimento, os.DataVencimento) AS DataVencimento
  FROM SIVPP_OrdensServicoItens i
  JOIN SIVPP_OrdensServico os ON os.Id = i.SIVPP_OrdensServicoId
  JOIN SIVPP_Servicos s ON s.Id = i.SIVPP_ServicosId
  LEFT JOIN Fiscal_Nfse n ON n.Numero = os.Fiscal_NfseNumero
  LEFT JOIN SIVPP_NotasFiscais nf ON nf.Id = os.SIVPP_NotasFiscaisId AND n.Numero IS NULL
  LEFT JOIN Principal_Contatos c ON c.Id = os.Principal_ContatosContratanteId
  LEFT JOIN SIVPP_Parametros_AlterData p ON p.Principal_EmpresasId = os.Principal_EmpresasId
 WHERE n.Numero IS NOT NULL OR nf.Id IS NOT NULL;

-- FatuMatic orders: one row an item of an order (the reader joins the rows of one order, taking
-- the CIPP and CIV numbers of its items); the totals are the order's.
CREATE OR REPLACE VIEW IntegracaoFatuMatic_Pedidos_View AS
SELECT 'I' AS Informe, i.TipoServico, IFNULL(ci.NumeroCIPP, '') AS NumeroPedidoCIPP, IFNULL(cv.NumeroCIV, '') AS NumeroPedidoCIV,
       os.NumeroSequencialOs AS NumeroPedidoOutros, os.NumeroOs AS NumeroOrcamento, os.DataAbertura AS DataOrcamento,
       '' AS DataFechamentoOrcamento, '' AS CodDepartamento, os.DataAbertura AS DataPedido,
       IF(LENGTH(REGEXP_REPLACE(IFNULL(c.CPF_CNPJ, ''), '[^0-9]', '')) > 11, 'J', 'F') AS TipoContratante,
       IFNULL(c.CPF_CNPJ, '') AS CpfCnpjContratante, '' AS CodVendedor, 0 AS ComissaoVendedor,
       COALESCE(os.DataRetorno, os.DataAbertura) AS DataEntrega, '' AS CodViaTransporte, '' AS CodTransportadora,
       '' AS CodRedespacho, '' AS DescRedespachante, '' AS PlacaRedespachante, '' AS UFPlacaRedescpachante,
       os.Placa AS ObservacaoPedido, 'S' AS Fechado, IF(f.ExportaParaFinanceiro, 'S', 'N') AS ExportarFinanceiro,
       CAST(0 AS DECIMAL(18,2)) AS TotalProduto, CAST(0 AS DECIMAL(18,2)) AS TotalIPI, CAST(0 AS DECIMAL(18,2)) AS TotalICMS,
       (SELECT CAST(SUM(t.ValorLiquido) AS DECIMAL(18,2)) FROM SIVPP_OrdensServicoItens t WHERE t.SIVPP_OrdensServicoId = os.Id) AS TotalServico,
       CAST(0 AS DECIMAL(18,2)) AS TotalComissao,
       (SELECT CAST(SUM(t.ValorLiquido) AS DECIMAL(18,2)) FROM SIVPP_OrdensServicoItens t WHERE t.SIVPP_OrdensServicoId = os.Id) AS TotalPedido,
       '' AS CodCondPag, os.Observacao AS Observacao1, '' AS Observacao2, '' AS CodListaPreco, '' AS CodBanco, '' AS CodTipoCobranca,
       '' AS CodCentroCusto,
       (SELECT CAST(SUM(t.Valor - t.ValorLiquido) AS DECIMAL(18,2)) FROM SIVPP_OrdensServicoItens t WHERE t.SIVPP_OrdensServicoId = os.Id) AS ValorDesconto,
       CAST(0 AS DECIMAL(18,2)) AS TotalPeso, CAST(0 AS DECIMAL(18,2)) AS TotalComissaoIPI, '' AS Observacao3, '' AS Observacao4,
       '' AS Observacao5, '' AS Observacao6, '' AS Observacao7, '' AS Observacao8, IFNULL(c.Nome_RazaoSocial, '') AS RazaoSocialCliente,
       IFNULL(c.LogradouroCobranca, '') AS LogradouroCobranca, IFNULL(c.NumeroCobranca, '') AS NumeroCobranca,
       CONCAT(IFNULL(c.Logradouro, ''), ' - ', IFNULL(c.Numero, '')) AS EnderecoEntrega, IFNULL(c.Municipio, '') AS CidadeEntrega,
       IFNULL(c.UF, '') AS UFEntrega, IFNULL(c.CEP, '') AS CEPEntrega, IFNULL(c.Bairro, '') AS BairroEntrega,
       IFNULL(c.Logradouro, '') AS LogradouroEntrega, IFNULL(c.Numero, '') AS NumeroEntrega,
       CONCAT(IFNULL(c.LogradouroCobranca, ''), ' - ', IFNULL(c.NumeroCobranca, '')) AS EnderecoCobranca,
       IFNULL(c.MunicipioCobranca, '') AS MunicipioCobranca, IFNULL(c.UFCobranca, '') AS UFCobranca,
       IFNULL(c.CEPCobranca, '') AS CEPCobranca, IFNULL(c.BairroCobranca, '') AS BairroCobranca,
       IF(f.IcmsSobreIPI, 'S', 'N') AS ICMSIPI, IFNULL(c.ContatoNome, '') AS NomeContato, '' AS Frete,
       IFNULL(f.FreteConta, '') AS FreteConta, CAST(0 AS DECIMAL(18,2)) AS PercentualFrete, CAST(0 AS DECIMAL(18,2)) AS ValorFrete,
       '' AS SomarFrete, '' AS SomarSeguroFrete, CAST(0 AS DECIMAL(18,2)) AS ValorSeguroFrete, '' AS TipoFrete,
       '' AS PlacaVeiculoTransportadora, '' AS UFPlacaVeiculoTransportadora, '' AS PlacaCarretaTransportadora,
       '' AS UFPlacaCarretaTransportadora, '' AS PlacaTreminhaoTransportadora, '' AS UFPlacaTreminhaoTransportadora,
       '' AS CodMotorista, CAST(0 AS DECIMAL(18,2)) AS ValorComissao, CAST(0 AS DECIMAL(18,2)) AS PercentualDesconto,
       IFNULL(f.TipoDesconto, '') AS TipoDesconto, 'N' AS AlterarDados,
       IFNULL(CAST(n.NumeroAbreviado AS INTEGER), nf.Numero) AS NumeroNotaFiscal, COALESCE(n.RpsSerie, nf.Serie, '') AS SerieNotaFiscal,
       os.Principal_ContatosContratanteId, os.DataVencimento,
       COALESCE(n.Cancelado, nf.NotaFiscalCancelada, FALSE) AS NotaFiscalCancelada
  FROM SIVPP_OrdensServicoItens i
  JOIN SIVPP_OrdensServico os ON os.Id = i.SIVPP_OrdensServicoId
  LEFT JOIN SIVPP_CIPP ci ON ci.SIVPP_OrdensServicoItensId = i.Id
  LEFT JOIN SIVPP_CIV cv ON cv.SIVPP_OrdensServicoItensId = i.Id
  LEFT JOIN Principal_Contatos c ON c.Id = os.Principal_ContatosContratanteId
  LEFT JOIN SIVPP_Parametros_FatuMatic f ON f.Principal_EmpresasId = os.Principal_EmpresasId
  LEFT JOIN Fiscal_Nfse n ON n.Numero = os.Fiscal_NfseNumero
  LEFT JOIN SIVPP_NotasFiscais nf ON nf.Id = os.SIVPP_NotasFiscaisId;

-- FatuMatic order items: one row an item, numbered within its order; the product is the service.
CREATE OR REPLACE VIEW IntegracaoFatuMatic_PedidosItens_View AS
SELECT 'I' AS Informe, i.TipoServico, IFNULL(ci.NumeroCIPP, '') AS NumeroPedidoCIPP, IFNULL(cv.NumeroCIV, '') AS NumeroPedidoCIV,
       os.NumeroSequencialOs AS NumeroPedidoOutros, os.NumeroOs AS NumeroOrcamento, '' AS CodDepartamento, s.Descricao AS CodProduto,
       IF(os.Placa = '', 'N', 'S') AS PossuiComplemento,
       ROW_NUMBER() OVER (PARTITION BY os.Id ORDER BY s.Descricao) AS ItemNumero, CAST(1 AS DECIMAL(18,2)) AS QuantItem,
       COALESCE(os.DataRetorno, os.DataAbertura) AS DataEntrega, 0 AS QuantItemBaixada, 'UN' AS UnidadeMedida,
       s.Descricao AS DescProduto, i.Valor AS ValorProduto, CAST(i.Valor - i.ValorLiquido AS DECIMAL(18,2)) AS ValorDesconto,
       i.ValorLiquido AS ValorTotal, CAST(0 AS DECIMAL(18,2)) AS IPIPercent, CAST(0 AS DECIMAL(18,2)) AS ValorIPI,
       CAST(0 AS DECIMAL(18,2)) AS ICMSPercent, CAST(0 AS DECIMAL(18,2)) AS ReducaoICMS, CAST(0 AS DECIMAL(18,2)) AS SubstTributria,
       CAST(0 AS DECIMAL(18,2)) AS ValorICMS, '' AS CodTributacao, '' AS CodClassFiscal, '' AS SituacaoTrib1, '' AS SituacaoTrib2,
       'S' AS Fechado, CAST(0 AS DECIMAL(18,2)) AS PercentComissao, CAST(0 AS DECIMAL(18,2)) AS ValorComissao,
       os.DataAbertura AS DataVenda, IF(os.Placa = '', '', CONCAT('PLACA ', os.Placa)) AS Complemento1, '' AS Complemento2,
       '' AS Complemento3, '' AS Complemento4, '' AS Complemento5, '' AS Complemento6, '' AS Complemento7, '' AS Complemento8,
       '' AS Complemento9, '' AS Complemento10, '' AS Complemento11, '' AS Complemento12, '' AS Complemento13, '' AS Complemento14,
       '' AS Complemento15, CAST(0 AS DECIMAL(18,2)) AS ComissaoValor, 'N' AS AlterarDados, os.Placa,
       IFNULL(CAST(n.NumeroAbreviado AS INTEGER), nf.Numero) AS NumeroNotaFiscal, COALESCE(n.RpsSerie, nf.Serie, '') AS SerieNotaFiscal,
       '' AS CSOSNSimplesNacional, os.Principal_ContatosContratanteId, os.DataVencimento,
       COALESCE(n.Cancelado, nf.NotaFiscalCancelada, FALSE) AS NotaFiscalCancelada
  FROM SIVPP_OrdensServicoItens i
  JOIN SIVPP_OrdensServico os ON os.Id = i.SIVPP_OrdensServicoId
  JOIN SIVPP_Servicos s ON s.Id = i.SIVPP_ServicosId
  LEFT JOIN SIVPP_CIPP ci ON ci.SIVPP_OrdensServicoItensId = i.Id
  LEFT JOIN SIVPP_CIV cv ON cv.SIVPP_OrdensServicoItensId = i.Id
  LEFT JOIN Fiscal_Nfse n ON n.Numero = os.Fiscal_NfseNumero
  LEFT JOIN SIVPP_NotasFiscais nf ON nf.Id = os.SIVPP_NotasFiscaisId;

-- FatuMatic products: the services (code and description the service's description, value in
-- cents, registered on the day of the export).
CREATE OR REPLACE VIEW IntergracaoFatuMatic_Produtos_View AS
SELECT 'I' AS Informe, s.Descricao AS CodigoProduto, s.Descricao AS DescricaoProduto, '' AS CodigoGrupoProduto,
       '' AS CodigoSubGrupoProduto, 'UN' AS UnidadeMedida, CAST(ROUND(s.Valor * 100) AS CHAR) AS ValorProduto, 1 AS TipoProduto,
       '' AS PesoLiquidoProduto, '' AS CodigoEmbalagem, '' AS MargemLucro, 'S' AS ProdutoFinal, 'N' AS MateriaPrima, '' AS Comissao,
       '' AS PesoEmbalagem, '' AS ItensEmbalagem, '' AS QuantidadeEmbalagens, CURDATE() AS DataCadastramento,
       '' AS CodigoClassificacao, '' AS CodigoTributacao, '' AS SituacaoTributariaTabelaA, '' AS SituacaoTributariaTabelaB,
       '' AS AliquotaIPIProduto, '' AS AliquotaICMSProduto, 'N' AS ReducaoBaseICMS, '' AS ReducaoICMSProduto,
       '' AS ReducaoINSSProduto, '' AS SubstituicaoTributaria, '' AS PreencherComespacos, '' AS PrecoMedio, '' AS EstoqueMinimo,
       '' AS EstoqueMaximo, '' AS PontoPedido, '' AS LoteMinimoCompra, '' AS UltimoCusto,
       CAST(ROUND(s.Valor * 100) AS CHAR) AS ValorUnitario, '' AS DiasEntrega, s.TipoServico AS Complemento1, '' AS Complemento2,
       '' AS Complemento3, '' AS Complemento4, '' AS Complemento5, '' AS Complemento6, '' AS Complemento7, '' AS Complemento8,
       '' AS Complemento9, '' AS Complemento10, '' AS Complemento11, '' AS Complemento12, '' AS Complemento13, '' AS Complemento14,
       '' AS Complemento15, '' AS FichaTecnica, '' AS DataInicial, '' AS DataFinal, '' AS SituacaoTributariaPIS,
       '' AS SituacaoTributariaCOFINS, '' AS SituacaoTributariaIPI, '' AS CSOSNSimplesNacional, 'N' AS AlterarDados
  FROM SIVPP_Servicos s;
