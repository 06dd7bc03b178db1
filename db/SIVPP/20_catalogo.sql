-- Catalogue modules: tank-lining applicators, camera areas, job titles (procedures only: the
-- table is in 10_login.sql), checklists, equipment types, vehicle species, non-conformities and
-- their evidences, manufacturers, decontamination purposes and types, makes/models, referrer
-- types, service types, application versions, and the fixed lists of Listas (body types, fuels,
-- colours, municipalities, norms) with their seed rows. Views in 80_catalogo_views.sql, foreign
-- keys to other files' tables in 90_catalogo_fk.sql.
SET FOREIGN_KEY_CHECKS = 0;
DROP TABLE IF EXISTS SIVPP_AplicadorRevestimentos, SIVPP_Areas, SIVPP_CheckList, SIVPP_TiposEquipamento,
  SIVPP_EspeciesTiposVeiculo, SIVPP_NaoConformidadesEvidencias, SIVPP_Fabricantes,
  SIVPP_FinalidadeDescontaminacao, SIVPP_Carrocarias, SIVPP_Combustiveis, SIVPP_Cores,
  Principal_Municipios, SIVPP_Normas, SIVPP_MarcasModelos, SIVPP_NaoConformidades, SIVPP_TiposIndicacao,
  SIVPP_TipoDescontaminacao, TipoServico, SIVPP_Versoes;
SET FOREIGN_KEY_CHECKS = 1;

CREATE TABLE SIVPP_AplicadorRevestimentos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Descricao VARCHAR(255) NOT NULL,
  Ativo BOOLEAN NOT NULL DEFAULT TRUE,
  CpfCnpj VARCHAR(20) NOT NULL DEFAULT '',
  UNIQUE KEY IX_SIVPP_AplicadorRevestimentos_Descricao (Descricao)
);

CREATE TABLE SIVPP_Areas (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresaId CHAR(36) CHARACTER SET ascii NOT NULL,
  NomeArea VARCHAR(50) NOT NULL,
  PastaVideos VARCHAR(255) NOT NULL,
  Ativo BOOLEAN NOT NULL DEFAULT TRUE,
  SubPastaEspecifica BOOLEAN NOT NULL DEFAULT FALSE,
  DescricaoSubPasta VARCHAR(50) NOT NULL DEFAULT '',
  NomeArquivoEspecifico BOOLEAN NOT NULL DEFAULT FALSE,
  DescricaoNomeArquivo VARCHAR(50) NOT NULL DEFAULT '',
  TamanhoMaximoPastaVideos DECIMAL(8,2) NOT NULL DEFAULT 0,
  ObterDataCriacaoDoNomeDoArquivo BOOLEAN NOT NULL DEFAULT FALSE,
  DuracaoPadraoVideo INT NOT NULL DEFAULT 5,
  NomeDoArquivoPorDataCriacao VARCHAR(255) NOT NULL DEFAULT '',
  UNIQUE KEY IX_SIVPP_Areas_NomeArea (Principal_EmpresaId, NomeArea),
  UNIQUE KEY IX_SIVPP_Areas_Pasta (Principal_EmpresaId, PastaVideos)
);

CREATE TABLE SIVPP_CheckList (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresaId CHAR(36) CHARACTER SET ascii NOT NULL,
  Nome VARCHAR(50) NOT NULL,
  Descricao VARCHAR(255) NOT NULL,
  Documento LONGBLOB,
  Ativo BOOLEAN NOT NULL DEFAULT TRUE,
  UNIQUE KEY IX_SIVPP_CheckList_Nome (Principal_EmpresaId, Nome)
);

CREATE TABLE SIVPP_TiposEquipamento (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Nome VARCHAR(50) NOT NULL,
  Ativo BOOLEAN NOT NULL DEFAULT TRUE,
  UNIQUE KEY IX_TiposEquipamento_Nome (Nome)
);

CREATE TABLE SIVPP_EspeciesTiposVeiculo (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Descricao VARCHAR(255) NOT NULL,
  Ativo BOOLEAN NOT NULL DEFAULT TRUE,
  UNIQUE KEY IX_SIVPP_EspeciesTiposVeiculo_Descricao (Descricao)
);

