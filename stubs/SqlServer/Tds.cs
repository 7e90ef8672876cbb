/*
 * Answers a SQL Server client over TDS. TdsIo joins the packets of one client message, and
 * TdsReader takes LOGIN7 fields and RPC parameters out of it as RpcParam values. TdsColumn.For
 * picks a wire type for each .NET result type. TdsWriter gathers response tokens in a buffer and
 * cuts them into packets: FlushIfFull sends whole packets early, and Send ends the message and
 * restarts packet numbering at 1.
 */
using System.Globalization;
using System.Numerics;
using System.Text;

namespace SqlServerStub;

// TDS data types this stub writes (and mostly reads).
static class T
{
    public const byte IntN = 0x26, BitN = 0x68, FltN = 0x6D, DecimalN = 0x6A, NumericN = 0x6C, MoneyN = 0x6E, DateTimN = 0x6F,
        DateN = 0x28, TimeN = 0x29, DateTime2N = 0x2A, DateTimeOffsetN = 0x2B, Guid = 0x24,
        Int1 = 0x30, Bit = 0x32, Int2 = 0x34, Int4 = 0x38, DateTim4 = 0x3A, Flt4 = 0x3B, Money = 0x3C, DateTime = 0x3D, Flt8 = 0x3E, Money4 = 0x7A, Int8 = 0x7F,
        BigVarBinary = 0xA5, BigVarChar = 0xA7, BigBinary = 0xAD, BigChar = 0xAF, NVarChar = 0xE7, NChar = 0xEF,
        Text = 0x23, NText = 0x63, Image = 0x22, Xml = 0xF1;
    public const int Max = 0xFFFF;
    // SQL_Latin1_General_CP1_CI_AS
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    public static readonly DateTime Epoch1900 = new(1900, 1, 1), MinDateTime = new(1753, 1, 1);
}

// A column (or output parameter) as it is described to the client.
sealed class TdsColumn
{
    public string Name = "";
    public byte Type;
    public int Size;            // INTN/FLTN/DATETIMN byte size; NVARCHAR/VARBINARY max length in bytes (T.Max = MAX)
    public byte Precision, Scale;

    public static TdsColumn For(string name, Type t, int size, int precision, int scale)
    {
        TdsColumn C(byte type, int sz, int p = 0, int s = 0) => new() { Name = name ?? "", Type = type, Size = sz, Precision = (byte)p, Scale = (byte)s };
        if (t == typeof(bool)) return C(T.BitN, 1);
        if (t == typeof(byte)) return C(T.IntN, 1);
        if (t == typeof(sbyte) || t == typeof(short)) return C(T.IntN, 2);
        if (t == typeof(ushort) || t == typeof(int)) return C(T.IntN, 4);
        if (t == typeof(uint) || t == typeof(long) || t == typeof(ulong)) return C(T.IntN, 8);
        if (t == typeof(float)) return C(T.FltN, 4);
        if (t == typeof(double)) return C(T.FltN, 8);
        if (t == typeof(decimal))
        {
            int p = Math.Clamp(precision, 1, 38);
            return C(T.DecimalN, 17, p, Math.Clamp(scale, 0, p));
        }
        // All three go out as 8-byte datetime, so a client reads back a DateTime in 1/300-second
        // steps with no offset, whereas SQL Server sends date and datetimeoffset columns as their
        // own types and keeps the offset.
        if (t == typeof(DateTime) || t == typeof(DateOnly) || t == typeof(DateTimeOffset)) return C(T.DateTimN, 8);
        if (t == typeof(TimeSpan) || t == typeof(TimeOnly)) return C(T.TimeN, 5, 0, 7);
        if (t == typeof(byte[])) return C(T.BigVarBinary, size > 0 && size <= 8000 ? size : T.Max);
        return C(T.NVarChar, size > 0 && size <= 4000 ? size * 2 : T.Max);
    }
}

