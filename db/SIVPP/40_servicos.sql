-- Services, equipment and service orders: inspection documents (norms), dangerous-product groups
-- and their products, attached documents, the service catalogue with its norms, product groups and
-- camera areas, service orders with their items and equipment (road tanks, with the equipment's
-- product groups of the CoreLibrary mapping), and the product-family table. Views in
-- 80_servicos_views.sql, foreign keys to other files' tables in 90_servicos_fk.sql.
SET FOREIGN_KEY_CHECKS = 0;
DROP TABLE IF EXISTS SIVPP_DocumentosInspecoes, SIVPP_GruposProdutosPerigosos, SIVPP_ProdutosPerigosos,
  SIVPP_DocumentosAnexos, SIVPP_Servicos, SIVPP_ServicosDocumentosInspecoes, SIVPP_ServicosGruposProdutos,
  SIVPP_ServicosAreas, SIVPP_OrdensServico, SIVPP_OrdensServicoItens, SIVPP_Equipamentos,
  SIVPP_EquipamentosGruposProdutosPerigosos, SIVPP_TabelaFamilias;

CREATE TABLE SIVPP_DocumentosInspecoes (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Norma VARCHAR(72) NOT NULL,
  Nome VARCHAR(10) NOT NULL,
  Descricao VARCHAR(255) NOT NULL,
  Documento LONGBLOB NOT NULL DEFAULT '',
  Ordenacao INT NOT NULL DEFAULT 0,
  DataAtualizacao DATETIME(3),
  TipoServico VARCHAR(10) NOT NULL DEFAULT '',
  NormasCompativeis VARCHAR(72) NOT NULL DEFAULT '',
  NormasDeContrucao BOOLEAN NOT NULL DEFAULT FALSE
);

CREATE TABLE SIVPP_GruposProdutosPerigosos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIVPP_DocumentosInspecoesId CHAR(36) CHARACTER SET ascii NOT NULL,
  Nome VARCHAR(50) NOT NULL,
  Ordem INT NOT NULL DEFAULT 0,
  Situacao BOOLEAN NOT NULL DEFAULT TRUE,
  T10 INT NOT NULL DEFAULT 0, T10A15 INT NOT NULL DEFAULT 0, T15A20 INT NOT NULL DEFAULT 0, T20 INT NOT NULL DEFAULT 0,
  UtilizaLacre BOOLEAN NOT NULL DEFAULT FALSE,
  ExigeDescontaminacao BOOLEAN NOT NULL DEFAULT FALSE,
  GruposProdutosIncompativeis VARCHAR(1000) NOT NULL DEFAULT '',
  UNIQUE KEY IX_GrupoProdutoPerigoso_Nome (Nome),
  CONSTRAINT FK_DocumentoInspecao_GrupoProdutoPerigoso FOREIGN KEY (SIVPP_DocumentosInspecoesId) REFERENCES SIVPP_DocumentosInspecoes (Id)
);

CREATE TABLE SIVPP_ProdutosPerigosos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIVPP_GruposProdutosPerigososId CHAR(36) CHARACTER SET ascii NOT NULL,
  Nome VARCHAR(100) NOT NULL,
  Situacao BOOLEAN NOT NULL DEFAULT TRUE,
  UNIQUE KEY IX_ProdutoPerigoso (SIVPP_GruposProdutosPerigososId, Nome),
  CONSTRAINT FK_GrupoProdutoPerigoso_ProdutoPerigoso FOREIGN KEY (SIVPP_GruposProdutosPerigososId) REFERENCES SIVPP_GruposProdutosPerigosos (Id)
);

CREATE TABLE SIVPP_DocumentosAnexos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  Tipo VARCHAR(5) NOT NULL,
  Titulo VARCHAR(255) NOT NULL,
  CaminhoRelativo VARCHAR(255) NOT NULL DEFAULT '',
  ArquivoNome VARCHAR(50) NOT NULL DEFAULT '',
  PossuiVencimento BOOLEAN NOT NULL DEFAULT FALSE,
  VencimentoData DATETIME(3),
  IncluidoDataHora DATETIME(3),
  IncluidoPor VARCHAR(50) NOT NULL DEFAULT ''
);

-- Services of a company. The report columns (SIVPP_RelatoriosId, OrdemServicoId, ReciboId, RNCId)
-- name report templates of SIVPP_Relatorios.
CREATE TABLE SIVPP_Servicos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_RelatoriosId CHAR(36) CHARACTER SET ascii,
  SIVPP_CheckListId CHAR(36) CHARACTER SET ascii,
  TipoServico VARCHAR(20) NOT NULL,
  Descricao VARCHAR(100) NOT NULL,
  Procedimentos TEXT NOT NULL,
  ValidadeMes INT NOT NULL DEFAULT 0,
  ValidadeDia INT NOT NULL DEFAULT 0,
  Valor DECIMAL(18,2) NOT NULL DEFAULT 0,
  DescontoMaximo DECIMAL(18,2) NOT NULL DEFAULT 0,
  DescontoReais DECIMAL(18,2) NOT NULL DEFAULT 0,
  Situacao BOOLEAN NOT NULL DEFAULT TRUE,
  InstrucoesTrabalho TEXT,
  PermiteReinspecao BOOLEAN NOT NULL DEFAULT FALSE,
  OrdemServicoId CHAR(36) CHARACTER SET ascii,
  ReciboId CHAR(36) CHARACTER SET ascii,
  RNCId CHAR(36) CHARACTER SET ascii,
  ExigeFotos BOOLEAN NOT NULL DEFAULT TRUE,
  ExigeVideos BOOLEAN NOT NULL DEFAULT TRUE,
  NumeroEquipamentoObrigatorio BOOLEAN NOT NULL DEFAULT TRUE,
  PermitePrimeiraInspecao BOOLEAN NOT NULL DEFAULT FALSE,
  UNIQUE KEY IX_SIVPP_Servicos_Descricao (Principal_EmpresasId, Descricao)
);

-- Norms (inspection documents, by name) and product groups (by name) of a service.
CREATE TABLE SIVPP_ServicosDocumentosInspecoes (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIVPP_ServicosId CHAR(36) CHARACTER SET ascii NOT NULL,
  Norma VARCHAR(50) NOT NULL,
  NormasDeContrucao BOOLEAN NOT NULL DEFAULT FALSE,
  CONSTRAINT FK_SIVPP_ServicosNormas_SIVPP_Servicos FOREIGN KEY (SIVPP_ServicosId) REFERENCES SIVPP_Servicos (Id)
);

CREATE TABLE SIVPP_ServicosGruposProdutos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIVPP_ServicosId CHAR(36) CHARACTER SET ascii NOT NULL,
  Grupo VARCHAR(50) NOT NULL,
  CONSTRAINT FK_SIVPP_ServicosGruposProdutos_SIVPP_Servicos FOREIGN KEY (SIVPP_ServicosId) REFERENCES SIVPP_Servicos (Id)
);

