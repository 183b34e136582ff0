using Bridelor.Project.Model.Ids;

namespace Bridelor.CodeGeneration.Plc.Helper;

/// <summary>
/// Groups a receiver with all the setter steps and system zones that take part in passing one value
/// across sequences.
/// </summary>
internal class CodeGenCrossSequenceConnectionInfo
{
    public CodeGenCrossSequenceStepInfo MappedGetter { get; }

    /// <summary>
    /// The receiver
    /// </summary>
    public CodeGenCrossSequenceStepInfo ConnectedReceiver { get; }
    
    /// <summary>
    /// The receiver
    /// </summary>
    public CodeGenCrossSequenceStepInfo ConnectedReceiverMapped { get; }

    /// <summary>
    /// Steps to get that value before the cross zone.
    /// </summary>
    /// <remarks key="StepId">
    /// The sender setter step.
    /// </remarks>
    public Dictionary<StepId, CodeGenCrossSequenceStepInfo> RelatedSetterSteps { get; }

    /// <summary>
    /// SystemZone to set that value on
    /// </summary>
    /// <remarks key="SequenceId">
    /// The system zone parent step.
    /// </remarks>
    public HashSet<ZoneId> RelatedSystemZones { get; }

    /// <summary>
    /// The name of the variable used to transmit this value
    /// </summary>
    public string VariableName { get; }
    public CodeGenCrossSequenceConnectionInfo(string varNameReceiver, CodeGenCrossSequenceStepInfo connectedReceiver, CodeGenCrossSequenceStepInfo connectedReceiverMapped, Dictionary<StepId, CodeGenCrossSequenceStepInfo> relatedSetterSteps, HashSet<ZoneId> relatedSystemZones)
    {
        VariableName = varNameReceiver;
        ConnectedReceiver = connectedReceiver;
        ConnectedReceiverMapped = connectedReceiverMapped;
        // The receiver is added to the caller's dictionary, which is changed in place and then
        // kept; Add throws if its step is already present, and it makes IsStepConnected true for
        // the receiver.
        relatedSetterSteps.Add(connectedReceiver.StepId, connectedReceiver);
        RelatedSetterSteps = relatedSetterSteps;
        RelatedSystemZones = relatedSystemZones;
    }

    /// <summary>
    /// Checks if the sequence contains this stepId.
    /// </summary>
    /// <param name="stepId"></param>
    /// <returns></returns>
    public bool IsStepConnected(StepId stepId)
    {
        return RelatedSetterSteps.ContainsKey(stepId);
    }
}
