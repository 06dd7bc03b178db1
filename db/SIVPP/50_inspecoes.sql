-- Inspections and what hangs on them: inspectors (SIVPP_ResponsaveisInspecao, read by the
-- PrincipalLibrary stand-in), the number stocks (Controle*: CIPP, CIV, films, seals, equipment
-- numbers), decontaminating companies, decontaminations with their compartments and purposes,
-- inspections and their emission messages, the CIPP and CIV certificates with their second copies
-- and the product groups of a CIPP, and the non-conformity reports (RNC) of CIPP and CIV.
-- Views in 80_inspecoes_views.sql, foreign keys to other files' tables in 90_inspecoes_fk.sql.
SET FOREIGN_KEY_CHECKS = 0;
DROP TABLE IF EXISTS SIVPP_ResponsaveisInspecao, SIVPP_ControlesCIPP, SIVPP_ControlesCIV, SIVPP_ControlesFilme,
  SIVPP_ControlesLacre, SIVPP_ControlesNumerosEquipamento, SIVPP_Descontaminadores, SIVPP_Descontaminacao,
  SIVPP_DescontaminacaoCompartimentos, SIVPP_DescontaminacaoFinalidades, SIVPP_Inspecoes,
  SIVPP_InspecoesMensagemEmissao, SIVPP_CIPP, SIVPP_CIPPGruposProdutos, SIVPP_CIPPSegundasVias, SIVPP_CIV,
  SIVPP_CIVSegundasVias, SIVPP_DadosRNCCIPP, SIVPP_DadosRncNaoConformidades, SIVPP_DadosRNCCIV;
SET FOREIGN_KEY_CHECKS = 1;

CREATE TABLE SIVPP_ResponsaveisInspecao (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Nome VARCHAR(255) NOT NULL, CPF VARCHAR(14) NOT NULL DEFAULT '', RG VARCHAR(20) NOT NULL DEFAULT '',
  Crea VARCHAR(20) NOT NULL DEFAULT '', DataExpedicaoCrea DATETIME(3), Funcao VARCHAR(50) NOT NULL DEFAULT '',
  Sexo CHAR(1) NOT NULL DEFAULT 'M', Carimbo VARCHAR(255) NOT NULL DEFAULT '', CEP VARCHAR(9) NOT NULL DEFAULT '',
  Logradouro VARCHAR(255) NOT NULL DEFAULT '', Numero VARCHAR(20) NOT NULL DEFAULT '',
  Complemento VARCHAR(255) NOT NULL DEFAULT '', Bairro VARCHAR(100) NOT NULL DEFAULT '',
  Municipio VARCHAR(100) NOT NULL DEFAULT '', UF VARCHAR(2) NOT NULL DEFAULT '', Email VARCHAR(255) NOT NULL DEFAULT '',
  TipoTelefone1 VARCHAR(20) NOT NULL DEFAULT '', Telefone1DDD VARCHAR(3) NOT NULL DEFAULT '',
  Telefone1 VARCHAR(20) NOT NULL DEFAULT '', TipoTelefone2 VARCHAR(20) NOT NULL DEFAULT '',
  Telefone2DDD VARCHAR(3) NOT NULL DEFAULT '', Telefone2 VARCHAR(20) NOT NULL DEFAULT '',
  InspetorCipp BOOLEAN NOT NULL DEFAULT TRUE, InspetorCiv BOOLEAN NOT NULL DEFAULT TRUE,
  Situacao BOOLEAN NOT NULL DEFAULT TRUE
);

-- Number stocks. Estado is StatusControleListValue's one-letter code (U, D, C, B).
CREATE TABLE SIVPP_ControlesCIPP (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  Numero VARCHAR(20) NOT NULL, NumeroSequencial INT NOT NULL, DataEntrada DATETIME(3),
  Estado CHAR(1) NOT NULL, Motivo VARCHAR(255) NOT NULL DEFAULT '',
  SIVPP_ResponsaveisInspecaoId CHAR(36) CHARACTER SET ascii,
  UNIQUE KEY IX_SIVPP_ControlesCIPP_Numero (Principal_EmpresasId, Numero),
  CONSTRAINT FK_SIVPP_ControlesCIPP_SIVPP_ResponsaveisInspecao FOREIGN KEY (SIVPP_ResponsaveisInspecaoId) REFERENCES SIVPP_ResponsaveisInspecao (Id)
);
CREATE TABLE SIVPP_ControlesCIV (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  Numero VARCHAR(20) NOT NULL, NumeroSequencial INT NOT NULL, DataEntrada DATETIME(3),
  Estado CHAR(1) NOT NULL, Motivo VARCHAR(255) NOT NULL DEFAULT '',
  SIVPP_ResponsaveisInspecaoId CHAR(36) CHARACTER SET ascii,
  UNIQUE KEY IX_SIVPP_ControlesCIV_Numero (Principal_EmpresasId, Numero),
  CONSTRAINT FK_SIVPP_ControlesCIV_SIVPP_ResponsaveisInspecao FOREIGN KEY (SIVPP_ResponsaveisInspecaoId) REFERENCES SIVPP_ResponsaveisInspecao (Id)
);
CREATE TABLE SIVPP_ControlesFilme (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  Numero VARCHAR(20) NOT NULL, DataEntrada DATETIME(3), NumeroPoses INT NOT NULL,
  Estado CHAR(1) NOT NULL, Motivo VARCHAR(255) NOT NULL DEFAULT '',
  SIVPP_ResponsaveisInspecaoId CHAR(36) CHARACTER SET ascii,
  UNIQUE KEY IX_SIVPP_ControlesFilme_Numero (Numero, NumeroPoses),
  CONSTRAINT FK_SIVPP_ControlesFilme_SIVPP_ResponsaveisInspecao FOREIGN KEY (SIVPP_ResponsaveisInspecaoId) REFERENCES SIVPP_ResponsaveisInspecao (Id)
);
CREATE TABLE SIVPP_ControlesLacre (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  Numero VARCHAR(20) NOT NULL, NumeroSequencial INT NOT NULL, DataEntrada DATETIME(3),
  Estado CHAR(1) NOT NULL, Motivo VARCHAR(255) NOT NULL DEFAULT '',
  SIVPP_ResponsaveisInspecaoId CHAR(36) CHARACTER SET ascii,
  UNIQUE KEY IX_SIVPP_ControlesLacre_Numero (Principal_EmpresasId, Numero),
  CONSTRAINT FK_SIVPP_ControlesLacre_SIVPP_ResponsaveisInspecao FOREIGN KEY (SIVPP_ResponsaveisInspecaoId) REFERENCES SIVPP_ResponsaveisInspecao (Id)
);
CREATE TABLE SIVPP_ControlesNumerosEquipamento (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  Numero VARCHAR(20) NOT NULL, DataEntrada DATETIME(3), Sequencial BOOLEAN NOT NULL DEFAULT FALSE,
  Estado CHAR(1) NOT NULL, LetraInicial VARCHAR(10) NOT NULL DEFAULT '', NumeroSequencial INT NOT NULL,
  Motivo VARCHAR(255) NOT NULL DEFAULT '',
  SIVPP_ResponsaveisInspecaoId CHAR(36) CHARACTER SET ascii,
  UNIQUE KEY IX_SIVPP_ControlesNumerosEquipamento_Numero (Principal_EmpresasId, Numero),
  CONSTRAINT FK_SIVPP_ControlesNumerosEquipamento_SIVPP_ResponsaveisInspecao FOREIGN KEY (SIVPP_ResponsaveisInspecaoId) REFERENCES SIVPP_ResponsaveisInspecao (Id)
);

CREATE TABLE SIVPP_Descontaminadores (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  NumeroRegistro VARCHAR(5) NOT NULL, RazaoSocial VARCHAR(255) NOT NULL, CNPJ VARCHAR(18) NOT NULL,
  ClasseRisco VARCHAR(50) NOT NULL, InicioValidade DATETIME(3), FimValidade DATETIME(3),
  Endereco VARCHAR(255) NOT NULL, Bairro VARCHAR(255) NOT NULL, Cidade VARCHAR(255) NOT NULL,
  Estado VARCHAR(2) NOT NULL, CEP VARCHAR(9) NOT NULL, Ativo BOOLEAN NOT NULL DEFAULT TRUE,
  UNIQUE KEY IX_SIVPP_Descontaminadores_CNPJ (CNPJ)
);

-- Decontaminations of an inspection, with their nine compartments and the purposes ticked.
CREATE TABLE SIVPP_Descontaminacao (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  InspecaoId CHAR(36) CHARACTER SET ascii NOT NULL,
  TipoDescontaminacaoId CHAR(36) CHARACTER SET ascii NOT NULL,
  UsuarioId CHAR(36) CHARACTER SET ascii NOT NULL,
  NumeroDescontaminacao INT NOT NULL, DataDescontaminacao DATETIME(3), Observacoes TEXT
);
CREATE TABLE SIVPP_DescontaminacaoCompartimentos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  DescontaminacaoId CHAR(36) CHARACTER SET ascii NOT NULL,
  NumeroCompartimento INT NOT NULL, Volume VARCHAR(20), UltimoProduto VARCHAR(20), NumeroONU VARCHAR(20),
  ClasseRisco VARCHAR(20), PressaoVapor VARCHAR(20), Tempo VARCHAR(20), MassaVapor VARCHAR(20),
  VolumeAr VARCHAR(20), Neutralizante VARCHAR(20), NumeroLacre VARCHAR(20),
  CONSTRAINT FK_SIVPP_DescontaminacaoCompartimentos_SIVPP_Descontaminacao FOREIGN KEY (DescontaminacaoId)
    REFERENCES SIVPP_Descontaminacao (Id) ON DELETE CASCADE
);
CREATE TABLE SIVPP_DescontaminacaoFinalidades (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  DescontaminacaoId CHAR(36) CHARACTER SET ascii NOT NULL,
  FinalidadeDescontaminacaoId CHAR(36) CHARACTER SET ascii NOT NULL,
  CONSTRAINT FK_SIVPP_DescontaminacaoFinalidades_SIVPP_Descontaminacao FOREIGN KEY (DescontaminacaoId)
    REFERENCES SIVPP_Descontaminacao (Id) ON DELETE CASCADE
);

