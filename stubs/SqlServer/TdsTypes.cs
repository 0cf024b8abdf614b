// Stand-in for SQL Server: the TDS data types it uses, reading of RPC parameters, and the
// writer of reply tokens (COLMETADATA, TABNAME, COLINFO, ROW, DONE, ERROR, ENVCHANGE, ...).
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

/// <summary>A SQL Server error, sent to the client as an ERROR token.</summary>
public class SqlError : Exception
{
    /// <summary>
    /// Describes SQL Server types as they travel in TDS and reads RPC parameters from client
    /// messages into CLR values. It also writes reply tokens into a buffer that TdsConnection
    /// splits into packets. T-SQL type names are mapped onto a smaller set of types than SQL Server
    /// has.
    /// </summary>
    public SqlError(int number, string message, byte severity = 16) : base(message)
    {
        Number = number;
        Severity = severity;
    }

    public int Number { get; }
    public byte Severity { get; }
}

/// <summary>A SQL Server data type as it travels in TDS.</summary>
public class TdsType
{
    /// <summary>
    /// Every string column and string parameter info carries this one fixed collation, whereas SQL
    /// Server sends each column's own collation.
    /// </summary>
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    private static readonly DateTime Epoch = new DateTime(1900, 1, 1);

    public byte Code;
    public int Length;
    public byte Precision;
    public byte Scale;
    public string Name;
    public int ManagedType;

    public bool IsString => Code == 0xA7 || Code == 0xAF || Code == 0xE7 || Code == 0xEF;
    public bool IsUnicode => Code == 0xE7 || Code == 0xEF;
    public bool IsDateTime => Code == 0x6F;

    private static TdsType Make(byte code, int length, string name, int managed, byte precision = 0, byte scale = 0)
        => new TdsType { Code = code, Length = length, Name = name, ManagedType = managed, Precision = precision, Scale = scale };

    public static readonly TdsType Int = Make(0x26, 4, "int", 8);
    public static readonly TdsType BigInt = Make(0x26, 8, "bigint", 0);
    public static readonly TdsType Float = Make(0x6D, 8, "float", 6);
    public static readonly TdsType NVarChar = Make(0xE7, 8000, "nvarchar", 12);
    public static readonly TdsType SmallInt = Make(0x26, 2, "smallint", 16);

    /// <summary>The type named in T-SQL, such as int, varchar(50), money or decimal(10,2).</summary>
    public static TdsType Parse(string text)
    {
        var name = text.Trim().ToLowerInvariant().Replace("[", "").Replace("]", "");
        int size = 0, scale = 0;
        int paren = name.IndexOf('(');
        if (paren >= 0)
        {
            var args = name.Substring(paren + 1).TrimEnd(')').Split(',');
            size = args[0].Trim() == "max" ? -1 : int.Parse(args[0]);
            if (args.Length > 1) scale = int.Parse(args[1]);
            name = name.Substring(0, paren).Trim();
        }
        // A (max) size becomes 8000 bytes here, so varchar(max), nvarchar(max) and varbinary(max)
        // columns go out as ordinary short values rather than in SQL Server's PLP form.
        int textSize = size > 0 ? size : size < 0 ? 8000 : 1;
        switch (name)
        {
            case "int": case "integer": return Int;
            case "bigint": return BigInt;
            case "smallint": return SmallInt;
            case "tinyint": return Make(0x26, 1, "tinyint", 20);
            case "bit": return Make(0x68, 1, "bit", 2);
            case "money": return Make(0x6E, 8, "money", 9);
            case "smallmoney": return Make(0x6E, 4, "smallmoney", 17);
            case "float": return Float;
            case "real": return Make(0x6D, 4, "real", 13);
            case "decimal": case "numeric": return Make(0x6A, 17, "decimal", 5, (byte)(size > 0 ? size : 18), (byte)scale);
            // date and datetime2 are folded into datetime here, taking its range and precision,
            // where SQL Server keeps them as separate types.
            case "datetime": case "date": case "datetime2": return Make(0x6F, 8, "datetime", 4);
            case "smalldatetime": return Make(0x6F, 4, "smalldatetime", 15);
            case "varchar": return Make(0xA7, Math.Min(textSize, 8000), "varchar", 22);
            case "char": return Make(0xAF, textSize, "char", 3);
            // text, ntext and image become 8000-byte varchar, nvarchar and varbinary here, not SQL
            // Server's large-object types.
            case "text": return Make(0xA7, 8000, "varchar", 22);
            case "nvarchar": case "sysname": return Make(0xE7, Math.Min(textSize * 2, 8000), "nvarchar", 12);
            case "nchar": return Make(0xEF, textSize * 2, "nchar", 10);
            case "ntext": return Make(0xE7, 8000, "nvarchar", 12);
            case "varbinary": case "image": return Make(0xA5, size > 0 ? size : 8000, "varbinary", 21);
            case "binary": return Make(0xAD, textSize, "binary", 1);
            case "uniqueidentifier": return Make(0x24, 16, "uniqueidentifier", 14);
            default: throw new SqlError(2715, "Column, parameter, or variable: Cannot find data type " + text + ".");
        }
    }

