// SQL SERVER STAND-IN. This is not SQL Server: it is a small replacement for it, so that the site's
// System.Data.SqlClient calls run on this machine. It listens on 127.0.0.1 (port from the first
// argument, 1433 by default) and speaks TDS 7.4 as written in the public MS-TDS specification and
// as Mono's managed SqlClient sends it: PRELOGIN without encryption, LOGIN7 (any user and password
// is accepted; sign-in is not rebuilt), SQL batches, RPC (sp_executesql and procedures by name),
// transaction requests and attention. Each statement is translated from T-SQL (Tsql.cs) and run by
// PostgreSQL through Npgsql, which does the real work. When the database has no tables, the schema
// file named by the third argument is loaded. Only what this program's calls need is implemented.
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServerStandIn;

static class Program
{
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
        string pg = (args.Length > 1 ? args[1] : "Host=127.0.0.1;Port=5433;Username=postgres;Database=postgres")
                    + ";Options=-c DateStyle=ISO,MDY";
        Prepare(pg, args.Length > 2 ? args[2] : null);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() =>
            {
                try { using (client) new Session(client.GetStream(), pg).Run(); }
                catch (Exception e) when (e is not (IOException or SocketException or EndOfStreamException))
                {
                    Console.Error.WriteLine("session ended: " + e);
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }
    }

