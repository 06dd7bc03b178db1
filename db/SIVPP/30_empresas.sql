-- Companies and what hangs on them: access points, alerts, contacts (the table; Financeiro reaches
-- it as SIVPP.Principal_Contatos), contact prices, standard documents, company extra/accreditation
-- data and web-service login, referrers and their payments, SMTP settings, operating/access/photo
-- parameters, password recovery, vehicles; the procedures of Usuario over 10_login.sql's tables;
-- the seed company's parameter rows.
SET FOREIGN_KEY_CHECKS = 0;

DROP TABLE IF EXISTS SIVPP_Acessos;
CREATE TABLE SIVPP_Acessos (
  AcessoId CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Regiao VARCHAR(50) NOT NULL DEFAULT '', Nome VARCHAR(100) NOT NULL,
  Protocolo VARCHAR(10) NOT NULL DEFAULT 'http', Endereco VARCHAR(255) NOT NULL,
  Prioridade INT NOT NULL DEFAULT 0, Situacao BOOLEAN NOT NULL DEFAULT TRUE,
  WSStorage BOOLEAN NOT NULL DEFAULT FALSE, SIVPPWebService BOOLEAN NOT NULL DEFAULT FALSE,
  AcessoSIVPPNews BOOLEAN NOT NULL DEFAULT FALSE
);

DROP TABLE IF EXISTS SIVPP_Alertas;
CREATE TABLE SIVPP_Alertas (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  EmpresaId CHAR(36) CHARACTER SET ascii NOT NULL, Reconhecido BOOLEAN NOT NULL,
  Descricao VARCHAR(255) NOT NULL, CriadoNomeMaquina VARCHAR(50) NOT NULL, CriadoDataHora DATETIME(3),
  ReconhecidoDataHora DATETIME(3), ReconhecidoUsuarioNome VARCHAR(255), ValidadeDataHora DATETIME(3),
  Origem VARCHAR(2)
);

-- Contacts. CPF/CNPJ is unique in a management group (empty ones aside).
DROP TABLE IF EXISTS Principal_Contatos;
CREATE TABLE Principal_Contatos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_GrupoGerencialId CHAR(36) CHARACTER SET ascii NOT NULL,
  CPF_CNPJ VARCHAR(18) NOT NULL DEFAULT '', Nome_RazaoSocial VARCHAR(255), NomeFantasia VARCHAR(255),
  Situacao VARCHAR(20), ContatoTipo CHAR(36) CHARACTER SET ascii, DocumentoTipo VARCHAR(50),
  DocumentoNumero VARCHAR(50), InscricaoEstadual VARCHAR(50), InscricaoMunicipal VARCHAR(50),
  CEP VARCHAR(9), Logradouro VARCHAR(72), Numero VARCHAR(50), Complemento VARCHAR(72), Bairro VARCHAR(72),
  Municipio VARCHAR(72), UF VARCHAR(2), ContatoNome VARCHAR(72), CargoContato VARCHAR(50),
  Telefone1Tipo CHAR(36) CHARACTER SET ascii, Telefone1DDD VARCHAR(3), Telefone1 VARCHAR(20),
  Telefone2Tipo CHAR(36) CHARACTER SET ascii, Telefone2DDD VARCHAR(3), Telefone2 VARCHAR(20),
  Telefone3Tipo CHAR(36) CHARACTER SET ascii, Telefone3DDD VARCHAR(3), Telefone3 VARCHAR(20),
  Radio VARCHAR(50), Email VARCHAR(255), Site VARCHAR(255),
  CEPCobranca VARCHAR(9), LogradouroCobranca VARCHAR(72), NumeroCobranca VARCHAR(50),
  ComplementoCobranca VARCHAR(72), BairroCobranca VARCHAR(72), MunicipioCobranca VARCHAR(72),
  UFCobranca VARCHAR(2), ContatoCobranca VARCHAR(72), CargoContatoCobranca VARCHAR(50),
  Telefone1CobrancaTipo CHAR(36) CHARACTER SET ascii, Telefone1CobrancaDDD VARCHAR(3), Telefone1Cobranca VARCHAR(20),
  Telefone2CobrancaTipo CHAR(36) CHARACTER SET ascii, Telefone2CobrancaDDD VARCHAR(3), Telefone2Cobranca VARCHAR(20),
  Telefone3CobrancaTipo CHAR(36) CHARACTER SET ascii, Telefone3CobrancaDDD VARCHAR(3), Telefone3Cobranca VARCHAR(20),
  RadioCobranca VARCHAR(50), EmailCobranca VARCHAR(255),
  Ativo BOOLEAN NOT NULL DEFAULT TRUE, MatrizFilial BOOLEAN NOT NULL DEFAULT FALSE, Observacoes VARCHAR(4000),
  Leasing BOOLEAN NOT NULL DEFAULT FALSE, NomeReferencia VARCHAR(255), RegistroVersao BINARY(8),
  UltimaAlteracaoDataHora DATETIME(3), UltimaAlteracaoUsuario VARCHAR(50), EntradaDataHora DATETIME(3),
  EntradaUsuario VARCHAR(50), DataNascimento DATETIME(3),
  CpfCnpjPreenchido VARCHAR(18) AS (NULLIF(CPF_CNPJ, '')) PERSISTENT,
  UNIQUE KEY IX_Principal_Contatos_CPF_CNPJ (Principal_GrupoGerencialId, CpfCnpjPreenchido)
);

DROP TABLE IF EXISTS SIVPP_ContatosServicos;
CREATE TABLE SIVPP_ContatosServicos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_ContatosId CHAR(36) CHARACTER SET ascii NOT NULL, TipoServico VARCHAR(20) NOT NULL,
  SIVPP_ServicosId CHAR(36) CHARACTER SET ascii NOT NULL, Valor DECIMAL(18,2) NOT NULL DEFAULT 0,
  DescontoMaximo DECIMAL(18,2) NOT NULL DEFAULT 0, DescontoReais DECIMAL(18,2) NOT NULL DEFAULT 0,
  Situacao BOOLEAN NOT NULL DEFAULT TRUE,
  UNIQUE KEY IX_SIVPP_ContatosServicos (Principal_ContatosId, SIVPP_ServicosId, TipoServico),
  CONSTRAINT FK_SIVPP_ContatosServicos_Principal_Contatos FOREIGN KEY (Principal_ContatosId) REFERENCES Principal_Contatos (Id)
);

DROP TABLE IF EXISTS Principal_DocumentosPadroes;
CREATE TABLE Principal_DocumentosPadroes (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_GrupoGerencialId CHAR(36) CHARACTER SET ascii NOT NULL,
  Tipo VARCHAR(5) NOT NULL, Titulo VARCHAR(255) NOT NULL, PossuiVencimento BOOLEAN NOT NULL DEFAULT FALSE
);

DROP TABLE IF EXISTS SIVPP_UnidadesOrganizacionais_DadosAdicionais;
CREATE TABLE SIVPP_UnidadesOrganizacionais_DadosAdicionais (
  UnidadeOrganizacionalId CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Explosimetro VARCHAR(100), ExplosimetroUltimaCalibracao DATETIME(3), Oximetro VARCHAR(100),
  OximetroUltimaCalibracao DATETIME(3), DetectorGases VARCHAR(100), DetectorGasesUltimaCalibracao DATETIME(3),
  Caldeira VARCHAR(100), UltimaComunicacaoDataHora DATETIME(3), UltimaComunicacaoId CHAR(36) CHARACTER SET ascii
);

-- OIAPP/OIVA numbers are unique among the companies that have one.
DROP TABLE IF EXISTS SIVPP_EmpresasDadosGarraria;
CREATE TABLE SIVPP_EmpresasDadosGarraria (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  Oiapp BOOLEAN NOT NULL DEFAULT FALSE, Oiva BOOLEAN NOT NULL DEFAULT FALSE, Li BOOLEAN NOT NULL DEFAULT FALSE,
  NumeroOiapp VARCHAR(10) NOT NULL DEFAULT '', NumeroOiva VARCHAR(10) NOT NULL DEFAULT '', NumeroLi VARCHAR(10),
  CarimboCIV TEXT, CarimboCIPP TEXT, CarimboCIVCIPP TEXT, PrefixoOs VARCHAR(50), SufixoOs VARCHAR(50),
  NumeroDigitosOs INT NOT NULL DEFAULT 0,
  NumeroOiappPreenchido VARCHAR(10) AS (NULLIF(NumeroOiapp, '')) PERSISTENT,
  NumeroOivaPreenchido VARCHAR(10) AS (NULLIF(NumeroOiva, '')) PERSISTENT,
  UNIQUE KEY IX_SIVPP_EmpresasDadosGarraria_Oiapp (NumeroOiappPreenchido),
  UNIQUE KEY IX_SIVPP_EmpresasDadosGarraria_Oiva (NumeroOivaPreenchido),
  CONSTRAINT FK_SIVPP_EmpresasDadosGarraria_Principal_UnidadesOrganizacionais FOREIGN KEY (Principal_EmpresasId) REFERENCES Principal_Empresas (Id)
);

DROP TABLE IF EXISTS SIVPP_EmpresasWebServiceLogin;
CREATE TABLE SIVPP_EmpresasWebServiceLogin (
  Principal_EmpresaId CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Login VARCHAR(255) NOT NULL, Senha VARCHAR(255) NOT NULL,
  UNIQUE KEY IX_SIVPP_EmpresasWebService_Login (Login)
);

