-- Views of 30_empresas.sql's modules (and of the users of 10_login.sql): the columns their reader
-- classes read and their search filters name.

CREATE OR REPLACE VIEW SIVPP_Acessos_View AS
SELECT AcessoId, Regiao, Nome, Protocolo, Endereco, Prioridade, Situacao, WSStorage, SIVPPWebService, AcessoSIVPPNews
  FROM SIVPP_Acessos;

CREATE OR REPLACE VIEW SIVPP_Alertas_View AS
SELECT Id, EmpresaId, Reconhecido, Descricao, CriadoNomeMaquina, CriadoDataHora, ReconhecidoDataHora, ReconhecidoUsuarioNome,
       ValidadeDataHora, Origem
  FROM SIVPP_Alertas;

CREATE OR REPLACE VIEW Principal_DocumentosPadroes_View AS
SELECT d.Id, d.Principal_GrupoGerencialId, d.Tipo, d.Titulo, d.PossuiVencimento, g.Nome AS Principal_GrupoGerencialNome,
       d.Tipo AS TipoEntidade
  FROM Principal_DocumentosPadroes d LEFT JOIN Principal_GruposGerenciais g ON g.Id = d.Principal_GrupoGerencialId;

CREATE OR REPLACE VIEW SIVPP_UnidadesOrganizacionais_DadosAdicionais_View AS
SELECT UnidadeOrganizacionalId, Explosimetro, ExplosimetroUltimaCalibracao, Oximetro, OximetroUltimaCalibracao, DetectorGases,
       DetectorGasesUltimaCalibracao, Caldeira, UltimaComunicacaoDataHora, UltimaComunicacaoId
  FROM SIVPP_UnidadesOrganizacionais_DadosAdicionais;

-- Every company, with its accreditation data when it has some.
CREATE OR REPLACE VIEW SIVPP_EmpresasDadosGarrariaComFinanceiro_View AS
SELECT e.Id AS Principal_EmpresasId, d.Oiapp, d.Oiva, d.Li, d.NumeroOiapp, d.NumeroOiva, d.NumeroLi, d.CarimboCIV, d.CarimboCIPP,
       d.CarimboCIVCIPP, d.PrefixoOs, d.SufixoOs, d.NumeroDigitosOs, d.Id AS DadosGarrariaId, e.NomeFantasia, e.NomeRazaoSocial,
       e.CpfCnpj, e.InscricaoEstadual, e.InscricaoMunicipal, e.CEP, e.Logradouro, e.Numero, e.Complemento, e.Bairro, e.Municipio,
       e.MunicipioCodigoIBGE, e.UF, e.Email, e.Site, e.AliquotaPIS, e.AliquotaCOFINS, e.AliquotaCS, e.AliquotaIR,
       e.CodigoRegimeEspecialTributacao, e.OptanteSimplesNacional, e.IncentivadorCultural, e.CodigoNaturezaOperacaoPrincipal,
       e.SerieRPS, e.Ativo, e.NomeEnvio, e.EnderecoEmail, e.Usuario, e.Senha, e.ServidorSMTP, e.PortaSMTP, e.Observacoes,
       e.Principal_GruposGerenciaisId AS GrupoGerencialId, e.ContatoCargo, e.ContatoNome, e.DataCadastro, e.NomeIdentificacaoRapida,
       e.LoginEmpresarial, e.SenhaEmpresarial, g.Nome AS GrupoGerencialNome, e.CnaeId, e.CnaeServicoId, e.Telefone1DDD, e.Telefone1,
       e.Telefone1Tipo, e.Telefone2, e.Telefone2DDD, e.Telefone2Tipo, e.Telefone3, e.Telefone3DDD, e.Telefone3Tipo
  FROM Principal_Empresas e
  LEFT JOIN SIVPP_EmpresasDadosGarraria d ON d.Principal_EmpresasId = e.Id
  LEFT JOIN Principal_GruposGerenciais g ON g.Id = e.Principal_GruposGerenciaisId;

