-- Views of 40_servicos.sql's modules, with the columns their reader classes read and filter on.
CREATE OR REPLACE VIEW SIVPP_DocumentosInspecoes_View AS
SELECT d.Id, d.Norma, d.Nome, d.Descricao, d.Documento, d.Ordenacao, d.DataAtualizacao, d.TipoServico, d.NormasCompativeis,
       d.NormasDeContrucao, CAST(NULL AS CHAR(36) CHARACTER SET ascii) AS SIVPP_OrdemServicoItemId
  FROM SIVPP_DocumentosInspecoes d;

CREATE OR REPLACE VIEW SIVPP_DocumentosInspecoesListValue_View AS
SELECT Id, Nome, NormasCompativeis, NormasDeContrucao, Norma, TipoServico, Ordenacao, Descricao, DataAtualizacao
  FROM SIVPP_DocumentosInspecoes;

CREATE OR REPLACE VIEW SIVPP_GruposProdutosPerigosos_View AS
SELECT g.Id, g.SIVPP_DocumentosInspecoesId, g.Nome, g.Ordem, g.Situacao, g.T10, g.T10A15, g.T15A20, g.T20, d.Norma,
       g.UtilizaLacre, g.ExigeDescontaminacao, g.GruposProdutosIncompativeis
  FROM SIVPP_GruposProdutosPerigosos g JOIN SIVPP_DocumentosInspecoes d ON d.Id = g.SIVPP_DocumentosInspecoesId;

CREATE OR REPLACE VIEW SIVPP_ProdutosPerigosos_View AS
SELECT Id, SIVPP_GruposProdutosPerigososId, Nome, Situacao, SIVPP_GruposProdutosPerigososId AS GrupoId
  FROM SIVPP_ProdutosPerigosos;

CREATE OR REPLACE VIEW SIVPP_DocumentosAnexos_View AS
SELECT a.Id, a.Principal_EmpresasId, a.Tipo, a.Titulo, a.CaminhoRelativo, a.ArquivoNome, a.PossuiVencimento, a.VencimentoData,
       a.IncluidoDataHora, a.IncluidoPor, e.NomeIdentificacaoRapida AS Principal_EmpresaNome
  FROM SIVPP_DocumentosAnexos a JOIN Principal_Empresas e ON e.Id = a.Principal_EmpresasId;

-- A service row for each of its norms' documents is not wanted: Norma and SIVPP_DocumentosInspecoesId
-- filter through the service's norms (Norma = the document's name).
CREATE OR REPLACE VIEW SIVPP_Servicos_View AS
SELECT s.Id, s.Principal_EmpresasId, s.SIVPP_RelatoriosId, s.SIVPP_CheckListId, s.TipoServico, s.Descricao, s.Procedimentos,
       s.ValidadeMes, s.ValidadeDia, s.Valor, s.DescontoMaximo, s.DescontoReais, s.Situacao, r.Nome AS RelatorioNome,
       c.Nome AS CheckListNome, s.InstrucoesTrabalho, s.PermiteReinspecao, s.OrdemServicoId, s.ReciboId, s.RNCId,
       ro.Nome AS OrdemServicoNome, rr.Nome AS ReciboNome, rn.Nome AS RNCNome, s.ExigeFotos, s.ExigeVideos,
       s.NumeroEquipamentoObrigatorio, s.PermitePrimeiraInspecao,
       (SELECT GROUP_CONCAT(n.Norma ORDER BY n.Norma) FROM SIVPP_ServicosDocumentosInspecoes n WHERE n.SIVPP_ServicosId = s.Id) AS Norma,
       (SELECT d.Id FROM SIVPP_ServicosDocumentosInspecoes n JOIN SIVPP_DocumentosInspecoes d ON d.Nome = n.Norma
         WHERE n.SIVPP_ServicosId = s.Id ORDER BY d.Ordenacao LIMIT 1) AS SIVPP_DocumentosInspecoesId
  FROM SIVPP_Servicos s
  LEFT JOIN SIVPP_Relatorios r ON r.Id = s.SIVPP_RelatoriosId
  LEFT JOIN SIVPP_Relatorios ro ON ro.Id = s.OrdemServicoId
  LEFT JOIN SIVPP_Relatorios rr ON rr.Id = s.ReciboId
  LEFT JOIN SIVPP_Relatorios rn ON rn.Id = s.RNCId
  LEFT JOIN SIVPP_CheckList c ON c.Id = s.SIVPP_CheckListId;

