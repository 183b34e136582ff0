// Part of the plain TwinCAT ADS stand-in (see AdsClient.cs): symbol information and the string
// marshaler that Calsavex.Connectivity uses to decode PLC strings from notification data.
using System.Text;

namespace TwinCAT.TypeSystem;

public interface IDataType
{
    string Name { get; }
}

public interface ISymbol
{
    int Size { get; }
    IDataType DataType { get; }
}

public static class StringMarshaler
{
    /// <summary>PLC STRINGs hold one byte per character.</summary>
    public static Encoding DefaultEncoding { get; } = Encoding.Latin1;
}

public class PrimitiveTypeMarshaler
{
    private readonly Encoding _encoding;

    public PrimitiveTypeMarshaler(Encoding encoding) => _encoding = encoding;

    /// <summary>
    /// Reads a zero-terminated string (or the whole buffer when it holds no terminator) and returns
    /// the number of bytes read.
    /// </summary>
    public int Unmarshal(ReadOnlySpan<byte> data, out string value)
    {
        var end = data.IndexOf((byte)0);
        var length = end < 0 ? data.Length : end;
        value = _encoding.GetString(data[..length]);
        return end < 0 ? length : length + 1;
    }
}
