using Calsavex.PlcOpen.Types;

namespace Bridelor.CodeGeneration.Plc.Helper;

internal static class PlcOpenType
{
    /// <summary>
    /// The .NET type a value of the PLC type is read as, e.g. bool for BOOL, short for INT and
    /// TimeSpan for TIME; types without a match give object.
    /// </summary>
    internal static Type ToCSharpType(PlcOpenSimpleDataTypes plcType) => plcType switch
    {
        PlcOpenSimpleDataTypes.BOOL => typeof(bool),
        PlcOpenSimpleDataTypes.BYTE or PlcOpenSimpleDataTypes.USINT => typeof(byte),
        PlcOpenSimpleDataTypes.SINT => typeof(sbyte),
        PlcOpenSimpleDataTypes.WORD or PlcOpenSimpleDataTypes.UINT => typeof(ushort),
        PlcOpenSimpleDataTypes.INT => typeof(short),
        PlcOpenSimpleDataTypes.DWORD or PlcOpenSimpleDataTypes.UDINT => typeof(uint),
        PlcOpenSimpleDataTypes.DINT => typeof(int),
        PlcOpenSimpleDataTypes.LWORD or PlcOpenSimpleDataTypes.ULINT => typeof(ulong),
        PlcOpenSimpleDataTypes.LINT => typeof(long),
        PlcOpenSimpleDataTypes.REAL => typeof(float),
        PlcOpenSimpleDataTypes.LREAL => typeof(double),
        PlcOpenSimpleDataTypes.TIME => typeof(TimeSpan),
        PlcOpenSimpleDataTypes.STRING or PlcOpenSimpleDataTypes.WSTRING => typeof(string),
        _ => typeof(object)
    };
}
