// Stand-in for Microsoft SQL Server: a TDS 7.4 listener on 127.0.0.1 that speaks what Mono's
// System.Data.SqlClient sends (PRELOGIN without encryption, LOGIN7, SQL batches, RPC calls of stored
// procedures and sp_executesql, transaction manager requests, attention) and hands every request to
// MariaDB through MySqlConnector: one MariaDB connection per client connection, the LOGIN7 database
// name selecting the MariaDB database. T-SQL shapes MariaDB lacks are rewritten (TSql.cs); result sets,
// output parameters and errors go back as SQL Server would send them (Tds.cs).
// Settings: SQLSERVER_PORT (default 14330), SIVPP_MARIADB (MySqlConnector connection string, default
// Server=127.0.0.1;Port=3307;User ID=root).
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
var port = int.Parse(Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "14330");
var maria = Environment.GetEnvironmentVariable("SIVPP_MARIADB")
    ?? "Server=127.0.0.1;Port=3307;User ID=root"; // GuidFormat=Char36, AllowUserVariables, ConvertZeroDateTime are added at login
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"listening on 127.0.0.1:{port}");
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => new Session(client, maria).Run());
}

/// <summary>One client connection: TDS messages in, MariaDB calls, TDS token streams out.</summary>
class Session(TcpClient client, string maria)
{
    readonly Stream net = client.GetStream();
    MySqlConnection db;
    int packetSize = 4096;
    long transaction;
    bool inTransaction;
    string bulkTable;
    // Each procedure's parameters (name, mode), as information_schema gives them.
    readonly Dictionary<string, List<(string Name, string Mode)>> formals = new(StringComparer.OrdinalIgnoreCase);