CREATE OR REPLACE VIEW SIVPP_Indicacoes_View AS
SELECT i.Id, e.Principal_GruposGerenciaisId, i.Principal_EmpresasId, i.CPF_CNPJ, i.Nome_RazaoSocial, i.Cep, i.Logradouro, i.Numero,
       i.Complemento, i.Bairro, i.Municipio, i.UF, i.Telefone1DDD, i.Telefone1, i.Telefone2DDD, i.Telefone2, i.Telefone3DDD,
       i.Telefone3, i.Email, i.Observacao, t.Nome AS TipoIndicacao, i.ComissaoPorc, i.ComissaoValor, i.PagamentoFatura, i.Situacao
  FROM SIVPP_Indicacoes i
  JOIN Principal_Empresas e ON e.Id = i.Principal_EmpresasId
  LEFT JOIN SIVPP_TiposIndicacao t ON t.Id = i.SIVPP_TiposIndicacaoId;

CREATE OR REPLACE VIEW SIVPP_IndicacoesListValue_View AS
SELECT i.Id, e.Principal_GruposGerenciaisId, i.CPF_CNPJ, i.Nome_RazaoSocial, i.Situacao
  FROM SIVPP_Indicacoes i JOIN Principal_Empresas e ON e.Id = i.Principal_EmpresasId;

CREATE OR REPLACE VIEW SIVPP_IndicacoesPagamentos_View AS
SELECT Id, SIVPP_IndicacoesId, SIVPP_RecebimentosId, Valor, DataPagamento, Situacao, SIVPP_IndicacoesId AS IndicacaoId,
       SIVPP_RecebimentosId AS RecebimentoId
  FROM SIVPP_IndicacoesPagamentos;

CREATE OR REPLACE VIEW SIVPP_NotificacaoSmtp_View AS
SELECT Id, Remetente, Email, Login, Senha, ServidorSmtp, PortaSmtp, RequerAutenticacao, Mensagem, Assunto
  FROM SIVPP_NotificacaoSmtp;

CREATE OR REPLACE VIEW SIVPP_Parametros_View AS
SELECT p.Id, p.Principal_EmpresasId, p.ContratoOrdemServico, p.EmitirNotaFiscalLaudos, p.EmitirDeclaracaoRecebimento,
       p.ImprimirDuasViasRecibo, p.Logomarca, p.RevisaoDocumentoContrato, p.EditarOsConcluida, p.ConcluirOsEmitirNF,
       p.ExibirMensagemInformacao, p.EmailContratanteObrigatorio, p.EditarPrisma, p.UsarNumeroOSInspecao, p.PastaDocumentoAnexo,
       p.SIVPP_AcessoId, p.NumeroRNCTipo, p.FraseCippRetido, p.EmitirNfse, p.ConsultarNfComum, p.ContaRecebimentoPadrao,
       p.CentroCustoPadrao, p.PlanoContaPadrao, p.ChamadoEmail, p.ChamadoSenha, p.ChamadoUrl, p.ChamadoAtivo,
       p.ExibirConfirmacaoAoSairSistema, p.ExigirDisposicaoRnc, p.NotificarOsAVencer,
       (SELECT d.PrefixoOs FROM SIVPP_EmpresasDadosGarraria d WHERE d.Principal_EmpresasId = p.Principal_EmpresasId LIMIT 1) AS PrefixoOs
  FROM SIVPP_Parametros p;

CREATE OR REPLACE VIEW SIVPP_ParametrosFotos_View AS
SELECT Id, Principal_EmpresaId, FotoPadraoCIV, ValidarVideos, PastaCopiaVideos, TamanhoMinimoVideo, PastaFotos, ValidarFotos,
       MinutosAntesAbertura, MinutosAposAbertura, CopiarApenasVideosVinculados, DiasNotificacaoGravacao, TempoMaximoExecucao,
       ExcluirSomenteVideosCopiados, MonitorarPastasGravacao, EstimarDiasEspacoGravacao, CopiarVideosAoValidar
  FROM SIVPP_ParametrosFotos;

