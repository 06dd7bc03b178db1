-- Views of the inspection modules (tables in 50_inspecoes.sql): the columns their reader classes
-- read, plus those their filters use. Inspetor is the name of the responsible inspector.
CREATE OR REPLACE VIEW SIVPP_ControlesCIPP_View AS
  SELECT c.Id, c.Principal_EmpresasId, c.Numero, c.NumeroSequencial, c.DataEntrada, c.Estado, c.Motivo,
    c.SIVPP_ResponsaveisInspecaoId, r.Nome AS Inspetor
  FROM SIVPP_ControlesCIPP c LEFT JOIN SIVPP_ResponsaveisInspecao r ON r.Id = c.SIVPP_ResponsaveisInspecaoId;
CREATE OR REPLACE VIEW SIVPP_ControlesCIV_View AS
  SELECT c.Id, c.Principal_EmpresasId, c.Numero, c.NumeroSequencial, c.DataEntrada, c.Estado,
    c.SIVPP_ResponsaveisInspecaoId, c.Motivo, r.Nome AS Inspetor
  FROM SIVPP_ControlesCIV c LEFT JOIN SIVPP_ResponsaveisInspecao r ON r.Id = c.SIVPP_ResponsaveisInspecaoId;
CREATE OR REPLACE VIEW SIVPP_ControlesFilme_View AS
  SELECT c.Id, c.Principal_EmpresasId, c.Numero, c.DataEntrada, c.NumeroPoses, c.Estado,
    c.SIVPP_ResponsaveisInspecaoId, c.Motivo, r.Nome AS Inspetor
  FROM SIVPP_ControlesFilme c LEFT JOIN SIVPP_ResponsaveisInspecao r ON r.Id = c.SIVPP_ResponsaveisInspecaoId;
CREATE OR REPLACE VIEW SIVPP_ControlesLacre_View AS
  SELECT c.Id, c.Principal_EmpresasId, c.Numero, c.NumeroSequencial, c.DataEntrada, c.Estado,
    c.SIVPP_ResponsaveisInspecaoId, c.Motivo, r.Nome AS Inspetor
  FROM SIVPP_ControlesLacre c LEFT JOIN SIVPP_ResponsaveisInspecao r ON r.Id = c.SIVPP_ResponsaveisInspecaoId;
CREATE OR REPLACE VIEW SIVPP_ControlesNumerosEquipamento_View AS
  SELECT c.Id, c.Principal_EmpresasId, c.Numero, c.DataEntrada, c.Sequencial, c.Estado, c.LetraInicial,
    c.NumeroSequencial, c.SIVPP_ResponsaveisInspecaoId, c.Motivo, r.Nome AS Inspetor
  FROM SIVPP_ControlesNumerosEquipamento c LEFT JOIN SIVPP_ResponsaveisInspecao r ON r.Id = c.SIVPP_ResponsaveisInspecaoId;

CREATE OR REPLACE VIEW SIVPP_Descontaminadores_View AS
  SELECT Id, NumeroRegistro, RazaoSocial, CNPJ, ClasseRisco, InicioValidade, FimValidade, Endereco, Bairro, Cidade,
    Estado, CEP
  FROM SIVPP_Descontaminadores;
CREATE OR REPLACE VIEW SIVPP_DescontaminadoresListValue_View AS
  SELECT Id, NumeroRegistro, RazaoSocial FROM SIVPP_Descontaminadores WHERE Ativo;
CREATE OR REPLACE VIEW SIVPP_Descontaminacao_View AS
  SELECT Id, InspecaoId, TipoDescontaminacaoId, UsuarioId, NumeroDescontaminacao, DataDescontaminacao, Observacoes
  FROM SIVPP_Descontaminacao;

