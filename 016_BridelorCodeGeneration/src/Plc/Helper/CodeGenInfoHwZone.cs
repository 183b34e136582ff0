using Bridelor.CodeGeneration.Common;
using Bridelor.Project.Model.Ids;

namespace Bridelor.CodeGeneration.Plc.Helper;

/// <summary>
/// Contains all info about the Hardware zone.
/// </summary>
internal class CodeGenInfoHwZone
{

    /// <summary>
    /// Starts with a freshly generated id and empty collections, so an uninitialised zone never has
    /// null members.
    /// </summary>
    public CodeGenInfoHwZone()
    {
        Id = new HardwareZoneId(Guid.NewGuid());
        PlcName = string.Empty;
        Parameters = Enumerable.Empty<CodeGenInfoParameter>();
        Cmzs = new CodeGenInfoSetCmz();
        Sequences = [];
    }

    /// <summary>
    /// Gets or sets id
    /// </summary>
    internal HardwareZoneId Id { get; set; }

    internal CodeGenHierarchyInfo HierachyInfo { get; init; } = null!;

    /// <summary>
    /// Gets or sets name to use INSIDE plc-code. Name used in generated code.
    /// </summary>
    internal string PlcName { get; init; }

    /// <summary>
    /// Gets GvlPlcName, which is the name of the Gvl of this hardware zone.
    /// </summary>
    internal string GvlPlcName { get { return "GVL_" + PlcName; } }

    internal IEnumerable<CodeGenInfoParameter> Parameters { get; init; }
    internal CodeGenInfoSetCmz Cmzs { get; init; }

    internal List<CodeGenInfoSequence> Sequences { get; init; }

    internal bool EocModeSafetyFunctionKeySwitchOn { get; init; }

    /// <summary>
    /// Both auto-reset options default to true unless an initializer turns them off.
    /// </summary>
    internal bool AutoResetHwZoneFatalFault { get; init; } = true;

    internal bool AutoResetHwZoneGateFortressFault { get; init; } = true;

    //
    //Output signals
    //
    public bool ManualModeHardwareAddress { get; set; }

    public bool AutomaticModeHardwareAddress { get; set; }

    public bool SafetyFunctionHardwareAddress { get; set; }

    public bool EmergencyStopRelayHardwareAddress { get; set; }

    public bool FaultResetHardwareAddress { get; set; }

    public bool ReleaseHardwareAddress { get; set; }

    public bool LampTestHardwareAddress { get; set; }

    public bool AutoLampHardwareAddress { get; set; }

    public bool SafetyGateLampHardwareAddress { get; set; }

    public bool EmergencyStopLampHardwareAddress { get; set; }

    public bool EocLampHardwareAddress { get; set; }
}