// Reads one client message (all packets up to EOM) from the socket.
static class TdsIo
{
    public static (byte Type, byte Status, byte[] Data)? ReadMessage(Stream s)
    {
        var hdr = new byte[8];
        var data = new MemoryStream();
        byte type = 0, status = 0;
        for (bool first = true; ; first = false)
        {
            if (s.ReadAtLeast(hdr, 8, false) < 8) return null;
            int len = hdr[2] << 8 | hdr[3];
            var body = new byte[Math.Max(0, len - 8)];
            if (s.ReadAtLeast(body, body.Length, false) < body.Length) return null;
            if (first) { type = hdr[0]; status = hdr[1]; }
            data.Write(body);
            if ((hdr[1] & 1) != 0) return (type, status, data.ToArray());
        }
    }
}

// Parses message payloads: LOGIN7 fields, ALL_HEADERS, RPC parameters.
sealed class TdsReader(byte[] d)
{
    public readonly byte[] Data = d;
    public int Pos;
    public bool More => Pos < Data.Length;

    public byte U8() => Data[Pos++];
    public ushort U16() { var v = BitConverter.ToUInt16(Data, Pos); Pos += 2; return v; }
    public int I32() { var v = BitConverter.ToInt32(Data, Pos); Pos += 4; return v; }
    public long I64() { var v = BitConverter.ToInt64(Data, Pos); Pos += 8; return v; }
    public byte[] Bytes(int n) { var b = Data.AsSpan(Pos, n).ToArray(); Pos += n; return b; }
    public string Ucs2(int chars) { var s = Encoding.Unicode.GetString(Data, Pos, chars * 2); Pos += chars * 2; return s; }
    public string BVarChar() => Ucs2(U8());

    public void SkipAllHeaders()
    {
        if (Data.Length - Pos >= 4) Pos += BitConverter.ToInt32(Data, Pos);
    }

    // LOGIN7: a string given by its (offset, char count) pair at position ib.
    public string LoginField(int ib) =>
        Encoding.Unicode.GetString(Data, BitConverter.ToUInt16(Data, ib), BitConverter.ToUInt16(Data, ib + 2) * 2);

    byte[] Plp()
    {
        long total = I64();
        if (total == -1) return null;
        var ms = new MemoryStream();
        for (int n; (n = I32()) != 0;) ms.Write(Bytes(n));
        return ms.ToArray();
    }

    static readonly Encoding Ansi = CodePagesEncodingProvider.Instance.GetEncoding(1252);