DROP TABLE IF EXISTS SIVPP_Indicacoes;
CREATE TABLE SIVPP_Indicacoes (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_TiposIndicacaoId CHAR(36) CHARACTER SET ascii NOT NULL,
  CPF_CNPJ VARCHAR(18) NOT NULL, Nome_RazaoSocial VARCHAR(72) NOT NULL, Cep VARCHAR(9), Logradouro VARCHAR(72),
  Numero VARCHAR(15), Complemento VARCHAR(40), Bairro VARCHAR(72), Municipio VARCHAR(72), UF VARCHAR(2),
  TelefoneTipo1 CHAR(36) CHARACTER SET ascii, Telefone1DDD VARCHAR(3), Telefone1 VARCHAR(20),
  TelefoneTipo2 CHAR(36) CHARACTER SET ascii, Telefone2DDD VARCHAR(3), Telefone2 VARCHAR(20),
  TelefoneTipo3 CHAR(36) CHARACTER SET ascii, Telefone3DDD VARCHAR(3), Telefone3 VARCHAR(20),
  Email VARCHAR(40), Observacao TEXT, ComissaoPorc DECIMAL(18,2) NOT NULL DEFAULT 0,
  ComissaoValor DECIMAL(18,2) NOT NULL DEFAULT 0, PagamentoFatura BOOLEAN NOT NULL DEFAULT FALSE,
  Situacao BOOLEAN NOT NULL DEFAULT TRUE,
  UNIQUE KEY IX_SIVPP_Indicacoes_CpfCnpj (Principal_EmpresasId, CPF_CNPJ),
  CONSTRAINT FK_SIVPP_Indicacoes_Principal_UnidadesOrganizacionais FOREIGN KEY (Principal_EmpresasId) REFERENCES Principal_Empresas (Id)
);

DROP TABLE IF EXISTS SIVPP_IndicacoesPagamentos;
CREATE TABLE SIVPP_IndicacoesPagamentos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIVPP_IndicacoesId CHAR(36) CHARACTER SET ascii NOT NULL, SIVPP_RecebimentosId CHAR(36) CHARACTER SET ascii,
  Valor DECIMAL(18,2) NOT NULL DEFAULT 0, DataPagamento DATETIME(3), Situacao VARCHAR(50),
  CONSTRAINT FK_SIVPP_IndicacoesPagamentos_SIVPP_Indicacoes FOREIGN KEY (SIVPP_IndicacoesId) REFERENCES SIVPP_Indicacoes (Id)
);

DROP TABLE IF EXISTS SIVPP_NotificacaoSmtp;
CREATE TABLE SIVPP_NotificacaoSmtp (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Remetente VARCHAR(255) NOT NULL, Email VARCHAR(255) NOT NULL, Login VARCHAR(255) NOT NULL,
  Senha VARCHAR(255) NOT NULL, ServidorSmtp VARCHAR(255) NOT NULL, PortaSmtp INT NOT NULL DEFAULT 0,
  RequerAutenticacao BOOLEAN NOT NULL DEFAULT FALSE, Mensagem TEXT NOT NULL, Assunto VARCHAR(50) NOT NULL
);

DROP TABLE IF EXISTS SIVPP_Parametros;
CREATE TABLE SIVPP_Parametros (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  ContratoOrdemServico TEXT, EmitirNotaFiscalLaudos BOOLEAN NOT NULL DEFAULT FALSE,
  EmitirDeclaracaoRecebimento BOOLEAN NOT NULL DEFAULT FALSE, ImprimirDuasViasRecibo BOOLEAN NOT NULL DEFAULT FALSE,
  Logomarca LONGBLOB, RevisaoDocumentoContrato VARCHAR(255), EditarOsConcluida BOOLEAN NOT NULL DEFAULT FALSE,
  ConcluirOsEmitirNF BOOLEAN NOT NULL DEFAULT FALSE, ExibirMensagemInformacao BOOLEAN NOT NULL DEFAULT FALSE,
  EmailContratanteObrigatorio BOOLEAN NOT NULL DEFAULT FALSE, EditarPrisma BOOLEAN NOT NULL DEFAULT FALSE,
  UsarNumeroOSInspecao BOOLEAN NOT NULL DEFAULT FALSE, PastaDocumentoAnexo VARCHAR(255),
  SIVPP_AcessoId CHAR(36) CHARACTER SET ascii, NumeroRNCTipo VARCHAR(50), FraseCippRetido VARCHAR(255),
  EmitirNfse BOOLEAN NOT NULL DEFAULT FALSE, ConsultarNfComum BOOLEAN NOT NULL DEFAULT FALSE,
  ContaRecebimentoPadrao CHAR(36) CHARACTER SET ascii, CentroCustoPadrao CHAR(36) CHARACTER SET ascii,
  PlanoContaPadrao CHAR(36) CHARACTER SET ascii, NotaFiscalTipoEmissao VARCHAR(2),
  UtilizaSistemaFinanceiro BOOLEAN NOT NULL DEFAULT FALSE, ChamadoEmail VARCHAR(255), ChamadoSenha VARCHAR(255),
  ChamadoUrl VARCHAR(255), ChamadoAtivo BOOLEAN NOT NULL DEFAULT FALSE,
  ExibirConfirmacaoAoSairSistema BOOLEAN NOT NULL DEFAULT FALSE, DescricaoPadraoNfse VARCHAR(2000),
  ExigirDisposicaoRnc BOOLEAN NOT NULL DEFAULT FALSE, NotificarOsAVencer BOOLEAN NOT NULL DEFAULT FALSE,
  CONSTRAINT FK_SIVPP_Parametros_Principal_Empresas FOREIGN KEY (Principal_EmpresasId) REFERENCES Principal_Empresas (Id)
);

DROP TABLE IF EXISTS SIVPP_ParametrosAcessos;
CREATE TABLE SIVPP_ParametrosAcessos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  ServicoWSStorage VARCHAR(255) NOT NULL, ServicoSIVPPWebService VARCHAR(255) NOT NULL,
  CaminhoRelativoSIVPPNews VARCHAR(255) NOT NULL
);

DROP TABLE IF EXISTS SIVPP_ParametrosFotos;
CREATE TABLE SIVPP_ParametrosFotos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresaId CHAR(36) CHARACTER SET ascii NOT NULL,
  FotoPadraoCIV VARCHAR(3) NOT NULL, ValidarVideos BOOLEAN NOT NULL DEFAULT TRUE,
  PastaCopiaVideos VARCHAR(255) NOT NULL, TamanhoMinimoVideo INT NOT NULL DEFAULT 0,
  PastaFotos VARCHAR(255) NOT NULL, ValidarFotos BOOLEAN NOT NULL DEFAULT TRUE,
  MinutosAntesAbertura INT NOT NULL DEFAULT 0, MinutosAposAbertura INT NOT NULL DEFAULT 0,
  CopiarApenasVideosVinculados BOOLEAN NOT NULL DEFAULT FALSE, DiasNotificacaoGravacao INT NOT NULL DEFAULT 0,
  TempoMaximoExecucao INT NOT NULL DEFAULT 0, ExcluirSomenteVideosCopiados BOOLEAN NOT NULL DEFAULT FALSE,
  MonitorarPastasGravacao BOOLEAN NOT NULL DEFAULT FALSE, EstimarDiasEspacoGravacao BOOLEAN NOT NULL DEFAULT FALSE,
  CopiarVideosAoValidar BOOLEAN NOT NULL DEFAULT FALSE
);

DROP TABLE IF EXISTS SIVPP_RecuperarSenhas;
CREATE TABLE SIVPP_RecuperarSenhas (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIVPP_UsuarioId CHAR(36) CHARACTER SET ascii, DataSolicitacao DATETIME(3), DataValidade DATETIME(3),
  Ativo BOOLEAN NOT NULL DEFAULT FALSE
);

-- One vehicle a service order (its key).
DROP TABLE IF EXISTS SIVPP_Veiculos;
CREATE TABLE SIVPP_Veiculos (
  SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  Principal_ContatosProprietarioId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_EspeciesTiposVeiculoId CHAR(36) CHARACTER SET ascii,
  CarrocariaDescricao VARCHAR(100), CorDescricao VARCHAR(100), CombustivelDescricao VARCHAR(100),
  Renavam VARCHAR(11), MarcaModeloVersao VARCHAR(50), Potencia VARCHAR(10), Cilindradas VARCHAR(10),
  Placa VARCHAR(8), NotaFiscalVeiculoNumero VARCHAR(50), Chassi VARCHAR(17) NOT NULL, Municipio VARCHAR(50),
  UF VARCHAR(2), AnoFabricacao INT NOT NULL DEFAULT 0, AnoModelo INT NOT NULL DEFAULT 0,
  CapacidadePassageiro DOUBLE NOT NULL DEFAULT 0, CapacidadeCarga DOUBLE NOT NULL DEFAULT 0,
  Tara DOUBLE NOT NULL DEFAULT 0, Pbt DOUBLE NOT NULL DEFAULT 0, Cmt DOUBLE NOT NULL DEFAULT 0,
  ChassiTipoRemarcacao INT NOT NULL DEFAULT 0, TipoMontagem VARCHAR(50), NumeroEixos INT NOT NULL DEFAULT 0,
  NumeroEixosAuxiliar VARCHAR(20), ChassiRemarcado BOOLEAN, VerificaCarro0 BOOLEAN, Cronotacografo VARCHAR(11),
  CONSTRAINT FK_SIVPP_Veiculos_Principal_Contatos FOREIGN KEY (Principal_ContatosProprietarioId) REFERENCES Principal_Contatos (Id),
  CONSTRAINT FK_SIVPP_Veiculos_Principal_UnidadesOrganizacionais FOREIGN KEY (Principal_EmpresasId) REFERENCES Principal_Empresas (Id)
);