CREATE TABLE SIVPP_NaoConformidadesEvidencias (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Norma VARCHAR(10) NOT NULL,
  Item VARCHAR(20) NOT NULL,
  Evidencia VARCHAR(255) NOT NULL,
  UNIQUE KEY IX_SIVPP_NaoConformidadesEvidencias_Evidencia (Norma, Item, Evidencia)
);

CREATE TABLE SIVPP_Fabricantes (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Nome VARCHAR(100) NOT NULL,
  Ativo BOOLEAN NOT NULL DEFAULT TRUE,
  UNIQUE KEY IX_SIVPP_Fabricantes_Nome (Nome)
);

CREATE TABLE SIVPP_FinalidadeDescontaminacao (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Descricao VARCHAR(50) NOT NULL,
  Ativo BOOLEAN NOT NULL DEFAULT TRUE,
  UNIQUE KEY IX_SIVPP_FinalidadeDescontaminacao_Descricao (Descricao)
);

CREATE TABLE SIVPP_MarcasModelos (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Descricao VARCHAR(72) NOT NULL,
  Ativo BOOLEAN NOT NULL DEFAULT TRUE,
  UNIQUE KEY IX_TabelaMarcasModelosVersoes (Descricao)
);

CREATE TABLE SIVPP_NaoConformidades (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Norma VARCHAR(10) NOT NULL,
  Item VARCHAR(20) NOT NULL,
  Ordenacao INT NOT NULL DEFAULT 0,
  Descricao VARCHAR(255) NOT NULL,
  ItemDeAgrupamento BOOLEAN NOT NULL DEFAULT FALSE,
  GrupoInspecao BOOLEAN NOT NULL DEFAULT FALSE,
  Ativo BOOLEAN NOT NULL DEFAULT TRUE,
  UNIQUE KEY IX_SIVPP_NaoConformidades_Item (Norma, Item),
  UNIQUE KEY IX_SIVPP_NaoConformidades_Descricao (Norma, Descricao)
);

CREATE TABLE SIVPP_TiposIndicacao (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  Nome VARCHAR(50) NOT NULL,
  Situacao BOOLEAN NOT NULL DEFAULT TRUE,
  UNIQUE KEY IX_SIVPP_TiposIndicacao_Nome (Principal_EmpresasId, Nome)
);

CREATE TABLE SIVPP_TipoDescontaminacao (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Descricao VARCHAR(50) NOT NULL,
  Ativo BOOLEAN NOT NULL DEFAULT TRUE,
  UNIQUE KEY IX_SIVPP_TipoDescontaminacao_Descricao (Descricao)
);

CREATE TABLE TipoServico (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Descricao VARCHAR(72) NOT NULL,
  Situacao BOOLEAN NOT NULL DEFAULT TRUE,
  RegistroVersao BINARY(8) NOT NULL,
  UNIQUE KEY IX_TipoServico_Descricao (Descricao)
);

CREATE TABLE SIVPP_Versoes (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  VersaoAplicacao VARCHAR(15) NOT NULL,
  AtualizadoDataHora DATETIME(3),
  AtualizadoNomeMaquina VARCHAR(255) NOT NULL,
  SIVPP_PrincipalEmpresaId CHAR(36) CHARACTER SET ascii NOT NULL,
  LinkDownloadAplicacao VARCHAR(255) NOT NULL
);

-- Fixed lists of Listas (read only through their views and name/value procedures).
CREATE TABLE SIVPP_Carrocarias (Id INT NOT NULL PRIMARY KEY, Descricao VARCHAR(50) NOT NULL);
CREATE TABLE SIVPP_Combustiveis (Id INT NOT NULL PRIMARY KEY, Descricao VARCHAR(50) NOT NULL);
CREATE TABLE SIVPP_Cores (Id INT NOT NULL PRIMARY KEY, Descricao VARCHAR(50) NOT NULL);
CREATE TABLE Principal_Municipios (Codigo INT NOT NULL PRIMARY KEY, MunicipioNome VARCHAR(100) NOT NULL, UF CHAR(2) NOT NULL);
CREATE TABLE SIVPP_Normas (Norma VARCHAR(10) NOT NULL PRIMARY KEY);

