// The product's own message resources (project SIVPP_Mensagens, not in the first commit): error,
// defect, title and alert texts, written from each key's name and the String.Format arguments
// its callers pass. Also the same resources under their root name `Mensagens`.
namespace SIVPP_Mensagens.ResourcesFile
{
    public class MensagemErro
    {
        protected MensagemErro() { }

        public static string ExcessoNumeroFilme => "O filme {0} não comporta as poses informadas: já possui {1} poses registradas, excedendo em {2} o limite de 36 poses.";
        public static string FalhaAoConsultar => "Falha ao consultar os dados: {0}";
        public static string Geral_FalhaNaoEsperada => "Falha não esperada em \"{0}\": {1}";
        public static string Gereal_FalhaCriarDiretorioPermissao => "Sem permissão para criar o diretório {0}: {1}";
        public static string ObjetoInvalido => "O objeto não é válido: {0}";
    }

    public class MensagemDefeito
    {
        protected MensagemDefeito() { }

        public static string FalhaAoMontarObjetoNotificacaoFotosLaudosPendentes => "Falha ao montar a notificação de fotos de laudos pendentes: {0}";
        public static string Geral_FalhaAoCriarDiretorio => "Falha ao criar o diretório {0}: {1}";
    }

    public class MensagemTitulo
    {
        protected MensagemTitulo() { }

        public static string Geral_DiretorioFalhaAoCriar => "Falha ao criar diretório";
    }

    public class MensagemAlerta
    {
        protected MensagemAlerta() { }

        public static string SIVPPExcluirLancamentosAntesDeCancelarOS => "Exclua os lançamentos da ordem de serviço antes de cancelá-la.";
        public static string SIVPPNaoExcluiLancamentoComBoletoAtivo => "{0} o título {1}{2}: existe boleto gerado e ativo para ele.";
        public static string SIVPPNaoExcluiLancamentoComNfseGerada => "Não é possível cancelar a ordem de serviço nem excluir seus lançamentos: existe NFS-e gerada para ela.";
        public static string SIVPPNaoExcluiLancamentoEmContaDeCapital => "{0} o título {1}{2} pelo SIVPP: o tipo da conta de controle do título não permite.";
    }
}

// The root name: `using Mensagens;` and `using Mensagens.ResourcesFile;` import these. No file
// imports both `Mensagens` and `SIVPP_Mensagens.ResourcesFile`, so no name is seen twice.
namespace Mensagens
{
    public class MensagemRestricao : SIVPP_Mensagens.ResourcesFile.MensagemRestricao { }
    public class MensagemErro : SIVPP_Mensagens.ResourcesFile.MensagemErro { }
    public class MensagemDefeito : SIVPP_Mensagens.ResourcesFile.MensagemDefeito { }
    public class MensagemTitulo : SIVPP_Mensagens.ResourcesFile.MensagemTitulo { }
    public class MensagemAlerta : SIVPP_Mensagens.ResourcesFile.MensagemAlerta { }
}

// EspecieTipoVeiculo.cs imports it beside SIVPP_Mensagens.ResourcesFile, so it holds no class.
namespace Mensagens.ResourcesFile { }

// The alias `using Mensagens = SIVPP_Mensagens.ResourcesFile;` (AplicadorRevestimento.cs) would
// clash with the namespace Mensagens above (CS0576); from inside SIVPP.Library.* this one is found
// first and gives the same strings.
namespace SIVPP.Mensagens
{
    public class MensagemRestricao : SIVPP_Mensagens.ResourcesFile.MensagemRestricao { }
}
