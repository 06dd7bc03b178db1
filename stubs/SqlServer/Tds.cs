// Stand-in for Microsoft SQL Server (part of stubs/SqlServer): the TDS token stream — token writer,
// TYPE_INFO and values read from RPC parameters and written in result sets and output parameters,
// MariaDB result sets as SQL Server result sets, MariaDB errors as SQL Server errors.
using System.Globalization;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

/// <summary>Little-endian token writer.</summary>
class W
{
    /// <summary>
    /// Every result-set column written by this stub reports this one collation, while SQL Server
    /// reports each column's own collation.
    /// </summary>
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
    readonly MemoryStream ms = new();
    public byte[] ToArray() => ms.ToArray();
    public void B(byte b) => ms.WriteByte(b);
    public void Bytes(byte[] b) => ms.Write(b);
    public void U16(int v) => Bytes(BitConverter.GetBytes((ushort)v));
    public void BE16(int v) { B((byte)(v >> 8)); B((byte)v); }
    public void I32(int v) => Bytes(BitConverter.GetBytes(v));
    public void U32(uint v) => Bytes(BitConverter.GetBytes(v));
    public void I64(long v) => Bytes(BitConverter.GetBytes(v));
    public void BVarChar(string s) { B((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    /// <summary>A token with a USHORT length before its body.</summary>
    public void Token(byte token, Action<W> body)
    {
        var t = new W();
        body(t);
        var b = t.ToArray();
        B(token); U16(b.Length); Bytes(b);
    }

    public void EnvChange(byte type, string now, string old) => Token(0xE3, t => { t.B(type); t.BVarChar(now); t.BVarChar(old); });
    public void Done(byte token, int status, int cmd, long count) { B(token); U16(status); U16(cmd); I64(count); }
    public void Error(int number, string message, byte severity = 16) =>
        Token(0xAA, t => { t.I32(number); t.B(1); t.B(severity); t.UsVarChar(message); t.BVarChar("SIVPP"); t.BVarChar(""); t.I32(1); });
}

/// <summary>A TDS TYPE_INFO (type, max length, precision, scale) and how its values are encoded.</summary>
class TypeInfo
{
    public byte Type; public int Len; public byte Prec, Scale; public byte[] Coll = W.Collation;
    bool Plp => Len == 0xFFFF && Type is 0xE7 or 0xEF or 0xA7 or 0xAF or 0xA5 or 0xAD;
    bool Unicode => Type is 0xE7 or 0xEF or 0x63;
    static readonly Encoding Ansi = Encoding.GetEncoding(1252);
    static readonly DateTime Day0 = new(1900, 1, 1);

    public static TypeInfo Read(BinaryReader r)
    {
        var t = new TypeInfo { Type = r.ReadByte() };
        switch (t.Type)
        {
            case 0x30: case 0x32: t.Len = 1; break;                       // tinyint, bit
            case 0x34: t.Len = 2; break;                                  // smallint
            case 0x38: case 0x3B: case 0x7A: case 0x3A: t.Len = 4; break; // int, real, smallmoney, smalldatetime
            case 0x7F: case 0x3E: case 0x3C: case 0x3D: t.Len = 8; break; // bigint, float, money, datetime
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: t.Len = r.ReadByte(); break;
            case 0x6A: case 0x6C: t.Len = r.ReadByte(); t.Prec = r.ReadByte(); t.Scale = r.ReadByte(); break;
            case 0x28: break;                                             // date
            case 0x29: case 0x2A: case 0x2B: t.Scale = r.ReadByte(); break; // time, datetime2, datetimeoffset
            case 0xA7: case 0xAF: case 0xE7: case 0xEF: t.Len = r.ReadUInt16(); t.Coll = r.ReadBytes(5); break;
            case 0xA5: case 0xAD: t.Len = r.ReadUInt16(); break;
            case 0x23: case 0x63: t.Len = r.ReadInt32(); t.Coll = r.ReadBytes(5); break; // text, ntext
            case 0x22: t.Len = r.ReadInt32(); break;                      // image
            default: throw new NotSupportedException($"TDS type 0x{t.Type:X2}");
        }
        return t;
    }

    public void Write(W o)
    {
        o.B(Type);
        switch (Type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: o.B((byte)Len); break;
            case 0x6A: case 0x6C: o.B((byte)Len); o.B(Prec); o.B(Scale); break;
            case 0x29: case 0x2A: case 0x2B: o.B(Scale); break;
            case 0xA7: case 0xAF: case 0xE7: case 0xEF: o.U16(Len); o.Bytes(Coll); break;
            case 0xA5: case 0xAD: o.U16(Len); break;
            case 0x23: case 0x63: o.I32(Len); o.Bytes(Coll); break;
            case 0x22: o.I32(Len); break;
        }
    }

    public object ReadValue(BinaryReader r)
    {
        int n;
        switch (Type)
        {
            case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD:
                byte[] data;
                if (Plp)
                {
                    if (r.ReadUInt64() == ulong.MaxValue) return DBNull.Value;
                    var ms = new MemoryStream();
                    for (uint c; (c = r.ReadUInt32()) != 0;) ms.Write(r.ReadBytes((int)c));
                    data = ms.ToArray();
                }
                else
                {
                    if ((n = r.ReadUInt16()) == 0xFFFF) return DBNull.Value;
                    data = r.ReadBytes(n);
                }
                return Type is 0xA5 or 0xAD ? data : (Unicode ? Encoding.Unicode : Ansi).GetString(data);
            case 0x23: case 0x63: case 0x22:
                if ((n = r.ReadInt32()) < 0) return DBNull.Value;
                var d = r.ReadBytes(n);
                return Type == 0x22 ? d : (Unicode ? Encoding.Unicode : Ansi).GetString(d);
        }
        n = Type is 0x26 or 0x68 or 0x6D or 0x6E or 0x6F or 0x24 or 0x6A or 0x6C or 0x28 or 0x29 or 0x2A or 0x2B ? r.ReadByte() : Len;
        if (n == 0) return DBNull.Value;
        var b = r.ReadBytes(n);
        switch (Type)
        {
            case 0x24: return new Guid(b);
            case 0x68: case 0x32: return b[0] != 0;
            case 0x26: case 0x30: case 0x34: case 0x38: case 0x7F:
                return n switch { 1 => b[0], 2 => BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => (object)BitConverter.ToInt64(b) };
            case 0x6D: case 0x3E: case 0x3B: return n == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
            case 0x6E: case 0x3C: case 0x7A:
                return n == 4 ? BitConverter.ToInt32(b) / 10000m : (((long)BitConverter.ToInt32(b) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m;
            case 0x6F: case 0x3D: case 0x3A:
                return n == 4 ? Day0.AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2))
                    : Day0.AddDays(BitConverter.ToInt32(b)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) * 1e7 / 300));
            case 0x6A: case 0x6C:
                var m = new byte[12];
                Array.Copy(b, 1, m, 0, Math.Min(12, n - 1));
                return new decimal(BitConverter.ToInt32(m), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), b[0] == 0, Scale);
            case 0x28: return DateTime.MinValue.AddDays(b[0] | b[1] << 8 | b[2] << 16);
            default: // time, datetime2, datetimeoffset: time in 10^-scale seconds, then days since 0001-01-01
                int tn = Type == 0x29 ? n : Type == 0x2A ? n - 3 : n - 5;
                long units = 0;
                for (int i = tn - 1; i >= 0; i--) units = units << 8 | b[i];
                var time = TimeSpan.FromTicks(units * (long)Math.Pow(10, 7 - Scale));
                return Type == 0x29 ? time : DateTime.MinValue.AddDays(b[tn] | b[tn + 1] << 8 | b[tn + 2] << 16) + time;
        }
    }