    /// <summary>T-SQL's built-in functions that the schema and pages use, then the schema itself
    /// (batches separated by GO) when the database has no tables yet.</summary>
    static void Prepare(string pg, string schemaFile)
    {
        using var db = new NpgsqlConnection(pg);
        db.Open();
        void Run(string sql) { using var cmd = new NpgsqlCommand(sql, db); cmd.ExecuteNonQuery(); }
        Run("CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp(0) LANGUAGE sql AS 'SELECT localtimestamp(0)'");
        Run("CREATE OR REPLACE FUNCTION datediff(part text, a timestamp, b timestamp) RETURNS int LANGUAGE sql AS " +
            "$$ SELECT CASE lower(part) WHEN 'day' THEN b::date - a::date END $$");
        using var count = new NpgsqlCommand("SELECT count(*) FROM information_schema.tables WHERE table_schema = 'public'", db);
        if (schemaFile == null || (long)count.ExecuteScalar() > 0) return;
        Run("BEGIN");
        foreach (var batch in Regex.Split(File.ReadAllText(schemaFile), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            foreach (var stmt in Tsql.Split(batch))
                Run(Tsql.Translate(stmt, null));
        Run("COMMIT");
        Console.WriteLine("schema loaded from " + schemaFile);
    }
}

/// <summary>One client connection: TDS messages in, token streams out, one PostgreSQL connection behind.</summary>
sealed class Session
{
    const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
    const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // LCID 1033, CI_AS, sort id 52
    enum Kind { Int, Small, Float, Bit, DateTime, NVarChar, NText }

    readonly Stream net;
    readonly NpgsqlConnection db;
    int packetSize = 4096;
    bool fmtOnly, browse;
    long transaction;
    MemoryStream buf;
    BinaryWriter w;

    public Session(Stream net, string pg)
    {
        this.net = net;
        db = new NpgsqlConnection(pg);
    }

    public void Run()
    {
        using (db)
            while (Receive(out byte type, out byte status, out byte[] data))
            {
                buf = new MemoryStream();
                w = new BinaryWriter(buf, Encoding.Unicode);
                try
                {
                    if ((status & 0x08) != 0) Reset();
                    switch (type)
                    {
                        case 18: Prelogin(); break;
                        case 16: Login(data); break;
                        case 1: Execute(Encoding.Unicode.GetString(data, Headers(data), data.Length - Headers(data)), null, false); break;
                        case 3: Rpc(data); break;
                        case 14: TransactionRequest(data); break;
                        // An attention gets an immediate DONE with the attention flag. Requests
                        // are read and answered one at a time, so nothing is still running to
                        // cancel, unlike SQL Server, which stops the current batch.
                        case 6: WriteDone(Done, DoneAttn, -1); break;
                        default: throw new NotSupportedException("TDS message type " + type + " is not supported by the stand-in");
                    }
                }
                catch (Exception e) when (e is NpgsqlException or NotSupportedException or InvalidCastException)
                {
                    buf.SetLength(0);
                    WriteError(e is PostgresException p ? p.MessageText : e.Message);
                    WriteDone(Done, DoneError, -1);
                }
                Send(buf.ToArray());
            }
    }

    // ---- packets

    bool Receive(out byte type, out byte status, out byte[] data)
    {
        var all = new MemoryStream();
        var head = new byte[8];
        type = status = 0;
        do
        {
            if (!ReadFully(head)) { data = null; return false; }
            type = head[0];
            status |= head[1]; // the reset flags come on a message's first packet
            var body = new byte[((head[2] << 8) | head[3]) - 8];
            if (!ReadFully(body)) { data = null; return false; }
            all.Write(body);
        } while ((head[1] & 0x01) == 0);
        data = all.ToArray();
        return true;
    }

    bool ReadFully(byte[] b)
    {
        for (int n = 0, r; n < b.Length; n += r)
            if ((r = net.Read(b, n, b.Length - n)) == 0) return false;
        return true;
    }

    void Send(byte[] payload)
    {
        int chunk = packetSize - 8;
        byte id = 1;
        for (int off = 0; ; off += chunk)
        {
            int len = Math.Min(chunk, payload.Length - off);
            bool last = off + len >= payload.Length;
            var head = new byte[] { 4, (byte)(last ? 1 : 0), (byte)((len + 8) >> 8), (byte)(len + 8), 0, 0, id++, 0 };
            net.Write(head);
            net.Write(payload, off, len);
            if (last) break;
        }
        net.Flush();
    }

    /// <summary>Offset past ALL_HEADERS, which starts batches, RPCs and transaction requests.</summary>
    static int Headers(byte[] data) => BitConverter.ToInt32(data, 0);

    // ---- login

    void Prelogin()
    {
        // Options: VERSION, ENCRYPTION (2 = not supported), INSTOPT, THREADID (empty), MARS (off).
        byte[] opts = { 0, 1, 2, 3, 4 };
        byte[][] vals = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
        int off = opts.Length * 5 + 1;
        for (int i = 0; i < opts.Length; i++)
        {
            w.Write(opts[i]);
            w.Write(new[] { (byte)(off >> 8), (byte)off, (byte)(vals[i].Length >> 8), (byte)vals[i].Length });
            off += vals[i].Length;
        }
        w.Write((byte)0xFF);
        foreach (var v in vals) w.Write(v);
    }

    void Login(byte[] d)
    {
        packetSize = BitConverter.ToInt32(d, 8);
        int dbOff = BitConverter.ToUInt16(d, 68), dbLen = BitConverter.ToUInt16(d, 70);
        // The requested database name is only echoed in the ENVCHANGE. Every session uses the one
        // PostgreSQL database from the connection string, where SQL Server would switch to that
        // database or fail the login.
        string database = dbLen > 0 ? Encoding.Unicode.GetString(d, dbOff, dbLen * 2) : "master";
        db.Open();
        WriteEnvChange(1, Chars(database), Chars("master"));
        WriteEnvChange(7, Bytes(Collation), Bytes());
        Token(0xAD, t =>
        {
            t.Write((byte)1);
            t.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }); // TDS 7.4
            WriteBVarChar(t, "SQL Server stand-in");
            t.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        });
        WriteEnvChange(4, Chars(packetSize.ToString()), Chars(packetSize.ToString()));
        if ((d[27] & 0x10) != 0) w.Write(new byte[] { 0xAE, 0xFF }); // FEATUREEXTACK: no features
        WriteDone(Done, 0, -1);
    }

    void Reset()
    {
        fmtOnly = browse = false;
        if (transaction != 0) Exec("ROLLBACK");
        transaction = 0;
        WriteEnvChange(18, Bytes(), Bytes());
    }

    // ---- requests

    void TransactionRequest(byte[] d)
    {
        // Only begin, commit and rollback are handled. Save points and the other transaction
        // manager requests that SQL Server accepts end in a NotSupportedException, sent back as an
        // error.
        ushort request = BitConverter.ToUInt16(d, Headers(d));
        var id = BitConverter.GetBytes(transaction);
        switch (request)
        {
            case 5: // begin
                Exec("BEGIN");
                transaction = DateTime.UtcNow.Ticks;
                WriteEnvChange(8, Bytes(BitConverter.GetBytes(transaction)), Bytes());
                break;
            case 7: Exec("COMMIT"); transaction = 0; WriteEnvChange(9, Bytes(), Bytes(id)); break;
            case 8: Exec("ROLLBACK"); transaction = 0; WriteEnvChange(10, Bytes(), Bytes(id)); break;
            default: throw new NotSupportedException("transaction request " + request + " is not supported by the stand-in");
        }
        WriteDone(Done, 0, -1);
    }

