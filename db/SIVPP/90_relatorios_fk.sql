-- Foreign keys of the report tables (75_relatorios.sql) to the companies of 10_login.sql, under the
-- names Relatorio.CheckDataBaseRules looks for.
ALTER TABLE SIVPP_Relatorios DROP FOREIGN KEY IF EXISTS FK_SIVPP_Relatorios_Principal_UnidadesOrganizacionais;
ALTER TABLE SIVPP_Relatorios ADD CONSTRAINT FK_SIVPP_Relatorios_Principal_UnidadesOrganizacionais
  FOREIGN KEY (Principal_EmpresasId) REFERENCES Principal_Empresas (Id);