DELIMITER //

-- AplicadorRevestimento
CREATE OR REPLACE PROCEDURE SIVPP_AplicadorRevestimentos_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Descricao VARCHAR(255), IN p_Ativo BOOLEAN, IN p_CpfCnpj VARCHAR(20))
  INSERT INTO SIVPP_AplicadorRevestimentos (Id, Descricao, Ativo, CpfCnpj) VALUES (p_Id, p_Descricao, p_Ativo, p_CpfCnpj)//
CREATE OR REPLACE PROCEDURE SIVPP_AplicadorRevestimentos_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Descricao VARCHAR(255), IN p_Ativo BOOLEAN, IN p_CpfCnpj VARCHAR(20))
  UPDATE SIVPP_AplicadorRevestimentos SET Descricao = p_Descricao, Ativo = p_Ativo, CpfCnpj = p_CpfCnpj WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_AplicadorRevestimentos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_AplicadorRevestimentos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_AplicadorRevestimentos_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Descricao, Ativo, CpfCnpj FROM SIVPP_AplicadorRevestimentos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_AplicadorRevestimentos_GetList_Value()
  SELECT Id, Descricao FROM SIVPP_AplicadorRevestimentos WHERE Ativo ORDER BY Descricao//

-- Areas
CREATE OR REPLACE PROCEDURE SIVPP_Areas_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresaId CHAR(36) CHARACTER SET ascii, IN p_NomeArea VARCHAR(50), IN p_PastaVideos VARCHAR(255),
  IN p_Ativo BOOLEAN, IN p_SubPastaEspecifica BOOLEAN, IN p_DescricaoSubPasta VARCHAR(50),
  IN p_NomeArquivoEspecifico BOOLEAN, IN p_DescricaoNomeArquivo VARCHAR(50), IN p_TamanhoMaximoPastaVideos DECIMAL(8,2),
  IN p_ObterDataCriacaoDoNomeDoArquivo BOOLEAN, IN p_DuracaoPadraoVideo INT, IN p_NomeDoArquivoPorDataCriacao VARCHAR(255))
  INSERT INTO SIVPP_Areas (Id, Principal_EmpresaId, NomeArea, PastaVideos, Ativo, SubPastaEspecifica, DescricaoSubPasta,
    NomeArquivoEspecifico, DescricaoNomeArquivo, TamanhoMaximoPastaVideos, ObterDataCriacaoDoNomeDoArquivo,
    DuracaoPadraoVideo, NomeDoArquivoPorDataCriacao)
  VALUES (p_Id, p_Principal_EmpresaId, p_NomeArea, p_PastaVideos, p_Ativo, p_SubPastaEspecifica, p_DescricaoSubPasta,
    p_NomeArquivoEspecifico, p_DescricaoNomeArquivo, p_TamanhoMaximoPastaVideos, p_ObterDataCriacaoDoNomeDoArquivo,
    p_DuracaoPadraoVideo, p_NomeDoArquivoPorDataCriacao)//
