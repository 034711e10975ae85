-- The databases, tables and columns that the ElroNor classes read and write.
-- Caregest: staff and payroll lookups; torrovik: batches and countries; financial: fiscal years.
-- The server runs with lower_case_table_names=1 (TipoContrato spells Quadro, the rest quadro).

CREATE DATABASE Caregest CHARACTER SET utf8mb4;
CREATE DATABASE torrovik CHARACTER SET utf8mb4;
CREATE DATABASE financial CHARACTER SET utf8mb4;

USE Caregest;

CREATE TABLE areainss (
  areaID INT PRIMARY KEY,
  areaINSS VARCHAR(100),
  actividade VARCHAR(100),
  contribuinte VARCHAR(50),
  nome VARCHAR(100),
  morada VARCHAR(200),
  localidade VARCHAR(100),
  caixa_posta VARCHAR(50),
  telefone VARCHAR(50),
  xxcod INT NOT NULL DEFAULT 0
);

CREATE TABLE area (
  areaID INT AUTO_INCREMENT PRIMARY KEY,
  Codigo VARCHAR(20),
  Area VARCHAR(100)
);

CREATE TABLE banco (
  bancoID INT AUTO_INCREMENT PRIMARY KEY,
  banco VARCHAR(100),
  sigla VARCHAR(20),
  paisID INT NOT NULL DEFAULT 0,
  cidadeID INT NOT NULL DEFAULT 0,
  operador VARCHAR(50),
  dataInt DATE,
  EdtOperador VARCHAR(50),
  Edtdata DATE
);

CREATE TABLE pessoal_banco (
  bnkID INT NOT NULL
);

CREATE TABLE categorias (
  CategoriaId INT PRIMARY KEY,
  Categoria VARCHAR(100)
);

CREATE TABLE pessoal_categorias (
  Pers_ID INT NOT NULL,
  CategoriaID INT,
  deptID INT,
  tipoContrato INT
);

CREATE TABLE cidade (
  ID INT PRIMARY KEY,
  paisID INT NOT NULL,
  sLookUp VARCHAR(100)
);

CREATE TABLE departamento (
  deptID INT PRIMARY KEY,
  codigo VARCHAR(20),
  departamento VARCHAR(100)
);

CREATE TABLE distritos (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  ProvinciaID INT NOT NULL,
  sLookUp VARCHAR(100)
);

CREATE TABLE provincias (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  paisID INT NOT NULL,
  sLookUp VARCHAR(100)
);

CREATE TABLE pessoal (
  DistritoNascimento INT,
  ProvinciaNascimento INT,
  LocalBI INT,
  TipoDoc INT,
  nivelID INT,
  Tipo_Quadro INT
);

CREATE TABLE equipa (
  EqpID INT PRIMARY KEY,
  Equipa VARCHAR(100)
);

CREATE TABLE funcao (
  funID INT PRIMARY KEY,
  funcao VARCHAR(100)
);

CREATE TABLE local_emissao_bi (
  LocalBIID INT AUTO_INCREMENT PRIMARY KEY,
  LocalBI VARCHAR(100)
);

CREATE TABLE estado_civil (
  mID INT PRIMARY KEY,
  estado VARCHAR(50)
);

INSERT INTO estado_civil (mID, estado) VALUES
  (1, 'Solteiro'), (2, 'Casado'), (3, 'União Marital'), (4, 'Divorciado'), (5, 'Viúvo');

CREATE TABLE evaluation_kpi (
  id INT AUTO_INCREMENT PRIMARY KEY,
  code VARCHAR(50),
  description VARCHAR(200),
  comments TEXT,
  minscore DOUBLE NOT NULL DEFAULT 0,
  maxscore DOUBLE NOT NULL DEFAULT 0,
  passscore DOUBLE NOT NULL DEFAULT 0,
  departamento INT NULL,
  activo CHAR(1),
  Operador VARCHAR(50),
  DataInt DATETIME,
  EdtOperador VARCHAR(50),
  EdtDataInt DATETIME
);

CREATE TABLE evaluation_subkpi (
  Id INT AUTO_INCREMENT PRIMARY KEY,
  subId INT NOT NULL,
  code VARCHAR(50),
  critical_Success_Factor VARCHAR(200),
  objective TEXT,
  action TEXT,
  weight DOUBLE NOT NULL DEFAULT 0,
  measurement VARCHAR(200),
  deadline DATETIME,
  comments TEXT,
  activo CHAR(1),
  Operador VARCHAR(50),
  DataInt DATETIME,
  EdtOperador VARCHAR(50),
  EdtData DATETIME
);

