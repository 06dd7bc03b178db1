-- Views of the reports: templates and margins, and the report views that select from other
-- modules' tables and views (loaded after every 80_ view).
CREATE OR REPLACE VIEW SIVPP_Relatorios_View AS
  SELECT Id, Principal_EmpresasId, TipoRelatorio, Nome, Descricao, Binario, Situacao FROM SIVPP_Relatorios;
CREATE OR REPLACE VIEW SIVPP_MargensRelatorios_View AS
  SELECT Id, SIVPP_RelatoriosId, Superior, Inferior, Esquerda, Direita FROM SIVPP_MargensRelatorios;

-- Inspections by scope: one row per OS item and norm of its service; Situacao is the item's status
-- (A, AP, R, CA, V), grouped and counted by InspecoesPorEscopoViewListInfo.
CREATE OR REPLACE VIEW SIVPP_RelatorioInspecoes_View AS
SELECT n.Norma, i.Situacao, o.Principal_EmpresasId AS EmpresaId, o.Principal_EmpresasId,
       c.Nome_RazaoSocial AS NomeRazaoSocial, o.DataAbertura AS AberturaDataHora
  FROM SIVPP_OrdensServicoItens i
  JOIN SIVPP_OrdensServico o ON o.Id = i.SIVPP_OrdensServicoId
  JOIN SIVPP_ServicosDocumentosInspecoes n ON n.SIVPP_ServicosId = i.SIVPP_ServicosId
  LEFT JOIN Principal_Contatos c ON c.Id = o.Principal_ContatosContratanteId;

-- Reproved inspections, older version: one row per non-conformity of a CIPP non-conformity report,
-- with its order. Reinspecao counts the item's inspections after the first.
CREATE OR REPLACE VIEW SIVPP_RelatorioInspecoesReprovadas_View AS
SELECT o.NumeroOs, r.CippNumero, rn.DocumentoInspecao, nc.Item, nc.Descricao, rn.DescricaoAdicional, r.DataEmissao,
       o.EmitirNotaFiscal, o.CanceladoPor, o.CanceladoMotivo, o.Cancelado, o.Situacao, o.Observacao, o.DataVencimento,
       o.DataRetorno, o.DataAbertura, o.Prisma, o.Chassi, o.Fiscal_NfseNumero, c.CPF_CNPJ AS CpfCnpj,
       c.Nome_RazaoSocial AS Contratante, nf.Numero AS NumeroNotaFiscal, i.ValorLiquido AS RecebimentoValor,
       GREATEST((SELECT COUNT(*) FROM SIVPP_Inspecoes ins WHERE ins.SIVPP_OrdemServicoItemId = i.Id) - 1, 0) AS Reinspecao,
       o.Principal_ContatosContratanteId
  FROM SIVPP_DadosRNCCIPP r
  JOIN SIVPP_DadosRncNaoConformidades rn ON rn.SIVPP_DadosRNCCIPPId = r.Id
  JOIN SIVPP_NaoConformidades nc ON nc.Id = rn.SIVPP_NaoConformidadesId
  JOIN SIVPP_OrdensServicoItens i ON i.Id = r.SIVPP_OrdensServicoItensId
  JOIN SIVPP_OrdensServico o ON o.Id = r.SIVPP_OrdensServicoId
  LEFT JOIN Principal_Contatos c ON c.Id = o.Principal_ContatosContratanteId
  LEFT JOIN SIVPP_NotasFiscais nf ON nf.Id = o.SIVPP_NotasFiscaisId;