-- Inspections with their OS item (service type and situation), OS (company, plate, number), service
-- and equipment, and the CIPP/CIV numbers of their OS item.
CREATE OR REPLACE VIEW SIVPP_Inspecoes_View AS
  SELECT i.Id, oi.SIVPP_OrdensServicoId, i.SIVPP_OrdemServicoItemId, i.SIVPP_UsuarioConclusaoId, i.SIVPP_UsuarioAberturaId,
    i.AberturaDataHora, i.ConclusaoDataHora, i.Situacao, oi.TipoServico,
    (SELECT c.NumeroCIV FROM SIVPP_CIV c WHERE c.SIVPP_OrdensServicoItensId = i.SIVPP_OrdemServicoItemId LIMIT 1) AS NumeroCIV,
    (SELECT c.NumeroCIPP FROM SIVPP_CIPP c WHERE c.SIVPP_OrdensServicoItensId = i.SIVPP_OrdemServicoItemId LIMIT 1) AS NumeroCIPP,
    i.Aprovado, i.DocumentoEmitidoWS, i.DocumentoEmitidoDataHora, i.LaudoNumero, i.LaudoDigitoVerificador,
    oi.Situacao AS SituacaoServico, i.MotivoCancelamento, i.PendenteCancelamentoWS, i.NomeUsuarioImpressao,
    i.CriadoVersaoPonta, s.Descricao, i.VideosValidados, i.VideosValidadosDataHora, i.VideosValidadosUsuarioId,
    o.Placa, o.Chassi, eq.NumeroEquipamento, o.NumeroSequencialOs, s.ExigeFotos AS ServicoExigeFotos, oi.SIVPP_ServicosId,
    o.Principal_EmpresasId, o.Situacao AS SituacaoOS
  FROM SIVPP_Inspecoes i JOIN SIVPP_OrdensServicoItens oi ON oi.Id = i.SIVPP_OrdemServicoItemId
    JOIN SIVPP_OrdensServico o ON o.Id = oi.SIVPP_OrdensServicoId
    LEFT JOIN SIVPP_Servicos s ON s.Id = oi.SIVPP_ServicosId
    LEFT JOIN SIVPP_Equipamentos eq ON eq.SIVPP_OrdensServicoId = o.Id;

CREATE OR REPLACE VIEW SIVPP_InspecoesMensagemEmissao_View AS
  SELECT Id, SIVPP_InspecaoId, Codigo, Descricao, Exception, MensagemTipo, ResourceValue, Severidade, StackTrace, Sucesso,
    RegistroDataHora
  FROM SIVPP_InspecoesMensagemEmissao;

-- Approved concluded inspections not yet sent to the web service; ResourceValue is that of the
-- inspection's latest emission message (NULL while there is none).
CREATE OR REPLACE VIEW SIVPP_InspecoesNaoEmitidas_View AS
  SELECT i.Id AS InspecaoId, o.Principal_EmpresasId AS EmpresaId, e.CpfCnpj AS EmpresaCnpj, w.Login AS EmpresaLogin,
    w.Senha AS EmpresaSenha,
    (SELECT m.ResourceValue FROM SIVPP_InspecoesMensagemEmissao m WHERE m.SIVPP_InspecaoId = i.Id
      ORDER BY m.RegistroDataHora DESC LIMIT 1) AS ResourceValue,
    (SELECT c.NumeroCIPP FROM SIVPP_CIPP c WHERE c.SIVPP_OrdensServicoItensId = oi.Id LIMIT 1) AS NumeroCIPP,
    (SELECT c.NumeroCIV FROM SIVPP_CIV c WHERE c.SIVPP_OrdensServicoItensId = oi.Id LIMIT 1) AS NumeroCIV,
    oi.TipoServico, i.ConclusaoDataHora, o.NumeroOs
  FROM SIVPP_Inspecoes i JOIN SIVPP_OrdensServicoItens oi ON oi.Id = i.SIVPP_OrdemServicoItemId
    JOIN SIVPP_OrdensServico o ON o.Id = oi.SIVPP_OrdensServicoId JOIN Principal_Empresas e ON e.Id = o.Principal_EmpresasId
    LEFT JOIN SIVPP_EmpresasWebServiceLogin w ON w.Principal_EmpresaId = e.Id
  WHERE i.Situacao = 'FI' AND i.Aprovado AND NOT i.DocumentoEmitidoWS;

-- One row per approved concluded inspection not yet sent to the web service (as in
-- SIVPP_InspecoesNaoEmitidas_View), with its latest failed emission message (code 0 while there is none).
CREATE OR REPLACE VIEW SIVPP_InspecoesPendentesEnvioPorEmpresa_View AS
  SELECT EmpresaId, CodigoFalha, DataFalha, DescricaoFalha FROM (
    SELECT o.Principal_EmpresasId AS EmpresaId, IFNULL(m.Codigo, 0) AS CodigoFalha, m.RegistroDataHora AS DataFalha,
      m.Descricao AS DescricaoFalha,
      ROW_NUMBER() OVER (PARTITION BY i.Id ORDER BY m.RegistroDataHora DESC) AS Ordem
    FROM SIVPP_Inspecoes i JOIN SIVPP_OrdensServicoItens oi ON oi.Id = i.SIVPP_OrdemServicoItemId
      JOIN SIVPP_OrdensServico o ON o.Id = oi.SIVPP_OrdensServicoId
      LEFT JOIN SIVPP_InspecoesMensagemEmissao m ON m.SIVPP_InspecaoId = i.Id AND NOT m.Sucesso
    WHERE i.Situacao = 'FI' AND i.Aprovado AND NOT i.DocumentoEmitidoWS) f
  WHERE Ordem = 1;

