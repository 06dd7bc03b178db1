-- Field-level change history (Historicos module, and every HistoricoBusinessBase of the stubs):
-- table, procedures and Historico_View.
DROP TABLE IF EXISTS Historicos;
CREATE TABLE Historicos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_GruposGerenciais_Id CHAR(36) CHARACTER SET ascii,
  Objeto VARCHAR(255) NOT NULL,
  Identificador CHAR(36) CHARACTER SET ascii NOT NULL,
  RegistroDataHora DATETIME(3),
  Operacao VARCHAR(10) NOT NULL,
  Usuario VARCHAR(255) NOT NULL,
  PropriedadeNome VARCHAR(255) NOT NULL,
  CampoNome VARCHAR(255) NOT NULL,
  ValorAnterior VARCHAR(4000) NOT NULL,
  ValorAtual VARCHAR(4000) NOT NULL,
  VersaoAplicacao VARCHAR(15) NOT NULL,
  KEY IX_Historicos_Identificador (Identificador)
);

DELIMITER //
CREATE OR REPLACE PROCEDURE Historicos_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_GruposGerenciais_Id CHAR(36) CHARACTER SET ascii, IN p_Objeto VARCHAR(255),
  IN p_Identificador CHAR(36) CHARACTER SET ascii, IN p_RegistroDataHora DATETIME(3), IN p_Operacao VARCHAR(10),
  IN p_Usuario VARCHAR(255), IN p_PropriedadeNome VARCHAR(255), IN p_CampoNome VARCHAR(255),
  IN p_ValorAnterior VARCHAR(4000), IN p_ValorAtual VARCHAR(4000), IN p_VersaoAplicacao VARCHAR(15))
  INSERT INTO Historicos (Id, Principal_GruposGerenciais_Id, Objeto, Identificador, RegistroDataHora, Operacao, Usuario,
    PropriedadeNome, CampoNome, ValorAnterior, ValorAtual, VersaoAplicacao)
  VALUES (p_Id, p_Principal_GruposGerenciais_Id, p_Objeto, p_Identificador, p_RegistroDataHora, p_Operacao, p_Usuario,
    p_PropriedadeNome, p_CampoNome, p_ValorAnterior, p_ValorAtual, p_VersaoAplicacao)//
CREATE OR REPLACE PROCEDURE Historicos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM Historicos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE Historicos_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_GruposGerenciais_Id, Objeto, Identificador, RegistroDataHora, Operacao, Usuario, PropriedadeNome,
    CampoNome, ValorAnterior, ValorAtual, VersaoAplicacao
  FROM Historicos WHERE Id = p_Id//
DELIMITER ;

CREATE OR REPLACE VIEW Historico_View AS
  SELECT Id, Principal_GruposGerenciais_Id, Objeto, Identificador, RegistroDataHora, Operacao, Usuario, PropriedadeNome,
    CampoNome, ValorAnterior, ValorAtual, VersaoAplicacao
  FROM Historicos;