    /// <summary>The type of a value that comes from no table column.</summary>
    public static TdsType Infer(object value)
    {
        switch (value)
        {
            case long l: return l >= int.MinValue && l <= int.MaxValue ? Int : BigInt;
            case int: return Int;
            case bool: return Parse("bit");
            case double: return Float;
            case decimal: return Parse("money");
            case DateTime: return Parse("datetime");
            case byte[]: return Parse("varbinary(max)");
            default: return NVarChar;
        }
    }

    /// <summary>Converts a value from SQLite or from a client into this type's CLR value.</summary>
    public object Convert(object value)
    {
        if (value == null || value is DBNull) return DBNull.Value;
        switch (Code)
        {
            case 0x26:
                {
                    long l = value is string s ? long.Parse(s) : System.Convert.ToInt64(value);
                    return Length == 8 ? l : Length == 2 ? (short)l : Length == 1 ? (byte)l : (object)(int)l;
                }
            case 0x68: return value is string b ? b == "1" || b.Equals("true", StringComparison.OrdinalIgnoreCase) : System.Convert.ToInt64(value) != 0;
            case 0x6D: return Length == 4 ? (object)System.Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture) : System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
            case 0x6E: return Math.Round(System.Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture), 4);
            case 0x6A: return Math.Round(System.Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture), Scale);
            case 0x6F: return value is DateTime d ? d : DateTime.Parse(value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
            case 0xA5: case 0xAD: return value is byte[] ? value : Encoding.UTF8.GetBytes(value.ToString());
            case 0x24: return value is Guid ? value : Guid.Parse(value.ToString());
            default:
                if (value is DateTime dt) return dt.ToString("yyyy-MM-dd HH:mm:ss.fff");
                if (value is double dbl) return dbl.ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (value is bool bo) return bo ? "1" : "0";
                return System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The fixed-length type code that a NOT NULL column of this type is sent as, or 0.</summary>
    public byte FixedCode => Code switch
    {
        0x26 => Length switch { 1 => (byte)0x30, 2 => (byte)0x34, 4 => (byte)0x38, _ => (byte)0x7F },
        0x68 => 0x32,
        0x6D => Length == 4 ? (byte)0x3B : (byte)0x3E,
        0x6E => Length == 4 ? (byte)0x7A : (byte)0x3C,
        0x6F => Length == 4 ? (byte)0x3A : (byte)0x3D,
        _ => 0
    };

    public void WriteInfo(BinaryWriter w, bool notNull = false)
    {
        if (notNull && FixedCode != 0) { w.Write(FixedCode); return; }
        w.Write(Code);
        switch (Code)
        {
            case 0x6A:
                // Every decimal is described, and later sent, with length 17 and a 16-byte
                // magnitude whatever its precision, where SQL Server uses 5, 9, 13 or 17 bytes
                // depending on precision.
                w.Write((byte)17); w.Write(Precision); w.Write(Scale);
                break;
            case 0xA7: case 0xAF: case 0xE7: case 0xEF:
                w.Write((ushort)Length); w.Write(Collation);
                break;
            case 0xA5: case 0xAD:
                w.Write((ushort)Length);
                break;
            default:
                w.Write((byte)Length);
                break;
        }
    }

    public void WriteValue(BinaryWriter w, object value, bool notNull = false)
    {
        bool isNull = value == null || value is DBNull;
        bool fixedForm = notNull && FixedCode != 0 && !isNull;
        if (IsString || Code == 0xA5 || Code == 0xAD)
        {
            if (isNull) { w.Write((ushort)0xFFFF); return; }
            byte[] data = Code == 0xA5 || Code == 0xAD ? (byte[])Convert(value)
                : IsUnicode ? Encoding.Unicode.GetBytes((string)Convert(value)) : Encoding.Latin1.GetBytes((string)Convert(value));
            w.Write((ushort)data.Length); w.Write(data);
            return;
        }
        if (isNull) { w.Write((byte)0); return; }
        value = Convert(value);
        switch (Code)
        {
            case 0x26:
                if (!fixedForm) w.Write((byte)Length);
                long l = System.Convert.ToInt64(value);
                if (Length == 1) w.Write((byte)l); else if (Length == 2) w.Write((short)l); else if (Length == 4) w.Write((int)l); else w.Write(l);
                break;
            case 0x68:
                if (!fixedForm) w.Write((byte)1);
                w.Write((byte)((bool)value ? 1 : 0));
                break;
            case 0x6D:
                if (!fixedForm) w.Write((byte)Length);
                if (Length == 4) w.Write((float)value); else w.Write((double)value);
                break;
            case 0x6E:
                {
                    long money = (long)((decimal)value * 10000m);
                    if (!fixedForm) w.Write((byte)Length);
                    if (Length == 4) w.Write((int)money);
                    else { w.Write((int)(money >> 32)); w.Write((uint)(money & 0xFFFFFFFF)); }
                    break;
                }
            case 0x6A:
                {
                    var d = (decimal)value;
                    var scaled = new BigInteger(Math.Abs(d) * (decimal)Math.Pow(10, Scale));
                    var bytes = scaled.ToByteArray();
                    w.Write((byte)17); w.Write((byte)(d < 0 ? 0 : 1));
                    var magnitude = new byte[16];
                    Array.Copy(bytes, magnitude, Math.Min(bytes.Length, 16));
                    w.Write(magnitude);
                    break;
                }
            case 0x6F:
                {
                    var dt = (DateTime)value;
                    if (!fixedForm) w.Write((byte)Length);
                    if (Length == 4) { w.Write((ushort)(dt.Date - Epoch).Days); w.Write((ushort)dt.TimeOfDay.TotalMinutes); }
                    else { w.Write((dt.Date - Epoch).Days); w.Write((uint)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3)); }
                    break;
                }
            case 0x24:
                w.Write((byte)16); w.Write(((Guid)value).ToByteArray());
                break;
        }
    }
}

