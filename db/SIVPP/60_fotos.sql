-- Photos, videos, background work: master election (ControleExecucoes), service heartbeat
-- (MonitoramentoServico), events (Eventos), camera-area monitoring runs, video copy/deletion runs
-- and their per-file history, legacy photographic process and manual photos (ProcessoFotografico),
-- inspection videos (Videos), inspection photos and photo locations (Fotos, FotosLocalizacao) and the
-- queue of documents waiting to be sent (DocumentosPendenteEnvio). Views in 80_fotos_views.sql,
-- foreign keys to other files' tables in 90_fotos_fk.sql.
SET FOREIGN_KEY_CHECKS = 0;
DROP TABLE IF EXISTS SIVPP_ControleExecucao, SIVPP_ServicoTempoExecucao, SIVPP_Eventos, SIVPP_RegistroMonitoramentoAreas,
  SIVPP_RegistroCopiaArquivosDeVideo, SIVPP_RegistroCopiaArquivosDeVideoHistorico, SIVPP_RegistroExclusaoArquivoDeVideo,
  SIVPP_RegistroExclusaoArquivoDeVideoHistorico, ProcessosFotograficos, SIVPP_FotosManual, SIVPP_Videos, SIVPP_Fotos,
  SIVPP_FotosLocalizacoes, SIVPP_FotosLocalizacoesNormas, SIVPP_ServicosFotosLocalizacoes, SIVPP_FotosLocalizacoesGruposProdutos,
  SIVPP_DocumentosPendenteEnvio;
SET FOREIGN_KEY_CHECKS = 1;

-- The single row of the machine that holds the master role.
CREATE TABLE SIVPP_ControleExecucao (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  NomeComputadorMaster VARCHAR(255) NOT NULL,
  IdentificacaoExecucaoComputadorMaster CHAR(36) CHARACTER SET ascii NOT NULL,
  AtualizadoDataHora DATETIME(3),
  RegistroVersao BINARY(8) NOT NULL
);

-- The single heartbeat row of the background service.
CREATE TABLE SIVPP_ServicoTempoExecucao (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  DataHoraUltimaAtualizacao DATETIME(3),
  IntervaloExecucaoServico INT NOT NULL,
  NotificacaoServicoParadoEnviada BOOLEAN NOT NULL DEFAULT FALSE,
  NotificacaoEnviadaDataHora DATETIME(3)
);

CREATE TABLE SIVPP_Eventos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  EmpresaId CHAR(36) CHARACTER SET ascii,
  ComputadorOrigem VARCHAR(255) NOT NULL,
  DataHoraOcorrencia DATETIME(3),
  Descricao TEXT NOT NULL,
  Exception VARCHAR(255) NOT NULL,
  Metodo VARCHAR(255) NOT NULL,
  Operacao VARCHAR(50) NOT NULL,
  StackTrace TEXT NOT NULL,
  Tela VARCHAR(255) NOT NULL,
  Tipo VARCHAR(20) NOT NULL,
  UsuarioLogado VARCHAR(255) NOT NULL,
  NomeAplicacao VARCHAR(255) NOT NULL,
  VersaoAplicacao VARCHAR(20) NOT NULL,
  VersaoBanco VARCHAR(20) NOT NULL,
  VersaoBancoHistoricos VARCHAR(20) NOT NULL
);

CREATE TABLE SIVPP_RegistroMonitoramentoAreas (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  DataHoraInicio DATETIME(3),
  DataHoraFinalizacao DATETIME(3),
  NomeMaquinaExecucao VARCHAR(50) NOT NULL,
  VersaoAplicacaoExecucao VARCHAR(20) NOT NULL,
  VersaoModuloSIVPPExecucao VARCHAR(20) NOT NULL,
  TempoGastoVerificacao VARCHAR(20) NOT NULL,
  EmpresaId CHAR(36) CHARACTER SET ascii NOT NULL
);

CREATE TABLE SIVPP_RegistroCopiaArquivosDeVideo (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  RegistroDataHora DATETIME(3),
  UsuarioId CHAR(36) CHARACTER SET ascii NOT NULL,
  EmpresaId CHAR(36) CHARACTER SET ascii NOT NULL,
  NomeComputador VARCHAR(255) NOT NULL,
  DataInicialUltimaCopia DATETIME(3),
  DataFinalUltimaCopia DATETIME(3),
  TodosArquivosCopiados BOOLEAN NOT NULL,
  CopiarApenasVideosVinculados BOOLEAN NOT NULL,
  HoraInicial VARCHAR(5) NOT NULL,
  HoraFinal VARCHAR(5) NOT NULL,
  TempoGasto VARCHAR(8) NOT NULL
);

CREATE TABLE SIVPP_RegistroCopiaArquivosDeVideoHistorico (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  EmpresaId CHAR(36) CHARACTER SET ascii NOT NULL,
  CaminhoArquivo VARCHAR(255) NOT NULL,
  NomeArquivo VARCHAR(255) NOT NULL,
  DataCopia DATETIME(3)
);

CREATE TABLE SIVPP_RegistroExclusaoArquivoDeVideo (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  RegistroDataHora DATETIME(3),
  EmpresaId CHAR(36) CHARACTER SET ascii NOT NULL,
  UsuarioId CHAR(36) CHARACTER SET ascii NOT NULL,
  NomeComputador VARCHAR(255) NOT NULL,
  TodosVideosExcluidos BOOLEAN NOT NULL,
  ExcluirSomenteVideosCopiados BOOLEAN NOT NULL,
  DataInicialUltimaExclusao DATETIME(3),
  DataFinalUltimaExclusao DATETIME(3),
  HoraInicialUltimaExclusao VARCHAR(5),
  HoraFinalUltimaExclusao VARCHAR(5),
  TempoGasto VARCHAR(8) NOT NULL
);

CREATE TABLE SIVPP_RegistroExclusaoArquivoDeVideoHistorico (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  CaminhoArquivo VARCHAR(255) NOT NULL,
  NomeArquivo VARCHAR(255) NOT NULL,
  DataExclusao DATETIME(3),
  EmpresaId CHAR(36) CHARACTER SET ascii NOT NULL
);

-- Legacy photographic process (int keys of the old OS and vehicle records).
CREATE TABLE ProcessosFotograficos (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  OrdemServicoId INT NOT NULL,
  NumeroCIV VARCHAR(15) NOT NULL,
  VeiculoId INT NOT NULL,
  DescricaoFoto VARCHAR(100) NOT NULL,
  PosicaoImagem VARCHAR(10) NOT NULL,
  ImagemFormato VARCHAR(5),
  SubPasta VARCHAR(100) NOT NULL,
  Largura INT NOT NULL,
  Altura INT NOT NULL,
  DataEntrada DATETIME(3),
  Situacao BOOLEAN NOT NULL,
  RegistroVersao BINARY(8) NOT NULL
);

-- Manual photos of a CIV or a CIPP.
CREATE TABLE SIVPP_FotosManual (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  Principal_EmpresasId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_CIVId CHAR(36) CHARACTER SET ascii,
  SIVPP_CIPPId CHAR(36) CHARACTER SET ascii,
  Nome VARCHAR(64) NOT NULL,
  Descricao VARCHAR(255) NOT NULL,
  Exibir BOOLEAN NOT NULL,
  InclusaoDataHora DATETIME(3),
  Imagem LONGBLOB,
  KEY IX_SIVPP_FotosManual_CIV (SIVPP_CIVId),
  KEY IX_SIVPP_FotosManual_CIPP (SIVPP_CIPPId)
);

