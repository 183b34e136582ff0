/*
 * Maps a .NET type to the number of bytes it takes on the ADS side. Listed primitives get fixed
 * sizes. TimeSpan and string get fixed sizes too. Arrays and value types declared outside System
 * namespaces get zero. Every other type gets an ArgumentException.
 */
using TwinCAT.Ads;
using Calsavex.Connectivity.Common;

namespace Calsavex.Connectivity.Plc.Ads;

internal static class AdsByteCalculator
{
    /// <summary>
    /// Only these type codes have a size. Other primitives such as Char miss the table, fall
    /// through the later checks and end in the exception.
    /// </summary>
    private static readonly Dictionary<TypeCode, int> ByteSizes = new()
    {
        { TypeCode.Boolean, 1 },
        { TypeCode.Byte, 1 },
        { TypeCode.SByte, 1 },
        { TypeCode.Int16, 2 },
        { TypeCode.UInt16, 2 },
        { TypeCode.Int32, 4 },
        { TypeCode.UInt32, 4 },
        { TypeCode.Single, 4 },
        { TypeCode.Int64, 8 },
        { TypeCode.UInt64, 8 },
        { TypeCode.Double, 8 },
    };

    internal static int GetByteLength(Type type)
    {
        if (type.IsPrimitive)
        {
            TypeCode typeCode = Type.GetTypeCode(type);
            if (ByteSizes.ContainsKey(typeCode))
            {
                return ByteSizes[typeCode];
            }
        }
        else
        {
            if (IsFromType(type, typeof(TimeSpan)))
            {
                return 4;
            }

            if (IsFromType(type, typeof(string)))
            {
                return 80;
            }
        }

        // Zero marks a type whose length is not fixed here. A struct or an enum in a Calsavex
        // namespace returns 0, while DateTime or decimal throws.
        if (type.IsArray || IsCustomValueType(type))
        {
            return 0;
        }
        throw new ArgumentException("Type " + type.Name + " not supported");
    }

    private static bool IsFromType(Type typeToDetermine, params Type[] typesToCompare)
    {
        foreach (var t in typesToCompare)
        {
            if (typeToDetermine == t) return true;
        }

        return false;
    }

    private static bool IsCustomValueType(Type type)
    {
        if (type == typeof(TimeSpan))
        {
            return false;
        }

        return type.IsValueType && !type.IsPrimitive && type.Namespace != null && !type.Namespace.StartsWith("System");
    }
}
