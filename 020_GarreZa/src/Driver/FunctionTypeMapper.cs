/*
 * Translates data types between function connection types and PLCopen simple types in both
 * directions, using two static lookup tables that pair the same fifteen type names. Each Map
 * overload indexes one table, and the argument's type picks which one. A round trip such as TIME
 * to PlcOpenSimpleDataTypes.TIME and back returns the starting value only while both tables hold
 * matching pairs.
 */
namespace GarreZa.Driver;
using System.Collections.Generic;
using Calsavex.PlcOpen.Types;
using Bridelor.Project.Model.Types;

/// <summary>
/// Has no instance state: both tables are static and shared by every caller of Map.
/// </summary>
internal static class FunctionTypeMapper {
    /// <summary>
    /// Forward table read by Map(FunctionConnectionDataTypes), where each key maps to the PLCopen
    /// type of the same name. An entry added here needs its reverse pair in
    /// CompatibleConnectionPlcTypes to keep the mapping symmetric.
    /// </summary>
    internal static Dictionary<FunctionConnectionDataTypes, PlcOpenSimpleDataTypes> CompatiblePlcTypes = new() {
        { FunctionConnectionDataTypes.BOOL, PlcOpenSimpleDataTypes.BOOL },
        { FunctionConnectionDataTypes.INT, PlcOpenSimpleDataTypes.INT },
        { FunctionConnectionDataTypes.DINT, PlcOpenSimpleDataTypes.DINT },
        { FunctionConnectionDataTypes.LINT, PlcOpenSimpleDataTypes.LINT },
        { FunctionConnectionDataTypes.SINT, PlcOpenSimpleDataTypes.SINT },
        { FunctionConnectionDataTypes.BYTE, PlcOpenSimpleDataTypes.BYTE },
        { FunctionConnectionDataTypes.WORD, PlcOpenSimpleDataTypes.WORD },
        { FunctionConnectionDataTypes.DWORD, PlcOpenSimpleDataTypes.DWORD },
        { FunctionConnectionDataTypes.USINT, PlcOpenSimpleDataTypes.USINT },
        { FunctionConnectionDataTypes.UINT, PlcOpenSimpleDataTypes.UINT },
        { FunctionConnectionDataTypes.UDINT, PlcOpenSimpleDataTypes.UDINT },
        { FunctionConnectionDataTypes.ULINT, PlcOpenSimpleDataTypes.ULINT },
        { FunctionConnectionDataTypes.TIME, PlcOpenSimpleDataTypes.TIME },
        { FunctionConnectionDataTypes.REAL, PlcOpenSimpleDataTypes.REAL },
        { FunctionConnectionDataTypes.LREAL, PlcOpenSimpleDataTypes.LREAL },
    };
        
    /// <summary>
    /// Reverse of CompatiblePlcTypes, read by Map(PlcOpenSimpleDataTypes), whose keys are the
    /// fifteen PLCopen types that the forward table produces.
    /// </summary>
    internal static Dictionary<PlcOpenSimpleDataTypes, FunctionConnectionDataTypes> CompatibleConnectionPlcTypes = new() {
        { PlcOpenSimpleDataTypes.BOOL, FunctionConnectionDataTypes.BOOL },
        { PlcOpenSimpleDataTypes.INT, FunctionConnectionDataTypes.INT },
        { PlcOpenSimpleDataTypes.DINT, FunctionConnectionDataTypes.DINT },
        { PlcOpenSimpleDataTypes.LINT, FunctionConnectionDataTypes.LINT },
        { PlcOpenSimpleDataTypes.SINT, FunctionConnectionDataTypes.SINT },
        { PlcOpenSimpleDataTypes.BYTE, FunctionConnectionDataTypes.BYTE },
        { PlcOpenSimpleDataTypes.WORD, FunctionConnectionDataTypes.WORD },
        { PlcOpenSimpleDataTypes.DWORD, FunctionConnectionDataTypes.DWORD },
        { PlcOpenSimpleDataTypes.USINT, FunctionConnectionDataTypes.USINT },
        { PlcOpenSimpleDataTypes.UINT, FunctionConnectionDataTypes.UINT },
        { PlcOpenSimpleDataTypes.UDINT, FunctionConnectionDataTypes.UDINT },
        { PlcOpenSimpleDataTypes.ULINT, FunctionConnectionDataTypes.ULINT },
        { PlcOpenSimpleDataTypes.TIME, FunctionConnectionDataTypes.TIME },
        { PlcOpenSimpleDataTypes.REAL, FunctionConnectionDataTypes.REAL },
        { PlcOpenSimpleDataTypes.LREAL, FunctionConnectionDataTypes.LREAL },
    };

    /// <summary>
    /// Throws KeyNotFoundException for any connection type without an entry in CompatiblePlcTypes,
    /// so callers must only pass the fifteen listed types.
    /// </summary>
    public static PlcOpenSimpleDataTypes Map(FunctionConnectionDataTypes connectionDataType) =>
        CompatiblePlcTypes[connectionDataType];

    /// <summary>
    /// Looks up the reverse table by indexer, so a PLCopen type without an entry in
    /// CompatibleConnectionPlcTypes throws KeyNotFoundException instead of returning a default.
    /// </summary>
    public static FunctionConnectionDataTypes Map(PlcOpenSimpleDataTypes connectionDataType) =>
        CompatibleConnectionPlcTypes[connectionDataType];
}