-- Inspections of OS items. Situacao is SituacaoInspecaoListValue's code (A, FI, EC, CA).
CREATE TABLE SIVPP_Inspecoes (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIVPP_OrdemServicoItemId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_UsuarioConclusaoId CHAR(36) CHARACTER SET ascii, SIVPP_UsuarioAberturaId CHAR(36) CHARACTER SET ascii NOT NULL,
  AberturaDataHora DATETIME(3), ConclusaoDataHora DATETIME(3), Situacao VARCHAR(2) NOT NULL,
  Aprovado BOOLEAN NOT NULL DEFAULT FALSE, CriadoVersaoPonta VARCHAR(50) NOT NULL DEFAULT '',
  DocumentoEmitidoWS BOOLEAN NOT NULL DEFAULT FALSE, DocumentoEmitidoDataHora DATETIME(3),
  LaudoNumero VARCHAR(20) NOT NULL DEFAULT '', LaudoDigitoVerificador VARCHAR(5) NOT NULL DEFAULT '',
  MotivoCancelamento VARCHAR(255) NOT NULL DEFAULT '', PendenteCancelamentoWS BOOLEAN NOT NULL DEFAULT FALSE,
  NomeUsuarioImpressao VARCHAR(255) NOT NULL DEFAULT '', VideosValidados BOOLEAN NOT NULL DEFAULT FALSE,
  VideosValidadosDataHora DATETIME(3), VideosValidadosUsuarioId CHAR(36) CHARACTER SET ascii,
  KEY IX_SIVPP_Inspecoes_OrdemServicoItem (SIVPP_OrdemServicoItemId)
);
-- Messages of the emission of an inspection to the web service.
CREATE TABLE SIVPP_InspecoesMensagemEmissao (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii NOT NULL,
  Codigo INT NOT NULL DEFAULT 0, Descricao TEXT NOT NULL, Exception TEXT, MensagemTipo VARCHAR(10) NOT NULL,
  ResourceValue VARCHAR(255) NOT NULL, Severidade INT NOT NULL DEFAULT 0, StackTrace TEXT,
  Sucesso BOOLEAN NOT NULL DEFAULT FALSE, RegistroDataHora DATETIME(3) NOT NULL
);

-- CIPP (one per OS item; a number once, per company), its product groups and second copies.
CREATE TABLE SIVPP_CIPP (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasLlId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii,
  SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET ascii NOT NULL,
  Principal_ContatosProprietarioId CHAR(36) CHARACTER SET ascii,
  NumeroCIPP VARCHAR(20) NOT NULL DEFAULT '', NumeroCIPPAnterior VARCHAR(20) NOT NULL DEFAULT '',
  SIVPP_ResponsaveisInspecaoRTId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_ResponsaveisInspecaoInsId CHAR(36) CHARACTER SET ascii NOT NULL,
  DataInspecao DATETIME(3), DataProximaInspecao DATETIME(3), NumeroRNC VARCHAR(20) NOT NULL DEFAULT '',
  NumeroLacre VARCHAR(20) NOT NULL DEFAULT '', FrotaNumero VARCHAR(20) NOT NULL DEFAULT '',
  NumeroFilme VARCHAR(20) NOT NULL DEFAULT '', Poses INT NOT NULL DEFAULT 0,
  CertificadoDescontaminacaoNumero VARCHAR(50) NOT NULL DEFAULT '', CertificadoDescontaminacaoDataEmissao DATETIME(3),
  DescontaminadorNome VARCHAR(255) NOT NULL DEFAULT '', NumeroCIV VARCHAR(20) NOT NULL DEFAULT '',
  Observacao TEXT, DataVencimento DATETIME(3), Normas VARCHAR(50) NOT NULL DEFAULT '',
  Grupos VARCHAR(50) NOT NULL DEFAULT '', PrimeiraInspecao BOOLEAN NOT NULL DEFAULT FALSE,
  IsentoCIV BOOLEAN NOT NULL DEFAULT FALSE, MotivoTrocaValidade VARCHAR(255) NOT NULL DEFAULT '',
  CriadoVersaoPonta VARCHAR(50) NOT NULL DEFAULT '',
  NumeroCIPPPreenchido VARCHAR(20) AS (NULLIF(NumeroCIPP, '')) PERSISTENT,
  UNIQUE KEY IX_SIVPP_CIPP_Numero (Principal_EmpresasLlId, NumeroCIPPPreenchido),
  CONSTRAINT FK_SIVPP_CIPP_SIVPP_Inspecoes FOREIGN KEY (SIVPP_InspecaoId) REFERENCES SIVPP_Inspecoes (Id),
  CONSTRAINT FK_SIVPP_CIPP_SIVPP_ResponsaveisInspecaoIns FOREIGN KEY (SIVPP_ResponsaveisInspecaoInsId) REFERENCES SIVPP_ResponsaveisInspecao (Id),
  CONSTRAINT FK_SIVPP_CIPP_SIVPP_ResponsaveisInspecaoRT FOREIGN KEY (SIVPP_ResponsaveisInspecaoRTId) REFERENCES SIVPP_ResponsaveisInspecao (Id)
);
CREATE TABLE SIVPP_CIPPGruposProdutos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIVPP_CIPPId CHAR(36) CHARACTER SET ascii NOT NULL,
  Grupo VARCHAR(50) NOT NULL,
  CONSTRAINT FK_SIVPP_CIPPGruposProdutos_SIVPP_CIPP FOREIGN KEY (SIVPP_CIPPId) REFERENCES SIVPP_CIPP (Id) ON DELETE CASCADE
);
CREATE TABLE SIVPP_CIPPSegundasVias (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_UsuariosId CHAR(36) CHARACTER SET ascii NOT NULL,
  CIPPNumeroAntigo VARCHAR(20) NOT NULL DEFAULT '', CIPPNovoNumero VARCHAR(20) NOT NULL DEFAULT '',
  MotivoReemissao VARCHAR(255) NOT NULL DEFAULT '', DataAlteracao DATETIME(3),
  CONSTRAINT FK_SIVPP_CIPPSegundasVias_SIVPP_Inspecoes FOREIGN KEY (SIVPP_InspecaoId) REFERENCES SIVPP_Inspecoes (Id)
);

-- CIV (one per OS item; a number once, per company) and its second copies.
CREATE TABLE SIVPP_CIV (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii,
  SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET ascii NOT NULL,
  Principal_ContatosProprietarioId CHAR(36) CHARACTER SET ascii,
  NumeroCIV VARCHAR(20) NOT NULL DEFAULT '', FrotaNumero VARCHAR(20) NOT NULL DEFAULT '',
  DataVencimento DATETIME(3), DataInspecao DATETIME(3), DataEmissao DATETIME(3),
  DocumentoReferenciaNome VARCHAR(255) NOT NULL DEFAULT '',
  SIVPP_ResponsaveisInspecaoInsId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_ResponsaveisInspecaoRTId CHAR(36) CHARACTER SET ascii NOT NULL,
  Observacao TEXT, CriadoVersaoPonta VARCHAR(50) NOT NULL DEFAULT '', MotivoTrocaValidade VARCHAR(255) NOT NULL DEFAULT '',
  NumeroCIVPreenchido VARCHAR(20) AS (NULLIF(NumeroCIV, '')) PERSISTENT,
  UNIQUE KEY IX_SIVPP_CIV_Numero (Principal_EmpresasId, NumeroCIVPreenchido),
  CONSTRAINT FK_SIVPP_CIV_SIVPP_Inspecoes FOREIGN KEY (SIVPP_InspecaoId) REFERENCES SIVPP_Inspecoes (Id),
  CONSTRAINT FK_SIVPP_CIV_SIVPP_ResponsaveisInspecaoIns FOREIGN KEY (SIVPP_ResponsaveisInspecaoInsId) REFERENCES SIVPP_ResponsaveisInspecao (Id),
  CONSTRAINT FK_SIVPP_CIV_SIVPP_ResponsaveisInspecaoRT FOREIGN KEY (SIVPP_ResponsaveisInspecaoRTId) REFERENCES SIVPP_ResponsaveisInspecao (Id)
);
CREATE TABLE SIVPP_CIVSegundasVias (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_UsuariosId CHAR(36) CHARACTER SET ascii NOT NULL,
  CIVNumeroAntigo VARCHAR(20) NOT NULL DEFAULT '', CIVNovoNumero VARCHAR(20) NOT NULL DEFAULT '',
  MotivoReemissao VARCHAR(255) NOT NULL DEFAULT '', DataAlteracao DATETIME(3),
  CONSTRAINT FK_SIVPP_CIVSegundasVias_SIVPP_Inspecoes FOREIGN KEY (SIVPP_InspecaoId) REFERENCES SIVPP_Inspecoes (Id)
);

-- Non-conformity reports: of a CIPP (with its list of non-conformities) and of a CIV (one row per
-- non-conformity of the inspection).
CREATE TABLE SIVPP_DadosRNCCIPP (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET ascii NOT NULL,
  CarimboInspetor TEXT, CarimboResponsavelTecnico TEXT, DataEmissao DATETIME(3),
  Numero VARCHAR(50) NOT NULL DEFAULT '', CippNumero VARCHAR(20) NOT NULL DEFAULT '',
  VeiculoPlaca VARCHAR(10) NOT NULL DEFAULT '', VeiculoPlacaAguardando BOOLEAN NOT NULL DEFAULT FALSE,
  EspessuraMinimaLocalizacao VARCHAR(255) NOT NULL DEFAULT '', LocalMedidasNoRelatorio BOOLEAN NOT NULL DEFAULT FALSE,
  InspecaoRepresentanteNome VARCHAR(255) NOT NULL DEFAULT '', InspecaoLocalidadeData VARCHAR(255) NOT NULL DEFAULT '',
  ReinspecaoRepresentanteNome VARCHAR(255) NOT NULL DEFAULT '', ReinspecaoLocalidadeData VARCHAR(255) NOT NULL DEFAULT '',
  Observacao TEXT, DocumentoImpresso BOOLEAN NOT NULL DEFAULT FALSE,
  InspecaoId CHAR(36) CHARACTER SET ascii
);
CREATE TABLE SIVPP_DadosRncNaoConformidades (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIVPP_DadosRNCCIPPId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_NaoConformidadesId CHAR(36) CHARACTER SET ascii NOT NULL,
  DescricaoAdicional TEXT, Disposicao TEXT, DocumentoInspecao VARCHAR(255) NOT NULL DEFAULT '',
  CONSTRAINT FK_DadosRNCCIPP_DadosRncNaoConformidade FOREIGN KEY (SIVPP_DadosRNCCIPPId) REFERENCES SIVPP_DadosRNCCIPP (Id)
);
CREATE TABLE SIVPP_DadosRNCCIV (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET ascii NOT NULL,
  DataEmissao DATETIME(3), CivNumero VARCHAR(20) NOT NULL DEFAULT '',
  SIVPP_NaoConformidadesId CHAR(36) CHARACTER SET ascii NOT NULL,
  DescricaoAdicional TEXT, Disposicao TEXT, InspecaoId CHAR(36) CHARACTER SET ascii,
  UNIQUE KEY IX_SIVPP_DadosRNCCIV_Item (SIVPP_OrdensServicoItensId, InspecaoId, SIVPP_NaoConformidadesId)
);

