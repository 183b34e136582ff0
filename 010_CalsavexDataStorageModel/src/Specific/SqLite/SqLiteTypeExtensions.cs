namespace Calsavex.DataStorage.Model.Specific.SqLite;

internal static class SqLiteTypeExtensions
{
    /// <summary>
    /// The SQLite column type of a property type. Enums and whole numbers are INTEGER, other
    /// numbers REAL, byte arrays BLOB, and everything else (string, Guid, DateTimeOffset) TEXT.
    /// </summary>
    public static string MapToSqLiteType(this Type type)
    {
        type = Nullable.GetUnderlyingType(type) ?? type;

        if (type.IsEnum || type == typeof(bool) || type == typeof(byte) || type == typeof(sbyte)
            || type == typeof(short) || type == typeof(ushort) || type == typeof(int)
            || type == typeof(uint) || type == typeof(long) || type == typeof(ulong))
            return "INTEGER";

        if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
            return "REAL";

        if (type == typeof(byte[]))
            return "BLOB";

        return "TEXT";
    }
}
