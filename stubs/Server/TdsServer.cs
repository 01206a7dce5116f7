// Stand-in for SQL Server: a small TDS 7.4 server on 127.0.0.1 that hands the site's SQL on to SQLite
// (Microsoft.Data.Sqlite) in one database file, made from the schema file when it does not exist yet.
// What it covers, and no more: PRELOGIN (encryption not supported, so the connection stays plain); LOGIN7 (there are
// no accounts); SQL batches and sp_executesql RPC calls with int, bit, float, string (also nvarchar(max) and ntext),
// datetime, decimal and NULL parameters; one result set per SELECT, typed from the schema's declared types; row counts
// of INSERT, UPDATE and DELETE; a failing statement answers as a SQL error with SQLite's message. The T-SQL spellings
// that the project's SQL uses are mapped to SQLite's: the dbo. prefix, DATEADD(mi|hh, n, x) and INT IDENTITY(1,1).
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

sealed class TdsServer
{
    const int PacketSize = 4096;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly DateTime Epoch = new DateTime(1900, 1, 1);
    static readonly Regex DateAdd = new Regex(@"\bDATEADD\(\s*(mi|hh)\s*,\s*([-+]?\d+)\s*,\s*((?>[^()]+|\((?<d>)|\)(?<-d>))*(?(d)(?!)))\)", RegexOptions.IgnoreCase);
    readonly SqliteConnection connection;

    public TdsServer(string databasePath, string schemaPath)
    {
        bool create = !File.Exists(databasePath);
        connection = new SqliteConnection("Data Source=" + databasePath);
        connection.Open();
        if (create)
        {
            using var command = connection.CreateCommand();
            command.CommandText = Translate(File.ReadAllText(schemaPath));
            command.ExecuteNonQuery();
        }
    }

    public async Task RunAsync(int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        while (true)
        {
            var client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(() => Serve(client));
        }
    }

    static string Translate(string sql)
    {
        sql = Regex.Replace(sql, @"\bdbo\.", "", RegexOptions.IgnoreCase);
        sql = Regex.Replace(sql, @"\bINT\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s+PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
        for (string previous = null; previous != sql;)
        {
            previous = sql;
            sql = DateAdd.Replace(sql, m => "datetime(" + m.Groups[3].Value + ", '" + (m.Groups[2].Value.StartsWith("-") ? "" : "+")
                + m.Groups[2].Value.TrimStart('+') + (m.Groups[1].Value.ToLowerInvariant() == "mi" ? " minutes')" : " hours')"));
        }
        return sql;
    }

    void Serve(TcpClient client)
    {
        using (client)
        using (var stream = client.GetStream())
        {
            try
            {
                while (ReadMessage(stream) is (byte type, byte[] payload))
                {
                    var output = new Output();
                    try
                    {
                        switch (type)
                        {
                            case 0x12: output.PreLogin(); break;
                            // Any LOGIN7 is acknowledged without being read: unlike SQL Server, no
                            // user or password is checked, and the database is always reported as
                            // master.
                            case 0x10: output.LoginAck(); break;
                            case 0x01: Execute(output, Encoding.Unicode.GetString(payload, SkipHeaders(payload), payload.Length - SkipHeaders(payload)), null, false); break;
                            case 0x03: Rpc(output, payload); break;
                            case 0x06: output.Done(0xFD, 0x20, 0, 0); break;
                            default: output.Done(0xFD, 0, 0, 0); break;
                        }
                    }
                    catch (Exception ex) when (ex is NotSupportedException || ex is EndOfStreamException)
                    {
                        output = new Output();
                        output.Error(ex.Message);
                        output.Done(0xFD, 0x02, 0, 0);
                    }
                    output.Send(stream);
                }
            }
            catch (IOException)
            {
            }
        }
    }

    static (byte, byte[])? ReadMessage(Stream stream)
    {
        var message = new MemoryStream();
        byte type, status;
        do
        {
            var header = new byte[8];
            if (!ReadFully(stream, header)) return null;
            type = header[0];
            status = header[1];
            var body = new byte[(header[2] << 8 | header[3]) - 8];
            if (!ReadFully(stream, body)) return null;
            message.Write(body);
        } while ((status & 1) == 0);
        return (type, message.ToArray());
    }

    static bool ReadFully(Stream stream, byte[] buffer)
    {
        for (int read = 0, n; read < buffer.Length; read += n)
            if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0) return false;
        return true;
    }

