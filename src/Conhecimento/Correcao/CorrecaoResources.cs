/*
 * Holds Portuguese status messages for a correction letter: awaiting CT-e authorization, awaiting
 * aquatic CT-e authorization, rejected, or waiting to be resent. Each message is a public static
 * string field.
 */
namespace SIVPP.Library.Conhecimento.Correcao
{
    public static class CorrecaoResources
    {
        public static string CartaCorrecaoAguardandoAutorizacaoCte = "Carta de Correção aguardando autorização CT-e";
        public static string CartaCorrecaoAguardandoAutorizacaoCteAquavirario = "Carta de Correção aguardando autorização CT-e Aquaviário";
        public static string CartaCorrecaoStatusRejeitada = "Carta de Correção foi Rejeitada";
        public static string CartaCorrecaoStatusErro = "Carta de Correção aguardando reenvio!";
    }

    
}