-- Video files of an inspection, one per file name.
CREATE TABLE SIVPP_Videos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_IncluidoUsuarioId CHAR(36) CHARACTER SET ascii NOT NULL,
  SIVPP_AreaId CHAR(36) CHARACTER SET ascii NOT NULL,
  VideoNome VARCHAR(100) NOT NULL,
  SubPasta VARCHAR(255) NOT NULL DEFAULT '',
  Hash VARCHAR(50) NOT NULL DEFAULT '',
  IncluidoDataHora DATETIME(3),
  DataHoraInicio DATETIME(3),
  DataHoraTermino DATETIME(3),
  ArquivoCaminhoOrigem VARCHAR(500) NOT NULL DEFAULT '',
  ArquivoDuracao VARCHAR(20) NOT NULL DEFAULT '',
  SegundosGastosCopia DOUBLE NOT NULL DEFAULT 0,
  TamanhoArquivo DOUBLE NOT NULL DEFAULT 0,
  ArquivoCopiadoDataHora DATETIME(3),
  UNIQUE KEY IX_SIVPP_VideoNome_Inspecao (VideoNome, SIVPP_InspecaoId)
);

-- Photos of an inspection (written by the photo application; the files live under the company's
-- PastaFotos\SubPasta).
CREATE TABLE SIVPP_Fotos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii,
  SIVPP_IncluidoUsuarioId CHAR(36) CHARACTER SET ascii NOT NULL,
  LocalizacaoCodigo VARCHAR(3) NOT NULL,
  ImagemNome VARCHAR(255) NOT NULL DEFAULT '',
  Hash VARCHAR(50) NOT NULL DEFAULT '',
  IncluidoDataHora DATETIME(3),
  Imagem LONGBLOB,
  Corrigida BOOLEAN NOT NULL DEFAULT FALSE,
  Enviada BOOLEAN NOT NULL DEFAULT FALSE,
  SubPasta VARCHAR(255) NOT NULL DEFAULT '',
  NomeArquivo VARCHAR(255) NOT NULL DEFAULT '',
  NumeroFoto INT NOT NULL DEFAULT 0,
  MensagemEmissaoFotoWS TEXT,
  FalhaEnvioDataHora DATETIME(3),
  StorageArquivoChave VARCHAR(255) NOT NULL DEFAULT '',
  StorageEnviadoDataHora DATETIME(3),
  AlteracaoExibicaoRelatorioDataHora DATETIME(3),
  KEY IX_SIVPP_Fotos_Inspecao (SIVPP_InspecaoId),
  KEY IX_SIVPP_Fotos_Hash (Hash)
);

-- Photo positions (with their default mandatory flag) and the norms that ask for them; the mandatory
-- flag a service sets for each of its positions; the product groups that ask for a position.
CREATE TABLE SIVPP_FotosLocalizacoes (
  Codigo VARCHAR(3) NOT NULL PRIMARY KEY,
  Descricao VARCHAR(100) NOT NULL,
  CIV BOOLEAN NOT NULL DEFAULT FALSE,
  CIPP BOOLEAN NOT NULL DEFAULT FALSE,
  Descontaminacao BOOLEAN NOT NULL DEFAULT FALSE,
  AlturaMaxima INT NOT NULL DEFAULT 0,
  LarguraMaxima INT NOT NULL DEFAULT 0,
  TamanhoMaximo INT NOT NULL DEFAULT 0,
  RepeteFoto BOOLEAN NOT NULL DEFAULT FALSE,
  FotoObrigatoria BOOLEAN NOT NULL DEFAULT FALSE
);
CREATE TABLE SIVPP_FotosLocalizacoesNormas (
  FotoCodigo VARCHAR(3) NOT NULL,
  Norma VARCHAR(10) NOT NULL,
  PRIMARY KEY (FotoCodigo, Norma)
);
CREATE TABLE SIVPP_ServicosFotosLocalizacoes (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIVPP_ServicoId CHAR(36) CHARACTER SET ascii NOT NULL,
  FotoCodigo VARCHAR(3) NOT NULL,
  FotoObrigatoria BOOLEAN NOT NULL DEFAULT FALSE,
  IncluidoDataHora DATETIME(3),
  UltimaAlteracaoDataHora DATETIME(3),
  UNIQUE KEY IX_SIVPP_ServicosFotosLocalizacoes (SIVPP_ServicoId, FotoCodigo)
);
CREATE TABLE SIVPP_FotosLocalizacoesGruposProdutos (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  FotoCodigo VARCHAR(3) NOT NULL,
  GrupoProdutoId CHAR(36) CHARACTER SET ascii NOT NULL,
  Obrigatoria BOOLEAN NOT NULL DEFAULT FALSE
);

-- Reports waiting to be sent to the web service, in OrdemEnvio order; one waiting and one being
-- processed at most per inspection.
CREATE TABLE SIVPP_DocumentosPendenteEnvio (
  Id CHAR(36) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  EmpresaId CHAR(36) CHARACTER SET ascii NOT NULL,
  InspecaoId CHAR(36) CHARACTER SET ascii NOT NULL,
  XmlSolicitacao LONGTEXT NOT NULL,
  OrdemEnvio INT NOT NULL,
  ServicoRealizandoProcessamento BOOLEAN NOT NULL DEFAULT FALSE,
  UNIQUE KEY IX_SIVPP_DocumentosPendenteEnvio_InspecaoId_ServicoProcessando (InspecaoId, ServicoRealizandoProcessamento)
);

DELIMITER //

-- ControleExecucoes: the row is read with its age in minutes; an update with a stale row version
-- is refused, so two machines cannot both take the master role.
CREATE OR REPLACE PROCEDURE SIVPP_ControleExecucao_Get()
  SELECT Id, NomeComputadorMaster, TIMESTAMPDIFF(MINUTE, AtualizadoDataHora, NOW(3)) AS MinutosUltimaExecucao,
    IdentificacaoExecucaoComputadorMaster, AtualizadoDataHora, RegistroVersao
  FROM SIVPP_ControleExecucao ORDER BY AtualizadoDataHora DESC LIMIT 1//
CREATE OR REPLACE PROCEDURE ControleExecucao_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_NomeComputadorMaster VARCHAR(255),
  IN p_IdentificacaoExecucaoComputadorMaster CHAR(36) CHARACTER SET ascii, IN p_AtualizadoDataHora DATETIME(3),
  OUT p_NewRegistroVersao BINARY(8))
BEGIN
  SET p_NewRegistroVersao = NovaVersao();
  INSERT INTO SIVPP_ControleExecucao (Id, NomeComputadorMaster, IdentificacaoExecucaoComputadorMaster, AtualizadoDataHora, RegistroVersao)
  VALUES (p_Id, p_NomeComputadorMaster, p_IdentificacaoExecucaoComputadorMaster, p_AtualizadoDataHora, p_NewRegistroVersao);
END//
CREATE OR REPLACE PROCEDURE SIVPP_ControleExecucao_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_NomeComputadorMaster VARCHAR(255),
  IN p_IdentificacaoExecucaoComputadorMaster CHAR(36) CHARACTER SET ascii, IN p_RegistroVersao BINARY(8), OUT p_NewRegistroVersao BINARY(8))
