/*
 * Holds the linkage between a sender and a receiver side, each with setter and getter step and
 * zone ids plus hardware zone, sequence and step names. Setters are internal, so only code in the
 * same assembly fills these values.
 */
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.ProjectItems;

public class ProjectItemCrossSequenceInfo
{
    public StepId      SenderSetterStepId       { get; internal set; }
    /// <summary>
    /// The only step id declared nullable, so the sender side may lack a getter step.
    /// </summary>
    public StepId?     SenderGetterStepId       { get; internal set; }
    public ZoneId      SenderSetterSystemZoneId { get; internal set; }
    public ZoneId      SenderGetterSystemZoneId { get; internal set; }
    public StepId      ReceiverSetterStepId       { get; internal set; }
    public StepId      ReceiverGetterStepId       { get; internal set; }
    public ZoneId      ReceiverSetterSystemZoneId { get; internal set; }
    public ZoneId      ReceiverGetterSystemZoneId { get; internal set; }
    /// <summary>
    /// Names default to empty strings, so they read as non-null text even if never assigned.
    /// </summary>
    public string SenderHardwareZoneName { get; internal set; } = string.Empty;
    public string SenderSequenceName     { get; internal set; } = string.Empty;
    public string SenderStepName         { get; internal set; } = string.Empty;
    public string ReceiverHardwareZoneName { get; internal set; } = string.Empty;
    public string ReceiverSequenceName     { get; internal set; } = string.Empty;
    public string ReceiverStepName         { get; internal set; } = string.Empty;
}
