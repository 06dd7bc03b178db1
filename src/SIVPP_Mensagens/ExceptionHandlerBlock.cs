// The product's own SIVPP_Mensagens.ExceptionHandlerBlock (not in the first commit): turns an
// exception caught by a TryX method into its Mensagem, the same way as the common handler.
using System;
using OtimizaCoreSF;

namespace SIVPP_Mensagens
{
    public static class ExceptionHandlerBlock
    {
        public static void CatchGetBlock(Exception ex, ref Mensagem mensagem)
        {
            OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
        }

        public static void CatchNewBlock(Exception ex, ref Mensagem mensagem)
        {
            OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
        }

        public static void CatchDeleteBlock(Exception ex, ref Mensagem mensagem)
        {
            OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
        }

        public static void CatchSaveBlock(Exception ex, ref Mensagem mensagem)
        {
            OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
        }
    }
}
