/*
 * Converts raw ADS bytes into a boxed .NET value of the requested type, choosing the decoding by
 * the type's TypeCode. Scalars are decoded with BitConverter in the machine's byte order from the
 * start of the buffer. Strings go through a TwinCAT marshaler, and TimeSpan plus bool, float,
 * short and int arrays go through TryToConvert. Any other type throws ArgumentException.
 */
using System.Runtime.InteropServices;
using TwinCAT;
using TwinCAT.TypeSystem;

namespace Calsavex.Connectivity.Plc.Ads
{
    internal static class AdsValueConverter
    {
        /// <summary>
        /// The span-based reads throw when the buffer is shorter than the type, and ignore extra
        /// bytes; on a little-endian machine, Int32 from bytes 01 00 00 00 gives 1.
        /// </summary>
        public static object ConvertValue(Type valueType, ReadOnlyMemory<byte> memory)
        {
            TypeCode typeCode = Type.GetTypeCode(valueType);
            object resultValue;
            switch (typeCode)
            {
                case TypeCode.Boolean:
                    // Only the first byte is read; any nonzero value gives true.
                    resultValue = BitConverter.ToBoolean(memory.ToArray(), 0);
                    break;
                case TypeCode.Char:
                    // A Char request reads a single byte and returns it as a boxed char.
                    resultValue = (char)memory.ToArray()[0];
                    break;
                case TypeCode.SByte:
                    // The byte is reinterpreted as signed, so 0xFF becomes -1.
                    resultValue = (sbyte)memory.ToArray()[0];
                    break;
                case TypeCode.Byte:
                    resultValue = memory.ToArray()[0];
                    break;
                case TypeCode.Int16:
                    resultValue = BitConverter.ToInt16(memory.Span);
                    break;
                case TypeCode.UInt16:
                    resultValue = BitConverter.ToUInt16(memory.Span);
                    break;
                case TypeCode.Int32:
                    resultValue = BitConverter.ToInt32(memory.Span);
                    break;
                case TypeCode.UInt32:
                    resultValue = BitConverter.ToUInt32(memory.Span);
                    break;
                case TypeCode.Int64:
                    resultValue = BitConverter.ToInt64(memory.Span);
                    break;
                case TypeCode.UInt64:
                    resultValue = BitConverter.ToUInt64(memory.Span);
                    break;
                case TypeCode.Single:
                    resultValue = BitConverter.ToSingle(memory.Span);
                    break;
                case TypeCode.Double:
                    resultValue = BitConverter.ToDouble(memory.Span);
                    break;
                case TypeCode.String:
                    resultValue = ConvertToString(memory);
                    break;
                case TypeCode.Object:
                    resultValue = TryToConvert(valueType, memory);
                    break;
                default:
                    throw new ArgumentException("Unknown value to convert '" + valueType + "'");
            }

            return resultValue;
        }

        private static object TryToConvert(Type valueType, ReadOnlyMemory<byte> memory)
        {
            // The first four bytes are read as an unsigned millisecond count and multiplied by
            // 10000 ticks per ms; for example, 1500 becomes 15,000,000 ticks, which is 1.5 s.
            if (valueType == typeof(TimeSpan))
            {
                return new TimeSpan(BitConverter.ToUInt32(memory.ToArray()) * 10000L);
            }

            if (valueType == typeof(bool[]))
            {
                // One bool per byte, with nonzero meaning true; the array length equals the byte
                // count.
                var data = new bool[memory.Length];
                for (var i = 0; i < memory.Length; i++)
                {
                    data[i] = Convert.ToBoolean(memory.Span[i]);
                }

                return data;
            }

            if (valueType == typeof(float[]))
            {
                // Cast reinterprets the bytes and drops any trailing partial element, so 10 bytes
                // give 2 floats; ToArray then copies the elements out.
                return MemoryMarshal.Cast<byte, float>(memory.Span).ToArray();
            }

            if (valueType == typeof(short[]))
            {
                return MemoryMarshal.Cast<byte, short>(memory.Span).ToArray();
            }

            if (valueType == typeof(int[]))
            {
                return MemoryMarshal.Cast<byte, int>(memory.Span).ToArray();
            }

            throw new ArgumentException("Unknown value to convert '" + valueType + "'");
        }

        private static object ConvertToString(ReadOnlyMemory<byte> memory)
        {
            // The whole span is decoded with TwinCAT's default string encoding through a primitive
            // type marshaler.
            var primitiveTypeMarshaler = new PrimitiveTypeMarshaler(StringMarshaler.DefaultEncoding);
            primitiveTypeMarshaler.Unmarshal(memory.Span, out string value);
            return value;
        }
    }
}