    void Exec(string sql)
    {
        using var cmd = new NpgsqlCommand(sql, db);
        cmd.ExecuteNonQuery();
    }

    void Rpc(byte[] d)
    {
        var r = new BinaryReader(new MemoryStream(d), Encoding.Unicode);
        r.BaseStream.Position = Headers(d);
        ushort nameLen = r.ReadUInt16();
        // Of the numbered system procedures only sp_executesql (ProcID 10) is recognised. Any
        // other ProcID becomes "?", which PostgreSQL rejects, where SQL Server would run
        // sp_prepare, sp_execute and the rest.
        string proc = nameLen == 0xFFFF ? (r.ReadUInt16() == 10 ? "sp_executesql" : "?") : Encoding.Unicode.GetString(r.ReadBytes(nameLen * 2));
        r.ReadUInt16(); // option flags
        var names = new List<string>();
        var values = new List<object>();
        while (r.BaseStream.Position < d.Length && d[r.BaseStream.Position] < 0x80)
        {
            names.Add(Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2)));
            r.ReadByte(); // status flags
            values.Add(ReadValue(r));
        }
        int status = 0;
        if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            var prms = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 2; i < names.Count; i++) prms[names[i]] = values[i];
            var (fmt, brw) = (fmtOnly, browse); // SET inside dynamic SQL ends with it, as on SQL Server
            Execute((string)values[0], prms, true);
            (fmtOnly, browse) = (fmt, brw);
        }
        else
        {
            // A procedure is a PostgreSQL function of the same name; its result is the RETURN value.
            var args = names.Select((n, i) => n.TrimStart('@') + " => " + Tsql.Literal(values[i]));
            using var cmd = new NpgsqlCommand($"SELECT {proc}({string.Join(", ", args)})", db);
            // No RETURNVALUE tokens follow, so output parameters get no values back, unlike SQL
            // Server.
            status = Convert.ToInt32(cmd.ExecuteScalar());
        }
        w.Write((byte)0x79);
        w.Write(status);
        WriteDone(DoneProc, 0, -1);
    }

    /// <summary>A parameter value as TYPE_INFO and data: the nullable types the client sends.</summary>
    static object ReadValue(BinaryReader r)
    {
        byte type = r.ReadByte();
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F: // INTN, BITN, FLTN, DATETIMN
                r.ReadByte();
                int len = r.ReadByte();
                if (len == 0) return null;
                return (type, len) switch
                {
                    (0x26, 1) => r.ReadByte(), (0x26, 2) => r.ReadInt16(), (0x26, 4) => r.ReadInt32(), (0x26, _) => r.ReadInt64(),
                    (0x68, _) => r.ReadByte() != 0,
                    (0x6D, 4) => r.ReadSingle(), (0x6D, _) => r.ReadDouble(),
                    _ => new DateTime(1900, 1, 1).AddDays(r.ReadInt32()).AddTicks((long)Math.Round(r.ReadUInt32() * 10000000m / 300)),
                };
            case 0xE7: case 0xEF: // NVARCHAR, NCHAR
            {
                ushort max = r.ReadUInt16();
                r.ReadBytes(5);
                if (max == 0xFFFF) // PLP: total length, then chunks to a zero-length terminator
                {
                    if (r.ReadUInt64() == ulong.MaxValue) return null;
                    var all = new MemoryStream();
                    for (int c; (c = r.ReadInt32()) > 0;) all.Write(r.ReadBytes(c));
                    return Encoding.Unicode.GetString(all.ToArray());
                }
                ushort n = r.ReadUInt16();
                return n == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(n));
            }
            case 0x63: // NTEXT
            {
                r.ReadInt32();
                r.ReadBytes(5);
                int n = r.ReadInt32();
                return n < 0 ? null : Encoding.Unicode.GetString(r.ReadBytes(n));
            }
            default: throw new NotSupportedException($"parameter type 0x{type:X2} is not supported by the stand-in");
        }
    }

    /// <summary>Runs a batch statement by statement. SET FMTONLY ON returns only the columns;
    /// SET NO_BROWSETABLE ON adds the base table and key (TABNAME, COLINFO) for SqlCommandBuilder.</summary>
    void Execute(string sql, IDictionary<string, object> prms, bool inProc)
    {
        byte done = inProc ? DoneInProc : Done;
        var stmts = Tsql.Split(sql);
        if (stmts.Count == 0) WriteDone(done, 0, -1);
        for (int i = 0; i < stmts.Count; i++)
        {
            ushort more = i < stmts.Count - 1 ? DoneMore : (ushort)0;
            if (Tsql.SetOption(stmts[i], out string option, out bool on))
            {
                if (option == "FMTONLY") fmtOnly = on;
                if (option == "NO_BROWSETABLE") browse = on;
                WriteDone(done, more, -1);
                continue;
            }
            var mark = buf.Position;
            try
            {
                using var cmd = new NpgsqlCommand(Tsql.Translate(stmts[i], prms), db);
                if (fmtOnly && !Tsql.IsSelect(stmts[i])) { WriteDone(done, more, -1); continue; }
                using var reader = fmtOnly
                    ? cmd.ExecuteReader(CommandBehavior.SchemaOnly | (browse ? CommandBehavior.KeyInfo : 0))
                    : cmd.ExecuteReader();
                if (reader.FieldCount == 0)
                {
                    reader.Close();
                    WriteDone(done, more, reader.RecordsAffected);
                    continue;
                }
                var kinds = WriteColumns(reader, fmtOnly && browse);
                long rows = 0;
                while (reader.Read())
                {
                    w.Write((byte)0xD1);
                    for (int c = 0; c < kinds.Length; c++) WriteCell(kinds[c], reader.IsDBNull(c) ? null : reader.GetValue(c));
                    rows++;
                }
                WriteDone(done, more, rows);
            }
            catch (Exception e) when (e is NpgsqlException or InvalidCastException or NotSupportedException or OverflowException)
            {
                buf.SetLength(mark);
                buf.Position = mark;
                WriteError(e is PostgresException p ? p.MessageText : e.Message);
                WriteDone(done, DoneError, -1);
                return;
            }
        }
    }

    // ---- result sets

    static Kind KindOf(NpgsqlDataReader r, int i)
    {
        var t = r.GetFieldType(i);
        if (t == typeof(int) || t == typeof(long)) return Kind.Int; // count(*) and sum(int) come back as int, as on SQL Server
        if (t == typeof(short)) return Kind.Small;
        // Decimal and numeric columns go out as 8-byte float, so the client reads double where SQL
        // Server would send decimal with its precision and scale.
        if (t == typeof(double) || t == typeof(float) || t == typeof(decimal)) return Kind.Float;
        if (t == typeof(bool)) return Kind.Bit;
        if (t == typeof(DateTime)) return Kind.DateTime;
        // Every remaining type is sent as text: character varying as nvarchar, anything else as
        // ntext. SQL Server would describe uniqueidentifier, binary and its other types with their
        // own type codes.
        return r.GetDataTypeName(i).StartsWith("character varying") ? Kind.NVarChar : Kind.NText;
    }

    Kind[] WriteColumns(NpgsqlDataReader r, bool keyInfo)
    {
        var schema = keyInfo ? r.GetColumnSchema() : null;
        var tables = schema?.Where(c => c.BaseTableName != null).Select(c => c.BaseTableName).Distinct().ToList();
        var kinds = new Kind[r.FieldCount];
        w.Write((byte)0x81);
        w.Write((ushort)r.FieldCount);
        for (int i = 0; i < r.FieldCount; i++)
        {
            kinds[i] = KindOf(r, i);
            bool identity = schema != null && schema[i].IsAutoIncrement == true;
            w.Write(0); // user type
            // Flags: nullable 0x01; identity 0x10 (read-only). Others are updatable "unknown" (0x08):
            // Mono's client reads "read/write" (0x04) as read-only and SqlCommandBuilder skips them.
            w.Write((ushort)((schema == null || schema[i].AllowDBNull != false ? 0x01 : 0) | (identity ? 0x10 : 0x08)));
            switch (kinds[i])
            {
                case Kind.Int: w.Write(new byte[] { 0x26, 4 }); break;
                case Kind.Small: w.Write(new byte[] { 0x26, 2 }); break;
                case Kind.Float: w.Write(new byte[] { 0x6D, 8 }); break;
                case Kind.Bit: w.Write(new byte[] { 0x68, 1 }); break;
                case Kind.DateTime: w.Write(new byte[] { 0x6F, 8 }); break;
                case Kind.NVarChar: w.Write((byte)0xE7); w.Write((ushort)8000); w.Write(Collation); break;
                case Kind.NText:
                    w.Write((byte)0x63); w.Write(int.MaxValue - 1); w.Write(Collation);
                    string table = schema?[i].BaseTableName;
                    w.Write((byte)(table == null ? 0 : 1));
                    if (table != null) { w.Write((ushort)table.Length); w.Write(Encoding.Unicode.GetBytes(table)); }
                    break;
            }
            WriteBVarChar(w, r.GetName(i));
        }
        if (schema == null) return kinds;
        Token(0xA4, t =>
        {
            foreach (var name in tables) { t.Write((byte)1); t.Write((ushort)name.Length); t.Write(Encoding.Unicode.GetBytes(name)); }
        });
        Token(0xA5, t =>
        {
            for (int i = 0; i < schema.Count; i++)
            {
                var c = schema[i];
                bool based = c.BaseTableName != null;
                bool renamed = based && !string.Equals(c.BaseColumnName, c.ColumnName, StringComparison.Ordinal);
                t.Write((byte)(i + 1));
                t.Write((byte)(based ? tables.IndexOf(c.BaseTableName) + 1 : 0));
                t.Write((byte)((based ? 0 : 0x04) | (c.IsKey == true ? 0x08 : 0) | (renamed ? 0x20 : 0)));
                if (renamed) WriteBVarChar(t, c.BaseColumnName);
            }
        });
        return kinds;
    }

    void WriteCell(Kind kind, object v)
    {
        if (v == null)
        {
            if (kind == Kind.NVarChar) w.Write((ushort)0xFFFF);
            else w.Write((byte)0);
            return;
        }
        switch (kind)
        {
            case Kind.Int: w.Write((byte)4); w.Write(Convert.ToInt32(v)); break;
            case Kind.Small: w.Write((byte)2); w.Write(Convert.ToInt16(v)); break;
            case Kind.Float: w.Write((byte)8); w.Write(Convert.ToDouble(v)); break;
            case Kind.Bit: w.Write((byte)1); w.Write((byte)((bool)v ? 1 : 0)); break;
            case Kind.DateTime:
                var d = (DateTime)v;
                w.Write((byte)8);
                w.Write((d.Date - new DateTime(1900, 1, 1)).Days);
                w.Write((uint)Math.Round(d.TimeOfDay.Ticks * 300m / 10000000m));
                break;
            case Kind.NVarChar:
                var s = Encoding.Unicode.GetBytes(v.ToString());
                w.Write((ushort)s.Length);
                w.Write(s);
                break;
            case Kind.NText:
                var text = Encoding.Unicode.GetBytes(v.ToString());
                w.Write((byte)16);
                w.Write(new byte[16 + 8]); // text pointer and timestamp
                w.Write(text.Length);
                w.Write(text);
                break;
        }
    }

    // ---- tokens

    void Token(byte token, Action<BinaryWriter> body)
    {
        var ms = new MemoryStream();
        body(new BinaryWriter(ms, Encoding.Unicode));
        w.Write(token);
        w.Write((ushort)ms.Length);
        w.Write(ms.ToArray());
    }

    void WriteDone(byte token, ushort status, long count)
    {
        w.Write(token);
        w.Write((ushort)(status | (count >= 0 ? DoneCount : 0)));
        w.Write((ushort)0);
        w.Write(Math.Max(count, 0));
    }

    void WriteError(string message) => Token(0xAA, t =>
    {
        // Every failure is reported as error 50000, state 1, severity 16, carrying PostgreSQL's
        // message text. SQL Server sends the specific number instead (for example 2627 for a
        // duplicate primary key), so code that branches on SqlException.Number only ever sees
        // 50000.
        t.Write(50000);
        t.Write((byte)1); // state
        t.Write((byte)16); // class: user error
        t.Write((ushort)message.Length);
        t.Write(Encoding.Unicode.GetBytes(message));
        WriteBVarChar(t, "stand-in");
        WriteBVarChar(t, "");
        t.Write(1);
    });

    void WriteEnvChange(byte type, byte[] now, byte[] old) => Token(0xE3, t => { t.Write(type); t.Write(now); t.Write(old); });

    static byte[] Chars(string s) => new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();

    static byte[] Bytes(params byte[] b) => new[] { (byte)b.Length }.Concat(b).ToArray();

    static void WriteBVarChar(BinaryWriter t, string s)
    {
        t.Write((byte)s.Length);
        t.Write(Encoding.Unicode.GetBytes(s));
    }
}