/// <summary>Reads the parts of a client message.</summary>
public class TdsReader
{
    private readonly byte[] _data;
    private int _pos;

    public TdsReader(byte[] data, int position)
    {
        _data = data;
        _pos = position;
    }

    public bool End => _pos >= _data.Length;
    public byte Peek() => _data[_pos];
    public byte Byte() => _data[_pos++];
    public ushort UInt16() { var v = BitConverter.ToUInt16(_data, _pos); _pos += 2; return v; }
    public int Int32() { var v = BitConverter.ToInt32(_data, _pos); _pos += 4; return v; }
    public byte[] Bytes(int count) { var b = new byte[count]; Array.Copy(_data, _pos, b, 0, count); _pos += count; return b; }
    public string Unicode(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));

    /// <summary>Reads a TYPE_INFO; the types SqlClient sends are turned into the ones the stand-in writes.</summary>
    public TdsType TypeInfo()
    {
        byte code = Byte();
        var t = new TdsType { Code = code };
        switch (code)
        {
            case 0x30: return Fixed(TdsType.Parse("tinyint"), 1);
            case 0x32: return Fixed(TdsType.Parse("bit"), 1);
            case 0x34: return Fixed(TdsType.SmallInt, 2);
            case 0x38: return Fixed(TdsType.Int, 4);
            case 0x7F: return Fixed(TdsType.BigInt, 8);
            case 0x3B: return Fixed(TdsType.Parse("real"), 4);
            case 0x3E: return Fixed(TdsType.Float, 8);
            case 0x3C: return Fixed(TdsType.Parse("money"), 8);
            case 0x7A: return Fixed(TdsType.Parse("smallmoney"), 4);
            case 0x3D: return Fixed(TdsType.Parse("datetime"), 8);
            case 0x3A: return Fixed(TdsType.Parse("smalldatetime"), 4);
            case 0x26: t = Byte() switch { 1 => TdsType.Parse("tinyint"), 2 => TdsType.SmallInt, 8 => TdsType.BigInt, _ => TdsType.Int }; break;
            case 0x68: Byte(); t = TdsType.Parse("bit"); break;
            case 0x6D: t = Byte() == 4 ? TdsType.Parse("real") : TdsType.Float; break;
            case 0x6E: t = Byte() == 4 ? TdsType.Parse("smallmoney") : TdsType.Parse("money"); break;
            case 0x6F: t = Byte() == 4 ? TdsType.Parse("smalldatetime") : TdsType.Parse("datetime"); break;
            case 0x24: Byte(); t = TdsType.Parse("uniqueidentifier"); break;
            case 0x6A: case 0x6C:
                {
                    Byte();
                    byte precision = Byte(), scale = Byte();
                    t = TdsType.Parse("decimal(" + precision + "," + scale + ")");
                    break;
                }
            case 0x28: t = TdsType.Parse("datetime"); t = Clone(t, 0x28); break;
            // date, time, datetime2 and datetimeoffset parameters all become datetime values. The
            // offset of a datetimeoffset is not read, where SQL Server keeps it.
            case 0x29: case 0x2A: case 0x2B: { byte scale = Byte(); t = Clone(TdsType.Parse("datetime"), code); t.Scale = scale; break; }
            case 0xA7: case 0xAF: case 0xE7: case 0xEF:
                {
                    int max = UInt16();
                    Bytes(5);
                    bool unicode = code == 0xE7 || code == 0xEF;
                    t = TdsType.Parse((unicode ? "nvarchar" : "varchar") + "(" + (max == 0xFFFF ? "max" : (unicode ? max / 2 : max).ToString()) + ")");
                    if (max == 0xFFFF) t = Clone(t, 0xFF);
                    break;
                }
            case 0xA5: case 0xAD:
                {
                    int max = UInt16();
                    t = TdsType.Parse("varbinary(" + (max == 0xFFFF ? "max" : max.ToString()) + ")");
                    if (max == 0xFFFF) t = Clone(t, 0xFF);
                    break;
                }
            case 0x23: case 0x63: case 0x22:
                {
                    Int32();
                    if (code != 0x22) Bytes(5);
                    t = Clone(TdsType.Parse(code == 0x22 ? "varbinary(max)" : code == 0x63 ? "nvarchar(max)" : "varchar(max)"), 0xFE);
                    break;
                }
            default:
                // Parameter types not listed above, such as table-valued, xml or sql_variant
                // parameters, are refused here, while SQL Server accepts them.
                throw new SqlError(8016, "The stand-in does not take parameters of TDS type 0x" + code.ToString("X2") + ".");
        }
        return t;
    }

    // Wire-format markers kept in Name's place: fixed length, PLP, long length, date/time forms.
    private readonly Dictionary<TdsType, byte> _forms = new Dictionary<TdsType, byte>();
    private readonly Dictionary<TdsType, int> _fixed = new Dictionary<TdsType, int>();

    private TdsType Clone(TdsType t, byte form)
    {
        var c = new TdsType { Code = t.Code, Length = t.Length, Name = t.Name, ManagedType = t.ManagedType, Precision = t.Precision, Scale = t.Scale };
        _forms[c] = form;
        return c;
    }

    private TdsType Fixed(TdsType t, int length)
    {
        var c = Clone(t, 0);
        _fixed[c] = length;
        return c;
    }

    public object Value(TdsType t)
    {
        if (_fixed.TryGetValue(t, out int fixedLength)) return Decode(t, Bytes(fixedLength));
        _forms.TryGetValue(t, out byte form);
        if (form == 0xFF)
        {
            ulong total = BitConverter.ToUInt64(Bytes(8), 0);
            if (total == ulong.MaxValue) return DBNull.Value;
            var data = new MemoryStream();
            while (true)
            {
                int chunk = Int32();
                if (chunk == 0) break;
                data.Write(Bytes(chunk));
            }
            return Decode(t, data.ToArray());
        }
        if (form == 0xFE)
        {
            int length = Int32();
            return length == -1 ? DBNull.Value : Decode(t, Bytes(length));
        }
        if (t.IsString || t.Code == 0xA5 || t.Code == 0xAD)
        {
            int length = UInt16();
            return length == 0xFFFF ? DBNull.Value : Decode(t, Bytes(length));
        }
        int size = Byte();
        if (size == 0) return DBNull.Value;
        var bytes = Bytes(size);
        if (form == 0x28) return new DateTime(1, 1, 1).AddDays(bytes[0] | bytes[1] << 8 | bytes[2] << 16);
        if (form == 0x29 || form == 0x2A || form == 0x2B)
        {
            int timeLength = t.Scale <= 2 ? 3 : t.Scale <= 4 ? 4 : 5;
            ulong time = 0;
            for (int i = 0; i < timeLength; i++) time |= (ulong)bytes[i] << (8 * i);
            var timeOfDay = TimeSpan.FromTicks((long)time * (long)Math.Pow(10, 7 - t.Scale));
            if (form == 0x29) return new DateTime(1900, 1, 1).Add(timeOfDay);
            int days = bytes[timeLength] | bytes[timeLength + 1] << 8 | bytes[timeLength + 2] << 16;
            return new DateTime(1, 1, 1).AddDays(days).Add(timeOfDay);
        }
        return Decode(t, bytes);
    }

    private static object Decode(TdsType t, byte[] b)
    {
        switch (t.Code)
        {
            case 0x26:
                return b.Length switch { 1 => (long)b[0], 2 => (long)BitConverter.ToInt16(b, 0), 4 => (long)BitConverter.ToInt32(b, 0), _ => BitConverter.ToInt64(b, 0) };
            case 0x68: return (long)b[0];
            case 0x6D: return b.Length == 4 ? (double)BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
            case 0x6E:
                {
                    long money = b.Length == 4 ? BitConverter.ToInt32(b, 0) : ((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4);
                    return money / 10000m;
                }
            case 0x6A:
                {
                    var magnitude = new BigInteger(b.Skip(1).Concat(new byte[] { 0 }).ToArray());
                    var value = (decimal)magnitude / (decimal)Math.Pow(10, t.Scale);
                    return b[0] == 0 ? -value : value;
                }
            case 0x6F:
                if (b.Length == 4) return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2));
                return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(BitConverter.ToUInt32(b, 4) / 0.3);
            case 0x24: return new Guid(b);
            case 0xA5: case 0xAD: return b;
            default: return t.IsUnicode ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
        }
    }
}

