-- Login: management groups, companies, job titles, users and their permissions (the base tables
-- the Usuario, Empresas and Cargos modules' views and procedures also read), the two login
-- procedures SivppIdentity calls, and the seed rows of a first start.

CREATE TABLE Principal_GruposGerenciais (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Nome VARCHAR(255) NOT NULL
);

-- Companies (organisational units). Foreign keys the code names *_Principal_UnidadesOrganizacionais
-- or *_Principal_Empresas both point at this table.
CREATE TABLE Principal_Empresas (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_GruposGerenciaisId CHAR(36) CHARACTER SET ascii NOT NULL,
  NomeIdentificacaoRapida VARCHAR(50) NOT NULL,
  NomeRazaoSocial VARCHAR(255), NomeFantasia VARCHAR(255), CpfCnpj VARCHAR(18),
  InscricaoEstadual VARCHAR(20), InscricaoMunicipal VARCHAR(20),
  CEP VARCHAR(9), Logradouro VARCHAR(255), Numero VARCHAR(20), Complemento VARCHAR(255),
  Bairro VARCHAR(100), Municipio VARCHAR(100), MunicipioCodigoIBGE INT, UF VARCHAR(2),
  Email VARCHAR(255), Site VARCHAR(255),
  Telefone1Tipo CHAR(36) CHARACTER SET ascii, Telefone1DDD VARCHAR(3), Telefone1 VARCHAR(20),
  Telefone2Tipo CHAR(36) CHARACTER SET ascii, Telefone2DDD VARCHAR(3), Telefone2 VARCHAR(20),
  Telefone3Tipo CHAR(36) CHARACTER SET ascii, Telefone3DDD VARCHAR(3), Telefone3 VARCHAR(20),
  ContatoNome VARCHAR(255), ContatoCargo VARCHAR(255), Observacoes TEXT,
  DataCadastro DATETIME(3), Ativo BOOLEAN NOT NULL DEFAULT TRUE,
  LoginEmpresarial VARCHAR(255), SenhaEmpresarial VARCHAR(255),
  AliquotaPIS DOUBLE NOT NULL DEFAULT 0, AliquotaCOFINS DOUBLE NOT NULL DEFAULT 0,
  AliquotaCS DOUBLE NOT NULL DEFAULT 0, AliquotaIR DOUBLE NOT NULL DEFAULT 0,
  CodigoRegimeEspecialTributacao TINYINT UNSIGNED NOT NULL DEFAULT 0,
  OptanteSimplesNacional BOOLEAN NOT NULL DEFAULT FALSE, IncentivadorCultural BOOLEAN NOT NULL DEFAULT FALSE,
  CodigoNaturezaOperacaoPrincipal INT NOT NULL DEFAULT 0, SerieRPS VARCHAR(5),
  CnaeId CHAR(36) CHARACTER SET ascii, CnaeServicoId CHAR(36) CHARACTER SET ascii,
  NomeEnvio VARCHAR(255), EnderecoEmail VARCHAR(255), Usuario VARCHAR(255), Senha VARCHAR(255),
  ServidorSMTP VARCHAR(255), PortaSMTP VARCHAR(10)
);

CREATE TABLE Principal_Cargos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_GruposGerenciaisId CHAR(36) CHARACTER SET ascii NOT NULL,
  Nome VARCHAR(255) NOT NULL,
  Ativo BOOLEAN NOT NULL DEFAULT TRUE,
  UNIQUE KEY IX_Principal_Cargos_Nome (Principal_GruposGerenciaisId, Nome)
);