SET FOREIGN_KEY_CHECKS = 1;

DELIMITER //
-- Acessos: rows are configured outside the library (no procedures).

-- Alertas
CREATE OR REPLACE PROCEDURE SIVPP_Alertas_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, EmpresaId, Reconhecido, Descricao, CriadoNomeMaquina, CriadoDataHora, ReconhecidoDataHora,
         ReconhecidoUsuarioNome, ValidadeDataHora, Origem
    FROM SIVPP_Alertas WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Alertas_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_EmpresaId CHAR(36) CHARACTER SET ascii,
  IN p_Reconhecido BOOLEAN, IN p_Descricao VARCHAR(255), IN p_CriadoNomeMaquina VARCHAR(50), IN p_CriadoDataHora DATETIME(3),
  IN p_ReconhecidoDataHora DATETIME(3), IN p_ReconhecidoUsuarioNome VARCHAR(255), IN p_ValidadeDataHora DATETIME(3), IN p_Origem VARCHAR(2))
  INSERT INTO SIVPP_Alertas (Id, EmpresaId, Reconhecido, Descricao, CriadoNomeMaquina, CriadoDataHora, ReconhecidoDataHora,
    ReconhecidoUsuarioNome, ValidadeDataHora, Origem)
  VALUES (p_Id, p_EmpresaId, p_Reconhecido, p_Descricao, p_CriadoNomeMaquina, p_CriadoDataHora, p_ReconhecidoDataHora,
    p_ReconhecidoUsuarioNome, p_ValidadeDataHora, p_Origem)//
CREATE OR REPLACE PROCEDURE SIVPP_Alertas_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_EmpresaId CHAR(36) CHARACTER SET ascii,
  IN p_Reconhecido BOOLEAN, IN p_Descricao VARCHAR(255), IN p_CriadoNomeMaquina VARCHAR(50), IN p_CriadoDataHora DATETIME(3),
  IN p_ReconhecidoDataHora DATETIME(3), IN p_ReconhecidoUsuarioNome VARCHAR(255), IN p_ValidadeDataHora DATETIME(3), IN p_Origem VARCHAR(2))
  UPDATE SIVPP_Alertas SET EmpresaId = p_EmpresaId, Reconhecido = p_Reconhecido, Descricao = p_Descricao,
    CriadoNomeMaquina = p_CriadoNomeMaquina, CriadoDataHora = p_CriadoDataHora, ReconhecidoDataHora = p_ReconhecidoDataHora,
    ReconhecidoUsuarioNome = p_ReconhecidoUsuarioNome, ValidadeDataHora = p_ValidadeDataHora, Origem = p_Origem
  WHERE Id = p_Id//
-- Removes the alert of the given Id, or the alerts whose validity ended before the reference date.
CREATE OR REPLACE PROCEDURE SIVPP_Alertas_Delete(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_DataReferencia DATETIME(3))
  DELETE FROM SIVPP_Alertas WHERE Id = p_Id OR ValidadeDataHora < p_DataReferencia//

-- ContatosServicos
CREATE OR REPLACE PROCEDURE SIVPP_ContatosServicos_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_ContatosId, TipoServico, SIVPP_ServicosId, Valor, DescontoMaximo, DescontoReais, Situacao
    FROM SIVPP_ContatosServicos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ContatosServicos_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_ContatosId CHAR(36) CHARACTER SET ascii, IN p_TipoServico VARCHAR(20), IN p_SIVPP_ServicosId CHAR(36) CHARACTER SET ascii,
  IN p_Valor DECIMAL(18,2), IN p_DescontoMaximo DECIMAL(18,2), IN p_DescontoReais DECIMAL(18,2), IN p_Situacao BOOLEAN)
  INSERT INTO SIVPP_ContatosServicos (Id, Principal_ContatosId, TipoServico, SIVPP_ServicosId, Valor, DescontoMaximo, DescontoReais, Situacao)
  VALUES (p_Id, p_Principal_ContatosId, p_TipoServico, p_SIVPP_ServicosId, p_Valor, p_DescontoMaximo, p_DescontoReais, p_Situacao)//
CREATE OR REPLACE PROCEDURE SIVPP_ContatosServicos_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_ContatosId CHAR(36) CHARACTER SET ascii, IN p_TipoServico VARCHAR(20), IN p_SIVPP_ServicosId CHAR(36) CHARACTER SET ascii,
  IN p_Valor DECIMAL(18,2), IN p_DescontoMaximo DECIMAL(18,2), IN p_DescontoReais DECIMAL(18,2), IN p_Situacao BOOLEAN)
  UPDATE SIVPP_ContatosServicos SET Principal_ContatosId = p_Principal_ContatosId, TipoServico = p_TipoServico,
    SIVPP_ServicosId = p_SIVPP_ServicosId, Valor = p_Valor, DescontoMaximo = p_DescontoMaximo, DescontoReais = p_DescontoReais,
    Situacao = p_Situacao
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ContatosServicos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_ContatosServicos WHERE Id = p_Id//
-- The services of the company a contact has an active price for, of one service type.
CREATE OR REPLACE PROCEDURE SIVPP_ContatosServicos_GetList_Value2(IN p_Principal_ContatosId CHAR(36) CHARACTER SET ascii,
  IN p_TipoServico VARCHAR(20), IN p_Principal_EmpresaId CHAR(36) CHARACTER SET ascii)
  SELECT cs.SIVPP_ServicosId, s.Descricao
    FROM SIVPP_ContatosServicos cs JOIN SIVPP_Servicos s ON s.Id = cs.SIVPP_ServicosId
   WHERE cs.Principal_ContatosId = p_Principal_ContatosId AND cs.TipoServico = p_TipoServico AND cs.Situacao
     AND s.Principal_EmpresasId = p_Principal_EmpresaId
   ORDER BY s.Descricao//

-- DocumentosPadroes
CREATE OR REPLACE PROCEDURE Principal_DocumentosPadroes_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_GrupoGerencialId, Tipo, Titulo, PossuiVencimento FROM Principal_DocumentosPadroes WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE Principal_DocumentosPadroes_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_GrupoGerencialId CHAR(36) CHARACTER SET ascii, IN p_Tipo VARCHAR(5), IN p_Titulo VARCHAR(255), IN p_PossuiVencimento BOOLEAN)
  INSERT INTO Principal_DocumentosPadroes (Id, Principal_GrupoGerencialId, Tipo, Titulo, PossuiVencimento)
  VALUES (p_Id, p_Principal_GrupoGerencialId, p_Tipo, p_Titulo, p_PossuiVencimento)//
CREATE OR REPLACE PROCEDURE Principal_DocumentosPadroes_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_GrupoGerencialId CHAR(36) CHARACTER SET ascii, IN p_Tipo VARCHAR(5), IN p_Titulo VARCHAR(255), IN p_PossuiVencimento BOOLEAN)
  UPDATE Principal_DocumentosPadroes SET Principal_GrupoGerencialId = p_Principal_GrupoGerencialId, Tipo = p_Tipo,
    Titulo = p_Titulo, PossuiVencimento = p_PossuiVencimento
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE Principal_DocumentosPadroes_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM Principal_DocumentosPadroes WHERE Id = p_Id//

-- Empresas: additional data (key: the company)
CREATE OR REPLACE PROCEDURE SIVPP_UnidadesOrganizacionais_DadosAdicionais_Get(IN p_UnidadeOrganizacionalId CHAR(36) CHARACTER SET ascii)
  SELECT UnidadeOrganizacionalId, Explosimetro, ExplosimetroUltimaCalibracao, Oximetro, OximetroUltimaCalibracao, DetectorGases,
         DetectorGasesUltimaCalibracao, Caldeira, UltimaComunicacaoDataHora, UltimaComunicacaoId
    FROM SIVPP_UnidadesOrganizacionais_DadosAdicionais WHERE UnidadeOrganizacionalId = p_UnidadeOrganizacionalId//
CREATE OR REPLACE PROCEDURE SIVPP_UnidadesOrganizacionais_DadosAdicionais_Add(IN p_UnidadeOrganizacionalId CHAR(36) CHARACTER SET ascii,
  IN p_Explosimetro VARCHAR(100), IN p_ExplosimetroUltimaCalibracao DATETIME(3), IN p_Oximetro VARCHAR(100),
  IN p_OximetroUltimaCalibracao DATETIME(3), IN p_DetectorGases VARCHAR(100), IN p_DetectorGasesUltimaCalibracao DATETIME(3),
  IN p_Caldeira VARCHAR(100), IN p_UltimaComunicacaoDataHora DATETIME(3), IN p_UltimaComunicacaoId CHAR(36) CHARACTER SET ascii)
  INSERT INTO SIVPP_UnidadesOrganizacionais_DadosAdicionais (UnidadeOrganizacionalId, Explosimetro, ExplosimetroUltimaCalibracao,
    Oximetro, OximetroUltimaCalibracao, DetectorGases, DetectorGasesUltimaCalibracao, Caldeira, UltimaComunicacaoDataHora, UltimaComunicacaoId)
  VALUES (p_UnidadeOrganizacionalId, p_Explosimetro, p_ExplosimetroUltimaCalibracao, p_Oximetro, p_OximetroUltimaCalibracao,
    p_DetectorGases, p_DetectorGasesUltimaCalibracao, p_Caldeira, p_UltimaComunicacaoDataHora, p_UltimaComunicacaoId)//