CREATE OR REPLACE PROCEDURE SIVPP_Areas_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresaId CHAR(36) CHARACTER SET ascii, IN p_NomeArea VARCHAR(50), IN p_PastaVideos VARCHAR(255),
  IN p_Ativo BOOLEAN, IN p_SubPastaEspecifica BOOLEAN, IN p_DescricaoSubPasta VARCHAR(50),
  IN p_NomeArquivoEspecifico BOOLEAN, IN p_DescricaoNomeArquivo VARCHAR(50), IN p_TamanhoMaximoPastaVideos DECIMAL(8,2),
  IN p_ObterDataCriacaoDoNomeDoArquivo BOOLEAN, IN p_DuracaoPadraoVideo INT, IN p_NomeDoArquivoPorDataCriacao VARCHAR(255))
  UPDATE SIVPP_Areas SET Principal_EmpresaId = p_Principal_EmpresaId, NomeArea = p_NomeArea, PastaVideos = p_PastaVideos,
    Ativo = p_Ativo, SubPastaEspecifica = p_SubPastaEspecifica, DescricaoSubPasta = p_DescricaoSubPasta,
    NomeArquivoEspecifico = p_NomeArquivoEspecifico, DescricaoNomeArquivo = p_DescricaoNomeArquivo,
    TamanhoMaximoPastaVideos = p_TamanhoMaximoPastaVideos, ObterDataCriacaoDoNomeDoArquivo = p_ObterDataCriacaoDoNomeDoArquivo,
    DuracaoPadraoVideo = p_DuracaoPadraoVideo, NomeDoArquivoPorDataCriacao = p_NomeDoArquivoPorDataCriacao
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Areas_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_Areas WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Areas_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresaId, NomeArea, PastaVideos, Ativo, SubPastaEspecifica, DescricaoSubPasta, NomeArquivoEspecifico,
    DescricaoNomeArquivo, TamanhoMaximoPastaVideos, ObterDataCriacaoDoNomeDoArquivo, DuracaoPadraoVideo, NomeDoArquivoPorDataCriacao
  FROM SIVPP_Areas WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Areas_GetList_Value(IN p_Principal_EmpresaId CHAR(36) CHARACTER SET ascii)
  SELECT Id, NomeArea FROM SIVPP_Areas WHERE Principal_EmpresaId = p_Principal_EmpresaId AND Ativo ORDER BY NomeArea//

-- Cargos (table Principal_Cargos in 10_login.sql)
CREATE OR REPLACE PROCEDURE Principal_Cargos_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_GruposGerenciaisId CHAR(36) CHARACTER SET ascii, IN p_Nome VARCHAR(255), IN p_Ativo BOOLEAN)
  INSERT INTO Principal_Cargos (Id, Principal_GruposGerenciaisId, Nome, Ativo) VALUES (p_Id, p_Principal_GruposGerenciaisId, p_Nome, p_Ativo)//
CREATE OR REPLACE PROCEDURE Principal_Cargos_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_GruposGerenciaisId CHAR(36) CHARACTER SET ascii, IN p_Nome VARCHAR(255), IN p_Ativo BOOLEAN)
  UPDATE Principal_Cargos SET Principal_GruposGerenciaisId = p_Principal_GruposGerenciaisId, Nome = p_Nome, Ativo = p_Ativo WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE Principal_Cargos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM Principal_Cargos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE Principal_Cargos_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_GruposGerenciaisId, Nome, Ativo FROM Principal_Cargos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE Principal_Cargos_GetList_Value(IN p_Principal_GruposGerenciaisId CHAR(36) CHARACTER SET ascii)
  SELECT Id, Nome FROM Principal_Cargos WHERE Principal_GruposGerenciaisId = p_Principal_GruposGerenciaisId AND Ativo ORDER BY Nome//

-- CheckList
CREATE OR REPLACE PROCEDURE SIVPP_CheckList_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresaId CHAR(36) CHARACTER SET ascii, IN p_Nome VARCHAR(50), IN p_Descricao VARCHAR(255),
  IN p_Documento LONGBLOB, IN p_Ativo BOOLEAN)
  INSERT INTO SIVPP_CheckList (Id, Principal_EmpresaId, Nome, Descricao, Documento, Ativo)
  VALUES (p_Id, p_Principal_EmpresaId, p_Nome, p_Descricao, p_Documento, p_Ativo)//
CREATE OR REPLACE PROCEDURE SIVPP_CheckList_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresaId CHAR(36) CHARACTER SET ascii, IN p_Nome VARCHAR(50), IN p_Descricao VARCHAR(255),
  IN p_Documento LONGBLOB, IN p_Ativo BOOLEAN)
  UPDATE SIVPP_CheckList SET Principal_EmpresaId = p_Principal_EmpresaId, Nome = p_Nome, Descricao = p_Descricao,
    Documento = p_Documento, Ativo = p_Ativo WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_CheckList_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_CheckList WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_CheckList_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresaId, Nome, Descricao, Documento, Ativo FROM SIVPP_CheckList WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_CheckList_GetList_Value(IN p_Principal_EmpresaId CHAR(36) CHARACTER SET ascii)
  SELECT Id, Nome FROM SIVPP_CheckList WHERE Principal_EmpresaId = p_Principal_EmpresaId AND Ativo ORDER BY Nome//

