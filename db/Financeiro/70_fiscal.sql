-- What the maker's fiscal and financial libraries hold, as their stand-ins in
-- stubs/PrincipalLibrary/Fiscal and /Financeiro read it: NFS-e (Nfse_Nfse; StatusRegistro holds the
-- NfseStatusRegistro member's name), the contacts' fiscal data, the financial entries of service
-- orders (Sistema holds the LancamentoSistemasEnum member's name) with their NFS-e links and bank
-- slips, and the accounts (ContaTipo holds the ContaTipoEnum member's name). The contact types are
-- in 30_contatos.sql.
SET FOREIGN_KEY_CHECKS = 0;
DROP TABLE IF EXISTS Nfse_Nfse, Fiscal_ContatosDadosFiscais, Financeiro_Lancamentos, Financeiro_LancamentosNfse,
  Financeiro_LancamentosBoletos, Financeiro_Contas;

CREATE TABLE Nfse_Nfse (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  StatusRegistro VARCHAR(40) NOT NULL DEFAULT 'Nota', NfseNumero VARCHAR(15) NOT NULL DEFAULT '',
  NfseDataEmissao DATETIME(3), RpsNumero INT NOT NULL DEFAULT 0, RpsSerie VARCHAR(5) NOT NULL DEFAULT '',
  RpsDataEmissao DATETIME(3), DataVencimento DATETIME(3), TomadorRazaoSocial VARCHAR(115) NOT NULL DEFAULT '',
  TomadorCpfCnpj VARCHAR(14) NOT NULL DEFAULT '', IssRetido BOOLEAN NOT NULL DEFAULT FALSE,
  ValorServicos DECIMAL(18,2) NOT NULL DEFAULT 0, ValorPis DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorCofins DECIMAL(18,2) NOT NULL DEFAULT 0, ValorIr DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorCsll DECIMAL(18,2) NOT NULL DEFAULT 0, ValorIss DECIMAL(18,2) NOT NULL DEFAULT 0,
  ValorLiquidoNfse DECIMAL(18,2) NOT NULL DEFAULT 0
);

CREATE TABLE Fiscal_ContatosDadosFiscais (
  Principal_ContatosId CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  MunicipioCodigoIBGE INT NOT NULL DEFAULT 0, RetemIR BOOLEAN NOT NULL DEFAULT FALSE,
  RetemISS BOOLEAN NOT NULL DEFAULT FALSE, RetemPCC BOOLEAN NOT NULL DEFAULT FALSE
);

CREATE TABLE Financeiro_Lancamentos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL, OsNumero VARCHAR(50) NOT NULL DEFAULT '',
  Sistema VARCHAR(10) NOT NULL DEFAULT 'SIVPP', Sequencia INT NOT NULL DEFAULT 0, Data DATETIME(3),
  EntradaDataHora DATETIME(3), Valor DECIMAL(18,2) NOT NULL DEFAULT 0, Banco VARCHAR(50) NOT NULL DEFAULT '',
  Agencia VARCHAR(20) NOT NULL DEFAULT '', ContaControleId CHAR(36) CHARACTER SET ascii,
  DocumentoTipo CHAR(36) CHARACTER SET ascii,
  KEY IX_Financeiro_Lancamentos_Os (Principal_EmpresasId, OsNumero)
);

CREATE TABLE Financeiro_LancamentosNfse (
  LancamentoId CHAR(36) CHARACTER SET ascii NOT NULL, NfseId CHAR(36) CHARACTER SET ascii NOT NULL,
  PRIMARY KEY (LancamentoId, NfseId)
);

CREATE TABLE Financeiro_LancamentosBoletos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  LancamentoId CHAR(36) CHARACTER SET ascii NOT NULL, Ativo BOOLEAN NOT NULL DEFAULT TRUE
);

CREATE TABLE Financeiro_Contas (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  ContaTipo VARCHAR(20) NOT NULL DEFAULT 'ContaCorrente'
);
SET FOREIGN_KEY_CHECKS = 1;

-- A contact with its fiscal data (none stored: no withholding).
CREATE OR REPLACE VIEW Fiscal_ContatosDadosFiscais_View AS
SELECT c.*, IFNULL(f.MunicipioCodigoIBGE, 0) AS MunicipioCodigoIBGE, IFNULL(f.RetemIR, FALSE) AS RetemIR,
       IFNULL(f.RetemISS, FALSE) AS RetemISS, IFNULL(f.RetemPCC, FALSE) AS RetemPCC
  FROM SIVPP.Principal_Contatos c LEFT JOIN Fiscal_ContatosDadosFiscais f ON f.Principal_ContatosId = c.Id;

-- An entry's NFS-e links; the note is active while not cancelled or deleted.
CREATE OR REPLACE VIEW Financeiro_LancamentosNfse_View AS
SELECT l.LancamentoId, l.NfseId, n.NfseNumero,
       n.StatusRegistro NOT IN ('Cancelado', 'Deletado', 'NotaFiscalCancelada', 'NFSeCancelada', 'CancelamentoConfirmado') AS NfAtiva
  FROM Financeiro_LancamentosNfse l JOIN Nfse_Nfse n ON n.Id = l.NfseId;