    // RPC parameter: name, status, TYPE_INFO, value. Returns the .NET value and a column describing its type.
    public RpcParam Param()
    {
        var p = new RpcParam { Name = BVarChar() };
        p.Output = (U8() & 1) != 0;
        byte t = U8();
        var col = new TdsColumn { Name = p.Name, Type = t };
        p.Type = col;
        int fixedLen = t switch { T.Int1 or T.Bit => 1, T.Int2 => 2, T.Int4 or T.DateTim4 or T.Flt4 or T.Money4 => 4, T.Int8 or T.DateTime or T.Flt8 or T.Money => 8, _ => -1 };
        int len;
        if (fixedLen > 0) len = col.Size = fixedLen;
        else
            switch (t)
            {
                case T.IntN: case T.BitN: case T.FltN: case T.DateTimN: case T.MoneyN: case T.Guid:
                    col.Size = U8(); len = U8(); break;
                case T.DecimalN: case T.NumericN:
                    U8(); col.Precision = U8(); col.Scale = U8(); len = U8(); break;
                case T.DateN:
                    len = U8(); break;
                case T.TimeN: case T.DateTime2N: case T.DateTimeOffsetN:
                    col.Scale = U8(); len = U8(); break;
                case T.BigVarChar: case T.BigChar: case T.NVarChar: case T.NChar: case T.BigVarBinary: case T.BigBinary:
                    {
                        int max = U16();
                        // Skips the five collation bytes, so BigVarChar and BigChar text is always
                        // decoded as code page 1252, whatever collation the client names; SQL
                        // Server decodes by that collation.
                        if (t != T.BigVarBinary && t != T.BigBinary) Pos += 5;
                        var raw = max == T.Max ? Plp() : ReadShortLen();
                        p.Value = raw == null ? null : t == T.NVarChar || t == T.NChar ? Encoding.Unicode.GetString(raw)
                            : t == T.BigVarChar || t == T.BigChar ? Ansi.GetString(raw) : raw;
                        return p;
                    }
                case T.Text: case T.NText: case T.Image:
                    {
                        I32();
                        if (t != T.Image) Pos += 5;
                        int n = I32();
                        var raw = n == -1 ? null : Bytes(n);
                        p.Value = raw == null ? null : t == T.NText ? Encoding.Unicode.GetString(raw) : t == T.Text ? Ansi.GetString(raw) : raw;
                        return p;
                    }
                case T.Xml:
                    if (U8() != 0) { BVarChar(); BVarChar(); Ucs2(U16()); }
                    var x = Plp();
                    p.Value = x == null ? null : Encoding.Unicode.GetString(x);
                    return p;
                default:
                    throw new StubError(8016, $"Unsupported RPC parameter type 0x{t:X2} for {p.Name}.");
            }
        if (len == 0) return p;
        var b = Bytes(len);
        p.Value = t switch
        {
            T.Int1 or T.Int2 or T.Int4 or T.Int8 or T.IntN => len switch { 1 => b[0], 2 => BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => (object)BitConverter.ToInt64(b) },
            T.Bit or T.BitN => b[0] != 0,
            T.Flt4 or T.Flt8 or T.FltN => len == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b),
            T.Money or T.Money4 or T.MoneyN => (len == 4 ? BitConverter.ToInt32(b) : ((long)BitConverter.ToInt32(b) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m,
            T.DecimalN or T.NumericN => (b[0] == 1 ? 1 : -1) * (decimal)new BigInteger(b.AsSpan(1), isUnsigned: true) / Pow10(col.Scale),
            T.DateTime or T.DateTim4 or T.DateTimN => len == 4
                ? T.Epoch1900.AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2))
                : T.Epoch1900.AddDays(BitConverter.ToInt32(b)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) * 10 / 3.0)),
            T.DateN => DateTime.MinValue.AddDays(Int(b, 0, 3)),
            T.TimeN => new TimeSpan(Int(b, 0, len) * (long)Math.Pow(10, 7 - col.Scale)),
            T.DateTime2N or T.DateTimeOffsetN => DateTime2(b, col.Scale, t == T.DateTimeOffsetN),
            T.Guid => new Guid(b).ToString(),
            _ => null,
        };
        return p;
    }

    byte[] ReadShortLen() { int n = U16(); return n == 0xFFFF ? null : Bytes(n); }
    static long Int(byte[] b, int off, int n) { long v = 0; for (int i = n - 1; i >= 0; i--) v = v << 8 | b[off + i]; return v; }
    static decimal Pow10(int n) { decimal r = 1; while (n-- > 0) r *= 10; return r; }

    static DateTime DateTime2(byte[] b, int scale, bool offset)
    {
        int tlen = b.Length - (offset ? 5 : 3);
        var dt = DateTime.MinValue.AddDays(Int(b, tlen, 3)).AddTicks(Int(b, 0, tlen) * (long)Math.Pow(10, 7 - scale));
        return offset ? dt.AddMinutes(BitConverter.ToInt16(b, tlen + 3)) : dt; // DATETIMEOFFSET is stored as UTC: give local clock time
    }
}

sealed class RpcParam
{
    public string Name;
    public bool Output;
    public TdsColumn Type;
    public object Value;
}

sealed class StubError(int number, string message) : Exception(message)
{
    public int Number = number;
}

// Builds a response message token by token and sends it as TDS packets.
sealed class TdsWriter(Stream net)
{
    public int PacketSize = 4096;
    readonly MemoryStream buf = new();
    byte packetId = 1;

    public const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
    public const ushort More = 0x1, Error = 0x2, Count = 0x10, Attention = 0x20;

    void B(byte v) => buf.WriteByte(v);
    void U16(int v) { B((byte)v); B((byte)(v >> 8)); }
    void I32(int v) => buf.Write(BitConverter.GetBytes(v));
    void I64(long v) => buf.Write(BitConverter.GetBytes(v));
    void Raw(byte[] b) => buf.Write(b);
    void BVarChar(string s) { s ??= ""; if (s.Length > 128) s = s[..128]; B((byte)s.Length); Raw(Encoding.Unicode.GetBytes(s)); }
    void UsVarChar(string s) { if (s.Length > 4000) s = s[..4000]; U16(s.Length); Raw(Encoding.Unicode.GetBytes(s)); }