-- TipoEquipamento
CREATE OR REPLACE PROCEDURE SIVPP_TiposEquipamento_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Nome VARCHAR(50), IN p_Ativo BOOLEAN)
  INSERT INTO SIVPP_TiposEquipamento (Id, Nome, Ativo) VALUES (p_Id, p_Nome, p_Ativo)//
CREATE OR REPLACE PROCEDURE SIVPP_TiposEquipamento_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Nome VARCHAR(50), IN p_Ativo BOOLEAN)
  UPDATE SIVPP_TiposEquipamento SET Nome = p_Nome, Ativo = p_Ativo WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_TiposEquipamento_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_TiposEquipamento WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_TiposEquipamento_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Nome, Ativo FROM SIVPP_TiposEquipamento WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_TiposEquipamento_GetList_Value()
  SELECT Id, Nome FROM SIVPP_TiposEquipamento WHERE Ativo ORDER BY Nome//

-- EspecieTipoVeiculo
CREATE OR REPLACE PROCEDURE SIVPP_EspeciesTiposVeiculo_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Descricao VARCHAR(255), IN p_Ativo BOOLEAN)
  INSERT INTO SIVPP_EspeciesTiposVeiculo (Id, Descricao, Ativo) VALUES (p_Id, p_Descricao, p_Ativo)//
CREATE OR REPLACE PROCEDURE SIVPP_EspeciesTiposVeiculo_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Descricao VARCHAR(255), IN p_Ativo BOOLEAN)
  UPDATE SIVPP_EspeciesTiposVeiculo SET Descricao = p_Descricao, Ativo = p_Ativo WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_EspeciesTiposVeiculo_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_EspeciesTiposVeiculo WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_EspeciesTiposVeiculo_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Descricao, Ativo FROM SIVPP_EspeciesTiposVeiculo WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_EspeciesTiposVeiculo_GetList_Value()
  SELECT Id, Descricao FROM SIVPP_EspeciesTiposVeiculo WHERE Ativo ORDER BY Descricao//

-- NaoConformidadeEvidencia
CREATE OR REPLACE PROCEDURE SIVPP_NaoConformidadesEvidencias_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Norma VARCHAR(10), IN p_Item VARCHAR(20), IN p_Evidencia VARCHAR(255))
  INSERT INTO SIVPP_NaoConformidadesEvidencias (Id, Norma, Item, Evidencia) VALUES (p_Id, p_Norma, p_Item, p_Evidencia)//
CREATE OR REPLACE PROCEDURE SIVPP_NaoConformidadesEvidencias_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Norma VARCHAR(10), IN p_Item VARCHAR(20), IN p_Evidencia VARCHAR(255))
  UPDATE SIVPP_NaoConformidadesEvidencias SET Norma = p_Norma, Item = p_Item, Evidencia = p_Evidencia WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_NaoConformidadesEvidencias_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_NaoConformidadesEvidencias WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_NaoConformidadesEvidencias_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Norma, Item, Evidencia FROM SIVPP_NaoConformidadesEvidencias WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_NaoConformidadesEvidencias_GetList_Value()
  SELECT Id, Evidencia FROM SIVPP_NaoConformidadesEvidencias ORDER BY Evidencia//

-- Fabricante (the list takes a management group; manufacturers are shared by all)
CREATE OR REPLACE PROCEDURE SIVPP_Fabricantes_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Nome VARCHAR(100), IN p_Ativo BOOLEAN)
  INSERT INTO SIVPP_Fabricantes (Id, Nome, Ativo) VALUES (p_Id, p_Nome, p_Ativo)//
CREATE OR REPLACE PROCEDURE SIVPP_Fabricantes_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Nome VARCHAR(100), IN p_Ativo BOOLEAN)
  UPDATE SIVPP_Fabricantes SET Nome = p_Nome, Ativo = p_Ativo WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Fabricantes_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_Fabricantes WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Fabricantes_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Nome, Ativo FROM SIVPP_Fabricantes WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Fabricantes_GetList_Value(IN p_Principal_GruposGerenciaisId CHAR(36) CHARACTER SET ascii)
  SELECT Id, Nome FROM SIVPP_Fabricantes WHERE Ativo ORDER BY Nome//

