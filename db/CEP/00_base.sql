-- Shared base of this database: row versions. SQL Server's rowversion (SqlDbType.Timestamp,
-- columns RegistroVersao) becomes BINARY(8); procedures set it to NovaVersao(), a new value
-- from a sequence on every call, as SQL Server does on every insert and update.
CREATE OR REPLACE SEQUENCE RegistroVersaoSequencia START WITH 1 INCREMENT BY 1;
CREATE OR REPLACE FUNCTION NovaVersao() RETURNS BINARY(8) NOT DETERMINISTIC
  RETURN UNHEX(LPAD(HEX(NEXTVAL(RegistroVersaoSequencia)), 16, '0'));