CREATE OR REPLACE PROCEDURE SIVPP_UnidadesOrganizacionais_DadosAdicionais_Update(IN p_UnidadeOrganizacionalId CHAR(36) CHARACTER SET ascii,
  IN p_Explosimetro VARCHAR(100), IN p_ExplosimetroUltimaCalibracao DATETIME(3), IN p_Oximetro VARCHAR(100),
  IN p_OximetroUltimaCalibracao DATETIME(3), IN p_DetectorGases VARCHAR(100), IN p_DetectorGasesUltimaCalibracao DATETIME(3),
  IN p_Caldeira VARCHAR(100), IN p_UltimaComunicacaoDataHora DATETIME(3), IN p_UltimaComunicacaoId CHAR(36) CHARACTER SET ascii)
  UPDATE SIVPP_UnidadesOrganizacionais_DadosAdicionais SET Explosimetro = p_Explosimetro,
    ExplosimetroUltimaCalibracao = p_ExplosimetroUltimaCalibracao, Oximetro = p_Oximetro, OximetroUltimaCalibracao = p_OximetroUltimaCalibracao,
    DetectorGases = p_DetectorGases, DetectorGasesUltimaCalibracao = p_DetectorGasesUltimaCalibracao, Caldeira = p_Caldeira,
    UltimaComunicacaoDataHora = p_UltimaComunicacaoDataHora, UltimaComunicacaoId = p_UltimaComunicacaoId
  WHERE UnidadeOrganizacionalId = p_UnidadeOrganizacionalId//
CREATE OR REPLACE PROCEDURE SIVPP_UnidadesOrganizacionais_DadosAdicionais_Delete(IN p_UnidadeOrganizacionalId CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_UnidadesOrganizacionais_DadosAdicionais WHERE UnidadeOrganizacionalId = p_UnidadeOrganizacionalId//

-- Empresas: accreditation data
CREATE OR REPLACE PROCEDURE SIVPP_EmpresasDadosGarraria_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, Oiapp, Oiva, Li, NumeroOiapp, NumeroOiva, NumeroLi, CarimboCIV, CarimboCIPP, CarimboCIVCIPP,
         PrefixoOs, SufixoOs, NumeroDigitosOs
    FROM SIVPP_EmpresasDadosGarraria WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_EmpresasDadosGarraria_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_Oiapp BOOLEAN, IN p_Oiva BOOLEAN, IN p_Li BOOLEAN,
  IN p_NumeroOiapp VARCHAR(10), IN p_NumeroOiva VARCHAR(10), IN p_NumeroLi VARCHAR(10), IN p_CarimboCIV TEXT, IN p_CarimboCIPP TEXT,
  IN p_CarimboCIVCIPP TEXT, IN p_PrefixoOs VARCHAR(50), IN p_SufixoOs VARCHAR(50), IN p_NumeroDigitosOs INT)
  INSERT INTO SIVPP_EmpresasDadosGarraria (Id, Principal_EmpresasId, Oiapp, Oiva, Li, NumeroOiapp, NumeroOiva, NumeroLi,
    CarimboCIV, CarimboCIPP, CarimboCIVCIPP, PrefixoOs, SufixoOs, NumeroDigitosOs)
  VALUES (p_Id, p_Principal_EmpresasId, p_Oiapp, p_Oiva, p_Li, p_NumeroOiapp, p_NumeroOiva, p_NumeroLi, p_CarimboCIV,
    p_CarimboCIPP, p_CarimboCIVCIPP, p_PrefixoOs, p_SufixoOs, p_NumeroDigitosOs)//
CREATE OR REPLACE PROCEDURE SIVPP_EmpresasDadosGarraria_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_Oiapp BOOLEAN, IN p_Oiva BOOLEAN, IN p_Li BOOLEAN,
  IN p_NumeroOiapp VARCHAR(10), IN p_NumeroOiva VARCHAR(10), IN p_NumeroLi VARCHAR(10), IN p_CarimboCIPP TEXT, IN p_CarimboCIV TEXT,
  IN p_CarimboCIVCIPP TEXT, IN p_PrefixoOs VARCHAR(50), IN p_SufixoOs VARCHAR(50), IN p_NumeroDigitosOs INT)
  UPDATE SIVPP_EmpresasDadosGarraria SET Principal_EmpresasId = p_Principal_EmpresasId, Oiapp = p_Oiapp, Oiva = p_Oiva, Li = p_Li,
    NumeroOiapp = p_NumeroOiapp, NumeroOiva = p_NumeroOiva, NumeroLi = p_NumeroLi, CarimboCIV = p_CarimboCIV,
    CarimboCIPP = p_CarimboCIPP, CarimboCIVCIPP = p_CarimboCIVCIPP, PrefixoOs = p_PrefixoOs, SufixoOs = p_SufixoOs,
    NumeroDigitosOs = p_NumeroDigitosOs
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_EmpresasDadosGarraria_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_EmpresasDadosGarraria WHERE Id = p_Id//

-- Empresas: web-service login
CREATE OR REPLACE PROCEDURE SIVPP_EmpresasWebServiceLogin_Get(IN p_Principal_EmpresaId CHAR(36) CHARACTER SET ascii)
  SELECT Principal_EmpresaId, Login, Senha FROM SIVPP_EmpresasWebServiceLogin WHERE Principal_EmpresaId = p_Principal_EmpresaId//
CREATE OR REPLACE PROCEDURE SIVPP_EmpresasWebServiceLogin_Add(IN p_Principal_EmpresaId CHAR(36) CHARACTER SET ascii,
  IN p_Login VARCHAR(255), IN p_Senha VARCHAR(255))
  INSERT INTO SIVPP_EmpresasWebServiceLogin (Principal_EmpresaId, Login, Senha) VALUES (p_Principal_EmpresaId, p_Login, p_Senha)//
CREATE OR REPLACE PROCEDURE SIVPP_EmpresasWebServiceLogin_Update(IN p_Principal_EmpresaId CHAR(36) CHARACTER SET ascii,
  IN p_Login VARCHAR(255), IN p_Senha VARCHAR(255))
  UPDATE SIVPP_EmpresasWebServiceLogin SET Login = p_Login, Senha = p_Senha WHERE Principal_EmpresaId = p_Principal_EmpresaId//
CREATE OR REPLACE PROCEDURE SIVPP_EmpresasWebServiceLogin_Delete(IN p_Principal_EmpresaId CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_EmpresasWebServiceLogin WHERE Principal_EmpresaId = p_Principal_EmpresaId//

-- Indicacoes
CREATE OR REPLACE PROCEDURE SIVPP_Indicacoes_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, SIVPP_TiposIndicacaoId, CPF_CNPJ, Nome_RazaoSocial, Cep, Logradouro, Numero, Complemento, Bairro,
         Municipio, UF, TelefoneTipo1, Telefone1DDD, Telefone1, TelefoneTipo2, Telefone2DDD, Telefone2, TelefoneTipo3, Telefone3DDD,
         Telefone3, Email, Observacao, ComissaoPorc, ComissaoValor, PagamentoFatura, Situacao
    FROM SIVPP_Indicacoes WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Indicacoes_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_TiposIndicacaoId CHAR(36) CHARACTER SET ascii, IN p_CPF_CNPJ VARCHAR(18), IN p_Nome_RazaoSocial VARCHAR(72), IN p_Cep VARCHAR(9),
  IN p_Logradouro VARCHAR(72), IN p_Numero VARCHAR(15), IN p_Complemento VARCHAR(40), IN p_Bairro VARCHAR(72), IN p_Municipio VARCHAR(72),
  IN p_UF VARCHAR(2), IN p_TelefoneTipo1 CHAR(36) CHARACTER SET ascii, IN p_Telefone1DDD VARCHAR(3), IN p_Telefone1 VARCHAR(20),
  IN p_TelefoneTipo2 CHAR(36) CHARACTER SET ascii, IN p_Telefone2DDD VARCHAR(3), IN p_Telefone2 VARCHAR(20),
  IN p_TelefoneTipo3 CHAR(36) CHARACTER SET ascii, IN p_Telefone3DDD VARCHAR(3), IN p_Telefone3 VARCHAR(20), IN p_Email VARCHAR(40),
  IN p_Observacao TEXT, IN p_ComissaoPorc DECIMAL(18,2), IN p_ComissaoValor DECIMAL(18,2), IN p_PagamentoFatura BOOLEAN, IN p_Situacao BOOLEAN)
  INSERT INTO SIVPP_Indicacoes (Id, Principal_EmpresasId, SIVPP_TiposIndicacaoId, CPF_CNPJ, Nome_RazaoSocial, Cep, Logradouro, Numero,
    Complemento, Bairro, Municipio, UF, TelefoneTipo1, Telefone1DDD, Telefone1, TelefoneTipo2, Telefone2DDD, Telefone2, TelefoneTipo3,
    Telefone3DDD, Telefone3, Email, Observacao, ComissaoPorc, ComissaoValor, PagamentoFatura, Situacao)
  VALUES (p_Id, p_Principal_EmpresasId, p_SIVPP_TiposIndicacaoId, p_CPF_CNPJ, p_Nome_RazaoSocial, p_Cep, p_Logradouro, p_Numero,
    p_Complemento, p_Bairro, p_Municipio, p_UF, p_TelefoneTipo1, p_Telefone1DDD, p_Telefone1, p_TelefoneTipo2, p_Telefone2DDD, p_Telefone2,
    p_TelefoneTipo3, p_Telefone3DDD, p_Telefone3, p_Email, p_Observacao, p_ComissaoPorc, p_ComissaoValor, p_PagamentoFatura, p_Situacao)//