CREATE TABLE SIVPP_ServicosAreas (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  ServicoId CHAR(36) CHARACTER SET ascii NOT NULL,
  AreaId CHAR(36) CHARACTER SET ascii NOT NULL,
  Ordem INT NOT NULL DEFAULT 0,
  CONSTRAINT FK_SIVPP_ServicosAreas_SIVPP_Servicos FOREIGN KEY (ServicoId) REFERENCES SIVPP_Servicos (Id)
);

-- Service orders: NumeroSequencialOs counts the company's orders, NumeroOs is it formatted with the
-- company's prefix, digit count and suffix (both set by SIVPP_OrdensServico_Add).
CREATE TABLE SIVPP_OrdensServico (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_UsuariosId CHAR(36) CHARACTER SET ascii NOT NULL,
  Principal_ContatosContratanteId CHAR(36) CHARACTER SET ascii NOT NULL,
  Principal_ContatosProprietarioId CHAR(36) CHARACTER SET ascii,
  Principal_ContatosCondutorId CHAR(36) CHARACTER SET ascii,
  SIVPP_IndicacoesId CHAR(36) CHARACTER SET ascii,
  SIVPP_NotasFiscaisId CHAR(36) CHARACTER SET ascii,
  Nfse_NfseId CHAR(36) CHARACTER SET ascii,
  Fiscal_NfseNumero VARCHAR(50),
  Placa VARCHAR(7) NOT NULL DEFAULT '',
  Chassi VARCHAR(40) NOT NULL DEFAULT '',
  Prisma INT,
  DataAbertura DATETIME(3),
  DataRetorno DATETIME(3),
  DataVencimento DATETIME(3),
  Observacao VARCHAR(300) NOT NULL DEFAULT '',
  Situacao VARCHAR(2) NOT NULL,
  Cancelado BOOLEAN NOT NULL DEFAULT FALSE,
  CanceladoMotivo VARCHAR(255) NOT NULL DEFAULT '',
  CanceladoPor VARCHAR(255) NOT NULL DEFAULT '',
  EmitirNotaFiscal BOOLEAN NOT NULL DEFAULT FALSE,
  NumeroSequencialOs INT NOT NULL,
  NumeroOs VARCHAR(50) NOT NULL,
  Arrendatario VARCHAR(255) NOT NULL DEFAULT '',
  OrdemServicoConcluidaUsuarioNome VARCHAR(255) NOT NULL DEFAULT '',
  ServicoIntegradoAlterdata BOOLEAN NOT NULL DEFAULT FALSE,
  UNIQUE KEY IX_SIVPP_OrdensServico_NumeroSequencialOs (Principal_EmpresasId, NumeroSequencialOs)
);

CREATE TABLE SIVPP_OrdensServicoItens (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_OrdensServicoNumero VARCHAR(50) NOT NULL,
  TipoServico VARCHAR(20) NOT NULL,
  SIVPP_ServicosId CHAR(36) CHARACTER SET ascii NOT NULL,
  Valor DECIMAL(18,2) NOT NULL DEFAULT 0,
  Desconto DECIMAL(18,6) NOT NULL DEFAULT 0,
  DescontoMaximo DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorLiquido DECIMAL(18,2) NOT NULL DEFAULT 0,
  Situacao VARCHAR(2) NOT NULL,
  Inspecao BOOLEAN NOT NULL DEFAULT FALSE,
  EmitiuSegundaVia BOOLEAN NOT NULL DEFAULT FALSE,
  DataConclusao DATETIME(3),
  DocumentoImpresso BOOLEAN NOT NULL DEFAULT FALSE,
  UNIQUE KEY IX_SIVPP_OrdensServicoItens_Servico (SIVPP_OrdensServicoId, SIVPP_ServicosId),
  CONSTRAINT FK_SIVPP_OrdensServicoItens_SIVPP_OrdensServico FOREIGN KEY (SIVPP_OrdensServicoId) REFERENCES SIVPP_OrdensServico (Id),
  CONSTRAINT FK_SIVPP_OrdensServicoItens_SIVPP_Servicos FOREIGN KEY (SIVPP_ServicosId) REFERENCES SIVPP_Servicos (Id)
);

-- The equipment (road tank) of a service order: one per order, keyed by the order.
CREATE TABLE SIVPP_Equipamentos (
  SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  NumeroEquipamento VARCHAR(20) NOT NULL DEFAULT '',
  SIVPP_FabricantesId CHAR(36) CHARACTER SET ascii NOT NULL,
  Fabricante VARCHAR(100) NOT NULL DEFAULT '',
  DataConstrucao DATETIME(3),
  SIVPP_TiposEquipamentoId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_AplicadorRevestimentosId CHAR(36) CHARACTER SET ascii,
  SIVPP_RevestimentosId CHAR(36) CHARACTER SET ascii,
  QtdInspecao INT NOT NULL DEFAULT 0,
  LocalizarMedidasEspessura BOOLEAN NOT NULL DEFAULT FALSE,
  Calotas DOUBLE NOT NULL DEFAULT 0, Costados DOUBLE NOT NULL DEFAULT 0, QuebraOndas DOUBLE NOT NULL DEFAULT 0,
  Anteparas DOUBLE NOT NULL DEFAULT 0,
  EspessuraMinimaNaoAplicavel BOOLEAN NOT NULL DEFAULT FALSE,
  CodigoNiev VARCHAR(17) NOT NULL DEFAULT '',
  QuantidadeCompartimentos INT NOT NULL DEFAULT 0,
  CriadoDataHora DATETIME(3) NOT NULL,
  AtualizadoDataHora DATETIME(3) NOT NULL,
  PossuiCTPP BOOLEAN NOT NULL DEFAULT FALSE,
  CTPPNumero VARCHAR(50) NOT NULL DEFAULT '',
  CTPPOrganismoCertificadorProduto VARCHAR(255) NOT NULL DEFAULT '',
  CTPPDataVencimento DATETIME(3),
  CTPPFamilia VARCHAR(50) NOT NULL DEFAULT '',
  CTPPEquipamentoUf VARCHAR(2) NOT NULL DEFAULT '',
  CTPPEquipamentoMunicipio VARCHAR(100) NOT NULL DEFAULT '',
  CONSTRAINT FK_SIVPP_Equipamentos_SIVPP_OrdensServico FOREIGN KEY (SIVPP_OrdensServicoId) REFERENCES SIVPP_OrdensServico (Id)
);

CREATE TABLE SIVPP_EquipamentosGruposProdutosPerigosos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIVPP_OrdemServicoId CHAR(36) CHARACTER SET ascii NOT NULL,
  Grupo VARCHAR(50) NOT NULL,
  Ordem INT NOT NULL DEFAULT 0,
  IncluidoDataHora DATETIME(3) NOT NULL,
  CONSTRAINT FK_SIVPP_EquipamentosGruposProdutosPerigosos_SIVPP_OrdensServico FOREIGN KEY (SIVPP_OrdemServicoId) REFERENCES SIVPP_OrdensServico (Id)
);

