namespace GarreZa.Driver;
using System.Collections.Generic;
using Calsavex.PlcOpen.Types;
using Bridelor.Project.Model.Types;

/// <summary>
/// Converts between connection data types and controller data types in both directions.
/// </summary>
internal static class FunctionTypeMapper {
    /// <summary>
    /// Only these types can convert, one to one, with no widening.
    /// </summary>
    internal static Dictionary<FunctionConnectionDataTypes, PlcOpenSimpleDataTypes> CompatiblePlcTypes = new() {
        { FunctionConnectionDataTypes.Bool, PlcOpenSimpleDataTypes.Bool },
        { FunctionConnectionDataTypes.Int, PlcOpenSimpleDataTypes.Int },
        { FunctionConnectionDataTypes.Dint, PlcOpenSimpleDataTypes.Dint },
        { FunctionConnectionDataTypes.Lint, PlcOpenSimpleDataTypes.Lint },
        { FunctionConnectionDataTypes.Sint, PlcOpenSimpleDataTypes.Sint },
        { FunctionConnectionDataTypes.Byte, PlcOpenSimpleDataTypes.Byte },
        { FunctionConnectionDataTypes.Word, PlcOpenSimpleDataTypes.Word },
        { FunctionConnectionDataTypes.Dword, PlcOpenSimpleDataTypes.Dword },
        { FunctionConnectionDataTypes.Usint, PlcOpenSimpleDataTypes.Usint },
        { FunctionConnectionDataTypes.Uint, PlcOpenSimpleDataTypes.Uint },
        { FunctionConnectionDataTypes.Udint, PlcOpenSimpleDataTypes.Udint },
        { FunctionConnectionDataTypes.Ulint, PlcOpenSimpleDataTypes.Ulint },
        { FunctionConnectionDataTypes.Time, PlcOpenSimpleDataTypes.Time },
        { FunctionConnectionDataTypes.Date, PlcOpenSimpleDataTypes.Date },
        { FunctionConnectionDataTypes.Real, PlcOpenSimpleDataTypes.Real },
        { FunctionConnectionDataTypes.LReal, PlcOpenSimpleDataTypes.LReal },
    };
        
    /// <summary>
    /// Exact reverse of CompatiblePlcTypes. Add or remove a pair in both tables so that a round
    /// trip, such as Dint to Dint and back, keeps working in either direction.
    /// </summary>
    internal static Dictionary<PlcOpenSimpleDataTypes, FunctionConnectionDataTypes> CompatibleConnectionPlcTypes = new() {
        { PlcOpenSimpleDataTypes.Bool, FunctionConnectionDataTypes.Bool },
        { PlcOpenSimpleDataTypes.Int, FunctionConnectionDataTypes.Int },
        { PlcOpenSimpleDataTypes.Dint, FunctionConnectionDataTypes.Dint },
        { PlcOpenSimpleDataTypes.Lint, FunctionConnectionDataTypes.Lint },
        { PlcOpenSimpleDataTypes.Sint, FunctionConnectionDataTypes.Sint },
        { PlcOpenSimpleDataTypes.Byte, FunctionConnectionDataTypes.Byte },
        { PlcOpenSimpleDataTypes.Word, FunctionConnectionDataTypes.Word },
        { PlcOpenSimpleDataTypes.Dword, FunctionConnectionDataTypes.Dword },
        { PlcOpenSimpleDataTypes.Usint, FunctionConnectionDataTypes.Usint },
        { PlcOpenSimpleDataTypes.Uint, FunctionConnectionDataTypes.Uint },
        { PlcOpenSimpleDataTypes.Udint, FunctionConnectionDataTypes.Udint },
        { PlcOpenSimpleDataTypes.Ulint, FunctionConnectionDataTypes.Ulint },
        { PlcOpenSimpleDataTypes.Time, FunctionConnectionDataTypes.Time },
        { PlcOpenSimpleDataTypes.Date, FunctionConnectionDataTypes.Date },
        { PlcOpenSimpleDataTypes.Real, FunctionConnectionDataTypes.Real },
        { PlcOpenSimpleDataTypes.LReal, FunctionConnectionDataTypes.LReal },
    };

    /// <summary>
    /// Throws KeyNotFoundException for any connection type without an entry in CompatiblePlcTypes,
    /// so callers must only pass the sixteen listed types.
    /// </summary>
    public static PlcOpenSimpleDataTypes Map(FunctionConnectionDataTypes connectionDataType) =>
        CompatiblePlcTypes[connectionDataType];

    /// <summary>
    /// The compiler picks this overload or the one above from the argument's enum type. A
    /// controller type not in CompatibleConnectionPlcTypes throws KeyNotFoundException.
    /// </summary>
    public static FunctionConnectionDataTypes Map(PlcOpenSimpleDataTypes connectionDataType) =>
        CompatibleConnectionPlcTypes[connectionDataType];
}