-- FinalidadeDescontaminacao
CREATE OR REPLACE PROCEDURE SIVPP_FinalidadeDescontaminacao_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Descricao VARCHAR(50), IN p_Ativo BOOLEAN)
  INSERT INTO SIVPP_FinalidadeDescontaminacao (Id, Descricao, Ativo) VALUES (p_Id, p_Descricao, p_Ativo)//
CREATE OR REPLACE PROCEDURE SIVPP_FinalidadeDescontaminacao_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Descricao VARCHAR(50), IN p_Ativo BOOLEAN)
  UPDATE SIVPP_FinalidadeDescontaminacao SET Descricao = p_Descricao, Ativo = p_Ativo WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_FinalidadeDescontaminacao_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_FinalidadeDescontaminacao WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_FinalidadeDescontaminacao_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Descricao, Ativo FROM SIVPP_FinalidadeDescontaminacao WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_FinalidadeDescontaminacao_GetList()
  SELECT Id, Descricao FROM SIVPP_FinalidadeDescontaminacao WHERE Ativo ORDER BY Descricao//

-- Listas
CREATE OR REPLACE PROCEDURE SIVPP_Carrocarias_GetList_Value() SELECT Id, Descricao FROM SIVPP_Carrocarias ORDER BY Descricao//
CREATE OR REPLACE PROCEDURE SIVPP_Combustiveis_GetList_Value() SELECT Id, Descricao FROM SIVPP_Combustiveis ORDER BY Descricao//
CREATE OR REPLACE PROCEDURE SIVPP_Cores_GetList_Value() SELECT Id, Descricao FROM SIVPP_Cores ORDER BY Descricao//
CREATE OR REPLACE PROCEDURE SIVPP_Normas_GetList_Value() SELECT Norma FROM SIVPP_Normas ORDER BY Norma//

-- MarcaModelo (int ids: the new one comes back in p_NewId)
CREATE OR REPLACE PROCEDURE SIVPP_MarcasModelos_Add(IN p_Descricao VARCHAR(72), OUT p_NewId INT, IN p_Ativo BOOLEAN)
BEGIN
  INSERT INTO SIVPP_MarcasModelos (Descricao, Ativo) VALUES (p_Descricao, p_Ativo);
  SET p_NewId = LAST_INSERT_ID();
END//
CREATE OR REPLACE PROCEDURE SIVPP_MarcasModelos_Update(IN p_Id INT, IN p_Descricao VARCHAR(72), IN p_Ativo BOOLEAN)
  UPDATE SIVPP_MarcasModelos SET Descricao = p_Descricao, Ativo = p_Ativo WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_MarcasModelos_Delete(IN p_Id INT)
  DELETE FROM SIVPP_MarcasModelos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_MarcasModelos_Get(IN p_Id INT)
  SELECT Id, Descricao, Ativo FROM SIVPP_MarcasModelos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_MarcasModelos_GetList_Value()
  SELECT Id, Descricao FROM SIVPP_MarcasModelos WHERE Ativo ORDER BY Descricao//

-- NaoConformidade
CREATE OR REPLACE PROCEDURE SIVPP_NaoConformidades_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Norma VARCHAR(10),
  IN p_Item VARCHAR(20), IN p_Ordenacao INT, IN p_Descricao VARCHAR(255), IN p_ItemDeAgrupamento BOOLEAN,
  IN p_GrupoInspecao BOOLEAN, IN p_Ativo BOOLEAN)
  INSERT INTO SIVPP_NaoConformidades (Id, Norma, Item, Ordenacao, Descricao, ItemDeAgrupamento, GrupoInspecao, Ativo)
  VALUES (p_Id, p_Norma, p_Item, p_Ordenacao, p_Descricao, p_ItemDeAgrupamento, p_GrupoInspecao, p_Ativo)//