/// <summary>A result set as the engine produces it.</summary>
public class ResultSet
{
    public List<ResultColumn> Columns = new List<ResultColumn>();
    public List<object[]> Rows = new List<object[]>();
    public List<string> Tables = new List<string>();
}

public class ResultColumn
{
    public string Name;
    public TdsType Type;
    public bool Nullable = true;
    public bool Identity;
    public bool Updatable;
    public bool Key;
    public bool Hidden;
    public int Table;
    public string BaseName;
}

/// <summary>Writes reply tokens.</summary>
public class TokenWriter
{
    public const byte DoneToken = 0xFD, DoneProcToken = 0xFE, DoneInProcToken = 0xFF;
    private readonly MemoryStream _buffer = new MemoryStream();
    private readonly BinaryWriter _w;

    public TokenWriter() { _w = new BinaryWriter(_buffer); }

    public byte[] ToArray() { _w.Flush(); return _buffer.ToArray(); }

    private static void BVarChar(BinaryWriter w, string s)
    {
        s ??= "";
        w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s));
    }

    private static void UsVarChar(BinaryWriter w, string s)
    {
        s ??= "";
        w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s));
    }

    private void Token(byte token, Action<BinaryWriter> body)
    {
        var part = new MemoryStream();
        var w = new BinaryWriter(part);
        body(w);
        w.Flush();
        _w.Write(token); _w.Write((ushort)part.Length); _w.Write(part.ToArray());
    }

    public void EnvChangeString(byte type, string newValue, string oldValue)
        => Token(0xE3, w => { w.Write(type); BVarChar(w, newValue); BVarChar(w, oldValue); });

    public void EnvChangeBytes(byte type, byte[] newValue, byte[] oldValue)
        => Token(0xE3, w => { w.Write(type); w.Write((byte)newValue.Length); w.Write(newValue); w.Write((byte)oldValue.Length); w.Write(oldValue); });

    public void LoginAck()
        => Token(0xAD, w => { w.Write((byte)1); w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }); BVarChar(w, "Microsoft SQL Server"); w.Write(new byte[] { 16, 0, 0x07, 0xD0 }); });

    public void Error(SqlError error)
        => Token(0xAA, w =>
        {
            w.Write(error.Number); w.Write((byte)1); w.Write(error.Severity);
            // The state is always 1, the server name always STANDIN and the line number always 1,
            // where SQL Server sends the real state, its own name and the line that failed.
            UsVarChar(w, error.Message); BVarChar(w, "STANDIN"); BVarChar(w, ""); w.Write(1);
        });

    public void Done(ushort status, ushort command, long? count, byte token)
    {
        _w.Write(token);
        _w.Write((ushort)(status | (count.HasValue ? 0x10 : 0)));
        _w.Write(command);
        _w.Write(count ?? 0L);
    }

    public void ReturnStatus(int value)
    {
        _w.Write((byte)0x79); _w.Write(value);
    }

    public void ReturnValue(int ordinal, string name, TdsType type, object value)
    {
        _w.Write((byte)0xAC); _w.Write((ushort)ordinal); BVarChar(_w, name); _w.Write((byte)0x01);
        _w.Write(0u); _w.Write((ushort)0x0001);
        type.WriteInfo(_w);
        type.WriteValue(_w, value);
    }

    public void Result(ResultSet result, bool browse, string database)
    {
        _w.Write((byte)0x81);
        _w.Write((ushort)result.Columns.Count);
        foreach (var c in result.Columns)
        {
            ushort flags = 0;
            if (c.Nullable) flags |= 0x0001;
            if (c.Updatable) flags |= 0x0008;
            if (c.Identity) flags |= 0x0010;
            if (browse && c.Hidden) flags |= 0x2000;
            if (browse && c.Key) flags |= 0x4000;
            _w.Write(0u); _w.Write(flags);
            c.Type.WriteInfo(_w, !c.Nullable);
            BVarChar(_w, c.Name);
        }
        if (browse)
        {
            Token(0xA4, w =>
            {
                foreach (var table in result.Tables)
                {
                    w.Write((byte)3); UsVarChar(w, database); UsVarChar(w, "dbo"); UsVarChar(w, table);
                }
            });
            Token(0xA5, w =>
            {
                for (int i = 0; i < result.Columns.Count; i++)
                {
                    var c = result.Columns[i];
                    bool different = c.Table > 0 && c.BaseName != null && !string.Equals(c.BaseName, c.Name, StringComparison.Ordinal);
                    byte status = (byte)((c.Table == 0 ? 0x04 : 0) | (c.Key ? 0x08 : 0) | (c.Hidden ? 0x10 : 0) | (different ? 0x20 : 0));
                    w.Write((byte)(i + 1)); w.Write((byte)c.Table); w.Write(status);
                    if (different) BVarChar(w, c.BaseName);
                }
            });
        }
        foreach (var row in result.Rows)
        {
            _w.Write((byte)0xD1);
            for (int i = 0; i < result.Columns.Count; i++) result.Columns[i].Type.WriteValue(_w, row[i], !result.Columns[i].Nullable);
        }
    }
}