    public static byte[] BVarCharBytes(string s) => [(byte)s.Length, .. Encoding.Unicode.GetBytes(s)];
    public static byte[] BVarByte(byte[] b) => [(byte)b.Length, .. b];

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
    {
        B(0xE3); U16(1 + newValue.Length + oldValue.Length); B(type); Raw(newValue); Raw(oldValue);
    }

    public void LoginAck()
    {
        const string prog = "Microsoft SQL Server";
        B(0xAD); U16(1 + 4 + 1 + prog.Length * 2 + 4);
        B(1); Raw([0x74, 0x00, 0x00, 0x04]); // TSQL, TDS 7.4
        BVarChar(prog); Raw([12, 0, 0x07, 0xD0]); // reports 12.0.2000
    }

    public void Message(bool error, int number, string text, byte cls = 16)
    {
        text ??= "";
        if (text.Length > 4000) text = text[..4000];
        B(error ? (byte)0xAA : (byte)0xAB);
        U16(4 + 1 + 1 + 2 + text.Length * 2 + 1 + 2 * "mariadb".Length + 1 + 4);
        // State and line number are fixed at 1 and the server name is constant text, where SQL
        // Server sends the error's own state, procedure and line, and its instance name.
        I32(number); B(1); B(cls); UsVarChar(text); BVarChar("mariadb"); BVarChar(""); I32(1);
    }

    public void DoneToken(byte token, ushort status, ushort curCmd, long count)
    {
        B(token); U16(status); U16(curCmd); I64(count);
    }

    public void ReturnStatus(int v) { B(0x79); I32(v); }

    public void ColMetadata(IReadOnlyList<TdsColumn> cols)
    {
        B(0x81); U16(cols.Count);
        foreach (var c in cols) { I32(0); U16(0x0009); TypeInfo(c); BVarChar(c.Name); }
    }

    public void Row(IReadOnlyList<TdsColumn> cols, object[] values)
    {
        B(0xD1);
        for (int i = 0; i < cols.Count; i++) Value(cols[i], values[i]);
    }

    public void ReturnValue(int ordinal, string name, TdsColumn c, object v)
    {
        B(0xAC); U16(ordinal); BVarChar(name); B(1); I32(0); U16(0x0009); TypeInfo(c); Value(c, v);
    }

    void TypeInfo(TdsColumn c)
    {
        B(c.Type);
        switch (c.Type)
        {
            case T.DecimalN: B(17); B(c.Precision); B(c.Scale); break;
            case T.TimeN: B(c.Scale); break;
            case T.NVarChar: U16(c.Size); Raw(T.Collation); break;
            case T.BigVarBinary: U16(c.Size); break;
            default: B((byte)c.Size); break;
        }
    }

    // Writes one value; a value that cannot be converted to the column's type is sent as NULL.
    void Value(TdsColumn c, object v)
    {
        long start = buf.Length;
        try
        {
            if (v == null || v is DBNull || !TryValue(c, v)) Null(c);
        }
        catch (Exception)
        {
            buf.SetLength(start);
            Null(c);
        }
    }

    void Null(TdsColumn c)
    {
        if (c.Size == T.Max && (c.Type == T.NVarChar || c.Type == T.BigVarBinary)) I64(-1);
        else if (c.Type == T.NVarChar || c.Type == T.BigVarBinary) U16(0xFFFF);
        else B(0);
    }