    static int SkipHeaders(byte[] payload) => BitConverter.ToInt32(payload, 0);

    void Rpc(Output output, byte[] payload)
    {
        var reader = new BinaryReader(new MemoryStream(payload), Encoding.Unicode);
        reader.BaseStream.Position = SkipHeaders(payload);
        ushort nameLength = reader.ReadUInt16();
        string procedure = nameLength == 0xFFFF ? (reader.ReadUInt16() == 10 ? "sp_executesql" : "?") : new string(reader.ReadChars(nameLength));
        reader.ReadUInt16();
        var parameters = new List<(string, object)>();
        while (reader.BaseStream.Position < payload.Length)
        {
            string name = new string(reader.ReadChars(reader.ReadByte()));
            reader.ReadByte();
            parameters.Add((name, ReadValue(reader)));
        }
        // Unlike SQL Server, only sp_executesql, by name or by procedure id 10, runs here. Any
        // other procedure gets a "Could not find stored procedure" error.
        if (procedure != "sp_executesql")
        {
            output.Error("Could not find stored procedure '" + procedure + "'.");
            output.Done(0xFE, 0x02, 0, 0);
            return;
        }
        // The second sp_executesql argument, the parameter declaration list, is skipped. Parameter
        // types come from the wire values, where SQL Server types them from the declarations.
        Execute(output, (string)parameters[0].Item2, parameters.Skip(2), true);
    }

