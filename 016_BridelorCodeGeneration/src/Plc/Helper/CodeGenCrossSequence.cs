/*
 * Describes one cross-sequence link for code generation: the parent sequence, the sender and
 * receiver setter and getter steps, the system zone of each, and the variable that carries the
 * value. The setters are internal, so these values are filled in after construction from inside
 * this assembly.
 */
using Bridelor.Project.Model.Ids;

namespace Bridelor.CodeGeneration.Plc.Helper;
internal class CodeGenCrossSequence
{
    public string ParentSequenceName { get; internal set; } = null!;
    public SequenceId ParentSequence { get; internal set; }
    public StepId SenderSetterStepId { get; internal set; }
    public StepId SenderGetterStepId { get; internal set; }
    public StepId ReceiverSetterStepId { get; internal set; }
    public StepId ReceiverGetterStepId { get; internal set; }
    public ZoneId SenderSetterSystemZoneId { get; internal set; }
    public ZoneId SenderGetterSystemZoneId { get; internal set; }
    public ZoneId ReceiverSetterSystemZoneId { get; internal set; }
    public ZoneId ReceiverGetterSystemZoneId { get; internal set; }
    public string VariableName { get; internal set; } = null!;

    /// <summary>
    /// Returns true when id matches any of the four stored system zone ids, as decided by
    /// IdCompare.IsOneOf.
    /// </summary>
    internal bool IsPartOfCsSystemZones(ZoneId id)
    {
        if (IdCompare.IsOneOf(id,SenderSetterSystemZoneId,SenderGetterSystemZoneId, ReceiverSetterSystemZoneId, ReceiverGetterSystemZoneId)) {
            return true; 
        }
        return false;
    }
}
