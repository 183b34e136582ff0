using Bridelor.CodeGeneration.Plc.Helper;

namespace Bridelor.CodeGeneration.CodeGeneration.GenerationResult;

/// <summary>
/// Per-zone set of HMI variables built by GetZoneInfo. All members are required, so none can be
/// left unset at creation.
/// </summary>
public class CodeGenInfoZoneVariables
{
    public required CodeGenInfoZone zoneInfo { get; init; }
    
    /// <summary>
    /// Index-Nummer der Lampe 1.
    /// </summary>
    public required CodeGenerationVariable lampIdx { get; init; }
    
    /// <summary>
    /// Index-Nummer der Lampe 2.
    /// </summary>
    public required CodeGenerationVariable lampPairIdx { get; init; }
    
    /// <summary>
    /// Index-Nummer der Lampe 1 für Monitoring-Zwecke.
    /// </summary>
    public required CodeGenerationVariable lampIdxMon { get; init; }
    
    /// <summary>
    /// Index-Nummer der Lampe 2 für Monitoring-Zwecke.
    /// </summary>
    public required CodeGenerationVariable lampPairIdxMon { get; init; }
    
    /// <summary>
    /// Points to aHmiInputZoneActive at the zone number minus 1.
    /// </summary>
    public required CodeGenerationVariable inputActive { get; init; }

    public required CodeGenerationVariable outputActive { get; init; }

    /// <summary>
    /// Either xManBtn_&lt;zone name&gt; or the zone's own HmiButtonVariable.
    /// </summary>
    public required CodeGenerationVariable manualButton { get; init; }
}