CREATE TABLE SIVPP_Usuarios (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  CargoId CHAR(36) CHARACTER SET ascii NOT NULL,
  Cpf VARCHAR(14) NOT NULL,
  Nome VARCHAR(72) NOT NULL,
  ContadorLogin INT NOT NULL DEFAULT 0,
  DataCriacao DATETIME(3), DataNascimento DATETIME(3),
  Email VARCHAR(255) NOT NULL,
  Senha VARCHAR(255) NOT NULL,
  Observacao VARCHAR(4000),
  Telefone1Tipo CHAR(36) CHARACTER SET ascii, Telefone1 VARCHAR(20), Telefone1DDD VARCHAR(2),
  Telefone2Tipo CHAR(36) CHARACTER SET ascii, Telefone2 VARCHAR(20), Telefone2DDD VARCHAR(2),
  UltimaAlteracao DATETIME(3), UltimaVisita DATETIME(3),
  Ativo BOOLEAN NOT NULL DEFAULT TRUE,
  Excluido BOOLEAN NOT NULL DEFAULT FALSE,
  Login VARCHAR(50) NOT NULL,
  UNIQUE KEY IX_SIVPP_Usuarios_Email (Email),
  UNIQUE KEY IX_SIVPP_Usuarios_Cpf (Cpf),
  UNIQUE KEY IX_SIVPP_Usuarios_Principal_EmpresaId_Login (Principal_EmpresasId, Login),
  CONSTRAINT FK_SIVPP_Usuarios_Principal_UnidadesOrganizacionais FOREIGN KEY (Principal_EmpresasId) REFERENCES Principal_Empresas (Id),
  CONSTRAINT FK_Principal_Usuarios_Principal_Cargos FOREIGN KEY (CargoId) REFERENCES Principal_Cargos (Id)
);

-- One row a permission (a role name of IsInRole) a user holds in a module (application).
CREATE TABLE SIVPP_UsuariosPermissoes (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIVPP_UsuariosId CHAR(36) CHARACTER SET ascii NOT NULL,
  Permissao VARCHAR(50) NOT NULL,
  Modulo VARCHAR(255) NOT NULL,
  CONSTRAINT FK_SIVPP_UsuariosPermissoes_SIVPP_Usuarios FOREIGN KEY (SIVPP_UsuariosId) REFERENCES SIVPP_Usuarios (Id) ON DELETE CASCADE
);

DELIMITER //
-- Both result sets of a login: the user (read by ordinal: id, login, name, company id, management
-- group id, company CPF/CNPJ) and the user's permissions in the module. No user: both empty.
CREATE PROCEDURE SIVPP_AutenticarUsuarioResultado(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Modulo VARCHAR(255))
BEGIN
  SELECT u.Id, u.Login, u.Nome, u.Principal_EmpresasId, e.Principal_GruposGerenciaisId, e.CpfCnpj
    FROM SIVPP_Usuarios u JOIN Principal_Empresas e ON e.Id = u.Principal_EmpresasId
   WHERE u.Id = p_Id;
  SELECT Permissao FROM SIVPP_UsuariosPermissoes WHERE SIVPP_UsuariosId = p_Id AND Modulo = p_Modulo;
END//

-- Login of a user of the company named by its short name (NomeIdentificacaoRapida).
CREATE PROCEDURE SIVPP_AutenticarUsuarioLogin(IN p_Principal_EmpresasNomeIdentificacaoRapida VARCHAR(50),
  IN p_Login VARCHAR(50), IN p_Senha VARCHAR(255), IN p_Modulo VARCHAR(255))
BEGIN
  CALL SIVPP_AutenticarUsuarioResultado((SELECT u.Id FROM SIVPP_Usuarios u
      JOIN Principal_Empresas e ON e.Id = u.Principal_EmpresasId
     WHERE e.NomeIdentificacaoRapida = p_Principal_EmpresasNomeIdentificacaoRapida AND u.Login = p_Login
       AND u.Senha = p_Senha AND u.Ativo AND NOT u.Excluido AND e.Ativo LIMIT 1), p_Modulo);
END//

-- Login without a company: the user is found by login and password alone.
CREATE PROCEDURE SIVPP_AutenticarUsuarioLoginAdministrativo(IN p_Login VARCHAR(50), IN p_Senha VARCHAR(255),
  IN p_Modulo VARCHAR(255))
