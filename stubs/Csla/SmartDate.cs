// Stands in for CSLA .NET 3.x Csla.SmartDate: a date that may be empty, where empty means the
// minimum (or the maximum) date, with a text form in FormatString and DBNull as its DB value.
using System;

namespace Csla
{
    [Serializable]
    public struct SmartDate : IComparable
    {
        private DateTime _date;
        private bool _emptyIsMax;
        private string _format;

        public SmartDate(bool emptyIsMin)
        {
            _emptyIsMax = !emptyIsMin;
            _format = null;
            _date = emptyIsMin ? DateTime.MinValue : DateTime.MaxValue;
        }

        public SmartDate(DateTime value) : this(value, true) { }

        public SmartDate(DateTime value, bool emptyIsMin)
        {
            _emptyIsMax = !emptyIsMin;
            _format = null;
            _date = value;
        }

        public bool EmptyIsMin { get { return !_emptyIsMax; } }

        public bool IsEmpty { get { return _emptyIsMax ? _date == DateTime.MaxValue : _date == DateTime.MinValue; } }

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public string FormatString
        {
            get { return _format ?? "d"; }
            set { _format = value; }
        }

        // Empty text is the empty date; other text must parse as a date.
        public string Text
        {
            get { return IsEmpty ? string.Empty : _date.ToString(FormatString); }
            set
            {
                if (string.IsNullOrEmpty(value) || value.Trim().Length == 0)
                    _date = _emptyIsMax ? DateTime.MaxValue : DateTime.MinValue;
                else
                    _date = StringToDate(value);
            }
        }

        public object DBValue { get { return IsEmpty ? (object)DBNull.Value : _date; } }

        /// <summary>
        /// Blank text gives the minimum date, and any other text goes only through
        /// DateTime.TryParse. CSLA's SmartDate.StringToDate also accepts shortcuts such as "t", "+"
        /// and "-" for today, tomorrow and yesterday.
        /// </summary>
        public static DateTime StringToDate(string value)
        {
            if (string.IsNullOrEmpty(value) || value.Trim().Length == 0) return DateTime.MinValue;
            DateTime d;
            if (DateTime.TryParse(value, out d)) return d;
            throw new ArgumentException("O texto não é uma data válida: " + value);
        }

        public string ToString(string format)
        {
            return IsEmpty ? string.Empty : _date.ToString(format);
        }

        public override string ToString() { return Text; }

        public bool Equals(string value)
        {
            if (string.IsNullOrEmpty(value) || value.Trim().Length == 0) return IsEmpty;
            DateTime d;
            return !IsEmpty && DateTime.TryParse(value, out d) && d == _date;
        }

        public override bool Equals(object obj)
        {
            if (obj is SmartDate) return CompareTo((SmartDate)obj) == 0;
            if (obj is DateTime) return _date == (DateTime)obj;
            if (obj is string) return Equals((string)obj);
            return false;
        }

        public override int GetHashCode() { return _date.GetHashCode(); }

        public int CompareTo(SmartDate value)
        {
            if (IsEmpty && value.IsEmpty) return 0;
            return _date.CompareTo(value._date);
        }

        int IComparable.CompareTo(object obj)
        {
            if (obj is SmartDate) return CompareTo((SmartDate)obj);
            return _date.CompareTo(Convert.ToDateTime(obj));
        }

        /// <summary>
        /// Only these four comparisons against a DateTime exist in this stub. CSLA's SmartDate also
        /// defines == and !=, and comparisons with another SmartDate.
        /// </summary>
        public static bool operator >(SmartDate a, DateTime b) { return a._date > b; }
        public static bool operator <(SmartDate a, DateTime b) { return a._date < b; }
        public static bool operator >=(SmartDate a, DateTime b) { return a._date >= b; }
        public static bool operator <=(SmartDate a, DateTime b) { return a._date <= b; }
    }
}