-- Per company, how many cancelled inspections still wait for the web service, with the date and
-- code of the latest message about them.
CREATE OR REPLACE VIEW SIVPP_InspecoesPendentesCancelamentoPorEmpresa_View AS
  SELECT o.Principal_EmpresasId AS EmpresaId, COUNT(DISTINCT i.Id) AS Quantidade, MAX(m.RegistroDataHora) AS RegistroDataHora,
    (SELECT m2.Codigo FROM SIVPP_InspecoesMensagemEmissao m2 JOIN SIVPP_Inspecoes i2 ON i2.Id = m2.SIVPP_InspecaoId
       JOIN SIVPP_OrdensServicoItens oi2 ON oi2.Id = i2.SIVPP_OrdemServicoItemId
       JOIN SIVPP_OrdensServico o2 ON o2.Id = oi2.SIVPP_OrdensServicoId
     WHERE o2.Principal_EmpresasId = o.Principal_EmpresasId AND i2.Situacao = 'CA' AND i2.PendenteCancelamentoWS
     ORDER BY m2.RegistroDataHora DESC LIMIT 1) AS Codigo
  FROM SIVPP_Inspecoes i JOIN SIVPP_OrdensServicoItens oi ON oi.Id = i.SIVPP_OrdemServicoItemId
    JOIN SIVPP_OrdensServico o ON o.Id = oi.SIVPP_OrdensServicoId
    LEFT JOIN SIVPP_InspecoesMensagemEmissao m ON m.SIVPP_InspecaoId = i.Id
  WHERE i.Situacao = 'CA' AND i.PendenteCancelamentoWS
  GROUP BY o.Principal_EmpresasId;

-- Certificates, with the names, stamps and documents of their inspector and technical responsible.
CREATE OR REPLACE VIEW SIVPP_CIPP_View AS
  SELECT c.Id, c.Principal_EmpresasLlId, c.SIVPP_InspecaoId, c.SIVPP_OrdensServicoId, c.SIVPP_OrdensServicoItensId,
    c.Principal_ContatosProprietarioId, c.NumeroCIPP, c.NumeroCIPPAnterior, eq.NumeroEquipamento AS EquipamentoNumero,
    eq.SIVPP_OrdensServicoId AS SIVPP_EquipamentosId, c.SIVPP_ResponsaveisInspecaoRTId, c.SIVPP_ResponsaveisInspecaoInsId,
    c.DataInspecao, c.DataProximaInspecao, c.NumeroRNC, c.NumeroLacre, c.FrotaNumero, c.NumeroFilme, c.Poses,
    c.CertificadoDescontaminacaoNumero, c.CertificadoDescontaminacaoDataEmissao, c.DescontaminadorNome, c.NumeroCIV,
    c.Observacao, c.DataVencimento, c.Normas, c.Grupos, p.Nome_RazaoSocial AS Proprietario, ins.Nome AS InspetorNome,
    rt.Nome AS ResponsavelTecnicoNome, ins.Carimbo AS InspetorCarimbo, rt.Carimbo AS ResponsavelTecnicoCarimbo,
    ins.Email AS InspetorEmail, rt.Email AS ResponsavelInspecaoEmail, ins.CPF AS InspetorCPF, ins.Crea AS InspetorCrea,
    rt.CPF AS ResponsavelTecnicoCPF, rt.Crea AS ResponsavelTecnicoCrea, c.PrimeiraInspecao, c.IsentoCIV,
    c.MotivoTrocaValidade, i.AberturaDataHora
  FROM SIVPP_CIPP c LEFT JOIN SIVPP_Inspecoes i ON i.Id = c.SIVPP_InspecaoId
    LEFT JOIN SIVPP_Equipamentos eq ON eq.SIVPP_OrdensServicoId = c.SIVPP_OrdensServicoId
    LEFT JOIN Principal_Contatos p ON p.Id = c.Principal_ContatosProprietarioId
    LEFT JOIN SIVPP_ResponsaveisInspecao ins ON ins.Id = c.SIVPP_ResponsaveisInspecaoInsId
    LEFT JOIN SIVPP_ResponsaveisInspecao rt ON rt.Id = c.SIVPP_ResponsaveisInspecaoRTId;