CREATE OR REPLACE PROCEDURE SIVPP_NaoConformidades_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Norma VARCHAR(10),
  IN p_Item VARCHAR(20), IN p_Ordenacao INT, IN p_Descricao VARCHAR(255), IN p_ItemDeAgrupamento BOOLEAN,
  IN p_GrupoInspecao BOOLEAN, IN p_Ativo BOOLEAN)
  UPDATE SIVPP_NaoConformidades SET Norma = p_Norma, Item = p_Item, Ordenacao = p_Ordenacao, Descricao = p_Descricao,
    ItemDeAgrupamento = p_ItemDeAgrupamento, GrupoInspecao = p_GrupoInspecao, Ativo = p_Ativo WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_NaoConformidades_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_NaoConformidades WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_NaoConformidades_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Norma, Item, Ordenacao, Descricao, ItemDeAgrupamento, GrupoInspecao, Ativo FROM SIVPP_NaoConformidades WHERE Id = p_Id//

-- TipoIndicacao
CREATE OR REPLACE PROCEDURE SIVPP_TiposIndicacao_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_Nome VARCHAR(50), IN p_Situacao BOOLEAN)
  INSERT INTO SIVPP_TiposIndicacao (Id, Principal_EmpresasId, Nome, Situacao) VALUES (p_Id, p_Principal_EmpresasId, p_Nome, p_Situacao)//
CREATE OR REPLACE PROCEDURE SIVPP_TiposIndicacao_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_Nome VARCHAR(50), IN p_Situacao BOOLEAN)
  UPDATE SIVPP_TiposIndicacao SET Principal_EmpresasId = p_Principal_EmpresasId, Nome = p_Nome, Situacao = p_Situacao WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_TiposIndicacao_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_TiposIndicacao WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_TiposIndicacao_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, Nome, Situacao FROM SIVPP_TiposIndicacao WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_TiposIndicacao_GetList_Value(IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii)
  SELECT Id, Nome FROM SIVPP_TiposIndicacao WHERE Principal_EmpresasId = p_Principal_EmpresasId AND Situacao ORDER BY Nome//

-- TipoDescontaminacao
CREATE OR REPLACE PROCEDURE SIVPP_TipoDescontaminacao_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Descricao VARCHAR(50), IN p_Ativo BOOLEAN)
  INSERT INTO SIVPP_TipoDescontaminacao (Id, Descricao, Ativo) VALUES (p_Id, p_Descricao, p_Ativo)//
CREATE OR REPLACE PROCEDURE SIVPP_TipoDescontaminacao_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Descricao VARCHAR(50), IN p_Ativo BOOLEAN)
  UPDATE SIVPP_TipoDescontaminacao SET Descricao = p_Descricao, Ativo = p_Ativo WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_TipoDescontaminacao_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_TipoDescontaminacao WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_TipoDescontaminacao_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Descricao, Ativo FROM SIVPP_TipoDescontaminacao WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_TipoDescontaminacao_GetList()
  SELECT Id, Descricao FROM SIVPP_TipoDescontaminacao WHERE Ativo ORDER BY Descricao//

-- TipoServico (int ids and row versions come back in output parameters; an update whose row
-- version is no longer the stored one changes nothing and is refused)
CREATE OR REPLACE PROCEDURE TipoServico_Add(IN p_Descricao VARCHAR(72), IN p_Situacao BOOLEAN,
  OUT p_NewId INT, OUT p_NewRegistroVersao BINARY(8))
BEGIN
  SET p_NewRegistroVersao = NovaVersao();
  INSERT INTO TipoServico (Descricao, Situacao, RegistroVersao) VALUES (p_Descricao, p_Situacao, p_NewRegistroVersao);
  SET p_NewId = LAST_INSERT_ID();
END//
CREATE OR REPLACE PROCEDURE TipoServico_Update(IN p_Id INT, IN p_Descricao VARCHAR(72), IN p_Situacao BOOLEAN,
  IN p_RegistroVersao BINARY(8), OUT p_NewRegistroVersao BINARY(8))
BEGIN
  SET p_NewRegistroVersao = NovaVersao();
  UPDATE TipoServico SET Descricao = p_Descricao, Situacao = p_Situacao, RegistroVersao = p_NewRegistroVersao
  WHERE Id = p_Id AND RegistroVersao = p_RegistroVersao;
  IF ROW_COUNT() = 0 THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'O tipo de serviço foi alterado ou excluído por outro usuário.';
  END IF;
