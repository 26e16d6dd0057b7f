-- Stand-in do banco PWS.

-- PWS
-- Tabelas que a exportação para o PWS grava (src/PWS) pelos trabalhos de PWS/DADOS/dados.cs:
-- empresa, favorecidos, categorias, produtos, e pedidos com os seus produtos e parcelas.
CREATE TABLE empresa (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  razao VARCHAR(100),
  nomefantasia VARCHAR(60),
  cnpj VARCHAR(20),
  im VARCHAR(50),
  ie VARCHAR(20),
  logradouro VARCHAR(200),
  complemento VARCHAR(60),
  nro VARCHAR(10),
  bairro VARCHAR(60),
  cep VARCHAR(10),
  cidade INT,
  telefone VARCHAR(14),
  email VARCHAR(60)
);
CREATE TABLE favorecidos (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_empresa INT,
  razao VARCHAR(100),
  nomefantasia VARCHAR(100),
  tipo INT,
  cnpj VARCHAR(20),
  im VARCHAR(50),
  ie VARCHAR(20),
  logradouro VARCHAR(200),
  complemento VARCHAR(60),
  nro VARCHAR(10),
  bairro VARCHAR(60),
  cep VARCHAR(10),
  cidade INT,
  telefone VARCHAR(14),
  email VARCHAR(60)
);
CREATE TABLE categorias (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_empresa INT,
  descricao VARCHAR(100)
);
CREATE TABLE produtos (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_categoria INT,
  codigo VARCHAR(20),
  descricao VARCHAR(100),
  tipo CHAR(1),
  valor_custo DECIMAL(12,2),
  valor DECIMAL(12,2),
  unidade VARCHAR(6),
  ncm INT,
  observacoes VARCHAR(150),
  estoque_atual DECIMAL(12,3)
);
CREATE TABLE pedidos (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_empresa INT,
  id_favorecido INT,
  tipo CHAR(1),
  numero VARCHAR(20),
  ordem VARCHAR(20),
  data DATE,
  data_prevista DATE,
  valor_desconto DECIMAL(12,2),
  valor_total DECIMAL(12,2),
  forma_pagto VARCHAR(20),
  observacoes VARCHAR(150),
  status CHAR(1)
);
CREATE TABLE pedidos_produtos (
  id_pedido INT NOT NULL,
  id_produto INT NOT NULL,
  quantidade DECIMAL(12,3),
  valor_unitario DECIMAL(12,3),
  valor_ipi DECIMAL(12,2),
  desconto DECIMAL(12,2),
  PRIMARY KEY (id_pedido, id_produto)
);
CREATE TABLE pedidos_parcelas (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  id_pedido INT,
  dias INT,
  data DATE,
  valor_parcela DECIMAL(12,2)
);