    public void WriteValue(W o, object v)
    {
        bool none = v is null or DBNull;
        switch (Type)
        {
            case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD:
                var data = none ? null : Type is 0xA5 or 0xAD ? (v as byte[] ?? Encoding.UTF8.GetBytes(Str(v))) : (Unicode ? Encoding.Unicode : Ansi).GetBytes(Str(v));
                if (Plp)
                {
                    if (none) { o.I64(-1); return; }
                    o.I64(data.Length);
                    if (data.Length > 0) { o.I32(data.Length); o.Bytes(data); }
                    o.I32(0);
                }
                else if (none) o.U16(0xFFFF);
                else { o.U16(data.Length); o.Bytes(data); }
                return;
        }
        if (none) { o.B(0); return; }
        o.B((byte)Len);
        switch (Type)
        {
            case 0x24: o.Bytes(v is Guid g ? g.ToByteArray() : Guid.Parse(Str(v)).ToByteArray()); break;
            case 0x68: o.B((byte)(v is bool f ? (f ? 1 : 0) : Convert.ToInt64(v) != 0 ? 1 : 0)); break;
            case 0x26:
                long x = Convert.ToInt64(v is string || v is byte[] ? Str(v) : v, CultureInfo.InvariantCulture);
                if (Len == 1) o.B((byte)x); else if (Len == 2) o.U16((int)x); else if (Len == 4) o.I32((int)x); else o.I64(x);
                break;
            case 0x6D:
                double dbl = Convert.ToDouble(v is byte[] ? Str(v) : v, CultureInfo.InvariantCulture);
                if (Len == 4) o.Bytes(BitConverter.GetBytes((float)dbl)); else o.Bytes(BitConverter.GetBytes(dbl));
                break;
            case 0x6E:
                long money = (long)Math.Round(Dec(v) * 10000m);
                if (Len == 4) o.I32((int)money); else { o.I32((int)(money >> 32)); o.U32((uint)money); }
                break;
            case 0x6F:
                var dt = v is DateTime d ? d : DateTime.Parse(Str(v), CultureInfo.InvariantCulture);
                int days = (dt.Date - Day0).Days;
                long t300 = (long)Math.Round(dt.TimeOfDay.Ticks * 300 / 1e7);
                if (t300 >= 25920000) { days++; t300 = 0; }
                if (Len == 4) { o.U16(days); o.U16((int)dt.TimeOfDay.TotalMinutes); } else { o.I32(days); o.U32((uint)t300); }
                break;
            case 0x6A: case 0x6C:
                var bits = decimal.GetBits(Dec(v));
                var mag = new BigInteger(new[] { bits[0], bits[1], bits[2] }.SelectMany(BitConverter.GetBytes).ToArray(), true);
                int scale = (bits[3] >> 16) & 0xFF;
                if (scale < Scale) mag *= BigInteger.Pow(10, Scale - scale);
                else if (scale > Scale) { var div = BigInteger.Pow(10, scale - Scale); mag = (mag + div / 2) / div; }
                o.B((byte)(bits[3] < 0 ? 0 : 1));
                var mb = mag.ToByteArray(true, false);
                var padded = new byte[Len - 1];
                Array.Copy(mb, padded, Math.Min(mb.Length, padded.Length));
                o.Bytes(padded);
                break;
            default: throw new NotSupportedException($"writing TDS type 0x{Type:X2}");
        }
    }