BEGIN
  CALL SIVPP_AutenticarUsuarioResultado((SELECT u.Id FROM SIVPP_Usuarios u
     WHERE u.Login = p_Login AND u.Senha = p_Senha AND u.Ativo AND NOT u.Excluido LIMIT 1), p_Modulo);
END//
DELIMITER ;

-- Seed: one management group, one company, one job title and the administrator
-- (login admin, password admin; Senha = Cryptography.EncodePassword("admin")) with every
-- permission the code checks, in module SIVPP (SIVPPParametros.NomeAplicacaoSIVPP).
INSERT INTO Principal_GruposGerenciais (Id, Nome) VALUES ('11111111-1111-1111-1111-111111111111', 'Grupo Principal');
INSERT INTO Principal_Empresas (Id, Principal_GruposGerenciaisId, NomeIdentificacaoRapida, NomeRazaoSocial,
  NomeFantasia, CpfCnpj, Municipio, UF, DataCadastro)
VALUES ('22222222-2222-2222-2222-222222222222', '11111111-1111-1111-1111-111111111111', 'MATRIZ',
  'Empresa Matriz Ltda', 'Empresa Matriz', '11.222.333/0001-81', 'São Paulo', 'SP', NOW(3));
INSERT INTO Principal_Cargos (Id, Principal_GruposGerenciaisId, Nome)
VALUES ('33333333-3333-3333-3333-333333333333', '11111111-1111-1111-1111-111111111111', 'Administrador');
INSERT INTO SIVPP_Usuarios (Id, Principal_EmpresasId, CargoId, Cpf, Nome, DataCriacao, Email, Senha, Login)
VALUES ('44444444-4444-4444-4444-444444444444', '22222222-2222-2222-2222-222222222222',
  '33333333-3333-3333-3333-333333333333', '529.982.247-25', 'Administrador', NOW(3), 'admin@sivpp.local',
  'jGl25bVBBBW96Qi9Te4V37Fnqchz/Eu4qB9vKrRIqRg=', 'admin');