CREATE OR REPLACE PROCEDURE SIVPP_Indicacoes_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_TiposIndicacaoId CHAR(36) CHARACTER SET ascii, IN p_CPF_CNPJ VARCHAR(18), IN p_Nome_RazaoSocial VARCHAR(72), IN p_Cep VARCHAR(9),
  IN p_Logradouro VARCHAR(72), IN p_Numero VARCHAR(15), IN p_Complemento VARCHAR(40), IN p_Bairro VARCHAR(72), IN p_Municipio VARCHAR(72),
  IN p_UF VARCHAR(2), IN p_TelefoneTipo1 CHAR(36) CHARACTER SET ascii, IN p_Telefone1DDD VARCHAR(3), IN p_Telefone1 VARCHAR(20),
  IN p_TelefoneTipo2 CHAR(36) CHARACTER SET ascii, IN p_Telefone2DDD VARCHAR(3), IN p_Telefone2 VARCHAR(20),
  IN p_TelefoneTipo3 CHAR(36) CHARACTER SET ascii, IN p_Telefone3DDD VARCHAR(3), IN p_Telefone3 VARCHAR(20), IN p_Email VARCHAR(40),
  IN p_Observacao TEXT, IN p_ComissaoPorc DECIMAL(18,2), IN p_ComissaoValor DECIMAL(18,2), IN p_PagamentoFatura BOOLEAN, IN p_Situacao BOOLEAN)
  UPDATE SIVPP_Indicacoes SET Principal_EmpresasId = p_Principal_EmpresasId, SIVPP_TiposIndicacaoId = p_SIVPP_TiposIndicacaoId,
    CPF_CNPJ = p_CPF_CNPJ, Nome_RazaoSocial = p_Nome_RazaoSocial, Cep = p_Cep, Logradouro = p_Logradouro, Numero = p_Numero,
    Complemento = p_Complemento, Bairro = p_Bairro, Municipio = p_Municipio, UF = p_UF, TelefoneTipo1 = p_TelefoneTipo1,
    Telefone1DDD = p_Telefone1DDD, Telefone1 = p_Telefone1, TelefoneTipo2 = p_TelefoneTipo2, Telefone2DDD = p_Telefone2DDD,
    Telefone2 = p_Telefone2, TelefoneTipo3 = p_TelefoneTipo3, Telefone3DDD = p_Telefone3DDD, Telefone3 = p_Telefone3, Email = p_Email,
    Observacao = p_Observacao, ComissaoPorc = p_ComissaoPorc, ComissaoValor = p_ComissaoValor, PagamentoFatura = p_PagamentoFatura,
    Situacao = p_Situacao
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Indicacoes_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_Indicacoes WHERE Id = p_Id//

CREATE OR REPLACE PROCEDURE SIVPP_IndicacoesPagamentos_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, SIVPP_IndicacoesId, SIVPP_RecebimentosId, Valor, DataPagamento, Situacao FROM SIVPP_IndicacoesPagamentos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_IndicacoesPagamentos_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_IndicacoesId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_RecebimentosId CHAR(36) CHARACTER SET ascii, IN p_Valor DECIMAL(18,2),
  IN p_DataPagamento DATETIME(3), IN p_Situacao VARCHAR(50))
  INSERT INTO SIVPP_IndicacoesPagamentos (Id, SIVPP_IndicacoesId, SIVPP_RecebimentosId, Valor, DataPagamento, Situacao)
  VALUES (p_Id, p_SIVPP_IndicacoesId, p_SIVPP_RecebimentosId, p_Valor, p_DataPagamento, p_Situacao)//
CREATE OR REPLACE PROCEDURE SIVPP_IndicacoesPagamentos_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_IndicacoesId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_RecebimentosId CHAR(36) CHARACTER SET ascii, IN p_Valor DECIMAL(18,2),
  IN p_DataPagamento DATETIME(3), IN p_Situacao VARCHAR(50))
  UPDATE SIVPP_IndicacoesPagamentos SET SIVPP_IndicacoesId = p_SIVPP_IndicacoesId, SIVPP_RecebimentosId = p_SIVPP_RecebimentosId,
    Valor = p_Valor, DataPagamento = p_DataPagamento, Situacao = p_Situacao
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_IndicacoesPagamentos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_IndicacoesPagamentos WHERE Id = p_Id//

-- NotificacaoSmtp
CREATE OR REPLACE PROCEDURE NotificacaoSmtp_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Remetente, Email, Login, Senha, ServidorSmtp, PortaSmtp, RequerAutenticacao, Mensagem, Assunto
    FROM SIVPP_NotificacaoSmtp WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE NotificacaoSmtp_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Remetente VARCHAR(255),
  IN p_Email VARCHAR(255), IN p_Login VARCHAR(255), IN p_Senha VARCHAR(255), IN p_ServidorSmtp VARCHAR(255), IN p_PortaSmtp INT,
  IN p_RequerAutenticacao BOOLEAN, IN p_Mensagem TEXT, IN p_Assunto VARCHAR(50))
  INSERT INTO SIVPP_NotificacaoSmtp (Id, Remetente, Email, Login, Senha, ServidorSmtp, PortaSmtp, RequerAutenticacao, Mensagem, Assunto)
  VALUES (p_Id, p_Remetente, p_Email, p_Login, p_Senha, p_ServidorSmtp, p_PortaSmtp, p_RequerAutenticacao, p_Mensagem, p_Assunto)//
CREATE OR REPLACE PROCEDURE NotificacaoSmtp_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Remetente VARCHAR(255),
  IN p_Email VARCHAR(255), IN p_Login VARCHAR(255), IN p_Senha VARCHAR(255), IN p_ServidorSmtp VARCHAR(255), IN p_PortaSmtp INT,
  IN p_RequerAutenticacao BOOLEAN, IN p_Mensagem TEXT, IN p_Assunto VARCHAR(50))
  UPDATE SIVPP_NotificacaoSmtp SET Remetente = p_Remetente, Email = p_Email, Login = p_Login, Senha = p_Senha,
    ServidorSmtp = p_ServidorSmtp, PortaSmtp = p_PortaSmtp, RequerAutenticacao = p_RequerAutenticacao, Mensagem = p_Mensagem,
    Assunto = p_Assunto
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE NotificacaoSmtp_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_NotificacaoSmtp WHERE Id = p_Id//

-- Parametros
CREATE OR REPLACE PROCEDURE SIVPP_Parametros_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, ContratoOrdemServico, EmitirNotaFiscalLaudos, EmitirDeclaracaoRecebimento, ImprimirDuasViasRecibo,
         Logomarca, RevisaoDocumentoContrato, EditarOsConcluida, ConcluirOsEmitirNF, ExibirMensagemInformacao,
         EmailContratanteObrigatorio, EditarPrisma, UsarNumeroOSInspecao, PastaDocumentoAnexo, SIVPP_AcessoId, NumeroRNCTipo,
         FraseCippRetido, EmitirNfse, ConsultarNfComum, ContaRecebimentoPadrao, CentroCustoPadrao, PlanoContaPadrao,
         NotaFiscalTipoEmissao, UtilizaSistemaFinanceiro, ChamadoEmail, ChamadoSenha, ChamadoUrl, ChamadoAtivo,
         ExibirConfirmacaoAoSairSistema, DescricaoPadraoNfse, ExigirDisposicaoRnc
    FROM SIVPP_Parametros WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Parametros_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii,
  IN p_ContratoOrdemServico TEXT, IN p_EmitirNotaFiscalLaudos BOOLEAN, IN p_EmitirDeclaracaoRecebimento BOOLEAN,
  IN p_ImprimirDuasViasRecibo BOOLEAN, IN p_Logomarca LONGBLOB, IN p_RevisaoDocumentoContrato VARCHAR(255), IN p_EditarOsConcluida BOOLEAN,
  IN p_ConcluirOsEmitirNF BOOLEAN, IN p_ExibirMensagemInformacao BOOLEAN, IN p_EmailContratanteObrigatorio BOOLEAN,
  IN p_EditarPrisma BOOLEAN, IN p_UsarNumeroOSInspecao BOOLEAN, IN p_PastaDocumentoAnexo VARCHAR(255),
  IN p_SIVPP_AcessoId CHAR(36) CHARACTER SET ascii, IN p_NumeroRNCTipo VARCHAR(50), IN p_FraseCippRetido VARCHAR(255),
  IN p_EmitirNfse BOOLEAN, IN p_ConsultarNfComum BOOLEAN, IN p_ChamadoEmail VARCHAR(255), IN p_ChamadoSenha VARCHAR(255),
  IN p_ChamadoUrl VARCHAR(255), IN p_ChamadoAtivo BOOLEAN, IN p_ExibirConfirmacaoAoSairSistema BOOLEAN, IN p_ExigirDisposicaoRnc BOOLEAN,
  IN p_ContaRecebimentoPadrao CHAR(36) CHARACTER SET ascii, IN p_CentroCustoPadrao CHAR(36) CHARACTER SET ascii,
  IN p_PlanoContaPadrao CHAR(36) CHARACTER SET ascii, IN p_NotaFiscalTipoEmissao VARCHAR(2), IN p_UtilizaSistemaFinanceiro BOOLEAN,
  IN p_DescricaoPadraoNfse VARCHAR(2000))
  INSERT INTO SIVPP_Parametros (Id, Principal_EmpresasId, ContratoOrdemServico, EmitirNotaFiscalLaudos, EmitirDeclaracaoRecebimento,
    ImprimirDuasViasRecibo, Logomarca, RevisaoDocumentoContrato, EditarOsConcluida, ConcluirOsEmitirNF, ExibirMensagemInformacao,
    EmailContratanteObrigatorio, EditarPrisma, UsarNumeroOSInspecao, PastaDocumentoAnexo, SIVPP_AcessoId, NumeroRNCTipo, FraseCippRetido,
    EmitirNfse, ConsultarNfComum, ChamadoEmail, ChamadoSenha, ChamadoUrl, ChamadoAtivo, ExibirConfirmacaoAoSairSistema,
    ExigirDisposicaoRnc, ContaRecebimentoPadrao, CentroCustoPadrao, PlanoContaPadrao, NotaFiscalTipoEmissao, UtilizaSistemaFinanceiro,
    DescricaoPadraoNfse)
  VALUES (p_Id, p_Principal_EmpresasId, p_ContratoOrdemServico, p_EmitirNotaFiscalLaudos, p_EmitirDeclaracaoRecebimento,
    p_ImprimirDuasViasRecibo, p_Logomarca, p_RevisaoDocumentoContrato, p_EditarOsConcluida, p_ConcluirOsEmitirNF,
    p_ExibirMensagemInformacao, p_EmailContratanteObrigatorio, p_EditarPrisma, p_UsarNumeroOSInspecao, p_PastaDocumentoAnexo,
    p_SIVPP_AcessoId, p_NumeroRNCTipo, p_FraseCippRetido, p_EmitirNfse, p_ConsultarNfComum, p_ChamadoEmail, p_ChamadoSenha,
    p_ChamadoUrl, p_ChamadoAtivo, p_ExibirConfirmacaoAoSairSistema, p_ExigirDisposicaoRnc, p_ContaRecebimentoPadrao,
    p_CentroCustoPadrao, p_PlanoContaPadrao, p_NotaFiscalTipoEmissao, p_UtilizaSistemaFinanceiro, p_DescricaoPadraoNfse)//
