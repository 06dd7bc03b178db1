-- Contacts as the Financeiro database serves them: the table is SIVPP.Principal_Contatos
-- (db/SIVPP/30_empresas.sql); here the view of it that the PrincipalLibrary stand-in reads, the
-- procedures of ContatoSivpp and the contact types that FinanceiroLibrary's ContatoTipo names.
CREATE OR REPLACE VIEW Principal_Contatos AS SELECT * FROM SIVPP.Principal_Contatos;

CREATE TABLE IF NOT EXISTS Financeiro_ContatosTipos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Nome VARCHAR(50) NOT NULL
);
INSERT IGNORE INTO Financeiro_ContatosTipos (Id, Nome) VALUES
  ('a1000000-0000-0000-0000-000000000001', 'Cliente'),
  ('a1000000-0000-0000-0000-000000000002', 'Fornecedor'),
  ('a1000000-0000-0000-0000-000000000003', 'Cliente e Fornecedor');

DELIMITER //
CREATE OR REPLACE PROCEDURE Principal_Contatos_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, Principal_GrupoGerencialId, CPF_CNPJ, Nome_RazaoSocial, NomeFantasia, Situacao, ContatoTipo, DocumentoTipo,
         DocumentoNumero, InscricaoEstadual, InscricaoMunicipal, CEP, Logradouro, Numero, Complemento, Bairro, Municipio, UF,
         ContatoNome, CargoContato, Telefone1Tipo, Telefone1DDD, Telefone1, Telefone2Tipo, Telefone2DDD, Telefone2, Telefone3Tipo,
         Telefone3DDD, Telefone3, Radio, Email, Site, CEPCobranca, LogradouroCobranca, NumeroCobranca, ComplementoCobranca,
         BairroCobranca, MunicipioCobranca, UFCobranca, ContatoCobranca, CargoContatoCobranca, Telefone1CobrancaTipo,
         Telefone1CobrancaDDD, Telefone1Cobranca, Telefone2CobrancaTipo, Telefone2CobrancaDDD, Telefone2Cobranca,
         Telefone3CobrancaTipo, Telefone3CobrancaDDD, Telefone3Cobranca, RadioCobranca, EmailCobranca, Ativo, MatrizFilial,
         Observacoes, Leasing, NomeReferencia, RegistroVersao, UltimaAlteracaoDataHora, UltimaAlteracaoUsuario, EntradaDataHora,
         EntradaUsuario, DataNascimento
    FROM SIVPP.Principal_Contatos WHERE Id = p_Id//