CREATE OR REPLACE VIEW SIVPP_ServicosGruposProdutos_View AS
SELECT sg.Id, sg.SIVPP_ServicosId, sg.Grupo, IFNULL(g.Ordem, 0) AS Ordem, IFNULL(g.T10, 0) AS T10, IFNULL(g.T10A15, 0) AS T10A15,
       IFNULL(g.T15A20, 0) AS T15A20, IFNULL(g.T20, 0) AS T20, IFNULL(g.GruposProdutosIncompativeis, '') AS GruposProdutosIncompativeis
  FROM SIVPP_ServicosGruposProdutos sg LEFT JOIN SIVPP_GruposProdutosPerigosos g ON g.Nome = sg.Grupo;

CREATE OR REPLACE VIEW SIVPP_ServicosAreas_View AS
SELECT sa.Id, sa.ServicoId, sa.AreaId, sa.Ordem, a.NomeArea, a.PastaVideos, a.Ativo, a.SubPastaEspecifica, a.DescricaoSubPasta,
       a.NomeArquivoEspecifico, a.DescricaoNomeArquivo
  FROM SIVPP_ServicosAreas sa JOIN SIVPP_Areas a ON a.Id = sa.AreaId;

CREATE OR REPLACE VIEW SIVPP_OrdensServico_View AS
SELECT o.Id, o.Principal_EmpresasId, o.SIVPP_UsuariosId, o.SIVPP_UsuariosId AS Principal_UsuariosId,
       o.Principal_ContatosContratanteId, o.Principal_ContatosProprietarioId, o.Principal_ContatosCondutorId, o.SIVPP_IndicacoesId,
       o.SIVPP_NotasFiscaisId, o.Nfse_NfseId, e.Principal_GruposGerenciaisId, o.Fiscal_NfseNumero, o.Placa, o.Chassi, o.Prisma,
       o.DataAbertura, o.DataRetorno, o.DataVencimento, o.Observacao, o.Situacao, o.Cancelado, o.CanceladoMotivo, o.CanceladoPor,
       o.EmitirNotaFiscal, c.CPF_CNPJ AS CpfCnpj, c.Nome_RazaoSocial AS Contratante, c.NomeReferencia AS ContratanteReferencia,
       nf.Numero AS NotaFiscal, o.NumeroSequencialOs, o.NumeroOs,
       (SELECT IFNULL(SUM(i.ValorLiquido), 0) FROM SIVPP_OrdensServicoItens i
         WHERE i.SIVPP_OrdensServicoId = o.Id AND i.Situacao <> 'CA') AS RecebimentoValor,
       o.Arrendatario, o.Fiscal_NfseNumero AS NfseNumero, eq.NumeroEquipamento, p.Nome_RazaoSocial AS ProprietarioNome,
       o.OrdemServicoConcluidaUsuarioNome, c.Logradouro AS ContratanteLogadouro, c.Numero AS ContratanteNumero,
       c.Complemento AS ContratanteComplemento, c.CEP AS ContratanteCEP, c.Bairro AS ContratanteBairro,
       c.Municipio AS ContratanteMunicipio, c.UF AS ContratanteUF, c.Telefone1DDD AS ContratanteTelefone1DDD,
       c.Telefone1 AS ContratanteTelefone1, o.ServicoIntegradoAlterdata,
       (SELECT GROUP_CONCAT(DISTINCT i.TipoServico ORDER BY i.TipoServico) FROM SIVPP_OrdensServicoItens i
         WHERE i.SIVPP_OrdensServicoId = o.Id) AS TipoServico
  FROM SIVPP_OrdensServico o
  JOIN Principal_Empresas e ON e.Id = o.Principal_EmpresasId
  LEFT JOIN Principal_Contatos c ON c.Id = o.Principal_ContatosContratanteId
  LEFT JOIN Principal_Contatos p ON p.Id = o.Principal_ContatosProprietarioId
  LEFT JOIN SIVPP_Equipamentos eq ON eq.SIVPP_OrdensServicoId = o.Id
  LEFT JOIN SIVPP_NotasFiscais nf ON nf.Id = o.SIVPP_NotasFiscaisId;

CREATE OR REPLACE VIEW SIVPP_ConsultaOrdensServico_View AS
SELECT o.Id, o.Principal_EmpresasId, o.Principal_GruposGerenciaisId, o.Principal_ContatosContratanteId,
       o.Principal_ContatosProprietarioId, o.Principal_ContatosCondutorId, o.SIVPP_IndicacoesId, o.Placa, o.Chassi, o.DataAbertura,
       o.DataRetorno, o.Situacao, o.ContratanteReferencia, o.NumeroSequencialOs, o.NumeroOs, o.CpfCnpj, o.Contratante,
       IFNULL(o.NumeroEquipamento, '') AS NumeroEquipamento, o.ProprietarioNome, o.OrdemServicoConcluidaUsuarioNome,
       o.ContratanteLogadouro, o.ContratanteNumero, o.ContratanteComplemento, o.ContratanteCEP, o.ContratanteBairro,
       o.ContratanteMunicipio, o.ContratanteUF, o.ContratanteTelefone1DDD, o.ContratanteTelefone1, o.NotaFiscal,
       (SELECT GROUP_CONCAT(x.NumeroCIPP) FROM SIVPP_CIPP x WHERE x.SIVPP_OrdensServicoId = o.Id) AS NumeroCIPP,
       (SELECT GROUP_CONCAT(x.NumeroCIV) FROM SIVPP_CIV x WHERE x.SIVPP_OrdensServicoId = o.Id) AS NumeroCIV
  FROM SIVPP_OrdensServico_View o;

