/*
 * Holds the runtime process value infos of one sequence: dictionaries keyed by id for parameters,
 * CMZs, monitoring steps, waiting conditions and zones, single trigger values, and a status
 * object. Every member has an internal init setter, so only code in this assembly can fill it,
 * through an object initializer, after which it stays fixed. ProcessValuesSequenceStatus groups
 * eleven status values. On the first Contains, Get or GetAllValueInfos call it indexes them by
 * process value id for lookup.
 */
using Calsavex.Connectivity.Common;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Common.BridelorProject.ProcessValue;

public class ProcessValuesSequence
{
    public ProcessValuesSequence()
    {
        // Gives Status a non-null default. An object initializer that sets Status runs after this
        // constructor and replaces it.
        Status = new ProcessValuesSequenceStatus();
    }

    public Dictionary<VelreNiaParameterId, IProcessValueInfo> Parameters { get; internal init; }
    
    public Dictionary<VelreNiaCmzId, IProcessValueInfo> Cmzs { get; internal init; }
    
    public Dictionary<VelreNiaStepId, ProcessValueMonitoringStep> MonitoringSteps { get; internal init; }
    
    public Dictionary<VelreNiaWaitingForId, IProcessValueInfo> StandardWaitingFor { get; internal init; }

    public Dictionary<VelreNiaZoneId, ProcessValuesZoneInfo> ZoneInfos { get; internal init; }
    
    public Dictionary<VelreNiaZoneId, IProcessValueInfo> OutputZones { get; internal init; }
    
    public ProcessValuesSequenceStatus Status { get; internal init; }
    
    public IProcessValueInfo TriggerAutomaticRelease { get; internal init; }
    
    public IProcessValueInfo TriggerStepIncrement { get; internal init; }
    
    public IProcessValueInfo TriggerStepDecrement { get; internal init; }
    
    public IProcessValueInfo TriggerStepNextValid { get; internal init; }
    
    public IProcessValueInfo TriggerSingleStepOn { get; internal init; }
    
    public IProcessValueInfo TriggerStepSingle { get; internal init; }
    
    public IProcessValueInfo TriggerStepReset { get; internal init; }
    
    public IProcessValueInfo DemoTimeInMin { get; internal init; }
}

public class ProcessValuesSequenceStatus
{
    /// <summary>
    /// VerifyInit builds this from the eleven status properties. It stays null until the first
    /// lookup.
    /// </summary>
    private Dictionary<ProcessValueId, IProcessValueInfo> _valueInfos;

    private bool _initDone;

    public IProcessValueInfo InterlockFault { get; internal init; }
    public IProcessValueInfo NoCmzFault { get; internal init; }
    public IProcessValueInfo ManualReleased { get; internal init; }
    public IProcessValueInfo AutomaticReleased { get; internal init; }
    public IProcessValueInfo AutomaticModeSelected { get; internal init; }
    public IProcessValueInfo GhostModeInput { get; internal init; }
    public IProcessValueInfo StepCount { get; internal init; }
    public IProcessValueInfo GhostModeOutput { get; internal init; }
    public IProcessValueInfo StepTimeout { get; internal init; }
    public IProcessValueInfo EocReached { get; internal init; }
    public IProcessValueInfo TeachMode { get; internal init; }
    
    /// <summary>
    /// Builds the lookup only once, and must run after the init properties are set. Each of the
    /// eleven properties must be non-null, because its Id is read. Their ids must also be distinct,
    /// because the collection initializer calls Add, which throws on a duplicate key.
    /// </summary>
    public void VerifyInit()
    {
        if (_initDone)
        {
            return;
        }

        _valueInfos = new Dictionary<ProcessValueId, IProcessValueInfo>
        {
            { InterlockFault.Id, InterlockFault },
            { NoCmzFault.Id, NoCmzFault },
            { ManualReleased.Id, ManualReleased },
            { AutomaticReleased.Id, AutomaticReleased },
            { AutomaticModeSelected.Id, AutomaticModeSelected },
            { GhostModeInput.Id, GhostModeInput },
            { StepCount.Id, StepCount },
            { GhostModeOutput.Id, GhostModeOutput },
            { StepTimeout.Id, StepTimeout },
            { EocReached.Id, EocReached },
            { TeachMode.Id, TeachMode }
        };

        _initDone = true;
    }

    public bool Contains(ProcessValueId processValueId)
    {
        VerifyInit();
        return _valueInfos.ContainsKey(processValueId);
    }
    
    public IProcessValueInfo Get(ProcessValueId processValueId)
    {
        VerifyInit();
        // Throws KeyNotFoundException for an id that is not one of the eleven status values, so
        // call Contains first when unsure.
        return _valueInfos[processValueId];
    }
    
    public List<IProcessValueInfo> GetAllValueInfos()
    {
        VerifyInit();
        // Returns a new list on each call, so callers can change it without touching the lookup.
        return _valueInfos.Values.ToList();
    }
}
