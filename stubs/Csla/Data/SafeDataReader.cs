// Stands in for CSLA .NET 3.x Csla.Data.SafeDataReader (customised fork with GetSmartDate(name,
// emptyIsMin, DateTimeKind)): wraps a data reader and turns NULL into empty values.
using System;
using System.Data;

namespace Csla.Data
{
    public class SafeDataReader : IDisposable
    {
        private IDataReader _reader;

        public SafeDataReader(IDataReader dataReader) { _reader = dataReader; }

        /// <summary>
        /// A NULL column comes back here as DBNull.Value, unlike CSLA's SafeDataReader, whose
        /// indexer gives null.
        /// </summary>
        public object this[string name] { get { return _reader[name]; } }

        public bool Read() { return _reader.Read(); }
        public bool NextResult() { return _reader.NextResult(); }
        private int GetOrdinal(string name) { return _reader.GetOrdinal(name); }

        public string GetString(int i) { return _reader.IsDBNull(i) ? string.Empty : _reader.GetString(i); }
        public string GetString(string name) { return GetString(GetOrdinal(name)); }

        public Guid GetGuid(int i) { return _reader.IsDBNull(i) ? Guid.Empty : _reader.GetGuid(i); }
        public Guid GetGuid(string name) { return GetGuid(GetOrdinal(name)); }

        public bool GetBoolean(int i) { return !_reader.IsDBNull(i) && _reader.GetBoolean(i); }
        public bool GetBoolean(string name) { return GetBoolean(GetOrdinal(name)); }

        public byte GetByte(int i) { return _reader.IsDBNull(i) ? (byte)0 : _reader.GetByte(i); }
        public byte GetByte(string name) { return GetByte(GetOrdinal(name)); }

        public int GetInt32(int i) { return _reader.IsDBNull(i) ? 0 : _reader.GetInt32(i); }
        public int GetInt32(string name) { return GetInt32(GetOrdinal(name)); }

        public decimal GetDecimal(int i) { return _reader.IsDBNull(i) ? 0 : _reader.GetDecimal(i); }
        public decimal GetDecimal(string name) { return GetDecimal(GetOrdinal(name)); }

        public double GetDouble(int i) { return _reader.IsDBNull(i) ? 0 : _reader.GetDouble(i); }
        public double GetDouble(string name) { return GetDouble(GetOrdinal(name)); }

        public DateTime GetDateTime(int i) { return _reader.IsDBNull(i) ? DateTime.MinValue : _reader.GetDateTime(i); }
        public DateTime GetDateTime(string name) { return GetDateTime(GetOrdinal(name)); }

        public SmartDate GetSmartDate(string name, bool minIsEmpty)
        {
            int i = GetOrdinal(name);
            return _reader.IsDBNull(i) ? new SmartDate(minIsEmpty) : new SmartDate(_reader.GetDateTime(i), minIsEmpty);
        }

        // The date read is given the kind asked for (the database keeps no kind).
        public SmartDate GetSmartDate(string name, bool minIsEmpty, DateTimeKind kind)
        {
            int i = GetOrdinal(name);
            return _reader.IsDBNull(i) ? new SmartDate(minIsEmpty)
                : new SmartDate(DateTime.SpecifyKind(_reader.GetDateTime(i), kind), minIsEmpty);
        }

        public void Dispose() { _reader.Dispose(); }
    }
}
