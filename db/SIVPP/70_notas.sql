-- Invoices and the accounting integrations: conventional invoices (SIVPP_NotasFiscais, written by
-- the maker's fiscal library; service orders point at them), electronic service invoices
-- (Fiscal_Nfse, keyed by number; orders point at them by Fiscal_NfseNumero) and the per-company
-- AlterData and FatuMatic parameters. Views (and the export views over invoices, orders and
-- services) in 80_notas_views.sql, foreign keys in 90_notas_fk.sql.
SET FOREIGN_KEY_CHECKS = 0;
DROP TABLE IF EXISTS SIVPP_NotasFiscais, Fiscal_Nfse, SIVPP_Parametros_AlterData, SIVPP_Parametros_FatuMatic;

CREATE TABLE SIVPP_NotasFiscais (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_ModelosNotasFiscaisId CHAR(36) CHARACTER SET ascii,
  Principal_ContatosContratanteId CHAR(36) CHARACTER SET ascii NOT NULL,
  Serie VARCHAR(5) NOT NULL DEFAULT '', Numero INT NOT NULL DEFAULT 0,
  DataEmissao DATETIME(3), DataVencimento DATETIME(3), CondicoesPagamento VARCHAR(255) NOT NULL DEFAULT '',
  ValorServicos DECIMAL(18,2) NOT NULL DEFAULT 0, ISSRetido BOOLEAN NOT NULL DEFAULT FALSE,
  ValorISS DECIMAL(18,2) NOT NULL DEFAULT 0, RetencaoIR DECIMAL(18,2) NOT NULL DEFAULT 0,
  RetencaoPIS DECIMAL(18,2) NOT NULL DEFAULT 0, RetencaoCOFINS DECIMAL(18,2) NOT NULL DEFAULT 0,
  RetencaoCS DECIMAL(18,2) NOT NULL DEFAULT 0, RetencaoConforme459 BOOLEAN NOT NULL DEFAULT FALSE,
  ValorTotal DECIMAL(18,2) NOT NULL DEFAULT 0, ImprimirDadosBancario BOOLEAN NOT NULL DEFAULT FALSE,
  NotaFiscalImpressa BOOLEAN NOT NULL DEFAULT FALSE, NotaFiscalCancelada BOOLEAN NOT NULL DEFAULT FALSE,
  MotivoCancelamento VARCHAR(255) NOT NULL DEFAULT '', NotaFiscalAvulsa BOOLEAN NOT NULL DEFAULT FALSE
);

-- The NFS-e number is the key; its unique index carries the name the code looks for.
CREATE TABLE Fiscal_Nfse (
  Numero VARCHAR(15) NOT NULL, NumeroAbreviado VARCHAR(15) NOT NULL,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  RpsId CHAR(36) CHARACTER SET ascii, RpsLoteId CHAR(36) CHARACTER SET ascii,
  CodigoVerificacao VARCHAR(9) NOT NULL, DataEmissao DATETIME(3), RpsSerie VARCHAR(5) NOT NULL,
  RpsNumero INT NOT NULL DEFAULT 0, RpsTipo TINYINT UNSIGNED NOT NULL DEFAULT 0, RpsDataEmissao DATETIME(3),
  CodigoNaturezaOperacao TINYINT UNSIGNED NOT NULL DEFAULT 0, CodigoRegimeEspecialTributacao TINYINT UNSIGNED NOT NULL DEFAULT 0,
  OptanteSimplesNacional BOOLEAN NOT NULL DEFAULT FALSE, IncentivadorCultural BOOLEAN NOT NULL DEFAULT FALSE,
  Competencia DATETIME(3), NfseSubstituida INT NOT NULL DEFAULT 0, OutrasInformacoes VARCHAR(255) NOT NULL,
  ValorServicos DECIMAL(18,2) NOT NULL DEFAULT 0, ValorDeducoes DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorPis DECIMAL(18,2) NOT NULL DEFAULT 0, ValorCofins DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorInss DECIMAL(18,2) NOT NULL DEFAULT 0, ValorIr DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorCsll DECIMAL(18,2) NOT NULL DEFAULT 0, IssRetido BOOLEAN NOT NULL DEFAULT FALSE,
  ValorIss DECIMAL(18,2) NOT NULL DEFAULT 0, OutrasRetencoes DECIMAL(18,2) NOT NULL DEFAULT 0,
  BaseCalculo DECIMAL(18,2) NOT NULL DEFAULT 0, ValorLiquidoNfse DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorIssRetido DECIMAL(18,2) NOT NULL DEFAULT 0, DescontoCondicionado DECIMAL(18,2) NOT NULL DEFAULT 0,
  DescontoIncondicionado DECIMAL(18,2) NOT NULL DEFAULT 0, CodigoCnae INT NOT NULL DEFAULT 0,
  CodigoItemListaServico VARCHAR(5) NOT NULL, Discriminacao VARCHAR(2000) NOT NULL,
  ServicoCodigoMunicipioIBGE INT NOT NULL DEFAULT 0, PrestadorCnpj VARCHAR(14) NOT NULL,
  PrestadorInscricaoMunicipal VARCHAR(15) NOT NULL, TomadorCpfCnpj VARCHAR(14) NOT NULL,
  TomadorInscricaoMunicipal VARCHAR(15) NOT NULL, TomadorRazaoSocial VARCHAR(115) NOT NULL,
  TomadorEndereco VARCHAR(125) NOT NULL, TomadorNumero VARCHAR(10) NOT NULL, TomadorComplemento VARCHAR(60) NOT NULL,
  TomadorBairro VARCHAR(60) NOT NULL, TomadorCodigoMunicipioIBGE INT NOT NULL DEFAULT 0, TomadorUf VARCHAR(2) NOT NULL,
  TomadorCep INT NOT NULL DEFAULT 0, TomadorTelefone VARCHAR(11) NOT NULL, TomadorEmail VARCHAR(80) NOT NULL,
  IntermediarioRazaoSocial VARCHAR(115) NOT NULL, IntermediarioCpfCnpj VARCHAR(14) NOT NULL,
  IntermediarioInscricaoMunicipal VARCHAR(15) NOT NULL, OrgaoGeradorCodigoMunicipioIBGE INT NOT NULL DEFAULT 0,
  OrgaoGeradorUf VARCHAR(2) NOT NULL, ConstrucaoCivilCodigoObra VARCHAR(15) NOT NULL, ConstrucaoCivilArt VARCHAR(15) NOT NULL,
  EnviarEmail BOOLEAN NOT NULL DEFAULT FALSE, EmailEnviado BOOLEAN NOT NULL DEFAULT FALSE, EmailEnviadoDataHora DATETIME(3),
  Cancelado BOOLEAN NOT NULL DEFAULT FALSE,
  UNIQUE KEY PK_Fiscal_Nfse (Numero)
);

CREATE TABLE SIVPP_Parametros_AlterData (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  CodigoEmpresa VARCHAR(5) NOT NULL DEFAULT '', CodigoOperacao VARCHAR(3) NOT NULL,
  CodigoLancamentoAutomaticoValorNota VARCHAR(5) NOT NULL, CodigoLancamentoAutomaticoValorISS VARCHAR(5) NOT NULL,
  CodigoLancamentoAutomaticoValorMaterial VARCHAR(5) NOT NULL, CodigoLancamentoAutomaticoValorIRRF VARCHAR(5) NOT NULL,
  CodigoLancamentoAutomaticoINSSRetido VARCHAR(5) NOT NULL, CodigoLancamentoAutomaticoISSRetido VARCHAR(5) NOT NULL,
  CodigoLancAutomaticoValorCSLL VARCHAR(5) NOT NULL, CodigoLancamentoAutomaticoValorCOFINS VARCHAR(5) NOT NULL,
  CodigoLancamentoAutomaticoValorPIS VARCHAR(5) NOT NULL, CodigoLancamentoAutomaticoSubempreitada VARCHAR(5) NOT NULL,
  UtilizarIntegracao BOOLEAN NOT NULL DEFAULT FALSE, UrlAcessoWebservice VARCHAR(255) NOT NULL DEFAULT '',
  AplicacaoNome VARCHAR(100) NOT NULL DEFAULT '', AplicacaoIdentificador VARCHAR(100) NOT NULL DEFAULT '',
  AplicacaoUsuario VARCHAR(100) NOT NULL DEFAULT '', AplicacaoSenha VARCHAR(100) NOT NULL DEFAULT '',
  CadastrarBairro BOOLEAN NOT NULL DEFAULT FALSE, CadastrarCidade BOOLEAN NOT NULL DEFAULT FALSE,
  NotificacaoEmail VARCHAR(255) NOT NULL DEFAULT '', NotificacaoTentativasNumero INT NOT NULL DEFAULT 0,
  NotificacaoDias VARCHAR(30) NOT NULL DEFAULT '', UltimaNotificacao DATETIME(3),
  IntegrarDadosIntervaloMinutos INT NOT NULL DEFAULT 1, PermitirIntegrarSemNotaFiscal BOOLEAN NOT NULL DEFAULT FALSE,
  AtualizarContato BOOLEAN NOT NULL DEFAULT TRUE, ConexaoTimeout INT NOT NULL DEFAULT 0,
  RotinaAutomaticaEmExecucaoSivWin BOOLEAN NOT NULL DEFAULT FALSE, RotinaAutomaticaEmExecucaoSivpp BOOLEAN NOT NULL DEFAULT FALSE,
  HabilitarLogConsulta BOOLEAN NOT NULL DEFAULT FALSE, HabilitarLogCadastro BOOLEAN NOT NULL DEFAULT TRUE,
  StatusNotaFiscalEletronica VARCHAR(10) NOT NULL DEFAULT '', TipoLogradouroIdentificador VARCHAR(20) NOT NULL DEFAULT '',
  NaturezaLancamentoIdentificadorSivWin VARCHAR(20) NOT NULL DEFAULT '',
  NaturezaLancamentoIdentificadorSivpp VARCHAR(20) NOT NULL DEFAULT ''
);

CREATE TABLE SIVPP_Parametros_FatuMatic (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  CodigoEmpresa VARCHAR(5) NOT NULL, IcmsSobreIPI BOOLEAN NOT NULL DEFAULT FALSE,
  ExportaParaFinanceiro BOOLEAN NOT NULL DEFAULT FALSE, FreteConta VARCHAR(1) NOT NULL, TipoDesconto VARCHAR(1) NOT NULL
);
SET FOREIGN_KEY_CHECKS = 1;

DELIMITER //
-- Fiscal_Nfse
CREATE OR REPLACE PROCEDURE Fiscal_Nfse_Get(IN p_Numero VARCHAR(15))
  SELECT Numero, NumeroAbreviado, Principal_EmpresasId, RpsId, RpsLoteId, CodigoVerificacao, DataEmissao, RpsSerie, RpsNumero,
         RpsTipo, RpsDataEmissao, CodigoNaturezaOperacao, CodigoRegimeEspecialTributacao, OptanteSimplesNacional,
         IncentivadorCultural, Competencia, NfseSubstituida, OutrasInformacoes, ValorServicos, ValorDeducoes, ValorPis, ValorCofins,
         ValorInss, ValorIr, ValorCsll, IssRetido, ValorIss, OutrasRetencoes, BaseCalculo, ValorLiquidoNfse, ValorIssRetido,
         DescontoCondicionado, DescontoIncondicionado, CodigoCnae, CodigoItemListaServico, Discriminacao,
         ServicoCodigoMunicipioIBGE, PrestadorCnpj, PrestadorInscricaoMunicipal, TomadorCpfCnpj, TomadorInscricaoMunicipal,
         TomadorRazaoSocial, TomadorEndereco, TomadorNumero, TomadorComplemento, TomadorBairro, TomadorCodigoMunicipioIBGE,
         TomadorUf, TomadorCep, TomadorTelefone, TomadorEmail, IntermediarioRazaoSocial, IntermediarioCpfCnpj,
         IntermediarioInscricaoMunicipal, OrgaoGeradorCodigoMunicipioIBGE, OrgaoGeradorUf, ConstrucaoCivilCodigoObra,
         ConstrucaoCivilArt, EnviarEmail, EmailEnviado, EmailEnviadoDataHora, Cancelado
    FROM Fiscal_Nfse WHERE Numero = p_Numero//
CREATE OR REPLACE PROCEDURE Fiscal_Nfse_Add(IN p_Numero VARCHAR(15), IN p_NumeroAbreviado VARCHAR(15),
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_RpsId CHAR(36) CHARACTER SET ascii,
  IN p_RpsLoteId CHAR(36) CHARACTER SET ascii, IN p_CodigoVerificacao VARCHAR(9), IN p_DataEmissao DATETIME(3),
  IN p_RpsSerie VARCHAR(5), IN p_RpsNumero INT, IN p_RpsTipo TINYINT UNSIGNED, IN p_RpsDataEmissao DATETIME(3),
  IN p_CodigoNaturezaOperacao TINYINT UNSIGNED, IN p_CodigoRegimeEspecialTributacao TINYINT UNSIGNED,
  IN p_OptanteSimplesNacional BOOLEAN, IN p_IncentivadorCultural BOOLEAN, IN p_Competencia DATETIME(3),
  IN p_NfseSubstituida INT, IN p_OutrasInformacoes VARCHAR(255), IN p_ValorServicos DECIMAL(18,2),
  IN p_ValorDeducoes DECIMAL(18,2), IN p_ValorPis DECIMAL(18,2), IN p_ValorCofins DECIMAL(18,2), IN p_ValorInss DECIMAL(18,2),
  IN p_ValorIr DECIMAL(18,2), IN p_ValorCsll DECIMAL(18,2), IN p_IssRetido BOOLEAN, IN p_ValorIss DECIMAL(18,2),
  IN p_OutrasRetencoes DECIMAL(18,2), IN p_BaseCalculo DECIMAL(18,2), IN p_ValorLiquidoNfse DECIMAL(18,2),
  IN p_ValorIssRetido DECIMAL(18,2), IN p_DescontoCondicionado DECIMAL(18,2), IN p_DescontoIncondicionado DECIMAL(18,2),
  IN p_CodigoCnae INT, IN p_CodigoItemListaServico VARCHAR(5), IN p_Discriminacao VARCHAR(2000),
  IN p_ServicoCodigoMunicipioIBGE INT, IN p_PrestadorCnpj VARCHAR(14), IN p_PrestadorInscricaoMunicipal VARCHAR(15),
  IN p_TomadorCpfCnpj VARCHAR(14), IN p_TomadorInscricaoMunicipal VARCHAR(15), IN p_TomadorRazaoSocial VARCHAR(115),
  IN p_TomadorEndereco VARCHAR(125), IN p_TomadorNumero VARCHAR(10), IN p_TomadorComplemento VARCHAR(60),
  IN p_TomadorBairro VARCHAR(60), IN p_TomadorCodigoMunicipioIBGE INT, IN p_TomadorUf VARCHAR(2), IN p_TomadorCep INT,
  IN p_TomadorTelefone VARCHAR(11), IN p_TomadorEmail VARCHAR(80), IN p_IntermediarioRazaoSocial VARCHAR(115),
  IN p_IntermediarioCpfCnpj VARCHAR(14), IN p_IntermediarioInscricaoMunicipal VARCHAR(15),
  IN p_OrgaoGeradorCodigoMunicipioIBGE INT, IN p_OrgaoGeradorUf VARCHAR(2), IN p_ConstrucaoCivilCodigoObra VARCHAR(15),
  IN p_ConstrucaoCivilArt VARCHAR(15), IN p_EnviarEmail BOOLEAN, IN p_EmailEnviado BOOLEAN,
  IN p_EmailEnviadoDataHora DATETIME(3), IN p_Cancelado BOOLEAN)
  INSERT INTO Fiscal_Nfse (Numero, NumeroAbreviado, Principal_EmpresasId, RpsId, RpsLoteId, CodigoVerificacao, DataEmissao,
    RpsSerie, RpsNumero, RpsTipo, RpsDataEmissao, CodigoNaturezaOperacao, CodigoRegimeEspecialTributacao, OptanteSimplesNacional,
    IncentivadorCultural, Competencia, NfseSubstituida, OutrasInformacoes, ValorServicos, ValorDeducoes, ValorPis, ValorCofins,
    ValorInss, ValorIr, ValorCsll, IssRetido, ValorIss, OutrasRetencoes, BaseCalculo, ValorLiquidoNfse, ValorIssRetido,
    DescontoCondicionado, DescontoIncondicionado, CodigoCnae, CodigoItemListaServico, Discriminacao, ServicoCodigoMunicipioIBGE,
    PrestadorCnpj, PrestadorInscricaoMunicipal, TomadorCpfCnpj, TomadorInscricaoMunicipal, TomadorRazaoSocial, TomadorEndereco,
    TomadorNumero, TomadorComplemento, TomadorBairro, TomadorCodigoMunicipioIBGE, TomadorUf, TomadorCep, TomadorTelefone,
    TomadorEmail, IntermediarioRazaoSocial, IntermediarioCpfCnpj, IntermediarioInscricaoMunicipal,
    OrgaoGeradorCodigoMunicipioIBGE, OrgaoGeradorUf, ConstrucaoCivilCodigoObra, ConstrucaoCivilArt, EnviarEmail, EmailEnviado,
    EmailEnviadoDataHora, Cancelado)
  VALUES (p_Numero, p_NumeroAbreviado, p_Principal_EmpresasId, p_RpsId, p_RpsLoteId, p_CodigoVerificacao, p_DataEmissao,
    p_RpsSerie, p_RpsNumero, p_RpsTipo, p_RpsDataEmissao, p_CodigoNaturezaOperacao, p_CodigoRegimeEspecialTributacao,
    p_OptanteSimplesNacional, p_IncentivadorCultural, p_Competencia, p_NfseSubstituida, p_OutrasInformacoes, p_ValorServicos,
    p_ValorDeducoes, p_ValorPis, p_ValorCofins, p_ValorInss, p_ValorIr, p_ValorCsll, p_IssRetido, p_ValorIss, p_OutrasRetencoes,
    p_BaseCalculo, p_ValorLiquidoNfse, p_ValorIssRetido, p_DescontoCondicionado, p_DescontoIncondicionado, p_CodigoCnae,
    p_CodigoItemListaServico, p_Discriminacao, p_ServicoCodigoMunicipioIBGE, p_PrestadorCnpj, p_PrestadorInscricaoMunicipal,
    p_TomadorCpfCnpj, p_TomadorInscricaoMunicipal, p_TomadorRazaoSocial, p_TomadorEndereco, p_TomadorNumero,
    p_TomadorComplemento, p_TomadorBairro, p_TomadorCodigoMunicipioIBGE, p_TomadorUf, p_TomadorCep, p_TomadorTelefone,
    p_TomadorEmail, p_IntermediarioRazaoSocial, p_IntermediarioCpfCnpj, p_IntermediarioInscricaoMunicipal,
    p_OrgaoGeradorCodigoMunicipioIBGE, p_OrgaoGeradorUf, p_ConstrucaoCivilCodigoObra, p_ConstrucaoCivilArt, p_EnviarEmail,
    p_EmailEnviado, p_EmailEnviadoDataHora, p_Cancelado)//
CREATE OR REPLACE PROCEDURE Fiscal_Nfse_Update(IN p_Numero VARCHAR(15), IN p_NumeroAbreviado VARCHAR(15),
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_RpsId CHAR(36) CHARACTER SET ascii,
  IN p_RpsLoteId CHAR(36) CHARACTER SET ascii, IN p_CodigoVerificacao VARCHAR(9), IN p_DataEmissao DATETIME(3),
  IN p_RpsSerie VARCHAR(5), IN p_RpsNumero INT, IN p_RpsTipo TINYINT UNSIGNED, IN p_RpsDataEmissao DATETIME(3),
  IN p_CodigoNaturezaOperacao TINYINT UNSIGNED, IN p_CodigoRegimeEspecialTributacao TINYINT UNSIGNED,
  IN p_OptanteSimplesNacional BOOLEAN, IN p_IncentivadorCultural BOOLEAN, IN p_Competencia DATETIME(3),
  IN p_NfseSubstituida INT, IN p_OutrasInformacoes VARCHAR(255), IN p_ValorServicos DECIMAL(18,2),
  IN p_ValorDeducoes DECIMAL(18,2), IN p_ValorPis DECIMAL(18,2), IN p_ValorCofins DECIMAL(18,2), IN p_ValorInss DECIMAL(18,2),
  IN p_ValorIr DECIMAL(18,2), IN p_ValorCsll DECIMAL(18,2), IN p_IssRetido BOOLEAN, IN p_ValorIss DECIMAL(18,2),
  IN p_OutrasRetencoes DECIMAL(18,2), IN p_BaseCalculo DECIMAL(18,2), IN p_ValorLiquidoNfse DECIMAL(18,2),
  IN p_ValorIssRetido DECIMAL(18,2), IN p_DescontoCondicionado DECIMAL(18,2), IN p_DescontoIncondicionado DECIMAL(18,2),
  IN p_CodigoCnae INT, IN p_CodigoItemListaServico VARCHAR(5), IN p_Discriminacao VARCHAR(2000),
  IN p_ServicoCodigoMunicipioIBGE INT, IN p_PrestadorCnpj VARCHAR(14), IN p_PrestadorInscricaoMunicipal VARCHAR(15),
  IN p_TomadorCpfCnpj VARCHAR(14), IN p_TomadorInscricaoMunicipal VARCHAR(15), IN p_TomadorRazaoSocial VARCHAR(115),
  IN p_TomadorEndereco VARCHAR(125), IN p_TomadorNumero VARCHAR(10), IN p_TomadorComplemento VARCHAR(60),
  IN p_TomadorBairro VARCHAR(60), IN p_TomadorCodigoMunicipioIBGE INT, IN p_TomadorUf VARCHAR(2), IN p_TomadorCep INT,
  IN p_TomadorTelefone VARCHAR(11), IN p_TomadorEmail VARCHAR(80), IN p_IntermediarioRazaoSocial VARCHAR(115),
  IN p_IntermediarioCpfCnpj VARCHAR(14), IN p_IntermediarioInscricaoMunicipal VARCHAR(15),
  IN p_OrgaoGeradorCodigoMunicipioIBGE INT, IN p_OrgaoGeradorUf VARCHAR(2), IN p_ConstrucaoCivilCodigoObra VARCHAR(15),
  IN p_ConstrucaoCivilArt VARCHAR(15), IN p_EnviarEmail BOOLEAN, IN p_EmailEnviado BOOLEAN,
  IN p_EmailEnviadoDataHora DATETIME(3), IN p_Cancelado BOOLEAN)
  UPDATE Fiscal_Nfse SET NumeroAbreviado = p_NumeroAbreviado, Principal_EmpresasId = p_Principal_EmpresasId, RpsId = p_RpsId,
    RpsLoteId = p_RpsLoteId, CodigoVerificacao = p_CodigoVerificacao, DataEmissao = p_DataEmissao, RpsSerie = p_RpsSerie,
    RpsNumero = p_RpsNumero, RpsTipo = p_RpsTipo, RpsDataEmissao = p_RpsDataEmissao, CodigoNaturezaOperacao = p_CodigoNaturezaOperacao,
    CodigoRegimeEspecialTributacao = p_CodigoRegimeEspecialTributacao, OptanteSimplesNacional = p_OptanteSimplesNacional,
    IncentivadorCultural = p_IncentivadorCultural, Competencia = p_Competencia, NfseSubstituida = p_NfseSubstituida,
    OutrasInformacoes = p_OutrasInformacoes, ValorServicos = p_ValorServicos, ValorDeducoes = p_ValorDeducoes, ValorPis = p_ValorPis,
    ValorCofins = p_ValorCofins, ValorInss = p_ValorInss, ValorIr = p_ValorIr, ValorCsll = p_ValorCsll, IssRetido = p_IssRetido,
    ValorIss = p_ValorIss, OutrasRetencoes = p_OutrasRetencoes, BaseCalculo = p_BaseCalculo, ValorLiquidoNfse = p_ValorLiquidoNfse,
    ValorIssRetido = p_ValorIssRetido, DescontoCondicionado = p_DescontoCondicionado,
    DescontoIncondicionado = p_DescontoIncondicionado, CodigoCnae = p_CodigoCnae, CodigoItemListaServico = p_CodigoItemListaServico,
    Discriminacao = p_Discriminacao, ServicoCodigoMunicipioIBGE = p_ServicoCodigoMunicipioIBGE, PrestadorCnpj = p_PrestadorCnpj,
    PrestadorInscricaoMunicipal = p_PrestadorInscricaoMunicipal, TomadorCpfCnpj = p_TomadorCpfCnpj,
    TomadorInscricaoMunicipal = p_TomadorInscricaoMunicipal, TomadorRazaoSocial = p_TomadorRazaoSocial,
    TomadorEndereco = p_TomadorEndereco, TomadorNumero = p_TomadorNumero, TomadorComplemento = p_TomadorComplemento,
    TomadorBairro = p_TomadorBairro, TomadorCodigoMunicipioIBGE = p_TomadorCodigoMunicipioIBGE, TomadorUf = p_TomadorUf,
    TomadorCep = p_TomadorCep, TomadorTelefone = p_TomadorTelefone, TomadorEmail = p_TomadorEmail,
    IntermediarioRazaoSocial = p_IntermediarioRazaoSocial, IntermediarioCpfCnpj = p_IntermediarioCpfCnpj,
    IntermediarioInscricaoMunicipal = p_IntermediarioInscricaoMunicipal,
    OrgaoGeradorCodigoMunicipioIBGE = p_OrgaoGeradorCodigoMunicipioIBGE, OrgaoGeradorUf = p_OrgaoGeradorUf,
    ConstrucaoCivilCodigoObra = p_ConstrucaoCivilCodigoObra, ConstrucaoCivilArt = p_ConstrucaoCivilArt,
    EnviarEmail = p_EnviarEmail, EmailEnviado = p_EmailEnviado, EmailEnviadoDataHora = p_EmailEnviadoDataHora,
    Cancelado = p_Cancelado
  WHERE Numero = p_Numero//
CREATE OR REPLACE PROCEDURE Fiscal_Nfse_Delete(IN p_Numero VARCHAR(15))
  DELETE FROM Fiscal_Nfse WHERE Numero = p_Numero//

-- SIVPP_Parametros_AlterData
CREATE OR REPLACE PROCEDURE SIVPP_Parametros_AlterData_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, CodigoEmpresa, CodigoOperacao, CodigoLancamentoAutomaticoValorNota,
         CodigoLancamentoAutomaticoValorISS, CodigoLancamentoAutomaticoValorMaterial, CodigoLancamentoAutomaticoValorIRRF,
         CodigoLancamentoAutomaticoINSSRetido, CodigoLancamentoAutomaticoISSRetido, CodigoLancAutomaticoValorCSLL,
         CodigoLancamentoAutomaticoValorCOFINS, CodigoLancamentoAutomaticoValorPIS, CodigoLancamentoAutomaticoSubempreitada,
         UtilizarIntegracao, UrlAcessoWebservice, AplicacaoNome, AplicacaoIdentificador, AplicacaoUsuario, AplicacaoSenha,
         CadastrarBairro, CadastrarCidade, NotificacaoEmail, NotificacaoTentativasNumero, NotificacaoDias, UltimaNotificacao,
         IntegrarDadosIntervaloMinutos, PermitirIntegrarSemNotaFiscal, AtualizarContato, ConexaoTimeout,
         RotinaAutomaticaEmExecucaoSivWin, RotinaAutomaticaEmExecucaoSivpp, HabilitarLogConsulta, HabilitarLogCadastro,
         StatusNotaFiscalEletronica, TipoLogradouroIdentificador, NaturezaLancamentoIdentificadorSivWin,
         NaturezaLancamentoIdentificadorSivpp
    FROM SIVPP_Parametros_AlterData WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Parametros_AlterData_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_CodigoEmpresa VARCHAR(5), IN p_CodigoOperacao VARCHAR(3),
  IN p_CodigoLancamentoAutomaticoValorNota VARCHAR(5), IN p_CodigoLancamentoAutomaticoValorISS VARCHAR(5),
  IN p_CodigoLancamentoAutomaticoValorMaterial VARCHAR(5), IN p_CodigoLancamentoAutomaticoValorIRRF VARCHAR(5),
  IN p_CodigoLancamentoAutomaticoINSSRetido VARCHAR(5), IN p_CodigoLancamentoAutomaticoISSRetido VARCHAR(5),
  IN p_CodigoLancAutomaticoValorCSLL VARCHAR(5), IN p_CodigoLancamentoAutomaticoValorCOFINS VARCHAR(5),
  IN p_CodigoLancamentoAutomaticoValorPIS VARCHAR(5), IN p_CodigoLancamentoAutomaticoSubempreitada VARCHAR(5),
  IN p_UtilizarIntegracao BOOLEAN, IN p_UrlAcessoWebservice VARCHAR(255), IN p_AplicacaoNome VARCHAR(100),
  IN p_AplicacaoIdentificador VARCHAR(100), IN p_AplicacaoUsuario VARCHAR(100), IN p_AplicacaoSenha VARCHAR(100),
  IN p_CadastrarBairro BOOLEAN, IN p_CadastrarCidade BOOLEAN, IN p_NotificacaoEmail VARCHAR(255),
  IN p_NotificacaoTentativasNumero INT, IN p_NotificacaoDias VARCHAR(30), IN p_UltimaNotificacao DATETIME(3),
  IN p_IntegrarDadosIntervaloMinutos INT, IN p_PermitirIntegrarSemNotaFiscal BOOLEAN, IN p_AtualizarContato BOOLEAN,
  IN p_ConexaoTimeout INT, IN p_RotinaAutomaticaEmExecucaoSivWin BOOLEAN, IN p_RotinaAutomaticaEmExecucaoSivpp BOOLEAN,
  IN p_HabilitarLogConsulta BOOLEAN, IN p_HabilitarLogCadastro BOOLEAN, IN p_StatusNotaFiscalEletronica VARCHAR(10),
  IN p_TipoLogradouroIdentificador VARCHAR(20), IN p_NaturezaLancamentoIdentificadorSivWin VARCHAR(20),
  IN p_NaturezaLancamentoIdentificadorSivpp VARCHAR(20))
  INSERT INTO SIVPP_Parametros_AlterData (Id, Principal_EmpresasId, CodigoEmpresa, CodigoOperacao,
    CodigoLancamentoAutomaticoValorNota, CodigoLancamentoAutomaticoValorISS, CodigoLancamentoAutomaticoValorMaterial,
    CodigoLancamentoAutomaticoValorIRRF, CodigoLancamentoAutomaticoINSSRetido, CodigoLancamentoAutomaticoISSRetido,
    CodigoLancAutomaticoValorCSLL, CodigoLancamentoAutomaticoValorCOFINS, CodigoLancamentoAutomaticoValorPIS,
    CodigoLancamentoAutomaticoSubempreitada, UtilizarIntegracao, UrlAcessoWebservice, AplicacaoNome, AplicacaoIdentificador,
    AplicacaoUsuario, AplicacaoSenha, CadastrarBairro, CadastrarCidade, NotificacaoEmail, NotificacaoTentativasNumero,
    NotificacaoDias, UltimaNotificacao, IntegrarDadosIntervaloMinutos, PermitirIntegrarSemNotaFiscal, AtualizarContato,
    ConexaoTimeout, RotinaAutomaticaEmExecucaoSivWin, RotinaAutomaticaEmExecucaoSivpp, HabilitarLogConsulta, HabilitarLogCadastro,
    StatusNotaFiscalEletronica, TipoLogradouroIdentificador, NaturezaLancamentoIdentificadorSivWin,
    NaturezaLancamentoIdentificadorSivpp)
  VALUES (p_Id, p_Principal_EmpresasId, p_CodigoEmpresa, p_CodigoOperacao, p_CodigoLancamentoAutomaticoValorNota,
    p_CodigoLancamentoAutomaticoValorISS, p_CodigoLancamentoAutomaticoValorMaterial, p_CodigoLancamentoAutomaticoValorIRRF,
    p_CodigoLancamentoAutomaticoINSSRetido, p_CodigoLancamentoAutomaticoISSRetido, p_CodigoLancAutomaticoValorCSLL,
    p_CodigoLancamentoAutomaticoValorCOFINS, p_CodigoLancamentoAutomaticoValorPIS, p_CodigoLancamentoAutomaticoSubempreitada,
    p_UtilizarIntegracao, p_UrlAcessoWebservice, p_AplicacaoNome, p_AplicacaoIdentificador, p_AplicacaoUsuario, p_AplicacaoSenha,
    p_CadastrarBairro, p_CadastrarCidade, p_NotificacaoEmail, p_NotificacaoTentativasNumero, p_NotificacaoDias,
    p_UltimaNotificacao, p_IntegrarDadosIntervaloMinutos, p_PermitirIntegrarSemNotaFiscal, p_AtualizarContato, p_ConexaoTimeout,
    p_RotinaAutomaticaEmExecucaoSivWin, p_RotinaAutomaticaEmExecucaoSivpp, p_HabilitarLogConsulta, p_HabilitarLogCadastro,
    p_StatusNotaFiscalEletronica, p_TipoLogradouroIdentificador, p_NaturezaLancamentoIdentificadorSivWin,
    p_NaturezaLancamentoIdentificadorSivpp)//