BEGIN
  SET p_NewRegistroVersao = NovaVersao();
  UPDATE SIVPP_ControleExecucao SET NomeComputadorMaster = p_NomeComputadorMaster,
    IdentificacaoExecucaoComputadorMaster = p_IdentificacaoExecucaoComputadorMaster, AtualizadoDataHora = NOW(3),
    RegistroVersao = p_NewRegistroVersao
  WHERE Id = p_Id AND RegistroVersao = p_RegistroVersao;
  IF ROW_COUNT() = 0 THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'O controle de execução foi alterado ou excluído por outro computador.';
  END IF;
END//
CREATE OR REPLACE PROCEDURE ControleExecucao_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_ControleExecucao WHERE Id = p_Id//

-- MonitoramentoServico: the service reports it is alive (the row is made on its first report).
CREATE OR REPLACE PROCEDURE SIVPP_ServicoTempoExecucao_Get()
  SELECT Id, DataHoraUltimaAtualizacao, IntervaloExecucaoServico, NotificacaoServicoParadoEnviada, NotificacaoEnviadaDataHora
  FROM SIVPP_ServicoTempoExecucao LIMIT 1//
CREATE OR REPLACE PROCEDURE SIVPP_ServicoTempoExecucao_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_DataHoraUltimaAtualizacao DATETIME(3),
  IN p_IntervaloExecucaoServico INT, IN p_NotificacaoServicoParadoEnviada BOOLEAN, IN p_NotificacaoEnviadaDataHora DATETIME(3))
  INSERT INTO SIVPP_ServicoTempoExecucao (Id, DataHoraUltimaAtualizacao, IntervaloExecucaoServico, NotificacaoServicoParadoEnviada,
    NotificacaoEnviadaDataHora)
  VALUES (p_Id, p_DataHoraUltimaAtualizacao, p_IntervaloExecucaoServico, p_NotificacaoServicoParadoEnviada, p_NotificacaoEnviadaDataHora)//
CREATE OR REPLACE PROCEDURE SIVPP_ServicoTempoExecucao_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_DataHoraUltimaAtualizacao DATETIME(3),
  IN p_IntervaloExecucaoServico INT, IN p_NotificacaoServicoParadoEnviada BOOLEAN, IN p_NotificacaoEnviadaDataHora DATETIME(3))
  UPDATE SIVPP_ServicoTempoExecucao SET DataHoraUltimaAtualizacao = p_DataHoraUltimaAtualizacao,
    IntervaloExecucaoServico = p_IntervaloExecucaoServico, NotificacaoServicoParadoEnviada = p_NotificacaoServicoParadoEnviada,
    NotificacaoEnviadaDataHora = p_NotificacaoEnviadaDataHora
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ServicoTempoExecucao_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_ServicoTempoExecucao WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ServicoTempoExecucao_NotificarFuncionamento(IN p_IntervaloExecucaoServico INT)
BEGIN
  UPDATE SIVPP_ServicoTempoExecucao SET DataHoraUltimaAtualizacao = NOW(3), IntervaloExecucaoServico = p_IntervaloExecucaoServico,
    NotificacaoServicoParadoEnviada = FALSE;
  IF NOT EXISTS (SELECT 1 FROM SIVPP_ServicoTempoExecucao) THEN
    INSERT INTO SIVPP_ServicoTempoExecucao (Id, DataHoraUltimaAtualizacao, IntervaloExecucaoServico, NotificacaoServicoParadoEnviada)
    VALUES (UUID(), NOW(3), p_IntervaloExecucaoServico, FALSE);
  END IF;
END//

-- Eventos
CREATE OR REPLACE PROCEDURE SIVPP_Eventos_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_EmpresaId CHAR(36) CHARACTER SET ascii,
  IN p_ComputadorOrigem VARCHAR(255), IN p_DataHoraOcorrencia DATETIME(3), IN p_Descricao TEXT, IN p_Exception VARCHAR(255),
  IN p_Metodo VARCHAR(255), IN p_Operacao VARCHAR(50), IN p_StackTrace TEXT, IN p_Tela VARCHAR(255), IN p_Tipo VARCHAR(20),
  IN p_UsuarioLogado VARCHAR(255), IN p_NomeAplicacao VARCHAR(255), IN p_VersaoAplicacao VARCHAR(20), IN p_VersaoBanco VARCHAR(20),
  IN p_VersaoBancoHistoricos VARCHAR(20))
  INSERT INTO SIVPP_Eventos (Id, EmpresaId, ComputadorOrigem, DataHoraOcorrencia, Descricao, Exception, Metodo, Operacao, StackTrace,
    Tela, Tipo, UsuarioLogado, NomeAplicacao, VersaoAplicacao, VersaoBanco, VersaoBancoHistoricos)
  VALUES (p_Id, p_EmpresaId, p_ComputadorOrigem, p_DataHoraOcorrencia, p_Descricao, p_Exception, p_Metodo, p_Operacao, p_StackTrace,
    p_Tela, p_Tipo, p_UsuarioLogado, p_NomeAplicacao, p_VersaoAplicacao, p_VersaoBanco, p_VersaoBancoHistoricos)//
CREATE OR REPLACE PROCEDURE SIVPP_Eventos_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_EmpresaId CHAR(36) CHARACTER SET ascii,
  IN p_ComputadorOrigem VARCHAR(255), IN p_DataHoraOcorrencia DATETIME(3), IN p_Descricao TEXT, IN p_Exception VARCHAR(255),
  IN p_Metodo VARCHAR(255), IN p_Operacao VARCHAR(50), IN p_StackTrace TEXT, IN p_Tela VARCHAR(255), IN p_Tipo VARCHAR(20),
  IN p_UsuarioLogado VARCHAR(255), IN p_NomeAplicacao VARCHAR(255), IN p_VersaoAplicacao VARCHAR(20), IN p_VersaoBanco VARCHAR(20),
  IN p_VersaoBancoHistoricos VARCHAR(20))
  UPDATE SIVPP_Eventos SET EmpresaId = p_EmpresaId, ComputadorOrigem = p_ComputadorOrigem, DataHoraOcorrencia = p_DataHoraOcorrencia,
    Descricao = p_Descricao, Exception = p_Exception, Metodo = p_Metodo, Operacao = p_Operacao, StackTrace = p_StackTrace,
    Tela = p_Tela, Tipo = p_Tipo, UsuarioLogado = p_UsuarioLogado, NomeAplicacao = p_NomeAplicacao,
    VersaoAplicacao = p_VersaoAplicacao, VersaoBanco = p_VersaoBanco, VersaoBancoHistoricos = p_VersaoBancoHistoricos
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Eventos_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, EmpresaId, ComputadorOrigem, DataHoraOcorrencia, Descricao, Exception, Metodo, Operacao, StackTrace, Tela, Tipo,
    UsuarioLogado, NomeAplicacao, VersaoAplicacao, VersaoBanco, VersaoBancoHistoricos
  FROM SIVPP_Eventos WHERE Id = p_Id//
-- Removes the event of the given Id, or the events that happened before the reference date.
CREATE OR REPLACE PROCEDURE SIVPP_Eventos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_DataReferencia DATETIME(3))
  DELETE FROM SIVPP_Eventos WHERE Id = p_Id OR DataHoraOcorrencia < p_DataReferencia//