-- Product families (CTPP) and the product groups compatible with each, comma separated.
CREATE TABLE SIVPP_TabelaFamilias (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  IncluidoDataHora DATETIME(3) NOT NULL,
  Familia VARCHAR(50) NOT NULL,
  GruposProdutosCompativeis VARCHAR(1000) NOT NULL,
  UNIQUE KEY IX_SIVPP_TabelaFamilias_Familia (Familia)
);

SET FOREIGN_KEY_CHECKS = 1;

DELIMITER //
-- DocumentosInspecoes
CREATE OR REPLACE PROCEDURE SIVPP_DocumentosInspecoes_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Norma, Nome, Descricao, Documento, Ordenacao, DataAtualizacao, TipoServico, NormasCompativeis, NormasDeContrucao
    FROM SIVPP_DocumentosInspecoes WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DocumentosInspecoes_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Norma VARCHAR(72),
  IN p_Nome VARCHAR(10), IN p_Descricao VARCHAR(255), IN p_Documento LONGBLOB, IN p_Ordenacao INT, IN p_DataAtualizacao DATETIME(3),
  IN p_TipoServico VARCHAR(10), IN p_NormasCompativeis VARCHAR(72), IN p_NormasDeContrucao BOOLEAN)
  INSERT INTO SIVPP_DocumentosInspecoes (Id, Norma, Nome, Descricao, Documento, Ordenacao, DataAtualizacao, TipoServico,
    NormasCompativeis, NormasDeContrucao)
  VALUES (p_Id, p_Norma, p_Nome, p_Descricao, p_Documento, p_Ordenacao, p_DataAtualizacao, p_TipoServico, p_NormasCompativeis,
    p_NormasDeContrucao)//
CREATE OR REPLACE PROCEDURE SIVPP_DocumentosInspecoes_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Norma VARCHAR(72),
  IN p_Nome VARCHAR(10), IN p_Descricao VARCHAR(255), IN p_Documento LONGBLOB, IN p_Ordenacao INT, IN p_DataAtualizacao DATETIME(3),
  IN p_TipoServico VARCHAR(10), IN p_NormasCompativeis VARCHAR(72), IN p_NormasDeContrucao BOOLEAN)
  UPDATE SIVPP_DocumentosInspecoes SET Norma = p_Norma, Nome = p_Nome, Descricao = p_Descricao, Documento = p_Documento,
    Ordenacao = p_Ordenacao, DataAtualizacao = p_DataAtualizacao, TipoServico = p_TipoServico,
    NormasCompativeis = p_NormasCompativeis, NormasDeContrucao = p_NormasDeContrucao
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DocumentosInspecoes_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_DocumentosInspecoes WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DocumentosInspecoes_GetList_Value()
  SELECT Id, Nome FROM SIVPP_DocumentosInspecoes ORDER BY Ordenacao, Nome//

-- GruposProdutosPerigosos
CREATE OR REPLACE PROCEDURE SIVPP_GruposProdutosPerigosos_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, SIVPP_DocumentosInspecoesId, Nome, Ordem, Situacao, T10, T10A15, T15A20, T20, UtilizaLacre, ExigeDescontaminacao,
         GruposProdutosIncompativeis
    FROM SIVPP_GruposProdutosPerigosos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_GruposProdutosPerigosos_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_DocumentosInspecoesId CHAR(36) CHARACTER SET ascii, IN p_Nome VARCHAR(50), IN p_Ordem INT, IN p_Situacao BOOLEAN,
  IN p_T10 INT, IN p_T10A15 INT, IN p_T15A20 INT, IN p_T20 INT, IN p_UtilizaLacre BOOLEAN, IN p_ExigeDescontaminacao BOOLEAN,
  IN p_GruposProdutosIncompativeis VARCHAR(1000))
  INSERT INTO SIVPP_GruposProdutosPerigosos (Id, SIVPP_DocumentosInspecoesId, Nome, Ordem, Situacao, T10, T10A15, T15A20, T20,
    UtilizaLacre, ExigeDescontaminacao, GruposProdutosIncompativeis)
  VALUES (p_Id, p_SIVPP_DocumentosInspecoesId, p_Nome, p_Ordem, p_Situacao, p_T10, p_T10A15, p_T15A20, p_T20, p_UtilizaLacre,
    p_ExigeDescontaminacao, p_GruposProdutosIncompativeis)//
CREATE OR REPLACE PROCEDURE SIVPP_GruposProdutosPerigosos_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_DocumentosInspecoesId CHAR(36) CHARACTER SET ascii, IN p_Nome VARCHAR(50), IN p_Ordem INT, IN p_Situacao BOOLEAN,
  IN p_T10 INT, IN p_T10A15 INT, IN p_T15A20 INT, IN p_T20 INT, IN p_UtilizaLacre BOOLEAN, IN p_ExigeDescontaminacao BOOLEAN,
  IN p_GruposProdutosIncompativeis VARCHAR(1000))
  UPDATE SIVPP_GruposProdutosPerigosos SET SIVPP_DocumentosInspecoesId = p_SIVPP_DocumentosInspecoesId, Nome = p_Nome,
    Ordem = p_Ordem, Situacao = p_Situacao, T10 = p_T10, T10A15 = p_T10A15, T15A20 = p_T15A20, T20 = p_T20,
    UtilizaLacre = p_UtilizaLacre, ExigeDescontaminacao = p_ExigeDescontaminacao,
    GruposProdutosIncompativeis = p_GruposProdutosIncompativeis
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_GruposProdutosPerigosos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_GruposProdutosPerigosos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE GrupoProdutoPerigoso_GetList_Value()
  SELECT Id, Nome FROM SIVPP_GruposProdutosPerigosos WHERE Situacao ORDER BY Ordem, Nome//

-- ProdutosPerigosos
CREATE OR REPLACE PROCEDURE SIVPP_ProdutosPerigosos_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, SIVPP_GruposProdutosPerigososId, Nome, Situacao FROM SIVPP_ProdutosPerigosos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ProdutosPerigosos_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_GruposProdutosPerigososId CHAR(36) CHARACTER SET ascii, IN p_Nome VARCHAR(100), IN p_Situacao BOOLEAN)
  INSERT INTO SIVPP_ProdutosPerigosos (Id, SIVPP_GruposProdutosPerigososId, Nome, Situacao)
  VALUES (p_Id, p_SIVPP_GruposProdutosPerigososId, p_Nome, p_Situacao)//
CREATE OR REPLACE PROCEDURE SIVPP_ProdutosPerigosos_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_GruposProdutosPerigososId CHAR(36) CHARACTER SET ascii, IN p_Nome VARCHAR(100), IN p_Situacao BOOLEAN)
  UPDATE SIVPP_ProdutosPerigosos SET SIVPP_GruposProdutosPerigososId = p_SIVPP_GruposProdutosPerigososId, Nome = p_Nome,
    Situacao = p_Situacao
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ProdutosPerigosos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_ProdutosPerigosos WHERE Id = p_Id//

