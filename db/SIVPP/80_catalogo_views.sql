-- Views of the catalogue modules (tables in 20_catalogo.sql): the columns their reader classes
-- read, plus those their filters use.
CREATE OR REPLACE VIEW SIVPP_AplicadorRevestimentos_View AS
  SELECT Id, Descricao, CpfCnpj, Ativo FROM SIVPP_AplicadorRevestimentos;
CREATE OR REPLACE VIEW SIVPP_Areas_View AS
  SELECT Id, Principal_EmpresaId, NomeArea, PastaVideos, Ativo, SubPastaEspecifica, DescricaoSubPasta, NomeArquivoEspecifico,
    DescricaoNomeArquivo, TamanhoMaximoPastaVideos, ObterDataCriacaoDoNomeDoArquivo, DuracaoPadraoVideo, NomeDoArquivoPorDataCriacao
  FROM SIVPP_Areas;
CREATE OR REPLACE VIEW SIVPP_CheckList_View AS
  SELECT Id, Principal_EmpresaId, Nome, Descricao, Documento, Ativo FROM SIVPP_CheckList;
CREATE OR REPLACE VIEW SIVPP_TiposEquipamento_View AS
  SELECT Id, Nome, Ativo FROM SIVPP_TiposEquipamento;
CREATE OR REPLACE VIEW SIVPP_EspeciesTiposVeiculo_View AS
  SELECT Id, Descricao, Ativo FROM SIVPP_EspeciesTiposVeiculo;
CREATE OR REPLACE VIEW SIVPP_NaoConformidadesEvidencias_View AS
  SELECT Id, Norma, Item, Evidencia FROM SIVPP_NaoConformidadesEvidencias;
CREATE OR REPLACE VIEW SIVPP_Fabricantes_View AS
  SELECT Id, Nome, Ativo FROM SIVPP_Fabricantes;
CREATE OR REPLACE VIEW SIVPP_Carrocarias_View AS SELECT Id, Descricao FROM SIVPP_Carrocarias;
CREATE OR REPLACE VIEW SIVPP_Combustiveis_View AS SELECT Id, Descricao FROM SIVPP_Combustiveis;
CREATE OR REPLACE VIEW SIVPP_Cores_View AS SELECT Id, Descricao FROM SIVPP_Cores;
CREATE OR REPLACE VIEW Principal_Municipios_View AS SELECT UF, Codigo, MunicipioNome FROM Principal_Municipios;
CREATE OR REPLACE VIEW SIVPP_MarcasModelos_View AS
  SELECT Id, Descricao, Ativo FROM SIVPP_MarcasModelos;
CREATE OR REPLACE VIEW SIVPP_NaoConformidades_View AS
  SELECT Id, Norma, Item, Ordenacao, Descricao, ItemDeAgrupamento, GrupoInspecao, Ativo FROM SIVPP_NaoConformidades;
CREATE OR REPLACE VIEW SIVPP_TiposIndicacao_View AS
  SELECT Id, Principal_EmpresasId, Nome, Situacao FROM SIVPP_TiposIndicacao;
CREATE OR REPLACE VIEW SIVPP_TipoDescontaminacao_View AS
  SELECT Id, Descricao, Ativo FROM SIVPP_TipoDescontaminacao;
CREATE OR REPLACE VIEW TipoServicoView AS
  SELECT Id, Descricao, Situacao FROM TipoServico;
CREATE OR REPLACE VIEW SIVPP_Versoes_View AS
  SELECT Id, VersaoAplicacao, AtualizadoDataHora, AtualizadoNomeMaquina, SIVPP_PrincipalEmpresaId, LinkDownloadAplicacao
  FROM SIVPP_Versoes;