    static object ReadValue(BinaryReader reader)
    {
        byte type = reader.ReadByte();
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F:
                reader.ReadByte();
                int length = reader.ReadByte();
                if (length == 0) return null;
                if (type == 0x68) return reader.ReadByte() != 0;
                if (type == 0x6D) return length == 4 ? reader.ReadSingle() : reader.ReadDouble();
                if (type == 0x6F) return length == 4
                    ? Epoch.AddDays(reader.ReadUInt16()).AddMinutes(reader.ReadUInt16())
                    : Epoch.AddDays(reader.ReadInt32()).AddMilliseconds(Math.Round(reader.ReadUInt32() * 10 / 3.0));
                return length switch { 1 => reader.ReadByte(), 2 => reader.ReadInt16(), 4 => reader.ReadInt32(), _ => (object)reader.ReadInt64() };
            case 0x6A: case 0x6C:
                reader.ReadBytes(2);
                byte scale = reader.ReadByte();
                length = reader.ReadByte();
                if (length == 0) return null;
                bool positive = reader.ReadByte() == 1;
                var magnitude = new BigInteger(reader.ReadBytes(length - 1), isUnsigned: true);
                decimal value = (decimal)magnitude / (decimal)BigInteger.Pow(10, scale);
                return positive ? value : -value;
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0x63: case 0x23:
                bool isLong = type == 0x63 || type == 0x23;
                int maxLength = isLong ? reader.ReadInt32() : reader.ReadUInt16();
                reader.ReadBytes(5);
                var encoding = type == 0xE7 || type == 0xEF || type == 0x63 ? Encoding.Unicode : Encoding.Latin1;
                byte[] data;
                if (isLong)
                {
                    length = reader.ReadInt32();
                    data = length < 0 ? null : reader.ReadBytes(length);
                }
                else if (maxLength == 0xFFFF)
                {
                    if (reader.ReadUInt64() == ulong.MaxValue) return null;
                    var chunks = new MemoryStream();
                    for (int chunk; (chunk = reader.ReadInt32()) > 0;) chunks.Write(reader.ReadBytes(chunk));
                    data = chunks.ToArray();
                }
                else
                {
                    length = reader.ReadUInt16();
                    data = length == 0xFFFF ? null : reader.ReadBytes(length);
                }
                return data == null ? null : encoding.GetString(data);
            default:
                // Parameter types not handled above, such as varbinary, uniqueidentifier or
                // datetime2, are rejected with an error, whereas SQL Server accepts them.
                throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
        }
    }

    void Execute(Output output, string sql, IEnumerable<(string, object)> parameters, bool inProcedure)
    {
        byte done = inProcedure ? (byte)0xFF : (byte)0xFD;
        ushort more = inProcedure ? (ushort)1 : (ushort)0;
        // One lock on the shared SQLite connection runs every session's statements one at a time,
        // unlike SQL Server, which serves sessions concurrently.
        lock (connection)
        {
            try
            {
                using var command = connection.CreateCommand();
                command.CommandText = Translate(sql);
                // Decimal parameters reach SQLite as double and can lose precision that SQL
                // Server's decimal keeps; bools become 1 or 0 and DateTimes become text.
                foreach (var (name, value) in parameters ?? Enumerable.Empty<(string, object)>())
                    command.Parameters.AddWithValue(name, value switch
                    {
                        null => DBNull.Value,
                        bool b => b ? 1 : 0,
                        DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
                        decimal m => (double)m,
                        _ => value
                    });
                using var reader = command.ExecuteReader();
                do
                {
                    if (reader.FieldCount > 0) output.ResultSet(reader, done);
                } while (reader.NextResult());
                output.Done(done, (ushort)(more | (reader.RecordsAffected >= 0 ? 0x10 : 0)), 0xC5, Math.Max(reader.RecordsAffected, 0));
            }
            catch (Exception ex)
            {
                output.Error(ex.Message);
                output.Done(done, (ushort)(more | 0x02), 0, 0);
            }
        }
        if (inProcedure)
        {
            output.Byte(0x79).Int(0);
            output.Done(0xFE, 0, 0, 0);
        }
    }

    sealed class Output
    {
        readonly MemoryStream buffer = new MemoryStream();

        public Output Byte(byte value) { buffer.WriteByte(value); return this; }
        public Output Bytes(byte[] value) { buffer.Write(value); return this; }
        public Output Short(int value) => Bytes(BitConverter.GetBytes((ushort)value));
        public Output Int(int value) => Bytes(BitConverter.GetBytes(value));
        public Output Long(long value) => Bytes(BitConverter.GetBytes(value));
        public Output BVarChar(string value) => Byte((byte)value.Length).Bytes(Encoding.Unicode.GetBytes(value));

        public void PreLogin()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT and MARS (off), then their data.
            Bytes(new byte[] { 0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 0x02, 0, 0 });
        }

        public void LoginAck()
        {
            EnvChange(1, Encoding.Unicode.GetBytes("master"), true);
            EnvChange(7, Collation, false);
            EnvChange(4, Encoding.Unicode.GetBytes(PacketSize.ToString()), true);
            var ack = new Output().Byte(1).Bytes(new byte[] { 0x74, 0, 0, 0x04 }).BVarChar("Microsoft SQL Server").Bytes(new byte[] { 16, 0, 0, 0 });
            Byte(0xAD).Short((int)ack.buffer.Length).Bytes(ack.buffer.ToArray());
            Done(0xFD, 0, 0, 0);
        }

        void EnvChange(byte type, byte[] value, bool unicode)
        {
            var change = new Output().Byte(type).Byte((byte)(unicode ? value.Length / 2 : value.Length)).Bytes(value).Byte(0);
            Byte(0xE3).Short((int)change.buffer.Length).Bytes(change.buffer.ToArray());
        }

        public void Done(byte token, ushort status, ushort command, long count) => Byte(token).Short(status).Short(command).Long(count);

        public void Error(string message)
        {
            // Every error goes out as number 50000, state 1, severity 16, from server "sqlite",
            // whatever failed. SQL Server sends each error's own number, so code that branches on
            // SqlException.Number only ever sees 50000 here.
            var error = new Output().Int(50000).Byte(1).Byte(16).Short(message.Length).Bytes(Encoding.Unicode.GetBytes(message)).BVarChar("sqlite").BVarChar("").Int(1);
            Byte(0xAA).Short((int)error.buffer.Length).Bytes(error.buffer.ToArray());
        }

        public void ResultSet(SqliteDataReader reader, byte done)
        {
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
            var types = new char[reader.FieldCount];
            var scales = new byte[reader.FieldCount];
            Byte(0x81).Short(reader.FieldCount);
            for (int i = 0; i < reader.FieldCount; i++)
            {
                var values = rows.Select(r => r[i]).Where(v => v is not DBNull).ToList();
                // Column metadata differs from SQL Server's. The type comes from the declared type
                // name, or from the first non-null value; decimals are reported with precision 38
                // and the largest scale in the column, and all text as nvarchar(max).
                types[i] = ColumnType(reader.GetDataTypeName(i).ToUpperInvariant(), values.FirstOrDefault());
                Int(0).Short(1);
                switch (types[i])
                {
                    case 'i': Byte(0x26).Byte(4); break;
                    case 'l': Byte(0x26).Byte(8); break;
                    case 'b': Byte(0x68).Byte(1); break;
                    case 'f': Byte(0x6D).Byte(8); break;
                    case 'd': Byte(0x6F).Byte(8); break;
                    case 'm':
                        scales[i] = (byte)values.Select(v => (decimal.GetBits(Convert.ToDecimal(v, CultureInfo.InvariantCulture))[3] >> 16) & 0xFF).DefaultIfEmpty(0).Max();
                        Byte(0x6A).Byte(17).Byte(38).Byte(scales[i]);
                        break;
                    default: Byte(0xE7).Short(0xFFFF).Bytes(Collation); break;
                }
                BVarChar(reader.GetName(i));
            }
            foreach (var row in rows)
            {
                Byte(0xD1);
                for (int i = 0; i < row.Length; i++) Value(types[i], scales[i], row[i]);
            }
            Done(done, 0x11, 0xC1, rows.Count);
        }

        static char ColumnType(string declared, object sample)
        {
            if (declared.Contains("BIT")) return 'b';
            if (declared.Contains("BIGINT")) return 'l';
            if (declared.Contains("INT")) return sample is long n && (n > int.MaxValue || n < int.MinValue) ? 'l' : 'i';
            if (declared.Contains("DATE") || declared.Contains("TIME")) return 'd';
            if (declared.Contains("DEC") || declared.Contains("NUMERIC") || declared.Contains("MONEY")) return 'm';
            if (declared.Contains("REAL") || declared.Contains("FLOA") || declared.Contains("DOUB")) return 'f';
            if (declared.Contains("CHAR") || declared.Contains("TEXT") || declared.Contains("CLOB")) return 's';
            return sample switch { long => ColumnType("INT", sample), double => 'f', _ => 's' };
        }

        void Value(char type, byte scale, object value)
        {
            var invariant = CultureInfo.InvariantCulture;
            bool isNull = value is DBNull;
            switch (type)
            {
                case 'i': if (isNull) Byte(0); else Byte(4).Int(Convert.ToInt32(value, invariant)); break;
                case 'l': if (isNull) Byte(0); else Byte(8).Long(Convert.ToInt64(value, invariant)); break;
                case 'b': if (isNull) Byte(0); else Byte(1).Byte((byte)(Convert.ToInt64(value, invariant) != 0 ? 1 : 0)); break;
                case 'f': if (isNull) Byte(0); else Byte(8).Bytes(BitConverter.GetBytes(Convert.ToDouble(value, invariant))); break;
                case 'd':
                    if (isNull) { Byte(0); break; }
                    var date = DateTime.Parse(Convert.ToString(value, invariant), invariant);
                    Byte(8).Int((date.Date - Epoch).Days).Int((int)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3));
                    break;
                case 'm':
                    if (isNull) { Byte(0); break; }
                    decimal number = Convert.ToDecimal(value, invariant);
                    var magnitude = new BigInteger(Math.Abs(number) * (decimal)BigInteger.Pow(10, scale)).ToByteArray(isUnsigned: true);
                    Byte(17).Byte((byte)(number < 0 ? 0 : 1)).Bytes(magnitude).Bytes(new byte[16 - magnitude.Length]);
                    break;
                default:
                    if (isNull) { Long(-1); break; }
                    byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, invariant));
                    Long(text.Length);
                    if (text.Length > 0) Int(text.Length).Bytes(text);
                    Int(0);
                    break;
            }
        }

        public void Send(Stream stream)
        {
            byte[] data = buffer.ToArray();
            byte id = 1;
            for (int offset = 0; offset < data.Length || offset == 0; offset += PacketSize - 8)
            {
                int length = Math.Min(PacketSize - 8, data.Length - offset);
                bool last = offset + length >= data.Length;
                stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, id++, 0 });
                stream.Write(data, offset, length);
                if (last) break;
            }
        }
    }
}
