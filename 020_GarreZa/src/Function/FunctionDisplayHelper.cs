using Bridelor.Project.Model.Types;

namespace GarreZa.Function;

/// <summary>
/// Maps connection data types to the upper-case names shown in the UI.
/// </summary>
internal static class FunctionDisplayHelper
{
    private static readonly Dictionary<FunctionConnectionDataTypes, string> TypeDisplayNames = new()
    {
        { FunctionConnectionDataTypes.Byte, "BYTE" },
        { FunctionConnectionDataTypes.Int, "INT" },
        { FunctionConnectionDataTypes.DInt, "DINT" },
        { FunctionConnectionDataTypes.Real, "REAL" },
        { FunctionConnectionDataTypes.LReal, "LREAL" },
        { FunctionConnectionDataTypes.SInt, "SINT" },
        { FunctionConnectionDataTypes.USInt, "USINT" },
        { FunctionConnectionDataTypes.UInt, "UINT" },
        { FunctionConnectionDataTypes.UDInt, "UDINT" },
        { FunctionConnectionDataTypes.LInt, "LINT" },
        { FunctionConnectionDataTypes.ULInt, "ULINT" },
        { FunctionConnectionDataTypes.Time, "TIME" },
        { FunctionConnectionDataTypes.String, "STRING" },
        { FunctionConnectionDataTypes.Bool, "BOOL" },
        { FunctionConnectionDataTypes.Word, "WORD" },
        { FunctionConnectionDataTypes.DWord, "DWORD" },
        { FunctionConnectionDataTypes.Array, "ARRAY" },
        { FunctionConnectionDataTypes.Derived, "DERIVED" },
        { FunctionConnectionDataTypes.LWord, "LWORD" },
    };

    internal static string GetDisplayText(FunctionConnectionDataTypes dataType)
    {
        // A data type missing from the table shows as "Unknown" instead of throwing a
        // KeyNotFoundException.
        if (TypeDisplayNames.ContainsKey(dataType))
        {
            return TypeDisplayNames[dataType];
        }

        return "Unknown";
    }
}