DELIMITER //

-- Number stocks
CREATE OR REPLACE PROCEDURE SIVPP_ControlesCIPP_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_Numero VARCHAR(20), IN p_NumeroSequencial INT,
  IN p_DataEntrada DATETIME(3), IN p_Estado CHAR(1), IN p_Motivo VARCHAR(255),
  IN p_SIVPP_ResponsaveisInspecaoId CHAR(36) CHARACTER SET ascii)
  INSERT INTO SIVPP_ControlesCIPP (Id, Principal_EmpresasId, Numero, NumeroSequencial, DataEntrada, Estado, Motivo,
    SIVPP_ResponsaveisInspecaoId)
  VALUES (p_Id, p_Principal_EmpresasId, p_Numero, p_NumeroSequencial, p_DataEntrada, p_Estado, p_Motivo,
    p_SIVPP_ResponsaveisInspecaoId)//
CREATE OR REPLACE PROCEDURE SIVPP_ControlesCIPP_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_Numero VARCHAR(20), IN p_NumeroSequencial INT,
  IN p_DataEntrada DATETIME(3), IN p_Estado CHAR(1), IN p_Motivo VARCHAR(255),
  IN p_SIVPP_ResponsaveisInspecaoId CHAR(36) CHARACTER SET ascii)
  UPDATE SIVPP_ControlesCIPP SET Principal_EmpresasId = p_Principal_EmpresasId, Numero = p_Numero,
    NumeroSequencial = p_NumeroSequencial, DataEntrada = p_DataEntrada, Estado = p_Estado, Motivo = p_Motivo,
    SIVPP_ResponsaveisInspecaoId = p_SIVPP_ResponsaveisInspecaoId
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ControlesCIPP_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_ControlesCIPP WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ControlesCIPP_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, Numero, NumeroSequencial, DataEntrada, Estado, Motivo, SIVPP_ResponsaveisInspecaoId
  FROM SIVPP_ControlesCIPP WHERE Id = p_Id//

CREATE OR REPLACE PROCEDURE SIVPP_ControlesCIV_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_Numero VARCHAR(20), IN p_NumeroSequencial INT,
  IN p_DataEntrada DATETIME(3), IN p_Estado CHAR(1), IN p_SIVPP_ResponsaveisInspecaoId CHAR(36) CHARACTER SET ascii,
  IN p_Motivo VARCHAR(255))
  INSERT INTO SIVPP_ControlesCIV (Id, Principal_EmpresasId, Numero, NumeroSequencial, DataEntrada, Estado,
    SIVPP_ResponsaveisInspecaoId, Motivo)
  VALUES (p_Id, p_Principal_EmpresasId, p_Numero, p_NumeroSequencial, p_DataEntrada, p_Estado,
    p_SIVPP_ResponsaveisInspecaoId, p_Motivo)//
CREATE OR REPLACE PROCEDURE SIVPP_ControlesCIV_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_Numero VARCHAR(20), IN p_NumeroSequencial INT,
  IN p_DataEntrada DATETIME(3), IN p_Estado CHAR(1), IN p_SIVPP_ResponsaveisInspecaoId CHAR(36) CHARACTER SET ascii,
  IN p_Motivo VARCHAR(255))
  UPDATE SIVPP_ControlesCIV SET Principal_EmpresasId = p_Principal_EmpresasId, Numero = p_Numero,
    NumeroSequencial = p_NumeroSequencial, DataEntrada = p_DataEntrada, Estado = p_Estado,
    SIVPP_ResponsaveisInspecaoId = p_SIVPP_ResponsaveisInspecaoId, Motivo = p_Motivo
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ControlesCIV_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_ControlesCIV WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ControlesCIV_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, Numero, NumeroSequencial, DataEntrada, Estado, SIVPP_ResponsaveisInspecaoId, Motivo
  FROM SIVPP_ControlesCIV WHERE Id = p_Id//

CREATE OR REPLACE PROCEDURE SIVPP_ControlesFilme_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_Numero VARCHAR(20), IN p_DataEntrada DATETIME(3),
  IN p_NumeroPoses INT, IN p_Estado CHAR(1), IN p_SIVPP_ResponsaveisInspecaoId CHAR(36) CHARACTER SET ascii,
  IN p_Motivo VARCHAR(255))
  INSERT INTO SIVPP_ControlesFilme (Id, Principal_EmpresasId, Numero, DataEntrada, NumeroPoses, Estado,
    SIVPP_ResponsaveisInspecaoId, Motivo)
  VALUES (p_Id, p_Principal_EmpresasId, p_Numero, p_DataEntrada, p_NumeroPoses, p_Estado,
    p_SIVPP_ResponsaveisInspecaoId, p_Motivo)//
CREATE OR REPLACE PROCEDURE SIVPP_ControlesFilme_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_Numero VARCHAR(20), IN p_DataEntrada DATETIME(3),
  IN p_NumeroPoses INT, IN p_Estado CHAR(1), IN p_SIVPP_ResponsaveisInspecaoId CHAR(36) CHARACTER SET ascii,
  IN p_Motivo VARCHAR(255))
  UPDATE SIVPP_ControlesFilme SET Principal_EmpresasId = p_Principal_EmpresasId, Numero = p_Numero,
    DataEntrada = p_DataEntrada, NumeroPoses = p_NumeroPoses, Estado = p_Estado,
    SIVPP_ResponsaveisInspecaoId = p_SIVPP_ResponsaveisInspecaoId, Motivo = p_Motivo
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ControlesFilme_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_ControlesFilme WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ControlesFilme_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, Numero, DataEntrada, NumeroPoses, Estado, SIVPP_ResponsaveisInspecaoId, Motivo
  FROM SIVPP_ControlesFilme WHERE Id = p_Id//

CREATE OR REPLACE PROCEDURE SIVPP_ControlesLacre_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_Numero VARCHAR(20), IN p_NumeroSequencial INT,
  IN p_DataEntrada DATETIME(3), IN p_Estado CHAR(1), IN p_SIVPP_ResponsaveisInspecaoId CHAR(36) CHARACTER SET ascii,
  IN p_Motivo VARCHAR(255))
  INSERT INTO SIVPP_ControlesLacre (Id, Principal_EmpresasId, Numero, NumeroSequencial, DataEntrada, Estado,
    SIVPP_ResponsaveisInspecaoId, Motivo)
  VALUES (p_Id, p_Principal_EmpresasId, p_Numero, p_NumeroSequencial, p_DataEntrada, p_Estado,
    p_SIVPP_ResponsaveisInspecaoId, p_Motivo)//
CREATE OR REPLACE PROCEDURE SIVPP_ControlesLacre_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_Numero VARCHAR(20), IN p_NumeroSequencial INT,
  IN p_DataEntrada DATETIME(3), IN p_Estado CHAR(1), IN p_SIVPP_ResponsaveisInspecaoId CHAR(36) CHARACTER SET ascii,
  IN p_Motivo VARCHAR(255))
  UPDATE SIVPP_ControlesLacre SET Principal_EmpresasId = p_Principal_EmpresasId, Numero = p_Numero,
    NumeroSequencial = p_NumeroSequencial, DataEntrada = p_DataEntrada, Estado = p_Estado,
    SIVPP_ResponsaveisInspecaoId = p_SIVPP_ResponsaveisInspecaoId, Motivo = p_Motivo
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ControlesLacre_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_ControlesLacre WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ControlesLacre_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, Numero, NumeroSequencial, DataEntrada, Estado, SIVPP_ResponsaveisInspecaoId, Motivo
  FROM SIVPP_ControlesLacre WHERE Id = p_Id//

-- Sequencial comes as a bit from the editable object and as the sequence number (any non-zero
-- value is true) from IncluirSequencia.
CREATE OR REPLACE PROCEDURE SIVPP_ControlesNumerosEquipamento_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_Numero VARCHAR(20), IN p_DataEntrada DATETIME(3),
  IN p_Sequencial INT, IN p_Estado CHAR(1), IN p_LetraInicial VARCHAR(10), IN p_NumeroSequencial INT,
  IN p_SIVPP_ResponsaveisInspecaoId CHAR(36) CHARACTER SET ascii, IN p_Motivo VARCHAR(255))
  INSERT INTO SIVPP_ControlesNumerosEquipamento (Id, Principal_EmpresasId, Numero, DataEntrada, Sequencial, Estado,
    LetraInicial, NumeroSequencial, SIVPP_ResponsaveisInspecaoId, Motivo)
  VALUES (p_Id, p_Principal_EmpresasId, p_Numero, p_DataEntrada, p_Sequencial <> 0, p_Estado,
    p_LetraInicial, p_NumeroSequencial, p_SIVPP_ResponsaveisInspecaoId, p_Motivo)//
