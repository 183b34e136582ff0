using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Model.Types;

namespace Bridelor.CodeGeneration.Plc.Helper;

/// <summary>
/// The options of one code generation run. The target system decides the symbol access
/// attributes of the generated variables.
/// </summary>
internal class CodeGenSettings
{
    public CodeGenSettings(TargetSystemModel targetSystem)
    {
        TargetSystem = targetSystem;
        PlcAccessAttribute = targetSystem switch
        {
            TargetSystemModel.BeckhoffTwinCAT3 => PlcAccessAttribute.SymbolReadWriteAds,
            TargetSystemModel.BeckhoffTwinCAT3OpcUa => PlcAccessAttribute.SymbolReadWriteOpcTwincat,
            _ => PlcAccessAttribute.SymbolReadWriteOpcDefault
        };
    }

    internal TargetSystemModel TargetSystem { get; }

    internal bool IsTwincat => TargetSystem is TargetSystemModel.BeckhoffTwinCAT3 or TargetSystemModel.BeckhoffTwinCAT3OpcUa;

    internal PlcAccessAttribute PlcAccessAttribute { get; }

    /// <summary>
    /// The plant checksum in 16# form, which the licensing code hands to the PLC.
    /// </summary>
    internal string CheckSumPlant { get; init; } = string.Empty;

    internal Version? VersionGarreZa { get; init; }

    internal string? TargetLicenseKey { get; init; }

    internal bool GenerateSimulationMapping { get; init; }

    internal bool AddAutomaticReleaseJumps { get; init; }

    internal bool OperandsInitializationOnce { get; init; }

    internal bool RemoveHardwareAddressDeclarations { get; init; }

    internal bool GenerateCodeForThirdPartyHmi { get; init; }
}