-- RegistroMonitoramentoAreas
CREATE OR REPLACE PROCEDURE SIVPP_RegistroMonitoramentoAreas_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_DataHoraInicio DATETIME(3),
  IN p_DataHoraFinalizacao DATETIME(3), IN p_NomeMaquinaExecucao VARCHAR(50), IN p_VersaoAplicacaoExecucao VARCHAR(20),
  IN p_VersaoModuloSIVPPExecucao VARCHAR(20), IN p_TempoGastoVerificacao VARCHAR(20), IN p_EmpresaId CHAR(36) CHARACTER SET ascii)
  INSERT INTO SIVPP_RegistroMonitoramentoAreas (Id, DataHoraInicio, DataHoraFinalizacao, NomeMaquinaExecucao, VersaoAplicacaoExecucao,
    VersaoModuloSIVPPExecucao, TempoGastoVerificacao, EmpresaId)
  VALUES (p_Id, p_DataHoraInicio, p_DataHoraFinalizacao, p_NomeMaquinaExecucao, p_VersaoAplicacaoExecucao, p_VersaoModuloSIVPPExecucao,
    p_TempoGastoVerificacao, p_EmpresaId)//
CREATE OR REPLACE PROCEDURE SIVPP_RegistroMonitoramentoAreas_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_DataHoraInicio DATETIME(3),
  IN p_DataHoraFinalizacao DATETIME(3), IN p_NomeMaquinaExecucao VARCHAR(50), IN p_VersaoAplicacaoExecucao VARCHAR(20),
  IN p_VersaoModuloSIVPPExecucao VARCHAR(20), IN p_TempoGastoVerificacao VARCHAR(20), IN p_EmpresaId CHAR(36) CHARACTER SET ascii)
  UPDATE SIVPP_RegistroMonitoramentoAreas SET DataHoraInicio = p_DataHoraInicio, DataHoraFinalizacao = p_DataHoraFinalizacao,
    NomeMaquinaExecucao = p_NomeMaquinaExecucao, VersaoAplicacaoExecucao = p_VersaoAplicacaoExecucao,
    VersaoModuloSIVPPExecucao = p_VersaoModuloSIVPPExecucao, TempoGastoVerificacao = p_TempoGastoVerificacao, EmpresaId = p_EmpresaId
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_RegistroMonitoramentoAreas_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_RegistroMonitoramentoAreas WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_RegistroMonitoramentoAreas_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, DataHoraInicio, DataHoraFinalizacao, NomeMaquinaExecucao, VersaoAplicacaoExecucao, VersaoModuloSIVPPExecucao,
    TempoGastoVerificacao, EmpresaId
  FROM SIVPP_RegistroMonitoramentoAreas WHERE Id = p_Id//

-- RegistrosCopiaArquivosDeVideo
CREATE OR REPLACE PROCEDURE SIVPP_RegistroCopiaArquivosDeVideo_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_RegistroDataHora DATETIME(3),
  IN p_UsuarioId CHAR(36) CHARACTER SET ascii, IN p_EmpresaId CHAR(36) CHARACTER SET ascii, IN p_NomeComputador VARCHAR(255),
  IN p_DataInicialUltimaCopia DATETIME(3), IN p_DataFinalUltimaCopia DATETIME(3), IN p_TodosArquivosCopiados BOOLEAN,
  IN p_CopiarApenasVideosVinculados BOOLEAN, IN p_HoraInicial VARCHAR(5), IN p_HoraFinal VARCHAR(5), IN p_TempoGasto VARCHAR(8))
  INSERT INTO SIVPP_RegistroCopiaArquivosDeVideo (Id, RegistroDataHora, UsuarioId, EmpresaId, NomeComputador, DataInicialUltimaCopia,
    DataFinalUltimaCopia, TodosArquivosCopiados, CopiarApenasVideosVinculados, HoraInicial, HoraFinal, TempoGasto)
  VALUES (p_Id, p_RegistroDataHora, p_UsuarioId, p_EmpresaId, p_NomeComputador, p_DataInicialUltimaCopia, p_DataFinalUltimaCopia,
    p_TodosArquivosCopiados, p_CopiarApenasVideosVinculados, p_HoraInicial, p_HoraFinal, p_TempoGasto)//
CREATE OR REPLACE PROCEDURE SIVPP_RegistroCopiaArquivosDeVideo_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_RegistroDataHora DATETIME(3),
  IN p_UsuarioId CHAR(36) CHARACTER SET ascii, IN p_EmpresaId CHAR(36) CHARACTER SET ascii, IN p_NomeComputador VARCHAR(255),
  IN p_DataInicialUltimaCopia DATETIME(3), IN p_DataFinalUltimaCopia DATETIME(3), IN p_TodosArquivosCopiados BOOLEAN,
  IN p_CopiarApenasVideosVinculados BOOLEAN, IN p_HoraInicial VARCHAR(5), IN p_HoraFinal VARCHAR(5), IN p_TempoGasto VARCHAR(8))
  UPDATE SIVPP_RegistroCopiaArquivosDeVideo SET RegistroDataHora = p_RegistroDataHora, UsuarioId = p_UsuarioId, EmpresaId = p_EmpresaId,
    NomeComputador = p_NomeComputador, DataInicialUltimaCopia = p_DataInicialUltimaCopia, DataFinalUltimaCopia = p_DataFinalUltimaCopia,
    TodosArquivosCopiados = p_TodosArquivosCopiados, CopiarApenasVideosVinculados = p_CopiarApenasVideosVinculados,
    HoraInicial = p_HoraInicial, HoraFinal = p_HoraFinal, TempoGasto = p_TempoGasto
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_RegistroCopiaArquivosDeVideo_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_RegistroCopiaArquivosDeVideo WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_RegistroCopiaArquivosDeVideo_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, RegistroDataHora, UsuarioId, EmpresaId, NomeComputador, DataInicialUltimaCopia, DataFinalUltimaCopia, TodosArquivosCopiados,
    CopiarApenasVideosVinculados, HoraInicial, HoraFinal, TempoGasto
  FROM SIVPP_RegistroCopiaArquivosDeVideo WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_RegistroCopiaArquivosDeVideoHistorico_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_EmpresaId CHAR(36) CHARACTER SET ascii, IN p_CaminhoArquivo VARCHAR(255), IN p_NomeArquivo VARCHAR(255), IN p_DataCopia DATETIME(3))
  INSERT INTO SIVPP_RegistroCopiaArquivosDeVideoHistorico (Id, EmpresaId, CaminhoArquivo, NomeArquivo, DataCopia)
  VALUES (p_Id, p_EmpresaId, p_CaminhoArquivo, p_NomeArquivo, p_DataCopia)//
CREATE OR REPLACE PROCEDURE SIVPP_RegistroCopiaArquivosDeVideoHistorico_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_EmpresaId CHAR(36) CHARACTER SET ascii, IN p_CaminhoArquivo VARCHAR(255), IN p_NomeArquivo VARCHAR(255), IN p_DataCopia DATETIME(3))
  UPDATE SIVPP_RegistroCopiaArquivosDeVideoHistorico SET EmpresaId = p_EmpresaId, CaminhoArquivo = p_CaminhoArquivo,
    NomeArquivo = p_NomeArquivo, DataCopia = p_DataCopia
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_RegistroCopiaArquivosDeVideoHistorico_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_RegistroCopiaArquivosDeVideoHistorico WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_RegistroCopiaArquivosDeVideoHistorico_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, EmpresaId, CaminhoArquivo, NomeArquivo, DataCopia FROM SIVPP_RegistroCopiaArquivosDeVideoHistorico WHERE Id = p_Id//