CREATE OR REPLACE PROCEDURE SIVPP_ControlesNumerosEquipamento_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_Numero VARCHAR(20), IN p_DataEntrada DATETIME(3),
  IN p_Sequencial INT, IN p_Estado CHAR(1), IN p_LetraInicial VARCHAR(10), IN p_NumeroSequencial INT,
  IN p_SIVPP_ResponsaveisInspecaoId CHAR(36) CHARACTER SET ascii, IN p_Motivo VARCHAR(255))
  UPDATE SIVPP_ControlesNumerosEquipamento SET Principal_EmpresasId = p_Principal_EmpresasId, Numero = p_Numero,
    DataEntrada = p_DataEntrada, Sequencial = p_Sequencial <> 0, Estado = p_Estado, LetraInicial = p_LetraInicial,
    NumeroSequencial = p_NumeroSequencial, SIVPP_ResponsaveisInspecaoId = p_SIVPP_ResponsaveisInspecaoId,
    Motivo = p_Motivo
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ControlesNumerosEquipamento_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_ControlesNumerosEquipamento WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ControlesNumerosEquipamento_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, Numero, DataEntrada, Sequencial, Estado, LetraInicial, NumeroSequencial,
    SIVPP_ResponsaveisInspecaoId, Motivo
  FROM SIVPP_ControlesNumerosEquipamento WHERE Id = p_Id//

-- Descontaminadores
CREATE OR REPLACE PROCEDURE SIVPP_Descontaminadores_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_NumeroRegistro VARCHAR(5), IN p_RazaoSocial VARCHAR(255), IN p_CNPJ VARCHAR(18), IN p_ClasseRisco VARCHAR(50),
  IN p_InicioValidade DATETIME(3), IN p_FimValidade DATETIME(3), IN p_Endereco VARCHAR(255), IN p_Bairro VARCHAR(255),
  IN p_Cidade VARCHAR(255), IN p_Estado VARCHAR(2), IN p_CEP VARCHAR(9), IN p_Ativo BOOLEAN)
  INSERT INTO SIVPP_Descontaminadores (Id, NumeroRegistro, RazaoSocial, CNPJ, ClasseRisco, InicioValidade, FimValidade,
    Endereco, Bairro, Cidade, Estado, CEP, Ativo)
  VALUES (p_Id, p_NumeroRegistro, p_RazaoSocial, p_CNPJ, p_ClasseRisco, p_InicioValidade, p_FimValidade,
    p_Endereco, p_Bairro, p_Cidade, p_Estado, p_CEP, p_Ativo)//
CREATE OR REPLACE PROCEDURE SIVPP_Descontaminadores_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_NumeroRegistro VARCHAR(5), IN p_RazaoSocial VARCHAR(255), IN p_CNPJ VARCHAR(18), IN p_ClasseRisco VARCHAR(50),
  IN p_InicioValidade DATETIME(3), IN p_FimValidade DATETIME(3), IN p_Endereco VARCHAR(255), IN p_Bairro VARCHAR(255),
  IN p_Cidade VARCHAR(255), IN p_Estado VARCHAR(2), IN p_CEP VARCHAR(9), IN p_Ativo BOOLEAN)
  UPDATE SIVPP_Descontaminadores SET NumeroRegistro = p_NumeroRegistro, RazaoSocial = p_RazaoSocial, CNPJ = p_CNPJ,
    ClasseRisco = p_ClasseRisco, InicioValidade = p_InicioValidade, FimValidade = p_FimValidade, Endereco = p_Endereco,
    Bairro = p_Bairro, Cidade = p_Cidade, Estado = p_Estado, CEP = p_CEP, Ativo = p_Ativo
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Descontaminadores_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_Descontaminadores WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Descontaminadores_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, NumeroRegistro, RazaoSocial, CNPJ, ClasseRisco, InicioValidade, FimValidade, Endereco, Bairro, Cidade,
    Estado, CEP, Ativo
  FROM SIVPP_Descontaminadores WHERE Id = p_Id//

-- Descontaminacao: Get returns the record, its compartments and its purposes (with their text).
CREATE OR REPLACE PROCEDURE SIVPP_Descontaminacao_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_InspecaoId CHAR(36) CHARACTER SET ascii, IN p_TipoDescontaminacaoId CHAR(36) CHARACTER SET ascii,
  IN p_UsuarioId CHAR(36) CHARACTER SET ascii, IN p_NumeroDescontaminacao INT, IN p_DataDescontaminacao DATETIME(3),
  IN p_Observacoes TEXT)
  INSERT INTO SIVPP_Descontaminacao (Id, InspecaoId, TipoDescontaminacaoId, UsuarioId, NumeroDescontaminacao,
    DataDescontaminacao, Observacoes)
  VALUES (p_Id, p_InspecaoId, p_TipoDescontaminacaoId, p_UsuarioId, p_NumeroDescontaminacao, p_DataDescontaminacao,
    p_Observacoes)//
CREATE OR REPLACE PROCEDURE SIVPP_Descontaminacao_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_InspecaoId CHAR(36) CHARACTER SET ascii, IN p_TipoDescontaminacaoId CHAR(36) CHARACTER SET ascii,
  IN p_UsuarioId CHAR(36) CHARACTER SET ascii, IN p_NumeroDescontaminacao INT, IN p_DataDescontaminacao DATETIME(3),
  IN p_Observacoes TEXT)
  UPDATE SIVPP_Descontaminacao SET InspecaoId = p_InspecaoId, TipoDescontaminacaoId = p_TipoDescontaminacaoId,
    UsuarioId = p_UsuarioId, NumeroDescontaminacao = p_NumeroDescontaminacao,
    DataDescontaminacao = p_DataDescontaminacao, Observacoes = p_Observacoes
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Descontaminacao_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_Descontaminacao WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Descontaminacao_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
BEGIN
  SELECT Id, InspecaoId, TipoDescontaminacaoId, UsuarioId, NumeroDescontaminacao, DataDescontaminacao, Observacoes
  FROM SIVPP_Descontaminacao WHERE Id = p_Id;
  SELECT Id, DescontaminacaoId, NumeroCompartimento, Volume, UltimoProduto, NumeroONU, ClasseRisco, PressaoVapor, Tempo,
    MassaVapor, VolumeAr, Neutralizante, NumeroLacre
  FROM SIVPP_DescontaminacaoCompartimentos WHERE DescontaminacaoId = p_Id ORDER BY NumeroCompartimento;
  SELECT d.Id, d.DescontaminacaoId, d.FinalidadeDescontaminacaoId, f.Descricao AS FinalidadeDescricao
  FROM SIVPP_DescontaminacaoFinalidades d JOIN SIVPP_FinalidadeDescontaminacao f ON f.Id = d.FinalidadeDescontaminacaoId
  WHERE d.DescontaminacaoId = p_Id ORDER BY f.Descricao;
END//
CREATE OR REPLACE PROCEDURE SIVPP_Descontaminacao_GetProximoNumero()
  SELECT COALESCE(MAX(NumeroDescontaminacao), 0) + 1 AS ProximoNumero FROM SIVPP_Descontaminacao//

CREATE OR REPLACE PROCEDURE SIVPP_DescontaminacaoCompartimentos_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_DescontaminacaoId CHAR(36) CHARACTER SET ascii, IN p_NumeroCompartimento INT, IN p_Volume VARCHAR(20),
  IN p_UltimoProduto VARCHAR(20), IN p_NumeroONU VARCHAR(20), IN p_ClasseRisco VARCHAR(20), IN p_PressaoVapor VARCHAR(20),
  IN p_Tempo VARCHAR(20), IN p_MassaVapor VARCHAR(20), IN p_VolumeAr VARCHAR(20), IN p_Neutralizante VARCHAR(20),
  IN p_NumeroLacre VARCHAR(20))
  INSERT INTO SIVPP_DescontaminacaoCompartimentos (Id, DescontaminacaoId, NumeroCompartimento, Volume, UltimoProduto,
    NumeroONU, ClasseRisco, PressaoVapor, Tempo, MassaVapor, VolumeAr, Neutralizante, NumeroLacre)
  VALUES (p_Id, p_DescontaminacaoId, p_NumeroCompartimento, p_Volume, p_UltimoProduto, p_NumeroONU, p_ClasseRisco,
    p_PressaoVapor, p_Tempo, p_MassaVapor, p_VolumeAr, p_Neutralizante, p_NumeroLacre)//
CREATE OR REPLACE PROCEDURE SIVPP_DescontaminacaoCompartimentos_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_DescontaminacaoId CHAR(36) CHARACTER SET ascii, IN p_NumeroCompartimento INT, IN p_Volume VARCHAR(20),
  IN p_UltimoProduto VARCHAR(20), IN p_NumeroONU VARCHAR(20), IN p_ClasseRisco VARCHAR(20), IN p_PressaoVapor VARCHAR(20),
  IN p_Tempo VARCHAR(20), IN p_MassaVapor VARCHAR(20), IN p_VolumeAr VARCHAR(20), IN p_Neutralizante VARCHAR(20),
  IN p_NumeroLacre VARCHAR(20))
  UPDATE SIVPP_DescontaminacaoCompartimentos SET DescontaminacaoId = p_DescontaminacaoId,
    NumeroCompartimento = p_NumeroCompartimento, Volume = p_Volume, UltimoProduto = p_UltimoProduto,
    NumeroONU = p_NumeroONU, ClasseRisco = p_ClasseRisco, PressaoVapor = p_PressaoVapor, Tempo = p_Tempo,
    MassaVapor = p_MassaVapor, VolumeAr = p_VolumeAr, Neutralizante = p_Neutralizante, NumeroLacre = p_NumeroLacre
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DescontaminacaoCompartimentos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_DescontaminacaoCompartimentos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DescontaminacaoCompartimentos_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, DescontaminacaoId, NumeroCompartimento, Volume, UltimoProduto, NumeroONU, ClasseRisco, PressaoVapor, Tempo,
    MassaVapor, VolumeAr, Neutralizante, NumeroLacre
  FROM SIVPP_DescontaminacaoCompartimentos WHERE Id = p_Id//

CREATE OR REPLACE PROCEDURE SIVPP_DescontaminacaoFinalidades_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_DescontaminacaoId CHAR(36) CHARACTER SET ascii, IN p_FinalidadeDescontaminacaoId CHAR(36) CHARACTER SET ascii)
  INSERT INTO SIVPP_DescontaminacaoFinalidades (Id, DescontaminacaoId, FinalidadeDescontaminacaoId)
  VALUES (p_Id, p_DescontaminacaoId, p_FinalidadeDescontaminacaoId)//