CREATE OR REPLACE PROCEDURE SIVPP_Parametros_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii,
  IN p_ContratoOrdemServico TEXT, IN p_EmitirNotaFiscalLaudos BOOLEAN, IN p_EmitirDeclaracaoRecebimento BOOLEAN,
  IN p_ImprimirDuasViasRecibo BOOLEAN, IN p_Logomarca LONGBLOB, IN p_RevisaoDocumentoContrato VARCHAR(255), IN p_EditarOsConcluida BOOLEAN,
  IN p_ConcluirOsEmitirNF BOOLEAN, IN p_ExibirMensagemInformacao BOOLEAN, IN p_EmailContratanteObrigatorio BOOLEAN,
  IN p_EditarPrisma BOOLEAN, IN p_UsarNumeroOSInspecao BOOLEAN, IN p_PastaDocumentoAnexo VARCHAR(255),
  IN p_SIVPP_AcessoId CHAR(36) CHARACTER SET ascii, IN p_NumeroRNCTipo VARCHAR(50), IN p_FraseCippRetido VARCHAR(255),
  IN p_ContaRecebimentoPadrao CHAR(36) CHARACTER SET ascii, IN p_CentroCustoPadrao CHAR(36) CHARACTER SET ascii,
  IN p_PlanoContaPadrao CHAR(36) CHARACTER SET ascii, IN p_NotaFiscalTipoEmissao VARCHAR(2), IN p_UtilizaSistemaFinanceiro BOOLEAN,
  IN p_EmitirNfse BOOLEAN, IN p_ConsultarNfComum BOOLEAN, IN p_ChamadoEmail VARCHAR(255), IN p_ChamadoSenha VARCHAR(255),
  IN p_ChamadoUrl VARCHAR(255), IN p_ChamadoAtivo BOOLEAN, IN p_ExibirConfirmacaoAoSairSistema BOOLEAN,
  IN p_DescricaoPadraoNfse VARCHAR(2000), IN p_ExigirDisposicaoRnc BOOLEAN)
  UPDATE SIVPP_Parametros SET Principal_EmpresasId = p_Principal_EmpresasId, ContratoOrdemServico = p_ContratoOrdemServico,
    EmitirNotaFiscalLaudos = p_EmitirNotaFiscalLaudos, EmitirDeclaracaoRecebimento = p_EmitirDeclaracaoRecebimento,
    ImprimirDuasViasRecibo = p_ImprimirDuasViasRecibo, Logomarca = p_Logomarca, RevisaoDocumentoContrato = p_RevisaoDocumentoContrato,
    EditarOsConcluida = p_EditarOsConcluida, ConcluirOsEmitirNF = p_ConcluirOsEmitirNF, ExibirMensagemInformacao = p_ExibirMensagemInformacao,
    EmailContratanteObrigatorio = p_EmailContratanteObrigatorio, EditarPrisma = p_EditarPrisma, UsarNumeroOSInspecao = p_UsarNumeroOSInspecao,
    PastaDocumentoAnexo = p_PastaDocumentoAnexo, SIVPP_AcessoId = p_SIVPP_AcessoId, NumeroRNCTipo = p_NumeroRNCTipo,
    FraseCippRetido = p_FraseCippRetido, ContaRecebimentoPadrao = p_ContaRecebimentoPadrao, CentroCustoPadrao = p_CentroCustoPadrao,
    PlanoContaPadrao = p_PlanoContaPadrao, NotaFiscalTipoEmissao = p_NotaFiscalTipoEmissao,
    UtilizaSistemaFinanceiro = p_UtilizaSistemaFinanceiro, EmitirNfse = p_EmitirNfse, ConsultarNfComum = p_ConsultarNfComum,
    ChamadoEmail = p_ChamadoEmail, ChamadoSenha = p_ChamadoSenha, ChamadoUrl = p_ChamadoUrl, ChamadoAtivo = p_ChamadoAtivo,
    ExibirConfirmacaoAoSairSistema = p_ExibirConfirmacaoAoSairSistema, DescricaoPadraoNfse = p_DescricaoPadraoNfse,
    ExigirDisposicaoRnc = p_ExigirDisposicaoRnc
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Parametros_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_Parametros WHERE Id = p_Id//

-- ParametrosAcessos: one row for the installation.
CREATE OR REPLACE PROCEDURE SIVPP_ParametrosAcessos_Get()
  SELECT Id, ServicoWSStorage, ServicoSIVPPWebService, CaminhoRelativoSIVPPNews FROM SIVPP_ParametrosAcessos LIMIT 1//
CREATE OR REPLACE PROCEDURE ParametrosAcessos_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_ServicoWSStorage VARCHAR(255),
  IN p_ServicoSIVPPWebService VARCHAR(255), IN p_CaminhoRelativoSIVPPNews VARCHAR(255))
  INSERT INTO SIVPP_ParametrosAcessos (Id, ServicoWSStorage, ServicoSIVPPWebService, CaminhoRelativoSIVPPNews)
  VALUES (p_Id, p_ServicoWSStorage, p_ServicoSIVPPWebService, p_CaminhoRelativoSIVPPNews)//
CREATE OR REPLACE PROCEDURE ParametrosAcessos_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_ServicoWSStorage VARCHAR(255),
  IN p_ServicoSIVPPWebService VARCHAR(255), IN p_CaminhoRelativoSIVPPNews VARCHAR(255))
  UPDATE SIVPP_ParametrosAcessos SET ServicoWSStorage = p_ServicoWSStorage, ServicoSIVPPWebService = p_ServicoSIVPPWebService,
    CaminhoRelativoSIVPPNews = p_CaminhoRelativoSIVPPNews
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE ParametrosAcessos_Delete()
  DELETE FROM SIVPP_ParametrosAcessos//

-- ParametrosFotos
CREATE OR REPLACE PROCEDURE SIVPP_ParametrosFotos_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresaId, FotoPadraoCIV, ValidarVideos, PastaCopiaVideos, TamanhoMinimoVideo, PastaFotos, ValidarFotos,
         MinutosAntesAbertura, MinutosAposAbertura, DiasNotificacaoGravacao, TempoMaximoExecucao, ExcluirSomenteVideosCopiados,
         CopiarApenasVideosVinculados, MonitorarPastasGravacao, EstimarDiasEspacoGravacao, CopiarVideosAoValidar
    FROM SIVPP_ParametrosFotos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ParametrosFotos_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresaId CHAR(36) CHARACTER SET ascii,
  IN p_FotoPadraoCIV VARCHAR(3), IN p_ValidarVideos BOOLEAN, IN p_PastaCopiaVideos VARCHAR(255), IN p_TamanhoMinimoVideo INT,
  IN p_PastaFotos VARCHAR(255), IN p_ValidarFotos BOOLEAN, IN p_MinutosAntesAbertura INT, IN p_MinutosAposAbertura INT,
  IN p_CopiarApenasVideosVinculados BOOLEAN, IN p_DiasNotificacaoGravacao INT, IN p_TempoMaximoExecucao INT,
  IN p_ExcluirSomenteVideosCopiados BOOLEAN, IN p_MonitorarPastasGravacao BOOLEAN, IN p_EstimarDiasEspacoGravacao BOOLEAN,
  IN p_CopiarVideosAoValidar BOOLEAN)
  INSERT INTO SIVPP_ParametrosFotos (Id, Principal_EmpresaId, FotoPadraoCIV, ValidarVideos, PastaCopiaVideos, TamanhoMinimoVideo,
    PastaFotos, ValidarFotos, MinutosAntesAbertura, MinutosAposAbertura, CopiarApenasVideosVinculados, DiasNotificacaoGravacao,
    TempoMaximoExecucao, ExcluirSomenteVideosCopiados, MonitorarPastasGravacao, EstimarDiasEspacoGravacao, CopiarVideosAoValidar)
  VALUES (p_Id, p_Principal_EmpresaId, p_FotoPadraoCIV, p_ValidarVideos, p_PastaCopiaVideos, p_TamanhoMinimoVideo, p_PastaFotos,
    p_ValidarFotos, p_MinutosAntesAbertura, p_MinutosAposAbertura, p_CopiarApenasVideosVinculados, p_DiasNotificacaoGravacao,
    p_TempoMaximoExecucao, p_ExcluirSomenteVideosCopiados, p_MonitorarPastasGravacao, p_EstimarDiasEspacoGravacao,
    p_CopiarVideosAoValidar)//
