/*
 * Describes, as variable definitions, the seven PLC variables of one zone of a sequence. They use
 * the same names as the runtime values in ProcessValuesZoneInfo.
 */
namespace GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;

public class ProcessValueZoneInfoDefinition
{
    public VariableDefinition WaitingActive { get; init; }
    
    public VariableDefinition WaitingForPair { get; init; }
    
    public VariableDefinition WaitingActiveMonitoring { get; init; }
    
    public VariableDefinition WaitingForPairMonitoring { get; init; }
    
    public VariableDefinition ZoneInputActiveState { get; init; }
    
    public VariableDefinition ZoneOutputActiveState { get; init; }
    
    public VariableDefinition ZoneManualButtonVariable { get; init; }
}
