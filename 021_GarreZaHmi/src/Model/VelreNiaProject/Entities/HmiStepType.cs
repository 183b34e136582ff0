/*
 * Lists the step kinds. The cross-sequence getter and setter variants start at 100000, well above
 * the 1000-spaced base kinds.
 */
namespace GarreZa.Hmi.Model.VelreNiaProject.Entities;

public enum HmiStepType
{
    None = 0,
    Step = 1000,
    Timer = 2000,
    Decision = 3000,
    Jump = 4000,
    JumpAbsolute = 5000,
    Repeater = 6000,
    CrossSequenceSender = 7000,
    CrossSequenceReceiver = 8000,
    CrossSequenceSenderGetter = 100000,
    CrossSequenceSenderSetter = 101000,
    CrossSequenceReceiverGetter = 102000,
    CrossSequenceReceiverSetter = 103000
}
