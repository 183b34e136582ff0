/*
 * Turns connection data types into upper-case display labels, falling back to "Unknown" for any
 * value without an entry.
 */
using Bridelor.Project.Model.Types;

namespace GarreZa.Function;

internal static class FunctionDisplayHelper
{
    /// <summary>
    /// The lower-case enum members array and derived are shown as "ARRAY" and "DERIVED", so each
    /// label is upper case whatever the member's spelling.
    /// </summary>
    private static readonly Dictionary<FunctionConnectionDataTypes, string> TypeDisplayNames = new()
    {
        { FunctionConnectionDataTypes.BYTE, "BYTE" },
        { FunctionConnectionDataTypes.INT, "INT" },
        { FunctionConnectionDataTypes.DINT, "DINT" },
        { FunctionConnectionDataTypes.REAL, "REAL" },
        { FunctionConnectionDataTypes.LREAL, "LREAL" },
        { FunctionConnectionDataTypes.SINT, "SINT" },
        { FunctionConnectionDataTypes.USINT, "USINT" },
        { FunctionConnectionDataTypes.UINT, "UINT" },
        { FunctionConnectionDataTypes.UDINT, "UDINT" },
        { FunctionConnectionDataTypes.LINT, "LINT" },
        { FunctionConnectionDataTypes.ULINT, "ULINT" },
        { FunctionConnectionDataTypes.TIME, "TIME" },
        { FunctionConnectionDataTypes.STRING, "STRING" },
        { FunctionConnectionDataTypes.BOOL, "BOOL" },
        { FunctionConnectionDataTypes.WORD, "WORD" },
        { FunctionConnectionDataTypes.DWORD, "DWORD" },
        { FunctionConnectionDataTypes.array, "ARRAY" },
        { FunctionConnectionDataTypes.derived, "DERIVED" },
        { FunctionConnectionDataTypes.LWORD, "LWORD" },
    };

    /// <summary>
    /// Values missing from the table, such as an enum value cast from an unlisted integer, give
    /// "Unknown" instead of throwing KeyNotFoundException.
    /// </summary>
    internal static string GetDisplayText(FunctionConnectionDataTypes dataType)
    {
        if (TypeDisplayNames.ContainsKey(dataType))
        {
            return TypeDisplayNames[dataType];
        }

        return "Unknown";
    }
}
