-- Foreign keys from 30_empresas.sql's tables to tables other files create (those to SIVPP_Servicos
-- and SIVPP_OrdensServico are in 90_servicos_fk.sql).
ALTER TABLE SIVPP_Indicacoes DROP FOREIGN KEY IF EXISTS FK_SIVPP_Indicacoes_SIVPP_TiposIndicacao;
ALTER TABLE SIVPP_Indicacoes ADD CONSTRAINT FK_SIVPP_Indicacoes_SIVPP_TiposIndicacao
  FOREIGN KEY (SIVPP_TiposIndicacaoId) REFERENCES SIVPP_TiposIndicacao (Id);
