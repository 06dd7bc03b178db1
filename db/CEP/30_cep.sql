-- Postal codes (CEP) and the look-up Enderecos.Consultar calls. CEP is kept as its 8 digits; the
-- look-up takes it with or without the dash.
CREATE TABLE IF NOT EXISTS CepLogradouros (
  CEP CHAR(8) CHARACTER SET ascii NOT NULL PRIMARY KEY,
  SIGLA CHAR(2) NOT NULL, LOCALIDADE VARCHAR(72) NOT NULL, LOGRADOURO VARCHAR(100) NOT NULL,
  BAIRROINICIAL VARCHAR(72) NOT NULL, BAIRROFINAL VARCHAR(72) NOT NULL DEFAULT ''
);
INSERT IGNORE INTO CepLogradouros (CEP, SIGLA, LOCALIDADE, LOGRADOURO, BAIRROINICIAL) VALUES
  ('01001000', 'SP', 'São Paulo', 'Praça da Sé', 'Sé'),
  ('01310100', 'SP', 'São Paulo', 'Avenida Paulista', 'Bela Vista'),
  ('20040020', 'RJ', 'Rio de Janeiro', 'Avenida Rio Branco', 'Centro'),
  ('70040010', 'DF', 'Brasília', 'Esplanada dos Ministérios', 'Zona Cívico-Administrativa');

DELIMITER //
CREATE OR REPLACE PROCEDURE CepConsultar(IN p_cep VARCHAR(20))
  SELECT SIGLA, LOGRADOURO, LOCALIDADE, BAIRROINICIAL, BAIRROFINAL, CEP
    FROM CepLogradouros WHERE CEP = REGEXP_REPLACE(p_cep, '[^0-9]', '')//
DELIMITER ;
