-- Foreign keys from 40_servicos.sql's tables to tables other files create (and from those files'
-- tables to services and orders), under the names the classes' CheckDataBaseRules look for.
ALTER TABLE SIVPP_Servicos DROP FOREIGN KEY IF EXISTS FK_SIVPP_Servico_Principal_Empresas;
ALTER TABLE SIVPP_Servicos ADD CONSTRAINT FK_SIVPP_Servico_Principal_Empresas
  FOREIGN KEY (Principal_EmpresasId) REFERENCES Principal_Empresas (Id);
ALTER TABLE SIVPP_Servicos DROP FOREIGN KEY IF EXISTS FK_SIVPP_Servico_SIVPP_Relatorios;
ALTER TABLE SIVPP_Servicos ADD CONSTRAINT FK_SIVPP_Servico_SIVPP_Relatorios
  FOREIGN KEY (SIVPP_RelatoriosId) REFERENCES SIVPP_Relatorios (Id);
ALTER TABLE SIVPP_Servicos DROP FOREIGN KEY IF EXISTS FK_SIVPP_Servicos_SIVPP_CheckList;
ALTER TABLE SIVPP_Servicos ADD CONSTRAINT FK_SIVPP_Servicos_SIVPP_CheckList
  FOREIGN KEY (SIVPP_CheckListId) REFERENCES SIVPP_CheckList (Id);
ALTER TABLE SIVPP_ServicosAreas DROP FOREIGN KEY IF EXISTS FK_SIVPP_ServicosAreas_SIVPP_Areas;
ALTER TABLE SIVPP_ServicosAreas ADD CONSTRAINT FK_SIVPP_ServicosAreas_SIVPP_Areas
  FOREIGN KEY (AreaId) REFERENCES SIVPP_Areas (Id);
ALTER TABLE SIVPP_ContatosServicos DROP FOREIGN KEY IF EXISTS FK_SIVPP_ContatosServicos_SIVPP_Servicos;
ALTER TABLE SIVPP_ContatosServicos ADD CONSTRAINT FK_SIVPP_ContatosServicos_SIVPP_Servicos
  FOREIGN KEY (SIVPP_ServicosId) REFERENCES SIVPP_Servicos (Id);
ALTER TABLE SIVPP_OrdensServico DROP FOREIGN KEY IF EXISTS FK_SIVPP_OrdensServico_Principal_Usuarios;
ALTER TABLE SIVPP_OrdensServico ADD CONSTRAINT FK_SIVPP_OrdensServico_Principal_Usuarios
  FOREIGN KEY (SIVPP_UsuariosId) REFERENCES SIVPP_Usuarios (Id);
ALTER TABLE SIVPP_OrdensServico DROP FOREIGN KEY IF EXISTS FK_SIVPP_OrdensServico_Principal_ContatosContratante;
ALTER TABLE SIVPP_OrdensServico ADD CONSTRAINT FK_SIVPP_OrdensServico_Principal_ContatosContratante
  FOREIGN KEY (Principal_ContatosContratanteId) REFERENCES Principal_Contatos (Id);
ALTER TABLE SIVPP_OrdensServico DROP FOREIGN KEY IF EXISTS FK_SIVPP_OrdensServicoProprietario_Principal_Contatos;
ALTER TABLE SIVPP_OrdensServico ADD CONSTRAINT FK_SIVPP_OrdensServicoProprietario_Principal_Contatos
  FOREIGN KEY (Principal_ContatosProprietarioId) REFERENCES Principal_Contatos (Id);
ALTER TABLE SIVPP_OrdensServico DROP FOREIGN KEY IF EXISTS FK_SIVPP_OrdensServicoCondutor_Principal_Contatos;
ALTER TABLE SIVPP_OrdensServico ADD CONSTRAINT FK_SIVPP_OrdensServicoCondutor_Principal_Contatos
  FOREIGN KEY (Principal_ContatosCondutorId) REFERENCES Principal_Contatos (Id);
ALTER TABLE SIVPP_OrdensServico DROP FOREIGN KEY IF EXISTS FK_SIVPP_OrdensServico_SIVPP_Indicacoes;
ALTER TABLE SIVPP_OrdensServico ADD CONSTRAINT FK_SIVPP_OrdensServico_SIVPP_Indicacoes
  FOREIGN KEY (SIVPP_IndicacoesId) REFERENCES SIVPP_Indicacoes (Id);
ALTER TABLE SIVPP_Veiculos DROP FOREIGN KEY IF EXISTS FK_SIVPP_Veiculos_SIVPP_OrdensServico;
ALTER TABLE SIVPP_Veiculos ADD CONSTRAINT FK_SIVPP_Veiculos_SIVPP_OrdensServico
  FOREIGN KEY (SIVPP_OrdensServicoId) REFERENCES SIVPP_OrdensServico (Id);
ALTER TABLE SIVPP_Equipamentos DROP FOREIGN KEY IF EXISTS FK_SIVPP_Equipamentos_SIVPP_Fabricantes;
ALTER TABLE SIVPP_Equipamentos ADD CONSTRAINT FK_SIVPP_Equipamentos_SIVPP_Fabricantes
  FOREIGN KEY (SIVPP_FabricantesId) REFERENCES SIVPP_Fabricantes (Id);
ALTER TABLE SIVPP_Equipamentos DROP FOREIGN KEY IF EXISTS FK_TipoEquipamento_Equipamento;
ALTER TABLE SIVPP_Equipamentos ADD CONSTRAINT FK_TipoEquipamento_Equipamento
  FOREIGN KEY (SIVPP_TiposEquipamentoId) REFERENCES SIVPP_TiposEquipamento (Id);
ALTER TABLE SIVPP_Equipamentos DROP FOREIGN KEY IF EXISTS FK_Aplicador_Equipamento;
ALTER TABLE SIVPP_Equipamentos ADD CONSTRAINT FK_Aplicador_Equipamento
  FOREIGN KEY (SIVPP_AplicadorRevestimentosId) REFERENCES SIVPP_AplicadorRevestimentos (Id);
