/*
 * Step kinds in thousand bands. The cross-sequence getter and setter kinds sit apart, from 100_000
 * upward.
 */
namespace Bridelor.Project.Model.Types;

public enum StepType
{
    None = 0,
    Step = 1000,
    Timer = 2000,
    Decision = 3000,
    Jump = 4000,
    Repeater = 6000,
    CrossSequenceSender = 7000,
    CrossSequenceReceiver = 8000,
    CrossSequenceSenderGetter = 100_000,
    CrossSequenceSenderSetter = 101_000,
    CrossSequenceReceiverGetter = 102_000,
    CrossSequenceReceiverSetter = 103_000
}