CREATE OR REPLACE PROCEDURE SIVPP_ParametrosFotos_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresaId CHAR(36) CHARACTER SET ascii,
  IN p_FotoPadraoCIV VARCHAR(3), IN p_ValidarVideos BOOLEAN, IN p_PastaCopiaVideos VARCHAR(255), IN p_TamanhoMinimoVideo INT,
  IN p_PastaFotos VARCHAR(255), IN p_ValidarFotos BOOLEAN, IN p_MinutosAntesAbertura INT, IN p_MinutosAposAbertura INT,
  IN p_CopiarApenasVideosVinculados BOOLEAN, IN p_DiasNotificacaoGravacao INT, IN p_TempoMaximoExecucao INT,
  IN p_ExcluirSomenteVideosCopiados BOOLEAN, IN p_MonitorarPastasGravacao BOOLEAN, IN p_EstimarDiasEspacoGravacao BOOLEAN,
  IN p_CopiarVideosAoValidar BOOLEAN)
  UPDATE SIVPP_ParametrosFotos SET Principal_EmpresaId = p_Principal_EmpresaId, FotoPadraoCIV = p_FotoPadraoCIV,
    ValidarVideos = p_ValidarVideos, PastaCopiaVideos = p_PastaCopiaVideos, TamanhoMinimoVideo = p_TamanhoMinimoVideo,
    PastaFotos = p_PastaFotos, ValidarFotos = p_ValidarFotos, MinutosAntesAbertura = p_MinutosAntesAbertura,
    MinutosAposAbertura = p_MinutosAposAbertura, CopiarApenasVideosVinculados = p_CopiarApenasVideosVinculados,
    DiasNotificacaoGravacao = p_DiasNotificacaoGravacao, TempoMaximoExecucao = p_TempoMaximoExecucao,
    ExcluirSomenteVideosCopiados = p_ExcluirSomenteVideosCopiados, MonitorarPastasGravacao = p_MonitorarPastasGravacao,
    EstimarDiasEspacoGravacao = p_EstimarDiasEspacoGravacao, CopiarVideosAoValidar = p_CopiarVideosAoValidar
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ParametrosFotos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_ParametrosFotos WHERE Id = p_Id//

-- RecuperarSenhas
CREATE OR REPLACE PROCEDURE SIVPP_RecuperarSenhas_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, SIVPP_UsuarioId, DataSolicitacao, DataValidade, Ativo FROM SIVPP_RecuperarSenhas WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_RecuperarSenhas_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_SIVPP_UsuarioId CHAR(36) CHARACTER SET ascii,
  IN p_DataSolicitacao DATETIME(3), IN p_DataValidade DATETIME(3), IN p_Ativo BOOLEAN)
  INSERT INTO SIVPP_RecuperarSenhas (Id, SIVPP_UsuarioId, DataSolicitacao, DataValidade, Ativo)
  VALUES (p_Id, p_SIVPP_UsuarioId, p_DataSolicitacao, p_DataValidade, p_Ativo)//
CREATE OR REPLACE PROCEDURE SIVPP_RecuperarSenhas_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_SIVPP_UsuarioId CHAR(36) CHARACTER SET ascii,
  IN p_DataSolicitacao DATETIME(3), IN p_DataValidade DATETIME(3), IN p_Ativo BOOLEAN)
  UPDATE SIVPP_RecuperarSenhas SET SIVPP_UsuarioId = p_SIVPP_UsuarioId, DataSolicitacao = p_DataSolicitacao,
    DataValidade = p_DataValidade, Ativo = p_Ativo
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_RecuperarSenhas_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_RecuperarSenhas WHERE Id = p_Id//

-- Usuarios (tables in 10_login.sql). An update with an empty password keeps the stored one.
CREATE OR REPLACE PROCEDURE SIVPP_Usuarios_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
BEGIN
  SELECT Id, Principal_EmpresasId, CargoId, Cpf, Nome, ContadorLogin, DataCriacao, DataNascimento, Email, Observacao, Telefone1Tipo,
         Telefone1, Telefone1DDD, Telefone2Tipo, Telefone2, Telefone2DDD, UltimaAlteracao, UltimaVisita, Ativo, Excluido, Login
    FROM SIVPP_Usuarios WHERE Id = p_Id;
  SELECT Id, SIVPP_UsuariosId, Permissao, Modulo FROM SIVPP_UsuariosPermissoes WHERE SIVPP_UsuariosId = p_Id;
END//
CREATE OR REPLACE PROCEDURE SIVPP_Usuarios_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii,
  IN p_CargoId CHAR(36) CHARACTER SET ascii, IN p_Cpf VARCHAR(14), IN p_Nome VARCHAR(72), IN p_ContadorLogin INT,
  IN p_DataCriacao DATETIME(3), IN p_DataNascimento DATETIME(3), IN p_Email VARCHAR(255), IN p_Senha VARCHAR(255),
  IN p_Observacao VARCHAR(4000), IN p_Telefone1Tipo CHAR(36) CHARACTER SET ascii, IN p_Telefone1 VARCHAR(20), IN p_Telefone1DDD VARCHAR(2),
  IN p_Telefone2Tipo CHAR(36) CHARACTER SET ascii, IN p_Telefone2 VARCHAR(20), IN p_Telefone2DDD VARCHAR(2),
  IN p_UltimaAlteracao DATETIME(3), IN p_UltimaVisita DATETIME(3), IN p_Ativo BOOLEAN, IN p_Excluido BOOLEAN, IN p_Login VARCHAR(50))
  INSERT INTO SIVPP_Usuarios (Id, Principal_EmpresasId, CargoId, Cpf, Nome, ContadorLogin, DataCriacao, DataNascimento, Email, Senha,
    Observacao, Telefone1Tipo, Telefone1, Telefone1DDD, Telefone2Tipo, Telefone2, Telefone2DDD, UltimaAlteracao, UltimaVisita, Ativo,
    Excluido, Login)
  VALUES (p_Id, p_Principal_EmpresasId, p_CargoId, p_Cpf, p_Nome, p_ContadorLogin, p_DataCriacao, p_DataNascimento, p_Email, p_Senha,
    p_Observacao, p_Telefone1Tipo, p_Telefone1, p_Telefone1DDD, p_Telefone2Tipo, p_Telefone2, p_Telefone2DDD, p_UltimaAlteracao,
    p_UltimaVisita, p_Ativo, p_Excluido, p_Login)//
CREATE OR REPLACE PROCEDURE SIVPP_Usuarios_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii,
  IN p_CargoId CHAR(36) CHARACTER SET ascii, IN p_Cpf VARCHAR(14), IN p_Nome VARCHAR(72), IN p_ContadorLogin INT,
  IN p_DataCriacao DATETIME(3), IN p_DataNascimento DATETIME(3), IN p_Email VARCHAR(255), IN p_Senha VARCHAR(255),
  IN p_Observacao VARCHAR(4000), IN p_Telefone1Tipo CHAR(36) CHARACTER SET ascii, IN p_Telefone1 VARCHAR(20), IN p_Telefone1DDD VARCHAR(2),
  IN p_Telefone2Tipo CHAR(36) CHARACTER SET ascii, IN p_Telefone2 VARCHAR(20), IN p_Telefone2DDD VARCHAR(2),
  IN p_UltimaAlteracao DATETIME(3), IN p_UltimaVisita DATETIME(3), IN p_Ativo BOOLEAN, IN p_Excluido BOOLEAN, IN p_Login VARCHAR(50))
  UPDATE SIVPP_Usuarios SET Principal_EmpresasId = p_Principal_EmpresasId, CargoId = p_CargoId, Cpf = p_Cpf, Nome = p_Nome,
    ContadorLogin = p_ContadorLogin, DataCriacao = p_DataCriacao, DataNascimento = p_DataNascimento, Email = p_Email,
    Senha = IF(p_Senha = '', Senha, p_Senha), Observacao = p_Observacao, Telefone1Tipo = p_Telefone1Tipo, Telefone1 = p_Telefone1,
    Telefone1DDD = p_Telefone1DDD, Telefone2Tipo = p_Telefone2Tipo, Telefone2 = p_Telefone2, Telefone2DDD = p_Telefone2DDD,
    UltimaAlteracao = p_UltimaAlteracao, UltimaVisita = p_UltimaVisita, Ativo = p_Ativo, Excluido = p_Excluido, Login = p_Login
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Usuarios_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_Usuarios WHERE Id = p_Id//
-- Active users of a company, by name.
CREATE OR REPLACE PROCEDURE SIVPP_Usuarios_GetList_Value(IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii)
  SELECT Id, Nome FROM SIVPP_Usuarios
   WHERE Principal_EmpresasId = p_Principal_EmpresasId AND Ativo AND NOT Excluido ORDER BY Nome//