-- Reproved inspections: each concluded, not approved inspection, once per norm of the item's service.
-- The order's opening also as DataHoraAberturaServico, the name GetByDataAberturaServico's filter uses.
CREATE OR REPLACE VIEW SIVPP_InspecoesReprovadas_View AS
SELECT o.DataAbertura AS DataAberturaServico, o.DataAbertura AS DataHoraAberturaServico, o.DataVencimento, o.NumeroOs, p.Nome_RazaoSocial AS NomeProprietario,
       p.CPF_CNPJ AS CpfCnpjProprietario, i.Id AS ItemId, i.TipoServico, s.Descricao, ins.Id AS InspecaoId, n.Norma,
       ins.AberturaDataHora AS InspecaoAberturaDataHora, ins.ConclusaoDataHora AS InspecaoConclusaoDataHora, ins.Aprovado,
       i.Situacao, o.Principal_EmpresasId
  FROM SIVPP_Inspecoes ins
  JOIN SIVPP_OrdensServicoItens i ON i.Id = ins.SIVPP_OrdemServicoItemId
  JOIN SIVPP_OrdensServico o ON o.Id = i.SIVPP_OrdensServicoId
  JOIN SIVPP_Servicos s ON s.Id = i.SIVPP_ServicosId
  JOIN SIVPP_ServicosDocumentosInspecoes n ON n.SIVPP_ServicosId = s.Id
  LEFT JOIN Principal_Contatos p ON p.Id = o.Principal_ContatosProprietarioId
 WHERE NOT ins.Aprovado AND ins.ConclusaoDataHora IS NOT NULL;

-- Inspections about to expire: the items with a CIPP or a CIV, their due dates, inspector and
-- the contracting customer's contacts.
CREATE OR REPLACE VIEW SIVPP_InspecoesVencer_View AS
SELECT i.TipoServico, s.Descricao, cp.DataVencimento AS VencimentoCIPP, cv.DataVencimento AS VencimentoCIV,
       r.Id AS InspetorId, c.Nome_RazaoSocial AS ContratanteNome, c.Telefone1DDD, c.Telefone1, c.Telefone2, c.Telefone2DDD,
       c.Telefone3DDD, c.Telefone3, c.Email, o.Placa, o.Principal_EmpresasId, r.Nome AS InspetorNome
  FROM SIVPP_OrdensServicoItens i
  JOIN SIVPP_OrdensServico o ON o.Id = i.SIVPP_OrdensServicoId
  JOIN SIVPP_Servicos s ON s.Id = i.SIVPP_ServicosId
  LEFT JOIN SIVPP_CIPP cp ON cp.SIVPP_OrdensServicoItensId = i.Id
  LEFT JOIN SIVPP_CIV cv ON cv.SIVPP_OrdensServicoItensId = i.Id
  LEFT JOIN SIVPP_ResponsaveisInspecao r ON r.Id = IFNULL(cp.SIVPP_ResponsaveisInspecaoInsId, cv.SIVPP_ResponsaveisInspecaoInsId)
  LEFT JOIN Principal_Contatos c ON c.Id = o.Principal_ContatosContratanteId
 WHERE (cp.Id IS NOT NULL OR cv.Id IS NOT NULL) AND i.Situacao <> 'CA';

-- Services performed: one row per OS item.
CREATE OR REPLACE VIEW SIVPP_RelatorioServicosRealizados_View AS
SELECT i.SIVPP_OrdensServicoNumero, o.Placa, i.TipoServico, s.Descricao, i.Valor, i.Desconto, i.ValorLiquido, i.Situacao,
       o.DataAbertura, i.DataConclusao, o.Principal_EmpresasId
  FROM SIVPP_OrdensServicoItens i
  JOIN SIVPP_OrdensServico o ON o.Id = i.SIVPP_OrdensServicoId
  JOIN SIVPP_Servicos s ON s.Id = i.SIVPP_ServicosId;

