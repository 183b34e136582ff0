using Calsavex.PlcOpen.Types;
using Bridelor.Project.Model.Types;

namespace GarreZa.Driver;

internal static class DriverTypeMapper
{
    /// <summary>
    /// Each connection type has exactly one target. DUDInt is the only entry whose target has a
    /// different name, LWord.
    /// </summary>
    internal static Dictionary<FunctionConnectionDataTypes, PlcOpenSimpleDataTypes> CompatiblePlcTypes = new()
    {
        {FunctionConnectionDataTypes.Bool, PlcOpenSimpleDataTypes.Bool },
        {FunctionConnectionDataTypes.Byte, PlcOpenSimpleDataTypes.Byte },
        {FunctionConnectionDataTypes.Int, PlcOpenSimpleDataTypes.Int },
        {FunctionConnectionDataTypes.UInt, PlcOpenSimpleDataTypes.UInt },
        {FunctionConnectionDataTypes.Real, PlcOpenSimpleDataTypes.Real },

        {FunctionConnectionDataTypes.LInt, PlcOpenSimpleDataTypes.LInt },
        {FunctionConnectionDataTypes.LUInt, PlcOpenSimpleDataTypes.LUInt },
        {FunctionConnectionDataTypes.LReal, PlcOpenSimpleDataTypes.LReal },
        {FunctionConnectionDataTypes.DInt, PlcOpenSimpleDataTypes.DInt },
        {FunctionConnectionDataTypes.DUInt, PlcOpenSimpleDataTypes.DUInt },
        {FunctionConnectionDataTypes.DUDInt, PlcOpenSimpleDataTypes.LWord },
        {FunctionConnectionDataTypes.DWord, PlcOpenSimpleDataTypes.DWord },
        {FunctionConnectionDataTypes.Word, PlcOpenSimpleDataTypes.Word },
        {FunctionConnectionDataTypes.Time, PlcOpenSimpleDataTypes.Time },
        {FunctionConnectionDataTypes.String, PlcOpenSimpleDataTypes.String },
        {FunctionConnectionDataTypes.Wstring, PlcOpenSimpleDataTypes.WString },
    };

    public static PlcOpenSimpleDataTypes Map(FunctionConnectionDataTypes connectionDataType)
    {
        // The indexer throws KeyNotFoundException for any type without an entry. Callers that may
        // pass other types should check CompatiblePlcTypes first.
        return CompatiblePlcTypes[connectionDataType];
    }
}