CREATE OR REPLACE PROCEDURE SIVPP_UsuariosPermissoes_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_UsuariosId CHAR(36) CHARACTER SET ascii, IN p_Permissao VARCHAR(50), IN p_Modulo VARCHAR(255))
  INSERT INTO SIVPP_UsuariosPermissoes (Id, SIVPP_UsuariosId, Permissao, Modulo) VALUES (p_Id, p_SIVPP_UsuariosId, p_Permissao, p_Modulo)//
CREATE OR REPLACE PROCEDURE SIVPP_UsuariosPermissoes_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_UsuariosId CHAR(36) CHARACTER SET ascii, IN p_Permissao VARCHAR(50), IN p_Modulo VARCHAR(255))
  UPDATE SIVPP_UsuariosPermissoes SET SIVPP_UsuariosId = p_SIVPP_UsuariosId, Permissao = p_Permissao, Modulo = p_Modulo
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_UsuariosPermissoes_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_UsuariosPermissoes WHERE Id = p_Id//

-- Veiculos (key: the service order)
CREATE OR REPLACE PROCEDURE SIVPP_Veiculos_Get(IN p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii)
  SELECT Principal_EmpresasId, SIVPP_OrdensServicoId, Principal_ContatosProprietarioId, SIVPP_EspeciesTiposVeiculoId,
         CarrocariaDescricao, CorDescricao, CombustivelDescricao, Renavam, MarcaModeloVersao, Potencia, Cilindradas, Placa,
         NotaFiscalVeiculoNumero, Chassi, Municipio, UF, AnoFabricacao, AnoModelo, CapacidadePassageiro, CapacidadeCarga, Tara, Pbt,
         Cmt, ChassiTipoRemarcacao, TipoMontagem, NumeroEixos, NumeroEixosAuxiliar, ChassiRemarcado, VerificaCarro0, Cronotacografo
    FROM SIVPP_Veiculos WHERE SIVPP_OrdensServicoId = p_SIVPP_OrdensServicoId//
CREATE OR REPLACE PROCEDURE SIVPP_Veiculos_Add(IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii, IN p_Principal_ContatosProprietarioId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_EspeciesTiposVeiculoId CHAR(36) CHARACTER SET ascii, IN p_CarrocariaDescricao VARCHAR(100), IN p_CorDescricao VARCHAR(100),
  IN p_CombustivelDescricao VARCHAR(100), IN p_Renavam VARCHAR(11), IN p_MarcaModeloVersao VARCHAR(50), IN p_Potencia VARCHAR(10),
  IN p_Cilindradas VARCHAR(10), IN p_Placa VARCHAR(8), IN p_NotaFiscalVeiculoNumero VARCHAR(50), IN p_Chassi VARCHAR(17),
  IN p_Municipio VARCHAR(50), IN p_UF VARCHAR(2), IN p_AnoFabricacao INT, IN p_AnoModelo INT, IN p_CapacidadePassageiro DOUBLE,
  IN p_CapacidadeCarga DOUBLE, IN p_Tara DOUBLE, IN p_Pbt DOUBLE, IN p_Cmt DOUBLE, IN p_ChassiTipoRemarcacao INT,
  IN p_TipoMontagem VARCHAR(50), IN p_NumeroEixos INT, IN p_NumeroEixosAuxiliar VARCHAR(20), IN p_ChassiRemarcado BOOLEAN,
  IN p_VerificaCarro0 BOOLEAN, IN p_Cronotacografo VARCHAR(11))
  INSERT INTO SIVPP_Veiculos (Principal_EmpresasId, SIVPP_OrdensServicoId, Principal_ContatosProprietarioId, SIVPP_EspeciesTiposVeiculoId,
    CarrocariaDescricao, CorDescricao, CombustivelDescricao, Renavam, MarcaModeloVersao, Potencia, Cilindradas, Placa,
    NotaFiscalVeiculoNumero, Chassi, Municipio, UF, AnoFabricacao, AnoModelo, CapacidadePassageiro, CapacidadeCarga, Tara, Pbt, Cmt,
    ChassiTipoRemarcacao, TipoMontagem, NumeroEixos, NumeroEixosAuxiliar, ChassiRemarcado, VerificaCarro0, Cronotacografo)
  VALUES (p_Principal_EmpresasId, p_SIVPP_OrdensServicoId, p_Principal_ContatosProprietarioId, p_SIVPP_EspeciesTiposVeiculoId,
    p_CarrocariaDescricao, p_CorDescricao, p_CombustivelDescricao, p_Renavam, p_MarcaModeloVersao, p_Potencia, p_Cilindradas, p_Placa,
    p_NotaFiscalVeiculoNumero, p_Chassi, p_Municipio, p_UF, p_AnoFabricacao, p_AnoModelo, p_CapacidadePassageiro, p_CapacidadeCarga,
    p_Tara, p_Pbt, p_Cmt, p_ChassiTipoRemarcacao, p_TipoMontagem, p_NumeroEixos, p_NumeroEixosAuxiliar, p_ChassiRemarcado,
    p_VerificaCarro0, p_Cronotacografo)//
CREATE OR REPLACE PROCEDURE SIVPP_Veiculos_Update(IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii, IN p_Principal_ContatosProprietarioId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_EspeciesTiposVeiculoId CHAR(36) CHARACTER SET ascii, IN p_CarrocariaDescricao VARCHAR(100), IN p_CorDescricao VARCHAR(100),
  IN p_CombustivelDescricao VARCHAR(100), IN p_Renavam VARCHAR(11), IN p_MarcaModeloVersao VARCHAR(50), IN p_Potencia VARCHAR(10),
  IN p_Cilindradas VARCHAR(10), IN p_Placa VARCHAR(8), IN p_NotaFiscalVeiculoNumero VARCHAR(50), IN p_Chassi VARCHAR(17),
  IN p_Municipio VARCHAR(50), IN p_UF VARCHAR(2), IN p_AnoFabricacao INT, IN p_AnoModelo INT, IN p_CapacidadePassageiro DOUBLE,
  IN p_CapacidadeCarga DOUBLE, IN p_Tara DOUBLE, IN p_Pbt DOUBLE, IN p_Cmt DOUBLE, IN p_ChassiTipoRemarcacao INT,
  IN p_TipoMontagem VARCHAR(50), IN p_NumeroEixos INT, IN p_NumeroEixosAuxiliar VARCHAR(20), IN p_ChassiRemarcado BOOLEAN,
  IN p_VerificaCarro0 BOOLEAN, IN p_Cronotacografo VARCHAR(11))
  UPDATE SIVPP_Veiculos SET Principal_EmpresasId = p_Principal_EmpresasId,
    Principal_ContatosProprietarioId = p_Principal_ContatosProprietarioId, SIVPP_EspeciesTiposVeiculoId = p_SIVPP_EspeciesTiposVeiculoId,
    CarrocariaDescricao = p_CarrocariaDescricao, CorDescricao = p_CorDescricao, CombustivelDescricao = p_CombustivelDescricao,
    Renavam = p_Renavam, MarcaModeloVersao = p_MarcaModeloVersao, Potencia = p_Potencia, Cilindradas = p_Cilindradas, Placa = p_Placa,
    NotaFiscalVeiculoNumero = p_NotaFiscalVeiculoNumero, Chassi = p_Chassi, Municipio = p_Municipio, UF = p_UF,
    AnoFabricacao = p_AnoFabricacao, AnoModelo = p_AnoModelo, CapacidadePassageiro = p_CapacidadePassageiro,
    CapacidadeCarga = p_CapacidadeCarga, Tara = p_Tara, Pbt = p_Pbt, Cmt = p_Cmt, ChassiTipoRemarcacao = p_ChassiTipoRemarcacao,
    TipoMontagem = p_TipoMontagem, NumeroEixos = p_NumeroEixos, NumeroEixosAuxiliar = p_NumeroEixosAuxiliar,
    ChassiRemarcado = p_ChassiRemarcado, VerificaCarro0 = p_VerificaCarro0, Cronotacografo = p_Cronotacografo
  WHERE SIVPP_OrdensServicoId = p_SIVPP_OrdensServicoId//
CREATE OR REPLACE PROCEDURE SIVPP_Veiculos_Delete(IN p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_Veiculos WHERE SIVPP_OrdensServicoId = p_SIVPP_OrdensServicoId//
DELIMITER ;

-- Seed: the operating and photo parameters of the seed company (10_login.sql).
INSERT INTO SIVPP_Parametros (Id, Principal_EmpresasId, ContratoOrdemServico, Logomarca, NotaFiscalTipoEmissao, DescricaoPadraoNfse)
VALUES ('55555555-5555-5555-5555-555555555555', '22222222-2222-2222-2222-222222222222', '', '', 'NP',
  '01 Inspecao {OSItem.TipoServico} R$ {OSItem.ValorLiquido} OS: {OSItem.SIVPP_OrdensServicoNumero} Placa: {OS.Placa}');
INSERT INTO SIVPP_ParametrosFotos (Id, Principal_EmpresaId, FotoPadraoCIV, PastaCopiaVideos, PastaFotos)
VALUES ('66666666-6666-6666-6666-666666666666', '22222222-2222-2222-2222-222222222222', '01', '/tmp/sivpp/videos/', '/tmp/sivpp/fotos/');