    static string Str(object v) => v switch
    {
        byte[] b => Encoding.UTF8.GetString(b),
        DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff"),
        bool f => f ? "1" : "0",
        _ => Convert.ToString(v, CultureInfo.InvariantCulture)
    };

    static decimal Dec(object v) => v is string || v is byte[] ? decimal.Parse(Str(v), CultureInfo.InvariantCulture) : Convert.ToDecimal(v);
}

static class Tds
{
    /// <summary>Writes the current MariaDB result set as COLMETADATA, ROWs and a done token. Types:
    /// Guid → uniqueidentifier, bool → bit, sbyte → bit (a BOOLEAN that went through an expression, which MariaDB
    /// gives as signed TINYINT(4); the schema's tinyints are unsigned), byte → tinyint, other integers → int when
    /// every value of the column fits, else bigint (so COUNT(*) arrives as int), decimal → decimal(p,s),
    /// float/double → float, DateTime → datetime, byte[] → varbinary(8000) or varbinary(max),
    /// everything else → nvarchar(4000) or nvarchar(max) (by the longest value).</summary>
    public static void ResultSet(MySqlDataReader r, W o, byte done)
    {
        int n = r.FieldCount;
        var rows = new List<object[]>();
        while (r.Read()) { var a = new object[n]; r.GetValues(a); rows.Add(a); }
        var schema = r.GetColumnSchema();
        var types = new TypeInfo[n];
        for (int i = 0; i < n; i++)
        {
            var values = rows.Select(x => x[i]).Where(x => x is not DBNull).ToList();
            var ft = r.GetFieldType(i);
            // Column types are picked from the .NET field type and the values of this particular
            // result. The same query can therefore come back as int one time and bigint another,
            // or as nvarchar(max) only when a long value is present, whereas SQL Server types
            // follow the declared columns.
            bool FitsInt() => values.All(x => Convert.ToDecimal(x) is >= int.MinValue and <= int.MaxValue);
            types[i] = ft == typeof(Guid) ? new TypeInfo { Type = 0x24, Len = 16 }
                : ft == typeof(bool) || ft == typeof(sbyte) ? new TypeInfo { Type = 0x68, Len = 1 }
                : ft == typeof(byte) ? new TypeInfo { Type = 0x26, Len = 1 }
                : ft == typeof(short) || ft == typeof(ushort) || ft == typeof(int) || ft == typeof(uint) || ft == typeof(long) || ft == typeof(ulong)
                    ? new TypeInfo { Type = 0x26, Len = FitsInt() ? 4 : 8 }
                : ft == typeof(decimal) ? new TypeInfo { Type = 0x6A, Len = 17, Scale = (byte)Math.Min(38, schema[i].NumericScale ?? 0), Prec = (byte)Math.Clamp(schema[i].NumericPrecision ?? 38, Math.Max(1, schema[i].NumericScale ?? 0), 38) }
                : ft == typeof(float) || ft == typeof(double) ? new TypeInfo { Type = 0x6D, Len = 8 }
                : ft == typeof(DateTime) ? new TypeInfo { Type = 0x6F, Len = 8 }
                : ft == typeof(byte[]) ? new TypeInfo { Type = 0xA5, Len = values.All(x => ((byte[])x).Length <= 8000) ? 8000 : 0xFFFF }
                : new TypeInfo { Type = 0xE7, Len = values.All(x => Convert.ToString(x, CultureInfo.InvariantCulture).Length <= 4000) ? 8000 : 0xFFFF };
        }
        Write(o, Enumerable.Range(0, n).Select(r.GetName).ToArray(), types, rows, done);
    }