CREATE OR REPLACE PROCEDURE SIVPP_Parametros_AlterData_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_CodigoEmpresa VARCHAR(5), IN p_CodigoOperacao VARCHAR(3),
  IN p_CodigoLancamentoAutomaticoValorNota VARCHAR(5), IN p_CodigoLancamentoAutomaticoValorISS VARCHAR(5),
  IN p_CodigoLancamentoAutomaticoValorMaterial VARCHAR(5), IN p_CodigoLancamentoAutomaticoValorIRRF VARCHAR(5),
  IN p_CodigoLancamentoAutomaticoINSSRetido VARCHAR(5), IN p_CodigoLancamentoAutomaticoISSRetido VARCHAR(5),
  IN p_CodigoLancAutomaticoValorCSLL VARCHAR(5), IN p_CodigoLancamentoAutomaticoValorCOFINS VARCHAR(5),
  IN p_CodigoLancamentoAutomaticoValorPIS VARCHAR(5), IN p_CodigoLancamentoAutomaticoSubempreitada VARCHAR(5),
  IN p_UtilizarIntegracao BOOLEAN, IN p_UrlAcessoWebservice VARCHAR(255), IN p_AplicacaoNome VARCHAR(100),
  IN p_AplicacaoIdentificador VARCHAR(100), IN p_AplicacaoUsuario VARCHAR(100), IN p_AplicacaoSenha VARCHAR(100),
  IN p_CadastrarBairro BOOLEAN, IN p_CadastrarCidade BOOLEAN, IN p_NotificacaoEmail VARCHAR(255),
  IN p_NotificacaoTentativasNumero INT, IN p_NotificacaoDias VARCHAR(30), IN p_UltimaNotificacao DATETIME(3),
  IN p_IntegrarDadosIntervaloMinutos INT, IN p_PermitirIntegrarSemNotaFiscal BOOLEAN, IN p_AtualizarContato BOOLEAN,
  IN p_ConexaoTimeout INT, IN p_RotinaAutomaticaEmExecucaoSivWin BOOLEAN, IN p_RotinaAutomaticaEmExecucaoSivpp BOOLEAN,
  IN p_HabilitarLogConsulta BOOLEAN, IN p_HabilitarLogCadastro BOOLEAN, IN p_StatusNotaFiscalEletronica VARCHAR(10),
  IN p_TipoLogradouroIdentificador VARCHAR(20), IN p_NaturezaLancamentoIdentificadorSivWin VARCHAR(20),
  IN p_NaturezaLancamentoIdentificadorSivpp VARCHAR(20))
  UPDATE SIVPP_Parametros_AlterData SET Principal_EmpresasId = p_Principal_EmpresasId, CodigoEmpresa = p_CodigoEmpresa,
    CodigoOperacao = p_CodigoOperacao, CodigoLancamentoAutomaticoValorNota = p_CodigoLancamentoAutomaticoValorNota,
    CodigoLancamentoAutomaticoValorISS = p_CodigoLancamentoAutomaticoValorISS,
    CodigoLancamentoAutomaticoValorMaterial = p_CodigoLancamentoAutomaticoValorMaterial,
    CodigoLancamentoAutomaticoValorIRRF = p_CodigoLancamentoAutomaticoValorIRRF,
    CodigoLancamentoAutomaticoINSSRetido = p_CodigoLancamentoAutomaticoINSSRetido,
    CodigoLancamentoAutomaticoISSRetido = p_CodigoLancamentoAutomaticoISSRetido,
    CodigoLancAutomaticoValorCSLL = p_CodigoLancAutomaticoValorCSLL,
    CodigoLancamentoAutomaticoValorCOFINS = p_CodigoLancamentoAutomaticoValorCOFINS,
    CodigoLancamentoAutomaticoValorPIS = p_CodigoLancamentoAutomaticoValorPIS,
    CodigoLancamentoAutomaticoSubempreitada = p_CodigoLancamentoAutomaticoSubempreitada, UtilizarIntegracao = p_UtilizarIntegracao,
    UrlAcessoWebservice = p_UrlAcessoWebservice, AplicacaoNome = p_AplicacaoNome, AplicacaoIdentificador = p_AplicacaoIdentificador,
    AplicacaoUsuario = p_AplicacaoUsuario, AplicacaoSenha = p_AplicacaoSenha, CadastrarBairro = p_CadastrarBairro,
    CadastrarCidade = p_CadastrarCidade, NotificacaoEmail = p_NotificacaoEmail,
    NotificacaoTentativasNumero = p_NotificacaoTentativasNumero, NotificacaoDias = p_NotificacaoDias,
    UltimaNotificacao = p_UltimaNotificacao, IntegrarDadosIntervaloMinutos = p_IntegrarDadosIntervaloMinutos,
    PermitirIntegrarSemNotaFiscal = p_PermitirIntegrarSemNotaFiscal, AtualizarContato = p_AtualizarContato,
    ConexaoTimeout = p_ConexaoTimeout, RotinaAutomaticaEmExecucaoSivWin = p_RotinaAutomaticaEmExecucaoSivWin,
    RotinaAutomaticaEmExecucaoSivpp = p_RotinaAutomaticaEmExecucaoSivpp, HabilitarLogConsulta = p_HabilitarLogConsulta,
    HabilitarLogCadastro = p_HabilitarLogCadastro, StatusNotaFiscalEletronica = p_StatusNotaFiscalEletronica,
    TipoLogradouroIdentificador = p_TipoLogradouroIdentificador,
    NaturezaLancamentoIdentificadorSivWin = p_NaturezaLancamentoIdentificadorSivWin,
    NaturezaLancamentoIdentificadorSivpp = p_NaturezaLancamentoIdentificadorSivpp
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Parametros_AlterData_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_Parametros_AlterData WHERE Id = p_Id//

