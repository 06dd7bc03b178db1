// Stands in for the maker's OtimizaCoreSF and TalberiaCoreSF (its renamed fork): Mensagem (the
// outcome every Try* method returns), ExceptionHandlerBlock (turns the exception a Try* method
// caught into that Mensagem) and the message texts MensagemErroSF / MensagemDefeitoSF.
// Written from the callers in src. No file imports both namespaces; Mensagem is written once in
// TalberiaCoreSF and OtimizaCoreSF.Mensagem derives from it (values only flow Otimiza -> Talberia).
using System;
using System.Reflection;

namespace OtimizaCoreSF
{
    // The TalberiaCoreSF.Mensagem of this fork: every OtimizaCoreSF.Mensagem is one, so what
    // an Otimiza method returns can be kept where a TalberiaCoreSF.Mensagem is declared.
    [Serializable]
    public class Mensagem : TalberiaCoreSF.Mensagem
    {
        public Mensagem() { }
        public Mensagem(string descricao) : base(descricao) { }
        public Mensagem(string descricao, Exception exception) : base(descricao, exception) { }
    }

    // Each Catch*Block replaces the Mensagem with a failure that tells the operation and the
    // cause (the exception inside the reflection wrappers) and carries that cause.
    public static class ExceptionHandlerBlock
    {
        public static void CatchGetBlock(Exception ex, ref Mensagem mensagem) { mensagem = Falha(MensagemDefeitoSF.FalhaAoConsultar, ex); }
        public static void CatchNewBlock(Exception ex, ref Mensagem mensagem) { mensagem = Falha(MensagemDefeitoSF.FalhaAoCriar, ex); }
        public static void CatchDeleteBlock(Exception ex, ref Mensagem mensagem) { mensagem = Falha(MensagemDefeitoSF.FalhaAoExcluir, ex); }
        public static void CatchSaveBlock(Exception ex, ref Mensagem mensagem) { mensagem = Falha(MensagemDefeitoSF.FalhaAoSalvar, ex); }

        // The same for callers that pass an out variable (a ref and an out overload cannot share
        // one signature, so these are generic).
        public static void CatchGetBlock<T>(Exception ex, out T mensagem) where T : Mensagem { mensagem = (T)Falha(MensagemDefeitoSF.FalhaAoConsultar, ex); }
        public static void CatchNewBlock<T>(Exception ex, out T mensagem) where T : Mensagem { mensagem = (T)Falha(MensagemDefeitoSF.FalhaAoCriar, ex); }
        public static void CatchDeleteBlock<T>(Exception ex, out T mensagem) where T : Mensagem { mensagem = (T)Falha(MensagemDefeitoSF.FalhaAoExcluir, ex); }
        public static void CatchSaveBlock<T>(Exception ex, out T mensagem) where T : Mensagem { mensagem = (T)Falha(MensagemDefeitoSF.FalhaAoSalvar, ex); }

        private static Mensagem Falha(string operacao, Exception ex)
        {
            Exception causa = Causa(ex);
            return new Mensagem(string.Format(operacao, causa.Message), causa);
        }

        internal static Exception Causa(Exception ex)
        {
            while (ex is TargetInvocationException && ex.InnerException != null)
                ex = ex.InnerException;
            return ex;
        }
    }

    public static class MensagemErroSF
    {
        // {0}: the broken rules.
        public static string ObjetoNaoValido { get { return "O registro não é válido:" + Environment.NewLine + "{0}"; } }
        // {0}: the object's type name.
        public static string RegistroNaoEncontrado { get { return "Registro de {0} não encontrado."; } }
    }

    public static class MensagemDefeitoSF
    {
        // {0}: the stack trace.
        public static string ArgumentoNulo { get { return "Argumento nulo recebido." + Environment.NewLine + "{0}"; } }
        // {0}: the cause's message.
        public static string FalhaAoConsultar { get { return "Falha ao consultar o registro: {0}"; } }
        public static string FalhaAoCriar { get { return "Falha ao criar o registro: {0}"; } }
        public static string FalhaAoExcluir { get { return "Falha ao excluir o registro: {0}"; } }
        public static string FalhaAoSalvar { get { return "Falha ao salvar o registro: {0}"; } }
    }
}

namespace TalberiaCoreSF
{
    public enum MensagemTipo
    {
        Sucesso,
        Erro,
        Defeito
    }

    // new Mensagem() is a success; new Mensagem(descricao) an error; new Mensagem(descricao,
    // exception) a defect that carries the exception (and its stack trace).
    [Serializable]
    public class Mensagem
    {
        public Mensagem()
        {
            Sucesso = true;
            Descricao = string.Empty;
        }

        public Mensagem(string descricao) : this(descricao, null)
        {
        }

        public Mensagem(string descricao, Exception exception)
        {
            Descricao = descricao;
            Exception = exception;
            MensagemTipo = exception == null ? MensagemTipo.Erro : MensagemTipo.Defeito;
        }

        public bool Sucesso { get; private set; }
        public string Descricao { get; private set; }
        public Exception Exception { get; private set; }
        public MensagemTipo MensagemTipo { get; private set; }

        public string StackTrace
        {
            get { return Exception == null ? string.Empty : Exception.StackTrace ?? string.Empty; }
        }
    }

    public static class ExceptionHandlerBlock
    {
        public static void CatchGetBlock(Exception ex, ref Mensagem mensagem) { mensagem = Falha(OtimizaCoreSF.MensagemDefeitoSF.FalhaAoConsultar, ex); }
        public static void CatchNewBlock(Exception ex, ref Mensagem mensagem) { mensagem = Falha(OtimizaCoreSF.MensagemDefeitoSF.FalhaAoCriar, ex); }
        public static void CatchDeleteBlock(Exception ex, ref Mensagem mensagem) { mensagem = Falha(OtimizaCoreSF.MensagemDefeitoSF.FalhaAoExcluir, ex); }
        public static void CatchSaveBlock(Exception ex, ref Mensagem mensagem) { mensagem = Falha(OtimizaCoreSF.MensagemDefeitoSF.FalhaAoSalvar, ex); }

        private static Mensagem Falha(string operacao, Exception ex)
        {
            Exception causa = OtimizaCoreSF.ExceptionHandlerBlock.Causa(ex);
            return new Mensagem(string.Format(operacao, causa.Message), causa);
        }
    }

    public static class MensagemErroSF
    {
        public static string ObjetoNaoValido { get { return OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido; } }
        public static string RegistroNaoEncontrado { get { return OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado; } }
    }

    public static class MensagemDefeitoSF
    {
        public static string ArgumentoNulo { get { return OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo; } }
    }
}