-- DocumentosAnexos
CREATE OR REPLACE PROCEDURE SIVPP_DocumentosAnexos_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, Tipo, Titulo, CaminhoRelativo, ArquivoNome, PossuiVencimento, VencimentoData,
         IncluidoDataHora, IncluidoPor
    FROM SIVPP_DocumentosAnexos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DocumentosAnexos_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_Tipo VARCHAR(5), IN p_Titulo VARCHAR(255),
  IN p_CaminhoRelativo VARCHAR(255), IN p_ArquivoNome VARCHAR(50), IN p_PossuiVencimento BOOLEAN, IN p_VencimentoData DATETIME(3),
  IN p_IncluidoDataHora DATETIME(3), IN p_IncluidoPor VARCHAR(50))
  INSERT INTO SIVPP_DocumentosAnexos (Id, Principal_EmpresasId, Tipo, Titulo, CaminhoRelativo, ArquivoNome, PossuiVencimento,
    VencimentoData, IncluidoDataHora, IncluidoPor)
  VALUES (p_Id, p_Principal_EmpresasId, p_Tipo, p_Titulo, p_CaminhoRelativo, p_ArquivoNome, p_PossuiVencimento, p_VencimentoData,
    p_IncluidoDataHora, p_IncluidoPor)//
CREATE OR REPLACE PROCEDURE SIVPP_DocumentosAnexos_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_Tipo VARCHAR(5), IN p_Titulo VARCHAR(255),
  IN p_CaminhoRelativo VARCHAR(255), IN p_ArquivoNome VARCHAR(50), IN p_PossuiVencimento BOOLEAN, IN p_VencimentoData DATETIME(3),
  IN p_IncluidoDataHora DATETIME(3), IN p_IncluidoPor VARCHAR(50))
  UPDATE SIVPP_DocumentosAnexos SET Principal_EmpresasId = p_Principal_EmpresasId, Tipo = p_Tipo, Titulo = p_Titulo,
    CaminhoRelativo = p_CaminhoRelativo, ArquivoNome = p_ArquivoNome, PossuiVencimento = p_PossuiVencimento,
    VencimentoData = p_VencimentoData, IncluidoDataHora = p_IncluidoDataHora, IncluidoPor = p_IncluidoPor
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DocumentosAnexos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_DocumentosAnexos WHERE Id = p_Id//

-- Servicos: the service, then its norms, then its product groups (with the group's data).
CREATE OR REPLACE PROCEDURE SIVPP_Servicos_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
BEGIN
  SELECT Id, Principal_EmpresasId, SIVPP_RelatoriosId, SIVPP_CheckListId, TipoServico, Descricao, Procedimentos, ValidadeMes,
         ValidadeDia, Valor, DescontoMaximo, DescontoReais, Situacao, InstrucoesTrabalho, PermiteReinspecao, OrdemServicoId,
         ReciboId, RNCId, ExigeFotos, ExigeVideos, NumeroEquipamentoObrigatorio, PermitePrimeiraInspecao
    FROM SIVPP_Servicos WHERE Id = p_Id;
  SELECT Id, SIVPP_ServicosId, Norma, NormasDeContrucao FROM SIVPP_ServicosDocumentosInspecoes WHERE SIVPP_ServicosId = p_Id;
  SELECT Id, SIVPP_ServicosId, Grupo, Ordem, T10, T10A15, T15A20, T20, GruposProdutosIncompativeis
    FROM SIVPP_ServicosGruposProdutos_View WHERE SIVPP_ServicosId = p_Id ORDER BY Ordem;
END//
CREATE OR REPLACE PROCEDURE SIVPP_Servicos_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_RelatoriosId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_CheckListId CHAR(36) CHARACTER SET ascii, IN p_TipoServico VARCHAR(20), IN p_Descricao VARCHAR(100),
  IN p_Procedimentos TEXT, IN p_ValidadeMes INT, IN p_ValidadeDia INT, IN p_Valor DECIMAL(18,2), IN p_DescontoMaximo DECIMAL(18,2),
  IN p_DescontoReais DECIMAL(18,2), IN p_Situacao BOOLEAN, IN p_InstrucoesTrabalho TEXT, IN p_PermiteReinspecao BOOLEAN,
  IN p_OrdemServicoId CHAR(36) CHARACTER SET ascii, IN p_ReciboId CHAR(36) CHARACTER SET ascii, IN p_RNCId CHAR(36) CHARACTER SET ascii,
  IN p_ExigeFotos BOOLEAN, IN p_ExigeVideos BOOLEAN, IN p_NumeroEquipamentoObrigatorio BOOLEAN, IN p_PermitePrimeiraInspecao BOOLEAN)
  INSERT INTO SIVPP_Servicos (Id, Principal_EmpresasId, SIVPP_RelatoriosId, SIVPP_CheckListId, TipoServico, Descricao,
    Procedimentos, ValidadeMes, ValidadeDia, Valor, DescontoMaximo, DescontoReais, Situacao, InstrucoesTrabalho,
    PermiteReinspecao, OrdemServicoId, ReciboId, RNCId, ExigeFotos, ExigeVideos, NumeroEquipamentoObrigatorio,
    PermitePrimeiraInspecao)
  VALUES (p_Id, p_Principal_EmpresasId, p_SIVPP_RelatoriosId, p_SIVPP_CheckListId, p_TipoServico, p_Descricao, p_Procedimentos,
    p_ValidadeMes, p_ValidadeDia, p_Valor, p_DescontoMaximo, p_DescontoReais, p_Situacao, p_InstrucoesTrabalho,
    p_PermiteReinspecao, p_OrdemServicoId, p_ReciboId, p_RNCId, p_ExigeFotos, p_ExigeVideos, p_NumeroEquipamentoObrigatorio,
    p_PermitePrimeiraInspecao)//
CREATE OR REPLACE PROCEDURE SIVPP_Servicos_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_RelatoriosId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_CheckListId CHAR(36) CHARACTER SET ascii, IN p_TipoServico VARCHAR(20), IN p_Descricao VARCHAR(100),
  IN p_Procedimentos TEXT, IN p_ValidadeMes INT, IN p_ValidadeDia INT, IN p_Valor DECIMAL(18,2), IN p_DescontoMaximo DECIMAL(18,2),
  IN p_DescontoReais DECIMAL(18,2), IN p_Situacao BOOLEAN, IN p_InstrucoesTrabalho TEXT, IN p_PermiteReinspecao BOOLEAN,
  IN p_OrdemServicoId CHAR(36) CHARACTER SET ascii, IN p_ReciboId CHAR(36) CHARACTER SET ascii, IN p_RNCId CHAR(36) CHARACTER SET ascii,
  IN p_ExigeFotos BOOLEAN, IN p_ExigeVideos BOOLEAN, IN p_NumeroEquipamentoObrigatorio BOOLEAN, IN p_PermitePrimeiraInspecao BOOLEAN)
  UPDATE SIVPP_Servicos SET Principal_EmpresasId = p_Principal_EmpresasId, SIVPP_RelatoriosId = p_SIVPP_RelatoriosId,
    SIVPP_CheckListId = p_SIVPP_CheckListId, TipoServico = p_TipoServico, Descricao = p_Descricao,
    Procedimentos = p_Procedimentos, ValidadeMes = p_ValidadeMes, ValidadeDia = p_ValidadeDia, Valor = p_Valor,
    DescontoMaximo = p_DescontoMaximo, DescontoReais = p_DescontoReais, Situacao = p_Situacao,
    InstrucoesTrabalho = p_InstrucoesTrabalho, PermiteReinspecao = p_PermiteReinspecao, OrdemServicoId = p_OrdemServicoId,
    ReciboId = p_ReciboId, RNCId = p_RNCId, ExigeFotos = p_ExigeFotos, ExigeVideos = p_ExigeVideos,
    NumeroEquipamentoObrigatorio = p_NumeroEquipamentoObrigatorio, PermitePrimeiraInspecao = p_PermitePrimeiraInspecao
  WHERE Id = p_Id//