CREATE OR REPLACE PROCEDURE SIVPP_DescontaminacaoFinalidades_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_DescontaminacaoId CHAR(36) CHARACTER SET ascii, IN p_FinalidadeDescontaminacaoId CHAR(36) CHARACTER SET ascii)
  UPDATE SIVPP_DescontaminacaoFinalidades SET DescontaminacaoId = p_DescontaminacaoId,
    FinalidadeDescontaminacaoId = p_FinalidadeDescontaminacaoId
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DescontaminacaoFinalidades_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_DescontaminacaoFinalidades WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DescontaminacaoFinalidades_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT d.Id, d.DescontaminacaoId, d.FinalidadeDescontaminacaoId, f.Descricao AS FinalidadeDescricao
  FROM SIVPP_DescontaminacaoFinalidades d JOIN SIVPP_FinalidadeDescontaminacao f ON f.Id = d.FinalidadeDescontaminacaoId
  WHERE d.Id = p_Id//

-- Inspecoes: Get takes an inspection id, or an OS item id (its latest inspection).
CREATE OR REPLACE PROCEDURE SIVPP_Inspecoes_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_SIVPP_OrdemServicoItemId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_UsuarioConclusaoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_UsuarioAberturaId CHAR(36) CHARACTER SET
    ascii, IN p_AberturaDataHora DATETIME(3), IN p_ConclusaoDataHora DATETIME(3), IN p_Situacao VARCHAR(2), IN
    p_Aprovado BOOLEAN, IN p_CriadoVersaoPonta VARCHAR(50), IN p_DocumentoEmitidoWS BOOLEAN, IN
    p_DocumentoEmitidoDataHora DATETIME(3), IN p_LaudoNumero VARCHAR(20), IN p_LaudoDigitoVerificador VARCHAR(5),
    IN p_MotivoCancelamento VARCHAR(255), IN p_PendenteCancelamentoWS BOOLEAN, IN p_NomeUsuarioImpressao
    VARCHAR(255), IN p_VideosValidados BOOLEAN, IN p_VideosValidadosDataHora DATETIME(3), IN
    p_VideosValidadosUsuarioId CHAR(36) CHARACTER SET ascii)
  INSERT INTO SIVPP_Inspecoes (Id, SIVPP_OrdemServicoItemId, SIVPP_UsuarioConclusaoId, SIVPP_UsuarioAberturaId, AberturaDataHora,
    ConclusaoDataHora, Situacao, Aprovado, CriadoVersaoPonta, DocumentoEmitidoWS, DocumentoEmitidoDataHora,
    LaudoNumero, LaudoDigitoVerificador, MotivoCancelamento, PendenteCancelamentoWS, NomeUsuarioImpressao,
    VideosValidados, VideosValidadosDataHora, VideosValidadosUsuarioId)
  VALUES (p_Id, p_SIVPP_OrdemServicoItemId, p_SIVPP_UsuarioConclusaoId, p_SIVPP_UsuarioAberturaId, p_AberturaDataHora,
    p_ConclusaoDataHora, p_Situacao, p_Aprovado, p_CriadoVersaoPonta, p_DocumentoEmitidoWS,
    p_DocumentoEmitidoDataHora, p_LaudoNumero, p_LaudoDigitoVerificador, p_MotivoCancelamento,
    p_PendenteCancelamentoWS, p_NomeUsuarioImpressao, p_VideosValidados, p_VideosValidadosDataHora,
    p_VideosValidadosUsuarioId)//
CREATE OR REPLACE PROCEDURE SIVPP_Inspecoes_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_Inspecoes WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Inspecoes_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_SIVPP_OrdemServicoItemId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_UsuarioConclusaoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_UsuarioAberturaId CHAR(36) CHARACTER SET
    ascii, IN p_AberturaDataHora DATETIME(3), IN p_ConclusaoDataHora DATETIME(3), IN p_Situacao VARCHAR(2), IN
    p_Aprovado BOOLEAN, IN p_DocumentoEmitidoWS BOOLEAN, IN p_DocumentoEmitidoDataHora DATETIME(3), IN
    p_LaudoNumero VARCHAR(20), IN p_LaudoDigitoVerificador VARCHAR(5), IN p_MotivoCancelamento VARCHAR(255), IN
    p_PendenteCancelamentoWS BOOLEAN, IN p_NomeUsuarioImpressao VARCHAR(255), IN p_VideosValidados BOOLEAN, IN
    p_VideosValidadosDataHora DATETIME(3), IN p_VideosValidadosUsuarioId CHAR(36) CHARACTER SET ascii)
  UPDATE SIVPP_Inspecoes SET SIVPP_OrdemServicoItemId = p_SIVPP_OrdemServicoItemId, SIVPP_UsuarioConclusaoId = p_SIVPP_UsuarioConclusaoId,
    SIVPP_UsuarioAberturaId = p_SIVPP_UsuarioAberturaId, AberturaDataHora = p_AberturaDataHora, ConclusaoDataHora
    = p_ConclusaoDataHora, Situacao = p_Situacao, Aprovado = p_Aprovado, DocumentoEmitidoWS =
    p_DocumentoEmitidoWS, DocumentoEmitidoDataHora = p_DocumentoEmitidoDataHora, LaudoNumero = p_LaudoNumero,
    LaudoDigitoVerificador = p_LaudoDigitoVerificador, MotivoCancelamento = p_MotivoCancelamento,
    PendenteCancelamentoWS = p_PendenteCancelamentoWS, NomeUsuarioImpressao = p_NomeUsuarioImpressao,
    VideosValidados = p_VideosValidados, VideosValidadosDataHora = p_VideosValidadosDataHora,
    VideosValidadosUsuarioId = p_VideosValidadosUsuarioId
  WHERE Id = p_Id//

-- InspecoesMensagemEmissao
CREATE OR REPLACE PROCEDURE SIVPP_InspecoesMensagemEmissao_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii, IN p_Codigo INT, IN
    p_Descricao TEXT, IN p_Exception TEXT, IN p_MensagemTipo VARCHAR(10), IN p_ResourceValue VARCHAR(255), IN
    p_Severidade INT, IN p_StackTrace TEXT, IN p_Sucesso BOOLEAN, IN p_RegistroDataHora DATETIME(3))
  INSERT INTO SIVPP_InspecoesMensagemEmissao (Id, SIVPP_InspecaoId, Codigo, Descricao, Exception, MensagemTipo, ResourceValue, Severidade, StackTrace,
    Sucesso, RegistroDataHora)
  VALUES (p_Id, p_SIVPP_InspecaoId, p_Codigo, p_Descricao, p_Exception, p_MensagemTipo, p_ResourceValue, p_Severidade,
    p_StackTrace, p_Sucesso, p_RegistroDataHora)//
CREATE OR REPLACE PROCEDURE SIVPP_InspecoesMensagemEmissao_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii, IN p_Codigo INT, IN
    p_Descricao TEXT, IN p_Exception TEXT, IN p_MensagemTipo VARCHAR(10), IN p_ResourceValue VARCHAR(255), IN
    p_Severidade INT, IN p_StackTrace TEXT, IN p_Sucesso BOOLEAN, IN p_RegistroDataHora DATETIME(3))
  UPDATE SIVPP_InspecoesMensagemEmissao SET SIVPP_InspecaoId = p_SIVPP_InspecaoId, Codigo = p_Codigo, Descricao = p_Descricao, Exception = p_Exception,
    MensagemTipo = p_MensagemTipo, ResourceValue = p_ResourceValue, Severidade = p_Severidade, StackTrace =
    p_StackTrace, Sucesso = p_Sucesso, RegistroDataHora = p_RegistroDataHora
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_InspecoesMensagemEmissao_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_InspecoesMensagemEmissao WHERE Id = p_Id//

-- CIPP: Get returns the certificate and its product groups.
CREATE OR REPLACE PROCEDURE SIVPP_CIPP_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasLlId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET ascii, IN p_Principal_ContatosProprietarioId CHAR(36)
    CHARACTER SET ascii, IN p_NumeroCIPP VARCHAR(20), IN p_NumeroCIPPAnterior VARCHAR(20), IN
    p_SIVPP_ResponsaveisInspecaoRTId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_ResponsaveisInspecaoInsId CHAR(36)
    CHARACTER SET ascii, IN p_DataInspecao DATETIME(3), IN p_DataProximaInspecao DATETIME(3), IN p_NumeroRNC
    VARCHAR(20), IN p_NumeroLacre VARCHAR(20), IN p_FrotaNumero VARCHAR(20), IN p_NumeroFilme VARCHAR(20), IN
    p_Poses INT, IN p_CertificadoDescontaminacaoNumero VARCHAR(50), IN p_CertificadoDescontaminacaoDataEmissao
    DATETIME(3), IN p_DescontaminadorNome VARCHAR(255), IN p_NumeroCIV VARCHAR(20), IN p_Observacao TEXT, IN
    p_DataVencimento DATETIME(3), IN p_Normas VARCHAR(50), IN p_Grupos VARCHAR(50), IN p_PrimeiraInspecao BOOLEAN,
    IN p_IsentoCIV BOOLEAN, IN p_MotivoTrocaValidade VARCHAR(255), IN p_CriadoVersaoPonta VARCHAR(50))
  INSERT INTO SIVPP_CIPP (Id, Principal_EmpresasLlId, SIVPP_InspecaoId, SIVPP_OrdensServicoId, SIVPP_OrdensServicoItensId,
    Principal_ContatosProprietarioId, NumeroCIPP, NumeroCIPPAnterior, SIVPP_ResponsaveisInspecaoRTId,
    SIVPP_ResponsaveisInspecaoInsId, DataInspecao, DataProximaInspecao, NumeroRNC, NumeroLacre, FrotaNumero,
    NumeroFilme, Poses, CertificadoDescontaminacaoNumero, CertificadoDescontaminacaoDataEmissao,
    DescontaminadorNome, NumeroCIV, Observacao, DataVencimento, Normas, Grupos, PrimeiraInspecao, IsentoCIV,
    MotivoTrocaValidade, CriadoVersaoPonta)
  VALUES (p_Id, p_Principal_EmpresasLlId, p_SIVPP_InspecaoId, p_SIVPP_OrdensServicoId, p_SIVPP_OrdensServicoItensId,
    p_Principal_ContatosProprietarioId, p_NumeroCIPP, p_NumeroCIPPAnterior, p_SIVPP_ResponsaveisInspecaoRTId,
    p_SIVPP_ResponsaveisInspecaoInsId, p_DataInspecao, p_DataProximaInspecao, p_NumeroRNC, p_NumeroLacre,
    p_FrotaNumero, p_NumeroFilme, p_Poses, p_CertificadoDescontaminacaoNumero,
    p_CertificadoDescontaminacaoDataEmissao, p_DescontaminadorNome, p_NumeroCIV, p_Observacao, p_DataVencimento,
    p_Normas, p_Grupos, p_PrimeiraInspecao, p_IsentoCIV, p_MotivoTrocaValidade, p_CriadoVersaoPonta)//