CREATE OR REPLACE VIEW SIVPP_OrdensServicoItens_View AS
SELECT i.Id, i.SIVPP_OrdensServicoId, i.SIVPP_OrdensServicoNumero, i.TipoServico, i.SIVPP_ServicosId, i.Valor, i.Desconto,
       i.DescontoMaximo, i.ValorLiquido, i.Situacao, s.Descricao AS NomeServico, s.ValidadeDia, s.ValidadeMes, o.DataAbertura,
       o.DataVencimento, o.Principal_EmpresasId, i.Inspecao, i.EmitiuSegundaVia, i.DataConclusao, i.DocumentoImpresso,
       s.NumeroEquipamentoObrigatorio, s.PermitePrimeiraInspecao
  FROM SIVPP_OrdensServicoItens i
  JOIN SIVPP_OrdensServico o ON o.Id = i.SIVPP_OrdensServicoId
  JOIN SIVPP_Servicos s ON s.Id = i.SIVPP_ServicosId;

CREATE OR REPLACE VIEW SIVPP_OrdensServicosItensTotal_View AS
SELECT o.Principal_EmpresasId, o.DataAbertura, i.SIVPP_ServicosId, s.Descricao AS NomeServico, i.ValorLiquido AS Valor
  FROM SIVPP_OrdensServicoItens i
  JOIN SIVPP_OrdensServico o ON o.Id = i.SIVPP_OrdensServicoId
  JOIN SIVPP_Servicos s ON s.Id = i.SIVPP_ServicosId
 WHERE i.Situacao <> 'CA';

-- The items of orders not cancelled whose due date has not passed yet.
CREATE OR REPLACE VIEW SIVPP_OrdensServicoAVencer AS
SELECT o.Principal_EmpresasId, o.NumeroOs, i.TipoServico, i.ValorLiquido AS Valor, o.DataAbertura, o.DataVencimento,
       p.Nome_RazaoSocial AS ProprietarioNome, c.Nome_RazaoSocial AS ContratanteNome
  FROM SIVPP_OrdensServicoItens i
  JOIN SIVPP_OrdensServico o ON o.Id = i.SIVPP_OrdensServicoId
  LEFT JOIN Principal_Contatos c ON c.Id = o.Principal_ContatosContratanteId
  LEFT JOIN Principal_Contatos p ON p.Id = o.Principal_ContatosProprietarioId
 WHERE NOT o.Cancelado AND i.Situacao <> 'CA' AND o.DataVencimento >= CURRENT_DATE;

-- Orders not cancelled whose due date has passed, with the certificates, film and seal numbers given
-- in them.
CREATE OR REPLACE VIEW SIVPP_OsVencidas_View AS
SELECT o.Id, o.Principal_EmpresasId, o.Situacao, o.NumeroOs, IFNULL(eq.NumeroEquipamento, '') AS EquipamentoNumero,
       (SELECT GROUP_CONCAT(x.NumeroCIPP) FROM SIVPP_CIPP x WHERE x.SIVPP_OrdensServicoId = o.Id) AS NumeroCIPP,
       (SELECT GROUP_CONCAT(x.NumeroCIV) FROM SIVPP_CIV x WHERE x.SIVPP_OrdensServicoId = o.Id) AS NumeroCIV,
       (SELECT GROUP_CONCAT(x.NumeroFilme) FROM SIVPP_CIPP x WHERE x.SIVPP_OrdensServicoId = o.Id) AS NumeroFilme,
       (SELECT GROUP_CONCAT(x.NumeroLacre) FROM SIVPP_CIPP x WHERE x.SIVPP_OrdensServicoId = o.Id) AS NumeroLacre
  FROM SIVPP_OrdensServico o LEFT JOIN SIVPP_Equipamentos eq ON eq.SIVPP_OrdensServicoId = o.Id
 WHERE NOT o.Cancelado AND o.DataVencimento < CURRENT_DATE;