CREATE OR REPLACE PROCEDURE Principal_Contatos_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_GrupoGerencialId CHAR(36) CHARACTER SET ascii, IN p_CPF_CNPJ VARCHAR(18), IN p_Nome_RazaoSocial VARCHAR(255),
  IN p_NomeFantasia VARCHAR(255), IN p_Situacao VARCHAR(20), IN p_ContatoTipo CHAR(36) CHARACTER SET ascii, IN p_DocumentoTipo VARCHAR(50),
  IN p_DocumentoNumero VARCHAR(50), IN p_InscricaoEstadual VARCHAR(50), IN p_InscricaoMunicipal VARCHAR(50), IN p_CEP VARCHAR(9),
  IN p_Logradouro VARCHAR(72), IN p_Numero VARCHAR(50), IN p_Complemento VARCHAR(72), IN p_Bairro VARCHAR(72), IN p_Municipio VARCHAR(72),
  IN p_UF VARCHAR(2), IN p_ContatoNome VARCHAR(72), IN p_CargoContato VARCHAR(50),
  IN p_Telefone1Tipo CHAR(36) CHARACTER SET ascii, IN p_Telefone1DDD VARCHAR(3), IN p_Telefone1 VARCHAR(20),
  IN p_Telefone2Tipo CHAR(36) CHARACTER SET ascii, IN p_Telefone2DDD VARCHAR(3), IN p_Telefone2 VARCHAR(20),
  IN p_Telefone3Tipo CHAR(36) CHARACTER SET ascii, IN p_Telefone3DDD VARCHAR(3), IN p_Telefone3 VARCHAR(20), IN p_Radio VARCHAR(50),
  IN p_Email VARCHAR(255), IN p_Site VARCHAR(255), IN p_CEPCobranca VARCHAR(9), IN p_LogradouroCobranca VARCHAR(72),
  IN p_NumeroCobranca VARCHAR(50), IN p_ComplementoCobranca VARCHAR(72), IN p_BairroCobranca VARCHAR(72),
  IN p_MunicipioCobranca VARCHAR(72), IN p_UFCobranca VARCHAR(2), IN p_ContatoCobranca VARCHAR(72), IN p_CargoContatoCobranca VARCHAR(50),
  IN p_Telefone1CobrancaTipo CHAR(36) CHARACTER SET ascii, IN p_Telefone1CobrancaDDD VARCHAR(3), IN p_Telefone1Cobranca VARCHAR(20),
  IN p_Telefone2CobrancaTipo CHAR(36) CHARACTER SET ascii, IN p_Telefone2CobrancaDDD VARCHAR(3), IN p_Telefone2Cobranca VARCHAR(20),
  IN p_Telefone3CobrancaTipo CHAR(36) CHARACTER SET ascii, IN p_Telefone3CobrancaDDD VARCHAR(3), IN p_Telefone3Cobranca VARCHAR(20),
  IN p_RadioCobranca VARCHAR(50), IN p_EmailCobranca VARCHAR(255), IN p_Ativo BOOLEAN, IN p_MatrizFilial BOOLEAN,
  IN p_Observacoes VARCHAR(4000), IN p_Leasing BOOLEAN, IN p_NomeReferencia VARCHAR(255), IN p_UltimaAlteracaoDataHora DATETIME(3),
  IN p_UltimaAlteracaoUsuario VARCHAR(50), IN p_EntradaDataHora DATETIME(3), IN p_EntradaUsuario VARCHAR(50),
  OUT p_NewRegistroVersao BINARY(8), IN p_DataNascimento DATETIME(3))
BEGIN
  SET p_NewRegistroVersao = NovaVersao();
  INSERT INTO SIVPP.Principal_Contatos (Id, Principal_GrupoGerencialId, CPF_CNPJ, Nome_RazaoSocial, NomeFantasia, Situacao, ContatoTipo,
    DocumentoTipo, DocumentoNumero, InscricaoEstadual, InscricaoMunicipal, CEP, Logradouro, Numero, Complemento, Bairro, Municipio, UF,
    ContatoNome, CargoContato, Telefone1Tipo, Telefone1DDD, Telefone1, Telefone2Tipo, Telefone2DDD, Telefone2, Telefone3Tipo,
    Telefone3DDD, Telefone3, Radio, Email, Site, CEPCobranca, LogradouroCobranca, NumeroCobranca, ComplementoCobranca, BairroCobranca,
    MunicipioCobranca, UFCobranca, ContatoCobranca, CargoContatoCobranca, Telefone1CobrancaTipo, Telefone1CobrancaDDD,
    Telefone1Cobranca, Telefone2CobrancaTipo, Telefone2CobrancaDDD, Telefone2Cobranca, Telefone3CobrancaTipo, Telefone3CobrancaDDD,
    Telefone3Cobranca, RadioCobranca, EmailCobranca, Ativo, MatrizFilial, Observacoes, Leasing, NomeReferencia, RegistroVersao,
    UltimaAlteracaoDataHora, UltimaAlteracaoUsuario, EntradaDataHora, EntradaUsuario, DataNascimento)
  VALUES (p_Id, p_Principal_GrupoGerencialId, IFNULL(p_CPF_CNPJ, ''), p_Nome_RazaoSocial, p_NomeFantasia, p_Situacao, p_ContatoTipo,
    p_DocumentoTipo, p_DocumentoNumero, p_InscricaoEstadual, p_InscricaoMunicipal, p_CEP, p_Logradouro, p_Numero, p_Complemento,
    p_Bairro, p_Municipio, p_UF, p_ContatoNome, p_CargoContato, p_Telefone1Tipo, p_Telefone1DDD, p_Telefone1, p_Telefone2Tipo,
    p_Telefone2DDD, p_Telefone2, p_Telefone3Tipo, p_Telefone3DDD, p_Telefone3, p_Radio, p_Email, p_Site, p_CEPCobranca,
    p_LogradouroCobranca, p_NumeroCobranca, p_ComplementoCobranca, p_BairroCobranca, p_MunicipioCobranca, p_UFCobranca,
    p_ContatoCobranca, p_CargoContatoCobranca, p_Telefone1CobrancaTipo, p_Telefone1CobrancaDDD, p_Telefone1Cobranca,
    p_Telefone2CobrancaTipo, p_Telefone2CobrancaDDD, p_Telefone2Cobranca, p_Telefone3CobrancaTipo, p_Telefone3CobrancaDDD,
    p_Telefone3Cobranca, p_RadioCobranca, p_EmailCobranca, p_Ativo, p_MatrizFilial, p_Observacoes, p_Leasing, p_NomeReferencia,
    p_NewRegistroVersao, p_UltimaAlteracaoDataHora, p_UltimaAlteracaoUsuario, p_EntradaDataHora, p_EntradaUsuario, p_DataNascimento);
