// Stands in for the maker's TalberiaCsla (renamed fork of OtimizaCsla): FilterParser,
// ISearchBase, NotNotifyPropertyChangeAttribute. No file imports both OtimizaCsla and
// TalberiaCsla; these reach the OtimizaCsla ones, but for ISearchBase, which OtimizaCsla's extends.
using System;

namespace TalberiaCsla
{
    public static class FilterParser
    {
        public static string Parse(string value) { return OtimizaCsla.FilterParser.Parse(value); }

        public static string Format(string filter, params object[] parameters) { return OtimizaCsla.FilterParser.Format(filter, parameters); }
    }

    // A search object: GetFilter builds the filter from the fields that are set. Every
    // OtimizaCsla search object is one too, so either kind reaches the lists that take this one.
    public interface ISearchBase
    {
        string GetFilter();
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NotNotifyPropertyChangeAttribute : Attribute
    {
    }
}
