-- Stand-in do banco do ERP (solus): as tabelas que os trabalhos leem e gravam, na forma mais simples.

-- Parâmetros do sistema, lidos por Parametros (Global.AbrirParam).
CREATE TABLE PARAMETROS (
  GRUPO VARCHAR(20) NOT NULL,
  NOME VARCHAR(40) NOT NULL,
  VALOR VARCHAR(60),
  PRIMARY KEY (GRUPO, NOME)
);
INSERT INTO PARAMETROS (GRUPO, NOME, VALOR) VALUES
  ('GERAL', 'DIGITSQTDE', '3'),
  ('GERAL', 'DIGITSPRECOVENDA', '2'),
  ('GERAL', 'DIGITSPRECOCUSTO', '2'),
  ('VENDAS', 'TRUNCAR_VLR_PROD', 'N');