CREATE TABLE mandatory_documents (
  DocID INT AUTO_INCREMENT PRIMARY KEY,
  Document_Name VARCHAR(100),
  Description VARCHAR(200),
  Mandatory ENUM('S','N') NOT NULL DEFAULT 'N'
);

CREATE TABLE nivel (
  nivelID INT PRIMARY KEY,
  Nivel VARCHAR(50),
  Escalao VARCHAR(50),
  Salario DOUBLE NOT NULL DEFAULT 0
);

CREATE TABLE tbl_situacao_inss (
  situacaoID INT AUTO_INCREMENT PRIMARY KEY,
  situacao VARCHAR(100)
);

CREATE TABLE tipo_bonus (
  TipoID INT AUTO_INCREMENT PRIMARY KEY,
  Tipo VARCHAR(100),
  BOption CHAR(1),
  Percentagem DOUBLE NOT NULL DEFAULT 0,
  Factor CHAR(1),
  DescFactor VARCHAR(100),
  FieldName VARCHAR(50),
  Dias_Trabalho CHAR(1),
  Falta_Invalida CHAR(1)
);

CREATE TABLE quadro (
  quadroID INT AUTO_INCREMENT PRIMARY KEY,
  Quadro VARCHAR(100),
  duracaoDias INT NOT NULL DEFAULT 0,
  duracaoMes INT NOT NULL DEFAULT 0,
  duracaoAnos INT NOT NULL DEFAULT 0,
  operador VARCHAR(50),
  dataInt DATE,
  edtoperador VARCHAR(50)
);

CREATE TABLE tipodesconto (
  tipoID INT AUTO_INCREMENT PRIMARY KEY,
  TipoEmprestimo VARCHAR(100),
  Tipo CHAR(1),
  Percentagem DOUBLE NOT NULL DEFAULT 0,
  INSS CHAR(1),
  IRPS CHAR(1),
  FieldName VARCHAR(50)
);

CREATE TABLE pessoal_emprestimos (
  TipoID INT NOT NULL
);

CREATE TABLE tipo_documento (
  tipoID INT AUTO_INCREMENT PRIMARY KEY,
  tipo VARCHAR(100)
);

CREATE TABLE tipo_ferias (
  LicencaID INT AUTO_INCREMENT PRIMARY KEY,
  Nome VARCHAR(100),
  nLimit INT NOT NULL DEFAULT 0,
  nFirst INT NOT NULL DEFAULT 0,
  nSecond INT NOT NULL DEFAULT 0,
  Plan VARCHAR(50)
);

USE torrovik;

CREATE TABLE batch (
  batchID INT AUTO_INCREMENT PRIMARY KEY,
  batchCode VARCHAR(50),
  Data DATE,
  passwd VARCHAR(50),
  Descricao VARCHAR(200),
  mes INT NOT NULL,
  ano INT NOT NULL,
  situacao CHAR(1),
  startDate DATE,
  endDate DATE,
  deduct1 VARCHAR(50), deduct2 VARCHAR(50), deduct3 VARCHAR(50), deduct4 VARCHAR(50),
  bonus1 VARCHAR(50), bonus2 VARCHAR(50), bonus3 VARCHAR(50),
  bonus4 VARCHAR(50), bonus5 VARCHAR(50), bonus6 VARCHAR(50)
);

CREATE TABLE paises (
  paisID INT PRIMARY KEY,
  Pais VARCHAR(100),
  std_code VARCHAR(10)
);

USE financial;

CREATE TABLE fyrmst (
  fyrcod VARCHAR(10) PRIMARY KEY,
  fyrdts DATE NOT NULL,
  fyrdte DATE NOT NULL,
  fyrstf VARCHAR(10),
  fyrsta VARCHAR(10),
  fcyexr FLOAT
);

CREATE TABLE fyrcal (
  FYRCOD VARCHAR(10) NOT NULL,
  FYCPER INT NOT NULL,
  FYCDES VARCHAR(100),
  FYCDTS DATE NOT NULL,
  FYCDTE DATE NOT NULL,
  FYCSTF SMALLINT NOT NULL DEFAULT 0,
  PRIMARY KEY (FYRCOD, FYCPER)
);
