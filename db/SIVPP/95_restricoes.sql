-- Foreign keys and unique keys the classes' CheckDataBaseRules look for that no module
-- file creates, between tables of different files; loaded after the 90_*_fk.sql files. Re-runnable.
ALTER TABLE SIVPP_CIPP DROP FOREIGN KEY IF EXISTS FK_SIVPP_CIPP_SIVPP_Equipamentos;
ALTER TABLE SIVPP_CIPP ADD CONSTRAINT FK_SIVPP_CIPP_SIVPP_Equipamentos
  FOREIGN KEY (SIVPP_OrdensServicoId) REFERENCES SIVPP_Equipamentos (SIVPP_OrdensServicoId);
ALTER TABLE SIVPP_CIV DROP FOREIGN KEY IF EXISTS FK_SIVPP_CIV_SIVPP_Veiculos;
ALTER TABLE SIVPP_CIV ADD CONSTRAINT FK_SIVPP_CIV_SIVPP_Veiculos
  FOREIGN KEY (SIVPP_OrdensServicoId) REFERENCES SIVPP_Veiculos (SIVPP_OrdensServicoId);
ALTER TABLE SIVPP_Equipamentos DROP FOREIGN KEY IF EXISTS FK_SIVPP_Equipamentos_SIVPP_Veiculos;
ALTER TABLE SIVPP_Equipamentos ADD CONSTRAINT FK_SIVPP_Equipamentos_SIVPP_Veiculos
  FOREIGN KEY (SIVPP_OrdensServicoId) REFERENCES SIVPP_Veiculos (SIVPP_OrdensServicoId);
ALTER TABLE SIVPP_Descontaminacao DROP FOREIGN KEY IF EXISTS FK_SIVPP_Descontaminacao_SIVPP_TipoDescontaminacao;
ALTER TABLE SIVPP_Descontaminacao ADD CONSTRAINT FK_SIVPP_Descontaminacao_SIVPP_TipoDescontaminacao
  FOREIGN KEY (TipoDescontaminacaoId) REFERENCES SIVPP_TipoDescontaminacao (Id);
ALTER TABLE SIVPP_FotosManual DROP FOREIGN KEY IF EXISTS FK_SIVPP_FotosManual_SIVPP_OrdensServico;
ALTER TABLE SIVPP_FotosManual ADD CONSTRAINT FK_SIVPP_FotosManual_SIVPP_OrdensServico
  FOREIGN KEY (SIVPP_OrdensServicoId) REFERENCES SIVPP_OrdensServico (Id);
ALTER TABLE SIVPP_FotosManual DROP FOREIGN KEY IF EXISTS FK_SIVPP_FotosManual_SIVPP_CIV;
ALTER TABLE SIVPP_FotosManual ADD CONSTRAINT FK_SIVPP_FotosManual_SIVPP_CIV
  FOREIGN KEY (SIVPP_CIVId) REFERENCES SIVPP_CIV (Id);
ALTER TABLE SIVPP_FotosManual DROP FOREIGN KEY IF EXISTS FK_SIVPP_FotosManual_SIVPP_CIPP;
ALTER TABLE SIVPP_FotosManual ADD CONSTRAINT FK_SIVPP_FotosManual_SIVPP_CIPP
  FOREIGN KEY (SIVPP_CIPPId) REFERENCES SIVPP_CIPP (Id);
ALTER TABLE SIVPP_Fotos DROP FOREIGN KEY IF EXISTS FK_SIVPP_Fotos_SIVPP_Inspecoes;
ALTER TABLE SIVPP_Fotos ADD CONSTRAINT FK_SIVPP_Fotos_SIVPP_Inspecoes
  FOREIGN KEY (SIVPP_InspecaoId) REFERENCES SIVPP_Inspecoes (Id);
ALTER TABLE SIVPP_Videos DROP FOREIGN KEY IF EXISTS FK_SIVPP_Videos_SIVPP_Inspecoes;
ALTER TABLE SIVPP_Videos ADD CONSTRAINT FK_SIVPP_Videos_SIVPP_Inspecoes
  FOREIGN KEY (SIVPP_InspecaoId) REFERENCES SIVPP_Inspecoes (Id);
ALTER TABLE SIVPP_RegistroCopiaArquivosDeVideo DROP FOREIGN KEY IF EXISTS FK_SIVPP_RegistroCopiaArquivosDeVideo_SIVPP_Usuarios;
ALTER TABLE SIVPP_RegistroCopiaArquivosDeVideo ADD CONSTRAINT FK_SIVPP_RegistroCopiaArquivosDeVideo_SIVPP_Usuarios
  FOREIGN KEY (UsuarioId) REFERENCES SIVPP_Usuarios (Id);
ALTER TABLE SIVPP_RegistroExclusaoArquivoDeVideo DROP FOREIGN KEY IF EXISTS FK_SIVPP_RegistroExclusaoArquivoDeVideo_SIVPP_Usuarios;
ALTER TABLE SIVPP_RegistroExclusaoArquivoDeVideo ADD CONSTRAINT FK_SIVPP_RegistroExclusaoArquivoDeVideo_SIVPP_Usuarios
  FOREIGN KEY (UsuarioId) REFERENCES SIVPP_Usuarios (Id);
-- MariaDB names every primary key PRIMARY and reports a duplicate Id under it even when another
-- unique key covers Id too; so these primary keys become unique keys of the names the code looks
-- for (InnoDB still clusters on them, and foreign keys to Id keep using them; the name key is added
-- again after it, or it, NOT NULL and unique too, would become the one InnoDB clusters on).
ALTER TABLE SIVPP_CIPPSegundasVias DROP INDEX IF EXISTS `PRIMARY`, DROP INDEX IF EXISTS PK_SIVPP_CIPPSegundasVias,
  ADD UNIQUE KEY PK_SIVPP_CIPPSegundasVias (Id);
ALTER TABLE SIVPP_TiposEquipamento DROP INDEX IF EXISTS `PRIMARY`, DROP INDEX IF EXISTS PK_TipoEquipamento,
  DROP INDEX IX_TiposEquipamento_Nome, ADD UNIQUE KEY PK_TipoEquipamento (Id), ADD UNIQUE KEY IX_TiposEquipamento_Nome (Nome);