-- Concluded inspections per company and month of conclusion: approved and reproved ones per norm of
-- the inspected service, and in all.
CREATE OR REPLACE VIEW SIVPP_RelatorioInspecaoQtde_View AS
SELECT o.Principal_EmpresasId, CAST(MONTH(ins.ConclusaoDataHora) AS INT) AS Mes, CAST(YEAR(ins.ConclusaoDataHora) AS INT) AS Ano,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 1c' AND ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 1c Aprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 1c' AND NOT ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 1c Reprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 1i' AND ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 1i Aprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 1i' AND NOT ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 1i Reprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 3c' AND ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 3c Aprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 3c' AND NOT ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 3c Reprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 3i' AND ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 3i Aprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 3i' AND NOT ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 3i Reprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 5' AND ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 5 Aprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 5' AND NOT ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 5 Reprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 6c' AND ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 6c Aprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 6c' AND NOT ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 6c Reprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 6i' AND ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 6i Aprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 6i' AND NOT ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 6i Reprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 7c' AND ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 7c Aprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 7c' AND NOT ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 7c Reprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 7i' AND ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 7i Aprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 7i' AND NOT ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 7i Reprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 32' AND ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 32 Aprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 32' AND NOT ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 32 Reprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 36' AND ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 36 Aprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ 36' AND NOT ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ 36 Reprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ CAR' AND ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ CAR Aprovado`,
       CAST(COUNT(DISTINCT IF(n.Norma = 'RTQ CAR' AND NOT ins.Aprovado, ins.Id, NULL)) AS INT) AS `RTQ CAR Reprovado`,
       CAST(COUNT(DISTINCT IF(ins.Aprovado, ins.Id, NULL)) AS INT) AS TotalAprovadas,
       CAST(COUNT(DISTINCT IF(NOT ins.Aprovado, ins.Id, NULL)) AS INT) AS TotalReprovadas
  FROM SIVPP_Inspecoes ins
  JOIN SIVPP_OrdensServicoItens i ON i.Id = ins.SIVPP_OrdemServicoItemId
  JOIN SIVPP_OrdensServico o ON o.Id = i.SIVPP_OrdensServicoId
  LEFT JOIN SIVPP_ServicosDocumentosInspecoes n ON n.SIVPP_ServicosId = i.SIVPP_ServicosId
 WHERE ins.ConclusaoDataHora IS NOT NULL
 GROUP BY o.Principal_EmpresasId, YEAR(ins.ConclusaoDataHora), MONTH(ins.ConclusaoDataHora);

-- An equipment has no id of its own: Id is its service order. Mes is the construction month as text ("03").
CREATE OR REPLACE VIEW SIVPP_Equipamentos_View AS
SELECT e.Principal_EmpresasId, e.SIVPP_OrdensServicoId, e.NumeroEquipamento, e.SIVPP_FabricantesId, e.Fabricante,
       e.DataConstrucao, e.SIVPP_TiposEquipamentoId, e.SIVPP_AplicadorRevestimentosId, e.SIVPP_RevestimentosId, e.QtdInspecao,
       e.LocalizarMedidasEspessura, e.Calotas, e.Costados, e.QuebraOndas, o.Placa, o.Chassi, v.ChassiTipoRemarcacao,
       v.ChassiRemarcado, v.VerificaCarro0, v.Cronotacografo, t.Nome AS TipoEquipamento, a.Descricao AS AplicadorRevestimento,
       v.Renavam, o.NumeroSequencialOs, e.EspessuraMinimaNaoAplicavel, o.NumeroOs, e.CodigoNiev, e.QuantidadeCompartimentos,
       a.CpfCnpj AS AplicadorRevestimentoCpfCnpj, e.PossuiCTPP, e.CTPPNumero, e.CTPPOrganismoCertificadorProduto,
       e.CTPPDataVencimento, e.CTPPFamilia, e.CTPPEquipamentoUf, e.CTPPEquipamentoMunicipio, e.Anteparas,
       LPAD(MONTH(e.DataConstrucao), 2, '0') AS Mes, YEAR(e.DataConstrucao) AS Ano, a.Descricao AS Revestimento, e.SIVPP_OrdensServicoId AS Id
  FROM SIVPP_Equipamentos e
  JOIN SIVPP_OrdensServico o ON o.Id = e.SIVPP_OrdensServicoId
  LEFT JOIN SIVPP_Veiculos v ON v.SIVPP_OrdensServicoId = e.SIVPP_OrdensServicoId
  LEFT JOIN SIVPP_TiposEquipamento t ON t.Id = e.SIVPP_TiposEquipamentoId
  LEFT JOIN SIVPP_AplicadorRevestimentos a ON a.Id = e.SIVPP_AplicadorRevestimentosId;

CREATE OR REPLACE VIEW SIVPP_EquipamentosGruposProdutosPerigosos_View AS
SELECT Id, SIVPP_OrdemServicoId, Grupo, Ordem, IncluidoDataHora FROM SIVPP_EquipamentosGruposProdutosPerigosos;

CREATE OR REPLACE VIEW SIVPP_TabelaFamilias_View AS
SELECT Id, IncluidoDataHora, Familia, GruposProdutosCompativeis FROM SIVPP_TabelaFamilias;