CREATE OR REPLACE VIEW SIVPP_RecuperarSenhas_View AS
SELECT Id, SIVPP_UsuarioId, DataSolicitacao, DataValidade, Ativo FROM SIVPP_RecuperarSenhas;

CREATE OR REPLACE VIEW SIVPP_Usuarios_View AS
SELECT u.Id, u.Principal_EmpresasId, e.Principal_GruposGerenciaisId, u.CargoId, e.CpfCnpj AS Principal_Empresas_Cnpj, u.Cpf, u.Nome,
       u.ContadorLogin, u.DataCriacao, u.DataNascimento, u.Email, u.Senha, u.Observacao, u.Telefone1Tipo, u.Telefone1,
       u.Telefone1DDD, u.Telefone2Tipo, u.Telefone2, u.Telefone2DDD, u.UltimaAlteracao, u.UltimaVisita, u.Ativo, u.Excluido,
       c.Nome AS CargoNome, e.NomeIdentificacaoRapida, e.NomeRazaoSocial, e.NomeRazaoSocial AS RazaoSocial, u.Login
  FROM SIVPP_Usuarios u
  JOIN Principal_Empresas e ON e.Id = u.Principal_EmpresasId
  LEFT JOIN Principal_Cargos c ON c.Id = u.CargoId;

-- A vehicle has no id of its own: Id is its service order. The body/colour/fuel are kept as text; their
-- ids are those of the catalogue rows of that text.
CREATE OR REPLACE VIEW SIVPP_Veiculos_View AS
SELECT v.SIVPP_OrdensServicoId AS Id, v.Principal_EmpresasId, v.SIVPP_OrdensServicoId, v.Principal_ContatosProprietarioId,
       v.SIVPP_EspeciesTiposVeiculoId, v.CarrocariaDescricao, v.Renavam, v.MarcaModeloVersao, v.Potencia, v.Cilindradas,
       v.CorDescricao, v.CombustivelDescricao, v.Placa, v.NotaFiscalVeiculoNumero, v.Chassi, v.Municipio, v.UF, v.AnoFabricacao,
       v.AnoModelo, v.CapacidadePassageiro, v.CapacidadeCarga, v.Tara, v.Pbt, v.Cmt, v.ChassiTipoRemarcacao, v.TipoMontagem,
       v.NumeroEixos, v.NumeroEixosAuxiliar, v.ChassiRemarcado, v.VerificaCarro0, v.Cronotacografo, c.Nome_RazaoSocial AS NomeRazaoSocial,
       c.CPF_CNPJ AS CpfCnpj, t.Descricao AS EspecieTipoVeiculo, v.CarrocariaDescricao AS Carrocaria,
       v.CombustivelDescricao AS Combustivel, v.CorDescricao AS Cor,
       (SELECT MIN(x.Id) FROM SIVPP_Carrocarias x WHERE x.Descricao = v.CarrocariaDescricao) AS SIVPP_CarrocariasId,
       (SELECT MIN(x.Id) FROM SIVPP_Combustiveis x WHERE x.Descricao = v.CombustivelDescricao) AS SIVPP_CombustiveisId,
       (SELECT MIN(x.Id) FROM SIVPP_Cores x WHERE x.Descricao = v.CorDescricao) AS SIVPP_CoresId
  FROM SIVPP_Veiculos v
  LEFT JOIN Principal_Contatos c ON c.Id = v.Principal_ContatosProprietarioId
  LEFT JOIN SIVPP_EspeciesTiposVeiculo t ON t.Id = v.SIVPP_EspeciesTiposVeiculoId;
CREATE OR REPLACE VIEW SIVPP_ContatosServicos_View AS
SELECT cs.Id, cs.Principal_ContatosId, cs.TipoServico, cs.SIVPP_ServicosId, cs.Valor, cs.DescontoMaximo, cs.DescontoReais,
       cs.Situacao, s.Descricao AS Servico
  FROM SIVPP_ContatosServicos cs LEFT JOIN SIVPP_Servicos s ON s.Id = cs.SIVPP_ServicosId;