CREATE OR REPLACE PROCEDURE SIVPP_CIPP_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasLlId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET ascii, IN p_Principal_ContatosProprietarioId CHAR(36)
    CHARACTER SET ascii, IN p_NumeroCIPP VARCHAR(20), IN p_NumeroCIPPAnterior VARCHAR(20), IN
    p_SIVPP_ResponsaveisInspecaoRTId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_ResponsaveisInspecaoInsId CHAR(36)
    CHARACTER SET ascii, IN p_DataInspecao DATETIME(3), IN p_DataProximaInspecao DATETIME(3), IN p_NumeroRNC
    VARCHAR(20), IN p_NumeroLacre VARCHAR(20), IN p_FrotaNumero VARCHAR(20), IN p_NumeroFilme VARCHAR(20), IN
    p_Poses INT, IN p_CertificadoDescontaminacaoNumero VARCHAR(50), IN p_CertificadoDescontaminacaoDataEmissao
    DATETIME(3), IN p_DescontaminadorNome VARCHAR(255), IN p_NumeroCIV VARCHAR(20), IN p_Observacao TEXT, IN
    p_DataVencimento DATETIME(3), IN p_Normas VARCHAR(50), IN p_Grupos VARCHAR(50), IN p_PrimeiraInspecao BOOLEAN,
    IN p_IsentoCIV BOOLEAN, IN p_MotivoTrocaValidade VARCHAR(255))
  UPDATE SIVPP_CIPP SET Principal_EmpresasLlId = p_Principal_EmpresasLlId, SIVPP_InspecaoId = p_SIVPP_InspecaoId,
    SIVPP_OrdensServicoId = p_SIVPP_OrdensServicoId, SIVPP_OrdensServicoItensId = p_SIVPP_OrdensServicoItensId,
    Principal_ContatosProprietarioId = p_Principal_ContatosProprietarioId, NumeroCIPP = p_NumeroCIPP,
    NumeroCIPPAnterior = p_NumeroCIPPAnterior, SIVPP_ResponsaveisInspecaoRTId = p_SIVPP_ResponsaveisInspecaoRTId,
    SIVPP_ResponsaveisInspecaoInsId = p_SIVPP_ResponsaveisInspecaoInsId, DataInspecao = p_DataInspecao,
    DataProximaInspecao = p_DataProximaInspecao, NumeroRNC = p_NumeroRNC, NumeroLacre = p_NumeroLacre, FrotaNumero
    = p_FrotaNumero, NumeroFilme = p_NumeroFilme, Poses = p_Poses, CertificadoDescontaminacaoNumero =
    p_CertificadoDescontaminacaoNumero, CertificadoDescontaminacaoDataEmissao =
    p_CertificadoDescontaminacaoDataEmissao, DescontaminadorNome = p_DescontaminadorNome, NumeroCIV = p_NumeroCIV,
    Observacao = p_Observacao, DataVencimento = p_DataVencimento, Normas = p_Normas, Grupos = p_Grupos,
    PrimeiraInspecao = p_PrimeiraInspecao, IsentoCIV = p_IsentoCIV, MotivoTrocaValidade = p_MotivoTrocaValidade
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_CIPP_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_CIPP WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_CIPPGruposProdutos_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_SIVPP_CIPPId CHAR(36) CHARACTER SET ascii, IN p_Grupo VARCHAR(50))
  INSERT INTO SIVPP_CIPPGruposProdutos (Id, SIVPP_CIPPId, Grupo) VALUES (p_Id, p_SIVPP_CIPPId, p_Grupo)//
CREATE OR REPLACE PROCEDURE SIVPP_CIPPGruposProdutos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_CIPPGruposProdutos WHERE Id = p_Id//

-- Second copies
CREATE OR REPLACE PROCEDURE SIVPP_CIPPSegundasVias_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET ascii,
    IN p_SIVPP_UsuariosId CHAR(36) CHARACTER SET ascii, IN p_CIPPNumeroAntigo VARCHAR(20), IN p_CIPPNovoNumero
    VARCHAR(20), IN p_MotivoReemissao VARCHAR(255), IN p_DataAlteracao DATETIME(3))
  INSERT INTO SIVPP_CIPPSegundasVias (Id, Principal_EmpresasId, SIVPP_InspecaoId, SIVPP_OrdensServicoItensId, SIVPP_UsuariosId, CIPPNumeroAntigo,
    CIPPNovoNumero, MotivoReemissao, DataAlteracao)
  VALUES (p_Id, p_Principal_EmpresasId, p_SIVPP_InspecaoId, p_SIVPP_OrdensServicoItensId, p_SIVPP_UsuariosId,
    p_CIPPNumeroAntigo, p_CIPPNovoNumero, p_MotivoReemissao, p_DataAlteracao)//
CREATE OR REPLACE PROCEDURE SIVPP_CIPPSegundasVias_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET ascii,
    IN p_SIVPP_UsuariosId CHAR(36) CHARACTER SET ascii, IN p_CIPPNumeroAntigo VARCHAR(20), IN p_CIPPNovoNumero
    VARCHAR(20), IN p_MotivoReemissao VARCHAR(255), IN p_DataAlteracao DATETIME(3))
  UPDATE SIVPP_CIPPSegundasVias SET Principal_EmpresasId = p_Principal_EmpresasId, SIVPP_InspecaoId = p_SIVPP_InspecaoId,
    SIVPP_OrdensServicoItensId = p_SIVPP_OrdensServicoItensId, SIVPP_UsuariosId = p_SIVPP_UsuariosId,
    CIPPNumeroAntigo = p_CIPPNumeroAntigo, CIPPNovoNumero = p_CIPPNovoNumero, MotivoReemissao = p_MotivoReemissao,
    DataAlteracao = p_DataAlteracao
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_CIPPSegundasVias_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_CIPPSegundasVias WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_CIVSegundasVias_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET ascii,
    IN p_SIVPP_UsuariosId CHAR(36) CHARACTER SET ascii, IN p_CIVNumeroAntigo VARCHAR(20), IN p_CIVNovoNumero
    VARCHAR(20), IN p_MotivoReemissao VARCHAR(255), IN p_DataAlteracao DATETIME(3))
  INSERT INTO SIVPP_CIVSegundasVias (Id, Principal_EmpresasId, SIVPP_InspecaoId, SIVPP_OrdensServicoItensId, SIVPP_UsuariosId, CIVNumeroAntigo,
    CIVNovoNumero, MotivoReemissao, DataAlteracao)
  VALUES (p_Id, p_Principal_EmpresasId, p_SIVPP_InspecaoId, p_SIVPP_OrdensServicoItensId, p_SIVPP_UsuariosId,
    p_CIVNumeroAntigo, p_CIVNovoNumero, p_MotivoReemissao, p_DataAlteracao)//
CREATE OR REPLACE PROCEDURE SIVPP_CIVSegundasVias_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET ascii,
    IN p_SIVPP_UsuariosId CHAR(36) CHARACTER SET ascii, IN p_CIVNumeroAntigo VARCHAR(20), IN p_CIVNovoNumero
    VARCHAR(20), IN p_MotivoReemissao VARCHAR(255), IN p_DataAlteracao DATETIME(3))
  UPDATE SIVPP_CIVSegundasVias SET Principal_EmpresasId = p_Principal_EmpresasId, SIVPP_InspecaoId = p_SIVPP_InspecaoId,
    SIVPP_OrdensServicoItensId = p_SIVPP_OrdensServicoItensId, SIVPP_UsuariosId = p_SIVPP_UsuariosId,
    CIVNumeroAntigo = p_CIVNumeroAntigo, CIVNovoNumero = p_CIVNovoNumero, MotivoReemissao = p_MotivoReemissao,
    DataAlteracao = p_DataAlteracao
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_CIVSegundasVias_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_CIVSegundasVias WHERE Id = p_Id//

-- CIV
CREATE OR REPLACE PROCEDURE SIVPP_CIV_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET ascii, IN p_Principal_ContatosProprietarioId CHAR(36)
    CHARACTER SET ascii, IN p_NumeroCIV VARCHAR(20), IN p_FrotaNumero VARCHAR(20), IN p_DataVencimento
    DATETIME(3), IN p_DataInspecao DATETIME(3), IN p_DataEmissao DATETIME(3), IN p_DocumentoReferenciaNome
    VARCHAR(255), IN p_SIVPP_ResponsaveisInspecaoInsId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_ResponsaveisInspecaoRTId CHAR(36) CHARACTER SET ascii, IN p_Observacao TEXT, IN p_CriadoVersaoPonta
    VARCHAR(50), IN p_MotivoTrocaValidade VARCHAR(255))
  INSERT INTO SIVPP_CIV (Id, Principal_EmpresasId, SIVPP_InspecaoId, SIVPP_OrdensServicoId, SIVPP_OrdensServicoItensId,
    Principal_ContatosProprietarioId, NumeroCIV, FrotaNumero, DataVencimento, DataInspecao, DataEmissao,
    DocumentoReferenciaNome, SIVPP_ResponsaveisInspecaoInsId, SIVPP_ResponsaveisInspecaoRTId, Observacao,
    CriadoVersaoPonta, MotivoTrocaValidade)
  VALUES (p_Id, p_Principal_EmpresasId, p_SIVPP_InspecaoId, p_SIVPP_OrdensServicoId, p_SIVPP_OrdensServicoItensId,
    p_Principal_ContatosProprietarioId, p_NumeroCIV, p_FrotaNumero, p_DataVencimento, p_DataInspecao,
    p_DataEmissao, p_DocumentoReferenciaNome, p_SIVPP_ResponsaveisInspecaoInsId, p_SIVPP_ResponsaveisInspecaoRTId,
    p_Observacao, p_CriadoVersaoPonta, p_MotivoTrocaValidade)//