END//

CREATE OR REPLACE PROCEDURE Principal_Contatos_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_Principal_GrupoGerencialId CHAR(36) CHARACTER SET ascii, IN p_CPF_CNPJ VARCHAR(18), IN p_Nome_RazaoSocial VARCHAR(255),
  IN p_NomeFantasia VARCHAR(255), IN p_Situacao VARCHAR(20), IN p_ContatoTipo CHAR(36) CHARACTER SET ascii, IN p_DocumentoTipo VARCHAR(50),
  IN p_DocumentoNumero VARCHAR(50), IN p_InscricaoEstadual VARCHAR(50), IN p_InscricaoMunicipal VARCHAR(50), IN p_CEP VARCHAR(9),
  IN p_Logradouro VARCHAR(72), IN p_Numero VARCHAR(50), IN p_Complemento VARCHAR(72), IN p_Bairro VARCHAR(72), IN p_Municipio VARCHAR(72),
  IN p_UF VARCHAR(2), IN p_ContatoNome VARCHAR(72), IN p_CargoContato VARCHAR(50),
  IN p_Telefone1Tipo CHAR(36) CHARACTER SET ascii, IN p_Telefone1DDD VARCHAR(3), IN p_Telefone1 VARCHAR(20),
  IN p_Telefone2Tipo CHAR(36) CHARACTER SET ascii, IN p_Telefone2DDD VARCHAR(3), IN p_Telefone2 VARCHAR(20),
  IN p_Telefone3Tipo CHAR(36) CHARACTER SET ascii, IN p_Telefone3DDD VARCHAR(3), IN p_Telefone3 VARCHAR(20), IN p_Radio VARCHAR(50),
  IN p_Email VARCHAR(255), IN p_Site VARCHAR(255), IN p_CEPCobranca VARCHAR(9), IN p_LogradouroCobranca VARCHAR(72),
  IN p_NumeroCobranca VARCHAR(50), IN p_ComplementoCobranca VARCHAR(72), IN p_BairroCobranca VARCHAR(72),
  IN p_MunicipioCobranca VARCHAR(72), IN p_UFCobranca VARCHAR(2), IN p_ContatoCobranca VARCHAR(72), IN p_CargoContatoCobranca VARCHAR(50),
  IN p_Telefone1CobrancaTipo CHAR(36) CHARACTER SET ascii, IN p_Telefone1CobrancaDDD VARCHAR(3), IN p_Telefone1Cobranca VARCHAR(20),
  IN p_Telefone2CobrancaTipo CHAR(36) CHARACTER SET ascii, IN p_Telefone2CobrancaDDD VARCHAR(3), IN p_Telefone2Cobranca VARCHAR(20),
  IN p_Telefone3CobrancaTipo CHAR(36) CHARACTER SET ascii, IN p_Telefone3CobrancaDDD VARCHAR(3), IN p_Telefone3Cobranca VARCHAR(20),
  IN p_RadioCobranca VARCHAR(50), IN p_EmailCobranca VARCHAR(255), IN p_Ativo BOOLEAN, IN p_MatrizFilial BOOLEAN,
  IN p_Observacoes VARCHAR(4000), IN p_Leasing BOOLEAN, IN p_RegistroVersao BLOB, IN p_NomeReferencia VARCHAR(255),
  IN p_UltimaAlteracaoDataHora DATETIME(3), IN p_UltimaAlteracaoUsuario VARCHAR(50), IN p_EntradaDataHora DATETIME(3),
  IN p_EntradaUsuario VARCHAR(50), OUT p_NewRegistroVersao BINARY(8), IN p_DataNascimento DATETIME(3))