    bool TryValue(TdsColumn c, object v)
    {
        var inv = CultureInfo.InvariantCulture;
        switch (c.Type)
        {
            case T.IntN:
                long l = v is string si ? long.Parse(si, inv) : Convert.ToInt64(v, inv);
                B((byte)c.Size);
                if (c.Size == 1) B((byte)l); else if (c.Size == 2) U16((short)l); else if (c.Size == 4) I32(checked((int)l)); else I64(l);
                return true;
            case T.BitN:
                B(1); B((byte)(v is string sb ? (sb != "0" && !sb.Equals("false", StringComparison.OrdinalIgnoreCase) ? 1 : 0) : Convert.ToBoolean(v, inv) ? 1 : 0));
                return true;
            case T.FltN:
                B((byte)c.Size);
                if (c.Size == 4) Raw(BitConverter.GetBytes(Convert.ToSingle(v, inv))); else Raw(BitConverter.GetBytes(Convert.ToDouble(v, inv)));
                return true;
            case T.DecimalN:
                {
                    decimal d = Math.Round(Convert.ToDecimal(v, inv), Math.Min((int)c.Scale, 28));
                    int[] bits = decimal.GetBits(d);
                    int e = (bits[3] >> 16) & 0xFF;
                    var m = ((BigInteger)(uint)bits[2] << 64 | (BigInteger)(uint)bits[1] << 32 | (uint)bits[0]) * BigInteger.Pow(10, c.Scale - e);
                    var mb = m.ToByteArray(isUnsigned: true);
                    if (mb.Length > 16) return false;
                    B(17); B((byte)(d < 0 ? 0 : 1)); Raw(mb); Raw(new byte[16 - mb.Length]);
                    return true;
                }
            case T.DateTimN:
                {
                    var dt = v switch
                    {
                        DateTime x => x,
                        DateOnly x => x.ToDateTime(TimeOnly.MinValue),
                        DateTimeOffset x => x.DateTime,
                        _ => DateTime.Parse(Convert.ToString(v, inv), inv),
                    };
                    if (dt < T.MinDateTime) return false;
                    int days = (dt.Date - T.Epoch1900).Days;
                    long ticks = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (ticks >= 300L * 86400) { days++; ticks = 0; }
                    B(8); I32(days); I32((int)(uint)ticks);
                    return true;
                }
            case T.TimeN:
                {
                    var ts = v switch { TimeSpan x => x, TimeOnly x => x.ToTimeSpan(), DateTime x => x.TimeOfDay, _ => TimeSpan.Parse(Convert.ToString(v, inv), inv) };
                    if (ts < TimeSpan.Zero || ts >= TimeSpan.FromDays(1)) return false;
                    B(5); Raw(BitConverter.GetBytes(ts.Ticks)[..5]);
                    return true;
                }
            case T.BigVarBinary:
                VarBytes(c, v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v, inv)));
                return true;
            default:
                {
                    string s = v switch
                    {
                        string x => x,
                        byte[] x => Encoding.UTF8.GetString(x),
                        DateTime x => x.ToString(x.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", inv),
                        bool x => x ? "1" : "0",
                        _ => Convert.ToString(v, inv),
                    };
                    VarBytes(c, Encoding.Unicode.GetBytes(s));
                    return true;
                }
        }
    }

    void VarBytes(TdsColumn c, byte[] b)
    {
        if (c.Size == T.Max)
        {
            I64(b.Length);
            if (b.Length > 0) { I32(b.Length); Raw(b); }
            I32(0);
        }
        else { U16(b.Length); Raw(b); }
    }

    public void FlushIfFull()
    {
        if (buf.Length >= 4 * PacketSize) Flush(false, 4);
    }

    public void Send(byte type = 4) => Flush(true, type);

    void Flush(bool final, byte type)
    {
        byte[] data = buf.GetBuffer();
        int len = (int)buf.Length, max = PacketSize - 8, off = 0;
        while (len - off > max) { Packet(type, data, off, max, false); off += max; }
        if (final) { Packet(type, data, off, len - off, true); off = len; packetId = 1; }
        var rest = data.AsSpan(off, len - off).ToArray();
        buf.SetLength(0);
        buf.Write(rest);
    }

    void Packet(byte type, byte[] data, int off, int n, bool eom)
    {
        var p = new byte[n + 8];
        // Bytes 4 and 5 (SPID) and byte 7 (window) stay zero; SQL Server puts the connection's
        // SPID in every packet header it sends.
        p[0] = type; p[1] = (byte)(eom ? 1 : 0); p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = packetId++;
        Buffer.BlockCopy(data, off, p, 8, n);
        net.Write(p);
    }
}