-- Services performed per referrer: the items of orders with a referrer (not cancelled), with the
-- commission (the referrer's percentage of the net value, else its fixed value).
CREATE OR REPLACE VIEW SIVPP_ServicosRealizadosIndicacao_View AS
SELECT d.Id AS SIVPP_IndicacoesId, d.Nome_RazaoSocial AS NomeIndicacao, i.ValorLiquido AS ValorServico, o.NumeroOs,
       nf.Numero AS NumeroNF, o.Placa,
       CAST(IF(d.ComissaoPorc > 0, i.ValorLiquido * d.ComissaoPorc / 100, d.ComissaoValor) AS DECIMAL(18,2)) AS ValorComissao,
       t.Nome AS TipoIndicacao, d.PagamentoFatura, i.TipoServico, d.CPF_CNPJ, o.DataAbertura, c.Nome_RazaoSocial AS Contratante
  FROM SIVPP_OrdensServicoItens i
  JOIN SIVPP_OrdensServico o ON o.Id = i.SIVPP_OrdensServicoId
  JOIN SIVPP_Indicacoes d ON d.Id = o.SIVPP_IndicacoesId
  LEFT JOIN SIVPP_TiposIndicacao t ON t.Id = d.SIVPP_TiposIndicacaoId
  LEFT JOIN SIVPP_NotasFiscais nf ON nf.Id = o.SIVPP_NotasFiscaisId
  LEFT JOIN Principal_Contatos c ON c.Id = o.Principal_ContatosContratanteId
 WHERE i.Situacao <> 'CA';

-- Inspections performed: one row per OS item with its certificates, vehicle, equipment and the
-- customers. The reader keeps the old integer ids of the order (its sequence number) and the
-- service type (TipoServico's id); the service has no integer id (NULL, read as 0).
CREATE OR REPLACE VIEW RelatorioInspecoesRealizadasView AS
SELECT i.Id, o.NumeroSequencialOs AS OrdemServicoId, o.NumeroOs AS OrdemServicoNumero, ts.Id AS TipoServicoId,
       CAST(NULL AS INT) AS ServicoId, i.Valor, i.Desconto, i.TipoServico, s.Descricao AS Servico, i.Situacao, i.ValorLiquido,
       s.ValidadeDia, s.ValidadeMes, o.DataAbertura, i.DescontoMaximo, cp.NumeroCIPP, cv.NumeroCIV AS NumerioCIV,
       cv.DataVencimento AS VencimentoCiv, cp.DataVencimento AS VencimentoCipp, nf.Numero AS NF_Numero, o.Placa,
       IFNULL(v.Chassi, o.Chassi) AS Chassi, v.Renavam, v.MarcaModeloVersao, es.Descricao AS TipoVeiculo,
       te.Nome AS TipoEquipamento, ct.Nome_RazaoSocial AS Contratante, ct.CPF_CNPJ AS CpfContratante,
       pr.Nome_RazaoSocial AS Proprietario, pr.CPF_CNPJ AS CpfProprietario, cd.Nome_RazaoSocial AS Condutor,
       cd.CPF_CNPJ AS CpfCondutor
  FROM SIVPP_OrdensServicoItens i
  JOIN SIVPP_OrdensServico o ON o.Id = i.SIVPP_OrdensServicoId
  JOIN SIVPP_Servicos s ON s.Id = i.SIVPP_ServicosId
  LEFT JOIN TipoServico ts ON ts.Descricao = i.TipoServico
  LEFT JOIN SIVPP_CIPP cp ON cp.SIVPP_OrdensServicoItensId = i.Id
  LEFT JOIN SIVPP_CIV cv ON cv.SIVPP_OrdensServicoItensId = i.Id
  LEFT JOIN SIVPP_NotasFiscais nf ON nf.Id = o.SIVPP_NotasFiscaisId
  LEFT JOIN SIVPP_Veiculos v ON v.SIVPP_OrdensServicoId = o.Id
  LEFT JOIN SIVPP_EspeciesTiposVeiculo es ON es.Id = v.SIVPP_EspeciesTiposVeiculoId
  LEFT JOIN SIVPP_Equipamentos eq ON eq.SIVPP_OrdensServicoId = o.Id
  LEFT JOIN SIVPP_TiposEquipamento te ON te.Id = eq.SIVPP_TiposEquipamentoId
  LEFT JOIN Principal_Contatos ct ON ct.Id = o.Principal_ContatosContratanteId
  LEFT JOIN Principal_Contatos pr ON pr.Id = o.Principal_ContatosProprietarioId
  LEFT JOIN Principal_Contatos cd ON cd.Id = o.Principal_ContatosCondutorId;