CREATE OR REPLACE VIEW SIVPP_CIV_View AS
  SELECT c.Id, c.Principal_EmpresasId, c.SIVPP_OrdensServicoId, c.SIVPP_OrdensServicoItensId, c.Principal_ContatosProprietarioId,
    c.NumeroCIV, c.FrotaNumero, c.DataVencimento, c.DataInspecao, c.DataEmissao, c.DocumentoReferenciaNome,
    c.SIVPP_ResponsaveisInspecaoInsId, c.SIVPP_ResponsaveisInspecaoRTId, c.Observacao, ins.Nome AS InspetorNome,
    ins.Carimbo AS InspetorCarimbo, rt.Nome AS ResponsavelTecnicoNome, rt.Carimbo AS ResponsavelTecnicoCarimbo,
    c.SIVPP_InspecaoId, i.AberturaDataHora
  FROM SIVPP_CIV c LEFT JOIN SIVPP_Inspecoes i ON i.Id = c.SIVPP_InspecaoId
    LEFT JOIN SIVPP_ResponsaveisInspecao ins ON ins.Id = c.SIVPP_ResponsaveisInspecaoInsId
    LEFT JOIN SIVPP_ResponsaveisInspecao rt ON rt.Id = c.SIVPP_ResponsaveisInspecaoRTId;
CREATE OR REPLACE VIEW SIVPP_CIPPSegundasVias_View AS
  SELECT Id, Principal_EmpresasId, SIVPP_InspecaoId, SIVPP_OrdensServicoItensId, SIVPP_UsuariosId, CIPPNumeroAntigo,
    CIPPNovoNumero, MotivoReemissao, DataAlteracao
  FROM SIVPP_CIPPSegundasVias;
CREATE OR REPLACE VIEW SIVPP_CIVSegundasVias_View AS
  SELECT Id, Principal_EmpresasId, SIVPP_InspecaoId, SIVPP_OrdensServicoItensId, SIVPP_UsuariosId, CIVNumeroAntigo,
    CIVNovoNumero, MotivoReemissao, DataAlteracao
  FROM SIVPP_CIVSegundasVias;

-- Non-conformity reports; the CIPP one with the inspector and technical responsible of the CIPP of
-- its inspection, the CIV one with the non-conformity's item and text and the CIV's inspector.
CREATE OR REPLACE VIEW SIVPP_DadosRNCCIPP_View AS
  SELECT d.Id, d.Principal_EmpresasId, d.SIVPP_OrdensServicoId, d.SIVPP_OrdensServicoItensId, d.DataEmissao, d.Numero,
    d.CippNumero, d.VeiculoPlaca, d.VeiculoPlacaAguardando, d.EspessuraMinimaLocalizacao, d.LocalMedidasNoRelatorio,
    d.InspecaoRepresentanteNome, d.InspecaoLocalidadeData, d.ReinspecaoRepresentanteNome, d.ReinspecaoLocalidadeData,
    d.Observacao, d.CarimboInspetor, d.CarimboResponsavelTecnico, d.DocumentoImpresso, d.InspecaoId,
    c.SIVPP_ResponsaveisInspecaoInsId AS SIVPP_ResponsaveisInspecaoInpId, c.SIVPP_ResponsaveisInspecaoRTId,
    ins.Nome AS InspetorNome, ins.Carimbo AS InspetorCarimbo, ins.CPF AS InspetorCpf, ins.Crea AS InspetorCrea,
    ins.Email AS InspetorEmail, rt.Nome AS ResponsavelTecnicoNome, rt.Carimbo AS ResponsavelTecnicoCarimbo,
    rt.CPF AS ResponsavelTecnicoCpf, rt.Crea AS ResponsavelTecnicoCrea, rt.Email AS ResponsavelTecnicoEmail
  FROM SIVPP_DadosRNCCIPP d LEFT JOIN SIVPP_CIPP c ON c.SIVPP_OrdensServicoItensId = d.SIVPP_OrdensServicoItensId
    LEFT JOIN SIVPP_ResponsaveisInspecao ins ON ins.Id = c.SIVPP_ResponsaveisInspecaoInsId
    LEFT JOIN SIVPP_ResponsaveisInspecao rt ON rt.Id = c.SIVPP_ResponsaveisInspecaoRTId;
CREATE OR REPLACE VIEW SIVPP_DadosRNCCIV_View AS
  SELECT d.Id, d.Principal_EmpresasId, d.SIVPP_OrdensServicoId, d.SIVPP_OrdensServicoItensId, d.DataEmissao, d.CivNumero,
    d.SIVPP_NaoConformidadesId, d.DescricaoAdicional, d.Disposicao, d.InspecaoId, n.Item, n.Descricao,
    c.SIVPP_ResponsaveisInspecaoInsId AS SIVPP_ResponsaveisInspecaoInspId, ins.Nome AS ResponsavelInspecao, ins.CPF
  FROM SIVPP_DadosRNCCIV d LEFT JOIN SIVPP_NaoConformidades n ON n.Id = d.SIVPP_NaoConformidadesId
    LEFT JOIN SIVPP_CIV c ON c.SIVPP_OrdensServicoItensId = d.SIVPP_OrdensServicoItensId
    LEFT JOIN SIVPP_ResponsaveisInspecao ins ON ins.Id = c.SIVPP_ResponsaveisInspecaoInsId;
