-- Reports: report templates (binary layouts per company, name and type) and their margins, the
-- monthly services-performed procedure of RelatoriosMensal. Report views in
-- 85_relatorios_views.sql, foreign keys to other files' tables in 90_relatorios_fk.sql.
SET FOREIGN_KEY_CHECKS = 0;
DROP TABLE IF EXISTS SIVPP_Relatorios, SIVPP_MargensRelatorios;
SET FOREIGN_KEY_CHECKS = 1;

CREATE TABLE SIVPP_Relatorios (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  TipoRelatorio VARCHAR(2) NOT NULL,
  Nome VARCHAR(50) NOT NULL,
  Descricao VARCHAR(255) NOT NULL,
  Binario LONGBLOB,
  Situacao BOOLEAN NOT NULL DEFAULT TRUE,
  UNIQUE KEY IX_SIVPP_Relatorios_Principal_EmpresasId_Nome_TipoRelatorio (Principal_EmpresasId, Nome, TipoRelatorio)
);

CREATE TABLE SIVPP_MargensRelatorios (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIVPP_RelatoriosId CHAR(36) CHARACTER SET ascii NOT NULL,
  Superior DECIMAL(10,2) NOT NULL DEFAULT 0, Inferior DECIMAL(10,2) NOT NULL DEFAULT 0,
  Esquerda DECIMAL(10,2) NOT NULL DEFAULT 0, Direita DECIMAL(10,2) NOT NULL DEFAULT 0,
  CONSTRAINT FK_SIVPP_MargensRelatorios_SIVPP_Relatorios FOREIGN KEY (SIVPP_RelatoriosId) REFERENCES SIVPP_Relatorios (Id)
);

DELIMITER //
CREATE OR REPLACE PROCEDURE SIVPP_Relatorios_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_TipoRelatorio VARCHAR(2), IN p_Nome VARCHAR(50),
  IN p_Descricao VARCHAR(255), IN p_Binario LONGBLOB, IN p_Situacao BOOLEAN)
  INSERT INTO SIVPP_Relatorios (Id, Principal_EmpresasId, TipoRelatorio, Nome, Descricao, Binario, Situacao)
  VALUES (p_Id, p_Principal_EmpresasId, p_TipoRelatorio, p_Nome, p_Descricao, p_Binario, p_Situacao)//
CREATE OR REPLACE PROCEDURE SIVPP_Relatorios_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii, IN p_TipoRelatorio VARCHAR(2), IN p_Nome VARCHAR(50),
  IN p_Descricao VARCHAR(255), IN p_Binario LONGBLOB, IN p_Situacao BOOLEAN)
  UPDATE SIVPP_Relatorios SET Principal_EmpresasId = p_Principal_EmpresasId, TipoRelatorio = p_TipoRelatorio,
    Nome = p_Nome, Descricao = p_Descricao, Binario = p_Binario, Situacao = p_Situacao WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Relatorios_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_Relatorios WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Relatorios_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_EmpresasId, TipoRelatorio, Nome, Descricao, Binario, Situacao
    FROM SIVPP_Relatorios WHERE Id = p_Id//
-- Active templates of a company and type, for the name/value list.
CREATE OR REPLACE PROCEDURE SIVPP_Relatorios_GetList_Value(IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii,
  IN p_TipoRelatorio VARCHAR(2))
  SELECT Id, Nome FROM SIVPP_Relatorios
   WHERE Principal_EmpresasId = p_Principal_EmpresasId AND TipoRelatorio = p_TipoRelatorio AND Situacao
   ORDER BY Nome//

CREATE OR REPLACE PROCEDURE SIVPP_MargensRelatorios_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_RelatoriosId CHAR(36) CHARACTER SET ascii, IN p_Superior DECIMAL(10,2), IN p_Inferior DECIMAL(10,2),
  IN p_Esquerda DECIMAL(10,2), IN p_Direita DECIMAL(10,2))
  INSERT INTO SIVPP_MargensRelatorios (Id, SIVPP_RelatoriosId, Superior, Inferior, Esquerda, Direita)
  VALUES (p_Id, p_SIVPP_RelatoriosId, p_Superior, p_Inferior, p_Esquerda, p_Direita)//
CREATE OR REPLACE PROCEDURE SIVPP_MargensRelatorios_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_RelatoriosId CHAR(36) CHARACTER SET ascii, IN p_Superior DECIMAL(10,2), IN p_Inferior DECIMAL(10,2),
  IN p_Esquerda DECIMAL(10,2), IN p_Direita DECIMAL(10,2))
  UPDATE SIVPP_MargensRelatorios SET SIVPP_RelatoriosId = p_SIVPP_RelatoriosId, Superior = p_Superior,
    Inferior = p_Inferior, Esquerda = p_Esquerda, Direita = p_Direita WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_MargensRelatorios_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_MargensRelatorios WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_MargensRelatorios_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, SIVPP_RelatoriosId, Superior, Inferior, Esquerda, Direita FROM SIVPP_MargensRelatorios WHERE Id = p_Id//

-- Monthly services performed: the items of the orders opened in the period, counted by month of
-- opening, service and item status.
CREATE OR REPLACE PROCEDURE RelatorioServicoRealizadoMes_Get(IN p_DataInicial DATETIME(3), IN p_DataFinal DATETIME(3))
  SELECT MONTH(o.DataAbertura) AS Mes, s.Descricao, i.Situacao, COUNT(*) AS Total
    FROM SIVPP_OrdensServicoItens i
    JOIN SIVPP_OrdensServico o ON o.Id = i.SIVPP_OrdensServicoId
    JOIN SIVPP_Servicos s ON s.Id = i.SIVPP_ServicosId
   WHERE o.DataAbertura BETWEEN p_DataInicial AND p_DataFinal
   GROUP BY MONTH(o.DataAbertura), s.Descricao, i.Situacao
   ORDER BY Mes, s.Descricao, i.Situacao//
DELIMITER ;
