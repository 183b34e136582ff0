/*
 * Describes the nine PLC variables that track one monitoring step: actual time, maximum, average,
 * minimum and last times, and the timeout count with its add, set and disabled controls.
 */
namespace GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;

public class ProcessValuesMonitoringStepDefinition
{
    public VariableDefinition ActualTime { get; init; }
    
    public VariableDefinition TimeMax { get; init; }
    
    public VariableDefinition TimeAvg { get; init; }
    
    public VariableDefinition TimeMin { get; init; }
    
    public VariableDefinition TimeLast { get; init; }
    
    public VariableDefinition TimeoutCount { get; init; }
    
    public VariableDefinition TimeoutAdd { get; init; }
    
    public VariableDefinition TimeoutSet { get; init; }
    
    public VariableDefinition TimeoutDisabled { get; init; }
}