-- The service's own norms, groups and camera areas go with it; orders and contact prices that use
-- it keep it (their foreign keys refuse).
CREATE OR REPLACE PROCEDURE SIVPP_Servicos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
BEGIN
  DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
  START TRANSACTION;
  DELETE FROM SIVPP_ServicosDocumentosInspecoes WHERE SIVPP_ServicosId = p_Id;
  DELETE FROM SIVPP_ServicosGruposProdutos WHERE SIVPP_ServicosId = p_Id;
  DELETE FROM SIVPP_ServicosAreas WHERE ServicoId = p_Id;
  DELETE FROM SIVPP_Servicos WHERE Id = p_Id;
  COMMIT;
END//
CREATE OR REPLACE PROCEDURE SIVPP_Servicos_GetList_Value(IN p_Principal_EmpresaId CHAR(36) CHARACTER SET ascii,
  IN p_TipoServico VARCHAR(20))
  SELECT Id, Descricao FROM SIVPP_Servicos
   WHERE Principal_EmpresasId = p_Principal_EmpresaId AND Situacao AND (IFNULL(p_TipoServico, '') = '' OR TipoServico = p_TipoServico)
   ORDER BY Descricao//
-- The active report templates of the management group's companies.
CREATE OR REPLACE PROCEDURE SIVPP_ServicosRelatorios_GetList_Value(IN p_Principal_GruposGerenciaisId CHAR(36) CHARACTER SET ascii)
  SELECT r.Id, r.Nome AS Descricao FROM SIVPP_Relatorios r JOIN Principal_Empresas e ON e.Id = r.Principal_EmpresasId
   WHERE e.Principal_GruposGerenciaisId = p_Principal_GruposGerenciaisId AND r.Situacao ORDER BY r.Nome//

CREATE OR REPLACE PROCEDURE SIVPP_ServicosDocumentosInspecoes_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_ServicosId CHAR(36) CHARACTER SET ascii, IN p_Norma VARCHAR(50), IN p_NormasDeContrucao BOOLEAN)
  INSERT INTO SIVPP_ServicosDocumentosInspecoes (Id, SIVPP_ServicosId, Norma, NormasDeContrucao)
  VALUES (p_Id, p_SIVPP_ServicosId, p_Norma, p_NormasDeContrucao)//
CREATE OR REPLACE PROCEDURE SIVPP_ServicosDocumentosInspecoes_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_ServicosId CHAR(36) CHARACTER SET ascii, IN p_Norma VARCHAR(50), IN p_NormasDeContrucao BOOLEAN)
  UPDATE SIVPP_ServicosDocumentosInspecoes SET SIVPP_ServicosId = p_SIVPP_ServicosId, Norma = p_Norma,
    NormasDeContrucao = p_NormasDeContrucao
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ServicosDocumentosInspecoes_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_ServicosDocumentosInspecoes WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ServicosGruposProdutos_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_ServicosId CHAR(36) CHARACTER SET ascii, IN p_Grupo VARCHAR(50))
  INSERT INTO SIVPP_ServicosGruposProdutos (Id, SIVPP_ServicosId, Grupo) VALUES (p_Id, p_SIVPP_ServicosId, p_Grupo)//
CREATE OR REPLACE PROCEDURE SIVPP_ServicosGruposProdutos_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_ServicosId CHAR(36) CHARACTER SET ascii, IN p_Grupo VARCHAR(50))
  UPDATE SIVPP_ServicosGruposProdutos SET SIVPP_ServicosId = p_SIVPP_ServicosId, Grupo = p_Grupo WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ServicosGruposProdutos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_ServicosGruposProdutos WHERE Id = p_Id//

-- ServicosAreas: a new link goes after the service's last one.
CREATE OR REPLACE PROCEDURE SIVPP_ServicosAreas_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, ServicoId, AreaId, Ordem FROM SIVPP_ServicosAreas WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ServicosAreas_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_ServicoId CHAR(36) CHARACTER SET ascii,
  IN p_AreaId CHAR(36) CHARACTER SET ascii)
  INSERT INTO SIVPP_ServicosAreas (Id, ServicoId, AreaId, Ordem)
  SELECT p_Id, p_ServicoId, p_AreaId, IFNULL(MAX(Ordem), 0) + 1 FROM SIVPP_ServicosAreas WHERE ServicoId = p_ServicoId//
CREATE OR REPLACE PROCEDURE SIVPP_ServicosAreas_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_ServicoId CHAR(36) CHARACTER SET ascii,
  IN p_AreaId CHAR(36) CHARACTER SET ascii, IN p_Ordem INT)
  UPDATE SIVPP_ServicosAreas SET ServicoId = p_ServicoId, AreaId = p_AreaId, Ordem = p_Ordem WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ServicosAreas_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_ServicosAreas WHERE Id = p_Id//

-- OrdensServico
CREATE OR REPLACE PROCEDURE SIVPP_OrdensServico_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, SIVPP_UsuariosId, Principal_ContatosContratanteId, Principal_ContatosProprietarioId,
         Principal_ContatosCondutorId, SIVPP_IndicacoesId, SIVPP_NotasFiscaisId, Nfse_NfseId, Fiscal_NfseNumero, Placa, Chassi,
         Prisma, DataAbertura, DataRetorno, DataVencimento, Observacao, Situacao, Cancelado, CanceladoMotivo, CanceladoPor,
         EmitirNotaFiscal, NumeroSequencialOs, NumeroOs, Arrendatario, OrdemServicoConcluidaUsuarioNome, ServicoIntegradoAlterdata
    FROM SIVPP_OrdensServico WHERE Id = p_Id//
