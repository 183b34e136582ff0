using System.Globalization;
using Bridelor.Core;
using Calsavex.PlcOpen.Types;
using static GarreZa.Features.Parameters.Common.Mapping.ParameterMappings;

namespace GarreZa.Pages.Helper;

/// <summary>
/// Checks entered numbers against the value range of their PLCopen type.
/// </summary>
internal static class PlcOpenValueValidator
{
    private static readonly Dictionary<PlcOpenSimpleDataTypes, (double Min, double Max, bool IsWhole)> s_numericRanges = new()
    {
        [PlcOpenSimpleDataTypes.BYTE] = (byte.MinValue, byte.MaxValue, true),
        [PlcOpenSimpleDataTypes.WORD] = (ushort.MinValue, ushort.MaxValue, true),
        [PlcOpenSimpleDataTypes.DWORD] = (uint.MinValue, uint.MaxValue, true),
        [PlcOpenSimpleDataTypes.LWORD] = (ulong.MinValue, ulong.MaxValue, true),
        [PlcOpenSimpleDataTypes.SINT] = (sbyte.MinValue, sbyte.MaxValue, true),
        [PlcOpenSimpleDataTypes.USINT] = (byte.MinValue, byte.MaxValue, true),
        [PlcOpenSimpleDataTypes.INT] = (short.MinValue, short.MaxValue, true),
        [PlcOpenSimpleDataTypes.UINT] = (ushort.MinValue, ushort.MaxValue, true),
        [PlcOpenSimpleDataTypes.DINT] = (int.MinValue, int.MaxValue, true),
        [PlcOpenSimpleDataTypes.UDINT] = (uint.MinValue, uint.MaxValue, true),
        [PlcOpenSimpleDataTypes.LINT] = (long.MinValue, long.MaxValue, true),
        [PlcOpenSimpleDataTypes.ULINT] = (ulong.MinValue, ulong.MaxValue, true),
        [PlcOpenSimpleDataTypes.REAL] = (float.MinValue, float.MaxValue, false),
        [PlcOpenSimpleDataTypes.LREAL] = (double.MinValue, double.MaxValue, false)
    };

    public static bool IsNumericType(PlcOpenSimpleDataTypes type) => s_numericRanges.ContainsKey(type);

    public static bool IsNumericType(ParameterTwinCatType type) => IsNumericType(Map(type));

    /// <summary>
    /// A missing limit does not bound the value.
    /// </summary>
    public static bool IsInRange(double value, double? min, double? max) => (!min.HasValue || value >= min) && (!max.HasValue || value <= max);

    /// <summary>
    /// Valid for types that are not numeric and for a missing value; a whole-number type also
    /// refuses fractions.
    /// </summary>
    public static ValidationResult ValidatePlcDataType(PlcOpenSimpleDataTypes type, double? value, string columnName)
    {
        if (value is null || !s_numericRanges.TryGetValue(type, out var range))
        {
            return ValidationResult.Valid();
        }

        if (value < range.Min || value > range.Max)
        {
            return ValidationResult.From(false, $"The value {value} ({columnName}) is outside the range of {type}: {range.Min} to {range.Max}.");
        }

        if (range.IsWhole && Math.Truncate(value.Value) != value)
        {
            return ValidationResult.From(false, $"The value {value} ({columnName}) must be a whole number for {type}.");
        }

        return ValidationResult.Valid();
    }

    public static ValidationResult ValidatePlcDataType(ParameterTwinCatType type, double? value, string columnName) =>
        ValidatePlcDataType(Map(type), value, columnName);

    /// <summary>
    /// Writes the decimal separator of the current culture, so that double.TryParse reads "1.5" as
    /// one and a half in every culture.
    /// </summary>
    public static string ReplaceDecimalplacesIfNecessary(string value)
    {
        var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        return separator == "." ? value : value.Replace(".", separator);
    }
}
