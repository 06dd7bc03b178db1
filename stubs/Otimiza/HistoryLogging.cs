// Stands in for the maker's OtimizaCsla.HistoryLogging and TalberiaCsla.HistoryLogging:
// HistoryLogBusinessBase<T> (base of NotificacaoSmtp and RecuperarSenha), the operation kinds
// a history row records (OperationTypes) and their codes (OperationTypeListValue), as
// src/Historicos reads and writes them. Written from the callers in src.
using System;
using System.Linq;
using Csla;

namespace OtimizaCsla.HistoryLogging
{
    // An editable object whose subclasses write their own insert/update/delete.
    [Serializable]
    public abstract class HistoryLogBusinessBase<T> : BusinessBase<T> where T : HistoryLogBusinessBase<T>
    {
    }

    public enum OperationTypes
    {
        Insert,
        Update,
        Delete
    }

    // Each operation's code in the Historico table's Operacao column and its text.
    public static class OperationTypeListValue
    {
        private static readonly string[] Chaves = { "I", "A", "E" };
        private static readonly string[] Valores = { "Inclusão", "Alteração", "Exclusão" };

        public static string GetKey(OperationTypes operacao) { return Chaves[(int)operacao]; }

        public static string GetValue(OperationTypes operacao) { return Valores[(int)operacao]; }

        // From the code (or the enum name); another text is an ArgumentException.
        public static OperationTypes GetEnum(string chave)
        {
            int i = Array.FindIndex(Chaves, c => string.Equals(c, chave, StringComparison.OrdinalIgnoreCase));
            if (i >= 0)
                return (OperationTypes)i;
            return (OperationTypes)Enum.Parse(typeof(OperationTypes), chave, true);
        }
    }
}

namespace TalberiaCsla.HistoryLogging
{
    [Serializable]
    public abstract class HistoryLogBusinessBase<T> : BusinessBase<T> where T : HistoryLogBusinessBase<T>
    {
    }

    // Same members and codes as OtimizaCsla.HistoryLogging.OperationTypes.
    public enum OperationTypes
    {
        Insert = OtimizaCsla.HistoryLogging.OperationTypes.Insert,
        Update = OtimizaCsla.HistoryLogging.OperationTypes.Update,
        Delete = OtimizaCsla.HistoryLogging.OperationTypes.Delete
    }

    public static class OperationTypeListValue
    {
        public static string GetKey(OperationTypes operacao) { return OtimizaCsla.HistoryLogging.OperationTypeListValue.GetKey((OtimizaCsla.HistoryLogging.OperationTypes)operacao); }

        public static string GetValue(OperationTypes operacao) { return OtimizaCsla.HistoryLogging.OperationTypeListValue.GetValue((OtimizaCsla.HistoryLogging.OperationTypes)operacao); }

        public static OperationTypes GetEnum(string chave) { return (OperationTypes)OtimizaCsla.HistoryLogging.OperationTypeListValue.GetEnum(chave); }
    }
}
