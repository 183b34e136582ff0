using System.Globalization;

namespace Bridelor.CodeGeneration.Common;

internal static class TypeExtensions
{
    private static readonly HashSet<Type> NumericTypes =
    [
        typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint),
        typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal)
    ];

    internal static bool IsNumericType(this Type type) => NumericTypes.Contains(type);

    /// <summary>
    /// Reads the text as a number of the given numeric type, with '.' as the decimal point.
    /// </summary>
    internal static object ToNumeric(this string value, Type numericType) =>
        System.Convert.ChangeType(value, numericType, CultureInfo.InvariantCulture);
}