    public static void Write(W o, string[] names, TypeInfo[] types, List<object[]> rows, byte done)
    {
        o.B(0x81); o.U16(names.Length);
        for (int i = 0; i < names.Length; i++) { o.I32(0); o.U16(1); types[i].Write(o); o.BVarChar(names[i]); }
        foreach (var row in rows)
        {
            o.B(0xD1);
            for (int i = 0; i < names.Length; i++) types[i].WriteValue(o, row[i]);
        }
        o.Done(done, 0x0011, 0xC1, rows.Count);
    }
}

static class Errors
{
    /// <summary>MariaDB error → SQL Server error number and message: SIGNAL '45000' → 50000 with its text;
    /// duplicate key → 2601 (2627 for the primary key) naming the index; foreign key → 547 naming the constraint.</summary>
    public static (int, string) Map(MySqlException e, MySqlConnection db)
    {
        if (e.Number == 1644 && e.SqlState == "45000") return (50000, e.Message);
        var m = Regex.Match(e.Message, @"Duplicate entry '(.*)' for key '([^']+)'");
        if (e.Number == 1062 && m.Success)
        {
            string key = m.Groups[2].Value, table;
            var q = new MySqlCommand("SELECT TABLE_NAME FROM information_schema.STATISTICS WHERE TABLE_SCHEMA = DATABASE() AND INDEX_NAME = @k LIMIT 1", db);
            q.Parameters.AddWithValue("@k", key);
            try { table = Convert.ToString(q.ExecuteScalar()); } catch (MySqlException) { table = ""; }
            return key == "PRIMARY"
                ? (2627, $"Violation of PRIMARY KEY constraint '{key}'. Cannot insert duplicate key in object 'dbo.{table}'. The duplicate key value is ({m.Groups[1].Value}).")
                : (2601, $"Cannot insert duplicate key row in object 'dbo.{table}' with unique index '{key}'. The duplicate key value is ({m.Groups[1].Value}).");
        }
        m = Regex.Match(e.Message, @"\(`([^`]*)`\.`([^`]*)`, CONSTRAINT `([^`]*)` FOREIGN KEY \(`([^`]*)`\) REFERENCES `([^`]*)` \(`([^`]*)`\)");
        // The 547 message names a DELETE for error 1451 and an INSERT for error 1452, even when an
        // UPDATE caused the conflict, where SQL Server names the statement that actually ran.
        if (e.Number == 1451 && m.Success)
            return (547, $"The DELETE statement conflicted with the REFERENCE constraint \"{m.Groups[3].Value}\". The conflict occurred in database \"{m.Groups[1].Value}\", table \"dbo.{m.Groups[2].Value}\", column '{m.Groups[4].Value}'.");
        if (e.Number == 1452 && m.Success)
            return (547, $"The INSERT statement conflicted with the FOREIGN KEY constraint \"{m.Groups[3].Value}\". The conflict occurred in database \"{m.Groups[1].Value}\", table \"dbo.{m.Groups[5].Value}\", column '{m.Groups[6].Value}'.");
        // Errors outside these mappings keep MariaDB's own number and text, which are not SQL
        // Server error numbers.
        return (e.Number, e.Message);
    }
}