CREATE OR REPLACE PROCEDURE SIVPP_CIV_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_CIV WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_CIV_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET ascii, IN p_Principal_ContatosProprietarioId CHAR(36)
    CHARACTER SET ascii, IN p_NumeroCIV VARCHAR(20), IN p_FrotaNumero VARCHAR(20), IN p_DataVencimento
    DATETIME(3), IN p_DataInspecao DATETIME(3), IN p_DataEmissao DATETIME(3), IN p_DocumentoReferenciaNome
    VARCHAR(255), IN p_SIVPP_ResponsaveisInspecaoInsId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_ResponsaveisInspecaoRTId CHAR(36) CHARACTER SET ascii, IN p_Observacao TEXT, IN p_MotivoTrocaValidade
    VARCHAR(255))
  UPDATE SIVPP_CIV SET Principal_EmpresasId = p_Principal_EmpresasId, SIVPP_InspecaoId = p_SIVPP_InspecaoId, SIVPP_OrdensServicoId =
    p_SIVPP_OrdensServicoId, SIVPP_OrdensServicoItensId = p_SIVPP_OrdensServicoItensId,
    Principal_ContatosProprietarioId = p_Principal_ContatosProprietarioId, NumeroCIV = p_NumeroCIV, FrotaNumero =
    p_FrotaNumero, DataVencimento = p_DataVencimento, DataInspecao = p_DataInspecao, DataEmissao = p_DataEmissao,
    DocumentoReferenciaNome = p_DocumentoReferenciaNome, SIVPP_ResponsaveisInspecaoInsId =
    p_SIVPP_ResponsaveisInspecaoInsId, SIVPP_ResponsaveisInspecaoRTId = p_SIVPP_ResponsaveisInspecaoRTId,
    Observacao = p_Observacao, MotivoTrocaValidade = p_MotivoTrocaValidade
  WHERE Id = p_Id//

-- Non-conformity reports (RNC): the CIPP one's Get also returns its non-conformities.
CREATE OR REPLACE PROCEDURE SIVPP_DadosRNCCIPP_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET
    ascii, IN p_CarimboInspetor TEXT, IN p_CarimboResponsavelTecnico TEXT, IN p_DataEmissao DATETIME(3), IN
    p_Numero VARCHAR(50), IN p_CippNumero VARCHAR(20), IN p_VeiculoPlaca VARCHAR(10), IN p_VeiculoPlacaAguardando
    BOOLEAN, IN p_EspessuraMinimaLocalizacao VARCHAR(255), IN p_LocalMedidasNoRelatorio BOOLEAN, IN
    p_InspecaoRepresentanteNome VARCHAR(255), IN p_InspecaoLocalidadeData VARCHAR(255), IN
    p_ReinspecaoRepresentanteNome VARCHAR(255), IN p_ReinspecaoLocalidadeData VARCHAR(255), IN p_Observacao TEXT,
    IN p_DocumentoImpresso BOOLEAN, IN p_InspecaoId CHAR(36) CHARACTER SET ascii)
  INSERT INTO SIVPP_DadosRNCCIPP (Id, Principal_EmpresasId, SIVPP_OrdensServicoId, SIVPP_OrdensServicoItensId, CarimboInspetor,
    CarimboResponsavelTecnico, DataEmissao, Numero, CippNumero, VeiculoPlaca, VeiculoPlacaAguardando,
    EspessuraMinimaLocalizacao, LocalMedidasNoRelatorio, InspecaoRepresentanteNome, InspecaoLocalidadeData,
    ReinspecaoRepresentanteNome, ReinspecaoLocalidadeData, Observacao, DocumentoImpresso, InspecaoId)
  VALUES (p_Id, p_Principal_EmpresasId, p_SIVPP_OrdensServicoId, p_SIVPP_OrdensServicoItensId, p_CarimboInspetor,
    p_CarimboResponsavelTecnico, p_DataEmissao, p_Numero, p_CippNumero, p_VeiculoPlaca, p_VeiculoPlacaAguardando,
    p_EspessuraMinimaLocalizacao, p_LocalMedidasNoRelatorio, p_InspecaoRepresentanteNome,
    p_InspecaoLocalidadeData, p_ReinspecaoRepresentanteNome, p_ReinspecaoLocalidadeData, p_Observacao,
    p_DocumentoImpresso, p_InspecaoId)//
CREATE OR REPLACE PROCEDURE SIVPP_DadosRNCCIPP_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET
    ascii, IN p_CarimboInspetor TEXT, IN p_CarimboResponsavelTecnico TEXT, IN p_DataEmissao DATETIME(3), IN
    p_Numero VARCHAR(50), IN p_CippNumero VARCHAR(20), IN p_VeiculoPlaca VARCHAR(10), IN p_VeiculoPlacaAguardando
    BOOLEAN, IN p_EspessuraMinimaLocalizacao VARCHAR(255), IN p_LocalMedidasNoRelatorio BOOLEAN, IN
    p_InspecaoRepresentanteNome VARCHAR(255), IN p_InspecaoLocalidadeData VARCHAR(255), IN
    p_ReinspecaoRepresentanteNome VARCHAR(255), IN p_ReinspecaoLocalidadeData VARCHAR(255), IN p_Observacao TEXT,
    IN p_DocumentoImpresso BOOLEAN, IN p_InspecaoId CHAR(36) CHARACTER SET ascii)
  UPDATE SIVPP_DadosRNCCIPP SET Principal_EmpresasId = p_Principal_EmpresasId, SIVPP_OrdensServicoId = p_SIVPP_OrdensServicoId,
    SIVPP_OrdensServicoItensId = p_SIVPP_OrdensServicoItensId, CarimboInspetor = p_CarimboInspetor,
    CarimboResponsavelTecnico = p_CarimboResponsavelTecnico, DataEmissao = p_DataEmissao, Numero = p_Numero,
    CippNumero = p_CippNumero, VeiculoPlaca = p_VeiculoPlaca, VeiculoPlacaAguardando = p_VeiculoPlacaAguardando,
    EspessuraMinimaLocalizacao = p_EspessuraMinimaLocalizacao, LocalMedidasNoRelatorio =
    p_LocalMedidasNoRelatorio, InspecaoRepresentanteNome = p_InspecaoRepresentanteNome, InspecaoLocalidadeData =
    p_InspecaoLocalidadeData, ReinspecaoRepresentanteNome = p_ReinspecaoRepresentanteNome,
    ReinspecaoLocalidadeData = p_ReinspecaoLocalidadeData, Observacao = p_Observacao, DocumentoImpresso =
    p_DocumentoImpresso, InspecaoId = p_InspecaoId
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DadosRNCCIPP_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_DadosRNCCIPP WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DadosRncNaoConformidades_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_SIVPP_DadosRNCCIPPId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_NaoConformidadesId CHAR(36) CHARACTER SET ascii, IN p_DescricaoAdicional TEXT, IN p_Disposicao TEXT,
    IN p_DocumentoInspecao VARCHAR(255))
  INSERT INTO SIVPP_DadosRncNaoConformidades (Id, SIVPP_DadosRNCCIPPId, SIVPP_NaoConformidadesId, DescricaoAdicional, Disposicao, DocumentoInspecao)
  VALUES (p_Id, p_SIVPP_DadosRNCCIPPId, p_SIVPP_NaoConformidadesId, p_DescricaoAdicional, p_Disposicao,
    p_DocumentoInspecao)//
CREATE OR REPLACE PROCEDURE SIVPP_DadosRncNaoConformidades_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_SIVPP_DadosRNCCIPPId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_NaoConformidadesId CHAR(36) CHARACTER SET ascii, IN p_DescricaoAdicional TEXT, IN p_Disposicao TEXT,
    IN p_DocumentoInspecao VARCHAR(255))
  UPDATE SIVPP_DadosRncNaoConformidades SET SIVPP_DadosRNCCIPPId = p_SIVPP_DadosRNCCIPPId, SIVPP_NaoConformidadesId = p_SIVPP_NaoConformidadesId,
    DescricaoAdicional = p_DescricaoAdicional, Disposicao = p_Disposicao, DocumentoInspecao = p_DocumentoInspecao
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DadosRncNaoConformidades_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_DadosRncNaoConformidades WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DadosRNCCIV_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET
    ascii, IN p_DataEmissao DATETIME(3), IN p_CivNumero VARCHAR(20), IN p_SIVPP_NaoConformidadesId CHAR(36)
    CHARACTER SET ascii, IN p_DescricaoAdicional TEXT, IN p_Disposicao TEXT, IN p_InspecaoId CHAR(36) CHARACTER
    SET ascii)
  INSERT INTO SIVPP_DadosRNCCIV (Id, Principal_EmpresasId, SIVPP_OrdensServicoId, SIVPP_OrdensServicoItensId, DataEmissao, CivNumero,
    SIVPP_NaoConformidadesId, DescricaoAdicional, Disposicao, InspecaoId)
  VALUES (p_Id, p_Principal_EmpresasId, p_SIVPP_OrdensServicoId, p_SIVPP_OrdensServicoItensId, p_DataEmissao,
    p_CivNumero, p_SIVPP_NaoConformidadesId, p_DescricaoAdicional, p_Disposicao, p_InspecaoId)//
