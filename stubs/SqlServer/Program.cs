// Stand-in for SQL Server. There is no SQL Server on this project's machines, so this small
// program listens for TDS (the SQL Server protocol) on 127.0.0.1 and hands every statement
// to SQLite. It understands only what Mono's System.Data.SqlClient sends: PRELOGIN, LOGIN7,
// SQL batches, RPC sp_executesql, transaction manager requests and attention. Every result
// column is sent as nvarchar(max). Of T-SQL only convert(type, expr) is translated.
// Arguments: port, SQLite file, script run when the file is new.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

int port = int.Parse(args[0]);
string file = Path.GetFullPath(args[1]);
string connectionString = new SqliteConnectionStringBuilder { DataSource = file, DefaultTimeout = 30 }.ToString();
if (!File.Exists(file))
{
    using var setup = new SqliteConnection(connectionString);
    setup.Open();
    using var cmd = setup.CreateCommand();
    cmd.CommandText = File.ReadAllText(args[2]);
    cmd.ExecuteNonQuery();
}
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, database {file}");
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => new TdsSession(client, connectionString).Run());
}

/// <summary>One client connection, with its own SQLite connection.</summary>
class TdsSession(TcpClient client, string connectionString)
{
    const byte Batch = 1, Rpc = 3, Reply = 4, Attention = 6, TransactionManager = 14, Login = 16, PreLogin = 18;
    static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];
    readonly NetworkStream stream = client.GetStream();
    readonly SqliteConnection db = new(connectionString);
    SqliteTransaction transaction;
    int packetSize = 4096;
    long transactionId;

    public void Run()
    {
        try
        {
            db.Open();
            while (ReadMessage(out byte type, out byte[] body))
            {
                var reply = new MemoryStream();
                var w = new BinaryWriter(reply);
                switch (type)
                {
                    case PreLogin: WritePreLogin(w); break;
                    case Login: WriteLogin(w, body); break;
                    case Batch: Execute(w, Encoding.Unicode.GetString(body, SkipHeaders(body), body.Length - SkipHeaders(body)), []); break;
                    case Rpc: ExecuteRpc(w, body); break;
                    case TransactionManager: ExecuteTransaction(w, body); break;
                    // An attention is only acknowledged. Each batch runs to completion before the
                    // next message is read, so nothing is cancelled, whereas SQL Server stops the
                    // running request.
                    case Attention: WriteDone(w, 0x20, 0); break;
                }
                Send(reply.ToArray());
            }
        }
        catch (IOException) { }
        catch (Exception ex) { Console.Error.WriteLine(ex); }
        finally { db.Dispose(); client.Dispose(); }
    }

    bool ReadMessage(out byte type, out byte[] body)
    {
        var message = new MemoryStream();
        var header = new byte[8];
        type = 0;
        while (true)
        {
            if (!ReadExactly(header)) { body = null; return false; }
            type = header[0];
            var payload = new byte[((header[2] << 8) | header[3]) - 8];
            if (!ReadExactly(payload)) { body = null; return false; }
            message.Write(payload);
            if ((header[1] & 1) == 1) break;
        }
        body = message.ToArray();
        return true;
    }

    bool ReadExactly(byte[] buffer)
    {
        try { stream.ReadExactly(buffer); return true; }
        catch (EndOfStreamException) { return false; }
    }

    void Send(byte[] data)
    {
        int offset = 0;
        byte packetId = 1;
        do
        {
            int length = Math.Min(packetSize - 8, data.Length - offset);
            bool last = offset + length == data.Length;
            var packet = new byte[length + 8];
            packet[0] = Reply;
            packet[1] = (byte)(last ? 1 : 0);
            packet[2] = (byte)((length + 8) >> 8);
            packet[3] = (byte)(length + 8);
            packet[6] = packetId++;
            Array.Copy(data, offset, packet, 8, length);
            stream.Write(packet);
            offset += length;
        } while (offset < data.Length);
    }

    static int SkipHeaders(byte[] body) => BitConverter.ToInt32(body, 0);

    static void WritePreLogin(BinaryWriter w)
    {
        // option table: version, encryption (2: not supported), instance (0: matches), MARS (0: off)
        byte[][] options = [[0x10, 0, 0, 0, 0, 0], [2], [0], [0]];
        byte[] tokens = [0, 1, 2, 4];
        int offset = options.Length * 5 + 1;
        for (int i = 0; i < options.Length; i++)
        {
            w.Write(tokens[i]);
            WriteBigEndian16(w, offset);
            WriteBigEndian16(w, options[i].Length);
            offset += options[i].Length;
        }
        w.Write((byte)0xFF);
        foreach (var option in options) w.Write(option);
    }

    /// <summary>
    /// Any login is accepted here: the user name and password are never read, and the requested
    /// database name is only echoed back. SQL Server checks the login and opens the named database,
    /// while this stub gives every session the same SQLite file.
    /// </summary>
    void WriteLogin(BinaryWriter w, byte[] body)
    {
        packetSize = Math.Clamp(BitConverter.ToInt32(body, 8), 512, 32767);
        string database = Encoding.Unicode.GetString(body, BitConverter.ToUInt16(body, 68), BitConverter.ToUInt16(body, 70) * 2);
        WriteEnvChange(w, 1, BVarChar(database), BVarChar("master"));
        WriteEnvChange(w, 7, [(byte)Collation.Length, .. Collation], [0]);
        WriteEnvChange(w, 4, BVarChar(packetSize.ToString()), BVarChar("4096"));
        var ack = new MemoryStream();
        ack.WriteByte(1);
        ack.Write([0x74, 0, 0, 4]);
        ack.Write(BVarChar("SQL Server stand-in"));
        ack.Write([16, 0, 0, 0]);
        w.Write((byte)0xAD);
        w.Write((ushort)ack.Length);
        w.Write(ack.ToArray());
        WriteDone(w, 0, 0);
    }

    void ExecuteTransaction(BinaryWriter w, byte[] body)
    {
        // The isolation level sent with a begin request is never read, unlike SQL Server. Any
        // request other than 5 or 7 rolls back the whole transaction.
        int request = BitConverter.ToUInt16(body, SkipHeaders(body));
        byte[] id = BitConverter.GetBytes(transactionId);
        if (request == 5)
        {
            transaction = db.BeginTransaction();
            id = BitConverter.GetBytes(++transactionId);
            WriteEnvChange(w, 8, [8, .. id], [0]);
        }
        else
        {
            if (request == 7) transaction?.Commit(); else transaction?.Rollback();
            transaction = null;
            WriteEnvChange(w, (byte)(request == 7 ? 9 : 10), [0], [8, .. id]);
        }
        WriteDone(w, 0, 0);
    }

    void ExecuteRpc(BinaryWriter w, byte[] body)
    {
        var r = new BinaryReader(new MemoryStream(body));
        r.BaseStream.Position = SkipHeaders(body);
        if (r.ReadUInt16() != 0xFFFF || r.ReadUInt16() != 10)
        {
            WriteError(w, "Only sp_executesql is supported");
            return;
        }
        r.ReadUInt16();
        var values = new List<(string, object)>();
        while (r.BaseStream.Position < body.Length)
        {
            string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
            r.ReadByte();
            values.Add((name, ReadValue(r)));
        }
        // The second value, the parameter declaration, is skipped. SQLite therefore gets each
        // value with the type the client sent, whereas SQL Server converts values to the declared
        // types.
        Execute(w, (string)values[0].Item2, values.Skip(2).ToList());
    }

    static object ReadValue(BinaryReader r)
    {
        byte type = r.ReadByte();
        switch (type)
        {
            case 0xE7: case 0xA7: case 0xAF: case 0xEF:
                bool unicode = type == 0xE7 || type == 0xEF;
                ushort max = r.ReadUInt16();
                r.ReadBytes(5);
                byte[] data = max == 0xFFFF ? ReadPlp(r) : ReadLength(r, r.ReadUInt16(), 0xFFFF);
                return data == null ? DBNull.Value : unicode ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
            case 0x63:
                r.ReadInt32();
                r.ReadBytes(5);
                byte[] text = ReadLength(r, r.ReadInt32(), -1);
                return text == null ? DBNull.Value : Encoding.Unicode.GetString(text);
            case 0x26: case 0x68: case 0x6D:
                r.ReadByte();
                byte[] value = r.ReadBytes(r.ReadByte());
                return value.Length == 0 ? DBNull.Value
                    : type == 0x6D ? (value.Length == 4 ? BitConverter.ToSingle(value) : BitConverter.ToDouble(value))
                    : value.Length == 8 ? BitConverter.ToInt64(value) : value.Length == 4 ? BitConverter.ToInt32(value)
                    : value.Length == 2 ? BitConverter.ToInt16(value) : value[0];
            default:
                // Any other parameter type ends the request with an error here, while SQL Server
                // accepts it.
                throw new NotSupportedException($"parameter type 0x{type:X2}");
        }
    }

    static byte[] ReadLength(BinaryReader r, int length, int nullLength) => length == nullLength ? null : r.ReadBytes(length);

    static byte[] ReadPlp(BinaryReader r)
    {
        if (r.ReadUInt64() == ulong.MaxValue) return null;
        var data = new MemoryStream();
        for (int chunk = r.ReadInt32(); chunk != 0; chunk = r.ReadInt32()) data.Write(r.ReadBytes(chunk));
        return data.ToArray();
    }

    void Execute(BinaryWriter w, string sql, List<(string Name, object Value)> parameters)
    {
        try
        {
            using var cmd = db.CreateCommand();
            cmd.Transaction = transaction;
            cmd.CommandText = TranslateConvert(sql);
            foreach (var (name, value) in parameters) cmd.Parameters.AddWithValue(name, value);
            using var reader = cmd.ExecuteReader();
            do
            {
                if (reader.FieldCount == 0) continue;
                WriteColumns(w, reader);
                long rows = 0;
                while (reader.Read())
                {
                    w.Write((byte)0xD1);
                    for (int i = 0; i < reader.FieldCount; i++) WritePlp(w, reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture));
                    rows++;
                }
                WriteDone(w, 0x11, rows, 0xC1);
            } while (reader.NextResult());
            WriteDone(w, 0x10, Math.Max(reader.RecordsAffected, 0), 0);
        }
        catch (Exception ex) when (ex is SqliteException or NotSupportedException)
        {
            WriteError(w, ex is SqliteException se ? se.Message.Replace("SQLite Error " + se.SqliteErrorCode + ": ", "") : ex.Message);
        }
    }

    /// <summary>convert(type, expr) becomes cast(expr as type).</summary>
    static string TranslateConvert(string sql)
    {
        var match = Regex.Match(sql, @"\bconvert\s*\(\s*([\w ]+(\(\s*\d+\s*\))?)\s*,", RegexOptions.IgnoreCase);
        if (!match.Success) return sql;
        int depth = 1, end = match.Index + match.Length;
        for (; end < sql.Length && depth > 0; end++) depth += sql[end] == '(' ? 1 : sql[end] == ')' ? -1 : 0;
        string expr = sql.Substring(match.Index + match.Length, end - 1 - match.Index - match.Length);
        return TranslateConvert(sql[..match.Index] + "cast(" + expr + " as " + match.Groups[1].Value + ")" + sql[end..]);
    }

    static void WriteColumns(BinaryWriter w, SqliteDataReader reader)
    {
        w.Write((byte)0x81);
        w.Write((ushort)reader.FieldCount);
        for (int i = 0; i < reader.FieldCount; i++)
        {
            w.Write(0);
            w.Write((ushort)1);
            w.Write((byte)0xE7);
            w.Write((ushort)0xFFFF);
            w.Write(Collation);
            string name = reader.GetName(i);
            w.Write(BVarChar(name.Length > 255 ? name[..255] : name));
        }
    }

    static void WritePlp(BinaryWriter w, string value)
    {
        if (value == null) { w.Write(ulong.MaxValue); return; }
        byte[] data = Encoding.Unicode.GetBytes(value);
        w.Write((ulong)data.Length);
        if (data.Length > 0) { w.Write(data.Length); w.Write(data); }
        w.Write(0);
    }

    static void WriteError(BinaryWriter w, string message)
    {
        var e = new BinaryWriter(new MemoryStream());
        // Every error carries number 50000, state 1 and class 16, and SQLite's message text, so
        // SqlException.Number is the same for all errors. SQL Server sends each error's own number
        // and severity.
        e.Write(50000);
        e.Write((byte)1);
        e.Write((byte)16);
        e.Write((ushort)message.Length);
        e.Write(Encoding.Unicode.GetBytes(message));
        e.Write(BVarChar("stand-in"));
        e.Write((byte)0);
        e.Write(1);
        var data = ((MemoryStream)e.BaseStream).ToArray();
        w.Write((byte)0xAA);
        w.Write((ushort)data.Length);
        w.Write(data);
        WriteDone(w, 0x02, 0);
    }

    static void WriteEnvChange(BinaryWriter w, byte type, byte[] newValue, byte[] oldValue)
    {
        w.Write((byte)0xE3);
        w.Write((ushort)(1 + newValue.Length + oldValue.Length));
        w.Write(type);
        w.Write(newValue);
        w.Write(oldValue);
    }

    static void WriteDone(BinaryWriter w, ushort status, long rows, ushort command = 0)
    {
        w.Write((byte)0xFD);
        w.Write(status);
        w.Write(command);
        w.Write(rows);
    }

    static byte[] BVarChar(string s) => [(byte)s.Length, .. Encoding.Unicode.GetBytes(s)];

    static void WriteBigEndian16(BinaryWriter w, int value)
    {
        w.Write((byte)(value >> 8));
        w.Write((byte)value);
    }
}
