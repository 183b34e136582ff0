/*
 * Converts a function connection data type into the matching PLC Open simple data type using a
 * fixed lookup table. Map is only a read from that table, so the table's entries decide which
 * inputs succeed.
 */
using Calsavex.PlcOpen.Types;
using Bridelor.Project.Model.Types;

namespace GarreZa.Driver;

internal static class DriverTypeMapper
{
    /// <summary>
    /// Each connection type has exactly one target, the PLC type of the same name.
    /// </summary>
    internal static Dictionary<FunctionConnectionDataTypes, PlcOpenSimpleDataTypes> CompatiblePlcTypes = new()
    {
        {FunctionConnectionDataTypes.BOOL, PlcOpenSimpleDataTypes.BOOL },
        {FunctionConnectionDataTypes.BYTE, PlcOpenSimpleDataTypes.BYTE },
        {FunctionConnectionDataTypes.INT, PlcOpenSimpleDataTypes.INT },
        {FunctionConnectionDataTypes.UINT, PlcOpenSimpleDataTypes.UINT },
        {FunctionConnectionDataTypes.REAL, PlcOpenSimpleDataTypes.REAL },

        {FunctionConnectionDataTypes.LINT, PlcOpenSimpleDataTypes.LINT },
        {FunctionConnectionDataTypes.ULINT, PlcOpenSimpleDataTypes.ULINT },
        {FunctionConnectionDataTypes.LREAL, PlcOpenSimpleDataTypes.LREAL },
        {FunctionConnectionDataTypes.DINT, PlcOpenSimpleDataTypes.DINT },
        {FunctionConnectionDataTypes.UDINT, PlcOpenSimpleDataTypes.UDINT },
        {FunctionConnectionDataTypes.LWORD, PlcOpenSimpleDataTypes.LWORD },
        {FunctionConnectionDataTypes.DWORD, PlcOpenSimpleDataTypes.DWORD },
        {FunctionConnectionDataTypes.WORD, PlcOpenSimpleDataTypes.WORD },
        {FunctionConnectionDataTypes.TIME, PlcOpenSimpleDataTypes.TIME },
        {FunctionConnectionDataTypes.STRING, PlcOpenSimpleDataTypes.STRING },
        {FunctionConnectionDataTypes.wstring, PlcOpenSimpleDataTypes.WSTRING },
    };

    public static PlcOpenSimpleDataTypes Map(FunctionConnectionDataTypes connectionDataType)
    {
        // The dictionary indexer throws KeyNotFoundException for a connection type with no entry
        // rather than returning a default. The lookup ignores letter case in names only because
        // the table spells it out: wstring yields WSTRING.
        return CompatiblePlcTypes[connectionDataType];
    }
}