CREATE OR REPLACE PROCEDURE SIVPP_DadosRNCCIV_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN
    p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_OrdensServicoItensId CHAR(36) CHARACTER SET
    ascii, IN p_DataEmissao DATETIME(3), IN p_CivNumero VARCHAR(20), IN p_SIVPP_NaoConformidadesId CHAR(36)
    CHARACTER SET ascii, IN p_DescricaoAdicional TEXT, IN p_Disposicao TEXT, IN p_InspecaoId CHAR(36) CHARACTER
    SET ascii)
  UPDATE SIVPP_DadosRNCCIV SET Principal_EmpresasId = p_Principal_EmpresasId, SIVPP_OrdensServicoId = p_SIVPP_OrdensServicoId,
    SIVPP_OrdensServicoItensId = p_SIVPP_OrdensServicoItensId, DataEmissao = p_DataEmissao, CivNumero =
    p_CivNumero, SIVPP_NaoConformidadesId = p_SIVPP_NaoConformidadesId, DescricaoAdicional = p_DescricaoAdicional,
    Disposicao = p_Disposicao, InspecaoId = p_InspecaoId
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DadosRNCCIV_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_DadosRNCCIV WHERE Id = p_Id//

-- Gets
CREATE OR REPLACE PROCEDURE SIVPP_InspecoesMensagemEmissao_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, SIVPP_InspecaoId, Codigo, Descricao, Exception, MensagemTipo, ResourceValue, Severidade, StackTrace,
    Sucesso, RegistroDataHora
  FROM SIVPP_InspecoesMensagemEmissao WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_CIPPSegundasVias_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, SIVPP_InspecaoId, SIVPP_OrdensServicoItensId, SIVPP_UsuariosId, CIPPNumeroAntigo,
    CIPPNovoNumero, MotivoReemissao, DataAlteracao
  FROM SIVPP_CIPPSegundasVias WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_CIVSegundasVias_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, SIVPP_InspecaoId, SIVPP_OrdensServicoItensId, SIVPP_UsuariosId, CIVNumeroAntigo,
    CIVNovoNumero, MotivoReemissao, DataAlteracao
  FROM SIVPP_CIVSegundasVias WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_CIV_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, SIVPP_InspecaoId, SIVPP_OrdensServicoId, SIVPP_OrdensServicoItensId,
    Principal_ContatosProprietarioId, NumeroCIV, FrotaNumero, DataVencimento, DataInspecao, DataEmissao,
    DocumentoReferenciaNome, SIVPP_ResponsaveisInspecaoInsId, SIVPP_ResponsaveisInspecaoRTId, Observacao,
    MotivoTrocaValidade
  FROM SIVPP_CIV WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DadosRNCCIV_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, SIVPP_OrdensServicoId, SIVPP_OrdensServicoItensId, DataEmissao, CivNumero,
    SIVPP_NaoConformidadesId, DescricaoAdicional, Disposicao, InspecaoId
  FROM SIVPP_DadosRNCCIV WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Inspecoes_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, SIVPP_OrdemServicoItemId, SIVPP_UsuarioConclusaoId, SIVPP_UsuarioAberturaId, AberturaDataHora,
    ConclusaoDataHora, Situacao, Aprovado, DocumentoEmitidoWS, DocumentoEmitidoDataHora, LaudoNumero,
    LaudoDigitoVerificador, MotivoCancelamento, PendenteCancelamentoWS, NomeUsuarioImpressao, VideosValidados,
    VideosValidadosDataHora, VideosValidadosUsuarioId
  FROM SIVPP_Inspecoes WHERE p_Id IN (Id, SIVPP_OrdemServicoItemId)
  ORDER BY Id = p_Id DESC, AberturaDataHora DESC LIMIT 1//
CREATE OR REPLACE PROCEDURE SIVPP_CIPP_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
BEGIN
  SELECT Id, Principal_EmpresasLlId, SIVPP_InspecaoId, SIVPP_OrdensServicoId, SIVPP_OrdensServicoItensId,
    Principal_ContatosProprietarioId, NumeroCIPP, NumeroCIPPAnterior, SIVPP_ResponsaveisInspecaoRTId,
    SIVPP_ResponsaveisInspecaoInsId, DataInspecao, DataProximaInspecao, NumeroRNC, NumeroLacre, FrotaNumero,
    NumeroFilme, Poses, CertificadoDescontaminacaoNumero, CertificadoDescontaminacaoDataEmissao, DescontaminadorNome,
    NumeroCIV, Observacao, DataVencimento, Normas, Grupos, PrimeiraInspecao, IsentoCIV, MotivoTrocaValidade
  FROM SIVPP_CIPP WHERE Id = p_Id;
  SELECT Id, Grupo FROM SIVPP_CIPPGruposProdutos WHERE SIVPP_CIPPId = p_Id ORDER BY Grupo;
END//
CREATE OR REPLACE PROCEDURE SIVPP_DadosRNCCIPP_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
BEGIN
  SELECT Id, Principal_EmpresasId, SIVPP_OrdensServicoId, SIVPP_OrdensServicoItensId, CarimboInspetor,
    CarimboResponsavelTecnico, DataEmissao, Numero, CippNumero, VeiculoPlaca, VeiculoPlacaAguardando,
    EspessuraMinimaLocalizacao, LocalMedidasNoRelatorio, InspecaoRepresentanteNome, InspecaoLocalidadeData,
    ReinspecaoRepresentanteNome, ReinspecaoLocalidadeData, Observacao, DocumentoImpresso, InspecaoId, InspetorNome,
    ResponsavelTecnicoNome
  FROM SIVPP_DadosRNCCIPP_View WHERE Id = p_Id;
  SELECT n.Id, n.SIVPP_DadosRNCCIPPId, n.SIVPP_NaoConformidadesId, n.DescricaoAdicional, n.Disposicao, n.DocumentoInspecao
  FROM SIVPP_DadosRncNaoConformidades n LEFT JOIN SIVPP_NaoConformidades c ON c.Id = n.SIVPP_NaoConformidadesId
  WHERE n.SIVPP_DadosRNCCIPPId = p_Id ORDER BY c.Ordenacao, c.Item;
END//
-- Deletes the messages recorded before the given moment (sortable text, e.g. 2010-03-05T14:30:00).
CREATE OR REPLACE PROCEDURE SIVPP_InspecoesMensagemEmissao_Log_Delete(IN p_DataHora VARCHAR(30))
  DELETE FROM SIVPP_InspecoesMensagemEmissao WHERE RegistroDataHora < CAST(p_DataHora AS DATETIME(3))//
-- Cancelled inspections whose cancellation the web service has not yet received, and how many
-- there are per company.
CREATE OR REPLACE PROCEDURE SIVPP_ProcessarCancelamentosPendentes_GetList()
  SELECT i.Id AS InspecaoId, e.Id AS EmpresaId, w.Login AS EmpresaLogin, w.Senha AS EmpresaSenha,
    e.CpfCnpj AS EmpresaCnpj, e.NomeRazaoSocial AS EmpresaNomeRazaoSocial, i.LaudoNumero, i.LaudoDigitoVerificador,
    oi.TipoServico, i.MotivoCancelamento
  FROM SIVPP_Inspecoes i JOIN SIVPP_OrdensServicoItens oi ON oi.Id = i.SIVPP_OrdemServicoItemId
    JOIN SIVPP_OrdensServico o ON o.Id = oi.SIVPP_OrdensServicoId JOIN Principal_Empresas e ON e.Id = o.Principal_EmpresasId
    LEFT JOIN SIVPP_EmpresasWebServiceLogin w ON w.Principal_EmpresaId = e.Id
  WHERE i.Situacao = 'CA' AND i.PendenteCancelamentoWS ORDER BY i.AberturaDataHora//
CREATE OR REPLACE PROCEDURE SIVPP_Inspecoes_GetCanceladasContador()
  SELECT e.CpfCnpj AS EmpresaCnpj, e.NomeRazaoSocial AS EmpresaNomeRazaoSocial, CAST(COUNT(*) AS INT) AS Quantidade
  FROM SIVPP_Inspecoes i JOIN SIVPP_OrdensServicoItens oi ON oi.Id = i.SIVPP_OrdemServicoItemId
    JOIN SIVPP_OrdensServico o ON o.Id = oi.SIVPP_OrdensServicoId JOIN Principal_Empresas e ON e.Id = o.Principal_EmpresasId
  WHERE i.Situacao = 'CA' AND i.PendenteCancelamentoWS
  GROUP BY e.Id, e.CpfCnpj, e.NomeRazaoSocial ORDER BY e.NomeRazaoSocial//
-- The last p_Quantidade inspections of a plate (all plates when none is given), newest first.
CREATE OR REPLACE PROCEDURE SIVPP_Inspecoes_UltimasInspecoesGet(IN p_Placa VARCHAR(7), IN p_Quantidade INT)
  SELECT i.Id, o.Placa, o.Chassi, oi.TipoServico, IFNULL(eq.NumeroEquipamento, '') AS NumeroEquipamento,
    o.NumeroSequencialOs, i.AberturaDataHora
  FROM SIVPP_Inspecoes i JOIN SIVPP_OrdensServicoItens oi ON oi.Id = i.SIVPP_OrdemServicoItemId
    JOIN SIVPP_OrdensServico o ON o.Id = oi.SIVPP_OrdensServicoId
    LEFT JOIN SIVPP_Equipamentos eq ON eq.SIVPP_OrdensServicoId = o.Id
  WHERE p_Placa IS NULL OR o.Placa = p_Placa
  ORDER BY i.AberturaDataHora DESC LIMIT p_Quantidade//
DELIMITER ;

-- Seed: an inspector and a technical responsible, for the number stocks and the certificates.
INSERT INTO SIVPP_ResponsaveisInspecao (Id, Nome, CPF, Crea, Funcao, Carimbo, Email, InspetorCipp, InspetorCiv)
VALUES ('55555555-5555-5555-5555-555555555551', 'Inspetor Padrão', '39053344705', 'SP-1001', 'Inspetor',
  'Inspetor Padrão - CREA SP-1001', 'inspetor@sivpp.local', TRUE, TRUE),
  ('55555555-5555-5555-5555-555555555552', 'Responsável Técnico Padrão', '11144477735', 'SP-2002',
  'Responsável Técnico', 'Responsável Técnico Padrão - CREA SP-2002', 'rt@sivpp.local', TRUE, TRUE);
