-- Foreign keys between 70_notas.sql's tables and tables other files create (companies; the service
-- orders that point at invoices), under the names the classes' CheckDataBaseRules look for.
ALTER TABLE Fiscal_Nfse DROP FOREIGN KEY IF EXISTS FK_Fiscal_Nfse_Principal_Empresas;
ALTER TABLE Fiscal_Nfse ADD CONSTRAINT FK_Fiscal_Nfse_Principal_Empresas
  FOREIGN KEY (Principal_EmpresasId) REFERENCES Principal_Empresas (Id);
ALTER TABLE SIVPP_Parametros_AlterData DROP FOREIGN KEY IF EXISTS FK_SIVPP_Parametros_AlterData_Principal_UnidadesOrganizacionais;
ALTER TABLE SIVPP_Parametros_AlterData ADD CONSTRAINT FK_SIVPP_Parametros_AlterData_Principal_UnidadesOrganizacionais
  FOREIGN KEY (Principal_EmpresasId) REFERENCES Principal_Empresas (Id);
ALTER TABLE SIVPP_Parametros_FatuMatic DROP FOREIGN KEY IF EXISTS FK_SIVPP_Parametros_FatuMatic_Principal_UnidadesOrganizacionais;
ALTER TABLE SIVPP_Parametros_FatuMatic ADD CONSTRAINT FK_SIVPP_Parametros_FatuMatic_Principal_UnidadesOrganizacionais
  FOREIGN KEY (Principal_EmpresasId) REFERENCES Principal_Empresas (Id);
ALTER TABLE SIVPP_OrdensServico DROP FOREIGN KEY IF EXISTS FK_SIVPP_OrdensServico_Fiscal_Nfse;
ALTER TABLE SIVPP_OrdensServico ADD CONSTRAINT FK_SIVPP_OrdensServico_Fiscal_Nfse
  FOREIGN KEY (Fiscal_NfseNumero) REFERENCES Fiscal_Nfse (Numero);
ALTER TABLE SIVPP_OrdensServico DROP FOREIGN KEY IF EXISTS FK_SIVPP_OrdensServico_SIVPP_NotasFiscais;
ALTER TABLE SIVPP_OrdensServico ADD CONSTRAINT FK_SIVPP_OrdensServico_SIVPP_NotasFiscais
  FOREIGN KEY (SIVPP_NotasFiscaisId) REFERENCES SIVPP_NotasFiscais (Id);
