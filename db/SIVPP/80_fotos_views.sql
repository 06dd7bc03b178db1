-- Views of the photo, video, event and background-work modules (tables in 60_fotos.sql): the
-- columns their reader classes read, plus those their filters and sorts use.
CREATE OR REPLACE VIEW SIVPP_Eventos_View AS
  SELECT Id, EmpresaId, ComputadorOrigem, DataHoraOcorrencia, Descricao, Exception, Metodo, Operacao, StackTrace, Tela, Tipo,
    UsuarioLogado, NomeAplicacao, VersaoAplicacao, VersaoBanco, VersaoBancoHistoricos
  FROM SIVPP_Eventos;
CREATE OR REPLACE VIEW SIVPP_RegistroCopiaArquivosDeVideo_View AS
  SELECT r.Id, r.RegistroDataHora, r.UsuarioId, r.EmpresaId, r.NomeComputador, r.DataInicialUltimaCopia, r.DataFinalUltimaCopia,
    r.TodosArquivosCopiados, r.CopiarApenasVideosVinculados, r.HoraInicial, r.HoraFinal, r.TempoGasto, u.Nome AS UsuarioNome
  FROM SIVPP_RegistroCopiaArquivosDeVideo r LEFT JOIN SIVPP_Usuarios u ON u.Id = r.UsuarioId;
CREATE OR REPLACE VIEW SIVPP_RegistroCopiaArquivosDeVideoHistorico_View AS
  SELECT Id, EmpresaId, CaminhoArquivo, NomeArquivo, DataCopia FROM SIVPP_RegistroCopiaArquivosDeVideoHistorico;
CREATE OR REPLACE VIEW SIVPP_RegistroExclusaoArquivoDeVideo_View AS
  SELECT r.Id, r.RegistroDataHora, r.EmpresaId, r.UsuarioId, r.NomeComputador, r.TodosVideosExcluidos, r.ExcluirSomenteVideosCopiados,
    r.DataInicialUltimaExclusao, r.DataFinalUltimaExclusao, r.HoraInicialUltimaExclusao, r.HoraFinalUltimaExclusao, r.TempoGasto,
    u.Nome AS UsuarioNome
  FROM SIVPP_RegistroExclusaoArquivoDeVideo r LEFT JOIN SIVPP_Usuarios u ON u.Id = r.UsuarioId;
CREATE OR REPLACE VIEW SIVPP_RegistroExclusaoArquivoDeVideoHistorico_View AS
  SELECT Id, CaminhoArquivo, NomeArquivo, DataExclusao, EmpresaId FROM SIVPP_RegistroExclusaoArquivoDeVideoHistorico;
CREATE OR REPLACE VIEW ProcessosFotograficosView AS
  SELECT Id, OrdemServicoId, NumeroCIV, VeiculoId, DescricaoFoto, PosicaoImagem, ImagemFormato, SubPasta, Largura, Altura, DataEntrada,
    Situacao
  FROM ProcessosFotograficos;
CREATE OR REPLACE VIEW SIVPP_Videos_View AS
  SELECT v.Id, v.SIVPP_InspecaoId, v.SIVPP_IncluidoUsuarioId, v.SIVPP_AreaId, v.VideoNome, v.SubPasta, v.Hash, v.IncluidoDataHora,
    v.DataHoraInicio, v.DataHoraTermino, a.NomeArea, a.PastaVideos, o.NumeroOs, v.ArquivoCaminhoOrigem, v.SegundosGastosCopia,
    v.TamanhoArquivo, v.ArquivoDuracao, v.ArquivoCopiadoDataHora, i.VideosValidados, a.Principal_EmpresaId AS Principal_EmpresasId,
    i.AberturaDataHora AS InspecaoAberturaDataHora, o.DataAbertura AS OrdemServicoAberturaDataHora, oi.TipoServico
  FROM SIVPP_Videos v LEFT JOIN SIVPP_Areas a ON a.Id = v.SIVPP_AreaId
    LEFT JOIN SIVPP_Inspecoes i ON i.Id = v.SIVPP_InspecaoId LEFT JOIN SIVPP_OrdensServicoItens oi ON oi.Id = i.SIVPP_OrdemServicoItemId
    LEFT JOIN SIVPP_OrdensServico o ON o.Id = oi.SIVPP_OrdensServicoId;