BEGIN
  SET p_NewRegistroVersao = NovaVersao();
  UPDATE SIVPP.Principal_Contatos SET Principal_GrupoGerencialId = p_Principal_GrupoGerencialId, CPF_CNPJ = IFNULL(p_CPF_CNPJ, ''),
    Nome_RazaoSocial = p_Nome_RazaoSocial, NomeFantasia = p_NomeFantasia, Situacao = p_Situacao, ContatoTipo = p_ContatoTipo,
    DocumentoTipo = p_DocumentoTipo, DocumentoNumero = p_DocumentoNumero, InscricaoEstadual = p_InscricaoEstadual,
    InscricaoMunicipal = p_InscricaoMunicipal, CEP = p_CEP, Logradouro = p_Logradouro, Numero = p_Numero, Complemento = p_Complemento,
    Bairro = p_Bairro, Municipio = p_Municipio, UF = p_UF, ContatoNome = p_ContatoNome, CargoContato = p_CargoContato,
    Telefone1Tipo = p_Telefone1Tipo, Telefone1DDD = p_Telefone1DDD, Telefone1 = p_Telefone1, Telefone2Tipo = p_Telefone2Tipo,
    Telefone2DDD = p_Telefone2DDD, Telefone2 = p_Telefone2, Telefone3Tipo = p_Telefone3Tipo, Telefone3DDD = p_Telefone3DDD,
    Telefone3 = p_Telefone3, Radio = p_Radio, Email = p_Email, Site = p_Site, CEPCobranca = p_CEPCobranca,
    LogradouroCobranca = p_LogradouroCobranca, NumeroCobranca = p_NumeroCobranca, ComplementoCobranca = p_ComplementoCobranca,
    BairroCobranca = p_BairroCobranca, MunicipioCobranca = p_MunicipioCobranca, UFCobranca = p_UFCobranca,
    ContatoCobranca = p_ContatoCobranca, CargoContatoCobranca = p_CargoContatoCobranca, Telefone1CobrancaTipo = p_Telefone1CobrancaTipo,
    Telefone1CobrancaDDD = p_Telefone1CobrancaDDD, Telefone1Cobranca = p_Telefone1Cobranca,
    Telefone2CobrancaTipo = p_Telefone2CobrancaTipo, Telefone2CobrancaDDD = p_Telefone2CobrancaDDD,
    Telefone2Cobranca = p_Telefone2Cobranca, Telefone3CobrancaTipo = p_Telefone3CobrancaTipo,
    Telefone3CobrancaDDD = p_Telefone3CobrancaDDD, Telefone3Cobranca = p_Telefone3Cobranca, RadioCobranca = p_RadioCobranca,
    EmailCobranca = p_EmailCobranca, Ativo = p_Ativo, MatrizFilial = p_MatrizFilial, Observacoes = p_Observacoes, Leasing = p_Leasing,
    NomeReferencia = p_NomeReferencia, RegistroVersao = p_NewRegistroVersao, UltimaAlteracaoDataHora = p_UltimaAlteracaoDataHora,
    UltimaAlteracaoUsuario = p_UltimaAlteracaoUsuario, EntradaDataHora = p_EntradaDataHora, EntradaUsuario = p_EntradaUsuario,
    DataNascimento = p_DataNascimento
  WHERE Id = p_Id;
END//

CREATE OR REPLACE PROCEDURE Principal_Contatos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP.Principal_Contatos WHERE Id = p_Id//
DELIMITER ;