END//
CREATE OR REPLACE PROCEDURE TipoServico_Delete(IN p_Id INT)
  DELETE FROM TipoServico WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE TipoServico_Get(IN p_Id INT)
  SELECT Id, Descricao, Situacao, RegistroVersao FROM TipoServico WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE TipoServico_GetList_Value()
  SELECT Id, Descricao FROM TipoServico WHERE Situacao ORDER BY Descricao//

-- Versoes
CREATE OR REPLACE PROCEDURE SIVPP_Versoes_Add(IN p_VersaoAplicacao VARCHAR(15), IN p_AtualizadoDataHora DATETIME(3),
  IN p_AtualizadoNomeMaquina VARCHAR(255), IN p_SIVPP_PrincipalEmpresaId CHAR(36) CHARACTER SET ascii,
  IN p_LinkDownloadAplicacao VARCHAR(255), OUT p_NewId INT)
BEGIN
  INSERT INTO SIVPP_Versoes (VersaoAplicacao, AtualizadoDataHora, AtualizadoNomeMaquina, SIVPP_PrincipalEmpresaId, LinkDownloadAplicacao)
  VALUES (p_VersaoAplicacao, p_AtualizadoDataHora, p_AtualizadoNomeMaquina, p_SIVPP_PrincipalEmpresaId, p_LinkDownloadAplicacao);
  SET p_NewId = LAST_INSERT_ID();
END//
CREATE OR REPLACE PROCEDURE SIVPP_Versoes_Update(IN p_Id INT, IN p_VersaoAplicacao VARCHAR(15), IN p_AtualizadoDataHora DATETIME(3),
  IN p_AtualizadoNomeMaquina VARCHAR(255), IN p_SIVPP_PrincipalEmpresaId CHAR(36) CHARACTER SET ascii,
  IN p_LinkDownloadAplicacao VARCHAR(255))
  UPDATE SIVPP_Versoes SET VersaoAplicacao = p_VersaoAplicacao, AtualizadoDataHora = p_AtualizadoDataHora,
    AtualizadoNomeMaquina = p_AtualizadoNomeMaquina, SIVPP_PrincipalEmpresaId = p_SIVPP_PrincipalEmpresaId,
    LinkDownloadAplicacao = p_LinkDownloadAplicacao WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Versoes_Delete(IN p_Id INT)
  DELETE FROM SIVPP_Versoes WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Versoes_Get(IN p_Id INT)
  SELECT Id, VersaoAplicacao, AtualizadoDataHora, AtualizadoNomeMaquina, SIVPP_PrincipalEmpresaId, LinkDownloadAplicacao
  FROM SIVPP_Versoes WHERE Id = p_Id//

DELIMITER ;

-- Seed: the fixed lists, a few rows each.
INSERT INTO SIVPP_Carrocarias (Id, Descricao) VALUES (1, 'Aberta'), (2, 'Baú'), (3, 'Tanque'), (4, 'Graneleiro');
INSERT INTO SIVPP_Combustiveis (Id, Descricao) VALUES (1, 'Gasolina'), (2, 'Álcool'), (3, 'Diesel'), (4, 'Gás natural');
INSERT INTO SIVPP_Cores (Id, Descricao) VALUES (1, 'Branca'), (2, 'Preta'), (3, 'Prata'), (4, 'Vermelha'), (5, 'Azul');
INSERT INTO Principal_Municipios (Codigo, MunicipioNome, UF) VALUES
  (3550308, 'São Paulo', 'SP'), (3509502, 'Campinas', 'SP'), (3548500, 'Santos', 'SP'),
  (3304557, 'Rio de Janeiro', 'RJ'), (3303302, 'Niterói', 'RJ'),
  (3106200, 'Belo Horizonte', 'MG'), (4106902, 'Curitiba', 'PR');
INSERT INTO SIVPP_Normas (Norma) VALUES ('RTQ 5'), ('RTQ 6'), ('RTQ 7c'), ('NIT 21');