    public void Run()
    {
        try
        {
            byte[] payload;
            while ((payload = ReadMessage(out var type, out var status)) != null)
            {
                var o = new W();
                // On a reset-connection flag this stub only rolls back an open MariaDB
                // transaction, while SQL Server's connection reset also clears other session
                // state, such as temporary tables and SET options.
                if ((status & 0x18) != 0 && inTransaction) // RESETCONNECTION of a pooled connection: SQL Server ends its transaction
                {
                    new MySqlCommand("ROLLBACK", db).ExecuteNonQuery();
                    inTransaction = false;
                }
                try
                {
                    switch (type)
                    {
                        case 0x12: o.Bytes(PreloginReply()); break;
                        case 0x10: Login(payload, o); break;
                        case 0x01: Batch(Encoding.Unicode.GetString(payload, Headers(payload), payload.Length - Headers(payload)), o); break;
                        case 0x03: Rpc(payload, o); break;
                        case 0x0E: TransactionRequest(payload, o); break;
                        case 0x07: BulkLoad(payload, o); break;
                        // The attention is answered with a DONE carrying the attention flag only
                        // after the previous request has finished, because requests are handled
                        // one at a time; SQL Server cancels the request that is running.
                        case 0x06: o.Done(0xFD, 0x0020, 0, 0); break;
                        default: throw new NotSupportedException($"request type 0x{type:X2}");
                    }
                }
                catch (Exception e) when (e is not IOException and not SocketException)
                {
                    Console.Error.WriteLine(e);
                    o = new W();
                    // Failures inside this stub come back as error number 0 with the stub's own
                    // text, not as a SQL Server error number.
                    o.Error(0, "stand-in: " + e.Message);
                    o.Done(0xFD, 0x0002, 0, 0);
                }
                Send(0x04, o.ToArray());
            }
        }
        catch (Exception e) when (e is IOException or SocketException or EndOfStreamException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally { db?.Dispose(); client.Dispose(); }
    }

    // ---- packets ----
    byte[] ReadMessage(out byte type, out byte status)
    {
        var ms = new MemoryStream();
        var h = new byte[8];
        type = status = 0;
        while (true)
        {
            if (!Fill(h)) return null;
            if (ms.Length == 0) status = h[1];
            type = h[0];
            var body = new byte[((h[2] << 8) | h[3]) - 8];
            if (!Fill(body)) return null;
            ms.Write(body);
            if ((h[1] & 1) != 0) return ms.ToArray();
        }
    }

    bool Fill(byte[] b)
    {
        for (int n = 0, k; n < b.Length; n += k)
            if ((k = net.Read(b, n, b.Length - n)) == 0) return false;
        return true;
    }

    void Send(byte type, byte[] data)
    {
        int chunk = packetSize - 8, id = 1;
        for (int at = 0; ; at += chunk)
        {
            int n = Math.Min(chunk, data.Length - at);
            bool last = at + n >= data.Length;
            var p = new byte[n + 8];
            p[0] = type; p[1] = (byte)(last ? 1 : 0); p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
            p[5] = 0x33; p[6] = (byte)id++;
            Array.Copy(data, at, p, 8, n);
            net.Write(p);
            if (last) break;
        }
    }

    static int Headers(byte[] p) => BitConverter.ToInt32(p, 0); // ALL_HEADERS total length

    // ---- PRELOGIN / LOGIN7 ----
    static byte[] PreloginReply()
    {
        // options: VERSION, ENCRYPTION (NOT_SUP), INSTOPT, THREADID, MARS, terminator
        byte[][] values = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
        // The reply offers no encryption whatever the client asks, so the session stays in clear
        // text, while SQL Server can negotiate TLS at this step.
        var o = new W();
        int at = values.Length * 5 + 1;
        for (int i = 0; i < values.Length; i++) { o.B((byte)i); o.BE16(at); o.BE16(values[i].Length); at += values[i].Length; }
        o.B(0xFF);
        foreach (var v in values) o.Bytes(v);
        return o.ToArray();
    }

    void Login(byte[] p, W o)
    {
        // Only the packet size and the database name are read from LOGIN7. The user name and
        // password are never checked, so any login succeeds once MariaDB opens the database,
        // whereas SQL Server authenticates the login.
        packetSize = BitConverter.ToInt32(p, 8);
        string database = Encoding.Unicode.GetString(p, BitConverter.ToUInt16(p, 68), BitConverter.ToUInt16(p, 70) * 2);
        try
        {
            db = new MySqlConnection(new MySqlConnectionStringBuilder(maria)
            { Database = database, GuidFormat = MySqlGuidFormat.Char36, AllowUserVariables = true, ConvertZeroDateTime = true, CharacterSet = "utf8mb4", NoBackslashEscapes = true }.ConnectionString);
            db.Open();
        }
        catch (MySqlException e)
        {
            o.Error(4060, $"Cannot open database \"{database}\" requested by the login. The login failed. ({e.Message})", 20);
            o.Done(0xFD, 0x0002, 0, 0);
            return;
        }
        // The previous database in this change notice is always master, and the server version in
        // the login acknowledgement below is a fixed value whatever MariaDB runs.
        o.EnvChange(1, database, "master");
        o.Token(0xE3, t => { t.B(7); t.B(5); t.Bytes(W.Collation); t.B(0); });
        o.Token(0xAD, t => { t.B(1); t.Bytes(new byte[] { 0x74, 0, 0, 4 }); t.BVarChar("Microsoft SQL Server"); t.Bytes(new byte[] { 15, 0, 0x07, 0xD0 }); });
        o.EnvChange(4, packetSize.ToString(), packetSize.ToString());
        o.Done(0xFD, 0, 0, 0);
    }

    // ---- requests ----
    void Batch(string sql, W o)
    {
        var bulk = Regex.Match(sql, @"^select @@trancount; SET FMTONLY ON select \* from (.+?) SET FMTONLY OFF|^insert bulk (\S+)", RegexOptions.IgnoreCase);
        if (bulk.Success) { BulkStart(TSql.Rewrite(bulk.Groups[1].Value + bulk.Groups[2].Value).Trim('`'), bulk.Groups[1].Success, o); return; }
        // SQL Server's CREATE/DROP TABLE join the client transaction; MariaDB's commit it, except for temporary tables
        if (Execute(new MySqlCommand(TSql.Rewrite(inTransaction ? Regex.Replace(sql, @"^\s*(CREATE|DROP)\s+TABLE\b", "$1 TEMPORARY TABLE", RegexOptions.IgnoreCase) : sql), db), o, 0xFD, sql)) o.Done(0xFD, 0, 0, 0);
    }

    void TransactionRequest(byte[] p, W o)
    {
        // Kind 5 starts a transaction and kind 7 commits; this stub ends every other request kind,
        // savepoints included, with ROLLBACK, while SQL Server handles those kinds separately.
        int kind = BitConverter.ToUInt16(p, Headers(p));
        var old = BitConverter.GetBytes(transaction);
        if (kind == 5) new MySqlCommand("START TRANSACTION", db).ExecuteNonQuery();
        else new MySqlCommand(kind == 7 ? "COMMIT" : "ROLLBACK", db).ExecuteNonQuery();
        if (kind == 5) transaction++;
        inTransaction = kind == 5;
        o.Token(0xE3, t =>
        {
            t.B((byte)(kind == 5 ? 8 : kind == 7 ? 9 : 10));
            if (kind == 5) { t.B(8); t.Bytes(BitConverter.GetBytes(transaction)); t.B(0); }
            else { t.B(0); t.B(8); t.Bytes(old); }
        });
        o.Done(0xFD, 0, 0, 0);
    }

    // ---- SqlBulkCopy: its metadata query, "insert bulk", then the BULK LOAD message (COLMETADATA, ROWs) ----
    void BulkStart(string table, bool metadataQuery, W o)
    {
        bulkTable = table;
        if (!metadataQuery) { o.Done(0xFD, 0, 0, 0); return; }
        var intType = new TypeInfo { Type = 0x26, Len = 4 };
        Tds.Write(o, new[] { "" }, new[] { intType }, new() { new object[] { inTransaction ? 1 : 0 } }, 0xFD);
        var names = new List<string>();
        using (var r = new MySqlCommand($"SELECT * FROM `{table}` LIMIT 0", db).ExecuteReader())
        {
            Tds.ResultSet(r, o, 0xFD);
            for (int i = 0; i < r.FieldCount; i++) names.Add(r.GetName(i));
        }
        var nv = new TypeInfo { Type = 0xE7, Len = 256 };
        Tds.Write(o, new[] { "colid", "name", "tds_collation", "collation" }, new[] { intType, nv, new TypeInfo { Type = 0xA5, Len = 5 }, nv },
            names.Select((n, i) => new object[] { i + 1, n, DBNull.Value, DBNull.Value }).ToList(), 0xFD);
        o.Done(0xFD, 0, 0, 0);
    }

    void BulkLoad(byte[] payload, W o)
    {
        var r = new BinaryReader(new MemoryStream(payload));
        r.ReadByte(); // COLMETADATA
        var cols = new (TypeInfo Type, string Name)[r.ReadUInt16()];
        for (int i = 0; i < cols.Length; i++)
        {
            r.ReadUInt32(); r.ReadUInt16();
            var t = TypeInfo.Read(r);
            cols[i] = (t, Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2)));
        }
        var rows = new List<object[]>();
        while (r.ReadByte() == 0xD1) rows.Add(cols.Select(c => c.Type.ReadValue(r)).ToArray());
        foreach (var chunk in rows.Chunk(500))
        {
            var cmd = new MySqlCommand { Connection = db };
            var values = chunk.Select((row, k) => "(" + string.Join(", ", row.Select((v, i) => { cmd.Parameters.AddWithValue($"@b{k}_{i}", v); return $"@b{k}_{i}"; })) + ")");
            cmd.CommandText = $"INSERT INTO `{bulkTable}` ({string.Join(", ", cols.Select(c => $"`{c.Name}`"))}) VALUES {string.Join(", ", values)}";
            if (!Execute(cmd, o, 0xFD, "insert bulk " + bulkTable)) return;
        }
        o.Done(0xFD, 0, 0, 0);
    }

    record Param(string Name, byte Status, TypeInfo Type, object Value);

    void Rpc(byte[] payload, W o)
    {
        var r = new BinaryReader(new MemoryStream(payload));
        r.BaseStream.Position = Headers(payload);
        int len = r.ReadUInt16();
        string proc = len == 0xFFFF ? "#" + r.ReadUInt16() : Encoding.Unicode.GetString(r.ReadBytes(len * 2));
        r.ReadUInt16(); // option flags
        var ps = new List<Param>();
        while (r.BaseStream.Position < payload.Length)
        {
            string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
            byte status = r.ReadByte();
            var t = TypeInfo.Read(r);
            ps.Add(new Param(name, status, t, t.ReadValue(r)));
        }
        if (proc == "#10" || proc.EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            var sql = (string)ps[0].Value;
            var cmd = new MySqlCommand(TSql.Rewrite(sql), db);
            // The parameter declaration list in the second parameter is skipped, so values are
            // bound by name with the types MySqlConnector infers, not the types declared to SQL
            // Server.
            foreach (var p in ps.Skip(2)) cmd.Parameters.AddWithValue(p.Name, p.Value);
            if (Execute(cmd, o, 0xFF, sql)) o.Done(0xFE, 0, 0, 0);
            return;
        }
        proc = TSql.Rewrite(proc).Trim('`');
        if (!formals.TryGetValue(proc, out var formal))
        {
            var info = new MySqlCommand("SELECT PARAMETER_NAME, PARAMETER_MODE FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @n AND ROUTINE_TYPE = 'PROCEDURE' AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION", db);
            info.Parameters.AddWithValue("@n", proc);
            formal = new List<(string Name, string Mode)>();
            using (var ir = info.ExecuteReader()) while (ir.Read()) formal.Add((ir.GetString(0), ir.GetString(1)));
            if (formal.Count > 0) formals[proc] = formal; // read once per connection
        }

        // CALL proc(@a0, @_o1, ...): IN parameters bound as values, OUT/INOUT through user variables
        var call = new MySqlCommand { Connection = db };
        var args = new List<string>();
        var outs = new List<(string Var, Param P)>();
        var set = new StringBuilder();
        for (int i = 0; i < formal.Count; i++)
        {
            string bare = formal[i].Name.StartsWith("p_", StringComparison.OrdinalIgnoreCase) ? formal[i].Name[2..] : formal[i].Name;
            var p = ps.FirstOrDefault(x => string.Equals(x.Name.TrimStart('@'), bare, StringComparison.OrdinalIgnoreCase));
            call.Parameters.AddWithValue("@a" + i, p?.Value ?? DBNull.Value);
            if (formal[i].Mode == "IN") { args.Add("@a" + i); continue; }
            set.Append($"SET @_o{i} = @a{i}; ");
            args.Add("@_o" + i);
            if (p != null && (p.Status & 1) != 0) outs.Add(("@_o" + i, p));
        }
        call.CommandText = $"{set}CALL `{proc}`({string.Join(", ", args)})";
        if (!Execute(call, o, 0xFF, proc)) return;
        // The return status is always 0, whereas SQL Server sends the value the procedure returns.
        o.B(0x79); o.I32(0); // RETURNSTATUS
        if (outs.Count > 0)
        {
            using var or = new MySqlCommand("SELECT " + string.Join(", ", outs.Select(x => x.Var)), db).ExecuteReader();
            or.Read();
            for (int i = 0; i < outs.Count; i++)
            {
                var p = outs[i].P;
                o.B(0xAC); o.U16(ps.IndexOf(p)); o.BVarChar(p.Name); o.B(1); o.I32(0); o.U16(1);
                p.Type.Write(o);
                p.Type.WriteValue(o, or.GetValue(i));
            }
        }
        o.Done(0xFE, 0, 0, 0);
    }

    /// <summary>Runs a command, writes its result sets (done token kind: 0xFD batch, 0xFF in procedure)
    /// and its row count; on error writes the SQL Server error and a DONE with the error flag.</summary>
    bool Execute(MySqlCommand cmd, W o, byte done, string original)
    {
        try
        {
            cmd.CommandTimeout = 0;
            using var r = cmd.ExecuteReader();
            do if (r.FieldCount > 0) Tds.ResultSet(r, o, done); while (r.NextResult());
            if (r.RecordsAffected >= 0) o.Done(done, 0x0011, 0xC3, r.RecordsAffected);
            return true;
        }
        catch (MySqlException e)
        {
            var (number, message) = Errors.Map(e, db);
            Console.Error.WriteLine($"error {e.Number} -> {number}: {message} [{original}]");
            o.Error(number, message);
            o.Done(done == 0xFF ? (byte)0xFE : done, 0x0002, 0, 0);
            return false;
        }
    }
}