-- SIVPP_Parametros_FatuMatic
CREATE OR REPLACE PROCEDURE SIVPP_Parametros_FatuMatic_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, CodigoEmpresa, IcmsSobreIPI, ExportaParaFinanceiro, FreteConta, TipoDesconto
    FROM SIVPP_Parametros_FatuMatic WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Parametros_FatuMatic_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_CodigoEmpresa VARCHAR(5), IN p_IcmsSobreIPI BOOLEAN,
  IN p_ExportaParaFinanceiro BOOLEAN, IN p_FreteConta VARCHAR(1), IN p_TipoDesconto VARCHAR(1))
  INSERT INTO SIVPP_Parametros_FatuMatic (Id, Principal_EmpresasId, CodigoEmpresa, IcmsSobreIPI, ExportaParaFinanceiro, FreteConta,
    TipoDesconto)
  VALUES (p_Id, p_Principal_EmpresasId, p_CodigoEmpresa, p_IcmsSobreIPI, p_ExportaParaFinanceiro, p_FreteConta, p_TipoDesconto)//
CREATE OR REPLACE PROCEDURE SIVPP_Parametros_FatuMatic_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_CodigoEmpresa VARCHAR(5), IN p_IcmsSobreIPI BOOLEAN,
  IN p_ExportaParaFinanceiro BOOLEAN, IN p_FreteConta VARCHAR(1), IN p_TipoDesconto VARCHAR(1))
  UPDATE SIVPP_Parametros_FatuMatic SET Principal_EmpresasId = p_Principal_EmpresasId, CodigoEmpresa = p_CodigoEmpresa,
    IcmsSobreIPI = p_IcmsSobreIPI, ExportaParaFinanceiro = p_ExportaParaFinanceiro, FreteConta = p_FreteConta,
    TipoDesconto = p_TipoDesconto
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Parametros_FatuMatic_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_Parametros_FatuMatic WHERE Id = p_Id//
DELIMITER ;