INSERT INTO SIVPP_UsuariosPermissoes (Id, SIVPP_UsuariosId, Permissao, Modulo)
SELECT UUID(), '44444444-4444-4444-4444-444444444444', t.Permissao, 'SIVPP'
  FROM JSON_TABLE('
["AlertaAdd", "AlertaDelete", "AlertaGet", "AlertaUpdate", "AlertasExecute", "AlterarValorServicoEditGroup",
  "AlterarVencimentoExecute", "AplicadorRevestimentoAddGroup", "AplicadorRevestimentoDeleteGroup", "AplicadorRevestimentoEditGroup",
  "AplicadorRevestimentoViewGroup", "AreaAddGroup", "AreaDeleteGroup", "AreaEditGroup", "AreaViewGroup",
  "CIPPAddGroup", "CIPPDeleteGroup", "CIPPEditGroup", "CIPPMudarValidadeExecuteGroup", "CIPPSegundaViaAddGroup",
  "CIPPSegundaViaDeleteGroup", "CIPPSegundaViaEditGroup", "CIPPSegundaViaExecuteGroup", "CIPPSegundaViaViewGroup",
  "CIPPViewGroup", "CIVAddGroup", "CIVDeleteGroup", "CIVEditGroup", "CIVMudarValidadeExecuteGroup", "CIVSegundaViaAddGroup",
  "CIVSegundaViaDeleteGroup", "CIVSegundaViaEditGroup", "CIVSegundaViaExecuteGroup", "CIVSegundaViaViewGroup",
  "CIVViewGroup", "CargoAddGroup", "CargoDeleteGroup", "CargoEditGroup", "CargoViewGroup", "CheckListAddGroup",
  "CheckListDeleteGroup", "CheckListEditGroup", "CheckListViewGroup", "ConfigurarArquivoNotaFiscalParametrosViewGroup",
  "ContatoAdd", "ContatoDelete", "ContatoGet", "ContatoServicosAddGroup", "ContatoServicosDeleteGroup", "ContatoServicosEditGroup",
  "ContatoServicosViewGroup", "ContatoUpdate", "ControleCIPPAddGroup", "ControleCIPPDeleteGroup", "ControleCIPPEditGroup",
  "ControleCIPPExecuteGroup", "ControleCIPPViewGroup", "ControleCIVAddGroup", "ControleCIVDeleteGroup", "ControleCIVEditGroup",
  "ControleCIVExecuteGroup", "ControleCIVViewGroup", "ControleExecucaoAdd", "ControleExecucaoDelete", "ControleExecucaoGet",
  "ControleExecucaoUpdate", "ControleFilmeAddGroup", "ControleFilmeDeleteGroup", "ControleFilmeEditGroup",
  "ControleFilmeExecuteGroup", "ControleFilmeViewGroup", "ControleLacreAddGroup", "ControleLacreDeleteGroup",
  "ControleLacreEditGroup", "ControleLacreExecuteGroup", "ControleLacreViewGroup", "ControleNumeroEquipamentoAddGroup",
  "ControleNumeroEquipamentoDeleteGroup", "ControleNumeroEquipamentoEditGroup", "ControleNumeroEquipamentoExecuteGroup",
  "ControleNumeroEquipamentoViewGroup", "CopiaArquivosDeVideoHistoricoViewListInfoGet", "CopiarVideosExecuteGroup",
  "DadoRncCippAddGroup", "DadoRncCippDeleteGroup", "DadoRncCippEditGroup", "DadoRncCippViewGroup", "DadoRncCivAddGroup",
  "DadoRncCivDeleteGroup", "DadoRncCivEditGroup", "DadoRncCivViewGroup", "DescontaminadorAddGroup", "DescontaminadorDeleteGroup",
  "DescontaminadorEditGroup", "DescontaminadorViewGroup", "DocumentoAnexoAddGroup", "DocumentoAnexoDeleteGroup",
  "DocumentoAnexoEditGroup", "DocumentoAnexoViewGroup", "DocumentoInspecaoAddGroup", "DocumentoInspecaoDeleteGroup",
  "DocumentoInspecaoEditGroup", "DocumentoInspecaoViewGroup", "DocumentoNaoConformidadeAddGroup", "DocumentoNaoConformidadeDeleteGroup",
  "DocumentoNaoConformidadeEditGroup", "DocumentoNaoConformidadeViewGroup", "DocumentoOsAddGroup", "DocumentoOsDeleteGroup",
  "DocumentoOsEditGroup", "DocumentoOsViewGroup", "DocumentoPadraoAddGroup", "DocumentoPadraoDeleteGroup",
  "DocumentoPadraoEditGroup", "DocumentoPadraoViewGroup", "EmpresaDadoGarrariaAddGroup", "EmpresaDadoGarrariaDeleteGroup",
  "EmpresaDadoGarrariaEditGroup", "EmpresaDadoGarrariaViewGroup", "EmpresaWebServiceLoginAddGroup", "EmpresaWebServiceLoginDeleteGroup",
  "EmpresaWebServiceLoginEditGroup", "EmpresaWebServiceLoginViewGroup", "EquipamentoAddGroup", "EquipamentoDeleteGroup",
  "EquipamentoEditGroup", "EquipamentoViewGroup", "EspecieTipoVeiculoAddGroup", "EspecieTipoVeiculoDeleteGroup",
  "EspecieTipoVeiculoEditGroup", "EspecieTipoVeiculoViewGroup", "EventoAdd", "EventoDelete", "EventoGet",
  "EventoUpdate", "ExcluirVideosExecuteGroup", "ExclusaoArquivosDeVideoHistoricoViewListInfoGet", "FabricanteAddGroup",
  "FabricanteDeleteGroup", "FabricanteEditGroup", "FabricanteViewGroup", "FinalidadeDescontaminacaoAdd",
  "FinalidadeDescontaminacaoDelete", "FinalidadeDescontaminacaoGet", "FinalidadeDescontaminacaoUpdate", "Financeiro_RecebimentoAdd",
  "Financeiro_RecebimentoDelete", "Financeiro_RecebimentoGet", "Financeiro_RecebimentoUpdate", "Financeiro_TipoDocumentosAdd",
  "Financeiro_TipoDocumentosDelete", "Financeiro_TipoDocumentosGet", "Financeiro_TipoDocumentosUpdate", "Financeiro_TipoTelefoneAddGroup",
  "Financeiro_TipoTelefoneDeleteGroup", "Financeiro_TipoTelefoneEditGroup", "Financeiro_TipoTelefoneViewGroup",
  "FuncaoAddGroup", "FuncaoDeleteGroup", "FuncaoEditGroup", "FuncaoViewGroup", "GrupoProdutoAddGroup", "GrupoProdutoDeleteGroup",
  "GrupoProdutoEditGroup", "GrupoProdutoViewGroup", "HistoriocoViewGroup", "IndicacaoAddGroup", "IndicacaoDeleteGroup",
  "IndicacaoEditGroup", "IndicacaoPagamentoAddGroup", "IndicacaoPagamentoDeleteGroup", "IndicacaoPagamentoEditGroup",
  "IndicacaoPagamentoViewGroup", "IndicacaoViewGroup", "InspecaoAdd", "InspecaoDelete", "InspecaoGet", "InspecaoUpdate",
  "InspecoesMensagemAdd", "InspecoesMensagemDelete", "InspecoesMensagemGet", "InspecoesMensagemUpdate", "MarcaModeloAddGroup",
  "MarcaModeloDeleteGroup", "MarcaModeloEditGroup", "MarcaModeloViewGroup", "MargemRelatorioAddGroup", "MargemRelatorioDeleteGroup",
  "MargemRelatorioEditGroup", "MargemRelatorioViewGroup", "NaoConformidadeAddGroup", "NaoConformidadeDeleteGroup",
  "NaoConformidadeEditGroup", "NaoConformidadeEvidenciaAddGroup", "NaoConformidadeEvidenciaDeleteGroup",
  "NaoConformidadeEvidenciaEditGroup", "NaoConformidadeEvidenciaViewGroup", "NaoConformidadeViewGroup", "NotaFiscalAdd",
  "NotaFiscalDelete", "NotaFiscalEAddGroup", "NotaFiscalEDeleteGroup", "NotaFiscalEEditGroup", "NotaFiscalEViewGroup",
  "NotaFiscalExecute", "NotaFiscalGet", "NotaFiscalModeloChildAddGroup", "NotaFiscalModeloChildDeleteGroup",
  "NotaFiscalModeloChildEditGroup", "NotaFiscalModeloChildViewGroup", "NotaFiscalParametrosEditGroup", "NotaFiscalParametrosViewGroup",
  "NotaFiscalUpdate", "NotificacaoSmtpAddGroup", "NotificacaoSmtpDeleteGroup", "NotificacaoSmtpEditGroup",
  "NotificacaoSmtpViewGroup", "OrdemServicoAddGroup", "OrdemServicoDeleteGroup", "OrdemServicoEditGroup",
  "OrdemServicoExecuteGroup", "OrdemServicoViewGroup", "ParametroAlterDataAddGroup", "ParametroAlterDataDeleteGroup",
  "ParametroAlterDataEditGroup", "ParametroAlterDataViewGroup", "ParametroFatuMaticAddGroup", "ParametroFatuMaticDeleteGroup",
  "ParametroFatuMaticEditGroup", "ParametroFatuMaticViewGroup", "ParametroOperacionalAddGroup", "ParametroOperacionalDeleteGroup",
  "ParametroOperacionalEditGroup", "ParametroOperacionalViewGroup", "ParametrosAcessosAdd", "ParametrosAcessosDelete",
  "ParametrosAcessosGet", "ParametrosAcessosUpdate", "ParametrosFotoAdd", "ParametrosFotoDelete", "ParametrosFotoGet",
  "ParametrosFotoUpdate", "ProcessoFotograficoAddGroup", "ProcessoFotograficoDeleteGroup", "ProcessoFotograficoEditGroup",
  "ProcessoFotograficoViewGroup", "ProdutoAddGroup", "ProdutoDeleteGroup", "ProdutoEditGroup", "ProdutoViewGroup",
  "RecuperarSenhaAddGroup", "RecuperarSenhaDeleteGroup", "RecuperarSenhaEditGroup", "RecuperarSenhaViewGroup",
  "RegistroCopiaArquivosDeVideoAdd", "RegistroCopiaArquivosDeVideoDelete", "RegistroCopiaArquivosDeVideoGet",
  "RegistroCopiaArquivosDeVideoHistoricoAdd", "RegistroCopiaArquivosDeVideoHistoricoDelete", "RegistroCopiaArquivosDeVideoHistoricoGet",
  "RegistroCopiaArquivosDeVideoHistoricoUpdate", "RegistroCopiaArquivosDeVideoUpdate", "RegistroCopiaArquivosDeVideoViewListInfoGet",
  "RegistroExclusaoArquivoDeVideoAdd", "RegistroExclusaoArquivoDeVideoDelete", "RegistroExclusaoArquivoDeVideoGet",
  "RegistroExclusaoArquivoDeVideoHistoricoAdd", "RegistroExclusaoArquivoDeVideoHistoricoDelete", "RegistroExclusaoArquivoDeVideoHistoricoGet",
  "RegistroExclusaoArquivoDeVideoHistoricoUpdate", "RegistroExclusaoArquivoDeVideoUpdate", "RegistroExclusaoArquivosDeVideoViewListInfoGet",
  "RegistroMonitoramentoAreaAdd", "RegistroMonitoramentoAreaDelete", "RegistroMonitoramentoAreaGet", "RegistroMonitoramentoAreaUpdate",
  "RelatorioAddGroup", "RelatorioAlterDataExecutar", "RelatorioDeleteGroup", "RelatorioEditGroup", "RelatorioFatuMaticExecutar",
  "RelatorioInspecaoEscopoExecutar", "RelatorioInspecaoExecutar", "RelatorioInspecaoVencerExecutar", "RelatorioNotasFiscaisEletronicaExecutar",
  "RelatorioNotasFiscaisEmitidasExecutar", "RelatorioOSEmitidasExecutar", "RelatorioOSIndicacaoExecutar",
  "RelatorioRTQ5Executar", "RelatorioRecebimentoExecutar", "RelatorioServicosRealizadosExecutar", "RelatorioViewGroup",
  "ResponsavelInspecaoAddGroup", "ResponsavelInspecaoDeleteGroup", "ResponsavelInspecaoEditGroup", "ResponsavelInspecaoViewGroup",
  "ServicoAddGroup", "ServicoAreaAdd", "ServicoAreaDelete", "ServicoAreaGet", "ServicoAreaUpdate", "ServicoDeleteGroup",
  "ServicoEditGroup", "ServicoViewGroup", "TipoDescontaminacaoAdd", "TipoDescontaminacaoDelete", "TipoDescontaminacaoGet",
  "TipoDescontaminacaoUpdate", "TipoEquipamentoAddGroup", "TipoEquipamentoDeleteGroup", "TipoEquipamentoEditGroup",
  "TipoEquipamentoViewGroup", "TipoIndicacaoAddGroup", "TipoIndicacaoDeleteGroup", "TipoIndicacaoEditGroup",
  "TipoIndicacaoViewGroup", "TipoServicoAddGroup", "TipoServicoDeleteGroup", "TipoServicoEditGroup", "TipoServicoViewGroup",
  "UsuarioAddGroup", "UsuarioDeleteGroup", "UsuarioEditGroup", "UsuarioPermissaoAddGroup", "UsuarioPermissaoEditGroup",
  "UsuarioPermissaoViewGroup", "UsuarioViewGroup", "VeiculoAddGroup", "VeiculoDeleteGroup", "VeiculoEditGroup",
  "VeiculoViewGroup", "VideoAdd", "VideoDelete", "VideoGet", "VideoUpdate"]', '$[*]' COLUMNS (Permissao VARCHAR(50) PATH '$')) t;
