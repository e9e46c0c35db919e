// SQL Server stand-in (TDS endpoint over PostgreSQL): TDS packets, byte readers/writers and the data types on the wire.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Reads one request message (one or more packets up to end-of-message) from the client.</summary>
    sealed class TdsReader
    {
        public byte[] Data; public int Pos;
        public TdsReader(byte[] data) { Data = data; }

        public static bool ReadMessage(Stream s, out byte type, out byte[] data, out bool reset)
        {
            var ms = new MemoryStream(); type = 0; data = null; reset = false;
            var h = new byte[8];
            while (true)
            {
                if (!Fill(s, h, 8)) return false;
                type = h[0]; reset |= (h[1] & 0x08) != 0;
                int len = (h[2] << 8) | h[3];
                var body = new byte[len - 8];
                if (!Fill(s, body, body.Length)) return false;
                ms.Write(body, 0, body.Length);
                if ((h[1] & 1) != 0) break;
            }
            data = ms.ToArray();
            return true;
        }

        static bool Fill(Stream s, byte[] b, int n)
        {
            int got = 0;
            while (got < n) { int k = s.Read(b, got, n - got); if (k <= 0) return false; got += k; }
            return true;
        }

        public bool End => Pos >= Data.Length;
        public byte Byte() => Data[Pos++];
        public ushort UShort() { var v = BitConverter.ToUInt16(Data, Pos); Pos += 2; return v; }
        public int Int() { var v = BitConverter.ToInt32(Data, Pos); Pos += 4; return v; }
        public uint UInt() { var v = BitConverter.ToUInt32(Data, Pos); Pos += 4; return v; }
        public ulong ULong() { var v = BitConverter.ToUInt64(Data, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { var b = new byte[n]; Array.Copy(Data, Pos, b, 0, n); Pos += n; return b; }
        public string Ucs2(int chars) { var s = Encoding.Unicode.GetString(Data, Pos, chars * 2); Pos += chars * 2; return s; }
        public string BVarChar() => Ucs2(Byte());
        public string USVarChar() => Ucs2(UShort());
        public void SkipAllHeaders() { if (Data.Length >= 4) Pos += BitConverter.ToInt32(Data, 0); }
    }

    /// <summary>Builds one response message and sends it split into packets.</summary>
    sealed class TdsWriter
    {
        readonly MemoryStream ms = new MemoryStream();
        public int Pos => (int)ms.Position;
        public void Byte(byte b) => ms.WriteByte(b);
        public void Bytes(byte[] b) => ms.Write(b, 0, b.Length);
        public void UShort(int v) => Bytes(BitConverter.GetBytes((ushort)v));
        public void Int(int v) => Bytes(BitConverter.GetBytes(v));
        public void UInt(uint v) => Bytes(BitConverter.GetBytes(v));
        public void Long(long v) => Bytes(BitConverter.GetBytes(v));
        public void Ucs2(string s) => Bytes(Encoding.Unicode.GetBytes(s));
        public void BVarChar(string s) { s ??= ""; Byte((byte)s.Length); Ucs2(s); }
        public void USVarChar(string s) { s ??= ""; UShort(s.Length); Ucs2(s); }

        /// <summary>Writes a token with a USHORT length prefix computed from its body.</summary>
        public void Token(byte tok, Action body)
        {
            Byte(tok); int p = Pos; UShort(0); body();
            int end = Pos; ms.Position = p; UShort(end - p - 2); ms.Position = end;
        }

        public void Send(Stream s, byte type, int packetSize)
        {
            var data = ms.ToArray(); int max = packetSize - 8, off = 0; byte id = 1;
            do
            {
                int n = Math.Min(max, data.Length - off);
                var p = new byte[n + 8];
                p[0] = type; p[1] = (byte)(off + n >= data.Length ? 1 : 0);
                // Bytes 4 and 5 carry the same SPID of 51 for every session, whereas SQL Server
                // puts each connection's own session id there.
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[4] = 0; p[5] = 51; p[6] = id++; p[7] = 0;
                Array.Copy(data, off, p, 8, n);
                s.Write(p, 0, p.Length);
                off += n;
            } while (off < data.Length);
            s.Flush();
            ms.SetLength(0);
        }
    }

    /// <summary>A TDS TYPE_INFO: reads and writes values of that type.</summary>
    sealed class TdsType
    {
        /// <summary>
        /// String types get this one collation unless the client sends its own, so result columns
        /// all carry it, while SQL Server reports each column's own collation.
        /// </summary>
        public static readonly byte[] DefaultCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        public byte Code; public int Size; public byte Prec, Scale; public byte[] Collation = DefaultCollation;

        public TdsType(byte code, int size = 0, byte prec = 0, byte scale = 0) { Code = code; Size = size; Prec = prec; Scale = scale; }

        bool IsUShortLen => Code == 0xE7 || Code == 0xEF || Code == 0xA7 || Code == 0xAF || Code == 0xA5 || Code == 0xAD;
        bool IsPlp => IsUShortLen && Size == 0xFFFF;
        bool IsLongLen => Code == 0x63 || Code == 0x23 || Code == 0x22;
        bool IsUnicode => Code == 0xE7 || Code == 0xEF || Code == 0x63;
        bool IsAnsi => Code == 0xA7 || Code == 0xAF || Code == 0x23;
        bool IsFixed => Code == 0x30 || Code == 0x32 || Code == 0x34 || Code == 0x38 || Code == 0x7F || Code == 0x3B || Code == 0x3E
            || Code == 0x3D || Code == 0x3A || Code == 0x3C || Code == 0x7A || Code == 0x1F;

        public static TdsType NVarChar(bool max) => new TdsType(0xE7, max ? 0xFFFF : 8000);
        public static TdsType VarBinary(bool max) => new TdsType(0xA5, max ? 0xFFFF : 8000);

        public static TdsType Read(TdsReader r)
        {
            var t = new TdsType(r.Byte());
            switch (t.Code)
            {
                case 0x30: case 0x32: t.Size = 1; break;
                case 0x34: t.Size = 2; break;
                case 0x38: case 0x3B: case 0x3A: case 0x7A: t.Size = 4; break;
                case 0x7F: case 0x3E: case 0x3D: case 0x3C: t.Size = 8; break;
                case 0x1F: break;
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: t.Size = r.Byte(); break;
                case 0x6A: case 0x6C: case 0x37: case 0x3F: t.Size = r.Byte(); t.Prec = r.Byte(); t.Scale = r.Byte(); break;
                case 0x28: break;
                case 0x29: case 0x2A: case 0x2B: t.Scale = r.Byte(); break;
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: t.Size = r.UShort(); t.Collation = r.Bytes(5); break;
                case 0xA5: case 0xAD: t.Size = r.UShort(); break;
                case 0x63: case 0x23: t.Size = r.Int(); t.Collation = r.Bytes(5); break;
                case 0x22: t.Size = r.Int(); break;
                // Type codes not listed, such as xml or sql_variant, throw here, while SQL Server
                // accepts them as parameters.
                default: throw new NotSupportedException("TDS type 0x" + t.Code.ToString("X2") + " is not supported by the stand-in");
            }
            return t;
        }

        public object ReadValue(TdsReader r)
        {
            byte[] b;
            if (IsFixed) b = r.Bytes(Size);
            else if (IsPlp)
            {
                if (r.ULong() == ulong.MaxValue) return null;
                var ms = new MemoryStream();
                for (uint n; (n = r.UInt()) != 0;) ms.Write(r.Bytes((int)n), 0, (int)n);
                b = ms.ToArray();
            }
            else if (IsUShortLen) { int n = r.UShort(); if (n == 0xFFFF) return null; b = r.Bytes(n); }
            else if (IsLongLen) { int n = r.Int(); if (n == -1) return null; b = r.Bytes(n); }
            else { int n = r.Byte(); if (n == 0) return null; b = r.Bytes(n); }
            return Decode(b);
        }

        object Decode(byte[] b)
        {
            if (IsUnicode) return Encoding.Unicode.GetString(b);
            // Non-Unicode text is decoded as Latin-1 whatever the collation says, while SQL Server
            // uses the code page of the value's collation.
            if (IsAnsi) return Encoding.Latin1.GetString(b);
            switch (Code)
            {
                case 0x30: case 0x34: case 0x38: case 0x7F: case 0x26:
                    return b.Length == 1 ? b[0] : b.Length == 2 ? BitConverter.ToInt16(b, 0) : b.Length == 4 ? BitConverter.ToInt32(b, 0) : (object)BitConverter.ToInt64(b, 0);
                case 0x32: case 0x68: return b[0] != 0;
                case 0x3B: case 0x3E: case 0x6D: return b.Length == 4 ? BitConverter.ToSingle(b, 0) : (object)BitConverter.ToDouble(b, 0);
                case 0x3C: case 0x7A: case 0x6E:
                    return b.Length == 4 ? BitConverter.ToInt32(b, 0) / 10000m : (((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m;
                case 0x3D: case 0x3A: case 0x6F:
                    if (b.Length == 4) return Conv.Base1900.AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2));
                    return Conv.Base1900.AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) / 0.3));
                case 0x6A: case 0x6C: case 0x37: case 0x3F:
                    {
                        var mag = new BigInteger(b.AsSpan(1), isUnsigned: true);
                        var d = (decimal)mag / (decimal)BigInteger.Pow(10, Scale);
                        return b[0] == 0 ? -d : d;
                    }
                case 0x28: return Date3(b, 0);
                case 0x29: return new TimeSpan(Time(b, b.Length));
                case 0x2A: return Date3(b, b.Length - 3).AddTicks(Time(b, b.Length - 3));
                case 0x2B: return Date3(b, b.Length - 5).AddTicks(Time(b, b.Length - 5)).AddMinutes(BitConverter.ToInt16(b, b.Length - 2));
                case 0x24: return new Guid(b);
                default: return b;
            }
        }

        static DateTime Date3(byte[] b, int off) => DateTime.MinValue.AddDays(b[off] | (b[off + 1] << 8) | (b[off + 2] << 16));
        long Time(byte[] b, int len)
        {
            long v = 0; for (int i = len - 1; i >= 0; i--) v = (v << 8) | b[i];
            for (int s = Scale; s < 7; s++) v *= 10;
            return v;
        }

        /// <summary>Types that cannot be sent back as RETURNVALUE are mapped to one that can.</summary>
        public TdsType ForOutput()
        {
            switch (Code)
            {
                case 0x63: return new TdsType(0xE7, 0xFFFF) { Collation = Collation };
                case 0x23: return new TdsType(0xA7, 0xFFFF) { Collation = Collation };
                case 0x22: return new TdsType(0xA5, 0xFFFF);
                case 0x30: case 0x34: case 0x38: case 0x7F: return new TdsType(0x26, Size);
                case 0x32: return new TdsType(0x68, 1);
                case 0x3B: case 0x3E: return new TdsType(0x6D, Size);
                case 0x3C: case 0x7A: return new TdsType(0x6E, Size);
                case 0x3D: case 0x3A: return new TdsType(0x6F, Size);
                case 0x37: return new TdsType(0x6A, Size, Prec, Scale);
                case 0x3F: return new TdsType(0x6C, Size, Prec, Scale);
                case 0x29: case 0x2B: return new TdsType(0x2A, 0, 0, Scale);
                default: return this;
            }
        }

        public void WriteInfo(TdsWriter w)
        {
            w.Byte(Code);
            switch (Code)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: w.Byte((byte)Size); break;
                case 0x6A: case 0x6C: w.Byte((byte)Size); w.Byte(Prec); w.Byte(Scale); break;
                case 0x2A: w.Byte(Scale); break;
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: w.UShort(Size); w.Bytes(Collation); break;
                case 0xA5: case 0xAD: w.UShort(Size); break;
            }
        }

        public void WriteValue(TdsWriter w, object v)
        {
            if (v == null || v is DBNull)
            {
                if (IsPlp) w.Long(-1); else if (IsUShortLen) w.UShort(0xFFFF); else w.Byte(0);
                return;
            }
            byte[] b;
            switch (Code)
            {
                case 0x26:
                    b = Size == 1 ? new[] { (byte)Conv.ToLong(v) } : Size == 2 ? BitConverter.GetBytes((short)Conv.ToLong(v))
                        : Size == 4 ? BitConverter.GetBytes((int)Conv.ToLong(v)) : BitConverter.GetBytes(Conv.ToLong(v));
                    break;
                case 0x68: b = new[] { (byte)(Conv.ToBool(v) ? 1 : 0) }; break;
                case 0x6D: b = Size == 4 ? BitConverter.GetBytes((float)Conv.ToDouble(v)) : BitConverter.GetBytes(Conv.ToDouble(v)); break;
                case 0x6E:
                    {
                        long m = (long)Math.Round(Conv.ToDecimal(v) * 10000m);
                        b = Size == 4 ? BitConverter.GetBytes((int)m) : Concat(BitConverter.GetBytes((int)(m >> 32)), BitConverter.GetBytes((uint)m));
                        break;
                    }
                case 0x6F:
                    {
                        var d = Conv.ToDateTime(v);
                        var days = (int)Math.Floor((d - Conv.Base1900).TotalDays);
                        var ticks = (uint)Math.Round((d - Conv.Base1900.AddDays(days)).TotalMilliseconds * 0.3);
                        if (ticks >= 300u * 86400) { days++; ticks = 0; }
                        b = Size == 4 ? Concat(BitConverter.GetBytes((ushort)days), BitConverter.GetBytes((ushort)(ticks / 300 / 60)))
                            : Concat(BitConverter.GetBytes(days), BitConverter.GetBytes(ticks));
                        break;
                    }
                case 0x6A: case 0x6C:
                    {
                        var d = Math.Round(Conv.ToDecimal(v), Math.Min((int)Scale, 28));
                        var mag = BigInteger.Abs(BigInteger.Parse(d.ToString("F" + Scale, CultureInfo.InvariantCulture).Replace(".", "")));
                        b = new byte[Size]; b[0] = (byte)(d < 0 ? 0 : 1);
                        var mb = mag.ToByteArray(isUnsigned: true);
                        Array.Copy(mb, 0, b, 1, Math.Min(mb.Length, Size - 1));
                        break;
                    }
                case 0x28: case 0x2A:
                    {
                        var d = Conv.ToDateTime(v);
                        int days = (int)(d.Date - DateTime.MinValue).TotalDays;
                        var date = new[] { (byte)days, (byte)(days >> 8), (byte)(days >> 16) };
                        if (Code == 0x28) { b = date; break; }
                        long t = d.TimeOfDay.Ticks; for (int s = Scale; s < 7; s++) t /= 10;
                        int tl = Scale <= 2 ? 3 : Scale <= 4 ? 4 : 5;
                        b = Concat(BitConverter.GetBytes(t)[..tl], date);
                        break;
                    }
                case 0x24: b = (v is Guid g ? g : Guid.Parse(v.ToString())).ToByteArray(); break;
                case 0xA5: case 0xAD: b = v as byte[] ?? Encoding.Unicode.GetBytes(Conv.ToStr(v)); break;
                default: b = IsAnsi ? Encoding.Latin1.GetBytes(Conv.ToStr(v)) : Encoding.Unicode.GetBytes(Conv.ToStr(v)); break;
            }
            if (IsPlp)
            {
                w.Long(b.Length);
                if (b.Length > 0) { w.Int(b.Length); w.Bytes(b); }
                w.Int(0);
            }
            else if (IsUShortLen) { if (b.Length > Size) b = b[..Size]; w.UShort(b.Length); w.Bytes(b); }
            else { w.Byte((byte)b.Length); w.Bytes(b); }
        }

        static byte[] Concat(byte[] a, byte[] b) { var r = new byte[a.Length + b.Length]; a.CopyTo(r, 0); b.CopyTo(r, a.Length); return r; }

        /// <summary>The wire type for a result column from the CLR type PostgreSQL gave and the T-SQL type the translator knows.</summary>
        public static TdsType ForColumn(Type clr, string tsql, List<object[]> rows, int col)
        {
            tsql = (tsql ?? "").ToLowerInvariant();
            if (tsql == "bit") return new TdsType(0x68, 1);
            if (tsql == "tinyint") return new TdsType(0x26, 1);
            if (tsql == "smallint") return new TdsType(0x26, 2);
            if (tsql == "int") return new TdsType(0x26, 4);
            if (tsql == "bigint") return new TdsType(0x26, 8);
            if (tsql == "real" || tsql == "float(24)") return new TdsType(0x6D, 4);
            if (tsql == "float") return new TdsType(0x6D, 8);
            // date and smalldatetime columns go out as 8-byte datetime, where SQL Server sends
            // date as its own 3-byte type and smalldatetime in 4 bytes.
            if (tsql == "datetime" || tsql == "smalldatetime" || tsql == "date") return new TdsType(0x6F, 8);
            if (clr == typeof(int)) return new TdsType(0x26, 4);
            if (clr == typeof(long)) return new TdsType(0x26, 8);
            if (clr == typeof(short)) return new TdsType(0x26, 2);
            if (clr == typeof(byte)) return new TdsType(0x26, 1);
            if (clr == typeof(bool)) return new TdsType(0x68, 1);
            if (clr == typeof(double)) return new TdsType(0x6D, 8);
            if (clr == typeof(float)) return new TdsType(0x6D, 4);
            if (clr == typeof(DateTime)) return new TdsType(0x6F, 8);
            if (clr == typeof(Guid)) return new TdsType(0x24, 16);
            if (clr == typeof(decimal))
            {
                int scale = 0, whole = 1;
                foreach (var r in rows)
                    if (r[col] is decimal d)
                    {
                        scale = Math.Max(scale, (decimal.GetBits(d)[3] >> 16) & 0xFF);
                        whole = Math.Max(whole, Math.Truncate(Math.Abs(d)).ToString(CultureInfo.InvariantCulture).Length);
                    }
                scale = Math.Min(scale, 38 - whole);
                // Decimal columns are always described as precision 38, with a scale taken from
                // the values present, unlike SQL Server, which reports the column's declared
                // precision and scale.
                return new TdsType(0x6A, 17, 38, (byte)scale);
            }
            bool max = false;
            if (clr == typeof(byte[]))
            {
                foreach (var r in rows) if (r[col] is byte[] b && b.Length > 8000) max = true;
                return VarBinary(max);
            }
            foreach (var r in rows) if (r[col] != null && !(r[col] is DBNull) && Conv.ToStr(r[col]).Length > 4000) max = true;
            // Every other column, including varchar and char ones, goes out as nvarchar, and
            // becomes nvarchar(max) only when some value is longer than 4000 characters; SQL
            // Server keeps the declared type and length.
            return NVarChar(max);
        }
    }

    /// <summary>Value conversions the way SQL Server converts implicitly (datetime counts days from 1900-01-01).</summary>
    static class Conv
    {
        public static readonly DateTime Base1900 = new DateTime(1900, 1, 1);
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static long ToLong(object v) => v is DateTime d ? (long)Math.Floor(ToDouble(d)) : v is string s ? long.Parse(s.Trim(), Inv) : Convert.ToInt64(v, Inv);
        public static bool ToBool(object v) => v is string s ? (s.Trim() == "1" || s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase)) : Convert.ToBoolean(v, Inv);
        public static decimal ToDecimal(object v) => v is DateTime d ? (decimal)ToDouble(d) : v is string s ? decimal.Parse(s.Trim(), NumberStyles.Float, Inv) : Convert.ToDecimal(v, Inv);
        public static double ToDouble(object v) => v is DateTime d ? (d - Base1900).TotalDays : v is string s ? double.Parse(s.Trim(), NumberStyles.Float, Inv) : Convert.ToDouble(v, Inv);
        public static DateTime ToDateTime(object v)
        {
            if (v is DateTime d) return d;
            if (v is DateTimeOffset o) return o.DateTime;
            if (v is string s) return DateTime.Parse(s, Inv);
            return Base1900.AddMilliseconds(Math.Round(Convert.ToDouble(v, Inv) * 86400000.0));
        }
        public static string ToStr(object v)
        {
            switch (v)
            {
                case string s: return s;
                // Dates become ISO-style text here, while SQL Server's default datetime-to-string
                // conversion gives the month-name form of style 0.
                case DateTime d: return d.ToString(d.TimeOfDay.Ticks == 0 ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss.fff", Inv);
                case bool b: return b ? "1" : "0";
                case byte[] bytes: return "0x" + Convert.ToHexString(bytes);
                case IFormattable f: return f.ToString(null, Inv);
                default: return v.ToString();
            }
        }
    }
}
