-- Foreign keys of the catalogue tables (20_catalogo.sql) to the companies of 10_login.sql, under
-- the names the classes' CheckDataBaseRules look for.
ALTER TABLE SIVPP_CheckList DROP FOREIGN KEY IF EXISTS FK_SIVPP_CheckList_Principal_UnidadesOrganizacionais;
ALTER TABLE SIVPP_CheckList ADD CONSTRAINT FK_SIVPP_CheckList_Principal_UnidadesOrganizacionais
  FOREIGN KEY (Principal_EmpresaId) REFERENCES Principal_Empresas (Id);
ALTER TABLE SIVPP_TiposIndicacao DROP FOREIGN KEY IF EXISTS FK_SIVPP_TiposIndicacao_Principal_UnidadesOrganizacionais;
ALTER TABLE SIVPP_TiposIndicacao ADD CONSTRAINT FK_SIVPP_TiposIndicacao_Principal_UnidadesOrganizacionais
  FOREIGN KEY (Principal_EmpresasId) REFERENCES Principal_Empresas (Id);
