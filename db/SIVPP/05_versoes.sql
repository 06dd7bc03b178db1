-- Version of each database, as the update window reads it (Otimiza.Windows.DatabaseVersion).
CREATE TABLE BancoVersoes (
  Banco VARCHAR(50) NOT NULL PRIMARY KEY,
  Versao VARCHAR(20) NOT NULL
);
INSERT INTO BancoVersoes (Banco, Versao) VALUES ('SIVPP', '2.1.0'), ('Financeiro', '1.4.0');
