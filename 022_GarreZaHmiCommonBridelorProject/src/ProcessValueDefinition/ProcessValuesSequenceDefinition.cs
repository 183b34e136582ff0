/*
 * Describes the PLC variables of one sequence: its dictionaries of parameters, CMZs, monitoring
 * steps, waiting conditions and zones, and its single status, trigger and demo time variables. Its
 * members have the same names as those of the runtime ProcessValuesSequence and
 * ProcessValuesSequenceStatus. The one exception is ZoneInfo, which the runtime class calls
 * ZoneInfos.
 */
using Calsavex.Shared.Types.Json;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;

public class ProcessValuesSequenceDefinition
{
    /// <summary>
    /// Starts every dictionary empty and DemoTimeInMin as a new bool definition with an empty name.
    /// The status and trigger variables stay null until an initializer or a deserializer sets them.
    /// </summary>
    public ProcessValuesSequenceDefinition()
    {
        Parameters = new DictionarySerializer<VelreNiaParameterId, VariableDefinition>();
        Cmzs = new DictionarySerializer<VelreNiaCmzId, VariableDefinition>();
        MonitoringSteps = new DictionarySerializer<VelreNiaStepId, ProcessValuesMonitoringStepDefinition>();
        StandardWaitingFor = new DictionarySerializer<VelreNiaWaitingForId, VariableDefinition>();
        ZoneInfo = new DictionarySerializer<VelreNiaZoneId, ProcessValueZoneInfoDefinition>();
        OutputZones = new DictionarySerializer<VelreNiaZoneId, VariableDefinition>();
        DemoTimeInMin = new VariableDefinition();
    }
    
    public DictionarySerializer<VelreNiaParameterId, VariableDefinition> Parameters { get; init; }
    
    public DictionarySerializer<VelreNiaCmzId, VariableDefinition> Cmzs { get; init; }
    
    public DictionarySerializer<VelreNiaStepId, ProcessValuesMonitoringStepDefinition> MonitoringSteps { get; init; }
    
    public DictionarySerializer<VelreNiaWaitingForId, VariableDefinition> StandardWaitingFor { get; init; }

    public DictionarySerializer<VelreNiaZoneId, ProcessValueZoneInfoDefinition> ZoneInfo { get; init; }
    
    public DictionarySerializer<VelreNiaZoneId, VariableDefinition> OutputZones { get; init; }
    
    /// <summary>
    /// These five, together with the six from GhostModeInput to TeachMode, match the names of the
    /// eleven values that ProcessValuesSequenceStatus requires to be set and indexes by id.
    /// </summary>
    public VariableDefinition InterlockFault { get; init; }
    public VariableDefinition NoCmzFault { get; init; }
    public VariableDefinition ManualReleased { get; init; }
    public VariableDefinition AutomaticReleased { get; init; }
    public VariableDefinition AutomaticModeSelected { get; init; }
    
    /// <summary>
    /// The seven trigger variables match the Trigger properties of ProcessValuesSequence one to
    /// one.
    /// </summary>
    public VariableDefinition TriggerAutomaticRelease { get; init; }
    public VariableDefinition TriggerStepIncrement { get; init; }
    public VariableDefinition TriggerStepDecrement { get; init; }
    public VariableDefinition TriggerStepNextValid { get; init; }
    public VariableDefinition TriggerSingleStepOn { get; init; }
    public VariableDefinition TriggerStepSingle { get; init; }
    public VariableDefinition TriggerStepReset { get; init; }
    
    public VariableDefinition DemoTimeInMin { get; init; }
    
    public VariableDefinition GhostModeInput { get; init; }
    public VariableDefinition StepCount { get; init; }
    public VariableDefinition GhostModeOutput { get; init; }
    public VariableDefinition StepTimeout { get; init; }
    public VariableDefinition EocReached { get; init; }
    public VariableDefinition TeachMode { get; init; }
}