-- RegistrosExclusaoArquivoDeVideo
CREATE OR REPLACE PROCEDURE SIVPP_RegistroExclusaoArquivoDeVideo_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_RegistroDataHora DATETIME(3),
  IN p_EmpresaId CHAR(36) CHARACTER SET ascii, IN p_UsuarioId CHAR(36) CHARACTER SET ascii, IN p_NomeComputador VARCHAR(255),
  IN p_TodosVideosExcluidos BOOLEAN, IN p_ExcluirSomenteVideosCopiados BOOLEAN, IN p_DataInicialUltimaExclusao DATETIME(3),
  IN p_DataFinalUltimaExclusao DATETIME(3), IN p_HoraInicialUltimaExclusao VARCHAR(5), IN p_HoraFinalUltimaExclusao VARCHAR(5),
  IN p_TempoGasto VARCHAR(8))
  INSERT INTO SIVPP_RegistroExclusaoArquivoDeVideo (Id, RegistroDataHora, EmpresaId, UsuarioId, NomeComputador, TodosVideosExcluidos,
    ExcluirSomenteVideosCopiados, DataInicialUltimaExclusao, DataFinalUltimaExclusao, HoraInicialUltimaExclusao,
    HoraFinalUltimaExclusao, TempoGasto)
  VALUES (p_Id, p_RegistroDataHora, p_EmpresaId, p_UsuarioId, p_NomeComputador, p_TodosVideosExcluidos, p_ExcluirSomenteVideosCopiados,
    p_DataInicialUltimaExclusao, p_DataFinalUltimaExclusao, p_HoraInicialUltimaExclusao, p_HoraFinalUltimaExclusao, p_TempoGasto)//
CREATE OR REPLACE PROCEDURE SIVPP_RegistroExclusaoArquivoDeVideo_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_RegistroDataHora DATETIME(3),
  IN p_EmpresaId CHAR(36) CHARACTER SET ascii, IN p_UsuarioId CHAR(36) CHARACTER SET ascii, IN p_NomeComputador VARCHAR(255),
  IN p_TodosVideosExcluidos BOOLEAN, IN p_ExcluirSomenteVideosCopiados BOOLEAN, IN p_DataInicialUltimaExclusao DATETIME(3),
  IN p_DataFinalUltimaExclusao DATETIME(3), IN p_HoraInicialUltimaExclusao VARCHAR(5), IN p_HoraFinalUltimaExclusao VARCHAR(5),
  IN p_TempoGasto VARCHAR(8))
  UPDATE SIVPP_RegistroExclusaoArquivoDeVideo SET RegistroDataHora = p_RegistroDataHora, EmpresaId = p_EmpresaId, UsuarioId = p_UsuarioId,
    NomeComputador = p_NomeComputador, TodosVideosExcluidos = p_TodosVideosExcluidos,
    ExcluirSomenteVideosCopiados = p_ExcluirSomenteVideosCopiados, DataInicialUltimaExclusao = p_DataInicialUltimaExclusao,
    DataFinalUltimaExclusao = p_DataFinalUltimaExclusao, HoraInicialUltimaExclusao = p_HoraInicialUltimaExclusao,
    HoraFinalUltimaExclusao = p_HoraFinalUltimaExclusao, TempoGasto = p_TempoGasto
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_RegistroExclusaoArquivoDeVideo_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_RegistroExclusaoArquivoDeVideo WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_RegistroExclusaoArquivoDeVideo_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, RegistroDataHora, EmpresaId, UsuarioId, NomeComputador, TodosVideosExcluidos, ExcluirSomenteVideosCopiados,
    DataInicialUltimaExclusao, DataFinalUltimaExclusao, HoraInicialUltimaExclusao, HoraFinalUltimaExclusao, TempoGasto
  FROM SIVPP_RegistroExclusaoArquivoDeVideo WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_RegistroExclusaoArquivoDeVideoHistorico_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_CaminhoArquivo VARCHAR(255), IN p_NomeArquivo VARCHAR(255), IN p_DataExclusao DATETIME(3), IN p_EmpresaId CHAR(36) CHARACTER SET ascii)
  INSERT INTO SIVPP_RegistroExclusaoArquivoDeVideoHistorico (Id, CaminhoArquivo, NomeArquivo, DataExclusao, EmpresaId)
  VALUES (p_Id, p_CaminhoArquivo, p_NomeArquivo, p_DataExclusao, p_EmpresaId)//
CREATE OR REPLACE PROCEDURE SIVPP_RegistroExclusaoArquivoDeVideoHistorico_Update(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_CaminhoArquivo VARCHAR(255), IN p_NomeArquivo VARCHAR(255), IN p_DataExclusao DATETIME(3), IN p_EmpresaId CHAR(36) CHARACTER SET ascii)
  UPDATE SIVPP_RegistroExclusaoArquivoDeVideoHistorico SET CaminhoArquivo = p_CaminhoArquivo, NomeArquivo = p_NomeArquivo,
    DataExclusao = p_DataExclusao, EmpresaId = p_EmpresaId
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_RegistroExclusaoArquivoDeVideoHistorico_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_RegistroExclusaoArquivoDeVideoHistorico WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_RegistroExclusaoArquivoDeVideoHistorico_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, CaminhoArquivo, NomeArquivo, DataExclusao, EmpresaId FROM SIVPP_RegistroExclusaoArquivoDeVideoHistorico WHERE Id = p_Id//

-- ProcessoFotografico
CREATE OR REPLACE PROCEDURE ProcessosFotograficos_Add(IN p_OrdemServicoId INT, IN p_NumeroCIV VARCHAR(15), IN p_VeiculoId INT,
  IN p_DescricaoFoto VARCHAR(100), IN p_PosicaoImagem VARCHAR(10), IN p_ImagemFormato VARCHAR(5), IN p_SubPasta VARCHAR(100),
  IN p_Largura INT, IN p_Altura INT, IN p_DataEntrada DATETIME(3), IN p_Situacao BOOLEAN, OUT p_NewId INT, OUT p_NewRegistroVersao BINARY(8))
BEGIN
  SET p_NewRegistroVersao = NovaVersao();
  INSERT INTO ProcessosFotograficos (OrdemServicoId, NumeroCIV, VeiculoId, DescricaoFoto, PosicaoImagem, ImagemFormato, SubPasta,
    Largura, Altura, DataEntrada, Situacao, RegistroVersao)
  VALUES (p_OrdemServicoId, p_NumeroCIV, p_VeiculoId, p_DescricaoFoto, p_PosicaoImagem, p_ImagemFormato, p_SubPasta, p_Largura,
    p_Altura, p_DataEntrada, p_Situacao, p_NewRegistroVersao);
  SET p_NewId = LAST_INSERT_ID();
