// Stands in for the maker's TalberiaCsla (renamed fork of OtimizaCsla): FilterParser,
// ISearchBase, NotNotifyPropertyChangeAttribute. No file imports both OtimizaCsla and
// TalberiaCsla; these reach the OtimizaCsla ones.
using System;

namespace TalberiaCsla
{
    public static class FilterParser
    {
        public static string Parse(string value) { return OtimizaCsla.FilterParser.Parse(value); }

        public static string Format(string filter, params object[] parameters) { return OtimizaCsla.FilterParser.Format(filter, parameters); }
    }

    // Every TalberiaCsla search object is an OtimizaCsla one too.
    public interface ISearchBase : OtimizaCsla.ISearchBase
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NotNotifyPropertyChangeAttribute : Attribute
    {
    }
}