-- The order takes the company's next sequence; its number is prefix + sequence padded to the digit
-- count + suffix.
CREATE OR REPLACE PROCEDURE SIVPP_OrdensServico_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_UsuariosId CHAR(36) CHARACTER SET ascii,
  IN p_Principal_ContatosContratanteId CHAR(36) CHARACTER SET ascii, IN p_Principal_ContatosProprietarioId CHAR(36) CHARACTER SET ascii,
  IN p_Principal_ContatosCondutorId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_IndicacoesId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_NotasFiscaisId CHAR(36) CHARACTER SET ascii, IN p_Nfse_NfseId CHAR(36) CHARACTER SET ascii, IN p_Fiscal_NfseNumero VARCHAR(50),
  IN p_Placa VARCHAR(7), IN p_Chassi VARCHAR(40), IN p_Prisma INT, IN p_DataAbertura DATETIME(3), IN p_DataRetorno DATETIME(3),
  IN p_DataVencimento DATETIME(3), IN p_Observacao VARCHAR(300), IN p_Situacao VARCHAR(2), IN p_Cancelado BOOLEAN,
  IN p_CanceladoMotivo VARCHAR(255), IN p_CanceladoPor VARCHAR(255), IN p_EmitirNotaFiscal BOOLEAN, IN p_PrefixoOs VARCHAR(50),
  IN p_SufixoOs VARCHAR(50), IN p_NumeroDigitoOs INT, OUT p_NumeroSequencialOs INT, OUT p_NumeroOs VARCHAR(50),
  IN p_Arrendatario VARCHAR(255), IN p_OrdemServicoConcluidaUsuarioNome VARCHAR(255), IN p_ServicoIntegradoAlterdata BOOLEAN)
BEGIN
  DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; RESIGNAL; END;
  START TRANSACTION;
  SELECT IFNULL(MAX(NumeroSequencialOs), 0) + 1 INTO p_NumeroSequencialOs
    FROM SIVPP_OrdensServico WHERE Principal_EmpresasId = p_Principal_EmpresasId FOR UPDATE;
  SET p_NumeroOs = CONCAT(IFNULL(p_PrefixoOs, ''),
    IF(IFNULL(p_NumeroDigitoOs, 0) > 0, LPAD(p_NumeroSequencialOs, GREATEST(p_NumeroDigitoOs, LENGTH(p_NumeroSequencialOs)), '0'),
       p_NumeroSequencialOs), IFNULL(p_SufixoOs, ''));
  INSERT INTO SIVPP_OrdensServico (Id, Principal_EmpresasId, SIVPP_UsuariosId, Principal_ContatosContratanteId,
    Principal_ContatosProprietarioId, Principal_ContatosCondutorId, SIVPP_IndicacoesId, SIVPP_NotasFiscaisId, Nfse_NfseId,
    Fiscal_NfseNumero, Placa, Chassi, Prisma, DataAbertura, DataRetorno, DataVencimento, Observacao, Situacao, Cancelado,
    CanceladoMotivo, CanceladoPor, EmitirNotaFiscal, NumeroSequencialOs, NumeroOs, Arrendatario, OrdemServicoConcluidaUsuarioNome,
    ServicoIntegradoAlterdata)
  VALUES (p_Id, p_Principal_EmpresasId, p_SIVPP_UsuariosId, p_Principal_ContatosContratanteId, p_Principal_ContatosProprietarioId,
    p_Principal_ContatosCondutorId, p_SIVPP_IndicacoesId, p_SIVPP_NotasFiscaisId, p_Nfse_NfseId, p_Fiscal_NfseNumero, p_Placa,
    p_Chassi, p_Prisma, p_DataAbertura, p_DataRetorno, p_DataVencimento, p_Observacao, p_Situacao, p_Cancelado, p_CanceladoMotivo,
    p_CanceladoPor, p_EmitirNotaFiscal, p_NumeroSequencialOs, p_NumeroOs, p_Arrendatario, p_OrdemServicoConcluidaUsuarioNome,
    p_ServicoIntegradoAlterdata);
  COMMIT;
END//
CREATE OR REPLACE PROCEDURE SIVPP_OrdensServico_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_UsuariosId CHAR(36) CHARACTER SET ascii,
  IN p_Principal_ContatosContratanteId CHAR(36) CHARACTER SET ascii, IN p_Principal_ContatosProprietarioId CHAR(36) CHARACTER SET ascii,
  IN p_Principal_ContatosCondutorId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_IndicacoesId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_NotasFiscaisId CHAR(36) CHARACTER SET ascii, IN p_Nfse_NfseId CHAR(36) CHARACTER SET ascii, IN p_Fiscal_NfseNumero VARCHAR(50),
  IN p_Placa VARCHAR(7), IN p_Chassi VARCHAR(40), IN p_Prisma INT, IN p_DataAbertura DATETIME(3), IN p_DataRetorno DATETIME(3),
  IN p_DataVencimento DATETIME(3), IN p_Observacao VARCHAR(300), IN p_Situacao VARCHAR(2), IN p_Cancelado BOOLEAN,
  IN p_CanceladoMotivo VARCHAR(255), IN p_CanceladoPor VARCHAR(255), IN p_EmitirNotaFiscal BOOLEAN, IN p_Arrendatario VARCHAR(255),
  IN p_OrdemServicoConcluidaUsuarioNome VARCHAR(255), IN p_ServicoIntegradoAlterdata BOOLEAN)
  UPDATE SIVPP_OrdensServico SET Principal_EmpresasId = p_Principal_EmpresasId, SIVPP_UsuariosId = p_SIVPP_UsuariosId,
    Principal_ContatosContratanteId = p_Principal_ContatosContratanteId,
    Principal_ContatosProprietarioId = p_Principal_ContatosProprietarioId, Principal_ContatosCondutorId = p_Principal_ContatosCondutorId,
    SIVPP_IndicacoesId = p_SIVPP_IndicacoesId, SIVPP_NotasFiscaisId = p_SIVPP_NotasFiscaisId, Nfse_NfseId = p_Nfse_NfseId,
    Fiscal_NfseNumero = p_Fiscal_NfseNumero, Placa = p_Placa, Chassi = p_Chassi, Prisma = p_Prisma, DataAbertura = p_DataAbertura,
    DataRetorno = p_DataRetorno, DataVencimento = p_DataVencimento, Observacao = p_Observacao, Situacao = p_Situacao,
    Cancelado = p_Cancelado, CanceladoMotivo = p_CanceladoMotivo, CanceladoPor = p_CanceladoPor,
    EmitirNotaFiscal = p_EmitirNotaFiscal, Arrendatario = p_Arrendatario,
    OrdemServicoConcluidaUsuarioNome = p_OrdemServicoConcluidaUsuarioNome, ServicoIntegradoAlterdata = p_ServicoIntegradoAlterdata
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_OrdensServico_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_OrdensServico WHERE Id = p_Id//
-- The prism of the company's last order (the code adds one).
CREATE OR REPLACE PROCEDURE SIVPP_ProximoPrisma_Get(IN p_PrincipalEmpresasId CHAR(36) CHARACTER SET ascii)
  SELECT IFNULL(MAX(Prisma), 0) FROM SIVPP_OrdensServico WHERE Principal_EmpresasId = p_PrincipalEmpresasId//