END//
CREATE OR REPLACE PROCEDURE ProcessosFotograficos_Update(IN p_Id INT, IN p_OrdemServicoId INT, IN p_NumeroCIV VARCHAR(15), IN p_VeiculoId INT,
  IN p_DescricaoFoto VARCHAR(100), IN p_PosicaoImagem VARCHAR(10), IN p_ImagemFormato VARCHAR(5), IN p_SubPasta VARCHAR(100),
  IN p_Largura INT, IN p_Altura INT, IN p_DataEntrada DATETIME(3), IN p_Situacao BOOLEAN, IN p_RegistroVersao BINARY(8),
  OUT p_NewRegistroVersao BINARY(8))
BEGIN
  SET p_NewRegistroVersao = NovaVersao();
  UPDATE ProcessosFotograficos SET OrdemServicoId = p_OrdemServicoId, NumeroCIV = p_NumeroCIV, VeiculoId = p_VeiculoId,
    DescricaoFoto = p_DescricaoFoto, PosicaoImagem = p_PosicaoImagem, ImagemFormato = p_ImagemFormato, SubPasta = p_SubPasta,
    Largura = p_Largura, Altura = p_Altura, DataEntrada = p_DataEntrada, Situacao = p_Situacao, RegistroVersao = p_NewRegistroVersao
  WHERE Id = p_Id AND RegistroVersao = p_RegistroVersao;
  IF ROW_COUNT() = 0 THEN
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'O processo fotográfico foi alterado ou excluído por outro usuário.';
  END IF;
END//
CREATE OR REPLACE PROCEDURE ProcessosFotograficos_Delete(IN p_Id INT)
  DELETE FROM ProcessosFotograficos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE ProcessosFotograficos_Get(IN p_Id INT)
  SELECT Id, OrdemServicoId, NumeroCIV, VeiculoId, DescricaoFoto, PosicaoImagem, ImagemFormato, SubPasta, Largura, Altura,
    DataEntrada, Situacao, RegistroVersao
  FROM ProcessosFotograficos WHERE Id = p_Id//

-- FotosManual: the photos of a CIV or a CIPP; with Exibir, only the ones shown.
CREATE OR REPLACE PROCEDURE SIVPP_FotoManual_PorCiv_Get(IN p_SIVPP_CIVId CHAR(36) CHARACTER SET ascii, IN p_Exibir BOOLEAN)
  SELECT Id, Principal_EmpresasId, SIVPP_OrdensServicoId, SIVPP_CIVId, SIVPP_CIPPId, Nome, Descricao, Exibir, InclusaoDataHora, Imagem
  FROM SIVPP_FotosManual WHERE SIVPP_CIVId = p_SIVPP_CIVId AND (Exibir OR NOT p_Exibir) ORDER BY InclusaoDataHora//
CREATE OR REPLACE PROCEDURE SIVPP_FotoManual_PorCipp_Get(IN p_SIVPP_CIPPId CHAR(36) CHARACTER SET ascii, IN p_Exibir BOOLEAN)
  SELECT Id, Principal_EmpresasId, SIVPP_OrdensServicoId, SIVPP_CIVId, SIVPP_CIPPId, Nome, Descricao, Exibir, InclusaoDataHora, Imagem
  FROM SIVPP_FotosManual WHERE SIVPP_CIPPId = p_SIVPP_CIPPId AND (Exibir OR NOT p_Exibir) ORDER BY InclusaoDataHora//
CREATE OR REPLACE PROCEDURE SIVPP_FotosManual_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_CIVId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_CIPPId CHAR(36) CHARACTER SET ascii, IN p_Nome VARCHAR(64), IN p_Descricao VARCHAR(255), IN p_Exibir BOOLEAN,
  IN p_InclusaoDataHora DATETIME(3), IN p_Imagem LONGBLOB)
  INSERT INTO SIVPP_FotosManual (Id, Principal_EmpresasId, SIVPP_OrdensServicoId, SIVPP_CIVId, SIVPP_CIPPId, Nome, Descricao, Exibir,
    InclusaoDataHora, Imagem)
  VALUES (p_Id, p_Principal_EmpresasId, p_SIVPP_OrdensServicoId, p_SIVPP_CIVId, p_SIVPP_CIPPId, p_Nome, p_Descricao, p_Exibir,
    p_InclusaoDataHora, p_Imagem)//
CREATE OR REPLACE PROCEDURE SIVPP_FotosManual_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_Principal_EmpresasId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_OrdensServicoId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_CIVId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_CIPPId CHAR(36) CHARACTER SET ascii, IN p_Nome VARCHAR(64), IN p_Descricao VARCHAR(255), IN p_Exibir BOOLEAN,
  IN p_InclusaoDataHora DATETIME(3), IN p_Imagem LONGBLOB)
  UPDATE SIVPP_FotosManual SET Principal_EmpresasId = p_Principal_EmpresasId, SIVPP_OrdensServicoId = p_SIVPP_OrdensServicoId,
    SIVPP_CIVId = p_SIVPP_CIVId, SIVPP_CIPPId = p_SIVPP_CIPPId, Nome = p_Nome, Descricao = p_Descricao, Exibir = p_Exibir,
    InclusaoDataHora = p_InclusaoDataHora, Imagem = p_Imagem
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_FotosManual_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_FotosManual WHERE Id = p_Id//

-- Videos
CREATE OR REPLACE PROCEDURE SIVPP_Videos_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_IncluidoUsuarioId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_AreaId CHAR(36) CHARACTER SET ascii, IN p_VideoNome VARCHAR(100),
  IN p_SubPasta VARCHAR(255), IN p_Hash VARCHAR(50), IN p_IncluidoDataHora DATETIME(3), IN p_DataHoraInicio DATETIME(3),
  IN p_DataHoraTermino DATETIME(3), IN p_ArquivoCaminhoOrigem VARCHAR(500), IN p_ArquivoDuracao VARCHAR(20), IN p_SegundosGastosCopia DOUBLE,
  IN p_TamanhoArquivo DOUBLE, IN p_ArquivoCopiadoDataHora DATETIME(3))
  INSERT INTO SIVPP_Videos (Id, SIVPP_InspecaoId, SIVPP_IncluidoUsuarioId, SIVPP_AreaId, VideoNome, SubPasta, Hash, IncluidoDataHora,
    DataHoraInicio, DataHoraTermino, ArquivoCaminhoOrigem, ArquivoDuracao, SegundosGastosCopia, TamanhoArquivo, ArquivoCopiadoDataHora)
  VALUES (p_Id, p_SIVPP_InspecaoId, p_SIVPP_IncluidoUsuarioId, p_SIVPP_AreaId, p_VideoNome, p_SubPasta, p_Hash, p_IncluidoDataHora,
    p_DataHoraInicio, p_DataHoraTermino, p_ArquivoCaminhoOrigem, p_ArquivoDuracao, p_SegundosGastosCopia, p_TamanhoArquivo,
    p_ArquivoCopiadoDataHora)//
