/*
 * Describes the PLC variables of one hardware zone. These are its own parameters and CMZs, its
 * sequences keyed by sequence id, and single variables for modes, releases, lamps and states taken
 * across its sequences, such as any or all sequences ready.
 */
using Calsavex.Shared.Types.Json;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;

public class ProcessValuesHardwareZoneDefinition
{
    /// <summary>
    /// No constructor fills these dictionaries. Unlike those of ProcessValuesPlantDefinition and
    /// ProcessValuesSequenceDefinition, they stay null unless an object initializer or a
    /// deserializer sets them.
    /// </summary>
    public DictionarySerializer<VelreNiaParameterId, VariableDefinition> Parameters { get; init; }
    public DictionarySerializer<VelreNiaCmzId, VariableDefinition> Tcmzs { get; init; }
    public DictionarySerializer<VelreNiaSequenceId, ProcessValuesSequenceDefinition> Sequences { get; init; }
    public VariableDefinition AutomaticMode { get; init; }
    public VariableDefinition ManualMode { get; init; }
    public VariableDefinition HardwareZoneAutomaticRelease { get; init; }
    public VariableDefinition EocMode { get; init; }
    public VariableDefinition EocModeIsOn { get; init; }
    public VariableDefinition EocModeIsOff { get; init; }
    public VariableDefinition AnySequencesReady { get; init; }
    public VariableDefinition AllSequencesReady { get; init; }
    public VariableDefinition AutomaticLamp { get; init; }
    public VariableDefinition SafetyGateLamp { get; init; }
    public VariableDefinition EmergencyStopLamp { get; init; }
    public VariableDefinition EocReachedLamp { get; init; }
    /// <summary>
    /// The AnySeq and AllSequences values are single variables for the whole zone, not entries for
    /// each sequence.
    /// </summary>
    public VariableDefinition AnySeqGhostMode { get; init; }
    public VariableDefinition AnySeqSingleStep { get; init; }
    public VariableDefinition AnySeqTimeout { get; init; }
    public VariableDefinition AnySeqEocReached { get; init; }
    public VariableDefinition AllSequencesAutomaticRelease { get; init; }
    public VariableDefinition AnySeqInterlockFault { get; init; }
    public VariableDefinition AnySeqCmzFault { get; init; }
}