-- Whether the company formats its order numbers to a digit count (company accreditation data).
CREATE OR REPLACE PROCEDURE SIVPP_OrdensServico_ValidaNumeroDigitosOs(IN p_IdEmpresa CHAR(36) CHARACTER SET ascii)
BEGIN
  DECLARE v_Valido BOOLEAN;
  SET v_Valido = EXISTS (SELECT 1 FROM SIVPP_EmpresasDadosGarraria WHERE Principal_EmpresasId = p_IdEmpresa AND NumeroDigitosOs > 0);
  SELECT v_Valido AS Valido;
END//

-- OrdensServicoItens
CREATE OR REPLACE PROCEDURE SIVPP_OrdensServicoItens_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, SIVPP_OrdensServicoId, SIVPP_OrdensServicoNumero, TipoServico, SIVPP_ServicosId, Valor, Desconto, DescontoMaximo,
         ValorLiquido, Situacao, Inspecao, EmitiuSegundaVia, DataConclusao, DocumentoImpresso
    FROM SIVPP_OrdensServicoItens WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_OrdensServicoItens_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_OrdensServicoNumero VARCHAR(50), IN p_TipoServico VARCHAR(20),
  IN p_SIVPP_ServicosId CHAR(36) CHARACTER SET ascii, IN p_Valor DECIMAL(18,2), IN p_Desconto DECIMAL(18,6),
  IN p_DescontoMaximo DECIMAL(18,2), IN p_ValorLiquido DECIMAL(18,2), IN p_Situacao VARCHAR(2), IN p_Inspecao BOOLEAN,
  IN p_EmitiuSegundaVia BOOLEAN, IN p_DataConclusao DATETIME(3), IN p_DocumentoImpresso BOOLEAN)
  INSERT INTO SIVPP_OrdensServicoItens (Id, SIVPP_OrdensServicoId, SIVPP_OrdensServicoNumero, TipoServico, SIVPP_ServicosId, Valor,
    Desconto, DescontoMaximo, ValorLiquido, Situacao, Inspecao, EmitiuSegundaVia, DataConclusao, DocumentoImpresso)
  VALUES (p_Id, p_SIVPP_OrdensServicoId, p_SIVPP_OrdensServicoNumero, p_TipoServico, p_SIVPP_ServicosId, p_Valor, p_Desconto,
    p_DescontoMaximo, p_ValorLiquido, p_Situacao, p_Inspecao, p_EmitiuSegundaVia, p_DataConclusao, p_DocumentoImpresso)//
CREATE OR REPLACE PROCEDURE SIVPP_OrdensServicoItens_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_OrdensServicoNumero VARCHAR(50), IN p_TipoServico VARCHAR(20),
  IN p_SIVPP_ServicosId CHAR(36) CHARACTER SET ascii, IN p_Valor DECIMAL(18,2), IN p_Desconto DECIMAL(18,6),
  IN p_DescontoMaximo DECIMAL(18,2), IN p_ValorLiquido DECIMAL(18,2), IN p_Situacao VARCHAR(2), IN p_Inspecao BOOLEAN,
  IN p_EmitiuSegundaVia BOOLEAN, IN p_DataConclusao DATETIME(3), IN p_DocumentoImpresso BOOLEAN)
  UPDATE SIVPP_OrdensServicoItens SET SIVPP_OrdensServicoId = p_SIVPP_OrdensServicoId,
    SIVPP_OrdensServicoNumero = p_SIVPP_OrdensServicoNumero, TipoServico = p_TipoServico, SIVPP_ServicosId = p_SIVPP_ServicosId,
    Valor = p_Valor, Desconto = p_Desconto, DescontoMaximo = p_DescontoMaximo, ValorLiquido = p_ValorLiquido,
    Situacao = p_Situacao, Inspecao = p_Inspecao, EmitiuSegundaVia = p_EmitiuSegundaVia, DataConclusao = p_DataConclusao,
    DocumentoImpresso = p_DocumentoImpresso
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_OrdensServicoItens_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_OrdensServicoItens WHERE Id = p_Id//
-- Per service: how many items of the company's orders opened in the period, and their net value
-- (cancelled items left out).
CREATE OR REPLACE PROCEDURE SIVPP_OrdensServicoItensTotal_Get(IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii,
  IN p_DataAberturaDe DATETIME(3), IN p_DataAberturaAte DATETIME(3))
  SELECT Principal_EmpresasId, Quantidade, NomeServico, Valor FROM (
    SELECT o.Principal_EmpresasId, CAST(COUNT(*) AS INT) AS Quantidade, s.Descricao AS NomeServico, SUM(i.ValorLiquido) AS Valor
      FROM SIVPP_OrdensServicoItens i JOIN SIVPP_OrdensServico o ON o.Id = i.SIVPP_OrdensServicoId
      JOIN SIVPP_Servicos s ON s.Id = i.SIVPP_ServicosId
     WHERE o.Principal_EmpresasId = p_Principal_EmpresasId AND o.DataAbertura >= p_DataAberturaDe
       AND o.DataAbertura <= p_DataAberturaAte AND i.Situacao <> 'CA'
     GROUP BY o.Principal_EmpresasId, s.Descricao) t
   ORDER BY NomeServico//