CREATE OR REPLACE PROCEDURE SIVPP_Videos_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_SIVPP_InspecaoId CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_IncluidoUsuarioId CHAR(36) CHARACTER SET ascii, IN p_SIVPP_AreaId CHAR(36) CHARACTER SET ascii, IN p_VideoNome VARCHAR(100),
  IN p_SubPasta VARCHAR(255), IN p_Hash VARCHAR(50), IN p_IncluidoDataHora DATETIME(3), IN p_DataHoraInicio DATETIME(3),
  IN p_DataHoraTermino DATETIME(3), IN p_ArquivoCaminhoOrigem VARCHAR(500), IN p_ArquivoDuracao VARCHAR(20), IN p_SegundosGastosCopia DOUBLE,
  IN p_TamanhoArquivo DOUBLE, IN p_ArquivoCopiadoDataHora DATETIME(3))
  UPDATE SIVPP_Videos SET SIVPP_InspecaoId = p_SIVPP_InspecaoId, SIVPP_IncluidoUsuarioId = p_SIVPP_IncluidoUsuarioId,
    SIVPP_AreaId = p_SIVPP_AreaId, VideoNome = p_VideoNome, SubPasta = p_SubPasta, Hash = p_Hash, IncluidoDataHora = p_IncluidoDataHora,
    DataHoraInicio = p_DataHoraInicio, DataHoraTermino = p_DataHoraTermino, ArquivoCaminhoOrigem = p_ArquivoCaminhoOrigem,
    ArquivoDuracao = p_ArquivoDuracao, SegundosGastosCopia = p_SegundosGastosCopia, TamanhoArquivo = p_TamanhoArquivo,
    ArquivoCopiadoDataHora = p_ArquivoCopiadoDataHora
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Videos_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_Videos WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_Videos_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, SIVPP_InspecaoId, SIVPP_IncluidoUsuarioId, SIVPP_AreaId, VideoNome, SubPasta, Hash, IncluidoDataHora, DataHoraInicio,
    DataHoraTermino, ArquivoCaminhoOrigem, SegundosGastosCopia, TamanhoArquivo, ArquivoDuracao, ArquivoCopiadoDataHora
  FROM SIVPP_Videos WHERE Id = p_Id//

-- Fotos: photos still to be sent (not sent, not replaced by a corrected one), with what sending them
-- needs (no image bytes read as empty), and their count per company.
CREATE OR REPLACE PROCEDURE SIVPP_ProcessarFotosPendentes_GetList()
  SELECT f.Id, f.SIVPP_InspecaoId, f.SIVPP_IncluidoUsuarioId, f.LocalizacaoCodigo, f.ImagemNome, f.Hash, f.IncluidoDataHora,
    COALESCE(f.Imagem, x'') AS Imagem,
    f.Corrigida, f.Enviada, o.Principal_EmpresasId, i.Situacao, i.DocumentoEmitidoWS, e.CpfCnpj AS EmpresaCnpj,
    e.NomeRazaoSocial AS EmpresaNomeRazaoSocial, w.Login AS EmpresaLogin, w.Senha AS EmpresaSenha,
    e.NomeIdentificacaoRapida AS EmpresaNomeIdentificacaoRapida, o.NumeroOs, i.LaudoNumero, i.LaudoDigitoVerificador,
    o.Principal_EmpresasId AS EmpresaId, f.StorageArquivoChave, u.Nome AS IncluidoUsuarioNome, pf.PastaFotos, f.SubPasta, f.NomeArquivo
  FROM SIVPP_Fotos f JOIN SIVPP_Inspecoes i ON i.Id = f.SIVPP_InspecaoId
    JOIN SIVPP_OrdensServicoItens oi ON oi.Id = i.SIVPP_OrdemServicoItemId JOIN SIVPP_OrdensServico o ON o.Id = oi.SIVPP_OrdensServicoId
    JOIN Principal_Empresas e ON e.Id = o.Principal_EmpresasId
    LEFT JOIN SIVPP_EmpresasWebServiceLogin w ON w.Principal_EmpresaId = e.Id
    LEFT JOIN SIVPP_Usuarios u ON u.Id = f.SIVPP_IncluidoUsuarioId
    LEFT JOIN SIVPP_ParametrosFotos pf ON pf.Principal_EmpresaId = e.Id
  WHERE NOT f.Enviada AND NOT f.Corrigida
  ORDER BY f.IncluidoDataHora//
CREATE OR REPLACE PROCEDURE SIVPP_FotosNaoEmitidasContador_GetList()
  SELECT e.CpfCnpj AS EmpresaCnpj, e.NomeRazaoSocial AS EmpresaNomeRazaoSocial, COUNT(*) AS Quantidade
  FROM SIVPP_Fotos f JOIN SIVPP_Inspecoes i ON i.Id = f.SIVPP_InspecaoId
    JOIN SIVPP_OrdensServicoItens oi ON oi.Id = i.SIVPP_OrdemServicoItemId JOIN SIVPP_OrdensServico o ON o.Id = oi.SIVPP_OrdensServicoId
    JOIN Principal_Empresas e ON e.Id = o.Principal_EmpresasId
  WHERE NOT f.Enviada AND NOT f.Corrigida
  GROUP BY e.Id, e.CpfCnpj, e.NomeRazaoSocial ORDER BY e.NomeRazaoSocial//

-- FotosLocalizacoes: code/description lists, all or those of a kind of service.
CREATE OR REPLACE PROCEDURE SIVPP_FotosLocalizacoes_GetList()
  SELECT Codigo, Descricao FROM SIVPP_FotosLocalizacoes ORDER BY Descricao//
CREATE OR REPLACE PROCEDURE SIVPP_FotosLocalizacoes_GetServicoCIPP()
  SELECT Codigo, Descricao FROM SIVPP_FotosLocalizacoes WHERE CIPP ORDER BY Descricao//
CREATE OR REPLACE PROCEDURE SIVPP_FotosLocalizacoes_GetServicoCIV()
  SELECT Codigo, Descricao FROM SIVPP_FotosLocalizacoes WHERE CIV ORDER BY Descricao//
CREATE OR REPLACE PROCEDURE SIVPP_FotosLocalizacoes_GetServicoDescontaminacao()
  SELECT Codigo, Descricao FROM SIVPP_FotosLocalizacoes WHERE Descontaminacao ORDER BY Descricao//

-- ServicosFotosLocalizacoes (CoreLibrary ORM: one parameter a property; Update sends the flag only).
CREATE OR REPLACE PROCEDURE SIVPP_ServicosFotosLocalizacoes_Add(IN p_Id CHAR(36) CHARACTER SET ascii,
  IN p_SIVPP_ServicoId CHAR(36) CHARACTER SET ascii, IN p_FotoCodigo VARCHAR(3), IN p_FotoObrigatoria BOOLEAN)
  INSERT INTO SIVPP_ServicosFotosLocalizacoes (Id, SIVPP_ServicoId, FotoCodigo, FotoObrigatoria, IncluidoDataHora, UltimaAlteracaoDataHora)
  VALUES (p_Id, p_SIVPP_ServicoId, p_FotoCodigo, p_FotoObrigatoria, NOW(3), NOW(3))//
CREATE OR REPLACE PROCEDURE SIVPP_ServicosFotosLocalizacoes_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_FotoObrigatoria BOOLEAN)
  UPDATE SIVPP_ServicosFotosLocalizacoes SET FotoObrigatoria = p_FotoObrigatoria, UltimaAlteracaoDataHora = NOW(3) WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ServicosFotosLocalizacoes_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_ServicosFotosLocalizacoes WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_ServicosFotosLocalizacoes_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT s.Id, s.SIVPP_ServicoId, s.FotoCodigo, s.FotoObrigatoria, s.IncluidoDataHora, s.UltimaAlteracaoDataHora, l.Descricao AS FotoNome,
    l.CIPP, l.CIV
  FROM SIVPP_ServicosFotosLocalizacoes s JOIN SIVPP_FotosLocalizacoes l ON l.Codigo = s.FotoCodigo WHERE s.Id = p_Id//