CREATE OR REPLACE VIEW SIVPP_Fotos_View AS
  SELECT f.Id, f.SIVPP_InspecaoId, f.SIVPP_IncluidoUsuarioId, f.LocalizacaoCodigo, f.ImagemNome, f.Hash, f.IncluidoDataHora, f.Imagem,
    f.Corrigida, f.Enviada, f.SubPasta, f.NomeArquivo, u.Nome AS IncluidoUsuarioNome, f.MensagemEmissaoFotoWS, o.NumeroOs,
    f.StorageArquivoChave, f.StorageEnviadoDataHora, f.NumeroFoto, f.AlteracaoExibicaoRelatorioDataHora
  FROM SIVPP_Fotos f LEFT JOIN SIVPP_Usuarios u ON u.Id = f.SIVPP_IncluidoUsuarioId
    LEFT JOIN SIVPP_Inspecoes i ON i.Id = f.SIVPP_InspecaoId LEFT JOIN SIVPP_OrdensServicoItens oi ON oi.Id = i.SIVPP_OrdemServicoItemId
    LEFT JOIN SIVPP_OrdensServico o ON o.Id = oi.SIVPP_OrdensServicoId;
-- Photos not sent yet (with the time and message of their last failed sending, if any) and the
-- company of their inspection.
CREATE OR REPLACE VIEW SIVPP_FotosPendenteEnvio_View AS
  SELECT f.FalhaEnvioDataHora, f.MensagemEmissaoFotoWS, o.Principal_EmpresasId AS EmpresaId, f.IncluidoDataHora
  FROM SIVPP_Fotos f JOIN SIVPP_Inspecoes i ON i.Id = f.SIVPP_InspecaoId
    JOIN SIVPP_OrdensServicoItens oi ON oi.Id = i.SIVPP_OrdemServicoItemId JOIN SIVPP_OrdensServico o ON o.Id = oi.SIVPP_OrdensServicoId
  WHERE NOT f.Enviada AND NOT f.Corrigida;
-- One row a position, norm that asks for it and service that configured it (ServicoId), with the
-- mandatory flag the service gave it (the position's own flag where no service configured it).
-- FotosLocalizacoesViewListInfo joins a code's rows into one.
CREATE OR REPLACE VIEW SIVPP_FotosLocalizacoes_View2 AS
  SELECT l.Codigo, IF(s.Id IS NULL, l.FotoObrigatoria, s.FotoObrigatoria) AS FotoObrigatoria, l.Descricao, l.CIV, l.CIPP, l.Descontaminacao, l.AlturaMaxima, l.LarguraMaxima, l.TamanhoMaximo,
    l.RepeteFoto, n.Norma, s.SIVPP_ServicoId AS ServicoId
  FROM SIVPP_FotosLocalizacoes l LEFT JOIN SIVPP_FotosLocalizacoesNormas n ON n.FotoCodigo = l.Codigo
    LEFT JOIN SIVPP_ServicosFotosLocalizacoes s ON s.FotoCodigo = l.Codigo;
CREATE OR REPLACE VIEW SIVPP_ServicosFotosLocalizacoes_View AS
  SELECT s.Id, s.SIVPP_ServicoId, s.FotoCodigo, s.FotoObrigatoria, s.IncluidoDataHora, s.UltimaAlteracaoDataHora, l.Descricao AS FotoNome,
    l.CIPP, l.CIV
  FROM SIVPP_ServicosFotosLocalizacoes s JOIN SIVPP_FotosLocalizacoes l ON l.Codigo = s.FotoCodigo;
CREATE OR REPLACE VIEW SIVPP_FotosLocalizacoesGruposProdutos_View AS
  SELECT f.Id, f.FotoCodigo, g.Nome AS Grupo, f.Obrigatoria, f.GrupoProdutoId
  FROM SIVPP_FotosLocalizacoesGruposProdutos f JOIN SIVPP_GruposProdutosPerigosos g ON g.Id = f.GrupoProdutoId;
CREATE OR REPLACE VIEW SIVPP_DocumentosPendenteEnvio_View AS
  SELECT d.Id, d.EmpresaId, d.InspecaoId, d.XmlSolicitacao, d.OrdemEnvio, d.ServicoRealizandoProcessamento, i.LaudoNumero,
    i.LaudoDigitoVerificador, oi.TipoServico, o.NumeroSequencialOs
  FROM SIVPP_DocumentosPendenteEnvio d LEFT JOIN SIVPP_Inspecoes i ON i.Id = d.InspecaoId
    LEFT JOIN SIVPP_OrdensServicoItens oi ON oi.Id = i.SIVPP_OrdemServicoItemId LEFT JOIN SIVPP_OrdensServico o ON o.Id = oi.SIVPP_OrdensServicoId;
-- The companies as PrincipalLibrary's UnidadeOrganizacional reads them (NotificacaoLaudoFotoPendente).
CREATE OR REPLACE VIEW Principal_UnidadesOrganizacionais AS
  SELECT Id, CpfCnpj, NomeRazaoSocial, NomeFantasia FROM Principal_Empresas;