-- Equipamentos (keyed by their service order).
CREATE OR REPLACE PROCEDURE SIVPP_Equipamentos_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT e.Principal_EmpresasId, e.SIVPP_OrdensServicoId, e.NumeroEquipamento, e.SIVPP_FabricantesId, e.Fabricante,
         e.DataConstrucao, e.SIVPP_TiposEquipamentoId, e.SIVPP_AplicadorRevestimentosId, e.SIVPP_RevestimentosId, e.QtdInspecao,
         e.LocalizarMedidasEspessura, e.Calotas, e.Costados, e.QuebraOndas, o.Placa, v.Renavam, o.Chassi,
         e.EspessuraMinimaNaoAplicavel, e.CodigoNiev, e.QuantidadeCompartimentos, e.CriadoDataHora, e.AtualizadoDataHora,
         e.PossuiCTPP, e.CTPPNumero, e.CTPPOrganismoCertificadorProduto, e.CTPPDataVencimento, e.CTPPFamilia, e.Anteparas,
         e.CTPPEquipamentoUf, e.CTPPEquipamentoMunicipio
    FROM SIVPP_Equipamentos e JOIN SIVPP_OrdensServico o ON o.Id = e.SIVPP_OrdensServicoId
    LEFT JOIN SIVPP_Veiculos v ON v.SIVPP_OrdensServicoId = e.SIVPP_OrdensServicoId
   WHERE e.SIVPP_OrdensServicoId = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Equipamentos_Add(IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii, IN p_NumeroEquipamento VARCHAR(20),
  IN p_SIVPP_FabricantesId CHAR(36) CHARACTER SET ascii, IN p_Fabricante VARCHAR(100), IN p_DataConstrucao DATETIME(3),
  IN p_SIVPP_TiposEquipamentoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_AplicadorRevestimentosId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_RevestimentosId CHAR(36) CHARACTER SET ascii, IN p_QtdInspecao INT, IN p_LocalizarMedidasEspessura BOOLEAN,
  IN p_Calotas DOUBLE, IN p_Costados DOUBLE, IN p_QuebraOndas DOUBLE, IN p_EspessuraMinimaNaoAplicavel BOOLEAN,
  IN p_CodigoNiev VARCHAR(17), IN p_QuantidadeCompartimentos INT, IN p_PossuiCTPP BOOLEAN, IN p_CTPPNumero VARCHAR(50),
  IN p_CTPPOrganismoCertificadorProduto VARCHAR(255), IN p_CTPPDataVencimento DATETIME(3), IN p_CTPPFamilia VARCHAR(50),
  IN p_Anteparas DOUBLE, IN p_CTPPEquipamentoUf VARCHAR(2), IN p_CTPPEquipamentoMunicipio VARCHAR(100))
  INSERT INTO SIVPP_Equipamentos (Principal_EmpresasId, SIVPP_OrdensServicoId, NumeroEquipamento, SIVPP_FabricantesId, Fabricante,
    DataConstrucao, SIVPP_TiposEquipamentoId, SIVPP_AplicadorRevestimentosId, SIVPP_RevestimentosId, QtdInspecao,
    LocalizarMedidasEspessura, Calotas, Costados, QuebraOndas, EspessuraMinimaNaoAplicavel, CodigoNiev, QuantidadeCompartimentos,
    CriadoDataHora, AtualizadoDataHora, PossuiCTPP, CTPPNumero, CTPPOrganismoCertificadorProduto, CTPPDataVencimento, CTPPFamilia,
    Anteparas, CTPPEquipamentoUf, CTPPEquipamentoMunicipio)
  VALUES (p_Principal_EmpresasId, p_SIVPP_OrdensServicoId, p_NumeroEquipamento, p_SIVPP_FabricantesId, p_Fabricante,
    p_DataConstrucao, p_SIVPP_TiposEquipamentoId, p_SIVPP_AplicadorRevestimentosId, p_SIVPP_RevestimentosId, p_QtdInspecao,
    p_LocalizarMedidasEspessura, p_Calotas, p_Costados, p_QuebraOndas, p_EspessuraMinimaNaoAplicavel, p_CodigoNiev,
    p_QuantidadeCompartimentos, NOW(3), NOW(3), p_PossuiCTPP, p_CTPPNumero, p_CTPPOrganismoCertificadorProduto,
    p_CTPPDataVencimento, p_CTPPFamilia, p_Anteparas, p_CTPPEquipamentoUf, p_CTPPEquipamentoMunicipio)//
CREATE OR REPLACE PROCEDURE SIVPP_Equipamentos_Update(IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii, IN p_NumeroEquipamento VARCHAR(20),
  IN p_SIVPP_FabricantesId CHAR(36) CHARACTER SET ascii, IN p_Fabricante VARCHAR(100), IN p_DataConstrucao DATETIME(3),
  IN p_SIVPP_TiposEquipamentoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_AplicadorRevestimentosId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_RevestimentosId CHAR(36) CHARACTER SET ascii, IN p_QtdInspecao INT, IN p_LocalizarMedidasEspessura BOOLEAN,
  IN p_Calotas DOUBLE, IN p_Costados DOUBLE, IN p_QuebraOndas DOUBLE, IN p_EspessuraMinimaNaoAplicavel BOOLEAN,
  IN p_CodigoNiev VARCHAR(17), IN p_QuantidadeCompartimentos INT, IN p_PossuiCTPP BOOLEAN, IN p_CTPPNumero VARCHAR(50),
  IN p_CTPPOrganismoCertificadorProduto VARCHAR(255), IN p_CTPPDataVencimento DATETIME(3), IN p_CTPPFamilia VARCHAR(50),
  IN p_Anteparas DOUBLE, IN p_CTPPEquipamentoUf VARCHAR(2), IN p_CTPPEquipamentoMunicipio VARCHAR(100))
  UPDATE SIVPP_Equipamentos SET Principal_EmpresasId = p_Principal_EmpresasId, NumeroEquipamento = p_NumeroEquipamento,
    SIVPP_FabricantesId = p_SIVPP_FabricantesId, Fabricante = p_Fabricante, DataConstrucao = p_DataConstrucao,
    SIVPP_TiposEquipamentoId = p_SIVPP_TiposEquipamentoId, SIVPP_AplicadorRevestimentosId = p_SIVPP_AplicadorRevestimentosId,
    SIVPP_RevestimentosId = p_SIVPP_RevestimentosId, QtdInspecao = p_QtdInspecao,
    LocalizarMedidasEspessura = p_LocalizarMedidasEspessura, Calotas = p_Calotas, Costados = p_Costados,
    QuebraOndas = p_QuebraOndas, EspessuraMinimaNaoAplicavel = p_EspessuraMinimaNaoAplicavel, CodigoNiev = p_CodigoNiev,
    QuantidadeCompartimentos = p_QuantidadeCompartimentos, AtualizadoDataHora = NOW(3), PossuiCTPP = p_PossuiCTPP,
    CTPPNumero = p_CTPPNumero, CTPPOrganismoCertificadorProduto = p_CTPPOrganismoCertificadorProduto,
    CTPPDataVencimento = p_CTPPDataVencimento, CTPPFamilia = p_CTPPFamilia, Anteparas = p_Anteparas,
    CTPPEquipamentoUf = p_CTPPEquipamentoUf, CTPPEquipamentoMunicipio = p_CTPPEquipamentoMunicipio
  WHERE SIVPP_OrdensServicoId = p_SIVPP_OrdensServicoId//
CREATE OR REPLACE PROCEDURE SIVPP_Equipamentos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_Equipamentos WHERE SIVPP_OrdensServicoId = p_Id//

-- The equipment's product groups (CoreLibrary mapping: one parameter per property).
CREATE OR REPLACE PROCEDURE SIVPP_EquipamentosGruposProdutosPerigosos_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, SIVPP_OrdemServicoId, Grupo, Ordem, IncluidoDataHora FROM SIVPP_EquipamentosGruposProdutosPerigosos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_EquipamentosGruposProdutosPerigosos_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_OrdemServicoId CHAR(36) CHARACTER SET ascii, IN p_Grupo VARCHAR(50), IN p_Ordem INT)
  INSERT INTO SIVPP_EquipamentosGruposProdutosPerigosos (Id, SIVPP_OrdemServicoId, Grupo, Ordem, IncluidoDataHora)
  VALUES (p_Id, p_SIVPP_OrdemServicoId, p_Grupo, p_Ordem, NOW(3))//
CREATE OR REPLACE PROCEDURE SIVPP_EquipamentosGruposProdutosPerigosos_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_OrdemServicoId CHAR(36) CHARACTER SET ascii, IN p_Grupo VARCHAR(50), IN p_Ordem INT)
  UPDATE SIVPP_EquipamentosGruposProdutosPerigosos SET SIVPP_OrdemServicoId = p_SIVPP_OrdemServicoId, Grupo = p_Grupo,
    Ordem = p_Ordem
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_EquipamentosGruposProdutosPerigosos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_EquipamentosGruposProdutosPerigosos WHERE Id = p_Id//
DELIMITER ;