-- DocumentosPendenteEnvio: a new document goes to the end of the queue; lowering its priority
-- moves it back to the end.
CREATE OR REPLACE PROCEDURE SIVPP_DocumentosPendenteEnvio_Add(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_EmpresaId CHAR(36) CHARACTER SET ascii,
  IN p_InspecaoId CHAR(36) CHARACTER SET ascii, IN p_XmlSolicitacao LONGTEXT, IN p_ServicoRealizandoProcessamento BOOLEAN,
  OUT p_OrdemEnvio INT)
BEGIN
  SET p_OrdemEnvio = (SELECT COALESCE(MAX(OrdemEnvio), 0) + 1 FROM SIVPP_DocumentosPendenteEnvio);
  INSERT INTO SIVPP_DocumentosPendenteEnvio (Id, EmpresaId, InspecaoId, XmlSolicitacao, OrdemEnvio, ServicoRealizandoProcessamento)
  VALUES (p_Id, p_EmpresaId, p_InspecaoId, p_XmlSolicitacao, p_OrdemEnvio, p_ServicoRealizandoProcessamento);
END//
CREATE OR REPLACE PROCEDURE SIVPP_DocumentosPendenteEnvio_Update(IN p_Id CHAR(36) CHARACTER SET ascii, IN p_EmpresaId CHAR(36) CHARACTER SET ascii,
  IN p_InspecaoId CHAR(36) CHARACTER SET ascii, IN p_XmlSolicitacao LONGTEXT, IN p_OrdemEnvio INT, IN p_ServicoRealizandoProcessamento BOOLEAN)
  UPDATE SIVPP_DocumentosPendenteEnvio SET EmpresaId = p_EmpresaId, InspecaoId = p_InspecaoId, XmlSolicitacao = p_XmlSolicitacao,
    OrdemEnvio = p_OrdemEnvio, ServicoRealizandoProcessamento = p_ServicoRealizandoProcessamento
  WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DocumentosPendenteEnvio_Delete(IN p_Id CHAR(36) CHARACTER SET ascii)
  DELETE FROM SIVPP_DocumentosPendenteEnvio WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DocumentosPendenteEnvio_Get(IN p_Id CHAR(36) CHARACTER SET ascii)
  SELECT Id, EmpresaId, InspecaoId, XmlSolicitacao, OrdemEnvio, ServicoRealizandoProcessamento
  FROM SIVPP_DocumentosPendenteEnvio WHERE Id = p_Id//
CREATE OR REPLACE PROCEDURE SIVPP_DocumentosPendenteEnvio_DiminuirPrioridade(IN p_Id CHAR(36) CHARACTER SET ascii)
BEGIN
  DECLARE v_Ultima INT;
  SET v_Ultima = (SELECT COALESCE(MAX(OrdemEnvio), 0) FROM SIVPP_DocumentosPendenteEnvio);
  UPDATE SIVPP_DocumentosPendenteEnvio SET OrdemEnvio = v_Ultima + 1 WHERE Id = p_Id AND OrdemEnvio < v_Ultima;
END//
-- The documents waiting to be processed, in queue order, with the company's web-service login and
-- the inspection's report number; and how many wait per company.
CREATE OR REPLACE PROCEDURE SIVPP_ProcessarEmissoesPendentes_GetList()
  SELECT d.Id, d.EmpresaId, d.InspecaoId, d.XmlSolicitacao, d.OrdemEnvio, d.ServicoRealizandoProcessamento + 0 AS ServicoRealizandoProcessamento,
    e.CpfCnpj AS EmpresaCnpj, e.NomeRazaoSocial AS EmpresaNomeRazaoSocial, w.Login AS EmpresaLogin, w.Senha AS EmpresaSenha,
    i.LaudoNumero, i.LaudoDigitoVerificador, oi.SIVPP_OrdensServicoId AS OrdemServicoId
  FROM SIVPP_DocumentosPendenteEnvio d JOIN Principal_Empresas e ON e.Id = d.EmpresaId
    LEFT JOIN SIVPP_EmpresasWebServiceLogin w ON w.Principal_EmpresaId = e.Id
    LEFT JOIN SIVPP_Inspecoes i ON i.Id = d.InspecaoId LEFT JOIN SIVPP_OrdensServicoItens oi ON oi.Id = i.SIVPP_OrdemServicoItemId
  WHERE NOT d.ServicoRealizandoProcessamento
  ORDER BY d.OrdemEnvio//
CREATE OR REPLACE PROCEDURE SIVPP_DocumentosPendenteEnvioContador_GetList()
  SELECT e.CpfCnpj AS EmpresaCnpj, e.NomeRazaoSocial AS EmpresaNomeRazaoSocial, COUNT(*) AS Quantidade
  FROM SIVPP_DocumentosPendenteEnvio d JOIN Principal_Empresas e ON e.Id = d.EmpresaId
  GROUP BY e.Id, e.CpfCnpj, e.NomeRazaoSocial ORDER BY e.NomeRazaoSocial//

DELIMITER ;

-- Seed: the master-control row, old enough for the first machine that asks to take the role.
INSERT INTO SIVPP_ControleExecucao (Id, NomeComputadorMaster, IdentificacaoExecucaoComputadorMaster, AtualizadoDataHora, RegistroVersao)
VALUES ('55555555-0000-0000-0000-000000000001', '', '00000000-0000-0000-0000-000000000000', '2000-01-01', NovaVersao());

-- Seed: the photo positions, the norms that ask for them (RTQ 5 for CIV, RTQ 6 and 7c for CIPP) and
-- the extra photo (FEX) any service may add.
INSERT INTO SIVPP_FotosLocalizacoes (Codigo, Descricao, CIV, CIPP, Descontaminacao, AlturaMaxima, LarguraMaxima, TamanhoMaximo,
  RepeteFoto, FotoObrigatoria)
VALUES ('FRE', 'Frente do veículo', TRUE, TRUE, TRUE, 1080, 1920, 500, FALSE, TRUE),
  ('TRA', 'Traseira do veículo', TRUE, TRUE, TRUE, 1080, 1920, 500, FALSE, TRUE),
  ('LDI', 'Lateral direita', TRUE, TRUE, FALSE, 1080, 1920, 500, FALSE, TRUE),
  ('LES', 'Lateral esquerda', TRUE, TRUE, FALSE, 1080, 1920, 500, FALSE, FALSE),
  ('PLA', 'Placa', TRUE, FALSE, FALSE, 720, 1280, 300, FALSE, TRUE),
  ('TAN', 'Placa de identificação do tanque', FALSE, TRUE, FALSE, 720, 1280, 300, FALSE, TRUE),
  ('DES', 'Interior do tanque descontaminado', FALSE, FALSE, TRUE, 1080, 1920, 500, TRUE, TRUE),
  ('FEX', 'Foto extra', TRUE, TRUE, TRUE, 1080, 1920, 500, TRUE, FALSE);
INSERT INTO SIVPP_FotosLocalizacoesNormas (FotoCodigo, Norma)
VALUES ('FRE', '5'), ('TRA', '5'), ('LDI', '5'), ('LES', '5'), ('PLA', '5'),
  ('FRE', '6'), ('TRA', '6'), ('LDI', '6'), ('LES', '6'), ('TAN', '6'), ('TAN', '7c');
