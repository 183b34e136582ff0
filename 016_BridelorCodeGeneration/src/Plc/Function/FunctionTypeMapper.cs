/*
 * Translates function connection data types into two PLCopen-side enumerations using two static
 * lookup tables: one gives a simple data type, the other an item choice value. Each mapping method
 * is a plain dictionary indexer lookup, so nothing needs setting up and the tables are the only
 * state. The tables hold the same keys, except that ANY appears only in the item choice table.
 */
using System.Collections.Generic;
using Calsavex.PlcOpen.Shema;
using Calsavex.PlcOpen.Types;
using Bridelor.Project.Model.Types;

namespace Bridelor.CodeGeneration.Plc.Function;

internal static class FunctionTypeMapper
{
    /// <summary>
    /// Holds 16 entries, one per elementary connection type; ANY has no entry here.
    /// </summary>
    internal static readonly Dictionary<FunctionConnectionDataTypes, PlcOpenSimpleDataTypes> CompatiblePlcTypes = new()
    {
        { FunctionConnectionDataTypes.BOOL, PlcOpenSimpleDataTypes.Bol },
        { FunctionConnectionDataTypes.BYTE, PlcOpenSimpleDataTypes.Byt },
        { FunctionConnectionDataTypes.DINT, PlcOpenSimpleDataTypes.Dint },
        { FunctionConnectionDataTypes.DWORD, PlcOpenSimpleDataTypes.Dword },
        { FunctionConnectionDataTypes.INT, PlcOpenSimpleDataTypes.Int },
        { FunctionConnectionDataTypes.LINT, PlcOpenSimpleDataTypes.Lint },
        { FunctionConnectionDataTypes.LREAL, PlcOpenSimpleDataTypes.Lreal },
        { FunctionConnectionDataTypes.REAL, PlcOpenSimpleDataTypes.Real },
        { FunctionConnectionDataTypes.SINT, PlcOpenSimpleDataTypes.Sint },
        { FunctionConnectionDataTypes.STRING, PlcOpenSimpleDataTypes.String },
        { FunctionConnectionDataTypes.TIME, PlcOpenSimpleDataTypes.Time },
        { FunctionConnectionDataTypes.UDINT, PlcOpenSimpleDataTypes.Udint },
        { FunctionConnectionDataTypes.UINT, PlcOpenSimpleDataTypes.Uint },
        { FunctionConnectionDataTypes.ULINT, PlcOpenSimpleDataTypes.Ulint },
        { FunctionConnectionDataTypes.USINT, PlcOpenSimpleDataTypes.Usint },
        { FunctionConnectionDataTypes.WORD, PlcOpenSimpleDataTypes.Word },
    };

    /// <summary>
    /// The Dictionary indexer throws KeyNotFoundException for a key missing from the table, ANY
    /// included, rather than returning a default, so callers must handle ANY before calling this.
    /// </summary>
    public static PlcOpenSimpleDataTypes Map(FunctionConnectionDataTypes connectionDataType) => CompatiblePlcTypes[connectionDataType];

    internal static readonly Dictionary<FunctionConnectionDataTypes, ItemChoiceType1> CompatibleItemChoiceTypes = new()
    {
        { FunctionConnectionDataTypes.BOOL, ItemChoiceType1.BOOL },
        { FunctionConnectionDataTypes.BYTE, ItemChoiceType1.BYTE },
        { FunctionConnectionDataTypes.DINT, ItemChoiceType1.DINT },
        { FunctionConnectionDataTypes.DWORD, ItemChoiceType1.DWORD },
        { FunctionConnectionDataTypes.INT, ItemChoiceType1.INT },
        { FunctionConnectionDataTypes.LINT, ItemChoiceType1.LINT },
        { FunctionConnectionDataTypes.LREAL, ItemChoiceType1.LREAL },
        { FunctionConnectionDataTypes.REAL, ItemChoiceType1.REAL },
        { FunctionConnectionDataTypes.SINT, ItemChoiceType1.SINT },
        { FunctionConnectionDataTypes.STRING, ItemChoiceType1.@string },
        { FunctionConnectionDataTypes.TIME, ItemChoiceType1.TIME },
        { FunctionConnectionDataTypes.UDINT, ItemChoiceType1.UDINT },
        { FunctionConnectionDataTypes.UINT, ItemChoiceType1.UINT },
        { FunctionConnectionDataTypes.ULINT, ItemChoiceType1.ULINT },
        { FunctionConnectionDataTypes.USINT, ItemChoiceType1.USINT },
        { FunctionConnectionDataTypes.WORD, ItemChoiceType1.WORD },
        { FunctionConnectionDataTypes.ANY, ItemChoiceType1.derived },
    };

    /// <summary>
    /// Same lookup as Map but on the table that also has ANY, so every type Map accepts works here
    /// too, plus ANY.
    /// </summary>
    internal static ItemChoiceType1 MapToPlcOpen(FunctionConnectionDataTypes connectionDataType) =>
        CompatibleItemChoiceTypes[connectionDataType];
}
